/*
 * Follows the tagged leader with a camera that orbits it at a fixed yaw. The camera is driven by
 * ManualUpdate calls from its owner, not by Unity's Update. Start replaces most inspector values,
 * reads scene-specific angles, configures the main camera and saves the fog settings. Each
 * ManualUpdate reads wheel or pinch zoom into mZoomLerp and one-finger drags into target tilt and
 * yaw. It then eases the rotation and places the camera behind the point from GetLeaderPos.
 * Setting IsStopCameraCtrl hands control to CgCameraMoveUpdate, and OnDestroy restores the fog and
 * removes the depth-of-field component.
 */
using System;
using UnityEngine;

public class PlayerCamera : ManualUpdateBehaviour
{
	public float	yOffset = 1.5f;

	public float	maxZoomDist = 20f;
	public float	minZoomDist = 7f;
	public float	xAngle = 35f;
	public float	fov = 35f;
	public float	farClip = 45f;
	public float	closeDist = 1.5f;
	public float	closeHeight = 0.2f;
	public float	closeXAngle = 15f;
	public float	closeFov = 50f;
	public float	closeFarClip = 35f;
	/// <summary>
	/// Zoom fraction from 0 to 1 between minZoomDist and maxZoomDist. For example, 0.6875 with
	/// Start's 5 and 18 gives 5 + 0.6875 * 13 ≈ 13.94 units behind the target.
	/// </summary>
	public float	mZoomLerp = 0.6875f;
	public bool 	CanRotationY = false;//是否允许拖动旋转视角
	int 			mGroundLayer = -1;

	Transform		mLeader, mLeaderBody;
	Transform		mCameraTrans;
	Camera			mCamera;
	Vector3			mLastLeaderPos;
	Vector3			mLastLeaderBodyPos;
	Quaternion		mZoomRotation;
	Quaternion		mCloseRotation;
	Vector3			mMinZoomOffset;
	Vector3			mCloseOffset;
	Vector3			mCameraHorizontalForward;
	float			mLastCloseLerp;
	float			mCloseLerp;
	bool			mFogEnabled;
	float			mFogStart;
	float			mFogEnd;

	[HideInInspector]
	public bool haveBloom;
	[HideInInspector]
	public float threshold = 0.25f;
	[HideInInspector]
	public float intensity = 0.75f;
	[HideInInspector]
	public float blurSize = 1f;
	[HideInInspector]
	public int blurIterations = 1;
	[HideInInspector]
	public string fastBloomShader = string.Empty;
	[HideInInspector]
	public UnityStandardAssets.ImageEffects.BloomOptimized.BlurType blurType = UnityStandardAssets.ImageEffects.BloomOptimized.BlurType.Standard;
	bool mCameraBloomEnabled = false;
	FxDepthOfField mDofScript = null;

	bool _isStopCameraCtrl;
	public EventDelegate.Callback CgCameraMoveUpdate;

	/// <summary>
	/// Setting this to either value switches off an enabled depth-of-field effect and clears the
	/// depth texture. While it is true, ManualUpdate skips input and placement entirely.
	/// </summary>
	public bool IsStopCameraCtrl
	{
		get {
			return _isStopCameraCtrl;
		}
		set {
			_isStopCameraCtrl = value;
			if (mDofScript != null)
			{
				if (mDofScript.enabled == true)
				{
					mDofScript.enabled = false;
					mCamera.depthTextureMode = DepthTextureMode.None;
				}
			}
		}
	}

	protected override void Start()
	{
		base.Start();
		// These fixed values overwrite whatever the inspector holds for the same fields, so the
		// inspector settings for them do not take effect at runtime.
		yOffset = 1.2f;

		closeDist = 4f;
		closeHeight = 1.8f;
		closeXAngle = 15f;
		closeFov = 50;
		closeFarClip = 35;
		xAngle = 40;
		minZoomDist = 5;
		maxZoomDist = 18;

		// Angel temple scenes take tilt and minimum distance from a comma-separated system
		// parameter. For example, "30,10" gives xAngle 30 and minZoomDist 10. With fewer than two
		// fields the fallback is 5 and 18.
		if(AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1) == AldaRix.GameFramework.Logic.SceneUIClasses.AngelTemple)
		{
            string[] val = ConfigSystemParam.GetSystemParamByName("AngelTempleCamrea", true).Split(',');
            if (val.Length >= 2)
            {
                xAngle = AldaRix.GameEngine.Logic.Global.SafeConvertToFloat( val[0] );
                minZoomDist = AldaRix.GameEngine.Logic.Global.SafeConvertToFloat( val[1] );
            }
            else
            {
				xAngle = 5;
				minZoomDist = 18;
            }
		}

		// Drag tilt limits, replacing the field initializers of 20 and 70.
		maxRotationX = 50f;
		minRotationX = 10f;

		// 设置滑动比例
		float ratio = 750.0f / Screen.width;
		// Drag deltas are divided by this value. A 750-pixel-wide screen gives 2 and a 1500-pixel
		// screen gives 1, so a 30-pixel vertical drag there tilts 30 degrees.
		changeCameraVal = 2 * ratio;

		// A bit mask, not a layer index, used by the raycast fallback in GetLeaderPos.
		mGroundLayer = 1 << LayerMask.NameToLayer("Non-Barrier");

		// Falls back to Camera.main when the global camera is unset; the lines after this assume
		// one of them exists.
		mCamera = AldaRix.GameEngine.Logic.Global.MainCamera;
		if (!mCamera)
		{
			mCamera = Camera.main;
		}

		mCameraTrans = mCamera.transform;
		// Both rotations use a fixed yaw of 45 degrees, and the ground-plane forward below is
		// derived from that orientation.
		mZoomRotation = Quaternion.Euler(xAngle, 45.0f, 0);
		mCloseRotation = Quaternion.Euler(closeXAngle, 45.0f, 0);

		mCamera.fieldOfView = fov;
		mCamera.farClipPlane = farClip;
		mCamera.ResetProjectionMatrix();

		mCameraTrans.rotation = mZoomRotation;
		mCameraHorizontalForward = Vector3.Cross(Vector3.up, mCameraTrans.right).normalized;
		mMinZoomOffset = -mCameraTrans.forward * minZoomDist;

		// The saved fog state is put back in OnDestroy.
		mCamera.backgroundColor = RenderSettings.fogColor;
		mFogEnabled = RenderSettings.fog;
		mFogEnd = RenderSettings.fogEndDistance;
		mFogStart = RenderSettings.fogStartDistance;

		// Depth of field is added only on top-tier devices and starts disabled, so every use of
		// mDofScript checks it for null.
		if (AldaRix.GameEngine.Logic.LGQualityManager.DeviceLevel == AldaRix.GameEngine.Logic.LGQualityManager.LGQualityStandard.Top)
		{
			mDofScript = mCamera.gameObject.AddComponent<FxDepthOfField>();
			mDofScript.enabled = false;
		}
	}

	private Vector3 MouseStartPos = new Vector3();
	private Vector3 MouseEndPos = new Vector3();
	private Vector3 mouseDeltaPos = new Vector3();
	/// <summary>
	/// Smoothed tilt in degrees. Zero marks it as not yet seeded; see ManualUpdate.
	/// </summary>
	private float LastRotationX;
	private float LastRotationY = 45; // 记录上一个摄像头的Y坐标
	private bool MouseIsDown = false;
	private float LerpRotationX;
	private float LerpRotationY = 45;
	public float minRotationX = 20;
	public float maxRotationX = 70;
	/// <summary>
	/// Fraction of the remaining tilt gap closed per update. For example, easing from 40 toward 50
	/// with 0.08 gives 40.8 next.
	/// </summary>
	public float mLerpRotationX = 0.08f;
	public float changeCameraVal = 1;
	float PreUpdateTime = 0;
	public override void ManualUpdate()
    {
        // Returns only when a scene exists but the leader or its 3D object is missing. With no
        // Data or GameScene it continues, and GetLeaderPos decides.
        if (AldaRix.GameEngine.Logic.Global.Data != null 
		    && AldaRix.GameEngine.Logic.Global.Data.GameScene != null
		    && (AldaRix.GameEngine.Logic.Global.Data.GameScene.Leader == null ||
            	AldaRix.GameEngine.Logic.Global.Data.GameScene.Leader.The3DGameObject == null ))
        {
            return;
        }

		if (IsStopCameraCtrl == true)
		{
			// While control is stopped, the callback runs only when CgCtrl reports a count of
			// zero.
			if (CgCameraMoveUpdate != null && AldaRix.GameFramework.Logic.Super.CgCtrl != null)
			{
				if (AldaRix.GameFramework.Logic.Super.CgCtrl.GetCount() == 0)
				{
					CgCameraMoveUpdate();
				}
			}
			
			return;
		}
		// Wheel input is halved, and a detected pinch below overwrites it for this update.
		float scrollInput = Input.GetAxis("Mouse ScrollWheel") * 0.5f;
        // 对于UI 不做响应
        if (Input.touchCount == 2)
        {
        	if (Input.GetTouch(0).phase == TouchPhase.Moved || 
				Input.GetTouch(1).phase == TouchPhase.Moved)
			{
				if (MainGame._current.HasUITouch == false)
				{
					//不算技能按钮
					bool b = false;
					JoystickLogic lJoystickLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_JoystickLogic;
					if (lJoystickLogic != null && lJoystickLogic.isOpen() && lJoystickLogic.CurrPressed)
					{
						b = true;
					}
					if (b == false)
					{
			            Vector2 p1 = Input.GetTouch(0).deltaPosition;
			            Vector2 p2 = Input.GetTouch(1).deltaPosition;

			            float mag1 = p1.magnitude;
			            
			            float mag2 = p2.magnitude;

			            // A pinch needs one finger moving more than 1 pixel. Zero magnitudes
			            // become 1 so the division that normalises the directions never divides by
			            // zero.
			            if (mag1 > 1 || mag2 > 1)
			            {
			                if (mag1 <= 0)
			                {
			                    mag1 = 1;
			                }
			                if (mag2 <= 0)
			                {
			                    mag2 = 1;
			                }
			                float p = Vector2.Dot(p1/mag1, p2/mag2);
			                // Fingers count as pinching only when moving roughly opposite, with a
			                // direction dot below -0.5. Comparing finger 0's motion with the
			                // offset from finger 1 decides spread or close. For example, deltas of
			                // 10 and 12 pixels give a scroll of ±0.22.
			                if (p < -0.5f)
			                {
			                    Vector2 delta = Input.GetTouch(0).position - Input.GetTouch(1).position;
			                    p = Vector2.Dot(delta.normalized, p1.normalized);
			                    if (p > 0)
			                    {
			                        //设置放大状态
			                        scrollInput = (mag1 + mag2) * 0.01f;

			                    }
			                    else
			                    {
			                        //设置缩小状态
			                        scrollInput = -(mag1 + mag2) * 0.01f;
			                    }
			                }

			            }
			        }
			    }
            }
        }

        

        if ( Input.touchCount == 1 )
        {
        	if ( Input.GetTouch(0).phase == TouchPhase.Moved )
        	{
				JoystickLogic lJoystickLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_JoystickLogic;
				bool  b = false;
				if (lJoystickLogic != null && lJoystickLogic.isOpen() && lJoystickLogic.CurrPressed)
				{
					b = true;
				}

				// Drags rotate only in the middle half of the screen. For example, on a 1000-pixel
				// width, x must lie from 250 to 750.
				if (Screen.width * 0.250f <= Input.GetTouch(0).position.x && Screen.width * 0.750f >= Input.GetTouch(0).position.x)
				{

					if (b == false && MainGame._current.HasUITouch == false)
					{
			            Vector2 p1 = Input.GetTouch(0).deltaPosition;
			            // Yaw accumulates from LastRotationY at one fifth of the tilt sensitivity.
			            // Tilt starts from the current rotation's angle and is clamped to the
			            // limits, 10 to 50 after Start.
			            LerpRotationY = LastRotationY + p1.x/changeCameraVal/5;

			            LerpRotationX = mZoomRotation.eulerAngles.x - p1.y/changeCameraVal;
			            LerpRotationX = Mathf.Max( minRotationX, Mathf.Min( maxRotationX, LerpRotationX ) );
			            
			        }
			    }
        	}
        }


        

		// Positive scroll zooms in by lowering mZoomLerp, and going below 0 moves the overshoot
		// into mCloseLerp. Leaving close view moves it back the same way.
		if (scrollInput != 0)
		{
			if (mCloseLerp > 0)
			{
				mCloseLerp += scrollInput;
				if (mCloseLerp > 1)
				{
					mCloseLerp = 1;
				}
				else if (mCloseLerp < 0)
				{
					mZoomLerp = -mCloseLerp;
					mCloseLerp = 0;
				}
			}
			else
			{
				mZoomLerp -= scrollInput;
				if (mZoomLerp > 1)
				{
					mZoomLerp = 1;
				}
				else if (mZoomLerp < 0)
				{
					mCloseLerp = -mZoomLerp;
					mZoomLerp = 0;
				}
			}
		}

		Vector3 leaderPos = GetLeaderPos();

		// (-1,-1,-1) is GetLeaderPos's marker for having neither a leader nor a body transform, so
		// the camera is left where it is.
		if (leaderPos.x == -1 && leaderPos.y == -1 && leaderPos.z== -1)
		{
			return;
		}



		// A nonzero mCloseLerp is cleared in the else branch, so zoom overshoot into close view is
		// dropped before the camera is placed.
		if (mCloseLerp == 0)
		{
			if (mLastCloseLerp != 0)
			{
				mLastCloseLerp = 0;
				mCamera.fieldOfView = fov;
				mCamera.farClipPlane = farClip;
				mCamera.ResetProjectionMatrix();
				RenderSettings.fog = mFogEnabled;
				RenderSettings.fogStartDistance = mFogStart;
				RenderSettings.fogEndDistance = mFogEnd;

				if (mDofScript != null)
				{
					mDofScript.enabled = false;
					mCamera.depthTextureMode = DepthTextureMode.None;
				}
			}
		}
		else
		{
			mCloseLerp = 0;
		}

		if (LastRotationX == 0) // 当X等于0的时候 一上来Y是固定的值
		{
			// Until the first drag both values stay 0 and the yaw target stays 45, so the block
			// below is skipped and Start's rotation is kept.
			LastRotationX = LerpRotationX;
		}


        
        // Tilt eases toward its target by mLerpRotationX each update, while yaw jumps straight to
        // its target and is applied only when CanRotationY is set.
        if ( LastRotationX != LerpRotationX || LastRotationY != LerpRotationY ) // 当X发生变化 插值计算 检测是否发生了改变
		{
			// 旋转

            LastRotationX =  Mathf.Lerp( LastRotationX, LerpRotationX, mLerpRotationX );
            LastRotationY = LerpRotationY;
            if (CanRotationY)
            {
                mZoomRotation = Quaternion.Euler( LastRotationX, LastRotationY, 0 );
            }
            else
            {
            	mZoomRotation = Quaternion.Euler( LastRotationX, 45, 0 );
            }
		}


		
        {
        	// 设置相机方向
        	mCameraTrans.rotation = mZoomRotation;

			// 设置相机位置
			Vector3 newPos = leaderPos - mCameraTrans.forward *
				Mathf.Lerp(minZoomDist, maxZoomDist, mZoomLerp);
			
			mCameraTrans.position = newPos;
        }

	}





	/// <summary>
	/// Caches the Leader-tagged transform and its first child skinned mesh whose name contains
	/// Skeleton, retrying while either is missing. Without a leader it raycasts 50 units from the
	/// main camera's view centre onto the ground mask. The result is raised by yOffset, but the
	/// method returns (-1,-1,-1) when neither transform exists.
	/// </summary>
	private Vector3 GetLeaderPos()
	{

		if (!mLeaderBody || !mLeader)
		{
			if (!mLeader)
			{
				GameObject leader = GameObject.FindGameObjectWithTag("Leader");
				if (leader)
				{
					mLeader = leader.transform;
				}
			}
			if (mLeader)
			{
				SkinnedMeshRenderer[] smrs;
				int i;

				smrs = mLeader.GetComponentsInChildren<SkinnedMeshRenderer>();
				for (i = 0; i < smrs.Length; i++)
				{
					if (smrs[i].name.Contains("Skeleton"))
					{
						mLeaderBody = smrs[i].transform;
						break;
					}
				}
			}
		}


		if (mLeader)
		{
			mLastLeaderPos = mLeader.position;
		}
		else
		{
			if (Camera.main)
			{
				Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 1));
				RaycastHit hitInfo;

				if (Physics.Raycast(ray, out hitInfo, 50, mGroundLayer))
				{
					mLastLeaderPos = hitInfo.point;
				}
			}
		}
		mLastLeaderPos.y += yOffset;

		if (mLeaderBody)
		{
			mLastLeaderBodyPos = mLeaderBody.position;
		}
		else
		{
			mLastLeaderBodyPos = mLastLeaderPos;
		}

		if (mLeaderBody == null && mLeader == null)
		{
			return new Vector3(-1, -1, -1);
		}

		return mLastLeaderPos;
	}

	/// <summary>
	/// Restores the fog captured in Start and removes the added depth-of-field component, leaving
	/// the shared camera without a depth texture mode.
	/// </summary>
	void OnDestroy()
	{
		RenderSettings.fog = mFogEnabled;
		RenderSettings.fogStartDistance = mFogStart;
		RenderSettings.fogEndDistance = mFogEnd;
		if (this.mDofScript != null)
		{
			UnityEngine.Object.Destroy(mDofScript);
			mCamera.depthTextureMode = DepthTextureMode.None;
		}
	}
}
