using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// The making menu beside the item menu: the help panel of the item clicked in the grid with where
/// to get it, the item book's counts by category, its craft button, and the craft panel listing each recipe with what it makes, its
/// materials held and needed, and a craft button.
/// </summary>
public class MainHUDMakingMenuView : UxView<MainHUDMakingMenuViewModel>
{
    MainHUDItemMenuCraftViewModel _craft;
    MainHUDItemMenuHelpViewModel _help;
    MainHUDItemMenuBookHelpViewModel _bookHelp;
    MainHUDItemMenuBookViewModel _book;
    DetailView.Factory _detailFactory;
    DetailView _detail;
    Transform _craftPanel;
    Transform _helpPanel;
    Transform _bookPanel;
    int _linkedCategories;
    int _linkedRows;

    protected override void InitDependencies()
    {
        base.InitDependencies();
        Resolve(ref _craft);
        Resolve(ref _help);
        Resolve(ref _bookHelp);
        Resolve(ref _book);
        Resolve(ref _detailFactory);
    }

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        _craftPanel = FrameTransform.Find("Craft");
        _linkedRows = 0;
        FrameTransform.LinkClick("Button_Craft", () => Model.OnClickCraft.Execute());
        FrameTransform.LinkClick("Button_Book", () => Model.OnClickBook.Execute());
        _craftPanel.LinkClick("Button_Close", () => _craft.OnClickClose.Execute());
        _craft.Visible.Subscribe(e => _craftPanel.gameObject.SetActive(e.Visible)).AddTo(Frame);
        _craft.WhenRefreshRecipes.Subscribe(_ => ShowRecipes()).AddTo(Frame);
        ShowRecipes();

        _helpPanel = FrameTransform.Find("Help");
        var spawner = _helpPanel.Find("Detail").gameObject.AddComponent<FrameSpawner>();
        spawner.FramePath = "UI/View/MainGame/DetailView";
        _detail = _detailFactory.Create(spawner);
        // The help panel serves the item grid and its book mode alike.
        _help.Visible.Merge(_bookHelp.Visible).Subscribe(_ => _helpPanel.gameObject.SetActive(_help.IsVisible || _bookHelp.IsVisible)).AddTo(Frame);
        _help.SelectedItem.Merge(_bookHelp.SelectedItem).Where(item => item != null).Subscribe(ShowHelp).AddTo(Frame);

        _bookPanel = FrameTransform.Find("Book");
        _linkedCategories = 0;
        _book.Visible.Subscribe(e => _bookPanel.gameObject.SetActive(e.Visible)).AddTo(Frame);
        _book.WhenRefreshCategories.Subscribe(_ => ShowBook()).AddTo(Frame);
    }

    // A row per category, "Materials 1 1/3": its owned and total items; a row opens its items.
    void ShowBook()
    {
        var rows = _bookPanel.Find("Categories");
        rows.ShowRows(_book.Categories.Select((e, i) => new KeyValuePair<string, string>("Category_" + i, e.Title + " " + e.Owned + "/" + e.Total)));
        for (; _linkedCategories < _book.Categories.Count; _linkedCategories++)
        {
            var index = _linkedCategories;
            rows.LinkClick("Category_" + index, () => _book.OnClickCategory.Execute(index));
        }
    }

    // The clicked item's name, count and grade; the detail below it tells where to get it.
    void ShowHelp(ScrollViewItem item)
    {
        _helpPanel.SetLabel("Label_Name", Localization.Get(item.ItemData.NameId));
        _helpPanel.SetLabel("Label_Count", item.ItemDataBase == null ? string.Empty : item.ItemDataBase.ItemCount.ToString());
        _helpPanel.SetLabel("Label_Grade", item.ItemData.Grade.ToString());
        _detail.OnSelectedItem(item.Index);
    }

    void ShowRecipes()
    {
        var rows = _craftPanel.Find("Recipes");
        rows.ShowRows(_craft.Recipes.Select((recipe, i) => new KeyValuePair<string, string>("Recipe_" + i, RecipeText(recipe))));
        for (; _linkedRows < _craft.Recipes.Count; _linkedRows++)
        {
            var index = _linkedRows;
            rows.Find("Recipe_" + index).LinkClick("Button_Craft", () => _craft.OnClickCraft.Execute(index));
        }
    }

    // "2 x Potion: Iron Ore 1/2 (Craftable)"
    static string RecipeText(Recipe recipe)
    {
        var matters = new[] { recipe.FirstMatterItem, recipe.SecondMatterItem }.Where(e => e.Index != 0)
            .Select(e => Localization.Get(e.NameId) + " " + e.ItemCount + "/" + e.ReqCount);
        return recipe.Craft_Item_Count + " x " + Localization.Get(recipe.CraftItem.NameId) + ": " + string.Join(", ", matters)
            + " (" + recipe.CraftStateAndBuyInfo.Value.Item1 + ")";
    }
}
