// Stand-in for the HTMLEngine rich-text add-on: the NGUI component that shows its html. No text is laid out on this
// host, so it makes no widgets and has none to pool.
using UnityEngine;

public class NGUIHTML : MonoBehaviour
{
    public string _html = string.Empty;

    public bool isOthers;

    public bool isVoice;

    public string html
    {
        get { return _html; }
        set { _html = value; }
    }

    public void RefreshImmediately()
    {
    }

    public static void EnterPoolWidget(UIWidget widget)
    {
    }
}
