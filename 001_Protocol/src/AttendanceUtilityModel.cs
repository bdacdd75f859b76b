using System.Linq;
using Model;
using Protocol;

// Tells whether an attendance entry is claimed (the server counts each claim under the entry's
// index) and whether its condition is met: a history counter reaching a value, or for the new
// comer event's completion entry, as many of the event's missions claimed.
public class AttendanceUtilityModel
{
    private readonly History _history;
    private readonly EnterCountModel _enterCountModel;
    private readonly DefAttendance _defAttendance;

    public AttendanceUtilityModel(History history, EnterCountModel enterCountModel, DefAttendance defAttendance)
    {
        _history = history;
        _enterCountModel = enterCountModel;
        _defAttendance = defAttendance;
    }

    public void GetCondition(DefAttendance.REWARD_CATEGORY category, int index, int conditionId, int conditionValue,
        out bool isComplete, out bool isGetAble)
    {
        isComplete = _enterCountModel.GetEnterCount(index) > 0;
        isGetAble = category == DefAttendance.REWARD_CATEGORY.ACC_NEW_COMER_EVENT_COMPLETE
            ? _defAttendance.Values.Count(e => e.Reward_Category == DefAttendance.REWARD_CATEGORY.ACC_NEW_COMER_EVENT
                && _enterCountModel.GetEnterCount(e.Index) > 0) >= conditionValue
            : _history.Get((HISTORY_TYPE) conditionId, out var value) && value >= conditionValue;
    }
}
