// Stand-in for the MSDK: what an advert reports back.
namespace Msdk
{
    public class ADRet
    {
    }
}
