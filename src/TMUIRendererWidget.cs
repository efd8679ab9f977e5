using UnityEngine;

/// <summary>
/// Sorts the 3D renderer on its object among the widgets: in front of or behind the widget it
/// sits on (backWidget, else the nearest widget above it), or under or over all of them.
/// </summary>
public class TMUIRendererWidget : MonoBehaviour
{
    private const int BackgroundQueue = 1000;
    private const int OverlayQueue = 4000;

    public TMUIRendererQueue queue = TMUIRendererQueue.InFrontOfWidget;

    public UIWidget backWidget;

    /// <summary>
    /// The draw call of the widget this renderer is sorted against.
    /// </summary>
    public UIDrawCall drawcall;

    void LateUpdate()
    {
        Renderer ren = GetComponent<Renderer>();
        if (ren == null || ren.sharedMaterial == null)
        {
            return;
        }
        int rq;
        if (queue == TMUIRendererQueue.Background)
        {
            rq = BackgroundQueue;
        }
        else if (queue == TMUIRendererQueue.Overlay)
        {
            rq = OverlayQueue;
        }
        else
        {
            UIWidget widget = backWidget != null ? backWidget : NGUITools.FindInParents<UIWidget>(gameObject);
            drawcall = widget != null ? widget.drawCall : null;
            if (drawcall == null)
            {
                return;
            }
            rq = queue == TMUIRendererQueue.BehindWidget ? drawcall.renderQueue - 1 : drawcall.renderQueue + 1;
        }
        if (ren.material.renderQueue != rq)
        {
            ren.material.renderQueue = rq;
        }
    }
}
