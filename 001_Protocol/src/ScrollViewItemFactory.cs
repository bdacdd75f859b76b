/// <summary>
/// Creates scroll view items, passing its three arguments straight to the constructor.
/// </summary>
public class ScrollViewItemFactory
{
    public ScrollViewItem Create(IItemDataBase itemDataBase, IItemData itemData, DefPortrait.Data portraitData)
    {
        return new ScrollViewItem(itemDataBase, itemData, portraitData);
    }
}
