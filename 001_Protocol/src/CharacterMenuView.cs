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

        foreach (MainHUDCharacterInfoViewModel.Category category in Enum.GetValues(typeof(MainHUDCharacterInfoViewModel.Category)))
            LinkButton("Category/Button_" + category, () => Model.OnClickButtonCategory.Execute(category));
        foreach (Protocol.WEAR_POS pos in Enum.GetValues(typeof(Protocol.WEAR_POS)))
            if (pos != Protocol.WEAR_POS.NONE)
                LinkButton("Slots/" + pos, () => Model.OnClickSlotCell.Execute(pos));

        Model.WhenRefreshdefaultInfos.Subscribe(_ => ShowLabels(_infos, Model.DefaultInfos, true)).AddTo(Frame);
        Model.WhenRefreshAbils.Subscribe(all => ShowLabels(_abils, Model.Abils, all)).AddTo(Frame);
        Model.Exp.CombineLatest(Model.ExpMax, (exp, max) => exp + " / " + max).Subscribe(e => _labelExp.text = e).AddTo(Frame);
        Model.InventoryPropertyChanged.Subscribe(_ => ShowSlots()).AddTo(Frame);
    }

    protected override void OnShow()
    {
        base.OnShow();
        ShowLabels(_infos, Model.DefaultInfos, true);
        ShowSlots();
        Model.OnClickButtonCategory.Execute(MainHUDCharacterInfoViewModel.Category.Basic);
    }

    void LinkButton(string path, Action onClick)
    {
        UIButton button = null;
        FrameTransform.LinkComponent(path, ref button);
        button.OnClickAsObservable().Subscribe(_ => onClick()).AddTo(Frame);
    }

    // A label per entry, named after its key; a full refresh hides the labels of entries now gone.
    static void ShowLabels(Transform parent, System.Collections.Generic.Dictionary<string, string> values, bool all)
    {
        if (all)
            foreach (Transform child in parent)
                child.gameObject.SetActive(values.ContainsKey(child.name));
        foreach (var value in values)
        {
            UILabel label = null;
            parent.LinkComponent(value.Key, ref label);
            label.gameObject.SetActive(true);
            label.text = value.Value;
        }
    }

    // Each slot's label names the item worn there, or is empty.
    void ShowSlots()
    {
        Inventory inven;
        if (!Model.InventoryStorage.GetInven(Protocol.INV_TYPE.MIN, out inven))
            return;
        foreach (Protocol.WEAR_POS pos in Enum.GetValues(typeof(Protocol.WEAR_POS)))
        {
            UILabel label = null;
            IItemDataBase item;
            if (pos == Protocol.WEAR_POS.NONE || !FrameTransform.LinkComponent("Slots/" + pos + "/Label", ref label))
                continue;
            label.text = inven.Items.TryGetValue((int)pos, out item) ? _defItem.GetName(item.ItemNo) : string.Empty;
        }
    }
}
