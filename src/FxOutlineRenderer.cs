/*
 * Registers this renderer with the blur outline manager while the component is enabled and the
 * renderer is visible, and removes it otherwise.
 */
using UnityEngine;

public class FxOutlineRenderer : MonoBehaviour {
    
    private Renderer mRenderer;
    /// <summary>
    /// Tracks whether the renderer is currently registered, so every add is matched by exactly one
    /// remove and nothing is added twice.
    /// </summary>
    private bool mRendering;

    public Color color = Color.white;

    private void Awake()
    {
        mRenderer = GetComponent<Renderer>();
        // With no renderer or no manager at wake-up, the component turns itself off.
        if(!mRenderer || !BlurOutlineManager.Instance)
        {
            this.enabled = false;
        }
    }

    private void OnEnable()
    {
        if (!mRenderer || mRendering || !BlurOutlineManager.Instance)
        {
            return;
        }
        BlurOutlineManager.Instance.AddRenderer(mRenderer, color);
        mRendering = true;
    }

    private void OnDisable()
    {
        if (!mRendering || !BlurOutlineManager.Instance)
        {
            return;
        }
        BlurOutlineManager.Instance.RemoveRenderer(mRenderer, color);
        mRendering = false;
    }

    private void OnBecameVisible()
    {
        // Visibility re-adds the renderer only while the component is enabled, so a disabled
        // outline stays off.
        if (mRendering || !BlurOutlineManager.Instance || !this.enabled)
        {
            return;
        }
        BlurOutlineManager.Instance.AddRenderer(mRenderer, color);
        mRendering = true;
    }

    private void OnBecameInvisible()
    {
        if (!mRendering || !BlurOutlineManager.Instance)
        {
            return;
        }
        // Going off-screen removes the renderer with the same colour it was added with.
        BlurOutlineManager.Instance.RemoveRenderer(mRenderer, color);
        mRendering = false;
    }
}
