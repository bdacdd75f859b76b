/*
 * Reward lists as Rewards and as protocol RewardInfos, with SetRewards taking any number of
 * rewards.
 */
using System.Collections.Generic;
using Protocol;

public interface IRewardData
{
    IList<RewardData.Reward> Rewards { get; }
    IList<RewardInfo_> RewardInfos { get; }
    void SetRewards(params RewardData.Reward[] rewards);
}
