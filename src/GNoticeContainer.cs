/// <summary>
/// Notice container control exposing a left-position field; resetPosition and AddNotice have empty
/// bodies, so calls change nothing.
/// </summary>
public class GNoticeContainer : UserControl
{
    public double _LeftPos;

    public GNoticeContainer()
    {

    }

    public void resetPosition(double pos = 0)
    {

    }

    public void AddNotice(SpriteSL canvas, string text, uint color = 0xffff0000)
    {
    }
}
