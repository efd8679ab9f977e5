/*
 * Drives the in-battle info window for the HuanYingSiYuan activity. It shows each side's score
 * against a configured victory total, the player counts, the player's own score and kill streak,
 * and a stage countdown for the preparation, fight and clear-out phases. Open closes any earlier
 * instance, puts the activity's monsters into FightTeamPKInfoLogic's shared static slot, then
 * loads the UI; InitializeComponent binds the widgets and replays data cached in
 * HuanYingSiYuanManager. Update produces a one-second tick that drives two counters: CurrentTimes
 * for the stage timer and LeftToBeginSec for the start countdown. Close resets the stage and
 * releases the shared monster list.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using System;
using System.Collections.Generic;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;


/// <summary>
/// 幻影寺院界面逻辑
/// </summary>
public class HuanYingSiYuanInfoLogic : SelroRel
{
    #region UI
    protected const string n_Btn_Leave = "Btn_Leave";
    protected const string n_Btn_Close = "Btn_Close";
    protected const string n_Btn_Open = "Btn_Open";
    protected const string n_Lbl_Title = "Lbl_Title";
    protected const string n_Lbl_JiFen1 = "Lbl_JiFen1";
    protected const string n_Lbl_JiFen2 = "Lbl_JiFen2";
    protected const string n_WallNumLb1 = "WallNumLb1";
    protected const string n_ScoreLb1 = "ScoreLb1";
    protected const string n_progress1 = "progress1";
    protected const string n_WallNumLb2 = "WallNumLb2";
    protected const string n_Lbl_MyJiFen = "Lbl_MyJiFen";
    protected const string n_LblTimeTic = "LblTimeTic";
    protected const string n_LblState = "LblState";
    protected const string n_TimeLb = "TimeLb";
    protected const string n_ScoreLb2 = "ScoreLb2";
    protected const string n_progress2 = "progress2";
    protected const string n_TimePanel = "TimePanel";
    protected const string n_LeftPanel = "LeftPanel";
    protected const string n_PreparePanel = "PreparePanel";
    protected const string n_fg2 = "fg2";
    protected const string n_fg1 = "fg1";
    protected const string n_GuideHintText = "GuideHintText";
    public const int BattleMapCode = 8000;
    /// <summary>
    /// Remaining fight seconds at which a localized warning hint pops up; OneSecHandler checks this
    /// list only while the state is StartFight.
    /// </summary>
    private List<int> TimeToHint = new List<int>() { 10, 5, 3, 2, 1 };

    protected TMButton m_Btn_Leave;
    protected TMButton m_Btn_Close;
    protected TMButton m_Btn_Open;

    protected UILabel m_Lbl_Title;
    protected UILabel m_Lbl_JiFen1;
    protected UILabel m_Lbl_JiFen2;
    protected UILabel m_WallNumLb1;
    protected UILabel m_ScoreLb1;
    protected UILabel m_progress1;

    protected UILabel m_WallNumLb2;
    protected UILabel m_Lbl_MyJiFen;
    protected UILabel m_LblTimeTic;
    protected UILabel m_LblState;
    protected UILabel m_ScoreLb2;
    protected UILabel m_progress2;
    protected UILabel m_TimeLb;



    protected GameObject m_TimePanel;
    protected GameObject m_LeftPanel;

    protected GameObject m_PreparePanel;

    protected TweenDrawRegion m_fg2;
    protected TweenDrawRegion m_fg1;

    protected GameObject m_GuideHintText;

    //BE
    protected UILabel m_LeftInfo1;
    protected UILabel m_LeftInfo2;
    protected UILabel m_LeftInfo3;
    protected UILabel m_LeftInfo4;

    protected UILabel m_MonsterName;
    protected UILabel m_LblLeftLife;
    protected UIProgressBar m_ProgressBar;

    protected UILabel m_RoleInfoName1;
    protected UILabel m_RoleInfoVal1;
    protected UILabel m_RoleInfoName2;
    protected UILabel m_RoleInfoVal2;

    /// <summary>
    /// Slides LeftPanel out when played forward and back when reversed; the close and open buttons
    /// each replace its finish callback.
    /// </summary>
    protected TweenPosition m_LeftPanelTweenPos;

    private static readonly string[] ZHENYING_COLOR = new string[] { "2085D2", "9E2D1E" };

    protected UILabel[] m_names;
    /// <summary>
    /// Parent of LeftPanel, shown or hidden as a whole by SetInfoPanelVisible and by the task box
    /// collapse button hooked in OnUILoadFinish.
    /// </summary>
    private GameObject mInfoPanel;

    #endregion

    #region Attribute
    /// <summary>
    /// 当前阵营
    /// </summary>
    protected BH_Battle_Side BattleSide = BH_Battle_Side.Side_Count;

    public int SideRoleNum0 = 0;
    public int SideRoleNum1 = 0;

    // 副本当前状态截至时间
    protected int CurrentTimes = 0;
    /// <summary>
    /// Set by SceneInit and compared with &lt; against EndFight in the leave handler, so the
    /// declared order of BattleStates matters.
    /// </summary>
    protected BattleStates _currentState = BattleStates.NoBattle;
    public BattleStates CurrentState { get { return _currentState; } }

    /// <summary>
    /// Seconds until the fight starts. A positive value counts down; -100 marks that TimeToStart
    /// has already run, and any other value at or below zero runs it once on the next tick. Because
    /// the field starts at 0, the first tick after opening runs TimeToStart unless SetTimeToBegin
    /// has set a count first.
    /// </summary>
    protected int LeftToBeginSec = 0;
    /// <summary>
    /// Fractional seconds collected by Update toward the next one-second tick.
    /// </summary>
    private float mTime = 0;

    #endregion

    #region Unity组件回调
    #endregion

    #region Private Function
    #endregion

    #region Public Function
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_HuanYingSiYuanInfo;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    public override void Open()
    {
        // Reopening closes first, so the shared monster data and timers are reset before
        // InitAreaMonster fills them again.
        if (isOpen())
        {
            Close();
        }
        base.Open();

        //检查第一次弹出主界面
        CheckAndShowActivityHelpUI();

        //初始化怪物数据
        InitAreaMonster();

        LoadUIByPath(UIConst.UI_ACTIVITY_HUANYINGSIYUAN_INFO_PATH);
        OpenForm();
    }

    public void SetInfoPanelVisible(bool flag)
    {
        if (mInfoPanel)
        {
            mInfoPanel.SetActive(flag);
        }
    }

    public override void Close()
    {
        CurrentTimes = 0;
        _currentState = BattleStates.NoBattle;

        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }

        // Only an open window clears the shared static monster data, and the next Open rebuilds it
        // from config.
        if (m_bIsOpen && FightTeamPKInfoLogic.allActiveMonsterData != null)
        {
            var monsters = FightTeamPKInfoLogic.allActiveMonsterData.listMonster;
            if (monsters != null)
            {
                monsters.Clear();
                monsters = null;
            }
            FightTeamPKInfoLogic.allActiveMonsterData = null;
        }

        base.Close();
    }

    /// <summary>
    /// On a failed load the window closes. Otherwise it binds the widgets, hooks the buttons, sets
    /// sprites and side colours, and resets the stage. It then replays the cached self info before
    /// the cached battle info, so BattleSide is already known when SetData fills in the side player
    /// counts.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        //加载组件
        m_Btn_Leave = GetTMButton(n_Btn_Leave);
        m_Btn_Close = GetTMButton(n_Btn_Close);
        m_Btn_Open = GetTMButton(n_Btn_Open);
        m_Lbl_Title = GetLabel(n_Lbl_Title);
        m_Lbl_JiFen1 = GetLabel(n_Lbl_JiFen1);

        m_Lbl_JiFen2 = GetLabel(n_Lbl_JiFen2);

        m_WallNumLb1 = GetLabel(n_WallNumLb1);
        m_ScoreLb1 = GetLabel(n_ScoreLb1);
        m_progress1 = GetLabel(n_progress1);

        m_WallNumLb2 = GetLabel(n_WallNumLb2);
        m_Lbl_MyJiFen = GetLabel(n_Lbl_MyJiFen);
        m_LblTimeTic = GetLabel(n_LblTimeTic);
        m_LblState = GetLabel(n_LblState);
        m_ScoreLb2 = GetLabel(n_ScoreLb2);
        m_progress2 = GetLabel(n_progress2);
        m_TimeLb = GetLabel(n_TimeLb);

        m_TimePanel = GetGameObject(n_TimePanel);
        m_LeftPanel = GetGameObject(n_LeftPanel);

        m_PreparePanel = GetGameObject(n_PreparePanel);
        m_fg1 = GetUITweener(n_fg1) as TweenDrawRegion;//0-1
        m_fg2 = GetUITweener(n_fg2) as TweenDrawRegion;//1-0

        m_GuideHintText = GetGameObject(n_GuideHintText);

        m_LeftPanelTweenPos = m_LeftPanel.GetComponent<TweenPosition>();

        m_LeftInfo1 = GetLabel("Info1");
        m_LeftInfo2 = GetLabel("Info12");
        m_LeftInfo3 = GetLabel("Info13");
        m_LeftInfo4 = GetLabel("Info4");

        m_MonsterName = GetLabel("MonsterName");
        m_LblLeftLife = GetLabel("LblLeftLife");
        m_ProgressBar = GetUIProgressBar("ProgressBar");
        m_RoleInfoName1 = GetLabel("RoleInfoName1");
        m_RoleInfoVal1 = GetLabel("RoleInfoVal1");
        m_RoleInfoName2 = GetLabel("RoleInfoName2");
        m_RoleInfoVal2 = GetLabel("RoleInfoVal2");


        m_Btn_Open.gameObject.SetActive(false);

        m_fg1.oneToZero = false;
        m_fg2.oneToZero = false;

        mInfoPanel = m_LeftPanel.transform.parent.gameObject;

        var mapvo = ConfigVO<SettingMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
        if (mapvo != null)
        {
            GetLabel("TittleLabel").text = mapvo.Name;
        }

        m_Btn_Leave.MouseLeftButtonUp = OnBtn_LeaveClick;
        m_Btn_Close.MouseLeftButtonUp = OnBtn_CloseClick;
        m_Btn_Open.MouseLeftButtonUp = OnBtn_OpenClick;

        //蓝血条 ice
        m_fg2.GetComponent<UISprite>().spriteName = "HuoDong_BossBlood04_Lan";
        //红血条 fire
        m_fg1.GetComponent<UISprite>().spriteName = "HuoDong_BossBlood04";

        //蓝旗子
        GetSprite("FlagImg2").spriteName = "LanFangNvShen";

        //红旗子
        GetSprite("FlagImg1").spriteName = "HongFangNvShen";

        m_fg1.GetComponent<UISprite>().ManualUpdate();
        m_fg2.GetComponent<UISprite>().ManualUpdate();
        GetSprite("FlagImg1").ManualUpdate();
        GetSprite("FlagImg2").ManualUpdate();

        GetGameObject("YinDao_JianTou").SetActive(false);

        m_WallNumLb2.color = NGUIText.ParseColor("31B9FF", 0);
        m_WallNumLb1.color = NGUIText.ParseColor("E24B35", 0);
        m_ScoreLb2.color = NGUIText.ParseColor("31B9FF", 0);
        m_ScoreLb1.color = NGUIText.ParseColor("E24B35", 0);

        m_Lbl_JiFen2.color = NGUIText.ParseColor("31B9FF", 0);
        m_Lbl_JiFen1.color = NGUIText.ParseColor("E24B35", 0);

        CurrentTimes = 0;
        _currentState = BattleStates.NoBattle;

        if (HuanYingSiYuanManager.CacheSelfBattleInfo != null)
        {
            SetSelfData(HuanYingSiYuanManager.CacheSelfBattleInfo);
        }
        if (HuanYingSiYuanManager.CacheBattleInfo != null)
        {
            SetData(HuanYingSiYuanManager.CacheBattleInfo);
        }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        //UI加载完成后，需要显示左边的TaskBoxMiniUI
        var task = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox)
            as TaskBoxMiniUILogic;
        // Hooks the task box's collapse button so it toggles this window's info panel instead.
        if (task != null && task.isOpen())
        {
            task.bSetVisible = true;
            //设置收缩按钮
            task.fuBenDelegate = new FuBenDelegate(() =>
            {
                // The toggle does nothing while the task box's team object is active.
                if (mInfoPanel && !task.m_Team.activeSelf)
                {
                    SetInfoPanelVisible(!mInfoPanel.activeSelf);
                }
            });
        }
    }
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        mTime += deltaTime;
        // Carries the remainder forward: 0.98 plus a 0.05 frame gives 1.03, one tick fires and
        // 0.03 is kept. At most one tick fires per frame.
        if (mTime >= 1.0f)
        {
            mTime -= 1.0f; 
            OneSecHandler();
        }
    }
    /// <summary>
    /// Counts down the stage timer and the start countdown once per second, closing the window when
    /// the clear-out timer runs out.
    /// </summary>
    private void OneSecHandler()
    {
        if (CurrentTimes > 0)
        {
            CurrentTimes--;
            // The timer text uses the normal style at 60 seconds or more and the red style below
            // that; FormatSecs1 formats the seconds with ":" separators.
            m_LblTimeTic.text = (CurrentTimes >= 60 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) +
                UIHelper.FormatSecs1(CurrentTimes, ":") + "[-]";
            if (_currentState == BattleStates.StartFight && TimeToHint.Contains(CurrentTimes))
            {
                Super.HintMainText(string.Format(Localization.Get("STR_BENCHANGZHANCHANGJIANGZAI5134"), CurrentTimes),
                                                        0, MainHintLogic.HintIconType.Goods);
            }
        }
        else if (_currentState == BattleStates.EndFight && CurrentTimes <= 0)
        {
            // This runs on the tick after the counter reaches 0, because the tick that reaches 0
            // takes the branch above.
            Close();
        }

        if (LeftToBeginSec > 0)
        {
            LeftToBeginSec--;
            CheckShowCountDownTOFight(LeftToBeginSec);
        }
        else if (LeftToBeginSec != -100)
        {
            // Setting the sentinel before calling TimeToStart keeps it from running again on later
            // ticks.
            LeftToBeginSec = -100;
            TimeToStart();
        }
    }

    void OnBtn_LeaveClick(GameObject go)
    {
        // Leaving before the end stage asks for confirmation first; after that the player leaves
        // at once.
        if (_currentState < BattleStates.EndFight)
        {
            TMUITool.MessageBox(
                TMUITool.GetStringByLocalization(Localization.Get("STR_XIANZAILIKAIJIANGWU298")),
                (UIEventListener.VoidDelegate)(sv =>
                {
                    // While a cutscene is playing, confirming does nothing and the player stays.
                    if (Super.CgCtrl.IsPlaying(0))
                    {
                        return;
                    }
                    GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                    Close();
                    Super.CgCtrl.StopCurrentCGEvent();
                }));
        }
        else
        {
            if (Super.CgCtrl.IsPlaying(0))
            {
                return;
            }
            GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            Close();
        }
    }

    void OnBtn_CloseClick(GameObject go)
    {
        // The buttons swap only after the slide-out tween finishes.
        m_LeftPanelTweenPos.SetOnFinished(delegate
        {
                m_Btn_Open.gameObject.SetActive(true);
                m_Btn_Close.gameObject.SetActive(false);
        });
        m_LeftPanelTweenPos.PlayForward();
    }    
    void OnBtn_OpenClick(GameObject go)
    {
        m_Btn_Open.gameObject.SetActive(false);
        m_Btn_Close.gameObject.SetActive(true);
        // Clears the slide-out callback so the reverse tween doesn't swap the buttons back when it
        // finishes.
        m_LeftPanelTweenPos.SetOnFinished(() => { });
        m_LeftPanelTweenPos.PlayReverse();
    }

    /// <summary>
    /// Sets the stage and its caption and restarts the stage timer from leftSecs. Any state other
    /// than the three battle stages hides the timer labels.
    /// </summary>
    public void SceneInit(BattleStates type, int leftSecs)
    {
        _currentState = type;

        if (type == BattleStates.WaitingFight)//准备倒计时
        {
            m_LblState.text = Localization.Get("STR_KAISHIDAOJISHI5135");
        }
        else if (type == BattleStates.StartFight)//副本比赛阶段
        {
            m_LblState.text = Localization.Get("STR_JIESHUDAOJISHI5136");
        }
        else if (type == BattleStates.EndFight)//副本结束
        {
            m_LblState.text = Localization.Get("STR_QINGCHANGDAOJISHI5137");

        }
        else
        {
            //如果不是以上三个状态字 隐藏相关显示
            m_LblState.gameObject.SetActive(false);
            m_LblTimeTic.gameObject.SetActive(false);

        }

        CurrentTimes = leftSecs;
        // Resetting the accumulator makes the first decrement land a full second after the new
        // time arrives.
        mTime = 0;
        m_LblTimeTic.text = (CurrentTimes >= 60 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) +
                UIHelper.FormatSecs1(CurrentTimes, ":") + "[-]";

        // Entering WaitingFight with 3 seconds or less starts the on-screen countdown at once.
        CheckShowCountDownTOFight(CurrentTimes);
    }

    private void SetDrawRegion(TweenDrawRegion tdr, float val)
    {
        tdr.duration = 0.5f;
        tdr.oneToZero = false;
        tdr.ResetMFactor();
        tdr.from = tdr.value;
        tdr.to = val;
        tdr.enabled = true;
        tdr.PlayForward();
    }

    /// <summary>
    /// Swaps the counts so "mine" matches the player's side. While the side is still Side_Count,
    /// both counts show 0.
    /// </summary>
    private void RefreshSidePlayer(BH_Battle_Side myside, int firePlayerNum, int icePlayerNum)
    {
        int me = 0, other = 0;
        if (myside == BH_Battle_Side.Side_Fire)
        {
            me = firePlayerNum;
            other = icePlayerNum;
        }
        else if (myside == BH_Battle_Side.Side_Ice)
        {
            me = icePlayerNum;
            other = firePlayerNum;
        }
        m_LeftInfo1.text = Global.GetLang(Localization.Get("STR_WOFANGRENSHU299") + me);
        m_LeftInfo2.text = Global.GetLang(Localization.Get("STR_DIFANGRENSHU300") + other);
    }

    public void SetData(HYSYCopyBattleInfo infoData)
    {
        // Each side shows its total against the configured victory score, for example 120/500.
        int totalnum = ConfigSystemParam.GetSystemParamIntNumByName("TempleMirageVictory");
        m_RoleInfoVal1.text = string.Format("{0}/{1}", infoData.RedTotalScore, totalnum);
        m_RoleInfoVal2.text = string.Format("{0}/{1}", infoData.BlueTotalScore, totalnum);

        RefreshSidePlayer(BattleSide, infoData.RedPlayerNum, infoData.BluePlayerNum);
        // Stage 0 starts the preparation countdown and stage 1 the fight timer; any other stage
        // changes only the scores and counts.
        if (infoData.CurrentStage == 0)
        {
            SetTimeToBegin(infoData.LeftSec);
        }
        else if (infoData.CurrentStage == 1)
        {
            SceneInit(BattleStates.StartFight, infoData.LeftSec);
        }
    }

    /// <summary>
    /// MySide 1 maps to Fire and 2 to Ice; any other value keeps the previous side. Slot 1 always
    /// shows the red total and slot 2 the blue one, so only the "mine" and "enemy" captions swap
    /// between slots.
    /// </summary>
    public void SetSelfData(HYSYSelfBattleInfo infoData)
    {
        if (infoData.MySide == 1)
        {
            BattleSide = BH_Battle_Side.Side_Fire;
        }
        else if (infoData.MySide == 2)
        {
            BattleSide = BH_Battle_Side.Side_Ice;
        }
        // Refreshes the side counts from the cache, because a new side can turn the same counts
        // into mine and enemy the other way round.
        if (HuanYingSiYuanManager.CacheBattleInfo != null)
        {
            RefreshSidePlayer(BattleSide,
            HuanYingSiYuanManager.CacheBattleInfo.RedPlayerNum,
            HuanYingSiYuanManager.CacheBattleInfo.BluePlayerNum);
        }
        if (BattleSide == BH_Battle_Side.Side_Fire)
        {
            m_RoleInfoName1.text = Localization.Get("STR_WOFANGJIFEN1084");
            m_RoleInfoName2.text = Localization.Get("STR_DIFANGJIFEN1079");
        }
        else if (BattleSide == BH_Battle_Side.Side_Ice)
        {
            m_RoleInfoName2.text = Localization.Get("STR_WOFANGJIFEN1084");
            m_RoleInfoName1.text = Localization.Get("STR_DIFANGJIFEN1079");

        }
        m_LeftInfo3.text = Global.GetLang(Localization.Get("STR_WODEJIFEN301") + infoData.MyScore);
        m_LeftInfo4.text = Global.GetLang(Localization.Get("STR_DANGQIANLIANSHA302") + infoData.MyMultiKill);
    }

    /// <summary>
    /// 开启倒计时
    /// </summary>
    /// <param name="leftSec">Time.</param>
    public void SetTimeToBegin(int leftSec)
    {
        LeftToBeginSec = leftSec;
        // A start time already past skips the countdown and hides the preparation panel at once.
        if (LeftToBeginSec <= 0)
        {
            LeftToBeginSec = -100;
            TimeToStart();
        }
        else
        {
            m_TimeLb.text = LeftToBeginSec.ToString();
            SceneInit(BattleStates.WaitingFight, leftSec);
        }
    }

    private bool showCountdownToFight = false;
    private void CheckShowCountDownTOFight(int leftSec)
    {
        // Starts the countdown once, the first time 3 seconds or less remain while waiting. Once
        // the flag is set, this method starts no other countdown.
        if (leftSec <= 3 && !showCountdownToFight
            && _currentState == BattleStates.WaitingFight)
        {
            showCountdownToFight = true;
            SystemHelpPart.Countdown(leftSec, (s0, e0) =>
            {
                // The callback starts auto-fight unless it is already on or the leader stands in a
                // safe region, and it always shows the guide arrow.
                if (!Global.IsAutoFighting()
                    && !Global.Data.GameScene.Leader.IsInSafeRegion)
                {
                    Global.Data.GameScene.StartAutoFight(-1);
                }

                GetGameObject("YinDao_JianTou").SetActive(true);

            }, true);
        }
    }
    
    private void TimeToStart()
    {
        if (_currentState == BattleStates.WaitingFight)
        {
        }

        // The preparation panel hides once the start time is reached, whatever the current state.
        m_PreparePanel.SetActive(false);
    }

    /// <summary>
    /// Copies each HolyGrailVO entry's monster ID and X/Y position into a new list, then publishes
    /// it through FightTeamPKInfoLogic's static field for other UI to read.
    /// </summary>
    private void InitAreaMonster()
    {
        var iter = ConfigVO<HolyGrailVO>.Instance.GetData().GetEnumerator();
        KingOfBattleAllActiveMonster activeMonsters = new KingOfBattleAllActiveMonster();
        activeMonsters.listMonster = new System.Collections.Generic.List<KingOfBattleActiveMonster>();
        while (iter.MoveNext())
        {
            KingOfBattleActiveMonster m = new KingOfBattleActiveMonster();
            m.MonsterID = iter.Current.Value.MonsterID;
            m.X = iter.Current.Value.PosX;
            m.Y = iter.Current.Value.PosY;
            activeMonsters.listMonster.Add(m);
        }
        FightTeamPKInfoLogic.allActiveMonsterData = activeMonsters;
        iter.Dispose();
    }

    private void CheckAndShowActivityHelpUI()
    {
        // The PlayerPrefs counter makes the help window appear only on the first entry stored on
        // this device.
        if (PlayerPrefs.GetInt("EnterHYSYTimes", 0) <= 0)
        {
            PlayerPrefs.SetInt("EnterHYSYTimes", 1);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_ActivityHYSYHelpUI, true, false);
        }
    }
    #endregion
}
