/*
 * A rider: ride and sit-down state and the vehicle quid, with calls to start and end each and to
 * terminate. Ride start is streamed with its VehicleActor, and ride end is streamed too.
 */
using System;
using UniRx;

public interface IRider
{
    bool IsRide { get; }
    bool IsSitDown { get; }
    long VehicleQuid { get; }
    void StartRide();
    void StartRideFromExteriorNo(int rideExteriorNo);
    void EndRide();
    void StartSitDown();
    void EndSitDown();
    void RiderTerminate();
    IObservable<VehicleActor> WhenStartRide();
    IObservable<Unit> WhenEndRide();
}
