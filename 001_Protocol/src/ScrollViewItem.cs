/// <summary>
/// Groups an item's database entry, its data and its portrait for a scroll view row. Index reads
/// through ItemData, so a null ItemData throws there.
/// </summary>
public class ScrollViewItem
{
    public ScrollViewItem(IItemDataBase itemDataBase, IItemData itemData, DefPortrait.Data portraitData)
    {
        ItemDataBase = itemDataBase;
        ItemData = itemData;
        PortraitData = portraitData;
    }

    public IItemDataBase ItemDataBase { get; private set; }
    public IItemData ItemData { get; private set; }
    public DefPortrait.Data PortraitData { get; private set; }
    public int Index { get { return ItemData.Index; } }
}
