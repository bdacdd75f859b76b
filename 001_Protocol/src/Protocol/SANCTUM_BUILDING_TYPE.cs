/*
 * Byte-backed enum of building kinds 1 to 6, MAX at 7; it keys Sanctum_'s research slot map.
 */
namespace Protocol
{
    public enum SANCTUM_BUILDING_TYPE : byte
    {
        NONE = 0,
        LAB = 1,
        CABALA = 2,
        AIRSHIP = 3,
        EXCHANGE_SHOP = 4,
        TREASURE_HUNT = 5,
        FARM = 6,
        MAX = 7,
    }
}
