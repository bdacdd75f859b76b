/*
 * Keeps the set-bonus names in the view model current. The constructor fills them once, and fills
 * them again whenever the main unit's inventory changes. ShowSetItemEffect only picks the category
 * to show and makes the model visible.
 */
using System.Linq;
using Protocol;
using UniRx;
using Zenject;

// Works out, from the main unit's worn equipment, which set bonus of each category is active.
public class SetItemEffectViewModelController : ViewController<SetItemEffectViewModel>
{
    readonly IUnit _unit;
    readonly DefSetItemEffect _defSetItemEffect;

    public SetItemEffectViewModelController(SetItemEffectViewModel model, [Inject(Id = "MAIN")] IUnit unit, DefSetItemEffect defSetItemEffect) : base(model)
    {
        _unit = unit;
        _defSetItemEffect = defSetItemEffect;
        Refresh();
        _unit.InventoryStorage.WhenChangedInventory().Subscribe(_ => Refresh()).AddTo(GetDisposable());
    }

    public void ShowSetItemEffect(EQUIP_SET_CATEGORY category)
    {
        Model.Category.Value = category;
        Model.SetVisible(true);
    }

    void Refresh()
    {
        Model.SetItemLvName.Value = GetActiveName(EQUIP_SET_CATEGORY.SET_ITEM_LV);
        Model.SetItemEquipNeedLvName.Value = GetActiveName(EQUIP_SET_CATEGORY.SET_ITEM_EQUIP_NEED_LV);
    }

    string GetActiveName(EQUIP_SET_CATEGORY category)
    {
        Inventory inven;
        // Without the inventory of type MIN the name is empty; that inventory's items are the ones
        // counted as worn.
        if (!_unit.InventoryStorage.GetInven(INV_TYPE.MIN, out inven)) return string.Empty;
        var worn = inven.Items.Values.ToList();
        // Of the category's effects in Index order, the last one whose needs are met wins. For
        // example, with tiers needing 2, 4 and 6 items and 5 items passing both the grade and the
        // level check, the 4-item tier is chosen.
        var active = _defSetItemEffect.Values
            .Where(e => e.Equip_Set_Category == category)
            .OrderBy(e => e.Index)
            .LastOrDefault(e => worn.Count(i => i.ItemData.Grade >= e.Req_Equip_Grade && GetLevel(category, i) >= e.Req_Equip_Level) >= e.Req_Equip_Count);
        return active == null ? string.Empty : Localization.Get(active.Name_Id);
    }

    static int GetLevel(EQUIP_SET_CATEGORY category, IItemDataBase item)
    {
        // SET_ITEM_LV compares the item's ItemLv. Every other category compares the Req_Level of
        // its equipment data. An item of neither kind counts as level 0.
        if (category == EQUIP_SET_CATEGORY.SET_ITEM_LV)
        {
            var equip = item as IItemDataEquip;
            return equip == null ? 0 : equip.ItemLv;
        }
        var data = item.ItemData as DefItem.Equipment.Data;
        return data == null ? 0 : data.Req_Level;
    }
}
