/*
 * Vehicle actor that hands saddle lookup, mounting and dismounting to an injected IVehicle. GetOff
 * always passes the fixed TerminateTime of 2.0.
 */
using Zenject;
using Protocol;
using UnityEngine;

public class VehicleActor : Actor
{
    private const float TerminateTime = 2.0f;
    private readonly IVehicle _vehicle;

    public VehicleActor(
        DiContainer container,
        IUnit unit,
        IUnityModel uModel,
        InputModel inputModel,
        ActorInitializer actorInitializer,
        SoundPlayer soundPlayer,
        ActorModel actorModel,
        IVehicle vehicle,
        ModelDataSetter modelDataSetter
    ) : base(
        container,
        unit,
        uModel,
        inputModel,
        actorInitializer,
        soundPlayer,
        actorModel,
        modelDataSetter
    )
    {
        _vehicle = vehicle;
    }

    /// <summary>
    /// The result and the out saddle come straight from the vehicle, so callers should use saddle
    /// only when this returns true.
    /// </summary>
    public bool TryGetSaddle(out Transform saddle)
    {
       return _vehicle.TryGetSaddle(out saddle);
    }

    public void GetOn(Transform parent)
    {
        _vehicle.GetOn(parent);
    }

    public void GetOff(Transform parent)
    {
        _vehicle.GetOff(parent, TerminateTime);
    }
    
    /// <summary>
    /// Zenject factory type that creates a VehicleActor from a Unit_Monster parameter.
    /// </summary>
    public class Factory : Factory<Unit_Monster, VehicleActor>
    {
    }
}
