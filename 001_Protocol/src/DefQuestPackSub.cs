/*
 * Loads sub quest pack rows and builds three lookups from them: packs grouped by required level,
 * packs grouped by required main quest, and each pack's last quest ID mapped to its pack index.
 * BaseData holds the shared row layout of up to ten quest IDs and five reward slots, and the
 * daily, faction and shop tables derive their rows from it. Its LoadComplete turns those flat
 * columns into the Quests and Rewards lists. The constructor runs LoadComplete on every row before
 * reading Quests, then files each pack into the level or quest bag depending on which requirement
 * is set.
 */
using Protocol;
using System;
using System.Collections.Generic;
using UnityEngine;
using Table;

using System.Linq;

/// <summary>
/// 서브 퀘스트 정보(종족장, 의뢰, 전설장비, 변신, 길드)
/// </summary>
public class DefQuestPackSub : Table.DictionaryTable<DefQuestPackSub.Data>
{
    /// <summary>
    /// 퀘스트 조건 인자로 통합
    /// </summary>
    readonly Dictionary<int, List<int>> _kContBagByLevel = new Dictionary<int, List<int>>();
    /// <summary>
    /// Pack indices grouped by required main quest ID; filled alongside the level bag and only for
    /// rows with no level requirement.
    /// </summary>
    readonly Dictionary<int, List<int>> _kContBagByQuest = new Dictionary<int, List<int>>();

    /// <summary>
    /// Last quest ID of a pack to that pack's index, used by TryGetClearPackID.
    /// </summary>
    readonly Dictionary<int, int> _kContQuestIDToPackIndex = new Dictionary<int, int>();

    public DefQuestPackSub(IEnumerable<Table.IData> datas) : base(datas)
	{
		_kContBagByLevel.Clear();
        _kContBagByQuest.Clear();
		_kContQuestIDToPackIndex.Clear();

		foreach (var pair in Values)
		{
			// LoadComplete clears Quests before filling it, so calling it here even after
			// CanAddData did rebuilds the list rather than doubling it.
			pair.LoadComplete();

            if(pair.Quests.Count > 0)
            {
				_kContQuestIDToPackIndex.Add(pair.Quests[pair.Quests.Count - 1], pair.Index);
            }

            // A pack that requires both a level and a main quest goes into neither bag, though it
            // was still keyed by its last quest above.
            if (pair.REQ_LEVEL != 0 && pair.REQ_QUEST != 0)
            {
                continue;
            }

            // Starts null so a pack with neither requirement, where both checks below are skipped,
            // is added to no bag.
            List<int> kContItem = null;

            // When the level bag exists, TryGetValue itself puts the existing list in kContItem;
            // only a missing bag is created and registered here. For pack 12 with REQ_LEVEL 30 and
            // REQ_QUEST 0, kContItem becomes the list for level 30 and 12 is appended to it.
            if (pair.REQ_LEVEL != 0 && !_kContBagByLevel.TryGetValue(pair.REQ_LEVEL, out kContItem))
            {
                kContItem = new List<int>();
                _kContBagByLevel.Add(pair.REQ_LEVEL, kContItem);
            }

            // Because of the skip above, at most one requirement is nonzero here, so this branch
            // never replaces a list chosen by the level step; when REQ_QUEST is 0 the && stops
            // before TryGetValue and kContItem keeps its value.
            if (pair.REQ_QUEST != 0 && !_kContBagByQuest.TryGetValue(pair.REQ_QUEST, out kContItem))
            {
                kContItem = new List<int>();
                _kContBagByQuest.Add(pair.REQ_QUEST, kContItem);
            }

            if (kContItem != null)
            {
                kContItem.Add(pair.Index);
            }
		}
	}

    /// <summary>
    /// Hands back the stored list itself, so anything the caller adds or removes changes the
    /// table's bag; returns false when no pack requires that level.
    /// </summary>
    public bool TryGetQuestListByLevel(int iLevel, out List<int> kContIndex) 
    {
        return _kContBagByLevel.TryGetValue(iLevel, out kContIndex);
    } 

    /// <summary>
    /// Same as the level lookup but keyed by required main quest ID.
    /// </summary>
    public bool TryGetQuestListByQuest(int iQuestID, out List<int> kContIndex)
    {
        return _kContBagByQuest.TryGetValue(iQuestID, out kContIndex);
    }

    #region Main Table Functions override
    /// <summary>
    /// Prepares each row's quest and reward lists as it is added and never rejects a row.
    /// </summary>
    protected override bool CanAddData(Data data)
    {
        data.LoadComplete();

        return true;
    }
    #endregion

    /// <summary>
    /// True only for a quest that is the last nonzero quest column of some pack.
    /// </summary>
    public bool TryGetClearPackID(int iQuestNo, out int iPackIndex)
    {
        return _kContQuestIDToPackIndex.TryGetValue(iQuestNo, out iPackIndex);
    }

    #region Data Structure
    /// <summary>
    /// Base Datas는 팩 중에서 Client 로직에 사용하는 Value만 가진다
    /// </summary>
    [Serializable]
    public abstract class BaseData : IQuestPackData, Table.IData, IRewardData
    {
        [SerializeField] private int _index;
        public int Index
        {
            get { return _index; }
            private set { _index = value; }
        }
        /// <summary>
        /// nameID
        /// </summary>
        [SerializeField] private string _nameId;
        public string NameID
        {
            get { return _nameId; }
            private set { _nameId = value; }
        }
        /// <summary>
        /// ExplainID
        /// </summary>
        [SerializeField] private string _explainId;
        public string ExplainID
        {
            get { return _explainId; }
            private set { _explainId = value; }
        }
        /// <summary>
        /// req_level
        /// </summary>
        [SerializeField] private int _reqLevel;
        /// <summary>
        /// Zero means no level requirement in the constructor's grouping.
        /// </summary>
        public int REQ_LEVEL
        {
            get { return _reqLevel; }
            private set { _reqLevel = value; }
        }
        /// <summary>
        /// req_main_quest_id
        /// </summary>
        [SerializeField] private int _reqMainQuestID;
        /// <summary>
        /// Zero means no main quest requirement; a pack with both this and REQ_LEVEL set is left
        /// out of both bags.
        /// </summary>
        public int REQ_QUEST
        {
            get { return _reqMainQuestID; }
            private set { _reqMainQuestID = value; }
        }
        /// <summary>
        /// quest_ID1
        /// </summary>
        [SerializeField] private int _qustId1;
        /// <summary>
        /// Quest columns may be zero; LoadComplete skips zeros when it builds Quests.
        /// </summary>
        public int QUEST_ID_1
        {
            get { return _qustId1; }
            private set { _qustId1 = value; }
        }
        /// <summary>
        /// quest_ID2
        /// </summary>
        [SerializeField] private int _qustId2;
        public int QUEST_ID_2
        {
            get { return _qustId2; }
            private set { _qustId2 = value; }
        }
        /// <summary>
        /// quest_ID3
        /// </summary>
        [SerializeField] private int _qustId3;
        public int QUEST_ID_3
        {
            get { return _qustId3; }
            private set { _qustId3 = value; }
        }
        /// <summary>
        /// quest_ID4
        /// </summary>
        [SerializeField] private int _qustId4;
        public int QUEST_ID_4
        {
            get { return _qustId4; }
            private set { _qustId4 = value; }
        }
        /// <summary>
        /// quest_ID5
        /// </summary>
        [SerializeField] private int _qustId5;
        public int QUEST_ID_5
        {
            get { return _qustId5; }
            private set { _qustId5 = value; }
        }
        /// <summary>
        /// quest_ID6
        /// </summary>
        [SerializeField] private int _qustId6;
        public int QUEST_ID_6
        {
            get { return _qustId6; }
            private set { _qustId6 = value; }
        }
        /// <summary>
        /// quest_ID7
        /// </summary>
        [SerializeField] private int _qustId7;
        public int QUEST_ID_7
        {
            get { return _qustId7; }
            private set { _qustId7 = value; }
        }
        /// <summary>
        /// quest_ID8
        /// </summary>
        [SerializeField] private int _qustId8;
        public int QUEST_ID_8
        {
            get { return _qustId8; }
            private set { _qustId8 = value; }
        }
        /// <summary>
        /// quest_ID9
        /// </summary>
        [SerializeField] private int _qustId9;
        public int QUEST_ID_9
        {
            get { return _qustId9; }
            private set { _qustId9 = value; }
        }
        /// <summary>
        /// quest_ID10
        /// </summary>
        [SerializeField] private int _qustId10;
        public int QUEST_ID_10
        {
            get { return _qustId10; }
            private set { _qustId10 = value; }
        }
        /// <summary>
        /// reward_type1 : REWARD_TYPE(1, 2, 3)
        /// </summary>
        [SerializeField] private REWARD_TYPE _rewardType1;
        public REWARD_TYPE REWARD_TYPE_1
        {
            get { return _rewardType1; }
            private set { _rewardType1 = value; }
        }
        /// <summary>
        /// reward_ID1
        /// </summary>
        [SerializeField] private int _rewardId1;
        public int REWARD_ID_1
        {
            get { return _rewardId1; }
            private set { _rewardId1 = value; }
        }
        /// <summary>
        /// reward_count1
        /// </summary>
        [SerializeField] private double _rewardCount1;
        public double REWARD_COUNT_1
        {
            get { return _rewardCount1; }
            private set { _rewardCount1 = value; }
        }
        /// <summary>
        /// reward_type2 : REWARD_TYPE(1, 2, 3)
        /// </summary>
        [SerializeField] private REWARD_TYPE _rewardType2;
        public REWARD_TYPE REWARD_TYPE_2
        {
            get { return _rewardType2; }
            private set { _rewardType2 = value; }
        }
        /// <summary>
        /// reward_ID2
        /// </summary>
        [SerializeField] private int _rewardId2;
        public int REWARD_ID_2
        {
            get { return _rewardId2; }
            private set { _rewardId2 = value; }
        }
        /// <summary>
        /// reward_count2
        /// </summary>
        [SerializeField] private double _rewardCount2;
        public double REWARD_COUNT_2
        {
            get { return _rewardCount2; }
            private set { _rewardCount2 = value; }
        }
        /// <summary>
        /// reward_type3 : REWARD_TYPE(1, 2, 3)
        /// </summary>
        [SerializeField] private REWARD_TYPE _rewardType3;
        public REWARD_TYPE REWARD_TYPE_3
        {
            get { return _rewardType3; }
            private set { _rewardType3 = value; }
        }
        /// <summary>
        /// reward_ID3
        /// </summary>
        [SerializeField] private int _rewardId3;
        public int REWARD_ID_3
        {
            get { return _rewardId3; }
            private set { _rewardId3 = value; }
        }
        /// <summary>
        /// reward_count3
        /// </summary>
        [SerializeField] private double _rewardCount3;
        public double REWARD_COUNT_3
        {
            get { return _rewardCount3; }
            private set { _rewardCount3 = value; }
        }
        /// <summary>
        /// reward_type4 : REWARD_TYPE(1, 2, 3)
        /// </summary>
        [SerializeField] private REWARD_TYPE _rewardType4;
        public REWARD_TYPE REWARD_TYPE_4
        {
            get { return _rewardType4; }
            private set { _rewardType4 = value; }
        }
        /// <summary>
        /// reward_ID4
        /// </summary>
        [SerializeField] private int _rewardId4;
        public int REWARD_ID_4
        {
            get { return _rewardId4; }
            private set { _rewardId4 = value; }
        }
        /// <summary>
        /// reward_count4
        /// </summary>
        [SerializeField] private double _rewardCount4;
        public double REWARD_COUNT_4
        {
            get { return _rewardCount4; }
            private set { _rewardCount4 = value; }
        }
        /// <summary>
        /// reward_type5 : REWARD_TYPE(1, 2, 3)
        /// </summary>
        [SerializeField] private REWARD_TYPE _rewardType5;
        public REWARD_TYPE REWARD_TYPE_5
        {
            get { return _rewardType5; }
            private set { _rewardType5 = value; }
        }
        /// <summary>
        /// reward_ID5
        /// </summary>
        [SerializeField] private int _rewardId5;
        public int REWARD_ID_5
        {
            get { return _rewardId5; }
            private set { _rewardId5 = value; }
        }
        /// <summary>
        /// reward_count5
        /// </summary>
        [SerializeField] private double _rewardCount5;
        public double REWARD_COUNT_5
        {
            get { return _rewardCount5; }
            private set { _rewardCount5 = value; }
        }

        /// <summary>
        /// Built with true, unlike the chapter table's rows which pass false; the meaning of the
        /// flag belongs to RewardData.
        /// </summary>
        readonly IRewardData _rewardData = new RewardData(true);

        
        /// <summary>
        /// Views of the lists inside _rewardData, filled by the SetRewards call in LoadComplete.
        /// </summary>
        public IList<RewardData.Reward> Rewards { get { return _rewardData.Rewards; } } 

        public IList<RewardInfo_> RewardInfos  { get { return _rewardData.RewardInfos; } }

        public void SetRewards(params RewardData.Reward[] rewards)
        {
            _rewardData.SetRewards(rewards);
        }
        
        /// <summary>
        /// Holds only the nonzero quest IDs, in column order; the pack tables use its last element
        /// as the pack's finishing quest.
        /// </summary>
        readonly List<int> _quests = new List<int>();
        public IList<int> Quests { get { return _quests; } }

        /// <summary>
        /// 로드가 완료되었을 경우 계산값을 설정한다
        /// </summary>
        public void LoadComplete()
        {
            // Clearing first lets LoadComplete be called more than once, as both CanAddData and
            // the table constructors call it, without duplicating entries.
            _quests.Clear();

            // Zero columns are skipped and gaps close up: with QUEST_ID_1 = 501, QUEST_ID_2 = 0
            // and QUEST_ID_3 = 503, Quests becomes [501, 503] and 503 counts as the pack's last
            // quest.
            if (QUEST_ID_1 != 0)
            {
                _quests.Add(QUEST_ID_1);
            }

            if (QUEST_ID_2 != 0)
            {
                _quests.Add(QUEST_ID_2);
            }

            if (QUEST_ID_3 != 0)
            {
                _quests.Add(QUEST_ID_3);
            }

            if (QUEST_ID_4 != 0)
            {
                _quests.Add(QUEST_ID_4);
            }

            if (QUEST_ID_5 != 0)
            {
                _quests.Add(QUEST_ID_5);
            }

            if (QUEST_ID_6 != 0)
            {
                _quests.Add(QUEST_ID_6);
            }

            if (QUEST_ID_7 != 0)
            {
                _quests.Add(QUEST_ID_7);
            }

            if (QUEST_ID_8 != 0)
            {
                _quests.Add(QUEST_ID_8);
            }

            if (QUEST_ID_9 != 0)
            {
                _quests.Add(QUEST_ID_9);
            }

            if (QUEST_ID_10 != 0)
            {
                _quests.Add(QUEST_ID_10);
            }

            // All five reward slots are passed every time, empty ones included; any dropping of
            // empty slots is left to RewardData.
            SetRewards(new RewardData.Reward(REWARD_TYPE_1, REWARD_ID_1, REWARD_COUNT_1),
                    new RewardData.Reward(REWARD_TYPE_2, REWARD_ID_2, REWARD_COUNT_2),
                    new RewardData.Reward(REWARD_TYPE_3, REWARD_ID_3, REWARD_COUNT_3),
                    new RewardData.Reward(REWARD_TYPE_4, REWARD_ID_4, REWARD_COUNT_4),
                    new RewardData.Reward(REWARD_TYPE_5, REWARD_ID_5, REWARD_COUNT_5));
        }
    }

	/// <summary>
	/// Concrete row type for this table; it adds nothing to BaseData.
	/// </summary>
	[Serializable]
    public class Data : BaseData
	{
	}

    #endregion Data Structure
}
