/// <summary>
/// Kinds of actor; ActorResources.Bind chooses an actor's bindings by it.
/// </summary>
public enum ActorType
{
    MAIN_ACTOR,
    NET_ACTOR,
    MONSTER,
    OBSERVER_ACTOR,
}
