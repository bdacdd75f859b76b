/*
 * Loads faction quest pack rows, each carrying a faction ID, and, as the daily and shop tables do,
 * calls LoadComplete on every row and maps each pack's last quest ID to the pack index for
 * TryGetClearPackID.
 */
using Protocol;
using System;
using System.Collections.Generic;
using UnityEngine;

using Table;

/// <summary>
/// 진영 전용 퀘스트 테이블
/// </summary>
public class DefQuestPackFaction : Table.DictionaryTable<DefQuestPackFaction.Data>
{
    /// <summary>
    /// 퀘스트 ID를 통해 진영 퀘스트 팩을 얻어낸다
    /// </summary>
    readonly Dictionary<int, int> _kContQuestIDToPackIndex = new Dictionary<int, int>();

    public DefQuestPackFaction(System.Collections.Generic.IEnumerable<Table.IData> datas) : base(datas)
	{
		_kContQuestIDToPackIndex.Clear();

		foreach (var pair in Values)
		{
			pair.LoadComplete();

            if(pair.Quests.Count > 0)
            {
				// Packs with no nonzero quest column get no entry; a last quest ID shared by two
				// packs makes Add throw.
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
        /// faction_ID
        /// </summary>
        [SerializeField] private int _factionId;
        public int Faction_Id
        {
            get { return _factionId; }
            private set { _factionId = value; }
        }
    }

    #endregion Data Structure
}
