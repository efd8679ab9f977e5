using UnityEngine;

/// <summary>
/// Stretches the widget it sits on (a blur texture or a mask) over the whole screen.
/// </summary>
public class TMUIAdaption : MonoBehaviour
{
    private int m_ScreenWidth = -1;
    private int m_ScreenHeight = -1;

    void Start()
    {
        Adapt();
    }

    void Update()
    {
        if (m_ScreenWidth != Screen.width || m_ScreenHeight != Screen.height)
        {
            Adapt();
        }
    }

    private void Adapt()
    {
        m_ScreenWidth = Screen.width;
        m_ScreenHeight = Screen.height;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget == null || m_ScreenHeight <= 0)
        {
            return;
        }
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        float height = root != null && root.activeHeight > 0 ? root.activeHeight : m_ScreenHeight;
        widget.height = Mathf.CeilToInt(height);
        widget.width = Mathf.CeilToInt(height * m_ScreenWidth / m_ScreenHeight);
    }
}
