/*
 * Shows the player's chronicle cards in a reusable scroll grid, with category menu toggles, an
 * "only owned" toggle and a detail panel for the selected card. OnFrameLoaded links the widgets,
 * builds the toggle group and subscribes to the model. Each refresh runs SetSlotCell to size the
 * grid and drop a stale selection, then UpdateSlotCell to copy the model rows into the cell data.
 * SelectCardIndex 0 means no card is selected. The panel and the cell highlight follow the index
 * set by clicks, toggles and menu changes.
 */
using Coffee.UIExtensions;
using DarkTonic.MasterAudio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using Zenject;

public partial class MainHUDChronicleCardPossessionView
{
    /// <summary>
    /// Compares menu values by their underlying integer, so None and All count as the same key.
    /// </summary>
    public class CardCategoryMenuComparer : IEqualityComparer<CardCategoryMenu>
    {
        public bool Equals(CardCategoryMenu x, CardCategoryMenu y)
        {
            return x == y;
        }

        public int GetHashCode(CardCategoryMenu obj)
        {
            return (int)obj;
        }
    }

    public enum CardCategoryMenu
    {
        /// <summary>
        /// None is declared as All, so both are 0 and are interchangeable in every comparison and
        /// dictionary lookup.
        /// </summary>
        None = All,
        All = 0,
        Legend,
        Mythical,
        Historic,
        Biography,
    }
}

public partial class MainHUDChronicleCardPossessionView : UxView<MainHUDChronicleCardPossessionViewModel>
{
    /// <summary>
    /// One toggle path per menu value; the None key also serves All because the two share the value
    /// 0.
    /// </summary>
    private readonly Dictionary<CardCategoryMenu, string> _cardGradeMenuPaths = new Dictionary<CardCategoryMenu, string>()
    {
        {CardCategoryMenu.None, "Widget/Widget_Bottom/Table_Buttons/Button_1" },
        {CardCategoryMenu.Legend, "Widget/Widget_Bottom/Table_Buttons/Button_2" },
        {CardCategoryMenu.Mythical, "Widget/Widget_Bottom/Table_Buttons/Button_3" },
        {CardCategoryMenu.Historic, "Widget/Widget_Bottom/Table_Buttons/Button_4" },
        {CardCategoryMenu.Biography, "Widget/Widget_Bottom/Table_Buttons/Button_5" }
    };

    private UIReuseScrollView _scrollView;
    private UIReuseGrid _grid;
    private UIWidget _baseItem;
    private EnumUIToggleGroup<CardCategoryMenu> _menuToggle;

    private readonly CompositeDisposable _disposables = new CompositeDisposable();
    private readonly CompositeDisposable _frameDisposables = new CompositeDisposable();

    private UIToggle _toggleShow;
    private UIButton _buttonDecomposition;
    private UILabel _labelShowNone;
    private UILabel _selectName;
    private UILabel _selectCount;
    private UILabel _selectExplain;
    private UILabel _selectCategory;
    private UILabel _selectNone;
    private UISprite _selectSpriteGrade;
    private UITexture _selectTexture;

    private ReuseCardSlotCell _SelectSlotCell;
    private ReuseCardSlotCell _oldSelectSlotCell;

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();

        FrameTransform.LinkComponent("Widget/Widget_ScrollView/Scroll View", ref _scrollView);
        FrameTransform.LinkComponent("Widget/Widget_ScrollView/Scroll View/Grid", ref _grid);
        FrameTransform.LinkComponent("Widget/Widget_ScrollView/Item", ref _baseItem);
        FrameTransform.LinkComponent("Widget/Widget_ScrollView/Label", ref _labelShowNone);

        FrameTransform.LinkComponent("Widget/ItemInfo/Label_Name", ref _selectName);
        FrameTransform.LinkComponent("Widget/ItemInfo/Label_Count", ref _selectCount);
        FrameTransform.LinkComponent("Widget/ItemInfo/Label_Explain", ref _selectExplain);
        FrameTransform.LinkComponent("Widget/ItemInfo/Label_Category", ref _selectCategory);
        FrameTransform.LinkComponent("Widget/ItemInfo/Spr_Grade", ref _selectSpriteGrade);
        FrameTransform.LinkComponent("Widget/ItemInfo/Texture_Item", ref _selectTexture);
        FrameTransform.LinkComponent("Widget/ItemInfo/Label_NoneSelected", ref _selectNone);

        FrameTransform.LinkComponent("Widget/Widget_Bottom/Toggle", ref _toggleShow);
        FrameTransform.LinkComponent("Widget/Widget_Bottom/Button_Decomposition", ref _buttonDecomposition);

        // The grid gets a factory that builds each cell from its prefab through the Zenject
        // instantiator.
        _grid.InitData(() => ZenjectInstantiator.Invoke(_grid.m_ScrollViewPrefab));

        InitMenuToggles(FrameTransform);

        // When the view is hidden, the toggle whose key is None (that is, All) is switched on and
        // every other toggle is switched off.
        Model.Visible
            .Where(e => !e.Visible)
            .Subscribe(_ => { _menuToggle.Each(e => { e.Value.Set(e.Key == CardCategoryMenu.None, true); }); })
            .AddTo(FrameTransform);

        // The first fill runs directly, and later fills run on WhenRefreshDatas; the detail panel
        // is redrawn only here and on WhenRefreshSelectInfo.
        SetSlotCell();
        UpdateSlotCell();
        SetSelectInfo();

        Model.WhenRefreshDatas
            .Subscribe(_ =>
            {
                SetSlotCell();
                UpdateSlotCell();
            })
            .AddTo(FrameTransform);

        _toggleShow.OnChangeAsObservable()
            .Subscribe(e =>
            {
                // The selection is cleared before the flag is set and the command runs, so
                // SelectCardIndex is already 0 when WhenChangeValueShowOwn fires.
                Model.SelectCardIndex.Value = 0;
                Model.IsShowOnlyOwn.Value = e;
                Model.WhenChangeValueShowOwn.Execute(Unit.Default);
            })
            .AddTo(FrameTransform);

        _buttonDecomposition.OnClickAsObservable()
            .Subscribe(_ => Model.WhenClickDecomposition.Execute(Unit.Default))
            .AddTo(FrameTransform);
        
        Model.WhenRefreshSelectInfo
            .Subscribe(_ =>
            {
                SetSelectInfo();
            })
            .AddTo(FrameTransform);
    }

    private void InitMenuToggles(Transform frame)
    {
        _menuToggle = new EnumUIToggleGroup<CardCategoryMenu>(MakeMenuDictionary(frame), toggle => { toggle.Set(true, true); });

        // None is chosen before the subscription below is made.
        _menuToggle.Set(CardCategoryMenu.None);

        // Clearing first disposes the menu subscription left from an earlier frame load, so only
        // one subscription stays active.
        _frameDisposables.Clear();

        _menuToggle.ObserveEnum()
            .Subscribe(e =>
            {
                // Changing category always clears the selection before the model switches menus.
                Model.SelectCardIndex.Value = 0;
                Model.SetMenu(e);
            })
            .AddTo(_frameDisposables);
    }

    private Dictionary<CardCategoryMenu, UIToggle> MakeMenuDictionary(Transform frame)
    {
        return _cardGradeMenuPaths.ToDictionary(
            e => e.Key,
            e =>
            {
                // Starts as null, so a path that links no component leaves null for that key.
                UIToggle t = null;
                frame.LinkComponent(e.Value, ref t);
                return t;
            });
    }

    private void SetSelectInfo()
    {
        // Index 0 blanks every field; otherwise the fields come from the cell that was clicked
        // last, while the texture comes from the model.
        if (Model.SelectCardIndex.Value == 0)
        {
            _selectName.text = string.Empty;
            _selectCount.text = string.Empty;
            _selectSpriteGrade.spriteName = string.Empty;
            _selectExplain.text = string.Empty;
            _selectCategory.text = string.Empty;
            _selectTexture.mainTexture = null;
        }
        else
        {
            _selectName.text = _SelectSlotCell.Data.Name;
            _selectCount.text = _SelectSlotCell.Data.Count;
            _selectSpriteGrade.spriteName = _SelectSlotCell.Data.GradeSpriteName;
            _selectExplain.text = Localization.Get(_SelectSlotCell.Data.Explain, true);
            _selectCategory.text = _SelectSlotCell.Data.Category;
            _selectTexture.mainTexture = Model.SelectTexture.Value;

            _SelectSlotCell.UpdateDataSelf();
        }

        // The "none selected" label is shown exactly when the count, grade sprite and texture are
        // hidden.
        _selectNone.gameObject.SetActive(Model.SelectCardIndex.Value == 0);
        _selectCount.gameObject.SetActive(Model.SelectCardIndex.Value != 0);
        _selectSpriteGrade.gameObject.SetActive(Model.SelectCardIndex.Value != 0);
        _selectTexture.gameObject.SetActive(Model.SelectCardIndex.Value != 0);
    }

    private void SetSlotCell()
    {
        _labelShowNone.gameObject.SetActive(Model.Datas.Count == 0);

        // A selection whose index no longer appears in the data is dropped. For example, with card
        // 7 selected and indices {3, 5} left, the index becomes 0.
        if (!Model.Datas.Select(e => e.Index).Contains(Model.SelectCardIndex.Value))
        {
            Model.SelectCardIndex.Value = 0;
        }

        var scrollViewVertical = false;
        
        // The grid is resized to one cell per model row and uses a horizontal layout because the
        // vertical flag is false.
        _scrollView.SetupSlotCell<CardCellData, ReuseCardSlotCell>(_grid, Model.Datas.Count, scrollViewVertical, _disposables, OnClickCardSlotCell);
    }

    private void UpdateSlotCell()
    {
        if (Model.Datas == null) return;

        // Every existing cell is reset first, so cells beyond the new row count keep no old
        // values.
        foreach (var item in _grid.DataList)
        {
            var data = item as CardCellData;

            if (data == null) continue;

            data.Reset();
        }

        // Row i of the model fills cell i. For example, Count 3 is shown as "x3".
        Model.Datas.Each((data, i) =>
        {
            var card = _grid.GetCellData(i) as CardCellData;

            card.Atals = data.AtlasPath;
            card.SpriteName = data.SpriteName;
            card.CardIndex = data.Index;
            card.GradeSpriteName = data.GradeSpriteName;
            card.IconBgSpriteName = data.IconBgSpriteName;
            card.Explain = data.Explain;
            card.Name = data.Name;
            card.Count = string.Format("x{0}", data.Count);
            card.Category = data.Category;
            card.ClassNo = data.ClassNo;
            card.IsSelected = data.IsSelected;
        });


        // Cell data is filled even before the grid is initialised, but the cells are redrawn and
        // the drag amount reset to zero only after initialisation.
        if (!_grid.IsInit()) return;

        _grid.UpdateAllCellData();
        _scrollView.SetDragAmount(0.0f, 0.0f, false);
    }

    private void OnClickCardSlotCell(ReuseCardSlotCell slotCell)
    {
        _SelectSlotCell = slotCell;
        // The class number is stored on every click, including the click that deselects the card.
        Model.SelectCardClassNo.Value = slotCell.Data.ClassNo;

        // Clicking the selected card again deselects it. For example, with card 5 selected,
        // clicking 5 sets the index to 0.
        if (Model.SelectCardIndex.Value == slotCell.Data.CardIndex)
        {
            Model.SelectCardIndex.Value = 0;
        }
        else
        {
            Model.SelectCardIndex.Value = slotCell.Data.CardIndex;
        }

        // The previous highlight is cleared before the new one is drawn. When the same cell is
        // clicked twice, this clears it, and the line below then sets it from the new index.
        if (_oldSelectSlotCell != null)
        {
            _oldSelectSlotCell.Data.IsSelected = false;
            _oldSelectSlotCell.UpdateDataSelf();
        }

        slotCell.Data.IsSelected = Model.SelectCardIndex.Value != 0;
        slotCell.UpdateDataSelf();
        _oldSelectSlotCell = slotCell;
    }

    protected override void OnShow()
    {
        base.OnShow();

        // The toggle group exists only between frame load and frame unload, hence the null check
        // here and in OnHide.
        if (_menuToggle != null)
        {
            _menuToggle.Set(CardCategoryMenu.None);
        }
    }

    protected override void OnHide()
    {
        base.OnHide();

        if (_menuToggle != null)
        {
            _menuToggle.Set(CardCategoryMenu.None);
        }
    }

    protected override void OnFrameUnloaded()
    {
        base.OnFrameUnloaded();

        // Clear disposes the held subscriptions and leaves both composites usable for the next
        // frame load.
        Model.SelectCardIndex.Value = 0;
        _menuToggle.Dispose();
        _menuToggle = null;
        _disposables.Clear();
        _frameDisposables.Clear();
    }

    protected override void OnTerminate()
    {
        base.OnTerminate();
        // The composites are disposed for good here, unlike the Clear calls on frame unload.
        _disposables.SafeDispose();

        _frameDisposables.SafeDispose();
    }
}
