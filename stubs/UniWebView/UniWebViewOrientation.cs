// Stand-in for the UniWebView web-view add-on: the screen orientation a web view is laid out for.
public enum UniWebViewOrientation
{
}
