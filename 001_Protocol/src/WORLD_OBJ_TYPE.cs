/// <summary>
/// World object kinds: NONE (0) and QUEST (1).
/// </summary>
public enum WORLD_OBJ_TYPE
{
    NONE,
    QUEST,
}
