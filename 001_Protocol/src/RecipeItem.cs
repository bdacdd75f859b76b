using System;
using UniRx;

// One item of a recipe: the held count from its book entry, how many a craft takes, and so how many crafts it allows.
// An empty slot has no count and allows no value (null).
public class RecipeItem : IDisposable
{
    private readonly ItemMenuBookInfo _info;
    private readonly ReadOnlyReactiveProperty<int?> _craftCount;

    public RecipeItem()
    {
        NameId = string.Empty;
        _craftCount = new ReadOnlyReactiveProperty<int?>(Observable.Never<int?>(), null);
    }

    public RecipeItem(ItemMenuBookInfo info, IItemData itemData, int reqCount)
    {
        _info = info;
        NameId = itemData.NameId;
        ReqCount = reqCount;
        _craftCount = new ReadOnlyReactiveProperty<int?>(info.ObservableItemCount.Select(count => (int?)(count / Math.Max(1, reqCount))));
    }

    public int Index => _info?.ItemNo ?? 0;
    public string NameId { get; }
    public int ReqCount { get; }
    public int ItemCount => _info?.ItemCount ?? 0;
    public int? CraftCount => _craftCount.Value;
    public IObservable<int?> ObserveCraftCount => _craftCount;

    public void Dispose() => _craftCount.Dispose();
}
