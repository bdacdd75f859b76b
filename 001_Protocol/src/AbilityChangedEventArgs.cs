/*
 * Carries one ability change for AbilityList.AbilityChanged: which ability, its old and new value,
 * and the cause and result of the transition. All of these are set once in the constructor.
 */
using System;
using Protocol;

public class AbilityChangedEventArgs : EventArgs
{
    private readonly double _prevValue;
    private readonly double _newValue;

    public AbilityChangedEventArgs(ABIL_TYPE abilityId, double prevValue, double newValue, UNIT_TRAN_TYPE cause, UNIT_TRAN_RESULT result)
    {
        AbilityId = abilityId;
        _prevValue = prevValue;
        _newValue = newValue;
        Cause = cause;
        Result = result;
    }

    public ABIL_TYPE AbilityId { get; }
    public UNIT_TRAN_TYPE Cause { get; }
    public UNIT_TRAN_RESULT Result { get; }
    public double GetPrevValue() => _prevValue;
    public double GetNewValue() => _newValue;
}
