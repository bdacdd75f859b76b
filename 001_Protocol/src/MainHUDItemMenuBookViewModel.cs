using System.Collections.Generic;
using UniRx;

// The item book panel that the item menu's navigator returns to: a row per kind and category of
// items with how many of them are owned; OnClickCategory opens a row's items in the item menu.
public class MainHUDItemMenuBookViewModel : ViewModel
{
    public class Category
    {
        public Protocol.INV_TYPE InvType { get; set; }
        public int SubCategory { get; set; }
        public string Title { get; set; }
        public int Owned { get; set; }
        public int Total { get; set; }
    }

    public List<Category> Categories { get; } = new List<Category>();
    public ReactiveCommand WhenRefreshCategories { get; } = new ReactiveCommand();
    public ReactiveCommand<int> OnClickCategory { get; } = new ReactiveCommand<int>();
}
