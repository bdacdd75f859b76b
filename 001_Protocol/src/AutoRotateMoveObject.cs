/*
 * Orbits this object each frame around the Anchor's position, or the origin when there is no
 * Anchor, keeping its current distance and turning toward that point. The injected camera's
 * Rotation follows the yaw of the CameraPos child. Update does nothing while the camera
 * controller's gyro target is a different object.
 */
using Zenject;
using UnityEngine;

public class AutoRotateMoveObject : MonoBehaviour
{
	public Transform Anchor;

	[Inject] private DiContainer _container;

	[Range(0f, 360f)]
	private float _rotation;
	
	/// <summary>
	/// Applied per frame, not per second: at 60 frames a second the target yaw drops by 9 degrees
	/// each second.
	/// </summary>
	private const float _rotationSpeed = -0.15f;
	private const float _adjustSpeed = 10f;

	Vector3 lookAt;
	Transform cameraTrans;
	ICamera _camera;
	CameraController _cameraController;
	GyroscopeLookAtObject lookAtObject;

	void Start()
	{
		if (null != Anchor)
		{
			lookAt = Anchor.position;
		}
		else
		{
			lookAt = Vector3.zero;
		}

		cameraTrans = transform.Find("CameraPos");

		if (null != _container) {
			_camera = _container.Resolve<ICamera>();
			_camera.Rotation = 0f;
			_cameraController = _container.Resolve<CameraController>();
		}

		lookAtObject = GetComponentInChildren<GyroscopeLookAtObject>();
	}

	
	void Update()
	{
		if (null != _cameraController && _cameraController.GyroLookAtObject != lookAtObject) {
			return;
		}
		Quaternion curRot = transform.rotation;

		Quaternion newRot = Quaternion.Euler(0f, _rotation, 0f);
		// Eases toward the target yaw; at a deltaTime of 0.02 the blend factor is 0.2.
		newRot = Quaternion.Slerp(curRot, newRot, Time.deltaTime * _adjustSpeed);
		Vector3 viewPos = newRot * Vector3.back;
		viewPos.Normalize();
		// The current distance is reused, so the orbit radius stays what it was at start.
		float distance = (lookAt - transform.position).magnitude;
		Vector3 newPos = lookAt + viewPos * distance;
		transform.position = newPos;
		transform.rotation = newRot;
		_rotation += _rotationSpeed;

		if (_camera != null) {
			_camera.Rotation = cameraTrans.rotation.eulerAngles.y;
		}
	}
}
