/*
 * Keeps the client's view of the player's team and drives the team windows. Request methods build
 * "roleID:arg:..." strings with TMTools and send them through GameUIFrameLogic.SendMessage.
 * Respond handlers read text fields or byte payloads from the server, write them into
 * Global.Data.CurrentCopyTeamData or into the static caches here, and then refresh whichever team,
 * task and activity windows are open. Private fields such as _MatchState and _curTeamTarget hold
 * values only while no team snapshot exists, and ClearAllData resets them. Other helpers build
 * filtered team-target groups from TeamTargetListVO config and check item costs before an activity
 * is entered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.Common;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Utilities;
using Server.Tools;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix.Drawing;

/// <summary>
/// Every member of TeamUIManager itself is static, so its state lives for the whole session. Only
/// the nested TeamTargetItemGroupData holds per-instance state.
/// </summary>
public class TeamUIManager
{
    #region TeamApplyListItem

    /// <summary>
    /// 副本等级名称列表
    /// </summary>
    private static readonly string[] FUBEN_LEVEL_NAMES = {
                                                             Localization.Get("STR_JIANDAN6827"), Localization.Get("STR_MAP_DESC_NORMAL"), Localization.Get("STR_KUNNAN2182"),
                                                             Localization.Get("STR_SHENYUAN6828"), Localization.Get("STR_DIYU6829"), Localization.Get("STR_MORI6830"),
                                                             Localization.Get("STR_MENGYAN456"), Localization.Get("STR_HUIMIE457"), Localization.Get("STR_HUNDUN510"),
                                                             Localization.Get("STR_HAOJIE511"), Localization.Get("STR_XUKONG512"), Localization.Get("STR_LIEXI513"),
                                                             Localization.Get("STR_CIYUAN514"), Localization.Get("STR_WEIMIAN515"), Localization.Get("STR_YUZHOU516"),
                                                             Localization.Get("STR_ANMIE517")
                                                         };

    #endregion

    #region 属性

    #region 队伍匹配属性
    /// <summary>
    /// Holds the match state only while the player has no team snapshot. Response handlers write
    /// it, and it returns to NotMatch when team data is cleared or a null team packet arrives.
    /// </summary>
    private static NewTeamAutoMatchState _MatchState = NewTeamAutoMatchState.NotMatch;
    /// <summary>
    /// 当前队伍匹配状态
    /// </summary>
    public static NewTeamAutoMatchState MatchState
    {
        // A team snapshot, when present, takes priority. Its raw AutoMatchState int is cast
        // straight to the enum, so a server value of 1 reads as Matching and 0 as NotMatch.
        get
        {
            if (Global.Data.CurrentCopyTeamData != null)
            {
                return (NewTeamAutoMatchState)Global.Data.CurrentCopyTeamData.AutoMatchState;
            }
            return _MatchState;
        }
    }
    #endregion

    #region 申请队伍的玩家列表


    /// <summary>
    /// Backing store for the players who applied to join. RemoveTeamApplyListData and
    /// ClearTeamApplyListData change this list in place and then call OnApplyDataChange themselves,
    /// because they bypass the property setter.
    /// </summary>
    private static List<NewTeamApplyRoleData> _TeamApplyRoleData = null;
    public static List<NewTeamApplyRoleData> TeamApplyRoleData
    {
        get
        {
            return _TeamApplyRoleData;
        }
        // Every assignment goes through OnApplyDataChange, so replacing the list also refreshes
        // the apply button, the apply window and the apply tip icon.
        private set
        {
            _TeamApplyRoleData = value;
            OnApplyDataChange();
        }
    }
    #endregion

    #region 被邀请队伍列表

    /// <summary>
    /// Teams that invited this player. RespondTeamInviteListData replaces the whole list,
    /// DeleteBeInviteData removes single entries, and ClearAllData sets it to null.
    /// </summary>
    public static List<NewTeamBeInvitedData> TeamBeInvitedData = null;
    #endregion

    #region 当前创建队伍的目标
    /// <summary>
    /// -1 means no target is chosen. RequestAutoMatchTeam and RespondRoleMatchTeam set it, and each
    /// incoming team data packet resets it to -1.
    /// </summary>
    private static int _curTeamTarget = -1;

    /// <summary>
    /// 当前创建队伍的目标
    /// </summary>
    public static int CurTeamTarget
    {
        get
        {
            // The snapshot's TeamTargetType wins whenever a team exists. The local field only
            // matters for a player with no team who is matching.
            if (Global.Data.CurrentCopyTeamData != null)
            {
                return Global.Data.CurrentCopyTeamData.TeamTargetType;
            }
            return _curTeamTarget;
        }
    }
    #endregion

    #region 队伍等级不足
    /// <summary>
    /// 队伍的等级
    /// </summary>
    public static int TeamLeaderLv
    {
        get
        {
            // Scans the member list for the entry whose RoleID equals LeaderRoleID. If there is no
            // team, or the leader is missing from the list, the player's own level is returned
            // instead.
            if (HasTeam)
            {
                for (int i = 0; i < Global.Data.CurrentCopyTeamData.TeamRoles.Count; i++)
                {
                    if (Global.Data.CurrentCopyTeamData.TeamRoles[i].RoleID == Global.Data.CurrentCopyTeamData.LeaderRoleID)
                    {
                        return Global.Data.CurrentCopyTeamData.TeamRoles[i].Level;
                    }
                }
            }
            return Global.Data.roleData.Level;
        }
    }
    #endregion

    public static readonly string AUTO_GREE_APPLY = "auto_gree_apply";
    /// <summary>
    /// 队伍最大人数
    /// </summary>
    public static readonly int TEAM_MAX_PLAYER = 5;
    /// <summary>
    /// 自动同意申请
    /// </summary>
    public static bool AutoAgreeApply
    {
        get
        {
            // The first read with no stored key writes 1 and returns true, so auto-accept defaults
            // to on and later reads stay consistent.
            if (!PlayerPrefs.HasKey(AUTO_GREE_APPLY))
            {
                PlayerPrefs.SetInt(AUTO_GREE_APPLY, 1);
                return true;
            }
            else
            {
                // Any positive stored int counts as enabled, though the setter only ever writes 1
                // or 0.
                return PlayerPrefs.GetInt(AUTO_GREE_APPLY) > 0;
            }
        }
        set
        {
            PlayerPrefs.SetInt(AUTO_GREE_APPLY, (value == true) ? 1 : 0);
        }
    }

    /// <summary>
    /// 当前是否有队伍
    /// </summary>
    public static bool HasTeam
    {
        get
        {
            // All four checks must pass. A snapshot whose leader id is 0 or below, or whose role
            // list is null or empty, counts as no team.
            if (Global.Data.CurrentCopyTeamData != null
                && Global.Data.CurrentCopyTeamData.LeaderRoleID > 0
                && Global.Data.CurrentCopyTeamData.TeamRoles != null
                && Global.Data.CurrentCopyTeamData.TeamRoles.Count > 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 自己是否是队长
    /// </summary>
    public static bool IsMeLeader
    {
        get
        {
            // Only the snapshot's leader id is compared here, without HasTeam's checks. So this
            // can be true for a snapshot that HasTeam treats as no team.
            return Global.Data.CurrentCopyTeamData != null && Global.Data.CurrentCopyTeamData.LeaderRoleID == Global.Data.RoleID;
        }
    }

    #region TeamServerType
    /// <summary>
    /// 当前队伍系统版本
    /// </summary>
    public static TeamServerType teamServerType
    {
        get
        {
            // NoTeam is checked before the cross-server map test, and the None member of
            // TeamServerType is never returned here.
            if (!HasTeam)
            {
                return TeamServerType.NoTeam;
            }
            if (Global.isKuaFuMap(-1, true))
            {
                return TeamServerType.KuaFuServerTeam;
            }
            return TeamServerType.LocalServerTeam;
        }
    }

    /// <summary>
    /// 判断一个地图是不是副本地图
    /// </summary>
    /// <param name="mapCode"></param>
    /// <returns></returns>
    public static bool IsCopyMap(int mapCode)
    {
        SceneUIClasses sceneClass = Global.GetMapSceneUIClass(mapCode);
        // Only the five listed scene classes count as non-instance maps. Every other scene class,
        // including ones added later, returns true.
        switch (sceneClass)
        {
            case SceneUIClasses.Normal:
            case SceneUIClasses.PKKing:
            case SceneUIClasses.GuZhanChang:
            case SceneUIClasses.AngelTemple:
            case SceneUIClasses.BossFamily:
                return false;
        }
        return true;
    }
    #endregion

    #endregion

    #region 队伍其他人属性
    /// <summary>
    /// 取队伍玩家离自己距离属性
    /// </summary>
    /// <param name="roleID"></param>
    /// <returns></returns>
    public static TeamDistanceType GetTeamPlayerDistance(int roleID)
    {
        //如果是客户端缓存的玩家是自己返回正常
        if (Global.Data.RoleID == roleID)
        {
            // The player's own role id is always Near, even with no team.
            return TeamDistanceType.Near;
        }
        //如果不是客户端缓存的玩家是自己 且有队伍
        if (TeamUIManager.HasTeam)
        {
            CopyTeamMemberData team = null;
            // Linear search for the member entry in the team snapshot. If no entry matches, the
            // method falls through and returns None.
            for (int i = 0; i < Global.Data.CurrentCopyTeamData.TeamRoles.Count; i++)
            {
                if (Global.Data.CurrentCopyTeamData.TeamRoles[i].RoleID == roleID)
                {
                    team = Global.Data.CurrentCopyTeamData.TeamRoles[i];
                    break;
                }
            }
            //客户端缓存不为空
            if (team != null)
            {
                // The checks run in a fixed order: offline first, then a different map gives
                // FarAway, then the same instance map gives Near with no distance test.
                if (team.OnlineState == 0)
                {
                    return TeamDistanceType.OffLine;
                }
                if (Global.Data.roleData.MapCode != team.MapCode)
                {
                    return TeamDistanceType.FarAway;
                }
                else
                {
                    //相同两个人在同一个地图地图就不同计算距离了
                    if (TeamUIManager.IsCopyMap(Global.Data.roleData.MapCode))
                    {
                        return TeamDistanceType.Near;
                    }
                }
                // The configured distance is scaled by 100 before it is used as the radius. For
                // example, a GroupTogetherDistance of 5 gives a radius of 500 around the scene
                // Leader's coordinate.
                int distance = ConfigSystemParam.GetSystemParamIntNumByName("GroupTogetherDistance");

                Point roleCoordinate = Global.Data.GameScene.Leader.Coordinate;
                // The member's cached PosX/PosY is compared against the scene Leader's current X
                // and Y, and the result is Near or FarAway.
                if (MovingUtils.InCircle(new Point(roleCoordinate.X, Global.Data.GameScene.Leader.Coordinate.Y), new Point(team.PosX, team.PosY), distance * 100))
                {
                    //在设置的距离范围内
                    return TeamDistanceType.Near;
                }
                else
                {
                    return TeamDistanceType.FarAway;
                }
            }
        }
        return TeamDistanceType.None;
    }

    /// <summary>
    /// 假设活着的算进去
    /// </summary>
    /// <returns></returns>
    public static int GetTeamNearMemberCount()
    {
        // Without a team the count is 0, not 1.
        if (!TeamUIManager.HasTeam)
        {
            return 0;
        }
        // Starts at 1 to count the player, whose own entry is skipped below. In a four-member team
        // with two other members Near, the result is 3.
        int nearNumber = 1;
        for (int i = 0; i < Global.Data.CurrentCopyTeamData.TeamRoles.Count; i++)
        {
            int otherRoleID = Global.Data.CurrentCopyTeamData.TeamRoles[i].RoleID;
            if (otherRoleID == Global.Data.RoleID)
            {
                continue;
            }
            TeamDistanceType tdType = TeamUIManager.GetTeamPlayerDistance(otherRoleID);
            if (tdType == TeamDistanceType.Near)
            {
                nearNumber++;
            }
        }
        return nearNumber;
    }

    /// <summary>
    /// 取组队经验加成百分比
    /// </summary>
    /// <param name="playerNember">附近组队人数</param>
    /// <returns></returns>
    public static int GetTeamExpUpRate(int playerNember)
    {
        // TeamExpUp is a comma-separated list indexed by member count, 1-based. With "0,5,10", a
        // count of 2 returns 5, while a count of 0 or 4 is out of range and returns 0.
        int[] arr = ConfigSystemParam.GetSystemParamIntArrayByName("TeamExpUp", ',');
        if (playerNember < 1 || playerNember > arr.Length)
        {
            return 0;
        }
        return arr[playerNember - 1];
    }

    /// <summary>
    /// 取队员距离描述字符串
    /// </summary>
    /// <param name="disType"></param>
    /// <returns></returns>
    public static string GetDisStr(TeamDistanceType disType)
    {
        // None and any value not listed fall through to an empty string.
        switch (disType)
        {
            case TeamDistanceType.None:
                break;
            case TeamDistanceType.OffLine:
                return Localization.Get("STR_LIXIAN458");
            case TeamDistanceType.Near:
                return Localization.Get("STR_FUJIN6839");
            case TeamDistanceType.FarAway:
                return Localization.Get("STR_YUANLI6840");
        }
        return string.Empty;
    }
    #endregion

    #region 执行函数

    /// <summary>
    /// 取副本难度字符串
    /// </summary>
    /// <param name="fubenlv"></param>
    /// <returns></returns>
    public static string GetFubenLevelStr(int fubenlv)
    {
        // The difficulty is 1-based. For example, 1 gives the first name and 16 the last, while 0
        // or 17 gives an empty string.
        if (fubenlv >= 1 && fubenlv <= FUBEN_LEVEL_NAMES.Length)
        {
            return FUBEN_LEVEL_NAMES[fubenlv - 1];
        }
        return string.Empty;
    }

    /// <summary>
    /// 关闭所有组队相关UI
    /// </summary>
    public static void CloseTeamUI()
    {
        // Each of the seven team windows is closed only if its instance exists and is open.
        // Windows that were never created are skipped.
        TeamTargetListUILogic targetUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewTargetList) as TeamTargetListUILogic;
        if (targetUI != null && targetUI.isOpen())
        {
            targetUI.Close();
        }
        TeamShowUILogic showUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewShow) as TeamShowUILogic;
        if (showUI != null && showUI.isOpen())
        {
            showUI.Close();
        }
        TeamApplyListUILogic applyUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewApplyList) as TeamApplyListUILogic;
        if (applyUI != null && applyUI.isOpen())
        {
            applyUI.Close();
        }
        TeamInviteListUILogic inviteUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewInvite) as TeamInviteListUILogic;
        if (inviteUI != null && inviteUI.isOpen())
        {
            inviteUI.Close();
        }
        TeamAskListUILogic askUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewAsk) as TeamAskListUILogic;
        if (askUI != null && askUI.isOpen())
        {
            askUI.Close();
        }
        TeamModifyUILogic modifyUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewModify) as TeamModifyUILogic;
        if (modifyUI != null && modifyUI.isOpen())
        {
            modifyUI.Close();
        }
        TeamReadyUILogic readyUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewReady) as TeamReadyUILogic;
        if (readyUI != null && readyUI.isOpen())
        {
            readyUI.Close();
        }
    }
    /// <summary>
    /// 发送数据
    /// </summary>

    #region 请求状态

    /// <summary>
    /// 请求队伍列表
    /// 由于有分页的存在，这里还需要添加一个列表的上限和下限
    /// </summary>
    public static void RequestTeamListData(int teamTargetID)
    {
        // Page index 0 is the default when no index is given.
        RequestTeamListData(teamTargetID, 0);
    }
    /// <summary>
    /// 请求队伍列表
    /// 由于有分页的存在，这里还需要添加一个列表的上限和下限
    /// </summary>
    public static void RequestTeamListData(int teamTargetID, int index)
    {
        // The payload is "roleID:targetID:index", joined with colons.
        string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, teamTargetID, index);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEW_TEAM_GET_TEAM_LIST, strcmd);
    }


    /// <summary>
    /// 请求创建队伍
    /// </summary>
    public static void RequestCreateTeam(int minLv, int maxLv, int target, int index)
    {
        // The payload is "roleID:minLv:maxLv:target:index". TeamEnterHandler sends -1 for both
        // level bounds when it creates a team on the player's behalf.
        string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, minLv, maxLv, target, index);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEW_TEAM_CREATE, strcmd);
    }

    /// <summary>
    /// 请求创建队伍
    /// </summary>
    public static void RequestCreateTeam(int minLv, int maxLv, int target)
    {
        RequestCreateTeam(minLv, maxLv, target, 0);
    }


    /// <summary>
    /// 自动匹配队伍
    /// </summary>
    public static void RequestAutoMatchTeam(int target, NewTeamAutoMatchState state, int index)
    {
        // In the scene classes refused by CanHandleTeamInCurSceneClass, a hint is shown and
        // nothing is sent.
        if (!CanHandleTeamInCurSceneClass())
        {
            Super.HintMainText(Localization.Get("STR_FUBENNEIWUFAZUO328"));
            return;
        }
        // The target is stored before the server answers, so a player without a team sees the new
        // target in CurTeamTarget at once. AutoMatchHandler's toggle depends on this when the same
        // target is clicked twice.
        _curTeamTarget = target;
        string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, target, (int)state, index);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AUTO_MATCH_TEAM, strcmd);
    }

    /// <summary>
    /// 自动匹配队伍
    /// </summary>
    public static void RequestAutoMatchTeam(int target, NewTeamAutoMatchState state)
    {
        RequestAutoMatchTeam(target, state, 0);
    }


    /// <summary>
    /// 自动匹配玩家
    /// </summary>
    public static void RequestAutoMatchRole(int target, NewTeamAutoMatchState state, int index)
    {
        if (!CanHandleTeamInCurSceneClass())
        {
            Super.HintMainText(Localization.Get("STR_FUBENNEIWUFAZUO328"));
            return;
        }
        // Unlike the team-matching request, this one leaves _curTeamTarget unchanged. For a team,
        // the target comes from the snapshot instead.
        string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, target, (int)state,index);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AUTO_MATCH_ROLE, strcmd);
    }

    /// <summary>
    /// 自动匹配玩家
    /// </summary>
    public static void RequestAutoMatchRole(int target, NewTeamAutoMatchState state)
    {
        RequestAutoMatchRole(target, state, 0);
    }

    /// <summary>
    /// 离开队伍
    /// </summary>

    public static void RequestLeaveTeam(bool needHint = false)
    {
        // Leaving is refused in the same blocked scene classes as matching. Only the role id is
        // sent.
        if (!CanHandleTeamInCurSceneClass())
        {
            Super.HintMainText(Localization.Get("STR_FUBENNEIWUFAZUO328"));
            return;
        }
        else
        {
            string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEW_TEAM_LEAVE, strcmd);
        }
    }

    /// <summary>
    /// 请求加入队伍
    /// </summary>

    public static void RequestJoinTeam(long teamID)
    {
        // The team id is a long here, and no scene check is made before applying to join.
        string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, teamID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEW_TEAM_APPLY, strcmd);
    }

    /// <summary>
    /// 请求请出队伍
    /// </summary>

    public static void RequestKickOutTeam(int kickRoleID)
    {
        // The scene check runs before the kick request. The payload is the player's id followed by
        // the id of the member to remove.
        if (!CanHandleTeamInCurSceneClass())
        {
            Super.HintMainText(Localization.Get("STR_FUBENNEIWUFAZUO328"));
            return;
        }
        string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, kickRoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEW_TEAM_KICK, strcmd);
    }

    /// <summary>
    /// 请求转移队长
    /// </summary>
    public static void RequestChangeLeader(int newLeaderID)
    {
        string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, newLeaderID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEW_TAEM_CHANGE_LEADER, strcmd);
    }


    /// <summary>
    /// 请求修改队伍属性
    /// </summary>

    public static void RequestModifyTeam(int minLv, int maxLv, int targetType,int index)
    {
        string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, minLv, maxLv, targetType, index);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEW_TEAM_CHANGE_TARGET, strcmd);
    }
    /// <summary>
    /// 请求修改队伍属性
    /// </summary>

    public static void RequestModifyTeam(int minLv, int maxLv, int targetType)
    {
        RequestModifyTeam(minLv, maxLv, targetType,0);
    }

    /// <summary>
    /// 请求组队相关操作
    /// </summary>

    public static void RequestAgreeRefuseApply(int otherRoleID, TeamUIManager.NewTeamAgreeOrRefuse agreeOrRefuse)
    {
        // The enum's int goes on the wire: 0 refuse, 1 agree, 2 clear the whole list.
        // RespondTeamApplyListData sends Agree once per applicant when auto-accept is on.
        string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, otherRoleID, (int)agreeOrRefuse);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AGREE_REFUSE_APPLY, strcmd);
    }

    /// <summary>
    /// 请求组队相关操作
    /// </summary>
    public static void RequestAgreeRefuseInvite(long teamID, TeamUIManager.NewTeamAgreeOrRefuse agreeOrRefuse)
    {
        // Answers an invite by team id rather than by role id, using the same agree/refuse codes
        // as applications.
        string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, teamID, (int)agreeOrRefuse);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AGREE_REFUSE_INVITE, strcmd);
    }

    /// <summary>
    /// 队长催促队员
    /// </summary>
    public static void RequestLeaderHurryUp()
    {
        string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEW_TEAM_REMIND_LEADER_ENTER, strcmd);
    }

    /// <summary>
    /// 队员确认是否进副本
    /// </summary>
    public static void RequestConfirmEnter(NewTeamConfirmEnter confirm,int index)
    {
        // Confirmation is refused in blocked scene classes. Otherwise the confirm flag (0 or 1)
        // and the instance index are sent.
        if (!CanHandleTeamInCurSceneClass())
        {
            Super.HintMainText(Localization.Get("STR_FUBENNEIWUFAZUO328"));
            return;
        }
        string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, (int)confirm,index);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEW_TEAM_ENTER_CONFIRM_ACK, strcmd);
    }
    /// <summary>
    /// 队员确认是否进副本
    /// </summary>
    public static void RequestConfirmEnter(NewTeamConfirmEnter confirm)
    {
        RequestConfirmEnter(confirm,0);
    }
    /// <summary>
    /// 请求附近玩家列表
    /// </summary>
    public static void RequestNearRole(SerchType serchType = SerchType.Serch_NULL)
    {
        //请求0页，由服务器根据当时的地图法定列表（从缓冲里找）
        GameInstance.Game.SpriteListMapRoles(0, serchType);
    }

    /// <summary>
    /// 邀请玩家入队
    /// </summary>
    public static void RequestInviteRole(int otherRoleID)
    {
        string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, otherRoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEW_TEAM_INVITE, strcmd);
    }
    #endregion

    #region 响应服务器反馈

    /// <summary>
    /// Replaces the whole team snapshot, then refreshes every affected window. A null result means
    /// the player has no team.
    /// </summary>
    public static void RespondNewTeamData(MUSocketConnectEventArgs e)
    {
        // An empty body is the server's "no team" (protobuf writes no null).
        CopyTeamData teamData = e.bytesData.Length > 0 ? DataHelperEx.BytesToObject<CopyTeamData>(e.bytesData, 0, e.bytesData.Length) : null;
        _curTeamTarget = -1;//不管什么情况都将当前目标值置为-1
        // This must be computed before the snapshot is overwritten on the next line. It is true
        // only on the change from no team to a team, which is what drives auto-opening the team
        // window and the creation hint.
        bool needOpen = Global.Data.CurrentCopyTeamData == null && teamData != null;
        Global.Data.CurrentCopyTeamData = teamData;
        if (teamData == null)
        {
            // Leaving a team hides the apply-list and member-offline tip icons, since neither
            // applies any more.
            ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.TeamApplyList, false);
            ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.TeamMemberOffline, false);
        }
        Global.Data.GameScene.UpdateOthersTeamLabel();
        TeamShowUILogic showUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewShow) as TeamShowUILogic;
        if (teamData != null)
        {
            // The team target browser is always closed once a team exists.
            TeamTargetListUILogic targetUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewTargetList) as TeamTargetListUILogic;
            if (targetUI != null && targetUI.isOpen())
            {
                targetUI.Close();
            }
            if (showUI != null)
            {
                // For message types 1, 2 and 3, the team window opens only on a first snapshot,
                // and the mini task box gets TeamBtnClickHandler(false). Other message types only
                // refresh a window that is already open.
                if (teamData.MsgType == 1 || teamData.MsgType == 3 || teamData.MsgType == 2)
                {
                    if (!showUI.isOpen())
                    {
                        if (needOpen)
                        {
                            showUI.Open();
                        }
                    }
                    TaskBoxMiniUILogic taskBoxMini = GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic;
                    if (taskBoxMini != null && taskBoxMini.isOpen())
                    {
                        taskBoxMini.TeamBtnClickHandler(false);
                    }
                }
                // Also runs for a window that was opened just above, so it shows the new data
                // straight away.
                if (showUI.isOpen())
                {
                    showUI.SetTeamData(teamData);
                }
            }
        }
        else
        {
            // Losing the team also clears the fallback match state, and then notifies every window
            // that shows match status.
            _MatchState = NewTeamAutoMatchState.NotMatch;
            OnMatchStateChange(_MatchState);
            if (showUI != null && showUI.isOpen())
            {
                showUI.Close();
            }
        }
        if (teamData != null)
        {
            //开一个队伍
            if (needOpen && teamData.LeaderRoleID == Global.Data.roleData.RoleID)
            {
                Super.HintMainText(Localization.Get("STR_DUIWUCHUANGJIANCHENGGONG6831"));
            }
        }

        TaskBoxMiniUILogic taskBoxMiniUILogicr = GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic;
        if (taskBoxMiniUILogicr != null && taskBoxMiniUILogicr.isOpen())
        {
            taskBoxMiniUILogicr.UpdateTeamPart();
        }

        ElementPracticeTaskUILogic elementPracticeTaskLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ElementPracticeTask) as ElementPracticeTaskUILogic;
        if (elementPracticeTaskLogic != null && elementPracticeTaskLogic.isOpen())
        {
            elementPracticeTaskLogic.RefreshAllTeamMemberInfo();
        }
    }
    /// <summary>
    /// 玩家自动匹配队伍（自己）
    /// </summary>
    public static void RespondRoleMatchTeam(MUSocketConnectEventArgs e)
    {
        // The fields are role id, match state, target and further values, in that order. State and
        // target go into both the fallback fields and the snapshot, if any, so MatchState and
        // CurTeamTarget agree whichever source they read.
        int roleID = Convert.ToInt32(e.fields[0]);
        _MatchState = (NewTeamAutoMatchState)Convert.ToInt32(e.fields[1]);
        int target = Convert.ToInt32(e.fields[2]);
        int member = Convert.ToInt32(e.fields[3]);
        int index = Convert.ToInt32(e.fields[3]);
        if (Global.Data.CurrentCopyTeamData != null)
        {
            Global.Data.CurrentCopyTeamData.AutoMatchState = (int)_MatchState;
        }
        _curTeamTarget = target;
        if (Global.Data.CurrentCopyTeamData != null)
        {
            Global.Data.CurrentCopyTeamData.TeamTargetType = target;
        }
        TeamTargetListUILogic targetUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewTargetList) as TeamTargetListUILogic;
        if (targetUI != null && targetUI.isOpen())
        {
            // The open target browser is moved to the matched target and shown the new state.
            targetUI.SetSelectType(target, false);
            targetUI.SetMatchState(_MatchState);
        }
        OnMatchStateChange(_MatchState);

    }

    /// <summary>
    /// 队伍自动匹配
    /// </summary>
    public static void RespondTeamMatchState(MUSocketConnectEventArgs e)
    {
        // Field 0 is the team id and field 1 the new match state. The snapshot copy is updated so
        // that MatchState returns the same value.
        long teamID = Convert.ToInt64(e.fields[0]);
        NewTeamAutoMatchState state = (NewTeamAutoMatchState)Convert.ToInt32(e.fields[1]);
        _MatchState = state;
        if (Global.Data.CurrentCopyTeamData != null)
        {
            Global.Data.CurrentCopyTeamData.AutoMatchState = (int)state;
        }
        TeamShowUILogic showUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewShow) as TeamShowUILogic;
        if (showUI != null && showUI.isOpen())
        {
            showUI.SetMatchState(state);
        }
        switch (state)
        {
            // Only NotMatch shows a hint; Matching changes the state without a message.
            case NewTeamAutoMatchState.NotMatch:				//* 没有匹配
                Super.HintMainText(Localization.Get("STR_PIPEIYIQUXIAO6832"));
                break;
            case NewTeamAutoMatchState.Matching: break;
        }
        OnMatchStateChange(state);
    }
    /// <summary>
    /// 队伍或玩家开始匹配或匹配成功后的处理
    /// </summary>
    /// <param name="state"></param>
    static void OnMatchStateChange(NewTeamAutoMatchState state)
    {
        // Fans the new state out to the mini task box and to eight activity windows. Each is
        // refreshed only if it exists and is open, and the state is read back by each window
        // rather than passed in.
        TaskBoxMiniUILogic taskBoxMini = GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic;
        if (taskBoxMini != null && taskBoxMini.isOpen())
        {
            taskBoxMini.UpdateTeamPart();
        }

        BloodCastleActivityUILogic bloodCastle = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YongZheZhiLu) as BloodCastleActivityUILogic;
        if (bloodCastle != null && bloodCastle.isOpen())
        {
            bloodCastle.RefreshMatchState();
        }

        ActivityDevilSquareUILogic ddt = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_EMoGuangChang) as ActivityDevilSquareUILogic;
        if (ddt != null && ddt.isOpen())
        {
            ddt.RefreshMatchState();
        }

        ActivityKaLiMaTempleUILogic kalimaTemple = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_KaLiMaUILogic) as ActivityKaLiMaTempleUILogic;
        if (kalimaTemple != null && kalimaTemple.isOpen())
        {
            kalimaTemple.RefreshMatchState();
        }

        ActivityWolfSoulUILogic wolfSoul = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindwos_WolfSoulUILogic) as ActivityWolfSoulUILogic;
        if (wolfSoul != null && wolfSoul.isOpen())
        {
            wolfSoul.RefreshMatchState();
        }

        FuBenBaseUILogic fubenBase = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaseFuBenUIlogic) as FuBenBaseUILogic;
        if (fubenBase != null && fubenBase.isOpen())
        {
            fubenBase.RefreshMatchState();
        }

        WuZiCaiJiTaskUILogic wuziTask = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WuZiCaiJi) as WuZiCaiJiTaskUILogic;
        if (wuziTask != null && wuziTask.isOpen())
        {
            wuziTask.RefreshMatchState();
        }

        TieXueLuJingUILogic tieXue = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TieXueLuJing) as TieXueLuJingUILogic;
        if (tieXue != null && tieXue.isOpen())
        {
            tieXue.RefreshMatchState();
        }

        ActivityHYSYUILogic activityHYSY = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ActivityHYSY) as ActivityHYSYUILogic;
        if (activityHYSY != null && activityHYSY.isOpen())
        {
            activityHYSY.RefreshMatchState();
        }
    }
    /// <summary>
    /// 队伍成员信息变化
    /// 状态
    /// 在线状态
    /// </summary>
    public static void RespondTeamMemberData(MUSocketConnectEventArgs e)
    {
        // Each changed entry is merged into the existing member object with the same RoleID.
        // GetCopyMemberTeamData returns the live list element, so these assignments change the
        // snapshot itself. Ids not in the current team are ignored.
        List<NewTeamMemberChangeValus> memberDatas = DataHelperEx.BytesToObject<List<NewTeamMemberChangeValus>>(e.bytesData, 0, e.bytesData.Length);
        if (memberDatas != null)
        {
            for (int i = 0; i < memberDatas.Count; i++)
            {
                CopyTeamMemberData memberData = GetCopyMemberTeamData(memberDatas[i].RoleID);
                if (memberData != null)
                {
                    memberData.OnlineState = memberDatas[i].OnlineState;
                    memberData.CombatForce = memberDatas[i].CombatForce;
                    memberData.MapCode = memberDatas[i].MapCode;
                    memberData.PosX = memberDatas[i].PosX;
                    memberData.PosY = memberDatas[i].PosY;
                    memberData.Level = memberDatas[i].Lvl;
                    memberData.NewCurrentLifeV = memberDatas[i].NewCurHP;
                    memberData.NewMaxLifeV = memberDatas[i].NewMaxHP;
                    memberData.MapInstanceID = memberDatas[i].MapInstaceID;
                    memberData.ZhuanZhiLv = memberDatas[i].ZhuanZhiLv;
                    memberData.VipLv = memberDatas[i].VipLv;
                    memberData.ElementGuardGoodsId = memberDatas[i].ElementGuardGoodsId;
                }
            }
            TeamShowUILogic teamShowUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewShow) as TeamShowUILogic;
            if (teamShowUI != null && teamShowUI.isOpen())
            {
                teamShowUI.SetTeamData(Global.Data.CurrentCopyTeamData);
            }

            TaskBoxMiniUILogic taskBoxMini = GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic;
            if (taskBoxMini != null && taskBoxMini.isOpen())
            {
                taskBoxMini.UpdateTeamPart();
            }
        }
        // This runs even when the payload is null, so the offline tip is recomputed on every
        // member update.
        bool shopTip = false;
        if (HasTeam)
        {
            int offLineCount = 0;                                               //队伍不在线人数
            int roleCount = Global.Data.CurrentCopyTeamData.TeamRoles.Count;
            for (int i = 0; i < roleCount; i++)
            {
                if (Global.Data.CurrentCopyTeamData.TeamRoles[i].OnlineState != 1)
                {
                    offLineCount++;
                }
            }
            // The tip shows when the team has more than one member and exactly one has OnlineState
            // 1. With three members and two offline, 2+1 equals 3 and the tip shows; with one
            // offline it hides.
            if (roleCount > 1 && (offLineCount + 1) == roleCount)
            {
                shopTip = true;
            }
        }
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.TeamMemberOffline, shopTip);
    }
    /// <summary>
    /// 队伍成员确认状态
    /// </summary>
    public static void RespondTeamConfirmState(MUSocketConnectEventArgs e)
    {
        NewTeamMemberConfirmState confirm = DataHelperEx.BytesToObject<NewTeamMemberConfirmState>(e.bytesData, 0, e.bytesData.Length);
        if (confirm != null)
        {
            TeamReadyUILogic readyUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewReady) as TeamReadyUILogic;
            // Any refusal only updates an open ready window and never opens one.
            if(confirm.DeniedRoles != null && confirm.DeniedRoles.Count > 0)
            {
                if (readyUI != null && readyUI.isOpen())
                {
                    readyUI.SetData(confirm);
                }
            }
            else if (confirm.ConfirmRoles.Count >= Global.Data.CurrentCopyTeamData.TeamRoles.Count)
            {
                if (readyUI != null && readyUI.isOpen())
                {
                    readyUI.Close();
                }
                TeamShowUILogic teamshow = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewShow) as TeamShowUILogic;
                if (teamshow != null)
                {
                    teamshow.Close();
                }
                TeamModifyUILogic teamModify = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewModify) as TeamModifyUILogic;
                if (teamModify != null)
                {
                    teamModify.Close();
                }
            }
            else
            {
                // While still waiting in TieXueLuJing or DragonBattle scenes, an open settlement
                // window runs a fixed NPC script call and is then closed, before the ready window
                // is shown.
                if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.TieXueLuJing || Global.GetMapSceneUIClass(-1) == SceneUIClasses.DragonBattle)
                {
                    TieXueJieSuanUILogic tieXueJiesuanUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TieXueJieSuanUI) as TieXueJieSuanUILogic;
                    if (tieXueJiesuanUI != null && tieXueJiesuanUI.isOpen())
                    {
                        GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                        tieXueJiesuanUI.Close();
                    }
                }
                // The ready window is opened if needed, then given the current confirm state.
                if (readyUI != null)
                {
                    if (!readyUI.isOpen())
                    {
                        readyUI.Open();
                    }
                    readyUI.SetData(confirm);
                }
            }

        }

    }

    /// <summary>
    /// 队伍副本目标改变同时队员等级限制改变
    /// </summary>
    /// <param name="e"></param>
    public static void RespondTeamTargetChange(MUSocketConnectEventArgs e)
    {
        // Fields in order: team id, target, team min and max level, and the instance's own min and
        // max level. They are written straight into the current team snapshot.
        long teamID = Convert.ToInt64(e.fields[0]);
        int target = Convert.ToInt32(e.fields[1]);
        int minLv = Convert.ToInt32(e.fields[2]);
        int maxLv = Convert.ToInt32(e.fields[3]);
        int copyMinLv = Convert.ToInt32(e.fields[4]);
        int copyMaxLv = Convert.ToInt32(e.fields[5]);
        Global.Data.CurrentCopyTeamData.TeamTargetType = target;
        Global.Data.CurrentCopyTeamData.FuBenMinLvl = copyMinLv;
        Global.Data.CurrentCopyTeamData.FuBenMaxLvl = copyMaxLv;
        Global.Data.CurrentCopyTeamData.MinLevel = minLv;
        Global.Data.CurrentCopyTeamData.MaxLvl = maxLv;
        TeamTargetListUILogic targetUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewTargetList) as TeamTargetListUILogic;
        TeamShowUILogic showUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewShow) as TeamShowUILogic;
        if (showUI != null && showUI.isOpen())
        {
            // The open team window receives the team's level range, not the instance's range.
            showUI.SetTargetData(target, minLv, maxLv);
        }
        // The switch hint appears only when the target id exists in TeamTargetListVO, and it uses
        // that entry's NameStr.
        TeamTargetListVO node = TeamTargetListVO.GetDataByType(target);
        if (node != null)
        {
            Super.HintMainText(string.Format(Localization.Get("STR_DANGQIANMUBIAOQIEHUAN6833"), node.NameStr));
        }
    }

    /// <summary>
    /// 同意或拒绝邀请的结果
    /// </summary>
    public static void RespondTeamAgreeRefuseInviteResult(MUSocketConnectEventArgs e)
    {
        int roleID = Global.SafeConvertToInt32(e.fields[0]);
        int result = Global.SafeConvertToInt32(e.fields[1]);
        int teamRoleID = Global.SafeConvertToInt32(e.fields[2]);
        TeamAskListUILogic teamAskUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewAsk) as TeamAskListUILogic;
        // 0 does nothing and 1 closes the invite list. -1 shows a hint and closes it. -2, -3 and
        // -4 each show their own hint and drop the invite whose TeamID equals field 2.
        switch (result)
        {
            case 0:
                break;
            case 1:
                if (teamAskUI != null && teamAskUI.isOpen())
                {
                    teamAskUI.Close();
                }
                break;
            case -1:
                Super.HintMainText(Localization.Get("STR_YIZAIQITADUIWU6834"));
                if (teamAskUI != null && teamAskUI.isOpen())
                {
                    teamAskUI.Close();
                }
                break;
            case -2:	//被查询队伍已不存在
                Super.HintMainText(Localization.Get("STR_GAIDUIWUYIJIESAN6835"));
                DeleteBeInviteData(teamRoleID);
                break;
            case -3:	//被查询队伍已经满员
                Super.HintMainText(Localization.Get("STR_GAIDUIWUYIMANYUAN6836"));
                DeleteBeInviteData(teamRoleID);
                break;
            case -4:
                Super.HintMainText(Localization.Get("STR_GAIDUIWUYIZAIZHAN6837"));
                DeleteBeInviteData(teamRoleID);
                break;

        }
    }

    /// <summary>
    /// 删除被邀请列表的一项
    /// </summary>
    /// <param name="teamID"></param>
    /// <param name="updateForm"></param>
    public static void DeleteBeInviteData(int teamID,bool updateForm = true)
    {
        // The cached invite list changes only while the invite window is open. Otherwise the entry
        // stays in TeamBeInvitedData.
        TeamAskListUILogic teamAskUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewAsk) as TeamAskListUILogic;
        if (teamAskUI != null && teamAskUI.isOpen())
        {
            if (TeamBeInvitedData != null && TeamBeInvitedData.Count > 0)
            {
                // Find removes only the first entry with a matching TeamID; a duplicate id would
                // leave a second entry.
                NewTeamBeInvitedData data = TeamBeInvitedData.Find(a => { return a.TeamID == teamID; });
                if (data != null)
                {
                    TeamBeInvitedData.Remove( data);
                }
            }
            // With updateForm false, the entry is removed but the open window keeps showing the
            // old rows.
            if (updateForm)
            {
                teamAskUI.SetData(TeamBeInvitedData);
            }
        }
    }
    /// <summary>
    /// 申请入队的结果
    /// </summary>
    public static void RespondTeamApplyResult(MUSocketConnectEventArgs e)
    {
        // Field 0 is the NewTeamApplyResult code. Only Success carries a second field, read as a
        // map code.
        TeamUIManager.NewTeamApplyResult result = (TeamUIManager.NewTeamApplyResult)Convert.ToInt32(e.fields[0]);
        int mapCode = -1;
        switch (result)
        {
            case NewTeamApplyResult.Success:
                mapCode = Convert.ToInt32(e.fields[1]);
                break;
            case NewTeamApplyResult.TeamNotExist:
                break;
            case NewTeamApplyResult.TeamIsFull:
                break;
            case NewTeamApplyResult.ApplyTooMore:
                break;
        }


    }
    /// <summary>
    /// 队伍邀请数据列表
    /// </summary>
    public static void RespondTeamInviteListData(MUSocketConnectEventArgs e)
    {
        List<NewTeamBeInvitedData> data = DataHelperEx.BytesToObject<List<NewTeamBeInvitedData>>(e.bytesData, 0, e.bytesData.Length);
        // The cache is replaced even with null, which clears it.
        TeamBeInvitedData = data;
        if (data != null)
        {
            TeamAskListUILogic teamAskUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewAsk) as TeamAskListUILogic;
            if (teamAskUI != null && teamAskUI.isOpen())
            {
                teamAskUI.SetData(data);
            }
        }
        HintQueueUILogic hintQueueUi = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
        if (hintQueueUi != null)
        {
            // A non-null list queues the invite hint, even if it is empty; a null list removes it.
            if (data != null)
            {
                hintQueueUi.AddNewHint(HintQueueUILogic.HintTypes.TeamInvite);
            }
            else
            {
                hintQueueUi.RemoveHint(HintQueueUILogic.HintTypes.TeamInvite, false);
            }
        }
    }

    /// <summary>
    /// 移除队伍申请列表某一项
    /// </summary>
    /// <param name="otherRoleID"></param>
    public static void RemoveTeamApplyListData(int otherRoleID)
    {
        if (_TeamApplyRoleData == null)
        {
            return;
        }
        // Removes only the first applicant with this role id. The loop stops at once so it does
        // not index past the shifted list.
        for (int i = 0; i < _TeamApplyRoleData.Count; i++)
        {
            if (_TeamApplyRoleData[i].RoleID == otherRoleID)
            {
                _TeamApplyRoleData.Remove(_TeamApplyRoleData[i]);
                break;
            }
        }
        // Refreshes the UI even when nothing was removed.
        OnApplyDataChange();
    }
    /// <summary>
    /// 清理队伍申请列表
    /// </summary>
    public static void ClearTeamApplyListData()
    {
        // Empties the existing list object in place instead of replacing it, then refreshes the
        // apply UI.
        _TeamApplyRoleData.Clear();
        OnApplyDataChange();
    }


    /// <summary>
    /// 队伍申请数据列表
    /// </summary>
    public static void RespondTeamApplyListData(MUSocketConnectEventArgs e)
    {
        List<NewTeamApplyRoleData> data = DataHelperEx.BytesToObject<List<NewTeamApplyRoleData>>(e.bytesData, 0, e.bytesData.Length);
        // Assigning through the property triggers OnApplyDataChange before auto-accept is
        // considered.
        TeamApplyRoleData = data;
        HintQueueUILogic hintQueueUi = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
        if (data != null)
         {
             //找到队长设置自动：同意
             if (AutoAgreeApply)
             {
                 for (int i = 0; i < data.Count; i++ )
                {
                    RequestAgreeRefuseApply(data[i].RoleID,TeamUIManager.NewTeamAgreeOrRefuse.Agree);
                }
                 ClearTeamApplyListData();
             }
             else if(data.Count > 0)
             {
                 if (hintQueueUi != null)
                 {
                     hintQueueUi.AddNewHint(HintQueueUILogic.HintTypes.TeamRequest);
                 }
             }
        }
        else
        {
            hintQueueUi.RemoveHint(HintQueueUILogic.HintTypes.TeamRequest, false);
        }

    }
    /// <summary>
    /// 申请队伍列表数据变化后响应
    /// </summary>
    private static void OnApplyDataChange()
    {
        // Keeps three views in step with the apply list: the team window's apply button, the apply
        // window itself, and the tip icon.
        TeamShowUILogic teamShowUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewShow) as TeamShowUILogic;
        if (teamShowUI != null && teamShowUI.isOpen())
        {
            teamShowUI.RefreshApplyBtn();
        }

        TeamApplyListUILogic teamApplyUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewApplyList) as TeamApplyListUILogic;
        if (teamApplyUI != null && teamApplyUI.isOpen())
        {
            // An empty or null list closes the apply window rather than showing it empty.
            if (TeamApplyRoleData != null && TeamApplyRoleData.Count > 0)
            {
                teamApplyUI.SetData(TeamApplyRoleData);
            }
            else
            {
                teamApplyUI.Close();
            }
        }
        // The tip icon is visible exactly when at least one applicant is cached.
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.TeamApplyList, TeamApplyRoleData != null && TeamApplyRoleData.Count > 0);
    }

    /// <summary>
    /// 队伍列表数据
    /// </summary>

    public static void RespondTeamListData(MUSocketConnectEventArgs e)
    {
        // The search result is passed to the target browser only if it is open; otherwise it is
        // dropped and nothing is cached.
        CopySearchTeamData data = DataHelperEx.BytesToObject<CopySearchTeamData>(e.bytesData, 0, e.bytesData.Length);
        TeamTargetListUILogic targetListUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewTargetList) as TeamTargetListUILogic;
        if (targetListUI != null && targetListUI.isOpen())
        {
            targetListUI.RespondTeamListData(data);
        }
    }

    /// <summary>
    /// 接受特殊玩家推荐组队
    /// </summary>
    /// <param name="e"></param>
    public static void RespondTeamNotifyFriend(MUSocketConnectEventArgs e)
    {
        // Recommendations are ignored entirely while the player is in a XingYuanTa scene.
        if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.XingYuanTa)
            return;
        FriendRecommendData data = DataHelperEx.BytesToObject<FriendRecommendData>(e.bytesData, 0, e.bytesData.Length);
        if (data == null)
        {
            return;
        }

        int roleID = data.roleID;
        int occup = (int)data.Occupation;
        string roleName = data.RoleName;
        int level = data.Level;
        int vipLevel = data.VipLv;
        int zhuanzhiLv = data.ZhuanZhiLv;
        string friendOpenId  = data.openid;
        string friendHeadIconUrl  = data.headIconURL;
        // The recommend window is opened first, then filled only if it is actually open
        // afterwards.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FriendRecommend, true,true,true,true,null);

        FriendsUI_RecommendLogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FriendRecommend) as FriendsUI_RecommendLogic;
        if (ui != null && ui.isOpen())
        {
            ui.SetData(roleID, occup, roleName, level, vipLevel, zhuanzhiLv, friendOpenId, friendHeadIconUrl);
        }
    }
    #endregion

    #region 执行函数


    /// <summary>
    /// 清楚玩家队伍状态
    /// </summary>
    public static void ClearData()
    {
        ClearAllData();
    }
    /// <summary>
    /// 清空队伍相关数据，包含状态，反馈结果
    /// </summary>
    public static void ClearAllData()
    {
        // Resets the snapshot, both fallback values, both lists and the team window's two
        // cooldowns. The apply list is set through its field, so OnApplyDataChange is not called
        // and no window refreshes here.
        Global.Data.CurrentCopyTeamData = null;
        _curTeamTarget = -1;
        _MatchState = NewTeamAutoMatchState.NotMatch;
        _TeamApplyRoleData = null;
        TeamBeInvitedData = null;
        TeamShowUILogic.CallUpCD = 0;
        TeamShowUILogic.HurryUpCD = 0;
    }

    /// <summary>
    /// 玩家是否在队伍什么活人死人在线不在线都算
    /// </summary>
    /// <param name="roleId"></param>
    /// <returns></returns>
    public static bool IsPlayerInCopyTeam(int roleId)
    {
        //不在队伍里
        if (Global.Data.CurrentCopyTeamData == null || Global.Data.CurrentCopyTeamData.TeamRoles == null)
        {
            return false;
        }
        int count = Global.Data.CurrentCopyTeamData.TeamRoles.Count;
        for (int i = 0; i < count; i++)
        {
            if (Global.Data.CurrentCopyTeamData.TeamRoles[i].RoleID == roleId)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获得队伍人数（当前副本最大五人）
    /// </summary>
    public static int GetTeamMemberNum()
    {
        // Returns the size of the snapshot's role list, or 0 when that list is null.
        if (Global.Data.CurrentCopyTeamData.TeamRoles != null)
        {
            return Global.Data.CurrentCopyTeamData.TeamRoles.Count;
        }
        return 0;
    }
    /// <summary>
    /// 取指定ID队员的队伍缓存数据
    /// </summary>
    /// <param name="roleId"></param>
    /// <returns></returns>
    public static CopyTeamMemberData GetCopyMemberTeamData(int roleId)
    {
        // Returns the list element itself, not a copy. Callers such as RespondTeamMemberData
        // change the snapshot through it.
        if (Global.Data.CurrentCopyTeamData == null || Global.Data.CurrentCopyTeamData.TeamRoles == null)
            return null;
        int count = Global.Data.CurrentCopyTeamData.TeamRoles.Count;
        for (int i = 0; i < count; i++)
        {
            if (Global.Data.CurrentCopyTeamData.TeamRoles[i].RoleID == roleId)
                return Global.Data.CurrentCopyTeamData.TeamRoles[i];
        }
        return null;
    }
    #region 队伍列表相关函数
    /// <summary>
    /// Groups TeamTargetListVO rows by their Group value. Whichever row the enumerator yields first
    /// for a group becomes that group's header (GroupVOData), and later rows with the same Group
    /// become children. For rows A and B both in group 5, A is the header and B a child.
    /// </summary>
    public static DictionaryView<int, TeamTargetItemGroupData> VOGetTeamGroupDatas()
    {
        SettingMapVO data = null;
        // The current map's SettingMapVO decides below whether any group is added at all.
        if (Global.Data != null)
        {
            if (Global.Data.roleData != null && Global.Data.roleData.MapCode >= 0)
            {
                data = ConfigVO<SettingMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
            }
        }
        //试炼之地不可操作
        DictionaryView<int, TeamTargetListVO>.Enumerator enumerator = TeamTargetListVO.GetEnumrator();
        DictionaryView<int, TeamTargetItemGroupData> result = new DictionaryView<int, TeamTargetItemGroupData>();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value == null)
            {
                continue;
            }
            TeamTargetListVO item = enumerator.Current.Value;
            if (!result.ContainsKey(item.Group))
            {
                TeamTargetItemGroupData group = new TeamTargetItemGroupData();
                group.type = item.type;
                group.GroupVOData = item;
                // With no map config, or with map ID 2000 or 2010, headers are never added. Each
                // later row of that group then also fails ContainsKey and is not added either, so
                // the result is empty.
                if (data != null && data.ID != 2000 && data.ID != 2010)
                {
                    result.Add(item.Group, group);
                }
            }
            else
            {
                // The header row itself is never passed to AddChild; only its followers are.
                result[item.Group].AddChild(item);
            }
        }
        return result;
    }
    /// <summary>
    /// 取副本ID//有可能也没有？//
    /// </summary>
    /// <param name="vo"></param>
    /// <param name="lv"></param>
    /// <returns></returns>
    public static int GetFubenIdByLv(TeamTargetListVO vo, int lv)
    {
        // Level and Data are parallel lists separated by '|'. Level segments are "min,max", and
        // the first segment containing lv picks the same segment of Data.
        if (vo == null)
        {
            return -1;
        }
        //策划同学要求拓展，一个lv段可以有多个lv配置，所以指定lv，就需要从多个lv配置中筛选，而不是简单比较。因此需要将Data和LevelRange都以lv筛选
        string[] levels = vo.Level.Split('|');
        for (int i = 0; i < levels.Length; i++)
        {
            string[] levelStrs = levels[i].Split(',');
            if (levelStrs == null || levelStrs.Length < 2)
            {
                // A segment without both bounds is logged and skipped, and the search goes on to
                // the next segment.
                Debug.LogError("--------策划同学请检查配置文件TeamTargetListVO.xml----vo.ID:" + vo.ID + "    字段Level:" + vo.Level);
                continue;
            }
            int min = Convert.ToInt32(levels[i].Split(',')[0]);
            int max = Convert.ToInt32(levels[i].Split(',')[1]);
            // For example, Level "1,99|100,199" with Data "101|102" and lv 150 matches segment 1
            // and returns 102. Data "101,102" is indexed the same way, and a plain "101" is
            // returned for any match.
            if (lv >= min && lv <= max)
            {
                if (vo.Data.Contains("|"))
                {
                    return Convert.ToInt32(vo.Data.Split('|')[i].Split(',')[0]);
                }
                else if (vo.Data.Contains(","))
                {
                    return Convert.ToInt32(vo.Data.Split(',')[i]);
                }
                else
                {
                    return Convert.ToInt32(vo.Data);
                }
            }
        }

        // Returns -1 when no segment contains lv, or when vo is null.
        return -1;
    }


    /// <summary>
    /// 获得副本id所对应的组队类型
    /// </summary>
    /// <param name="fubenID"></param>
    /// <returns></returns>
    public static int GetTargetTypeByFuBenID(int fubenID)
    {
        // Scans every Data value split on '|' and ',', and returns the type of the first row
        // containing fubenID exactly. It returns -1 when no row does. int.Parse throws on any
        // non-numeric piece.
        DictionaryView<int, TeamTargetListVO>.Enumerator enumerator = TeamTargetListVO.GetEnumrator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value == null)
            {
                continue;
            }
            TeamTargetListVO item = enumerator.Current.Value;
            string[] levels = enumerator.Current.Value.Data.Split('|');
            for (int i = 0; i < levels.Length; i++)
            {
                string[] levelStrs = levels[i].Split(',');
                for (int j = 0; j < levelStrs.Length; j++)
                {
                    if (int.Parse(levelStrs[j]) == fubenID)
                    {
                        return enumerator.Current.Value.type;
                    }
                }
            }
        }
        return -1;
    }

     
    /// <summary>
    /// 判断在当前地图是否可以点击组队入副本相关
    /// </summary>
    /// <returns></returns>
    private static bool CanHandleTeamInCurSceneClass()
    {
        // Three scene classes block team actions. The request methods that call this show the same
        // hint and send nothing.
        SceneUIClasses suc = Global.GetMapSceneUIClass(-1);
        if (suc == SceneUIClasses.KFMiJiShouHuFuBen ||
            suc == SceneUIClasses.KaLiMaTemple ||
            suc == SceneUIClasses.TeamAltar)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 取当前场景对应的特殊组队目标
    /// </summary>
    /// <param name="suc"></param>
    /// <returns></returns>
    public static TeamTargetType GetSpecialTargetType(SceneUIClasses suc)
    {
        // Maps a special scene to the single team target it allows. Any scene not listed gives
        // None, which GetShowTeamGroupData reads as "no restriction".
        TeamTargetType targetType = TeamTargetType.None;
        switch (suc)
        {
            case SceneUIClasses.Demon:
                targetType = TeamTargetType.DevilSquarl;
                break;
            case SceneUIClasses.BloodCastle:
                targetType = TeamTargetType.BloodCastle;
                break;
            case SceneUIClasses.KaLiMaTemple:
                targetType = TeamTargetType.KaLiMa;
                break;
            case SceneUIClasses.ZhanMengJingjiChang:
                targetType = TeamTargetType.ZhanMengJingJiChang;
                break;
            case SceneUIClasses.DragonBattle:
                targetType = TeamTargetType.TieXueLuJing2;
                break;
            case SceneUIClasses.LostTower:
                targetType = TeamTargetType.LostTower;
                break;
            case SceneUIClasses.KFMiJiShouHuFuBen:
                targetType = TeamTargetType.WolfSoul;
                break;
            case SceneUIClasses.GuZhanChang:
                targetType = TeamTargetType.GuZhanChang;
                break;
            case SceneUIClasses.BossFamily:
                targetType = TeamTargetType.OutSide;
                break;
            case SceneUIClasses.TeamAltar:
                targetType = TeamTargetType.TeamAltar;
                break;
            case SceneUIClasses.ElementPracticeMap:
                targetType = TeamTargetType.ElementPractice;
                break;
        }
        return targetType;
    }

    /// <summary>
    /// 取当前需要显示的组队目标分组
    /// </summary>
    /// <returns></returns>
    public static Dictionary<int, TeamTargetItemGroupData> GetShowTeamGroupData()
    {
        // Starts from VOGetTeamGroupDatas and filters out groups in order: scene restriction or
        // Show flags first, then NeedShow, then the WolfSoul feature switch.
        Dictionary<int, TeamTargetItemGroupData> result = new Dictionary<int, TeamTargetItemGroupData>();
        SceneUIClasses suc = Global.GetMapSceneUIClass(-1);
        TeamTargetType specialType = GetSpecialTargetType(suc);
        DictionaryView<int, TeamTargetItemGroupData> groupDatas = VOGetTeamGroupDatas();
        DictionaryView<int, TeamTargetItemGroupData>.Enumerator enumerator = groupDatas.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, TeamTargetItemGroupData> pair = enumerator.Current;
            // Outside special scenes, Show 0 always hides a group. Non-type-1 groups need Show 2
            // on cross-server maps and Show 1 elsewhere. On a cross-server map, a type-3 group
            // with Show 1 is dropped and one with Show 2 is kept.
            if (specialType == TeamTargetType.None)
            {
                if (pair.Value.GroupVOData.Show == 0)
                {
                    continue;
                }
                // Type 60 is hidden when marriage data exists and its byMarrytype is -1.
                if (pair.Value.GroupVOData.type == 60 && MarrySystemUIManager.mMarriageData != null && MarrySystemUIManager.mMarriageData.byMarrytype == -1)
                {
                    continue;
                }
                if (pair.Value.GroupVOData.type != 1)
                {
                    if (Global.isKuaFuMap(-1, true))
                    {
                        if (pair.Value.GroupVOData.Show != 2)
                        {
                            continue;
                        }
                    }
                    else if (pair.Value.GroupVOData.Show != 1)
                    {
                        continue;
                    }
                }
            }
            else if (pair.Value.type != (int)specialType)
            {
                continue;
            }
            if (!pair.Value.NeedShow)
            {
                continue;
            }
            int type = pair.Value.type;
            // Each WolfSoul target type is removed while Global.IsForbidFun(3130, false) is true.
            if ((type == (int)TeamTargetType.WolfSoul ||
                 type == (int)TeamTargetType.WolfSoulEasy ||
                 type == (int)TeamTargetType.WolfSoulNormal ||
                 type == (int)TeamTargetType.WolfSoulHard ||
                 type == (int)TeamTargetType.WolfSoulAbyss ||
                 type == (int)TeamTargetType.WolfSoulHell ||
                 type == (int)TeamTargetType.WolfSoulEnd) && Global.IsForbidFun(3130, false))
            {
                continue;
            }
            result.Add(pair.Key, pair.Value);
        }
        return result;
    }
    #endregion

    #endregion

    #endregion

    #region 副本入口相关
    /// <summary>
    /// 通过副本ID响应进入副本
    /// </summary>
    /// <param name="fubenID"></param>
    public static void TeamEnterHandlerByFubenID(int fubenID)
    {
        // An unknown fubenID gives target -1, which is passed on unchanged.
        int target = GetTargetTypeByFuBenID(fubenID);
        TeamEnterHandler(target);
    }

    /// <summary>
    /// 响应队伍立即进入副本
    /// </summary>
    public static void TeamEnterHandler(int teamTarget)
    {
        TeamEnterHandler(teamTarget,0);
    }
    /// <summary>
    /// 响应队伍立即进入副本
    /// </summary>
    public static void TeamEnterHandler(int teamTarget,int index)
    {
        // Only a leader can start entry; members get a hint, and a player with no team is offered
        // team creation.
        if (TeamUIManager.HasTeam)
        {
            if (TeamUIManager.IsMeLeader)
            {
                //修改等级确认
                if (teamTarget != TeamUIManager.CurTeamTarget)
                {
                    if (index > 0)
                    {
                        FuBenVO copyVo = ConfigVO<FuBenVO>.Instance.GetData(index);
                        if (copyVo != null)
                        {
                            RequestModifyTeam(copyVo.MinLevel, copyVo.MaxLevel, teamTarget,index);
                        }
                        else
                        {
                            RequestModifyTeam(Global.Data.CurrentCopyTeamData.MinLevel, Global.Data.CurrentCopyTeamData.MaxLvl, teamTarget,index);
                        }
                    }
                    else
                    {
                        RequestModifyTeam(Global.Data.CurrentCopyTeamData.MinLevel, Global.Data.CurrentCopyTeamData.MaxLvl, teamTarget);
                    }
                    
                }
                // A one-member team must confirm in a message box before entering; larger teams
                // send Yes at once.
                if (Global.Data.CurrentCopyTeamData.TeamRoles.Count == 1)
                {
                    TMUITool.MessageBox(Localization.Get("STR_DUIWUNEIZHIYOUYI6821"), ((GameObject e) =>
                    {
                        RequestConfirmEnter(TeamUIManager.NewTeamConfirmEnter.Yes,index); 
                    }
                    ), null, string.Empty, string.Empty, true);
                }
                else
                {
                    RequestConfirmEnter(TeamUIManager.NewTeamConfirmEnter.Yes,index);
                }
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_ZHIYOUDUICHANGKEYI6841"));
            }
        }
        else
        {
            // Confirming creates a team for this target with both level bounds -1, carrying the
            // same index.
            TMUITool.MessageBox(Localization.Get("STR_NINDANGQIANMEIYOUDUI6842"), ((GameObject e) =>
            {
                RequestCreateTeam(-1, -1, teamTarget,index);
            }
                ), null, string.Empty, string.Empty, true);
        }
    }
    /// <summary>
    /// 通过副本ID响应自动匹配
    /// </summary>
    /// <param name="fubenID"></param>
    public static void AutoMatchHandlerByFuBenID(int fubenID)
    {
        int target = GetTargetTypeByFuBenID(fubenID);
        AutoMatchHandler(target);
    }

    /// <summary>
    /// Index 0 is the default instance index.
    /// </summary>
    public static void AutoMatchHandler(int teamTarget)
    {
        AutoMatchHandler(teamTarget, 0);
    }

    /// <summary>
    /// 响应队伍自动匹配副本
    /// </summary>
    public static void AutoMatchHandler(int teamTarget, int index)
    {
            //如果你现在有队伍
            if (TeamUIManager.HasTeam)
            {
                //当前有队伍但不是队长，也不能操作
                if (TeamUIManager.IsMeLeader)
                {
                    //修改队伍目标
                    if (teamTarget != TeamUIManager.CurTeamTarget)
                    {
                        // When the target changes, the target update is sent and matching starts
                        // at once, and then the team window is opened.
                        RequestModifyTeam(Global.Data.CurrentCopyTeamData.MinLevel, Global.Data.CurrentCopyTeamData.MaxLvl, teamTarget,index);
                        RequestAutoMatchRole(teamTarget, TeamUIManager.NewTeamAutoMatchState.Matching,index);
                        
                        TMUITool.UI(E_UIWindows_Type.E_UIWindows_TeamNewShow, true, false, true, true);
                    }
                    else
                    {
                        
                        // Same target acts as a toggle: any non-zero MatchState sends 0
                        // (NotMatch), and 0 sends 1 (Matching). For example, clicking while
                        // Matching stops matching, and the team window opens only when matching
                        // starts.
                        NewTeamAutoMatchState state = (NewTeamAutoMatchState)((int)(TeamUIManager.MatchState) != 0 ? 0 : 1);
                        RequestAutoMatchRole(teamTarget, state,index);

                        if (state == NewTeamAutoMatchState.Matching)
                        {
                            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TeamNewShow, true, false, true, true);
                        }
                    }
                }
                else
                {
                    Super.HintMainText(Localization.Get("STR_ZHIYOUDUICHANGKEYI6841"));
                }
            }
            else
            {

                // 当前队伍目标不同
                if (teamTarget != TeamUIManager.CurTeamTarget)
                {
                    // Without a team, RequestAutoMatchTeam also stores the target locally, so a
                    // second click on the same target reaches the toggle branch below.
                    RequestAutoMatchTeam(teamTarget, TeamUIManager.NewTeamAutoMatchState.Matching,index);
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_TeamNewTargetList, true, false, true, true);
                }
                else
                {
                    NewTeamAutoMatchState state = (NewTeamAutoMatchState)((int)(TeamUIManager.MatchState) != 0 ? 0 : 1);
                    // The same toggle is used for solo matching, and the target browser opens only
                    // when matching starts.
                    RequestAutoMatchTeam(teamTarget, (NewTeamAutoMatchState)((int)(TeamUIManager.MatchState) != 0 ? 0 : 1),index);
                    if (state == NewTeamAutoMatchState.Matching)
                    {
                        TMUITool.UI(E_UIWindows_Type.E_UIWindows_TeamNewTargetList, true, false, true, true);
                    }

                }

            }
    }
    #endregion

    #region 队伍副本 目前是不用的东西
    /// <summary>
    /// 队伍创建方式
    /// </summary>
    public enum CopyTeamCreateType : int
    {
        Default = 0,
        Create = 1,
        Invite = 2,
        Apply = 3
    }
    #endregion

    #region 队伍类型枚
    /// <summary>
    /// 条件同意或拒绝
    /// </summary>
    public enum NewTeamAgreeOrRefuse:int
    {
        Refuse = 0,//拒绝
        Agree = 1,//同意
        ClearAll = 2,//清除玩家列表
    }

    /// <summary>
    /// 队伍是否确定进副本
    /// </summary>
    public enum NewTeamConfirmEnter:int
    {
        No = 0,
        Yes = 1,
    }


    /// <summary>
    /// 队伍与自己的距离属性
    /// </summary>
    public enum TeamDistanceType : int
    {
        None = 0,
        /// <summary>
        /// 不在线
        /// </summary>
        OffLine = 1,
        /// <summary>
        /// 同一地图在设置的距离范围内
        /// </summary>
        Near = 2,
        /// <summary>
        /// 不同地图或超过设置的距离范围
        /// </summary>
        FarAway = 3,
    }

    /// <summary>
    /// 队伍匹配状态
    /// </summary>
    public enum NewTeamAutoMatchState:int
    {
        NotMatch = 0,
        Matching = 1,
    }

    /// <summary>
    /// 请求队伍的返回
    /// </summary>
    public enum NewTeamApplyResult:int
    {
        Success = 0,
        ApplyTooMore = -1,
        TeamIsFull = -2,
        TeamNotExist = -3,
    }

    /// <summary>
    /// 副本类型
    /// </summary>
    public enum TeamTargetType
    {
        None = -1,
        /// <summary>
        /// 野外BOSS
        /// </summary>
        OutSide = 1,
        /// <summary>
        /// 卡利玛神殿
        /// </summary>
        KaLiMa = 2,
        KaLiMaEasy = 6,
        KaLiMaNormal = 7,
        KaLiMaHard = 8,
        KaLiMaAbyss = 9,
        KaLiMaHell = 10,
        KaLiMaEnd = 11,
        KaLiMaMagic = 12,
        KaLiMaDestory = 13,
        KaLiMaChaos = 14,
        KaLiMaHaoJie = 15,
        KaLiMaXuKong = 16,
        KaLiMaLieXi = 51,
        KaLiMaCiYuan = 52,
        KaLiMaWeiMian = 53,
        KaLiMaYuZhou = 54,
        KaLiMaAnMie = 55,
        /// <summary>
        /// 幻影寺院
        /// </summary>
        HuanYingSiYuan = 50,
        /// <summary>
        /// 迷鸡守护
        /// </summary>
        WolfSoul = 3,
        WolfSoulEasy = 30,
        WolfSoulNormal = 31,
        WolfSoulHard = 32,
        WolfSoulAbyss = 33,
        WolfSoulHell = 34,
        WolfSoulEnd = 35,
        /// <summary>
        /// 血色城堡
        /// </summary>
        BloodCastle = 4,
        /// <summary>
        /// 恶魔广场
        /// </summary>
        DevilSquarl = 5,
        /// <summary>
        /// 行远塔
        /// </summary>
        XingYuanTa = 60,
        /// <summary>
        /// 血色路径
        /// </summary>
        TieXueLuJing = 22,
        /// <summary>
        /// 血色路径2
        /// </summary>
        TieXueLuJing2 = 23,
        /// <summary>
        /// 遗忘之塔
        /// </summary>
        LostTower = 21,
        /// <summary>
        /// 无字采集
        /// </summary>
        WuZiCaiJi = 17,
        /// <summary>
        /// 古战场
        /// </summary>
        GuZhanChang = 18,
        /// <summary>
        /// 战盟竞技场
        /// </summary>
        ZhanMengJingJiChang = 20,
        /// <summary>
        /// 祭坛
        /// </summary>
        TeamAltar = 40,
        /// <summary>
        /// 元素练习场
        /// </summary>
        ElementPractice = 61,
        /// <summary>
        /// 情侣修炼
        /// </summary>
        CoupleCultivateFlower = 70,
        InSide = 71,
        TowerMystery = 72,
        TeamLostTower = 73,
        HongDian = 74,
        XinShouYinDao = 75,
        ZhouChaXiangMu = 76,
        TopClimbingStarFus = 77,
        TopClimbingGaia = 78,
        TopClimbingArten = 79,
        TopClimbingTowerMystery = 80,
        VocationBranch = 81,
        FinalBranch = 82,
        RebornBranch = 83,
        RebornEliteBranch = 84,
    }

    /// <summary>
    /// Team targets of the single-room activities; the values are team target ids.
    /// </summary>
    public enum SingleRoomNeedRight
    {
        TempleMirage = TeamTargetType.HuanYingSiYuan,
    }
    #endregion

    #region TeamTargetItemGroupData

    /// <summary>
    /// One team-target group: a header row plus child rows. Children are filtered once, when added,
    /// into those whose instance is open.
    /// </summary>
    public class TeamTargetItemGroupData
    {
        public int type;
        public TeamTargetListVO GroupVOData = null;
        private ListView<TeamTargetListVO> _allSubVODatas = new ListView<TeamTargetListVO>();
        private ListView<TeamTargetListVO> _openSubVODatas = new ListView<TeamTargetListVO>();

        public void AddChild(TeamTargetListVO item)
        {
            _allSubVODatas.Add(item);
            // Each child's Data must be a single integer instance id. Convert.ToInt32 throws on a
            // composite value such as "1,2".
            int subFubenId = Convert.ToInt32(item.Data);
            if (FuBenBaseUILogic.IsFubenOpen(subFubenId))
            {
                _openSubVODatas.Add(item);
            }
        }
        /// <summary>
        /// The open subset is fixed when each child is added. An instance opening later is not
        /// picked up until the groups are rebuilt.
        /// </summary>
        public ListView<TeamTargetListVO> OpenSubVODatas
        {
            get
            {
                return _openSubVODatas;
            }
        }

        public bool NeedShow
        {
            // Evaluated on each read with the role's current level, unlike the open-child list. A
            // null header always hides the group.
            get
            {
                if (GroupVOData != null)
                {
                    //普通副本和跨服秘境 直接可见
                    if (GroupVOData.type == 1)
                    {
                        return true;
                    }
                    //当前展开列表的读表条件是-1
                    else if (string.Equals(GroupVOData.Data, "-1"))
                    {
                        if (_openSubVODatas == null || _openSubVODatas.Count <= 0)
                        {
                            return false;
                        }
                        return true;
                    }
                    //当前展开列表的读表条件是-2
                    else if (string.Equals(GroupVOData.Data, "-2"))
                    {
                        // Header Data "-2" shows the group when the role's level lies within the
                        // header's "min,max". For example, "50,100" with level 70 shows it; an
                        // empty Level hides it.
                        if (!string.IsNullOrEmpty(GroupVOData.Level))
                        {
                            int minLv = Convert.ToInt32(GroupVOData.Level.Split(',')[0]);
                            int maxLv = Convert.ToInt32(GroupVOData.Level.Split(',')[1]);

                            if (Global.Data.roleData.Level >= minLv && Global.Data.roleData.Level <= maxLv)
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {

                        // Otherwise the header resolves to an instance id for the role's level,
                        // and the group shows only if that id is positive and the instance is
                        // open.
                        int fubenID = TeamUIManager.GetFubenIdByLv(GroupVOData, Global.Data.roleData.Level);
                        if (fubenID <= 0)
                        {
                            return false;
                        }
                        bool canOpen = FuBenBaseUILogic.IsFubenOpen(fubenID);
                        return canOpen;
                    }
                }
                return false;
            }
        }
    }


    #endregion 
    /// <summary>
    /// 队伍系统版本
    /// </summary>
    public enum TeamServerType : int
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,
        /// <summary>
        /// NoTeam is what teamServerType returns without a team; None is not returned by that
        /// property.
        /// </summary>
        NoTeam = 1,
        /// <summary>
        /// 组队系统1.0
        /// </summary>
        LocalServerTeam = 2,
        /// <summary>
        /// 跨服副本系统2.0
        /// </summary>
        KuaFuServerTeam = 3,
    }

    #region 消耗道具监测

    /// <summary>
    /// Codes passed to the dialog callback: 1 no item needed, 2 player declined, 3 confirmed with
    /// enough items or paid, 4 cancelled at the purchase prompt.
    /// </summary>
    public const byte SHOW_CONSUME_GOOD_DIALOG_ACTION_EVENT_NO_NEED_GOOD = 1;
    public const byte SHOW_CONSUME_GOOD_DIALOG_ACTION_EVENT_NEED_GOOD_NO = 2;
    public const byte SHOW_CONSUME_GOOD_DIALOG_ACTION_EVENT_NEED_MONEY_YES = 3;
    public const byte SHOW_CONSUME_GOOD_DIALOG_ACTION_EVENT_NEED_MONEY_NO = 4;

    public static void ShowConsumeGoodDialog(ActivityTeamType curTeamType, ShowConsumeGoodDialogAction dialogAction)
    {
        // Picks the activity config row for the role's level. A null row or an empty NeedGoods
        // leads straight to code 1.
        ActivityAllVO curActivityVo = GetCurVo(curTeamType);
        string needGoods = string.Empty;
        if (curActivityVo != null)
        {
            needGoods = curActivityVo.NeedGoods;
        }
        if (!string.IsNullOrEmpty(needGoods))
        {
            // NeedGoods is split as "id,count|id,count" into an item-to-count map. Each known item
            // adds a colored "title xN" entry followed by a separator.
            Dictionary<int, int> goodsDic = UIHelper.GetSplitDic(needGoods, '|', ',');
            if (goodsDic != null && goodsDic.Count > 0)
            {
                string msgString = string.Empty;

                var goodsDicEnumerator = goodsDic.GetEnumerator();
                while (goodsDicEnumerator.MoveNext())
                {
                    GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(goodsDicEnumerator.Current.Key);
                    if (vo != null)
                    {
                        msgString += ("[" + vo.GoodsColor + "]" + vo.Title + "[-]x" + goodsDicEnumerator.Current.Value);

                        msgString += "、";
                    }
                }

                if (!string.IsNullOrEmpty(msgString))
                {
                    // The preview item uses the first id and count found by splitting the whole
                    // NeedGoods string on commas. For "500,2" the reward string becomes
                    // "500,2,1,0,0,0,0".
                    int id = System.Convert.ToInt32((needGoods.Split(',')[0]));
                    string attachGoodStr = string.Format("{0},{1},{2},{3},{4},{5},{6}", id, needGoods.Split(',')[1], 1, 0, 0, 0, 0);
                    List<GoodsData> goodsList = UIHelper.ParseRewardGoodsList(attachGoodStr);
                    // Drops the trailing separator added after the last item.
                    msgString = msgString.Substring(0, msgString.Length - 1);

                    if (curActivityVo != null)
                    {
                        string levelDesString = string.Format(Localization.Get("STR_JI6487"),
                                                              Global.SetLevel(curActivityVo.MinLevel),
                                                              Global.SetLevel(curActivityVo.MaxLevel));
                        // Confirming runs judgmentGoodEnough, which leads to code 3 when items are
                        // sufficient or bought, or 4 when the purchase prompt is cancelled.
                        // Declining this dialog gives code 2.
                        TMUITool.MessageBox(Localization.Get("STR_SHIFOUXIAOHAO6488") + msgString + Localization.Get("STR_LIJIJINRU3545") + curActivityVo.ActivityName + levelDesString, (GameObject e) =>
                        {
                            judgmentGoodEnough(curActivityVo, () =>
                            {
                                if (dialogAction != null)
                                {
                                    dialogAction.Invoke(curActivityVo, SHOW_CONSUME_GOOD_DIALOG_ACTION_EVENT_NEED_MONEY_YES);
                                }
                            }, () =>
                            {
                                if (dialogAction != null)
                                {
                                    dialogAction.Invoke(curActivityVo, SHOW_CONSUME_GOOD_DIALOG_ACTION_EVENT_NEED_MONEY_NO);
                                }
                            });
                        }, (GameObject e) =>
                        {
                            dialogAction.Invoke(curActivityVo, SHOW_CONSUME_GOOD_DIALOG_ACTION_EVENT_NEED_GOOD_NO);
                        }, string.Empty, string.Empty, true, -1, null, goodsList[0]);
                    }
                }
                else
                {
                    // Code 1 also covers a NeedGoods whose item ids have no GoodVO entry, since no
                    // message text was built.
                    dialogAction.Invoke(curActivityVo, SHOW_CONSUME_GOOD_DIALOG_ACTION_EVENT_NO_NEED_GOOD);
                }
            }
            else
            {
                dialogAction.Invoke(curActivityVo, SHOW_CONSUME_GOOD_DIALOG_ACTION_EVENT_NO_NEED_GOOD);
            }
        }
        else
        {
            dialogAction.Invoke(curActivityVo, SHOW_CONSUME_GOOD_DIALOG_ACTION_EVENT_NO_NEED_GOOD);
        }
    }

    /// <summary>
    /// Runs actionOkRun straight away unless NeedGoods is exactly "id,count", the player holds
    /// fewer than count, and the item has a GoodVO entry. A value with several pairs splits into
    /// more than two pieces and so skips the check.
    /// </summary>
    public static void judgmentGoodEnough(ActivityAllVO activityAllVo, System.Action actionOkRun, System.Action actionCancelRun = null)
    {
        string needGoods = activityAllVo.NeedGoods;
        if (!string.IsNullOrEmpty(needGoods))
        {
            string[] needArray = needGoods.Split(',');
            if (needArray.Length == 2)
            {
                int goodsId = int.Parse(needArray[0]);
                int goodsCount = int.Parse(needArray[1]);
                int totalCount = GoodsManager.GetTotalGoodsCountByID(goodsId);

                GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData(goodsId);
                if (totalCount < goodsCount && goodsVo != null)
                {
                    string zuanshi = Localization.Get("STR_GUAJI_ZuanShi");

                    ISymbolParamParser curEncoder = null;
                    if (SymbolPaserManager.Inst.TryGetSymbolParser(SymbolFlag.Currency, out curEncoder))
                    {
                        // The currency label comes from the Currency symbol parser when one is
                        // registered; otherwise the localized default is kept.
                        zuanshi = curEncoder.Encode(new object[] { 50, 1 });
                    }

                    // Only the shortfall is charged. For example, a price of 10 per item with 3
                    // needed and 1 owned costs 20.
                    int cost = goodsVo.ZuanShiPrice * (goodsCount - totalCount);
                    TMUITool.MessageBox(string.Format(Localization.Get("STR_BUZUSHIFOUHUAFEI5347"), goodsVo.Title, zuanshi, cost), (GameObject e) =>
                    {
                        // Gold and UserMoney together must cover the cost. If they fall short, the
                        // guide window opens and neither callback runs.
                        if (Global.Data.roleData.Gold + Global.Data.roleData.UserMoney < cost)
                        {
                            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                        }
                        else
                        {
                            if (actionOkRun != null)
                            {
                                actionOkRun();
                            }
                        }

                    }, (GameObject go) =>
                    {
                        if (actionCancelRun != null)
                        {
                            actionCancelRun();
                        }
                    }, string.Empty, string.Empty, true);
                    // Returns here so the OK action is not also run before the player answers the
                    // prompt.
                    return;
                }
            }
        }

        if (actionOkRun != null)
        {
            actionOkRun();
        }
    }

    private static ActivityAllVO GetCurVo(ActivityTeamType teamType)
    {
        ActivityAllVO resultVo = null;
        // Each entry whose level range contains the role's level overwrites the previous match, so
        // the last match wins. The result is null if nothing matches.
        ListView<ActivityAllVO> activityList = ActivityShowUIBaseLogic.GetVoData(teamType);
        if (activityList != null && activityList.Count > 0
            && Global.Data != null && Global.Data.roleData != null)
        {
            int firstLevel = activityList[0].MinLevel;
            var listEnumerator = activityList.GetEnumerator();
            while (listEnumerator.MoveNext())
            {
                int min = listEnumerator.Current.MinLevel;
                int max = listEnumerator.Current.MaxLevel;

                int roleLevel = 0;

                roleLevel = Global.Data.roleData.Level;

                // A role below the first entry's MinLevel matches every entry, so the last entry
                // is chosen. With ranges 10–49 and 50–99, level 5 gets the second entry, and level
                // 120 gets null.
                if ((roleLevel >= min && roleLevel <= max) ||
                    (roleLevel < firstLevel))
                {
                    resultVo = listEnumerator.Current;
                }
            }
        }

        return resultVo;
    }

    #endregion
}
