// Stand-in for the MSDK, built into the game library beside its SDK half. Sign-in checks nothing: a login call is answered at
// once, through MsdkEvent.LoginEvent, as a success for the account in WGPlatformUnity.openId on the platform asked.
// No platform app is installed; shares, group calls and reports are taken and go nowhere; a link opened in the platform's
// web view (WGOpenUrl) is logged and shown nowhere.
using System.Collections.Generic;

namespace Msdk
{
    public class WGPlatform
    {
        private static WGPlatform m_instance;

        private LoginRet m_loginRecord = new LoginRet();

        public static WGPlatform Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new WGPlatform();
                }
                return m_instance;
            }
        }

        public int WGLogin(ePlatform platform)
        {
            LoginRet ret = new LoginRet();
            ret.flag = 0;
            ret.platform = (int)platform;
            ret.open_id = WGPlatformUnity.openId;
            ret.pf = WGPlatformUnity.pf;
            ret.pf_key = WGPlatformUnity.pfKey;
            m_loginRecord = ret;
            MsdkEvent.Instance.RaiseLoginEvent(ret);
            return 0;
        }

        public void WGQrCodeLogin(ePlatform platform)
        {
            WGLogin(platform);
        }

        public void WGRefreshWXToken()
        {
            if (m_loginRecord.platform == (int)ePlatform.ePlatform_Weixin)
            {
                MsdkEvent.Instance.RaiseLoginEvent(m_loginRecord);
            }
        }

        public bool WGLogout()
        {
            m_loginRecord = new LoginRet();
            return true;
        }

        public LoginRet WGGetLoginRecord()
        {
            return m_loginRecord;
        }

        public bool WGSwitchUser(bool switchToLaunchUser)
        {
            return false;
        }

        public bool WGIsPlatformInstalled(ePlatform platform)
        {
            return false;
        }

        public string WGGetChannelId()
        {
            return "0";
        }

        public List<NoticeInfo> WGGetNoticeData(string scene)
        {
            return new List<NoticeInfo>();
        }

        public void WGOpenUrl(string url)
        {
            UnityEngine.Debug.Log("[MSDK] WGOpenUrl " + url);
        }

        public void WGReportEvent(string name, Dictionary<string, string> eventParams, bool isRealTime = false)
        {
        }

        public bool WGFeedback(string body)
        {
            return false;
        }

        public void WGSendToQQ(eQQScene scene, string title, string desc, string url, string imgUrl, int imgUrlLen)
        {
        }

        public void WGSendToWeixinWithUrl(eWechatScene scene, string title, string desc, string url, string mediaTagName, byte[] imgData, int imgDataLen, string messageExt)
        {
        }

        public void WGSendToWXGameFriend(string friendOpenId, string title, string description, string mediaId, string messageExt, string mediaTagName, string msdkExtInfo)
        {
        }

        public void WGSendToQQGameFriend(int act, string friendOpenId, string title, string summary, string targetUrl, string imageUrl, string previewText, string gameTag, string msdkExtInfo)
        {
        }

        public void WGAddGameFriendToQQ(string friendOpenId, string desc, string message)
        {
        }

        public void WGCreateWXGroup(string unionid, string chatRoomName, string chatRoomNickName)
        {
        }

        public void WGJoinWXGroup(string unionid, string chatRoomNickName)
        {
        }

        public void WGQueryWXGroupInfo(string unionid, string openIdList)
        {
        }

        public void WGCreateQQGroupV2(string guildId, string guildName, string zoneId, string roleId, string partition)
        {
        }

        public void WGJoinQQGroupV2(string guildId, string zoneId, string groupId, string roleId, string partition)
        {
        }

        public void WGUnbindQQGroupV2(GameGuild guild)
        {
        }

        public void WGQueryQQGroupInfoV2(string groupId)
        {
        }
    }
}
