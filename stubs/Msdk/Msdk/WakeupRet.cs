// Stand-in for the MSDK: what the platform app passed when it woke the game up.
using System.Collections.Generic;

namespace Msdk
{
    public class WakeupRet
    {
        public int flag;

        public int platform;

        public string open_id;

        public string _messageExt = string.Empty;

        public List<KVPair> _extInfo = new List<KVPair>();

        public string messageExt
        {
            get { return _messageExt; }
        }

        public List<KVPair> extInfo
        {
            get { return _extInfo; }
        }

        public override string ToString()
        {
            return string.Format("flag:{0} platform:{1} messageExt:{2}", flag, platform, _messageExt);
        }
    }
}
