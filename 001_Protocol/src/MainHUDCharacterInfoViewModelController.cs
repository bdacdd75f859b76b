/*
 * Drives the main HUD character info panel. The constructor wires the view model's click,
 * visibility and category streams, plus the unit's experience and level-up events, to handlers
 * here, and forwards preview position and size to the shared character preview. Showing the panel
 * rebuilds the default info and hands the preview's drag rotation to the circle base; hiding it
 * zeroes the preview rect and closes item info. Picking a category rebuilds the Abils entries from
 * the unit's abilities or the history model, then keeps them live through subscriptions held apart
 * from the constructor's and cleared on every pick.
 */
using System.Linq;
using UniRx;
using UnityEngine;

public class MainHUDCharacterInfoViewModelController : ContentsViewModelController<MainHUDCharacterInfoViewModel>
{
    /// <summary>
    /// Holds the ability-change subscription of the Basic or Advance category, while the next field
    /// holds the History subscription; both are cleared on each category click so only the chosen
    /// category keeps updating.
    /// </summary>
    private readonly UniRx.CompositeDisposable _disposableVisible = new();
    private readonly UniRx.CompositeDisposable _disposableAbils = new();

    private readonly IUnit _unit;
    private readonly MainHUDCharacterInfoViewModel _model;
    private readonly SetItemEffectViewModelController _setItemEffectViewModelController;
    private readonly DefLevelUp _defLevelUp;
    private readonly DefClassTable.Pc _defClassTablePc;
    private readonly Model.History _historyModel;
    private readonly CharacterPreviewViewModel _characterPreviewViewModel;
    private readonly CharacterCircleBaseModel _circleBaseModel;
    private readonly ItemInfoViewModel _itemInfoViewModel;
    private readonly IMessageDispatcher _messageDispatcher;

    public MainHUDCharacterInfoViewModelController(
        MainHUDCharacterInfoViewModel model
        , ContentsSelectModel contentsSelectModel
        , [Zenject.Inject(Id = "MAIN")] IUnit unit
        , BoardButtonViewModel boardButtonViewModel
        , BattlePowerDistributionViewModel battlePowerDistributionViewModel
        , SetItemEffectViewModelController setItemEffectViewModelController
        , SetItemEffectViewModel setItemEffectViewModel
        , Model.History historyModel
        , CharacterPreviewViewModel characterPreviewViewModel
        , CharacterCircleBaseModel circleBaseModel
        , ItemInfoViewModel itemInfoViewModel
        , IMessageDispatcher messageDispatcher
        , DefClassTable.Pc defClassTablePc
        , DefLevelUp defLevelUp)
        : base(model, contentsSelectModel)
    {
        _model = model;
        _unit = unit;

        // Must be set before the next reads of Model.Unit, since InventoryStorage is taken from
        // it.
        _model.Unit = unit;
        _setItemEffectViewModelController = setItemEffectViewModelController;
        _defLevelUp = defLevelUp;
        _defClassTablePc = defClassTablePc;
        _model.InventoryStorage = _model.Unit.InventoryStorage;

        _historyModel = historyModel;

        _characterPreviewViewModel = characterPreviewViewModel;
        _circleBaseModel = circleBaseModel;
        _itemInfoViewModel = itemInfoViewModel;
        _messageDispatcher = messageDispatcher;

        // The circle base shows and hides with the panel's own Visible stream.
        _circleBaseModel.SetVisibleSetObservable(Model.Visible);

        _model.PreviewPos.Subscribe(e => _characterPreviewViewModel.PreviewPos.Value = e).AddTo(GetDisposable());
        _model.PreviewSize.Subscribe(e => _characterPreviewViewModel.PreviewSize.Value = e).AddTo(GetDisposable());
        _model.Visible.Subscribe(OnVisible).AddTo(GetDisposable());

        // Removing before adding keeps this instance from hooking the same handler twice onto the
        // unit.
        _model.Unit.PropertyChanged -= OnUnitModelChanged;
        _model.Unit.PropertyChanged += OnUnitModelChanged;

        _model.InventoryStorage.PropertyChanged -= OnInventoryStorageChanged;
        _model.InventoryStorage.PropertyChanged += OnInventoryStorageChanged;

        // Runs alongside OnVisible, so hiding the panel both zeroes the preview and closes any
        // open item info.
        _model.Visible.Where(e => !e.Visible).Subscribe(_ =>
        {
            _itemInfoViewModel.HideItemInfo();
        }).AddTo(GetDisposable());

        _model.OnClickButtonBattlePowerDistribution.Subscribe(_ => battlePowerDistributionViewModel.SetVisible(true, false)).AddTo(GetDisposable());
        _model.OnClickButtonSet1.Subscribe(_ => OnClickButtonSet1()).AddTo(GetDisposable());
        _model.OnClickButtonSet2.Subscribe(_ => OnClickButtonSet2()).AddTo(GetDisposable());

        _model.OnClickButtonCategory.Subscribe(OnClickRightCategorys).AddTo(GetDisposable());

        _model.OnClickButtonBg.Subscribe(_ =>
        {
            _itemInfoViewModel.HideItemInfo();
        }).AddTo(GetDisposable());

        _model.OnClickSlotCell.Subscribe(OnClickSlotCell).AddTo(GetDisposable());

        setItemEffectViewModel.SetItemEquipNeedLvName
            .Subscribe(e => model.SetItemEquipNeedLvName.Value = e)
            .AddTo(GetDisposable());

        setItemEffectViewModel.SetItemLvName
            .Subscribe(e => model.SetItemLvName.Value = e)
            .AddTo(GetDisposable());

        // A level-up changes which level table row applies, so it recomputes the bar just as an
        // experience change does.
        unit.ExpProperty.Subscribe(_ => OnChangeExpProperty()).AddTo(GetDisposable());
        unit.WhenLevelUp().Subscribe(_ => OnChangeExpProperty()).AddTo(GetDisposable());

        contentsSelectModel.Contents.Subscribe(e => ContentsSelectModelOnChange(e)).AddTo(GetDisposable());
    }


    public override void Dispose()
    {
        // The base disposes everything added through GetDisposable; the two category disposables
        // are separate and need their own call.
        base.Dispose();

        _disposableVisible.Dispose();
        _disposableAbils.Dispose();
    }

    private void OnVisible(ViewVisible viewVisible)
    {
        if (viewVisible.Visible)
        {
            Model.CharacterName.Value = Model.Unit.Name;

            InitializeDefaultData();

            _characterPreviewViewModel.CorrectDepth.Value = -1;

            // Publish and RefCount let every subscriber share one subscription to the drag stream,
            // and each drag event reads the preview's current RotationY instead of the event
            // payload; a new stream is built on each show.
            var rotateObservable = _characterPreviewViewModel.OnDragTouchPad
                .AsObservable()
                .Publish()
                .RefCount()
                .Select(_ => _characterPreviewViewModel.RotationY);

            _circleBaseModel.SetRotateObservable(rotateObservable);
            _circleBaseModel.SetPosObservable(_characterPreviewViewModel.WhenSetModelPos);
        }
        else
        {
            Model.PreviewPos.Value = Vector3.zero;
            Model.PreviewSize.Value = Vector2.zero;
        }

        // Called for both states, so the preview follows the panel's visibility.
        _characterPreviewViewModel.Show(viewVisible.Visible);
    }

    private void InitializeDefaultData()
    {
        // Cleared first because each show adds the same keys again.
        Model.DefaultInfos.Clear();

        Model.DefaultInfos.Add("Name", Model.Unit.Name);
        Model.DefaultInfos.Add("LEVEL2", Model.Unit.Level.ToString());

        DefClassTable.Pc.Data defData;
        // Tribe is listed only when the unit's class has a row in the class table; otherwise that
        // key is left out.
        if (_defClassTablePc.TryGetValue(Model.Unit.ClassNo, out defData))
        {
            Model.DefaultInfos.Add("Tribe", Localization.Get(defData.NameId, true));
        }

        Model.DefaultInfos.Add("ID", Model.Unit.Quid.Conv10To32());
        Model.DefaultInfos.Add("TITLE_GUILD", string.Empty);
        Model.DefaultInfos.Add("Destiny", string.Empty);
        // Execute(false) here, like the incremental refreshes below.
        Model.WhenRefreshdefaultInfos.Execute(false);
    }

    protected void OnUnitModelChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        _model.UnitModelChanged.Execute();
    }

    protected void OnInventoryStorageChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        _model.InventoryPropertyChanged.Execute();
    }

    private void OnClickRightCategorys(MainHUDCharacterInfoViewModel.Category category)
    {
        // Fixed ability lists shown by the Basic and Advance categories, in display order.
        var defAbilsBasis = new ABIL_TYPE[]
        {
            ABIL_TYPE.ATK_PHY,
            ABIL_TYPE.DEF_PHY,

            ABIL_TYPE.CRI_RATE,
            ABIL_TYPE.CRI_RESI,

            ABIL_TYPE.PENT_RATE,
            ABIL_TYPE.DEF_PHY_RATE
        };

        var defAbilsAdvance = new ABIL_TYPE[]
        {
            ABIL_TYPE.FIRE_ATK,
            ABIL_TYPE.FIRE_DEF,

            ABIL_TYPE.WATER_ATK,
            ABIL_TYPE.WATER_DEF,

            ABIL_TYPE.TREE_ATK,
            ABIL_TYPE.TREE_DEF,

            ABIL_TYPE.LIGHT_ATK,
            ABIL_TYPE.LIGHT_DEF,

            ABIL_TYPE.DARK_ATK,
            ABIL_TYPE.DARK_DEF,

            ABIL_TYPE.MULTI_DMG,
            ABIL_TYPE.SUB_DMG
        };

        // Wipes the old entries and drops the previous category's live subscription, so switching
        // from History to Basic stops history updates.
        Model.Abils.Clear();
        _disposableVisible.Clear();
        _disposableAbils.Clear();

        switch (category)
        {
            case MainHUDCharacterInfoViewModel.Category.Basic:
                foreach (ABIL_TYPE ablType in defAbilsBasis)
                {
                    // The raw ability value is cast to float and formatted by type through
                    // AbilityList.GetAbilValue.
                    float value = (float)Model.Unit.Abilities.Get(ablType);
                    Model.Abils.Add(ablType.ToString(), AbilityList.GetAbilValue(ablType, value));
                }

                // Later changes go to UnitAbilitiesWhenChangedAbility, which also adds abilities
                // not already listed.
                Model.Unit.Abilities.WhenChangedAbility().Subscribe(UnitAbilitiesWhenChangedAbility).AddTo(_disposableVisible);
                break;
            case MainHUDCharacterInfoViewModel.Category.Advance:
                foreach (ABIL_TYPE ablType in defAbilsAdvance)
                {
                    float value = (float)Model.Unit.Abilities.Get(ablType);
                    Model.Abils.Add(ablType.ToString(), AbilityList.GetAbilValue(ablType, value));
                }
                Model.Unit.Abilities.WhenChangedAbility().Subscribe(UnitAbilitiesWhenChangedAbility).AddTo(_disposableVisible);
                break;
            case MainHUDCharacterInfoViewModel.Category.History:
                // The upper bound is exclusive, so MAX and the REWARD_* history
                // types are never listed.
                for (Protocol.HISTORY_TYPE i = Protocol.HISTORY_TYPE.KILL_MONSTER; i < Protocol.HISTORY_TYPE.MAX; ++i)
                {
                    long value;
                    // The bool result of Get is not checked; the listed text comes from whatever
                    // value Get writes out.
                    _historyModel.Get(i, out value);
                    Model.Abils.Add(i.ToString(), Utils.StrBuilder.ToNumberString(value));
                }
                // Updates only history types already listed, then refreshes with false to mark a
                // single-entry change.
                _historyModel.WhenPropertyChanged.Subscribe(e =>
                {
                    string type = e.ToString();
                    if(Model.Abils.ContainsKey(type))
                    {
                        long value;
                        _historyModel.Get(e, out value);
                        Model.Abils[type] = Utils.StrBuilder.ToNumberString(value);
                        Model.WhenRefreshAbils.Execute(false);
                    }
                }).AddTo(_disposableAbils);
                break;
        }

        // Execute(true) signals a full rebuild; an unmatched category leaves Abils empty but still
        // refreshes.
        Model.WhenRefreshAbils.Execute(true);
    }
    private void OnClickButtonSet1()
    {
        // Set button 1 shows the SET_ITEM_LV category and button 2 shows SET_ITEM_EQUIP_NEED_LV.
        _setItemEffectViewModelController.ShowSetItemEffect(Protocol.EQUIP_SET_CATEGORY.SET_ITEM_LV);
    }

    private void OnClickButtonSet2()
    {
        _setItemEffectViewModelController.ShowSetItemEffect(Protocol.EQUIP_SET_CATEGORY.SET_ITEM_EQUIP_NEED_LV);
    }

    private void OnChangeExpProperty()
    {
        IUnit model = _model.Unit;

        DefLevelUp.Data levelData;
        // With no level table row for the current level, the bar shows zero rate, max and
        // experience.
        if (!_defLevelUp.TryGetValue(model.Level, out levelData))
        {
            Model.ExpRate.Value = 0.0f;
            Model.ExpMax.Value = 0L;
            Model.Exp.Value = 0L;
            return;
        }

        // Experience within the level is total experience minus the level's TOTAL_EXP. For
        // example, Exp 1500, TOTAL_EXP 1000 and NEED_EXP 2000 give exp 500 and rate 0.25; a
        // surplus above NEED_EXP clamps the rate to 1, and NEED_EXP 0 gives rate 0 instead of
        // dividing.
        long exp = model.Exp - levelData.TOTAL_EXP;
        long max = levelData.NEED_EXP;
        Model.ExpRate.Value = max == 0 ? 0.0f : Mathf.Clamp01((float)exp / max);
        Model.ExpMax.Value = max;
        Model.Exp.Value = exp;
    }

    private void OnClickSlotCell(Protocol.WEAR_POS wearPos)
    {
        Inventory inven;
        // Equipped items are looked up in the MIN inventory, keyed by the wear position as an int.
        if(!_unit.InventoryStorage.GetInven(Protocol.INV_TYPE.MIN, out inven))
        {
            return;
        }
        IItemDataBase itemBase = null;
        if (!inven.Items.TryGetValue((int)wearPos, out itemBase))
        {
            // An empty slot closes any item info already open.
            _itemInfoViewModel.HideItemInfo();
            return;
        }

        // Resets the item info before its table, inventory type and slot are set for the new item.
        _itemInfoViewModel.ResetData();

        _itemInfoViewModel.ItemRefTable.Value = typeof(DefItem);
        _itemInfoViewModel.ItemInvenType.Value = Protocol.INV_TYPE.MIN;
        _itemInfoViewModel.ItemInvenSlotIndex.Value = (int)wearPos;
        _itemInfoViewModel.ShowItemInfo(itemBase.ItemNo, 
            new ItemInfoView.Type[] {
            ItemInfoView.Type.EquipItemPortrait,
            ItemInfoView.Type.EquipMainProperty,
            ItemInfoView.Type.EquipSubProperty,
            ItemInfoView.Type.ButtonUnequip});

        // Reads the slot from the item info at click time rather than capturing wearPos, and lives
        // as long as the item info's own Disposable.
        _itemInfoViewModel.ButtonUnequip.Subscribe(_ =>
        {
            BaseUnequipExcute(_itemInfoViewModel.ItemInvenType.Value, (short)_itemInfoViewModel.ItemInvenSlotIndex.Value);
            _itemInfoViewModel.HideItemInfo();
        }).AddTo(_itemInfoViewModel.Disposable);
    }

    private void BaseUnequipExcute(Protocol.INV_TYPE type, short pos)
    {
        // Sends REQ_ITEM_PROCESS with process type EQUIP and the inventory position from the item
        // info.
        Protocol.ItemPos_ itemPos = new();
        itemPos.f_inv_type = type;
        itemPos.f_inv_pos = pos;
        Protocol.ITEM_PROCESS_TYPE item_process_type = Protocol.ITEM_PROCESS_TYPE.EQUIP;
        _messageDispatcher.SendMessage(0, Protocol.STREAM_TYPE.REQ_ITEM_PROCESS, ref item_process_type, ref itemPos, false);
    }

    private void ContentsSelectModelOnChange(CONTENTS_TYPE contentsType)
    {
        // Contents types not in Model.ContentsTypes leave the right widget as it is.
        var exist = Model.ContentsTypes.Contains(contentsType);

        if (!exist)
        {
            return;
        }

        // The right widget is hidden for BAG_MENU and shown for every other listed contents type.
        Model.VisibleWidgetRight.Value = (contentsType != CONTENTS_TYPE.BAG_MENU);
    }

    private void UnitAbilitiesWhenChangedAbility(AbilityChangedEventArgs args)
    {
        // ui쪽에서 예외가 나지 않도록 리플렉션을 태움
        string ablID = args.AbilityId.ToString();

        try
        {
            ABIL_TYPE id = (ABIL_TYPE)System.Enum.Parse(typeof(ABIL_TYPE), ablID);

            double newValue = args.GetNewValue();
            string abilValue = AbilityList.GetAbilValue(id, (float)newValue);

            // Known abilities are overwritten in place, and unknown ones are added to the current
            // list.
            if (Model.Abils.ContainsKey(ablID))
            {
                Model.Abils[ablID] = abilValue;
            }
            else
            {
                Model.Abils.Add(ablID, abilValue);
            }

            Model.WhenRefreshAbils.Execute(false);
        }
        catch { }
    }
}
