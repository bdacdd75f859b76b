/*
 * An item number with a count; IsEmpty holds when the number is 0 or the count is 0 or below.
 */
namespace Protocol
{
    public struct ItemRes_
    {
        public int _iItemNo;
        public int _iItemCount;

        public ItemRes_(int itemNo, int itemCount)
        {
            _iItemNo = itemNo;
            _iItemCount = itemCount;
        }

        public bool IsEmpty() => _iItemNo == 0 || _iItemCount <= 0;
    }
}
