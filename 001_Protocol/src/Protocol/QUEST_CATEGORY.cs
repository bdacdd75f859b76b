/*
 * Byte-backed enum numbering quest categories 1 to 9, with NONE at 0 and MAX at 10 closing the
 * range.
 */
namespace Protocol
{
    public enum QUEST_CATEGORY : byte
    {
        NONE = 0,
        MAIN = 1,
        CONTENTS = 2,
        SUB = 3,
        EXT_PACK = 4,
        MISSION_DAILY = 5,
        FACTION_MISSION = 6,
        TREASURE_BOX = 7,
        PARTY = 8,
        MISSION_GUILD = 9,
        MAX = 10,
    }
}
