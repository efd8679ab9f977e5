// Stand-in for the UniWebView web-view add-on: the margins of a web view from the screen edges.
public class UniWebViewEdgeInsets
{
    public int top;

    public int left;

    public int bottom;

    public int right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
}
