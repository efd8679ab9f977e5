/*
 * Drives the castle war side panel: a confirm-to-leave button, a phase countdown, up to three
 * faction rows with occupation progress, buff stars and flag markers, and a tower hold timer. Open
 * loads the prefab, InitializeComponent binds widgets by name and hooks into the task box's
 * collapse callback, and Update ticks both timers once per accumulated second. The Show methods
 * are fed from server data. ShowBHDataInfo has to run before the others, because it renames rows 2
 * and 3 to faction IDs, which ShowLeftInfo, ShowLeftBuffInfo and ShowLongTaZhanLing parse back to
 * find each faction's row.
 */
using UnityEngine;
using Server;
using Server.Data;
using System.Collections.Generic;
using System;
using AldaRix.GameEngine.Logic;

public class CastleWarInfoUILogic : AldaRix.UIEngine.SelroRel
{
    /// <summary>
    /// SetSceneTimeAndState casts the server's integer state straight into this enum, so these
    /// numeric values have to match what the server sends.
    /// </summary>
    public enum WangChengZhanStates
    {
        None = 0,
        //竞价期
        JingJia = 1,

        /// <summary>
        /// 占领者已确定，等待战斗开始
        /// </summary>
        WaitFighting = 2,
		
        /// <summary>
        /// 战斗中
        /// </summary>
        Fighting=3,

        /// <summary>
        /// 比赛提前结束
        /// </summary>
        EarlierEnd = 4,
    }

    #region 配置文件中的常量名
    //关闭按钮
    protected const string n_Btn_Leave = "Btn_Leave";
    protected const string n_Btn_Hide = "Btn_Hide";//隐藏

    protected const string n_bg = "bg";

    protected const string n_TimePanel = "TimePanel";
    protected const string n_InfoPanel = "InfoPanel";

    //时间
    protected const string n_Lbl_ThirdInfoTimeLabel = "Lbl_ThirdInfoTimeLabel";

    protected const string n_TweenPositon = "TweenPositon";
    /// <summary>
    /// Rows are found by these names at load time; ShowBHDataInfo later overwrites the names of
    /// rows 2 and 3 with faction IDs, so int.Parse on a row's name tells which faction it shows.
    /// </summary>
    protected const string n_item1 = "item1";
    protected const string n_item2 = "0";
    protected const string n_item3 = "1";
    protected const string n_item4 = "2";

    protected const string n_ZhanLingLongTa = "ZhanLingLongTa";
    protected const string n_ZMQiZiSpr = "ZMQiZiSpr";
    protected const string n_ZMZhanLingName = "ZMZhanLingName";
    protected const string n_RankingBtn = "RankingBtn";
    protected const string n_RankTimeLb = "RankTimeLb";

    protected const string n_title = "title";
    #endregion

    #region 控件变量
    protected TMButton m_Btn_Leave;
    protected TMButton m_Btn_Hide;

    protected UISprite m_bg;

    protected UnityEngine.GameObject m_TimePanel;
    public UnityEngine.GameObject m_InfoPanel;

    protected UnityEngine.GameObject m_TweenPositon;

    protected UILabel m_Lbl_ThirdInfoTimeLabel;

    /// <summary>
    /// Index 0 is the phase row, 1 the player's own faction, and 2 and 3 the other factions in the
    /// order ShowBHDataInfo receives them.
    /// </summary>
    protected UnityEngine.GameObject[] m_item = new UnityEngine.GameObject[4];

    protected UnityEngine.GameObject m_ZhanLingLongTa;
    protected ShowNetImage m_ZMQiZiSpr;
    protected UILabel m_ZMZhanLingName;
    /// <summary>
    /// Last IsOccupyFlag passed to ShowLongTaZhanLing, kept so the popup and the hold timer restart
    /// only when the flag changes; starting at -1 makes a first 1 or 2 count as a change.
    /// </summary>
    private int currZhanLingState = -1;

    protected UnityEngine.GameObject m_RankingBtn;
    protected UILabel m_RankTimeLb;

    protected UILabel m_title;

    private TweenPosition PanelTween;
    private TweenPosition ButtonTween;    
    #endregion

    private long CurrentTimes = 0;

    /// <summary>
    /// Seconds left in the current phase; set by SetSceneTimeAndState and lowered by one per tick
    /// in Update until it reaches 0.
    /// </summary>
    private int lastTime = 0;    

    private int allTimeNum = 0;

    private WangChengZhanStates currState = WangChengZhanStates.None;

    /// <summary>
    /// Accumulates frame time; Update subtracts one whole second per tick so the fraction carries
    /// over, e.g. 0.6 + 0.5 = 1.1 gives a tick and leaves 0.1.
    /// </summary>
    private float num = 0;

    /// <summary>
    /// Seconds the player's faction has held the tower; Update counts it up, and it resets to 0 in
    /// ShowLongTaZhanLing or on reaching the configured hold time.
    /// </summary>
    private int countDown = 0;

    public CastleWarInfoUILogic()
    {
    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CastleWarInfoUI;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    public override void Open()
    {
        // The panel is not full screen; an already open instance is closed first so the load below
        // starts from a closed window.
        m_bIsFullScreenUI = false;

        if (isOpen())
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_CastleWarInfoUI_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    public override void Close()
    {
        base.Close();        
    }

    /// <summary>
    /// A failed load closes the window. Otherwise it binds every widget by name; the hide button
    /// and its tween are optional and null-checked. If the task box is open, it gets a callback:
    /// when the task box panel is closed and this panel sits right of x = -10, the panel and button
    /// tween forward with the collapsed arrow sprite. In every other case they tween back with the
    /// expand sprite. The title text depends on whether the battle is the cross-server variant.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_Btn_Leave = GetTMButton(n_Btn_Leave);
        m_Btn_Hide = GetTMButton(n_Btn_Hide);
        m_bg = GetSprite(n_bg);
        m_TimePanel = GetGameObject(n_TimePanel);
        m_InfoPanel = GetGameObject(n_InfoPanel);
        m_Lbl_ThirdInfoTimeLabel = GetLabel(n_Lbl_ThirdInfoTimeLabel);
        m_TweenPositon = GetGameObject(n_TweenPositon);

        m_item[0] = GetGameObject(n_item1);
        m_item[1] = GetGameObject(n_item2);
        m_item[2] = GetGameObject(n_item3);
        m_item[3] = GetGameObject(n_item4);                

        PanelTween = m_TweenPositon.GetComponent<TweenPosition>();
        if (m_Btn_Hide != null)
        {
            ButtonTween = m_Btn_Hide.GetComponent<TweenPosition>();
        }  

        m_ZhanLingLongTa = GetGameObject(n_ZhanLingLongTa);
        m_ZMQiZiSpr = GetNetImage(n_ZMQiZiSpr);
        m_ZMZhanLingName = GetLabel(n_ZMZhanLingName);
        m_RankTimeLb = GetLabel(n_RankTimeLb);
        m_RankingBtn = GetGameObject(n_RankingBtn);

        m_title = GetLabel(n_title);

        m_Btn_Leave.MouseLeftButtonUp = OnBtn_LeaveClick;
        if (m_Btn_Hide != null)
        {
            m_Btn_Hide.MouseLeftButtonUp = OnBtn_HideClick;
        }
        TaskBoxMiniUILogic uiLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (uiLogic != null && uiLogic.isOpen())
        {
            uiLogic.fuBenDelegate = delegate
            {
                if (PanelTween == null) return;
                UISprite ss = m_Btn_Hide.GetComponentInChildren<UISprite>();
                if (!uiLogic.isOpenPanel && PanelTween.transform.localPosition.x > (float)-10)
                {
                    PanelTween.PlayForward();
                    if (ButtonTween != null)
                    {
                        ButtonTween.PlayForward();
                    }
                                        
                    if (m_Btn_Hide != null && ss != null)
                    {
                        ss.spriteName = "XinXiShouQi";
                        ss.MakePixelPerfect();
                    }
                }
                else
                {
                    PanelTween.PlayReverse();
                    if (ButtonTween != null)
                    {
                        ButtonTween.PlayReverse();
                    }
                                        
                    if (m_Btn_Hide != null && ss != null)
                    {
                        ss.spriteName = "ZuoCe_HuiLa";
                        ss.MakePixelPerfect();
                    }
                }
            };
        }
        if (uiLogic != null)
        {
            uiLogic.bSetVisible = true;
        }

        #region 展示场景信息
		if(! Global.IsKuaFuLuoLanChengZhan(-1)) 
		{
			m_title.text = Localization.Get("STR_LUOLANCHENGZHAN183");
		}
		else
		{
			m_title.text = Localization.Get("STR_SHENYUANLUOLANCHENGZHAN21");
		}
        #endregion
    }

    /// <summary>
    /// Only the confirm callback sends the script request and closes this window; the cancel
    /// callback is null, so dismissing the box does nothing.
    /// </summary>
    private void OnBtn_LeaveClick(GameObject go)
    {
        TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), delegate(GameObject sv)
        {
            AldaRix.GameEngine.Network.GameInstance.Game.SpriteRunNPCScript(1000000, 10);

            Close();

        }, null);
    }

    void OnBtn_HideClick(GameObject go)
    {
    }

    /// <summary>
    /// Both timers advance at most once per frame, even after a long frame, because only one second
    /// is removed from the accumulator each time.
    /// </summary>
    public override void Update(float deltaTime)
    {

        #region 倒计时展示
            num += deltaTime;
            if (num >= 1)
            {
                num--;

                // The phase countdown stops at 0 instead of going negative.
                if (lastTime > 0)
                {
                    lastTime--;
                    Time_Label = UIHelper.FormatSecs1(lastTime, "-");
                    // Runs on every tick where the lowered value is 3 or less during WaitFighting,
                    // e.g. from 4 it fires at 3, 2, 1 and 0.
                    if (lastTime <= 3 && currState == WangChengZhanStates.WaitFighting)
                    {
                        SystemHelpPart.Countdown(3, (object s, EventArgs e) => 
                        {
                        
                        }, true);
                    }
                }

                // The hold limit is read and parsed from config on every tick, so a missing or
                // non-numeric LuoLanHoldTime throws here. The counter runs whether or not the
                // ranking button is shown.
                if (countDown < int.Parse(ConfigSystemParam.GetSystemParamByName("LuoLanHoldTime")))
                {
                    countDown ++;
                    ZhanLingLabel = UIHelper.FormatSecs1(countDown, "-");
                }
                else
				{
                    // With a hold time of 60, the label climbs to 60 seconds; the next tick fails
                    // the comparison, hides the button and shows 00:00:00.
                    m_RankingBtn.SetActive(false);
                    ZhanLingLabel = "00:00:00";
                    countDown = 0;
                }
            }
        #endregion
    }

    #region 展示内容

    #region 展示顶部时间
    /// <summary>
    /// Write-only; pushes formatted phase time into the top label.
    /// </summary>
    public string Time_Label
    {
        set
        {
            m_Lbl_ThirdInfoTimeLabel.text = value;
        }
    }

    /// <summary>
    /// Write-only; pushes formatted hold time into the ranking label.
    /// </summary>
    public string ZhanLingLabel
    {
        set
        {
            m_RankTimeLb.text = value;
        }
    }

    /// <summary>
    /// 展示 状态倒计时
    /// </summary>
    public void SetSceneTimeAndState(int state, int time)
    {
        // The countdown is replaced for any state, but only WaitFighting and Fighting change the
        // caption on row 0; other states keep the previous caption.
        lastTime = time;
        currState = (WangChengZhanStates)state;
        if (currState == WangChengZhanStates.WaitFighting)
        {
            m_item[0].transform.Find("Lbl_ThirdInfo1").GetComponent<UILabel>().text = Localization.Get("STR_ZHUNBEIDAOJISHI5020");
        }
        else if (currState == WangChengZhanStates.Fighting)
        {
            m_item[0].transform.Find("Lbl_ThirdInfo1").GetComponent<UILabel>().text = Localization.Get("STR_ZHANDOUDAOJISHI199");
        }
    }

    #endregion

    #region 展示左侧冲锋值
    /// <summary>
    /// 展示战况内容
    /// </summary>
    public void ShowLeftInfo(List<LuoLanChengZhanRoleCountData> list)
    {
        // Each entry picks its row by faction: the player's own faction goes to row 1, and the
        // others are matched against the numeric names of rows 2 and 3.
        int index = 0;
        for (int i=0;i<list.Count;i++)
        {
            if (list[i].BHID == Global.Data.roleData.Faction)
            {
                index = 1;
            }
            else if (int.Parse(m_item[2].name) == list[i].BHID)
            {
                index = 2;
            }
            else if (int.Parse(m_item[3].name) == list[i].BHID)
            {
                index = 3;
            }            
            UISlider uislider = m_item[index].transform.Find("TimeSlider").GetComponent<UISlider>();
            // Float division, e.g. 30 of 120 seconds gives 0.25 and the label "30/120"; a zero
            // total gives NaN or Infinity and does not throw.
            uislider.value = (float)list[i].OccumulateSecs / (float)list[i].TotalSecs;
            UILabel timeLabel = m_item[index].transform.Find("TimeLabel").GetComponent<UILabel>();
            timeLabel.text = list[i].OccumulateSecs.ToString() + "/" + list[i].TotalSecs.ToString();
        }
    }
    #endregion

    #region 展示左侧buff
    public void ShowLeftBuffInfo(List<LuoLanChengZhanQiZhiBuffOwnerData> list)
    {
        // A null list is logged and ignored, leaving the rows as they were.
        if (list == null)
        {
            MUDebug.LogError("服务器的兄弟又发过来一个NULL");
            return;
        }
        // Grids are fetched once and relaid after the loop, so each row is repositioned after all
        // its children have been toggled.
        UIGrid grid1 = m_item[1].transform.Find("Grid").GetComponent<UIGrid>();
        UIGrid grid2 = m_item[2].transform.Find("Grid").GetComponent<UIGrid>();
        UIGrid grid3 = m_item[3].transform.Find("Grid").GetComponent<UIGrid>();
        for (int i = 0; i < list.Count;i++ )
        {
            if (list[i].OwnerBHID == Global.Data.roleData.Faction)
            {
                GameObject FuHunSpr = m_item[1].transform.Find("Grid/FuHuoSpr").gameObject;
                // An ID of -1 hides the row's marker; any other value shows it.
                if (list[i].AliveJunQiNPCID != -1)
                {
                    FuHunSpr.SetActive(true);
                }
                else
                {
                    FuHunSpr.SetActive(false);
                }
                GameObject starSpr1 = m_item[1].transform.Find("StarSpr1").gameObject;
                GameObject starSpr2 = m_item[1].transform.Find("StarSpr2").gameObject;
                GameObject starSpr3 = m_item[1].transform.Find("StarSpr3").gameObject;
                // One star per buff up to three, e.g. two buffs show StarSpr1 and StarSpr2 and
                // hide StarSpr3.
                starSpr1.SetActive(list[i].BuffIDList.Count > 0);
                starSpr2.SetActive(list[i].BuffIDList.Count > 1);
                starSpr3.SetActive(list[i].BuffIDList.Count > 2); 
            }
            else if (int.Parse(m_item[2].name) == list[i].OwnerBHID)
            {
                GameObject FuHunSpr = m_item[2].transform.Find("Grid/FuHuoSpr").gameObject;
                if (list[i].AliveJunQiNPCID != -1)
                {
                    FuHunSpr.SetActive(true);
                }
                else
                {
                    FuHunSpr.SetActive(false);
                }
                GameObject starSpr1 = m_item[2].transform.Find("StarSpr1").gameObject;
                GameObject starSpr2 = m_item[2].transform.Find("StarSpr2").gameObject;
                GameObject starSpr3 = m_item[2].transform.Find("StarSpr3").gameObject;
                starSpr1.SetActive(list[i].BuffIDList.Count > 0);
                starSpr2.SetActive(list[i].BuffIDList.Count > 1);
                starSpr3.SetActive(list[i].BuffIDList.Count > 2);  
            }
            else if (int.Parse(m_item[3].name) == list[i].OwnerBHID)
            {
                GameObject FuHunSpr = m_item[3].transform.Find("Grid/FuHuoSpr").gameObject;
                if (list[i].AliveJunQiNPCID != -1)
                {
                    FuHunSpr.SetActive(true);
                }
                else
                {
                    FuHunSpr.SetActive(false);
                }
                GameObject starSpr1 = m_item[3].transform.Find("StarSpr1").gameObject;
                GameObject starSpr2 = m_item[3].transform.Find("StarSpr2").gameObject;
                GameObject starSpr3 = m_item[3].transform.Find("StarSpr3").gameObject;
                starSpr1.SetActive(list[i].BuffIDList.Count > 0);
                starSpr2.SetActive(list[i].BuffIDList.Count > 1);
                starSpr3.SetActive(list[i].BuffIDList.Count > 2); 
            }
        }
        grid1.Reposition();
        grid2.Reposition();
        grid3.Reposition();
    }
    #endregion

    #region 展示左侧基本信息
    /// <summary>
    /// 展示左侧信息
    /// </summary>
    public void ShowPanelItemsInfo(int index,string str)
    {
        if (index >= 4) return;

        if (index < 0 || index >= m_item.Length)
        {
            return;
        }

        // Reads the row's second child, so the child order in the prefab decides which label
        // receives the text.
        UILabel lb = m_item[index].transform.GetChild(1).GetComponent<UILabel>();
        if (lb != null)
        {
            lb.text = str;
        }
    }



    /// <summary>
    /// 展示左侧旗子信息
    /// </summary>
    public void ShowBHDataInfo(List<LuoLanChengZhanInitData> dataList) {        

        //首先展示自己的数据

        int index = 2;

        // Entries can come in any order; the player's faction always lands in row 1, and other
        // factions fill rows 2 and 3 in arrival order.
        for (int i = 0; i < dataList.Count;i++)
        {
            allTimeNum = dataList[i].BHOccumulateSecs;
            if (dataList[i].BHID == Global.Data.roleData.Faction)
            {
                UILabel nameLable = m_item[1].transform.Find("ZMNameLabel").GetComponent<UILabel>();
                // NGUI color markup draws the player's own faction name in its own color.
                nameLable.text = "[7AE47A]" + dataList[i].BHName + "[-]";
                ShowNetImage qiziSprite = m_item[1].transform.Find("QiZiSpr").GetComponent<ShowNetImage>();
                // The banner image is fetched from a path built from the faction's icon index.
                qiziSprite.URL = "NetImages/GameRes/MU2Images/Goods/"
                    + dataList[i].BHIconIndex.ToString() + ".png";

                UISlider uislider = m_item[1].transform.Find("TimeSlider").GetComponent<UISlider>();
                uislider.value = (float)0;
                UILabel timeLabel = m_item[1].transform.Find("TimeLabel").GetComponent<UILabel>();
                // Progress starts at zero against the faction's total, e.g. "0/300"; ShowLeftInfo
                // later fills in the real values.
                timeLabel.text = "0" + "/" + dataList[i].BHOccumulateSecs;

                // In cross-server battles, ZhanLingLabel is used to show the faction's server
                // name; ShowLongTaZhanLing leaves those labels alone in that mode for this reason.
                if (Global.IsKuaFuLuoLanChengZhan(-1)) {
                    UILabel serverNameLabel = m_item[1].transform.Find("ZhanLingLabel").GetComponent<UILabel>();
                    BuffServerInfo serverInfo = Global.Data.ServerData.GetServerInfo(dataList[i].ServerID);
                    if (serverNameLabel != null && serverInfo != null) {
                        NGUITools.SetActive(serverNameLabel.gameObject, true);
                        serverNameLabel.text = "[" + serverInfo.strServerName + "]";
                    }
                }
            }
            else
            {
                // Renaming the row to the faction ID is what lets later calls find this faction's
                // row by parsing the name.
                m_item[index].name = dataList[i].BHID.ToString();
                UILabel nameLable = m_item[index].transform.Find("ZMNameLabel").GetComponent<UILabel>();
                nameLable.text = dataList[i].BHName;
                ShowNetImage qiziSprite = m_item[index].transform.Find("QiZiSpr").GetComponent<ShowNetImage>();
                qiziSprite.URL = "NetImages/GameRes/MU2Images/Goods/"
                    + dataList[i].BHIconIndex.ToString() + ".png";

                UISlider uislider = m_item[index].transform.Find("TimeSlider").GetComponent<UISlider>();
                uislider.value = (float)0;
                UILabel timeLabel = m_item[index].transform.Find("TimeLabel").GetComponent<UILabel>();
                timeLabel.text = "0" + "/" + dataList[i].BHOccumulateSecs;    

                if (Global.IsKuaFuLuoLanChengZhan(-1)) {
                    UILabel serverNameLabel = m_item[index].transform.Find("ZhanLingLabel").GetComponent<UILabel>();
                    BuffServerInfo serverInfo = Global.Data.ServerData.GetServerInfo(dataList[i].ServerID);
                    if (serverNameLabel != null && serverInfo != null) {
                        NGUITools.SetActive(serverNameLabel.gameObject, true);
                        serverNameLabel.text = "["  + serverInfo.strServerName  + "]";
                    }
                }                
                // The index moves from 2 to 3 once and then stays at 3, so a further non-player
                // entry would overwrite row 3.
                if (index == 2)
                {
                    index = 3;
                }
            }
        }
        // Rows are shown by entry count, e.g. two entries show rows 1 and 2 and hide row 3.
        m_item[1].SetActive(dataList.Count > 0);
        m_item[2].SetActive(dataList.Count > 1);
        m_item[3].SetActive(dataList.Count > 2);
    }
    #endregion

    /// <summary>
    /// Updates the tower occupation display from IsOccupyFlag: 2 or more means the tower is fully
    /// taken, 1 means a capture is in progress, and -1 clears every marker. Any other value changes
    /// nothing except the stored state. A null argument is ignored.
    /// </summary>
    public void ShowLongTaZhanLing(LuoLanChengZhanLongTaOwnerData data) {
        if (data != null) {
            GameObject fullFlagSprite = m_item[1].transform.Find("Grid/LongTaSpr").gameObject;
            GameObject fullWingFlagSprite = m_item[2].transform.Find("Grid/LongTaSpr").gameObject;
            GameObject fullSkullFlagSprite = m_item[3].transform.Find("Grid/LongTaSpr").gameObject;

            GameObject fullFlagServerTitle = m_item[1].transform.Find("ZhanLingLabel").gameObject;
            GameObject fullWingServerTitle = m_item[2].transform.Find("ZhanLingLabel").gameObject;
            GameObject fullSkullServerTitle = m_item[3].transform.Find("ZhanLingLabel").gameObject;

            UIGrid fullFlagBuffGrid = m_item[1].transform.Find("Grid").GetComponent<UIGrid>();
            UIGrid fullWingBuffGrid = m_item[2].transform.Find("Grid").GetComponent<UIGrid>();
            UIGrid fullSkullBuffGrid = m_item[3].transform.Find("Grid").GetComponent<UIGrid>();

            UISlider fullBHTimeSlider = m_item[1].transform.Find("TimeSlider").GetComponent<UISlider>();
            UISlider fullWingBHTimeSlider = m_item[2].transform.Find("TimeSlider").GetComponent<UISlider>();
            UISlider fullSkullBHTimeSlider = m_item[3].transform.Find("TimeSlider").GetComponent<UISlider>();

            // A completed capture ends any running hold timer.
            if (data.IsOccupyFlag >= 2) {

                m_RankingBtn.SetActive(false);
                ZhanLingLabel = "00:00:00";
                countDown = 0;

                // The banner popup plays only on entering state 2, not on repeated updates with
                // the same state.
                if (data.IsOccupyFlag == 2 && currZhanLingState != 2) {
                    // Turning it off and on re-enables the popup even when it is still visible
                    // from before.
                    m_ZhanLingLongTa.SetActive(false);
                    m_ZhanLingLongTa.SetActive(true);
                    m_ZMQiZiSpr.URL = "NetImages/GameRes/MU2Images/Goods/"
                    + data.BHIconIndex.ToString() + ".png";
                    m_ZMZhanLingName.text = data.OwnerBHName + Localization.Get("STR_ZHANLINGLONGTA5021");

                    // The popup hides itself after the delay, with no other call needed.
                    UIHelper.DelayInvokeOnlyOnce(3, (object s, EventArgs e) =>
                    {
                        m_ZhanLingLongTa.SetActive(false);
                    });
                }

                // The owner's row gets the flag marker and the highlighted bar sprite, while the
                // other two rows get the grey one.
                if (data.OwnerBHid == Global.Data.roleData.Faction) {
                    fullFlagSprite.SetActive(true);
                    fullWingFlagSprite.SetActive(false);
                    fullSkullFlagSprite.SetActive(false);

					// Outside cross-server mode, this label marks the tower owner; in cross-server
					// mode it holds the server name and is left untouched.
					if(! Global.IsKuaFuLuoLanChengZhan(-1)) 
					{
						fullFlagServerTitle.SetActive(true);
						fullSkullServerTitle.SetActive(false);
						fullWingServerTitle.SetActive(false);
					}

                    fullBHTimeSlider.foregroundWidget.GetComponent<UISprite>().spriteName = "JinDuTiao2";
                    fullWingBHTimeSlider.foregroundWidget.GetComponent<UISprite>().spriteName = "JinDuTiao-hui";
                    fullSkullBHTimeSlider.foregroundWidget.GetComponent<UISprite>().spriteName = "JinDuTiao-hui";
                }
                else if (data.OwnerBHid == int.Parse(m_item[2].name)) {
                    fullFlagSprite.SetActive(false);
                    fullWingFlagSprite.SetActive(true);
                    fullSkullFlagSprite.SetActive(false);

					if(! Global.IsKuaFuLuoLanChengZhan(-1)) 
					{
						fullFlagServerTitle.SetActive(false);
						fullWingServerTitle.SetActive(true);
						fullSkullServerTitle.SetActive(false);
					}

                    fullBHTimeSlider.foregroundWidget.GetComponent<UISprite>().spriteName = "JinDuTiao-hui";
                    fullWingBHTimeSlider.foregroundWidget.GetComponent<UISprite>().spriteName = "JinDuTiao2";
                    fullSkullBHTimeSlider.foregroundWidget.GetComponent<UISprite>().spriteName = "JinDuTiao-hui";
                }
                else if (data.OwnerBHid == int.Parse(m_item[3].name)) {
                    fullFlagSprite.SetActive(false);
                    fullWingFlagSprite.SetActive(false);
                    fullSkullFlagSprite.SetActive(true);

					if(! Global.IsKuaFuLuoLanChengZhan(-1)) 
					{
						fullFlagServerTitle.SetActive(false);
						fullWingServerTitle.SetActive(false);
						fullSkullServerTitle.SetActive(true);
					}

                    fullBHTimeSlider.foregroundWidget.GetComponent<UISprite>().spriteName = "JinDuTiao-hui";
                    fullWingBHTimeSlider.foregroundWidget.GetComponent<UISprite>().spriteName = "JinDuTiao-hui";
                    fullSkullBHTimeSlider.foregroundWidget.GetComponent<UISprite>().spriteName = "JinDuTiao2";
                }
            }
            else if (data.IsOccupyFlag == 1) {
                // A capture in progress starts the hold timer only for the player's own faction,
                // and only on entering state 1, so repeated updates do not restart the count.
                if (data.OwnerBHid == Global.Data.roleData.Faction) {
                    if (currZhanLingState != 1) {
                        m_RankingBtn.SetActive(true);
                        countDown = 0;
                    }
                }
                else {
                    // Another faction capturing hides the player's timer and clears it.
                    m_RankingBtn.SetActive(false);
                    ZhanLingLabel = "00:00:00";
                    countDown = 0;
                }                
            }
            else if (data.IsOccupyFlag == -1) {
                m_RankingBtn.SetActive(false);
                ZhanLingLabel = "00:00:00";
                countDown = 0;

                // All rows lose their flag marker and return to the grey bar.
                fullFlagSprite.SetActive(false);
                fullWingFlagSprite.SetActive(false);
                fullSkullFlagSprite.SetActive(false);

				if(! Global.IsKuaFuLuoLanChengZhan(-1)) 
				{
					fullFlagServerTitle.SetActive(false);
					fullWingServerTitle.SetActive(false);
					fullSkullServerTitle.SetActive(false);
				}
            
                fullBHTimeSlider.foregroundWidget.GetComponent<UISprite>().spriteName = "JinDuTiao-hui";
                fullWingBHTimeSlider.foregroundWidget.GetComponent<UISprite>().spriteName = "JinDuTiao-hui";
                fullSkullBHTimeSlider.foregroundWidget.GetComponent<UISprite>().spriteName = "JinDuTiao-hui";
            }

            // Stored after handling, so the next call compares against this flag to spot a
            // transition.
            currZhanLingState = data.IsOccupyFlag;

            // Grids are relaid because the flag marker inside each grid may have been toggled.
            fullFlagBuffGrid.Reposition();
            fullWingBuffGrid.Reposition();
            fullSkullBuffGrid.Reposition();
        }
    }

    #endregion   
}
