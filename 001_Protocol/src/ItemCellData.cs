using Protocol;

// What one item slot cell shows: the item, its count and its portrait sprite.
public class ItemCellData
{
    public ItemCellData()
    {
    }

    public ItemCellData(ScrollViewItem item, INV_TYPE invType)
    {
        ItemType = invType;
        Set(item, item);
    }

    public int InvenSlotIndex { get; set; }
    public bool IsSelected { get; set; }
    public int ItemNo { get; set; }
    public int Count { get; set; }
    public INV_TYPE ItemType { get; set; }
    public bool IsLock { get; set; }
    public string Atals { get; set; } = string.Empty;
    public string SpriteName { get; set; } = string.Empty;
    // The item's count as the inventory changes it in place; none for a cell that shows no held item.
    public System.IObservable<int> ObservableCount { get; private set; }

    // The item and count come from the first, the portrait sprite from the second.
    public void Set(ScrollViewItem item, ScrollViewItem portrait)
    {
        ItemNo = item.ItemDataBase != null ? item.ItemDataBase.ItemNo : item.Index;
        Count = item.ItemDataBase != null ? item.ItemDataBase.ItemCount : 0;
        ObservableCount = item.ItemDataBase?.ObservableItemCount;
        Atals = portrait.PortraitData?.Atals ?? string.Empty;
        SpriteName = portrait.PortraitData?.Sprite ?? string.Empty;
    }
}
