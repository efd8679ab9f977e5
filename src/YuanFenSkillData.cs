/*
 * Client-side handling for the couple skill and couple planting features, a static hub between
 * server packets and the UI windows. Skill packets refresh a cached list of CoupleSkillNotify
 * entries. That cache drives the red-dot tip, bonus lookups and the skill window. Planting runs as
 * a handshake: one side sends PlantCmd, the spouse confirms through a timed dialog and
 * ConfirmPlantCmd, and progress notices open the shared CaiJiLogic bar until the finish or break
 * packets arrive. The static monsterID and m_goodsId carry the chosen plant between these steps.
 * Help and teleport requests use timed message boxes, and the last such box is kept in msgBox.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network.Protocol;
using Server.Tools;
using Server.Data;
using GameServerCmds = AldaRix.GameEngine.Network.TCPGameServerCmds;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Utilities;

/// <summary>
/// All members are static, so there is one shared state per client process; every handler reads or
/// writes the same cache and plant selection.
/// </summary>
public class YuanFenSkillData
{
    #region 变量
    /// <summary>
    /// Cached skill states from the server; null until the first skill or lock packet arrives, and
    /// every reader checks for null before iterating.
    /// </summary>
    static List<CoupleSkillNotify> CoupleSkillNotifyList = null;

    /// <summary>
    /// The help-related message box most recently shown or assigned; NotifyBoxMsg closes it before
    /// opening a new one so only one such prompt stays up.
    /// </summary>
    static MsgBoxUILogic msgBox = null;

    /// <summary>
    /// Monster chosen for the current plant; written by PlantCmd and by the spouse-notify handler,
    /// then read back by ConfirmPlantCmd and FinishPlantCmd.
    /// </summary>
    public static int monsterID;
    /// <summary>
    /// Goods used for the current plant, set and read alongside monsterID.
    /// </summary>
    public static int m_goodsId;
    #endregion
    #region 方法
    /// <summary>
    /// 情缘技能 刷新数据
    /// </summary>
    public static void ReceiveSkillData(MUSocketConnectEventArgs e)
    {
        // Replaces the whole cache with the server's list, so entries earlier appended by
        // ReceiveLockData are dropped rather than merged.
        CoupleSkillNotifyList = DataHelperEx.BytesToObject<List<CoupleSkillNotify>>(e.bytesData, 0, e.bytesData.Length);

        // The skill window is only pushed new data while open; if closed, it must read the
        // refreshed cache when it next opens.
        YuanFenJiNengUILogic form = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)E_UIWindows_Type.E_UIWindow_FuQiJiNeng) as YuanFenJiNengUILogic;

        if (form != null && form.isOpen())
        {
            form.ReceiveSkillData(CoupleSkillNotifyList);
        }
    }

    /// <summary>
    /// 锁状态变化
    /// </summary>
    public static void ReceiveLockData(MUSocketConnectEventArgs e)
    {
        // A lock-state packet carries a partial list in the same CoupleSkillNotify format as the
        // full refresh.
        List<CoupleSkillNotify> list = DataHelperEx.BytesToObject<List<CoupleSkillNotify>>(e.bytesData, 0, e.bytesData.Length);
        if (list == null)
        {
            return;
        }
        // Lets a lock packet that arrives before any full refresh still start the cache.
        if (CoupleSkillNotifyList == null)
        {
            CoupleSkillNotifyList = new List<CoupleSkillNotify>();
        }
        // Entries are appended as received with no lookup by SkillID, so the list grows by
        // list.Count on each packet.
        for (int i = 0; i < list.Count; i++)
        {
            CoupleSkillNotifyList.Add(list[i]);
        }
    }

    /// <summary>
    /// 判断技能是否需要显示红点提示
    /// </summary>
    public static bool NeedShowRed(List<CoupleSkillNotify> list = null)
    {
        // Callers may pass a list just received to test it before or instead of the cache; with no
        // argument the cached list is used.
        if (list == null)
        {
            list = CoupleSkillNotifyList;
        }
        // Skills already at this level can't be upgraded, so they never light the dot.
        int maxCoupleSkillLv = CoupleSkillUpVO.GetMaxLv();
        DictionaryView<int, CoupleSkillUpVO> defaultDic = null;
        if (list != null)
        {
            defaultDic = CoupleSkillUpVO.GetDefaultSkillData();

            // Scans in list order and stops at the first skill that can be upgraded now; the tip
            // state is set in both the found and not-found paths so it never goes stale.
            for (int i = 0; i < list.Count; i++)
            {
                if (defaultDic != null && defaultDic.ContainsKey(list[i].SkillID))
                {
                    defaultDic.Remove(list[i].SkillID);
                }
                CoupleSkillUpVO info = CoupleSkillUpVO.GetSkillData(list[i].SkillID, list[i].Lev);
                bool bNeedShowRed = false;
                // Only entries with State 1 that have upgrade data for their current level and are
                // below max level are tested; others leave bNeedShowRed false.
                if (info != null && list[i].State == 1 && (list[i].Lev != maxCoupleSkillLv))
                {
                    // CostGoods holds "goodsId,count"; for "1001,3" the skill needs 3 of goods
                    // 1001.
                    string[] str = info.CostGoods.Split(',');
                    int goodsId = 0,
                        goodsCount = 0;
                    // A cost string with fewer than two parts skips this skill entirely, without
                    // lighting the tip.
                    if (str.Length < 2)
                    {
                        continue;
                    }
                    goodsCount = Global.SafeConvertToInt32(str[1]);
                    goodsId = Global.SafeConvertToInt32(str[0]);
                    // True when money covers the cost and owned goods are at least the required
                    // count; with CostMoney 500, Money1 800, count 3 and 3 owned it is true, but
                    // with 2 owned 3 > 2 makes it false.
                    bNeedShowRed = (info.CostMoney <= Global.Data.roleData.Money1) && !(goodsCount > GoodsManager.GetGoodGCount(goodsId));
                }
                // Lights the tip and returns on the first qualifying skill; later skills are not
                // examined.
                if (bNeedShowRed)
                {
                    ActivityTipManager.SetActivityTipItemActive((int)ActivityTipID.PanelTip_YuanFenJiNeng, true);
                    return bNeedShowRed;
                }
            }
        }
        // Reached when the list is null, empty, or no skill qualified, so the tip is switched off.
        ActivityTipManager.SetActivityTipItemActive((int)ActivityTipID.PanelTip_YuanFenJiNeng, false);
        return false;
    }

    /// <summary>
    /// 升级
    /// </summary>
    public static void UpLvSkillData(MUSocketConnectEventArgs e)
    {
        // Reply to an upgrade request; a null result means the bytes could not be read, and only a
        // hint is shown.
        CoupleSkillUpgradeRes res = DataHelperEx.BytesToObject<CoupleSkillUpgradeRes>(e.bytesData, 0, e.bytesData.Length);
        // Each listed failure code below shows its own localized hint and returns before the cache
        // or window is touched.
        if (res == null)
        {
            Super.HintMainText(Localization.Get("STR_FUWUDUANSHUJUCUO521"), 0);
            return;
        }
        // Codes -2 through -13 are checked one by one; any Ret not listed, including other
        // negative values, falls through to the success path.
        if (res.Ret == -2)
        {
            Super.HintMainText(Localization.Get("STR_ITEM_GOLD_NOTENOUGH"), 0);
            return;
        }
        if (res.Ret == -3)
        {
            Super.HintMainText(Localization.Get("STR_KOUCHUJINBISHIBAI209"), 0);
            return;
        }
        if (res.Ret == -6)
        {
            Super.HintMainText(Localization.Get("STR_SHENGJISHIBAICHAOGUO239"), 0);
            return;
        }
        if (res.Ret == -4)
        {
            Super.HintMainText(Localization.Get("STR_DAOJUBUZU4483"), 0);
            return;
        }
        if (res.Ret == -5)
        {
            Super.HintMainText(Localization.Get("STR_ERROR_FAILURE_CUTGOOD"), 0);
            return;
        }
        if (res.Ret == -7)
        {
            Super.HintMainText(Localization.Get("STR_GONGNENGMEIYOUKAIFANG522"), 0);
            return;
        }
        if (res.Ret == -8)
        {
            Super.HintMainText(Localization.Get("STR_JINENGWEIJIESUO523"), 0);
            return;
        }
        if (res.Ret == -9)
        {
            Super.HintMainText(Localization.Get("STR_SHENGJISHIBAICHAOGUO524"), 0);
            return;
        }
        if (res.Ret == -10)
        {
            Super.HintMainText(Localization.Get("STR_JIAOSEWEIHUN525"), 0);          
            return;
        }
        if (res.Ret == -11)
        {
            Super.HintMainText(Localization.Get("STR_JIEHUNHEPEIOUBU526"), 0);
            return;
        }
        if (res.Ret == -12)
        {
            Super.HintMainText(Localization.Get("STR_QINMIDUBUZUGOU527"), 0);
            return;
        }
        if (res.Ret == -13)
        {
            Super.HintMainText(Localization.Get("STR_YIJINGDAOMANJI528"), 0);
            return;
        }
        // On success the cached level of the upgraded skill is set to RetLev so NeedShowRed and
        // GetAddValue see the new level; only the first matching SkillID is changed.
        if (CoupleSkillNotifyList != null)
        {
            for (int i = 0; i < CoupleSkillNotifyList.Count; i++)
            {
                if (CoupleSkillNotifyList[i].SkillID == res.SkillID)
                {
                    CoupleSkillNotifyList[i].Lev = res.RetLev;
                    break;
                }
            }
        }
        // The open window also receives the full reply so it can redraw; if closed, only the cache
        // was updated.
        YuanFenJiNengUILogic form = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)E_UIWindows_Type.E_UIWindow_FuQiJiNeng) as YuanFenJiNengUILogic;
        if (form != null && form.isOpen())
        {
            form.ReceiveLvUpData(res);
        }
    }

    /// <summary>
    /// 请求帮助
    /// </summary>
    public static void ReceiveHelpData(MUSocketConnectEventArgs e)
    {
        // fields[0] is the result code of a help request; codes not listed below produce no hint.
        if (e != null && e.fields != null && e.fields.Length > 0)
        {
            // Success shows a hint and, if the reply also carries a map and position in fields 5
            // to 7, asks to teleport there as a team.
            if (Global.SafeConvertToInt32(e.fields[0]) == 0)
            {
                Super.HintMainText(Localization.Get("STR_YIFASONGFUQIFU529"), 0);
                // With fewer than 8 fields the success hint is shown but no teleport request is
                // sent.
                if (e.fields.Length >= 8)
                {
                    ReqChuanShong(e.fields[5], e.fields[6], e.fields[7]);
                }
            }
            else if (Global.SafeConvertToInt32(e.fields[0]) == -14)
            {
                Super.HintMainText(Localization.Get("STR_PEIOUWEIZHONGSHANGBU530"), 0);
            }
            else if (Global.SafeConvertToInt32(e.fields[0]) == -15)
            {
                Super.HintMainText(Localization.Get("STR_BUNENGSHIYONGFUQI531"), 0);
            }
            else if (Global.SafeConvertToInt32(e.fields[0]) == -17)
            {
                Super.HintMainText(Localization.Get("STR_NINDEPEIOUZAITE532"), 0);
            }
            else if (Global.SafeConvertToInt32(e.fields[0]) == -16)
            {
                Super.HintMainText(Localization.Get("STR_FUQIFUHUOCISHU533"), 0);
            }
            else if (Global.SafeConvertToInt32(e.fields[0]) == -18)
            {
                Super.HintMainText(Localization.Get("STR_PEIOUBUZAIXIAN534"), 0);
            }         
            else if (Global.SafeConvertToInt32(e.fields[0]) == -25)
            {
                Super.HintMainText(Localization.Get("STR_NINYIJINGZHONGSHANGBU535"), 0);
            }
            else if (Global.SafeConvertToInt32(e.fields[0]) == -26)
            {
                Super.HintMainText(Localization.Get("STR_NINDEPEIOUCHUYU536"), 0);
            }
        }
    }

    /// <summary>
    /// 信息提示 对方发送请求信息
    /// </summary>
    public static void NotifyBoxMsg(MUSocketConnectEventArgs e)
    {
        // Closes the previous prompt first, even when the new packet turns out to be empty or of
        // another type.
        if (msgBox != null)
        {
            msgBox.Close();
        }
        if (e != null && e.fields != null && e.fields.Length > 0)
        {
            // Type 1 is an incoming help request: accepting replies with the role, map and
            // position from fields 1 to 4, refusing sends the refusal command.
            if (Global.SafeConvertToInt32(e.fields[0]) == 1)
            {
                MsgBoxUILogic.MsgBoxStyle style = new MsgBoxUILogic.MsgBoxStyle();
                style.BtnType = MsgBoxUILogic.MsgBoxBtnType.ShowTimes;
                msgBox = TMUITool.MessageBox(Localization.Get("STR_DUIFANGZAIQINGQIUFU537"),
                    delegate (UnityEngine.GameObject obj)
                    {
                        // e is captured, so the fields are read when the button is pressed, not
                        // when the box opens.
                        RequestShengYuan(e.fields[1], e.fields[2], e.fields[3], e.fields[4]);
                    },
                    delegate(UnityEngine.GameObject obj)
                    {
                        RefruseHelp();

                    }, style);

                // A positive TimerUI.g_OverTime sets the box countdown; zero or negative falls
                // back to 10.
                if (TimerUI.g_OverTime <= 0)
                {
                    msgBox.StartTimer(10);
                }
                else
                {
                    msgBox.StartTimer(TimerUI.g_OverTime);
                }
            }
            else if (Global.SafeConvertToInt32(e.fields[0]) == 2)
            {
                // Type 2 ends a pending revive: if the revive window is open it is closed and the
                // local sprite is revived, otherwise nothing happens.
                RelifeLogic relifeForm = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)E_UIWindows_Type.E_UIWindow_GameRelive) as RelifeLogic;
                if (relifeForm != null && relifeForm.isOpen())
                {
                    relifeForm.Close();
                    GameInstance.Game.SpriteRealive();
                }
            }
        }
    }

    /// <summary>
    /// 情缘副本
    /// </summary>
    public static void AutoFindPath(MUSocketConnectEventArgs e)
    {
    }

    /// <summary>
    /// 播放进度条
    /// </summary>
    public static void PlantProgress(MUSocketConnectEventArgs e)
    {
        // Progress is pushed only if the window instance exists; it does not need to be open.
        CoupleCultivateFubenUILogic caiZhongForm = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)E_UIWindows_Type.E_UIWindow_YuanFenKuaiDai) as CoupleCultivateFubenUILogic;
        if (caiZhongForm != null)
        {
            // fields[0] is passed as the total and fields[1] as the seconds, both converted with
            // SafeConvertToInt32.
            if (e != null && e.fields.Length >= 2)
            {
                int totalPlant = Global.SafeConvertToInt32(e.fields[0]);
                int plantSeconds = Global.SafeConvertToInt32(e.fields[1]);
                caiZhongForm.RefreshProgress(totalPlant, plantSeconds);
            }
        }
    }

    /// <summary>
    /// 发送种植信息
    /// </summary>
    public static void PlantCmd(int goodsId, int monsterId)
    {
        // Every send method here returns silently when not in game, so nothing is queued for
        // later.
        if (!Global.Data.PlayGame)
        {
            return;
        }
        // Kept so later steps in the same plant reuse the choice without it being passed again.
        m_goodsId = goodsId;
        monsterID = monsterId;
        string str = string.Empty;
        // Payload is local role ID, monster ID and goods ID joined with ':'.
        str = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, monsterId, goodsId);
        GameInstance.Game.GameClient.SendData(TCPOutPacket.MakeTCPOutPacket(GameInstance.Game.GameClient.OutPacketPool, str, (int)TCPGameServerCmds.CMD_SPR_COUPLE_PLANT_SPOUSE_AGREE_PLANT));
    }

    /// <summary>
    /// 种植开始（对方信息发送是否同意的提示接收）
    /// </summary>
    public static void BeginPlant(MUSocketConnectEventArgs e)
    {
        // Needs at least four fields; on success only a waiting hint is shown, on failure
        // CheckCode shows its own hint.
        if (e != null && e.fields.Length >= 4)
        {
            if (CheckCode(e.fields[0]))
            {
                Super.HintMainText(Localization.Get("STR_DENGDAIDUIFANGTONGYI538"), 0);
            }
        }
    }

    /// <summary>
    /// Opens the local planting progress bar and puts the leader in the Plant action. The
    /// extensionId slot receives the third field of COUPLE_PLANT_NOTIFY and the bar is always
    /// started for the local role ID. Steps are ordered so that any running CaiJi is stopped and
    /// the entrance UI closed before the combat check, and the bar is closed again if the action
    /// did not take.
    /// </summary>
    public static void PlayProgress(int roleID, int monsterId, int extensionId, long seconds)
    {
        // Clears any running gather first, so the new bar does not run alongside an older one.
        GameUIFrameLogic.GetInstance().StopCaiJi(false);
        // The bar is shared through GameUIFrameLogic, which is how PlantBreak later finds and
        // closes it.
        CaiJiLogic m_CaiJiLogic = GameUIFrameLogic.GetInstance().m_CaiJiLogic;

        UIEntranceLogic formMainScene = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)E_UIWindows_Type.E_UIWindows_UIEntrance) as UIEntranceLogic;
        if (formMainScene != null && formMainScene.isOpen())
        {
            formMainScene.Close();
        }
        LeaderSprite leader = PlayZone.GetInstance().scene.Leader;
        // While the leader is attacking, planting is refused with a hint and no bar is opened.
        if (null != leader && leader.Action == GActions.Attack)
        {
            Super.HintMainText(Localization.Get("STR_ZHANDOUZHUANGTAIBUYUN539"), 0);
            return;
        }
        // Created lazily and stored back on the frame so the next call and PlantBreak see the same
        // instance.
        if (m_CaiJiLogic == null)
        {
            m_CaiJiLogic = new CaiJiLogic();
            GameUIFrameLogic.GetInstance().m_CaiJiLogic = m_CaiJiLogic;
        }

        // If the bar is already open the call returns, so a repeated notice does not restart a
        // running plant.
        if (!m_CaiJiLogic.isOpen())
        {
            m_CaiJiLogic.Open();
        }
        else
        {
            return;
        }

        // The bar counts down the given seconds as a Plant-type gather for the local role.
        m_CaiJiLogic.StartCaiJi(Global.Data.roleData.RoleID, seconds, monsterId, extensionId, CaijiTypes.Plant);
        m_CaiJiLogic.SetBoxVisible(true);

        PlayZone.GetInstance().scene.DoAction(GActions.Plant);

        // DoAction can leave the leader in another state; the state is checked right after the
        // request.
        bool bPlant = ActionState.Plant == PlayZone.GetInstance().scene.Leader.RoleAction.GetCurrentState();

        // If the leader did not enter Plant, the bar just opened is closed so no progress shows
        // without the action.
        if (!bPlant)
        {
            if (m_CaiJiLogic != null)
            {
                m_CaiJiLogic.Close();
            }
            return;
        }

    }

    /// <summary>
    /// 完成种植
    /// </summary>
    public static void FinishPlantCmd(int roleId)
    {
        // Payload reuses monsterID and m_goodsId from the current plant; the roleId argument is
        // not part of it.
        if (!Global.Data.PlayGame)
        {
            return;
        }
        string strCmd = string.Empty;
        // Same "RoleID:monsterID:goodsId" layout as PlantCmd, sent with the complete command.
        strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, monsterID, m_goodsId);
        GameInstance.Game.GameClient.SendData(TCPOutPacket.MakeTCPOutPacket(GameInstance.Game.GameClient.OutPacketPool, strCmd, (int)TCPGameServerCmds.CMD_SPR_COUPLE_PLANT_COMPLETE));
    }

    /// <summary>
    /// 完成情缘种植
    /// </summary>
    public static void FininshPlant(MUSocketConnectEventArgs e)
    {
        // Needs at least four fields; fields[3] is the monster ID whose model plays the finish
        // effect.
        if (e != null && e.fields.Length >= 4)
        {
            if (CheckCode(e.fields[0]))
            {
                int pickTimes = Global.SafeConvertToInt32(e.fields[2]);
                int monsterId = Global.SafeConvertToInt32(e.fields[3]);
                // If the sprite or its model is missing, anim and effect stay null and time stays
                // 0, so the delayed reset below runs with no delay and has nothing to reset.
                GSprite monster = ObjectsManager.FindSpriteByMonsterID(monsterId);
                float time = 0f;
                Animator anim = null;
                GameObject effect = null;
                if (monster != null)
                {
                    if (monster.The3DGameObject)
                    {
                        anim = monster.The3DGameObject.GetComponentInChildren<Animator>();
                        // The effect is looked up by a fixed child path under the monster model.
                        effect = monster.The3DGameObject.transform.Find("Monster_CJXH_01/Monster_CJXH_01_born").gameObject;
                        if (anim != null)
                        {
                            anim.SetBool("Stand", false);
                            anim.SetBool("Die", true);
                            RuntimeAnimatorController ac = anim.runtimeAnimatorController;    //动画控制器
                            // The delay equals the length of the first clip named "Die" in the
                            // controller; if there is none, time stays 0.
                            for (int i = 0; i < ac.animationClips.Length; i++)
                            {
                                if (ac.animationClips[i].name.Equals("Die"))
                                {
                                    time = ac.animationClips[i].length;
                                    break;
                                }
                            }
                        }
                        if (effect != null)
                        {
                            effect.gameObject.SetActive(true);
                        }
                    }
                }
                // After the Die clip length, the animator goes back to Stand and the effect is
                // hidden; the closure keeps the anim and effect found above.
                UIHelper.DelayInvoke(time, delegate (object sender, EventArgs args)
                {
                    if (anim != null)
                    {
                        anim.SetBool("Stand", true);
                        anim.SetBool("Die", false);
                    }
                    if (effect != null)
                    {
                        effect.gameObject.SetActive(false);
                    }
                });
            }
        }
    }

    /// <summary>
    /// 打断种植回调
    /// </summary>
    public static void PlantBreak(MUSocketConnectEventArgs e)
    {
        // Only acts while the shared progress bar is open, so a break notice with no bar shown is
        // ignored.
        if (GameUIFrameLogic.GetInstance().m_CaiJiLogic != null && GameUIFrameLogic.GetInstance().m_CaiJiLogic.isOpen())
        {
            if (e != null && e.fields.Length >= 2)
            {
                int roleId = Global.SafeConvertToInt32(e.fields[0]);
                // The bar is closed only when fields[0] names a role other than the local one; a
                // break sent with the local role ID leaves it open.
                if (roleId != Global.Data.roleData.RoleID)
                {
                    GameUIFrameLogic.GetInstance().m_CaiJiLogic.Close();
                }
            }
        }
    }

    /// <summary>
    /// 提示服务器同步，让对方确认种植
    /// </summary>
    public static void CMD_SPR_COUPLE_PLANT_NOTIFY_SPOUSE_CAN_PLANT(MUSocketConnectEventArgs e)
    {
        // Type 1 asks the local player to agree to a plant started by the spouse.
        if (e != null && e.fields.Length >= 1)
        {
            if (Global.SafeConvertToInt32(e.fields[0]) == 1)
            {
                // The spouse's monster and goods are stored so ConfirmPlantCmd sends the same
                // choice back.
                monsterID = Global.SafeConvertToInt32(e.fields[2]);
                m_goodsId = Global.SafeConvertToInt32(e.fields[3]);
                MsgBoxUILogic.MsgBoxStyle style = new MsgBoxUILogic.MsgBoxStyle();
                style.BtnType = MsgBoxUILogic.MsgBoxBtnType.ShowTimes;
                // Accepting sends the confirm command; refusing does nothing, so the server gets
                // no reply in that case.
                MsgBoxUILogic box = TMUITool.MessageBox(Localization.Get("STR_SHIFOUTONGYIZHONGZHI540"),
                    delegate (UnityEngine.GameObject obj)
                    {
                        ConfirmPlantCmd(1);
                    },
                    delegate (UnityEngine.GameObject obj)
                    {
                        return;
                    }, style);
                // The prompt counts down from 10.
                box.StartTimer(10);
            }
        }
    }

    /// <summary>
    /// 确定种植
    /// </summary>
    public static void ConfirmPlantCmd(int value)
    {
        // Closes the entrance UI before sending, as PlayProgress does, then sends the stored
        // monster and goods.
        if (!Global.Data.PlayGame)
        {
            return;
        }
        UIEntranceLogic formMainScene = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)E_UIWindows_Type.E_UIWindows_UIEntrance) as UIEntranceLogic;
        if (formMainScene != null && formMainScene.isOpen())
        {
            formMainScene.Close();
        }
        string strCmd = string.Empty;
        // Payload layout matches PlantCmd, sent with the plant-begin command.
        strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, monsterID, m_goodsId);
        GameInstance.Game.GameClient.SendData(TCPOutPacket.MakeTCPOutPacket(GameInstance.Game.GameClient.OutPacketPool, strCmd, (int)TCPGameServerCmds.CMD_SPR_COUPLE_PLANT_BEGIN));
    }

    /// <summary>
    /// 开始情缘种植
    /// </summary>
    public static void CMD_SPR_COUPLE_PLANT_SPOUSE_AGREE_PLANT(MUSocketConnectEventArgs e)
    {
        // CheckCode is called only for its hint on a failure code; success needs no further client
        // action here.
        if (e != null && e.fields.Length >= 1)
        {
            if (CheckCode(e.fields[0]))
            {
            }
        }
    }

    /// <summary>
    /// 发送打断种植信息
    /// </summary>
    public static void PlantBreakCmd(int breakId)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        string strCmd = string.Empty;
        // Payload is local role ID and breakId joined with ':'.
        strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, breakId);
        GameInstance.Game.GameClient.SendData(TCPOutPacket.MakeTCPOutPacket(GameInstance.Game.GameClient.OutPacketPool, strCmd, (int)TCPGameServerCmds.CMD_SPR_COUPLE_PLANT_BREAK));
    }

    /// <summary>
    /// 情缘种植的进度提示
    /// </summary>
    public static void COUPLE_PLANT_NOTIFY(MUSocketConnectEventArgs e)
    {
        // Needs five fields: code, role ID, an ID used as a SystemMonsters index, monster ID and
        // seconds.
        if (e != null && e.fields.Length >= 5)
        {
            if (CheckCode(e.fields[0]))
            {
                int roleId = Global.SafeConvertToInt32(e.fields[1]);
                int moneyId = Global.SafeConvertToInt32(e.fields[2]);
                int monsterId = Global.SafeConvertToInt32(e.fields[3]);
                int seconds = Global.SafeConvertToInt32(e.fields[4]);
                // The facing step runs only when SystemMonsters has an entry at moneyId.
                if (Global.Data.SystemMonsters != null && Global.Data.SystemMonsters[moneyId] != null)
                {
                    MonsterData systemMonster = Global.Data.SystemMonsters[moneyId];
                    GSprite leader = ObjectsManager.FindSprite(roleId);
                    GSprite role = ObjectsManager.FindSpriteByMonsterID(monsterId);
                    if (leader != null && role != null)
                    {
                        // Turns the sprite found by role ID toward the sprite found by monster ID,
                        // using both coordinates; it is skipped if either sprite is missing.
                        leader.Direction = MovingUtils.GetDirectionByAspect(role.Coordinate.X, role.Coordinate.Y, leader.Coordinate.X, leader.Coordinate.Y);
                    }
                }
                // Argument order maps fields 2, 3 and 4 onto PlayProgress's monsterId, extensionId
                // and seconds; the bar opens even when the facing step was skipped.
                PlayProgress(roleId, moneyId, monsterId, seconds);
            }
        }
    }

    /// <summary>
    /// 接收请求传送的信息
    /// </summary>
    public static void ReceiveReqChuanShongData(MUSocketConnectEventArgs e)
    {
        // fields[0] is the teleport result code; boxLogic stays null unless a branch opens a box.
        if (e != null && e.fields != null && e.fields.Length > 0)
        {
            MsgBoxUILogic boxLogic = null;
            if (Global.SafeConvertToInt32(e.fields[0]) == 0)
            {
                MsgBoxUILogic.MsgBoxStyle style = new MsgBoxUILogic.MsgBoxStyle();
                style.BtnType = MsgBoxUILogic.MsgBoxBtnType.ShowTimes;
                // Code 0 offers a teleport; on accept the map and position from fields 2 to 4 are
                // read and the normal couple teleport is sent.
                boxLogic = TMUITool.MessageBox(Localization.Get("STR_SHIFOUCHUANSONGDAODUI541"),
                    delegate (UnityEngine.GameObject obj)
                    {
                        int MapId = Global.SafeConvertToInt32(e.fields[2]);
                        int PosX = Global.SafeConvertToInt32(e.fields[3]);
                        int PosY = Global.SafeConvertToInt32(e.fields[4]);
                        CoupleChuanShong(MapId, PosX, PosY);
                    },
                    delegate(UnityEngine.GameObject obj)
                    {
                        return;
                    }, style);
                boxLogic.StartTimer(10);
            }
            else if (Global.SafeConvertToInt32(e.fields[0]) == -19)
            {
                // Code -19 shows a box whose countdown is fields[1]; if that field does not parse,
                // OverTime stays 0.
                long OverTime = 0;
                long.TryParse(e.fields[1], out OverTime);
                int MapId = Global.SafeConvertToInt32(e.fields[2]);
                int PosX = Global.SafeConvertToInt32(e.fields[3]);
                int PosY = Global.SafeConvertToInt32(e.fields[4]);
                MsgBoxUILogic.MsgBoxStyle style = new MsgBoxUILogic.MsgBoxStyle();
                style.BtnType = MsgBoxUILogic.MsgBoxBtnType.ShowTimes;
                boxLogic = TMUITool.MessageBox(Localization.Get("STR_CHUYUZHONGWUFACHUAN542"),
                    delegate (UnityEngine.GameObject obj)
                    {
                        Super.HintMainText(Localization.Get("STR_JINENGZHONGWUFACHUAN543"), 0);

                    },
                    delegate(UnityEngine.GameObject obj)
                    {
                        return;
                    }, style);
                // The accept button of this box only shows a hint and sends nothing.
                boxLogic.StartTimer(OverTime);
            }
            else if (Global.SafeConvertToInt32(e.fields[0]) == -22)
            {
                Super.HintMainText(Localization.Get("STR_HUOBIBUZUWUFA544"), 0);
            }
            else if (Global.SafeConvertToInt32(e.fields[0]) == -17)
            {
                Super.HintMainText(Localization.Get("STR_WANJIABUZAIPUTONG545"), 0);
            }

            // Assigned after every branch, so hint-only or unknown codes set msgBox to null and
            // NotifyBoxMsg then has no box to close.
            msgBox = boxLogic;
        }
    }

    /// <summary>
    /// 情缘传送
    /// </summary>
    public static void CoupleChuanShong(int MapId, int PosX, int PosY)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        string strCmd = string.Empty;
        // Payload is local role ID, map ID and X and Y joined with ':'.
        strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, MapId, PosX, PosY);
        GameInstance.Game.GameClient.SendData(TCPOutPacket.MakeTCPOutPacket(GameInstance.Game.GameClient.OutPacketPool, strCmd, (int)TCPGameServerCmds.CMD_SPR_COUPLE_CHUANGSONG_PUTONG));
    }

    /// <summary>
    /// 发送请求信息
    /// </summary>
    public static void ReqHelpCmd(int MapId, int PosX, int PosY)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        string strCmd = string.Empty;       
        // Same payload layout as CoupleChuanShong, sent with the help-request command.
        strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, MapId, PosX, PosY);
        GameInstance.Game.GameClient.SendData(TCPOutPacket.MakeTCPOutPacket(GameInstance.Game.GameClient.OutPacketPool, strCmd, (int)TCPGameServerCmds.CMD_SPR_COUPLE_REQ_HELP));
    }

    /// <summary>
    /// 拒绝情缘请求
    /// </summary>
    public static void RefruseHelp()
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        string strCmd = string.Empty;
        // Refusal carries an empty payload; only the command ID matters.
        GameInstance.Game.GameClient.SendData(TCPOutPacket.MakeTCPOutPacket(GameInstance.Game.GameClient.OutPacketPool, strCmd, (int)TCPGameServerCmds.CMD_SPR_COUPLE_RIFUSE_HELP));
    }

    /// <summary>
    /// 请求情缘
    /// </summary>
    public static void RequestShengYuan(string roleId, string MapId, string PosX, string PosY)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        string strCmd = string.Empty;
        int touserid = 0;
        long lastTime = 0;
        // Target is the spouse from the marriage data; with no data or spouse ID 0, touserid stays
        // 0 and is still sent.
        if (MarrySystemUIManager.mMarriageData != null && MarrySystemUIManager.mMarriageData.nSpouseID != 0)
        {
            touserid = MarrySystemUIManager.mMarriageData.nSpouseID;
        }
        lastTime = Global.GetStandardTimeStamp();
        // Payload is local role ID, target ID and the map and position strings as given; the
        // roleId argument is not part of it.
        strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, touserid, MapId, PosX, PosY);
        GameInstance.Game.GameClient.SendData(TCPOutPacket.MakeTCPOutPacket(GameInstance.Game.GameClient.OutPacketPool, strCmd, (int)TCPGameServerCmds.CMD_SPR_COUPLE_RESPONSE_HELP));
    }

    /// <summary>
    /// 发送情缘传送组队的请求
    /// </summary>
    public static void ReqChuanShong(string MapId, string PosX, string PosY)
    {
        // Strings from the help reply are converted to ints before being joined into the payload.
        int ReviveMapID = Global.SafeConvertToInt32(MapId);
        int ReviveRoleX = Global.SafeConvertToInt32(PosX);
        int ReviveRoleY = Global.SafeConvertToInt32(PosY);
        if (!Global.Data.PlayGame)
        {
            return;
        }
        string strCmd = string.Empty;
        strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, ReviveMapID, ReviveRoleX, ReviveRoleY);
        GameInstance.Game.GameClient.SendData(TCPOutPacket.MakeTCPOutPacket(GameInstance.Game.GameClient.OutPacketPool, strCmd, (int)TCPGameServerCmds.CMD_SPR_COUPLE_CHUANGSONG_ZUDUI));
    }

    /// <summary>
    /// 发生情缘技能升级请求
    /// </summary>
    public static void ReqUpLvCmd(int skillId)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        // Unlike the ':' string commands, this request is a serialized CoupleSkillUpgradeReq
        // carrying only the skill ID.
        CoupleSkillUpgradeReq req = new CoupleSkillUpgradeReq();
        req.SkillID = skillId;
        GameUIFrameLogic.GetInstance().SendMessage((int)GameServerCmds.CMD_SPR_UPGRADE_COUPLE_SKILL, DataHelperEx.ObjectToBytes(req));
    }

    /// <summary>
    /// 情缘技能请求
    /// </summary>
    public static void ReqSkillDataCmd()
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        string strCmd = string.Empty;
        GameInstance.Game.GameClient.SendData(TCPOutPacket.MakeTCPOutPacket(GameInstance.Game.GameClient.OutPacketPool, strCmd, (int)TCPGameServerCmds.CMD_SPR_COUPLE_SKILLS));
    }

    /// <summary>
    /// 情缘技能经验加成
    /// </summary>
    public static CoupleSkillVO GetExpBuff()
    {
        // Returns the config entry for the Exp skill type, or null if none; both branches give the
        // same value.
        CoupleSkillVO coupleSkillVO = CoupleSkillVO.GetDataByType((int)CoupleSkillType.CoupleSkill_Exp);
        if (coupleSkillVO != null)
        {
            return coupleSkillVO;
        }
        return null;
    }

    /// <summary>
    /// 情缘技能金币buff
    /// </summary>
    public static CoupleSkillVO GetJinBiBuff()
    {
        // Same lookup as GetExpBuff for the JinBi skill type.
        CoupleSkillVO coupleSkillVO = CoupleSkillVO.GetDataByType((int)CoupleSkillType.CoupleSkill_JinBi);
        if (coupleSkillVO != null)
        {
            return coupleSkillVO;
        }
        return null;
    }

    /// <summary>
    /// 返回技能加成值
    /// </summary>
    public static float GetAddValue(int skillId, int JiNengType)
    {
        // Level comes from the cache, so the result tracks the last full refresh plus any upgrades
        // applied in UpLvSkillData.
        if (CoupleSkillNotifyList != null)
        {
            for (int i = 0; i < CoupleSkillNotifyList.Count; i++)
            {
                if (CoupleSkillNotifyList[i].SkillID == skillId)
                {
                    int skillLv = CoupleSkillNotifyList[i].Lev;
                    CoupleSkillUpVO info = CoupleSkillUpVO.GetSkillData(skillId, skillLv);
                    if (info == null)
                    {
                        return 0;
                    }
                    // Only Exp and JinBi types return SkillAttribute; for other types the scan
                    // continues and ends with 0 unless a later entry with the same ID matches.
                    if (JiNengType == (int)CoupleSkillType.CoupleSkill_Exp || JiNengType == (int)CoupleSkillType.CoupleSkill_JinBi)
                        return info.SkillAttribute;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// 角色技能id是否存在
    /// </summary>
    public static bool IsExsitSkill(int skillId)
    {
        // With no cache yet, every skill counts as absent.
        if (CoupleSkillNotifyList == null)
        {
            return false;
        }
        for (int i = 0; i < CoupleSkillNotifyList.Count; i++)
        {
            // An entry counts only with State 1; a cached entry in another state returns false.
            if (CoupleSkillNotifyList[i].SkillID == skillId && CoupleSkillNotifyList[i].State == 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Turns a result code string into success or failure and shows the localized hint for each
    /// known failure, so callers only branch on the bool.
    /// </summary>
    public static bool CheckCode(string str)
    {
        bool bRes = false;
        // Null or empty input returns false without any hint.
        if(!string.IsNullOrEmpty(str))
        {
            int value = Global.SafeConvertToInt32(str);
            // Each listed failure case shows its own hint; a code matching no case returns false
            // silently.
            switch (value)
            {
                // OK is the only code that returns true.
                case (int)CoupleTypeValue.OK:
                    bRes = true;
                    break;
                case (int)CoupleTypeValue.SYS_ERROR:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_SHI546"), 0);
                    break;
                case (int)CoupleTypeValue.NOT_CHOOSE_COUPLESKILL:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_BUZAIFUQIZHONGZHI547"), 0);
                    break;
                case (int)CoupleTypeValue.NOT_ENOUGH_LEVEL:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_WANJIADENGJIBUGOU548"), 0);
                    break;
                case (int)CoupleTypeValue.NOT_IN_TEAM:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_WANJIAMEIYOUDUIWU549"), 0);
                    break;
                case (int)CoupleTypeValue.NOT_FULL_TEAM:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_DUIWUYIJINGJIESAN4318"), 0);
                    break;
                case (int)CoupleTypeValue.NOT_ENOUGH_MEMBER:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_DUIWURENSHUBUZU550"), 0);
                    break;
                case (int)CoupleTypeValue.NOT_SET_SKILLGOODID:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_DUIWURENYUANMEIYOU551"), 0);
                    break;
                case (int)CoupleTypeValue.NOT_ENOUGH_MEMBER_LEVEL:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_RENSHUBUZUWUFA552"), 0);
                    break;
                case (int)CoupleTypeValue.NOT_IN_COUPLECULTIVATION_MAP:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_WANJIAZAIQITAFU553"), 0);
                    break;
                case (int)CoupleTypeValue.NOT_IN_COUPLECULTIVATION_CONDITION:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_DUIYOUBUZAITONGYI554"), 0);
                    break;
                case (int)CoupleTypeValue.SPOUSE_PARTICIPATE_OTHER_REACTION:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_YOUYIFANGYIJINGZHONG555"), 0);
                    break;
                case (int)CoupleTypeValue.OTHER_SPOUSE_PICKING_IN_COUPLECULTIVATION:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_ZHONGDUIYINGDEFUBEN556"), 0);
                    break;
                case (int)CoupleTypeValue.COUPLE_PLANTED_NOT_ENOUGH_MEMBER:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_RENSHUBUZUWUFA557"), 0);
                    break;
                case (int)CoupleTypeValue.COUPLESKILL_OPENLEVEL_NOTENOUGH:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"), 0);
                    break;
                case (int)CoupleTypeValue.PlANT_MAX_TIME:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_KUAFUBUZHICHICI558"), 0);
                    break;
                case (int)CoupleTypeValue.PLAYER_IN_FIGHT:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_WANJIAZHENGZAITIEXUE559"), 0);
                    break;
                case (int)CoupleTypeValue.PLAYER_PLANTED:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_WANJIAYIJINGZHONGSHANG560"), 0);
                    break;
                case (int)CoupleTypeValue.NOT_IN_PLANT_MAP:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_ZHONGZHIQUYUCUOWU561"), 0);
                    break;
                case (int)CoupleTypeValue.PLANT_FIELD_OCCUPIED:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_ZHONGZHIQUYUZAIDI562"), 0);
                    break;
                case (int)CoupleTypeValue.NOT_CONSENT:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_PEIOUBUZAITONGYI563"), 0);
                    break;
                case (int)CoupleTypeValue.PLANT_OTHER_FIELD_OCCUPIED:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_YUZHONGZHIQUYUDE564"), 0);
                    break;
                case (int)CoupleTypeValue.NOT_ENOUGH_QICHAN:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_ZHONGZIBUZU565"), 0);
                    break;
                case (int)CoupleTypeValue.QICHAN_NOT_MATCH_GOODID:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_PEIZHIBIAOCUOWU566"), 0);
                    break;
                case (int)CoupleTypeValue.QICHAN_ALEADY_BE_SELECTED:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_WANJIAHUOPEIOUZHONG567"), 0);
                    break;
                case (int)CoupleTypeValue.NOT_CULTIVATION_FUBEN:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_ZHONGZHIFUBENLEIXING568"), 0);
                    break;
                case (int)CoupleTypeValue.ROOT_POT_TIME_FULL:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_ZHIYOUDUICHANGCAINENG569"), 0);
                    break;
                case (int)CoupleTypeValue.ROOT_POT_COST_MONEY_NOT_ENOUGH:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_KOUCHUZHONGZISHIBAI570"), 0);
                    break;
                case (int)CoupleTypeValue.ROOT_POT_NOT_FULL_TIME:
                    bRes = false;
                    Super.HintMainText(Localization.Get("STR_DUIYUANLIDUICHANGJU571"), 0);
                    break;
            }
        }
        // bRes starts false, so only the OK case changes the outcome.
        return bRes;
    }
    #endregion
}
