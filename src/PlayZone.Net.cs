/*
 * Routes the server's commands for the play zone once the world has started. InitPlayZone
 * registers every manager's reply handler with GameSocketCenterManager a single time per process,
 * then subscribes the current connection's command and failure events without doubling them. Each
 * command arriving on the connection's thread goes to GameSocketCenterManager and is queued for
 * the main thread. There ProcessSocketCommand resets the ping wait, hands the command to the scene
 * and posts it to NotificationCenter observers. Work from a connection the game has since replaced
 * is dropped on the main thread, and most handlers below deserialize a reply into shared game data
 * and redraw the matching window only while it is open.
 */
using System;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using MELLALIA.Framework;

/// <summary>
/// The play zone's part in the server's commands once the world starts: the managers' reply
/// handlers in GameSocketCenterManager, the world's own commands handed to the scene, and the open
/// windows' observers in NotificationCenter.
/// </summary>
public partial class PlayZone
{
    /// <summary>
    /// The managers' handlers are registered once and serve every later login.
    /// </summary>
    private static bool m_SocketEventsRegistered = false;

    /// <summary>
    /// 游戏世界开始: the game manager calls this when the first map shows. The play zone takes the
    /// commands and the loss of this login's connection; calling it again (the next map, or a new
    /// connection after a reconnect) subscribes the current connection once.
    /// </summary>
    public void InitPlayZone()
    {
        // Set on every call, even when registration is skipped, so the root always points at the
        // play zone that last started the world.
        Super.GData.PlayZoneRoot = this;
        // The flag is static, so a new PlayZone instance skips this too. Registering again would
        // make GameSocketCenterManager refuse every command, and RegisterSocketEvent would log an
        // error for each one.
        if (!m_SocketEventsRegistered)
        {
            // Set before registering, so the flag is already true if a registration throws part
            // way; the remaining registrations are then never retried in this process.
            m_SocketEventsRegistered = true;
            RegisterSocketEvents();
        }
        // Removing first makes the pair repeatable: removing a handler that is not subscribed does
        // nothing, so any number of calls leaves exactly one subscription on the current
        // connection. A new connection object gets its own subscription here, while the old one
        // keeps its subscription, which is why the queued work compares sender with
        // GameInstance.Game.
        GameInstance.Game.SocketCommand -= GameSocketCommand;
        GameInstance.Game.SocketCommand += GameSocketCommand;
        // The same remove-then-add pattern for failures, so one lost connection starts at most one
        // reconnection from this instance.
        GameInstance.Game.SocketFailed -= GameSocketFailed;
        GameInstance.Game.SocketFailed += GameSocketFailed;
    }

    /// <summary>
    /// The connection is lost (told on the connection's thread): the reconnection follows on the
    /// main thread, unless the game has let that connection go for a new one by then.
    /// </summary>
    private void GameSocketFailed(object sender, MUSocketConnectEventArgs e)
    {
        // The check runs inside the queued delegate, when the main thread reaches it, not when the
        // failure is reported. A connection replaced in the meantime is ignored, so its late
        // failure cannot start a reconnection over the new one.
        MainGame.QueueOnMainThread(delegate
        {
            if (sender == GameInstance.Game)
            {
                EnterReconnection();
            }
        });
    }

    /// <summary>
    /// Runs on the connection's thread: the managers' handlers and the world's part are both
    /// queued to the main thread, in the order the commands came, and dropped there if the game
    /// has let that connection go for a new one by then.
    /// </summary>
    private void GameSocketCommand(object sender, MUSocketConnectEventArgs e)
    {
        // GameSocketCenterManager gets the command first, still on the connection's thread and
        // before the world's part is queued below. It receives the same sender and arguments as
        // the queued delegate.
        GameSocketCenterManager.GetInstance().GameSocketCommand(sender, e);
        // The delegate captures sender and e. Each command queues its own delegate as it arrives,
        // so the main thread handles the world's part of the commands in arrival order.
        MainGame.QueueOnMainThread(delegate
        {
            // Compared when the delegate runs, not when the command arrived. A command from a
            // connection replaced in between never reaches the scene or the windows.
            if (sender == GameInstance.Game)
            {
                ProcessSocketCommand(e);
            }
        });
    }

    /// <summary>
    /// The world's own command goes to the scene, then every open window observing it has it. An
    /// exception in one part is logged with the command id and does not stop the other.
    /// </summary>
    private void ProcessSocketCommand(MUSocketConnectEventArgs e)
    {
        // The server is there: a command of it answers the ping's wait (GScene.PingTimeTick).
        BasePlayZone.InWaitPingCount = 0;
        // Two separate try blocks: an exception while the scene handles the command is logged and
        // the observers below are still notified. With a single block, one failing scene handler
        // would keep every open window from seeing that command.
        try
        {
            ProcessWorldCommand(e);
        }
        catch (Exception ex)
        {
            // Logged in two forms: a line with the command id, so the failing command can be
            // found, and then the exception itself through LogException.
            MUDebug.Log(string.Format("指令处理时发生异常: {0} Exception:{1}", e.CmdID, ex.ToString()));
            MUDebug.LogException(ex);
        }
        try
        {
            // Observers are looked up by e.CmdID, so every window that subscribed to this id gets
            // the same argument object the scene has just handled.
            NotificationCenter.Instance.PostNotification(e.CmdID, e);
        }
        catch (Exception ex)
        {
            // The same two log lines as above, so a failing observer does not interrupt the main
            // thread's queue.
            MUDebug.Log(string.Format("指令处理时发生异常: {0} Exception:{1}", e.CmdID, ex.ToString()));
            MUDebug.LogException(ex);
        }
    }

    /// <summary>
    /// A second handler for one command is refused by GameSocketCenterManager and logged here.
    /// </summary>
    private static void RegisterSocketEvent(TCPGameServerCmds cmd, Action<MUSocketConnectEventArgs> handler)
    {
        // The Action is wrapped in a delegate that always returns true, the form
        // GameSocketCenterManager's registration takes. Every handler registered here therefore
        // reports its command as handled, whatever it did with it.
        if (!GameSocketCenterManager.GetInstance().RegisterSocketEvent(delegate(MUSocketConnectEventArgs e)
        {
            handler(e);
            return true;
        }, cmd))
        {
            // A refused command only logs an error with its name; registration goes on with the
            // commands that follow.
            MUDebug.LogError(string.Format("指令已有处理: {0}", cmd));
        }
    }

    /// <summary>
    /// 注册网络通信处理函数: each manager's handler for the command it answers.
    /// </summary>
    private static void RegisterSocketEvents()
    {
        // Each line binds one command to one static handler, which receives the command's
        // MUSocketConnectEventArgs and reads either its split text fields or its byte payload. The
        // couple-skill and couple-planting replies all go to YuanFenSkillData, bound once at the
        // first world start.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_COUPLE_SKILLS, YuanFenSkillData.ReceiveSkillData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_COUPLE_SKILL_LOCK, YuanFenSkillData.ReceiveLockData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_UPGRADE_COUPLE_SKILL, YuanFenSkillData.UpLvSkillData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_COUPLE_REQ_HELP, YuanFenSkillData.ReceiveHelpData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_COUPLE_HELP_NOTIFY, YuanFenSkillData.NotifyBoxMsg);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_COUPLE_PLANT_PROGRESS, YuanFenSkillData.PlantProgress);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_COUPLE_PLANT_BEGIN, YuanFenSkillData.BeginPlant);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_COUPLE_PLANT_COMPLETE, YuanFenSkillData.FininshPlant);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_COUPLE_PLANT_BREAK, YuanFenSkillData.PlantBreak);
        // Two handlers here carry the command's own name, as they stand on YuanFenSkillData.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_COUPLE_PLANT_NOTIFY_SPOUSE_CAN_PLANT, YuanFenSkillData.CMD_SPR_COUPLE_PLANT_NOTIFY_SPOUSE_CAN_PLANT);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_COUPLE_PLANT_SPOUSE_AGREE_PLANT, YuanFenSkillData.CMD_SPR_COUPLE_PLANT_SPOUSE_AGREE_PLANT);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_COUPLE_PLANT_NOTIFY, YuanFenSkillData.COUPLE_PLANT_NOTIFY);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_COUPLE_RESPONSE_HELP, YuanFenSkillData.ReceiveReqChuanShongData);

        // Team replies go to TeamUIManager, one handler per command, covering team data, matching,
        // members, confirmation, target, invites, applications and the team list.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_NEW_TEAM_DATA, TeamUIManager.RespondNewTeamData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AUTO_MATCH_ROLE, TeamUIManager.RespondRoleMatchTeam);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AUTO_MATCH_TEAM, TeamUIManager.RespondTeamMatchState);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_NEW_TEAM_MEMBER_DATA, TeamUIManager.RespondTeamMemberData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_NEW_TEAM_ENTER_CONFIRM_ACK, TeamUIManager.RespondTeamConfirmState);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_NEW_TEAM_CHANGE_TARGET, TeamUIManager.RespondTeamTargetChange);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AGREE_REFUSE_INVITE, TeamUIManager.RespondTeamAgreeRefuseInviteResult);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_NEW_TEAM_APPLY, TeamUIManager.RespondTeamApplyResult);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_NEW_TEAM_INVITE, TeamUIManager.RespondTeamInviteListData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_NEW_TEAM_APPLY_LIST, TeamUIManager.RespondTeamApplyListData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_NEW_TEAM_GET_TEAM_LIST, TeamUIManager.RespondTeamListData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_NEW_TEAM_NOTIFY_FRIEND, TeamUIManager.RespondTeamNotifyFriend);

        // Marriage commands go to MarrySystemUIManager handlers named after the command each one
        // answers.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARRY_INIT, MarrySystemUIManager.CMD_SPR_MARRY_INIT);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARRY_REPLY, MarrySystemUIManager.CMD_SPR_MARRY_REPLY);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARRY_NOTIFY, MarrySystemUIManager.CMD_SPR_MARRY_NOTIFY);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARRY_DIVORCE, MarrySystemUIManager.CMD_SPR_MARRY_DIVORCE);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARRY_AUTO_REJECT, MarrySystemUIManager.CMD_SPR_MARRY_AUTO_REJECT);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARRY_APPLYCDENDTIME, MarrySystemUIManager.CMD_SPR_MARRY_APPLYCDENDTIME);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARRY_BUY_RINGGOODS, MarrySystemUIManager.CMD_SPR_MARRY_BUY_RINGGOODS);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARRY_UPDATE, MarrySystemUIManager.CMD_SPR_MARRY_UPDATE);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARRY_SPOUSE_DATA, MarrySystemUIManager.CMD_SPR_MARRY_SPOUSE_DATA);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARRY_GETSPINSTERHOOD, MarrySystemUIManager.CMD_SPR_MARRY_GETSPINSTERHOOD);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARRY_GETMARRYAPPLY, MarrySystemUIManager.CMD_SPR_MARRY_GETMARRYAPPLY);

        // Both the new-player and the old-player sides of the callback activity are answered by
        // CallBackActivityDataManager.
        RegisterSocketEvent(TCPGameServerCmds.CMD_RETURN_GET_ACTIVITY_DATA, CallBackActivityDataManager.RespondActivityData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_RETURN_LOGIN_NEW, CallBackActivityDataManager.RespondNewLogin);
        RegisterSocketEvent(TCPGameServerCmds.CMD_RETURN_INVITE_NEW, CallBackActivityDataManager.RespondNewInvite);
        RegisterSocketEvent(TCPGameServerCmds.CMD_RETURN_AWARD_INVITE_GET_NEW, CallBackActivityDataManager.RespondNewGetAward);
        RegisterSocketEvent(TCPGameServerCmds.CMD_RETURN_AWARD_DRAW_NEW, CallBackActivityDataManager.RespondNewDraw);
        RegisterSocketEvent(TCPGameServerCmds.CMD_RETURN_LOGIN_OLD, CallBackActivityDataManager.RespondOldLogin);
        RegisterSocketEvent(TCPGameServerCmds.CMD_RETURN_SHARE, CallBackActivityDataManager.RespondOldShare);
        RegisterSocketEvent(TCPGameServerCmds.CMD_RETURN_AWARD_SHARE_GET, CallBackActivityDataManager.RespondOldGetShareAward);
        RegisterSocketEvent(TCPGameServerCmds.CMD_RETURN_INVITE_OLD, CallBackActivityDataManager.RespondOldInvite);
        RegisterSocketEvent(TCPGameServerCmds.CMD_RETURN_AWARD_INVITE_GET_OLD, CallBackActivityDataManager.RespondOldGetAward);
        RegisterSocketEvent(TCPGameServerCmds.CMD_RETURN_AWARD_DRAW_OLD, CallBackActivityDataManager.RespondOldDraw);

        // Galaxy stone calls, upgrades, washing, recycling and money changes go to
        // XingHenDataManager.
        RegisterSocketEvent(TCPGameServerCmds.CMD_GALAXY_STONE_CALL, XingHenDataManager.RespondGalaxyStoneCall);
        RegisterSocketEvent(TCPGameServerCmds.CMD_GALAXY_STONE_UPGRADE, XingHenDataManager.RespondGalaxyStoneUpgrade);
        RegisterSocketEvent(TCPGameServerCmds.CMD_GALAXY_STONE_WASH, XingHenDataManager.RespondGalaxyStoneWash);
        RegisterSocketEvent(TCPGameServerCmds.CMD_GALAXY_STONE_WASH_SAVE, XingHenDataManager.RespondGalaxyWashSave);
        RegisterSocketEvent(TCPGameServerCmds.CMD_GALAXY_STONE_RECYCLE, XingHenDataManager.RespondGalaxyRecycle);
        RegisterSocketEvent(TCPGameServerCmds.CMD_GALAXY_REFRESH_YUNSHI, XingHenDataManager.RespondRefreshYunShi);
        RegisterSocketEvent(TCPGameServerCmds.CMD_GALAXY_MONEY_CHANGE, XingHenDataManager.RespondGalaxyMoneyChange);
        // RespondMoneyChange is named without a manager, so it is a static member of PlayZone
        // itself; a static method can bind only a static member that way. It sits among the galaxy
        // commands but answers the general money-change command.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MONEYCHANGE, RespondMoneyChange);
        RegisterSocketEvent(TCPGameServerCmds.CMD_GALAXY_CALL_MONEY_CHANGE, XingHenDataManager.RespondGalaxyCallMoneyChange);
        RegisterSocketEvent(TCPGameServerCmds.CMD_GALAXY_INIT_YUNSHI, XingHenDataManager.RespondGalaxyInitYunShi);
        RegisterSocketEvent(TCPGameServerCmds.CMD_GALAXY_BUY_GIFT, XingHenDataManager.RespondBuyGalaxy);

        // Commands named CMD_CTOS_ are registered here too, so ShiPinManager receives them as
        // incoming commands under the same ids as the ones with CMD_STOC_.
        RegisterSocketEvent(TCPGameServerCmds.CMD_CTOS_OrnamentSys_GetOranmentInfoInPlayer, ShiPinManager.RespondOranmentInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_STOC_OrnamentSys_UpdateLingWenOfOranment, ShiPinManager.RespondLingWenOfOranment);
        RegisterSocketEvent(TCPGameServerCmds.CMD_CTOS_OrnamentSys_UnLockHole, ShiPinManager.RespondUnLockHole);
        RegisterSocketEvent(TCPGameServerCmds.CMD_CTOS_OrnamentSys_Inlay, ShiPinManager.RespondOrnamentInlay);
        RegisterSocketEvent(TCPGameServerCmds.CMD_CTOS_OrnamentSys_TakeOff, ShiPinManager.RespondOrnamentTakeOff);
        RegisterSocketEvent(TCPGameServerCmds.CMD_CTOS_OrnamentSys_LevelUp, ShiPinManager.RespondShengJi);
        RegisterSocketEvent(TCPGameServerCmds.CMD_CTOS_OrnamentSys_GradeUp, ShiPinManager.RespondShengXing);
        RegisterSocketEvent(TCPGameServerCmds.CMD_CTOS_OrnamentSys_CallBack, ShiPinManager.RespondHuiShou);
        RegisterSocketEvent(TCPGameServerCmds.CMD_STOC_UPDATE_ORNAMENT_POWDER, ShiPinManager.RespondOrnamentValue);

        // Each of the four battle activities below binds its sign-up command to its manager's
        // RespondError, and its team change, info, broadcast and result commands to matching
        // handlers.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_HYSY_SINGUP, HuanYingSiYuanManager.RespondError);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_HYSY_ACTIVITY_STATUS, HuanYingSiYuanManager.RespondActivityStatus);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_HYSY_TEAM_CHANGE, HuanYingSiYuanManager.RespondTeamChange);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_HYSY_QUERY_UI_INFO, HuanYingSiYuanManager.RespondServerInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_HYSY_QUERY_BATTLE_INFO, HuanYingSiYuanManager.RespondBattleInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_HYSY_SELF_BATTLE_INFO, HuanYingSiYuanManager.RespondSelfBattleInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_HYSY_BROADCAST, HuanYingSiYuanManager.RespondBraodCast);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_HYSY_RESULT, HuanYingSiYuanManager.RespondBattleResult);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_HYSY_QUERY_RANK, HuanYingSiYuanManager.RespondRankInfo);

        // The same shape for WangZheXiaGuManager, whose wait-time command goes to
        // RespondBattleStartTime.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_SINGUP, WangZheXiaGuManager.RespondError);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_BINGHUO_TEAM_CHANGE, WangZheXiaGuManager.RespondBingHuoTeamChange);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_QUERY_POINT_INFO, WangZheXiaGuManager.RespondServerInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_QUERY_BATTLE_INFO, WangZheXiaGuManager.RespondBattleInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_BINGHUO_BROADCAST, WangZheXiaGuManager.RespondBraodCast);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_QUERY_WAIT_LOST_TIME, WangZheXiaGuManager.RespondBattleStartTime);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_BINGHUO_RESULT, WangZheXiaGuManager.RespondBattleResult);

        // The same shape again for TieXueLuJingManager.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_IRONBLOOD_SINGUP, TieXueLuJingManager.RespondError);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_IRONBLOOD_TEAM_CHANGE, TieXueLuJingManager.RespondTieXueTeamChange);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_IRONBLOOD_QUERY_POINT_INFO, TieXueLuJingManager.RespondServerInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_IRONBLOOD_QUERY_BATTLE_INFO, TieXueLuJingManager.RespondBattleInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_IRONBLOOD_BROADCAST, TieXueLuJingManager.RespondBraodCast);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_IRONBLOOD_QUERY_WAIT_LOST_TIME, TieXueLuJingManager.RespondBattleStartTime);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_IRONBLOOD_RESULT, TieXueLuJingManager.RespondBattleResult);

        // DragonBattleManager repeats the shape; its team-change handler keeps the name
        // RespondTieXueTeamChange and is DragonBattleManager's own member.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_DRAGONCASTLE_SINGUP, DragonBattleManager.RespondError);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_DRAGONCASTLE_TEAM_CHANGE, DragonBattleManager.RespondTieXueTeamChange);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_DRAGONCASTLE_QUERY_POINT_INFO, DragonBattleManager.RespondServerInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_DRAGONCASTLE_QUERY_BATTLE_INFO, DragonBattleManager.RespondBattleInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_DRAGONCASTLE_BROADCAST, DragonBattleManager.RespondBraodCast);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_DRAGONCASTLE_QUERY_WAIT_LOST_TIME, DragonBattleManager.RespondBattleStartTime);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_DRAGONCASTLE_RESULT, DragonBattleManager.RespondBattleResult);

        // MaiWangDataManager answers the last king data, joining, support, pages, search, the room
        // id and the king's live state.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MaiWang_LastKingData, MaiWangDataManager.RespondLastKingData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MaiWang_RequestJoin, MaiWangDataManager.RespondJoin);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MaiWang_Support, MaiWangDataManager.RespondSupport);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MaiWang_RequestPageInfo, MaiWangDataManager.RespondPageInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MaiWang_RequestUIInfo, MaiWangDataManager.RespondUIInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MaiWang_Search, MaiWangDataManager.RespondSearch);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MaiWang_GetRoomID, MaiWangDataManager.RespondKingRoomID);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MaiWang_KingLiveState, MaiWangDataManager.RespondKingLiveState);

        // Three commands with inline handlers: the copy-team reply passes its split text fields to
        // DuoRenFuBenUIlogic.ProcessErrorCode.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_COPYTEAM, delegate(MUSocketConnectEventArgs e)
        {
            AldaRix.GameEngine.DuoRenFuBenUIlogic.ProcessErrorCode(e.fields);
        });
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_UPSKILLLEVEL, delegate(MUSocketConnectEventArgs e)
        {
            // The whole payload, from offset 0 to its full length, is one SCSkillLevelUp, handed
            // to SkillManager's list update.
            SkillManager.UpdateRoleSkillList(DataHelperEx.BytesToObject<Server.Data.SCSkillLevelUp>(e.bytesData, 0, e.bytesData.Length));
        });
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_ACTIVE_SKILL, delegate(MUSocketConnectEventArgs e)
        {
            // The activated skill's payload is deserialized whole, and the skill is added by its
            // database id, skill id and level.
            Server.Data.SkillData skill = DataHelperEx.BytesToObject<Server.Data.SkillData>(e.bytesData, 0, e.bytesData.Length);
            SkillManager.AddSkillData(skill.DbID, skill.SkillID, skill.SkillLevel);
        });

        // Element guard replies go to YSGuardUILogic handlers named after their commands with
        // Response appended.
        RegisterSocketEvent(TCPGameServerCmds.CMD_ELEMENT_GUARD_STONE_LEVEL_UP, YSGuardUILogic.CMD_ELEMENT_GUARD_STONE_LEVEL_UPResponse);
        RegisterSocketEvent(TCPGameServerCmds.CMD_ELEMENT_SOUL_STONE_LEVEL_UP, YSGuardUILogic.CMD_ELEMENT_SOUL_STONE_LEVEL_UPResponse);
        RegisterSocketEvent(TCPGameServerCmds.CMD_ELEMENT_STONE_RECYCLE, YSGuardUILogic.CMD_ELEMENT_STONE_RECYCLEResponse);
        RegisterSocketEvent(TCPGameServerCmds.CMD_ELEMENT_GUARD_MONEY, YSGuardUILogic.CMD_ELEMENT_GUARD_MONEYResponse);
        RegisterSocketEvent(TCPGameServerCmds.CMD_ELEMENT_GUARD_GET_PORPS, YSGuardUILogic.CMD_ELEMENT_GUARD_GET_PORPSResponse);
        RegisterSocketEvent(TCPGameServerCmds.CMD_ELEMENT_GUARD_SET_MAIN, YSGuardUILogic.CMD_ELEMENT_GUARD_SET_MAINResponse);
        RegisterSocketEvent(TCPGameServerCmds.CMD_ELEMENT_GUARD_GET_MAIN_SETTIME, YSGuardUILogic.CMD_ELEMENT_GUARD_GET_MAIN_SETTIMEResponse);

        // Wedding party replies go to WeddingPartyManager handlers that carry RETURN_ and the
        // command's name, spelling included.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARRY_PARTY_QUERY, WeddingPartyManager.RETURN_CMD_SPR_MARRY_PARTY_QUERY);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARRY_PARTY_JOIN, WeddingPartyManager.RETURN_CMD_SPR_MARRY_PARTY_JOIN);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARRY_PARTY_CAN_CREATE_LUXURYPARTY, WeddingPartyManager.RETURN_CMD_SPR_MARRY_PARTY_CAN_CREATE_LUXURYPARTY);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARRY_PARTY_CREATE, WeddingPartyManager.RETURN_CMD_SPR_MARRY_PARTY_CREATE);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARRY_PARTY_PLAYER_JOINNUM, WeddingPartyManager.RETURN_CMD_SPR_MARRY_PARTY_PLAYER_JOINNUM);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARYY_PARTY_LUXURYPARTY_STATUENAME, WeddingPartyManager.RETURN_CMD_SPR_MARYY_PARTY_LUXURYPARTY_STATUENAME);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARYY_PARTY_OPEN_AND_CLOSE, WeddingPartyManager.RETURN_CMD_SPR_MARYY_PARTY_OPEN_AND_CLOSE);

        // The KFLD commands, from map and territory info to the scene's sync and flag positions,
        // go to ShenYuanZhengBaDataManager.
        RegisterSocketEvent(TCPGameServerCmds.CMD_KFLD_GET_MAP_INFO, ShenYuanZhengBaDataManager.RespondGetMapInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_KFLD_GET_LINGDI_INFO, ShenYuanZhengBaDataManager.RespondGetLingDiInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_KFLD_ENTER_LINGDI, ShenYuanZhengBaDataManager.RespondEnterLingDiInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_KFLD_GET_AWARD_INFO, ShenYuanZhengBaDataManager.RespondGetAwardInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_KFLD_SCENE_JIESUAN, ShenYuanZhengBaDataManager.RespondSceneJieSuanInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_KFLD_SCENE_INFO_SYNC, ShenYuanZhengBaDataManager.RespondSceneInfoSync);
        RegisterSocketEvent(TCPGameServerCmds.CMD_KFLD_SCENE_QIZHI_POS, ShenYuanZhengBaDataManager.RespondSceneQiZhiPos);

        // Friend, gift and push replies go to ShareManager.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_QW_REQUIRE_FRIENDS, ShareManager.RespondFriendData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_QW_SEND_LIST, ShareManager.RespondFriendDataInTime);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_QW_SEND_GIFT, ShareManager.RespondZengSongResult);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GET_SEND_QQPUSH_INFO, ShareManager.RespondQQPushInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_SEND_QQPUSH, ShareManager.RespondSendQQPush);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_TENCENT_PRIVILEGE_BYPROTO, ShareManager.RespondPlatInfo);

        // Cross-server arena replies go to KuaFuJingJiChangLogic.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_JINGJI_TIMES_KF, KuaFuJingJiChangLogic.RespondTimesInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_JINGJI_DETAIL_KF, KuaFuJingJiChangLogic.RespondDetailInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_JINGJI_REQUEST_CHALLENGE_KF, KuaFuJingJiChangLogic.RespondChallengeSomeBody);
        // The local challenge command shares RespondChallengeSomeBody with the cross-server one
        // above, so both replies are handled the same way.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_JINGJI_REQUEST_CHALLENGE, KuaFuJingJiChangLogic.RespondChallengeSomeBody);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_JINGJI_CHALLENGEINFO_KF, KuaFuJingJiChangLogic.RespondChallengeInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_JINGJI_SWEEP_KF, KuaFuJingJiChangLogic.RespondSweep);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_JINGJI_KF_GET_RANK, KuaFuJingJiChangLogic.RespondRankList);

        // Element practice replies go to ElementPracticeManager handlers named after their
        // commands with _DownMsg.
        RegisterSocketEvent(TCPGameServerCmds.CMD_KF_ELEMENTSHILIAN_INFO, ElementPracticeManager.CMD_KF_ELEMENTSHILIAN_INFO_DownMsg);
        RegisterSocketEvent(TCPGameServerCmds.CMD_KF_ELEMENTSHILIAN_SCENESSTATECHANGE, ElementPracticeManager.CMD_KF_ELEMENTSHILIAN_SCENESSTATECHANGE_DownMsg);
        RegisterSocketEvent(TCPGameServerCmds.CMD_KF_ELEMENTSHILIAN_BOSSINFO, ElementPracticeManager.CMD_KF_ELEMENTSHILIAN_BOSSINFO_DownMsg);
        RegisterSocketEvent(TCPGameServerCmds.CMD_KF_ELEMENTSHILIAN_MEMBERSCOREINFO, ElementPracticeManager.CMD_KF_ELEMENTSHILIAN_MEMBERSCOREINFO_DownMsg);
        RegisterSocketEvent(TCPGameServerCmds.CMD_KF_ELEMENTSHILIAN_SCORECHANGEINFO, ElementPracticeManager.CMD_KF_ELEMENTSHILIAN_SCORECHANGEINFO_DownMsg);
        RegisterSocketEvent(TCPGameServerCmds.CMD_KF_ELEMENTSHILIAN_AWARDINFO, ElementPracticeManager.CMD_KF_ELEMENTSHILIAN_AWARDINFO_DownMsg);

        // Career transfer and rune replies go to ZhuanZhiDataManager.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_TRANSFER_CAREER_FLUSH, ZhuanZhiDataManager.RecieveCurZhuanZhiData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_TRANSFER_CAREER_SUBMIT, ZhuanZhiDataManager.RecieveSubmitZhuanZhiData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_RUNE_FLUSH, ZhuanZhiDataManager.RecieveRuneData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_RUNE_LEARN, ZhuanZhiDataManager.RecievePutOnRune);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_RUNE_RESET, ZhuanZhiDataManager.RecieveResetRune);

        // YongZheShiLianManager answers the battle data, results, resets, rounds and the entry
        // into the instance.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GETBRAVEDATA, YongZheShiLianManager.RespondServerInfo);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_BRAVEBATTLE_RESULT, YongZheShiLianManager.RespondServerResult);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_REFRESHBRAVEBATTLE, YongZheShiLianManager.RespondResetResult);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_BRAVEBATTLE_ROUND, YongZheShiLianManager.RespondRoundData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_STARTBRAVEBATTLE, YongZheShiLianManager.RespondEnterFuBen);

        // ShenGeJueXingManager answers its five commands with handlers named after them.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GODHOODOPT, ShenGeJueXingManager.CMD_SPR_GODHOODOPT_Respond);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_KEEPCOSTLLSETTING, ShenGeJueXingManager.CMD_SPR_KEEPCOSTLLSETTING_Respond);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GOD_HOOD_WAKEUP, ShenGeJueXingManager.CMD_SPR_GOD_HOOD_WAKEUP_Respond);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GOD_HOOD_WAKEUP_STAGE, ShenGeJueXingManager.CMD_SPR_GOD_HOOD_WAKEUP_STAGE_Respond);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GOD_HOOD_RESET_CD, ShenGeJueXingManager.CMD_SPR_GOD_HOOD_RESET_CD_Respond);

        // RubiksCubeManager also answers the two bag refresh commands, not only the LUOLAN ones.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_KF_LUOLANCHENG_SUBMITTOKENS, RubiksCubeManager.CMD_SPR_KF_LUOLANCHENG_SUBMITTOKENS_DownMsg);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_KF_LUOLANCHENG_RANK, RubiksCubeManager.CMD_SPR_KF_LUOLANCHENG_RANK_DownMsg);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_KF_LUOLAN_NOTIFY_CONFIG, RubiksCubeManager.CMD_SPR_KF_LUOLAN_NOTIFY_CONFIG_DownMsg);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_BAG_REFRESH_GOODS_REQ, RubiksCubeManager.CMD_SPR_BAG_REFRESH_GOODS_REQ_DownMsg);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_BAG_REFRESH_GOODS, RubiksCubeManager.CMD_SPR_BAG_REFRESH_GOODS_DownMsg);

        // Buff additions, removals, updates, status and effects go to NewBuffManager.
        RegisterSocketEvent(TCPGameServerCmds.CMD_BUFF_ADD, NewBuffManager.BUFF_ADDRespond);
        RegisterSocketEvent(TCPGameServerCmds.CMD_BUFF_REMOVE, NewBuffManager.BUFF_REMOVERespond);
        RegisterSocketEvent(TCPGameServerCmds.CMD_BUFF_UPDATE, NewBuffManager.BUFF_UPDATERespond);
        RegisterSocketEvent(TCPGameServerCmds.CMD_BUFF_STATUS, NewBuffManager.BUFF_STATUSRespond);
        RegisterSocketEvent(TCPGameServerCmds.CMD_BUFF_EFFECTS, NewBuffManager.BUFF_EFFECTSRespond);

        // The first three GodHeadManager handlers are static and bound directly as method groups.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SHENGE_REFINING, GodHeadManager.CMD_SHENGE_REFINING_DownMsg);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SHENGE_REFINING_SAVE, GodHeadManager.CMD_SHENGE_REFINING_SAVE_DownMsg);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SHENGE_DATA, GodHeadManager.CMD_SHENGE_DATA_DownMsg);
        // Bound through a lambda, so GodHeadManager.Instance is read each time the command
        // arrives. A method group on Instance would keep the instance that existed at
        // registration, which happens only once per process.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SHENGE_SET_MAIN, delegate(MUSocketConnectEventArgs e) { GodHeadManager.Instance.CMD_SHENGE_SET_MAIN_DownMsg(e); });
        RegisterSocketEvent(TCPGameServerCmds.CMD_SHENGE_ADVANCE, delegate(MUSocketConnectEventArgs e) { GodHeadManager.Instance.CMD_SHENGE_ADVANCE_DownMsg(e); });

        // Babel tower replies go to BaBieTaDataManager.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GET_BABELTOWER_DATA, BaBieTaDataManager.RespondUIData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_BABELTOWER_DAMAGE, BaBieTaDataManager.RespondDamageData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_BABELTOWER_FUBEN_DATA, BaBieTaDataManager.RespondFuBenInitData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GET_BABELTOWER_RANK, BaBieTaDataManager.RespondRankUIData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GET_BABELTOWER_GET_AWARD, BaBieTaDataManager.RespondAwardUIData);

        // The safe mode, SMS and phone binding replies go to SensitiveOperationUILogic.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SENSITIVE_NOTIFY_SAFE_MODE, SensitiveOperationUILogic.RespondSensitive);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SENSITIVE_REQ_SEND_SMS, SensitiveOperationUILogic.RespondSendSMS);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SENSITIVE_REQ_BIND_PHONE_NUM, SensitiveOperationUILogic.RespondBindPhone);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SENSITIVE_REQ_VERIFY_SMS, SensitiveOperationUILogic.RespondVerifySMS);

        // Merged-server info, awards and the merged-server store go to HeFuRecordUpManager.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MERGESERVER_INFOS, HeFuRecordUpManager.CMD_SPR_MERGESERVER_INFOS_DownMsg);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MERGESERVER_AWARD, HeFuRecordUpManager.CMD_SPR_MERGESERVER_AWARD_DownMsg);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_CG_HEFUSTORE_BUY_GOODS, HeFuRecordUpManager.ReturnHeFuHuoDongStoreBuyItem);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_CG_GET_HEFUSTORE_GOODS_INFO, HeFuRecordUpManager.ReturnHeFuHuoDongStoreItemBuyInfo);

        // Mic and room replies go to QiangMaiDataManager.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_QiangMai_WebCastPeopleData, QiangMaiDataManager.RespondOnMicPeopleData);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_QiangMai_StartQiangMai, QiangMaiDataManager.RespondOnMicResult);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_QiangMai_WebCastRoomID, QiangMaiDataManager.RespondRoomID);

        // Soul beast replies go to NewMountAwakenUILogic.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SOUL_BEAST_LIST, NewMountAwakenUILogic.RespondSoulBeastDataList);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SOUL_BEAST_UPGRADE, NewMountAwakenUILogic.RespondSoulBeastUpgrade);
        // The batch upgrade reply shares the single upgrade's handler, so both redraw the same
        // way.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SOUL_BEAST_UPGRADE_BATCH, NewMountAwakenUILogic.RespondSoulBeastUpgrade);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SOUL_BEAST_ADVANCE, NewMountAwakenUILogic.RespondSoulBeastAdvacne);

        // Extraction of goods and experience, and its record, go to GodHeadLianLingManager.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SHENGE_EXTRACT_GOODS, GodHeadLianLingManager.RespondGoodLianLing);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SHENGE_EXTRACT_EXP, GodHeadLianLingManager.RespondExpLianLing);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SHENGE_EXTRACT_INFO, GodHeadLianLingManager.RespondLianLingRecord);

        // Equipment power and refining replies go to EquipRefineData; the awakening reply goes to
        // EquipAwakenData on its own.
        RegisterSocketEvent(TCPGameServerCmds.CMD_EQUIPPOWER_CHANGE, EquipRefineData.CMD_EQUIPPOWER_CHANGE_Respond);
        RegisterSocketEvent(TCPGameServerCmds.CMD_EQUIPAWAKE_TILIAN, EquipRefineData.CMD_EQUIPAWAKE_TILIAN_Respond);
        RegisterSocketEvent(TCPGameServerCmds.CMD_EQUIPAWAKE_TODAYTILIAN, EquipRefineData.CMD_EQUIPAWAKE_TODAYTILIAN_Respond);

        RegisterSocketEvent(TCPGameServerCmds.CMD_EQUIPAWAKE, EquipAwakenData.CMD_EQUIPAWAKE_Respond);

        // Element sprite list and upgrade replies go to YSSpiritManager.
        RegisterSocketEvent(TCPGameServerCmds.CMD_ElEMENT_SPRITE_LIST, YSSpiritManager.RespondElementSpriteDataList);
        RegisterSocketEvent(TCPGameServerCmds.CMD_ElEMENT_SPRITE_UPGRADE, YSSpiritManager.RespondElementSpriteUpgrade);

        // The share box takes the share link reply as registered and the mail detail through the
        // inline deserialization below.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GET_LUCKY_BAG_SHARE_URL, ShareBoxUILogic.RespondShareWXBox);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GETUSERMAILDATA, delegate(MUSocketConnectEventArgs e)
        {
            // The whole payload is one MailData, handed on as deserialized.
            ShareBoxUILogic.RespondMailDetailInfo(DataHelperEx.BytesToObject<Server.Data.MailData>(e.bytesData, 0, e.bytesData.Length));
        });
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_NEW_SHARE_MAIL, ShareBoxUILogic.RespondNewShareMail);

        // PrivilegeMallManager answers its buy and goods-info commands with handlers that keep the
        // store names used by HeFuRecordUpManager.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_SIR_BUY_GOODS, PrivilegeMallManager.ReturnHeFuHuoDongStoreBuyItem);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_SIR_GET_GOODS_INFO, PrivilegeMallManager.ReturnHeFuHuoDongStoreItemBuyInfo);

        // Wing LingYu replies go to LingYuManager.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GET_WINGLINGYU_LIST, LingYuManager.CMD_SPR_GET_WINGLINGYU_LIST_DOWNMSG);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_WINGLINGYU_UPLEVEL, LingYuManager.CMD_SPR_WINGLINGYU_UPLEVEL_DOWNMSG);

        // King of battle joining and entering go to FightTeamFightManager.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_KINGOFBATTLE_JOIN, FightTeamFightManager.RespondJoinKingOfBattle);
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_KINGOFBATTLE_ENTER, FightTeamFightManager.RespondEnterKingOfBattle);

        // The merged-server opening time goes to HeFuHuoDongDataManager.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MERGESERVER_OPENTIME, HeFuHuoDongDataManager.RespondHeFuHuoDongOpenTime);

        // Single commands: a friend's changed data, then the fashion FuLing reply.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_FRIEND_DATA_MODIFY, FriendsManager.RespondFriendItemDataChange);

        RegisterSocketEvent(TCPGameServerCmds.CMD_SURFACE_FULING, FashionFuLingManager.RespondFashionFuLing);

        // The leader's worn looks (roleID:dbID:category[:show]), shown or hidden, before the fashion windows redraw from them.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SURFACE_LOAD, delegate(MUSocketConnectEventArgs e)
        {
            // For example, fields 7:123:2:1 load dbID 123 for role 7 in category 2, shown because
            // fields[3] is 1. When dbID 123 is not among the goods GoodsManager holds, the goods
            // id passes as -1 and the forge star as 0.
            Server.Data.GoodsData gd = GoodsManager.GetGoodsDataByDbID(Convert.ToInt64(e.fields[1]));
            AldaRix.GameEngine.Logic.Global.Data.UpdateSurfaceData(Convert.ToInt32(e.fields[0]), Convert.ToInt64(e.fields[1]), Convert.ToInt32(e.fields[2]),
                Convert.ToInt32(e.fields[3]) == 1, null != gd ? gd.GoodsID : -1, true, -1, null != gd ? gd.Forge_Star : 0);
        });
        RegisterSocketEvent(TCPGameServerCmds.CMD_SURFACE_UNLOAD, delegate(MUSocketConnectEventArgs e)
        {
            // Unloading reads only the role and the dbID from fields 0 and 1.
            AldaRix.GameEngine.Logic.Global.Data.RemoveSurfaceData(Convert.ToInt32(e.fields[0]), Convert.ToInt64(e.fields[1]));
        });
        RegisterSocketEvent(TCPGameServerCmds.CMD_SURFACE_SETTING, delegate(MUSocketConnectEventArgs e)
        {
            // Only fields 0, 1 and 3 are read: role, dbID and the show flag, where 1 means shown
            // and any other number hidden.
            AldaRix.GameEngine.Logic.Global.Data.SetSurfaceDataState(Convert.ToInt32(e.fields[0]), Convert.ToInt64(e.fields[1]), Convert.ToInt32(e.fields[3]) == 1);
        });
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GETALLSHOPINFO, delegate(MUSocketConnectEventArgs e)
        {
            // The whole shop info is replaced by the deserialized payload.
            GameStore.instance.AllShopInfo = DataHelperEx.BytesToObject<Server.Data.AllShopInfoData>(e.bytesData, 0, e.bytesData.Length);
        });
        // The activity tab list (MsgMActivityListRsp), asked as the role enters its map: the activity tab table.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_LIST, delegate(MUSocketConnectEventArgs e)
        {
            // The payload is deserialized whole and passed on to ActivityTabData.
            ActivityTabData.RespondActivityList(DataHelperEx.BytesToObject<Server.Data.MsgMActivityListRsp>(e.bytesData, 0, e.bytesData.Length));
        });
        // The holy shield raised (result:shieldID:exp:expAdded): the leader's shield, then the open window's refresh.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_HOLYSHIELDUP, delegate(MUSocketConnectEventArgs e)
        {
            // roleData is the shared role record, so the writes below change it for every reader.
            Server.Data.RoleData roleData = AldaRix.GameEngine.Logic.Global.Data.roleData;
            // Kept before the new id is written, so the window can be given the previous shield
            // alongside the new one.
            int oldID = roleData.HolyShieldID;
            // A non-zero result returns before anything changes. For example, 0:12:340:40 sets
            // shield 12 with exp 340, then refreshes an open window with 40 added and the previous
            // id.
            if (Convert.ToInt32(e.fields[0]) != 0)
            {
                return;
            }
            roleData.HolyShieldID = Convert.ToInt32(e.fields[1]);
            roleData.HolyShieldExp = Convert.ToInt32(e.fields[2]);
            // The window is looked up by type and refreshed only while open; the role's data has
            // already changed either way.
            HolyShieldUILogic shield = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_HolyShield) as HolyShieldUILogic;
            if (null != shield && shield.isOpen())
            {
                shield.RefreshUI(Convert.ToInt32(e.fields[3]), oldID);
            }
        });
        // The pets on battle (the goods of site 5000, GetBeiZhanPetList; told as the leader enters its map too), which the
        // pets' main window shows.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GETBEIZHANPETLIST, delegate(MUSocketConnectEventArgs e)
        {
            // A null deserialization becomes an empty list, so after this command equipPet is
            // never null, and the pets window below redraws from it.
            AldaRix.GameEngine.Logic.Global.Data.equipPet = DataHelperEx.BytesToObject<System.Collections.Generic.List<Server.Data.GoodsData>>(e.bytesData, 0, e.bytesData.Length)
                ?? new System.Collections.Generic.List<Server.Data.GoodsData>();
            PetFightUILogic pets = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_JingLin_Main) as PetFightUILogic;
            if (null != pets && pets.isOpen())
            {
                pets.RefreshUI(true);
            }
        });
        // The pets' bag (the goods of site 4000, SpriteGetJingLingGoodsDataList, asked beside the pets on battle).
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GETJINGLINGGOODSDATALIST, delegate(MUSocketConnectEventArgs e)
        {
            // Cleared to null, then rebuilt one goods at a time through AddJingLingGoodsData. An
            // empty or null reply leaves the list null, not empty.
            AldaRix.GameEngine.Logic.Global.Data.JingLingGoodsDataList = null;
            foreach (Server.Data.GoodsData pet in DataHelperEx.BytesToObject<System.Collections.Generic.List<Server.Data.GoodsData>>(e.bytesData, 0, e.bytesData.Length)
                ?? new System.Collections.Generic.List<Server.Data.GoodsData>())
            {
                AldaRix.GameEngine.Logic.Global.AddJingLingGoodsData(pet);
            }
        });
        // A pet levelled up (its GoodsData): the pet's record, then the common pet panel shows it (PetCommonUI).
        RegisterSocketEvent((TCPGameServerCmds)TCPGameServerCmd.CMD_SPR_STARUPG, delegate(MUSocketConnectEventArgs e)
        {
            // The command comes from TCPGameServerCmd and is cast to the TCPGameServerCmds the
            // registration takes.
            Server.Data.GoodsData pet = DataHelperEx.BytesToObject<Server.Data.GoodsData>(e.bytesData, 0, e.bytesData.Length);
            System.Collections.Generic.List<Server.Data.GoodsData> pets = AldaRix.GameEngine.Logic.Global.Data.equipPet;
            // The index is -1 when the reply is null, no pets are on battle, or the pet's Id is
            // not among them, and such a pet is ignored.
            int index = null != pet && null != pets ? pets.FindIndex(x => x.Id == pet.Id) : -1;
            if (index < 0)
            {
                return;
            }
            // The new record takes the same slot, keeping the list's order for the windows that
            // read it.
            pets[index] = pet;
            PetCommonUI common = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_PetCommon) as PetCommonUI;
            if (null != common && common.isOpen())
            {
                // isLevelUp is cleared before the panel redraws from the new record and the
                // success view opens.
                common.isLevelUp = false;
                PetCommonUI.UpdateCommonUI(pet);
                common.OpenShengJiSuccess();
            }
        });
        // Goods moved between stores (MsgBagGoodsMoveRsp): out of the source store's list and into the destination's,
        // then the element guard's windows (GoodsManager.Remove/AddSoulStoneByBagID).
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_BAG_MOVE_GOODS, delegate(MUSocketConnectEventArgs e)
        {
            // A null reply, a non-zero error code or missing goods data returns before any store
            // list is touched.
            Server.Data.MsgBagGoodsMoveRsp moved = DataHelperEx.BytesToObject<Server.Data.MsgBagGoodsMoveRsp>(e.bytesData, 0, e.bytesData.Length);
            if (null == moved || moved.m_errorCode != 0 || null == moved.m_goodsData)
            {
                return;
            }
            // MoveStarMark is a static member of PlayZone; when it returns true it has handled the
            // move, and the store lists here are left alone.
            if (MoveStarMark(moved))
            {
                return;
            }
            System.Collections.Generic.List<Server.Data.GoodsData> from = GoodsManager.GetGoodsDataListByBagID(moved.m_src_type);
            Server.Data.GoodsData gd = null != from ? from.Find(x => x.Id == moved.m_goodsDbId) : null;
            CommonBackPackUILogic backpack = CommonBackPackUILogic.CommonBackInstance;
            // When the goods is not in the source list, nothing is removed, but it is still added
            // to the destination below.
            if (null != gd)
            {
                // Store 0 goes through GoodsManager.RemoveGoodsData and an open backpack window;
                // any other store's list is edited directly. from is never null here, since gd was
                // found in it.
                if (moved.m_src_type == 0)
                {
                    GoodsManager.RemoveGoodsData(gd);
                    if (null != backpack && backpack.isOpen())
                    {
                        backpack.RemoveBackpackGoods(gd);
                    }
                }
                else
                {
                    from.Remove(gd);
                }
                // Soul stones are removed by store id for either kind of source.
                GoodsManager.RemoveSoulStoneByBagID(moved.m_src_type, gd, moved.m_goodsDbId);
            }
            // A destination whose list GoodsManager does not return gets nothing. For example, a
            // move from store 0 to a store with a list takes the goods out of the backpack window,
            // then adds it to that list and to the soul stones of that store.
            System.Collections.Generic.List<Server.Data.GoodsData> to = GoodsManager.GetGoodsDataListByBagID(moved.m_dest_type);
            if (null != to)
            {
                to.Add(moved.m_goodsData);
                // The backpack window is told only when the destination is store 0 and the window
                // is open.
                if (moved.m_dest_type == 0 && null != backpack && backpack.isOpen())
                {
                    backpack.AddBackpackGoods(moved.m_goodsData);
                }
                GoodsManager.AddSoulStoneByBagID(moved.m_dest_type, moved.m_goodsData);
            }
        });
        // The prestige medal (ShieldData) as the server tells it: the role's, then the open prestige window shows it, on
        // its data at once, after a raise once its stars have lit (OpenNextDunPai, whose timer redraws).
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_SHIELD_DATA, delegate(MUSocketConnectEventArgs e)
        {
            // The model is updated before InitData refreshes the window's data.
            ShengWangUILogic prestige = TakeShield(e);
            if (null != prestige)
            {
                prestige.UpdateModel();
                prestige.InitData();
            }
        });
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_SHIELD_UP, delegate(MUSocketConnectEventArgs e)
        {
            // The raise shares TakeShield, so the role's medal changes even when no window is
            // open.
            ShengWangUILogic prestige = TakeShield(e);
            if (null != prestige)
            {
                // The window shows the raise through OpenNextDunPai, called with true.
                prestige.OpenNextDunPai(true);
            }
        });
        // The abyss bounty: its list (as the role enters its map, after a refresh or an award) is the task manager's; a
        // taken entry goes in place of the one offered, one given up is offered again.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GET_SYRW_LIST, e => TaskManager.SYSJTaskData = DataHelperEx.BytesToObject<Server.Data.KF_Info>(e.bytesData, 0, e.bytesData.Length));
        // The refresh and award replies carry the whole KF_Info too, and replace it the same way
        // as the list.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_SHUAXINSYRW, e => TaskManager.SYSJTaskData = DataHelperEx.BytesToObject<Server.Data.KF_Info>(e.bytesData, 0, e.bytesData.Length));
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_SHILINGJIANGLI, e => TaskManager.SYSJTaskData = DataHelperEx.BytesToObject<Server.Data.KF_Info>(e.bytesData, 0, e.bytesData.Length));
        // Accepting carries a single KF_TaskData, which UpdateSYSJTaskDate puts in place.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_JIESHOUSYRW, e => TaskManager.UpdateSYSJTaskDate(DataHelperEx.BytesToObject<Server.Data.KF_TaskData>(e.bytesData, 0, e.bytesData.Length)));
        // The given-up entry arrives as its id in fields[0], read with SafeConvertToInt32.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_FANSHENGWU, e => TaskManager.GiveUpTaskDate(AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[0])));
        // An invitation to help with another role's bounty (0:inviterID:taskID:inviterName): its card on the main screen.
        RegisterSocketEvent((TCPGameServerCmds)TCPGameServerCmd.CMD_XUANSHANG_INVITATION, delegate(MUSocketConnectEventArgs e)
        {
            // Only result 0 shows the card. Arguments go in the order inviter id, name, task id,
            // so 0:1001:55:X shows inviter 1001 named X for task 55.
            if (e.fields[0] == "0")
            {
                GameUIFrameLogic.GetInstance().m_MainUILogic.ShowYaoQingTip(YaoQingTipType.XuanShangTask, AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[1]), e.fields[3], AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[2]));
            }
        });
        // The role's asks to buy, which the chat's ask panel shows (ChatManager.requestGoodList).
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_REQUESTBUY_MYGOODLIST, delegate(MUSocketConnectEventArgs e)
        {
            // Replaces the whole list, so a null deserialization leaves it null.
            ChatManager.GetInstance().requestGoodList = DataHelperEx.BytesToObject<System.Collections.Generic.List<Server.Data.RequestBuyGood>>(e.bytesData, 0, e.bytesData.Length);
        });
        // The cross-server world's conditions, kept for the checks that read them (KuaFuMainUILogic.IsKuaFuOpen).
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GET_KUAFU_CONDITION, delegate(MUSocketConnectEventArgs e)
        {
            // Replaced whole; the checks that read it see the latest reply.
            KuaFuMainUILogic.kuaFuCondition = DataHelperEx.BytesToObject<Server.Data.KuaFuCondition>(e.bytesData, 0, e.bytesData.Length);
        });
        // The old secret store's offer (told as the role enters its map, asked and answered by the store): kept, the main
        // screen's button shown while it is open, and the open store redrawn.
        RegisterSocketEvent(TCPGameServerCmds.CMS_SPR_SECRESTORE_INFO, KeepSecretStore);
        // The award reply goes through the same KeepSecretStore as the info, so both replace the
        // stored offer and redraw.
        RegisterSocketEvent(TCPGameServerCmds.CMS_SPR_SECRESTORE_AWARD, KeepSecretStore);
        // The registrations that follow belong to PlayZone and run last, under the same
        // once-per-process flag as everything above.
        RegisterSocialEvents();
        RegisterReaderEvents();
    }

    /// <summary>
    /// The medal told becomes the role's; the prestige window when open.
    /// </summary>
    private static ShengWangUILogic TakeShield(MUSocketConnectEventArgs e)
    {
        // A null medal returns null at once, leaving the role's medal as it was and no window
        // touched.
        ShieldData shield = DataHelperEx.BytesToObject<ShieldData>(e.bytesData, 0, e.bytesData.Length);
        if (null == shield)
        {
            return null;
        }
        // The role's medal changes whether or not the window is open; a window is returned only
        // while open, for the caller to redraw.
        AldaRix.GameEngine.Logic.Global.Data.roleData.MyShieldData = shield;
        ShengWangUILogic prestige = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShengWang) as ShengWangUILogic;
        return null != prestige && prestige.isOpen() ? prestige : null;
    }

    private static void KeepSecretStore(MUSocketConnectEventArgs e)
    {
        // Stored as deserialized, null included, before the main screen reads it in
        // UpdateSecretStore.
        AldaRix.GameEngine.Logic.Global.Data.secreStoreInfo = DataHelperEx.BytesToObject<Server.Data.SecreStoreInfo>(e.bytesData, 0, e.bytesData.Length);
        // The main screen's logic may be absent, so it is checked before its button is updated.
        if (null != GameUIFrameLogic.GetInstance().m_MainUILogic)
        {
            GameUIFrameLogic.GetInstance().m_MainUILogic.UpdateSecretStore();
        }
        SecretStoreUILogic store = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_SecretStore) as SecretStoreUILogic;
        // Redrawn only when the store is open and its UI has finished loading.
        if (null != store && store.isOpen() && store.isUILoadFinish)
        {
            store.InitController();
        }
    }
}
