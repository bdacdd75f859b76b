/*
 * Looks up the item table when dependencies are set up, links the labels and buttons when the
 * frame loads, then fills the labels from the model's item index and table type. It refills them
 * each time the model's ShowInfo fires. Close and unequip clicks are passed to the model's
 * commands.
 */
using System.Linq;
using UniRx;

/// <summary>
/// The item info popup: the shown item's name, grade, explanation and properties from the item
/// table, a close button, and the unequip button when the caller asks for it.
/// </summary>
public class ItemInfoView : UxView<ItemInfoViewModel>
{
    /// <summary>
    /// Parts a caller can ask the popup to show through ShowTypes; only ButtonUnequip is checked
    /// here.
    /// </summary>
    public enum Type
    {
        ItemPortrait,
        EquipItemPortrait,
        CommonMainProperty,
        EquipMainProperty,
        EquipSubProperty,
        Explain,
        ButtonUnequip,
        ButtonCollection,
    }

    public class CountControlComponent
    {
        public class CountControlParams
        {
        }
    }

    DefItem _defItem;
    UILabel _labelName;
    UILabel _labelGrade;
    UILabel _labelExplain;
    UILabel _labelProperty;
    UIButton _buttonClose;
    UIButton _buttonUnequip;

    protected override void InitDependencies()
    {
        base.InitDependencies();
        Resolve(ref _defItem);
    }

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        FrameTransform.LinkComponent("Label_Name", ref _labelName);
        FrameTransform.LinkComponent("Label_Grade", ref _labelGrade);
        FrameTransform.LinkComponent("Label_Explain", ref _labelExplain);
        FrameTransform.LinkComponent("Label_Property", ref _labelProperty);
        FrameTransform.LinkComponent("Button_Close", ref _buttonClose);
        FrameTransform.LinkComponent("Button_Unequip", ref _buttonUnequip);

        _buttonClose.OnClickAsObservable().Subscribe(_ => Model.OnClickButtonClose.Execute()).AddTo(Frame);
        _buttonUnequip.OnClickAsObservable().Subscribe(_ => Model.ButtonUnequip.Execute()).AddTo(Frame);
        Model.ShowInfo.Subscribe(_ => ShowInfo()).AddTo(Frame);
        // Also filled once at load, so the labels show the current item without waiting for
        // ShowInfo to fire.
        ShowInfo();
    }

    // The item is looked up in the item table; other tables' entries show their index alone.
    void ShowInfo()
    {
        // The lookup runs only for the DefItem table. If the entry found is not a BaseData, the
        // cast gives null, so an item with index 1001 shows just "1001" and blank grade and
        // explanation.
        var item = Model.ItemRefTable.Value == typeof(DefItem) ? _defItem.FindItemData(Model.ItemIndex.Value) as DefItem.BaseData : null;
        _labelName.text = item != null ? Localization.Get(item.NameId) : Model.ItemIndex.Value.ToString();
        _labelGrade.text = item != null ? item.Grade.ToString() : string.Empty;
        _labelExplain.text = item != null ? Localization.Get(item.ExplainId) : string.Empty;
        var equipment = item as DefItem.Equipment.Data;
        // Only equipment lists properties: each ability's key and its value from AbilityList,
        // joined by ", ".
        _labelProperty.text = equipment == null ? string.Empty
            : string.Join(", ", equipment.GetAbilities().Select(e => e.Key + " " + AbilityList.GetAbilValue(e.Key, e.Value)));
        // A null ShowTypes hides the unequip button, the same as a list without ButtonUnequip.
        _buttonUnequip.gameObject.SetActive(Model.ShowTypes != null && Model.ShowTypes.Contains(Type.ButtonUnequip));
    }
}
