/*
 * Keeps particle or mesh renderers in step with an NGUI widget's draw order. It spawns an effect
 * object under a given parent, hides itself at start, and each time it is enabled sets every child
 * renderer's material render queue just above or below the widget's draw call. ShowEffect toggles
 * the object off and on so that step runs again.
 */
using UnityEngine;

/// <summary>
/// This class is temporarily used to fix the order of panel rendering.
/// </summary>

public class UIRenderQueue : MonoBehaviour
{
    /// <summary>
    /// which component render queue depend on
    /// </summary>
    public enum RenderType
    {
        front,
        back,
    }

    public UIWidget padWidget;
    public Renderer[] renderers;
    public int lastRenderQueue = 0;
    Material mMatr;
    public RenderType mRenderType;

    public GameObject mEffect;
    public GameObject mEffectParent;
    public Vector3 offset;


    void Awake()
    {
        // Runs once per instance, so each component spawns one effect child at the offset.
        GameObject eff = NGUITools.AddChild(mEffectParent, mEffect);
        eff.transform.localPosition = offset;

    }
    void Start()
    {
        renderers = GetComponentsInChildren<Renderer>();
        // Deactivating here means the effect only appears once ShowEffect turns it on.
        NGUITools.SetActive(gameObject, false);
    }

    void OnEnable()
    {
        if (null == padWidget.drawCall)
        {
            return;
        }
        if (null == renderers || renderers.Length == 0)
        {
            renderers = GetComponentsInChildren<Renderer>();
        }
        int len = renderers.Length;
        // Example: a draw call queue of 3000 gives 3001 for front, drawn after the widget, and
        // 2999 for back.
        int queueOffset = mRenderType == RenderType.front ? 1 : -1;  //特效的renderqueue可以通过这里配置
        int renderQueueVal = padWidget.drawCall.renderQueue + queueOffset;
        // Skips the material writes when the queue has not changed since the last enable.
        if (lastRenderQueue == renderQueueVal)
        {
            return;
        }

        lastRenderQueue = renderQueueVal;
        for (int i = 0; i < len; i++)
        {
            // Reading Renderer.material gives each renderer its own material instance, so other
            // users of the shared material are unaffected.
            renderers[i].material.renderQueue = lastRenderQueue;
        }   
    }

    public bool ShowEffect
    {
        set
        {
            // Turning the object off first makes setting true fire OnEnable even when the object
            // is already active.
            NGUITools.SetActive(gameObject, false);
            mShowEffect = value;
            NGUITools.SetActive(gameObject, value);
        }
        private get
        {
            return mShowEffect;
        }
    }
    bool mShowEffect = false;


}
