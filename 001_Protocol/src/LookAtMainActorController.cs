/*
 * Turns this actor toward the main actor when it is within 3 units, and otherwise back toward the
 * rotation captured when its model loaded, easing each frame with Slerp. The per-frame loop starts
 * in the constructor and stops itself once this actor's GameObject, the main actor's model or its
 * GameObject is gone. Termination and Dispose also end it.
 */
using System;
using UniRx;
using UnityEngine;

/// <summary>
/// メインアクターを向くためのControllerだよー
/// </summary>
public class LookAtMainActorController : IActorController, IDisposable {
    private readonly IUnityModel _unityModel;
    private readonly MainActor _mainActor;
    /// <summary>
    /// Set on every GameObject change; this is the rotation the actor returns to when the main
    /// actor is far away.
    /// </summary>
    private Quaternion _initRotation;
    private IDisposable _updateDisposable;
    private readonly CompositeDisposable _disposables = new CompositeDisposable();

    public LookAtMainActorController(MainActor mainActor, ActorModel actorModel, IUnityModel unityModel) {
        _unityModel = unityModel;
        _mainActor = mainActor;

        actorModel.WhenTerminate().Subscribe(_ => Terminate())
            .AddTo(_disposables);

        _unityModel.DidChangeGameObject().Subscribe(OnDidChangeUnitModel)
            .AddTo(_disposables);

        _updateDisposable = Observable.EveryUpdate()
                                     .Subscribe(_ => DistanceUpdate());
    }

    private void OnDidChangeUnitModel(IUnityModel uModel) {
        _initRotation = uModel.MoveableModel.Rotate;
    }

    private void DistanceUpdate() {
        if (ReferenceEquals(_unityModel.GameObject, null)) {
            // Stops the per-frame loop for good, since nothing in this class starts it again.
            DisposableExtensions.SafeDisposeKill(ref _updateDisposable);
            return;
        }

        if (_mainActor.Model == null) {
            DisposableExtensions.SafeDisposeKill(ref _updateDisposable);
            return;
        }

        if (_mainActor.Model.GameObject == null
            || ReferenceEquals(_mainActor.Model.GameObject, null)) {
            DisposableExtensions.SafeDisposeKill(ref _updateDisposable);
            return;
        }
        if (_mainActor.Model.MoveableModel == null) {
            // A main actor that has a GameObject but no MoveableModel throws instead of stopping
            // quietly.
            throw new NullReferenceException("_mainActor.Model.MoveableModel is null");
        }

        var dir = _mainActor.Model.MoveableModel.Position - _unityModel.MoveableModel.Position;

        // The squared length is compared with 3×3 = 9, so the actor turns toward the main actor
        // only within 3 units.
        if (dir.sqrMagnitude < 3 * 3) {
            var forward = dir.normalized;
            var rotate = Quaternion.LookRotation(forward, Vector3.up);
            // The factor deltaTime×3 is about 0.05 at 60 fps, so each frame covers a fraction of
            // the remaining angle and the turn slows as it closes.
            _unityModel.MoveableModel.Rotate = Quaternion.Slerp(_unityModel.MoveableModel.Rotate, rotate
                , Time.deltaTime * 3);
        } else {
            _unityModel.MoveableModel.Rotate = Quaternion.Slerp(_unityModel.MoveableModel.Rotate, _initRotation, Time.deltaTime * 3);
        }
    }

    private void Terminate() {
        DisposableExtensions.SafeDisposeKill(ref _updateDisposable);
        _disposables.SafeDispose();
    }
    public void Dispose() {
        _updateDisposable.SafeDispose();
        _disposables.SafeDispose();
    }
}
