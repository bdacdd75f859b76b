/*
 * Byte-backed enum of shop item tags: NONE, NEW, HOT and SALE.
 */
namespace Protocol
{
    public enum SHOP_SALE_TAG : byte
    {
        NONE = 0,
        NEW = 1,
        HOT = 2,
        SALE = 3,
    }
}
