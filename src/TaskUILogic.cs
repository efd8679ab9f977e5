/*
 * Runs the full-screen task window, which has one panel per task kind: main chapter tasks, daily
 * ring tasks, WuZiCaiJi, ZhanMeng daily and ShenYuanShangJin. The XuanShang and ZhiXian tabs open
 * separate windows instead. InitializeComponent binds widgets by name and calls InitUIEvent, which
 * wires the clicks and decides which tabs are visible. Then the main chapter is drawn, or the
 * ShenYuanShangJin list on a cross-server map, and OnUILoadFinish applies any jump stored by
 * SetParam. Each tab method hides the other panels, restyles every tab, then fills its panel from
 * TaskManager, role data and config tables; server replies re-render panels and Update runs the
 * fast-finish cooldown.
 */
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using System;
using Server.Tools;


/// <summary>
/// Registered as E_UIWindows_TaskUI. The daily-task methods share TaskID, NpcID, DbID, dailyTask,
/// dailyTaskData and dTaskData. InitPartData and UpdateTaskCountInfo fill these fields, and
/// ShowDailyTaskDesc, the submit handlers and the award display read them, so the setters must run
/// first.
/// </summary>
public class TaskUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the answers to raising a daily task's stars (ret:taskID:star) and finishing them
    /// at once (ret) reach the window while it is open, and the abyss bounty's list, as it comes, its rows.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        // The base registration runs first, so whatever observers the base class sets up stay in
        // place alongside the ones added here.
        base.RegisterSocketEvent();
        // The reply's fields arrive in the order ret, task id, star level, and each is converted
        // to an int before the handler is called.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_DAILYTASK_UPDATE_STAR, e => NotifyShuaXingResult(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2])));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_DAILYTASK_ONCE_FINISH, e => NotifyYiJianWanChengResult(Global.SafeConvertToInt32(e.fields[0])));
        // Any task change re-runs ShowMainTask. It redraws the chapter of the current main task
        // into the main panel even while another tab is showing, so that panel already holds
        // current content when the player switches back.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_MODTASK, e => ShowMainTask());
        // The list reply, the refresh reply and the award reply all redraw the same rows. The
        // redraw reads TaskManager.SYSJTaskData rather than the event fields, so the rows show
        // whatever that shared data holds when the observer runs.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_SYRW_LIST, e => ShowShenYuanShangJinTaskInfo());
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_SHUAXINSYRW, e => ShowShenYuanShangJinTaskInfo());
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_SHILINGJIANGLI, e => ShowShenYuanShangJinTaskInfo());
    }

    /// <summary>
    /// These are widget names in the loaded window. InitializeComponent passes each one to a Get*
    /// lookup, so an object renamed in the window must be renamed here too, or the lookup will not
    /// find it.
    /// </summary>
    const string GoTask = "GoTask";
    const string FastFinish = "FastFinish";
    const string GODaily = "GODaily";
    const string NormalExp = "NormalExp";
    const string AdvanceExp = "AdvanceExp";

    const string ComfimFinish = "ComfimFinish";
    const string Cancel = "Cancel";
    const string CloseDlg = "CloseDlg";

    const string mainTaskBtn = "mainTaskBtn";
    const string dailyTaskBtn = "dailyTaskBtn";
    const string xuanShangTaskBtn = "xuanShangTaskBtn";
    const string zhiXianTaskBtn = "zhiXianTaskBtn";
    const string wuZiCaiJiBtn = "wuZiCaiJiBtn";

    const string Left = "Left";
    const string Right = "Right";
    const string zhangjieDesc = "zhangjieDesc";
    const string ptText = "ptText";
    const string needLevel = "needLevel";
    const string taskDesc = "taskDesc";
    const string goldnum = "goldnum";
    const string expnum = "expnum";
    const string renwumingcheng = "renwumingcheng";
    const string finishInfo = "finishInfo";
    const string Attack = "Attack";
    const string Defense = "Defense";
    const string MDefens = "MDefens";
    const string MaxLifeV = "MaxLifeV";
    const string dailyAwardDesc = "dailyAwardDesc";
    const string diamandcost = "diamandcost";
    const string dailyTaskTimes = "dailyTaskTimes";
    const string dailyTaskDesc = "dailyTaskDesc";
    const string dailytaskptLabel = "dailytaskptLabel";
    const string dailymoneyaward = "dailymoneyaward";
    const string dailyexpaward = "dailyexpaward";
    const string DailyMoneySuangBeiSprite = "DailyMoneySuangBeiSprite";
    const string advacneexpcost = "advacneexpcost";
    const string confirmDiamondCost = "confirmDiamondCost";
    const string maintask = "maintask";
    const string jindupt = "jindupt";
    const string taskDetail = "taskDetail";
    const string taskAward = "taskAward";
    const string dailyTaskaward = "dailyTaskaward";
    const string dailytaskpt = "dailytaskpt";
    const string dailytask = "dailytask";
    const string ConfirmDlg = "ConfirmDlg";
    const string dailytaskInfoContainer = "dailytaskInfoContainer";
    const string AwardGrid = "AwardGrid";
    const string ZhangJieNum = "ZhangJieNum";
    const string ZhangJieName = "ZhangJieName";
    const string DailyTaskNameLabel = "DailyTaskNameLabel";
    const string LevelLabel = "LevelLabel";
    const string SuangBeiSprite = "SuangBeiSprite";
    const string ShowCiShuangBeiObj = "ShowCiShuangBeiObj";
    const string MainTaskYiWanChengSpr = "MainTaskYiWanChengSpr";
    const string dailytaskDetail = "dailytaskDetail";
    const string DailyTaskYiWanChengSpr = "DailyTaskYiWanChengSpr";
    const string WuZiCaiJi = "WuZiCaiJi";
    const string TodayLuckValue = "TodayLuckValue";
    const string LuckSpr = "LuckSpr";
    const string CaiJiTaskDic = "CaiJiTaskDic";
    const string CaiJiTaskNameLabel = "CaiJiTaskNameLabel";
    const string CaiJiTaskRightDicLabel = "CaiJiTaskRightDicLabel";
    const string CaiJiTaskAwardGrid = "CaiJiTaskAwardGrid";
    const string GoToCaiJiBtn = "GoToCaiJiBtn";
    /// <summary>
    /// The lookup uses this string, so m_GoToJiHuoBtn binds to the object named GoToFuLiBtn; the
    /// constant's own name plays no part.
    /// </summary>
    const string GoToJiHuoBtn = "GoToFuLiBtn";
    const string TipsLabel = "TipsLabel";

    const string zhanMengRiChangBtn = "zhanMengRiChangBtn";
    const string zhanMengRiChang = "zhanMengRiChang";
    const string ZMRCJinDU = "ZMRCJinDU";
    const string ZMRCJinDuNumLabel = "ZMRCJinDuNumLabel";
    const string ZMTodayLuckValue = "ZMTodayLuckValue";
    const string ZMRCRight = "ZMRCRight";
    const string ZMRCTaskNameLabel = "ZMRCTaskNameLabel";
    const string ZMRCTaskDesc = "ZMRCTaskDesc";
    const string FenXiangTaskBtn = "FenXiangTaskBtn";
    const string LiJiQianWangBtn = "LiJiQianWangBtn";
    const string FangQiTaskBtn = "FangQiTaskBtn";
    const string ZMRCTaskYiWanChengSpr = "ZMRCTaskYiWanChengSpr";
    const string ZMRCtaskInfoContainer = "ZMRCtaskInfoContainer";
    const string ZMLeftDesValue = "ZMLeftDesValue";
    const string ZMRCGrid = "ZMRCGrid";
    const string moneyAwardSprite = "moneyAwardSprite";
    const string ExpAwardSprite = "ExpAwardSprite";
    const string ZMLuckSpr = "ZMLuckSpr";
    const string CJmoneyAwardSprite = "CJmoneyAwardSprite";
    const string CJEXPAwardSprite = "CJEXPAwardSprite";
    const string ZMBtnHint = "ZMBtnHint";
    const string ZMHelpPanel = "ZMHelpPanel";
    const string ZMHelpLb = "ZMHelpLb";
    const string ZMCollider = "ZMCollider";

    const string ZMRCShowCiShuangBeiObj = "ZMRCShowCiShuangBeiObj";
    const string ShenYuanShangJin = "ShenYuanShangJin";
    const string SYSJHelpPanel = "SYSJHelpPanel";
    const string SYSJTaskItem = "SYSJTaskItem";
    const string SYSJBtnHint = "SYSJBtnHint";
    const string SYSJRefreshTaskBtn = "SYSJRefreshTaskBtn";
    const string shangJinTaskBtn = "shangJinTaskBtn";
    const string SYSJZuanShiSprite = "SYSJZuanShiSprite";
    const string SYSJPayGoodsSpr = "SYSJPayGoodsSpr";
    const string SYSJTaskJinDu = "SYSJTaskJinDu";
    const string SYSJTaskDecLabel = "SYSJTaskDecLabel";
    const string SYSJBtnNameLabel = "SYSJBtnNameLabel";
    const string CenterSprite = "CenterSprite";
    const string SYSJCenter = "SYSJCenter";
    const string SYSJHelpCollider = "SYSJHelpCollider";
    const string SYSJHelpLb = "SYSJHelpLb";

    /// <summary>
    /// Seconds the fast-finish button stays disabled after a request. OnYiJianWanCheng_Click copies
    /// this value into mFastFinishCDTime, and Update counts that down.
    /// </summary>
    private const float FastFinishCD = 2f;
   

    TMButton m_GoTask;
    TMButton m_FastFinish;
    TMButton m_GODaily;
    TMButton m_NormalExp;
    TMButton m_ComfimFinish;
    TMButton m_Cancel;
    TMButton m_CloseDlg;

    UISprite m_mainTaskBtn;
    UISprite m_dailyTaskBtn;
    UISprite m_xuanShangTaskBtn;
    UISprite m_zhiXianTaskBtn;
    UISprite m_wuZiCaiJiBtn;

    UISprite m_Left;
    UISprite m_Right;
    UILabel m_zhangjieDesc;
    UILabel m_ptText;
    UILabel m_needLevel;
    UILabel m_taskDesc;
    UILabel m_goldnum;
    UILabel m_expnum;
    UILabel m_renwumingcheng;
    UILabel m_finishInfo;
    UILabel m_Attack;
    UILabel m_Defense;
    UILabel m_MDefens;
    UILabel m_MaxLifeV;
    UILabel m_dailyAwardDesc;
    UILabel m_diamandcost;
    UILabel m_dailyTaskTimes;
    UILabel m_dailyTaskDesc;
    UILabel m_dailytaskptLabel;
    UILabel m_dailymoneyaward;
    UILabel m_dailyexpaward;
    UISprite m_DailyMoneySuangBeiSprite;
    UILabel m_advacneexpcost;
    UILabel m_confirmDiamondCost;

    GameObject m_maintask;
    GameObject m_jindupt;
    GameObject m_taskDetail;
    GameObject m_taskAward;
    UIGrid m_dailyTaskaward;


    GameObject m_dailytaskpt;

    GameObject m_dailytask;
    GameObject m_ConfirmDlg;
    GameObject m_dailytaskInfoContainer;
    /// <summary>
    /// The chapter shown in the main panel, -1 until ShowChapter runs. The left and right arrows
    /// call ShowChapter with this value minus one or plus one.
    /// </summary>
    private int CurChapter = -1;

    UIGrid m_AwardGrid;
    /// <summary>
    /// Reward strings for the current daily ring, up to four. LoadData fills them during
    /// InitDailyData and SetExAwards joins them for display.
    /// </summary>
    public string[] Awards = new string[4];
    public int[] AwardsStar = new int[4];
    /// <summary>
    /// Goods currently shown under the daily task. SetCurrStarAward clears the list and AddGoodIcon
    /// appends one entry per icon it places.
    /// </summary>
    public List<Server.Data.GoodsData> awardGoodsList = new List<Server.Data.GoodsData>();

    //zhang jie ->  章 
    UILabel m_ZhangJieNum;
    //zhang jie -> 名称
    UILabel m_ZhangJieName;
    /// <summary>
    /// zhi xian , bang hui pao huan .....
    /// </summary> //任务名称 
    UILabel m_DailyTaskNameLabel;

    UILabel m_LevelLabel;
    UISprite m_SuangBeiSprite;
    GameObject m_ShowCiShuangBeiObj;
    GameObject m_MainTaskYiWanChengSpr;
    GameObject m_dailytaskDetail;
    GameObject m_DailyTaskYiWanChengSpr;

    /// <summary>
    /// Replaced with a fresh empty array on each InitDailyData call.
    /// </summary>
    public UILabel[] starLabels = new UILabel[4];


    GameObject m_WuZiCaiJi;

    UILabel m_TodayLuckValue;//今日人品运势
    UISprite m_LuckSpr;

    UILabel m_CaiJiTaskDic;
    UILabel m_CaiJiTaskNameLabel;
    UILabel m_CaiJiTaskRightDicLabel;
    UIGrid m_CaiJiTaskAwardGrid;
    UISprite m_GoToCaiJiBtn;
    GameObject m_GoToJiHuoBtn;        //前往激活
    UILabel m_TipsLabel;

    #region 占梦日常

    UISprite m_zhanMengRiChangBtn;
    GameObject m_zhanMengRiChang;
    UISlider m_ZMRCJinDU;         //进度条
    UILabel m_ZMRCJinDuNumLabel;  //进度数值
    UILabel m_ZMTodayLuckValue;   //今日人品运势
    GameObject m_ZMRCRight;
    UILabel m_ZMRCTaskNameLabel;
    UILabel m_ZMRCTaskDesc;
    TMButton m_FenXiangTaskBtn;         //分享按钮
    TMButton m_LiJiQianWangBtn;         //立即前往按钮
    TMButton m_FangQiTaskBtn;           //放弃任务按钮
    GameObject m_ZMRCTaskYiWanChengSpr;     //任务已完成文字
    GameObject m_ZMRCtaskInfoContainer;     //任务栏目
    UILabel m_ZMLeftDesValue;               //剩余多少轮
    UIGrid m_ZMRCGrid;                      //奖励颜色
    GameObject m_moneyAwardSprite;
    GameObject m_ExpAwardSprite;
    UISprite m_ZMLuckSpr;
    GameObject m_CJEXPAwardSprite;
    GameObject m_CJmoneyAwardSprite;
    TMButton m_ZMBtnHint;
    GameObject m_ZMHelpPanel;
    UILabel m_ZMHelpLb;
    TMButton m_ZMCollider;
    GameObject m_ZMRCShowCiShuangBeiObj;

    #endregion

    #region 神渊赏金
    public const string imagUrl = "NetImages/GameRes/Images/TaskZhangJie/{0}.png";
    GameObject m_ShenYuanShangJin;
    GameObject m_SYSJHelpPanel;
    GameObject m_SYSJTaskItem;
    /// <summary>
    /// Pool of ShenYuanShangJin row objects, which are never destroyed.
    /// ShowShenYuanShangJinTaskInfo hides all of them and SYSJTaskItemPool reactivates them in
    /// order, creating a new row only when every pooled row is already active.
    /// </summary>
    List<GameObject> _sYSJTaskItemList = new List<GameObject>();
    TMButton m_SYSJBtnHint;
    TMButton m_SYSJRefreshTaskBtn;
    UISprite m_shangJinTaskBtn;
    UISprite m_SYSJZuanShiSprite;
    ShowNetImage m_SYSJPayGoodsSpr;
    UILabel m_SYSJTaskJinDu;
    UILabel m_SYSJTaskDecLabel;
    UILabel m_SYSJBtnNameLabel;
    UITexture m_CenterSprite;
    UIGrid m_SYSJCenter;
    TMButton m_SYSJHelpCollider;
    UILabel m_SYSJHelpLb;

    #endregion

    /// <summary>
    /// Set once ShowDailyTaskUI has asked InitPartData for the daily task, so later visits to the
    /// daily tab skip that step. ShowMainTaskUI and InitializeComponent clear it again.
    /// </summary>
    private bool AlreadySendDailyRequest;
    /// <summary>
    /// Whether the last daily submission asked for double experience. When it is set,
    /// NotifySubmitResult doubles the experience it reports.
    /// </summary>
    private bool CommitDailyTaskType;
    /// <summary>
    /// Experience last computed by ResreshTaskAwardsData, after the double-time and quality
    /// multipliers. NotifySubmitResult shows this value in its hint.
    /// </summary>
    private long Experienceaward;
    private UILabel mFastFinishLable;
    /// <summary>
    /// Seconds left on the fast-finish cooldown; a negative value means idle, and Update returns at
    /// once. The field starts at 0, so the first Update drives it below zero, which enables
    /// m_FastFinish and sets its normal caption once.
    /// </summary>
    private float mFastFinishCDTime;
    private bool isJumpTo;
    /// <summary>
    /// The tab to open after load: 1 for the daily tab, 2 for WuZiCaiJi, 0 for none. SetParam sets
    /// it and OnUILoadFinish reads it.
    /// </summary>
    private int JumpTo;
    /// <summary>
    /// Diamond cost of one daily fast finish. InitDailyData reads it from config and clamps it to
    /// at least 0, and UpdateTaskCountInfo shows it.
    /// </summary>
    private int CompleteTaskNeedYuanBao;
    /// <summary>
    /// Config entry of the daily task bound by InitPartData. ShowDailyTaskDesc reads its targets
    /// and title from here.
    /// </summary>
    private TaskVO dailyTask;
    /// <summary>
    /// Server record of that daily task, holding progress values, DbID, awards and star level.
    /// </summary>
    private Server.Data.TaskData dailyTaskData;
    /// <summary>
    /// Per-class daily counters from TaskManager, such as RecNum and RecTime. UpdateTaskCountInfo
    /// refreshes this record; SetCurrCompose and ResreshTaskAwardsData read it.
    /// </summary>
    private Server.Data.DailyTaskData dTaskData;
    /// <summary>
    /// Ring count compared with dTaskData.RecNum in ResreshTaskAwardsData to decide whether the
    /// experience increase is shown. InitDailyData resets it to 0.
    /// </summary>
    private int PreHuan;
    /// <summary>
    /// Experience remembered by ResreshTaskAwardsData, used as the base for the green '+difference'
    /// text.
    /// </summary>
    private long PreJingYan;
    /// <summary>
    /// True when ShowDailyTaskDesc found both targets of the daily task met. OnFinishDailyTask
    /// submits only while it is true.
    /// </summary>
    private bool IsCompleted;
    /// <summary>
    /// Daily task cap. InitDailyData loads it from config, and UpdateTaskCountInfo and
    /// SetCurrCompose overwrite it with TaskManager.GetMaxDailyTaskNum.
    /// </summary>
    private int maxCount;
    private List<GoodIcon> mainTaskGoodsIconList = new List<GoodIcon>();
    /// <summary>
    /// Ids of the bound daily task, its NPC and its server record, plus the map code. All stay -1
    /// until InitPartData stores them; the submit and fast-finish requests send them.
    /// </summary>
    private int TaskID = -1;
    private int NpcID = -1;
    private int DbID = -1;
    private int MapCode = -1;
    /// <summary>
    /// Extra id sent with every fast-finish request.
    /// </summary>
    private int NPCExtensionID = 119;

    /// <summary>
    /// Experience multipliers for green, blue, purple and orange, in that order, filled by LoadData
    /// from the config row that matches the role. Because the array is static, the values persist
    /// across window instances and stay 0 until some LoadData call finds a row.
    /// </summary>
    private static float[] MulliVals = new float[4];
    /// <summary>
    /// NGUI color markup around {0}; daily task descriptions are formatted through it.
    /// </summary>
    public static string Task_Desc_Color = "[FFFFFFFF]{0}[-]";

    /// <summary>
    /// Looks the window up in GameUIFrameLogic by type. The as-cast yields null if the registered
    /// instance is not a TaskUILogic.
    /// </summary>
    public static TaskUILogic Instance
    {
        get
        {
            return GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskUI) as TaskUILogic;
        }
    }

    GameObject m_ZunGui;
    UILabel m_BtnLabel;
    UISprite m_Diamand;
    GameObject m_caiJiZunGui;

    /// <summary>
    /// Child names inside each ShenYuanShangJin row and inside the daily fast-finish area. Rows
    /// look them up one row at a time; InitializeComponent looks up the others once.
    /// </summary>
    protected const string n_GetTaskBtn = "GetTaskBtn";
    protected const string n_GiveUpBtn = "GiveUpBtn";
    protected const string n_GetAwardBtn = "GetAwardBtn";
    protected const string n_BG = "BG";
    protected const string n_TaskTittleLabel = "TaskTittleLabel";
    protected const string n_TaskDec = "TaskDec";
    protected const string n_TaskAwardItem = "TaskAwardItem";
    protected const string n_TaskFinish = "TaskFinish";
    protected const string n_CurrDoing = "CurrDoing";
    protected const string n_TaskAward = "TaskAward";
    protected const string n_ZunGui = "zungui";
    protected const string n_BtnLabel = "BtnLabel";
    protected const string n_diamandcost = "diamandcost";
    protected const string n_Diamand = "Diamand";
    protected const string n_caiJiZunGui = "CaiJiZunGui";

    /// <summary>
    /// On a failed load the window closes and nothing is bound. Otherwise every widget is looked up
    /// by name, CurChapter and AlreadySendDailyRequest are reset, the fast-finish label is cached
    /// for Update, and InitUIEvent wires handlers and tab visibility. On a cross-server map the
    /// ShenYuanShangJin tab opens only if TaskManager.SYSJTaskData exists; elsewhere the current
    /// main chapter is drawn. With Context.IsHaiwai, ShowNetImage components are added to four
    /// named children near m_CenterSprite so their textures load from the given paths.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        #region 初始化控件
        this.m_GoTask = GetTMButton(GoTask);
        this.m_FastFinish = GetTMButton(FastFinish);
        this.m_GODaily = GetTMButton(GODaily);
        this.m_NormalExp = GetTMButton(NormalExp);

        this.m_ComfimFinish = GetTMButton(ComfimFinish);
        this.m_Cancel = GetTMButton(Cancel);
        this.m_CloseDlg = GetTMButton(CloseDlg);


        m_mainTaskBtn = GetSprite(mainTaskBtn);
        m_dailyTaskBtn = GetSprite(dailyTaskBtn);
        m_xuanShangTaskBtn = GetSprite(xuanShangTaskBtn);
        m_zhiXianTaskBtn = GetSprite(zhiXianTaskBtn);
        m_wuZiCaiJiBtn = GetSprite(wuZiCaiJiBtn);

        m_Left = GetSprite(Left);
        m_Right = GetSprite(Right);
        m_zhangjieDesc = GetLabel(zhangjieDesc);
        m_ptText = GetLabel(ptText);
        m_needLevel = GetLabel(needLevel);
        m_taskDesc = GetLabel(taskDesc);
        m_goldnum = GetLabel(goldnum);
        m_expnum = GetLabel(expnum);
        m_renwumingcheng = GetLabel(renwumingcheng);
        m_finishInfo = GetLabel(finishInfo);
        m_Attack = GetLabel(Attack);
        m_Defense = GetLabel(Defense);
        m_MDefens = GetLabel(MDefens);
        m_MaxLifeV = GetLabel(MaxLifeV);
        m_dailyAwardDesc = GetLabel(dailyAwardDesc);
        m_diamandcost = GetLabel(diamandcost);
        m_dailyTaskTimes = GetLabel(dailyTaskTimes);
        m_dailyTaskDesc = GetLabel(dailyTaskDesc);

        m_dailymoneyaward = GetLabel(dailymoneyaward);
        m_dailyexpaward = GetLabel(dailyexpaward);

        m_DailyMoneySuangBeiSprite = GetSprite(DailyMoneySuangBeiSprite);
        m_advacneexpcost = GetLabel(advacneexpcost);
        m_confirmDiamondCost = GetLabel(confirmDiamondCost);

        m_maintask = GetGameObject(maintask);
        m_jindupt = GetGameObject(jindupt);
        m_taskDetail = GetGameObject(taskDetail);
        m_taskAward = GetGameObject(taskAward);
        m_dailyTaskaward = GetGrid(dailyTaskaward);
        m_dailytaskpt = GetGameObject(dailytaskpt);

        m_dailytask = GetGameObject(dailytask);
        m_ConfirmDlg = GetGameObject(ConfirmDlg);
        m_dailytaskInfoContainer = GetGameObject(dailytaskInfoContainer);
        m_dailytaskptLabel = GetLabel(dailytaskptLabel);

        m_AwardGrid = GetGrid(AwardGrid);
        m_ZhangJieNum = GetLabel(ZhangJieNum);
        m_ZhangJieName = GetLabel(ZhangJieName);
        m_DailyTaskNameLabel = GetLabel(DailyTaskNameLabel);
        m_LevelLabel = GetLabel(LevelLabel);
        m_SuangBeiSprite = GetSprite(SuangBeiSprite);
        m_ShowCiShuangBeiObj = GetGameObject(ShowCiShuangBeiObj);
        m_MainTaskYiWanChengSpr = GetGameObject(MainTaskYiWanChengSpr);
        m_dailytaskDetail = GetGameObject(dailytaskDetail);
        m_DailyTaskYiWanChengSpr = GetGameObject(DailyTaskYiWanChengSpr);

        m_WuZiCaiJi = GetGameObject(WuZiCaiJi);
        m_TodayLuckValue = this.GetLabel(TodayLuckValue);
        m_LuckSpr = GetSprite(LuckSpr);
        m_CaiJiTaskDic = GetLabel(CaiJiTaskDic);
        m_CaiJiTaskNameLabel = GetLabel(CaiJiTaskNameLabel);
        m_CaiJiTaskRightDicLabel = GetLabel(CaiJiTaskRightDicLabel);
        m_CaiJiTaskAwardGrid = GetGrid(CaiJiTaskAwardGrid);
        m_GoToCaiJiBtn = GetSprite(GoToCaiJiBtn);
        m_GoToJiHuoBtn = GetGameObject(GoToJiHuoBtn);
        m_TipsLabel = GetLabel(TipsLabel);

        m_zhanMengRiChangBtn = GetSprite(zhanMengRiChangBtn);
        m_zhanMengRiChang = GetGameObject(zhanMengRiChang);
        m_ZMRCJinDU = GetSlider(ZMRCJinDU);
        m_ZMRCJinDuNumLabel = GetLabel(ZMRCJinDuNumLabel);
        m_ZMTodayLuckValue = GetLabel(ZMTodayLuckValue);
        m_ZMRCRight = GetGameObject(ZMRCRight);
        m_ZMRCTaskNameLabel = GetLabel(ZMRCTaskNameLabel);
        m_ZMRCTaskDesc = GetLabel(ZMRCTaskDesc);
        m_FenXiangTaskBtn = GetTMButton(FenXiangTaskBtn);
        m_LiJiQianWangBtn = GetTMButton(LiJiQianWangBtn);
        m_FangQiTaskBtn = GetTMButton(FangQiTaskBtn);
        m_ZMRCTaskYiWanChengSpr = GetGameObject(ZMRCTaskYiWanChengSpr);
        m_ZMRCtaskInfoContainer = GetGameObject(ZMRCtaskInfoContainer);
        m_ZMLeftDesValue = GetLabel(ZMLeftDesValue);
        m_ZMRCGrid = GetGrid(ZMRCGrid);
        m_moneyAwardSprite = GetGameObject(moneyAwardSprite);
        m_ExpAwardSprite = GetGameObject(ExpAwardSprite);
        m_ZMLuckSpr = GetSprite(ZMLuckSpr);
        m_CJEXPAwardSprite = GetGameObject(CJEXPAwardSprite);
        m_CJmoneyAwardSprite = GetGameObject(CJmoneyAwardSprite);
        m_ZMBtnHint = GetTMButton(ZMBtnHint);
        m_ZMHelpPanel = GetGameObject(ZMHelpPanel);
        m_ZMHelpLb = GetLabel(ZMHelpLb);
        m_ZMCollider = GetTMButton(ZMCollider);
        m_ZMRCShowCiShuangBeiObj = GetGameObject(ZMRCShowCiShuangBeiObj);

        m_ShenYuanShangJin = GetGameObject(ShenYuanShangJin);
        m_SYSJHelpPanel = GetGameObject(SYSJHelpPanel);
        m_SYSJTaskItem = GetGameObject(SYSJTaskItem);
        m_SYSJBtnHint = GetTMButton(SYSJBtnHint);
        m_SYSJRefreshTaskBtn = GetTMButton(SYSJRefreshTaskBtn);
        m_shangJinTaskBtn = GetSprite(shangJinTaskBtn);
        m_SYSJZuanShiSprite = GetSprite(SYSJZuanShiSprite);
        m_SYSJTaskJinDu = GetLabel(SYSJTaskJinDu);
        m_SYSJTaskDecLabel = GetLabel(SYSJTaskDecLabel);
        m_SYSJBtnNameLabel = GetLabel(SYSJBtnNameLabel);
        m_CenterSprite = GetUITexture(CenterSprite);
        m_SYSJCenter = GetGrid(SYSJCenter);
        m_SYSJHelpCollider = GetTMButton(SYSJHelpCollider);
        m_SYSJHelpLb = GetLabel(SYSJHelpLb);
        m_SYSJPayGoodsSpr = GetNetImage(SYSJPayGoodsSpr);

        m_ZunGui = GetGameObject(n_ZunGui);
        m_caiJiZunGui = GetGameObject(n_caiJiZunGui);
        #endregion

        CurChapter = -1;
        AlreadySendDailyRequest = false;

        mFastFinishLable = m_FastFinish.Label;

        m_Diamand = GetSprite(n_Diamand);
        m_BtnLabel = GetLabel(n_BtnLabel);

        InitUIEvent();


        if (Global.isKuaFuMap())
        {
            if (TaskManager.SYSJTaskData != null)
            {
                ClickShenYuanShangJinBtn(null);
            }
        }
        else
        {
            // 初始化章節任務UI
            ShowMainTask();
        }

        if(Context.IsHaiwai)
        {
            var lefttranform = m_CenterSprite.transform.parent.parent.FindChild("TaskBorder").transform.FindChild("LeftTexture");
            if (lefttranform != null)
            {
                var netTexture = lefttranform.gameObject.AddComponent<ShowNetImage>();
                if (netTexture != null)
                {
                    netTexture.URL = "NetImages/GameRes/ResourcesImages/RenWu_GaiZi01.png";
                    netTexture.MakePixelPerfect = true;
                }
            }

            var righttranform = m_CenterSprite.transform.parent.parent.FindChild("TaskBorder").transform.FindChild("RightTexture");
            if (righttranform != null)
            {
                var netTexture = righttranform.gameObject.AddComponent<ShowNetImage>();
                if (netTexture != null)
                {
                    netTexture.URL = "NetImages/GameRes/ResourcesImages/RenWu_GaiZi01.png";
                    netTexture.MakePixelPerfect = true;
                }
            }

            var lefttranform2 = m_CenterSprite.transform.parent.FindChild("BgSprite");
            if (lefttranform2 != null)
            {
                var netTexture = lefttranform2.gameObject.AddComponent<ShowNetImage>();
                if (netTexture != null)
                {
                    netTexture.URL = "NetImages/GameRes/ResourcesImages/RenWu_BG02.png";
                    netTexture.MakePixelPerfect = true;
                }
            }

            var righttranform2 = m_CenterSprite.transform.parent.FindChild("BgSprite (1)");
            if (righttranform2 != null)
            {
                var netTexture = righttranform2.gameObject.AddComponent<ShowNetImage>();
                if (netTexture != null)
                {
                    netTexture.URL = "NetImages/GameRes/ResourcesImages/RenWu_BG02.png";
                    netTexture.MakePixelPerfect = true;
                }
            }
        }
    }

    /// <summary>
    /// Runs after the window has finished loading, so a jump stored by SetParam is applied after
    /// InitializeComponent has chosen its default tab.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Only 1 and 2 switch tabs; any other value keeps the tab InitializeComponent picked.
        switch (JumpTo)
        {
            case 1:
                
                this.ShowDailyTaskUI(null);
                break;
            case 2:
                
                this.ShowWuZiCaiJiTaskUI(null);
                break;
        }

        // Three cases govern the WuZiCaiJi activation area. With role parameter 28 above 0 and
        // VIPSweep both open and allowed, the CaiJiZunGui marker hides and the button text becomes
        // STR_YIJIANWANCHENG1599. The second case needs VIPSweep to be both unopened and
        // forbidden. Every other mix, for example unopened but not forbidden, lands in the last
        // case, which shows the marker with the STR_QIANWANGJIHUO180 text.
        if (Global.Data.roleData.RoleCommonUseIntPamams[28] > 0  && GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep) && !Global.IsForbidFun((int)ForbidFuncs.VIPSweep))
        {
            m_caiJiZunGui.gameObject.SetActive(false);
            if (m_GoToJiHuoBtn != null)
            {
                var label = m_GoToJiHuoBtn.GetComponentInChildren<UILabel>();
                if (label != null)
                {
                    label.text = Localization.Get("STR_YIJIANWANCHENG1599");
                }
            }
        }
        else if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep) && Global.IsForbidFun((int)ForbidFuncs.VIPSweep))
        {
            m_caiJiZunGui.gameObject.SetActive(false);
            var label = m_GoToJiHuoBtn.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = Localization.Get("STR_QIANWANGJIHUO180");
            }
        }
        else
        {
            m_caiJiZunGui.gameObject.SetActive(true);

            var label = m_GoToJiHuoBtn.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = Localization.Get("STR_QIANWANGJIHUO180");
            }
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_TaskUI;
    }

    /// <summary>
    /// Only the exact strings ZunGuiFuLi_1 and ZunGuiFuLi_2 set JumpTo, to 1 or 2. Other strings,
    /// and non-string parameters (which the as-cast turns into null), leave it unchanged.
    /// </summary>
    public override void SetParam(object param)
    {
        string value = param as string;
        if (value != null && value.Equals("ZunGuiFuLi_1"))
        {
            JumpTo = 1;
        }
        if (value != null && value.Equals("ZunGuiFuLi_2"))
        {
            JumpTo = 2;
        }
    }

    /// <summary>
    /// Wires every tab and button, shows the main panel as the default tab, and decides which tabs
    /// are visible from the map, the opened functions and the task data. It runs once from
    /// InitializeComponent, so tab visibility reflects the state at load time.
    /// </summary>
    void InitUIEvent()
    {
        // onClick is assigned rather than added to, replacing any handler set earlier on that
        // object.
        UIEventListener.Get(m_dailyTaskBtn.gameObject).onClick = ShowDailyTaskUI;
        UIEventListener.Get(m_mainTaskBtn.gameObject).onClick = ShowMainTaskUI;
        UIEventListener.Get(m_xuanShangTaskBtn.gameObject).onClick = ShowXuanShangTaskUI;
        UIEventListener.Get(m_zhiXianTaskBtn.gameObject).onClick = ShowZhiXianTaskUI;
        UIEventListener.Get(m_wuZiCaiJiBtn.gameObject).onClick = ShowWuZiCaiJiTaskUI;
        UIEventListener.Get(m_GoToCaiJiBtn.gameObject).onClick = ClickGoToCaiJiTaskBtn;
        UIEventListener.Get(m_GoToJiHuoBtn.gameObject).onClick = ClickGoToJiHuoTaskBtn;

        //占梦日常
        UIEventListener.Get(m_zhanMengRiChangBtn.gameObject).onClick = ClickZhanMengRiChangBtn;
        //神渊赏金
        UIEventListener.Get(m_shangJinTaskBtn.gameObject).onClick = ClickShenYuanShangJinBtn;

        // The help panels open from the hint buttons and close from their collider buttons.
        // ShowShenYuanShangJinTaskInfo assigns the same two ShenYuanShangJin handlers again on
        // every redraw.
        m_ZMBtnHint.MouseLeftButtonUp = s => { m_ZMHelpPanel.SetActive(true); };
        m_SYSJBtnHint.MouseLeftButtonUp = s => { m_SYSJHelpPanel.SetActive(true); };
        m_ZMCollider.MouseLeftButtonUp = s => { m_ZMHelpPanel.SetActive(false); };
        m_SYSJHelpCollider.MouseLeftButtonUp = s => { m_SYSJHelpPanel.SetActive(false); };

        m_FenXiangTaskBtn.MouseLeftButtonUp = s => { ClickZhanMengRiChangFenXiangBtn(); };
        m_LiJiQianWangBtn.MouseLeftButtonUp = s => { ClickZhanMengRiChangGoToBtn(); };
        m_FangQiTaskBtn.MouseLeftButtonUp = s => { ClickZhanMengRiChangFangQiBtn(); };

        // 章節任務界面
        m_dailyTaskBtn.spriteName = "2JiYeQian_02";
        // Default state: the main panel is visible, the main tab uses the _01 sprite and the
        // others use _02.
        m_dailytask.SetActive(false);
        m_maintask.SetActive(true);
        m_mainTaskBtn.spriteName = "2JiYeQian_01";
        m_xuanShangTaskBtn.spriteName = "2JiYeQian_02";
        m_zhiXianTaskBtn.spriteName = "2JiYeQian_02";

        // The main chapter arrows and the go button are wired unconditionally; the daily buttons
        // get handlers only in the daily branch below.
        InitMainTaskEvent();
        bool isKuaFuMap = Global.isKuaFuMap();
        int taskId;
        int npcId;
        // Only taskId is read afterwards: a value of at least 1 is one of the conditions for
        // showing the daily tab.
        TaskManager.CanDoPaoHuanTask((int)TaskClasses.DailyTask, out taskId, out npcId);

        int DailyTaskID = -1;
        if (Global.Data.roleData.TaskDataList != null)
        {
            for (int i = 0; i < Global.Data.roleData.TaskDataList.Count; i++)
            {
                TaskVO task = ConfigVO<TaskVO>.Instance.GetData(Global.Data.roleData.TaskDataList[i].DoingTaskID);
                if (task != null)
                {
                    if (task.DestNPC != 119)
                    {
                        continue;
                    }

                    int tempTaskID2;
                    int tempNpcID2;
                    var taskClass = task.TaskClass;
                    if (taskClass == (int)(TaskClasses.DailyTask) && TaskManager.CanDoPaoHuanTask((int)taskClass, out tempTaskID2, out tempNpcID2))
                    {
                        DailyTaskID = Global.Data.roleData.TaskDataList[i].DoingTaskID;
                        break;
                    }
                }
            }
        }

        // The main tab is hidden on cross-server maps, matching InitializeComponent, which skips
        // the main chapter there.
        if (isKuaFuMap)
        {
            m_mainTaskBtn.gameObject.SetActive(false);
        }
        else
        {
            m_mainTaskBtn.gameObject.SetActive(true);
        }

        Server.Data.TaskData zg = null;
        // zg receives the held daily task record, or null when none is held.
        Super.FindHavingMainTask((int)TaskClasses.DailyTask, out zg);

        // The daily tab needs all four conditions: a normal map, the RiChangRenWu function opened,
        // a daily step from CanDoPaoHuanTask, and a held daily task. InitDailyEvent runs only
        // then, so while the tab is hidden the daily buttons get no handlers from this class.
        if (!isKuaFuMap && GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.RiChangRenWu) && (taskId >= 1) && zg != null)
        {
            m_dailyTaskBtn.gameObject.SetActive(true);
            InitDailyEvent();
        }
        else
        {
            m_dailyTaskBtn.gameObject.SetActive(false);
        }

        #region  占梦等级相关

        string reason;

        // The ZhanMeng tab also requires Faction above 0, on top of the map and function checks.
        if (!isKuaFuMap && Global.Data.roleData.Faction > 0  && UIHelper.IsGongNengOpenedOrHint(GongNengIDs.ZhanMengRiChang, false, out reason))
        {
            m_zhanMengRiChangBtn.gameObject.SetActive(true);
        }
        else
        {
            m_zhanMengRiChangBtn.gameObject.SetActive(false);
        }
        #endregion

        if (!isKuaFuMap && GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.WuZiCaiJi) && (Global.CanGetWuZiCaiJiTask))
        {
            m_wuZiCaiJiBtn.gameObject.SetActive(true);
        }
        else
        {
            m_wuZiCaiJiBtn.gameObject.SetActive(false);
        }

        #region 神渊赏金
        // The tab is hidden first, so it stays hidden whenever KFShangJin is forbidden. Unlike the
        // other tabs, this one ignores the cross-server check and depends only on the KFTask
        // function and on TaskManager.SYSJTaskData being present.
        m_shangJinTaskBtn.gameObject.SetActive(false);

        if (!Global.IsForbidFun((int)ForbidFuncs.KFShangJin))
        {
            if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.KFTask) && (TaskManager.SYSJTaskData != null))
            {
                m_shangJinTaskBtn.gameObject.SetActive(true);
            }
            else
            {
                m_shangJinTaskBtn.gameObject.SetActive(false);
            }
        }
        #endregion

        if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.XuanShangTask))
        {
        }

        if (!isKuaFuMap && GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.zhiXianTask))
        {
            m_zhiXianTaskBtn.gameObject.SetActive(true);
        }
        else
        {
            m_zhiXianTaskBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reopening first closes the window, and the Close override also closes the XuanShang and
    /// ZhiXian windows and the public top UI. The full-screen flag is set before base.Open; then
    /// the layout is loaded and the open sound plays.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            this.Close();
        }

        m_bIsFullScreenUI = true;
        base.Open();
        LoadUIByPath(UIConst.UI_TASK_PATH);

        OpenForm();
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenMission", 1f, 0f, false);

    }

    /// <summary>
    /// Shows the daily tab right after opening. The other route is SetParam with ZunGuiFuLi_1,
    /// which waits for OnUILoadFinish.
    /// </summary>
    public void OpenDailyTaskUI()
    {
        Open();
        ShowDailyTaskUI(null);
    }

    public void OpenMainTaskUI()
    {
        Open();
        ShowMainTaskUI(null);
    }

 

    #region 神渊赏金

    /// <summary>
    /// Switches to the ShenYuanShangJin tab: closes the ZhiXian and XuanShang windows, hides the
    /// central texture (only this tab does that), shows its own panel and redraws the rows.
    /// InitializeComponent calls it with null on cross-server maps.
    /// </summary>
    public void ClickShenYuanShangJinBtn(GameObject obj)
    {
        ZhiXianTaskUILogic uiInstanceByType = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhiXianTaskUI) as ZhiXianTaskUILogic;
        if (uiInstanceByType != null && uiInstanceByType.isOpen())
        {
            uiInstanceByType.Close();
        }

        XuanShangTaskUILogic xuanShangTaskUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_XuanShangTask) as XuanShangTaskUILogic;
        if (xuanShangTaskUILogic != null && xuanShangTaskUILogic.isOpen())
        {
            xuanShangTaskUILogic.Close();
        }

        m_CenterSprite.gameObject.SetActive(false);

        m_maintask.SetActive(false);
        m_dailytask.SetActive(false);
        m_WuZiCaiJi.SetActive(false);
        m_zhanMengRiChang.SetActive(false);
        m_ShenYuanShangJin.SetActive(true);

        // The selected tab uses the _01 sprite and all others _02; the same pattern repeats in
        // every tab method.
        m_dailyTaskBtn.spriteName = "2JiYeQian_02";
        m_mainTaskBtn.spriteName = "2JiYeQian_02";
        m_xuanShangTaskBtn.spriteName = "2JiYeQian_02";
        m_zhiXianTaskBtn.spriteName = "2JiYeQian_02";
        m_zhanMengRiChangBtn.spriteName = "2JiYeQian_02";
        m_wuZiCaiJiBtn.spriteName = "2JiYeQian_02";
        m_shangJinTaskBtn.spriteName = "2JiYeQian_01";

        // GetComponentInChildren(true) includes inactive children, so the label is restyled even
        // while it is hidden. Unselected tabs get the outlined gradient style; the selected one
        // gets Outline2x without gradient.
        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline2x;
        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = false;
        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        // Each tab is resized to match its new sprite once the sprite names have changed.
        m_zhiXianTaskBtn.MakePixelPerfect();
        m_dailyTaskBtn.MakePixelPerfect();
        m_mainTaskBtn.MakePixelPerfect();
        m_xuanShangTaskBtn.MakePixelPerfect();
        m_wuZiCaiJiBtn.MakePixelPerfect();
        m_zhanMengRiChangBtn.MakePixelPerfect();
        m_shangJinTaskBtn.MakePixelPerfect();

        ShowShenYuanShangJinTaskInfo();
    }

    /// <summary>
    /// Redraws the ShenYuanShangJin panel from TaskManager.SYSJTaskData: the progress text, the
    /// price on the refresh button, that button's click handler, and one pooled row per task. It
    /// can run while the panel is hidden, because three server replies call it.
    /// </summary>
    public void ShowShenYuanShangJinTaskInfo()
    {
        // A request goes out on every redraw, including the redraws triggered by server replies.
        GameInstance.Game.SendRequestKuaFuCondition();
        // Every pooled row is hidden before the rows are rebuilt, so leftovers from a longer
        // earlier list stay hidden.
        _sYSJTaskItemList.ForEach(item => item.SetActive(false));

        // Without data, the rows stay hidden and the refresh button keeps the handler from the
        // previous redraw.
        if (TaskManager.SYSJTaskData == null)
        {
            return;
        }

        // Indexes into the diamond prices and the item counts from config. A value of -1 means
        // that way of paying is not offered in this redraw.
        int zuanShiIndex = -1;
        int indexNum = -1;

        // Comma-separated lists indexed by paid refresh number. With FreeRefreshNum 3,
        // RefreshResPrices 10,20,50 and RefreshTimes 4, the paid index is 4-3=1 and the price is
        // 20. At RefreshTimes 9 the index 6 is past the end and clamps to the last entry, 50.
        string[] payGoodsNum = KFTaskConfigsVO.GetParamsByName("RefreshGoodsNum").Split(',');
        string[] zuanShiNum = KFTaskConfigsVO.GetParamsByName("RefreshResPrices").Split(',');

        // Shown as the finished count over the DayMaxNum config value, for example 2/5.
        m_SYSJTaskJinDu.text = TaskManager.SYSJTaskData.FinishTimes + "/" + KFTaskConfigsVO.GetParamsByName("DayMaxNum");

        // Free refreshes remain while RefreshTimes is below FreeRefreshNum; after that each
        // refresh costs diamonds or the refresh item.
        if (TaskManager.SYSJTaskData.RefreshTimes >= int.Parse(KFTaskConfigsVO.GetParamsByName("FreeRefreshNum")))
        {
            if (zuanShiNum.Length <= TaskManager.SYSJTaskData.RefreshTimes - int.Parse(KFTaskConfigsVO.GetParamsByName("FreeRefreshNum")))
            {
                zuanShiIndex = zuanShiNum.Length - 1;
            }
            else
            {
                zuanShiIndex = TaskManager.SYSJTaskData.RefreshTimes - int.Parse(KFTaskConfigsVO.GetParamsByName("FreeRefreshNum"));
            }

            // When the refresh item is owned, paying with the item is preferred, and indexNum is
            // clamped against RefreshGoodsNum the same way. If the owned count covers the required
            // count, the item icon and count are shown and zuanShiIndex is cleared, so a click
            // refreshes without a diamond prompt.
            if (GoodsManager.GetTotalGoodsCountByID(int.Parse(KFTaskConfigsVO.GetParamsByName("RefreshGoodsID"))) > 0)
            {
                if (TaskManager.SYSJTaskData.RefreshTimes - int.Parse(KFTaskConfigsVO.GetParamsByName("FreeRefreshNum")) >= payGoodsNum.Length)
                {
                    indexNum = payGoodsNum.Length - 1;
                }
                else
                {
                    indexNum = TaskManager.SYSJTaskData.RefreshTimes - int.Parse(KFTaskConfigsVO.GetParamsByName("FreeRefreshNum"));
                }

                if (indexNum >= 0 && GoodsManager.GetTotalGoodsCountByID(int.Parse(KFTaskConfigsVO.GetParamsByName("RefreshGoodsID"))) >= int.Parse(payGoodsNum[indexNum]))
                {
                    zuanShiIndex = -1;
                    m_SYSJZuanShiSprite.gameObject.SetActive(false);
                    m_SYSJPayGoodsSpr.gameObject.SetActive(true);
                    m_SYSJBtnNameLabel.gameObject.SetActive(false);

                    GoodVO templateData = ConfigVO<GoodVO>.Instance.GetData(int.Parse(KFTaskConfigsVO.GetParamsByName("RefreshGoodsID")));

                    if (templateData != null)
                    {
                        // The icon path is built from the item's IconCode; the count goes into the
                        // child label HuaFeiLabel.
                        m_SYSJPayGoodsSpr.URL =
                        string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", templateData.IconCode.ToString());

                        m_SYSJPayGoodsSpr.transform.FindChild("HuaFeiLabel").GetComponent<UILabel>().text = payGoodsNum[indexNum];
                    }
                }
                else if (zuanShiIndex >= 0)
                {
                    // Owning some items but fewer than required falls back to the diamond price.
                    // indexNum is cleared so the click handler takes the diamond path.
                    indexNum = -1;
                    m_SYSJPayGoodsSpr.gameObject.SetActive(false);
                    m_SYSJZuanShiSprite.gameObject.SetActive(true);
                    m_SYSJBtnNameLabel.gameObject.SetActive(false);
                    m_SYSJZuanShiSprite.transform.FindChild("HuaFeiLabel").GetComponent<UILabel>().text = zuanShiNum[zuanShiIndex];
                }
            }
            else
            {
                // No refresh item owned: the diamond price at zuanShiIndex is shown. The index is
                // at least 0 here because RefreshTimes has reached the free count.
                m_SYSJPayGoodsSpr.gameObject.SetActive(false);
                m_SYSJZuanShiSprite.gameObject.SetActive(true);
                m_SYSJBtnNameLabel.gameObject.SetActive(false);
                m_SYSJZuanShiSprite.transform.FindChild("HuaFeiLabel").GetComponent<UILabel>().text = zuanShiNum[zuanShiIndex];
            }
        }
        else
        {
            // Refreshes are still free: only the name label shows, with the number of free
            // refreshes left. For example, FreeRefreshNum 3 and RefreshTimes 1 gives 2.
            m_SYSJPayGoodsSpr.gameObject.SetActive(false);
            m_SYSJZuanShiSprite.gameObject.SetActive(false);
            m_SYSJBtnNameLabel.gameObject.SetActive(true);
            m_SYSJBtnNameLabel.text = string.Format(Localization.Get("STR_MIANFEISHUAXIN330"), int.Parse(KFTaskConfigsVO.GetParamsByName("FreeRefreshNum")) - TaskManager.SYSJTaskData.RefreshTimes);
        }

        // Reassigned on every redraw, so the handler captures indexNum and zuanShiIndex from this
        // pass. Only the diamond case (no item payment and a valid price) asks for confirmation;
        // free and item refreshes send the request at once.
        m_SYSJRefreshTaskBtn.MouseLeftButtonUp = delegate(GameObject s)
        {
            if (indexNum < 0 && zuanShiIndex >= 0)
            {
                TMUITool.MessageBoxCanSelect(
                Localization.Get("STR_SHIFOUHUAFEI5011") + zuanShiNum[zuanShiIndex] +
                            Localization.Get("STR_ZUANSHISHUAXINRENWU331"),
                 delegate(GameObject g)
                 {
                     // Money is checked when the player confirms, not when the button is drawn.
                     // Too little opens the NeedYuanBao guide window instead of sending the
                     // request.
                     if (Global.Data.roleData.UserMoney < Global.SafeConvertToInt32(zuanShiNum[zuanShiIndex]))
                     {
                         Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                         return;
                     }

                     GameInstance.Game.RefreshSYSJTask();
                 },
                 null, MsgBoxUILogic.MsgBoxBtnType.IsOneKeyTask, 40, int.Parse(zuanShiNum[zuanShiIndex])
                );

                return;
            }

            GameInstance.Game.RefreshSYSJTask();
        };

        // Each entry takes a row from the pool, and the row is renamed to the entry's DBID. The
        // button handlers parse that name back from their parent object and search the list at
        // click time, so they act on the entry with that DBID even if the list has changed since
        // the redraw.
        for (int i = 0; i < TaskManager.SYSJTaskData.TaskDataList.Count; i++)
        {
            GameObject item = SYSJTaskItemPool();
            item.name = TaskManager.SYSJTaskData.TaskDataList[i].DBID.ToString();

            TaskVO templateData = ConfigVO<TaskVO>.Instance.GetData(TaskManager.SYSJTaskData.TaskDataList[i].TaskID);

            if (templateData != null)
            {
                UILabel tittleLabel = GetLabel(n_TaskTittleLabel, item);
                UILabel taskDec = GetLabel(n_TaskDec, item);
                GameObject taskAwardItem = GetGameObject(n_TaskAwardItem, item);
                GameObject taskFinish = GetGameObject(n_TaskFinish, item);
                GameObject currDoing = GetGameObject(n_CurrDoing, item);
                TMButton getTaskBtn = GetTMButton(n_GetTaskBtn, item);
                TMButton getAwardBtn = GetTMButton(n_GetAwardBtn, item);
                TMButton giveUpBtn = GetTMButton(n_GiveUpBtn, item);
                UISprite bg = GetSprite(n_BG, item);
                UIGrid taskAward = GetGrid(n_TaskAward, item);

                if (taskAward != null && taskAward.transform.childCount > 0)
                {
                    for (int j = 0; j < taskAward.transform.childCount; j++)
                    {
                        taskAward.GetChild(j).gameObject.SetActive(false);
                        GameObject.DestroyImmediate(taskAward.GetChild(j).gameObject);
                    }
                }

                // The button must be a direct child of the row, because its parent's name is
                // parsed as the DBID; long.Parse throws if that name is not a number.
                getTaskBtn.MouseLeftButtonUp = delegate(GameObject s)
                {
                    if (TaskManager.SYSJTaskData != null)
                    {
                        for (int z = 0; z < TaskManager.SYSJTaskData.TaskDataList.Count; z++)
                        {
                            if (TaskManager.SYSJTaskData.TaskDataList[z].DBID == long.Parse(s.transform.parent.name))
                            {
                                GameInstance.Game.GetSYSJTask(TaskManager.SYSJTaskData.TaskDataList[z].DBID);
                                break;
                            }
                        }
                    }
                };

                giveUpBtn.MouseLeftButtonUp = delegate(GameObject s)
                {
                    if (TaskManager.SYSJTaskData != null)
                    {
                        for (int z = 0; z < TaskManager.SYSJTaskData.TaskDataList.Count; z++)
                        {
                            if (TaskManager.SYSJTaskData.TaskDataList[z].DBID == long.Parse(s.transform.parent.name))
                            {
                                // The matched index is copied for the confirm callback, which
                                // reads the list again at that index when the player confirms.
                                int taskId = z;
                                TMUITool.MessageBox(
                                      Localization.Get("STR_QUERENYAOFANGQIGAI332"),
                                             (s1) =>
                                             {
                                                 GameInstance.Game.GiveUpSYSJTask(TaskManager.SYSJTaskData.TaskDataList[taskId].DBID);
                                             }
                                    );

                                break;
                            }
                        }
                    }
                };

                getAwardBtn.MouseLeftButtonUp = delegate(GameObject s)
                {
                    if (TaskManager.SYSJTaskData != null)
                    {
                        for (int z = 0; z < TaskManager.SYSJTaskData.TaskDataList.Count; z++)
                        {
                            if (TaskManager.SYSJTaskData.TaskDataList[z].DBID == long.Parse(s.transform.parent.name))
                            {
                                GameInstance.Game.GetSYSJTaskAward(TaskManager.SYSJTaskData.TaskDataList[z].DBID);
                                break;
                            }
                        }
                    }
                };

                tittleLabel.text = templateData.Title;
                taskDec.text = templateData.MissionTarget;

                // Quality 0 to 4 picks the background sprite for the row and its child Sprite,
                // plus the title and description colors. Rows are pooled, so any other quality
                // keeps the styling the row had from its last use.
                switch (TaskManager.SYSJTaskData.TaskDataList[i].TaskQuality)
                {
                    case 0:
                        bg.spriteName = "ShenYuanShangJing_BGOWhite";
                        item.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "ShenYuanShangJing_BGOWhite";
                        tittleLabel.color = TMUITool.HexToColorEx(0xa5b2dd);
                        taskDec.color = TMUITool.HexToColorEx(0x8d9ccb);
                        break;
                    case 1:
                        bg.spriteName = "ShenYuanShangJing_BGGreen";
                        item.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "ShenYuanShangJing_BGGreen";
                        tittleLabel.color = TMUITool.HexToColorEx(0x75d991);
                        taskDec.color = TMUITool.HexToColorEx(0x8dcb9c);
                        break;
                    case 2:
                        bg.spriteName = "ShenYuanShangJing_BGBlue";
                        item.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "ShenYuanShangJing_BGBlue";
                        tittleLabel.color = TMUITool.HexToColorEx(0x89c1f5);
                        taskDec.color = TMUITool.HexToColorEx(0x8daccb);
                        break;
                    case 3:
                        bg.spriteName = "ShenYuanShangJing_BGPurple";
                        item.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "ShenYuanShangJing_BGPurple";
                        tittleLabel.color = TMUITool.HexToColorEx(0xa982f8);
                        taskDec.color = TMUITool.HexToColorEx(0xa38fd6);
                        break;
                    case 4:
                        bg.spriteName = "ShenYuanShangJing_BGOrang";
                        item.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "ShenYuanShangJing_BGOrang";
                        tittleLabel.color = TMUITool.HexToColorEx(0xe19760);
                        taskDec.color = TMUITool.HexToColorEx(0xdb9d78);
                        break;
                }
                // State 0 offers taking the task; 1 offers giving it up, with the in-progress
                // marker shown; 2 offers claiming the award, with the marker still on. Any other
                // state keeps the buttons from the row's last use.
                if (TaskManager.SYSJTaskData.TaskDataList[i].State == 0)
                {
                    getTaskBtn.gameObject.SetActive(true);
                    getAwardBtn.gameObject.SetActive(false);
                    giveUpBtn.gameObject.SetActive(false);
                    currDoing.SetActive(false);
                }
                else if (TaskManager.SYSJTaskData.TaskDataList[i].State == 1)
                {
                    getTaskBtn.gameObject.SetActive(false);
                    giveUpBtn.gameObject.SetActive(true);
                    getAwardBtn.gameObject.SetActive(false);
                    currDoing.SetActive(true);
                }
                else if (TaskManager.SYSJTaskData.TaskDataList[i].State == 2)
                {
                    getTaskBtn.gameObject.SetActive(false);
                    giveUpBtn.gameObject.SetActive(false);
                    getAwardBtn.gameObject.SetActive(true);
                    currDoing.SetActive(true);
                }

                // Rewards are rebuilt from the row's template child TaskAwardItem into its
                // TaskAward grid.
                CresteSYSJTaskAward(taskAward, TaskManager.SYSJTaskData.TaskDataList[i].RewardList, taskAwardItem);
            }
        }

        // Repositioned once, after all rows are active, so the grid lays out the rows in their
        // current order.
        m_SYSJCenter.Reposition();
        // The config texts carry escaped \n sequences, which are turned into real line breaks
        // here.
        m_SYSJHelpLb.text = KFTaskConfigsVO.GetParamsByName("RuleTips").Replace("\\n", "\n");
        m_SYSJTaskDecLabel.text = KFTaskConfigsVO.GetParamsByName("Tips").Replace("\\n", "\n");
        
        m_SYSJBtnHint.MouseLeftButtonUp = e => { m_SYSJHelpPanel.SetActive(true); };
        m_SYSJHelpCollider.MouseLeftButtonUp = s => { m_SYSJHelpPanel.SetActive(false); };
    }

    /// <summary>
    /// Clears the grid, then instantiates the template once per reward. Reward types below 150 are
    /// drawn as a currency sprite from UIHelper.GetCurrencyAtlasSpriteName. Other types are treated
    /// as goods ids and drawn as a net image from the GoodVO icon code; when the goods config is
    /// missing, the image URL is left as it was. The count label is filled in either case.
    /// </summary>
    void CresteSYSJTaskAward(UIGrid grid, List<Server.Data.KF_TaskReward> _rewardList, GameObject awardItem)
    {
        NGUITools.DestroyGridChild(grid);

        if (grid != null && _rewardList != null)
        {
            for (int i = 0; i < _rewardList.Count; i++)
            {
                GameObject item = NGUITools.AddChild(grid.gameObject, awardItem);
                item.SetActive(true);

                if (_rewardList[i].RewardType < 150)
                {
                    item.transform.FindChild("AwardTypeSpr").gameObject.SetActive(false);
                    item.transform.FindChild("AwardTypeSpr").GetComponent<UISprite>().spriteName = UIHelper.GetCurrencyAtlasSpriteName(_rewardList[i].RewardType);
                    item.transform.FindChild("AwardTypeSpr").gameObject.SetActive(true);
                    item.transform.FindChild("AwardTypeSpr").GetComponent<UISprite>().Invalidate(false);
                    item.transform.FindChild("AwardNumLabel").GetComponent<UILabel>().text = _rewardList[i].RewardCount.ToString();
                    item.transform.FindChild("AwardTypeTexture").gameObject.SetActive(false);
                }
                else
                {
                    item.transform.FindChild("AwardTypeSpr").gameObject.SetActive(false);
                    item.transform.FindChild("AwardNumLabel").GetComponent<UILabel>().text = _rewardList[i].RewardCount.ToString();
                    item.transform.FindChild("AwardTypeTexture").gameObject.SetActive(true);

                    GoodVO templateData = ConfigVO<GoodVO>.Instance.GetData(_rewardList[i].RewardType);

                    if (templateData != null)
                    {
                        item.transform.FindChild("AwardTypeTexture").GetComponent<ShowNetImage>().URL =
                        string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", templateData.IconCode.ToString());
                    }
                }
            }

            grid.Reposition();
        }
    }

    /// <summary>
    /// Returns the first inactive pooled row, activated, or instantiates the template under
    /// m_SYSJCenter and adds it to the pool. It relies on the caller hiding all rows first; without
    /// that, every call would create a new row.
    /// </summary>
    private GameObject SYSJTaskItemPool()
    {
        for (int i = 0; i < _sYSJTaskItemList.Count; i++)
        {
            if (!_sYSJTaskItemList[i].activeSelf)
            {
                _sYSJTaskItemList[i].SetActive(true);
                return _sYSJTaskItemList[i];
            }
        }

        GameObject itemObj = NGUITools.AddChild(this.m_SYSJCenter.gameObject, this.m_SYSJTaskItem);
        itemObj.SetActive(true);
        _sYSJTaskItemList.Add(itemObj);
        return itemObj;
    }
    #endregion

    #region
    /// <summary>
    /// Blocked with a hint on cross-server maps. The share request carries the DbID of the held
    /// ZhanMeng task.
    /// </summary>
    void ClickZhanMengRiChangFenXiangBtn()
    {
        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

        // The share button can be enabled with no guild daily task held, once the day's rounds are done.
        var data = TaskManager.GetTaskDataByTaskType((int)TaskClasses.ZhanMengDaily);
        if (data == null)
        {
            return;
        }

        GameInstance.Game.FenXiangZhanMengTask(data.DbID);
    }

    /// <summary>
    /// Hides the share button's object. InitZhanMengRiChangTaskUI changes only isEnabled and
    /// GrayScale on this button.
    /// </summary>
    public void ZhanMengTaskFenXiangBack()
    {
        m_FenXiangTaskBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sends the player toward the ZhanMeng task. It stops silently once the day's rounds are used
    /// up, and with a hint on cross-server maps or during ChuanGong. CurrDoTask is set before the
    /// windows close. With no task held, the role heads for NPC 232. With a task held, the task's
    /// own path is followed, but only when the role is already on NPC 232's map; otherwise the
    /// enter request is sent first.
    /// </summary>
    void ClickZhanMengRiChangGoToBtn()
    {
        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

        // For example, with ZhanMengRiChangTimes 10, a completed count of 10 returns here without
        // any message.
        if (Global.GetRoleCommonUseParamsValue((int)RoleCommonUseIntParamIndexs.ZhanMengRCTodayComTimes) >= int.Parse(ConfigSystemParam.GetSystemParamByName("ZhanMengRiChangTimes")))
        {
            return;
        }

        if (PlayZone.GetInstance().scene != null && PlayZone.GetInstance().scene.Leader != null && PlayZone.GetInstance().scene.Leader.RoleAction != null &&
            (PlayZone.GetInstance().scene.Leader.RoleAction.GetCurrentState() == ActionState.ChuanGong))
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANZHENGZAICHUANDAO2254"));
            return;
        }
        
        TaskManager.CurrDoTask = TaskClasses.ZhanMengDaily;

        // The task window and any open public windows close before any movement request is issued.
        Close();

        if (GameUIFrameLogic.GetInstance().m_iPublicTopUILogic != null && GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.isOpen())
        {
            GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.ClosePublic();
        }

        if (GameUIFrameLogic.GetInstance().m_iPublicUILogic != null && GameUIFrameLogic.GetInstance().m_iPublicUILogic.isOpen())
        {
            GameUIFrameLogic.GetInstance().m_iPublicUILogic.ClosePublic();
        }
        #region 无牌占梦

        var data = TaskManager.GetTaskDataByTaskType((int)TaskClasses.ZhanMengDaily);

        if (data == null)
        {
            int taskClass = (int)TaskClasses.ZhanMengDaily;

            // broadID stays -1, so Transdis is 0 and the walk stops at distance 2 from the NPC.
            int broadID = -1;
            NPCInfoVO NPC = null;
            int NPCID = 0;

            {
                NPC = ConfigVO<NPCInfoVO>.Instance.GetData(232);
                NPCID = 232;

                if (NPC != null)
                {
                    var PointIndex = ConfigMap.GetNPCPointByID(NPC.MapCode, NPCID);
                    Global.Data.TargetNpcID = NPCID;
                    int Transdis = broadID == 60900 ? 30 : 0;
                    // 不在帮派场景,先进入相应帮派场景
                    if (NPC.MapCode != Global.Data.roleData.MapCode)
                    {
                        // When the NPC is on another map, CMD_SPR_BANGHUI_ENTERHOME is sent with
                        // the role id as its argument, and no walk starts in that case.
                        string str = string.Empty;
                        str = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, 1);
                        this.SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_ENTERHOME, str);
                    }
                    else
                    {
                        // On the NPC's map, the role walks to the NPC's point with the
                        // EXTACTION_NPCDLG action.
                        Global.Data.GameScene.AutoFindRoad(NPC.MapCode, PointIndex, 2 + Transdis, ExtActionTypes.EXTACTION_NPCDLG, -1, true);
                    }
                }
            }
        }
        else
        {
            var temp = ConfigVO<NPCInfoVO>.Instance.GetData(232);
            if (temp != null)
            {
                if (temp.MapCode != Global.Data.roleData.MapCode)
                {
                    string str = string.Empty;
                    str = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, 1);
                    SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_ENTERHOME, str);
                }
                else
                {
                    // A held task on the right map hands over to the shared task path-finder,
                    // using the task's current id.
                    Super.ProccessAutoTaskFindRoad(data.DoingTaskID);
                }

            }
        }

        #endregion

    }

    /// <summary>
    /// Uses the same cross-server and ChuanGong guards as the go button, then shows a confirmation
    /// box; only the OK path abandons the task.
    /// </summary>
    void ClickZhanMengRiChangFangQiBtn()
    {
        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

        if (PlayZone.GetInstance().scene != null && PlayZone.GetInstance().scene.Leader != null && PlayZone.GetInstance().scene.Leader.RoleAction != null &&
            (PlayZone.GetInstance().scene.Leader.RoleAction.GetCurrentState() == ActionState.ChuanGong))
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANZHENGZAICHUANDAO2254"));
            return;
        }

        TMUITool.MessageBox(Localization.Get("STR_SHIFOUFANGQIGAIREN6775"),
                        QueDinGFangQiZMRCTask,
                        CancelFangQiZMRCTask);
    }

    /// <summary>
    /// Looks the task up again at confirm time and sends both its DbID and its DoingTaskID.
    /// </summary>
    void QueDinGFangQiZMRCTask(GameObject obj)
    {
        var taskData = TaskManager.GetTaskDataByTaskType((int)TaskClasses.ZhanMengDaily);

        // The abandon button is enabled when a task is held or the day's rounds are done, and in
        // the second case no task may be held.
        if (taskData == null)
        {
            return;
        }
        GameInstance.Game.SpriteAbandonTask(taskData.DbID, taskData.DoingTaskID);
    }

    /// <summary>
    /// Cancel only dismisses the box.
    /// </summary>
    void CancelFangQiZMRCTask(GameObject obj)
    {
    }

    #endregion

    /// <summary>
    /// Switches to the ZhanMeng tab with the same close, hide and restyle pattern as the other
    /// tabs, then draws the panel.
    /// </summary>
    void ClickZhanMengRiChangBtn(GameObject obj)
    {
        ZhiXianTaskUILogic uiInstanceByType = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhiXianTaskUI) as ZhiXianTaskUILogic;
        if (uiInstanceByType != null && uiInstanceByType.isOpen())
        {
            uiInstanceByType.Close();
        }

        XuanShangTaskUILogic xuanShangTaskUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_XuanShangTask) as XuanShangTaskUILogic;
        if (xuanShangTaskUILogic != null && xuanShangTaskUILogic.isOpen())
        {
            xuanShangTaskUILogic.Close();
        }

        m_CenterSprite.gameObject.SetActive(true);

        m_maintask.SetActive(false);
        m_dailytask.SetActive(false);
        m_WuZiCaiJi.SetActive(false);
        m_ShenYuanShangJin.SetActive(false);
        m_zhanMengRiChang.SetActive(true);

        m_dailyTaskBtn.spriteName = "2JiYeQian_02";
        m_mainTaskBtn.spriteName = "2JiYeQian_02";
        m_xuanShangTaskBtn.spriteName = "2JiYeQian_02";
        m_zhiXianTaskBtn.spriteName = "2JiYeQian_02";
        m_zhanMengRiChangBtn.spriteName = "2JiYeQian_01";
        m_wuZiCaiJiBtn.spriteName = "2JiYeQian_02";
        m_shangJinTaskBtn.spriteName = "2JiYeQian_02";

        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline2x;
        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).applyGradient = false;
        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_zhiXianTaskBtn.MakePixelPerfect();
        m_dailyTaskBtn.MakePixelPerfect();
        m_mainTaskBtn.MakePixelPerfect();
        m_xuanShangTaskBtn.MakePixelPerfect();
        m_wuZiCaiJiBtn.MakePixelPerfect();
        m_zhanMengRiChangBtn.MakePixelPerfect();
        m_shangJinTaskBtn.MakePixelPerfect();
        InitZhanMengRiChangTaskUI();
    }

    /// <summary>
    /// Draws the ZhanMeng panel: the double-time text, today's luck, round progress, rule text, and
    /// then one of three states. These are the held task with its rewards and share state, the
    /// not-accepted state, or the all-done state.
    /// </summary>
    public void InitZhanMengRiChangTaskUI()
    {
        if (m_ZMRCShowCiShuangBeiObj != null && m_ZMRCShowCiShuangBeiObj.GetComponentInChildren<UILabel>() != null)
        {
            // ZMRWDoubleTimes must hold two comma-separated parts; the text shows the first and
            // the second around a dash.
            m_ZMRCShowCiShuangBeiObj.GetComponentInChildren<UILabel>().text =
                Localization.Get("STR_MEIRI618") + ConfigSystemParam.GetSystemParamByName("ZMRWDoubleTimes").Split(',')[0] + "——" + ConfigSystemParam.GetSystemParamByName("ZMRWDoubleTimes").Split(',')[1] + Localization.Get("STR_SHUANGBEIJIANGLI6776");
        }

        // 今日运势
        m_ZMLuckSpr.gameObject.SetActive(true);
        // A luck value outside the five GeRenYunShi cases leaves the sprite and text from the
        // previous draw. InitCaiJi repeats the same table.
        switch (Global.GetRoleCommonUseParamsValue((int)RoleCommonUseIntParamIndexs.ZhanMengRCTodayLucky))
        {
            case (int)GeRenYunShi.DaJi:
                m_ZMLuckSpr.spriteName = "ZhanMeng_YunShi1";
                m_ZMTodayLuckValue.text = ConfigVO<GeRenYunShiVO>.Instance.GetData((int)GeRenYunShi.DaJi).Name;
                m_ZMTodayLuckValue.color = TMUITool.HexToColorEx(0xffffff);
                break;
            case (int)GeRenYunShi.Ji:
                m_ZMLuckSpr.spriteName = "ZhanMeng_YunShi2";
                m_ZMTodayLuckValue.text = ConfigVO<GeRenYunShiVO>.Instance.GetData((int)GeRenYunShi.Ji).Name;
                m_ZMTodayLuckValue.color = TMUITool.HexToColorEx(0x7bf883);
                break;
            case (int)GeRenYunShi.ZhongJi:
                m_ZMLuckSpr.spriteName = "ZhanMeng_YunShi3";
                m_ZMTodayLuckValue.text = ConfigVO<GeRenYunShiVO>.Instance.GetData((int)GeRenYunShi.ZhongJi).Name;
                m_ZMTodayLuckValue.color = TMUITool.HexToColorEx(0x40c7ff);
                break;
            case (int)GeRenYunShi.Xiong:
                m_ZMLuckSpr.spriteName = "ZhanMeng_YunShi4";
                m_ZMTodayLuckValue.text = ConfigVO<GeRenYunShiVO>.Instance.GetData((int)GeRenYunShi.Xiong).Name;
                m_ZMTodayLuckValue.color = TMUITool.HexToColorEx(0xd479ff);
                break;
            case (int)GeRenYunShi.DaXiong:
                m_ZMLuckSpr.spriteName = "ZhanMeng_YunShi5";
                m_ZMTodayLuckValue.text = ConfigVO<GeRenYunShiVO>.Instance.GetData((int)GeRenYunShi.DaXiong).Name;
                m_ZMTodayLuckValue.color = TMUITool.HexToColorEx(0xffa04c);
                break;
        }

        //轮次
        m_ZMRCJinDuNumLabel.text = string.Format("{0}/{1}", Global.GetRoleCommonUseParamsValue((int)RoleCommonUseIntParamIndexs.ZhanMengRCTodayComTimes), int.Parse(ConfigSystemParam.GetSystemParamByName("ZhanMengRiChangTimes")));
        
        // All rounds used: the count hides, the done mark shows and the right-hand task area
        // hides.
        if (Global.GetRoleCommonUseParamsValue((int)RoleCommonUseIntParamIndexs.ZhanMengRCTodayComTimes) >= int.Parse(ConfigSystemParam.GetSystemParamByName("ZhanMengRiChangTimes")))
        {
            m_ZMRCJinDuNumLabel.gameObject.SetActive(false);
            m_ZMRCTaskYiWanChengSpr.SetActive(true);
            m_ZMRCRight.SetActive(false);
        }
        else
        {
            m_ZMRCJinDuNumLabel.gameObject.SetActive(true);
            m_ZMRCTaskYiWanChengSpr.SetActive(false);
            m_ZMRCRight.SetActive(true);
        }

        // The fraction of rounds done, for example 3 of 10 gives 0.3.
        m_ZMRCJinDU.value = (float)Global.GetRoleCommonUseParamsValue((int)RoleCommonUseIntParamIndexs.ZhanMengRCTodayComTimes) / float.Parse(ConfigSystemParam.GetSystemParamByName("ZhanMengRiChangTimes"));

        var data = TaskManager.GetTaskDataByTaskType((int)TaskClasses.ZhanMengDaily);

        TeShuTaskAwardVO awardVO = null;
        // The level-1 row for task 30101 supplies the rule and tip texts, independent of the
        // role's level; rewards use the role-level row further down.
        awardVO = TeShuTaskAwardVO.GetDataByLv(1, 30101); 
        if (awardVO != null)
        {
            m_ZMHelpLb.text = awardVO.TaskRule.Replace("\\n", "\n");
            m_ZMLeftDesValue.text = awardVO.Tips;
        }

        if (data != null)
        {
            var task = ConfigVO<TaskVO>.Instance.GetData(data.DoingTaskID);
            if (task != null)
            {
                m_ZMRCTaskNameLabel.text = ChangeTaskNameByQuality(task.Title, data.Quality);
                m_ZMRCTaskDesc.text = task.MissionTarget;
            }

            // Rewards come from the row matching the role's level and the held task id. When there
            // is no such row, the reward area is left as it was.
            TeShuTaskAwardVO awardVO1 = TeShuTaskAwardVO.GetDataByLv(Global.Data.roleData.Level, data.DoingTaskID);

            if (awardVO1 != null)
            {
                ShowZhanMengTaskReward(awardVO1, data);
            }

            // Sharing is allowed only for Blue quality or better, and only while ShareTimes is 0.
            if (data.Quality >= (int)TaskQuality.Blue)
            {
                if (data.ShareTimes > 0)
                {
                    m_FenXiangTaskBtn.target.GrayScale = true;
                    m_FenXiangTaskBtn.isEnabled = false;
                }
                else
                {
                    m_FenXiangTaskBtn.target.GrayScale = false;
                    m_FenXiangTaskBtn.isEnabled = true;
                }
            }
            else
            {
                m_FenXiangTaskBtn.target.GrayScale = true;
                m_FenXiangTaskBtn.isEnabled = false;
            }
        }
        else
        {
            // No task held and rounds left: a placeholder name and an empty description are shown,
            // share and abandon are grayed, and the task container is hidden.
            if (Global.GetRoleCommonUseParamsValue((int)RoleCommonUseIntParamIndexs.ZhanMengRCTodayComTimes) < int.Parse(ConfigSystemParam.GetSystemParamByName("ZhanMengRiChangTimes")))
            {
                if (awardVO != null)
                {
                    m_ZMRCTaskNameLabel.text = Localization.Get("STR_RENWUWEIJIEQU6777");
                    m_ZMRCTaskDesc.text = awardVO.Des;

                    m_ZMRCTaskDesc.text = string.Empty;
                }
                else
                {
                    m_ZMRCTaskNameLabel.text = Localization.Get("STR_RENWUWEIJIEQU6777");
                    m_ZMRCTaskDesc.text = string.Empty;
                }

                m_FenXiangTaskBtn.target.GrayScale = true;
                m_FenXiangTaskBtn.isEnabled = false;
                m_FangQiTaskBtn.target.GrayScale = true;
                m_FangQiTaskBtn.isEnabled = false;
                m_ZMRCtaskInfoContainer.SetActive(false);
            }
            else
            {
                // No task held and all rounds done: both buttons are enabled, the container is
                // shown, and the progress area is replaced by the done mark.
                m_FenXiangTaskBtn.target.GrayScale = false;
                m_FenXiangTaskBtn.isEnabled = true;
                m_FangQiTaskBtn.target.GrayScale = false;
                m_FangQiTaskBtn.isEnabled = true;
                m_ZMRCtaskInfoContainer.SetActive(true);
                m_ZMRCJinDuNumLabel.gameObject.SetActive(false);
                m_ZMRCRight.SetActive(false);
                m_ZMRCTaskYiWanChengSpr.SetActive(true);
            }
        }

        // The left tip shows when today's luck value is at least the numeric value of ZhongJi.
        if (Global.GetRoleCommonUseParamsValue((int)RoleCommonUseIntParamIndexs.ZhanMengRCTodayLucky) >= (int)GeRenYunShi.ZhongJi)
        {
            m_ZMLeftDesValue.gameObject.SetActive(true);
        }
        else
        {
            m_ZMLeftDesValue.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Quality 0 to 4 selects ExpRank1..5 and ZMGold1..5; any other quality leaves both at 0. A
    /// zero reward leaves its sprite's active state untouched, so only non-zero rewards are
    /// switched on here. Inside the daily double window, both shown values are doubled.
    /// </summary>
    public void ShowZhanMengTaskReward(TeShuTaskAwardVO awardVO1, Server.Data.TaskData data)
    {
        if (awardVO1 != null && data != null)
        {
            int Experienceaward = 0;
            int MoneyAward = 0;
            switch (data.Quality)
            {
                case 0:
                    Experienceaward = awardVO1.ExpRank1;
                    MoneyAward = awardVO1.ZMGold1;
                    break;
                case 1:
                    Experienceaward = awardVO1.ExpRank2;
                    MoneyAward = awardVO1.ZMGold2;
                    break;
                case 2:
                    Experienceaward = awardVO1.ExpRank3;
                    MoneyAward = awardVO1.ZMGold3;
                    break;
                case 3:
                    Experienceaward = awardVO1.ExpRank4;
                    MoneyAward = awardVO1.ZMGold4;
                    break;
                case 4:
                    Experienceaward = awardVO1.ExpRank5;
                    MoneyAward = awardVO1.ZMGold5;
                    break;
            }

            // ZMRWDoubleTimes is read as start,end with each part in HH:MM form, for example
            // 12:00,14:30. A missing comma or colon makes these parses throw.
            int SSDoubleOpenHour = int.Parse(ConfigSystemParam.GetSystemParamByName("ZMRWDoubleTimes").Split(',')[0].Split(':')[0]);
            int SSDoubleOpenMinute = int.Parse(ConfigSystemParam.GetSystemParamByName("ZMRWDoubleTimes").Split(',')[0].Split(':')[1]);

            int SSDoubleCloseHour = int.Parse(ConfigSystemParam.GetSystemParamByName("ZMRWDoubleTimes").Split(',')[1].Split(':')[0]);
            int SSDoubleCloseMinute = int.Parse(ConfigSystemParam.GetSystemParamByName("ZMRWDoubleTimes").Split(',')[1].Split(':')[1]);

            DateTime nowM = Global.GetCorrectDateTime();
            // Minutes since midnight on the corrected clock; for example, 13:45 gives 825.
            int nowMinutes = nowM.TimeOfDay.Hours * 60 + nowM.TimeOfDay.Minutes;

            if (Experienceaward != 0)
            {
                m_ExpAwardSprite.SetActive(true);

                // The window test compares minutes of the day. With 12:00-14:30, a time like
                // 13:45 lies inside the window.
                if (nowMinutes >= SSDoubleOpenHour * 60 + SSDoubleOpenMinute && nowMinutes <= SSDoubleCloseHour * 60 + SSDoubleCloseMinute)
                {
                    m_ExpAwardSprite.transform.FindChild("ZMExpSuangBeiSprite").gameObject.SetActive(true);
                    m_ExpAwardSprite.transform.FindChild("ZMExpaward").GetComponent<UILabel>().text = (Experienceaward * 2).ToString();
                }
                else
                {
                    m_ExpAwardSprite.transform.FindChild("ZMExpSuangBeiSprite").gameObject.SetActive(false);
                    m_ExpAwardSprite.transform.FindChild("ZMExpaward").GetComponent<UILabel>().text = Experienceaward.ToString();
                }
            }

            if (MoneyAward != 0)
            {
                m_moneyAwardSprite.SetActive(true);

                // The same inclusive window as the experience check. Both ends are compared as
                // plain minutes, so a window whose end is earlier than its start never matches.
                if (nowMinutes >= SSDoubleOpenHour * 60 + SSDoubleOpenMinute && nowMinutes <= SSDoubleCloseHour * 60 + SSDoubleCloseMinute)
                {
                    m_moneyAwardSprite.transform.FindChild("ZMMoneySuangBeiSprite").gameObject.SetActive(true);
                    m_moneyAwardSprite.transform.FindChild("ZMMoneyaward").GetComponent<UILabel>().text = (MoneyAward * 2).ToString();
                }
                else
                {
                    m_moneyAwardSprite.transform.FindChild("ZMMoneySuangBeiSprite").gameObject.SetActive(false);
                    m_moneyAwardSprite.transform.FindChild("ZMMoneyaward").GetComponent<UILabel>().text = MoneyAward.ToString();
                }
            }

            m_ZMRCGrid.Reposition();
        }
    }

    /// <summary>
    /// Wraps the text in the UIConst color prefix for the quality and the NGUI closing tag [-]. Any
    /// other quality returns the text unchanged.
    /// </summary>
    public static string ChangeTaskNameByQuality(string str, int quality)
    {
        switch (quality)
        {
            case (int)TaskQuality.White:
                str = UIConst.NewUI_Str_EquipWhite + str + "[-]";
                break;
            case (int)TaskQuality.Green:
                str = UIConst.NewUI_Str_EquipGreen + str + "[-]";
                break;
            case (int)TaskQuality.Blue:
                str = UIConst.NewUI_Str_EquipBlue + str + "[-]";
                break;
            case (int)TaskQuality.Purple:
                str = UIConst.NewUI_Str_EquipPurple + str + "[-]";
                break;
            case (int)TaskQuality.Orange:
                str = UIConst.NewUI_Str_EquipOrange + str + "[-]";
                break;
        }

        return str;
    }

    /// <summary>
    /// Marks WuZiCaiJi as the current task, closes this window and any open public windows, then
    /// opens the WuZiCaiJi window.
    /// </summary>
    public void ClickGoToCaiJiTaskBtn(GameObject obj)
    {
        TaskManager.CurrDoTask = TaskClasses.WuZiCaiJi;
        this.Close();
        if (GameUIFrameLogic.GetInstance().m_iPublicTopUILogic != null && GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.isOpen())
        {
            GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.ClosePublic();
        }

        if (GameUIFrameLogic.GetInstance().m_iPublicUILogic != null && GameUIFrameLogic.GetInstance().m_iPublicUILogic.isOpen())
        {
            GameUIFrameLogic.GetInstance().m_iPublicUILogic.ClosePublic();
        }

        TMUITool.UI(E_UIWindows_Type.E_UIWindows_WuZiCaiJi);
    }

    /// <summary>
    /// A FuLiTab row 415 with Switch 0 or less, or the VIPSWeep forbid flag, stops here with a
    /// not-opened hint; a missing row does not block. With parameter 28 above 0 and VIPSweep open
    /// and allowed, the one-key completion request is sent. Otherwise the same checks either give a
    /// hint or open the E_UIWindow_FuLiPartYueKa window.
    /// </summary>
    void ClickGoToJiHuoTaskBtn(GameObject go)
    {
        var data = ConfigVO<FuLiTabVO>.Instance.GetData(415);
        if (data != null && data.Switch <= 0)
        {
            Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"));
            return;
        }
        if (Global.IsForbidFun((int)ForbidFuncs.VIPSWeep))
        {
            Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"));
            return;
        }

        if (Global.Data.roleData.RoleCommonUseIntPamams[28] > 0 && GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep) && !Global.IsForbidFun((int)ForbidFuncs.VIPSweep))
        {
            GameInstance.Game.CaiJiOneKeyCompleateCmd();
        }
        else
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"));
                return;
            }

            if (Global.IsForbidFun((int)ForbidFuncs.VIPSweep))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"));
                return;
            }
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiPartYueKa);
        }      
    }

    /// <summary>
    /// Switches to the WuZiCaiJi tab with the shared tab pattern and redraws the panel through
    /// InitCaiJi.
    /// </summary>
    void ShowWuZiCaiJiTaskUI(GameObject obj)
    {
        ZhiXianTaskUILogic uiInstanceByType = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhiXianTaskUI) as ZhiXianTaskUILogic;
        if (uiInstanceByType != null && uiInstanceByType.isOpen())
        {
            uiInstanceByType.Close();
        }

        XuanShangTaskUILogic xuanShangTaskUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_XuanShangTask) as XuanShangTaskUILogic;
        if (xuanShangTaskUILogic != null && xuanShangTaskUILogic.isOpen())
        {
            xuanShangTaskUILogic.Close();
        }

        m_CenterSprite.gameObject.SetActive(true);
        m_maintask.SetActive(false);
        m_dailytask.SetActive(false);
        m_zhanMengRiChang.SetActive(false);
        m_ShenYuanShangJin.SetActive(false);
        m_WuZiCaiJi.SetActive(true);

        m_dailyTaskBtn.spriteName = "2JiYeQian_02";
        m_mainTaskBtn.spriteName = "2JiYeQian_02";
        m_xuanShangTaskBtn.spriteName = "2JiYeQian_02";
        m_zhiXianTaskBtn.spriteName = "2JiYeQian_02";
        m_wuZiCaiJiBtn.spriteName = "2JiYeQian_01";
        m_zhanMengRiChangBtn.spriteName = "2JiYeQian_02";
        m_shangJinTaskBtn.spriteName = "2JiYeQian_02";

        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline2x;
        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).applyGradient = false;
        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_zhiXianTaskBtn.MakePixelPerfect();
        m_dailyTaskBtn.MakePixelPerfect();
        m_mainTaskBtn.MakePixelPerfect();
        m_xuanShangTaskBtn.MakePixelPerfect();
        m_wuZiCaiJiBtn.MakePixelPerfect();
        m_zhanMengRiChangBtn.MakePixelPerfect();
        m_shangJinTaskBtn.MakePixelPerfect();

        InitCaiJi();
    }

    /// <summary>
    /// Draws the WuZiCaiJi panel. The task is the first config entry of class WuZiCaiJi; if there
    /// is none, the panel is left untouched. Texts come from the task's level-1 row and rewards
    /// from the role-level row; without the role-level row the method returns before the luck
    /// display.
    /// </summary>
    void InitCaiJi()
    {
        TaskVO CaiJiTask = null;//材料赏金
        var dataList = ConfigVO<TaskVO>.Instance.GetDataList();
        if (dataList != null)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].TaskClass == (int)TaskClasses.WuZiCaiJi)
                {
                    CaiJiTask = dataList[i];
                    break;
                }
            }
        }

        if (CaiJiTask == null)
        {
            return;
        }

        TeShuTaskAwardVO caijiAwardVO = TeShuTaskAwardVO.GetDataByLv(1, CaiJiTask.ID);

        if (caijiAwardVO != null)
        {
            var taskDic = caijiAwardVO.TaskRule.Replace("\\n", "\n");
            m_CaiJiTaskDic.text = taskDic;
            m_CaiJiTaskRightDicLabel.text = caijiAwardVO.Des;
            m_TipsLabel.text = caijiAwardVO.Tips;
        }

        int Experienceaward = 0;
        int MoneyAward = 0;
        if (CaiJiTask == null)
        {
            return;
        }
        TeShuTaskAwardVO awardVO = TeShuTaskAwardVO.GetDataByLv(Global.Data.roleData.Level, CaiJiTask.ID);
        if (awardVO == null)
        {
            return;
        }

        Server.Data.TaskData data = TaskManager.GetTaskDataByTaskType((int)TaskClasses.WuZiCaiJi);

        if (data != null)
        {
            if (CaiJiTask != null)
            {
                m_CaiJiTaskNameLabel.text = ChangeTaskNameByQuality(CaiJiTask.Title, data.Quality);
            }

            // Uses the same quality-to-ExpRank/ZMGold mapping as ShowZhanMengTaskReward, but
            // without any double-time check.
            switch (data.Quality)
            {
                case 0:
                    Experienceaward = awardVO.ExpRank1;
                    MoneyAward = awardVO.ZMGold1;
                    break;
                case 1:
                    Experienceaward = awardVO.ExpRank2;
                    MoneyAward = awardVO.ZMGold2;
                    break;
                case 2:
                    Experienceaward = awardVO.ExpRank3;
                    MoneyAward = awardVO.ZMGold3;
                    break;
                case 3:
                    Experienceaward = awardVO.ExpRank4;
                    MoneyAward = awardVO.ZMGold4;
                    break;
                case 4:
                    Experienceaward = awardVO.ExpRank5;
                    MoneyAward = awardVO.ZMGold5;
                    break;
            }
 
            if (Experienceaward != 0)
            {
                m_CJEXPAwardSprite.SetActive(true);
                m_CJEXPAwardSprite.transform.FindChild("CJEXPaward").GetComponent<UILabel>().text = Experienceaward.ToString();
            }

            if (MoneyAward != 0)
            {
                m_CJmoneyAwardSprite.SetActive(true);
                m_CJmoneyAwardSprite.transform.FindChild("CJMoneyaward").GetComponent<UILabel>().text = MoneyAward.ToString();
            }
        }
        else
        {
            // No task held: the plain title is shown without quality color, and the rewards are
            // left as they were.
            m_CaiJiTaskNameLabel.text = CaiJiTask.Title;
        }

        // 今日运势
        m_LuckSpr.gameObject.SetActive(true);
        // Luck here also reads ZhanMengRCTodayLucky, so both panels show the same luck.
        switch (Global.GetRoleCommonUseParamsValue((int)RoleCommonUseIntParamIndexs.ZhanMengRCTodayLucky))
        {
            case (int)GeRenYunShi.DaJi:
                m_LuckSpr.spriteName = "ZhanMeng_YunShi1";
                m_TodayLuckValue.text = ConfigVO<GeRenYunShiVO>.Instance.GetData((int)GeRenYunShi.DaJi).Name;
                m_TodayLuckValue.color = TMUITool.HexToColorEx(0xffffff);
                break;
            case (int)GeRenYunShi.Ji:
                m_LuckSpr.spriteName = "ZhanMeng_YunShi2";
                m_TodayLuckValue.text = ConfigVO<GeRenYunShiVO>.Instance.GetData((int)GeRenYunShi.Ji).Name;
                m_TodayLuckValue.color = TMUITool.HexToColorEx(0x7bf883);
                break;
            case (int)GeRenYunShi.ZhongJi:
                m_LuckSpr.spriteName = "ZhanMeng_YunShi3";
                m_TodayLuckValue.text = ConfigVO<GeRenYunShiVO>.Instance.GetData((int)GeRenYunShi.ZhongJi).Name;
                m_TodayLuckValue.color = TMUITool.HexToColorEx(0x40c7ff);
                break;
            case (int)GeRenYunShi.Xiong:
                m_LuckSpr.spriteName = "ZhanMeng_YunShi4";
                m_TodayLuckValue.text = ConfigVO<GeRenYunShiVO>.Instance.GetData((int)GeRenYunShi.Xiong).Name;
                m_TodayLuckValue.color = TMUITool.HexToColorEx(0xd479ff);
                break;
            case (int)GeRenYunShi.DaXiong:
                m_LuckSpr.spriteName = "ZhanMeng_YunShi5";
                m_TodayLuckValue.text = ConfigVO<GeRenYunShiVO>.Instance.GetData((int)GeRenYunShi.DaXiong).Name;
                m_TodayLuckValue.color = TMUITool.HexToColorEx(0xffa04c);
                break;
        }
        m_CaiJiTaskAwardGrid.Reposition();
    }

    /// <summary>
    /// Opens the ZhiXian window if it is not already open and closes XuanShang. All of this
    /// window's task panels are hidden, but the central texture stays visible; the selected label
    /// style uses Effect.None.
    /// </summary>
    public void ShowZhiXianTaskUI(GameObject obj)
    {
        ZhiXianTaskUILogic uiInstanceByType = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhiXianTaskUI) as ZhiXianTaskUILogic;
        if (uiInstanceByType != null && !uiInstanceByType.isOpen())
        {
            uiInstanceByType.Open();
        }

        XuanShangTaskUILogic xuanShangTaskUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_XuanShangTask) as XuanShangTaskUILogic;
        if (xuanShangTaskUILogic != null && xuanShangTaskUILogic.isOpen())
        {
            xuanShangTaskUILogic.Close();
        }

        m_CenterSprite.gameObject.SetActive(true);

        m_maintask.SetActive(false);
        m_dailytask.SetActive(false);
        m_WuZiCaiJi.SetActive(false);
        m_ShenYuanShangJin.SetActive(false);
        m_zhanMengRiChang.SetActive(false);

        m_dailyTaskBtn.spriteName = "2JiYeQian_02";
        m_mainTaskBtn.spriteName = "2JiYeQian_02";
        m_xuanShangTaskBtn.spriteName = "2JiYeQian_02";
        m_zhiXianTaskBtn.spriteName = "2JiYeQian_01";
        m_wuZiCaiJiBtn.spriteName = "2JiYeQian_02";
        m_zhanMengRiChangBtn.spriteName = "2JiYeQian_02";
        m_shangJinTaskBtn.spriteName = "2JiYeQian_02";

        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline2x;
        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = false;
        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.None;

        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_zhiXianTaskBtn.MakePixelPerfect();
        m_dailyTaskBtn.MakePixelPerfect();
        m_mainTaskBtn.MakePixelPerfect();
        m_xuanShangTaskBtn.MakePixelPerfect();
        m_wuZiCaiJiBtn.MakePixelPerfect();
        m_zhanMengRiChangBtn.MakePixelPerfect();
        m_shangJinTaskBtn.MakePixelPerfect();
    }

    /// <summary>
    /// Opens the XuanShang window and closes ZhiXian, hiding four of this window's panels and
    /// restyling six tabs.
    /// </summary>
    public void ShowXuanShangTaskUI(GameObject obj)
    {
        XuanShangTaskUILogic uiInstanceByType = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_XuanShangTask) as XuanShangTaskUILogic;
        if (uiInstanceByType != null && !uiInstanceByType.isOpen())
        {
            uiInstanceByType.Open();
        }

        ZhiXianTaskUILogic zhiXianTaskUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhiXianTaskUI) as ZhiXianTaskUILogic;
        if (zhiXianTaskUILogic != null && zhiXianTaskUILogic.isOpen())
        {
            zhiXianTaskUILogic.Close();
        }

        m_maintask.SetActive(false);
        m_dailytask.SetActive(false);
        m_WuZiCaiJi.SetActive(false);
        m_zhanMengRiChang.SetActive(false);

        m_dailyTaskBtn.spriteName = "2JiYeQian_02";
        m_mainTaskBtn.spriteName = "2JiYeQian_02";
        m_xuanShangTaskBtn.spriteName = "2JiYeQian_01";
        m_zhiXianTaskBtn.spriteName = "2JiYeQian_02";
        m_wuZiCaiJiBtn.spriteName = "2JiYeQian_02";
        m_zhanMengRiChangBtn.spriteName = "2JiYeQian_02";

        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline2x;
        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = false;
        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.None;

        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_zhiXianTaskBtn.MakePixelPerfect();
        m_dailyTaskBtn.MakePixelPerfect();
        m_mainTaskBtn.MakePixelPerfect();
        m_xuanShangTaskBtn.MakePixelPerfect();
        m_wuZiCaiJiBtn.MakePixelPerfect();
        m_zhanMengRiChangBtn.MakePixelPerfect();
    }

    /// <summary>
    /// Shows the main panel without redrawing it, so its content comes from the last ShowChapter.
    /// Clearing AlreadySendDailyRequest makes the next visit to the daily tab bind the daily task
    /// again.
    /// </summary>
    public void ShowMainTaskUI(GameObject obj)
    {
        XuanShangTaskUILogic xuanShangTaskUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_XuanShangTask) as XuanShangTaskUILogic;
        if (xuanShangTaskUILogic != null && xuanShangTaskUILogic.isOpen())
        {
            xuanShangTaskUILogic.Close();
        }

        ZhiXianTaskUILogic zhiXianTaskUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhiXianTaskUI) as ZhiXianTaskUILogic;
        if (zhiXianTaskUILogic != null && zhiXianTaskUILogic.isOpen())
        {
            zhiXianTaskUILogic.Close();
        }

        m_CenterSprite.gameObject.SetActive(true);
        AlreadySendDailyRequest = false;
        m_dailyTaskBtn.spriteName = "2JiYeQian_02";
        m_dailytask.SetActive(false);
        m_WuZiCaiJi.SetActive(false);
        m_ShenYuanShangJin.SetActive(false);
        m_zhanMengRiChang.SetActive(false);
        m_maintask.SetActive(true);
        m_mainTaskBtn.spriteName = "2JiYeQian_01";
        m_xuanShangTaskBtn.spriteName = "2JiYeQian_02";
        m_zhiXianTaskBtn.spriteName = "2JiYeQian_02";
        m_wuZiCaiJiBtn.spriteName = "2JiYeQian_02";
        m_zhanMengRiChangBtn.spriteName = "2JiYeQian_02";
        m_shangJinTaskBtn.spriteName = "2JiYeQian_02";

        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline2x;
        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = false;
        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.None;

        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_zhiXianTaskBtn.MakePixelPerfect();
        m_dailyTaskBtn.MakePixelPerfect();
        m_mainTaskBtn.MakePixelPerfect();
        m_xuanShangTaskBtn.MakePixelPerfect();
        m_wuZiCaiJiBtn.MakePixelPerfect();
        m_zhanMengRiChangBtn.MakePixelPerfect();
        m_shangJinTaskBtn.MakePixelPerfect();
    }


    /// <summary>
    /// Uses activeInHierarchy, so the result is false whenever the window or any parent is hidden,
    /// even if the daily panel itself is active.
    /// </summary>
    public bool IsDailyTaskUIShow()
    {
        return m_dailytask.activeInHierarchy;
    }

    /// <summary>
    /// Switches to the daily tab and reloads award data. It then binds the current daily task once
    /// per AlreadySendDailyRequest cycle, or shows the all-done state, and sets the fast-finish
    /// area to free or paid mode.
    /// </summary>
    public void ShowDailyTaskUI(GameObject obj)
    {
        XuanShangTaskUILogic uiInstanceByType = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_XuanShangTask) as XuanShangTaskUILogic;
        if (uiInstanceByType != null && uiInstanceByType.isOpen())
        {
            uiInstanceByType.Close();
        }

        ZhiXianTaskUILogic zhiXianTaskUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhiXianTaskUI) as ZhiXianTaskUILogic;
        if (zhiXianTaskUILogic != null && zhiXianTaskUILogic.isOpen())
        {
            zhiXianTaskUILogic.Close();
        }

        m_CenterSprite.gameObject.SetActive(true);
        m_zhiXianTaskBtn.spriteName = "2JiYeQian_02";
        m_dailytask.SetActive(true);
        m_WuZiCaiJi.SetActive(false);
        m_maintask.SetActive(false);
        m_ShenYuanShangJin.SetActive(false);
        m_zhanMengRiChang.SetActive(false);

        m_mainTaskBtn.spriteName = "2JiYeQian_02";
        m_xuanShangTaskBtn.spriteName = "2JiYeQian_02";
        m_dailyTaskBtn.spriteName = "2JiYeQian_01";
        m_wuZiCaiJiBtn.spriteName = "2JiYeQian_02";
        m_zhanMengRiChangBtn.spriteName = "2JiYeQian_02";
        m_shangJinTaskBtn.spriteName = "2JiYeQian_02";

        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline2x;
        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = false;
        m_dailyTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.None;

        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_mainTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_zhiXianTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_xuanShangTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_wuZiCaiJiBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_zhanMengRiChangBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).renderStyle = UILabel.RenderStyle.Outline;
        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).applyGradient = true;
        m_shangJinTaskBtn.GetComponentInChildren<UILabel>(true).effectStyle = UILabel.Effect.Outline8;

        m_zhiXianTaskBtn.MakePixelPerfect();
        m_dailyTaskBtn.MakePixelPerfect();
        m_mainTaskBtn.MakePixelPerfect();
        m_xuanShangTaskBtn.MakePixelPerfect();
        m_wuZiCaiJiBtn.MakePixelPerfect();
        m_zhanMengRiChangBtn.MakePixelPerfect();
        m_shangJinTaskBtn.MakePixelPerfect();

        // InitDailyData runs first because it resets IsCompleted and reloads the awards and cost
        // that the later drawing relies on.
        InitDailyData();

        int taskId;
        int npcId;
        // When CanDoPaoHuanTask returns false, no daily step is available, and the panel shows the
        // all-done state.
        if (TaskManager.CanDoPaoHuanTask((int)TaskClasses.DailyTask, out taskId, out npcId))
        {
            if (!AlreadySendDailyRequest)
            {
                int DailyTaskID = 0;
                // Finds the held task whose DestNPC is 119 and whose class is DailyTask. If none
                // matches, DailyTaskID stays 0 and InitPartData draws only if config has a TaskVO
                // for id 0.
                for (int i = 0; i < Global.Data.roleData.TaskDataList.Count; i++)
                {
                    TaskVO task = ConfigVO<TaskVO>.Instance.GetData(Global.Data.roleData.TaskDataList[i].DoingTaskID);
                    if (task != null)
                    {
                        if (task.DestNPC != 119)
                        {
                            continue;
                        }

                        int tempTaskID2;
                        int tempNpcID2;
                        var taskClass = task.TaskClass;
                        if (taskClass == (int)(TaskClasses.DailyTask) && TaskManager.CanDoPaoHuanTask((int)taskClass, out tempTaskID2, out tempNpcID2))
                        {
                            DailyTaskID = Global.Data.roleData.TaskDataList[i].DoingTaskID;
                            break;
                        }
                    }
                }

                // The arguments are NPC id, task id, extension id 119, map code 10 and newTask
                // false.
                InitPartData(2130706551, DailyTaskID, 119, 10, false);

                AlreadySendDailyRequest = true;
            }
           
        }
        else
        {
            ShowCompleteDailyTask();
        }

        // Free fast-finish mode hides the ZunGui marker, the diamond icon and the cost, and moves
        // the label left. Otherwise these show, with the paid caption.
        if (Global.Data.roleData.RoleCommonUseIntPamams[28] > 0 && GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep) && !Global.IsForbidFun((int)ForbidFuncs.VIPSweep))
        {
            if (m_ZunGui != null)
            {
                m_ZunGui.gameObject.SetActive(false);
            }

            if (m_BtnLabel != null)
            {
                m_BtnLabel.text = Localization.Get("STR_MIANFEIYIJIANWANCHENG465");
            }

            if (m_Diamand != null)
            {
                m_Diamand.gameObject.SetActive(false);
            }
            if (m_diamandcost != null)
            {
                m_diamandcost.gameObject.SetActive(false);
            }

            ResetLabelPos(true);
        }
        else
        {
            if (m_ZunGui != null)
            {
                m_ZunGui.gameObject.SetActive(true);
            }

            if (m_BtnLabel != null)
            {
                m_BtnLabel.text = Localization.Get("STR_YIJIANWANCHENG1599");
            }

            if (m_Diamand != null)
            {
                m_Diamand.gameObject.SetActive(true);
            }
            if (m_diamandcost != null)
            {
                m_diamandcost.gameObject.SetActive(true);
            }

            ResetLabelPos(false);
        }
        
        // Tells the help system that the daily part has become active.
        SystemHelpMgr.OnAction(UIObjIDs.RiChangTaskPart, HelpStateEvents.Actived);

        aTmUIPanel.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// The label's x is 3 when the diamond icon and cost are hidden and 35 when they show; y stays
    /// at -2.
    /// </summary>
    private void ResetLabelPos(bool isReset)
    {
        if (isReset)
        {
            m_BtnLabel.transform.localPosition = new Vector3(3, -2, 0);
        }
        else
        {
            m_BtnLabel.transform.localPosition = new Vector3(35, -2, 0);
        }
    }


    #region 主线任务

    /// <summary>
    /// ShowChapter turns off an arrow's collider when that neighbouring chapter is not open, so
    /// these handlers fire only toward open chapters.
    /// </summary>
    private void InitMainTaskEvent()
    {
        m_GoTask.MouseLeftButtonUp = OnSubmit;

        UIEventListener.Get(m_Left.gameObject).onClick = bj => { ShowChapter(CurChapter - 1); };
        UIEventListener.Get(m_Right.gameObject).onClick = bj => { ShowChapter(CurChapter + 1); };
    }

    /// <summary>
    /// Go button of the main panel. A task not yet accepted sends the role to its source NPC
    /// through BodyClick. With both targets met, NPC-dialog targets walk to the NPC and other
    /// targets submit directly. Otherwise tasks listed in JuQingFuBen use BodyClick and the rest
    /// use the auto path-finder. The public top UI closes afterwards in every case except the
    /// cross-server refusal.
    /// </summary>
    private void OnSubmit(object sender)
    {
        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

        TaskManager.CurrDoTask = TaskClasses.Main;

        Server.Data.TaskData taskData;
        TaskVO mainTask = GetTaskVO(out taskData);

        // 还没有接
        int targetType = -1;
        int mapCode = -1;
        int npcID = -1;
        if (taskData == null)
        {
            // Not accepted: the source NPC and map are used. Accepted: the destination NPC and map
            // are used, filled in by ref.
            Super.GetTaskSourceNPCID(mainTask, out mapCode, out targetType, out npcID);
        }
        else
        {
            Super.GetTaskDestNPCID(mainTask, ref mapCode, ref targetType, ref npcID);
        }

        if (taskData == null)
        {
            BodyClick(mainTask.ID, targetType, mapCode, npcID);
        }
        else
        {
            // 任务没完成
            bool complete1 = Super.JugeTaskTargetComplete(mainTask, 1, taskData.DoingTaskVal1);
            bool complete2 = Super.JugeTaskTargetComplete(mainTask, 2, taskData.DoingTaskVal2);
            int type1 = Super.GetTaskTargetType(mainTask, 1);
            int type2 = Super.GetTaskTargetType(mainTask, 2);
            int type = complete1 == false ? type1 : type2;
            // 有完成了的
            if (complete1 && complete2 != false)
            {
                if (targetType == (int)TaskTargetClasses.NpcDialog)
                {
                    BodyClick(mainTask.ID, targetType, mapCode, npcID);
                }
                else
                {
                    // 如果都完成的提交任务数量时
                    GameInstance.Game.SpriteCompleteTask(npcID, mainTask.ID, taskData.DbID, 0);
                }
            }
            else
            {
                // 没完成过一个也自动追踪走过去
                var dic = ConfigSystemParam.GetSystemParamIntDoubleDictByName("JuQingFuBen");

                // JuQingFuBen maps task ids to values; only whether the id is present is checked
                // here.
                if (dic.ContainsKey(mainTask.ID))
                {
                    BodyClick(mainTask.ID, targetType, mapCode, npcID);
                }
                else
                {
                    Super.ProccessAutoTaskFindRoad(mainTask.ID, false, true);
                }
            }
        }

        if (GameUIFrameLogic.GetInstance().m_iPublicTopUILogic != null && GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.isOpen())
        {
            GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.ClosePublic();
        }
    }

    /// <summary>
    /// Starts movement toward a task target. It returns false only when the role is in ChuanGong,
    /// the id is negative, the level is too low, or a needed item is missing. TargetType 10001,
    /// LevelUp, and a missing target or map return early. After those early checks, the remaining
    /// decisions use the current main task from GetMainTaskVO, not taskID.
    /// </summary>
    bool BodyClick(int taskID, int TargetType, int MapCode, int NpcID)
    {
        if (PlayZone.GetInstance().scene.Leader.RoleAction.GetCurrentState() == ActionState.ChuanGong)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANZHENGZAICHUANDAO2254"));
            return false;
        }

        if (taskID < 0)
        {
            return false;
        }

        if (TargetType == 10001)
        {
            return true;
        }
        
        if (TargetType == (int)TaskTargetClasses.LevelUp)
        {
            Global.GlobalEventDispatcher.dispatchEvent(new PlayGameContolEvent(null, null));            
            return true;
        }

        if (TargetType == -1 || MapCode == -1)
        {
            return true;
        }
        int TrueMapCode = MapCode;
        if ((int)ConfigMap.GetMapType(TrueMapCode) > (int)MapTypes.NormalMap && TrueMapCode != ConfigSystemParam.GetSystemParamIntByName("SpecialCopySceneToMonsterRealive"))
        {
        }
        else if (Global.IsSpecialNormalMapCode(MapCode))
        {
        }

        // TargetType 3, for a role with IsFlashPlayer of 1 or more and a task id from 101 to 105,
        // opens the NPC dialog directly; ids 100 and 106 fall through.
        if (TargetType == 3 && Global.Data.roleData.IsFlashPlayer >= 1 && taskID <= 105 && taskID > 100)
        {
            if (Global.Data.GameScene != null)
            {
                Global.Data.GameScene.ExternalCallNpcDialog(NpcID, 20000);
            }

            return (true);
        }

        Global.Data.TargetNpcID = NpcID;
        Point endPoint;

        TaskVO temTaskVO = GetMainTaskVO();
        // A level that is too low blocks with a hint and returns false.
        if (temTaskVO != null && temTaskVO.LimitLevel > Global.Data.roleData.Level)
        {
            Super.HintMainText(Localization.Get("STR_DENGJIBUZUQINGWAN4864"));
            return (false);
        }
        Server.Data.TaskData tempTaskData = null;
        Super.FindHavingMainTask((int)TaskClasses.Main, out tempTaskData);
        // For TargetType1 20, once the task counts as complete the NPC point is used and the type
        // is set to 3. Before that, the role walks to TargetPos1, read as x,y, with type -1, which
        // ends in the plain path call below.
        if (temTaskVO != null && temTaskVO.TargetType1 == 20)
        {
            if (tempTaskData != null && Super.JugeTaskComplete(temTaskVO, tempTaskData.DoingTaskVal1))
            {
                endPoint = ConfigMap.GetNPCPointByID(TrueMapCode, Global.Data.TargetNpcID);
                TargetType = 3;
            }
            else
            {
                string[] points = temTaskVO.TargetPos1.Split(',');
                endPoint = new Point(int.Parse(points[0]), int.Parse(points[1]));
                TargetType = -1;
            }
        }
        else if (temTaskVO != null && temTaskVO.TargetType1 == 4)
        {
            // TargetType1 4 with map code 0 uses the item named by PropsName1, parsed as a goods
            // id, instead of walking. A missing item gives a hint and returns false.
            if (temTaskVO.TargetMapCode1 == 0)
            {
                int GoodID = int.Parse(temTaskVO.PropsName1);
                Server.Data.GoodsData thisGoodsData = GoodsManager.GetGoodsDataByID(GoodID);
                if (thisGoodsData == null)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_BUZUWUFAWANCHENG2239"), ConfigVO<GoodVO>.Instance.GetData(GoodID).Title), GoodID);
                    return false;
                }
              
                GameInstance.Game.SpriteUseGoods(thisGoodsData.Id, GoodID, 1);
                return true;
            }

            TargetType = temTaskVO.TargetType1;
            TrueMapCode = temTaskVO.TargetMapCode1;
            string[] points = temTaskVO.TargetPos1.Split(',');
            endPoint = new Point(int.Parse(points[0]), int.Parse(points[1]));
        }
        else if (TargetType == (int)TaskTargetClasses.KillMonster)
        {
            endPoint = ConfigMap.GetMonsterPointByID(TrueMapCode, Global.Data.TargetNpcID);
        }
        else if (TargetType == (int)TaskTargetClasses.NpcDialog)
        {
            endPoint = ConfigMap.GetNPCPointByID(TrueMapCode, Global.Data.TargetNpcID);
        }
        else
        {
            endPoint = new Point(-1, -1);
        }

        // No point was found, which covers any type not handled above: an error message is shown,
        // yet the result is true.
        if (endPoint.X == -1 || endPoint.Y == -1)
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute(Localization.Get("STR_LUJINGXINXIGESHI2884")));
            return (true);
        }

        Global.Data.TargetNpcID = NpcID;
        // Kill-monster targets walk with the kill action only when IsFlashPlayer is 0; other roles
        // fall through to the last branch and walk without an action. After each walk,
        // CanTransport decides whether a transport request is sent as well.
        if (TargetType == (int)TaskTargetClasses.KillMonster && Global.Data.roleData.IsFlashPlayer == 0)
        {
            Global.Data.GameScene.AutoFindRoad(TrueMapCode, endPoint, 0, ExtActionTypes.EXTACTION_KILLMONSTER);
            if (Super.CanTransport(TrueMapCode, true, false, true))
            {
                GameInstance.Game.SpriteTaskTransport2(taskID);
            }
        }
        else if (TargetType == (int)TaskTargetClasses.NpcDialog)
        {
            // NPC 60900 gets 30 extra on the stop distance, giving 32 instead of 2.
            int NpcTransdis = NpcID == 60900 ? 30 : 0;
            Global.Data.GameScene.AutoFindRoad(TrueMapCode, endPoint, 2 + NpcTransdis, ExtActionTypes.EXTACTION_NPCDLG);
            if(Super.CanTransport(TrueMapCode, true, false, true))
            {
                GameInstance.Game.SpriteTaskTransport2(taskID);
            }
        }
        else if (TargetType == 4)
        {
            Global.Data.GameScene.AutoFindRoad(TrueMapCode, endPoint, 0, ExtActionTypes.EXTACTION_USEGOOD);
        }
        else
        {
            Global.Data.GameScene.AutoFindRoad(TrueMapCode, endPoint);
            if (Super.CanTransport(TrueMapCode, true, true, true))
            {
                GameInstance.Game.SpriteTaskTransport2(taskID);
            }
        }

        return (true);
    }

    /// <summary>
    /// 显示主线任务
    /// </summary>
    private void ShowMainTask()
    {
        // When there is no main task, held or upcoming, chapter 1 is shown.
        Server.Data.TaskData taskData;
        TaskVO mainTask = GetTaskVO(out taskData);
        if (mainTask == null)
        {
            ShowChapter(1);
        }
        else
        {
            ShowChapter(mainTask.TaskZhangJieID);
        }
    }

    /// <summary>
    /// Returns the config of the held main task, or of the next main task when none is held. In the
    /// second case taskData stays null, which callers use to tell that the task is not yet
    /// accepted.
    /// </summary>
    private TaskVO GetTaskVO(out Server.Data.TaskData taskData)
    {
        Super.FindHavingMainTask((int)TaskClasses.Main, out taskData);
        return taskData != null ? ConfigVO<TaskVO>.Instance.GetData(taskData.DoingTaskID) : Super.FindNextTask(TaskClasses.Main);
    }

    /// <summary>
    /// The type only selects which held task to look for; the fallback always searches
    /// TaskClasses.Main.
    /// </summary>
    public static TaskVO GetMainTaskVO(TaskClasses type = TaskClasses.Main)
    {
        Server.Data.TaskData taskData = null;
        Super.FindHavingMainTask((int)type, out taskData);
        return taskData != null ? ConfigVO<TaskVO>.Instance.GetData(taskData.DoingTaskID) : Super.FindNextTask(TaskClasses.Main);
    }

    /// <summary>
    /// Draws one chapter, stores it in CurChapter and always returns 0; the chapter must exist in
    /// TaskZhangJieVO. The arrows reflect GetChapterState. A finished chapter shows full progress
    /// and its completion line; otherwise progress comes from the current main task.
    /// </summary>
    private int ShowChapter(int TaskZhangJieID)
    {
        // 初始化章节
        CurChapter = TaskZhangJieID;
        TaskZhangJieVO chapterVo = ConfigVO<TaskZhangJieVO>.Instance.GetData(TaskZhangJieID);
        m_zhangjieDesc.text = "\t" + chapterVo.ZhangJieMiaoShu;
        
        if(Context.IsHaiwai)
        {
            m_ZhangJieName.text = chapterVo.ZhangJieName;
            m_ZhangJieNum.gameObject.SetActive(false);
        }
        else
        {
            // Outside Context.IsHaiwai, the name must contain 章. The text before it, plus
            // STR_ZHANG6778, becomes the number label, and the text after it becomes the name;
            // without that character, the [1] index throws.
            m_ZhangJieName.text = chapterVo.ZhangJieName.Split('章')[1];
            m_ZhangJieNum.text = chapterVo.ZhangJieName.Split('章')[0] + Localization.Get("STR_ZHANG6778");
        }

        bool prevOpen = false;
        bool nextOpen = false;
        Server.Data.FinishChapterData finishChapterData = TaskManager.GetChapterState(TaskZhangJieID, ref prevOpen, ref nextOpen);

        if (!prevOpen)
        {
            m_Left.GetComponent<BoxCollider>().enabled = false;
            m_Left.spriteName = "JianTou_RenWu";
        }
        else
        {
            m_Left.GetComponent<BoxCollider>().enabled = true;
            m_Left.spriteName = "JianTou_RenWu01";
        }

        if (!nextOpen)
        {
            m_Right.GetComponent<BoxCollider>().enabled = false;
            m_Right.spriteName = "JianTou_RenWu";
        }
        else
        {
            m_Right.GetComponent<BoxCollider>().enabled = true;
            m_Right.spriteName = "JianTou_RenWu01";
        }

        // 章节进度条
        UISlider zhangji_pt = m_jindupt.GetComponent<UISlider>();
        if (finishChapterData == null)
        {
            // 详细任务信息
            TaskVO mainTask = GetMainTaskVO();
            if (mainTask == null)
            {
                return (0);
            }

            // Progress is the current task's index within the chapter over TaskCount; for example,
            // 3 of 12 gives 0.25 and the text 3/12.
            zhangji_pt.value = (float)mainTask.TaskIndexOfZhangJie / chapterVo.TaskCount;
            m_ptText.text = mainTask.TaskIndexOfZhangJie + "/" + chapterVo.TaskCount;

            m_MainTaskYiWanChengSpr.SetActive(false);
            InitMainTaskInfo();
        }
        else
        {
            // Finished chapter: full bar, hidden count text, the done mark and the completion
            // line.
            zhangji_pt.value = 1.0f;
            m_ptText.text = chapterVo.TaskCount + "/" + chapterVo.TaskCount;
            m_ptText.gameObject.SetActive(false);
            m_MainTaskYiWanChengSpr.SetActive(true);
            // 显示章节完成
            ShowCompelteChapter(finishChapterData, chapterVo);
        }

        return (0);
    }

    /// <summary>
    /// Builds the completion line from Timestamp, read as seconds after the Unix epoch shifted into
    /// local time. The role name and STR_YU6779 come first, followed by the time formatted with the
    /// STR_NIANYUERI6780 pattern.
    /// </summary>
    private void ShowCompelteChapter(Server.Data.FinishChapterData chapterData, TaskZhangJieVO zhangJieVO)
    {

        m_taskAward.SetActive(false);
        m_taskDetail.SetActive(false);
        m_finishInfo.gameObject.SetActive(true);
        m_GoTask.gameObject.SetActive(false);
        // 玩家于2013年6月8日于 完成XX章节
        System.DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(
            new System.DateTime(1970, 1, 1));
        DateTime finishTime = dtStart.AddSeconds(chapterData.Timestamp);
        string dateString = finishTime.ToLongDateString().ToString();
        string timeString = finishTime.ToString("HH:mm:ss");
        m_finishInfo.text = Global.Data.roleData.RoleName + Localization.Get("STR_YU6779") + finishTime.ToString(Localization.Get("STR_NIANYUERI6780"));
    }

    /// <summary>
    /// Fills the main task details, with the level text turning red when LimitLevel exceeds the
    /// role level. An unaccepted task shows the source NPC description without rewards. Otherwise
    /// the target text depends on the target type, and gold, experience and goods icons come from
    /// the task record's TaskAwards.
    /// </summary>
    private void InitMainTaskInfo()
    {

        m_finishInfo.gameObject.SetActive(false);
        m_taskAward.SetActive(true);
        m_taskDetail.SetActive(true);
        m_GoTask.gameObject.SetActive(true);
        // 任务
        Server.Data.TaskData taskData;
        TaskVO mainTask = GetTaskVO(out taskData);
        m_renwumingcheng.text = mainTask.Title;

        // Negative limits are displayed as 0.
        int mission_dengji = mainTask.LimitLevel >= 0 ? mainTask.LimitLevel : 0;
        int mission_zhuansheng = mainTask.LimitZhuanSheng >= 0 ? mainTask.LimitZhuanSheng : 0;
        m_needLevel.text = UIHelper.FormatLevelLimit(mission_dengji, mission_zhuansheng);

        if (mission_dengji > Global.Data.roleData.Level)
        {
            m_needLevel.color = TMUITool.HexToColorEx(0xf94f4f);
        }
        else
        {
            m_needLevel.color = TMUITool.HexToColorEx(0x8dacc8);
        }


        if (taskData == null)
        {
            m_taskDesc.text = Super.GetTaskSourceNPCDesc(mainTask);
            m_taskAward.gameObject.SetActive(false);
            return;
        }

        m_taskAward.gameObject.SetActive(true);
        m_taskDetail.gameObject.SetActive(true);

        // 奖励
        bool complete1 = Super.JugeTaskTargetComplete(mainTask, 1, taskData.DoingTaskVal1);

        int type1 = Super.GetTaskTargetType(mainTask, 1);
        if (type1 == (int)TaskTargetClasses.DakaiJiemian)
        {
            // The description must contain a newline, because only its second line is shown.
            string task_desc = Super.GetTaskTargetDesc(mainTask, 1, true).Split('\n')[1];
            m_taskDesc.text = task_desc;
        }
        else if (type1 == 1 || type1 == 8)
        {
            // Types 1 and 8: once target 1 is met, the destination NPC text shows. Before that,
            // the target text is shown, with progress appended unless TargetType1 is 0 or 20.
            if (complete1)
            {
                m_taskDesc.text = ColorCode.EncodingText(Super.GetTaskDestNPCDesc(mainTask, true), "9f9a99");
            }
            else
            {
                string taskDesc = Super.GetTaskTargetDesc(mainTask, 1, true);
                string targetProgress = Super.GetTaskTargetNum(mainTask, taskData.DoingTaskVal1, 1);
                if (!string.IsNullOrEmpty(targetProgress) && (mainTask.TargetType1 != 0 && mainTask.TargetType1 != 20))
                {
                    taskDesc = StringUtil.substitute("{0}{1}", taskDesc, Global.GetColorStringForNGUIText("96a0ac", targetProgress));
                }
                m_taskDesc.text = ColorCode.EncodingText(taskDesc, "9f9a99");
            }
        }
        else
        {
            m_taskDesc.text = ColorCode.EncodingText(Super.GetTaskTargetDesc(mainTask, 1, true), "9f9a99");
        }      

        // A negative money award shows as empty text.
        m_goldnum.text = taskData.TaskAwards.Moneyaward >= 0 ? taskData.TaskAwards.Moneyaward.ToString() : string.Empty;
        m_expnum.text = taskData.TaskAwards.Experienceaward + "";
        List<Server.Data.GoodsData> items = new List<Server.Data.GoodsData>();
        // Goods are parsed from TaskawardList, and each gets an icon from GetGoodsIcon, parented
        // to m_AwardGrid with a tip on click.
        UIHelper.ParseAwardsItemList(taskData.TaskAwards.TaskawardList, ref items);
        for (int k = 0; k < mainTaskGoodsIconList.Count; k++)
        {
            if (mainTaskGoodsIconList[k].gameObject.activeSelf)
            {
                mainTaskGoodsIconList[k].gameObject.SetActive(false);
            }
        }
        foreach (Server.Data.GoodsData goods in items)
        {
            GoodsIcon icon = GetGoodsIcon(null);
            icon.SetIconParent(m_AwardGrid.transform);                                  
            icon.goodsData = goods;
            icon.OnMouseButtonUp = (s) => { TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.OtherRole, icon.goodsData, true); };
        }
        m_AwardGrid.Reposition();
    }

    #endregion // 主线任务 

    #region 每日任务
    /// <summary>
    /// Daily buttons: go, fast finish, and normal submission without double experience. Cancel,
    /// close and confirm are given empty handlers.
    /// </summary>
    private void InitDailyEvent()
    {
        m_GODaily.MouseLeftButtonUp = GODailyTask;
        m_FastFinish.MouseLeftButtonUp = OnYiJianWanCheng_Click;

        m_NormalExp.MouseLeftButtonUp = (s) => { OnFinishDailyTask(false); };

        m_Cancel.MouseLeftButtonUp = (s) => { };
        m_CloseDlg.MouseLeftButtonUp = (s) => { };
        m_ComfimFinish.MouseLeftButtonUp = (s) => { };
    }

    /// <summary>
    /// Resets the per-visit daily state and reloads config: the fast-finish cost, the daily cap,
    /// the award strings for the current ring, and the award icons.
    /// </summary>
    private void InitDailyData()
    {
        Awards = new string[4];
        starLabels = new UILabel[4];

        PreHuan = 0;
        PreJingYan = 0;
        IsCompleted = false;

        CompleteTaskNeedYuanBao = (int)ConfigSystemParam.GetSystemParamIntByName("CompleteTaskNeedYuanBao");
        maxCount = Global.SafeConvertToInt32(ConfigSystemParam.GetSystemParamByName("DailyTasksMaxNum"));
        CompleteTaskNeedYuanBao = Math.Max(0, CompleteTaskNeedYuanBao);

        m_dailyAwardDesc.text = Localization.Get("STR_MEIWANCHENGYIZUHUAN6781");


        Awards = LoadData();
        SetExAwards();
    }

    /// <summary>
    /// Sends nothing unless Global.Data.PlayGame is set; otherwise the star number goes out as the
    /// argument.
    /// </summary>
    void GetStarAward(int star)
    {
        if (!Global.Data.PlayGame)
            return;

        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GETDAILYTASKREWARD, star.ToString());
    }

    /// <summary>
    /// Picks the award strings for the role. Rebirth count and level combine as count*1000+level,
    /// so 2 and 150 give 2150, which matches a row spanning 2100 to 2200. The first matching row
    /// wins and also fills MulliVals. The ring, (step-1)/10+1, selects GoodsList for steps 1-10,
    /// GoodsList1 for 11-20 and GoodsList2 beyond. isFinish shifts the step back by one, so step 11
    /// counts as ring 1.
    /// </summary>
    public static string[] LoadData(bool isFinish = false)
    {
        string[] roleAwards = new string[4];
        ListView<DailyCircleTaskAwardVO> list = ConfigVO<DailyCircleTaskAwardVO>.Instance.GetDataList();
        int zhuanshengCount = Global.Data.roleData.ChangeLifeCount;
        int roleLevel = Global.Data.roleData.Level;
        int zsAndLevel = zhuanshengCount * 1000 + roleLevel;

        int nTaskID;
        int targetNpcID;
        TaskManager.CanDoPaoHuanTask((int)TaskClasses.DailyTask, out nTaskID, out targetNpcID);

        if (isFinish)
        {
            nTaskID -= 1;
        }

        for (int i = 0; i < list.Count; i++)
        {
            DailyCircleTaskAwardVO vo = list[i];
            int minZhuanShengLevel = vo.MinzhuanshengLevel;
            int maxZhuanShengLevel = vo.MaxzhuanshengLevel;
            int minLevel = vo.MinLevel;
            int maxLevel = vo.MaxLevel;

            int minZSAndLevel = minZhuanShengLevel * 1000 + minLevel;
            int maxZSAndLevel = maxZhuanShengLevel * 1000 + maxLevel;
            if (zsAndLevel >= minZSAndLevel && zsAndLevel <= maxZSAndLevel)
            {
                MulliVals[0] = vo.GreenExp;
                MulliVals[1] = vo.BlueExp;
                MulliVals[2] = vo.PurpleExp;
                MulliVals[3] = vo.OrangeExp;
                string[] strAwards = null;
                // A step of 0 gives (0-1)/10+1 = 1, because integer division truncates toward
                // zero, so it also reads GoodsList.
                if (((nTaskID - 1) / 10 + 1) == 1)
                {
                    strAwards = vo.GoodsList.Split('|');
                }
                else if (((nTaskID - 1) / 10 + 1) == 2)
                {
                    strAwards = vo.GoodsList1.Split('|');
                }
                else
                {
                    strAwards = vo.GoodsList2.Split('|');
                }

                // A row may list at most four entries, the size of roleAwards. With no matching
                // row, all four slots stay null.
                for (int j = 0; j < strAwards.Length; j++)
                {
                    roleAwards[j] = strAwards[j];
                }

                break;
            }
        }

        return roleAwards;
    }

    /// <summary>
    /// Redraws only while the daily panel is active, passing map code 1 where ShowDailyTaskUI
    /// passes 10.
    /// </summary>
    public void RefreshDailyTask(int taskID, bool newTask)
    {

        if (m_dailytask.activeSelf)
        {
            InitPartData(2130706551, taskID, 119, 1, newTask);
        }
    }

    /// <summary>
    /// Stores the ids, resets DbID and looks up the config entry; without an entry nothing more
    /// happens. For daily-class tasks, a new task clears the record and requests its awards, then
    /// the record is read back from TaskManager, and a missing record means no redraw. Other
    /// classes go straight to ShowDailyTaskDesc with whatever record was kept.
    /// </summary>
    public void InitPartData(int npcID, int taskID,int npcExtensionID, int mapCode, bool newTask)
    {
        MapCode = mapCode;
        TaskID = taskID;
        NpcID = npcID;
        DbID = -1;
        dailyTask = ConfigVO<TaskVO>.Instance.GetData(taskID);
        if (dailyTask == null)
        {
            return;
        }

        int taskClass = dailyTask.TaskClass;
        if (taskClass == (int)TaskClasses.DailyTask)
        {
            if (newTask)
            {
                dailyTaskData = null;
                GameInstance.Game.SpriteGetTaskAwards(taskID);
            }

            dailyTaskData = TaskManager.GetTaskDataByID(taskID);

            if (dailyTaskData == null)
            {
                return ;
            }
        }

        ShowDailyTaskDesc();
    }

    /// <summary>
    /// Draws the daily description. With both targets met, it shows finished text for target 2 when
    /// that target exists (target 1 otherwise) and sets IsCompleted. Otherwise it shows progress
    /// for the first unmet target and the colored title with ring and step. Counts, rewards and the
    /// progress bar are updated afterwards.
    /// </summary>
    public void ShowDailyTaskDesc(bool isRefresh = false)
    {
        int nTaskID;
        int targetNpcID;
        TaskManager.CanDoPaoHuanTask((int)TaskClasses.DailyTask, out nTaskID, out targetNpcID);

        // isRefresh re-reads the held daily record from the task list instead of keeping the one
        // InitPartData bound.
        if (isRefresh)
        {
            Super.FindHavingMainTask((int)TaskClasses.DailyTask,out dailyTaskData);
            if ( TaskManager.CanDoPaoHuanTask((int)TaskClasses.DailyTask) && !AlreadySendDailyRequest)
            {               
                AlreadySendDailyRequest = true;
            }
            
            
        }

        if (dailyTaskData == null)
        {
            return;
        }
        DbID = dailyTaskData.DbID;

        bool target1Complete = Super.JugeTaskTargetComplete(dailyTask, 1, dailyTaskData.DoingTaskVal1);
        bool target2Complete = Super.JugeTaskTargetComplete(dailyTask, 2, dailyTaskData.DoingTaskVal2);
        int target1Type = Super.GetTaskTargetType(dailyTask, 1);
        int target2Type = Super.GetTaskTargetType(dailyTask, 2);
        if (target1Complete && target2Complete != false)
        {
            string str;
            if (target2Type < 0 || dailyTask.TargetNPC2 < 0)
            {
                str = string.Format(Task_Desc_Color, Super.GetTaskTargetDesc(dailyTask, 1, false) + TMUITool.GetStringByLocalization("STR_TASK_ALREADYFINISH"));
            }
            else
            {
                str = string.Format(Task_Desc_Color, Super.GetTaskTargetDesc(dailyTask, 2, false) + TMUITool.GetStringByLocalization("STR_TASK_ALREADYFINISH"));
            }
            m_dailyTaskDesc.text = str;
            IsCompleted = true;
        }
        else
        {     
            List<TalkTextNode> list = Super.GetTaskTalkTextInfo(TaskID, "DoingTalk");
            IsCompleted = false;
            string targetDesc = string.Empty;
            if (!target1Complete)
            {      
                targetDesc = Super.GetTaskTargetDesc(dailyTask, 1, false);
                targetDesc += Super.GetTaskTargetNum(dailyTask, dailyTaskData.DoingTaskVal1, 1);

             
            }
            else
            {
                targetDesc = Super.GetTaskTargetDesc(dailyTask, 2, false);
                targetDesc += Super.GetTaskTargetNum(dailyTask, dailyTaskData.DoingTaskVal2, 2);
            }
            m_dailyTaskDesc.text = targetDesc;
            Server.Data.DailyTaskData pdata = TaskManager.FindDailyTaskDataByTaskClass(dailyTask.TaskClass);
            string quality = GetDailyTaskQuality(pdata);
            int start = -1;
            int end = -1;
            TaskManager.CanDoPaoHuanTask((int)TaskClasses.DailyTask, out start, out end);
            // The title is a format string that takes the ring. The step count is start mod 10,
            // with 0 shown as 10, so 23 gives (3/10) and 30 gives (10/10); the ring for step 23 is
            // 22/10+1 = 3.
            m_DailyTaskNameLabel.text = Global.GetColorStringForNGUIText(quality, string.Format(dailyTask.Title, (nTaskID - 1) / 10 + 1)) + "(" + (start % 10 == 0 ? 10 : start % 10) + "/10)";
        }

        // UpdateTaskCountInfo must come before the reward display. It refreshes dTaskData and
        // turns the double-time marker on or off, and ResreshTaskAwardsData reads both.
        UpdateTaskCountInfo();

        

        ResreshTaskAwardsData(dailyTaskData.StarLevel);

        SetCurrCompose();

        // The go button is hidden once the task is ready to submit.
        m_GODaily.gameObject.SetActive(!IsCompleted);

    }

    /// <summary>
    /// Computes the step as RecNum+1, capped at the daily maximum; a RecTime other than today's
    /// yyyy-MM-dd date gives 0. It shows the ring, toggles the double markers and the cost, and
    /// returns the step. For example, RecNum 14 with cap 30 gives step 15 and ring 2.
    /// </summary>
    public int UpdateTaskCountInfo()
    {   
        int nTaskID = 1;

        int recTime = 0;
        dTaskData = TaskManager.FindDailyTaskDataByTaskClass((int)TaskClasses.DailyTask);
        if ( dTaskData != null)
        {
            recTime = dTaskData.RecNum + 1;

            maxCount = TaskManager.GetMaxDailyTaskNum((int)TaskClasses.DailyTask, dTaskData);
            nTaskID = Math.Min(recTime, maxCount);

            if (dTaskData.RecTime != Global.GetCorrectDateTime().ToString("yyyy-MM-dd"))
            {
                nTaskID = 0;
            }
        }


        m_dailyTaskTimes.text = Localization.Get("STR_DI628") + ((nTaskID - 1) / 10 + 1) + Localization.Get("STR_HUAN6783");

        // The double markers show for steps 0 to 10, the first ring: step/10 is 0 for steps 0-9,
        // and step 10 is added explicitly. Step 15 hides them.
        if ((nTaskID) / 10 == 0 || nTaskID == 10)
        {
            SetDailyTaskOneTimesState(true);
        }
        else
        {
            SetDailyTaskOneTimesState(false);
        }

        m_diamandcost.text = string.Format("{0}", CompleteTaskNeedYuanBao);

        return nTaskID;
    }

    /// <summary>
    /// The three double markers always switch together.
    /// </summary>
    private void SetDailyTaskOneTimesState(bool b)
    {
        m_SuangBeiSprite.gameObject.SetActive(b);
        m_DailyMoneySuangBeiSprite.gameObject.SetActive(b);
        m_ShowCiShuangBeiObj.SetActive(b);
    }

    /// <summary>
    /// Returns an NGUI color hex for the quality; null data or an unknown quality keeps ffffff.
    /// </summary>
    public static string GetDailyTaskQuality(Server.Data.DailyTaskData data)
    {
        string result = "ffffff";
        if (data != null)
        {
            if (data.Quality == (int)TaskQuality.White)
            {
                result = UIConst.NewUI_EquipWhite;
            }
            else if (data.Quality == (int)TaskQuality.Green)
            {
                result = UIConst.NewUI_EquipGreen;
            }
            else if (data.Quality == (int)TaskQuality.Blue)
            {
                result = UIConst.NewUI_EquipBlue;
            }
            else if (data.Quality == (int)TaskQuality.Purple)
            {
                result = UIConst.NewUI_EquipPurple;
            }
            if (data.Quality == (int)TaskQuality.Orange)
            {
                result = UIConst.NewUI_EquipOrange;
            }
        }

        return result;
    }

    /// <summary>
    /// White and unknown qualities give 1.0. Green to Orange read MulliVals at quality-1, so they
    /// are 0 until LoadData has matched a config row.
    /// </summary>
    public static float GetDailyTaskQualityMuliVal(Server.Data.DailyTaskData data)
    {
        float result = 1.0f;
        if (data != null)
        {
            if (data.Quality == (int)TaskQuality.White)
            {
                result = 1.0f;
            }
            else if (data.Quality == (int)TaskQuality.Green)
            {
                result = MulliVals[(int)TaskQuality.Green - 1];
            }
            else if (data.Quality == (int)TaskQuality.Blue)
            {
                result = MulliVals[(int)TaskQuality.Blue - 1];
            }
            else if (data.Quality == (int)TaskQuality.Purple)
            {
                result = MulliVals[(int)TaskQuality.Purple - 1];
            }
            if (data.Quality == (int)TaskQuality.Orange)
            {
                result = MulliVals[(int)TaskQuality.Orange - 1];
            }
        }

        return result;
    }

    /// <summary>
    /// Joins the non-empty Awards with '|' and draws the result; for example, a, empty, b, null
    /// gives a|b.
    /// </summary>
    void SetExAwards()
    {

        string tmpAwards = string.Empty;
        for (int i = 0; i < Awards.Length; i++)
        {
            if (!string.IsNullOrEmpty(Awards[i]))
            {
                if (!string.IsNullOrEmpty(tmpAwards))
                {
                    tmpAwards = tmpAwards + "|" + Awards[i];

                }
                else
                {

                    tmpAwards += Awards[i];
                }
            }
        }
        SetCurrStarAward(tmpAwards);
        
       
    }

    /// <summary>
    /// Shows progress within the current ring, using the dTaskData kept by the last
    /// UpdateTaskCountInfo but without its date check. Step 23 gives (23-1)%10 = 2, so the bar is
    /// 0.2 and the text 2/10. With no data the step is 1, which shows 0/10.
    /// </summary>
    public void SetCurrCompose()
    {
        int nTaskID = 1;

        int recTime = 0;

        if (dTaskData != null)
        {
            recTime = dTaskData.RecNum + 1;            
            maxCount = TaskManager.GetMaxDailyTaskNum((int)TaskClasses.DailyTask, dTaskData);            
            nTaskID = Math.Min(recTime, maxCount);
        }

        m_dailytaskpt.GetComponent<UISlider>().value = ((float)(nTaskID - 1)) % 10 / 10;
        m_dailytaskptLabel.text = ((nTaskID - 1) % 10) + "/10";
    }

    /// <summary>
    /// Hides every pooled icon and clears awardGoodsList, then adds one icon per non-null parsed
    /// good under m_dailyTaskaward before repositioning.
    /// </summary>
    private void SetCurrStarAward(string awards)
    {
        List<Server.Data.GoodsData> list = UIHelper.ParseRewardGoodsList(awards);
        awardGoodsList.Clear();
        for (int c = 0; c < goodsIconListObj.Count; c++)
        {
            goodsIconListObj[c].gameObject.SetActive(false);
        }

        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    AddGoodIcon(m_dailyTaskaward.transform, list[i]);
                }
            }
                     
            // 重排物品
            this.m_dailyTaskaward.Reposition();
        }
    }

    /// <summary>
    /// Each icon's tip shows the goods passed in to this call, captured per call; the icon's scale
    /// and position are reset under the new parent.
    /// </summary>
    private void AddGoodIcon(Transform trans, Server.Data.GoodsData goodsData)
    {
        awardGoodsList.Add(goodsData);
        GoodsIcon icon = GoodsIconPool();
        icon.goodsData = goodsData;

        icon.OnMouseButtonUp = (ev) => { TMTools.ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsData, true); };
        icon.transform.parent = trans;
        icon.transform.localScale = Vector3.one;
        icon.transform.localPosition = Vector3.zero;     
    }

    private List<GoodsIcon> goodsIconListObj = new List<GoodsIcon>();
    /// <summary>
    /// Reuses the first inactive icon or loads a new one from BackPack/GoodsIcon. SetCurrStarAward
    /// hides all icons first, so reuse starts from the front.
    /// </summary>
    private GoodsIcon GoodsIconPool()
    {
        GoodsIcon goodsIcon = null;
        for (int i = 0; i < goodsIconListObj.Count; i++)
        {
            if (!goodsIconListObj[i].gameObject.activeSelf)
            {
                goodsIconListObj[i].gameObject.SetActive(true);
                return goodsIconListObj[i];
            }
        }


        goodsIcon = U3DUtils.NEW<GoodsIcon>("BackPack/GoodsIcon", false);
        goodsIcon.gameObject.SetActive(true);
        goodsIconListObj.Add(goodsIcon);
        return goodsIcon;
    }

    /// <summary>
    /// 消息返回结果
    /// </summary>
    /// <param name="ret"></param>
    /// <param name="taskID"></param>
    /// <param name="starLevel"></param>
    public void NotifyShuaXingResult(int ret, int taskID, int starLevel)
    {       
    }

    /// <summary>
    /// Experience is the task award, doubled while the double marker is active, then scaled by the
    /// quality multiplier: base 1000, double on and multiplier 1.5 give 3000. Money is only
    /// doubled. When dTaskData.RecNum equals PreHuan and the value differs from a non-zero
    /// PreJingYan, the text reads PreJingYan followed by a green +difference. Otherwise the plain
    /// value shows, and PreJingYan is updated first when RecNum differs from PreHuan.
    /// </summary>
    public void ResreshTaskAwardsData(int starLevel)
    {
        if (dailyTaskData != null && dailyTaskData.TaskAwards != null)
        {
            if (dTaskData == null)
            {
                dTaskData = TaskManager.FindDailyTaskDataByTaskClass((int)TaskClasses.DailyTask);
            }

            bool isRecNum = false;
            if (dailyTaskData == null ||
                dTaskData != null && dTaskData.RecNum == PreHuan)
            {
                isRecNum = true;
            }

            Experienceaward = dailyTaskData.TaskAwards.Experienceaward;
            int moneyaward = dailyTaskData.TaskAwards.Moneyaward;
            if (m_ShowCiShuangBeiObj.activeSelf)
            {
                Experienceaward = Experienceaward * 2;
                moneyaward = moneyaward * 2;
            }

            Experienceaward = (long)(Experienceaward * GetDailyTaskQualityMuliVal(dTaskData));

            if (!isRecNum)
            {
                PreJingYan = Experienceaward;
            }

            // A zero or negative experience value hides the experience label; a zero or negative
            // money value hides the money label's parent.
            if (Experienceaward > 0)
            {
                m_dailyexpaward.transform.gameObject.SetActive(true);
                if (isRecNum && PreJingYan != 0 && Experienceaward != PreJingYan)
                {
                    m_dailyexpaward.text = PreJingYan + "[3EB431FF]+" + (Experienceaward - PreJingYan) + "[-]";
                }
                else
                {
                    m_dailyexpaward.text = Experienceaward.ToString();
                }
            }
            else
            {
                m_dailyexpaward.transform.gameObject.SetActive(false);
            }

            if (moneyaward > 0)
            {
                m_dailymoneyaward.text = moneyaward.ToString();
                m_dailymoneyaward.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                m_dailymoneyaward.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// All-done display. The go and fast-finish buttons take flag, so the default false disables
    /// them. The ring shows maxCount/10 (30 gives 3), and the bar is full at 10/10.
    /// </summary>
    public void ShowCompleteDailyTask(bool flag = false)
    {
        m_GODaily.isEnabled = flag;
        m_FastFinish.isEnabled = flag;
        m_dailytaskDetail.gameObject.SetActive(false);
        m_DailyTaskYiWanChengSpr.SetActive(true);
        m_dailytaskptLabel.gameObject.SetActive(false);

        m_dailyTaskDesc.text = string.Format(Task_Desc_Color, TMUITool.GetStringByLocalization("STR_TASK_FINISH_ALL"));
        m_dailyTaskTimes.text = Localization.Get("STR_DI628") + (maxCount / 10) + Localization.Get("STR_HUAN6783");
        m_dailytaskpt.GetComponent<UISlider>().value = 1.0f;
        m_dailytaskptLabel.text = "10/10";
    }

    /// <summary>
    /// 点击XXX选项
    /// </summary>
    /// <param name="sender"></param>
    void OnFinishDailyTask(bool isDoubleExp)
    {

        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

        // Submits only once IsCompleted is set. Flag 2 asks for double experience and 0 for
        // normal, and CommitDailyTaskType keeps the choice for NotifySubmitResult.
        if (IsCompleted)
        {
            GameInstance.Game.SpriteCompleteTask(NpcID, TaskID,DbID, isDoubleExp ? 2 : 0);
            CommitDailyTaskType = isDoubleExp;
        }
    }

    /// <summary>
    /// Path-finding to the task is allowed only on a CityScene map; the window then closes through
    /// OnClose.
    /// </summary>
    void GODailyTask(object sender)
    {
        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

        if (Global.GetMapSceneUIClass() == SceneUIClasses.CityScene)
        {
            SystemHelpMgr.OnAction(UIObjIDs.RiChangTaskSubmit, HelpStateEvents.Clicked);
            TaskManager.CurrDoTask = TaskClasses.DailyTask;
            Super.ProccessAutoTaskFindRoad(TaskID);
            OnClose();

        }
        else
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUYUN6784"));
        }
    }

    /// <summary>
    /// Refreshes the counters and reports the finished count against the cap. It then shows the
    /// experience gained, doubled if the last submission asked for it, and redraws the description
    /// with IsCompleted cleared.
    /// </summary>
    public void NotifySubmitResult(int ret, int npcID, int taskID)
    {
        int nTaskID = UpdateTaskCountInfo();
        if (dTaskData != null)
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, string.Format(TMUITool.GetStringByLocalization("STR_TASK_DAILY_FINISH_INFO"), dTaskData.RecNum, maxCount));
        }

        // The result is not used.
        int expaward;
        int.TryParse(m_dailyexpaward.text, out expaward);
        Super.HintMainText(string.Format(TMUITool.GetStringByLocalization("STR_TASK_ADD_EXP"), CommitDailyTaskType ? Experienceaward * 2 : Experienceaward));
        IsCompleted = false;
        ShowDailyTaskDesc();
    }

    /// <summary>
    /// 一键完成日常任务
    /// </summary>
    /// <param name="sender"></param>
    private void OnYiJianWanCheng_Click(object sender)
    {
        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

        // Allowed only on CityScene and ZhanMengLingDi maps, and then only at or above the
        // VIPRiChangYiJianWanCheng VIP level.
        if (Global.GetMapSceneUIClass() == SceneUIClasses.CityScene
            || Global.GetMapSceneUIClass() == SceneUIClasses.ZhanMengLingDi) // 现在只在主城和占梦灵地动画一键完成
        {
            if (VipManager.GetVIPLeve() < ConfigSystemParam.GetSystemParamIntByName("VIPRiChangYiJianWanCheng"))
            {
                Super.HintMainText(string.Format(TMUITool.GetStringByLocalization("STR_TASK_TOBE_VIP"), ConfigSystemParam.GetSystemParamIntByName("VIPRiChangYiJianWanCheng")));
                return;
            }
            TaskManager.CurrDoTask = TaskClasses.DailyTask;            

            // A local value read fresh from config, not the clamped field from InitDailyData; this
            // is the cost shown in the confirm box.
            int CompleteTaskNeedYuanBao = (int)ConfigSystemParam.GetSystemParamIntByName("CompleteTaskNeedYuanBao");

            // Free mode sends UsePoint 1 at once; paid mode asks for confirmation first and sends
            // 0. Both start the cooldown that Update counts down.
            if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep) && !Global.IsForbidFun((int)ForbidFuncs.VIPSweep) && Global.Data.roleData.RoleCommonUseIntPamams[28] > 0)
            {
                int UsePoint = 1;
                GameInstance.Game.SpriteRiChangTaskYiJianWanCheng(NpcID, NPCExtensionID, UsePoint);
                mFastFinishLable.text = string.Format("{0}s", FastFinishCD);
                m_FastFinish.isEnabled = false;
                this.mFastFinishCDTime = FastFinishCD;
                return;
            }

            TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUYIJIANWANCHENG6785"), delegate (GameObject g)
            {
                GameInstance.Game.SpriteRiChangTaskYiJianWanCheng(NpcID, NPCExtensionID, 0);
                mFastFinishLable.text = string.Format("{0}s", FastFinishCD);
                m_FastFinish.isEnabled = false;
                this.mFastFinishCDTime = FastFinishCD;
            }, null, MsgBoxUILogic.MsgBoxBtnType.IsOneKeyTask, 40, CompleteTaskNeedYuanBao);
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUYUN6784"));
        }      
    }

    /// <summary>
    /// With the 2-second cooldown and half-second frames, the label reads 1s, 1s, 0s, 0s. On the
    /// next frame the value goes negative, and the button re-enables with its caption, free or paid
    /// according to the same VIPSweep test.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (this.mFastFinishCDTime < 0)
            return;

        mFastFinishCDTime -= deltaTime;
        if (this.mFastFinishCDTime < 0)
        {
            m_FastFinish.isEnabled = true;

            if (Global.Data.roleData.RoleCommonUseIntPamams[28] > 0 && GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep) && !Global.IsForbidFun((int)ForbidFuncs.VIPSweep))
            {
                mFastFinishLable.text = Localization.Get("STR_MIANFEIYIJIANWANCHENG465");
            }
            else
            {
                mFastFinishLable.text = Localization.Get("STR_YIJIANWANCHENG1599");
            }
        }
        else
        {
            mFastFinishLable.text = string.Format("{0}s", (int)mFastFinishCDTime);
        }
    }

    /// <summary>
    /// Whatever ret holds, the daily panel switches to the all-done state.
    /// </summary>
    public void NotifyYiJianWanChengResult(int ret)
    {
        ShowCompleteDailyTask();
    }

    /// <summary>
    /// Closes the XuanShang and ZhiXian windows and the public top UI before closing this window
    /// itself.
    /// </summary>
    public override void Close()
    {

        XuanShangTaskUILogic xuanShangTaskUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_XuanShangTask) as XuanShangTaskUILogic;
        if (xuanShangTaskUILogic != null && xuanShangTaskUILogic.isOpen())
        {
            xuanShangTaskUILogic.Close();
        }

        ZhiXianTaskUILogic zhiXianTaskUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhiXianTaskUI) as ZhiXianTaskUILogic;
        if (zhiXianTaskUILogic != null && zhiXianTaskUILogic.isOpen())
        {
            zhiXianTaskUILogic.Close();
        }

        if (GameUIFrameLogic.GetInstance().m_iPublicTopUILogic != null && GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.isOpen())
        {
            GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.Close();
        }

        base.Close();
    }

    /// <summary>
    /// Closes through the public UI path with an empty callback.
    /// </summary>
    void OnClose()
    {
        CloseByPublicUI(() => { }, false);
    }
    /// <summary>
    /// Submits the held daily task when its first target is complete, using the fixed NPC id.
    /// Nothing is sent when no daily task is held or when it is unfinished.
    /// </summary>
    public static void CheckDailyTaskFinish()
    {
        Server.Data.TaskData taskData;
        Super.FindHavingMainTask((int)TaskClasses.DailyTask, out taskData);
        if (taskData != null)
        {
            TaskVO task = ConfigVO<TaskVO>.Instance.GetData(taskData.DoingTaskID);
            if (Super.JugeTaskComplete(task, taskData.DoingTaskVal1))
            {
                GameInstance.Game.SpriteCompleteTask(2130706551 /*日常任务的NPC ID*/, taskData.DoingTaskID, taskData.DbID, 0);
            }
        }
    }

    #endregion // 每日任务

    /// <summary>
    /// Result codes: Success is 0, Fail 1 and NotOpen 5, while HasGot, NeedStar, NotEnoughPack and
    /// Error are negative.
    /// </summary>
    public enum EDailyTaskResult : int
    {
        HasGot = -4,
        NeedStar = -3,
        NotEnoughPack = -2,
        Error = -1,
        Success = 0,
        Fail = 1,
        NotOpen = 5,
    }
}
