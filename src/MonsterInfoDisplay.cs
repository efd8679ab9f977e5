using UnityEngine;

/// <summary>
/// The name over a monster's head: its text, shown only when asked (the sprites show it while the
/// monster is hurt).
/// </summary>
public class MonsterInfoDisplay : MonoBehaviour
{
    public UILabel NameLabel;

    private string m_Name = string.Empty;
    private bool m_Visible;

    void Awake()
    {
        if (NameLabel == null)
        {
            NameLabel = GetComponentInChildren<UILabel>();
        }
        Apply();
    }

    public string MonsterNameText
    {
        get { return m_Name; }
        set
        {
            m_Name = value ?? string.Empty;
            Apply();
        }
    }

    public bool MonsterNameVisible
    {
        get { return m_Visible; }
        set
        {
            m_Visible = value;
            Apply();
        }
    }

    private void Apply()
    {
        if (NameLabel != null)
        {
            NameLabel.text = m_Name;
            NameLabel.gameObject.SetActive(m_Visible);
        }
    }
}
