/*
 * Byte-backed enum of reward kinds. GOLD through STAMINA_POINT occupy 1 to 16, then numbering
 * jumps to EXP at 20 and runs without gaps to STARSIGN at 41, leaving MAX at 42 as the bound one
 * past the last real value.
 */
namespace Protocol
{
    public enum REWARD_TYPE : byte
    {
        NONE = 0,
        GOLD = 1,
        DIA_CASH = 2,
        DIA_EVENT = 3,
        SOUL_POINT = 4,
        ORBITER_POINT = 5,
        PET_POINT = 6,
        STAR_POINT = 7,
        PVP_POINT = 8,
        CARD_POINT = 9,
        SANCTUM_POINT = 10,
        GUILD_POINT = 11,
        EVENT_POINT = 12,
        HONOR_POINT = 13,
        ACHIEVEMENT_POINT = 14,
        ACTIVITY_POINT = 15,
        STAMINA_POINT = 16,
        /// <summary>
        /// Values 17 to 19 are left unassigned.
        /// </summary>
        EXP = 20,
        EXP_RATE = 21,
        ITEM = 22,
        RUNE = 23,
        ORBITER = 24,
        RUNE_DISK = 25,
        SOUL_WEAPON_INDEX = 26,
        RIDE = 27,
        PET = 28,
        CHAIR = 29,
        DEFAULT_SKILL_SLOT_LV = 30,
        INDUN_LIFE_TIME = 31,
        STONE_PVP = 32,
        ENTER_COUNT = 33,
        ENTER_COUNT_SET = 34,
        HISTORY_ADD = 35,
        HISTORY_SET = 36,
        CARD_TOWER_RESET = 37,
        SANCTUM_SHOP_RESET_COUNT = 38,
        SANCTUM_BUILDING = 39,
        UNLOCK_CONTENTS = 40,
        STARSIGN = 41,
        MAX = 42,
    }
}
