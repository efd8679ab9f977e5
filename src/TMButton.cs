/*
 * A button that picks its sprite from its enabled and pressed state, shrinks and tints itself
 * while held, and plays a click sound before calling MouseLeftButtonUp. Awake saves the starting
 * scale and target color, then subscribes to the event listener's click and press events. Press
 * feedback puts those saved values back on release. Pressed and SetButtonBackgroundSprite both end
 * in Refresh, so the sprite on target always follows the current state.
 */
using UnityEngine;

[AddComponentMenu("TMUI/TMButton")]
public class TMButton : UIImageButton
{
    /// <summary>
    /// Called on click only when the button is enabled; while this is null a click also plays no
    /// sound.
    /// </summary>
    public ButtonUpEventHandler MouseLeftButtonUp;

    /// <summary>
    /// Forwarded after the scale and color feedback, with the same pressed flag.
    /// </summary>
    public UIEventListener.BoolDelegate OnPress;

    /// <summary>
    /// CloseWin plays the close sound, None and SpecailAudio play nothing, and every other value
    /// plays the common click sound.
    /// </summary>
    public UIAudioName AudioName = UIAudioName.ClickButton1;

    public string BtnTag = string.Empty;

    /// <summary>
    /// When true, the button scales to 0.95 of its Awake scale while held.
    /// </summary>
    public bool isMU2Normal = true;

    public bool UsePressedColor = true;

    /// <summary>
    /// Used while held, only when UsePressedColor is true and target exists.
    /// </summary>
    public Color pressedColor = new Color(0.7f, 0.7f, 0.7f, 1f);

    private UILabel m_Label;
    private bool m_bPressed;
    /// <summary>
    /// Captured from target in Awake and restored on release.
    /// </summary>
    private Color m_NormalColor = Color.white;
    private Vector3 m_NormalScale = Vector3.one;

    public UILabel Label
    {
        get
        {
            if (m_Label == null)
            {
                // The true argument lets inactive children be found; when none is found the field
                // stays null and the search runs again on the next access.
                m_Label = GetComponentInChildren<UILabel>(true);
            }
            return m_Label;
        }
    }

    public string Text
    {
        get
        {
            // With no label, reading gives an empty string and setting does nothing.
            return Label != null ? Label.text : string.Empty;
        }
        set
        {
            if (Label != null)
            {
                Label.text = value;
            }
        }
    }

    /// <summary>
    /// Shows the button held down (pressed sprite) or released (normal sprite).
    /// </summary>
    public bool Pressed
    {
        get
        {
            return m_bPressed;
        }
        set
        {
            m_bPressed = value;
            Refresh();
        }
    }

    void Awake()
    {
        // Saved once, before any press, so each release returns to this scale and the 0.95 never
        // compounds.
        m_NormalScale = transform.localScale;
        if (target != null)
        {
            m_NormalColor = target.color;
        }
        UIEventListener.Get(gameObject).onClick += OnButtonClick;
        UIEventListener.Get(gameObject).onPress += OnButtonPress;
    }

    /// <summary>
    /// Sets the sprite names; an empty hover, pressed or disabled name takes the normal one.
    /// </summary>
    public void SetButtonBackgroundSprite(string normal, string hover = null, string pressed = null, string disabled = null)
    {
        normalSprite = normal;
        hoverSprite = string.IsNullOrEmpty(hover) ? normal : hover;
        pressedSprite = string.IsNullOrEmpty(pressed) ? normal : pressed;
        disabledSprite = string.IsNullOrEmpty(disabled) ? normal : disabled;
        Refresh();
    }

    public void Refresh()
    {
        if (target == null)
        {
            return;
        }
        // Disabled wins over pressed, so a disabled button shows disabledSprite even when Pressed
        // is true; an empty name leaves the current sprite unchanged.
        string sprite = !isEnabled ? disabledSprite : (m_bPressed ? pressedSprite : normalSprite);
        if (!string.IsNullOrEmpty(sprite))
        {
            target.spriteName = sprite;
        }
    }

    private void OnButtonPress(GameObject go, bool isPressed)
    {
        // A disabled button gets no scale or color feedback, and OnPress is not forwarded.
        if (!isEnabled)
        {
            return;
        }
        if (isMU2Normal)
        {
            // For example, a scale of (1,1,1) becomes (0.95,0.95,0.95) while held.
            transform.localScale = isPressed ? m_NormalScale * 0.95f : m_NormalScale;
        }
        if (UsePressedColor && target != null)
        {
            target.color = isPressed ? pressedColor : m_NormalColor;
        }
        if (OnPress != null)
        {
            OnPress(go, isPressed);
        }
    }

    private void OnButtonClick(GameObject go)
    {
        if (!isEnabled || MouseLeftButtonUp == null)
        {
            return;
        }
        string sound = null;
        if (AudioName == UIAudioName.CloseWin)
        {
            sound = "INTERFACE_Button_Closecommon";
        }
        else if (AudioName != UIAudioName.None && AudioName != UIAudioName.SpecailAudio)
        {
            sound = "INTERFACE_Button_Clickcommon";
        }
        // The sound is skipped when no manager instance exists, but the handler below still runs.
        if (sound != null && RalroTia.RalroTiaManager.Instance != null)
        {
            RalroTia.RalroTiaManager.Instance.PlaySound(sound);
        }
        MouseLeftButtonUp(go);
    }
}
