/*
 * Builds every Recipe from the recipe table once, lazily. Init runs on the first Recipes access or
 * when the book model signals init, whichever comes first. Init ends the init subscription,
 * initialises the book model, builds each recipe with the main unit's MIN stone data, and
 * registers the list with the book model. Dispose disposes each recipe and empties the list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Protocol;
using UniRx;
using UnityEngine;
using Zenject;
using Debug = UnityEngine.Debug;

public class RecipeModel : IDisposable
{
	private readonly List<Recipe> _recipes = new List<Recipe>();
	private readonly IUnit _mainUnit;
	private readonly DefItem _defItem;
	private readonly DefPortrait _defPortrait;
	private readonly DefRecipe _defRecipe;
	private readonly RecipeItemFactory _recipeItemFactory;
	private readonly BookModel _bookModel;

	private readonly CompositeDisposable _disposables = new CompositeDisposable();
	private bool _isInit;
	private readonly DefShop.Normal _normalShop;

	public RecipeModel([Inject(Id = "MAIN")] IUnit mainUnit, DefRecipe defRecipe, DefItem defItem, DefPortrait defPortrait, RecipeItemFactory recipeItemFactory,
		BookModel bookModel, DefShop.Normal normalShop)
	{
		_mainUnit = mainUnit;
		_defItem = defItem;
		_defPortrait = defPortrait;
		_defRecipe = defRecipe;
		_recipeItemFactory = recipeItemFactory;
		_bookModel = bookModel;
		// The filter skips Init when a Recipes access has already run it.
		_bookModel.WhenInit().Where(_ => _isInit == false).Subscribe(_ => Init()).AddTo(_disposables);
		_normalShop = normalShop;
	}

	public IEnumerable<Recipe> Recipes
	{
		get
		{
			if (_isInit == false)
			{
				Init();
			}

			return _recipes;
		}
	}

	private void Init()
	{
		//clear
		_disposables.Dispose();

		//init
		_bookModel.Init();

		// All recipes share this one StoneData, so they all follow the same making level.
		var stoneData = GetStoneData(_mainUnit, STONE_TYPE.MIN);
		_recipes.AddRange(_defRecipe.Select(e => CreateRecipe(e.Value, stoneData)));
		_bookModel.AddRecipes(_recipes);

		_isInit = true;
	}

	/// <summary>
	/// The Conditional attribute removes calls to this method outside editor builds.
	/// </summary>
	[Conditional("UNITY_EDITOR")]
	private void LogInitRecipe()
	{
		Debug.Log("Recipe Init Complete : " + _recipes.Count + " recipes");
	}

	private static StoneData GetStoneData(IUnit unit, STONE_TYPE stoneType)
	{
		if (unit.InventoryStorage.GetStoneData(stoneType, out var data))
		{
			return data;
		}

		// If this throws, Init stops before _isInit is set, so the next Recipes access runs Init
		// again.
		throw new ArgumentNullException(nameof(stoneType));
	}

	/// <summary>
	/// The craft item goes in the first slot and the two required items follow, matching Recipe's
	/// craft, first-matter and second-matter parameters.
	/// </summary>
	private Recipe CreateRecipe(IRecipeData data, StoneData stoneData)
	{
		var firstRecipeItem = CreateRecipeItem(data.Craft_Item_Id, data.Craft_Item_Count);
		var secondRecipeItem = CreateRecipeItem(data.Req_Item_Id_1, data.Req_Item_Count_1);
		var thirdRecipeItem = CreateRecipeItem(data.Req_Item_Id_2, data.Req_Item_Count_2);

		return new Recipe(data, firstRecipeItem, secondRecipeItem, thirdRecipeItem, stoneData, _normalShop);
	}

	private RecipeItem CreateRecipeItem(int itemID, int reqCount)
	{
		// An id of 0 marks an empty slot, which gets the factory's argument-less item.
		if (itemID == 0)
		{
			return _recipeItemFactory.Create();
		}

		var itemData = GetItemData(itemID);
		var portrait = TryGetPortraitData(itemData, out var portraitData);

		if (_bookModel.TryGetBookInfo(itemID, out var info))
		{
			return _recipeItemFactory.Create(info, itemData, portraitData, reqCount);
		}

		// Logs an error and returns null when the item is not in the book.
		Debug.LogError("도감에 없는 아이템 : " + itemID);
		return null;
	}

	private bool TryGetPortraitData(IItemData itemData, out DefPortrait.Data portraitData)
	{
		return _defPortrait.TryGetValue(itemData.Portrait, out portraitData);
	}

	private IItemData GetItemData(int itemId)
	{
		return _defItem.FindItemData(itemId);
	}

	public void Dispose()
	{
		_recipes.Each(e => e.Dispose());
		_recipes.Clear();

		_disposables.Dispose();
	}
}
