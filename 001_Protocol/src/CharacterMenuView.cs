/*
 * InitDependencies resolves the item table. OnFrameLoaded finds the Infos and Abils roots and the
 * exp label, then links a click for each category button and each wear slot. It also redraws rows
 * on the model's refresh signals, writes exp as "exp / max", and relabels the slots when the
 * inventory changes. OnShow redraws the infos and slots and selects the Basic category.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// The character menu's info panel: the unit's name, level, tribe and id, its exp, the stats or
/// history of the chosen category, and the equipped slots, each opening its item's info.
/// </summary>
public class CharacterMenuView : UxView<MainHUDCharacterInfoViewModel>
{
    DefItem _defItem;
    UILabel _labelExp;
    Transform _infos;
    Transform _abils;

    protected override void InitDependencies()
    {
        base.InitDependencies();
        Resolve(ref _defItem);
    }

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        _infos = FrameTransform.Find("Infos");
        _abils = FrameTransform.Find("Abils");
        FrameTransform.LinkComponent("Label_Exp", ref _labelExp);

        // Button names come from the enum names, such as "Category/Button_Basic"; each click
        // lambda captures its own loop value.
        foreach (MainHUDCharacterInfoViewModel.Category category in Enum.GetValues(typeof(MainHUDCharacterInfoViewModel.Category)))
            FrameTransform.LinkClick("Category/Button_" + category, () => Model.OnClickButtonCategory.Execute(category));
        // The NONE position gets no slot click; every other position binds "Slots/" plus its name.
        foreach (Protocol.WEAR_POS pos in Enum.GetValues(typeof(Protocol.WEAR_POS)))
            if (pos != Protocol.WEAR_POS.NONE)
                FrameTransform.LinkClick("Slots/" + pos, () => Model.OnClickSlotCell.Execute(pos));

        Model.WhenRefreshdefaultInfos.Subscribe(_ => _infos.ShowRows(Model.DefaultInfos)).AddTo(Frame);
        Model.WhenRefreshAbils.Subscribe(_ => _abils.ShowRows(Model.Abils)).AddTo(Frame);
        // The label updates when either value changes once both have emitted; 120 and 500 show
        // "120 / 500".
        Model.Exp.CombineLatest(Model.ExpMax, (exp, max) => exp + " / " + max).Subscribe(e => _labelExp.text = e).AddTo(Frame);
        Model.InventoryPropertyChanged.Subscribe(_ => ShowSlots()).AddTo(Frame);
        // Add, replace and remove on the wear inventory are merged as plain signals, so any of
        // them relabels the slots.
        Observable.Merge(Model.InventoryStorage.ObserveAddFromInven(Protocol.INV_TYPE.IT_WEAR).AsUnitObservable(),
                Model.InventoryStorage.ObserveReplaceFromInven(Protocol.INV_TYPE.IT_WEAR).AsUnitObservable(),
                Model.InventoryStorage.ObserveRemoveFromInven(Protocol.INV_TYPE.IT_WEAR).AsUnitObservable())
            .Subscribe(_ => ShowSlots()).AddTo(Frame);
    }

    protected override void OnShow()
    {
        base.OnShow();
        _infos.ShowRows(Model.DefaultInfos);
        ShowSlots();
        // Opening the panel always starts on the Basic category.
        Model.OnClickButtonCategory.Execute(MainHUDCharacterInfoViewModel.Category.Basic);
    }

    // Each slot's label names the item worn there, or is empty.
    void ShowSlots()
    {
        Inventory inven;
        // If the MIN inventory is not found, the slot labels keep their earlier text.
        if (!Model.InventoryStorage.GetInven(Protocol.INV_TYPE.MIN, out inven))
            return;
        foreach (Protocol.WEAR_POS pos in Enum.GetValues(typeof(Protocol.WEAR_POS)))
        {
            UILabel label = null;
            IItemDataBase item;
            // A position without a "Label" child is skipped.
            if (pos == Protocol.WEAR_POS.NONE || !FrameTransform.LinkComponent("Slots/" + pos + "/Label", ref label))
                continue;
            // Items are keyed by the wear position's int value, and the shown name comes from the
            // item table by ItemNo.
            label.text = inven.Items.TryGetValue((int)pos, out item) ? _defItem.GetName(item.ItemNo) : string.Empty;
        }
    }
}
