/*
 * Holds the Zenject container injected into this component and resolves contracts from it, either
 * by type alone or by type and identifier.
 */
using UnityEngine;
using Zenject;

public class ActorIdentifier : MonoBehaviour
{
    [Inject]
    private void Inject(DiContainer container)
    {
        _actorContainer = container;
    }

    private DiContainer _actorContainer;

    public TContract Resolve<TContract>()
    {
        return _actorContainer.Resolve<TContract>();
    }

    public TContract ResolveID<TContract>(string id)
    {
        return _actorContainer.ResolveId<TContract>(id);
    }
}
