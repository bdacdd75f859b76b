/*
 * Mirrors the sanctum's state from protocol data: five building levels as reactive properties,
 * research slots keyed by building type, farm slots keyed by byte index, and the shop's candidate
 * goods with their valid time. SetupSanctum rebuilds all of it and is the only place the level
 * lookup gets filled, so GetLevel and TryGetLevelStream find nothing until it has run.
 * ChangeSanctum updates the levels, merges slots into the existing ones, and replaces the goods.
 * Both methods raise WhenRefreshShopGoods last.
 */
using System;
using System.Collections.Generic;
using Protocol;
using Table;
using UniRx;
using UnityEngine;

public class SanctumStateModel : IDisposable
{
	private readonly ReactiveProperty<int> _labLevel = new ReactiveProperty<int>();
	private readonly ReactiveProperty<int> _cabalaLevel = new ReactiveProperty<int>();
	private readonly ReactiveProperty<int> _airShipLevel = new ReactiveProperty<int>();
	private readonly ReactiveProperty<int> _exchangeShopLevel = new ReactiveProperty<int>();
	private readonly ReactiveProperty<int> _farmLevel = new ReactiveProperty<int>();

	/// <summary>
	/// Maps each building type to its reactive property instance, so subscribers obtained through
	/// TryGetLevelStream also see later ChangeSanctum updates.
	/// </summary>
	private readonly Dictionary<SANCTUM_BUILDING_TYPE, IReadOnlyReactiveProperty<int>> _levels =
		new Dictionary<SANCTUM_BUILDING_TYPE, IReadOnlyReactiveProperty<int>>(new SanctumBuildingTypeEqualityComparer());

	private readonly Dictionary<SANCTUM_BUILDING_TYPE, ResearchSlotInfo> _slotResarch =
		new Dictionary<SANCTUM_BUILDING_TYPE, ResearchSlotInfo>(new SanctumBuildingTypeEqualityComparer());

	private readonly Dictionary<byte, FarmSlotInfo> _slotFarm = new Dictionary<byte, FarmSlotInfo>();

	private readonly List<int> _shopGoods = new List<int>();

	private readonly ReactiveCommand _whenRefreshShopGoods = new ReactiveCommand();

	public SanctumStateModel()
	{
	}

	public IReadOnlyReactiveProperty<int> LabLevel => _labLevel;
	public IReadOnlyReactiveProperty<int> CabalaLevel => _cabalaLevel;
	public IReadOnlyReactiveProperty<int> AirShipLevel => _airShipLevel;
	public IReadOnlyReactiveProperty<int> ExchangeShopLevel => _exchangeShopLevel;
	public IReadOnlyReactiveProperty<int> FarmLevel => _farmLevel;

	/// <summary>
	/// Each read builds a new Publish().RefCount(), so callers share an upstream subscription only
	/// if they keep the same returned observable.
	/// </summary>
	public IObservable<Unit> WhenRefreshShopGoods => _whenRefreshShopGoods.Publish().RefCount();

	/// <summary>
	/// Returns the list itself; it is cleared and refilled in place, so held references see the new
	/// goods.
	/// </summary>
	public List<int> ShopGoods => _shopGoods;

	public DateTime ShopValidTime { get; private set; }

	public void Dispose()
	{
	}

	public void SetupSanctum(ref Sanctum_ data)
	{
		_labLevel.Value = data._byLabLv;
		_cabalaLevel.Value = data._byCabalaLv;
		_airShipLevel.Value = data._byAirshipLv;
		_exchangeShopLevel.Value = data._byExchangeShopLv;
		_farmLevel.Value = data._byFarmLv;
		// Clearing first matters because Dictionary.Add throws on a duplicate key, which would
		// break a second SetupSanctum call.
		_levels.Clear();
		_levels.Add(SANCTUM_BUILDING_TYPE.LAB, _labLevel);
		_levels.Add(SANCTUM_BUILDING_TYPE.CABALA, _cabalaLevel);
		_levels.Add(SANCTUM_BUILDING_TYPE.AIRSHIP, _airShipLevel);
		_levels.Add(SANCTUM_BUILDING_TYPE.EXCHANGE_SHOP, _exchangeShopLevel);
		_levels.Add(SANCTUM_BUILDING_TYPE.FARM, _farmLevel);


		// Research slots are rebuilt from scratch, and a null container leaves none.
		_slotResarch.Clear();

		if (data._kContSlotResarch != null)
		{
			data._kContSlotResarch.Each(e =>
			{
				_slotResarch.Add(e.Key, new ResearchSlotInfo(e.Value));
			});
		}

		_slotFarm.Clear();
		if (data._kContSlotFarm != null)
		{
			data._kContSlotFarm.Each(e => { _slotFarm.Add(e.Key, new FarmSlotInfo(e.Value)); });
		}

		_shopGoods.Clear();
		// A null candidate array leaves the goods list empty.
		if (data._kSanctumShop._kArrGoodsCandidate != null)
		{
			_shopGoods.AddRange(data._kSanctumShop._kArrGoodsCandidate);
		}

		ShopValidTime = data._kSanctumShop._kValidTime.CreateNewLocalDateTime();
		// Raised after ShopValidTime is set, so handlers read the new goods and the new time
		// together.
		_whenRefreshShopGoods.Execute();
	}

	public void ChangeSanctum(ref Changed_Sanctum_ data)
	{
		_labLevel.Value = data._kSanctum_New._byLabLv;
		_cabalaLevel.Value = data._kSanctum_New._byCabalaLv;
		_airShipLevel.Value = data._kSanctum_New._byAirshipLv;
		_exchangeShopLevel.Value = data._kSanctum_New._byExchangeShopLv;
		_farmLevel.Value = data._kSanctum_New._byFarmLv;

		// Existing slot objects are updated in place through ChangeValue, so references held
		// elsewhere stay current. Slots absent from the update are kept, and a null container
		// leaves every slot unchanged.
		if (data._kSanctum_New._kContSlotResarch != null)
		{
			data._kSanctum_New._kContSlotResarch.Each(e =>
			{
				if (_slotResarch.ContainsKey(e.Key))
				{
					_slotResarch[e.Key].ChangeValue(e.Value);
				}
				else
				{
					_slotResarch.Add(e.Key, new ResearchSlotInfo(e.Value));
				}
			});
		}

		if (data._kSanctum_New._kContSlotFarm != null)
		{
			data._kSanctum_New._kContSlotFarm.Each(e =>
			{
				if (_slotFarm.ContainsKey(e.Key))
				{
					_slotFarm[e.Key].ChangeValue(e.Value);
				}
				else
				{
					_slotFarm.Add(e.Key, new FarmSlotInfo(e.Value));
				}
			});
		}

		// Unlike the slots, the goods are replaced outright on each change.
		_shopGoods.Clear();
		if (data._kSanctum_New._kSanctumShop._kArrGoodsCandidate != null)
		{
			_shopGoods.AddRange(data._kSanctum_New._kSanctumShop._kArrGoodsCandidate);
		}

		ShopValidTime = data._kSanctum_New._kSanctumShop._kValidTime.CreateNewLocalDateTime();
		_whenRefreshShopGoods.Execute();
	}

	/// <summary>
	/// Returns 0 for a type missing from the lookup, including every type before SetupSanctum has
	/// run.
	/// </summary>
	public int GetLevel(SANCTUM_BUILDING_TYPE sanctumBuildingType)
	{
		if (_levels.ContainsKey(sanctumBuildingType) == false)
		{
			return 0;
		}

		return _levels[sanctumBuildingType].Value;
	}

	/// <summary>
	/// Returns false before SetupSanctum has filled the lookup.
	/// </summary>
	public bool TryGetLevelStream(SANCTUM_BUILDING_TYPE sanctumBuildingType, out IReadOnlyReactiveProperty<int> levelStream)
	{
		return _levels.TryGetValue(sanctumBuildingType, out levelStream);
	}

	public bool TryGetFarmSlot(byte slotIndex, out FarmSlotInfo data)
	{
		return _slotFarm.TryGetValue(slotIndex, out data);
	}

	public bool TryGetResearchSlot(SANCTUM_BUILDING_TYPE sanctumBuildingType, out ResearchSlotInfo data)
	{
		return _slotResarch.TryGetValue(sanctumBuildingType, out data);
	}
}
