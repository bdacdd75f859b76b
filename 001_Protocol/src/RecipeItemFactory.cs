/// <summary>
/// Builds recipe items, either empty or from a menu book entry, its item data and required count.
/// </summary>
public class RecipeItemFactory
{
    public RecipeItem Create() => new RecipeItem();

    public RecipeItem Create(ItemMenuBookInfo info, IItemData itemData, DefPortrait.Data portraitData, int reqCount) => new RecipeItem(info, itemData, reqCount);
}
