/// <summary>
/// A recipe table row: category, crafted item and count, two required items with counts, and
/// visible and required make levels.
/// </summary>
public interface IRecipeData : Table.IData
{
    DefRecipe.RECIPE_CATEGORY Recipe_Category { get; }
    int Craft_Item_Id { get; }
    int Craft_Item_Count { get; }
    int Req_Item_Id_1 { get; }
    int Req_Item_Id_2 { get; }
    int Req_Item_Count_1 { get; }
    int Req_Item_Count_2 { get; }
    short Visible_Make_Lv { get; }
    short Req_Make_Lv { get; }
}
