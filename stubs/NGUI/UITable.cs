// Stands in for the UI widget library: lays its children out in columns, each cell as large as the widgets it holds.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public enum Direction { Down, Up }

    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public delegate void OnReposition();

    public int columns;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public UIWidget.Pivot cellAlignment = UIWidget.Pivot.TopLeft;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    public Vector2 padding = Vector2.zero;
    public bool repositionNow;
    public OnReposition onReposition;
    public System.Comparison<Transform> onCustomSort;

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void Update()
    {
        if (repositionNow) Reposition();
    }

    public List<Transform> GetChildList()
    {
        List<Transform> list = NGUITools.ActiveChildren(transform, hideInactive);
        if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        else if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);
        return list;
    }

    public void Clear()
    {
        NGUITools.DestroyChildren(transform);
    }

    public virtual void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        int n = list.Count;
        int cols = columns > 0 ? Mathf.Min(columns, Mathf.Max(1, n)) : Mathf.Max(1, n);
        int rows = (n + cols - 1) / cols;
        Bounds[] bounds = new Bounds[n];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[Mathf.Max(1, rows)];
        for (int i = 0; i < n; ++i)
        {
            bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i], list[i], !hideInactive);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x + padding.x * 2f);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].size.y + padding.y * 2f);
        }
        float totalWidth = 0f, totalHeight = 0f;
        foreach (float w in colWidth) totalWidth += w;
        foreach (float h in rowHeight) totalHeight += h;
        int p = (int)pivot;
        float shiftX = -totalWidth * (p % 3) * 0.5f;
        float po = 1f - (p / 3) * 0.5f;
        float shiftY = direction == Direction.Down ? (1f - po) * totalHeight : -po * totalHeight;
        float y = 0f;
        for (int r = 0, i = 0; r < rows; ++r)
        {
            float x = 0f;
            for (int c = 0; c < cols && i < n; ++c, ++i)
            {
                Bounds b = bounds[i];
                Vector3 pos = list[i].localPosition;
                pos.x = x + padding.x - b.min.x + shiftX;
                pos.y = (direction == Direction.Down ? -(y + padding.y) - b.max.y : y + padding.y - b.min.y) + shiftY;
                list[i].localPosition = pos;
                x += colWidth[c];
            }
            y += rowHeight[r];
        }
        // keepWithinPanel and cellAlignment are never read in this stub; NGUI's table uses them to
        // keep itself inside its panel and to align each child within its cell.
        if (onReposition != null) onReposition();
    }
}
