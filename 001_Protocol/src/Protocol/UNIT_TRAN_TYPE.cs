/*
 * Unit transaction kinds as bytes; shop buying is the only kind besides NONE.
 */
namespace Protocol
{
    public enum UNIT_TRAN_TYPE : byte
    {
        NONE = 0,
        SHOP_BUY,
    }
}
