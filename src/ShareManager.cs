/*
 * Handles the QQ and WeChat platform-friend features: feature switches read from system
 * parameters, the SDK friend-relation callback, the friend role data cache, gifts, QQ group pushes
 * and the privilege report sent to the game server. Friend data flows from
 * OnPlatformFriendDataCallBack, which stores the relation and collects friends whose server data
 * is missing or stale. In game it then sends a TCP request; otherwise it runs the
 * GetFriendCallBack HTTP coroutine. Decoded server replies are merged into Global.Data, written to
 * a per-user XML cache and used to refresh whichever UI windows are open. The static fields are
 * shared by every method and live for the whole process. SaveLocalPlatFriendData expects
 * GetLocalPlatFriendData to have loaded or built the XML root first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Data;
using Msdk;
using LitJson;
using AldaRix.JavaPlugins;
using Mellalia.Xml;

/// <summary>
/// Has only static members, so its state lasts for the whole process; ResetData clears only part of
/// it.
/// </summary>
public class ShareManager
{
	/// <summary>
	/// Implemented by UI windows that show QQ group push state. RespondQQPushInfo calls
	/// RefreshQQPushInfo on the open window for the reply's push function, passing the count from
	/// the reply's second field and a time built from its third.
	/// </summary>
	public interface IQQGroupPushable
	{
		void RefreshQQPushInfo(int remindTimes, DateTime lastSendTime);
	}

	/// <summary>
	/// Selects one of the resource paths returned by GetPlatformIconURL; each member maps to its
	/// own path.
	/// </summary>
	public enum PlatIcon
	{
		QQ,
		QQ_Big,
		QQ_Vip,
		QQ_VipBig,
		QQ_Share,
		QQ_ShareZone,
		WX,
		WX_Big,
		WX_Share,
		WX_ShareZone,
	}

	/// <summary>
	/// Kind of share target last chosen. Only WXZone changes what OnShareResultCallBack does, and
	/// None is the starting value of shareImgType.
	/// </summary>
	public enum ShareBigImageType
	{
		QQFriend,
		WXFriend,
		QQZone,
		WXZone,
		None,
	}

    /// <summary>
    /// Set from the server reply in RespondPlatInfo, cleared by ResetData and read through
    /// Tencent_Privilege.
    /// </summary>
    private static bool _tencent_Privilege = false;

	/// <summary>
	/// Age in minutes at which a friend's cached server role data counts as stale in
	/// OnPlatformFriendDataCallBack. The test is &gt;=, so data fetched 119 minutes ago is reused
	/// and data fetched 120 minutes ago is requested again.
	/// </summary>
	public static int OUT_OF_DATE_MINUTES = 120;	//已经请求的过期时间

	/// <summary>
	/// Last relation result given by the SDK callback. It is stored even when the call failed or
	/// the result was null, and MyRelation exposes it.
	/// </summary>
	private static RelationRet mRelationRet = null;

	/// <summary>
	/// Friend list from the HTTP path. GetFriendDataInfo empties it before each request, and
	/// GetFriendCallBack replaces it whenever the response body parses to a non-null list.
	/// </summary>
	public static List<QWUnit> qwUnitList = new List<QWUnit>();

	/// <summary>
	/// One-shot hook. RespondFriendData runs it after friend data is merged and saved, then sets it
	/// back to null, so a caller must assign it again before each reply it wants to hear about.
	/// </summary>
	public static Action OnPlatServerDataCallBack = null;

	/// <summary>
	/// Read only by OnShareResultCallBack to decide whether a share result affects the share
	/// buttons.
	/// </summary>
	public static ShareBigImageType shareImgType = ShareBigImageType.None;

    /// <summary>
    /// Root element of the per-user friend cache document. It is null until InitLocalPlatXml loads
    /// or builds it, and ResetData sets it back to null so the next GetLocalPlatFriendData reads
    /// the file again.
    /// </summary>
    static XElement m_LocalFriendXml = null;

    public static readonly float SEND_QQGROUPMSG_INTERVAL = 120f;
    public static readonly float SEND_QQGROUPMSG_BEFORE = 600f;
	/// <summary>
	/// Per-function push limits, read by GetQQGRoupPushMaxTimes at index QQPushFunction value minus
	/// one: KingOfBattle (1) reads 3, LuoLanChengZhan (2) reads 4 and LostCity (3) reads 2.
	/// </summary>
	public static readonly int[] SEND_QQGROUPMSG_COUNT = new int[] { 3, 4, 2 };
    /// <summary>
    /// True only when the current download channel is marked open and the second value of the
    /// comma-separated PlatformOpenState parameter is 1. For example, "1,1" with an open channel
    /// gives true and "1,0" gives false.
    /// </summary>
    public static bool ShareOpen
    {
        get
        {
            bool isOpen = false;
            try
            {
                string channelId = TencentPluginMgr.GetDownloadChannel();
                bool isPlatOpen = DownloadChannelVO.IsPlatOpenByChannelID(channelId);
                int[] openStates = ConfigSystemParam.GetSystemParamIntArrayByName("PlatformOpenState", ',');
                isOpen = openStates[1] == 1 && isPlatOpen;
            }
            catch
            {
                MUDebug.LogError("SystemParams.xml平台开关配置错误PlatformOpenState");
                isOpen = false;
            }
            return isOpen;
        }
    }

    /// <summary>
    /// Requires the download channel to match one entry of the comma-separated
    /// TencentVideoChannelId list exactly, and the second value of TencentVideoOpenState to be 1.
    /// </summary>
    public static bool TecentVideoOpen
    {
        get
        {
            bool isOpen = false;
            try
            {
                int[] openStates = ConfigSystemParam.GetSystemParamIntArrayByName("TencentVideoOpenState", ',');
                string channelId = TencentPluginMgr.GetDownloadChannel();
                string[] confChannels = ConfigSystemParam.GetStringArray("TencentVideoChannelId", ',');
                bool checkChannel = false;
                // A null channel list or an empty channel id leaves checkChannel false, so the
                // feature reads as closed without any error being logged.
                if (confChannels != null && !string.IsNullOrEmpty(channelId))
                {
                    for (int i = 0; i < confChannels.Length; i++)
                    {
                        if (string.Equals(confChannels[i], channelId))
                        {
                            checkChannel = true;
                            break;
                        }
                    }
                }

                // Because && short-circuits, openStates[1] is only read when the channel matched,
                // so a short state array can only throw for a listed channel.
                isOpen = checkChannel && openStates[1] == 1;
            }
            catch
            {
                MUDebug.LogError("SystemParams.xml平台开关配置错误TencentVideoOpenState");

                isOpen = false;
            }
            return isOpen;
        }
    }

    /// <summary>
    /// Needs its own second flag set to 1 and ShareOpen to be true, so each read also runs all of
    /// ShareOpen's checks and any error log they produce.
    /// </summary>
    public static bool LuncherOpen
    {
        get
        {
            bool isOpen = false; 
            try
            {
                int[] openStates = ConfigSystemParam.GetSystemParamIntArrayByName("PlatformLuncherOpenState", ',');
                isOpen = openStates[1] == 1 && ShareOpen;
            }
            catch
            {
                MUDebug.LogError("SystemParams.xml平台开关配置错误PlatformLuncherOpenState");
                isOpen = false;
            }
            return isOpen;
        }
    }

    /// <summary>
    /// Follows the same pattern as LuncherOpen: the second value of PlatformGZoneOpenState must be
    /// 1 and ShareOpen must be true.
    /// </summary>
    public static bool GZoneOpen
    {
        get
        {
            bool isOpen = false;
            try
            {
                int[] openStates = ConfigSystemParam.GetSystemParamIntArrayByName("PlatformGZoneOpenState", ',');
                isOpen = openStates[1] == 1 && ShareOpen;
            }
            catch
            {
                MUDebug.LogError("SystemParams.xml平台开关配置错误PlatformLuncherOpenState");
                isOpen = false;
            }
            return isOpen;
        }
    }

	public static bool Tencent_Privilege
    {
        get
        {
            return _tencent_Privilege;
        }
    }

    /// <summary>
    /// Evaluated on every read through the Java plugin; the result is not cached.
    /// </summary>
    public static string ShareImgFilePath
    {
        get
        {
            return QMQJJava.GetSDcardpath();
        }
    }

    /// <summary>
    /// Clears only the cached XML root and the privilege flag. mRelationRet, qwUnitList, the hook
    /// and the records held in Global.Data keep their values.
    /// </summary>
    public static void ResetData()
	{
		LocalFriendXml = null;
        _tencent_Privilege = false;
	}

	/// <summary>
	/// Always reports Android, so the IOS branches that test its result in
	/// OnPlatformFriendDataCallBack and SendPlatInfoToServer are not reached.
	/// </summary>
	public static OSType GetOSType()
	{
		OSType osType = OSType.Android;
		return osType;
	}

	/// <summary>
	/// Maps the current MSDK login platform to QQ or WX; any other platform value gives Unknown.
	/// </summary>
	public static PlatformType GetPlatformType()
	{
		ePlatform plat = PlatSDKMgr.MsdkPlatform;
		
		PlatformType platType = PlatformType.Unknown;
		
		if(plat == ePlatform.ePlatform_QQ)
		{
			platType = PlatformType.QQ;
		}
		else if(plat == ePlatform.ePlatform_Weixin)
		{
			platType = PlatformType.WX;
		}
		
		return platType;	
	}

	/// <summary>
	/// Returns a relative path under NetImages for the icon kind. Any value outside the listed
	/// members falls through to an empty string.
	/// </summary>
	public static string GetPlatformIconURL(PlatIcon iconType)
	{
		switch(iconType)
		{
		case PlatIcon.QQ:
			return "NetImages/GameRes/MU2Images/QinPeng/Icon_QQ.png";
			
		case PlatIcon.QQ_Big:
			return "NetImages/GameRes/MU2Images/QinPeng/Icon_QQ2.png";
		case PlatIcon.QQ_Vip:
			return "NetImages/GameRes/MU2Images/QinPeng/Icon_QQVip.png";
			
		case PlatIcon.QQ_VipBig:
			return "NetImages/GameRes/MU2Images/QinPeng/Icon_QQHuiYuan2.png";
			
		case PlatIcon.QQ_Share:
			return "NetImages/GameRes/MU2Images/QinPeng/XuanYao_QQ1.png";
			
		case PlatIcon.QQ_ShareZone:
			return "NetImages/GameRes/MU2Images/QinPeng/XuanYao_QQ2.png";
			
		case PlatIcon.WX:
			return "NetImages/GameRes/MU2Images/QinPeng/Icon_WeiXin.png";
		case PlatIcon.WX_Big:
			return "NetImages/GameRes/MU2Images/QinPeng/Icon_WeiXin2.png";
			
		case PlatIcon.WX_Share:
			return "NetImages/GameRes/MU2Images/QinPeng/XuanYao_WeiXin1.png";
			
		case PlatIcon.WX_ShareZone:
			return "NetImages/GameRes/MU2Images/QinPeng/XuanYao_WeiXin2.png";
		}
		return string.Empty;
	}

	public static RelationRet MyRelation
	{
		get
		{
			return mRelationRet;
		}
	}

	/// <summary>
	/// 好友分享数据的请求，根据SDK回调返回的数据，
	/// 根据好友的数据是否在本地有缓存且未过期，来判断是否需要到服务器去请求玩家的数据；
	/// </summary>
    public static void OnPlatformFriendDataCallBack(bool isOk, RelationRet ret)
    {
		// Stored before any check, so MyRelation returns even a failed or null result.
		mRelationRet = ret;
		MUDebug.Log("-----------平台好友数据-------");
		// Success needs both the flag and a non-null result. Otherwise the else branch only
		// redraws an open friends window from cached data.
		if(isOk && ret != null)
		{
			// A result without a persons list is logged and dropped, and no window is refreshed.
			if(ret.persons == null)
			{
				MUDebug.LogError("平台好友数据为null");
				return;	
			}

			MUDebug.Log("平台：" + ret.platform.ToString());

			//请求数据
			//本地有数据且没有过期则不请求
			bool isRequire = true;

			// Type 0 carries the player's own profile, and the list must hold at least one entry.
			// Its first entry is given the logged-in user id as openId, stored, and no server
			// request follows. Any other type stores every friend and goes on to the staleness
			// check.
			if(ret.type == 0) //获取自己的平台数据
			{
				ret.persons[0].openId = Global.Data.UserID;
				Global.Data.SetPlatformFriendInfo(ret.persons[0]);
				isRequire = false ;
			}
			else //获取好友的平台数据
			{
				for(int i=0; i < ret.persons.Count; i++)
				{
					Global.Data.SetPlatformFriendInfo(ret.persons[i]);
				}
				isRequire = true ;
			}

			if(isRequire)
			{
			
				// Uses the same platform mapping as GetPlatformType.
				ePlatform plat = PlatSDKMgr.MsdkPlatform;
				PlatformType platType = PlatformType.Unknown;
				if(plat == ePlatform.ePlatform_QQ)
				{
					platType = PlatformType.QQ;
				}
				else if(plat == ePlatform.ePlatform_Weixin)
				{
					platType = PlatformType.WX;
				}
				
				OSType osType = GetOSType();
				
				// Collects the openIds whose server role data is either missing or at least
				// OUT_OF_DATE_MINUTES old. A friend cached 30 minutes ago is skipped, and a friend
				// never cached is added.
				List<string> requirIds = new List<string>();
				for(int i=0; i < ret.persons.Count; i++)
				{
					MUDebug.LogError(ret.persons[i].ToString());
				
					QWUnit data = Global.Data.GetServerRoleData(ret.persons[i].openId, platType, osType);
					if(data == null)
					{
						requirIds.Add(ret.persons[i].openId);
					}
					else
					{
						DateTime dateTime = Global.Data.GetServerRoleTick(ret.persons[i].openId, platType, osType);
						if((DateTime.Now - dateTime).TotalMinutes >= OUT_OF_DATE_MINUTES)
						{
							requirIds.Add(ret.persons[i].openId);
						}
					}
				}


				// Once the player is in the game, the ids go out as a TCP command on the game
				// connection. Before that, they are fetched over HTTP through GetFriendDataInfo.
				// In both cases the request is made even when requirIds is empty.
				if(Global.Data.PlayGame)
				{
					QWFriendRequire qwFriendRequire = new QWFriendRequire();
					qwFriendRequire.ids = requirIds;
					// Encodes the OS as "0" for IOS and "1" for Android, and below the platform as
					// "2" for QQ and "1" for WX. An Unknown platform sets no QWType here.
					if(osType == OSType.IOS)
					{
						qwFriendRequire.IosAndroid = "0";
					}
					else if(osType == OSType.Android)
					{
						qwFriendRequire.IosAndroid = "1";
					}
					
					
					if(platType == PlatformType.QQ)
					{
						qwFriendRequire.QWType = "2";
					}
					if(platType == PlatformType.WX)
					{
						qwFriendRequire.QWType = "1";
					}
					
					GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QW_REQUIRE_FRIENDS, DataHelperEx.ObjectToBytes<QWFriendRequire>(qwFriendRequire));

					// If the friends window is already open, real-time friend state is requested
					// as well, so that window can update each item.
					QinPengUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_QinPeng) as QinPengUILogic;
					if(logic != null && logic.isOpen())
					{
						ShareManager.RequestFriendDataInTime(Global.Data.RoleID, Global.Data.UserID);
					}

					MUDebug.Log("Global.Data != null && Global.Data.PlayGame");
				}
				else
				{
					MUDebug.Log("调用      GetFriendDataInfo(requirIds)");
					//非登陆之后，返回平台请求的好友，获得服务器的玩家数据
					GetFriendDataInfo(requirIds);
				}
			}


		}
        else
        {			
			MUDebug.LogError("平台好友数据返回失败，显示缓存");
			// On failure, the friends window is redrawn from what Global.Data already holds, and
			// no request is made.
			QinPengUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_QinPeng) as QinPengUILogic;
			if(logic != null && logic.isOpen())
			{
				logic.RefreshUI(true);	
			}
			return;
        }
		
    }
	
	/// <summary>
	/// Builds the query as param= followed by a comma before each id. For example, ids "a" and "b"
	/// give "param=,a,b", while a null or empty list gives "param=".
	/// </summary>
	public static void GetFriendDataInfo(List<string> requirIds)
	{
		//每次请求先清除原先数据
		qwUnitList.Clear();		

		string param = "param=";
		if(requirIds != null)
		{
			for(int i=0; i < requirIds.Count; i++)
			{
				param += "," + requirIds[i];
			} 
		}
		
		// Both branches start the same GetFriendCallBack coroutine on MainGame._current, which
		// must exist at this point; the else branch differs only by going through GetVersionInfo
		// and its logs.
		if(Global.ServerListURL != null)
		{
			MainGame._current.StartCoroutine(GetFriendCallBack(Global.ServerListURL + "getuserfriendlist.php?" + param));
			MUDebug.Log(" Global.VersionXml != null   " + Global.ServerListURL + "getuserfriendlist.php?" + param);
		}
		else
		{
			MUDebug.Log("走更新流程   ");
			GetVersionInfo(param);
		}
	
	}
	
	
	/// <summary>
	/// Expects param to already hold the full query text after '?', including the param= prefix
	/// built by GetFriendDataInfo.
	/// </summary>
	public static void GetVersionInfo(string param)
	{
		MUDebug.LogError("更新 version");
		MainGame._current.StartCoroutine(GetFriendCallBack(Global.ServerListURL + "getuserfriendlist.php?" + param));

		MUDebug.Log("更新完成   Global.ServerListURL ===   " + Global.ServerListURL + "   getuserfriendlist.php?" + param);	
	}

	
	/// <summary>
	/// Coroutine that waits for the WWW request. It stops on a transport error without touching any
	/// window. Otherwise it reads the body as a JSON array of QWUnit into qwUnitList, then
	/// refreshes the login and server-select windows if they are open.
	/// </summary>
	public static IEnumerator GetFriendCallBack(string url)
	{
		MUDebug.Log("请求地址  ==============   " + url);
		var www = new WWW(url);
		
		yield return www;
		
		if(!string.IsNullOrEmpty(www.error))
		{
			MUDebug.LogError(www.error);
			yield break;
		}		
		
		
		if (!string.IsNullOrEmpty(www.text))
		{
			MUDebug.Log( "www.text  ===  " + www.text );
			// Malformed JSON makes LitJson throw here, which ends the coroutine before any window
			// is refreshed.
			List<QWUnit> temp = JsonMapper.ToObject<List<QWUnit>>(www.text);
			if(temp != null)
			{
				qwUnitList = temp;
				
				for(int i=0; i < temp.Count; i++)
				{
					MUDebug.Log("数据返回 -------------------------- " + temp[i] );
				}
				
				
			}
			else
			{
				MUDebug.LogWarning("list  ===  null" );
			}
		}
		else
		{
			MUDebug.LogWarning("www.text  ===  null" );
		}
		
		
		MUDebug.Log("www.bytes   ==  " + www.bytes  );


			
			// Reached for both empty and parsed responses, so an open login window always gets the
			// current qwUnitList, even when it is empty.
			LoginLogic login = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) as LoginLogic;
			if(login != null && login.isOpen())
			{
				MUDebug.Log("login.RefreshUI(qwUnitList);");
				login.RefreshUI(qwUnitList);
			}


			SelectServerLogic selectsercer = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SelectServer) as SelectServerLogic;
			if(selectsercer != null && selectsercer.isOpen())
			{
				MUDebug.Log("selectsercer.ShowMyFriend();");
				selectsercer.ShowMyFriend();	
			}
	}

    //赠送礼物
    public static void RequestSendGift(QWGiveReward giveReward)
    {
        // Serializes the gift request with DataHelperEx and sends it as one TCP command. The
        // outcome is not awaited here.
        byte[] bytes = DataHelperEx.ObjectToBytes<QWGiveReward>(giveReward);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QW_SEND_GIFT, bytes);
    }

    //服务器返回平台好友数据
    public static void RespondFriendData(MUSocketConnectEventArgs e)
    {
        // Ignored outside the game. A null Global.Data passes this test and is turned away by the
        // check below, after the bytes are decoded.
        if (Global.Data != null && !Global.Data.PlayGame)
        {
            return;
        }

        QinPengUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_QinPeng) as QinPengUILogic;
        QWFriendData friendData = DataHelperEx.BytesToObject<QWFriendData>(e.bytesData, 0, e.bytesData.Length);

        if (Global.Data == null || Global.Data.roleData == null)
        {
            return;
        }

        // A missing payload or friend list is treated as empty, so the player's own entry is still
        // added and saved.
        if (friendData == null)
        {
            friendData = new QWFriendData();
        }
        if (friendData.friends == null)
        {
            friendData.friends = new List<QWUnit>();
        }

        MUDebug.Log("判断服务器是否返回了自己的信息,如果没有本地存一个");
        // Matches the entry by uid against the logged-in user id, using an ordinal comparison.
        // When the server left the player out, a unit is built from local role data, so the merged
        // data holds an entry for the player.
        QWUnit myUnit = friendData.friends.Find(u => string.Equals(u.uid, Global.Data.UserID));
        if (myUnit == null)
        {
            MUDebug.Log("-----------平台服务器没返回自己的数据，客户端构造一个-------");
            myUnit = new QWUnit();
            myUnit.uid = Global.Data.UserID;
            myUnit.rid = Global.Data.RoleID;
            myUnit.roleName = Global.Data.RoleName;
            myUnit.zoneID = Global.Data.roleData.ZoneID;
            myUnit.level = Global.Data.roleData.Level;
            myUnit.combatForce = Global.Data.roleData.CombatForce;

            OSType osType = OSType.Android;
            myUnit.IosAndroid = ((int)osType).ToString();

            // QWType uses the same codes as the friend request, "2" for QQ and "1" for WX; on
            // other platforms it stays unset.
            ePlatform plat = PlatSDKMgr.MsdkPlatform;
            if (plat == ePlatform.ePlatform_QQ)
            {
                myUnit.QWType = "2";
            }
            else if (plat == ePlatform.ePlatform_Weixin)
            {
                myUnit.QWType = "1";
            }

            friendData.friends.Add(myUnit);
            MUDebug.Log(myUnit.ToString());
        }

        // Each unit is merged into Global.Data with the flag true, whereas units read back from
        // the XML cache are merged with false.
        for (int i = 0; i < friendData.friends.Count; i++)
        {
            Global.Data.SetPlatServerData(friendData.friends[i], true);
            MUDebug.LogError(friendData.friends[i].ToString());
        }

        // Writes every platform's records back to the XML cache. This requires LocalFriendXml to
        // be loaded already, which GetLocalPlatFriendData does.
        SaveLocalPlatFriendData(GameAppRoot.m_MainGame, Global.Data.GetPlatServerRoleDataEnum());

        if (logic != null && logic.isOpen())
        {
            logic.RefreshUI(true);
        }

        // Runs the one-shot hook only after the data is merged, saved and shown, then clears it so
        // it fires once.
        if (OnPlatServerDataCallBack != null)
        {
            OnPlatServerDataCallBack();
            OnPlatServerDataCallBack = null;
        }
    }

    //请求好友实时数据
    public static void RequestFriendDataInTime(int roleID, string userID)
    {
        // The message carries only the requesting role id and user id.
        QWSendList sendList = new QWSendList();
        sendList.nRequestRoleID = roleID;
        sendList.nRequestUserID = userID;
        byte[] bytes = DataHelperEx.ObjectToBytes<QWSendList>(sendList);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QW_SEND_LIST, bytes);
    }

    //服务器返回好友实时数据
    public static void RespondFriendDataInTime(MUSocketConnectEventArgs e)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }

        // A null decode result is still stored in Global.Data and passed to the open window,
        // replacing any earlier list.
        QWSendList sendList = DataHelperEx.BytesToObject<QWSendList>(e.bytesData, 0, e.bytesData.Length);
        MUDebug.Log("-----------服务器返回平台好友实时数据-------");
        if (sendList != null)
        {
            MUDebug.Log(sendList.ToString());
        }

        Global.Data.QWSendListData = sendList;

        QinPengUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_QinPeng) as QinPengUILogic;
        if (logic != null && logic.isOpen())
        {
            logic.UpdateAllItemState(sendList);
        }
    }

    //赠送结果
    public static void RespondZengSongResult(MUSocketConnectEventArgs e)
    {
        // Expects exactly two text fields: a result code and, on success, the receiver's openId.
        if (!TMTools.AssertNetworkException(e.fields.Length == 2, e.fields.Length, (TCPGameServerCmds)e.CmdID))
        {
            return;
        }

        // 0 means success. The negative codes -1 to -7 each show their own hint, and any other
        // non-zero value shows nothing.
        int result = Global.SafeConvertToInt32(e.fields[0]);
        if (result == 0)
        {
            string openId = e.fields[1];

            PlatformType platType = PlatformType.Unknown;
            ePlatform plat = PlatSDKMgr.MsdkPlatform;
            if (plat == ePlatform.ePlatform_QQ)
            {
                platType = PlatformType.QQ;
            }
            else if (plat == ePlatform.ePlatform_Weixin)
            {
                platType = PlatformType.WX;
            }

            OSType osType = OSType.Android;

            // Looks up the receiver under the current platform and Android, then stamps the
            // corrected local time as the last gift time. The open friends window later receives
            // that time.
            QWUnit unit = Global.Data.GetServerRoleData(openId, platType, osType);
            if (unit != null)
            {
                unit.lastSendTime = Global.GetCorrectLocalTime();
            }

            // Starts from a default text and switches to a QQ or WeChat text according to the
            // login platform.
            string msg = Localization.Get("STR_ZENGSONGCHENGGONGSHIFOU2020");
            if (plat == ePlatform.ePlatform_QQ)
            {
                msg = Localization.Get("STR_ZENGSONGCHENGGONGSHIFOU2021");
            }
            else if (plat == ePlatform.ePlatform_Weixin)
            {
                msg = Localization.Get("STR_ZENGSONGCHENGGONGSHIFOU2022");
            }

            // Only the confirm callback is given. On confirm it sends the SDK heart notification
            // to the receiver's openId, with both texts formatted with the bound currency name.
            TMUITool.MessageBox(msg, (GameObject o) =>
            {
                WGPlatformUnity.MsdkSendHeartFriend(openId,
                    string.Format(Localization.Get("STR_HAOYOUSONGLA2023"), UIHelper.getBindYuanBaoName()),
                    string.Format(Localization.Get("STR_HAOYOUGEINIZENGSONG2024"), UIHelper.getBindYuanBaoName()));
            }, null, Localization.Get("STR_TONGZHI2025"), Localization.Get("STR_BUTONGZHI2026"), false, -1, null, null, false);

            QinPengUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_QinPeng) as QinPengUILogic;
            // The item state is updated only when the receiver was found in the cache, because its
            // new send time comes from that unit.
            if (logic != null && logic.isOpen() && unit != null)
            {
                logic.UpdateItemSendState(openId, unit.lastSendTime);
            }
        }
        else
        {
            switch (result)
            {
                case -1:
                    Super.HintMainText(Localization.Get("STR_JINRIZENGSONGLIWU2027"));
                    break;
                case -2:
                    Super.HintMainText(Localization.Get("STR_ZENGSONGDEZHANGHAOBU75"));
                    break;
                case -3:
                    Super.HintMainText(Localization.Get("STR_ZENGSONGDEJIAOSEBU2029"));
                    break;
                case -4:
                    Super.HintMainText(Localization.Get("STR_BUNENGFASONGGEIZI2030"));
                    break;
                case -5:
                    Super.HintMainText(Localization.Get("STR_CIWANJIABINGBUSHI2031"));
                    break;
                case -6:
                    Super.HintMainText(Localization.Get("STR_TONGYIGEZHANGHAOMEI2032"));
                    break;
                case -7:
                    Super.HintMainText(Localization.Get("STR_YIJINGZENGSONGGUOGAI2033"));
                    break;
            }
        }
    }
	
	//本地缓存好友数据
	private static string PlatFriend
	{
		get
		{
			// One cache file per user id under the persistent data folder, named platfriend/ plus
			// the user id plus .xml. The path follows Global.Data.UserID whenever that changes.
			return PathUtils.GetPersistentPath("platfriend/" + string.Format("{0}.xml" , Global.Data.UserID));
		}
	}

	private static XElement LocalFriendXml
	{
		get
		{
			return m_LocalFriendXml;
		}
		set
		{
			m_LocalFriendXml = value;
		}
	}

    /// <summary>
    /// When the XML is not loaded yet, loading runs as a coroutine on mono and fills Global.Data
    /// when it finishes, so the data is not there yet when this returns. Otherwise the records are
    /// loaded at once.
    /// </summary>
    public static void GetLocalPlatFriendData(MonoBehaviour mono, PlatformType pt)
    {
		if(LocalFriendXml == null)
		{
			mono.StartCoroutine(InitLocalPlatXml(pt));
			return;
		}

		InitLocalFriendData(pt);
    }

    /// <summary>
    /// Reads the QQ or WX node, then its Android child, because the OS is fixed here. Each Friend
    /// element becomes a QWUnit tagged with the platform and OS codes and is merged into
    /// Global.Data.
    /// </summary>
    private static void InitLocalFriendData(PlatformType pt)
    {
        OSType osType = OSType.Android;

        string key = string.Empty; //Key值为QQ和WX
        string qwType = string.Empty;
        if(pt == PlatformType.QQ)
        {
            // QWType here is the numeric value of PlatformType written as text.
            qwType = ((int)PlatformType.QQ).ToString();
            key = "QQ";
        }
        else if(pt == PlatformType.WX)
        {
            qwType = ((int)PlatformType.WX).ToString();
            key = "WX";
        }

        string system = string.Empty; //Key值IOS和Android
        string iosandroid = string.Empty;
        if(osType == OSType.IOS)
        {
            iosandroid = ((int)OSType.IOS).ToString();
            system = "IOS";
        }
        else if(osType == OSType.Android)
        {
            iosandroid = ((int)OSType.Android).ToString();
            system = "Android";
        }

        // A missing platform node or OS node means nothing is loaded and nothing is reported.
        var elem = LocalFriendXml.Element(key);
        if (elem == null)
        {
            return;
        }
        var osElem = elem.Element(system);
        if (osElem != null)
        {
            var xmls = osElem.Elements("Friend");
            if (xmls != null)
            {
                var e = xmls.GetEnumerator();
                while (e.MoveNext())
                {
                    QWUnit unit = new QWUnit();
                    unit.QWType = qwType;
                    unit.IosAndroid = iosandroid;
                    unit.Parse(e.Current);

                    Global.Data.SetPlatServerData(unit, false);
                }
            }
        }
    }

	/// <summary>
	/// For each QQ or WX entry, empties that platform's Android node and refills it with one
	/// element per record, parsed from the unit's ToString text. It then saves the whole document
	/// to PlatFriend; other platform keys are skipped.
	/// </summary>
	public static void SaveLocalPlatFriendData(MonoBehaviour mono, Dictionary<PlatformType, Dictionary<string, PlatServerRoleData>>.Enumerator data)
    {
        string platkey = "";
		OSType os = OSType.Android;
		platkey = "Android";
        
        while(data.MoveNext())
        {
            var item = data.Current;
            string ptKey = string.Empty; //Key值为QQ和WX
            if(item.Key == PlatformType.QQ)
            {
                ptKey = "QQ";
            }
            else if(item.Key == PlatformType.WX)
            {
                ptKey = "WX";
            }
            if(ptKey == string.Empty)
            {
                continue;
            }

            var elem = LocalFriendXml.Element(ptKey);
            var osElem = elem.Element(platkey);
            if(osElem != null)
            {
                //清除原有数据
                var children = osElem.Children;
                if(children != null && children.Count > 0)
                {
                    // Walks from the end, so the indexes still to visit stay valid if the child
                    // list shrinks as items are removed.
                    for(int i = children.Count -1; i >= 0; --i)
                    {
                        if(osElem!=null && children[i]!=null)
                            osElem.RemoveChild(children[i]);
                    }
                }

                if(item.Value != null && osElem != null)
                {
                    var idIter = item.Value.GetEnumerator();
                    while(idIter.MoveNext())
                    {
                        // Records that hold no data for Android are skipped.
                        QWUnit unit = idIter.Current.Value.GetData(os);
						if(unit == null)
                        {
							continue;
						}

                        //Parse
                        var xml = XElement.Parse(unit.ToString());
						if(xml != null)
                        {
							osElem.AppendChild(xml);
						}
                    }
                }
            }
        }

        // Saves the whole document, including the untouched IOS nodes and the Info header.
        LocalFriendXml.Save(PlatFriend);
    }


    /// <summary>
    /// Loads the cache file through WWW when it exists. A read error logs and ends the coroutine
    /// without loading any friends. If no usable root came out, it writes a fresh document with an
    /// Info header and QQ and WX nodes, each holding Android and IOS children, and uses it as the
    /// root. In both cases it then loads the records for pt.
    /// </summary>
    static IEnumerator InitLocalPlatXml(PlatformType pt)
	{
		if(File.Exists(PlatFriend))
		{
			WWW www = new WWW(PathUtils.GetWWWPath(PlatFriend));
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				MUDebug.LogError(www.error);
				MUDebug.LogError( PlatFriend + "提示");
				yield break;
			}
			
			string content = Global.GetUTF8StringFromBytes(www.bytes);
			// A file that is empty or holds broken XML makes Parse throw; it is then rebuilt
			// below before InitLocalFriendData runs.
			XElement xml = null;
			try
			{
				xml = XElement.Parse(content);
			}
			catch (Exception ex)
			{
				MUDebug.LogError(PlatFriend + " " + ex.Message);
			}
			if (xml != null)
			{
				LocalFriendXml = xml;
			}

			www.Dispose();
		}

		// Reached when the file did not exist or its content did not parse.
		if (LocalFriendXml == null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			XmlDeclaration dec = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", string.Empty);//utf-8, JSON字符串为UTF-8编码
			xmlDoc.AppendChild(dec);
			
			XElement xmlRoot = xmlDoc.CreateElement("Root");
			xmlDoc.AppendChild(xmlRoot);

			//头节点
			XElement xmlHead = xmlDoc.CreateElement("Info");
			// LastUpdateTime starts out empty.
			xmlHead.AppendAttribute("LastUpdateTime", string.Empty);
			xmlRoot.AppendChild(xmlHead);
			
			//QQ
			XElement xmlQQ = xmlDoc.CreateElement("QQ");
			xmlRoot.AppendChild(xmlQQ);
			
			XElement xmlAndroid1 = xmlDoc.CreateElement("Android");
			XElement xmlIOS1 = xmlDoc.CreateElement("IOS");
			xmlQQ.AppendChild(xmlAndroid1);
			xmlQQ.AppendChild(xmlIOS1);
			
			
			//微信
			XElement xmlWX = xmlDoc.CreateElement("WX");
			xmlRoot.AppendChild(xmlWX);
			
			XElement xmlAndroid2 = xmlDoc.CreateElement("Android");
			XElement xmlIOS2 = xmlDoc.CreateElement("IOS");
			xmlWX.AppendChild(xmlAndroid2);
			xmlWX.AppendChild(xmlIOS2);

			
			// The file is first written with zero bytes, then the document is saved over it. The
			// result of Save is only logged, and the in-memory root is used either way.
			byte[] bytes = new byte[]{};

			Global.SaveBytesToFile(PlatFriend, bytes);

			if(xmlDoc.Save(PlatFriend))
			{
				MUDebug.Log("OK Save to" + PlatFriend);
			}
			else
			{
				MUDebug.Log("Error Save to" + PlatFriend);
			}
			
			
			// The root element, rather than the document, becomes LocalFriendXml, which matches
			// the element that Parse returns in the load branch.
			LocalFriendXml = xmlRoot;
		}

		
		InitLocalFriendData(pt);
	}


	/// <summary>
	/// Acts only when the last share target was WXZone. Each of the two share windows that is open
	/// gets ShareBtnEnable with the inverse of shareok: false after a successful share, true after
	/// a failed one.
	/// </summary>
	public static void OnShareResultCallBack(bool shareok)
	{
		if( shareImgType == ShareBigImageType.WXZone)
		{
			SharePanelUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_SharePanel) as SharePanelUILogic;
			if(logic != null && logic.isOpen())
			{
				logic.ShareBtnEnable(!shareok);
			}

			PetHeChengSuccessUI shareLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_JingLin_HeCheng) as PetHeChengSuccessUI;
			if(shareLogic != null && shareLogic.isOpen())
			{
				shareLogic.ShareBtnEnable(!shareok);
			}
		}
	}


	#region qq群推送

	/// <summary>
	/// Starts at 1 so that value minus one indexes SEND_QQGROUPMSG_COUNT. Max marks the end of the
	/// list rather than a real function.
	/// </summary>
	public enum QQPushFunction
	{
		KingOfBattle = 1,		//50天下第一
		LuoLanChengZhan,		//19洛兰城战
		LostCity,		//33迷失之城
		Max
	}


	/// <summary>
	/// Result codes from a push request. Only Succeed (1) makes ErrorHintHandler return true.
	/// </summary>
	public enum QQGroupPush_Error
	{
		///推送失败
		Error_QQGroupPush_Fail = 0,

		///推送成功
		Error_QQGroupPush_Succeed = 1,

		///未加入战盟
		Error_QQGroupPush_NotJoinFaction = -1,

		///不是战盟执政官
		Error_QQGroupPush_BHNotLeader = -2,

		///推送次数不足
		Error_QQGroupPush_SendTimesNotEnough = -3,

		///不在推送时间
		Error_QQGroupPush_NotInSendPushTime = -4,

        //CD
        Error_QQGroupPush_CDWaiting = -5,

        //没绑定QQ群
        Error_QQGroupPush_NotBingQQGroup = -6,

        //没有报名
        Error_QQGroupPush_NotSignUp = -7,

        //轮空
        Error_QQGroupPush_LunKong = -8
	}

    /// <summary>
    /// Max or above gives 0. Values 1 to 3 read index 0 to 2, so LostCity (3) reads
    /// SEND_QQGROUPMSG_COUNT[2], which is 2.
    /// </summary>
    public static int GetQQGRoupPushMaxTimes(QQPushFunction funcType)
    {
        if((int)funcType >= (int)QQPushFunction.Max)
        {
            return 0;
        }
        return SEND_QQGROUPMSG_COUNT[(int)(funcType - 1)];
    }

    /// <summary>
    /// Needs sharing switched on, a QQ login, and feature 6008 not being forbidden according to
    /// Global.IsForbidFun.
    /// </summary>
    public static bool IsQQGroupPushOpen
    {
        get
        {
			return ShareOpen && PlatSDKMgr.MsdkPlatform == ePlatform.ePlatform_QQ && !Global.IsForbidFun(6008, false);
        }
    }

    public static void NotifyQQPush(MUSocketConnectEventArgs e)
    {
    }

    //请求最新QQ群推送信息
    public static void RequestQQPushInfo(QQPushFunction pushFunctionType)
    {
        // Sends only the function's numeric value, built into text by
        // TMTools.GetStringWithSplitStr with ":" as separator.
        string value = TMTools.GetStringWithSplitStr(":", (int)pushFunctionType);
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_SEND_QQPUSH_INFO, value);
    }

    //请求QQ群推送
    public static void RequestSendQQPush(QQPushFunction pushFunctionType)
    {
        string value = TMTools.GetStringWithSplitStr(":", (int)pushFunctionType);
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_SEND_QQPUSH, value);
    }

    //相应最新QQ群推送信息
    public static void RespondQQPushInfo(MUSocketConnectEventArgs e)
    {
        // Needs at least four fields: field 1 is the send count, field 2 a time in seconds and
        // field 3 the push function. Field 0 is not read here.
        if (!TMTools.AssertNetworkException(e.fields.Length >= 4, e.fields.Length, (TCPGameServerCmds)e.CmdID))
        {
            return;
        }

        int lastSendTimes = Global.SafeConvertToInt32(e.fields[1]);
        int lastSendTimeSeconds = Global.SafeConvertToInt32(e.fields[2]);
        // Converts seconds to DateTime ticks of 100 ns by multiplying by 10,000,000, so the time
        // counts from DateTime.MinValue. For example, 60 seconds gives 600,000,000 ticks, one
        // minute after MinValue. The long casts keep the product from overflowing int.
        long lastSendTimeTicks = (long)lastSendTimeSeconds * (long)1000 * (long)10000;

        System.DateTime lastSendTime = new System.DateTime(lastSendTimeTicks);
        QQPushFunction pushFunctionType = (QQPushFunction)Global.SafeConvertToInt32(e.fields[3]);

        // Only the three real functions map to a window; Max or an unknown value leaves NONE, and
        // nothing is refreshed.
        E_UIWindows_Type uiType = E_UIWindows_Type.NONE;
        switch (pushFunctionType)
        {
            case QQPushFunction.KingOfBattle:
                {
                    uiType = E_UIWindows_Type.E_UIWindows_ActivityFightTeamFightUI;
                    break;
                }
            case QQPushFunction.LuoLanChengZhan:
                {
                    uiType = E_UIWindows_Type.E_UIWindow_CastleWarUI;
                    break;
                }
            case QQPushFunction.LostCity:
                {
                    uiType = E_UIWindows_Type.E_UIWindow_LostCity;
                    break;
                }
            case QQPushFunction.Max:
                {
                    break;
                }
        }
        if (uiType != E_UIWindows_Type.NONE)
        {
            var logic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(uiType);
            // The window must be open and implement IQQGroupPushable.
            if (logic != null && logic.isOpen() && logic is IQQGroupPushable)
            {
                IQQGroupPushable logic2Push = logic as IQQGroupPushable;
                logic2Push.RefreshQQPushInfo(lastSendTimes, lastSendTime);
            }
        }
    }

    //相应QQ群推送
    public static void RespondSendQQPush(MUSocketConnectEventArgs e)
    {
        // Shows the hint for the result code. On success it asks for fresh push info and picks the
        // talk text for the function. On a QQ login with group data present, it then sends that
        // text to the bound QQ group through the plugin.
        SendQQGroupPushResult result = DataHelperEx.BytesToObject<Server.Data.SendQQGroupPushResult>(e.bytesData, 0, e.bytesData.Length);
		QQGroupPush_Error ret =  (QQGroupPush_Error)result.resCode;

        if (ErrorHintHandler(ret))
        {
            //请求最新信息
            QQPushFunction pushFunctionType = (QQPushFunction)result.type;
            RequestQQPushInfo(pushFunctionType); //请求最新信息

            //话术
            string talkText = string.Empty;      //话术

            switch (pushFunctionType)
            {
                case QQPushFunction.KingOfBattle:
                    {
						talkText = Localization.Get("STR_MENGZHANJIJIANGKAISHI111");
                        break;
                    }
                case QQPushFunction.LuoLanChengZhan:
                    {
						talkText = Localization.Get("STR_LUOLANCHENGZHANJIJIANG112");
                        break;
                    }
                case QQPushFunction.LostCity:
                    {
						talkText = Localization.Get("STR_MISHIZHICHENGJIJIANG113");
                        break;
                    }
                case QQPushFunction.Max:
                    {
                        break;
                    }
            }

            //发送qq群消息
            if(MUDebug.IsOpenDebug)
                MUDebug.LogError(string.Format("返回群消息QQGroupPushInfo:{0}", result.PlatFormGroup));
            if (!string.IsNullOrEmpty( result.PlatFormGroup) && PlatSDKMgr.MsdkPlatform == ePlatform.ePlatform_QQ)
            {
				// PlatFormGroup holds JSON for an MSDK GroupRet, and its group openid is the
				// target of the message.
				Msdk.GroupRet groupRet = JsonMapper.ToObject<Msdk.GroupRet>(result.PlatFormGroup);
                if (MUDebug.IsOpenDebug)
                    MUDebug.LogError(string.Format("GroupRet:{0}", groupRet !=null ? groupRet.ToString() : "null"));
				if (groupRet != null)
                {
					string groupOpenId = groupRet.mQQGroupInfo.groupOpenid;
					string title = Localization.Get("STR_MENGZHUFAQILIAOJI114");
					// Runs when the HTTP send returns. No response, a transport error or an empty
					// body is only logged; otherwise the JSON ret field picks the failure or
					// success hint.
					HttpRequestManager.HttpCallback callback = (www) =>
					{
						if (www == null)
						{
							MUDebug.LogError("群消息 www 为null");
							return;
						}
						
						if (!string.IsNullOrEmpty(www.error))
						{
							MUDebug.LogError("群消息www error ：" + www.error);
							return;
						}


						if (string.IsNullOrEmpty(www.text))
						{
							MUDebug.LogError( "群消息www text 为null" );
							return;
						}

						MUDebug.Log( "群消息www text 为" + www.text );

						Hashtable ht = MUJson.jsonDecode(www.text) as Hashtable;
						// The cast needs ret to be boxed as an int in the decoded table.
						int code = (int)ht["ret"];

						if (code != 0) //返回0说明发送群消息成功，反之就是失败
						{
							Super.HintMainText(Localization.Get("STR_FASONGJIJIELINGDAO116"));
                            MUDebug.LogWarning("群消息 发送失败：" + ht["msg"]);
							return;
						}

                        Super.HintMainText(Localization.Get("STR_CHENGGONGFASONGJIJIE115"));
                        MUDebug.LogWarning("群消息 发送成功");
					};

					TencentPluginMgr.QQSendMsgToGroup(groupOpenId, title, talkText, callback);
                }
            }
        }
    }

    /// <summary>
    /// Shows one localized hint for each known code and returns true only for Succeed. An unknown
    /// code shows nothing and returns false.
    /// </summary>
    static bool ErrorHintHandler(QQGroupPush_Error ret)
    {
        bool hint2Reset = false;
        switch (ret)
        {
            case QQGroupPush_Error.Error_QQGroupPush_Fail:
                {
					Super.HintMainText(Localization.Get("STR_FASONGJIJIEXINXI117"));
                    break;
                }
            case QQGroupPush_Error.Error_QQGroupPush_Succeed:
                {
                    hint2Reset = true; //成功则要请求数据
					Super.HintMainText(Localization.Get("STR_YICHENGGONGXIANGQUNHE118"));
                    break;
                }
            case QQGroupPush_Error.Error_QQGroupPush_NotJoinFaction:
                {
					Super.HintMainText(Localization.Get("STR_SHANGWEIJIARUZHANMENG6980"));
                    break;
                }
            case QQGroupPush_Error.Error_QQGroupPush_BHNotLeader:
                {
					Super.HintMainText(Localization.Get("STR_NINBUSHIZHANMENGZHI119"));
                    break;
                }
            case QQGroupPush_Error.Error_QQGroupPush_SendTimesNotEnough:
                {
					Super.HintMainText(Localization.Get("STR_CISHUBUZUFASONG120"));
                    break;
                }
            case QQGroupPush_Error.Error_QQGroupPush_NotInSendPushTime:
                {
					Super.HintMainText(Localization.Get("STR_HUODONGKAIQIQIANSHI121"));
                    break;
                }
            case QQGroupPush_Error.Error_QQGroupPush_CDWaiting:
                {
					Super.HintMainText(Localization.Get("STR_JIJIELINGLENGQUEZHONG122"));
                    break;
                }
            case QQGroupPush_Error.Error_QQGroupPush_NotBingQQGroup:
                {
                    // Which of the two hints is shown depends on whether the role's BHZhiWu is 1
                    // or 2.
                    if (Global.Data.roleData.BHZhiWu == 1 || Global.Data.roleData.BHZhiWu == 2)
                    {
						Super.HintMainText(Localization.Get("STR_QINGBANGDINGQUNHOUZAI123"));
                    }
                    else
                    {
						Super.HintMainText(Localization.Get("STR_DANGQIANZHANMENGWEIBANG124"));
                    }
                    break;
                }
            case QQGroupPush_Error.Error_QQGroupPush_NotSignUp:
                {
					Super.HintMainText(Localization.Get("STR_SUOZAIZHANMENGWEIBAO125"));
                    break;
                }
            case QQGroupPush_Error.Error_QQGroupPush_LunKong:
                {
					Super.HintMainText(Localization.Get("STR_ZHANMENGZAIZHANMENGZHAN126"));
                    break;
                }
        }
        return hint2Reset;
    }
    #endregion

    #region 月卡、季卡
    
    /// <summary>
    /// Runs only for QQ and WeChat logins. It packs the OS, launch source, QQ VIP level, ids,
    /// picture URL and video VIP status into one TencentPrivilegeData message, then copies the
    /// openid and picture onto the local role data and refreshes the windows that show them.
    /// </summary>
    public static void SendPlatInfoToServer()
    {
        //只对手Q微信平台有月卡季卡
        ePlatform curP = PlatSDKMgr.MsdkPlatform;
        if(curP  != ePlatform.ePlatform_QQ && curP != ePlatform.ePlatform_Weixin)
        {
            return;
        }

        OSType osType = GetOSType();

        // Encodes 1 for Android and 0 for IOS, and keeps -1 for any other OS.
        int nOsType = -1;
        //-1 表示平台不是IOS，也不是Android
        switch(osType)
        {
            case OSType.Android:
                {
                    nOsType = 1;
                    break;
                }
            case OSType.IOS:
                {
                    nOsType = 0;
                    break;
                }
        }

        // Stays 0 unless the game was launched from the game center; in that case it is 2 for QQ
        // and 1 for WeChat.
        int nQwType = 0;
        ePlatform plat = PlatSDKMgr.MsdkPlatform;
        if (Msdk.WGPlatformUnity.LaunchfromGamecenter)
        {
            if (plat == ePlatform.ePlatform_QQ)
            {
                nQwType = 2;
            }
            else if (plat == ePlatform.ePlatform_Weixin)
            {
                nQwType = 1;
            }
        }

        // Super is checked first, so a user with both flags gets 2; Normal gives 1 and neither
        // gives 0. WeChat logins always send 0.
        int nQQVIPType = 0;
        if(plat == ePlatform.ePlatform_QQ)
        {
            QQVIP v = TencentPluginMgr._QQvip;
            if(v.Super)
            {
                nQQVIPType = 2;            
            }
            else if(v.Normal)
            {
                nQQVIPType = 1;
            }
            else
            {
                nQQVIPType = 0;
            }
        }

        Server.Data.TencentPrivilegeData data = new Server.Data.TencentPrivilegeData();
        data.nIOSAndroid = nOsType;
        data.nQWType = nQwType;
        data.nQQVip = nQQVIPType;
        data.nRoleID = Global.Data.RoleID;
        data.strUserID = Global.Data.UserID;
		// Without platform profile data, strPicURL is left unset and the role's head icon URL is
		// not changed below.
		if (Global.Data.RolePlatformData != null)
		{
			data.strPicURL = Global.Data.RolePlatformData.pictureLarge;
		}
        data.TencentVedioVip = TencentVideoInfo.Instance.status;
        byte[] bytes = DataHelperEx.ObjectToBytes<Server.Data.TencentPrivilegeData>(data);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_TENCENT_PRIVILEGE_BYPROTO, bytes);
        MUDebug.Log(string.Format("发送给服务器 玩家平台数据:userID={0};roleID={1};osFlag={2};qqWxFlag={3};vipFlag={4};picture={5};TencentVedioVip={6}",
                new object[] {data.strUserID, data.nRoleID, data.nIOSAndroid, data.nQWType, data.nQQVip , data.strPicURL,data.TencentVedioVip }));

        //更新
        Global.Data.roleData.openid = Global.Data.UserID;
		if (Global.Data.RolePlatformData != null)
		{
			Global.Data.roleData.headIconURL = Global.Data.RolePlatformData.pictureLarge;
		}

        //为了让头像不需要重开游戏要能显示出来需要更新
        // MainUILogic
        MainUILogic mainLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic;
        // The main UI is refreshed only when its panel exists and is active in the hierarchy, not
        // just when it is marked open.
        if (mainLogic != null && mainLogic.isOpen() && mainLogic.aTmUIPanel && mainLogic.aTmUIPanel.gameObject.activeInHierarchy)
        {
            mainLogic.SetRolePhotoUrl(true);
        }
        // 设置界面
        SystemSettingUILogic settingLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SystemSettingUI) as SystemSettingUILogic;
        if (settingLogic != null && settingLogic.isOpen())
        {
            settingLogic.SetUserPicInfo();
        }
    }

    /// <summary>
    /// A first field equal to "1" turns the privilege flag on, and any other text turns it off. The
    /// main UI then updates its launch-from-center state if it is open.
    /// </summary>
    public static void RespondPlatInfo(MUSocketConnectEventArgs e)
    {
        if(!TMTools.AssertNetworkException(e.fields.Length >= 1, e.fields.Length, (TCPGameServerCmds)e.CmdID))
            return;

        _tencent_Privilege = (e.fields[0] == "1");
        MUDebug.Log("接收服务器 玩家平台数据 _tencent_Privilege={0}", _tencent_Privilege);
        MainUILogic mainLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic;
        if(mainLogic != null && mainLogic.isOpen())
        {
            mainLogic.UpdateLunchFromCenterState();
        }
    }

    #endregion

}
