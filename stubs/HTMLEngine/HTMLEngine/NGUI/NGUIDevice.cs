// Stand-in for the HTMLEngine rich-text add-on: the device that draws its text with NGUI widgets.
namespace HTMLEngine.NGUI
{
    public class NGUIDevice
    {
    }
}
