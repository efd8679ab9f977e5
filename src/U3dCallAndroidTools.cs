using System;
using UnityEngine;


public class U3dCallAndroidTools
{
#if UNITY_ANDROID
    private static AndroidJavaObject _UnityActivity;
    public static AndroidJavaObject UnityActivity
    {
        get
        {
            if (_UnityActivity == null)
            {
                AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                _UnityActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return _UnityActivity;
        }
    }

    public static void LaunchAPK(string path)
    {
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.InstallApk"))
        {
            AJC.CallStatic("InstallApk", path, UnityActivity);
        }
    }

    public static string GetPushServerClientID()
    {
        return string.Empty;
    }

    public static string GetClipBoardData()
    {
        if (UnityActivity == null)
        {
            MUDebug.LogError("Can not find unityplayer");
            return string.Empty;
        }
        string ret;
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils"))
        {
            ret = AJC.CallStatic<string>("GetClipBoardData", UnityActivity);
        }
        return ret;
    }

    public static bool SetClipBoardData(string content)
    {
        if (UnityActivity == null)
        {
            MUDebug.LogError("Can not find unityplayer");
            return false;
        }
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils"))
        {
            AJC.CallStatic("SetClipBoardData", UnityActivity, content);
        }
        return true;
    }

    public static long GetLeftMemery()
    {
        if (UnityActivity == null)
        {
            MUDebug.LogError("Can not find unityplayer");
            return -1;
        }
        long ret;
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils"))
        {
            ret = AJC.CallStatic<long>("GetUnUsedMem", UnityActivity) / 1024 / 1024;
        }
        return ret;
    }

    public static bool CheckSDCard()
    {
        if (UnityActivity == null)
        {
            MUDebug.LogError("Can not find unityplayer");
            return true;
        }
        bool ret;
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils"))
        {
            ret = AJC.CallStatic<bool>("CheckSDCard");
        }
        return ret;
    }

    public static long GetLeftAvailableMemery()
    {
        if (UnityActivity == null)
        {
            MUDebug.LogError("Can not find unityplayer");
            return -1;
        }
        long ret;
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils"))
        {
            ret = AJC.CallStatic<long>("getAvailableMemorySize");
        }
        return ret;
    }

    public static void InitGexin()
    {
    }

    public static void StartCheckTTS()
    {
        if (UnityActivity == null)
        {
            MUDebug.LogError( "Can not find unityplayer");
            return;
        }
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils"))
        {
            AJC.CallStatic("StartCheckTTS", UnityActivity);
        }
    }

    public static void StartCheckTTSResult(string resultStr)
    {
        MUDebug.Log("StartCheckTTSResult");
        if (UnityActivity == null)
        {
            MUDebug.LogError("Can not find unityplayer");
            return;
        }
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils"))
        {
            AJC.CallStatic("StartCheckTTSResult", UnityActivity, resultStr);
        }
    }

    public static void SpeakText(string text)
    {
        if (string.IsNullOrEmpty(text)) return;
        if (UnityActivity == null)
        {
            MUDebug.LogError("Can not find unityplayer");
            return;
        }
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils"))
        {
            AJC.CallStatic("SpeakText", UnityActivity, text);
        }
    }

    public static void InitVoiceToWord(string appid)
    {
        if (UnityActivity == null)
        {
            MUDebug.LogError("Can not find unityplayer");
            return;
        }
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.VoiceToWord"))
        {
            AJC.CallStatic("InitInfo", UnityActivity, appid);
        }
    }

    public static void PressRedioBtn()
    {
        if (UnityActivity == null)
        {
            MUDebug.LogError("Can not find unityplayer");
            return;
        }
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.VoiceToWord"))
        {
            AJC.CallStatic("StartRadio");
        }
    }

    public static void ReleaseRedioBtn()
    {
        if (UnityActivity == null)
        {
            MUDebug.LogError("Can not find unityplayer");
            return;
        }
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.VoiceToWord"))
        {
            AJC.CallStatic("StopRadio");
        }
    }


    public static void RecordToWord(string voice)
    {
        MUDebug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!");
        if (UnityActivity == null)
        {
            MUDebug.LogError("Can not find unityplayer");
            return;
        }
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.VoiceToWord"))
        {
            AJC.CallStatic("RecordToWord", voice);
        }
    }

    public static void DestoryVoiceToWord()
    {
        if (UnityActivity == null)
        {
            MUDebug.LogError("Can not find unityplayer");
            return;
        }
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.VoiceToWord"))
        {
            AJC.CallStatic("destory");
        }
    }

    public static void SuperVipFunc(string text, string openAppName)
    {
        if (UnityActivity == null)
        {
            MUDebug.LogError("Can not find unityplayer");
            return;
        }
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.OpenApplicationUtils"))
        {
            AJC.CallStatic("superVIPFunc", UnityActivity, text, openAppName);
        }
    }

    public static void DoDestroy()
    {
        if (UnityActivity == null)
        {
            MUDebug.LogError("Can not find unityplayer");
            return;
        }
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils"))
        {
            AJC.CallStatic("DoDestroy", UnityActivity);
        }
    }
    /// <summary>
    /// 获取手机屏幕大小
    /// </summary>
    public static int GetMobileScreenSize()
    {
        int ret;
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils"))
        {
            ret = AJC.CallStatic<int>("GetMobileScreenSize");
        }
        return ret;
    }

    public static void UploadCpuMem()
    {
        if (PlatSDKMgr.PlatName == "TM")
        {
            AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils");
            AJC.CallStatic("IsUploadCpumemlog", new System.Object[] { Application.persistentDataPath, 1 });
        }
    }
    public static void Cpumemcrash()
    {
        if (PlatSDKMgr.PlatName == "TM")
        {
            AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils");
            AJC.CallStatic("IsStartCpuMemLog", Application.persistentDataPath);

            AndroidJavaClass AJC2 = new AndroidJavaClass("com.welsarex.crashtool.CrashHandler");
            AJC2.CallStatic("DoCheckCrashLogs");
        }
    }

    public static void UploadFPS()
    {
    }

    public static void ShowLogo()
    {
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.sdk.LogoActivity"))
        {
            AJC.CallStatic("ShowLogo");
        }
    }

    public static int GetMobileScreenWidth()
    {
        int ret;
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils"))
        {
            ret = AJC.CallStatic<int>("GetMobileScreenSize");
        }
        return ret;
    }

    public static int GetScreenHeight()
    {
        int ret;
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils"))
        {
            ret = AJC.CallStatic<int>("GetScreenHeight");
        }
        return ret;
    }

    public static bool AssetsfileExist(string path,string filename)
    {
        bool ret;
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils"))
        {
            ret = AJC.CallStatic<int>("AssetsfileExist",path,filename) == 1 ? true : false;
        }
        return ret;
    }
    public static void ScreenShot(string path)
    {
    }

    public static string SaveImageToSDcard(byte[] data,string filename)
    {
        string ret = string.Empty;
        AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils");

        if (AJC != null)
        {
            MUDebug.Log("SaveImageToSDcard img len=" + data.Length);
            ret = AJC.CallStatic<string>("SaveImageToSDcard", data, filename);
        }

        return ret;
    }

    public static string GetSDcardpath()
    {
        string path = string.Empty;
        AndroidJavaClass AJC = new AndroidJavaClass("android.os.Environment");
        if (AJC!=null)
        {
            string sd_status = AJC.CallStatic<string>("getExternalStorageState");
            if (sd_status != "mounted")
                return string.Empty;

            path = AJC.CallStatic<AndroidJavaObject>("getExternalStorageDirectory").Call<string>("getAbsolutePath");
            return path;
        }
        else
        {
            return string.Empty;
        }
    }




    /// <summary>
    /// 获取WiFi信号强度
    /// </summary>
    public static float WiFiSignal()
    {
        int wfSiganl;
        float ret;
        using (AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils"))
        {
            wfSiganl = AJC.CallStatic<int>("getWifiInfo");
            ret = wfSiganl / 100f;
            MUDebug.Log("wifi 强度=" + ret);
        }
        return ret;
    }

   /// <summary>
   /// 获取游戏名
   /// </summary>
    public static string AppName()
    {
        string name = Localization.Get("STR_QIJIJUEXING239");
        try
        {
            AndroidJavaObject packageManager = U3dCallAndroidTools.UnityPlayerActivity.Call<AndroidJavaObject>("getPackageManager", new object[0]);
            AndroidJavaObject applicationInfo = U3dCallAndroidTools.UnityPlayerActivity.Call<AndroidJavaObject>("getApplicationInfo", new object[0]);
            AndroidJavaObject appName = applicationInfo.Call<AndroidJavaObject>("loadLabel", new object[]
		    {
			    packageManager
		    });
            name = appName.Call<string>("toString", new object[0]);
        }
        catch(Exception ex)
        {
            MUDebug.Log("AppName error="+ex.ToString());
        }

        return name;
    }


    private static AndroidJavaObject m_UnityActivity;

    public static AndroidJavaObject UnityPlayerActivity
    {
        get
        {
            if (m_UnityActivity == null)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                m_UnityActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return m_UnityActivity;
        }
    }

    public static AndroidJavaClass m_TMUtils;
    public static AndroidJavaClass TMUtils
  {
        get
        {
            if (m_TMUtils == null)
            {
                m_TMUtils = new AndroidJavaClass("com.welsarex.tool.TMUtils");

            }
            return m_TMUtils;
        }

    }


    public static string MyApkMd5()
    {
        var unityclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        var unityObj = unityclass.GetStatic<AndroidJavaObject>("currentActivity");

        var activityObj = unityObj.Call<AndroidJavaObject>("getPackageManager");

        var pagername = unityObj.Call<string>("getPackageName");

        var signFlag = activityObj.GetStatic<int>("GET_SIGNATURES");

        var paObj = activityObj.Call<AndroidJavaObject>("getPackageInfo", pagername, signFlag);

        var signs = paObj.Get<AndroidJavaObject[]>("signatures");

        if (signs != null && signs.Length > 0)
        {
            var sign = signs[0].Call<byte[]>("toByteArray");

            return LuaHelper.md5(sign).ToUpper();
        }

        return string.Empty;
    }

    public static void InitBatteryLevel()
    {
        try
        {
            var unityclass = new AndroidJavaClass("com.welsarex.tool.TMUtils");
            unityclass.CallStatic("InitBatteryLevel");
        }
        catch(System.Exception ex)
        {
            MUDebug.Log("InitBatteryLevel error="+ex.ToString());
        }

    }

    public static void GetPhoneSignal()
    {
        try
        {
            var unityclass = new AndroidJavaClass("com.welsarex.tool.TMUtils");
            unityclass.CallStatic("getPhoneSignal");
        }
        catch (System.Exception ex)
        {
            MUDebug.Log("GetPhoneSignal error=" + ex.ToString());
        }

    }


    static string _netWorktype = string.Empty;
    public static string Brand { get { AndroidJavaClass jc = new AndroidJavaClass("android.os.Build"); string ret = jc.GetStatic<string>("BRAND"); return ret.Replace(" ", string.Empty); } }
    public static string MODEL { get { AndroidJavaClass jc = new AndroidJavaClass("android.os.Build"); string ret = jc.GetStatic<string>("MODEL"); return ret.Replace(" ", string.Empty); } }
    public static string NetworkType 
    { get 
        {
            if (string.IsNullOrEmpty(_netWorktype))
            {
                _netWorktype = TMUtils.CallStatic<string>("GetNetworkType", UnityPlayerActivity);
            }
     
            return _netWorktype; 
        } 
    }
    static string _IMEI = string.Empty;
    public static string IMEI 
    {
        get 
        {
            if (string.IsNullOrEmpty(_IMEI))
            {
                _IMEI = TMUtils.CallStatic<string>("IMEI");
            }
           return _IMEI; 
        } 
    }
    static string _IMSI = string.Empty;
    public static string IMSI 
    { 
        get 
        {
            if (string.IsNullOrEmpty(_IMSI))
            {
                _IMSI = TMUtils.CallStatic<string>("IMSI");
            }

            return _IMSI;
        } 
    }
    static string _wifi_SSID = string.Empty;
    public static string WifiName { 
            get 
            {
                if (string.IsNullOrEmpty(_wifi_SSID))
                {
                    _wifi_SSID = TMUtils.CallStatic<string>("Wifi_SSID");
                }
                return _wifi_SSID; 
            } 
        }
    public static string CPU { get { AndroidJavaClass jc = new AndroidJavaClass("android.os.Build"); string ret = jc.GetStatic<string>("HARDWARE") + jc.GetStatic<string>("BOARD"); return ret.Replace(" ", string.Empty); } }

    public static void SaveImageToGallery(byte[] data)
    {
        AndroidJavaClass AJC = new AndroidJavaClass("com.welsarex.tool.TMUtils");
        AJC.CallStatic("SaveImageToGallery", new object[] { data });
    }

    public static void CloseApp()
    {
        UnityActivity.Call("AppProExit");
    }

    public static void InitUnity()
    {
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
        unityActivity.SetStatic<bool>("m_enterUnity", true);
    }
#else
    public static string MyApkMd5()
    {
        return string.Empty;
    }
#endif
}
