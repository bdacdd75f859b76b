/*
 * Moves a networked actor each frame toward its movable model's DestPosition at the current move
 * speed, keeping it on the nav mesh, and sizes its capsule collider from class and model table
 * data. A handler timestamps every DestPosition write: within 0.4 s of the last write the move
 * direction is always published, afterwards only for a noticeable step. The handler is attached on
 * each game-object bind and removed on unbind.
 */
using UnityEngine;
using System.ComponentModel;
using Zenject;

public class NetMoveableController : MoveableController {
	float _moveDistance;
	float _lastUpdateTimeDestPosition;

	private const float _AdjustSpeedRate = 1f;

	public NetMoveableController(
		ITiming timing,
		IUnit unit,
		InputModel inputModel,
		ActorModel actorModel,
		IUnityModel uModel,
		IClassModelTable classModelTable,
		DefItem.Transform defTransform,
		DefSkillTable defSkillTable,
		[InjectOptionalAttribute] RiderModel riderModel,
		[InjectOptionalAttribute] INavigationMoveModel navigationMoveModel
	) : base(
		timing,
		unit,
		inputModel,
		actorModel,
		uModel,
		classModelTable,
		defTransform,
		defSkillTable,
		riderModel,
		navigationMoveModel
	) {
		
	}

	/// <summary>
	/// Radius, height and center height are base model values times the class scale, e.g. radius
	/// 0.5 at scale 2 gives 1.0; if either lookup fails the collider keeps its values.
	/// </summary>
	public override void SetCollider() {
		var collider = _unityModel.GameObject.AddOrGetComponent<CapsuleCollider>();
		IClassData classModelData;
		DefModelTable.BaseData modelData;
		if (collider != null) {
			if (ClassModelTable.TryGetClassData(_unit.ClassNo, out classModelData)) {
				if (ClassModelTable.TryGetModelData<DefModelTable.BaseData>(classModelData.ModelId, out modelData)) {
					collider.radius = modelData.Radius * classModelData.ModelScale;
					collider.height = modelData.Height * classModelData.ModelScale;

					var center = Vector3.zero;
					center.y = modelData.CenterY * classModelData.ModelScale;
					collider.center = center;
				}
			}
		}
	}

	/// <summary>
	/// Detaching before dropping the reference stops the old model from calling back into this
	/// controller.
	/// </summary>
	protected override void OnWillChangeUnityModel(IUnityModel uModel) {
		base.OnWillChangeUnityModel(uModel);
		if (_moveableModel != null) _moveableModel.PropertyChanged -= OnMoveableModelChanged;
		_moveableModel = null;
		_animatorModel = null;
	}

	protected override void OnDidChangeGameObject(IUnityModel uModel) {
		base.OnDidChangeGameObject(uModel);
		_moveableModel.PropertyChanged += OnMoveableModelChanged;
	}

	/// <summary>
	/// Only DestPosition writes matter; their time drives the 0.4 s direction window in MoveUpdate.
	/// </summary>
	protected void OnMoveableModelChanged(object sender, PropertyChangedEventArgs e) {
		switch (e.PropertyName) {
			case "DestPosition":
				_lastUpdateTimeDestPosition = Time.time;
				break;
		}
	}

	public override void MoveUpdate() {
		if (_timer.Occur()) {
			return;
		}

		if (_unit.IsDead) {
			return;
		}

		if (_animatorModel == null || _moveableModel == null) {
			return;
		}

		UpdateMoveDirection();
        if (_moveableModel.IsCinemachineMode) {
			// Closes a deltaTime * 1.5 fraction of the remaining gap each frame, e.g. about 2.5%
			// at 60 fps, so it slows near the target.
			_moveableModel.Position = Vector3.Lerp(_moveableModel.Position, _moveableModel.DestPosition, Time.deltaTime * 1.5f);
        } else {
		    _moveDistance = (_moveableModel.DestPosition - _moveableModel.Position).magnitude;
		    // Within 0.01 units the actor snaps onto the destination and stops.
		    if (_moveDistance < 0.01f) {
			    _moveDistance = 0.0f;
			    _moveDirection = Vector3.zero;
			    _moveableModel.Position = _moveableModel.DestPosition;
            }

		    // The step is speed times frame time, capped at the remaining distance so the actor
		    // does not pass the destination.
		    var newPos = _moveDirection * Time.deltaTime * _currMoveSpeed * _AdjustSpeedRate;
		    var newLength = newPos.magnitude;
		    if (newLength > _moveDistance) {
			    newPos = _moveDirection * _moveDistance;
		    }

		    if (Time.time > _lastUpdateTimeDestPosition + 0.4f) {
			    // Once updates go stale a flying actor's reported direction is flattened to the
			    // horizontal.
			    if (_moveableModel.IsFly) {
				    _moveDirection.y = 0.0f;
				    _moveDirection.Normalize();
			    }

			    if (newLength > 0.001f) {
				    _moveableModel.Direction = _moveDirection;
			    } else {
				    _moveableModel.Direction = Vector3.zero;
			    }
		    } else {
			    _moveableModel.Direction = _moveDirection;
		    }

		    // 地面に埋まったらworld上でテレポート
		    CheckTerrain();

		    var nextPosition = _moveableModel.Position + newPos;
				// Walking actors take the nav mesh sample; flying ones are lifted to it only when
				// below it, otherwise move freely; a failed sample leaves the position unchanged.
				if (World.SamplePosition(nextPosition, ref _navMeshHit)) {
                    if (!_moveableModel.IsFly) {
					    _moveableModel.Position = _navMeshHit.position;
                    }
                    else if (_moveableModel.Position.y < _navMeshHit.position.y)
                    {
                        _moveableModel.Position = _navMeshHit.position;
                    } else {
                        _moveableModel.Position = nextPosition;
                    }
		    }
        }

		UpdateRotatation();
    }

	override protected void UpdateRotatation() {
		if (_isStun) {
			return;
		}

		if (_moveableModel.IsRotation) {
			var desiredRotation = Quaternion.identity;
			// Faces the move direction when there is one; otherwise turns to DestRotationY, around
			// the last nav mesh normal for actors that neither fly nor are biped, easing by
			// deltaTime * RotationSpeed.
			if (0.01f < _moveDirection.sqrMagnitude) {
				desiredRotation = Quaternion.LookRotation(_moveDirection);
			} else if (_moveableModel.IsFly || _moveableModel.IsBiped) {
				desiredRotation = Quaternion.Euler(0, _moveableModel.DestRotationY, 0);
			} else {
				desiredRotation = Quaternion.AngleAxis(_moveableModel.DestRotationY, _navMeshHit.normal);
			}
			_moveableModel.Rotate = Quaternion.Slerp(_moveableModel.Rotate, desiredRotation, Time.deltaTime * _moveableModel.RotationSpeed);
		}
	}
}
