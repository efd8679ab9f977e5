/*
 * Static helpers for the social panel: they send friend-list, recommendation and request-list
 * commands to the server, read and count the cached Global.Data.FriendDataList by relation type,
 * and push changes into whichever friend, blacklist or enemy windows are open.
 * RespondFriendItemDataChange handles a server push: it patches the cached entry and then calls
 * RefreshFriendsUI, so the cache is updated before any open window redraws. The lookup helpers map
 * relation types to localized labels and fixed capacity limits.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Data;

public enum FriendsSearchResultDataSource
{
    /// <summary>
    /// Underlying values are 0, 1, 3 and 4; no member uses 2.
    /// </summary>
    OneKeyFriends,
    SearchFriends,
    SearchEnemy = 3,
    SearchShield ,
}

public class FriendsManager
{

    /// <summary>
    /// 拉出好友列表
    /// </summary>
    /// <param name="serchType"></param>
    public static void GetNewData(SerchType serchType = SerchType.Serch_NULL)
    {
        // The help-guide notification below is sent whether or not the request succeeds.
        GameInstance.Game.SpriteGetFriends(serchType);

        SystemHelpMgr.OnAction(UIObjIDs.FriendsPart, HelpStateEvents.Actived, 1);
    }

    public static void RespondFriendItemDataChange(MUSocketConnectEventArgs e)
    {
        // The whole payload is deserialized as a single modification record.
        FriendDataModify   fdm= DataHelperEx.BytesToObject<FriendDataModify>(e.bytesData, 0, e.bytesData.Length);
        if (Global.Data.FriendDataList != null && Global.Data.FriendDataList.Count > 0)
        {
            FriendData fd=null;
            // The first entry whose OtherRoleID matches is taken, whatever its FriendType, so a
            // role listed under two relation types only has its first entry updated.
            for (int i = 0, j = Global.Data.FriendDataList.Count; i < j; i++)
            {
                if (fdm.roleID == Global.Data.FriendDataList[i].OtherRoleID)
                {
                    fd = Global.Data.FriendDataList[i];
                    break;
                }
            }
            // An unknown role ID, or an empty list, leaves the cache untouched and skips the UI
            // refresh.
            if (fd != null)
            {
                fd.FriendDegree = fdm.FriendDegree;
                RefreshFriendsUI();
            }
       }
      
    }

    public static void GetFriendsRequestData()
    {
        // The current session's role ID is the only field passed to the splitter, so the request
        // carries just that ID.
        string s = TMTools.GetStringWithSplitStr(":", new object[] { GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString() });
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_FRIEND_APPLICATION_LIST, s);
    }

    public static void RequestNextRecommonFriend(int roleid)
    {
        string s = TMTools.GetStringWithSplitStr(":", new object[] { roleid });
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_CHANGE_FRIEND, s);
    }

    public static void GetRecommendData()
    {
        
        GameInstance.Game.SpriteOneKeyFindFriendCmd();

        SystemHelpMgr.OnAction(UIObjIDs.FriendRecommendPart, HelpStateEvents.Actived, 1);
    }

    /// <summary>
    /// 获取朋友，仇敌，黑名单
    /// </summary>
    /// <param name="friendType"></param>
    /// <returns></returns>
	public static List<FriendData> GetFriendDatasByType(int friendType)
    {
        // Returns null when no data has loaded but an empty list when nothing matches, so callers
        // must handle both.
        if (Global.Data == null || Global.Data.FriendDataList == null)
        {
            return null;
        }
        return Global.Data.FriendDataList.FindAll(x => x.FriendType == friendType);
    }

    /// <summary>
    /// 得到好友/仇敌/黑名单的数量
    /// </summary>
    /// <param name="friendType"></param>
    /// <returns></returns>
    public static int GetFriendsCountByType(int friendType)
    {
        // Missing data counts as zero rather than failing.
        if (Global.Data == null || Global.Data.FriendDataList == null)
        {
            return 0;
        }
        int count = 0;
        for (int i = 0; i < Global.Data.FriendDataList.Count; i++)
        {
            // FriendType is stored as an int, so callers pass the enum cast to int.
            if (Global.Data.FriendDataList[i].FriendType == friendType)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public static void RefreshFriendsUI()
    {
        FriendsUI_FriendsLogic friendsLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FriendUIFriends) as FriendsUI_FriendsLogic;
        if (friendsLogic != null && friendsLogic.isOpen())
        {
            // Only the friends window gets RefreshData(true); the blacklist and enemy windows use
            // the parameterless overload.
            friendsLogic.RefreshData(true);
        }

        FriendsUI_ShieldLogic shieldLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FriendUIShield) as FriendsUI_ShieldLogic;
        if (shieldLogic != null && shieldLogic.isOpen())
        {
            shieldLogic.RefreshData();
        }

        FriendsUI_EnemyLogic enemyLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FriendUIEnemy) as FriendsUI_EnemyLogic;
        if (enemyLogic != null && enemyLogic.isOpen())
        {
            enemyLogic.RefreshData();
        }
    }

    /// <summary>
    /// 添加一项
    /// </summary>
    /// <param name="friendData"></param>
    public static void AddFriendsItem(FriendData friendData)
    {
        // The same item is offered to every open window, so each window's AddItem decides whether
        // the item belongs there; closed or missing windows are skipped.
        FriendsUI_FriendsLogic friendsLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FriendUIFriends) as FriendsUI_FriendsLogic;
        if (friendsLogic != null && friendsLogic.isOpen())
        {
            friendsLogic.AddItem(friendData);
        }

        FriendsUI_ShieldLogic shieldLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FriendUIShield) as FriendsUI_ShieldLogic;
        if (shieldLogic != null && shieldLogic.isOpen())
        {
            shieldLogic.AddItem(friendData);
        }

        FriendsUI_EnemyLogic enemyLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FriendUIEnemy) as FriendsUI_EnemyLogic;
        if (enemyLogic != null && enemyLogic.isOpen())
        {
            enemyLogic.AddItem(friendData);
        }
    }

    public static string GetNameStrByFriendType(FriendsSearchResultDataSource type)
    {
        // OneKeyFriends and SearchFriends share the friend label; value 2 or any other unnamed
        // value falls through to an empty string.
        switch (type)
        {
            case FriendsSearchResultDataSource.OneKeyFriends:
            case FriendsSearchResultDataSource.SearchFriends:
                return Localization.Get("STR_HAOYOU978");
            case FriendsSearchResultDataSource.SearchEnemy:
                return Localization.Get("STR_SUDI51");
            case FriendsSearchResultDataSource.SearchShield:
                return Localization.Get("STR_PINGBI1712");
        }
        return string.Empty;
    }

    public static string GetNameByFriendType(FriendType type)
    {
        switch (type)
        {
            case FriendType.FRT_FRIEND:
                return Localization.Get("STR_HAOYOU978");
            case FriendType.FRT_ENEMY:
                return Localization.Get("STR_SUDI51");
            case FriendType.FRT_BLACKLIST:
                return Localization.Get("STR_PINGBI1712");
        }
        return string.Empty;
    }

    /// <summary>
    /// 每个数据源最多数量
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static int GetMaxCountByFriendType(FriendType type)
    {
        // A FriendType other than the three listed keeps the initial 0, which reads as no capacity
        // at all.
        int count = 0;
        switch (type)
        {
            case FriendType.FRT_FRIEND:
                count = 150;//最多150个好友
                break;
            case FriendType.FRT_BLACKLIST:
                count = 50;//最多50个黑名单
                break;
            case FriendType.FRT_ENEMY:
                count = 50;//最多50个仇敌
                break;
        }
        return count;
    }

    public static void CloseAllFriendsUI()
    {
        // The request list, friends, enemy, blacklist, search and search result windows are each
        // passed the same argument set, so they are all handled identically.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FriendUIRequestList, false, false, true, true, null);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FriendUIFriends, false, false, true, true, null);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FriendUIEnemy, false, false, true, true, null);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FriendUIShield, false, false, true, true, null);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FriendUISearch, false, false, true, true, null);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FriendUISearchResult, false, false, true, true, null);
    }

    public static bool isFriend(int roleID)
    {
        List<FriendData> list = Global.Data.FriendDataList;
        if (list != null)
        {
            for (int i=0;i<list.Count;i++)
            {
                // Only entries of type FRT_FRIEND count, so a role that appears only on the enemy
                // list or blacklist returns false.
                if (list[i].OtherRoleID == roleID&&list[i].FriendType==(int)FriendType.FRT_FRIEND)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static bool CheckFriendPointActive()
    {
        // True whenever at least one friend application is pending; a null or empty list gives
        // false.
        if (Global.Data.FriendApplyList != null && Global.Data.FriendApplyList.Count > 0) return true;
        return false;
    }
}
