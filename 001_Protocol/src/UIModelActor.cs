/*
 * Actor for a UI model that also implements IRider by forwarding each rider member unchanged to
 * the injected IRider, so ride and sit-down state live in that object.
 */
using System;
using UniRx;
using Zenject;

public class UIModelActor : Actor, IRider
{
    private readonly IRider _rider;

    public UIModelActor(DiContainer container, IUnit unit, IUnityModel uModel, InputModel inputModel,
        ActorInitializer actorInitializer,SoundPlayer soundPlayer, ActorModel actorModel, ModelDataSetter modelDataSetter, IRider rider)
        : base(container, unit, uModel, inputModel, actorInitializer, soundPlayer, actorModel, modelDataSetter)
    {
        _rider = rider;
    }

    #region IRider
    public bool IsRide
    {
        get { return _rider.IsRide; }
    }

    public bool IsSitDown
    {
        get { return _rider.IsSitDown; }
    }

    public void StartRide()
    {
        _rider.StartRide();
    }

    public void StartRideFromExteriorNo(int rideExteriorNo)
    {
        _rider.StartRideFromExteriorNo(rideExteriorNo);
    }

    public void EndRide()
    {
        _rider.EndRide();
    }

    public void StartSitDown()
    {
        _rider.StartSitDown();
    }

    public void EndSitDown()
    {
        _rider.EndSitDown();
    }

    public long VehicleQuid
    {
        get { return _rider.VehicleQuid; }
    }

    /// <summary>
    /// Callers get the injected rider's own stream, so they see the same events as anyone
    /// subscribed to that rider directly.
    /// </summary>
    public IObservable<VehicleActor> WhenStartRide()
    {
        return _rider.WhenStartRide();
    }

    public IObservable<Unit> WhenEndRide()
    {
        return _rider.WhenEndRide();
    }

    /// <summary>
    /// Runs the base actor termination first, then ends any ride and sit-down, and only then
    /// terminates the rider itself.
    /// </summary>
    public override void Terminate(float terminateTime = 1)
    {
        base.Terminate(terminateTime);

        EndRide();
        EndSitDown();
        RiderTerminate();
    }

    public void RiderTerminate()
    {
        _rider.RiderTerminate();
    }

    #endregion
}
