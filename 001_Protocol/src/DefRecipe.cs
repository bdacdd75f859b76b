/*
 * Loads recipe definitions into a keyed table and keeps only active ones. As each record is
 * offered to the table, CanAddData calls Complete, which gathers the two required-item slots into
 * ReqItemList, and then rejects the record if IsActivate is false. RecipeCategoryEqualityComparer
 * lets RECIPE_CATEGORY serve as a dictionary key compared by value.
 */
using System.Collections.Generic;
using Protocol;
using Table;
using UnityEngine;

public class DefRecipe : Table.DictionaryTable<DefRecipe.Data>
{
	public DefRecipe(IEnumerable<IData> datas) : base(datas)
	{
	}

	/// <summary>
	/// Complete runs before the activity check, so inactive records are built too but never enter
	/// the table.
	/// </summary>
	protected override bool CanAddData(Data data)
	{
		data.Complete();
		return data.IsActivate;
	}

	public enum RECIPE_CATEGORY : byte
	{
		NONE = 0,
		RECIPE_POWERUP = 1,
		RECIPE_RUNE_LEVELUP = 2,
		RECIPE_RUNE_JEWEL = 3,
		RECIPE_BABY_CARE = 4,
		RECIPE_ETC_ITEM = 5,
	}

	/// <summary>
	/// Two categories are equal only when their values match, and the hash is the underlying byte,
	/// so RECIPE_ETC_ITEM hashes to 5.
	/// </summary>
	public class RecipeCategoryEqualityComparer : IEqualityComparer<RECIPE_CATEGORY>
	{
		#region IEqualityComparer implementation

		public bool Equals (RECIPE_CATEGORY x, RECIPE_CATEGORY y)
		{
			return x == y;
		}

		public int GetHashCode (RECIPE_CATEGORY obj)
		{
			// enum형의 int형변환은 int로 결과값을 반환함.
			return (byte)obj;
		}


		#endregion

	}

	[System.Serializable]
	public class Data : IRecipeData
	{
		[SerializeField] private int _index;
		public int Index {
			get { return _index; }
			private set { _index = value; }
		}

		[SerializeField] private RECIPE_CATEGORY _category;
		public RECIPE_CATEGORY Recipe_Category {
			get { return _category; }
			private set { _category = value; }
		}

		[SerializeField]
		private int _craftItemId;
		public int Craft_Item_Id {
			get { return _craftItemId; }
			private set { _craftItemId = value; }
		}

		[SerializeField]
		private int _craftItemCount;
		public int Craft_Item_Count {
			get { return _craftItemCount; }
			private set { _craftItemCount = value; }
		}

		[SerializeField]
		private int _reqItemId1;
		public int Req_Item_Id_1 {
			get { return _reqItemId1; }
			private set { _reqItemId1 = value; }
		}

		[SerializeField]
		private int _reqItemCount1;
		public int Req_Item_Count_1 {
			get { return _reqItemCount1; }
			private set { _reqItemCount1 = value; }
		}

		[SerializeField]
		private int _reqItemId2;
		public int Req_Item_Id_2 {
			get { return _reqItemId2; }
			private set { _reqItemId2 = value; }
		}

		[SerializeField]
		private int _reqItemCount2;
		public int Req_Item_Count_2 {
			get { return _reqItemCount2; }
			private set { _reqItemCount2 = value; }
		}

		[SerializeField]
		private short _visibleMakeLv;
		public short Visible_Make_Lv {
			get { return _visibleMakeLv; }
			private set { _visibleMakeLv = value; }
		}

		[SerializeField]
		private short _reqMakeLv;
		public short Req_Make_Lv {
			get { return _reqMakeLv; }
			private set { _reqMakeLv = value; }
		}

		[SerializeField]
		private bool _isActivate;
		public bool IsActivate {
			get { return _isActivate; }
			private set { _isActivate = value; }
		}

		/// <summary>
		/// Filled only by Complete; it is never cleared, so each call to Complete appends again.
		/// </summary>
		private readonly List<ItemRes_> _itemResList = new List<ItemRes_>();
		public List<ItemRes_> ReqItemList
		{
			get { return _itemResList; }
		}

		/// <summary>
		/// Turns slot 1 and then slot 2 into ItemRes_ pairs and keeps those not reported empty, so
		/// ReqItemList ends with zero, one or two entries in slot order.
		/// </summary>
		internal void Complete()
		{
			// 요구되는 재료 아이템 정리
			ItemRes_ req1 = new ItemRes_(Req_Item_Id_1, Req_Item_Count_1);
			if (!req1.IsEmpty())
				_itemResList.Add(req1);
			ItemRes_ req2 = new ItemRes_(Req_Item_Id_2, Req_Item_Count_2);
			if (!req2.IsEmpty())
				_itemResList.Add(req2);
		}

	}
}
