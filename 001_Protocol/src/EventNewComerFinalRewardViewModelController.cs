using System.Linq;
using Model;
using UniRx;

/// <summary>
/// Feeds the newcomer event's final reward from the event's completion entry. The event screen's
/// final reward button shows it; its close button, or the event screen closing, hides it. It is
/// claimed, as a mission is, while its condition is met and it is not claimed yet.
/// </summary>
public class EventNewComerFinalRewardViewModelController : ViewController<EventNewComerFinalRewardViewModel>
{
    private readonly AttendanceUtilityModel _attendanceUtilityModel;
    private readonly DefAttendance.Data _data;

    public EventNewComerFinalRewardViewModelController(EventNewComerFinalRewardViewModel model, EventNewComerViewModel newComerViewModel,
        DefAttendance defNewComer, AttendanceUtilityModel attendanceUtilityModel, IMessageDispatcher messageDispatcher,
        History history, EnterCountModel enterCountModel) : base(model)
    {
        _attendanceUtilityModel = attendanceUtilityModel;
        _data = defNewComer.Values.FirstOrDefault(e => e.Reward_Category == DefAttendance.REWARD_CATEGORY.ACC_NEW_COMER_EVENT_COMPLETE);
        if (_data == null)
            return;
        Model.Rewards.AddRange(_data.Rewards);

        newComerViewModel.OnClickButtonLeftMenuFinalReward
            .Subscribe(_ => { Refresh(); Model.SetVisible(true); })
            .AddTo(GetDisposable());
        newComerViewModel.Visible.Where(e => !e.Visible).Select(_ => Unit.Default)
            .Merge(Model.OnClickButtonClose)
            .Subscribe(_ => Model.SetVisible(false))
            .AddTo(GetDisposable());
        history.WhenPropertyChanged.Select(_ => Unit.Default)
            .Merge(enterCountModel.EnterCountDic.Merge3Observe(_ => true).Select(_ => Unit.Default))
            .Subscribe(_ => Refresh())
            .AddTo(GetDisposable());

        Model.OnClickButtonGet.Where(_ => Model.IsGetAble.Value).Subscribe(_ =>
        {
            var rewardProcessType = Protocol.REWARD_PROCESS_TYPE.RP_ATTENDANCE;
            var reserved = _data.Index;
            var argSilence = true;
            messageDispatcher.SendMessage(0, Protocol.STREAM_TYPE.REQ_REWARD_PROCESS, ref rewardProcessType, ref reserved, ref argSilence, false);
        }).AddTo(GetDisposable());
    }

    private void Refresh()
    {
        _attendanceUtilityModel.GetCondition(_data.Reward_Category, _data.Index, _data.Condition_Id, _data.Condition_Value,
            out var isComplete, out var isGetAble);
        Model.IsGetAble.Value = !isComplete && isGetAble;
    }
}
