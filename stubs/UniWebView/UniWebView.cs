// Stand-in for the UniWebView web-view add-on. There is no web view on this host: the page is never loaded nor
// shown, so neither event is raised.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

    public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public string url;

    public bool zoomEnable;

    public bool backButtonEnable;

    public event LoadCompleteDelegate OnLoadComplete;

    public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

    public void Load()
    {
    }

    public void Show()
    {
    }

    public void Hide()
    {
    }

    public void CleanCache()
    {
    }

    public void CleanCookie()
    {
    }

    public void SetSpinnerLabelText(string text)
    {
    }
}
