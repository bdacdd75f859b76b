/// <summary>
/// Three unit-size values, numbered 0 to 2 in declaration order.
/// </summary>
public enum UNIT_SIZE
{
    NONE,
    SPAWNPOINT,
    QUEST,
}
