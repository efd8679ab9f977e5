// Stands in for the UI widget library: lays its children out in fixed-size cells, row by row or column by column.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical, CellSnap }

    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive;
    /// <summary>
    /// Never read in this stub; in NGUI, setting it makes UIGrid keep the grid within its panel's
    /// clip area after repositioning.
    /// </summary>
    public bool keepWithinPanel;
    public bool repositionNow;
    public OnReposition onReposition;
    public System.Comparison<Transform> onCustomSort;
    public List<GameObject> ListBox = new List<GameObject>();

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

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    public void AddChild(Transform trans)
    {
        AddChild(trans, true);
    }

    public void AddChild(Transform trans, bool sort)
    {
        if (trans == null) return;
        trans.parent = transform;
        if (sort) Reposition();
    }

    public bool RemoveChild(Transform t)
    {
        if (t == null || t.parent != transform) return false;
        t.parent = null;
        Reposition();
        return true;
    }

    public void AddChildToListBox(Component item)
    {
        if (item != null) AddChildToListBox(item.gameObject);
    }

    public void AddChildToListBox(GameObject item)
    {
        if (item == null) return;
        Transform t = item.transform;
        t.parent = transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        item.layer = gameObject.layer;
        ListBox.Add(item);
        Reposition();
    }

    public GameObject GetListboxAt(int index)
    {
        ListBox.RemoveAll(go => go == null);
        return index >= 0 && index < ListBox.Count ? ListBox[index] : null;
    }

    public void RemoveListboxAt(int index)
    {
        GameObject go = GetListboxAt(index);
        if (go == null) return;
        ListBox.RemoveAt(index);
        NGUITools.Destroy(go);
        Reposition();
    }

    /// <summary>
    /// Takes out every row of the grid, those added to the list box and those parented under it alike.
    /// </summary>
    public void ClearListBox()
    {
        foreach (GameObject go in ListBox) NGUITools.Destroy(go);
        ListBox.Clear();
        NGUITools.DestroyChildren(transform);
    }

    public void Clear()
    {
        NGUITools.DestroyChildren(transform);
    }

    public virtual void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        int x = 0, y = 0, maxX = 0, maxY = 0;
        foreach (Transform t in list)
        {
            Vector3 pos = t.localPosition;
            pos.x = cellWidth * x;
            pos.y = -cellHeight * y;
            // CellSnap gets the Horizontal layout here; NGUI's UIGrid instead rounds each child's
            // current position to the nearest cell.
            if (arrangement == Arrangement.Vertical)
            {
                pos.x = cellWidth * y;
                pos.y = -cellHeight * x;
            }
            t.localPosition = pos;
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        if (pivot != UIWidget.Pivot.TopLeft)
        {
            int p = (int)pivot;
            float cols = arrangement == Arrangement.Vertical ? maxY : maxX;
            float rows = arrangement == Arrangement.Vertical ? maxX : maxY;
            float fx = cols * cellWidth * (p % 3) * 0.5f;
            float fy = rows * cellHeight * (p / 3) * 0.5f;
            foreach (Transform t in list)
            {
                Vector3 pos = t.localPosition;
                pos.x -= fx;
                pos.y += fy;
                t.localPosition = pos;
            }
        }
        if (onReposition != null) onReposition();
    }
}
