/*
 * A battle-scene window that shows both sides' wall counts, boss health bars and scores, the
 * player's own score and death/kill counts, a phase countdown and a pre-start countdown. Open
 * resets state, loads the layout and sends two server queries. InitializeComponent binds the
 * widgets, fills the target panel from the map's first configured monster, and fixes the colours
 * and sprites. Callers push state in through SceneInit, SetTimeToBegin and SetData. Update turns
 * frame time into one-second ticks that drive both countdowns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Server.Tools;
using AldaRix.Common;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using System;


public class WangZheXiaGuInfo : SelroRel
{

    /// <summary>
    /// Names of child objects in the loaded layout, resolved to widgets in InitializeComponent.
    /// </summary>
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

    /// <summary>
    /// These widgets are looked up by literal names rather than by the constants above.
    /// </summary>
    protected UILabel m_LeftInfo1;
    protected UILabel m_LeftInfo2;
    protected UILabel m_LeftInfo3;
    protected UILabel m_MonsterName;
    protected UILabel m_LblLeftLife;
    protected UIProgressBar m_ProgressBar;
    protected UILabel m_RoleInfoName1;
    protected UILabel m_RoleInfoVal1;
    protected UILabel m_RoleInfoName2;
    protected UILabel m_RoleInfoVal2;

    protected TweenPosition m_LeftPanelTweenPos;

    /// <summary>
    /// Seconds at which OneSecHandler shows an end-of-phase hint; only an exact match triggers it,
    /// so a countdown that skips a value shows no hint for it.
    /// </summary>
    private List<int> TimeToHint = new List<int>() { 10, 5, 3, 2, 1 };

    protected class RoleDamageDataMini
    {
        public long roleDamage;
        public string roleName = string.Empty;
    }
    /// <summary>
    /// Created fresh on every Open and cleared and nulled in Close.
    /// </summary>
    protected DictionaryView<int, RoleDamageDataMini> damageDataDict;

    /// <summary>
    /// Side_Count means no side has arrived yet; SetData overwrites it on each call.
    /// </summary>
    protected BH_Battle_Side BattleSide = BH_Battle_Side.Side_Count;

    public int SideRoleNum0;
    public int SideRoleNum1;

    /// <summary>
    /// CurrentTimes holds the seconds left on the phase countdown. CurrentState is the phase code
    /// set by SceneInit: 0 is before the start, 1 is the end countdown, and 4 is the clear-out
    /// countdown that closes the window at zero.
    /// </summary>
    protected int CurrentTimes = 0;
    protected int CurrentState = 0;

    /// <summary>
    /// This starts at 0, not -100, so unless SetTimeToBegin sets it first, the first one-second
    /// tick calls TimeToStart. -100 marks that TimeToStart has already run.
    /// </summary>
    protected int LeftToBeginSec = 0;

    protected UILabel[] m_names;

    /// <summary>
    /// Parent of LeftPanel, set in InitializeComponent and toggled by SetInfoPanelVisible.
    /// </summary>
    private GameObject mInfoPanel = null;
    #region
    public int _currentState
    {
        get
        {
            return CurrentState;
        }
    }
    #endregion

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_WangZheXiaGuInfo;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    /// <summary>
    /// Closing first when already open resets the dictionary, rotation flag and counters. The new
    /// dictionary must exist before the layout loads, and the server queries go out only after the
    /// form is opened.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        base.Open();

        damageDataDict = new DictionaryView<int, RoleDamageDataMini>();
        LoadUIByPath(UIConst.UI_WANGZHEXIAGUINFO_PATH);
        OpenForm();
        RequestServerInfo();
    }


    /// <summary>
    /// Both queries carry the player's role ID as a decimal string.
    /// </summary>
    public virtual void RequestServerInfo()
    {
        SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_WAIT_LOST_TIME, Global.Data.RoleID.ToString());
        SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_BATTLE_INFO, Global.Data.RoleID.ToString());
    }

    /// <summary>
    /// Unity's object-to-bool conversion makes this a no-op before InitializeComponent has set the
    /// panel.
    /// </summary>
    public void SetInfoPanelVisible(bool flag)
    {
        if (mInfoPanel)
        {
            mInfoPanel.SetActive(flag);
        }
    }

    /// <summary>
    /// Lets SetData turn the leader only on its first call after opening; Close clears it so the
    /// next session turns again.
    /// </summary>
    private bool InitRotation = false;

    /// <summary>
    /// LeftToBeginSec, sideStr, mTime and showCountdownToFight are not reset here, so they carry
    /// over into a later Open. Coroutines on the panel are stopped before the base teardown.
    /// </summary>
    public override void Close()
    {
        if (damageDataDict != null)
        {
            damageDataDict.Clear();
            damageDataDict = null;
        }
        InitRotation = false;
        CurrentTimes = 0;
        CurrentState = 0;
        if (aTmUIPanel != null)
            aTmUIPanel.StopAllCoroutines();
        base.Close();
    }

    public const int BattleMapCode = 8000;

    private static readonly string[] ZHENYING_COLOR = { "2085D2", "9E2D1E" };

    /// <summary>
    /// Paired with sideStr so that the "joined side" hint fires once, on the first SetData.
    /// </summary>
    private bool isShowSide = false;

    /// <summary>
    /// A failed load closes the window. The title changes only for TieXueLuJing and DragonBattle
    /// scenes. The target is the first child of the map's Monsters element (Code, X, Y). If there
    /// is none, an error is logged, monsterId stays -1, and the name, image and click handler are
    /// skipped. Clicking the target hides the guide arrow, clears the locked targets and pathfinds
    /// to (X, Y) with a kill-monster action. Slot 1 widgets are coloured red E24B35 and slot 2
    /// widgets blue 31B9FF.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        #region 显示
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
        m_fg1 = GetUITweener(n_fg1) as TweenDrawRegion;
        m_fg2 = GetUITweener(n_fg2) as TweenDrawRegion;
        m_GuideHintText = GetGameObject(n_GuideHintText);
        m_LeftPanelTweenPos = m_LeftPanel.GetComponent<TweenPosition>();

        m_LeftInfo1 = GetLabel("Info1");
        m_LeftInfo2 = GetLabel("Info12");
        m_LeftInfo3 = GetLabel("Info13");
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
        if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.TieXueLuJing)
        {
            GetLabel("TittleLabel").text = Localization.Get("STR_TIEXUELUJING542");
        }
        else if(Global.GetMapSceneUIClass(-1) == SceneUIClasses.DragonBattle)
        {
            GetLabel("TittleLabel").text = Localization.Get("STR_ZHENGZHANLONGBAO5129"); 
        }
        Mellalia.Xml.XElement _mapXml = ConfigMap.GetGameMapSettingsXml(Global.Data.roleData.MapCode, StringUtil.substitute("Monsters.xml"));
        DictionaryView<int, List<Mellalia.Xml.XElement>> DynamicRefreshPoints = new DictionaryView<int, List<Mellalia.Xml.XElement>>();

        List<Mellalia.Xml.XElement> monsterXml = _mapXml != null ? XmlManager.GetXElementList(XmlManager.GetXElement(_mapXml, "Monsters"), "*") : null;
        int monsterId = -1;
        int targetX=0;
        int targetY=0;
        if (monsterXml != null && monsterXml.Count > 0)
        {
            Mellalia.Xml.XElement _monsterXml = monsterXml[0];
            monsterId = XmlManager.GetXElementAttributeInt(_monsterXml,"Code");
            targetX = XmlManager.GetXElementAttributeInt(_monsterXml, "X");
            targetY = XmlManager.GetXElementAttributeInt(_monsterXml, "Y");
        }
        else
        {
            MUDebug.LogError("Monster is NULL");
        }

        if (monsterId > 0)
        {
            MonsterVO monsterVO = ConfigMonsters.GetMonsterXmlNodeByID(monsterId);
            if (monsterVO != null)
            {
                m_LeftInfo1.text = Global.GetLang(Localization.Get("STR_JIBAI281") + monsterVO.SName + Localization.Get("STR_HUODEHUODONGSHENGLI5131"));
                m_MonsterName.text = monsterVO.SName + " " + monsterVO.MonsterLevel + Localization.Get("STR_JI477");
                GetNetImage("MonsterBg").GetComponent<ShowNetImage>().ShowImage(PathUtils.GetBossIconString(monsterVO.PicCode));
            }

            UIEventListener.Get(GetGameObject("TieXueTargetCollider")).onClick = delegate(GameObject s)
            {
                GetGameObject("YinDao_JianTou").SetActive(false);
                AldaRix.Drawing.Point targetPoint = new AldaRix.Drawing.Point(targetX, targetY);
                PlayZone.GetInstance().scene.Leader.LockedSpriteID = 0;
                Global.LockedSpriteID = 0;
                Global.Data.GameScene.AttackingMeMonsterID = -1;
                Global.Data.GameScene.AutoFindRoad(Global.Data.roleData.MapCode, targetPoint, 0, ExtActionTypes.EXTACTION_KILLMONSTER, -1, true);
            };

        }

        m_LeftInfo2.text = Localization.Get("STR_GERENJIFEN285");
        m_LeftInfo3.text = Localization.Get("STR_ZHONGSHANGJIBAI282");
        m_LblLeftLife.text = "100%";
        m_ProgressBar.value = 1;
        #endregion
        #region


        m_Lbl_JiFen1.text = Localization.Get("STR_WOFANG1083");
        m_Lbl_JiFen2.text = Localization.Get("STR_DIFANG1082");
        m_Lbl_MyJiFen.text = Localization.Get("STR_WODEDEFEN1052");
        #endregion

        m_Btn_Leave.MouseLeftButtonUp = OnBtn_LeaveClick;
        m_Btn_Close.MouseLeftButtonUp = OnBtn_CloseClick;
        m_Btn_Open.MouseLeftButtonUp = OnBtn_OpenClick;

        m_fg2.GetComponent<UISprite>().spriteName = "HuoDong_BossBlood04_Lan";
        m_fg1.GetComponent<UISprite>().spriteName = "HuoDong_BossBlood04";

        GetSprite("FlagImg2").spriteName = "LanFangNvShen";
        GetSprite("FlagImg1").spriteName = "HongFangNvShen";

        m_fg1.GetComponent<UISprite>().ManualUpdate();
        m_fg2.GetComponent<UISprite>().ManualUpdate();
        GetSprite("FlagImg1").ManualUpdate();
        GetSprite("FlagImg2").ManualUpdate();
        GetGameObject("YinDao_JianTou").SetActive(false);
        m_WallNumLb2.color = NGUIText.ParseColor("31B9FF");
        m_WallNumLb1.color = NGUIText.ParseColor("E24B35");
        m_ScoreLb2.color = NGUIText.ParseColor("31B9FF");
        m_ScoreLb1.color = NGUIText.ParseColor("E24B35");
        m_Lbl_JiFen2.color = NGUIText.ParseColor("31B9FF");
        m_Lbl_JiFen1.color = NGUIText.ParseColor("E24B35");

        CurrentTimes = 0;
        CurrentState = 0;
    }

    /// <summary>
    /// Runs only if the task box is already open. The installed delegate toggles the info panel,
    /// but only while the task box's team view is hidden.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        TaskBoxMiniUILogic taskBox = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (taskBox != null && taskBox.isOpen())
        {
            taskBox.bSetVisible = true;

            taskBox.fuBenDelegate = new FuBenDelegate(delegate()
            {
                if (mInfoPanel && !taskBox.m_Team.activeSelf)
                {
                    SetInfoPanelVisible(!mInfoPanel.activeSelf);
                }
            });
        }
    }

    /// <summary>
    /// Subtracting 1 keeps the fraction, so 0.7 + 0.6 = 1.3 gives one tick and carries 0.3 forward.
    /// At most one tick runs per frame, so a long frame delays the later ticks.
    /// </summary>
    float mTime = 0;
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        mTime += deltaTime;
        if (mTime >= 1)
        {
            mTime -= 1;
            OneSecHandler();
        }
    }

    /// <summary>
    /// Ticks the phase countdown and then the start countdown; both can change in the same second.
    /// </summary>
    void OneSecHandler()
    {
        //开场/结束倒计时
        if (CurrentTimes > 0)
        {
            // The value is decremented before display. 61 becomes 60 and is shown in the normal
            // colour; 60 becomes 59 and turns red.
            CurrentTimes--;
            m_LblTimeTic.text = (CurrentTimes >= 60 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) + UIHelper.FormatSecs1(CurrentTimes, ":") + "[-]";
            // No hint is shown in phase 0; in other phases it appears at 10, 5, 3, 2 and 1 seconds
            // left.
            if (CurrentState != 0 && TimeToHint.Contains(CurrentTimes))
            {
                Super.HintMainText(string.Format(Localization.Get("STR_BENCHANGZHANCHANGJIANGZAI5134"), CurrentTimes));
            }
        }
        else if (CurrentState == 4 && CurrentTimes <= 0)
        {
            // Close sets CurrentState back to 0, so this branch fires only once per clear-out.
            GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            Close();
        }
        //准备开赛
        if (LeftToBeginSec > 0)
        {
            // The label shows the value after decrementing, so a start of 5 displays 4, 3, 2, 1,
            // 0.
            LeftToBeginSec--;
            m_TimeLb.text = LeftToBeginSec.ToString();
            CheckShowCountDownTOFight(LeftToBeginSec);
        }
        else if (LeftToBeginSec != -100 /* -100代表方法已执行过 */)
        {
            // The sentinel is set before the call so TimeToStart runs exactly once for this
            // countdown.
            LeftToBeginSec = -100;
            TimeToStart();
        }
    }

    /// <summary>
    /// Before phase 4, leaving asks for confirmation first; in phase 4 it leaves at once. Either
    /// path does nothing while CG 0 is playing.
    /// </summary>
    void OnBtn_LeaveClick(GameObject go)
    {
        if (CurrentState < 4)
        {
            TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), delegate(GameObject sv)
            {
                if (Super.CgCtrl.IsPlaying(0))
                    return;

                GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                Close();
                // Runs after Close, so the window is already torn down when the CG event stops.
                Super.CgCtrl.StopCurrentCGEvent();
            });
        }
        else
        {
            if (Super.CgCtrl.IsPlaying(0))
                return;

            GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            Close();
        }
    }

    void OnBtn_CloseClick(GameObject go)
    {
        // The buttons are swapped only after the slide-out tween finishes.
        m_LeftPanelTweenPos.SetOnFinished(() =>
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
        // Clearing the finish callback stops the reverse tween from re-running the close handler,
        // which would hide the Close button again.
        m_LeftPanelTweenPos.SetOnFinished(() => { });
        m_LeftPanelTweenPos.PlayReverse();
    }

    /// <summary>
    /// Any type other than 0, 1 or 4 hides both timer labels, and nothing here shows them again.
    /// Resetting mTime makes the first decrement come a full second later.
    /// </summary>
    public void SceneInit(int type, int leftSecs = 0)
    {
        CurrentState = type;
        if (type == 0)
        {
            m_LblState.text = Localization.Get("STR_KAISHIDAOJISHI5135");
        }
        else if (type == 1)
        {
            m_LblState.text = Localization.Get("STR_JIESHUDAOJISHI5136");
        }
        else if (type == 4)
        {
            m_LblState.text = Localization.Get("STR_QINGCHANGDAOJISHI5137");
        }
        else
        {
            m_LblState.gameObject.SetActive(false);
            m_LblTimeTic.gameObject.SetActive(false);
        }
        CurrentTimes = leftSecs;
        mTime = 0;
        m_LblTimeTic.text = (CurrentTimes >= 60 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) + UIHelper.FormatSecs1(CurrentTimes, ":") + "[-]";
        CheckShowCountDownTOFight(CurrentTimes);
    }

    void SetLeftInfo()
    {
    }

    /// <summary>
    /// Animates the bar over 0.5 s from its current value to val, so repeated updates blend instead
    /// of jumping.
    /// </summary>
    void SetDrawRegion(TweenDrawRegion tdr, float val)
    {
        tdr.duration = 0.5f;
        tdr.oneToZero = false;
        tdr.ResetMFactor();
        tdr.from = tdr.value;
        tdr.to = val;
        tdr.enabled = true;
        tdr.PlayForward();
    }

    private string sideStr = string.Empty;
    /// <summary>
    /// The boss percentages are fractions: 0.457 is shown as "45%" because the cast truncates. The
    /// fire side puts "ours" in slot 1 (red); every other side puts it in slot 2 (blue).
    /// </summary>
    public void SetData(BH_Battle_Side side, int iceWallNum, int fireWallNum, double iceBossBloodPercent, double fireBossBloodPercent, int iceScore, int fireScore, int icePlayerNum, int firePlayerNum, int myScore, int killNum = 0, int deathNum = 0)
    {
        BattleSide = side;
        // On the first call, the leader faces direction 3 on the fire side and direction 7
        // otherwise.
        if (!InitRotation)
        {
            InitRotation = true;
            if (side == BH_Battle_Side.Side_Fire)
            {
                Global.Data.roleData.RoleDirection = 3;
                Global.Data.GameScene.Leader.Direction = 3;
            }
            else
            {
                Global.Data.roleData.RoleDirection = 7;
                Global.Data.GameScene.Leader.Direction = 7;
            }
        }

        // The left panel always shows the ice boss's health, whatever the player's side.
        if (m_ProgressBar != null)
        {
            m_LeftInfo2.text = Global.GetLang(Localization.Get("STR_GERENJIFEN285") + myScore);
            m_LeftInfo3.text = Global.GetLang(Localization.Get("STR_ZHONGSHANGJIBAI283") + deathNum + "/" + killNum);
            m_LblLeftLife.text = string.Format("{0}%", (int)(iceBossBloodPercent * 100));
            m_ProgressBar.value = (float)(iceBossBloodPercent);
        }

        if (side == BH_Battle_Side.Side_Fire)
        {
            if (sideStr == string.Empty && !isShowSide)
            {
                isShowSide = true;
                sideStr = Localization.Get("STR_IronBlood_JoinRed");
            }
            #region
            m_Lbl_JiFen1.text = Localization.Get("STR_WOFANG1083");
            m_Lbl_JiFen2.text = Localization.Get("STR_DIFANG1082");

            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.DragonBattle)
            {
                m_RoleInfoName1.text = Localization.Get("STR_HUOFANG5139");
                m_RoleInfoName2.text = Localization.Get("STR_BINGFANG5140");

                m_RoleInfoVal1.text = string.Empty;
                m_RoleInfoVal2.text = string.Empty;
            }
            else
            {
                m_RoleInfoName1.text = Localization.Get("STR_WOFANGJIFEN1084");
                m_RoleInfoName2.text = Localization.Get("STR_DIFANGJIFEN1079");

                m_RoleInfoVal1.text = fireScore.ToString();
                m_RoleInfoVal2.text = iceScore.ToString();
            }
            #endregion

            // A negative wall count blanks the label rather than showing a number.
            if (iceWallNum >= 0)
            {
                m_WallNumLb2.text = string.Format(Localization.Get("STR_CHENGQIANG5141"), iceWallNum);
            }
            else
            {
                m_WallNumLb2.text = string.Empty;
            }

            if (fireWallNum >= 0)
            {
                m_WallNumLb1.text = string.Format(Localization.Get("STR_CHENGQIANG5141"), fireWallNum);
            }
            else
            {
                m_WallNumLb1.text = string.Empty;
            }

            m_progress2.text = string.Format("{0}%", (int)(iceBossBloodPercent * 100));
            SetDrawRegion(m_fg2, (float)iceBossBloodPercent);

            m_progress1.text = string.Format("{0}%", (int)(fireBossBloodPercent * 100));
            SetDrawRegion(m_fg1, (float)fireBossBloodPercent);

            m_ScoreLb2.text = string.Format(Localization.Get("STR_JIFEN5142"), iceScore);
            m_ScoreLb1.text = string.Format(Localization.Get("STR_JIFEN5142"), fireScore);
        }
        else
        {
            if (sideStr == string.Empty && !isShowSide)
            {
                isShowSide = true;
                sideStr = Localization.Get("STR_IronBlood_JoinBlue");
            }
            #region
            m_Lbl_JiFen2.text = Localization.Get("STR_WOFANG1083");
            m_Lbl_JiFen1.text = Localization.Get("STR_DIFANG1082");

            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.DragonBattle)
            {
                m_RoleInfoName1.text = Localization.Get("STR_HUOFANG5139");
                m_RoleInfoName2.text = Localization.Get("STR_BINGFANG5140");

                m_RoleInfoVal1.text = string.Empty;
                m_RoleInfoVal2.text = string.Empty;
            }
            else
            {
                m_RoleInfoName2.text = Localization.Get("STR_WOFANGJIFEN1084");
                m_RoleInfoName1.text = Localization.Get("STR_DIFANGJIFEN1079");

                m_RoleInfoVal2.text = iceScore.ToString();
                m_RoleInfoVal1.text = fireScore.ToString();
            }
            #endregion

            if (iceWallNum >= 0)
            {
                m_WallNumLb2.text = string.Format(Localization.Get("STR_CHENGQIANG5141"), iceWallNum);
            }
            else
            {
                m_WallNumLb2.text = string.Empty;
            }

            if (fireWallNum >= 0)
            {
                m_WallNumLb1.text = string.Format(Localization.Get("STR_CHENGQIANG5141"), fireWallNum);
            }
            else
            {
                m_WallNumLb1.text = string.Empty;
            }

            m_progress2.text = string.Format("{0}%", (int)(iceBossBloodPercent * 100));
            SetDrawRegion(m_fg2, (float)iceBossBloodPercent);

            m_progress1.text = string.Format("{0}%", (int)(fireBossBloodPercent * 100));
            SetDrawRegion(m_fg1, (float)fireBossBloodPercent);

            m_ScoreLb2.text = string.Format(Localization.Get("STR_JIFEN5142"), iceScore);
            m_ScoreLb1.text = string.Format(Localization.Get("STR_JIFEN5142"), fireScore);
        }
        // sideStr keeps its text, but isShowSide is cleared here, so the hint appears once.
        if (sideStr != string.Empty && isShowSide)
        {
            isShowSide = false;
            Super.HintMainText(sideStr);
        }
    }

    /// <summary>
    /// A value of 0 or less starts at once; otherwise the start label is set and phase 0 begins
    /// with the same seconds as its countdown.
    /// </summary>
    public void SetTimeToBegin(int leftSec)
    {
        LeftToBeginSec = leftSec;
        if (LeftToBeginSec <= 0)
        {
            LeftToBeginSec = -100; // -100 代表方法已执行过
            TimeToStart();
        }
        else
        {
            m_TimeLb.text = LeftToBeginSec.ToString();
            SceneInit(0 /* 备战时间 */, leftSec);
        }
    }

    private bool showCountdownToFight = false;

    /// <summary>
    /// Fires once, when 3 or fewer seconds remain in phase 0. The countdown callback starts
    /// auto-fight only if it is off and the leader is outside a safe region, then shows the guide
    /// arrow.
    /// </summary>
    private void CheckShowCountDownTOFight(int leftSec)
    {
        if (leftSec <= 3 && !showCountdownToFight && CurrentState == 0)
        {
            showCountdownToFight = true;
            SystemHelpPart.Countdown(leftSec, delegate(object s0, EventArgs e0)
            {
                if (!Global.IsAutoFighting() && !Global.Data.GameScene.Leader.IsInSafeRegion)
                {
                    Global.Data.GameScene.StartAutoFight();
                }
                GetGameObject("YinDao_JianTou").SetActive(true);
            });
        }
    }

    /// <summary>
    /// In phase 0 the battle info is requested again; the prepare panel is hidden in every phase.
    /// </summary>
    public virtual void TimeToStart()
    {
        //开始
        if (CurrentState == 0)
        {
            SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_BATTLE_INFO, Global.Data.RoleID.ToString());
        }
        m_PreparePanel.SetActive(false);
    }

    /// <summary>
    /// Ticks the same two countdowns as OneSecHandler, once per second, but without the hints, the
    /// phase-4 close or the fight-start check.
    /// </summary>
    IEnumerator TickTic()
    {
        while (true)
        {
            //开场/结束倒计时
            if (CurrentTimes > 0)
            {
                CurrentTimes--;
                m_LblTimeTic.text = (CurrentTimes >= 60 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) + UIHelper.FormatSecs1(CurrentTimes, ":") + "[-]";
            }

            //准备开赛
            if (LeftToBeginSec > 0)
            {
                LeftToBeginSec--;
                m_TimeLb.text = LeftToBeginSec.ToString();
            }
            else if (LeftToBeginSec != -100 /* -100代表方法已执行过 */)
            {
                LeftToBeginSec = -100;
                TimeToStart();
            }

            yield return new WaitForSeconds(1f);
        }
    }
}
