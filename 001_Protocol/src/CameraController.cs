using Protocol;
using UniRx;
using UnityEngine;

// The game camera's controller: its mode, its turn around the vertical axis, the gyroscope target
// it follows, and which class an actor is shown as.
public class CameraController : MonoBehaviour, ICamera
{
    private readonly ReactiveProperty<CameraMode> _cameraMode = new ReactiveProperty<CameraMode>(CameraMode.Quarter);

    public GyroscopeLookAtObject GyroLookAtObject { get; set; }

    public CameraMode CameraMode
    {
        get => _cameraMode.Value;
        set => _cameraMode.Value = value;
    }

    public IReadOnlyReactiveProperty<CameraMode> CameraModeProperty => _cameraMode;

    public float Rotation
    {
        get => transform.eulerAngles.y;
        set => transform.rotation = Quaternion.Euler(transform.eulerAngles.x, value, 0f);
    }

    public Vector3 forward => transform.forward;

    // An active transformation shows the class of its table row; otherwise the unit's own class.
    public static int GetClassId(IUnit unit, DefItem.Transform defTransform)
    {
        if (unit.ExteriorStateModel.TryGetValue(EXTERIOR_TYPE.TRANSFORM, out var state) && state.IsActivate()
            && defTransform != null && defTransform.TryGetValue(state._iExteriorNo, out var data) && data.ClassID > 0)
            return data.ClassID;
        return unit.ClassNo;
    }
}
