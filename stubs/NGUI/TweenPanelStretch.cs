// Stands in for the UI widget library: tweens the clip region of the panel on its GameObject.
using UnityEngine;

public class TweenPanelStretch : UITweener
{
    public Vector4 from;
    public Vector4 to;
    private UIPanel mPanel;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (mPanel == null) mPanel = GetComponent<UIPanel>();
        if (mPanel != null) mPanel.baseClipRegion = from * (1f - factor) + to * factor;
    }
}
