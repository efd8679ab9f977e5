// Stands in for the UI widget library: a panel keeps its depth, alpha and clip region (moved by its clip offset); it draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public delegate void OnClippingMoved(UIPanel panel);

    public delegate void OnGeometryUpdated();

    public static List<UIPanel> list = new List<UIPanel>();
    public OnClippingMoved onClipMove;
    public OnGeometryUpdated onGeometryUpdated;
    public List<GameObject> reQueueObj = new List<GameObject>();
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector2 clipSoftness = new Vector2(4f, 4f);
    public int startingRenderQueue = 3000;
    public List<UIDrawCall> drawCalls = new List<UIDrawCall>();
    public bool fillDepthBuffer;
    private int mDepth;
    private float mAlpha = 1f;
    private Vector2 mClipOffset = Vector2.zero;
    private Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

    public int depth
    {
        get { return mDepth; }
        set
        {
            mDepth = value;
            list.Sort((a, b) => a.mDepth.CompareTo(b.mDepth));
        }
    }

    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset == value) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

    public Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
        }
    }

    public Transform cachedTransform { get { return transform; } }

    public GameObject cachedGameObject { get { return gameObject; } }

    public Vector3[] worldCorners
    {
        get
        {
            Vector4 cr = finalClipRegion;
            float x0 = cr.x - cr.z * 0.5f, y0 = cr.y - cr.w * 0.5f, x1 = x0 + cr.z, y1 = y0 + cr.w;
            return new Vector3[]
            {
                transform.TransformPoint(new Vector3(x0, y0)), transform.TransformPoint(new Vector3(x0, y1)),
                transform.TransformPoint(new Vector3(x1, y1)), transform.TransformPoint(new Vector3(x1, y0))
            };
        }
    }

    public Vector2 GetViewSize()
    {
        if (clipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
        return new Vector2(Screen.width, Screen.height);
    }

    public void SetRect(float x, float y, float width, float height)
    {
        mClipRange = new Vector4(x, y, width, height);
    }

    /// <summary>
    /// SetDirty does nothing in this stub, unlike NGUI, where it flags the panel's draw calls to be
    /// rebuilt.
    /// </summary>
    public void SetDirty()
    {
    }

    public void Refresh()
    {
        if (onGeometryUpdated != null) onGeometryUpdated();
    }

    public void ManualUpdate()
    {
    }

    protected virtual void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
        list.Sort((a, b) => a.mDepth.CompareTo(b.mDepth));
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }
}
