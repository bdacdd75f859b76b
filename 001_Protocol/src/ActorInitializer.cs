using System;
using System.Collections.Generic;
using Zenject;

// Builds the controllers bound in an actor's container once the actor exists, and disposes them with it.
public class ActorInitializer : IDisposable
{
    private readonly DiContainer _container;
    private List<IActorController> _controllers = new List<IActorController>();

    public ActorInitializer(DiContainer container)
    {
        _container = container;
    }

    public void Initialize()
    {
        _controllers = _container.Resolve<List<IActorController>>();
    }

    public void Dispose()
    {
        foreach (var controller in _controllers)
            (controller as IDisposable)?.Dispose();
        _controllers.Clear();
    }
}
