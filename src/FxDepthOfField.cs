/*
 * Applies a depth-of-field image effect on its camera. Each frame it turns focusDist into a
 * normalised depth. With visualize set, it runs a single display pass; otherwise it builds a
 * one-third-size focus texture, blurs it and composites the result with the source image.
 */
using UnityEngine; 

public class FxDepthOfField : MonoBehaviour
{
    public bool visualize;

    public float focusDist = 2f;

    public float aperture = 0.8f;

    void Awake()
    {
        mMaterial = new Material(Shader.Find("Hidden/DepthOfField"));
        mCamera = gameObject.GetComponent<Camera>();
        // Without a camera the effect turns itself off, so OnRenderImage never runs.
        if (!mCamera)
        {
            enabled = false;
        }
    }
    void OnDestroy()
    {
        Destroy(mMaterial);
    }
    void OnRenderImage(RenderTexture src, RenderTexture dst)
    {
        // Takes the point (focusDist - near) ahead of the camera and divides its viewport depth by
        // the clip range; near 0.3, far 100 and focusDist 2 give 1.7 / 99.7 ≈ 0.017.
        float focusDistance = mCamera.WorldToViewportPoint((focusDist - mCamera.nearClipPlane)
        * mCamera.transform.forward + mCamera.transform.position).z
        / (mCamera.farClipPlane - mCamera.nearClipPlane);

        if (visualize)
        {
            // Focus depth and aperture go into a global vector that the shader passes read.
            Shader.SetGlobalVector("_FocusParams", new Vector4(focusDistance, aperture));
            Graphics.Blit(src, dst, mMaterial, 4);
        }
        else
        {
            // A 1920x1080 source gives a 640x360 focus texture for pass 0.
            RenderTexture focusTexture = RenderTexture.GetTemporary(src.width / 3, src.height / 3, 0, RenderTextureFormat.ARGB32);
            Shader.SetGlobalVector("_FocusParams", new Vector4(focusDistance, aperture));
            Graphics.Blit(src, focusTexture, mMaterial, 0);
            mMaterial.SetTexture("_FocusTexture", focusTexture);
            RenderTexture blurTexture = RenderTexture.GetTemporary(focusTexture.width, focusTexture.height, 0, RenderTextureFormat.ARGB32);
            Graphics.Blit(focusTexture, blurTexture, mMaterial, 2);
            mMaterial.SetTexture("_BlurTexture", blurTexture);
            // Pass 3 combines the source with the focus and blur textures bound on the material,
            // so both are released only after it.
            Graphics.Blit(src, dst, mMaterial, 3);
            RenderTexture.ReleaseTemporary(focusTexture);
            RenderTexture.ReleaseTemporary(blurTexture);
        }
    }

    Material mMaterial;

    Camera mCamera;
}
