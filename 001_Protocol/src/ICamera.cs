/*
 * Camera with a settable, observable mode, a rotation and a forward direction.
 */
using UniRx;
using UnityEngine;

public interface ICamera
{
    CameraMode CameraMode { get; set; }
    IReadOnlyReactiveProperty<CameraMode> CameraModeProperty { get; }
    float Rotation { get; set; }
    Vector3 forward { get; }
}
