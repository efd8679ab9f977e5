/*
 * Runs the team target window: target groups and their sub-entries on one side, and teams for the
 * chosen target on the other. When loading finishes, InitData clones one group row per entry from
 * GetShowTeamGroupData, attaches sub-entries, picks an initial target and shows the match state.
 * SetSelectType changes the chosen target: it updates highlights and open rows, stores
 * curSelectType and curSelectID, and requests that target's team list. RespondTeamListData fills
 * pooled team rows only when the reply's type matches curSelectType. The buttons send refresh,
 * create, auto-match and cancel requests built from that stored selection.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamTargetListUILogic : AldaRix.UIEngine.SelroRel
{
    protected const string n_BtnClose = "BtnClose";
    protected const string n_BtnRefresh = "BtnRefresh";
    protected const string n_BtnCreate = "BtnCreate";
    protected const string n_BtnAutoMatch = "BtnAutoMatch";
    protected const string n_BtnCancelMatch = "BtnCancelMatch";
    protected const string n_FubenItem = "FubenItem";
    protected const string n_FubenSubItem = "FubenSubItem";
    protected const string n_TeamItem = "TeamItem";
    protected const string n_NoTeamObj = "NoTeamObj";
    protected const string n_TargetTable = "TargetTable";
    protected const string n_TeamGrid = "TeamGrid";

    protected TMButton m_BtnClose;
    protected TMButton m_BtnRefresh;
    protected TMButton m_BtnCreate;
    protected TMButton m_BtnAutoMatch;
    protected TMButton m_BtnCancelMatch;
    protected GameObject m_FubenItem;
    protected GameObject m_FubenSubItem;
    protected GameObject m_TeamItem;
    protected GameObject m_NoTeamObj;
    protected UITable m_TargetTable;
    protected UIGrid m_TeamGrid;

    private List<TeamTargetFubenItem> m_FubenItemList = new List<TeamTargetFubenItem>();
    private List<TeamTargetTeamItem> m_TeamItemList = new List<TeamTargetTeamItem>();

    /// <summary>
    /// Selected target type, and the sub-entry ID parsed from the VO's Data; -1 means none. The
    /// first refresh or auto-match that sends the ID resets it to -1.
    /// </summary>
    private int curSelectType = -1;
    private int curSelectID = -1;

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TeamNewTargetList;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        // Opening an already open window closes it first, so it is rebuilt from scratch.
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_TEAM_CREATE_PATH);

        OpenForm();
    }

    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_BtnClose = GetTMButton(n_BtnClose);
        m_BtnRefresh = GetTMButton(n_BtnRefresh);
        m_BtnCreate = GetTMButton(n_BtnCreate);
        m_BtnAutoMatch = GetTMButton(n_BtnAutoMatch);
        m_BtnCancelMatch = GetTMButton(n_BtnCancelMatch);
        m_FubenItem = GetGameObject(n_FubenItem);
        m_FubenSubItem = GetGameObject(n_FubenSubItem);
        m_TeamItem = GetGameObject(n_TeamItem);
        m_NoTeamObj = GetGameObject(n_NoTeamObj);
        m_TargetTable = GetTable(n_TargetTable);
        m_TeamGrid = GetGrid(n_TeamGrid);

        m_BtnClose.MouseLeftButtonUp = OnBtnCloseClick;
        m_BtnRefresh.MouseLeftButtonUp = OnBtnRefreshClick;
        m_BtnCreate.MouseLeftButtonUp = OnBtnCreateClick;
        m_BtnAutoMatch.MouseLeftButtonUp = OnBtnAutoMatchClick;
        m_BtnCancelMatch.MouseLeftButtonUp = OnBtnCancelMatchClick;
    }

    /// <summary>
    /// Rows are built only after loading finishes, because they are cloned from the templates found
    /// in InitializeComponent.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        InitData();
    }

    void OnBtnCloseClick(GameObject go)
    {
        Close();
    }

    void OnBtnRefreshClick(GameObject go)
    {
        // Only values above zero count as an ID. After one use the ID is -1, so later clicks send
        // only the type until a sub-entry is selected again.
        if (curSelectID > 0)
        {
            TeamUIManager.RequestTeamListData(curSelectType, curSelectID);
            this.curSelectID = -1;
        }
        else
        {
            TeamUIManager.RequestTeamListData(curSelectType);
        }
    }

    void OnBtnCreateClick(GameObject go)
    {
        TeamUIManager.RequestCreateTeam(-1, -1, this.curSelectType);
    }

    void OnBtnAutoMatchClick(GameObject go)
    {
        if (this.curSelectID > 0)
        {
            TeamUIManager.RequestAutoMatchTeam(curSelectType, TeamUIManager.NewTeamAutoMatchState.Matching, curSelectID);
            this.curSelectID = -1;
        }
        else
        {
            TeamUIManager.RequestAutoMatchTeam(curSelectType, TeamUIManager.NewTeamAutoMatchState.Matching);
        }
    }

    void OnBtnCancelMatchClick(GameObject go)
    {
        // Cancels using TeamUIManager.CurTeamTarget, not the selected type, so the target being
        // matched is cancelled even if another one is selected.
        TeamUIManager.RequestAutoMatchTeam(TeamUIManager.CurTeamTarget, TeamUIManager.NewTeamAutoMatchState.NotMatch);
    }

    protected void InitData()
    {
        // Clearing the lists does not destroy rows made by an earlier call.
        m_FubenItemList.Clear();
        m_TeamItemList.Clear();

        Dictionary<int, TeamUIManager.TeamTargetItemGroupData> datas = TeamUIManager.GetShowTeamGroupData();
        Dictionary<int, TeamUIManager.TeamTargetItemGroupData>.Enumerator tem = datas.GetEnumerator();

        // In a Normal scene every open sub-entry is listed. In any other scene, only sub-entries
        // whose Data parses to the player's current MapCode are listed.
        AldaRix.GameFramework.Logic.SceneUIClasses _SceneUIClasses = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1);
        while (tem.MoveNext())
        {
            KeyValuePair<int, TeamUIManager.TeamTargetItemGroupData> temData = tem.Current;
            GameObject go = NGUITools.AddChild(m_TargetTable.gameObject, this.m_FubenItem);
            go.SetActive(true);
            TeamTargetFubenItem item = go.GetComponent<TeamTargetFubenItem>();
            item.SetData(temData.Value);
            UIEventListener.Get(go).onClick = OnFubenItemClick;

            for (int i = 0; i < temData.Value.OpenSubVODatas.Count; i++)
            {
                if (AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode == int.Parse(temData.Value.OpenSubVODatas[i].Data)
                    || _SceneUIClasses == AldaRix.GameFramework.Logic.SceneUIClasses.Normal)
                {
                    GameObject child = NGUITools.AddChild(item.grid.gameObject, m_FubenSubItem);
                    child.SetActive(true);
                    TeamTargetFubenSubItem childItem = child.GetComponent<TeamTargetFubenSubItem>();
                    childItem.fubenItem = item;
                    childItem.SetData(temData.Value.OpenSubVODatas[i]);
                    UIEventListener.Get(child).onClick = OnFubenSubItemClick;
                    item.AddChild(child);
                }
            }

            m_FubenItemList.Add(item);
        }

        //单人状态下, 新手副本默认选中
        //非新手副本界面进入 (点击菜单 任务 斩龙 ..)
        var sType = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1);
        var spType = TeamUIManager.GetSpecialTargetType(sType);
        // Without a special target for this scene, the current team target is used if positive,
        // otherwise XinShouYinDao. With a special target, that target is the fallback instead.
        if (spType == TeamUIManager.TeamTargetType.None)
        {
            SetSelectType(TeamUIManager.CurTeamTarget > 0 ? TeamUIManager.CurTeamTarget : (int)TeamUIManager.TeamTargetType.XinShouYinDao);
        }
        //非新手副本界面进入 (点击斩龙界面卡牌副本等特定入口)
        else
        {
            SetSelectType(TeamUIManager.CurTeamTarget > 0 ? (int)TeamUIManager.CurTeamTarget : (int)spType);
        }

        this.SetMatchState(TeamUIManager.MatchState);
    }

    /// <summary>
    /// 设置选中组数据
    /// </summary>
    /// <param name="item"></param>
    /// <param name="isOpen"></param>
    private void SetSelectFubenItem(TeamTargetFubenItem item, bool isOpen)
    {
        // All row highlights are cleared before the chosen row is highlighted and opened or
        // closed.
        this.m_FubenItemList.ForEach((e) => { e.selectGo.SetActive(false); });
        
        item.SetSelect(true);
        item.IsOpen = isOpen;
    }

    void OnFubenItemClick(GameObject go)
    {
        TeamTargetFubenItem item = go.GetComponent<TeamTargetFubenItem>();
        //点击组默认选中最新的项
        if (item != null && item.GetData() != null && item.GetData().OpenSubVODatas != null && item.GetData().OpenSubVODatas.Count > 0)
        {
            SetSelectType(item.GetData().OpenSubVODatas[0].type, true);
        }
        else if (item != null && item.GetData() != null)
        {
            SetSelectType(item.GetData().type, true);
        }
    }

    void SetSelectSubFubenItem(TeamTargetFubenSubItem item)
    {
        item.fubenItem.Childs.ForEach((e) => { e.SetSelect(false); });
        item.SetSelect(true);
    }

    void OnFubenSubItemClick(GameObject go)
    {
        TeamTargetFubenSubItem item = go.GetComponent<TeamTargetFubenSubItem>();
        SetSelectType(item.GetData().type);
    }

    public void SetSelectType(int type, bool isAuto = false)
    {
        // Non-positive types are ignored entirely, including the match button update at the end.
        if (type <= 0)
        {
            return;
        }

        if (m_FubenItemList != null)
        {
            //是自动关闭其他已开启组
            if (isAuto)
            {
                for (int i = 0; i < m_FubenItemList.Count; i++)
                {
                    if (m_FubenItemList[i].GetData() == null)
                    {
                        continue;
                    }

                    if (m_FubenItemList[i].Childs == null)
                    {
                        continue;
                    }

                    for (int j = 0; j < m_FubenItemList[i].Childs.Count; j++)
                    {
                        TeamTargetFubenSubItem subItem = m_FubenItemList[i].Childs[j];
                        if (subItem != null && subItem.GetData() != null && subItem.GetData().type != type)
                        {
                            // A row is closed if any of its children has a different type, even
                            // when another child matches.
                            m_FubenItemList[i].IsOpen = false;
                        }
                    }

                    // Runs for every row with data, so no sub-entry stays highlighted after a
                    // click.
                    m_FubenItemList[i].Childs.ForEach(e => { e.SetSelect(false); });
                }
            }

            bool isExsitType = false;
            // Rows are searched in order. Within a row, a matching sub-entry is checked before the
            // group's own type, and the first hit ends the search.
            for (int i = 0; i < m_FubenItemList.Count; i++)
            {
                if (m_FubenItemList[i].GetData() == null)
                {
                    continue;
                }

                bool isOK = false;
                for (int j = 0; j < m_FubenItemList[i].Childs.Count; j++)
                {
                    TeamTargetListVO voTemp = m_FubenItemList[i].Childs[j].GetData();
                    if (voTemp != null && voTemp.type == type)
                    {
                        isOK = true;
                        isExsitType = true;

                        // If Data isn't numeric, TryParse leaves 0 here, which the buttons treat
                        // as no ID.
                        int.TryParse(voTemp.Data, out this.curSelectID);

                        // A call without isAuto always opens the row. A click opens a closed row
                        // and closes an open one. Example: a row holding sub-entry types 5 and 6,
                        // clicked for type 5, was just closed by the loop above because 6 differs,
                        // so it reopens rather than toggling.
                        SetSelectFubenItem(m_FubenItemList[i], !isAuto || !m_FubenItemList[i].IsOpen);
                        SetSelectSubFubenItem(m_FubenItemList[i].Childs[j]);
                        break;
                    }
                }

                if (isOK)
                {
                    break;
                }

                if (m_FubenItemList[i].GetData().type == type)
                {
                    isExsitType = true;
                    // A group-level match has no sub-entry ID.
                    this.curSelectID = -1;
                    SetSelectFubenItem(m_FubenItemList[i], !isAuto || !m_FubenItemList[i].IsOpen);
                    break;
                }
            }

            // An unknown type falls back to the first row's type. The nested call finds that type
            // in the first row, so it recurses only once. With no rows, nothing is selected and
            // curSelectType keeps its old value.
            if (!isExsitType)
            {
                if(m_FubenItemList.Count > 0 && m_FubenItemList[0].GetData() != null)
                {
                    SetSelectType(m_FubenItemList[0].GetData().type);
                    this.curSelectType = m_FubenItemList[0].GetData().type;
                }
            }
            else
            {
                this.curSelectType = type;
                //请求列表数据
                TeamUIManager.RequestTeamListData(type);
            }
        }

        // ZhouChaXiangMu hides both match buttons. Any other type restores them from the current
        // match state.
        if(type == (int)TeamUIManager.TeamTargetType.ZhouChaXiangMu)
        {
            m_BtnAutoMatch.gameObject.SetActive(false);
            m_BtnCancelMatch.gameObject.SetActive(false);
        }
        else
        {
            SetMatchState(TeamUIManager.MatchState);
        }
    }

    /// <summary>
    /// 设置自动匹配状态
    /// </summary>
    /// <param name="matchState"></param>
    public void SetMatchState(TeamUIManager.NewTeamAutoMatchState matchState)
    {
        // Any state besides these two leaves the buttons and flags as they are.
        switch(matchState)
        {
            case TeamUIManager.NewTeamAutoMatchState.NotMatch:
                m_BtnAutoMatch.gameObject.SetActive(true);
                m_BtnCancelMatch.gameObject.SetActive(false);

                this.SetCurSearchingType(-1);
                break;
            case TeamUIManager.NewTeamAutoMatchState.Matching:
                m_BtnAutoMatch.gameObject.SetActive(false);
                m_BtnCancelMatch.gameObject.SetActive(true);

                this.SetCurSearchingType(TeamUIManager.CurTeamTarget);
                break;
        }
    }

    private void SetCurSearchingType(int type)
    {
        // Marks the row holding the target being matched, using the same search order as
        // SetSelectType. A negative type only clears every flag.
        this.m_FubenItemList.ForEach((e) => { e.searchingFlagGo.SetActive(false); });

        if(type < 0)
        {
            return;
        }

        for (int i = 0; i < m_FubenItemList.Count; i++)
        {
            if (m_FubenItemList[i].GetData() == null)
            {
                continue;
            }

            bool isOK = false;
            for (int j = 0; j < m_FubenItemList[i].Childs.Count; j++)
            {
                TeamTargetListVO voTemp = m_FubenItemList[i].Childs[j].GetData();
                if (voTemp != null && voTemp.type == type)
                {
                    isOK = true;
                    m_FubenItemList[i].searchingFlagGo.SetActive(true);
                    break;
                }
            }

            if (isOK)
            {
                break;
            }

            if (m_FubenItemList[i].GetData().type == type)
            {
                m_FubenItemList[i].searchingFlagGo.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// 请求列表
    /// </summary>
    /// <param name="result"></param>
    public void RespondTeamListData(Server.Data.CopySearchTeamData result)
    {
        // Team rows are pooled: all are hidden first, and new ones are made only when a reply has
        // more teams than rows. Example: 3 rows and 5 teams creates 2 rows and shows 5; a later
        // reply with 2 teams shows 2 and leaves 3 hidden.
        m_TeamItemList.ForEach((TeamTargetTeamItem item) =>
        {
            item.gameObject.SetActive(false);
        });

        this.m_NoTeamObj.SetActive(true);

        if(result == null)
        {
            return;
        }

        // A reply for a type other than the current selection changes nothing except leaving the
        // no-team object shown.
        if(result.TargetType != this.curSelectType)
        {
            return;
        }

        List<Server.Data.CopyTeamData> teamType = result.TeamDataList;
        if(teamType == null || teamType.Count <= 0)
        {
            return;
        }

        this.m_NoTeamObj.SetActive(false);

        int createNum = teamType.Count - m_TeamItemList.Count;
        for (int i=0;i<createNum;i++)
        {
            GameObject go = NGUITools.AddChild(m_TeamGrid.gameObject, this.m_TeamItem);
            TeamTargetTeamItem item = go.GetComponent<TeamTargetTeamItem>();
            m_TeamItemList.Add(item);
        }

        for(int index=0;index<teamType.Count;index++)
        {
            m_TeamItemList[index].gameObject.SetActive(true);
            m_TeamItemList[index].SetData(teamType[index]);
        }

        // The grid lays out the reused and new rows on its next update.
        m_TeamGrid.repositionNow = true;
    }
}
