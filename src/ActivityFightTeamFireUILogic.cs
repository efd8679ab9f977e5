/*
 * Shows one activity's info window for the team type ZhanMengKaoHuo, with a time label refreshed
 * about once a second. InitializeComponent clears that activity's tip marker and finds the time
 * label. OnUILoadFinish then loads the activity records and fills the base info from the first
 * one. RefreshUI parses the open times into beginTimeList and builds the info lines, and
 * StartCount begins the tick. Update adds up frame time and calls UpdateOneSec, which formats the
 * label from beginTimeList. RefreshUI must run before StartCount, or the first immediate tick
 * formats from the still-empty time list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using Server;
using AldaRix.GameFramework;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;

public partial class ActivityFightTeamFireUILogic : ActivityShowUIBaseLogic
{
    /// <summary>
    /// Name used to find the time label under m_ActivityPanel in InitializeComponent.
    /// </summary>
    protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";
    protected UILabel m_ActivityLeftTimeLb;

    /// <summary>
    /// Activity records for this team type; only index 0 is used. It is null after Close, so
    /// RefreshUI returns early until OnUILoadFinish reloads it.
    /// </summary>
    private AldaRix.Common.ListView<ActivityAllVO> m_VoDatas;

    /// <summary>
    /// Seconds gathered since the last label refresh; StartCount resets it to zero.
    /// </summary>
    protected float m_TimeDelta;
    protected bool m_CountTime;

    /// <summary>
    /// Pairs parsed from the activity's OpenTime string in RefreshUI. It stays empty until then,
    /// and UpdateOneSec formats the label from it.
    /// </summary>
    private List<KeyValuePair<int, int>> beginTimeList = new List<KeyValuePair<int, int>>();
    /// <summary>
    /// Output of GetActivityTimeStr; it is overwritten on every tick, together with crossDay.
    /// </summary>
    protected bool isTimeToBegin;
    private bool crossDay;

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ActivityFire;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        base.Open();
    }

    public override void Close()
    {
        // Dropping the records makes a RefreshUI call before the next load return without touching
        // the UI.
        m_VoDatas = null;
        base.Close();
    }

    public override string GetPrefabPath()
    {
        return UIConst.UI_ACTIVITY_FIGHTTEAMFIRE_PATH;
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        //战盟烤火 打开界面时去掉红点
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.BangHuiKaoHuo, false);

        m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, m_ActivityPanel);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);

        m_VoDatas = GetVoData(ActivityTeamType.ZhanMengKaoHuo);
        SetDescWidth(600);

        ActivityAllVO data = null;
        // With no records, the base info is skipped, and RefreshUI also returns at once, so only
        // the label tick runs, using an empty time list.
        if (m_VoDatas != null && m_VoDatas.Count > 0)
        {
            data = m_VoDatas[0];                
        }
        if (data != null)
        {
            SetBaseInfo(data, true);
        }

        // Must come before StartCount so the immediate UpdateOneSec call sees the parsed
        // beginTimeList.
        RefreshUI();

        StartCount();
    }

    protected override void OnBtnEnterClick(GameObject go)
    {
        //专属地图
        if (Global.isKuaFuMap(-1, true))
        {
            // On a cross-server map the player gets a hint and no join request is sent.
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0);
            return;
        }

        FightTeamFireAndAnswer.RequestToKaoHuo();
    }

    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);
        // After the base close, this window type is also hidden through TMUITool.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ActivityFire, false, false, true);
    }

    /// <summary>
    /// With updateImmediately the label is filled now instead of after the first full second of
    /// frames.
    /// </summary>
    protected void StartCount(bool updateImmediately = true)
    {
        m_CountTime = true;
        m_TimeDelta = 0;
        if (updateImmediately)
        {
            UpdateOneSec();
        }
    }

    void UpdateOneSec()
    {
        // Unity's bool conversion skips the update while the label is unassigned or destroyed.
        if (m_ActivityLeftTimeLb)
        {
            m_ActivityLeftTimeLb.text = ActivityTipManager.GetActivityTimeStr(beginTimeList, 0, out isTimeToBegin, out crossDay);
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;
            // The check is strictly greater than 1, and only one second is subtracted, so the
            // remainder carries over. For example, 0.9 + 0.3 = 1.2 ticks once and keeps 0.2. A 2.5
            // s frame still ticks only once and leaves 1.5 for the next frame.
            if (m_TimeDelta > 1)
            {
                UpdateOneSec();
                m_TimeDelta -= 1;
            }
        }
    }

    #region UpdateUI
    public void RefreshUI()
    {
        if (m_VoDatas == null || m_VoDatas.Count <= 0)
        {
            return;
        }
        ActivityAllVO data = m_VoDatas[0];

        Dictionary<int, string> itemsContentList = new Dictionary<int, string>();
        // Keys 1–3 number the info lines passed to SetInfoData.
        itemsContentList.Add(1, string.Format(Localization.Get("STR_CANYUDENGJI5226"), Localization.Get("STR_BUXIAN2286")));
        beginTimeList = UIHelper.ParserTimeListString(data.OpenTime);
        itemsContentList.Add(2, string.Format(Localization.Get("STR_KAIQISHIJIAN5227"), data.HuoDongTime));
        // Integer division drops partial minutes: a BattleTime of 150 shows 2.
        itemsContentList.Add(3, string.Format(Localization.Get("STR_HUODONGSHICHANGFENZHONG5228"), data.BattleTime / 60));

        SetInfoData(itemsContentList);

        m_BtnEnter.Text = Localization.Get("STR_CANJIAHUODONG70");
        m_BtnEnter.isEnabled = true;
    }
    #endregion
}
