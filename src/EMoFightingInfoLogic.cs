/*
 * Drives the in-instance info window for timed activity scenes: a countdown, wave and kill
 * progress, a top-three score ranking and a queued experience readout. Server packets and game
 * code call the public methods (SceneInit, UpdateScore, HandleRankData, ShowPickUpPanel and
 * others), which write into labels that InitializeComponent looks up by name. Because of that, the
 * SceneCode setter and those methods need the window to be loaded first. Update runs the shared
 * clock: it drains the experience queue one entry per frame and, about every half second, redraws
 * the countdown from CurrentTimes and starts the entry countdown or the time-up hint.
 * ShowCopyJieSuan stamps startJieSuanTime, which freezes that clock until OnLeaveMap clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;

public class EMoFightingInfoLogic : SelroRel
{
	/// <summary>
	/// 注册网络通信处理函数: the ranks reach the window while it is open.
	/// </summary>
	protected override void RegisterSocketEvent()
	{
		base.RegisterSocketEvent();
		// The whole byte payload is deserialized as one list of rank entries and passed to
		// HandleRankData while the window is registered.
		RegisterObserver((int)TCPGameServerCmds.CMD_DAIMON_RANKLIST, e => HandleRankData(DataHelperEx.BytesToObject<List<ArenaBattleRankData>>(e.bytesData, 0, e.bytesData.Length)));
	}

	/// <summary>
	/// Child object names that InitializeComponent looks up. Each must match the loaded prefab
	/// exactly, including the trailing space in jiFenStatic.
	/// </summary>
	private const string Btn_Leave       = "Btn_Leave";
	private const string Btn_Hide       = "Btn_Hide";
	private const string Lbl_Info1       = "Lbl_Info1";  
	private const string Lbl_Info2       = "Lbl_Info2";  
	private const string Lbl_Info3       = "Lbl_Info3";  
	private const string Lbl_Info4       = "Lbl_Info4";
	private const string LblTimeTic       = "LblTimeTic";
	private const string LblState       = "LblState";
	private const string Lbl_ThirdInfo1 = "Lbl_ThirdInfo1";
	private const string Lbl_ThirdInfo2 = "Lbl_ThirdInfo2";
	private const string Lbl_ThirdInfo3 = "Lbl_ThirdInfo3";
	private const string TimePanel = "TimePanel";
	private const string InfoPanel = "InfoPanel";
	private const string TweenPositon = "TweenPositon";
	private const string CoinExpTip = "CoinExpTip";
	private const string PickupLabel = "PickupLabel";
	private const string PickupPanel = "PickupPanel";
	private const string BossComing = "BossComing";
	private const string title = "title";
	private const string MyInfo = "MyInfo";
	private const string jiFenStatic = "jiFenStatic ";
	private const string Info1 = "Info1";
	private const string Info2 = "Info2";
	private const string info3 = "Info3";
	private const string old = "old";
	private const string New = "New";
	private const string ExpValue = "ExpValue";
	
	private TMButton m_Btn_Leave;
	private TMButton m_Btn_Hide;
	private UILabel m_Lbl_Info1;
	private UILabel m_Lbl_Info2;
	private UILabel m_Lbl_Info3;
	private UILabel m_Lbl_Info4;
	private UILabel m_LblTimeTic;
	private UILabel m_LblState;
	private UILabel m_Lbl_ThirdInfo1;
	private UILabel m_Lbl_ThirdInfo2;
	private UILabel m_Lbl_ThirdInfo3;
	private UILabel m_ExpValue;
	private GameObject m_TimePanel;
	public  GameObject m_InfoPanel;
	private GameObject m_TweenPositon;
	private CoinExpTip m_CoinExpTip;
	private UILabel m_PickupLabel;
	private GameObject m_PickupPanel;
	private GameObject m_BossComing;
	private UILabel m_title;
	private GameObject m_MyInfo;
	/// <summary>
	/// The three rank rows. Children 0, 1 and 2 of each row are the rank, name and score labels,
	/// and child 3 is the head icon.
	/// </summary>
	private GameObject[] Infos;
	private GameObject m_Info1;
	private GameObject m_Info2;
	private GameObject m_Info3;
	private UILabel m_jiFenStatic;
	private GameObject m_old;
	private GameObject m_New;
	private TweenPosition PanelTween;
	private TweenPosition ButtonTween;
	/// <summary>
	/// Deadline in whole seconds on the same scale as GetCorrectLocalTime() / 1000. Update
	/// subtracts the current time from it to get the seconds left.
	/// </summary>
	private long    CurrentTimes = 0;
	private int     EndTimes;
	/// <summary>
	/// Phase code from SceneInit. 2 is the entry wait, and 3 and 4 show the leave-time text. The
	/// leave button asks for confirmation below 4.
	/// </summary>
	private int     CurrentState = 0;
	/// <summary>
	/// Last leftNum whose wave text was shown, so each wave's hint appears once.
	/// </summary>
	private int     curleftNum = 0;
	private SceneUIClasses m_SceneCode = SceneUIClasses.Demon;
	private List<ArenaBattleRankData> allEmoList;
	private bool hasShowBossComing = false;
	private bool showStartCount = false;
	public SceneUIClasses SceneCode
	{
		get { return m_SceneCode; }
		// Reads m_old, m_New and the panels, so it must only be set after InitializeComponent has
		// run. Scene codes other than the three handled here only switch the old/new layout.
		set {
			m_SceneCode = value;
			m_old.SetActive(true);
			m_New.SetActive(false);
			if (value == SceneUIClasses.Demon)
			{
				m_old.SetActive(false);
				m_New.SetActive(true);
				m_TimePanel.SetActive(true);
				m_InfoPanel.SetActive(true);
				m_CoinExpTip.gameObject.SetActive(false); 
                

			}
			else if (value == SceneUIClasses.GuZhanChang)
			{
				m_TimePanel.SetActive(true);
				m_InfoPanel.SetActive(true);
				m_CoinExpTip.gameObject.SetActive(true); 
			}
			else if (value == SceneUIClasses.MainCity)
			{
				m_TimePanel.SetActive(true);
				m_InfoPanel.SetActive(false);
				m_CoinExpTip.gameObject.SetActive(false);
			}
		}
	}
	public CoinExpTip Tip
	{
		get
		{
			return m_CoinExpTip;
		}
	}

    public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_EMoFightingInfo;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
	}

    private System.Collections.Generic.List<long> expList = new System.Collections.Generic.List<long>();
	private long curExp = 0;
	public bool isStartPlay = false;

	/// <summary>
	/// An already open window is closed first, so its state resets and the UI is loaded again.
	/// </summary>
	public override void Open()
	{
		if (isOpen()) { Close(); }
		
		base.Open();
		
		this.LoadUIByPath(UIConst.UI_ACTIVITY_EMOINFO_PATH);
		
		this.OpenForm();
	}

	protected override void OnUILoadFinish(bool bSuccess)
    {
		// Only the Demon scene asks for the rank list. The reply arrives through the observer in
		// RegisterSocketEvent.
		if (this.SceneCode == SceneUIClasses.Demon)
        {
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_DAIMON_RANKLIST, Global.Data.roleData.RoleID.ToString());
        }
    }
	/// <summary>
	/// Clears the timer, phase, experience and leave-hint state and hides the boss warning, so a
	/// reopened window starts fresh.
	/// </summary>
	public override void Close()
	{   
        isShowLeavel = false;
        this.isStartPlay = false;
        this.curExp = 0;

	    this.CurrentTimes = 0;
		this.CurrentState = 0;
		if (null != aTmUIPanel)
        {
            aTmUIPanel.StopAllCoroutines();
        }
		ShowBossComing(false);
		base.Close();
	}
	protected bool isShowPickPanel = false;
	/// <summary>
	/// A failed load closes the window. Otherwise it binds the widgets, then wires the leave
	/// button: in Demon or GuZhanChang before phase 4 it asks for confirmation before running the
	/// leave script, and otherwise it leaves at once. It also wires the hide button, which treats a
	/// panel x above -10 as shown, tweens forward to hide and flips the arrow. If the task box is
	/// open, its delegate slides this panel too. It then resets the phase and boss-warning flag and
	/// queries activity info.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{
		if (!bSuccess)
		{
			Close();
			return;
		}
		m_Btn_Leave = GetTMButton(Btn_Leave);
		m_Btn_Hide = GetTMButton(Btn_Hide);
		m_Lbl_Info1 = GetLabel(Lbl_Info1);
		m_Lbl_Info2 = GetLabel(Lbl_Info2);
		m_Lbl_Info3 = GetLabel(Lbl_Info3);
		m_Lbl_Info4 = GetLabel(Lbl_Info4);
		m_LblTimeTic = GetLabel(LblTimeTic);
		m_LblState = GetLabel(LblState);
		m_Lbl_ThirdInfo1 = GetLabel(Lbl_ThirdInfo1);
		m_Lbl_ThirdInfo2 = GetLabel(Lbl_ThirdInfo2);
		m_Lbl_ThirdInfo3 = GetLabel(Lbl_ThirdInfo3);
		m_ExpValue = GetLabel(ExpValue);
		m_TimePanel = GetGameObject(TimePanel);
		m_InfoPanel = GetGameObject(InfoPanel);
		m_TweenPositon = GetGameObject(TweenPositon);
		m_CoinExpTip = GetGameObject(EMoFightingInfoLogic.CoinExpTip).GetComponent<CoinExpTip>();
		PanelTween = m_TweenPositon.GetComponent<TweenPosition>();
		ButtonTween = m_Btn_Hide.GetComponent<TweenPosition>();
		m_PickupLabel = GetLabel(PickupLabel);
		m_PickupPanel = GetGameObject(PickupPanel);
		m_BossComing = GetGameObject(BossComing);
		m_title = GetLabel(title);
		m_MyInfo = GetGameObject(MyInfo);
		m_Info1 = GetGameObject(Info1);
		m_Info2 = GetGameObject(Info2);
		m_Info3 = GetGameObject(info3);
		Infos = new GameObject[3] { m_Info1, m_Info2, m_Info3};
		m_jiFenStatic = GetLabel(jiFenStatic);
		m_old = GetGameObject(old);
		m_New = GetGameObject(New);

		m_Btn_Leave.MouseLeftButtonUp = new ButtonUpEventHandler(
			(GameObject s) =>
			{
				if (this.SceneCode == SceneUIClasses.Demon || this.SceneCode == SceneUIClasses.GuZhanChang)
				{
					if (this.CurrentState < 4)
					{
						TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"),
							new UIEventListener.VoidDelegate(delegate(GameObject sv)
							{
								GameInstance.Game.SpriteRunNPCScript(1000000, 10);
								this.Close();
                                    }), null, string.Empty, string.Empty, true);
					}
					else
					{
						GameInstance.Game.SpriteRunNPCScript(1000000, 10);
						this.Close();
					}
				}
				else if (this.SceneCode == SceneUIClasses.MainCity)
				{
					GameInstance.Game.SpriteRunNPCScript(1000000, 10);
					this.Close();
				}   
	
			});
		
		

		hasShowBossComing = false;
		this.m_LblState.text = string.Empty;
		this.m_Lbl_Info3.text = string.Empty;
		this.CurrentTimes = 0;
		this.CurrentState = 0;

		m_jiFenStatic.text = Localization.Get("STR_JIFEN1058");

		m_Btn_Hide.MouseLeftButtonUp = new ButtonUpEventHandler((GameObject s) =>
			{
				if (PanelTween.transform.localPosition.x> -10)
				{
					PanelTween.PlayForward();
					ButtonTween.PlayForward();
					m_Btn_Hide.target.flip = UIBasicSprite.Flip.Horizontally;
				
				}
				else
				{
					PanelTween.PlayReverse();
					ButtonTween.PlayReverse();
					m_Btn_Hide.target.flip = UIBasicSprite.Flip.Nothing;
				}
				
			});

		TaskBoxMiniUILogic curPanel = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
		if (curPanel != null && curPanel.isOpen())
		{
			curPanel.fuBenDelegate = delegate()
			{
				if (PanelTween == null)
				{
					return;
				}
				Debug.Log("dddddddddddddddddddddddddddddddd  " + Global.GetMapSceneUIClass(-1));
				if (!curPanel.isOpenPanel && PanelTween.transform.localPosition.x > -10)
				{
					PanelTween.PlayForward();
				}
				else
				{
					PanelTween.PlayReverse();
				}
			};
		}

		GameInstance.Game.QueryActivitySomeInfo(2);

	}

	/// <summary>
	/// Sets the phase label and a new deadline. For example, leftSecs 30 at a GetCorrectLocalTime
	/// of 1,000,000 gives CurrentTimes 1030, and the label shows the formatted 30 seconds.
	/// </summary>
	public void SceneInit(int type, int leftSecs)
	{
		CurrentState = type;
		if (type == 2)
		{
			m_LblState.text = Localization.Get("STR_RUCHANGSHIJIAN4997");
		}
		else if (type == 3)
		{
			m_LblState.text = Localization.Get("STR_LIKAISHIJIAN4998");
			m_Lbl_Info3.text = UIConst.Color_Str_Normal + Localization.Get("STR_JIFEN1058") + "[-]";
		}
		else if (type == 4)
		{
			m_LblState.text = Localization.Get("STR_LIKAISHIJIAN4998");
		}
		CurrentTimes = leftSecs + Global.GetCorrectLocalTime() / 1000;
		m_LblTimeTic.text = UIHelper.FormatSecs1(leftSecs, ":");
	}

    // 处理rank 的data
	public void HandleRankData(List<ArenaBattleRankData> emoList)
    {
		// The reference is kept and redrawn at once, and later RefreshRank calls reuse it.
		allEmoList = emoList;
		this.RefreshRank();
    }

	private void RefreshStaticInfo()
	{
		// Only in the entry phase are the rows reset to dashes with icons hidden and the name
		// label recentred.
		if (CurrentState == 2)
		{
			for (int i = 0; i < 3; i++)
			{
				Infos[i].transform.GetChild(3).gameObject.SetActive(false); ;
				Infos[i].transform.GetChild(0).GetComponent<UILabel>().text = "[fff1d4]-[-]";
				Infos[i].transform.GetChild(1).GetComponent<UILabel>().text = "[fff1d4]-[-]";
				Infos[i].transform.GetChild(1).localPosition = new Vector3(-7f, 0f, 0f);
				Infos[i].transform.GetChild(2).GetComponent<UILabel>().text = "[fff1d4]-[-]";
			}
		   
		}
	
	}
	

	private void RefreshRank()
	{
		// Fills exactly three rows from the first three list entries. Rows past the list length,
		// or every row when the list is null or empty, are blanked with the icon hidden.
		for (int i = 0; i < 3; i++)
		{
			if (allEmoList != null && allEmoList.Count > 0 && allEmoList.Count > i)
			{

				string roleName = string.Empty;
				// A name with exactly one dot keeps its second part, so "7.Name" becomes "Name".
				// Names with no dot or several dots stay whole. The player's own name is trimmed
				// the same way before comparing.
				string[] tempArray = allEmoList[i].RoleName.Split('.');
				if (tempArray.Length == 2)
				{
					roleName = tempArray[1];
				}
				else
				{
					roleName = allEmoList[i].RoleName;
				}
				string roleName2 = string.Empty;
				string[] tempArray2 = Global.Data.roleData.RoleName.Split('.');
				if (tempArray2.Length == 2)
				{
					roleName2 = tempArray2[1];
				}
				else
				{
					roleName2 = Global.Data.roleData.RoleName;
				}

				// The player's own row is drawn in green. Other rows use the normal light colour.
				if (roleName.Equals(roleName2))
				{
					// 如果属于我→→同服同名，以前名字多了一个点i
					Infos[i].transform.GetChild(0).GetComponent<UILabel>().text = "[3eb431]" + allEmoList[i].Rank + "[-]";
					Infos[i].transform.GetChild(1).GetComponent<UILabel>().text = "[3eb431]" + roleName + "[-]";
					Infos[i].transform.GetChild(2).GetComponent<UILabel>().text = "[3eb431]" + allEmoList[i].Score + "[-]";
					Infos[i].transform.GetChild(3).gameObject.SetActive(true);
					Infos[i].transform.GetChild(3).GetComponent<ShowNetImage>().URL = PathUtils.GetOccupationHeadIcon((int)Global.CalcOriginalOccupationID(allEmoList[i].Occupation));
				 

				}
				else
				{
					Infos[i].transform.GetChild(3).gameObject.SetActive(true);
					Infos[i].transform.GetChild(0).GetComponent<UILabel>().text = "[fff1d4]" + allEmoList[i].Rank + "[-]";
					Infos[i].transform.GetChild(1).GetComponent<UILabel>().text = "[fff1d4]" + roleName + "[-]";
					Infos[i].transform.GetChild(2).GetComponent<UILabel>().text = "[fff1d4]" + allEmoList[i].Score + "[-]";

					Infos[i].transform.GetChild(3).GetComponent<ShowNetImage>().URL = PathUtils.GetOccupationHeadIcon((int)Global.CalcOriginalOccupationID(allEmoList[i].Occupation));
				}
			 
			}
			else
			{
				Infos[i].transform.GetChild(3).gameObject.SetActive(false);
				Infos[i].transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
				Infos[i].transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
				Infos[i].transform.GetChild(2).GetComponent<UILabel>().text =  string.Empty;
			}
		}
	}

	private void ShowBossComing(bool show = true)
	{
		if (show)
		{
			// The warning plays at most once until InitializeComponent clears hasShowBossComing,
			// and it is skipped while already visible.
			if (m_BossComing.activeSelf || hasShowBossComing)
			{
				return;
			}

			hasShowBossComing = true;
			m_BossComing.SetActive(true);
			TweenColor tw = m_BossComing.GetComponent<TweenColor>();
			// Earlier finish callbacks are cleared so only one deactivate handler is attached
			// before the tween replays from its start.
			if (tw != null && tw.enabled)
			{
				if (tw.onFinished == null)
				{
					tw.onFinished = new System.Collections.Generic.List<EventDelegate>();
				
				} 
				else
				{
					tw.onFinished.Clear();
				}

				tw.AddOnFinished(delegate()
				{
					m_BossComing.SetActive(false);
				});
				tw.ResetMFactor();
				tw.PlayForward();
			}
		}
		else
		{
			if (!m_BossComing.activeSelf)
			{
				return;
			}
		
			TweenColor tw = m_BossComing.GetComponent<TweenColor>();
			// Hiding destroys the TweenColor component itself, and the object is deactivated only
			// when an enabled tween was found.
			if (null != tw && tw.enabled)
			{
				UnityEngine.Object.Destroy(tw);
				m_BossComing.SetActive(false);
			}
		}
	}

	private DemonVO GetDataString()
	{
		// Returns the first entry whose inclusive MinLevel..MaxLevel range holds the role's level,
		// or null when none match or no data is loaded.
		ListView<DemonVO> datas = DemonVO.GetAllData();
		if (datas == null)
		{
			return null;
		}

		for (int i = 0; i < datas.Count; i++)
		{
			DemonVO one = datas[i];
			int minLevel = one.MinLevel;
			int maxLevel = one.MaxLevel;
			int nCurrentLevel = Global.Data.roleData.Level;
			if (nCurrentLevel <= maxLevel && nCurrentLevel >= minLevel)
			{
				return one;
			}
		}

		return null;
	}

	private int GetTotalBoCi()
	{
		ListView<DemonVO> datas = DemonVO.GetAllData();
		if (datas == null)
		{
			return 0;
		}
		else
		{
			for (int i = 0; i < datas.Count; i ++)
			{
				DemonVO one = datas[i];
				// The wave count is the number of '|'-separated monster IDs in the entry whose ID
				// equals the current map code. Three IDs give 3 waves, and an unmatched map gives
				// 0.
				if (Global.Data.roleData.MapCode == one.ID)
				{
					string monsterId = one.MonsterID;
					return (monsterId.Split('|').Length);
				}
			}
		}

		return 0;
	}

	public void UpdateScore(int leftNum, int killedCount, int NeedKill, int Score)
	{
         
		// Outside the entry phase this shows kill hints, wave progress and score. In the entry
		// phase only the title and a score placeholder change.
		if (CurrentState != 2)
		{
			int numKill = NeedKill - killedCount;
			// A hint appears when 10, 5, 3, 2 or 1 kills remain. The 10-left hint passes 3 as the
			// display argument, and the others pass 1.
			if (numKill == 1 || numKill == 2 || numKill == 3 || numKill == 5 || numKill == 10)
			{
				SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_BENBOSHENGYU5061") + numKill + Localization.Get("STR_ZHIGUAI5062"), numKill == 10 ? 3 : 1);
			}



			m_Lbl_Info1.text = UIConst.Color_Str_Normal + Localization.Get("STR_SHENGYULUNSHU5063") + "[-]" + UIConst.Color_Str_Yellow + leftNum + "[-]";
			m_Lbl_Info2.text = UIConst.Color_Str_Normal + Localization.Get("STR_BENLUNJIBAIGUAIWU275") + "[-]" + UIConst.Color_Str_Yellow + killedCount + "/" + NeedKill + "[-]";
			string str = GetDataString() == null ? string.Empty : GetDataString().Text;
			if (!string.IsNullOrEmpty(str))
			{
				string[] textArray = str.Split('|');
				// The per-wave text is chosen by how many waves have passed. With five texts and
				// leftNum 3, nIndex is 2, so textArray[1] is shown once for that wave.
				int nIndex = textArray.Length - leftNum;
				if (nIndex > 0 && nIndex < str.Length && leftNum != curleftNum)
				{
					curleftNum = leftNum;
					SystemHelpPart.ShowHintTextNoTarget(true, textArray[nIndex - 1], 3);
				}
			}

			// A negative score leaves the score labels as they were.
			if (Score >= 0)
			{
				this.m_Lbl_Info4.text = UIConst.Color_Str_Yellow + Score.ToString() +"[-]";
			}
			// 设置title
			this.m_title.text = Localization.Get("STR_DI628") + (this.GetTotalBoCi() - leftNum) + "/" + this.GetTotalBoCi() + Localization.Get("STR_BO5065") + killedCount + "/" + NeedKill + ")";
			if (Score >= 0)
			{
				this.m_MyInfo.transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("STR_WODEJIFEN5066") + Score + "[-]";
			}
		}
		else
		{
			// 设置title
			this.m_title.text = Localization.Get("STR_DI5067") + this.GetTotalBoCi() + Localization.Get("STR_BO5065") + killedCount + "/" + NeedKill + ")";

			this.m_MyInfo.transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("STR_WODEJIFEN5068");
		}


	}

	/// <summary>
	/// Waiting state: only the player count is shown, and the other info labels are cleared.
	/// </summary>
	public void ShowWaitingSateInfo(int count)
	{
		this.m_Lbl_Info1.text = UIConst.Color_Str_Normal + Localization.Get("STR_DANGQIANRENSHU5069") + "[-]" + UIConst.Color_Str_Yellow + count + "[-]";
		this.m_Lbl_Info2.text = string.Empty;
		this.m_Lbl_Info3.text = string.Empty;
		this.m_Lbl_Info4.text = string.Empty;
	}

	public void DisplayEndInfo(int selfScore)
	{
	}

	public void ShowShiLianZhiDiInfo()
	{
		// The setter runs first and turns the coin/exp tip on. It is hidden again together with
		// the info panel after Init.
		SceneCode = SceneUIClasses.GuZhanChang;
		GameInstance.Game.SendRequestShiLianZhiDiTime();
		m_CoinExpTip.Init(true);

		if (this.SceneCode == SceneUIClasses.GuZhanChang)
		{
			m_CoinExpTip.gameObject.SetActive(false);
			m_InfoPanel.SetActive(false);
		}
	}
	public void RefreshTime()
	{
		List<int> allGuMuMapList = Global.GetGuMuMapList();
		// Uses the limit time of the first map in the GuMu list, so that list must hold at least
		// one entry.
		this.CurrentTimes = Global.GetMapLimitTime(allGuMuMapList[0]) + (Global.GetCorrectLocalTime() / 1000);
		this.m_LblState.text = Localization.Get("STR_SHENGYUSHIJIAN2942");

	}
	public void RefreshExp(long exp)
	{
		this.m_CoinExpTip.SetNum(exp);
	}
    public void RefreshExpUI(long addExp)
    {
        // Non-positive gains still queue the current total unchanged. Gains of 100 then 50 queue
        // [100, 150], which Update shows in that order.
        if (addExp > 0)
        {
            curExp += addExp;
        }
        expList.Add(curExp);
    }

    /// <summary>
    /// Lets Update start draining the experience queue. Update clears the flag once the queue is
    /// empty.
    /// </summary>
    public void StartPlay()
    {
        this.isStartPlay = true;
    }

	private bool isShowLeavel = false;
	public void ShowPickUpPanel(ActivityJieSuanData fuBenTongGuanData)
	{
	 
		if (null != fuBenTongGuanData)
		{
			// The settlement window opens two seconds later, and only once per call.
			UIHelper.DelayInvokeOnlyOnce(2f, delegate (object s, EventArgs e)
			{
				ShowCopyJieSuan(fuBenTongGuanData);
			});
		}
	}
	private float pickTime;
	private ActivityJieSuanData curFuBenTongGuanData;

	private float tmpNum = 0;
	public override void Update(float deltaTime)
	{
		// Shows one queued total per frame, oldest first.
		if (isStartPlay && expList != null && expList.Count > 0)
		{
			long expValue = expList[0];
			RefreshExp(expValue);
			expList.RemoveAt(0);
		}
		else
		{
			isStartPlay = false;
		}


		// Time work runs once deltaTime has summed past 0.5 seconds, then the sum resets.
		if (tmpNum >= 0.5f)//0.5秒
		{
			// While a settlement is shown the countdown freezes. Because tmpNum is not reset, this
			// check runs every frame until OnLeaveMap clears startJieSuanTime.
			if (this.startJieSuanTime > 0)
				return;

			long secondsLeft = this.CurrentTimes - Global.GetCorrectLocalTime() / 1000;
			if (secondsLeft > 0)
			{
				this.m_LblTimeTic.text = UIHelper.FormatSecs1(secondsLeft, ":");
				// In the entry phase a single countdown starts at 3 seconds or less. When it ends
				// it shows the level entry's start text and turns on auto fight.
				if (secondsLeft <= 3 && CurrentState == 2 && !showStartCount)
				{
					showStartCount = true;
					SystemHelpPart.Countdown((int)secondsLeft, delegate (object s, EventArgs e)
					{
						SystemHelpPart.ShowHintTextNoTarget(true, GetDataString() == null ? string.Empty : GetDataString().StartText, 3);
						Global.Data.GameScene.StartAutoFight(-1);
					}, true);
				}
					

			}
		
            // In the Demon leave phase, when a second or less is left, the time-up hint is shown
            // once per window life. It is skipped while the settlement panel is open.
            if (secondsLeft <= 1 && SceneCode == SceneUIClasses.Demon && (!isShowLeavel && !isShowPickPanel && CurrentState == 3))
			{
				CopyJieSuanUILogic curJieSuanPanel = GameUIFrameLogic.GetInstance().
							GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
				if (curJieSuanPanel == null || !curJieSuanPanel.isOpen())
				{
					isShowLeavel = true;
					SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_SHIJIANYIDAOWEITONG5070"), 3);
				}

			}
			tmpNum = 0;
		}
		else
		{
			tmpNum += deltaTime;
		}
		
			
	}

	long startJieSuanTime = 0;

	public void OnLeaveMap()
	{
		// Pushes the deadline forward by the GetCorrectLocalTime difference since the settlement
		// began. Clearing the stamp then resumes Update's timer.
		CurrentTimes += Global.GetCorrectLocalTime() - this.startJieSuanTime;
		startJieSuanTime = 0;
	}

	void ShowCopyJieSuan(ActivityJieSuanData fuBenTongGuanData)
	{
		if (null != fuBenTongGuanData)
		{
			TMUITool.UI(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, true, false,true,true, null);

			CopyJieSuanUILogic curJieSuanPanel = GameUIFrameLogic.GetInstance().
					GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
			
			if (curJieSuanPanel.isOpen())
			{
				
				JieSuanData data = new JieSuanData();
				// A non-zero IMyAwardParam1 means a win, and only then are the item rewards parsed
				// from SMyAwardParam1.
				data.IsWin = System.Convert.ToInt32(fuBenTongGuanData.IMyAwardParam1) == 0 ? false : true;
				data.JingYanRewardNum = System.Convert.ToInt32(fuBenTongGuanData.IMyAwardParam2);
				data.JinBiRewardNum = System.Convert.ToInt32(fuBenTongGuanData.IMyAwardParam3);
				DataStatistics.g_GetExp = data.JingYanRewardNum;
				DataStatistics.g_GetMoney = data.JinBiRewardNum;
				DataStatistics.g_GetMoney2 += data.JinBiRewardNum;


				// The DemonExp parameter is comma-separated. Its first two values are the double
				// and triple reward costs checked against UserMoney below.
				string[] items = ConfigSystemParam.GetSystemParamByName("DemonExp", true).Split(',');
				data.ShuangBeiXiaoHaoZuanShiNum = Global.SafeConvertToInt32(items[0]);
				data.SanBeiXiaoHaoZuanShiNum = Global.SafeConvertToInt32(items[1]);

				data.CenterBtnName = Localization.Get("STR_LINGQUJIANGLI2395");
				data.ActivityData = fuBenTongGuanData;
				if (System.Convert.ToInt32(fuBenTongGuanData.IMyAwardParam1) != 0)
				{
					data.ItemRewardList = UIHelper.ParseRewardGoodsList(
						fuBenTongGuanData.SMyAwardParam1, 0, int.MaxValue);
				}

				data.OneBtnCallBack = delegate(int ss)
				{
					// Choices above 1 are checked against the player's currency: an unaffordable
					// double (2) or triple (3) opens the top-up guide and stops. Otherwise a
					// confirmation box sends the claim. Choice 1 or lower claims directly.
					if (ss > 1)
					{
						if (ss == 2)
						{
							if (data.ShuangBeiXiaoHaoZuanShiNum > Global.Data.roleData.UserMoney)
							{
								// 弹出充值提示
								Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
								return;
							}
						}
						else if (ss == 3)
						{
							if (data.SanBeiXiaoHaoZuanShiNum > Global.Data.roleData.UserMoney)
							{
								// 弹出充值提示
								Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
								return;
							}
						}

						TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOULINGQUDUOBEI5071"),
							new UIEventListener.VoidDelegate(delegate(GameObject g)
							{
								GameInstance.Game.SpriteGetDaimonSquareAwardCmd(ss);
							}), null, MsgBoxUILogic.MsgBoxBtnType.IsGetDouble,
								40,
								data.ShuangBeiXiaoHaoZuanShiNum,
								string.Empty,
								string.Empty);
					}
					else
					{
						GameInstance.Game.SpriteGetDaimonSquareAwardCmd(ss);
					}
				};
				curJieSuanPanel.ShowJieSuanPanelType4(data);

				// The stamp makes Update skip its timer until OnLeaveMap runs.
				startJieSuanTime = Global.GetCorrectLocalTime();
			}
		}
	
	
	}

	/// <summary>
	/// Plain holder for a rank level, role name and score, with no behaviour of its own.
	/// </summary>
	public class EMORankData
	{
		public int rankLevel;
		public string roleName;
		public int jiFen;
	}
}
