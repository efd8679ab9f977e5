/*
 * Shows a team-target picker with a table of expandable groups and sub-entries, plus two scrolling
 * level lists whose centered entries set the minimum and maximum level, and sends the chosen
 * target and level range on confirm. After the prefab loads, InitializeComponent binds the nodes
 * and the centering callbacks and then calls InitData, which builds the group rows and makes the
 * first SetSelectType call. SetSelectType is the central step. It records the target, highlights
 * the matching row, rebuilds both level lists for that target's range and schedules a coroutine
 * that centers the lists on their starting levels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Data;

/// <summary>
/// 玩家等级筛选
/// </summary>
public class TeamModifyUILogic : SelroRel
{
	#region 节点
	protected const string n_BtnYes = "BtnYes";
	protected const string n_LvLb = "LvLb";
	protected const string n_mask = "mask";
	protected const string n_FubenSubItem = "FubenSubItem";
	protected const string n_FubenItem = "FubenItem";
	protected const string n_Item = "Item";
	protected const string n_TargetTable = "TargetTable";
	protected const string n_EndlessGrid1 = "EndlessGrid1";
	protected const string n_EndlessGrid2 = "EndlessGrid2";
	#endregion
	#region 变量
	
	
	protected TMButton m_BtnYes;
	protected UILabel m_LvLb;
	protected GameObject m_mask;
	protected GameObject m_FubenSubItem;
	/// <summary>
	/// 副本母项
	/// </summary>
	protected GameObject m_FubenItem;
	protected GameObject m_Item;

	protected UITable m_TargetTable;
	protected UIGrid m_EndlessGrid1;
	protected UIGrid m_EndlessGrid2;
	private UICenterOnChild m_CenterOnChild1;
	private UICenterOnChild m_CenterOnChild2;
	/// <summary>
	/// 副本存放列表
	/// </summary>
	private List<TeamTargetFubenItem> m_FubenItemList = new List<TeamTargetFubenItem>();
	/// <summary>
	/// Pooled level labels for the two grids, always grown together so they keep the same length.
	/// Entry i shows level minLv + i of the current range, and entries are hidden rather than
	/// destroyed.
	/// </summary>
	private List<GameObject> listGo1 = new List<GameObject>();
	private List<GameObject> listGo2 = new List<GameObject>();

	/// <summary>
	/// Written only by the centering callbacks from the centered item's name, so the two values can
	/// end up in either order; OnBtnYesClick puts them in order.
	/// </summary>
	private int m_MinLv = 1;
	private int m_MaxLv = 1;
	/// <summary>
	/// Stays -1 until InitData's first SetSelectType call, and afterwards holds the most recently
	/// selected target type.
	/// </summary>
	private int m_TargetType = -1;

	#endregion

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_TeamNewModify;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
	}

	// 界面打开调用
	public override void Open()
	{
		//如果界面打开则刷新一次界面
		if (isOpen())
		{
			Close();
		}

		base.Open();
		
		LoadUIByPath(UIConst.UI_TEAM_MODIFY_PATH);//方便查看UI绘制层级  
		OpenForm();
	}

	public override void Close()
	{
		if (aTmUIPanel != null)
		{
			// Stops a pending DelayCenterOn started by SetSelectType so it cannot run after the
			// window has closed.
			aTmUIPanel.StopAllCoroutines();
		}
		base.Close();
	}
	// UI预设体加载成功后调用
	protected override void InitializeComponent(bool bSuccess)
	{
		if (!bSuccess)
		{
			Close();
			return;
		}

		m_BtnYes = GetTMButton(n_BtnYes);
		m_LvLb = GetLabel(n_LvLb);
		m_mask = GetGameObject(n_mask);
		m_FubenSubItem = GetGameObject(n_FubenSubItem);
		m_FubenItem = GetGameObject(n_FubenItem);
		m_Item = GetGameObject(n_Item);

		m_TargetTable = GetTable(n_TargetTable);
		m_EndlessGrid1 = GetGrid(n_EndlessGrid1);
		m_EndlessGrid2 = GetGrid(n_EndlessGrid2);

		m_CenterOnChild1 = m_EndlessGrid1.GetComponent<UICenterOnChild>();
		m_CenterOnChild2 = m_EndlessGrid2.GetComponent<UICenterOnChild>();

		m_CenterOnChild1.onCenter = OnCenterChange1;
		m_CenterOnChild2.onCenter = OnCenterChange2;

		InitData();
	}

	// UI预设体加载成功,并且InitializeComponent成功后调用
	protected override void OnUILoadFinish(bool bSuccess)
	{
		m_BtnYes.MouseLeftButtonUp = OnBtnYesClick;
		// Clicking the mask closes the window without sending any request.
		UIEventListener.Get(m_mask).onClick = (e) =>
		{
			Close();
		};
	}

	private void OnBtnYesClick(GameObject go)
	{
		Close();

		// The first list can be centered on a higher level than the second, so Min and Max order
		// the pair; for example m_MinLv 50 and m_MaxLv 30 send the range 30 to 50.
		TeamUIManager.RequestModifyTeam(Mathf.Min(m_MinLv, m_MaxLv), Mathf.Max(m_MinLv, m_MaxLv), m_TargetType);
	}
	/// <summary>
	/// 初始化数据
	/// </summary>
	protected void InitData()
	{
		// 初始化副本数据
		m_FubenItemList.Clear();
		Dictionary<int, TeamUIManager.TeamTargetItemGroupData> dics = TeamUIManager.GetShowTeamGroupData();
		Dictionary<int, TeamUIManager.TeamTargetItemGroupData>.Enumerator em = dics.GetEnumerator();
		while (em.MoveNext())
		{
			var item = em.Current;
			// One parent row is made for each group under the table. Each open sub-entry becomes a
			// child row in that parent's own grid and is registered with AddChild, so selection
			// can later walk Childs.
			GameObject hitem = NGUITools.AddChild(m_TargetTable.gameObject, m_FubenItem);
			hitem.SetActive(true);

			TeamTargetFubenItem fubenItem = hitem.GetComponent<TeamTargetFubenItem>();
			fubenItem.SetData(item.Value);
			UIEventListener.Get(hitem).onClick = OnFubenItemClick;

			for (int i = 0; i < item.Value.OpenSubVODatas.Count; i++)
			{
				GameObject child = NGUITools.AddChild(fubenItem.grid.gameObject, m_FubenSubItem);
				child.SetActive(true);

				TeamTargetFubenSubItem subSubItem = child.GetComponent<TeamTargetFubenSubItem>();
				subSubItem.fubenItem = fubenItem;
				subSubItem.SetData(item.Value.OpenSubVODatas[i]);
				UIEventListener.Get(child).onClick = OnFubenSubItemClick;

				fubenItem.AddChild(child);
			}

			m_FubenItemList.Add(fubenItem);
		}
		// For the first selection, if the current scene resolves to OutSide, the saved team target
		// is used when positive and type 1 otherwise. In any other scene, a positive saved target
		// wins over the scene's own type. Both calls leave isAuto false.
		SceneUIClasses curSceneData = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1);
		TeamUIManager.TeamTargetType type = TeamUIManager.GetSpecialTargetType(curSceneData);
		if (type == TeamUIManager.TeamTargetType.OutSide)
			SetSelectType((TeamUIManager.CurTeamTarget > 0 ? TeamUIManager.CurTeamTarget : 1), false);
		else
			SetSelectType((int)(TeamUIManager.CurTeamTarget > 0 ? (TeamUIManager.TeamTargetType)TeamUIManager.CurTeamTarget : type));

	}
	/// <summary>
	/// 设置副本母项的选择状态
	/// </summary>
	/// <param name="item"></param>
	private void SetSelectFubenItem(TeamTargetFubenItem item, bool isOpen)
	{
		// Clears the highlight on every parent row before marking the chosen one, so only one
		// parent appears selected.
		m_FubenItemList.ForEach(e => { e.selectGo.SetActive(false); });
		item.SetSelect(true);
		item.IsOpen = isOpen;
	}
	private void OnFubenItemClick(GameObject go)
	{
		TeamTargetFubenItem fubenItem = go.GetComponent<TeamTargetFubenItem>();
		TeamUIManager.TeamTargetItemGroupData fubenData = fubenItem.GetData();
		if (fubenData == null)
		{
			return;
		}
		// A parent with open sub-entries selects its first sub-entry's type, so clicking a group
		// picks a concrete target. Passing isAuto true collapses the other groups first.
		if (fubenData != null && fubenData.OpenSubVODatas != null && fubenData.OpenSubVODatas.Count > 0)
		{
			SetSelectType(fubenData.OpenSubVODatas[0].type, true);
		}
		else
		{
			SetSelectType(fubenData.type, true);
		}
	}

	/// <summary>
	/// 设置副本子项的选择状态
	/// </summary>
	/// <param name="item"></param>
	private void SetSelectSubFubenItem(TeamTargetFubenSubItem item)
	{
		// Only the siblings under the same parent are cleared here; sub-entries of other parents
		// are cleared by the isAuto pass in SetSelectType.
		item.fubenItem.Childs.ForEach(e => { e.SetSelect(false); });
		item.SetSelect(true);
	}
	private void OnFubenSubItemClick(GameObject go)
	{
		TeamTargetFubenSubItem subItem = go.GetComponent<TeamTargetFubenSubItem>();
		TeamTargetListVO subFubenData = subItem.GetData();
		SetSelectType(subFubenData.type);
	}

	/// <summary>
	/// 队伍目标类型
	/// </summary>
	public void SetSelectType(int type, bool isAuto = false)
	{
		m_TargetType = type;

		// 取消选中
		if (isAuto)
		{
			// With isAuto, every group with data is collapsed and all of its sub-entry highlights
			// are cleared before the new match is applied.
			for (int i = 0; i < m_FubenItemList.Count; i++)
			{
				if (m_FubenItemList[i].GetData() == null)
				{
					continue;
				}
				m_FubenItemList[i].IsOpen = false;
				m_FubenItemList[i].Childs.ForEach(e => { e.SetSelect(false); });
			}
		}

		// 选中
		for (int i = 0; i < m_FubenItemList.Count; i++)
		{
			if (m_FubenItemList[i].GetData() == null)
			{
				continue;
			}
			// A sub-entry match selects its parent and itself and ends the whole scan. A match on
			// a parent's own type does not end it, so later groups are still checked.
			bool foundInChildren = false;
			for (int j = 0; j < m_FubenItemList[i].Childs.Count; j++)
			{
				TeamTargetListVO vo = m_FubenItemList[i].Childs[j].GetData();
				if (vo != null && vo.type == type)
				{
					foundInChildren = true;
					// When isAuto is set, the reset above has already assigned IsOpen false to
					// every group with data.
					SetSelectFubenItem(m_FubenItemList[i], !isAuto || !m_FubenItemList[i].IsOpen);
					SetSelectSubFubenItem(m_FubenItemList[i].Childs[j]);
					break;
				}
			}
			if (foundInChildren)
			{
				break;
			}
			if (m_FubenItemList[i].GetData().type == type)
			{
				SetSelectFubenItem(m_FubenItemList[i], !isAuto || !m_FubenItemList[i].IsOpen);
			}
		}

		// 等级判断
		int minLv = 1;
		int maxLv = 100;
		int minusMin = 1;
		int minusMax = 1;
		// OutSide takes its lower bound from the map setting for the player's current map, raised
		// to at least 1. Its upper bound comes from the PlayerMaxLevel system parameter.
		if (type == (int)TeamUIManager.TeamTargetType.OutSide)
		{
			minLv = 1;
			SettingMapVO vo1 = ConfigVO<SettingMapVO>.Instance.GetData(AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode);
			if (vo1 != null)
			{
				minLv = vo1.Level;
			}
			if (minLv <= 0)
			{
				Debug.LogError("Settings.xml表中 地图等级配置错误 MapCode=" + AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode);
			}
			minLv = Mathf.Max(1, minLv);
			maxLv = ConfigSystemParam.GetSystemParamIntNumByName("PlayerMaxLevel");
		}
		else
		{
			// Other targets use the range from GetLvLimit that contains the player's level. Its
			// not-found result (-1, 0) becomes the range 1 to 2.
			KeyValuePair<int, int> lv = GetLvLimit(AldaRix.GameEngine.Logic.Global.Data.roleData.Level, m_TargetType);
			minLv = lv.Key > 0 ? lv.Key : 1;
			maxLv = lv.Value > 0 ? lv.Value : 2;
		}

		// If the current team already has this target, the lists start centered on the team's own
		// levels; otherwise they start on the range bounds. A starting level outside the range
		// leaves g1 or g2 null below, and DelayCenterOn then skips that list.
		if (AldaRix.GameEngine.Logic.Global.Data.CurrentCopyTeamData != null && AldaRix.GameEngine.Logic.Global.Data.CurrentCopyTeamData.TeamTargetType == type)
		{
			minusMin = AldaRix.GameEngine.Logic.Global.Data.CurrentCopyTeamData.MinLevel;
			minusMax = AldaRix.GameEngine.Logic.Global.Data.CurrentCopyTeamData.MaxLvl;
		}
		else
		{
			minusMin = minLv;
			minusMax = maxLv;
		}
		minusMin = Mathf.Max(minusMin, 1);
		minLv = Mathf.Max(minLv, 1);
		// 列表
		// 调整列表大小
		int offset = (maxLv - minLv + 1) - listGo1.Count;
		for (int i = 0; i < offset; i++)
		{
			GameObject go1 = NGUITools.AddChild(m_EndlessGrid1.gameObject, m_Item);
			listGo1.Add(go1);
			GameObject go2 = NGUITools.AddChild(m_EndlessGrid2.gameObject, m_Item);
			listGo2.Add(go2);
		}
		// 隐藏所有的
		listGo1.ForEach(e => { e.SetActive(false); });
		listGo2.ForEach(e => { e.SetActive(false); });

		GameObject g1 = null;
		GameObject g2 = null;
		// 设置显示并刷新位置
		int level = 0;
		for (int i = 0; i <= maxLv - minLv; i++)
		{
			level = i + minLv;

			if (minusMin == level)
				g1 = listGo1[i];
			if (minusMax == level)
				g2 = listGo2[i];

			listGo1[i].SetActive(true);
			listGo1[i].GetComponent<UILabel>().text = AldaRix.GameEngine.Logic.Global.SetLevel(level, true, false);
			// The item name is the level as text, which OnCenterChange1 and OnCenterChange2 parse
			// back into m_MinLv and m_MaxLv.
			listGo1[i].name = level.ToString();
			listGo2[i].SetActive(true);
			listGo2[i].GetComponent<UILabel>().text = AldaRix.GameEngine.Logic.Global.SetLevel(level, true, false);
			listGo2[i].name = level.ToString();
		}
		m_EndlessGrid1.Reposition();
		m_EndlessGrid2.Reposition();

		// 定位
		aTmUIPanel.StartCoroutine(DelayCenterOn(g1, g2));
	}

	private IEnumerator DelayCenterOn(GameObject go1, GameObject go2)
	{
		yield return new WaitForEndOfFrame();
		if (m_CenterOnChild1 && go1)
		{
			m_CenterOnChild1.CenterOn(go1.transform);
		}
		if (m_CenterOnChild2 && go2)
		{
			m_CenterOnChild2.CenterOn(go2.transform);
		}
	}

	/// <summary>
	/// 获取一个自身角色等级所在内副本相应等级范围，没找到返回-1
	/// </summary>
	/// <param name="lv"></param>
	/// <returns></returns>
	KeyValuePair<int, int> GetLvLimit(int lv, int targetType)
	{
		TeamTargetListVO vo = TeamTargetListVO.GetDataByType(targetType);
		if (vo == null)
		{
			return new KeyValuePair<int, int>(-1, 0);
		}
		// Level holds min,max pairs separated by '|', and the first pair containing lv wins. For
		// "1,50|51,100" and lv 60 the result is (51, 100). Pieces without exactly two parts are
		// skipped, and int.Parse throws on non-numeric text.
		string[] arr0 = vo.Level.Split('|');
		foreach (string item in arr0)
		{
			string[] arr = item.Split(',');
			if (arr.Length == 2)
			{
				int min = int.Parse(arr[0]);// 最小等级
				int max = int.Parse(arr[1]);// 最大等级
				if (lv >= min && lv <= max)
				{
					return new KeyValuePair<int, int>(min, max);
				}
			}
		}
		return new KeyValuePair<int, int>(-1, 0);
	}

	/// <summary>
	/// 当前项滚动到中间
	/// </summary>
	/// <param name="g"></param>
	void OnCenterChange1(GameObject g)
	{
		m_MinLv = Convert.ToInt32(g.name);
	}

	void OnCenterChange2(GameObject g)
	{
		m_MaxLv = Convert.ToInt32(g.name);
	}
}
