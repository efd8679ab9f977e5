// Stand-in for the MSDK: the answer to a sign-in (flag 0 is success), with the account it signed in.
using System.Collections.Generic;

namespace Msdk
{
    public class LoginRet
    {
        public int flag;

        public string desc;

        public int _platform;

        public string open_id;

        public string pf;

        public string pf_key;

        public Dictionary<int, string> tokens = new Dictionary<int, string>();

        public int platform
        {
            get { return _platform; }
            set { _platform = value; }
        }

        public string GetTokenByType(int type)
        {
            string token;
            return tokens.TryGetValue(type, out token) ? token : string.Empty;
        }

        public string GetAccessToken()
        {
            return GetTokenByType((int)eTokenType.eToken_Access);
        }

        public override string ToString()
        {
            return string.Format("flag:{0} desc:{1} platform:{2} open_id:{3}", flag, desc, _platform, open_id);
        }
    }
}
