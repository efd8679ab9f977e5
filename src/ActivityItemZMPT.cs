/*
 * Builds the behaviour of several activity list entries on top of ActivityItemBase. Four of the
 * classes set itemGo.itemBase to themselves in the constructor. Each class overrides base members:
 * OnDataChanged and RefreshUI fill the labels, the join button and the done state and set
 * reminTime, UpdateTime refreshes time-driven widgets, and OnJoinBtnClick forwards to OnItemClick.
 * The faction-battle entry asks FightTeamFightManager for page info, caches the result in
 * RefreshUI, and reads that cached copy for both SortVal and its countdown label. The tower entry
 * only supplies a fixed tower type to its climbing-tower base, and the flower entry derives
 * remaining entries from dungeon data.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;

public class ActivityItemZMPT : ActivityItemBase
{
    /// <summary>
    /// Copied into reminTime on every RefreshUI and also gates the join button in UpdateTime; it
    /// starts at 0, so the button stays hidden until this value is raised above zero.
    /// </summary>
    private int remindTimes = 0;
    private int totalTimes;
    public ActivityItemZMPT(GameObject go) : base(go)
    {
        itemGo.itemBase = this;
        // Records the cross-server activity window as the base's go-back window type.
        m_goBackWinType = E_UIWindows_Type.E_UIWindows_KuaFuActivity;
    }

    public override void RequestServerInfo()
    {
        base.RequestServerInfo();
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();
        // When the item is open, the content label is shown and refreshed only if ActivityTime is
        // positive; otherwise it is hidden without a refresh, and the button label is set in both
        // cases.
        if (isOpen)
        {
            if (Data.ActivityTime > 0)
            {
                ContentLb.gameObject.SetActive(true);
                RefreshUI();
            }
            else
            {
                ContentLb.gameObject.SetActive(false);
            }
            JoinBtn.Text = Localization.Get("STR_Tips_ChaKan");
        }
    }

    public override void UpdateTime()
    {
        base.UpdateTime();
        // Re-evaluated on every time update after the base runs, so the button appears only while
        // isTimeToBegin holds and remindTimes is above zero.
        JoinBtn.gameObject.SetActive(isTimeToBegin && remindTimes > 0);
    }

    public override void OnJoinBtnClick()
    {
        // Skips base.OnJoinBtnClick, so a join press here behaves exactly like clicking the item.
        OnItemClick();
    }

    public override void RefreshUI(string param = "")
    {
        base.RefreshUI(param);
        reminTime = remindTimes;
    }
    public override void RegHongDian()
    {
        // The red dot follows the IsActive flag of the BaBieTa_Award tip item whenever the tip
        // manager invokes this callback.
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.BaBieTa_Award, delegate(int s, ActivityTipItem e)
        {
            HongDian.SetActive(e.IsActive);
        });
    }
    public override void UnRegHongDian()
    {
        // Passing null for the same tip type replaces the callback registered in RegHongDian.
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.BaBieTa_Award, null);
    }


}
/// <summary>
/// 战盟日常
/// </summary>
public class ActivityItemZMRC : ActivityItemBase
{
    public ActivityItemZMRC(GameObject go) : base(go)
    {
        itemGo.itemBase = this;
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();
        if (isOpen)
        {
            JoinBtn.Text = Localization.Get("STR_Tips_ChaKan");
            ContentLb.gameObject.SetActive(true);
            ContentLb1.gameObject.SetActive(true);
            RefreshUI();
        }
    }


    public override void RefreshUI(string param = "")
    {
        base.RefreshUI(param);
        // Progress comes from role common parameter 44 against the ZhanMengRiChangTimes system
        // parameter; int.Parse throws if that parameter is not an integer, and nothing here
        // catches it.
        int times = Global.GetRoleCommonUseParamsValue(44);
        int maxTimes = int.Parse(ConfigSystemParam.GetSystemParamByName("ZhanMengRiChangTimes", true));
        this.ContentLb1.text = string.Format(Localization.Get("STR_JINDU5369"), times, maxTimes);//进度：{0}/{1}
        try
        {
            // Expects at least two comma-separated parts; any exception, such as a missing
            // parameter or fewer than two parts, is swallowed and leaves ContentLb with its
            // previous text.
            string[] vs = ConfigSystemParam.GetSystemParamByName("ZMRWDoubleTimes", true).Split(',');
            ContentLb.text = string.Format(Localization.Get("STR_SHUANGBEIJINGYAN5370"), vs[0],vs[1]);
        }
        catch
        {
        }
        // For example, with times 3 and maxTimes 5 the button shows, the item is not done and
        // reminTime is 1; at times 5 it hides, the item is done and reminTime is 0. reminTime is
        // only a 1/0 flag here, not the count left.
        if (maxTimes > times)
        {
            JoinBtn.gameObject.SetActive(true);
            SetDoneState(false);
            reminTime = 1;
        }
        else
        {
            JoinBtn.gameObject.SetActive(false);
            SetDoneState(true);
            reminTime = 0;
        }
    }

    public override void OnItemClick()
    {
        // A Faction of 0 blocks the click while open: the confirm callback closes the fire and
        // answer windows and opens fight-team creation, and the return keeps base.OnItemClick from
        // running; when not open, the base click runs.
        if (isOpen && Global.Data.roleData.Faction == 0)
        {
            //没加入战盟
            TMUITool.MessageBox(
                FightTeamFireAndAnswer.KaoHuoErrorCodeToString(KaoHuoErrorCodes.HasNoFaction),
                delegate(GameObject o)
                {
                    //跳转到战盟界面
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_ActivityFire, false, false, true, true);
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_ActivityAnswer, false, false, true, true);
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamCreate, true, true, true, true);
                },
                null,
                Localization.Get("STR_JIARU4563"),
                Localization.Get("STR_Common_Cancel")
            );
            return;
        }

        base.OnItemClick();
    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        OnItemClick();
    }
}
/// <summary>
/// 战盟
/// </summary>
public class ActivityItemZMZC : ActivityItemBase
{
    /// <summary>
    /// Snapshot of FightTeamFightManager.FightTeamFightData taken in RefreshUI; SortVal and
    /// UpdateTimeLb both read it and do nothing state-specific while it is null.
    /// </summary>
    private KingOfBattlePageInfo m_Info;
    private float m_TimeDelta = 0;
    /// <summary>
    /// Set by StartCount; UpdateTime refreshes the countdown label only while this is true.
    /// </summary>
    private bool m_CountTime;

    public ActivityItemZMZC(GameObject go) : base(go)
    {
        itemGo.itemBase = this;
    }


    public override void OnDataChanged()
    {
        base.OnDataChanged();
    }

    public override void RequestServerInfo()
    {
        base.RequestServerInfo();
        // Issues the page-info request after the base request; m_Info is filled only on a later
        // RefreshUI, which reads the manager's data.
        FightTeamFightManager.RequestKingOfBattlePageInfo();
    }

    /// <summary>
    /// For example, with ActivityOrder 3: sign-up not finished or not started gives 604803, sign-up
    /// finished gives 604803 if the team signed up and 0 otherwise, Started gives overTime
    /// truncated to int, Finished gives 0, and a closed item or null info gives 100000003. A state
    /// outside these cases leaves 0.
    /// </summary>
    public override int SortVal
    {
        get
        {
            int val = 0;
            if (isOpen && m_Info != null)
            {
                KingOfBattleGameStates states = (KingOfBattleGameStates)m_Info.states;
                switch (states)
                {
                    case KingOfBattleGameStates.NotFinishedSignPre:
                        {
                            val = 604800 + Data.ActivityOrder;
                        }
                        break;
                    case KingOfBattleGameStates.FinishedSignPre:
                        {
                            if (m_Info.FightTeamIsSignUp)
                            {
                                val = 604800 + Data.ActivityOrder;
                            }
                            else//未报名 放下一个
                            {
                                val = 0;
                            }
                        }
                        break;
                    case KingOfBattleGameStates.NotStart:
                        {
                            //未开始
                            val = 604800 + Data.ActivityOrder;
                        }
                        break;
                    case KingOfBattleGameStates.Started:
                        {
                            // 已经开始,结束时间
                            val = (int)(m_Info.overTime);
                        }
                        break;
                    case KingOfBattleGameStates.Finished:
                        {
                            //结束了
                            val = 0;
                        }
                        break;
                }
            }
            else
            {
                val = 100000000 + Data.ActivityOrder; // 没开将排到最后
            }

            return val;
        }
    }

    /// <summary>
    /// Marks the countdown as running and resets m_TimeDelta; with updateImmediately the label is
    /// written at once instead of waiting for the next UpdateTime.
    /// </summary>
    private void StartCount(bool updateImmediately = true)
    {
        m_CountTime = true;
        m_TimeDelta = 0;
        if (updateImmediately)
        {
            UpdateTimeLb();
        }
    }

    /// <summary>
    /// Does not call base.UpdateTime, so only the countdown label is refreshed here.
    /// </summary>
    public override void UpdateTime()
    {
        if (m_CountTime)
        {
            UpdateTimeLb();
        }
    }

    /// <summary>
    /// Every countdown text formats overTime with FormatSecs; apart from the sign-up-finished
    /// state, each is written only if the team signed up. In the sign-up state the label is left as
    /// is and timeOpen is cleared, and a finished battle whose isFinish is set keeps its text.
    /// </summary>
    private void UpdateTimeLb()
    {
        if (m_Info == null)
        {
            return;
        }

        KingOfBattleGameStates states = (KingOfBattleGameStates)m_Info.states;
        switch (states)
        {
            case KingOfBattleGameStates.NotFinishedSignPre:
                {
                    //报名中
                    timeOpen = false;
                }
                break;
            case KingOfBattleGameStates.FinishedSignPre:
                {
                    TimeLb.text = string.Format(Localization.Get("STR_BAOMINGSHENGYU5229"), UIHelper.FormatSecs(m_Info.overTime, "-"));
                }
                break;
            case KingOfBattleGameStates.NotStart:
                {
                    if (m_Info.FightTeamIsSignUp)
                    {
                        TimeLb.text = string.Format(Localization.Get("STR_PIPEISHENGYU5230"), UIHelper.FormatSecs(m_Info.overTime, "-"));
                    }
                }
                break;
            case KingOfBattleGameStates.Started:
                {
                    if (m_Info.FightTeamIsSignUp)
                    {
                        TimeLb.text = string.Format(Localization.Get("STR_KAIQISHENGYU5231"), UIHelper.FormatSecs(m_Info.overTime, "-"));
                    }
                }
                break;
            case KingOfBattleGameStates.Finished:
                {
                    if (m_Info.FightTeamIsSignUp)
                    {
                        if (!m_Info.isFinish)
                        {
                            TimeLb.text = string.Format(Localization.Get("STR_JIESHUSHENGYU5232"), UIHelper.FormatSecs(m_Info.overTime, "-"));
                        }
                    }
                }
                break;
        }

    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        OnItemClick();
    }

    public override void RefreshUI(string param = "")
    {
        base.RefreshUI(param);

        // A null result returns before StartCount, so the countdown is not started and m_Info
        // stays null for SortVal and UpdateTimeLb.
        m_Info = FightTeamFightManager.FightTeamFightData;
        if(m_Info==null)
        {
            return;
        }
        KingOfBattleGameStates states = (KingOfBattleGameStates)m_Info.states;
        Dictionary<int, string> desctext = new Dictionary<int, string>();

        // Several branches write the same registration-window TimeLb and leader-only ContentLb for
        // teams that have not signed up; the join button is shown only for an unsigned team after
        // sign-up ends, or for a signed team whose battle is finished but not marked isFinish.
        switch (states)
        {
            case KingOfBattleGameStates.NotFinishedSignPre:
                {
                    this.TimeLb.text = string.Format(Localization.Get("STR_BAOMING5371"), Localization.Get("STR_MEIZHOUYIDIAN5240"), Localization.Get("STR_ZHOUWUDIAN5241"));
                    this.ContentLb.text = Localization.Get("STR_JINMENGZHUKEBAOMING5372");//仅盟主可报名，盟主报名后战盟成员可申请加入
                    this.JoinBtn.gameObject.SetActive(false);
                    break;
                }
            case KingOfBattleGameStates.FinishedSignPre:
                {
                    if (m_Info.FightTeamIsSignUp)
                    {
                        this.ContentLb.text = Localization.Get("STR_SUOZAIZHANMENGYIBAO5373");//所在战盟已报名
                        this.JoinBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        this.JoinBtn.gameObject.SetActive(true);
                        this.JoinBtn.Text = Localization.Get("STR_Tips_ChaKan");
                    }
                    break;
                }
            case KingOfBattleGameStates.NotStart:
                {
                    if (m_Info.FightTeamIsSignUp)
                    {
                        this.ContentLb.text = Localization.Get("STR_PIPEIZHONG5257");//匹配中
                        this.JoinBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        this.TimeLb.text = string.Format(Localization.Get("STR_BAOMING5371"), Localization.Get("STR_MEIZHOUYIDIAN5240"), Localization.Get("STR_ZHOUWUDIAN5241"));
                        this.ContentLb.text = Localization.Get("STR_JINMENGZHUKEBAOMING5372");//仅盟主可报名，盟主报名后战盟成员可申请加入
                        this.JoinBtn.gameObject.SetActive(false);
                    }
                    break;
                }
            case KingOfBattleGameStates.Started:
                {
                    if (m_Info.FightTeamIsSignUp)
                    {
                        this.ContentLb.text = Localization.Get("STR_SUOZAIZHANMENGYIBAO5373");//所在战盟已报名
                        this.JoinBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        this.TimeLb.text = string.Format(Localization.Get("STR_BAOMING5371"), Localization.Get("STR_MEIZHOUYIDIAN5240"), Localization.Get("STR_ZHOUWUDIAN5241"));
                        this.ContentLb.text = Localization.Get("STR_JINMENGZHUKEBAOMING5372");//仅盟主可报名，盟主报名后战盟成员可申请加入
                        this.JoinBtn.gameObject.SetActive(false);
                    }
                    break;
                }
            case KingOfBattleGameStates.Finished:
                {
                    if (m_Info.FightTeamIsSignUp)
                    {
                        if (m_Info.isFinish)
                        {
                            JoinBtn.gameObject.SetActive(false);
                            this.TimeLb.text = string.Format(Localization.Get("STR_BAOMING5371"), Localization.Get("STR_MEIZHOUYIDIAN5240"), Localization.Get("STR_ZHOUWUDIAN5241"));
                            this.ContentLb.text = Localization.Get("STR_SUOZAIZHANMENGMENGZHAN5374");//所在战盟已盟战
                        }
                        else
                        {
                            JoinBtn.gameObject.SetActive(true);
                            JoinBtn.Text = Localization.Get("STR_QIANWANG78");
                        }
                    }
                    else
                    {
                        this.TimeLb.text = string.Format(Localization.Get("STR_BAOMING5371"), Localization.Get("STR_MEIZHOUYIDIAN5240"), Localization.Get("STR_ZHOUWUDIAN5241"));
                        this.ContentLb.text = Localization.Get("STR_JINMENGZHUKEBAOMING5372");//仅盟主可报名，盟主报名后战盟成员可申请加入
                        this.JoinBtn.gameObject.SetActive(false);
                    }
                    break;
                }
        }
        // Runs after the state texts so that UpdateTimeLb can overwrite TimeLb with a countdown in
        // the states that have one.
        StartCount();
    }
}

/// <summary>
/// 战神塔
/// </summary>
public class ActivityItemZSSL : ActivityItemCLIMTOWER
{
    public ActivityItemZSSL(GameObject go)
        : base(go)
    {
        // Sets closeOther on the climbing-tower base, which this class otherwise reuses except for
        // the tower type.
        closeOther = true;
    }

    public override int CurrentTowerType()
    {
        // The fixed value is the tower type passed to the base; any other tower needs a different
        // override.
        return 65; //战神塔，当前暂时写死
    }
}
//花海试炼
public class CultivateFlowerItem : ActivityItemBase
{
    public CultivateFlowerItem(GameObject go) : base(go)
    {
        itemGo.itemBase = this;
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();
        // The maximum of 3 is fixed here rather than read from config.
        int max = 3;
        if (isOpen)
        {
            FuBenData fbData = Global.GetFuBenData(Data.HuoDongMap);
            if (fbData != null)//如果副本有进入信息则使用该信息，防止玩家切换账号后该事件没有刷新
            {
                // For example, EnterNum 1 gives reminTime 2, and the label shows 1/3. No clamp is
                // applied, so an EnterNum above 3 makes reminTime negative, which the check below
                // treats as done.
                reminTime = max - fbData.EnterNum;
            }
            else
            {
                reminTime = 3;
            }
            ContentLb.text = string.Format(Localization.Get("STR_CISHU5363"), max - reminTime, max);//次数：{0}/{1}

            // One or more entries left shows the view button and clears the done state; zero or
            // fewer hides it and marks the item done.
            if (reminTime >= 1)
            {
                JoinBtn.gameObject.SetActive(true);
                JoinBtn.Text = Localization.Get("STR_Tips_ChaKan");
                SetDoneState(false);
            }
            else
            {
                JoinBtn.gameObject.SetActive(false);
                SetDoneState(true);
            }
        }
    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        OnItemClick();
    }
}
