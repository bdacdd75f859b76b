/*
 * Byte-backed enum of shop categories numbered contiguously from 1 to 32, with MAX at 33. Related
 * entries sit in runs, such as MYSTERY_01 to _04 at 7 to 10, the three PACKAGE_RANDOM kinds at 18
 * to 20 and the three EXCHANGE_DIA kinds at 25 to 27.
 */
namespace Protocol
{
    public enum SHOP_CATEGORY : byte
    {
        NONE = 0,
        RELATION = 1,
        SILVER = 2,
        POWERUP = 3,
        JEWEL = 4,
        SOUL = 5,
        OUTWARD = 6,
        MYSTERY_01 = 7,
        MYSTERY_02 = 8,
        MYSTERY_03 = 9,
        MYSTERY_04 = 10,
        FRIEND = 11,
        MAGIC_GRANT_HOLD = 12,
        MAGIC_GRANT_ESSENTIALS = 13,
        RUNE_DISK = 14,
        MATERIAL = 15,
        EXP = 16,
        PACKAGE = 17,
        PACKAGE_RANDOM_CARD = 18,
        PACKAGE_RANDOM_CLOTH = 19,
        PACKAGE_RANDOM_RUNE_DISK = 20,
        POTION = 21,
        CARD = 22,
        RIDE = 23,
        PET = 24,
        EXCHANGE_DIA_TO_GOLD = 25,
        EXCHANGE_DIA_BUY = 26,
        EXCHANGE_DIA_EVENT = 27,
        ITEM_TABLE_1 = 28,
        ITEM_TABLE_2 = 29,
        HONOR = 30,
        QUEST_PACK_NORMAL = 31,
        QUEST_PACK_RUMOR = 32,
        MAX = 33,
    }
}
