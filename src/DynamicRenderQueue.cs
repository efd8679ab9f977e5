/*
 * Keeps an effect clone and this object's child renderers drawn just in front of or just behind a
 * UI widget's draw call. It does this by setting each renderer material's render queue to the draw
 * call's queue plus or minus one. Awake clones the effect prefab under its parent, and Start
 * collects the renderers and hides the clone. Setting ShowEffect only marks a pending change. The
 * next LateUpdate starts a coroutine that recalculates the queue before switching the clone on or
 * off. LateUpdate also reapplies the queue on every frame in which the widget has a draw call.
 */
using AldaRix.UIEngine;
using UnityEngine;

public class DynamicRenderQueue : MonoBehaviour
{
    public UIWidget padWidget;
    public Renderer[] renderers;
    public int lastRenderQueue;
    private Material mMatr;
    public RenderType mRenderType = RenderType.front;
    public GameObject mEffect;
    public GameObject mEffectParent;
    public bool needReplaceShader = false;
    public int padRenderQueue;
    public Vector3 offset = new Vector3(0, 0, 0);
    private GameObject mEffectClone;
    private bool mShowEffect;
    private bool mToShowEffect;
    private bool needUpdate;

    private void Awake()
    {
        this.mEffectClone = NGUITools.AddChild(this.mEffectParent, this.mEffect);
        if (needReplaceShader)
        {
            UIHelper.SetSoftClipShader(this.mEffectParent);
        }

        this.mEffectClone.transform.localPosition = this.offset;
    }

    private void Start()
    {
        this.renderers = this.GetComponentsInChildren<Renderer>();
        NGUITools.SetActive(this.mEffectClone, false);
    }

    private void CalcRenderQueue()
    {
        if (null == this.padWidget.drawCall)
        {
            return;
        }

        int length = this.renderers.Length;
        // For example, a draw call queue of 3000 gives 3001 for front and 2999 for back.
        int renderQueue = this.padWidget.drawCall.renderQueue + ((this.mRenderType != RenderType.front) ? -1 : 1);
        // Skips the material writes when the target queue has not changed since the last call.
        if (this.lastRenderQueue == renderQueue)
        {
            return;
        }

        this.lastRenderQueue = renderQueue;
        this.padRenderQueue = this.padWidget.drawCall.renderQueue;
        for (int i = 0; i < length; i++)
        {
            this.renderers[i].material.renderQueue = this.lastRenderQueue;
        }
    }

    private void LateUpdate()
    {
        Refresh();
        if (this.padWidget.drawCall != null)
        {
            this.padRenderQueue = this.padWidget.drawCall.renderQueue;
            for (int i = 0, iMax = this.renderers.Length; i < iMax; i++)
            {
                this.renderers[i].material.renderQueue = this.padRenderQueue + ((this.mRenderType != RenderType.front) ? -1 : 1);
            }
        }
    }

    public enum RenderType
    {
        front,
        back
    }

    public bool ShowEffect
    {
        private get { return mShowEffect; }
        // Setting the already-applied value clears needUpdate, which cancels any pending switch
        // that has not yet run.
        set { needUpdate = (mShowEffect != value); mToShowEffect = value; }
    }

    private void Refresh()
    {
        if (needUpdate)
        {
            needUpdate = false;
            // The switch runs inside the coroutine after its yield, not directly within
            // LateUpdate.
            StartCoroutine(DelayActive(0f));
        }
    }
    private System.Collections.IEnumerator DelayActive(float delay)
    {
        yield return new WaitForSeconds(delay);
        CalcRenderQueue();
        // The clone is always deactivated first, so showing it re-enables it from an inactive
        // state.
        NGUITools.SetActive(this.mEffectClone, false);
        if (mToShowEffect)
        {
            NGUITools.SetActive(this.mEffectClone, mToShowEffect);
        }
        mShowEffect = mToShowEffect;
    }
}
