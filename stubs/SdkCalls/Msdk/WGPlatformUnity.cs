// Stand-in for the MSDK, built into the game library beside its SDK half: the signed-in account's settings and the share calls.
// openId is the account that a login call answers for. Shares and invites are taken and go nowhere.
namespace Msdk
{
    public class WGPlatformUnity
    {
        public static string AppId = string.Empty;

        public static string OfferId = string.Empty;

        public static string PayEnv = string.Empty;

        public static string _msdkKey = string.Empty;

        public static string _imageUrl = string.Empty;

        public static string openId = string.Empty;

        public static string openKey = string.Empty;

        public static string _acctoken = string.Empty;

        public static string pf = string.Empty;

        public static string pfKey = string.Empty;

        public static string sessionId = string.Empty;

        public static string sessionType = string.Empty;

        public static bool LaunchfromGamecenter;

        private static int m_platform;

        public static void SetAppConfig(LoginRet ret)
        {
            m_platform = ret.platform;
            openId = ret.open_id;
            pf = ret.pf;
            pfKey = ret.pf_key;
            _acctoken = ret.GetAccessToken();
            openKey = _acctoken;
        }

        public static string GetChannel()
        {
            return m_platform.ToString();
        }

        public static void MsdkGetFriendsInfo()
        {
        }

        public static void MsdkGetMyUserInfo()
        {
        }

        public static void MsdkShareImage(byte[] imgData, string messageExt = "")
        {
        }

        public static void MsdkShareImageToFriend(byte[] imgData, string messageExt = "")
        {
        }

        public static void MsdkAndroidQQShareImage(eQQScene scene, string imgFilePath)
        {
        }

        public static void MsdkQQWithUrl(eQQScene scene, string title, string desc, string url)
        {
        }

        public static void MsdkWeixinWithUrl(eWechatScene scene, string title, string desc, string url, string messageExt)
        {
        }

        public static void MsdkInviteFriend(string openid, string title, byte[] imgData, string messageExt)
        {
        }

        public static void MsdkAndroidQQInviteFriend(string title, string desc, string imgUrl)
        {
        }

        public static void MsdkSendHeartFriend(string friendOpenId, string title, string desc)
        {
        }
    }
}
