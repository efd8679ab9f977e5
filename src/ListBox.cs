using UnityEngine;

/// <summary>
/// Lays out the items of its ItemsSource as children of its grid each time the collection
/// reports a change.
/// </summary>
public class ListBox : MonoBehaviour
{
    /// <summary>
    /// Gives each laid-out item a collider fitted to its widgets, so it can be clicked.
    /// </summary>
    public bool ItemAutoCollider = true;

    private ObservableCollection m_ItemsSource;

    public ObservableCollection ItemsSource
    {
        get
        {
            if (m_ItemsSource == null)
            {
                m_ItemsSource = new ObservableCollection();
                m_ItemsSource.Changed += LayOut;
            }
            return m_ItemsSource;
        }
    }

    public void Clear()
    {
        ItemsSource.Clear();
    }

    private void LayOut()
    {
        for (int i = 0; i < m_ItemsSource.Count; i++)
        {
            Component item = m_ItemsSource[i] as Component;
            if (item == null)
            {
                continue;
            }
            if (item.transform.parent != transform)
            {
                item.transform.SetParent(transform, false);
            }
            item.gameObject.SetActive(true);
            if (ItemAutoCollider)
            {
                NGUITools.AddWidgetCollider(item.gameObject);
            }
        }
        UIGrid grid = GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.Reposition();
        }
    }
}
