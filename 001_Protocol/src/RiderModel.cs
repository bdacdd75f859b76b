/*
 * Holds whether one actor rides or sits. StartRide stores the vehicle and announces it. EndRide
 * clears it and announces the end only when a vehicle was set. The sit flag is a reactive
 * property, so each subscriber first gets its current value.
 */
using System;
using UniRx;

// Ride and sit state of one actor, told to the controllers that follow it.
public class RiderModel : IRiderModel
{
    private readonly ReactiveCommand<VehicleActor> _whenStartRide = new ReactiveCommand<VehicleActor>();
    private readonly ReactiveCommand _whenEndRide = new ReactiveCommand();
    private readonly ReactiveProperty<bool> _isSitDown = new ReactiveProperty<bool>();

    public VehicleActor Vehicle { get; private set; }
    public bool IsRide => Vehicle != null;
    public bool IsSitDown => _isSitDown.Value;

    public IObservable<VehicleActor> WhenStartRide() => _whenStartRide;
    public IObservable<Unit> WhenEndRide() => _whenEndRide;
    public IObservable<bool> WhenSitDown() => _isSitDown;

    /// <summary>
    /// A second call replaces the vehicle and fires again, with no end event in between.
    /// </summary>
    public void StartRide(VehicleActor vehicle)
    {
        Vehicle = vehicle;
        _whenStartRide.Execute(vehicle);
    }

    public void EndRide()
    {
        // A repeated EndRide sends no second end event.
        if (Vehicle == null) return;
        Vehicle = null;
        _whenEndRide.Execute();
    }

    public void SetSitDown(bool isSitDown) => _isSitDown.Value = isSitDown;
}
