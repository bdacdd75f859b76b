/*
 * Observable ride start with its VehicleActor, ride end, and sit-down changes.
 */
using System;
using UniRx;

public interface IRiderModel
{
    IObservable<VehicleActor> WhenStartRide();
    IObservable<Unit> WhenEndRide();
    IObservable<bool> WhenSitDown();
}
