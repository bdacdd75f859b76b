/// <summary>
/// Lists the camera modes; CameraController starts in Quarter.
/// </summary>
public enum CameraMode
{
    None,
    Quarter,
    ThirdPersonTrace,
    ThirdPersonTraceAndGyroscope,
    ThirdPartyControll,
}
