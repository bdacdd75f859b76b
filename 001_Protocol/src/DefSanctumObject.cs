/*
 * Holds sanctum object definitions, each carrying building requirements, a time value, an
 * available count and up to two rewards. Each row inherits from RewardData. When a row reaches
 * CanAddData, SetRewards turns its two flat reward column groups into RewardData.Reward objects,
 * and then the row is accepted.
 */
using Table;
using System.Collections.Generic;
using UnityEngine;

public class DefSanctumObject : Table.DictionaryTable<DefSanctumObject.Data>
{
	[System.Serializable]
	public class Data : RewardData, Table.IData
	{
		public int Index { get { return _index; } private set { _index = value; } }
		public string NameId { get { return _nameId; } private set { _nameId = value; } }
		public string ExplainId { get { return _explainId; } private set { _explainId = value; } }
		public int Portrait { get { return _portrait; } private set { _portrait = value; } }
		public Protocol.SANCTUM_CATEGORY Contents { get { return _contents; } private set { _contents = value; } }
		public Protocol.SANCTUM_BUILDING_TYPE Req_Sanctum_Building_Type { get { return _reqSanctumBuildingType; } private set { _reqSanctumBuildingType = value; } }
		public int Req_Building_Lv { get { return _reqBuildingLv; } private set { _reqBuildingLv = value; } }
		public Protocol.SANCTUM_BUILDING_TYPE Plant_Target_Sanctum_Building_Type { get { return _plantTargetSanctumBuildingType; } private set { _plantTargetSanctumBuildingType = value; } }
		public int Time_Required { get { return _timeRequired; } private set { _timeRequired = value; } }
		public int Available_Count { get { return _availableCount; } private set { _availableCount = value; } }
		/// <summary>
		/// Reward slot columns 1 and 2 are read in this file only by SetRewards, which packs them
		/// into Reward objects.
		/// </summary>
		public Protocol.REWARD_TYPE Reward_Type_1 { get { return _rewardType1; } private set { _rewardType1 = value; } }
		public int Reward_Id_1 { get { return _rewardId1; } private set { _rewardId1 = value; } }
		public int Reward_Count_1 { get { return _rewardCount1; } private set { _rewardCount1 = value; } }
		public Protocol.REWARD_TYPE Reward_Type_2 { get { return _rewardType2; } private set { _rewardType2 = value; } }
		public int Reward_Id_2 { get { return _rewardId2; } private set { _rewardId2 = value; } }
		public int Reward_Count_2 { get { return _rewardCount2; } private set { _rewardCount2 = value; } }

		[SerializeField]
		private int _index;

		[SerializeField]
		private string _nameId;

		[SerializeField]
		private string _explainId;

		[SerializeField]
		private int _portrait;

		[SerializeField]
		private Protocol.SANCTUM_CATEGORY _contents;

		[SerializeField]
		private Protocol.SANCTUM_BUILDING_TYPE _reqSanctumBuildingType;

		[SerializeField]
		private int _reqBuildingLv;

		[SerializeField]
		private Protocol.SANCTUM_BUILDING_TYPE _plantTargetSanctumBuildingType;

		[SerializeField]
		private int _timeRequired;

		[SerializeField]
		private int _availableCount;

		[SerializeField]
		private Protocol.REWARD_TYPE _rewardType1;

		[SerializeField]
		private int _rewardId1;

		[SerializeField]
		private int _rewardCount1;

		[SerializeField]
		private Protocol.REWARD_TYPE _rewardType2;

		[SerializeField]
		private int _rewardId2;

		[SerializeField]
		private int _rewardCount2;

		public Data() : base(true)
		{
		}

		/// <summary>
		/// Packs reward columns 1 and 2, each a type, id and count, into Reward objects in that
		/// order and hands both to the inherited SetRewards. Both are passed even when a slot's
		/// columns hold default values.
		/// </summary>
		public void SetRewards()
		{
			this.SetRewards(new RewardData.Reward(Reward_Type_1, Reward_Id_1, Reward_Count_1),
							new RewardData.Reward(Reward_Type_2, Reward_Id_2, Reward_Count_2));
		}
	}

	public DefSanctumObject(IEnumerable<IData> datas) : base(datas)
	{
	}

	/// <summary>
	/// Completes the row's rewards and always returns true, so this override never rejects a row.
	/// </summary>
	protected override bool CanAddData(Data data)
	{
		data.SetRewards();

		return true;
	}
}
