/*
 * Fills the item menu model either from the main unit's live inventory or from the item definition
 * table for a book view, and routes its events to the neighbouring panels. Selecting a contents
 * type hides the craft, help and book panels, then shows consumables or materials if the model
 * lists that type, and hides the menu if it doesn't; making-menu changes or hiding also hide it.
 * Inventory mode keeps the model in step through add, remove and reset subscriptions on the
 * inventory storage, while book mode drops them and passes a navigator title. Item clicks and the
 * navigator button arrive as model events hooked on frame load.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Zenject;
using static ContentsSelectModel;

public class MainHUDItemMenuScrollViewController : ContentsViewModelController<MainHUDItemMenuScrollViewModel>
{
    readonly IUnit _mainUnit;
    readonly DefItem _defItem;
    readonly DefPortrait _defPortrait;
    readonly MainHUDItemMenuHelpViewModel _itemHelpViewModel;
    readonly ScrollViewItemFactory _scrollViewItemFactory;
    
    readonly MainHUDItemMenuBookViewModel _bookViewModel;
    readonly MainHUDItemMenuBookHelpViewModel _bookHelpViewModel;
    readonly BookModel _bookModel;

    readonly CompositeDisposable _disposables = new CompositeDisposable();
    readonly CompositeDisposable _inventoryDisposables = new CompositeDisposable();
    readonly CompositeDisposable _menuDisposables = new CompositeDisposable();

    public MainHUDItemMenuScrollViewController(MainHUDItemMenuScrollViewModel model, [Inject(Id="MAIN")] IUnit mainUnit, MainHUDItemMenuHelpViewModel itemHelpViewModel, 
                DefItem defItem, DefPortrait defPortrait, ScrollViewItemFactory scrollViewItemFactory, MainHUDItemMenuBookViewModel bookViewModel,
                MainHUDItemMenuBookHelpViewModel bookHelpViewModel, BookModel bookModel, MainHUDMakingMenuViewModel makingMenuModel,
                MainHUDItemMenuCraftViewModel craftViewModel,
                MainHUDItemMenuHelpViewModel helpViewModel, ContentsSelectModel contentsSelectModel) : base(model, contentsSelectModel)
    {
        _mainUnit = mainUnit;
        _itemHelpViewModel = itemHelpViewModel;
        _defItem = defItem;
        _defPortrait = defPortrait;
        _scrollViewItemFactory = scrollViewItemFactory;
        _bookViewModel = bookViewModel;
        _bookHelpViewModel = bookHelpViewModel;
        _bookModel = bookModel;
        
        contentsSelectModel.Contents
        .Subscribe(contentsType =>
            {
                craftViewModel.SetVisible(false, false);
                helpViewModel.SetVisible(false, false);
                
                _bookViewModel.SetVisible(false, false);
                _bookHelpViewModel.SetVisible(false, false);
                // Contents types the model doesn't list hide the menu; listed types other than the
                // two below only hide the panels above.
                bool isExist = model.ContentsTypes.Contains(contentsType);
                if (isExist)
                {
                    switch(contentsType)
                    {
                        case CONTENTS_TYPE.CONSUME:
                        // Consumables map to ETC_START, where FilterInvenItems keeps only
                        // non-elixir consume data.
                        Active(Protocol.INV_TYPE.ETC_START);
                        break;
                        case CONTENTS_TYPE.MATERIAL:
                        Active(Protocol.INV_TYPE.IT_MATERIAL);
                        break;
                    }
                }
                else
                {
                    Inactive();
                }
            })
        .AddTo(GetDisposable());

        // Any menu contents change hides the menu, and so does the making menu becoming invisible.
        makingMenuModel.CurrentMenuContentsType.Subscribe(_ => Inactive()).AddTo(_menuDisposables);
        makingMenuModel.Visible.Where(e => e.Visible == false).Subscribe(_ => Inactive()).AddTo(_menuDisposables);
    }

    protected override void OnFrameLoaded()
    {
        // Hooked on each frame load and cleared in OnFrameUnloaded, so these handlers live only
        // while the frame does.
        Model.WhenClickItem().Subscribe(OnClickItem).AddTo(_disposables);
        Model.WhenGotoBook().Subscribe(_ => OnGoToBook()).AddTo(_disposables);
    }
    
    void OnGoToBook()
	{
		// Switches from the item list to the book: the list hides, book help hides and the book
		// view shows.
		Model.Hide();
		_bookHelpViewModel.SetVisible(false, false);
		_bookViewModel.SetVisible(true, false);
	}

    void OnClickItem(ScrollViewItem scollViewItem)
    {
        // An active navigator marks book mode, which sends clicks to the book help panel,
        // otherwise to the item help panel; a null item hides that same panel instead.
        if (scollViewItem != null)
        {
            if (Model.NavigatorInfo.IsActive)
            {
                _bookHelpViewModel.OnClickItem(scollViewItem);
            }
            else
            {
			    _itemHelpViewModel.OnClickItem(scollViewItem);
		    }
        }
        else
        {
            if (Model.NavigatorInfo.IsActive)
            {
                _bookHelpViewModel.SetVisible(false, false);
            }
            else
            {
                _itemHelpViewModel.SetVisible(false, false);
            }
        }
    }

	public void Active(Protocol.INV_TYPE invType)
    {
        // Items are loaded before the inventory subscriptions start; unlike ActiveBook, SetActive
        // gets no navigator info.
        AddItems(invType);
        SubscribeInventory(invType);
        Model.SetActive(invType, null);
    }
	
	void AddItems(Protocol.INV_TYPE invType)
    {
        var invItems = _mainUnit.InventoryStorage.GetItems(invType);
        // The sequence is deferred, so CreateScrollViewItem runs only when the model enumerates
        // it.
        var items = MakeScrollViewItems (invType, invItems.Values);
        Model.ClearInvenItem(invType);
        Model.AddItems(invType, items);
	}
	
	IEnumerable<ScrollViewItem> MakeScrollViewItems(Protocol.INV_TYPE invType, IEnumerable<IItemDataBase> invenItems)
    {
        var items = FilterInvenItems(invType, invenItems)
            .Select(CreateScrollViewItem)
            .OrderBy(e => e.Index);
        return items;
    }
    
    static IEnumerable<IItemDataBase> FilterInvenItems(Protocol.INV_TYPE invType, IEnumerable<IItemDataBase> invenItems)
    {
        // ETC_START keeps only consume items outside the elixir category and drops item data of
        // any other kind; other types pass through unfiltered.
        if(invType == Protocol.INV_TYPE.ETC_START)
        {
            return invenItems.Where(e => {
                var consume = e.ItemData as DefItem.Consume.Data;
                if (consume == null)
                {
                    return false;
                }
                return consume.Consume_Category != DefItem.Consume.CONSUME_CATEGORY.CC_ELIXIR;
            });
        }
        else
        {
            return invenItems;
        }
    }
    ScrollViewItem CreateScrollViewItem(IItemDataBase item)
	{
		var itemData = GetItemData(item.ItemNo);
		DefPortrait.Data portraitData;
		// The item is built whether or not a portrait entry was found.
		var ret = TryGetPortraitData(itemData, out portraitData);
		return _scrollViewItemFactory.Create(item, itemData, portraitData);
	}

	bool TryGetPortraitData(IItemData itemData, out DefPortrait.Data portraitData)
	{
		return _defPortrait.TryGetValue(itemData.Portrait, out portraitData);
	}
	
	IItemData GetItemData(int itemId)
	{
		return _defItem.FindItemData(itemId);
	}
    
    void SubscribeInventory(Protocol.INV_TYPE invType)
    {
		// Subscriptions for the previously active type are dropped so only one inventory type
		// feeds the model.
		_inventoryDisposables.Clear();

        _mainUnit.InventoryStorage.ObserveAddFromInven(invType)
            .Subscribe(e => OnAddInventory(invType, e.Value))
            .AddTo(_inventoryDisposables);
        
        _mainUnit.InventoryStorage.ObserveRemoveFromInven(invType)
            .Subscribe(e => OnRemoveInventory(invType, e.Value))
            .AddTo(_inventoryDisposables);
        
        _mainUnit.InventoryStorage.ObserveResetFromInven(invType)
            .Subscribe(_ => OnResetInventory(invType))
            .AddTo(_inventoryDisposables);
    }

    void OnAddInventory(Protocol.INV_TYPE invType, IItemDataBase itemDataBase)
    {
        Model.AddInvenItem(invType, CreateScrollViewItem(itemDataBase));
    }
    
    void OnRemoveInventory(Protocol.INV_TYPE invType, IItemDataBase itemDataBase)
    {
        // Item help closes on any removal, before the model drops the item.
        _itemHelpViewModel.SetVisible(false, false);
        Model.RemoveInvenItem(invType, itemDataBase);
    }
    
    void OnResetInventory(Protocol.INV_TYPE invType)
    {
        Model.ClearInvenItem(invType);
    }


    #region book

    public void ActiveBook(int itemID)
    {
    }

    public void ActiveBook(Protocol.INV_TYPE invType, int subCategory, string title)
    {
        if (Equals(invType, Protocol.INV_TYPE.NONE))
        {
            return;
        }
        
        // invType 에 해당되는 아이템데이터에서 검색.
        AddAllItemsInBook(invType, subCategory);
        // Inventory subscriptions are dropped so live inventory changes can't alter the book list.
        _inventoryDisposables.Clear();
        
        // Unlike Active, the model receives navigator info built with the title.
        Model.SetActive(invType, new ItemMenuScrollViewNavigatorInfo(true, title));
    }
    
    void AddAllItemsInBook(Protocol.INV_TYPE invType, int subCategory)
    {
        // Book lists come from the definition table, so they include items the unit doesn't own,
        // limited to one category.
        var items = _defItem
            .GetItems(invType)
            .Where(e => e.Category == subCategory)
            .ToArray();
        
        var scrollViewItems = items
            .Select(CreateScrollViewItem)
            .Where(e => e != null)
            .OrderBy(e => e.Index)
            .ToArray();
        
        Model.ClearInvenItem(invType);
        Model.AddItems(invType, scrollViewItems);
    }

    ScrollViewItem CreateScrollViewItem(IItemData itemData)
    {
        var isExist = TryGetPortraitData(itemData, out var portraitData);
        // Book items are built from book info rather than an inventory entry; items missing from
        // the book log an error and yield null.
        if (_bookModel.TryGetBookInfo(itemData.Index, out var bookInfo))
            return _scrollViewItemFactory.Create(bookInfo, itemData, portraitData);

        Debug.LogError("도감에 없는 Item : " + itemData.Index);
        return null;
    }

    #endregion

    public void Inactive()
    {
        Model.Hide();
    }
	
    protected override void OnFrameUnloaded()
    {
        // Mirrors OnFrameLoaded; the menu subscriptions made in the constructor outlive frame
        // unloads and end only in Dispose.
        _disposables.Clear();
		_inventoryDisposables.Clear();
    }

    public override void Dispose()
    {
        base.Dispose();
        _disposables.Dispose();
		_inventoryDisposables.Dispose();
        _menuDisposables.Dispose();
    }
}
