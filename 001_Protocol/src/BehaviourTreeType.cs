/// <summary>
/// Behaviour trees an actor can run: none, auto attack, or auto quest.
/// </summary>
public enum BehaviourTreeType
{
    NONE,
    BT_AUTO_ATTACK,
    BT_AUTO_QUEST,
}
