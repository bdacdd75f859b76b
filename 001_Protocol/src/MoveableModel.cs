/*
 * Keeps a cached copy of a Unity Transform's pose (position, rotation, forward, up, scale) along
 * with movement speeds and flags, and pushes changes back to the Transform through property
 * setters. Pose setters compare against the cached field with the SetField helpers and touch the
 * Transform only when the value changed. A position change also fires WhenChangedPosition.
 * Direction values are relayed into WhenChangedDirection by a subscription that SetTransform
 * rebuilds when the model is moved to another Transform. DestPosition adjusts requested points to
 * the navmesh or to sea level depending on flight and camera mode, and Dispose ends the position
 * command and the direction relay.
 */
using System;
using UniRx;
using Mvc;
using UnityEngine;
using Zenject;
using UnityEngine.AI;

public class MoveableModel : Mvc.Model, IMoveableModel, System.IDisposable
{
    /// <summary>
    /// Passed by ref to World.SamplePosition in the DestPosition setter, and its position and hit
    /// flag are read right after that call.
    /// </summary>
    protected NavMeshHit _navMeshHit;
    /// <summary>
    /// Combines the Terrain and Default layer bits. If Terrain were layer 8 and Default layer 0,
    /// this gives 256 | 1 = 257.
    /// </summary>
    private readonly int TerrainLayerMask = 1 << LayerMask.NameToLayer("Terrain") | 1 << LayerMask.NameToLayer("Default");

    protected Transform _transform;
    protected Vector3 _forward;
    protected Vector3 _up;
    protected Vector3 _rotation;
    protected Vector3 _position;
    protected Vector3 _scale;
    /// <summary>
    /// Only its y is read, in DestPosition, as the lowest height a flying destination may have.
    /// </summary>
    protected Vector3 _seaPosition;

    /// <summary>
    /// 이동 속도
    /// </summary>
    protected float _moveSpeed;
    /// <summary>
    /// 전투 중 이동 속도
    /// </summary>
    protected float _battleMoveSpeed;

    /// <summary>
    /// 회전 속도
    /// </summary>
    protected float _rotationSpeed;
    /// <summary>
    /// Starts true in the constructor, and its setter assigns directly without going through
    /// SetField.
    /// </summary>
    protected bool _isRotation;


    /// <summary>
    /// 걷기
    /// </summary>
    protected bool _isBiped;
    protected bool _isRide;
    protected bool _isSitDown;
    protected bool _isCinemachineMode;

    protected float _destRotationY;
    protected Vector3 _destPosition;
    protected Quaternion _rotate;

    /// <summary>
    /// The constructor and SetTransform subscribe to this property so that every value is passed on
    /// to _whenChangedDirection. Subscribing also replays the current value into that command.
    /// </summary>
    protected readonly ReactiveProperty<Vector3> _direction = new ReactiveProperty<Vector3>();
    protected readonly ReactiveCommand<Vector3> _whenChangedDirection = new ReactiveCommand<Vector3>();

    /// <summary>
    /// Transform position이 변경될 때만 실행됨
    /// Position 프로퍼티 값 변경으로 Transform이 변경될 때 실행됨.
    /// </summary>
    protected readonly ReactiveCommand<Vector3> _whenChangedPosition = new ReactiveCommand<Vector3>();

    /// <summary>
    /// rx 바인딩에서 바로 처리해주는게 발견되지 않아서 추가함.
    /// </summary>
    protected readonly ReactiveProperty<float> _currentMoveSpeed = new ReactiveProperty<float>();
    /// <summary>
    /// Held as a ReactiveProperty rather than a plain field so WhenChangedIsFly can observe it, and
    /// assigning the same value again does not re-emit.
    /// </summary>
    protected readonly ReactiveProperty<bool> _isFly = new ReactiveProperty<bool>();

    protected readonly CompositeDisposable _disposables = new CompositeDisposable();

    public MoveableModel(Transform transform, bool isFirst)
    {
        // isFirst true copies the Transform's position and rotation into the cache and seeds the
        // destination from them; MoveableModelFactory always passes true.
        _transform = transform;
        UpdateTransform(_transform, isFirst);

        _isRotation = true;

        // The composite is empty at this point; the call matches SetTransform, which also clears
        // it before it subscribes.
        _disposables.SafeClear();
        _direction.Subscribe(e => this._whenChangedDirection.Execute(e))
            .AddTo(_disposables);
    }
    public bool IsBiped
    {
        get { return _isBiped; }
        set { this.SetField(ref _isBiped, value); }
    }

    public bool IsRide
    {
        get { return _isRide; }
        set { this.SetField(ref _isRide, value); }
    }

    public bool IsSitDown
    {
        get { return _isSitDown; }
        set { this.SetField(ref _isSitDown, value); }
    }

    public bool IsFly
    {
        get { return _isFly.Value; }
        set { _isFly.Value = value; }
    }

    public bool IsCinemachineMode
    {
        get { return _isCinemachineMode; }
        set { this.SetField(ref _isCinemachineMode, value); }
    }

    public Vector3 SeaPosition
    {
        get { return _seaPosition; }
        set { this.SetField(ref _seaPosition, value); }
    }

    public float DestRotationY
    {
        get { return _destRotationY; }
        set { this.SetField(ref _destRotationY, value); }
    }

    public Vector3 DestPosition
    {
        get
        {
            return _destPosition;
        }
        // When not in Cinemachine mode, grounded actors with a navmesh hit snap to the hit point,
        // or to the current Position if the hit flag is false. Flyers below sea level are lifted
        // to sea height, flyers below the navmesh surface are raised to it, and other flyers keep
        // the requested point. If sampling fails, only non-flying actors take the raw value, and a
        // flyer keeps its previous destination.
        set
        {
            //Destination값이 주어졌을 때 ,
            //험난한 환경에서 캐릭터가 계속 점프하는 문제가 있어서 좌표 조정 추가함.
            if (IsCinemachineMode)
            {
                SetFieldVector3(ref _destPosition, value);
            }
            else
            {
                //onNavMesh
                if (World.SamplePosition(value, ref _navMeshHit))
                {
                    if (IsFly)
                    {
                        //높이 조절
                        if (value.y < _seaPosition.y)  //NavMesh아래에 있을경우 강제로 바다위로 올림
                        {
                            // Example: a value of (5, -3, 7) with sea y 0 and a hit at (5, -1, 7)
                            // is stored as (5, 0, 7).
                            Vector3 seaLevelPosition = _navMeshHit.position;
                            seaLevelPosition.y = _seaPosition.y;
                            SetFieldVector3(ref _destPosition, seaLevelPosition);
                        }
                        else if (_navMeshHit.hit)
                        {
                            // Example: a value y of 2 with a hit y of 4 stores the hit point,
                            // while a value y of 6 stores the value unchanged.
                            if (value.y < _navMeshHit.position.y)
                                SetFieldVector3(ref _destPosition, _navMeshHit.position);
                            else
                                SetFieldVector3(ref _destPosition, value);
                        }
                        else
                        {
                            SetFieldVector3(ref _destPosition, value);
                        }
                    }
                    else
                    {
                        //let's ground it to the navMesh
                        if (_navMeshHit.hit)
                            SetFieldVector3(ref _destPosition, _navMeshHit.position);
                        else
                            SetFieldVector3(ref _destPosition, Position);
                    }
                }
                //not on NavMesh
                else
                {
                    //이 hack은 지우면 안됨 id=9767
                    if (!IsFly)
                    {
                        SetFieldVector3(ref _destPosition, value);
                    }
                }
            }
        }
    }

    public Quaternion Rotate
    {
        get { return _rotate; }
        set
        {
            //체이싱이나 생성 시 한 번 이상 nullの 경우가 생기기 때문에 체크해 줌.
            if (_transform == null)
                return;

            // Rotate, Forward and Up each write the Transform first and then read the other two
            // back, so the three cached values match what Unity computed from the one that was
            // set.
            if (SetFieldQuaternion(ref _rotate, value))
            {
                _transform.rotation = _rotate;
                _forward = _transform.forward;
                _up = _transform.up;
            }
        }
    }

    public Vector3 Forward
    {
        get { return _forward; }
        set
        {
            //체이싱이나 생성 시 한 번 이상 nullの 경우가 생기기 때문에 체크해 줌.
            if (_transform == null)
                return;

            if (SetFieldVector3(ref _forward, value))
            {
                _transform.forward = _forward;
                _rotate = _transform.rotation;
                _up = _transform.up;
            }
        }
    }

    public Vector3 Up
    {
        get { return _up; }
        set
        {
            //체이싱이나 생성 시 한 번 이상 nullの 경우가 생기기 때문에 체크해 줌.
            if (_transform == null)
                return;

            if (SetFieldVector3(ref _up, value))
            {
                _transform.up = _up;
                _forward = _transform.forward;
                _rotate = _transform.rotation;
            }
        }
    }

    public Vector3 eulerAngles
    {
        // Not cached; the value is read live from the Transform, and zero is returned when there
        // is none.
        get { return _transform != null ? _transform.eulerAngles : Vector3.zero; }
        set
        {
            // Writes straight to the Transform, and the cached rotation, forward and up are not
            // refreshed here.
            if (_transform != null)
            {
                //setter만 있는 프로퍼티. Model에서 갱신하지 않는다.
                _transform.eulerAngles = value;
            }
        }
    }

    public Vector3 Direction
    {
        get { return _direction.Value; }
        set
        {
            // Setting this pushes the value through the subscription into WhenChangedDirection.
            _direction.Value = value;
        }
    }

    public IObservable<Vector3> WhenChangedPosition => _whenChangedPosition.AsObservable();
    public IObservable<Vector3> WhenChangedDirection => _whenChangedDirection.AsObservable();
    public IObservable<bool> WhenChangedIsFly => _isFly.AsObservable();

    public Vector3 Position
    {
        get { return _position; }
        set
        {
            //체이싱이나 생성 시 한 번 이상 nullの 경우가 생기기 때문에 체크해 줌.
            if (_transform == null)
                return;

            //Position은 항상 Transform에 갱신해준다.
            if (SetFieldVector3(ref _position, value))
            {
                _transform.position = _position;
                _whenChangedPosition.Execute(_position);
            }
        }
    }

    public Vector3 LocalPosition
    {
        // Not cached: both get and set go straight to the Transform.
        get { return _transform != null ? _transform.localPosition : Vector3.zero; }
        set
        {
            //Position은 항상 Transform에 갱신해준다.
            if (_transform != null)
            {
                _transform.localPosition = value;
            }
        }
    }
    public Vector3 Scale
    {
        get { return _scale; }
        set
        {
            //체이싱이나 생성 시 한 번 이상 nullの 경우가 생기기 때문에 체크해 줌.
            if (_transform == null)
                return;

            if (SetFieldVector3(ref _scale, value))
            {
                _transform.localScale = _scale;
            }
        }
    }


    /// <summary>
    /// The mutable property is exposed, so callers set Value on it directly instead of going
    /// through a setter here.
    /// </summary>
    public ReactiveProperty<float> CurrentMoveSpeed => _currentMoveSpeed;

    public float MoveSpeed
    {
        get { return _moveSpeed; }
        set
        {
            SetField(ref _moveSpeed, value);
        }
    }

    public float BattleMoveSpeed
    {
        get { return _battleMoveSpeed; }
        set
        {
            SetField(ref _battleMoveSpeed, value);
        }
    }

    public float RotationSpeed
    {
        get { return _rotationSpeed; }
        set
        {
            SetField(ref _rotationSpeed, value);
        }
    }

    public bool IsRotation
    {
        get { return _isRotation; }
        set { _isRotation = value; }
    }

    public void Update()
    {
        // Only forward and scale are re-read from the Transform. Position, rotation and up keep
        // the values the model last set, so changes made to the Transform elsewhere are not picked
        // up for those.
        UpdateTransform(_transform);
    }

    /// <summary>
    /// Transform --> Model
    /// </summary>
    /// <param name="transform"></param>
    private void UpdateTransform(Transform transform, bool isFirst = false)
    {
        //Model은 Transform으로 갱신해준다.
        _forward = transform.forward;
        // _up is not read here, so the up vector only comes from the setters and from
        // SetTransform.
        _scale = transform.localScale;
        //첫 실행 시에만 업데이트 해준다.
        if (isFirst)
        {
            // Seeding DestPosition and DestRotationY from the current pose makes a new model start
            // with its destination equal to where it stands, instead of zero.
            _position = transform.position;
            _rotate = transform.rotation;
            _destPosition = _position;
            _destRotationY = _rotate.eulerAngles.y;
        }
    }

    /// <summary>
    /// MoveableModel처럼 의존 객체의 타겟이 변경되야 할 경우, 
    /// DI(생성자 인젝션)으로는 처리할 수가 없어서
    /// 그 당시의 의도대로 구현함.
    /// 괜찮은 방법일까..
    /// </summary>
    /// <param name="tr"></param>
    public void SetTransform(Transform tr)
    {
        // The direction relay is dropped before switching and re-added at the end, so
        // subscriptions do not pile up across calls. tr must not be null, because UpdateTransform
        // reads it directly.
        _disposables.SafeClear();

        _transform = tr;
        UpdateTransform(_transform);

        // The cached position and rotation are written onto the new Transform, so the model's pose
        // carries over and the new Transform only supplies scale. Forward and up are then re-read
        // to match the applied rotation.
        _transform.position = _position;
        _transform.rotation = _rotate;

        _forward = _transform.forward;
        _up = _transform.up;

        _direction.Subscribe(e => this._whenChangedDirection.Execute(e))
            .AddTo(_disposables);
    }

    public void Dispose()
    {
        _whenChangedPosition.SafeDispose();

        // Disposing the composite ends the direction relay that the constructor or SetTransform
        // set up.
        _disposables.SafeDispose();
    }

    public class Factory : Zenject.Factory<Transform, MoveableModel>
    {
    }
}
