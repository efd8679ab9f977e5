using UnityEngine;

/// <summary>
/// A scroll view that keeps the SpringPanel it springs back with, so callers can listen for the
/// end of a spring.
/// </summary>
[AddComponentMenu("TMUI/TMScrollView")]
public class TMScrollView : UIScrollView
{
    public SpringPanel m_SpringPanel;

    void Awake()
    {
        m_SpringPanel = GetComponent<SpringPanel>();
        if (m_SpringPanel == null)
        {
            m_SpringPanel = gameObject.AddComponent<SpringPanel>();
            m_SpringPanel.enabled = false;
        }
    }
}
