/*
 * Runs a full-screen activity window with up to four reward boxes, a progress slider and the
 * activity's date range, and lets the player claim every available reward at once. SetParam takes
 * the activity tab item and works out the date text, background URLs and elapsed days. Once the UI
 * has loaded, OnUILoadFinish pushes those values into the widgets and asks the server for activity
 * info. The reply comes back through the observer registered in RegisterSocketEvent. The first
 * reply builds the boxes, and later replies compare award states and refresh only the icons that
 * changed, plus the claim button.
 */
using System;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using Server.Data;
using AldaRix.Common;

public class MoJianShiGuiLai : SelroRel
{
	/// <summary>
	/// 注册网络通信处理函数: the activity's data reach the window while it is open.
	/// </summary>
	protected override void RegisterSocketEvent()
	{
		base.RegisterSocketEvent();
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_INFO, e => ResponseActivityData(DataHelperEx.BytesToObject<MsgMActivityRsp>(e.bytesData, 0, e.bytesData.Length)));
	}

	protected const string n_BtnGet = "BtnGet";
	protected const string n_totalLoginDayLb = "totalLoginDayLb";
	protected const string n_lastDayLb = "lastDayLb";
	protected const string n_openTimeLb = "openTimeLb";
	protected const string n_arrowSp = "arrowSp";

	protected const string n_BoxItem1 = "BoxItem1";
	protected const string n_BoxItem2 = "BoxItem2";
	protected const string n_BoxItem3 = "BoxItem3";
	protected const string n_BoxItem4 = "BoxItem4";

	protected const string n_ActivityEndObj = "ActivityEndObj";
	protected const string n_HintInfoObj = "HintInfoObj";

	protected const string n_AwardGrid = "AwardGrid";
	protected const string n_TMSlider = "TMSlider";

	protected const string n_Kuang = "kuang";
	protected const string n_ZI = "Zi";
	protected const string n_AwardObj = "AwardObj";
	protected const string n_ActivityEnd = "ActivityEnd";

	protected const string n_boxSp = "boxSp";
	protected const string n_dayLb = "dayLb";
	protected const string n_selectSp = "selectSp";
	protected const string n_canGetEff = "canGetEff";

	private const int SPECIAL_AWARD_ID = 5;

	protected TMButton m_BtnGet;
	protected UILabel m_totalLoginDayLb;
	protected UILabel m_lastDayLb;
	protected UILabel m_openTimeLb;
	protected UnityEngine.GameObject m_arrowSp;

	protected UnityEngine.GameObject m_BoxItem1;
	protected UnityEngine.GameObject m_BoxItem2;
	protected UnityEngine.GameObject m_BoxItem3;
	protected UnityEngine.GameObject m_BoxItem4;

	protected UnityEngine.GameObject m_ActivityEndObj;
	protected UnityEngine.GameObject m_HintInfoObj;

	protected UIGrid m_AwardGrid;
	protected TMSlider m_TMSlider;

	protected UnityEngine.GameObject m_DoneStateObj;
	protected UnityEngine.GameObject m_NotReachedStateObj;

	protected ShowNetImage m_kuang;
	protected ShowNetImage m_Zi;
	protected UnityEngine.GameObject m_AwardObj;
	protected UnityEngine.GameObject m_ActivityEnd;

	/// <summary>
	/// SetParam or ResponseActivityData clears this when the current time is past the end date.
	/// While it is false, the claim button shows a hint instead of sending a request.
	/// </summary>
	protected bool m_InActivityTime = true;

	private int stateBit;

	private int mTotalLoginDays;

	private int mRemindDays;

	private StringBuilderTool sbr;

	private MActivityTabItem curVO;

	private string time = string.Empty;

	private double lastTime;
	private double totalTime;//活动总共天数

	/// <summary>
	/// SetParam sets this when it finds the activity over. OnUILoadFinish then shows the end marker
	/// even if SetParam ran before m_ActivityEnd was bound.
	/// </summary>
	private bool IsSetTime = false;

	private float[] percentPoint = new float[] { 0f, 17f / 100, 377f / 1000, 68f / 100, 1f };

	/// <summary>
	/// Holds the per-reward role state, keyed like the reward config passed to InitAllItem.
	/// UpdateItemData replaces it wholesale on each later reply.
	/// </summary>
	private Dictionary<int, MActivityRoleAchievement> MoJianShiActivityData = new Dictionary<int, MActivityRoleAchievement>();
	private bool inited;
	/// <summary>
	/// Holds the largest condition1 among the reward entries and serves as the slider's
	/// denominator. It stays 0 until InitAllItem has run.
	/// </summary>
	private int contionMax;
	/// <summary>
	/// Comes from the first reward entry whose ActID is positive and is sent with claim requests.
	/// While it is 0, claiming is blocked.
	/// </summary>
	private int ActId;

	private string kuangStr = string.Empty;
	private string ziStr = string.Empty;

	private DictionaryView<int, UnityEngine.GameObject> mTotalSignItemList = new DictionaryView<int, UnityEngine.GameObject>();

	private Dictionary<int, bool> mGiftReceiveStates = new Dictionary<int, bool>();

	private int curSelecID = -1;

	/// <summary>
	/// Maps each reward key to its goods icon. RefreshItem matches positions in this dictionary's
	/// enumeration against the positions UpdateItemData returns.
	/// </summary>
	private Dictionary<int, GoodsIcon> GoodsIconDict = new Dictionary<int, GoodsIcon>();
	/// <summary>
	/// Holds the achievement ids now in the available state. The claim button sends this whole list
	/// at once.
	/// </summary>
	private List<int> SingleId = new List<int>();

	private List<int> NeedRefreshId = new List<int>();

	private bool IsOver
	{
		get
		{
			return mRemindDays < 0;
		}
	}
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_MoJianShiGuiLai;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	public override void Open()
	{
		// Closing first makes a repeated Open rebuild the window rather than start a second load
		// on top.
		if (isOpen())
		{
			Close();
		}
		base.Open();
		LoadUIByPath(UIConst.UI_FULI_MOJianShiGuiLai);
		OpenForm();
	}

	public override void Close()
	{
		if (mTotalSignItemList != null)
		{
			mTotalSignItemList.Clear();
			mTotalSignItemList = null;
		}

		if (aTmUIPanel != null)
		{
			aTmUIPanel.StopAllCoroutines();
		}
		if (sbr!=null)
		{
			sbr.Clear();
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
		m_BtnGet = GetTMButton(n_BtnGet);
		m_totalLoginDayLb = GetLabel(n_totalLoginDayLb);
		m_lastDayLb = GetLabel(n_lastDayLb);
		m_openTimeLb = GetLabel(n_openTimeLb);
		m_arrowSp = GetGameObject(n_arrowSp);

		m_BoxItem1 = GetGameObject(n_BoxItem1);
		m_BoxItem2 = GetGameObject(n_BoxItem2);
		m_BoxItem3 = GetGameObject(n_BoxItem3);
		m_BoxItem4 = GetGameObject(n_BoxItem4);

		m_ActivityEndObj = GetGameObject(n_ActivityEndObj);
		m_HintInfoObj = GetGameObject(n_HintInfoObj);

		m_AwardGrid = GetGrid(n_AwardGrid);
		m_TMSlider = GetTMSlider(n_TMSlider);

		m_kuang = GetNetImage(n_Kuang);
		m_Zi = GetNetImage(n_ZI);
		m_ActivityEnd = GetGameObject(n_ActivityEnd);

		m_DoneStateObj = GetGameObject("DoneStateObj");
		m_NotReachedStateObj = GetGameObject("NotReachedStateObj");
		m_AwardObj = GetGameObject(n_AwardObj);
		m_BtnGet.MouseLeftButtonUp = OnBtnGetClick;

		UIEventListener.Get(m_BoxItem1).onClick = OnBoxItemClick;
		UIEventListener.Get(m_BoxItem2).onClick = OnBoxItemClick;
		UIEventListener.Get(m_BoxItem3).onClick = OnBoxItemClick;
		UIEventListener.Get(m_BoxItem4).onClick = OnBoxItemClick;
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{
		if (m_AwardObj != null)
		{
			m_AwardObj.gameObject.SetActive(false);
		}

		if (m_ActivityEnd != null)
		{
			if (!IsSetTime)
			{
				m_ActivityEnd.gameObject.SetActive(false);
			}
			else
			{
				m_ActivityEnd.gameObject.SetActive(true);
			}
			
		}

		m_openTimeLb.text = time;

		RefreshSliderBar(lastTime, totalTime);

		RefrshBackGround();

		// Relies on SetParam having stored an MActivityTabItem before loading finishes. The reply
		// arrives through ResponseActivityData.
		CRequest(curVO.ActID);
	}

	void OnBoxItemClick(UnityEngine.GameObject go)
	{
	}

	void OnBtnGetClick(UnityEngine.GameObject go)
	{
		if (!m_InActivityTime)
		{
			Super.HintMainText(Localization.Get("STR_BUZAIHUODONGSHIJIAN360"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			return;
		}
		// A claim is sent only when an activity id is known and at least one reward is available.
		if(ActId != 0 && SingleId.Count != 0)
			GameInstance.Game.CMD_SPR_ACTIVITY_AWARDS(ActId, SingleId);
	}



	void RefreshSliderBar(double last, double totalDays)
	{
		// Guards against a zero divisor or an unset activity: totalTime stays 0 until SetParam
		// computes the date span, and contionMax stays 0 until InitAllItem finds a reward
		// condition.
		if (m_TMSlider != null && totalTime != 0 && contionMax != 0)
		{
			// Partial days count as whole days. For example, 3.2 elapsed days become 4, and with
			// contionMax 7 the slider sits at 4/7, about 0.57.
			last = Math.Ceiling(last);
			m_TMSlider.value = (float)(last / contionMax);
		}
	}

	void RefrshBackGround()
	{
		if (m_kuang != null)
		{
			m_kuang.URL = kuangStr;
		}
		if (m_Zi != null)
		{
			m_Zi.URL = ziStr;
		}
	}

	public override void SetParam(object param)
	{
		if (sbr==null)
		{
			sbr = StringBuilderTool.Instance;
		}
		if (param != null && param is MActivityTabItem)
		{
			curVO = param as MActivityTabItem;
			if (curVO != null)
			{
				DateTime fromDate = curVO.FromDate;
				DateTime toDate = curVO.ToDate;
				DateTime nowTime = Global.GetCorrectDateTime();
				sbr.Clear();
				// The text uses label color markup: the title in the normal color, then the date
				// range in white, each closed by [-].
				sbr.Append(UIConst.NewUI_Str_Normal);
				sbr.Append(Localization.Get("STR_HUODONGSHIJIAN459"));
				sbr.Append("[-]");
				sbr.Append("[FFFFFF]");
				sbr.Append(fromDate.ToString("yyyy.MM.dd"));
				sbr.Append("-");
				sbr.Append(toDate.ToString("yyyy.MM.dd"));
				sbr.Append("[-]");
				m_InActivityTime = true;
				if (nowTime > toDate)
				{
					sbr.Append(Localization.Get("STR_HUODONGYIJIESHU322"));
					m_InActivityTime = false;
					IsSetTime = true;
					// m_ActivityEnd is still null if the UI has not loaded yet; IsSetTime carries
					// the ended state to OnUILoadFinish.
					if (m_ActivityEnd != null)
					{
						m_ActivityEnd.gameObject.SetActive(true);
					}

					if (m_AwardObj != null)
					{
						m_AwardObj.gameObject.SetActive(false);
					}
				}
				string dateText = sbr.ParseString();
				time = dateText;

				kuangStr = string.Format(UIConst.PATH_FULI, curVO.Background);
				ziStr = string.Format(UIConst.PATH_FULI, curVO.Image);

				// For example, a start 3.5 days ago on a 7-day span gives lastTime 3.5 and
				// totalTime 7.
				lastTime = nowTime.Subtract(fromDate).TotalDays;
				totalTime = (toDate.Subtract(fromDate)).TotalDays;

				RefrshBackGround();
			}
		}
	}

	private void ClickGetBtn(UnityEngine.GameObject go)
	{
	}

	// 请求活动内容
	private void CRequest(int id)
	{
		GameInstance.Game.CMD_SPR_ACTIVITY_GET_INFO(id);
	}

	// 返回活动内容
	public void ResponseActivityData(MsgMActivityRsp vActivityData)
	{
		if (vActivityData == null || vActivityData.m_mwReturn == null)
		{
			MUDebug.LogError("服务器传输数据错误");
			return;
		}

		if (vActivityData.m_roleActivity == null || vActivityData.m_roleActivity.m_achievements == null)
		{
			MUDebug.LogError("服务器传输数据错误");
			return;
		}

		// The server's end date can also mark the activity over; nothing here sets the flag back
		// to true.
		if (vActivityData.m_activity != null)
		{
			DateTime toDate = vActivityData.m_activity.m_endDate;
			DateTime nowTime = Global.GetCorrectDateTime();

			if (nowTime > toDate)
			{
				m_InActivityTime = false;
			}
		}

		if (m_InActivityTime)
		{
			m_BtnGet.Text = Localization.Get("STR_QUANBULINGQU688");
		}

		// The first reply builds the boxes and icons. Later replies only compare award states
		// against the stored data and refresh what changed.
		if (!inited)
		{
			inited = true;
			MoJianShiActivityData = vActivityData.m_roleActivity.m_achievements;
			
			InitAllItem(vActivityData.m_mwReturn);
		}
		else
		{
			List<int> idList = UpdateItemData(vActivityData.m_roleActivity.m_achievements);
			RefreshItem(idList);
			RefreshGetBtn(vActivityData.m_mwReturn.Count);
		}
	}

	/// <summary>
	/// Fills the boxes in the reward dictionary's enumeration order, with entry n going to box n.
	/// Each entry's Name goes to the box's fourth child label, its first award becomes a goods
	/// icon, and its available id goes into SingleId.
	/// </summary>
	private void InitAllItem(Dictionary<int, MsgDataDailyCharge> Dict)
	{
		if (mTotalSignItemList == null)
			mTotalSignItemList = new DictionaryView<int, UnityEngine.GameObject>();

		m_BoxItem1.tag = "1";
		m_BoxItem2.tag = "2";
		m_BoxItem3.tag = "3";
		m_BoxItem4.tag = "4";

		mTotalSignItemList.Add(1, m_BoxItem1);
		mTotalSignItemList.Add(2, m_BoxItem2);
		mTotalSignItemList.Add(3, m_BoxItem3);
		mTotalSignItemList.Add(4, m_BoxItem4);

		int idx = 1;

		SingleId.Clear();

		if (m_AwardObj != null)
		{
			m_AwardObj.gameObject.SetActive(true);
		}

		if (m_ActivityEnd != null)
		{
			m_ActivityEnd.gameObject.SetActive(false);
		}

		var enumerator = Dict.GetEnumerator();
		if (mTotalSignItemList != null)
		{
			while (enumerator.MoveNext())
			{
				var item = mTotalSignItemList[idx];

				var rewards = enumerator.Current.Value.m_awards[0];
				UnityEngine.Transform dayLb = item.transform.GetChild(3);
				if (dayLb != null)
				{
					UILabel label = dayLb.GetComponent<UILabel>();
					label.text = enumerator.Current.Value.Name;
				}
				if (ActId <= 0)
					ActId = enumerator.Current.Value.ActID;

				idx++;
				// A null award list ends the method here, which skips the button and slider
				// refresh below. An empty list only skips this box's icon.
				if (rewards == null) return;
				if (rewards != null && rewards.Count <= 0) continue;

				GoodsIcon gi = GetGoodsIcon(rewards[0]);

				gi.SetPartent(item.transform);
				gi.OnMouseButtonUp = ShowTips;
				MActivityRoleAchievement data = null;
				// Reward config and role state share keys. A reward with no role state still gets
				// an icon, but no tick, and is not added to SingleId.
				MoJianShiActivityData.TryGetValue(enumerator.Current.Key, out data);

				if (data != null && data.m_awardState == (int)MActivityAwardState.MAAS_AVALIABLE)
				{
					SingleId.Add(data.m_id);
				}

				if(data != null)
				RefreshGoodsIconState(gi, data);

				if (!GoodsIconDict.ContainsKey(enumerator.Current.Key))
				{
					GoodsIconDict.Add(enumerator.Current.Key, gi);
				}

				if (enumerator.Current.Value.condition1 >= contionMax)
				{
					contionMax = enumerator.Current.Value.condition1;
				}
			}

		}

		RefreshGetBtn(Dict.Count);

		OnBoxItemClick(m_BoxItem1);

		RefreshSliderBar(lastTime, totalTime);
	}

	private void ShowTips(UnityEngine.GameObject s)
	{
		GoodsIcon gi = s.GetComponent<GoodsIcon>();

		if (gi != null && gi.goodsData != null)
		{
			TMTools.ShowTip(gi, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts,
														gi.goodsData, true);
		}
	}

	/// <summary>
	/// Refreshes the icons whose position in GoodsIconDict's enumeration appears in idList, the
	/// changed positions found by UpdateItemData.
	/// </summary>
	private void RefreshItem(List<int> idList)
	{
		int idx = 0;

		var enumerator = GoodsIconDict.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (idList.Contains(idx))
			{
				GoodsIcon gi = enumerator.Current.Value;
				MActivityRoleAchievement data = null;
				MoJianShiActivityData.TryGetValue(enumerator.Current.Key, out data);

				if(data != null)
				RefreshGoodsIconState(gi, data);
			}
			idx++;
		}
	}

	private void RefreshGoodsIconState(GoodsIcon gi, MActivityRoleAchievement data)
	{
		// Only a received reward changes the icon, by adding a tick; other states leave it as it
		// was.
		if (data.m_awardState == (int)MActivityAwardState.MAAS_RECEIVED)
		{
			gi.SetSelectSprite(true, GoodsIcon.GoodsIconSelectType.DuiGou);
		}
	}

	/// <summary>
	/// Hides the highlight child first, then enables the button and shows the highlight if any
	/// reward is available. Otherwise a received reward disables the button.
	/// </summary>
	private void RefreshGetBtn(int count)
	{
		int idx = -1;

		var canGETSp = this.m_BtnGet.transform.GetChild(1).gameObject;

		if (canGETSp != null)
			canGETSp.SetActive(false);

		if (MoJianShiActivityData != null)
		{
			var enumerator = MoJianShiActivityData.GetEnumerator();
			while (enumerator.MoveNext())
			{
				idx++;
				var data = enumerator.Current;
				// An available reward stops the scan, so it overrides a received reward seen
				// earlier that had disabled the button.
				if (data.Value.m_awardState == (int)MActivityAwardState.MAAS_AVALIABLE)
				{
					if (canGETSp != null)
						canGETSp.SetActive(true);

					m_BtnGet.Text = Localization.Get("STR_QUANBULINGQU688");
					m_BtnGet.isEnabled = true;
					break;
				}
				else
				{
					if (enumerator.Current.Value.m_awardState == (int)MActivityAwardState.MAAS_RECEIVED)
					{
						m_BtnGet.Text = Localization.Get("STR_QUANBULINGQU688");
						m_BtnGet.isEnabled = false;
					}
				}
			}
		}

		// idx ends at the position of the first available reward, or at the entry count minus one
		// if none is available. For example, with five stored entries, none available, and count
		// 4, idx is 4 and the text switches to already claimed.
		if (idx >= count)
		{
			m_BtnGet.Text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");
			m_BtnGet.isEnabled = false;
		}
	}

	/// <summary>
	/// Collects available ids into SingleId and returns the positions whose state differs from the
	/// stored one. Positions count only stored keys that are also present in the reply.
	/// </summary>
	private List<int> UpdateItemData(Dictionary<int, MActivityRoleAchievement> activityData)
	{
		int index = 0;

		NeedRefreshId.Clear();
		SingleId.Clear();

		var enumerator = MoJianShiActivityData.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (activityData.ContainsKey(enumerator.Current.Key))
			{
				var serverData = activityData[enumerator.Current.Key];

				var state = (MActivityAwardState)serverData.m_awardState;

				if (state == MActivityAwardState.MAAS_AVALIABLE)
				{
					SingleId.Add(serverData.m_id);
				}

				if (state != (MActivityAwardState)enumerator.Current.Value.m_awardState)
				{
					NeedRefreshId.Add(index);
				}
				index++;
			}
		}
		enumerator.Dispose();
		// The reply's dictionary replaces the stored one, so keys missing from it drop out of
		// later comparisons.
		MoJianShiActivityData = activityData;

		return NeedRefreshId;
	}
}
