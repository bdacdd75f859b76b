/*
 * Byte-backed enum of rune slots; MIN aliases HELMET, so MIN up to but excluding MAX covers 1 to
 * 10.
 */
namespace Protocol
{
    public enum RUNE_TYPE : byte
    {
        NONE = 0,
        HELMET = 1, MIN = HELMET,
        AMULET = 2,
        CHEST = 3,
        SHOULDER = 4,
        BRACELET = 5,
        BACK = 6,
        BAND = 7,
        FIST = 8,
        FOOT = 9,
        SHOE = 10,
        MAX = 11,
    }
}
