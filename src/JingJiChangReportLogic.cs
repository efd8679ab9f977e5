/*
 * Runs the arena report window. Opening it loads the layout, and InitializeComponent binds the
 * widgets and sends two server requests: one for the role's arena detail and one for its challenge
 * records. The observers registered in RegisterSocketEvent route each reply to DisplayMyInfo or
 * DisplayMyReport. DisplayMyInfo turns ranks into today's and this week's rank movement with up or
 * down arrows. DisplayMyReport clones a template row per record, fills it through GetLabelContent
 * and pads the grid with blank rows. The display methods write into widget fields, so they depend
 * on InitializeComponent having bound them first.
 */
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Data;

public class JingJiChangReportLogic : SelroRel {
	#region 属性
	//upTexture
	private const string Spr_TodayChangeUp = "Spr_TodayChangeUp";
	//downTexture
	private const string Spr_TodayChangeDown = "Spr_TodayChangeDown";
	//upTexture
	private const string Spr_WeekChangeUp = "Spr_WeekChangeUp";
	//downTexture
	private const string Spr_WeekChangeDown = "Spr_WeekChangeDown";
	// Background
	private const string Item_Bak = "Item_Bak";
	// Sprite_Shengli
	private const string Item_SprUp = "Item_SprUp";
	// Sprite_Shibai
	private const string Item_SprDown = "Item_SprDown";
	// lblShengOrShibai
	private const string Item_NowRank = "Item_NowRank";
	// lblPaiMingBuBian
	private const string Item_myRankChange = "Item_myRankChange";
	// lblDangQianMingCiShengJi
	private const string Item_result = "Item_result";
	//LblShengWang
	private const string Lbl_ShengWang = "Lbl_ShengWang";
	//LblLianSheng
	private const string Lbl_LianSheng = "Lbl_LianSheng";
	//LblTodayChange
	private const string Lbl_TodayChange = "Lbl_TodayChange";
	//LblWeekChange
	private const string Lbl_WeekChange = "Lbl_WeekChange";
	// ReportLabel
	private const string Item_Label = "Item_Label";
	//Root/UIGrid/ReportBG/ReportScrollView
	private const string ReportScrollView = "ReportScrollView";
	//Root/UIGrid/ReportBG/ReportScrollView/UIGrid/ReportItem
	private const string ReportItem = "ReportItem";
	// Root/UIGrid/Control/NetImg_Photo
	private const string NetImg_Photo = "NetImg_Photo";
	//Root/UIGrid/ReportBG/ReportScrollView/UIGrid
	private const string GridList = "GridList";
	//Root/UIGrid/Control/CloseBtn
	private const string CloseBtn = "CloseBtn";
	/// <summary>
	/// Filled by InitializeComponent from the names above. The widgets of each report row are
	/// instead looked up inside each clone in DisplayMyReport.
	/// </summary>
	private UISprite m_Spr_TodayChangeUp;
	private UISprite m_Spr_TodayChangeDown;
	private UISprite m_Spr_WeekChangeUp;
	private UISprite m_Spr_WeekChangeDown;
	private UISprite m_Item_Bak;
	private UISprite m_Item_SprUp;
	private UISprite m_Item_SprDown;
	private UILabel m_Item_result;
	private UILabel m_Item_NowRank;
	private UILabel m_Item_myRankChange;
	private UILabel m_Lbl_LianSheng;
	private UILabel m_Lbl_TodayChange;
	private UILabel m_Lbl_WeekChange;
	//reportLabel
	private UILabel m_Item_Label;
	// zhdaoView
	private GameObject m_ReportScrollView;
	//zhanbao 
	private GameObject m_ReportItem;
	// grid
	private UIGrid m_GridList;
	// closeBtn
	private TMButton m_CloseBtn;
	#endregion

	#region 重载函数
	/// <summary>
	/// 注册网络通信处理函数: the arena's detail (JingJiDetailData) and the role's reports
	/// (List<JingJiChallengeInfoData>) that the window asks for as it opens reach it while it is open.
	/// </summary>
	protected override void RegisterSocketEvent()
	{
		// The base registrations are kept. Each reply's whole byte array is deserialized into the
		// type its handler takes, and both handlers ignore a null result.
		base.RegisterSocketEvent();
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_JINGJI_DETAIL, e => DisplayMyInfo(DataHelperEx.BytesToObject<JingJiDetailData>(e.bytesData, 0, e.bytesData.Length)));
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_JINGJI_CHALLENGEINFO, e => DisplayMyReport(DataHelperEx.BytesToObject<List<JingJiChallengeInfoData>>(e.bytesData, 0, e.bytesData.Length)));
	}

	public override E_UIWindows_Type UIWinowsType ()    
	{
		return E_UIWindows_Type.E_UIWindow_JingJiChangReport;
	}

	public override E_UIWindow_Level UIWindowLevel ()     
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
	}

	public override void Open ()   
	{
		// The flag is set before base.Open runs. An already open instance is closed first, so a
		// second Open starts again from the layout load.
		m_bIsFullScreenUI =true;
		if(isOpen()) Close();
		base.Open();
		LoadUIByPath(UIConst.UI_JINGJICHANGREPORT_PATH);
		OpenForm();
	}
		
	protected override void OnUILoadFinish (bool bSuccess)
	{

	}

	public override void Close()
	{
		base.Close();
	}

	/// <summary>
	/// On a failed load the window closes. Otherwise the widgets are bound before the two requests
	/// go out, because the reply handlers write into them. Both requests pass 0 as their extra
	/// argument.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{
		if(!bSuccess){
			Close();
			return;
		}
		m_Spr_TodayChangeUp = GetSprite(Spr_TodayChangeUp);
		m_Spr_TodayChangeDown=GetSprite(Spr_TodayChangeDown);
		m_Spr_WeekChangeUp=GetSprite(Spr_WeekChangeUp);
		m_Spr_WeekChangeDown=GetSprite(Spr_WeekChangeDown);
		m_Item_Bak=GetSprite(Item_Bak);
		m_Item_SprUp = GetSprite(Item_SprUp);
		m_Item_SprDown=GetSprite(Item_SprDown);
		m_Lbl_LianSheng=GetLabel(Lbl_LianSheng);
		m_Lbl_TodayChange=GetLabel(Lbl_TodayChange);
		m_Lbl_WeekChange=GetLabel(Lbl_WeekChange);
		m_Item_Label = GetLabel(Item_Label);
		m_ReportScrollView = GetGameObject(ReportScrollView);
		m_ReportItem = GetGameObject(ReportItem);
		m_GridList = GetGrid(GridList);
		m_CloseBtn = GetTMButton(CloseBtn);
		SpriteJingJiDetailCmd (0);
		SpriteGetChallengeInfoListCmd(0);

		int roleZy = Global.Data.roleData.Occupation;
		int roleXb = Global.Data.roleData.RoleSex;

		int roleScore = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ShengWang);		
		m_CloseBtn.MouseLeftButtonUp = delegate(GameObject s)
		{
			Close();
		};
	}

	/// <summary>
	/// 显示我的竞技场基本信息
	/// </summary>
	/// <param name="data">竞技场基本信息数据对象</param>
	public void DisplayMyInfo(JingJiDetailData data)
	{
		if (data != null)
		{
			m_Lbl_LianSheng.text = data.maxwincount.ToString();
			int todayFloat = 0;
			// todayFloat is old rank minus new rank, so a positive value means the role climbed.
			// With no rank yesterday (-1), a current rank within 1000 counts as a climb from 1001:
			// ranking 950 gives 51.
			if (data.yesterdayrank == -1)
			{
				todayFloat = (data.ranking <= 1000) ? 1001 - data.ranking : 0;
			}
			else
			{
				// yesterdayrank 120 and ranking 100 give 20 up. A yesterday rank beyond 1000 is
				// handled like no rank. The current rank is not capped here, so 900 yesterday and
				// 1200 today give -300.
				todayFloat = (data.yesterdayrank <= 1000) ? data.yesterdayrank - data.ranking : ((data.ranking <= 1000) ? 1001 - data.ranking : 0);
			}
			//今日排名变化
			if (todayFloat == 0)
			{
				// Zero shows the no-change text and hides both arrows. Otherwise the absolute
				// value is shown with the arrow for its sign.
				m_Lbl_TodayChange.text = Localization.Get("STR_ZANWUBIANHUA6158");
				m_Spr_TodayChangeDown.gameObject.SetActive(false);
				m_Spr_TodayChangeUp.gameObject.SetActive(false);
			}
			else if (todayFloat > 0)
			{
				m_Lbl_TodayChange.text = todayFloat.ToString();
				m_Spr_TodayChangeDown.gameObject.SetActive(false);
				m_Spr_TodayChangeUp.gameObject.SetActive(true);
			}
			else
			{
				m_Lbl_TodayChange.text = Mathf.Abs(todayFloat).ToString();
				m_Spr_TodayChangeDown.gameObject.SetActive(true);
				m_Spr_TodayChangeUp.gameObject.SetActive(false);
			}
			// The weekly change caps both ranks at 1001 before subtracting: lastweekrank 800 and
			// ranking 1500 give 800 - 1001 = -201, shown as 201 with the down arrow. lastweekrank
			// -1 uses the same climb-from-1001 rule as today.
			int weekFloat = ((data.lastweekrank == -1) ? ((data.ranking <= 1000) ? 1001 - data.ranking : 0) : ((data.lastweekrank <= 1000) ? data.lastweekrank : 1001) - ((data.ranking <= 1000) ? data.ranking : 1001));
			//周排名变化
			if (weekFloat == 0)
			{
				m_Lbl_WeekChange.text = Localization.Get("STR_ZANWUBIANHUA6158");
				m_Spr_WeekChangeDown.gameObject.SetActive(false);
				m_Spr_WeekChangeUp.gameObject.SetActive(false);
			}
			else if (weekFloat > 0)
			{
				m_Lbl_WeekChange.text = weekFloat.ToString();
				m_Spr_WeekChangeDown.gameObject.SetActive(false);
				m_Spr_WeekChangeUp.gameObject.SetActive(true);
			}
			else
			{
				m_Lbl_WeekChange.text = Mathf.Abs(weekFloat).ToString();
				m_Spr_WeekChangeDown.gameObject.SetActive(true);
				m_Spr_WeekChangeUp.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 显示我的战报列表
	/// </summary>
	/// <param name="list">战报对象列表</param>
	public void DisplayMyReport(List<JingJiChallengeInfoData> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			// Each record gets a fresh clone of the template row under the grid. The clone's own
			// sprites and labels are found by name inside it, and GetLabelContent fills them and
			// returns the main text.
			GameObject ob = NGUITools.AddChild(m_GridList.gameObject, m_ReportItem);
			ob.SetActive(true);
			//emailReportLabel
			GetLabel(Item_Label,ob).text = GetLabelContent(list[i],GetSprite(Item_SprUp, ob), GetSprite(Item_SprDown, ob), GetLabel(Item_result, ob), GetLabel(Item_NowRank, ob), GetLabel(Item_myRankChange, ob));//refreshLabel
			GetSprite(Item_Bak,ob).gameObject.SetActive(i%2 == 0 ? true : false);
		}
		// Pads the grid up to 11 rows: 4 records add 7 blank rows with hidden arrows, and 11 or
		// more add none. The index continues from list.Count, so the even-row background striping
		// carries on.
		for(int i = list.Count;i < 11;i++)
		{
			GameObject emptyItem = NGUITools.AddChild(m_GridList.gameObject,m_ReportItem);
			emptyItem.SetActive(true);
			//emailReportLabel
			GetLabel(Item_Label,emptyItem).text = string.Empty;
			GetSprite(Item_SprUp, emptyItem ).gameObject.SetActive(false);
			GetSprite( Item_SprDown, emptyItem ).gameObject.SetActive(false);
			GetSprite(Item_Bak,emptyItem).gameObject.SetActive(i%2 == 0 ? true : false);
		}
		m_GridList.Reposition();
	}

	/// <summary>
	/// 获取标签内容
	/// </summary>
	/// <param name="data">战报对象</param>
	/// <returns>战报记录内容</returns>
	private string GetLabelContent(JingJiChallengeInfoData data,UISprite up, UISprite down, UILabel resultLabel, UILabel currRankLabel, UILabel rankChange)
	{
		string label = string.Empty;
		// A negative value means no rank after the fight, and the rank text becomes the
		// STR_MINGHOU6159 string. Otherwise the value is capped at 1001, so 1350 shows as 1001.
		bool isMingHou = data.value < 0;
		string newrank = isMingHou ? Localization.Get("STR_MINGHOU6159") : ((data.value <= 1000) ? data.value : 1001).ToString();
		string currRank = (!isMingHou) ? ("[8DACC8]" + Localization.Get("STR_DANGQIANMINGCISHI6161") + newrank) : ("[8DACC8]" + Localization.Get("STR_DANGQIANMINGCI6160") + newrank);

		// zhanbaoType chooses the sentence order and which row widgets change: types 0 and 1 put
		// the challenge text before the opponent's name, 2 and 3 after it. Any other type leaves
		// the row widgets untouched and returns an empty string.
		switch (data.zhanbaoType)
		{
			case 0://发起挑战并胜利
				// A win with an unchanged rank, or with no previous rank (oldvalue -1), shows the
				// no-change text and no arrow.
				if (data.value == data.oldvalue)
				{
					label = string.Format(Global.GetLang("{0} {1}"), "[8DACC8]" + Localization.Get("STR_NITIAOZHAN657") + "[-]", "[f1cc72]" + data.challengeName + "[-]");
					rankChange.text = Localization.Get("STR_PAIMINGBUBIAN6162");
					currRankLabel.text = currRank;
					resultLabel.text = Localization.Get("STR_CHENGGONG6163");
					resultLabel.color = TMUITool.HexToColorEx(0x7AE47A);
					up.gameObject.SetActive(false);
					down.gameObject.SetActive(false);
				} else if (data.oldvalue == -1)
				{
					label = string.Format(Global.GetLang("{0} {1}"), "[8DACC8]" + Localization.Get("STR_NITIAOZHAN657") + "[-]", "[f1cc72]" + data.challengeName + "[-]");
					rankChange.text = Localization.Get("STR_PAIMINGBUBIAN6162");
					currRankLabel.text = currRank;
					resultLabel.text = Localization.Get("STR_CHENGGONG6163");
					resultLabel.color = TMUITool.HexToColorEx(0x7AE47A);
					up.gameObject.SetActive(false);
					down.gameObject.SetActive(false);
				} 
				else 
				{
					label = string.Format(Global.GetLang("{0} {1}"), "[8DACC8]" + Localization.Get("STR_NITIAOZHAN657") + "[-]", "[f1cc72]" + data.challengeName + "[-]");
					// Here the climb is the absolute difference between value and oldvalue capped
					// at 1001: oldvalue 1500 and value 980 give 21, shown with the up arrow.
					rankChange.text = (data.oldvalue != -1) ? Mathf.Abs(data.value - ((data.oldvalue <= 1000) ? data.oldvalue : 1001)).ToString() + Localization.Get("STR_MING376") : Mathf.Abs(1001 - data.value).ToString() + Localization.Get("STR_MING376");
					currRankLabel.text = currRank;
					resultLabel.text = Localization.Get("STR_CHENGGONG6163");
					resultLabel.color = TMUITool.HexToColorEx(0x7AE47A);
					up.gameObject.SetActive(true);
					down.gameObject.SetActive(false);
				}
				break;
			case 1://发起挑战并失败
				label = string.Format(Global.GetLang("{0} {1}"), "[8DACC8]" + Localization.Get("STR_NITIAOZHAN657") + "[-]", "[f1cc72]" + data.challengeName + "[-]");
				rankChange.text = Localization.Get("STR_PAIMINGBUBIAN6162");
				currRankLabel.text = currRank;
				resultLabel.text = Localization.Get("STR_SHIBAI4751");
				resultLabel.color = TMUITool.HexToColorEx(0xF94F4F);
				up.gameObject.SetActive(false);
				down.gameObject.SetActive(false);
				break;
			case 2://防守并胜利
				label = string.Format(Global.GetLang("{0} {1}"), "[f1cc72]" + data.challengeName + "[-]","[8DACC8]" + Localization.Get("STR_TIAOZHANLIAONI6165") + "[-]");
				rankChange.text = Localization.Get("STR_PAIMINGBUBIAN6162");
				currRankLabel.text = currRank;
				resultLabel.text = Localization.Get("STR_FANGSHOUCHENGGONG6166");
				resultLabel.color = TMUITool.HexToColorEx(0x7AE47A);
				up.gameObject.SetActive(false);
				down.gameObject.SetActive(false);
				break;
			case 3://防守并失败
				label = string.Format(Global.GetLang("{0} {1}"), "[f1cc72]" + data.challengeName + "[-]", "[8DACC8]" + Localization.Get("STR_TIAOZHANLIAONI6165") + "[-]");
				// A lost defence shows the drop the same way with the down arrow: oldvalue 40 and
				// value 55 give 15.
				rankChange.text = Mathf.Abs(data.value - ((data.oldvalue <= 1000) ? data.oldvalue : 1001)).ToString() + Localization.Get("STR_MING376");
				currRankLabel.text = currRank;
				resultLabel.text = Localization.Get("STR_FANGSHOUSHIBAI6167");
				resultLabel.color = TMUITool.HexToColorEx(0xF94F4F);
				up.gameObject.SetActive(false);
				down.gameObject.SetActive(true);
				break;
			case 4://连胜
				// The streak template receives the name and data.value as its two arguments, and
				// the rank and result labels are blanked.
				label = string.Format(Localization.Get("STR_LIANSHENGCISHUDADAO6168"), "[f1cc72]" + data.challengeName + "[-]",(object)data.value);
				rankChange.text = string.Empty;
				currRankLabel.text = string.Empty;
				resultLabel.text = string.Empty;
				up.gameObject.SetActive(false);
				down.gameObject.SetActive(false);
				break;

		}
		return label;
	}
	#endregion

	//发送场景指令,获得我的挑战列表
	public virtual void SpriteGetChallengeInfoListCmd(int pageIndex)
	{
		// Nothing is sent outside gameplay or without a network object. The payload is the current
		// role ID and pageIndex joined with ':', and the reply returns through the
		// CMD_SPR_JINGJI_CHALLENGEINFO observer.
		if (!Global.Data.PlayGame)
		{
			return;
		}
		if (GameUIFrameLogic.GetInstance().Net == null)
		{
			return;
		}
		string stringWithSplitStr = TMTools.GetStringWithSplitStr(":", new object[]{GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(),(object)pageIndex});
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JINGJI_CHALLENGEINFO, stringWithSplitStr);
	}

	//发送场景指令,获得我的挑战详情
	public virtual void SpriteJingJiDetailCmd(int type)
	{
		// Same guards and payload shape, with type in place of the page index; the reply reaches
		// DisplayMyInfo.
		if (!Global.Data.PlayGame)
		{
			return;
		}
		if (GameUIFrameLogic.GetInstance().Net == null)
		{
			return;
		}
		string stringWithSplitStr = TMTools.GetStringWithSplitStr(":", new object[]{GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(),(object)type});
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JINGJI_DETAIL, stringWithSplitStr);
	}
}
