/*
 * A clickable menu line. MenuItemText and BakVisible forward to Label and Bak, and a click first
 * shows Bak, then calls MenuItemClick with this item and EventArgs.Empty.
 */
using System;
using UnityEngine;

/// <summary>
/// One line of a text menu; a click highlights it and raises MenuItemClick with the item as
/// sender.
/// </summary>
public class GTxtMenuItem : MonoBehaviour
{
    public UILabel Label;
    public GameObject Bak;
    public int MenuItemID;
    public Action<object, object> MenuItemClick;

    public string MenuItemText
    {
        get
        {
            // Empty string when Label is unset.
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

    public bool BakVisible
    {
        get
        {
            return Bak != null && Bak.activeSelf;
        }
        set
        {
            if (Bak != null)
            {
                Bak.SetActive(value);
            }
        }
    }

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick += OnItemClick;
    }

    private void OnItemClick(GameObject go)
    {
        // Nothing in this class hides Bak again.
        BakVisible = true;
        if (MenuItemClick != null)
        {
            MenuItemClick(this, EventArgs.Empty);
        }
    }
}
