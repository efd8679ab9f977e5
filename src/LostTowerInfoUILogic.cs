/*
 * Drives the info window for the lost-tower activity and keeps static per-dungeon wave counts read
 * from a table. InitLostTowerData (static) parses the table into FubenID2Wave, mapping each
 * FuBenID to the number of '|'-separated entries in MonstersRefreshTime. The instance takes
 * LostTowerFightingData snapshots and fills the title and counts. It reloads its countdowns on
 * status, wave or reconnect changes, and keeps the dungeon ID in the static FuBenID until Close
 * resets it. Update ticks UpdateOneSec about once a second; that runs the fight-end countdown and
 * switches between the treasure timer and the all-open marker. CheckReconnectState flags an open
 * window so that the next snapshot reloads both timers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using Mellalia.Contract;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using Server.Tools;
using Server.Data;
using Mellalia.Xml;

public class LostTowerInfoUILogic : SelroRel
{
    /// <summary>
    /// Filled by InitLostTowerData; keys are dungeon IDs and values are wave counts from the table.
    /// </summary>
    public static Dictionary<int, int> FubenID2Wave = new Dictionary<int, int>();
    /// <summary>
    /// Dungeon of the current window, set from each non-null snapshot and reset to 0 on Close; it
    /// can be read without an instance.
    /// </summary>
    public static int FuBenID = 0;
    
    public static void InitLostTowerData()
    {
        // The table name is lowercased before it is loaded from the GameRes bundle; a null root or
        // an empty list leaves the dictionary as it is.
        XElement root = TableUtil.LoadXElementFromAssetBundle("LostTower.xml".ToLower(),"GameRes");
        List<XElement> items = null;
        if (root != null)
        {
            items = root.ElementsList("LostTower");
        }
        if(items != null && items.Count > 0 )
        {
            for(int i=0;i< items.Count; i++)
            {
                XElement item = items[i];
                // A missing FuBenID attribute gives key -1, and a repeated ID overwrites the
                // earlier entry.
                int fubenID = item.GetAttributeInt("FuBenID", -1);

                string monsterRefreshTimesStr = item.GetAttributeStr("MonstersRefreshTime");
                // The wave count is the number of '|' pieces; for example, "10|20|30" gives 3.
                int monsterCount = monsterRefreshTimesStr.Split('|').Length;
                FubenID2Wave[fubenID] = monsterCount;
            }
        }
    }


    /// <summary>
    /// Names of child objects in the loaded layout, looked up by InitializeComponent to fill the
    /// matching m_ fields.
    /// </summary>
    protected const string n_Btn_Leave = "Btn_Leave";
    protected const string n_CloseButton = "CloseButton";
    protected const string n_LblTimeTic = "LblTimeTic";
    protected const string n_TitleDes = "TitleDes";
    protected const string n_TimeLb = "TimeLb";
    protected const string n_HaveKeyPlayerLb = "HaveKeyPlayerLb";
    protected const string n_LeftKeyLb = "LeftKeyLb";
    protected const string n_TittleLabel = "TittleLabel";
    protected const string n_TimePanel = "TimePanel";
    protected const string n_InfoPanel = "InfoPanel";
    protected const string n_Collider = "Collider";
    protected const string n_Time = "Time";
    protected const string n_bgInfor = "bgInfor";
    protected const string n_OpenAll = "OpenAll";
    protected const string n_TweenPositon = "TweenPositon";

    protected TMButton m_Btn_Leave;
    protected TMButton m_CloseButton;
    protected UILabel m_LblTimeTic;
    protected UILabel m_TitleDes;
    protected UILabel m_TimeLb;
    protected UILabel m_HaveKeyPlayerLb;
    protected UILabel m_LeftKeyLb;
    protected UILabel m_TittleLabel;
    protected GameObject m_TimePanel;
    protected GameObject m_InfoPanel;
    protected GameObject m_Collider;
    protected GameObject m_Time;
    protected GameObject m_bgInfor;
    protected GameObject m_OpenAll;
    protected TweenPosition m_TweenPositon;

    /// <summary>
    /// Latest snapshot; while it is null, UpdateOneSec runs neither countdown.
    /// </summary>
    LostTowerFightingData mLostTowerFightingData;

    long mLeftFightEndTime;            //距离结束荒漠密境的时间    

    /// <summary>
    /// Reloaded on the first snapshot, a status or wave change, or after a reconnect, and
    /// decremented only from FIGHTING onward.
    /// </summary>
    long mRefreshTreasureTime;        //距离宝箱刷新时间

    bool m_CountTime = false;
    float m_TimeDelta;

    bool mShowCountDown = false;
    /// <summary>
    /// Set by CheckReconnectState and cleared by the next non-null snapshot after it forces both
    /// timers to reload.
    /// </summary>
    bool isReConnect = false;       //重连中

    #region override

    public override void Open()
    {
        m_bIsFullScreenUI = false;
        // An already open window is closed before base.Open, so the layout is loaded and bound
        // again.
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_ACTIVITY_LOSTTOWER_INFO_PATH);
        OpenForm();      
    }


    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_LostTowerInfo;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // When the task box is open, its fuBenDelegate toggles this window's info panel, but only
        // while the task box's team view is hidden.
        TaskBoxMiniUILogic taskUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;

        if (taskUI != null && taskUI.isOpen() == true)
        {
            taskUI.bSetVisible = true;

            taskUI.fuBenDelegate = () =>
            {
                if (m_InfoPanel && !taskUI.m_Team.activeSelf)
                {
                    SetInfoPanelVisible(!m_InfoPanel.activeSelf);
                }
            };
        }
    }

	/// <summary>
	/// Also sets the caption labels that are the parents of the three value labels.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{
		base.InitializeComponent (bSuccess);
		m_Btn_Leave = GetTMButton(n_Btn_Leave);
		m_CloseButton = GetTMButton(n_CloseButton);
		m_LblTimeTic = GetLabel(n_LblTimeTic);
		m_TitleDes = GetLabel(n_TitleDes);
		m_TimeLb = GetLabel(n_TimeLb);
		m_HaveKeyPlayerLb = GetLabel(n_HaveKeyPlayerLb);
		m_LeftKeyLb = GetLabel(n_LeftKeyLb);
		m_TittleLabel = GetLabel(n_TittleLabel);
		m_TimePanel = GetGameObject(n_TimePanel);
		m_InfoPanel = GetGameObject(n_InfoPanel);
		m_Collider = GetGameObject(n_Collider);
		m_Time = GetGameObject(n_Time);
		m_bgInfor = GetGameObject(n_bgInfor);
		m_OpenAll = GetGameObject(n_OpenAll);
		m_Btn_Leave.MouseLeftButtonUp = OnBtn_LeaveClick;
		m_CloseButton.MouseLeftButtonUp = OnCloseButtonClick;
		m_LeftKeyLb.transform.parent.GetComponent<UILabel>().text = Localization.Get("STR_SHENGYUSHILUOMIBAO87");
		m_TimeLb.transform.parent.GetComponent<UILabel>().text = Localization.Get("STR_SHILUOMIBAOSHUAXIN89");
		m_HaveKeyPlayerLb.transform.parent.GetComponent<UILabel>().text = Localization.Get("STR_HUODEMIYUEWANJIA88");
	}

	void OnBtn_LeaveClick(GameObject go)
	{
	    // Leaving always asks for confirmation first; only the confirm callback leaves.
	    TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), (GameObject sv) =>
	    {
	        leaveFuben();
	    }, null, string.Empty, string.Empty, true
	        , UIButtonType.SpriteOne, null, null, true);

		
	}

	void leaveFuben()
	{
        GameInstance.Game.SpriteRunNPCScript(1000000, 10);
        Close();
	}

    public void SetInfoPanelVisible(bool flag)
    {
        if (m_InfoPanel)
        {
            m_InfoPanel.SetActive(flag);
        }
    }

	void OnCloseButtonClick(GameObject go)
	{
		
	}
  
    /// <summary>
    /// The treasure timer reloads on the first snapshot, a status change, a wave change or a
    /// reconnect, while the fight-end timer ignores wave changes. A new wave in the same status
    /// therefore resets only mRefreshTreasureTime. A null snapshot is still stored, which stops
    /// both countdowns.
    /// </summary>
    public void InitLostTowerData(LostTowerFightingData data)
    {
        if (data != null)
        {

            if (mLostTowerFightingData == null || 
                mLostTowerFightingData.FightStatus != data.FightStatus ||
                mLostTowerFightingData.WaveTime != data.WaveTime ||
                isReConnect)     
            {
                mRefreshTreasureTime = data.RefreshTreasureTime;            
            }

            if (mLostTowerFightingData == null || 
                mLostTowerFightingData.FightStatus != data.FightStatus || 
                isReConnect)       
            {
                mLeftFightEndTime = data.LeftFightEndTime;
            }
            isReConnect = false;
        }

        mLostTowerFightingData = data; 
        // The snapshot is logged only while debug output is on.
        if (data != null && MUDebug.IsOpenDebug == true)
        {
            MUDebug.Log(data.ToString());
        }
        if (data != null)
        {
            FuBenVO setting = ConfigVO<FuBenVO>.Instance.GetData(data.FuBenId);
            if (setting != null)
            {
                m_TittleLabel.text = setting.CopyName;                                  	//副本名字
            }

            // The dungeon ID modulo 100 decides the row: 101 gives 1 and shows the key-holder row,
            // and 102 gives 2 and hides it.
            if (data.FuBenId % 100 >= 2) //第二层开始隐藏持洛秘宝的玩家名字显示
            {
                m_TitleDes.text = Localization.Get("STR_WANJIABEIJIBAISHEN291");
                m_HaveKeyPlayerLb.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                m_HaveKeyPlayerLb.transform.parent.gameObject.SetActive(true);
                m_TitleDes.text = Localization.Get("STR_WANJIABEIJIBAISHEN292");
            }

            m_LeftKeyLb.text = data.LeftTreasureCount.ToString();             //副本中剩余宝箱个数
            m_HaveKeyPlayerLb.text = data.GetKeyPlayerCount.ToString();    //有多少玩家持有钥匙

            FuBenID = data.FuBenId;
        }
        // Runs even for null data; only the first call ticks at once.
        StartCount();
    }

    private void StartCount()
    {
        if (m_CountTime == false)
        {
            m_TimeDelta = 0;
            UpdateOneSec();
        }
        m_CountTime = true;
    }

    public override void Close()
    {
        base.Close();

        // Cleared so that FuBenID reads 0 while no window is open.
        FuBenID = 0;
    }
    void UpdateOneSec()
    {
        // The fight-end countdown runs from OPENING onward, in FightingStatus order.
        if (mLostTowerFightingData != null && mLostTowerFightingData.FightStatus >= FightingStatus.OPENING)
        {
            mLeftFightEndTime--;
            if (mLeftFightEndTime >= 0)
            {
                m_LblTimeTic.text = UIHelper.FormatSecsWithColor(mLeftFightEndTime, "-");
            }

			// When the remaining time reaches 3 while still OPENING, a three-step countdown plays
			// once, and its callback hides m_Collider.
			if (mLeftFightEndTime <= 3 && !mShowCountDown && mLostTowerFightingData.FightStatus == FightingStatus.OPENING)
            {
                mShowCountDown = true;
                SystemHelpPart.Countdown(3, (s0, e0) =>
                {
                    m_Collider.SetActive(false);
                }, true);
            }

        }

        // The treasure timer runs only from FIGHTING onward.
        if (mLostTowerFightingData != null && mLostTowerFightingData.FightStatus >= FightingStatus.FIGHTING)
        {
            mRefreshTreasureTime--;
            // After the treasure timer runs out, the all-open marker replaces the timer once
            // WaveTime reaches the table's wave count; for example, 3 waves and WaveTime 3. If the
            // dungeon is not in the table or waves remain, both objects keep their last state.
            if (mRefreshTreasureTime < 0)
            {
                //副本中的奖励
                if (mLostTowerFightingData != null && FubenID2Wave.ContainsKey(mLostTowerFightingData.FuBenId) &&
                    FubenID2Wave[mLostTowerFightingData.FuBenId] <= mLostTowerFightingData.WaveTime)
                {
                    //显示全部开启
                    if (!m_OpenAll.activeSelf)
                    {
                        m_OpenAll.SetActive(true);
                    }

                    if (m_Time.activeSelf)
                    {
                        m_Time.SetActive(false);
                    }
                }
            }
            else
            {
                // While time remains, the timer is shown and the all-open marker is hidden.
                if (!m_Time.activeSelf)
                {
                    m_Time.SetActive(true);
                }

                if (m_OpenAll.activeSelf)
                {
                    m_OpenAll.SetActive(false);
                }

                m_TimeLb.text = UIHelper.FormatSecsWithColor(mRefreshTreasureTime, "-");
            }
        }
    }

    /// <summary>
    /// Frame time builds up, and each time it passes one second a tick runs and one second is
    /// subtracted, so the leftover fraction carries into the next frame.
    /// </summary>
    public override void Update(float deltaTime)
    {
		base.Update(deltaTime);
        if (m_CountTime == true)
        {

            m_TimeDelta += deltaTime;
            if (m_TimeDelta > 1)
            {
                UpdateOneSec();
                m_TimeDelta -= 1;
            }

        }
    }

    #endregion

    /// <summary>
    /// Only in the LostTower scene with the window open; the flag makes the next snapshot reload
    /// both timers.
    /// </summary>
    public static void CheckReconnectState()
    {
        SceneUIClasses curSceneClass = Global.GetMapSceneUIClass();
        if (curSceneClass == SceneUIClasses.LostTower)
        {
            LostTowerInfoUILogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LostTowerInfo) as LostTowerInfoUILogic;
            if (ui != null && ui.isOpen())
            {
                ui.isReConnect = true;
            }
        }
    }
}
