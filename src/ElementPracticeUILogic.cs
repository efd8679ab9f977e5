/*
 * Drives the Element Practice activity window. Open caches the activity row, its parsed daily
 * start times and a trial config row before the base open runs. OnUILoadFinish then binds the
 * widgets and starts a countdown that Update refreshes about once per second. The two entry
 * buttons send the player into the activity map, either alone or through the team flow. The
 * condition panel is filled from the cached activity row.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;
using AldaRix.GameEngine.Network;
using AldaRix.Common;
public class ElementPracticeUILogic : ActivityShowUIBaseLogic
{
    #region 运行时变量

    //倒计时Sprite
    protected UISprite m_ActivityLeftTimeSp;

    //倒计时Label
    protected UILabel m_ActivityLeftTimeLb;

    #endregion

    private TMButton m_TeamEnter;

    private TMButton m_SingleEnter;

    protected int PrepareTime = 0;

    //是否到点可以进入活动
    private bool CanEnter = false;
    /// <summary>
    /// Seconds gathered since the last countdown refresh; it only grows while m_CountTime is set.
    /// </summary>
    private float m_TimeDelta = 0;

    //跨天标记
    private bool CrossDay = false;
    //倒计时标志
    private bool m_CountTime = false;

    public ElementPracticeUILogic()
    {
    }
    //得到资源路径
    public override string GetPrefabPath()
    {
        return UIConst.ElementPracticeUIPath;
    }
    //界面所在的UI层级
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    //界面的类型
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_ElementPractice;
    }

    private ActivityAllVO m_ElementPracticeActiveVo;

    //每天活动开始时间
    private List<KeyValuePair<int, int>> m_BeginTimeList;
    //元素锻炼配置表
    private ElementTrialsVO m_ElementPractiveVo;

    public override void Open()
    {
        // The activity row is looked up once and reused on later opens; if the list is empty it
        // stays null and the next Open tries again.
        if (m_ElementPracticeActiveVo == null)
        {
            ListView<ActivityAllVO> acrivityVo = GetVoData(ActivityTeamType.ElementPractice);
            if (acrivityVo != null && acrivityVo.Count > 0)
            {
                m_ElementPracticeActiveVo = acrivityVo[0];
            }
        }

        // Start times are parsed only once, and only after an activity row exists, because they
        // come from that row's OpenTime text.
        if (m_BeginTimeList == null && m_ElementPracticeActiveVo != null)
        {
            m_BeginTimeList = UIHelper.ParserTimeListString(m_ElementPracticeActiveVo.OpenTime);
        }

        // Unlike the cached activity row, the trial config is fetched again on every Open, and the
        // entry stored under key 1 is kept.
        DictionaryView<int, ElementTrialsVO> elementPreCLV = ConfigVO<ElementTrialsVO>.Instance.GetData();
        if (elementPreCLV != null && elementPreCLV.Count > 0)
        {
            m_ElementPractiveVo = elementPreCLV[1];
        }

        // Runs after the lookups, so the cached rows are already set when the base open proceeds.
        base.Open();
    }

    public override void Close()
    {
        base.Close();
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;
            // The check is strictly greater than one second, and one second is subtracted rather
            // than the total being reset, so the leftover fraction carries over. For example,
            // frames that add up to 1.03 s give one refresh and leave 0.03 s.
            if (m_TimeDelta > 1f)
            {
                IntervalOneSecondUpdateTime();
                m_TimeDelta--;
            }
        }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // InitUIComponents runs after InitializeComponent and finds its widgets under
        // m_ActivityPanel.
        InitializeComponent(bSuccess);
        InitUIComponents();
    }


    void InitUIComponents()
    {
        m_ActivityLeftTimeSp = GetSprite("ActivityLeftTimeSp",m_ActivityPanel);
        m_ActivityLeftTimeLb = GetLabel("ActivityLeftTimeLb", m_ActivityPanel);
        m_TeamEnter = GetTMButton("TeamEnter",m_ActivityPanel);
        m_SingleEnter = GetTMButton("SingleEnter",m_ActivityPanel);

        m_SingleEnter.MouseLeftButtonUp = OnSingleEnterClick;
        m_TeamEnter.MouseLeftButtonUp = OnTeamEnterClick;
        
        // Base info is set only when an activity row was found in Open.
        if (m_ElementPracticeActiveVo != null)
        {
            SetBaseInfo(m_ElementPracticeActiveVo, true);
        }


        // Enables the countdown and clears the accumulator, then refreshes once right away so the
        // label does not wait a second for its first text.
        m_CountTime = true;
        m_TimeDelta = 0;

        IntervalOneSecondUpdateTime();

        SetActivityCondition();


    }

    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);
        Close();
    }
    
    void IntervalOneSecondUpdateTime()
    {
        if (m_ActivityLeftTimeLb)
        {
            // Besides the label text, this call writes CanEnter and CrossDay through out arguments
            // on every refresh.
            m_ActivityLeftTimeLb.text = ActivityTipManager.GetActivityTimeStr(m_BeginTimeList, m_ElementPracticeActiveVo.ReadyTime, out CanEnter, out CrossDay);
        }
    }

    /// <summary>
    /// 设置活动条件
    /// </summary>
    public void SetActivityCondition()
    {
        if (m_ElementPracticeActiveVo == null)
            return;
        Dictionary<int, string> dic = new Dictionary<int, string>();
        // Shows the level range as min and max, each passed through Global.SetLevel before being
        // formatted.
        dic.Add((int)ActivityInfoType.minLevel, string.Format(Localization.Get("STR_JINRUDENGJI290"), Global.SetLevel((int)m_ElementPracticeActiveVo.MinLevel, true,true), Global.SetLevel((int)m_ElementPracticeActiveVo.MaxLevel, true,true)));
        
        dic.Add((int)ActivityInfoType.huodongtime, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_ElementPracticeActiveVo.HuoDongTime));
        dic.Add((int)ActivityInfoType.huodongnum, string.Format(Localization.Get("STR_HUODONGRENSHU5211"), m_ElementPracticeActiveVo.HuoDongNum));
        
        FuBenData fd = Global.GetFuBenData(m_ElementPracticeActiveVo.HuoDongMap);

        // The entry count shows the dungeon's EnterNum, or 0 when there is no dungeon data for the
        // activity map, next to the activity's ActivityTime.
        dic.Add((int)ActivityInfoType.entertime, string.Format(Localization.Get("STR_JINRUCISHU5213"), fd!=null?fd.EnterNum:0, m_ElementPracticeActiveVo.ActivityTime));
        SetInfoData(dic);
    }

    private void OnSingleEnterClick(GameObject go)
    {
        // Solo entry goes straight to the activity map with no team or confirmation step.
        GameInstance.Game.SpriteEnterFuBen(m_ElementPracticeActiveVo.HuoDongMap, true);
    }

    private void OnTeamEnterClick(GameObject go)
    {
        // With a team, a leader confirms through the consume dialog and a member enters at once.
        // Without a team, the player is first asked through a message box.
        if (TeamUIManager.HasTeam)
        {
            // 我是队长
            if (TeamUIManager.IsMeLeader)
            {
                TeamUIManager.ShowConsumeGoodDialog(ActivityTeamType.ElementPractice, (activityAllVo, actionEvent) =>
                {
                    // Action events 1 and 3 enter as a team and close this window; events 2 and 4
                    // leave the window open and do nothing.
                    switch (actionEvent)
                    {
                        case 1:
                            TeamUIManager.TeamEnterHandler(61);
                            Close();
                            break;
                        case 2:
                            break;
                        case 3:
                            TeamUIManager.TeamEnterHandler(61);
                            Close();
                            break;
                        case 4:
                            break;
                    }
                });
            }
            else
            {
                TeamUIManager.TeamEnterHandler(61);
                Close();
            }
        }
        else
        {
            // Once the message box callback fires, the same leader and member branching as in the
            // team case runs.
            TMUITool.MessageBox(Localization.Get("STR_SHIFOUKAIQIZUDUI5222"),(g)=>{
            if (TeamUIManager.IsMeLeader)
            {
                TeamUIManager.ShowConsumeGoodDialog(ActivityTeamType.ElementPractice, (activityAllVo, actionEvent) =>
                {
                    switch (actionEvent)
                    {
                        case 1:
                            TeamUIManager.TeamEnterHandler(61);
                            Close();
                            break;
                        case 2:
                            break;
                        case 3:
                            TeamUIManager.TeamEnterHandler(61);
                            Close();
                            break;
                        case 4:
                            break;
                    }
                });
            }
            else
            {
                TeamUIManager.TeamEnterHandler(61);
                Close();
            }
            },null,string.Empty,string.Empty,  true, -1, null, null, true);
        }
    }
}
