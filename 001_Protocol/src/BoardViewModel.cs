using UniRx;

// The board that shows an item's details, opened for one item index.
public class BoardViewModel : ViewModel
{
    readonly ReactiveProperty<int> _itemIndex = new ReactiveProperty<int>();

    public IReadOnlyReactiveProperty<int> ItemIndex { get { return _itemIndex; } }

    public void OnIndex(int index)
    {
        _itemIndex.Value = index;
        SetVisible(true);
    }
}
