/*
 * Keeps the minimap camera following the main actor, or the observer actor if there is none, and
 * turns it with the main camera's heading. Inject subscribes to the actor's load, and the load
 * attaches a FollowTarget. Each LateUpdate sends the camera position to the view model. When the
 * heading changes, it rotates the camera by the negative angle and the north label by the positive
 * angle.
 */
using System;
using UniRx;
using UnityEngine;
using Zenject;

public class MiniMapCamera : MonoBehaviour
{
    [SerializeField]
    private Camera _camera;

    private ICamera _mainCamera;

    private IDisposable _mainActorLoaded;

    private Quaternion _initRot;
    private Quaternion _prevCalcRot;
    private MiniMapViewModel _miniMapViewModel;
    private Transform _transform;

    public float Size
    {
        get
        {
            return _camera.orthographicSize;
        }
    }

    private void Awake()
    {
        _transform = transform;
        _initRot = _transform.rotation;
    }

    [Inject]
    private void Inject([InjectOptional]MainActor mainActor, [InjectOptional]ObserverActor oActor, ICamera mainCamera, MiniMapViewModel miniMapViewModel)
    {
        // MainActor takes priority. If neither actor is injected, the camera never follows
        // anything.
        var actor = (Actor)mainActor ?? oActor;
        if (null != actor)
        {
            _mainActorLoaded = actor.ObserveLoaded()
                                    .Subscribe(_ => AttachFollowTarget(actor));
        }

        _mainCamera = mainCamera;
        _miniMapViewModel = miniMapViewModel;

        // An aspect of 1 makes the minimap view square.
        _camera.aspect = 1.0f;
    }

    private void AttachFollowTarget(Actor actor)
    {
        if (null != actor.Model)
        {
            ModestTree.Assert.IsNotNull(actor.Model.MoveableModel, "MoveableModel is Null");

            var followTarget = _camera.GetOrAddComponent<FollowTarget>();
            // Follows the actor's movable model from 100 units above, with the height map and
            // altitude applied.
            followTarget.SetSetting(new FollowTargetSetting(actor.Model.MoveableModel, new FollowTargetSetting.PositionSettings(new Vector3(0, 100, 0), isApplyHeightMap: true), isApplyAltitude: true));
        }
    }

    public Vector3 WorldToViewportPoint(Vector3 position)
    {
        return _camera.WorldToViewportPoint(position);
    }

    private void LateUpdate()
    {
        _miniMapViewModel.SetCenterPosition(_transform.position);

        var angle = CalcAngle();
        var qua = CalcRotation(angle);
        // Skips the work when the heading rotation matches the last frame. For example, a forward
        // of (1,0,0) gives 90°, so the camera gets its initial rotation times -90° about Z, and
        // the label gets +90°.
        if (_prevCalcRot == qua)
            return;

        _transform.rotation = _initRot * CalcRotation(-angle);
        _miniMapViewModel.SetNorthLabelRotation(qua);
        _prevCalcRot = qua;
    }

    private float CalcAngle()
    {
        var mainCameraForward = _mainCamera.forward;
        // Atan2(x, z) gives the yaw from +Z in degrees, from -180 to 180.
        return Mathf.Atan2(mainCameraForward.x, mainCameraForward.z) * Mathf.Rad2Deg;
    }

    private static Quaternion CalcRotation(float angle)
    {
        return Quaternion.AngleAxis(angle, Vector3.forward);
    }

    private void OnDestroy()
    {
        // Drops the load subscription so a later load does not touch this destroyed camera.
        _mainActorLoaded.SafeDispose();
        _mainActorLoaded = null;

        _mainCamera = null;
        _miniMapViewModel = null;
    }
}
