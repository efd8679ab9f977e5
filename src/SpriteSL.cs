using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A display container: the children are the child objects of its transform.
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

    private Dictionary<GameObject, Component> m_Elements = new Dictionary<GameObject, Component>();

    /// <summary>
    /// The child at index: the component it was added as, else its object.
    /// </summary>
    public object this[int index]
    {
        get
        {
            GameObject child = transform.GetChild(index).gameObject;
            Component element;
            if (m_Elements.TryGetValue(child, out element) && element != null)
            {
                return element;
            }
            return child;
        }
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
            m_Elements[child.gameObject] = child;
        }
    }

    public void Clear()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        m_Elements.Clear();
    }
}
