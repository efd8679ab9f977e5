// Stand-in for the MSDK: the QQ group of a GroupRet.
namespace Msdk
{
    public class QQGroupInfo
    {
        public string groupName;

        public string groupOpenid;

        public string groupKey;

        public string unionid;

        public string relation;
    }
}
