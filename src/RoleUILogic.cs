/*
 * Drives the full-screen role window, whose four tabs show the role's attributes, let the player
 * spend free stat points, and use two kinds of stat-raising goods on the GuoShi and element GuoShi
 * tabs. GetComponenet binds every widget and click handler once per load, OnUILoadFinish fills the
 * current tab, and OnSelectBtn, keyed by selectTag, rebuilds whichever tab is shown; RefreshUI and
 * the other public Refresh methods are the entry points used when role data or server answers
 * change. Point allocation keeps pending per-stat counts in readyJiadianArr until the confirm
 * button sends them, and recommended allocations come from the static
 * EncodingRecommendPointString, which writes static result fields that several senders then
 * transmit. CalcPoint and the wizard mode-switch state are static, so a switch begun here is
 * finished by the static MoNiTuiJianJiaDianLogic, which needs no open window.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using Server.Tools;
using RalroTia;
using UnityEngine;
using Msdk;

/// <summary>
/// Reason passed to RefreshUI; on the two GuoShi tabs only Data causes a rebuild, and on the point
/// tab Data rebuilds while keeping the wash-point popup as it is.
/// </summary>
public enum RefreshUIBecause
{
    Data = 0,
    Baozi = 1,
    EquipShow = 2,
    Forge = 3,
    Notify = 4,
};

/// <summary>
/// Window logic object; the widget lookups (GetGameObject, GetLabel and the rest), the open state,
/// the aTmUIPanel that runs coroutines and the per-frame Update hook are not declared here and are
/// used as inherited members.
/// </summary>
public class RoleUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the answer to a reset of the attribute points reaches the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The first field of the reply is the result code that NotifyResult turns into a hint;
        // NotifyResult also re-enables the wash-point button that was disabled when the request
        // was sent.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_CLEARPOINT, e => NotifyResult(Global.SafeConvertToInt32(e.fields[0])));
    }

    #region Constanct
    /// <summary>
    /// Names of child objects looked up under the loaded UI by GetComponenet; a name that does not
    /// match the UI leaves the matching field null.
    /// </summary>
    private const string RightAnchor = "RightAnchor";
    private const string ShuXingBtn = "ShuXingBtn";
    private const string JiaDianBtn = "JiaDianBtn";
    private const string GuoShiBtn = "GuoShiBtn";
    private const string ShuXingPanel = "ShuXingPanel";
    private const string ClearBtn = "ClearBtn";
    private const string DetailBtn = "DetailBtn";
    private const string DetailShowBtn = "DetailShowBtn";
    private const string BasicBtn = "BasicBtn";
    private const string combatvalue = "combatvalue";
    private const string PeiOuValue = "PeiOuValue";
    private const string PKValue = "PKValue";
    private const string BasicPropertyPanel = "BasicPropertyPanel";
    private const string DetailPropertyPanel = "DetailPropertyPanel";
    private const string Down = "Down";
    private const string Items = "Items";
    private const string LevelValue = "LevelValue";
    private const string LevelBar = "LevelBar";
    private const string basicPropertyItem = "basicPropertyItem";
    private const string DetailedPropertyItem = "DetailedPropertyItem";
    private const string Role3DModal = "Role3DModal";
    private const string Name_Label = "Name_Label";
    private const string Item1 = "Item1";
    private const string Item2 = "Item2";
    private const string effect = "effect";
    private const string anim = "anim";
    private const string Up = "Up";

    private const string AddPointPanel = "AddPointPanel";
    private const string ClearPoint = "ClearPoint";
    private const string tuijianAdd = "tuijianAdd";
    private const string PointItem = "PointItem";
    private const string AddPointItem = "AddPointItem";
    private const string AutoAddPoint = "AutoAddPoint";
    private const string n_MoJianShiRoot = "MoJianShiRoot";
    private const string PropertyGrid = "PropertyGrid";
    private const string PointPropertyGrid = "PointPropertyGrid";

    private const string lastPointValue = "lastPointValue";
    private const string ClearPointTipPanel = "ClearPointTipPanel";
    private const string RightPart_Tip = "RightPart_Tip";
    protected const string n_ZhuanZhiImg = "ZhuanZhiImg";
    protected const string n_ZhuanZhiTable = "ZhuanZhiTable";
    private const string Exp = "Exp";
    protected const string n_GridIcons = "GridIcons";
    protected const string n_ChangeOccupationIcon = "ChangeOccupationIcon";
    protected const string n_YSGuard_Icon = "YSGuard_Icon";//元素守护
    protected const string n_Level_Label = "Level_Label";
    #endregion
    #region Widget
    /// <summary>
    /// Widget references, all filled once by GetComponenet when the UI loads; the GuoShi-tab ones
    /// live under m_GuoShiPartUI and the point-tab ones under m_AddPointPanel.
    /// </summary>
    private GameObject m_GuoShiRedPoint;
    protected GameObject m_YSGuoShiRedPoint;
    private GameObject m_RightAnchor;
    private GameObject m_ShuXingBtn;
    private GameObject m_JiaDianBtn;
    private GameObject m_GuoShiBtn;

    protected GameObject m_YSGuoShiBtn;

    private GameObject m_ShuXingPanel;
    private TMButton m_ClearBtn;
    private TMButton m_DetailBtn;
    private TMButton m_DetailShowBtn;
    private TMButton m_BasicBtn;
    private UILabel m_combatvalue;
    private UILabel m_PeiOuValue;
    private UILabel m_PKValue;
    private GameObject m_BasicPropertyPanel;
    private GameObject m_DetailPropertyPanel;
    private UIGrid m_Down;
    private UIGrid m_Items;
    private UIGrid m_Up;
    private UILabel m_LevelValue;
    private UISlider m_LevelBar;
    private UILabel m_Exp;
    private GameObject m_Item1;
    private GameObject m_Item2;
    private GameObject m_effect;
    protected ShowNetImage m_ZhuanZhiImg;
    protected UITable m_ZhuanZhiTable;
    protected GameObject m_LunchFromCenterParent;
    private LunchFromGameCenterComponent m_LunchCenter;
    protected GameObject m_TencentVedioVIPParent;
    private LunchFromGameCenterComponent m_TencentVideoLunchCenter;
    protected UISprite m_QQVip;
    protected UISprite m_TencentVedioVip;
    /// <summary>
    /// 3D preview of the role; ShowProperty loads the model only when it has no target yet.
    /// </summary>
    private Modal3DShow RoleModal;
    private AutomaticResetTweenToBeginning m_AutomaticResetTweenToBeginning;
    private UILabel m_Name_Label;
    private GameObject m_DetailedPropertyItem;
    private GameObject m_basicPropertyItem;
    private TweenPosition m_anim;
    private GameObject m_AddPointPanel;

    private GameObject m_GuoShiPartUI;
    private GameObject m_AttributePanel;

    protected GameObject m_YSGuoShiPartUI;

    private UIButton m_ClearPoint;
    private UIButton m_tuijianAdd;
    private GameObject m_PointItem;
    private GameObject m_AddPointItem;
    private GameObject m_MoJianShiRoot;
    private UIToggle m_AutoAddPoint;
    private UIGrid m_PropertyGrid;
    private UIGrid m_PointPropertyGrid;
    private UILabel m_lastPointValue;
    private GameObject m_ClearPointTipPanel;
    /// <summary>
    /// Popup component shown before a point wash; its WashPointReqeust callback is replaced on each
    /// wash click so it captures the fee computed for that click.
    /// </summary>
    private WashPointPart washPointPart;

    private GameObject m_RemovePKNumPanel;
    private UILabel m_Remain_Label;

    private TMButton m_RemovePKNumAll_Button;
    private TMButton m_CloseRemovePK_Button;
    private TMButton m_BoomIconButton;
    private GameObject m_ClearPKReduceData;
    private UILabel m_ClearPKNeedNum;
    private GameObject m_AddPointHongDian;
    private GameObject m_FruittHongDian;
    private GameObject m_TuiJianAddPointHongDian;

    private GameObject m_RightPart_Tip;

    private UISprite m_YunShiIcon;
    private UILabel m_YunShiName;
    private GameObject m_Yunshi;
    private UILabel m_ShiMingZhiLabel;
    private UILabel m_meilizhi;

    private TMButton m_GetBtn;
    private UILabel m_TiShiLb;
    protected GameObject m_YSGuoShiPropertyItem;
    protected UIGrid m_YSGuoShiPropertyGrid;
    private const string n_GetBtn = "GetBtn";
    private const string n_TiShiLb = "TiShiLb";
    protected const string n_YSGuoShiPropertyItem = "YSGuoShiPropertyItem";
    protected const string n_YSGuoShiPropertyGrid = "YSGuoShiPropertyGrid";

    private UILabel m_LiLiangItemCount;
    private UILabel m_MinJieItemCount;
    private UILabel m_ShengMingItemCount;
    private UILabel m_ZhiLiItemCount;

    private GameObject m_GuoShiLiLiangItem;
    private GameObject m_GuoShiMinJieItem;
    private GameObject m_GuoShiShengMingItem;
    private GameObject m_GuoShiZhiLiItem;

    protected GameObject m_YSGuoShiItem;
    protected GameObject m_YSGuoShiGrid;

    /// <summary>
    /// One MiJiItem per goods id in YSGuoShiArr, created in GetComponenet; each item's GameObject
    /// name is its goods id, which InitYSMiJiStr parses back.
    /// </summary>
    private List<MiJiItem> itemYSGuoShiList = new List<MiJiItem>();
    protected UIGrid m_GridIcons;
    protected TMButton m_ChangeOccupationIcon;
    protected UISprite m_YSGuard_Icon;
    protected UILabel m_Level_Label;

    private UIGrid m_UpGuoShi;
    #endregion

    private const string GuoShiRedPoint = "GuoShiRedPoint";
    protected const string n_YSGuoShiRedPoint = "YSGuoShiRedPoint";
    private const string GuoShiPartUI = "GuoShiPartUI";

    private const string n_LiLiangItemCount = "LiLiangItemCount";
    private const string n_MinJieItemCount = "MinJieItemCount";
    private const string n_ShengMingItemCount = "ShengMingItemCount";
    private const string n_ZhiLiItemCount = "ZhiLiItemCount";

    private const string n_GuoShiLiLiangItem = "GuoShiLiLiangItem";
    private const string n_GuoShiMinJieItem = "GuoShiMinJieItem";
    private const string n_GuoShiShengMingItem = "GuoShiShengMingItem";
    private const string n_GuoShiZhiLiItem = "GuoShiZhiLiItem";

    private const string AddPointHongDian = "AddPointHongDian";
    private const string FruittHongDian = "FruittHongDian";
    private const string TuiJianAddPointHongDian = "TuiJianAddPointHongDian";

    private const string n_UpGuoShi = "UpGuoShi";

    private const string YunShiIcon = "YunShiIcon";
    private const string YunShiName = "YunShiName";
    private const string Yunshi = "Yunshi";

    private const string ShiMingZhiLabel = "ShiMingZhiLabel";
    private const string meilizhi = "meilizhi";

    protected const string n_YSGuoShiBtn = "YSGuoShiBtn";

    protected const string n_YSGuoShiPartUI = "YSGuoShiPartUI";

    protected const string n_YSGuoShiItem = "YSGuoShiItem";
    protected const string n_YSGuoShiGrid = "YSGuoShiGrid";

    /// <summary>
    /// The four GuoShi-tab items; their _ID, CurVal and MaxVal are set by LiLiang, MinJie, ZhiLi
    /// and ShengMing each time the tab is shown, and the handlers wired in InitGuoShiPart read
    /// them.
    /// </summary>
    private MiJiItem _LiLangItem;
    private MiJiItem _MinJieItem;
    private MiJiItem _ShengMingItem;
    private MiJiItem _ZhiLiItem;

    /// <summary>
    /// True while a use button is held down; click handlers ignore clicks and SetPressState ignores
    /// new presses until ForceStopPress clears it.
    /// </summary>
    private bool _isCounting = false;
    /// <summary>
    /// Seconds the current hold has lasted; Update only starts advancing the timer counter once
    /// this reaches 1.5.
    /// </summary>
    private float _timeDelta = 0;
    /// <summary>
    /// Goods consumed locally during the hold; sent in one request when the press ends.
    /// </summary>
    private int _useGuoShiCount = 0;
    /// <summary>
    /// Created on the first press with the 0.1 second interval and kept for reuse; only Update
    /// advances it.
    /// </summary>
    private TimerCounter _timerCounter = null;
    /// <summary>
    /// Item and count label of the button being held, captured when the press starts and used by
    /// each tick.
    /// </summary>
    private MiJiItem _curPressItem;
    private UILabel _curPressItemCount;
    /// <summary>
    /// Owned count of the held item, counted down per tick so the hold stops when it reaches zero.
    /// </summary>
    private int _totalItemCount = 0;

    private const int _adderPerTime = 1;
    private const float _timeInterval = 0.1f;

    private const string RemovePKNumPanel = "RemovePKNumPanel";
    private const string Remain_Label = "Remain_Label";
    private const string ClearPKReduceData = "ClearPKReduceData";
    private const string RemovePKNumAll_Button = "RemovePKNumAll_Button";
    private const string AttributePanel = "AttributePanel";
    protected const string n_AttributeLabel = "AttributeLabel";
    protected const string n_AttributeTop = "AttributeTop";
    protected const string n_AttributeBg = "AttributeBg";
    protected const string n_AttributeGrid = "AttributeGrid";

    private const int MaxPKValue = 1000;
    
    /// <summary>
    /// Index of the shown tab: 0 attributes, 1 points, 2 GuoShi, 3 element GuoShi, matching the
    /// tabList order and the OnSelectBtn switch; Reset sets it back to 0.
    /// </summary>
    private int selectTag = 0;
    #region Static Var

    /// <summary>
    /// Number of pending points the confirm request will spend; _requestJiaDianHandler only sends
    /// when it is between 1 and the free points.
    /// </summary>
    private int readyJiadianCount = 0;
    /// <summary>
    /// Clamped value for a stat when a requested amount exceeds the free points; see TryAddPoint.
    /// </summary>
    private int LeftPoint = 0;
    /// <summary>
    /// Tab roots in the order attributes, points, GuoShi, element GuoShi; SwicthTab relies on this
    /// order to pick the panel to animate.
    /// </summary>
    private List<GameObject> tabList = new List<GameObject>();
    /// <summary>
    /// ExtProp id to display text for the attribute tab, rebuilt by LoadStaticInfo each time the
    /// tab is shown.
    /// </summary>
    private Dictionary<int, string> basicProsDir = new Dictionary<int, string>();
    private Dictionary<int, string> detailProsDir = new Dictionary<int, string>();
    /// <summary>
    /// ExtProp id to text of the derived attributes shown on the point tab, rebuilt by
    /// LoadJiaDianProperty.
    /// </summary>
    private Dictionary<int, string> addPointProsDir = new Dictionary<int, string>();
    /// <summary>
    /// Stat index 0 to 3 to current value text, rebuilt by LoadAddPoint; ShowAddPoint only uses its
    /// keys to create or rename the four point items.
    /// </summary>
    private Dictionary<int, string> newAddPointDir = new Dictionary<int, string>();
    /// <summary>
    /// Pending extra points per stat index: 0 strength, 1 intelligence, 2 dexterity, 3
    /// constitution, the order SpriteRecommendPoint receives them in. Reset sets it to null and
    /// InitializeComponent makes a fresh one.
    /// </summary>
    private int[] readyJiadianArr = new int[4];
    /// <summary>
    /// Point item per stat index, filled once by SetAddPointItem; every lookup of a point item goes
    /// through this map rather than the grid's children.
    /// </summary>
    private AldaRix.Common.DictionaryView<int, AddPointItem> pointItemDir = new AldaRix.Common.DictionaryView<int, AddPointItem>();

    /// <summary>
    /// Free points left after the last TryAddPoint; a negative value means the request asked for
    /// more than was free.
    /// </summary>
    private int tryHavePoint = -1;
    /// <summary>
    /// True while a pending allocation is previewed; the wash and recommend buttons then act as
    /// cancel and confirm. Only SetAddPointNormal changes it.
    /// </summary>
    private bool IsNormalAdd = false;

    /// <summary>
    /// Result of the last EncodingRecommendPointString call; static so the static senders can read
    /// them after it returns.
    /// </summary>
    private static int addStrengthPoint;
    private static int addIntelligencePoint;
    private static int addDexterityPoint;
    private static int addConstitutionPoint;
    private ZhuanShengAddPointVO ZhuanShengAddPointVO;
    #endregion
    /// <summary>
    /// Goods ids of the element GuoShi items, in display order; one item is cloned per id.
    /// </summary>
    private int[] YSGuoShiArr = new int[] { 6408, 6409, 6410, 6411, 6412, 6414, 6415, 6418, 6416, 6417 };
    /// <summary>
    /// Row ids for the element GuoShi attribute list; each row shows the name and values of id+1
    /// and id+2, see ShowBasicPropertyItemForYSGuoShi.
    /// </summary>
    private int[] YSAttributeArr = new int[] { 119, 122, 130, 133, 141, 144, 152, 155, 163, 166 };
    /// <summary>
    /// Derived-attribute row per ExtProp id on the point tab, created once and refreshed
    /// afterwards; ShowTryAddAttri finds its rows here.
    /// </summary>
    private Dictionary<int, GameObject> addPointObjDir = new Dictionary<int, GameObject>();
    /// <summary>
    /// Ids already shown as part of a merged min-max element row during one ShowDetailPanel pass,
    /// so the loop skips the partner id.
    /// </summary>
    private List<int> _listShowElementMaxMin = new List<int>();
    /// <summary>
    /// Rows of the attribute tab by ExtProp id, rebuilt with the rows; Add would throw on a
    /// repeated id, so it is cleared before each rebuild.
    /// </summary>
    private Dictionary<int, GameObject> basicDir = new Dictionary<int, GameObject>();
    /// <summary>
    /// Detail rows by id; cleared at the start of ShowDetailPanel.
    /// </summary>
    private Dictionary<int, GameObject> DetailDir = new Dictionary<int, GameObject>();

    /// <summary>
    /// Rows of the GuoShi tab's stat list, rebuilt by ShowBasicPropertyForGuoShi and read by
    /// RefreshDynamicProperyGuoShi.
    /// </summary>
    private Dictionary<int, GameObject> basicDirGuoShi = new Dictionary<int, GameObject>();
    /// <summary>
    /// The same four stats as basicProsDir, filled alongside it for the GuoShi tab.
    /// </summary>
    private Dictionary<int, string> basicProsDirForGuoShi = new Dictionary<int, string>();

    /// <summary>
    /// Element GuoShi rows by id; unlike the other lists these rows are reused rather than rebuilt.
    /// </summary>
    private Dictionary<int, GameObject> basicDirYSGuoShi = new Dictionary<int, GameObject>();

    /// <summary>
    /// Toggle whose check mark is on; SelectMJSToggleGo turns its mark off before marking the next
    /// one.
    /// </summary>
    private GameObject currentSelectQiangXiangItem;
    /// <summary>
    /// The two mode toggles for ZhiYe.Wizard, each tagged with its mode value 0 or 1; stays null
    /// for other occupations.
    /// </summary>
    private GameObject[] allSelectQingXiangItem = null;

    /// <summary>
    /// Ten-second timeout started by a paid mode switch; when it fires it clears the static switch
    /// state, and closeDelayInvoeke stops it early.
    /// </summary>
    private DispatcherTimer dispatherSwitchMjsOcc = null;
    private static bool isInSwitchMJSOccing = false;//正在转换精神 和 斗气,防止弹框中途网络超时导致丢失了点 和 斗气的相互转换命令!!!
    /// <summary>
    /// Mode the pending switch targets, -1 when none; MoNiTuiJianJiaDianLogic computes the
    /// recommendation for this mode.
    /// </summary>
    private static int destMJSOcc = -1;

    private int OnceDiamond = 0;
    private int AllDiamond = 0;

    /// <summary>
    /// Sum of the four stats set by LoadAddPoint, floored at 1.
    /// </summary>
    private double totalPoint = 0;
    /// <summary>
    /// Running DelaySetProItemTxt coroutine, kept so a new run or Reset can stop it first.
    /// </summary>
    private IEnumerator itr;

    /// <summary>
    /// Static per-stat totals and free points written by CalcPoint; EncodingRecommendPointString
    /// and the wash and switch handlers read them right after calling it.
    /// </summary>
    private static int nRemainPoint = 0;
    private static int nStrengthPoint = 0;
    private static int nIntelligencePoint = 0;
    private static int nDexterityPoint = 0;
    private static int nConstitutionPoint = 0;

    /// <summary>
    /// Gate for hold-to-use; SetPressState does nothing while it is false.
    /// </summary>
    private bool openPressUse = true;

    #region UI Logic
    #region Build UI
    public RoleUILogic() : base() { }

    /// <summary>
    /// Reopening while already open closes first, so Close's cleanup runs before the UI is loaded
    /// again; the open sound plays after the form is shown.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        bool isOpend = isOpen();
        if (isOpend)
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_NEWROLEUI_PATH);
        OpenForm();
        RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenRole", 1, 0, false);
    }

    protected override void SetVisible(bool bVisible)
    {
        base.SetVisible(bVisible);
    }

    /// <summary>
    /// Releases what the window registered: Reset stops the point coroutine, the element item list
    /// is dropped, the blurred background is freed, the three tip callbacks are unregistered and
    /// the switch timeout is stopped before the base close.
    /// </summary>
    public override void Close()
    {
        Reset();

        if (itemYSGuoShiList != null)
        {
            itemYSGuoShiList.Clear();
            itemYSGuoShiList = null;
        }
        
        if (m_YSGuoShiPropertyGrid != null)
        {
            m_YSGuoShiPropertyGrid.ClearListBox();
            m_YSGuoShiPropertyGrid = null;
        }

        if (_listShowElementMaxMin != null)
        {
            _listShowElementMaxMin.Clear();
            _listShowElementMaxMin = null;
        }

        // The blur texture was taken by UpdateClearPKPanel; it is released here and the reference
        // cleared so the next open requests a new one.
        UIManage.GetInstance().ReleaseBlurSceneBackground(GetUITexture("ClearPKBackGround").mainTexture as RenderTexture);
        GetUITexture("ClearPKBackGround").mainTexture = null;

        ActivityTipManager.RegActivityTipItem(ActivityTabItemID.GuoShi, null);
        ActivityTipManager.RegActivityTipItem(ActivityTabItemID.YSGuoshi, null);
        ActivityTipManager.RegActivityTipItem(ActivityTabItemID.Role, null);

        // A pending switch timeout is stopped; the static switch fields keep their values.
        closeDelayInvoeke();

        base.Close();
    }

    /// <summary>
    /// Binds all widgets, then recreates readyJiadianArr, which Reset sets to null on close.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        GetComponenet();
        readyJiadianArr = new int[4];
    }

    /// <summary>
    /// Fills the current tab through RefreshStaticInfo, then binds the two GuoShi red dots to their
    /// tip items and sets their first state from owned goods.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticInfo();
        RefreshItemState();

        ActivityTipManager.RegActivityTipItem(ActivityTabItemID.GuoShi, (int tabID, ActivityTipItem e) => { m_GuoShiRedPoint.SetActive(e.IsActive); });
        m_GuoShiRedPoint.SetActive(GoodsManager.haveFruit());
        ActivityTipManager.RegActivityTipItem(ActivityTabItemID.YSGuoshi, (int tabID, ActivityTipItem e) => { m_YSGuoShiRedPoint.SetActive(e.IsActive); });
        m_YSGuoShiRedPoint.SetActive(GoodsManager.haveFruitYS());

        // An open MingXiangAwardBar window is closed while this one is shown.
        ForbidentMinXiang();
    }

    private void ForbidentMinXiang() {
        MingXiangAwardBarUILogic mingXiangBarUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MingXiangAwardBar) as MingXiangAwardBarUILogic;
        if(mingXiangBarUI != null && mingXiangBarUI.isOpen()) {
            mingXiangBarUI.Close();
        }
    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_RoleUI;
    }

    /// <summary>
    /// Full-screen normal level, in line with m_bIsFullScreenUI set in Open.
    /// </summary>
    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Returns the window to tab 0 and drops the pending points; the coroutine is stopped only if
    /// both the panel and a run exist.
    /// </summary>
    private void Reset()
    {
        ActivityTipManager.RegActivityTipItem(ActivityTabItemID.GuoShi, null);
        ActivityTipManager.RegActivityTipItem(ActivityTabItemID.YSGuoshi, null);
        selectTag = 0;
        readyJiadianArr = null;
        if (aTmUIPanel != null && itr != null)
        {
            aTmUIPanel.StopCoroutine(itr);
        }
    }

    /// <summary>
    /// Looks up every widget and binds all click handlers once per load. Order matters: the four
    /// tab roots go into tabList in tab-index order, m_AddPointPanel must be found before
    /// InitMoJianShiUI, and m_GuoShiPartUI before the GuoShi items it contains.
    /// </summary>
    private void GetComponenet()
    {
        m_GuoShiRedPoint = GetGameObject(GuoShiRedPoint);
        m_RightAnchor = GetGameObject(RightAnchor);
        m_YSGuoShiRedPoint = GetGameObject(n_YSGuoShiRedPoint);
        m_ShuXingBtn = GetGameObject(ShuXingBtn, m_RightAnchor);
        m_JiaDianBtn = GetGameObject(JiaDianBtn, m_RightAnchor);
        m_GuoShiBtn = GetGameObject(GuoShiBtn, m_RightAnchor);
        m_ShuXingPanel = GetGameObject(ShuXingPanel, m_RightAnchor);
        m_YSGuoShiBtn = GetGameObject(n_YSGuoShiBtn, m_RightAnchor);

        // List position defines the tab index that SwicthTab uses to pick a panel; selectTag uses
        // the same numbers.
        tabList.Add(m_ShuXingBtn);
        tabList.Add(m_JiaDianBtn);
        tabList.Add(m_GuoShiBtn);
        tabList.Add(m_YSGuoShiBtn);

        m_ClearBtn = GetTMButton(ClearBtn, m_ShuXingPanel);
        m_DetailBtn = GetTMButton(DetailBtn, m_ShuXingPanel);
        m_DetailShowBtn = GetTMButton(DetailShowBtn, m_ShuXingPanel);
        m_BasicBtn = GetTMButton(BasicBtn, m_ShuXingPanel);
        m_combatvalue = GetLabel(combatvalue, m_ShuXingPanel);
        m_PeiOuValue = GetLabel(PeiOuValue, m_ShuXingPanel);
        m_PKValue = GetLabel(PKValue, m_ShuXingPanel);
        m_BasicPropertyPanel = GetGameObject(BasicPropertyPanel, m_ShuXingPanel);
        m_DetailPropertyPanel = GetGameObject(DetailPropertyPanel, m_ShuXingPanel);
        m_LevelBar = GetSlider(LevelBar, m_ShuXingPanel);
        m_Exp = GetLabel(Exp, m_ShuXingPanel);

        m_Down = GetGrid(Down, m_ShuXingPanel);
        m_Up = GetGrid(Up, m_ShuXingPanel);
        m_Items = GetGrid(Items, m_ShuXingPanel);
        m_LevelValue = GetLabel(LevelValue, m_ShuXingPanel);
        m_basicPropertyItem = GetGameObject(basicPropertyItem, m_ShuXingPanel);
        m_DetailedPropertyItem = GetGameObject(DetailedPropertyItem, m_ShuXingPanel);
        RoleModal = GetGameObject(Role3DModal).GetComponent<Modal3DShow>();

        m_Name_Label = GetLabel(Name_Label);
        m_Item1 = GetGameObject(Item1, m_ShuXingPanel);
        m_Item2 = GetGameObject(Item2, m_ShuXingPanel);
        m_effect = GetGameObject(effect, m_RightAnchor);
        m_anim = GetGameObject(anim, m_ShuXingPanel).GetComponent<TweenPosition>();

        m_ZhuanZhiImg = GetNetImage(n_ZhuanZhiImg);
        m_ZhuanZhiTable = GetTable(n_ZhuanZhiTable);

        m_RemovePKNumPanel = GetGameObject(RemovePKNumPanel);
        m_RemovePKNumPanel.SetActive(false);

        m_Remain_Label = GetLabel(Remain_Label);
        m_ClearPKReduceData = GetGameObject(ClearPKReduceData);
        m_CloseRemovePK_Button = GetTMButton("CloseRemovePK_Button");
        m_RemovePKNumAll_Button = GetTMButton(RemovePKNumAll_Button);
        m_BoomIconButton = GetTMButton("BoomIcon");
        m_ClearPKNeedNum = GetLabel("ClearPKNeedNum");

        m_YunShiName = GetLabel(YunShiName);
        m_YunShiIcon = GetSprite(YunShiIcon);
        m_Yunshi = GetGameObject(Yunshi);

        m_ShiMingZhiLabel = GetLabel(ShiMingZhiLabel);

        m_meilizhi = GetLabel(meilizhi);

        m_LunchFromCenterParent = GetGameObject("LunchFromCenterParent");
        m_TencentVedioVIPParent = GetGameObject("TencentVedioVIPParent");
        m_QQVip = GetSprite("QQVip");
        m_TencentVedioVip = GetSprite("TencentVedioVip");

        m_YSGuoShiItem = GetGameObject(n_YSGuoShiItem, m_RightAnchor);
        m_YSGuoShiGrid = GetGameObject(n_YSGuoShiGrid, m_RightAnchor);

        m_YSGuard_Icon = GetSprite(n_YSGuard_Icon);
        m_Level_Label = GetLabel(n_Level_Label);
        m_GridIcons = GetGrid(n_GridIcons);
        m_ChangeOccupationIcon = GetTMButton(n_ChangeOccupationIcon);

        // One MiJiItem is cloned per element goods id and named after it; the same three handlers
        // as the GuoShi items are wired, plus a level check against GoodVO.ToLevel on press.
        for (int i = YSGuoShiArr.Length, j = 0; j < i; j++)
        {
            int goodId = YSGuoShiArr[j];
            GameObject item = NGUITools.AddChild(m_YSGuoShiGrid.gameObject, m_YSGuoShiItem);
            item.name = goodId + string.Empty;
            MiJiItem mItem = item.GetComponent<MiJiItem>();
            itemYSGuoShiList.Add(mItem);
            // A click is ignored while a hold is running, so the hold's batched use is not
            // followed by an extra single use.
            mItem._UserBtn.MouseLeftButtonUp = (s) =>
            {
                if (_isCounting) return;
                ClickMiJi(mItem);
            };
            // Tapping the icon opens the guide window for obtaining this goods id.
            UIEventListener.Get(mItem.Icon.gameObject).onClick = (s) =>
            {
                ClickGetMiJi(mItem);
            };
            // e2 is the pressed state passed to SetPressState. A full bar only shows a hint, and
            // goods whose ToLevel is above the role's level do nothing.
            mItem._UserBtn.OnPress = (e1, e2) =>
            {
                if (mItem._ProgressBar.value >= 1)
                {
                    Super.HintMainText(Localization.Get("STR_YIDADAOSHANGXIANQING6668"), 0, MainHintLogic.HintIconType.Goods);
                }
                else
                {
                    GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(mItem._ID);
                    if (vo != null && vo.ToLevel > Global.Data.roleData.Level)
                    {
                        return;
                    }
                    SetPressState(mItem, mItem.m_MinJieItemCount, e2);
                }
            };
        }

        // BoomIcon is shown only when not forbidden and WorldExpAdd is positive; its handler opens
        // BoomUI unless it is already open.
        bool isForbidenBoomIcon = Global.IsForbidFun(ForbiddenFlag.BoomIcon);
        m_BoomIconButton.gameObject.SetActive(!isForbidenBoomIcon && Global.Data != null && Global.Data.WorldExpAdd > 0);
        if(!isForbidenBoomIcon)
        {
            m_BoomIconButton.MouseLeftButtonUp = (s) =>
            {
                BoomUILogic boomUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BoomUI) as BoomUILogic;
                if (boomUI == null || !boomUI.isOpen())
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_BoomUI, true, false);
                }
            };
        }
        // Below the configured change level the icon shows a one-button notice; otherwise it asks
        // to path-find to the configured NPC.
        bool isForbidenChangeOccupationIcon = Global.IsForbidFun(ForbiddenFlag.ChangeOccupationIcon);
        m_ChangeOccupationIcon.gameObject.SetActive(!isForbidenChangeOccupationIcon);
        if(!isForbidenChangeOccupationIcon)
        {
            m_ChangeOccupationIcon.MouseLeftButtonUp = (s) =>
            {
                int changeLevel = ConfigSystemParam.GetOccupatinChangeLevel();
                if (changeLevel > Global.Data.roleData.Level)
                {
                    string str = string.Format(Localization.Get("STR_ZHUANZHIXUDADAO401"), Global.SetLevel(changeLevel));
                    MsgBoxUILogic.MsgBoxStyle style = new MsgBoxUILogic.MsgBoxStyle();
                    style.BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly;
                    TMUITool.MessageBox(str, null, null, style);
                }
                else
                {
                    NPCInfoVO vo = ConfigVO<NPCInfoVO>.Instance.GetData(ConfigSystemParam.OccupationChangeNpcID);
                    if (vo != null)
                    {
                        // Position of the NPC on its map; -1 in either coordinate is treated as
                        // not found and reported as an error when the player confirms.
                        AldaRix.Drawing.Point npcPoint = ConfigMap.GetNPCPointByID(vo.MapCode, ConfigSystemParam.OccupationChangeNpcID);
                        TMUITool.MessageBox(string.Format(Localization.Get("STR_YONGZHEDALUDEFU427"), vo.SName),
                                                (GameObject g) =>
                                                {
                                                    // Confirming closes the public top UI, stores the
                                                    // target NPC and starts auto path-finding with the
                                                    // NPC dialog action.
                                                    PublicTopUILogic topUI = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
                                                    if (topUI.isOpen())
                                                    {
                                                        topUI.Close();
                                                    }
                                                    int tomapcode = vo.MapCode;
                                                    if (npcPoint.X == -1 || npcPoint.Y == -1)
                                                    {
                                                        GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error,
                                                            ShowGameInfoTypes.ErrAndBox,
                                                            StringUtil.substitute(Localization.Get("STR_LUJINGXINXIGESHI2884")));
                                                        return;
                                                    }
                                                    Global.Data.TargetNpcID = ConfigSystemParam.OccupationChangeNpcID;
                                                    Global.Data.GameScene.AutoFindRoad(tomapcode, npcPoint, 0, ExtActionTypes.EXTACTION_NPCDLG);
                                                });
                    }
                }
            };
        }
        // Repositions after either icon above may have been hidden.
        m_GridIcons.Reposition();

        m_CloseRemovePK_Button.MouseLeftButtonUp = (s) => { HanderCloseRemovePKNumPanel(s); };

        // The rename button is hidden unless EnableChangeRoleName is 1; its handler refuses in any
        // map whose scene UI class is nonzero.
        if(GetTMButton("ChangeNameBtn") != null)
        {
            if (ConfigSystemParam.GetSystemParamIntByName("EnableChangeRoleName") != 1)
            {
                GetTMButton("ChangeNameBtn").gameObject.SetActive(false);
            }
            GetTMButton("ChangeNameBtn").MouseLeftButtonUp = (s) =>
            {
                if ((int)Global.GetMapSceneUIClass(-1) != 0)
                {
                    Super.HintMainText(Localization.Get("STR_GAICHANGJINGBUZHICHI437"),0, MainHintLogic.HintIconType.Goods);
                    return;
                }

                TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChangeNameUI, true, false);
            };
        }

        m_RemovePKNumAll_Button.MouseLeftButtonUp = (s) => { HanderClearPKBtnClick01(s); };

        // Clicking the blurred background releases its texture before closing the panel, so
        // UpdateClearPKPanel takes a fresh one next time.
        UIEventListener.Get(GetUITexture("ClearPKBackGround").gameObject).onClick = (s) =>
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(GetUITexture("ClearPKBackGround").mainTexture as RenderTexture);
            GetUITexture("ClearPKBackGround").mainTexture = null;

            HanderCloseRemovePKNumPanel(s);
        };

        // The point-tab widgets below are looked up under m_AddPointPanel, which must be set
        // first.
        m_AddPointPanel = GetGameObject(AddPointPanel, m_RightAnchor);
        m_RightPart_Tip = GetGameObject(RightPart_Tip, m_ShuXingPanel);

        m_ClearPoint = GetButton(ClearPoint, m_AddPointPanel);
        m_tuijianAdd = GetButton(tuijianAdd, m_AddPointPanel);
        m_PointItem = GetGameObject(PointItem, m_AddPointPanel);
        m_AddPointItem = GetGameObject(RoleUILogic.AddPointItem, m_AddPointPanel);
        m_AutoAddPoint = GetToggle(AutoAddPoint, m_AddPointPanel);
        m_PropertyGrid = GetGrid(PropertyGrid, m_AddPointPanel);
        m_PointPropertyGrid = GetGrid(PointPropertyGrid, m_AddPointPanel);
        m_lastPointValue = GetLabel(lastPointValue, m_AddPointPanel);
        m_ClearPointTipPanel = GetGameObject(ClearPointTipPanel, m_AddPointPanel);
        // The wash popup is a component on the ClearPointTipPanel object.
        washPointPart = m_ClearPointTipPanel.GetComponent<WashPointPart>();

        // Needs m_AddPointPanel and m_PropertyGrid, both set above.
        InitMoJianShiUI();

        m_GuoShiPartUI = GetGameObject(GuoShiPartUI, m_RightAnchor);

        m_AttributePanel = GetGameObject(AttributePanel, m_RightAnchor);

        m_YSGuoShiPartUI = GetGameObject(n_YSGuoShiPartUI, m_RightAnchor);

        m_GetBtn = GetTMButton(n_GetBtn, m_GuoShiPartUI);
        m_TiShiLb = GetLabel(n_TiShiLb, m_GuoShiPartUI);
        m_YSGuoShiPropertyItem = GetGameObject(n_YSGuoShiPropertyItem, m_YSGuoShiPartUI);
        m_YSGuoShiPropertyGrid = GetGrid(n_YSGuoShiPropertyGrid, m_YSGuoShiPartUI);

        m_LiLiangItemCount = GetLabel(n_LiLiangItemCount, m_GuoShiPartUI);
        m_MinJieItemCount = GetLabel(n_MinJieItemCount, m_GuoShiPartUI);
        m_ShengMingItemCount = GetLabel(n_ShengMingItemCount, m_GuoShiPartUI);
        m_ZhiLiItemCount = GetLabel(n_ZhiLiItemCount, m_GuoShiPartUI);
        m_GuoShiLiLiangItem = GetGameObject(n_GuoShiLiLiangItem, m_GuoShiPartUI);
        m_GuoShiMinJieItem = GetGameObject(n_GuoShiMinJieItem, m_GuoShiPartUI);
        m_GuoShiShengMingItem = GetGameObject(n_GuoShiShengMingItem, m_GuoShiPartUI);
        m_GuoShiZhiLiItem = GetGameObject(n_GuoShiZhiLiItem, m_GuoShiPartUI);
        m_UpGuoShi = GetGrid(n_UpGuoShi, m_GuoShiPartUI);

        // These MiJiItem components are the ones InitGuoShiPart wires.
        _LiLangItem = m_GuoShiLiLiangItem.GetComponent<MiJiItem>();
        _MinJieItem = m_GuoShiMinJieItem.GetComponent<MiJiItem>();
        _ShengMingItem = m_GuoShiShengMingItem.GetComponent<MiJiItem>();
        _ZhiLiItem = m_GuoShiZhiLiItem.GetComponent<MiJiItem>();

        m_AddPointHongDian = GetGameObject(AddPointHongDian);
        m_TuiJianAddPointHongDian = GetGameObject(TuiJianAddPointHongDian, m_AddPointPanel);

        // The Role tip state drives both point red dots: the one on the tab and the one on the
        // recommend button.
        ActivityTipManager.RegActivityTipItem(ActivityTabItemID.Role, (int tabID, ActivityTipItem e) =>
        {
            m_TuiJianAddPointHongDian.SetActive(e.IsActive);
            m_AddPointHongDian.SetActive(e.IsActive);
        });

        InitGuoShiPart();

        // Meilizhi is read from the role's common int parameters only while the Flower feature is
        // open; TryGetValue leaves 0 when the key is absent.
        if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Flower, false))
        {
            int number = 0;
            Global.Data.roleData.RoleCommonUseIntPamams.TryGetValue((int)RoleCommonUseIntParamType.Meilizhi, out number);
            m_meilizhi.text = Localization.Get("STR_MEILIZHI460") + number;
        }
        else
        {
            m_meilizhi.text = string.Empty;
        }
        // Item1 opens the effect tips window with the Qianghua tips, only when that feature is
        // open and the window is not already shown.
        UIEventListener.Get(m_Item1).onClick = (s) =>
        {
            TMTools.PlaySoundAudio(42);
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Qianghua))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI6481"), 0, MainHintLogic.HintIconType.Goods);
            }
            else if (EffectTipsLogic.Instance == null || !EffectTipsLogic.Instance.isOpen())
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_EffectTipsUI, true, false);
                EffectTipsLogic.Instance.QiangHuaTips();
            }
        };
        // Item2 shows gem stone tips unless BaoShi is forbidden or the BaoShiEquip feature is
        // closed.
        UIEventListener.Get(m_Item2).onClick = (s) => 
        {
            if (Global.IsForbidFun(ForbiddenFlag.BaoShi))
            {
                Super.HintMainText(Localization.Get("STR_BAOSHIDIANSHUGONGNENG459"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.BaoShiEquip, true))
                return;
            GemStoneEffectTipsLogic.ShowGemStoneEffectTips();
        };
        //属性
        UIEventListener.Get(m_ShuXingBtn).onClick = (s) =>
        {
            // Clicking the tab already shown does nothing, so its tweens do not replay; the same
            // guard is on each tab.
            if (selectTag == 0)
            {
                return;
            }
            RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1, 0, false);
            SwicthTab(m_ShuXingBtn);
            OnSelectBtn(0);
            // The attribute tab reopens on the detail list.
            ShowDetailPanel();
        };

        //加点
        UIEventListener.Get(m_JiaDianBtn).onClick = (s) =>
        {
            if (selectTag == 1)
            {
                return;
            }
            RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1, 0, false);
            SwicthTab(m_JiaDianBtn);
            OnSelectBtn(1);
            // The point tab also refreshes the free-point label and the item sliders.
            RefreshPoint();
        };

        //果实
        UIEventListener.Get(m_GuoShiBtn).onClick = (s) =>
        {
            if (selectTag == 2)
            {
                return;
            }
            RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1, 0, false);
            SwicthTab(m_GuoShiBtn);
            OnSelectBtn(2);
        };

        //元素果实
        UIEventListener.Get(m_YSGuoShiBtn).onClick = (s) =>
        {
            if (selectTag == 3)
            {
                return;
            }
            RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1, 0, false);
            SwicthTab(m_YSGuoShiBtn);
            OnSelectBtn(3);
        };
        // The clear-PK button gets its sprite by whether PK points remain, though it starts
        // hidden.
        ChangeClearBtn(Global.Data.roleData.PKPoint > 0);
        m_ClearBtn.gameObject.SetActive(false);
        // Opens the PK clearing panel only while PK points are above zero; otherwise hides it and
        // shows a hint.
        m_ClearBtn.MouseLeftButtonUp = (s) =>
        {
            if (Global.Data.roleData.PKPoint > 0)
            {
                if (m_RemovePKNumPanel != null)
                    m_RemovePKNumPanel.SetActive(true);

                UpdateClearPKPanel();
            }
            else
            {
                if (m_RemovePKNumPanel != null)
                    m_RemovePKNumPanel.SetActive(false);

                Super.HintMainText(Localization.Get("STR_DANGQIANBAOLIZHIYI325"), 0, MainHintLogic.HintIconType.Goods);
            }
        };

        // The detail and basic buttons play the same position tween forward or backward from its
        // end before switching the list.
        m_DetailBtn.MouseLeftButtonUp = (s) =>
        {
            m_anim.ResetToEnd();
            m_anim.PlayForward();
            ShowDetailPanel();
        };

        m_DetailShowBtn.MouseLeftButtonUp = (s) => { ShowAttributePanel(); };

        m_BasicBtn.MouseLeftButtonUp = (s) =>
        {
            m_anim.ResetToEnd();
            m_anim.PlayReverse();
            ShowBasicProperty();
        };

        // The wash button: in preview mode it cancels the preview; otherwise it opens the wash
        // popup for the points already spent.
        if (null != m_ClearPoint) {
            UIEventListener.Get(m_ClearPoint.gameObject).onClick = (s) => {
                TMTools.PlaySoundAudio(42);
                if (IsNormalAdd) {
                    SetAddPointNormal(!IsNormalAdd);
                } else {
                    int nFeeXidian = 0;
                    // Points already put into the four stats, from the static fields last filled
                    // by CalcPoint; washing is refused when there are none.
                    int nPoint = nStrengthPoint + nIntelligencePoint + nDexterityPoint + nConstitutionPoint;
                    var allCost = Global.GetCurrentRolePropOutGuoShi(3, 23) +
                                            Global.GetCurrentRolePropOutGuoShi(3, 24) +
                                            Global.GetCurrentRolePropOutGuoShi(3, 25) +
                                            Global.GetCurrentRolePropOutGuoShi(3, 26);
                    if (nPoint <= 0) {
                        Super.HintMainText(Localization.Get("STR_NINHUANMEIYOUJIADIAN6652"), 0, MainHintLogic.HintIconType.Goods);
                        return;
                    } else {
                        washPointPart.gameObject.SetActive(true);
                        washPointPart.LastTimes.text = "[8daccb]" + Localization.Get("STR_JIADIAN_WASHTIMES") + "[-]" + Mathf.Max(0, nPoint);

                        // Roles at or below the MianFeiXiDian level wash for free; above it the
                        // fee is GetClearPointCost, shown red when money is short, and the confirm
                        // button is made wider to hold the cost.
                        long nFeeXidianMeiyou = ConfigSystemParam.GetSystemParamIntByName("MianFeiXiDian");
                        if (Global.Data.roleData.Level > nFeeXidianMeiyou)
                        {
                            nFeeXidian = ConfigSystemParam.GetClearPointCost();
                            washPointPart.ReduceVal.text = nFeeXidian.ToString();
                            washPointPart.CostObj.SetActive(true);
                            washPointPart.XiDianLb2.gameObject.SetActive(false);
                            if (Global.Data.roleData.UserMoney >= nFeeXidian) {
                                washPointPart.ReduceVal.color = NGUIText.ParseColor("ffffff");
                            } else {
                                washPointPart.ReduceVal.color = NGUIText.ParseColor("f94f4f");
                            }
                            washPointPart.FreeLb.gameObject.SetActive(false);
                            washPointPart.Grid.cellHeight = 54;
                            washPointPart.Grid.repositionNow = true;
                            washPointPart.OkBtn.transform.GetChild(1).GetComponent<UISprite>().SetDimensions(208, 58);
                            washPointPart.OkBtn.GetComponent<BoxCollider>().size = new Vector3(208, 58, 0);
                            washPointPart.OkBtn.transform.GetChild(2).localPosition = new Vector3(47, 0, 0);

                        } else {
                            nFeeXidian = 0;
                            washPointPart.CostObj.SetActive(false);
                            washPointPart.XiDianLb2.gameObject.SetActive(true);
                            washPointPart.FreeLb.gameObject.SetActive(false);
                            washPointPart.Title.text = Localization.Get("STR_JIANGSUOYOUSHUXINGDIAN6653") + string.Format(Localization.Get("STR_JIQIANMIANFEI6654"), nFeeXidianMeiyou);
                            washPointPart.Grid.cellHeight = 60;
                            washPointPart.Grid.repositionNow = true;
                            washPointPart.OkBtn.transform.GetChild(1).GetComponent<UISprite>().SetDimensions(133, 58);
                            washPointPart.OkBtn.GetComponent<BoxCollider>().size = new Vector3(133, 58, 0);
                            washPointPart.OkBtn.transform.GetChild(2).localPosition = new Vector3(0, 0, 0);

                        }

                        // The fee captured for this click is checked again on confirm. Auto-add is
                        // switched off first through OnCheckChanged, and the button collider stays
                        // disabled until NotifyResult or RefreshUI turns it back on.
                        washPointPart.WashPointReqeust = (s1, e) => {
                            int nMoney = Global.Data.roleData.UserMoney;
                            if (nMoney >= nFeeXidian) {
                                if (m_AutoAddPoint.value) {
                                    m_AutoAddPoint.value = false;
                                    OnCheckChanged();
                                }
                                m_ClearPoint.GetComponent<BoxCollider>().enabled = false;
                                GameInstance.Game.SpriteClearPoint();
                            } else {
                                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                            }
                        };
                    }
                }
            };
        }

        // The recommend button: in preview mode it confirms the pending points, through the mode
        // check for ZhiYe.Wizard; otherwise it fills a recommended preview.
        if (null != m_tuijianAdd) {
            UIEventListener.Get(m_tuijianAdd.gameObject).onClick = (s) => {
                TMTools.PlaySoundAudio(42);

                if (IsNormalAdd) {
                    if (Global.Data.roleData.Occupation == (int)ZhiYe.Wizard) {
                        OnClickConfirmAddJiaDianByMJS();
                    } else {
                        _requestJiaDianHandler();
                    }
                    return;
                }

                // Free points; nothing can be recommended when there are none.
                int nPoint = CalcPoint();

                if (nPoint > 0) {
                    string strPropName1 = "", strPropName2 = "", strPropName3 = "", strPropName4 = "";
                    // Only the static add* results are used and the out strings are discarded.
                    // Each result becomes a pending amount through AddPro with id 1, after which
                    // AddPro sets preview mode if any item reports a shown preview.
                    EncodingRecommendPointString(0, out strPropName1, out strPropName2, out strPropName3, out strPropName4, false);
                    AddPointItem itemParam = null;
                    if (pointItemDir.TryGetValue(0, out itemParam)) AddPro(itemParam, 1, addStrengthPoint, 0, 2);
                    if (pointItemDir.TryGetValue(2, out itemParam)) AddPro(itemParam, 1, addDexterityPoint, 2, 2);
                    if (pointItemDir.TryGetValue(3, out itemParam)) AddPro(itemParam, 1, addConstitutionPoint, 3, 2);
                    if (pointItemDir.TryGetValue(1, out itemParam)) AddPro(itemParam, 1, addIntelligencePoint, 1, 2);
                } else {
                    Super.HintMainText(Localization.Get("STR_DANGQIANWUSHENGYUDIAN6656"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }
            };
        }

        if (m_AutoAddPoint != null)
        {
            UIEventListener.Get(m_AutoAddPoint.gameObject).onClick = (s) => { OnCheckChanged(); };
        }

        // The attribute tab toggle starts selected.
        m_ShuXingBtn.GetComponent<UIToggle>().value = true;

        // Same setup as RefreshYunShi.
        if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GeRenYunShi))
        {
            m_Yunshi.SetActive(true);
            UIEventListener.Get(m_YunShiIcon.gameObject).onClick = FightTeamJinRiYunShiLogic.OpenChangeYunShiUI;

            FightTeamJinRiYunShiLogic.SetYunShi(m_YunShiIcon, m_YunShiName);
        }
        else
        {
            m_Yunshi.SetActive(false);
        }
        if (m_ShiMingZhiLabel != null)
        {
            m_ShiMingZhiLabel.text = string.Empty;
            if (Global.Data != null)
            {
                // The ShiMingZhi text is shown only on an MSDK platform that is neither guest nor
                // the zero value.
                if (PlatSDKMgr.MsdkPlatform != Msdk.ePlatform.ePlatform_Guest && (int)PlatSDKMgr.MsdkPlatform != 0)
                {
                    m_ShiMingZhiLabel.text = TMUITool.GetStringByLocalization("STR_SHIMINGZHI_SHOW");
                }
            }
        }
    }

    /// <summary>
    /// Sends the pending points in stat-index order when their total is at least 1 and no more than
    /// nRemainPoint as last computed by CalcPoint; otherwise reports an error and resets the point
    /// items.
    /// </summary>
    private void _requestJiaDianHandler() {
        if (readyJiadianCount > 0 && readyJiadianCount <= nRemainPoint) {
            Super.HintMainText(Localization.Get("STR_JIADIANCHENGGONGNINDE6655"), 0, MainHintLogic.HintIconType.Goods);
            GameInstance.Game.SpriteRecommendPoint(readyJiadianArr[0], readyJiadianArr[1], readyJiadianArr[2], readyJiadianArr[3]);
        } else {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, Localization.Get("STR_JIADIAN_INPUTPOINT"));
            SetProItemTxt();
        }
    }

    #endregion

    #region Action

    /// <summary>
    /// For ZhiYe.Wizard only: shrinks and moves the derived-attribute list to make room for the two
    /// mode toggles, tags each toggle with its mode value (LiToggleItem 0, FaToggleItem 1), and
    /// marks the current one.
    /// </summary>
    void InitMoJianShiUI() {
        m_MoJianShiRoot = GetGameObject(n_MoJianShiRoot, m_AddPointPanel);
        m_MoJianShiRoot.SetActive(false);
        if (Global.Data.roleData.Occupation == (int)ZhiYe.Wizard) {
            if (m_PropertyGrid != null) {
                UIPanel panel = m_PropertyGrid.transform.parent.GetComponent<UIPanel>();
                Vector3 pos = panel.transform.localPosition;
                pos.y = 114f;
                panel.transform.localPosition = pos;
                panel.clipOffset = new Vector2(0f, 31.9999f);
                panel.SetRect(0f, 0f, 512f, 82.1f);
            }

            Transform trans = m_AddPointPanel.transform.Find("downBack");
            if (trans != null) {
                Vector3 dPos = trans.localPosition;
                dPos.y = 92f;
                trans.localPosition = dPos;
            }

            m_MoJianShiRoot.SetActive(true);
            string[] selItems = { "LiToggleItem", "FaToggleItem" };
            int[] selItemVals = { 0, 1 };
            allSelectQingXiangItem = new GameObject[selItems.Length];
            for (int i = 0; i < selItems.Length; i++) {
                GameObject go = m_MoJianShiRoot.transform.Find(selItems[i]).gameObject;
                // The stored value is what onClickSwitchMJSBtn and GetNeedSelectMJSToggleGo
                // compare with MjsOccupat.
                Global.SetParamOb<int>(go, selItemVals[i]);
                UIEventListener.Get(go).onClick = new UIEventListener.VoidDelegate(onClickSwitchMJSBtn);
                allSelectQingXiangItem[i] = go;
            }

            UpdateMJSToggleUI();
        }
    }

    /// <summary>
    /// Moves the check mark to the toggle for the role's current MjsOccupat; nothing happens for
    /// other occupations or when no toggle matches.
    /// </summary>
    void UpdateMJSToggleUI() {
        if (Global.Data.roleData.Occupation != (int)ZhiYe.Wizard) {
            return;
        }
        //精神或者斗气 选中状态
        GameObject selMJSGo = GetNeedSelectMJSToggleGo(Global.Data.roleData.MjsOccupat);
        if (selMJSGo != null) {
            SelectMJSToggleGo(selMJSGo);
        }
    }


    /// <summary>
    /// Before sending a wizard's pending points, compares phyAdd and magicAdd, the
    /// GetCurrentRoleProp(6, 0) and (6, 1) values plus pending points at indexes 0 and 1. When the
    /// leading side differs from the current mode a message box asks first and sends on confirm.
    /// Ties count for the physical side: in physical mode 5 against 5 sends at once, in magic mode
    /// 5 against 5 asks.
    /// </summary>
    void OnClickConfirmAddJiaDianByMJS() {
        if (Global.Data.roleData.MjsOccupat == (int)MJSOccupation.PhySical) {
            var phyAdd = (int)Global.GetCurrentRoleProp(6, 0) + readyJiadianArr[0];
            var magicAdd = (int)Global.GetCurrentRoleProp(6, 1) + readyJiadianArr[1];
            if (magicAdd > phyAdd) {
                string msgStr = string.Format(Localization.Get("MJS_SWITCH_MAGIC_DES"), Global.GetMJSOccupationStr(MJSOccupation.Magic));
                TMUITool.MessageBox(msgStr, (go) => {
                    _requestJiaDianHandler();
                });
            } else {
                _requestJiaDianHandler();
            }
        } else {
            var phyAdd = (int)Global.GetCurrentRoleProp(6, 0) + readyJiadianArr[0];
            var magicAdd = (int)Global.GetCurrentRoleProp(6, 1) + readyJiadianArr[1];
            if (magicAdd <= phyAdd) {
                string msgStr = string.Format(Localization.Get("MJS_SWITCH_PHYSIC_DES"), Global.GetMJSOccupationStr(MJSOccupation.PhySical));
                TMUITool.MessageBox(msgStr, (go) => {
                    _requestJiaDianHandler();
                });
            } else {
                _requestJiaDianHandler();
            }
        }
    }

    /// <summary>
    /// Returns the toggle tagged with the given mode value, or null when there are no toggles or
    /// none matches.
    /// </summary>
    GameObject GetNeedSelectMJSToggleGo(int logicParams) {
        if (allSelectQingXiangItem == null || allSelectQingXiangItem.Length <= 0) {
            return null;
       }
        for (int i = 0; i < allSelectQingXiangItem.Length; i++) {
            var logicInfo = Global.GetParamOb<int>(allSelectQingXiangItem[i]);
            if (logicInfo == logicParams) {
                return allSelectQingXiangItem[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Only one check mark shows at a time: the previous one is cleared before the new one is set.
    /// </summary>
    void SelectMJSToggleGo(GameObject goItem) {
        //之前
        if (currentSelectQiangXiangItem != null) {
            _selectMJSToggleGoUI(currentSelectQiangXiangItem, false);
        }
        currentSelectQiangXiangItem = goItem;
        //之后
        _selectMJSToggleGoUI(goItem, true);
    }

    /// <summary>
    /// Shows or hides the duiGou sprite under the toggle; a toggle whose duiGou has no sprite is
    /// left alone.
    /// </summary>
    void _selectMJSToggleGoUI(GameObject goItem, bool isSelect) {
        if (goItem == null) {
            return;
        }
        var goDuiGou = goItem.transform.Find("duiGou");
        UISprite dg = goDuiGou.GetComponent<UISprite>();
        if (dg == null) {
            return;
        }
        dg.enabled = isSelect;
    }

    /// <summary>
    /// Clicking the toggle of the current mode does nothing. Otherwise it asks to switch: with
    /// points already spent the prompt shows the wash cost and a yes starts a paid wash; with none
    /// spent a yes recommends the free points for the new mode directly.
    /// </summary>
    void onClickSwitchMJSBtn(GameObject go) {
        var logicParams = Global.GetParamOb<int>(go);
        if (Global.Data.roleData.MjsOccupat != logicParams) {
            bool hasPoint = false;
            // Called for its side effect of refreshing the static per-stat totals summed next.
            CalcPoint();
            int nPoint = nStrengthPoint + nIntelligencePoint + nDexterityPoint + nConstitutionPoint;
            if (nPoint <= 0) {
                hasPoint = false;
            } else {
                hasPoint = true;
            }

            string mzName = Localization.Get("STR_GUAJI_ZuanShi");
            int nCostLv = 0;
            string hintStr = string.Empty;
            if (hasPoint) {
                nCostLv = ConfigSystemParam.GetClearPointCost();
                hintStr = string.Format(Localization.Get("MJS_SWITCH_TIPS0"), Global.GetMJSOccupationStr((MJSOccupation)logicParams), nCostLv, mzName);
                TMUITool.MessageBoxCanSelect(hintStr, onDialogClickYesSwitchMJSOccupationZuanShi, null, MsgBoxUILogic.MsgBoxBtnType.IsGetDouble, 40, nCostLv);
            } else {
                nCostLv = 0;
                hintStr = string.Format(Localization.Get("MJS_SWITCH_TIPS1"), Global.GetMJSOccupationStr((MJSOccupation)logicParams));
                TMUITool.MessageBox(hintStr, onDialogClickYesSwitchMJSOccupationNo, null);
            }
        }
    }

    /// <summary>
    /// Paid switch: checks money again, turns auto-add off, sends the wash with the button
    /// disabled, and records the target mode, the opposite of the current one, in the static
    /// fields. A net-wait overlay stays until MoNiTuiJianJiaDianLogic runs; if the timeout fires
    /// first it clears the static state, and that method then returns early.
    /// </summary>
    void onDialogClickYesSwitchMJSOccupationZuanShi(GameObject go) {
        int nCostLv = ConfigSystemParam.GetClearPointCost();
        int nMoney = Global.Data.roleData.UserMoney;
        if (nMoney < nCostLv) {
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
        } else {
            //发消息清点并且屏蔽转职操作
            if (m_AutoAddPoint.value) {
                m_AutoAddPoint.value = false;
                OnCheckChanged();
            }
            m_ClearPoint.GetComponent<BoxCollider>().enabled = false;
            GameInstance.Game.SpriteClearPoint();
            isInSwitchMJSOccing = true;

            var destInfo = Global.Data.roleData.MjsOccupat == (int)MJSOccupation.Magic ? (int)MJSOccupation.PhySical : (int)MJSOccupation.Magic;
            destMJSOcc = destInfo;

            Super.ShowNetWaiting(null, false);
            // Only one timeout is created; a second confirm while one is pending keeps the first.
            if (dispatherSwitchMjsOcc == null) {
                dispatherSwitchMjsOcc = UIHelper.DelayInvoke(10f, (object sender, System.EventArgs e) => {
                    ClearData();
                });
            }  
        }
    }

    /// <summary>
    /// Stops and disposes the switch timeout if one is running.
    /// </summary>
    void closeDelayInvoeke() {
        if (dispatherSwitchMjsOcc != null) {
            dispatherSwitchMjsOcc.Stop();
            dispatherSwitchMjsOcc.Dispose();
            dispatherSwitchMjsOcc = null;
        }
    }

    //模拟服务器那边清点完后加上属性的逻辑
    public static void MoNiTuiJianJiaDianLogic() {
        // Completes a paid switch, only for ZhiYe.Wizard with a switch pending: clears the overlay
        // and flag, stops the open window's timeout, then spreads all free points by the stored
        // target mode and sends them.
        if (Global.Data.roleData.Occupation != (int)ZhiYe.Wizard) {
            return;
        }
        if (!isInSwitchMJSOccing) {
            return;
        }
        Super.HideNetWaiting();
        isInSwitchMJSOccing = false;
        var ruiUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_RoleUI) as RoleUILogic;
        if (ruiUI != null && ruiUI.isOpen()) {
            ruiUI.closeDelayInvoeke();
        }
        

        // Free points as the role data now reports them; nothing is sent when there are none.
        int nPoint = CalcPoint();
        if (nPoint <= 0) {
            return;
        }
        string strPropName1 = "", strPropName2 = "", strPropName3 = "", strPropName4 = "";
        EncodingRecommendPointString(0, out strPropName1, out strPropName2, out strPropName3, out strPropName4, (MJSOccupation)destMJSOcc, false);

        Super.HintMainText(Localization.Get("STR_JIADIANCHENGGONGNINDE6655"), 0, MainHintLogic.HintIconType.Goods);
        GameInstance.Game.SpriteRecommendPoint(addStrengthPoint, addIntelligencePoint, addDexterityPoint, addConstitutionPoint);
    }

    /// <summary>
    /// Forgets any pending switch; the timeout also calls this.
    /// </summary>
    public static void ClearData() {
        isInSwitchMJSOccing = false;
        destMJSOcc = -1;
    }

    /// <summary>
    /// Free switch when no points are spent: no wash is sent, and the free points are spread by the
    /// new mode's proportions and sent at once.
    /// </summary>
    void onDialogClickYesSwitchMJSOccupationNo(GameObject go) {
        isInSwitchMJSOccing = false;
        var destInfo = Global.Data.roleData.MjsOccupat == (int)MJSOccupation.Magic ? (int)MJSOccupation.PhySical : (int)MJSOccupation.Magic;
        destMJSOcc = destInfo;
        int nPoint = CalcPoint();
        if (nPoint <= 0) {
            return;
        }
        string strPropName1 = "", strPropName2 = "", strPropName3 = "", strPropName4 = "";
        EncodingRecommendPointString(0, out strPropName1, out strPropName2, out strPropName3, out strPropName4, (MJSOccupation)destMJSOcc, false);
        Super.HintMainText(Localization.Get("STR_JIADIANCHENGGONGNINDE6655"), 0, MainHintLogic.HintIconType.Goods);
        GameInstance.Game.SpriteRecommendPoint(addStrengthPoint, addIntelligencePoint, addDexterityPoint, addConstitutionPoint);
    }

    /// <summary>
    /// Sets one sprite for every button state so hover and press never show another image.
    /// </summary>
    public void ChangeClearBtn(bool isYellow)
    {
        string spritename = "QiangHua_ButtonBG01";
        if (isYellow)
        {
            spritename = "AnNiu03_2";
        }
        else
        {
            spritename = "QiangHua_ButtonBG01";
        }
        m_ClearBtn.normalSprite = spritename;
        m_ClearBtn.hoverSprite = spritename;
        m_ClearBtn.pressedSprite = spritename;
        m_ClearBtn.disabledSprite = spritename;
        m_ClearBtn.target.spriteName = spritename;
    }

    /// <summary>
    /// With an element guard, the name stands alone, the guard's element icon is placed right after
    /// the name's width and the level label right after the icon, each snapped; without one the
    /// level follows the name after five spaces. Does nothing while closed.
    /// </summary>
    public void RefreshRoleNameLabel()
    {
        if (m_Name_Label != null && isOpen())
        {
            if (Global.Data.roleData.ElementGuardGoodsId != 0)
            {
                m_Name_Label.text = Global.FormatRoleName(Global.Data.roleData);
                GuardAndSoulStoneVO vo = ConfigVO<GuardAndSoulStoneVO>.Instance.GetData(Global.Data.roleData.ElementGuardGoodsId);
                if (vo != null)
                {
                    m_YSGuard_Icon.spriteName = RoleTipVO.GetElementPropLargerIconName((ElementPorpType)vo.ElementType);
                    m_YSGuard_Icon.transform.localPosition = MathUtils.SnapValue(new Vector3(m_Name_Label.transform.localPosition.x + m_Name_Label.width,
                                                                    m_YSGuard_Icon.transform.localPosition.y, m_YSGuard_Icon.transform.localPosition.z));
                    m_YSGuard_Icon.MakePixelPerfect();
                    m_YSGuard_Icon.gameObject.SetActive(true);

                    m_Level_Label.text = Global.Data.roleData.UiLevel;
                    m_Level_Label.transform.localPosition = MathUtils.SnapValue(new Vector3(m_YSGuard_Icon.transform.localPosition.x + m_YSGuard_Icon.width,
                                                                    m_Level_Label.transform.localPosition.y, m_Level_Label.transform.localPosition.z));
                    m_Level_Label.gameObject.SetActive(true);
                }
            }
            else
            {
                m_Name_Label.text = Global.FormatRoleName(Global.Data.roleData) + "     " + Global.Data.roleData.UiLevel;
            }
        }
    }

    /// <summary>
    /// Shows the YunShi block and refreshes its icon, name and click handler when GeRenYunShi is
    /// open; hides it otherwise.
    /// </summary>
    public void RefreshYunShi()
    {
        if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GeRenYunShi))
        {
            m_Yunshi.SetActive(true);
            UIEventListener.Get(m_YunShiIcon.gameObject).onClick = FightTeamJinRiYunShiLogic.OpenChangeYunShiUI;
            FightTeamJinRiYunShiLogic.SetYunShi(m_YunShiIcon, m_YunShiName);
        }
        else
        {
            m_Yunshi.SetActive(false);
        }
    }

    /// <summary>
    /// Sends the auto-add command only when the toggle differs from the server flag, so a call with
    /// no change sends nothing. The PlayerPrefs key is the role ID followed by autoaddpoint.
    /// </summary>
    private void OnCheckChanged()
    {
        bool serverAutoAssign = Global.Data.roleData.AutoAssignPropertyPoint == 0 ? false : true;
        if (serverAutoAssign != m_AutoAddPoint.value)
        {
            PlayerPrefs.SetInt(Global.Data.roleData.RoleID + "autoaddpoint", 1);
            int Command = m_AutoAddPoint.value == false ? 0 : 1;
            GameInstance.Game.SpriteSetAutoAssignPropertyPointCmd(Command);
            if (m_AutoAddPoint.value)
                Super.HintMainText(Localization.Get("STR_MEICISHENGJIZIDONG6657"), 0, MainHintLogic.HintIconType.Goods);
            else
                Super.HintMainText(Localization.Get("STR_SHENGJIBUZAIZIDONG6658"), 0, MainHintLogic.HintIconType.Goods);
        }
    }

    //刷新解除红名页面
    public void UpdateClearPKPanel()
    {
        // Needs the panel; the blurred background is taken once and kept until Close or the
        // background click releases it.
        if (m_RemovePKNumPanel == null)
        {
            return;
        }
        var ui = GetUITexture("ClearPKBackGround");
        if (ui != null && ui.mainTexture == null)
        {
            ui.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
        }

        if (m_Remain_Label != null)
        {
            m_Remain_Label.text = Global.Data.roleData.PKPoint.ToString();
        }
        // The panel closes itself once no PK points remain.
        if (Global.Data.roleData.PKPoint <= 0 && m_RemovePKNumPanel != null)
        {
            m_RemovePKNumPanel.SetActive(false);
        }
        // Reuses the GoodsIcon already under the reduce-data object, creating one only on the
        // first call.
        GoodsIcon icon = m_ClearPKReduceData.GetComponentInChildren<GoodsIcon>();
        if (icon == null)
        {
            icon = GetGoodsIcon();
        }
        icon.SetIconParent(m_ClearPKReduceData.transform);

        // PKClearItem is a comma list: the goods id, then optionally the amount one item divides
        // the PK value by, 1 when missing.
        string itemStr = ConfigSystemParam.GetSystemParamByName("PKClearItem");
        string[] itemArr = itemStr.Split(',');
        int goodCount = 0;
        // The icon shows the item with its count replaced by the total owned.
        GoodsData gData = GoodsManager.GetDummyGoodsData(Global.SafeConvertToInt32(itemArr[0]));
        if (gData != null)
        {
            goodCount = GoodsManager.GetTotalGoodsCountByID(gData.GoodsID);
            gData.GCount = goodCount;
            icon.goodsData = gData;
        }
        // Zero owned shows a red 0.
        if (goodCount <= 0)
        {
            icon.GoodsNum.text = "0";
            icon.GoodsNum.color = TMUITool.HexToColorEx(0xF94F4F);
            icon.GoodsNum.gameObject.SetActive(true);
        }
        else
        {
            icon.GoodsNum.color = TMUITool.HexToColorEx(0xF0E5DC);
        }
        icon.OnMouseButtonUp = s =>
        {
            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);

        };
        int costnum = 1;
        if (itemArr.Length > 1)
        {
            costnum = Global.SafeConvertToInt32(itemArr[1]);
        }
        string countColor = "[f94f4f]";
        if (goodCount >= costnum)
        {
            countColor = "[7ae47a]";
        }

        ChangeClearBtn(Global.Data.roleData.PKPoint > 0);
        // Items needed is the PK value divided by that amount, rounded up: 250 PK at 100 per item
        // needs 3. Green when enough are owned, red otherwise.
        m_ClearPKNeedNum.text = Localization.Get("STR_QINGKONGBAOLIZHIXIAO326") + countColor + Mathf.CeilToInt(Global.Data.roleData.PKPoint * 1.0f / costnum) + "[-]";
    }

    /// <summary>
    /// Hides the PK panel; its blur texture stays until Close or the background click.
    /// </summary>
    private void HanderCloseRemovePKNumPanel(GameObject _obj)
    {
        if (m_RemovePKNumPanel != null)
        {
            m_RemovePKNumPanel.SetActive(false);
        }
    }

    private void HanderClearPKBtnClick01(GameObject _obj)
    {
        OnClearPKBtnClick();
    }

    /// <summary>
    /// Same rounding as UpdateClearPKPanel. With enough items it sends exactly the number needed;
    /// with too few it sends all owned, if any, and opens the guide window for the item, so 2 owned
    /// of 3 needed sends 2.
    /// </summary>
    private void OnClearPKBtnClick()
    {
        int[] itemArr = ConfigSystemParam.GetSystemParamIntArrayByName("PKClearItem");
        int goodCount = GoodsManager.GetTotalGoodsCountByID(itemArr[0]);
        int costnum = 1;
        if (itemArr.Length > 1)
        {
            costnum = itemArr[1];
        }
        costnum = Mathf.CeilToInt(Global.Data.roleData.PKPoint * 1.0f / costnum);

        if (goodCount < costnum)
        {
            if (goodCount > 0)
            {
                SpriteClearPKValue(goodCount);
            }
            Super.ShowGuideWindow(itemArr[0]);
        }
        else
        {
            SpriteClearPKValue(costnum);
        }

    }

    /// <summary>
    /// Sends nothing outside play or without a session; the payload is the role ID and the item
    /// count joined by a colon.
    /// </summary>
    private void SpriteClearPKValue(int pkVal)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }

        string sText = string.Empty;
        if (GameUIFrameLogic.GetInstance().GetCurrentSession() == null)
            return;

        sText = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().GetCurrentSession().RoleID.ToString(), pkVal);

        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_CLEANUP_POINT, sText);


    }

    /// <summary>
    /// Uses the role's current mode.
    /// </summary>
    private static void EncodingRecommendPointString(int avalidPoint, out string str1, out string str2, out string str3, out string str4, bool bAutoAddPoint = false)
    {
        MJSOccupation occp = (MJSOccupation)Global.Data.roleData.MjsOccupat;
        EncodingRecommendPointString(avalidPoint, out str1, out str2, out str3, out str4, occp, bAutoAddPoint);
    }

    /// <summary>
    /// Spreads free points so the four stats approach the occupation's configured proportions. A
    /// stat whose proportional share of the total is not above its current value is dropped,
    /// constitution checked first and one stat per pass, and the pass repeats with the rest, so no
    /// stat is asked to lose points. Results go to the static add* fields; the strings show current
    /// value and gain in NGUI color tags.
    /// </summary>
    private static void EncodingRecommendPointString(int avalidPoint, out string str1, out string str2, out string str3, out string str4, MJSOccupation mJSOccupation, bool bAutoAddPoint = false)
    {
        addStrengthPoint = 0;
        addIntelligencePoint = 0;
        addDexterityPoint = 0;
        addConstitutionPoint = 0;

        float nStrengthNormalProportion = 0;
        float nIntelligenceNormalProportion = 0;
        float nDexterityNormalProportion = 0;
        float nConstitutionNormalProportion = 0;

        int occ = Global.Data.roleData.Occupation;
        PointToShuXingVO pToSx = ConfigVO<PointToShuXingVO>.Instance.GetData(occ);
        // Wizards take the proportion column by mode, 0 physical and 1 magic; other occupations
        // always use column 0. Without a config row all proportions stay 0 and nothing is added.
        if (pToSx != null)
        {
            int intSelect = 0;

            if (occ == (int)ZhiYe.Wizard) {
                if (mJSOccupation == MJSOccupation.PhySical) {
                    intSelect = 0;
                } else {
                    intSelect = 1;
                }
            }

            nStrengthNormalProportion = pToSx.liliang(intSelect);
            nIntelligenceNormalProportion = pToSx.zhili(intSelect);
            nDexterityNormalProportion = pToSx.minjie(intSelect);
            nConstitutionNormalProportion = pToSx.tili(intSelect);
        }


        // A positive count from the caller is used as is and the per-stat totals come from the
        // last CalcPoint; otherwise CalcPoint runs here, refreshing both.
        if (avalidPoint > 0)
            nRemainPoint = avalidPoint;
        else
            nRemainPoint = CalcPoint();

        // Example with proportions strength 2, intelligence 0, dexterity 1, constitution 1, stats
        // 10/0/5/20 and 10 free: pass one sums 10+10+5+20=45, constitution's share 45/4=11.25 is
        // not above 20, so it drops. Pass two sums 25; strength's share 16.67 and dexterity's 8.33
        // exceed 10 and 5, giving +6 and +3.
        while (true)
        {
            int nAllPoint = nRemainPoint;
            if (nStrengthNormalProportion > 0)
                nAllPoint += nStrengthPoint;
            if (nIntelligenceNormalProportion > 0)
                nAllPoint += nIntelligencePoint;
            if (nDexterityNormalProportion > 0)
                nAllPoint += nDexterityPoint;
            if (nConstitutionNormalProportion > 0)
                nAllPoint += nConstitutionPoint;

            //该属性点达到上限则别的属性分担
            if (nConstitutionNormalProportion > 0 && nAllPoint * nConstitutionNormalProportion / (nConstitutionNormalProportion + nStrengthNormalProportion + nIntelligenceNormalProportion + nDexterityNormalProportion) <= nConstitutionPoint)
                nConstitutionNormalProportion = 0;
            else if (nStrengthNormalProportion > 0 && nAllPoint * nStrengthNormalProportion / (nConstitutionNormalProportion + nStrengthNormalProportion + nIntelligenceNormalProportion + nDexterityNormalProportion) <= nStrengthPoint)
                nStrengthNormalProportion = 0;
            else if (nIntelligenceNormalProportion > 0 && nAllPoint * nIntelligenceNormalProportion / (nConstitutionNormalProportion + nStrengthNormalProportion + nIntelligenceNormalProportion + nDexterityNormalProportion) <= nIntelligencePoint)
                nIntelligenceNormalProportion = 0;
            else if (nDexterityNormalProportion > 0 && nAllPoint * nDexterityNormalProportion / (nConstitutionNormalProportion + nStrengthNormalProportion + nIntelligenceNormalProportion + nDexterityNormalProportion) <= nDexterityPoint)
                nDexterityNormalProportion = 0;
            else
            {
                //总加成
                //倍数计算
                if (nStrengthNormalProportion > 0)
                    addStrengthPoint = (int)(nAllPoint * nStrengthNormalProportion / (nConstitutionNormalProportion + nStrengthNormalProportion + nIntelligenceNormalProportion + nDexterityNormalProportion) - nStrengthPoint);
                if (nIntelligenceNormalProportion > 0)
                    addIntelligencePoint = (int)(nAllPoint * nIntelligenceNormalProportion / (nConstitutionNormalProportion + nStrengthNormalProportion + nIntelligenceNormalProportion + nDexterityNormalProportion) - nIntelligencePoint);
                if (nDexterityNormalProportion > 0)
                    addDexterityPoint = (int)(nAllPoint * nDexterityNormalProportion / (nConstitutionNormalProportion + nStrengthNormalProportion + nIntelligenceNormalProportion + nDexterityNormalProportion) - nDexterityPoint);
                if (nConstitutionNormalProportion > 0)
                    addConstitutionPoint = (int)(nAllPoint * nConstitutionNormalProportion / (nConstitutionNormalProportion + nStrengthNormalProportion + nIntelligenceNormalProportion + nDexterityNormalProportion) - nConstitutionPoint);

                // Truncation can leave points unassigned; they go to the first stat still in play
                // in the order constitution, strength, intelligence, dexterity. In the example
                // 10-9=1 goes to strength, ending at +7 and +3.
                int nLeftPoint = nRemainPoint - (addStrengthPoint + addIntelligencePoint + addDexterityPoint + addConstitutionPoint);

                if (nConstitutionNormalProportion > 0)
                    addConstitutionPoint += nLeftPoint;
                else if (nStrengthNormalProportion > 0)
                    addStrengthPoint += nLeftPoint;
                else if (nIntelligenceNormalProportion > 0)
                    addIntelligencePoint += nLeftPoint;
                else if (nDexterityNormalProportion > 0)
                    addDexterityPoint += nLeftPoint;

                // The loop ends after at most five passes, since each pass either drops one stat
                // or reaches this break.
                break;
            }
        }

        // Current value in white, gain in green.
        str1 = string.Format("[ffffff]{0}[-]" + "[06ff00] +{1}[-]", nStrengthPoint, addStrengthPoint);
        str2 = string.Format("[ffffff]{0}[-]" + "[06ff00] +{1}[-]", nIntelligencePoint, addIntelligencePoint);
        str3 = string.Format("[ffffff]{0}[-]" + "[06ff00] +{1}[-]", nDexterityPoint, addDexterityPoint);
        str4 = string.Format("[ffffff]{0}[-]" + "[06ff00] +{1}[-]", nConstitutionPoint, addConstitutionPoint);
    }

    /// <summary>
    /// Grays Item1 when the Qianghua feature is closed and Item2 when BaoShi is forbidden or
    /// BaoShiEquip is closed.
    /// </summary>
    private void RefreshItemState()
    {
        CQQiangHuaBuffVO ev = ConfigVO<CQQiangHuaBuffVO>.Instance.GetData(1);
        if (ev != null)
        {
            List<int> ForgeLv = EveryPosForgeLv();
            Color color = isFitCondition(ForgeLv, ev.Value_1, ev.Value_2) == true ? new Color(1, 1, 1, 1) : new Color(0, 0, 0, 1);
        }
        m_Item1.GetComponent<UISprite>().GrayScale = !GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Qianghua);
        m_Item2.GetComponent<UISprite>().GrayScale = Global.IsForbidFun(ForbiddenFlag.BaoShi) || !GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.BaoShiEquip);

        int vipLevel = 0;
        if (Global.Data.roleData != null)
        {
            vipLevel = Global.Data.roleData.VIPLevel;
        }
        Color colvip = vipLevel > 0 ? new Color(1, 1, 1, 1) : new Color(0, 0, 0, 1);
    }

    /// <summary>
    /// Collects the forge level, or the zhuling level when isZhuiJia is set, of each equipped slot
    /// from Weapon up to but not including None; empty slots add nothing.
    /// </summary>
    private List<int> EveryPosForgeLv(bool isZhuiJia = false)
    {
        List<int> forgeLevels = new List<int>();
        for (int i = (int)ZhuangBeiBuWeiType.Weapon; i < (int)ZhuangBeiBuWeiType.None; i++)
        {
            if (Global.Data.roleData.RoleEquipPartDataDic.ContainsKey(i))
            {
                if (!isZhuiJia)
                    forgeLevels.Add(Global.Data.roleData.RoleEquipPartDataDic[i].byForge_lv);
                else
                    forgeLevels.Add(Global.Data.roleData.RoleEquipPartDataDic[i].byZhuling_lv);
            }
        }
        return forgeLevels;
    }

    /// <summary>
    /// True when at least count entries are at or above level; levels 5, 3, 7 with level 5 and
    /// count 2 give true.
    /// </summary>
    private bool isFitCondition(List<int> ForgeLv, int count, int level)
    {
        int _count = 0;
        for (int i = 0; i < ForgeLv.Count; i++)
        {
            if (ForgeLv[i] >= level)
            {
                _count++;
            }
        }
        if (_count >= count)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Highlights a tab: refreshes the recommend button sprite, moves the selection effect onto it
    /// with a fixed offset, restyles every tab label (child 1) as plain or gradient, and replays
    /// the alpha and stretch tweens of the panel matching the tab's index.
    /// </summary>
    private void SwicthTab(GameObject curTab)
    {
        SetBtnTuiJianJiaDian();
        m_effect.transform.localPosition = curTab.transform.localPosition + new Vector3(24f, 16f, 0f);
        TweenAlpha tweenAlpha = null;
        TweenPanelStretch tweenPanelStretch = null;
        for (int i = 0; i < tabList.Count; i++)
        {
            UILabel label = tabList[i].transform.GetChild(1).gameObject.GetComponent<UILabel>();
            if (tabList[i] == curTab)
            {
                label.color = TMUITool.HexToColorEx(0xFFFFFF);
                label.applyGradient = false;

                if (i == 0)
                {
                    tweenAlpha = m_ShuXingPanel.GetComponent<TweenAlpha>();
                    tweenPanelStretch = m_ShuXingPanel.GetComponent<TweenPanelStretch>();
                }
                else if (i == 1)
                {
                    tweenAlpha = m_AddPointPanel.GetComponent<TweenAlpha>();
                    tweenPanelStretch = m_AddPointPanel.GetComponent<TweenPanelStretch>();
                }
                else if (i == 2)
                {
                    tweenAlpha = m_GuoShiPartUI.GetComponent<TweenAlpha>();
                    tweenPanelStretch = m_GuoShiPartUI.GetComponent<TweenPanelStretch>();
                }
                else if (i == 3)
                {
                    tweenAlpha = m_YSGuoShiPartUI.GetComponent<TweenAlpha>();
                    tweenPanelStretch = m_YSGuoShiPartUI.GetComponent<TweenPanelStretch>();
                }

                if (tweenAlpha != null)
                {
                    tweenAlpha.delay = 0;
                    tweenAlpha.ResetToBeginning();
                    tweenAlpha.PlayForward();
                }
                if (tweenPanelStretch != null)
                {
                    tweenPanelStretch.delay = 0;
                    tweenPanelStretch.ResetToBeginning();
                    tweenPanelStretch.PlayForward();
                }
            }
            else
            {
                label.applyGradient = true;
                label.color = TMUITool.HexToColorEx(0xFFFFFF);
                label.gradientTop = TMUITool.HexToColorEx(0xFFFFFF);
                label.gradientBottom = TMUITool.HexToColorEx(0xA8B5C5);
            }
        }
    }

    /// <summary>
    /// Records the tab and rebuilds its content; an index outside 0 to 3 only changes selectTag.
    /// </summary>
    private void OnSelectBtn(int index)
    {
        selectTag = index;
        switch (index)
        {
            case 0: ShowProperty(); break;
            case 1: ShowJiaDianProperty(); break;
            case 2: ShowGuoShiPart(); break;
            case 3: ShowYSGuoShiPart(); break;
        }
    }

    /// <summary>
    /// Ensures one point item per stat and names it: existing items are renamed, missing ones are
    /// created through SetAddPointItem.
    /// </summary>
    private void ShowAddPoint()
    {
        LoadAddPoint();

        if (newAddPointDir != null && newAddPointDir.Count > 0)
        {
            var iter = newAddPointDir.GetEnumerator();
            while (iter.MoveNext())
            {
                AddPointItem value = null;
                if (pointItemDir.TryGetValue(iter.Current.Key, out value))
                {
                    switch (iter.Current.Key)
                    {
                        case 0: RefreshAddPointItem(value, Localization.Get("STR_LILIANG907")); break;
                        case 1: RefreshAddPointItem(value, Localization.Get("STR_ZHILI6660")); break;
                        case 2: RefreshAddPointItem(value, Localization.Get("STR_MINJIE6661")); break;
                        case 3: RefreshAddPointItem(value, Localization.Get("STR_TILI6662")); break;
                    }
                }
                else
                {
                    switch (iter.Current.Key)
                    {
                        case 0: SetAddPointItem(iter.Current.Key, Localization.Get("STR_LILIANG907")); break;
                        case 1: SetAddPointItem(iter.Current.Key, Localization.Get("STR_ZHILI6660")); break;
                        case 2: SetAddPointItem(iter.Current.Key, Localization.Get("STR_MINJIE6661")); break;
                        case 3: SetAddPointItem(iter.Current.Key, Localization.Get("STR_TILI6662")); break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the point tab and rebuilds its derived-attribute rows, creating a row the first time
    /// an id appears and refreshing it afterwards. isShow true keeps the wash popup as it is, which
    /// RefreshUI uses on data changes. The point items are updated by a restarted
    /// DelaySetProItemTxt run.
    /// </summary>
    private void ShowJiaDianProperty(bool isShow = false)
    {
        if (!isShow)
        {
            washPointPart.gameObject.SetActive(isShow);
        }
        m_GuoShiPartUI.SetActive(false);
        LoadJiaDianProperty();
        m_AddPointPanel.SetActive(true);
        m_ShuXingPanel.SetActive(false);

        m_YSGuoShiPartUI.SetActive(false);

        int lastPoint = CalcPoint();
        m_lastPointValue.text = lastPoint.ToString();
        m_AutoAddPoint.value = Global.Data.roleData.AutoAssignPropertyPoint == 0 ? false : true;
        if (addPointProsDir != null && addPointProsDir.Count > 0)
        {
            var iter = addPointProsDir.GetEnumerator();
            int i = 0;
            while (iter.MoveNext())
            {
                // Rows are kept only for ids that have a RoleTipVO; i counts only kept rows, so
                // the background alternates on what is shown.
                RoleTipVO vo = RoleTipVO.GetVoByZiDuan(((ExtProp)iter.Current.Key).ToString());
                if (vo != null)
                {
                    GameObject rowObj = null;
                    if (addPointObjDir.TryGetValue(iter.Current.Key, out rowObj))
                    {
                        if (rowObj != null)
                            RefreshAddPointPropertyItem(rowObj, vo.Name, iter.Current.Value, i % 2 != 0 ? false : true);
                    }
                    else
                        SetAddPointPropertyItem(iter.Current.Key, vo.Name, iter.Current.Value, i % 2 != 0 ? false : true);

                    ++i;
                }
            }
        }
        // Stopping the previous run first keeps a single coroutine updating the items.
        if (itr != null && aTmUIPanel != null)
        {
            aTmUIPanel.StopCoroutine(itr);
        }
        itr = DelaySetProItemTxt();
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StartCoroutine(itr);
        }
    }

    /// <summary>
    /// Reads the four stats by index, the same GetCurrentRolePropOutGuoShi(1, i) values the point
    /// items show; totalPoint is their sum with a floor of 1.
    /// </summary>
    private void LoadAddPoint()
    {
        if (newAddPointDir != null && newAddPointDir.Count > 0)
        {
            newAddPointDir.Clear();
        }

        double strength = Global.GetCurrentRolePropOutGuoShi(1, 0);
        double minjie = Global.GetCurrentRolePropOutGuoShi(1, 2);
        double tili = Global.GetCurrentRolePropOutGuoShi(1, 3);
        double zhili = Global.GetCurrentRolePropOutGuoShi(1, 1);

        if (newAddPointDir != null)
        {
            newAddPointDir.Add(0, (int)Global.GetCurrentRolePropOutGuoShi(1, 0) + string.Empty); //Strength
        }
        if (newAddPointDir != null)
        {
            newAddPointDir.Add(1, (int)Global.GetCurrentRolePropOutGuoShi(1, 1) + string.Empty); // intellect
        }
        if (newAddPointDir != null)
        {
            newAddPointDir.Add(2, (int)Global.GetCurrentRolePropOutGuoShi(1, 2) + string.Empty); //dexterity
            newAddPointDir.Add(3, (int)Global.GetCurrentRolePropOutGuoShi(1, 3) + string.Empty); //constitution
        }

        totalPoint = strength + minjie + tili + zhili;

        if (totalPoint <= 0)
        {
            totalPoint = 1;
        }
    }

    /// <summary>
    /// Occupations 0 and 2 get the physical attack range, 1 and 3 the magic one, ZhiYe.Wizard both;
    /// every occupation then gets the ExtMinDefV and ExtMinAttackV ranges, life (cast to long),
    /// magic and speed.
    /// </summary>
    private void LoadJiaDianProperty()
    {
        if (addPointProsDir != null && addPointProsDir.Count > 0)
        {
            addPointProsDir.Clear();
        }
        //其他属性
        int occup = Global.Data.roleData.Occupation;
        string str = string.Empty;
        if (addPointProsDir != null)
        {
            if (occup == 0 || occup == 2)
            {
                str = string.Format("{0}-{1}", (int)Global.GetCurrentRoleProp(2, 7), (int)Global.GetCurrentRoleProp(2, 8));
                addPointProsDir.Add((int)ExtProp.ExtPhyMinAtkV, str);
            }
            else if (occup == 1 || occup == 3)
            {
                str = string.Format("{0}-{1}", (int)Global.GetCurrentRoleProp(2, 9), (int)Global.GetCurrentRoleProp(2, 10));
                addPointProsDir.Add((int)ExtProp.ExtMagMinAtkV, str);
            } else if (occup == (int)ZhiYe.Wizard)
            {
                str = string.Format("{0}-{1}", (int)Global.GetCurrentRoleProp(2, 7),
                                                                (int)Global.GetCurrentRoleProp(2, 8));
                addPointProsDir.Add((int)ExtProp.ExtPhyMinAtkV, str);
                str = string.Format("{0}-{1}", (int)Global.GetCurrentRoleProp(2, 9),
                                                                (int)Global.GetCurrentRoleProp(2, 10));
                addPointProsDir.Add((int)ExtProp.ExtMagMinAtkV, str);
            }

            str = string.Format("{0}-{1}", (int)Global.GetCurrentRoleProp(2, 3),
                                            (int)Global.GetCurrentRoleProp(2, 4));
            addPointProsDir.Add((int)ExtProp.ExtMinDefV, str);
            str = string.Format("{0}-{1}", (int)Global.GetCurrentRoleProp(2, 5),
                                            (int)Global.GetCurrentRoleProp(2, 6));
            addPointProsDir.Add((int)ExtProp.ExtMinAttackV, str);
            addPointProsDir.Add((int)ExtProp.MaxLifeV, (long)Global.GetCurrentRoleProp(2, 13) + string.Empty);
            addPointProsDir.Add((int)ExtProp.MaxMagicV, (int)Global.GetCurrentRoleProp(2, 18) + string.Empty);
            addPointProsDir.Add((int)ExtProp.Speed, (int)Global.GetCurrentRoleProp(2, 19) + string.Empty);
        }
    }

    /// <summary>
    /// Fills the attribute-tab dictionary with the four stats, life as current/max, one attack
    /// range chosen by occupation and, for occupation 4, by MjsOccupat, then the ExtMinDefV and
    /// ExtMinAttackV ranges; the GuoShi dictionary gets only the four stats.
    /// </summary>
    private void LoadStaticInfo()
    {
        if (basicProsDir == null)
        {
            basicProsDir = new Dictionary<int, string>();
        }
        if (basicProsDirForGuoShi == null)
        {
            basicProsDirForGuoShi = new Dictionary<int, string>();
        }
        basicProsDir.Clear();
        basicProsDirForGuoShi.Clear();
        basicProsDir.Add((int)ExtProp.Strength, (int)Global.GetCurrentRoleProp(1, 0) + string.Empty);
        basicProsDirForGuoShi.Add((int)ExtProp.Strength, (int)Global.GetCurrentRoleProp(1, 0) + string.Empty);
        basicProsDir.Add((int)ExtProp.Intelligence, (int)Global.GetCurrentRoleProp(1, 1) + string.Empty);
        basicProsDirForGuoShi.Add((int)ExtProp.Intelligence, (int)Global.GetCurrentRoleProp(1, 1) + string.Empty);
        basicProsDir.Add((int)ExtProp.Dexterity, (int)Global.GetCurrentRoleProp(1, 2) + string.Empty);
        basicProsDirForGuoShi.Add((int)ExtProp.Dexterity, (int)Global.GetCurrentRoleProp(1, 2) + string.Empty);
        basicProsDir.Add((int)ExtProp.Constitution, (int)Global.GetCurrentRoleProp(1, 3) + string.Empty);
        basicProsDirForGuoShi.Add((int)ExtProp.Constitution, (int)Global.GetCurrentRoleProp(1, 3) + string.Empty);
        basicProsDir.Add((int)ExtProp.MaxLifeV, Global.Data.roleData.NewLifeV + "/" + Global.Data.roleData.NewMaxLifeV);
        // 混合职业根据outoccupation来判断显示物攻还是魔法攻击
        if (Global.Data.roleData.Occupation == 0 || Global.Data.roleData.Occupation == 2 || (Global.Data.roleData.Occupation == 4 && Global.Data.roleData.MjsOccupat == 0))
        {
            basicProsDir.Add((int)ExtProp.ExtPhyMinAtkV, (int)Global.GetCurrentRoleProp(2, 7) + "-" + (int)Global.GetCurrentRoleProp(2, 8));
        }
        else if (Global.Data.roleData.Occupation == 1 || Global.Data.roleData.Occupation == 3 || (Global.Data.roleData.Occupation == 4 && Global.Data.roleData.MjsOccupat == 1))
        {
            basicProsDir.Add((int)ExtProp.ExtMagMinAtkV, (int)Global.GetCurrentRoleProp(2, 9) + "-" + (int)Global.GetCurrentRoleProp(2, 10));
        }

        basicProsDir.Add((int)ExtProp.ExtMinDefV, (int)Global.GetCurrentRoleProp(2, 3) + "-" + (int)Global.GetCurrentRoleProp(2, 4));
        basicProsDir.Add((int)ExtProp.ExtMinAttackV, (int)Global.GetCurrentRoleProp(2, 5) + "-" + (int)Global.GetCurrentRoleProp(2, 6));
    }

    private void LoadStaticYSInfo()
    {

    }

    /// <summary>
    /// Builds the explanation list once, while the grid is empty: a fixed entry from two localized
    /// strings, then each RoleTipVO whose IsShowTips is 0, each label stacked below the last with a
    /// 2 unit gap and a collider sized to it. With a first label 40 high the next starts at -42.
    /// </summary>
    private void ShowAttributePanel()
    {
        if (m_AttributePanel == null)
        {
            return;
        }
        m_AttributePanel.SetActive(true);
        UILabel label = GetLabel(n_AttributeLabel, m_AttributePanel);
        UILabel top = GetLabel(n_AttributeTop, m_AttributePanel);
        GameObject bg = GetGameObject(n_AttributeBg, m_AttributePanel);
        GameObject grid = GetGameObject(n_AttributeGrid, m_AttributePanel);
        if (grid.transform.childCount == 0)
        {
            var dict = ConfigVO<RoleTipVO>.Instance.GetData();
            var iter = dict.GetEnumerator();
            int offset = 0;

            GameObject item = NGUITools.AddChild(grid, label.gameObject);
            item.SetActive(true);
            UILabel lb = item.GetComponent<UILabel>();
            StringBuilder sb = new StringBuilder();
            sb.Append("[8dacc8]");
            sb.Append(Localization.Get("STR_BAOLIZHI29"));
            sb.Append("[-]");
            sb.Append("\n");
            sb.Append("[adbac8]");
            sb.Append(Localization.Get("STR_HONGMINGZHUANGTAIXIABEI465"));
            sb.Append("[-]");
            sb.Append("\n");
            lb.text = sb.ToString();
            BoxCollider box = item.GetComponent<BoxCollider>();
            box.size = new Vector3(lb.width, lb.height, 0);
            box.center = new Vector3(0, -(lb.height / 2), 0);
            item.transform.localPosition = new Vector3(0, offset, 0);
            offset -= (lb.height + 2);

            while (iter.MoveNext())
            {
                RoleTipVO vo = iter.Current.Value;
                if (vo.IsShowTips != 0)
                {
                    continue;
                }

                item = NGUITools.AddChild(grid, label.gameObject);
                item.SetActive(true);
                lb = item.GetComponent<UILabel>();
                sb = new StringBuilder();
                sb.Append("[8dacc8]");
                sb.Append(vo.Name);
                sb.Append("[-]");
                sb.Append("\n");
                sb.Append("[adbac8]");
                sb.Append(vo.NameDdes);
                sb.Append("[-]");
                sb.Append("\n");
                lb.text = sb.ToString();
                box = item.GetComponent<BoxCollider>();
                box.size = new Vector3(lb.width, lb.height, 0);
                box.center = new Vector3(0, -(lb.height / 2), 0);
                item.transform.localPosition = new Vector3(0, offset, 0);
                offset -= (lb.height + 2);
            }
            iter.Dispose();
        }
        // The background handler is reassigned on each show and only hides the panel.
        bg.GetComponent<TMButton>().MouseLeftButtonUp = (e) =>
        {
            HideAttributePanel();
        };
    }

    private void HideAttributePanel()
    {
        if (m_AttributePanel == null)
        {
            return;
        }
        m_AttributePanel.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the detail list from RoleTipVO rows with Show above 0 whose id is in the current
    /// property data. Values above 0 become rows, as integers or as a percent of the value times
    /// 100; holy shield HP is added when that feature is open and allowed, and slots up to 15 are
    /// blanked. Rows reuse existing children by slot index.
    /// </summary>
    private void ShowDetailPanel()
    {
        m_Items.ClearListBox();
        if (DetailDir != null)
        {
            DetailDir.Clear();
        }
        var dict = ConfigVO<RoleTipVO>.Instance.GetDataList();
        if (dict == null)
        {
            return;
        }

        if (dict != null)
        {
            _listShowElementMaxMin.Clear();
            var iter = dict.GetEnumerator();
            int i = 0;
            while (iter.MoveNext())
            {
                int id = iter.Current.ID;
                int show = iter.Current.Show;
                string name = iter.Current.Name;
                if (show <= 0)
                {
                    continue;
                }

                if (!Global.Data.CurrentPropData.DicProperty.ContainsKey(id))
                {
                    continue;
                }

                // The partner of an element min-max row already shown is skipped.
                if (_listShowElementMaxMin.Contains(id))
                {
                    continue;
                }

                ExtProp prop = (ExtProp)id;
                string slave = prop.ToString();
                // The value is read through the id of the RoleTipVO found by the ExtProp name.
                var vo = RoleTipVO.GetVoByZiDuan(slave);
                if (vo == null)
                {
                    continue;
                }

                int propId = vo.ID;
                double pV = Global.GetCurrentRoleProp(2, propId);

                bool isInt = RoleTipVO.IsInt(id);

                if (pV > 0)
                {
                    if (!isInt)
                    {
                        double percentValue = Global.CalcuateDouble(pV * 100, 1, false);
                        if (percentValue > 0)
                        {
                            SetDetailedPropertyItem(id, name, percentValue + "%", i);
                        }
                    }
                    else
                    {
                        SetDetailedPropertyItem(id, name, (int)pV + string.Empty, i);
                    }
                    ++i;
                }
            }

            bool isForbidenHolyShield = Global.IsForbidFun(ForbiddenFlag.HolyShield);
            bool showHolyShieldValue = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.HolyShield, false, false);
            if (showHolyShieldValue && !isForbidenHolyShield)
            {
                StringBuilder builder = new StringBuilder();
                int maxHp = Global.Data.roleData.HolyShieldHPMax;
                // A zero max with a shield equipped falls back to that shield's configured max.
                if (maxHp <= 0 && Global.Data.roleData.HolyShieldID > 0)
                {
                    maxHp = HolyShieldData.GetHolyShieldHPMax(Global.Data.roleData.HolyShieldID);
                }
                builder.AppendFormat("{0}/{1}", Global.Data.roleData.HolyShieldHP.ToString(), maxHp.ToString());
                // Id 100000 names this row so RefreshHolyShieldValue can find it.
                SetDetailedPropertyItem(100000, TMUITool.GetStringByLocalization("STR_HOLYSHIELD_NAME"), builder.ToString(), i);
                builder.Remove(0, builder.Length);
                builder = null;
                ++i;
            }

            //list没填满Item,设置为空
            for (; i < 15; ++i)
            {
                ShowDetailNullPropertyItem(i);
            }
        }
    }


    /// <summary>
    /// Updates only the HP text of the holy shield row, found by its name 100000; does nothing when
    /// that row was not built.
    /// </summary>
    public void RefreshHolyShieldValue()
    {
        if (m_Items == null)
        {
            return;
        }
        Transform trans = m_Items.transform.FindChild("100000");
        if (trans == null)
        {
            return;
        }
        GameObject item = trans.gameObject;
        UILabel name = GetLabel("ShuXingStatic", item);
        UILabel value = GetLabel("ShuXingValue", item);
        UISprite icon = GetSprite("bg", item);
        UISprite spriteicon = GetSprite("ShuxingIcon", item);
        if (value != null)
        {
            StringBuilder builder = new StringBuilder();
            int maxHp = Global.Data.roleData.HolyShieldHPMax;
            if (maxHp <= 0 && Global.Data.roleData.HolyShieldID > 0)
            {
                maxHp = HolyShieldData.GetHolyShieldHPMax(Global.Data.roleData.HolyShieldID);
            }
            builder.AppendFormat("{0}/{1}", Global.Data.roleData.HolyShieldHP.ToString(), maxHp.ToString());
            value.text = builder.ToString();
            builder.Remove(0, builder.Length);
            builder = null;
        }
    }

    /// <summary>
    /// Fills the detail row at the slot index, reusing a child or adding one. Values that trim to
    /// 0, 0% or 0-0 are skipped. Rows of an element type take its colors and icon, and ids in
    /// LIST_ELEMENT_MAX_MIN_ID are merged with a neighbour into a min-max pair.
    /// </summary>
    private void SetDetailedPropertyItem(int id, string name, string num, int index = 0)
    {
        bool showBg = index % 2 != 0 ? false : true;
        if(num.Trim() == "0" || num.Trim() == "0%" || num.Trim() == "0-0")
        {
            return;
        }
        GameObject item = null;
        if (index < m_Items.transform.childCount)
        {
            item = m_Items.transform.GetChild(index).gameObject;
        }
        else
        {
            item = NGUITools.AddChild(m_Items.gameObject, m_DetailedPropertyItem);
        }
        item.SetActive(true);
        UILabel zidulb = GetLabel("ShuXingStatic", item);
        UILabel shuxingValue = GetLabel("ShuXingValue", item);
        UISprite icon = GetSprite("bg", item);
        UISprite jianTou = GetSprite("ShuxingIcon", item);
        if(jianTou != null)
        {
            jianTou.gameObject.SetActive(false);
        }
        if (shuxingValue != null && zidulb != null && icon != null)
        {
            ElementPorpType type = RoleTipVO.GetElementProperty(id);
            Color colorName;
            Color colorNum;
            RoleTipVO.GetElementPropColor(type, out colorName, out colorNum);
            zidulb.color = colorName;
            shuxingValue.color = colorNum;
            switch (type)
            {
                case ElementPorpType.Null:
                case ElementPorpType.ZongHe:
                    break;
                default:
                    if (jianTou != null)
                    {
                        jianTou.spriteName = RoleTipVO.GetElementPropIconName(type);
                        jianTou.gameObject.SetActive(true);
                        jianTou.MakePixelPerfect();
                        Vector3 pos = jianTou.transform.localPosition;
                        pos.x = -210;
                        jianTou.transform.localPosition = pos;
                    }
                    if (RoleTipVO.LIST_ELEMENT_MAX_MIN_ID.Contains(id))
                    {
                        // The pair is (id-1, id) when id-1 is listed, else (id, id+1) when id+1
                        // is, else id alone; id 120 with 119 listed shows the 119-120 range. Both
                        // ids are recorded so the outer loop skips the other one.
                        int firstIndex = id - 1;
                        int endIndex = id + 1;
                        int firstId = id;
                        int endId = id;
                        if (RoleTipVO.LIST_ELEMENT_MAX_MIN_ID.Contains(firstIndex))
                        {
                            firstId = firstIndex;
                            endId = id;
                        }
                        else if (RoleTipVO.LIST_ELEMENT_MAX_MIN_ID.Contains(endIndex))
                        {
                            firstId = id;
                            endId = endIndex;
                        }
                        name = RoleTipVO.GetNameByID(id);
                        bool isInt = RoleTipVO.IsInt(id);
                        
                        if (isInt)
                        {
                            num = string.Format("{0}-{1}", (int)Global.Data.CurrentPropData.GetProperty(firstId), (int)Global.Data.CurrentPropData.GetProperty(endId));
                        }
                        else
                        {
                            num = string.Format("{0}%-{1}%", Global.CalcuateDouble(Global.Data.CurrentPropData.GetProperty(firstId) * 100, 1, false), Global.CalcuateDouble(Global.Data.CurrentPropData.GetProperty(endId) * 100, 1, false));
                        }
                        if (!_listShowElementMaxMin.Contains(firstId))
                        {
                            _listShowElementMaxMin.Add(firstId);
                        }
                        if (!_listShowElementMaxMin.Contains(endId))
                        {
                            _listShowElementMaxMin.Add(endId);
                        }
                    }
                    break;
            }
            zidulb.text = name;
            shuxingValue.text = num;
            icon.gameObject.SetActive(showBg);
        }
        if (id > 0)
        {
            item.name = id.ToString();
            int inde = id;
            // Ids are unique within one ShowDetailPanel pass because DetailDir is cleared at its
            // start; Add throws on a repeat.
            DetailDir.Add(id, item);
        }
        UIEventListener.Get(item).onPress = (s, e) =>
          {
          };
    }

    /// <summary>
    /// Creates a derived-attribute row and registers it by id; the value label sits at x 168 when
    /// the gain arrow shows and at 258 otherwise.
    /// </summary>
    private void SetAddPointPropertyItem(int id, string name, string num, bool showBg = false, bool showUp = false)
    {
        GameObject item = NGUITools.AddChild(m_PropertyGrid.gameObject, m_AddPointItem);
        addPointObjDir.Add(id, item);
        item.SetActive(true);
        item.name = id.ToString();
        UILabel zidulb = GetLabel("ShuXingStatic", item);
        UILabel shuxingValue = GetLabel("ShuXingValue", item);
        UISprite icon = GetSprite("bg", item);
        UILabel upValue = GetLabel("upvalue", item);
        UISprite jiantou = GetSprite("up", item);
        if (shuxingValue != null && zidulb != null && icon != null && upValue != null)
        {
            zidulb.text = name;
            shuxingValue.text = num;
            icon.gameObject.SetActive(showBg);
            jiantou.gameObject.SetActive(showUp);
            upValue.gameObject.SetActive(showUp);

            if (showUp)
            {
                shuxingValue.transform.localPosition = new Vector3(168, -5f, 0f);
            }
            else
            {
                shuxingValue.transform.localPosition = new Vector3(258, -5f, 0f);
            }
        }
    }

    /// <summary>
    /// Same layout as SetAddPointPropertyItem, applied to an existing row.
    /// </summary>
    private void RefreshAddPointPropertyItem(GameObject obj, string name, string num, bool showBg = false, bool showUp = false)
    {
        UILabel zidulb = GetLabel("ShuXingStatic", obj);
        UILabel shuxingValue = GetLabel("ShuXingValue", obj);
        UISprite icon = GetSprite("bg", obj);
        UILabel upValue = GetLabel("upvalue", obj);
        UISprite jiantou = GetSprite("up", obj);
        if (shuxingValue != null && zidulb != null && icon != null && upValue != null)
        {
            zidulb.text = name;
            shuxingValue.text = num;
            icon.gameObject.SetActive(showBg);
            jiantou.gameObject.SetActive(showUp);
            upValue.gameObject.SetActive(showUp);

            if (showUp)
            {
                shuxingValue.transform.localPosition = new Vector3(168, -5f, 0f);
            }
            else
            {
                shuxingValue.transform.localPosition = new Vector3(258, -5f, 0f);
            }
        }
    }

    /// <summary>
    /// Unpacks an item click: e.ID becomes the id, e.X the requested amount and e.Y the extra type
    /// passed to setProVal.
    /// </summary>
    private void AddPro(AddPointItem addItem, MouseEvent e, int type)
    {
        AddPro(addItem, e.ID, e.X, type, e.Y);
    }

    /// <summary>
    /// 尝试加点
    /// </summary>
    /// <returns></returns>
    bool TryAddPoint(int type, int count, AddPointItem addItem)
    {
        // Sets the stat's pending count and checks the total against the free points. With 10 free
        // and pending 3/0/2/0, asking 6 for stat 0 totals 8, leaves 2 and is kept. Asking 12
        // totals 14, 4 over, so the stat is clamped to 12-4=8, the label shows 0 and the result is
        // false.
        int param = readyJiadianArr[type];
        readyJiadianArr[type] = count;
        int pointNum = readyJiadianArr[0] + readyJiadianArr[1] + readyJiadianArr[2] + readyJiadianArr[3];
        tryHavePoint = CalcPoint() - pointNum;

        if (tryHavePoint >= 0)
        {
            // A count that is negative or above the free points is rolled back to the previous
            // value, yet the result is still true.
            if (readyJiadianArr[type] >= 0 && readyJiadianArr[type] <= CalcPoint())
            {
                readyJiadianCount = pointNum;
                if (m_lastPointValue != null)
                {
                    m_lastPointValue.text = tryHavePoint.ToString();
                }
            }
            else
            {
                readyJiadianArr[type] = param;
            }
            return true;
        }
        else
        {
            LeftPoint = tryHavePoint + readyJiadianArr[type];
            readyJiadianArr[type] = LeftPoint;
            readyJiadianCount = LeftPoint;
            if (m_lastPointValue != null)
            {
                m_lastPointValue.text = 0 + string.Empty;
            }
            if ((readyJiadianArr[type] > 0) && addItem != null && addItem._BarJinDu != null)
            {
                addItem._BarJinDu.text = (int)Global.GetCurrentRolePropOutGuoShi(1, type) + " " + "[00C800]+" + readyJiadianArr[type] + "[-]";
            }
            return false;
        }
    }

    /// <summary>
    /// Updates every point item's slider only while the panel exists.
    /// </summary>
    void RefreshSlider(bool show)
    {
        if (aTmUIPanel != null)
        {
            DelayRefrshSlider(show);
        }
    }

    private void DelayRefrshSlider(bool show)
    {
        if (pointItemDir != null && pointItemDir.Count > 0)
        {
            var iter = pointItemDir.GetEnumerator();
            while (iter.MoveNext())
            {
                iter.Current.Value.RefreshSlider(show);
            }
        }
    }

    /// <summary>
    /// Applies a requested pending amount to one stat. After TryAddPoint it refreshes the item's
    /// value, bar and label, shows the LESSPOINT hint when the request was clamped, then enters or
    /// leaves preview mode by whether any item shows a preview, and updates the derived-gain rows.
    /// Id 0 passes false to setProVal, any other id true; the recommend button always passes 1.
    /// </summary>
    private void AddPro(AddPointItem addItem, int id, int addNum, int type, int type1 = 0)
    {
        addItem.ProMaxVal = CalcPoint();

        if (!TryAddPoint(type, addNum, addItem))
        {
            if (readyJiadianArr[0] + readyJiadianArr[1] + readyJiadianArr[2] + readyJiadianArr[3] == CalcPoint())
            {
                addItem.setProVal(readyJiadianArr[type], id == 0 ? false : true, type, type1);
                if (readyJiadianArr[type] < 0)
                {
                    // Bar fill is (stat value + pending) / PointsByLevelUp; stat 30, pending 5 and
                    // 100 per level up give 0.35.
                    addItem._ProgressBar.value = (int)Global.GetCurrentRolePropOutGuoShi(1, type) * 1.0f / (int)Global.Data.CurrentPropData.PointsByLevelUp;
                }
                else
                {
                    addItem._ProgressBar.value = (readyJiadianArr[type] + (int)Global.GetCurrentRolePropOutGuoShi(1, type)) * 1.0f / (int)Global.Data.CurrentPropData.PointsByLevelUp;
                }
            }
            else
            {
                addItem.setProVal(readyJiadianArr[type], true, type, type1);
            }
            string value = m_lastPointValue.text;
            if (!string.IsNullOrEmpty(value))
            {
                int lastPoint = int.Parse(value);
                // The hint is skipped for id 0 when no free points show and the item's preVal
                // equals the clamped amount.
                if (id == 0 && lastPoint <= 0 && addItem.preVal >= 0 && addItem.preVal == readyJiadianArr[type])
                {
                    return;
                }
            }
            Super.HintMainText(Localization.Get("STR_JIADIAN_LESSPOINT"), 0, MainHintLogic.HintIconType.Goods);
            RefreshSlider(true);
        }
        else
        {
            // A zero or negative pending count shows just the stat value; a positive one appends
            // the gain in green.
            if (readyJiadianArr[type] <= 0)
            {
                addItem.setProVal(readyJiadianArr[type], true, type, type1);
                addItem._BarJinDu.text = (int)Global.GetCurrentRolePropOutGuoShi(1, type) + string.Empty;
                RefreshSlider(true);
            }
            else
            {
                addItem.setProVal(readyJiadianArr[type], id == 0 ? false : true, type, type1);
                addItem._BarJinDu.text = (int)Global.GetCurrentRolePropOutGuoShi(1, type) + " " + "[7AE47A" + "FF]+" + readyJiadianArr[type] + "[-]";
                RefreshSlider(true);
            }
        }
        bool anyPreviewShown = false;

        addItem.ShowPro(true, readyJiadianArr[type]);

        // Preview mode is on when any item reports a shown preview.
        var iter = pointItemDir.GetEnumerator();
        while (iter.MoveNext())
        {
            AddPointItem item = iter.Current.Value;
            anyPreviewShown = anyPreviewShown || item.isShowProView;
        }
        SetAddPointNormal(anyPreviewShown);

        ShowTryAddAttri();
    }

    /// <summary>
    /// 显示尝试加点后的属性值
    /// </summary>
    void ShowTryAddAttri()
    {
        // Pending counts go to GetErJiAttribValue in the order strength, dexterity, constitution,
        // intelligence, which differs from the array order.
        int str = readyJiadianArr[0];
        int ind = readyJiadianArr[1];
        int dex = readyJiadianArr[2];
        int consti = readyJiadianArr[3];

        int nPhyAtkPoint = 0, nPhyMaxAtkPoint = 0, nMagAtkPoint = 0, nMagMaxAtkPoint = 0, nDefPoint = 0, nMaxDefPoint = 0,
            nAttackPoint = 0, nMaxAttackPoint = 0, nLifePoint = 0, nSpeedPoint = 0, nMagicPoint = 0;

        GoodsManager.GetErJiAttribValue(str, dex, consti, ind,
                   out nPhyAtkPoint, out nPhyMaxAtkPoint, out nMagAtkPoint,
                   out nMagMaxAtkPoint, out nDefPoint, out nMaxDefPoint, out nAttackPoint,
                   out nMaxAttackPoint, out nLifePoint, out nSpeedPoint, out nMagicPoint);

        // noUp is true when none of the checked gains is positive; each value label then returns
        // to x 258, otherwise every row uses 168 so the columns line up.
        bool noUp = nSpeedPoint <= 0 && nMagicPoint <= 0 && nLifePoint <= 0 && nAttackPoint <= 0 && nDefPoint <= 0 && nPhyAtkPoint <= 0;

        GameObject go = null;
        UISprite up = null;
        UILabel upvv = null;
        UILabel vv = null;

        // Each block shows the arrow and amount only for a positive gain; rows not built for this
        // occupation are skipped.
        if (addPointObjDir.TryGetValue((int)ExtProp.ExtPhyMinAtkV, out go))
        {
            up = GetSprite("up", go);
            upvv = GetLabel("upvalue", go);
            vv = GetLabel("ShuXingValue", go);
            up.gameObject.SetActive(nPhyAtkPoint > 0);
            upvv.gameObject.SetActive(nPhyAtkPoint > 0);
            if (nPhyAtkPoint > 0)
            {
                vv.transform.localPosition = new Vector3(168f, -5f, 0f);
                upvv.text = nPhyAtkPoint + string.Empty;
            }
            else
            {
                vv.transform.localPosition = new Vector3(258f, -5f, 0f);
                upvv.text = string.Empty;
            }
            vv.transform.localPosition = new Vector3(noUp ? 258 : 168, -5f, 0f);
        }
        if (addPointObjDir.TryGetValue((int)ExtProp.ExtMagMinAtkV, out go))
        {
            up = GetSprite("up", go);
            upvv = GetLabel("upvalue", go);
            vv = GetLabel("ShuXingValue", go);
            up.gameObject.SetActive(nMagAtkPoint > 0);
            upvv.gameObject.SetActive(nMagAtkPoint > 0);
            if (nMagAtkPoint > 0)
            {
                vv.transform.localPosition = new Vector3(168f, -5f, 0f);
                upvv.text = nMagAtkPoint + string.Empty;
            }
            else
            {
                vv.transform.localPosition = new Vector3(258f, -5f, 0f);
                upvv.text = string.Empty;
            }
            vv.transform.localPosition = new Vector3(noUp ? 258 : 168, -5f, 0f);
        }
        if (addPointObjDir.TryGetValue((int)ExtProp.ExtMinDefV, out go))
        {
            up = GetSprite("up", go);
            upvv = GetLabel("upvalue", go);
            up.gameObject.SetActive(nDefPoint > 0);
            upvv.gameObject.SetActive(nDefPoint > 0);
            vv = GetLabel("ShuXingValue", go);
            if (nDefPoint > 0)
            {
                vv.transform.localPosition = new Vector3(168f, -5f, 0f);
                upvv.text = nDefPoint + string.Empty;
            }
            else
            {
                vv.transform.localPosition = new Vector3(258f, -5f, 0f);
                upvv.text = string.Empty;
            }
            vv.transform.localPosition = new Vector3(noUp ? 258 : 168, -5f, 0f);
        }
        if (addPointObjDir.TryGetValue((int)ExtProp.ExtMinAttackV, out go))
        {
            up = GetSprite("up", go);
            upvv = GetLabel("upvalue", go);
            up.gameObject.SetActive(nAttackPoint > 0);
            upvv.gameObject.SetActive(nAttackPoint > 0);
            vv = GetLabel("ShuXingValue", go);
            if (nAttackPoint > 0)
            {
                vv.transform.localPosition = new Vector3(168f, -5f, 0f);
                upvv.text = nAttackPoint + string.Empty;
            }
            else
            {
                vv.transform.localPosition = new Vector3(258f, -5f, 0f);
                upvv.text = string.Empty;
            }
            vv.transform.localPosition = new Vector3(noUp ? 258 : 168, -5f, 0f);
        }
        if (addPointObjDir.TryGetValue((int)ExtProp.MaxLifeV, out go))
        {
            up = GetSprite("up", go);
            upvv = GetLabel("upvalue", go);
            up.gameObject.SetActive(nLifePoint > 0);
            upvv.gameObject.SetActive(nLifePoint > 0);
            vv = GetLabel("ShuXingValue", go);
            if (nLifePoint > 0)
            {
                vv.transform.localPosition = new Vector3(168f, -5f, 0f);
                upvv.text = nLifePoint + string.Empty;
            }
            else
            {
                vv.transform.localPosition = new Vector3(258f, -5f, 0f);
                upvv.text = string.Empty;
            }
            vv.transform.localPosition = new Vector3(noUp ? 258 : 168, -5f, 0f);
        }
        if (addPointObjDir.TryGetValue((int)ExtProp.MaxMagicV, out go))
        {
            up = GetSprite("up", go);
            upvv = GetLabel("upvalue", go);
            up.gameObject.SetActive(nMagicPoint > 0);
            upvv.gameObject.SetActive(nMagicPoint > 0);
            vv = GetLabel("ShuXingValue", go);
            if (nMagicPoint > 0)
            {
                vv.transform.localPosition = new Vector3(168f, -5f, 0f);
                upvv.text = nMagicPoint + string.Empty;
            }
            else
            {
                vv.transform.localPosition = new Vector3(258f, -5f, 0f);
                upvv.text = string.Empty;
            }
            vv.transform.localPosition = new Vector3(noUp ? 258 : 168, -5f, 0f);
        }
        if (addPointObjDir.TryGetValue((int)ExtProp.Speed, out go))
        {
            up = GetSprite("up", go);
            upvv = GetLabel("upvalue", go);
            up.gameObject.SetActive(nSpeedPoint > 0);
            upvv.gameObject.SetActive(nSpeedPoint > 0);
            vv = GetLabel("ShuXingValue", go);
            if (nSpeedPoint > 0)
            {
                vv.transform.localPosition = new Vector3(168f, -5f, 0f);
                upvv.text = nSpeedPoint + string.Empty;
            }
            else
            {
                vv.transform.localPosition = new Vector3(258f, -5f, 0f);
                upvv.text = string.Empty;
            }
            vv.transform.localPosition = new Vector3(noUp ? 258 : 168, -5f, 0f);
        }
    }

    /// <summary>
    /// Switches preview mode and restyles the two buttons. IsNormalAdd is set before the work, so
    /// the nested SetProItemTxt call, which calls back with false, returns at once. Leaving preview
    /// clears pending points and redraws items and gain rows; entering it hides the auto-add toggle
    /// and parks the recommend red dot off screen.
    /// </summary>
    private void SetAddPointNormal(bool isNormal)
    {
        if (IsNormalAdd == isNormal)
        {
            return;
        }
        IsNormalAdd = isNormal;

        if (IsNormalAdd == true)
        {
            m_ClearPoint.transform.GetChild(1).GetComponent<UILabel>().text = Localization.Get("STR_Common_Cancel");
            m_tuijianAdd.transform.GetChild(1).GetComponent<UILabel>().text = Localization.Get("STR_Common_Sure");
            m_tuijianAdd.transform.GetChild(1).GetComponent<UILabel>().gradientBottom = new Color(0.8235294f, 0.7921569f, 0.6431373f);

            m_ClearPoint.transform.GetChild(0).GetComponent<UISprite>().SetDimensions(131, 56);
            m_tuijianAdd.transform.GetChild(0).GetComponent<UISprite>().spriteName = "AnNiu01_2ZI";
            m_tuijianAdd.pressedSprite = "AnNiu01_2ZI";
            m_tuijianAdd.hoverSprite = "AnNiu01_2ZI";
            m_tuijianAdd.normalSprite = "AnNiu01_2ZI";
            m_tuijianAdd.transform.GetChild(0).GetComponent<UISprite>().SetDimensions(133, 56);
            m_AutoAddPoint.gameObject.SetActive(false);
            m_TuiJianAddPointHongDian.transform.localPosition = new Vector3(1000, 1000, 1000);
        }
        else
        {
            ClearValue();
            SetProItemTxt();
            ShowTryAddAttri();
            m_ClearPoint.transform.GetChild(1).GetComponent<UILabel>().text = Localization.Get("STR_JIADIAN_WASHPOINT");
            m_tuijianAdd.transform.GetChild(1).GetComponent<UILabel>().text = Localization.Get("STR_JIADIAN_TUIJIANPOINT");
            m_tuijianAdd.transform.GetChild(1).GetComponent<UILabel>().gradientBottom = new Color(0.65882355f, 0.70980394f, 0.77254903f);

            m_ClearPoint.transform.GetChild(0).GetComponent<UISprite>().SetDimensions(157, 56);
            m_tuijianAdd.transform.GetChild(0).GetComponent<UISprite>().spriteName = "AnNiu02_2ZI";
            m_tuijianAdd.pressedSprite = "AnNiu02_2ZI";
            m_tuijianAdd.hoverSprite = "AnNiu02_2ZI";
            m_tuijianAdd.normalSprite = "AnNiu02_2ZI";
            m_tuijianAdd.transform.GetChild(0).GetComponent<UISprite>().SetDimensions(157, 56);
            m_AutoAddPoint.gameObject.SetActive(true);
            m_TuiJianAddPointHongDian.transform.localPosition = new Vector3(66, 17, 0);
        }
    }

    /// <summary>
    /// Refreshes the point items now and, one frame later, sets each bar to stat / PointsByLevelUp
    /// (floored at 1), leaves preview mode and zeroes pending points. Strength 30 with 100 per
    /// level up gives a bar of 0.3.
    /// </summary>
    private IEnumerator DelaySetProItemTxt()
    {
        ShowAddPoint();

        int leftPoint = CalcPoint();
        m_lastPointValue.text = leftPoint.ToString();

        bool showAdd = leftPoint > 0;
        if (pointItemDir != null && pointItemDir.Count > 0)
        {
            var iter = pointItemDir.GetEnumerator();
            while (iter.MoveNext())
            {
                AddPointItem pointItem = iter.Current.Value;
                if (pointItem != null)
                {
                    pointItem._BarJinDu.text = (int)Global.GetCurrentRolePropOutGuoShi(1, iter.Current.Key) + string.Empty;
                    pointItem.ShowPro(false, -1);
                    pointItem.ShowAddBtn(showAdd);
                }
            }
        }

        yield return null;

        double strength = Global.GetCurrentRolePropOutGuoShi(1, 0);
        double minjie = Global.GetCurrentRolePropOutGuoShi(1, 2);
        double tili = Global.GetCurrentRolePropOutGuoShi(1, 3);
        double zhili = Global.GetCurrentRolePropOutGuoShi(1, 1);

        double total = Global.Data.CurrentPropData != null ? Global.Data.CurrentPropData.PointsByLevelUp : 0;
        if (total <= 0)
        {
            total = 1;
        }

        AddPointItem itemTmp = null;

        float strengthRate = (float)(strength / total);
        if (pointItemDir != null && pointItemDir.TryGetValue(0, out itemTmp) && itemTmp != null)
        {
            itemTmp._CurrPro.value = strengthRate;
            itemTmp._ProgressBar.value = strengthRate;
            itemTmp.AddDel();
        }

        float minjieRate = (float)(minjie / total);
        if (pointItemDir != null && pointItemDir.TryGetValue(2, out itemTmp) && itemTmp != null)
        {
            itemTmp._CurrPro.value = minjieRate;
            itemTmp._ProgressBar.value = minjieRate;
            itemTmp.AddDel();
        }

        float tiliRate = (float)(tili / total);
        if (pointItemDir != null && pointItemDir.TryGetValue(3, out itemTmp) && itemTmp != null)
        {
            itemTmp._CurrPro.value = tiliRate;
            itemTmp._ProgressBar.value = tiliRate;
            itemTmp.AddDel();
        }

        float zhiliRate = (float)(zhili / total);
        if (pointItemDir != null && pointItemDir.TryGetValue(1, out itemTmp) && itemTmp != null)
        {
            itemTmp._CurrPro.value = zhiliRate;
            itemTmp._ProgressBar.value = zhiliRate;
            itemTmp.AddDel();
        }

        SetAddPointNormal(false);

        if (readyJiadianArr != null)
        {
            for (int i = 0; i < readyJiadianArr.Length; ++i)
            {
                readyJiadianArr[i] = 0;
            }
        }
        readyJiadianCount = 0;
        SetBtnTuiJianJiaDian();
        InitAddAttr();
    }

    /// <summary>
    /// The same refresh as DelaySetProItemTxt in one call: resets item texts, sets bars by stat /
    /// PointsByLevelUp, leaves preview mode and zeroes pending points.
    /// </summary>
    public void SetProItemTxt()
    {
        ShowAddPoint();

        int lastPoint = CalcPoint();
        m_lastPointValue.text = lastPoint.ToString();

        bool canAdd = lastPoint > 0;
        if (pointItemDir != null && pointItemDir.Count > 0)
        {
            var iter = pointItemDir.GetEnumerator();

            while (iter.MoveNext())
            {
                KeyValuePair<int, AddPointItem> kv = iter.Current;
                AddPointItem addItem = kv.Value;
                if (addItem != null)
                {
                    addItem._BarJinDu.text = (int)Global.GetCurrentRolePropOutGuoShi(1, iter.Current.Key) + string.Empty;
                    addItem.ShowPro(false, -1);
                    addItem.ShowAddBtn(canAdd);
                }
            }
        }

        double strength = Global.GetCurrentRolePropOutGuoShi(1, 0);
        double minjie = Global.GetCurrentRolePropOutGuoShi(1, 2);
        double tili = Global.GetCurrentRolePropOutGuoShi(1, 3);
        double zhili = Global.GetCurrentRolePropOutGuoShi(1, 1);

        double total = strength + minjie + tili + zhili;

        total = Global.Data.CurrentPropData != null ? Global.Data.CurrentPropData.PointsByLevelUp : 0;

        if (total <= 0)
        {
            total = 1;
        }

        float value1 = (float)(strength / total);
        AddPointItem itemTmp = null;

        if (pointItemDir != null && pointItemDir.TryGetValue(0, out itemTmp) && itemTmp != null)
        {
            itemTmp._CurrPro.value = value1;
            itemTmp._ProgressBar.value = value1;
            itemTmp.AddDel();
        }

        float value2 = (float)(minjie / total);
        
        if (pointItemDir != null && pointItemDir.TryGetValue(2, out itemTmp) && itemTmp != null)
        {
            itemTmp._CurrPro.value = value2;
            itemTmp._ProgressBar.value = value2;
            itemTmp.AddDel();
        }

        float value3 = (float)(tili / total);

        if (pointItemDir != null && pointItemDir.TryGetValue(3, out itemTmp) && itemTmp != null)
        {
            itemTmp._CurrPro.value = value3;
            itemTmp._ProgressBar.value = value3;
            itemTmp.AddDel();
        }

        float value4 = (float)(zhili / total);

        if (pointItemDir != null && pointItemDir.TryGetValue( 1, out itemTmp) && itemTmp != null)
        {
            itemTmp._CurrPro.value = value4;
            itemTmp._ProgressBar.value = value4;
            itemTmp.AddDel();
        }

        SetAddPointNormal(false);

        if (readyJiadianArr != null)
        {
            for (int i = 0; i < readyJiadianArr.Length; ++i)
            {
                readyJiadianArr[i] = 0;
            }
        }
        readyJiadianCount = 0;
        SetBtnTuiJianJiaDian();
        InitAddAttr();
    }

    private void RefreshPanel()
    {

    }

    private void InitAddAttr()
    {
    }

    /// <summary>
    /// Zeroes pending counts and each item's current preview value; labels are left to the caller.
    /// </summary>
    private void ClearValue()
    {
        readyJiadianArr[0] = 0;
        readyJiadianArr[1] = 0;
        readyJiadianArr[2] = 0;
        readyJiadianArr[3] = 0;
        if (pointItemDir != null && pointItemDir.Count > 0)
        {
            var iter = pointItemDir.GetEnumerator();
            while (iter.MoveNext())
            {
                iter.Current.Value.ProCurrVal = 0;
            }
        }
    }

    /// <summary>
    /// Plain holder of a maximum and a current value.
    /// </summary>
    public class AddPointData
    {
        public int ProMaxVal = 0;

        public int ProCurrVal = 0;
    }

    #region AddPoint

    private void RefreshAddPointItem(AddPointItem obj, string name)
    {
        obj._Name.text = name;
    }

    /// <summary>
    /// Creates the point item for stat index id, uses the index as its sprite name, registers it in
    /// pointItemDir and routes its clicks to AddPro; after each click preVal records the pending
    /// amount, which AddPro compares to skip a repeated hint.
    /// </summary>
    private void SetAddPointItem(int id, string name)
    {
        GameObject item = NGUITools.AddChild(m_PointPropertyGrid.gameObject, m_PointItem);
        item.SetActive(true);
        item.name = id.ToString();
        UISprite sprite = GetSprite("Sprite", item);
        sprite.spriteName = id.ToString();
        AddPointItem itemP = item.GetComponent<AddPointItem>();
        itemP._Name.text = name;
        itemP.type = id;
        pointItemDir.Add(id, itemP);
        itemP.ClickCallBack = (s, e) =>
        {
            AddPro(itemP, e, id);
            itemP.preVal = readyJiadianArr[id];
        };
        m_PointPropertyGrid.Reposition();
    }
    #endregion

    /// <summary>
    /// Blanks the row at the slot index, creating it when needed and keeping the alternating
    /// background.
    /// </summary>
    private void ShowDetailNullPropertyItem(int index)
    {
        bool showBg = index % 2 != 0 ? false : true;
        GameObject item = null;
        if (index < m_Items.transform.childCount)
        {
            item = m_Items.transform.GetChild(index).gameObject;
        }
        else
        {
            item = NGUITools.AddChild(m_Items.gameObject, m_DetailedPropertyItem);
        }
        item.SetActive(true);
        UILabel zidulb = GetLabel("ShuXingStatic", item);
        UILabel shuxingValue = GetLabel("ShuXingValue", item);
        UISprite icon = GetSprite("bg", item);
        UISprite jianTou = GetSprite("ShuxingIcon", item);
        if(jianTou != null)
        {
            jianTou.gameObject.SetActive(false);
        }
        if (shuxingValue != null && zidulb != null && icon != null)
        {
            zidulb.text = string.Empty;
            shuxingValue.text = string.Empty;
            icon.gameObject.SetActive(showBg);
        }
    }

    /// <summary>
    /// Sets the BHName text, None when empty, and rebuilds the current tab.
    /// </summary>
    private void RefreshStaticInfo()
    {
        if (string.IsNullOrEmpty(Global.Data.roleData.BHName))
        {
            m_PeiOuValue.text = Localization.Get("STR_Common_None");
        }
        else
        {
            m_PeiOuValue.text = Global.Data.roleData.BHName;
        }
        OnSelectBtn(selectTag);
    }

    /// <summary>
    /// Shows the attribute tab: loads the model when missing, then combat power, name, occupation
    /// title, platform VIP badges, experience bar and PK value, then the stat lists.
    /// </summary>
    private void ShowProperty()
    {
        m_AddPointPanel.SetActive(false);
        m_GuoShiPartUI.SetActive(false);
        m_YSGuoShiPartUI.SetActive(false);
        m_ShuXingPanel.SetActive(true);

        if (RoleModal._Target == null)
        {
            RoleModal.ClearAllChildren();
            UIHelper.ProcessLoadUIRoleModel(RoleModal);
        }
        if (m_AutomaticResetTweenToBeginning != null)
        {
            m_AutomaticResetTweenToBeginning.enabled = false;
        }

        m_combatvalue.text = Global.Data.roleData.CombatForce.ToString();
        RefreshRoleNameLabel();

        m_ZhuanZhiImg.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(Global.Data.roleData.Occupation, Global.Data.roleData.ZhuanZhiLv));  //职业称号

        m_QQVip.gameObject.SetActive(false);
        m_TencentVedioVip.gameObject.SetActive(false);
        // With sharing on, a game-center launcher is created once and the badge follows the
        // platform: WeChat shows one sprite when privileged, QQ the super or normal VIP sprite,
        // any other platform none.
        if (ShareManager.ShareOpen)
        {
            if (m_LunchCenter == null)
            {
                m_LunchCenter = LunchFromGameCenterComponent.CreateInstance(m_LunchFromCenterParent);
                m_LunchCenter.Init(PlatSDKMgr.MsdkPlatform);
                m_LunchCenter.EnableClick = true;
                m_LunchCenter.size = LunchFromGameCenterComponent.ItemSize.Normal;
            }
            m_LunchCenter.LunchFromCenter = ShareManager.Tencent_Privilege;
            switch (PlatSDKMgr.MsdkPlatform)
            {
                case ePlatform.ePlatform_Weixin:
                    if (ShareManager.Tencent_Privilege)
                    {
                        m_QQVip.gameObject.SetActive(true);
                        m_QQVip.spriteName = "TouXiang_WX";
                        m_QQVip.MakePixelPerfect();
                    }
                    else
                    {
                        m_QQVip.gameObject.SetActive(false);
                    }
                    break;
                case ePlatform.ePlatform_QQ:
                    QQVIP qqvip = TencentPluginMgr._QQvip;
                    if (qqvip == null)
                    {
                        m_QQVip.gameObject.SetActive(false);
                    }
                    else if (qqvip.Super)
                    {
                        m_QQVip.gameObject.SetActive(true);
                        m_QQVip.spriteName = "TouXiang_CJ";
                        m_QQVip.MakePixelPerfect();
                    }
                    else if (qqvip.Normal)
                    {
                        m_QQVip.gameObject.SetActive(true);
                        m_QQVip.spriteName = "TouXiang_SQ";
                        m_QQVip.MakePixelPerfect();
                    }
                    else
                    {
                        m_QQVip.gameObject.SetActive(false);
                    }
                    break;
            }
        }
        // The video badge follows IsVIP, and its launcher is also created once.
        if (ShareManager.TecentVideoOpen)
        {
            m_TencentVedioVip.gameObject.SetActive(TencentVideoInfo.Instance.IsVIP);
            if (m_TencentVideoLunchCenter == null)
            {
                m_TencentVideoLunchCenter = LunchFromGameCenterComponent.CreateInstance(m_TencentVedioVIPParent);
                m_TencentVideoLunchCenter.Init(LunchFromGameCenterComponent.LunchType.TencentVideo);
                m_TencentVideoLunchCenter.EnableClick = true;
                m_TencentVideoLunchCenter.size = LunchFromGameCenterComponent.ItemSize.Normal;
            }
            m_TencentVideoLunchCenter.LunchFromCenter = TencentPluginMgr.IsLaunchfromTencentVedio();
        }
        m_ZhuanZhiTable.repositionNow = true;

        double totalExp = 0;
        float lvuexp = 0;
        // Experience needed is the level's table entry times the ChangeLifeCount multiplier when
        // one exists: entry 1000 with 1.5 gives 1500, and 600 experience fills the bar to 0.4. A
        // zero entry shows a full bar with the suffix text; a level past the table shows a full
        // bar and experience over itself.
        if (Global.Data.roleData.Level <= Global.Data.LevelUpExperienceList.Length - 1)
        {
            totalExp = (double)Global.Data.LevelUpExperienceList[System.Math.Min(Global.Data.roleData.Level, Global.Data.LevelUpExperienceList.Length - 1)];

            double nExuting = 0;
            if (Global.Data.LevelUpExpProportionList.TryGetValue(Global.Data.roleData.ChangeLifeCount, out nExuting))
            {
                totalExp *= nExuting;
            }

            if (totalExp > 0)
            {
                lvuexp = (float)(Global.Data.roleData.Experience / totalExp);
                m_Exp.text = Global.Data.roleData.Experience + "/" + totalExp;
            }
            else
            {
                var exper = Global.Data.LevelUpExperienceList[System.Math.Min(Global.Data.roleData.Level, Global.Data.LevelUpExperienceList.Length - 1)];
                if (exper == 0)
                {
                    lvuexp = 1;
                    m_Exp.text = Global.Data.roleData.Experience + Localization.Get("STR_KEJINXINGDASHIZHUAN438");
                }
                else
                {
                    lvuexp = 0;
                    m_Exp.text = string.Empty;
                }
            }
        }
        else
        {
            lvuexp = 1;
            m_Exp.text = Global.Data.roleData.Experience + "/" + Global.Data.roleData.Experience;
        }

        m_LevelValue.text = Global.Data.roleData.UiLevel;
        // The PK value is white at zero or below and red above.
        if (Global.Data.roleData.PKPoint <= 0)
        {
            m_PKValue.text = "[FFFFFF]" + Global.Data.roleData.PKPoint + "[-]";
        }
        else
        {
            m_PKValue.text = "[FF0000]" + Global.Data.roleData.PKPoint + "[-]";
        }
        m_LevelBar.value = lvuexp;
        ShowBasicProperty();
    }

    /// <summary>
    /// Rebuilds both stat lists from LoadStaticInfo: the four primary stats go to the upper grid
    /// with an icon and, while a timed bonus is active, its amount in brackets, so 50 with a bonus
    /// of 10 shows 50(+10); other entries go to the lower grid named by RoleTipVO, with a
    /// background on even positions.
    /// </summary>
    private void ShowBasicProperty()
    {
        LoadStaticInfo();
        m_Down.ClearListBox();
        m_Up.ClearListBox();
        if (basicDir != null)
        {
            basicDir.Clear();
        }
        if (basicProsDir != null && basicProsDir.Count > 0)
        {
            var iter = basicProsDir.GetEnumerator();
            int i = 0;
            while (iter.MoveNext())
            {
                ExtProp eprop = (ExtProp)iter.Current.Key;
                string str = iter.Current.Value;
                switch (eprop)
                {
                    case ExtProp.Strength:
                        if (Global.Data.CurrentPropData.StrengthLimitTime > 0)
                        {
                            ShowBasicPropertyItem((int)eprop, Localization.Get("STR_JIADIAN_LILIANG"), str + "(+" + Global.Data.CurrentPropData.StrengthLimitTime + ")", false, true);
                        }
                        else
                        {
                            ShowBasicPropertyItem((int)eprop, Localization.Get("STR_JIADIAN_LILIANG"), str, false, true);
                        }
                        break;
                    case ExtProp.Intelligence:
                        if (Global.Data.CurrentPropData.IntelligenceLimitTime > 0)
                        {
                            ShowBasicPropertyItem((int)eprop, Localization.Get("STR_JIADIAN_ZHILI"), str + "(+" + Global.Data.CurrentPropData.IntelligenceLimitTime + ")", false, true);
                        }
                        else
                        {
                            ShowBasicPropertyItem((int)eprop, Localization.Get("STR_JIADIAN_ZHILI"), str, false, true);
                        }
                        break;
                    case ExtProp.Dexterity:
                        if (Global.Data.CurrentPropData.DexterityLimitTime > 0)
                        {
                            ShowBasicPropertyItem((int)eprop, Localization.Get("STR_JIADIAN_MINJIE"), str + "(+" + Global.Data.CurrentPropData.DexterityLimitTime + ")", false, true);
                        }
                        else
                        {
                            ShowBasicPropertyItem((int)eprop, Localization.Get("STR_JIADIAN_MINJIE"), str, false, true);
                        }
                        break;
                    case ExtProp.Constitution:
                        if (Global.Data.CurrentPropData.ConstitutionLimitTime > 0)
                        {
                            ShowBasicPropertyItem((int)eprop, Localization.Get("STR_JIADIAN_TILI"), str + "(+" + Global.Data.CurrentPropData.ConstitutionLimitTime + ")", false, true);
                        }
                        else
                        {
                            ShowBasicPropertyItem((int)eprop, Localization.Get("STR_JIADIAN_TILI"), str, false, true);
                        }
                        break;
                    default:
                        RoleTipVO vo = RoleTipVO.GetVoByZiDuan(((ExtProp)iter.Current.Key).ToString());
                        if (vo != null)
                        {
                            ShowBasicPropertyItem((int)eprop, vo.Name, str, i % 2 != 0 ? false : true);
                        }
                        break;
                }
                ++i;
            }
        }
    }

    /// <summary>
    /// Adds a row to the upper or lower grid; lower rows hide the icon and move the name left.
    /// Pressing a row shows its tip while held. basicDir.Add throws on a repeated id, so callers
    /// clear it first.
    /// </summary>
    private void ShowBasicPropertyItem(int id, string name, string value, bool showBg = false, bool isUp = false)
    {
        GameObject item = null;
        if (isUp)
        {
            item = NGUITools.AddChild(m_Up.gameObject, m_basicPropertyItem);
        }
        else
        {
            item = NGUITools.AddChild(m_Down.gameObject, m_basicPropertyItem);
        }
        item.SetActive(true);
        item.name = id.ToString();
        UILabel zidulb = GetLabel("ShuXingStatic", item);
        UILabel shuxingValue = GetLabel("ShuXingValue", item);
        UISprite jiantou = GetSprite("ShuxingIcon", item);
        UISprite icon = GetSprite("bg", item);
        if (shuxingValue != null && zidulb != null && icon != null)
        {
            zidulb.text = name;
            shuxingValue.text = value;
            jiantou.spriteName = GetSpriteName(id) + string.Empty;
            jiantou.MakePixelPerfect();
            if (!isUp)
            {
                jiantou.gameObject.SetActive(false);
            }
            icon.gameObject.SetActive(showBg);
            if (!isUp)
            {
                zidulb.transform.localPosition = new Vector3(-201, -4, 0);
            }
        }
        UIEventListener.Get(item).onPress = (e1, e2) =>
              {
                  ShowTips(e1, id);
              };
        basicDir.Add(id, item);
    }

    /// <summary>
    /// Sprite names for the four primary stat icons; any other id gets an empty name.
    /// </summary>
    private string GetSpriteName(int id)
    {
        string s = string.Empty;
        switch (id)
        {
            case (int)ExtProp.Strength: s = "118"; break;
            case (int)ExtProp.Intelligence: s = "119"; break;
            case (int)ExtProp.Dexterity: s = "120"; break;
            case (int)ExtProp.Constitution: s = "121"; break;
        }
        return s;
    }

    /// <summary>
    /// Shows or hides the tip at the pointer's height, pushed to local z -500, with the RoleTipVO
    /// description broken into lines at each |. The tip is activated even when no RoleTipVO exists
    /// for the id.
    /// </summary>
    private void ShowTips(bool show, int id, bool isRightPart_Tip = false)
    {
        m_RightPart_Tip.SetActive(show);
        var trs = m_RightPart_Tip.transform;
        trs.position = new Vector3(trs.position.x, UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition).y, 0f);
        trs.localPosition = new Vector3(trs.localPosition.x, trs.localPosition.y, -500);
        RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(id);
        if (vo == null)
        {
            return;
        }
        string str = vo.NameDdes;
        ShowTipsCtrl ctrl = m_RightPart_Tip.GetComponent<ShowTipsCtrl>();
        if (ctrl != null)
        {
            ctrl.AttribTxt.text = str.Replace("|", "\n");
            ctrl.Resize();
        }
    }

    /// <summary>
    /// Updates only the life and magic values, found through the RoleTipVO id for those ExtProp
    /// names, without rebuilding the list.
    /// </summary>
    private void RefreshDynamicPropery()
    {

        RoleTipVO vo = RoleTipVO.GetVoByZiDuan(((ExtProp)ExtProp.MaxLifeV).ToString());
        GameObject item = null;
        UILabel value = null;
        if (vo != null && basicDir.TryGetValue(vo.ID, out item))
        {
            value = GetLabel("ShuXingValue", item);
            value.text = Global.Data.roleData.NewLifeV + "/" + Global.Data.roleData.NewMaxLifeV;
        }
        vo = RoleTipVO.GetVoByZiDuan(((ExtProp)ExtProp.MaxMagicV).ToString());
        if (vo != null && basicDir.TryGetValue(vo.ID, out item))
        {
            value = GetLabel("ShuXingValue", item);
            value.text = Global.Data.roleData.MagicV + "/" + Global.Data.roleData.MaxMagicV;
        }
    }

    /// <summary>
    /// Refreshes while open. The two GuoShi tabs rebuild only for Data; the point tab rebuilds
    /// keeping the wash popup for Data and fully otherwise; tab 0 reruns OnSelectBtn. The wash
    /// button is re-enabled on the point tab, the detail list is rebuilt when visible, and GuoShi
    /// counts and wizard toggles are refreshed.
    /// </summary>
    public void RefreshUI(RefreshUIBecause refreshBecause = RefreshUIBecause.Data, object data = null)
    {
        if (!isOpen() || aTmUIPanel == null)
        {
            return;
        }
        if(selectTag == 2 && refreshBecause != RefreshUIBecause.Data)
        {
        	return;
        }
        if(selectTag == 3 && refreshBecause != RefreshUIBecause.Data)
        {
            return;
        }

        if (selectTag == 1 && refreshBecause == RefreshUIBecause.Data)
        {
            ShowJiaDianProperty(true);
        }
        else
        {
            OnSelectBtn(selectTag);
        }

        if (selectTag == 1)
        {
            m_ClearPoint.GetComponent<BoxCollider>().enabled = true;
        }

        if (m_DetailPropertyPanel.activeInHierarchy)
        {
            ShowDetailPanel();
        }
        if (m_GuoShiPartUI != null)
        {
            MiJiNum();
        }
        //刷新精神和斗气
        UpdateMJSToggleUI();
    }

    /// <summary>
    /// Turns a wash result code into feedback: -1 shows the LESSPOINT hint, -2 opens the
    /// NeedYuanBao guide, -3 its own text, any other code nothing. The wash button is re-enabled in
    /// every case.
    /// </summary>
    public void NotifyResult(int ret, int type = 0)
    {
        if (ret == -1)
        {
            Super.HintMainText(Localization.Get("STR_JIADIAN_LESSPOINT"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (ret == -2)
        {
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
        }
        else if (ret == -3)
        {
            Super.HintMainText(Localization.Get("STR_DENGLUSHIXIAOZUANSHI6663"), 0, MainHintLogic.HintIconType.Goods);
        }
        RefreshWashPoint();
    }

    private void RefreshWashPoint()
    {
        m_ClearPoint.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Shows the free points and enables the item sliders only while some are free.
    /// </summary>
    public void RefreshPoint()
    {
        int lastPoint = CalcPoint();
        m_lastPointValue.text = lastPoint.ToString();
        if (CalcPoint() <= 0)
        {
            RefreshSlider(false);
        }
        else
        {
            RefreshSlider(true);
        }
    }

    /// <summary>
    /// Updates the PK label only while the attribute tab is shown.
    /// </summary>
    public void SetPKValues()
    {
        if (selectTag != 0)
        {
            return;
        }
        if (Global.Data.roleData.PKPoint <= 0)
        {
            m_PKValue.text = "[FFFFFF]" + Global.Data.roleData.PKPoint + "[-]";
        }
        else
        {
            m_PKValue.text = "[FF0000]" + Global.Data.roleData.PKPoint + "[-]";
        }
    }

    public void OnCanClearPointResult(int nValue)
    {
    }

    /// <summary>
    /// Acts only on tab 0, refreshing life and magic in whichever list is visible without a
    /// rebuild.
    /// </summary>
    public void UpdatePropertyInfo()
    {
        if (selectTag != 0)
        {
            return;
        }
        if (m_BasicPropertyPanel.activeInHierarchy)
        {
            RefreshDynamicPropery();
        }
        if (m_GuoShiPartUI.activeInHierarchy)
        {
            RefreshDynamicProperyGuoShi();
        }
    }

    /// <summary>
    /// Spreads the given number of points by the role's current mode and sends them; being static,
    /// it works with no window open.
    /// </summary>
    public static void SendMsgAutoAddPoint(int avalidPoint)
    {
        string strPropName1 = "", strPropName2 = "", strPropName3 = "", strPropName4 = "";
        EncodingRecommendPointString(avalidPoint, out strPropName1, out strPropName2, out strPropName3, out strPropName4, true);
        GameInstance.Game.SpriteRecommendPoint(addStrengthPoint, addIntelligencePoint, addDexterityPoint, addConstitutionPoint);
    }


    /// <summary>
    /// Free points are the total from GetCurrentRolePropOutGuoShi(0, 0) minus the four stats: a
    /// total of 120 with stats 30, 25, 20 and 35 leaves 10. The four stats and the result are also
    /// stored in the static fields, which other methods read after calling it.
    /// </summary>
    public static int CalcPoint()
    {
        int nAllPoint = (int)Global.GetCurrentRolePropOutGuoShi(0, 0);
        nStrengthPoint = (int)Global.GetCurrentRolePropOutGuoShi(1, 0);
        nIntelligencePoint = (int)Global.GetCurrentRolePropOutGuoShi(1, 1);
        nDexterityPoint = (int)Global.GetCurrentRolePropOutGuoShi(1, 2);
        nConstitutionPoint = (int)Global.GetCurrentRolePropOutGuoShi(1, 3);

        int pTotal = nStrengthPoint + nIntelligencePoint + nDexterityPoint + nConstitutionPoint;
        nRemainPoint = nAllPoint - pTotal;

        return nRemainPoint;
    }

    /// <summary>
    /// The recommend button uses the AnNiu01 sprite while free points are nonzero and AnNiu02
    /// otherwise.
    /// </summary>
    private void SetBtnTuiJianJiaDian()
    {
        if (CalcPoint() != 0)
        {
            m_tuijianAdd.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "AnNiu01_2ZI";
            m_tuijianAdd.GetComponent<UIButton>().normalSprite = "AnNiu01_2ZI";
            m_tuijianAdd.GetComponent<UIButton>().hoverSprite = "AnNiu01_2ZI";
            m_tuijianAdd.GetComponent<UIButton>().pressedSprite = "AnNiu01_2ZI";
            m_tuijianAdd.GetComponent<UIButton>().disabledSprite = "AnNiu01_2ZI";
        }
        else
        {
            m_tuijianAdd.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "AnNiu02_2ZI";
            m_tuijianAdd.GetComponent<UIButton>().normalSprite = "AnNiu02_2ZI";
            m_tuijianAdd.GetComponent<UIButton>().hoverSprite = "AnNiu02_2ZI";
            m_tuijianAdd.GetComponent<UIButton>().pressedSprite = "AnNiu02_2ZI";
            m_tuijianAdd.GetComponent<UIButton>().disabledSprite = "AnNiu02_2ZI";
        }
    }
    #endregion

    #region 国试
    /// <summary>
    /// True only for the four GuoShi goods ids used on the GuoShi tab.
    /// </summary>
    public static bool isGuoShi(int goodid)
    {
        return (goodid == (int)GoodsSpecalCate.JingLiGuoShi) || (goodid == (int)GoodsSpecalCate.ToughnessGuoShi) || (goodid == (int)GoodsSpecalCate.DexterityGuoShi) || (goodid == (int)GoodsSpecalCate.StrengthGuoShi);
    }

    /// <summary>
    /// Shows the GuoShi tab: hides the other panels and the wash popup, rebuilds its stat list and
    /// refreshes counts and items from the role's level row.
    /// </summary>
    public void ShowGuoShiPart()
    {
        washPointPart.gameObject.SetActive(false);
        m_AddPointPanel.SetActive(false);
        m_ShuXingPanel.SetActive(false);
        m_YSGuoShiPartUI.SetActive(false);
        m_GuoShiPartUI.SetActive(true);

        ShowBasicPropertyForGuoShi();
        MiJiNum();
        InitGuoShiProStr();
        InitMiJiStr();
    }

    /// <summary>
    /// Shows the element GuoShi tab and refreshes its rows and items.
    /// </summary>
    public void ShowYSGuoShiPart()
    {
        washPointPart.gameObject.SetActive(false);
        m_AddPointPanel.SetActive(false);
        m_ShuXingPanel.SetActive(false);
        m_GuoShiPartUI.SetActive(false);
        m_YSGuoShiPartUI.SetActive(true);

        ShowBasicPropertyForYSGuoShi();
        InitYSMiJiStr();
    }

    /// <summary>
    /// Wires each of the four GuoShi items the same way: a click uses one unless a hold is running,
    /// a press starts or ends a hold unless the bar is full, and the icon opens the guide; the get
    /// button opens the guide for the _LiLangItem goods.
    /// </summary>
    private void InitGuoShiPart()
    {
        _LiLangItem.gameObject.SetActive(false);
        _ZhiLiItem.gameObject.SetActive(false);
        int occ = Global.Data.roleData.Occupation;
        _LiLangItem.gameObject.SetActive(true);
        _ZhiLiItem.gameObject.SetActive(true);

        _MinJieItem._UserBtn.MouseLeftButtonUp = (s) =>
        {
            if (_isCounting) return;
            ClickMiJi(_MinJieItem);
        };
        _MinJieItem._UserBtn.OnPress = (e1, e2) =>
        {
            if (_MinJieItem._ProgressBar.value >= 1)
            {
                Super.HintMainText(Localization.Get("STR_YIDADAOSHANGXIANQING6668"), 0, MainHintLogic.HintIconType.Goods);
            }
            else
            {
                SetPressState(_MinJieItem, m_MinJieItemCount, e2);
            }
        };

        UIEventListener.Get(_MinJieItem.Icon.gameObject).onClick = (s) =>
        {
            ClickGetMiJi(_MinJieItem);
        };

        _ShengMingItem._UserBtn.MouseLeftButtonUp = (s) =>
        {
            if (_isCounting) return;
            ClickMiJi(_ShengMingItem);
        };

        _ShengMingItem._UserBtn.OnPress = (e1, e2) =>
        {
            if (_ShengMingItem._ProgressBar.value >= 1)
            {
                Super.HintMainText(Localization.Get("STR_YIDADAOSHANGXIANQING6668"), 0, MainHintLogic.HintIconType.Goods);
            }
            else
            {
                SetPressState(_ShengMingItem, m_ShengMingItemCount, e2);
            }
        };

        UIEventListener.Get(_ShengMingItem.Icon.gameObject).onClick = (s) =>
        {
            ClickGetMiJi(_ShengMingItem);
        };

        _LiLangItem._UserBtn.MouseLeftButtonUp = (s) =>
        {
            if (_isCounting) return;
            ClickMiJi(_LiLangItem);
        };

        _LiLangItem._UserBtn.OnPress = (e1, e2) =>
        {
            if (_LiLangItem._ProgressBar.value >= 1)
            {
                Super.HintMainText(Localization.Get("STR_YIDADAOSHANGXIANQING6668"), 0, MainHintLogic.HintIconType.Goods);
            }
            else
            {
                SetPressState(_LiLangItem, m_LiLiangItemCount, e2);
            }
        };

        UIEventListener.Get(_LiLangItem.Icon.gameObject).onClick = (s) =>
        {
            ClickGetMiJi(_LiLangItem);
        };

        _ZhiLiItem._UserBtn.MouseLeftButtonUp = (s) =>
        {
            if (_isCounting) return;
            ClickMiJi(_ZhiLiItem);
        };

        _ZhiLiItem._UserBtn.OnPress = (e1, e2) =>
        {
            if (_ZhiLiItem._ProgressBar.value >= 1)
            {
                Super.HintMainText(Localization.Get("STR_YIDADAOSHANGXIANQING6668"), 0, MainHintLogic.HintIconType.Goods);
            }
            else
            {
                SetPressState(_ZhiLiItem, m_ZhiLiItemCount, e2);
            }
        };

        UIEventListener.Get(_ZhiLiItem.Icon.gameObject).onClick = (s) =>
        {
            ClickGetMiJi(_ZhiLiItem);
        };

        m_GetBtn.MouseLeftButtonUp = (s) =>
        {
            if (_isCounting)
            {
                return;
            }
            ClickGetMiJi(_LiLangItem);
        };
        m_TiShiLb.text = Localization.Get("STR_DENGJITISHENGKEZENG906");
    }

    /// <summary>
    /// The count shows red at zero or below and light otherwise.
    /// </summary>
    private void SetMiJiNum(UILabel lb, int count)
    {
        string color = string.Empty; ;
        color = count <= 0 ? "[f94f4f]{0}[-]" : "[fff1d4]{0}[-]";
        lb.text = string.Format(color, count);
    }

    /// <summary>
    /// Writes the owned count of each GuoShi goods into its label.
    /// </summary>
    private void MiJiNum()
    {
        int count = 0;
        string color = string.Empty;

        count = GoodsManager.GetTotalGoodsCountByID((int)GoodsSpecalCate.JingLiGuoShi);
        SetMiJiNum(m_LiLiangItemCount, count);

        count = GoodsManager.GetTotalGoodsCountByID((int)GoodsSpecalCate.ToughnessGuoShi);
        SetMiJiNum(m_MinJieItemCount, count);

        count = GoodsManager.GetTotalGoodsCountByID((int)GoodsSpecalCate.DexterityGuoShi);
        SetMiJiNum(m_ZhiLiItemCount, count);

        count = GoodsManager.GetTotalGoodsCountByID((int)GoodsSpecalCate.StrengthGuoShi);
        SetMiJiNum(m_ShengMingItemCount, count);
    }

    private void MiJiNumYS()
    {

    }

    private void InitGuoShiProStr()
    {
        string str1 = Localization.Get("STR_JIADIAN_WULIGONGJI");
        int occ = Global.Data.roleData.Occupation;
        if (occ == 0 || occ == 2)
        {
            str1 = Localization.Get("STR_JIADIAN_WULIGONGJI");
        }
        else if (occ == 1 || occ == 3)
        {
            str1 = Localization.Get("STR_JIADIAN_MOFAGONGJI");
        }
    }

    /// <summary>
    /// Caps come from the ZhuanShengAddPointVO row for the role's level, which the four item
    /// methods read next.
    /// </summary>
    private void InitMiJiStr()
    {
        ZhuanShengAddPointVO = GoodsManager.GetZhuanShengAddPointDataByLv(Global.Data.roleData.Level);

        LiLiang(); MinJie(); ShengMing(); ZhiLi();
    }

    /// <summary>
    /// For each element item, reads the goods id from its object name, the cap from the level row
    /// and the current amount from GetCurrentRoleProp(7, id), and sets bar, colored current/cap
    /// text, owned count and button state. State is Use below the cap with goods owned, Get below
    /// it with none, Disable at the cap: 4 of 10 with 2 owned is Use.
    /// </summary>
    private void InitYSMiJiStr()
    {
        ZhuanShengAddPointVO = GoodsManager.GetZhuanShengAddPointDataByLv(Global.Data.roleData.Level);

        for (int i = itemYSGuoShiList.Count, j = 0; j < i; j++)
        {
            var item = itemYSGuoShiList[j];
            int goodId = int.Parse(item.gameObject.name);
            int maxGuoShi = GetYSGuoShiMaxByGoodsId(goodId);
            item._Name.text = GoodsManager.GetGoodsNameByID(goodId);
            double curGuoShi = Global.GetCurrentRoleProp(7, goodId);
            float mijiValue = (float)(curGuoShi / maxGuoShi);
            item.CurVal = curGuoShi;
            item.MaxVal = maxGuoShi;
            item._ProgressBar.value = mijiValue;
            string color = curGuoShi >= maxGuoShi ? "f9494f" : "ffffff";
            item._BarJinDu.text = Global.GetColorStringForNGUIText(color, string.Format("{0}/{1}", curGuoShi, maxGuoShi));
            item._ID = goodId;
            int count = GoodsManager.GetTotalGoodsCountByID(item._ID);
            if (curGuoShi < maxGuoShi)
            {
                if (count > 0)
                {
                    item.GuoShiBtnStatePro = GuoShiBtnState.Use;
                }
                else
                {
                    item.GuoShiBtnStatePro = GuoShiBtnState.Get;
                }
            }
            else
            {
                item.GuoShiBtnStatePro = GuoShiBtnState.Disable;
            }

            int goodCount = 0;

            goodCount = GoodsManager.GetTotalGoodsCountByID(goodId);

            SetMiJiNum(item.m_MinJieItemCount, goodCount);
        }
    }

    /// <summary>
    /// Cap for an element goods id from the level row; ids not in the switch get 0.
    /// </summary>
    private int GetYSGuoShiMaxByGoodsId(int id)
    {
        switch (id)
        {
            case (int)GoodsSpecalCate.Fire:
                return ZhuanShengAddPointVO.Fire;
            case (int)GoodsSpecalCate.Water:
                return ZhuanShengAddPointVO.Water;
            case (int)GoodsSpecalCate.Thunder:
                return ZhuanShengAddPointVO.Thunder;
            case (int)GoodsSpecalCate.Wind:
                return ZhuanShengAddPointVO.Wind;
            case (int)GoodsSpecalCate.Soil:
                return ZhuanShengAddPointVO.Soil;
            case (int)GoodsSpecalCate.FireDEF:
                return ZhuanShengAddPointVO.FireDEF;
            case (int)GoodsSpecalCate.WaterDEF:
                return ZhuanShengAddPointVO.WaterDEF;
            case (int)GoodsSpecalCate.ThunderDEF:
                return ZhuanShengAddPointVO.ThunderDEF;
            case (int)GoodsSpecalCate.WindDEF:
                return ZhuanShengAddPointVO.WindDEF;
            case (int)GoodsSpecalCate.SoilDEF:
                return ZhuanShengAddPointVO.SoilDEF;
            default: return 0;
        }
    }

    /// <summary>
    /// A press starts a hold only when none is running, capturing the item, its count label and the
    /// owned count; a release ends the hold and sends what was used.
    /// </summary>
    private void SetPressState(MiJiItem item, UILabel itemCountLb, bool isPress)
    {
        if (!openPressUse)
        {
            return;
        }
        if (isPress)
        {
            if (!_isCounting)
            {
                _totalItemCount = GoodsManager.GetTotalGoodsCountByID(item._ID);
                _isCounting = true;
                _curPressItem = item;
                _curPressItemCount = itemCountLb;
                StartCounter();
            }
        }
        else
        {
            ForceStopPress();
        }
    }



    #region ButtonPress
    /// <summary>
    /// 启动按钮连续点击计数器
    /// </summary>
    private void StartCounter()
    {
        // The counter and its tick are built once. Each tick spends one owned item locally, raises
        // CurVal, redraws bar and text and updates the button state; the hold ends when owned
        // items run out or the bar reaches 1, so CurVal 9 of 10 ticks to 10 and stops.
        if (_timerCounter == null)
        {
            _timerCounter = new TimerCounter(_timeInterval);
            _timerCounter.ticker = new TimerCounter.CallBack((object o) =>
            {
                if (0 >= _totalItemCount)
                {
                    ForceStopPress();
                    return;
                }

                _useGuoShiCount++;
                _totalItemCount--;
                SetMiJiNum(_curPressItemCount, _totalItemCount);
                _curPressItem.CurVal++;
                float value = (float)_curPressItem.CurVal / _curPressItem.MaxVal;
                var color = (int)_curPressItem.CurVal >= _curPressItem.MaxVal ? "f94f4f" : "ffffff";
                _curPressItem._BarJinDu.text = Global.GetColorStringForNGUIText(color, string.Format("{0}/{1}", (int)_curPressItem.CurVal, _curPressItem.MaxVal));
                _curPressItem._ProgressBar.value = value;
                if (_totalItemCount <= 0 || value >= 1)
                {
                    ForceStopPress();
                }

                int count = GoodsManager.GetTotalGoodsCountByID(_curPressItem._ID);
                if ((int)_curPressItem.CurVal < _curPressItem.MaxVal)
                {
                    if (count > 0)
                    {
                        _curPressItem.GuoShiBtnStatePro = GuoShiBtnState.Use;
                    }
                    else
                    {
                        _curPressItem.GuoShiBtnStatePro = GuoShiBtnState.Get;
                    }
                }
                else
                {
                    _curPressItem.GuoShiBtnStatePro = GuoShiBtnState.Disable;
                }
            });
            _timerCounter.IsCycle = true;
        }
        // Reset before Start so each hold begins from a fresh interval.
        _timerCounter.Reset();
        _timerCounter.Start();
    }

    /// <summary>
    /// 停止按钮连续点击计数器
    /// </summary>
    private void StopCounter()
    {
        if (_timerCounter != null)
        {
            _timerCounter.Stop();
            _timerCounter.Reset();
        }
    }

    /// <summary>
    /// The counter only advances once a hold has lasted 1.5 seconds, so a short press never ticks.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        // 按键计数器
        if (_isCounting)
        {
            _timeDelta += deltaTime;
            if (_timeDelta >= 1.5f)
            {
                if (_timerCounter != null)
                {
                    _timerCounter.Update();
                }
            }
        }
    }

    /// 强行停止按压及清理记录数据
    private void ForceStopPress()
    {
        // Stops the counter and, when items were used during the hold, sends them in one multi-use
        // request without the full-bar check; then resets the hold state.
        StopCounter();
        if (_useGuoShiCount > 0)
        {
            ClickMiJi(_curPressItem, _useGuoShiCount, false);
        }
        _useGuoShiCount = 0;
        _timeDelta = 0f;
        _isCounting = false;
    }
    #endregion

    /// <summary>
    /// Sets _LiLangItem from the Strength cap and GetCurrentRolePropOutGuoShi(3, 23): bar is
    /// current over cap, text red at or over the cap, and button state by cap and owned count as in
    /// InitYSMiJiStr. MinJie, ZhiLi and ShengMing do the same with their own cap, property and
    /// goods id.
    /// </summary>
    private void LiLiang()
    {
        int maxGuoShi = ZhuanShengAddPointVO.Strength;
        _LiLangItem._Name.text = Localization.Get("STR_LILIANGGUOSHI6664");
        double curGuoShi = Global.GetCurrentRolePropOutGuoShi(3, 23);
        float mijiValue = (float)(curGuoShi / maxGuoShi);
        _LiLangItem.CurVal = curGuoShi;
        _LiLangItem.MaxVal = maxGuoShi;
        _LiLangItem._ProgressBar.value = mijiValue;
        string color = curGuoShi >= maxGuoShi ? "f9494f" : "ffffff";
        _LiLangItem._BarJinDu.text = Global.GetColorStringForNGUIText(color, string.Format("{0}/{1}", curGuoShi, maxGuoShi));
        _LiLangItem._ID = (int)GoodsSpecalCate.JingLiGuoShi;
        int count = GoodsManager.GetTotalGoodsCountByID(_LiLangItem._ID);
        if (curGuoShi < maxGuoShi)
        {
            if (count > 0)
            {
                _LiLangItem.GuoShiBtnStatePro = GuoShiBtnState.Use;
            }
            else
            {
                _LiLangItem.GuoShiBtnStatePro = GuoShiBtnState.Get;
            }
        }
        else
        {
            _LiLangItem.GuoShiBtnStatePro = GuoShiBtnState.Disable;
        }
    }

    /// <summary>
    /// Cap Dexterity, property (3, 25), goods ToughnessGuoShi.
    /// </summary>
    private void MinJie()
    {
        int maxGuoShi = ZhuanShengAddPointVO.Dexterity;
        _MinJieItem._Name.text = Localization.Get("STR_MINJIEGUOSHI6665");
        double curGuoShi = Global.GetCurrentRolePropOutGuoShi(3, 25);
        float mijiValue = (float)(curGuoShi / maxGuoShi);
        _MinJieItem.CurVal = curGuoShi;
        _MinJieItem.MaxVal = maxGuoShi;
        _MinJieItem._ProgressBar.value = mijiValue;
        string color = curGuoShi >= maxGuoShi ? "f9494f" : "ffffff";
        _MinJieItem._BarJinDu.text = Global.GetColorStringForNGUIText(color, string.Format("{0}/{1}", curGuoShi, maxGuoShi));
        _MinJieItem._ID = (int)GoodsSpecalCate.ToughnessGuoShi;
        int count = GoodsManager.GetTotalGoodsCountByID(_MinJieItem._ID);
        if (curGuoShi < maxGuoShi)
        {
            if (count > 0)
            {
                _MinJieItem.GuoShiBtnStatePro = GuoShiBtnState.Use;
            }
            else
            {
                _MinJieItem.GuoShiBtnStatePro = GuoShiBtnState.Get;
            }
        }
        else
        {
            _MinJieItem.GuoShiBtnStatePro = GuoShiBtnState.Disable;
        }
    }

    /// <summary>
    /// Cap Intelligence, property (3, 24), goods DexterityGuoShi.
    /// </summary>
    private void ZhiLi()
    {
        int maxGuoShi = ZhuanShengAddPointVO.Intelligence;
        _ZhiLiItem._Name.text = Localization.Get("STR_ZHILIGUOSHI6666");
        double curGuoShi = Global.GetCurrentRolePropOutGuoShi(3, 24);
        float mijiValue = (float)(curGuoShi / maxGuoShi);
        _ZhiLiItem.CurVal = curGuoShi;
        _ZhiLiItem.MaxVal = maxGuoShi;
        _ZhiLiItem._ProgressBar.value = mijiValue;
        string color = curGuoShi >= maxGuoShi ? "f9494f" : "ffffff";
        _ZhiLiItem._BarJinDu.text = Global.GetColorStringForNGUIText(color, string.Format("{0}/{1}", curGuoShi, maxGuoShi));
        _ZhiLiItem._ID = (int)GoodsSpecalCate.DexterityGuoShi;
        int count = GoodsManager.GetTotalGoodsCountByID(_ZhiLiItem._ID);
        if (curGuoShi < maxGuoShi)
        {
            if (count > 0)
            {
                _ZhiLiItem.GuoShiBtnStatePro = GuoShiBtnState.Use;
            }
            else
            {
                _ZhiLiItem.GuoShiBtnStatePro = GuoShiBtnState.Get;
            }
        }
        else
        {
            _ZhiLiItem.GuoShiBtnStatePro = GuoShiBtnState.Disable;
        }
    }

    /// <summary>
    /// Cap Constitution, property (3, 26), goods StrengthGuoShi.
    /// </summary>
    private void ShengMing()
    {
        int maxGuoShi = ZhuanShengAddPointVO.Constitution;
        _ShengMingItem._Name.text = Localization.Get("STR_TILIGUOSHI6667");
        double curGuoShi = Global.GetCurrentRolePropOutGuoShi(3, 26);
        float mijiValue = (float)(curGuoShi / maxGuoShi);
        _ShengMingItem.CurVal = curGuoShi;
        _ShengMingItem.MaxVal = maxGuoShi;
        _ShengMingItem._ProgressBar.value = mijiValue;
        string color = curGuoShi >= maxGuoShi ? "f9494f" : "ffffff";
        _ShengMingItem._BarJinDu.text = Global.GetColorStringForNGUIText(color, string.Format("{0}/{1}", curGuoShi, maxGuoShi));
        _ShengMingItem._ID = (int)GoodsSpecalCate.StrengthGuoShi;
        int count = GoodsManager.GetTotalGoodsCountByID(_ShengMingItem._ID);
        if (curGuoShi < maxGuoShi)
        {
            if (count > 0)
            {
                _ShengMingItem.GuoShiBtnStatePro = GuoShiBtnState.Use;
            }
            else
            {
                _ShengMingItem.GuoShiBtnStatePro = GuoShiBtnState.Get;
            }
        }
        else
        {
            _ShengMingItem.GuoShiBtnStatePro = GuoShiBtnState.Disable;
        }
    }

    /// <summary>
    /// Chooses which setters run by type 1, 2 or 3; other values run none.
    /// </summary>
    private void setTiShengJianTou(int type)
    {
        switch (type)
        {
            case 1:
                SetWuLiGongJi();
                SetMingZhong();
                break;
            case 2:
                SetWuLiFangYu();
                SetMoFaFangYu();
                SetShanBi();
                break;
            case 3:
                SetShengMingShangXian();
                break;
        }
    }

    private void SetWuLiGongJi()
    {
    }

    private void SetWuLiFangYu()
    {
    }

    private void SetMoFaFangYu()
    {
    }

    private void SetShengMingShangXian()
    {
    }

    private void SetMingZhong()
    {
    }

    private void SetShanBi()
    {
    }

    /// <summary>
    /// Acts on the item's button state. Use refuses below GoodVO.ToLevel, with none owned, or on a
    /// full bar when check is set, then sends one use with the id from GoodsManager.GetGoodsID or a
    /// multi-use for larger counts. Get opens the guide window; Disable shows the at-cap hint.
    /// </summary>
    private void ClickMiJi(MiJiItem mjt, int useNum = 1, bool check = true)
    {
        if (mjt.GuoShiBtnStatePro == GuoShiBtnState.Use)
        {
            GoodVO gVO = ConfigVO<GoodVO>.Instance.GetData(mjt._ID);
            if (gVO != null && gVO.ToLevel > Global.Data.roleData.Level)
            {
                Super.HintMainText(string.Format(Localization.Get("STR_DENGJIDADAOJICAI77"), gVO.ToLevel), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            if (GoodsManager.GetTotalGoodsCountByID(mjt._ID) > 0)
            {
                if (check && mjt._ProgressBar.value == 1)
                {
                    Super.HintMainText(Localization.Get("STR_YIDADAOSHANGXIANQING6668"), 0, MainHintLogic.HintIconType.Goods);
                    return;                    
                }

                if (useNum == 1)
                {
                    GameInstance.Game.SpriteUseGoods(GoodsManager.GetGoodsID(mjt._ID), mjt._ID, 1);
                }
                else
                {
                    GameInstance.Game.SpriteUseMultiGoods(mjt._ID, useNum);
                }
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_GUOSHIBUZUCAOZUO6669"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
        }
        else if (mjt.GuoShiBtnStatePro == GuoShiBtnState.Get)
        {
            ClickGetMiJi(mjt);
        }
        else if (mjt.GuoShiBtnStatePro == GuoShiBtnState.Disable)
        {
            Super.HintMainText(Localization.Get("STR_GUOSHISHIYONGYIDA6670"), 0, MainHintLogic.HintIconType.Goods);
        }
    }

    /// <summary>
    /// Opens the guide window for obtaining the item's goods; null does nothing.
    /// </summary>
    private void ClickGetMiJi(MiJiItem mjt)
    {
        if (mjt != null)
        {
            Super.ShowGuideWindow(mjt._ID);
        }
    }

    /// <summary>
    /// Hands OnPublicUIClose to CloseByPublicUI as its callback, then opens the GuoShi synthesis
    /// window.
    /// </summary>
    private void OpenGuoShiHeChengUI()
    {
        CloseByPublicUI(OnPublicUIClose);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_HeCheng_GuoShi, true, true, true, true);
    }

    private void OnPublicUIClose()
    {
        //打开果实合成UI
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_HeCheng_GuoShi, true, true, true, true);
    }

    /// <summary>
    /// Rebuilds the GuoShi tab's stat list from basicProsDirForGuoShi, which LoadStaticInfo refills
    /// first; the four stats take localized names, anything else its RoleTipVO name.
    /// </summary>
    private void ShowBasicPropertyForGuoShi()
    {
        LoadStaticInfo();
        m_UpGuoShi.ClearListBox();
        if (basicDirGuoShi != null)
        {
            basicDirGuoShi.Clear();
        }
        if (basicProsDirForGuoShi != null && basicProsDirForGuoShi.Count > 0)
        {
            var iter = basicProsDirForGuoShi.GetEnumerator();
            int i = 0;
            while (iter.MoveNext())
            {
                ExtProp eprop = (ExtProp)iter.Current.Key;
                string str = iter.Current.Value;
                switch (eprop)
                {
                    case ExtProp.Strength:
                        ShowBasicPropertyItemForGuoShi((int)eprop, Localization.Get("STR_JIADIAN_LILIANG"), str);
                        break;
                    case ExtProp.Intelligence:
                        ShowBasicPropertyItemForGuoShi((int)eprop, Localization.Get("STR_JIADIAN_ZHILI"), str);
                        break;
                    case ExtProp.Dexterity:
                        ShowBasicPropertyItemForGuoShi((int)eprop, Localization.Get("STR_JIADIAN_MINJIE"), str);
                        break;
                    case ExtProp.Constitution:
                        ShowBasicPropertyItemForGuoShi((int)eprop, Localization.Get("STR_JIADIAN_TILI"), str);
                        break;
                    default:
                        RoleTipVO vo = RoleTipVO.GetVoByZiDuan(((ExtProp)iter.Current.Key).ToString());
                        if (vo != null)
                        {
                            ShowBasicPropertyItemForGuoShi((int)eprop, vo.Name, str, i % 2 != 0 ? false : true);
                        }
                        break;

                }
                ++i;
            }
        }
    }

    /// <summary>
    /// Fills one row per YSAttributeArr id, then repositions the grid.
    /// </summary>
    private void ShowBasicPropertyForYSGuoShi()
    {
        for (int i = YSAttributeArr.Length, j = 0; j < i; j++)
        {
            int id = YSAttributeArr[j];
            ShowBasicPropertyItemForYSGuoShi(id);
        }
        m_YSGuoShiPropertyGrid.Reposition();
    }

    /// <summary>
    /// Adds a row under m_UpGuoShi with the stat icon and registers it in basicDirGuoShi, which
    /// must not already hold the id.
    /// </summary>
    private void ShowBasicPropertyItemForGuoShi(int id, string name, string value, bool showBg = false)
    {
        GameObject item = NGUITools.AddChild(m_UpGuoShi.gameObject, m_basicPropertyItem);
        item.SetActive(true);
        item.name = id.ToString();
        UILabel zidulb = GetLabel("ShuXingStatic", item);
        UILabel shuxingValue = GetLabel("ShuXingValue", item);
        UISprite jiantou = GetSprite("ShuxingIcon", item);
        UISprite icon = GetSprite("bg", item);
        if (shuxingValue != null && zidulb != null && icon != null)
        {
            zidulb.text = name;
            shuxingValue.text = value;
            jiantou.spriteName = GetSpriteName(id) + string.Empty;
            jiantou.MakePixelPerfect();
            icon.gameObject.SetActive(showBg);
        }
        basicDirGuoShi.Add(id, item);
    }

    /// <summary>
    /// Reuses the row for id i or creates it; the text is the name of i+1 and the range of
    /// properties i+1 to i+2, colored and iconed by the element type of i, so row 119 shows the
    /// name of 120 and the values of 120 and 121.
    /// </summary>
    private void ShowBasicPropertyItemForYSGuoShi(int i)
    {
        GameObject item = null;
        if (basicDirYSGuoShi.ContainsKey(i)) item = basicDirYSGuoShi[i];
        else
        {
            item = NGUITools.AddChild(m_YSGuoShiPropertyGrid.gameObject, m_YSGuoShiPropertyItem);
            basicDirYSGuoShi.Add(i, item);
        }

        item.SetActive(true);
        item.name = i + string.Empty;
        UILabel zidulb = GetLabel("ShuXingStatic", item);
        UILabel shuxingValue = GetLabel("ShuXingValue", item);
        UISprite jiantou = GetSprite("ShuxingIcon", item);
        if (shuxingValue != null && zidulb != null)
        {
            zidulb.text = RoleTipVO.GetNameByID(i + 1);
            shuxingValue.text = string.Format("{0}-{1}", (int)Global.Data.CurrentPropData.GetProperty(i + 1), (int)Global.Data.CurrentPropData.GetProperty(i + 2));
            ElementPorpType type = RoleTipVO.GetElementProperty(i);
            Color colorName;
            Color colorNum;
            RoleTipVO.GetElementPropColor(type, out colorName, out colorNum);
            zidulb.color = colorName;
            jiantou.spriteName = RoleTipVO.GetElementPropIconName(type);
            jiantou.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Same as RefreshDynamicPropery for the GuoShi tab's list.
    /// </summary>
    private void RefreshDynamicProperyGuoShi()
    {
        RoleTipVO vo = RoleTipVO.GetVoByZiDuan(((ExtProp)ExtProp.MaxLifeV).ToString());
        GameObject item = null;
        UILabel value = null;
        if (vo != null && basicDirGuoShi.TryGetValue(vo.ID, out item))
        {
            value = GetLabel("ShuXingValue", item);
            value.text = Global.Data.roleData.NewLifeV + "/" + Global.Data.roleData.NewMaxLifeV;
        }
        vo = RoleTipVO.GetVoByZiDuan(((ExtProp)ExtProp.MaxMagicV).ToString());
        if (vo != null && basicDirGuoShi.TryGetValue(vo.ID, out item))
        {
            value = GetLabel("ShuXingValue", item);
            value.text = Global.Data.roleData.MagicV + "/" + Global.Data.roleData.MaxMagicV;
        }
    }
    #endregion
    #endregion
}
