/*
 * Drives the in-match info panel of the contest. On load it binds its labels and buttons, reads
 * the flag target time and player cap for the current map, and starts counting down the activity's
 * remaining time. Server scene syncs arrive through SetSceneInfo, which switches between the
 * preparing and fighting views. It also stores the values that the per-second tick in Update later
 * counts down or recomputes. The leave button asks for confirmation while the match is still
 * running, then runs the exit script and closes the panel.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using static AldaRix.GameFramework.Logic.Super;
using AldaRix.UIEngine;
using Server.Data;


public class ShenYuanZhengBaInfoLogic : SelroRel {

    protected TMButton m_Btn_Leave;
    protected const string n_Btn_Leave = "Btn_Leave";
    protected TMButton m_CloseButton;
    protected const string n_CloseButton = "CloseButton";
    protected UILabel m_teamNameValue;
    protected const string n_teamNameValue = "teamNameValue";
    protected UILabel m_serverName;
    protected const string n_serverName = "serverName";
    protected UILabel m_PlayName;
    protected const string n_PlayName = "PlayName";
    protected UILabel m_currentPlaySizeValue;
    protected const string n_currentPlaySizeValue = "currentPlaySizeValue";
    protected UILabel m_myPlaySizeValue;
    protected const string n_myPlaySizeValue = "myPlaySizeValue";
    protected UILabel m_QiZhiTimeValue;
    protected const string n_QiZhiTimeValue = "QiZhiTimeValue";
    protected UILabel m_PreTime;
    protected const string n_PreTime = "PreTime";
    protected UnityEngine.GameObject m_Fighting;
    protected const string n_Fighting = "Fighting";
    protected UnityEngine.GameObject m_Pre;
    protected const string n_Pre = "Pre";
    protected UISlider m_QiZhiTimeSlider;
    protected const string n_QiZhiTimeSlider = "QiZhiTimeSlider";
    protected UISprite m_qizhi;
    protected const string n_qizhi = "qizhi";
    protected UILabel m_LblTimeTic;
    protected const string n_LblTimeTic = "LblTimeTic";

    /// <summary>
    /// Last state given by SetSceneInfo. UpdateOneSec and LeaveScene branch on it, and before the
    /// first sync it holds the enum's default value.
    /// </summary>
    private KFLDSceneState currentSceneState;
    private KFLDSceneSimpleInfo currentSimpleInfo;

    #region 逻辑变量
    private float m_TimeDelta;                  // ＋时间
    private bool m_CountTime;            // 计数器开关

    private int gameTime = 0;
    /// <summary>
    /// Seconds left in the preparing phase; set from RemainSec and reduced by one each tick.
    /// </summary>
    private int freshMonsterShengYuTime;
  
    private bool isHaveTeamZhanLing;
    /// <summary>
    /// In the fight phase RemainSec is stored here and used as a millisecond timestamp to measure
    /// the elapsed hold time.
    /// </summary>
    private long   zhanLingStartTick = 0;
    /// <summary>
    /// Flag target time for this map, shown with FormatSecs1 and used as the slider's denominator.
    /// </summary>
    private int QiZhiTotalTime ;

    int sceneMaxSize = 0;
    #endregion
    void OnBtn_LeaveClick(UnityEngine.GameObject go){
        LeaveScene();       
    }

    void OnCloseButtonClick(UnityEngine.GameObject go){
        
    }

    /// <summary>
    /// 当前UI窗口等级定义:
    /// BackgroundUI:点击 Close按钮或者ESC按键关闭.
    /// MiddleUI :点击 Close按钮,或者 F1(打开和关闭)快捷键,或者点击其他MiddleUI(自动关闭前个界面)
    /// PopUpUI:如: 通告  ,MainUI不关闭
    /// MainUI:游戏主界面等同于 E_UIWindow_Level_MainUIClose,该UI打开的时候会关闭 其他所有UI只有在MainUI界面打开之后才加载数据
    /// NoticeUI:常驻界面
    /// NormalMiniUI:Mini小界面 ,隐藏MainUI小号MainUI资源
    /// </summary>
    /// <returns></returns>
    public override E_UIWindow_Level UIWindowLevel(){
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
   }
    public override E_UIWindows_Type UIWinowsType()
    {
     	return E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_InfoUI;
    }


    protected  override void  InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_Btn_Leave = GetTMButton(n_Btn_Leave);
        m_CloseButton = GetTMButton(n_CloseButton);
        m_teamNameValue = GetLabel(n_teamNameValue);
        m_serverName = GetLabel(n_serverName);
        m_PlayName = GetLabel(n_PlayName);
        m_currentPlaySizeValue = GetLabel(n_currentPlaySizeValue);
        m_myPlaySizeValue = GetLabel(n_myPlaySizeValue);
        m_QiZhiTimeValue = GetLabel(n_QiZhiTimeValue);
        m_PreTime = GetLabel(n_PreTime);
        m_Fighting = GetGameObject(n_Fighting);
        m_Pre = GetGameObject(n_Pre);
        m_QiZhiTimeSlider = GetSlider(n_QiZhiTimeSlider);
        m_qizhi = GetSprite(n_qizhi);
        m_LblTimeTic = GetLabel(n_LblTimeTic);
    }


    protected override void OnUILoadFinish(bool bSuccess){
        m_Btn_Leave.MouseLeftButtonUp=OnBtn_LeaveClick;
        m_CloseButton.MouseLeftButtonUp=OnCloseButtonClick;

        // Both values are looked up by the role's current MapCode once per load, so they belong to
        // the map the panel opened on.
        QiZhiTotalTime = ZhengBaInfoVO.GetTargetTimeByMapID(Global.Data.roleData.MapCode);
        sceneMaxSize = ZhengBaInfoVO.GetMaxPeopleByMapID(Global.Data.roleData.MapCode);

        // A negative remaining time is clamped to 0, which also keeps UpdateOneSec from counting
        // it down.
        gameTime = ActivityTipManager.GetRemainTimeByActivity(ActivityTeamType.ShenYuanZhengBa);
        if(gameTime < 0)
        {
            gameTime = 0;
        }
        m_LblTimeTic.text = UIHelper.FormatSecs1(gameTime,"-");
        StartCount();
    }
    // 子界面必须实现Open方法，禁止调用Open(object para)方法。
    public override void Open(){
        this.m_bIsFullScreenUI=false;
        // Closing first when the panel is already open resets it before its layout is reloaded.
        if(this.isOpen()){Close();}       
        base.Open();
        LoadUIByPath(UIConst.UI_ShenYuanZhengBaInfoUI_PATH);
        OpenForm();
    }

    public override void Close()
    {
        if (m_bIsOpen)
        {
            // Clearing the static flag position here pairs with RespondSceneQiZhiPos, which stores
            // a position only while this panel is open.
            qizhiPosData = null;
            //UI控件引用变量置为null,加快内存释放！注意：UI引用变量命名必须和 ShenYuanZhengBaInfoLogic类变量命名一致
            m_Btn_Leave = null;
            m_CloseButton = null;
            m_teamNameValue = null;
            m_serverName = null;
            m_PlayName = null;
            m_currentPlaySizeValue = null;
            m_myPlaySizeValue = null;
            m_QiZhiTimeValue = null;
            m_PreTime = null;
            m_Fighting = null;
            m_Pre = null;
            m_QiZhiTimeSlider = null;
            m_qizhi = null;

            currentSimpleInfo = null;
        }
        base.Close();
    }

    public void SetSceneInfo(KFLDSceneSimpleInfo simpleInfo)
    {
        currentSimpleInfo = simpleInfo;
        // Called by the scene sync handler only while the panel is open, so the control references
        // are set. Preparing shows the countdown, fight shows the flag and guild info, and end
        // only switches to the fight view without refreshing it.
        currentSceneState = (KFLDSceneState)simpleInfo.KFLDSceneState;
        switch (currentSceneState)
        {
            case KFLDSceneState.STATE_PREPARING:
                //神渊商人时间总时间
                m_Fighting.SetActive(false);
                m_Pre.SetActive(true);
                freshMonsterShengYuTime = (int)simpleInfo.RemainSec;
                m_PreTime.text = UIHelper.FormatSecs1(freshMonsterShengYuTime, "-");

                break;
            case KFLDSceneState.STATE_FIGHT:
                //本阶段战旗时间总时间
                //当前战斗状态下 战盟信息
                m_Fighting.SetActive(true);
                m_Pre.SetActive(false);
                m_qizhi.gameObject.SetActive(true);
                //获取战旗信息
                isHaveTeamZhanLing = !string.IsNullOrEmpty(currentSimpleInfo.BangHuiName) && currentSimpleInfo.ServerID > 0;
         
                // A holder counts only when both a guild name and a positive server ID are
                // present. Without one, the flag shows the friendly sprite and the elapsed time
                // stays 0.
                zhanLingStartTick = currentSimpleInfo.RemainSec;
                long shengYuSec = 0;
                if (isHaveTeamZhanLing)
                {
                    // Example: if RemainSec is 90000 ms before GetCorrectLocalTime, shengYuSec is
                    // 90, and with QiZhiTotalTime at 300 the slider reads 0.3. The friendly sprite
                    // is used only when the winning guild ID is positive and equals the role's
                    // Faction.
                    shengYuSec = (Global.GetCorrectLocalTime() - zhanLingStartTick) / 1000;
                    bool shi_wo_fang = currentSimpleInfo.WinBangHuiID > 0 && currentSimpleInfo.WinBangHuiID == Global.Data.roleData.Faction;
                    m_qizhi.spriteName = shi_wo_fang ? "zhanLingWoFang" : "zhanLingDiFang";
                }
                else {
                    m_qizhi.spriteName = "zhanLingWoFang";
                }
                m_QiZhiTimeValue.text = string.Format("{0}/{1}", UIHelper.FormatSecs1(shengYuSec, "-"), UIHelper.FormatSecs1(QiZhiTotalTime, "-"));
                m_QiZhiTimeSlider.value = (float)shengYuSec / (float)QiZhiTotalTime;

                if (isHaveTeamZhanLing)
                {
                    m_teamNameValue.text = currentSimpleInfo.BangHuiName;
                    m_serverName.text = string.Format("[AED7FB]{0}[-]", Global.GetServerName(currentSimpleInfo.ServerID));
                    m_PlayName.text = string.Format("[AED7FB]{0}[-]", currentSimpleInfo.RoleName);
                }
                else {
                    m_teamNameValue.text = Localization.Get("STR_ZANWUZHANMENG24") ;
                    m_serverName.text = string.Format("[ffffff]{0}[-]", Localization.Get("STR_ZANWUWANJIAYONGYOU540"));
                    m_PlayName.text = string.Empty;
                }


             
           
                // The current head count is shown against the cap read in OnUILoadFinish, while
                // MinNum is shown alone.
                m_currentPlaySizeValue.text = string.Format("{0}/{1}", currentSimpleInfo.CurrentNum, sceneMaxSize);
                m_myPlaySizeValue.text = currentSimpleInfo.MinNum.ToString();

                break;
            case KFLDSceneState.STATE_END:
                //战旗结算总时间 暂时无用
                m_Fighting.SetActive(true);
                m_Pre.SetActive(false);
                break;
            default:
                break;
        }
    }

    #region 控制结束时间
    void StartCount()
    {
        m_CountTime = true;
        m_TimeDelta = 0;
    }
    void StopCount()
    {
        m_CountTime = false;
        m_TimeDelta = 0;
    }
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        // At most one UpdateOneSec runs per frame, and the leftover fraction is kept. For example,
        // deltas of 0.6 and 0.6 fire once and carry 0.2 into the next second.
        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;
            if (m_TimeDelta > 1.0f)
            {
                UpdateOneSec();
                m_TimeDelta -= 1.0f;
            }
         
        }
    }
    void UpdateOneSec()
    {
        //活动倒数
        if (gameTime > 0)
        {
            // Counts down to 0 and then stops updating the label; nothing else happens when it
            // reaches 0.
            --gameTime;

            if (gameTime <= 0)
            {
                gameTime = 0;
           
            }
            m_LblTimeTic.text = UIHelper.FormatSecs1(gameTime, "-");
        }

        switch (currentSceneState)
        {
            case KFLDSceneState.STATE_PREPARING:
                //神渊商人时间总时间
                if (freshMonsterShengYuTime > 0)
                {
                    --freshMonsterShengYuTime;

                    if (freshMonsterShengYuTime <= 0)
                    {
                        freshMonsterShengYuTime = 0;
           
                    }
                    m_PreTime.text = UIHelper.FormatSecs1(freshMonsterShengYuTime, "-");
                }
                break;
            case KFLDSceneState.STATE_FIGHT:
                //本阶段战旗时间总时间
                //当前战斗状态下 战盟信息
                if (isHaveTeamZhanLing)
                {
                    // The elapsed hold time is recomputed from the clock on each tick instead of
                    // being decremented, so it follows the stored start timestamp. Without a
                    // holder, the values set by SetSceneInfo stay as shown.
                    long shengYuSec = (Global.GetCorrectLocalTime() - zhanLingStartTick) / 1000;
                    m_QiZhiTimeValue.text = string.Format("{0}/{1}", UIHelper.FormatSecs1(shengYuSec, "-"), UIHelper.FormatSecs1(QiZhiTotalTime, "-"));
                    m_QiZhiTimeSlider.value = (float)shengYuSec / (float)QiZhiTotalTime;
                }
                break;
            case KFLDSceneState.STATE_END:
                //战旗结算总时间 暂时无用
                break;
            default:
                break;
        }
    }
 
    #endregion

    void LeaveScene() {
        // States are compared by their integer values. Any state ordered before STATE_END,
        // including the default before the first sync, counts as still running and needs
        // confirmation.
        if ((int)currentSceneState < (int)KFLDSceneState.STATE_END)
        {
            //活动还在
            TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), delegate(UnityEngine.GameObject sv) {

                //瞬间移动到 神渊之巅场景
                GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                this.Close();

            }, null, string.Empty, string.Empty, true, -1, null, null, true);

        }
        else {

            //瞬间移动到 神渊之巅场景
            GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            this.Close();
        }
    }

    #region 静态数据
    /// <summary>
    /// 战旗 怪物 ID
    /// </summary>
    public static KFLDQiZhiPos qizhiPosData;
    #endregion
}
