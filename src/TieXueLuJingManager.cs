/*
 * Holds the static client state for this activity's sign-up and battle flow: whether the role is
 * signed up, the remaining time, the sign-up time and the latest battle result. Request methods
 * send colon-joined command strings through GameUIFrameLogic. The Respond handlers read positional
 * string fields or binary payloads from MUSocketConnectEventArgs and push the values into
 * whichever windows are open. RespondError turns a server status code into hints, dialogs or
 * window state changes. Several of those dialogs send the same sign-up command that RequestJoin
 * sends. GetXmlDataByFightNum picks a config entry by combat-power range.
 */
using System;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using UnityEngine;
using AldaRix.GameEngine.Network;
using AldaRix.Common;
using AldaRix.GameEngine.Utilities;
using Server.Data;
using Share.Protocol;
using AldaRix.GameEngine;

//铁血路径
public class TieXueLuJingManager
{
    /// <summary>
    /// Holds the dialog that was opened most recently; each dialog-opening case replaces it.
    /// </summary>
    public static MsgBoxUILogic msgBoxUI = null;
    private static bool mIsSignUp = false;

    /// <summary>
    /// The setter is private and calls JoiningDataManager.CheckJoinTXLJ on every write. Changes
    /// should go through the property, not the field, so that notification is not skipped.
    /// </summary>
    public static bool IsSignUp
    {
        get { return TieXueLuJingManager.mIsSignUp; }
        private set
        {
            TieXueLuJingManager.mIsSignUp = value;
            JoiningDataManager.CheckJoinTXLJ(value);
        }
    }
    
    /// <summary>
    /// Remaining time, read from field 4 of the server-info reply.
    /// </summary>
    private static int mLastTime = 0;
    public static int LastTime
    {
        get { return TieXueLuJingManager.mLastTime; }
    }

    /// <summary>
    /// The latest result, deserialized in RespondBattleResult; it is replaced only when a result
    /// arrives while the role is on this activity's map.
    /// </summary>
    static IronBloodResultData mRecentResultData;
    public static IronBloodResultData RecentResultData
    {
        get
        {
            return mRecentResultData;
        }
    }
    /// <summary>
    /// Written from field 1 of a successful sign-up reply and from field 6 of the server-info
    /// reply.
    /// </summary>
    static long mSignUpTime = 0;
    public static long SignUpTime
    {
        get
        {
            return mSignUpTime;
        }
    }

    /// <summary>
    /// 处理错误
    /// </summary>
    public static void RespondError(MUSocketConnectEventArgs e)
    {
        // Field 0 is parsed as an int and cast to the enum. A non-numeric value throws, and a code
        // with no matching case leaves all state unchanged.
        BingHuo_Error error = (BingHuo_Error)int.Parse(e.fields[0]);
        
        switch (error)
        {
            case BingHuo_Error.Error_SingUp_Succeed:

                // The time is stored before the flag is set, so a failed parse throws before
                // IsSignUp changes.
                mSignUpTime = long.Parse(e.fields[1]);

                // After a successful sign-up, the sign-up window is closed if it is open, and the
                // activity window is opened.
                IsSignUp = true;
                TieXueLuJingUILogic xBingHuo = GameUIFrameLogic.GetInstance().GetUIInstanceByType(
                    AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TieXueLuJing) as TieXueLuJingUILogic;
                // 更新UI状态
                if (null != xBingHuo && xBingHuo.isOpen())
                {
                    xBingHuo.Close();
                }
                // 跳转到活动UI
                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic, false, false, true);
                break;

            case BingHuo_Error.Error_SingUp_UnSingUpSucceed:
                // Cancelling the sign-up keeps the window open and switches its join button back
                // to the not-joined state.
                IsSignUp = false;

                TieXueLuJingUILogic unsignedWindow = GameUIFrameLogic.GetInstance().GetUIInstanceByType(
                    AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TieXueLuJing) as TieXueLuJingUILogic;
                // 更新UI状态
                if (null != unsignedWindow && unsignedWindow.isOpen())
                {
                    unsignedWindow.SetUIJoinType(false);
                }
                break;

            case BingHuo_Error.Error_SingUp_MatchSucceed:
                // A successful match clears the sign-up flag and only shows a hint.
                IsSignUp = false;
                // 弹出匹配成功提示
                Super.HintMainText(Localization.Get("STR_PIPEICHENGGONGZHENGZAI5044"), 0, MainHintLogic.HintIconType.Goods);
                break;

            case BingHuo_Error.Error_SingUp_Condition:
                IsSignUp = false;

                Super.HintMainText(Localization.Get("STR_BAOMINGSHIBAI5045"), 0, MainHintLogic.HintIconType.Goods);
                break;

            // Already signed up: the flag is not changed here, but the open window is switched to
            // the joined state.
            case BingHuo_Error.Error_SingUp_AlreadySingUp:
                // 弹出您已经报名提示
                Super.HintMainText(Localization.Get("STR_YIJINGBAOMINGQINGNAI5046"), 0, MainHintLogic.HintIconType.Goods);
                
                TieXueLuJingUILogic signedWindow = GameUIFrameLogic.GetInstance().GetUIInstanceByType(
                    AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TieXueLuJing) as TieXueLuJingUILogic;
                if (null != signedWindow && signedWindow.isOpen())
                {
                    signedWindow.SetUIJoinType(true);
                }
                break;

            case BingHuo_Error.Error_SingUp_MustBeTeamLeader:
                // 弹出只有队长才能报名提示
                Super.HintMainText(Localization.Get("STR_ZHIYOUDUICHANGYOUQUAN5047"), 0, MainHintLogic.HintIconType.Goods);
                break;

            case BingHuo_Error.Error_SingUp_UnSingUp_TeamLeader:
                // 弹出只有队长才能取消报名提示
                Super.HintMainText(Localization.Get("STR_ZHIYOUDUICHANGYOUQUAN5048"), 0, MainHintLogic.HintIconType.Goods);
                break;

            // In a team, only an information box is shown. Solo, a two-button box appears. Confirm
            // sends the sign-up command built from the role ID with 1 and 1. Cancel sends it with
            // 0 and 0, but only if the role is still signed up.
            case BingHuo_Error.Error_SingUp_NoTimes:
                // 弹出您今日已达最大次数提示
                if (TeamManager.IsInTeam(Global.Data.roleData.RoleID))
                {
                    msgBoxUI = TMUITool.MessageBoxStyle1(Localization.Get("STR_JINRIYIDAZUIDA5049"));
                }
                else
                {
                    String info = Localization.Get("STR_JINRIYIDAZUIDA5049");
                    UIEventListener.VoidDelegate _func = delegate(UnityEngine.GameObject g)
                    {
                        //单人报名 组队
                        String CMD_str = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, 1, 1);
                        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_IRONBLOOD_SINGUP, CMD_str);
                    };

                    UIEventListener.VoidDelegate _func2 = delegate(UnityEngine.GameObject g)
                    {
                        if (IsSignUp)
                        {
                            String CMD_str = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, 0, 0);
                            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_IRONBLOOD_SINGUP, CMD_str);
                        }
                    };
                    msgBoxUI = TMUITool.MessageBox(info, _func,
                        _func2, string.Empty, string.Empty, true);
                    msgBoxUI.SetParam(new int[] { -1, 0 });
                }
                break;

            // Same flow as the previous case, except the message is formatted with field 1 from
            // the server.
            case BingHuo_Error.Error_SingUp_OtherPlayer_NoTimes:
                // 弹出队伍中有些人已超过最大次数提示
                if (TeamManager.IsInTeam(Global.Data.roleData.RoleID))
                {
                    msgBoxUI = TMUITool.MessageBoxStyle1(
                        string.Format(Localization.Get("STR_YIDAZUIDASHOUYI5050"), e.fields[1]));
                }
                else
                {
                    String info = string.Format(Localization.Get("STR_YIDAZUIDASHOUYI5050"), e.fields[1]);
                    UIEventListener.VoidDelegate _func = delegate(UnityEngine.GameObject g)
                    {
                        //单人报名 组队
                        String CMD_str = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, 1, 1);
                        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_IRONBLOOD_SINGUP, CMD_str);
                    };

                    UIEventListener.VoidDelegate _func2 = delegate(UnityEngine.GameObject g)
                    {
                        if (IsSignUp)
                        {
                            String CMD_str = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, 0, 0);
                            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_IRONBLOOD_SINGUP, CMD_str);
                        }
                    };
                    msgBoxUI = TMUITool.MessageBox(info, _func,
                        _func2, string.Empty, string.Empty, true);
                    msgBoxUI.SetParam(new int[] { -1, 0 });
                }
                break;

            case BingHuo_Error.Error_SingUp_TeamMemberLevelLimite:
                // 弹出队伍中有些人未达到等级要求
                msgBoxUI = TMUITool.MessageBoxStyle1(string.Format(Localization.Get("STR_WANJIADENGJIBUFU5051"), e.fields[1]));
                break;

            case BingHuo_Error.Error_SingUp_NoReachTime:
                // 活动还未开放
                TieXueLuJingUILogic notOpenWindow = GameUIFrameLogic.GetInstance().GetUIInstanceByType(
                    AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TieXueLuJing) as TieXueLuJingUILogic;
                // Activity not open yet: the window, if open, is reset to not-joined, then the
                // hint is shown.
                if (null != notOpenWindow && notOpenWindow.isOpen())
                {
                    notOpenWindow.SetUIJoinType(false);
                }
                Super.HintMainText(Localization.Get("STR_HUODONGSHANGWEIKAIQI5052"), 0, MainHintLogic.HintIconType.Goods);
                break;
        }
    }

    /// <summary>
    /// Confirm re-enters through the team handler when the current team target is this activity;
    /// otherwise it sends a join request. Cancel has no callback.
    /// </summary>
    public static void RespondTieXueTeamChange(MUSocketConnectEventArgs e)
    {
        string info = Localization.Get("STR_DUIWUGAIBIANQINGZHONG5126");
        UIEventListener.VoidDelegate _func = delegate(UnityEngine.GameObject g)
        {
            if (TeamUIManager.CurTeamTarget == (int)ActivityTeamType.TieXueLuJing)
            {
                TeamUIManager.TeamEnterHandler((int)ActivityTeamType.TieXueLuJing);
            }
            else
            {
                RequestJoin(true);
            }
        };
        msgBoxUI = TMUITool.MessageBox(info, _func,
            null, Localization.Get("STR_BAOMING5055"), Localization.Get("STR_Common_Cancel"), true);
        msgBoxUI.SetParam(new int[] { -1, 0 });
    }

    /// <summary>
    /// A join sends the role ID with 1 and 0; a withdrawal sends it with 0 and 0.
    /// </summary>
    public static void RequestJoin(bool isJoin)
    {
        String CMD_str = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, isJoin ? 1 : 0, isJoin ? 0 : 0);

        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_IRONBLOOD_SINGUP, CMD_str);
    }

    public static void RequestServerInfo()
    {
        // Sends nothing unless the game is in play.
        if (!Global.Data.PlayGame)
        {
            return;
        }
        // The query carries only the role ID.
        String CMD_str = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);

        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_IRONBLOOD_QUERY_POINT_INFO, CMD_str);
    }

    public static void RespondServerInfo(MUSocketConnectEventArgs e)
    {
        // Reply layout: fields 0, 1 and 3 are ints and field 2 is a string for SetUIInfo. Field 4
        // is the remaining time, field 5 equal to "1" means signed up, and field 6 is the sign-up
        // time. The state is stored before any window is touched.
        mLastTime = int.Parse(e.fields[4]);
        IsSignUp = String.Equals(e.fields[5], "1");

        TieXueLuJingUILogic xBingHuo = GameUIFrameLogic.GetInstance().GetUIInstanceByType(
            AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TieXueLuJing) as TieXueLuJingUILogic;
        // The sign-up window is not refreshed while the current scene class is DragonBattle.
        if (null != xBingHuo && xBingHuo.isOpen()
            && Global.GetMapSceneUIClass(-1) != SceneUIClasses.DragonBattle)
        {
            xBingHuo.SetUIInfo(int.Parse(e.fields[0]),
                                int.Parse(e.fields[1]),
                                e.fields[2],
                                int.Parse(e.fields[3]),
                                mLastTime,
                                IsSignUp);
        }


        // 更新活动界面倒计时
        ActityBaseUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(
            AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic) as ActityBaseUILogic;
        if (null != logic && logic.isOpen())
        {
            // The activity entry receives 0 and the remaining time joined with ':'.
            string time = TMTools.GetStringWithSplitStr(":", 0, mLastTime);
            logic.UpdateTheItem(ActivityTeamType.TieXueLuJing, time);
        }

        // Stored last, so if an earlier parse throws, the previous sign-up time is kept.
        mSignUpTime = long.Parse(e.fields[6]);
    }

    public static void RespondBattleInfo(MUSocketConnectEventArgs e)
    {
        TieXueLuJingInfoLogic textXueUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TieXueLuJingInfo) as TieXueLuJingInfoLogic;
        // The reply is ignored unless the info window is open and the current scene class is this
        // activity's.
        if (null != textXueUILogic && textXueUILogic.isOpen() && 
            Global.GetMapSceneUIClass(-1) == SceneUIClasses.TieXueLuJing)
        {
            BH_Battle_Side side = (BH_Battle_Side)(int.Parse(e.fields[0]));
            int cx = 0;
            int cy = 0;
            // Fields 12 and 13 are read only when there are at least 14 fields; otherwise both
            // coordinates stay 0.
            if (e.fields.Length > 13)
            {
                cx = Global.SafeConvertToInt32(e.fields[12]);
                cy = Global.SafeConvertToInt32(e.fields[13]);
            }
            // The second and third arguments are always -1, so fields 1 and 2 of the reply are not
            // read.
            textXueUILogic.SetData(side,
                                    -1, -1,
                                    double.Parse(e.fields[3]),
                                    double.Parse(e.fields[4]),
                                    int.Parse(e.fields[5]), int.Parse(e.fields[6]),
                                    int.Parse(e.fields[7]), int.Parse(e.fields[8]), int.Parse(e.fields[9]), cx, cy);

            // When field 10 is 1, the scene is initialized in mode 1 with field 11 as its second
            // argument.
            if (int.Parse(e.fields[10]) == 1)
            {
                textXueUILogic.SceneInit(1, int.Parse(e.fields[11]));
            }
        }
    }

    public static void RespondBraodCast(MUSocketConnectEventArgs e)
    {
        // The payload is binary, not fields; a null result from deserialization is ignored.
        WarBroadcastData broadcast = DataHelperEx.BytesToObject<WarBroadcastData>(e.bytesData, 0, e.bytesData.Length);
        if (null == broadcast) return;
        Battle_BroadCast_Type type = (Battle_BroadCast_Type)broadcast.type;
        // Kill-count broadcasts only update the main UI counter and return before the GodLike
        // window is touched.
        if (type == Battle_BroadCast_Type.Type_KillCount)
        {
            int killCount = broadcast.killNum;
            MainUILogic mainLogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
            if (null != mainLogic && mainLogic.isOpen())
            {
                mainLogic.SetContinueKillCount(killCount);
            }
            return;
        }
        GodLikeUILogic godlikelogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(
            AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_GodLike) as GodLikeUILogic;
        // If the GodLike window is missing or closed, it is opened and its instance is fetched
        // again; if that still fails, the broadcast is dropped.
        if (null == godlikelogic || !godlikelogic.isOpen())
        {
            TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_GodLike, true, false, true);
            godlikelogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(
                AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_GodLike) as GodLikeUILogic;
            if (null == godlikelogic) return;
        }
        // ContinueKill, EndTargetContinueKill, GuangMu and FirstKill each queue a copy of the
        // broadcast and call TweenFinish. BossBeHert and ZLMonster do nothing beyond opening the
        // window.
        switch (type)
        {
            case Battle_BroadCast_Type.Type_ContinueKill:
                {
                    GodLikeData data = new GodLikeData();
                    data.Copy(broadcast);
                    godlikelogic.dataQueue.Enqueue(data);
                    godlikelogic.TweenFinish();
                }
                break;
            case Battle_BroadCast_Type.Type_EndTargetContinueKill:
                {
                    GodLikeData data = new GodLikeData();
                    data.Copy(broadcast);
                    godlikelogic.dataQueue.Enqueue(data);
                    godlikelogic.TweenFinish();
                }
                break;
            case Battle_BroadCast_Type.Type_BossBeHert:
                {
                }
                break;
            case Battle_BroadCast_Type.Type_GuangMu:
                {
                    GodLikeData data = new GodLikeData();
                    data.Copy(broadcast);
                    godlikelogic.dataQueue.Enqueue(data);
                    godlikelogic.TweenFinish();
                }
                break;
            case Battle_BroadCast_Type.Type_ZLMonster:
                {
                }
                break;
            case Battle_BroadCast_Type.Type_FirstKill:
                {
                    GodLikeData data = new GodLikeData();
                    data.Copy(broadcast);
                    godlikelogic.dataQueue.Enqueue(data);
                    godlikelogic.TweenFinish();
                }
                break;
        }
    }

    public static void RespondBattleStartTime(MUSocketConnectEventArgs e)
    {
        TieXueLuJingInfoLogic textXueUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TieXueLuJingInfo) as TieXueLuJingInfoLogic;

        // Does nothing if no instance exists. If the instance exists but is closed, the window is
        // opened and the instance is fetched again before field 0 is applied as the countdown.
        if (null != textXueUILogic)
        {
            if (!textXueUILogic.isOpen())
            {
                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TieXueLuJingInfo, true, false, true);
            }

            textXueUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TieXueLuJingInfo) as TieXueLuJingInfoLogic;

            int time = int.Parse(e.fields[0]);
            textXueUILogic.SetTimeToBegin(time);
        }
    }

    public static void RespondBattleResult(MUSocketConnectEventArgs e)
    {
        // Results that arrive off this activity's map are discarded without being stored.
        if (Global.GetMapSceneUIClass(-1) != SceneUIClasses.TieXueLuJing)
        {
            return;
        }

        mRecentResultData = DataHelperEx.BytesToObject<IronBloodResultData>(e.bytesData, 0, e.bytesData.Length);
        TieXueLuJingInfoLogic textXueUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TieXueLuJingInfo) as TieXueLuJingInfoLogic;
        if (null != textXueUILogic && textXueUILogic.isOpen())
        {
            // Switches the open info window into scene mode 2.
            textXueUILogic.SceneInit(2);
        }
        // After 3 seconds, the settlement window is opened once through a delayed callback.
        float time = 3;
        UIHelper.DelayInvokeOnlyOnce(time,
        (object s, EventArgs e1) =>
        {
            TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TieXueJieSuanUI, true, true, true);
        });
    }
   
    /// <summary>
    /// Walks the config table in its enumeration order and skips null and NewPlayerTask entries.
    /// ZhanLiLimit is read as "min,max" with inclusive bounds, and a max of -1 means no upper
    /// limit. For example, "1000,-1" matches 5000. The first matching entry is returned, or null if
    /// none match. A limit string without a comma throws.
    /// </summary>
    public static IronBloodVO GetXmlDataByFightNum(int fightNum)
    {
        var dics = IronBloodVO.GetEnumrator();

        while (dics.MoveNext())
        {
            IronBloodVO vo = dics.Current.Value;

            if (vo == null || vo.NewPlayerTask)
            {
                continue;
            }

            string[] limits = vo.ZhanLiLimit.Split(',');
            int min = Convert.ToInt32(limits[0]);
            int max = Convert.ToInt32(limits[1]);
            max = max == -1 ? int.MaxValue : max;

            if (fightNum >= min && fightNum <= max)
            {
                return vo;
            }

        }

        return null;
    }
}
