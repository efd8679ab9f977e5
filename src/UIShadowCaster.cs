using UnityEngine;

/// <summary>
/// The shadow of the models shown in the UI scene: a camera on this object draws the UIRole layer's
/// depth into a texture, and a projector from the same place lays it on the UIScene floor.
/// </summary>
public class UIShadowCaster : MonoBehaviour
{
    public float shadowStrength = 0.5f;

    Camera mLightCam;
    Projector mShadowProjector;
    RenderTexture mRenderTexture;
    Material mProjectorMaterial;

    void Awake()
    {
        // R8 is enough for one channel of depth; ARGB32 is the fallback, and with neither no shadow
        // is set up.
        if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.R8))
        {
            mRenderTexture = RenderTexture.GetTemporary(256, 256, 24, RenderTextureFormat.R8);
        }
        else if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB32))
        {
            mRenderTexture = RenderTexture.GetTemporary(256, 256, 24, RenderTextureFormat.ARGB32);
        }
        else
        {
            return;
        }

        mProjectorMaterial = new Material(Shader.Find("Hidden/ShadowProjector"));
        mProjectorMaterial.mainTexture = mRenderTexture;
        mProjectorMaterial.SetFloat("_ShadowStrength", shadowStrength);

        mLightCam = gameObject.AddComponent<Camera>();
        mLightCam.backgroundColor = Color.white;
        mLightCam.orthographic = true;
        mLightCam.targetTexture = mRenderTexture;
        mLightCam.SetReplacementShader(Shader.Find("Hidden/EyeDepth"), null);
        mLightCam.cullingMask = (1 << LayerMask.NameToLayer("UIRole"));

        mShadowProjector = gameObject.AddComponent<Projector>();
        mShadowProjector.orthographic = true;
        mShadowProjector.material = mProjectorMaterial;
        mShadowProjector.ignoreLayers = ~(1 << LayerMask.NameToLayer("UIScene"));
    }

    /// <summary>
    /// Half the height the shadow covers, for the camera and the projector alike.
    /// </summary>
    public void SetCameraSize(float size)
    {
        if (mLightCam != null)
        {
            mLightCam.orthographicSize = size;
        }
        if (mShadowProjector != null)
        {
            mShadowProjector.orthographicSize = size;
        }
    }

    public void SetShadowStrength(float strength)
    {
        shadowStrength = strength;
        if (mProjectorMaterial != null)
        {
            mProjectorMaterial.SetFloat("_ShadowStrength", strength);
        }
    }

    void OnDestroy()
    {
        if (mRenderTexture != null)
        {
            RenderTexture.ReleaseTemporary(mRenderTexture);
            mRenderTexture = null;
        }
    }
}
