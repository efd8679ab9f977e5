// Stands in for the UI widget library: a button; runs onClick when clicked and, when enabled or not, shows the matching sprite.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public GameObject tweenTarget;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    private string mNormalSprite;
    private bool mEnabled = true;
    /// <summary>
    /// Stored but never shown in this stub; NGUI's UIButton switches to the hover and pressed
    /// sprites on hover and press.
    /// </summary>
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            if (mEnabled) ShowSprite(value);
        }
    }

    public bool isEnabled
    {
        get
        {
            Collider c = GetComponent<Collider>();
            return enabled && mEnabled && (c == null || c.enabled);
        }
        set
        {
            mEnabled = value;
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
            ShowSprite(value ? mNormalSprite : disabledSprite);
        }
    }

    private void ShowSprite(string sprite)
    {
        UISprite target = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
        if (target != null && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
    }

    private void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}
