/*
 * Byte-backed enum of the eight groups whose level blocks SANCTUM_CATEGORY lists in matching
 * order.
 */
namespace Protocol
{
    public enum SANCTUM_TOP_CATEGORY : byte
    {
        NONE = 0,
        EXPLORE = 1,
        TIME_JOB = 2,
        MONEY_TREE = 3,
        EXP_TREE = 4,
        SANCTUM_COIN_TREE = 5,
        EVENT_DIA_TREE = 6,
        ORBITER_TREE = 7,
        ITEM_TABLE = 8,
    }
}
