/*
 * Shows a consecutive-charge activity window: a list of per-day charge conditions, the rewards of
 * the selected condition, staged rewards and a countdown. Open hides the main UI, task box and
 * joystick, looks up the activity entry, requests the player's activity data from the server and
 * loads the window prefab. When loading finishes, OnUILoadFinish binds the controls and computes
 * the countdown and the current day number. When the server reply arrives, its entries are grouped
 * by Type, then condition1, then ID into DailyChargeVoDic, and both lists are rebuilt from that
 * structure and the player's achievement records. Close restores the hidden UI and clears the
 * grouped data.
 */
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Window logic for the activity; the server reply is handled through the observer registered
/// below, and claim requests go out through CMD_SPR_ACTIVITY_AWARD.
/// </summary>
public class DailyChargeUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the activity's data reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The reply's raw bytes are deserialized in full into MsgMActivityRsp before being handed
        // to ResponseActivityData_DownMsg, which ignores a reply without role activity data.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_INFO, e => ResponseActivityData_DownMsg(DataHelperEx.BytesToObject<MsgMActivityRsp>(e.bytesData, 0, e.bytesData.Length)));
    }

    #region UI控件名称

    /// <summary>
    /// Names of child objects in the window prefab; InitUIComponents resolves them once the prefab
    /// has loaded.
    /// </summary>
    protected const string n_GetSelectContitionAward_Btn = "GetSelectContitionAward_Btn";
    protected const string n_Charging_Btn = "Charging_Btn";
    protected const string n_CountDownTime_Lbl = "CountDownTime_Lbl";
    protected const string n_RefreshTimeTips_Lbl = "RefreshTimeTips_Lbl";
    protected const string n_GetSelectConditionAward_Lbl = "GetSelectConditionAward_Lbl";
    protected const string n_Charging_Lbl = "Charging_Lbl";
    protected const string n_TitleDes_Lbl = "TitleDes_Lbl";

    protected const string n_EverydayCondition_Grid = "EverydayCondition_Grid";
    protected const string n_ConditionAwards_Grid = "ConditionAwards_Grid";
    protected const string n_StageActivities_Grid = "StageActivities_Grid";
    protected const string n_ConditionItem_Toggle = "ConditionItem_Toggle";
    protected const string n_StageActivityItemObj = "StageActivityItemObj";
    protected const string n_HuoDongTipIcon = "HuoDongTipIcon";

    protected const string n_Close_Btn = "Close_Btn";
    protected const string n_ChargeProgress_Lbl = "ChargeProgress_Lbl";

    protected const string n_Help_Btn = "Help_Btn";
    protected const string n_CloseHelp_Btn = "CloseHelp_Btn";
    protected const string n_HelpDes_Lbl = "HelpDes_Lbl";
    protected const string n_HelpPanel = "HelpPanel";

    /// <summary>
    /// Names looked up inside each cloned stage row rather than in the window itself; see
    /// RefreshStageActivity.
    /// </summary>
    protected const string n_GetAward_Btn = "GetAward_Btn";
    protected const string n_SplitLine_Spr = "SplitLine_Spr";
    protected const string n_StageDes_Lbl = "StageDes_Lbl";
    protected const string n_GetAward_Lbl = "GetAward_Lbl";

    protected const string n_HuoDongTipIcon_Stage = "HuoDongTipIcon_Stage";
    protected const string n_GoodIconPos = "GoodIconPos";
    #endregion

    #region UI控件变量
    /// <summary>
    /// Filled by InitUIComponents, so these are null until the prefab has finished loading.
    /// </summary>
    protected TMButton m_GetSelectContitionAward_Btn;

    protected GameObject m_Charging_Btn;
    protected UILabel m_CountDownTime_Lbl;
    protected UILabel m_RefreshTimeTips_Lbl;
    protected UILabel m_GetSelectConditionAward_Lbl;
    protected UILabel m_Charging_Lbl;
    protected UILabel m_TitleDes_Lbl;

    protected GameObject m_EverydayCondition_Grid;
    protected GameObject m_ConditionAwards_Grid;
    protected GameObject m_StageActivities_Grid;
    protected GameObject m_ConditionItem_Toggle;
    protected GameObject m_StageActivityItemObj;
    protected GameObject m_HuoDongTipIcon;

    protected GameObject m_Close_Btn;
    protected UILabel m_ChargeProgress_Lbl;

    protected TMButton m_Help_Btn;
    protected TMButton m_CloseHelp_Btn;
    protected UILabel m_HelpDes_Lbl;
    protected GameObject m_HelpPanel;

    /// <summary>
    /// These are reassigned for every stage row cloned, so after a rebuild they point at the
    /// controls of the last row built.
    /// </summary>
    protected TMButton m_GetAward_Btn;
    protected UISprite m_SplitLine_Spr;
    protected UILabel m_StageDes_Lbl;
    protected UILabel m_GetAward_Lbl;
    protected GameObject m_HuoDongTipIcon_Stage;
    protected GameObject m_GoodIconPos;
    #endregion

    #region 类成员变量

    /// <summary>
    /// Table entry for the activity, looked up on Open and set back to null on Close; most steps
    /// return early or skip work when it is null.
    /// </summary>
    private MActivityTabItem ActivityVo;
    /// <summary>
    /// Seconds accumulated by Update since the countdown label was last redrawn; reset to 0 at each
    /// whole second and on Close.
    /// </summary>
    private float InitTimerValue = 0f;
    /// <summary>
    /// One-based day number since the activity's start date; it selects which condition1 group of
    /// the Type 22 entries is listed.
    /// </summary>
    private int DayIndex;
    /// <summary>
    /// Position of the condition toggle that is selected when the daily list is rebuilt; each
    /// toggle switched on stores its own position here.
    /// </summary>
    private int ConditionIndex;
    /// <summary>
    /// Countdown value in seconds, shown and decreased once per second by Update.
    /// </summary>
    private int ActivityIntervalTime;
    /// <summary>
    /// Set only after a server reply has been processed, so the countdown does not tick before data
    /// exist.
    /// </summary>
    private bool WhetherShowCountDown;
    private string CountDownDes = string.Empty;
    private MRoleActivity ActivityData;
    /// <summary>
    /// Parts of ActivityVo.StringParam split on '|': index 0 is the refresh tip text, index 1 the
    /// title, index 2 a format string for the progress label with {0} as a colour tag and {1} as
    /// the progress text.
    /// </summary>
    private string[] Descriptions;
    /// <summary>
    /// ActID and ID of the selected daily condition, sent by the claim button handler.
    /// </summary>
    private int SelectMainId;
    private int SelectDailyChargeId;
    /// <summary>
    /// Time recorded when the window opened or the day last advanced; RefreshIntervalTime compares
    /// its day number with the current one.
    /// </summary>
    private DateTime OpenUITime;
    /// <summary>
    /// Server entries grouped as Type -&gt; condition1 -&gt; ID; Close empties it and sets it to
    /// null, and each server reply replaces it.
    /// </summary>
    private DictionaryView<int, TypeDataStructure> DailyChargeVoDic = new DictionaryView<int, TypeDataStructure>();

    #endregion

    #region UI界面方法
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_DailyCharge;
    }

    public override void Open()
    {
        // Marks the window as not full screen before the base class opens it.
        m_bIsFullScreenUI = false;
        // Opening an already open window first runs Close, which restores the hidden UI and clears
        // old data before this Open hides it again.
        if (isOpen())
        {
            Close();
        }

        if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
        {
            GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible = false;
        }

        TaskBoxMiniUILogic taskBoxMiniUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (taskBoxMiniUILogic != null && taskBoxMiniUILogic.isOpen())
        {
            taskBoxMiniUILogic.aTmUIPanel.gameObject.SetActive(false);
        }

        JoystickLogic.SetJoyStickState(false);      // 关闭虚拟摇杆

        base.Open();

        // Descriptions stays null when the table has no entry, which makes OnUILoadFinish skip the
        // text labels.
        ActivityVo = GetDailyChargeActivityTapVo();
        if (ActivityVo != null)
        {
            Descriptions = ActivityVo.StringParam.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        }

        // The data request is sent before the prefab is loaded; the reply is handled by the
        // observer registered in RegisterSocketEvent.
        ResponseActivityData_UpMsg();

        LoadUIByPath(UIConst.UI_DailyCharge_Path);

        OpenForm();
        // Taken after the request so that RefreshIntervalTime measures day changes from this
        // moment.
        OpenUITime = Global.GetCorrectDateTime();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Controls must be bound before CalculateCountDown writes the countdown label.
        InitUIComponents();
        CalculateCountDown();

        if (Descriptions == null || Descriptions.Length == 0)
            return;

        if (Descriptions.Length > 0)
        {
            m_RefreshTimeTips_Lbl.text = Descriptions[0];
        }

        if (Descriptions.Length > 1)
        {
            m_TitleDes_Lbl.text = Descriptions[1];
        }
    }

    /// <summary>
    /// The countdown ticks only after a server reply has set WhetherShowCountDown; the label is
    /// redrawn at each whole second of accumulated frame time.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (WhetherShowCountDown)
        {
            InitTimerValue += deltaTime;
            if (InitTimerValue >= 1.0f)
            {
                // The current value is shown and then decreased, so with 3600 the label shows 3600
                // seconds formatted and the next tick shows 3599.
                m_CountDownTime_Lbl.text = string.Format(CountDownDes, UIHelper.FormatSecs3(ActivityIntervalTime));
                ActivityIntervalTime--;
                InitTimerValue = 0f;
            }
        }

        // Runs on every frame, but RefreshIntervalTime only acts on every 100th frame.
        RefreshIntervalTime();
    }

    /// <summary>
    /// Undoes what Open hid: the main UI is made visible again, the task box panel is shown if that
    /// window is open, and the joystick is turned back on.
    /// </summary>
    public override void Close()
    {
        if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
        {
            GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible = true;
        }

        TaskBoxMiniUILogic taskBoxMiniUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (taskBoxMiniUILogic != null && taskBoxMiniUILogic.isOpen())
        {
            taskBoxMiniUILogic.aTmUIPanel.gameObject.SetActive(true);
        }

        JoystickLogic.SetJoyStickState(true);       // 开启虚拟摇杆

        ActivityVo = null;
        InitTimerValue = 0f;
        // Each nested dictionary is cleared and dropped before the outer one is set to null; a
        // later server reply builds a new one through InitLocalData.
        if (null != DailyChargeVoDic)
        {
            DictionaryView<int, TypeDataStructure>.Enumerator enumerator1 = DailyChargeVoDic.GetEnumerator();
            while (enumerator1.MoveNext())
            {
                TypeDataStructure typeDataStructure = enumerator1.Current.Value;
                if (null != typeDataStructure)
                {
                    typeDataStructure.DataValue.Clear();
                    typeDataStructure.DataValue = null;
                }
            }
            enumerator1.Dispose();

            DailyChargeVoDic.Clear();
            DailyChargeVoDic = null;
        }

        // Stops Update from ticking the countdown once the window is closed.
        WhetherShowCountDown = false;
        base.Close();
    }
    #endregion


    #region AddEvent & UI
    private void InitUIComponents()
    {
        m_GetSelectContitionAward_Btn = GetTMButton(n_GetSelectContitionAward_Btn);
        m_Charging_Btn = GetGameObject(n_Charging_Btn);
        m_CountDownTime_Lbl = GetLabel(n_CountDownTime_Lbl);
        m_RefreshTimeTips_Lbl = GetLabel(n_RefreshTimeTips_Lbl);
        m_GetSelectConditionAward_Lbl = GetLabel(n_GetSelectConditionAward_Lbl);
        m_Charging_Lbl = GetLabel(n_Charging_Lbl);
        m_TitleDes_Lbl = GetLabel(n_TitleDes_Lbl);
        m_ChargeProgress_Lbl = GetLabel(n_ChargeProgress_Lbl);

        m_EverydayCondition_Grid = GetGameObject(n_EverydayCondition_Grid);
        m_ConditionAwards_Grid = GetGameObject(n_ConditionAwards_Grid);
        m_StageActivities_Grid = GetGameObject(n_StageActivities_Grid);
        m_ConditionItem_Toggle = GetGameObject(n_ConditionItem_Toggle);
        m_StageActivityItemObj = GetGameObject(n_StageActivityItemObj);
        m_HuoDongTipIcon = GetGameObject(n_HuoDongTipIcon);

        m_Close_Btn = GetGameObject(n_Close_Btn);

        m_Help_Btn = GetTMButton(n_Help_Btn);
        m_CloseHelp_Btn = GetTMButton(n_CloseHelp_Btn);
        m_HelpDes_Lbl = GetLabel(n_HelpDes_Lbl);
        m_HelpPanel = GetGameObject(n_HelpPanel);

        m_GetSelectContitionAward_Btn.MouseLeftButtonUp = OnGetSelectContitionAward_BtnClick;
        // The charge button opens the recharge window; the close button runs Close, which also
        // restores the hidden UI.
        m_Charging_Btn.GetComponent<UIEventListener>().onClick = (vGo) =>
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi, true, false, true, true);
        };

        m_Close_Btn.GetComponent<UIEventListener>().onClick = (vGo) =>
        {
            Close();
        };

        m_Help_Btn.MouseLeftButtonUp = (GameObject obj) =>
        {
            NGUITools.SetActive(m_HelpPanel, true);
        };

        m_CloseHelp_Btn.MouseLeftButtonUp = (GameObject obj) =>
        {
            NGUITools.SetActive(m_HelpPanel, false);
        };

        // The help text is only replaced when the table entry has a non-empty Question; otherwise
        // the prefab's own text stays.
        if (ActivityVo != null && !string.IsNullOrEmpty(ActivityVo.Question))
        {
            m_HelpDes_Lbl.text = ActivityVo.Question;
        }

        // The help panel starts hidden and is shown and hidden by the two help buttons.
        NGUITools.SetActive(m_HelpPanel, false);
    }

    /// <summary>
    /// Checks for a change of day every 100th frame while more than one second of countdown is
    /// left; when the day number is greater than the one recorded, DayIndex is advanced by one and
    /// the data are requested again, so the reply rebuilds the daily list for the new day.
    /// </summary>
    private void RefreshIntervalTime()
    {
        if (ActivityIntervalTime > 1 && Time.frameCount % 100 == 0)
        {
            if ((Global.GetCorrectDateTime().Day - OpenUITime.Day) > 0)
            {
                DayIndex++;
                ResponseActivityData_UpMsg();

                OpenUITime = Global.GetCorrectDateTime();
            }
        }
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    private void CalculateCountDown()
    {
        // Without the table entry neither the countdown nor DayIndex is computed.
        if (ActivityVo == null)
        {
            return;
        }

        CountDownDes = TMUITool.GetStringByLocalization("STR_DailyCharge_CountDown");

        DateTime toDate = ActivityVo.ToDate;
        // The start date is cut to midnight so DayIndex counts calendar days: start on the 3rd at
        // 15:00 and now the 5th at 10:00 gives 2.41 days, truncated to 2, plus one gives day 3.
        DateTime fromDate = new DateTime(ActivityVo.FromDate.Year, ActivityVo.FromDate.Month, ActivityVo.FromDate.Day);
        DateTime dt = Global.GetCorrectDateTime();
        // Duration() takes the absolute value, so this is the number of seconds between now and
        // the end date whichever comes first.
        ActivityIntervalTime = (int)(dt - toDate).Duration().TotalSeconds;
        DayIndex = (int)(dt - fromDate).Duration().TotalDays;
        DayIndex = DayIndex + 1;    // 转换数值
        m_CountDownTime_Lbl.text = string.Format(CountDownDes, UIHelper.FormatSecs3(ActivityIntervalTime));
    }
    #endregion

    #region DATA
    /// <summary>
    /// Replaces the grouped data with a fresh structure built from the server's charge entries; a
    /// null input gives null.
    /// </summary>
    private void InitLocalData(Dictionary<int, MsgDataDailyCharge> m_dailyCharges)
    {
        DailyChargeVoDic = GetDailyChargeVoDic(m_dailyCharges);
    }

    /// <summary>
    /// Builds a new grouped dictionary by passing every server entry to DataAdapter; returns null
    /// when the input is null.
    /// </summary>
    public DictionaryView<int, TypeDataStructure> GetDailyChargeVoDic(Dictionary<int, MsgDataDailyCharge> m_dailyCharges)
    {
        if (null == m_dailyCharges)
            return null;

        DictionaryView<int, TypeDataStructure> vDailyChargeLocalData = new DictionaryView<int, TypeDataStructure>();
        Dictionary<int, MsgDataDailyCharge>.Enumerator enumerator = m_dailyCharges.GetEnumerator();
        while (enumerator.MoveNext())
        {
            DataAdapter(enumerator.Current.Value, ref vDailyChargeLocalData);
        }
        enumerator.Dispose();
        return vDailyChargeLocalData;
    }

    /// <summary>
    /// 重新定制数据结构
    /// </summary>
    private static void DataAdapter(MsgDataDailyCharge vDailyVo, ref DictionaryView<int, TypeDataStructure> vDailyChargeLocalData)
    {
        TypeDataStructure vTypeDataStructure = null;
        if (vDailyChargeLocalData.ContainsKey(vDailyVo.Type))
        {
            vTypeDataStructure = vDailyChargeLocalData[vDailyVo.Type];
        }
        else
        {
            vTypeDataStructure = new TypeDataStructure();
            vDailyChargeLocalData.Add(vDailyVo.Type, vTypeDataStructure);
        }

        ConditonDataStructure vConditonDataStructure = null;
        if (vTypeDataStructure.DataValue.ContainsKey(vDailyVo.condition1))
        {
            vConditonDataStructure = vTypeDataStructure.DataValue[vDailyVo.condition1];
        }
        else
        {
            vConditonDataStructure = new ConditonDataStructure();
            vTypeDataStructure.DataValue.Add(vDailyVo.condition1, vConditonDataStructure);
        }

        if (vConditonDataStructure.DataValue.ContainsKey(vDailyVo.ID))
        {
            vConditonDataStructure.DataValue[vDailyVo.ID] = vDailyVo;
        }
        else
        {
            vConditonDataStructure.DataValue.Add(vDailyVo.ID, vDailyVo);
        }
    }

    /// <summary>
    /// 返回"连续消费"活动
    /// </summary>
    public static MActivityTabItem GetDailyChargeActivityTapVo()
    {
        // Looks the activity up by its UI id in the activity table; the result may be null, which
        // callers check.
        return ActivityTabData.GetDataByUIID(724);
    }

    /// <summary>
    /// 获取活动数据
    /// </summary>
    private void ResponseActivityData_UpMsg()
    {
        // This needs ActivityVo. When the activity table has no entry, no request is sent.
        if (ActivityVo == null)
            return;
        // Requests the player's data for this activity; the reply arrives at
        // ResponseActivityData_DownMsg.
        GameInstance.Game.CMD_SPR_ACTIVITY_GET_INFO(ActivityVo.ActID);
    }

    public void ResponseActivityData_DownMsg(MsgMActivityRsp vActivityData)
    {
        if (vActivityData == null || vActivityData.m_roleActivity == null)
            return;

        // The role data must be stored before the lists are rebuilt, since both list builders read
        // ActivityData.m_achievements.
        ActivityData = vActivityData.m_roleActivity;
        InitLocalData(vActivityData.m_dailyCharges);        // 获取活动表中所有DailyCharge的数据
        RefreshDailyActivities();                           // 读表部分，与服务端分开，和ActivityData.m_achievements 比较
        // The countdown starts ticking only from the first processed reply.
        WhetherShowCountDown = true;
    }
    #endregion

    #region WinICON

    /// <summary>
    /// 刷新每一日的"连续消费"
    /// </summary>
    private void RefreshDailyActivities()
    {
        if (null != DailyChargeVoDic && DailyChargeVoDic.Count > 0)
        {
            TypeDataStructure vTypeDataStructure = DailyChargeVoDic[22];

            // Only the group whose condition1 equals the current day number is listed; other days
            // show nothing new.
            if (vTypeDataStructure.DataValue.ContainsKey(DayIndex))
            {
                ConditonDataStructure vConditonDataStructure = vTypeDataStructure.DataValue[DayIndex];
                DictionaryView<int, MsgDataDailyCharge> vDailyVoDic = vConditonDataStructure.DataValue;
                if (null != vDailyVoDic && vDailyVoDic.Count > 0)
                {
                    DictionaryView<int, MsgDataDailyCharge>.Enumerator dicEnumerator = vDailyVoDic.GetEnumerator();
                    int nCount = 0;

                    if (m_EverydayCondition_Grid.transform.childCount > 0)
                    {
                        NGUITools.DestroyGameObjectChild(m_EverydayCondition_Grid);
                    }

                    while (dicEnumerator.MoveNext())
                    {
                        var vDic = dicEnumerator.Current;
                        GameObject vCloneObj = NGUITools.AddChild(m_EverydayCondition_Grid, m_ConditionItem_Toggle);
                        if (vCloneObj)
                        {
                            // Each toggle clone is named after the entry's ID.
                            vCloneObj.name = vDic.Key.ToString();
                        }

                        // Only the toggle whose position equals ConditionIndex is switched on,
                        // keeping the previous selection across rebuilds.
                        RefreshPerDailyActivity(vCloneObj, vDic.Value, ConditionIndex == nCount, nCount);

                        nCount++;
                    }
                    dicEnumerator.Dispose();
                    m_EverydayCondition_Grid.GetComponent<UIGrid>().repositionNow = true;
                }
            }
        }

        #region 刷新阶段性活动
        // The staged list is only built when the grouped data hold more than one Type.
        if (null != DailyChargeVoDic && DailyChargeVoDic.Count > 1)
        {
            TypeDataStructure vTypeDataStructure = DailyChargeVoDic[23];       // 阶段性
            DictionaryView<int, ConditonDataStructure> vConditonDataStructure = vTypeDataStructure.DataValue;
            if (null != vConditonDataStructure && vConditonDataStructure.Count > 0)
            {
                if (m_StageActivities_Grid.transform.childCount > 0)
                {
                    NGUITools.DestroyGameObjectChild(m_StageActivities_Grid);
                }

                DictionaryView<int, ConditonDataStructure>.Enumerator vCondtionEnumerator = vConditonDataStructure.GetEnumerator();
                while (vCondtionEnumerator.MoveNext())
                {
                    KeyValuePair<int, ConditonDataStructure> vCondition = vCondtionEnumerator.Current;
                    // Every entry of every condition1 group becomes its own stage row.
                    if (vCondition.Value.DataValue.Count > 0)
                    {
                        DictionaryView<int, MsgDataDailyCharge> vDailyVoDic = vCondtionEnumerator.Current.Value.DataValue;

                        DictionaryView<int, MsgDataDailyCharge>.Enumerator dicEnumerator = vDailyVoDic.GetEnumerator();
                        while (dicEnumerator.MoveNext())
                        {
                            GameObject vCloneObj = NGUITools.AddChild(m_StageActivities_Grid, m_StageActivityItemObj);
                            RefreshStageActivity(vCloneObj, dicEnumerator.Current.Value);
                        }
                        dicEnumerator.Dispose();
                    }
                }

                vCondtionEnumerator.Dispose();
                m_StageActivities_Grid.GetComponent<UIGrid>().repositionNow = true;
            }
        }


        #endregion

    }

    /// <summary>
    /// 显示每日活动，赋值
    /// </summary>
    private void RefreshPerDailyActivity(GameObject vObj, MsgDataDailyCharge vDailyCharge, bool bSelectToggle, int nIndex)
    {
        if (!vObj)
            return;

        GameObject vRedPoint = GetGameObject("RedPoint", vObj);
        UILabel vLblTitlePage = GetLabel("Condition_Lbl", vObj);

        if (vLblTitlePage != null)
        {
            vLblTitlePage.text = vDailyCharge.Name;
        }

        UIToggle vToggle = vObj.GetComponent<UIToggle>();
        NGUITools.SetActive(vRedPoint, false);
        // The red point is hidden first and only shown when the player's record for this ID has
        // award state 1.
        if (ActivityData.m_achievements.ContainsKey(vDailyCharge.ID) && ActivityData.m_achievements[vDailyCharge.ID].m_awardState == 1)
        {
            NGUITools.SetActive(vRedPoint, true);
        }

        if (vToggle)
        {
            vToggle.value = bSelectToggle;
            // The handler only reacts when the toggle is switched on, so switching another toggle
            // off does not overwrite the selection.
            EventDelegate.Add(vToggle.onChange, () =>
            {
                if (!vToggle.value)
                {
                    return;
                }
                // These values are what the shared claim button later sends, so they must follow
                // the toggle that is currently on.
                SelectMainId = vDailyCharge.ActID;
                SelectDailyChargeId = vDailyCharge.ID;
                ConditionIndex = nIndex;

                bool vSelect = false;
                if (ActivityData.m_achievements.ContainsKey(vDailyCharge.ID))
                {
                    // Rewards are ticked as received only for award state 2.
                    vSelect = ActivityData.m_achievements[vDailyCharge.ID].m_awardState == 2;
                }

                RefreshDailyAwards(vSelect, vDailyCharge);

                // With a record the button state follows its award state: 1 enables claiming, 2
                // shows the already-claimed text and disables the button, any other value shows
                // the charge button instead.
                if (ActivityData.m_achievements.ContainsKey(vDailyCharge.ID))
                {
                    NGUITools.SetActive(m_Charging_Btn, false);
                    NGUITools.SetActive(m_GetSelectContitionAward_Btn.gameObject, true);

                    if (ActivityData.m_achievements[vDailyCharge.ID].m_awardState == 1)
                    {
                        m_GetSelectConditionAward_Lbl.text = TMUITool.GetStringByLocalization("STR_TASK_DAILYTASK_GETAWARD");
                        NGUITools.SetActive(m_HuoDongTipIcon, true);
                        m_GetSelectContitionAward_Btn.isEnabled = true;
                    }
                    else
                    {
                        if (ActivityData.m_achievements[vDailyCharge.ID].m_awardState == 2)
                        {
                            m_GetSelectConditionAward_Lbl.text = TMUITool.GetStringByLocalization("STR_TASK_DAILYTASK_ALREAD_GET");
                            NGUITools.SetActive(m_HuoDongTipIcon, false);
                            m_GetSelectContitionAward_Btn.isEnabled = false;
                        }
                        else
                        {
                            NGUITools.SetActive(m_Charging_Btn, true);
                            NGUITools.SetActive(m_GetSelectContitionAward_Btn.gameObject, false);
                        }
                    }

                    if (Descriptions.Length > 2)
                    {
                        // Progress is red while the player's value is below condition2 and green
                        // once it reaches it; a value of 30 against 100 gives red "30/100".
                        m_ChargeProgress_Lbl.text = string.Format(Descriptions[2],
                            ActivityData.m_achievements[vDailyCharge.ID].m_value < vDailyCharge.condition2 ? "[F94F4FFF]" : "[7AE47AFF]",
                           ActivityData.m_achievements[vDailyCharge.ID].m_value + "/" + vDailyCharge.condition2);
                    }
                }
                else
                {
                    // Without a record the player has made no progress, so the charge button is
                    // shown and the progress reads "0/" and the target in red.
                    NGUITools.SetActive(m_Charging_Btn, true);
                    NGUITools.SetActive(m_GetSelectContitionAward_Btn.gameObject, false);
                    if (Descriptions.Length > 2)
                    {
                        m_ChargeProgress_Lbl.text = string.Format(Descriptions[2], "[F94F4FFF]", "0/" + vDailyCharge.condition2);
                    }
                }
            });
        }
    }

    /// <summary>
    /// 刷新领奖奖励
    /// </summary>
    private void RefreshDailyAwards(bool select, MsgDataDailyCharge nAward)
    {
        if (m_ConditionAwards_Grid.transform.childCount > 0)
        {
            NGUITools.DestroyGameObjectChild(m_ConditionAwards_Grid);
        }

        // Rewards are looked up by the role's occupation, so each class sees its own reward list.
        var vGoodsList = nAward.m_awards[Global.Data.roleData.Occupation];
        List<Server.Data.GoodsData>.Enumerator vGoodsDataEnumerator = vGoodsList.GetEnumerator();
        while (vGoodsDataEnumerator.MoveNext())
        {
            var vGoodsData = vGoodsDataEnumerator.Current;
            var goodsIcon = GetGoodsIcon();
            goodsIcon.SetPartent(m_ConditionAwards_Grid.transform);
            goodsIcon.goodsData = vGoodsData;
            goodsIcon.OnMouseButtonUp = delegate(GameObject P)
            {
                TMTools.ShowTip(goodsIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, goodsIcon.goodsData);
            };

            bool bSelect = select;
            goodsIcon.SetSelectSprite(bSelect, GoodsIcon.GoodsIconSelectType.DuiGou);
        }

        vGoodsDataEnumerator.Dispose();
        m_ConditionAwards_Grid.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// 刷新阶段性活动
    /// </summary>
    private void RefreshStageActivity(GameObject vProItemObj, MsgDataDailyCharge vDailyVo)
    {
        // The shared fields are pointed at this row's child controls; they are only used while
        // this row is built and by its own button handler.
        m_GetAward_Btn = GetTMButton(n_GetAward_Btn, vProItemObj);
        m_SplitLine_Spr = GetSprite(n_SplitLine_Spr, vProItemObj);
        m_StageDes_Lbl = GetLabel(n_StageDes_Lbl, vProItemObj);
        m_GetAward_Lbl = GetLabel(n_GetAward_Lbl, vProItemObj);
        m_HuoDongTipIcon_Stage = GetGameObject(n_HuoDongTipIcon_Stage, vProItemObj);
        m_GoodIconPos = GetGameObject(n_GoodIconPos, vProItemObj);

        int nCount = 0;
        if (ActivityData.m_achievements.ContainsKey(vDailyVo.ID))
        {
            nCount = ActivityData.m_achievements[vDailyVo.ID].m_value;
        }

        // Progress is red below condition1 and green at or above it, and "[-]" closes the colour
        // tag, for example "(40/100)" in red.
        m_StageDes_Lbl.text = string.Format("{0} {1}（{2}/{3}）{4}",
            vDailyVo.Description,         // 消费金额X元宝
            nCount < vDailyVo.condition1 ? "[F94F4FFF]" : "[7AE47AFF]",
            nCount,
            vDailyVo.condition1,
            "[-]"
            );

        var vGoodsList = vDailyVo.m_awards[Global.Data.roleData.Occupation];
        List<GoodsData>.Enumerator vGoodsDataEnumerator = vGoodsList.GetEnumerator();
        while (vGoodsDataEnumerator.MoveNext())
        {
            var vGoodsData = vGoodsDataEnumerator.Current;
            var goodsIcon = GetGoodsIcon();
            goodsIcon.SetPartent(m_GoodIconPos.transform);
            goodsIcon.goodsData = vGoodsData;
            goodsIcon.OnMouseButtonUp = delegate(GameObject P)
            {
                TMTools.ShowTip(goodsIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, goodsIcon.goodsData);
            };

            if (ActivityData.m_achievements.ContainsKey(vDailyVo.ID))
            {
                bool bSelect = ActivityData.m_achievements[vDailyVo.ID].m_awardState == 2;
                goodsIcon.SetSelectSprite(bSelect, GoodsIcon.GoodsIconSelectType.DuiGou);
            }
            // The loop ends after its first pass, so a row shows an icon only for the first reward
            // in the list.
            break;
        }

        if (ActivityData.m_achievements.ContainsKey(vDailyVo.ID))
        {
            if (ActivityData.m_achievements[vDailyVo.ID].m_awardState == 1)
            {
                m_GetAward_Lbl.text = TMUITool.GetStringByLocalization("STR_TASK_DAILYTASK_GETAWARD");
                NGUITools.SetActive(m_HuoDongTipIcon_Stage, true);
                m_GetAward_Btn.isEnabled = true;
            }
            else
            {
                // Award state 0 keeps the claim text but with a disabled button; any other state
                // other than 1 shows the already-claimed text.
                m_GetAward_Lbl.text = ActivityData.m_achievements[vDailyVo.ID].m_awardState == 0 ? TMUITool.GetStringByLocalization("STR_TASK_DAILYTASK_GETAWARD") : TMUITool.GetStringByLocalization("STR_TASK_DAILYTASK_ALREAD_GET");
                NGUITools.SetActive(m_HuoDongTipIcon_Stage, false);
                m_GetAward_Btn.isEnabled = false;
            }
        }
        else
        {
            NGUITools.SetActive(m_HuoDongTipIcon_Stage, false);
            m_GetAward_Btn.isEnabled = false;
        }

        // The handler captures this row's ActID and ID, so each row claims its own reward.
        m_GetAward_Btn.MouseLeftButtonUp = delegate(GameObject vObj)
        {
            GameInstance.Game.CMD_SPR_ACTIVITY_AWARD(vDailyVo.ActID, vDailyVo.ID);
        };

        vGoodsDataEnumerator.Dispose();
    }
    #endregion

    /// <summary>
    /// Claims the reward of the daily condition whose toggle was last switched on.
    /// </summary>
    private void OnGetSelectContitionAward_BtnClick(GameObject go)
    {
        GameInstance.Game.CMD_SPR_ACTIVITY_AWARD(SelectMainId, SelectDailyChargeId);
    }

    private void OnCharging_BtnClick(GameObject go)
    {
    }

    private void OnClose_BtnClick(GameObject go)
    {
        Close();
    }
}

#region TypeDataStructure
/// <summary>
/// Outer level of the grouped data: condition1 values mapped to their entries, for one Type.
/// </summary>
public class TypeDataStructure
{
    public DictionaryView<int, ConditonDataStructure> DataValue = new DictionaryView<int, ConditonDataStructure>();
}
#endregion

#region ConditonDataStructure
/// <summary>
/// Inner level: entries of one Type and condition1, keyed by entry ID.
/// </summary>
public class ConditonDataStructure
{
    public DictionaryView<int, MsgDataDailyCharge> DataValue = new DictionaryView<int, MsgDataDailyCharge>();
}

#endregion
