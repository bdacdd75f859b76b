using UniRx;

// Help panel for the item clicked in the item menu.
public class MainHUDItemMenuHelpViewModel : ViewModel
{
    public ReactiveProperty<ScrollViewItem> SelectedItem { get; } = new ReactiveProperty<ScrollViewItem>();

    public void OnClickItem(ScrollViewItem item)
    {
        SelectedItem.Value = item;
        SetVisible(item != null, false);
    }
}
