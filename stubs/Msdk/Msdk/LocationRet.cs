// Stand-in for the MSDK: the answer to a location query (flag 0 is success).
namespace Msdk
{
    public class LocationRet
    {
        public int flag;
    }
}
