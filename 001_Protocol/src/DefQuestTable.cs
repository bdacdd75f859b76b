/*
 * Quest definitions are kept in a dictionary table, and each row carries up to four rewards and
 * the id of the quest that follows it. The constructor makes one pass over the non-null rows. It
 * turns each row's four reward columns into a RewardData list, then follows Next_Quest to the
 * following row and writes the current index into that row's Pre_Quest. After construction a
 * linked chain of quests can be walked forward through Next_Quest and backward through Pre_Quest.
 * IsAutoCompleteType classifies a row from its type and category.
 */
using System.Collections.Generic;
using System.Linq;
using Protocol;
using UnityEngine;

public class DefQuestTable : Table.DictionaryTable<DefQuestTable.Data>
{
    public const int MAX_RES_COUNT = 5;

    public DefQuestTable(IEnumerable<Table.IData> datas)
        : base(datas)
    {
        // 이전 퀘스트 ID를 할당함
        foreach (Data curData in Values.Where(d => d == null == false))
        {
            // A row's Rewards and RewardInfos stay empty until this call has converted its reward
            // columns.
            curData.SetRewards();

            Data nextData;

            // Example: quest 101 with Next_Quest 102 sets Pre_Quest of row 102 to 101. When
            // Next_Quest matches no key, nothing changes. When two rows name the same next quest,
            // the row visited later in Values overwrites the earlier link.
            if (TryGetValue(curData.Next_Quest, out nextData))
                nextData.Pre_Quest = curData.Index;
        }
    }

    [System.Serializable]
    public class Data : IQuestData, Table.IData, IRewardData
    {
        [SerializeField] private int _index; // 퀘스트ID (pk)
        [SerializeField] private string _nameId; // 이름 아이디
        [SerializeField] private string _explainId; // 설명 아이디
        [SerializeField] private int _chapterIDX; // 챕터 인덱스
        [SerializeField] private QUEST_CATEGORY _category = QUEST_CATEGORY.NONE; // 퀘스트 분류
        [SerializeField] private int _reqLevel; // 퀘스트의 전제 레벨
        [SerializeField] private QUEST_TYPE _type = QUEST_TYPE.NONE; // 퀘스트 유형

        // 목표 설정
        [SerializeField] private int _conditionID1; // 퀘스트 조건 1
        [SerializeField] private int _conditionID2; // 퀘스트 조건 2
        [SerializeField] private int _conditionID3; // 퀘스트 조건 3
        [SerializeField] private int _conditionID4; // 퀘스트 조건 4
        [SerializeField] private int _conditionValue; // 퀘스트 조건 값
        [SerializeField] private int _destMapIndex; // 목적지 맵 인덱스
        [SerializeField] private int _destPosition; // 목적지 위치

        [SerializeField] private int _nextQuestID; // 연결된 다음 퀘스트 ID

        /// <summary>
        /// The four type, id and count triples are read only through SetRewards, which packs them
        /// into RewardData.Reward values; a triple whose type is NONE produces no reward.
        /// </summary>
        [SerializeField] private REWARD_TYPE _rewardType1 = REWARD_TYPE.NONE;
        [SerializeField] private int _rewardID1;
        [SerializeField] private double _rewardCount1;
        [SerializeField] private REWARD_TYPE _rewardType2 = REWARD_TYPE.NONE;
        [SerializeField] private int _rewardID2;
        [SerializeField] private double _rewardCount2;
        [SerializeField] private REWARD_TYPE _rewardType3 = REWARD_TYPE.NONE;
        [SerializeField] private int _rewardID3;
        [SerializeField] private double _rewardCount3;
        [SerializeField] private REWARD_TYPE _rewardType4 = REWARD_TYPE.NONE;
        [SerializeField] private int _rewardID4;
        [SerializeField] private double _rewardCount4;

        // 클리어 해야 수령 가능
        [SerializeField] private MONEY_TYPE _clear_Money_Type;
        [SerializeField] private long _clear_Money_Price;
        [SerializeField] private double _COMPLETE_ADVANCED_RATE;

        /// <summary>
        /// Holds the converted rewards; the overlap check flag stays at its default of true for
        /// quest rows.
        /// </summary>
        private readonly RewardData _rewardData = new RewardData();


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
        public int ChapterIDX
        {
            get { return _chapterIDX; }
            private set { _chapterIDX = value; }
        }
        public QUEST_CATEGORY Quest_Category
        {
            get { return _category; }
            private set { _category = value; }
        }
        public int Req_Level
        {
            get { return _reqLevel; }
            private set { _reqLevel = value; }
        }
        public QUEST_TYPE Quest_Type
        {
            get { return _type; }
            private set { _type = value; }
        }
        public int Condition_ID1
        {
            get { return _conditionID1; }
            private set { _conditionID1 = value; }
        }
        public int Condition_ID2
        {
            get { return _conditionID2; }
            private set { _conditionID2 = value; }
        }
        public int Condition_ID3
        {
            get { return _conditionID3; }
            private set { _conditionID3 = value; }
        }
        public int Condition_ID4
        {
            get { return _conditionID4; }
            private set { _conditionID4 = value; }
        }
        public int Condition_Value
        {
            get { return _conditionValue; }
            private set { _conditionValue = value; }
        }
        public int Dest_Map_Index
        {
            get { return _destMapIndex; }
            private set { _destMapIndex = value; }
        }
        public int Dest_Position
        {
            get { return _destPosition; }
            private set { _destPosition = value; }
        }
        public int Next_Quest
        {
            get { return _nextQuestID; }
            private set { _nextQuestID = value; }
        }

        public REWARD_TYPE Reward_Type_1
        {
            get { return _rewardType1; }
            private set { _rewardType1 = value; }
        }
        
        public int Reward_ID_1
        {
            get { return _rewardID1; }
            private set { _rewardID1 = value; }
        }
        public double Reward_Count_1
        {
            get { return _rewardCount1; }
            private set { _rewardCount1 = value; }
        }
        public REWARD_TYPE Reward_Type_2
        {
            get { return _rewardType2; }
            private set { _rewardType2 = value; }
        }
        public int Reward_ID_2
        {
            get { return _rewardID2; }
            private set { _rewardID2 = value; }
        }
        public double Reward_Count_2
        {
            get { return _rewardCount2; }
            private set { _rewardCount2 = value; }
        }
        public REWARD_TYPE Reward_Type_3
        {
            get { return _rewardType3; }
            private set { _rewardType3 = value; }
        }
        public int Reward_ID_3
        {
            get { return _rewardID3; }
            private set { _rewardID3 = value; }
        }
        public double Reward_Count_3
        {
            get { return _rewardCount3; }
            private set { _rewardCount3 = value; }
        }
        public REWARD_TYPE Reward_Type_4
        {
            get { return _rewardType4; }
            private set { _rewardType4 = value; }
        }
        public int Reward_ID_4
        {
            get { return _rewardID4; }
            private set { _rewardID4 = value; }
        }
        public double Reward_Count_4
        {
            get { return _rewardCount4; }
            private set { _rewardCount4 = value; }
        }
        public MONEY_TYPE Clear_Money_Type
        {
            get { return _clear_Money_Type; }
            private set { _clear_Money_Type = value; }
        }
        public long Clear_Money_Price
        {
            get { return _clear_Money_Price; }
            private set { _clear_Money_Price = value; }
        }
        public double COMPLETE_ADVANCED_RATE
        {
            get { return _COMPLETE_ADVANCED_RATE; }
            private set { _COMPLETE_ADVANCED_RATE = value; }
        }


        /// <summary>
        /// This is the same list object that RewardData holds, in the same order as RewardInfos.
        /// </summary>
        public IList<RewardData.Reward> Rewards
        {
            get { return _rewardData.Rewards; }
        }

        public IList<RewardInfo_> RewardInfos
        {
            get { return _rewardData.RewardInfos; }
        }

        /// <summary>
        /// Replaces the whole reward list with the given entries. RewardData drops NONE types and
        /// entries that fail CheckValid, so Rewards may hold fewer items than were passed.
        /// </summary>
        public void SetRewards(params RewardData.Reward[] rewards)
        {
            _rewardData.SetRewards(rewards);
        }

        /// <summary>
        /// Converts the four reward columns in order 1 to 4. Slots that are NONE or fail validation
        /// are dropped, so a row with only slot 3 filled ends up with a single reward at position
        /// 0.
        /// </summary>
        public void SetRewards()
        {
            SetRewards(
                new RewardData.Reward(Reward_Type_1, Reward_ID_1, Reward_Count_1),
                new RewardData.Reward(Reward_Type_2, Reward_ID_2, Reward_Count_2),
                new RewardData.Reward(Reward_Type_3, Reward_ID_3, Reward_Count_3),
                new RewardData.Reward(Reward_Type_4, Reward_ID_4, Reward_Count_4));
        }
        
        /// <summary>
        /// Returns false when the quest type is CONTACT or the category is MISSION_DAILY, and true
        /// for every other combination. The type is tested first, but either match alone is enough.
        /// </summary>
        public bool IsAutoCompleteType()
        {
            switch (this.Quest_Type)
            {
                case QUEST_TYPE.CONTACT:
                    return false;
            }

            switch (this.Quest_Category)
            {
                case QUEST_CATEGORY.MISSION_DAILY:
                    return false;
            }

            return true;
        }
        
        /// <summary>
        /// This is not a serialized column: only the table constructor sets it, and it stays 0 for
        /// a quest that no other row names as its Next_Quest.
        /// </summary>
        public int Pre_Quest { get; internal set; }
    }
}
