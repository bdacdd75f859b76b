/*
 * Byte-backed enum of sanctum actions; the two _RESULT_TAKE codes pair with RESEARCH and PLANT.
 */
namespace Protocol
{
    public enum SANCTUM_PROCESS_TYPE : byte
    {
        NONE = 0,
        UPGRADE_BUILDING = 1,
        RESEARCH = 2,
        PLANT = 3,
        BUY = 4,
        SHOP_REFRESH = 5,
        RESEARCH_RESULT_TAKE = 6,
        PLANT_RESULT_TAKE = 7,
    }
}
