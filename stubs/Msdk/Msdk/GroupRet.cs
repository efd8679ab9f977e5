// Stand-in for the MSDK: the answer to a QQ or WeChat group call (flag 0 is success).
namespace Msdk
{
    public class GroupRet
    {
        public int flag;

        public int errorCode;

        public string desc = string.Empty;

        public QQGroupInfo mQQGroupInfo = new QQGroupInfo();

        public WXGroupInfo _mWXGroupInfo = new WXGroupInfo();

        public WXGroupInfo mWXGroupInfo
        {
            get { return _mWXGroupInfo; }
        }
    }
}
