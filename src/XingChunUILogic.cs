/*
 * Runs a full-screen window for a daily login-reward activity with id 70. Open sends
 * RequestNYInfo(70) and loads the UI. HandleAllDayInfo receives the elapsed day count, a
 * claimed-days flag and the award configs, assigns each day a state, sorts the days and rebuilds
 * the rows and the date label. Each row's button sends RequestGetNYInfo for its day.
 * HandleServerInfo marks that day claimed on success, re-sorts and redraws the existing rows in
 * place, or shows a hint for known error codes.
 */
using AldaRix.Common;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

public class XingChunUILogic : SelroRel
{
    protected const string n_BtnGet = "BtnGet";
    protected const string n_Award = "Award";
    protected const string n_item = "item";

	private const string NumDay = "NumDay";
	private const string yiwancheng = "yiwancheng";
	private const string XinChunLianXuItem = "XinChunLianXuItem";//预制件
	private const string goods = "goods";
	private const string ActivityTimeLab = "ActivityTimeLab";
	private const string bg = "bg";
	private const string HongDian = "HongDian";

	private UIGrid m_Award;
	private GameObject m_XinChunLianXuItem;//预制件
	private UILabel m_ActivityTimeLab;				//活动时间
	private ShowNetImage m_bg;
	private GameObject m_HongDian;

	/// <summary>
	/// Row objects in the order of xinChunLoginData at the last rebuild; RefreshItem pairs them by
	/// index.
	/// </summary>
	private List<GameObject> mZhanLiItems = new List<GameObject>();

	/// <summary>
	/// Filled only once, from the first non-empty AwardDict; later calls only update states.
	/// </summary>
	private List<XingChunLoginData> xinChunLoginData = new List<XingChunLoginData>();

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindow_XinChunLianXu;
	}

	public override void Open()
	{
		m_bIsFullScreenUI = true;
		// An already open instance is closed first, so reopening starts from a fresh load.
		if (isOpen())
		{
			Close();
		}

		base.Open();
		LoadStaticInfo();
		LoadUIByPath(UIConst.UI_XinChunLianXiu);
		OpenForm();
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{
	}

	protected override void InitializeComponent(bool bSuccess)
	{
		base.InitializeComponent(bSuccess);
		GetComponenet();
	}

	private void GetComponenet()
	{
		m_Award = GetGrid(n_Award);
		m_XinChunLianXuItem = GetGameObject(XinChunLianXuItem);
		m_ActivityTimeLab = GetLabel(ActivityTimeLab);
	}

	private void LoadStaticInfo()
	{
		GameInstance.Game.RequestNYInfo(70);
	}

	/// <summary>
	/// Sorts by state, then by day. With EnableGet 0, DisableGet 1 and HasGet 2, claimable days
	/// come first, locked days next and claimed days last; for example, an unclaimed day 3 sorts
	/// before a claimed day 1. A null entry compares as equal.
	/// </summary>
	private int SortXingChunLoginData(XingChunLoginData data1, XingChunLoginData data2)
	{
		if (data1==null || data2==null)
		{
			return 0;
		}

		if (data1.getState==data2.getState)
		{
			return data1.xinChunVo.Day.CompareTo(data2.xinChunVo.Day);
		}
		else
		{
			return data1.getState.CompareTo(data2.getState);
		}
	}

	private void RefreshStaticInfo()
	{
		LoadItemList();

		NewYearOpenTime openTime = Global.Data.GetOpenTime(70);
		if (openTime != null && !string.IsNullOrEmpty(openTime.fromDate) && !string.IsNullOrEmpty(openTime.toDate))
		{
			// DateTime.Parse throws a FormatException if the configured date strings cannot be
			// parsed.
			DateTime fromTime = System.DateTime.Parse(openTime.fromDate);
			DateTime toTime = System.DateTime.Parse(openTime.toDate);
			
			// The localized string is used as a custom DateTime format for both ends of the range.
			m_ActivityTimeLab.text = fromTime.ToString(Localization.Get("STR_NIANYUERISHI385")) + "-" + toTime.ToString(Localization.Get("STR_NIANYUERISHI385"));
		}
	}

	private void LoadItemList()
	{
		mZhanLiItems.Clear();
		m_Award.Clear();

		if (xinChunLoginData!=null && xinChunLoginData.Count>0)
		{
			for (int i=0; i<xinChunLoginData.Count;i++)
			{
				// Each row is a copy of the template found in GetComponenet, added under the award
				// grid.
				GameObject newItemObj = NGUITools.AddChild(m_Award.gameObject, m_XinChunLianXuItem);
				InitView(newItemObj, xinChunLoginData[i],i);
				newItemObj.SetActive(true);
				mZhanLiItems.Add(newItemObj);
			}
		}

		m_Award.Reposition();
	}

	/// <summary>
	/// Fills one row: the day label, goods icons, state markers, claim button and an entry scale
	/// tween. The index sets the tween delay to 0.3 + index * 0.1 seconds; index 2 gives 0.5 s, and
	/// the -1 passed by RefreshItem gives 0.2 s.
	/// </summary>
	private void InitView(GameObject itemObj, XingChunLoginData data, int index)
	{
		TMButton BtnGet = GetTMButton(n_BtnGet, itemObj);
		GameObject m_item = GetGameObject(n_item, itemObj);

		UILabel NumDayLabel = GetLabel(NumDay, itemObj);
		UIGrid m_goods = GetGrid(goods, itemObj);
		GameObject yiwanchengObj = GetGameObject(yiwancheng, itemObj);
		GameObject HongDianObj = GetGameObject(HongDian, itemObj);
		
		NumDayLabel.text = string.Format(Localization.Get("STR_DITIAN282"), data.xinChunVo.Day);

		ListView<Server.Data.GoodsData> temList = GoodsManager.ParseList(data.xinChunVo.Goods, false);

		if (temList!=null && temList.Count > 0)
		{
			for (int i = 0; i < temList.Count; i++)
			{
				GoodsIcon icon = GetGoodsIcon(temList[i]);

				icon.ZheZhaoHandle = false;

				if (m_goods != null)
					icon.SetPartent(m_goods.transform);

				icon.OnMouseButtonUp = (GameObject s) =>
				{
					TMTools.ShowTip(icon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true);
				};

				// Claimed days get a covering sprite over each reward icon.
				if (data.getState == LoginGetState.HasGet)
				{
					icon.ZheZhao.spriteName = "WuPinKuang_Di01";
					icon.ZheZhao.gameObject.SetActive(true);
				}

				// The check keeps a second UIDragScrollView from being added when the row is
				// refreshed.
				if (icon.gameObject.GetComponent<UIDragScrollView>() == null)
				{
					icon.gameObject.AddComponent<UIDragScrollView>();
				}
			}
		}
		
		if (m_goods != null)
			m_goods.Reposition();

		// The state drives the visuals. EnableGet shows the red dot and an enabled get-award
		// button. DisableGet shows a disabled button with the not-reached label. HasGet hides the
		// button and shows the completed marker.
		HongDianObj.SetActive(data.getState == LoginGetState.EnableGet);
		yiwanchengObj.SetActive(data.getState == LoginGetState.HasGet);

		BtnGet.gameObject.SetActive(data.getState != LoginGetState.HasGet);
		BtnGet.isEnabled = data.getState != LoginGetState.DisableGet;
		BtnGet.Label.text = data.getState != LoginGetState.EnableGet ? Localization.Get("STR_WEIDACHENG265") : Localization.Get("STR_TASK_DAILYTASK_GETAWARD");

		BtnGet.MouseLeftButtonUp = (GameObject s) =>
		{
			// Nothing is sent while the bag is full; only a hint is shown.
			if (GoodsManager.IsBagFull())
			{
				AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGQING2946"));
				return;
			}

			// The lambda captures this row's data, so the request uses the day assigned at the
			// last InitView call.
			GameInstance.Game.RequestGetNYInfo(70, data.xinChunVo.Day);
		};
		TweenScale ts = m_item.GetComponent<TweenScale>();
		ts.delay = 0.3f + index * 0.1f;
		ts.PlayForward();

		// When the scale tween finishes, the goods grid is repositioned and made visible.
		ts.AddOnFinished(() =>
		{
			if (m_goods!=null)
			{
				m_goods.Reposition();
				m_goods.gameObject.SetActive(true);
			}
		});
	}

	private void RefreshItem()
	{
		if (xinChunLoginData!=null && xinChunLoginData.Count>0)
		{
			ReleaseGoodIcons();
			for (int i=0; i<xinChunLoginData.Count;i++)
			{
				// Only rows that already exist are updated; data beyond mZhanLiItems.Count gets no
				// row until the next full rebuild.
				if (mZhanLiItems.Count > i)
					InitView(mZhanLiItems[i], xinChunLoginData[i], -1);
			}
		}
	}

	public void HandleServerInfo(int day, int retCode)
	{
		// A return code of 1 means success. The codes -3, -4, -5 and -8 map to hints, and any
		// other code is ignored.
		if (retCode == 1)
		{
			XingChunLoginData tempData = xinChunLoginData.Find(x => x.xinChunVo != null && x.xinChunVo.Day == day);

			if (tempData != null)
			{
				tempData.getState = LoginGetState.HasGet;
				// The claimed day moves toward the end of the list, so rows are redrawn in the new
				// order instead of keeping their old positions.
				xinChunLoginData.Sort(SortXingChunLoginData);

				RefreshItem();
			}
		}
		else if(retCode == -3)
		{
			Super.HintMainText(Localization.Get("STR_BEIBAOYIMAN4175"));
		}
		else if (retCode == -4)
		{
			Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"));
		}
		else if (retCode == -5)
		{
			Super.HintMainText(Localization.Get("STR_GAIJIANGLIYILINGQU283"));
		}
		else if (retCode == -8)
		{
			Super.HintMainText(Localization.Get("STR_BUZAIHUODONGSHIJIAN284"));
		}
	}

	public void HandleAllDayInfo(int totalDays, int flag, Dictionary<int, NewYearLoginActivityConfigItem> AwardDict)
	{
		// The first call creates one entry per config, each starting as DisableGet.
		if (xinChunLoginData==null || xinChunLoginData.Count == 0)
		{
			if (AwardDict!=null)
			{
				foreach (var item in AwardDict)
				{
					XingChunLoginData newdata = new XingChunLoginData();
					newdata.xinChunVo = item.Value;
					newdata.getState = LoginGetState.DisableGet;
					xinChunLoginData.Add(newdata);
				}
			}
		}

		if (xinChunLoginData!=null && xinChunLoginData.Count>0)
		{
			for (int i = 0; i < xinChunLoginData.Count; i++)
			{
				XingChunLoginData data = xinChunLoginData[i];
				if (data == null || data.xinChunVo == null)
				{
					continue;
				}

				// A day is claimed if flag shares any bit with Global.GetBitValue(Day). Otherwise
				// it is claimable when it is at most totalDays. For example, with totalDays 3 and
				// nothing claimed, day 2 becomes EnableGet and day 5 DisableGet.
				int isGet = flag & Global.GetBitValue(data.xinChunVo.Day);
				if (isGet > 0)
				{
					data.getState = LoginGetState.HasGet;
				}
				else if (data.xinChunVo.Day <= totalDays)
				{
					data.getState = LoginGetState.EnableGet;
				}
				else
				{
					data.getState = LoginGetState.DisableGet;
				}
			}

			xinChunLoginData.Sort(SortXingChunLoginData);
		}

		// Runs even when no data arrived, in which case the grid is only cleared and repositioned.
		RefreshStaticInfo();
	}

	/// <summary>
	/// Pairs one day's config with its claim state, which defaults to DisableGet.
	/// </summary>
	class XingChunLoginData
	{
		public LoginGetState getState = LoginGetState.DisableGet;
		public NewYearLoginActivityConfigItem xinChunVo;
	}

	enum LoginGetState
	{
		EnableGet = 0, //可以领取的
		DisableGet,    //不可以领取
		HasGet,        //已领取
	}
}
