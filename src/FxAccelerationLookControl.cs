/*
 * Tilts a camera from device accelerometer readings while keeping it orbiting a fixed focus point.
 * OnEnable captures the starting rotation as the view anchor and a point focusDistance ahead. Each
 * LateUpdate smooths the rounded reading and turns the change into an accumulated rotation. It
 * clamps that rotation's look direction to xRange and yRange, then places the camera focusDistance
 * behind the focus point along its new forward. After more than 20 consecutive steady frames,
 * Rollback eases the tilt back toward the anchor.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FxAccelerationLookControl : MonoBehaviour
{
	public float focusDistance = 20f;

	public float smoothDamp = 0.2f;

	public Vector2 xRange = new Vector2(-0.1f, 0.1f);

	public Vector2 yRange = new Vector2(-0.1f, 0.1f);

	public Vector2 rotateMultiplier = new Vector2(0.4f, 0.25f);

	private Vector3 mLastAcceleration = Vector3.zero;

	private Vector3 mTargetAcceleration = Vector3.zero;

	private Vector3 mFocusPoint;

	private Vector3 mInitAcceleration;

	private Vector3 mUnClampedForward;

	private Transform mTransform;

	private Quaternion mViewAnchor;

	private Quaternion mTotalRotation;

	private Quaternion mInitRotation;

	private int steadyFrameCount;

	private int clampFrameCount;

	private void Awake()
	{
		this.mTransform = base.transform;
		// Disables itself on device models whose lowercased name contains this substring, so
		// LateUpdate never runs there.
		if (SystemInfo.deviceModel.ToLower().Contains("meizu"))
		{
			base.enabled = false;
		}
	}

	private void OnEnable()
	{
		this.mViewAnchor = this.mTransform.localRotation;
		this.mFocusPoint = this.mTransform.position + this.mTransform.forward * this.focusDistance;
		this.mLastAcceleration = this.GetUnityCoordLandscapeAcceleration();
		this.mTargetAcceleration = this.mLastAcceleration;
		this.mTotalRotation = Quaternion.identity;
		this.mInitRotation = Quaternion.identity;
	}

	private void LateUpdate()
	{
		Vector3 unityCoordLandscapeAcceleration = this.GetUnityCoordLandscapeAcceleration();
		// A reading within 0.05 of the smoothed value on every axis counts as steady, and the pose
		// is reapplied with no new rotation.
		if (this.IsAccelerationEqual(this.mLastAcceleration, unityCoordLandscapeAcceleration, 0.05f))
		{
			this.steadyFrameCount++;
			if (this.steadyFrameCount > 20)
			{
				this.Rollback();
			}
			this.mTransform.localRotation = this.mViewAnchor * this.mTotalRotation;
			this.mTransform.position = this.mFocusPoint - this.mTransform.forward * this.focusDistance;
			return;
		}
		this.mTargetAcceleration = unityCoordLandscapeAcceleration;
		// Re-derives the anchor by removing the accumulated tilt from the current rotation, so the
		// base view follows whatever rotation the transform now has.
		this.mViewAnchor = this.mTransform.localRotation * Quaternion.Inverse(this.mTotalRotation);
		this.mInitRotation = this.mTotalRotation;
		this.mInitAcceleration = this.mLastAcceleration;
		if (this.IsAccelerationEqual(this.mLastAcceleration, this.mTargetAcceleration, 0.01f))
		{
			this.mTransform.localRotation = this.mViewAnchor * this.mTotalRotation;
			this.mTransform.position = this.mFocusPoint - this.mTransform.forward * this.focusDistance;
			return;
		}
		this.steadyFrameCount = 0;
		// Moves only smoothDamp of the way toward the reading, e.g. 0 toward 0.5 gives 0.1. Later
		// frames keep entering this path until the smoothed value is within 0.05.
		this.mLastAcceleration = Vector3.Lerp(this.mLastAcceleration, this.mTargetAcceleration, this.smoothDamp);
		Quaternion lhs = Quaternion.FromToRotation(this.mLastAcceleration, this.mInitAcceleration);
		this.mTotalRotation = lhs * this.mTotalRotation;
		this.mUnClampedForward = this.mTotalRotation * Vector3.forward;
		// Dividing by z projects the look direction onto the z = 1 plane, so x and y become slopes
		// that the multipliers scale and the ranges clamp; e.g. x 0.3 times 0.4 is 0.12, clamped
		// to 0.1.
		this.mUnClampedForward /= this.mUnClampedForward.z;
		this.mUnClampedForward.x *= this.rotateMultiplier.x;
		this.mUnClampedForward.y *= this.rotateMultiplier.y;
		Vector3 forward = this.mUnClampedForward;
		forward.x = Mathf.Clamp(forward.x, this.xRange.x, this.xRange.y);
		forward.y = Mathf.Clamp(forward.y, this.yRange.x, this.yRange.y);
		this.mTotalRotation = Quaternion.LookRotation(forward);
		this.mTransform.localRotation = this.mViewAnchor * this.mTotalRotation;
		this.mTransform.position = this.mFocusPoint - this.mTransform.forward * this.focusDistance;
	}

	private void Rollback()
	{
		// Each call moves 1% toward no tilt, and rebuilding from the forward vector drops any
		// roll.
		this.mTotalRotation = Quaternion.Lerp(this.mTotalRotation, Quaternion.identity, 0.01f);
		this.mUnClampedForward = this.mTotalRotation * Vector3.forward;
		this.mTotalRotation = Quaternion.LookRotation(this.mUnClampedForward);
		this.mTransform.localRotation = this.mViewAnchor * this.mTotalRotation;
		this.mTransform.position = this.mFocusPoint - this.mTransform.forward * this.focusDistance;
	}

	private bool IsAccelerationEqual(Vector3 a, Vector3 b, float threshold)
	{
		// True only when every axis differs by at most threshold in either direction.
		return a.x - b.x <= threshold && a.x - b.x >= -threshold && a.y - b.y <= threshold && a.y - b.y >= -threshold && a.z - b.z <= threshold && a.z - b.z >= -threshold;
	}

	private Vector3 GetUnityCoordLandscapeAcceleration()
	{
		Vector3 acceleration = Input.acceleration;
		acceleration.z = -acceleration.z;
		acceleration.x = this.StripFloat(acceleration.x);
		acceleration.y = this.StripFloat(acceleration.y);
		acceleration.z = this.StripFloat(acceleration.z);
		return acceleration;
	}

	/// <summary>
	/// Rounds to two decimals: 0.127 gives 12.7, fraction 0.7, so 0.13. For negatives the fraction
	/// is negative, so -0.127 gives -0.12.
	/// </summary>
	private float StripFloat(float a)
	{
		float scaled = a * 100f;
		int truncated = (int)scaled;
		float fraction = scaled - (float)truncated;
		return (float)((fraction <= 0.5f) ? truncated : (truncated + 1)) * 0.01f;
	}
}
