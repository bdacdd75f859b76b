/*
 * Keeps ranking view definitions in a keyed table: the constructor hands the loaded records
 * straight to the DictionaryTable base with no filtering, and each Data record stores its values
 * in serialized private fields that the public properties only read.
 */
using System.Collections.Generic;
using Protocol;
using Table;
using UnityEngine;

public class DefRankingView : Table.DictionaryTable<DefRankingView.Data>
{
	public DefRankingView(IEnumerable<IData> datas) : base(datas)
	{
	}

	[System.Serializable]
	public class Data : Table.IData
	{
		[SerializeField] private int _index;
		public int Index {
			get { return _index; }
			private set { _index = value; }
		}
		[SerializeField] private string _explainId;
		public string ExplainId {
			get { return _explainId; }
			private set { _explainId = value; }
		}
		[SerializeField] private HISTORY_TYPE _historyType;
		public HISTORY_TYPE History_Type {
			get { return _historyType; }
			private set { _historyType = value; }
		}
		[SerializeField] private string _rankingType;
		public string RankingType {
			get { return _rankingType; }
			private set { _rankingType = value; }
		}
		[SerializeField] private string _nameId;
		public string NameId {
			get { return _nameId; }
			private set { _nameId = value; }
		}
		/// <summary>
		/// Kept as raw text; nothing here parses or checks it, so callers must interpret it
		/// themselves.
		/// </summary>
		[SerializeField] private string _referenceValue;
		public string ReferenceValue {
			get { return _referenceValue; }
			private set { _referenceValue = value; }
		}
	}
}
