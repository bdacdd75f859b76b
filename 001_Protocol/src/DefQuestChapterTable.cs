/*
 * Loads quest chapter rows into a keyed table and turns each row's five flat reward columns into a
 * reward list. As the base adds a row, the CanAddData override calls the parameterless SetRewards
 * on it. That call packs the type, ID and count of slots 1 to 5 into RewardData.Reward values and
 * stores them in the row's own RewardData. Callers then read Rewards or RewardInfos instead of the
 * individual columns, so those lists are filled only for rows that went through that hook.
 */
using System;
using System.Collections.Generic;
using Protocol;
using UnityEngine;

public class DefQuestChapterTable : Table.DictionaryTable<DefQuestChapterTable.Data>
{
	/// <summary>
	/// Equals the number of reward slots a row carries; the parameterless SetRewards always builds
	/// exactly five entries.
	/// </summary>
	public const int MAX_RES_COUNT = 5;

	public DefQuestChapterTable(IEnumerable<Table.IData> datas) : base(datas)
	{
	}

	/// <summary>
	/// Runs for each incoming row; it prepares the reward list as a side effect and returns true,
	/// so no row is rejected here.
	/// </summary>
	protected override bool CanAddData(DefQuestChapterTable.Data data)
	{
		data.SetRewards();
		return true;
	}

	[Serializable]
	public class Data : Table.IData
	{
		/// <summary>
		/// These fields are filled by Unity serialization; the properties below expose them
		/// read-only because their setters are private.
		/// </summary>
		[SerializeField] private int _index;
        [SerializeField] private string _nameId;
        [SerializeField] private string _explainId;
        [SerializeField] private string _texture;
        [SerializeField] private int _portrait;
        /// <summary>
        /// reward_type1 : REWARD_TYPE(1, 2, 3)
        /// </summary>
        [SerializeField] private REWARD_TYPE _rewardType1;
        /// <summary>
        /// reward_ID1
        /// </summary>
        [SerializeField] private int _rewardID1;
        /// <summary>
        /// reward_count1
        /// </summary>
        [SerializeField] private double _rewardCount1;
        /// <summary>
        /// reward_type2 : REWARD_TYPE(1, 2, 3)
        /// </summary>
        [SerializeField] private REWARD_TYPE _rewardType2;
        /// <summary>
        /// reward_ID2
        /// </summary>
        [SerializeField] private int _rewardID2;
        /// <summary>
        /// reward_count2
        /// </summary>
        [SerializeField] private double _rewardCount2;
        /// <summary>
        /// reward_type3 : REWARD_TYPE(1, 2, 3)
        /// </summary>
        [SerializeField] private REWARD_TYPE _rewardType3;
        /// <summary>
        /// reward_ID3
        /// </summary>
        [SerializeField] private int _rewardID3;
        /// <summary>
        /// reward_count3
        /// </summary>
        [SerializeField] private double _rewardCount3;
        /// <summary>
        /// reward_type4 : REWARD_TYPE(1, 2, 3)
        /// </summary>
        [SerializeField] private REWARD_TYPE _rewardType4;
        /// <summary>
        /// reward_ID4
        /// </summary>
        [SerializeField] private int _rewardID4;
        /// <summary>
        /// reward_count4
        /// </summary>
        [SerializeField] private double _rewardCount4;
        /// <summary>
        /// reward_type5 : REWARD_TYPE(1, 2, 3)
        /// </summary>
        [SerializeField] private REWARD_TYPE _rewardType5;
        /// <summary>
        /// reward_ID5
        /// </summary>
        [SerializeField] private int _rewardID5;
        /// <summary>
        /// reward_count5
        /// </summary>
        [SerializeField] private double _rewardCount5;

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
        public string Texture
        {
            get { return _texture; }
            private set { _texture = value; }
        }
        public int Portrait
        {
            get { return _portrait; }
            private set { _portrait = value; }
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
        public REWARD_TYPE Reward_Type_5
        {
            get { return _rewardType5; }
            private set { _rewardType5 = value; }
        }
        public int Reward_ID_5
        {
            get { return _rewardID5; }
            private set { _rewardID5 = value; }
        }
        public double Reward_Count_5
        {
            get { return _rewardCount5; }
            private set { _rewardCount5 = value; }
        }

        /// <summary>
        /// Each row owns a separate RewardData built with false, while the quest pack rows build
        /// theirs with true; what that flag changes is decided inside RewardData.
        /// </summary>
        private readonly IRewardData _rewardData = new RewardData(false);

		/// <summary>
		/// Live views of the lists held by _rewardData; they reflect whatever the last SetRewards
		/// call stored.
		/// </summary>
		public IList<RewardData.Reward> Rewards { get { return _rewardData.Rewards; } }

        public IList<RewardInfo_> RewardInfos { get { return _rewardData.RewardInfos; } }

        /// <summary>
        /// Hands the given entries to RewardData.SetRewards; the parameterless overload below is
        /// the one the table uses while loading.
        /// </summary>
        public void SetRewards(params RewardData.Reward[] rewards)
        {
			_rewardData.SetRewards(rewards);
        }
        /// <summary>
        /// Passes all five slots in column order, including slots whose ID or count is zero; a
        /// chapter with rewards only in slots 1 and 2 still sends three empty entries, and any
        /// filtering of those is left to RewardData.
        /// </summary>
        public void SetRewards()
        {
			SetRewards(new RewardData.Reward(Reward_Type_1, Reward_ID_1, Reward_Count_1),
				new RewardData.Reward(Reward_Type_2, Reward_ID_2, Reward_Count_2),
                new RewardData.Reward(Reward_Type_3, Reward_ID_3, Reward_Count_3),
                new RewardData.Reward(Reward_Type_4, Reward_ID_4, Reward_Count_4),
                new RewardData.Reward(Reward_Type_5, Reward_ID_5, Reward_Count_5));
        }
	}
}
