/*
 * Shows a gift window built from the static GetGiftData table. InitializeComponent binds the
 * widgets and calls ShowData, which writes the activity date range, adds one goods icon per award
 * to the grid and then calls RefreshTimes. RefreshTimes compares
 * BinFenActivityLogic.Instance.CurrentBinFenData with GetGiftData.LimitValue to set the progress
 * label, its colour, the get button and the tip icon. Clicking the button sends GetBinFenAwardData
 * only inside the activity time, and the CMD_SPR_GETBINFENAWARDDATA observer calls RefreshTimes
 * again while the window is open. If GetGiftData is null when the window loads, no icons or
 * progress are shown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using UnityEngine.Events;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using Server.Data;

public class BinFenGetGiftLogic : SelroRel
{
	/// <summary>
	/// 注册网络通信处理函数: the gift data reach the window while it is open.
	/// </summary>
	protected override void RegisterSocketEvent()
	{
		base.RegisterSocketEvent();
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GETBINFENAWARDDATA, e => NetDataCallBack());
	}

	protected const string n_BtnGet = "BtnGet";
	protected const string n_TIME = "TIME";
	protected const string n_kuang = "kuang";
	protected const string n_item1 = "item1";
	protected const string n_HuoDongTipIcon = "HuoDongTipIcon";
	protected const string n_grid = "grid";
	protected const string n_PnlPanel = "PnlPanel";

	protected TMButton m_BtnGet;
	protected UILabel m_TIME;
	protected UILabel HuoDongTime;
	protected GameObject m_kuang;
	protected GameObject m_item1;
	protected GameObject m_HuoDongTipIcon;
	protected UIGrid m_grid;

	private TMButton BtnHint;
	private GameObject HelpPanel;
	private GameObject HelpCollider;
	private UILabel HelpLb;

	/// <summary>
	/// Static, so it is shared by every instance and must be assigned by other code before the
	/// window loads; ShowData and RefreshTimes both return early without it.
	/// </summary>
	public static ColorfulGiftTable GetGiftData;

	public BinFenGetGiftLogic()
	{
	}

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_BinFen_GetGift;
	}
	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}
	public override void Open()
	{
		// Reopening an open window closes it first, so the layout is loaded and initialised again
		// from scratch.
		if (isOpen())
		{
			Close();
		}

		base.Open();
		LoadUIByPath(UIConst.UI_BINFENGETGIFT_PATH);
		OpenForm();
	
	}

	public override void Close()
	{
		if (null != aTmUIPanel)
		{
			// Coroutines run on the panel are stopped before the base close.
			aTmUIPanel.StopAllCoroutines();
		}
		base.Close();
	}

	//Init component;
	protected override void InitializeComponent(bool bSuccess)
	{
		if (!bSuccess)
		{
			Close();
			return;
		}

		m_BtnGet = GetTMButton(n_BtnGet);
		m_TIME = GetLabel(n_TIME);
		m_kuang = GetGameObject(n_kuang);
		m_item1 = GetGameObject(n_item1);
		m_HuoDongTipIcon = GetGameObject(n_HuoDongTipIcon);
		m_HuoDongTipIcon.SetActive(false);
		m_grid = GetGrid(n_grid);
		HuoDongTime = GetLabel("HuoDongTime");

		m_BtnGet.MouseLeftButtonUp = OnBtnGetClick;

		HelpCollider = GetGameObject("HelpCollider");
		HelpPanel = GetGameObject("HelpPanel");
		BtnHint = GetTMButton("BtnHint");
		HelpLb = GetLabel("HelpLb");
		HelpLb.text = Localization.Get("BINFEN_GETGIFT_HELPTXT");

		BtnHint.MouseLeftButtonUp = (go) =>
		{
			HelpPanel.gameObject.SetActive(true);
		};
		UIEventListener.Get(HelpCollider).onClick = (go) =>
		{
			HelpPanel.gameObject.SetActive(false);
		};

		ShowData();
		
		
	}

	private void ShowData()
	{
		ColorfulActivityTable temData = BinFenActivityLogic.HuiKuiVO;
		if (null != temData)
		{
			HuoDongTime.text = temData.StartTime.ToString("yyyy.MM.dd") + "-" + temData.EndTime.ToString("yyyy.MM.dd");
		}

		if (null != GetGiftData)
		{
			List<GoodsData> awardGoods = GetGiftData.AwardGoods;
			if (null != awardGoods && awardGoods.Count > 0)
			{
				// Null entries are skipped, so the grid holds one icon per non-null award.
				foreach (var item in awardGoods)
				{
					if (item != null)
					{
						GoodsIcon icon = GetGoodsIcon(item);
						icon.SetPartent(m_grid.transform);
						icon.OnMouseButtonUp = (GameObject s) =>
						{
							// The tip is built from the icon's own goodsData, so each icon shows
							// the award it was created for.
							TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true);
						};
						// UIDragScrollView lets a drag that starts on the icon move the scroll
						// view around the grid.
						icon.gameObject.AddComponent<UIDragScrollView>();
						// The grid is laid out again after each icon is parented to it.
						m_grid.Reposition();
					}
				}
			}

			RefreshTimes();
		}

		
	}

	public void NetDataCallBack()
	{
		RefreshTimes();
	}

	private void RefreshTimes()
	{
		if (null == GetGiftData)
		{
			return;
		}

		if (null != BinFenActivityLogic.Instance.CurrentBinFenData)
		{
			// The shown count is capped at the limit, e.g. LimitValue 100 and RolePoint 130 show
			// "100/100" in green, and RolePoint 40 shows "40/100" in red.
			m_TIME.text = Mathf.Min(GetGiftData.LimitValue, BinFenActivityLogic.Instance.CurrentBinFenData.RolePoint) + "/" + GetGiftData.LimitValue;
			if (BinFenActivityLogic.Instance.CurrentBinFenData.RolePoint >= GetGiftData.LimitValue)
			{
				m_TIME.color = Color.green;
			}
			else
			{
				m_TIME.color = Color.red;
			}
			// The button is enabled only when the award has not been taken (AwardTaked 0) and the
			// point has reached the limit.
			m_BtnGet.isEnabled = BinFenActivityLogic.Instance.CurrentBinFenData.AwardTaked == 0 && BinFenActivityLogic.Instance.CurrentBinFenData.RolePoint >= GetGiftData.LimitValue;
			if (BinFenActivityLogic.Instance.CurrentBinFenData.AwardTaked == 1)
			{
				m_BtnGet.Text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");
				// A taken award also puts a tick sprite on every icon in the grid.
				SetGetGoodsIcon(true);
			}
		}
		else
		{
			// With no player data the label shows 0 over the limit, using 1 when LimitValue is 0
			// or less.
			m_TIME.text = string.Format("0/{0}", GetGiftData.LimitValue > 0 ? GetGiftData.LimitValue : 1);
			m_BtnGet.isEnabled = false;

		}
		// The tip icon always mirrors whether the button is enabled.
		if (m_BtnGet.isEnabled)
		{
			m_HuoDongTipIcon.SetActive(true);
		}
		else
		{
			m_HuoDongTipIcon.SetActive(false);
		}
	}

	private void SetGetGoodsIcon(bool hasGet)
	{
		if (m_grid != null && m_grid.transform.childCount > 0)
		{
			for (int i = 0; i < m_grid.transform.childCount; i++)
			{
				GoodsIcon icon = m_grid.GetChild(i).GetComponent<GoodsIcon>();
				if (icon != null)
				{
					if (hasGet)
					{
						icon.SelectSprite.gameObject.SetActive(true);
						icon.SelectSprite.alpha = 1f;
						icon.SelectSprite.spriteName = "XuanZhongDuiGou";
					}
					else
					{
						icon.SelectSprite.gameObject.SetActive(false);
					}
				}
			}
		}
	}

	private void OnBtnGetClick(GameObject go)
	{
		// Outside the activity time only a hint is shown and no request is sent.
		if (!BinFenActivityLogic.Instance.IsInBinFenTime())
		{
			Super.HintMainText(Localization.Get("STR_HUODONGYIJIESHU521"), 0, MainHintLogic.HintIconType.Goods);
			return;
		}
		GameInstance.Game.GetBinFenAwardData();
	}

	//refresh form call back;
	protected override void OnUILoadFinish(bool bSuccess)
	{

	}
}
