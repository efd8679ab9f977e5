/*
 * Runs the tower trial's in-dungeon info window: it binds the widgets, keeps a one-second
 * countdown driven from Update, and reacts to floor start and clear data. Open loads the UI, and
 * InitializeComponent binds widgets, starts counting and calls SpriteGetFuBenBeginInfo. SceneInit
 * and OnPataPassOne set CurrentState, the remaining seconds and a one-shot callback. SetData fills
 * in the current floor's first-clear rewards and a preview of the next boss floor. CurrentState,
 * CurrentTimes and m_TimeOverCallBack are shared by all of these, and Close resets them so a
 * reopened window starts clean.
 */
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.GameEngine.Network;
using UnityEngine;
using Server.Tools;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;
using AldaRix.GameEngine;

/// <summary>
/// 试炼之塔
/// </summary>
public class ShiLuoZhiTaInfoLogic : SelroRel
{
	/// <summary>
	/// Returned by SceneCode and never reassigned in this class.
	/// </summary>
	private SceneUIClasses m_SceneCode = SceneUIClasses.PaTa;

	/// <summary>
	/// Every fifth floor is a boss floor in IsBossStep, and SetData uses the same spacing to find
	/// the next boss floor.
	/// </summary>
	public static readonly int BOSS_LEVEL_STEP = 5; //塔层Boss出现的间隔
	/// <summary>
	/// Set by SetData and OnPataPassOne; stays at -1 until one of them runs.
	/// </summary>
	private int m_FubenID = -1; //副本ID

	/// <summary>
	/// Tracks whether the info panel is expanded. The close button toggles it, and the CurrentState
	/// setter reads it when deciding whether to show the not-passed panel.
	/// </summary>
	private bool IsShowInfo = true;

	#region UInamedef
	protected const string n_Btn_Leave				= "Btn_Leave";
	protected const string n_CloseButton			= "CloseButton";
	protected const string n_ExpSp					= "ExpSp";
	protected const string n_MoneySp				= "MoneySp";
	protected const string n_TitleLb				= "TitleLb";
	protected const string n_ContentLb1				= "ContentLb1";
	protected const string n_LblTimeTic				= "LblTimeTic";
	protected const string n_LblState				= "LblState";
	protected const string n_Lbl_InfoNext			= "Lbl_InfoNext";
	protected const string n_Lbl_InfoExp			= "Lbl_InfoExp";
	protected const string n_Lbl_InfoMoney			= "Lbl_InfoMoney";
	protected const string n_Lbl_AwardExp			= "Lbl_AwardExp";
	protected const string n_Lbl_AwardMoney			= "Lbl_AwardMoney";
	protected const string n_Lbl_InfoExpNext		= "Lbl_InfoExpNext";
	protected const string n_Lbl_InfoMoneyNext		= "Lbl_InfoMoneyNext";
	protected const string n_LableTimeValue			= "LableTimeValue";
	protected const string n_LableJinRuValue		= "LableJinRuValue";
	protected const string n_TimePanel				= "TimePanel";
	protected const string n_GridAward				= "GridAward";
	protected const string n_InfoPanel				= "InfoPanel";
	protected const string n_NextTarget				= "NextTarget";
	protected const string n_PassPanel				= "PassPanel";
	protected const string n_NoPassPanel			= "NoPassPanel";
	protected const string n_NextGoodImg1			= "NextGoodImg1";
	protected const string n_NextGoodImg2			= "NextGoodImg2";
	protected const string n_CurGoodImg1			= "CurGoodImg1";
	protected const string n_CurGoodImg2			= "CurGoodImg2";
	protected const string n_GoodsIconLeft			= "GoodsIconLeft";
	protected const string n_GoodsIconRight			= "GoodsIconRight";

	protected TMButton m_Btn_Leave; //离开按钮
	protected TMButton m_CloseButton;

	protected UISprite m_ExpSp;
	protected UISprite m_MoneySp;
	protected UILabel m_TitleLb;
	protected UILabel m_ContentLb1;
	protected UILabel m_LblTimeTic;
	protected UILabel m_LblState;
	protected UILabel m_Lbl_InfoNext;
	protected UILabel m_Lbl_InfoExp;
	protected UILabel m_Lbl_InfoMoney;
	protected UILabel m_Lbl_InfoExpNext;
	protected UILabel m_Lbl_InfoMoneyNext;
	protected UILabel m_LableTimeValue;
	protected UILabel m_LableJinRuValue;
	protected UILabel m_Lbl_AwardExp;
	protected UILabel m_Lbl_AwardMoney;
	protected UIGrid m_GridAward;

	protected GameObject m_TimePanel;
	protected GameObject m_InfoPanel;
	protected GameObject m_NextTarget;
	protected GameObject m_PassPanel;
	protected GameObject m_NoPassPanel;
	protected ShowNetImage m_NextGoodImg1;
	protected ShowNetImage m_NextGoodImg2;
	protected ShowNetImage m_CurGoodImg1;
	protected ShowNetImage m_CurGoodImg2;
	protected GameObject m_GoodsIconLeft;
	protected GameObject m_GoodsIconRight;

	#endregion

	//通关物品
	private ListView<GoodIcon> m_AwardIcon = new ListView<GoodIcon>();
	/// <summary>
	/// Filled by SetData from the current floor's first-clear goods. OnPataPassOne shows each one
	/// on the award grid icon at the same index.
	/// </summary>
	private List<GoodsData> m_AwardGoods = new List<GoodsData>();

	//所有副本配置的数据
	private ListView<FuBenVO> m_AllVoList;	

    #region override methods

	//获得UI类型
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_ShiLuoZhiTaInfo;
	}

	//获得UI层级
	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
	}

	//冒泡框打开窗口
	public override void Open()
	{
		//已打开，关闭后重新打开
		if (isOpen())
		{
			// Closing first resets the countdown and drops the pending callback, so a reopen
			// starts from a fresh state.
			Close();
		}

		//调用基类Open-必须调用
		base.Open();

		//加载UI
		LoadUIByPath(UIConst.UI_FUBEN_SHILUOZHITAINFO);

		//显示窗口
		OpenForm();
	}

	//加载UI处理
	protected override void OnUILoadFinish(bool bSuccess)
	{
	}

	//界面关闭：一定要释放所有申请的资源──包括窗口结构对象
	public override void Close()
	{
		// Clearing these stops a countdown or callback left over from an earlier session from
		// firing after a reopen.
		CurrentTimes = 0;
		CurrentState = BattleStates.NoBattle;
		m_TimeOverCallBack = null;
        // InitializeComponent reloads the list; while it is null, IsHavePataNextIndex reports code
        // 2.
        m_AllVoList = null;
        if (null != aTmUIPanel)
        {
            aTmUIPanel.StopAllCoroutines();
        }
		base.Close();
	}

	//获取UI上面的组件：第一次安装资源包回调该方法
	protected override void InitializeComponent(bool bSuccess)
	{
		if (!bSuccess)
		{
			Close();
			return;
		}

		m_Btn_Leave = GetTMButton(n_Btn_Leave);
		m_CloseButton = GetTMButton(n_CloseButton);

		m_ExpSp = GetSprite(n_ExpSp);
		m_MoneySp = GetSprite(n_MoneySp);
		m_TitleLb = GetLabel(n_TitleLb);
		m_ContentLb1 = GetLabel(n_ContentLb1);
		m_LblTimeTic = GetLabel(n_LblTimeTic);
		m_LblState = GetLabel(n_LblState);
		m_Lbl_InfoNext = GetLabel(n_Lbl_InfoNext);
		m_Lbl_InfoExp = GetLabel(n_Lbl_InfoExp);
		m_Lbl_InfoMoney = GetLabel(n_Lbl_InfoMoney);
		m_Lbl_InfoExpNext = GetLabel(n_Lbl_InfoExpNext);
		m_Lbl_InfoMoneyNext = GetLabel(n_Lbl_InfoMoneyNext);
		m_LableTimeValue = GetLabel(n_LableTimeValue);
		m_LableJinRuValue = GetLabel(n_LableJinRuValue);
		m_Lbl_AwardExp = GetLabel(n_Lbl_AwardExp);
		m_Lbl_AwardMoney = GetLabel(n_Lbl_AwardMoney);
		m_GridAward = GetGrid(n_GridAward);

		m_TimePanel = GetGameObject(n_TimePanel);
		m_InfoPanel = GetGameObject(n_InfoPanel);
		m_NextTarget = GetGameObject(n_NextTarget);
		m_PassPanel = GetGameObject(n_PassPanel);
		m_NoPassPanel = GetGameObject(n_NoPassPanel);
		m_NextGoodImg1 = GetNetImage(n_NextGoodImg1);
		m_NextGoodImg2 = GetNetImage(n_NextGoodImg2);
		m_CurGoodImg1 = GetNetImage(n_CurGoodImg1);
		m_CurGoodImg2 = GetNetImage(n_CurGoodImg2);
		m_GoodsIconLeft = GetGameObject(n_GoodsIconLeft);
		m_GoodsIconRight = GetGameObject(n_GoodsIconRight);

		// 退出副本
		m_Btn_Leave.MouseLeftButtonUp = delegate(GameObject s)
		{
			if (CurrentState < BattleStates.EndFight) //战斗中退出，弹窗提醒
			{
				TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"),
					delegate(GameObject sv)
					{
						GameInstance.Game.SpriteRunNPCScript(1000000, 10);
						Close();	// 直接关闭界面
					});
			}
			else
			{
				GameInstance.Game.SpriteRunNPCScript(1000000, 10);
				Close();
			}
		};
		CurrentTimes = 0;
		CurrentState = BattleStates.NoBattle;
		StartCount(true);
		GameInstance.Game.SpriteGetFuBenBeginInfo();

		m_CloseButton.MouseLeftButtonUp = delegate(GameObject s)
		{
			if (IsShowInfo)
			{
				m_InfoPanel.SetActive(false);
				m_CloseButton.transform.localPosition = new Vector3(0, -16, 0);
				m_CloseButton.transform.localRotation = new Quaternion(0, 180, 0, 0);
				IsShowInfo = !IsShowInfo;
			}
			else
			{
				m_InfoPanel.SetActive(true);
				m_CloseButton.transform.localPosition = new Vector3(240, -16, 0);
				m_CloseButton.transform.localRotation = new Quaternion(0, 0, 0, 0);
				IsShowInfo = !IsShowInfo;
			}
		};
		IsShowInfo = m_InfoPanel.activeSelf;

		m_AllVoList = FuBenVO.GetFuBenVOLstByID(ConfigSystemParam.GetPataIndexRange()[0],ConfigSystemParam.GetPataIndexRange()[1]);

		//装备通关奖励物品图标
		int count = m_GridAward.transform.childCount;
		for (int i = 0; i < count; ++i)
		{
			Transform child = m_GridAward.transform.GetChild(i);
			child.gameObject.SetActive(false);
			m_AwardIcon.Add(child.GetComponent<GoodIcon>());
		}
	}

	public override void OnLevelLoaded()
	{
		base.OnLevelLoaded();
	}

	public override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		if (m_CountTime)
		{
			m_TimeDelta += deltaTime;
			// Carries the remainder over rather than resetting it. For example, frames of 0.6 s
			// give 0.6, then 1.2, which triggers one tick and leaves 0.2.
			if (m_TimeDelta > 1)
			{
				UpdateOneSec();
				m_TimeDelta -= 1;
			}
		}
	}

	#endregion

	#region 时间更新

	/// <summary>
	/// With updateImmediately the first tick runs at once, so a nonzero countdown drops by one as
	/// soon as counting starts.
	/// </summary>
	void StartCount(bool updateImmediately = true)
	{
		m_CountTime = true;
		m_TimeDelta = 0;
		if (updateImmediately)
		{
			UpdateOneSec();
		}
	}

	BattleStates m_CurrentState;
	BattleStates CurrentState
	{
		get { return m_CurrentState; }
		set
		{
			// Side effects run only when the state actually changes, so assigning EndFight twice
			// does not restart the countdown a second time.
			if (m_CurrentState != value)
			{
				m_CurrentState = value;
				if (null != m_NoPassPanel)
				{
					// The not-passed panel shows only before EndFight and only while the info
					// panel is expanded.
					m_NoPassPanel.SetActive(value < BattleStates.EndFight && IsShowInfo);
				}
				switch (value)
				{
					case BattleStates.StartFight:
						{
							if (null != m_LblState)
							{
								m_LblState.text = Localization.Get("STR_ZHANDOUDAOJISHI5504");
							}
						}
						break;
					case BattleStates.EndFight:
						{
							if (null != m_LblState)
							{
								m_LblState.text = Localization.Get("STR_JINRUXIACENGSHIJIAN115");
							}
							// Entering EndFight restarts the countdown at five seconds.
							// OnPataPassOne depends on this for its wait before the next floor.
							CurrentTimes = 5;
						}
						break;
				}
			}
		}
	}

	/// <summary>
	/// 获取该场景UI所属场景
	/// </summary>
	public SceneUIClasses SceneCode
	{
		get
		{
			return m_SceneCode;
		}
	}

	//计算地图剩余时间
	private long GetLeftTime(int mapCode, long startTime)
	{
		long nowTime = Global.GetCorrectLocalTime();
		FubenMapVO map = FubenMapVO.GetFuBenMapElement(mapCode);
		// MaxTime is in minutes and is converted to milliseconds. For example, MaxTime 10 with
		// 90000 ms elapsed gives 600000 − 90000 = 510000. The result goes negative once the time
		// limit has passed.
		long totalTime = map.MaxTime * 60 * 1000;
		long leftTime = totalTime - (nowTime - startTime);
		return leftTime;
	}

	//剩余倒计时
	int m_CurrentTimes;
	int CurrentTimes
	{
		get
		{
			return m_CurrentTimes;
		}
		set
		{
			m_CurrentTimes = value;
		}
	}

	//停在此界面的时间
	float m_TimeDelta = 0;

	//更新时间
	bool m_CountTime;

	//相关计时倒计时的回调函数
	EventDelegate.Callback m_TimeOverCallBack = null;

	/// <summary>
	/// 根据副本当前状态初始化
	/// </summary>
	public void SceneInit(long startTime, long endTime)
	{
		// A map code of -1 leaves the window unchanged.
		int mapCode = Global.Data.roleData.MapCode;
		if (mapCode == -1)
		{
			return;
		}

		// A non-positive endTime means the floor is still being fought, and any positive endTime
		// means it has been finished.
		BattleStates curState = endTime <= 0 ? BattleStates.StartFight : BattleStates.EndFight;
		CurrentState = curState;

		if (curState == BattleStates.StartFight)
		{
			//获取副本倒计时持续时间
			long leftTime = GetLeftTime(mapCode, startTime);
			m_LblState.text = Localization.Get("STR_LIKAISHIJIAN301");//"离开时间";
			// Converts milliseconds to whole seconds, truncating; for example, 510999 ms gives
			// 510.
			CurrentTimes = (int)(leftTime / 1000);
		}

		else if (curState == BattleStates.EndFight)
		{
			m_LblState.text = Localization.Get("STR_LIKAISHIJIAN301");//"离开时间";
			CurrentTimes = 5;

			// UpdateOneSec runs this once, when the five-second countdown reaches zero, to try the
			// next floor.
			m_TimeOverCallBack = delegate()
			{
				OnEnterPataNext(-1);
			};

			// Shows the clear time as the span from start to end, converted to seconds.
			m_LableTimeValue.text = Global.GetTimeStrBySecEx((endTime - startTime) / 1000f);
		}

		// Sets the timer label at once instead of waiting for the next tick.
		m_LblTimeTic.text = m_LblState.text + "[7ae47a]" + UIHelper.FormatSecs1(CurrentTimes);
	}

	#endregion

	#region 网络回调处理

	//通关完毕，服务器协议返回回来奖励
	public void OnPataPassOne(FuBenTongGuanData fuBenPassData)
	{
		m_FubenID = fuBenPassData.FuBenID;
		if (fuBenPassData.AwardExp > 0)
		{
			Super.HintMainText(StringUtil.substitute(Localization.Get("STR_JINGYAN4432"), "+", fuBenPassData.AwardExp));
		}
		// Through the CurrentState setter this hides the not-passed panel and restarts the
		// countdown at five. The callback below then moves on to the next floor when the countdown
		// reaches zero.
		CurrentState = BattleStates.EndFight;
		m_TimeOverCallBack = delegate()
		{
			OnEnterPataNext(-1);
		};

		m_LableTimeValue.text = Global.GetTimeStrBySecEx(fuBenPassData.UsedSecs);

		m_InfoPanel.SetActive(false);
		m_PassPanel.SetActive(true);
		//显示副本奖励物品
		if (m_AwardGoods != null && m_AwardGoods.Count > 0)
		{
			m_GridAward.gameObject.SetActive(true);
			// Each good is paired with the grid icon at the same index, so the grid needs at least
			// as many GoodIcon children as there are goods.
			for (int i = 0; i < m_AwardGoods.Count; ++i)
			{
				m_AwardIcon[i].gameObject.SetActive(true);
				m_AwardIcon[i].goodsData = m_AwardGoods[i];
			}
		}


		// Copies the gold and exp that SetData saved. SetData updates these only on non-boss
		// floors.
		DataStatistics.g_GetMoney2 = AwardJinBi;
		DataStatistics.g_GetExp = AwardJingYan;
	}

    #endregion

    #region 按钮处理

	/// <summary>
	/// Treats the next map code as the next floor. Inside the configured tower range, it checks
	/// that floor's level bounds from ShiLuoZhiTaLogic.DataDict and then either enters the floor or
	/// hints the required level. Outside the range, it runs the leave script and closes. Either
	/// way, it finishes with the same TMUITool.UI call on the settlement window.
	/// </summary>
	void OnEnterPataNext(int clickState = -1)
	{
        int curLayerIndex = Global.Data.roleData.MapCode;
        curLayerIndex++;
        if (curLayerIndex >= ConfigSystemParam.GetPataIndexRange()[0] && curLayerIndex <= ConfigSystemParam.GetPataIndexRange()[1]) //符合范围
        {
            if (ShiLuoZhiTaLogic.DataDict == null)
            {
                // Builds the table on first use so the lookup below can run.
                ShiLuoZhiTaLogic.initDataDict(600);
            }
            if (ShiLuoZhiTaLogic.DataDict != null)
            {
                RiChangHuoDongData item = null;
                // A map code missing from the table does nothing beyond the final
                // settlement-window call.
                if (ShiLuoZhiTaLogic.DataDict.TryGetValue(curLayerIndex, out item))
                {
                    // A result of 0 from AvalidLevel is taken to mean the role is within the level
                    // and rebirth bounds.
                    bool result = (UIHelper.AvalidLevel(item.MinLevel, item.MaxLevel, item.MinZhuanSheng, item.MaxZhuanSheng) == 0);
                    if (!result)
                    {
                        Super.HintMainText(string.Format((string)Localization.Get("STR_XUYAODADAOHOUCAI302"), Global.SetLevel(item.MinLevel)));
                        if (UserHelpManager.Instance != null)
                        {
                            UserHelpManager.Instance.OnGuideLeaveMap();
                        }
                    }
                    else
                    {
                        GameInstance.Game.SpriteEnterFuBen(curLayerIndex, false);
                    }
                }
            }
        }
        else
        {
            GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            Close();
        }
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, false, false, true);
	}

	//离开按钮点击事件
	public void OnLeaveClick(int clickState)
	{
		// Makes the same TMUITool.UI call for the settlement window and for this window. It then
		// dispatches a fuben event carrying the NPC and script ids that the leave button also
		// uses.
		TMUITool.UI(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, false, false, true);
		TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTaInfo, false, false, true);

		string type = PlayGameControlEvents.EventFuBen;
		ScriptEventArgs args = new ScriptEventArgs();
		args.NpcID = 1000000;
		args.ScriptID = 10;
		args.Hint = 0;
		Global.GlobalEventDispatcher.dispatchEvent(new PlayGameContolEvent(type, args));
	}
    #endregion

	#region 设置UI参数

	/// <summary>
	/// 设置试炼细节参数
	/// </summary>
	/// <param name="count"></param>
	public void SetInfoParam(int count)
	{
	}

	/// <summary>
	/// 设置试炼标题
	/// </summary>
	/// <param name="title"></param>
	void SetInfoTitle(string title)
	{
		m_TitleLb.text=title;
	}

	/// <summary>
	/// 设置UI参数
	/// </summary>
	/// <param name="fubenID"></param>
	public void SetData(int fubenID)
	{
		m_FubenID = fubenID;
		SetInfoTitle(SettingMapVOLogic.GetMapNameByCode(fubenID));


		// Rewards come from the role's current map code rather than fubenID; only the title uses
		// fubenID.
		FubenMapVO fuben = ConfigVO<FubenMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
		m_AwardGoods.Clear();
		// Boss floors show up to two goods icons in place of the exp and gold sprites. Other
		// floors show the exp and gold amounts.
		if (IsBossStep(fubenID))
		{
			m_ExpSp.gameObject.SetActive(false);
			m_MoneySp.gameObject.SetActive(false);
			m_Lbl_AwardExp.gameObject.SetActive(false);
			m_Lbl_AwardMoney.gameObject.SetActive(false);
			m_AwardGoods = UIHelper.ParseRewardGoodsList(fuben.FirstGoodsID);
			if (m_AwardGoods != null)
			{
				if (m_AwardGoods.Count >= 1)
				{
					m_CurGoodImg1.gameObject.SetActive(true);
					m_CurGoodImg1.ReleaseImage();
					m_CurGoodImg1.ShowImage(GoodsManager.GetGoodsIconName(m_AwardGoods[0].GoodsID));
					// On boss floors the exp label shows the first good's count, and the money
					// label shows the second's.
					m_Lbl_InfoExp.text = string.Format("x{0}", m_AwardGoods[0].GCount);
              
				}
				else
				{
					m_Lbl_InfoExp.text = string.Empty;
					m_CurGoodImg1.gameObject.SetActive(false);
				}
				if (m_AwardGoods.Count >= 2)
				{
					m_CurGoodImg2.gameObject.SetActive(true);
					m_CurGoodImg2.ReleaseImage();
					m_CurGoodImg2.ShowImage(GoodsManager.GetGoodsIconName(m_AwardGoods[1].GoodsID));
					m_Lbl_InfoMoney.text = string.Format("x{0}", m_AwardGoods[1].GCount);
				}
				else
				{
					m_Lbl_InfoMoney.text = string.Empty;
					m_CurGoodImg2.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			m_CurGoodImg1.gameObject.SetActive(false);
			m_CurGoodImg2.gameObject.SetActive(false);
			m_ExpSp.gameObject.SetActive(true);
			m_MoneySp.gameObject.SetActive(true);
			m_Lbl_InfoExp.text = string.Format("x{0}", fuben.FirstExp);
			// Amounts of zero hide their labels.
			m_Lbl_InfoExp.gameObject.SetActive(fuben.FirstExp > 0);
			m_Lbl_InfoMoney.text = string.Format("x{0}", fuben.FirstGold);
			m_Lbl_InfoMoney.gameObject.SetActive(fuben.FirstGold > 0);
			m_Lbl_AwardExp.gameObject.SetActive(fuben.FirstExp > 0);
			m_Lbl_AwardMoney.gameObject.SetActive(fuben.FirstGold > 0);
			m_Lbl_AwardExp.text = string.Format("x{0}", fuben.FirstExp);
			m_Lbl_AwardMoney.text = string.Format("x{0}", fuben.FirstGold);
			// Kept for OnPataPassOne, which copies them into DataStatistics.
			AwardJinBi = fuben.FirstGold;
			AwardJingYan = fuben.FirstExp;
		}


		int mapCode = Global.Data.roleData.MapCode;
		int curLayerIndex = GetStepByID(mapCode);//计算当前层数
		// Rounds down to a multiple of five and adds five, so floor 7 gives 10 and floor 10 gives
		// 15; the result never equals the current floor.
		int nextBossLayerIndex = (curLayerIndex - (curLayerIndex % BOSS_LEVEL_STEP)) + BOSS_LEVEL_STEP;//计算下一个boss层数
        
		int minLayerIndex = GetStepByID(ConfigSystemParam.GetPataIndexRange()[0]);
		int maxLayerIndex = GetStepByID(ConfigSystemParam.GetPataIndexRange()[1]);
		// Compares map codes, not floors. UpdateOneSec uses this flag to choose the auto-leave
		// text over the next-floor text.
		_isLastLevel = mapCode >= ConfigSystemParam.GetPataIndexRange()[1];//当进入最后一个副本的时候不再处理

		//检查下一层是否能够挑战
		if (nextBossLayerIndex >= minLayerIndex && nextBossLayerIndex <= maxLayerIndex)
		{
			m_NextTarget.SetActive(true);
			m_Lbl_InfoNext.text = string.Format(Localization.Get("STR_TONGGUANCENGKEHUODE5508"), nextBossLayerIndex);

			// Map code of the next boss floor, offset from the current map code by the floor
			// difference, e.g. map code 6 (floor 7) looks up map code 9, which is floor 10.
			FubenMapVO nextFubenItem = ConfigVO<FubenMapVO>.Instance.GetData(mapCode + (nextBossLayerIndex - curLayerIndex));//转换为下标
			List<GoodsData> goodsList = UIHelper.ParseRewardGoodsList(nextFubenItem.FirstGoodsID);
			if (goodsList != null)
			{
				if (goodsList.Count >= 1)
				{
					m_GoodsIconLeft.SetActive(true);

					// Builds an icon for the good and parents it under the left slot.
					GoodsIcon leftIcon = GetGoodsIcon(goodsList[0]);
					leftIcon.SetIconParent(m_GoodsIconLeft.transform);
				}
				else
				{
					// With no goods, the first next-floor label is hidden. The icon slots are only
					// switched on here, never off.
					m_Lbl_InfoExpNext.gameObject.SetActive(false);
				}

				if (goodsList.Count >= 2)
				{
					m_GoodsIconRight.SetActive(true);

					GoodsIcon rightIcon = GetGoodsIcon(goodsList[1]);
					rightIcon.SetIconParent(m_GoodsIconRight.transform);
				}
				else
				{
					m_Lbl_InfoMoneyNext.gameObject.SetActive(false);
				}
			}
		}
		else
		{
		  m_NextTarget.SetActive(false);
		}
	}

	//判断是否有下一层可进入
	public bool IsHavePataNextIndex(out int resultCode)
	{
		// Result codes: 0 means the next floor can be entered; 1 means the requirements are met
		// but the next map code is outside the range; 2 means the list is not loaded or the
		// requirements are not met.
		if (null == m_AllVoList)
		{
			resultCode = 2;
			return false;
		}
		int curLayerIndex = Global.Data.roleData.MapCode;
		curLayerIndex++;
		FuBenVO fuBenVO = null;
		// If several entries share the map code, the last one is used. With no match the
		// requirements stay at zero, so any role meets them.
		for (int i = 0; i < m_AllVoList.Count; ++i)
		{
			if (m_AllVoList[i].MapCode == curLayerIndex)
			{
				fuBenVO = m_AllVoList[i];
			}
		}
		int needZhuanSheng = 0;
		int needLevel = 0;
		if (fuBenVO != null)
		{
			needZhuanSheng = fuBenVO.MinZhuanSheng;
			needLevel = fuBenVO.MinLevel;
		}

		if (Global.Data.roleData.ChangeLifeCount >= needZhuanSheng && Global.Data.roleData.Level >= needLevel)
		{
			if (curLayerIndex >= ConfigSystemParam.GetPataIndexRange()[0] && curLayerIndex <= ConfigSystemParam.GetPataIndexRange()[1]) //符合范围
			{
				resultCode = 0;
				return true;
			}
			else
			{
				resultCode = 1;
				return false;
			}
		}
		else
		{
			resultCode = 2;
			return false;
		}
	}

	#endregion
   
	#region 私有方法

	//每秒更新倒计时，结束时执行回调
	void UpdateOneSec()
	{
		//倒计时
		if (CurrentTimes > 0)
		{
			// Decrements first, so the label shows the seconds that remain after this tick.
			CurrentTimes--;
			m_LblTimeTic.text = m_LblState.text + "[7ae47a]" + UIHelper.FormatSecs1(CurrentTimes);
			// The enter-next label updates only while the pass panel is showing.
			if (m_PassPanel.activeSelf && m_LableJinRuValue.isActiveAndEnabled)
			{
				m_LableJinRuValue.text = "[8dacc8]" + (_isLastLevel ? Localization.Get("STR_YITONGGUANZIDONGTUI5509") : Localization.Get("STR_JINRUXIACENGSHIJIAN115")) + "[-]" + UIHelper.FormatSecs(CurrentTimes);
			}
		}
		else
		{
			// At zero the callback runs once and is then cleared, so later ticks at zero do
			// nothing further.
			if (m_TimeOverCallBack != null)
			{
				m_TimeOverCallBack();
				m_TimeOverCallBack = null;
			}
		}
	}

	#endregion

	#region 公共定义的方法

	public static int GetStepByID(int fubenID)
	{
		// For example, 10006 gives floor 7.
		return fubenID % 10000 + 1; //这里由于从0开始计数，故加上1
	}

	//判断是否为的第几层为boss层
	public static bool IsBossStep(int fubenID)
	{
		int step = GetStepByID(fubenID);
		// For example, 10004 is floor 5 and a boss floor, while 10005 is floor 6 and is not.
		return step > 0 && (step % BOSS_LEVEL_STEP == 0);
	}

	#endregion
	//数据属性
	private int AwardJinBi;//服务器提供的只是通关一层给的经验 剥离出来
	private int AwardJingYan;//服务器提供的只是通关一层给的经验 剥离出来
	private bool _isLastLevel;//是否为最后一关
}
