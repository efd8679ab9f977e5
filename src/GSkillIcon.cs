using UnityEngine;

/// <summary>
/// A skill button: the skill's still icon and a cooldown mask that empties as the remaining
/// time runs out.
/// </summary>
public class GSkillIcon : MonoBehaviour
{
    public GStillIcon StillIcon;
    public UILabel CDText;
    public int TagCode = -1;

    private float m_TotalSeconds;
    private float m_LeftSeconds;
    private bool m_ShowSeconds;
    private bool m_IsCooldown;

    public string BodyURL
    {
        get
        {
            return StillIcon != null ? StillIcon.BodyURL : null;
        }
        set
        {
            if (StillIcon != null)
            {
                StillIcon.BodyURL = value;
            }
        }
    }

    /// <summary>
    /// Whether the remaining time counts down; clearing it freezes the mask as it is.
    /// </summary>
    public bool IsCooldown
    {
        get
        {
            return m_IsCooldown;
        }
        set
        {
            m_IsCooldown = value;
        }
    }

    /// <summary>
    /// Starts a cooldown with leftMs milliseconds to go, out of totalMs (leftMs when 0), of
    /// which passedMs are already over.
    /// </summary>
    public void MyStart(long leftMs, bool showSeconds, int passedMs, int totalMs)
    {
        m_TotalSeconds = (totalMs > 0 ? totalMs : leftMs) / 1000f;
        m_LeftSeconds = Mathf.Max(0f, (leftMs - passedMs) / 1000f);
        m_ShowSeconds = showSeconds;
        m_IsCooldown = m_LeftSeconds > 0f;
        ShowCoolDown();
    }

    public void StopCoolDown()
    {
        m_IsCooldown = false;
        m_LeftSeconds = 0f;
        ShowCoolDown();
    }

    void OnPress(bool isPressed)
    {
        UICtrlBar.SetPress(isPressed);
    }

    void Update()
    {
        if (!m_IsCooldown)
        {
            return;
        }
        m_LeftSeconds -= Time.deltaTime;
        if (m_LeftSeconds <= 0f)
        {
            StopCoolDown();
            return;
        }
        ShowCoolDown();
    }

    private void ShowCoolDown()
    {
        bool cooling = m_LeftSeconds > 0f && m_TotalSeconds > 0f;
        if (StillIcon != null)
        {
            StillIcon.ShowCDMask = cooling;
            if (StillIcon.CDMask != null && cooling)
            {
                StillIcon.CDMask.fillAmount = m_LeftSeconds / m_TotalSeconds;
            }
        }
        if (CDText != null)
        {
            CDText.gameObject.SetActive(cooling && m_ShowSeconds);
            CDText.text = Mathf.CeilToInt(m_LeftSeconds).ToString();
        }
    }
}
