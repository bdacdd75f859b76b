using System;
using Protocol;
using UniRx;
using UnityEngine;

// Puts an actor on the vehicle of its ride exterior and takes it off again; sitting on a chair is told the same way.
public class Rider : IRider
{
    private readonly IUnit _unit;
    private readonly VehicleActor.Factory _vehicleActorFactory;
    private readonly IUnityModel _unityModel;
    private readonly RiderModel _riderModel;
    private readonly DefItem.Ride _defRide;
    private readonly IClassModelTable _classModelTable;
    private readonly IDisposable _exteriorSubscription;
    private VehicleActor _vehicle;

    public Rider(IUnit unit, VehicleActor.Factory vehicleActorFactory, IUnityModel unityModel, IRiderModel riderModel, IClassModelTable classModelTable,
        Model.SystemMessageService systemMessageService, IActorResources actorResources, DefItem.Ride defRide, DefItem.Chair defChair)
    {
        _unit = unit;
        _vehicleActorFactory = vehicleActorFactory;
        _unityModel = unityModel;
        _riderModel = (RiderModel)riderModel;
        _defRide = defRide;
        _classModelTable = classModelTable;
        // The server's change of the ride exterior mounts or dismounts the actor, until the actor ends.
        _exteriorSubscription = unit.ExteriorStateModel.WhenExteriorModified.Where(type => type == EXTERIOR_TYPE.RIDE).Subscribe(_ =>
        {
            if (unit.ExteriorStateModel.TryGetValue(EXTERIOR_TYPE.RIDE, out var state) && state.IsActivate()) StartRide();
            else EndRide();
        });
    }

    public bool IsRide => _riderModel.IsRide;
    public bool IsSitDown => _riderModel.IsSitDown;
    public long VehicleQuid => _vehicle?.ActorUnit?.Quid ?? 0;

    public void StartRide()
    {
        if (_unit.ExteriorStateModel.TryGetValue(EXTERIOR_TYPE.RIDE, out var state) && state.IsActivate())
            StartRideFromExteriorNo(state._iExteriorNo);
    }

    // The vehicle is a monster unit of the ride's class, spawned where the rider stands and carrying it in its saddle;
    // the rider flies while its ride's class does, and its model, seated, is announced as changed.
    public void StartRideFromExteriorNo(int rideExteriorNo)
    {
        if (IsRide || _unityModel.MoveableModel == null || !_defRide.TryGetValue(rideExteriorNo, out var data)) return;
        var position = _unityModel.MoveableModel.Position;
        // The vehicle has no quid of its own from the server, so it takes the rider's, negated.
        _vehicle = _vehicleActorFactory.Create(new Unit_Monster { Quid = -_unit.Quid, ClassNo = data.ClassID, CurrMapPos = position, DestMapPos = position });
        _vehicle.ObserveLoaded().Subscribe(_ =>
        {
            if (_vehicle == null || !_vehicle.TryGetSaddle(out var saddle)) return;
            _unityModel.GameObject.transform.parent = saddle;
            _unityModel.GameObject.transform.localPosition = Vector3.zero;
            _unityModel.WillChange();
            _unityModel.DidChange();
        });
        _unityModel.MoveableModel.IsFly = _classModelTable.TryGetClassData(data.ClassID, out var classData) && classData is DefClassTable.Ride.Data ride && ride.IsFly;
        _vehicle.Initialize(position, _unityModel.MoveableModel.DestRotationY);
        _riderModel.StartRide(_vehicle);
    }

    public void EndRide()
    {
        if (_vehicle == null) return;
        var vehicle = _vehicle;
        _vehicle = null;
        if (_unityModel.GameObject != null) _unityModel.GameObject.transform.parent = null;
        if (_unityModel.MoveableModel != null) _unityModel.MoveableModel.IsFly = false;
        vehicle.GetOff(null);
        _riderModel.EndRide();
    }

    public void StartSitDown() => _riderModel.SetSitDown(true);
    public void EndSitDown() => _riderModel.SetSitDown(false);
    public void RiderTerminate()
    {
        _exteriorSubscription.Dispose();
        EndRide();
    }

    public IObservable<VehicleActor> WhenStartRide() => _riderModel.WhenStartRide();
    public IObservable<Unit> WhenEndRide() => _riderModel.WhenEndRide();
}
