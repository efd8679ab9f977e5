/*
 * Shows the status of a timed battle event: a countdown for the current phase, a
 * remaining-activity-time title with hint popups at set seconds, the player's own rank and damage,
 * and a top-three table. Open resets the state, loads the layout and asks the game for the
 * activity time. InitializeComponent then looks up the widgets and wires the leave and hide
 * buttons, and OnUILoadFinish fills the static labels and shows the battle banner for three
 * seconds. Data arrives through the public Updata*, UpdateOtherFightInfo, HandleLastTime and
 * SetDead methods. Update redraws both timers from stored absolute end times, and Close clears the
 * state and stops the panel's coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

/// <summary>
/// Window logic for the event info panel, registered under its own window type and drawn at the
/// MainUIClose level.
/// </summary>
public class MoNengYaoSaiInfoLogic : SelroRel
{
    /// <summary>
    /// Widget names, looked up by GetComponent through GetTMButton, GetLabel and GetGameObject.
    /// </summary>
    private const string Btn_Leave = "Btn_Leave";
    private const string Btn_Hide = "Btn_Hide";
    private const string Lbl_Info1 = "Lbl_Info1";
    private const string Lbl_Info2 = "Lbl_Info2";
    private const string Lbl_Info3 = "Lbl_Info3";
    private const string Lbl_Info4 = "Lbl_Info4";
    private const string LblTimeTic = "LblTimeTic";
    private const string LblState = "LblState";
    private const string Lbl_ThirdInfo1 = "Lbl_ThirdInfo1";
    private const string Lbl_ThirdInfo2 = "Lbl_ThirdInfo2";
    private const string Lbl_ThirdInfo3 = "Lbl_ThirdInfo3";
    private const string TimePanel = "TimePanel";
    private const string InfoPanel = "InfoPanel";
    private const string TweenPositon = "TweenPositon";
    private const string CoinExpTip = "CoinExpTip";
    private const string jiFenStatic = "jiFenStatic ";
    private const string title = "title";
    private TMButton m_Btn_Leave;
    private TMButton m_Btn_Hide;
    private UILabel m_Lbl_Info1;//第一行我的战况
    private UILabel m_Lbl_Info2;//第二行我的战况
    private UILabel m_Lbl_Info3;//我的排名
    private UILabel m_Lbl_Info4;//我的伤害
    private UILabel m_LblTimeTic;//倒计时
    private UILabel m_LblState;//什么状态
    private UILabel m_Lbl_ThirdInfo1;
    private UILabel m_Lbl_ThirdInfo2;
    private UILabel m_Lbl_ThirdInfo3;
    private GameObject m_TimePanel;
    private GameObject m_InfoPanel;
    private GameObject m_TweenPositon;
    private UILabel m_title;

    /// <summary>
    /// Both tweens are played together by the hide button, so the panel and the button move as one.
    /// </summary>
    private TweenPosition PanelTween;
    private TweenPosition ButtonTween;
    private CoinExpTip m_CoinExpTip;
    private UILabel m_jiFenStatic;

    private const string MyInfo = "MyInfo";
    private const string Info1 = "Info1";
    private const string Info2 = "Info2";
    private const string Info3 = "Info3";
    private GameObject m_MyInfo;
    /// <summary>
    /// Top-three rows in display order. Each row's children are read by index: 0 is the rank label,
    /// 1 the name label, 2 the damage label and 3 the head icon (ShowNetImage).
    /// </summary>
    private GameObject[] Infos;
    private GameObject m_Info1;
    private GameObject m_Info2;
    private GameObject m_Info3;

    private const string Battle = "Battle";
    private GameObject m_Battle;

    private const string old = "old";
    private const string New = "New";
    /// <summary>
    /// GetComponent hides m_old and shows m_New.
    /// </summary>
    private GameObject m_old;
    private GameObject m_New;

    private AldaRix.GameEngine.Logic.AngelTempleStatus m_CurrentState;

    /// <summary>
    /// Besides storing the state, the setter rewrites the state label. Entering NULL also blanks
    /// the third-info and own-rank labels. Any non-NULL state switches TimerEnabled on, but NULL
    /// never switches it off; only Reset does that.
    /// </summary>
    private AldaRix.GameEngine.Logic.AngelTempleStatus CurrentState
    {
        get
        {
            return m_CurrentState;
        }
        set
        {
            m_CurrentState = value;
            // The setter also runs from LoadStaticInfo inside Open, which can happen before
            // GetComponent has filled the labels. Only m_LblState is checked, so the other labels
            // are assumed to be found along with it.
            if (m_LblState != null)
            {
                switch (value)
                {
                    case AldaRix.GameEngine.Logic.AngelTempleStatus.FIGHT_STATUS_NULL:
                        m_Lbl_ThirdInfo1.text = string.Empty;
                        m_Lbl_ThirdInfo2.text = string.Empty;
                        m_Lbl_ThirdInfo3.text = string.Empty;
                        m_Lbl_Info3.text = string.Empty;
                        m_Lbl_Info4.text = string.Empty;
                        m_LblState.text = string.Empty;
                        break;
                    case AldaRix.GameEngine.Logic.AngelTempleStatus.FIGHT_STATUS_PREPARE:
                        m_LblState.text = Localization.Get("STR_RUCHANGSHIJIAN4997");
                        break;
                    case AldaRix.GameEngine.Logic.AngelTempleStatus.FIGHT_STATUS_BEGIN:
                        m_LblState.text = Localization.Get("STR_LIKAISHIJIAN4998");
                        break;
                    // BEGIN and END share the same label text.
                    case AldaRix.GameEngine.Logic.AngelTempleStatus.FIGHT_STATUS_END:
                        m_LblState.text = Localization.Get("STR_LIKAISHIJIAN4998");
                        break;
                    default:
                        break;
                }
            }
            if (m_CurrentState != AldaRix.GameEngine.Logic.AngelTempleStatus.FIGHT_STATUS_NULL)
            {
                TimerEnabled = true;
            }
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_MoNengYaoSaiInfo;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    /// <summary>
    /// If the window is already open it is closed first, so Reset clears the old state before the
    /// reopen. The state is reset before the layout load, and the activity-time request is sent
    /// last.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            this.Close();
        }

        base.Open();
        LoadStaticInfo();
        LoadUIByPath(UIConst.UI_ACTIVITY_EMOINFO_PATH);
        OpenForm();
        GameInstance.Game.SendRequestMoNengTime();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticUI();
    }

    /// <summary>
    /// Reset runs before base.Close, so the dead flag, the state and the timer are cleared and
    /// aTmUIPanel's coroutines are stopped first.
    /// </summary>
    public override void Close()
    {
        Reset();
        base.Close();
    }

    /// <summary>
    /// On a failed load the window closes at once and no widgets are looked up.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        GetComponent();
    }

    /// <summary>
    /// Puts the window back to no phase and a zero second count before the layout is loaded.
    /// </summary>
    void LoadStaticInfo()
    {
        CurrentState = AldaRix.GameEngine.Logic.AngelTempleStatus.FIGHT_STATUS_NULL;
        CurrentTimes = 0;
    }

    /// <summary>
    /// Fills every widget field by name and wires the buttons. This must run before any update
    /// method is called, because those methods use the fields without null checks.
    /// </summary>
    void GetComponent()
    {
        m_old = GetGameObject(old);
        m_New = GetGameObject(New);

        m_Btn_Leave = GetTMButton(Btn_Leave);
        m_Btn_Hide = GetTMButton(Btn_Hide);
        m_Lbl_Info1 = GetLabel(Lbl_Info1);
        m_Lbl_Info2 = GetLabel(Lbl_Info2);
        m_Lbl_Info3 = GetLabel(Lbl_Info3);
        m_Lbl_Info4 = GetLabel(Lbl_Info4);
        m_LblTimeTic = GetLabel(LblTimeTic);
        m_LblState = GetLabel(LblState);
        m_Lbl_ThirdInfo1 = GetLabel(Lbl_ThirdInfo1);
        m_Lbl_ThirdInfo2 = GetLabel(Lbl_ThirdInfo2);
        m_Lbl_ThirdInfo3 = GetLabel(Lbl_ThirdInfo3);

        m_TimePanel = GetGameObject(TimePanel);
        m_InfoPanel = GetGameObject(InfoPanel);

        m_TweenPositon = GetGameObject(TweenPositon);
        m_title = GetLabel(title);
        // The panel tween lives on the TweenPositon object, while the button tween is a component
        // of the hide button itself.
        PanelTween = m_TweenPositon.GetComponent<TweenPosition>();

        ButtonTween = m_Btn_Hide.GetComponent<TweenPosition>();

        m_CoinExpTip = GetGameObject(CoinExpTip).GetComponent<CoinExpTip>();
        m_CoinExpTip.gameObject.SetActive(false);
        m_jiFenStatic = GetLabel(jiFenStatic);

        m_MyInfo = GetGameObject(MyInfo);
        m_Info1 = GetGameObject(Info1);
        m_Info2 = GetGameObject(Info2);
        m_Info3 = GetGameObject(Info3);
        // The order here fixes the row index: Infos[0] is Info1, the top row.
        Infos = new GameObject[3] {m_Info1, m_Info2, m_Info3};

        m_Battle = GetGameObject(Battle);

        m_old.SetActive(false);
        m_New.SetActive(true);
        // The comparison relies on the enum order. In any state before END, including NULL,
        // leaving asks for confirmation first. From END onward it leaves at once. Both paths make
        // the same NPC script call and then Close.
        m_Btn_Leave.MouseLeftButtonUp = delegate(GameObject s)
        {
            if (CurrentState < AldaRix.GameEngine.Logic.AngelTempleStatus.FIGHT_STATUS_END)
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
        // The toggle is decided by the panel's current local x rather than a stored flag. For
        // example, at x = 0 (above -10) both tweens play forward and the button sprite is flipped
        // horizontally. At any x of -10 or below they play in reverse and the flip is cleared.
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
    }

    /// <summary>
    /// Clears the dead flag, the phase, the second count and the timer, and stops all coroutines on
    /// aTmUIPanel when it exists.
    /// </summary>
    void Reset()
    {
        isDead = false;
        CurrentState = AldaRix.GameEngine.Logic.AngelTempleStatus.FIGHT_STATUS_NULL;
        CurrentTimes = 0;
        TimerEnabled = false;
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
    }

    /// <summary>
    /// Blanks the two own-status lines, sets the score header, shows both panels, places the title
    /// at a fixed local position, and starts the banner coroutine under a named key.
    /// </summary>
    void RefreshStaticUI()
    {
        m_Lbl_Info1.text = string.Empty;
        m_Lbl_Info2.text = string.Empty;

        m_jiFenStatic.text = Localization.Get("STR_SHANGHAI125");

        m_TimePanel.SetActive(true);
        m_InfoPanel.SetActive(true);
        m_title.transform.localPosition = new Vector3(-9, 168, 0);


        StartCoroutine(HideBattle(), "MoNengYaoSaiInfoLogic.HideBattle", false);

    }

    /// <summary>
    /// Shows the battle banner, waits three seconds, then hides it.
    /// </summary>
    IEnumerator HideBattle()
    {
        m_Battle.SetActive(true);
        yield return new WaitForSeconds(3);
        m_Battle.SetActive(false);
    }
    //是否是死亡状态
    bool isDead = false;
    /// <summary>
    /// Sets the dead flag, which makes Update skip the title countdown. Clearing it, as the default
    /// argument does, also asks the game for the activity time again.
    /// </summary>
    public void SetDead(bool isDead = false)
    {
        this.isDead = isDead;
        if(!isDead)
        GameInstance.Game.SendRequestMoNengTime();
    }

    /// <summary>
    /// TimerEnabled gates TimeDown. StartTicks and EndTicks are millisecond values from
    /// Global.GetCorrectLocalTime, set by UpdataState. StartLastTime is the absolute end of the
    /// activity time, set by HandleLastTime. CurrentTimes is a count of seconds.
    /// </summary>
    public bool TimerEnabled = false;
    public long StartTicks = 0;
    public long EndTicks = 0;
    long StartLastTime = 0;
    int CurrentTimes = 0;
    /// <summary>
    /// The phase countdown is refreshed on every call. The title countdown then returns early once
    /// StartLastTime has passed or while dead, which leaves the title at its last text.
    /// </summary>
    public override void Update(float deltaTime)
    {
        TimeDown();//第一项状况时间
        long now = Global.GetCorrectLocalTime();
        long sub = StartLastTime - now;

        if (sub <= 0 || isDead) return;

        // Integer division truncates, so 240999 ms left gives sec = 240. Hints go out at 240, 180,
        // 120, 60, 30 and 10 seconds, and from 5 down to 1 with an extra argument of 1.
        long sec = sub / 1000;
        m_title.text = Localization.Get("STR_WODEHUODONGSHIJIAN5091") + UIHelper.FormatSecs1(sec, ":");

        if (sec == 240)
        {
            SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5092"));
        }
        else if (sec == 180)
        {
            SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5093"));
        }
        else if (sec == 120)
        {
            SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5094"));
        }
        else if (sec == 60)
        {
            SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5095"));
        }
        else if (sec == 30)
        {
            SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5096"));
        }
        else if (sec == 10)
        {
            SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5097"));
        }
        else if (sec == 5)
        {
            SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5098"), 1);
        }
        else if (sec == 4)
        {
            SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5099"), 1);
        }
        else if (sec == 3)
        {
            SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5100"), 1);
        }
        else if (sec == 2)
        {
            SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5101"), 1);
        }
        else if (sec == 1)
        {
            SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5102"), 1);
        }
    }

    /// <summary>
    /// Remaining phase time in whole seconds. For example, 90500 ms left gives 90, which is under
    /// 3600 and so uses the minutes:seconds format; 3725000 ms gives 3725, which uses FormatSecs2.
    /// Once EndTicks has passed, the label is set to "00:00" only when EndTicks is later than
    /// StartTicks; otherwise it is left as it was.
    /// </summary>
    void TimeDown()
    {
        if (TimerEnabled)
        {
            long now = Global.GetCorrectLocalTime();
            if (now < EndTicks)
            {
                long sec = (EndTicks - now) / 1000;

                string time;
                if (sec < 3600)
                {
                    time = UIHelper.FormatSecsMS(sec, "00:00");
                }
                else
                {
                    time = UIHelper.FormatSecs2(sec, "01:00:00");
                }

                m_LblTimeTic.text = time;

            }
            else if (EndTicks > StartTicks)
            {
                m_LblTimeTic.text = "00:00";
            }
        }
    }

    /// <summary>
    /// A per-second loop that lowers CurrentTimes and lastTime by one while each is positive and
    /// redraws its label. Hints are checked after the decrement, so a tick that moves lastTime from
    /// 241 to 240 shows the 240 hint on that same tick.
    /// </summary>
    IEnumerator TickTic()
    {
        while (true)
        {
            if (CurrentTimes > 0)
            {
                CurrentTimes--;
                m_LblTimeTic.text = UIHelper.FormatSecs1(CurrentTimes, ":");
            }

            if (lastTime > 0)
            {
                lastTime--;
                m_title.text = Localization.Get("STR_WODEHUODONGSHIJIAN5091") + UIHelper.FormatSecs1(lastTime, ":");
            }

            if (lastTime == 240)
            {
                SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5092"));
            }
            else if (lastTime == 180)
            {
                SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5093"));
            }
            else if (lastTime == 120)
            {
                SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5094"));
            }
            else if (lastTime == 60)
            {
                SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5095"));
            }
            else if (lastTime == 30)
            {
                SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5096"));
            }
            else if (lastTime == 10)
            {
                SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5097"));
            }
            else if (lastTime == 5)
            {
                SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5098"), 1);
            }
            else if (lastTime == 4)
            {
                SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5099"), 1);
            }
            else if (lastTime == 3)
            {
                SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5100"), 1);
            }
            else if (lastTime == 2)
            {
                SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5101"), 1);
            }
            else if (lastTime == 1)
            {
                SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_WODEHUODONGSHIJIAN5102"), 1);
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// The time argument is in seconds. For example, time = 60 sets EndTicks 60000 ms after now.
    /// The state is assigned first so that non-NULL phases enable the timer, and the label is drawn
    /// right away instead of waiting for the next Update.
    /// </summary>
    public void UpdataState(AldaRix.GameEngine.Logic.AngelTempleStatus state, int time)
    {
        CurrentState = state;
        StartTicks = Global.GetCorrectLocalTime();
        EndTicks = Global.GetCorrectLocalTime() + (time * 1000);
        CurrentTimes = time;
        m_LblTimeTic.text = UIHelper.FormatSecs1(CurrentTimes, ":");
    }

    /// <summary>
    /// Fills the three rows from a ranked list. A null or empty list first blanks the row texts.
    /// Before BEGIN, the texts are blanked and the icons left untouched. From BEGIN onward, rows
    /// past the list's count, or with an empty RoleName, are blanked and their icons hidden.
    /// </summary>
    public void UpdateOtherFightInfo(List<ArenaBattleRankData2> rankDataList)
    {
        if (rankDataList == null || rankDataList.Count <= 0)
        {
            for (int i = 0; i < 3; i++)
            {
                Infos[i].transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                Infos[i].transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                Infos[i].transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
            }
        }
        if (CurrentState >= AldaRix.GameEngine.Logic.AngelTempleStatus.FIGHT_STATUS_BEGIN)
        {
            for (int i = 0; i < 3; i++)
            {
                if (rankDataList != null && rankDataList.Count > i)
                {
                    if (string.IsNullOrEmpty(rankDataList[i].RoleName))
                    {
                        Infos[i].transform.GetChild(3).gameObject.SetActive(false);
                        Infos[i].transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                        Infos[i].transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                        Infos[i].transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
                    }
                    else
                    {
                        string name = string.Empty;
                        // A name with exactly one '.' keeps only the part after it, so "A.B"
                        // becomes "B", while "A.B.C" or a name without a dot stays whole. The
                        // player's own name is stripped the same way so the two can be compared.
                        string[] titleArry = rankDataList[i].RoleName.Split('.');
                        if (titleArry.Length == 2)
                        {
                            name = titleArry[1];
                        }
                        else
                        {
                            name = rankDataList[i].RoleName;
                        }

                        string myname = string.Empty;
                        string[] mtitleArry = Global.Data.roleData.RoleName.Split('.');
                        if (mtitleArry.Length == 2)
                        {
                            myname = mtitleArry[1];
                        }
                        else
                        {
                            myname = Global.Data.roleData.RoleName;
                        }

                        // The player's own row uses its own colour tag and always shows its icon.
                        // Damage is multiplied by 100 and shown as a percent, so 0.125 is shown as
                        // "12.5%".
                        if (name.Equals(myname))
                        {
                            Infos[i].transform.GetChild(0).GetComponent<UILabel>().text =
                                "[3eb431]" + rankDataList[i].Rank + "[-]";
                            Infos[i].transform.GetChild(1).GetComponent<UILabel>().text =
                                "[3eb431]" + name + "[-]";

                            Infos[i].transform.GetChild(2).GetComponent<UILabel>().text =
                                "[3eb431]" + ((rankDataList[i].Damage * 100)) + "%[-]";

                            Infos[i].transform.GetChild(3).gameObject.SetActive(true);
                            Infos[i].transform.GetChild(3).GetComponent<ShowNetImage>().URL =
                            PathUtils.GetOccupationHeadIcon((int) Global.CalcOriginalOccupationID(rankDataList[i].Occupation)); 
                        }
                        else
                        {
                            // Other players' rows use a different colour tag, and each field falls
                            // back to "-" when RoleName is empty.
                            Infos[i].transform.GetChild(0).GetComponent<UILabel>().text =
                            "[fff1d4]" + (!string.IsNullOrEmpty(rankDataList[i].RoleName)
                                ? rankDataList[i].Rank + string.Empty
                                : "-") + "[-]";

                            Infos[i].transform.GetChild(1).GetComponent<UILabel>().text =
                            "[fff1d4]" + (!string.IsNullOrEmpty(rankDataList[i].RoleName)
                                ? name
                                : "-") + "[-]";

                            Infos[i].transform.GetChild(2).GetComponent<UILabel>().text =
                            "[fff1d4]" + (!string.IsNullOrEmpty(rankDataList[i].RoleName)
                                ? ((rankDataList[i].Damage * 100)) + "%"
                                : "-") + "[-]";

                            Infos[i].transform.GetChild(3).GetComponent<ShowNetImage>().URL =
                             PathUtils.GetOccupationHeadIcon((int)Global.CalcOriginalOccupationID(rankDataList[i].Occupation)); 
                            Infos[i].transform.GetChild(3).gameObject.SetActive(
                                !string.IsNullOrEmpty(rankDataList[i].RoleName));
                        }
                        
                    }
                }
                else
                {
                    Infos[i].transform.GetChild(3).gameObject.SetActive(false);
                    Infos[i].transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                    Infos[i].transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                    Infos[i].transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
                   
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                Infos[i].transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                Infos[i].transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                Infos[i].transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Variant that takes names and scores directly. A third-info line is written only when its
    /// name is non-empty, otherwise it keeps its previous text. Those lines show score × 100 as a
    /// percent, while the rows get the fixed ranks 1 to 3 and the raw score.
    /// </summary>
    public void UpdataOtherFightInfo(string FirstName, double FirstScore, string SecondName, double SecondScore, string ThirdName, double ThirdScore)
    {
        if (CurrentState >= AldaRix.GameEngine.Logic.AngelTempleStatus.FIGHT_STATUS_BEGIN)
        {
            if (!string.IsNullOrEmpty(FirstName))
            {
                m_Lbl_ThirdInfo1.text = "[677880]1、" + FirstName + " " + (FirstScore * 100) + "%[-]";
            }

            if (!string.IsNullOrEmpty(SecondName))
            {
                m_Lbl_ThirdInfo2.text = "[677880]2、" + SecondName + " " + (SecondScore * 100) + "%[-]";
            }

            if (!string.IsNullOrEmpty(ThirdName))
            {
                m_Lbl_ThirdInfo3.text = "[677880]3、" + ThirdName + " " + (ThirdScore * 100) + "%[-]";
            }

            Infos[0].transform.GetChild(0).GetComponent<UILabel>().text = "1";
            Infos[0].transform.GetChild(1).GetComponent<UILabel>().text = !string.IsNullOrEmpty(FirstName) ? FirstName : "-";
            Infos[0].transform.GetChild(2).GetComponent<UILabel>().text = !string.IsNullOrEmpty(FirstName) ? FirstScore + string.Empty : "[-]";
            Infos[1].transform.GetChild(0).GetComponent<UILabel>().text = "2";
            Infos[1].transform.GetChild(1).GetComponent<UILabel>().text = !string.IsNullOrEmpty(SecondName) ? SecondName : "[-]";
            Infos[1].transform.GetChild(2).GetComponent<UILabel>().text = !string.IsNullOrEmpty(SecondName) ? SecondScore + string.Empty : "[-]";
            Infos[2].transform.GetChild(0).GetComponent<UILabel>().text = "3";
            Infos[2].transform.GetChild(1).GetComponent<UILabel>().text = !string.IsNullOrEmpty(ThirdName) ? ThirdName : "[-]";
            Infos[2].transform.GetChild(2).GetComponent<UILabel>().text = !string.IsNullOrEmpty(ThirdName) ? ThirdScore + string.Empty : "[-]";
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                Infos[i].transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                Infos[i].transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                Infos[i].transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
            }
        }
    }

    /// <summary>
    /// A rank of 0 or below shows the unranked text instead of a number. Info4 shows the raw value,
    /// while the MyInfo label shows it × 100 rounded to one decimal, so 0.2567 becomes "25.7".
    /// </summary>
    public void UpdataOwnFightInfo(string MyName, float KillValue, int rank)
    {
        m_Lbl_Info3.text = UIConst.Color_Str_Normal+Localization.Get("STR_WODEPAIMING140") + (rank<=0? Localization.Get("STR_RANK_WEISHANGBANG"):rank.ToString());
        m_Lbl_Info4.text = UIConst.Color_Str_Normal+Localization.Get("STR_WODESHANGHAI5103")+KillValue;

        string kAns = (KillValue * 100).ToString("f1");
        m_MyInfo.transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("STR_WODESHANGHAI5104") + kAns +"%[-]";
    }

    /// <summary>
    /// Remaining activity time in seconds, lowered only by TickTic.
    /// </summary>
    public long lastTime = 0;
    /// <summary>
    /// The argument is in milliseconds. The field keeps it in seconds, and StartLastTime becomes
    /// now plus the argument, which Update counts down against. The title set here formats the
    /// argument itself, and the next Update call rewrites it while time remains.
    /// </summary>
    public void HandleLastTime(long lastTime)
    {
        var time = lastTime / 1000;
        this.lastTime = time;
        StartLastTime = lastTime + Global.GetCorrectLocalTime();
        m_title.text = Localization.Get("STR_WODEHUODONGSHIJIAN5091") + UIHelper.FormatSecs1(lastTime, ":");

    }
    /// <summary>
    /// Pairs a tip text with an integer delay.
    /// </summary>
    public class DelayInfoMoNgeng
    {
        public string tipStr;
        public int delayTime;
    }
}
