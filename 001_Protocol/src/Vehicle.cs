/*
 * Lets a vehicle actor carry a rider, keeping the saddle transform and animator model of its
 * current GameObject, refreshed on each DidChangeGameObject. GetOn parents the vehicle under a
 * given transform at zero local pose and switches its animator to riding idle. GetOff clears
 * riding mode, detaches the vehicle, moves the "model" object under the saddle to a given parent,
 * removes the unit from actor resources and terminates the actor. Null gives a vehicle with no
 * saddle whose calls do nothing.
 */
using System;
using UniRx;
using UnityEngine;

/// <summary>
/// 탈것
/// </summary>
public class Vehicle : IVehicle, IDisposable
{
    public static IVehicle Null = new NullVehicle();

    private Transform _saddle;
    private readonly IUnityModel _unityModel;
    private readonly ActorModel _actorModel;
    private readonly IActorResources _actorResources;
    private readonly IUnit _unit;
    private readonly InputModel _inputModel;
    private IAnimatorModel _animatorModel = AnimatorModel.Null;
    private readonly CompositeDisposable _disposables = new CompositeDisposable();

    public Vehicle(
        IUnityModel unityModel,
        IActorResources actorResources,
        IUnit unit,
        InputModel inputModel,
        ActorModel actorModel)
    {
        _unityModel = unityModel;
        _unityModel
            .DidChangeGameObject()
            .Subscribe(OnDidChangeGameObject)
            .AddTo(_disposables);
        _actorResources = actorResources;
        _unit = unit;
        _inputModel = inputModel;
        _actorModel = actorModel;
    }

    private void OnDidChangeGameObject(IUnityModel unityModel)
    {
        EquipPosLinker equipPosLinker;
        // If the new object has no EquipPosLinker, _saddle keeps its earlier value.
        if (unityModel.GameObject.TryGetComponent(out equipPosLinker))
        {
            _saddle = equipPosLinker.trSaddle;
        }

        _animatorModel = _unityModel.AnimatorModel;
    }

    public bool TryGetSaddle(out Transform saddle)
    {
        saddle = _saddle;
        return _saddle != null;
    }

    public void GetOn(Transform parent)
    {
        _unityModel.GameObject.transform.parent = parent;
        // Both the movement model's pose and the transform's local pose are zeroed, so the vehicle
        // sits exactly on the parent.
        _unityModel.MoveableModel.DestPosition = Vector3.zero;
        _unityModel.MoveableModel.DestRotationY = 0f;
        _unityModel.MoveableModel.Position = Vector3.zero;
        _unityModel.MoveableModel.Rotate = Quaternion.identity;
        _unityModel.GameObject.transform.localPosition = Vector3.zero;
        _unityModel.GameObject.transform.localRotation = Quaternion.identity;
        _unityModel.GameObject.transform.localScale = Vector3.one;

        // The animator is put straight into the ride idle state with RideMode set and a trigger
        // fired, so riding starts at once.
        _animatorModel.Play(AnimatorLayerHash.RideIdle);
        _animatorModel.SetBool(AnimatorParametersHash.RideMode, true);
        _animatorModel.SetTrigger("ForceRideIdle");
    }

    public void GetOff(Transform parent, float terminateTime)
    {
        if (_animatorModel.IsValid())
        {
            _animatorModel.SetBool(AnimatorParametersHash.RideMode, false);
        }

        if (_unityModel != null && _unityModel.GameObject != null && !ReferenceEquals(_unityModel.GameObject, null))
        {
            _unityModel.GameObject.transform.parent = null;

            // 재사용을 위한 정리 과정.
            var equipPosLinker = _unityModel.GameObject.GetComponent<EquipPosLinker>();

            GameObject model = null;
            // The object linked as "model" under the saddle is moved to the given parent at zero
            // local pose before the unit is removed.
            if (equipPosLinker != null && equipPosLinker.trSaddle.LinkGameobject("model", ref model, false))
            {
                model.transform.parent = parent;
                model.transform.localPosition = Vector3.zero;
                model.transform.localRotation = Quaternion.identity;
            }

            _actorResources.Remove(_unit.Quid);
            _inputModel.Dead();
        }

        // Termination runs even when there is no GameObject.
        _actorModel.Terminate(terminateTime);
    }

    public void Dispose()
    {
    }

    private class NullVehicle : IVehicle
    {
        public bool TryGetSaddle(out Transform saddle)
        {
            saddle = null;
            return false;
        }

        public void GetOn(Transform parent)
        {
        }

        public void GetOff(Transform parent, float terminateTime)
        {
        }
    }
}
