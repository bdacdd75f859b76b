/*
 * An equipment item's new instance data at its inventory position, flagged when new.
 */
namespace Protocol
{
    public struct Changed_ItemInfo_Equip_
    {
        public ItemPos_ _kItemPos;
        public DB_ItemData_Equip_ _kItemInst_New;
        public bool _bIsNewItem;
    }
}
