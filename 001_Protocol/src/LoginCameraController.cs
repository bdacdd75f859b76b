using UnityEngine;

// The login scene's camera: remembers where it starts and goes back there when asked.
public class LoginCameraController : MonoBehaviour
{
    private Vector3 _position;
    private Quaternion _rotation;

    private void Awake()
    {
        _position = transform.localPosition;
        _rotation = transform.localRotation;
    }

    public void ResetCameraTransform()
    {
        transform.localPosition = _position;
        transform.localRotation = _rotation;
    }
}
