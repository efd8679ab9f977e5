using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items a ListBox shows. Adding does not lay them out; DelayUpdate has the list lay them
/// out on its next frame.
/// </summary>
public class ObservableCollection
{
    private List<Component> m_Items = new List<Component>();

    public bool NeedUpdate { get; private set; }

    public int Count
    {
        get
        {
            return m_Items.Count;
        }
    }

    public Component this[int index]
    {
        get
        {
            return m_Items[index];
        }
    }

    public void AddNoUpdate(Component item)
    {
        if (item != null)
        {
            m_Items.Add(item);
        }
    }

    public void Clear()
    {
        m_Items.Clear();
        NeedUpdate = true;
    }

    public void DelayUpdate()
    {
        NeedUpdate = true;
    }

    public void Updated()
    {
        NeedUpdate = false;
    }
}
