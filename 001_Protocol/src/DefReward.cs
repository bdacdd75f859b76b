/*
 * Gathers the attendance, charge event and daily reward records into one dictionary keyed by each
 * record's table key, so TryGetRewardValue can find any of them by key alone.
 */
using System.Linq;
using UnityEngine;

public class DefReward
{
	private readonly System.Collections.Generic.Dictionary<int, IRewardData> _rewardDatas =
		new System.Collections.Generic.Dictionary<int, IRewardData>();

	public DefReward(DefAttendance attendance, DefChargeEvent chargeEvent, DefRewardDaily rewardDaily)
	{
		MergeTable(attendance.ToDictionary(e => e.Key, e => (IRewardData) e.Value));
		MergeTable(chargeEvent.ToDictionary(e => e.Key, e => (IRewardData) e.Value));
		MergeTable(rewardDaily.ToDictionary(e => e.Key, e => (IRewardData) e.Value));
	}

	/// <summary>
	/// An exception from AddRange is logged and swallowed, so construction still goes on to the
	/// next table.
	/// </summary>
	private void MergeTable(System.Collections.Generic.Dictionary<int, IRewardData> toDictionary)
	{
		try
		{
			_rewardDatas.AddRange(toDictionary);
		}
		catch (System.Exception e)
		{
			DebugAtUnity.LogException(e);
		}
	}

	public bool TryGetRewardValue(int key, out IRewardData rewardData)
	{
		return _rewardDatas.TryGetValue(key, out rewardData);
	}

}
