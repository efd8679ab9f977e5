using UnityEngine;

/// <summary>
/// Blurs what its camera renders, by BlurSize, for the slow motion effect; removing the component
/// ends the blur.
/// </summary>
public class BlurShader : MonoBehaviour
{
    public float BlurSize = 1f;

    private Material mBlurMaterial = null;

    private void Awake()
    {
        mBlurMaterial = new Material(Shader.Find("Hidden/UI/GaussianBlur"));
    }

    private void OnRenderImage(RenderTexture src, RenderTexture dst)
    {
        if (mBlurMaterial == null || BlurSize <= 0f)
        {
            Graphics.Blit(src, dst);
            return;
        }
        RenderTexture temp = RenderTexture.GetTemporary(src.width, src.height);
        mBlurMaterial.SetFloat("_BlurScale", BlurSize);
        Graphics.Blit(src, temp, mBlurMaterial, 0);
        Graphics.Blit(temp, dst, mBlurMaterial, 1);
        RenderTexture.ReleaseTemporary(temp);
    }

    private void OnDestroy()
    {
        if (mBlurMaterial != null)
        {
            Destroy(mBlurMaterial);
        }
    }
}
