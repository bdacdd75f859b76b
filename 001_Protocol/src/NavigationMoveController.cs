/*
 * Moves an actor along a point path held in a shared navigation model, one segment at a time, by
 * writing a destination position and facing to the actor's movable model every frame. A touch is
 * raycast into the world, turned into a walk or fly path and passed to SetPoints, which snaps walk
 * points onto the nav mesh before handing them to the model. A new non-empty path resets the
 * indices and starts a per-frame update subscription. Game-object swaps, riding, sitting, stun,
 * restrict, auto-attack and certain input events clear the pixel-nav flag, after which Update
 * empties the path. Terminate disposes the subscriptions.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UniRx;
using UnityEngine.AI;
using System.ComponentModel;
using Zenject;


public class NavigationMoveController : IActorController, INavigationMovable {
	/// <summary>
	/// Reused hit buffer for World.SamplePosition calls in Update and SetPoints.
	/// </summary>
	private NavMeshHit _navMeshHit;
	private int _currentPointIndex;
	private int _nextPointIndex;
	/// <summary>
	/// Holds subscriptions that live as long as the controller.
	/// </summary>
	private readonly CompositeDisposable _disposables = new CompositeDisposable();
	/// <summary>
	/// Holds only the move-speed subscription of the current movable model and is cleared on every
	/// game-object swap.
	/// </summary>
	private readonly CompositeDisposable _moveSpeedDisposables = new CompositeDisposable();
	/// <summary>
	/// Full 3D length of the current segment, while _direction ignores height, so progress on a
	/// sloped segment is measured along the slope.
	/// </summary>
	private float _twoPointLenth;
	/// <summary>
	/// Start of the current segment; Update derives progress as (Time.time - _startTime) *
	/// _moveSpeed.
	/// </summary>
	private float _startTime;
	private Vector3 _distance;
	private Vector3 _direction;
	private float _moveSpeed;
	private bool _isStun;
	private bool _isRestrict;
	private MoveableModel _moveableModel;
	private readonly ActorModel _actorModel;
	private readonly INavigationMoveModel _navigationMoveModel;
	private InputModel _inputModel;
	/// <summary>
	/// True only between DidChangeGameObject and the next WillChangeGameObject; input events are
	/// ignored while it is false.
	/// </summary>
	private bool _changeGameObject;
	private IUnityModel _unityModel;
	private IDisposable _updateDisposable;
	private IDisposable _whenSitDownDisposable;
	private Vector3[] _points;

	public NavigationMoveController(
		IUnit unit,
		IUnityModel uModel,
		[InjectOptionalAttribute] INavigationMoveModel navigationMoveModel,
		InputModel inputModel,
		ActorModel actorModel,
		IRiderModel riderModel,
		AutoAttackModel autoAttackModel
	) {
		_changeGameObject = false;
		_unityModel = uModel;
		// Keeps the movable model reference tied to whichever game object is currently bound.
		_unityModel.WillChangeGameObject().Subscribe(OnWillChangeUnityModel).AddTo(_disposables);
		_unityModel.DidChangeGameObject().Subscribe(OnDidChangeGameObject).AddTo(_disposables);
		// IReadOnlyReactivePropertyは使っていない為共用
		_navigationMoveModel = navigationMoveModel ?? NavigationMoveModel.Null;
		_navigationMoveModel.Points.Subscribe(OnChangePoints).AddTo(_disposables);
		_navigationMoveModel.WhenTouchPosition.Subscribe(SetNaivigationMovebyTouchPoint).AddTo(_disposables);

		InputModel = inputModel;
		_actorModel = actorModel;
		_actorModel.WhenTerminate().Subscribe(_ => this.Terminate()).AddTo(_disposables);

		riderModel.WhenStartRide().Subscribe(_ => this.OnStartRide()).AddTo(_disposables);
		riderModel.WhenEndRide().Subscribe(_ => this.OnEndRide()).AddTo(_disposables);
		// Kept outside _disposables and released on its own in Terminate.
		_whenSitDownDisposable = riderModel.WhenSitDown().Subscribe(WhenSitDown);
		// Turning auto-attack on stops path following.
		autoAttackModel.IsAutoAttack.Where(e => e).Subscribe(_ => _navigationMoveModel.IsPixelNavMode.Value = false).AddTo(_disposables);

		// Any positive ability value counts as stunned; the same rule applies to restrict below.
		unit.Abilities.WhenChangedAbility(ABIL_TYPE.IS_STUN).Subscribe(e => SetStun(e.Get(ABIL_TYPE.IS_STUN) > 0 ? true : false)).AddTo(_disposables);
		unit.Abilities.WhenChangedAbility(ABIL_TYPE.IS_RESTRICT).Subscribe(e => SetRestrict(e.Get(ABIL_TYPE.IS_RESTRICT) > 0 ? true : false)).AddTo(_disposables);
	}

	public IReadOnlyReactiveProperty<bool> IsPixelNavMode {
		get { return _navigationMoveModel.IsPixelNavMode; }
	}

	public IReadOnlyReactiveProperty<Vector3[]> Points {
		get { return _navigationMoveModel.Points; }
	}

	public IReadOnlyReactiveProperty<int> CurrentIndex {
		get { return _navigationMoveModel.CurrentIndex; }
	}

	public IReadOnlyReactiveProperty<int> NextIndex {
		get { return _navigationMoveModel.NextIndex; }
	}

    public InputModel InputModel {
		get { return _inputModel; }
		// Moves the PropertyChanged handler from the old model to the new one, so assigning null
		// in Terminate detaches it.
		set {
            if (_inputModel != null) {
                _inputModel.PropertyChanged -= OnInputModelChanged;
            }
            _inputModel = value;
            if (_inputModel != null) {
                _inputModel.PropertyChanged += OnInputModelChanged;
            }
        }
    }
	
	/// <summary>
	/// Stops following and drops references before the object is replaced; Update returns early
	/// while _unityModel is null.
	/// </summary>
	void OnWillChangeUnityModel(IUnityModel uModel) {
		_navigationMoveModel.IsPixelNavMode.Value = false;
		_changeGameObject = false;
		_moveableModel = null;
		_moveSpeedDisposables.Clear();
		_unityModel = null;
	}

	/// <summary>
	/// Requires the new object's MoveableModel to be a MoveableModel, since the speed subscription
	/// is made on the cast result.
	/// </summary>
	void OnDidChangeGameObject(IUnityModel uModel) {
 		_unityModel = uModel;
		_moveableModel = uModel.MoveableModel as MoveableModel;
        _moveSpeedDisposables.Clear();
		_moveableModel.CurrentMoveSpeed.Subscribe(SetMoveSpeed).AddTo(_moveSpeedDisposables);
		_changeGameObject = true;
    }

    /// <summary>
    /// Progress is elapsed time times speed, so a speed change while following replans from the
    /// current destination to the path's last point and restarts the segment timing.
    /// </summary>
    void SetMoveSpeed(float moveSpeed) {
		_moveSpeed = moveSpeed;

		if (_navigationMoveModel.IsPixelNavMode.Value) {
			int lastIndex = _navigationMoveModel.Points.Value.Length;
			SetNaivigationMovePoints(_navigationMoveModel.Points.Value[lastIndex - 1]);
		}
    }

    /// <summary>
    /// A non-empty path restarts at index 0, and SetPoints then moves NextIndex from 0 to 1, or
    /// keeps 0 for a one-point path; null or empty stops the update loop and sets NextIndex to -1.
    /// </summary>
    void OnChangePoints(Vector3[] points) {
		_points = points;
		if (_points != null && 0 < _points.Length) {
			_navigationMoveModel.IsPixelNavMode.Value = true;
			_currentPointIndex = 0;
			_navigationMoveModel.CurrentIndex.Value = _currentPointIndex;
			_navigationMoveModel.NextIndex.Value = 0;
			SetPoints();
            StartEveryUpdate();
		} else {
            _navigationMoveModel.NextIndex.Value = -1;
			_navigationMoveModel.IsPixelNavMode.Value = false;
            StopEveryUpdate();
        }
    }

	void WhenSitDown(bool isSitDown) {
		if (isSitDown && _navigationMoveModel.IsPixelNavMode.Value) {
			_navigationMoveModel.IsPixelNavMode.Value = false;
			SetPoints(null, false);
		}
	}

	/// <summary>
	/// The null check keeps a single per-frame subscription when a path is replaced while one is
	/// already running.
	/// </summary>
	void StartEveryUpdate() {
        if (_updateDisposable == null) {
            _updateDisposable = Observable
                .EveryUpdate()
                .Subscribe(_ => {
                    Update();
                })
            ;
        }
    }

    void StopEveryUpdate() {
        if (_updateDisposable != null) {
            _updateDisposable.Dispose();
            _updateDisposable = null;
        }
    }

	/// <summary>
	/// Replans the rest of the path from the current position to the old final point, as a fly path
	/// when the model flies; both branches pass true, so the result is stored without nav mesh
	/// sampling.
	/// </summary>
	void OnStartRide() {
		if (_navigationMoveModel.IsPixelNavMode.Value) {
			_navigationMoveModel.IsPixelNavMode.Value = false;

			var positions = new List<Vector3>();
			if (_moveableModel.IsFly) {
				int lastIndex = _navigationMoveModel.Points.Value.Length;
				if (World.CalculateFlyPath(_moveableModel.Position, _navigationMoveModel.Points.Value[lastIndex - 1], ref positions)) {
					SetPoints(positions.ToArray(), true);
				}
			} else {
				int lastIndex = _navigationMoveModel.Points.Value.Length;
				if (World.CalculatePath(_moveableModel.Position, _navigationMoveModel.Points.Value[lastIndex - 1], ref positions)) {
					SetPoints(positions.ToArray(), true);
				}
			}
		}
	}

	/// <summary>
	/// After riding, the remaining path is always replanned as a ground path.
	/// </summary>
	void OnEndRide() {
		if (_navigationMoveModel.IsPixelNavMode.Value) {
			_navigationMoveModel.IsPixelNavMode.Value = false;
			var positions = new List<Vector3>();
			int lastIndex = _navigationMoveModel.Points.Value.Length;
			if (World.CalculatePath(_moveableModel.Position, _navigationMoveModel.Points.Value[lastIndex - 1], ref positions)) {
				SetPoints(positions.ToArray(), true);
			}
		}
	}

    void Terminate() {
        StopEveryUpdate();
		InputModel = null;
		_moveableModel = null;
        if (_updateDisposable != null) {
            _updateDisposable.Dispose();
            _updateDisposable = null;
        }

		if (_whenSitDownDisposable != null) {
			_whenSitDownDisposable.Dispose();
			_whenSitDownDisposable = null;
		}
		_disposables.Dispose();
		_moveSpeedDisposables.Dispose();
    }

	/// <summary>
	/// Builds the segment from the current to the next point and backdates _startTime by one frame
	/// so the first Update already makes progress. Example: (0,0,0) to (3,4,0) gives length 5 but
	/// direction (1,0,0) once height is dropped.
	/// </summary>
	void SetPoints() {
        _startTime = Time.time - Time.deltaTime;
		_nextPointIndex = GetNextIndex(_currentPointIndex);
		_navigationMoveModel.NextIndex.Value = _nextPointIndex;
		_distance = _points[_nextPointIndex] - _points[_currentPointIndex];
		_direction = _distance;
		_direction.y = 0;
		_direction.Normalize();
		_twoPointLenth = _distance.magnitude;
    }

	/// <summary>
	/// Clamps at the last index, so a one-point path has current and next both 0 and a segment
	/// length of 0.
	/// </summary>
	int GetNextIndex(int index) {
		if (index == _points.Length - 1) {
			return _points.Length - 1;
		} else {
			return index + 1;
		}
    }

    /// <summary>
    /// Each listed input property cancels following, but only once a game object and its movable
    /// model are bound.
    /// </summary>
    void OnInputModelChanged(object sender, PropertyChangedEventArgs e) {
		if (!_changeGameObject) {
			return;
		}

		if (_moveableModel == null) {
			return;
		}

		switch (e.PropertyName) {
			case "Intensity":
			case "Damage":
			case "PushBack":
			case "KnockDown":
			case "Stun":
			case "Dead":
			case "Revival":
			case "Summon":
			case "Skill01":
			case "Skill02":
			case "Skill03":
			case "Opening":
			case "Attention":
			//		勝手に歩かないようにするために、以下の条件を追加
			//		・ページ遷移、スキル使用中、ダメージ中、ノックバック中
				if (_navigationMoveModel.IsPixelNavMode.Value) {
					_navigationMoveModel.IsPixelNavMode.Value = false;
					SetPoints(null, false);
				}
			break;
		}
	}

	/// <summary>
	/// Runs every frame while a path exists; stun, restrict or a missing model freeze it without
	/// clearing the path.
	/// </summary>
	public void Update() {
		bool moveBlocked = true;

		if (_unityModel == null) {
			return;
		}
		if (_moveableModel == null) {
			return;
		}
		if (_points.Length == 0) {
			return;
		}
		if (_isStun) {
			return;
		}
		if (_isRestrict) {
			return;
		}

		if (!_navigationMoveModel.IsPixelNavMode.Value) {
			SetPoints(null, false);
			return;
		}

		// The path advances only while the animator's current or next state is a movable one.
		var canMove = AnimatorLayerHash.IsMoveable(_unityModel.AnimatorModel.GetCurrentStateHash()) ||
			AnimatorLayerHash.IsMoveable(_unityModel.AnimatorModel.GetNextStateHash());
		// moveBlocked is always true here, so a transformed actor in the Opening state counts as
		// able to move.
		if (_actorModel.IsTransformation.Value && (_unityModel.AnimatorModel.GetCurrentStateHash() == AnimatorLayerHash.Opening)) {
			canMove |= moveBlocked;
        }
		if (!canMove) {
			// Resetting the start time each blocked frame makes the segment restart from its
			// beginning once movement resumes.
			_startTime = Time.time;
			return;
		}

		// A zero-length segment, such as a one-point path or two equal points, ends following at
		// once.
		if (_twoPointLenth.Equals(0f)) {
			_navigationMoveModel.IsPixelNavMode.Value = false;
			SetPoints(null, false);
			return;
		}

		if ((_points.Length - 1) == _currentPointIndex) {
			return;
		}

		// Example: speed 2 with 1.5 s elapsed covers 3 units; on a 6-unit segment the rate is 0.5,
		// giving the midpoint.
		var calcLenth = (Time.time - _startTime) * _moveSpeed;
		var rate = calcLenth / _twoPointLenth;
		rate = Mathf.Clamp(rate, 0f, 1f);

		var destPostiton = Vector3.Lerp(_points[_currentPointIndex], _points[_nextPointIndex], rate);
		// A flying actor takes the interpolated point as-is; a walking one takes the nav mesh
		// sample and keeps its old destination when sampling fails.
		if (_moveableModel.IsFly) {
			_moveableModel.DestPosition = destPostiton;
		} else {
			// 地面に埋まらないように
			if (World.SamplePosition(destPostiton, ref _navMeshHit)) {
				_moveableModel.DestPosition = _navMeshHit.position;
            }
		}

		// A purely vertical segment flattens to a zero direction, so the previous facing is kept.
		if (!_direction.Equals(Vector3.zero)) {
			var rotation = Quaternion.LookRotation(_direction);
			_moveableModel.DestRotationY = rotation.eulerAngles.y;
			_moveableModel.Direction = _direction;
		}

		// Overshoot past the segment end is dropped by the clamp; SetPoints restarts timing for
		// the next segment.
		if (1f <= rate) {
			if ((_currentPointIndex + 1) < _points.Length) {
				_currentPointIndex++;
				_navigationMoveModel.CurrentIndex.Value = _currentPointIndex;
				SetPoints();
			}
		}
		// Reaching the last point ends following and clears the path.
		if ((_points.Length - 1) == _currentPointIndex) {
			_navigationMoveModel.IsPixelNavMode.Value = false;
			SetPoints(null, false);
		}
	}

	/// <summary>
	/// For walking, each point is snapped to the nav mesh and points that fail sampling are
	/// dropped; where a point is more than 10 units from the previous one, their snapped midpoint
	/// is inserted first, e.g. two points 30 apart gain a point at 15. Null gives an empty path;
	/// flying paths pass through unchanged.
	/// </summary>
	public void SetPoints(Vector3[] points, bool isFly) {
		if (_navigationMoveModel == null) {
			return;
		}

		if (!isFly) {
			var walkPoints = new List<Vector3>();
			if (points != null) {
				for (int index = 0; index < points.Length; ++index) {
					var point = points[index];
					if (0 < index) {
						var prevDir = points[index - 1] - point;
						var prevDis = prevDir.magnitude;
						if (10.0f < prevDis) {
							var center = point + prevDir *0.5f;
							if (World.SamplePosition(center, ref _navMeshHit)) {
								walkPoints.Add(_navMeshHit.position);
							}
						}
					}
					if (World.SamplePosition(point, ref _navMeshHit)) {
						walkPoints.Add(_navMeshHit.position);
					}
				}
			}

			_navigationMoveModel.SetPoints(walkPoints.ToArray());
		} else {
			_navigationMoveModel.SetPoints(points);
		}
	}

	/// <summary>
	/// Goes through the model's command, so every subscriber to WhenTouchPosition, this controller
	/// included, receives the touch.
	/// </summary>
	public void Touched(Vector2 touchPosition) {
		_navigationMoveModel.WhenTouchPosition.Execute(touchPosition);
	}

	void SetNaivigationMovebyTouchPoint(Vector2 touchPosition) {
		// Casts from the main camera up to 400 units; a miss leaves the current path untouched.
		var ray = Camera.main.ScreenPointToRay(touchPosition);
		Vector3 destPostion;
		float distance;
		if (World.Raycast(ray.origin, ray.direction, 400, out destPostion, out distance)) {
			SetNaivigationMovePoints(destPostion);
		}
	}

	void SetNaivigationMovePoints(Vector3 destPosition) {
		// The path starts from the current DestPosition rather than Position, continuing from
		// where the actor is heading.
		var positions = new List<Vector3>();
		if (_moveableModel.IsFly) {
			if (World.CalculateFlyPath(_moveableModel.DestPosition, destPosition, ref positions)) {
				SetPoints(positions.ToArray(), true);
			}
		} else {
			if (World.CalculatePath(_moveableModel.DestPosition, destPosition, ref positions)) {
				SetPoints(positions.ToArray(), false);
			}
		}
	}
	/// <summary>
	/// Clearing the flag here means the path is emptied by the first Update after the stun ends.
	/// </summary>
	void SetStun(bool isStun) {
		_isStun = isStun;
		if (isStun) {
			_navigationMoveModel.IsPixelNavMode.Value = false;
		}
	}
	void SetRestrict(bool isRestrict) {
		_isRestrict = isRestrict;
		if (isRestrict) {
			_navigationMoveModel.IsPixelNavMode.Value = false;
		}
	}
}
