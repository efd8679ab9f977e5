/*
 * Queues game notifications by type into four sorted lists and shows the front entry of each on
 * its own bottom-bar button (a slot); a fifth button is driven by TouXianUILogic checks instead of
 * a queue. Game events call AddNewHint, UpdateHintState or the Check and On methods, which insert
 * or remove HintData entries. ProcessHintQueue then moves each list's front entry into activeHint1
 * to activeHint4 and repaints that button through SetIconUrl. A click runs HintIconN_Clicked,
 * which acts at once or through a message box; the OnActiveHuntN handlers carry out the action,
 * usually remove the hint with RemoveHint and refresh again. InitializeComponent must run first,
 * because it binds the buttons and backgrounds that SetIconUrl and RemoveHint dereference.
 */
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;


/// <summary>
/// Main-UI level window. The queues and slots are per instance, while the Hint* flags are static.
/// </summary>
public class HintQueueUILogic : SelroRel
	{
	/// <summary>
	/// Numeric order is priority: every list is kept sorted ascending by value and the lowest value
	/// is shown first, so AddPoint (8) shows before TeamInvite (20) on button 2. Inserting a member
	/// in the middle shifts the values of the members after it, and with them their priority.
	/// Values below MaxQueuedHintMsg are queued in the lists; values at or above it are kept in
	/// HintDict.
	/// </summary>
	public enum HintTypes
	{
		YouHua = 0,
		BuChang,
		ZhuanSheng,
		YaoPinTip,
		YaoPinTipMaigc,
		BagFull,
		EquipInvalid,
		FixEquip,
		AddPoint,
		SkillUsedNumFull,
		ZhuanZhi,
		VipGift,
		OnLineGift,
		LevelGift,
		BangHuiTanHe,
		BangHuiHongBao,
		ZiYuanZhaoHui,
		MingXiangAwards,
		Email,
		ChuanGong,
        TeamInvite,
        TeamRequest,
		BangHui,
		HaoYouTianJia,
		Chart,
		ShareYunShi,
		ZhanMengTaskFenXiang,
		QiuHunInfos,

		ShareGift,

		/// <summary>
		/// A boundary, not a hint. Every named hint above, up to ShareGift at 28, falls below it.
		/// </summary>
		MaxQueuedHintMsg = 63,
	}

	/// <summary>
	/// One queued entry. The same object sits in its list and, while shown, in the matching
	/// activeHint field, so reference equality identifies it; RemoveHint(HintData) relies on that
	/// for ChuanGong.
	/// </summary>
	public class HintData
	{
		public	HintTypes		Type;
		public	int				Count;

		/// <summary>
		/// AddNewHint sets it true when the entry is queued; RemoveHint sets it false only for
		/// HintDict entries.
		/// </summary>
		public	bool			Active;
		/// <summary>
		/// Set when the player clicks the button showing this hint. Cleared when the hint leaves
		/// its slot or when the HuanYingSiYuan scene blocks the action.
		/// </summary>
		public	bool			Showing;
		public	bool			Checked;

		public	long			LastTick;

		public	string			Text;
		/// <summary>
		/// Holds AddNewHint's first parameter: a ReqChuanGongData for ChuanGong, a boxed long mail
		/// id for ShareGift. List 4 entries, ShareYunShi and ZhanMengTaskFenXiang get no Tag.
		/// </summary>
		public	object			Tag;
	}

	private	SystemWizardTypes		SystemWizardType;

	/// <summary>
	/// Last skill id passed to OnSkillUsedNumFull, stored even when it is zero or negative.
	/// </summary>
	public	int						SkillID = 0;
	/// <summary>
	/// Child object names looked up in InitializeComponent. Buttons 1 to 4 show the fronts of
	/// HintList1 to HintList4; button 5 shows the ZhuanZhi hint.
	/// </summary>
	private const string BotActivityBtn_1 = "BotActivityBtn_1";
	private const string BotActivityBtn_2 = "BotActivityBtn_2";
	private const string BotActivityBtn_3 = "BotActivityBtn_3";
	private const string BotActivityBtn_4 = "BotActivityBtn_4";
	private const string BotActivityBtn_5 = "BotActivityBtn_5";
	private const string Background1 = "Background1";
	private const string Background2 = "Background2";
	private const string Background3 = "Background3";
	private const string Background4 = "Background4";
	private const string RedPoint5 = "RedPoint5";
	private TMButton m_BotActivityBtn_1;
	private TMButton m_BotActivityBtn_2;
	private TMButton m_BotActivityBtn_3;
	private TMButton m_BotActivityBtn_4;
	private TMButton m_BotActivityBtn_5;
	/// <summary>
	/// Backgrounds 1 to 4 pair with buttons 1 to 4. RemoveHint destroys a background's texture when
	/// its slot is cleared.
	/// </summary>
	private ShowNetImage m_Background1;
	private ShowNetImage m_Background2;
	private ShowNetImage m_Background3;
	private ShowNetImage m_Background4;
	private GameObject m_RedPoint5;
	#region override UIBase

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_HintQueueUI;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_MainUI;
	}

	/// <summary>
	/// Closing first when already open runs Close's tip registrations before the layout is loaded
	/// again.
	/// </summary>
	public override void Open()
	{
		if(isOpen())
		{
			Close();
		}
		base.Open();
		LoadUIByPath(UIConst.UI_HINTQUEUE_PATH);

		OpenForm();		
	}

	/// <summary>
	/// Registers null for the same four activity tip types that InitializeComponent binds to
	/// UpdateHintState, then runs the base close.
	/// </summary>
	public override	void	Close()
	{
		ActivityTipManager.RegActivityTipItem(
			(int)OperActivityChildType.BuChang, null
			);
		ActivityTipManager.RegActivityTipItem(
			(int)OperActivityChildType.OnlineGift, null
			);
		ActivityTipManager.RegActivityTipItem(
			(int)OperActivityChildType.PickUpLevelGift, null
			);
        ActivityTipManager.RegActivityTipItem(
            (int)OperActivityChildType.Trainning, null
            );
		base.Close();
	}
	#endregion
	#region public method

	/// <summary>
	/// HintAddPoint and HintSkillUsedNumFull are only ever set to true here, in OnActiveHunt2.
	/// HintBagFull mirrors the last GoodsManager.IsBagFull result taken in CheckBagItemChange.
	/// </summary>
	public	static	bool			HintAddPoint = false;
	public	static	bool			HintBagFull = false;
	public	static	bool			HintNewPrivateMsg = false;
	public	static	bool			HintSkillUsedNumFull = false;
	public	static	bool			HintEquipInvalid = false;

	/// <summary>
	/// Sorted queues, ascending by HintTypes value. List 1 holds ZiYuanZhaoHui, MingXiangAwards,
	/// Email and QiuHunInfos. List 2 holds AddPoint, SkillUsedNumFull, ChuanGong, TeamInvite,
	/// TeamRequest and HaoYouTianJia. List 3 holds ShareYunShi, ZhanMengTaskFenXiang and ShareGift.
	/// List 4 holds YaoPinTip, YaoPinTipMaigc, BagFull, EquipInvalid, OnLineGift, LevelGift and
	/// BangHuiTanHe. Every type except ChuanGong appears at most once per list.
	/// </summary>
	public		List<HintData>			HintList1 = new List<HintData>();
	public		List<HintData>			HintList2 = new List<HintData>();
	public		List<HintData>			HintList3 = new List<HintData>();
	public		List<HintData>			HintList4 = new List<HintData>();
	public		ShowNetImage			_HintIconUrl;
	/// <summary>
	/// Entries for types at or above MaxQueuedHintMsg, keyed by their int value. AddNewHint creates
	/// them and RemoveHint deactivates them; they are never queued or shown on a button.
	/// </summary>
	public		DictionaryView<int, HintData>	HintDict = new DictionaryView<int,HintData>();

	/// <summary>
	/// The hint each button currently shows, as a reference into its list; null means the slot is
	/// empty. ProcessHintQueue sets them, and RemoveHint and SwtHintState(false) clear them.
	/// </summary>
	private		HintData				activeHint2;
	private		HintData				activeHint1;
	private		HintData				activeHint3;
	private		HintData				activeHint4;

	/// <summary>
	/// Time of the last queue refresh. An unforced ProcessHintQueue runs only when 10 * 1000 have
	/// passed since this value. AddNewHint zeroes it.
	/// </summary>
	private		long					LastCheckHintQueueTick = 700;
	/// <summary>
	/// Read and written only by OnTimer's 4700 gate.
	/// </summary>
	private		long					LastCheckHintConditionTick = 700;

	/// <summary>
	/// Opens the VIP trial tips window when the role's VIP level is below 1 and common int param 20
	/// exists and equals 0.
	/// </summary>
	private		void		VIPTryShow()
	{
		if (Global.Data.roleData.VIPLevel < 1 && Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey(20) && Global.Data.roleData.RoleCommonUseIntPamams[20]==0)
		{

			// The window opens only when it has no instance or is closed, so repeated calls do not
			// reopen it.
			var ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_VIPTeQuanTryUI) as VIPTryGetTipsUILogic;
			if(ui == null || !ui.isOpen())
			{
				TMUITool.UI(E_UIWindows_Type.E_UIWindows_VIPTeQuanTryUI,
				   true,
				   false,
				   true);
			}
		}
		
	}
	
	/// <summary>
	/// Shows the button for a hint type and paints it. The child UISprite gets the sprite name and
	/// is resized with MakePixelPerfect, and all four TMButton state sprites get the same name, so
	/// the icon stays the same on hover, press or disable. The button used must match the list the
	/// type is queued in: list 1 types use button 1, list 2 button 2, list 3 button 3 and list 4
	/// button 4. Types with no case leave the buttons as they are.
	/// </summary>
	public void		SetIconUrl(HintTypes type)
	{
		string	textureName = string.Empty;
		switch (type)
		{
			case HintTypes.BagFull:
				if (!m_BotActivityBtn_4.gameObject.activeSelf)
					m_BotActivityBtn_4.gameObject.SetActive(true);

				var image4 = m_BotActivityBtn_4.gameObject.GetComponentInChildren<UISprite>();
				textureName = "Icon_BeiBaoYiMan";
				image4.spriteName = textureName;
				image4.MakePixelPerfect();

				m_BotActivityBtn_4.normalSprite=textureName;
				m_BotActivityBtn_4.disabledSprite=textureName;
				m_BotActivityBtn_4.hoverSprite=textureName;
				m_BotActivityBtn_4.pressedSprite=textureName;
				m_BotActivityBtn_4.Label.text = Localization.Get("STR_BEIBAOYIMAN4175");
				break;
            case HintTypes.QiuHunInfos:

                if (!m_BotActivityBtn_1.gameObject.activeSelf)
                    m_BotActivityBtn_1.gameObject.SetActive(true);

                var image0 = m_BotActivityBtn_1.gameObject.GetComponentInChildren<UISprite>();
                textureName = "Icon_QiuHun";
                image0.spriteName = textureName;
                image0.MakePixelPerfect();

                m_BotActivityBtn_1.normalSprite = textureName;
                m_BotActivityBtn_1.disabledSprite = textureName;
                m_BotActivityBtn_1.hoverSprite = textureName;
                m_BotActivityBtn_1.pressedSprite = textureName;
                m_BotActivityBtn_1.Label.text = Localization.Get("STR_QIUHUNLIEBIAO158");
                break;
            case HintTypes.MingXiangAwards:
                if (!m_BotActivityBtn_1.gameObject.activeSelf)
                    m_BotActivityBtn_1.gameObject.SetActive(true);

                var image = m_BotActivityBtn_1.gameObject.GetComponentInChildren<UISprite>();
                textureName = "Icon_MingXiang";
                image.spriteName = textureName;
                image.MakePixelPerfect();

				m_BotActivityBtn_1.normalSprite=textureName;
                m_BotActivityBtn_1.disabledSprite = textureName;
                m_BotActivityBtn_1.hoverSprite = textureName;
                m_BotActivityBtn_1.pressedSprite = textureName;
                m_BotActivityBtn_1.Label.text = Localization.Get("STR_MINGXIANGJIANGLI6418");

                break;
            case HintTypes.ChuanGong:
                if (!m_BotActivityBtn_2.gameObject.activeSelf)
                    m_BotActivityBtn_2.gameObject.SetActive(true);

                var image1 = m_BotActivityBtn_2.gameObject.GetComponentInChildren<UISprite>();
                textureName = "Icon_TaskGongXiang";
                image1.spriteName = textureName;
                image1.MakePixelPerfect();

				m_BotActivityBtn_2.normalSprite=textureName;
                m_BotActivityBtn_2.disabledSprite = textureName;
                m_BotActivityBtn_2.hoverSprite = textureName;
                m_BotActivityBtn_2.pressedSprite = textureName;
                m_BotActivityBtn_2.Label.text = Localization.Get("STR_LINGHUNCHUANDAO790");
                break;
			case HintTypes.YaoPinTip:
				// Potion hints also post a main-screen text. ProcessHintQueue calls this again on
				// every refresh while the hint stays at the front of its list, so the text repeats
				// each time.
				Super.HintMainText(Localization.Get("STR_ZHILIAOYAOJIBUZU6419"),0,MainHintLogic.HintIconType.Goods,-1,-1);
			    if (!m_BotActivityBtn_4.gameObject.activeSelf)
			        m_BotActivityBtn_4.gameObject.SetActive(true);

			    var image5 = m_BotActivityBtn_4.gameObject.GetComponentInChildren<UISprite>();
			    textureName = "Icon_HongYaoBuZu";
			    image5.spriteName = textureName;
			    image5.MakePixelPerfect();

				m_BotActivityBtn_4.normalSprite = textureName;
				m_BotActivityBtn_4.disabledSprite = textureName;
				m_BotActivityBtn_4.hoverSprite = textureName;
				m_BotActivityBtn_4.pressedSprite = textureName;
				m_BotActivityBtn_4.Label.text = Localization.Get("STR_HONGYAOBUZU6420");
				break;
            case HintTypes.ZhanMengTaskFenXiang:
                if (!m_BotActivityBtn_3.gameObject.activeSelf)
                    m_BotActivityBtn_3.gameObject.SetActive(true);

                var image2 = m_BotActivityBtn_3.gameObject.GetComponentInChildren<UISprite>();
                textureName = "Icon_TiShi";
                image2.spriteName = textureName;
                image2.MakePixelPerfect();

                m_BotActivityBtn_3.normalSprite = textureName;
                m_BotActivityBtn_3.disabledSprite = textureName;
                m_BotActivityBtn_3.hoverSprite = textureName;
                m_BotActivityBtn_3.pressedSprite = textureName;
                m_BotActivityBtn_3.Label.text = Localization.Get("STR_RENWUFENXIANG808");
                break;
            case HintTypes.ShareYunShi:
                if (!m_BotActivityBtn_3.gameObject.activeSelf)
                    m_BotActivityBtn_3.gameObject.SetActive(true);

                var image7 = m_BotActivityBtn_3.gameObject.GetComponentInChildren<UISprite>();
                textureName = "Icon_TiShi";
                image7.spriteName = textureName;
                image7.MakePixelPerfect();

                m_BotActivityBtn_3.normalSprite = textureName;
                m_BotActivityBtn_3.disabledSprite = textureName;
                m_BotActivityBtn_3.hoverSprite = textureName;
                m_BotActivityBtn_3.pressedSprite = textureName;
                m_BotActivityBtn_3.Label.text = Localization.Get("STR_YUNSHIFENXIANG4583");
                break;
			case HintTypes.ShareGift:
				if(!m_BotActivityBtn_3.gameObject.activeSelf)
					m_BotActivityBtn_3.gameObject.SetActive(true);

				var image9 = m_BotActivityBtn_3.gameObject.GetComponentInChildren<UISprite>();
				
				string msdkSprite = string.Empty;
				// Sprite and label depend on the login platform; only QQ and Weixin assign them in
				// this case.
				var msdk = PlatSDKMgr.MsdkPlatform;
				if(msdk == Msdk.ePlatform.ePlatform_QQ)
				{
					textureName = "Icon_Gift_QQ";
					msdkSprite = Localization.Get("STR_LIBAOFENXIANG372");
				}
				else if(msdk == Msdk.ePlatform.ePlatform_Weixin)
				{
					textureName = "Icon_Gift_WeiXin";
					msdkSprite = Localization.Get("STR_FUDAIFENXIANG373");
				}

				image9.spriteName = textureName;
				image9.MakePixelPerfect();

				m_BotActivityBtn_3.normalSprite = textureName;
				m_BotActivityBtn_3.disabledSprite = textureName;
				m_BotActivityBtn_3.hoverSprite = textureName;
				m_BotActivityBtn_3.pressedSprite = textureName;
				m_BotActivityBtn_3.Label.text = msdkSprite;
				break;
			case HintTypes.YaoPinTipMaigc:
				Super.HintMainText(Localization.Get("STR_MOFAYAOJIBUZU6421"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				if (!m_BotActivityBtn_4.gameObject.activeSelf)
				    m_BotActivityBtn_4.gameObject.SetActive(true);

				var image6 = m_BotActivityBtn_4.gameObject.GetComponentInChildren<UISprite>();
				textureName = "Icon_LanYaoBuZu";
				image6.spriteName = textureName;
				image6.MakePixelPerfect();

				m_BotActivityBtn_4.normalSprite = textureName;
				m_BotActivityBtn_4.disabledSprite = textureName;
				m_BotActivityBtn_4.hoverSprite = textureName;
				m_BotActivityBtn_4.pressedSprite = textureName;
				m_BotActivityBtn_4.Label.text = Localization.Get("STR_LANYAOBUZU6422");
				break;
			case HintTypes.EquipInvalid:
				if (!m_BotActivityBtn_4.gameObject.activeSelf)
				    m_BotActivityBtn_4.gameObject.SetActive(true);

				var image3 = m_BotActivityBtn_4.gameObject.GetComponentInChildren<UISprite>();
				textureName = "Icon_ZhuangBeiShiXiao";
				image3.spriteName = textureName;
				image3.MakePixelPerfect();

				m_BotActivityBtn_4.normalSprite = textureName;
				m_BotActivityBtn_4.disabledSprite = textureName;
				m_BotActivityBtn_4.hoverSprite = textureName;
				m_BotActivityBtn_4.pressedSprite = textureName;
				m_BotActivityBtn_4.Label.text = Localization.Get("STR_ZHUANGBEISHIXIAO6423");
				break;
			
			case HintTypes.ZhuanSheng:
				if (!m_BotActivityBtn_2.gameObject.activeSelf)
				    m_BotActivityBtn_2.gameObject.SetActive(true);

				var image8 = m_BotActivityBtn_2.gameObject.GetComponentInChildren<UISprite>();
				textureName = "Icon_ZhuanShengTiShi";
				image8.spriteName = textureName;
				image8.MakePixelPerfect();

				m_BotActivityBtn_2.normalSprite = textureName;
				m_BotActivityBtn_2.disabledSprite = textureName;
				m_BotActivityBtn_2.hoverSprite = textureName;
				m_BotActivityBtn_2.pressedSprite = textureName;
				m_BotActivityBtn_2.Label.text = Localization.Get("STR_ZHUANSHENG6424");
				break;
			
			case HintTypes.AddPoint:
				if (!m_BotActivityBtn_2.gameObject.activeSelf)
				    m_BotActivityBtn_2.gameObject.SetActive(true);

				textureName = "hintIconJiadian.png";
				m_BotActivityBtn_2.Label.text = Localization.Get("STR_JIADIAN887");
				break;

			case HintTypes.SkillUsedNumFull:
				if (!m_BotActivityBtn_2.gameObject.activeSelf)
				    m_BotActivityBtn_2.gameObject.SetActive(true);

				var image11 = m_BotActivityBtn_2.gameObject.GetComponentInChildren<UISprite>();
				textureName = "Icon_JiNengShengJiTiShi";
				image11.spriteName = textureName;
				image11.MakePixelPerfect();

				m_BotActivityBtn_2.normalSprite = textureName;
				m_BotActivityBtn_2.disabledSprite = textureName;
				m_BotActivityBtn_2.hoverSprite = textureName;
				m_BotActivityBtn_2.pressedSprite = textureName;
				m_BotActivityBtn_2.Label.text = Localization.Get("STR_JINENGSHENGJI6425");
				break;
			
			case HintTypes.BangHuiHongBao:
				if(!m_BotActivityBtn_4.gameObject.activeSelf)
					m_BotActivityBtn_4.gameObject.SetActive(true);

				var image12 = m_BotActivityBtn_4.gameObject.GetComponentInChildren<UISprite>();
				textureName = "Icon_ZhanMengHongBao";
				image12.spriteName = textureName;
				image12.MakePixelPerfect();

				m_BotActivityBtn_4.normalSprite = textureName;
				m_BotActivityBtn_4.disabledSprite = textureName;
				m_BotActivityBtn_4.hoverSprite = textureName;
				m_BotActivityBtn_4.pressedSprite = textureName;
				m_BotActivityBtn_4.Label.text = Localization.Get("STR_ZHANMENGHONGBAO6426");
				break;
			case HintTypes.Email:
				if(!m_BotActivityBtn_1.gameObject.activeSelf)
					m_BotActivityBtn_1.gameObject.SetActive(true);

				var image13 = m_BotActivityBtn_1.gameObject.GetComponentInChildren<UISprite>();
				textureName = "Icon_XinYouXiangTiShi";
				image13.spriteName = textureName;
				image13.MakePixelPerfect();

				m_BotActivityBtn_1.normalSprite = textureName;
				m_BotActivityBtn_1.disabledSprite = textureName;
				m_BotActivityBtn_1.hoverSprite = textureName;
				m_BotActivityBtn_1.pressedSprite = textureName;
				m_BotActivityBtn_1.Label.text = Localization.Get("STR_XINYOUJIAN6427");
				break;
			case HintTypes.LevelGift:
				if(!m_BotActivityBtn_4.gameObject.activeSelf)
					m_BotActivityBtn_4.gameObject.SetActive(true);

				var image14 = m_BotActivityBtn_4.gameObject.GetComponentInChildren<UISprite>();
				textureName = "Icon_LiBaoLingQu";
				image14.spriteName = textureName;
				image14.MakePixelPerfect();

				m_BotActivityBtn_4.normalSprite = textureName;
				m_BotActivityBtn_4.disabledSprite = textureName;
				m_BotActivityBtn_4.hoverSprite = textureName;
				m_BotActivityBtn_4.pressedSprite = textureName;
				m_BotActivityBtn_4.Label.text = Localization.Get("STR_DENGJILIBAO6428");
				break;
			case HintTypes.OnLineGift:
				if(!m_BotActivityBtn_4.gameObject.activeSelf)
					m_BotActivityBtn_4.gameObject.SetActive(true);

				var image15 = m_BotActivityBtn_4.gameObject.GetComponentInChildren<UISprite>();
				textureName = "Icon_LiBaoLingQu";
				image15.spriteName = textureName;
				image15.MakePixelPerfect();

				m_BotActivityBtn_4.normalSprite = textureName;
				m_BotActivityBtn_4.disabledSprite = textureName;
				m_BotActivityBtn_4.hoverSprite = textureName;
				m_BotActivityBtn_4.pressedSprite = textureName;
				m_BotActivityBtn_4.Label.text = Localization.Get("STR_ZAIXIANJIANGLI6429");
				break;
			case HintTypes.BuChang:
				if(!m_BotActivityBtn_4.gameObject.activeSelf)
					m_BotActivityBtn_4.gameObject.SetActive(true);

				var image16 = m_BotActivityBtn_4.gameObject.GetComponentInChildren<UISprite>();
				textureName = "Icon_LiBaoLingQu";
				image16.spriteName = textureName;
				image16.MakePixelPerfect();

				m_BotActivityBtn_4.normalSprite = textureName;
				m_BotActivityBtn_4.disabledSprite = textureName;
				m_BotActivityBtn_4.hoverSprite = textureName;
				m_BotActivityBtn_4.pressedSprite = textureName;
				m_BotActivityBtn_4.Label.text = Localization.Get("STR_BUCHANG6430");
				break;
			case HintTypes.BangHuiTanHe:
				if(!m_BotActivityBtn_4.gameObject.activeSelf)
					m_BotActivityBtn_4.gameObject.SetActive(true);

				var image17 = m_BotActivityBtn_4.gameObject.GetComponentInChildren<UISprite>();
				textureName = "Icon_TanHeMengZhu";
				image17.spriteName = textureName;
				image17.MakePixelPerfect();

				m_BotActivityBtn_4.normalSprite = textureName;
				m_BotActivityBtn_4.disabledSprite = textureName;
				m_BotActivityBtn_4.hoverSprite = textureName;
				m_BotActivityBtn_4.pressedSprite = textureName;
				m_BotActivityBtn_4.Label.text = Localization.Get("STR_ZHANMENGDANHE6431");
				break;

			case HintTypes.HaoYouTianJia:
				if(!m_BotActivityBtn_2.gameObject.activeSelf)
					m_BotActivityBtn_2.gameObject.SetActive(true);

				var image18 = m_BotActivityBtn_2.gameObject.GetComponentInChildren<UISprite>();
				textureName = "Icon_HaoYouTip";
				image18.spriteName = textureName;
				image18.MakePixelPerfect();

				m_BotActivityBtn_2.normalSprite = textureName;
				m_BotActivityBtn_2.disabledSprite = textureName;
				m_BotActivityBtn_2.hoverSprite = textureName;
				m_BotActivityBtn_2.pressedSprite = textureName;
				m_BotActivityBtn_2.Label.text = Localization.Get("STR_HAOYOUSHENQING413");
				break;
			case HintTypes.TeamInvite:
				if(!m_BotActivityBtn_2.gameObject.activeSelf)
					m_BotActivityBtn_2.gameObject.SetActive(true);

				var image19 = m_BotActivityBtn_2.gameObject.GetComponentInChildren<UISprite>();
				textureName = "Icon_ZuDuiTiShi";
				image19.spriteName = textureName;
				image19.MakePixelPerfect();

				m_BotActivityBtn_2.normalSprite = textureName;
				m_BotActivityBtn_2.disabledSprite = textureName;
				m_BotActivityBtn_2.hoverSprite = textureName;
				m_BotActivityBtn_2.pressedSprite = textureName;
				m_BotActivityBtn_2.Label.text = Localization.Get("STR_RUDUIYAOQING6432");
				break;
			case HintTypes.TeamRequest:
				if(!m_BotActivityBtn_2.gameObject.activeSelf)
					m_BotActivityBtn_2.gameObject.SetActive(true);

				var image20 = m_BotActivityBtn_2.gameObject.GetComponentInChildren<UISprite>();
				textureName = "Icon_ZuDuiTiShi";
				image20.spriteName = textureName;
				image20.MakePixelPerfect();

				m_BotActivityBtn_2.normalSprite = textureName;
				m_BotActivityBtn_2.disabledSprite = textureName;
				m_BotActivityBtn_2.hoverSprite = textureName;
				m_BotActivityBtn_2.pressedSprite = textureName;
				m_BotActivityBtn_2.Label.text = Localization.Get("STR_ZUDUISHENQING6433");
				break;
			case HintTypes.ZiYuanZhaoHui:
				if (!m_BotActivityBtn_1.gameObject.activeSelf)
					m_BotActivityBtn_1.gameObject.SetActive(true);

				var image21 = m_BotActivityBtn_1.gameObject.GetComponentInChildren<UISprite>();
				textureName = "Icon_ZiYuan";
				image21.spriteName = textureName;
				image21.MakePixelPerfect();

				m_BotActivityBtn_1.normalSprite = textureName;
				m_BotActivityBtn_1.disabledSprite = textureName;
				m_BotActivityBtn_1.hoverSprite = textureName;
				m_BotActivityBtn_1.pressedSprite = textureName;
				m_BotActivityBtn_1.Label.text = Localization.Get("STR_ZIYUANZHAOHUI1477");
				break;
		}
	}

    /// <summary>
    /// Queues a hint at the position that keeps its list sorted by type, then forces a refresh so
    /// the slot can switch to it. The scan counts entries with a lower type and stops at the first
    /// entry that is not lower; if that entry has the same type, the call returns with nothing
    /// added and no refresh. Example: HintList2 holds AddPoint (8) and TeamInvite (20); adding
    /// SkillUsedNumFull (9) counts AddPoint, stops at TeamInvite and inserts at index 1.
    /// </summary>
    public	void		AddNewHint(HintTypes type, params object[] param)
	{
		// Types below the boundary with no case in the switch, such as FixEquip or BuChang, are
		// not queued but still trigger the refresh at the end.
		if ((int)type < (int)HintTypes.MaxQueuedHintMsg)
		{
			switch (type)
			{
                case HintTypes.ZiYuanZhaoHui:
                case HintTypes.MingXiangAwards:
                case HintTypes.Email:
				case HintTypes.QiuHunInfos:
					int idx = 0;
					for (var i = 0; i < HintList1.Count; i++)
					{
						var h = (HintData)HintList1[i];
						if((int)h.Type < (int)type)
						{
							idx++;
						}
						else
						{
							if (h.Type == type)
								return;

							break;
						}
					}

					var hint = new HintData();
					hint.Type = type;
					hint.Active = true;
					// The first optional parameter, if there is one, becomes the Tag.
					if (param.Length > 0)
						hint.Tag = param[0];
					HintList1.Insert(idx, hint);
					// Zeroing the refresh time lets the next unforced ProcessHintQueue pass its
					// gate. The forced call at the end of this method then stores the current time
					// anyway.
					LastCheckHintQueueTick = 0;
					break;
				case HintTypes.AddPoint:
				case HintTypes.SkillUsedNumFull:
                case HintTypes.ChuanGong:
				case HintTypes.TeamInvite:
				case HintTypes.TeamRequest:
				case HintTypes.HaoYouTianJia:
					// ChuanGong expects a ReqChuanGongData as its first parameter. A second
					// request for the same From and To role pair is dropped, while each different
					// pair gets its own entry.
					if (type == HintTypes.ChuanGong)
					{
						if(param[0] != null)
						{
							var req = param[0] as ReqChuanGongData;
							if (req != null && !CheckCanAddChuanGongHint(HintList2, req))
							{
								return;
							}
						}
					}
					int idx2 = 0;
					for (var i = 0; i < HintList2.Count; i++)
					{
						var h = (HintData)HintList2[i];
						if((int)h.Type < (int)type)
						{
							idx2++;
						}
						else
						{
							// ChuanGong skips the same-type check, so several ChuanGong entries
							// can sit side by side, and the pair check above is their only
							// duplicate filter. Because the scan stops at the first ChuanGong it
							// meets, a new request is inserted before the ones already queued.
							if (h.Type == type && h.Type != HintTypes.ChuanGong)
								return;

							break;
						}
					}

					var hint2 = new HintData();
					hint2.Type = type;
					hint2.Active = true;
					if (param.Length > 0)
						hint2.Tag = param[0];
					HintList2.Insert(idx2, hint2);
					LastCheckHintQueueTick = 0;
					break;
				case HintTypes.YaoPinTip:
				case HintTypes.YaoPinTipMaigc:
				case HintTypes.BagFull:
				case HintTypes.EquipInvalid:
				case HintTypes.OnLineGift:
				case HintTypes.LevelGift:
				case HintTypes.BangHuiTanHe:
					// List 4 entries carry no Tag; any parameters are ignored.
					int idx3 = 0;
					for (var i = 0; i < HintList4.Count; i++)
					{
						var h = (HintData)HintList4[i];
						if((int)h.Type < (int)type)
						{
							idx3++;
						}
						else
						{
							if (h.Type == type)
								return;

							break;
						}
					}
					var hint3 = new HintData();
					hint3.Type = type;
					hint3.Active = true;
					HintList4.Insert(idx3, hint3);
					LastCheckHintQueueTick = 0;
					break;
				case HintTypes.ShareYunShi:
				case HintTypes.ZhanMengTaskFenXiang:
					int idx4 = 0;
					for (var i = 0; i < HintList3.Count; i++)
					{
						var h = (HintData)HintList3[i];
						if ((int)h.Type < (int)type)
						{
							idx4++;
						}
						else
						{
							if (h.Type == type)
								return;

							break;
						}
					}
					var hint4 = new HintData();
					hint4.Type = type;
					hint4.Active = true;
					HintList3.Insert(idx4, hint4);
					LastCheckHintQueueTick = 0;
					break;
				// ShareGift requires its mail id as the first parameter, because OnActiveHunt3
				// unboxes Tag as a long.
				case HintTypes.ShareGift:
					int idx5 = 0;
					for (int i=0; i<HintList3.Count; i++)
					{
						var h = HintList3[i];
						if((int)h.Type < (int)type)
						{
							idx5++;
						}
						else
						{
							if(h.Type == type)
								return;
							break;
						}
					}
					var hint5 = new HintData();
					hint5.Type = type;
					hint5.Active = true;
					hint5.Tag = param[0];
					HintList3.Insert(idx5, hint5);
					LastCheckHintQueueTick = 0;
					break;
			}

			// Reached only after an insert or for a type with no case; duplicates have already
			// returned.
			ProcessHintQueue(true);
		}
		else
		{
			// Types at or above MaxQueuedHintMsg only get a HintDict entry, created on first use
			// and reused afterwards. Nothing is queued and no refresh runs.
			HintData data;
			if (!HintDict.TryGetValue((int)type, out data))
			{
				data = new HintData();
				HintDict.Add((int)type, data);
			}
			switch (type)
			{
				case HintTypes.BangHui:
					break;
				case HintTypes.TeamInvite:
					break;
				case HintTypes.TeamRequest:
					break;
				case HintTypes.Chart:
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Returns false when the list already holds a ChuanGong hint whose Tag has the same ToRoleID
	/// and FromRoleID as req; entries of other types are skipped. Example: with a request from role
	/// 5 to role 9 queued, another 5 to 9 request is refused, but 9 to 5 is allowed.
	/// </summary>
	private bool CheckCanAddChuanGongHint(List<HintData> list, ReqChuanGongData req)
	{
		for (int i = 0; i < list.Count; i++)
		{
			var hint = list[i];

			if (hint.Type == HintTypes.ChuanGong)
			{
				var req1 = hint.Tag as ReqChuanGongData;
				if (req1.ToRoleID == req.ToRoleID && req1.FromRoleID == req.FromRoleID)
					return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Keeps the ZhanMengTaskFenXiang hint only while a share still applies. The hint goes when
	/// common param 44 has reached the ZhanMengRiChangTimes system param, or when the ZhanMeng task
	/// list is null or empty. Otherwise it stays if a ZhanMengDaily task exists. Failing that,
	/// shared tasks older than ZhanMengRiChangTimes minutes are dropped from TaskManager's list,
	/// and the hint stays only if a newer one remains.
	/// </summary>
	public		void	CheckZhanMengTaskFenXiang()
	{
		if (Global.GetRoleCommonUseParamsValue(44) >=
			int.Parse(ConfigSystemParam.GetSystemParamByName("ZhanMengRiChangTimes", true)))
		{
			// These two branches take the entry out of HintList3 directly, not through RemoveHint,
			// so activeHint3 and button 3 are not touched here.
			var shareHint = HintList3.Find((h) => { return h.Type == HintTypes.ZhanMengTaskFenXiang; });
			if (shareHint != null)
				HintList3.Remove(shareHint);
			return;
		}
		if(TaskManager.ZhanMengTaskList == null || TaskManager.ZhanMengTaskList.Count <= 0)
		{
			var shareHint = HintList3.Find((h) => { return h.Type == HintTypes.ZhanMengTaskFenXiang; });
			if (shareHint != null)
				HintList3.Remove(shareHint);
			return;
		}
		else
		{
			var hasShareTask = false;
			if ( TaskManager.GetTaskDataByTaskType((int)TaskClasses.ZhanMengDaily)!=null)
			{
				hasShareTask = true;
			}
			else
			{
				// Iterating from the end keeps Remove from shifting entries that have not been
				// visited yet. Example: with ZhanMengRiChangTimes at 5 the limit is 300 seconds. A
				// task whose ShareTime is 301 whole seconds behind GetCorrectDateTime is removed,
				// while one 300 seconds behind sets hasShareTask.
				for (var i = TaskManager.ZhanMengTaskList.Count-1; i >= 0; i--)
				{
					if (TaskManager.ZhanMengTaskList[i] != null)
					{
						if ((Global.GetCorrectDateTime().Ticks - TaskManager.ZhanMengTaskList[i].ShareTime.Ticks) / TimeSpan.TicksPerSecond >
							Int32.Parse(ConfigSystemParam.GetSystemParamByName("ZhanMengRiChangTimes", true)) * 60)
						{
							TaskManager.ZhanMengTaskList.Remove(TaskManager.ZhanMengTaskList[i]);
						}
						else
						{
							hasShareTask = true;
						}
					}
				}
			}
			if (!hasShareTask)
			{
				// RemoveHint also clears slot 3 if it shows this type; the slot refills only on
				// the next ProcessHintQueue.
				RemoveHint(HintTypes.ZhanMengTaskFenXiang, false);
			}
		}
	}

	/// <summary>
	/// The FixEquip hint is turned on when EquipManager reports any broken equip and off otherwise.
	/// </summary>
	public		void	CheckEquipBroken()
	{
		var data = EquipManager.GetAnyBrokenEquip();
		UpdateHintState(HintTypes.FixEquip, data != null);
	}

	/// <summary>
	/// Recomputes the bag-full flag and hint on a bag change, runs a one-time guide, and toggles
	/// two activity tips.
	/// </summary>
	public		void	CheckBagItemChange()
	{
		HintBagFull = GoodsManager.IsBagFull();

		UpdateHintState(HintTypes.BagFull, HintBagFull);

		// The PlayerPrefs key is the role id followed by GuideBagFull, so the guide runs once per
		// role in these prefs. The flag is saved before the guide starts.
		if (HintBagFull && PlayerPrefs.GetInt(Global.Data.roleData.RoleID.ToString() + "GuideBagFull", 0) == 0)
		{

			PlayerPrefs.SetInt(Global.Data.roleData.RoleID.ToString() + "GuideBagFull", 1);
			PlayerPrefs.Save();
			UserHelpManager.Instance.OnBagFullGuide();
		}

		// The ChargeFirst tip follows the bag-full state both on and off.
		ActivityTipManager.SetActivityTipItemActive(
			(int)OperActivityChildType.ChargeFirst, HintBagFull);

		if (HintBagFull)
		{
			// If the HunQi tip is already active, nothing more happens. Otherwise the first owned
			// equip with GoodsQuality 1 or lower turns on the Candy tip and ends the scan.
			var item = ActivityTipManager.GetActivityTipItem(ActivityTipTypes.HunQi);
			if (item != null && item.IsActive)
				return;

			var list = Global.Data.roleData.GoodsDataList;
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					var gd = ConfigVO<GoodVO>.Instance.GetData(list[i].GoodsID);
					if (gd != null 
						&& GoodsManager.IsEquip(gd) 
						&& gd.GoodsQuality <= 1)
					{
						ActivityTipManager.SetActivityTipItemActive(
							(int)OperActivityChildType.Candy, true
							);
						return;
					}
				}
			}
		}
	}

    public	void	CheckEquipInvalid()
    {
    }

	/// <summary>
	/// The parameter shadows the static HintEquipInvalid; only the argument decides whether the
	/// Email hint is added or removed.
	/// </summary>
	public	void		CheckEmailInvalid(bool HintEquipInvalid)
	{
		UpdateHintState(HintTypes.Email, HintEquipInvalid);
	}

	/// <summary>
	/// Adds the hint when toHint is set and removes it otherwise, then forces a refresh. The guard
	/// calls AddNewHint whenever any of the four slots is empty or shows another type, and
	/// AddNewHint's own same-type check keeps the list from getting a second entry.
	/// </summary>
	private	void		UpdateHintState(HintTypes type, bool toHint)
	{
		if (toHint)
		{
			if (activeHint2 == null || activeHint2.Type != type || activeHint1 == null || activeHint1.Type != type || activeHint4 == null || activeHint4.Type != type || activeHint3 == null || activeHint3.Type != type)
				AddNewHint(type);
		}
		else
		{
			RemoveHint(type, false);
		}
		ProcessHintQueue(true);
	}

	/// <summary>
	/// Syncs the JiaDian tip and the AddPoint hint with the role's remaining bonus points. Nothing
	/// is done on map code 6090.
	/// </summary>
	public	void	OnAttributeChanged()
	{
		if (Global.Data.roleData.MapCode == 6090)
			return;

		// With points left and automatic assignment off, the tip and the hint are turned on; with
		// automatic assignment on, neither changes. With no points left, only the tip is turned
		// off.
		var count = (int)Global.GetCurrentRoleProp((int)RolePropType.Bonus_Remain_Point, 1);
		if (count > 0)
		{
			if (Global.Data.roleData.AutoAssignPropertyPoint == 0)
			{
				ActivityTipManager.SetActivityTipItemActive((int)OperActivityChildType.JiaDian,true);
				UpdateHintState(HintTypes.AddPoint, count >= 1);
			}
		}
		else
		{
			ActivityTipManager.SetActivityTipItemActive((int)OperActivityChildType.JiaDian, false);
		}
	}

	/// <summary>
	/// A positive skill id turns on the ZhiYe tip and the SkillUsedNumFull hint. Zero or below
	/// removes the hint and refreshes, leaving the tip as it is.
	/// </summary>
	public void	 OnSkillUsedNumFull(int skillID)
	{
		SkillID = skillID;
		if (skillID > 0)
		{
			var item = ActivityTipManager.SetActivityTipItemActive(
				(int)OperActivityChildType.ZhiYe, true
				);
			UpdateHintState(HintTypes.SkillUsedNumFull, true);
		}
		else
		{
			RemoveHint(HintTypes.SkillUsedNumFull, false);
			ProcessHintQueue(true);
		}
	}

	/// <summary>
	/// Removes a hint type from the queues and clears any slot showing it. By default only the
	/// first entry of that type in each list goes; removeAll drops every entry, which only makes a
	/// difference for ChuanGong, the one type that can repeat. Types at or above MaxQueuedHintMsg
	/// are only marked inactive in HintDict. No refresh runs here, so a cleared slot stays hidden
	/// until a later ProcessHintQueue.
	/// </summary>
	public	void		RemoveHint(HintTypes type, bool removeAll = false)
	{
		HintData existData;
		if ((int)type < (int)HintTypes.MaxQueuedHintMsg)
		{
			if (removeAll)
			{
				HintList1.RemoveAll((h)=>{ return h.Type == type; });
				HintList2.RemoveAll((h)=>{ return h.Type == type; });
				HintList3.RemoveAll((h)=>{ return h.Type == type; });
				HintList4.RemoveAll((h)=>{ return h.Type == type; });
			}
			else
			{
                existData = HintList1.Find((h) => { return h.Type == type; });
                if (existData != null)
                    HintList1.Remove(existData);

				existData = HintList2.Find((h)=>{ return h.Type == type; });
				if (existData != null)
					HintList2.Remove(existData);
				
				existData = HintList3.Find((h)=>{ return h.Type == type; });
				if (existData != null)
					HintList3.Remove(existData);
				
				existData = HintList4.Find((h)=>{ return h.Type == type; });
				if (existData != null)
					HintList4.Remove(existData);
			}
		}
		else if (HintDict.TryGetValue((int)type, out existData))
		{
			existData.Active = false;
		}

        // Each slot is checked on its own. Clearing a slot hides its button and destroys its
        // background texture.
        if (activeHint2 != null && type == activeHint2.Type)
        {
            activeHint2.Showing = false;
            activeHint2 = null;
            m_BotActivityBtn_2.gameObject.SetActive(false);
            m_Background2.DestroyImmediateTexture();
        }
		
        if (activeHint1 != null && type == activeHint1.Type)
        {
            activeHint1.Showing = false;
            activeHint1 = null;
            m_BotActivityBtn_1.gameObject.SetActive(false);
            m_Background1.DestroyImmediateTexture();
        }

		if (activeHint3 != null && type == activeHint3.Type)
		{
			activeHint3.Showing = false;
			activeHint3 = null;
            m_BotActivityBtn_3.gameObject.SetActive(false);
            m_Background3.DestroyImmediateTexture();
        }

        if (activeHint4 != null && type == activeHint4.Type)
        {
            activeHint4.Showing = false;
            activeHint4 = null;
            m_BotActivityBtn_4.gameObject.SetActive(false);
            m_Background4.DestroyImmediateTexture();
        }
	}
	/// <summary>
	/// Empties all four lists but leaves the activeHint slots and their buttons untouched. Of
	/// these, only button 4 is hidden by ProcessHintQueue when its list is empty.
	/// </summary>
	public	void		RemoveAllHint()
	{
		if (HintList1 != null)
			HintList1.Clear();
		
		if (HintList2 != null)
			HintList2.Clear();
		
		if (HintList3 != null)
			HintList3.Clear();
		
		if (HintList4 != null)
			HintList4.Clear();
	}

	/// <summary>
	/// A ChuanGong hint leaves its list itself, not the first of its type (one waits per role pair),
	/// and its slot only while the slot shows it.
	/// </summary>
	public	void	RemoveHint(HintData hint, bool allSame = false)
	{
		var type = hint.Type;
		if (type == HintTypes.ChuanGong && !allSame)
		{
			HintList2.Remove(hint);
			if (activeHint2 == hint)
			{
				activeHint2.Showing = false;
				activeHint2 = null;
				m_BotActivityBtn_2.gameObject.SetActive(false);
				m_Background2.DestroyImmediateTexture();
			}
			return;
		}
		// Every other type, and ChuanGong with allSame, falls back to removal by type. That takes
		// the first entry of the type from each list, or all of them with allSame.
		RemoveHint(type, allSame);
	}

#endregion
#region process

	/// <summary>
	/// Peeks return the front entry without removing it. An entry leaves its list only through
	/// RemoveHint or RemoveAllHint.
	/// </summary>
	public	HintData	PeekHintQueue2()
	{
		if (HintList2.Count > 0)
			return HintList2[0];

		return null;
	}
	/// <summary>
	/// QiuHunInfos jumps the sort order: it is returned if present anywhere in list 1. Example:
	/// with ZiYuanZhaoHui (16), Email (18) and QiuHunInfos (27) queued, QiuHunInfos is peeked. If
	/// slot 1 already shows Email, ProcessHintQueue compares 27 with 18 and keeps Email.
	/// </summary>
	public	HintData	PeekHintQueue1()
	{
		if (HintList1.Count > 0)
        {
            for (int i = 0; i < HintList1.Count; i++)
            {
                if (HintList1[i].Type == HintTypes.QiuHunInfos)
                {
                    return HintList1[i];
                }
            }
            // Without a QiuHunInfos entry, the sorted front is returned.
            return HintList1[0];
        }
			

		return null;
	}
	public	HintData	PeekHintQueue3()
	{
		if (HintList3.Count > 0)
			return HintList3[0];
		
		return null;
	}

	public	HintData	PeekHintQueue4()
	{
		if (HintList4.Count > 0)
			return HintList4[0];

		return null;
	}

	/// <summary>
	/// Moves the front of each list into its slot and repaints the button. A slot takes the peeked
	/// hint when it is empty, or when the peeked type is not higher than the one shown, so an equal
	/// type is repainted and a lower-priority arrival waits. Example: slot 2 shows TeamInvite (20)
	/// and AddPoint (8) is added; since 8 &lt;= 20, AddPoint takes the slot and TeamInvite stays
	/// queued behind it.
	/// </summary>
	public void		ProcessHintQueue(bool force = false)
    {

        // In these arena and challenge scene classes the slots are not updated. Hints still queue
        // up and show on the first refresh outside those scenes.
        switch (Global.GetMapSceneUIClass())
        {
            case SceneUIClasses.JingJiChang:
            case SceneUIClasses.KuaFuJingJiChang:
            case SceneUIClasses.Challenge:
            case SceneUIClasses.Challenge_KF:
            case SceneUIClasses.PKKing:
                return;
        }

        // Without aUIPanel nothing is refreshed; queued hints wait for a later call.
        if (aUIPanel == null) return;

		long	tick;
		if (!force)
		{
            tick = AldaRix.GameEngine.Logic.Global.GetCorrectLocalTime();
            // Unforced calls run at most once per 10 * 1000 of GetCorrectLocalTime. Forced calls
            // always run and restart that interval.
            if (tick - LastCheckHintQueueTick < 10 * 1000)
                return;
            LastCheckHintQueueTick = tick;
		}
		else
		{
            LastCheckHintQueueTick = AldaRix.GameEngine.Logic.Global.GetCorrectLocalTime();
		}
        // Button 5's visibility is rechecked on every refresh that gets past the gates above.
        RefreshZhuanZhiHintActive();
		var hint2 = PeekHintQueue2();
		var hint1 = PeekHintQueue1();
		var hint3 = PeekHintQueue3();
		var hint4 = PeekHintQueue4();

		// Only button 4 is hidden here when its list is empty; the other buttons are hidden only
		// by RemoveHint or SwtHintState.
		if(hint4 == null)
		{
			m_BotActivityBtn_4.gameObject.SetActive(false);
		}

		if (hint2 != null)
		{
			if (activeHint2 == null)
			{
				activeHint2 = hint2;
			    SetIconUrl(hint2.Type);
			}
			else
			{
				if ((int)hint2.Type <= (int)activeHint2.Type)
				{
					activeHint2 = hint2;
					SetIconUrl(hint2.Type);
				}
			}
		}

		// Slots 1, 3 and 4 follow the same rule as slot 2.
		if (hint1 != null)
		{
			if (activeHint1 == null)
			{
				activeHint1 = hint1;
				SetIconUrl(hint1.Type);
			}
			else
			{
				if ((int)hint1.Type <= (int)activeHint1.Type)
				{
					activeHint1 = hint1;
					SetIconUrl(hint1.Type);
				}
			}
		}

		if (hint3 != null)
		{
			if (activeHint3 == null)
			{
				activeHint3 = hint3;
                SetIconUrl(hint3.Type);
			}
			else
			{
				if ((int)hint3.Type <= (int)activeHint3.Type)
				{
					activeHint3 = hint3;
					SetIconUrl(hint3.Type);
				}
			}
		}

		if (hint4 != null)
		{
			if (activeHint4 == null)
			{
				activeHint4 = hint4;
                SetIconUrl(hint4.Type);
			}
			else
			{
				if ((int)hint4.Type <= (int)activeHint4.Type)
				{
					activeHint4 = hint4;
					SetIconUrl(hint4.Type);
				}
			}
		}
	}



	/// <summary>
	/// Only records ticks when at least 4700 have passed since the last recorded call.
	/// </summary>
	public void		OnTimer(long ticks)
	{
		if (ticks < LastCheckHintConditionTick + 4700)
			return;

		LastCheckHintConditionTick = ticks;
	}
	
	#endregion
	#region UI events

	/// <summary>
	/// Carries out the action for slot 1. In the HuanYingSiYuan scene it only posts a notice and
	/// clears every slot's Showing flag, leaving the hint queued.
	/// </summary>
	private	void	OnActiveHunt1(GameObject go)
    {
		if (activeHint1 == null)
			return;

		if (Global.GetMapSceneUIClass() == SceneUIClasses.HuanYingSiYuan)
		{
			Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"),0,MainHintLogic.HintIconType.Goods,-1,-1);
			if (activeHint2 != null) activeHint2.Showing = false;
			activeHint1.Showing = false;
			if (activeHint3 != null) activeHint3.Showing = false;
			if (activeHint4 != null) activeHint4.Showing = false;
			return;
		}

		// ZiYuanZhaoHui, MingXiangAwards and Email open their windows but stay queued until a
		// RemoveHint for their type. Email, for example, goes through CheckEmailInvalid(false).
		if (activeHint1!=null)
		{
			switch(activeHint1.Type)
			{
			case HintTypes.ZhuanSheng:
				PlayZone.GetInstance().ShowUI(ChuanQiUI.ZhuanSheng);
				// ZhuanSheng and ZhuanZhi go through RemoveHint(HintData), which for these types
				// falls back to removal by type.
				RemoveHint(activeHint1, false);
				break;
			case HintTypes.ZhuanZhi:
				Super.AutoFindRoad(1, 3, 116, 1);
				RemoveHint(activeHint1, false);
				break;

            case HintTypes.ZiYuanZhaoHui:
               FuLiBaseLogic.DefaultEnum = (int)E_UIWindows_Type.E_UIWindow_FuLiItemZiYuan;
               TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, true, true, true, true);
			   break;
			case HintTypes.MingXiangAwards:
                if (MingXiangAwardBarUILogic.Instance != null)
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_MingXiangAwardBar, false, false, true);
                }
				TMUITool.UI(E_UIWindows_Type.E_UIWindows_LiXianShouYi, true, false, true);
				break;
			case HintTypes.Email:
				PlayZone.GetInstance().ShowUI(ChuanQiUI.EmailPart);
				break;

			case HintTypes.QiuHunInfos:

                SceneUIClasses type = Global.GetMapSceneUIClass();

                // Proposals open only in Normal and ZhanMengLingDi scenes. Elsewhere a notice is
                // shown and the method returns before the refresh, with the hint still queued.
                switch (type)
                {
                    case SceneUIClasses.Normal:
                    case SceneUIClasses.ZhanMengLingDi:
                        TMUITool.UI(E_UIWindows_Type.E_UIWindows_GetRequestMarryListUI, true, false, true);
						break;
                    default:
                        Super.HintMainText(Localization.Get("STR_GAIDITUWUFAJIN446"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                }
				break;
			}
		}
		ProcessHintQueue(true);
	}

	/// <summary>
	/// Carries out the action for slot 2; the HuanYingSiYuan scene blocks it in the same way as
	/// slot 1.
	/// </summary>
	private	void	OnActiveHunt2(GameObject go)
	{
		if (activeHint2 == null)
			return;

		if (Global.GetMapSceneUIClass() == SceneUIClasses.HuanYingSiYuan)
		{
			Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"),0,MainHintLogic.HintIconType.Goods,-1,-1);
			activeHint2.Showing = false;
			if (activeHint1 != null) activeHint1.Showing = false;
			if (activeHint3 != null) activeHint3.Showing = false;
			if (activeHint4 != null) activeHint4.Showing = false;
			return;
		}

		if (activeHint2 != null)
		{
		    string s;
			switch(activeHint2.Type)
			{
				case HintTypes.FixEquip:
                    // FixEquip fetches the VIP AutoBack daily award for any VIP level of 0 or
                    // more.
                    if (Global.Data.roleData.VIPLevel >= 0)
                    {
                        GameInstance.Game.SpriteFetchVipDailyAward((int)VipPrivilege.AutoBack);
                    }
				    else
				    {
                        Super.AutoFindRoad(1, 3, 111, 1);
				    }
				    break;
				case HintTypes.AddPoint:
					// The static flag is set before the character UI opens at page 1.
					HintAddPoint = true;
					PlayZone.GetInstance().ShowUI(ChuanQiUI.Charactor, 1);
					break;
				case HintTypes.SkillUsedNumFull:
					HintSkillUsedNumFull = true;
					PlayZone.GetInstance().ShowUI(ChuanQiUI.JingNeng, 0);
					break;
				case HintTypes.ChuanGong:
					// Tag holds the ReqChuanGongData stored by AddNewHint. If Tag is not one, no
					// box opens and the hint stays queued.
					var req = activeHint2.Tag as ReqChuanGongData;
					// The answer removes the hint tapped: the slot may show another hint, or none, by then.
					var chuanGongHint = activeHint2;
					if (req != null)
					{
						s = string.Empty;
						if (req.ToRoleID == Global.Data.RoleID)
							s = string.Format(Localization.Get("STR_ZHANMENGCHENGYUANQINGQIU6434"), req.FromRoleName);
						else
							s = string.Format(Localization.Get("STR_ZHANMENGCHENGYUANQINGQIU6435"), req.ToRoleName);

                        // Accepting sets Operation 1. Only in Normal or ZhanMengLingDi scenes does
                        // it then remove the hint and send the request; when
                        // FightTeamManagerItem.HaveChuanDaoAward is false, a second message box
                        // asks before sending. In other scenes a notice is shown and the hint
                        // stays. Refusing sets Operation 2, sends the request and removes the hint
                        // in any scene.
                        TMUITool.MessageBox(s,
                            obj =>
                            {
                                req.Operation = 1;
                                switch (Global.GetMapSceneUIClass())
                                {
                                    case SceneUIClasses.Normal:
                                    case SceneUIClasses.ZhanMengLingDi:
                                        RemoveHint(chuanGongHint, false);
                                        if (FightTeamManagerItem.HaveChuanDaoAward())
                                        {
                                            GameInstance.Game.SpriteReqChuanGong(req);
                                        }
                                        else
                                        {
                                            TMUITool.TmuiMessageBoxP(Localization.Get("STR_JINRICHUANDAOJIANGLI5921"),
                                                Define.CHUANDAO_RENWUT, Define.CHUANDAO_RENWU, ee =>
                                                {
                                                    GameInstance.Game.SpriteReqChuanGong(req);
                                                });
                                        }
                                        break;
                                    default:
                                        Super.HintMainText(Localization.Get("STR_GAIDITUWUFAJIN5938"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                                        break;
                                }
                            },
                            obj =>
                            {
                                req.Operation = 2;
                                GameInstance.Game.SpriteReqChuanGong(req);
                                RemoveHint(chuanGongHint, false);
                            },
                            Localization.Get("STR_TONGYI803"), Localization.Get("STR_JUJUE802"), false);
					}
					break;
			}

			// Other types leave the queue at once; ChuanGong stays until the message box is
			// answered.
			if (activeHint2.Type != HintTypes.ChuanGong)
				RemoveHint(activeHint2, false);
		}
		ProcessHintQueue(true);
	}

	/// <summary>
	/// Carries out the action for slot 3. ZhanMengTaskFenXiang opens its window but stays queued,
	/// leaving removal to CheckZhanMengTaskFenXiang; the other listed types are removed after their
	/// action.
	/// </summary>
	private	void	OnActiveHunt3(GameObject go)
	{
		if (activeHint3 == null)
			return;

		if (Global.GetMapSceneUIClass() == SceneUIClasses.HuanYingSiYuan)
		{
			Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"),0,MainHintLogic.HintIconType.Goods,-1,-1);
			if (activeHint2 != null) activeHint2.Showing = false;
			if (activeHint1 != null) activeHint1.Showing = false;
			activeHint3.Showing = false;
			if (activeHint4 != null) activeHint4.Showing = false;
			return;
		}


		if (activeHint3 != null)
		{
			switch (activeHint3.Type)
			{
                case HintTypes.ZhanMengTaskFenXiang:
                     TMUITool.UI(E_UIWindows_Type.E_UIWindow_FenXiangZMTask, true, false, true);
                    break;
                case HintTypes.ShareYunShi:
                    TMUITool.UI(E_UIWindows_Type.E_UIWindow_FenXiangYunShi, true, false, true);
                    RemoveHint(activeHint3, false);
                    break;
                case HintTypes.ShareGift:
                    // Tag must hold a boxed long, the mail id stored by AddNewHint for ShareGift.
                    // The mail data is requested before the share window opens.
                    long mailId = (long)activeHint3.Tag;
                    GameMailUILogic.SpriteGetUserMailData(Global.Data.roleData.RoleID, mailId);
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShareBoxUI, true, false, true);
                    RemoveHint(activeHint3, false);
                    break;
                case HintTypes.BuChang:
                    RemoveHint(activeHint3, false);
                    break;
                case HintTypes.BangHuiTanHe:
                    GameInstance.Game.SpriteChaXunZhanMengTanHeCmd();
                    RemoveHint(activeHint3, false);
                    break;
			}
		}
		ProcessHintQueue(true);
	}

	/// <summary>
	/// Carries out the action for slot 4, then removes the hint shown. Potion hints are exempt from
	/// the HuanYingSiYuan block, and that blocked path leaves activeHint3's Showing flag as it is.
	/// </summary>
	private	void	OnActiveHunt4(GameObject go)
	{
		if (activeHint4 == null)
			return;

		if (activeHint4.Type != HintTypes.YaoPinTip && activeHint4.Type != HintTypes.YaoPinTipMaigc && Global.GetMapSceneUIClass() == SceneUIClasses.HuanYingSiYuan)
		{
			Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"),0,MainHintLogic.HintIconType.Goods,-1,-1);
			if (activeHint2 != null) activeHint2.Showing = false;
			if (activeHint1 != null) activeHint1.Showing = false;
			activeHint4.Showing = false;
			return;
		}

		if (activeHint4 != null)
		{
			// The store instance is looked up before the store is opened. SetStore(300) therefore
			// runs only when an instance already existed and is open after the open call.
			var uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_BaseStore) as GameStoreBaseUILogic;
			switch (activeHint4.Type)
			{
				case HintTypes.BangHuiTanHe:
					GameInstance.Game.SpriteChaXunZhanMengTanHeCmd();
					break;
				case HintTypes.YaoPinTip:
					TMUITool.UI(E_UIWindows_Type.E_UIWindow_BaseStore,
						true,
						false,
						true);
					if (uiLogic != null
						&& uiLogic.isOpen())
					uiLogic.SetStore(300);
					break;
				case HintTypes.YaoPinTipMaigc:
					TMUITool.UI(E_UIWindows_Type.E_UIWindow_BaseStore,
						true,
						false,
						true);
					if (uiLogic != null
						&& uiLogic.isOpen())
					uiLogic.SetStore(300);
					break;
				case HintTypes.BagFull: 
					TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewBackPack,true,true,true,true);
					break;
				case HintTypes.EquipInvalid:
					PlayZone.GetInstance().ShowMallWindow(false, 3, 1);
					break;
			}
			RemoveHint(activeHint4, false);
		}
		ProcessHintQueue(true);	
	}
	
	/// <summary>
	/// Acts only when all four slots are filled, and then only in the HuanYingSiYuan scene, where
	/// it posts the blocking notice and clears every Showing flag.
	/// </summary>
	public void DPSelectItemHandler(GameObject go)
	{
		if (activeHint2 == null
				|| activeHint3 == null
				|| activeHint1 == null
				|| activeHint4 == null)
				return;

		if (Global.GetMapSceneUIClass() == SceneUIClasses.HuanYingSiYuan)
		{
			Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"),0,MainHintLogic.HintIconType.Goods,-1,-1);
			activeHint2.Showing = false;
			activeHint1.Showing = false;
			activeHint3.Showing = false;
			activeHint4.Showing = false;
			return;
		}		
	}

	#endregion
#region hint

	/// <summary>
	/// Marks the slot-2 hint as shown, then lets ShowMessageBox2 choose between a confirmation box
	/// and acting at once.
	/// </summary>
	private void HintIcon2_Clicked(GameObject go)
	{
		if (activeHint2 != null)
		{
			activeHint2.Showing = true;
            ShowMessageBox2(activeHint2);
		}
	}

	/// <summary>
	/// AddPoint asks first and calls OnActiveHunt2 on confirmation. SkillUsedNumFull and ChuanGong
	/// act at once. Friend and team hints are removed by type before their window opens; that
	/// removal does not refresh, so button 2 stays hidden until the next ProcessHintQueue.
	/// </summary>
	protected void ShowMessageBox2(HintData hint)
	{
		if (hint.Type == HintTypes.AddPoint)	// points
		{
            string s = Localization.Get("STR_NINYOUSHUXINGDIANSHU6437");
            TMUITool.MessageBox(s,
                OnActiveHunt2,
                null,
                string.Empty,
                string.Empty,
                true);
		}
		else if (hint.Type == HintTypes.SkillUsedNumFull
			|| hint.Type == HintTypes.ChuanGong)
		{
			OnActiveHunt2(null);
		}
		else if (hint.Type == HintTypes.HaoYouTianJia)
		{
			RemoveHint(HintTypes.HaoYouTianJia, false);
            PlayZone.GetInstance().ShowUI(ChuanQiUI.HaoYouRequest);
		}
		else if (hint.Type == HintTypes.TeamRequest)
		{
			RemoveHint(HintTypes.TeamRequest, false);
			TMUITool.UI(E_UIWindows_Type.E_UIWindows_TeamNewApplyList,
				true,
				false,
				true);
		}
		else if (hint.Type == HintTypes.TeamInvite)
		{
			RemoveHint(HintTypes.TeamInvite, false);
			TMUITool.UI(E_UIWindows_Type.E_UIWindows_TeamNewAsk,
				true,
				false,
				true);
		}
	}
	private void HintIcon1_Clicked(GameObject go)
	{
		if (activeHint1 != null)
		{
			activeHint1.Showing = true;
            ShowMessageBox1(activeHint1);
		}
	}
	
	/// <summary>
	/// All four list-1 types go straight to OnActiveHunt1.
	/// </summary>
	protected void ShowMessageBox1(HintData hint)
	{
        if (hint.Type == HintTypes.MingXiangAwards
            || hint.Type == HintTypes.ZiYuanZhaoHui
            || hint.Type == HintTypes.Email || hint.Type == HintTypes.QiuHunInfos)
		{
			OnActiveHunt1(null);
		}
	}
	/// <summary>
	/// Potion and bag-full hints act at once. OnLineGift and LevelGift only open FuLi pages and
	/// stay queued until their activity tip turns inactive, which reaches UpdateHintState through
	/// the callbacks set in InitializeComponent. BangHuiTanHe is removed before its query is sent,
	/// and EquipInvalid asks first.
	/// </summary>
	private void HintIcon4_Clicked(GameObject go)
	{
		if (activeHint4 != null)
		{
			if (activeHint4.Type == HintTypes.YaoPinTip 
			    || activeHint4.Type == HintTypes.YaoPinTipMaigc
			    || activeHint4.Type == HintTypes.BagFull)
			{
				OnActiveHunt4(null);
			}
			else if (activeHint4.Type == HintTypes.OnLineGift)
			{
				PlayZone.GetInstance().ShowUI(ChuanQiUI.FuLi, 0);
			}
			else if (activeHint4.Type == HintTypes.LevelGift)
			{
				PlayZone.GetInstance().ShowUI(ChuanQiUI.FuLi_DengJiLiBao, 0);
			}
			else if (activeHint4.Type == HintTypes.BangHuiTanHe)
			{
				RemoveHint(HintTypes.BangHuiTanHe, false);
				GameInstance.Game.SpriteChaXunZhanMengTanHeCmd();
			}
            else if (activeHint4.Type == HintTypes.EquipInvalid)
            {
                // The coloured part is encoded with ColorCode and then inserted into the outer
                // localized format.
                string s = ColorCode.EncodingText(Localization.Get("STR_WEIFENPEIDEDIANSHU6439"), "ff9d08");
                s = string.Format(Localization.Get("STR_YOUZHUANGBEIYINSHUXING6440"),s);

                TMUITool.MessageBox(s,
                    OnActiveHunt4,
                    null,
                    string.Empty,
                    string.Empty,
                    true);
            }
			else
			{
				activeHint4.Showing = true;
				ShowMessageBox4(activeHint4);
			}
		}
	}

    /// <summary>
    /// Button 5 always opens the TouXian preview window, with no link to the queues.
    /// </summary>
    private void HintIcon5_Clicked(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_TouXianPreview, true, false, true);
    }
	/// <summary>
	/// Showing is set before the type check; only the three list-3 types lead to an action.
	/// </summary>
	private void HintIcon3_Clicked(GameObject go)
	{
		if(activeHint3 != null)
		{
			activeHint3.Showing = true;
            if (activeHint3.Type == HintTypes.ZhanMengTaskFenXiang || activeHint3.Type == HintTypes.ShareYunShi ||
                activeHint3.Type == HintTypes.ShareGift)
			{
                OnActiveHunt3(null);
			}
		}
	}
	
	protected void ShowMessageBox4(HintData hint)
	{
	}

	#endregion
	#region notify

	/// <summary>
	/// Binds controls and events; it must run before any method that touches m_BotActivityBtn_* or
	/// m_Background*. Only HintList1 is cleared here, so the other lists keep what was already
	/// queued. Each of the four activity tip types is first registered with null, then with a
	/// callback that passes its IsActive state to UpdateHintState: BuChang to BuChang, OnlineGift
	/// to OnLineGift, PickUpLevelGift to LevelGift and Trainning to BangHuiTanHe.
	/// </summary>
	protected override void	InitializeComponent(bool bSuccess)
	{
		HintList1.Clear();

		m_BotActivityBtn_2 = GetTMButton(BotActivityBtn_2);
		m_BotActivityBtn_1 = GetTMButton(BotActivityBtn_1);
		m_BotActivityBtn_3 = GetTMButton(BotActivityBtn_3);
		m_BotActivityBtn_4 = GetTMButton(BotActivityBtn_4);
		m_BotActivityBtn_5 = GetTMButton(BotActivityBtn_5);

		m_Background2 = GetNetImage(Background2);
		m_Background1 = GetNetImage(Background1);
		m_Background3 = GetNetImage(Background3);
		m_Background4 = GetNetImage(Background4);
		m_RedPoint5 = GetGameObject(RedPoint5);

		m_BotActivityBtn_2.MouseLeftButtonUp = new ButtonUpEventHandler(HintIcon2_Clicked);
		m_BotActivityBtn_1.MouseLeftButtonUp = new ButtonUpEventHandler(HintIcon1_Clicked);
        m_BotActivityBtn_4.MouseLeftButtonUp = new ButtonUpEventHandler(HintIcon4_Clicked);
		m_BotActivityBtn_3.MouseLeftButtonUp = new ButtonUpEventHandler(HintIcon3_Clicked);
        m_BotActivityBtn_5.MouseLeftButtonUp = new ButtonUpEventHandler(HintIcon5_Clicked);
		
		ActivityTipManager.RegActivityTipItem(
			(int)OperActivityChildType.BuChang, null
			);
		ActivityTipManager.RegActivityTipItem(
			(int)OperActivityChildType.OnlineGift, null
			);
		ActivityTipManager.RegActivityTipItem(
			(int)OperActivityChildType.PickUpLevelGift, null
			);
        ActivityTipManager.RegActivityTipItem(
            (int)OperActivityChildType.Trainning, null
            );

		ActivityTipManager.RegActivityTipItem(
			(int)OperActivityChildType.BuChang , (s, e)=>{
				UpdateHintState(HintTypes.BuChang, e.IsActive);
			}
			);
		ActivityTipManager.RegActivityTipItem(
			(int)OperActivityChildType.OnlineGift, (s, e)=>{
				UpdateHintState(HintTypes.OnLineGift, e.IsActive);
			}
			);
		ActivityTipManager.RegActivityTipItem(
			(int)OperActivityChildType.PickUpLevelGift, (s, e)=>{
				UpdateHintState(HintTypes.LevelGift, e.IsActive);
			}
			);
        ActivityTipManager.RegActivityTipItem(
            (int)OperActivityChildType.Trainning, (s, e) => {
                UpdateHintState(HintTypes.BangHuiTanHe, e.IsActive);
            }
            );
    }
    /// <summary>
    /// Shows or hides all five buttons at once. Hiding also drops the four slot references while
    /// the lists stay as they are, so the next ProcessHintQueue shows each list's front again.
    /// </summary>
    public void SwtHintState(bool b)
    {
        m_BotActivityBtn_1.gameObject.SetActive(b);
        m_BotActivityBtn_2.gameObject.SetActive(b);
        m_BotActivityBtn_3.gameObject.SetActive(b);
        m_BotActivityBtn_4.gameObject.SetActive(b);
        m_BotActivityBtn_5.gameObject.SetActive(b);
        if (!b)
        {
            activeHint4 = null;
            activeHint1 = null;
            activeHint3 = null;
            activeHint2 = null;
        }
    }
    /// <summary>
    /// After the layout loads, button 5 and its red point are brought up to date.
    /// </summary>
    protected override void	OnUILoadFinish(bool bSuccess)
	{
		RefreshZhuanZhiHintActive();
		RefreshZhuanZhiRedPoint();
    }

	/// <summary>
	/// Button 5 shows when TouXianUILogic.CheckCanHintZhuanZhi allows it, and its label is set only
	/// in that case.
	/// </summary>
	public	void		RefreshZhuanZhiHintActive()
	{
        bool active = TouXianUILogic.CheckCanHintZhuanZhi();
        m_BotActivityBtn_5.gameObject.SetActive(active);
        if(active)
        {
            var label = m_BotActivityBtn_5.GetComponentInChildren<UILabel>();
            label.text = Localization.Get("STR_ZHUANZHI1018");
        }
	}

	public	void		RefreshZhuanZhiRedPoint()
	{
		// Unity's bool conversion is false for a missing or destroyed object, so the red point is
		// skipped before InitializeComponent has found it.
		if (m_RedPoint5)
        {
            m_RedPoint5.SetActive(TouXianUILogic.CheckCanZhuanZhi());
        }
	}
#endregion
}
