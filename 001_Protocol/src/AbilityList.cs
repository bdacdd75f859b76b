/*
 * Keeps a unit's ability values in a dictionary and publishes their changes both as a C# event and
 * as UniRx streams. Set stores the value, but raises AbilityChanged only when the value differs
 * from the previous one, and an absent ability counts as 0. The observables wrap that event, so a
 * subscriber sees only the changes made after it subscribes.
 */
using System;
using System.Collections.Generic;
using Protocol;
using UniRx;

// A unit's ability values. Each change raises AbilityChanged with the old and new value.
public class AbilityList
{
    private readonly Dictionary<ABIL_TYPE, double> _abils = new Dictionary<ABIL_TYPE, double>(new AbilTypeEqualityComparer());

    public event EventHandler<AbilityChangedEventArgs> AbilityChanged;

    /// <summary>
    /// Each subscription adds its own handler to AbilityChanged and removes it again when disposed.
    /// </summary>
    public IObservable<AbilityChangedEventArgs> WhenChangedAbility() => Observable.FromEvent<EventHandler<AbilityChangedEventArgs>, AbilityChangedEventArgs>(
        h => (s, e) => h(e), h => AbilityChanged += h, h => AbilityChanged -= h);

    /// <summary>
    /// Emits the list itself rather than the value, so a subscriber rereads the value with Get.
    /// </summary>
    public IObservable<AbilityList> WhenChangedAbility(ABIL_TYPE type) => WhenChangedAbility().Where(e => e.AbilityId == type).Select(_ => this);

    /// <summary>
    /// An ability that was never set reads as 0. So Set(type, 0) on an absent ability stores the 0
    /// but raises nothing.
    /// </summary>
    public double Get(ABIL_TYPE type) => _abils.TryGetValue(type, out var value) ? value : 0;

    public void Set(ABIL_TYPE type, double value, UNIT_TRAN_TYPE cause = UNIT_TRAN_TYPE.NONE, UNIT_TRAN_RESULT result = UNIT_TRAN_RESULT.NONE)
    {
        var prev = Get(type);
        _abils[type] = value;
        if (prev != value)
            AbilityChanged?.Invoke(this, new AbilityChangedEventArgs(type, prev, value, cause, result));
    }

    // Rates are fractions and show as percentages (0.125 gives "12.5%"); other values show as whole numbers.
    public static string GetAbilValue(ABIL_TYPE type, float value)
    {
        switch (type)
        {
            case ABIL_TYPE.MAX_HP_RATE:
            case ABIL_TYPE.ATK_PHY_RATE:
            case ABIL_TYPE.DEF_PHY_RATE:
            case ABIL_TYPE.CRI_RATE:
            case ABIL_TYPE.CRI_RESI:
            case ABIL_TYPE.PENT_RATE:
                return string.Format("{0:0.#}%", value * 100f);
        }
        // For any other type, the value is rounded and grouped: 1234.6 gives "1,235".
        return string.Format("{0:#,0}", value);
    }
}
