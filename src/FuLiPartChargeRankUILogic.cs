/*
 * Shows a ranked activity's leaderboard. SetParam stores the activity entry and builds the date
 * line; Open loads the window; OnUILoadFinish binds the widgets, fills the header and requests the
 * rankings, and Update repeats that request every ten seconds. Each reply passes through
 * FilterRankData, which gives each ranked role one award slot and fills empty slots with
 * placeholders; RefreshItem then reuses or clones one row per slot. The data classes hold the
 * current activity entry, its lazily parsed format strings and the date line, and clear them on
 * Dispose; Close disposes the window's instance and resets the timer.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameFramework;
using Server;
using Server.Data;
using AldaRix.GameFramework.Logic;
using System;
using AldaRix.GameEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Data;

/// <summary>
/// 活跃竞技排行榜
/// </summary>
public class FuLiPartChargeRankData : IDisposable
{
	/// <summary>
	/// 同一时刻只能有一个
	/// </summary>
	public MActivityTabItem curVO;
	/// <summary>
	/// 题材字符串 [玩家积分, 第{0}名（{1}-{2}积分）]
	/// </summary>
	List<string> strList;
	/// <summary>
	/// Parsed from curVO.StringParam on first read and cached until Dispose; stays null while curVO
	/// is null. Index 0 formats the player's own value and index 1 formats the slot's minimum.
	/// </summary>
	public List<string> StrList
	{
		get
		{
			if (strList == null && curVO != null)
			{
				strList = ActivityTabData.GetStringParam(curVO.StringParam);
			}
			return strList;
		}
	}
	/// <summary>
	/// Date-range line built by the window's SetParam and shown by InitStatic.
	/// </summary>
	public string runTime = string.Empty;
	public void Dispose()
	{
		runTime = string.Empty;
		curVO = null;
		if (strList != null)
		{
			strList.Clear();
			strList = null;
		}
	}
	/// <summary>
	/// 过滤显示一样奖励的卡位
	/// </summary>
	/// <param name="mActivityData"></param>
	/// <returns></returns>
	public ListView<MActivityRankItem> FilterRankData(MsgMActivityRsp mActivityData)
	{
		if (mActivityData == null || mActivityData.m_awards == null)
		{
			return null;
		}
		int count = mActivityData.m_awards.Count;
		DictionaryView<int, MActivityRankItem> rankItemDic = new DictionaryView<int, MActivityRankItem>(count);
		if (mActivityData != null && mActivityData.m_activity != null
			&& mActivityData.m_activity.m_rankList != null)
		{
			for (int i = 0; i < mActivityData.m_activity.m_rankList.Count; i++)
			{
				MActivityRankItem rankItem = mActivityData.m_activity.m_rankList[i];
				if (rankItem != null)
				{
					for (int id = ActivityTabData.GetIDbyScore(mActivityData, rankItem); id > 0; id++)
					{
						if (!rankItemDic.ContainsKey(id))
						{
							rankItemDic.Add(id, rankItem);
							break;
						}
						if (id >= count)
						{
							break;
						}
					}
				}
			}
		}
		ListView<MActivityRankItem> rankViews = new ListView<MActivityRankItem>(count);
		MActivityRankItem ranData = null;
		for (int i = 0; i < count; i++)
		{
			if (rankItemDic.ContainsKey(i+1))
			{
				ranData = rankItemDic[i+1];
			}
			else
			{
				ranData = new MActivityRankItem();
				ranData.m_roleName = Localization.Get("STR_XUWEIYIDAI5026");ranData.m_roleValue = 0;
			}
			rankViews.Add(ranData);
		}
		return rankViews;
	}
}
/// <summary>
/// 活跃竞技排行榜
/// </summary>
public class FuLiPartChargeRankUILogic : SelroRel
{
	protected const string n_BtnHint = "BtnHint";
	protected const string n_BtnCharge = "BtnCharge";
	protected const string n_TipsIcon = "TipsIcon";
	protected const string n_Background = "Background";
	protected const string n_Collider = "Collider";
	protected const string n_bg = "bg";
	protected const string n_Bak = "Bak";
	protected const string n_Right = "Right";
	protected const string n_Left = "Left";
	protected const string n_TipsLabel = "TipsLabel";
	protected const string n_TotalCharmTitle = "TotalCharmTitle";
	protected const string n_TotalCharmCount = "TotalCharmCount";
	protected const string n_ActivityTime = "ActivityTime";
	protected const string n_HelpLb = "HelpLb";
	protected const string n_LblTitle = "LblTitle";
	protected const string n_BtnChargeLabel = "BtnChargeLabel";
	protected const string n_FuLiPartCharmItem = "FuLiPartCharmItem";
	protected const string n_GoodPoint = "GoodPoint";
	protected const string n_HelpPanel = "HelpPanel";
	protected const string n_Award = "Award";
	protected const string n_kuang = "kuang";
	protected const string n_zi = "zi";
    protected TMButton m_BtnHint;
    protected TMButton m_BtnCharge;
    protected UISprite m_TipsIcon;
    protected UISprite m_Background;
    protected UISprite m_Collider;
    protected UISprite m_bg;
    protected UISprite m_Bak;
    protected UISprite m_Right;
    protected UISprite m_Left;
    protected UILabel m_TipsLabel;
    protected UILabel m_TotalCharmTitle;
    protected UILabel m_TotalCharmCount;
    protected UILabel m_ActivityTime;
    protected UILabel m_HelpLb;
    protected UILabel m_LblTitle;
    protected UILabel m_BtnChargeLabel;
    protected GameObject m_FuLiPartCharmItem;
    protected GameObject m_GoodPoint;
    protected GameObject m_HelpPanel;
    protected UIGrid m_Award;
    protected ShowNetImage m_kuang;
    protected ShowNetImage m_zi;
	/// <summary>
	/// Shared string builder; it is cleared before and after each use.
	/// </summary>
	private StringBuilderTool sbr;
	private FuLiPartChargeRankData dataView;
	/// <summary>
	/// Seconds between repeated rank requests while the window is open.
	/// </summary>
	const int SendDelta = 10;
	/// <summary>
	/// Time accumulated since the last repeated request; Close resets it.
	/// </summary>
	float m_RankTimeDelta = 0f;

	void OnBtnHintClick(GameObject go)
	{
		ShowHideTool.SetObjActive(m_HelpPanel, true);
	}
	void OnBtnHintClose(GameObject go)
	{
		ShowHideTool.SetObjActive(m_HelpPanel, false);
	}
	/// <summary>
	/// The activity's ranks reach the window while it is open.
	/// </summary>
	protected override void RegisterSocketEvent()
	{
		base.RegisterSocketEvent();
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_INFO, e => RefreshItem(DataHelperEx.BytesToObject<MsgMActivityRsp>(e.bytesData, 0, e.bytesData.Length)));
	}

	/// <summary>
	/// UI类型
	/// </summary>
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_FULIPARTCHARGERANK;
	}
	/// <summary>
	/// UI界面等级
	/// </summary>
	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}
	/// <summary>
	/// Disposes the data holder, so the activity entry and date line set through SetParam are
	/// dropped with it.
	/// </summary>
	public override void Close()
	{
		if (dataView != null)
		{
			dataView.Dispose();
			dataView = null;
		}
		m_RankTimeDelta = 0f;
		base.Close();
	}
	public override void Open()
	{
		m_bIsFullScreenUI = true;
		if (isOpen())
		{
			Close();
		}
		base.Open();
		if (dataView == null)
		{
			dataView = new FuLiPartChargeRankData();
		}
		LoadUIByPath(UIConst.UI_FULIPARTCHARGERANK_PATH);
		OpenForm();
	}
	/// <summary>
	/// Binds the widgets, the help toggle (hint button opens the panel, the collider closes it) and
	/// the header, then sends the first rank request.
	/// </summary>
	protected override void OnUILoadFinish(bool bSuccess)
	{
            m_BtnHint = GetTMButton(n_BtnHint);
            m_BtnCharge = GetTMButton(n_BtnCharge);
            m_TipsIcon = GetSprite(n_TipsIcon);
            m_Background = GetSprite(n_Background);
            m_Collider = GetSprite(n_Collider);
            m_bg = GetSprite(n_bg);
            m_Bak = GetSprite(n_Bak);
            m_Right = GetSprite(n_Right);
            m_Left = GetSprite(n_Left);
            m_TipsLabel = GetLabel(n_TipsLabel);
            m_TotalCharmTitle = GetLabel(n_TotalCharmTitle);
            m_TotalCharmCount = GetLabel(n_TotalCharmCount);
            m_ActivityTime = GetLabel(n_ActivityTime);
            m_HelpLb = GetLabel(n_HelpLb);
            m_LblTitle = GetLabel(n_LblTitle);
            m_BtnChargeLabel = GetLabel(n_BtnChargeLabel);
            m_FuLiPartCharmItem = GetGameObject(n_FuLiPartCharmItem);
            m_GoodPoint = GetGameObject(n_GoodPoint);
            m_HelpPanel = GetGameObject(n_HelpPanel);
            m_Award = GetGrid(n_Award);
            m_kuang = GetNetImage(n_kuang);
            m_zi = GetNetImage(n_zi);

		m_BtnHint.MouseLeftButtonUp = OnBtnHintClick;
		UIEventListener.Get(m_Collider.gameObject).onClick = OnBtnHintClose;
		if (sbr == null)
		{
			sbr = StringBuilderTool.Instance;
		}
		InitStatic();
		SendRankInfoRequest();
	}
	/// <summary>
	/// Shows the date line from SetParam and the top-up button, which opens the recharge window;
	/// the header images need the activity entry.
	/// </summary>
	public void InitStatic()
	{
		m_ActivityTime.text = dataView == null ? string.Empty : dataView.runTime;
		ShowHideTool.SetLocalizationText(m_TipsLabel, "STR_CHARM_TIPS");
		if (m_BtnCharge != null)
		{
			m_BtnCharge.MouseLeftButtonUp = (e) =>
			{
				TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi, true, false, true, true, null);
			};
		}
		if (dataView != null && dataView.curVO != null)
		{
			InitHead(dataView.curVO);
		}
	}
	/// <summary>
	/// Image paths are built from UIConst.PATH_FULI with the entry's background and image names.
	/// The title image is moved only when WorkImage returns non-negative x and y, so a negative
	/// coordinate keeps its layout position.
	/// </summary>
	void InitHead(MActivityTabItem curVO)
	{
		ShowHideTool.SetLocalizationText(m_TipsLabel, curVO.Exclamation);
		ShowHideTool.SetLocalizationText(m_HelpLb, curVO.Question);

		sbr.Clear();
		sbr.AppendFormat(UIConst.PATH_FULI, curVO.Background);
		m_kuang.ShowImage(sbr.ParseString());

		sbr.Clear();
		sbr.AppendFormat(UIConst.PATH_FULI, curVO.Image);
		m_zi.ShowImage(sbr.ParseString());
		sbr.Clear();
		if (!String.IsNullOrEmpty(curVO.Param))
		{
			float x, y;
			ActivityTabData.WorkImage(curVO, out x, out y);
			if (x >= 0 && y >= 0)
			{
				m_zi.transform.localPosition = new Vector3(x, y);
			}
		}
	}
	/// <summary>
	/// Fills the static part of a row: rank number, titles and award icons. Existing icon children
	/// are reused by position and extra ones are created under the award grid. Passing null data to
	/// SetGetCount leaves only the slot-minimum line possible here.
	/// </summary>
	void InitItem(GameObject obj, MsgRankItem vo, int rank)
	{
		UILabel m_PlayerName = GetLabel("GetName", obj);
		UILabel m_GetCount = GetLabel("GetCount", obj);
		UILabel m_RankNum = GetLabel("RankNum", obj);
		UILabel m_RankTitle = GetLabel("RankTitle", obj);
		UIGrid m_Content = GetGrid("award", obj);
		UIGrid m_TextGrid = GetGrid("txtGrid", obj);

		m_RankNum.text = vo == null ? string.Empty : rank.ToString();
		m_RankTitle.text = TMUITool.GetStringByLocalization("STR_RANK_POS");
		m_PlayerName.text = TMUITool.GetStringByLocalization("STR_RANK_NOPRESON");

		bool refresh = SetGetCount(m_GetCount, vo, null);
		if (refresh && m_TextGrid != null)
		{
			m_TextGrid.repositionNow = true;
		}
		#region 奖励内容
		List<GoodsData> m_GoodsList = vo.m_awards;
		if (m_GoodsList != null)
		{
			int i = 0;
			int childCount = (m_Content == null ? 0 : m_Content.transform.childCount);
			foreach (GoodsData goodData in m_GoodsList)
			{
				GoodsIcon item = null;
				if (i < childCount)
				{
					item = (m_Content == null ? null : m_Content.transform.GetChild(i).GetComponent<GoodsIcon>());
				}
				else
				{
					item = GetGoodsIcon(null);
					if (m_Content != null)
					{
						item.SetPartent(m_Content.transform);
					}
				}
				if (item != null)
				{
					item.goodsData = goodData;
					NGUITools.AddMissingComponent<UIDragScrollView>(item.gameObject);
					item.OnMouseButtonUp = ShowTips;
				}
				i++;
			}
		}
		#endregion
	}
	/// <summary>
	/// Returns true only when the label was hidden and has just been shown, so the caller
	/// repositions its text grid once. The player's own value wins when both display and role value
	/// are positive; otherwise the slot minimum is shown if its display value is positive, with
	/// "--" when the minimum is 0 or less.
	/// </summary>
	bool SetGetCount(UILabel m_GetCount, MsgRankItem vo, MActivityRankItem data)
	{
		bool refresh = false;
		if (vo != null)
		{
			if (vo.m_displayRankValue > 0 && data != null && data.m_roleValue > 0)
			{
				sbr.Clear();
				sbr.AppendFormat(dataView.StrList[0], data.m_roleValue.ToString());
				m_GetCount.text = sbr.ParseString();
				sbr.Clear();
				if (!m_GetCount.gameObject.activeSelf)
				{
					m_GetCount.gameObject.SetActive(true);
					refresh = true;
				}
			}
			else if (vo.m_displayMinValue > 0)
			{
				sbr.Clear();
				sbr.AppendFormat(dataView.StrList[1], vo == null || vo.m_minValue <= 0 ? "--" : vo.m_minValue.ToString());
				m_GetCount.text = sbr.ParseString();
				sbr.Clear();
				if (!m_GetCount.gameObject.activeSelf)
				{
					m_GetCount.gameObject.SetActive(true);
					refresh = true;
				}
			}
		}
		return refresh;
	}

	void ShowTips(GameObject s)
	{
		GoodsIcon script = s.GetComponent<GoodsIcon>();
		if (script != null && script.goodsData != null)
		{
			TMTools.ShowTip(script, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, script.goodsData, true, null, true, true);
		}
	}
	/// <summary>
	/// One row per filtered slot. Existing children are reused in order and missing ones are cloned
	/// from the row template. Each row is placed one cellHeight lower than the one before, and its
	/// award entry is read with the 1-based rank as the key.
	/// </summary>
	public void RefreshItem(MsgMActivityRsp mActivityData)
	{
		if (mActivityData == null)
		{
			return;
		}
		if (m_Award != null)
		{
			#region 装备更新
			int childCount = m_Award.transform.childCount;
			ListView<MActivityRankItem> rankViews = dataView.FilterRankData(mActivityData);
			if (rankViews != null)
			{
				int rankIndx = 0;
				foreach (MActivityRankItem rankItem in rankViews)
				{
					GameObject item = null;
					if (rankIndx < childCount)
					{
						item = m_Award.transform.GetChild(rankIndx).gameObject;
					}
					else
					{
						item = NGUITools.AddChild(m_Award.gameObject, m_FuLiPartCharmItem);
					}
					if (item != null)
					{
						item.transform.localPosition = new Vector3(0, -m_Award.cellHeight * rankIndx, 0);
						MsgRankItem itemdata = mActivityData.m_awards[rankIndx + 1];
						InitItem(item, itemdata, rankIndx + 1);
						RefreshItem(item, rankItem, itemdata, rankIndx);
					}
					rankIndx++;
				}
			}
			#endregion
		}
	}
	/// <summary>
	/// Fills the dynamic part of a row. A row whose scale is below 1 plays its scale tween with a
	/// delay of 0.1 s + 0.1 s × index, so the rows pop in one after another (index 2 waits 0.3 s).
	/// </summary>
	private void RefreshItem(GameObject obj, MActivityRankItem data, MsgRankItem vo, int index)
	{
		GameObject itemObj = GetGameObject("item", obj);
		UILabel m_PlayerName = GetLabel("GetName", obj);
		UILabel m_GetCount = GetLabel("GetCount", obj);
		UILabel m_RankNum = GetLabel("RankNum", obj);
		UILabel m_RankTitle = GetLabel("RankTitle", obj);
		UIGrid m_Content = GetGrid("award", obj);
		UIGrid m_TextGrid = GetGrid("txtGrid", obj);

		m_PlayerName.text = data == null ? string.Empty : data.m_roleName;
		bool refresh = SetGetCount(m_GetCount, vo, data);
		if (refresh && m_TextGrid != null)
		{
			m_TextGrid.repositionNow = true;
		}

		if (itemObj.transform.localScale.y < 1)
		{
			var tween = itemObj.GetComponent<TweenScale>();
			tween.delay = (0.1f + index * 0.1f);
			tween.PlayForward();
		}
	}
	/// <summary>
	/// Creates the builder and data holder if needed, because this can run before Open. Only an
	/// MActivityTabItem is accepted. The date line is the colored label closed by NGUI's "[-]" tag,
	/// then "from-to" in yyyy.MM.dd form, with an ended note once the current time is past the end
	/// date.
	/// </summary>
	public override void SetParam(System.Object param)
	{
		if (sbr == null)
		{
			sbr = StringBuilderTool.Instance;
		}
		if (dataView == null)
		{
			dataView = new FuLiPartChargeRankData();
		}
		if (param != null && param is MActivityTabItem)
		{
			MActivityTabItem vo = param as MActivityTabItem;
			if (vo != null)
			{
				dataView.curVO = vo;
				DateTime from = vo.FromDate;
				DateTime to = vo.ToDate;
				DateTime now = Global.GetCorrectDateTime();

				sbr.Clear();
				sbr.Append(UIConst.NewUI_Str_Normal);
				sbr.Append(TMUITool.GetStringByLocalization("STR_HeFuHuoDong_ShangDian_Huodongshijian"));
				sbr.Append("[-]");
				sbr.Append(from.ToString("yyyy.MM.dd"));
				sbr.Append("-");
				sbr.Append(to.ToString("yyyy.MM.dd"));
				if (now > to)
				{
					sbr.Append(Localization.Get("STR_HUODONGYIJIESHU322"));
				}
				dataView.runTime = sbr.ParseString();
				sbr.Clear();
			}
		}
	}
	/// <summary>
	/// Sends nothing until SetParam has stored an activity entry.
	/// </summary>
	private void SendRankInfoRequest()
	{
		if (dataView != null && dataView.curVO != null)
		{
			GameInstance.Game.CMD_SPR_ACTIVITY_GET_INFO(dataView.curVO.ActID);
		}
	}
	public override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		m_RankTimeDelta += deltaTime;
		// Subtracting keeps the overshoot, e.g. 10.3 s sends a request and leaves 0.3 s toward the
		// next one.
		if (m_RankTimeDelta > SendDelta)
		{
			m_RankTimeDelta -= SendDelta;
			SendRankInfoRequest();
		}
	}
}
/// <summary>
/// 体力冲刺-冲榜有礼
/// </summary>
public class FuLiPartCharmData : IDisposable
{
	/// <summary>
	/// 同一时刻只能有一个
	/// </summary>
	public MActivityTabItem curVO;
	/// <summary>
	/// 题材字符串 [玩家积分, 第{0}名（{1}-{2}积分）]
	/// </summary>
	List<string> strList;
	/// <summary>
	/// Repeats the rank data class member for member: this list is parsed lazily from
	/// curVO.StringParam and cached until Dispose.
	/// </summary>
	public List<string> StrList
	{
		get
		{
			if (strList == null && curVO != null)
			{
				strList = ActivityTabData.GetStringParam(curVO.StringParam);
			}
			return strList;
		}
	}
	public string runTime = string.Empty;
	public void Dispose()
	{
		runTime = string.Empty;
		curVO = null;
		if (strList != null)
		{
			strList.Clear();
			strList = null;
		}
	}
	/// <summary>
	/// 过滤显示一样奖励的卡位
	/// </summary>
	/// <param name="mActivityData"></param>
	/// <returns></returns>
	public ListView<MActivityRankItem> FilterRankData(MsgMActivityRsp mActivityData)
	{
		if (mActivityData == null || mActivityData.m_awards == null)
		{
			return null;
		}
		int count = mActivityData.m_awards.Count;
		DictionaryView<int, MActivityRankItem> rankItemDic = new DictionaryView<int, MActivityRankItem>(count);
		if (mActivityData != null && mActivityData.m_activity != null
			&& mActivityData.m_activity.m_rankList != null)
		{
			for (int i = 0; i < mActivityData.m_activity.m_rankList.Count; i++)
			{
				MActivityRankItem rankItem = mActivityData.m_activity.m_rankList[i];
				if (rankItem != null)
				{
					for (int id = ActivityTabData.GetIDbyScore(mActivityData, rankItem); id > 0; id++)
					{
						if (!rankItemDic.ContainsKey(id))
						{
							rankItemDic.Add(id, rankItem);
							break;
						}
						if (id >= count)
						{
							break;
						}
					}
				}
			}
		}
		ListView<MActivityRankItem> rankViews = new ListView<MActivityRankItem>(count);
		MActivityRankItem ranData = null;
		for (int i = 0; i < count; i++)
		{
			if (rankItemDic.ContainsKey(i+1))
			{
				ranData = rankItemDic[i+1];
			}
			else
			{
				ranData = new MActivityRankItem();
				ranData.m_roleName = Localization.Get("STR_XUWEIYIDAI5026");
				ranData.m_roleValue = 0;
			}
			rankViews.Add(ranData);
		}
		return rankViews;
	}
}
