/*
 * Loads activity reward definitions and keeps only active records. When a record is offered to the
 * table, CanAddData runs OnLoadComplete, which builds the list of detail rewards and hands the
 * three main reward slots to the RewardData base, then drops the record if IsActivate is false.
 * TryGetActivityRewardData later searches the kept records by activity type and id and returns the
 * RewardInfos that the base built from those slots.
 */
using System.Collections.Generic;
using Protocol;
using Table;
using UnityEngine;

public class DefRewardActivity : Table.DictionaryTable<DefRewardActivity.Data>
{
	public DefRewardActivity(IEnumerable<IData> datas) : base(datas)
	{
	}
		
	/// <summary>
	/// Scans every record in enumeration order and returns the RewardInfos of the first whose
	/// ACTIVITY_TYPE and ACTIVITY_ID both match; with no match it sets the list to null and returns
	/// false, so callers must check the result before using it. The cost grows with table size, as
	/// there is no index by activity.
	/// </summary>
	public bool TryGetActivityRewardData(ACTIVITY_TYPE eActivityType, int iActivityKey, out IList<RewardInfo_> kRewardInfos)
	{
		using (var enumerator = GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				var item = enumerator.Current;
				if (item.Value.ACTIVITY_TYPE == eActivityType && item.Value.ACTIVITY_ID == iActivityKey)
				{
					kRewardInfos = item.Value.RewardInfos;
					return true;
				}
			}
		}
			
		kRewardInfos = null;
		return false;
	}

	/// <summary>
	/// OnLoadComplete runs before the activity check, so inactive records are built but never
	/// stored.
	/// </summary>
	protected override bool CanAddData(Data data)
	{
		data.OnLoadComplete();
		return data.IsActivate;
	}

	[System.Serializable]
	public class Data : RewardData, Table.IData
	{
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
		public string NameId {
			get { return _nameId; }
			private set { _nameId = value; }
		}
		[SerializeField] private string _explainId;
		public string ExplainId
		{
			get { return _explainId; }
			private set { _explainId = value; }
		}
		[SerializeField] private int _portait;
		public int Portrait
		{
			get { return _portait; }
			private set { _portait = value; }
		}
		[SerializeField] private bool _isActivate;
		public bool IsActivate {
			get { return _isActivate; }
			private set { _isActivate = value; }
		}

		[SerializeField] private CONTENTS_TYPE _contentsType;
		public CONTENTS_TYPE CONTENTS_TYPE {
			get { return _contentsType; }
			private set { _contentsType = value; }
		}

		[SerializeField] private CONTENTS_TYPE _linkContents;
		public CONTENTS_TYPE LINK_CONTENTS {
			get { return _linkContents; }
			private set { _linkContents = value; }
		}

		[SerializeField] private ACTIVITY_TYPE _activateType;
		/// <summary>
		/// ACTIVITY_TYPE and ACTIVITY_ID together form the lookup key used by
		/// TryGetActivityRewardData, not Index.
		/// </summary>
		public ACTIVITY_TYPE ACTIVITY_TYPE {
			get { return _activateType; }
			private set { _activateType = value; }
		}

		[SerializeField] private int _activityId;
		public int ACTIVITY_ID {
			get { return _activityId; }
			private set { _activityId = value; }
		}

		[SerializeField] private int _totalActivityPoint;
		public int Total_Activity_Point {
			get { return _totalActivityPoint; }
			private set { _totalActivityPoint = value; }
		}

		/// <summary>
		/// Built by OnLoadComplete from the three detail slots, each entry with a count of 1; it is
		/// kept apart from the rewards given to the base.
		/// </summary>
		private readonly List<Reward> _rewardDetails = new List<Reward>();
		public List<Reward> RewardDetails
		{
			get { return _rewardDetails; }
		}
			
		/// <summary>
		/// Each detail slot is a type and id pair; a type of 0 marks the slot as unused, and its id
		/// is then ignored.
		/// </summary>
		[SerializeField]
		private REWARD_TYPE _rewardDetailType1;
		public REWARD_TYPE REWARD_DETAIL_TYPE_1
		{
			get { return _rewardDetailType1; }
			private set { _rewardDetailType1 = value; }
		}

		[SerializeField]
		private int _rewardDetailId1;
		public int REWARD_DETAIL_ID_1
		{
			get { return _rewardDetailId1; }
			private set { _rewardDetailId1 = value; }
		}

		[SerializeField]
		private REWARD_TYPE _rewardDetailType2;
		public REWARD_TYPE REWARD_DETAIL_TYPE_2
		{
			get { return _rewardDetailType2; }
			private set { _rewardDetailType2 = value; }
		}

		[SerializeField]
		private int _rewardDetailId2;
		public int REWARD_DETAIL_ID_2
		{
			get { return _rewardDetailId2; }
			private set { _rewardDetailId2 = value; }
		}

		[SerializeField]
		private REWARD_TYPE _rewardDetailType3;
		public REWARD_TYPE REWARD_DETAIL_TYPE_3
		{
			get { return _rewardDetailType3; }
			private set { _rewardDetailType3 = value; }
		}

		[SerializeField]
		private int _rewardDetailId3;
		public int REWARD_DETAIL_ID_3
		{
			get { return _rewardDetailId3; }
			private set { _rewardDetailId3 = value; }
		}
			
		/// <summary>
		/// The main reward slots carry type, id and count, and all three are passed to SetRewards
		/// whatever their values.
		/// </summary>
		[SerializeField]
		private REWARD_TYPE _rewardType1;
		public REWARD_TYPE REWARD_TYPE_1
		{
			get { return _rewardType1; }
			private set { _rewardType1 = value; }
		}

		[SerializeField]
		private int _rewardId1;
		public int REWARD_ID_1
		{
			get { return _rewardId1; }
			private set { _rewardId1 = value; }
		}

		[SerializeField]
		private double _rewardCount1;
		public double REWARD_COUNT_1
		{
			get { return _rewardCount1; }
			private set { _rewardCount1 = value; }
		}

		[SerializeField]
		private REWARD_TYPE _rewardType2;
		public REWARD_TYPE REWARD_TYPE_2
		{
			get { return _rewardType2; }
			private set { _rewardType2 = value; }
		}

		[SerializeField]
		private int _rewardId2;
		public int REWARD_ID_2
		{
			get { return _rewardId2; }
			private set { _rewardId2 = value; }
		}

		[SerializeField]
		private double _rewardCount2;
		public double REWARD_COUNT_2
		{
			get { return _rewardCount2; }
			private set { _rewardCount2 = value; }
		}

		[SerializeField]
		private REWARD_TYPE _rewardType3;
		public REWARD_TYPE REWARD_TYPE_3
		{
			get { return _rewardType3; }
			private set { _rewardType3 = value; }
		}

		[SerializeField]
		private int _rewardId3;
		public int REWARD_ID_3
		{
			get { return _rewardId3; }
			private set { _rewardId3 = value; }
		}

		[SerializeField]
		private double _rewardCount3;
		public double REWARD_COUNT_3
		{
			get { return _rewardCount3; }
			private set { _rewardCount3 = value; }
		}

		/// <summary>
		/// Clearing first makes a repeat call rebuild the details rather than append to them.
		/// Example: detail types set in slots 1 and 3 and 0 in slot 2 give two details, from slots
		/// 1 and 3, each with count 1.
		/// </summary>
		public void OnLoadComplete()
		{
			// 상세 보상 생성
			_rewardDetails.Clear();
			if(REWARD_DETAIL_TYPE_1 != 0)
				_rewardDetails.Add(new Reward(REWARD_DETAIL_TYPE_1, REWARD_DETAIL_ID_1, 1));
			if (REWARD_DETAIL_TYPE_2 != 0)
				_rewardDetails.Add(new Reward(REWARD_DETAIL_TYPE_2, REWARD_DETAIL_ID_2, 1));
			if (REWARD_DETAIL_TYPE_3 != 0)
				_rewardDetails.Add(new Reward(REWARD_DETAIL_TYPE_3, REWARD_DETAIL_ID_3, 1));
			// 보상 추가
			SetRewards(new Reward(REWARD_TYPE_1, REWARD_ID_1, REWARD_COUNT_1),
				new Reward(REWARD_TYPE_2, REWARD_ID_2, REWARD_COUNT_2),
				new Reward(REWARD_TYPE_3, REWARD_ID_3, REWARD_COUNT_3));

		}
		
	}
}
