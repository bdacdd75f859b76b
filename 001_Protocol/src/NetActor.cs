/*
 * Network-side actor that adds hanging-related and riding behaviour to the Actor base by
 * forwarding calls to injected ITakeHangable and IRider objects. Riding state and the vehicle id
 * are read from the rider on each access and not cached here. Terminate extends the base shutdown
 * with rider cleanup after the base teardown has run.
 */
using System;
using Protocol;
using UniRx;
using UnityEngine;
using Zenject;

public class NetActor : Actor, ITakeHangable, IRider
{
    private readonly ITakeHangable _takeHangable;
    private readonly IRider _rider;

    public NetActor(DiContainer container, IUnit unit, IUnityModel uModel, InputModel inputModel, ActorInitializer actorInitializer, SoundPlayer soundPlayer, ActorModel actorModel, ITakeHangable takeHangable, IRider rider, ModelDataSetter modelDataSetter)
        : base(container, unit, uModel, inputModel, actorInitializer, soundPlayer, actorModel, modelDataSetter)
    {
        _takeHangable = takeHangable;
        _rider = rider;
    }

    public void TakeHang(DIE_REACTOIN_TYPE dieReactionType, long hangQuid, IHangable dieActor)
    {
        _takeHangable.TakeHang(dieReactionType, hangQuid, dieActor);
    }

    public void TakeUnhang(HangIndex index)
    {
        _takeHangable.TakeUnhang(index);
    }

    public void AllActorKnockDwon(Vector3 actorPos, float speed, float distance, bool autoHeight)
    {
        // Passes the knock-down data unchanged to the take-hangable object, which decides which
        // actors it reaches.
        _takeHangable.AllActorKnockDwon(actorPos, speed, distance, autoHeight);
    }

    public IObservable<VehicleActor> WhenStartRide()
    {
        return _rider.WhenStartRide();
    }

    public IObservable<Unit> WhenEndRide()
    {
        return _rider.WhenEndRide();
    }

    public bool IsRide => _rider.IsRide;

    public bool IsSitDown => _rider.IsSitDown;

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

    public long VehicleQuid => _rider.VehicleQuid;

    /// <summary>
    /// Base termination runs first with the given terminateTime, which defaults to 1. The ride is
    /// then ended, sit-down ended, and the rider terminated, in that order.
    /// </summary>
    public override void Terminate(float terminateTime = 1f)
    {
        base.Terminate(terminateTime);

        this.EndRide();
        this.EndSitDown();
        this.RiderTerminate();
    }

    public void RiderTerminate()
    {
        this._rider.RiderTerminate();
    }
}
