/*
 * Extends Actor by passing three extra capabilities to injected helpers: hanging and knock-down,
 * path navigation, and riding or sitting. Beyond those helpers and an AutoAttackModel it adds no
 * state. Its one override, Terminate, also shuts down riding.
 */
using System;
using Protocol;
using UniRx;
using UnityEngine;
using Table;

public class MainActor : Actor, ITakeHangable, INavigationMovable, IRider
{
    #region bass
    private readonly AutoAttackModel _autoAttackModel;
    private readonly ITakeHangable _takeHangable;
    private readonly INavigationMovable _navigationMovable;
    private readonly IRider    _rider;
    #endregion
    
    /// <summary>
    /// Every argument up to modelDataSetter goes to Actor; the hang, navigation and rider helpers
    /// and the auto-attack model are kept here.
    /// </summary>
    public MainActor(Zenject.DiContainer container, IUnit unit, IUnityModel uModel, InputModel inputModel, ActorInitializer actorInitializer, SoundPlayer soundPlayer, ActorModel actorModel, ITakeHangable takeHangable, INavigationMovable navigationMovable, IRider rider, ModelDataSetter modelDataSetter, AutoAttackModel autoAttackModel)
        : base(container, unit, uModel, inputModel, actorInitializer, soundPlayer, actorModel, modelDataSetter)
    {
        _takeHangable = takeHangable;
        _navigationMovable = navigationMovable;
        _rider = rider;
        _autoAttackModel = autoAttackModel;
    }

    public AutoAttackModel AutoAttackModel => _autoAttackModel;

    /// <summary>
    /// Passes straight through to the hang helper without adding any checks.
    /// </summary>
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
        _takeHangable.AllActorKnockDwon(actorPos, speed, distance, autoHeight);
    }
    
    /// <summary>
    /// These are the navigation helper's own reactive properties, so subscribers follow that
    /// helper's updates directly.
    /// </summary>
    public IReadOnlyReactiveProperty<bool> IsPixelNavMode => _navigationMovable.IsPixelNavMode;

    public IReadOnlyReactiveProperty<Vector3[]> Points => _navigationMovable.Points;

    public IReadOnlyReactiveProperty<int> CurrentIndex => _navigationMovable.CurrentIndex;

    public IReadOnlyReactiveProperty<int> NextIndex => _navigationMovable.NextIndex;

    public void SetPoints(Vector3[] points, bool isFly)
    {
        _navigationMovable.SetPoints(points, isFly);
    }

    public void Touched(Vector2 touchPosition)
    {
        _navigationMovable.Touched(touchPosition);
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

    public IObservable<VehicleActor> WhenStartRide()
    {
        return _rider.WhenStartRide();
    }

    public IObservable<Unit> WhenEndRide()
    {
        return _rider.WhenEndRide();
    }

    /// <summary>
    /// The base call comes first, so ActorModel raises its will-terminate signal at once. With the
    /// default 1.0, the final teardown waits a second, so riding and sitting end before it. With
    /// terminateTime 0, Actor's own teardown has already run by the time EndRide is called.
    /// </summary>
    public override void Terminate(float terminateTime = 1.0f)
    {
        base.Terminate(terminateTime);
        EndRide();
        EndSitDown();
        RiderTerminate();
    }

    /// <summary>
    /// Being public, this lets the rider helper be shut down without terminating the actor.
    /// </summary>
    public void RiderTerminate()
    {
        _rider.RiderTerminate();
    }
}
