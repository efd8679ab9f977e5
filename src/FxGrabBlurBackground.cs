/*
 * Captures the camera's rendered frame into a caller-supplied render texture and blurs it, once
 * for each Grab call. Grab stores the target texture and callback and enables the component. On
 * the next OnRenderImage the frame is blitted into the target through the blur material. Two
 * pass-0/pass-1 rounds then run through a temporary texture. The unblurred frame goes on to the
 * screen, the component disables itself, and the callback fires once.
 */
using UnityEngine;

public class FxGrabBlurBackground : MonoBehaviour 
{
    public delegate void RenderFinishCallBack();

    private Material mBlurMaterial = null;
   
    private RenderTexture mGrabRT = null;

    private bool mGrabed = false;

    private RenderFinishCallBack m_CallBack = null;

    private void Awake()
    {
        mBlurMaterial = new Material(Shader.Find("Hidden/UI/GaussianBlur"));
    }

    /// <summary>
    /// A null or uncreated texture is ignored, so any earlier pending request stays in place; a
    /// second call before the next render replaces the pending target and callback.
    /// </summary>
    public void Grab(RenderTexture rt, RenderFinishCallBack callBack = null)
    {
        if (!rt || !rt.IsCreated())
        {
            return;
        }
        m_CallBack = callBack;
        mGrabRT = rt;
        enabled = true;
        mGrabed = false;
    }
    
    private void OnRenderImage(RenderTexture src, RenderTexture dst)
    {
        if (!mGrabRT || !mGrabRT.IsCreated() || mGrabed)
        {
            // With nothing to grab, the frame passes through unchanged and the component switches
            // off until the next Grab.
            Graphics.Blit(src, dst);
            enabled = false;
            return;
        }
            
        Graphics.Blit(src, mGrabRT, mBlurMaterial, 3);

		// The temporary texture matches the target's size so the two rounds can bounce between
		// them; it is released right after.
		RenderTexture temp = RenderTexture.GetTemporary(mGrabRT.width, mGrabRT.height);

        // The first round uses a scale of 0.5 and the second 1.5, so the second round widens the
        // blur already applied.
        mBlurMaterial.SetFloat("_BlurScale", 0.5f);
        Graphics.Blit(mGrabRT, temp, mBlurMaterial, 0);
        Graphics.Blit(temp, mGrabRT, mBlurMaterial, 1);

        mBlurMaterial.SetFloat("_BlurScale", 1.5f);
        Graphics.Blit(mGrabRT, temp, mBlurMaterial, 0);
        Graphics.Blit(temp, mGrabRT, mBlurMaterial, 1);

        RenderTexture.ReleaseTemporary(temp);
        // Blit assigns its source as the material's main texture, so this drops the reference to
        // the last source.
        mBlurMaterial.mainTexture = null;

        // The screen gets the original frame; the blur lives only in mGrabRT.
        Graphics.Blit(src, dst);
		enabled = false;
		
		if( m_CallBack != null )
		{
			m_CallBack();
			// Clearing the callback after calling it makes it fire once per Grab.
			m_CallBack = null;
		}
    }
}
