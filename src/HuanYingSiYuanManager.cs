/*
 * Keeps the client-side state for the HuanYingSiYuan activity and handles its server messages.
 * Request methods build colon-separated parameter strings from the role ID and send them through
 * GameUIFrameLogic. The matching Respond methods parse the replies, update the static sign-up
 * flag, counts and caches, and refresh whichever activity windows are open at that moment. Sign-up
 * changes go through the IsSignUp setter so JoiningDataManager is notified. Battle results are
 * converted into the IronBloodResultData shape, and the settlement window opens after a short
 * delay. ClearCache resets the per-session sign-up and result values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using Share.Protocol;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;

public class HuanYingSiYuanManager
{
    #region Events
    /// <summary>
    /// These message-box button handlers are created on first use and then reused. They read role
    /// data only when clicked, so one instance serves every later box.
    /// </summary>
    private static UIEventListener.VoidDelegate noTimesJoinCallback;
    private static UIEventListener.VoidDelegate noTimesCancelCallback;
    private static UIEventListener.VoidDelegate otherNoTimesJoinCallback;
    private static UIEventListener.VoidDelegate otherNoTimesCancelCallback;
    private static UIEventListener.VoidDelegate continueEnterCallback;
    private static UIEventListener.VoidDelegate refuseEnterCallback;
    private static UIEventListener.VoidDelegate teamChangeJoinCallback;
    #endregion

    #region See Also
    /// <summary>
    /// The delayed handler that opens the settlement window. It is created once and reused for
    /// every battle result.
    /// </summary>
    private static EventHandler showResultCallback;
    #endregion

    /// <summary>
    /// 选火1
    /// </summary>
    public const int SideTypeSideRed = 1;

    /// <summary>
    /// 选冰2
    /// </summary>
    public const int SideTypeSideBlue = 2;

    //是否报名幻影寺院
    private static bool mIsSignUp = false;

    /// <summary>
    /// Holds the most recent message box opened by RespondError or RespondTeamChange, and is
    /// replaced each time a new box is shown.
    /// </summary>
    public static MsgBoxUILogic msgBoxUI = null;

    //参与次数
    private static int mJoinTime = 0;

    //获胜次数
    public static int mWinTimes = 0;
    //最近一次的结算数据
    private static IronBloodResultData mRecentResultData = null;
    /// <summary>
    /// The sign-up time as sent by the server in a reply. It is zero until a reply sets it and
    /// again after ClearCache.
    /// </summary>
    private static long mSignUpTime = 0;

    #region Properties
    public static bool IsSignUp
    {
        get { return HuanYingSiYuanManager.mIsSignUp; }
        // Every assignment is forwarded to JoiningDataManager.CheckJoinHYSY, even one that does
        // not change the value. Writing mIsSignUp directly, as ClearCache does, skips that call.
        private set
        {
            mIsSignUp = value;
            JoiningDataManager.CheckJoinHYSY(value);
        }
    }

    public static int JoinTime
    {
        get { return mJoinTime; }
    }

    public static int WinTimes
    {
        get { return mWinTimes; }
        private set { mWinTimes = value; }
    }
    public static IronBloodResultData RecentResultData
    {
        get { return HuanYingSiYuanManager.mRecentResultData; }
    }

    public static long SignUpTime
    {
        get { return HuanYingSiYuanManager.mSignUpTime; }
    }

    /// <summary>
    /// The last decoded battle snapshots. Each reply overwrites them, and they become null when
    /// decoding returns null.
    /// </summary>
    public static HYSYCopyBattleInfo CacheBattleInfo { get; private set; }
    public static HYSYSelfBattleInfo CacheSelfBattleInfo { get; private set; }
    #endregion

	/// <summary>
	/// Resets the sign-up time, join count, last result and sign-up flag. The win count and both
	/// cached battle infos keep their values.
	/// </summary>
	public static void ClearCache()
	{
		mSignUpTime = 0;
		mJoinTime = 0;
		mRecentResultData = null;
		// Writes the field rather than the property, so JoiningDataManager.CheckJoinHYSY is not
		// called here.
		HuanYingSiYuanManager.mIsSignUp = false;
	}
	
	/// <summary>
	/// Builds the settlement view model from the raw result. It fills the local player's own
	/// outcome, copies both side totals, then flattens both sides into one ranked list. A null
	/// input gives a null result.
	/// </summary>
	private static IronBloodResultData ConvertFromHYSYResultData(HYSYResultData data)
    {
        if (data == null)
        {
            return null;
        }

        IronBloodResultData result = new IronBloodResultData();

        HYSYResultInfo mineInfo = null;

        // Looks for the local role ID in the blue list first; the red list is searched only when
        // blue has no match.
        bool isFound = false;
        if (data.nBlueResultList != null)
        {
            for (int i = 0; i < data.nBlueResultList.Count; i++)
            {
                if (data.nBlueResultList[i].nRoleID == Global.Data.RoleID)
                {
                    isFound = true;
                    mineInfo = data.nBlueResultList[i];
                    break;
                }
            }
        }
        if (!isFound && data.nRedResultList != null)
        {
            for (int i = 0; i < data.nRedResultList.Count; i++)
            {
                if (data.nRedResultList[i].nRoleID == Global.Data.RoleID)
                {
                    isFound = true;
                    mineInfo = data.nRedResultList[i];
                    break;
                }
            }
        }

        // If the local player is absent, an error is logged but the result is still returned. Its
        // personal fields keep their defaults, while the team totals and ranking list are still
        // filled.
        if (mineInfo == null)
        {
            MUDebug.LogError("幻影寺院结算信息中没有自己的信息");
        }
        else
        {
            result.bSucceed = mineInfo.nResult;
            result.BattleResultType = mineInfo.nFirstWin;
            result.dicGoods = mineInfo.nAwardGoods;
            result.nBraveAward = mineInfo.nAwardShengWang;
            result.nExpAward = mineInfo.nAwardExp;
            // No money reward is reported for this activity, so it is always zero.
            result.nMoneyAward = 0;
        }

        // Red maps to the fire side and blue maps to the ice side, matching the side tags used in
        // ConvertFrom below.
        result.nFireSidePoint = data.nRedTotalScore;
        result.nIceSidePoint = data.nBlueTotalScore;

        // Blue entries are added before red ones, and each side ranks from 1 by its list position.
        // For example, three blue and two red entries give ranks 1, 2, 3, 1, 2.
        result.pIronBloodResultList = new List<IronBloodResult>();
        if (data.nBlueResultList != null)
        {
            for (int i = 0; i < data.nBlueResultList.Count; i++)
            {
                IronBloodResult r = ConvertFrom(data.nBlueResultList[i], i + 1, BH_Battle_Side.Side_Ice);
                result.pIronBloodResultList.Add(r);
            }
        }
        if (data.nRedResultList != null)
        {
            for (int i = 0; i < data.nRedResultList.Count; i++)
            {
                IronBloodResult r = ConvertFrom(data.nRedResultList[i], i + 1, BH_Battle_Side.Side_Fire);
                result.pIronBloodResultList.Add(r);
            }
        }
        return result;
    }

    /// <summary>
    /// Maps one player's entry. The first-attacker, last-attacker and MVP flags are always false
    /// here. The rank is the caller's 1-based position within that player's side, and a null entry
    /// gives null.
    /// </summary>
    private static IronBloodResult ConvertFrom(HYSYResultInfo data, int rank, BH_Battle_Side side)
    {
        if (data == null)
        {
            return null;
        }
        IronBloodResult result = new IronBloodResult();
        result.bIsFirstAttacker = false;
        result.bIsLastAttacker = false;
        result.bIsMVP = false;
        result.headIconURL = data.nHeadIconURL;
        result.Level = data.nZhuanZhiLv;
        result.nDeadCount = data.nDeadCount;
        result.nKilledMonsterCount = data.nKillCount;
        result.nPaiMing = rank;
        result.nPlayerSide = (int)side;
        result.nRoleID = data.nRoleID;
        result.nSelfPoint = data.nSelfPoint;
        result.Occupation = data.nOccupation;
        result.openid = data.nOpenID;
        // The guild-name slot is filled with the server name looked up by nServerId. It stays
        // unset when server data or that server entry is missing.
        if (Global.Data.ServerData != null)
        {
            BuffServerInfo serverInfo = Global.Data.ServerData.GetServerInfo(data.nServerId);
            if (serverInfo != null)
            {
                result.strGuildName = serverInfo.strServerName;
            }
        }
        result.strRoleName = data.nStrRoleName;
        return result;
    }

    #region Network
    /// <summary>
    /// fields[0] holds the BingHuo_Error code as an integer, and some codes carry an extra value in
    /// fields[1]. Codes not listed here have no effect. A non-numeric field makes int.Parse or
    /// long.Parse throw before any state changes.
    /// </summary>
    public static void RespondError(MUSocketConnectEventArgs e)
    {
        BingHuo_Error error = (BingHuo_Error)int.Parse(e.fields[0]);
        switch (error)
        {
            // On successful sign-up, the time from fields[1] is stored before the flag is set. The
            // activity window is then closed and the cross-server activity window is opened in its
            // place.
            case BingHuo_Error.Error_SingUp_Succeed:
                {
                    mSignUpTime = long.Parse(e.fields[1]);
                    HuanYingSiYuanManager.IsSignUp = true;

                    ActivityHYSYUILogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ActivityHYSY) as ActivityHYSYUILogic;
                    if (ui != null && ui.isOpen())
                    {
                        ui.Close();
                    }

                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_KuaFuActivity, false, false, true, true, null);
                }
                break;
            // After a successful withdrawal, the flag is cleared and an open activity window
            // switches its button back to the not-joined state.
            case BingHuo_Error.Error_SingUp_UnSingUpSucceed:
                HuanYingSiYuanManager.IsSignUp = false;
                ActivityHYSYUILogic actUi = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ActivityHYSY) as ActivityHYSYUILogic;
                if (actUi != null && actUi.isOpen())
                {
                    actUi.SetUIJoinType(false);
                }
                break;
            // A successful match also clears the sign-up flag, because the player is no longer
            // waiting in the queue.
            case BingHuo_Error.Error_SingUp_MatchSucceed:
                HuanYingSiYuanManager.IsSignUp = false;
                Super.HintMainText(Localization.Get("STR_PIPEICHENGGONGZHENGZAI5044"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case BingHuo_Error.Error_SingUp_Condition:
                HuanYingSiYuanManager.IsSignUp = false;
                Super.HintMainText(Localization.Get("STR_BAOMINGSHIBAI5045"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            // The flag is left untouched here. Only an open activity window is switched to the
            // joined state.
            case BingHuo_Error.Error_SingUp_AlreadySingUp:
                Super.HintMainText(Localization.Get("STR_YIJINGBAOMINGQINGNAI5046"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                ActivityHYSYUILogic ackUi = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ActivityHYSY) as ActivityHYSYUILogic;
                if (ackUi != null && ackUi.isOpen())
                {
                    ackUi.SetUIJoinType(true);
                }
                break;
            case BingHuo_Error.Error_SingUp_MustBeTeamLeader:
                Super.HintMainText(Localization.Get("STR_ZHIYOUDUICHANGYOUQUAN5047"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case BingHuo_Error.Error_SingUp_UnSingUp_TeamLeader:
                Super.HintMainText(Localization.Get("STR_ZHIYOUDUICHANGYOUQUAN5048"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            // Inside a team, only an informational box is shown. When solo, a confirm box is shown
            // whose join button sends "roleID:1:1" and whose cancel button sends "roleID:0:0", the
            // cancel only when still signed up.
            case BingHuo_Error.Error_SingUp_NoTimes:
                {
                    if (TeamManager.IsInTeam(Global.Data.roleData.RoleID))
                    {
                        msgBoxUI = TMUITool.MessageBoxStyle1(Localization.Get("STR_JINRIYIDAZUIDA5049"), null, false);
                    }
                    else
                    {
                        string content = Localization.Get("STR_JINRIYIDAZUIDA5049");
                        if (noTimesJoinCallback == null)
                        {
                            noTimesJoinCallback = delegate(GameObject g)
                            {
                                string param = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID,
                                    HuanYingSiYuanManager.SideTypeSideRed, HuanYingSiYuanManager.SideTypeSideRed);
                                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_HYSY_SINGUP, param);
                                return;
                            };
                        }
                        UIEventListener.VoidDelegate join = noTimesJoinCallback;

                        if (noTimesCancelCallback == null)
                        {
                            noTimesCancelCallback = delegate(GameObject g)
                            {
                                if (HuanYingSiYuanManager.IsSignUp)
                                {
                                    string param = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, 0, 0);
                                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_HYSY_SINGUP, param);
                                }
                                return;
                            };
                        }
                        msgBoxUI = TMUITool.MessageBox(content, join, noTimesCancelCallback);
                        // The int array passed to SetParam is stored on the box as given.
                        msgBoxUI.SetParam(new int[] { -1, 0 });
                    }
                }
                break;
            // The same flow as NoTimes, but the text is formatted with fields[1] from the reply
            // and the callbacks are a separate cached pair.
            case BingHuo_Error.Error_SingUp_OtherPlayer_NoTimes:
                if (TeamManager.IsInTeam(Global.Data.roleData.RoleID))
                {
                    msgBoxUI = TMUITool.MessageBoxStyle1(string.Format(Localization.Get("STR_YIDAZUIDASHOUYI5050"), e.fields[1]), null, false);
                }
                else
                {
                    string content = string.Format(Localization.Get("STR_YIDAZUIDASHOUYI5050"), e.fields[1]);
                    if (otherNoTimesJoinCallback == null)
                    {
                        otherNoTimesJoinCallback = delegate(GameObject g)
                        {
                            string param = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID,
                                HuanYingSiYuanManager.SideTypeSideRed, HuanYingSiYuanManager.SideTypeSideRed);
                            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_HYSY_SINGUP, param);
                            return;
                        };
                    }
                    UIEventListener.VoidDelegate join = otherNoTimesJoinCallback;

                    if (otherNoTimesCancelCallback == null)
                    {
                        otherNoTimesCancelCallback = delegate(GameObject g)
                        {
                            if (HuanYingSiYuanManager.IsSignUp)
                            {
                                string param = TMTools.GetStringWithSplitStr(":",
                                    Global.Data.roleData.RoleID, 0, 0);
                                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_HYSY_SINGUP, param);
                            }
                            return;
                        };
                    }
                    msgBoxUI = TMUITool.MessageBox(content, join, otherNoTimesCancelCallback);
                    msgBoxUI.SetParam(new int[] { -1, 0 });
                }
                break;
            // fields[1] is inserted into the level-limit message.
            case BingHuo_Error.Error_SingUp_TeamMemberLevelLimite:
                msgBoxUI = TMUITool.MessageBoxStyle1(string.Format(Localization.Get("STR_WANJIADENGJIBUFU5051"), e.fields[1]), null, false);
                break;
            // The activity has not opened yet, so the join button is reset and a hint is shown.
            // The sign-up flag is not changed.
            case BingHuo_Error.Error_SingUp_NoReachTime:
                {
                    ActivityHYSYUILogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ActivityHYSY) as ActivityHYSYUILogic;
                    if (ui != null && ui.isOpen())
                    {
                        ui.SetUIJoinType(false);
                    }
                    Super.HintMainText(Localization.Get("STR_HUODONGSHANGWEIKAIQI5052"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                break;
            // Each of these failure or ending codes clears the sign-up flag. Only OtherActivity
            // does so without showing any hint.
            case BingHuo_Error.Error_SingUp_MatchNotSucceed:
                HuanYingSiYuanManager.IsSignUp = false;

                Super.HintMainText(Localization.Get("STR_PIPEISHIBAIQINGZHONG5053"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case BingHuo_Error.Error_SingUp_ActiveOver:
                HuanYingSiYuanManager.IsSignUp = false;

                Super.HintMainText(Localization.Get("STR_HUODONGYIJINGJIESHU1787"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case BingHuo_Error.Error_SingUp_OtherActivity:
                HuanYingSiYuanManager.IsSignUp = false;
                break;
            // A cross-server gateway failure hides the rank panel of an open activity window, in
            // addition to showing the hint.
            case BingHuo_Error.Error_HYSY_SendCmdToKuaFuGateFailed:
                {
                    Super.HintMainText(Localization.Get("STR_QINGQIUSHUJUCHUCUO303"), 0,
                         MainHintLogic.HintIconType.Goods, -1, -1);
                    ActivityHYSYUILogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ActivityHYSY) as ActivityHYSYUILogic;
                    if (ui != null && ui.isOpen())
                    {
                        ui.SetRankUIVisible(false);
                    }
                }
                break;
            case BingHuo_Error.InHYSYBattleScene:
                Super.HintMainText(Localization.Get("STR_YIJINGCHUYUHUODONG304"), 0,
                     MainHintLogic.HintIconType.Goods, -1, -1);
                break;
        }
    }

    /// <summary>
    /// The reply payload is not read. A confirm box asks whether to continue entering, and each
    /// button answers through RequestContinueEnterGame.
    /// </summary>
    public static void RespondActivityStatus(MUSocketConnectEventArgs e)
    {

        string str = Localization.Get("STR_NINCANJIADEHUANYING305");
        if (continueEnterCallback == null)
        {
            continueEnterCallback = delegate(GameObject duiCustomMessageBoxObj)
            {
                RequestContinueEnterGame(true);
            };
        }
        UIEventListener.VoidDelegate LeftButtonCallBack = continueEnterCallback;
        if (refuseEnterCallback == null)
        {
            refuseEnterCallback = delegate(GameObject duiCustomMessageBoxObj)
            {
                RequestContinueEnterGame(false);
            };
        }
        TMUITool.MessageBox(str, LeftButtonCallBack, refuseEnterCallback, string.Empty, string.Empty, true, -1, null, null, false);
    }

    /// <summary>
    /// Sends "roleID:1" to continue or "roleID:0" to refuse. The role ID comes from
    /// Global.Data.RoleID, unlike the sign-up requests, which use roleData.RoleID.
    /// </summary>
    public static void RequestContinueEnterGame(bool isJoin)
    {
        string param = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, isJoin ? 1 : 0);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_HYSY_ACTIVITY_STATUS, param);
    }

    /// <summary>
    /// Shows a sign-up prompt after a team change. The activity name is appended in 【】 only when
    /// GetXmlDataByLv finds an entry for the player's level.
    /// </summary>
    public static void RespondTeamChange(MUSocketConnectEventArgs e)
    {
        string actName = string.Empty;
        ActivityAllVO open = GetXmlDataByLv(Global.Data.roleData.Level);
        if (open != null)
        {
            actName = string.Format("【{0}】", open.HuoDongName);
        }
        string content = Localization.Get("STR_DUIWUGAIBIANQINGZHONG306") + actName;
        if (teamChangeJoinCallback == null)
        {
            teamChangeJoinCallback = delegate(GameObject g)
            {
                // When TeamUIManager.CurTeamTarget equals 50, entry goes through TeamEnterHandler
                // instead of a direct sign-up request.
                if (TeamUIManager.CurTeamTarget == 50)
                {
                    TeamUIManager.TeamEnterHandler(50);
                }
                else
                {
                    RequestJoin(true);
                }
                return;
            };
        }
        msgBoxUI = TMUITool.MessageBox(content, teamChangeJoinCallback, null, Localization.Get("STR_BAOMING5055"), Localization.Get("STR_Common_Cancel"));
        msgBoxUI.SetParam(new int[] { -1, 0 });
    }
    /// <summary>
    /// Sends "roleID:1:0" to sign up or "roleID:0:0" to withdraw, using the same command as the
    /// message-box callbacks.
    /// </summary>
    public static void RequestJoin(bool isJoin)
    {
        string param = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, isJoin ? 1 : 0, 0);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_HYSY_SINGUP, param);
    }

    /// <summary>
    /// Does nothing unless the game is being played, so it is safe to call before login.
    /// </summary>
    public static void RequestServerInfo()
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        string param = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_HYSY_QUERY_UI_INFO, param);
    }

    /// <summary>
    /// Expected fields, in order: 0 join count, 1 win count, 2 signed-up ("1" means yes), 3 sign-up
    /// time, 4 rank, 5 rank total. They are stored one by one, so a parse failure leaves the
    /// earlier ones already updated.
    /// </summary>
    public static void RespondServerInfo(MUSocketConnectEventArgs e)
    {
        mJoinTime = int.Parse(e.fields[0]);
        mWinTimes = int.Parse(e.fields[1]);
        // Set through the property so JoiningDataManager is notified on every refresh.
        HuanYingSiYuanManager.IsSignUp = (e.fields[2] == "1");
        mSignUpTime = long.Parse(e.fields[3]);
        int rank = int.Parse(e.fields[4]);
        int sumRank = int.Parse(e.fields[5]);
        ActivityHYSYUILogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ActivityHYSY) as ActivityHYSYUILogic;
        if (ui != null && ui.isOpen())
        {
            ui.SetUIDataInfo(mJoinTime,mWinTimes, IsSignUp,rank,sumRank);
        }

        // The cross-server activity list is refreshed too, so its HuanYingSiYuan entry reflects
        // the new state.
        KuaFuActivityUILogic kuafuUi = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_KuaFuActivity) as KuaFuActivityUILogic;
        if (kuafuUi != null && kuafuUi.isOpen())
        {
            kuafuUi.UpdateTheItem(ActivityTeamType.HuanYingSiYuan, string.Empty);
        }
    }

    public static void RequestBattleInfo()
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        string param = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_HYSY_QUERY_BATTLE_INFO, param);
    }

    /// <summary>
    /// The cache is assigned before the null check, so a failed decode clears any earlier snapshot.
    /// The info window is updated only while it is open and the player is in the HuanYingSiYuan
    /// scene.
    /// </summary>
    public static void RespondBattleInfo(MUSocketConnectEventArgs e)
    {
        HYSYCopyBattleInfo info = DataHelperEx.BytesToObject<HYSYCopyBattleInfo>(e.bytesData, 0, e.bytesData.Length);
        CacheBattleInfo = info;
        if (info == null)
        {
            MUDebug.LogError("BattleInfo 为 NULL");
            return;
        }
        HuanYingSiYuanInfoLogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HuanYingSiYuanInfo) as HuanYingSiYuanInfoLogic;
        if (ui != null && ui.isOpen() && Global.GetMapSceneUIClass() == SceneUIClasses.HuanYingSiYuan)
        {
            ui.SetData(info);
        }
    }

    /// <summary>
    /// Mirrors RespondBattleInfo for the player's own statistics, using the same caching and the
    /// same conditions for updating the window.
    /// </summary>
    public static void RespondSelfBattleInfo(MUSocketConnectEventArgs e)
    {
        HYSYSelfBattleInfo info = DataHelperEx.BytesToObject<HYSYSelfBattleInfo>(e.bytesData, 0, e.bytesData.Length);
        CacheSelfBattleInfo = info;
        if (info == null)
        {
            MUDebug.LogError("selfBattleInfo 为 NULL");
            return;
        }
        HuanYingSiYuanInfoLogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HuanYingSiYuanInfo) as HuanYingSiYuanInfoLogic;
        if (ui != null && ui.isOpen() && Global.GetMapSceneUIClass() == SceneUIClasses.HuanYingSiYuan)
        {
            ui.SetSelfData(info);
        }
    }

    /// <summary>
    /// Kill-count broadcasts only update the main UI counter and return early. Every other type
    /// first makes sure the GodLike window is open, and four types then queue a GodLikeData for it.
    /// </summary>
    public static void RespondBraodCast(MUSocketConnectEventArgs e)
    {
        WarBroadcastData data = DataHelperEx.BytesToObject<WarBroadcastData>(e.bytesData, 0, e.bytesData.Length);

        if (data == null)
        {
            return;
        }
        Battle_BroadCast_Type cat = (Battle_BroadCast_Type)data.type;

        if (cat == Battle_BroadCast_Type.Type_KillCount)//连续击杀
        {
            int count = data.killNum;
            MainUILogic muil = GameUIFrameLogic.GetInstance().m_MainUILogic as MainUILogic;
            if (muil != null && muil.isOpen())
            {
                muil.SetContinueKillCount(count);
            }
            return;
        }

        // The window is opened before the switch, even for types such as None or Type_BossBeHert
        // that queue nothing. If it still cannot be found, the broadcast is dropped.
        GodLikeUILogic glUi = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GodLike) as GodLikeUILogic;
        if (glUi == null || !glUi.isOpen())
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GodLike, true, false, true, true, null);
            glUi = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GodLike) as GodLikeUILogic;
            if (glUi == null)
            {
                return;
            }
        }
        switch (cat)
        {
            case Battle_BroadCast_Type.None:
                break;
            case Battle_BroadCast_Type.Type_ContinueKill:
                {
                    GodLikeData gld = new GodLikeData();
                    gld.Copy(data);
                    // TweenFinish is called right after each enqueue for every queued type.
                    glUi.dataQueue.Enqueue(gld);
                    glUi.TweenFinish();
                }
                break;
            case Battle_BroadCast_Type.Type_EndTargetContinueKill:
                {
                    GodLikeData gld = new GodLikeData();
                    gld.Copy(data);
                    glUi.dataQueue.Enqueue(gld);
                    glUi.TweenFinish();
                }
                break;
            case Battle_BroadCast_Type.Type_BossBeHert:
                break;
            case Battle_BroadCast_Type.Type_GuangMu:
                {
                    GodLikeData gld = new GodLikeData();
                    gld.Copy(data);
                    glUi.dataQueue.Enqueue(gld);
                    glUi.TweenFinish();
                }
                break;
            case Battle_BroadCast_Type.Type_ZLMonster:
                break;
            case Battle_BroadCast_Type.Type_FirstKill:
                {
                    GodLikeData gld = new GodLikeData();
                    gld.Copy(data);
                    glUi.dataQueue.Enqueue(gld);

                    glUi.TweenFinish();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Results that arrive outside the HuanYingSiYuan scene are ignored entirely, without storing
    /// anything.
    /// </summary>
    public static void RespondBattleResult(MUSocketConnectEventArgs e)
    {
        SceneUIClasses uiClass = Global.GetMapSceneUIClass();
        if (uiClass != SceneUIClasses.HuanYingSiYuan)
        {
            return;
        }
        HYSYResultData data = DataHelperEx.BytesToObject<HYSYResultData>(e.bytesData, 0, e.bytesData.Length);
        mRecentResultData = ConvertFromHYSYResultData(data);
        HuanYingSiYuanInfoLogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HuanYingSiYuanInfo) as HuanYingSiYuanInfoLogic;
        if (ui != null && ui.isOpen())
        {
            // An open info window is moved to the EndFight state straight away, while the
            // settlement window waits for the delay.
            ui.SceneInit(BattleStates.EndFight, 0);
        }

        // The delay is in seconds, as passed to UIHelper.DelayInvokeOnlyOnce.
        float delay = 3;
        if (showResultCallback == null)
        {
            showResultCallback = delegate(object s, EventArgs e1)
            {
				// The scene is checked again when the delay ends, so leaving within those 3
				// seconds skips the settlement window.
				SceneUIClasses sceneUiClasses = Global.GetMapSceneUIClass();
				if (sceneUiClasses == SceneUIClasses.HuanYingSiYuan)
				{
					TMUITool.UI(E_UIWindows_Type.E_UIWindows_TieXueJieSuanUI, true, true, true, true, null);
				}
            };
        }
        UIHelper.DelayInvokeOnlyOnce(delay, showResultCallback);
    }


    public static void RequestRankInfo()
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }

        string param = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_HYSY_QUERY_RANK, param);
    }

    /// <summary>
    /// The decoded rank data is passed straight to an open activity window, even if it is null.
    /// Nothing is cached.
    /// </summary>
    public static void RespondRankInfo(MUSocketConnectEventArgs e)
    {
        HYSYRankData info = DataHelperEx.BytesToObject<HYSYRankData>(e.bytesData, 0, e.bytesData.Length);
        ActivityHYSYUILogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ActivityHYSY) as ActivityHYSYUILogic;
        if (ui != null && ui.isOpen())
        {
            ui.SetRankInfo(info);
        }
    }

    #endregion


    /// <summary>
    /// Returns the first enumerated activity entry whose ActivityTeam is 8100 and whose level range
    /// includes lv. It returns null when there is no match.
    /// </summary>
    public static ActivityAllVO GetXmlDataByLv(int lv)
    {
        var e = ActivityAllVO.GetEnumrator();
        while (e.MoveNext())
        {
            ActivityAllVO data = e.Current.Value;
            if (data == null)
            {
                continue;
            }
            if (data.ActivityTeam != 8100)
            {
                continue;
            }
            int minL = data.MinLevel;
            int maxL = data.MaxLevel;
            // A MaxLevel of -1 means no upper bound. For example, MinLevel 100 with MaxLevel -1
            // matches lv 350, because maxL becomes int.MaxValue.
            maxL = maxL == -1 ? int.MaxValue : maxL;
            if (lv >= minL && lv <= maxL)
            {
                return data;
            }
        }
        return null;
    }

}
