/*
 * Byte-backed enum of sanctum sub-categories laid out as consecutive blocks, one per
 * SANCTUM_TOP_CATEGORY group and in the same order. EXPLORE and TIME_JOB take ten levels each, the
 * five tree groups four each, and ITEM_TABLE ten. A level's value is its block start plus level
 * minus one: for example, MONEY_TREE_LV3 is 21 + 3 - 1 = 23.
 */
namespace Protocol
{
    public enum SANCTUM_CATEGORY : byte
    {
        NONE = 0,
        EXPLORE_LV1 = 1,
        EXPLORE_LV2 = 2,
        EXPLORE_LV3 = 3,
        EXPLORE_LV4 = 4,
        EXPLORE_LV5 = 5,
        EXPLORE_LV6 = 6,
        EXPLORE_LV7 = 7,
        EXPLORE_LV8 = 8,
        EXPLORE_LV9 = 9,
        EXPLORE_LV10 = 10,
        /// <summary>
        /// TIME_JOB levels take 11 to 20, right after the ten EXPLORE levels.
        /// </summary>
        TIME_JOB_LV1 = 11,
        TIME_JOB_LV2 = 12,
        TIME_JOB_LV3 = 13,
        TIME_JOB_LV4 = 14,
        TIME_JOB_LV5 = 15,
        TIME_JOB_LV6 = 16,
        TIME_JOB_LV7 = 17,
        TIME_JOB_LV8 = 18,
        TIME_JOB_LV9 = 19,
        TIME_JOB_LV10 = 20,
        /// <summary>
        /// Tree blocks start here and take four values each, beginning at 21, 25, 29, 33 and 37.
        /// </summary>
        MONEY_TREE_LV1 = 21,
        MONEY_TREE_LV2 = 22,
        MONEY_TREE_LV3 = 23,
        MONEY_TREE_LV4 = 24,
        EXP_TREE_LV1 = 25,
        EXP_TREE_LV2 = 26,
        EXP_TREE_LV3 = 27,
        EXP_TREE_LV4 = 28,
        SANCTUM_COIN_TREE_LV1 = 29,
        SANCTUM_COIN_TREE_LV2 = 30,
        SANCTUM_COIN_TREE_LV3 = 31,
        SANCTUM_COIN_TREE_LV4 = 32,
        EVENT_DIA_TREE_LV1 = 33,
        EVENT_DIA_TREE_LV2 = 34,
        EVENT_DIA_TREE_LV3 = 35,
        EVENT_DIA_TREE_LV4 = 36,
        ORBITER_TREE_LV1 = 37,
        ORBITER_TREE_LV2 = 38,
        ORBITER_TREE_LV3 = 39,
        ORBITER_TREE_LV4 = 40,
        /// <summary>
        /// Item tables take ten values, 41 to 50.
        /// </summary>
        ITEM_TABLE_1 = 41,
        ITEM_TABLE_2 = 42,
        ITEM_TABLE_3 = 43,
        ITEM_TABLE_4 = 44,
        ITEM_TABLE_5 = 45,
        ITEM_TABLE_6 = 46,
        ITEM_TABLE_7 = 47,
        ITEM_TABLE_8 = 48,
        ITEM_TABLE_9 = 49,
        ITEM_TABLE_10 = 50,
        /// <summary>
        /// TREASURE_HUNT stands alone and has no matching SANCTUM_TOP_CATEGORY entry.
        /// </summary>
        TREASURE_HUNT = 51,
    }
}
