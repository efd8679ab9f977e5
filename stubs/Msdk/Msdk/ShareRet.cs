// Stand-in for the MSDK: the answer to a share (flag 0 is success).
namespace Msdk
{
    public class ShareRet
    {
        public int flag;
    }
}
