/*
 * Keeps the player's sign-up state for the DragonBattle activity in static fields and turns server
 * replies into that state and into window updates. Request methods send the sign-up and info-query
 * commands with the role id. The Respond methods read the reply's string fields or deserialize its
 * bytes, and store the remaining count, sign-up time and latest result. They then refresh the
 * activity windows, some only when already open, while the broadcast, info and settlement windows
 * get opened here. Every write to IsSignUp goes through its setter, so the JoiningDataManager
 * notification follows each change.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Share.Protocol;

public class DragonBattleManager
{

    static private bool mIsSignUp;
    /// <summary>
    /// 是否已经报名成功
    /// </summary>
    static public bool IsSignUp
    {
        get
        {
            return mIsSignUp;
        }
        private set
        {
            mIsSignUp = value;

            // The notification runs on every assignment, including when the value is unchanged,
            // such as on a repeated info reply.
            JoiningDataManager.CheckJoinDragonBattle(value);
        }
    }

    static private int mLastTime;
    /// <summary>
    /// 报名的剩余次数
    /// </summary>
    static public int LastTime { get { return mLastTime; } }

    static private IronBloodResultData mRecentResultData;
    /// <summary>
    /// 最近一场的战斗结果
    /// </summary>
    static public IronBloodResultData RecentResultData { get { return mRecentResultData; } }

    static private long mSignUpTime;
    /// <summary>
    /// 报名时间
    /// </summary>
    static public long SignUpTime { get { return mSignUpTime; } }

    /// <summary>
    /// Holds the most recent box opened by RespondError or RespondTieXueTeamChange; each new box
    /// replaces the reference.
    /// </summary>
    static public MsgBoxUILogic msgBoxUI;

    /// <summary>
    /// 响应切入铁血请求的回调
    /// </summary>
    /// <param name="e"></param>
    static public void RespondError(MUSocketConnectEventArgs e)
    {
        // fields[0] carries the result code. Some cases also read fields[1], either as the sign-up
        // time or as a value formatted into the message. Codes not listed here are ignored.
        BingHuo_Error error = (BingHuo_Error)(int.Parse(e.fields[0]));
        switch (error)
        {
            case BingHuo_Error.Error_SingUp_Succeed:                                   //报名成功
                // The time is stored before IsSignUp is set, so it is already current when the
                // setter's notification runs.
                DragonBattleManager.mSignUpTime = long.Parse(e.fields[1]);
                DragonBattleManager.IsSignUp = true;
                // On success the battle window is closed if open, and the base activity window is
                // opened in its place.
                DragonBattleUILogic tmpLogic0 = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_DragonBattle) as DragonBattleUILogic;
                if (tmpLogic0 != null && tmpLogic0.isOpen())
                {
                    tmpLogic0.Close();
                }
                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic);
                break;
            case BingHuo_Error.Error_SingUp_UnSingUpSucceed:                           //取消报名成功
                DragonBattleManager.IsSignUp = false;
                // The open battle window has its join button reset.
                DragonBattleUILogic tmpLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_DragonBattle) as DragonBattleUILogic;
                if (tmpLogic != null && tmpLogic.isOpen())
                {
                    tmpLogic.SetUIJoinType(false);
                }
                break;
            case BingHuo_Error.Error_SingUp_MatchSucceed:                              //匹配成功，报名失败
                DragonBattleManager.IsSignUp = false;
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_PIPEICHENGGONGZHENGZAI5044"));
                break;
            case BingHuo_Error.Error_SingUp_Condition:                                 //报名失败，玩家条件不足
                DragonBattleManager.IsSignUp = false;
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BAOMINGSHIBAI5045"));
                break;
            case BingHuo_Error.Error_SingUp_AlreadySingUp:                             //已经报名的情况
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_YIJINGBAOMINGQINGNAI5046"));

                // An already-signed-up reply passes true to SetUIJoinType on the open battle
                // window.
                DragonBattleUILogic tmpLogic1 = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_DragonBattle) as DragonBattleUILogic;
                if (tmpLogic1 != null && tmpLogic1.isOpen())
                {
                    tmpLogic1.SetUIJoinType(true);
                }
                break;
            case BingHuo_Error.Error_SingUp_MustBeTeamLeader:                          //非队长玩家发起的取消请求
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHIYOUDUICHANGYOUQUAN5047"));
                break;
            case BingHuo_Error.Error_SingUp_UnSingUp_TeamLeader:                       //队长已经取消报名
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHIYOUDUICHANGYOUQUAN5048"));
                break;
            case BingHuo_Error.Error_SingUp_NoTimes:                                   //玩家当天已经满次数
                // A player in a team gets only a one-button notice. A player outside a team gets a
                // box: confirm resends the sign-up with both flags 1, and cancel withdraws with
                // both flags 0, but only while still signed up.
                if (TeamManager.IsInTeam(AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID))
                {
                    msgBoxUI = TMUITool.MessageBoxStyle1(Localization.Get("STR_JINRIYIDAZUIDA5049"));
                }
                else
                {
                    msgBoxUI = TMUITool.MessageBox(Localization.Get("STR_JINRIYIDAZUIDA5049"), (go) =>
                    {
                        string msg = TMTools.GetStringWithSplitStr(":", AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID, 1, 1);
                        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_DRAGONCASTLE_SINGUP, msg);
                    }, (go) =>
                    {
                        if (DragonBattleManager.IsSignUp)
                        {
                            string msg = TMTools.GetStringWithSplitStr(":", AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID, 0, 0);
                            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_DRAGONCASTLE_SINGUP, msg);
                        }
                    });
                    msgBoxUI.SetParam(new int[2] { -1, 0 });
                }
                break;
            case BingHuo_Error.Error_SingUp_OtherPlayer_NoTimes:                       //队伍中有玩家超出当天限定次数
                if (TeamManager.IsInTeam(AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID))
                {
                    msgBoxUI = TMUITool.MessageBoxStyle1(string.Format(Localization.Get("STR_YIDAZUIDASHOUYI5050"), e.fields[1]));
                }
                else
                {
                    // Uses the same split as the previous case, with fields[1] formatted into the
                    // text. Here the box has no cancel action.
                    msgBoxUI = TMUITool.MessageBox(string.Format(Localization.Get("STR_YIDAZUIDASHOUYI5050"), e.fields[1]), (go) =>
                    {
                        string msg = TMTools.GetStringWithSplitStr(":", AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID, 1, 1);
                        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_DRAGONCASTLE_SINGUP, msg);
                    }, null);
                    msgBoxUI.SetParam(new int[2] { -1, 0 });
                }
                break;
            case BingHuo_Error.Error_SingUp_TeamMemberLevelLimite:                     //玩家或队伍中有玩家的等级不足
                msgBoxUI = TMUITool.MessageBoxStyle1(string.Format(Localization.Get("STR_WANJIADENGJIBUFU5051"), e.fields[1]));
                break;
            case BingHuo_Error.Error_SingUp_NoReachTime:                               //不在活动开放时间
                // The open window's join state is set to false before the hint is shown.
                DragonBattleUILogic tmpLogic2 = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_DragonBattle) as DragonBattleUILogic;
                if (tmpLogic2 != null && tmpLogic2.isOpen())
                {
                    tmpLogic2.SetUIJoinType(false);
                }
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HUODONGSHANGWEIKAIQI5052"));
                break;
            case BingHuo_Error.Error_SingUp_MatchNotSucceed:                           //铁血的队伍匹配失败
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_PIPEISHIBAIQINGZHONG5053"));
                break;
            case BingHuo_Error.Error_SingUp_ActiveOver:                                //活动已经结束
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HUODONGYIJINGJIESHU1787"));
                break;
        }
    }

    /// <summary>
    /// 铁血的队伍状态发生变化的情况
    /// </summary>
    /// <param name="e"></param>
    static public void RespondTieXueTeamChange(MUSocketConnectEventArgs e)
    {
        msgBoxUI = TMUITool.MessageBox(Localization.Get("STR_DUIWUGAIBIANQINGZHONG5054"), (go) =>
        {
            // Confirm re-enters through team matching when the team target is 23, and otherwise
            // sends a solo sign-up; cancel does nothing.
            if (TeamUIManager.CurTeamTarget == 23)
            {
                TeamUIManager.TeamEnterHandler(23);
            }
            else
            {
                RequestJoin(true);
            }
        }, null, Localization.Get("STR_BAOMING5055"), Localization.Get("STR_Common_Cancel"));
    }

    static public void RequestJoin(bool isJoin)
    {
        // The message is the role id, then 1 to join or 0 to withdraw, then a second flag that is
        // 0 in both cases. RespondError's retry boxes send 1 for that flag when confirming.
        string msg = TMTools.GetStringWithSplitStr(":", AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID,
            (isJoin ? 1 : 0), (isJoin ? 0 : 0));
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_DRAGONCASTLE_SINGUP, msg);
    }

    /// <summary>
    /// 请求查询活动的信息
    /// </summary>
    static public void RequestServerInfo()
    {
        // No query is sent unless the game is in the playing state.
        if (!AldaRix.GameEngine.Logic.Global.Data.PlayGame) return;

        string msg = TMTools.GetStringWithSplitStr(":", AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_DRAGONCASTLE_QUERY_POINT_INFO, msg);
    }

    /// <summary>
    /// 响应铁血查询活动信息的请求
    /// </summary>
    /// <param name="e"></param>
    static public void RespondServerInfo(MUSocketConnectEventArgs e)
    {
        // Reply layout: fields[0]–[3] go to the battle window, [4] is the remaining count, [5] is
        // "1" when signed up, and [6] is the sign-up time. Any other value in [5] reads as not
        // signed up. The sign-up time is stored only after both windows are refreshed.
        mLastTime = int.Parse(e.fields[4]);

        IsSignUp = string.Equals(e.fields[5], "1") ? true : false;

        DragonBattleUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_DragonBattle) as DragonBattleUILogic;
        if (logic != null && logic.isOpen())
        {
            // IsSignUp is set above, so the window receives the value from this reply.
            logic.SetUIInfo(int.Parse(e.fields[0]), int.Parse(e.fields[1]), e.fields[2], int.Parse(e.fields[3]), mLastTime, IsSignUp);
        }

        ActityBaseUILogic baseLaogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic) as ActityBaseUILogic;
        if (baseLaogic != null && baseLaogic.isOpen())
        {
            // The base activity list gets a pair of 0 and the remaining count for its DragonBattle
            // entry.
            string result = TMTools.GetStringWithSplitStr(":", 0, mLastTime);
            baseLaogic.UpdateTheItem(ActivityTeamType.DragonBattle, result);
        }

        //转换时间
        mSignUpTime = long.Parse(e.fields[6]);
    }

    /// <summary>
    /// 响应铁血积分的业务
    /// </summary>
    /// <param name="e"></param>
    static public void RespondBattleInfo(MUSocketConnectEventArgs e)
    {
        DragonBattleInfoLogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_DragonBattleInfo) as DragonBattleInfoLogic;
        if (logic != null && logic.isOpen())
        {
            // fields[0] is the side. fields[1] and [2] are not read, and -1 is passed in their
            // place. [3] and [4] are parsed as doubles and [5]–[9] as ints.
            BH_Battle_Side belongIdx = (BH_Battle_Side)int.Parse(e.fields[0]);
            int score = 0;
            int kickContribution = 0;
            // Score and kick contribution are read only when the reply has at least 14 fields;
            // shorter replies pass 0 for both.
            if (e.fields.Length > 13)
            {
                score = AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[12]);
                kickContribution = AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[13]);
            }
            logic.SetData(belongIdx,
                -1,
                -1,
                double.Parse(e.fields[3]),
                double.Parse(e.fields[4]),
                int.Parse(e.fields[5]),
                int.Parse(e.fields[6]),
                int.Parse(e.fields[7]),
                int.Parse(e.fields[8]),
                int.Parse(e.fields[9]),
                score,
                kickContribution);

            // When fields[10] is 1, SceneInit is also called with 1 and fields[11].
            if (int.Parse(e.fields[10]) == 1)
            {
                logic.SceneInit(1, int.Parse(e.fields[11]));
            }
        }
    }

    /// <summary>
    /// 响应铁血广播的信息
    /// </summary>
    /// <param name="e"></param>
    static public void RespondBraodCast(MUSocketConnectEventArgs e)
    {
        // This payload is deserialized from the raw bytes rather than from fields; a null result
        // ends the handling.
        WarBroadcastData data = DataHelperEx.BytesToObject<WarBroadcastData>(e.bytesData, 0, e.bytesData.Length);
        if (data == null) return;

        Battle_BroadCast_Type bctype = (Battle_BroadCast_Type)data.type;
        if (bctype == Battle_BroadCast_Type.Type_KillCount)     //连斩客户端主界面
        {
            // Kill counts only update the main window's counter, then return before the god-like
            // window is touched.
            int count = data.killNum;
            MainUILogic logic = GameUIFrameLogic.GetInstance().m_MainUILogic;
            if (logic != null && logic.isOpen())
            {
                logic.SetContinueKillCount(count);
            }
            return;
        }

        GodLikeUILogic gLvalue = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_GodLike) as GodLikeUILogic;
        // For every other type the god-like window is opened if it is missing or closed, then
        // looked up again, because the first lookup cannot be used. Handling stops if it still
        // cannot be found.
        if (gLvalue == null || !gLvalue.isOpen())
        {
            TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_GodLike, true, false, true, true);
            gLvalue = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_GodLike) as GodLikeUILogic;
            if (gLvalue == null ) return;
        }
        // Four types enqueue a GodLikeData filled from the broadcast and call TweenFinish on the
        // window; Type_BossBeHert and Type_ZLMonster enqueue nothing.
        switch (bctype)
        {
            case Battle_BroadCast_Type.Type_ContinueKill:       //连斩
                {
                    GodLikeData d = new GodLikeData();
                    d.Copy(data);
                    gLvalue.dataQueue.Enqueue(d);
                    gLvalue.TweenFinish();
                }
                break;
            case Battle_BroadCast_Type.Type_EndTargetContinueKill:  //终结&称号
                {
                    GodLikeData d = new GodLikeData();
                    d.Copy(data);
                    gLvalue.dataQueue.Enqueue(d);
                    gLvalue.TweenFinish();
                }
                break;
            case Battle_BroadCast_Type.Type_BossBeHert:           //击杀Boss
                break;
            case Battle_BroadCast_Type.Type_GuangMu:                //击杀光幕
                {
                    GodLikeData d = new GodLikeData();
                    d.Copy(data);
                    gLvalue.dataQueue.Enqueue(d);
                    gLvalue.TweenFinish();
                }
                break;
            case Battle_BroadCast_Type.Type_ZLMonster:              //召唤出的怪物信息
                break;
            case Battle_BroadCast_Type.Type_FirstKill:               //第一次击杀
                {
                    GodLikeData d = new GodLikeData();
                    d.Copy(data);
                    gLvalue.dataQueue.Enqueue(d);
                    gLvalue.TweenFinish();
                }
                break;
        }
    }

    /// <summary>
    /// 响应4场服开始计时的信息
    /// </summary>
    /// <param name="e"></param>
    static public void RespondBattleStartTime(MUSocketConnectEventArgs e)
    {
        DragonBattleInfoLogic linkInfoLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_DragonBattleInfo) as DragonBattleInfoLogic;
        // Nothing happens when no instance of the info window exists. A closed instance is opened
        // and looked up again before the countdown, in seconds from fields[0], is set.
        if (linkInfoLogic != null)
        {
            if (!linkInfoLogic.isOpen())
            {
                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_DragonBattleInfo, true, false, true, true);
            }
            linkInfoLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_DragonBattleInfo) as DragonBattleInfoLogic; ;
            int secs = int.Parse(e.fields[0]);
            linkInfoLogic.SetTimeToBegin(secs);
        }
    }

    /// <summary>
    /// 响应铁血结算的包
    /// </summary>
    /// <param name="e"></param>
    static public void RespondBattleResult(MUSocketConnectEventArgs e)
    {
        AldaRix.GameFramework.Logic.SceneUIClasses sceneClas = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1);
        // Result packets are ignored unless the current map's scene class is DragonBattle.
        if (sceneClas != AldaRix.GameFramework.Logic.SceneUIClasses.DragonBattle) return;

        // The result is stored in RecentResultData before any window is touched, whether or not
        // the info window is open.
        mRecentResultData = DataHelperEx.BytesToObject<IronBloodResultData>(e.bytesData, 0, e.bytesData.Length);

        //根据铁血是否结算 更改UI
        DragonBattleInfoLogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_DragonBattleInfo) as DragonBattleInfoLogic;
        if (logic != null && logic.isOpen())
        {
            AldaRix.Common.ListView<ActivityAllVO> ob = ActivityShowUIBaseLogic.GetVoData(ActivityTeamType.DragonBattle);
            if (ob != null && ob.Count > 0)
            {
                // Stage 4 takes the ClearTime of the first DragonBattle activity config entry;
                // when there is no entry the call is skipped.
                logic.SceneInit(4, ob[0].ClearTime);
            }
        }
        float time = 3f;
        // The settlement window opens once, 3 seconds later, whether or not the info window was
        // open.
        UIHelper.DelayInvokeOnlyOnce(time, (o, args) =>
        {
            TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TieXueJieSuanUI, true, true, true, true);
        });
    }

    /// <summary>
    /// 通过战力获取铁血活动的XML数据
    /// </summary>
    /// <param name="fightNum"></param>
    /// <returns></returns>
    static public IronBloodVO GetXmlDataByFightNum(int fightNum)
    {
        // Returns the first entry, in the config's enumeration order, that is not a new-player
        // task and whose inclusive ZhanLiLimit range "min,max" contains fightNum. Returns null
        // when none match.
        foreach (var item in IronBloodVO.GetEnumrator())
        {
            IronBloodVO xmlPair = item.Value as IronBloodVO;

            if (xmlPair == null || xmlPair.NewPlayerTask)         //如果属于新手任务的跳过
            {
                continue;
            }

            string[] reqZhanLiAry = xmlPair.ZhanLiLimit.Split(',');
            int zhanLiMin = System.Convert.ToInt32(reqZhanLiAry[0]);
            int zhanLiMax = System.Convert.ToInt32(reqZhanLiAry[1]);
            // A max of -1 means no upper limit. With "1000,-1", a fightNum of 5000 matches because
            // max becomes int.MaxValue.
            zhanLiMax = ((zhanLiMax == -1) ? int.MaxValue : zhanLiMax);
            if (fightNum >= zhanLiMin && fightNum <= zhanLiMax)
            {
                return xmlPair;
            }
        }
        return null;
    }
    
}
