/*
 * Wraps one recipe table row with live craft counts and a craft-or-buy state. The constructor
 * combines the two material items' craft-count streams into one shared stream. Craft count is the
 * smaller of the two counts, or the first alone when the second has none. CraftStateAndBuyInfo is
 * recomputed whenever a count or the stone level changes. MakingLv follows the stone level and
 * gates visibility and craftability. RecipeExtensions picks Craftable first, then Buyable when a
 * missing material is sold singly in the normal shop, else LackMaterial.
 */
using System;
using System.Linq;
using Protocol;
using Table;
using UniRx;
using UnityEngine;

public class Recipe : IRecipeData, IDisposable
{
	private readonly IRecipeData _recipeData;

	private readonly ReadOnlyReactiveProperty<short> _craftCount;

	private readonly RecipeItem _craftItem;
	private readonly RecipeItem _firstMatterItem;
	private readonly RecipeItem _secondMatterItem;

	private readonly ReadOnlyReactiveProperty<Tuple<CraftState, BuyInfo>> _craftStateAndBuyInfo;

	public Recipe(IRecipeData recipeData, RecipeItem craftItem, RecipeItem firstMatterItem, RecipeItem secondMatterItem, StoneData stoneData, DefShop.Normal normalShop)
	{
		// 제작형 레시피
		_recipeData = recipeData;
		_craftItem = craftItem;
		_firstMatterItem = firstMatterItem;
		_secondMatterItem = secondMatterItem;

		MakingLv = stoneData.StoneLv;

		// Keeps MakingLv in step with the stone level; Dispose ends this subscription.
		_disposeMakingLv = stoneData.ObserveStoneLv.Subscribe(e => MakingLv = e);

		// Null first counts are filtered out so that First.Value is safe below. StartWith seeds
		// the second stream with its current count, so CombineLatest can emit even if the second
		// count never changes. Publish().RefCount() shares one upstream subscription between the
		// two derived properties.
		var m = _firstMatterItem.ObserveCraftCount.Where(f => f.HasValue).CombineLatest(_secondMatterItem.ObserveCraftCount.StartWith(_secondMatterItem.CraftCount),
			(f, s) => new ps<int?, int?>(f, s)).Publish().RefCount();


		// Example: first 4 and second 2 give 2; first 4 with a null second gives 4.
		_craftCount = m.Select(e => e.Second.HasValue ? (short)Mathf.Min(e.First.Value, e.Second.Value) : (short)e.First.Value).ToReadOnlyReactiveProperty();


		// This is subscribed to the shared stream after _craftCount, so the published subject
		// updates _craftCount before GetCraftStateTuple reads it. Keep that order. StartWith
		// supplies a state at construction.
		_craftStateAndBuyInfo = m.Select(_ => Unit.Default).Merge(stoneData.ObserveStoneLv.Select(_ => Unit.Default))
			.Select(_ => GetCraftStateTuple(normalShop)).StartWith(GetCraftStateTuple(normalShop)).ToReadOnlyReactiveProperty();
	}

	public int Index => _recipeData.Index;
	public DefRecipe.RECIPE_CATEGORY Recipe_Category => _recipeData.Recipe_Category;
	public int Craft_Item_Id => _recipeData.Craft_Item_Id;
	public int Craft_Item_Count => _recipeData.Craft_Item_Count;

	public int Req_Item_Id_1 => _recipeData.Req_Item_Id_1;

	public int Req_Item_Id_2 => _recipeData.Req_Item_Id_2;

	public int Req_Item_Count_1 => _recipeData.Req_Item_Count_1;

	public int Req_Item_Count_2 => _recipeData.Req_Item_Count_2;
	public short Visible_Make_Lv => _recipeData.Visible_Make_Lv;

	public short Req_Make_Lv => _recipeData.Req_Make_Lv;

	public short MakingLv { get; private set; }
	/// <summary>
	/// Example: Visible_Make_Lv 3 with MakingLv 3 is visible, while MakingLv 2 is not.
	/// </summary>
	public bool IsVisible => _recipeData.Visible_Make_Lv <= MakingLv;
	public bool IsRequireMakingLv => _recipeData.Req_Make_Lv <= MakingLv;

	public IReadOnlyReactiveProperty<short> CraftCount => _craftCount;
	/// <summary>
	/// Requires visibility, the required level, and at least one craftable batch.
	/// </summary>
	public bool IsCraftable => IsVisible && IsRequireMakingLv && _craftCount.Value > 0;
	public RecipeItem CraftItem => _craftItem;
	public RecipeItem FirstMatterItem => _firstMatterItem;
	public RecipeItem SecondMatterItem => _secondMatterItem;
	private readonly IDisposable _disposeMakingLv;
	public IReadOnlyReactiveProperty<Tuple<CraftState, BuyInfo>> CraftStateAndBuyInfo => _craftStateAndBuyInfo;

	private Tuple<CraftState, BuyInfo> GetCraftStateTuple(DefShop.Normal normalShop)
	{
		var craftState = this.GetCraftState(normalShop, out var buyInfo);
		return Tuple.Create(craftState, buyInfo);
	}

	public enum CraftState
	{
		None,
		Craftable,
		Buyable,
		LackMaterial
	}

	/// <summary>
	/// Names the material to buy and the shop entry that sells it.
	/// </summary>
	public class BuyInfo
	{
		public BuyInfo(RecipeItem recipeItem, DefShop.BaseData shopData)
		{
			RecipeItem = recipeItem;
			ShopData = shopData;
		}

		public RecipeItem RecipeItem { get; private set; }
		public DefShop.BaseData ShopData { get; private set; }
	}

	/// <summary>
	/// Recipe owns its three items and disposes them along with its own subscriptions.
	/// </summary>
	public void Dispose()
	{
		_craftItem.SafeDispose();
		_firstMatterItem.SafeDispose();
		_secondMatterItem.SafeDispose();
		_disposeMakingLv.SafeDispose();
		_craftCount.Dispose();
		_craftStateAndBuyInfo.Dispose();
	}
}

public static class RecipeExtensions
{
	public static Recipe.CraftState GetCraftState(this Recipe self, DefShop.Normal normalShop, out Recipe.BuyInfo buyInfo)
	{
		if (self.IsCraftable)
		{
			buyInfo = null;
			return Recipe.CraftState.Craftable;
		}

		if (self.IsBuyable(normalShop, out buyInfo))
		{
			return Recipe.CraftState.Buyable;
		}

		buyInfo = null;
		return Recipe.CraftState.LackMaterial;
	}

	/// <summary>
	/// A null count is treated like zero. If the first material is available, only the second can
	/// be bought, and nothing can be bought when the second is also available. If the first is
	/// missing, it must be sold; it is then returned whether the second is in stock or also sold.
	/// When both are missing, BuyInfo names only the first.
	/// </summary>
	private static bool IsBuyable(this Recipe self, DefShop.Normal normalShop, out Recipe.BuyInfo buyInfo)
	{
		if (self.IsCraftable)
		{
			buyInfo = null;
			return false;
		}

		if (self.FirstMatterItem.CraftCount is int count1 && count1 > 0)
		{
			if (self.SecondMatterItem.CraftCount is int count2 && count2 > 0)
			{
				buyInfo = null;
				return false;
			}

			var data = GetShopDataCountOne(normalShop, self.SecondMatterItem);
			if (data != null)
			{
				buyInfo = new Recipe.BuyInfo(self.SecondMatterItem, data);
				return true;
			}
		}
		else
		{
			var data = GetShopDataCountOne(normalShop, self.FirstMatterItem);
			
			if (data != null)
			{
				if (self.SecondMatterItem.CraftCount is int count2 && count2 > 0)
				{
					buyInfo = new Recipe.BuyInfo(self.FirstMatterItem, data);
					return true;
				}

				var data2 = GetShopDataCountOne(normalShop, self.SecondMatterItem);
				if (data2 != null)
				{
					buyInfo = new Recipe.BuyInfo(self.FirstMatterItem, data);
					return true;
				}
			}
		}

		buyInfo = null;
		return false;
	}

	private static DefShop.BaseData GetShopDataCountOne(DefShop.Normal normalShop, RecipeItem recipeItem)
	{
		// Takes the first active entry that has no purchase condition and sells this item's Index
		// with a goods count of 1; returns null when there is none.
		return normalShop.Values.Where(e => e.ConditionType.Equals(SHOP_CONDITION.NONE)).FirstOrDefault(e => e.GoodsItemNo == recipeItem.Index && e.IsActivate && e.GoodsItemCount == 1);
	}
}
