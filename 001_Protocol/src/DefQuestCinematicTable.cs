/*
 * Indexes quest cutscene rows by quest ID and condition type so a timeline prefab path can be
 * fetched for a quest event. The constructor walks the loaded rows once, keeping the first path
 * seen for each pair and logging an error for any later duplicate; GetCinematicPrefabPath then
 * answers from that dictionary.
 */
using System.Collections.Generic;
using UnityEngine.Assertions;

using System;

/// <summary>
/// Quest 연출 정보
/// </summary>
public class DefQuestCinematicTable : Table.ListTable<DefQuestCinematicTable.Data>
{
    #region User Define

    public enum CONDITION_TYPE : byte
    {
        NONE = 0,
        ADD = 1,
        REMOVE = 2,
        UPDATE = 3,
    }

    /// <summary>
    /// KeyValuePair keys compare by both the quest ID and the condition type, so quest 10 with ADD
    /// and quest 10 with REMOVE are separate entries.
    /// </summary>
    readonly Dictionary<KeyValuePair<int, CONDITION_TYPE>, string> _cinematicDic = new Dictionary<KeyValuePair<int, CONDITION_TYPE>, string>();

	#endregion

	public DefQuestCinematicTable(IEnumerable<Table.IData> datas) : base(datas) 
    {	    
		foreach(var data in this)
        {
			var key = new KeyValuePair<int, CONDITION_TYPE>(data.QuestId, data.Condition_Type);
			string path;
			// The first row for a key wins; a repeated key is logged and skipped rather than
			// overwriting the entry or throwing from Add.
			if (_cinematicDic.TryGetValue(key, out path) == false)
			{
				path = data.TimeLinePrefabPath;
				_cinematicDic.Add(key, path);
			}
            else
            { // 데이터 무결성 체크 용 로그
				UnityEngine.Debug.LogError("DefQuestCinematicTable Key : " + key + " data Duplication");
            }
        }	    
	}

	public string GetCinematicPrefabPath(KeyValuePair<int, CONDITION_TYPE> key)
	{
		string path;
		// Returns null when no row exists for the pair.
		return (_cinematicDic.TryGetValue(key, out path)) ? path : null;
	}

	#region Data Structure

	[Serializable]
	public class Data : Table.IData
	{
		[UnityEngine.SerializeField] private int _index;
		public int Index
		{
			get { return _index; }
			private set { _index = value; }
		}

		/// <summary>
		/// quest_ID : QUEST_ID
		/// </summary>
		[UnityEngine.SerializeField] private int _questId;
		public int QuestId
		{
			get { return _questId; }
			private set { _questId = value; }
		}

		/// <summary>
		/// condition_type : CONDITION_TYPE(1, 2, 3)
		/// </summary>
		[UnityEngine.SerializeField] private CONDITION_TYPE _conditionType;
		public CONDITION_TYPE Condition_Type
		{
			get { return _conditionType; }
			private set { _conditionType = value; }
		}

		/// <summary>
		/// condition_value
		/// </summary>
		[UnityEngine.SerializeField] private int _conditionValue;
		public int CONDITION_VALUE
		{
			get { return _conditionValue; }
			private set { _conditionValue = value; }
		}

		/// <summary>
		/// timeline_prefab_path
		/// </summary>
		[UnityEngine.SerializeField] private string _timeLinePrefabPath;
		public string TimeLinePrefabPath
		{
			get { return _timeLinePrefabPath; }
			private set { _timeLinePrefabPath = value; }
		}
	}

	#endregion
}
