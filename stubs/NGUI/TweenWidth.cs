// Stands in for the UI widget library: tweens the width of the widget on its GameObject.
using UnityEngine;

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;
    private UIWidget mWidget;

    public int value
    {
        get
        {
            if (mWidget == null) mWidget = GetComponent<UIWidget>();
            return mWidget != null ? mWidget.width : 0;
        }
        set
        {
            if (mWidget == null) mWidget = GetComponent<UIWidget>();
            if (mWidget != null) mWidget.width = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
    }
}
