using UnityEngine;

/// <summary>
/// A display container: the children are the child objects of its transform. Clear empties it at once (the children
/// leave it and are destroyed at the frame's end), so Length() after it counts none.
/// </summary>
public class SpriteSL : MonoBehaviour
{
    public double Width { get; set; }

    public double Height { get; set; }

    public bool IsHitTestVisible { get; set; }

    public bool Visibility
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    public GameObject this[int index]
    {
        get { return transform.GetChild(index).gameObject; }
    }

    public int Length()
    {
        return transform.childCount;
    }

    public void Add(GameObject child)
    {
        if (child != null)
        {
            child.transform.SetParent(transform, false);
        }
    }

    public void Add(Component child)
    {
        if (child != null)
        {
            Add(child.gameObject);
        }
    }

    public void Clear()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            NGUITools.Destroy(transform.GetChild(i).gameObject);
        }
    }
}
