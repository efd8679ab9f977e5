// Stands in for the UI widget library: puts the localized text of its key on the label beside it.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;

    protected virtual void OnEnable()
    {
        if (!string.IsNullOrEmpty(key)) Start();
    }

    protected virtual void Start()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
    }
}
