/*
 * Drives a window that shows a timed event's remaining time, participant count, an experience rate
 * and a progress text, and offers a drink button and an answer button. Open loads the layout,
 * OnUILoadFinish binds widgets and click handlers, and SetData supplies the first
 * BangHuiKaoHuoData; after that, Update refreshes the timer and progress text every frame.
 * Progress comes from Global.Data.DaTiData when it exists, otherwise from the activity's
 * configured time list. Answers are sent by a coroutine started with DelayToAnswer that reads
 * whatever AnswerResult holds when its delay ends. Static helpers map a drink count to config
 * values, map error codes to text and send server requests.
 */
using System;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;
using Object = UnityEngine.Object;

public class FightTeamFireAndAnswer : SelroRel
{
    /// <summary>
    /// Defaults of -1 and empty strings mean no question is loaded; an empty m_AnswerResult is
    /// never scored as correct.
    /// </summary>
    public class AnswerData
    {
        public int m_QuestionID = -1;
        public string m_AnswerResult = string.Empty;
        public string m_AnswerSelect = string.Empty;
    }

    protected const string n_DrinkButton = "DrinkButton";
    protected const string n_AnswerButton = "AnswerButton";
    protected const string n_timeLb = "timeLb";
    protected const string n_memberLb = "memberLb";
    protected const string n_expRateLb = "expRateLb";
    protected const string n_procLb = "procLb";

    protected TMButton m_DrinkButton;
    protected TMButton m_AnswerButton;
    protected UILabel m_timeLb;
    protected UILabel m_memberLb;
    protected UILabel m_expRateLb;
    protected UILabel m_procLb;

    protected GameObject m_DaTi_effect;

    /// <summary>
    /// Stays null until SetData runs, and Update and the drink button do nothing before then.
    /// </summary>
    private BangHuiKaoHuoData m_data;
    private List<KeyValuePair<int, int>> beginTimeList;
    AnswerData m_AnswerData;
    private ListView<ActivityAllVO> m_VoDatas;
    private int PrepareTime;


    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FireAndAnswer;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    public override void Open()
    {
        // Closing an already open window first makes a second Open reload the layout.
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_FightFireAndAnswer_PATH);

        OpenForm();
    }

    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            // Stopping every coroutine also cancels a pending delayed answer, so none is sent
            // after the window closes.
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        if (bSuccess == false)
        {
            Close();
            return;
        }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_DrinkButton = GetTMButton(n_DrinkButton);
        m_AnswerButton = GetTMButton(n_AnswerButton);
        m_timeLb = GetLabel(n_timeLb);
        m_memberLb = GetLabel(n_memberLb);
        m_expRateLb = GetLabel(n_expRateLb);
        m_procLb = GetLabel(n_procLb);

        m_DaTi_effect = GetGameObject("DaTi_effect");
        m_DrinkButton.MouseLeftButtonUp = OnDrinkButtonClick;
        m_AnswerButton.MouseLeftButtonUp = OnAnswerButtonClick;
    }

    private void OnDrinkButtonClick(GameObject go)
    {

        if (m_data == null)
        {
            return;
        }
        // The role's drink count so far selects the cost, donation and rate shown in the prompt.
        int times = Global.Data.roleData.RoleCommonUseIntPamams[(int)CommonUseType.RoleIntParam_KHWineTimes];

        int cost = GetDrinkCost(times);
        int donate = GetDrinkDonate(times);
        int expRate = GetDrinkExpRate(times);

        int count = (MAX_DRINK_PERMEMBER - times);
        // Red is used once no drinks remain; with times 2 and a limit of 5, count is 3 and the
        // text is white.
        string colorStr = count <= 0 ? UIConst.NewUI_Str_Red : UIConst.NewUI_Str_White;
        string msg = string.Format(Localization.Get("STR_QUEDINGXIAOHAOZUANSHI383"), cost, donate, expRate);
        // The handler is created once and cached in a static field; it calls only the static
        // RequestToDrink, so it holds no reference to this window.
        if (s_DrinkConfirmHandler == null)
            s_DrinkConfirmHandler = (GameObject e) =>
            {
                RequestToDrink();
            }
        ;
        TMUITool.MessageBox(msg, s_DrinkConfirmHandler, null,
            string.Format(Localization.Get("STR_QINGHEJIU5809"), colorStr, times, MAX_DRINK_PERMEMBER),
            Localization.Get("STR_Common_Cancel"), true);
    }
    void OnAnswerButtonClick(GameObject go)
    {
        FightTeamAnswer.RequestJoinDaTi();
    }
    private void UpdateReminTime()
    {
        // The gap between the end ticks and the corrected local time is divided by 1000 to give
        // the seconds passed to FormatSecs1.
        long ticks = (m_data.KaoHuoEndTicks - Global.GetCorrectLocalTime())/1000;
        m_timeLb.text = string.Format(Localization.Get("STR_SHENGYUSHIJIAN5810"), UIHelper.FormatSecs1(ticks, "-"));
    }

    /// <summary>
    /// Must run after OnUILoadFinish, because it writes to the bound labels and the drink button.
    /// </summary>
    public void SetData(BangHuiKaoHuoData data)
    {
        m_data = data;

        m_memberLb.text = string.Format(Localization.Get("STR_CANYURENSHU5811"), data.KaoHuoRoleCnt);
        m_expRateLb.text = string.Format(Localization.Get("STR_JINGYANBEILV5812"), data.KaoHuoExpRate);

        m_VoDatas = ActivityShowUIBaseLogic.GetVoData(ActivityTeamType.ZhanMengDaTi);
        // Only the first activity record is read, for both the open-time list and the ready time.
        beginTimeList = UIHelper.ParserTimeListString(m_VoDatas[0].OpenTime);
        PrepareTime = m_VoDatas[0].ReadyTime;
        UpdateAnswerTime();
        int times = Global.Data.roleData.RoleCommonUseIntPamams[(int)CommonUseType.RoleIntParam_KHWineTimes];
        int count = (MAX_DRINK_PERMEMBER - times);
        // The button is disabled once the role has drunk MAX_DRINK_PERMEMBER times or more.
        m_DrinkButton.isEnabled = count <= 0 ? false : true;
        UpdateReminTime();
    }
    Coroutine cor;

    public AnswerData AnswerResult
    {
        get { return m_AnswerData; }
        set { m_AnswerData = value; }
    }

    public void DelayToAnswer(float delay = 0, int index = 0)
    {

        if (aTmUIPanel)
        {
            // Only the latest coroutine is kept in cor, so StopToAnswer cancels only the most
            // recent call.
            cor = aTmUIPanel.StartCoroutine(DelayAnswerIenm(delay, index));

        }

    }

    public void StopToAnswer()
    {

        if (aTmUIPanel && cor != null)
        {
            aTmUIPanel.StopCoroutine(cor);
        }

    }
    IEnumerator DelayAnswerIenm(float delay = 0, int selectIndex = 0)
    {
        // m_AnswerData is read after the wait, so a value set through AnswerResult during the
        // delay is the one submitted.
        yield return new WaitForSeconds(delay);
        if (m_AnswerData != null)
        {
            int result = 0;
            // string.Equals compares ordinally and is case-sensitive, so result is 1 only on an
            // exact match.
            if (!string.IsNullOrEmpty(m_AnswerData.m_AnswerResult) && string.Equals(m_AnswerData.m_AnswerResult, m_AnswerData.m_AnswerSelect))
            {
                result = 1;
            }

            FightTeamAnswer.RequestAnswerDaTi(m_AnswerData.m_QuestionID, result, selectIndex);
        }

    }

    void UpdateAnswerTime()
    {
        // With no DaTiData, progress is worked out from today's seconds since midnight; for
        // example, 20:30:15 gives 73815.
        if (Global.Data.DaTiData == null)
        {
            int begintime = 0;
            int endtime = 0;
            int CurActiveIndex = 0;
            bool IsComplete = false;
            DateTime nowTime = Global.GetCorrectDateTime();
            begintime = nowTime.Hour * 3600 + nowTime.Minute * 60 + nowTime.Second;
            ActivityTipManager.GetActivityTimes(beginTimeList, begintime, out endtime, out CurActiveIndex, out IsComplete);
            // Inside this window, the text depends on GetActivityStage: it shows the finished text
            // once the stage has started, and a countdown of EndStageSecs before that.
            if (begintime < endtime && begintime < CurActiveIndex)
            {
                Enum_Activity_Stage eas = Enum_Activity_Stage.None;
                int EndStageSecs = 0;
                bool HasEnd = false;
                bool isStart = ActivityTipManager.GetActivityStage(beginTimeList, PrepareTime, out eas, out EndStageSecs, out HasEnd);
                if (isStart)
                {
                    m_procLb.text = Localization.Get("STR_DATIJINDUYIWAN5813");
                }
                else
                {
                    m_procLb.text = string.Format(Localization.Get("STR_DATIJINDUHOUKAI5814"), UIHelper.FormatSecs(EndStageSecs, "-"));
                }
            }
            else if (begintime > endtime && begintime < CurActiveIndex)
            {
                // Keep the current progress text unchanged.
            }
            else
            {
                m_procLb.text = Localization.Get("STR_DATIJINDUYIWAN5813");
            }
            m_DaTi_effect.SetActive(false);
        }
        else
        {
            // Server-sent question data takes priority over the schedule, and the effect object is
            // shown only in this branch.
            SetQuestion(Global.Data.DaTiData.CurQuestion, Global.Data.DaTiData.TotalQuestion);
            m_DaTi_effect.SetActive(true);

        }


    }

    public void SetQuestion(int cur, int total)
    {
        m_procLb.text = string.Format(Localization.Get("STR_DATIJINDU5815"), cur, total);
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (m_data == null)
        {
            return;
        }
        UpdateReminTime();
        // Both refreshes run every frame once SetData has supplied data.
        UpdateAnswerTime();
    }

    public static readonly int MAX_DRINK_PERMEMBER = 5;

    public static int GetDrinkCost(int drinkTimes)
    {
        // The configured array is indexed by drink count and clamped at both ends; with three
        // entries, a count of 5 returns the last entry and a count of -1 returns the first.
        int[] costs = ConfigSystemParam.GetSystemParamIntArrayByName("ZMKHzuanshi", ',');
        if (drinkTimes >= costs.Length)
        {
            return costs[costs.Length - 1];
        }
        else if (drinkTimes <= 0)
        {
            return costs[0];
        }

        return costs[drinkTimes];
    }

    public static int GetDrinkDonate(int drinkTimes)
    {
        // Uses the same clamping as GetDrinkCost, applied to a separate config array.
        int[] donates = ConfigSystemParam.GetSystemParamIntArrayByName("ZMKHgongxian", ',');
        if (drinkTimes >= donates.Length)
        {
            return donates[donates.Length - 1];
        }
        else if (drinkTimes <= 0)
        {
            return donates[0];
        }

        return donates[drinkTimes];
    }

    public static int GetDrinkExpRate(int drinkTimes)
    {
        int max = ConfigSystemParam.GetSystemParamIntNumByName("ZMKHmax");
        int addition = ConfigSystemParam.GetSystemParamIntNumByName("ZMKHbuff");
        // The value returned is the per-drink addition, not curRate; for example, with an addition
        // of 10 and a max of 140, 5 drinks give a curRate of 150, which is over the max, so 0 is
        // returned.
        int curRate = 100 + drinkTimes * addition;
        if (curRate > max)
        {
            addition = 0; 
        }
        return addition;

    }

    public static string KaoHuoErrorCodeToString(KaoHuoErrorCodes errCode)
    {
        switch (errCode)
        {
            case KaoHuoErrorCodes.NotInBangHui:
                return Localization.Get("STR_NINHUANMEIYOUJIARU5736");
            case KaoHuoErrorCodes.NotKaoHuoTime:
                return Localization.Get("STR_HUANMEIDAOKAOHUOSHI5816");
            case KaoHuoErrorCodes.LevelNotEnough:
                return Localization.Get("STR_KAOHUOGONGNENGSHANGWEI5817");
            case KaoHuoErrorCodes.NotOnKaoHuoMap:
                return Localization.Get("STR_DANGQIANDITUWUFA5739");
            case KaoHuoErrorCodes.RingNotEnough:
                return Localization.Get("STR_WEINENGZHENGQUEZHAODAO5740");
            case KaoHuoErrorCodes.AlreadyJoined:
                return Localization.Get("STR_NIYIJINGQINGDAJIA5818");
            case KaoHuoErrorCodes.WineNotEnough:
                return Localization.Get("STR_JIUYIJINGHEGUANGLIAO5819");
            case KaoHuoErrorCodes.DiamondNotEnough:
                return Localization.Get("STR_ZUANSHIBUZUQINGCHONG5820");
            case KaoHuoErrorCodes.Login:
                return Localization.Get("STR_DENGLUSHIXIAOZUANSHI4092");
            // Codes without a case give an empty string.
            default :
                return string.Empty;
        }
    }

    //喝酒
    public static void RequestToDrink()
    {
        // Both requests send the same key built from the role ID and differ only in the command.
        string key = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_KAOHUI_DRINK_WINE, key);
    }

    public static void RequestToKaoHuo()
    {
        string key = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_KAOHUI_REQUEST, key);
    }

    /// <summary>
    /// Set lazily by OnDrinkButtonClick and shared by every instance.
    /// </summary>
    static UIEventListener.VoidDelegate s_DrinkConfirmHandler = null;
}
