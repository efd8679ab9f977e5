// Stand-in for the MSDK: the WeChat group of a GroupRet.
using System.Collections.Generic;

namespace Msdk
{
    public class WXGroupInfo
    {
        public string memberNum;

        public List<string> _openIdList = new List<string>();
    }
}
