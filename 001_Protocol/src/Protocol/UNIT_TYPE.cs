/*
 * Unit kinds as bytes: none, player, NPC, monster and world object.
 */
namespace Protocol
{
    public enum UNIT_TYPE : byte
    {
        NONE = 0,
        PC,
        NPC,
        MONSTER,
        WORLD_OBJECT,
    }
}
