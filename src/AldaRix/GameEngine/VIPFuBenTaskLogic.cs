/*
 * Drives the VIP copy HUD: a countdown label, up to three star-rated targets, a collapsible info
 * panel, and the settlement popup shown when the copy is cleared. Open loads the layout.
 * InitializeComponent binds the widgets, wires the leave and collapse buttons and starts a
 * one-second coroutine that runs TickProc. StartTicks and EndTicks are shared by EnterMapScene,
 * RefreshFuBenMapBeginInfo (fed by the socket observer) and TickProc, which closes the window
 * through OnTimeOut once EndTicks has passed. SceneState sets the status label and decides whether
 * leaving asks for confirmation, so it can only be set after the widgets are bound.
 */
using UnityEngine;

namespace AldaRix.GameEngine
{
	public class VIPFuBenTaskLogic : AldaRix.UIEngine.SelroRel
	{
		private const string Btn_Leave = "Btn_Leave";

		private TMButton m_Btn_Leave;

		/// <summary>
		/// Four target/info lines. InitCopyTarget and SetCopyTargetState only touch the first
		/// three; SetSceneTaskInfos can reach all four.
		/// </summary>
		public UILabel[] SceneInfos = new UILabel[4];

		private GameObject m_InfoPanel;

		private GameObject m_TimePanel;

		/// <summary>
		/// Millisecond timestamps on the clock of Global.GetCorrectLocalTime. TickProc divides
		/// their difference by 1000 to get seconds, and it only reports a timeout when EndTicks is
		/// greater than StartTicks.
		/// </summary>
		public long EndTicks = 0L;

		public long StartTicks = 0L;

		private const string Lbl_Info1 = "Lbl_Info1";

		private const string Lbl_Info2 = "Lbl_Info2";

		private const string Lbl_Info3 = "Lbl_Info3";

		private const string Lbl_Info4 = "Lbl_Info4";

		private const string LblTimeTic = "LblTimeTic";

		private const string LblState = "LblState";

		private const string Lbl_ThirdInfo1 = "Lbl_ThirdInfo1";

		private const string Lbl_ThirdInfo2 = "Lbl_ThirdInfo2";

		private const string Lbl_ThirdInfo3 = "Lbl_ThirdInfo3";

		private const string TimePanel = "TimePanel";

		private const string InfoPanel = "InfoPanel";

		private const string Sprite1 = "Sprite1";

		private const string CloseButton = "CloseButton";

		private const string TittleLabel = "TittleLabel";

		private const string TargetLabel = "TargetLabel";

		private const string Bak = "Bak";

		private const string Star1 = "Star1";

		private const string Star2 = "Star2";

		private const string Star3 = "Star3";

		private const string PickupLabel = "PickupLabel";

		private const string PickupPanel = "PickupPanel";

		private bool isShowPickPanel = false;

		private Server.Data.FuBenTongGuanData curFuBenTongGuanData;

		private UILabel m_LblTimeTic;

		private UILabel m_LblState;

		private UILabel m_Lbl_ThirdInfo1;

		private UILabel m_Lbl_ThirdInfo2;

		private UILabel m_Lbl_ThirdInfo3;

		private UISprite m_Sprite1;

		private AldaRix.GameFramework.Logic.SceneUIClasses _SceneUIClass;

		private int LastMonsterNum = 0;

		private int CopyID = 0;

		private TMButton m_CloseButton;

		/// <summary>
		/// True while the target panel is expanded; the close button flips it on every click.
		/// </summary>
		private bool IsShowInfo = true;

		private UILabel m_TittleLabel;

		private GameObject m_TargetLabel;

		private GameObject m_Bak;

		private UISprite[] m_Star = new UISprite[3];

		private int CurrFubenId;

		private int CurrBoShu;

		private AldaRix.GameEngine.Logic.SceneStates _SceneState = AldaRix.GameEngine.Logic.SceneStates.None;

		private UILabel m_PickupLabel;

		private GameObject m_PickupPanel;

		private float pickTime = 5f;

		/// <summary>
		/// Read by OnClickTxt, which walks its values and casts each one to FuBenCacheData.
		/// </summary>
		private AldaRix.Common.DictionaryView<int, FuBenCacheData> CacheDatas = new AldaRix.Common.DictionaryView<int, FuBenCacheData>();

		public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
		{
			return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_VIPFuBenTaskLogic;
		}

		/// <summary>
		/// 注册网络通信处理函数: the copy's begin info reaches RefreshFuBenMapBeginInfo.
		/// </summary>
		protected override void RegisterSocketEvent()
		{
			// The observer maps reply fields 0 to 7 in order onto RefreshFuBenMapBeginInfo. Fields
			// 2 and 3 are read as 64-bit values and widened to double, and nStroyCopyMapInfo keeps
			// its default of 0.
			base.RegisterSocketEvent();
			RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_FUBENBEGININFO, e => RefreshFuBenMapBeginInfo(AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[0]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[1]),
				AldaRix.GameEngine.Logic.Global.SafeConvertToInt64(e.fields[2]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt64(e.fields[3]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[4]),
				AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[5]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[6]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[7])));
		}

		public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
		{
			return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
		}

		public override void Open()
		{
			// A window that is already open is closed first, so reopening starts from a fresh
			// load, which then rebinds the widgets and restarts the tick coroutine.
			this.m_bIsFullScreenUI = false;
			if (this.isOpen())
			{
				this.Close();
			}
			base.Open();
			this.LoadUIByPath(UIConst.UI_VIPFUBENTaskUI_PATH);
			this.OpenForm();
		}

		/// <summary>
		/// Writes go straight to the label, so values may carry NGUI colour markup such as the
		/// trailing "[-]" added by TickProc.
		/// </summary>
		public string FubenEndTime
		{
			get
			{
				return this.m_LblTimeTic.text;
			}
			set
			{
				this.m_LblTimeTic.text = value;
			}
		}

		private void Handler_NewStage(bool isShow)
		{
			this.isShowPickPanel = isShow;
		}

		public override void Close()
		{
			base.Close();
			// Undoes the subscription made in OnUILoadFinish, so a closed window stops receiving
			// stage events.
			AldaRix.UIEngine.SelroRel.onNewSatge -= new AldaRix.UIEngine.SelroRel.OnNewStage(this.Handler_NewStage);
		}

		/// <summary>
		/// If the layout failed to load, the window closes before any widget is bound. Leave asks
		/// for confirmation only while SceneState is ordered before Next. Both paths run the same
		/// NPC script and then close. The collapse button plays its sound according to the state
		/// before the toggle. Collapsing hides the target label, moves Bak to x = -170 and the
		/// button to x = -470. Expanding restores Bak to zero and the button to x = -300.
		/// SceneState is set last because its setter writes to m_LblState.
		/// </summary>
		protected override void InitializeComponent(bool bSuccess)
		{
			if (!bSuccess)
			{
				this.Close();
				return;
			}
			this.m_Btn_Leave = this.GetTMButton("Btn_Leave");
			this.SceneInfos[0] = this.GetLabel("Lbl_Info1");
			this.SceneInfos[1] = this.GetLabel("Lbl_Info2");
			this.SceneInfos[2] = this.GetLabel("Lbl_Info3");
			this.SceneInfos[3] = this.GetLabel("Lbl_Info4");
			this.m_Star[0] = this.GetSprite("Star1");
			this.m_Star[1] = this.GetSprite("Star2");
			this.m_Star[2] = this.GetSprite("Star3");
			this.m_TargetLabel = this.GetGameObject("TargetLabel");
			this.m_Bak = this.GetGameObject("Bak");
			this.m_LblTimeTic = this.GetLabel("LblTimeTic");
			this.m_LblState = this.GetLabel("LblState");
			this.m_Lbl_ThirdInfo1 = this.GetLabel("Lbl_ThirdInfo1");
			this.m_Lbl_ThirdInfo2 = this.GetLabel("Lbl_ThirdInfo2");
			this.m_Lbl_ThirdInfo3 = this.GetLabel("Lbl_ThirdInfo3");
			this.m_TimePanel = this.GetGameObject("TimePanel");
			this.m_InfoPanel = this.GetGameObject("InfoPanel");
			this.m_Sprite1 = this.GetSprite("Sprite1");
			this.m_CloseButton = this.GetTMButton("CloseButton");
			this.m_TittleLabel = this.GetLabel("TittleLabel");
			this.m_PickupLabel = this.GetLabel("PickupLabel");
			this.m_PickupPanel = this.GetGameObject("PickupPanel");
			this.m_Btn_Leave.MouseLeftButtonUp = delegate(GameObject s)
			{
				if (this.SceneState < AldaRix.GameEngine.Logic.SceneStates.Next)
				{
					TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), delegate
					{
						AldaRix.GameEngine.Network.GameInstance.Game.SpriteRunNPCScript(1000000, 10);
						this.Close();
					}, null, string.Empty, string.Empty, true, -1, null, null, true);
				}
				else
				{
					AldaRix.GameEngine.Network.GameInstance.Game.SpriteRunNPCScript(1000000, 10);
					this.Close();
				}
			};
			this.m_CloseButton.AudioName = UIAudioName.SpecailAudio;
			this.m_CloseButton.MouseLeftButtonUp = delegate(GameObject s)
			{
				if (this.IsShowInfo)
				{
					RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Menu_Back", 1f, 0f, false);
				}
				else
				{
					RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Menu_Spread", 1f, 0f, false);
				}
				if (this.IsShowInfo)
				{
					this.m_TargetLabel.SetActive(false);
					this.m_Bak.transform.localPosition = new Vector3(-170f, 0f, 0f);
					this.m_CloseButton.transform.localPosition = new Vector3(-470f, 170f, 0f);
					this.m_CloseButton.transform.localRotation = new Quaternion(0f, 180f, 0f, 0f);
					this.IsShowInfo = !this.IsShowInfo;
				}
				else
				{
					this.m_TargetLabel.SetActive(true);
					this.m_Bak.transform.localPosition = Vector3.zero;
					this.m_CloseButton.transform.localPosition = new Vector3(-300f, 170f, 0f);
					this.m_CloseButton.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
					this.IsShowInfo = !this.IsShowInfo;
				}
			};
			base.StartCoroutine(this.TickTic(), "VIPFuBenTaskLogic.TickTic", false);
			this.SceneState = AldaRix.GameEngine.Logic.SceneStates.FuBen;
		}

		/// <summary>
		/// Sets SceneState, so it needs InitializeComponent to have run. A finished timer is reset
		/// to 0/0 only when now is past EndTicks and more than 1000 ms past StartTicks. With equal
		/// ticks, TickProc shows nothing and never times out until new begin info arrives.
		/// </summary>
		public void EnterMapScene()
		{
			AldaRix.GameFramework.Logic.SceneUIClasses mapSceneUIClass = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1);
			this._SceneUIClass = mapSceneUIClass;
			this.SceneState = AldaRix.GameEngine.Logic.SceneStates.FuBen;
			long correctLocalTime = AldaRix.GameEngine.Logic.Global.GetCorrectLocalTime();
			if (correctLocalTime > this.EndTicks && correctLocalTime > this.StartTicks + 1000L)
			{
				this.StartTicks = 0L;
				this.EndTicks = 0L;
			}
		}

		/// <summary>
		/// Order matters. The old timer is reset first, then begin info and target state are
		/// requested. RefreshFuBenMapBeginInfo, reached through the socket observer, sets the new
		/// timer. The target text is filled from config right away.
		/// </summary>
		public void InitPartData()
		{
			this.EnterMapScene();
			AldaRix.GameEngine.Network.GameInstance.Game.SpriteGetFuBenBeginInfo();
			AldaRix.GameEngine.Network.GameInstance.Game.SpriteGetCopyTargetState(0);
			this.InitCopyTarget();
		}

		public System.Collections.IEnumerator TickTic()
		{
			for (;;)
			{
				this.TickProc();
				yield return new WaitForSeconds(1f);
			}
		}

		/// <summary>
		/// None leaves the label text untouched. Enter, FuBen, Task, Clear and Remain load
		/// localized captions, and Next clears the label.
		/// </summary>
		public AldaRix.GameEngine.Logic.SceneStates SceneState
		{
			get
			{
				return this._SceneState;
			}
			set
			{
				this._SceneState = value;
				switch (this._SceneState)
				{
				case AldaRix.GameEngine.Logic.SceneStates.Enter:
					this.m_LblState.text = Localization.Get("STR_COPY_RUCHANG_COUTDOWN");
					break;
				case AldaRix.GameEngine.Logic.SceneStates.FuBen:
					this.m_LblState.text = Localization.Get("STR_COPY_FUBEN_COUTDOWN");
					break;
				case AldaRix.GameEngine.Logic.SceneStates.Task:
					this.m_LblState.text = Localization.Get("STR_COPY_FUBEN_COUTDOWN");
					break;
				case AldaRix.GameEngine.Logic.SceneStates.Clear:
					this.m_LblState.text = Localization.Get("STR_COPY_FUBEN_COUTDOWN");
					break;
				case AldaRix.GameEngine.Logic.SceneStates.Next:
					this.m_LblState.text = string.Empty;
					break;
				case AldaRix.GameEngine.Logic.SceneStates.Remain:
					this.m_LblState.text = Localization.Get("STR_LIKAISHIJIAN284");
					break;
				case AldaRix.GameEngine.Logic.SceneStates.None:
					break;
				default:
					this.m_LblState.text = string.Empty;
					break;
				}
			}
		}

		/// <summary>
		/// Both ticks are truncated from double to long before they are compared.
		/// </summary>
		public void RefreshFuBenMapBeginInfo(int roleID, int fuBenID, double startTicks, double endTicks, int killedNormalNum, int totalNormalNum, int killedBossNum, int totalBossNum, int nStroyCopyMapInfo = 0)
		{
			this.CurrFubenId = fuBenID;
			this.StartTicks = (long)startTicks;
			this.EndTicks = (long)endTicks;
			// Example: a 30-minute limit gives limitSecs = 1800, so in the else branch EndTicks =
			// StartTicks + 1,800,000 ms.
			long limitSecs = AldaRix.GameEngine.Logic.Global.GetCurrentFuBenMapLimitTimeMinutes() * 60;
			// When the server's end is not before its start, the copy counts as finished. The
			// state becomes Clear and a fresh 60,000 ms window starts at that end time. For
			// example, start 5000 and end 9000 become start 9000 and end 69000.
			if (this.EndTicks >= this.StartTicks)
			{
				this.SceneState = AldaRix.GameEngine.Logic.SceneStates.Clear;
				this.StartTicks = this.EndTicks;
				this.EndTicks = this.StartTicks + 60000L;
			}
			else
			{
				this.EndTicks = this.StartTicks + limitSecs * 1000L;
			}
		}

		protected override void OnUILoadFinish(bool bSuccess)
		{
			// Subscribes once the layout has loaded; Close removes the handler again.
			AldaRix.UIEngine.SelroRel.onNewSatge += new AldaRix.UIEngine.SelroRel.OnNewStage(this.Handler_NewStage);
		}

		/// <summary>
		/// Called once a second by TickTic.
		/// </summary>
		private void TickProc()
		{
			long correctLocalTime = AldaRix.GameEngine.Logic.Global.GetCorrectLocalTime();
			if (correctLocalTime < this.EndTicks)
			{
				long leftSecs = (this.EndTicks - correctLocalTime) / 1000L;
				string leftTimeText;
				// Under an hour the display uses minutes:seconds, so 125 s shows as 02:05. From an
				// hour up it uses the three-part format.
				if (leftSecs < 3600L)
				{
					leftTimeText = UIHelper.FormatSecsMS(leftSecs, "00:00");
				}
				else
				{
					leftTimeText = UIHelper.FormatSecs2(leftSecs, "01:00:00");
				}
				// Below 60 seconds left, the red colour prefix is used; otherwise the normal one.
				this.FubenEndTime = ((leftSecs < 60L) ? UIConst.NewUI_Str_Red : UIConst.NewUI_Str_C) + leftTimeText + "[-]";
			}
			else if (this.EndTicks > this.StartTicks)
			{
				this.FubenEndTime = UIConst.NewUI_Str_Red + "00:00[-]";
				this.OnTimeOut(0);
			}
		}

		/// <summary>
		/// The argument is ignored. It runs the same leave script as the leave button, then closes
		/// this window.
		/// </summary>
		public void OnTimeOut(int i = 0)
		{
			AldaRix.GameEngine.Network.GameInstance.Game.SpriteRunNPCScript(1000000, 10);
			this.Close();
		}

		/// <summary>
		/// Used as the settlement popup's button callback. It closes that popup if it is open, then
		/// leaves the copy through OnTimeOut. The index is ignored.
		/// </summary>
		public void ClickJieSuanClose(int index = -1)
		{
			CopyJieSuanUILogic copyJieSuanUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
			if (copyJieSuanUILogic.isOpen())
			{
				copyJieSuanUILogic.Close();
			}
			this.OnTimeOut(0);
		}

		/// <summary>
		/// Runs only when the role is on a map other than 0. It copies Type1 to Type3 from the
		/// first config entry whose FuBenID equals the map code. If no entry matches, the labels
		/// keep their text, but the stars are still resized to 0.8 of their pixel-perfect size.
		/// </summary>
		public void InitCopyTarget()
		{
			if (AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode != 0)
			{
				foreach (System.Collections.Generic.KeyValuePair<int, FubenMubiaoVO> current in ConfigVO<FubenMubiaoVO>.Instance.GetData())
				{
					if (current.Value.FuBenID == AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode)
					{
						this.SceneInfos[0].text = current.Value.Type1;
						this.SceneInfos[1].text = current.Value.Type2;
						this.SceneInfos[2].text = current.Value.Type3;
						break;
					}
				}
				this.m_Star[0].MakePixelPerfect();
				this.m_Star[0].transform.localScale = Vector3.one * 0.8f;
				this.m_Star[1].MakePixelPerfect();
				this.m_Star[1].transform.localScale = Vector3.one * 0.8f;
				this.m_Star[2].MakePixelPerfect();
				this.m_Star[2].transform.localScale = Vector3.one * 0.8f;
			}
		}

		/// <summary>
		/// Expects nState to hold at least three entries, one per target. A state of 1 gives that
		/// target the xingxing_01 sprite and one label colour; any other value gives xingxing_03
		/// and the other colour.
		/// </summary>
		public void SetCopyTargetState(Server.Data.FuBenTargetData data, int index = 0)
		{
			if (data == null)
			{
				return;
			}
			// While in Clear, updates passed with the default index 0 are ignored, so the stars
			// shown at clear time stay as they are.
			if (this.SceneState == AldaRix.GameEngine.Logic.SceneStates.Clear && index == 0)
			{
				return;
			}
			if (data.nState[0] == 1)
			{
				this.m_Star[0].spriteName = "xingxing_01";
				this.SceneInfos[0].color = TMUITool.HexToColorEx(2218797u);
			}
			else
			{
				this.m_Star[0].spriteName = "xingxing_03";
				this.SceneInfos[0].color = TMUITool.HexToColorEx(16773588u);
			}
			if (data.nState[1] == 1)
			{
				this.m_Star[1].spriteName = "xingxing_01";
				this.SceneInfos[1].color = TMUITool.HexToColorEx(2218797u);
			}
			else
			{
				this.m_Star[1].spriteName = "xingxing_03";
				this.SceneInfos[1].color = TMUITool.HexToColorEx(16773588u);
			}
			if (data.nState[2] == 1)
			{
				this.m_Star[2].spriteName = "xingxing_01";
				this.SceneInfos[2].color = TMUITool.HexToColorEx(2218797u);
			}
			else
			{
				this.m_Star[2].spriteName = "xingxing_03";
				this.SceneInfos[2].color = TMUITool.HexToColorEx(16773588u);
			}
		}

		/// <summary>
		/// The no-target hint is hidden even when the data is null. The settlement popup is only
		/// shown for non-null data.
		/// </summary>
		public void ShowPickUpPanel(Server.Data.FuBenTongGuanData fuBenTongGuanData)
		{
			SystemHelpPart.GGetInstance().ShowHintNoTarget(false);
			if (fuBenTongGuanData != null)
			{
				this.ShowCopyJieSuan(fuBenTongGuanData);
			}
		}

		public override void Update(float deltaTime)
		{
		}

		/// <summary>
		/// The popup is opened first and then looked up. It is filled only if it actually opened.
		/// IsWin is always set to true here.
		/// </summary>
		private void ShowCopyJieSuan(Server.Data.FuBenTongGuanData fuBenTongGuanData)
		{
			if (fuBenTongGuanData != null)
			{
				TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, true, false, true, true, null);
				CopyJieSuanUILogic copyJieSuanUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
				if (copyJieSuanUILogic.isOpen())
				{
					JieSuanData jieSuanData = new JieSuanData();
					jieSuanData.IsWin = true;
					jieSuanData.CopyId = fuBenTongGuanData.FuBenID;
					jieSuanData.JinBiRewardNum = fuBenTongGuanData.AwardJinBi;
					jieSuanData.JingYanRewardNum = fuBenTongGuanData.AwardExp;
					jieSuanData.ZhanGongRewardNum = fuBenTongGuanData.AwardZhanGong;
					AldaRix.GameEngine.Network.DataStatistics.g_GetExp = jieSuanData.JingYanRewardNum;
					AldaRix.GameEngine.Network.DataStatistics.g_GetMoney = jieSuanData.JinBiRewardNum;
					// g_GetMoney2 accumulates gold across settlements; the other statistics are
					// overwritten with this copy's values.
					AldaRix.GameEngine.Network.DataStatistics.g_GetMoney2 += jieSuanData.JinBiRewardNum;
					AldaRix.GameEngine.Network.DataStatistics.g_GetZhanGong = jieSuanData.ZhanGongRewardNum;
					jieSuanData.PingXing = fuBenTongGuanData.nState.ToArray();
					jieSuanData.CenterBtnName = Localization.Get("STR_LIKAI86");
					jieSuanData.OneBtnCallBack = new JieSuanCallBack(this.ClickJieSuanClose);
					copyJieSuanUILogic.ShowJieSuanPanelType8(jieSuanData);
				}
			}
		}

		public void RefreshFuBenMapMonsterNum(int ShengYuMonsterNum, int CopyId, int BoShu, int MonsterId)
		{
		}

		/// <summary>
		/// Index out of range is ignored. With no data the label shows info as is.
		/// </summary>
		public void SetSceneTaskInfos(int index, string info, params object[] datas)
		{
			if (index < 0 || index >= this.SceneInfos.Length)
			{
				return;
			}
			if (datas.Length == 0)
			{
				this.SceneInfos[index].text = info;
			}
			else if (datas.Length == 1)
			{
				// Left-anchored labels put the value after the text, and a negative int shows as
				// "-". Other pivots put the value before the text.
				if (this.SceneInfos[index].pivot == UIWidget.Pivot.Left || this.SceneInfos[index].pivot == UIWidget.Pivot.TopLeft)
				{
					if (datas[0] is int && (int)datas[0] < 0)
					{
						this.SceneInfos[index].text = string.Format("{0}{1}", info, "-");
					}
					else
					{
						this.SceneInfos[index].text = string.Format("{0}{1}", info, datas[0]);
					}
				}
				else
				{
					this.SceneInfos[index].text = string.Format("{1}{0}", info, datas[0]);
				}
			}
			else if (datas.Length == 2)
			{
				// Two values: datas[0] must be a boxed int, or the unboxing cast throws. On map
				// type 18 a value of -1 writes the refresh-end text into the next label instead.
				// Otherwise the label gets, for example, "Kill 3/10" from info "Kill ", 3 and 10.
				SettingMapVO data = ConfigVO<SettingMapVO>.Instance.GetData(AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode);
				int mapType = data.MapType;
				if ((int)datas[0] == -1 && mapType == 18)
				{
					if (this.SceneInfos.Length > index + 1)
					{
						this.SceneInfos[index + 1].text = Localization.Get("STR_REFRESHEND");
					}
				}
				else
				{
					this.SceneInfos[index].text = string.Format("{0}{1}/{2}", info, datas[0], datas[1]);
				}
			}
			else
			{
				this.SceneInfos[index].text = info;
				object[] dataArray = datas;
				for (int i = 0; i < dataArray.Length; i++)
				{
					object dataItem = dataArray[i];
					info = info + " " + dataItem;
				}
			}
		}

		/// <summary>
		/// Reads a comma-separated attribute, so "3,5" becomes [3, 5]. A missing or empty value
		/// gives an empty array. A non-numeric part such as the empty one in "3,,5" makes int.Parse
		/// throw.
		/// </summary>
		public int[] GetMonsterInitPiont(XmlNodeData xElement, string attributeName)
		{
			string str = xElement.GetStr(attributeName);
			int[] result;
			if (string.IsNullOrEmpty(str))
			{
				result = new int[0];
			}
			else
			{
				string[] parts = str.Split(new char[]
				{
					','
				});
				result = new int[parts.Length];
				for (int i = 0; i < parts.Length; i++)
				{
					result[i] = int.Parse(parts[i]);
				}
			}
			return result;
		}

		/// <summary>
		/// Does nothing while auto-fighting. Otherwise it path-finds and attacks toward the first
		/// cached entry that still has monsters left and a target point other than (-1, -1). An
		/// entry is skipped only when both coordinates are -1, and the search stops after the first
		/// move.
		/// </summary>
		public void OnClickTxt(GameObject obj)
		{
			if (AldaRix.GameEngine.Logic.Global.IsAutoFighting())
			{
				return;
			}
			if (this.CacheDatas.Count > 0)
			{
				foreach (object current in this.CacheDatas.Values)
				{
					FuBenCacheData fuBenCacheData = (FuBenCacheData)current;
					if (fuBenCacheData.CurrLeftNum > 0)
					{
						if (fuBenCacheData.TargetPoint.X != -1 || fuBenCacheData.TargetPoint.Y != -1)
						{
							AldaRix.GameEngine.Logic.Global.Data.GameScene.AutoFindRoad(AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode, fuBenCacheData.TargetPoint, 0, AldaRix.GameEngine.Logic.ExtActionTypes.EXTACTION_ATTACKENEMY, -1, true);
							break;
						}
					}
				}
			}
		}
	}
}
