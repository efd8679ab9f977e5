/*
 * Runs the revive window shown after the player's character dies. Static entry points (ShowRelife,
 * ShowJingJiChangRelife, RefreshRelife, CloseRelife) find the one window instance through
 * GameUIFrameLogic and pass it the death data through LoadStaticInfo. LoadStaticInfo fills a
 * RelifeData record. RefreshStaticUI and RefreshUI then lay out the body by scene class and death
 * type, and start a one-second DispatcherTimer that counts TimeCount down and calls
 * RelifeOnOriginalPoint at zero. curState (Normal, Normal1, ShengYuan, FuHuo) decides which
 * buttons, labels and timers are live; a second timer runs the ShengYuan countdown, and server
 * replies registered in RegisterSocketEvent move the window between states. Closing is refused
 * while a sub window opened from one of the four upgrade buttons is up, and Reset drops the data
 * and both timers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Server.Data;
using Server.Tools;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.Drawing;
using AldaRix.UIEngine;
/// <summary>
/// Takes from SelroRel the prefab loading, child lookup (GetTMButton, GetLabel, GetGameObject),
/// aTmUIPanel and isOpen members used throughout; the static helpers always reach the instance by
/// the E_UIWindows_Relife type.
/// </summary>
public class RelifeLogic : SelroRel
{
	/// <summary>
	/// 注册网络通信处理函数: the answers to asking the guild for help (result) and cancelling it, and a
	/// helper's name reach the window while it is open.
	/// </summary>
	protected override void RegisterSocketEvent()
	{
		// The base registration runs first so the parent's own observers stay in place alongside
		// these three.
		base.RegisterSocketEvent();
		// fields[0] is parsed to an int: 1 lets the ShengYuan broadcast go out, -1 hides the
		// button and shows a hint, and any other value does nothing.
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GUILD_HELP_SHENGYUAN, e => OnClickShenYuanBack(Global.SafeConvertToInt32(e.fields[0])));
		// The payload is ignored; CancelShengYuanBack broadcasts the cancel and returns the window
		// to Normal1.
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GUILD_HELP_CANCEL, e => CancelShengYuanBack());
		// fields[0] is the helper's role name, which is shown in the FuHuo state.
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GUILD_HELP, e => HandShengYuanSuccessBack(e.fields[0]));
	}

	/// <summary>
	/// Per-death values for one opening of the window. LoadStaticInfo creates or reuses it and
	/// Reset sets it to null, so timer ticks and handlers that read it expect the window to be
	/// loaded.
	/// </summary>
	public class RelifeData
	{
		/// <summary>
		/// Seconds left on the main countdown. RelifePartTimer_Tick lowers it by one per tick and
		/// clamps it at zero; LoadStaticInfo turns a 0 into 1.
		/// </summary>
		public int TimeCount = 0;
		/// <summary>
		/// Death type. 0, 1 and 5 show the main and wait bodies; 3, 6 and 10 change the countdown
		/// text, and 6 also hides the ShengYuan area.
		/// </summary>
		public int nType = 0;
		// 攻击者名字
		public string attackName = null;
		// 开始tick
		public long StartTicks = 0;
		// VIP复活已经次数
		public int UseVipReLifeNum = 0;
		// 总的VIP复活次数
		public int VIPReLifeNum = 0;
		// 总的复活物品的数量
		public int goodsNum = 0;
		//总的复活钻石数量
		public int zhuanShiNum = 0;
		// 获得的生元次数
		public int shengYuanNum = 0;
		//谁帮我们复活
		public string helpname = null;
		//生元结束倒计时
		public int shengYuanTime = 0;
		//最后一次的倒计时时间
		public int lastDaoJiShi = 0;
		// 当前时间  记着当时死亡时间 活动死亡使用
		public long curTime = 0;
		//复活次数
		public int fuHuoNum = 0;
	}

	/// <summary>
	/// Child object names in the loaded prefab; GetComponent passes each one to the matching
	/// lookup.
	/// </summary>
	private const string HuiChenFuhuo = "HuiChenFuhuo";
	private const string YuanDiFuhuo = "YuanDiFuhuo";

	private const string nameLab = "nameLab";
	private const string huichenLab = "huichenLab";
	private const string yuandiLab = "yuandiLab";
	/// <summary>
	/// Countdown number label. It is public so ShowJingJiChangRelife can hide it on the instance it
	/// finds.
	/// </summary>
	public UILabel m_autoExit;
	private const string autoExit = "autoExit";
	private const string VipSprite = "VipSprite";
	private const string GoldSprite = "GoldSprite";

	private const string MainBody = "MainBody";

	private const string FuHuo3 = "FuHuo3";
	private const string YuanDi3 = "YuanDi3";
	private const string YuanDiFuhuo3 = "YuanDiFuhuo3";
	private const string GoldSprite3 = "GoldSprite3";
	private const string autoExitLabel = "autoExitLabel";

	private const string QiangHuaBtn = "QiangHuaBtn";
	private const string ChiBangBtn = "ChiBangBtn";
	private const string BaoShiBtn = "BaoShiBtn";
	private const string PetLevelBtn = "PetLevelBtn";

	/// <summary>
	/// The four upgrade shortcut buttons in the fixed order QiangHua, PetLevel, ChiBang, BaoShi;
	/// RefreshBtns pairs each index with its own visibility check.
	/// </summary>
	public TMButton[] btns = new TMButton[4];
	/// <summary>
	/// Slot positions for the shortcut buttons. Visible buttons take slots in order, so a hidden
	/// button leaves no gap.
	/// </summary>
	Vector3[] vecs = new Vector3[4];

	private const string ShengYuanParent = "ShengYuanParent";
	private const string ShengYuanBtn = "ShengYuanBtn";
	private const string ShenYuanDownLab = "ShenYuanDownLab";
	private const string CancelShengYuanBtn = "CancelShengYuanBtn";
	private const string FuHuoBtn = "FuHuoBtn";
	private const string FuQiShengYuanBtn = "FuQiShengYuanBtn";

	/// <summary>
	/// Effect object names; PlayAnim switches these six objects to match the countdown phase.
	/// </summary>
	private const string SiWangRed_effect = "SiWangRed_effect";
	private const string SiWangDaoJiShiRed_effect = "SiWangDaoJiShiRed_effect";
	private const string SiWangDaoJiShiGreenHuanRed_effect = "SiWangDaoJiShiGreenHuanRed_effect";
	private const string SiWangDaoJiShiGreen_effect = "SiWangDaoJiShiGreen_effect";
	private const string SiWangDaoJiShiRedHuanGreen_effect = "SiWangDaoJiShiRedHuanGreen_effect";
	private const string SiWangGreen_effect = "SiWangGreen_effect";

	private const string WaitBody = "WaitBody";

	private const string Labels = "Labels";

	/// <summary>
	/// Length in seconds of the TickProc lockout before both revive buttons are enabled again.
	/// </summary>
	private const int TimeSec = 15;

	/// <summary>
	/// Set to false while an upgrade sub window covers this one, so Close returns without closing.
	/// OnSubUIClose, CloseRelife and LoadStaticInfo set it back to true.
	/// </summary>
	public bool isAllowClose = true;

	GameObject m_Labels;
	GameObject m_WaitBody;
	GameObject m_SiWangGreen_effect;
	GameObject m_SiWangDaoJiShiRedHuanGreen_effect;
	GameObject m_SiWangDaoJiShiGreen_effect;
	GameObject m_SiWangDaoJiShiGreenHuanRed_effect;
	GameObject m_SiWangRed_effect;
	GameObject m_SiWangDaoJiShiRed_effect;
	// 生元
	GameObject m_ShengYuanParent;
	TMButton m_ShengYuanBtn;
	// 取消生元
	TMButton m_CancelShengYuanBtn;
	// 复活按钮
	TMButton m_FuHuoBtn;
	GameObject m_ShenYuanDownLab;
	TMButton m_FuQiShengYuanBtn;
	/// <summary>
	/// Button positions saved by ShowFourBtn. Vector3.zero means nothing was saved, and ResetPosBtn
	/// then leaves that button where it is.
	/// </summary>
	Vector3 m_HuiChenFuhuoPos = Vector3.zero;
	Vector3 m_YuanDiFuhuoPos = Vector3.zero;
	Vector3 m_FuQiShengYuanBtnPos = Vector3.zero;
	TMButton m_QiangHuaBtn;
	TMButton m_ChiBangBtn;
	TMButton m_BaoShiBtn;
	TMButton m_PetLevelBtn;

	TMButton m_HuiChenFuhuo;
	TMButton m_YuanDiFuhuo;
	TMButton m_YuanDiFuhuo3;
	UILabel m_nameLab;
	UILabel m_huichenLab;
	UILabel m_yuandiLab;
	UISprite m_vipSprite;
	UISprite m_GoldSprite;


	// 修改后的 主界面
	public GameObject m_MainBody;

	GameObject m_FuHuo3;
	UILabel m_YuanDi3;
	GameObject m_GoldSprite3;
	UILabel m_autoExitLabel;

	// 界面使用的数据
	private RelifeData data;

	// 进入玩家主界面的计时器
	DispatcherTimer _Timer = null;

	//复活状态
	public enum RelifeState
	{
		/// <summary>
		/// Normal is set by every LoadStaticInfo, Normal1 follows a ShengYuan cancel, ShengYuan
		/// waits for guild helpers, and FuHuo follows a successful help.
		/// </summary>
		Normal = 0,
		Normal1,
		ShengYuan,
		FuHuo,
	}
	RelifeState curState = RelifeState.Normal;

	//生元计时器
	DispatcherTimer shenYuanTimer = null;

	//生元个数
	int maxShengYuanNum = 0;
	//生元倒计时时间
	int shengYuanTime = 0;
	/// <summary>
	/// The key the UI frame uses to find and open this window.
	/// </summary>
	public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
	{
		return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Relife;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		AldaRix.GameFramework.Logic.SceneUIClasses sceneUIClass = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass();
		// Arena and challenge scenes, plus YongZheShiLian, open the window at parent level; every
		// other scene opens it at message-box level.
		if (sceneUIClass == AldaRix.GameFramework.Logic.SceneUIClasses.JingJiChang || sceneUIClass == AldaRix.GameFramework.Logic.SceneUIClasses.KuaFuJingJiChang || sceneUIClass == AldaRix.GameFramework.Logic.SceneUIClasses.Challenge || sceneUIClass == AldaRix.GameFramework.Logic.SceneUIClasses.Challenge_KF || sceneUIClass == AldaRix.GameFramework.Logic.SceneUIClasses.YongZheShiLian)
		{
		{
			return E_UIWindow_Level.E_UIWindow_Level_Parent;
		}
		}
		return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
	}

	public override void Open()
	{
		// An instance that is already open is closed first, which runs Reset, so the reload below
		// starts without old data or running timers.
		if (isOpen())
		{
			Close();
		}
		base.Open();
		// The prefab load leads to InitializeComponent and then OnUILoadFinish, which bind the
		// children and place the upgrade buttons.
		LoadUIByPath(UIConst.UI_ACTIVITY_RELIFE_PATH);
		OpenForm();
		RalroTia.RalroTiaManager.Instance.PlaySound("MOTION_Game_Playerdeath", 1f, 0f, false);
	}

	protected override void InitializeComponent(bool bSuccess)
	{
		base.InitializeComponent(bSuccess);
		QieCuoLogic qieCuoLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_QieCuoUI) as QieCuoLogic;
		if (qieCuoLogic != null && qieCuoLogic.isOpen())
		{
			qieCuoLogic.Close();
		}
		MsgBoxUILogic jiaoyiMsg = PlayZone.GetInstance().jiaoyiMsg;
		if (jiaoyiMsg != null && jiaoyiMsg.isOpen())
		{
			jiaoyiMsg.OnButtonClose();
		}
		GetComponent();
		RequesRelifeInfo();
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{
		// Button visibility and slots are worked out once, after the prefab has finished loading.
		RefreshBtns();
	}

	public override void Close()
	{
		if (!isAllowClose)
		{
			return;
		}
		// Reset runs before the base close so both DispatcherTimers stop and cannot tick against a
		// closed window.
		Reset();
		base.Close();
	}

	// 修改后的 玩家主界面
	public static void ShowJingJiChangRelife()
	{
		// Opens the window; the data is loaded only if the instance then reports itself open.
		TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Relife, true, true, true);
		RelifeLogic relifeLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Relife) as RelifeLogic;
		if (relifeLogic != null && relifeLogic.isOpen())
		{
			// A 100000000-second countdown, about three years at one tick per second, keeps the
			// auto-revive from firing in practice. It is passed with 100 VIP revives.
			relifeLogic.LoadStaticInfo(0, 100000000, 100); ;
			// Only the effects and the attacker name stay in view: the main body and both
			// auto-exit labels are hidden.
			relifeLogic.m_MainBody.SetActive(false);
			relifeLogic.m_autoExit.gameObject.SetActive(false);
			relifeLogic.m_autoExitLabel.gameObject.SetActive(false);
		}
	}

	// 修改后的 玩家主界面
	public static void RefreshRelife()
	{
		RelifeLogic relifeLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Relife) as RelifeLogic;
		if (relifeLogic != null && relifeLogic.isOpen())
		{
			// Only the attacker name is refreshed. Nothing happens when the window is not open.
			relifeLogic.RefreshAttackerName();
		}
	}




	// 切换后的玩家主界面
	public static void ShowRelife(int nType = 0, int nSec = 0, int nVipReLifeNum = 0, int goodsNum = -1, int zhuanshiNum = -1, int usenum = -1, long curTime = -1L, int FuHuoNum = -1)
	{
		// 防止钻石不足tips无法弹出
		CopyJieSuanUILogic mCopyJieSuanUiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
		// Returns before opening anything while the settlement window is up.
		if (mCopyJieSuanUiLogic != null && mCopyJieSuanUiLogic.isOpen())
			return;

		if (AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass() == SceneUIClasses.YongZheShiLian)
		{   
			// 特殊处理 终极勇者演示 立刻关闭
			ResultUILogic resultUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Result) as ResultUILogic;
			if(resultUI != null && resultUI.isOpen())
            {
				// In YongZheShiLian no revive window opens. If the result window is showing, it is
				// hidden with a callback that revives at the original point and then closes it.
				resultUI.ShowUI(false, (p1) => {
					Global.Data.GameScene.RelifeOnOriginalPoint();
					resultUI.Close();
				});
            }
		}
		else
        {
			// Full-screen and top windows and the chat window are closed so the revive window is
			// not covered.
			GameUIFrameLogic.GetInstance().CloseNormalFullScreenUI();
			GameUIFrameLogic.GetInstance().CloseNormalTop();
			ChatUILogic chatUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ChatUI) as ChatUILogic;
			if (chatUI != null && chatUI.isOpen())
			{
				chatUI.Close();
			}
			SceneUIClasses sceneUIClass = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass();
			// These arena and challenge scene classes open nothing here.
			if (sceneUIClass == SceneUIClasses.JingJiChang || sceneUIClass == SceneUIClasses.KuaFuJingJiChang || sceneUIClass == SceneUIClasses.Challenge || sceneUIClass == SceneUIClasses.Challenge_KF)
			{
			}
            else
            {
                if (MingXiangAwardBarUILogic.Instance != null)//关闭扭蛋动画
                {
                    TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MingXiangAwardBar, false, false, true);
                }

                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Relife, true, true, true);
                RelifeLogic relifeLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Relife) as RelifeLogic;
                // The dead flag is set even when the window instance cannot be found or did not
                // open.
                Super.GData.isShowDead = true;
                if (relifeLogic != null && relifeLogic.isOpen())
                {
                    //修改PKKING 的时间5 秒
                    if (AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass() == SceneUIClasses.PKKing)
                        nSec = 5;
                    relifeLogic.LoadStaticInfo(nType, nSec, nVipReLifeNum, goodsNum, zhuanshiNum, usenum, curTime, FuHuoNum);
                }
            }
        }
		
	}

	public static void CloseRelife()
	{
		RelifeLogic relifeLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Relife) as RelifeLogic;
		if (relifeLogic != null && relifeLogic.isOpen())
		{
			// The close lock is lifted first so this call closes the window even while an upgrade
			// sub window is open.
			relifeLogic.isAllowClose = true;
			relifeLogic.Close();
		}
	}
	/// <summary>
	/// Sets button, label, body and timer visibility for curState. Each state switches off the
	/// controls that belong to the others.
	/// </summary>
	private void RefreshRelifeUI()
	{
		switch (curState)
		{
			case RelifeState.Normal:
				{
					//生元复活
					m_ShenYuanDownLab.SetActive(false);
					m_CancelShengYuanBtn.gameObject.SetActive(false);
					if (Global.Data.roleData.Faction > 0)
					{
						// The button shows only in Normal scenes with uses left. For example, with
						// maxShengYuanNum 3 and shengYuanNum 1 the label reads 2.
						m_ShengYuanBtn.gameObject.SetActive(maxShengYuanNum > data.shengYuanNum && AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass() == SceneUIClasses.Normal);
						m_ShengYuanBtn.Label.text = string.Format(Localization.Get("STR_FUHUOSHENGYUANCI5159"), (maxShengYuanNum - data.shengYuanNum));
					}
					else
					{
						m_ShengYuanBtn.gameObject.SetActive(false);
					}
					m_CancelShengYuanBtn.gameObject.SetActive(false);
					m_FuHuoBtn.gameObject.SetActive(false);
					//配偶复活
					bool ret = false;
					// The spouse revive button needs a marriage (byMarrytype above 0 or nRingID 0
					// or higher), the type-3 couple skill learned, and its level-1 SkillNum above
					// fuHuoNum. When these do not hold, the button keeps its earlier state.
					if (MarrySystemUIManager.mMarriageData != null)
					{
						if (MarrySystemUIManager.mMarriageData.byMarrytype > 0 || MarrySystemUIManager.mMarriageData.nRingID >= 0)
						{
							CoupleSkillVO cs = CoupleSkillVO.GetDataByType(3);
							if (cs != null)
							{
								ret = YuanFenSkillData.IsExsitSkill(cs.SkillID);
								CoupleSkillUpVO up = CoupleSkillUpVO.GetSkillData(cs.SkillID, 1);
								if (up != null)
								{
									if (ret == true)
									{
										m_FuQiShengYuanBtn.gameObject.SetActive(up.SkillNum > data.fuHuoNum && AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass() == SceneUIClasses.Normal);
										// For example, SkillNum 2 and fuHuoNum 1 leave one use to
										// show.
										m_FuQiShengYuanBtn.Label.text = string.Format(Localization.Get("STR_FUQIFUHUOCI304"), (up.SkillNum - data.fuHuoNum));
									}
								}
							}
						}
					}

					// The four-button layout is used only when the guild button and the spouse
					// button can both apply.
					if (Global.Data.roleData.Faction > 0 && MarrySystemUIManager.mMarriageData != null)
					{
						if (ret == true)
						{
							if (MarrySystemUIManager.mMarriageData.byMarrytype > 0 || MarrySystemUIManager.mMarriageData.nRingID >= 0)
							{
								ShowFourBtn();
							}
						}
					}

				}
				break;
			// After a cancel, the ShengYuan controls are hidden. The spouse button comes back only
			// if ShowFourBtn saved its position before, and the buttons move back to their saved
			// places.
			case RelifeState.Normal1:
				{
					m_CancelShengYuanBtn.gameObject.SetActive(false);
					m_FuHuoBtn.gameObject.SetActive(false);
					m_ShenYuanDownLab.SetActive(false);
					m_ShengYuanBtn.gameObject.SetActive(false);
					m_ShengYuanParent.SetActive(false);
					CoupleSkillVO cs = CoupleSkillVO.GetDataByType(3);
					bool ret = false;
					if (cs != null)
					{
						ret = YuanFenSkillData.IsExsitSkill(cs.SkillID);
					}
					if (Global.Data.roleData.Faction > 0 && MarrySystemUIManager.mMarriageData != null)
					{
						if (ret == true)
						{
							if (MarrySystemUIManager.mMarriageData.byMarrytype > 0 || MarrySystemUIManager.mMarriageData.nRingID >= 0)
							{
								if (m_FuQiShengYuanBtnPos != Vector3.zero)
								{
									m_ShengYuanParent.SetActive(true);
									m_FuQiShengYuanBtn.gameObject.SetActive(true);
								}
								ResetPosBtn();
							}
						}
					}
					// Main and wait bodies follow nType the same way RefreshUI sets them.
					m_MainBody.SetActive(data.nType == 0 || data.nType == 1 || data.nType == 5);
					m_FuHuo3.SetActive(false);
					m_WaitBody.SetActive(data.nType == 0 || data.nType == 1 || data.nType == 5);
					// The ShengYuan timer stops before the main countdown resumes. StartHeart does
					// nothing if the main timer still exists.
					StopShengYuanHeart();
					StartHeart();
				}
				break;
			case RelifeState.ShengYuan:
				{
					m_ShenYuanDownLab.SetActive(true);
					m_ShengYuanBtn.gameObject.SetActive(false);
					m_CancelShengYuanBtn.gameObject.SetActive(true);
					m_MainBody.SetActive(false);
					m_WaitBody.SetActive(false);
					m_FuHuo3.SetActive(false);
					m_FuQiShengYuanBtn.gameObject.SetActive(false);
					m_FuHuoBtn.gameObject.SetActive(false);

					// Shows the full ShengYuan time before the first tick arrives.
					m_autoExit.text = shengYuanTime.ToString();
					StartShengYuanHeart();
				}
				break;
			case RelifeState.FuHuo:
				{
					m_ShengYuanBtn.gameObject.SetActive(false);
					m_ShenYuanDownLab.SetActive(false);
					m_FuHuoBtn.gameObject.SetActive(true);
					m_CancelShengYuanBtn.gameObject.SetActive(false);
					// The helper's name comes from the CMD_SPR_GUILD_HELP reply.
					m_autoExitLabel.text = string.Format(Localization.Get("STR_FUHUOCHENGGONGBANGZHU5160"), data.helpname);
					m_MainBody.SetActive(false);
					m_WaitBody.SetActive(false);
					m_FuHuo3.SetActive(false);

					// Only the ShengYuan timer stops. The main timer may still run, but its tick
					// acts only in Normal and Normal1.
					StopShengYuanHeart();
				}
				break;
		}
	}

	/// <summary>
	/// Saves each button's local position, then moves it to x -360, -110, 140 or 390 so four
	/// buttons fit in one row; y and z are kept.
	/// </summary>
	private void ShowFourBtn()
	{
		if (m_HuiChenFuhuo != null)
		{
			m_HuiChenFuhuoPos = m_HuiChenFuhuo.transform.localPosition;
			m_HuiChenFuhuo.transform.localPosition = new Vector3(-360f, m_HuiChenFuhuo.transform.localPosition.y, m_HuiChenFuhuo.transform.localPosition.z);
		}

		if (m_YuanDiFuhuo != null)
		{
			m_YuanDiFuhuoPos = m_YuanDiFuhuo.transform.localPosition;
			m_YuanDiFuhuo.transform.localPosition = new Vector3(390f, m_YuanDiFuhuo.transform.localPosition.y, m_YuanDiFuhuo.transform.localPosition.z);
		}

		if (m_ShengYuanBtn != null)
		{
			m_ShengYuanBtn.transform.localPosition = new Vector3(-110f, m_ShengYuanBtn.transform.localPosition.y, m_ShengYuanBtn.transform.localPosition.z);
		}
		if (m_FuQiShengYuanBtn != null)
		{
			m_FuQiShengYuanBtnPos = m_FuQiShengYuanBtn.transform.localPosition;
			m_FuQiShengYuanBtn.transform.localPosition = new Vector3(140f, m_FuQiShengYuanBtn.transform.localPosition.y, m_FuQiShengYuanBtn.transform.localPosition.z);
		}
	}

	/// <summary>
	/// Puts back positions saved by ShowFourBtn. The ShengYuan button has no saved position and is
	/// not moved.
	/// </summary>
	private void ResetPosBtn()
	{
		if (m_HuiChenFuhuoPos != Vector3.zero)
		{
			m_HuiChenFuhuo.transform.localPosition = m_HuiChenFuhuoPos;
		}
		if (m_YuanDiFuhuoPos != Vector3.zero)
		{
			m_YuanDiFuhuo.transform.localPosition = m_YuanDiFuhuoPos;
		}
		if (m_FuQiShengYuanBtnPos != Vector3.zero)
		{
			m_FuQiShengYuanBtn.transform.localPosition = m_FuQiShengYuanBtnPos;
		}
	}

	/// <summary>
	/// Sets every TMUIRendererWidget under the object to InFrontOfWidget, so the effect draws in
	/// front of the window's widgets.
	/// </summary>
	private void ChangeRenderQueue(GameObject go)
	{
		if (go != null)
		{
			TMUIRendererWidget[] trs = go.GetComponentsInChildren<TMUIRendererWidget>();
			if (trs != null)
			{
				for (int i = 0; i < trs.Length; i++)
				{
					trs[i].queue = TMUIRendererQueue.InFrontOfWidget;
				}
			}
		}
	}

	/// <summary>
	/// Active records whether the red effect's render queue has been set since it was last turned
	/// off. _Active does the same for the red countdown effect. Together they keep
	/// GetComponentsInChildren from running on every tick.
	/// </summary>
	bool Active = false;
	bool _Active = false;
	/// <summary>
	/// Index 0 is static red, 1 is the red countdown (each main tick), 2 is the red-to-green
	/// change, 3 is static green, 4 is the green countdown (each ShengYuan tick) and 5 is the
	/// green-to-red change.
	/// </summary>
	public void PlayAnim(int index = 0)
	{
		// Returns before GetComponent has bound the effects.
		if (m_SiWangDaoJiShiGreen_effect == null)
		{
			return;
		}
		if (index == 0 && m_SiWangDaoJiShiGreen_effect != null)
		{
			m_SiWangRed_effect.SetActive(true);
			if (Active == false)
			{
				ChangeRenderQueue(m_SiWangRed_effect);
				Active = true;
			}
			_Active = false;
			m_SiWangDaoJiShiRed_effect.SetActive(false);
			m_SiWangDaoJiShiRedHuanGreen_effect.SetActive(false);
			m_SiWangGreen_effect.SetActive(false);
			m_SiWangDaoJiShiGreen_effect.SetActive(false);
			m_SiWangDaoJiShiGreenHuanRed_effect.SetActive(false);
		}
		else if (index == 1)
		{
			// The countdown effect is turned off and on again on every call, which fires its
			// OnEnable again; _Active is cleared so its queue is set again.
			if (m_SiWangDaoJiShiRed_effect.activeSelf)	{
				m_SiWangDaoJiShiRed_effect.SetActive(false);
				_Active = false;
			}

			m_SiWangDaoJiShiRed_effect.SetActive(true);
			if (_Active == false)
			{
				ChangeRenderQueue(m_SiWangDaoJiShiRed_effect);
				_Active = true;
			}
			if (m_SiWangRed_effect.activeSelf == false)
			{
				m_SiWangRed_effect.SetActive(true);
				if (Active == false)
				{
					ChangeRenderQueue(m_SiWangRed_effect);
					Active = true;
				}
			}
			m_SiWangDaoJiShiRedHuanGreen_effect.SetActive(false);
			m_SiWangGreen_effect.SetActive(false);
			m_SiWangDaoJiShiGreen_effect.SetActive(false);
			m_SiWangDaoJiShiGreenHuanRed_effect.SetActive(false);
		}
		else if (index == 2)
		{
			Active = false;
			m_SiWangDaoJiShiRedHuanGreen_effect.SetActive(true);
			m_SiWangRed_effect.SetActive(false);
			_Active = false;
			m_SiWangDaoJiShiRed_effect.SetActive(false);
			m_SiWangGreen_effect.SetActive(false);
			m_SiWangDaoJiShiGreen_effect.SetActive(false);
			m_SiWangDaoJiShiGreenHuanRed_effect.SetActive(false);
		}
		else if (index == 3)
		{
			// The green effects have no render-queue step here.
			m_SiWangGreen_effect.SetActive(true);
			Active = false;
			m_SiWangDaoJiShiRedHuanGreen_effect.SetActive(false);
			m_SiWangRed_effect.SetActive(false);
			_Active = false;
			m_SiWangDaoJiShiRed_effect.SetActive(false);
			m_SiWangDaoJiShiGreen_effect.SetActive(false);
			m_SiWangDaoJiShiGreenHuanRed_effect.SetActive(false);
		}
		else if (index == 4)
		{
			if (m_SiWangDaoJiShiGreen_effect != null)
			{
				m_SiWangDaoJiShiGreen_effect.SetActive(true);
				m_SiWangDaoJiShiGreen_effect.SetActive(false);
			}
			Active = false;
			m_SiWangRed_effect.SetActive(false);
			_Active = false;
			m_SiWangDaoJiShiRed_effect.SetActive(false);
			m_SiWangDaoJiShiRedHuanGreen_effect.SetActive(false);
			if (m_SiWangGreen_effect.activeSelf == false)
			{
				m_SiWangGreen_effect.SetActive(true);
			}
			m_SiWangDaoJiShiGreenHuanRed_effect.SetActive(false);
		}
		else if (index == 5)
		{
			// Red is switched on again and its queue is reset, because the green phases left it
			// off with Active false.
			m_SiWangDaoJiShiGreenHuanRed_effect.SetActive(true);
			Active = false;
			m_SiWangRed_effect.SetActive(true);
			if (Active == false)
			{
				ChangeRenderQueue(m_SiWangRed_effect);
				Active = true;
			}
			_Active = false;
			m_SiWangDaoJiShiRed_effect.SetActive(false);
			m_SiWangDaoJiShiRedHuanGreen_effect.SetActive(false);
			m_SiWangGreen_effect.SetActive(false);
			m_SiWangDaoJiShiGreen_effect.SetActive(false);
		}
		
	}

	// 子界面关闭后恢复复活界面
	private static void OnSubUIClose()
	{
		RelifeLogic relifeLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Relife) as RelifeLogic;
		if (relifeLogic != null && relifeLogic.isOpen())
		{
			relifeLogic.isAllowClose = true;
			if (relifeLogic.aTmUIPanel != null)
			{
				relifeLogic.aTmUIPanel.gameObject.SetActive(true);
			}
		}
	}

	private void GetComponent()
	{
		m_Labels = GetGameObject(Labels);
		m_WaitBody = GetGameObject(WaitBody);

		m_SiWangGreen_effect = GetGameObject(SiWangGreen_effect);
		// Each effect gets a fixed local offset inside the window.
		m_SiWangGreen_effect.transform.localPosition = new Vector3(2f, 19f, 0f);

		m_SiWangDaoJiShiRedHuanGreen_effect = GetGameObject(SiWangDaoJiShiRedHuanGreen_effect);
		m_SiWangDaoJiShiRedHuanGreen_effect.transform.localPosition = new Vector3(0f, 19f, 0);

		m_SiWangDaoJiShiGreen_effect = GetGameObject(SiWangDaoJiShiGreen_effect);
		m_SiWangDaoJiShiGreen_effect.transform.localPosition = new Vector3(0f, 19f, 0);

		m_SiWangDaoJiShiGreenHuanRed_effect = GetGameObject(SiWangDaoJiShiGreenHuanRed_effect);
		m_SiWangDaoJiShiGreenHuanRed_effect.transform.localPosition = new Vector3(0f, 19f, 0);

		m_SiWangRed_effect = GetGameObject(SiWangRed_effect);
		m_SiWangRed_effect.transform.localPosition = new Vector3(2f, 19f, 0);

		m_SiWangDaoJiShiRed_effect = GetGameObject(SiWangDaoJiShiRed_effect);
		m_SiWangDaoJiShiRed_effect.transform.localPosition = new Vector3(0f, 21f, 0);

		m_ShengYuanParent = GetGameObject(ShengYuanParent);
		m_ShenYuanDownLab = GetGameObject(ShenYuanDownLab);
		m_ShengYuanBtn = GetTMButton(ShengYuanBtn);
		m_ShengYuanBtn.MouseLeftButtonUp = (o3) =>
		{
			// Sends the request only. The reply comes back through CMD_SPR_GUILD_HELP_SHENGYUAN to
			// OnClickShenYuanBack.
			GameInstance.Game.RequestShengYuan();
		};

		m_CancelShengYuanBtn = GetTMButton(CancelShengYuanBtn);
		m_FuHuoBtn = GetTMButton(FuHuoBtn);
		m_FuQiShengYuanBtn = GetTMButton(FuQiShengYuanBtn);
		m_FuQiShengYuanBtn.MouseLeftButtonUp = (o1) =>
		{
		   // Sends the current map and the player's map coordinates, or 0,0 when the player sprite
		   // cannot be found.
		   int mapId = Global.Data.roleData.MapCode;
		   GSprite mPlayer = ObjectsManager.FindSprite(Global.Data.roleData.RoleID);
		   int x = 0;
		   int y = 0;
		   if (mPlayer != null)
		   {
			   x = mPlayer.Coordinate.X;
			   y = mPlayer.Coordinate.Y;
		   }
		   YuanFenSkillData.ReqHelpCmd(mapId, x, y);
		};

		m_CancelShengYuanBtn.MouseLeftButtonUp = (p2) =>
		{
			//复活取消动画
			PlayAnim(5);
			// After the 1.2-second green-to-red effect, the main count text is restored, the
			// cancel is sent, and the state falls back to Normal1 in red.
			UIHelper.DelayInvoke(1.2f, (sender, e) =>
			  {
				  m_autoExit.text = data.TimeCount.ToString();
				  GameInstance.Game.CancelGuildHelp();
				  curState = RelifeState.Normal1;
				  RefreshRelifeUI();
				  PlayAnim(0);
			  });
		};
		m_FuHuoBtn.MouseLeftButtonUp = (o2) =>
		{
			// In PKKing this button leaves the map through the ChiSeYaoSai task window; elsewhere
			// it revives at the leader point.
			if (Global.GetMapSceneUIClass() == AldaRix.GameFramework.Logic.SceneUIClasses.PKKing)
			{
				ChiSeYaoSaiTaskUILogic chiSeYaoSaiTaskUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ChiSeYaoSaiRaskUILogic) as ChiSeYaoSaiTaskUILogic;
				chiSeYaoSaiTaskUILogic.JieSuanLeftBtnCallBack((int)ChiSeYaoSaiTaskUILogic.JieSuanLeftBtnCallBackDefind.JieSuanLeft_LeaveMap);
			}
			else
			{
				Global.Data.GameScene.RelifeOnLeaderPoint();
			}
		}; 
		m_QiangHuaBtn = GetTMButton(QiangHuaBtn);
		m_ChiBangBtn = GetTMButton(ChiBangBtn);
		m_BaoShiBtn = GetTMButton(BaoShiBtn);
		m_PetLevelBtn = GetTMButton(PetLevelBtn);

		// The order must match the index checks in RefreshBtns.
		btns[0] = m_QiangHuaBtn;
		btns[1] = m_PetLevelBtn;
		btns[2] = m_ChiBangBtn;
		btns[3] = m_BaoShiBtn;

		// Two slots in an upper row at y 8 and two in a lower row at y -102.
		vecs[0] = new Vector3(-239, 8, 0);
		vecs[1] = new Vector3(239, 8, 0);
		vecs[2] = new Vector3(-170, -102, 0);
		vecs[3] = new Vector3(168, -102, 0);

		m_QiangHuaBtn.MouseLeftButtonUp = (o4) =>
		{
			//关界面退出返回到结算界面
			if (aTmUIPanel != null)
			{
				aTmUIPanel.gameObject.SetActive(false);
			}
			isAllowClose = false;
			TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_LianLuQiangHua, true, false, true, true);
			TMUITool.SetUICloseCallBack(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_LianLuQiangHua, OnSubUIClose);
		};

		m_ChiBangBtn.MouseLeftButtonUp = (p4) =>
		{
			if (aTmUIPanel != null)
			{
				aTmUIPanel.gameObject.SetActive(false);
			}
			isAllowClose = false;
			TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ChiBangUI, true, false, true, true);
			TMUITool.SetUICloseCallBack(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ChiBangUI, OnSubUIClose);
		};

		m_BaoShiBtn.MouseLeftButtonUp = (c2) =>
		{
			if (aTmUIPanel != null)
			{
				aTmUIPanel.gameObject.SetActive(false);
			}
			isAllowClose = false;

			TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_EquipBaoShi, true, false, true, true);
			TMUITool.SetUICloseCallBack(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_EquipBaoShi, OnSubUIClose);
		};

		m_PetLevelBtn.MouseLeftButtonUp = (d4) =>
		{
			if (aTmUIPanel != null)
			{
				aTmUIPanel.gameObject.SetActive(false);
			}
			isAllowClose = false;

			TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_JingLin_Main, true, false, true, true);
			TMUITool.SetUICloseCallBack(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_JingLin_Main, OnSubUIClose);
		};

		m_HuiChenFuhuo = GetTMButton(HuiChenFuhuo);
		m_YuanDiFuhuo = GetTMButton(YuanDiFuhuo);
        m_nameLab = GetLabel(nameLab);
        m_huichenLab = GetLabel(huichenLab);
        m_yuandiLab = GetLabel(yuandiLab);
        m_autoExit = GetLabel(autoExit);
		m_vipSprite = GetSprite(VipSprite);
		m_GoldSprite = GetSprite(GoldSprite);
        m_MainBody = GetGameObject(MainBody);
		m_FuHuo3 = GetGameObject(FuHuo3);
		m_YuanDi3 = GetLabel(YuanDi3);
		m_GoldSprite3 = GetGameObject(GoldSprite3);
		m_YuanDiFuhuo3 = GetTMButton(YuanDiFuhuo3);
		m_autoExitLabel = GetLabel(autoExitLabel);

        // Both YuanDi buttons share one handler, which picks the cost in OnClickYuanDi.
        m_HuiChenFuhuo.MouseLeftButtonUp = OnClickHuiCheng;
		m_YuanDiFuhuo.MouseLeftButtonUp = OnClickYuanDi;

        m_YuanDiFuhuo3.MouseLeftButtonUp = OnClickYuanDi;
	}
	// 点击生元
	private void OnClickShenYuan()
	{
		int curMapId = Global.Data.roleData.MapCode;
		// The current map must have an entry in SettingMapVO, or the dictionary indexer throws.
		SettingMapVO settingMapVO = ConfigVO<SettingMapVO>.Instance.GetData()[curMapId];

		// The token between the full-width braces joins HelpShengYuan, the role ID, shengYuanNum
		// and curTime with underscores and ends with End.
		string broadMsg = TMTools.GetString("<font color=#52c5e1>", Global.Data.roleData.RoleName, Localization.Get("STR_ZAI5148"), settingMapVO.Name, Localization.Get("STR_BEIJIDAOQINGQIUZHAN5149"), "｛","HelpShengYuan", "_", Global.Data.roleData.RoleID, "_", data.shengYuanNum, "_", data.curTime, "_", "End", "｝", Localization.Get("STR_BANGQIFUHUO5150"), "｛-｝");

		//		HelpShengYuan_roleid_5_time_end
		broadMsg = AldaRix.GameEngine.Logic.Global.ReplaceFilterFileds(broadMsg);
		// Square lenticular brackets anywhere in the message are swapped for 『』.
		broadMsg = AldaRix.GameEngine.Logic.Global.StringReplaceAll(broadMsg, "【", "『");
		broadMsg = AldaRix.GameEngine.Logic.Global.StringReplaceAll(broadMsg, "】", "』");
		PlayAnim(2);
		m_autoExit.text = string.Empty;
		// The state changes at once, but the timer and the chat broadcast wait until the
		// 1.2-second red-to-green effect has played.
		curState = RelifeState.ShengYuan;
		//点生元动效
		UIHelper.DelayInvoke(1.2f, (object sender, EventArgs e) =>
		{
			HandleShengYuanBack();
			PlayAnim(3);
			// Sent on the chat channel selected by the SBF_Government flag, with the player's
			// formatted name as sender.
			GameInstance.Game.SpriteSendChat((int)AldaRix.GameEngine.GameCore.GSprite.EShowBoardFlags.SBF_Government, AldaRix.GameEngine.Logic.Global.FormatRoleName(Global.Data.roleData), "", broadMsg, AldaRix.GameEngine.Logic.ChatType.TextOrSymbol, Server.Data.ChatMsgState.Normal, "", 0);
		});
	}
	/// <summary>
	/// 1：可以使用生元 ，-1：不可使用
	/// </summary>
	/// <param name="result">Result.</param>
	public void OnClickShenYuanBack(int result)
	{
		if (result == 1)
		{
			OnClickShenYuan();
		}
		else if (result == -1)
		{
			m_ShengYuanBtn.gameObject.SetActive(false);
			Super.HintMainText(Localization.Get("STR_WANJIAMEIYOUZAIZHAN5151"), 0, MainHintLogic.HintIconType.Goods);
		}
	}
	/// <summary>
	/// 点击回程复活
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnClickHuiCheng(GameObject obj)
	{
		// Revives at the original point; the server's reply is outside this class.
		Global.Data.GameScene.RelifeOnOriginalPoint();
	}
	/// <summary>
	/// 点击元帝复活
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnClickYuanDi(GameObject obj)
	{
		// In PKKing the YuanDi button leaves the map and never charges a cost.
		if (AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass() == SceneUIClasses.PKKing)
		{
			ChiSeYaoSaiTaskUILogic chiSeYaoSaiTaskUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ChiSeYaoSaiRaskUILogic) as ChiSeYaoSaiTaskUILogic;
			chiSeYaoSaiTaskUILogic.JieSuanLeftBtnCallBack((int)ChiSeYaoSaiTaskUILogic.JieSuanLeftBtnCallBackDefind.JieSuanLeft_LeaveMap);
			return;
		}

		// The diamond cost defaults to 10 when none was given (zhuanShiNum keeps its -1 default).
		int count = (data == null || data.zhuanShiNum < 0 ) ? 10 : data.zhuanShiNum;
		// The cost is chosen in order: an unused free VIP revive, then revive items, then diamonds
		// with a confirm box, else a hint. With goodsNum left at -1, any item count of zero or
		// more passes the item check.
		if (data.UseVipReLifeNum < data.VIPReLifeNum)
        {
			Global.Data.GameScene.RelifeOnLeaderPoint();
        }
        else if (GoodsManager.GetTotalGoodsCountByID(Global.Data.AliveGoodsID) >= data.goodsNum)
		{
			Global.Data.GameScene.RelifeOnLeaderPoint();
		}
		else if (Global.Data.roleData.UserMoney >= count)
		{
			TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUYUANDIFUHUO5152"), (ui) =>
			{
				Global.Data.GameScene.RelifeOnLeaderPoint();
			}, null, MsgBoxUILogic.MsgBoxBtnType.IsRelife, 40, count);
		}
		else
		{
			GoodVO demandVO = ConfigVO<GoodVO>.Instance.GetData(Global.Data.AliveGoodsID);
			if (demandVO != null)
			{
				string goodsName = demandVO.Title;;
				// The hint names the revive item and the diamond count needed.
				Super.HintMainText(Localization.Get("STR_YUANDIFUHUOXUYAO5153").substitute(goodsName, count), 0, MainHintLogic.HintIconType.Goods);
			}
		}
	}

	private void RequesRelifeInfo()
	{
	}

	// 修改后的 静态信息
	private void RefreshStaticUI()
	{
		// Cancels auto pathing so the dead character does not keep walking, then shows the
		// attacker and lays out the body.
		AldaRix.GameEngine.Logic.Global.Data.GameScene.CancelAutoFindRoad(true);
        m_nameLab.text = string.Format(Localization.Get("STR_NINBEIJIBAILIAO284"), data.attackName);
		RefreshUI();
	}

	private void RefreshDynamicUI()
	{
	}

	private void Reset()
	{
		// Nulling data before stopping the timers is safe because both Stop methods read only the
		// timer fields.
		data = null;

		StopHeart();
		StopShengYuanHeart();

		if (aTmUIPanel != null)
		{
			// Also stops any coroutine on the panel, such as TickProc.
			aTmUIPanel.StopAllCoroutines();
		}
	}

	private void StartHeart()
	{
		// A timer is created only when none exists, so the several StartHeart calls in RefreshUI
		// and Normal1 never stack timers.
		if (_Timer == null)
		{
			_Timer = new DispatcherTimer("RelifePart_Timer");
			_Timer.Interval = TimeSpan.FromMilliseconds(1000);
			_Timer.Tick = RelifePartTimer_Tick;
			_Timer.Start();
		}
	}

	/// <summary>
	/// 开启生元倒计时
	/// </summary>
	private void StartShengYuanHeart()
	{
		// Both timers are stopped only when a ShengYuan timer already exists. On a first start the
		// main timer keeps running and lowering TimeCount, though its tick does nothing else
		// outside the Normal states.
		if (shenYuanTimer != null)
		{
			StopHeart();
			StopShengYuanHeart();
		}
		shenYuanTimer = new DispatcherTimer("RelifePart_shengYuan");
		shenYuanTimer.Interval = TimeSpan.FromMilliseconds(1000);
		shenYuanTimer.Tick = RelifeShengYuanPartTimer_Tick;
		shenYuanTimer.Start();
	}
	private void RelifeShengYuanPartTimer_Tick(object sender, EventArgs e)
	{
		SceneUIClasses sceneUIClass = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass();
		// Lowered before the state check. For example, with a ShengYuanTime of 60, the 60th tick
		// reaches zero.
		data.shengYuanTime--;
		if (curState != RelifeState.Normal && curState != RelifeState.Normal1)
		{
			PlayAnim(4);
			if (m_autoExit != null)
			{
				// Text is updated only while the count is not negative. The lost-city branch
				// changes only the caption, not the number.
				if (data.shengYuanTime >= 0)
				{
					if (sceneUIClass == SceneUIClasses.WangZheXiaGu || sceneUIClass == SceneUIClasses.TieXueLuJing || sceneUIClass == SceneUIClasses.DragonBattle)
					{
						m_autoExit.text = data.shengYuanTime.ToString();
						//服务器自动将玩家复活到王者城市的复活点
						m_autoExitLabel.text = Localization.Get("STR_DAOJISHIJIESHUHOU5155");
					}
					else if (sceneUIClass == SceneUIClasses.PKKing)
					{
						m_autoExit.text = data.shengYuanTime.ToString();
						m_autoExitLabel.text = Localization.Get("STR_DAOJISHIJIESHUHOU5156");
					}
					else if (LostCityInfoUILogic.InLostCity(sceneUIClass) || data.nType == 6)
					{
						m_autoExitLabel.text = Localization.Get("STR_DAOJISHIJIESHUHOU5157");
					}
					else
					{
						m_autoExit.text = data.shengYuanTime.ToString();
						if (data.nType == 3)
						{
							m_autoExitLabel.text = Localization.Get("STR_DAOJISHIJIESHUHOU5156");
						}
						else
						{
							m_autoExitLabel.text = Localization.Get("STR_DAOJISHIJIESHUHOU5158");
						}
					}
				}
			}
			// At zero the player revives at the original point. The count keeps falling, so every
			// later tick repeats the call until the window closes or the state changes.
			if (data.shengYuanTime <= 0)
			{
				Global.Data.GameScene.RelifeOnOriginalPoint();
			}
		}

	}


	/// <summary>
	/// 修改后的 
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">E.</param>
	private void RelifePartTimer_Tick(object sender, EventArgs e)
	{
		SceneUIClasses sceneUIClass = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass();
		// Clamped at zero, so once the countdown has expired, every tick in a Normal state calls
		// the revive again. For example, nSec 10 shows 9 on the first tick and revives on the
		// tenth.
		data.TimeCount--;
		if (data.TimeCount < 0)
			data.TimeCount = 0;
		if (curState == RelifeState.Normal || curState == RelifeState.Normal1)
		{
			PlayAnim(1);
			// TimeCount 改变 重新设置内容
			if (m_autoExit != null)
			{
				m_autoExit.gameObject.SetActive(true);
				if (sceneUIClass == SceneUIClasses.WangZheXiaGu || sceneUIClass == SceneUIClasses.TieXueLuJing || sceneUIClass == SceneUIClasses.DragonBattle)
				{
					m_autoExit.text = data.TimeCount.ToString();
					//服务器自动将玩家复活到王者城市的复活点
					m_autoExitLabel.text = Localization.Get("STR_DAOJISHIJIESHUHOU5155");
				}
				else if (sceneUIClass == SceneUIClasses.PKKing)
				{
					m_autoExit.text = data.TimeCount.ToString();
					m_autoExitLabel.text = Localization.Get("STR_DAOJISHIJIESHUHOU5156");
				}
				else if (LostCityInfoUILogic.InLostCity(sceneUIClass) || data.nType == 6)
				{
					m_autoExit.text = data.TimeCount.ToString();
					m_autoExitLabel.text = Localization.Get("STR_DAOJISHIJIESHUHOU5157");
				}
				else if (sceneUIClass == SceneUIClasses.BaBieTa)
				{
					// BaBieTa shows fixed texts instead of a number.
					m_autoExit.text = Localization.Get("STR_XIBAI303");
					m_autoExitLabel.text = Localization.Get("STR_BENCENGTONGGUANHUODE304");
				}
				else
				{
					m_autoExit.text = data.TimeCount.ToString();
					// nType 10 and 3 get their own captions; every other type uses the default
					// caption.
					if (data.nType == 10)
					{
						//副本死亡特殊处理，只进行回城恢复状态的选择
						m_autoExitLabel.text = Localization.Get("STR_DAOJISHIJIESHUHOU305");
					}
					else if (data.nType == 3)
					{
						m_autoExitLabel.text = Localization.Get("STR_DAOJISHIJIESHUHOU5156");
					}
					else
					{
						m_autoExitLabel.text = Localization.Get("STR_DAOJISHIJIESHUHOU5158");
					}
				}

			}


			// Keeps the last value shown.
			data.lastDaoJiShi = data.TimeCount;
			if (data.TimeCount <= 0)
			{
				if (data.TimeCount == 0)
				{
					// 回城复活
					Global.Data.GameScene.RelifeOnOriginalPoint();
				}
				else if (Math.Abs(data.TimeCount) % 5 == 0)
				{
					if (sceneUIClass != SceneUIClasses.PKKing)
					{
						Global.Data.GameScene.RelifeOnOriginalPoint();
					}
				}
			}
		}
    }

	/// <summary>
	/// Stops and disposes the timer and drops its Tick, so the timer holds no reference back to
	/// this window. Nulling the field lets StartHeart create a new one.
	/// </summary>
	private void StopHeart()
	{
		if (_Timer == null)
			return;

		_Timer.Stop();
		_Timer.Dispose();
		_Timer.Tick = null;
		_Timer = null;
	}

	/// <summary>
	/// 生元取消
	/// </summary>
	private void StopShengYuanHeart()
	{
		if (shenYuanTimer == null)
			return;

		shenYuanTimer.Stop();
		shenYuanTimer.Tick = null;
		shenYuanTimer = null;
	}

	/// <summary>
	/// Visible buttons fill vecs in order. For example, if QiangHua is hidden, PetLevel takes slot
	/// 0 at (-239, 8).
	/// </summary>
	private void RefreshBtns()
	{
		int posIndex = 0;
		bool isShow = false;
		for (int i = 0; i < btns.Length; i++)
		{
			if (i == 0)
			{
				isShow = ShowQiangHuaBtn();
			}
			else if (i == 1)
			{
				isShow = ShowPetLevelBtn();
			}
			else if (i == 2)
			{
				isShow = ShowChiBangBtn();
			}
			else if (i == 3)
			{
				isShow = ShowBaoShiBtn();
			}
			btns[i].gameObject.SetActive(isShow);
			if (isShow)
			{
				btns[i].transform.localPosition = vecs[posIndex];
				posIndex++;
			}
		}
	}

	/// <summary>
	/// Hidden when the feature is closed. It shows when nothing is equipped, or when any equipped
	/// entry is null or below the highest forge level for its quality; it is false only when every
	/// item is at the highest level.
	/// </summary>
	private bool ShowQiangHuaBtn()
	{
		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Qianghua, false, false))
		{
			return false;
		}
		Dictionary<long, GoodsData> usingGoods = Super.GData.RoleUsingGoodsDataList;
		if (usingGoods == null || usingGoods.Count <= 0)
		{
			return true;
		}
		foreach (KeyValuePair<long, GoodsData> item in usingGoods)
		{
			if (item.Value == null)
			{
				return true;
			}
			GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(item.Value.GoodsID);
			int maxLevel = GoodsManager.GetMaxQiangHuaLevel(goodVO.GoodsQuality);
			if (item.Value.Forge_level < maxLevel)
			{
				return true;
			}
		}
		return false;
	}

	private bool ShowChiBangBtn()
	{
		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GamePayerRolePartChiBang, false, false))
		{
			return false;
		}
		// Hidden once the wing ID and the wing forge level are both at least 10.
		if (Global.Data.roleData.MyWingData != null && Global.Data.roleData.MyWingData.WingID >= 10 && Global.Data.roleData.MyWingData.ForgeLevel >= 10)
		{
			return false;
		}
		return true;
	}

	private bool ShowBaoShiBtn()
	{
		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.BaoShiEquip, false, false))
		{
			return false;
		}
		BaoShiEquipUILogic baoShiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_EquipBaoShi) as BaoShiEquipUILogic;
		// Depends on the gem window instance being found; without it the button stays hidden.
		return baoShiLogic != null && baoShiLogic.CanEquipGem();
	}

	private bool ShowPetLevelBtn()
	{
		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.JingLingSystem, false, false))
		{
			return false;
		}
		// Shows while fewer than four pets are equipped, or while any pet is null or below its
		// highest level.
		if (Global.Data.equipPet == null || Global.Data.equipPet.Count < 4)
		{
			return true;
		}
		foreach (GoodsData pet in Global.Data.equipPet)
		{
			if (pet == null)
			{
				return true;
			}
			int maxLevel = PetLevelUpVO.GetMaxLevel(pet.GoodsID);
			if (pet.Forge_level < maxLevel)
			{
				return true;
			}
		}
		return false;
	}

	public void RefreshAttackerName()
	{
		// Looks the attacker up again, since the sprite may have appeared or changed since the
		// window opened.
		RefreshAttackData();
		m_nameLab.text = string.Format(Localization.Get("STR_NINBEIJIBAILIAO284"), data.attackName);
	}

	/// <summary>
	/// First tries the attacker's visible sprite: a pet monster gives its master's name, a Bing or
	/// Huo boss in ZhanMengZhanChang gives a fixed localized name, and anything else gives its own
	/// name. With no sprite it uses the stored attack name.
	/// </summary>
	private void RefreshAttackData()
	{
		GSprite attacker = ObjectsManager.FindSprite(Global.Data.nAttackRoleID);
		if (attacker != null)
		{
			if (attacker.MonsterType == MonsterTypes.DSPetMonster)
			{
				GSprite master = ObjectsManager.FindSprite((attacker as MonsterSprite).MData.MasterRoleID);
				if (master != null)
				{
					data.attackName = master.VSName;
				}
			}
			else if (AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass() == SceneUIClasses.ZhanMengZhanChang && (attacker.MonsterType == MonsterTypes.BingBoss || attacker.MonsterType == MonsterTypes.HuoBoss))
			{
				data.attackName = Localization.Get("STR_DIFANGJIANTA1778");
			}
			else
			{
				data.attackName = attacker.VSName;
			}
		}
		else
		{
			data.attackName = Global.Data.strAttackName;
		}

		if (string.IsNullOrEmpty(data.attackName))
		{
			// If the name is still empty, id -1024 maps to the STR_SHANDIAN5161 text. Otherwise
			// the id is looked up in OtherRoles, then as a system monster whose master is in
			// OtherRoles. When all of these fail, the name stays empty.
			if (Global.Data.nAttackRoleID == -1024)
			{
				data.attackName = Localization.Get("STR_SHANDIAN5161");
			}
			else
			{
				RoleData attackRole = null;
				if (Global.Data.OtherRoles.TryGetValue(Global.Data.nAttackRoleID, out attackRole))
				{
					data.attackName = attackRole.RoleName;
				}
				else
				{
					MonsterData monsterData = null;
					RoleData masterRole = null;
					if (Global.Data.SystemMonsters.TryGetValue(Global.Data.nAttackRoleID, out monsterData) && Global.Data.OtherRoles.TryGetValue(monsterData.MasterRoleID, out masterRole))
					{
						data.attackName = masterRole.RoleName;
					}
				}
			}
		}
	}

	/// <summary>
	/// 修改后的 加载静态信息
	/// </summary>
	/// <param name="nType">死亡时打开这个界面，Type=0,主动打开这个界面，Type=1</param>
	private void LoadStaticInfo(int nType = 0, int nSec = 0, int nVipReLifeNum = 0, int goodsNum = -1, int zhuanshiNum = -1, int shenNum = -1, long curTime = -1L, int FuHuoNum = -1)
	{
		// Each load reads the ShengYuan limit and time from system parameters again, reuses any
		// existing data, and starts over in the Normal state.
		isAllowClose = true;
		maxShengYuanNum = ConfigSystemParam.GetSystemParamIntNumByName("ShengYuanNum");
		shengYuanTime = ConfigSystemParam.GetSystemParamIntNumByName("ShengYuanTime");
		if (data == null)
		{
			data = new RelifeData();
		}
		data.TimeCount = nSec;
		data.nType = nType;
		data.goodsNum = goodsNum;
		data.zhuanShiNum = zhuanshiNum;
		data.shengYuanNum = shenNum;
		data.fuHuoNum = FuHuoNum;
		curState = RelifeState.Normal;
		RefreshAttackData();
		// 计算VIPReLifeNum
		string userVipReLife = ConfigSystemParam.GetSystemParamByName("VIPResurrectionAdd",true);
		// The parameter is a comma list indexed by VIP level. For example, with "0,1,2" and VIP
		// level 2 the player gets 2 free revives. The VIP level must be within the list, or the
		// indexer throws.
		string[] strs = userVipReLife.Split(new char[] { ',' });
		int tVipReLifeNum = 0;
		if(strs != null)
			tVipReLifeNum = System.Convert.ToInt32(strs[Global.Data.roleData.VIPLevel]);
		data.VIPReLifeNum = tVipReLifeNum;
		data.UseVipReLifeNum = nVipReLifeNum;
		// A zero countdown becomes one second, so the first tick brings it to zero and triggers
		// the auto-revive.
		if (nSec == 0)
		{
			nSec = 1;
		}
		// TimeCount is set again because the assignment above ran before this adjustment.
		data.TimeCount = nSec;
		data.curTime = curTime;
		RefreshStaticUI();
	}

	/// <summary>
	/// 修改后的 界面
	/// </summary>
	private void RefreshUI()
	{
		// Sets a first visibility; in the default branch, RefreshRelifeUI sets it again for the
		// Normal state.
		m_ShengYuanBtn.gameObject.SetActive(data.shengYuanNum >= maxShengYuanNum &&  AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass() == SceneUIClasses.Normal);

		PlayAnim(0);
		// 灰溅滩复活界面的场景
		SceneUIClasses sceneUIClass = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass();
		// PKKing, BaBieTa and ElementPracticeMap each use a fixed layout and skip the state-driven
		// layout. ElementPracticeMap hides the main body but still runs the countdown.
		if (sceneUIClass == SceneUIClasses.PKKing)
		{
			m_MainBody.SetActive(true);
			m_WaitBody.SetActive(true);
			m_FuHuo3.SetActive(false);
			m_ShengYuanParent.SetActive(false);
			StartHeart();
			// In PKKing the YuanDi button is relabeled, and its handler leaves the map.
			m_YuanDiFuhuo.Text = Localization.Get("STR_JIXUGUANZHAN5162");
			m_yuandiLab.gameObject.SetActive(false);
            m_HuiChenFuhuo.Text = Localization.Get("STR_HUICHENGFUHUO3543");
		}
        else if (sceneUIClass == SceneUIClasses.BaBieTa)
        {
            m_MainBody.SetActive(true);
            m_MainBody.transform.localPosition = new Vector3(250,0,0);
            m_WaitBody.SetActive(false);
            m_FuHuo3.SetActive(false);
            m_ShengYuanParent.SetActive(false);
            StartHeart();
            m_yuandiLab.gameObject.SetActive(false);
            m_HuiChenFuhuo.Text = Localization.Get("STR_HUICHENGFUHUO3543");
        }
        else if(sceneUIClass == SceneUIClasses.ElementPracticeMap)
        {
            m_MainBody.SetActive(false);
            m_MainBody.transform.localPosition = new Vector3(250, 0, 0);
            m_WaitBody.SetActive(false);
            m_FuHuo3.SetActive(false);
            m_ShengYuanParent.SetActive(false);
            StartHeart();
            m_yuandiLab.gameObject.SetActive(false);
        }
        else
		{

			RefreshRelifeUI();

			m_MainBody.SetActive(data.nType == 0 || data.nType == 1 || data.nType == 5);
			m_FuHuo3.SetActive(false);
			m_WaitBody.SetActive(data.nType == 0 || data.nType == 1 || data.nType == 5);

			if (data.nType == 0 || data.nType == 1 || data.nType == 5)
			{
				if (data.nType == 0)
				{
					m_HuiChenFuhuo.Label.text = Localization.Get("STR_ANQUANQUFUHUO5163");
				}
				else if (data.nType == 1)
				{
					m_HuiChenFuhuo.Label.text = Localization.Get("STR_HUICHENGFUHUO3543");
				}
                else if (data.nType == 5)
                {
                    m_HuiChenFuhuo.Label.text = Localization.Get("STR_FUHUODIANFUHUO1089");
                }
                int yuandiNum = 0;
				// The label follows the same order of choices as OnClickYuanDi, but the free
				// revive also needs a VIP level above 0. For example, VIPReLifeNum 3 with 1 used
				// shows 2 of 3. The item text shows goodsNum, or 1 when goodsNum is 0 or less.
				if (Global.Data.roleData.VIPLevel > 0 && data.UseVipReLifeNum < data.VIPReLifeNum)
				{
					m_yuandiLab.text = string.Format(Localization.Get("STR_GUIZUMIANFEICISHU5164"), (data.VIPReLifeNum - data.UseVipReLifeNum), data.VIPReLifeNum);
					yuandiNum = 1;
				}
				else if (GoodsManager.GetTotalGoodsCountByID(Global.Data.AliveGoodsID) >= data.goodsNum)
				{
					m_yuandiLab.text = string.Format(Localization.Get("STR_XIAOHAOFUHUOSHI5165"), (data.goodsNum <= 0 ? 1 : data.goodsNum));
					yuandiNum = 2;
				}
				else
				{
					int count = (data == null || data.zhuanShiNum < 0) ? 10 : data.zhuanShiNum;
					m_YuanDiFuhuo.isEnabled = true;
					m_yuandiLab.text = count.ToString();
					yuandiNum = 3;
				}

				// The gold icon shows only when diamonds are the cost.
				m_GoldSprite.gameObject.SetActive(yuandiNum == 3);
				int mapId = Global.Data.roleData.MapCode;
				SettingMapVO suo = ConfigVO<SettingMapVO>.Instance.GetData()[mapId];
				int realiveType = suo.RealiveType;
				if (realiveType == 0)
				{
					if (mapId > 0)
					{
						int minLevel = 0;
						int minZhuanSheng = 0;
						ConfigMap.GetMapMinLevelAndZhuanSheng(mapId, out minZhuanSheng, out minLevel);
					}
				}
			}
			if (data.nType == 6)
			{
				m_ShengYuanParent.SetActive(false);
			}
            // The wait body is centered while ShengYuan uses remain; otherwise it moves to x -248.
            m_WaitBody.transform.localPosition = data.shengYuanNum < maxShengYuanNum ? new Vector3(0f, 0f, 0f) : new Vector3(-248f, 0f, 0f);
         
            StartHeart();
		}
	}

	// 复活倒计时
	IEnumerator TickProc()
	{
		while (true)
		{
			long ticks = Global.GetCorrectLocalTime();
			// 当前时间大于开始时间
			if (ticks > data.StartTicks)
			{
				// 获得大致差值 秒
				int second = (int)((ticks - data.StartTicks) / 1000);
				if (second >= TimeSec)
				{
					// 关闭复活倒计时
					aTmUIPanel.StopAllCoroutines();
					// 显示未开始 状态   
					ShowInfoBySec(true, 0);
				}
				else
				{
					ShowInfoBySec(false, TimeSec - second);
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// 修改后的
	/// </summary>
	void ShowInfoBySec(bool isEnable, int sec)
	{
		if (isEnable)
		{
			m_YuanDiFuhuo.isEnabled = true;
			m_HuiChenFuhuo.isEnabled = true;
			if (null != m_autoExit) m_autoExit.text = string.Empty;

			if (data.nType == 6)
			{
				StartHeart();
			}

		}
		else
		{
			m_YuanDiFuhuo.isEnabled = false;
			m_HuiChenFuhuo.isEnabled = false;
			if (null != m_autoExit && sec >= 0)
			{
				m_autoExit.text = sec.ToString();
				m_autoExitLabel.text = Localization.Get("STR_DAOJISHIJIESHUHOU5166");
			}
		}

	}
	//点击生元
	public void HandleShengYuanBack()
	{
		data.shengYuanTime = shengYuanTime;
		curState = RelifeState.ShengYuan;
		RefreshRelifeUI();
	}
	/// <summary>
	/// 帮忙复活成功
	/// </summary>
	public void HandShengYuanSuccessBack(string roleName)
	{
		data.helpname = roleName;
		curState = RelifeState.FuHuo;
		RefreshRelifeUI();
	}
	//取消生元
	public void CancelShengYuanBack()
	{
		// Announces the cancel on the same chat channel as the help request, with the same bracket
		// substitution, before falling back to Normal1.
		string broadMsg = TMTools.GetString(Global.Data.RoleName, Localization.Get("STR_QUXIAOLIAOSHENGYUAN5167"), "｛-｝");
		broadMsg = AldaRix.GameEngine.Logic.Global.ReplaceFilterFileds(broadMsg);
		broadMsg = AldaRix.GameEngine.Logic.Global.StringReplaceAll(broadMsg, "【", "『");
		broadMsg = AldaRix.GameEngine.Logic.Global.StringReplaceAll(broadMsg, "】", "』");
		GameInstance.Game.SpriteSendChat((int)AldaRix.GameEngine.GameCore.GSprite.EShowBoardFlags.SBF_Government, AldaRix.GameEngine.Logic.Global.FormatRoleName(Global.Data.roleData), "", broadMsg, AldaRix.GameEngine.Logic.ChatType.TextOrSymbol, Server.Data.ChatMsgState.Normal, "", 0);
		curState = RelifeState.Normal1;
		RefreshRelifeUI();
	}
}
