/*
 * Drives the full-screen career-advance window. It collects label, arrow and stage-item children
 * from fixed grids, asks the data manager for current advance and rune data, and fills each stage
 * item from the advance table for the role's occupation. Clicking a stage, or the first pick made
 * in InitData, goes through SetBottomInfo. SetBottomInfo remembers the item in
 * curSelectZhuanZhiItem and redraws the attribute rows, the point count and one of four status
 * panels. RefreshUI redraws from that remembered item, and the buttons open the rune window,
 * path-find to the advance task, or submit the advance.
 */
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server;
using Server.Data;
using Server.Tools;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZhuanZhiUILogic : SelroRel
{
	private List<UILabel> attrNames = new List<UILabel>();

	private List<UILabel> attrVals = new List<UILabel>();

	private List<ZhuanZhiArrow> arrows = new List<ZhuanZhiArrow>();

	private List<ZhuanZhiItem> items = new List<ZhuanZhiItem>();

	private const string n_btnFuWen = "btnFuWen";

	private TMButton m_btnFuWen;

	private const string n_btnGo = "btnGo";

	private TMButton m_btnGo;

	private const string n_btnZhuanZhi = "btnZhuanZhi";

	private TMButton m_btnZhuanZhi;

	private const string n_attrPointNumLb = "attrPointNumLb";

	private UILabel m_attrPointNumLb;

	private const string n_needLevelLb = "needLevelLb";

	private UILabel m_needLevelLb;

	private const string n_needZhuanZhiLb = "needZhuanZhiLb";

	private UILabel m_needZhuanZhiLb;

	private const string n_attrTaskLb = "attrTaskLb";

	private UILabel m_attrTaskLb;

	private const string n_GoodObj = "GoodObj";

	private GameObject m_GoodObj;

	private const string n_GridIcon = "GridIcon";

	private GameObject m_GridIcon;

	private const string n_GridArrow = "GridArrow";

	private GameObject m_GridArrow;

	private const string n_AttrNameGrid = "AttrNameGrid";

	private GameObject m_AttrNameGrid;

	private const string n_AttrValGrid = "AttrValGrid";

	private GameObject m_AttrValGrid;

	private const string n_State1 = "State1";

	private GameObject m_State1;

	private const string n_State2 = "State2";

	private GameObject m_State2;

	private const string n_State3 = "State3";

	private GameObject m_State3;

	private const string n_State4 = "State4";

	private GameObject m_State4;

	private const string n_redPoint = "redPoint";

	private GameObject m_redPoint;

	/// <summary>
	/// Stage last passed to SetBottomInfo. RefreshUI redraws the bottom panel from it, so it has to
	/// be set before RefreshUI runs.
	/// </summary>
	private ZhuanZhiItem curSelectZhuanZhiItem;

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_ZhuanZhi;
	}

	/// <summary>
	/// Closing an already open instance first means a second Open tears the window down before the
	/// prefab is loaded and wired again.
	/// </summary>
	public override void Open()
	{
		this.m_bIsFullScreenUI = true;
		if (this.isOpen())
		{
			this.Close();
		}
		base.Open();
		base.LoadUIByPath(UIConst.UI_ZhuanZhi_PATH);
		this.OpenForm();
	}

	/// <summary>
	/// Empties and drops the child lists and the selection. These lists are filled only in
	/// InitializeComponent.
	/// </summary>
	public override void Close()
	{
		this.attrNames.Clear();
		this.attrNames = null;
		this.attrVals.Clear();
		this.attrVals = null;
		this.arrows.Clear();
		this.arrows = null;
		this.items.Clear();
		this.items = null;
		this.curSelectZhuanZhiItem = null;
		base.Close();
	}

	/// <summary>
	/// On a failed load the window is closed instead. Otherwise it looks up the named widgets and
	/// copies grid children into the lists in transform order, so attrNames[i] pairs with
	/// attrVals[i], and items follow the grid order that InitData fills. Each stage item gets
	/// OnZhuanZhiItemClick as its click handler. The last step requests the current advance and
	/// rune data.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{
		if (!bSuccess)
		{
			this.Close();
			return;
		}
		this.m_btnFuWen = base.GetTMButton("btnFuWen");
		this.m_btnGo = base.GetTMButton("btnGo");
		this.m_btnZhuanZhi = base.GetTMButton("btnZhuanZhi");
		this.m_attrPointNumLb = base.GetLabel("attrPointNumLb");
		this.m_needLevelLb = base.GetLabel("needLevelLb");
		this.m_needZhuanZhiLb = base.GetLabel("needZhuanZhiLb");
		this.m_attrTaskLb = base.GetLabel("attrTaskLb");
		this.m_GoodObj = base.GetGameObject("GoodObj");
		this.m_GridIcon = base.GetGameObject("GridIcon");
		this.m_GridArrow = base.GetGameObject("GridArrow");
		this.m_AttrNameGrid = base.GetGameObject("AttrNameGrid");
		this.m_AttrValGrid = base.GetGameObject("AttrValGrid");
		this.m_State1 = base.GetGameObject("State1");
		this.m_State2 = base.GetGameObject("State2");
		this.m_State3 = base.GetGameObject("State3");
		this.m_State4 = base.GetGameObject("State4");
		this.m_redPoint = base.GetGameObject("redPoint");
		int attrNameCount = this.m_AttrNameGrid.transform.childCount;
		for (int i = 0; i < attrNameCount; i++)
		{
			this.attrNames.Add(this.m_AttrNameGrid.transform.GetChild(i).GetComponent<UILabel>());
		}
		int attrValueCount = this.m_AttrValGrid.transform.childCount;
		for (int j = 0; j < attrValueCount; j++)
		{
			this.attrVals.Add(this.m_AttrValGrid.transform.GetChild(j).GetComponent<UILabel>());
		}
		int iconCount = this.m_GridIcon.transform.childCount;
		for (int k = 0; k < iconCount; k++)
		{
			ZhuanZhiItem component = this.m_GridIcon.transform.GetChild(k).GetComponent<ZhuanZhiItem>();
			UIEventListener.Get(component.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnZhuanZhiItemClick);
			this.items.Add(component);
		}
		int arrowCount = this.m_GridArrow.transform.childCount;
		for (int l = 0; l < arrowCount; l++)
		{
			this.arrows.Add(this.m_GridArrow.transform.GetChild(l).GetComponent<ZhuanZhiArrow>());
		}
		ZhuanZhiDataManager.RequestCurZhuanZhiData();
		ZhuanZhiDataManager.RequestRuneData();
	}

	/// <summary>
	/// Buttons are bound before InitData draws the panel from the advance table.
	/// </summary>
	protected override void OnUILoadFinish(bool bSuccess)
	{
		this.InitCtrl();
		this.InitTextInPrefabs();
		this.InitData();
	}

	public override void Release()
	{
		base.Release();
	}

	private void InitCtrl()
	{
		this.m_btnFuWen.MouseLeftButtonUp = new ButtonUpEventHandler(this.OnbtnFuWenClick);
		this.m_btnGo.MouseLeftButtonUp = new ButtonUpEventHandler(this.OnbtnGoClick);
		this.m_btnZhuanZhi.MouseLeftButtonUp = new ButtonUpEventHandler(this.OnbtnZhuanZhiClick);
	}

	private void InitTextInPrefabs()
	{
	}

	private void OnbtnFuWenClick(GameObject go)
	{
		TMUITool.UI(E_UIWindows_Type.E_UIWindows_ZhuanZhi_FuWen, true, false, true, true, null);
	}

	/// <summary>
	/// Closes this window and any open public UI, then starts auto path-finding toward the advance
	/// task ID held by the data manager.
	/// </summary>
	private void OnbtnGoClick(GameObject go)
	{
		TMUITool.UI(E_UIWindows_Type.E_UIWindows_ZhuanZhi, false, false, true, true, null);
		if (GameUIFrameLogic.GetInstance().m_iPublicUILogic != null)
		{
			GameUIFrameLogic.GetInstance().m_iPublicUILogic.ClosePublic();
		}
		Super.ProccessAutoTaskFindRoad(ZhuanZhiDataManager.Inst.ZhuanZhiTaskID, false, false);
	}

	/// <summary>
	/// Submits the advance ID held by the data manager, not the stage currently selected in the
	/// list.
	/// </summary>
	private void OnbtnZhuanZhiClick(GameObject go)
	{
		ZhuanZhiDataManager.RequestSubmitZhuanZhiData(ZhuanZhiDataManager.Inst.ZhuanZhiID);
	}

	private void OnZhuanZhiItemClick(GameObject go)
	{
		ZhuanZhiItem component = go.GetComponent<ZhuanZhiItem>();
		this.SetBottomInfo(component);
	}

	/// <summary>
	/// Items are filled in the enumeration order of the occupation's advance table, so the i-th
	/// entry goes to items[i]. The stage shown first is the one whose key equals the role's
	/// ZhuanZhiID, and items[0] is shown when ZhuanZhiID is 0 or less. If no key matches, nothing
	/// is selected and curSelectZhuanZhiItem stays unset.
	/// </summary>
	private void InitData()
	{
		Occupation arg = (Occupation)Global.Data.roleData.Occupation;
		DictionaryView<int, AdvanceVO> advanceVoListByOccupation = AdvanceVO.GetAdvanceVoListByOccupation(arg);
		int itemIndex = 0;
		DictionaryView<int, AdvanceVO>.Enumerator stageEnumerator = advanceVoListByOccupation.GetEnumerator();
		while (stageEnumerator.MoveNext())
		{
			KeyValuePair<int, AdvanceVO> stageEntry = stageEnumerator.Current;
			this.items[itemIndex].Init(stageEntry.Value);
			itemIndex++;
		}
		if (Global.Data.roleData.ZhuanZhiID > 0)
		{
			int stageIndex = 0;
			DictionaryView<int, AdvanceVO>.Enumerator lookupEnumerator = advanceVoListByOccupation.GetEnumerator();
			while (lookupEnumerator.MoveNext())
			{
				KeyValuePair<int, AdvanceVO> lookupEntry = lookupEnumerator.Current;
				if (lookupEntry.Key == Global.Data.roleData.ZhuanZhiID)
				{
					this.SetBottomInfo(this.items[stageIndex]);
					break;
				}
				stageIndex++;
			}
		}
		else
		{
			this.SetBottomInfo(this.items[0]);
		}
	}

	/// <summary>
	/// Marks only the given item as selected, then builds name/value rows for its stage. For a
	/// stage above level 1, the values compare it with its required previous stage, found through
	/// NeedAdvanceID. A first-level stage is built with no previous list.
	/// </summary>
	private void SetBottomInfo(ZhuanZhiItem zhuanZhiItem)
	{
		this.curSelectZhuanZhiItem = zhuanZhiItem;
		this.items.ForEach(delegate(ZhuanZhiItem ui)
		{
			ui.SetSelected(false);
		});
		zhuanZhiItem.SetSelected(true);
		AdvanceVO selectedAdvance = zhuanZhiItem.GetData();
		Dictionary<string, string> dictionary = null;
		ListView<AdvanceVO.ZhuanZhiPropertyData> stagePropertyDatas = AdvanceVO.GetPropertyDatas(selectedAdvance);
		int zhuanZhiLvByID = AdvanceVO.GetZhuanZhiLvByID(selectedAdvance.ID);
		AdvanceVO advanceVO = null;
		if (zhuanZhiLvByID > 1)
		{
			advanceVO = AdvanceVO.GetAdvanceVo(selectedAdvance.NeedAdvanceID);
			if (advanceVO != null)
			{
				ListView<AdvanceVO.ZhuanZhiPropertyData> previousPropertyDatas = AdvanceVO.GetPropertyDatas(advanceVO);
				// If the two stages list different numbers of properties, the method returns
				// before clearing rows or switching panels, so the old display stays.
				if (stagePropertyDatas.Count != previousPropertyDatas.Count)
				{
					return;
				}
				dictionary = this.GetPropertyPair(stagePropertyDatas, previousPropertyDatas);
			}
		}
		else
		{
			dictionary = this.GetPropertyPair(stagePropertyDatas, null);
		}
		this.attrNames.ForEach(delegate(UILabel a)
		{
			a.text = string.Empty;
		});
		this.attrVals.ForEach(delegate(UILabel a)
		{
			a.text = string.Empty;
		});
		// Rows are written from index 0 in dictionary order. Both label grids need at least as
		// many children as the stage has properties.
		int rowIndex = 0;
		Dictionary<string, string>.Enumerator enumerator = dictionary.GetEnumerator();
		while (enumerator.MoveNext())
		{
			KeyValuePair<string, string> current = enumerator.Current;
			this.attrNames[rowIndex].text = current.Key;
			this.attrVals[rowIndex].text = current.Value;
			rowIndex++;
		}
		this.m_attrPointNumLb.text = string.Format(Localization.Get("STR_SHUXINGDIANSHU7024"), selectedAdvance.Point);
		// State 4 means the role's ZhuanZhiID has already reached this stage's ID. States 2 and 3
		// need both the level and the required stage: 3 once the advance schedule is at
		// TransferCompleteWaitting or later, otherwise 2 with task progress text. Any other case
		// gives state 1, which lists the needed level and the previous stage name.
		if (Global.Data.roleData.ZhuanZhiID >= selectedAdvance.ID)
		{
			this.SetStateActive(4);
		}
		else if (Global.Data.roleData.Level >= selectedAdvance.NeedLevel && Global.Data.roleData.ZhuanZhiID >= selectedAdvance.NeedAdvanceID)
		{
			if (ZhuanZhiDataManager.Inst.ZhuanZhiState >= EMTransferCareerSchedule.TransferCompleteWaitting)
			{
				this.SetStateActive(3);
			}
			else
			{
				this.SetStateActive(2);
				TaskVO zhuanZhiTask = ConfigVO<TaskVO>.Instance.GetData(ZhuanZhiDataManager.Inst.ZhuanZhiTaskID);
				if (zhuanZhiTask != null)
				{
					TaskData taskDataByTaskID = Super.GetTaskDataByTaskID(ZhuanZhiDataManager.Inst.ZhuanZhiTaskID);
					if (taskDataByTaskID != null)
					{
						string str = string.Empty;
						TaskVO doingTask = ConfigVO<TaskVO>.Instance.GetData(taskDataByTaskID.DoingTaskID);
						// While target 1 is not met, the label shows its description and progress
						// count. Once it is met, the label points to the destination NPC instead.
						bool targetDone = Super.JugeTaskTargetComplete(doingTask, 1, taskDataByTaskID.DoingTaskVal1);
						if (!targetDone)
						{
							str += this.GetTaskInfoPartStr(taskDataByTaskID, doingTask, 1);
						}
						else
						{
							str += Super.GetTaskDestNPCDesc(doingTask, true);
						}
						this.m_attrTaskLb.text = str;
					}
				}
			}
		}
		else
		{
			this.SetStateActive(1);
			this.m_needLevelLb.text = string.Format(Localization.Get("STR_XUYAODENGJIDADAO7025"), selectedAdvance.NeedLevel);
			if (advanceVO != null)
			{
				this.m_needZhuanZhiLb.text = string.Format(Localization.Get("STR_XUYAOZHUANZHIWEI7026"), advanceVO.AdvanceName);
			}
			else
			{
				this.m_needZhuanZhiLb.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Starts from the target description and appends the progress count in a fixed color. The
	/// count is left off when it is empty or when TargetType1 is 0 or 20.
	/// </summary>
	private string GetTaskInfoPartStr(TaskData taskData, TaskVO taskVO, int TargetID)
	{
		string partText = string.Empty;
		string taskTargetNum = Super.GetTaskTargetNum(taskVO, taskData.DoingTaskVal1, TargetID);
		partText = Super.GetTaskTargetDesc(taskVO, TargetID, true);
		if (!string.IsNullOrEmpty(taskTargetNum) && taskVO.TargetType1 != 0 && taskVO.TargetType1 != 20)
		{
			partText = StringUtil.substitute("{0}{1}", new object[]
			{
				partText,
				Global.GetColorStringForNGUIText(new object[]
				{
					"96a0ac",
					taskTargetNum
				})
			});
		}
		return partText;
	}

	/// <summary>
	/// Shows exactly one of the four status panels for a value from 1 to 4. Any other value hides
	/// them all.
	/// </summary>
	private void SetStateActive(int openIdx)
	{
		this.m_State1.SetActive(openIdx == 1);
		this.m_State2.SetActive(openIdx == 2);
		this.m_State3.SetActive(openIdx == 3);
		this.m_State4.SetActive(openIdx == 4);
	}

	/// <summary>
	/// Pairs each current property name with a display value. Only percent properties that have a
	/// previous list get text: the difference of the two values times 100, with two decimals. For
	/// example, 0.15 now and 0.10 before gives "5.00%". Non-percent properties, and every property
	/// when prev is null, map to an empty string. prev is read by position i, so both lists must be
	/// in the same order, and a repeated property name makes Dictionary.Add throw.
	/// </summary>
	private Dictionary<string, string> GetPropertyPair(ListView<AdvanceVO.ZhuanZhiPropertyData> cur, ListView<AdvanceVO.ZhuanZhiPropertyData> prev)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		bool hasPrev = prev != null;
		for (int i = 0; i < cur.Count; i++)
		{
			AdvanceVO.ZhuanZhiPropertyData zhuanZhiPropertyData = cur[i];
			string empty = string.Empty;
			if (zhuanZhiPropertyData.data.isPercent)
			{
				double curValue = Convert.ToDouble(zhuanZhiPropertyData.propertyVal);
				if (hasPrev)
				{
					double prevValue = Convert.ToDouble(prev[i].propertyVal);
					empty = ((curValue - prevValue) * 100.0).ToString("f2") + "%";
				}
			}
			dictionary.Add(zhuanZhiPropertyData.data.name, empty);
		}
		return dictionary;
	}

	/// <summary>
	/// Refreshes every stage item and redraws the bottom panel for the remembered selection. The
	/// red point shows when the data manager reports that a rune can be learned.
	/// </summary>
	public void RefreshUI()
	{
		for (int i = 0; i < this.items.Count; i++)
		{
			this.items[i].Refresh();
		}
		this.SetBottomInfo(this.curSelectZhuanZhiItem);
		this.m_redPoint.SetActive(ZhuanZhiDataManager.Inst.CanStudyFuWen());
	}
}
