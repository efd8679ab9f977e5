/*
 * A message-box popup that lists award items in a grid; its claim button runs a caller-supplied
 * action and then closes, while the backdrop closes it without running that action.
 * ShowFenHongPanel adds one item to the grid and sets the action to send a claim request for the
 * current role.
 */
using UnityEngine;
using AldaRix.UIEngine;
using System;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

public class AwardPanelUILogic : SelroRel {

	public static AwardPanelUILogic Instance;

	protected const string n_LingQu = "LingQu";
	protected const string n_CanNotLabel = "CanNotLabel";
	protected const string n_CanNot = "CanNot";
	protected const string n_CloseBak = "CloseBak";
	
	protected const string n_AwardGrid = "AwardGrid";
	
	protected TMButton m_LingQu;
	protected UILabel m_CanNotLabel;
	protected GameObject m_CanNot;
	protected GameObject m_CloseBak;
	
	protected UITable m_AwardGrid;
	
	public Action LingQuAction;
	
	/// <summary>
	/// Runs LingQuAction if one is set and then always closes, so a claim click with no action set
	/// just dismisses the panel.
	/// </summary>
	void OnLingQuClick(GameObject go)
	{
		if(LingQuAction != null)
		{
			LingQuAction();
		}
		Close();
	}
	
	public override void Open ()
	{
		m_bIsFullScreenUI = false;
		// Reopening an open panel closes it first, which also clears Instance until the reload
		// finishes.
		if (this.isOpen()) 
		{
			Close();			
		}
		base.Open ();
		LoadUIByPath(UIConst.UI_AwardUIPanel_PATH);
		OpenForm();
	}
	
	protected override void InitializeComponent(bool bSuccess)
	{
		base.InitializeComponent(bSuccess);
		m_LingQu = GetTMButton(n_LingQu);
		m_CanNotLabel = GetLabel(n_CanNotLabel);
		m_CanNot = GetGameObject(n_CanNot);
		m_AwardGrid = GetTable(n_AwardGrid);
		m_CloseBak = GetGameObject(n_CloseBak);
		m_LingQu.MouseLeftButtonUp = OnLingQuClick;
		UIEventListener.Get(m_CloseBak).onClick = delegate(GameObject obj)
		{
			Close();
		};
	}
	
	public override E_UIWindow_Level UIWindowLevel ()
	{
		return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
	}
	
	public override E_UIWindows_Type UIWinowsType ()
	{
		return E_UIWindows_Type.E_UIWindows_AwardPanelUI;
	}
	
	protected override void OnUILoadFinish(bool bSuccess)
	{
		Instance = this;
	}
	
	public override void Close ()
	{
		Instance = null;
		base.Close ();
	}
	
	public void ShowFenHongPanel(int num)
	{
		GoodsData goodsData = new GoodsData();
		goodsData.GoodsID = 7003;
		goodsData.GCount = num;
		GoodsIcon goodsic = GetGoodsIcon(null);
		goodsic.goodsData = goodsData;
		// m_AwardGrid is assigned in InitializeComponent, so this call needs the panel's
		// components bound first.
		goodsic.SetPartent(m_AwardGrid.transform);
		m_AwardGrid.Reposition();
		
		LingQuAction = delegate()
		{
			SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_JIJINFENHONG_TAKE,Global.Data.roleData.RoleID.ToString());
		};
	}
	
}
