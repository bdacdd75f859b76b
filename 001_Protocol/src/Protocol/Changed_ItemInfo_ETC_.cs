/*
 * An item's count before and after a change in one inventory type, flagged when the item is new.
 */
namespace Protocol
{
    public struct Changed_ItemInfo_ETC_
    {
        public INV_TYPE _eInvType;
        public int _kItemNo;
        public int _kItemCount_Prev;
        public int _kItemCount_New;
        public bool _bIsNewItem;
    }
}
