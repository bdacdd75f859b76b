/*
 * Gathers the scenario, daily, party and tower dungeon tables and the dungeon group table into one
 * lookup point. The constructor registers each table under its DUNGEON_TYPE, merges all their rows
 * into one Index-keyed map of IDungeonData, and walks each group's ordered dungeon list to record
 * which dungeon must be cleared before the next. The row classes share BaseData, whose reward
 * columns become a reward list once each table calls SetRewards on its rows. Callers then look
 * rows up by Index, by type or by tower stage, and get a shared empty object instead of null for
 * an unknown Index.
 */
using Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// static DB : DUNGEON + ALLDUNGEON_GROUP
/// </summary>
public class DefDungeon
{
    /// <summary>
    /// Shared empty result handed out by FindDungeonData and the NullDungeonData property, so those
    /// callers get a non-null object for an unknown Index.
    /// </summary>
    private static readonly NullDungeonData NullData = new NullDungeonData();

    /// <summary>
    /// Every dungeon row from the four tables, keyed by Index; the constructor replaces it with the
    /// merged dictionary, so one lookup covers all types.
    /// </summary>
    private readonly Dictionary<int, IDungeonData> _allDungeonDataDic = new Dictionary<int, IDungeonData>();

    /// <summary>
    /// Each registered table keyed by its dungeon type; GetTable and GetDungeonDatas read from it.
    /// </summary>
    private readonly Dictionary<DUNGEON_TYPE, Table.ITable> _tables = new Dictionary<DUNGEON_TYPE, Table.ITable>(new DungeonTypeEqualityComparer());

    private readonly GroupInfo _groupInfo;

    /// <summary>
    /// The group rows must already have run Data.Complete, because the prerequisite map below is
    /// built from DungeonIdList, which stays empty until then. _kContPrevClearDungeon can be used
    /// here because field initializers run before the constructor body.
    /// </summary>
    public DefDungeon(GroupInfo groupInfo, Scenario scenario, Daily daily, Party party, Tower tower)
    {
        _groupInfo = groupInfo;
        // SetTable uses Dictionary.Add, so registering the same type a second time would throw.
        SetTable(DUNGEON_TYPE.SCENARIO, scenario);
        SetTable(DUNGEON_TYPE.DAILY, daily);
        SetTable(DUNGEON_TYPE.PARTY, party);
        SetTable(DUNGEON_TYPE.TOWER, tower);

        // Rows are merged in the order scenario, daily, party, tower. DistinctBy leaves one row
        // per Index, so ToDictionary, which throws on a repeated key, gets unique keys. Tower is
        // enumerated directly because it is a list table, not a keyed one.
        _allDungeonDataDic = scenario.Values.Cast<IDungeonData>()
            .Concat(daily.Values.Cast<IDungeonData>())
            .Concat(party.Values.Cast<IDungeonData>())
            .Concat(tower.Cast<IDungeonData>())
            .DistinctBy(e => e.Index)
            .ToDictionary(e => e.Index);

        foreach (var item in _groupInfo.Values)
        {
            // Pairs each dungeon id with its position in the group's list.
            var query = item.DungeonIdList.Select((dungeonID, idx) => new { dungeonID, idx });

            // Position 0 is skipped, so the first dungeon of a group gets no entry and
            // GetPrevClearReqDungeonNo returns 0 for it. For example, the list [101, 102, 103]
            // records 102→101 and 103→102.
            foreach (var item_1 in query.Where(e => 0 <= e.idx - 1))
            {
                // Add throws if the same dungeon id appears past the first position in two groups,
                // because the map holds one prerequisite per dungeon.
                _kContPrevClearDungeon.Add(item_1.dungeonID, item.DungeonIdList[item_1.idx - 1]);
            }
        }
    }

    /// <summary>
    /// Common row shape for all four dungeon types. Unity serialization fills the columns, and the
    /// four reward type, id and count triples become Rewards only after SetRewards() runs.
    /// </summary>
    [Serializable]
    public abstract class BaseData : IDungeonData, Table.IData, IRewardData
    {
        /// <summary>
        /// Holds the reward list built by SetRewards; Rewards and RewardInfos read straight from
        /// it.
        /// </summary>
        private readonly RewardData _rewardData = new RewardData(true);

        /// <summary>
        /// The backing fields carry SerializeField so Unity serialization can fill them, while the
        /// public properties stay read-only to other classes.
        /// </summary>
        [SerializeField] private int _index;
        [SerializeField] private string _nameId;
        [SerializeField] private int _portait;
        [SerializeField] private int _enterCountId;
        [SerializeField] private int _mapTriggerId;

        [SerializeField] private short _reqLevel;
        [SerializeField] private int _sweepCost;
        [SerializeField] private int _reqBattlePower;
        [SerializeField] private REWARD_TYPE _rewardType1;
        [SerializeField] private int _rewardId1;
        [SerializeField] private double _rewardCount1;
        [SerializeField] private REWARD_TYPE _rewardType2;
        [SerializeField] private int _rewardId2;
        [SerializeField] private double _rewardCount2;
        [SerializeField] private REWARD_TYPE _rewardType3;
        [SerializeField] private int _rewardId3;
        [SerializeField] private double _rewardCount3;
        [SerializeField] private REWARD_TYPE _rewardType4;
        [SerializeField] private int _rewardId4;
        [SerializeField] private double _rewardCount4;

        protected BaseData()
        {
        }

        public int Index
        {
            get { return _index; }
            private set { _index = value; }
        }

        public string NameId
        {
            get { return _nameId; }
            private set { _nameId = value; }
        }

        public int Portrait
        {
            get { return _portait; }
            private set { _portait = value; }
        }

        public int EnterCountId
        {
            get { return _enterCountId; }
            private set { _enterCountId = value; }
        }

        public int MapTriggerId
        {
            get { return _mapTriggerId; }
            private set { _mapTriggerId = value; }
        }

        /// <summary>
        /// The base returns NONE; each concrete row class overrides it with the type of the table
        /// it belongs to.
        /// </summary>
        public virtual Protocol.DUNGEON_TYPE DungeonType
        {
            get { return DUNGEON_TYPE.NONE; }
        }

        public short Req_Level
        {
            get { return _reqLevel; }
            private set { _reqLevel = value; }
        }

        public int SweepCost
        {
            get { return _sweepCost; }
            private set { _sweepCost = value; }
        }

        public int REQ_BATTLE_POWER
        {
            get { return _reqBattlePower; }
            private set { _reqBattlePower = value; }
        }

        public REWARD_TYPE REWARD_TYPE_1
        {
            get { return _rewardType1; }
            private set { _rewardType1 = value; }
        }

        public int REWARD_ID_1
        {
            get { return _rewardId1; }
            private set { _rewardId1 = value; }
        }

        public double REWARD_COUNT_1
        {
            get { return _rewardCount1; }
            private set { _rewardCount1 = value; }
        }

        public REWARD_TYPE REWARD_TYPE_2
        {
            get { return _rewardType2; }
            private set { _rewardType2 = value; }
        }

        public int REWARD_ID_2
        {
            get { return _rewardId2; }
            private set { _rewardId2 = value; }
        }

        public double REWARD_COUNT_2
        {
            get { return _rewardCount2; }
            private set { _rewardCount2 = value; }
        }

        public REWARD_TYPE REWARD_TYPE_3
        {
            get { return _rewardType3; }
            private set { _rewardType3 = value; }
        }

        public int REWARD_ID_3
        {
            get { return _rewardId3; }
            private set { _rewardId3 = value; }
        }

        public double REWARD_COUNT_3
        {
            get { return _rewardCount3; }
            private set { _rewardCount3 = value; }
        }

        public REWARD_TYPE REWARD_TYPE_4
        {
            get { return _rewardType4; }
            private set { _rewardType4 = value; }
        }

        public int REWARD_ID_4
        {
            get { return _rewardId4; }
            private set { _rewardId4 = value; }
        }

        public double REWARD_COUNT_4
        {
            get { return _rewardCount4; }
            private set { _rewardCount4 = value; }
        }

        public IList<RewardData.Reward> Rewards
        {
            get { return _rewardData.Rewards; }
        }

        public void SetRewards(params RewardData.Reward[] rewards)
        {
            _rewardData.SetRewards(rewards);
        }

        /// <summary>
        /// Passes all four column triples in order 1 to 4, whether or not a slot is filled.
        /// </summary>
        public void SetRewards()
        {
            SetRewards(new RewardData.Reward(REWARD_TYPE_1, REWARD_ID_1, REWARD_COUNT_1),
                new RewardData.Reward(REWARD_TYPE_2, REWARD_ID_2, REWARD_COUNT_2),
                new RewardData.Reward(REWARD_TYPE_3, REWARD_ID_3, REWARD_COUNT_3),
                new RewardData.Reward(REWARD_TYPE_4, REWARD_ID_4, REWARD_COUNT_4));
        }

        public IList<RewardInfo_> RewardInfos
        {
            get { return _rewardData.RewardInfos; }
        }
    }

    // type : Daily
    public class Daily : Table.DictionaryTable<Daily.Data>
    {
        public Daily(IEnumerable<Table.IData> datas)
            : base(datas)
        {
        }

        /// <summary>
        /// Accepts every row; the hook is used to run SetRewards on each row as it is loaded.
        /// </summary>
        protected override bool CanAddData(Data data)
        {
            data.SetRewards();
            return true;
        }

        /// <summary>
        /// Adds the play rule column to the shared row shape.
        /// </summary>
        [Serializable]
        public class Data : BaseData
        {
            [SerializeField] private MAP_PLAY_RULE _playRule;

            public Data()
            {
            }

            public override Protocol.DUNGEON_TYPE DungeonType
            {
                get { return DUNGEON_TYPE.DAILY; }
            }

            public MAP_PLAY_RULE Play_Rule
            {
                get { return _playRule; }
                private set { _playRule = value; }
            }
        }
    }

    /// <summary>
    /// Dungeon group rows. Each row holds up to ten dungeon id columns that Complete turns into the
    /// ordered DungeonIdList, which DefDungeon reads to chain clear prerequisites.
    /// </summary>
    public class GroupInfo : Table.DictionaryTable<GroupInfo.Data>
    {
        /// <summary>
        /// Backed by short, with the values NONE 0, QUEST 1, LEVEL 2 and MAX 3.
        /// </summary>
        public enum ENTRY_CONDITION : short
        {
            NONE = 0,
            QUEST,
            LEVEL,
            MAX
        }

        public GroupInfo(IEnumerable<Table.IData> datas)
            : base(datas)
        {
        }

        /// <summary>
        /// Complete must run on every row before DefDungeon is built; otherwise DungeonIdList is
        /// empty and no prerequisites are recorded.
        /// </summary>
        protected override bool CanAddData(Data data)
        {
            data.Complete();
            return true;
        }

        [Serializable]
        public class Data : Table.IData
        {
            /// <summary>
            /// Filled only by Complete. DungeonIdList returns this same list, so a caller that
            /// changes it changes the group's order.
            /// </summary>
            private readonly List<int> _dungeonIds = new List<int>();

            [SerializeField] private int _index;
            [SerializeField] private string _nameId;
            [SerializeField] private string _explainId;
            [SerializeField] private int _portait;
            [SerializeField] private DUNGEON_TYPE _dungeonType;
            [SerializeField] private CONTENTS_TYPE _contentsType;
            [SerializeField] private ENTRY_CONDITION _entryConditionType;
            [SerializeField] private int _entryConditionValue;
            [SerializeField] private int _dungeonId1;
            [SerializeField] private int _dungeonId2;
            [SerializeField] private int _dungeonId3;
            [SerializeField] private int _dungeonId4;
            [SerializeField] private int _dungeonId5;
            [SerializeField] private int _dungeonId6;
            [SerializeField] private int _dungeonId7;
            [SerializeField] private int _dungeonId8;
            [SerializeField] private int _dungeonId9;
            [SerializeField] private int _dungeonId10;
            [SerializeField] private string _rewardExplainId1;
            [SerializeField] private int _rewardCount1;
            [SerializeField] private string _rewardExplainId2;
            [SerializeField] private int _rewardCount2;
            [SerializeField] private int _rewardBonusExplainId;

            public Data()
            {
            }

            public int Index
            {
                get { return _index; }
                private set { _index = value; }
            }

            public string NameId
            {
                get { return _nameId; }
                private set { _nameId = value; }
            }

            public string ExplainId
            {
                get { return _explainId; }
                private set { _explainId = value; }
            }

            public int Portrait
            {
                get { return _portait; }
                private set { _portait = value; }
            }

            public DUNGEON_TYPE DungeonType
            {
                get { return _dungeonType; }
                private set { _dungeonType = value; }
            }

            public CONTENTS_TYPE ContentsType
            {
                get { return _contentsType; }
                private set { _contentsType = value; }
            }

            public ENTRY_CONDITION EntryConditionType
            {
                get { return _entryConditionType; }
                private set { _entryConditionType = value; }
            }

            public int EntryConditionValue
            {
                get { return _entryConditionValue; }
                private set { _entryConditionValue = value; }
            }

            public int DungeonId1
            {
                get { return _dungeonId1; }
                private set { _dungeonId1 = value; }
            }

            public int DungeonId2
            {
                get { return _dungeonId2; }
                private set { _dungeonId2 = value; }
            }

            public int DungeonId3
            {
                get { return _dungeonId3; }
                private set { _dungeonId3 = value; }
            }

            public int DungeonId4
            {
                get { return _dungeonId4; }
                private set { _dungeonId4 = value; }
            }

            public int DungeonId5
            {
                get { return _dungeonId5; }
                private set { _dungeonId5 = value; }
            }

            public int DungeonId6
            {
                get { return _dungeonId6; }
                private set { _dungeonId6 = value; }
            }

            public int DungeonId7
            {
                get { return _dungeonId7; }
                private set { _dungeonId7 = value; }
            }

            public int DungeonId8
            {
                get { return _dungeonId8; }
                private set { _dungeonId8 = value; }
            }

            public int DungeonId9
            {
                get { return _dungeonId9; }
                private set { _dungeonId9 = value; }
            }

            public int DungeonId10
            {
                get { return _dungeonId10; }
                private set { _dungeonId10 = value; }
            }

            public string RewardExplainId1
            {
                get { return _rewardExplainId1; }
                private set { _rewardExplainId1 = value; }
            }

            public int RewardCount1
            {
                get { return _rewardCount1; }
                private set { _rewardCount1 = value; }
            }

            public string RewardExplainId2
            {
                get { return _rewardExplainId2; }
                private set { _rewardExplainId2 = value; }
            }

            public int RewardCount2
            {
                get { return _rewardCount2; }
                private set { _rewardCount2 = value; }
            }

            public int RewardBonusExplainId
            {
                get { return _rewardBonusExplainId; }
                private set { _rewardBonusExplainId = value; }
            }

            public List<int> DungeonIdList
            {
                get { return _dungeonIds; }
            }

            /// <summary>
            /// Appends the positive id columns in order 1 to 10 and skips zero or negative ones, so
            /// gaps close up. For example, Id1=5, Id2=0 and Id3=7 give [5, 7], and DefDungeon makes
            /// 5 the prerequisite of 7. Running it again appends the same ids a second time.
            /// </summary>
            internal void Complete()
            {
                if (0 < _dungeonId1)
                {
                    _dungeonIds.Add(_dungeonId1);
                }
                if (0 < _dungeonId2)
                {
                    _dungeonIds.Add(_dungeonId2);
                }
                if (0 < _dungeonId3)
                {
                    _dungeonIds.Add(_dungeonId3);
                }
                if (0 < _dungeonId4)
                {
                    _dungeonIds.Add(_dungeonId4);
                }
                if (0 < _dungeonId5)
                {
                    _dungeonIds.Add(_dungeonId5);
                }
                if (0 < _dungeonId6)
                {
                    _dungeonIds.Add(_dungeonId6);
                }
                if (0 < _dungeonId7)
                {
                    _dungeonIds.Add(_dungeonId7);
                }
                if (0 < _dungeonId8)
                {
                    _dungeonIds.Add(_dungeonId8);
                }
                if (0 < _dungeonId9)
                {
                    _dungeonIds.Add(_dungeonId9);
                }
                if (0 < _dungeonId10)
                {
                    _dungeonIds.Add(_dungeonId10);
                }
            }
        }
    }

    // type : Party
    public class Party : Table.DictionaryTable<Party.Data>
    {
        public Party(IEnumerable<Table.IData> datas)
            : base(datas)
        {
        }

        /// <summary>
        /// Accepts every row and builds its rewards on load, the same as Daily.
        /// </summary>
        protected override bool CanAddData(Data data)
        {
            data.SetRewards();
            return true;
        }

        [Serializable]
        public class Data : BaseData
        {
            public Data()
            {
            }

            public override Protocol.DUNGEON_TYPE DungeonType
            {
                get { return DUNGEON_TYPE.PARTY; }
            }
        }
    }

    // type : Scenario
    public class Scenario : Table.DictionaryTable<Scenario.Data>
    {
        public Scenario(IEnumerable<Table.IData> datas)
            : base(datas)
        {
        }

        /// <summary>
        /// Accepts every row and builds its rewards on load, the same as Daily.
        /// </summary>
        protected override bool CanAddData(Data data)
        {
            data.SetRewards();
            return true;
        }

        [Serializable]
        public class Data : BaseData
        {
            /// <summary>
            /// Adds the difficulty column to the shared row shape.
            /// </summary>
            [SerializeField] private MAP_DIFFICULTY _difficulty;

            public Data()
            {
            }

            public MAP_DIFFICULTY Difficulty
            {
                get { return _difficulty; }
                private set { _difficulty = value; }
            }

            public override Protocol.DUNGEON_TYPE DungeonType
            {
                get { return DUNGEON_TYPE.SCENARIO; }
            }
        }
    }
    
    // type : Tower
    public class Tower : Table.ListTable<Tower.Data>
    {
        /// <summary>
        /// Tower rows keyed by Stage, built in the constructor; the ListTable base also keeps them
        /// in list order.
        /// </summary>
        private readonly Dictionary<short, Data> _datas = new Dictionary<short, Data>();

        /// <summary>
        /// Tower has no CanAddData override, so rewards are built in this loop. Null rows are
        /// skipped, and on a repeated stage the first row stays and an error is logged.
        /// </summary>
        public Tower(IEnumerable<Table.IData> datas)
            : base(datas)
        {
            foreach (var item in this.Where(d => d != null))
            {
                item.SetRewards();
                if (!_datas.ContainsKey(item.Stage))
                {
                    _datas.Add(item.Stage, item);
                }
                else
                {
                    Debug.LogErrorFormat("DefDungeonTower 스테이지 {0} 중복", item.Stage);
                }
            }
        }

        /// <summary>
        /// Looks rows up by Stage, not Index; for a stage with no row it returns false and data is
        /// null.
        /// </summary>
        public bool TryFindTowerData(short stage, out Data data)
        {
            return _datas.TryGetValue(stage, out data);
        }

        [Serializable]
        public class Data : BaseData
        {
            /// <summary>
            /// Stage is the key TryFindTowerData uses; a later row with the same stage is only
            /// logged, not stored.
            /// </summary>
            [SerializeField] short _stage;
            [SerializeField] int _sweepSec;

            public Data()
            {
            }

            public short Stage
            {
                get { return _stage; }
                private set { _stage = value; }
            }

            public int SweepSec
            {
                get { return _sweepSec; }
                private set { _sweepSec = value; }
            }

            public override Protocol.DUNGEON_TYPE DungeonType
            {
                get { return DUNGEON_TYPE.TOWER; }
            }
        }
    }

    /// <summary>
    /// Exposes the shared empty instance that FindDungeonData returns for an unknown Index.
    /// </summary>
    public static NullDungeonData NullDungeonData
    {
        get { return NullData; }
    }

    /// <summary>
    /// Maps a dungeon id to the id of the dungeon before it in its group; filled once, in the
    /// constructor.
    /// </summary>
    private Dictionary<int, int> _kContPrevClearDungeon = new Dictionary<int, int>();

    /// <summary>
    /// Returns 0 when the dungeon is first in its group or is in no group. For the group [101,
    /// 102], 102 gives 101 and 101 gives 0.
    /// </summary>
    public int GetPrevClearReqDungeonNo(int iDungeonNo)
    {
        int result = 0;
        if (_kContPrevClearDungeon.TryGetValue(iDungeonNo, out result) == true)
        {
            return result;
        }
        return 0;
    }

    private void SetTable(DUNGEON_TYPE type, Table.ITable origin)
    {
        // 설정 테이블 로드한 후 일단 던전을 등록한다.
        _tables.Add(type, origin);
    }

    /// <summary>
    /// One lookup by Index across all four dungeon types.
    /// </summary>
    public bool TryGetDungeonData(int index, out IDungeonData pkData)
    {
        return _allDungeonDataDic.TryGetValue(index, out pkData);
    }

    /// <summary>
    /// Never returns null: an unknown Index gets the shared NullData.
    /// </summary>
    public IDungeonData FindDungeonData(int index)
    {
        IDungeonData data;
        return TryGetDungeonData(index, out data) ? data : NullData;
    }

    // get content inofrmation
    public GroupInfo GetGroupInfo()
    {
        return _groupInfo;
    }

    // get type using Protocol.DUNGEON_TYPE
    public Table.ITable GetTable(Protocol.DUNGEON_TYPE type)
    {
        // Returns null for a type that was not registered, such as NONE.
        Table.ITable table;
        return _tables.TryGetValue(type, out table) ? table : null;
    }

    /// <summary>
    /// The type must be registered: otherwise GetTable returns null and GetValues is called on
    /// null. Each table holds one row class, for example Daily.Data for DAILY.
    /// </summary>
    public IEnumerable<T> GetDungeonDatas<T>(Protocol.DUNGEON_TYPE type) where T : DefDungeon.BaseData
    {
        return GetTable(type).GetValues<T>();
    }


}
