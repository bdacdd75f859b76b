/*
 * Loads mileage reward thresholds, each record pairing a point value with up to three rewards.
 * CanAddData builds every record's rewards through OnLoadComplete and keeps every record, and
 * GetRewardsBetweenPoint collects the rewards of all thresholds crossed when points rise from one
 * value to another.
 */
using System.Collections.Generic;
using Protocol;
using Table;
using UnityEngine;

public class DefRewardActivityMileage : Table.DictionaryTable<DefRewardActivityMileage.Data>
{
	public DefRewardActivityMileage(IEnumerable<IData> datas) : base(datas)
	{
	}

	/// <summary>
	/// Takes thresholds in the half-open range above iStartPoint up to and including iGoalPoint, so
	/// a threshold is counted once over successive calls. Example: start 100 and goal 300 with
	/// thresholds 100, 200 and 300 collects 200 and 300. The out list is always new, and it stays
	/// empty when start is at or above goal.
	/// </summary>
	public void GetRewardsBetweenPoint(int iStartPoint, int iGoalPoint, out IList<RewardInfo_> kRewardInfos)
	{
		kRewardInfos = new List<RewardInfo_>();
			
		using (var enumerator = GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				var item = enumerator.Current;
				if (item.Value.CONDITION_VALUE > iStartPoint && item.Value.CONDITION_VALUE <= iGoalPoint)
				{
					kRewardInfos.AddRange(item.Value.RewardInfos);
				}
			}
		}
	}

	protected override bool CanAddData(Data data)
	{
		data.OnLoadComplete();
		return true;
	}
		

	[System.Serializable]
	public class Data : RewardData, Table.IData
	{
		public Data() : base(true)
		{
		}

		[SerializeField] private int _index;
		public int Index {
			get { return _index; }
			private set { _index = value; }
		}

		/// <summary>
		/// The point threshold compared against the range in GetRewardsBetweenPoint.
		/// </summary>
		[SerializeField]
		private int _value;
		public int CONDITION_VALUE
		{
			get { return _value; }
			private set { _value = value; }
		}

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
		/// Passes all three slots to the base SetRewards, which builds the RewardInfos read by
		/// GetRewardsBetweenPoint.
		/// </summary>
		public void OnLoadComplete()
		{
			// 보상 추가
			SetRewards(new Reward(REWARD_TYPE_1, REWARD_ID_1, REWARD_COUNT_1),
				new Reward(REWARD_TYPE_2, REWARD_ID_2, REWARD_COUNT_2),
				new Reward(REWARD_TYPE_3, REWARD_ID_3, REWARD_COUNT_3));

		}
	}
}
