using System.Collections.Generic;
using UniRx;

/// <summary>
/// State for the newcomer event's final reward, which its controller fills from the completion
/// entry: its rewards, and whether it can be claimed now.
/// </summary>
public class EventNewComerFinalRewardViewModel : ViewModel
{
    public List<RewardData.Reward> Rewards { get; } = new List<RewardData.Reward>();
    public ReactiveProperty<bool> IsGetAble { get; } = new ReactiveProperty<bool>();
    public ReactiveCommand OnClickButtonGet { get; } = new ReactiveCommand();
    public ReactiveCommand OnClickButtonClose { get; } = new ReactiveCommand();
}
