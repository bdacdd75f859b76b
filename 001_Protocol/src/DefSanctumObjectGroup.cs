/*
 * Holds sanctum object group definitions, each naming a target building type, a top category and
 * up to ten content categories. When a row reaches CanAddData it runs OnLoadComplete, which copies
 * the ten Contents columns into SubContents and skips NONE, and the row is always accepted.
 * SubContents therefore lists only the categories actually set, in column order.
 */
using Table;
using System.Collections.Generic;
using UnityEngine;

public class DefSanctumObjectGroup : Table.DictionaryTable<DefSanctumObjectGroup.Data>
{
	[System.Serializable]
	public class Data : Table.IData
	{
		public int Index { get { return _index; } private set { _index = value; } }
		public string NameId { get { return _nameId; } private set { _nameId = value; } }
		public string ExplainId { get { return _explainId; } private set { _explainId = value; } }
		public int Portrait { get { return _portrait; } private set { _portrait = value; } }
		public Protocol.SANCTUM_BUILDING_TYPE Plant_Target_Sanctum_Building_Type { get { return _plantTargetSanctumBuildingType; } private set { _plantTargetSanctumBuildingType = value; } }
		public Protocol.SANCTUM_TOP_CATEGORY Sanctum_top_categogy { get { return _sanctumTopCategogy; } private set { _sanctumTopCategogy = value; } }
		public Protocol.SANCTUM_CATEGORY Contents1 { get { return _contents1; } private set { _contents1 = value; } }
		public Protocol.SANCTUM_CATEGORY Contents2 { get { return _contents2; } private set { _contents2 = value; } }
		public Protocol.SANCTUM_CATEGORY Contents3 { get { return _contents3; } private set { _contents3 = value; } }
		public Protocol.SANCTUM_CATEGORY Contents4 { get { return _contents4; } private set { _contents4 = value; } }
		public Protocol.SANCTUM_CATEGORY Contents5 { get { return _contents5; } private set { _contents5 = value; } }
		public Protocol.SANCTUM_CATEGORY Contents6 { get { return _contents6; } private set { _contents6 = value; } }
		public Protocol.SANCTUM_CATEGORY Contents7 { get { return _contents7; } private set { _contents7 = value; } }
		public Protocol.SANCTUM_CATEGORY Contents8 { get { return _contents8; } private set { _contents8 = value; } }
		public Protocol.SANCTUM_CATEGORY Contents9 { get { return _contents9; } private set { _contents9 = value; } }
		public Protocol.SANCTUM_CATEGORY Contents10 { get { return _contents10; } private set { _contents10 = value; } }

		[SerializeField]
		private int _index;

		[SerializeField]
		private string _nameId;

		[SerializeField]
		private string _explainId;

		[SerializeField]
		private int _portrait;

		[SerializeField]
		private Protocol.SANCTUM_BUILDING_TYPE _plantTargetSanctumBuildingType;

		[SerializeField]
		private Protocol.SANCTUM_TOP_CATEGORY _sanctumTopCategogy;

		[SerializeField]
		private Protocol.SANCTUM_CATEGORY _contents1;

		[SerializeField]
		private Protocol.SANCTUM_CATEGORY _contents2;

		[SerializeField]
		private Protocol.SANCTUM_CATEGORY _contents3;

		[SerializeField]
		private Protocol.SANCTUM_CATEGORY _contents4;

		[SerializeField]
		private Protocol.SANCTUM_CATEGORY _contents5;

		[SerializeField]
		private Protocol.SANCTUM_CATEGORY _contents6;

		[SerializeField]
		private Protocol.SANCTUM_CATEGORY _contents7;

		[SerializeField]
		private Protocol.SANCTUM_CATEGORY _contents8;

		[SerializeField]
		private Protocol.SANCTUM_CATEGORY _contents9;

		[SerializeField]
		private Protocol.SANCTUM_CATEGORY _contents10;

		/// <summary>
		/// Holds the non-NONE content categories in column order. Duplicates are kept and gaps are
		/// closed, so an entry's position is not its column number.
		/// </summary>
		private readonly List<Protocol.SANCTUM_CATEGORY> _subContents = new List<Protocol.SANCTUM_CATEGORY>();

		/// <summary>
		/// Exposes the live list typed as IList, not a read-only copy, so changes through it alter
		/// the row.
		/// </summary>
		public IList<Protocol.SANCTUM_CATEGORY> SubContents { get { return _subContents; } }

		public Data()
		{
		}

		/// <summary>
		/// For Contents1 = A, Contents2 = NONE, Contents3 = B and the rest NONE, SubContents
		/// becomes [A, B]. Entries are appended without clearing, so calling this twice lists every
		/// category twice.
		/// </summary>
		public void OnLoadComplete()
		{
			// Each column is checked on its own, in order from 1 to 10, and that fixed order sets
			// the order of SubContents.
			if (Contents1 != Protocol.SANCTUM_CATEGORY.NONE)
			{
				this._subContents.Add(Contents1);
			}

			if (Contents2 != Protocol.SANCTUM_CATEGORY.NONE)
			{
				this._subContents.Add(Contents2);
			}

			if (Contents3 != Protocol.SANCTUM_CATEGORY.NONE)
			{
				this._subContents.Add(Contents3);
			}

			if (Contents4 != Protocol.SANCTUM_CATEGORY.NONE)
			{
				this._subContents.Add(Contents4);
			}

			if (Contents5 != Protocol.SANCTUM_CATEGORY.NONE)
			{
				this._subContents.Add(Contents5);
			}

			if (Contents6 != Protocol.SANCTUM_CATEGORY.NONE)
			{
				this._subContents.Add(Contents6);
			}

			if (Contents7 != Protocol.SANCTUM_CATEGORY.NONE)
			{
				this._subContents.Add(Contents7);
			}

			if (Contents8 != Protocol.SANCTUM_CATEGORY.NONE)
			{
				this._subContents.Add(Contents8);
			}

			if (Contents9 != Protocol.SANCTUM_CATEGORY.NONE)
			{
				this._subContents.Add(Contents9);
			}

			if (Contents10 != Protocol.SANCTUM_CATEGORY.NONE)
			{
				this._subContents.Add(Contents10);
			}
		}
	}

	public DefSanctumObjectGroup(IEnumerable<IData> datas) : base(datas)
	{
	}

	/// <summary>
	/// Builds SubContents for the row and always returns true.
	/// </summary>
	protected override bool CanAddData(Data data)
	{
		data.OnLoadComplete();

		return true;
	}
}
