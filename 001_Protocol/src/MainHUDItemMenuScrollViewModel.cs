/*
 * Keeps one reactive list of slot items per inventory type, created on first use, and records
 * which type the grid shows. SetActive, ClickItem and GoToBook push to subjects that subscribers
 * see only as observables. ClickItem looks items up in the active type's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol;
using UniRx;

// The item menu's slot grid: the items of each inventory type in index order, the type shown, the book navigator and item clicks.
public class MainHUDItemMenuScrollViewModel : ViewModel, IContentsViewModel
{
    static readonly ItemMenuScrollViewNavigatorInfo NoNavigator = new ItemMenuScrollViewNavigatorInfo(false, string.Empty);

    readonly CONTENTS_TYPE[] _contentsTypes = { CONTENTS_TYPE.CONSUME, CONTENTS_TYPE.MATERIAL };
    readonly Dictionary<INV_TYPE, ReactiveCollection<ScrollViewItem>> _items = new Dictionary<INV_TYPE, ReactiveCollection<ScrollViewItem>>();
    readonly Subject<INV_TYPE> _changedInvType = new Subject<INV_TYPE>();
    readonly Subject<ScrollViewItem> _clickItem = new Subject<ScrollViewItem>();
    readonly Subject<Unit> _gotoBook = new Subject<Unit>();
    INV_TYPE _invType = INV_TYPE.NONE;

    public CONTENTS_TYPE[] ContentsTypes { get { return _contentsTypes; } }
    public ItemMenuScrollViewNavigatorInfo NavigatorInfo { get; private set; } = NoNavigator;

    public IObservable<INV_TYPE> WhenChangedInvType() { return _changedInvType; }
    public IObservable<ScrollViewItem> WhenClickItem() { return _clickItem; }
    public IObservable<Unit> WhenGotoBook() { return _gotoBook; }

    public ReactiveCollection<ScrollViewItem> GetRxItems(INV_TYPE invType)
    {
        ReactiveCollection<ScrollViewItem> items;
        // Asking for a type never returns null: an empty list is created and kept for it.
        if (!_items.TryGetValue(invType, out items)) _items[invType] = items = new ReactiveCollection<ScrollViewItem>();
        return items;
    }

    public IList<ScrollViewItem> GetItems(INV_TYPE invType) { return GetRxItems(invType); }

    public void SetActive(INV_TYPE invType, ItemMenuScrollViewNavigatorInfo navigatorInfo)
    {
        // A null navigator becomes NoNavigator, so NavigatorInfo is never null.
        NavigatorInfo = navigatorInfo ?? NoNavigator;
        _invType = invType;
        _changedInvType.OnNext(invType);
    }

    public void Hide()
    {
        // A grid that is already hidden emits nothing; otherwise NONE is announced and the
        // navigator is reset.
        if (_invType == INV_TYPE.NONE) return;
        SetActive(INV_TYPE.NONE, null);
    }

    public void ClearInvenItem(INV_TYPE invType) { GetRxItems(invType).Clear(); }

    public void AddItems(INV_TYPE invType, IEnumerable<ScrollViewItem> items)
    {
        var list = GetRxItems(invType);
        // Null items are dropped and the rest appended as given, unlike AddInvenItem, which keeps
        // index order.
        foreach (var item in items.Where(e => e != null)) list.Add(item);
    }

    public void AddInvenItem(INV_TYPE invType, ScrollViewItem item)
    {
        var list = GetRxItems(invType);
        // Finds the slot after every item whose Index is at most the new one: in 1, 3, 3, 7 a new
        // 3 goes at position 3, after the other 3s.
        var index = 0;
        while (index < list.Count && list[index].Index <= item.Index) index++;
        list.Insert(index, item);
    }

    public void RemoveInvenItem(INV_TYPE invType, IItemDataBase itemDataBase)
    {
        var list = GetRxItems(invType);
        var index = list.IndexOf(list.FirstOrDefault(e => e.ItemDataBase == itemDataBase));
        if (index >= 0) list.RemoveAt(index);
    }

    public void GoToBook() { _gotoBook.OnNext(Unit.Default); }

    public void ClickItem(int itemNo)
    {
        // Item number 0, or one that matches nothing, gives null; owned items match on their item
        // data's number, others on Index.
        _clickItem.OnNext(itemNo == 0 ? null : GetItems(_invType).FirstOrDefault(e => (e.ItemDataBase != null ? e.ItemDataBase.ItemNo : e.Index) == itemNo));
    }
}
