using UnityEngine;

/// <summary>
/// Lays out the items of its ItemsSource as children of its grid.
/// </summary>
public class ListBox : MonoBehaviour
{
    /// <summary>
    /// Gives each laid-out item a collider fitted to its widgets, so it can be clicked.
    /// </summary>
    public bool ItemAutoCollider = true;

    private ObservableCollection m_ItemsSource = new ObservableCollection();

    public ObservableCollection ItemsSource
    {
        get
        {
            return m_ItemsSource;
        }
    }

    public void Clear()
    {
        m_ItemsSource.Clear();
    }

    void LateUpdate()
    {
        if (!m_ItemsSource.NeedUpdate)
        {
            return;
        }
        m_ItemsSource.Updated();
        for (int i = 0; i < m_ItemsSource.Count; i++)
        {
            GameObject item = m_ItemsSource[i].gameObject;
            if (item.transform.parent != transform)
            {
                item.transform.SetParent(transform, false);
            }
            item.SetActive(true);
            if (ItemAutoCollider)
            {
                NGUITools.AddWidgetCollider(item);
            }
        }
        UIGrid grid = GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.Reposition();
        }
    }
}
