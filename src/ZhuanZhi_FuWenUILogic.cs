/*
 * Runs the rune window. Refresh builds one ZhuanZhi_FuWenGroup per advance stage of the role's
 * occupation and enables the reset and confirm buttons from data manager state. Confirm gathers
 * the selected rune of each open, unstudied group into one put-on request. Reset checks the safe
 * region and the role's gold against a configured cost, asks for confirmation, and then requests
 * the reset.
 */
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZhuanZhi_FuWenUILogic : SelroRel
{
	private List<ZhuanZhi_FuWenGroup> mGroupItems = new List<ZhuanZhi_FuWenGroup>();

	private const string n_btnReset = "btnReset";

	private TMButton m_btnReset;

	private const string n_btnYes = "btnYes";

	private TMButton m_btnYes;

	private const string n_btnClose = "btnClose";

	private TMButton m_btnClose;

	private const string n_ZhiYeItem = "ZhiYeItem";

	private GameObject m_ZhiYeItem;

	private const string n_costLb = "costLb";

	private UILabel m_costLb;

	private const string n_Grid = "Grid";

	private UIGrid m_Grid;

	private int resetCost;

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_ZhuanZhi_FuWen;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
	}

	public override void Open()
	{
		this.m_bIsFullScreenUI = false;
		if (this.isOpen())
		{
			this.Close();
		}
		base.Open();
		base.LoadUIByPath(UIConst.UI_ZhuanZhiFuWen_PATH);
		this.OpenForm();
	}

	/// <summary>
	/// Replaces the group list with a new empty one, so a later Refresh can add to it.
	/// </summary>
	public override void Close()
	{
		this.mGroupItems.Clear();
		this.mGroupItems = new List<ZhuanZhi_FuWenGroup>();
		base.Close();
	}

	protected override void InitializeComponent(bool bSuccess)
	{
		if (!bSuccess)
		{
			this.Close();
			return;
		}
		this.m_btnReset = base.GetTMButton("btnReset");
		this.m_btnYes = base.GetTMButton("btnYes");
		this.m_btnClose = base.GetTMButton("btnClose");
		this.m_ZhiYeItem = base.GetGameObject("ZhiYeItem");
		this.m_costLb = base.GetLabel("costLb");
		this.m_Grid = base.GetGrid("Grid");
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{
		this.InitCtrl();
		this.InitTextInPrefabs();
		this.Refresh();
	}

	public override void Release()
	{
		base.Release();
	}

	private void InitCtrl()
	{
		this.m_btnReset.MouseLeftButtonUp = new ButtonUpEventHandler(this.OnbtnResetClick);
		this.m_btnYes.MouseLeftButtonUp = new ButtonUpEventHandler(this.OnbtnYesClick);
		this.m_btnClose.MouseLeftButtonUp = new ButtonUpEventHandler(this.OnbtnCloseClick);
	}

	/// <summary>
	/// Reads the reset cost from the FuWenChongZhiCost system parameter. It is shown in one color
	/// when the role's gold is below the cost and in another otherwise. OnbtnResetClick checks gold
	/// against the same resetCost.
	/// </summary>
	private void InitTextInPrefabs()
	{
		this.resetCost = Convert.ToInt32(ConfigSystemParam.GetSystemParamByName("FuWenChongZhiCost", true));
		if (Global.Data.roleData.Gold < this.resetCost)
		{
			this.m_costLb.text = string.Format("[9e2d1e]{0}[-]", this.resetCost);
		}
		else
		{
			this.m_costLb.text = string.Format("[edd79b]{0}[-]", this.resetCost.ToString());
		}
	}

	/// <summary>
	/// Checks run in order. Outside the safe region a hint is shown; with too little gold the
	/// NeedYuanBao guide window opens. Only after both pass does the confirm box appear, and
	/// accepting it sends the reset request.
	/// </summary>
	private void OnbtnResetClick(GameObject go)
	{
		if (!Global.Data.GameScene.Leader.IsInSafeRegion)
		{
			Super.HintMainText(Localization.Get("STR_ZHIYOUZAIANQUANQU7028"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			return;
		}
		if (Global.Data.roleData.Gold < this.resetCost)
		{
			Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null, string.Empty, string.Empty);
			return;
		}
		TMUITool.MessageBox(string.Format(Localization.Get("STR_ZHONGZHIZHIYEFUWEN7029"), this.resetCost), delegate(GameObject e)
		{
			ZhuanZhiDataManager.RequestResetRune();
		}, null, string.Empty, string.Empty, true, -1, null, null, true);
	}

	/// <summary>
	/// Groups that are locked, already studied or have no selected rune are skipped. The request is
	/// sent even when the list ends up empty.
	/// </summary>
	private void OnbtnYesClick(GameObject go)
	{
		List<ZhuanZhiData> list = new List<ZhuanZhiData>();
		for (int i = 0; i < this.mGroupItems.Count; i++)
		{
			ZhuanZhi_FuWenGroup zhuanZhi_FuWenGroup = this.mGroupItems[i];
			if (zhuanZhi_FuWenGroup.IsOpen)
			{
				RuneVO selectedRuneVO = zhuanZhi_FuWenGroup.GetSelectedRuneVO();
				if (selectedRuneVO != null)
				{
					if (!zhuanZhi_FuWenGroup.StudyDone)
					{
						ZhuanZhiData zhuanZhiData = default(ZhuanZhiData);
						zhuanZhiData.id = zhuanZhi_FuWenGroup.GetData().ID;
						zhuanZhiData.fuWenId = selectedRuneVO.ID;
						list.Add(zhuanZhiData);
					}
				}
			}
		}
		ZhuanZhiDataManager.RequestPutOnRune(list);
	}

	private void OnbtnCloseClick(GameObject go)
	{
		TMUITool.UI(E_UIWindows_Type.E_UIWindows_ZhuanZhi_FuWen, false, false, true, true, null);
	}

	/// <summary>
	/// Groups are created in the advance table's enumeration order. A child without the group
	/// component stays in the grid but is not tracked. Reset is enabled only when the data manager
	/// reports at least one advance entry, and confirm only when a rune can be learned.
	/// </summary>
	public void Refresh()
	{
		Occupation arg = (Occupation)Global.Data.roleData.Occupation;
		DictionaryView<int, AdvanceVO> advanceVoListByOccupation = AdvanceVO.GetAdvanceVoListByOccupation(arg);
		NGUITools.DestroyGridChild(this.m_Grid);
		this.mGroupItems.Clear();
		int zhuanZhiLv = Global.Data.ZhuanZhiLv;
		DictionaryView<int, AdvanceVO>.Enumerator enumerator = advanceVoListByOccupation.GetEnumerator();
		while (enumerator.MoveNext())
		{
			KeyValuePair<int, AdvanceVO> current = enumerator.Current;
			GameObject gameObject = NGUITools.AddChild(this.m_Grid.gameObject, this.m_ZhiYeItem);
			ZhuanZhi_FuWenGroup component = gameObject.GetComponent<ZhuanZhi_FuWenGroup>();
			if (component != null)
			{
				component.SetData(current.Value);
				this.mGroupItems.Add(component);
			}
		}
		int zhuanZhiDataCount = ZhuanZhiDataManager.Inst.GetZhuanZhiDataCount();
		this.m_btnReset.isEnabled = (zhuanZhiDataCount > 0);
		this.m_btnYes.isEnabled = ZhuanZhiDataManager.Inst.CanStudyFuWen();
	}
}
