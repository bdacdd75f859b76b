/*
 * Byte-backed enum of stone kinds in two ranges: MIN aliases STONE_ORBITER to start 1 to 4, and
 * faction stones run from STONE_FACTION_MIN at 11 to STONE_FACTION_10 at 20, with
 * STONE_FACTION_MAX at 21 one past them.
 */
namespace Protocol
{
    public enum STONE_TYPE : byte
    {
        NONE = 0,
        MIN = 1,
        STONE_ORBITER = MIN,
        STONE_STARSIGN = 2,
        STONE_PVP = 3,
        STONE_RIDING = 4,
        /// <summary>
        /// Values 5 to 10 are unassigned.
        /// </summary>
        STONE_FACTION_1 = 11,
        STONE_FACTION_MIN = STONE_FACTION_1,
        STONE_FACTION_2 = 12,
        STONE_FACTION_3 = 13,
        STONE_FACTION_4 = 14,
        STONE_FACTION_5 = 15,
        STONE_FACTION_6 = 16,
        STONE_FACTION_7 = 17,
        STONE_FACTION_8 = 18,
        STONE_FACTION_9 = 19,
        STONE_FACTION_10 = 20,
        STONE_FACTION_MAX = 21,
        MAX = 22,
    }
}
