/*
 * Runs a full-screen window for a cross-server feast with three tiers, where the player picks a
 * tier, hosts one, or joins or walks to a hosted one. Open looks up the activity row and loads the
 * prefab. InitializeComponent binds the widgets, fills each tier's fixed rewards from config
 * through ShowClientDataInfo, and asks the server for the current state. Server replies reach
 * ShowPanelInfoByServerData, or JuBanSuccess after a hosting request; these compare the clock with
 * the schedule to set GetAwardBtnState, which the action button's handler branches on together
 * with currChooseType. While IsOpening is set, Update runs a one-second countdown and asks the
 * server again every 300 seconds.
 */
using System;
using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;

public class KuaFuCastleWarEatUILogic : SelroRel
{
	/// <summary>
	/// Names of child objects in the loaded prefab; the ones with n_tween and later are looked up
	/// inside each of the three tier items.
	/// </summary>
	protected const string n_CastleWarEatClose = "CastleWarEatClose";

	protected const string n_CastleWarEatBtnOpen = "CastleWarEatBtnOpen";

	protected const string n_CastleWarEatBtnGet = "CastleWarEatBtnGet";

	protected const string n_CastleWarEatValue = "CastleWarEatValue";

	protected const string n_HuoBi = "HuoBi";

	protected const string n_CastleWarEatTime = "CastleWarEatTime";

	protected const string n_Value_Label = "Value_Label";

	protected const string n_HuoBi_Label = "HuoBi_Label";

	protected const string n_CastleWarEatGetTime = "CastleWarEatGetTime";

	protected const string n_CastleWarTipItem1 = "CastleWarTipItem1";

	protected const string n_CastleWarEatFin = "CastleWarEatFin";

	protected const string n_CastleWarTipItem2 = "CastleWarTipItem2";

	protected const string n_CastleWarTipItem3 = "CastleWarTipItem3";

	protected const string n_CastleWarEatGrid = "CastleWarEatGrid";

	protected const string n_Background = "Background";

	protected const string n_PanelTip = "PanelTip";

	protected const string n_TipBg = "TipBg";

	protected const string n_TipClose = "TipClose";

	protected const string n_TipName = "TipName";

	protected const string n_CastleWarEatQuestion = "CastleWarEatQuestion";

	protected TMButton m_CastleWarEatClose;

	protected TMButton m_CastleWarEatBtnOpen;

	protected TMButton m_CastleWarEatBtnGet;

	protected UISprite m_CastleWarEatValue;

	protected UILabel m_CastleWarEatTime;

	protected UILabel m_Value_Label;

	protected UILabel m_HuoBi_Label;

	protected UILabel m_CastleWarEatGetTime;

	protected GameObject m_CastleWarTipItem1;

	protected GameObject m_CastleWarEatFin;

	protected GameObject m_HuoBi;

	protected GameObject m_CastleWarTipItem2;

	protected GameObject m_CastleWarTipItem3;

	protected UIGrid m_CastleWarEatGrid;

	protected UITexture m_Background;

	protected GameObject m_PanelTip;

	protected UISprite m_TipBg;

	protected TMButton m_TipClose;

	protected UILabel m_TipName;

	protected TMButton m_CastleWarEatQuestion;

	protected const string n_tween = "tween";

	protected const string n_CastleWarTipSelect = "CastleWarTipSelect";

	protected const string n_CastleWarTipTitleLabel = "CastleWarTipTitleLabel";

	protected const string n_CastleWarTipLevel = "CastleWarTipLevel";

	protected const string n_LeftHuoBi_Label = "LeftHuoBi_Label";

	protected const string n_RightHuoBi_Label = "RightHuoBi_Label";

	protected const string n_CastleWarTipBlackLeft = "CastleWarTipBlackLeft";

	protected const string n_CastleWarTipGrid = "CastleWarTipGrid";

	protected const string n_CastleWarTipIcon = "CastleWarTipIcon";

	/// <summary>
	/// Set only by ShowPanelInfoByServerData during the feast; once true, Update runs the countdown
	/// and the periodic server query.
	/// </summary>
	private bool IsOpening;

	/// <summary>
	/// Seconds left until the feast's OverTime, copied from secondsToOver and lowered by one for
	/// each second Update counts.
	/// </summary>
	private int lastTime;

	/// <summary>
	/// Selected tier, 1 to 3. It is -1 before setup and set to 1 on load; the server reply then
	/// overwrites it with the hosted type, where 0 or less means no tier is hosted.
	/// </summary>
	private int currChooseType = -1;

	private int CurrBHID;

	/// <summary>
	/// Button mode: 0 already hosted, 1 can host, 2 can join. It stays -1 until the first server
	/// reply; a click in that state passes every check in OnCastleWarEatBtnGetClick and does
	/// nothing.
	/// </summary>
	private int GetAwardBtnState = -1;

	/// <summary>
	/// Looked up in Open before the prefab loads, because ShowClientDataInfo reads its HuoDongTime.
	/// </summary>
	private ActivityAllVO ActivityVO;

	/// <summary>
	/// Frame time gathered toward the next one-second countdown tick.
	/// </summary>
	private float num;

	/// <summary>
	/// Frame time gathered toward the next 300-second server refresh.
	/// </summary>
	private float timeTmp;

	/// <summary>
	/// Write-only; wraps the formatted time in an NGUI color tag and appends a localized suffix.
	/// </summary>
	private string Time_Label
	{
		set
		{
			m_CastleWarEatGetTime.text = "[7AE47A]" + value + Localization.Get("STR_YIHOUKEYILINGQU5019");
		}
	}

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindow_RubiksCube_CastleWarEatUI;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
	}

	/// <summary>
	/// If the window is already open, Close runs first, so the blur texture is released before the
	/// reload.
	/// </summary>
	public override void Open()
	{
		m_bIsFullScreenUI = true;
		ActivityVO = ActivityAllVO.GetDataByTeamType(13011);
		if (isOpen())
		{
			Close();
		}
		base.Open();
		LoadUIByPath(UIConst.UI_RubiksCube_CastleWarEatUI_PATH);
		OpenForm();
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{
	}

	/// <summary>
	/// The feast's info (type:diamonds:guildID:joinsLeft:canJoin) reaches ShowPanelInfoByServerData, the hold's answer
	/// (result:type:canJoin) JuBanSuccess.
	/// </summary>
	protected override void RegisterSocketEvent()
	{
		base.RegisterSocketEvent();
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERYYANHUIINFO, e => ShowPanelInfoByServerData(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2]), Global.SafeConvertToInt32(e.fields[3]), Global.SafeConvertToInt32(e.fields[4])));
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_APPLYYANHUI, e => JuBanSuccess(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2])));
	}

	/// <summary>
	/// Hands the blurred background RenderTexture back to UIManage and clears it, so the next
	/// InitializeComponent, which fills only an empty texture, gets a fresh one.
	/// </summary>
	public override void Close()
	{
		if (m_Background != null)
		{
			UIManage.GetInstance().ReleaseBlurSceneBackground(m_Background.mainTexture as RenderTexture, false);
			m_Background.mainTexture = null;
		}
		base.Close();
	}

	/// <summary>
	/// Widgets must be bound before ShowClientDataInfo, which reads the tier items. Tier clicks are
	/// attached to each item's first child. The server query is sent before tier 1 is preselected,
	/// and a later reply replaces that choice with the server's type. The tip panel closes from its
	/// close button or from a click on its background.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{
		if (!bSuccess)
		{
			Close();
			return;
		}
		m_CastleWarEatClose = GetTMButton("CastleWarEatClose");
		m_CastleWarEatBtnOpen = GetTMButton("CastleWarEatBtnOpen");
		m_CastleWarEatBtnGet = GetTMButton("CastleWarEatBtnGet");
		m_CastleWarEatValue = GetSprite("CastleWarEatValue");
		m_CastleWarEatTime = GetLabel("CastleWarEatTime");
		m_Value_Label = GetLabel("Value_Label");
		m_HuoBi_Label = GetLabel("HuoBi_Label");
		m_CastleWarEatGetTime = GetLabel("CastleWarEatGetTime");
		m_CastleWarTipItem1 = GetGameObject("CastleWarTipItem1");
		m_CastleWarEatFin = GetGameObject("CastleWarEatFin");
		m_HuoBi = GetGameObject("HuoBi");
		m_CastleWarTipItem2 = GetGameObject("CastleWarTipItem2");
		m_CastleWarTipItem3 = GetGameObject("CastleWarTipItem3");
		m_CastleWarEatGrid = GetGrid("CastleWarEatGrid");
		m_Background = GetUITexture("Background");
		m_PanelTip = GetGameObject("PanelTip");
		m_TipBg = GetSprite("TipBg");
		m_TipClose = GetTMButton("TipClose");
		m_TipName = GetLabel("TipName");
		m_CastleWarEatQuestion = GetTMButton("CastleWarEatQuestion");
		m_CastleWarEatClose.MouseLeftButtonUp = OnCastleWarEatCloseClick;
		m_CastleWarEatBtnOpen.MouseLeftButtonUp = OnCastleWarEatBtnOpenClick;
		m_CastleWarEatBtnGet.MouseLeftButtonUp = OnCastleWarEatBtnGetClick;
		m_CastleWarEatQuestion.MouseLeftButtonUp = OnCastleWarEatQuestionClick;
		UIEventListener.Get(m_CastleWarTipItem1.transform.GetChild(0).gameObject).onClick = ChooseItem1;
		UIEventListener.Get(m_CastleWarTipItem2.transform.GetChild(0).gameObject).onClick = ChooseItem2;
		UIEventListener.Get(m_CastleWarTipItem3.transform.GetChild(0).gameObject).onClick = ChooseItem3;
		m_TipClose.MouseLeftButtonUp = delegate
		{
			m_PanelTip.SetActive(false);
		};
		UIEventListener.Get(m_TipBg.gameObject).onClick = delegate
		{
			m_PanelTip.SetActive(false);
		};
		ShowClientDataInfo();
		GameInstance.Game.GetYanHuiInfo(LuoLanActivityTypes.KuaFuCastleWar);
		if (m_Background != null && m_Background.mainTexture == null)
		{
			m_Background.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
		}
		currChooseType = 1;
		SetChooseState(1);
	}

	private void OnCastleWarEatCloseClick(GameObject go)
	{
		Close();
	}

	private void OnCastleWarEatBtnOpenClick(GameObject go)
	{
	}

	/// <summary>
	/// Checks run in order: a tier must be chosen, then GetAwardBtnState decides whether to warn,
	/// host, or join.
	/// </summary>
	private void OnCastleWarEatBtnGetClick(GameObject go)
	{
		if (currChooseType <= 0)
		{
			Super.HintMainText(Localization.Get("STR_QINGXIANXUANZHONGYIGE5015"), 0, MainHintLogic.HintIconType.Goods);
			return;
		}
		if (GetAwardBtnState == 0)
		{
			Super.HintMainText(Localization.Get("STR_YANHUIYIJUBAN5016"), 0, MainHintLogic.HintIconType.Goods);
			return;
		}
		// Requests hosting of the chosen tier; the server's answer comes back through
		// JuBanSuccess.
		if (GetAwardBtnState == 1)
		{
			GameInstance.Game.ApplyYanHui(currChooseType, 0, LuoLanActivityTypes.KuaFuCastleWar);
			return;
		}
		// Joining: the player joins at once when near the tier's NPC, otherwise the character is
		// routed there.
		if (GetAwardBtnState == 2)
		{
			DictionaryView<int, KuaFuGleeFeastAwardVO> data = ConfigVO<KuaFuGleeFeastAwardVO>.Instance.GetData();
			if (data != null && data.Count > 0)
			{
				bool inRange = false;
				// Distance is tested only when the player is on the tier's map; on any other map
				// inRange stays false and pathfinding runs, including the map change. This needs
				// config rows keyed by the tier numbers 1 to 3.
				if (Global.Data.roleData.MapCode == data[currChooseType].MapCode)
				{
					AldaRix.Drawing.Point coordinate = Global.Data.GameScene.Leader.Coordinate;
					// The player counts as near when within a radius of 400 of the config X/Y, in
					// the same units as Leader.Coordinate.
					inRange = AldaRix.GameEngine.Utilities.MovingUtils.InCircle(new AldaRix.Drawing.Point(coordinate.X, Global.Data.GameScene.Leader.Coordinate.Y), new AldaRix.Drawing.Point(data[currChooseType].X, data[currChooseType].Y), 400.0);
				}
				if (inRange)
				{
					GameInstance.Game.JoinYanHui(LuoLanActivityTypes.KuaFuCastleWar);
				}
				else
				{
					AldaRix.Drawing.Point target = new AldaRix.Drawing.Point(data[currChooseType].X, data[currChooseType].Y);
					Global.Data.TargetNpcID = data[currChooseType].NPCID;
					// NPC id 60900 gets a stop distance of 32 in place of 2.
					int gridOffset = ((data[currChooseType].NPCID != 60900) ? 2 : 32);
					Global.Data.GameScene.AutoFindRoad(data[currChooseType].MapCode, target, gridOffset, ExtActionTypes.EXTACTION_NPCDLG, -1, needChangeMap: true);
					Close();
					// Also closes the public top panel if it is open.
					PublicTopUILogic iPublicTopUILogic = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
					if (iPublicTopUILogic != null && iPublicTopUILogic.isOpen())
					{
						iPublicTopUILogic.ClosePublic();
					}
				}
			}
			// Every state-2 click ends with the window closed, whether the player joined, was
			// routed, or the config was empty.
			Close();
		}
	}

	private void OnCastleWarEatQuestionClick(GameObject go)
	{
		m_PanelTip.SetActive(true);
	}

	/// <summary>
	/// The three choose handlers only change the selection and button text; GetAwardBtnState stays
	/// as the last server reply set it.
	/// </summary>
	private void ChooseItem1(GameObject obj)
	{
		currChooseType = 1;
		SetChooseState(1);
	}

	private void ChooseItem2(GameObject obj)
	{
		currChooseType = 2;
		SetChooseState(2);
	}

	private void ChooseItem3(GameObject obj)
	{
		currChooseType = 3;
		SetChooseState(3);
	}

	/// <summary>
	/// Values other than 1 to 3 leave the highlight sprites unchanged.
	/// </summary>
	public void SetChooseState(int state)
	{
		UISprite item1SelectSprite = GetSprite("CastleWarTipSelect", m_CastleWarTipItem1);
		UISprite item2SelectSprite = GetSprite("CastleWarTipSelect", m_CastleWarTipItem2);
		UISprite item3SelectSprite = GetSprite("CastleWarTipSelect", m_CastleWarTipItem3);
		if (state == 1)
		{
			item1SelectSprite.gameObject.SetActive(true);
			item2SelectSprite.gameObject.SetActive(false);
			item3SelectSprite.gameObject.SetActive(false);
		}
		else if (state == 2)
		{
			item1SelectSprite.gameObject.SetActive(false);
			item2SelectSprite.gameObject.SetActive(true);
			item3SelectSprite.gameObject.SetActive(false);
		}
		else if (state == 3)
		{
			item1SelectSprite.gameObject.SetActive(false);
			item2SelectSprite.gameObject.SetActive(false);
			item3SelectSprite.gameObject.SetActive(true);
		}
		// Reads the cost from GleeFeastAwardVO, a different config from the KuaFu one used
		// elsewhere. It replaces any server-set text such as "already hosted" until the next
		// reply, shows the currency icon, and shifts the label 14 units right to make room for it.
		DictionaryView<int, GleeFeastAwardVO> data = ConfigVO<GleeFeastAwardVO>.Instance.GetData();
		if (data != null && data.Count > 0)
		{
			m_CastleWarEatBtnGet.Text = data[state].ConductBindJinBi + Localization.Get("STR_JUBAN194");
			m_CastleWarEatBtnGet.transform.Find("CastleWarEatIcon").gameObject.SetActive(true);
			m_CastleWarEatBtnGet.Label.transform.localPosition = new Vector3(14f, 0f, 0f);
		}
	}

	/// <summary>
	/// Shows the server state: type is the hosted tier, 1 to 3, or 0 or less for none; bHID is the
	/// host's guild; canCanYu nonzero means the player may still join. lastCount is not read here.
	/// </summary>
	public void ShowPanelInfoByServerData(int type, int getzuanshi, int bHID, int lastCount, int canCanYu)
	{
		currChooseType = type;
		CurrBHID = bHID;
		TMButton item1Button = GetTMButton("tween", m_CastleWarTipItem1);
		TMButton item2Button = GetTMButton("tween", m_CastleWarTipItem2);
		TMButton item3Button = GetTMButton("tween", m_CastleWarTipItem3);
		UISprite item1SelectSprite = GetSprite("CastleWarTipSelect", m_CastleWarTipItem1);
		UISprite item2SelectSprite = GetSprite("CastleWarTipSelect", m_CastleWarTipItem2);
		UISprite item3SelectSprite = GetSprite("CastleWarTipSelect", m_CastleWarTipItem3);
		GameObject item1BlackMask = GetGameObject("CastleWarTipBlackLeft", m_CastleWarTipItem1);
		GameObject item2BlackMask = GetGameObject("CastleWarTipBlackLeft", m_CastleWarTipItem2);
		GameObject item3BlackMask = GetGameObject("CastleWarTipBlackLeft", m_CastleWarTipItem3);
		// All three tiers start locked; only the branch for no hosted tier unlocks them.
		item1Button.GetComponent<BoxCollider>().enabled = false;
		item2Button.GetComponent<BoxCollider>().enabled = false;
		item3Button.GetComponent<BoxCollider>().enabled = false;
		// A hosted tier is highlighted and the other two get black masks. With no hosted tier, all
		// masks and highlights are cleared and the value shows 0.
		if (type == 1)
		{
			item1SelectSprite.gameObject.SetActive(true);
			item2SelectSprite.gameObject.SetActive(false);
			item3SelectSprite.gameObject.SetActive(false);
			item1BlackMask.SetActive(false);
			item2BlackMask.SetActive(true);
			item3BlackMask.SetActive(true);
			m_Value_Label.text = getzuanshi.ToString();
		}
		else if (type == 2)
		{
			item1SelectSprite.gameObject.SetActive(false);
			item2SelectSprite.gameObject.SetActive(true);
			item3SelectSprite.gameObject.SetActive(false);
			item1BlackMask.SetActive(true);
			item2BlackMask.SetActive(false);
			item3BlackMask.SetActive(true);
			m_Value_Label.text = getzuanshi.ToString();
		}
		else if (type == 3)
		{
			item1SelectSprite.gameObject.SetActive(false);
			item2SelectSprite.gameObject.SetActive(false);
			item3SelectSprite.gameObject.SetActive(true);
			item1BlackMask.SetActive(true);
			item2BlackMask.SetActive(true);
			item3BlackMask.SetActive(false);
			m_Value_Label.text = getzuanshi.ToString();
		}
		else
		{
			item1Button.GetComponent<BoxCollider>().enabled = true;
			item2Button.GetComponent<BoxCollider>().enabled = true;
			item3Button.GetComponent<BoxCollider>().enabled = true;
			item1SelectSprite.gameObject.SetActive(false);
			item2SelectSprite.gameObject.SetActive(false);
			item3SelectSprite.gameObject.SetActive(false);
			item1BlackMask.SetActive(false);
			item2BlackMask.SetActive(false);
			item3BlackMask.SetActive(false);
			m_Value_Label.text = "0";
		}
		// The schedule always comes from row 1 and is pinned to today's date. For example, if it
		// is 19:50 now and BeginTime is 20:00, secondsToBegin is 600 (the start is still ahead). If OverTime
		// is 20:30, secondsToOver is 2400.
		DictionaryView<int, KuaFuGleeFeastAwardVO> data = ConfigVO<KuaFuGleeFeastAwardVO>.Instance.GetData();
		DateTime correctDateTime = Global.GetCorrectDateTime();
		string todayDate = correctDateTime.ToShortDateString();
		// If the config is missing, both times stay at DateTime's default, so secondsToBegin and secondsToOver come
		// out hugely negative and the "after the feast" branch is used.
		DateTime beginTime = default(DateTime);
		if (data != null)
		{
			beginTime = Convert.ToDateTime(todayDate + " " + data[1].BeginTime);
		}
		int secondsToBegin = (int)(beginTime - correctDateTime).TotalSeconds;
		DateTime overTime = default(DateTime);
		if (data != null)
		{
			overTime = Convert.ToDateTime(todayDate + " " + data[1].OverTime);
		}
		int secondsToOver = (int)(overTime - correctDateTime).TotalSeconds;
		// Before the start: the player can host if nothing is hosted (state 1); otherwise the
		// button shows "already hosted" (state 0).
		if (secondsToBegin > 0)
		{
			m_CastleWarEatBtnGet.gameObject.SetActive(true);
			if (type <= 0)
			{
				GetAwardBtnState = 1;
				m_CastleWarEatBtnGet.Text = Localization.Get("STR_JUBAN194");
			}
			else
			{
				GetAwardBtnState = 0;
				m_CastleWarEatBtnGet.Text = Localization.Get("STR_YIJUBAN5017");
			}
			m_CastleWarEatBtnGet.transform.Find("CastleWarEatIcon").gameObject.SetActive(false);
			m_CastleWarEatBtnGet.Label.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		else if (secondsToBegin <= 0 && secondsToOver > 0)
		{
			m_CastleWarEatBtnGet.gameObject.SetActive(true);
			if (currChooseType > 0 && canCanYu != 0)
			{
				if (bHID == Global.Data.roleData.Faction && Global.Data.roleData.BHZhiWu == 1)
				{
					m_CastleWarEatGetTime.gameObject.SetActive(true);
					IsOpening = true;
					lastTime = secondsToOver;
				}
				else
				{
					GetAwardBtnState = 2;
					m_CastleWarEatBtnGet.Text = Localization.Get("STR_CANYU1458");
					m_CastleWarEatBtnGet.transform.Find("CastleWarEatIcon").gameObject.SetActive(false);
					m_CastleWarEatGetTime.gameObject.SetActive(false);
					m_CastleWarEatBtnGet.Label.transform.localPosition = new Vector3(0f, 0f, 0f);
				}
			}
			else if (currChooseType > 0)
			{
				GetAwardBtnState = 0;
				m_CastleWarEatBtnGet.Text = Localization.Get("STR_YIJUBAN5017");
				m_CastleWarEatBtnGet.transform.Find("CastleWarEatIcon").gameObject.SetActive(false);
				m_CastleWarEatBtnGet.Label.transform.localPosition = new Vector3(0f, 0f, 0f);
			}
			else
			{
				GetAwardBtnState = 1;
				m_CastleWarEatBtnGet.Text = Localization.Get("STR_JUBAN194");
				m_CastleWarEatBtnGet.transform.Find("CastleWarEatIcon").gameObject.SetActive(false);
				m_CastleWarEatBtnGet.Label.transform.localPosition = new Vector3(0f, 0f, 0f);
			}
		}
		else if (secondsToBegin < 0 && secondsToOver < 0)
		{
			m_CastleWarEatBtnGet.gameObject.SetActive(true);
			if (type > 0)
			{
				GetAwardBtnState = 0;
				m_CastleWarEatBtnGet.Text = Localization.Get("STR_YIJUBAN5017");
			}
			else
			{
				GetAwardBtnState = 1;
				m_CastleWarEatBtnGet.Text = Localization.Get("STR_JUBAN194");
			}
			m_CastleWarEatBtnGet.transform.Find("CastleWarEatIcon").gameObject.SetActive(false);
			m_CastleWarEatBtnGet.Label.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		// A hosted tier the player can no longer join keeps the tiers locked. During the feast the
		// countdown also starts, but this path doesn't show the countdown label; otherwise the
		// label is hidden.
		if (currChooseType > 0 && canCanYu == 0)
		{
			item1Button.GetComponent<BoxCollider>().enabled = false;
			item2Button.GetComponent<BoxCollider>().enabled = false;
			item3Button.GetComponent<BoxCollider>().enabled = false;
			if (data != null && data.Count > 0)
			{
				if (secondsToBegin <= 0 && secondsToOver > 0)
				{
					IsOpening = true;
					lastTime = secondsToOver;
				}
				else
				{
					m_CastleWarEatGetTime.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Only result 0 refreshes the panel. It reuses ShowPanelInfoByServerData with the player's own
	/// guild as host and zero diamonds, so the host guild's member with BHZhiWu 1 gets the
	/// countdown if the feast is running. Other results are ignored.
	/// </summary>
	public void JuBanSuccess(int isSuccess, int type, int canCanyu)
	{
		if (isSuccess == 0)
		{
			ShowPanelInfoByServerData(type, 0, Global.Data.roleData.Faction, 0, canCanyu);
		}
	}

	/// <summary>
	/// Fills the fixed, per-tier text from config. With no KuaFu feast config, only the tip title
	/// is set.
	/// </summary>
	public void ShowClientDataInfo()
	{
		UILabel item1CountLabel = GetLabel("CastleWarTipLevel", m_CastleWarTipItem1);
		UILabel item2CountLabel = GetLabel("CastleWarTipLevel", m_CastleWarTipItem2);
		UILabel item3CountLabel = GetLabel("CastleWarTipLevel", m_CastleWarTipItem3);
		UILabel item1ExpLabel = GetLabel("LeftHuoBi_Label", m_CastleWarTipItem1);
		UILabel item2ExpLabel = GetLabel("LeftHuoBi_Label", m_CastleWarTipItem2);
		UILabel item3ExpLabel = GetLabel("LeftHuoBi_Label", m_CastleWarTipItem3);
		UILabel item1ZhanGongLabel = GetLabel("RightHuoBi_Label", m_CastleWarTipItem1);
		UILabel item2ZhanGongLabel = GetLabel("RightHuoBi_Label", m_CastleWarTipItem2);
		UILabel item3ZhanGongLabel = GetLabel("RightHuoBi_Label", m_CastleWarTipItem3);
		ShowNetImage item1Icon = GetNetImage("CastleWarTipIcon", m_CastleWarTipItem1);
		ShowNetImage item2Icon = GetNetImage("CastleWarTipIcon", m_CastleWarTipItem2);
		ShowNetImage item3Icon = GetNetImage("CastleWarTipIcon", m_CastleWarTipItem3);
		m_TipName.text = TMUITool.GetStringByLocalization("STR_KUAFULUOLANSHENGYAN_SHUOMING");
		DictionaryView<int, KuaFuGleeFeastAwardVO> data = ConfigVO<KuaFuGleeFeastAwardVO>.Instance.GetData();
		if (data == null || data.Count <= 0)
		{
			return;
		}
		m_CastleWarEatTime.text = ActivityVO.HuoDongTime + "\n" + data[1].BeginTime + "-" + data[1].OverTime;
		// Only keys 1 to 3 fill anything; other rows are skipped. For each tier, the first exp row
		// whose type matches and whose minlvl..maxlvl holds the player's level sets the exp label;
		// if none matches, that label keeps its prefab text.
		for (int i = 1; i <= data.Count; i++)
		{
			if (i == 1)
			{
				DictionaryView<int, KuaFuGleeFeastExpAwardVO>.Enumerator enumerator = ConfigVO<KuaFuGleeFeastExpAwardVO>.Instance.GetData().GetEnumerator();
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.Value.type == 1 && Global.Data.roleData.Level >= enumerator.Current.Value.minlvl && Global.Data.roleData.Level <= enumerator.Current.Value.maxlvl)
					{
						item1ExpLabel.text = enumerator.Current.Value.exp.ToString();
						break;
					}
				}
				item1ZhanGongLabel.text = data[i].ZhanGongAward.ToString();
				item1CountLabel.text = data[i].SumNum + Localization.Get("STR_RENCI5018");
				if (item1Icon != null)
				{
					item1Icon.URL = "NetImages/GameRes/MU2ImagesNew/CastleWarUI/" + data[i].Picture;
				}
			}
			else if (i == 2)
			{
				DictionaryView<int, KuaFuGleeFeastExpAwardVO>.Enumerator enumerator = ConfigVO<KuaFuGleeFeastExpAwardVO>.Instance.GetData().GetEnumerator();
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.Value.type == 2 && Global.Data.roleData.Level >= enumerator.Current.Value.minlvl && Global.Data.roleData.Level <= enumerator.Current.Value.maxlvl)
					{
						item2ExpLabel.text = enumerator.Current.Value.exp.ToString();
						break;
					}
				}
				item2ZhanGongLabel.text = data[i].ZhanGongAward.ToString();
				item2CountLabel.text = data[i].SumNum + Localization.Get("STR_RENCI5018");
				if (item2Icon != null)
				{
					item2Icon.URL = "NetImages/GameRes/MU2ImagesNew/CastleWarUI/" + data[i].Picture;
				}
			}
			else
			{
				if (i != 3)
				{
					continue;
				}
				DictionaryView<int, KuaFuGleeFeastExpAwardVO>.Enumerator enumerator = ConfigVO<KuaFuGleeFeastExpAwardVO>.Instance.GetData().GetEnumerator();
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.Value.type == 3 && Global.Data.roleData.Level >= enumerator.Current.Value.minlvl && Global.Data.roleData.Level <= enumerator.Current.Value.maxlvl)
					{
						item3ExpLabel.text = enumerator.Current.Value.exp.ToString();
						break;
					}
				}
				item3ZhanGongLabel.text = data[i].ZhanGongAward.ToString();
				item3CountLabel.text = data[i].SumNum + Localization.Get("STR_RENCI5018");
				if (item3Icon != null)
				{
					item3Icon.URL = "NetImages/GameRes/MU2ImagesNew/CastleWarUI/" + data[i].Picture;
				}
			}
		}
	}

	/// <summary>
	/// The one-second remainder carries over: frames adding up to 1.2 s tick once and leave 0.2 s.
	/// The label drops before it is shown, so lastTime 2400 first shows 2399.
	/// </summary>
	public override void Update(float deltaTime)
	{
		if (!IsOpening)
		{
			return;
		}
		num += deltaTime;
		if (num >= 1f)
		{
			num -= 1f;
			if (lastTime > 0)
			{
				lastTime--;
				Time_Label = UIHelper.FormatSecs1(lastTime);
			}
			else
			{
				m_CastleWarEatBtnGet.gameObject.SetActive(false);
				m_CastleWarEatBtnGet.Text = Localization.Get("STR_JUBAN194");
				m_CastleWarEatBtnGet.transform.Find("CastleWarEatIcon").gameObject.SetActive(false);
				m_CastleWarEatBtnGet.Label.transform.localPosition = new Vector3(0f, 0f, 0f);
				GetAwardBtnState = 1;
			}
		}
		timeTmp += deltaTime;
		// The refresh counts only while IsOpening is true. Its reply runs
		// ShowPanelInfoByServerData again, which can reset lastTime from the clock.
		if (timeTmp >= 300f)
		{
			timeTmp -= 300f;
			GameInstance.Game.GetYanHuiInfo(LuoLanActivityTypes.KuaFuCastleWar);
		}
	}
}
