/*
 * Byte-backed enum where MIN aliases LIST, so MIN up to MAX excludes NONE.
 */
namespace Protocol
{
    public enum SHOP_PROCESS_TYPE : byte
    {
        NONE = 0,
        LIST = 1, MIN = LIST,
        BUY = 2,
        MAX = 3,
    }
}
