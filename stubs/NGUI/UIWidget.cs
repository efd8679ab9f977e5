// Stands in for the UI widget library: a widget keeps its colour, size, depth and pivot; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
    }

    protected Color mColor = Color.white;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth;
    protected Pivot mPivot = Pivot.Center;
    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public bool autoResizeBoxCollider;
    public UIDrawCall drawCall;

    public virtual Color color { get { return mColor; } set { mColor = value; } }

    public float alpha
    {
        get { return mColor.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    /// <summary>
    /// Width and height here are only kept at zero or above; NGUI's widget also applies its minimum
    /// size and keepAspectRatio and marks itself changed.
    /// </summary>
    public virtual int width { get { return mWidth; } set { mWidth = Mathf.Max(0, value); } }

    public virtual int height { get { return mHeight; } set { mHeight = Mathf.Max(0, value); } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    protected Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
        }
    }

    public Vector2 localSize { get { return new Vector2(width, height); } }

    public Transform cachedTransform { get { return transform; } }

    public GameObject cachedGameObject { get { return gameObject; } }

    public bool isVisible { get { return enabled && gameObject.activeInHierarchy && mColor.a > 0.001f; } }

    private Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * width, y0 = -po.y * height, x1 = x0 + width, y1 = y0 + height;
            return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; ++i) c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    /// <summary>
    /// Empty in this stub; NGUI's widget rounds its local position to whole pixels here.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }

    public virtual void Invalidate(bool includeChildren = false)
    {
    }

    public void ManualUpdate()
    {
    }

    public void RemoveFromPanel()
    {
    }

    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        Vector2 po = pivotOffset;
        box.center = new Vector3((0.5f - po.x) * width, (0.5f - po.y) * height, box.center.z);
        box.size = new Vector3(width, height, box.size.z);
    }
}
