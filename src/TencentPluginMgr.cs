using System;
using System.Collections;
using UnityEngine;
using Server.Tools;
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;


using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;
using System.Text;


public class TencentPluginMgr
{
	public TencentPluginMgr()
	{
	}

	public static QQVIP _QQvip = new QQVIP();
	private static string _tmpLoginMsg = string.Empty;
	public static bool _refreshToken = false;

	public static FreeFlowInfo _freeFlowInfo = null;
	public delegate void PayCallback(bool success, int zhigouId, string jsonMsg);
	public static TencentPluginMgr.PayCallback _paycallback = null;
	public static string _areaId = "1";//1ios 2安卓
	public static Msdk.ePlatform _MsdkPlatform = Msdk.ePlatform.ePlatform_QQ;
	public static string _loginPlat = "none";
	public static bool _autologin = false;

	public delegate void ZhigouCallback();
	public static ZhigouCallback _zhigoucallback;

	public static void SetLoginPlat(Msdk.WakeupRet ret, bool login = true)
	{
		MUDebug.Log("set loginplat login="+login);
		if (!login)
		{
			_loginPlat = "nologin";
			return;
		}

		PlatSDKMgr.LoginOut(string.Empty);
		_autologin = false;
		if (ret != null)
		{
			if (ret.platform == (int)Msdk.ePlatform.ePlatform_QQ)
			{
				_loginPlat = "QQ";
			}
			else if (ret.platform == (int)Msdk.ePlatform.ePlatform_Weixin)
			{
				_loginPlat = "WX";
			}
			else
			{
				_loginPlat = "Guest";
				_autologin = true;
			}
		}
	}

	public static int TencentLogin(string args)
	{
		MUDebug.Log("start sdk login plat= " + args);
		
		
		if (_loginPlat != "none")
		{
			if (Msdk.WGPlatform.Instance.WGSwitchUser(true) == true)
			{
				_loginPlat = "none";
			}
		}

		if (args == "QQ")
		{
			_autologin = false;
			int sdkresult = Msdk.WGPlatform.Instance.WGLogin(Msdk.ePlatform.ePlatform_QQ);
		}
		else if (args == "WX")
		{
			_autologin = false;
			if (Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin))
			{
				Msdk.WGPlatform.Instance.WGLogin(Msdk.ePlatform.ePlatform_Weixin);
			}
			else
			{
				MUDebug.Log("微信没有安装");
				string content = Localization.Get("STR_WEIXINWEIANZHUANGSHI4887");
				UIEventListener.VoidDelegate yesAction = null;

				yesAction = delegate(UnityEngine.GameObject s)
				{
					Msdk.WGPlatform.Instance.WGQrCodeLogin(Msdk.ePlatform.ePlatform_Weixin);
				};
				UIEventListener.VoidDelegate noAction = null;

				noAction = delegate(UnityEngine.GameObject e)
				{
				};
				TMUITool.MessageBox(content, yesAction, noAction, string.Empty, string.Empty, true, -1, null, null, true);
			}
		}
		else if ("Guest" == args)
		{
			_autologin = true;
			int sdkresult = Msdk.WGPlatform.Instance.WGLogin(Msdk.ePlatform.ePlatform_Guest);
		}
		else
		{
			_autologin = true;
			int sdkresult = Msdk.WGPlatform.Instance.WGLogin(Msdk.ePlatform.ePlatform_None);
		}

		_loginPlat = "none";

		return 0;
	}


	public static string TlogLoginInfo()
	{
		string LoginInfo = string.Empty;
		string appid = Msdk.WGPlatformUnity.AppId;
		string platid = PlatSDKMgr.MSDKPlatId();
		string uidtype = AldaRix.JavaPlugins.QMQJJava.Telcomoper;
		string smartphone = AldaRix.JavaPlugins.QMQJJava.GetAndroidMobileType();
		string networkmsg = AldaRix.JavaPlugins.QMQJJava.NetWorkType;
		string qqchannel = GetDownloadChannel();
		string msdkver = PlatSDKMgr.Version;
		int serverid = 0;
		if (Global.Data != null)
		{
			if (Global.Data.ServerData != null)
			{
				if (Global.Data.ServerData.LastServer != null)
				{
					serverid = Global.Data.ServerData.LastServer.nServerID;
				}
			}
		}
		LoginInfo = appid + "|" + platid + "|" + uidtype + "|" + smartphone + "|" + networkmsg + "|" + qqchannel + "|" + msdkver + "|" + Msdk.WGPlatformUnity._acctoken + "|" + serverid + "|" + AldaRix.JavaPlugins.QMQJJava.GetDeviceID();
		MUDebug.Log("TlogLoginInfo-----------" + appid + "|" + platid + "|" + qqchannel + "|" + msdkver + "|" + serverid);
		return LoginInfo;
	}
	public static string TlogRegInfo()
	{
		string RegInfo = string.Empty;
		string platid = PlatSDKMgr.MSDKPlatId();
		string uidtype = AldaRix.JavaPlugins.QMQJJava.Telcomoper;
		string area = PlatSDKMgr.MSDKAreaId();
		RegInfo = string.Format("{0}|{1}|{2}|{3}", AldaRix.JavaPlugins.QMQJJava.GetDeviceID(), platid, uidtype, area);
		MUDebug.Log("TlogRegInfo-----------" + RegInfo);
		return RegInfo;
	}

	public static string GetDownloadChannel()
	{
		string sChannel = "0";

		if (PlatSDKMgr.PlatName == "MSDK")
		{
			sChannel = Msdk.WGPlatform.Instance.WGGetChannelId();
		}
		else
		{
			sChannel = "0";
		}
		return sChannel;
	}

	public static void QQGetAllVipInfo()
	{
		GetQQVip(477);
	}

	public static void GetQQVip(int vip)
	{
		if (_MsdkPlatform != Msdk.ePlatform.ePlatform_QQ)
		{
			return;
		}
		long timestamp = Global.GetTimeStamp();
		string str = Msdk.WGPlatformUnity._msdkKey + timestamp;
		String data = Server.Tools.MD5Helper.get_md5_string(str).ToLower();
		string url = "http://msdk.qq.com/profile/query_vip?" + "timestamp=" + timestamp + "&sig=" + data + "&appid=" + Msdk.WGPlatformUnity.AppId + "&encode=2";
		Hashtable jsonObj = new Hashtable();
		jsonObj["accessToken"] = Msdk.WGPlatformUnity._acctoken;
		jsonObj["appid"] = Msdk.WGPlatformUnity.AppId;
		jsonObj["openid"] = Msdk.WGPlatformUnity.openId;
		jsonObj["vip"] = vip;
		HttpRequestManager.Instance.HttpPost(url, null, Encoding.UTF8.GetBytes(MUJson.jsonEncode(jsonObj)), GetVipResult, 10f);
		MUDebug.LogError("Start Get QQ VIP==="+url);
	}

	public static void GetVipResult(WWW ret)
	{
		MUDebug.Log("Get QQ Vip Reseult="+(ret != null ? ret.text:string.Empty));
		if (ret != null && string.IsNullOrEmpty(ret.error))
		{
			Hashtable jsobj = MUJson.jsonDecode(ret.text)as Hashtable;
			//{"result": 0,"lists" : [{"flag" : 477,"isvip" : 0}]}
			ArrayList vips = jsobj["lists"] as ArrayList;
			Dictionary<string, bool> dictvip = new Dictionary<string, bool>();
			for (int i = 0; i < vips.Count; i++)
			{
				object vipEntry = vips[i];
				Hashtable vip = vipEntry as Hashtable;
				string tierCode = vip["flag"].ToString();
				string isvip = vip["isvip"].ToString();
				_QQvip.ParseVip(tierCode, isvip);
			}
		}
		else
		{
			MUDebug.Log("get qqvip fail");
		}
	}
	public static void UnbindWeixinGroup(string unionid, HttpRequestManager.HttpCallback func)
	{
		long timestamp = Global.GetTimeStamp();
		string str = Msdk.WGPlatformUnity._msdkKey + timestamp;
		String data = Server.Tools.MD5Helper.get_md5_string(str).ToLower();
		string url = "http://msdk.qq.com/relation/wxunlink_group?" + "timestamp=" + timestamp + "&sig=" + data + "&appid=" + Msdk.WGPlatformUnity.AppId + "&encode=2";
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData["accessToken"] = Msdk.WGPlatformUnity._acctoken;
		postData["appid"] = Msdk.WGPlatformUnity.AppId;
		postData["groupid"] = unionid;
		byte[] bytes = Encoding.UTF8.GetBytes(MUJson.jsonEncode(postData));
		HttpRequestManager.Instance.HttpPost(url, null, bytes, func, 10);
	}
	public static void GetVersion(string loginmsg)
	{
		_tmpLoginMsg = loginmsg;
		string url = null;
		url = Global.ReadXmlConfigStr(Global.VersionXml, "Info", "versionurl");
		VersionInfoDataRequest postData = new VersionInfoDataRequest();
		postData.PlatName = PlatSDKMgr.MSDKPlatId();
		postData.AppLevelUpVerCode = Global.AppLevelUpVerCode;
		Hashtable jsobj1 = new Hashtable();
		jsobj1["PlatName"] = PlatSDKMgr.MSDKPlatId();
		jsobj1["AppLevelUpVerCode"] = Global.AppLevelUpVerCode;
		jsobj1["areaid"] = PlatSDKMgr.MSDKAreaId();
		byte[] bytes = Encoding.UTF8.GetBytes(MUJson.jsonEncode(jsobj1));
		HttpRequestManager.Instance.HttpPost(url, null, bytes, GetVersionResult, 10f);
	}
	public static void QueryBindQQGroupWithHttp(string unionid, string openid, int zoneid, HttpRequestManager.HttpCallback func)
	{
		long timestamp = Global.GetTimeStamp();
		string str = Msdk.WGPlatformUnity._msdkKey + timestamp;
		String data = Server.Tools.MD5Helper.get_md5_string(str).ToLower();
		string url = "http://msdk.qq.com/relation/get_groupcode?" + "timestamp=" + timestamp + "&sig=" + data + "&appid=" + Msdk.WGPlatformUnity.AppId + "&encode=2&openid=" + openid;
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData["accessToken"] = Msdk.WGPlatformUnity._acctoken;
		postData["appid"] = Msdk.WGPlatformUnity.AppId;
		postData["guild_id"] = unionid;
		postData["zone_id"] = zoneid.ToString();
		byte[] bytes = Encoding.UTF8.GetBytes(MUJson.jsonEncode(postData));
		HttpRequestManager.Instance.HttpPost(url, null, bytes, func, 10);
	}
	public static void GetVersionResult(WWW www)
	{
		if (www != null && string.IsNullOrEmpty(www.error))
		{
			VersionInfoData versionInfo = DataHelperEx.BytesToObject<VersionInfoData>(www.bytes, 0, www.bytes.Length);
			if (versionInfo != null)
			{
				UpdateGame.ResetVersionXMLByBufferData(Global.NetVersionXML, versionInfo);
				Global.ChatVoiceServerURL = Super.GetXapParamByName("voiceserverip", string.Empty);
				Global.VerifyAccountServerURL = Super.GetXapParamByName("verifyaccountserverip", string.Empty);
				Global.PayServerURL = Super.GetXapParamByName("payserverip", string.Empty);
				Global.ServerListURL = Super.GetXapParamByName("serverlisturl", string.Empty);
				Global.RecommondServerListURL = Super.GetXapParamByName("queueserverlisturl", string.Empty);
				Global.ServerListURLSecond = Super.GetXapParamByName("serverlisturlsecond", string.Empty);
			}
		}
		if (www != null)
		{
			www.Dispose();
		}
		PlatformAccountVerify.GetPlatformUID(_tmpLoginMsg);
	}
	public static string TencentIMEI()
	{
		string sResult = string.Empty;

		try
		{
			AndroidJavaClass jo1 = new
					AndroidJavaClass("com.welsarex.tool.TMUtils");
			sResult = jo1.CallStatic<String>("GetTCIMEI");
			return sResult;
		}
		catch (System.Exception ex)
		{
			MUDebug.Log("TencentIMEI----" + ex.ToString());
		}

		return string.Empty;
	}

	public static void QueryFreeflow()
	{
		long timestamp = Global.GetTimeStamp();
		string str = Msdk.WGPlatformUnity._msdkKey + timestamp;
		string data = Server.Tools.MD5Helper.get_md5_string(str).ToLower();
		string url = "http://msdk.qq.com/freeflow/getinfo?" + "timestamp=" + timestamp + "&sig=" + data + "&appid=" + Msdk.WGPlatformUnity.AppId + "&encode=2&openid="+Msdk.WGPlatformUnity.openId;
		MUDebug.Log("QueryFreeflow start==="+"url="+url);
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData["openid"] = Msdk.WGPlatformUnity.openId;
		byte[] bytes = Encoding.UTF8.GetBytes(MUJson.jsonEncode(postData));
		HttpRequestManager.Instance.HttpPost(url, null, bytes, QueryFreeflowResult, 10f);
	}
	
	private static void QueryFreeflowResult(WWW www)
	{
		try
		{
			if (www != null && string.IsNullOrEmpty(www.error))
			{
				MUDebug.Log("QueryFreeflowResult==="+www.text);
				_freeFlowInfo = new FreeFlowInfo();
				Hashtable jsobj = MUJson.jsonDecode(www.text)as Hashtable;

				string ret = jsobj["ret"].ToString();
				int.TryParse(ret, out _freeFlowInfo.ret);

				_freeFlowInfo.msg = jsobj["msg"].ToString();

				Hashtable info = jsobj["freeFlowInfo"] as Hashtable;
				_freeFlowInfo.ipList = info["ipList"].ToString();

				string isFree = info["isFree"].ToString();
				int.TryParse(isFree, out _freeFlowInfo.isFree);


				string ccType = info["ccType"].ToString();
				int.TryParse(ccType, out _freeFlowInfo.ccType);

				_freeFlowInfo.ltList = info["ltList"].ToString();
				_freeFlowInfo.dxList = info["dxList"].ToString();
				_freeFlowInfo.ydList = info["ydList"].ToString();

				string expire = info["expire"].ToString();
				int.TryParse(expire, out _freeFlowInfo.expire);
			}
			else
			{
				MUDebug.Log("QueryFreeflowResult fail");
			}
		}
		catch (Exception e)
		{
			MUDebug.Log("QueryFreeflowResult ex="+e.ToString());
		}
	}

	public static void RefreshWXToken()
	{
		_refreshToken = true;
		Msdk.WGPlatform.Instance.WGRefreshWXToken();
	}

	public static void TencentLoginRet(Msdk.LoginRet ret)
	{
		MUDebug.Log("LoginEvent---" + ret.ToString());

		Dictionary<string, string> loginMsgParam = null;
		int loginResult = ret.flag;
		switch (loginResult)
		{
			case 0:
				if (_refreshToken)
				{
					SendToUpdateWXtoken();
					_refreshToken = false;
					return;
				}
				else
				{
					switch (ret.platform)
					{
						case (int)Msdk.ePlatform.ePlatform_Weixin:
							loginMsgParam = new Dictionary<string, string>();
							loginMsgParam.Add("pay_token", string.Empty);
							break;
						case (int)Msdk.ePlatform.ePlatform_QQ:
							loginMsgParam = new Dictionary<string, string>();
							loginMsgParam.Add("pay_token", ret.GetTokenByType((int)Msdk.eTokenType.eToken_QQ_Pay));
							break;
						case (int)Msdk.ePlatform.ePlatform_QQHall:
							return;
						case (int)Msdk.ePlatform.ePlatform_Guest:
							loginMsgParam = new Dictionary<string, string>();
							loginMsgParam.Add("pay_token", string.Empty);
							break;
						default:
							break;
					}
				}
				break;
			case -1:
				TMUITool.MessageBox(Localization.Get("STR_PIAOJUSHIXIAOZHONGXIN258"), delegate(UnityEngine.GameObject s)
				{
					_loginPlat = ret._platform != 1 ? "QQ" : "WX";
					Msdk.WGPlatform.Instance.WGLogout();
					if(MainGame._current.m_clintState == ClientState.BeforeLogin
					   || MainGame._current.m_clintState == ClientState.AfterLogin)
					{
						PlatSDKMgr.Login(null, _loginPlat);
					}
					if(MainGame._current.m_clintState == ClientState.SelectRole)
					{
						RoleManagerUILogic.Instance.GoBackEvent(true);
						return;
					}
					PlayZone.GetInstance().ReLoadGame(0);
				}, null, string.Empty, string.Empty, true, -1, null, null, true);
				break;
			case -2:
				LoginLogic logins = (LoginLogic)GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI);
				logins.ShowLogin(1);
				break;
			case 1001:
				MUDebug.Log("取消QQ登录授权");
				Super.HintMainText(Localization.Get("STR_NINQUXIAOLIAOSHOUQUAN4911"), 0);
				break;
			case 2000:
				break;
			case 2001:
				LoginLogic login = (LoginLogic)GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI);
				login.ShowLogin(1);
				break;
			case 2002:
				MUDebug.Log("取消微信登录授权");
				Super.HintMainText(Localization.Get("STR_NINQUXIAOLIAOWEIXIN4912"), 0);
				break;
			case 2004:
				LoginLogic logintigger = (LoginLogic)GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI);
				logintigger.ShowLogin(1);
				break;
			case 2005:
				SendToUpdateWXtoken();
				_refreshToken = false;
				return;
			case 2006:
				_refreshToken = false;
				MsgBoxUILogic.MsgBoxStyle msgStyle = new MsgBoxUILogic.MsgBoxStyle();
				msgStyle.BtnType = MsgBoxUILogic.MsgBoxBtnType.All;
				LoginLogic loginVerify = (LoginLogic)GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI);
				UIEventListener.VoidDelegate VoidDelegate1, VoidDelegate2;
				if (loginVerify != null && loginVerify.isOpen())
				{
					string STR_DENGLUXINXISHIXIAO = Localization.Get("STR_DENGLUXINXISHIXIAO4909");
					VoidDelegate1 = delegate(UnityEngine.GameObject o)
					{
						Msdk.WGPlatform.Instance.WGLogin(Msdk.ePlatform.ePlatform_Weixin);
					};
					TMUITool.MessageBox(STR_DENGLUXINXISHIXIAO, VoidDelegate1, null, msgStyle, string.Empty);
				}
				else
				{
					string STR_DENGLUXINXISHIXIAO = Localization.Get("STR_DENGLUXINXISHIXIAO4909");
					VoidDelegate2 = delegate(UnityEngine.GameObject o)
					{
						//登陆过程中具体某次授权票据过期，切换账号重新登录微信
						//清空法宝服务器的记录
						Global.Data.roleStoneData = new Dictionary<int, Dictionary<int, EquipGemTypeData>>();
						Msdk.WGPlatform.Instance.WGLogout();
						_loginPlat = "WX";
						PlayZone.GetInstance().ReLoadGame(0);
					};
					TMUITool.MessageBox(STR_DENGLUXINXISHIXIAO, VoidDelegate2, null, msgStyle, string.Empty);
				}

				break;
			case 3005:
				break;
			default:
			{
				LoginLogic loginfail = (LoginLogic)GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI);
				loginfail.ShowLogin(1);
			}
			break;
		}

		if (loginMsgParam != null)
		{
			if(Global.RootParams["uid"] != "-1")
			{
				MUDebug.Log("防止重复授权");
				Msdk.WGPlatformUnity.SetAppConfig(ret);
				return;
			}
			
			loginMsgParam.Add("openid", ret.open_id);
			loginMsgParam.Add("platform", ret.platform + string.Empty);
			_areaId = ret.platform + string.Empty;
			_MsdkPlatform = (Msdk.ePlatform)ret.platform;

			loginMsgParam.Add("openkey", ret.GetAccessToken());
			loginMsgParam.Add("pf", ret.pf);
			loginMsgParam.Add("pfkey", ret.pf_key);
			loginMsgParam.Add("strPlatName", PlatSDKMgr.PlatName);
			loginMsgParam.Add("strAppId", "4");
			//仅限腾讯游戏，公网edltest music test为1；stest ptest vtest aptest 为2；官网为空(外网数据中不需要有这个值) 内网为空的话由服务器传1过来(腾讯保证android只会分为1和2)
			if (LoginLogic.IsChangeJson) {
				loginMsgParam.Add("areaid", ret.platform + string.Empty);
			}

			Global.RootParams["uid"] = "-1";
			Msdk.WGPlatformUnity.SetAppConfig(ret);

			string loginMsg = MUJson.jsonEncode(loginMsgParam);

			if (PlatSDKMgr.TENCENT_LOAD_VERSION)
			{
				PlatSDKEventListening.SingleInstance.TencentGetVersion(loginMsg);
			}
			else
			{
				PlatformAccountVerify.GetPlatformUID(loginMsg);
			}

			try
			{
				if(!Context.IsHaiwai) //海外有开关关不关闭
				{
					AuroraSdk.onLogin();
				}
				Dictionary<string, string> param = new Dictionary<string, string>();
				param.Add("loginAcc", ret.open_id);
				Msdk.WGPlatform.Instance.WGReportEvent("loginaccount", param, true);

				QQGetAllVipInfo();
				//上报舆情系统，设置游戏账户登陆信息
				com.tencent.gsdk.GSDK.SetEvent(4, true, "success");
				
				QGamekitMgr.InitQgamekit();
				QueryFreeflow();
				GetTencentVideoVip();
				if(!Context.IsHaiwai) //海外有开关关不关闭
				{
					AuroraSdk.start(16, 32);
				}
				SetBuglyUser(ret.open_id);
			}
			catch(Exception e)
			{
				MUDebug.Log("login except=" + e.ToString());
			}
		}
		else
		{
			//上报舆情系统，设置游戏账户登陆信息
			com.tencent.gsdk.GSDK.SetEvent(4, false, ret.flag + string.Empty);
		}
	}
	public static void SetTencentloginCallback()
	{
		try
		{
			Msdk.MsdkEvent.Instance.LoginEvent -= TencentLoginRet;
		}
		catch(Exception e)
		{
			MUDebug.Log("SetTencentloginCallback error=" + e.ToString());
		}
		Msdk.MsdkEvent.Instance.LoginEvent += TencentLoginRet;
	}
	public static void MsdkEventInit()
	{
		// 唤醒(图标)
		Msdk.MsdkEvent.Instance.WakeupEvent += delegate(Msdk.WakeupRet ret)
		{
			try
			{
				Msdk.WGPlatformUnity.LaunchfromGamecenter = false;
				MUDebug.Log("wakeup login info=" + ret.ToString());
				if (ret._messageExt.ToLower().Contains("gamecenter")) //错误码23 standard uises messageExt:{"ext":"sq_gamecenter"}
				{
					Msdk.WGPlatformUnity.LaunchfromGamecenter = true;
				}
				for (int i = 0; i < ret._extInfo.Count; i++)
				{
					if (ret._extInfo[i].value.ToLower() == "sq_gamecenter")
					{
						Msdk.WGPlatformUnity.LaunchfromGamecenter = true;
					}
				}
				MUDebug.Log("wakeup login gamecenter=" + Msdk.WGPlatformUnity.LaunchfromGamecenter);
			}
			catch (Exception e)
			{
				MUDebug.Log("wakeup ex=" + e.ToString());
			}
			int wakeupResult = ret.flag;
			switch (wakeupResult)
			{
				case 3003:
					MUDebug.Log("异帐号");
					if(Global.RootParams["uid"] == "-1")
					{
						//游戏重新拉起异账号
						PlatSDKMgr.SetLoginPlat(ret, true);
						if(MainGame._current.m_clintState == ClientState.SelectRole)
						{
							RoleManagerUILogic.Instance.GoBackEvent(true);
							return;
						}
						PlayZone.GetInstance().ReLoadGame(0);
						return;
					}

					string STR_XITONGJIANCEDAONIN = Localization.Get("STR_XITONGJIANCEDAONIN4885");//系统检测到您当前游戏账号与拉起游戏所使用账号不一致，两个账号都拥有您游戏的信息，您需要选择切换账号进行游戏或继续使用当前账号游戏。
					UIEventListener.VoidDelegate VoidDelegate1, VoidDelegate2;
					VoidDelegate1 = delegate(UnityEngine.GameObject s)
					{
						//切换到唤醒账号
						PlatSDKMgr.SetLoginPlat(ret, true);
						MUDebug.Log("异帐号+"+MainGame._current.m_clintState);
						if(MainGame._current.m_clintState == ClientState.BeforeLogin
						   || MainGame._current.m_clintState == ClientState.AfterLogin)
						{
							MUDebug.Log("异帐号 在登录界面");
							PlatSDKMgr.Login(null, _loginPlat);
						}
						else if(MainGame._current.m_clintState == ClientState.SelectRole)
						{
							RoleManagerUILogic.Instance.GoBackEvent(true);
						}
						else
						{
							PlayZone.GetInstance().ReLoadGame(0);
							Msdk.WGPlatformUnity.LaunchfromGamecenter = true;
						}
					};
					//继续使用当前账号游戏
					VoidDelegate2 = delegate(UnityEngine.GameObject e)
					{
						if(Global.RootParams["uid"] != "-1")
						{
							MUDebug.Log("不进行异账号切换");
						}
					};
					TMUITool.MessageBox(STR_XITONGJIANCEDAONIN, VoidDelegate1, VoidDelegate2, string.Empty, string.Empty, false, -1, null, null, false);
					break;
				case 0:
				{
					try
					{
						if(Global.RootParams["uid"] != "-1")//在游戏中拉起游戏
						{
							if(ret.open_id != Global.RootParams["uid"])
							{
								MUDebug.Log("wakeup login 平台不一致+"+MainGame._current.m_clintState);
								string STR_XITONGJIANCEDAONIN1 = Localization.Get("STR_XITONGJIANCEDAONIN4885");//系统检测到您当前游戏账号与拉起游戏所使用账号不一致，两个账号都拥有您游戏的信息，您需要选择切换账号进行游戏或继续使用当前账号游戏。
								UIEventListener.VoidDelegate VoidDelegate11 = delegate(UnityEngine.GameObject s)
								{
									//切换到唤醒账号
									PlatSDKMgr.SetLoginPlat(ret, true);
									if(MainGame._current.m_clintState == ClientState.BeforeLogin
									   || MainGame._current.m_clintState == ClientState.AfterLogin)
									{
										MUDebug.Log("平台不一致 异帐号 在登录界面");
										if(PlayZone.GetInstance() != null)
										{
											PlayZone.GetInstance().UserCenterBackLogin();
										}
										PlatSDKMgr.Login(null, _loginPlat);
									}
									else if(MainGame._current.m_clintState == ClientState.SelectRole)
									{
										RoleManagerUILogic.Instance.GoBackEvent(true);
									}
									else
									{
										PlayZone.GetInstance().ReLoadGame(0);
										Msdk.WGPlatformUnity.LaunchfromGamecenter = true;
									}
								};
								//继续使用当前账号游戏
								UIEventListener.VoidDelegate VoidDelegate12 = delegate(UnityEngine.GameObject e)
								{
								};
								TMUITool.MessageBox(STR_XITONGJIANCEDAONIN1, VoidDelegate11, VoidDelegate12, string.Empty, string.Empty, true, -1, null, null, false);
							}
						}
						else
						{
							PlatSDKMgr.SetLoginPlat(ret, true);
							if(MainGame._current.m_clintState == ClientState.BeforeLogin
							   || MainGame._current.m_clintState == ClientState.AfterLogin)
							{
								PlatSDKMgr.Login(null, _loginPlat);
							}
							else if(MainGame._current.m_clintState == ClientState.SelectRole)
							{
								RoleManagerUILogic.Instance.GoBackEvent(true);
							}
							else
							{
								PlayZone.GetInstance().ReLoadGame(0);
							}
						}
					}
					catch (Exception e)
					{
						MUDebug.Log("wakeup ex=" + e.ToString());
					}
				}
				break;
				case 3001:
					MUDebug.Log("票据失效,重新登录+"+MainGame._current.m_clintState);
					//防止票据失效
					if(Global.RootParams["uid"] != "-1")
					{
						string STR_PIAOJUSHIXIAO = Localization.Get("STR_PIAOJUSHIXIAOZHONGXIN4886");//登陆信息失效请重新登陆
						TMUITool.MessageBox(STR_PIAOJUSHIXIAO, delegate(UnityEngine.GameObject s)
						                    {
							//当前登录账号
							PlatSDKMgr.SetLoginPlat(ret, true);
							if(MainGame._current.m_clintState == ClientState.BeforeLogin
							   || MainGame._current.m_clintState == ClientState.AfterLogin)
							{
								PlatSDKMgr.Login(null, _loginPlat);
							}
							if(MainGame._current.m_clintState == ClientState.SelectRole)
							{
								RoleManagerUILogic.Instance.GoBackEvent(true);
							}
							else
							{
								PlayZone.GetInstance().ReLoadGame(0);
							}
						}, null, string.Empty, string.Empty, true);
					}
					else
					{
						if(!Msdk.WGPlatform.Instance.WGSwitchUser(true))
						{
							PlatSDKMgr.SetLoginPlat(ret, true);
							PlatSDKMgr.Login(null, _loginPlat);
						}
					}
					break;
			}
		};

		//实名认证
		Msdk.MsdkEvent.Instance.RealNameAuthEvent += delegate(Msdk.RealNameAuthRet authRet)
		{
			MUDebug.Log(authRet.ToString());
			if (authRet.flag == 0)
			{
				//认证成功
			}
			else
			{
				switch (authRet.errorCode)
				{
					case 101:
						break;
					case 102:
						break;
					case 103:
						break;
				}
			}
		};

		//分享（关系链）
		Msdk.MsdkEvent.Instance.ShareEvent += delegate(Msdk.ShareRet ret)
		{
			MUDebug.Log(ret.ToString());
			if (ret.flag == 0)
			{
				ShareManager.OnShareResultCallBack(true);
            }
            else
            {
				ShareManager.OnShareResultCallBack(false);
            }
        };

		//关系链
		Msdk.MsdkEvent.Instance.RelationEvent += delegate(Msdk.RelationRet ret)
		{
			MUDebug.Log("*************************************MsdkEvent.Instance.RelationEvent" + ret.ToString());
			if (ret.flag == 0)
			{
				ShareManager.OnPlatformFriendDataCallBack(true, ret);
			}
			else
			{
				ShareManager.OnPlatformFriendDataCallBack(false, ret);
			}
		};

		//附近QQ群或者好友
		Msdk.MsdkEvent.Instance.NearbyEvent += delegate(Msdk.RelationRet ret)
		{
			MUDebug.Log("*************************************MsdkEvent.Instance.NearbyEvent" + ret.ToString());
			if (ret.flag == 0)
			{

			}
			else
			{

			}
		};
		//查询附近的人
		Msdk.MsdkEvent.Instance.LocateEvent += delegate(Msdk.LocationRet ret)
		{
			MUDebug.Log("MsdkEvent.Instance.LocateEvent" + ret.ToString());
			if (ret.flag == 0)
			{

			}
			else
			{

			}
		};
		//反馈
		Msdk.MsdkEvent.Instance.FeedbackEvent += delegate(int flag, string desc)
		{
			MUDebug.Log("flag : " + flag + "; desc : " + desc);
		};

		//创建微信群/部落
		Msdk.MsdkEvent.Instance.CreateWXGroupEvent += delegate(Msdk.GroupRet ret)
		{
			MUDebug.Log(ret.ToString());
			if (ret.flag == 0)
			{
			}
			else
			{
			}
		};

		//查询微信群/部落
		Msdk.MsdkEvent.Instance.QueryGroupEvent += delegate(Msdk.GroupRet ret)
		{
			MUDebug.Log("*************************************MsdkEvent.Instance.QueryGroupEvent" + ret.ToString());
			if (ret.flag == 0)
			{
			}
			else
			{

			}
		};

		//加入微信群/部落
		Msdk.MsdkEvent.Instance.JoinWXGroupEvent += delegate(Msdk.GroupRet ret)
		{
			MUDebug.Log("*************************************MsdkEvent.Instance.JoinWXGroupEvent" + ret.ToString());
			if (ret.flag == 0)
			{
			}
			else
			{
			}
		};

		//加入微信卡券
		Msdk.MsdkEvent.Instance.AddWXCardEvent += delegate(Msdk.CardRet ret)
		{
			MUDebug.Log("*************************************MsdkEvent.Instance.AddWXCardEvent" + ret.ToString());
			if (ret.flag == 0)
			{

			}
			else
			{

			}
		};

		//绑定QQ群
		Msdk.MsdkEvent.Instance.BindGroupEvent += delegate(Msdk.GroupRet ret)
		{
			MUDebug.Log("*************************************MsdkEvent.Instance.BindGroupEvent" + ret.ToString());
			if (ret.flag == 0)
			{

			}
			else
			{

			}
		};

		//解绑QQ群
		Msdk.MsdkEvent.Instance.UnbindGroupEvent += delegate(Msdk.GroupRet ret)
		{
			MUDebug.Log("*************************************MsdkEvent.Instance.UnbindGroupEvent" + ret.ToString());
			if (ret.flag == 0)
			{

			}
			else
			{

			}
		};

		//查询群key
		Msdk.MsdkEvent.Instance.QueryQQGroupKeyEvent += delegate(Msdk.GroupRet ret)
		{
			MUDebug.Log("*************************************MsdkEvent.Instance.QueryQQGroupKeyEvent" + ret.ToString());
			if (ret.flag == 0)
			{

			}
			else
			{

			}
		};

		//检查是否有最新安装包更新	
		Msdk.MsdkEvent.Instance.CheckUpdateEvent += delegate(long newApkSize, string newFeature, long patchSize, int status, string updateDownloadUrl, int updateMethod)
		{
			MUDebug.Log("newApkSize : " + newApkSize + "; newFeature : " + newFeature + "; patchSize : " + patchSize + "; updateDownloadUrl : " + updateDownloadUrl);
			if (status == 0)
			{
				if (updateMethod == 0)
				{
					//无最新安装包更新
				}
				else if (updateMethod == 1)
				{
					//多渠道SDK下载腾讯应用宝Apk

				}
				else if (updateMethod == 2)
				{
					//游戏自身检查下载安装包
				}
			}
		};


		//下载 apk 安装包进度	
		Msdk.MsdkEvent.Instance.DownloadAppProgressEvent += delegate(long receiveDataLen, long totalDataLen)
		{
			MUDebug.Log("receiveDataLen : " + receiveDataLen + "; totalDataLen : " + totalDataLen);
			var progress = receiveDataLen * 100 / totalDataLen;
		};

		//下载 apk 安装包状态 回调
		Msdk.MsdkEvent.Instance.DownloadAppStateEvent += delegate(int state, int errorCode, string errorMsg)
		{
			MUDebug.Log("state : " + state + "; errorCode : " + errorCode + "; errorMsg : " + errorMsg);
			if (errorCode == 0)
			{
				//下载完成
			}
			else
			{
				//下载出错
			}
		};


		//下载 apk 应用类io.msdk.stream.yyb下载进度
		Msdk.MsdkEvent.Instance.DownloadYYBProgressEvent += delegate(string url, long receiveDataLen, long totalDataLen)
		{
			MUDebug.Log("Download YYB url is " + url);
			MUDebug.Log("receiveDataLen : " + receiveDataLen + "; totalDataLen : " + totalDataLen);
			var progress = receiveDataLen * 100 / totalDataLen;
		};

		//下载 apk 应用类io.msdk.stream.yyb下载状态
		Msdk.MsdkEvent.Instance.DownloadYYBStateEvent += delegate(string url, int state, int errorCode, string errorMsg)
		{
			MUDebug.Log("Download YYB url is " + url);
			MUDebug.Log("state : " + state + "; errorCode : " + errorCode + "; errorMsg : " + errorMsg);
			if (errorCode == 0)
			{
				//下载完成
			}
			else
			{
				//下载出错
			}
		};
	}

	public static void SetBuglyUser(string uid)
	{
		PlatSDKMgr.UnityPlayerActivity.Call("SetBuglyUser", uid);
	}

	public static void QQSendMsgToGroup(string group_openid, string title, string desc, HttpRequestManager.HttpCallback func)
	{
		string from = "iphoneqq";
#if UNITY_ANDROID
		from = "androidqq";
#endif
		long timestamp = Global.GetTimeStamp();
		string str = Msdk.WGPlatformUnity._msdkKey + timestamp;
		String data = Server.Tools.MD5Helper.get_md5_string(str).ToLower();
		string challengeurl = "http://gamecenter.qq.com/gcjump?appid=" + Msdk.WGPlatformUnity.AppId + "&pf=invite&plat=qq&from=" + from + "&ADTAG=gameobj.msg_invite&originuin=12345678&gamedata=" + Msdk.WGPlatformUnity.openId + "&platformdata=" + from;
		string url = "http://msdk.qq.com/relation/send_groupmsg?" + "timestamp=" + timestamp + "&sig=" + data + "&appid=" + Msdk.WGPlatformUnity.AppId + "&encode=2&openid=" + Msdk.WGPlatformUnity.openId;
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData["accessToken"] = Msdk.WGPlatformUnity._acctoken;
		postData["appid"] = Msdk.WGPlatformUnity.AppId;
		postData["openid"] = Msdk.WGPlatformUnity.openId;
		postData["pf"] = Msdk.WGPlatformUnity.pf;
		postData["group_openid"] = group_openid;
		postData["title"] = title;
		postData["desc"] = desc;
		postData["image_url"] = Msdk.WGPlatformUnity._imageUrl + "?v=" + System.DateTime.Now.ToString("yyyyMMddHHmm");
		postData["redirect_url"] = challengeurl;
		postData["param"] = "1";
		byte[] bytes = Encoding.UTF8.GetBytes(MUJson.jsonEncode(postData));
		HttpRequestManager.Instance.HttpPost(url, null, bytes, func, 10);
	}
	public static void SendToUpdateWXtoken()
	{
		MUDebug.Log("刷新微信token");
		if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
		{
			//通知服务器
			TencentChargeRequest req = new TencentChargeRequest();
			req.appid = Msdk.WGPlatformUnity.OfferId;
			req.openid = Msdk.WGPlatformUnity.openId;
			req.openkey = Msdk.WGPlatformUnity.openKey;
			req.pf = Msdk.WGPlatformUnity.pf;
			req.pfkey = Msdk.WGPlatformUnity.pfKey;
			req.ptid = PlatSDKMgr.MSDKPlatId();
			req.areaid = PlatSDKMgr.MSDKAreaId();
			req.sessionId = Msdk.WGPlatformUnity.sessionId;
			req.sessionType = Msdk.WGPlatformUnity.sessionType;
			req.accessToken = Msdk.WGPlatformUnity._acctoken;
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_TENCENT_PAY_UPDATE_DATA, DataHelperEx.ObjectToBytes(req));
		}
	}

	public static void GetTencentVideoVip()
	{
		long timestamp = GongGaoLogic.GetTimeStamp();
		String str = Msdk.WGPlatformUnity._msdkKey + timestamp;
		String data = Server.Tools.MD5Helper.get_md5_string(str).ToLower();
		string url = "http://msdk.qq.com/profile/wxget_video_vip?";
		if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_QQ)
		{
			url = "http://msdk.qq.com/profile/qqget_video_vip?";
		}
		else if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
		{
			url = "http://msdk.qq.com/profile/wxget_video_vip?";
		}
		else
		{
			return;
		}
		url += "timestamp=" + timestamp + "&sig=" + data + "&appid=" + Msdk.WGPlatformUnity.AppId + "&encode=2&openid="+Msdk.WGPlatformUnity.openId;
		MUDebug.Log("TencentVideoVipInfo start==="+"url="+url);
		
		//渠道分配的ID
		int channel_id = 30025;
		//开发者密钥串
		string key = "YOUR_VIDEO_CHANNEL_KEY";
		
		Hashtable jsobj1 = new Hashtable();
		jsobj1["appid"] = Msdk.WGPlatformUnity.AppId;
		jsobj1["openid"] = Msdk.WGPlatformUnity.openId;
		jsobj1["channel_id"] = channel_id;

		// sig=md5(channel_id + key + openid + Acctoken + timestamp) 
		if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_QQ)
		{
			jsobj1["accessToken"] = Msdk.WGPlatformUnity._acctoken;
			jsobj1["signature"] = Server.Tools.MD5Helper.get_md5_string(channel_id.ToString() + key + Msdk.WGPlatformUnity.openId + Msdk.WGPlatformUnity._acctoken + timestamp).ToLower();
		}
		// sig = md5(channel_id + key + openid + timestamp) 
		else if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
		{
			jsobj1["signature"] = Server.Tools.MD5Helper.get_md5_string(channel_id.ToString() + key + Msdk.WGPlatformUnity.openId + timestamp).ToLower();
		}
		jsobj1["timestamp"] = timestamp;
		
		byte[] bytes = Encoding.UTF8.GetBytes(MUJson.jsonEncode(jsobj1));
		MUDebug.Log("TencentVideoVipInfo channel_id="+channel_id+" timestamp="+timestamp);
		HttpRequestManager.Instance.HttpPost(url, null, bytes, GetTencentVideoVipCallback, 10f);
	}
	
	
	public static void GetTencentVideoVipCallback(WWW wwwdata)
	{
		
		if (wwwdata != null && string.IsNullOrEmpty(wwwdata.error))
		{
			MUDebug.Log("TencentVideoVipResult==="+wwwdata.text);
			TencentVideoInfo.Instance.ParseJsonStr(wwwdata.text);
		}
		else
		{
			MUDebug.LogError("获取腾讯视频vip信息失败");
		}
	}

	public static bool IsLaunchfromTencentVedio()
	{
		try
		{
			AndroidJavaObject launchIntent = PlatSDKMgr.UnityPlayerActivity.Call<AndroidJavaObject>("getIntent");
			if (launchIntent != null)
			{
				string scheme = launchIntent.Call<string>("getScheme");
				if (string.IsNullOrEmpty(scheme))
				{
					MUDebug.Log("IsLaunchfromTencentVedio=false");
					return false;
				}
				if (scheme.Equals("tencentvideoiwanYOUR_QQ_APP_ID") || scheme.Equals("tencentvideoiwanYOUR_WX_APP_ID"))
				{
					return true;
				}
			}
		}
		catch (Exception e)
		{
			MUDebug.Log("IsLaunchfromTencentVedio error=" + e.ToString());
		}
		return false;
	}
	
	public static void SendSuperR()
	{
		StringBuilder sb = new StringBuilder();
		long timestamp = GongGaoLogic.GetTimeStamp();
		string traceId_format = System.DateTime.Now.ToString("yyyyMMddHHmmss");
		
		
		string appid = Msdk.WGPlatformUnity.AppId;
		string openid = Msdk.WGPlatformUnity.openId;
		
		string str = Msdk.WGPlatformUnity._msdkKey + timestamp;
		String data = Server.Tools.MD5Helper.get_md5_string(str).ToLower();
		string url = ConfigSystemParam.GetSystemParamByName("SuperRequest", true);
		
		sb.AppendFormat(url, timestamp.ToString(), appid, data, openid);
		
		string starturl = sb.ToString();

		//GET 请求
		Dictionary<string, string> getData = new Dictionary<string, string>();
		getData.Add("access_token", Msdk.WGPlatformUnity._acctoken);
		getData.Add("appid", appid);
		getData.Add("access_type", Msdk.WGPlatformUnity.GetChannel());
		System.Random rd = new System.Random((int)timestamp);
		int traceNumber = rd.Next(0, 999999);
		string num_format = traceNumber.ToString("000000");
		sb.Remove(0, sb.Length);
		sb.Append("qijx-");
		sb.Append(traceId_format);
		sb.Append("-");
		sb.Append(num_format);
		string traceId = sb.ToString();
		getData.Add("trace_id", traceId);
		sb.Remove(0, sb.Length);


		SimpleHttpTask.HttpGet(starturl, getData, null, SuperRCallBack, 10f);
	}
	
	private static void SuperRCallBack(WWW www)
	{
		if (www != null && string.IsNullOrEmpty(www.error)==false)
		{
			
			if (MUDebug.IsOpenDebug)
			{
				MUDebug.LogError("GetSuperRCallback www error="+www.error);
			}
			return;
		}
		
		if (www!=null)
		{
			string jsonText = www.text;
			MUDebug.Log("TencentSuperRCallBack jsonstr="+jsonText);
			Hashtable jsobj = MUJson.jsonDecode(jsonText) as Hashtable;
			
			if (jsobj == null)
			{
				MUDebug.LogError("TencentSuperRCallBack www Text is null");
				return;
			}
			
			int ret = 0;
			int.TryParse(jsobj["ret"].ToString(), out ret);
			string msg = jsobj["msg"].ToString();
			string openid = jsobj["openid"].ToString();
			string trace_id = jsobj["trace_id"].ToString();
			int.TryParse(jsobj["ilevel"].ToString(), out Global.Data.iLevel);
			
			MainUILogic logic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic;
			if(logic != null)
			{
				logic.CheckOpenSuperR();
			}
		}
	}
	
	
	public static void TencentGetFirstReg()
	{
		long timestamp = GongGaoLogic.GetTimeStamp();
		String str = Msdk.WGPlatformUnity._msdkKey + timestamp;
		String data = Server.Tools.MD5Helper.get_md5_string(str).ToLower();
		string url = "http://msdk.qq.com/profile/qqget_first_reg?";
		if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_QQ)
		{
			url = "http://msdk.qq.com/profile/qqget_first_reg?";
		}
		else if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
		{
			url = "http://msdk.qq.com/profile/wxget_first_reg?";
		}
		else
		{
			return;
		}
		url += "timestamp=" + timestamp + "&sig=" + data + "&appid=" + Msdk.WGPlatformUnity.AppId + "&encode=2&openid="+Msdk.WGPlatformUnity.openId;
		MUDebug.Log("TencentGetFirstReg start==="+"url="+url);
		
		
		Hashtable jsobj1 = new Hashtable();
		jsobj1["accessToken"] = Msdk.WGPlatformUnity._acctoken;
		
		byte[] bytes = Encoding.UTF8.GetBytes(MUJson.jsonEncode(jsobj1));
		MUDebug.Log("TencentGetFirstReg request sent");
		SimpleHttpTask.HttpPost(url, null, bytes, TencentFirstRegInfo.Instance.GetFirstRegCallback, 10f);		
	}


	public static void Testcrash()
	{
		AndroidJavaClass jo1 = new AndroidJavaClass("com.welsarex.sdk.MidasPlugin");
		jo1.CallStatic("H5Pay", string.Empty);
	}

	//获取 PlatID
	public static string MSDKPlatId()
	{
		string strMsdkPlatId = "0";

		strMsdkPlatId = "1";

		return strMsdkPlatId;
	}

	public static void BuyGoods(string goodsUrl,string roleid, string serverid, string zhiGouId,ZhigouCallback callback = null)
	{
		_zhigoucallback = callback;
		Dictionary<string, string> paramsJson = new Dictionary<string, string>();
		paramsJson.Add("serverId", string.Empty + serverid);
		paramsJson.Add("platuid", Msdk.WGPlatformUnity.openId);
		paramsJson.Add(GameInfoField.GAME_PAY_MONEY, string.Empty + PlatSDKMgr._payMoney);
		paramsJson.Add(GameInfoField.GAME_GOOD_ID, PlatSDKMgr.productId);
		paramsJson.Add("offerId", Msdk.WGPlatformUnity.OfferId);
		paramsJson.Add("pf", Msdk.WGPlatformUnity.pf);
		paramsJson.Add("openId", Msdk.WGPlatformUnity.openId);
		paramsJson.Add("openKey", Msdk.WGPlatformUnity.openKey);
		paramsJson.Add("sessionId", Msdk.WGPlatformUnity.sessionId);
		paramsJson.Add("sessionType", Msdk.WGPlatformUnity.sessionType);
		paramsJson.Add("pfKey", Msdk.WGPlatformUnity.pfKey);
		paramsJson.Add("ptid", TencentPluginMgr.MSDKPlatId());
		paramsJson["roleId"] = roleid + string.Empty;
		paramsJson["itemId"] = zhiGouId;

		paramsJson["payenv"] = Msdk.WGPlatformUnity.PayEnv;
		paramsJson["tokenType"] = "1";
		paramsJson["goodsUrl"] = goodsUrl;

		MidasMPplugin.BuyGoods(MUJson.jsonEncode(paramsJson));
	}

	public static void StartZhigouByPandora(Dictionary<string, string> dictParams, PayCallback callback = null)
	{
		_paycallback = callback;
		Dictionary<string, string> paramsJson = new Dictionary<string, string>();
		paramsJson.Add("openId", Msdk.WGPlatformUnity.openId);
		paramsJson.Add("openKey", Msdk.WGPlatformUnity.openKey);
		paramsJson.Add("sessionId", Msdk.WGPlatformUnity.sessionId);
		paramsJson.Add("sessionType", Msdk.WGPlatformUnity.sessionType);
		paramsJson.Add("pfKey", Msdk.WGPlatformUnity.pfKey);
		paramsJson.Add("ptid", TencentPluginMgr.MSDKPlatId());
		paramsJson["payenv"] = Msdk.WGPlatformUnity.PayEnv;
		paramsJson["tokenType"] = "1";
		paramsJson["num"] = "1";
		if (dictParams != null)
		{
			foreach(var tt in dictParams)
			{
				string key = tt.Key;
				string value = tt.Value;
				if (paramsJson.ContainsKey(key))
				{
					paramsJson[key] = value;
				}
				else
				{
					paramsJson.Add(key, value);
				}
			}
		}

		MidasMPplugin.BuyGoods(MUJson.jsonEncode(paramsJson));
	}

	
	//点击购买 看看游戏后台需不需要做额外的操作
	public static void SendTencentChargeInfo(string msg, int zhigouid)
	{
		TencentChargeRequest req = new TencentChargeRequest();
		MUDebug.Log("login  to send charge config start");
		req.appid = Msdk.WGPlatformUnity.OfferId;
		req.openid = Global.Data.UserID;
		req.openkey = Msdk.WGPlatformUnity.openKey;
		req.pf = Msdk.WGPlatformUnity.pf;
		req.pfkey = Msdk.WGPlatformUnity.pfKey;
		req.ptid = TencentPluginMgr.MSDKPlatId();
		req.areaid = _areaId;
		req.sessionId = Msdk.WGPlatformUnity.sessionId;
		req.sessionType = Msdk.WGPlatformUnity.sessionType;
		req.accessToken = Msdk.WGPlatformUnity._acctoken;
		MUDebug.Log("_paycallback msg="+msg);
		if (!string.IsNullOrEmpty(msg) && _paycallback != null)
		{
			Hashtable jsobj1 = MUJson.jsonDecode(msg) as Hashtable;
			bool isSuccess = false;
			if (jsobj1.ContainsKey("resultCode") && jsobj1["resultCode"].ToString() == "0")
			{
				MUDebug.Log("_paycallback success");
				isSuccess = true;
			}
			if (msg.Contains("zhigou"))//直购走的Pandora
			{
				_paycallback.Invoke(isSuccess, zhigouid, msg);
				_paycallback = null;
				return;
			}
			else
			{
				if(isSuccess)
				{
					int serverid = Global.Data.GameServerID;
					MidasMPplugin.GetMpInfo(serverid.ToString(), Global.Data.RoleID.ToString(), ()=>{
						_paycallback.Invoke(isSuccess, zhigouid, msg);
						_paycallback = null;
					});
				}
				else
				{
					_paycallback.Invoke(isSuccess, zhigouid, msg);
					_paycallback = null;
				}
			}

			req.roleid = Global.Data.RoleID + string.Empty;
			req.roleName = Global.Data.RoleName;
			req.itemId = zhigouid + string.Empty;
			req.paymoney = PlatSDKMgr._payMoney;
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_TENCENT_PAY_CHARGE_COMPLETE, DataHelperEx.ObjectToBytes(req));
			PlayerPrefs.SetInt(Global.Data.roleData.RoleID + "PayList", 0);

			PlayerPrefs.Save();
		}
		else
		{
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_TENCENT_PAY_LOGIN_INIT, DataHelperEx.ObjectToBytes(req));
			if (_paycallback != null)
			{
				_paycallback.Invoke(false, zhigouid, msg);
				_paycallback = null;
			}
		}

		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("openid", Msdk.WGPlatformUnity.openId);
		postData.Add("appid", Msdk.WGPlatformUnity.OfferId);
		postData.Add("pf", Msdk.WGPlatformUnity.pf);
		postData.Add("sessionId", Msdk.WGPlatformUnity.sessionId);
		postData.Add("sessionType", Msdk.WGPlatformUnity.sessionType);
		postData.Add("ptid", TencentPluginMgr.MSDKPlatId());
		postData.Add("areaid", _areaId);
		MUDebug.Log("login over to send charge config over  jsdata="+MUJson.jsonEncode(postData));
	}

    public static void InitGameZone()
    {
    }

    public static void GZoneSetUserInfo(string username, string servername, int serverID, int level, string groupname, string headurl)
    {
    }
    public static void ShowGZone(string otherOpenid = null)
    {
    }

    public static void Enablebugly(bool open = false)
    {
		if(Context.IsHaiwai)
		{
			return;
		}
        AndroidJavaClass bugly = new AndroidJavaClass("com.tencent.bugly.crashreport.CrashReport");
        if (bugly != null)
        {
            if (!open)
            {
                bugly.CallStatic("closeBugly");
                bugly.CallStatic("closeCrashReport");
            }
            else
            {
                bugly.CallStatic("enableBugly", open);
            }
        }
    }

	private static bool _hasInitbugly = false;
	private static int currInitBuglyType = -1;
	public static void InitBugly(int initBuglyType = 3)
	{
		if (_hasInitbugly)
		{
			return;
		}

		try
		{
			//腾讯验机脚本提测 需要在重大防护和bugly中切换检测是否被沙箱
			//根据大区bugly的配置不同并且根据xml中构建的配置表确认bugly初始化模式：1表示对网关开open初始化bugly、2对子游戏开open、3由服务器下发开启bugly
			string initbuglytype = PlayerPrefs.GetString("buglyinittype", string.Empty);

			//解析初始化Bugly类型
			if (!string.IsNullOrEmpty(initbuglytype) && currInitBuglyType < 0)
			{
				string[] postbugtypes = initbuglytype.Split('|');
				if (postbugtypes != null && postbugtypes.Length > 0)
				{
					if(postbugtypes.Length > 1)
					{
						//随机数判断区间
						System.Random r = new System.Random();
						int val = r.Next(0, 100);
						int minLevel = 0;
						int maxLevel = 1;
						for (int i = 0; i < postbugtypes.Length; i++)
						{
							string[] postbugpercent = postbugtypes[i].Split(',');
							if(postbugpercent.Length == 2)
							{
								int percent = Global.SafeConvertToInt32(postbugpercent[1]);
								maxLevel += percent;
								//buglytype与概率
								if (val >= minLevel && val <= maxLevel)
								{
									currInitBuglyType = Global.SafeConvertToInt32(postbugpercent[0]);
									break;
								}
								minLevel = maxLevel;
							}
							else
							{
								MUDebug.LogError("错误的配置信息：" + initbuglytype);
							}
						}
					}
					if(currInitBuglyType < 0)
					{
						//配置损坏默认给最后一个类型
						currInitBuglyType = Global.SafeConvertToInt32(postbugtypes[postbugtypes.Length - 1].Split(',')[0]);
					}
				}
			}

			//配置损坏默认在网关性能检测
			if(currInitBuglyType < 0)
			{
				currInitBuglyType = 3;
			}

			//与当前需要初始化bugly类型不同直接跳过初始化流程
			if(currInitBuglyType != initBuglyType)
			{
				return;
			}

			int buglyopencloseMnq = PlayerPrefs.GetInt("checkbuglyclosemnq", 1);
			if (CheckSFAndWorker.checkNet() && buglyopencloseMnq == 1)
			{
				return;
			}

			PlatSDKMgr.UnityPlayerActivity.Call("InitBugly");
			_hasInitbugly = true;
		}
		catch (Exception)
		{
			
		}
	}
}
