using System.Runtime;
using UnityEngine;
using AldaRix;
using System;
using AldaRix.GameEngine;
using System.Collections;
using System.Collections.Generic;
using Msdk;
using ICSharpCode.SharpZipLib.Zip;
using GameEngine = AldaRix.GameEngine;

public class MidasMPplugin  {

    public MidasMPplugin()
    {

    }
    #region 应用宝营销信息
    private static Hashtable _mpinfo = null;//当前营销信息
    private static Dictionary<string, Hashtable> _mpDetail = new Dictionary<string, Hashtable>();
    public delegate void GetMPCallbackEvent();
    public static bool _isFirstCharge = true;
    public static string _actsetId = string.Empty;
    public static GetMPCallbackEvent _getMpCallback = null;
    public static void ParseMPInfo(string jsonStr)
    {
        if (GameEngine.Logic.Context.IsHaiwai)
        {
            return;
        }
        MUDebug.Log(new string[] { "ParseMPInfo json=" + jsonStr });
        // Clearing first means a failed or non-zero reply leaves no promotion info, so the next
        // IsfirstCharge falls back to the cached copy. _mpDetail is not cleared, so amounts from
        // earlier parses stay until a later entry with the same num replaces them.
        _mpinfo = null; 
        Hashtable _mpResult = MUJson.jsonDecode(jsonStr) as Hashtable;
        if (_mpResult != null )
        {
            // A reply without "ret" or "first_save_flag" throws, since a missing Hashtable key
            // yields null.
            string ret = _mpResult["ret"].ToString();
            if (ret != "0")
            {
                return;
            }
            _isFirstCharge = (_mpResult["first_save_flag"].ToString() == "1");  
            _mpinfo = _mpResult["mp_info"] as Hashtable;
            if (_mpinfo != null && _mpinfo.Contains("actset_id"))
            {
                _actsetId = _mpinfo["actset_id"].ToString();
            }
            if (_mpinfo != null && _mpinfo.Contains("utp_mpinfo_detail"))
            {
                Hashtable _infoDetail = _mpinfo["utp_mpinfo_detail"] as Hashtable;
                if (_infoDetail != null && _infoDetail.Contains("rank_info"))
                {
                    ArrayList infoDetailList = _infoDetail["rank_info"] as ArrayList;
                    for (int i = 0; i < infoDetailList.Count; i++)
                    {
                        Hashtable infoDetail = infoDetailList[i] as Hashtable;
                        _mpDetail[infoDetail["num"].ToString()] = infoDetail;
                    }
                }
            }
            // The callback fires only after a parse whose ret is "0". Because it stays stored, the
            // cached reparse in IsfirstCharge calls it too.
            if (_getMpCallback != null)
            {
                _getMpCallback();
            }
        } 
    }
    public static bool IsfirstCharge(int money)
    {
        // Overseas builds always report a first purchase.
        if (GameEngine.Logic.Context.IsHaiwai)
        {
            return true;
        }
        if (_mpinfo == null)
        {
            MUDebug.Log(new string[] { "IsfirstCharge mp=null" });
            // With nothing parsed yet, this reuses the JSON string the Java plugin keeps
            // statically. If that is empty the answer is false.
            string tempMpJsonStr = GetTempMpInfo(); 
            if (string.IsNullOrEmpty(tempMpJsonStr))
            {
                return false;
            }
            MUDebug.Log(new string[] { "获取缓存营销信息" });
            ParseMPInfo(tempMpJsonStr);
        }
        // The promotion table is keyed by ten times the top-up amount, as text: a top-up of 6
        // looks up "60" and one of 30 looks up "300".
        string moneyStr = (money * 10) + string.Empty; 
        if (_mpDetail.ContainsKey(moneyStr))
        {
            string sendext = _mpDetail[moneyStr]["send_ext"].ToString();
            MUDebug.Log(new string[] { money + " sendext=" + sendext });
            // Only an exact match of this send_ext text counts as a first-purchase bonus; any
            // other text for a listed amount gives false.
            if (!sendext.Equals("限1次") )
            {
                MUDebug.Log(new string[] { "IsfirstCharge " + money + "=false" });
                return false;
            }
            else
            {
                return true;
            }
        }
        MUDebug.Log(new string[] { "IsfirstCharge " + money + "=true" });
        return false;
    }

    //读取缓存应用宝营销数据
    private static string GetTempMpInfo()
    {
        AndroidJavaClass stemp = new AndroidJavaClass("com.welsarex.sdk.MidasPlugin");
        if (stemp != null)
        {
            string mpInfoJsonStr = stemp.GetStatic<string>("MpInfoJsonStr");
            return mpInfoJsonStr;   
        }
        return string.Empty;
    }


    //获取应用宝营销信息
    public static void GetMpInfo(string serverid, string rid,
            GetMPCallbackEvent callbackFunc = null)
    {
        if (GameEngine.Logic.Context.IsHaiwai)
        {
            return;
        }
        // Each request replaces the stored callback, even with null.
        _getMpCallback = callbackFunc;
        Dictionary<string, string> info = new Dictionary<string, string>();
        info.Add ("serverId",serverid);//服务器分区 
        info.Add ("platuid",Msdk.WGPlatformUnity.openId); //用户唯一类型
        info.Add ("offerId",Msdk.WGPlatformUnity.OfferId); //应用唯一标识
        info.Add ("pf",Msdk.WGPlatformUnity.pf);		//平台来源标识
        info.Add ("openKey",Msdk.WGPlatformUnity.openKey);		//是支付密钥给支付用
        info.Add ("sessionId",Msdk.WGPlatformUnity.sessionId); 	//会话id
        info.Add ("sessionType",Msdk.WGPlatformUnity.sessionType);	//会话类型
        info.Add ("pfKey",Msdk.WGPlatformUnity.pfKey);			//中间key
        info["roleId"] = rid;
        info["payenv"] = Msdk.WGPlatformUnity.PayEnv;  
        String midasGoodsInfo = MUJson.jsonEncode(info); 

        AndroidJavaClass stemp = new AndroidJavaClass("com.welsarex.sdk.MidasPlugin");
        if (stemp != null)
        {
            MUDebug.Log(new string[] { "GetMPInfo serverId=" + serverid + " roleId=" + rid });
            stemp.CallStatic("GetMPInfo", midasGoodsInfo);
        }
    }


    public static void BuyGoods(string args)
	{
        if (!GameEngine.Logic.Context.IsHaiwai)
        {
            AndroidJavaClass stemp = new AndroidJavaClass("com.welsarex.sdk.MidasPlugin");
            if (stemp != null)
            {
                MUDebug.Log(new string[] { "BuyGoods info=" + args });
                stemp.CallStatic("BuyGoods", args);
            }
        } 
    }
    #endregion

    public static void LaunchH5Pay(string url, string serverid, string roleid)
    {
        url = url + "?";
        String params1 =  "areaid=" + PlatSDKMgr.MSDKAreaId();

        params1 = params1 + "&platid=" + PlatSDKMgr.MSDKPlatId();
        params1 = params1 + "&partition=" + serverid;
        params1 = params1 + "&sRole=" + roleid; 
        params1 = params1 + "&token=" + WGPlatformUnity._acctoken;
        // Area id "1" selects wx, and every other area selects qq.
        params1 = params1 + "&acctype=" + (PlatSDKMgr.MSDKAreaId() == "1" ? "wx" : "qq");
        params1 = params1 + "&pf=" + WGPlatformUnity.pf;
        params1 = params1 + "&pfkey=" + WGPlatformUnity.pfKey;
        params1 = params1 + "&access_token=" + WGPlatformUnity._acctoken;
        params1 = params1 + "&pay_token=" + WGPlatformUnity.openKey;
        params1 = params1 + "&user-agent=ios_sdk";  
        url = url + params1;
        // Only the part before '?' is logged, so the tokens in the query stay out of the log.
        MUDebug.Log(new string[] { "h5 url = " + url.Substring(0, url.IndexOf('?')) });
        WGPlatform.Instance.WGOpenUrl(url);
    }
    public static void MsdkPay(string orderId,int money,int zhigouId,
        string serverid, string uid, string rid)
	{
    }
}
