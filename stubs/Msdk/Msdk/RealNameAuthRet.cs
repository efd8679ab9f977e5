// Stand-in for the MSDK: the answer to a real-name check (flag 0 is success).
namespace Msdk
{
    public class RealNameAuthRet
    {
        public int flag;

        public int errorCode;

        public override string ToString()
        {
            return string.Format("flag:{0} errorCode:{1}", flag, errorCode);
        }
    }
}
