/*
 * Drives an invite-and-return activity. It sends activity requests to the game server, caches the
 * activity snapshot carried by each successful reply, and refreshes the new-player and old-player
 * windows when they are open. Each Request method serializes a message and sends it under its own
 * command ID. The matching Respond method deserializes the reply and passes its error code to
 * ErrorCodeHandler, and only on success does it replace the static m_ActivityData and update the
 * UI. Invites travel as an 'openid|zoneid|roleid|playerType' string: SendInviteMsgToQQWX attaches
 * it to the QQ or Weixin message, WakeUpCallBack (subscribed once by Init) stores the wake-up
 * result, and SendIniviteData later parses it to send the new or old login request. Helper queries
 * read per-friend states from the cached activity unit and filter friend lists by local role
 * records.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Network;
using Msdk;
using Server.Data;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;

/// <summary>
/// Combines one instance field, the stored wake-up result reached through the Instance singleton,
/// with static request, response and helper methods. The static m_ActivityData is the shared state
/// that responses write and ActivityData exposes.
/// </summary>
public class CallBackActivityDataManager{
		
	private static CallBackActivityDataManager m_Inst = null;
	/// <summary>
	/// Created lazily on first read. WakeUpCallBack and SendIniviteData reach the stored wake-up
	/// result through it, so both always see the same object.
	/// </summary>
	public static CallBackActivityDataManager Instance
	{
		get
		{
			if (m_Inst == null)
				m_Inst = new CallBackActivityDataManager();
			return m_Inst;
		}
	}

	/// <summary>
	/// Lets Init subscribe to MsdkEvent only once; a second subscription would make each wake-up
	/// event run WakeUpCallBack twice.
	/// </summary>
	bool mInitDone = false;
	/// <summary>
	/// Holds the last wake-up result from the SDK until the next one replaces it. While it is null,
	/// GetInviteDataStr returns an empty string for both QQ and Weixin.
	/// </summary>
	Msdk.WakeupRet wakeUpRet;
	public void Init()
	{
		if (mInitDone)
			return;
		MUDebug.Log("CallBackActivityDataManager.Init");
		// The handler is static and writes through Instance, so the result lands on the singleton
		// whichever object called Init.
		Msdk.MsdkEvent.Instance.WakeupEvent += WakeUpCallBack;
		mInitDone = true;
	}

	/// <summary>
	/// Extracts the invite payload that SendInviteMsgToQQWX put into the outgoing message. On QQ it
	/// is the value of the extInfo entry keyed exactly "gamedata", matching the '&amp;gamedata='
	/// link parameter; on Weixin it is messageExt. Any other platform, a null result, null extInfo
	/// or a missing key gives an empty string.
	/// </summary>
	private static string GetInviteDataStr(Msdk.WakeupRet ret, ePlatform plat)
	{
		string extMsg = string.Empty;
		if (plat == ePlatform.ePlatform_QQ)
		{
			if (ret != null && ret.extInfo != null)
			{
				KVPair pair = null;
				// The scan stops at the first matching key, so a later duplicate "gamedata" entry
				// is ignored.
				for (int j = 0; j < ret.extInfo.Count; j++)
				{
					if (string.Equals(ret.extInfo[j].key, "gamedata"))
					{
						pair = ret.extInfo[j];
						break;
					}
				}
				if (pair != null)
				{
					extMsg = pair.value;
				}
			}
		}
		else if (plat == ePlatform.ePlatform_Weixin)
		{
			extMsg = ret != null ? ret.messageExt : string.Empty;
		}
		return extMsg;
	}

	/// <summary>
	/// Only records the wake-up and logs it; no request is sent here. The stored value is used when
	/// SendIniviteData runs, and a newer wake-up overwrites it.
	/// </summary>
	static void WakeUpCallBack(Msdk.WakeupRet ret)
	{
		ePlatform plat = PlatSDKMgr.MsdkPlatform;
		Instance.wakeUpRet = ret;
		MUDebug.Log(string.Format("CallBack WakeUpRet:{0}", ret != null ? LitJson.JsonMapper.ToJson(ret) : null));
	}

	public static void OnInitGame()
	{

	}

	/// <summary>
	/// Builds a list of T from a text file of 'fieldName:value' lines, one record per block, by
	/// setting public fields of new T instances through reflection. A non-empty line read by the
	/// outer loop starts a record only if it is the first one or if at least one empty line was
	/// counted before it. The inner loop then reads that record's lines up to an empty one. The
	/// using block closes the file even if parsing throws.
	/// </summary>
	public static List<T> Parse<T>(string filePath,int whiteLineCountToStop) where T : new()
	{
		List<T> result = new List<T>();
		using (System.IO.StreamReader sr = System.IO.File.OpenText(filePath))
		{
			string line = string.Empty;
			// Counts empty lines seen by the outer loop since its last non-empty line, with -1
			// meaning none. The empty line that ends a record is consumed by the inner loop and is
			// not counted here.
			int whiteLineCount = -1;
			bool first = true;
			Type t = typeof(T);
			do
			{
				// At end of file ReadLine returns null, which IsNullOrEmpty treats as empty.
				// Reading past the end therefore keeps raising whiteLineCount until the loop
				// condition ends the loop.
				line = sr.ReadLine();
				if (string.IsNullOrEmpty(line))
				{
					whiteLineCount += 1;
					// In a do-while, continue jumps to the while condition, so each empty line is
					// tested against whiteLineCountToStop.
					continue;
				}
				// Example with whiteLineCountToStop 2, after a record's closing empty line, the
				// lines 'a:1', '', '', 'b:2': 'a:1' is skipped because no empty line was counted,
				// the two empty lines raise the count to 1, and 'b:2' starts a new record.
				bool startsRecord = first || (!first && whiteLineCount != -1);
				first = false;
				whiteLineCount = -1;
				// A skipped line is not assigned to any object and resets the count, so the next
				// line needs an empty line before it to start a record.
				if (!startsRecord)
				{
					continue;
				}
				//开始生成对象
				T item = new T();
				result.Add(item);

				//读取第一行
				string strData = line;
				//读取剩下的行
				int index = 0;
				string varName = string.Empty;
				string varValue = string.Empty;
				bool isFirstLine = true;
				// On the first pass strData is the line the outer loop already read, so it is
				// parsed without another ReadLine. Later passes read the next line and stop at the
				// first empty line or at end of file.
				while (!string.IsNullOrEmpty(strData))
				{
					//第一行为已经读取的行 所以为了避免多读 这里进行限制
					if (!isFirstLine)
					{
						strData = sr.ReadLine();
						if (string.IsNullOrEmpty(strData))
						{
							break;
						}
					}
					// The name is the text before the first colon and the value is everything
					// after it, so 'name:a:b' gives name the value 'a:b'.
					index = strData.IndexOf(':');
					varName = strData.Substring(0, index);
					varValue = strData.Substring(index + 1);
					// GetField with only a name finds public fields and matches case-sensitively,
					// so keys must match T's public field names exactly.
					System.Reflection.FieldInfo info = t.GetField(varName);
					// int, bool, long, float and double values go through their Parse methods,
					// which use the current culture; every other field type is given the raw
					// string.
					if (info.FieldType == typeof(int))
					{
						info.SetValue(item, int.Parse(varValue));
					}
					else if (info.FieldType == typeof(bool))
					{
						info.SetValue(item, bool.Parse(varValue));
					}
					else if (info.FieldType == typeof(long))
					{
						info.SetValue(item, long.Parse(varValue));
					}
					else if (info.FieldType == typeof(float))
					{
						info.SetValue(item, float.Parse(varValue));
					}
					else if (info.FieldType == typeof(double))
					{
						info.SetValue(item, double.Parse(varValue));
					}
					else
					{
						info.SetValue(item, varValue);
					}
					isFirstLine = false;
				}
			} while (whiteLineCount < whiteLineCountToStop);
		}
		return result;
	}

	/// <summary>
	/// Finishes an incoming invite: reads the payload from the stored wake-up result for the
	/// current platform, parses it, and sends the login request for the payload's player type. An
	/// empty or rejected payload is only logged. playerType 0 calls RequestNewLogin, 1 calls
	/// RequestOldLogin, and any other value sends nothing.
	/// </summary>
	public static void SendIniviteData(RoleData roleData)
	{
		string msgData = GetInviteDataStr(Instance.wakeUpRet, PlatSDKMgr.MsdkPlatform);
		MUDebug.LogError("开始通知邀请信息...ExtMsg:" + msgData);
		if(string.IsNullOrEmpty(msgData))
		{
			MUDebug.LogError("ExtMsg数据为null，直接退出");
			return ;
		}
		// The catch also covers exceptions raised while sending the login request, which are
		// logged as a parse failure.
		try
		{
			InviteData data= new InviteData();
			if (data.ParseFromString(msgData) == false)
			{
				MUDebug.LogError("解析失败MsgExt：" + msgData);
				return;
			}
			PlayerType playerType = (PlayerType)data.playerType;
			switch(playerType)
			{
			case PlayerType.New:
				RequestNewLogin(data.openid, data.roleid, data.zoneid);
				break;
			case PlayerType.Old:
				RequestOldLogin(data.openid,data.roleid,data.zoneid);
				break;
			}
		}
		catch (Exception)
		{
			MUDebug.LogError("解析失败MsgExt：" + msgData);
		}
	
	}


	/// <summary>
	/// Invite payload carried inside a QQ or Weixin message. ParseToString and ParseFromString
	/// share the same field order, openid, zoneid, roleid, playerType, with '|' as the separator.
	/// </summary>
	public class InviteData
	{
		public string openid;
		public int zoneid;
		public int roleid;
		public int playerType;        //0新手   1老手
		public InviteData()
		{
		}

		/// <summary>
		/// The string only reads back correctly if openid contains no '|', since ParseFromString
		/// splits on every '|'.
		/// </summary>
		public string ParseToString()
		{
			return TMTools.GetStringWithSplitStr("|", new object[]{openid,zoneid,roleid,playerType});
		}

		/// <summary>
		/// Example: "u1|3|1001|1" gives openid "u1", zoneid 3, roleid 1001 and playerType 1. Fewer
		/// than four parts or a non-integer number throws inside the try, is logged, and returns
		/// false. Fields set before the failing part keep their new values, and parts after the
		/// fourth are ignored.
		/// </summary>
		public bool ParseFromString(string strData)
		{
			if (string.IsNullOrEmpty(strData))
			{
				return false;
			}
			try
			{
				string[] data = strData.Split('|');
				openid = data[0];
				zoneid = int.Parse(data[1]);
				roleid = int.Parse(data[2]);
				playerType = int.Parse(data[3]);
				return true;
			}
			catch (Exception ex)
			{
				MUDebug.LogError("解析InviteData失败" + ex.ToString() + ex.StackTrace);
			}
			return false;
		}
	}

	/// <summary>
	/// These values match InviteData.playerType, which SendIniviteData casts straight to this enum.
	/// </summary>
	public enum PlayerType
	{
		New = 0,  //新手
		Old = 1,  // 老手
	}

	/// <summary>
	/// Compares the fractional day count of curTime minus lastLoginDateTime with howLong: 7.5 days
	/// against 7 is true and 6.9 is false. With howLong 0 any gap of zero or more passes, while a
	/// lastLoginDateTime later than curTime gives a negative span and fails.
	/// </summary>
	public static bool IsOldPlayer(DateTime lastLoginDateTime,DateTime curTime,int howLong)
	{
		return (curTime-lastLoginDateTime).TotalDays >= (double)howLong;
	}

	/// <summary>
	/// Filters dataSource by whether local role data exists for each openId on the current platform
	/// and OS. New keeps entries with no data. Old keeps entries whose LogoutDateTime is at least
	/// howLong days before Global.GetCorrectDateTime(). A null or empty source returns null rather
	/// than an empty list, and any other playerType returns an empty list. The order of dataSource
	/// is kept.
	/// </summary>
	public static List<PersonInfo> GetUserList(List<PersonInfo> dataSource,PlayerType playerType,int howLong=0)
	{
		if(dataSource == null || dataSource.Count <= 0)
		{
			MUDebug.LogError("DataSource == null");
			return null;
		}
		// Platform and OS are read once, so every lookup in the loop uses the same pair.
		PlatformType platType = ShareManager.GetPlatformType();
		OSType osType = ShareManager.GetOSType();
		List<PersonInfo> newPlayerList = new List<PersonInfo>();
		for(int i=0;i<dataSource.Count;i++)
		{
			//1个openid只允许绑定1个Localid 如果本地要获取不到 也代表玩家从未登录
			QWUnit data = AldaRix.GameEngine.Logic.Global.Data.GetServerRoleData(dataSource[i].openId,platType,osType);
			if(data == null)
			{
				MUDebug.LogError(string.Format("CallBack 找不到玩家数据PlayerType={0} howLong={1}  dataSource={2}  PlatformType={3}  OSType={4}",
				                               playerType,howLong,dataSource[i].openId,platType,osType));
			}
			else
			{
				MUDebug.LogError(string.Format("CallBack 找到玩家数据PlayerType={0}  QWUnit={1}",playerType,data.ToString()));
			}
			if(playerType == PlayerType.New)
			{
				//Openid 在本地找不到Openid相对应的数据 为新用户的Openid
				if(data == null)
				{
					newPlayerList.Add(dataSource[i]);
				}
			}
			else if(playerType == PlayerType.Old)
			{
				//本地找不到数据 也说明 本地没有任何数据 无法判断最后上线时间 认为过滤掉
				if(data == null)
				{
					// An old-player candidate without local data is dropped, because there is no
					// logout time to compare.
					continue;
				}
				//登录超期
				if(IsOldPlayer (data.LogoutDateTime, AldaRix.GameEngine.Logic.Global.GetCorrectDateTime (), howLong))
				{
					newPlayerList.Add(dataSource[i]);
				}
			}

		}
		return newPlayerList;
	}

	/// <summary>
	/// Looks up one friend's award state in the cached activity unit. The New list is
	/// NewInviteData.FriendList; the Old list sits one level deeper in OldInviteData.InviteData.
	/// The first entry whose OpenId equals openid (ordinal, case-sensitive) decides. A null unit, a
	/// missing list, no match or an unhandled playerType gives ReturnAwardState_None. The stored
	/// int is cast straight to the enum, so both must use the same numbering.
	/// </summary>
	public static ReturnAwardState GetAwardItemState(QWActivityUnit activityUnit,string openid, ReturnInvitePlayerType playerType)
	{
		if(activityUnit == null)
		{
			return ReturnAwardState.ReturnAwardState_None;
		}
		switch(playerType)
		{
		case ReturnInvitePlayerType.New:
		{
			if(activityUnit.NewInviteData == null || activityUnit.NewInviteData.FriendList == null)
			{
				return ReturnAwardState.ReturnAwardState_None;
			}
			for(int i=0;i<activityUnit.NewInviteData.FriendList.Count;i++)
			{
				if(string.Equals(activityUnit.NewInviteData.FriendList[i].OpenId,openid))
				{
					return (ReturnAwardState)activityUnit.NewInviteData.FriendList[i].AwardState;
				}
			}
			return ReturnAwardState.ReturnAwardState_None;
		}
		case ReturnInvitePlayerType.Old:
		{
			if(activityUnit.OldInviteData == null || activityUnit.OldInviteData.InviteData == null || activityUnit.OldInviteData.InviteData.FriendList == null)
			{
				return ReturnAwardState.ReturnAwardState_None;
			}
			for(int i=0;i<activityUnit.OldInviteData.InviteData.FriendList.Count;i++)
			{
				if(string.Equals(activityUnit.OldInviteData.InviteData.FriendList[i].OpenId,openid))
				{
					return (ReturnAwardState)activityUnit.OldInviteData.InviteData.FriendList[i].AwardState;
				}
			}
			return ReturnAwardState.ReturnAwardState_None;
		}
		}
		return ReturnAwardState.ReturnAwardState_None;
	}

	/// <summary>
	/// Uses the same search and fallbacks as GetAwardItemState but reads State instead of
	/// AwardState, returning ReInviteState_None for every miss.
	/// </summary>
	public static ReturnInviteState GetInviteState(QWActivityUnit activityUnit,string openid, ReturnInvitePlayerType playerType)
	{
		if(activityUnit == null)
		{
			return ReturnInviteState.ReInviteState_None;
		}
		switch(playerType)
		{
		case ReturnInvitePlayerType.New:
		{
			if(activityUnit.NewInviteData == null || activityUnit.NewInviteData.FriendList == null)
			{
				return ReturnInviteState.ReInviteState_None;
			}
			for(int i=0;i<activityUnit.NewInviteData.FriendList.Count;i++)
			{
				if(string.Equals(activityUnit.NewInviteData.FriendList[i].OpenId,openid))
				{
					return (ReturnInviteState)activityUnit.NewInviteData.FriendList[i].State;
				}
			}
			return ReturnInviteState.ReInviteState_None;
		}
		case ReturnInvitePlayerType.Old:
		{
			if(activityUnit.OldInviteData == null || activityUnit.OldInviteData.InviteData == null || activityUnit.OldInviteData.InviteData.FriendList == null)
			{
				return ReturnInviteState.ReInviteState_None;
			}
			for(int i=0;i<activityUnit.OldInviteData.InviteData.FriendList.Count;i++)
			{
				if(string.Equals(activityUnit.OldInviteData.InviteData.FriendList[i].OpenId,openid))
				{
					return (ReturnInviteState)activityUnit.OldInviteData.InviteData.FriendList[i].State;
				}
			}
			return ReturnInviteState.ReInviteState_None;
		}
		}
		return ReturnInviteState.ReInviteState_None;
	}

	/// <summary>
	/// Derives the share-reward state from OldInviteData alone. It returns Pass when more shares
	/// were made than share rewards taken; otherwise Received once AwardShareGetCount reaches
	/// ShareAwardMaxCount, else None. Example with a maximum of 3: ShareCount 2 and 1 taken gives
	/// Pass, 3 and 3 gives Received, 1 and 1 gives None. Callers must pass a unit with
	/// OldInviteData set, since neither is checked for null.
	/// </summary>
	public static ReturnAwardState GetShareState(QWActivityUnit activityUnit,int ShareAwardMaxCount )
	{
		ReturnAwardState result = ReturnAwardState.ReturnAwardState_None;
		if(activityUnit.OldInviteData.ShareCount > activityUnit.OldInviteData.AwardShareGetCount)
		{
			result = ReturnAwardState.ReturnAwardState_Pass;
		}
		else
		{
			if(activityUnit.OldInviteData.AwardShareGetCount >= ShareAwardMaxCount)
			{
				result = ReturnAwardState.ReturnAwardState_Received;
			}
			else
			{
				result = ReturnAwardState.ReturnAwardState_None;
			}
		}
		return result;
	}



	/// <summary>
	/// Session sends to one friend by openid; Zone posts to the Weixin timeline or to QZone and
	/// does not use fopenid.
	/// </summary>
	public enum ShareType
	{
		Session,
		Zone  //空间
	}

	/// <summary>
	/// Sends an invite or share message through the SDK on the current platform. It first checks
	/// that the client is installed: the Weixin client on Weixin and the QQ client on every other
	/// platform. If the client is missing, it shows a hint and sends nothing. Title and text depend
	/// on playerType, and the serialized inviteData becomes the payload that GetInviteDataStr reads
	/// back on the receiving side. With null inviteData the payload is empty. Platforms other than
	/// Weixin and QQ still run the QQ check but send nothing.
	/// </summary>
	public static void SendInviteMsgToQQWX(InviteData inviteData, ShareType shareType,string fopenid , PlayerType playerType)
	{
		ePlatform plat = PlatSDKMgr.MsdkPlatform;
		if (plat == ePlatform.ePlatform_Weixin )
		{
			if(!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin ))
			{
				Super.HintMainText(Localization.Get("STR_WEIANZHUANGWEIXIN5671"));
				return;
			}
		}
		else
		{
			if(!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_QQ ))
			{
				Super.HintMainText(Localization.Get("STR_WEIANZHUANG311"));
				return;
			}
		}

		string title = string.Empty;
		string description = string.Empty;

		switch(playerType)
		{
		case PlayerType.New:
			title = Localization.Get("STR_CALLBACK_INVITE_MSG_TITLE_NEW");
			description = Localization.Get("STR_CALLBACK_INVITE_MSG_CONTENT_NEW");
			break;
		case PlayerType.Old:
			title = Localization.Get("STR_CALLBACK_INVITE_MSG_TITLE_OLD");
			description = Localization.Get("STR_CALLBACK_INVITE_MSG_CONTENT_OLD");
			break;
		}
		string msgExtStr = string.Empty;
		if (inviteData != null)
		{
			msgExtStr = inviteData.ParseToString();
			MUDebug.LogError("CallBack邀请信息InviteData=" + msgExtStr);
		}
		switch(plat)
		{
		case ePlatform.ePlatform_Weixin:
			#region 微信分享
			// The timeline link comes from the WX_INVITE_URL system parameter, with a built-in
			// default when it is empty; only Zone sharing uses it.
			string mediaImageWXUrl = ConfigSystemParam.GetSystemParamByName("WX_INVITE_URL", false);
			if (string.IsNullOrEmpty(mediaImageWXUrl))
			{
				mediaImageWXUrl = "https://game.weixin.qq.com/cgi-bin/h5/static/gamecenter/detail.html?appid=YOUR_WX_APP_ID#wechat_redirect";
			}
			if(shareType == ShareType.Session)
			{
				// On Weixin the payload goes in as the message extension, and GetInviteDataStr
				// reads it back from messageExt.
				Msdk.WGPlatform.Instance.WGSendToWXGameFriend(fopenid, title, description,
				                                              "YOUR_WX_MEDIA_ID", msgExtStr,  "MSG_INVITE", "MSG_INVITE");
			}
			else if(shareType == ShareType.Zone)
			{
				Msdk.WGPlatformUnity.MsdkWeixinWithUrl(eWechatScene.WechatScene_Timeline, title, description,mediaImageWXUrl,msgExtStr);
			}
			#endregion
			break;
		case ePlatform.ePlatform_QQ:
			#region QQ分享 MSDK  
			// mediaImageUrl holds the app ID, used as the appid query value of the jump link
			// below.
			string mediaImageUrl = WGPlatformUnity.AppId;
			// The appended v parameter is the local time to the minute, so the image URL changes
			// once a minute.
			string imageURL = WGPlatformUnity._imageUrl + "?v=" + System.DateTime.Now.ToString("yyyyMMddHHmm");

			//字符串
			string appName = AldaRix.JavaPlugins.QMQJJava.AppName();
			string mediaType2 = "androidqq";
			string url = "http://gamecenter.qq.com/gcjump?appid="+mediaImageUrl+"&pf=invite&plat=qq&from="+mediaType2+"&ADTAG=gameobj.msg_invite&originuin=10000000";
			// The payload becomes the gamedata query value, the key GetInviteDataStr looks for in
			// extInfo.
			url += "&gamedata=" + msgExtStr;
			// 邀请来源，参数为MSG_INVITE,游戏ID和参数 编辑
			if(shareType == ShareType.Session)
			{
				Msdk.WGPlatform.Instance.WGSendToQQGameFriend(1, fopenid, title, appName, url, imageURL, description, "MSG_INVITE", "MSG_INVITE");
			}
			else if(shareType == ShareType.Zone)
			{
				Msdk.WGPlatformUnity.MsdkQQWithUrl(eQQScene.QQScene_QZone, title, description, url);
			}
			#endregion
			break;
		}
	}

	/// <summary>
	/// true - 正常流程继续
	/// false - 流程走BUG
	/// </summary>
	/// <returns><c>true</c> if the error code is normal, <c>false</c> otherwise.</returns>
	/// <param name="errorCode">Error code.</param>
	public static bool ErrorCodeHandler(int errorCode)
	{
		string errorMsg =string.Empty;
		MUDebug.Log ("CallBack ErrorCode" + errorCode);
		switch((MCallBackErrorCode)errorCode)
		{
		case MCallBackErrorCode.MCallBackErrorCode_Normal:
			return true;
		case MCallBackErrorCode.MCallBackErrorCode_TargetWrong:
			errorMsg = Localization.Get ("STR_TIAOJIANWEIDACHENGLING312");
			break;
		case MCallBackErrorCode.MCallBackErrorCode_TargetRelated:
			errorMsg = Localization.Get ("STR_QINGWUZHONGFULINGQU313");
			break;
		case MCallBackErrorCode.MCallBackErrorCode_ActivityInvlid:
			errorMsg = Localization.Get ("STR_BUZAIHUODONGSHIJIAN284");
			break;
		case MCallBackErrorCode.MCallBackErrorCode_ActivityOver:
			errorMsg = Localization.Get ("STR_HUODONGYIJIESHU521");
			break;
		case MCallBackErrorCode.MCallBackErrorCode_ActivityNotStart:
			errorMsg = Localization.Get ("STR_HUODONGWEIKAIQI3139");
			break;
		case MCallBackErrorCode.MCallBackErrorCode_BagFull:
			errorMsg = Localization.Get ("STR_BEIBAOKONGJIANBUZU2613");
			break;
		case MCallBackErrorCode.MCallBackErrorCode_InvitedInvalidTarget:
			errorMsg = Localization.Get ("STR_QINGWUZHONGFUYAOQING314");
			break;
		case MCallBackErrorCode.MCallBackErrorCode_InvitedAcquired:
			errorMsg = Localization.Get ("STR_GANKUAIYAOQINGNIDE315");
			break;
		case MCallBackErrorCode.MCallBackErrorCode_InvitedEnough:
			errorMsg = Localization.Get ("STR_JINRILINGJIANGCISHU316");
			break;
		case MCallBackErrorCode.MCallBackErrorCode_AwardInvitedOver:
			errorMsg = Localization.Get("STR_CHENGGONGYAOQINGHAOYOU317");
			break;
		case MCallBackErrorCode.MCallBackErrorCode_OldAwardShareOver:
			errorMsg = Localization.Get("STR_JINRIFENXIANGCISHU318");
			break;
		case MCallBackErrorCode.MCallBackErrorCode_OldCanNotInvite:
			errorMsg = Localization.Get("STR_FENXIANGHOUJIKELING319");
			break;
		case MCallBackErrorCode.MCallBackErrorCode_NewAwardShareOver:
			errorMsg = Localization.Get("STR_JINRIFENXIANGCISHU320");
			break;
		case MCallBackErrorCode.MCallBackErrorCode_InvitedFriendInvalid:
			errorMsg = Localization.Get("STR_GAIWANJIAYIBEIZHAO321");
			break;
		case MCallBackErrorCode.MCallBackErrorCode_InvitedFriendNotInvite:
			errorMsg = Localization.Get("STR_GAIWANJIAYIBEIYAO322");
			break;
		}
		if(!string.IsNullOrEmpty(errorMsg))
		{
			Super.HintMainText(errorMsg);
		}
		return false;
	}

    /// <summary>
    /// Latest activity snapshot from the server. It is null until the first successful reply, then
    /// replaced wholesale by RespondActivityData and by the invite, award, draw and share
    /// responses; the login responses leave it unchanged.
    /// </summary>
    private static QWActivityUnit m_ActivityData;
    public static QWActivityUnit ActivityData
    {
		get 
		{
			return m_ActivityData;
		}
    }

	#region 营销活动
	/// <summary>
	/// 1、请求活动数据
	/// </summary>
	public static void RequestActivityData()
	{
		// The request carries no fields; the command ID alone asks for the activity data.
		MsgReturnGetActivityDataReq data = new MsgReturnGetActivityDataReq ();
		byte[] bytesData = DataHelperEx.ObjectToBytes<MsgReturnGetActivityDataReq>(data);
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_RETURN_GET_ACTIVITY_DATA, bytesData);
		MUDebug.Log (string.Format("Send CallBack MSG:{0}==={1}",TCPGameServerCmds.CMD_RETURN_GET_ACTIVITY_DATA,LitJson.JsonMapper.ToJson(data)));
	}

	/// <summary>
	/// 1、请求活动数据   服务器返回
	/// </summary>
	/// <param name="e">E.</param>
	public static void RespondActivityData(AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
	{
		MsgReturnGetActivityDataRsp data = (MsgReturnGetActivityDataRsp)DataHelperEx.BytesToObject<MsgReturnGetActivityDataRsp>(e.bytesData, 0, e.bytesData.Length);
		MUDebug.Log (string.Format ("Rec CallBack MSG:{0}==={1}", (TCPGameServerCmds)e.CmdID, data != null ? LitJson.JsonMapper.ToJson (data) : null));
		//错误码处理
		if(ErrorCodeHandler(data.m_errorCode))
		{
			// On success the cache is replaced and each window that exists and is open gets the
			// new data. Closed windows are not touched.
			m_ActivityData = data.m_activityData;
			CallBackNewPlayerUILogic uiInstance = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CallBackNewPlayerUI) as CallBackNewPlayerUILogic;
			if(uiInstance != null && uiInstance.isOpen())
			{
				uiInstance.SetData(data.m_activityData,true,true);
			}

			CallBackOldPlayerUILogic oldplayerLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CallBackOldPlayerUI) as CallBackOldPlayerUILogic;
			if(oldplayerLogic != null && oldplayerLogic.isOpen())
			{
				oldplayerLogic.SetData (data.m_activityData,true,true);
			}
		}
		else
		{
			// On any error code, open windows are told the activity is not open, and the cached
			// snapshot is left unchanged.
			CallBackNewPlayerUILogic uiInstance = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CallBackNewPlayerUI) as CallBackNewPlayerUILogic;
			if(uiInstance != null && uiInstance.isOpen())
			{
				uiInstance.SetActivityIsOpen(false);
			}
			
			CallBackOldPlayerUILogic oldplayerLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CallBackOldPlayerUI) as CallBackOldPlayerUILogic;
			if(oldplayerLogic != null && oldplayerLogic.isOpen())
			{
				oldplayerLogic.SetActivityIsOpen(false);
			}
		}
	}

	/// <summary>
	/// 2、请求新用户登录活动数据(游戏启动后，选角或者登录后)
	/// </summary>
	public static void RequestNewLogin(string openid, int roleid, int zoneid)
	{
		// Reports the inviter's openid, role and zone taken from the invite payload.
		// RequestOldLogin sends the same message type under CMD_RETURN_LOGIN_OLD.
		MsgReturnLoginReq data = new MsgReturnLoginReq ()
		{
			m_openId = openid,
			m_roleId = roleid,
			m_zoneId = zoneid
		};
		byte[] bytesData = DataHelperEx.ObjectToBytes<MsgReturnLoginReq>(data);
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_RETURN_LOGIN_NEW, bytesData);
		MUDebug.Log (string.Format("Send CallBack MSG:{0}==={1}",TCPGameServerCmds.CMD_RETURN_LOGIN_NEW,LitJson.JsonMapper.ToJson(data)));
	}

	/// <summary>
	/// Only runs the error-code gate, which shows a hint on failure; on success nothing is cached
	/// or refreshed.
	/// </summary>
	public static void RespondNewLogin(AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
	{
		MsgReturnLoginRsp data = (MsgReturnLoginRsp)DataHelperEx.BytesToObject<MsgReturnLoginRsp>(e.bytesData, 0, e.bytesData.Length);
		MUDebug.Log (string.Format ("Rec CallBack MSG:{0}==={1}", (TCPGameServerCmds)e.CmdID, data != null ? LitJson.JsonMapper.ToJson (data) : null));
		//错误码处理
		if(ErrorCodeHandler(data.m_errorCode))
		{

		}
	}

	/// <summary>
	/// 3、请求新手邀请
	/// </summary>
	public static void RequestNewInvite(string openID)
	{
		// Runs the same installation check as SendInviteMsgToQQWX before contacting the server, so
		// a missing client stops the request itself.
		ePlatform plat = PlatSDKMgr.MsdkPlatform;
		if (plat == ePlatform.ePlatform_Weixin)
		{
			if(!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin ))
			{
				Super.HintMainText(Localization.Get("STR_WEIANZHUANGWEIXIN5671"));
				return;
			}
		}
		else
		{
			if(!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_QQ ))
			{
				Super.HintMainText(Localization.Get("STR_WEIANZHUANG311"));
				return;
			}
		}

		MsgReturnAwardInviteReq data = new MsgReturnAwardInviteReq ()
		{
			m_openId = openID
		};
		byte[] bytesData = DataHelperEx.ObjectToBytes<MsgReturnAwardInviteReq>(data);
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_RETURN_INVITE_NEW, bytesData);
		MUDebug.Log (string.Format("Send CallBack MSG:{0}==={1}",TCPGameServerCmds.CMD_RETURN_INVITE_NEW,LitJson.JsonMapper.ToJson(data)));
	}

	public static void RespondNewInvite(AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
	{
		MsgReturnAwardInviteRsp data = (MsgReturnAwardInviteRsp)DataHelperEx.BytesToObject<MsgReturnAwardInviteRsp>(e.bytesData, 0, e.bytesData.Length);
		MUDebug.Log (string.Format ("Rec CallBack MSG:{0}==={1}", (TCPGameServerCmds)e.CmdID, data != null ? LitJson.JsonMapper.ToJson (data) : null));
		//错误码处理
		if(ErrorCodeHandler(data.m_errorCode))
		{
			#region QQ SDK
			// The payload names the current player as inviter, so the friend's later login request
			// carries this player's openid, zone and role.
			InviteData inviteData = new InviteData
			{
				openid = AldaRix.GameEngine.Logic.Global.Data.UserID ,
				zoneid = AldaRix.GameEngine.Logic.Global.Data.roleData.ZoneID,
				roleid = AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID,
				playerType = (int)PlayerType.New,
			};

			// The message goes to data.m_openId taken from the reply. It is sent before the cache
			// is replaced and before the confirmation box appears.
			SendInviteMsgToQQWX (inviteData,ShareType.Session,data.m_openId,CallBackActivityDataManager.PlayerType.New);
			m_ActivityData = data.m_activityData;
			CallBackNewPlayerUILogic uiInstance = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CallBackNewPlayerUI) as CallBackNewPlayerUILogic;
			if(uiInstance != null && uiInstance.isOpen())
			{
				uiInstance.RefreshShowPlayerItems();
			}
			TMUITool.MessageBoxStyle1(Localization.Get("STR_CALLBACK_INVITE_NEWPLAYER"));
			#endregion
		}
	}

	/// <summary>
	/// 4、请求领取邀请奖励
	/// </summary>
	public static void RequestNewGetAward(string openid)
	{
		MsgReturnAwardInviteGetReq data = new MsgReturnAwardInviteGetReq()
		{
			m_openId = openid
		};
		byte[] bytesData = DataHelperEx.ObjectToBytes<MsgReturnAwardInviteGetReq>(data);
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_RETURN_AWARD_INVITE_GET_NEW, bytesData);
		MUDebug.Log (string.Format("Send CallBack MSG:{0}==={1}",TCPGameServerCmds.CMD_RETURN_AWARD_INVITE_GET_NEW,LitJson.JsonMapper.ToJson(data)));
	}

	/// <summary>
	/// On success replaces the cache and redraws the new-player friend items if that window is
	/// open.
	/// </summary>
	public static void RespondNewGetAward(AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
	{
		MsgReturnAwardInviteGetRsp data = (MsgReturnAwardInviteGetRsp)DataHelperEx.BytesToObject<MsgReturnAwardInviteGetRsp>(e.bytesData, 0, e.bytesData.Length);
		MUDebug.Log (string.Format ("Rec CallBack MSG:{0}==={1}", (TCPGameServerCmds)e.CmdID, data != null ? LitJson.JsonMapper.ToJson (data) : null));
		//错误码处理
		if(ErrorCodeHandler(data.m_errorCode))
		{
			m_ActivityData = data.m_activityData;
			CallBackNewPlayerUILogic uiInstance = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CallBackNewPlayerUI) as CallBackNewPlayerUILogic;
			if(uiInstance != null && uiInstance.isOpen())
			{
				uiInstance.RefreshShowPlayerItems();
			}
		}
	}

	/// <summary>
	/// 5、请求抽取邀请奖励
	/// </summary>
	public static void RequestNewDraw()
	{
		// Shows the network-waiting indicator until the draw reply arrives.
		Super.ShowNetWaiting(null);
		MsgReturnAwardDrawReq data = new MsgReturnAwardDrawReq();
		byte[] bytesData = DataHelperEx.ObjectToBytes<MsgReturnAwardDrawReq>(data);
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_RETURN_AWARD_DRAW_NEW, bytesData);
		MUDebug.Log (string.Format("Send CallBack MSG:{0}==={1}",TCPGameServerCmds.CMD_RETURN_AWARD_DRAW_NEW,LitJson.JsonMapper.ToJson(data)));
	}

	public static void RespondNewDraw(AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
	{
		// Hidden before the error check, so the indicator also goes away when the draw fails.
		Super.HideNetWaiting ();
		MsgReturnAwardDrawRsp data = (MsgReturnAwardDrawRsp)DataHelperEx.BytesToObject<MsgReturnAwardDrawRsp>(e.bytesData, 0, e.bytesData.Length);
		MUDebug.Log (string.Format ("Rec CallBack MSG:{0}==={1}", (TCPGameServerCmds)e.CmdID, data != null ? LitJson.JsonMapper.ToJson (data) : null));
		//错误码处理
		if(ErrorCodeHandler(data.m_errorCode))
		{
			m_ActivityData = data.m_activityData;
			CallBackNewPlayerUILogic uiInstance = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CallBackNewPlayerUI) as CallBackNewPlayerUILogic;
			if(uiInstance != null && uiInstance.isOpen())
			{
				//奖励的位置
				int pos = 0;
				// Finds the AwardPool index whose ID equals m_awardId, for example pool IDs 5, 8,
				// 12 with m_awardId 12 gives pos 2. If nothing matches, pos stays 0.
				for(int i=0;i<data.m_activityData.NewInviteData.AwardPool.Count;i++)
				{
					if(data.m_activityData.NewInviteData.AwardPool[i].ID == data.m_awardId)
					{
						pos = i;
						break;
					}
				}
				uiInstance.DrawResult(pos);
			}
		}
	}

	/// <summary>
	/// 2、老手登录请求
	/// </summary>
	public static void RequestOldLogin(string openid, int roleid, int zoneid)
	{
		// Same message type as RequestNewLogin, told apart only by CMD_RETURN_LOGIN_OLD.
		MsgReturnLoginReq data = new MsgReturnLoginReq ()
		{
			m_openId = openid,
			m_roleId = roleid,
			m_zoneId = zoneid
		};
		byte[] bytesData = DataHelperEx.ObjectToBytes<MsgReturnLoginReq>(data);
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_RETURN_LOGIN_OLD, bytesData);
		MUDebug.Log (string.Format("Send CallBack MSG:{0}==={1}",TCPGameServerCmds.CMD_RETURN_LOGIN_OLD,LitJson.JsonMapper.ToJson(data)));
	}

	public static void RespondOldLogin(AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
	{
		MsgReturnLoginRsp data = (MsgReturnLoginRsp)DataHelperEx.BytesToObject<MsgReturnLoginRsp>(e.bytesData, 0, e.bytesData.Length);
		MUDebug.Log (string.Format ("Rec CallBack MSG:{0}==={1}", (TCPGameServerCmds)e.CmdID, data != null ? LitJson.JsonMapper.ToJson (data) : null));
		//错误码处理
		if(ErrorCodeHandler(data.m_errorCode))
		{

		}
	}

	/// <summary>
	///6、 老手分享请求
	/// </summary>
	public static void RequestOldShare()
	{
		// The share request carries no fields. The post to the feed happens only after the server
		// accepts it, in RespondOldShare.
		ePlatform plat = PlatSDKMgr.MsdkPlatform;
		if (plat == ePlatform.ePlatform_Weixin)
		{
			if(!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin ))
			{
				Super.HintMainText(Localization.Get("STR_WEIANZHUANGWEIXIN5671"));
				return;
			}
		}
		else
		{
			if(!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_QQ ))
			{
				Super.HintMainText(Localization.Get("STR_WEIANZHUANG311"));
				return;
			}
		}

		MsgReturnShareReq data = new MsgReturnShareReq()
		{
		};
		byte[] bytesData = DataHelperEx.ObjectToBytes<MsgReturnShareReq>(data);
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_RETURN_SHARE, bytesData);
		MUDebug.Log (string.Format("Send CallBack MSG:{0}==={1}",TCPGameServerCmds.CMD_RETURN_SHARE,LitJson.JsonMapper.ToJson(data)));
	}

	public static void RespondOldShare(AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
	{
		MsgReturnShareRsp data = (MsgReturnShareRsp)DataHelperEx.BytesToObject<MsgReturnShareRsp>(e.bytesData, 0, e.bytesData.Length);
		MUDebug.Log (string.Format ("Rec CallBack MSG:{0}==={1}", (TCPGameServerCmds)e.CmdID, data != null ? LitJson.JsonMapper.ToJson (data) : null));
		//错误码处理
		if(ErrorCodeHandler(data.m_errorCode))
		{
			m_ActivityData = data.m_activityData;
			CallBackOldPlayerUILogic uiLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CallBackOldPlayerUI) as CallBackOldPlayerUILogic;
			if(uiLogic != null && uiLogic.isOpen())
			{
				uiLogic.RefreshSharePart();
			}
			// Shares with no invite payload and an empty friend openid, using the old-player
			// texts; ShareType.Zone posts to the Weixin timeline or QZone.
			SendInviteMsgToQQWX (null,ShareType.Zone,string.Empty,CallBackActivityDataManager.PlayerType.Old);
		}
	}

	/// <summary>
	/// 7、请求领取分享奖励
	/// </summary>
	public static void RequestOldGetShareAward()
	{
		MsgReturnShareAwardGetReq data = new MsgReturnShareAwardGetReq()
		{
		};
		byte[] bytesData = DataHelperEx.ObjectToBytes<MsgReturnShareAwardGetReq>(data);
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_RETURN_AWARD_SHARE_GET, bytesData);
		MUDebug.Log (string.Format("Send CallBack MSG:{0}==={1}",TCPGameServerCmds.CMD_RETURN_AWARD_SHARE_GET,LitJson.JsonMapper.ToJson(data)));
	}

	/// <summary>
	/// On success replaces the cache and redraws the share part of the old-player window if it is
	/// open.
	/// </summary>
	public static void RespondOldGetShareAward(AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
	{
		MsgReturnShareAwardGetRsp data = (MsgReturnShareAwardGetRsp)DataHelperEx.BytesToObject<MsgReturnShareAwardGetRsp>(e.bytesData, 0, e.bytesData.Length);
		MUDebug.Log (string.Format ("Rec CallBack MSG:{0}==={1}", (TCPGameServerCmds)e.CmdID, data != null ? LitJson.JsonMapper.ToJson (data) : null));
		//错误码处理
		if(ErrorCodeHandler(data.m_errorCode))
		{
			m_ActivityData = data.m_activityData;
			CallBackOldPlayerUILogic uiLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CallBackOldPlayerUI) as CallBackOldPlayerUILogic;
			if(uiLogic != null && uiLogic.isOpen())
			{
				uiLogic.RefreshSharePart();
			}
		}
	}

	/// <summary>
	/// 8、请求老手邀请
	/// </summary>
	public static void RequestOldInvite(string openid)
	{
		// Same flow as RequestNewInvite but under CMD_RETURN_INVITE_OLD; RespondOldInvite handles
		// the reply.
		ePlatform plat = PlatSDKMgr.MsdkPlatform;
		if (plat == ePlatform.ePlatform_Weixin)
		{
			if(!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin ))
			{
				Super.HintMainText(Localization.Get("STR_WEIANZHUANGWEIXIN5671"));
				return;
			}
		}
		else
		{
			if(!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_QQ ))
			{
				Super.HintMainText(Localization.Get("STR_WEIANZHUANG311"));
				return;
			}
		}
		
		MsgReturnAwardInviteReq data = new MsgReturnAwardInviteReq()
		{
			m_openId = openid
		};
		byte[] bytesData = DataHelperEx.ObjectToBytes<MsgReturnAwardInviteReq>(data);
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_RETURN_INVITE_OLD, bytesData);
		MUDebug.Log (string.Format("Send CallBack MSG:{0}==={1}",TCPGameServerCmds.CMD_RETURN_INVITE_OLD,LitJson.JsonMapper.ToJson(data)));
	}
	
	public static void RespondOldInvite(AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
	{
		MsgReturnAwardInviteRsp data = (MsgReturnAwardInviteRsp)DataHelperEx.BytesToObject<MsgReturnAwardInviteRsp>(e.bytesData, 0, e.bytesData.Length);
		MUDebug.Log (string.Format ("Rec CallBack MSG:{0}==={1}", (TCPGameServerCmds)e.CmdID, data != null ? LitJson.JsonMapper.ToJson (data) : null));
		//错误码处理
		if(ErrorCodeHandler(data.m_errorCode))
		{
			#region QQ SDK
			// playerType Old in the payload makes the friend's SendIniviteData call
			// RequestOldLogin.
			InviteData inviteData = new InviteData
			{
				openid = AldaRix.GameEngine.Logic.Global.Data.UserID ,
				zoneid = AldaRix.GameEngine.Logic.Global.Data.roleData.ZoneID,
				roleid = AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID,
				playerType = (int)PlayerType.Old,
			};
			SendInviteMsgToQQWX (inviteData,ShareType.Session,data.m_openId,CallBackActivityDataManager.PlayerType.Old);
			m_ActivityData = data.m_activityData;
			CallBackOldPlayerUILogic uiLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CallBackOldPlayerUI) as CallBackOldPlayerUILogic;
			if(uiLogic != null && uiLogic.isOpen())
			{
				uiLogic.RefreshShowPlayerItems ();
			}
			TMUITool.MessageBoxStyle1(Localization.Get("STR_CALLBACK_INVITE_OLDPLAYER"));
			#endregion
		}
	}
	
	/// <summary>
	/// 9、请求老手领取邀请奖励
	/// </summary>
	public static void RequestOldGetAward(string openid)
	{
		MsgReturnAwardInviteGetReq data = new MsgReturnAwardInviteGetReq()
		{
			m_openId = openid
		};
		byte[] bytesData = DataHelperEx.ObjectToBytes<MsgReturnAwardInviteGetReq>(data);
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_RETURN_AWARD_INVITE_GET_OLD, bytesData);
		MUDebug.Log (string.Format("Send CallBack MSG:{0}==={1}",TCPGameServerCmds.CMD_RETURN_AWARD_INVITE_GET_OLD,LitJson.JsonMapper.ToJson(data)));
	}
	
	/// <summary>
	/// On success replaces the cache and redraws the old-player friend items if that window is
	/// open.
	/// </summary>
	public static void RespondOldGetAward(AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
	{
		MsgReturnAwardInviteGetRsp data = (MsgReturnAwardInviteGetRsp)DataHelperEx.BytesToObject<MsgReturnAwardInviteGetRsp>(e.bytesData, 0, e.bytesData.Length);
		MUDebug.Log (string.Format ("Rec CallBack MSG:{0}==={1}", (TCPGameServerCmds)e.CmdID, data != null ? LitJson.JsonMapper.ToJson (data) : null));
		//错误码处理
		if(ErrorCodeHandler(data.m_errorCode))
		{
			m_ActivityData = data.m_activityData;
			CallBackOldPlayerUILogic uiLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CallBackOldPlayerUI) as CallBackOldPlayerUILogic;
			if(uiLogic != null && uiLogic.isOpen())
			{
				uiLogic.RefreshShowPlayerItems ();
			}
		}
	}
	
	/// <summary>
	/// 10、请求老手抽取邀请奖励
	/// </summary>
	public static void RequestOldDraw()
	{
		// Shows the waiting indicator, which RespondOldDraw hides before its error check.
		Super.ShowNetWaiting(null);
		MsgReturnAwardDrawReq data = new MsgReturnAwardDrawReq();
		byte[] bytesData = DataHelperEx.ObjectToBytes<MsgReturnAwardDrawReq>(data);
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_RETURN_AWARD_DRAW_OLD, bytesData);
		MUDebug.Log (string.Format("Send CallBack MSG:{0}==={1}",TCPGameServerCmds.CMD_RETURN_AWARD_DRAW_OLD,LitJson.JsonMapper.ToJson(data)));
	}
	
	public static void RespondOldDraw(AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
	{
		Super.HideNetWaiting ();
		MsgReturnAwardDrawRsp data = (MsgReturnAwardDrawRsp)DataHelperEx.BytesToObject<MsgReturnAwardDrawRsp>(e.bytesData, 0, e.bytesData.Length);
		MUDebug.Log (string.Format ("Rec CallBack MSG:{0}==={1}", (TCPGameServerCmds)e.CmdID, data != null ? LitJson.JsonMapper.ToJson (data) : null));
		//错误码处理
		if(ErrorCodeHandler(data.m_errorCode))
		{
			m_ActivityData = data.m_activityData;
			CallBackOldPlayerUILogic uiLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CallBackOldPlayerUI) as CallBackOldPlayerUILogic;
			if(uiLogic != null && uiLogic.isOpen())
			{
				//奖励的位置
				int pos = 0;
				// Same index lookup as RespondNewDraw, but over
				// OldInviteData.InviteData.AwardPool.
				for(int i=0;i<data.m_activityData.OldInviteData.InviteData.AwardPool.Count;i++)
				{
					if(data.m_activityData.OldInviteData.InviteData.AwardPool[i].ID == data.m_awardId)
					{
						pos = i;
						break;
					}
				}
				uiLogic.DrawResult(pos);
			}
		}
	}
	#endregion
}
