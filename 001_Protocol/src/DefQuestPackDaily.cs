/*
 * Loads daily and weekly quest pack rows and maps the last quest of each pack to that pack's
 * index, so finishing that quest can be traced back to its pack through TryGetClearPackID. Each
 * row runs LoadComplete before its quest list is read.
 */
using Protocol;
using System;
using System.Collections.Generic;
using UnityEngine;
using Table;

/// <summary>
/// 주간/일간퀘스트 정보
/// </summary>
public class DefQuestPackDaily : Table.DictionaryTable<DefQuestPackDaily.Data>
{
    /// <summary>
    /// 퀘스트 ID를 통해 일간 주간 퀘스트 팩을 얻어낸다
    /// </summary>
    readonly Dictionary<int, int> _kContQuestIDToPackIndex = new Dictionary<int, int>();

    public DefQuestPackDaily(System.Collections.Generic.IEnumerable<Table.IData> datas) : base(datas)
	{
		_kContQuestIDToPackIndex.Clear();

		foreach (var pair in Values)
		{
			// Builds Quests from the nonzero quest columns; without it the list would be empty and
			// the pack would get no entry.
			pair.LoadComplete();

            if(pair.Quests.Count > 0)
            {
				// For a pack of index 7 with quests [101, 102, 103], key 103 maps to 7; two packs
				// ending on the same quest make Dictionary.Add throw.
				_kContQuestIDToPackIndex.Add(pair.Quests[pair.Quests.Count - 1], pair.Index);
            }
		}
	}

    public bool TryGetClearPackID(int iQuestNo, out int iPackIndex)
    {
        return _kContQuestIDToPackIndex.TryGetValue(iQuestNo, out iPackIndex);
    }

    #region Data Structure
    [Serializable]
    public class Data : DefQuestPackSub.BaseData
    {
        /// <summary>
        /// clear_cost_type : MONEY_TYPE(1, 2, 3)
        /// </summary>
        [SerializeField] private MONEY_TYPE _clearCostType;
        public MONEY_TYPE Clear_Cost_Type
        {
            get { return _clearCostType; }
            private set { _clearCostType = value; }
        }

        /// <summary>
        /// clear_cost_count
        /// </summary>
        [SerializeField] private int _clearCostCount;
        public int CLEAR_COST_COUNT
        {
            get { return _clearCostCount; }
            private set { _clearCostCount = value; }
        }

		/// <summary>
		/// complete_advanced_cost_type : 완료 퀘스트 의뢰 진행 재화 타입
		/// </summary>
		[SerializeField] private MONEY_TYPE _completeAdvancedCostType;
		public MONEY_TYPE CompleteAdvancedCostType
		{
			get { return _completeAdvancedCostType; }
			private set { _completeAdvancedCostType = value; }
		}
    }

    #endregion Data Structure
}
