// Stands in for the UI widget library: tweens the alpha of the widget or panel on its GameObject.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    private UIWidget mWidget;
    private UIPanel mPanel;

    public float value
    {
        get
        {
            Cache();
            return mWidget != null ? mWidget.alpha : mPanel != null ? mPanel.alpha : 1f;
        }
        set
        {
            Cache();
            if (mWidget != null) mWidget.alpha = value;
            else if (mPanel != null) mPanel.alpha = value;
        }
    }

    private void Cache()
    {
        if (mWidget == null && mPanel == null)
        {
            mWidget = GetComponent<UIWidget>();
            if (mWidget == null) mPanel = GetComponent<UIPanel>();
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
