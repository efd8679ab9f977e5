/*
 * Runs a full-screen window where the player hands in a token item and sees union and player
 * rankings for an activity driven by RubiksCubeManager. Open hides the main UI, the task box and
 * the joystick, creates a manager, sends a rank request and starts loading the layout. When the
 * load finishes, InitUIComponents binds the widgets, reads the activity state and remaining
 * seconds, and wires the events. RefreshRankData is public and is not called inside this class, so
 * its caller supplies the rank data that rebuilds both grids. Update counts the hand-in window
 * down once per second, and Close restores what Open hid and disposes the manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;

/// <summary>
/// Window logic built on the SelroRel base. The n_ constants are child names looked up after the
/// layout loads, and the m_ fields hold the widgets found under those names.
/// </summary>
public class CommandSignUILogic : AldaRix.UIEngine.SelroRel
{
    /// <summary>
    /// Child names for GetLabel, GetButton, GetGrid and GetGameObject. Up to n_CloseHelp_Btn they
    /// are looked up under the window root.
    /// </summary>
    protected const string n_HandIn_Btn = "HandIn_Btn";
    protected const string n_PlusBtn = "PlusBtn";
    protected const string n_SubtractBtn = "SubtractBtn";
    protected const string n_CommandSignNum_Lbl = "CommandSignNum_Lbl";
    protected const string n_DontHaveWarUnion_Lbl = "DontHaveWarUnion_Lbl";
    protected const string n_Explain_Lbl = "Explain_Lbl";
    protected const string n_TitleExpain_Lbl = "TitleExpain_Lbl";
    protected const string n_MyWarUnionHandInTotal_Lbl = "MyWarUnionHandInTotal_Lbl";
    protected const string n_StatusRanking_Lbl = "StatusRanking_Lbl";
    protected const string n_EndTime_Lbl = "EndTime_Lbl";
    protected const string n_HandInTotal_Lbl = "HandInTotal_Lbl";
    protected const string n_Title_Lbl = "Title_Lbl";
    protected const string n_HandIn_Lbl = "HandIn_Lbl";
    protected const string n_GoodsIconHangingPoint = "GoodsIconHangingPoint";
    protected const string n_HaveWarUnionObj = "HaveWarUnionObj";
    protected const string n_DontHaveWarUnion_Obj = "DontHaveWarUnion_Obj";
    protected const string n_PlayerHandInItem = "PlayerHandInItem";
    protected const string n_WarUnionHandInItem = "WarUnionHandInItem";
    protected const string n_Help_Btn = "Help_Btn";
    protected const string n_GetStatus_Tex = "GetStatus_Tex";
    protected const string n_CloseBtn_Spr = "CloseBtn_Spr";
    protected const string n_NumInput = "NumInput";
    protected const string n_WarUnionHandInTrans_Grid = "WarUnionHandInTrans_Grid";
    protected const string n_PlayerHandInTrans_Grid = "PlayerHandInTrans_Grid";
    protected const string n_HelpPanel = "HelpPanel";
    protected const string n_CloseHelp_Btn = "CloseHelp_Btn";
    protected const string n_HelpDes_Lbl = "HelpDes_Lbl";
    /// <summary>
    /// The names from here on are looked up inside each instantiated ranking row, passed as the
    /// second argument of the lookup calls.
    /// </summary>
    protected const string n_PlayerName_Lbl = "PlayerName_Lbl";
    protected const string n_HandInExplain_Lbl = "HandInExplain_Lbl";
    protected const string n_PlayerHandInTotal_Lbl = "PlayerHandInTotal_Lbl";
    protected const string n_txtbak = "txtbak";
    protected const string n_RankingIconFront_Spr = "RankingIconFront_Spr";
    protected const string n_RankingIconBack_Spr = "RankingIconBack_Spr";
    protected const string n_WarUnionName_Lbl = "WarUnionName_Lbl";
    protected const string n_ServerName_Lbl = "ServerName_Lbl";
    protected const string n_PerWarUnionHandInTotal_Lbl = "PerWarUnionHandInTotal_Lbl";
    protected const string n_WarUnionHandInExplain_Lbl = "WarUnionHandInExplain_Lbl";
    protected const string n_Ranking_Lbl = "Ranking_Lbl";
    protected const string n_GetStatus_Lbl = "GetStatus_Lbl";
    protected const string n_GetStatuesItemBg_tex = "GetStatuesItemBg_tex";
    protected const string n_DontGetStatuesItemBg_tex = "DontGetStatuesItemBg_tex";

    #region 成员变量
    protected TMButton m_HandIn_Btn;
    protected UIButton m_PlusBtn;
    protected UIButton m_SubtractBtn;
    protected UILabel m_CommandSignNum_Lbl;
    protected UILabel m_DontHaveWarUnion_Lbl;
    protected UILabel m_Explain_Lbl;
    protected UILabel m_TitleExpain_Lbl;
    protected UILabel m_MyWarUnionHandInTotal_Lbl;
    protected UILabel m_StatusRanking_Lbl;
    protected UILabel m_EndTime_Lbl;
    protected UILabel m_HandInTotal_Lbl;
    protected UILabel m_Title_Lbl;
    protected UILabel m_HandIn_Lbl;
    protected GameObject m_GoodsIconHangingPoint;
    protected GameObject m_HaveWarUnionObj;
    protected GameObject m_DontHaveWarUnion_Obj;
    protected GameObject m_Help_Btn;
    protected GameObject m_GetStatus_Tex;
    protected GameObject m_CloseBtn_Spr;
    protected GameObject m_PlayerHandInItem;
    protected GameObject m_WarUnionHandInItem;
    protected GameObject m_NumInput;
    protected UIGrid m_WarUnionHandInTrans_Grid;
    protected UIGrid m_PlayerHandInTrans_Grid;
    protected UILabel m_HelpDes_Lbl;
    protected GameObject m_HelpPanel;
    protected GameObject m_CloseHelp_Btn;
    /// <summary>
    /// These row fields are reassigned for every row that is built, so after a refresh they point
    /// at the widgets of the last row.
    /// </summary>
    protected UILabel m_PlayerName_Lbl;
    protected UILabel m_HandInExplain_Lbl;
    protected UILabel m_PlayerHandInTotal_Lbl;
    protected GameObject m_txtbak;
    protected UISprite m_RankingIconFront_Spr;
    protected UISprite m_RankingIconBack_Spr;
    protected UILabel m_WarUnionName_Lbl;
    protected UILabel m_ServerName_Lbl;
    protected UILabel m_PerWarUnionHandInTotal_Lbl;
    protected UILabel m_WarUnionHandInExplain_Lbl;
    protected UILabel m_Ranking_Lbl;
    protected UILabel m_GetStatus_Lbl;
    protected GameObject m_GetStatuesItemBg_tex;
    protected GameObject m_DontGetStatuesItemBg_tex;
    #endregion

    /// <summary>
    /// Weekday plus time text built from config. It is shown as the end time whenever there is no
    /// running countdown.
    /// </summary>
    string strShowMsg = string.Empty;
    /// <summary>
    /// The one long-press coroutine shared by the plus and minus buttons. A new press stops any
    /// running coroutine before starting its own.
    /// </summary>
    IEnumerator PressEnumerator = null;
    /// <summary>
    /// Seconds per countdown tick in Update.
    /// </summary>
    float fAutomaticIntervalTime = 1f;
    /// <summary>
    /// Goods record of the token, with GCount set to the player's held count. The plus button uses
    /// GCount as its upper limit.
    /// </summary>
    GoodsData CommandSignData = null;
    /// <summary>
    /// Created in Open and disposed in Close. InitUIComponents and RefreshRankData read
    /// CommandSignId from it, so it must exist while the window is loaded.
    /// </summary>
    RubiksCubeManager RubiksCube = null;
    /// <summary>
    /// Set by CalculateRubiksCubeTime. Only Execute enables the hand-in button and the countdown.
    /// </summary>
    RubiksCubeState ActivityState = RubiksCubeState.None;
    /// <summary>
    /// Remaining seconds of the hand-in window. It is decremented once per tick.
    /// </summary>
    int HandInStartTime = 0;
    /// <summary>
    /// Frame time gathered toward the next one-second tick.
    /// </summary>
    float fIntervalTimer = 0;

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_RubiksCube_CommandSign;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Runs after the layout load started in Open, so widget lookups can only happen from here on.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        InitUIComponents();
    }

    /// <summary>
    /// Ticks only while the state is Execute. Example: three frames of 0.4 s bring the timer to
    /// 1.2, one tick fires, and 0.2 is carried forward because the interval is subtracted rather
    /// than reset to zero.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (ActivityState == RubiksCubeState.Execute)//进行当中
        {
            fIntervalTimer += deltaTime;
            if (fIntervalTimer >= fAutomaticIntervalTime)
            {
                // If the countdown is already zero when a tick fires, the label falls back to the
                // configured weekday text.
                if (HandInStartTime > 0)
                {
                    HandInStartTime--;
                    m_EndTime_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_CommandSign_EndTime"), UIHelper.FormatSecs1(HandInStartTime, "-"));
                    // Reaching zero leaves Execute, so later frames stop ticking and the button
                    // stays disabled. Example: 1 becomes 0, the state changes to OverHandIn and
                    // the button is disabled.
                    if (HandInStartTime == 0)
                    {
                        ActivityState = RubiksCubeState.OverHandIn;
                        m_HandIn_Btn.isEnabled = false;
                    }
                }
                else
                {
                    m_EndTime_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_CommandSign_EndTime"), strShowMsg);
                }
                fIntervalTimer -= fAutomaticIntervalTime;
            }
        }
    }

    /// <summary>
    /// Clears the token record and disposes the manager, then shows the main UI, task box and
    /// joystick that Open hid. base.Close runs last.
    /// </summary>
    public override void Close()
    {
        CommandSignData = null;
        if (RubiksCube != null)
        {
            RubiksCube.Dispose();
            RubiksCube = null;
        }
        if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
        {
            GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible = true;
        }
        TaskBoxMiniUILogic vTaskBoxMiniUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (vTaskBoxMiniUILogic != null && vTaskBoxMiniUILogic.isOpen())
        {
            vTaskBoxMiniUILogic.aTmUIPanel.gameObject.SetActive(true);
        }
        JoystickLogic.SetJoyStickState(true);

        base.Close();
    }

    /// <summary>
    /// If the window is already open, Close runs first so the old manager is disposed and the
    /// hidden UI is restored before Open hides it again.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = false;
        if (isOpen())
        {
            Close();
        }
        if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
        {
            GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible = false;
        }
        TaskBoxMiniUILogic vTaskBoxMiniUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (vTaskBoxMiniUILogic != null && vTaskBoxMiniUILogic.isOpen())
        {
            vTaskBoxMiniUILogic.aTmUIPanel.gameObject.SetActive(false);
        }
        JoystickLogic.SetJoyStickState(false);
        base.Open();
        // A new manager is made on every open. The rank request is sent before the layout load
        // starts, and InitUIComponents later reads CommandSignId from this same instance.
        RubiksCube = new RubiksCubeManager();
        RubiksCube.CMD_SPR_KF_LUOLANCHENG_RANK_UpMsg();
        LoadUIByPath(UIConst.UI_RubiksCube_CommandSign_Path);
        OpenForm();
    }

    /// <summary>
    /// Binds the widgets, reads the activity timing, fills the fixed texts and the held token
    /// count, builds the end-time text, wires the buttons, and sets the hand-in button for the
    /// current state.
    /// </summary>
    void InitUIComponents()
    {
        m_HandIn_Btn = GetTMButton(n_HandIn_Btn);
        m_PlusBtn = GetButton(n_PlusBtn);
        m_SubtractBtn = GetButton(n_SubtractBtn);
        m_CommandSignNum_Lbl = GetLabel(n_CommandSignNum_Lbl);
        m_DontHaveWarUnion_Lbl = GetLabel(n_DontHaveWarUnion_Lbl);
        m_Explain_Lbl = GetLabel(n_Explain_Lbl);
        m_TitleExpain_Lbl = GetLabel(n_TitleExpain_Lbl);
        m_MyWarUnionHandInTotal_Lbl = GetLabel(n_MyWarUnionHandInTotal_Lbl);
        m_StatusRanking_Lbl = GetLabel(n_StatusRanking_Lbl);
        m_EndTime_Lbl = GetLabel(n_EndTime_Lbl);
        m_HandInTotal_Lbl = GetLabel(n_HandInTotal_Lbl);
        m_Title_Lbl = GetLabel(n_Title_Lbl);
        m_HandIn_Lbl = GetLabel(n_HandIn_Lbl);
        m_GoodsIconHangingPoint = GetGameObject(n_GoodsIconHangingPoint);
        m_HaveWarUnionObj = GetGameObject(n_HaveWarUnionObj);
        m_DontHaveWarUnion_Obj = GetGameObject(n_DontHaveWarUnion_Obj);
        m_Help_Btn = GetGameObject(n_Help_Btn);
        m_GetStatus_Tex = GetGameObject(n_GetStatus_Tex);
        m_CloseBtn_Spr = GetGameObject(n_CloseBtn_Spr);
        m_PlayerHandInItem = GetGameObject(n_PlayerHandInItem);
        m_WarUnionHandInItem = GetGameObject(n_WarUnionHandInItem);
        m_NumInput = GetGameObject(n_NumInput);
        m_WarUnionHandInTrans_Grid = GetGrid(n_WarUnionHandInTrans_Grid);
        m_PlayerHandInTrans_Grid = GetGrid(n_PlayerHandInTrans_Grid);
        m_HelpDes_Lbl = GetLabel(n_HelpDes_Lbl);
        m_HelpPanel = GetGameObject(n_HelpPanel);
        m_CloseHelp_Btn = GetGameObject(n_CloseHelp_Btn);

        // Returns the activity state and writes the remaining seconds into HandInStartTime, which
        // Update then counts down.
        ActivityState = RubiksCubeManager.CalculateRubiksCubeTime(out HandInStartTime);

        if (m_HelpPanel)
        {
            m_HelpPanel.SetObjActiveState(false);
        }

        // Puts the token icon under the hanging point and gets the held count from it. A null
        // record shows 0.
        CommandSignData = LoadGoodsIcon(RubiksCube.CommandSignId, m_GoodsIconHangingPoint.transform, this, true);
        if (CommandSignData != null)
        {
            m_CommandSignNum_Lbl.text = CommandSignData.GCount.ToString();
        }
        else
        {
            m_CommandSignNum_Lbl.text = "0";
        }

        m_Explain_Lbl.text = TMUITool.GetStringByLocalization("STR_CommandSign_Explain");
        m_Title_Lbl.text = TMUITool.GetStringByLocalization("STR_CommandSign_Title");
        m_DontHaveWarUnion_Lbl.text = TMUITool.GetStringByLocalization("STR_CommandSign_DontHaveWarUnion");
        m_TitleExpain_Lbl.text = TMUITool.GetStringByLocalization("STR_CommandSign_TitleExplain");
        m_HandIn_Lbl.text = TMUITool.GetStringByLocalization("STR_CommandSign_HandIn");

        RefreshCommandSignNum();

        // Uses the config entry at index 1. Its SubmitEndTime is split on '|' with empty parts
        // dropped, so "3|20:00" gives the day number 3 and the text "20:00".
        var DataList = ConfigVO<KuaFuSiegeWarfareVO>.Instance.GetData();
        if (DataList != null && DataList.Count > 0)
        {
            int durationWeek = 0;
            KuaFuSiegeWarfareVO vActivityData = DataList[1];
            string[] strTimeInterval = vActivityData.SubmitEndTime.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);//天-时
            // Any other number of parts leaves strShowMsg as it was.
            if (strTimeInterval != null && strTimeInterval.Length == 2)
            {
                // A day that does not parse leaves 0, which GetWeekString maps to Sunday.
                int.TryParse(strTimeInterval[0], out durationWeek);
                strShowMsg = GetWeekString(durationWeek) + strTimeInterval[1];
            }
        }
        // A running countdown shows its remaining seconds. Any other state shows the configured
        // weekday text.
        if (ActivityState == RubiksCubeState.Execute && HandInStartTime > 0)
        {
            m_EndTime_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_CommandSign_EndTime"), UIHelper.FormatSecs1(HandInStartTime, "-"));
        }
        else
        {
            m_EndTime_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_CommandSign_EndTime"), strShowMsg);
        }
        #region 事件绑定
        UIEventListener.Get(m_NumInput).onClick = ShowCalculator;
        UIEventListener.Get(m_PlusBtn.gameObject).onClick = OnClickPlusBtn;
        UIEventListener.Get(m_PlusBtn.gameObject).onPress = OnPressPlusBtn;
        UIEventListener.Get(m_SubtractBtn.gameObject).onClick = OnClickSubtractBtn;
        UIEventListener.Get(m_SubtractBtn.gameObject).onPress = OnPressSubtractBtn;
        // The hand-in button uses the TMButton's own MouseLeftButtonUp rather than a
        // UIEventListener.
        m_HandIn_Btn.MouseLeftButtonUp = OnHandIn_BtnClick;
        UIEventListener.Get(m_Help_Btn.gameObject).onClick = (GameObject obj) =>
        {
            if (m_HelpPanel)
            {
                m_HelpPanel.SetObjActiveState(true);
            }
        };
        UIEventListener.Get(m_CloseHelp_Btn.gameObject).onClick = (GameObject obj) =>
        {
            if (m_HelpPanel)
            {
                m_HelpPanel.SetObjActiveState(false);
            }
        };
        if (m_HelpDes_Lbl)
        {
            m_HelpDes_Lbl.text = TMUITool.GetStringByLocalization("STR_CommandSign_HelpDes");
        }
        UIEventListener.Get(m_CloseBtn_Spr).onClick = (GameObject Obj) =>
        {
            Close();
        };
        #endregion
        // Hand-in is enabled only during Execute. Update disables it again when the countdown
        // reaches zero.
        if (ActivityState == RubiksCubeState.Execute)
        {
            m_HandIn_Btn.isEnabled = true;
        }
        else
        {
            m_HandIn_Btn.isEnabled = false;
        }
    }

    /// <summary>
    /// Casts the number to DayOfWeek (0 is Sunday through 6 is Saturday) and returns the matching
    /// localized string. Values outside 0 to 6 return an empty string.
    /// </summary>
    string GetWeekString(int nEndWeek)
    {
        string msg = string.Empty;
        switch ((DayOfWeek)nEndWeek)
        {
            case DayOfWeek.Sunday:
                msg = Localization.Get("STR_MEIZHOURI428");
                break;
            case DayOfWeek.Monday:
                msg = Localization.Get("STR_MEIZHOUYI429");
                break;
            case DayOfWeek.Tuesday:
                msg = Localization.Get("STR_MEIZHOUER430");
                break;
            case DayOfWeek.Wednesday:
                msg = Localization.Get("STR_MEIZHOUSAN431");
                break;
            case DayOfWeek.Thursday:
                msg = Localization.Get("STR_MEIZHOUSI432");
                break;
            case DayOfWeek.Friday:
                msg = Localization.Get("STR_MEIZHOUWU433");
                break;
            case DayOfWeek.Saturday:
                msg = Localization.Get("STR_MEIZHOULIU434");
                break;
            default:
                break;
        }
        return msg;
    }

    /// <summary>
    /// Opens the number keyboard bound to the count label and passes the held GCount. This reads
    /// CommandSignData, which InitUIComponents sets.
    /// </summary>
    void ShowCalculator(GameObject go)
    {
        TMTools.OpenNumberKeyBoard(CalculatorCallBack, m_CommandSignNum_Lbl, CommandSignData.GCount, true, true);
    }

    /// <summary>
    /// The number chosen on the keyboard arrives in e.MyID.
    /// </summary>
    void CalculatorCallBack(object sender, DPSelectedItemEventArgs e)
    {
        var newNum = (int)e.MyID;
    }

    /// <summary>
    /// 刷新信物个数
    /// </summary>
    public void RefreshCommandSignNum()
    {
        // The handed-in total is read from the role's common int parameters under key 62. A
        // missing key leaves 0.
        int HandInNum = 0;//已上交的信物数量
        Global.Data.roleData.RoleCommonUseIntPamams.TryGetValue(62, out HandInNum);
        m_HandInTotal_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_CommandSign_HandInTotal"), HandInNum.ToString());
    }

    /// <summary>
    /// Rebuilds the union grid and the player grid from a rank response, reloads the token icon,
    /// and shows the player's own union total, its place and the status badge.
    /// </summary>
    public void RefreshRankData(LuoLanTokensRank vRankData)
    {
        // An empty union list switches to the no-union panel and leaves the old union rows in
        // place.
        if (vRankData.rankList == null || vRankData.rankList.Count == 0)
        {
            NGUITools.SetActive(m_DontHaveWarUnion_Obj, true);
            NGUITools.SetActive(m_HaveWarUnionObj, false);
        }
        else
        {
            NGUITools.SetActive(m_DontHaveWarUnion_Obj, false);
            NGUITools.SetActive(m_HaveWarUnionObj, true);
            #region 刷新上交个数
            // Old rows are destroyed before new ones are added so that repeated refreshes do not
            // stack rows.
            if (m_WarUnionHandInTrans_Grid.transform.childCount > 0)
            {
                NGUITools.DestroyGameObjectChild(m_WarUnionHandInTrans_Grid.gameObject);
            }
            for (int i = 0; i < vRankData.rankList.Count; i++)
            {
                GameObject vWarUnionHandInItem = NGUITools.AddChild(m_WarUnionHandInTrans_Grid.gameObject, m_WarUnionHandInItem);
                RefreshWarUnionHandInItem(vWarUnionHandInItem, vRankData.rankList[i], i);
            }
            // Asks the grid to lay out the new children again.
            m_WarUnionHandInTrans_Grid.repositionNow = true;
            #endregion
        }
        #region 填充玩家信物排行
        // An empty or null player list leaves the previous player rows untouched.
        if (vRankData.singleRankList != null && vRankData.singleRankList.Count > 0)
        {

            if (m_PlayerHandInTrans_Grid.transform.childCount > 0)
            {
                NGUITools.DestroyGameObjectChild(m_PlayerHandInTrans_Grid.gameObject);
            }
            for (int i = 0; i < vRankData.singleRankList.Count; i++)
            {
                GameObject vPlayerHandInItemObj = NGUITools.AddChild(m_PlayerHandInTrans_Grid.gameObject, m_PlayerHandInItem);
                RefreshPlayerHandInItem(vPlayerHandInItemObj, vRankData.singleRankList[i], i);
            }
            m_PlayerHandInTrans_Grid.repositionNow = true;
        }
        #endregion
        // Reloads the icon and refreshes GCount in CommandSignData, which the plus button uses as
        // its limit.
        CommandSignData = LoadGoodsIcon(RubiksCube.CommandSignId, m_GoodsIconHangingPoint.transform, this, true);

        int CommandSignNum;
        int RankingNum;
        GetMyWarUnionData(vRankData.rankList, out CommandSignNum, out RankingNum);

        m_MyWarUnionHandInTotal_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_CommandSign_MyWarUnionHandInTotal"), CommandSignNum.ToString());
        m_StatusRanking_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_CommandSign_StatusRanking"), RankingNum.ToString());
        // The badge needs both lists to be non-empty and the own union in places 1 to 3. A place
        // of 0 means not found. Example: the own union at index 1 gives place 2, so the badge is
        // shown.
        if (vRankData.rankList == null || vRankData.rankList.Count == 0 ||
            vRankData.singleRankList == null || vRankData.singleRankList.Count == 0)
        {
            NGUITools.SetActive(m_GetStatus_Tex, false);
        }
        else
        {
            NGUITools.SetActive(m_GetStatus_Tex, (RankingNum > 0 && RankingNum <= 3));
        }
    }

    /// <summary>
    /// Fills one player row. Even indexes show the txtbak background so rows alternate. Indexes 0
    /// to 2 get a different color for the number, and the player's own row gets its own color for
    /// the name and counts.
    /// </summary>
    void RefreshPlayerHandInItem(GameObject vPlayerHandInItemObj, LuoLanSingleRankItemData vPlayerRankingData, int nIndex)
    {
        m_PlayerName_Lbl = GetLabel(n_PlayerName_Lbl, vPlayerHandInItemObj);
        m_HandInExplain_Lbl = GetLabel(n_HandInExplain_Lbl, vPlayerHandInItemObj);
        m_PlayerHandInTotal_Lbl = GetLabel(n_PlayerHandInTotal_Lbl, vPlayerHandInItemObj);
        m_txtbak = GetGameObject(n_txtbak, vPlayerHandInItemObj);
        #region UI展示
        if (nIndex % 2 == 0)
        {
            m_txtbak.gameObject.SetObjActiveState(true);
        }
        else
        {
            m_txtbak.gameObject.SetObjActiveState(false);
        }
        string DescColor = "[8DACC8]";
        if (nIndex >= 0 && nIndex <= 2)
        {
            DescColor = "[CEA76B]";
        }
        string DataColor = "[8DACC8]";
        if (vPlayerRankingData.RoleID == AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID)
        {
            DataColor = "[7AE47AFF]";
        }
        // NGUI color tags wrap each part, and [-] ends the tag. Index 0 gives the number 1,
        // followed by the role name.
        m_PlayerName_Lbl.text = DescColor + (nIndex + 1).ToString() + "[-] " + DataColor + vPlayerRankingData.RoleName + "[-]";
        m_HandInExplain_Lbl.text = DataColor + TMUITool.GetStringByLocalization("STR_CommandSign_HandInExplain") + "[-]";
        m_PlayerHandInTotal_Lbl.text = DataColor + vPlayerRankingData.TokenNums.ToString() + "[-]";
        #endregion
    }

    /// <summary>
    /// Fills one union row. All four decorations are hidden first so that each branch below only
    /// switches on what it needs.
    /// </summary>
    void RefreshWarUnionHandInItem(GameObject vWarUnionHandInItem, LuoLanRankItemData vWarUnionRankingData, int nIndex)
    {
        m_RankingIconFront_Spr = GetSprite(n_RankingIconFront_Spr, vWarUnionHandInItem);
        m_RankingIconBack_Spr = GetSprite(n_RankingIconBack_Spr, vWarUnionHandInItem);
        m_WarUnionName_Lbl = GetLabel(n_WarUnionName_Lbl, vWarUnionHandInItem);
        m_ServerName_Lbl = GetLabel(n_ServerName_Lbl, vWarUnionHandInItem);
        m_PerWarUnionHandInTotal_Lbl = GetLabel(n_PerWarUnionHandInTotal_Lbl, vWarUnionHandInItem);
        m_WarUnionHandInExplain_Lbl = GetLabel(n_WarUnionHandInExplain_Lbl, vWarUnionHandInItem);
        m_Ranking_Lbl = GetLabel(n_Ranking_Lbl, vWarUnionHandInItem);
        m_GetStatus_Lbl = GetLabel(n_GetStatus_Lbl, vWarUnionHandInItem);
        m_GetStatuesItemBg_tex = GetGameObject(n_GetStatuesItemBg_tex, vWarUnionHandInItem);
        m_DontGetStatuesItemBg_tex = GetGameObject(n_DontGetStatuesItemBg_tex, vWarUnionHandInItem);
        #region UI展示
        NGUITools.SetActive(m_GetStatuesItemBg_tex.gameObject, false);
        NGUITools.SetActive(m_DontGetStatuesItemBg_tex.gameObject, false);
        NGUITools.SetActive(m_RankingIconFront_Spr.gameObject, false);
        NGUITools.SetActive(m_RankingIconBack_Spr.gameObject, false);
        m_WarUnionName_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_CommandSign_WarUnionName"), vWarUnionRankingData.BHName);

        // If server data or the server entry is missing, the server label keeps the text it had in
        // the template.
        if (Global.Data.ServerData != null)
        {
            BuffServerInfo vServerTmp = Global.Data.ServerData.GetServerInfo(vWarUnionRankingData.ServerID);
            if (vServerTmp != null)
            {
                m_ServerName_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_CommandSign_ServerName"), vServerTmp.strServerName);
            }
        }
        m_WarUnionHandInExplain_Lbl.text = TMUITool.GetStringByLocalization("STR_CommandSign_PerWarUnionHandInTotal");
        m_PerWarUnionHandInTotal_Lbl.text = vWarUnionRankingData.TokenNums.ToString();
        // Places 1 to 3 (indexes 0 to 2) get the status background, the front icon, the status
        // text and a sprite chosen by place. Every other row gets the plain background, the back
        // icon and the number nIndex + 1.
        if (nIndex <= 2)
        {
            NGUITools.SetActive(m_GetStatuesItemBg_tex.gameObject, true);
            NGUITools.SetActive(m_RankingIconFront_Spr.gameObject, true);
            m_GetStatus_Lbl.text = TMUITool.GetStringByLocalization("STR_CommandSign_GetStatus");
        }
        switch (nIndex)
        {
            case 0:
                m_RankingIconFront_Spr.spriteName = "MoFangLuoLanCheng_paiming_01";
                break;
            case 1:
                m_RankingIconFront_Spr.spriteName = "MoFangLuoLanCheng_paiming_02";
                break;
            case 2:
                m_RankingIconFront_Spr.spriteName = "MoFangLuoLanCheng_paiming_03";
                break;
            default:
                NGUITools.SetActive(m_DontGetStatuesItemBg_tex.gameObject, true);
                NGUITools.SetActive(m_RankingIconBack_Spr.gameObject, true);
                m_Ranking_Lbl.text = (nIndex + 1).ToString();
                break;
        }
        #endregion
    }

    /// <summary>
    /// Finds the player's union by matching BHID against the role's Faction and treats list order
    /// as rank, so index i gives place i + 1. Every entry is checked, so a later match overrides an
    /// earlier one. A null or empty list, or no match, gives 0 and 0.
    /// </summary>
    void GetMyWarUnionData(List<LuoLanRankItemData> vWarUnionList, out int nCommandSignNum, out int nRankingNum)
    {
        nCommandSignNum = 0;
        nRankingNum = 0;
        if (vWarUnionList == null || vWarUnionList.Count == 0)
        {
            return;
        }
        for (int i = 0; i < vWarUnionList.Count; i++)
        {
            if (vWarUnionList[i].BHID == AldaRix.GameEngine.Logic.Global.Data.roleData.Faction)
            {
                nCommandSignNum = vWarUnionList[i].TokenNums;
                nRankingNum = i + 1;
            }
        }
    }

    #region 文本框上加减号
    /// <summary>
    /// Parses the label, where text that does not parse counts as 0, and raises it by one until it
    /// reaches GCount. Example: holding 5 with the label at 5 leaves the label unchanged.
    /// </summary>
    void OnClickPlusBtn(GameObject go)
    {
        int Num = 0;
        int.TryParse(m_CommandSignNum_Lbl.text, out Num);
        if (CommandSignData == null || Num >= CommandSignData.GCount)
        {
            return;
        }
        m_CommandSignNum_Lbl.text = (Num + 1).ToString();
    }

    /// <summary>
    /// Pressing stops any running press coroutine and starts a new one on the panel. Releasing
    /// stops it. The shared field keeps at most one press coroutine running.
    /// </summary>
    void OnPressPlusBtn(GameObject go, bool state)
    {
        if (state)
        {
            if (PressEnumerator != null)
            {
                aTmUIPanel.StopCoroutine(PressEnumerator);
                PressEnumerator = null;
            }
            PressEnumerator = PressPlusEnumerator();
            aTmUIPanel.StartCoroutine(PressEnumerator);
        }
        else
        {
            if (PressEnumerator != null)
            {
                aTmUIPanel.StopCoroutine(PressEnumerator);
                PressEnumerator = null;
            }
        }
    }

    /// <summary>
    /// Waits 0.3 s, then loops in 0.1 s steps until the release handler stops it.
    /// </summary>
    IEnumerator PressPlusEnumerator()
    {
        yield return new WaitForSeconds(0.3f);
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Lowers the parsed label value by one, stopping at 0. It does nothing while CommandSignData
    /// is null.
    /// </summary>
    void OnClickSubtractBtn(GameObject go)
    {
        int Num = 0;
        int.TryParse(m_CommandSignNum_Lbl.text, out Num);
        if (CommandSignData == null || Num <= 0)
        {
            return;
        }
        m_CommandSignNum_Lbl.text = (Num - 1).ToString();
    }

    /// <summary>
    /// Same start and stop handling as the plus button, using the subtract coroutine.
    /// </summary>
    void OnPressSubtractBtn(GameObject go, bool state)
    {
        if (state)
        {
            if (PressEnumerator != null)
            {
                aTmUIPanel.StopCoroutine(PressEnumerator);
                PressEnumerator = null;
            }
            PressEnumerator = PressSubtractEnumerator();
            aTmUIPanel.StartCoroutine(PressEnumerator);
        }
        else
        {
            if (PressEnumerator != null)
            {
                aTmUIPanel.StopCoroutine(PressEnumerator);
                PressEnumerator = null;
            }
        }
    }

    /// <summary>
    /// Waits 0.3 s, then loops in 0.1 s steps until the release handler stops it.
    /// </summary>
    IEnumerator PressSubtractEnumerator()
    {
        yield return new WaitForSeconds(0.3f);
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion

    /// <summary>
    /// Parses the goods record from the id and sets GCount from GoodsManager. With no parent it
    /// returns the record without making an icon. With bSingle, existing children are destroyed so
    /// that only one icon stays under the parent.
    /// </summary>
    public static GoodsData LoadGoodsIcon(int nGoodId, Transform tParentTrans, AldaRix.UIEngine.SelroRel vBase, bool bSingle = true)
    {
        GoodsData vGoodData;
        #region 加载图标
        vGoodData = GoodsManager.Parse(nGoodId.ToString(), true);
        vGoodData.GCount = GoodsManager.GetGoodGCount(nGoodId);
        if (tParentTrans == null)
        {
            return vGoodData;
        }
        GoodsIcon tIconPic = null;
        if (bSingle)
        {
            if (tParentTrans.childCount > 0)
            {
                NGUITools.DestroyGameObjectChild(tParentTrans.gameObject);
            }
        }
        // If no icon is available, the record is returned without any display.
        tIconPic = vBase.GetGoodsIcon(null);
        if (tIconPic == null)
        {
            return vGoodData;
        }
        tIconPic.goodsData = vGoodData;
        tIconPic.SetPartent(tParentTrans);
        // Clicking the icon opens the guide window for this goods id.
        tIconPic.OnMouseButtonUp = P =>
        {
            Super.ShowGuideWindow(vGoodData.GoodsID, null, string.Empty, string.Empty);
        };
        // A held count above zero hides ZheZhao and shows the number. Zero shows ZheZhao and hides
        // the number.
        if (vGoodData.GCount > 0)
        {
            tIconPic.ZheZhao.gameObject.SetObjActiveState(false);
            tIconPic.GoodsNum.text = vGoodData.GCount.ToString();
            tIconPic.GoodsNum.gameObject.SetObjActiveState(true);
        }
        else
        {
            NGUITools.SetActive(tIconPic.ZheZhao.gameObject, true);
            tIconPic.GoodsNum.gameObject.SetObjActiveState(false);
        }
        #endregion
        return vGoodData;
    }

    /// <summary>
    /// Submits the number currently in the count label through the manager. Text that does not
    /// parse submits 0.
    /// </summary>
    void OnHandIn_BtnClick(GameObject go)
    {
        int Num = 0;
        int.TryParse(m_CommandSignNum_Lbl.text, out Num);
        RubiksCube.CMD_SPR_KF_LUOLANCHENG_SUBMITTOKENS_UpMsg(Num);
    }
}
