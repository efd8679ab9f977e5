// Stands in for the UI widget library: a scroll view moves its panel over the content (keeping the clip region in place) to show one end or the other, or a saved spot.
using UnityEngine;

public class UIScrollView : MonoBehaviour, IRecoverable
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public delegate void OnDragNotification();

    private class ScrollContext : ContextDataBase
    {
        public Vector3 position;
        public Vector2 clipOffset;
    }

    public Movement movement = Movement.Horizontal;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits;
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    private UIPanel mPanel;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

    public void ResetPosition()
    {
        int p = (int)contentPivot;
        Align(new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f));
    }

    public void MoveToEnd()
    {
        Align(movement == Movement.Vertical ? new Vector2(0f, 0f) : new Vector2(1f, 1f));
    }

    private void Align(Vector2 pivot)
    {
        if (panel == null) return;
        Bounds b = bounds;
        Vector4 cr = panel.finalClipRegion;
        Vector3 rel = new Vector3(
            cr.x - cr.z * 0.5f + cr.z * pivot.x - (b.min.x + b.size.x * pivot.x),
            cr.y - cr.w * 0.5f + cr.w * pivot.y - (b.min.y + b.size.y * pivot.y), 0f);
        if (movement == Movement.Horizontal) rel.y = 0f;
        else if (movement == Movement.Vertical) rel.x = 0f;
        MoveRelative(rel);
        UpdateScrollbars(pivot);
    }

    public bool IsFullToScroll()
    {
        Bounds b = bounds;
        Vector2 view = panel != null ? panel.GetViewSize() : Vector2.zero;
        return movement == Movement.Horizontal ? b.size.x > view.x : b.size.y > view.y;
    }

    public void IsOnTopOrBottom(ref bool isOnTop, ref bool isOnBottom)
    {
        if (panel == null) return;
        Bounds b = bounds;
        Vector4 cr = panel.finalClipRegion;
        isOnTop = b.max.y <= cr.y + cr.w * 0.5f + 1f;
        isOnBottom = b.min.y >= cr.y - cr.w * 0.5f - 1f;
    }

    private void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        if (panel != null) panel.clipOffset -= new Vector2(relative.x, relative.y);
    }

    private void UpdateScrollbars(Vector2 pivot)
    {
        if (horizontalScrollBar != null) horizontalScrollBar.value = pivot.x;
        if (verticalScrollBar != null) verticalScrollBar.value = 1f - pivot.y;
    }

    public ContextDataBase SaveContext()
    {
        ScrollContext context = new ScrollContext();
        context.position = transform.localPosition;
        context.clipOffset = panel != null ? panel.clipOffset : Vector2.zero;
        return context;
    }

    public void LoadContext(ContextDataBase context)
    {
        ScrollContext sc = context as ScrollContext;
        if (sc == null) return;
        transform.localPosition = sc.position;
        if (panel != null) panel.clipOffset = sc.clipOffset;
    }

    /// <summary>
    /// The delta is applied at once; restrictWithinPanel and disableDragIfFits are never read in
    /// this stub, so content is neither kept inside the panel nor locked when it fits, unlike
    /// NGUI's scroll view.
    /// </summary>
    internal void Drag(Vector2 delta)
    {
        if (movement == Movement.Horizontal) delta.y = 0f;
        else if (movement == Movement.Vertical) delta.x = 0f;
        MoveRelative(new Vector3(delta.x, delta.y, 0f));
    }

    internal void Press(bool pressed)
    {
        if (pressed)
        {
            if (onDragStarted != null) onDragStarted();
        }
        else if (onDragFinished != null)
        {
            onDragFinished();
        }
    }
}
