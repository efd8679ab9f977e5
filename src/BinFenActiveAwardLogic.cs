/*
 * Shows a window of exchange offers built from the static ColorfulDuiHuanTable and the server's
 * per-offer limits, and sends an exchange request when an offer's button is pressed. Open loads
 * the layout and asks the server for limit data, or for configuration if the table is not loaded
 * yet. The limit reply arrives through an observer and is kept in _data. Each redraw hides every
 * pooled row, then fills one row per table entry with needed goods, needed currency, rewards and a
 * button whose state and row name show whether the offer can be exchanged. A successful exchange
 * reply patches _data and redraws.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Server.Data;
using AldaRix.Common;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Tools;
using AldaRix.GameFramework.Logic;

/// <summary>
/// 兑换界面
/// </summary>
public class BinFenActiveAwardLogic : SelroRel
{
	/// <summary>
	/// 注册网络通信处理函数: the exchange limits and the answer to an exchange reach the window while it is
	/// open.
	/// </summary>
	protected override void RegisterSocketEvent()
	{
		base.RegisterSocketEvent();
		// Both observers decode the whole bytesData buffer, from offset 0 to its full length, into
		// the reply type before handing it on.
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_CG_GET_EXCHANGE_LIMITS, e => DuiHuanDataBackInfo(DataHelperEx.BytesToObject<ColorfulGiftShopLimitResData>(e.bytesData, 0, e.bytesData.Length)));
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_DUIHUANAWARD, e => SetDataInfo(DataHelperEx.BytesToObject<ColorfulGiftEGRes>(e.bytesData, 0, e.bytesData.Length)));
	}

	protected const string n_BtnHint = "BtnHint";
	protected const string n_Collider = "Collider";
	protected const string n_ActivityTime = "ActivityTime";
	protected const string n_HelpLb = "HelpLb";
	protected const string n_Tip = "Tip";
	protected const string n_FuLiPartZhanLiItem = "FuLiPartZhanLiItem";
	protected const string n_HelpPanel = "HelpPanel";
	protected const string n_panel = "panel";
	protected const string n_Award = "Award";
	
	//子项
	protected const string n_BtnGet = "BtnGet";
	protected const string n_day = "day";
	protected const string n_IconParent = "IconParent";
	protected const string n_item = "item";
	protected const string n_HuoDongTipIcon = "HuoDongTipIcon";
	protected const string n_award = "award";
	protected const string n_opeIcon = "opeIcon";
	protected const string n_count = "count";
	
	protected TMButton m_BtnHint;
	protected TMButton m_Collider;
	protected UILabel m_ActivityTime;
	protected UILabel m_HelpLb;
	protected UILabel m_Tip;
	protected GameObject m_FuLiPartZhanLiItem;
	protected GameObject m_HelpPanel;
	protected UIScrollView m_panel;
	protected UIGrid m_Award;

	/// <summary>
	/// Pool of offer rows; rows are hidden rather than destroyed, so the pool only grows, up to the
	/// largest number of offers ever drawn at once.
	/// </summary>
	private ListView<GameObject> _itemList = new ListView<GameObject>();
	/// <summary>
	/// Last limit data from the server; it stays null until the first reply, and SetDataInfo
	/// ignores exchange results until then.
	/// </summary>
	private ColorfulGiftShopLimitResData _data;
	/// <summary>
	/// Static, so every instance shares it; while it is null, Open requests configuration instead
	/// of limits and ShowPanelDataInfo draws no rows.
	/// </summary>
	public static Dictionary<int, ColorfulDuiHuanTable> colorfulDuiHuanTable;
	
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_BinFen_ActiveAward;
	}
	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	public override void Open()
	{
		// An already open window is closed first, so its coroutines are stopped before the layout
		// is loaded again.
		if (isOpen())
		{
			Close();
		}
		base.Open();
		
		LoadUIByPath(UIConst.UI_BINFENACTIVEAWARD_PATH);
		OpenForm();
		// The request sent depends on whether the offer table is ready; with it loaded, the limits
		// are requested directly.
		if(colorfulDuiHuanTable != null)
			GameInstance.Game.GetDuiHuanDataInfo();
		else//配置表没加载好  不需要重发，服务器会返回
			GameInstance.Game.CMD_SPR_NOTIFY_CONFIG(0);
		
	}
	
    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            // Coroutines run on the panel, so they are stopped before base.Close tears the window
            // down.
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
	}
	
	protected override void InitializeComponent(bool bSuccess)
	{
        if (!bSuccess) { Close(); return; }

		m_BtnHint = GetTMButton(n_BtnHint);
		m_Collider = GetTMButton(n_Collider);
		m_ActivityTime = GetLabel(n_ActivityTime);
		m_HelpLb = GetLabel(n_HelpLb);
		m_HelpLb.text = Localization.Get("BINFENACTIVE_AWARD_ATTRIB");
		m_Tip = GetLabel(n_Tip);
		m_FuLiPartZhanLiItem = GetGameObject(n_FuLiPartZhanLiItem);
		m_HelpPanel = GetGameObject(n_HelpPanel);
		m_panel = GetUIScrollView(n_panel);
		m_Award = GetGrid(n_Award);
		
		m_BtnHint.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtnHintClick);
		m_Collider.MouseLeftButtonUp = new ButtonUpEventHandler(OnColliderClick);
		
		ColorfulActivityTable baseData = BinFenActivityLogic.HuiKuiVO;
		if(baseData != null)
			m_ActivityTime.text = string.Format(Localization.Get("STR_HUODONGSHIJIAN319"), baseData.StartTime.ToString("yyyy.MM.dd"), baseData.EndTime.ToString("yyyy.MM.dd"));
	}

    protected override void OnUILoadFinish(bool bSuccess)
	{
	}

	private void OnBtnHintClick(GameObject go)
	{
		m_HelpPanel.SetActive(true);
	}
	
	private void OnColliderClick(GameObject go)
	{
		m_HelpPanel.SetActive(false);
	}
	
	private void OnBtnGetClick(GameObject go)
	{
		// Exchanges are refused on the client outside the activity period, with a hint and no
		// request sent.
		if(!BinFenActivityLogic.Instance.IsInBinFenTime())
		{
			AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HUODONGYIJIESHU521"));
			return;
		}
		
		// The offer id is read from the name of the button's grandparent, which ShowPanelDataInfo
		// sets to a letter, '|' and the table key; for example "A|7" sends 7.
		GameInstance.Game.DuiHuanAward(Global.SafeConvertToInt32(go.transform.parent.parent.name.Split(new char[]{'|'})[1]));
	}
	
	public void DuiHuanDataBackInfo(ColorfulGiftShopLimitResData data)
	{
		_data = data;
		ShowPanelDataInfo(data);
	}
	
	public void SetDataInfo(ColorfulGiftEGRes data)
	{
		// Only a result with Res 0 is applied, and only when limit data is already held.
		if(_data != null && data.Res == 0)
		{
			// The server's NowRemain is stored as this offer's ShopCount, and the id is marked as
			// exchanged, so the redraw shows the row as done.
			_data.ShopCount[data.ID] = data.NowRemain;
			_data.ExchangeIDList.Add(data.ID);
			ShowPanelDataInfo(_data);
		}
	}
	
	public void ShowPanelDataInfo(ColorfulGiftShopLimitResData data)
	{
		// Every pooled row is hidden first; ItemObjListPool then reactivates rows in order, so
		// rows for entries no longer drawn stay hidden.
		for(int i = 0; i < _itemList.Count; i++)
		{
			_itemList[i].SetActive(false);
		}
		if(colorfulDuiHuanTable == null)
			return;
		
		Dictionary<int, ColorfulDuiHuanTable>.Enumerator enumerator = colorfulDuiHuanTable.GetEnumerator();

		while (enumerator.MoveNext())
		{
			KeyValuePair<int, ColorfulDuiHuanTable> kvp = enumerator.Current;
			
			// Null table values get no row.
			if(kvp.Value != null)
			{
				GameObject itemTm = ItemObjListPool();
				// isOK stays true only if every needed good and the needed currency are held in
				// full.
				bool isOK = true;
				
				TMButton btnGet = GetTMButton(n_BtnGet, itemTm);
				btnGet.MouseLeftButtonUp = new ButtonUpEventHandler((GameObject s) =>
				{
					OnBtnGetClick(s);
				});
				
				UILabel dayNum = GetLabel(n_day, itemTm);
				// Remaining count is benfuxianci minus the server's ShopCount for this key, or
				// minus 0 when no data or key exists; for example 5 with a ShopCount of 2 shows 3.
				dayNum.text = Localization.Get("STR_BENFUZONGDUIHUANCI320") + (kvp.Value.benfuxianci - (data != null && data.ShopCount.ContainsKey(kvp.Key) ? data.ShopCount[kvp.Key] : 0)).ToString();
				
				GameObject iconParent = GetGameObject(n_IconParent, itemTm);
				
				UITable award = GetTable(n_award, itemTm);
				
				// A reused row still holds the icons from its last draw, so they are removed
				// before the row is filled again.
				if(award.transform.childCount > 0)
				{
					for(var i = award.transform.childCount - 1; i >= 0; i--)
					{
						NGUITools.DestroyGameObjectChild(award.gameObject);
					}
				}
				
				List<GoodsData> goodsNeedDatas = kvp.Value.xuqiudaoju;
				for(var i = 0; i < goodsNeedDatas.Count; i++)
				{
					if(goodsNeedDatas[i] == null)
						continue;
					//need
					GoodsIcon iconNeed = GetGoodsIcon();
					GoodsData goodNeedData = goodsNeedDatas[i];
					int curNum = GoodsManager.GetTotalGoodsCountByID(goodNeedData.GoodsID);
					
					// Each good held in a smaller amount than GCount makes the offer unavailable,
					// and its "held/needed" count is drawn in the second color.
					if(curNum < goodNeedData.GCount)
						isOK = false;
					
					iconNeed.goodsData = goodNeedData;
					iconNeed.GoodsNum.text = string.Format("{0}/{1}", curNum, goodNeedData.GCount);
					iconNeed.GoodsNum.gameObject.SetActive(true);
					if(curNum >= goodNeedData.GCount)
						iconNeed.GoodsNum.color = TMUITool.HexToColorEx(0xf0e5dc);
					else
						iconNeed.GoodsNum.color = TMUITool.HexToColorEx(0xf94f4f);
					iconNeed.ZheZhao.gameObject.SetActive(false);
					iconNeed.OnMouseButtonUp = (GameObject s) => { TMTools.ShowTip(iconNeed, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, iconNeed.goodsData, true, null, true, true); };
					
					iconNeed.SetIconParent(award.transform);
					iconNeed.gameObject.transform.localScale = Vector3.one;
				}
				
				// A currency cost is shown only when both its type and amount are positive; its
				// icon uses the goods id that UIHelper maps to that currency type.
				if(kvp.Value.xuqiuhuobiType > 0 && kvp.Value.xuqiuhuobiNumber > 0)
				{
					//need
					GoodsIcon icon = GetGoodsIcon();
					GoodsData goodNeedData = new GoodsData();
					goodNeedData.GoodsID = UIHelper.GetGoodIDByCurrencyType((MoneyTypes)(kvp.Value.xuqiuhuobiType));
					if(Global.GetRoleOwnNumByMoneyType(kvp.Value.xuqiuhuobiType) < kvp.Value.xuqiuhuobiNumber)
						isOK = false;
					
					icon.goodsData = goodNeedData;
					icon.GoodsNum.gameObject.SetActive(true);
					var roleAssetNum = Global.GetRoleOwnNumByMoneyType(kvp.Value.xuqiuhuobiType);
					icon.GoodsNum.text = string.Format("{0}/{1}", roleAssetNum, kvp.Value.xuqiuhuobiNumber);
					if(roleAssetNum >= kvp.Value.xuqiuhuobiNumber)
						icon.GoodsNum.color = TMUITool.HexToColorEx(0xf0e5dc);
					else
						icon.GoodsNum.color = TMUITool.HexToColorEx(0xf94f4f);
					icon.ZheZhao.gameObject.SetActive(false);
					icon.OnMouseButtonUp = (GameObject s) => { TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true); };
					
					icon.SetPartent(award.transform);
					icon.gameObject.transform.localScale = Vector3.one;
				}
				
				// A copy of IconParent goes after the cost icons and before the reward icons
				// inside the same table.
				NGUITools.AddChild(award.gameObject, iconParent);

				List<GoodsData> goodsAwardDatas = kvp.Value.jianglidaoju;
				for(var i = 0; i < goodsAwardDatas.Count; i++)
				{
					if(goodsAwardDatas[i] == null)
						continue;
					//Award
					GoodsIcon iconAward = GetGoodsIcon();
					GoodsData goodAwardData = goodsAwardDatas[i];
					iconAward.goodsData = goodAwardData;
					iconAward.ZheZhao.gameObject.SetActive(false);
					
					iconAward.OnMouseButtonUp = (GameObject s) => { TMTools.ShowTip(iconAward, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, iconAward.goodsData, true, null, true, true); };
					
					iconAward.SetPartent(award.transform);
					iconAward.gameObject.transform.localScale = Vector3.one;
				}
				
				// Rows with a missing item or no remaining count get a disabled button and the
				// "B|" name; rows that pass get an enabled button and the "A|" name.
				if(!isOK || (kvp.Value.benfuxianci - (data != null && data.ShopCount.ContainsKey(kvp.Key) ? data.ShopCount[kvp.Key] : 0)) <= 0)
				{
					btnGet.isEnabled = false;
					btnGet.Text = Localization.Get("STR_DUIHUAN121");
					itemTm.name = "B|" + kvp.Key.ToString();
				}
				else
				{
					btnGet.isEnabled = true;
					btnGet.Text = Localization.Get("STR_DUIHUAN121");
					itemTm.name = "A|" + kvp.Key.ToString();
				}
				// An id already listed in ExchangeIDList overrides both cases above with a
				// disabled "already exchanged" button and the "C|" name.
				if(data != null && data.ExchangeIDList.Contains(kvp.Key))
				{
					btnGet.isEnabled = false;
					btnGet.Text = Localization.Get("STR_YIDUIHUAN321");
					itemTm.name = "C|" + kvp.Key.ToString();
				}
				
				// Each row's table lays out its icons on its next update, while the outer grid is
				// repositioned once after all rows are filled.
				award.repositionNow = true;
			}
		}
		m_Award.Reposition();
	}
	
	private GameObject ItemObjListPool()
	{
		// The first hidden row is reused; a new copy of the row template is made under the grid
		// only when every pooled row is active.
		GameObject item = null;
        for (int j = 0; j < _itemList.Count; j++)
        {
			if(!_itemList[j].activeSelf)
            {
                _itemList[j].SetActive(true);
                return _itemList[j];
            }
		}
		
		item = NGUITools.AddChild(m_Award.gameObject, m_FuLiPartZhanLiItem);
		NGUITools.MarkParentAsChanged(item.gameObject);
		item.SetActive(true);
		_itemList.Add(item);
		
		return item;
	}
}
