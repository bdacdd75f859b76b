/*
 * Extension helpers that read an item's main abilities from the item table, look up upgrade rates
 * for its level, pair each base value with its upgrade bonus and format the pair as display text.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using UniRx;


public static class InventoryExtensions
{
	public static IDictionary<ABIL_TYPE, float> GetMainAbilities(this IItemDataBase self, DefItem defItem)
	{
		var itemType = defItem.FindItemData(self.ItemNo) as DefItem.Equipment.Data;
		if(itemType == null)
		{
			throw new ArgumentException("GoodsItemNo");
		}

		return itemType.GetAbilities()
			.Where(e => IsMainAbility(e.Key))
			.ToDictionary(e => e.Key, e => e.Value);
	}

	public static IDictionary<ABIL_TYPE, float> GetUpgradeAbilites(this IItemDataEquip self, DefItem.EquipUpgradeFactor defEquipUpgradeFactor, int modifyLv = 0)
	{
		DefItem.EquipUpgradeFactor.Data data;
		// modifyLv shifts the row looked up, so level 4 with modifyLv 1 reads row 5; a missing row
		// throws.
		if(!defEquipUpgradeFactor.TryGetEquipData(self.ItemLv + modifyLv, out data))
		{
			throw new ArgumentException("ItemLv");
		}

		return data.GetAbilities();
	}

	public static List<Tuple<ABIL_TYPE, float, float>> GetMainAbilityValues(this ItemDataEquip self, DefItem defItem, DefItem.EquipUpgradeFactor defEquipUpgradeFactor)
	{
		return self.GetMainAbilities(defItem)
			.Select(e =>
			{
				var dict = self.GetUpgradeAbilites(defEquipUpgradeFactor);
				var upgradeValue = 0.0f;
				float value;
				if(dict.TryGetValue(e.Key, out value))
				{
					// The bonus is base times rate, so base 100 at rate 0.15 gives 100 and 15. A
					// rate absent from the upgrade row leaves the bonus at 0.
					upgradeValue = e.Value * value;
				}
				return Tuple.Create(e.Key, e.Value, upgradeValue);
			}).ToList();
	}

	//업그레이드 안되었으면 [48FF00](+{0})[-]을 삭제;
	public static string GetMainAbilityString(float baseValue, float upgradeValue)
	{
		// A bonus within 0.0001 of zero counts as none. Otherwise 100 and 12.5 print as 100
		// followed by the tagged +12.5, with at most one decimal.
		if(Math.Abs(upgradeValue) < 0.0001f)
			return string.Format("{0}", baseValue);

		return string.Format("{0} {1}", baseValue, string.Format("[48FF00](+{0:0.#})[-]", upgradeValue));
	}

	public static string GetMainAbilityString(Tuple<ABIL_TYPE, float, float> data)
	{
		return GetMainAbilityString(data.Item2, data.Item3);
	}

	private static bool IsMainAbility(this ABIL_TYPE type)
	{
		return ItemDataEquip.IsMainAbility(type);
	}
}
