/*
 * Shows the items of one inventory type in a recycled grid padded with blank cells, and keeps that
 * grid in step with the model. Each type the model pushes either hides the view (NONE) or resets
 * the clip area, rebuilds the cell data, shows or hides the navigator bar and subscribes to add,
 * replace, remove and reset events on that type's reactive item list. Add, remove and reset all
 * rebind click handlers afterwards, because only cells holding a nonzero item number are
 * clickable. A click toggles a single selected cell and reports its item number, or 0 on deselect,
 * to the model.
 */
using System;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class MainHUDItemMenuScrollView : UxView<MainHUDItemMenuScrollViewModel>
{
    /// <summary>
    /// Minimum number of cells the grid holds, blank ones included; the smaller count applies while
    /// the navigator bar takes part of the frame, see GetDefautlGridCount.
    /// </summary>
    const int DefaultGridCount = 42;
    const int NavigatorGridCount = 36;
    
    Protocol.INV_TYPE _inventoryType;
    /// <summary>
    /// The one cell currently marked selected, or null; reset whenever the grid is rebuilt.
    /// </summary>
    ReuseEquipSlotCell _selectSlotCell;
    
    readonly UxElement<UIReuseGrid> _grid = new UxElement<UIReuseGrid>("Table/ScrollView/Grid");
    readonly UxElement<UIReuseScrollView> _reuseScrollView = new UxElement<UIReuseScrollView>("Table/ScrollView");
    readonly UxElement<UITable> _table = new UxElement<UITable>("Table");
    readonly UxElement<UIWidget> _navigatorWidget = new UxElement<UIWidget>("Table/Widget_Navigator");
    readonly UxElement<UIButton> _navigatorButton = new UxElement<UIButton>("Table/Widget_Navigator/Sprite_Back");
    readonly UxElement<UILabel> _categoryLabel = new UxElement<UILabel>("Table/Widget_Navigator/Label_Category");
    
    /// <summary>
    /// Subscriptions to the current type's item list; cleared on each type change so events for the
    /// previous type stop reaching the grid.
    /// </summary>
    readonly CompositeDisposable _inventoryDisposables = new CompositeDisposable();
	/// <summary>
	/// Per-cell click subscriptions, rebuilt by SubscribeOnItemClick after the grid data changes.
	/// </summary>
	readonly CompositeDisposable _onClickItemDisposables = new CompositeDisposable();
	
	UIWidget _frameWidget;

    /// <summary>
    /// Clip y and height used while the navigator is shown, computed on each frame load; e.g. a
    /// frame 600 high with a navigator 60 high gives height 540 and y 30 - 300 = -270.
    /// </summary>
    float _scrollViewCenterYOnNavigator;
    float _scrollViewSizeYOnNavigator;
    
    IDisposable _invTypeDisposable;
    IDisposable _navigatorDisposable;
    IDisposable _lHUDVisibleDisposable;
	
	public MainHUDItemMenuScrollView()
	{
	}

    
    protected override void InitDependencies()
    {
        base.InitDependencies();
        // Every inventory type the model pushes goes to OnChangeInvType, which drives the whole
        // view.
        _invTypeDisposable = Model.WhenChangedInvType()
	        .Subscribe(OnChangeInvType);
    }
	
	protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();

        _grid.Link(FrameTransform);
        _reuseScrollView.Link(FrameTransform);
        _navigatorWidget.Link(FrameTransform);
        _table.Link(FrameTransform);
        _navigatorButton.Link(FrameTransform);
        _categoryLabel.Link(FrameTransform);

        _frameWidget = FrameTransform.GetComponent<UIWidget>();
        _scrollViewSizeYOnNavigator = _frameWidget.height - _navigatorWidget.Value.height;
        // 스크롤 아이템의 위치가 xml의 중앙값이라고 가정하고 구함
        _scrollViewCenterYOnNavigator = _navigatorWidget.Value.height * 0.5f - _frameWidget.height * 0.5f;
	}

    void OnChangeInvType(Protocol.INV_TYPE invType)
    {
	    _inventoryType = invType;
		// Dropped before the branch so a hidden view keeps no list subscriptions.
		_inventoryDisposables.Clear();

        if (Equals(_inventoryType, Protocol.INV_TYPE.NONE))
        {
            Visible = false;
        }
        else
        {
            Visible = true;
            _selectSlotCell = null;
            // Order matters: ScrollViewInit and UpdateInventorySlot read NavigatorInfo, which also
            // picks 36 or 42 placeholder cells, and the list events are hooked only after the grid
            // has been filled from the current items.
            ScrollViewInit();
            UpdateInventorySlot(_inventoryType);
            SetNavigator();
			
			Model.GetRxItems(invType)
		        .ObserveAdd()
		        .Subscribe(e => OnAddInventory(e.Index, e.Value))
		        .AddTo(_inventoryDisposables);
			
			Model.GetRxItems(invType)
		        .ObserveReplace()
		        .Subscribe(e => OnReplaceInventory(e.Index, e.NewValue))
		        .AddTo(_inventoryDisposables);
	
			Model.GetRxItems(invType)
			    .ObserveRemove()
			    .Subscribe(e => OnRemoveInventory(e.Index, e.Value))
			    .AddTo(_inventoryDisposables);
			
			Model.GetRxItems(invType)
		        .ObserveReset()
		        .Subscribe(e => OnResetInventory())
		        .AddTo(_inventoryDisposables);
        }
    }

    void ScrollViewInit()
    {
        // Scrolls back to the start, then resizes the panel clip: below the navigator when it is
        // active, otherwise the full frame height with y at minus half the frame height.
        _reuseScrollView.Value.ResetPosition();
        if (Model.NavigatorInfo.IsActive)
        {
            var clipRegion = _reuseScrollView.Value.panel.baseClipRegion;
            _reuseScrollView.Value.panel.SetRect(clipRegion.x, _scrollViewCenterYOnNavigator, clipRegion.z, _scrollViewSizeYOnNavigator);
        }
        else
        {
            var clipRegion = _reuseScrollView.Value.panel.baseClipRegion;
            _reuseScrollView.Value.panel.SetRect(clipRegion.x, -(_frameWidget.height * 0.5f), clipRegion.z, _frameWidget.height);
        }
    }

    void SetNavigator()
    {
        // Any earlier back-button subscription is dropped first so repeated calls don't stack
        // handlers.
        DisposeNavigator();
        if (Model.NavigatorInfo.IsActive)
        {
            _categoryLabel.Value.text = Model.NavigatorInfo.Title;
            _navigatorDisposable = _navigatorButton.Value.OnClickAsObservable().Subscribe(_ =>
            {
                Model.GoToBook();
            });
        }
        
        _navigatorWidget.Value.gameObject.SetActive(Model.NavigatorInfo.IsActive);
        // Lets the table lay out its children again after the navigator is shown or hidden.
        _table.Value.Reposition();
    }

    void DisposeNavigator()
    {
        if (_navigatorDisposable != null)
        {
            _navigatorDisposable.Dispose();
            _navigatorDisposable = null;
        }
    }

    void OnAddInventory(int index, ScrollViewItem scrollViewItem)
    {
	    AddGridData(_inventoryType, index, scrollViewItem);
	    SubscribeOnItemClick();
    }
    
    void AddGridData(Protocol.INV_TYPE invType, int index, ScrollViewItem scrollViewItem)
    {
        var data = new ItemCellData(scrollViewItem, invType);
        // Inserting the new cell and then removing the last one keeps the cell count unchanged, so
        // the last cell, normally a blank one, gives way to the item.
        _grid.Value.InsertItem(index, data, false);
        _grid.Value.RemoveItem(_grid.Value.DataList.Count-1, false);
        int count = Model.GetItems(invType).Count;
		// Once the item count reaches the placeholder count and is a multiple of the column count,
		// one blank row is appended; e.g. with 6 columns and 42 placeholders, the 42nd item gives
		// 42 % 6 == 0 and the grid grows to 48 cells.
		if (count >= GetDefautlGridCount() && count % _grid.Value.m_Column == 0)
		{
			ExtendEmptyRow(invType);
		}
		_grid.Value.UpdateAllCellData();
    }

    int GetDefautlGridCount()
    {
        return Model.NavigatorInfo.IsActive ? NavigatorGridCount : DefaultGridCount;
    }
    
    void OnReplaceInventory(int index, ScrollViewItem scrollViewItem)
    {
        var data = new ItemCellData(scrollViewItem, _inventoryType);
        // Overwrites the cell data in place; the cell count and click bindings are left as they
        // are.
        _grid.Value.DataList[index] = data;
        _grid.Value.UpdateAllCellData();
    }
    
    void OnRemoveInventory(int index, ScrollViewItem scrollViewItem)
    {
		// After the cell goes, a count on a row boundary past the placeholder count means a blank
		// row is surplus: the column - 1 cells from that index go too, one full row in all. E.g.
		// 43 items in 48 cells with 6 columns leaves 42 items and 47 cells, then 5 more go,
		// leaving 42. Otherwise one blank cell is appended to keep the count.
		_grid.Value.RemoveItem(index, false);
        int invenItemCount = Model.GetItems(_inventoryType).Count;
		if (IsExtendRow(invenItemCount))
		{
		    _grid.Value.RemoveItemRange(invenItemCount, _grid.Value.m_Column - 1, true);
		}
        else
		{
			// The appended blank cell is tagged INV_TYPE.NONE rather than the current type.
			_grid.Value.AddItem(EmptyItemCellData(Protocol.INV_TYPE.NONE), true);
		}
        SubscribeOnItemClick();
    }

    void UpdateInventorySlot(Protocol.INV_TYPE invType)
	{
        if (Equals(_inventoryType, Protocol.INV_TYPE.NONE))
            return;


        // Rebuild order: clear, fill placeholders and items, re-init the reused cells, then bind
        // clicks to the cells that now hold items.
        _grid.Value.ClearItem(false);

        SetCellDatas(invType);
		InitReuseCells();
		
        SubscribeOnItemClick();
	}

    void SetCellDatas(Protocol.INV_TYPE invType)
	{
        // Placeholders first, so item indexes below the placeholder count already have a cell to
        // write into.
        Enumerable.Repeat(0, GetDefautlGridCount()).Each(e =>
        {
			_grid.Value.AddItem(EmptyItemCellData(invType), false);
		});

		var items = Model.GetItems(invType);
		// Items are written in list order into the cell at their own index, so InitGridData can
		// append a row just before the index would pass the end.
		items.Each((e, idx) =>
		{
			InitGridData(invType, idx, e);
		});

        _grid.Value.UpdateAllCellData();
	}

    static ItemCellData EmptyItemCellData(Protocol.INV_TYPE invType)
	{
		return new ItemCellData()
		{
		    InvenSlotIndex = 0,
			ItemNo = 0,
			Count = 0,
			ItemType = invType,
			IsLock = false,
			Atals = string.Empty,
			SpriteName = string.Empty
		};
	}

    void InitGridData(Protocol.INV_TYPE invType, int index, ScrollViewItem scrollViewItem)
    {
		// E.g. with 42 placeholders and 6 columns, index 42 first adds cells 42 to 47, then fills
		// cell 42.
		if (IsExtendRow(index))
		{
			ExtendEmptyRow(invType);
		}

		ItemCellData data;
		if (_grid.Value.TryGetData(index, out data))
		{
			data.Set(scrollViewItem, scrollViewItem);
		}
    }

    bool IsExtendRow(int count)
    {
        // True when count is at least the placeholder count and a multiple of the column count.
        return count >= GetDefautlGridCount() && count % _grid.Value.m_Column == 0;
    }
    
    void ExtendEmptyRow(Protocol.INV_TYPE invType)
	{
		Enumerable.Repeat(0, _grid.Value.m_Column).Each(e =>
		{
			_grid.Value.AddItem(EmptyItemCellData(invType), false);
		});
	}

    void InitReuseCells()
	{
		var cells = _grid.Value.GetCellList<ReuseEquipSlotCell>();
		foreach (var c in cells)
		{
            if (c != null)
            {
                c.Init(null, false);
            }
		}

		_grid.Value.UpdateAllCellData();
	}

    void SubscribeOnItemClick()
    {
		// Old handlers are dropped first and all bindings are rebuilt from the cells' current
		// data.
		_onClickItemDisposables.Clear();

		var cells = _grid.Value.GetCellList<ReuseEquipSlotCell>();
		foreach (var c in cells)
		{
			// Blank cells have ItemNo 0 and get no handler.
			if (c == null || c.Data == null || Equals(c.Data.ItemNo, 0))
				continue;
				
			var button = c.gameObject.GetComponent<UIButton>();
			if (button != null)
			{
				// Each handler captures its own cell.
				var slotCell = c;
				button.OnClickAsObservable()
					.Subscribe(e => OnClickItem(slotCell))
					.AddTo(_onClickItemDisposables);
			}
		}

    }
    
    void OnClickItem(ReuseEquipSlotCell slotCell)
    {
	    // Clicking the selected cell again deselects it and reports 0; any other cell becomes the
	    // selection and reports its ItemNo.
	    var isSelectSlotCell = !Equals(_selectSlotCell, slotCell);
	    SetSlotCellSelected(slotCell, isSelectSlotCell);
	    int itemNo = isSelectSlotCell ? slotCell.Data.ItemNo : 0;
	    Model.ClickItem(itemNo);
    }

    void SetSlotCellSelected(ReuseEquipSlotCell slotCell, bool isSelectSlotCell)
	{
		// The old selection is cleared and redrawn before the new one is marked, so at most one
		// cell shows as selected.
		if (_selectSlotCell != null)
		{
			_selectSlotCell.Data.IsSelected = false;
			_selectSlotCell.UpdateDataSelf();
		}

        if (isSelectSlotCell)
        {
			slotCell.Data.IsSelected = true;
			slotCell.UpdateDataSelf();
			_selectSlotCell = slotCell;
		}
        else
        {
			_selectSlotCell = null;
		}
	}
    
    void OnResetInventory()
    {
        // A reset rebuilds the grid from the current list and forgets the selection.
        _grid.Value.ClearItem(true);
        _selectSlotCell = null;
        
        SetCellDatas(_inventoryType);
        SubscribeOnItemClick();
    }
    
    protected override void OnFrameUnloaded()
    {
        base.OnFrameUnloaded();
        
        // Unloading releases the element links and list subscriptions but keeps the type
        // subscription from InitDependencies, which is disposed only in OnTerminate.
        DisposeNavigator();
        
		_frameWidget = null;
        _selectSlotCell = null;
        _inventoryDisposables.Clear();

		_grid.Dispose();
        _reuseScrollView.Dispose();
        _table.Dispose();
        _navigatorWidget.Dispose();
        _navigatorButton.Dispose();
        _categoryLabel.Dispose();
    }
    
    protected override void OnTerminate()
    {
        base.OnTerminate();
		
        DisposeNavigator();

        _frameWidget = null;
        _selectSlotCell = null;

        if (_lHUDVisibleDisposable != null)
        {
            _lHUDVisibleDisposable.Dispose();
            _lHUDVisibleDisposable = null;
        }

        if (_invTypeDisposable != null)
        {
            _invTypeDisposable.Dispose();
            _invTypeDisposable = null;
        }

		_grid.Dispose();
        _reuseScrollView.Dispose();
        _table.Dispose();
        _navigatorWidget.Dispose();
        _navigatorButton.Dispose();
        _categoryLabel.Dispose();
    }
}
