/*
 * Byte-backed enum of ranking kinds, with NONE at 0 and no MAX entry.
 */
namespace Protocol
{
    public enum RANK_TYPE : byte
    {
        NONE = 0,
        LEVEL = 1,
        BATTLE_POWER = 2,
        FAIRY_TOWER_FLOOR = 3,
        ACHIEVEMENT_POINT = 4,
        PVP_VIRTUAL_RANK = 5,
    }
}
