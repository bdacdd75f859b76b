/*
 * Wraps one equipment record with its table data, exposing level, options, maker and vested state.
 * It computes battle power, enchant rates and upgraded main abilities from the item and upgrade
 * tables. The main abilities are MAX_HP, ATK_PHY and DEF_PHY, and each is scaled as base plus base
 * times the upgrade rate for the item's level plus an optional offset. The item count comes from a
 * ReactiveProperty that Inventory shares among copies of one item number. Whether the item can be
 * equipped depends on either the unit level or a stone level, according to where it is worn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Protocol;

public class ItemDataEquip : IItemDataBase, IItemDataEquip
{
	private readonly IItemData _itemData;
	private DB_ItemData_Equip_ _kDBItemDataEquip;
	private readonly ReactiveProperty<byte> _itemLv;
	/// <summary>
	/// Null when built with the two-argument constructor; ItemCount then reads 1 and ignores
	/// writes.
	/// </summary>
	public ReactiveProperty<int> ObservableItemCount { get; private set; }

	public ItemDataEquip(ref DB_ItemData_Equip_ item, IItemData itemData)
	{
		_kDBItemDataEquip = item;
		_itemData = itemData;
		_itemLv = new ReactiveProperty<byte>(_kDBItemDataEquip._byItemLv);
	}

	public ItemDataEquip(ref DB_ItemData_Equip_ item, IItemData itemData, ReactiveProperty<int> observableItemCount) : this(ref item, itemData)
	{
		ObservableItemCount = observableItemCount;
	}

	public int ItemNo => _kDBItemDataEquip._kItemNo;
	public IItemData ItemData => _itemData;

	public int ItemCount
	{
		get
		{
			if (ObservableItemCount == null)
				return 1;

			return ObservableItemCount.Value;
		}
		set
		{
			if (ObservableItemCount == null)
				return;

			ObservableItemCount.Value = value;
		}
	}
	
	IObservable<int> IItemDataBase.ObservableItemCount => ObservableItemCount;
	public long ItemIDX => _kDBItemDataEquip._kItemIDX;

	public byte ItemLv => _itemLv.Value;
	public IObservable<byte> ObserveItemLv => _itemLv.AsObservable();

	//유효 아이템 옵션 리스트. (유효하지 않는것들은 화면에 보여주지 않아도 됨)
	public List<ItemOption_> ArrItemOption
	{
		get
		{
			// An empty list is returned for a null result, so callers can iterate without a check.
			var activateOption = _kDBItemDataEquip.GetActivateOption();
			if(activateOption == null)
				return new List<ItemOption_>();
			return _kDBItemDataEquip.GetActivateOption();
		}
	}

	public bool TryGetSafeArrItemOption(byte index, out List<ItemOption_> itemOptions)
	{
		return _kDBItemDataEquip._kContSafeOption.TryGetValue(index, out itemOptions);
	}

	public int ItemOptionCount => ArrItemOption == null ? 0 : ArrItemOption.Count(option => option._byOptType != 0);
	public string Maker => _kDBItemDataEquip._strMaker;
	public bool IsVested => _kDBItemDataEquip._bVested;

	//장비 강화에 의한 주 능력치 보정 값
	public float GetEnchantFactor(DefItem defItem, DefItem.EquipUpgradeFactor defEquipUpgradeFactor, int enchantLevel, ABIL_TYPE abilType)
	{
		DefItem.EquipUpgradeFactor.Data upgradeData;
		// Returns the rate for one main ability at the given enchant level, or 0 when that level
		// has no row or the type is not a main ability.
		if(false == defEquipUpgradeFactor.TryGetEquipData(enchantLevel, out upgradeData))
			return 0.0f;

		switch(abilType)
		{
			case ABIL_TYPE.MAX_HP:
				return upgradeData.F_MAX_HP_RATE;
			case ABIL_TYPE.ATK_PHY:
				return upgradeData.F_ATK_PHY_RATE;
			case ABIL_TYPE.DEF_PHY:
				return upgradeData.F_DEF_PHY_RATE;
		}

		return 0.0f;
	}

	public float CalcBattlePower(DefBattlePowerFactor def, DefItem.OptionAbil defOptionAbil, DefItem.OptionType defOptionType, DefItem.EquipUpgradeFactor defEquipUpgradeFactor, int modiftEnchantLevel = 0)
	{
		float power = 0.0f;

		var itemData = _itemData as DefItem.Equipment.Data;
		if(itemData == null)
			return power;

		DefItem.EquipUpgradeFactor.Data upgradeData;
		// Power stays 0 unless the item is equipment and an upgrade row exists at ItemLv plus the
		// offset; the option contribution is then added on top.
		if(false == defEquipUpgradeFactor.TryGetEquipData(this.ItemLv + modiftEnchantLevel, out upgradeData))
			return power;

		power += itemData.CalcBattlePower(def, defEquipUpgradeFactor, this.ItemLv + modiftEnchantLevel);
		power += CalcSubAbilityBattlePower(def, defOptionAbil, defOptionType);

		return power;
	}

	public float CalcSubAbilityBattlePower(DefBattlePowerFactor def, DefItem.OptionAbil defOptionAbil, DefItem.OptionType defOptionType)
	{
		float power = 0.0f;

		if(this.ArrItemOption == null)
			return power;

		//장착전투력 = 장비애트리뷰트 전투력기여도 + 옵션능력치 전투력 기여도
		for(int i = 0; i < this.ArrItemOption.Count; i++)
		{
			// Each option's type selects both its ability value, found by type and option level,
			// and its battle power weight. Options lacking either are skipped, and an option of
			// value 20 with weight 1.5 adds 30.
			var type = defOptionType.Get(this.ArrItemOption[i]._byOptType);

			DefItem.OptionAbil.Data data;
			if(false == defOptionAbil.Get(this.ArrItemOption[i]._byOptType, this.ArrItemOption[i]._byOptLv, out data))
				continue;

			DefBattlePowerFactor.Data powerData;
			if(false == def.TryGet(type, out powerData))
				continue;

			power += data.AbilValue * powerData.ABIL_VALUE;
		}

		return power;
	}

	//아이템 애트리뷰트 번호, 기본 Value값과 > 강화 수치에 따라 오븐값으로 보정 계산된 리스트
	public bool TryGetMainAbilityList(DefItem defItem, DefItem.EquipUpgradeFactor defEquipUpgradeFactor, ref List<ABIL_TYPE> ability, ref List<float> abilityValue, int modifyLv = 0)
	{
		DefItem.EquipUpgradeFactor.Data pEquipModifiyData;
		if(false == defEquipUpgradeFactor.TryGetEquipData(this.ItemLv + modifyLv, out pEquipModifiyData))
			return false;

		var itemData = defItem.FindItemData(this.ItemNo);
		var equipmentData = itemData as DefItem.Equipment.Data;
		if(equipmentData == null)
			return false;

		//기본 능력치
		equipmentData.GetAbilityList(ref ability, ref abilityValue);

		// Only main abilities are scaled, in place: 200 max HP at rate 0.1 becomes 220. Other
		// entries keep their table values, and a false return leaves both lists untouched.
		for(int i = 0; i < ability.Count; i++)
		{
			switch(ability[i])
			{
				case ABIL_TYPE.MAX_HP:
					abilityValue[i] = abilityValue[i] + (abilityValue[i] * pEquipModifiyData.F_MAX_HP_RATE);
					break;
				case ABIL_TYPE.ATK_PHY:
					abilityValue[i] = abilityValue[i] + (abilityValue[i] * pEquipModifiyData.F_ATK_PHY_RATE);
					break;
				case ABIL_TYPE.DEF_PHY:
					abilityValue[i] = abilityValue[i] + (abilityValue[i] * pEquipModifiyData.F_DEF_PHY_RATE);
					break;
			}
		}
		return true;
	}

	public bool TryGetMainAbilities(DefItem defItem, DefItem.EquipUpgradeFactor defEquipUpgradeFactor, out Dictionary<ABIL_TYPE, float> dic, int modifyLv = 0)
	{
		DefItem.EquipUpgradeFactor.Data upgradeFactorData;
		if(false == defEquipUpgradeFactor.TryGetEquipData(this.ItemLv + modifyLv, out upgradeFactorData))
		{
			dic = null;
			return false;
		}

		var itemData = defItem.FindItemData(this.ItemNo) as DefItem.Equipment.Data;
		if(itemData == null)
		{
			dic = null;
			return false;
		}

		var abilities = itemData.GetAbilities();
		var upgradeFactorDic = upgradeFactorData.GetAbilities();

		// The upgrade row must hold a rate for every main ability of the item, since the indexer
		// throws on a missing key.
		dic = abilities
			.Where(e => IsMainAbility(e.Key))
			.Select(e => new KeyValuePair<ABIL_TYPE, float>(e.Key, e.Value + e.Value * upgradeFactorDic[e.Key]))
			.ToDictionary(e => e.Key, e => e.Value);

		return true;
	}

	public static bool IsMainAbility(ABIL_TYPE type)
	{
		switch(type)
		{
			case ABIL_TYPE.MAX_HP:
			case ABIL_TYPE.ATK_PHY:
			case ABIL_TYPE.DEF_PHY:
				return true;
		}

		return false;
	}

	public bool IsEquipAble(int unitLv, InventoryStorage inventoryStorage)
	{
		var pRecipeBaseInfo = ItemData as DefItem.Equipment.Data;
		if (pRecipeBaseInfo == null)
			return false;

		// The six accessory positions compare the MIN stone's level and fail when there is no
		// stone data; every other position compares the unit level. A ring needing level 10 can be
		// equipped at stone level 12.
		switch (pRecipeBaseInfo.WEAR_POS)
		{
			case WEAR_POS.HAIRBAND:
			case WEAR_POS.NECKLACE:
			case WEAR_POS.BROACH:
			case WEAR_POS.EAR_RING:
			case WEAR_POS.BRACELET:
			case WEAR_POS.RING:
				StoneData userStoneData;
				if (inventoryStorage.GetStoneData(STONE_TYPE.MIN, out userStoneData))
					return userStoneData.StoneLv >= pRecipeBaseInfo.Req_Level;
				break;
			default:
				return unitLv >= pRecipeBaseInfo.Req_Level;
		}
		return false;
	}
}
