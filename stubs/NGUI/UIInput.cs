// Stands in for the UI widget library: a text input; keeps its text (within the character limit), shows it or the default text on its label, and runs onChange, onSubmit, onSelect and onDeSelect.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public delegate bool OnValidateLineCount(string text);

    public static UIInput current;
    public UILabel label;
    public int characterLimit;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onSelect = new List<EventDelegate>();
    public List<EventDelegate> onDeSelect = new List<EventDelegate>();
    public OnValidateLineCount onValidateLineCount;
    private string mValue = string.Empty;
    private string mDefaultText = string.Empty;

    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = value ?? string.Empty;
            UpdateLabel();
        }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            string text = value ?? string.Empty;
            if (characterLimit > 0 && text.Length > characterLimit) text = text.Substring(0, characterLimit);
            if (text == mValue || (onValidateLineCount != null && !onValidateLineCount(text))) return;
            mValue = text;
            UpdateLabel();
            Run(onChange);
        }
    }

    public void Submit()
    {
        Run(onSubmit);
    }

    private void OnSelect(bool isSelected)
    {
        Run(isSelected ? onSelect : onDeSelect);
    }

    private void Run(List<EventDelegate> list)
    {
        UIInput before = current;
        current = this;
        EventDelegate.Execute(list);
        current = before;
    }

    private void UpdateLabel()
    {
        if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
    }
}
