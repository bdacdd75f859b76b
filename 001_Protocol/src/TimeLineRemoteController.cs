/*
 * Drives an actor's movement from a timeline model while its movement model is in Cinemachine
 * mode. Flying, destination and vehicle values from the timeline object are pushed into the
 * MoveableModel or into the rider. Subscriptions that live as long as the actor sit in
 * _disposables. Those tied to the current GameObject sit in _modelDisposables and are rebuilt on
 * each DidChangeGameObject, and the constructor itself subscribes none of the timeline values.
 * Termination disposes both sets.
 */
using UniRx;
using UnityEngine;

public class TimeLineRemoteController : IActorController
{
    private readonly IActor _actor;
    private IMoveableModel _moveableModel;
    private readonly CompositeDisposable _disposables
        = new CompositeDisposable();
    private readonly CompositeDisposable _modelDisposables
        = new CompositeDisposable();
    private Vector3 _direction = Vector3.zero;

    TimeLineRemoteModel _timeLineRemoteModel;

    public TimeLineRemoteController(
        ActorModel actorModel,
        IActor actor,
        TimeLineRemoteModel timeLineRemoteModel,
        InputModel inputModel,
        IUnityModel unityModel
        )
    {
        _actor = actor;
      
        _moveableModel = unityModel.MoveableModel;

        actorModel
            .WhenTerminate()
            .Subscribe(
                _ => Terminate())
            .AddTo(_disposables);

        _timeLineRemoteModel = timeLineRemoteModel;

        unityModel
            .WillChangeGameObject()
            .Subscribe(OnWillChangeUnityModel)
            .AddTo(_disposables);

        unityModel
            .DidChangeGameObject()
            .Subscribe(OnDidChangeGameObject)
            .AddTo(_disposables);
    }

    private void OnWillChangeUnityModel(IUnityModel uModel)
    {
        // The old object's subscriptions are dropped and the model reference is cleared, so the
        // null filters below block updates during the swap.
        _modelDisposables.SafeClear();

        _moveableModel = null;
    }

    private void OnDidChangeGameObject(IUnityModel uModel)
    {
        _modelDisposables.SafeClear();

        _moveableModel = uModel.MoveableModel;

        _timeLineRemoteModel
            .Object
            .IsFly
            .Where(_ => _moveableModel != null)
            .Where(_ => _moveableModel.IsCinemachineMode)
            .Subscribe(e => 
            {
                // The timeline's fly flag is applied only when no vehicle is set, that is, when
                // vehicleId is 0.
                if (_timeLineRemoteModel.Object.vehicleId.Value == 0)
                {
                    _moveableModel.IsFly = e;
                }                
            })
            .AddTo(_modelDisposables);

        _timeLineRemoteModel
            .Object
            .WhenChangedDestPosition
            .Where(_ => _moveableModel != null)
            .Where(_ => _moveableModel.IsCinemachineMode)
            .Subscribe(e =>
            {
                _moveableModel.DestPosition = e;
                // 현재 포지션에서 목적지로의 방향을 설정한다.
                _direction = _moveableModel.DestPosition - _moveableModel.Position;
                // When the destination equals the position, the normalized direction stays zero
                // and the facing is left as it was; a move from the origin to (1,0,1) gives a yaw
                // of 45 degrees.
                _direction.Normalize();
                if (!_direction.Equals(Vector3.zero))
                {
                    Quaternion q = Quaternion.LookRotation(_direction);
                    _moveableModel.DestRotationY = q.eulerAngles.y;
                    _moveableModel.Direction = _direction;
                }
            })
            .AddTo(_modelDisposables);

        _timeLineRemoteModel
            .Object
            .vehicleId
            .Where(_ => _moveableModel != null)
            .Where(_ => _moveableModel.IsCinemachineMode)
            .Subscribe(e =>
            {
                var rider = _actor as IRider;
                if (rider != null)
                {
                    // A positive id starts riding by exterior number, and zero or below ends the
                    // ride; actors that are not IRider ignore the value.
                    if (0 < e)
                    {
                        rider.StartRideFromExteriorNo(e);
                    }
                    else
                    {
                        rider.EndRide();
                    }
                }
            })
            .AddTo(_modelDisposables);
    }

    protected virtual void Terminate()
    {
        _disposables.SafeDispose();
        _modelDisposables.SafeDispose();
    }
}
