/*
 * Stores VIP flags parsed from string code and value pairs, and keeps one shared record of
 * real-name and phone-binding status decoded from a web response. GetFirstRegCallback passes the
 * response text to Parse only when there is a response with no error. Parse stops if the JSON does
 * not decode to a table or ret is not 0. Otherwise it stores the fields, may show a real-name
 * prompt, and copies the real-name result into global data. Any exception during parsing is logged
 * rather than thrown.
 */
using System;
using System.Collections;
using UnityEngine;

public class QQVIP
{
    public bool Blue;
    public bool Super;

    public bool Red;

    public bool Yellow;
    public bool Xinyue;
    public bool Normal;
    public bool Animic;
    /// <summary>
    /// flag chooses which field to set. isvip "1" sets it true and any other value sets it false. A
    /// flag with no matching case changes nothing; for example, ("4","1") sets Blue true.
    /// </summary>
    public void ParseVip(string flag, string isvip)
    {
        bool e = isvip == "1" ? true : false;
        switch (flag)
        {
            case "1":
                Normal = e;
                break;
            case "4":
                Blue = e;
                break;
            case "8":
                Red = e;
                break;
            case "16":
                Super =e;
                break;
            case "64":
                Xinyue =e;
                break;
            case "128":
                Yellow = e;
                break;
            case "256":
                Animic = e;
                break;
        }
    }
}

internal class TencentFirstRegInfo
{
    private static TencentFirstRegInfo _instance = null;
    public int ret = -1;
    public string msg = string.Empty;
    public string need_pop = "0";			//是否需要弹框，1表示需要弹框
    public string realname_flag = "0";	//是否实名制，为1表示实名
    public string mobile_flag = "0";		//是否绑定手机，为1表示绑定手机

    /// <summary>
    /// The instance is created on first access and reused after that.
    /// </summary>
    public static TencentFirstRegInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TencentFirstRegInfo();
            }
            return _instance;
        }
    }

    /// <summary>
    /// A null www does nothing, and an error is only logged, so the stored fields keep their
    /// previous values.
    /// </summary>
    public void GetFirstRegCallback(WWW www)
    {
        if (www != null && !string.IsNullOrEmpty(www.error))
        {
            MUDebug.Log("GetFirstRegCallback www error=" + www.error);
        }
        else
        {
            if (null != www)
            {
                Parse(www.text);
            }
        }
    }

    public void Parse(string jsonStr)
    {
        try
        {
            MUDebug.Log("TencentFirstRegInfo jsonstr=" + jsonStr);
            Hashtable hash = MUJson.jsonDecode(jsonStr) as Hashtable;
            if (null == hash)
            {
                return;
            }



            // If "ret" is missing, ToString throws and the catch below logs the exception.
            int.TryParse(hash["ret"].ToString(), out ret);
            if (ret != 0)
            {
                MUDebug.Log("获取实名制信息失败");
                return;
            }
            msg = hash["msg"].ToString();
            need_pop = hash["need_pop"].ToString();			//是否需要弹框，1表示需要弹框
            realname_flag = hash["realname_flag"].ToString();	//是否实名制，为1表示实名
            mobile_flag = hash["mobile_flag"].ToString();		//是否绑定手机，为1表示绑定手机
            // The prompt shows only when need_pop is "1" and the platform is neither guest nor
            // none.
            if (null != need_pop && need_pop == "1" && PlatSDKMgr.MsdkPlatform != Msdk.ePlatform.ePlatform_Guest && PlatSDKMgr.MsdkPlatform != Msdk.ePlatform.ePlatform_None)
            {
                TMUITool.MessageBoxStyle1(TMUITool.GetStringByLocalization("STR_SHIMINGZHI_TIP"), null, false);
            }
            // This step is skipped when global data is null. A null or "1" realname_flag counts as
            // real-name verified.
            if(AldaRix.GameEngine.Logic.Global.Data!= null)
                AldaRix.GameEngine.Logic.Global.Data.isShiMingZhi = (null == realname_flag || realname_flag == "1");
        }
        catch (Exception e)
        {
            MUDebug.LogError("TencentFirstRegInfo Parse error" + e.ToString());
        }
    }
}
