// Stand-in for the QGameKit live-streaming SDK: takes the game's calls, streams nothing and so never calls back.
public class QGameKit
{
    public enum CaptureType
    {
    }

    public enum Environment
    {
        Release,
    }

    public enum LoginPlatform
    {
        QQ,
        WeChat,
        Guest,
    }

    public enum WebViewStatus
    {
        Open,
        Closed,
        SmallWindow,
        FullScreen,
    }

    public enum LiveStatus
    {
        Unknown,
        Uninitialized,
        Prepared,
        LiveStarting,
        LiveStarted,
        LivePaused,
        LiveResume,
        LiveStopping,
        LiveStopped,
        Error,
    }

    public class UserAccount
    {
        public LoginPlatform platform;

        public string id;

        public string appId;

        public string token;
    }

    public class ShareContent
    {
        public string targetUrl;

        public string imageUrl;
    }

    public delegate UserAccount UserAccountDelegate();

    public delegate void ShareDelegate(ShareContent share);

    public delegate void WebViewStatusChangedDelegate(WebViewStatus status);

    public delegate void LiveStatusChangedDelegate(LiveStatus status);

    public static void Setup(string qqAppId, string gameId, CaptureType captureType, UserAccountDelegate userAccount, Environment environment)
    {
    }

    public static void SetShareDelegate(ShareDelegate share)
    {
    }

    public static void SetWebViewStatusChangedDelegate(WebViewStatusChangedDelegate statusChanged)
    {
    }

    public static void SetLiveStatusDelegate(LiveStatusChangedDelegate statusChanged)
    {
    }

    public static void SetDanmakuEnabled(bool enabled)
    {
    }

    public static void SetVideoTexture(int textureId, int width, int height)
    {
    }

    public static void InitVideoPlayer()
    {
    }

    public static void UpdateTexture()
    {
    }

    public static void Reset()
    {
    }

    public static void DoOnPause()
    {
    }

    public static void DoOnResume()
    {
    }

    public static void DoOnDestroy()
    {
    }

    public static void TearDown()
    {
    }
}
