/// <summary>
/// The two NPC kinds, NOR and QUEST, valued 0 and 1.
/// </summary>
public enum NPC_TYPE
{
    NOR,
    QUEST,
}
