using System.Linq;
using UniRx;

/// <summary>
/// Counts the book's items by kind and category each time the book opens, owned ones against all
/// the item table has, and opens a category's items in the item menu's book mode.
/// </summary>
public class MainHUDItemMenuBookController : ViewController<MainHUDItemMenuBookViewModel>
{
    public MainHUDItemMenuBookController(MainHUDItemMenuBookViewModel model, BookModel bookModel, DefItem defItem,
        MainHUDItemMenuScrollViewController scrollViewController) : base(model)
    {
        model.Visible.Where(e => e.Visible).Subscribe(_ =>
        {
            bookModel.Init();
            model.Categories.Clear();
            model.Categories.AddRange(defItem.GetAllItems().Select(e => e.Value)
                .GroupBy(e => new { e.InvType, e.Category })
                .OrderBy(e => e.Key.InvType).ThenBy(e => e.Key.Category)
                .Select(e => new MainHUDItemMenuBookViewModel.Category
                {
                    InvType = e.Key.InvType,
                    SubCategory = e.Key.Category,
                    Title = Localization.Get(e.Key.InvType.ToString()) + " " + e.Key.Category,
                    Owned = e.Count(item => bookModel.TryGetBookInfo(item.Index, out var info) && info.ItemCount > 0),
                    Total = e.Count(),
                }));
            model.WhenRefreshCategories.Execute();
        }).AddTo(GetDisposable());

        model.OnClickCategory.Where(i => i >= 0 && i < model.Categories.Count).Select(i => model.Categories[i]).Subscribe(category =>
        {
            model.SetVisible(false, false);
            scrollViewController.ActiveBook(category.InvType, category.SubCategory, category.Title);
        }).AddTo(GetDisposable());
    }
}
