/*
 * Request struct carrying a single long date value.
 */
namespace Protocol
{
    public struct ShopList_Req_
    {
        public long _kDate;
    }
}
