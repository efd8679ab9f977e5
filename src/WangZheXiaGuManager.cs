/*
 * Keeps client state for a sign-up based battle and handles its server responses. The sign-up
 * flag, sign-up time, last time and latest result are static fields written by the Respond methods
 * and cleared together by ClearAllData. Each Respond method parses e.fields or deserializes
 * e.bytesData, then forwards values to its window only when that window exists, and usually only
 * when it is open. RequestJoin and RequestServerInfo send the matching requests, and
 * GetXmlDataByFightNum picks a BingHuoVO config row by a number range.
 */
using System;
using System.Collections.Generic;
using Server.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Data;
using Share.Protocol;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using AldaRix.Common;

public class WangZheXiaGuManager {
	
	/// <summary>
	/// Maps a monster id to the value that OnMonsterDie passes as the first SetGuangMuState
	/// argument. Monsters without an entry are ignored.
	/// </summary>
	public static Dictionary<int,int> MonsterToGuangMu = new Dictionary<int,int>();

    
    public static void OnMonsterDie(int monsterId)
    {
        //怪物死亡
        if (WangZheXiaGuManager.MonsterToGuangMu.ContainsKey(monsterId))
        {
            Global.Data.GameScene.SetGuangMuState(MonsterToGuangMu[monsterId], 0, false, -1);
        }
    }

    private static bool mIsSignUp = false;
	public static bool IsSignUp {
		get {
			return mIsSignUp;
		}
		
		// Private, so only the Respond handlers and ClearAllData change it. Each assignment calls
		// CheckJoinBHZG, even one that repeats the current value.
		private set {
			mIsSignUp = value;
            JoiningDataManager.CheckJoinBHZG(value);
		}
	}

    /// <summary>
    /// Set from field 4 of the server info response and passed on to the join window.
    /// </summary>
    private static int mLastTime = 0;
    public static int LastTime
    {
        get
        {
            return mLastTime;
        }
    }

    private static IronBloodResultData mRecentResultData = null;
    public static IronBloodResultData RecentResultData
    {
        get{
            return mRecentResultData;
        }
    }


    /// <summary>
    /// Parsed from field 1 of a successful sign-up response or from field 6 of the server info
    /// response.
    /// </summary>
    private static long mSignUpTime = 0;
    public static long SignUpTime
    {
        get
        {
            return mSignUpTime;
        }
    }

    /// <summary>
    /// Resets all four values. Going through IsSignUp also passes false to
    /// JoiningDataManager.CheckJoinBHZG.
    /// </summary>
    public static void ClearAllData()
    {
        IsSignUp = false;
        mSignUpTime = 0;
        mLastTime = 0;
        mRecentResultData = null;
    }

    public static void RespondError(MUSocketConnectEventArgs e)
    {
        ActivityBingHuoUILogic lob;
        // Field 0 selects the case. Only the succeed, other-player and level-limit cases read
        // field 1, and the cases that touch the join window do so only while it is open.
        BingHuo_Error errorType = (BingHuo_Error)int.Parse(e.fields[0]);
        switch (errorType)
        {
            case BingHuo_Error.Error_SingUp_Succeed:
                // The sign-up time is stored before IsSignUp, so it is already current when
                // CheckJoinBHZG runs. The join window is then closed, and the base activity window
                // is shown with false.
                mSignUpTime = long.Parse(e.fields[1]);
                IsSignUp = true;
                lob = (GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WangZheXiaGu) as ActivityBingHuoUILogic);
                if (lob != null && lob.isOpen())
                {
                    lob.Close();
                }
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic, false);
                break;
            case BingHuo_Error.Error_SingUp_UnSingUpSucceed:
                IsSignUp = false;
                lob = (GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WangZheXiaGu) as ActivityBingHuoUILogic);
                if (lob != null && lob.isOpen())
                {
                    lob.SetUIJoinType(false);
                }
                break;
            case BingHuo_Error.Error_SingUp_MatchSucceed:
                // A match success clears IsSignUp and only shows a hint; the join window is not
                // touched.
                IsSignUp = false;
                Super.HintMainText(Localization.Get("STR_PIPEICHENGGONGZHENGZAI5044"));
                break;
            case BingHuo_Error.Error_SingUp_Condition:
                IsSignUp = false;
                Super.HintMainText(Localization.Get("STR_BAOMINGSHIBAI5045"));
                break;
            // IsSignUp is left as it is here, and an open join window is given
            // SetUIJoinType(true).
            case BingHuo_Error.Error_SingUp_AlreadySingUp:
                Super.HintMainText(Localization.Get("STR_YIJINGBAOMINGQINGNAI5046"));
                lob = (GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WangZheXiaGu) as ActivityBingHuoUILogic);
                if (lob != null && lob.isOpen()) {
                    lob.SetUIJoinType(true);
                }
                break;
            case BingHuo_Error.Error_SingUp_MustBeTeamLeader:
                Super.HintMainText(Localization.Get("STR_ZHIYOUDUICHANGYOUQUAN5047"));
                break;
            case BingHuo_Error.Error_SingUp_UnSingUp_TeamLeader:
                Super.HintMainText(Localization.Get("STR_ZHIYOUDUICHANGYOUQUAN5048"));
                break;
            case BingHuo_Error.Error_SingUp_NoTimes:
                string hint = Localization.Get("STR_JINRIYIDAZUIDA5049");
                // Confirm sends CMD_SPR_SINGUP with both flags set to 1. Cancel sends both flags
                // as 0, and only while IsSignUp is true, so a player who is not signed up sends
                // nothing on cancel.
                TMUITool.MessageBox(hint, delegate(UnityEngine.GameObject go) {
                    string content = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, 1, 1);
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_SINGUP, content);
                }, delegate(UnityEngine.GameObject go) {
                    if (IsSignUp)
                    {
                        string content = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, 0, 0);
                        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_SINGUP, content);
                    }
                }, string.Empty, string.Empty).SetParam(-1, 0);
                break;
            case BingHuo_Error.Error_SingUp_OtherPlayer_NoTimes:
                // Same dialog as the previous case, with field 1 formatted into the message text.
                string hintInfo = string.Format(Localization.Get("STR_YIDAZUIDASHOUYI5050"), e.fields[1]);
                TMUITool.MessageBox(hintInfo, delegate(UnityEngine.GameObject go) {
                    string content = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, 1, 1);
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_SINGUP, content);
                }, delegate(UnityEngine.GameObject go) {
                    if (IsSignUp)
                    {
                        string content = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, 0, 0);
                        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_SINGUP, content);
                    }
                }, string.Empty, string.Empty).SetParam(-1, 0);
                break;
            case BingHuo_Error.Error_SingUp_TeamMemberLevelLimite:
                string levelLimiteText = string.Format(Localization.Get("STR_ZHANDOULIGUODIGAO5145"), e.fields[1]);
                // Only a confirm action is given here; the cancel callback is null, so declining
                // sends nothing.
                TMUITool.MessageBox(levelLimiteText, delegate(UnityEngine.GameObject go) {
                    string content = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, 1, 1);
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_SINGUP, content);
                }, null, string.Empty, string.Empty);
                break;
            case BingHuo_Error.Error_SingUp_NoReachTime:
                lob = (GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WangZheXiaGu) as ActivityBingHuoUILogic);
                if (lob != null && lob.isOpen()) {
                    lob.SetUIJoinType(false);
                }
                Super.HintMainText(Localization.Get("STR_HUODONGSHANGWEIKAIQI5052"));
                break;
        }
    }

    /// <summary>
    /// Ignores the response payload and offers a dialog whose confirm calls RequestJoin(true); its
    /// cancel callback is null.
    /// </summary>
    public static void RespondBingHuoTeamChange(MUSocketConnectEventArgs e)
    {
        string hintInfo = Localization.Get("STR_DUIWUGAIBIANQINGZHONG5146");
        TMUITool.MessageBox(hintInfo, delegate(UnityEngine.GameObject go) {
            RequestJoin(true);
        }, null, Localization.Get("STR_BAOMING5055"), Localization.Get("STR_Common_Cancel"));
    }

    public static void RequestJoin(bool isJoin)
    {
        // The third value is 0 in both branches, so the content carries the role id, then 1 to
        // join or 0 to leave, then 0.
        string content = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, isJoin ? 1 : 0, isJoin ? 0 : 0);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_SINGUP, content);
    }

    public static void RequestServerInfo()
    {
        // Returns without sending a request until the game is in play.
        if (!Global.Data.PlayGame) {
            return;
        }
        string content = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_POINT_INFO, content);
    }

    public static void RespondServerInfo(MUSocketConnectEventArgs e)
    {
		// Field layout: fields 0 to 3 go to SetUIInfo, 4 is the last time, 5 equals "1" when
		// signed up, and 6 is the sign-up time. Fields 4 and 5 are stored whether or not the
		// window is open.
		mLastTime = int.Parse(e.fields[4]);
		IsSignUp = string.Equals(e.fields[5],"1");
        ActivityBingHuoUILogic lob = (GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WangZheXiaGu) as ActivityBingHuoUILogic);
        if (lob != null && lob.isOpen()) {
            lob.SetUIInfo(int.Parse(e.fields[0]), int.Parse(e.fields[1]), e.fields[2], int.Parse(e.fields[3]), mLastTime, IsSignUp);
        }

        // Stored last and regardless of the window's state, so SignUpTime stays current even when
        // the window is closed.
        mSignUpTime = long.Parse(e.fields[6]);
    }

    public static void RespondBattleInfo(MUSocketConnectEventArgs e)
    {
        // The whole response is dropped when the info window is absent or closed.
        WangZheXiaGuInfo lob = (GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WangZheXiaGuInfo) as WangZheXiaGuInfo);
        if (lob != null && lob.isOpen()) {
			BH_Battle_Side battleSide = (BH_Battle_Side)int.Parse(e.fields[0]);
			int xuenong = 0;
			int xueLang = 0;
            // Fields 12 and 13 are optional. With at most 13 fields, both values stay 0, and they
            // are read with SafeConvertToInt32 instead of int.Parse.
            if (e.fields.Length > 13) {
                xuenong = Global.SafeConvertToInt32(e.fields[12]);
                xueLang = Global.SafeConvertToInt32(e.fields[13]);
            }
			lob.SetData(battleSide, int.Parse(e.fields[1]), int.Parse(e.fields[2]), double.Parse(e.fields[3]), double.Parse(e.fields[4]), int.Parse(e.fields[5]), int.Parse(e.fields[6]),
			            int.Parse(e.fields[7]), int.Parse(e.fields[8]), int.Parse(e.fields[9]), xuenong, xueLang);
            // Needs at least 12 fields. SceneInit mode 1 takes field 11 as its second argument.
            if (int.Parse(e.fields[10]) == 1)
            {//海灵死亡，则该海灵的血条要隐藏
                lob.SceneInit(1, int.Parse(e.fields[11]));
            }
        }
    }

    public static void RespondBraodCast(MUSocketConnectEventArgs e)
    {
        // A failed deserialize gives null, and the broadcast is dropped.
        WarBroadcastData data = DataHelperEx.BytesToObject<WarBroadcastData>(e.bytesData, 0, e.bytesData.Length);
        if (data == null) {
            return;
        }
        Battle_BroadCast_Type type = (Battle_BroadCast_Type)data.type;

        // The kill count goes only to the main UI and returns before the GodLike window would be
        // opened.
        if (type == Battle_BroadCast_Type.Type_KillCount)
        {
            int killCount = data.killNum;

            MainUILogic mainUI = GameUIFrameLogic.GetInstance().m_MainUILogic;
			if (mainUI != null && mainUI.isOpen()) {
				mainUI.SetContinueKillCount(killCount);
			}
			
			return;
        }

        // Any other type makes sure the GodLike window is open, opening it and fetching it again
        // if needed. BossBeHert, ZLMonster and unlisted types still open it but queue nothing.
        GodLikeUILogic lob = (GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GodLike) as GodLikeUILogic);
        if (lob == null || !lob.isOpen()) {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GodLike);
            lob = (GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GodLike) as GodLikeUILogic);
            if (lob == null)
            {
                return;
            }
        }

        switch (type)
        {
            // Each queued type enqueues its own GodLikeData copy of the broadcast and then calls
            // TweenFinish to advance the window.
            case Battle_BroadCast_Type.Type_ContinueKill:
                GodLikeData continueKillData = new GodLikeData();
                continueKillData.Copy(data);
                lob.dataQueue.Enqueue(continueKillData);
                lob.TweenFinish();
                break;
            case Battle_BroadCast_Type.Type_EndTargetContinueKill:
                GodLikeData endContinueKillData = new GodLikeData();
                endContinueKillData.Copy(data);
                lob.dataQueue.Enqueue(endContinueKillData);
                lob.TweenFinish();
                break;
            case Battle_BroadCast_Type.Type_BossBeHert:
                break;
            case Battle_BroadCast_Type.Type_GuangMu:
                GodLikeData guangMuData = new GodLikeData();
                guangMuData.Copy(data);
                lob.dataQueue.Enqueue(guangMuData);
                lob.TweenFinish();
                break;
            case Battle_BroadCast_Type.Type_ZLMonster:
                break;
            case Battle_BroadCast_Type.Type_FirstKill:
                GodLikeData firstKillData = new GodLikeData();
                firstKillData.Copy(data);
                lob.dataQueue.Enqueue(firstKillData);
                lob.TweenFinish();
                break;
            default:
                break;
        }
    }

    public static void RespondBattleStartTime(MUSocketConnectEventArgs e)
    {
        WangZheXiaGuInfo lob = (GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WangZheXiaGuInfo) as WangZheXiaGuInfo);
        // Only an existing window instance is used. A closed one is opened and fetched again
        // before field 0 sets the time to begin.
        if (lob != null)
        {
            if (!lob.isOpen())
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_WangZheXiaGuInfo);
            }
            lob = (GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WangZheXiaGuInfo) as WangZheXiaGuInfo);
            int beginTime = int.Parse(e.fields[0]);
            lob.SetTimeToBegin(beginTime);
        }
    }

    //告诉GUI 战斗结束了
    public static void RespondBattleResult(MUSocketConnectEventArgs e)
    {
		// Results are handled only in the WangZheXiaGu scene. Elsewhere the response is ignored,
		// and RecentResultData keeps its old value.
		SceneUIClasses scene = Global.GetMapSceneUIClass(-1);
		if (scene!=SceneUIClasses.WangZheXiaGu) {
			return;	
		}
        mRecentResultData = DataHelperEx.BytesToObject<IronBloodResultData>(e.bytesData, 0, e.bytesData.Length);

        WangZheXiaGuInfo lob = (GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WangZheXiaGuInfo) as WangZheXiaGuInfo);
        if (lob != null && lob.isOpen())
        {
            // SceneInit mode 2 is applied only to an open info window.
            lob.SceneInit(2, 0);
        }

        if (mRecentResultData.bSucceed == 2) {//平局
            Super.CgCtrl.TriggleCgEvent(int.Parse(ConfigSystemParam.GetSystemParamByName("BingHuoPing")));
        } else {
            //判断是否扩展CG
            IronBloodResult iBattleResult = mRecentResultData.GetBattleResultByRoleID(Global.Data.RoleID);
            // A player missing from the result list gets no event.
            if (iBattleResult == null) {
                return;
            }
            BH_Battle_Side battleSide = (BH_Battle_Side)iBattleResult.nPlayerSide;
            // bSucceed 1 counts as a win for this player, and any value other than 1 and 2 counts
            // as a loss. The chosen event follows the winning side: an Ice win or a Fire loss
            // picks a Bing key, and a Fire win or an Ice loss picks a Huo key. BattleResultType 0
            // selects the Boss key, and any other value selects the Ji key. Example: Fire side,
            // bSucceed 0, type 1 gives BingJi.
            switch (mRecentResultData.bSucceed) {
                case 1://胜
                    switch (battleSide) {
                        case BH_Battle_Side.Side_Ice:
                            if (mRecentResultData.BattleResultType == 0) {                                
                                Super.CgCtrl.TriggleCgEvent(int.Parse(ConfigSystemParam.GetSystemParamByName("BingBoss")));
                            }else{                                
                                Super.CgCtrl.TriggleCgEvent(int.Parse(ConfigSystemParam.GetSystemParamByName("BingJi")));
                            }
                            break;
                        case BH_Battle_Side.Side_Fire:
                            if (mRecentResultData.BattleResultType == 0) {                                
                                Super.CgCtrl.TriggleCgEvent(int.Parse(ConfigSystemParam.GetSystemParamByName("HuoBoss")));
                            }else{                                
                                Super.CgCtrl.TriggleCgEvent(int.Parse(ConfigSystemParam.GetSystemParamByName("HuoJi")));
                            }
                            break;
                    }
                    break;

                default://败
                    switch (battleSide) {
                        case BH_Battle_Side.Side_Ice:
                            if (mRecentResultData.BattleResultType == 0) {                                
                                Super.CgCtrl.TriggleCgEvent(int.Parse(ConfigSystemParam.GetSystemParamByName("HuoBoss")));
                            }else{                                
                                Super.CgCtrl.TriggleCgEvent(int.Parse(ConfigSystemParam.GetSystemParamByName("HuoJi")));
                            }
                            break;
                        case BH_Battle_Side.Side_Fire:
                            if (mRecentResultData.BattleResultType == 0) {                                
                                Super.CgCtrl.TriggleCgEvent(int.Parse(ConfigSystemParam.GetSystemParamByName("BingBoss")));
                            }else{                                
                                Super.CgCtrl.TriggleCgEvent(int.Parse(ConfigSystemParam.GetSystemParamByName("BingJi")));
                            }
                            break;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the first row, in enumeration order, whose ZhanLiLimit range holds fightNum, with
    /// both ends inclusive. Null rows are skipped, and null is returned when no row matches.
    /// </summary>
    public static BingHuoVO GetXmlDataByFightNum(int fightNum)
    {
        DictionaryView<int, BingHuoVO>.Enumerator it = BingHuoVO.GetEnumrator();
        while (it.MoveNext())
        {
            BingHuoVO xmlData = it.Current.Value;
            if (xmlData == null)
                continue;
            // ZhanLiLimit must hold at least two comma-separated integers, the lower and upper
            // bound.
            string[] zhanliArray = xmlData.ZhanLiLimit.Split(new char[] { ',' });
            int begin = Convert.ToInt32(zhanliArray[0]);
            int end = Convert.ToInt32(zhanliArray[1]);
            // An end of -1 means no upper bound. Example: "5000,-1" matches 80000, while "0,4999"
            // matches 0 through 4999 only.
            end = end == -1 ? int.MaxValue : end;
            if (fightNum >= begin && fightNum <= end)
            {
                return xmlData;
            }
        }
        return null;
    }
}

/// <summary>
/// A plain result holder with public fields and no logic; goods and personDatas start as null.
/// </summary>
public class WangZheXiaGuJieSuanData
{
    public bool isWin = false;
    public int myScore = 0;
    public int myRank = 0;
    public int gold = 0;
    public int exp = 0;
    public List<GoodsData> goods;
    public List<WangZheXiaGuPersonData> personDatas;
}

/// <summary>
/// One row of a per-player result list, with no behaviour of its own.
/// </summary>
public class WangZheXiaGuPersonData
{
    public int rank;//排名
    public string playerName;//玩家姓名
    public string zhanMengName;//玩家战盟
    public int killNum;//玩家杀人数
    public int score;//玩家积分
}
