/*
 * Connects the QGameKit live-streaming SDK to the game's login and sharing platform and to Unity
 * lifecycle events. InitQgamekit runs only when IsHaiwai is false and _enable has been set true;
 * it configures the SDK with a capture type and callbacks and then sets _bInit. OnAppQuit,
 * OnDestroy and OnApplicationPause do nothing until _bInit is true, so InitQgamekit must succeed
 * first. The account and share callbacks both branch on PlatSDKMgr.MSDKAreaId, treating "2" as QQ
 * and "1" as WeChat.
 */
using UnityEngine;
using System;

using Msdk;

internal class QGamekitMgr
{
    /// <summary>
    /// Set only after Setup and all delegate registrations complete; cleared by OnAppQuit after
    /// TearDown.
    /// </summary>
    static bool _bInit = false;

    /// <summary>
    /// Must be true before InitQgamekit is called, otherwise initialization returns early and every
    /// lifecycle method stays inert.
    /// </summary>
    public static bool _enable = false;

    public static void InitQgamekit()
    {
        if ( AldaRix.GameEngine.Logic.Context.IsHaiwai )
            return;

        if ( !_enable )
        {
            return;
        }
                

        MUDebug.Log( "----------init qgamekit-------------" );

        // (1 << 4) | 1 evaluates to 17, setting bits 0 and 4, and is cast to CaptureType as a
        // combined flag value.
        QGameKit.CaptureType captureType = (QGameKit.CaptureType)((1 << 4) | 1);

        QGameKit.Setup( "YOUR_QQ_APP_ID", "YOUR_QGAMEKIT_GAME_ID", captureType, UserAccountDelegate, QGameKit.Environment.Release );

        QGameKit.SetShareDelegate( ShareDelegate );

        QGameKit.SetWebViewStatusChangedDelegate( WebViewStatusChangedDelegate );
        QGameKit.SetLiveStatusDelegate( LiveStatusChangedDelegate );

        QGameKit.SetDanmakuEnabled(true);

        _bInit = true;
    }

    /// <summary>
    /// Area id "2" posts to the QQ zone scene and "1" to the WeChat timeline, each with localized
    /// text formatted with the app name; any other area id shares nothing.
    /// </summary>
    public static void ShareDelegate( QGameKit.ShareContent share )
    {
        if ( PlatSDKMgr.MSDKAreaId() == 2.ToString() )
        {
            WGPlatform.Instance.WGSendToQQ( eQQScene.QQScene_QZone, AldaRix.JavaPlugins.QMQJJava.AppName(), string.Format( Localization.Get( "STR_WOZAIKAIBOLIAOKUAI347" ), AldaRix.JavaPlugins.QMQJJava.AppName() ), share.targetUrl, share.imageUrl, share.imageUrl.Length );
        }
        else if ( PlatSDKMgr.MSDKAreaId() == 1.ToString() )
        {
            WGPlatform.Instance.WGSendToWeixinWithUrl( eWechatScene.WechatScene_Timeline, string.Format( Localization.Get( "STR_WOZAIZHIBOLAKUAI348" ), AldaRix.JavaPlugins.QMQJJava.AppName() ), string.Format( Localization.Get( "STR_WOZAIZHIBOLAKUAI348" ), AldaRix.JavaPlugins.QMQJJava.AppName() ), share.targetUrl, "MSG_INVITE", PlatSDKMgr._iconImage, PlatSDKMgr._iconImage.Length, string.Empty );
        }
    }

    public static QGameKit.UserAccount UserAccountDelegate()
    {
        QGameKit.UserAccount user = new QGameKit.UserAccount();
        // Uses the same area id mapping as ShareDelegate and falls back to Guest for any other
        // value.
        if ( PlatSDKMgr.MSDKAreaId() == 2.ToString() )
        {
            user.platform = QGameKit.LoginPlatform.QQ;
        }
        else if ( PlatSDKMgr.MSDKAreaId() == 1.ToString() )
        {
            user.platform = QGameKit.LoginPlatform.WeChat;
        }
        else
        {
            user.platform = QGameKit.LoginPlatform.Guest;
        }

        // The id, app id and token are read on each call, so the SDK receives whatever login
        // record and access token are current at that moment.
        user.id = WGPlatform.Instance.WGGetLoginRecord().open_id;
        user.appId = WGPlatformUnity.AppId;
        user.token = WGPlatformUnity._acctoken;

        return user;
    }

    public static void OnAppQuit()
    {
        if ( AldaRix.GameEngine.Logic.Context.IsHaiwai )
            return;

        // Clearing _bInit after TearDown turns repeated quit calls into no-ops and stops OnDestroy
        // and OnApplicationPause from forwarding afterwards.
        if ( _bInit )
        {
            QGameKit.TearDown();

            _bInit = false;
        }
    }

    public static void WebViewStatusChangedDelegate( QGameKit.WebViewStatus state )
    {
        switch ( state ) {
            case QGameKit.WebViewStatus.Open :
                break;
            case QGameKit.WebViewStatus.Closed :
                break;
            case QGameKit.WebViewStatus.SmallWindow :
                break;
            case QGameKit.WebViewStatus.FullScreen :
                break;
        }
    }

    public static void LiveStatusChangedDelegate( QGameKit.LiveStatus liveStatus )
    {
        switch ( liveStatus ) {
            case QGameKit.LiveStatus.Unknown:
                break;
            case QGameKit.LiveStatus.Uninitialized:
                break;
            case QGameKit.LiveStatus.Prepared :
                break;
            case QGameKit.LiveStatus.LiveStarting:
                break;
            case QGameKit.LiveStatus.LiveStarted :
                break;
            case QGameKit.LiveStatus.LivePaused :
                break;
            case QGameKit.LiveStatus.LiveResume :
                break;
            case QGameKit.LiveStatus.LiveStopping :
                break;
            case QGameKit.LiveStatus.LiveStopped :
                break;
            // Error is the only status that triggers an action: the SDK is reset, and all other
            // statuses are ignored.
            case QGameKit.LiveStatus.Error :
                {
                    QGameKit.Reset();
                }
                break;
        }
    }

    public static void OnDestroy()
    {
        if ( AldaRix.GameEngine.Logic.Context.IsHaiwai )
            return;

        if ( !_bInit )
            return;

        // Unlike OnAppQuit, this leaves _bInit set, so pause and resume events still reach the SDK
        // afterwards.
        QGameKit.DoOnDestroy();
    }

    public static void OnApplicationPause(bool pause)
    {
        if ( AldaRix.GameEngine.Logic.Context.IsHaiwai )
            return;

        if (!_bInit)
            return;

        // A true flag is forwarded as DoOnPause and a false flag as DoOnResume.
        if ( pause )
        {
            QGameKit.DoOnPause();
        }
        else
        {
            QGameKit.DoOnResume();
        }
    }


}
