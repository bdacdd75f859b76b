/*
 * Loads daily reward definitions, each record carrying two reward sets: a normal set stored in the
 * inherited RewardData and a unique set stored in a separate RewardData field. CanAddData calls
 * SetRewards on every record, which fills both sets from their three slots, and keeps every
 * record. Each set also has its own money type and amount fields.
 */
using System.Collections.Generic;
using Protocol;
using Table;
using UnityEngine;

public class DefRewardDaily : Table.DictionaryTable<DefRewardDaily.Data>
{
	/// <summary>
	/// Three, matching the number of reward slots in each of the normal and unique sets.
	/// </summary>
	public const int REWARD_MAX_COUNT = 3;

	public DefRewardDaily(IEnumerable<IData> datas) : base(datas)
	{
	}

	/// <summary>
	/// Every record is kept; SetRewards must run here because nothing else in this class fills the
	/// reward lists.
	/// </summary>
	protected override bool CanAddData(Data data)
	{
		data.SetRewards();
		return true;
	}

	[System.Serializable]
	public class Data : RewardData, Table.IData
	{
		/// <summary>
		/// Passes true to the RewardData base, and the nested unique set is created with the same
		/// flag.
		/// </summary>
		public Data() : base(true)
		{
		}

		[SerializeField] private int _index;
		public int Index
		{
			get { return _index; }
			private set { _index = value; }
		}

		[SerializeField] private string _nameId;
		public string NameID
		{
			get { return _nameId; }
			private set { _nameId = value; }
		}

		[SerializeField] private string _explainId;
		public string ExplainID
		{
			get { return _explainId; }
			private set { _explainId = value; }
		}

		[SerializeField] private int _portrait;
		public int Portrait
		{
			get { return _portrait; }
			private set { _portrait = value; }
		}

		[SerializeField]
		private int _enterCountIdx;
		public int EnterCountIDX
		{
			get { return _enterCountIdx; }
			private set { _enterCountIdx = value; }
		}

		/// <summary>
		/// The REQ_ fields are stored as loaded; no check against them happens in this class.
		/// </summary>
		[SerializeField]
		private short _reqLevel;
		public short REQ_LEVEL
		{
			get { return _reqLevel; }
			private set { _reqLevel = value; }
		}

		[SerializeField]
		private int _reqClearDungeon;
		public int REQ_CLEAR_DUNGEON
		{
			get { return _reqClearDungeon; }
			private set { _reqClearDungeon = value; }
		}

		[SerializeField]
		private int _reqClearQuest;
		public int REQ_CLEAR_QUEST
		{
			get { return _reqClearQuest; }
			private set { _reqClearQuest = value; }
		}
		
		/// <summary>
		/// Money type and amount paired with the normal reward set.
		/// </summary>
		[SerializeField]
		private MONEY_TYPE _moneyTypeNormal;
		public MONEY_TYPE NORMAL_REQ_MONEY_TYPE
		{
			get { return _moneyTypeNormal; }
			private set { _moneyTypeNormal = value; }
		}

		[SerializeField]
		private long _moneyValueNormal;
		public long NORMAL_REQ_MONEY_VALUE
		{
			get { return _moneyValueNormal; }
			private set { _moneyValueNormal = value; }
		}

		/// <summary>
		/// Normal slots 1 to 3, each a type, id and count, are passed to the inherited SetRewards.
		/// </summary>
		[SerializeField]
		private REWARD_TYPE _rewardTypeNormal1;
		public REWARD_TYPE REWARD_TYPE_NORMAL_1 
		{
			get { return _rewardTypeNormal1; }
			private set { _rewardTypeNormal1 = value; }
		}

		[SerializeField]
		private int _rewardIdNormal1;
		public int REWARD_ID_NORMAL_1 
		{
			get { return _rewardIdNormal1; }
			private set { _rewardIdNormal1 = value; }
		}

		[SerializeField]
		private double _rewardCountNormal1;
		public double REWARD_COUNT_NORMAL_1 
		{
			get { return _rewardCountNormal1; }
			private set { _rewardCountNormal1 = value; }
		}

		[SerializeField]
		private REWARD_TYPE _rewardTypeNormal2;
		public REWARD_TYPE REWARD_TYPE_NORMAL_2 
		{
			get { return _rewardTypeNormal2; }
			private set { _rewardTypeNormal2 = value; }
		}

		[SerializeField]
		private int _rewardIdNormal2;
		public int REWARD_ID_NORMAL_2 
		{
			get { return _rewardIdNormal2; }
			private set { _rewardIdNormal2 = value; }
		}

		[SerializeField]
		private double _rewardCountNormal2;
		public double REWARD_COUNT_NORMAL_2 
		{
			get { return _rewardCountNormal2; }
			private set { _rewardCountNormal2 = value; }
		}

		[SerializeField]
		private REWARD_TYPE _rewardTypeNormal3;
		public REWARD_TYPE REWARD_TYPE_NORMAL_3 
		{
			get { return _rewardTypeNormal3; }
			private set { _rewardTypeNormal3 = value; }
		}

		[SerializeField]
		private int _rewardIdNormal3;
		public int REWARD_ID_NORMAL_3 
		{
			get { return _rewardIdNormal3; }
			private set { _rewardIdNormal3 = value; }
		}

		[SerializeField]
		private double _rewardCountNormal3;
		public double REWARD_COUNT_NORMAL_3 
		{
			get { return _rewardCountNormal3; }
			private set { _rewardCountNormal3 = value; }
		}

		/// <summary>
		/// Money type and amount paired with the unique reward set.
		/// </summary>
		[SerializeField]
		private MONEY_TYPE _moneyTypeUnique;
		public MONEY_TYPE UNIQUE_REQ_MONEY_TYPE
		{
			get { return _moneyTypeUnique; }
			private set { _moneyTypeUnique = value; }
		}

		[SerializeField]
		private long _moneyValueUnique;
		public long UNIQUE_REQ_MONEY_VALUE
		{
			get { return _moneyValueUnique; }
			private set { _moneyValueUnique = value; }
		}

		/// <summary>
		/// Unique slots 1 to 3 go to _rewardUniqData instead of the inherited reward lists.
		/// </summary>
		[SerializeField]
		private REWARD_TYPE _rewardTypeUnique1;
		public REWARD_TYPE REWARD_TYPE_UNIQUE_1 
		{
			get { return _rewardTypeUnique1; }
			private set { _rewardTypeUnique1 = value; }
		}

		[SerializeField]
		private int _rewardIdUnique1;
		public int REWARD_ID_UNIQUE_1 
		{
			get { return _rewardIdUnique1; }
			private set { _rewardIdUnique1 = value; }
		}

		[SerializeField]
		private double _rewardCountUnique1;
		public double REWARD_COUNT_UNIQUE_1 
		{
			get { return _rewardCountUnique1; }
			private set { _rewardCountUnique1 = value; }
		}

		[SerializeField]
		private REWARD_TYPE _rewardTypeUnique2;
		public REWARD_TYPE REWARD_TYPE_UNIQUE_2 
		{
			get { return _rewardTypeUnique2; }
			private set { _rewardTypeUnique2 = value; }
		}

		[SerializeField]
		private int _rewardIdUnique2;
		public int REWARD_ID_UNIQUE_2 
		{
			get { return _rewardIdUnique2; }
			private set { _rewardIdUnique2 = value; }
		}

		[SerializeField]
		private double _rewardCountUnique2;
		public double REWARD_COUNT_UNIQUE_2
		{
			get { return _rewardCountUnique2; }
			private set { _rewardCountUnique2 = value; }
		}

		[SerializeField]
		private REWARD_TYPE _rewardTypeUnique3;
		public REWARD_TYPE REWARD_TYPE_UNIQUE_3 
		{
			get { return _rewardTypeUnique3; }
			private set { _rewardTypeUnique3 = value; }
		}

		[SerializeField]
		private int _rewardIdUnique3;
		public int REWARD_ID_UNIQUE_3 
		{
			get { return _rewardIdUnique3; }
			private set { _rewardIdUnique3 = value; }
		}

		[SerializeField]
		private double _rewardCountUnique3;
		public double REWARD_COUNT_UNIQUE_3 
		{
			get { return _rewardCountUnique3; }
			private set { _rewardCountUnique3 = value; }
		}

		// 일일 출석에서 사용하지 않는다.
		private readonly RewardData _rewardUniqData = new RewardData(true);
		/// <summary>
		/// Read from _rewardUniqData, so it is filled only after SetRewards has run.
		/// </summary>
		public IList<Reward> RewardsUnique
		{
			get { return _rewardUniqData.Rewards; }
		}

		public IList<RewardInfo_> RewardInfosUnique
		{
			get { return _rewardUniqData.RewardInfos; }
		}

		/// <summary>
		/// Forwards to the nested RewardData, keeping the unique set out of the inherited lists.
		/// </summary>
		private void SetUniqueRewards(params Reward[] rewards)
		{
			_rewardUniqData.SetRewards(rewards);
		}

		/// <summary>
		/// This overload takes no arguments; the call inside resolves to the inherited SetRewards
		/// with three rewards. The order of the normal and unique calls does not matter, as they
		/// write to separate objects.
		/// </summary>
		public void SetRewards()
		{
			// 보상 추가
			SetRewards(new Reward(REWARD_TYPE_NORMAL_1, REWARD_ID_NORMAL_1, REWARD_COUNT_NORMAL_1),
				new Reward(REWARD_TYPE_NORMAL_2, REWARD_ID_NORMAL_2, REWARD_COUNT_NORMAL_2),
				new Reward(REWARD_TYPE_NORMAL_3, REWARD_ID_NORMAL_3, REWARD_COUNT_NORMAL_3));
			// The unique set follows the same three-slot pattern as the normal set, so a change to
			// slot handling must be made in both calls.
			SetUniqueRewards(new Reward(REWARD_TYPE_UNIQUE_1, REWARD_ID_UNIQUE_1, REWARD_COUNT_UNIQUE_1),
				new Reward(REWARD_TYPE_UNIQUE_2, REWARD_ID_UNIQUE_2, REWARD_COUNT_UNIQUE_2),
				new Reward(REWARD_TYPE_UNIQUE_3, REWARD_ID_UNIQUE_3, REWARD_COUNT_UNIQUE_3));
		}
	}
}
