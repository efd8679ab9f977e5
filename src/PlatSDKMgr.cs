/*
 * Static front for sign-in, sign-out, payment and platform reports. Sign-in state lives in the
 * plugin manager: MsdkPlatform and _loginPlat read and write its fields, so both sides always see
 * one value. Payment calls record the request and answer their callback at once with failure, and
 * the report and store calls do nothing beyond at most a log line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

/// <summary>
/// The game's door to the platform SDK (MSDK through TencentPluginMgr). Sign-in answers through
/// the SDK's login event; pay answers unpaid; shares, reports and store pages go nowhere.
/// </summary>
public static class PlatSDKMgr
{
    public static string Version = "1.0";
    public static string ChannelName = string.Empty;
    public static string productId = string.Empty;
    /// <summary>
    /// _payMoney and productId keep the last Pay request.
    /// </summary>
    public static int _payMoney;
    public static int _bReConnect;
    public static string _lastCreateRole = string.Empty;
    public static byte[] _iconImage = new byte[0];
    public static bool TENCENT_LOAD_VERSION;
    public static bool isOpenTencentLogin;

    public static string PlatName
    {
        get { return Context.PingTaiName; }
    }

    public static Msdk.ePlatform MsdkPlatform
    {
        get { return TencentPluginMgr._MsdkPlatform; }
        set { TencentPluginMgr._MsdkPlatform = value; }
    }

    public static string _loginPlat
    {
        get { return TencentPluginMgr._loginPlat; }
        set { TencentPluginMgr._loginPlat = value; }
    }

    /// <summary>
    /// The engine's current activity; off Android the Java bridge refuses it.
    /// </summary>
    public static AndroidJavaObject UnityPlayerActivity
    {
        // A new Java class handle is made on every read.
        get { return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"); }
    }

    public static string MSDKPlatId()
    {
        return TencentPluginMgr.MSDKPlatId();
    }

    public static string MSDKAreaId()
    {
        return TencentPluginMgr._areaId;
    }

    public static void Login(Action callback, string plat)
    {
        TencentPluginMgr.TencentLogin(plat);
        // The callback runs as soon as sign-in is requested, before any result exists.
        if (callback != null)
        {
            callback();
        }
    }

    public static void TWLogin(Action callback, string plat)
    {
        // A null or empty platform signs in as "Guest".
        Login(callback, string.IsNullOrEmpty(plat) ? "Guest" : plat);
    }

    public static void SetLoginPlat(Msdk.WakeupRet ret, bool login)
    {
        TencentPluginMgr.SetLoginPlat(ret, login);
    }

    public static void LoginOut(string msg)
    {
        // msg is not used.
        Msdk.WGPlatform.Instance.WGLogout();
    }

    /// <summary>
    /// Switching the account: signed out, the account is forgotten ("uid" -1), so the next sign-in
    /// asks the platform for an account again.
    /// </summary>
    public static void ReLogin()
    {
        // Order: sign out, forget the account, reset the platform to "none", then show the login
        // window with 1, only if that window has an instance.
        LoginOut(string.Empty);
        Global.RootParams["uid"] = "-1";
        TencentPluginMgr._loginPlat = "none";
        LoginLogic login = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) as LoginLogic;
        if (login != null)
        {
            login.ShowLogin(1);
        }
    }

    public static void Pay(int money, string productID, int zhigouId, TencentPluginMgr.PayCallback callback)
    {
        _payMoney = money;
        productId = productID;
        MUDebug.Log(string.Format("PlatSDKMgr.Pay {0} (product {1}): unpaid", money, productID));
        if (callback != null)
        {
            // The callback always hears failure, with the given zhigouId and an empty string.
            callback(false, zhigouId, string.Empty);
        }
    }

    public static void StartZhigouByPandora(Dictionary<string, string> dictParams, TencentPluginMgr.PayCallback callback)
    {
        // The plugin gets a null callback, so only the caller's callback answers, with failure and
        // id 0.
        TencentPluginMgr.StartZhigouByPandora(dictParams, null);
        if (callback != null)
        {
            callback(false, 0, string.Empty);
        }
    }

    public static void SendTencentChargeInfo(string msg)
    {
        // The message goes out with 0 as the second argument.
        TencentPluginMgr.SendTencentChargeInfo(msg, 0);
    }

    public static void OnAppQuit()
    {
        // The engine ignores Quit while running in the editor.
        Application.Quit();
    }

    public static void ToUpdateGame()
    {
        MUDebug.Log("PlatSDKMgr.ToUpdateGame: no app store on this platform");
    }

    /// <summary>
    /// This and the calls below accept their arguments and do nothing.
    /// </summary>
    public static void ToStoreScore()
    {
    }

    public static void ShowCustomerService()
    {
    }

    public static void OnBind()
    {
    }

    public static void SaveImageToGallery(byte[] data)
    {
    }

    public static void FBSharePhoto(string filePath)
    {
    }

    public static void OnCreateRole(string roleName, string time)
    {
    }

    public static void CreateRoleReport()
    {
    }

    public static void ActiveReport()
    {
    }
}
