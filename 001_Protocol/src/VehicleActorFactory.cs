using Zenject;

// Makes VehicleActor.Factory spawn the vehicle as an actor of its own through the actor resources.
public class VehicleActorFactory : IFactory<Unit_Monster, VehicleActor>
{
    private readonly IActorResources _actorResources;

    public VehicleActorFactory(IActorResources actorResources)
    {
        _actorResources = actorResources;
    }

    public VehicleActor Create(Unit_Monster unit) => ((ActorResources)_actorResources).SpawnVehicle(unit);
}
