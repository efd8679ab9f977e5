/*
 * Drives an in-scene panel for the element practice team activity: it shows a wait or battle
 * countdown, the current boss or its respawn timer, the player's staged score progress and
 * rewards, and teammates' progress. Open caches the activity entry and the trial config and then
 * loads the UI; once loading finishes, InitUIComponents binds the widgets and fills the fixed
 * score texts. Server updates arrive through the public RefreshUIInfo, RefreshBossState,
 * RefreshSelfIntegralUI and RefreshTeamMemberIntegralUI methods, and through rewards queued in
 * AwardInfoList, and they all change the shared m_ServerData and m_ElementPracticeStateInfo.
 * Update counts the timers down once per second, so at least one RefreshUIInfo call carrying data
 * must happen before the first tick.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using ProtoBuf;
using Server.Data;
using UnityEngine;
using AldaRix.GameEngine;

public class ElementPracticeTaskUILogic : SelroRel
{
    /// <summary>
    /// Queue of reached reward stages; RefreshCurrentStagePrizes() shows the head entry, removes it
    /// after a delay and then moves on to the next.
    /// </summary>
    public List<ElementSLAwardInfo> AwardInfoList = new List<ElementSLAwardInfo>();

    public ElementPracticeTaskUILogic() { }

    protected TMButton m_Btn_Hide;
    protected TMButton m_Btn_Leave;
    protected UILabel m_Title_Lbl;
    protected UILabel m_TowardsTheRight_Lbl;
    protected UILabel m_WaitStart_Lbl;
    protected UILabel m_StartCountDown_Lbl;
    protected UILabel m_BossName_Lbl;
    protected UILabel m_BossIntegral_Lbl;
    protected UILabel m_MonsterIntegral_Lbl;
    protected UILabel m_IntegralProgressDes_Lbl;
    protected UILabel m_AwardsDes_Lbl;
    protected UILabel m_IntegralProgress_Lbl;
    protected UILabel m_TowardsTheLeft_Lbl;
    protected UILabel m_TimeStage_Lbl;
    protected UILabel m_TimeCountDown_Lbl;
    protected GameObject m_TowardsTheRight_Spr;
    protected GameObject m_TeamMembersProgressObj;
    protected GameObject m_DetailInfoObj;
    protected GameObject m_CountDownObj;
    protected GameObject m_TaskInfoTweenPositon;
    protected GameObject m_MembersObjTweenPosition;
    protected GameObject m_TowardsTheLeft_Spr;
    protected GameObject m_MembersObj;
    protected GameObject m_InfoPanel;
    protected GameObject m_GetAwardPanel;
    /// <summary>
    /// Tween components taken from the two tween objects in InitUIComponents;
    /// MemberInfoTweenPositon slides the team member panel in and out.
    /// </summary>
    TweenPosition TaskInfoTweenPositon = null;
    TweenPosition MemberInfoTweenPositon = null;
    protected UISlider m_IntegralProgressObj;
    protected UIGrid m_AwardLists_Grid;
    protected UIGrid m_GetAward_Grid;

    ActivityAllVO m_ElementPracticeActiveVo = null;
    List<KeyValuePair<int, int>> m_BeginTimeList = null;
    private ElementTrialsVO m_ElementPractiveVo = null;
    private ElementSLStateInfo m_ElementPracticeStateInfo = null;
    /// <summary>
    /// Scene data from the last full state message; boss, score and reward handlers all read it and
    /// change it in place.
    /// </summary>
    private ElementPracticeSceneData m_ServerData = null;
    /// <summary>
    /// Seconds until the boss respawns; recomputed from BossRefreshTime and lowered by one on each
    /// RefreshBossBirthCountDown call.
    /// </summary>
    private int BossBirthCountDownSeconds = 0;
    /// <summary>
    /// Target of the current score stage, cached by RefreshCurrentStageIntegral and also read by
    /// RefreshIntegralProgress.
    /// </summary>
    private int CurrentStageIntegralTarget = 0;

    /// <summary>
    /// Collects frame time so that Update acts once per whole second.
    /// </summary>
    float fIntervalTime = 0;

    /// <summary>
    /// Role ID to member slot object; an entry is added only the first time a role is seen, so a
    /// role keeps the slot it got first.
    /// </summary>
    private DictionaryView<int, GameObject> TeamMemberObjsDic = new DictionaryView<int, GameObject>();
    /// <summary>
    /// Role ID to team member data, used to filter incoming score lists down to known teammates.
    /// </summary>
    private DictionaryView<int, CopyTeamMemberData> TeamMembersDic = new DictionaryView<int, CopyTeamMemberData>();

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_ElementPracticeTask;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    public override void Open()
    {
        // The activity entry and its parsed open times are fetched only while still null, so
        // reopening the panel reuses them.
        if(null == m_ElementPracticeActiveVo)
        {
          ListView<ActivityAllVO> voAllData = ActivityShowUIBaseLogic.GetVoData(ActivityTeamType.ElementPractice);
          if (null != voAllData && 0 < voAllData.Count)
          {
              m_ElementPracticeActiveVo = voAllData[0];
          }
        }
        if (null == m_BeginTimeList && null != m_ElementPracticeActiveVo)
        {
            m_BeginTimeList = UIHelper.ParserTimeListString(m_ElementPracticeActiveVo.OpenTime);
        }
        DictionaryView<int, ElementTrialsVO> elementTrialsData = ConfigVO<ElementTrialsVO>.Instance.GetData();
        if (null != elementTrialsData && 0 < elementTrialsData.Count)
        {
            // Takes the trial config entry keyed 1; it is set before the UI loads because
            // InitUIComponents reads its boss and monster scores.
            m_ElementPractiveVo = elementTrialsData[1];
        }

        base.Open();
        LoadUIByPath(UIConst.ElementPracticeTaskUIPath);
        OpenForm();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
    }

    /// <summary>
    /// Runs after LoadUIByPath completes; the widget lookups in InitUIComponents need the loaded
    /// UI, so they cannot run in Open.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        InitUIComponents();
    }

    /// <summary>
    /// Adds deltaTime and ticks once fIntervalTime reaches 1, then subtracts 1 so the remainder
    /// carries over; for example 0.6 plus 0.5 gives 1.1, which ticks once and leaves 0.1.
    /// </summary>
    public override void Update(float deltaTime)
    {
        fIntervalTime += deltaTime;
        if (fIntervalTime >= 1f)
        {
            // State 1 is the waiting stage, which also shows the large start countdown.
            if (m_ElementPracticeStateInfo.CurState == 1)
            {
                m_StartCountDown_Lbl.text = UIHelper.FormatSecs1(m_ElementPracticeStateInfo.LeftSec, "-");
            }
            m_TimeCountDown_Lbl.text = UIHelper.FormatSecs1(m_ElementPracticeStateInfo.LeftSec, "-");
            // LeftSec is counted down locally between server messages; the next RefreshUIInfo
            // resets it from LeftMillSec.
            m_ElementPracticeStateInfo.LeftSec--;
            fIntervalTime -= 1f;

            // While the boss is dead, each tick also moves the respawn countdown on by one second.
            if (m_ServerData.BossIsDeath)
            {
                RefreshBossBirthCountDown();
            }
        }
    }

    public override void Close()
    {
        // Turns the task box close button back on, which InitUIComponents turned off while this
        // panel was open.
        TaskBoxMiniUILogic tb = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (null != tb && tb.isOpen())
        {
            tb.m_CloseBtn.GetComponent<BoxCollider>().enabled = true;
        }
        base.Close();
    }

    private void InitUIComponents()
    {
        m_Btn_Hide = GetTMButton("Btn_Hide");
        m_Btn_Leave = GetTMButton("Btn_Leave");
        m_Title_Lbl = GetLabel("Title_Lbl");
        m_TowardsTheRight_Lbl = GetLabel("TowardsTheRight_Lbl");
        m_WaitStart_Lbl = GetLabel("WaitStart_Lbl");
        m_StartCountDown_Lbl = GetLabel("StartCountDown_Lbl");
        m_BossName_Lbl = GetLabel("BossName_Lbl");
        m_BossIntegral_Lbl = GetLabel("BossIntegral_Lbl");
        m_MonsterIntegral_Lbl = GetLabel("MonsterIntegral_Lbl");
        m_IntegralProgressDes_Lbl = GetLabel("IntegralProgressDes_Lbl");
        m_AwardsDes_Lbl = GetLabel("AwardsDes_Lbl");
        m_IntegralProgress_Lbl = GetLabel("IntegralProgress_Lbl");
        m_TowardsTheLeft_Lbl = GetLabel("TowardsTheLeft_Lbl");
        m_TimeStage_Lbl = GetLabel("TimeStage_Lbl");
        m_TimeCountDown_Lbl = GetLabel("TimeCountDown_Lbl");
        m_TowardsTheRight_Spr = GetGameObject("TowardsTheRight_Spr");
        m_TeamMembersProgressObj = GetGameObject("TeamMembersProgressObj");
        m_DetailInfoObj = GetGameObject("DetailInfoObj");
        m_CountDownObj = GetGameObject("CountDownObj");
        m_TaskInfoTweenPositon = GetGameObject("TaskInfoTweenPositon");
        m_MembersObjTweenPosition = GetGameObject("MembersObjTweenPosition");
        m_TowardsTheLeft_Spr = GetGameObject("TowardsTheLeft_Spr");
        m_MembersObj = GetGameObject("MembersObj");
       	m_InfoPanel = GetGameObject("InfoPanel");
        m_GetAwardPanel = GetGameObject("GetAwardPanel");
        m_IntegralProgressObj = GetSlider("IntegralProgressObj");
        m_AwardLists_Grid = GetGrid("AwardLists_Grid");
        m_GetAward_Grid = GetGrid("GetAward_Grid");

        if (null != m_TaskInfoTweenPositon)
        {
            TaskInfoTweenPositon = m_TaskInfoTweenPositon.GetComponent<TweenPosition>();
        }
        if (null != m_MembersObjTweenPosition)
        {
            MemberInfoTweenPositon = m_MembersObjTweenPosition.GetComponent<TweenPosition>();
        }
        // The team member panel starts hidden; OnClickTowardsTheRight shows it and slides it in.
        UtilityFunctions.SetObjActiveState(m_MembersObjTweenPosition, false);
        GameUIFrameLogic gfl = GameUIFrameLogic.GetInstance();
        // Hides the task section of the mini task box while this panel is in use.
        gfl.m_TaskBoxMiniUILogic.m_Task.SetActive(false);
        if (null != m_TowardsTheRight_Spr)
        {
            UIEventListener close = UIEventListener.Get(m_TowardsTheRight_Spr);
            close.onClick = OnClickTowardsTheRight;
        }
        if (null != m_TowardsTheLeft_Spr)
        {
            UIEventListener close = UIEventListener.Get(m_TowardsTheLeft_Spr);
            close.onClick = OnClickTowardsTheLeft;
        }
        if (null != m_BossName_Lbl)
        {
            UIEventListener close = UIEventListener.Get(m_BossName_Lbl.gameObject);
            close.onClick = OnClickBossName;
        }

        // The hide button is hidden, and no click handler is attached to it.
        UtilityFunctions.SetObjActiveState(m_Btn_Hide.gameObject, false);

        m_Btn_Leave.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtn_LeaveClick);

        TaskBoxMiniUILogic tb = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (null != tb && tb.isOpen())
        {
            // Blocks the task box close button while this panel is open; Close turns it back on.
            tb.m_CloseBtn.GetComponent<BoxCollider>().enabled = false;
        }

        // The boss and monster score texts come from config only, so they are set once here.
        m_BossIntegral_Lbl.text = String.Format(Localization.Get("STR_JIFENANSHANGFENPEI348"), m_ElementPractiveVo.BossIntegral.ToString());
        m_MonsterIntegral_Lbl.text = String.Format(Localization.Get("STR_XIAOGUAIJIFEN349"), m_ElementPractiveVo.MonsterIntegral.ToString());
        UtilityFunctions.SetObjActiveState(m_InfoPanel, true);
    }

    /// <summary>
    /// Applies a state change message to the state info kept from an earlier full message and then
    /// redraws everything; it needs a prior RefreshUIInfo call with data.
    /// </summary>
    public void RefreshUIInfo(ElementSLStataChangInfo vStateData)
    {
        m_ElementPracticeStateInfo.CurState = vStateData.CurState;
        m_ElementPracticeStateInfo.LeftMillSec = vStateData.LeftMillSec;
        RefreshUIInfo();
    }

    /// <summary>
    /// With data, replaces the stored state and scene data; without data, redraws from what is
    /// stored.
    /// </summary>
    public void RefreshUIInfo(ElementSLStateInfo vServerData = null)
    {
        if (null != vServerData)
        {
            m_ElementPracticeStateInfo = vServerData;
            m_ServerData = vServerData.SceneData;
        }
        // Converts milliseconds to whole seconds, rounding down; for example 5999 ms gives 5.
        m_ElementPracticeStateInfo.LeftSec = (long)(m_ElementPracticeStateInfo.LeftMillSec / 1000f);

        // Without scene data a localized hint is shown and nothing else is refreshed.
        if (null == m_ServerData)
        {
            Super.HintMainText(Localization.Get("STR_YUANSUSHILIANSHUJU350"), 0);
            return;
        }
        RefreshBossState();
        //个人进度
        RefreshMySelfIntegral();
        //队伍进度
        RefreshAllTeamMemberInfo();
        // Any reward popup still showing is hidden by the full refresh.
        UtilityFunctions.SetObjActiveState(m_GetAwardPanel, false);

        //准备阶段
        if (m_ElementPracticeStateInfo.CurState == 1)
        {
            UtilityFunctions.SetObjActiveState(m_CountDownObj, true);
            UtilityFunctions.SetObjActiveState(m_DetailInfoObj, false);
            UtilityFunctions.SetObjActiveState(m_TowardsTheRight_Spr, false);
            m_TimeStage_Lbl.text = Localization.Get("STR_DENGDAIKAISHI5184");
            m_TimeCountDown_Lbl.text = UIHelper.FormatSecs1(m_ElementPracticeStateInfo.LeftSec, "-");
            m_StartCountDown_Lbl.text = UIHelper.FormatSecs1(m_ElementPracticeStateInfo.LeftSec, "-");
        }
        //战斗阶段
        else if (m_ElementPracticeStateInfo.CurState == 2)
        {
            UtilityFunctions.SetObjActiveState(m_CountDownObj, false);
            UtilityFunctions.SetObjActiveState(m_DetailInfoObj, true);
            UtilityFunctions.SetObjActiveState(m_TowardsTheRight_Spr, true);
            m_TimeStage_Lbl.text = Localization.Get("STR_DAOJISHI85");
            m_TimeCountDown_Lbl.text = UIHelper.FormatSecs1(m_ElementPracticeStateInfo.LeftSec, "-");
        }

        //显示奖励
        RefreshCurrentStagePrizes(m_AwardLists_Grid, false);

        // Both grids are filled with the current stage's reward list taken from ProgressAwards.
        RefreshCurrentStagePrizes(m_GetAward_Grid, false);
    }

    /// <summary>
    /// Lets outside code show or hide the main info panel.
    /// </summary>
    public void SetDetailInfoPanelState(bool bShow)
    {
        UtilityFunctions.SetObjActiveState(m_InfoPanel, bShow);
    }

    /// <summary>
    /// Shows the rewards for the stage at the head of AwardInfoList for 3 seconds, then removes
    /// that entry and calls itself again while more entries are left, so reached stages are shown
    /// one after another.
    /// </summary>
    public void RefreshCurrentStagePrizes()
    {
        ElementSLAwardInfo curBossAwardInfo = null;
        if (AwardInfoList.Count > 0 && null != AwardInfoList[0])
        {
            curBossAwardInfo = AwardInfoList[0];
        }

        if (null == curBossAwardInfo)
        {
            return;
        }

        //显示队员领取的奖励
        bool bInfoPanelActive = m_InfoPanel.activeSelf;
        UtilityFunctions.SetObjActiveState(m_GetAwardPanel, true);
        UtilityFunctions.SetObjActiveState(m_InfoPanel, false);

        List<GoodsData> vGoods = null;
        // Gets the goods for the stage that was reached, not the player's current stage, so the
        // popup shows that stage's rewards.
        m_ServerData.ProgressAwards.TryGetValue(curBossAwardInfo.Stage, out vGoods);

        RefreshCurrentStagePrizes(m_AwardLists_Grid, false);
        RefreshCurrentStagePrizes(m_GetAward_Grid, false, vGoods);

        TaskBoxMiniUILogic tb = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (null != tb && tb.isOpen())
        {
            tb.RefreshTaskTransformActive(false);
        }

        // The stage number equal to the number of score targets is the final stage, so the
        // completed text is shown and the upcoming rewards grid is cleared.
        if (curBossAwardInfo.Stage == m_ElementPractiveVo.IntegralTargetList.Count)
        {
            m_IntegralProgressDes_Lbl.text = Localization.Get("STR_JIFENJINDUWANCHENG41");
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Hot, ShowGameInfoTypes.HintAndBox, Localization.Get("STR_SUOYOUJIFENRENWU351"));
            if (0 < m_AwardLists_Grid.transform.childCount)
            {
                m_AwardLists_Grid.Clear();
            }
        }
        else
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Hot, ShowGameInfoTypes.HintAndBox, string.Format(Localization.Get("STR_JIEDUANJIFENRENWU352"), curBossAwardInfo.Stage.ToString()));
        }

        // The delegate captures tb and bInfoPanelActive from this call and restores the task box
        // and info panel when it runs.
        UIHelper.DelayInvoke(3f, delegate(object sender, EventArgs e)
        {
            UtilityFunctions.SetObjActiveState(m_GetAwardPanel, false);
            tb.RefreshTaskTransformActive(true);
            UtilityFunctions.SetObjActiveState(m_InfoPanel, bInfoPanelActive);

            if (AwardInfoList.Count > 0)
            {
                AwardInfoList.RemoveAt(0);
            }
            if (AwardInfoList.Count > 0)
            {
                RefreshCurrentStagePrizes();
            }
        });
    }

    /// <summary>
    /// Takes the player's new score and stage; IntegralStage is stored before
    /// CurrentStageIntegralTargetCompleted, so the reward grid it rebuilds uses the new stage.
    /// </summary>
    public void RefreshSelfIntegralUI(int nRoleIntegral, int nIntegralStage)
    {
        if (m_ServerData.IntegralStage != nIntegralStage)
        {
            m_ServerData.IntegralStage = nIntegralStage;
            CurrentStageIntegralTargetCompleted();
        }
        m_ServerData.CurrentIntegral = nRoleIntegral;
        m_ServerData.IntegralStage = nIntegralStage;

        RefreshMySelfIntegral();
    }

    /// <summary>
    /// Updates teammates' score rows, skipping the local player and any role not already recorded
    /// by RefreshAllTeamMemberInfo.
    /// </summary>
    public void RefreshTeamMemberIntegralUI(ElmentSLTeamScoreInfo vMsgData)
    {
        if(null != vMsgData && null != vMsgData.MemberScoreList && vMsgData.MemberScoreList.Count > 0)
        {
            for(int i=0;i<vMsgData.MemberScoreList.Count;i++)
            {
                if(vMsgData.MemberScoreList[i].RoleId == Global.Data.roleData.RoleID)
                {
                    continue;
                }
                CopyTeamMemberData teamMemberData = null;
                
                if(TeamMembersDic.TryGetValue(vMsgData.MemberScoreList[i].RoleId,out teamMemberData))
                {
                    RefreshPerTeamMemberInfo(teamMemberData, vMsgData.MemberScoreList[i]);
                }
            }
        }
    }

    private void RefreshMySelfIntegral()
    {
        //个人进度
        RefreshIntegralProgress();
        RefreshCurrentStageIntegral();
    }

    /// <summary>
    /// Applies an optional boss message, then shows either the respawn countdown or the boss name.
    /// </summary>
    public void RefreshBossState(ElementSLBossInfo vBossInfo = null)
    {
        if (null != vBossInfo)
        {
            // BirthOrDead equal to 1 means the boss is alive, so its ID, position and name are
            // stored; any other value stores the respawn time.
            if (vBossInfo.BirthOrDead == 1)
            {
                m_ServerData.BossId = vBossInfo.BossId;
                m_ServerData.BossIsDeath = false;
                m_ServerData.Point = vBossInfo.Point;
                m_ServerData.BossName = vBossInfo.BossName;
            }
            else
            {
                m_ServerData.BossIsDeath = true;
                m_ServerData.BossRefreshTime = vBossInfo.BossRefreshTime;


                DateTime dt = Global.GetCorrectDateTime();
                // Duration() makes the difference positive, so a respawn time already in the past
                // still gives a positive count; a time 90 s ahead gives 90.
                BossBirthCountDownSeconds = (int)((m_ServerData.BossRefreshTime - dt).Duration().TotalSeconds);
            }
        }

        // The countdown is recomputed from the stored time on every call, including calls with no
        // message, and is then shown at once.
        if (m_ServerData.BossIsDeath)
        {
            DateTime dt = Global.GetCorrectDateTime();
            BossBirthCountDownSeconds = (int)((m_ServerData.BossRefreshTime - dt).Duration().TotalSeconds);
            RefreshBossBirthCountDown();
        }
        else
        {
            RefreshBossName();            
        }
    }
    private void CurrentStageIntegralTargetCompleted()
    {
        //一个阶段积分完成
        RefreshCurrentStagePrizes(m_AwardLists_Grid, false);
    }

    private void RefreshCurrentStageIntegral()
    {
        // Stages count from 1, so stage n uses index n-1, and stages beyond the list use the last
        // target; with 3 targets, stage 2 gives index 1 and stage 5 gives index 2.
        int dex = m_ElementPractiveVo.IntegralTargetList.Count <= m_ServerData.IntegralStage ? (m_ElementPractiveVo.IntegralTargetList.Count - 1) : (m_ServerData.IntegralStage - 1);
        CurrentStageIntegralTarget = m_ElementPractiveVo.IntegralTargetList[dex];
        //当前阶段积分进度
        m_IntegralProgress_Lbl.text = string.Format("{0}/{1}", m_ServerData.CurrentIntegral, CurrentStageIntegralTarget.ToString());
        // Fills the slider with the score over the target; 150 out of 300 gives 0.5.
        float ProgressPercent = (float)m_ServerData.CurrentIntegral / (float)CurrentStageIntegralTarget;
        m_IntegralProgressObj.value = ProgressPercent;

        // The completed text is used only when the final stage is reached and its target is met
        // exactly.
        if (m_ServerData.IntegralStage == m_ElementPractiveVo.IntegralTargetList.Count && m_ServerData.CurrentIntegral == CurrentStageIntegralTarget)
        {
            m_IntegralProgressDes_Lbl.text = Localization.Get("STR_JIFENJINDUWANCHENG41");
        }
    }

    /// <summary>
    /// Shows either the completed text or the stage count, such as (2/3); it compares against
    /// CurrentStageIntegralTarget as RefreshCurrentStageIntegral last cached it.
    /// </summary>
    private void RefreshIntegralProgress()
    {
        //个人积分进度
        if (m_ServerData.IntegralStage == m_ElementPractiveVo.IntegralTargetList.Count && m_ServerData.CurrentIntegral == CurrentStageIntegralTarget)
        {
            m_IntegralProgressDes_Lbl.text = Localization.Get("STR_JIFENJINDUWANCHENG41");
        }
        else
        {
            m_IntegralProgressDes_Lbl.text = String.Format(Localization.Get("STR_JIFENJINDU353"), "（" + m_ServerData.IntegralStage + "/" + m_ElementPractiveVo.IntegralTargetList.Count + "）");
        }
    }

    /// <summary>
    /// Shows the remaining time only while it is above zero, and lowers the counter on every call,
    /// including the first one from RefreshBossState.
    /// </summary>
    private void RefreshBossBirthCountDown()
    {
        if (BossBirthCountDownSeconds > 0)
        {
            m_BossName_Lbl.text = String.Format(Localization.Get("STR_DANGQIANHOUSHUAXIN354"), UIHelper.FormatSecs3(BossBirthCountDownSeconds, "-"));
        }
        BossBirthCountDownSeconds--;
    }

    private void RefreshBossName()
    {
        // A boss ID of zero or less clears the label.
        if (m_ServerData.BossId > 0)
        {
            m_BossName_Lbl.text = String.Format(Localization.Get("STR_DANGQIAN355"), m_ServerData.BossName);
        }
        else
        {
            m_BossName_Lbl.text = string.Empty;
        }
    }
    /// <summary>
    /// Rebuilds a grid of goods icons: it empties the grid, uses the current stage's rewards from
    /// ProgressAwards when no goods are given, adds one scaled icon per item with a tip on click,
    /// then asks the grid to lay itself out again.
    /// </summary>
    private void RefreshCurrentStagePrizes(UIGrid HangPointGrid, bool bSelect, List<GoodsData> vGoods = null)
    {
        if (0 < HangPointGrid.transform.childCount)
        {
            HangPointGrid.Clear();
        }
        if (null == vGoods)
        {
            m_ServerData.ProgressAwards.TryGetValue(m_ServerData.IntegralStage, out vGoods);
        }

        if (null != vGoods)
        {
            for (int i = 0; i < vGoods.Count; i++)
            {
                GoodsIcon vGoodIcon = GetGoodsIcon();
                vGoodIcon.SetPartent(HangPointGrid.transform);
                GoodsData info = vGoods[i];
                vGoodIcon.goodsData = info;
                vGoodIcon.effectRoot.gameObject.SetActive(false);
                vGoodIcon.OnMouseButtonUp = delegate(GameObject P)
                {
                    TMTools.ShowTip(vGoodIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, vGoodIcon.goodsData);
                };
                vGoodIcon.SetSelectSprite(bSelect, GoodsIcon.GoodsIconSelectType.DuiGou);
                vGoodIcon.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            }
        }

        HangPointGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Hides every member slot, then gives slots in order to the other team members, skipping the
    /// local player; memberIdx counts only the slots given out.
    /// </summary>
    public void RefreshAllTeamMemberInfo()
    {
        if(m_MembersObj.transform.childCount > 0)
        {
            for(int i=0;i<m_MembersObj.transform.childCount;i++)
            {
                UtilityFunctions.SetObjActiveState(m_MembersObj.transform.GetChild(i).gameObject, false);
            }
        }
        if (null != Global.Data.CurrentCopyTeamData)
        {
            List<CopyTeamMemberData> teamMemberData = Global.Data.CurrentCopyTeamData.TeamRoles;
            if (null != teamMemberData)
            {
                int memberIdx = 0;
                for (int i = 0; i < teamMemberData.Count; i++)
                {
                    if (teamMemberData[i].RoleID == Global.Data.roleData.RoleID)
                    {
                        continue;
                    }

                    if(m_MembersObj.transform.childCount > i)
                    {
                        GameObject tmpMemberObj = m_MembersObj.transform.GetChild(memberIdx).gameObject;
                        UtilityFunctions.SetObjActiveState(tmpMemberObj, true);
                        memberIdx++;
                        // Existing entries are kept, so a role already in the dictionaries keeps
                        // its first slot and data object.
                        if (!TeamMemberObjsDic.ContainsKey(teamMemberData[i].RoleID))
                            TeamMemberObjsDic.Add(teamMemberData[i].RoleID, tmpMemberObj);
                    }
                    if(!TeamMembersDic.ContainsKey(teamMemberData[i].RoleID))
                        TeamMembersDic.Add(teamMemberData[i].RoleID, teamMemberData[i]);
                }
            }
        }
    }

    /// <summary>
    /// Only members that have a slot in TeamMemberObjsDic are drawn.
    /// </summary>
    public void RefreshPerTeamMemberInfo(CopyTeamMemberData vMemberData, ElementSLTeamMemberScoreInfo vScoreInfo)
    {
        GameObject vMemberObj = null;
        if (TeamMemberObjsDic.TryGetValue(vMemberData.RoleID, out vMemberObj))
            SetTeamMemberInfo(vMemberData, vMemberObj, vScoreInfo);
    }

    /// <summary>
    /// Fills one member slot with level, server and name, stage progress, leader mark and head
    /// icon.
    /// </summary>
    private void SetTeamMemberInfo(CopyTeamMemberData vTeamMember, GameObject vObj, ElementSLTeamMemberScoreInfo vScoreInfo)
    {
        if (null == vTeamMember)
            return;

        UILabel lev_Lb = GetLabel("Level_Lbl", vObj);
        UILabel name_Lb = GetLabel("MemberName_Lbl", vObj);
        UILabel integralProgress_Lb = GetLabel("IntegralProgress_Lbl", vObj);
        GameObject instate_Spt = GetGameObject("instate", vObj);
        GameObject captain_Spt = GetGameObject("captain", vObj);
        GameObject dead_Spt = GetGameObject("dead", vObj);
        GameObject select_Spt = GetGameObject("MemberSelectBg_Spr", vObj);
        UISlider integralProgress_Spt = GetSlider("IntegralProgressObj", vObj);
        ShowNetImage shIcon = GetNetImage("iconImg", vObj);

        UtilityFunctions.SetObjActiveState(dead_Spt, false);
        // Levels below 400 use one level format; higher levels use the other format, built with
        // GetLaDingNum, GetDaShiLevel and GetNormalLevel.
        if (vTeamMember.Level < 400)
        {
            lev_Lb.text = string.Format(Localization.Get("STR_JI1986"), vTeamMember.Level);
        }
        else
        {
            lev_Lb.text = string.Format(Localization.Get("STR_DASHIJI452"), Global.GetLaDingNum(Global.GetDaShiLevel(vTeamMember.Level)), Global.GetNormalLevel(vTeamMember.Level));
        }

        //判断当前阶段及积分
        int progress = m_ElementPractiveVo.IntegralTargetList.Count < vScoreInfo.CurStage ? 0 : m_ElementPractiveVo.IntegralTargetList[vScoreInfo.CurStage - 1];
        // A member counts as finished only at the final stage with a score equal to its target.
        bool bStageEnd = vScoreInfo.CurStage == m_ElementPractiveVo.IntegralTargetList.Count && vScoreInfo.CurScore == progress;

        string strServerName = string.Empty;
        //获得队员的区服
        BuffServerInfo pInfo = Global.Data.ServerData.GetServerInfo(vTeamMember.ServerId);

        if (null != pInfo)
        {
            strServerName = pInfo.strServerName;
        }

        // The NGUI color tag colors the server name; finished members get the completed text,
        // others a stage count such as (2/3).
        name_Lb.text = string.Format("[FFC259FF]{0}[-] {1}{2}", strServerName, vTeamMember.RoleName, (bStageEnd ? Localization.Get("STR_WANCHENG356") : "（" + vScoreInfo.CurStage + "/" + m_ElementPractiveVo.IntegralTargetList.Count + "）"));
        integralProgress_Lb.text = string.Format("{0}/{1}", vScoreInfo.CurScore, progress.ToString());

        UtilityFunctions.SetObjActiveState(captain_Spt, TeamUIManager.IsMeLeader);
        UtilityFunctions.SetObjActiveState(select_Spt, bStageEnd);
        integralProgress_Spt.value = (float)vScoreInfo.CurScore / (float)progress;

        if (null != shIcon)
            SetHeadIconTex(shIcon.gameObject, Global.CalcOriginalOccupationID(vTeamMember.Occupation), vTeamMember.openid, vTeamMember.headIconURL, 45, 45);
    }

    private void OnBtn_HideClick(GameObject go)
    {
    }

    /// <summary>
    /// ss is a local set to SceneStates.None, so which branch runs depends on that enum value; the
    /// first branch asks for confirmation first, and both run the same NPC script and close the
    /// panel.
    /// </summary>
    private void OnBtn_LeaveClick(GameObject go)
    {
        SceneStates ss = SceneStates.None;

        if ((int)ss < 200)
        {
            TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), delegate (GameObject sv)
            {
                GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                Close();
            });
        }
        else
        {
            GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            Close();
        }
    }
    /// <summary>
    /// Shows the member panel and the left arrow, hides the right arrow, and plays the slide-in
    /// tween.
    /// </summary>
    private void OnClickTowardsTheRight(GameObject go)
    {
        UtilityFunctions.SetObjActiveState(m_MembersObjTweenPosition, true);
        UtilityFunctions.SetObjActiveState(m_TowardsTheLeft_Spr, true);
        UtilityFunctions.SetObjActiveState(m_TowardsTheRight_Spr, false);
        MemberInfoTweenPositon.PlayForward();
    }
    /// <summary>
    /// Plays the tween backwards and adds a finish handler that hides the member panel after the
    /// slide-out ends.
    /// </summary>
    private void OnClickTowardsTheLeft(GameObject go)
    {
        MemberInfoTweenPositon.PlayReverse();
        if (null == MemberInfoTweenPositon.onFinished)
        {
            MemberInfoTweenPositon.onFinished = new List<EventDelegate>();
        }
        EventDelegate.Add(MemberInfoTweenPositon.onFinished, OnPlayReverseFinish);
    }

    /// <summary>
    /// Clears and nulls onFinished so this handler does not also run when the tween next plays
    /// forward.
    /// </summary>
    private void OnPlayReverseFinish()
    {
        MemberInfoTweenPositon.onFinished.Clear();
        EventDelegate.Remove(MemberInfoTweenPositon.onFinished, OnPlayReverseFinish);
        MemberInfoTweenPositon.onFinished = null;
        UtilityFunctions.SetObjActiveState(m_MembersObjTweenPosition, false);
        UtilityFunctions.SetObjActiveState(m_TowardsTheLeft_Spr, true);
        UtilityFunctions.SetObjActiveState(m_TowardsTheRight_Spr, true);
    }

    /// <summary>
    /// Clicking the boss name walks the player to the stored boss position on the activity's map,
    /// but only while the boss is alive.
    /// </summary>
    private void OnClickBossName(GameObject go)
    {
        //寻径
        if (!m_ServerData.BossIsDeath)
        {
            Global.Data.GameScene.AutoFindRoad(m_ElementPracticeActiveVo.HuoDongMap, new AldaRix.Drawing.Point(m_ServerData.Point.PosX, m_ServerData.Point.PosY), 0, ExtActionTypes.EXTACTION_NONE);
        }
    }
}
