/*
 * Keeps one state per exterior type, announces each change by type, and derives the stance from
 * which states are active.
 */
using System;
using System.Collections.Generic;
using Protocol;
using UniRx;

// The exteriors a unit has on (ride, transform, chair...) and the stance they put it in.
public class ExteriorStateModel
{
    private readonly Dictionary<EXTERIOR_TYPE, ExteriorState_> _states = new Dictionary<EXTERIOR_TYPE, ExteriorState_>(new ExteriorTypeEqualityComparer());
    private readonly ReactiveCommand<EXTERIOR_TYPE> _whenExteriorModified = new ReactiveCommand<EXTERIOR_TYPE>();

    public IObservable<EXTERIOR_TYPE> WhenExteriorModified => _whenExteriorModified;

    /// <summary>
    /// Ride wins over transform, and transform over chair: with ride and chair both active, the
    /// stance is RIDE.
    /// </summary>
    public STANCE_TYPE StanceType =>
        IsActive(EXTERIOR_TYPE.RIDE) ? STANCE_TYPE.RIDE
        : IsActive(EXTERIOR_TYPE.TRANSFORM) ? STANCE_TYPE.TRANSFORM
        : IsActive(EXTERIOR_TYPE.CHAIR) ? STANCE_TYPE.SITDOWN
        : STANCE_TYPE.NONE;

    public bool TryGetValue(EXTERIOR_TYPE type, out ExteriorState_ state) => _states.TryGetValue(type, out state);

    public void Set(EXTERIOR_TYPE type, ExteriorState_ state)
    {
        _states[type] = state;
        // Every Set notifies, even when the same state is stored again.
        _whenExteriorModified.Execute(type);
    }

    private bool IsActive(EXTERIOR_TYPE type) => _states.TryGetValue(type, out var state) && state.IsActivate();
}
