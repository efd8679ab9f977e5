using System.Collections;
using System.Text;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

/// <summary>
/// Verifies the platform sign-in with the verify-account server (the verifyaccountserverip root
/// param): the sign-in message goes up, the game account (uid, n, t, cm, token) comes back into the
/// root params the login reads, and the account's server list is fetched. Without an answer carrying a uid the
/// sign-in view is shown again.
/// </summary>
public static class PlatformAccountVerify
{
    private const string VerifyPage = "PlatformVerify.aspx";
    private const float TimeOut = 10f;
    private static readonly string[] AccountKeys = { "uid", "n", "t", "cm", "token" };

    public static void GetPlatformUID(string loginMsg)
    {
        if (string.IsNullOrEmpty(Global.VerifyAccountServerURL))
        {
            OnVerifyFailed();
            return;
        }
        SimpleHttpTask.HttpPost(Global.VerifyAccountServerURL + VerifyPage, null, Encoding.UTF8.GetBytes(loginMsg ?? string.Empty), OnVerifyCallback, TimeOut);
    }

    private static void OnVerifyCallback(WWW www)
    {
        Hashtable jsobj = null;
        if (www != null && www.isDone && string.IsNullOrEmpty(www.error))
        {
            jsobj = MUJson.jsonDecode(www.text) as Hashtable;
        }
        if (www != null)
        {
            www.Dispose();
        }
        if (jsobj == null || jsobj["uid"] == null || string.IsNullOrEmpty(jsobj["uid"].ToString()) || jsobj["uid"].ToString() == "-1")
        {
            OnVerifyFailed();
            return;
        }
        foreach (string key in AccountKeys)
        {
            Global.RootParams[key] = jsobj[key] != null ? jsobj[key].ToString() : string.Empty;
        }
        LoginLogic login = (LoginLogic)GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI);
        login.ShowLogin(0);
        login.GetDataForCallBack();
    }

    private static void OnVerifyFailed()
    {
        MUDebug.LogError("PlatformAccountVerify failed");
        Global.RootParams["uid"] = "-1";
        LoginLogic login = (LoginLogic)GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI);
        login.ShowLogin(1);
    }
}
