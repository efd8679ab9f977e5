/*
 * In LateUpdate, turns the camera toward focusTarget and reapplies fov, which Awake seeds from the
 * camera's starting field of view.
 */
using UnityEngine;

public class CameraFocus : MonoBehaviour
{
	public Transform focusTarget;

	private Transform mTransform;

	private Camera mCamera;

	public float fov;

	private void Awake()
	{
		this.mTransform = base.transform;
		this.mCamera = base.GetComponent<Camera>();
		this.fov = this.mCamera.fieldOfView;
	}

	private void LateUpdate()
	{
		this.mTransform.LookAt(this.focusTarget);
		this.mCamera.fieldOfView = this.fov;
	}
}
