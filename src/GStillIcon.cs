/*
 * An icon component whose properties forward to child widgets: BodyURL and the size go to Body,
 * while ShowText and ShowCDMask toggle the Text and CDMask objects. While ShowText is on, Update
 * copies _SkillText's text into Text every frame. A click on the object raises MouseLeftButtonUp
 * with this icon as sender.
 */
using AldaRix.GameEngine.Logic;
using UnityEngine;

/// <summary>
/// A fixed icon (skill or buff): a picture named by BodyURL over a background, an optional
/// text that mirrors _SkillText, and a cooldown mask.
/// </summary>
public class GStillIcon : MonoBehaviour
{
    public enum GSillIconType
    {
        Skill,
        Buff,
    }

    public UISprite BgTxt;
    public ShowNetImage Body;
    public UILabel Text;
    public UISprite CDMask;

    public GSillIconType IconType = GSillIconType.Skill;
    public object Tag;
    public int type;
    public int GoodsID = -1;
    public int TipType;
    public string ShowTipPre = string.Empty;
    public UILabel _SkillText;
    public MouseLeftButtonUpEventHandler MouseLeftButtonUp;

    private string m_BodyURL;
    private bool m_ShowText;

    /// <summary>
    /// Thin wrapper that creates an icon from a resource path through U3DUtils.NEW.
    /// </summary>
    public static T NEW<T>(string path, bool isCache) where T : Component
    {
        return U3DUtils.NEW<T>(path, isCache);
    }

    public string BodyURL
    {
        get
        {
            return m_BodyURL;
        }
        set
        {
            // The URL is stored even when Body is unset, so the getter still returns it.
            m_BodyURL = value;
            if (Body != null)
            {
                Body.URL = value;
            }
        }
    }

    public bool ShowText
    {
        get
        {
            return m_ShowText;
        }
        set
        {
            m_ShowText = value;
            if (Text != null)
            {
                Text.gameObject.SetActive(value);
            }
        }
    }

    public bool ShowCDMask
    {
        get
        {
            // Reads the mask's own active flag, so a mask under an inactive parent still reports
            // true.
            return CDMask != null && CDMask.gameObject.activeSelf;
        }
        set
        {
            if (CDMask != null)
            {
                CDMask.gameObject.SetActive(value);
            }
        }
    }

    public float Width
    {
        get
        {
            return Body != null ? Body.Width : 0f;
        }
        set
        {
            if (Body != null)
            {
                // The value is truncated: 32.7 becomes 32.
                Body.Width = (int)value;
            }
        }
    }

    public float Height
    {
        get
        {
            return Body != null ? Body.Height : 0f;
        }
        set
        {
            if (Body != null)
            {
                Body.Height = (int)value;
            }
        }
    }

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick += OnIconClick;
    }

    void Update()
    {
        if (m_ShowText && Text != null && _SkillText != null)
        {
            // Copied every frame, so Text follows _SkillText for as long as it is shown.
            Text.text = _SkillText.text;
        }
    }

    private void OnIconClick(GameObject go)
    {
        if (MouseLeftButtonUp != null)
        {
            // The event args are always null.
            MouseLeftButtonUp(this, null);
        }
    }
}
