using Model;
using Protocol;

// Tells whether an attendance entry is claimed (the server counts each claim under the entry's
// index) and whether its condition (a history counter reaching a value) is met.
public class AttendanceUtilityModel
{
    private readonly History _history;
    private readonly EnterCountModel _enterCountModel;

    public AttendanceUtilityModel(History history, EnterCountModel enterCountModel)
    {
        _history = history;
        _enterCountModel = enterCountModel;
    }

    public void GetCondition(DefAttendance.REWARD_CATEGORY category, int index, int conditionId, int conditionValue,
        out bool isComplete, out bool isGetAble)
    {
        isComplete = _enterCountModel.GetEnterCount(index) > 0;
        isGetAble = _history.Get((HISTORY_TYPE) conditionId, out var value) && value >= conditionValue;
    }
}
