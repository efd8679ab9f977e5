/*
 * Runs an in-map activity info window. It loads a layout and binds its child widgets, then fills
 * seven rows through ShowEmoInfo: a countdown, wave progress, status text, drop-rate and score
 * values. Open picks the level-matched DemonVO, InitializeComponent binds widgets and buttons, and
 * OnUILoadFinish resets state and fills the static rows. Later, SceneInit, UpdateScore and
 * ShowPickUpPanel change the battle state, the millisecond deadline in CurrentRunTimes and the
 * pending settlement data. Update polls these about every half second and opens the reward
 * settlement window two seconds after ShowPickUpPanel. While that window's start time is set, the
 * countdown stops until OnLeaveMap clears it.
 */
using System;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using Server.Data;
using ProtoBuf;

/// <summary>
/// UI window logic for the activity map; the string constants below are the names of child objects
/// looked up in the loaded layout.
/// </summary>
public class EMoGuangChangInfoLogic : SelroRel
{
    #region Constants
    private const string PickupLabel = "PickupLabel";
    private const string PickupPanel = "PickupPanel";
    #endregion
    protected const string Btn_Leave = "Btn_Leave";
    protected const string Btn_Hide = "Btn_Hide";
    protected const string TimePanel = "TimePanel";
    protected const string InfoPanel = "InfoPanel";
    protected const string TweenPositon = "TweenPositon";
    protected const string item1 = "item1";
    protected const string item2 = "item2";
    protected const string BossComing = "BossComing";
    protected const string item3 = "item3";
    protected const string item4 = "item4";
    protected const string item5 = "item5";
    protected const string item6 = "item6";
    protected const string item7 = "item7";
    protected const string n_bg = "bg";

    /// <summary>
    /// Battle phase cast from the server value in SceneInit; many branches compare it with ordered
    /// enum values such as ClearBattle.
    /// </summary>
    private BattleStates CurrentState;
    /// <summary>
    /// Row transforms item1..item7 in order; ShowEmoInfo's index selects a row here, so index 0 is
    /// item1 (the countdown row).
    /// </summary>
    private Transform[] thirdTrans = new Transform[7];

    private long CurrentTimes;

    /// <summary>
    /// Absolute deadline in milliseconds of corrected local time; Update subtracts the current time
    /// from it to get the seconds left.
    /// </summary>
    private long CurrentRunTimes;

    private int lastBoCi = -1;
    private bool showStartCount = false;

    #region UIControl
    private bool isShowLeavel = false;
    private bool isShowPickPanel = false;
    private ActivityJieSuanData curFuBenTongGuanData = null;
    private DemonVO curDemon = null;

    private UILabel m_PickupLabel;
    private GameObject m_PickupPanel;

    protected TMButton m_Btn_Leave;
    protected TMButton m_Btn_Hide;
    protected GameObject m_TimePanel;
    public GameObject m_InfoPanel;
    protected GameObject m_TweenPositon;
    protected GameObject m_item1;
    protected GameObject m_item2;
    protected GameObject m_BossComing;
    protected GameObject m_item3;
    protected GameObject m_item4;
    protected GameObject m_item5;
    protected GameObject m_item6;
    protected GameObject m_item7;
    protected UISprite m_bg;
    private TweenPosition PanelTween;
    private TweenPosition ButtonTween;

    UITable m_TimeLbTable;

    /// <summary>
    /// Accumulators and flags that Update polls.
    /// </summary>
    private float pickTime = 5;
    #endregion

    bool hasShowBossComing = false;

    /// <summary>
    /// Picks the first DemonVO whose inclusive MinLevel..MaxLevel range contains the player's
    /// level. With ranges 1-50 and 51-100, a level-50 player gets the first one. If nothing
    /// matches, curDemon keeps its previous value, which is null on a fresh instance.
    /// </summary>
    private void LoadStaticInfo()
    {
        ListView<DemonVO> list = DemonVO.GetAllData();
        if (list == null)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            DemonVO vo = list[i];
            int min = vo.MinLevel;
            int max = vo.MaxLevel;
            int playerLevel = Global.Data.roleData.Level;
            if (playerLevel <= max && playerLevel >= min)
            {
                curDemon = vo;
                return;
            }
        }

        return;
    }

    /// <summary>
    /// Runs from InitializeComponent once the layout has loaded. All widgets are resolved by name,
    /// so every later method assumes these fields and the thirdTrans entries are set.
    /// </summary>
    private void GetComponenet()
    {
        m_PickupLabel = GetLabel(PickupLabel);
        m_PickupPanel = GetGameObject(PickupPanel);
        m_Btn_Leave = GetTMButton(Btn_Leave);
        m_Btn_Hide = GetTMButton(Btn_Hide);
        m_TimePanel = GetGameObject(TimePanel);
        m_InfoPanel = GetGameObject(InfoPanel);
        m_TweenPositon = GetGameObject(TweenPositon);
        m_item1 = GetGameObject(item1);
        m_item2 = GetGameObject(item2);
        m_BossComing = GetGameObject(BossComing);
        m_item3 = GetGameObject(item3);
        m_item4 = GetGameObject(item4);
        m_item5 = GetGameObject(item5);
        m_item6 = GetGameObject(item6);
        m_item7 = GetGameObject(item7);
        m_bg = GetSprite(n_bg);

        // The countdown row holds a UITable; ShowEmoInfo repositions it and sizes the background
        // from its bounds.
        m_TimeLbTable = m_item1.GetComponent<UITable>();

        thirdTrans[0] = m_item1.transform;
        thirdTrans[1] = m_item2.transform;
        thirdTrans[2] = m_item3.transform;
        thirdTrans[3] = m_item4.transform;
        thirdTrans[4] = m_item5.transform;
        thirdTrans[5] = m_item6.transform;
        thirdTrans[6] = m_item7.transform;

        PanelTween = m_TweenPositon.GetComponent<TweenPosition>();
        ButtonTween = m_Btn_Hide.GetComponent<TweenPosition>();

        // Before the battle reaches ClearBattle, leaving asks for confirmation first. Either path
        // runs the same NPC script and closes this window.
        m_Btn_Leave.MouseLeftButtonUp = delegate(GameObject s)
        {
            if (this.CurrentState < BattleStates.ClearBattle)
            {
                TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), delegate(GameObject sv)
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

        };

        // A panel x position above -10 counts as shown. Playing forward slides the panel and
        // button away and mirrors the button sprite; playing in reverse restores both.
        m_Btn_Hide.MouseLeftButtonUp = delegate(GameObject s)
        {
            if (PanelTween.transform.localPosition.x > -10)
            {
                PanelTween.PlayForward();
                ButtonTween.PlayForward();
                m_Btn_Hide.target.flip = UIBasicSprite.Flip.Horizontally;
            }
            else
            {
                PanelTween.PlayReverse();
                ButtonTween.PlayReverse();
                m_Btn_Hide.target.flip = UIBasicSprite.Flip.Nothing;
            }
        };



        // When the task box is open, its fuBenDelegate keeps this panel in step with it. Closing
        // the task box panel hides this one if it is showing, and opening it brings this one back.
        TaskBoxMiniUILogic box = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (box != null && box.isOpen())
        {
            box.fuBenDelegate = delegate()
            {
                if (PanelTween != null)
                {
                    if (!box.isOpenPanel && PanelTween.transform.localPosition.x > -10)
                    {
                        PanelTween.PlayForward();
                        ButtonTween.PlayForward();
                        m_Btn_Hide.target.flip = UIBasicSprite.Flip.Horizontally;
                    }
                    else if (box.isOpenPanel)
                    {
                        PanelTween.PlayReverse();
                        ButtonTween.PlayReverse();
                        m_Btn_Hide.target.flip = UIBasicSprite.Flip.Nothing;
                    }
                }
            };
        }
        TaskBoxMiniUILogic taskBox = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (taskBox != null && taskBox.isOpen())
        {
            taskBox.aTmUIPanel.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Adds the time since the settlement window opened to CurrentTimes. Zeroing startJieSuanTime
    /// lets Update resume its countdown work.
    /// </summary>
    public void OnLeaveMap()
    {
        CurrentTimes += Global.GetCorrectLocalTime() - startJieSuanTime;
        startJieSuanTime = 0;
    }

    /// <summary>
    /// The banner shows at most once per load, because hasShowBossComing is only reset in
    /// OnUILoadFinish. The tween's finish callback deactivates it again.
    /// </summary>
    private void ShowBossComing(bool show = true)
    {
        if (show)
        {
            if (m_BossComing.activeSelf || hasShowBossComing)
                return;
            hasShowBossComing = true;
            m_BossComing.SetActive(true);
            TweenColor tweenPos = m_BossComing.GetComponent<TweenColor>();
            tweenPos.AddOnFinished(delegate()
            {
                m_BossComing.SetActive(false);
            });
            tweenPos.ResetMFactor();
            tweenPos.PlayForward();
        }
        else
        {
            // Hiding only acts while the banner is active and its tween is still running. The
            // tween component is destroyed rather than stopped.
            if (!m_BossComing.activeSelf)
                return;
            TweenColor tweenPos = m_BossComing.GetComponent<TweenColor>();
            if (null != tweenPos && tweenPos.enabled)
            {
                UnityEngine.Object.Destroy(tweenPos);
                m_BossComing.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills the rows that do not depend on live kill data. Row 1 shows "0/total waves" during
    /// WaitingFight. Row 4 shows a drop percentage taken from a comma list indexed by team size,
    /// and row 5 shows TeamDropUp the same way.
    /// </summary>
    private void RefreshStaticInfo()
    {
        if (this.CurrentState == BattleStates.WaitingFight)
        {
            if (totalBoCi <= 0)
            {
                totalBoCi = GetTotalBoCi();
            }

            ShowEmoInfo(1, "0/" + totalBoCi);

            string waitTimeText = ConfigSystemParam.GetSystemParamByName("WaitTimeText");
            if (!string.IsNullOrEmpty(waitTimeText))
                ShowEmoInfo(2, waitTimeText);
            ShowEmoInfo(3, Localization.Get("STR_GE5072"));
        }

        // With "0,10,20" and a two-member team, entry memberCount-1 gives "10%". Without a team,
        // the first entry is used. If the list has fewer entries than members, the row is left
        // unchanged.
        String dropUp = ConfigSystemParam.GetSystemParamByName("TeamDropUp");
        if (Global.Data.CurrentCopyTeamData != null)
        {
            int memberCount = Global.Data.CurrentCopyTeamData.MemberCount;
            if (!string.IsNullOrEmpty(dropUp))
            {
                String[] splitDropUp = dropUp.Split(',');
                if (splitDropUp != null && splitDropUp.Length >= memberCount)
                {
                    ShowEmoInfo(5, (splitDropUp[memberCount - 1]) + "%");
                }
            }
            // Row 5 (item6) is hidden in both branches after its text is set.
            if (thirdTrans.Length > 5)
            {
                Transform trans = thirdTrans[5];
                if (trans != null)
                    trans.gameObject.SetActive(false);
            }
        }
        else 
        {
            if (!string.IsNullOrEmpty(dropUp))
            {
                String[] splitDropUp = dropUp.Split(',');
                if (splitDropUp != null && splitDropUp.Length > 0)
                {
                    ShowEmoInfo(5, (splitDropUp[0]) + "%");
                }
            }
            if (thirdTrans.Length > 5)
            {
                Transform trans = thirdTrans[5];
                if (trans != null)
                    trans.gameObject.SetActive(false);
            }
        }

        String DemonDropProbability = ConfigSystemParam.GetSystemParamByName("DemonDropProbability");
        if (Global.Data.CurrentCopyTeamData != null)
        {
            int memberCount = Global.Data.CurrentCopyTeamData.MemberCount;
            if (!string.IsNullOrEmpty(DemonDropProbability))
            {
                String[] splitDropUp = DemonDropProbability.Split(',');
                if (splitDropUp != null && splitDropUp.Length >= memberCount)
                {
                    ShowEmoInfo(4, (splitDropUp[memberCount - 1]) + "%");
                }
            }
        }
        else 
        {
            if (!string.IsNullOrEmpty(DemonDropProbability))
            {
                String[] splitDropUp = DemonDropProbability.Split(',');
                if (splitDropUp != null && splitDropUp.Length > 0)
                {
                    ShowEmoInfo(4, (splitDropUp[0]) + "%");
                }
            }
        }
    }

    /// <summary>
    /// The wave count is the number of '|'-separated entries in the MonsterID of the DemonVO keyed
    /// by the current map code, so "a|b|c" gives 3. It returns 0 when that map has no entry, and
    /// callers then retry on their next call because they only compute when totalBoCi &lt;= 0.
    /// </summary>
    private int GetTotalBoCi()
    {
        DemonVO vo = ConfigVO<DemonVO>.Instance.GetData(Global.Data.roleData.MapCode);

        if (vo != null)
        {
            string monsters = vo.MonsterID;
            string[] monstersItems = monsters.Split('|');
            return monstersItems.Length;
        }
        else
        {
            vo = null;
        }
        return 0;
    }

    /// <summary>
    /// Returns the DemonVO for the current map, or null; callers check for null before reading
    /// StartText or Text.
    /// </summary>
    private DemonVO GetDataString()
    {
        DemonVO vo = ConfigVO<DemonVO>.Instance.GetData(Global.Data.roleData.MapCode);
        return vo;
    }
    #region Public

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_EMoGuangChangInfo;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    /// <summary>
    /// An already open window is closed first, so reopening always reloads the layout and re-runs
    /// the load callbacks.
    /// </summary>
    public override void Open()
    {
        if (this.isOpen())
            this.Close();

        base.Open();

        this.LoadUIByPath(UIConst.UI_ACTIVITY_EMOINFONEW_PATH);
        LoadStaticInfo();

        this.OpenForm();
    }

    /// <summary>
    /// Resets the one-time banner flag and the state to NoBattle before filling the static rows. It
    /// then asks the server for activity info, which presumably leads to SceneInit or UpdateScore
    /// calls.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        hasShowBossComing = false;

        this.CurrentState = BattleStates.NoBattle;


        this.RefreshStaticInfo();

        GameInstance.Game.QueryActivitySomeInfo(2);
    }

    /// <summary>
    /// Cached total wave count; 0 means "not yet computed", and Close resets it so the next map
    /// recomputes it.
    /// </summary>
    int totalBoCi = 0;
    public override void Close()
    {
        totalBoCi = 0;
        ShowBossComing(false);
        base.Close();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }
        GetComponenet();
    }


    #endregion

    /// <summary>
    /// Server entry point for a phase change; leftSecs is the seconds left in the new phase.
    /// </summary>
    public void SceneInit(int type, int leftSecs)
    {
        this.CurrentState = (BattleStates)type;

        this.CurrentTimes = (long)leftSecs + Global.GetCorrectLocalTime() / 1000;


        if (this.CurrentState == BattleStates.EndFight)
        {
            if (totalBoCi <= 0)
            {
                totalBoCi = GetTotalBoCi();
            }

            // Progress uses curleftNum, the last wave count remembered by UpdateScore.
            ShowEmoInfo(1, (totalBoCi - curleftNum) + "/" + totalBoCi);

            string stayTimeText = ConfigSystemParam.GetSystemParamByName("StayTimeText");
            if (!string.IsNullOrEmpty(stayTimeText))
                ShowEmoInfo(2, stayTimeText);
            ShowEmoInfo(3, Localization.Get("STR_GE5072"));

            int jifen = 0;
            string param = ConfigSystemParam.GetSystemParamByName("DemonStayTime");
            if (!string.IsNullOrEmpty(param))
                jifen = int.Parse(param);

            // The new deadline is leftSecs ahead of now in milliseconds, so leftSecs 30 puts it
            // 30000 ms ahead for Update to count down.
            this.CurrentRunTimes = Global.GetCorrectLocalTime() + ((long)leftSecs) * 1000;
        }
        else if (this.CurrentState == BattleStates.WaitingFight)
        {
            if (totalBoCi <= 0)
            {
                totalBoCi = GetTotalBoCi();
            }

            ShowEmoInfo(1, "0/" + totalBoCi);

            string waitTimeText = ConfigSystemParam.GetSystemParamByName("WaitTimeText");
            // Without a team, the localized ready text replaces the configured WaitTimeText.
            if (Global.Data.CurrentCopyTeamData == null)
                waitTimeText = Localization.Get("STR_ZHUNBEIKAISHI5073");

            if (!string.IsNullOrEmpty(waitTimeText))
                ShowEmoInfo(2, waitTimeText);
            ShowEmoInfo(3, Localization.Get("STR_GE5072"));

            this.CurrentRunTimes = Global.GetCorrectLocalTime() + ((long)leftSecs) * 1000;

        }
    }
    /// <summary>
    /// Per-frame tick. The settlement timer runs every frame, while the countdown work runs only
    /// once tmpNum passes 0.5 seconds and then resets it.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (showJieSuan)
        {
            jiesuan += deltaTime;
            // The settlement opens once two seconds have passed since ShowPickUpPanel; at 0.016 s
            // per frame that is about 125 frames.
            if (jiesuan >= 2f)
            {
                ShowCopyJieSuan(curFuBenTongGuanData);

                showJieSuan = false;
            }
        }

        if (tmpNum >= 0.5f)
        {
            // While the settlement window is up (startJieSuanTime set), the countdown is frozen,
            // and tmpNum is not reset.
            if (startJieSuanTime > 0) return;
            long leftTime = this.CurrentRunTimes - Global.GetCorrectLocalTime();
            leftTime /= 1000;
            if (leftTime > 0)
            {
                // The value is wrapped in an NGUI colour tag ending in "[-]". One minute or more
                // uses the normal colour, and under 60 s uses red.
                ShowEmoInfo(0, (leftTime >= 60L ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) + UIHelper.FormatSecs1(leftTime, "-") + "[-]");

                // Within the last three seconds of the waiting phase, one countdown is started;
                // showStartCount blocks repeats. Its callback shows the map's StartText and starts
                // auto-fight.
                if (leftTime <= 3 && this.CurrentState == BattleStates.WaitingFight && !showStartCount)
                {
                    showStartCount = true;
                    SystemHelpPart.Countdown((int)leftTime, delegate(object s, EventArgs e)
                    {
                        SystemHelpPart.ShowHintTextNoTarget(true, GetDataString() == null ? string.Empty : GetDataString().StartText, 3);
                        Global.Data.GameScene.StartAutoFight(-1);
                    });
                }
            }
            else
            {
                ShowEmoInfo(0, UIHelper.FormatSecs1(0L, "-"));

                // At zero in ClearBattle or a later state, the player is sent out by the same NPC
                // script as the leave button, and the window closes.
                if (this.CurrentState >= BattleStates.ClearBattle)
                {
                    GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                    this.Close();
                }
            }

            // Near the end of StartFight, isShowLeavel is set only when no settlement window is
            // open.
            if (leftTime <= 1 && !isShowLeavel && !isShowPickPanel && this.CurrentState == BattleStates.StartFight)
            {
                CopyJieSuanUILogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
                if (ui == null || !ui.isOpen())
                {
                    isShowLeavel = true;
                }
            }
            tmpNum = 0f;
        }
        else
        {
            tmpNum += deltaTime;
        }
    }

    float tmpNum = 0f;
    private bool showJieSuan = false;
    private float jiesuan = 0f;

    private long startJieSuanTime = 0;
    /// <summary>
    /// Opens the settlement window and fills a JieSuanData from the server's award fields. Param1
    /// non-zero means a win, Param2 is experience and Param3 is gold. It also records the totals in
    /// DataStatistics; g_GetMoney2 is accumulated rather than overwritten.
    /// </summary>
    private void ShowCopyJieSuan(ActivityJieSuanData fuBenTongGuanData)
    {
        if (fuBenTongGuanData != null)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, true, false, true, true, null);
            CopyJieSuanUILogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
            if (ui.isOpen())
            {
                JieSuanData data = new JieSuanData();
                data.IsWin = Convert.ToInt32(fuBenTongGuanData.IMyAwardParam1) != 0;
                data.JingYanRewardNum = Convert.ToInt32(fuBenTongGuanData.IMyAwardParam2);
                data.JinBiRewardNum = Convert.ToInt32(fuBenTongGuanData.IMyAwardParam3);
                DataStatistics.g_GetExp = data.JingYanRewardNum;
                DataStatistics.g_GetMoney = data.JinBiRewardNum;
                DataStatistics.g_GetMoney2 += data.JinBiRewardNum;
                // DemonExp is a comma list whose entry 0 is the double-reward cost and entry 1 the
                // triple-reward cost.
                String[] jinBiSingle = ConfigSystemParam.GetSystemParamByName("DemonExp").Split(',');
                data.CenterBtnName = Localization.Get("STR_LINGQUJIANGLI2395");
                data.ShuangBeiXiaoHaoZuanShiNum = Global.SafeConvertToInt32(jinBiSingle[0]);
                data.SanBeiXiaoHaoZuanShiNum = Global.SafeConvertToInt32(jinBiSingle[1]);
                data.ActivityData = fuBenTongGuanData;
                if (Convert.ToInt32(fuBenTongGuanData.IMyAwardParam1) != 0)
                {
                    // Item rewards are parsed only for a win.
                    data.ItemRewardList = UIHelper.ParseRewardGoodsList(fuBenTongGuanData.SMyAwardParam1, 0, int.MaxValue);
                }
                // The callback receives the chosen button value; values above 1 pick a multiplied
                // reward.
                data.OneBtnCallBack = delegate(int ss)
                {
                    if (ss > 1)
                    {
                        if (ss == 2)
                        {
                            // If money is short of the cost, the ZhiHuiShenQuan list gives an item
                            // id (entry 0) and the item counts required for choice 2 (entry 1) and
                            // choice 3 (entry 2). With too few of that item, a guide window opens
                            // and no request is sent.
                            if (data.ShuangBeiXiaoHaoZuanShiNum > Global.Data.roleData.UserMoney)
                            {
                                String[] tmpStr = ConfigSystemParam.GetSystemParamByName("ZhiHuiShenQuan").Split(',');
                                int tempcount = GoodsManager.GetTotalGoodsCountByID(Global.SafeConvertToInt32(tmpStr[0]));
                                if (tempcount < Global.SafeConvertToInt32(tmpStr[1]))
                                {
                                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null, string.Empty, string.Empty);
                                    return;
                                }
                            }
                        }
                        else if (ss == 3)
                        {
                            if (data.ShuangBeiXiaoHaoZuanShiNum > Global.Data.roleData.UserMoney)
                            {
                                String[] tmpStr = ConfigSystemParam.GetSystemParamByName("ZhiHuiShenQuan").Split(',');

                                int tempcount = GoodsManager.GetTotalGoodsCountByID(Global.SafeConvertToInt32(tmpStr[0]));
                                if (tempcount < Global.SafeConvertToInt32(tmpStr[2]))
                                {
                                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null, string.Empty, string.Empty);
                                    return;
                                }
                            }
                        }
                    }

                    SpriteGetDaimonSquareAwardCmd(ss);
                };
                ui.ShowJieSuanPanelType4(data);
                // Recording the open time pauses Update's countdown until OnLeaveMap clears it.
                this.startJieSuanTime = Global.GetCorrectLocalTime();
            }
        }
    }

    /// <summary>
    /// Sends the reward claim with the chosen value. Nothing is sent when the game is not running,
    /// a map change is pending or there is no network object. The payload joins the session role id
    /// and nValue with ":".
    /// </summary>
    public void SpriteGetDaimonSquareAwardCmd(int nValue)
    {
        if (!Global.Data.PlayGame) return;
        if (PlayZone.OnPreChangeMap(-1)) return;
        if (GameUIFrameLogic.GetInstance().Net == null) return;
        string sP = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(), nValue);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GETDAIMONSQUAREAWARD, sP);
    }

    /// <summary>
    /// Writes strTmp into child 1 of the row at index and silently ignores an index outside
    /// thirdTrans. Row 0 also gets a phase caption in child 0: a start-countdown caption while
    /// waiting and an end-countdown caption otherwise.
    /// </summary>
    private void ShowEmoInfo(int index, String strTmp)
    {
        if (thirdTrans.Length > index)
        {
            Transform trans = thirdTrans[index];
            if (trans != null)
            {
                if (index == 0)
                {
                    UILabel captionLabel = trans.GetChild(0).GetComponent<UILabel>();
                    if (captionLabel)
                    {
                        if (this.CurrentState == BattleStates.WaitingFight)
                        {
                            captionLabel.text = Localization.Get("STR_KAISHIDAOJISHI5074");
                        }
                        else
                        {
                            captionLabel.text = Localization.Get("STR_JIESHUDAOJISHI5075");
                        }
                    }
                    UILabel valueLabel = trans.GetChild(1).GetComponent<UILabel>();
                    if (valueLabel != null)
                    {
                        valueLabel.text = strTmp;
                    }

                    // The background is widened to fit the table but never narrower than 192. A
                    // table 230.4 wide gives 231, and one 150 wide gives 192.
                    m_TimeLbTable.Reposition();
                    Bounds relBounds = NGUIMath.CalculateRelativeWidgetBounds(m_TimeLbTable.transform);
                    m_bg.width = Mathf.CeilToInt(Mathf.Max(192f, relBounds.size.x));
                }

                UILabel targetLb = trans.GetChild(1).GetComponent<UILabel>();
                if (targetLb != null)
                {
                    targetLb.text = strTmp;
                }
            }
        }
    }


    /// <summary>
    /// Only stores the data and starts the two-second delay; Update later calls ShowCopyJieSuan
    /// with it. Null data is ignored.
    /// </summary>
    public void ShowPickUpPanel(ActivityJieSuanData fuBenTongGuanData)
    {

        if (fuBenTongGuanData != null)
        {
            curFuBenTongGuanData = fuBenTongGuanData;
            showJieSuan = true;
            jiesuan = 0;
        }

    }

    int curleftNum = 0;

    private bool waitNextWave = false;
    /// <summary>
    /// Server update of wave and kill progress. leftNum is the waves still to come,
    /// killedCount/NeedKill is this wave's progress, and leftTime becomes the new absolute deadline
    /// in milliseconds.
    /// </summary>
    public void UpdateScore(int leftNum, int killedCount, int NeedKill, int Score, bool isStartBoCi = false, long leftTime = 0, string showName = "")
    {
        if (totalBoCi <= 0)
        {
            totalBoCi = GetTotalBoCi();
        }
        int ShouKillCount = totalBoCi - leftNum;
        // Row 6 (item7) always shows the score.
        ShowEmoInfo(6, Score.ToString());
        if (isStartBoCi)
        {
            if (this.CurrentState != BattleStates.WaitingFight && this.CurrentState != BattleStates.EndFight)
            {
                string interval = curDemon.TimeInterval;

                this.CurrentRunTimes = leftTime;
                ShowEmoInfo(2, Localization.Get("STR_JIBAI276") + killedCount + "/" + NeedKill + "[-]");
                waitNextWave = false;
                DemonVO vo = GetDataString();
                string waveHints = vo == null ? string.Empty : vo.Text;
                if (!string.IsNullOrEmpty(waveHints))
                {
                    String[] itemStr = waveHints.Split('|');
                    // Hints are '|'-separated and chosen by how many waves have begun. With 5
                    // hints and leftNum 3, index is 2 and hint 1 is shown. A hint shows only when
                    // leftNum differs from curleftNum, so each wave's hint appears once, with
                    // "{0}" filled by showName.
                    int index = itemStr.Length - leftNum;
                    if (index > 0 && index < waveHints.Length && leftNum != curleftNum)
                    {
                        curleftNum = leftNum;
                        string hint = itemStr[index - 1];
                        if (!string.IsNullOrEmpty(hint) && hint.Contains("{0}"))
                            hint = string.Format(hint, showName);

                        SystemHelpPart.ShowHintTextNoTarget(true, hint, 3);
                    }
                }
            }
        }
        else
        {
            // Between waves the deadline becomes the rest period and row 2 shows the configured
            // rest text.
            if (this.CurrentState != BattleStates.WaitingFight && this.CurrentState != BattleStates.EndFight)
            {
                this.CurrentRunTimes = leftTime;
                string msg = ConfigSystemParam.GetSystemParamByName("DemonRestTimeText");
                ShowEmoInfo(2, msg);
                waitNextWave = true;
            }
        }

        // In WaitingFight and ClearBattle, row 2 is overwritten with the phase text, whatever the
        // branch above wrote.
        if (this.CurrentState == BattleStates.WaitingFight)
        {
            string waitTimeText = ConfigSystemParam.GetSystemParamByName("WaitTimeText");
            ShowEmoInfo(2, waitTimeText);
        }
        else if (this.CurrentState == BattleStates.ClearBattle)
        {
            string stayTimeText = ConfigSystemParam.GetSystemParamByName("StayTimeText");
            ShowEmoInfo(2, stayTimeText);
        }
        if (totalBoCi <= 0)
        {
            totalBoCi = GetTotalBoCi();
        }
        if (this.CurrentState != BattleStates.WaitingFight)
        {
            // A remaining-kill hint appears only at 10, 5, 3, 2 or 1 monsters left; the 10-left
            // hint uses duration 3 and the others 1.
            int shengyu = NeedKill - killedCount;
            if (shengyu == 1 || shengyu == 2 || shengyu == 3 || shengyu == 5 || shengyu == 10)
            {
                SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_BENBOSHENGYU5061") + shengyu + Localization.Get("STR_ZHIGUAI5062"), shengyu == 10 ? 3 : 1);
            }
            // With 5 total waves and leftNum 2, the progress row reads "3/5".
            ShowEmoInfo(1, (totalBoCi - leftNum) + "/" + totalBoCi);
        }
        else
        {
            ShowEmoInfo(1, ("0/" + totalBoCi));
            ShowEmoInfo(3, Localization.Get("STR_GE5072"));
        }

        // Row 4 shows this wave's points: kills times the per-monster value for the current wave
        // number, so 12 kills in wave 3 give 12 * 70 = 840.
        ShowEmoInfo(4, (killedCount * GetMonsterJiFen(this.totalBoCi - leftNum)).ToString());
    }

    public void RefreshLastEquipCount(int equipCount)
    {
    }

    /// <summary>
    /// Fixed points per monster by wave number: waves 1-2 give 60, wave 3 gives 70, wave 4 gives 90
    /// and wave 5 gives 5000. Any other number, including 0 before the first wave, gives 10.
    /// </summary>
    private int GetMonsterJiFen(int BoCi)
    {
        int curBoCi = BoCi;
        switch (curBoCi)
        {
            case 1: return 60;
            case 2: return 60;
            case 3: return 70;
            case 4: return 90;
            case 5: return 5000;
            default: return 10;
        }
    }



}
