/*
 * Shows a full-screen window for a level-banded timed dungeon activity and lets the player enter
 * it. Open loads the layout, InitializeComponent binds widgets and buttons, and InitData then
 * sends a server query and picks the first DemonVO row whose level range contains the player's
 * level. That row supplies the map code, entry cap, preparation time, daily start times and
 * rewards, and it starts the TimerOut coroutine. TimerOut rechecks the clock every half second,
 * rewrites the countdown label and sets isTimeToBegin, which the Submit button checks before
 * entering. NotifyHuoDongData fills the record labels, using the MaxEnterNum value stored by
 * InitData.
 */
using System.Collections;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

public class EMoGuangChangLogic : SelroRel
{
	private const string Btn_Help = "Btn_Help";
	private const string Btn_Submit = "Btn_Submit";
	private const string Btn_CloseHelp = "Btn_CloseHelp";
	private const string Spr_HelpBak = "Spr_HelpBak";
	private const string Close_Button = "Close_Button";
	private const string Lbl_ActivityName = "Lbl_ActivityName";
	private const string Lbl_ActivityLeftTime = "Lbl_ActivityLeftTime";
	private const string Lbl_ActivitInfoTitle = "Lbl_ActivitInfoTitle";
	private const string Lbl_ActivitRecordTitle = "Lbl_ActivitRecordTitle";
	private const string Lbl_ActivitAwardTitle = "Lbl_ActivitAwardTitle";
	private const string Lbl_NeedLevel = "Lbl_NeedLevel";
	private const string Lbl_NeedTime_LeftCount = "Lbl_NeedTime_LeftCount";
	private const string Lbl_NeedZhanDouLi = "Lbl_NeedZhanDouLi";
	private const string Lbl_TopRecord = "Lbl_TopRecord";
	private const string Lbl_MyRecord = "Lbl_MyRecord";
	private const string Lbl_ActivityHelp = "Lbl_ActivityHelp";
	private const string Lbl_SecCenterLabel = "Lbl_SecCenterLabel";
	private const string HelpPart = "HelpPart";
	private const string ActivityInfoGrid = "ActivityInfoGrid";
	private const string ActivityRecordGrid = "ActivityRecordGrid";
	private const string ActivityAwardGrid = "ActivityAwardGrid";
	private const string NetImg_AcitvityIcon = "NetImg_AcitvityIcon";

	/// <summary>
	/// Set when the layout finishes loading and cleared in Close, so it is null whenever no loaded
	/// window exists.
	/// </summary>
	public static EMoGuangChangLogic Instance;

	private TMButton m_Btn_Help;
	private TMButton m_Btn_Submit;
	private TMButton m_Btn_CloseHelp;
	private UISprite m_Spr_HelpBak;
	private TMButton m_Close_Button;
	private UILabel m_Lbl_ActivityName;
	private UILabel m_Lbl_ActivityLeftTime;
	private UILabel m_Lbl_ActivitInfoTitle;
	private UILabel m_Lbl_ActivitRecordTitle;
	private UILabel m_Lbl_ActivitAwardTitle;
	private UILabel m_Lbl_NeedLevel;
	private UILabel m_Lbl_NeedTime_LeftCount;
	private UILabel m_Lbl_NeedZhanDouLi;
	private UILabel m_Lbl_TopRecord;
	private UILabel m_Lbl_MyRecord;
	private UILabel m_Lbl_ActivityHelp;
	private UILabel m_Lbl_SecCenterLabel;
	private GameObject m_HelpPart;
	private UIGrid m_ActivityInfoGrid;
	private UIGrid m_ActivityRecordGrid;
	private UIGrid m_ActivityAwardGrid;
	private ShowNetImage m_NetImg_AcitvityIcon;
	/// <summary>
	/// TimerOut compares these values with seconds since midnight, so they act as daily start times
	/// in seconds; its interval search expects them in ascending order.
	/// </summary>
	private List<int> beginTimeList;
	/// <summary>
	/// Seconds after a start time during which entry stays open; TimerOut shows no countdown while
	/// this is zero or less.
	/// </summary>
	private int PrepareTime;
	/// <summary>
	/// Base entry count plus the VIP bonus; NotifyHuoDongData subtracts used entries from it.
	/// </summary>
	private int MaxEnterNum;
	/// <summary>
	/// ID of the matched DemonVO row, used as the dungeon ID on Submit; it stays 0 when no row
	/// matches.
	/// </summary>
	private int _mapCode;
	/// <summary>
	/// Written only by TimerOut; while false, Submit shows a hint instead of entering.
	/// </summary>
	private bool isTimeToBegin;

	public EMoGuangChangLogic()
	{
	}

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_EMoGuangChang;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
	}

	public override void Open()
	{
		m_bIsFullScreenUI = true;

		// Reopening an open window closes it first, which stops the old coroutine and resets the
		// stored activity data before the layout loads again.
		if (isOpen())
		{
			Close();
		}
		base.Open();
		LoadUIByPath(UIConst.UI_ACTIVITY_EMOGUANGCHANG_PATH);
		OpenForm();
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{
		Instance = this;
	}

	public override void Close()
	{
		// Stopping the panel's coroutines ends TimerOut, which otherwise loops forever.
		base.Close();
		
		if (aTmUIPanel != null)
		{
			aTmUIPanel.StopAllCoroutines();
		}
		
		if (beginTimeList != null)
		{
			beginTimeList.Clear();
		}
		PrepareTime = 0;
		MaxEnterNum = 0;
		_mapCode = 0;
		
		Instance = null;
	}

	/// <summary>
	/// On failure the window closes without binding anything. Button handlers and fields are set
	/// before InitData, because InitData writes to the labels and grids found here.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{
		if (!bSuccess)
		{
			Close();
			return;
		}
		m_Btn_Help = GetTMButton(Btn_Help);
		m_Btn_Submit = GetTMButton(Btn_Submit);
		m_Btn_CloseHelp = GetTMButton(Btn_CloseHelp);
		m_Spr_HelpBak = GetSprite(Spr_HelpBak);
		m_Close_Button = GetTMButton(Close_Button);
		m_Lbl_ActivityName = GetLabel(Lbl_ActivityName);
		m_Lbl_ActivityLeftTime = GetLabel(Lbl_ActivityLeftTime);
		m_Lbl_ActivitInfoTitle = GetLabel(Lbl_ActivitInfoTitle);
		m_Lbl_ActivitRecordTitle = GetLabel(Lbl_ActivitRecordTitle);
		m_Lbl_ActivitAwardTitle = GetLabel(Lbl_ActivitAwardTitle);
		m_Lbl_NeedLevel = GetLabel(Lbl_NeedLevel);
		m_Lbl_NeedTime_LeftCount = GetLabel(Lbl_NeedTime_LeftCount);
		m_Lbl_NeedZhanDouLi = GetLabel(Lbl_NeedZhanDouLi);
		m_Lbl_TopRecord = GetLabel(Lbl_TopRecord);
		m_Lbl_MyRecord = GetLabel(Lbl_MyRecord);
		m_Lbl_SecCenterLabel = GetLabel(Lbl_SecCenterLabel);
		m_Lbl_ActivityHelp = GetLabel(Lbl_ActivityHelp);
		m_HelpPart = GetGameObject(HelpPart);
		m_ActivityInfoGrid = GetGrid(ActivityInfoGrid);
		m_ActivityRecordGrid = GetGrid(ActivityRecordGrid);
		m_ActivityAwardGrid = GetGrid(ActivityAwardGrid);
		m_NetImg_AcitvityIcon = GetNetImage(NetImg_AcitvityIcon);
		m_Btn_Help.MouseLeftButtonUp = delegate(GameObject s)
		{
			m_HelpPart.SetActive(true);
		};
		
		m_Btn_CloseHelp.MouseLeftButtonUp = delegate(GameObject s)
		{
			m_HelpPart.SetActive(false);
		};
		
		m_Btn_Submit.MouseLeftButtonUp = delegate(GameObject s) 
		{
			if (!isTimeToBegin)
			{
				Super.HintMainText(Localization.Get("STR_DANGQIANBUSHIHUODONG5077"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return;
			}
			SpriteEnterFuBen(_mapCode);
		};
		m_Close_Button.MouseLeftButtonUp = delegate(GameObject s)
		{
			Close();
		};

		beginTimeList = new List<int>();
		PrepareTime = 0;
		MaxEnterNum = 0;
		_mapCode = 0;
		
		m_Lbl_ActivityName.text = Localization.Get("STR_EMOGUANGCHANG1061");
		m_Lbl_ActivitInfoTitle.text = Localization.Get("STR_HUODONGXINXI");
		m_Lbl_ActivitRecordTitle.text = Localization.Get("STR_HUODONGTONGJI");
		m_Lbl_ActivitAwardTitle.text = Localization.Get("STR_HUODONGJIANGLI");
		m_Lbl_SecCenterLabel.text = string.Empty;
		
		m_NetImg_AcitvityIcon.URL = "NetImages/GameRes/MU2Images/Activity/ChiSeYaoSaiPeiTu.png";
		
		InitData();
	}

	public void InitData()
	{
		// The query is sent before the config lookup, so it goes out even when DemonVO has no
		// data.
		SpriteQureyDaimonSquareInfo();
		PrepareTime = 0;
		
		var list = DemonVO.GetAllData();
		if (list == null)
		{
			return;
		}
		
		m_Lbl_ActivityHelp.text = Localization.Get("STR_JIBAIGUAIWUHUODE277");
		((UIWidget)m_Spr_HelpBak).height = 260;

		// Submit stays disabled, and no timer starts, unless a row matches the player's level.
		m_Btn_Submit.isEnabled = false;
		
		DemonVO vo;
		int count = list.Count;
		for (int i = 0; i < count; ++i)
		{
			vo = list[i];
			int MinLevel = vo.MinLevel;
			int MaxLevel = vo.MaxLevel;
			int level = Global.Data.roleData.Level;
			// Both bounds are inclusive, so level 60 matches a 40–60 row; the break keeps only the
			// first matching row.
			if(level <= MaxLevel && level >= MinLevel)
			{
				_mapCode = vo.ID;
				MaxEnterNum = vo.MaxEnter + VipManager.GetVIPEMoGuangChang();
				int ZhanLi = vo.ZhanLi;
				string Award = vo.Award;
				// int.Parse throws if the configured preparation time is not an integer.
				PrepareTime = int.Parse(vo.PrepareTime);
				string BeginTime = vo.BeginTime;
				beginTimeList = UIHelper.ParserTimeArrayString2(BeginTime);
				
				m_Btn_Submit.isEnabled = true;
				
				m_Lbl_NeedZhanDouLi.text = Global.GetLang(string.Format(Localization.Get("STR_TUIJIANZHANDOULI5079"), ZhanLi));
				m_Lbl_NeedLevel.text = Global.GetLang(string.Format(Localization.Get("STR_JINRUDENGJI281"), Global.SetLevel(MinLevel, true, true), Global.SetLevel(MaxLevel, true, true)));
				
				var goodList = UIHelper.ParseRewardGoodsList(Award, 0, int.MaxValue);
				AddAwardGoods(goodList);
				
				StartCoroutine(TimerOut(), "EMoGuangChangLogic.TimerOut", false);
				
				break;
			}
		}
	}

	private IEnumerator TimerOut()
	{
		// Both start at 0, so on the first pass nextTrigTime <= now always forces the window to be
		// computed.
		var beginTrigTime = 0;
		var nextTrigTime = 0;
		
		while (true)
		{
			if(m_Lbl_ActivityLeftTime == null)
			{
				yield break;
			}
			
			if(beginTimeList == null)
			{
				yield break;
			}
			
			if(beginTimeList.Count == 0)
			{
				yield break;
			}
			
			var now = Global.GetCorrectDateTime();
			// Seconds since midnight; for example, 13:05:30 gives 47130.
			var currTimeTmp = now.Hour * 3600 + now.Minute * 60 + now.Second;
			
			var emptyConfiger = false;
			
			// The window is recomputed only once the current time leaves [beginTrigTime,
			// nextTrigTime).
			if(currTimeTmp < beginTrigTime || nextTrigTime <= currTimeTmp)
			{
				emptyConfiger = false;
				if(beginTimeList == null)
				{
					emptyConfiger = true;
				}
				else
				{
					// With one start time, the window runs from it to its next occurrence, which
					// is tomorrow's (+86400) once today's has passed.
					if(beginTimeList.Count == 1)
					{
						beginTrigTime = beginTimeList[0];
						if(currTimeTmp <= beginTimeList[0])
						{
							nextTrigTime = beginTimeList[0];
						}
						else
						{
							nextTrigTime = beginTimeList[0] + 86400;
						}
					}
					else if(beginTimeList.Count >= 2)
					{
						beginTrigTime = beginTimeList[0];
						nextTrigTime  = beginTimeList[beginTimeList.Count - 1];
						
						// For list [36000, 72000] and now 50000, the loop finds begin 36000 and
						// next 72000.
						if(currTimeTmp >= beginTrigTime && currTimeTmp < nextTrigTime)
						{
							for (int j = 0; j < beginTimeList.Count - 1; ++j)
							{
								if(currTimeTmp >= beginTimeList[j] && currTimeTmp < beginTimeList[j+1])
								{
									beginTrigTime = beginTimeList[j];
									nextTrigTime = beginTimeList[j+1];
									break;
								}
							}
						}
						else
						{
							// Before the first start, the window is yesterday's last start to
							// today's first. After the last start it runs to tomorrow's first:
							// with [36000, 72000] and now 80000, begin is 72000 and next is
							// 122400.
							if(currTimeTmp < beginTrigTime)
							{
								beginTrigTime = nextTrigTime - 86400;
								nextTrigTime = beginTimeList[0];
							}
							else
							{
								beginTrigTime = nextTrigTime;
								nextTrigTime = beginTimeList[0] + 86400;
							}
						}
					}
				}
			}
			
			// With no usable data, the label and isTimeToBegin keep whatever the last tick set.
			if(emptyConfiger)
			{
			}
			else if(PrepareTime <= 0)
			{
			}
			else if(currTimeTmp >= beginTrigTime && beginTimeList.Count == 2 && beginTimeList[1] >= currTimeTmp && currTimeTmp >= beginTimeList[0])
			{
				// Exactly two start times with now between them counts as the activity running:
				// the label counts down to the second time and entry stays closed. This branch is
				// tested before the preparation window, so it takes priority.
				isTimeToBegin = false;
				m_Lbl_ActivityLeftTime.text = "[677880]" + Localization.Get("STR_HUODONGSHENGYUSHIJIAN5081") + "\n[-][3eb431]" + UIHelper.FormatSecs(nextTrigTime - currTimeTmp, "-") + "[-]";
			}
			else if(currTimeTmp >= beginTrigTime && beginTrigTime + PrepareTime >= currTimeTmp)
			{
				// Entry is open for PrepareTime seconds after a start; for begin 36000,
				// PrepareTime 600 and now 36300, it shows 300 seconds left.
				isTimeToBegin = true;
				m_Lbl_ActivityLeftTime.text = "[677880]" + Localization.Get("STR_RUCHANGSHENGYUSHIJIAN5082") + "\n[-][3eb431]" + UIHelper.FormatSecs(beginTrigTime + PrepareTime - currTimeTmp, "-") + "[-]";
			}
			else if(nextTrigTime >= currTimeTmp)
			{
				isTimeToBegin = false;
				// Otherwise the label counts down to the next start, formatted with an empty
				// separator.
				m_Lbl_ActivityLeftTime.text = "[677880]" + Localization.Get("STR_KAIQISHENGYUSHIJIAN5083") + "\n" + UIHelper.FormatSecs(nextTrigTime - currTimeTmp, string.Empty);
			}
			
			yield return new WaitForSeconds(0.5f);
		}
	}

	void AddAwardGoods(List<GoodsData> list)
	{
		// Clearing first keeps a repeated InitData from stacking duplicate icons.
		m_ActivityAwardGrid.ClearListBox();
		
		for (int i = 0; i < list.Count; i++)
		{
			var goodsIcon = GoodIconManager.GetGoodsIcon();
			GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(list[i].GoodsID);
			if (goodvo != null)
			{
				goodsIcon.goodsData = list[i];
				// goodsIcon is declared inside the loop, so each handler shows the tip for its own
				// icon.
				goodsIcon.OnMouseButtonUp = delegate(GameObject s)
				{
					TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsIcon.goodsData, true, null, true, true);
				};
			}
			else
			{
				// Goods missing from GoodVO get only their ID and no tip handler.
				goodsIcon.GoodsId = list[i].GoodsID;
			}
			m_ActivityAwardGrid.AddChildToListBox(goodsIcon);
		}
	}

	public void SpriteQureyDaimonSquareInfo()
	{
		// Returns silently when not in game or when no network object exists; the request carries
		// only the role ID.
		if (!Global.Data.PlayGame)
		{
			return;
		}
		if (GameUIFrameLogic.GetInstance().Net == null)
		{
			return;
		}
		string requestStr = TMTools.GetStringWithSplitStr(":",
		                                                  GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID);
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERYDAIMONSQUAREINFO,
		                                                               requestStr);
	}

	public void SpriteEnterFuBen(int fuBenID)
	{
		if (!Global.Data.PlayGame)
		{
			return;
		}
		// A true result from OnPreChangeMap cancels entry.
		if (PlayZone.OnPreChangeMap(-1, 0))
		{
			return;
		}
		if (GameUIFrameLogic.GetInstance().Net == null)
		{
			return;
		}
		string requestStr = TMTools.GetStringWithSplitStr(":",
		                                                  GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID, fuBenID);
		// Called from Submit with _mapCode.
		GameInstance.Game.SpriteEnterFuBen(fuBenID, true);
	}

	public void NotifyHuoDongData(string nSelfScore, int nEnterNum, string strName, string nTopScore)
	{
		// "-1" and "0" mean there is no record, so the holder name becomes the localized "none"
		// text and the score is blank.
		if ("-1" == nTopScore || "0" == nTopScore || "-1" == strName)
		{
			nTopScore = string.Empty;
			strName = Localization.Get("STR_Common_None");
		}
		
		string myName = Global.Data.roleData.RoleName;
		if ("0" == nSelfScore || "-1" == nSelfScore)
		{
			myName = Localization.Get("STR_Common_None");
			nSelfScore = "0";
		}
		
		// The remaining count is MaxEnterNum - nEnterNum; for 3 and 1 it shows 2 of 3, and it
		// switches to colour code 9e2d1e when the count is exactly zero.
		m_Lbl_NeedTime_LeftCount.text = Global.GetLang(string.Format(Localization.Get("STR_SHENGYUCISHU5084"), MaxEnterNum - nEnterNum, MaxEnterNum, MaxEnterNum - nEnterNum != 0 ? "fff1d4" : "9e2d1e"));
		m_Lbl_TopRecord.text = Global.GetLang(string.Format(Localization.Get("STR_ZUIGAOJIFEN5085"), strName, nTopScore));
		m_Lbl_MyRecord.text = "[677880]" + Localization.Get("STR_WODEJIFEN") + "[-][fff1d4]" + nSelfScore + "[-]";
	}
}
