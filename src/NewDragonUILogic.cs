/*
 * Runs a full-screen treasure-draw window with three pools, dragon equipment, pet and ShiPin; the
 * static baoZangType picks the pool and most refresh and click methods branch on it. Open loads
 * the prefab and reads system parameters and award lists, then sends requests whose replies reach
 * HandleTicks, AddLog, RefreshByServerData, HandleChouBack and ProcessShiPinDigAward. A draw has
 * two phases: a click handler checks currency and storage, sets isChou, curIndex, baoType and
 * curTime and starts an animation. Update then waits a per-pool delay before sending the draw
 * command, and the reply fills awardDatas for RefreshPanel2 to show in the DragonRightLogic panel.
 * The TickProc coroutine counts down free-draw time, and Close with Reset stops coroutines,
 * unregisters red-point callbacks and returns baoZangType to EquipItem.
 */
using UnityEngine;
using System.Collections;
using AldaRix;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using System.Collections.Generic;
using RalroTia;
using Server.Data;
using Mellalia.Contract;
using Server.Tools;
using Mellalia.Contract.Data;
using System;

/// <summary>
/// Nearly all window state lives in instance fields; baoZangType is static, so the selected pool is
/// shared by every instance and survives until Reset puts it back to EquipItem.
/// </summary>
public class NewDragonUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the dig log, the answer to digging and the double points' time reach the window while it
    /// is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        // Base registration runs first, then this window adds five commands. The text handlers
        // index e.fields directly, so each reply must carry the documented number of fields. The
        // draw reply's id and count lists are split on ',' with empty entries dropped, so "5,7,"
        // becomes [5,7]; any non-numeric entry makes long.Parse or int.Parse throw.
        base.RegisterSocketEvent();
        // startTick:endTick:type
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_JULONG_MULTIPLE_TIME, e => HandleTicks(Global.SafeConvertToInt64(e.fields[0]), Global.SafeConvertToInt64(e.fields[1]), Global.SafeConvertToInt32(e.fields[2])));
        // The log reply is a binary payload deserialized in full, from offset 0 to its length,
        // into a DigLog list; it answers both the 5-second poll in Update and the request sent
        // after each draw.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_DIG_GET_DIGLOGINFO, e => AddLog(DataHelperEx.BytesToObject<List<DigLog>>(e.bytesData, 0, e.bytesData.Length)));
        // Carries the result of ShiPin pool draws sent by SendShiPinDigMsg; the other pools get
        // their draw results through CMD_SPR_EXECUTEIMPETRATE instead.
        RegisterObserver((int)TCPGameServerCmds.CMD_CTOS_TTOO_DIG, e => ProcessShiPinDigAward(DataHelperEx.BytesToObject<STTOO_DIG_RET>(e.bytesData, 0, e.bytesData.Length)));
        // isFirst:remainTime
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERYIMPETRATEINFO, e => RefreshByServerData(e.fields[0] == "1", Global.SafeConvertToInt32(e.fields[1])));
        // qiFuType:goodsDbIDs:spanType:counts:isDouble, the lists separated by ','
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_EXECUTEIMPETRATE, e => HandleChouBack(Global.SafeConvertToInt32(e.fields[0]),
            new List<long>(Array.ConvertAll(e.fields[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), long.Parse)), Global.SafeConvertToInt32(e.fields[2]),
            new List<int>(Array.ConvertAll(e.fields[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), int.Parse)), e.fields[4] == "1"));
    }

    private const string BANGZUAN = "Bangzuan";
    /// <summary>
    /// Sprite name that RefreshCurUI assigns to m_ZuanShiSprite on every refresh, whichever pool is
    /// selected.
    /// </summary>
    private const string JULONGB = "JuLongYB";
    private const string JINGLINGB = "LingJingBi";

    //跑马灯
    private UnityEngine.GameObject m_Tips;

    private const string DoubleObj = "DoubleObj";

    //遮罩
    protected const string n_Collider = "Collider";
    private const string CenterItem = "CenterItem";
    private const string DuiHuanBtn = "DuiHuanBtn";
    private const string HelpPanel = "HelpPanel";
    private const string DoubleAwardBtn = "DoubleAwardBtn";
    protected const string n_probabilityBtn = "probabilityBtn";
    private const string DoubleLab = "DoubleLab";
    private const string ZuanShiSprite = "ZuanShiSprite";
    private const string biaoTiLab = "biaoTiLab";
    private const string NeiZhuangShi = "NeiZhuangShi";
    private const string center_01 = "center_01";
    private const string ChouJiangEffect = "ChouJiangEffect";
    private const string OpenEffect = "OpenEffect";
    private const string backs = "backs";
    private const string BindZuanShiLab = "BindZuanShiLab";
    private const string ZuanShiLab = "ZuanShiLab";
    private const string newTip = "newTip";
    private const string ziTip = "ziTip";
    private const string bak = "bak";
    private const string jifenBtn = "jifenBtn";
    private const string xunbao_effect = "xunbao_effect";
    /// <summary>
    /// Double-points banner; RefreshDoubleAwardTip switches it from the tick window and
    /// SetShiPinIsMulti from the ShiPin multiplier window.
    /// </summary>
    private UnityEngine.GameObject m_DoubleObj;
    /// <summary>
    /// Full-screen mask button whose click only hides the help panel; GetComponent drops its alpha
    /// to 1/255 and turns off pressed coloring.
    /// </summary>
    protected TMButton m_Collider;
    private UnityEngine.GameObject m_HelpPanel;
    //单抽获得积分
    private UnityEngine.GameObject m_GetJiFenOne;
    //十连抽获得积分
    private UnityEngine.GameObject m_GetJiFenTen;
    private TMButton m_DoubleAwardBtn;
    //概率信息
    private TMButton m_probabilityBtn;
    private UILabel m_DoubleLab;
    //珍石
    private UISprite m_ZuanShiSprite;

    private UnityEngine.GameObject m_CenterItem;
    private UILabel m_biaoTiLab;
    private TMButton m_DuiHuanBtn;
    private TweenRotation neiZhuangTween;
    private UnityEngine.GameObject m_NeiZhuangShi;
    private TweenRotation centerTween;
    private UnityEngine.GameObject m_center_01;
    private UnityEngine.GameObject m_ChouJiangEffect;
    private UnityEngine.GameObject m_backs;
    private Animation openAnim;

    //绑勾钱数
    private UILabel m_BindZuanShiLab;
    //非绑钻钱数
    private UILabel m_ZuanShiLab;
    private const string CloseBtn = "CloseBtn";
    private UnityEngine.GameObject m_CloseBtn;
    private const string RightUp = "RightUp";
    private UnityEngine.GameObject m_RightUp;
    private UILabel m_newTip;
    private UnityEngine.GameObject m_ziTip;
    private UnityEngine.GameObject m_bak;
    private TMButton m_jifenBtn;
    //遮罩
    private const string ModalShow = "ModalShow";
    private UnityEngine.GameObject m_ModalShow;
    private const string delong3 = "delong3";
    private const string BaoXiang = "BaoXiang";
    private UnityEngine.GameObject m_BaoXiang;

    //左边
    protected const string n_LeftBar = "LeftBar";
    protected UnityEngine.GameObject m_LeftBar;
    protected Animation m_LeftBarAnim;
    protected const string n_delong1 = "delong1";
    protected const string n_delong2 = "delong2";
    protected const string n_shiPinDelong = "shiPinDelong";
    private const string delong1RedPoint = "delong1RedPoint";
    private const string delong2RedPoint = "delong2RedPoint";
    private const string delong3RedPoint = "delong3RedPoint";
    private const string DoubleObj1 = "DoubleObj1";
    private const string DoubleObj2 = "DoubleObj2";
    private UnityEngine.GameObject m_delong1RedPoint;
    private UnityEngine.GameObject m_delong2RedPoint;
    private UnityEngine.GameObject m_delong3RedPoint;
    private UnityEngine.GameObject m_DoubleObj1;
    private UnityEngine.GameObject m_DoubleObj2;
    protected TMButton m_delong1;
    protected TMButton m_delong2;
    protected TMButton m_shiPinDelong;
    protected TMButton m_delong3;

    //右边
    protected const string n_NormalOneBtnBang = "NormalOneBtnBang";
    protected const string n_NormalTenBtnBang = "NormalTenBtnBang";
    protected const string n_NormalOneBtn = "NormalOneBtn";
    protected const string n_NormalTenBtn = "NormalTenBtn";
    protected TMButton m_NormalOneBtnBang;
    protected TMButton m_NormalTenBtnBang;
    protected TMButton m_NormalOneBtn;
    protected TMButton m_NormalTenBtn;
    protected const string n_FreeLab = "FreeLab";
    protected UILabel m_FreeLab;
    protected const string n_Grid = "Grid";
    protected UIGrid m_Grid;
    private const string Right = "Right";
    private UnityEngine.GameObject m_Right;
    private const string Center = "Center";
    private UnityEngine.GameObject m_Center;

    //右边下的控件

    //petpanel
    private const string quanbu = "quanbu";
    private UIGrid m_quanbu;
    private const string CancelBtn = "CancelBtn";
    private TMButton m_CancelBtn;
    private const string RetryBtn = "RetryBtn";
    private TMButton m_RetryBtn;
    private const string xunbaobaoxiang_kaiqi = "xunbaobaoxiang_kaiqi";

    //cangku
    private const string effect = "effect";
    /// <summary>
    /// Four treasure-box effect objects filled in GetComponent; ResetAnim and ResetCangKuAnim hide
    /// all of them and PlayCangkuStarAnim turns them on one at a time.
    /// </summary>
    GameObject[] cangKuEffects = new GameObject[4];
    private const string JuLongBaoZang_cangku_effect = "JuLongBaoZang_cangku_effect";
    private const string JuLongBaoZang_cangku_effect1 = "JuLongBaoZang_cangku_effect1";
    private const string JuLongBaoZang_cangku_effect2 = "JuLongBaoZang_cangku_effect2";
    private const string JuLongBaoZang_cangku_effect3 = "JuLongBaoZang_cangku_effect3";
    private const string GOODS = "GOODS";
    private const string bg = "bg";
    private UnityEngine.GameObject m_GOODS;
    private Animation cangKuAnim;
    private UISprite m_bg;
    private UnityEngine.GameObject m_huodong_deng1;
    private UnityEngine.GameObject m_huodong_deng2;
    private UnityEngine.GameObject m_huodong_deng3;
    private const string huodong_deng1 = "huodong_deng1";
    private const string huodong_deng2 = "huodong_deng2";
    private const string huodong_deng3 = "huodong_deng3";

    //dragon10Panel
    private const string OneItem = "OneItem";
    private const string PanelOne = "PanelOne";
    private UnityEngine.GameObject m_OneItem;
    private UnityEngine.GameObject m_PanelOne;
    //物品后面装饰光效
    Transform[] goodsItems = new Transform[10];
    //物品的光效
    GameObject[] itemEffect = new GameObject[10];

    private UnityEngine.GameObject m_OpenEffect;
    //---------PartD

    //pet10Panel
    protected const string n_normalOneTxt = "normalOneTxt";
    protected const string n_normalOneCount = "normalOneCount";
    protected const string n_normalTenTxt = "normalTenTxt";
    protected const string n_normalTenCount = "normalTenCount";
    protected const string n_normalOneBangTxt = "normalOneBangTxt";
    protected const string n_normalOneBangCount = "normalOneBangCount";
    protected const string n_normalTenBangTxt = "normalTenBangTxt";
    protected const string n_normalTenBangCount = "normalTenBangCount";
    protected const string n_normalOneIcon = "normalOneIcon";
    protected const string n_normalTenIcon = "normalTenIcon";
    protected const string n_normalOneBangIcon = "normalOneBangIcon";
    protected const string n_normalTenBangIcon = "normalTenBangIcon";
    protected UILabel m_normalOneTxt;
    protected UILabel m_normalOneCount;
    protected UILabel m_normalTenTxt;
    protected UILabel m_normalTenCount;
    protected UILabel m_normalOneBangTxt;
    protected UILabel m_normalOneBangCount;
    protected UILabel m_normalTenBangTxt;
    protected UILabel m_normalTenBangCount;
    protected UnityEngine.GameObject m_normalOneIcon;
    protected UnityEngine.GameObject m_normalTenIcon;
    protected UnityEngine.GameObject m_normalOneBangIcon;
    protected UnityEngine.GameObject m_normalTenBangIcon;
    // 挖藏宝图背景
    private const string n_DiBian_Gray = "DiBian_Gray";
    private UnityEngine.GameObject m_DiBian_Gray;
    //挖宝界面左上角当天获得的积分
    private UnityEngine.GameObject m_GetJiFen;
    private const string Tips = "Tips";
    private const string GetJiFenOne = "GetJiFenOne";
    private const string GetJiFenTen = "GetJiFenTen";
    private const string GetJiFen = "GetJiFen";
    private const string TipLeft = "TipLeft";
    private const string TipRight = "TipRight";
    private const string MoneySprite = "MoneySprite";
    private const string OnColor = "[b8882e]";
    private const string OffColor = "[535353]";
    private UILabel m_TipLeft;
    private UILabel m_TipRight;
    private UISprite m_MoneySprite;
    private UILabel m_HelpTitleLb;
    private UITexture m_HelpBlurTex;
    /// <summary>
    /// Points earned by a single draw at [0] and a ten draw at [1], read from the "GetJiFen"
    /// parameter; they are shown on the point badges whenever no double or multiplier window is
    /// active.
    /// </summary>
    private int[] jifenArray = new int[]
        {0, 0,};

    //消耗珍石
    private int[] costMoney = new int[]
        {0, 0, 0, 0,};
    /// <summary>
    /// Filled from the "QiFuDuiHuan" parameter in LoadStaticInfo, up to four entries, and keeps
    /// zeros for any entry the parameter lacks.
    /// </summary>
    private int[] qiFuDuiHuanMoney = new int[]
        {0, 0, 0, 0};
    /// <summary>
    /// Pet pool discounts from "QiFuMoneyZK": [0] is printed on the bound ten-draw button and [1]
    /// on the normal ten-draw button by RefreshAwards.
    /// </summary>
    private float[] zheKouRate = new float[2];
    /// <summary>
    /// Each cost array uses the same layout: [0] bound single draw, [1] bound ten draw, [2]
    /// DigMoney single draw, [3] DigMoney ten draw. The click handlers and RefreshAwards index it
    /// that way.
    /// </summary>
    private int[] costDragonMoney = new int[4];
    /// <summary>
    /// Dragon pool discounts, loaded from the same "QiFuMoneyZK" parameter as zheKouRate, so both
    /// pools show identical discount labels.
    /// </summary>
    private float[] zheKouRateDragon = new float[2];
    /// <summary>
    /// ShiPin prices from the "ShiPinMoney" parameter, or from LoadServerInfo, which replaces the
    /// whole array.
    /// </summary>
    private int[] costShiPinMoney = new int[4];
    /// <summary>
    /// The ShiPin discounts are fixed at 1 and 1 here and are not read from any parameter.
    /// </summary>
    private float[] shiPinZheKou = new float[] { 1f, 1f };

    /// <summary>
    /// SetBtnSpriteName puts LIGHT on the selected pool button and DARK on the others whenever a
    /// pool is chosen.
    /// </summary>
    public static readonly string LIGHT_SPR_NAME = "loght2";
    public static readonly string DARK_SPR_NAME = "light1";

    //全局祈福类型
    public static BaoType baoZangType = BaoType.EquipItem;
    //---------Part1
    //当前是否可以抽奖
    private bool canChou = true;
    /// <summary>
    /// Set when a draw starts and cleared by ContinueClick, by Ondelong3Click, or when a different
    /// pool is chosen. While true, new draws, retry and the probability button do nothing.
    /// </summary>
    public bool isChou = false;
    /// <summary>
    /// realtimeSinceStartup at the start of a pending draw. Update sends the request once the
    /// elapsed time passes the pool's delay and then sets 0, so each draw is sent once. The m_bak
    /// click sets it to 1, so the pet check passes on the next frame once more than 4.5 seconds
    /// have passed since startup.
    /// </summary>
    public float curTime = 0;
    //Type1 获取的物品
    private System.Collections.Generic.List<GoodsData> awardGoodIds;
    //宝藏道具码(神宝)
    private System.Collections.Generic.List<GoodsData> dragonAwardGoodIds;
    private System.Collections.Generic.List<GoodsData> shiPinAwardGoodsIds;

    //格子图标列表
    private System.Collections.Generic.List<UnityEngine.GameObject> iconList = new List<GameObject>();

    /// <summary>
    /// Absolute millisecond deadline for the pet free draw; -1 until RemainTime is first set, and
    /// read only by TickProc.
    /// </summary>
    private long endTime = -1;

    private int _remainTime;

    /// <summary>
    /// Setting the remaining seconds also fixes the deadline: 90 gives endTime = now + 90000 ms.
    /// TickProc derives the countdown from that deadline, not from _remainTime.
    /// </summary>
    public int RemainTime
    {
        get { return _remainTime; }
        set
        {
            _remainTime = value;
            endTime = Global.GetCorrectLocalTime() + _remainTime * 1000;
        }
    }

    /// <summary>
    /// Seconds to the next free ShiPin draw, written through ShiPinFreeRemainTime from
    /// ProcessShiPinData.
    /// </summary>
    public long _ShiPinFreeRemainTime;

    /// <summary>
    /// The ShiPin counterpart of RemainTime: seconds × 1000 added to the current corrected time
    /// gives mShiPinFreeEndTime.
    /// </summary>
    public long ShiPinFreeRemainTime
    {
        get { return _ShiPinFreeRemainTime; }
        set
        {
            _ShiPinFreeRemainTime = value;
            mShiPinFreeEndTime = Global.GetCorrectLocalTime() + _ShiPinFreeRemainTime * 1000;
        }
    }

    //祈福一次类型
    private QiFuOneTimeType OneTimeType = QiFuOneTimeType.None;

    /// <summary>
    /// ShiPin free-draw deadline in milliseconds, read by TickProc while the ShiPin pool is
    /// selected.
    /// </summary>
    private long mShiPinFreeEndTime = -1;

    /// <summary>
    /// None means no server state has arrived yet and ends TickProc's loop. Free marks an available
    /// free draw, and Zuan is set while a countdown is running. Update copies the value into
    /// chouType before each draw request.
    /// </summary>
    public enum QiFuOneTimeType
    {
        None = 0,
        Free,
        BangZuan,
        Zuan
    }

    /// <summary>
    /// Pool numbers sent to RequestDoubleAwardTime: 1 dragon, 2 pet, 3 ShiPin. They differ from
    /// BaoType, where Pet is 1 and EquipItem is 2.
    /// </summary>
    public enum DoubleAwardBaoZangType
    {
        BaoZangJuLong = 1,
        BaoZhangPet = 2,
        ShiPin = 3,
    }

    /// <summary>
    /// Cast to int and sent as the pool id in SpriteExecuteImpetrateCmd; HandleChouBack compares
    /// the reply's spanType against it and drops results for another pool.
    /// </summary>
    public enum BaoType
    {
        Pet = 1,
        EquipItem = 2,
        ShiPin = 3,
    }

    private long zuanShi;

    /// <summary>
    /// The getter always reads roleData.DigMoney. The setter stores the value and writes the label
    /// but never changes what the getter returns.
    /// </summary>
    public long ZuanShi
    {
        get { return Global.Data.roleData.DigMoney; }
        set
        {
            zuanShi = value;
            m_ZuanShiLab.text = zuanShi.ToString();
        }
    }

    private int bindZuanShi;

    /// <summary>
    /// Same pattern as ZuanShi for roleData.Gold: the setter only refreshes m_BindZuanShiLab.
    /// </summary>
    public int BindZuanShi
    {
        get { return Global.Data.roleData.Gold; }
        set
        {
            bindZuanShi = value;
            m_BindZuanShiLab.text = bindZuanShi.ToString();
        }
    }

    private DateTime startNewYearTime = new DateTime();
    private DateTime endNewYearTimeDate = new DateTime();
    /// <summary>
    /// startTick and endTick stay -1 until HandleTicks stores the double-reward window;
    /// RefreshDoubleAwardTip does nothing while either one is negative.
    /// </summary>
    private long startTick = -1;
    private long endTick = -1;
    private DateTime startTime = new DateTime();

    private DateTime endTimeDate = new DateTime();

    /// <summary>
    /// startTime moved back by the day count in the "DoubleTime" or "ShiPinDoubleTime" parameter;
    /// for 3 days it lies three days before startTime.
    /// </summary>
    DateTime beginTime = new DateTime();

    /// <summary>
    /// Currency of the current draw: 0 bound Gold, 1 DigMoney for the dragon and ShiPin pools, 2
    /// DigMoney for the pet pool. It is -1 before the first draw and is sent as nDigMoneyType for
    /// ShiPin draws.
    /// </summary>
    protected int baoType = -1;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_NewDragonUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// An already-open window is closed first, so Reset runs and the award lists are rebuilt.
    /// LoadStaticInfo then fills prices and award lists that the later refreshes read, and its
    /// requests go out on each open.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_DRAGONBAONEW_PATH);
        LoadStaticInfo();
        OpenForm();

        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenDragonTreasure");
    }

    /// <summary>
    /// Static check that looks the window up through the UI frame; it returns false when no
    /// instance exists or the instance is closed.
    /// </summary>
    static public bool IsOpen()
    {
        NewDragonUILogic ui = (AldaRix.GameEngine.GameUIFrameLogic.GetInstance()).GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_NewDragonUI) as NewDragonUILogic;
        if (ui != null && ui.isOpen())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// isOptimizationCode becomes true when the "DragonOptiIsClose" parameter is zero or less;
    /// GetComponent then binds widgets and click handlers.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        isOptimizationCode = ConfigSystemParam.GetSystemParamIntNumByName("DragonOptiIsClose") <= 0;
        GetComponent();
    }

    /// <summary>
    /// When true, clicking the pool button that is already selected returns early unless the
    /// storage window is open, which avoids reloading the same pool.
    /// </summary>
    bool isOptimizationCode = true;
    /// <summary>
    /// The icon-loading coroutine runs on MainGame._current, not on this panel, so Close and
    /// RefreshAwards stop it explicitly before a new one starts or the window goes away.
    /// </summary>
    private IEnumerator loadGoodIEnumer;
    /// <summary>
    /// One cached 0.1-second wait object reused for every icon yield in loadGoodsIE.
    /// </summary>
    private WaitForSeconds waitSecond;

    /// <summary>
    /// The panel callback closes this window through TMUITool whenever the panel reports false.
    /// CanChou is reset, the draw spin stopped and the opening effect started, and then the static
    /// UI, dragon scene, pool contents and lantern buttons are refreshed in that order.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        waitSecond = new WaitForSeconds(0.1f);
        if (aTmUIPanel != null)
        {
            aTmUIPanel.Callback = delegate(bool s)
            {
                if (!s)
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindow_NewDragonUI, false, false);
                }
            };
        }
        CanChou = true;
        PlayPetAnim(1, false);

        PlayPetAnim(0, true);
        RefreshStaticUI();
        LoadLong();
        RefreshCurUI();
        RefreshDengLongShow();

        // go, go1 and go2 are created only in this branch, which is why RefreshCurUI calls
        // RefreshCurUI_Zhekou only under the same Context.IsTaiWan check.
        if (Context.IsTaiWan)
        {
            GameInstance.Game.GetJulongInfo();

            //选择单抽/十连抽前
            go = NGUITools.AddChild(m_normalTenTxt.gameObject, m_normalTenTxt.gameObject);

            // Clones the ten-draw point badge onto each ten-draw button as a rebate marker; its
            // label and icon are filled later by RefreshCurUI_Zhekou.
            go1 = NGUITools.AddChild(m_NormalTenBtn.gameObject, m_GetJiFenTen.gameObject);
            if (go1)
            {
                //十连抽之前
                go1.gameObject.transform.localPosition = new Vector3(106f, -5, 0);
                // The clone's label is emptied and its second child hidden, so only the rebate
                // text and net image added later are shown.
                go1.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                go1.transform.GetChild(1).gameObject.SetActive(false);
                go1.gameObject.GetComponent<UISprite>().spriteName = "suibianxieyige";
            }

            go2 = NGUITools.AddChild(m_NormalTenBtnBang.gameObject, m_GetJiFenTen.gameObject);
            if (go2)
            {
                //绑钻十连抽之前
                go2.gameObject.transform.localPosition = new Vector3(72, -5, 0);
                go2.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                go2.transform.GetChild(1).gameObject.SetActive(false);
                go2.gameObject.GetComponent<UISprite>().spriteName = "suibianxieyige";
            }
        }
    }

    /// <summary>
    /// Each string is split on ',' and parsed with int.Parse, and the result replaces the whole
    /// array. The arrays are later read at indices 0 to 3, so each string needs at least four
    /// integers; a non-number throws FormatException.
    /// </summary>
    public void LoadServerInfo(HWRebateCfgData Result)
    {
        Debug.LogFormat("HWRebateCfgData数据为 {0}  {1}  {2} ", Result.HWJLongQiFuMoney, Result.HWJLingQiFuMoney, Result.HWSPinQiFuMoney);
        // Mapping from server fields: the dragon pool takes HWJLongQiFuMoney, the pet pool
        // HWJLingQiFuMoney and the ShiPin pool HWSPinQiFuMoney.
        costDragonMoney = Array.ConvertAll<string, int>(Result.HWJLongQiFuMoney.Split(','), new Converter<string, int>(int.Parse));
        costMoney = Array.ConvertAll<string, int>(Result.HWJLingQiFuMoney.Split(','), new Converter<string, int>(int.Parse));
        costShiPinMoney = Array.ConvertAll<string, int>(Result.HWSPinQiFuMoney.Split(','), new Converter<string, int>(int.Parse));
        mHWRebateCfgData = Result;
        //折扣信息
        RefreshCurUI();
    }

    /// <summary>
    /// Chooses rebate info by pool, and the Pet pool falls through to JingLingRebate. Nothing
    /// happens until LoadServerInfo has stored mHWRebateCfgData.
    /// </summary>
    void RefreshCurUI_Zhekou()
    {
        if (mHWRebateCfgData == null)
        {
            return;
        }

        HWRebateCfgInfo info = null;
        if (baoZangType == BaoType.EquipItem)
        {
            info = mHWRebateCfgData.JuLongRebate;
        }
        else if (baoZangType == BaoType.ShiPin)
        {
            info = mHWRebateCfgData.ShiPinRebate;
        }
        else
        {
            info = mHWRebateCfgData.JingLingRebate;
        }

        // A zero rebate hides the date label and both badges and stops here; any other value shows
        // them and rewrites their text, position and image.
        if (info.Rebate == 0)
        {
            go.SetActive(false);
            go1.SetActive(false);
            go2.SetActive(false);
            return;
        }

        go.SetActive(true);
        go1.SetActive(true);
        go2.SetActive(true);

        // The date label sits in a different place for the dragon pool than for the pet and ShiPin
        // pools.
        if (go != null)
        {
            if (baoZangType == BaoType.EquipItem)
            {
                go.gameObject.transform.localPosition = new Vector3(265, 30, 0);
            }
            else
            {
                go.gameObject.transform.localPosition = new Vector3(260, 62, 0);
            }

            var msg = go.GetComponent<UILabel>();
            if (msg != null)
            {
                //多语言关闭
                if (msg.GetComponent<UILocalize>())
                    msg.GetComponent<UILocalize>().enabled = false;
                // UILocalize is disabled first so localization does not replace the formatted
                // rebate period text.
                msg.text = string.Format(Localization.Get("STR_Zhekou"), info.StartTime, info.EndTime);
            }
            if (go1 != null)
            {
                // Rebate value and the localized suffix on two lines; a Rebate of 8 gives "8"
                // above the suffix.
                go1.transform.GetChild(0).GetComponent<UILabel>().text = info.Rebate + "\n" + Localization.Get("STR_HeFuHuoDong_ShangDian_Zhe");

                var sn = go1.gameObject.GetComponent<ShowNetImage>();
                if (sn == null) sn = go1.gameObject.AddComponent<ShowNetImage>();
                if (sn != null)
                {
                    // The image path is the fixed NetImages folder followed by IconName. A
                    // ShowNetImage component is added only if the badge does not already have one,
                    // so repeated refreshes reuse it.
                    sn.URL = "NetImages/GameRes/MU2Images/LoadingMap/" + info.IconName;

                    var ut = sn.GetComponent<UITexture>();
                    ut.depth = 5;
                    ut.width = 42;
                    ut.height = 68;

                    sn.MakePixelPerfect = true;
                }
            }
            if (go2 != null)
            {
                go2.transform.GetChild(0).GetComponent<UILabel>().text = info.Rebate + "\n" + Localization.Get("STR_HeFuHuoDong_ShangDian_Zhe");
                var sn = go2.gameObject.GetComponent<ShowNetImage>();
                if (sn == null) sn = go2.gameObject.AddComponent<ShowNetImage>();
                if (sn != null)
                {
                    sn.URL = "NetImages/GameRes/MU2Images/LoadingMap/" + info.IconName;

                    var ut = sn.GetComponent<UITexture>();
                    ut.depth = 5;
                    ut.width = 42;
                    ut.height = 68;

                    sn.MakePixelPerfect = true;
                }
            }
        }
    }

    /// <summary>
    /// Stops the icon coroutine before Reset clears the lists it reads, closes the result window if
    /// it is open, and then lets the base close this one.
    /// </summary>
    public override void Close()
    {
        if (loadGoodIEnumer != null) { MainGame._current.StopCoroutine(loadGoodIEnumer); loadGoodIEnumer = null; }
        Reset();
        DragonRightLogic ui = (AldaRix.GameEngine.GameUIFrameLogic.GetInstance()).GetUIInstanceByType(
                E_UIWindows_Type.E_UIWindow_NewDragonUIRight) as DragonRightLogic;
        if (ui != null && ui.isOpen())
        {
            ui.Close();
        }
        base.Close();
    }

    //请求双倍奖励时间
    private void RequestDoubleAwardTime(int doubleAwardBaoZangType)
    {
        // The requested type is stored before the guards, so it is kept even when nothing is sent
        // because the game is not playing or there is no network.
        _doubleAwardBaoZangType = doubleAwardBaoZangType;
        if (!Global.Data.PlayGame)
        {
            return;
        }
        if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }
        // Type 3 (ShiPin) sends a binary STTOO_GetInfo with the role id. Types 1 and 2 send the
        // role id and type as a ':'-separated string, and the reply comes back to HandleTicks.
        if (doubleAwardBaoZangType == 3)
        {
            STTOO_GetInfo getInfo = new STTOO_GetInfo();
            getInfo.nRoleID = Global.Data.roleData.RoleID;
            byte[] bytes = DataHelperEx.ObjectToBytes<STTOO_GetInfo>(getInfo);
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_CTOS_TTOO_GETINFO, bytes);
        }
        else
        {
            string cmd = TMTools.GetStringWithSplitStr(":", new object[] { AldaRix.GameEngine.GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(), doubleAwardBaoZangType });
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JULONG_MULTIPLE_TIME, cmd);
        }
    }

    //请求图标是否双倍
    private void RequestIconIsDouble()
    {
        // Asks the server whether the pool icons are doubled, sending only the role id;
        // SetIconIsDouble receives the result and shows the two left-bar double badges.
        if (!Global.Data.PlayGame)
        {
            return;
        }
        if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }
        string cmd = TMTools.GetStringWithSplitStr(":", new object[] { AldaRix.GameEngine.GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString() });
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_MULTIPLE, cmd);
    }

    /// <summary>
    /// Restores the static pool to EquipItem, so the next Open starts on the dragon pool. It
    /// unregisters red-point callbacks, drops award lists so LoadStaticInfo rebuilds them, closes
    /// the storage window and dragon scene, and releases the help blur texture.
    /// </summary>
    private void Reset()
    {
        baoZangType = BaoType.EquipItem;
        if (aTmUIPanel != null)
        {
            aTmUIPanel.Callback = null;
        }
        ActivityTipManager.UnRegActivityTipItem(ActivityTipTypes.DragonChouJiang, Refreshpoint, true);
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.SpriteChouJiang, null);
        ActivityTipManager.UnRegActivityTipItem(ActivityTipTypes.ShiPinChouJiang, RefreshShiPinPoint, true);
        if (awardGoodIds != null)
        {
            awardGoodIds.Clear();
        }
        awardGoodIds = null;
        if (dragonAwardGoodIds != null)
        {
            dragonAwardGoodIds.Clear();
        }
        dragonAwardGoodIds = null;
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        if (petBaoLogic != null && petBaoLogic.isOpen())
        {
            petBaoLogic.Close();
        }
        ClosePanel2();
        UISceneManager.Instance.DestroyDragonUIScene();
        if (UIManage.GetInstance().MainCamera != null)
        {
            UIManage.GetInstance().RefreshCameras(true);
        }
        if (m_HelpBlurTex)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_HelpBlurTex.mainTexture as RenderTexture, true);
            m_HelpBlurTex.mainTexture = null;
        }
    }

    //panel2开关 界面内容更新
    protected void ClosePanel2()
    {
        // Hides the result panel, m_Center, only when it is present and active.
        if (m_Center != null && m_Center.activeSelf)
        {
            m_Center.SetActive(false);
        }
    }

    /// <summary>
    /// Binds widgets under a given result-panel root. The ten goods slots go into two rows of five
    /// at x = -201 + 102 × column, y 103 for the top row and 9 for the bottom; slot 7 is column 2,
    /// so x = 3 and y = 9.
    /// </summary>
    private void GetChildConponent(GameObject parentObj)
    {
        cangKuAnim = parentObj.GetComponent<Animation>();
        m_OneItem = GetGameObject(OneItem, parentObj);
        m_OneItem.transform.localPosition = new Vector3(5, 56, 0);
        m_TipLeft = GetLabel(TipLeft, parentObj);
        m_TipRight = GetLabel(TipRight, parentObj);
        m_MoneySprite = GetSprite(MoneySprite, parentObj);
        m_GetJiFen = GetGameObject(GetJiFen, parentObj);
        m_PanelOne = GetGameObject(PanelOne, parentObj);
        m_GOODS = GetGameObject(GOODS, parentObj);
        m_Tips = GetGameObject(Tips, parentObj);
        m_quanbu = GetGrid(quanbu, parentObj);
        m_CancelBtn = GetTMButton(CancelBtn, parentObj);
        m_RetryBtn = GetTMButton(RetryBtn, parentObj);
        m_bg = GetSprite(bg, parentObj);
        Transform bgSprite = m_bg.transform.FindChild("Sprite");
        if (bgSprite != null)
        {
            bgSprite.transform.localPosition = new Vector3(-16, -229, 0);
        }
        for (int i = 0; i < 10; i++)
        {
            goodsItems[i] = m_GOODS.transform.GetChild(i);
            if (i < 5)
            {
                goodsItems[i].transform.localPosition = new Vector3(-201 + 102 * (i), 103, 0);
            }
            else
            {
                goodsItems[i].transform.localPosition = new Vector3(-201 + 102 * (i - 5), 9, 0);
            }
            itemEffect[i] = m_GOODS.transform.GetChild(i).GetChild(1).gameObject;
        }

        // Retry draws again in the same mode. It is ignored while a draw is pending, while the
        // result panel blocks draws, or while the box animation is still enabled.
        m_RetryBtn.MouseLeftButtonUp = delegate (GameObject s)
        {
            if (isChou)
            {
                return;
            }

            if (!CanChou)
            {
                return;
            }

            if (cangKuAnim.enabled)
            {
                return;
            }

            //检查精灵背包
            if (awardDatas != null)
            {
                // The slots needed follow the last result: one award means a single draw and needs
                // 1 free slot, any other count needs 10.
                int lpGrid = awardDatas.Count == 1 ? 1 : 10;
                if (!GoodsManager.IsJingLingCangKuAvailable(lpGrid))
                {
                    Super.HintMainText(StringUtil.substitute(Localization.Get("STR_BAOCANGCANGKUYIMAN4246"), lpGrid), HintMainTextType.All, MainHintLogic.HintIconType.Goods);
                    return;
                }
            }

            // curIndex 1 or 2 and baoType 0 or 1 select cost index 0 to 3; curIndex 2 with baoType
            // 1 gives the DigMoney ten-draw price. baoType 2 matches no branch, so costIndex stays
            // 0.
            int costIndex = 0;
            if (curIndex == 1 && baoType == 0)
            {
                costIndex = GetCurCostMoney()[0];
            }
            else if (curIndex == 2 && baoType == 0)
            {
                costIndex = GetCurCostMoney()[1];
            }
            else if (curIndex == 1 && baoType == 1)
            {
                costIndex = GetCurCostMoney()[2];
            }
            else if (curIndex == 2 && baoType == 1)
            {
                costIndex = GetCurCostMoney()[3];
            }

            PlayAwardAnim();
            // A bound-currency retry starts right away without a confirmation dialog; the DigMoney
            // path below asks first.
            if (baoType == 0)
            {
                if (Global.Data.roleData.Gold < costIndex)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi);
                    return;
                }
                curTime = Time.realtimeSinceStartup;
                isChou = true;
                PlayCangKuAnim();
                if (aTmUIPanel != null)
                {
                    StartCoroutine(DelayPlayAnim(), "NewDragonUILogic.DelayPlayAnim", false);
                    StartCoroutine(DelayResetAnim(), "NewDragonUILogic.DelayResetAnim", false);
                }
            }
            else if (baoType == 1 || baoType == 2)
            {
                // DigMoney retry: the dialog shows the single or ten-draw DigMoney price, and the
                // draw starts only when the player confirms.
                if (Global.Data.roleData.DigMoney < costIndex)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedDragonMoneyRe);
                    return;
                }
                TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUZAICIJINXING5685"), delegate (GameObject g)
                {
                    curTime = Time.realtimeSinceStartup;
                    isChou = true;
                    PlayCangKuAnim();//播放宝藏开启
                    if (aTmUIPanel != null)
                    {
                        StartCoroutine(DelayPlayAnim(), "NewDragonUILogic.DelayPlayAnim", false);
                        StartCoroutine(DelayResetAnim(), "NewDragonUILogic.DelayResetAnim", false);
                    }
                }, null, MsgBoxUILogic.MsgBoxBtnType.IsTen, 122, (curIndex != 2) ? GetCurCostMoney()[2] : GetCurCostMoney()[3]);
            }

        };

        // Cancel plays the box animation, hides the result panel after 1.2 seconds and resets the
        // slots after 2 seconds. It does not check isChou.
        m_CancelBtn.MouseLeftButtonUp = delegate (GameObject s)
        {
            if (!CanChou)
            {
                return;
            }

            if (cangKuAnim.enabled)
            {
                return;
            }

            PlayAwardAnim();
            PlayCangKuAnim();
            if (aTmUIPanel != null)
            {
                StartCoroutine(DelayPlayCangAnim(), "NewDragonUILogic.DelayPlayCangAnim", false);
                StartCoroutine(DelayResetAnim(), "NewDragonUILogic.DelayResetAnim", false);
            }
        };
    }

    /// <summary>
    /// Set false by RefreshPanel2 while a result is shown and true again in OnUILoadFinish; retry
    /// and cancel return early while it is false.
    /// </summary>
    public bool CanChou
    {
        get { return canChou; }
        set { canChou = value; }
    }

    /// <summary>
    /// Hides all four box effects; every entry must be bound first or SetActive throws.
    /// </summary>
    public void ResetCangKuAnim()
    {
        for (int i = 0; i < cangKuEffects.Length; i++)
        {
            cangKuEffects[i].SetActive(false);
        }
    }

    /// <summary>
    /// Turns on the first child of each of the ten goods slots; it does nothing when the result
    /// panel was never bound.
    /// </summary>
    private void PlayAwardAnim()
    {
        if (m_GOODS == null)
        {
            return;
        }
        for (int i = 0; i < 10; i++)
        {
            m_GOODS.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Widgets are looked up by name, and several later steps depend on earlier ones: the help
    /// title needs m_HelpPanel and the lantern animation needs m_LeftBar. Click handlers are
    /// attached after all widgets are bound.
    /// </summary>
    private void GetComponent()
    {
        m_DoubleObj = GetGameObject(DoubleObj);
        m_Collider = GetTMButton(n_Collider);
        m_HelpPanel = GetGameObject(HelpPanel);

        //奖励产生的积分
        m_GetJiFenOne = GetGameObject(GetJiFenOne);
        m_GetJiFenTen = GetGameObject(GetJiFenTen);

        //双倍奖励说明
        m_DoubleAwardBtn = GetTMButton(DoubleAwardBtn);
        m_probabilityBtn = GetTMButton(n_probabilityBtn);

        m_DoubleLab = GetLabel(DoubleLab);
        m_ZuanShiSprite = GetSprite(ZuanShiSprite);
        m_CenterItem = GetGameObject(CenterItem);
        m_biaoTiLab = GetLabel(biaoTiLab);
        m_delong3RedPoint = GetGameObject(delong3RedPoint);
        m_DuiHuanBtn = GetTMButton(DuiHuanBtn);
        m_NeiZhuangShi = GetGameObject(NeiZhuangShi);
        neiZhuangTween = m_NeiZhuangShi.GetComponent<TweenRotation>();
        m_center_01 = GetGameObject(center_01);
        centerTween = m_center_01.GetComponent<TweenRotation>();
        m_ChouJiangEffect = GetGameObject(ChouJiangEffect);
        m_OpenEffect = GetGameObject(OpenEffect);
        m_backs = GetGameObject(backs);
        openAnim = m_backs.GetComponent<Animation>();

        //珍石
        m_BindZuanShiLab = GetLabel(BindZuanShiLab);
        m_ZuanShiLab = GetLabel(ZuanShiLab);

        //左上角
        m_CloseBtn = GetGameObject(CloseBtn);
        m_RightUp = GetGameObject(RightUp);
        m_newTip = GetLabel(newTip);
        m_ziTip = GetGameObject(ziTip);
        m_bak = GetGameObject(bak);
        m_jifenBtn = GetTMButton(jifenBtn);

        //遮罩
        m_ModalShow = GetGameObject(ModalShow);
        m_BaoXiang = GetGameObject(BaoXiang);

        //左边
        m_LeftBar = GetGameObject(n_LeftBar);
        m_delong1RedPoint = GetGameObject(delong1RedPoint);
        m_delong2RedPoint = GetGameObject(delong2RedPoint);
        m_DoubleObj1 = GetGameObject(DoubleObj1);
        m_DoubleObj2 = GetGameObject(DoubleObj2);

        //最上
        m_huodong_deng1 = GetGameObject(huodong_deng1);
        m_huodong_deng2 = GetGameObject(huodong_deng2);
        m_huodong_deng3 = GetGameObject(huodong_deng3);

        m_delong1 = GetTMButton(n_delong1);
        m_delong2 = GetTMButton(n_delong2);
        m_shiPinDelong = GetTMButton(n_shiPinDelong);
        m_delong3 = GetTMButton(delong3);

        //------右边
        m_NormalOneBtnBang = GetTMButton(n_NormalOneBtnBang);
        m_NormalTenBtnBang = GetTMButton(n_NormalTenBtnBang);
        m_NormalOneBtn = GetTMButton(n_NormalOneBtn);
        m_NormalTenBtn = GetTMButton(n_NormalTenBtn);

        //抽奖格子
        m_FreeLab = GetLabel(n_FreeLab);
        m_Grid = GetGrid(n_Grid);

        m_Right = GetGameObject(Right);
        m_Center = GetGameObject(Center);

        m_normalOneIcon = GetGameObject(n_normalOneIcon);
        m_normalTenIcon = GetGameObject(n_normalTenIcon);
        m_normalOneBangIcon = GetGameObject(n_normalOneBangIcon);
        m_normalTenBangIcon = GetGameObject(n_normalTenBangIcon);
        m_DiBian_Gray = GetGameObject(n_DiBian_Gray);
        m_huodong_ShiPin = GetGameObject(n_huodong_ShiPin);
        m_delongShiPinRedPoint = GetGameObject(n_delongShiPinRedPoint);
        m_DoubleObjShiPin = GetGameObject(n_DoubleObjShiPin);
        m_ShiPinBack = GetGameObject(n_ShiPinBack);

        //pet10Panel
        m_normalOneTxt = GetLabel(n_normalOneTxt);
        m_normalOneCount = GetLabel(n_normalOneCount);
        m_normalTenTxt = GetLabel(n_normalTenTxt);
        m_normalTenCount = GetLabel(n_normalTenCount);
        m_normalOneBangTxt = GetLabel(n_normalOneBangTxt);
        m_normalOneBangCount = GetLabel(n_normalOneBangCount);
        m_normalTenBangTxt = GetLabel(n_normalTenBangTxt);
        m_normalTenBangCount = GetLabel(n_normalTenBangCount);

        // The help title label sits at a fixed child path under the help panel; the path must
        // exist or GetComponent throws.
        m_HelpTitleLb = m_HelpPanel.transform.FindChild("Title/LblTitle").GetComponent<UILabel>();
        m_delong1.AudioName = UIAudioName.SpecailAudio;
        m_delong2.AudioName = UIAudioName.SpecailAudio;

        //遮罩
        m_Collider.MouseLeftButtonUp = OnColliderClick;

        //左边的宝藏选择
        m_delong1.MouseLeftButtonUp = Ondelong1Click;
        m_shiPinDelong.MouseLeftButtonUp = OnShiPinDelongClick;
        m_delong2.MouseLeftButtonUp = Ondelong2Click;
        m_delong3.MouseLeftButtonUp = Ondelong3Click;

        //--------右边
        m_NormalOneBtnBang.MouseLeftButtonUp = OnNormalOneBtnBangClick;
        m_NormalTenBtnBang.MouseLeftButtonUp = OnNormalTenBtnBangClick;

        m_NormalOneBtn.MouseLeftButtonUp = OnNormalOneBtnClick;
        m_NormalTenBtn.MouseLeftButtonUp = OnNormalTenBtnClick;

        // Moves the help panel to z = -2000 and keeps its x and y.
        Vector3 vec = m_HelpPanel.transform.localPosition;
        m_HelpPanel.transform.localPosition = new Vector3(vec.x, vec.y, -2000);

        //关闭
        if (m_CloseBtn != null)
        {
            // The close button closes the window through TMUITool, then calls OnClickClose, which
            // SetCloseHandle may have filled.
            UIEventListener.Get(m_CloseBtn).onClick = delegate (GameObject s)
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_NewDragonUI, false, true);
                if (OnClickClose != null)
                {
                    OnClickClose();
                }
            };
        }

        //积分
        if (m_jifenBtn != null)
        {
            // The points window reads the pool from the static BaoZangJiFenLogic.BaoType, so it is
            // set before the window opens.
            m_jifenBtn.MouseLeftButtonUp = delegate (GameObject s)
            {
                BaoZangJiFenLogic.BaoType = baoZangType;
                TMUITool.UI(E_UIWindows_Type.E_UIWIndows_BaoZangJiFen, true, false);
            };
        }

        m_LeftBarAnim = m_LeftBar.GetComponent<Animation>();
        // Plays the lantern intro clip, then DelayAnim switches to the looping clip one second
        // after the intro's length has passed.
        if (m_LeftBarAnim)
        {
            m_LeftBarAnim.Play("HuoDong_DengLong");
            AnimationClip ac = m_LeftBarAnim.GetClip("HuoDong_DengLong");
            if (ac)
                aTmUIPanel.StartCoroutine(DelayAnim(ac.length + 1));
        }

        // The mask keeps an alpha of 1/255 rather than zero, so it stays almost invisible, and
        // plain mode and pressed coloring are switched off.
        m_Collider.isMU2Normal = false;
        m_Collider.UsePressedColor = false;
        m_Collider.target.alpha = 1.0f / 255.0f;

        //cangku
        cangKuEffects[0] = GetGameObject(JuLongBaoZang_cangku_effect);
        cangKuEffects[1] = GetGameObject(JuLongBaoZang_cangku_effect1);
        cangKuEffects[2] = GetGameObject(JuLongBaoZang_cangku_effect2);
        cangKuEffects[3] = GetGameObject(JuLongBaoZang_cangku_effect3);

        // Closing the pet result early: a pending pet draw gets curTime 1, so Update's 3.5-second
        // check passes on the next frame and the request goes out without waiting.
        UIEventListener.Get(m_bak).onClick = delegate (GameObject s)
        {
            //宝藏获得物品展示 关闭
            if (baoZangType == BaoType.Pet)
            {
                if (curTime > 0)
                {
                    curTime = 1;
                }
            }
        };

        //双倍几率奖励panel
        m_DoubleAwardBtn.MouseLeftButtonUp = delegate (GameObject s)
        {
            // The blur child is created only on the first click and kept after that; it is filled
            // with the blurred UI background and sized to the first UIRoot's manual size. Reset
            // releases it.
            m_HelpPanel.SetActive(true);
            if (!m_HelpBlurTex)
            {
                GameObject go1 = new GameObject("helpBlur");
                Transform tr = go1.transform;
                tr.SetParent(m_HelpPanel.transform);
                tr.localPosition = Vector3.zero;
                tr.localScale = Vector3.one;
                m_HelpBlurTex = go1.AddComponent<UITexture>();
                NGUITools.AddMissingComponent<TMUIAdaption>(go1);
                if (m_HelpBlurTex != null && m_HelpBlurTex.mainTexture == null)
                {
                    m_HelpBlurTex.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
                    m_HelpBlurTex.height = UIRoot.list[0].manualHeight;
                    m_HelpBlurTex.width = UIRoot.list[0].manualWidth;
                }
            }
        };

        //神宝
        m_probabilityBtn.MouseLeftButtonUp = delegate (GameObject s)
        {
            // Ignored while a draw is pending. Otherwise the probability window opens with a type
            // character chosen from the selected pool, and EquipItem keeps the default dragon
            // value.
            if (isChou)
            {
                return;
            }

            char type = UIConst.Probability_Dragon;

            switch (baoZangType)
            {
                //精灵宝藏
                case BaoType.Pet:
                    type = UIConst.Probability_Sprite;
                    break;
                case BaoType.ShiPin:
                    type = UIConst.Probability_ShiPin;
                    break;
                case BaoType.EquipItem:
                    type = UIConst.Probability_Dragon;
                    break;
            }
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_PROBABILITY, true, false, param: type);
        };
        // The probability button is shown or hidden by the Probablity feature gate each time
        // widgets are bound.
        bool isOpen = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Probablity, false, false);
        if (isOpen)
        {
            ShowHideTool.SetObjEnable(m_probabilityBtn.gameObject, true);
        }
        else
        {
            ShowHideTool.SetObjEnable(m_probabilityBtn.gameObject, false);
        }

        if (Context.IsTaiWan)
        {
            GameObject go1 = NGUITools.AddChild(m_Right.gameObject, m_normalOneTxt.gameObject);
            if (go1 != null)
            {
                go1.gameObject.transform.localPosition = new Vector3(0, 300, 0);
                var msg = go1.gameObject.GetComponent<UILabel>();
                if (msg != null)
                {
                    //多语言关闭
                    if (msg.GetComponent<UILocalize>())
                        msg.GetComponent<UILocalize>().enabled = false;
                    msg.text = Localization.Get("STR_Falv1");
                    msg.fontSize = 20;
                }
            }
        }
    }

    //遮罩点击 关闭界面
    void OnColliderClick(GameObject go)
    {
        // The mask only closes the help panel, not the whole window.
        m_HelpPanel.SetActive(false);
    }

    /// <summary>
    /// Waits for the intro clip's duration plus one second, then plays the lantern loop.
    /// </summary>
    IEnumerator DelayAnim(float delay)
    {
        yield return new WaitForSeconds(delay);
        m_LeftBarAnim.Play("HuoDong_DengLong_XunHuan");
    }

    /// <summary>
    /// Waits 1.2 seconds for the box animation before PlayAnim starts the pool's draw effect.
    /// </summary>
    IEnumerator DelayPlayAnim()
    {
        yield return new WaitForSeconds(1.2f);
        PlayAnim();
    }

    /// <summary>
    /// Public entry that runs the same delayed PlayAnim; nothing starts while the panel is missing.
    /// </summary>
    public void PlayAnims()
    {
        if (aTmUIPanel != null)
        {
            StartCoroutine(DelayPlayAnim(), "NewDragonUILogic.DelayPlayAnim", false);
        }
    }

    /// <summary>
    /// Stops any running star sequence before starting a new one, so two sequences never switch the
    /// same effects at once.
    /// </summary>
    public void PlayCangKuStarAnim()
    {
        if (aTmUIPanel != null)
        {
            if (curCangKuIter != null)
            {
                aTmUIPanel.StopCoroutine(curCangKuIter);
            }

            curCangKuIter = PlayCangkuStarAnim();
            aTmUIPanel.StartCoroutine(curCangKuIter);
        }
    }

    /// <summary>
    /// SpringPanel is disabled before the forced position so it cannot pull the item list back.
    /// Position and clip offset are then reset, which returns the list to its first item.
    /// </summary>
    private void RefreshCenterItem()
    {
        if (m_CenterItem == null)
        {
            return;
        }

        // Only the spring component is turned off; the panel's clip offset is still reset below.
        SpringPanel spring = m_CenterItem.GetComponent<SpringPanel>();
        if (spring != null)
        {
            spring.enabled = false;
        }

        m_CenterItem.transform.localPosition = new Vector3(-60, -335);
        UIPanel panel = m_CenterItem.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.clipOffset = new Vector2(4, 0);
        }
    }

    /// <summary>
    /// Hides the result panel 1.2 seconds after cancel, once the box animation has played.
    /// </summary>
    IEnumerator DelayPlayCangAnim()
    {
        yield return new WaitForSeconds(1.2f);
        ClosePanel2();
    }

    /// <summary>
    /// Undoes the box animation: the Animation component is disabled, colors and scales are
    /// restored, effects are hidden, all ten slots go back to their two-row layout, and the
    /// single-item panel returns to its start position.
    /// </summary>
    void ResetAnim()
    {
        #region cangku宝藏部分的动画处理
        cangKuAnim.enabled = false;
        m_bg.color = Color.white;
        m_bg.transform.localScale = Vector3.one;
        //箱子
        m_RetryBtn.GetComponent<UISprite>().color = Color.white;
        m_CancelBtn.GetComponent<UISprite>().color = Color.white;
        for (int i = 0; i < cangKuEffects.Length; i++)
        {
            cangKuEffects[i].SetActive(false);
        }
        for (int i = 0; i < goodsItems.Length; i++)
        {
            goodsItems[i].gameObject.SetActive(true);
            if (i < 5)
            {
                goodsItems[i].transform.localPosition = new Vector3(-201 + 102 * (i), 103, 0);
            }
            else
            {
                goodsItems[i].transform.localPosition = new Vector3(-201 + 102 * (i - 5), 9, 0);
            }
            goodsItems[i].transform.localScale = Vector3.one;
            itemEffect[i].SetActive(false);
        }
        m_PanelOne.SetActive(false);
        m_OneItem.transform.localPosition = new Vector3(5, 56, 0);
        m_OneItem.transform.localScale = Vector3.one;
        m_OneItem.SetActive(true);
        #endregion
    }

    //回退动画
    IEnumerator DelayResetAnim()
    {
        // Two seconds after retry or cancel the slots are reset, later than the 1.2-second delayed
        // step started at the same time.
        yield return new WaitForSeconds(2f);
        ResetAnim();
    }

    //播放宝藏动画
    void PlayCangKuAnim()
    {
        // The Animation component is enabled first, because ResetAnim disables it and retry checks
        // cangKuAnim.enabled to refuse a new draw while a run is in progress.
        cangKuAnim.enabled = true;
        // A single draw plays the _02 clip and a ten draw the _01 clip; Stop before Play restarts
        // a clip that is already playing.
        if (isSingle)
        {
            cangKuAnim.Stop();
            cangKuAnim.Play("DragonUILogic_Right_02_legacy");

            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Treasure_GetSingle");
        }
        else
        {
            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Treasure_DecadeTakeback");
            cangKuAnim.Stop();
            cangKuAnim.Play("DragonUILogic_Right_01_legacy");
        }

        // The star effects restart with each box animation, replacing any sequence that is still
        // running.
        if (aTmUIPanel != null)
        {
            if (curCangKuIter != null)
            {
                aTmUIPanel.StopCoroutine(curCangKuIter);
            }

            curCangKuIter = PlayCangkuStarAnim();
            aTmUIPanel.StartCoroutine(curCangKuIter);
        }
    }

    /// <summary>
    /// Handle to the running star sequence, kept so a new one can stop it first.
    /// </summary>
    IEnumerator curCangKuIter;

    /// <summary>
    /// The first effect appears after 0.7 seconds and each later one 0.2 seconds after the
    /// previous, at 0.7, 0.9, 1.1 and 1.3 seconds. Single draws show only the first effect.
    /// </summary>
    IEnumerator PlayCangkuStarAnim()
    {
        yield return new WaitForSeconds(0.7f);
        for (int i = 0; i < cangKuEffects.Length; i++)
        {
            if (isSingle && i > 0)
            {
                continue;
            }

            if (cangKuEffects[i] != null)
            {
                cangKuEffects[i].SetActive(true);
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// All four button states get the same sprite, so hover or press does not bring back the old
    /// highlight.
    /// </summary>
    void SetBtnSpriteName(TMButton btn, string name)
    {
        btn.normalSprite = name;
        btn.pressedSprite = name;
        btn.hoverSprite = name;
        btn.disabledSprite = name;
        btn.target.spriteName = name;
    }

    /// <summary>
    /// Starts the pool's draw effect after the result panel is hidden. For the dragon and ShiPin
    /// pools curTime is set again here, so Update's delay counts from the start of the effect
    /// rather than from the click.
    /// </summary>
    void PlayAnim()
    {
        ClosePanel2();
        // Pet: stops the opening effect, starts the spinning draw effect and plays the box sound.
        if (baoZangType == BaoType.Pet)
        {
            PlayPetAnim(0, false);
            PlayPetAnim(1, true);

            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Treasure_OpenBox");
        }
        else if (baoZangType == BaoType.EquipItem)
        {
            // Dragon: plays the attack animation in the dragon scene; Update waits for that
            // animation's length minus 1.3 seconds before sending the draw.
            UISceneManager.Instance.PlayDragonAttackAnim();
            curTime = Time.realtimeSinceStartup;

            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Treasure_OpenDragonBox");
        }
        else if (baoZangType == BaoType.ShiPin)
        {
            curTime = Time.realtimeSinceStartup;
            // The first ShiPin draw activates the effect, which starts its animators. Later draws
            // find it active and restart each animator's current state from time 0 on layer 0.
            if (!mShiPinChouJiangEffect.activeSelf)
            {
                mShiPinChouJiangEffect.SetActive(true);
            }
            else
            {
                if (mShiPinAnimator != null)
                {
                    for (int i = 0; i < mShiPinAnimator.Length; i++)
                    {
                        var animator = mShiPinAnimator[i];
                        var state = animator.GetCurrentAnimatorStateInfo(0);
                        animator.Play(state.fullPathHash, 0, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Index 0 controls the opening effect and its Animation clip; index 1 controls the two
    /// rotation tweens and the draw effect. Other indices do nothing.
    /// </summary>
    void PlayPetAnim(int index, bool isOpen)
    {
        if (index == 0)
        {
            m_OpenEffect.SetActive(isOpen);
            openAnim.enabled = isOpen;
            if (isOpen)
            {
                openAnim.Play(openAnim.clip.name);
            }
            else
            {
                openAnim.Stop();
            }
        }
        else if (index == 1)
        {
            centerTween.enabled = isOpen;
            neiZhuangTween.enabled = isOpen;

            m_ChouJiangEffect.SetActive(isOpen);

            if (isOpen)
            {
                // ResetToBeginning before PlayForward restarts the spin from its start angle on
                // each draw.
                centerTween.ResetToBeginning();
                centerTween.PlayForward();
                neiZhuangTween.ResetToBeginning();
                neiZhuangTween.PlayForward();
            }
        }
    }
    /// <summary>
    /// DragonChouJiang red-point changes show on the storage button's red point.
    /// </summary>
    void Refreshpoint(int type, ActivityTipItem args)
    {
        if (m_delong3RedPoint != null)
        {
            m_delong3RedPoint.SetActive(args.IsActive);
        }
    }

    /// <summary>
    /// The ShiPin red point on the left button always follows the tip. The single-draw button's red
    /// point follows it only while the ShiPin pool is selected.
    /// </summary>
    void RefreshShiPinPoint(int type, ActivityTipItem args)
    {
        m_delongShiPinRedPoint.SetActive(args.IsActive);
        if (baoZangType == BaoType.ShiPin)
        {
            Transform t = m_NormalOneBtnBang.transform.FindChild("RedPoint");
            if (t != null) t.gameObject.SetActive(args.IsActive);
        }
    }

    private const string n_huodong_ShiPin = "huodong_ShiPin";
    private const string n_delongShiPinRedPoint = "delongShiPinRedPoint";
    private const string n_DoubleObjShiPin = "DoubleObjShiPin";
    private const string n_ShiPinBack = "ShiPinBack";
    private GameObject m_huodong_ShiPin;
    private GameObject m_delongShiPinRedPoint;
    private GameObject m_DoubleObjShiPin;
    private GameObject m_ShiPinBack;

    /// <summary>
    /// ShiPin refreshes only its multiplier display and returns. Points, the log request,
    /// left-button gating and red-point registration therefore run only while the dragon or pet
    /// pool is selected.
    /// </summary>
    void RefreshStaticUI()
    {
        string dobleTimeStr = string.Empty;
        if (baoZangType == BaoType.ShiPin)
        {
            //幸运双倍产出起始时间
            RefreshShiPinMultiTime();
            return;
        }
        else
        {
            dobleTimeStr = ConfigSystemParam.GetSystemParamByName("DoubleTime");
        }
        // "DoubleTime" needs exactly four comma fields: [0] is the day count, [2] the start date
        // and [3] the end date; field 1 is not read. Any other count leaves the earlier dates in
        // place.
        if (!string.IsNullOrEmpty(dobleTimeStr))
        {
            string[] strArr = dobleTimeStr.Split(',');
            if (strArr != null && strArr.Length == 4)
            {
                startTime = DateTime.Parse(strArr[2]);
                endTimeDate = DateTime.Parse(strArr[3]);
                int days = int.Parse(strArr[0]);
                beginTime = startTime.AddDays(-1 * days);
            }
        }

        // The double-period label is a date range formatted with the localized date pattern,
        // behind an NGUI color tag.
        m_DoubleLab.text = "[7ae47a]" + startTime.ToString(Localization.Get("STR_NIANYUERI6780")) + "~" + endTimeDate.ToString(Localization.Get("STR_NIANYUERI6780")) + Localization.Get("STR_SHIYONGJULONGBIXUN259");

        //积分赋值
        m_GetJiFenOne.SetActive(true);
        // Both point badges are shown with base points; RefreshDoubleAwardTip below switches them
        // to x2 when the tick window is open.
        m_GetJiFenTen.SetActive(true);
        m_GetJiFenOne.transform.GetChild(0).GetComponent<UILabel>().text = jifenArray[0].ToString();
        m_GetJiFenTen.transform.GetChild(0).GetComponent<UILabel>().text = jifenArray[1].ToString();

        m_DoubleObj.SetActive(false);
        RefreshDoubleAwardTip(0);
        //日志
        RequestLog();

        RefreshLeftBtns(GongNengIDs.XunBao);
        RefreshLeftBtns(GongNengIDs.TreasureTroveOfOrnament);
        //神宝，精灵
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.SpriteChouJiang,
        delegate (int s, ActivityTipItem e)
        {
            // The pet tip lights the left pet button, and lights the single-draw button's red
            // point only while the pet pool is selected.
            m_delong2RedPoint.SetActive(e.IsActive);
            ///选中精灵宝藏后，右侧的免费容器背景有红点显示需求
            Transform t = m_NormalOneBtnBang.transform.FindChild("RedPoint");
            if (t != null) t.gameObject.SetActive(e.IsActive && baoZangType == BaoType.Pet);
        });

        // Registration order matters for Reset, which unregisters the ShiPin and dragon tips by
        // these same handlers.
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ShiPinChouJiang, RefreshShiPinPoint);

        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.DragonChouJiang, Refreshpoint);
    }

    /// <summary>
    /// Read-only view of whether the tick-based double window was open at the last
    /// RefreshDoubleAwardTip.
    /// </summary>
    public bool IsOpenDoubleAward
    {
        get { return isOpenDoubleAward; }
    }

    bool isOpenDoubleAward = false;

    /// <summary>
    /// ShiPin is handled by RefreshShiPinMultiTime. The other pools show x2 on both point badges
    /// while the stored tick window is open and base points otherwise; Update runs this every 5
    /// seconds.
    /// </summary>
    void RefreshDoubleAwardTip(int doubleAwardBaozangType = 0)
    {
        if (baoZangType == BaoType.ShiPin)
        {
            RefreshShiPinMultiTime();
            return;
        }
        if (startTick < 0 || endTick < 0)
        {
            return;
        }

        bool isOpen = false;
        if (beginTime != default(DateTime))
        {
            if (endTimeDate != default(DateTime))
            {
                isOpen = (DateTime.Compare(beginTime, Global.GetCorrectDateTime()) <= 0
                         && !(DateTime.Compare(Global.GetCorrectDateTime(), endTimeDate) > 0));
            }
        }

        // Both ends are inclusive: the window is open when startTick ≤ now ≤ endTick, in corrected
        // local milliseconds.
        isOpenDoubleAward = Global.GetCorrectLocalTime() >= startTick && !(Global.GetCorrectLocalTime() > endTick);
        isOpen = isOpenDoubleAward;
        m_DoubleObj.SetActive(isOpen);
        if (isOpenDoubleAward)
        {
            m_GetJiFenOne.transform.GetChild(0).GetComponent<UILabel>().text = "x2";
            m_GetJiFenTen.transform.GetChild(0).GetComponent<UILabel>().text = "x2";
        }
        else
        {
            m_GetJiFenOne.transform.GetChild(0).GetComponent<UILabel>().text = jifenArray[0].ToString();
            m_GetJiFenTen.transform.GetChild(0).GetComponent<UILabel>().text = jifenArray[1].ToString();
        }
    }

    /// <summary>
    /// The pet button is gated by the XunBao feature and the ShiPin button by
    /// TreasureTroveOfOrnament; the lantern animation is enabled together with the pet button.
    /// </summary>
    void RefreshLeftBtns(GongNengIDs ids)
    {
        bool isOpen = GongnengYugaoMgr.IsGongNengOpened(ids, false, false);
        if (ids == GongNengIDs.XunBao)
        {
            m_delong2.gameObject.SetActive(isOpen);
            m_LeftBarAnim.enabled = isOpen;
        }
        else if (ids == GongNengIDs.TreasureTroveOfOrnament)
        {
            m_shiPinDelong.gameObject.SetActive(isOpen);
        }
    }

    /// <summary>
    /// The three wrappers pass their pool's price array, discount array and award list into
    /// RefreshAwards.
    /// </summary>
    private void RefreshDragonAwardInfo()
    {
        RefreshAwards(costDragonMoney, zheKouRateDragon, dragonAwardGoodIds);
    }

    private void RefreshPetAwardInfo()
    {
        RefreshAwards(costMoney, zheKouRate, awardGoodIds);
    }

    private void RefreshShiPinAwardInfo()
    {
        RefreshAwards(costShiPinMoney, shiPinZheKou, shiPinAwardGoodsIds);
    }

    /// <summary>
    /// Returns the selected pool's array itself, not a copy, so callers read the current values;
    /// Pet falls through to costMoney.
    /// </summary>
    private int[] GetCurCostMoney()
    {
        if (baoZangType == BaoType.EquipItem)
        {
            return costDragonMoney;
        }
        if (baoZangType == BaoType.ShiPin)
        {
            return costShiPinMoney;
        }
        return costMoney;
    }

    /// <summary>
    /// Fills price, text and discount labels, then rebuilds the award strip. Any running icon
    /// coroutine is stopped before the grid is cleared and a new one starts.
    /// </summary>
    private void RefreshAwards(int[] costMone, float[] zheKou, List<GoodsData> awards)
    {
        //神宝绑定石价格
        m_normalOneBangCount.text = costMone[0].ToString();
        m_normalTenBangCount.text = costMone[1].ToString();
        // "QiFuDuiHuan" needs exactly four fields, and [2] and [3] go into the bound-button texts;
        // any other count formats those texts with 0.
        string[] strArr = ConfigSystemParam.GetStringArray("QiFuDuiHuan", new char[] { ',', });
        if (strArr != null && strArr.Length == 4)
        {
            m_normalTenTxt.text = Localization.Get("STR_XUNBAOCI5686");
            m_normalOneTxt.text = Localization.Get("STR_XUNBAOCI5687");
            m_normalOneBangTxt.text = string.Format(Localization.Get("STR_DIANCIGOUMAIJINBI316"), strArr[2]);
            m_normalTenBangTxt.text = string.Format(Localization.Get("STR_DIANCIGOUMAIJINBI317"), strArr[3]);
        }
        else
        {
            m_normalOneBangTxt.text = string.Format(Localization.Get("STR_DIANCIGOUMAIJINBI316"), 0);
            m_normalTenBangTxt.text = string.Format(Localization.Get("STR_DIANCIGOUMAIJINBI317"), 0);
            m_normalOneTxt.text = Localization.Get("STR_XUNBAOCI5687");
            m_normalTenTxt.text = Localization.Get("STR_XUNBAOCI5686");
        }
        //中间的价格
        m_normalOneCount.text = costMone[2].ToString();
        m_normalTenCount.text = costMone[3].ToString();
        //-------------------------
        m_NormalTenBtnBang.transform.FindChild("ZheKouCount").GetComponent<UILabel>().text = zheKou[0] + Localization.Get("STR_ZHE1037");

        // The discount text is the number followed by a localized suffix; 8 gives "8" plus the
        // suffix.
        m_NormalTenBtn.transform.FindChild("ZheKouCount").GetComponent<UILabel>().text = zheKou[1] + Localization.Get("STR_ZHE1037");
        //清空
        m_Grid.ClearListBox();
        // Exceptions raised while stopping or starting the coroutine are caught and dropped, so
        // the labels set above stay.
        try
        {
            if (loadGoodIEnumer != null) { MainGame._current.StopCoroutine(loadGoodIEnumer); loadGoodIEnumer = null; }
            loadGoodIEnumer = loadGoodsIE(awards);
            MainGame._current.StartCoroutine(loadGoodIEnumer);
        }
        catch (Exception) { }
    }


    IEnumerator loadGoodsIE(List<GoodsData> awards)
    {
        //构建物品
        if (awards != null && awards.Count > 0)
        {
            // Adds one icon every 0.1 seconds in list order, so awards appear one by one from the
            // left.
            for (int i = 0; i < awards.Count; i++)
            {
                //每次加载物品时等待，物品有显示顺序
                GoodsIcon go = GetGoodsIcon();
                // The icon holds the shared GoodsData from the award list, not a copy.
                go.goodsData = awards[i];
                go.SetIconParent(m_Grid.transform);
                go.transform.localScale = Vector3.one * 0.8f;
                // Each icon is placed at i × cellWidth at 0.8 scale with a 74×74 image, before the
                // grid's Reposition at the end.
                go.transform.localPosition = new Vector3(i * m_Grid.cellWidth, 0, 0);
                go.GoodImg.GetComponent<UITexture>().SetDimensions(74, 74);

                go.gameObject.AddComponent<UIDragScrollView>();
                GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(go.GoodData.GoodsID);
                if (goodVo != null)
                {
                    // The tooltip handler is attached only when the goods id exists in the GoodVO
                    // table.
                    go.OnMouseButtonUp = delegate (GameObject s)
                    {
                        GoodsIcon gd = s.GetComponent<GoodsIcon>();
                        TMTools.ShowTip(gd, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, gd.goodsData);
                    };
                }

                // waitSecond is recreated if still null, which happens when this runs before
                // OnUILoadFinish.
                if (waitSecond == null) { waitSecond = new WaitForSeconds(0.1f); }
                yield return waitSecond;
            }
        }
        //物品排序
        m_Grid.Reposition();
        // Dragging is enabled only when the grid has more than four children: 4 icons leave the
        // strip fixed, 5 make it scrollable.
        List<Transform> lt = m_Grid.GetChildList();
        if (lt != null && lt.Count > 0)
        {
            for (int i = 0; i < lt.Count; i++)
            {
                GameObject tmp = lt[i].gameObject;
                if (tmp.GetComponent<UIDragScrollView>())
                {
                    tmp.GetComponent<UIDragScrollView>().enabled = lt.Count <= 4 ? false : true;
                }
            }
        }
    }
    void RequestLog()
    {
        //请求日志
        if (!Global.Data.PlayGame)
        {
            return;
        }
        // Sends the role id as text; AddLog receives the reply. Nothing is sent while the game is
        // not playing.
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_DIG_GET_DIGLOGINFO, Global.Data.RoleID.ToString());
    }

    /// <summary>
    /// Reads dates, points, prices, discounts and the level-matched award lists from configuration,
    /// and sends the opening requests.
    /// </summary>
    void LoadStaticInfo()
    {
        // "NewYearTime" needs exactly two comma fields, a start and an end date; they define when
        // the new-year goods are added.
        string newDateTime = ConfigSystemParam.GetSystemParamByName("NewYearTime");
        if (!string.IsNullOrEmpty(newDateTime))
        {
            string[] strArr = newDateTime.Split(',');
            if (strArr != null && strArr.Length == 2)
            {
                startNewYearTime = DateTime.Parse(strArr[0]);
                endNewYearTimeDate = DateTime.Parse(strArr[1]);
            }
        }
        // The points parameter name is the GetJiFen constant and needs exactly two integers.
        string jifen = ConfigSystemParam.GetSystemParamByName(GetJiFen);
        if (!string.IsNullOrEmpty(jifen))
        {
            string[] strArr = jifen.Split(',');
            if (strArr != null && strArr.Length == 2)
            {
                jifenArray[0] = int.Parse(strArr[0]);
                jifenArray[1] = int.Parse(strArr[1]);
            }
        }

        // Opening requests: icon double state, pet free-draw state (answered through
        // RefreshByServerData) and the dragon double window. The ShiPin state is requested only
        // when its feature is open.
        RequestIconIsDouble();
        // Starts the 5-second timer that Update uses to poll the log and refresh the double badge.
        lastTime = Time.time;
        GameInstance.Game.SpriteQueryImpetrateInfoCmd();
        RequestDoubleAwardTime(1);
        if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.TreasureTroveOfOrnament, false, false))
        { RequestDoubleAwardTime(3); }

        // Looks up the storage window's instance; it is closed whenever a pool is selected.
        petBaoLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_DragonCangku) as BaoZangLogic;
        // The lists are created only when null. Reset sets them to null, so each Open starts with
        // empty lists before goods are appended below.
        if (awardGoodIds == null)
        {
            awardGoodIds = new List<GoodsData>();
        }

        if (dragonAwardGoodIds == null)
        {
            dragonAwardGoodIds = new List<GoodsData>();
        }

        if (shiPinAwardGoodsIds == null)
        {
            shiPinAwardGoodsIds = new List<GoodsData>();
        }

        // Up to four prices are parsed and missing trailing entries keep their old values, so
        // "10,100" changes only [0] and [1].
        string qiFuMoney = ConfigSystemParam.GetSystemParamByName("QiFuMoney");
        if (!string.IsNullOrEmpty(qiFuMoney))
        {
            string[] strArr = qiFuMoney.Split(',');
            if (strArr.Length > 0)
                costMoney[0] = int.Parse(strArr[0]);
            if (strArr.Length > 1)
                costMoney[1] = int.Parse(strArr[1]);
            if (strArr.Length > 2)
                costMoney[2] = int.Parse(strArr[2]);
            if (strArr.Length > 3)
                costMoney[3] = int.Parse(strArr[3]);
        }

        // The dragon prices are read from the same "QiFuMoney" parameter as the pet prices.
        qiFuMoney = ConfigSystemParam.GetSystemParamByName("QiFuMoney");
        if (!string.IsNullOrEmpty(qiFuMoney))
        {
            string[] strArr = qiFuMoney.Split(',');
            if (strArr.Length > 0)
                costDragonMoney[0] = int.Parse(strArr[0]);
            if (strArr.Length > 1)
                costDragonMoney[1] = int.Parse(strArr[1]);
            if (strArr.Length > 2)
                costDragonMoney[2] = int.Parse(strArr[2]);
            if (strArr.Length > 3)
                costDragonMoney[3] = int.Parse(strArr[3]);
        }

        qiFuMoney = ConfigSystemParam.GetSystemParamByName("QiFuDuiHuan");
        if (!string.IsNullOrEmpty(qiFuMoney))
        {
            string[] strArr = qiFuMoney.Split(',');
            if (strArr.Length > 0)
                qiFuDuiHuanMoney[0] = int.Parse(strArr[0]);
            if (strArr.Length > 1)
                qiFuDuiHuanMoney[1] = int.Parse(strArr[1]);
            if (strArr.Length > 2)
                qiFuDuiHuanMoney[2] = int.Parse(strArr[2]);
            if (strArr.Length > 3)
                qiFuDuiHuanMoney[3] = int.Parse(strArr[3]);
        }

        // ShiPin prices come from their own parameter, with the same up-to-four parsing.
        qiFuMoney = ConfigSystemParam.GetSystemParamByName("ShiPinMoney");
        if (!string.IsNullOrEmpty(qiFuMoney))
        {
            string[] strArr = qiFuMoney.Split(',');
            if (strArr.Length > 0)
                costShiPinMoney[0] = int.Parse(strArr[0]);
            if (strArr.Length > 1)
                costShiPinMoney[1] = int.Parse(strArr[1]);
            if (strArr.Length > 2)
                costShiPinMoney[2] = int.Parse(strArr[2]);
            if (strArr.Length > 3)
                costShiPinMoney[3] = int.Parse(strArr[3]);
        }

        // Discounts need exactly two values, and the same pair fills both the pet and dragon
        // discount arrays.
        string qifuZheKou = ConfigSystemParam.GetSystemParamByName("QiFuMoneyZK");
        if (!string.IsNullOrEmpty(qifuZheKou))
        {
            string[] strArr = qifuZheKou.Split(',');
            if (strArr != null && strArr.Length == 2)
            {
                zheKouRate[0] = float.Parse(strArr[0]);
                zheKouRate[1] = float.Parse(strArr[1]);
            }
        }

        qifuZheKou = ConfigSystemParam.GetSystemParamByName("QiFuMoneyZK");
        if (!string.IsNullOrEmpty(qifuZheKou))
        {
            string[] strArr = qifuZheKou.Split(',');
            if (strArr != null && strArr.Length == 2)
            {
                zheKouRateDragon[0] = float.Parse(strArr[0]);
                zheKouRateDragon[1] = float.Parse(strArr[1]);
            }
        }

        // Walks every dig type and keeps those whose level and rebirth ranges, both inclusive,
        // contain the role's values.
        ListView<DigTypeVO> list = ConfigVO<DigTypeVO>.Instance.GetDataList();
        ListView<DigTypeVO>.Enumerator tor = list.GetEnumerator();
        while (tor.MoveNext())
        {
            DigTypeVO vo = tor.Current;
            int maxLevel = vo.MaxLevel;
            int minLevel = vo.MinLevel;
            int maxZhuanSheng = vo.MaxZhuanSheng;
            int minZhuanSheng = vo.MinZhuanSheng;
            if (Global.Data.roleData.ChangeLifeCount >= minZhuanSheng
                && Global.Data.roleData.Level >= minLevel
                && Global.Data.roleData.ChangeLifeCount <= maxZhuanSheng
                && Global.Data.roleData.Level <= maxLevel)
            {
                // A matching type with no goods and no active new-year goods ends the whole walk
                // through break, so later dig types are skipped.
                string goodsInfoStr = vo.Goods;

                string[] goodsInfoArr = null;
                string newYearInfoStr = vo.newYearGood;
                // New-year goods are used only while the corrected time lies inside the
                // NewYearTime range, inclusive.
                if (!string.IsNullOrEmpty(newYearInfoStr)
                    && Global.GetCorrectDateTime() >= startNewYearTime
                    && Global.GetCorrectDateTime() <= endNewYearTimeDate)
                {
                    string[] tempStrArr = newYearInfoStr.Split('|');
                    if (tempStrArr != null && tempStrArr.Length > 0)
                    {
                        goodsInfoArr = tempStrArr;
                    }
                }

                //如果有新年物品就需要添加原来的物品
                if (goodsInfoArr != null)
                {
                    // New-year entries come first, then the regular ones: new-year "a|b" with
                    // regular "c" gives [a, b, c].
                    List<string> tempList = new List<string>(goodsInfoArr);
                    if (!string.IsNullOrEmpty(goodsInfoStr))
                    {
                        string[] tempStrArr = goodsInfoStr.Split('|');
                        if (tempStrArr != null && tempStrArr.Length > 0)
                        {
                            for (int i = 0; i < tempStrArr.Length; i++)
                            {
                                tempList.Add(tempStrArr[i]);
                            }
                        }
                        goodsInfoArr = tempList.ToArray();
                    }
                }
                else if (!string.IsNullOrEmpty(goodsInfoStr))
                {
                    goodsInfoArr = goodsInfoStr.Split('|');
                }

                if (goodsInfoArr == null || goodsInfoArr.Length <= 0)
                {
                    break;
                }

                for (int i = 0; i < goodsInfoArr.Length; i++)
                {
                    // Fields by index: [0] goods id, [3] enhance level, [4] binding, optional [5]
                    // advancement count and optional [6] star level (-1 when missing). Fields 3
                    // and 4 are read directly, so each entry needs at least five fields or the
                    // Convert call throws.
                    string[] tempArr = goodsInfoArr[i].Split(',');
                    if (tempArr.Length > 0)
                    {
                        //物品id
                        int goodsId = System.Convert.ToInt32(tempArr[0]);
                        //强化等级
                        int intensifyLevel = System.Convert.ToInt32(tempArr[3]);
                        //绑定绑定
                        int isBinding = Convert.ToInt32(tempArr[4]);

                        int starLevel = -1;
                        if (tempArr.Length > 6)
                            starLevel = System.Convert.ToInt32(tempArr[6]);
                        int equipJinJieCount = 0;
                        if (tempArr.Length > 5)
                            equipJinJieCount = System.Convert.ToInt32(tempArr[5]);
                        // The dummy goods is marked identified so icons and tips show it as
                        // identified.
                        GoodsData gd = GoodsManager.GetDummyGoodsDataMu(goodsId, intensifyLevel, isBinding, starLevel, equipJinJieCount, 0, 0, 0);
                        //是否已识别
                        gd.nIdentified = 1;
                        // Dig type 1 fills the pet list with the goods built above. Types 2 and 3
                        // rebuild theirs from the whole entry string with GetDummyGoodsData.
                        if (vo.ID == 1)
                        {
                            awardGoodIds.Add(gd);
                        }
                        else if (vo.ID == 2)
                        {
                            gd = GoodsManager.GetDummyGoodsData(goodsInfoArr[i]);
                            dragonAwardGoodIds.Add(gd);
                        }
                        else if (vo.ID == 3)
                        {
                            gd = GoodsManager.GetDummyGoodsData(goodsInfoArr[i]);
                            shiPinAwardGoodsIds.Add(gd);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the selected pool to the whole window: scene and cameras, background, animations,
    /// award strip, title, red point, draw button label and money.
    /// </summary>
    void RefreshCurUI()
    {
        // The rebate labels exist only under this check, because OnUILoadFinish creates go, go1
        // and go2 under the same condition.
        if (Context.IsTaiWan)
        {
            RefreshCurUI_Zhekou();
        }
        RefreshCenterItem();
        // The gray base is shown only for the dragon pool.
        m_DiBian_Gray.SetActive(baoZangType == BaoType.EquipItem);
        if (null != mShiPinChouJiangEffect)
        {
            mShiPinChouJiangEffect.SetActive(false);
        }
        // Dragon shows the 3D dragon scene and hides the main UI. Pet and ShiPin destroy that
        // scene, hide the UI scene root and refresh the cameras.
        if (baoZangType == BaoType.EquipItem)
        {
            UISceneManager.Instance.ShowDragonUIScene();
            UISceneManager.Instance.UIShadowCaster.SetActive(false);
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible = false;
        }
        else if (baoZangType == BaoType.Pet)
        {
            UISceneManager.Instance.DestroyDragonUIScene();
            UISceneManager.Instance.ShowUIScene(false);
            if (UIManage.GetInstance().MainCamera != null)
            {
                UIManage.GetInstance().RefreshCameras(false);
            }
            if (UISceneManager.Instance.SceneRoot != null)
            {
                UISceneManager.Instance.SceneRoot.SetActive(false);
            }
            UISceneManager.Instance.UIShadowCaster.SetActive(false);
        }
        else if (baoZangType == BaoType.ShiPin)
        {
            UISceneManager.Instance.DestroyDragonUIScene();
            UISceneManager.Instance.ShowUIScene(false);
            if (UIManage.GetInstance().MainCamera != null)
            {
                UIManage.GetInstance().RefreshCameras(false);
            }
            if (UISceneManager.Instance.SceneRoot != null)
            {
                UISceneManager.Instance.SceneRoot.SetActive(false);
            }
            UISceneManager.Instance.UIShadowCaster.SetActive(false);
        }

        // Every BaoType value passes this test, so the top-right widgets are shown after every
        // refresh.
        m_RightUp.SetActive(baoZangType == BaoType.Pet || baoZangType == BaoType.EquipItem || baoZangType == BaoType.ShiPin);
        m_bak.SetActive(baoZangType == BaoType.Pet);
        m_ziTip.SetActive(baoZangType == BaoType.Pet);
        m_backs.SetActive(baoZangType == BaoType.Pet);
        // The ShiPin background exists only after the ShiPin pool has been chosen once.
        if (null != mRealShiPinBack)
        {
            mRealShiPinBack.SetActive(baoZangType == BaoType.ShiPin);
        }
        // The pet effects are turned off when leaving the pet pool; choosing Pet turns them on in
        // its own click handler.
        if (baoZangType == BaoType.EquipItem || baoZangType == BaoType.ShiPin)
        {
            PlayPetAnim(0, false);
            PlayPetAnim(1, false);
        }

        if (baoZangType == BaoType.Pet)
        {
            RefreshPetAwardInfo();
        }
        else if (baoZangType == BaoType.EquipItem)
        {
            RefreshDragonAwardInfo();
        }
        else if (baoZangType == BaoType.ShiPin)
        {
            RefreshShiPinAwardInfo();
        }

        SetPublicUITitle();

        RefreshRedPoint();

        RefreshBtnLabel();

        RefreshMoney();

        // The currency sprite is set to the same name for every pool.
        m_ZuanShiSprite.spriteName = JULONGB;
    }

    /// <summary>
    /// Selects the dragon pool and then refreshes the whole window.
    /// </summary>
    void Ondelong1Click(GameObject go)
    {
        // With the parameter gate on, re-clicking the selected pool returns early unless the
        // storage window is open.
        if (isOptimizationCode)
        {
            BaoZangLogic uiBaoZangLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().
                GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_DragonCangku) as BaoZangLogic;
            if (uiBaoZangLogic == null || !uiBaoZangLogic.isOpen())
            {
                if (baoZangType == BaoType.EquipItem) { return; }
            }
        }

        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenDragonTreasure");
        // isChou is cleared only when the pool actually changes, so a pending draw in the same
        // pool is kept.
        if (baoZangType != BaoType.EquipItem)
        {
            isChou = false;
        }
        baoZangType = BaoType.EquipItem;
        // The dragon double window is requested on each selection; HandleTicks updates the badge
        // when the reply arrives.
        RequestDoubleAwardTime(1);
        m_huodong_deng2.SetActive(false);
        m_huodong_deng1.SetActive(true);
        m_huodong_ShiPin.SetActive(false);
        SetBtnSpriteName(m_shiPinDelong, DARK_SPR_NAME);
        SetBtnSpriteName(m_delong2, DARK_SPR_NAME);
        SetBtnSpriteName(m_delong1, LIGHT_SPR_NAME);
        m_Right.SetActive(true);
        // The storage window is closed when a pool is chosen, because it shares the right side
        // with the draw controls.
        if (petBaoLogic != null && petBaoLogic.isOpen())
        {
            petBaoLogic.Close();
        }

        RefreshCurUI();
    }


    /// <summary>
    /// Selects the pet pool, starts the opening effect and asks for the pet double window.
    /// </summary>
    void Ondelong2Click(GameObject go)
    {
        if (isOptimizationCode)
        {
            BaoZangLogic uiBaoZangLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().
                GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_DragonCangku) as BaoZangLogic;
            if (uiBaoZangLogic == null || !uiBaoZangLogic.isOpen())
            {
                if (baoZangType == BaoType.Pet) { return; }
            }
        }

        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenTreasure");
        //精灵宝藏
        if (baoZangType != BaoType.Pet)
        {
            isChou = false;
        }

        RequestDoubleAwardTime(2);
        baoZangType = BaoType.Pet;
        PlayPetAnim(0, true);
        PlayPetAnim(1, false);
        m_huodong_ShiPin.SetActive(false);
        m_huodong_deng2.SetActive(true);
        m_huodong_deng1.SetActive(false);
        SetBtnSpriteName(m_shiPinDelong, DARK_SPR_NAME);
        SetBtnSpriteName(m_delong2, LIGHT_SPR_NAME);
        SetBtnSpriteName(m_delong1, DARK_SPR_NAME);
        m_Right.SetActive(true);
        if (petBaoLogic != null && petBaoLogic.isOpen())
        {
            petBaoLogic.Close();
        }
        RefreshCurUI();
    }

    /// <summary>
    /// Selects the ShiPin pool and asks for its state with type 3, which sends the binary info
    /// request.
    /// </summary>
    void OnShiPinDelongClick(GameObject obj)
    {
        if (isOptimizationCode)
        {
            BaoZangLogic uiBaoZangLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().
                GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_DragonCangku) as BaoZangLogic;
            if (uiBaoZangLogic == null || !uiBaoZangLogic.isOpen())
            {
                if (baoZangType == BaoType.ShiPin) { return; }
            }
        }
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenTreasure");

        if (baoZangType != BaoType.ShiPin)
        {
            isChou = false;
        }

        RequestDoubleAwardTime(3);
        baoZangType = BaoType.ShiPin;
        m_huodong_ShiPin.SetActive(true);
        m_huodong_deng2.SetActive(false);
        m_huodong_deng1.SetActive(false);
        SetBtnSpriteName(m_shiPinDelong, LIGHT_SPR_NAME);
        SetBtnSpriteName(m_delong2, DARK_SPR_NAME);
        SetBtnSpriteName(m_delong1, DARK_SPR_NAME);
        m_Right.SetActive(true);
        if (petBaoLogic != null && petBaoLogic.isOpen())
        {
            petBaoLogic.Close();
        }
        // The ShiPin background is cloned from m_ShiPinBack under m_Right only once and reused
        // afterwards. Its first child is the draw effect whose animators PlayAnim restarts.
        if (null == mRealShiPinBack)
        {
            mRealShiPinBack = NGUITools.AddChild(m_Right, m_ShiPinBack);
            mRealShiPinBack.transform.localPosition = new Vector3(70, 0, 0);
            // Its panel depth is one above the window depth, so the clone draws over the window's
            // own panel.
            mRealShiPinBack.GetComponent<UIPanel>().depth = WindowDepth + 1;
            mShiPinChouJiangEffect = mRealShiPinBack.transform.GetChild(0).gameObject;
            mShiPinAnimator = mShiPinChouJiangEffect.GetComponentsInChildren<Animator>();
        }
        RefreshCurUI();
    }

    private GameObject mRealShiPinBack;
    private GameObject mShiPinChouJiangEffect;
    private Animator[] mShiPinAnimator;

    /// <summary>
    /// Sets the lanterns and button highlights for the dragon or pet pool, shows the draw controls
    /// and closes the storage window; ShiPin is not handled here.
    /// </summary>
    void RefreshDengLongShow()
    {
        if (baoZangType == BaoType.EquipItem)
        {
            m_huodong_deng2.SetActive(false);
            m_huodong_deng1.SetActive(true);
            SetBtnSpriteName(m_delong2, DARK_SPR_NAME);
            SetBtnSpriteName(m_delong1, LIGHT_SPR_NAME);
        }
        else if (baoZangType == BaoType.Pet)
        {
            PlayPetAnim(0, true);
            PlayPetAnim(1, false);
            m_huodong_deng2.SetActive(true);
            m_huodong_deng1.SetActive(false);
            SetBtnSpriteName(m_delong2, LIGHT_SPR_NAME);
            SetBtnSpriteName(m_delong1, DARK_SPR_NAME);
        }

        m_Right.SetActive(true);
        if (petBaoLogic != null && petBaoLogic.isOpen())
        {
            petBaoLogic.Close();
        }
    }

    /// <summary>
    /// Pet reads the DragonChouJiang tip and ShiPin the ShiPinChouJiang tip. The dragon pool has no
    /// tip, so its red point is hidden.
    /// </summary>
    void RefreshRedPoint()
    {
        bool isShow = false;
        ActivityTipItem item = null;
        if (baoZangType == BaoType.Pet)
        {
            item = ActivityTipManager.GetActivityTipItem(ActivityTipTypes.DragonChouJiang);
        }
        else if (baoZangType == BaoType.ShiPin)
        {
            item = ActivityTipManager.GetActivityTipItem(ActivityTipTypes.ShiPinChouJiang);
        }

        if (item != null)
        {
            isShow = item.IsActive;
        }

        Transform t = m_NormalOneBtnBang.transform.FindChild("RedPoint");
        if (t != null) t.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Storage view: hides the lanterns and draw controls, clears isChou and opens the storage
    /// window instead of choosing a pool.
    /// </summary>
    void Ondelong3Click(GameObject go)
    {
        isChou = false;
        m_huodong_deng1.SetActive(false);
        m_huodong_deng2.SetActive(false);
        m_Right.SetActive(false);
        //宝藏开启背景关闭
        ClosePanel2();
        SetBtnSpriteName(m_delong2, DARK_SPR_NAME);
        SetBtnSpriteName(m_delong1, DARK_SPR_NAME);
        // After TMUITool opens the window, the instance is looked up and opened directly if it is
        // still closed.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_DragonCangku, true, false);
        petBaoLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().
            GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_DragonCangku) as BaoZangLogic;
        if (petBaoLogic != null && petBaoLogic.isOpen() == false)
        {
            petBaoLogic.Open();
        }
        if (petBaoLogic != null && petBaoLogic.isOpen())
        {
            // Passes the pet or ShiPin pool to the storage window; the dragon pool shows nothing
            // extra there.
            if (baoZangType == BaoType.Pet || baoZangType == BaoType.ShiPin)
            {
                petBaoLogic.ShowPetBtn(baoZangType);
            }
        }
        UISceneManager.Instance.DestroyDragonUIScene();
        UISceneManager.Instance.ShowUIScene(false);
        m_biaoTiLab.text = Localization.Get("STR_Backpack_BtnHouse");
    }


    /// <summary>
    /// Bound-currency single draw, blocked on a cross-server map.
    /// </summary>
    void OnNormalOneBtnBangClick(GameObject go)
    {
        if (Global.isKuaFuMap(-1, true))
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), HintMainTextType.All, MainHintLogic.HintIconType.Goods);
            return;
        }

        #region GameEngine
        //绑石不够且 开关开启绑石价格本身不够且(条件到了或者免费时间到了，或者第一次开启)
        if (baoZangType == BaoType.Pet)
        {
            // For the pet pool, low Gold blocks only when the state is known (not None), no free
            // draw is available and the countdown is still positive. During a free draw, low Gold
            // does not matter.
            if (Global.Data.roleData.Gold < costMoney[0]
               && OneTimeType != QiFuOneTimeType.Free && OneTimeType != QiFuOneTimeType.None && RemainTime > 0)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi);
                return;
            }
        }
        else if (baoZangType == BaoType.ShiPin)
        {
            // ShiPin uses the same rule with its own countdown and price.
            if (Global.Data.roleData.Gold < costShiPinMoney[0] && OneTimeType != QiFuOneTimeType.Free && OneTimeType != QiFuOneTimeType.None
                && ShiPinFreeRemainTime > 0)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi);
                return;
            }
        }
        else if (baoZangType == BaoType.EquipItem)
        {
            // A dragRet of -1 marks a free dragon draw, so low Gold blocks only when dragRet is
            // anything else.
            if (dragRet != -1 && Global.Data.roleData.Gold < costDragonMoney[0])
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi);
                return;
            }
        }

        // The currency checks come before this guard, so a pending draw can still bring up the
        // top-up guide.
        if (isChou)
        {
            return;
        }

        //检查精灵背包
        if (!GoodsManager.IsJingLingCangKuAvailable(1))
        {
            // One free storage slot is needed; the hint shows that number.
            Super.HintMainText(StringUtil.substitute(Localization.Get("STR_BAOCANGCANGKUYIMAN4246"), 1), HintMainTextType.All, MainHintLogic.HintIconType.Goods);
            return;
        }

        // baoType 0 and curIndex 1 mark a bound single draw. PlayAnim starts the effect and Update
        // sends the request after the pool's delay.
        baoType = 0;
        //单抽
        curIndex = 1;
        curTime = Time.realtimeSinceStartup;
        isChou = true;
        PlayAnim();
        #endregion
    }

    /// <summary>
    /// Bound ten draw: blocked on a cross-server map, and Gold is always checked against the pool's
    /// [1] price, because no free ten draw exists.
    /// </summary>
    void OnNormalTenBtnBangClick(GameObject go)
    {
        if (Global.isKuaFuMap(-1, true))
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), HintMainTextType.All, MainHintLogic.HintIconType.Goods);
            return;
        }

        #region GameEngine
        //绑石不足
        if (baoZangType == BaoType.Pet)
        {
            if (Global.Data.roleData.Gold < costMoney[1])
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi);
                return;
            }
        }
        else if (baoZangType == BaoType.ShiPin)
        {
            if (Global.Data.roleData.Gold < costShiPinMoney[1])
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi);
                return;
            }
        }
        else if (baoZangType == BaoType.EquipItem)
        {
            if (Global.Data.roleData.Gold < costDragonMoney[1])
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi);
                return;
            }
        }

        // Currency is checked before the pending-draw guard, as in the single draw.
        if (isChou)
        {
            return;
        }

        //检查精灵背包
        if (!GoodsManager.IsJingLingCangKuAvailable(10))
        {
            Super.HintMainText(StringUtil.substitute(Localization.Get("STR_BAOCANGCANGKUYIMAN4246"), 10), HintMainTextType.All, MainHintLogic.HintIconType.Goods);
            return;
        }

        // Sets the pending state before PlayAnim, with baoType 0 and curIndex 2 for a bound ten
        // draw.
        curTime = Time.realtimeSinceStartup;
        isChou = true;
        baoType = 0;
        //10连抽
        curIndex = 2;
        PlayAnim();
        #endregion GameEngine
    }

    /// <summary>
    /// DigMoney single draw checked against the pool's [2] price; when short, a dialog offers the
    /// gift window preset to one draw.
    /// </summary>
    void OnNormalOneBtnClick(GameObject go)
    {
        if (Global.isKuaFuMap(-1, true))
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), HintMainTextType.All, MainHintLogic.HintIconType.Goods);
            return;
        }
        #region GameEngine
        if (Global.Data.roleData.DigMoney < GetCurCostMoney()[2])
        {
            string content = Localization.Get("STR_NINDANGQIANJULONGBI5691");

            // The gift window's count is set only after it has opened.
            TMUITool.MessageBox(content, delegate (GameObject s1)
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_GiftDragon, true, false, param: 0);
                LiBaoDetailUILogic liBao = AldaRix.GameEngine.GameUIFrameLogic.GetInstance()
                    .GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GiftDragon) as LiBaoDetailUILogic;
                if (liBao != null && liBao.isOpen())
                {
                    liBao.SetCurCount(1);
                }
            });
            return;
        }

        if (isChou)
        {
            return;
        }

        //检查精灵背包
        if (!GoodsManager.IsJingLingCangKuAvailable(1))
        {
            Super.HintMainText(StringUtil.substitute(Localization.Get("STR_BAOCANGCANGKUYIMAN4246"), 1), HintMainTextType.All, MainHintLogic.HintIconType.Goods);
            return;
        }

        // Nothing is marked pending until the player confirms; the dialog shows the [2] price.
        TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUJINXINGYICI5692"), delegate (GameObject g)
        {
            curTime = Time.realtimeSinceStartup;
            isChou = true;
            // Pet draws with DigMoney use baoType 2, and the dragon and ShiPin pools use 1.
            if (baoZangType == BaoType.Pet)
            {
                baoType = 2;
            }
            else if (baoZangType == BaoType.EquipItem)
            {
                baoType = 1;
            }
            else if (baoZangType == BaoType.ShiPin)
            {
                baoType = 1;
            }

            //单抽
            curIndex = 1;

            PlayAnim();
        }, null, MsgBoxUILogic.MsgBoxBtnType.IsTen, 122, GetCurCostMoney()[2]);
        #endregion
    }

    /// <summary>
    /// DigMoney ten draw, checked against the [3] price; when short, the gift window opens preset
    /// to ten.
    /// </summary>
    void OnNormalTenBtnClick(GameObject go)
    {
        if (Global.isKuaFuMap(-1, true))
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), HintMainTextType.All, MainHintLogic.HintIconType.Goods);
            return;
        }

        #region GameEngine
        if (Global.Data.roleData.DigMoney < GetCurCostMoney()[3])
        {
            string content = Localization.Get("STR_NINDANGQIANJULONGBI5691");
            TMUITool.MessageBox(content, delegate (GameObject s1)
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_GiftDragon, true, false, param: 0);
                LiBaoDetailUILogic liBao = AldaRix.GameEngine.GameUIFrameLogic.GetInstance()
                    .GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GiftDragon) as LiBaoDetailUILogic;
                if (liBao != null && liBao.isOpen())
                {
                    liBao.SetCurCount(10);
                }
            });
            return;
        }

        if (isChou)
        {
            return;
        }

        //检查精灵背包
        if (!GoodsManager.IsJingLingCangKuAvailable(10))
        {
            Super.HintMainText(StringUtil.substitute(Localization.Get("STR_BAOCANGCANGKUYIMAN4246"), 10), HintMainTextType.All, MainHintLogic.HintIconType.Goods);
            return;
        }

        // The confirmation shows the [3] price, and confirming sets curIndex 2 with the pool's
        // DigMoney baoType.
        TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUJINXINGSHICI5693"), delegate (GameObject g)
        {
            curTime = Time.realtimeSinceStartup;
            isChou = true;
            if (baoZangType == BaoType.Pet)
            {
                baoType = 2;
            }
            else if (baoZangType == BaoType.EquipItem)
            {
                baoType = 1;
            }
            else if (baoZangType == BaoType.ShiPin)
            {
                baoType = 1;
            }
            //10连抽
            curIndex = 2;
            PlayAnim();
        }, null, MsgBoxUILogic.MsgBoxBtnType.IsTen, 122, GetCurCostMoney()[3]);
        #endregion
    }



    /// <summary>
    /// Sends a pending draw once its animation has had time to play, then zeroes curTime so the
    /// request goes out only once per draw.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (baoZangType == BaoType.Pet)
        {
            //抽奖请求一些信息在适当的时机去处理
            if (isChou && curTime > 0 && Time.realtimeSinceStartup - curTime >= 3.5f)
            {
                // Pet waits 3.5 seconds and stops the draw spin just before sending.
                PlayPetAnim(1, false);

                // chouType records whether this draw used the free chance; RefreshPanel2 passes it
                // to the result panel.
                chouType = OneTimeType;
                GameInstance.Game.SpriteExecuteImpetrateCmd(curIndex, baoType, (int)baoZangType);

                curTime = 0;
            }
        }
        else if (baoZangType == BaoType.EquipItem)
        {
            //龙的时间尽量设久一些
            if (isChou && curTime > 0 && Time.realtimeSinceStartup - curTime >= (float)UISceneManager.Instance.dragonAttackAnim - 1.3f)
            {
                // The dragon delay is the attack animation length minus 1.3 seconds; a 5-second
                // animation sends after 3.7 seconds.
                chouType = OneTimeType;
                GameInstance.Game.SpriteExecuteImpetrateCmd(curIndex, baoType, (int)baoZangType);
                curTime = 0;
            }
        }
        else if (baoZangType == BaoType.ShiPin)
        {
            // ShiPin waits 1.5 seconds, then sends the binary dig message.
            if (isChou && curTime > 0 && curTime > 0 && Time.realtimeSinceStartup - curTime >= 1.5f)
            {
                SendShiPinDigMsg();
                chouType = OneTimeType;
                curTime = 0;
            }
        }

        // Every 5 seconds of game time the log is polled and the double badge refreshed, whether
        // or not a draw is pending.
        if (Time.time - lastTime >= 5)
        {
            RequestLog();
            lastTime = Time.time;
            RefreshDoubleAwardTip(0);
        }
    }

    /// <summary>
    /// Clears the pending flag so the next draw can start.
    /// </summary>
    public void ContinueClick()
    {
        isChou = false;
    }

    /// <summary>
    /// Runs every half second until OneTimeType is None, and updates the free countdown and draw
    /// button for the selected pool.
    /// </summary>
    IEnumerator TickProc()
    {
        while (OneTimeType != QiFuOneTimeType.None)
        {
            int remTim = 0;
            if (baoZangType == BaoType.ShiPin)
            {
                // Seconds left are truncated toward zero: 1500 ms gives 1 and -500 ms gives 0. The
                // expired branch therefore runs only once the deadline is at least a full second
                // past.
                remTim = (int)((mShiPinFreeEndTime - Global.GetCorrectLocalTime()) / 1000);
            }
            else
            {
                remTim = (int)((endTime - Global.GetCorrectLocalTime()) / 1000);
            }
            // At 0 the label is emptied, and any positive time is formatted for the pet and ShiPin
            // pools. The dragon pool never shows a countdown.
            if (remTim >= 0)
            {
                if (remTim > 0 && baoZangType != BaoType.EquipItem)
                {
                    m_FreeLab.text = "[7AE47AFF]" + UIHelper.FormatSecs2(remTim) + "[-]" + Localization.Get("STR_HOUMIANFEI5694");
                }
                else
                {
                    m_FreeLab.text = string.Empty;
                }

                // Each tick in this branch sets Zuan, so the free-draw handling in the click
                // checks no longer applies while time remains.
                OneTimeType = QiFuOneTimeType.Zuan;
                if (baoZangType == BaoType.Pet)
                {
                    RefreshPetInfo(remTim);
                }
                else if (baoZangType == BaoType.EquipItem)
                {
                    RefreshDragonInfo();
                }
                else if (baoZangType == BaoType.ShiPin)
                {
                    RefreshShiPinInfo(remTim);
                }
            }
            //处理剩余时间0
            else
            {
                // Once the deadline has passed, the pet and ShiPin pools show the free-draw label
                // and set Free. The dragon pool only refreshes from dragRet.
                if (baoZangType == BaoType.Pet)
                {
                    m_FreeLab.text = string.Empty;
                    RefreshPetInfo(0);
                    if (aTmUIPanel != null && tickProcIEnumerator != null)
                    {
                        aTmUIPanel.StopCoroutine(tickProcIEnumerator);
                    }
                    OneTimeType = QiFuOneTimeType.Free;
                }
                else if (baoZangType == BaoType.ShiPin)
                {
                    m_FreeLab.text = string.Empty;
                    RefreshShiPinInfo(0);
                    if (aTmUIPanel != null && tickProcIEnumerator != null)
                    {
                        aTmUIPanel.StopCoroutine(tickProcIEnumerator);
                    }
                    OneTimeType = QiFuOneTimeType.Free;
                }
                else
                {
                    RefreshDragonInfo();
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Does nothing outside the ShiPin pool. Zero or less shows the free-draw text and hides the
    /// price text and icon; a positive value shows the [0] price.
    /// </summary>
    private void RefreshShiPinInfo(int remainTime)
    {
        if (baoZangType != BaoType.ShiPin)
        {
            return;
        }

        if (remainTime <= 0)
        {
            m_FreeLab.text = string.Empty;
            m_normalOneBangCount.text = Localization.Get("STR_MIANFEIXUNBAO5695");
            m_normalOneBangTxt.gameObject.SetActive(false);
            m_normalOneBangIcon.gameObject.SetActive(false);
        }
        else
        {
            m_normalOneBangCount.text = costShiPinMoney[0].ToString();
            m_normalOneBangTxt.gameObject.SetActive(true);
            m_normalOneBangIcon.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Pet version of the same switch, showing costMoney[0] when the draw is not free.
    /// </summary>
    private void RefreshPetInfo(int remainTime)
    {
        if (baoZangType != BaoType.Pet)
        {
            return;
        }

        if (remainTime <= 0)
        {
            m_FreeLab.text = string.Empty;
            m_normalOneBangCount.text = Localization.Get("STR_MIANFEIXUNBAO5695");
            m_normalOneBangTxt.gameObject.SetActive(false);
            m_normalOneBangIcon.gameObject.SetActive(false);
        }
        else
        {
            m_normalOneBangCount.text = costMoney[0].ToString();
            m_normalOneBangTxt.gameObject.SetActive(true);
            m_normalOneBangIcon.gameObject.SetActive(true);
        }
    }

    //神鼎宝藏永远是绑定石
    private void RefreshDragonInfo()
    {
        // The dragon pool has no countdown, so the label is always emptied; dragRet alone decides
        // between free text and the price.
        m_FreeLab.text = string.Empty;
        if (dragRet == -1)
        {
            m_normalOneBangCount.text = Localization.Get("STR_MIANFEIXUNBAO5695");
            m_normalOneBangTxt.gameObject.SetActive(false);
            m_normalOneBangIcon.gameObject.SetActive(false);
        }
        else
        {
            m_normalOneBangCount.text = costMoney[0].ToString();
            m_normalOneBangTxt.gameObject.SetActive(true);
            m_normalOneBangIcon.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The ShiPin and pet pools pass 0 for a free state and 1 otherwise; the callee only tests for
    /// zero or less, so the real time does not matter here.
    /// </summary>
    void RefreshBtnLabel()
    {
        if (baoZangType == BaoType.EquipItem)
        {
            RefreshDragonInfo();
        }
        else if (baoZangType == BaoType.ShiPin)
        {
            RefreshShiPinInfo(OneTimeType == QiFuOneTimeType.Free || ShiPinFreeRemainTime <= 0 ? 0 : 1);
        }
        else
        {
            RefreshPetInfo(OneTimeType == QiFuOneTimeType.Free || RemainTime <= 0 ? 0 : 1);
        }
    }

    private void LoadLong()
    {
        if (baoZangType == BaoType.EquipItem)
        {
            UISceneManager.Instance.ShowDragonUIScene();
        }
    }

    //显示抽奖结果
    private void RefreshPanel2(bool isDouble = false, int spanType = -1)
    {
        // Results arrive only while the draw controls are visible in the hierarchy; the storage
        // view hides them, so replies arriving then are not shown.
        if (!m_Right.activeInHierarchy)
        {
            return;
        }
        CanChou = false;
        // The result panel is created on first use: the DragonRightLogic window is opened and its
        // panel moved under m_Right as m_Center.
        if (m_Center == null)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_NewDragonUIRight, true, false);
            TMUIModulePanel rightPanel = null;
            DragonRightLogic rightLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().
                GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_NewDragonUIRight) as DragonRightLogic;
            if (rightLogic != null && rightLogic.isOpen())
            {
                rightPanel = rightLogic.aTmUIPanel;
            }
            if (rightPanel != null)
            {
                m_Center = rightPanel.gameObject;
                U3DUtils.AddChild(m_Right, m_Center, false, false);
            }
        }
        // The award sound plays only when the panel becomes visible, not when it refreshes while
        // already shown.
        if (m_Center != null && !m_Center.activeSelf)
        {
            m_Center.SetActive(true);
            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Game_GetAward");
        }
        DragonRightLogic ui = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().
            GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_NewDragonUIRight) as DragonRightLogic;
        if (ui != null && ui.isOpen())
        {
            // Passes the draw state together with the pet and ShiPin price arrays; the result
            // panel's buttons use these values.
            ui.RefreshUI(baoType, isDouble, curIndex, spanType, chouType, dragRet, awardDatas, costShiPinMoney, costMoney);
        }
    }

    /// <summary>
    /// When the base stores OnClose and no OnClickClose exists yet, the handler is moved into
    /// OnClickClose and OnClose cleared. The close button's click handler then calls it.
    /// </summary>
    public override void SetCloseHandle(Action closeAct)
    {
        base.SetCloseHandle(closeAct);
        if (OnClose != null && OnClickClose == null)
        {
            OnClickClose = OnClose;
            OnClose = null;
        }
    }

    /// <summary>
    /// Stores the server's double window and re-evaluates the badge right away; Update then checks
    /// it again every 5 seconds.
    /// </summary>
    public void HandleTicks(long startTick, long endTick, int doubleAwardBaozangType)
    {
        this.startTick = startTick;
        this.endTick = endTick;
        RefreshDoubleAwardTip(doubleAwardBaozangType);
    }

    /// <summary>
    /// Shows or hides the two left-bar double badges, skipping any that are not bound.
    /// </summary>
    public void SetIconIsDouble(bool firstIsDouble, bool secondIsDouble)
    {
        if (m_DoubleObj1 != null)
        {
            m_DoubleObj1.SetActive(firstIsDouble);
        }
        if (m_DoubleObj2 != null)
        {
            m_DoubleObj2.SetActive(secondIsDouble);
        }
    }

    /// <summary>
    /// The setters write the current DigMoney and Gold into the money labels.
    /// </summary>
    public void RefreshMoney()
    {
        ZuanShi = Global.Data.roleData.DigMoney;
        BindZuanShi = Global.Data.roleData.Gold;
    }

    /// <summary>
    /// Stores the dragon draw state, where -1 means free, and updates the single-draw button.
    /// </summary>
    public void RefreshDragonData(int ret)
    {
        dragRet = ret;
        RefreshDragonInfo();
    }

    /// <summary>
    /// Pet free-draw reply. isFirst or a non-positive time shows the free label, but OneTimeType
    /// becomes Free only when isFirst is true and the pet pool is selected.
    /// </summary>
    public void RefreshByServerData(bool isFirst, int remainTime)
    {
        RefreshPetInfo(isFirst || remainTime <= 0 ? 0 : 1);
        if (isFirst && baoZangType == BaoType.Pet)
        {
            OneTimeType = QiFuOneTimeType.Free;
        }
        else
        {
            OneTimeType = QiFuOneTimeType.Zuan;
            m_FreeLab.text = string.Empty;
        }
        // Sets the new deadline before TickProc restarts, so the first tick reads the fresh
        // endTime.
        RemainTime = remainTime;
        // The countdown restarts only while the panel is active and enabled; any running TickProc
        // is stopped first, so only one runs.
        if (aTmUIPanel != null && aTmUIPanel.isActiveAndEnabled)
        {
            if (tickProcIEnumerator != null)
            {
                aTmUIPanel.StopCoroutine(tickProcIEnumerator);
            }
            tickProcIEnumerator = TickProc();
            aTmUIPanel.StartCoroutine(tickProcIEnumerator);
        }
    }

    private void SetPublicUITitle()
    {
        if (baoZangType == BaoType.Pet)
        {
            m_biaoTiLab.text = Localization.Get("STR_JINGLINGBAOCANG5700");
        }
        else if (baoZangType == BaoType.EquipItem)
        {
            m_biaoTiLab.text = Localization.Get("STR_JULONGBAOCANG294");
        }
        else if (baoZangType == BaoType.ShiPin)
        {
            m_biaoTiLab.text = Localization.Get("STR_SHIPINBAOCANG348");
        }
    }

    /// <summary>
    /// Pet and dragon draw reply. After a free draw, or when dragRet is -1, the draw state is asked
    /// for again so the countdown and button stay current.
    /// </summary>
    public void HandleChouBack(int qiFuType, List<long> goodsStr, int spanType, List<int> goodsCount, bool isDouble = false)
    {
        if (OneTimeType == QiFuOneTimeType.Free || dragRet == -1)
        {
            GameInstance.Game.SpriteQueryImpetrateInfoCmd();
        }
        RequestLog();
        if (awardDatas == null)
        {
            awardDatas = new List<GoodsData>();
        }
        // The previous result is cleared before the pool check, so a reply for another pool leaves
        // awardDatas empty and shows nothing.
        awardDatas.Clear();
        if (spanType != (int)baoZangType)
        {
            return;
        }
        if (goodsStr == null)
        {
            return;
        }
        for (int i = 0; i < goodsStr.Count; i++)
        {
            // Each id is looked up first in the JinDan goods list, then with no list; ids found in
            // neither are skipped.
            GoodsData goodsData = GoodsManager.GetGoodsDataByDbID(goodsStr[i], Global.Data.JinDanGoodsDataList);
            if (goodsData == null)
            {
                goodsData = GoodsManager.GetGoodsDataByDbID(goodsStr[i], null);
            }
            if (goodsData != null)
            {
                GoodsData award = goodsData.Clone();
                // Counts are matched to ids by position i, so a skipped id does not shift the
                // counts of later goods. A missing count keeps the cloned goods' own count.
                if (goodsCount != null && goodsCount.Count > i)
                {
                    award.GCount = goodsCount[i];
                }
                awardDatas.Add(award);
            }
        }
        RefreshPanel2(isDouble, spanType);
    }

    /// <summary>
    /// Builds the marquee text from every log entry; an empty or null list leaves the previous text
    /// in place.
    /// </summary>
    public void AddLog(List<DigLog> logList)
    {
        if (logList == null || logList.Count <= 0)
        {
            return;
        }
        string logText = string.Empty;
        for (int i = 0; i < logList.Count; i++)
        {
            logText += GetStrByDigLog(logList[i]);
            if (i != 1)
            {
                logText += "\n";
            }
        }
        m_newTip.text = logText;
    }

    /// <summary>
    /// Formats one entry as the masked name, a localized verb and the goods title in its quality
    /// color with the count. Goods missing from the GoodVO table, or a null entry, give an empty
    /// string.
    /// </summary>
    private string GetStrByDigLog(DigLog log)
    {
        string str = string.Empty;
        if (log == null)
        {
            return str;
        }
        GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(log.goodsId);
        if (goodVo != null)
        {
            int quality = goodVo.GoodsQuality;
            string color = GoodsManager.GetGoodsQualityColor(quality);
            str = "[8dacc8]" + SplitName(log.roleName) + Localization.Get("STR_HUODE5701") + color + "][" + goodVo.Title + "][-] X" + log.count + "[-]";
        }
        return str;
    }

    //隐藏名字中间的字符
    private string SplitName(string name)
    {
        // The name must not be null. One character stays as it is, "ab" becomes "a*", and "abcd"
        // becomes "a**d", keeping only the first and last characters.
        string result = name;
        int len = name.Length;
        if (len == 2)
        {
            result = name[0] + "*";
        }
        else if (len >= 3)
        {
            string stars = string.Empty;
            for (int i = 0; i < len - 2; i++)
            {
                stars += "*";
            }
            result = name[0] + stars + name[len - 1];
        }
        return result;
    }

    /// <summary>
    /// ShiPin state reply. It stores the data for the multiplier checks, sets the free-draw
    /// deadline, updates the button and restarts TickProc.
    /// </summary>
    public void ProcessShiPinData(STTOO_GetInfo_Ret data)
    {
        if (data == null)
        {
            return;
        }
        mSTTOO_GetInfo_Ret = data;
        ShiPinFreeRemainTime = data.nTimeToNextFreeChance;
        // A free chance, or a non-positive wait, shows the free label; OneTimeType becomes Free
        // only when the ShiPin pool is selected.
        RefreshShiPinInfo(data.bHaveFreeOneDigChance || ShiPinFreeRemainTime <= 0 ? 0 : 1);
        if (data.bHaveFreeOneDigChance && baoZangType == BaoType.ShiPin)
        {
            OneTimeType = QiFuOneTimeType.Free;
        }
        else
        {
            OneTimeType = QiFuOneTimeType.Zuan;
            m_FreeLab.text = string.Empty;
        }
        // As with the pet reply, TickProc restarts only on an active and enabled panel, after
        // stopping any earlier run.
        if (aTmUIPanel != null && aTmUIPanel.isActiveAndEnabled)
        {
            if (tickProcIEnumerator != null)
            {
                aTmUIPanel.StopCoroutine(tickProcIEnumerator);
            }
            tickProcIEnumerator = TickProc();
            aTmUIPanel.StartCoroutine(tickProcIEnumerator);
        }
        RefreshShiPinMultiTime();
    }

    /// <summary>
    /// ShiPin draw reply: after a free draw the state is requested again, and the log is always
    /// refreshed.
    /// </summary>
    public void ProcessShiPinDigAward(STTOO_DIG_RET data)
    {
        if (OneTimeType == QiFuOneTimeType.Free)
        {
            RequestDoubleAwardTime(3);
        }
        RequestLog();
        if (awardDatas == null)
        {
            awardDatas = new List<GoodsData>();
        }
        // Cleared before the pool check, as in HandleChouBack, so a reply received after leaving
        // the ShiPin pool shows nothing.
        awardDatas.Clear();
        if (baoZangType != BaoType.ShiPin)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        for (int i = 0; i < data.ltDigAwardItemDBID.Count; i++)
        {
            GoodsData goodsData = GoodsManager.GetGoodsDataByDbID(data.ltDigAwardItemDBID[i], Global.Data.JinDanGoodsDataList);
            if (goodsData == null)
            {
                goodsData = GoodsManager.GetGoodsDataByDbID(data.ltDigAwardItemDBID[i], null);
            }
            if (goodsData != null)
            {
                awardDatas.Add(goodsData.Clone());
            }
        }
        // The double flag comes from the reply, and the span type is fixed at 3.
        RefreshPanel2(data.bIsDouble, 3);
    }

    private void SendShiPinDigMsg()
    {
        STTOO_DIG dig = new STTOO_DIG();
        // Sends the currency kind and draw count set by the click that started the draw: 1 for
        // single, 2 for ten.
        dig.nDigMoneyType = baoType;
        dig.nDigTimes = curIndex;
        byte[] bytes = DataHelperEx.ObjectToBytes<STTOO_DIG>(dig);
        SendMessage(TCPGameServerCmds.CMD_CTOS_TTOO_DIG, bytes);
    }

    /// <summary>
    /// Shows the multiplier from the last stored ShiPin state while its window is open; otherwise
    /// hides the double banner and restores base points.
    /// </summary>
    private void RefreshShiPinMultiTime()
    {
        if (IsShiPinMultiTime())
        {
            SetShiPinIsMulti(true, mSTTOO_GetInfo_Ret.fMultipValue);
        }
        else
        {
            m_DoubleObj.SetActive(false);
            SetShiPinIsMulti(false, 0);
        }
    }

    private bool IsShiPinMultiTime()
    {
        // Both bounds are exclusive and compared against the standard timestamp. It returns false
        // until a ShiPin state has been stored and while the multiplier is disabled.
        long now = Global.GetStandardTimeStamp();
        if (mSTTOO_GetInfo_Ret != null && mSTTOO_GetInfo_Ret.bMultipScore_Enable
            && now > mSTTOO_GetInfo_Ret.nMultipScroe_UnixStamp_StartTime
            && now < mSTTOO_GetInfo_Ret.nMultipScroe_UnixStamp_EndTime)
        {
            return true;
        }
        return false;
    }

    private void SetShiPinIsMulti(bool isDouble, double multi = 0)
    {
        // The ShiPin left-button badge is updated for every pool; the banner and point badges are
        // changed only while ShiPin is selected.
        if (m_DoubleObjShiPin)
        {
            m_DoubleObjShiPin.SetActive(isDouble);
        }
        if (baoZangType != BaoType.ShiPin)
        {
            return;
        }
        m_DoubleObj.SetActive(isDouble);
        if (isDouble)
        {
            // "ShiPinDoubleTime" needs four fields, like DoubleTime, and also moves beginTime; the
            // label is rewritten only when the parameter parses.
            string doubleTimeStr = ConfigSystemParam.GetSystemParamByName("ShiPinDoubleTime");
            if (!string.IsNullOrEmpty(doubleTimeStr))
            {
                string[] strArr = doubleTimeStr.Split(',');
                if (strArr != null && strArr.Length == 4)
                {
                    DateTime start = DateTime.Parse(strArr[2]);
                    DateTime end = DateTime.Parse(strArr[3]);
                    int days = int.Parse(strArr[0]);
                    beginTime = start.AddDays(-1 * days);
                    m_DoubleLab.text = "[7ae47a]" + start.ToString(Localization.Get("STR_NIANYUERI6780")) + "~" + end.ToString(Localization.Get("STR_NIANYUERI6780")) + Localization.Get("STR_SHIYONGJULONGBIXUN259");
                }
            }
            // The badge shows the server's multiplier as a number, so 1.5 gives "x1.5".
            m_GetJiFenOne.transform.GetChild(0).GetComponent<UILabel>().text = "x" + multi;
            m_GetJiFenTen.transform.GetChild(0).GetComponent<UILabel>().text = "x" + multi;
        }
        else
        {
            m_GetJiFenOne.transform.GetChild(0).GetComponent<UILabel>().text = jifenArray[0].ToString();
            m_GetJiFenTen.transform.GetChild(0).GetComponent<UILabel>().text = jifenArray[1].ToString();
        }
    }

    /// <summary>
    /// Goods from the last draw reply, cloned from the stored goods data; retry uses its count to
    /// choose 1 or 10 storage slots.
    /// </summary>
    protected List<GoodsData> awardDatas;
    /// <summary>
    /// 1 for a single draw and 2 for a ten draw; it is sent as the draw count and used to pick cost
    /// indices.
    /// </summary>
    protected int curIndex;

    /// <summary>
    /// Storage window instance; several handlers close it and Ondelong3Click opens it.
    /// </summary>
    BaoZangLogic petBaoLogic;
    /// <summary>
    /// Rebate date label, created only under Context.IsTaiWan in OnUILoadFinish.
    /// </summary>
    GameObject go;
    /// <summary>
    /// Rebate badges on the two ten-draw buttons, created together with go.
    /// </summary>
    GameObject go1, go2;

    /// <summary>
    /// Rebate settings from LoadServerInfo; RefreshCurUI_Zhekou does nothing until this is set.
    /// </summary>
    private HWRebateCfgData mHWRebateCfgData;
    private int _doubleAwardBaoZangType = 0;

    /// <summary>
    /// Free-draw state at the moment the last request went out, passed to the result panel.
    /// </summary>
    private QiFuOneTimeType chouType;
    /// <summary>
    /// Chooses the single or ten-draw box clip and how many star effects play.
    /// </summary>
    private bool isSingle;
    /// <summary>
    /// Dragon draw state from RefreshDragonData; -1 means the single bound draw is free.
    /// </summary>
    private int dragRet;
    /// <summary>
    /// The running TickProc, kept so each server reply can stop it before starting a new one.
    /// </summary>
    private IEnumerator tickProcIEnumerator;
    /// <summary>
    /// Game time of the last log poll; Update polls again after 5 seconds.
    /// </summary>
    private float lastTime;
    /// <summary>
    /// Last ShiPin state, read for the multiplier window and its value.
    /// </summary>
    private STTOO_GetInfo_Ret mSTTOO_GetInfo_Ret;
}
