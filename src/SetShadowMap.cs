/*
 * Gives the leader a real-time shadow. A light camera that sees only the Leader layer renders
 * through a depth replacement shader into a 256x256 temporary texture, and a projector on the same
 * object casts it onto ground and building layers. Awake can also swap in near lightmaps or turn
 * the main light into a point light. SetShadowVisibility builds or tears down the shadow whenever
 * the quality setting, hide flag or pause state changes. LateUpdate keeps the caster and point
 * light on the leader and rebuilds a lost texture.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;

public class SetShadowMap : MonoBehaviour
{
	public bool			castShadow = true;
	public Vector3		castDirection = new Vector3(1, -1, 1);
	public float		shadowBias = 0.3f;
	public float		shadowStrength = 0.5f;
	public Color		pointLightColor = Color.white;
	public float		pointLightIntensity = 1.0f;
	public float		pointLightFading = 20.0f;
	public bool			usePointLight = true;
	public Texture2D[]	shadowMaps;

	int 				mGroundLayer = -1;
	bool				oldUsePointLight = false;
	Transform			mLightTrans;
	Light				mMainLight;
	Transform			mCasterTrans;
	Camera				mLightCam;
	Projector			mShadowProjector;
	RenderTexture		mShadowMap;
	Material			mProjectorMaterial;
	bool				mInited = false;
	bool				mShadowSupported = false;
	bool				mHideShadow = false;
	int					mSMCreatedFrame = 0;
	Vector3				mLastLeaderPos = Vector3.zero;
	Transform			mLeaderTrans;

	void Awake()
	{
		// ARGBHalf is preferred with Default as the fallback, the same order CreateShadowMap uses.
		mShadowSupported = SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf) ||
			SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Default);

		GameObject go = GameObject.FindGameObjectWithTag("MainLight");
		if (go != null)
		{
			mMainLight = go.GetComponent<Light>();
			if (mMainLight != null)
			{
				mLightTrans = mMainLight.transform;
			}
		}

		// Supplied maps replace each lightmap's near texture by index and keep the far ones. For
		// example, 3 lightmaps with 2 maps leave the third near texture null. Supplying any maps
		// disables the point light.
		if (shadowMaps != null && shadowMaps.Length > 0)
		{
			LightmapData[] lightmaps;
			int i;

			LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;
			lightmaps = new LightmapData[LightmapSettings.lightmaps.Length];
			for (i = 0; i < lightmaps.Length; i++)
			{
				lightmaps[i] = new LightmapData
				{
					lightmapFar = LightmapSettings.lightmaps[i].lightmapFar,
					lightmapNear = i >= shadowMaps.Length ? null : shadowMaps[i],
				};
			}
			LightmapSettings.lightmaps = lightmaps;
			usePointLight = false;
		}

		if (usePointLight)
		{
			if (mMainLight != null)
			{
				mMainLight.type = LightType.Point;
			}
			LightmapSettings.lightmapsMode = LightmapsMode.CombinedDirectional;
			// The w component is a falloff factor from pointLightFading. For example, 20 gives 9 /
			// (400 - 4) ≈ 0.0227.
			Shader.SetGlobalVector("_PointParams", new Vector4(
				pointLightColor.r * pointLightIntensity,
				pointLightColor.g * pointLightIntensity,
				pointLightColor.b * pointLightIntensity,
				9 / ((pointLightFading * pointLightFading) - 4)));
			Shader.EnableKeyword("_POINT_LIGHT");
		}
		else
		{
			Shader.DisableKeyword("_POINT_LIGHT");
		}

		bool attachShadow = (mShadowSupported && castShadow && LGQualityManager.ShadowEnabled);
		if (attachShadow)
		{
			InitShadowCaster();
			CreateShadowMap();
			SetShadowCaster();
		}

		// Stays subscribed for the component's lifetime; OnDestroy removes the handler.
		LGQualityManager.OnShadowSettingChanged += OnShadowSettingChanged;
	}
	
	/// <summary>
	/// Retries the light lookup when Awake found no light, then re-aims the caster if one exists;
	/// it never creates a caster.
	/// </summary>
	void Start()
	{
		if (mMainLight == null)
		{
			// Find main light again
			GameObject go = GameObject.FindGameObjectWithTag("MainLight");
			if (go != null)
			{
				mMainLight = go.GetComponent<Light>();
				if (mMainLight != null)
				{
					mLightTrans = mMainLight.transform;
					if (usePointLight)
					{
						mMainLight.type = LightType.Point;
					}
				}
				
				bool attachShadow = (mShadowSupported && castShadow && LGQualityManager.ShadowEnabled);
				if (attachShadow)
				{
					SetShadowCaster();
				}
			}
		}		
	}

	/// <summary>
	/// The camera and projector share one object with the same orthographic size 2 and clip range 0
	/// to 8, so the area the camera renders matches the area the projector covers. The projector
	/// ignores every layer except Non-Barrier and Building.
	/// </summary>
	void InitShadowCaster()
	{
		GameObject casterObj = new GameObject("Shadow Caster");
		mCasterTrans = casterObj.transform;
		mProjectorMaterial = new Material(Shader.Find("Hidden/ShadowProjector"));

		mLightCam = casterObj.AddComponent<Camera>();
		mLightCam.backgroundColor = Color.white;
		mLightCam.orthographic = true;
		mLightCam.SetReplacementShader(Shader.Find("Hidden/EyeDepth"), "RenderType");
		mLightCam.cullingMask = 1 << LayerMask.NameToLayer("Leader");
		mLightCam.orthographicSize = 2;
		mLightCam.nearClipPlane = 0;
		mLightCam.farClipPlane = 8;

		mShadowProjector = casterObj.AddComponent<Projector>();
		mShadowProjector.orthographic = true;
		mShadowProjector.material = mProjectorMaterial;
		mShadowProjector.ignoreLayers = ~((1 << LayerMask.NameToLayer("Non-Barrier")) | (1 << LayerMask.NameToLayer("Building")));
		mShadowProjector.orthographicSize = 2;
		mShadowProjector.nearClipPlane = 0;
		mShadowProjector.farClipPlane = 8;

		mInited = true;
	}

	/// <summary>
	/// Replaces any previous texture and wires the new one into both the projector material and the
	/// light camera. It records the frame so LateUpdate does not treat a texture made this frame as
	/// lost.
	/// </summary>
	void CreateShadowMap()
	{
		if (mCasterTrans == null || !mShadowSupported)
		{
			return;
		}
		if (mShadowMap != null)
		{
			RenderTexture.ReleaseTemporary(mShadowMap);
			mShadowMap = null;
		}
	    
		if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf))
		{
			mShadowMap = RenderTexture.GetTemporary(256, 256, 24, RenderTextureFormat.ARGBHalf);
		}
		else
		{
			mShadowMap = RenderTexture.GetTemporary(256, 256, 24, RenderTextureFormat.Default);
		}

		if (mProjectorMaterial != null)
		{
			mProjectorMaterial.mainTexture = mShadowMap;
		}
		
		if (mLightCam != null)
		{
			mLightCam.targetTexture = mShadowMap;
			mLightCam.enabled = true;
		}

		mSMCreatedFrame = Time.frameCount;
	}

	/// <summary>
	/// Besides freeing the texture, this disables the light camera and clears its target, so
	/// nothing renders into a released texture.
	/// </summary>
	void ReleaseShadowMap()
	{
		if (mShadowMap != null)
		{
			RenderTexture.ReleaseTemporary(mShadowMap);
		}
		mShadowMap = null;

		if (mLightCam != null)
		{
			mLightCam.targetTexture = null;
			mLightCam.enabled = false;
		}

		if (mProjectorMaterial != null)
		{
			mProjectorMaterial.mainTexture = null;
		}
	}

	/// <summary>
	/// Textures are freed while the app is paused and rebuilt from the current settings on resume.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			ReleaseShadowMap();
		}
		else
		{
			SetShadowVisibility();
		}
	}
	
	void OnDestroy()
	{
		if (mProjectorMaterial != null)
		{
			GameObject.Destroy(mProjectorMaterial);
		}
		if (mLightCam != null)
		{
			mLightCam.targetTexture = null;
		}
		if (mShadowMap != null)
		{
			RenderTexture.ReleaseTemporary(mShadowMap);
			mShadowMap = null;
		}
		LGQualityManager.OnShadowSettingChanged -= OnShadowSettingChanged;
	}

	public void SetHideShadow(bool hide)
	{
		mHideShadow = hide;
		SetShadowVisibility();
	}

	void OnShadowSettingChanged()
	{
		// The static event can still call this handler after Unity has destroyed the component,
		// and Unity's overloaded equality then reports this as null.
		if (null == this) return;
		SetShadowVisibility();
	}

	void SetShadowVisibility()
	{
		// The projected shadow needs support, the caster flag, the quality setting and no hide
		// request. The leader's fake shadow is used only when not hidden and shadows are off by
		// flag or quality, not when unsupported.
		bool attachShadow = (mShadowSupported && !mHideShadow && castShadow && LGQualityManager.ShadowEnabled);
		if (attachShadow)
		{
			if (!mCasterTrans)
			{
				InitShadowCaster();
			}
			CreateShadowMap();
			mCasterTrans.gameObject.SetActive(true);
			SetShadowCaster();
		}
		else
		{
			if (mCasterTrans)
			{
				mCasterTrans.gameObject.SetActive(false);
			}
			ReleaseShadowMap();
		}

		bool fakeShadowEnable = !mHideShadow && (!castShadow || !LGQualityManager.ShadowEnabled);
		if (AldaRix.GameEngine.Logic.Global.Data.GameScene != null && AldaRix.GameEngine.Logic.Global.Data.GameScene.Leader != null)
		{
			AldaRix.GameEngine.Logic.Global.Data.GameScene.Leader.SetFakeShadowEnable(fakeShadowEnable);
		}
	}

	/// <summary>
	/// Aims the caster along the main light, looked up again on each call, and pushes
	/// shadowStrength into the material.
	/// </summary>
	void SetShadowCaster()
	{
		if (mCasterTrans)
		{
			GameObject mainLight = GameObject.FindGameObjectWithTag("MainLight");
			if (mainLight != null)
			{
				mCasterTrans.rotation = mainLight.transform.rotation;
			}
		}
		if (mProjectorMaterial)
		{
			mProjectorMaterial.SetFloat("_ShadowStrength", shadowStrength);
		}
	}

	void LateUpdate()
	{
		if (!mInited)
		{
			return;
		}
		if (mCasterTrans && mCasterTrans.gameObject.activeInHierarchy)
		{
			// For example, with forward pointing straight down, the caster sits 3 units above the
			// leader: 2 back along forward plus 1 up.
			mCasterTrans.position = GetLeaderWorldPos() - mCasterTrans.forward * 2.0f + Vector3.up;
		}
		if (mMainLight && mMainLight.type == LightType.Point)
		{
			// A point main light trails 2 units above the leader.
			mLightTrans.position = GetLeaderWorldPos() + new Vector3(0, 2.0f, 0);
		}
		if (mLightCam != null && mLightCam.isActiveAndEnabled)
		{
			// A temporary texture can lose its contents, reported by IsCreated as false. It is
			// then rebuilt, but never in the frame it was created.
			if (mShadowMap && !mShadowMap.IsCreated() && Time.frameCount != mSMCreatedFrame)
			{
				ReleaseShadowMap();
				CreateShadowMap();
			}
			
			if (!mShadowSupported && mCasterTrans)
			{
			    mCasterTrans.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Uses the cached Leader-tagged transform, or else a 50-unit ray from the main camera's
	/// centre. mGroundLayer stays -1 here, so the ray tests every layer, and the last known
	/// position is kept when both lookups fail.
	/// </summary>
	Vector3 GetLeaderWorldPos()
	{
		if (mLeaderTrans == null)
		{
			GameObject leader = GameObject.FindGameObjectWithTag("Leader");
			if (leader)
			{
				mLeaderTrans = leader.transform;
			}
		}
		if (mLeaderTrans)
		{
			mLastLeaderPos = mLeaderTrans.position;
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
		return mLastLeaderPos;
	}
}
