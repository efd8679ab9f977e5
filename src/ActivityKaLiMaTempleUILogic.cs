/*
 * Runs the multi-level team dungeon window on top of ActivityShowUIBaseLogic. InitializeComponent
 * binds the team buttons, loads level entries through InitData, builds one grid cell per entry and
 * selects the highest unlocked one. SetCurShow is the shared path for the initial pick and for
 * later clicks: it stores m_CurVO and the map ID, rebuilds the info rows, refreshes the entry
 * count and maps the index to a team target type. The enter buttons then hand that type and map ID
 * to TeamUIManager for auto-matching or team entry, and RefreshMatchState and SetMatchState keep
 * the enter button text in line with the matching state.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using Server.Data;
/// <summary>
/// 地下城副本窗口
/// </summary>
public class ActivityKaLiMaTempleUILogic : ActivityShowUIBaseLogic
{
    #region data

    #region var
	protected const string n_BtnTeamEnter = "BtnTeamEnter";
	protected const string n_BtnTeamList = "BtnTeamList";
	protected const string n_Grid = "Grid";

	protected TMButton m_BtnTeamEnter;
	protected TMButton m_BtnTeamList;
	protected UIGrid m_Grid;
	/// <summary>
	/// Entry currently shown; SetCurShow replaces it, and the enter button refuses to start
	/// matching while it is null.
	/// </summary>
	protected ActivityAllVO m_CurVO;	//显示的huodong内容数据
	protected AldaRix.Common.ListView<ActivityAllVO> m_VODatas;    //显示的huodong内容列表数据
	/// <summary>
	/// Grid cells in data order, so a cell's position matches its item.data index and its m_VODatas
	/// index.
	/// </summary>
	protected AldaRix.Common.ListView<ActivityDifficultItem> m_ItemUIs = new AldaRix.Common.ListView<ActivityDifficultItem>();

    /// <summary>
    /// Map ID of the selected entry, passed to TeamUIManager together with curSelectCopyType.
    /// </summary>
    protected int curSelectCopyID = 0;
    protected TeamUIManager.TeamTargetType curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaNormal;

    protected bool isShowLevelBtn = true;

	#endregion
    #region override base

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_KaLiMaUILogic;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
    /// <summary>
    /// Surplus grid children are destroyed from the end, existing children are reused, and extra
    /// cells are cloned from child 0, so the grid needs at least one template child. A cell unlocks
    /// when the role level lies in MinLevel..MaxLevel and, past index 0, the dungeon record's Level
    /// is at least its index; for example, a Level of 2 passes indices 0 to 2. The highest unlocked
    /// index is selected, falling back to 0, before the button texts and match state are set.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_BtnTeamEnter = GetTMButton(n_BtnTeamEnter, m_ActivityPanel);
        m_BtnTeamList = GetTMButton(n_BtnTeamList, m_ActivityPanel);

        m_Grid = GetGrid(n_Grid, m_ActivityPanel);
        m_BtnTeamEnter.MouseLeftButtonUp = OnBtnTeamEnterClick;
        m_BtnTeamList.MouseLeftButtonUp = OnBtnTeamListClick;

		InitData();
        AldaRix.GameEngine.Network.GameInstance.Game.SpriteQueryFubenInfo();
        
        int topOpendIndx = -1;
        if (m_Grid != null)
        {
            m_Grid.gameObject.SetActive(isShowLevelBtn);
        }
        if (isShowLevelBtn)
        {
            int lv = Global.Data.roleData.Level;
            if (m_Grid != null && m_VODatas != null)
            {
                Transform activityGrid = m_Grid.transform;
                int activityItemChildCount = activityGrid.childCount;
                if (activityItemChildCount > m_VODatas.Count)
                {
                    for (int i = activityItemChildCount - 1; i >= m_VODatas.Count; i--)
                    {
                        Transform ap = activityGrid.GetChild(i);
                        if (ap != null)
                        {
                            UnityEngine.Object.Destroy(ap.gameObject);
                        }
                    }
                }
                for (int i = 0; i < m_VODatas.Count; i++)
                {
                    Transform sp = null;
                    if (i < activityItemChildCount)
                    {
                        sp = activityGrid.GetChild(i);
                    }
                    else
                    {
                        sp = NGUITools.AddChild(m_Grid.gameObject, activityGrid.GetChild(0).gameObject).transform;
                    }
                    if (sp != null)
                    {
                        ActivityAllVO data = m_VODatas[i];
                        ActivityDifficultItem item = sp.GetComponent<ActivityDifficultItem>();
                        if (item != null && data != null)
                        {
                            UIEventListener.Get(item.Collider).onClick = OnDiffItemClick;
                            m_ItemUIs.Add(item);
                            item.data = i;
                            item.SetName( TeamUIManager.GetFubenLevelStr(i + 1) + Localization.Get("STR_MOSHI5258"));//难度
                            bool avl = Global.Data.roleData.Level >= data.MinLevel && Global.Data.roleData.Level <= data.MaxLevel;

                            bool passed = true;
                            FuBenData fb = Global.GetFuBenData(data.HuoDongMap);
                            if (fb != null)
                            {
                                if (i > 0)
                                {
                                    passed = (fb.Level >= i);
                                }
                            }
                            else
                            {
                                if (i > 0)
                                {
                                    passed = false;
                                }
                            }
                            bool unlock = avl && passed;
                            item.LockSp.gameObject.SetActive(!unlock);
                            if (unlock)
                            {
                                if (topOpendIndx < 0 || topOpendIndx < i)
                                {
                                    topOpendIndx = i;
                                }
                            }
                        }
                    }
                }
            }
        }
		if(topOpendIndx < 0){
			topOpendIndx = 0;
		}
		SetCurShow(topOpendIndx);
		
        m_BtnEnter.Text = Localization.Get("STR_PIPEIJINRU5259");// 自动匹配
        m_BtnTeamEnter.Text = Localization.Get("STR_ZUDUIJINRU33");
        m_BtnTeamList.Text = Localization.Get("STR_DUIWULIEBIAO1485");

        RefreshMatchState();
    }

    public override void Close()
    {
        // Dropping both references means a later reopen rebuilds the entries through InitData.
        m_CurVO = null;
        m_VODatas = null;
        base.Close();
    }
    public override string GetPrefabPath()
    {
        return UIConst.UI_ACTIVITY_KALIMATEMPLE_PATH;
    }
    #endregion
    #region inherit base
    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_KaLiMaUILogic, false, false, true, true);
    }
    protected override void OnBtnEnterClick(GameObject go)
    {
        if (Global.IsForbidFun(3030, true))
        {
            return;
        }

        // Inside a cross-server map, matching is refused with a hint before the join-condition
        // check runs.
        if (Global.isKuaFuMap(-1, true))
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

		//加入限制条件：1.手动匹配，2.自动匹配
		JoinItemType itemType;
		if (!JoiningDataManager.CanEnterFuBen(JoinItemType.DuoRenFuBen, out itemType, true))
		{
			return;
		}

		if (m_CurVO == null)
		{
			return;
		}

        // Auto-matches on the index-derived target type and the selected map ID, both set by
        // SetCurShow.
        TeamUIManager.AutoMatchHandler((int)curSelectCopyType, curSelectCopyID);
    }

    /// <summary>
    /// Runs the same forbid and join checks as the enter button, but has no cross-server or
    /// null-entry check before team entry.
    /// </summary>
    void OnBtnTeamEnterClick(GameObject go)
    {
        if (Global.IsForbidFun(3030, true))
        {
            return;
        }
		JoinItemType itemType;
		if (!JoiningDataManager.CanEnterFuBen(JoinItemType.DuoRenFuBen, out itemType, true))
		{
			return;
		}
		TeamUIManager.TeamEnterHandler((int)curSelectCopyType, curSelectCopyID);
    }

    void OnBtnTeamListClick(GameObject go)
    {

    }
    #endregion
    #region method


    
    protected virtual void InitData()
	{
		// Selects the first entry whose level range contains the role level; if none matches, the
		// error is logged and the info rows are left untouched.
		m_VODatas = GetVoData(ActivityTeamType.KaLiMa);
		for(int i=0;i<m_VODatas.Count;i++){
			if(Global.Data.roleData.Level >= m_VODatas[i].MinLevel && Global.Data.roleData.Level <= m_VODatas[i].MaxLevel){
				m_CurVO = m_VODatas[i];
				break;
			}
		}
		if(m_CurVO == null){
            Debug.LogError("ActivityAll.xml不存在等级为" + Global.Data.roleData.Level + "的卡利玛副本");
			return;
		}
		
		Dictionary<int,string> dicinfo = new Dictionary<int, string>();
		dicinfo.Add(0, string.Format(Localization.Get("STR_JINRUDENGJI288"), Global.SetLevel(m_CurVO.MinLevel, true, true), Global.SetLevel(m_CurVO.MaxLevel, true, true)));	//"进入等级："
		dicinfo.Add(1, Localization.Get("STR_HUODONGSHIJIAN5260") + m_CurVO.HuoDongTime);		//"活动时间："
		dicinfo.Add(2, Localization.Get("STR_HUODONGRENSHU5261") + m_CurVO.HuoDongNum);	//"活动人数："
        // Row 3 starts with a 0 placeholder count, which RefreshTimes overwrites through
        // ModifyInfoData, so SetInfoData must run first.
        dicinfo.Add(3, string.Format(Localization.Get("STR_JINRUCISHU5213"),0,m_CurVO.ActivityTime));
        SetInfoData(dicinfo);
		SetBaseInfo(m_CurVO, true);
        RefreshTimes();
        RefreshData();
	}



    //卡利玛副本点击
	private void OnDiffItemClick(GameObject go)
    {
        ActivityDifficultItem item = NGUITools.FindInParents<ActivityDifficultItem>(go);
        if(item.LockSp != null && item.LockSp.gameObject.activeSelf){

            Super.HintMainText(Localization.Get("STR_MOSHISHANGWEIJIESUO5262"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        SetCurShow(item.data);
    }
    
    /// <summary>
    /// idx indexes m_VODatas directly, so it must lie within the entry list; both the initial pick
    /// and OnDiffItemClick pass a grid cell index.
    /// </summary>
    private void SetCurShow(int idx)
    {
        for (int i = 0; i < m_ItemUIs.Count; i++)
        {
            m_ItemUIs[i].SetIsSelect(i == idx);
        }
        m_CurVO = m_VODatas[idx];
        curSelectCopyID = m_CurVO.HuoDongMap;

        Dictionary<int, string> dicinfo = new Dictionary<int, string>();
        dicinfo.Add(0, string.Format(Localization.Get("STR_JINRUDENGJI288"), Global.SetLevel(m_CurVO.MinLevel, true, true), Global.SetLevel(m_CurVO.MaxLevel, true, true)));	//"进入等级："
        dicinfo.Add(1, Localization.Get("STR_HUODONGSHIJIAN5260") + m_CurVO.HuoDongTime);		//"活动时间："
        dicinfo.Add(2, Localization.Get("STR_HUODONGRENSHU5261") + m_CurVO.HuoDongNum);	//"活动人数："
        dicinfo.Add(3, string.Format(Localization.Get("STR_JINRUCISHU5213"), 0, m_CurVO.ActivityTime));
        SetInfoData(dicinfo);
        SetBaseInfo(m_CurVO, true);
        RefreshTimes();
        RefreshData();

        UpdateCopyType(idx);
        // The button shows the cancel-matching text only when the team target being matched equals
        // this entry's type.
        if ((int)curSelectCopyType == TeamUIManager.CurTeamTarget)
        {
            SetMatchState(TeamUIManager.NewTeamAutoMatchState.Matching);
        }
        else
        {
            SetMatchState(TeamUIManager.NewTeamAutoMatchState.NotMatch);
        }
    }
    /// <summary>
    /// Indices 0 to 15 map to successive difficulty types, and any other index falls back to the
    /// normal type.
    /// </summary>
    protected virtual void UpdateCopyType(int idx)
    {
        switch (idx)
        {
            case 0:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaEasy;//简单
                break;
            case 1:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaNormal;//普通
                break;
            case 2:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaHard;//困难
                break;
            case 3:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaAbyss;//深渊
                break;
            case 4:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaHell;//地狱
                break;
            case 5:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaEnd;//末世
                break;
            case 6:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaMagic;//神话
                break;
            case 7:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaDestory;//毁灭
                break;
            case 8:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaChaos;//混沌
                break;
            case 9:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaHaoJie;//浩劫
                break;
            case 10:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaXuKong;//虚空
                break;
            case 11:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaLieXi;//烈曦
                break;
            case 12:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaCiYuan;//辞渊
                break;
            case 13:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaWeiMian;//唯冕
                break;
            case 14:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaYuZhou;//寓宙
                break;
            case 15:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaAnMie;//暗灭
                break;
            default:
                curSelectCopyType = TeamUIManager.TeamTargetType.KaLiMaNormal;//普通
                break;
        }
    }

	//更新次数(活动次数)
	public void RefreshTimes()
	{
		int remainTimes=0;
		int totalTimes=0;
        FuBenVO cFubenVO = FuBenVO.GetFuBenVOById( this.m_CurVO.HuoDongMap);
        FuBenData fbData = Global.GetFuBenData(m_CurVO.HuoDongMap);
        if (cFubenVO != null)
        {
            totalTimes = cFubenVO.EnterNumber;
        }
		// For example, 5 allowed entries and an EnterNum of 2 give remainTimes 3, and the row
		// shows 2/5, which is the used count. With no dungeon record the used count is 0, and with
		// no FuBenVO the total is 0.
		remainTimes = totalTimes - ((fbData!=null)?fbData.EnterNum:0);
        ModifyInfoData(3, string.Format(Localization.Get("STR_JINRUCISHU5213"), (totalTimes - remainTimes), totalTimes));
	}

    public void RefreshData()
    {
		bool hasTeam = false;
		ShowTeamListWidget(hasTeam);
    }

	private void ShowTeamListWidget(bool hasTeam)
    {
		m_BtnEnter.gameObject.SetActive(true);
        m_BtnTeamEnter.gameObject.SetActive(true);
        m_BtnTeamList.gameObject.SetActive(false);
    }


    public void SetMatchState(TeamUIManager.NewTeamAutoMatchState state)
    {
        switch (state)
        {
            case TeamUIManager.NewTeamAutoMatchState.NotMatch:
				m_BtnEnter.Text = Localization.Get("STR_ZIDONGPIPEI34");
                break;
            case TeamUIManager.NewTeamAutoMatchState.Matching:
				m_BtnEnter.Text = Localization.Get("STR_QUXIAOPIPEI1006");
                break;
            default:
                break;
        }
    }

    public virtual void RefreshMatchState()
    {
        // The shared match state is reflected only when the current team target lies in 6..16 or
        // 51..55; any other target shows the plain auto-match text.
        if (((TeamUIManager.CurTeamTarget >= 6) && (TeamUIManager.CurTeamTarget <= 16)) ||
            ((TeamUIManager.CurTeamTarget >= 51) && (TeamUIManager.CurTeamTarget <= 55)))
        {
            switch (TeamUIManager.MatchState)
            {
                case TeamUIManager.NewTeamAutoMatchState.NotMatch:
                    m_BtnEnter.Text = Localization.Get("STR_ZIDONGPIPEI34");
                    break;
                case TeamUIManager.NewTeamAutoMatchState.Matching:
                    m_BtnEnter.Text = Localization.Get("STR_QUXIAOPIPEI1006");
                    break;
            }
        }
        else
        {
            m_BtnEnter.Text = Localization.Get("STR_ZIDONGPIPEI34");
        }
    }
    #endregion

    #endregion

}
