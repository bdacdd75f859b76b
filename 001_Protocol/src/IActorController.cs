// Marks a class that drives one actor; the actor's container builds every one bound to it when the actor spawns.
public interface IActorController
{
}
