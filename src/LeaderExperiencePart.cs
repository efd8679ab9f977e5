using UnityEngine;

/// <summary>
/// The leader's experience bar on the main interface; experience flown in heads for the end of
/// its fill.
/// </summary>
public class LeaderExperiencePart : GChildWindow
{
    public UISlider ExpBar;

    /// <summary>
    /// Where the fill ends now, in world space; the bar's own place when it has no fill.
    /// </summary>
    public Vector3 GetCurExpPos()
    {
        if (ExpBar == null || ExpBar.foregroundWidget == null)
        {
            return transform.position;
        }
        UIWidget fill = ExpBar.foregroundWidget;
        // The fill is centred on its transform: value 0 is its left edge, 1 its right edge.
        return fill.transform.TransformPoint(new Vector3(fill.width * (ExpBar.value - 0.5f), 0f, 0f));
    }
}
