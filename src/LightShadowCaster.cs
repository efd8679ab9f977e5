/*
 * Builds a projected shadow for sprites. Awake creates a child of the main camera holding an
 * orthographic camera that renders the Sprites layer with a replacement shader into a 256×256
 * temporary render texture, and a Projector that casts that texture through a shadow material.
 * CloseFit then aims both along the main light and sizes them to cover the main camera's view
 * between 10 and 20 units ahead. The texture is released on pause and on destroy and requested
 * again on resume.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;

public class LightShadowCaster : MonoBehaviour
{
    public float shadowStrength;

    Transform mCasterTrans;
    Camera mLightCam;
    Projector mShadowProjector;
    Camera mMainCam;
    Transform mMainCamTrans;
    Transform mMainLightTrans;
    RenderTexture mRenderTexture;
    Material mProjectorMaterial;
    void Awake()
    {
        // Falls back to Global.MainCamera; with no camera, or no object tagged MainLight, nothing
        // is built.
        mMainCam = Camera.main;
        if (!mMainCam)
        {
            mMainCam = Global.MainCamera;
        }
        if (!mMainCam)
        {
            return;
        }
        mMainCamTrans = mMainCam.transform;
        GameObject mainLight = GameObject.FindGameObjectWithTag("MainLight");
        if (!mainLight)
        {
            return;
        }
        mMainLightTrans = mainLight.transform;

        // Parenting to the main camera keeps the caster following the camera after CloseFit places
        // it.
        GameObject go = new GameObject("Shadow Caster");
        mCasterTrans = go.transform;
        mCasterTrans.parent = mMainCamTrans;

        // Prefers single-channel R8 and falls back to ARGB32; if neither is supported setup stops
        // here and the caster object gets no camera or projector.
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

        Shader projectorShader = Shader.Find("Hidden/ShadowProjector");
        mProjectorMaterial = new Material(projectorShader);
        mProjectorMaterial.mainTexture = mRenderTexture;
        mProjectorMaterial.SetFloat("_ShadowStrength", shadowStrength);

        mLightCam = go.AddComponent<Camera>();
        // Pixels where no Sprites-layer object is drawn keep the white clear colour.
        mLightCam.clearFlags = CameraClearFlags.SolidColor;
        mLightCam.backgroundColor = Color.white;
        mLightCam.orthographic = true;
        mLightCam.targetTexture = mRenderTexture;
        mLightCam.SetReplacementShader(Shader.Find("Hidden/EyeDepth"), null);
        mLightCam.cullingMask = (1 << LayerMask.NameToLayer("Sprites"));

        mShadowProjector = go.AddComponent<Projector>();
        mShadowProjector.orthographic = true;
        mShadowProjector.material = mProjectorMaterial;
        // ignoreLayers lists layers the projector skips; inverting the two bits makes it skip
        // every layer except Non-Barrier and building, so shadows land only on those.
        int ignore = ~((1 << LayerMask.NameToLayer("Non-Barrier"))
            | (1 << LayerMask.NameToLayer("building")));
        mShadowProjector.ignoreLayers = ignore;

        CloseFit();
    }

    /// <summary>
    /// Aligns the caster with the main light's rotation at the camera position, takes the eight
    /// corners of the camera's view slice from 10 to 20 units ahead, and finds their min and max
    /// along the caster's local axes.
    /// </summary>
    void CloseFit()
    {
        mCasterTrans.rotation = mMainLightTrans.rotation;
        mCasterTrans.position = mMainCamTrans.position;
        Vector3[] viewportCoords = new Vector3[8];
        viewportCoords[0] = mMainCam.ViewportToWorldPoint(new Vector3(0, 0, 10));
        viewportCoords[1] = mMainCam.ViewportToWorldPoint(new Vector3(0, 1, 10));
        viewportCoords[2] = mMainCam.ViewportToWorldPoint(new Vector3(1, 1, 10));
        viewportCoords[3] = mMainCam.ViewportToWorldPoint(new Vector3(1, 0, 10));
        viewportCoords[4] = mMainCam.ViewportToWorldPoint(new Vector3(0, 0, 20));
        viewportCoords[5] = mMainCam.ViewportToWorldPoint(new Vector3(0, 1, 20));
        viewportCoords[6] = mMainCam.ViewportToWorldPoint(new Vector3(1, 1, 20));
        viewportCoords[7] = mMainCam.ViewportToWorldPoint(new Vector3(1, 0, 20));
        float minX = float.PositiveInfinity;
        float minY = float.PositiveInfinity;
        float minZ = float.PositiveInfinity;
        float maxX = float.NegativeInfinity;
        float maxY = float.NegativeInfinity;
        float maxZ = float.NegativeInfinity;
        for (int i = 0; i < 8; i++)
        {
            Vector3 v = mCasterTrans.InverseTransformPoint(viewportCoords[i]);
            if (minX > v.x)
                minX = v.x;
            if (minY > v.y)
                minY = v.y;
            if (minZ > v.z)
                minZ = v.z;
            if (maxX < v.x)
                maxX = v.x;
            if (maxY < v.y)
                maxY = v.y;
            if (maxZ < v.z)
                maxZ = v.z;
        }
        // Moving to the x/y middle and the nearest z centres the projection window over the slice,
        // starting at its near face, so depth spans the slice along the light direction.
        Vector3 center = new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, minZ);
        mCasterTrans.Translate(center, Space.Self);
        // Orthographic size is a half-height, so the larger half-span is used to cover both
        // directions with one square window; spans of 12 and 8 give 6.
        float size = Mathf.Max((maxX - minX) * 0.5f, (maxY - minY) * 0.5f);
        float depth = maxZ - minZ;

        mShadowProjector.orthographicSize = size;
        mShadowProjector.nearClipPlane = 0.3f;
        mShadowProjector.farClipPlane = depth;

        mLightCam.orthographicSize = size;
        mLightCam.nearClipPlane = 0;
        mLightCam.farClipPlane = depth;
    }

    /// <summary>
    /// On pause the texture is released and detached from the material and light camera, and the
    /// camera is disabled; on resume a new texture is requested with the same format fallback and
    /// reattached.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (mRenderTexture)
            {
                RenderTexture.ReleaseTemporary(mRenderTexture);
            }
            mRenderTexture = null;
            if (mProjectorMaterial)
            {
                mProjectorMaterial.mainTexture = null;
            }
            if (mLightCam)
            {
                mLightCam.targetTexture = null;
                mLightCam.enabled = false;
            }
        }
        else
        {
            // Releasing first keeps at most one temporary texture held, even when resume arrives
            // without an earlier pause.
            if (mRenderTexture)
            {
                RenderTexture.ReleaseTemporary(mRenderTexture);
            }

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

            if (mProjectorMaterial)
            {
                mProjectorMaterial.mainTexture = mRenderTexture;
            }
            if (mLightCam)
            {
                mLightCam.targetTexture = mRenderTexture;
                mLightCam.enabled = true;
            }
        }
    }

    /// <summary>
    /// Destroying the caster object also removes the light camera and projector that were added to
    /// it.
    /// </summary>
    void OnDestroy()
    {
        if (mRenderTexture)
        {
            RenderTexture.ReleaseTemporary(mRenderTexture);
        }
        mRenderTexture = null;
        if (mProjectorMaterial)
        {
            Destroy(mProjectorMaterial);
        }
        if (mCasterTrans)
        {
            Destroy(mCasterTrans.gameObject);
        }
    }
}
