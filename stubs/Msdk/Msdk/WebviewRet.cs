// Stand-in for the MSDK: what its web view reports back.
namespace Msdk
{
    public class WebviewRet
    {
    }
}
