/*
 * Runs an equipment inheritance window: the player puts a main piece and an auxiliary piece into
 * two slots, picks one of four modes, sees matching candidates and the cost, and asks the server
 * to inherit between them. GetComponenet wires the widgets once. A row click goes through AddEquip
 * and AddEquipGoodsIcon, which fill a slot, rebuild the list via RefreshView and
 * RefreshEquipAndCailiaoList, price the main piece in SetMoney and gate submission in
 * RefreshChuanChengBtn. Submission runs StartChuancheng, then ChuanChenHandle or SetChuanChen,
 * then SpriteDoEquipInherit; the reply handler updates the local goods and calls
 * OnEquipInheritCompleted. The equipIcon slots, curSelect, nowZhuiJiaType, RadioIndex and
 * NeedMoney are state that all of these share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using Server.Data;
using RalroTia;

public class ChuanChenLogic : SelroRel
{
    #region 组件变量声明
    //左上部分
    //货币
    private UISprite m_HuoBiIcon;
    private UILabel m_HuoBiNum;
    //帮助TIP
    private TMButton m_Collider;
    private TMButton m_AboutTip;
    private GameObject m_HelpPanel;
    //特效
    private GameObject m_ChuanCheng_ChangZhu_effect;
    private GameObject m_ChuanCheng_FangRu_effect;
    private GameObject m_ChuanCheng_GuoCheng_effect;
    //忆灵装备小圆形框-背景
    private GameObject m_select;
    //中间部分
    private UIPanel m_equipPanel;
    /// <summary>
    /// Highlight under the worn and bag tab buttons. The tab handlers move it to x -68 for the worn
    /// tab and x 34 for the bag tab, at y 294 in both cases.
    /// </summary>
    private GameObject m_effect;
    private UILabel m_xiaohaojinbiNum;//消耗绑定钻石Num
    private UILabel m_xiaohaozuanshiNum;//消耗钻石Num
    /// <summary>
    /// Animator of the left panel. DelayDisableAnim turns it off 1.5 s after the UI finishes
    /// loading.
    /// </summary>
    private Animator m_ChuanChengUI_Left;
    private GameObject m_ChuanDaiBtn;
    private GameObject m_BeiBaoBtn;
    //---------

    //组件IEnumerable
    private ListBox equipList;
    private TMButton SubmitBtn;

    /// <summary>
    /// Slot 0 holds the main piece and slot 1 the auxiliary piece. Each holds at most one
    /// GoodsIcon, because AddEquipGoodsIcon clears the slot before adding. Code throughout checks
    /// Length() &gt; 0 before reading [0], and the rest of the class learns what is selected from
    /// that icon's goodsData.
    /// </summary>
    private SpriteSL[] equipIcon;//保存两个道具图标
    private SpriteSL m_zhuKuang; //传承：主框
    private SpriteSL m_fuKuang;  //传承：辅框
    /// <summary>
    /// Indexed like equipIcon: clearIcon[0] is ClearSubIcon for the main slot and clearIcon[1] is
    /// ClearAddIcon for the auxiliary slot. Each is shown only while its slot holds an icon.
    /// </summary>
    private TMButton[] clearIcon;//清除EquipIcon按钮
    public TMButton ClearSubIcon;//清除装备和材料按钮--主装备清除
    public TMButton ClearAddIcon;//清除装备和材料按钮--辅装备清除

    /****花费方式-生命绑定的金币、绑定的钻石、元宝**/
    //花费方式

    private UIToggle RadioTongqian;
    public UIToggle RadioYuanbao;

    //传承方式
    private UIToggle m_0_Toggle;
    /// <summary>
    /// Together with m_0_Toggle above, these are the four modes. The code reads them in else-if
    /// chains in the order 0, 1, 2, 3, so the first checked one decides the mode. m_0 compares
    /// Forge_level, m_1 AppendPropLev, m_2 Refining_Props and m_3 EquipAwakeLevel, and
    /// ChuanChenHandle sends them to the server as 0, 1, 4 and 8.
    /// </summary>
    private UIToggle m_1_Toggle;
    private UIToggle m_2_Toggle;
    private UIToggle m_3_Toggle;
    /// <summary>
    /// Switches the window between character gear and mount gear. GetComponenet hides it unless the
    /// MountEquip feature is open.
    /// </summary>
    private TMButton m_QieHuan; //切换按钮
    //传承出装备，可选择
    private UIToggle[] _radioIcon;//装备传承花费Toggle;
    /// <summary>
    /// Index 0 is RadioTongqian and index 1 is RadioYuanbao, the same indices SelectRadio receives
    /// from the two onChange handlers.
    /// </summary>
    public UIToggle[] radioIcon
    {
        get { return _radioIcon; }
        set { _radioIcon = value; }
    }

    /// <summary>
    /// Bound to equipList.ItemsSource in GetComponenet. AddIcon adds rows to it with AddNoUpdate,
    /// and ShowPage flushes them with DelayUpdate.
    /// </summary>
    ObservableCollection _ItemCollection;//数据集合
    public ObservableCollection ItemCollection
    {
        get { return _ItemCollection; }
        set { _ItemCollection = value; }
    }

    //快捷键page项
    const string n_equipList = "equipList";
    /// <summary>
    /// Child object names that GetComponenet looks up. Renaming the matching object in the UI
    /// prefab breaks the lookup.
    /// </summary>
    const string n_SubmitBtn = "BtnChuanCheng";
    const string n_ClearSubIcon = "BtnQuChu_01";
    const string n_ClearAddIcon = "BtnQuChu";
    const string n_RadioTongqian = "toggleJinBi";
    const string n_RadioYuanbao = "toggleZuanShi";
    const string n_ChuanDaiBtn = "ChuanDaiBtn";
    const string n_BeiBaoBtn = "BeiBaoBtn";
    const string zhuKuang = "zhuKuang";
    const string fuKuang = "fuKuang";

    const string ChuanChengUI_Left = "ChuanChengUI_Left";
    const string xiaohaojinbiNum = "xiaohaojinbiNum";
    const string xiaohaozuanshiNum = "xiaohaozuanshiNum";

    const string effect = "effect";

    //背包or传带

    const string equipPanel = "Panel";
    const string select = "select";



    /// <summary>
    /// SwitchEffect shows one of these three effects at a time.
    /// </summary>
    const string ChuanCheng_ChangZhu_effect = "ChuanCheng_ChangZhu_effect";
    const string ChuanCheng_FangRu_effect = "ChuanCheng_FangRu_effect";
    const string ChuanCheng_GuoCheng_effect = "ChuanCheng_GuoCheng_effect";

    const string HelpPanel = "HelpPanel";
    const string AboutTip = "AboutTip";
    const string Collider = "Collider";

    const string HuoBiIcon = "HuoBiIcon";
    const string HuoBiNum = "HuoBiNum";

    const string n_1_Toggle = "1_Toggle";
    const string n_0_Toggle = "0_Toggle";
    const string n_QieHuan = "QieHuan";
    protected const string n_2_Toggle = "2_Toggle";
    protected const string n_3_Toggle = "3_Toggle";
    protected const string n_JingLianPropPanel = "JingLianPropPanel";
    protected const string n_JingLianPropLeftGrid = "JingLianPropLeftGrid";
    protected const string n_JingLianPropRightGrid = "JingLianPropRightGrid";
    protected const string n_PropItem = "PropItem";
    protected const string n_LeftZhanLi = "LeftZhanLi";
    protected const string n_RightZhanLi = "RightZhanLi";

    protected const string n_HelpLb = "HelpLb";
    /// <summary>
    /// Refine comparison panel, shown only while m_2_Toggle is checked. Its left and right grids
    /// hold one row per refine property for the main and auxiliary piece, each row cloned from
    /// m_PropItem.
    /// </summary>
    protected GameObject m_JingLianPropPanel;
    protected UIGrid m_JingLianPropLeftGrid;
    protected UIGrid m_JingLianPropRightGrid;
    protected GameObject m_PropItem;
    /// <summary>
    /// Their PropValue child shows the value that JingLianLogic.IsAllPropMax writes for the left or
    /// right piece. They are reset to "0" or hidden whenever that slot changes.
    /// </summary>
    protected GameObject m_LeftZhanLi;
    protected GameObject m_RightZhanLi;
    protected UILabel m_HelpLb;
    #endregion

    //数据缓存
    GoodsData zhuZhuangbeiData; // = null;
    /// <summary>
    /// This field and zhuZhuangbeiData above cache the pair last passed to
    /// RefreshEquipAndCailiaoList. SelectTab rebuilds the list from them.
    /// </summary>
    GoodsData fuZhuangbeiData;// = null;
    /// <summary>
    /// Scratch list that LoadEquipList clears, fills, sorts by category rank and turns into rows on
    /// every call.
    /// </summary>
    List<GoodsData> equipGoodsList = new List<GoodsData>();

    /// <summary>
    /// Rows created by AddIcon. RefreshEquipAndCailiaoList destroys them, and ResetOtherSelectBak
    /// and ShowSelectBak walk them to set the selection backdrop.
    /// </summary>
    private List<LianluEquipItem> ItemsList = new List<LianluEquipItem>();                       //传承装备集合
    /// <summary>
    /// Last row the player chose. A click on the same row again is ignored by the row handlers in
    /// AddIcon.
    /// </summary>
    private LianluEquipItem temp;//当前选中的装备项

    /// <summary>
    /// Decides which balances StartChuancheng checks, and is passed to SpriteDoEquipInherit with
    /// the request.
    /// </summary>
    int RadioIndex = 1;//0：金币 1：钻石
    int NeedMoneyType = 0;//为了显示不足，专用钱币类型
    /// <summary>
    /// Set by AddEquipGoodsIcon when a displayed refine value exceeds the piece's upper limit.
    /// ChuanChenHandle and SetChuanChen then ask the player to confirm before sending.
    /// </summary>
    bool isYiChu = false;//是否移除了属性（用于弹出确认窗口）
    /// <summary>
    /// Set to true after a result of 1 or 2. AddEquip then empties both slots before placing the
    /// next piece, and AddEquipGoodsIcon sets it back to false.
    /// </summary>
    bool IsSucess = false;
    /// <summary>
    /// Stays -1 until RefreshStaticInfo sets it to 1. It is passed on as isUsing and compared with
    /// GoodsData.Using, so 1 lists worn gear and 0 lists bag gear.
    /// </summary>
    int curSelect = -1;//当前装备选择部位--传带(1)or背包(0)
    /// <summary>
    /// Cost of the chosen mode for the main piece. Written only by SetMoney, and compared with the
    /// role's balances in StartChuancheng and SetChuanChen.
    /// </summary>
    int NeedMoney = 0;
    /// <summary>
    /// A category's position in this array is its sort rank. Category 11 gets rank 0 and category 8
    /// gets rank 12, so SoryByCategoriy puts a category-11 piece before a category-8 piece.
    /// </summary>
    private int[] categoriyIndexArr = new int[]{
        11,12,13,14,15,16,17,18,19,20,21,22,//武器
        8,//副手
        0,1,2,3,4,5,6,//衣服
        23,//魂器
        24//书籍
    };
    /// <summary>
    /// Built by initCategoriyIndexDict. Maps each category to its position in categoriyIndexArr.
    /// </summary>
    Dictionary<int, int> categoriyIndexDict = new Dictionary<int, int>();//类别排序序号 类别：下标

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadStaticInfo();

        LoadUIByPath(UIConst.UI_LIANLUCHUANCHEN_PATH);
        OpenForm();
        RalroTiaManager.Instance.PlaySound("HUD_Game_OpenInherit", 1.0f, 0);
    }
    /// <summary>
    /// 0 lists character gear and 1 lists mount gear. m_QieHuanClick flips it, and AddIcon,
    /// LoadEquipList and RefreshEquipAndCailiaoList branch on it.
    /// </summary>
    int nowZhuiJiaType = 0;//0:装备装备查询，1：坐骑装备查询
    /// <summary>
    /// Flips between character and mount gear and relabels the switch and tab buttons. It then
    /// empties both slots and redraws. The final SelectTab rebuilds the list from the pair cached
    /// by the RefreshView calls, filtered by the current curSelect.
    /// </summary>
    private void m_QieHuanClick(GameObject obj)
    {
        // 1 - x swaps 0 and 1.
        nowZhuiJiaType = 1 - nowZhuiJiaType;
        ShowNetImage image = m_QieHuan.transform.FindChild("Background").GetComponent<ShowNetImage>();
        UILabel label = m_QieHuan.transform.FindChild("QiangHuaLabel").GetComponent<UILabel>();
        if (nowZhuiJiaType == 0)
        {
            image.URL = "NetImages/GameRes/MU2ImagesNew/NewMount/ZuoQiBeiBao.png";
            label.text = Localization.Get("STR_RENWUZHUANGBEI166");
            if (m_BeiBaoBtn != null && m_BeiBaoBtn.GetComponentInChildren<UILabel>() != null)
            {
                m_BeiBaoBtn.GetComponentInChildren<UILabel>().text = Localization.Get("STR_RENWUBEIBAO284");
            }
            if (m_ChuanDaiBtn != null && m_ChuanDaiBtn.GetComponentInChildren<UILabel>() != null)
            {
                m_ChuanDaiBtn.GetComponentInChildren<UILabel>().text = Localization.Get("STR_RENWUCHUANDAI283");
            }
        }
        else
        {
            image.URL = "NetImages/GameRes/MU2ImagesNew/NewMount/RenWuZhuangBei.png";
            label.text = Localization.Get("STR_ZUOQIZHUANGBEI5430");
            if (m_BeiBaoBtn != null && m_BeiBaoBtn.GetComponentInChildren<UILabel>() != null)
            {
                m_BeiBaoBtn.GetComponentInChildren<UILabel>().text = Localization.Get("STR_ZUOQIBEIBAO6295");
            }
            if (m_ChuanDaiBtn != null && m_ChuanDaiBtn.GetComponentInChildren<UILabel>() != null)
            {
                m_ChuanDaiBtn.GetComponentInChildren<UILabel>().text = Localization.Get("STR_ZUOQIZHUANGBEI5430");
            }
        }
        ClearEquip(0);
        ClearEquip(1);
        InitAllValue();
        DPSelectedItemEventArgs args;
        if (equipIcon[1].Length() > 0)
        {
            args = new DPSelectedItemEventArgs();
            args.ID = 1;
            args.FilterType = 1;
            args.ZhuZhuangBei = null;
            args.FuZhuangBei = equipIcon[1][0].AS<GoodsIcon>().goodsData;
            RefreshView(args);
        }
        else
        {
            args = new DPSelectedItemEventArgs();
            args.ID = 1;
            args.FilterType = 1;
            args.ZhuZhuangBei = null;
            args.FuZhuangBei = null;
            RefreshView(args);
        }
        if (equipIcon[0].Length() > 0)
        {
            SetSelectKuang(1);
            args = new DPSelectedItemEventArgs();
            args.ID = 1;
            args.FilterType = 1;
            args.ZhuZhuangBei = equipIcon[0][0].AS<GoodsIcon>().goodsData;
            args.FuZhuangBei = null;
            RefreshView(args);
        }
        else
        {
            SetSelectKuang(0);
            args = new DPSelectedItemEventArgs();
            args.ID = 1;
            args.FilterType = 1;
            args.ZhuZhuangBei = null;
            args.FuZhuangBei = null;
            RefreshView(args);
        }
        SelectTab(1);
    }
    /// <summary>
    /// Changing the append toggle resets the effect, empties both slots and rebuilds the list from
    /// the auxiliary slot, or shows the full list if it is empty. A pair chosen under another mode
    /// therefore does not carry over.
    /// </summary>
    private void m_1_Toggle_onChange()
    {
        SwitchEffect();
        SetSelectKuang(0);
        ClearEquip(0);
        ClearEquip(1);
        DPSelectedItemEventArgs args;
        if (equipIcon[1].Length() > 0)
        {
            args = new DPSelectedItemEventArgs();
            args.ID = 1;
            args.FilterType = 1;
            args.ZhuZhuangBei = null;
            args.FuZhuangBei = equipIcon[1][0].AS<GoodsIcon>().goodsData;
            RefreshView(args);
        }
        else
        {
            args = new DPSelectedItemEventArgs();
            args.ID = 1;
            args.FilterType = 1;
            args.ZhuZhuangBei = null;
            args.FuZhuangBei = null;
            RefreshView(args);
        }
    }

    /// <summary>
    /// Changing the forge toggle does the same, but rebuilds from the main slot and sets the
    /// selection frame to match.
    /// </summary>
    private void m_0_Toggle_onChange()
    {
        SwitchEffect();
        ClearEquip(0);
        ClearEquip(1);
        DPSelectedItemEventArgs args;
        if (equipIcon[0].Length() > 0)
        {
            SetSelectKuang(1);
            args = new DPSelectedItemEventArgs();
            args.ID = 1;
            args.FilterType = 1;
            args.ZhuZhuangBei = equipIcon[0][0].AS<GoodsIcon>().goodsData;
            args.FuZhuangBei = null;
            RefreshView(args);
        }
        else
        {
            SetSelectKuang(0);
            args = new DPSelectedItemEventArgs();
            args.ID = 1;
            args.FilterType = 1;
            args.ZhuZhuangBei = null;
            args.FuZhuangBei = null;
            RefreshView(args);
        }
    }

    /// <summary>
    /// Refine mode also clears both refine grids and hides both value labels before rebuilding.
    /// </summary>
    private void m_2_Toggle_onChange()
    {
        SwitchEffect();
        ClearEquip(0);
        ClearEquip(1);
        m_JingLianPropLeftGrid.Clear();
        m_JingLianPropRightGrid.Clear();
        m_LeftZhanLi.gameObject.SetActive(false);
        m_RightZhanLi.gameObject.SetActive(false);
        DPSelectedItemEventArgs args;
        if (equipIcon[0].Length() > 0)
        {
            SetSelectKuang(1);
            args = new DPSelectedItemEventArgs();
            args.ID = 1;
            args.FilterType = 1;
            args.ZhuZhuangBei = equipIcon[0][0].AS<GoodsIcon>().goodsData;
            args.FuZhuangBei = null;
            RefreshView(args);
        }
        else
        {
            SetSelectKuang(0);
            args = new DPSelectedItemEventArgs();
            args.ID = 1;
            args.FilterType = 1;
            args.ZhuZhuangBei = null;
            args.FuZhuangBei = null;
            RefreshView(args);
        }
        // The refine panel follows this toggle, so it is visible only while refine mode is
        // checked.
        m_JingLianPropPanel.SetActive(m_2_Toggle.value);
    }

    /// <summary>
    /// Same as the refine handler, but it leaves the refine panel's visibility alone.
    /// </summary>
    private void m_3_Toggle_onChange()
    {
        SwitchEffect();
        ClearEquip(0);
        ClearEquip(1);
        m_JingLianPropLeftGrid.Clear();
        m_JingLianPropRightGrid.Clear();
        m_LeftZhanLi.gameObject.SetActive(false);
        m_RightZhanLi.gameObject.SetActive(false);
        DPSelectedItemEventArgs args;
        if (equipIcon[0].Length() > 0)
        {
            SetSelectKuang(1);
            args = new DPSelectedItemEventArgs();
            args.ID = 1;
            args.FilterType = 1;
            args.ZhuZhuangBei = equipIcon[0][0].AS<GoodsIcon>().goodsData;
            args.FuZhuangBei = null;
            RefreshView(args);
        }
        else
        {
            SetSelectKuang(0);
            args = new DPSelectedItemEventArgs();
            args.ID = 1;
            args.FilterType = 1;
            args.ZhuZhuangBei = null;
            args.FuZhuangBei = null;
            RefreshView(args);
        }
    }

    public override void Close()
    {
        Reset();
        base.Close();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponenet();
    }


    /// <summary>
    /// RefreshStaticInfo puts the window in its default state: worn tab, idle effect and zero
    /// costs. The animator coroutine starts only when aTmUIPanel exists.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticInfo();
        if (aTmUIPanel != null)
        {
            StartCoroutine(DelayDisableAnim(), "ChuanChenLogic.DelayDisableAnim");
        }
    }
    /// <summary>
    /// Waits 1.5 s, then disables the left panel's Animator so it no longer drives that panel's
    /// transforms.
    /// </summary>
    IEnumerator DelayDisableAnim()
    {
        yield return new WaitForSeconds(1.5f);
        m_ChuanChengUI_Left.enabled = false;
    }
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_LianLuChuanCheng;
    }

    /// <summary>
    /// 注册网络通信处理函数: an inheritance (1949: EquipInheritResult, both pieces as they stand after it) gives the
    /// role's two pieces their enhancement, and the window shows the pair (OnEquipInheritCompleted).
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Deserializes the whole payload, then looks up the role's own GoodsData for both pieces
        // by Id so the update lands on the objects the rest of the client holds. If either piece
        // can no longer be found, the reply is dropped and the window is not redrawn.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_EQUIPINHERIT, e =>
        {
            EquipInheritResult inherit = DataHelperEx.BytesToObject<EquipInheritResult>(e.bytesData, 0, e.bytesData.Length);
            GoodsData left = GoodsManager.GetGoodsDataByDbID(inherit.LeftGoods.Id);
            GoodsData right = GoodsManager.GetGoodsDataByDbID(inherit.RightGoods.Id);
            if (null == left || null == right)
            {
                return;
            }
            TakeEnhancement(left, inherit.LeftGoods);
            TakeEnhancement(right, inherit.RightGoods);
            OnEquipInheritCompleted(inherit.Result, left, right);
        });
    }

    /// <summary>
    /// Copies the five enhancement fields from the reply onto the local piece. Refining_Props is a
    /// dictionary, so afterwards the local piece refers to the reply's dictionary. Fields such as
    /// Binding and Using are left as they were.
    /// </summary>
    private static void TakeEnhancement(GoodsData goods, GoodsData from)
    {
        goods.Forge_level = from.Forge_level;
        goods.AppendPropLev = from.AppendPropLev;
        goods.ZhuiJiaDic = from.ZhuiJiaDic;
        goods.Refining_Props = from.Refining_Props;
        goods.EquipAwakeLevel = from.EquipAwakeLevel;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }


    //刷新界面数据
    private void RefreshStaticInfo()
    {
        // Default state after loading: idle effect, every cost label at 0, clear buttons hidden,
        // worn tab checked with curSelect 1. While both cached pieces are still null, SelectTab
        // ends in LoadEquipList, the unfiltered list; the submit button is then re-evaluated.
        SwitchEffect();
        SetSelectKuang(0);
        m_xiaohaozuanshiNum.text = "0";
        m_xiaohaojinbiNum.text = "0";
        m_HuoBiNum.text = "0";
        ClearSubIcon.gameObject.SetActive(false);
        ClearAddIcon.gameObject.SetActive(false);
        m_ChuanDaiBtn.GetComponent<UIToggle>().value = true;
        curSelect = 1;
        SelectTab(curSelect);
        // Same position the worn-tab handler gives the highlight.
        m_effect.transform.localPosition = new Vector3(-68f, 294f, 0);
        RefreshChuanChengBtn();

    }
    void SetSelectKuang(int index = 0)
    {
        m_select.SetActive(false);
    }

    /// <summary>
    /// Places a chosen piece into a slot depending on which slots are filled. After a successful
    /// inheritance (IsSucess), both slots are emptied first, so the next choice starts a new pair.
    /// </summary>
    void AddEquip(GoodsData gd)
    {
        if (gd == null)
        {
            return;
        }
        if (IsSucess)
        {
            InitAllValue();
        }
        // Both slots filled: the new piece replaces the auxiliary piece and the FangRu effect
        // shows. The main piece stays.
        if (equipIcon[0].Length() > 0 && equipIcon[1].Length() > 0)//都有时全换
        {
            AddEquipGoodsIcon(gd, 1);//the first
            SwitchEffect(1);
            return;
        }
        else if (equipIcon[0].Length() <= 0 && equipIcon[1].Length() <= 0)//都无时控制装备移动方向
        {
            // Both slots empty: the piece becomes the main piece, and the list is rebuilt to offer
            // auxiliary candidates for it.
            AddEquipGoodsIcon(gd, 0);
            DPSelectedItemEventArgs args = new DPSelectedItemEventArgs();
            args.ID = 1;
            args.FilterType = 1;
            args.ZhuZhuangBei = gd;
            args.FuZhuangBei = null;
            RefreshView(args);
            SetSelectKuang(1);
        }
        else if (equipIcon[0].Length() <= 0 && equipIcon[1].Length() > 0)
        {
            // Only the auxiliary slot is set: the piece fills the main slot, and AddEquipGoodsIcon
            // rebuilds the list for the pair.
            AddEquipGoodsIcon(gd, 0);
            SetSelectKuang(2);
        }
        else if (equipIcon[1].Length() <= 0 && equipIcon[0].Length() > 0)
        {
            // Only the main slot is set: the piece fills the auxiliary slot. ClearEquip(2) is
            // outside the slot range, so it empties no slot and only resets the list scroll and
            // re-evaluates the submit button.
            RalroTiaManager.Instance.PlaySound("HUD_Inherit_Prepare", 1.0f, 0);
            SwitchEffect(1);
            AddEquipGoodsIcon(gd, 1);
            SetSelectKuang(2);
            ClearEquip(2);
        }
    }
    /// <summary>
    /// Index 0 shows the ChangZhu effect, 1 the FangRu effect and 2 the GuoCheng effect. Any other
    /// index hides all three.
    /// </summary>
    public void SwitchEffect(int index = 0)
    {
        m_ChuanCheng_ChangZhu_effect.SetActive(index == 0);
        m_ChuanCheng_FangRu_effect.SetActive(index == 1);
        m_ChuanCheng_GuoCheng_effect.SetActive(index == 2);
    }
    /// <summary>
    /// Looks up every widget by child name and attaches all handlers. It must run before the other
    /// methods, since they all dereference these fields. The slot arrays are created only when null
    /// and then refilled, so a second call reuses them.
    /// </summary>
    private void GetComponenet()
    {
        m_HuoBiIcon = GetSprite(HuoBiIcon);
        m_HuoBiNum = GetLabel(HuoBiNum);
        m_Collider = GetTMButton(Collider);
        m_AboutTip = GetTMButton(AboutTip);
        m_HelpPanel = GetGameObject(HelpPanel);
        m_ChuanCheng_ChangZhu_effect = GetGameObject(ChuanCheng_ChangZhu_effect);
        m_ChuanCheng_FangRu_effect = GetGameObject(ChuanCheng_FangRu_effect);
        m_ChuanCheng_GuoCheng_effect = GetGameObject(ChuanCheng_GuoCheng_effect);
        m_select = GetGameObject(select);
        m_equipPanel = GetGameObject(equipPanel).GetComponent<UIPanel>();
        m_effect = GetGameObject(effect);
        m_xiaohaojinbiNum = GetLabel(xiaohaojinbiNum);
        m_xiaohaozuanshiNum = GetLabel(xiaohaozuanshiNum);
        m_ChuanChengUI_Left = GetGameObject(ChuanChengUI_Left).GetComponent<Animator>();
        m_zhuKuang = GetGameObject(zhuKuang).GetComponent<SpriteSL>();
        m_fuKuang = GetGameObject(fuKuang).GetComponent<SpriteSL>();
        m_ChuanDaiBtn = GetGameObject(n_ChuanDaiBtn);
        m_BeiBaoBtn = GetGameObject(n_BeiBaoBtn);
        equipList = GetGameObject(n_equipList).GetComponent<ListBox>();
        SubmitBtn = GetTMButton(n_SubmitBtn);
        m_JingLianPropPanel = GetGameObject(n_JingLianPropPanel);
        m_JingLianPropLeftGrid = GetGrid(n_JingLianPropLeftGrid);
        m_JingLianPropRightGrid = GetGrid(n_JingLianPropRightGrid);
        m_PropItem = GetGameObject(n_PropItem);
        m_LeftZhanLi = GetGameObject(n_LeftZhanLi);
        m_RightZhanLi = GetGameObject(n_RightZhanLi);
        m_QieHuan = GetTMButton(n_QieHuan);
        m_HelpLb = GetLabel(n_HelpLb);
        if (m_HelpLb != null)
        {
            m_HelpLb.text = TMUITool.GetStringByLocalization("STR_ChuanCheng_Explain");
        }

        // The gear switch exists only when the MountEquip feature is open. nowZhuiJiaType starts
        // at 0, character gear.
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MountEquip))
        {
            m_QieHuan.gameObject.SetActive(false);
        }
        nowZhuiJiaType = 0;
        m_QieHuan.MouseLeftButtonUp = m_QieHuanClick;

        m_0_Toggle = GetToggle(n_0_Toggle);
        // NGUI's UIToggle.onChange fires both when a toggle turns on and when it turns off.
        // Switching modes therefore runs the handler of the old toggle and of the new one.
        EventDelegate.Add(m_0_Toggle.onChange, () =>
        {
            m_0_Toggle_onChange();
        });
        m_1_Toggle = GetToggle(n_1_Toggle);
        EventDelegate.Add(m_1_Toggle.onChange, () =>
        {
            m_1_Toggle_onChange();
        });
        m_2_Toggle = GetToggle(n_2_Toggle);
        // The refine toggle is grayed out and made unclickable unless its feature is open and not
        // forbidden. Its handler is attached only in the enabled case.
        if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.JingLian) && !Global.IsForbidFun(354, true))
        {
            m_2_Toggle.GetComponent<UISprite>().GrayScale = false;
            m_2_Toggle.GetComponent<BoxCollider>().enabled = true;
            EventDelegate.Add(m_2_Toggle.onChange, () =>
            {
                m_2_Toggle_onChange();
            });
        }
        else
        {
            m_2_Toggle.GetComponent<UISprite>().GrayScale = true;
            m_2_Toggle.GetComponent<BoxCollider>().enabled = false;
        }
        m_3_Toggle = GetToggle(n_3_Toggle);
        // When the awaken feature is unavailable, the toggle is hidden and forced off, so every
        // read of m_3_Toggle.value sees false.
        if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.EquipAwaken) && !Global.IsForbidFun(369, false))
        {
            m_3_Toggle.gameObject.SetActive(true);
            m_3_Toggle.GetComponent<UISprite>().GrayScale = false;
            m_3_Toggle.GetComponent<BoxCollider>().enabled = true;
            EventDelegate.Add(m_3_Toggle.onChange, () =>
            {
                m_3_Toggle_onChange();
            });
        }
        else
        {
            m_3_Toggle.gameObject.SetActive(false);
            m_3_Toggle.value = false;
            m_3_Toggle.GetComponent<UISprite>().GrayScale = true;
            m_3_Toggle.GetComponent<BoxCollider>().enabled = false;
        }

        ClearSubIcon = GetTMButton(n_ClearSubIcon);
        ClearAddIcon = GetTMButton(n_ClearAddIcon);
        RadioTongqian = GetToggle(n_RadioTongqian);
        RadioYuanbao = GetToggle(n_RadioYuanbao);
        // Throughout the class, the slot arrays use index 0 for the main piece and 1 for the
        // auxiliary piece. radioIcon follows the order that SelectRadio uses.
        if (equipIcon == null)
        {
            equipIcon = new SpriteSL[2];
        }
        equipIcon[0] = m_zhuKuang;
        equipIcon[1] = m_fuKuang;
        if (clearIcon == null)
        {
            clearIcon = new TMButton[2];
        }
        clearIcon[0] = ClearSubIcon;
        clearIcon[1] = ClearAddIcon;
        if (radioIcon == null)
        {
            radioIcon = new UIToggle[2];
        }
        radioIcon[0] = RadioTongqian;
        radioIcon[1] = RadioYuanbao;


        // The list box's item source is kept so AddIcon and the list loaders can add and clear
        // rows directly.
        ItemCollection = equipList.ItemsSource;


        // Worn-tab click does nothing when that tab is already active. Otherwise it scrolls the
        // list to the top, moves the highlight, sets curSelect to 1 and rebuilds the list from the
        // cached pair.
        UIEventListener.Get(m_ChuanDaiBtn).onClick = delegate (GameObject s)
        {
            if (curSelect == 1)
            {
                return;
            }
            // Moving an NGUI scroll panel and zeroing its clipOffset together returns it to its
            // start. The SpringPanel target is set too, so a running spring does not pull it back.
            m_equipPanel.transform.localPosition = new Vector3(0, 10f, 0);
            m_equipPanel.clipOffset = Vector2.zero;
            if (m_equipPanel.GetComponent<SpringPanel>())
            {
                m_equipPanel.GetComponent<SpringPanel>().target = new Vector3(0, 10f, 0);
            }
            m_effect.transform.localPosition = new Vector3(-68f, 294f, 0);
            curSelect = 1;
            SelectTab(curSelect);
        };

        // Bag-tab click does the same with curSelect 0 and the highlight at x 34.
        UIEventListener.Get(m_BeiBaoBtn).onClick = delegate (GameObject s)
        {
            if (curSelect == 0)
            {
                return;
            }
            m_equipPanel.transform.localPosition = new Vector3(0, 10f, 0);
            m_equipPanel.clipOffset = Vector2.zero;
            if (m_equipPanel.GetComponent<SpringPanel>())
            {
                m_equipPanel.GetComponent<SpringPanel>().target = new Vector3(0, 10f, 0);
            }
            m_effect.transform.localPosition = new Vector3(34f, 294f, 0);
            curSelect = 0;
            SelectTab(curSelect);
        };

        // Clicking the backdrop collider hides the help panel, and clicking the about tip shows
        // it.
        m_Collider.MouseLeftButtonUp = delegate (GameObject s)
        {
            m_HelpPanel.SetActive(false);
        };
        m_AboutTip.MouseLeftButtonUp = delegate (GameObject s)
        {
            m_HelpPanel.SetActive(true);
        };

        // Submit only starts the checks in StartChuancheng; nothing is sent from here directly.
        SubmitBtn.MouseLeftButtonUp = delegate (GameObject s)
        {
            StartChuancheng();
        };


        // Removing the main piece rebuilds the list from the auxiliary piece alone, offering
        // candidates for a new main piece, or shows the full list if that slot is empty as well.
        // It then clears the left refine rows.
        ClearSubIcon.MouseLeftButtonUp = delegate (GameObject s)
        {
            SwitchEffect();
            SetSelectKuang(0);

            ClearEquip(0);
            DPSelectedItemEventArgs args;
            if (equipIcon[1].Length() > 0)
            {
                args = new DPSelectedItemEventArgs();
                args.ID = 1;
                args.FilterType = 1;
                args.ZhuZhuangBei = null;
                args.FuZhuangBei = equipIcon[1][0].AS<GoodsIcon>().goodsData;
                RefreshView(args);
            }
            else
            {
                args = new DPSelectedItemEventArgs();
                args.ID = 1;
                args.FilterType = 1;
                args.ZhuZhuangBei = null;
                args.FuZhuangBei = null;
                RefreshView(args);
            }
            m_JingLianPropLeftGrid.Clear();
            m_LeftZhanLi.SetActive(false);
        };

        // Removing the auxiliary piece mirrors this with the main piece, and clears the right
        // refine rows.
        ClearAddIcon.MouseLeftButtonUp = delegate (GameObject s)
        {
            SwitchEffect();

            ClearEquip(1);
            DPSelectedItemEventArgs args;
            if (equipIcon[0].Length() > 0)
            {
                SetSelectKuang(1);
                args = new DPSelectedItemEventArgs();
                args.ID = 1;
                args.FilterType = 1;
                args.ZhuZhuangBei = equipIcon[0][0].AS<GoodsIcon>().goodsData;
                args.FuZhuangBei = null;
                RefreshView(args);
            }
            else
            {
                SetSelectKuang(0);
                args = new DPSelectedItemEventArgs();
                args.ID = 1;
                args.FilterType = 1;
                args.ZhuZhuangBei = null;
                args.FuZhuangBei = null;
                RefreshView(args);
            }
            m_JingLianPropRightGrid.Clear();
            m_RightZhanLi.SetActive(false);
        };

        EventDelegate.Add(RadioTongqian.onChange, () =>
        {
            SelectRadio(0);
        });
        EventDelegate.Add(RadioYuanbao.onChange, () =>
        {
            SelectRadio(1);
        });


        equipList.ItemAutoCollider = false;
    }

    /// <summary>
    /// Checks only the radio at index and unchecks the other. If a main piece is placed, it is
    /// re-priced through SetMoney so the cost labels follow the choice.
    /// </summary>
    private void SelectRadio(int index)
    {
        for (int i = 0; i < radioIcon.Length; i++)
        {
            if (i == index)
            {
                radioIcon[i].value = true;
                RadioIndex = i;
            }
            else
            {
                radioIcon[i].value = false;
            }

        }
        RadioIndex = 1;
        if (equipIcon[0].Length() > 0)
        {
            GoodsData gd = equipIcon[0][0].AS<GoodsIcon>().goodsData;
            SetMoney(gd);
        }
    }

    //0：材料，1：装备材料
    //zero:mater,one：equip metarial
    private void ClearEquip(int index)
    {
        // Index 0 or 1 empties that slot and hides its clear button. Clearing the main slot also
        // zeroes the three cost labels, while NeedMoney keeps its value until SetMoney runs again.
        if (index >= 0 && index < 2)
        {
            equipIcon[index].Clear();
            NGUITools.SetActive(clearIcon[index].gameObject, false);
            if (index == 0)
            {
                m_xiaohaozuanshiNum.text = "0";
                m_xiaohaojinbiNum.text = "0";
                m_HuoBiNum.text = "0";
            }
        }
        // The list scroll is reset on either tab. While curSelect is still -1, nothing is moved.
        // The submit button is re-evaluated in every case, including an out-of-range index.
        if (curSelect == 1)
        {
            m_equipPanel.transform.localPosition = new Vector3(0, 10f, 0);
            m_equipPanel.clipOffset = Vector2.zero;
            if (m_equipPanel.GetComponent<SpringPanel>())
            {
                m_equipPanel.GetComponent<SpringPanel>().target = new Vector3(0, 10f, 0);
            }
        }
        else if (curSelect == 0)
        {
            m_equipPanel.transform.localPosition = new Vector3(0, 10f, 0);
            m_equipPanel.clipOffset = Vector2.zero;
            if (m_equipPanel.GetComponent<SpringPanel>())
            {
                m_equipPanel.GetComponent<SpringPanel>().target = new Vector3(0, 10f, 0);
            }
        }
        RefreshChuanChengBtn();
    }

    //根据Old和New右边的数据获取左右并出对应数据
    private void RefreshView(DPSelectedItemEventArgs args)
    {
        // ID 0 asks for the full unfiltered list, which is used after a successful inheritance. A
        // positive ID filters the list by the pair in args, and a negative ID does nothing. Both
        // paths use curSelect as the worn/bag filter.
        if (args.ID == 0)
        {
            LoadEquipList(curSelect);
        }
        else if (args.ID > 0)
        {
            RefreshEquipAndCailiaoList(args.ZhuZhuangBei, args.FuZhuangBei, curSelect);
        }
    }

    /// <summary>
    /// Enables submit only when both slots hold a piece that GoodsManager still finds by Id and the
    /// fresh values pass a per-mode check. StartChuancheng repeats stricter checks and shows a
    /// message for each.
    /// </summary>
    private void RefreshChuanChengBtn()
    {
        if (equipIcon[0].Length() <= 0 || equipIcon[1].Length() <= 0)
        {
            SubmitBtn.isEnabled = false;
            return;
        }
        // The icon's data is replaced by the current record from GoodsManager, so levels changed
        // since the icon was made are the ones compared.
        GoodsData zhu = equipIcon[0][0].AS<GoodsIcon>().goodsData;
        if (zhu != null)
        {
            zhu = GoodsManager.GetGoodsDataByDbID(zhu.Id);
        }
        int zhu_level = -1;
        int fu_level = -1;
        int zhu_zhuijia = -1;
        int fu_zhuijia = -1;
        int AwakeZhu = -1;
        int AwakeFu = -1;
        if (zhu == null)
        {
            SubmitBtn.isEnabled = false;
            return;
        }
        else
        {
            zhu_level = zhu.Forge_level;
            zhu_zhuijia = zhu.AppendPropLev;
            AwakeZhu = zhu.EquipAwakeLevel;
        }
        GoodsData fu = equipIcon[1][0].AS<GoodsIcon>().goodsData;
        if (fu != null)
        {
            fu = GoodsManager.GetGoodsDataByDbID(fu.Id);
        }
        if (fu == null)
        {
            SubmitBtn.isEnabled = false;
            return;
        }
        else
        {
            fu_level = fu.Forge_level;
            fu_zhuijia = fu.AppendPropLev;
            AwakeFu = fu.EquipAwakeLevel;
        }
        // Refine mode needs nothing more here. Awaken mode requires the main piece's awake level
        // to be strictly higher than the auxiliary's.
        if (!m_2_Toggle.value)
        {
            if (m_3_Toggle.value)
            {
                if (AwakeZhu <= AwakeFu)
                {
                    SubmitBtn.isEnabled = false;
                    return;
                }
            }
            else
            {
                // Forge and append modes share one rule: disabled when the main piece is lower in
                // both values or equal in both. Main forge 5 / append 2 against auxiliary 3 / 2
                // enables the button; 3 / 1 against 5 / 2 disables it.
                if (zhu_level < fu_level && zhu_zhuijia < fu_zhuijia)
                {
                    SubmitBtn.isEnabled = false;
                    return;
                }
                else if (zhu_level == fu_level && zhu_zhuijia == fu_zhuijia)
                {
                    SubmitBtn.isEnabled = false;
                    return;
                }
            }
        }
        SubmitBtn.isEnabled = true;
    }

    //Toggle监听事件（传承按键）
    private void StartChuancheng()
    {
        // Checks run in order: main slot, auxiliary slot, both pieces still known to GoodsManager,
        // the per-mode comparison, then money. Each failure shows a hint and stops.
        if (equipIcon[0].Length() <= 0)
        {
            Super.HintMainText(Localization.Get("STR_BAOLIZHUANGBEIBUCUN6296"));
            return;
        }
        if (equipIcon[1].Length() <= 0)
        {
            Super.HintMainText(Localization.Get("STR_CHUANCHENGZHUANGBEIBUCUN6297"));
            return;
        }
        int zhu_level = -1;
        int zhu_zhuijia = -1;
        int fu_level = -1;
        int fu_zhuijia = -1;


        // As in RefreshChuanChengBtn, the current record from GoodsManager replaces the icon's
        // data before comparing.
        GoodsData zhu = equipIcon[0][0].AS<GoodsIcon>().goodsData;
        if (zhu != null)
        {
            zhu = GoodsManager.GetGoodsDataByDbID(zhu.Id);
        }
        if (zhu == null)
        {
            Super.HintMainText(Localization.Get("STR_BAOLIZHUANGBEIBUZAI6298"));
            return;
        }
        zhu_level = zhu.Forge_level;
        zhu_zhuijia = zhu.AppendPropLev;
        // The binding flags are captured now and passed through the confirmation callbacks to
        // ChuanChenHandle.
        int bind_zhu = zhu.Binding;

        GoodsData fu = equipIcon[1][0].AS<GoodsIcon>().goodsData;
        if (fu != null)
        {
            fu = GoodsManager.GetGoodsDataByDbID(fu.Id);
        }
        if (fu == null)
        {
            Super.HintMainText(Localization.Get("STR_CHUANCHENGZHUANGBEIBUZAI6299"));
            return;
        }
        fu_level = fu.Forge_level;
        fu_zhuijia = fu.AppendPropLev;
        int bind_fu = fu.Binding;
        #region
        // Forge mode: the main piece must have a strictly higher Forge_level, with separate hints
        // for lower and equal.
        if (m_0_Toggle.value)
        {
            if (zhu_level < fu_level)
            {
                Super.HintMainText(Localization.Get("STR_JIUQIANGHUADENGJIJIAO6300"));
                return;
            }
            else if (zhu_level == fu_level)
            {
                Super.HintMainText(Localization.Get("STR_ZHUANGBEIQIANGHUADENGJI6301"));
                return;
            }
        }
        else if (m_1_Toggle.value)
        {
            // Append mode applies the same strict rule to AppendPropLev.
            if (zhu_zhuijia < fu_zhuijia)
            {
                Super.HintMainText(Localization.Get("STR_JIUZHUIJIADENGJIJIAO6302"));
                return;
            }
            else if (zhu_zhuijia == fu_zhuijia)
            {
                Super.HintMainText(Localization.Get("STR_ZHUANGBEIZHUIJIADENGJI6303"));
                return;
            }
        }
        else if (m_2_Toggle.value)
        {
            // Refine mode only needs the main piece to have at least one refine entry.
            if (zhu.Refining_Props.Count == 0)
            {
                Super.HintMainText(Localization.Get("STR_BAOLIZHUANGBEIMEIYOU430"));
                return;
            }
        }
        else if (m_3_Toggle.value)
        {
            // Awaken mode only needs the main piece's awake level to be above 0.
            if (zhu.EquipAwakeLevel <= 0)
            {
                Super.HintMainText(Localization.Get("STR_BAOLIZHUANGBEIMEIYOU436"));
                return;
            }
        }
        #endregion
        // RadioIndex 0 checks YinLiang plus Money1 against NeedMoney and opens the gold guide on a
        // shortfall, recording the type in NeedMoneyType.
        if (RadioIndex == 0)
        {
            if (Global.Data.roleData.YinLiang + Global.Data.roleData.Money1 < NeedMoney)
            {
                NeedMoneyType = 0;
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                return;
            }
        }
        else if (RadioIndex == 1)
        {
            // RadioIndex 1 checks UserMoney plus Gold. If the sum covers NeedMoney, a confirmation
            // box opens, worded by whether Gold alone is enough. NeedMoney 100 with Gold 30 and
            // UserMoney 80 gives 110, which is enough, but Gold < 100, so the shortfall wording
            // shows.
            if (Global.Data.roleData.UserMoney + Global.Data.roleData.Gold < NeedMoney)
            {
                NeedMoneyType = 1;
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi);
                return;
            }
            else if (Global.Data.roleData.UserMoney + Global.Data.roleData.Gold >= NeedMoney)
            {
                if (Global.Data.roleData.Gold < NeedMoney)//使用绑定元宝
                {
                    TMUITool.MessageBox(string.Format(Localization.Get("STR_BUZUSHIFOUSHIYONG6304"), UIHelper.getBindYuanBaoName())
                        , delegate (GameObject s)
                        {
                            ChuanChenHandle(bind_zhu, bind_fu);
                        }, null, string.Empty, string.Empty, true);//不足,是否使用
                }
                else if (Global.Data.roleData.Gold >= NeedMoney)
                {
                    TMUITool.MessageBox(string.Format(Localization.Get("STR_QUEDINGSHIYONGCHUANCHENG6305"), UIHelper.getBindYuanBaoName())
                        , delegate (GameObject s)
                        {
                            ChuanChenHandle(bind_zhu, bind_fu);
                        }, null, string.Empty, string.Empty, true);//是否确认使用！
                }
                // This return means RadioIndex 1 never reaches the direct call below;
                // ChuanChenHandle runs only when the box is accepted.
                return;
            }
        }
        // Reached only for RadioIndex 0 with enough money, or for a RadioIndex other than 0 and 1.
        ChuanChenHandle(bind_zhu, bind_fu);
    }

    private void ChuanChenHandle(int bind_zhu, int bind_fu)
    {
        // Maps the checked toggle to the mode value sent to the server: m_0_Toggle 0, m_1_Toggle
        // 1, m_2_Toggle 4, m_3_Toggle 8, and -1 when none is checked.
        int whichIsSelect = -1;
        if (m_0_Toggle.value)
        {
            whichIsSelect = 0;
        }
        else if (m_1_Toggle.value)
        {
            whichIsSelect = 1;
        }
        else if (m_2_Toggle.value)
        {
            whichIsSelect = 4;
        }
        else if (m_3_Toggle.value)
        {
            whichIsSelect = 8;
        }
        // A bound main piece with an unbound auxiliary piece gets an extra confirmation. All four
        // mode values take the same path, and -1 falls to default and does nothing.
        if (bind_zhu == 1 && bind_fu == 0)//主绑定、辅不绑定、过滤金币
        {
            string[] arr = new string[] { Localization.Get("STR_Common_Sure"), Localization.Get("STR_Common_Cancel") };
            switch (whichIsSelect)
            {
                case 0:
                case 1:
                case 4:
                case 8:
                    string Text = Localization.Get("STR_CAOZUOHOUXINZHUANGBEI6306");
                    TMUITool.MessageBox(Text,
                        delegate (GameObject s)
                        {
                            // RadioIndex is checked again inside the callback, so with any other
                            // payment choice, accepting the box sends nothing.
                            if (RadioIndex == 1)
                            {
                                SetChuanChen(whichIsSelect);


                            }
                        }, null, string.Empty, string.Empty, true);
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Other binding combinations with RadioIndex 1: a positive NeedMoney goes to the cost
            // dialog in SetChuanChen. A zero cost with isYiChu set asks to confirm the overflow
            // first. Otherwise the request is sent at once, and its callback plays the start sound
            // and shows the GuoCheng effect.
            if (RadioIndex == 1)
            {
                if (NeedMoney > 0)
                {
                    SetChuanChen(whichIsSelect);
                }
                else if (isYiChu)
                {
                    // isYiChu means a displayed refine value is above its limit, so the request
                    // goes out only after the player confirms.
                    string Text = Localization.Get("STR_JINGLIANSHUXINGCHAOGUO140");
                    TMUITool.MessageBox(Text,
                        delegate (GameObject s)
                        {
                            if (RadioIndex == 1)
                            {
                                GameInstance.Game.SpriteDoEquipInherit(equipIcon[0][0].AS<GoodsIcon>().goodsData.Id, equipIcon[1][0].AS<GoodsIcon>().goodsData.Id, RadioIndex, whichIsSelect, null, delegate ()
                                {
                                    RalroTiaManager.Instance.PlaySound("HUD_Inherit_Start", 1.0f, 0);
                                    SwitchEffect(2);
                                });
                            }
                        }, null, string.Empty, string.Empty, true);
                }
                else
                {
                    GameInstance.Game.SpriteDoEquipInherit(equipIcon[0][0].AS<GoodsIcon>().goodsData.Id, equipIcon[1][0].AS<GoodsIcon>().goodsData.Id, RadioIndex, whichIsSelect, null, delegate ()
                    {
                        RalroTiaManager.Instance.PlaySound("HUD_Inherit_Start", 1.0f, 0);
                        SwitchEffect(2);
                    });
                }
            }
            else
            {
                // Any other RadioIndex sends with no callback, so neither the sound nor the effect
                // plays.
                GameInstance.Game.SpriteDoEquipInherit(equipIcon[0][0].AS<GoodsIcon>().goodsData.Id, equipIcon[1][0].AS<GoodsIcon>().goodsData.Id, RadioIndex, whichIsSelect, null, null);
            }
        }
    }
    /// <summary>
    /// Opens the cost-choosing confirmation with the split computed below and sends the request
    /// only from its accept callback.
    /// </summary>
    private void SetChuanChen(int whichIsSelect)
    {
        int zuanshiMount = 0;//默认绑定钻石
        int yuanbaoMount = 0;//默认元宝
        int jinbiMount = 0;//默认金币
        // Splits NeedMoney between roleData.Gold and the remainder for the dialog. NeedMoney 100
        // with Gold 30 gives jinbiMount 30 and yuanbaoMount 70. With Gold 150, jinbiMount is 100,
        // yuanbaoMount stays 0 and zuanshiMount is -1.
        if (NeedMoney > Global.Data.roleData.Gold)
        {
            zuanshiMount = 40;
            yuanbaoMount = NeedMoney - Global.Data.roleData.Gold;
            jinbiMount = Global.Data.roleData.Gold;
        }
        else//默认绑定钻石
        {
            zuanshiMount = -1;
            jinbiMount = NeedMoney;
        }
        // MessageBoxCanSelect receives jinbiMount, zuanshiMount and yuanbaoMount from above along
        // with the IsChuanCheng button type.
        TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUCHUANCHENGZHUANGBEI6307"),
        delegate (GameObject g)
        {
            // Mode 4 (refine) repeats the overflow confirmation when isYiChu is set, and then
            // sends only for RadioIndex 1. Other modes send as soon as the dialog is accepted.
            if (whichIsSelect == 4)//精练属性传承
            {
                GoodVO FuData = ConfigVO<GoodVO>.Instance.GetData(equipIcon[0][0].AS<GoodsIcon>().goodsData.GoodsID);
                GoodVO ZhuData = ConfigVO<GoodVO>.Instance.GetData(equipIcon[0][0].AS<GoodsIcon>().goodsData.GoodsID);
                if (isYiChu)
                {
                    string Text = Localization.Get("STR_JINGLIANSHUXINGCHAOGUO140");
                    TMUITool.MessageBox(Text,
                        delegate (GameObject s)
                        {
                            if (RadioIndex == 1)
                            {
                                GameInstance.Game.SpriteDoEquipInherit(equipIcon[0][0].AS<GoodsIcon>().goodsData.Id, equipIcon[1][0].AS<GoodsIcon>().goodsData.Id, RadioIndex, whichIsSelect, null, delegate ()
                                {
                                    RalroTiaManager.Instance.PlaySound("HUD_Inherit_Start", 1.0f, 0);
                                    SwitchEffect(2);
                                });
                            }
                        }, null, string.Empty, string.Empty, true);
                }
                else
                {
                    GameInstance.Game.SpriteDoEquipInherit(equipIcon[0][0].AS<GoodsIcon>().goodsData.Id, equipIcon[1][0].AS<GoodsIcon>().goodsData.Id, RadioIndex, whichIsSelect, null, delegate ()
                    {
                        RalroTiaManager.Instance.PlaySound("HUD_Inherit_Start", 1.0f, 0);
                        SwitchEffect(2);
                    });
                }
            }
            else
            {
                GameInstance.Game.SpriteDoEquipInherit(equipIcon[0][0].AS<GoodsIcon>().goodsData.Id, equipIcon[1][0].AS<GoodsIcon>().goodsData.Id, RadioIndex, whichIsSelect, null, delegate ()
                {
                    RalroTiaManager.Instance.PlaySound("HUD_Inherit_Start", 1.0f, 0);
                    SwitchEffect(2);
                });
            }
        }, null, MsgBoxUILogic.MsgBoxBtnType.IsChuanCheng, 50, jinbiMount, string.Empty, string.Empty, zuanshiMount, yuanbaoMount, -1
);
    }

    //标签切换效果
    private void SelectTab(int tabIndex)
    {
        // Rebuilds the list from the pair cached by the last RefreshEquipAndCailiaoList call,
        // filtered by the current curSelect. Switching tabs therefore keeps the current candidate
        // filter.
        RefreshEquipAndCailiaoList(zhuZhuangbeiData, fuZhuangbeiData, curSelect);
    }

    //刷新界面
    private void Reset()
    {
    }

    //加载静态数据
    private void LoadStaticInfo()
    {

    }

    /// <summary>
    /// Fills categoriyIndexDict from categoriyIndexArr. The ContainsKey check keeps the first
    /// position if a category repeats, and makes the repeated calls from LoadEquipList add nothing
    /// new.
    /// </summary>
    private void initCategoriyIndexDict()
    {
        for (int i = 0; i < categoriyIndexArr.Length; i++)
        {
            if (!categoriyIndexDict.ContainsKey(categoriyIndexArr[i]))
            {
                categoriyIndexDict.Add(categoriyIndexArr[i], i);
            }
        }
    }

    /// <summary>
    /// Comparison for List.Sort: a lower position in categoriyIndexArr sorts first. If either
    /// category is not in the array, the pair compares equal, and since List.Sort is not stable,
    /// such pieces keep no fixed place.
    /// </summary>
    int SoryByCategoriy(GoodsData a, GoodsData b)
    {
        GoodVO aGoodsVO = ConfigVO<GoodVO>.Instance.GetData(a.GoodsID);
        GoodVO bGoodsVO = ConfigVO<GoodVO>.Instance.GetData(b.GoodsID);
        int aCate = aGoodsVO.Categoriy;
        int bCate = bGoodsVO.Categoriy;
        // Both categories must be ranked for a real comparison; one unranked category is enough to
        // return 0.
        if (categoriyIndexDict.ContainsKey(aCate) && categoriyIndexDict.ContainsKey(bCate))
        {
            return categoriyIndexDict[aCate].CompareTo(categoriyIndexDict[bCate]);
        }
        return 0;
    }

    /// <summary>
    /// Creates one list row for a piece, adds it to ItemCollection without a refresh and wires its
    /// clicks. Returns null when goodsData is null, its template is missing, or, for character
    /// gear, its category is outside 0–32.
    /// </summary>
    private LianluEquipItem AddIcon(GoodsData goodsData)
    {
        if (goodsData == null)
        {
            return null;
        }

        LianluEquipItem equipItem = null;
        string url = null;
        int categoriy;
        // The template supplies the category. Without a template no row is created and the
        // refine-tag step below is skipped.
        GoodVO goodsVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (goodsVO != null)
        {
            #region 坐骑装备
            if (nowZhuiJiaType == 1)
            {
                // Mount-gear rows skip the category check that character gear gets.
                equipItem = "ChuanChengUI/LianluEquipItem".NEW<LianluEquipItem>(true);
                if (ItemCollection != null)
                {
                    ItemCollection.AddNoUpdate(equipItem);
                }
                //attention:GoodsIcon需要调用GoodsData.RefreshData();
                //所以尽量避免使用GED缓存的GoodsData.否则需要再调用RefreshData()方法
                equipItem.EquipIcon = GetGoodsIcon(goodsData);
                equipItem.EquipIcon.SetPartent(equipItem.parenTrans);

                equipItem.EquipIcon.transform.localPosition = new Vector3(-105, 0f);

                equipItem.TxtEquipName.Text = UIHelper.FormatGoodsName(goodsData, false, false);

                //tips分辨率修改
                equipItem.EquipIcon.OnMouseButtonUp = delegate (GameObject s)
                {
                    if (equipItem.EquipIcon != null)
                    {
                        TMTools.ShowTip(equipItem.EquipIcon, TipTypes.GoodsText, GoodsOwnerTypes.Lianlu, equipItem.EquipIcon.goodsData);
                    }
                };

                //点击选择,上方主装备，下方副装备
                if (equipItem.EquipIcon != null)
                {
                    // IDType 5 is the icon's select click. It scrolls the list back to the top,
                    // marks this row and hands the piece to AddEquip. In this branch the
                    // repeat-click check comes after the scroll, and there is no redraw once both
                    // slots fill.
                    equipItem.EquipIcon.DPSelectedItem = delegate (object s, DPSelectedItemEventArgs e)
                    {
                        if (e.IDType == 5)
                        {
                            if (m_equipPanel != null)
                            {
                                if (curSelect == 1)
                                {
                                    m_equipPanel.transform.localPosition = new Vector3(0, 10f, 0);
                                    m_equipPanel.clipOffset = Vector2.zero;
                                    if (m_equipPanel.GetComponent<SpringPanel>())
                                    {
                                        m_equipPanel.GetComponent<SpringPanel>().target = new Vector3(0, 10f, 0);
                                    }
                                }
                                else if (curSelect == 0)
                                {
                                    m_equipPanel.transform.localPosition = new Vector3(0, 10f, 0);
                                    m_equipPanel.clipOffset = Vector2.zero;
                                    if (m_equipPanel.GetComponent<SpringPanel>())
                                    {
                                        m_equipPanel.GetComponent<SpringPanel>().target = new Vector3(0, 10f, 0);
                                    }
                                }
                            }

                            //提示选择背景框
                            if (temp == equipItem) { return; }
                            // temp remembers the last chosen row, so choosing the same row again
                            // returns early and cannot add the same piece twice in a row.
                            temp = equipItem;
                            if (temp != null && temp.SelectBak != null) { temp.SelectBak.gameObject.SetActive(true); }
                            if (equipItem == null || equipItem.EquipIcon == null) { return; }
                            GoodsIcon icon = equipItem.EquipIcon;
                            if (null == icon) { return; }
                            if (icon.goodsData != null)
                            {
                                AddEquip(icon.goodsData);
                                ResetOtherSelectBak(icon.goodsData.Id);
                            }
                        }
                    };
                }
                if (equipItem.m_fangruBtn != null)
                {
                    // m_fangruBtn does the same as an icon click. Once both slots are filled, it
                    // also redraws the list for the pair.
                    equipItem.m_fangruBtn.MouseLeftButtonUp = delegate (GameObject s)
                    {

                        if (temp == equipItem) { return; }
                        if (m_equipPanel != null)
                        {
                            if (curSelect == 1)
                            {
                                m_equipPanel.transform.localPosition = new Vector3(0, 10f, 0);
                                m_equipPanel.clipOffset = Vector2.zero;
                                if (m_equipPanel.GetComponent<SpringPanel>())
                                {
                                    m_equipPanel.GetComponent<SpringPanel>().target = new Vector3(0, 10f, 0);
                                }
                            }
                            else if (curSelect == 0)
                            {
                                m_equipPanel.transform.localPosition = new Vector3(0, 10f, 0);
                                m_equipPanel.clipOffset = Vector2.zero;
                                if (m_equipPanel.GetComponent<SpringPanel>())
                                {
                                    m_equipPanel.GetComponent<SpringPanel>().target = new Vector3(0, 10f, 0);
                                }
                            }
                        }


                        temp = equipItem;
                        if (temp != null && temp.SelectBak != null) { temp.SelectBak.gameObject.SetActive(true); }
                        if (equipItem == null || equipItem.EquipIcon == null) { return; }
                        GoodsIcon icon = equipItem.EquipIcon;
                        if (null == icon) { return; }
                        if (icon.goodsData != null)
                        {
                            ResetOtherSelectBak(icon.goodsData.Id);
                            AddEquip(icon.goodsData);
                        }
                        if (equipIcon[0].Length() > 0 && equipIcon[1].Length() > 0)
                        {
                            DPSelectedItemEventArgs args = new DPSelectedItemEventArgs();
                            args.ID = 1;
                            args.FilterType = 1;
                            args.ZhuZhuangBei = equipIcon[0][0].AS<GoodsIcon>().goodsData;
                            args.FuZhuangBei = equipIcon[1][0].AS<GoodsIcon>().goodsData;
                            RefreshView(args);
                        }
                    };
                }
                ItemsList.Add(equipItem);
            }
            #endregion
            else if (nowZhuiJiaType == 0)//装备装备
            {
                categoriy = goodsVO.Categoriy;
                #region 装备部分
                // Character gear only gets a row for categories 0–32.
                if (categoriy >= 0 && categoriy < 33)
                {
                    url = Super.GetGoodsImageURLFromIconCode(Super.GetIconCode(goodsVO), "NetImages/GameRes/");
                    int tempGoodsCategoriy = goodsVO.Categoriy;

                    equipItem = "ChuanChengUI/LianluEquipItem".NEW<LianluEquipItem>(true);
                    if (ItemCollection != null)
                    {
                        ItemCollection.AddNoUpdate(equipItem);
                    }
                    //attention:GoodsIcon需要调用GoodsData.RefreshData();
                    //所以尽量避免使用GED缓存的GoodsData.否则需要再调用RefreshData()方法
                    equipItem.EquipIcon = GetGoodsIcon(goodsData);
                    equipItem.EquipIcon.SetPartent(equipItem.parenTrans);

                    equipItem.EquipIcon.transform.localPosition = new Vector3(-105, 0f);

                    equipItem.TxtEquipName.Text = UIHelper.FormatGoodsName(goodsData, false, false);

                    //tips分辨率修改
                    equipItem.EquipIcon.OnMouseButtonUp = delegate (GameObject s)
                    {
                        if (equipItem.EquipIcon != null)
                        {
                            TMTools.ShowTip(equipItem.EquipIcon, TipTypes.GoodsText, GoodsOwnerTypes.Lianlu, equipItem.EquipIcon.goodsData);
                        }
                    };

                    //点击选择,上方主装备，下方副装备
                    if (equipItem.EquipIcon != null)
                    {
                        equipItem.EquipIcon.DPSelectedItem = delegate (object s, DPSelectedItemEventArgs e)
                        {
                            if (e.IDType == 5)
                            {
                                if (temp == equipItem) { return; }
                                if (m_equipPanel != null)
                                {
                                    if (curSelect == 1)
                                    {
                                        m_equipPanel.transform.localPosition = new Vector3(0, 10f, 0);
                                        m_equipPanel.clipOffset = Vector2.zero;
                                        if (m_equipPanel.GetComponent<SpringPanel>())
                                        {
                                            m_equipPanel.GetComponent<SpringPanel>().target = new Vector3(0, 10f, 0);
                                        }
                                    }
                                    else if (curSelect == 0)
                                    {
                                        m_equipPanel.transform.localPosition = new Vector3(0, 10f, 0);
                                        m_equipPanel.clipOffset = Vector2.zero;
                                        if (m_equipPanel.GetComponent<SpringPanel>())
                                        {
                                            m_equipPanel.GetComponent<SpringPanel>().target = new Vector3(0, 10f, 0);
                                        }
                                    }
                                }
                                temp = equipItem;
                                if (temp != null && temp.SelectBak != null) { temp.SelectBak.gameObject.SetActive(true); }
                                if (equipItem == null || equipItem.EquipIcon == null) { return; }
                                GoodsIcon icon = equipItem.EquipIcon;
                                if (null == icon) { return; }
                                if (icon.goodsData != null)
                                {
                                    ResetOtherSelectBak(icon.goodsData.Id);
                                    AddEquip(icon.goodsData);
                                }
                                // Once both slots are filled the list is rebuilt for the pair.
                                // RefreshEquipAndCailiaoList adds no rows in that case, so the
                                // list is left empty.
                                if (equipIcon[0].Length() > 0 && equipIcon[1].Length() > 0)
                                {
                                    DPSelectedItemEventArgs args = new DPSelectedItemEventArgs();
                                    args.ID = 1;
                                    args.FilterType = 1;
                                    args.ZhuZhuangBei = equipIcon[0][0].AS<GoodsIcon>().goodsData;
                                    args.FuZhuangBei = equipIcon[1][0].AS<GoodsIcon>().goodsData;
                                    RefreshView(args);
                                }
                            }
                        };
                    }

                    if (equipItem.m_fangruBtn != null)
                    {
                        equipItem.m_fangruBtn.MouseLeftButtonUp = delegate (GameObject s)
                        {
                            if (temp == equipItem) { return; }
                            if (m_equipPanel != null)
                            {
                                if (curSelect == 1)
                                {
                                    m_equipPanel.transform.localPosition = new Vector3(0, 10f, 0);
                                    m_equipPanel.clipOffset = Vector2.zero;
                                    if (m_equipPanel.GetComponent<SpringPanel>())
                                    {
                                        m_equipPanel.GetComponent<SpringPanel>().target = new Vector3(0, 10f, 0);
                                    }
                                }
                                else if (curSelect == 0)
                                {
                                    m_equipPanel.transform.localPosition = new Vector3(0, 10f, 0);
                                    m_equipPanel.clipOffset = Vector2.zero;
                                    if (m_equipPanel.GetComponent<SpringPanel>())
                                    {
                                        m_equipPanel.GetComponent<SpringPanel>().target = new Vector3(0, 10f, 0);
                                    }
                                }
                            }


                            temp = equipItem;
                            if (temp != null && temp.SelectBak != null) { temp.SelectBak.gameObject.SetActive(true); }
                            if (equipItem == null || equipItem.EquipIcon == null) { return; }
                            GoodsIcon icon = equipItem.EquipIcon;
                            if (null == icon) { return; }
                            if (icon.goodsData != null)
                            {
                                ResetOtherSelectBak(icon.goodsData.Id);
                                AddEquip(icon.goodsData);
                            }
                            if (equipIcon[0].Length() > 0 && equipIcon[1].Length() > 0)
                            {
                                DPSelectedItemEventArgs args = new DPSelectedItemEventArgs();
                                args.ID = 1;
                                args.FilterType = 1;
                                args.ZhuZhuangBei = equipIcon[0][0].AS<GoodsIcon>().goodsData;
                                args.FuZhuangBei = equipIcon[1][0].AS<GoodsIcon>().goodsData;
                                RefreshView(args);
                            }
                        };
                    }
                    ItemsList.Add(equipItem);
                }

                #endregion
            }
        }
        if (equipItem != null)
        {
            // The refine tag shows on a row only in refine mode, and only for a piece with at
            // least one refine entry.
            if (m_2_Toggle.value &&
                goodsData.Refining_Props != null && goodsData.Refining_Props.Count > 0)
            {
                equipItem.mJingLianTag.SetActive(true);
            }
            else
            {
                equipItem.mJingLianTag.SetActive(false);
            }
        }
        return equipItem;
    }
    /// <summary>
    /// Hides the selection backdrop on every row whose piece Id differs from dbId. The matching row
    /// is left as it is, so callers turn it on themselves, as the row handlers do through temp.
    /// </summary>
    void ResetOtherSelectBak(long dbId)
    {
        if (ItemsList != null && ItemsList.Count > 0)
        {
            foreach (var v in ItemsList)
            {
                GoodsIcon icon = v.EquipIcon;
                if (null == icon) { continue; }
                if (icon.goodsData.Id != dbId)
                {
                    v.SelectBak.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Turns the backdrop on for the rows whose piece Id equals dbId and off for all others.
    /// </summary>
    void ShowSelectBak(long dbId)
    {
        if (ItemsList != null && ItemsList.Count > 0)
        {
            foreach (var v in ItemsList)
            {
                GoodsIcon icon = v.EquipIcon;
                if (null == icon) { continue; }
                v.SelectBak.gameObject.SetActive(icon.goodsData.Id == dbId);
            }
        }
    }
    #region 无参无排除ID版本
    /// <summary>
    /// 根据坐骑装备查询重构
    /// </summary>
    /// <param name="isUsing"></param>
    void LoadEquipList(int isUsing, int[] exceptIds = null)
    {
        // Rebuilds the unfiltered candidate list for the current gear type. Mount gear comes from
        // the worn mount list (isUsing 1) or from unworn mount gear in the bag. Character gear is
        // kept where Using equals isUsing. Entries are sorted by category rank, turned into rows
        // and flushed with ShowPage.
        if (equipList != null)
        {
            equipList.Clear();
        }
        ItemCollection.Clear();
        equipGoodsList.Clear();
        // The category rank map is built here, before the sorts below need it.
        initCategoriyIndexDict();//按hash类型分类武器饰品护甲
        #region
        if (nowZhuiJiaType == 1)
        {
            if (isUsing == 1)
            {
                if (AldaRix.GameFramework.Logic.Super.GData.MountUsingGoodsDataList != null
                    && AldaRix.GameFramework.Logic.Super.GData.MountUsingGoodsDataList.Count > 0)
                {
                    foreach (var v in AldaRix.GameFramework.Logic.Super.GData.MountUsingGoodsDataList)
                    {
                        #region 
                        // In awaken mode, pieces that EquipAwakenData.IsCanChuanCheng rejects are
                        // skipped in every branch of this method.
                        if (m_3_Toggle.value && !EquipAwakenData.IsCanChuanCheng(v.Value))
                        {
                            continue;
                        }
                        #endregion
                        equipGoodsList.Add(v.Value);
                    }
                }
            }
            else
            {
                if (Global.Data.roleData.GoodsDataList != null)
                {
                    GoodsData data = null;
                    for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
                    {
                        data = Global.Data.roleData.GoodsDataList[i];
                        #region 
                        if (m_3_Toggle.value && !EquipAwakenData.IsCanChuanCheng(data))
                        {
                            continue;
                        }
                        #endregion
                        // Entries with a count of 0 or less are skipped. Bag mount gear must also
                        // be mount equipment and unworn (Using 0).
                        if (data.GCount <= 0)
                        {
                            continue;
                        }
                        if (EquipManager.IsMountEquip(data) && data.Using == 0)
                        {
                            equipGoodsList.Add(data);
                        }
                    }
                }
            }
            int a = 0;
            // Sorting happens before rows are created, so the list order follows
            // categoriyIndexArr.
            equipGoodsList.Sort(SoryByCategoriy);
            for (int i = 0; i < equipGoodsList.Count; i++)
            {
                #region
                LianluEquipItem item = AddIcon(equipGoodsList[i]);

                if (item != null)
                {
                    TweenScale tweenScale = item.transform.Find("Parent").gameObject.GetComponent<TweenScale>();
                    // Rows appear one after another: the n-th row created, counting from 0, starts
                    // its scale tween at 0.3 + n × 0.1 s, so the fourth starts at 0.6 s. The
                    // counter only advances when a row is actually made.
                    tweenScale.delay = 0.3f + (a++) * 0.1f;
                    tweenScale.enabled = true;
                    tweenScale.PlayForward();
                }
                #endregion
            }
        }
        else//物品装备
        {
            if (Global.Data.roleData.GoodsDataList != null)
            {
                GoodsData data = null;
                int categoriy = -1;
                GoodVO goodTemplate = null;
                for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
                {
                    data = Global.Data.roleData.GoodsDataList[i];
                    if (data.GCount <= 0)
                    {
                        continue;
                    }
                    goodTemplate = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                    if (goodTemplate == null)
                    {
                        continue;
                    }
                    categoriy = goodTemplate.Categoriy;
                    if (categoriy >= 0 && categoriy < 33)
                    {
                        // Categories 7, 9 and 10 are left out of the character list, even inside
                        // the 0–32 range.
                        if (categoriy == 9 || categoriy == 10 || categoriy == 7)
                        {
                            continue;
                        }
                        #region 觉醒装备过滤
                        if (m_3_Toggle.value && !EquipAwakenData.IsCanChuanCheng(data))
                        {
                            continue;
                        }
                        #endregion
                        equipGoodsList.Add(data);
                    }
                }
            }
            GoodsData equipData = null;
            int equipCategoriy = -1;
            #region
            equipGoodsList.Sort(SoryByCategoriy);
            int j = 0;
            for (int i = 0; i < equipGoodsList.Count; i++)
            {
                equipData = equipGoodsList[i];

                GoodVO goodTemplate = ConfigVO<GoodVO>.Instance.GetData(equipData.GoodsID);
                if (goodTemplate == null)
                {
                    continue;
                }
                equipCategoriy = goodTemplate.Categoriy;
                // The second pass keeps only pieces whose Using equals isUsing, so the worn tab
                // (1) shows worn gear and the bag tab (0) shows unworn gear.
                if (equipCategoriy >= 0 && equipCategoriy < 33 && equipCategoriy != 9 && equipCategoriy != 10)
                {
                    if (equipData.Using == isUsing)
                    {
                        LianluEquipItem item = AddIcon(equipGoodsList[i]);
                        if (item != null)
                        {
                            TweenScale tweenScale = item.transform.Find("Parent").gameObject.GetComponent<TweenScale>();
                            tweenScale.delay = 0.3f + (j++) * 0.1f;
                            tweenScale.enabled = true;
                            tweenScale.PlayForward();
                        }
                    }
                }
            }
            #endregion
        }
        #endregion
        ShowPage();
    }

    private void ShowPage()
    {
        // Flushes the rows added with AddNoUpdate into the list in one delayed update.
        ItemCollection.DelayUpdate();
    }
    #endregion

    #region 具备装备id参考数据版本
    //刷新装备和材料面板（初始化，选择主装备，选择辅助装备）
    //抛弃Old数据，右边2(一个New值,一个Old旧值)数据，左边获取对应右边参考数据，右邊排除ID
    public static bool isNotAllZero(GoodsData obj)
    {
        // True as soon as any refine property has a value above 0. An empty dictionary, or one
        // holding only zero or negative values, gives false.
        Dictionary<long, double> currentData = obj.Refining_Props;//当前属性信息
        bool oneActive = false;
        foreach (var v in currentData)
        {
            if (v.Value > 0)
            {
                oneActive = true;
            }
        }
        return oneActive;
    }
    /// <summary>
    /// Caches the pair, destroys every row, then rebuilds the list as candidates for whichever slot
    /// is empty. With only a main piece it lists possible auxiliary pieces; with only an auxiliary
    /// piece, possible main pieces; with neither, the full list from LoadEquipList. With both
    /// filled no branch runs and the list stays empty. isUsing is the tab filter.
    /// </summary>
    private void RefreshEquipAndCailiaoList(GoodsData zhuZhuangbei, GoodsData fuZhuangbei, int isUsing)
    {
        int needGateminLevel = 0;
        int needJueXingPin = 0;
        if (m_3_Toggle.value)
        {
            // EquipJueXingLimit is read as comma-separated fields, and the first one parses into
            // needJueXingPin, the minimum SuitID a candidate needs in awaken mode. Without a
            // comma, or on text TryParse cannot read, the value stays 0 and every SuitID passes.
            string data = ConfigSystemParam.GetSystemParamByName("EquipJueXingLimit");
            if (!string.IsNullOrEmpty(data) && data.Contains(","))
            {
                string[] mArr = data.Split(',');
                if (mArr != null)
                {
                    if (mArr.Length > 2)
                    {
                        int.TryParse(mArr[1], out needGateminLevel);
                    }
                    if (mArr.Length > 1)
                    {
                        int.TryParse(mArr[0], out needJueXingPin);
                    }
                }
            }
        }
        GoodsData filterData = null;
        int catePart0 = -1;
        int catePart1 = -1;
        int occupation0 = -1;
        int occupation1 = -1;
        #region 数据缓存
        zhuZhuangbeiData = zhuZhuangbei;
        fuZhuangbeiData = fuZhuangbei;
        #endregion
        #region 
        // Old rows are destroyed immediately rather than at the end of the frame, so they are gone
        // before this call creates the new rows.
        if (ItemsList != null && ItemsList.Count > 0)
        {
            for (int i = ItemsList.Count - 1; i >= 0; --i)
            {
                GameObject.DestroyImmediate(ItemsList[i].gameObject);
            }

        }
        if (ItemsList != null)
        {
            ItemsList.Clear();
        }
        equipList.Clear();
        ItemCollection.Clear();
        int a = 0;
        // Main-only case: candidates must rank below the main piece in the active mode, because
        // they would become the auxiliary piece.
        if (zhuZhuangbei != null && fuZhuangbei == null)
        {
            GoodVO zhuData = ConfigVO<GoodVO>.Instance.GetData(zhuZhuangbei.GoodsID);
            catePart0 = zhuData.Categoriy;
            occupation0 = zhuData._ToOccupation;
            if (nowZhuiJiaType == 1)
            {
                // Mount gear, worn tab: entries come from MountUsingGoodsDataList. Each mode check
                // is a separate if, so only the checked toggle filters.
                if (isUsing == 1 && AldaRix.GameFramework.Logic.Super.GData.MountUsingGoodsDataList != null
                    && AldaRix.GameFramework.Logic.Super.GData.MountUsingGoodsDataList.Count > 0)
                {
                    foreach (var v in AldaRix.GameFramework.Logic.Super.GData.MountUsingGoodsDataList)
                    {
                        GoodVO goodVO = null;
                        goodVO = ConfigVO<GoodVO>.Instance.GetData(v.Value.GoodsID);
                        filterData = v.Value;
                        #region 右边过滤部分
                        if (filterData != null)
                        {
                            if (m_0_Toggle.value)
                            {
                                // Forge mode keeps entries with a strictly lower Forge_level in
                                // the main piece's category. A main piece at 6 keeps 5 and drops
                                // 6. Append mode below does the same with AppendPropLev.
                                if (filterData.Forge_level >= zhuZhuangbei.Forge_level || catePart0 != goodVO.Categoriy)
                                {
                                    continue;
                                }

                            }
                            if (m_1_Toggle.value)
                            {
                                if (filterData.AppendPropLev >= zhuZhuangbei.AppendPropLev || catePart0 != goodVO.Categoriy)
                                {
                                    continue;
                                }
                            }
                            if (m_2_Toggle.value)
                            {

                                // Refine mode drops the entry keyed by the main piece's Id,
                                // templates without a refine id, and everything when the main
                                // piece has no positive refine value. It also drops entries whose
                                // occupation or category differs from the main piece.
                                if (v.Key == zhuZhuangbei.Id ||
        goodVO.JingLianID <= 0 || !isNotAllZero(zhuZhuangbei) || goodVO.ToOccupation != zhuData.ToOccupation || catePart0 != goodVO.Categoriy)
                                {
                                    continue;
                                }
                            }
                            if (m_3_Toggle.value)
                            {
                                // Awaken mode drops entries whose awake level is not strictly
                                // below the main piece's, the main piece's own entry, and
                                // templates whose SuitID is under needJueXingPin. A main piece at
                                // 3 keeps a candidate at 2.
                                if (zhuZhuangbei.EquipAwakeLevel <= filterData.EquipAwakeLevel ||
                                    v.Key == zhuZhuangbei.Id ||//处理相同ID,觉醒传承前缺失
                                    goodVO.SuitID < needJueXingPin)
                                {
                                    continue;
                                }
                            }
                        }
                        #endregion
                        LianluEquipItem item = AddIcon(v.Value);

                        if (item != null)
                        {
                            TweenScale tweenScale = item.transform.Find("Parent").gameObject.GetComponent<TweenScale>();
                            tweenScale.delay = 0.3f + (a++) * 0.1f;
                            tweenScale.enabled = true;
                            tweenScale.PlayForward();
                        }
                    }
                }
                else if (isUsing == 0)
                {
                    // Mount gear, bag tab: scans all goods, skipping missing templates, empty
                    // counts and worn pieces, then applies the same mode filters. In awaken mode
                    // the main piece is not excluded by Id here, but the strict awake comparison
                    // drops it.
                    for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; ++i)
                    {

                        GoodsData data = Global.Data.roleData.GoodsDataList[i];
                        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                        if (goodVO == null)
                        {
                            continue;
                        }
                        if (data.GCount <= 0 || data.Using == 1)
                        {
                            continue;
                        }
                        #region 右边过滤部分
                        if (m_0_Toggle.value)
                        {
                            if (data.Forge_level >= zhuZhuangbei.Forge_level || catePart0 != goodVO.Categoriy)
                            {
                                continue;
                            }
                        }
                        if (m_1_Toggle.value)
                        {
                            if (data.AppendPropLev >= zhuZhuangbei.AppendPropLev || catePart0 != goodVO.Categoriy)
                            {
                                continue;
                            }
                        }
                        if (m_2_Toggle.value)
                        {

                            if (data.Id == zhuZhuangbei.Id ||
    goodVO.JingLianID <= 0 ||
    !isNotAllZero(zhuZhuangbei) ||
    goodVO.ToOccupation != zhuData.ToOccupation || catePart0 != goodVO.Categoriy)
                            {
                                continue;
                            }
                        }
                        if (m_3_Toggle.value)
                        {
                            if (zhuZhuangbei.EquipAwakeLevel <= data.EquipAwakeLevel ||
                                goodVO.SuitID < needJueXingPin)
                            {
                                continue;
                            }
                        }
                        #endregion
                        // Only mount equipment gets a row, and Using equals isUsing (0) here
                        // because worn pieces were already skipped.
                        if (EquipManager.IsMountEquip(data) && data.Using == isUsing)
                        {
                            #region
                            LianluEquipItem item = AddIcon(data);

                            if (item != null)
                            {
                                TweenScale tweenScale = item.transform.Find("Parent").gameObject.GetComponent<TweenScale>();
                                tweenScale.delay = 0.3f + (a++) * 0.1f;
                                tweenScale.enabled = true;
                                tweenScale.PlayForward();
                            }
                            #endregion
                        }
                    }
                }
            }
            else if (nowZhuiJiaType == 0)//装备装备过滤
            {
                // Character gear: only entries with a count above 0 and Using equal to isUsing go
                // on.
                for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; ++i)
                {
                    filterData = Global.Data.roleData.GoodsDataList[i];
                    if (filterData.GCount <= 0)
                    {
                        continue;
                    }
                    if (filterData.Using != isUsing)
                    {
                        continue;
                    }
                    GoodVO filtergoodVO = ConfigVO<GoodVO>.Instance.GetData(filterData.GoodsID);
                    catePart1 = filtergoodVO.Categoriy;
                    #region 右边过滤部分
                    // Forge and append modes only filter on the level here and fall through to the
                    // category grouping below. Refine and awaken modes add qualifying rows
                    // themselves and continue. With no mode checked nothing is added.
                    if (m_0_Toggle.value)
                    {
                        if (filterData.Forge_level >= zhuZhuangbei.Forge_level)
                        {
                            continue;
                        }
                    }
                    else if (m_1_Toggle.value)
                    {
                        if (filterData.AppendPropLev >= zhuZhuangbei.AppendPropLev)
                        {
                            continue;
                        }
                    }
                    else if (m_2_Toggle.value)
                    {
                        // Refine mode adds a row when the candidate is a different piece, its
                        // template has a refine id, the main piece has a positive refine value,
                        // and occupation and category match the main piece.
                        if (filterData.Id != zhuZhuangbei.Id &&
                            filtergoodVO.JingLianID > 0 &&
                            isNotAllZero(zhuZhuangbei) &&
                            filtergoodVO.ToOccupation == zhuData.ToOccupation && catePart0 == catePart1)
                        {
                            LianluEquipItem item = AddIcon(Global.Data.roleData.GoodsDataList[i]);

                            if (item != null)
                            {
                                TweenScale tweenScale = item.transform.Find("Parent").gameObject.GetComponent<TweenScale>();
                                tweenScale.delay = 0.3f + (a++) * 0.1f;
                                tweenScale.enabled = true;
                                tweenScale.PlayForward();
                            }
                        }
                        continue;
                    }
                    else if (m_3_Toggle.value)
                    {
                        if (zhuZhuangbei.EquipAwakeLevel <= filterData.EquipAwakeLevel ||
                            filtergoodVO.SuitID < needJueXingPin)
                        {
                            continue;
                        }
                        // Awaken mode adds any piece GoodsManager.IsEquip accepts whose awake
                        // level is below the main piece's and whose SuitID meets needJueXingPin.
                        // Category is not compared here.
                        if (GoodsManager.IsEquip(filtergoodVO))
                        {
                            LianluEquipItem item = AddIcon(Global.Data.roleData.GoodsDataList[i]);

                            if (item != null)
                            {
                                TweenScale tweenScale = item.transform.Find("Parent").gameObject.GetComponent<TweenScale>();
                                tweenScale.delay = 0.3f + (a++) * 0.1f;
                                tweenScale.enabled = true;
                                tweenScale.PlayForward();
                            }
                        }
                        continue;
                    }
                    else
                    {
                        continue;
                    }
                    #endregion
                    //下面是根据大类划分1武器，2护甲
                    if (catePart0 >= 11 && catePart0 <= 25)
                    {
                        // A main piece in categories 11–25 accepts any candidate in 11–25, so main
                        // category 12 accepts 18. Any other main category needs an exact match.
                        if (catePart1 >= 11 && catePart1 <= 25)
                        {
                            occupation1 = filtergoodVO._ToOccupation;
                            #region
                            LianluEquipItem item = AddIcon(Global.Data.roleData.GoodsDataList[i]);

                            if (item != null)
                            {
                                TweenScale tweenScale = item.transform.Find("Parent").gameObject.GetComponent<TweenScale>();
                                tweenScale.delay = 0.3f + (a++) * 0.1f;
                                tweenScale.enabled = true;
                                tweenScale.PlayForward();
                            }
                            #endregion
                        }
                    }
                    else if (catePart0 == catePart1)
                    {

                        #region
                        LianluEquipItem item = AddIcon(Global.Data.roleData.GoodsDataList[i]);

                        if (item != null)
                        {
                            TweenScale tweenScale = item.transform.Find("Parent").gameObject.GetComponent<TweenScale>();
                            tweenScale.delay = 0.3f + (a++) * 0.1f;
                            tweenScale.enabled = true;
                            tweenScale.PlayForward();
                        }
                        #endregion
                    }
                }
            }
            ShowPage();
            // In refine mode the right-hand rows and value are reset, since the auxiliary slot is
            // empty.
            if (m_2_Toggle.value)
            {
                m_RightZhanLi.SetActive(false);
                m_RightZhanLi.transform.Find("PropValue").GetComponent<UILabel>().text = "0";
                m_JingLianPropRightGrid.Clear();
            }
        }
        else if (zhuZhuangbei == null && fuZhuangbei != null)
        {
            // Auxiliary-only case: the same scans, but candidates must rank above the auxiliary
            // piece, since they would become the main piece.
            GoodVO fuData = ConfigVO<GoodVO>.Instance.GetData(fuZhuangbei.GoodsID);
            catePart0 = fuData.Categoriy;
            occupation0 = fuData._ToOccupation;
            if (nowZhuiJiaType == 1)
            {
                if (isUsing == 1 && AldaRix.GameFramework.Logic.Super.GData.MountUsingGoodsDataList != null
                    && AldaRix.GameFramework.Logic.Super.GData.MountUsingGoodsDataList.Count > 0)
                {
                    foreach (var v in AldaRix.GameFramework.Logic.Super.GData.MountUsingGoodsDataList)
                    {
                        GoodVO goodVO = null;
                        goodVO = ConfigVO<GoodVO>.Instance.GetData(v.Value.GoodsID);
                        filterData = v.Value;

                        #region 右边过滤部分
                        if (m_0_Toggle.value)
                        {
                            // Forge mode keeps strictly higher Forge_level in the same category:
                            // an auxiliary piece at 4 keeps 5 and drops 4. Append mode below
                            // applies the same rule to AppendPropLev.
                            if (v.Value.Forge_level <= fuZhuangbei.Forge_level || catePart0 != goodVO.Categoriy)
                            {
                                continue;
                            }
                        }
                        if (m_1_Toggle.value)
                        {
                            if (v.Value.AppendPropLev <= fuZhuangbei.AppendPropLev || catePart0 != goodVO.Categoriy)
                            {
                                continue;
                            }
                        }
                        if (m_2_Toggle.value)
                        {
                            // Refine mode needs the candidate itself to have a positive refine
                            // value, since it would supply the properties. It must also be a
                            // different piece with the same category and occupation as the
                            // auxiliary piece.
                            if (!isNotAllZero(filterData))
                            {
                                continue;
                            }
                            if (filterData.Id == fuZhuangbei.Id)
                            {
                                continue;
                            }
                            if (catePart0 != goodVO.Categoriy || fuData.ToOccupation != goodVO.ToOccupation)
                            {
                                continue;
                            }
                        }
                        else if (m_3_Toggle.value)
                        {
                            // Awaken mode keeps entries whose awake level is strictly above the
                            // auxiliary piece's and whose SuitID meets needJueXingPin.
                            if (fuZhuangbei.EquipAwakeLevel >= filterData.EquipAwakeLevel ||
                                goodVO.SuitID < needJueXingPin)
                            {
                                continue;
                            }
                        }
                        #endregion
                        #region
                        LianluEquipItem item = AddIcon(v.Value);

                        if (item != null)
                        {
                            TweenScale tweenScale = item.transform.Find("Parent").gameObject.GetComponent<TweenScale>();
                            tweenScale.delay = 0.3f + (a++) * 0.1f;
                            tweenScale.enabled = true;
                            tweenScale.PlayForward();
                        }
                        #endregion
                    }
                }
                else if (isUsing == 0)
                {
                    for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; ++i)
                    {
                        filterData = Global.Data.roleData.GoodsDataList[i];
                        GoodVO filtergoodVO = ConfigVO<GoodVO>.Instance.GetData(filterData.GoodsID);
                        if (filtergoodVO == null)
                        {
                            continue;
                        }
                        if (filterData.GCount <= 0 || filterData.Using == 1)
                        {
                            continue;
                        }


                        #region 右边过滤部分
                        if (m_0_Toggle.value)
                        {
                            if (filterData.Forge_level <= fuZhuangbei.Forge_level)
                            {
                                continue;
                            }
                        }
                        if (m_1_Toggle.value)
                        {
                            if (filterData.AppendPropLev <= fuZhuangbei.AppendPropLev)
                            {
                                continue;
                            }
                        }
                        if (m_2_Toggle.value)
                        {
                            if (!isNotAllZero(filterData))
                            {
                                continue;
                            }
                            if (filterData.Id == fuZhuangbei.Id)
                            {
                                continue;
                            }
                            if (catePart0 != filtergoodVO.Categoriy || fuData.ToOccupation != filtergoodVO.ToOccupation)
                            {
                                continue;
                            }

                        }
                        else if (m_3_Toggle.value)
                        {
                            if (fuZhuangbei.EquipAwakeLevel >= filterData.EquipAwakeLevel ||
                                filtergoodVO.SuitID < needJueXingPin)
                            {
                                continue;
                            }
                        }
                        #endregion
                        if (EquipManager.IsMountEquip(filterData) && filterData.Using == isUsing)
                        {
                            #region
                            LianluEquipItem item = AddIcon(filterData);

                            if (item != null)
                            {
                                TweenScale tweenScale = item.transform.Find("Parent").gameObject.GetComponent<TweenScale>();
                                tweenScale.delay = 0.3f + (a++) * 0.1f;
                                tweenScale.enabled = true;
                                tweenScale.PlayForward();
                            }
                            #endregion
                        }
                    }
                }
            }
            else if (nowZhuiJiaType == 0)
            {
                for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; ++i)
                {
                    filterData = Global.Data.roleData.GoodsDataList[i];
                    if (filterData.GCount <= 0)
                    {
                        continue;
                    }
                    if (filterData.Using != isUsing)
                    {
                        continue;
                    }
                    GoodVO filtergoodVO = ConfigVO<GoodVO>.Instance.GetData(filterData.GoodsID);
                    #region 右边过滤部分
                    // Forge mode keeps only pieces with a strictly higher Forge_level than the
                    // auxiliary piece.
                    if (m_0_Toggle.value)
                    {
                        if (filterData.Forge_level <= fuZhuangbei.Forge_level)
                        {
                            continue;
                        }
                    }
                    else if (m_1_Toggle.value)
                    {
                    }
                    else if (m_2_Toggle.value)
                    {
                        // Refine mode keeps a different piece with a positive refine value and the
                        // auxiliary piece's category and occupation.
                        if (!isNotAllZero(filterData))
                        {
                            continue;
                        }
                        if (filterData.Id == fuZhuangbei.Id)
                        {
                            continue;
                        }
                        if (catePart0 != filtergoodVO.Categoriy || fuData.ToOccupation != filtergoodVO.ToOccupation)
                        {
                            continue;
                        }

                    }
                    else if (m_3_Toggle.value)
                    {
                        if (fuZhuangbei.EquipAwakeLevel >= filterData.EquipAwakeLevel ||
                            filtergoodVO.SuitID < needJueXingPin)
                        {
                            continue;
                        }
                    }
                    #endregion
                    // Unlike the main-only case, every mode reaches the category grouping below,
                    // so refine and awaken candidates must pass it as well.
                    catePart1 = filtergoodVO.Categoriy;
                    //下面是根据大类划分1武器，2护甲
                    if (catePart0 >= 11 && catePart0 <= 25)
                    {
                        if (catePart1 >= 11 && catePart1 <= 25)
                        {
                            occupation1 = filtergoodVO._ToOccupation;
                            #region
                            LianluEquipItem item = AddIcon(Global.Data.roleData.GoodsDataList[i]);

                            if (item != null)
                            {
                                TweenScale tweenScale = item.transform.Find("Parent").gameObject.GetComponent<TweenScale>();
                                tweenScale.delay = 0.3f + (a++) * 0.1f;
                                tweenScale.enabled = true;
                                tweenScale.PlayForward();
                            }
                            #endregion
                        }
                    }
                    else if (catePart0 == catePart1)
                    {
                        #region
                        LianluEquipItem item = AddIcon(Global.Data.roleData.GoodsDataList[i]);

                        if (item != null)
                        {
                            TweenScale tweenScale = item.transform.Find("Parent").gameObject.GetComponent<TweenScale>();
                            tweenScale.delay = 0.3f + (a++) * 0.1f;
                            tweenScale.enabled = true;
                            tweenScale.PlayForward();
                        }
                        #endregion
                    }
                }
            }
            // In refine mode the left-hand rows and value are reset, since the main slot is empty.
            ShowPage();
            if (m_2_Toggle.value)
            {
                m_LeftZhanLi.SetActive(false);
                m_LeftZhanLi.transform.Find("PropValue").GetComponent<UILabel>().text = "0";
                m_JingLianPropLeftGrid.Clear();
            }
        }
        else if (zhuZhuangbei == null && fuZhuangbei == null)
        {
            // Neither slot set: the full list for the current tab, with both refine sides reset in
            // refine mode.
            LoadEquipList(curSelect);
            if (m_2_Toggle.value)
            {
                m_LeftZhanLi.SetActive(false);
                m_LeftZhanLi.transform.Find("PropValue").GetComponent<UILabel>().text = "0";
                m_JingLianPropLeftGrid.Clear();
                m_RightZhanLi.SetActive(false);
                m_RightZhanLi.transform.Find("PropValue").GetComponent<UILabel>().text = "0";
                m_JingLianPropRightGrid.Clear();
            }

        }
        #endregion
        // In refine mode the arrows are redrawn for the pair passed in.
        if (m_2_Toggle.value)
        {
            RefreshJianTou(zhuZhuangbei, fuZhuangbei);
        }
        // On the bag tab, the row holding the auxiliary piece, if there is one, is shown as
        // selected after the rebuild.
        if (isUsing == 0 && equipIcon[1].Length() > 0)
        {
            GoodsData curData = equipIcon[1][0].AS<GoodsIcon>().goodsData;
            if (curData != null)
            {
                ShowSelectBak(curData.Id);
            }
        }
    }
    #endregion

    //初始化装备传承一些值数据
    private void InitAllValue()
    {
        // Empties both slots and hides both clear buttons without rebuilding the list or resetting
        // costs. Callers such as OnEquipInheritCompleted refill the slots afterwards.
        for (int i = 0; i < equipIcon.Length; i++)
        {
            equipIcon[i].Clear();
        }
        for (int i = 0; i < clearIcon.Length; i++)
        {
            NGUITools.SetActive(clearIcon[i].gameObject, false);
        }
    }

    /// <summary>
    /// 添加装备图标(and计算花费数值RadioIndex==0，1：钻石需单独处理——取锻造等级*钻石单价)
    /// </summary>
    /// <param name="gd">Gd.</param>
    /// <param name="index">Index.</param>
    private void AddEquipGoodsIcon(GoodsData gd, int index, bool grayShow = false, int goodsOwnerType = 0)
    {
        // Puts gd into slot index (0 main, 1 auxiliary) as a clickable icon, rebuilds the list for
        // the new pair, prices the main piece and, in refine mode, fills that side's property
        // grid. IsSucess is cleared because a new pair is being formed. If gd's template is
        // missing, the slot is only emptied.
        IsSucess = false;
        equipIcon[index].Clear();

        GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (goodVo != null)
        {
            clearIcon[index].gameObject.SetActive(true);

            string url = Super.GetGoodsImageURLFromIconCode(Super.GetIconCode(goodVo), "NetImages/GameRes/");

            //attention:GoodsIcon需要调用GoodsData.RefreshData();
            //所以尽量避免使用GED缓存的GoodsData.否则需要再调用RefreshData()方法
            GoodsIcon icon = GetGoodsIcon(gd);

            icon.SetPartent(equipIcon[index].transform);

            //tips分辨率修改
            icon.OnMouseButtonUp = delegate (GameObject s)
            {
                TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.LianLuChuanChen, icon.goodsData);
            };

            // IDType 6 on a slot icon removes that piece and rebuilds the list from whatever the
            // other slot still holds.
            icon.DPSelectedItem = delegate (object s, DPSelectedItemEventArgs e)
            {
                if (e.IDType == 6)
                {
                    #region
                    DPSelectedItemEventArgs args;
                    if (index == 0)
                    {
                        ClearEquip(0);
                        if (equipIcon[1].Length() > 0)
                        {
                            args = new DPSelectedItemEventArgs();
                            args.ID = 1;
                            args.FilterType = 1;
                            args.ZhuZhuangBei = null;
                            args.FuZhuangBei = equipIcon[1][0].AS<GoodsIcon>().goodsData;
                            RefreshView(args);
                        }
                        else
                        {
                            args = new DPSelectedItemEventArgs();
                            args.ID = 1;
                            args.FilterType = 1;
                            args.ZhuZhuangBei = null;
                            args.FuZhuangBei = null;
                            RefreshView(args);
                        }
                    }
                    else if (index == 1)
                    {
                        ClearEquip(1);
                        if (equipIcon[0].Length() > 0)
                        {
                            args = new DPSelectedItemEventArgs();
                            args.ID = 1;
                            args.FilterType = 1;
                            args.ZhuZhuangBei = equipIcon[0][0].AS<GoodsIcon>().goodsData;
                            args.FuZhuangBei = null;
                            RefreshView(args);
                        }
                        else
                        {
                            args = new DPSelectedItemEventArgs();
                            args.ID = 1;
                            args.FilterType = 1;
                            args.ZhuZhuangBei = null;
                            args.FuZhuangBei = null;
                            RefreshView(args);
                        }
                    }
                    #endregion
                }
            };

            // The icon must be in its slot before the pair below is read, so RefreshView sees the
            // new piece.
            equipIcon[index].Add(icon);

            DPSelectedItemEventArgs args1 = new DPSelectedItemEventArgs();
            args1.ID = 1;
            args1.FilterType = 1;
            args1.ZhuZhuangBei = equipIcon[0].Length() <= 0 ? null : equipIcon[0][0].AS<GoodsIcon>().goodsData;
            args1.FuZhuangBei = equipIcon[1].Length() <= 0 ? null : equipIcon[1][0].AS<GoodsIcon>().goodsData;
            RefreshView(args1);

            NGUITools.SetActive(clearIcon[index].gameObject, true);//传入gameOject

            // Only the main piece is priced. The side just changed has its refine rows cleared and
            // its value label hidden and reset to 0.
            if (index == 0)
            {
                SetMoney(gd);
                //刷新经练属性
                m_JingLianPropLeftGrid.Clear();
                m_LeftZhanLi.SetActive(false);
                m_LeftZhanLi.transform.Find("PropValue").GetComponent<UILabel>().text = "0";
            }
            else if (index == 1)
            {
                //刷新经练属性
                m_JingLianPropRightGrid.Clear();
                m_RightZhanLi.SetActive(false);
                m_RightZhanLi.transform.Find("PropValue").GetComponent<UILabel>().text = "0";
            }
            GameObject ob = null;
            // Refine mode adds one row per property listed in the refine entry of the piece's
            // template.
            if (m_2_Toggle.value)
            {
                if (icon.goodsData.Refining_Props.Count > 0)
                {
                    var myEnum = icon.goodsData.Refining_Props.GetEnumerator();
                    GoodsData data = null;
                    GoodVO temp1 = new GoodVO();
                    if (index == 0)
                    {
                        data = equipIcon[0][0].AS<GoodsIcon>().goodsData;
                    }
                    else if (index == 1)
                    {
                        data = equipIcon[1][0].AS<GoodsIcon>().goodsData;
                    }

                    if (data != null)
                    {
                        temp1 = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                    }
                    // JinBiShuXing holds entries separated by ';', each starting with a property
                    // id before its first ','. That id becomes the row name, which RefreshJianTou
                    // reads back, and selects the RoleTipVO whose Name labels the row.
                    JingLianShuXingVO shuxingVO = JingLianShuXingVO.GetJingLianShuXingVO(temp1.JingLianID);
                    string[] pannelNameTemp = shuxingVO.JinBiShuXing.Split(';');
                    isYiChu = false;
                    for (int i = 0; i < pannelNameTemp.Length; ++i)
                    {
                        if (index == 0)
                        {
                            ob = NGUITools.AddChild(m_JingLianPropLeftGrid.gameObject, m_PropItem);
                        }
                        else if (index == 1)
                        {
                            ob = NGUITools.AddChild(m_JingLianPropRightGrid.gameObject, m_PropItem);
                        }
                        ob.SetActive(true);
                        long a = long.Parse(pannelNameTemp[i].Split(',')[0]);
                        ob.name = a.ToString();
                        RoleTipVO RoleName = ConfigVO<RoleTipVO>.Instance.GetData(System.Convert.ToInt32(a));
                        ob.transform.Find("PropName").GetComponent<UILabel>().text = RoleName.Name + ":";
                        GameObject upObj = m_JingLianPropLeftGrid.GetChild(i).transform.Find("PropUpperLimit").gameObject;
                        upObj.SetActive(false);
                        GameObject upObj1 = ob.transform.Find("PropUpperLimit").gameObject;
                        upObj1.SetActive(false);
                        if (data != null && data.Refining_Props.ContainsKey(a))
                        {
                            // A value present on the piece is rounded through CalcuateDouble and
                            // shown as an integer. A missing one shows 0.
                            ob.transform.FindChild("PropValue").GetComponent<UILabel>().text = Global.SafeConvertToInt32(Global.CalcuateDouble(data.Refining_Props[a], 0, true).ToString()).ToString();
                            // With both slots filled, the left row's arrow is shown and its
                            // displayed value is checked against this piece's upper limit for that
                            // property. Above the limit, isYiChu is set and both limit labels
                            // appear. The left grid's row i is read, so left rows must exist in
                            // the same property order.
                            if (equipIcon[0].Length() > 0 && equipIcon[1].Length() > 0)
                            {
                                m_JingLianPropLeftGrid.GetChild(i).transform.Find("SpriteJianTou").gameObject.SetActive(true);
                                float tempNum = Global.SafeConvertToFloat(m_JingLianPropLeftGrid.GetChild(i).transform.Find("PropValue").GetComponent<UILabel>().text);
                                if (tempNum > JingLianLogic.GetPropUpperLimit(data, a))
                                {
                                    isYiChu = true;
                                    upObj.SetActive(true);
                                    upObj.GetComponent<UILabel>().text = string.Format(Localization.Get("STR_CHAOGUOSHANGXIAN431"));
                                    upObj1.SetActive(true);
                                    upObj1.GetComponent<UILabel>().text = string.Format(Localization.Get("STR_SHANGXIAN149"), (int)data.Refining_Props[a]);
                                }
                            }
                        }
                        else
                        {
                            ob.transform.FindChild("PropValue").GetComponent<UILabel>().text = "0";
                        }
                    }

                }
                else if (goodVo.JingLianID >= 0 && gd.Refining_Props.Count == 0)
                {
                    // A template with JingLianID ≥ 0 on a piece with no refine values still gets
                    // rows, all showing 0, with the same limit check.
                    UIGrid tempGrid = null;
                    GoodVO temp1 = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
                    JingLianShuXingVO shuxingVO = JingLianShuXingVO.GetJingLianShuXingVO(temp1.JingLianID);
                    string[] pannelNameTemp = shuxingVO.JinBiShuXing.Split(';');
                    isYiChu = false;
                    for (int i = 0; i < pannelNameTemp.Length; i++)
                    {
                        if (index == 0)
                        {
                            tempGrid = m_JingLianPropLeftGrid;
                            ob = NGUITools.AddChild(tempGrid.gameObject, m_PropItem);
                        }
                        else if (index == 1)
                        {
                            tempGrid = m_JingLianPropRightGrid;
                            ob = NGUITools.AddChild(tempGrid.gameObject, m_PropItem);
                        }
                        ob.SetActive(true);
                        int tempID = System.Convert.ToInt32(pannelNameTemp[i].Split(',')[0]);
                        ob.name = tempID.ToString();
                        RoleTipVO RoleName = ConfigVO<RoleTipVO>.Instance.GetData(System.Convert.ToInt32(tempID));
                        ob.transform.Find("PropName").GetComponent<UILabel>().text = RoleName.Name + ":";
                        ob.transform.Find("PropValue").GetComponent<UILabel>().text = "0";
                        GameObject upObj = m_JingLianPropLeftGrid.GetChild(i).transform.Find("PropUpperLimit").gameObject;
                        upObj.SetActive(false);
                        GameObject upObj1 = ob.transform.Find("PropUpperLimit").gameObject;
                        upObj1.SetActive(false);
                        if (equipIcon[0].Length() > 0 && equipIcon[1].Length() > 0)
                        {
                            m_JingLianPropLeftGrid.GetChild(i).transform.Find("SpriteJianTou").gameObject.SetActive(true);
                            float tempNum = Global.SafeConvertToFloat(m_JingLianPropLeftGrid.GetChild(i).transform.Find("PropValue").GetComponent<UILabel>().text);
                            if (tempNum > JingLianLogic.GetPropUpperLimit(gd, tempID))
                            {
                                isYiChu = true;
                                upObj.SetActive(true);
                                upObj.GetComponent<UILabel>().text = string.Format(Localization.Get("STR_CHAOGUOSHANGXIAN431"));
                                upObj1.SetActive(true);
                                upObj1.GetComponent<UILabel>().text = string.Format(Localization.Get("STR_SHANGXIAN149"), JingLianLogic.GetPropUpperLimit(gd, tempID));
                            }
                        }
                    }
                }
                // Each filled side shows the value IsAllPropMax writes to its out parameter. The
                // arrows are then redrawn and both grids repositioned to lay out the new rows.
                GoodsData leftData = null;
                GoodsData rightData = null;
                int tempzhanli = 0;
                if (equipIcon[0].Length() > 0)
                {
                    leftData = equipIcon[0][0].AS<GoodsIcon>().goodsData;
                    JingLianLogic.IsAllPropMax(leftData, out tempzhanli);
                    m_LeftZhanLi.gameObject.SetActive(true);
                    m_LeftZhanLi.transform.Find("PropValue").GetComponent<UILabel>().text = tempzhanli.ToString();
                }
                if (equipIcon[1].Length() > 0)
                {
                    rightData = equipIcon[1][0].AS<GoodsIcon>().goodsData;
                    JingLianLogic.IsAllPropMax(rightData, out tempzhanli);
                    m_RightZhanLi.gameObject.SetActive(true);
                    m_RightZhanLi.transform.Find("PropValue").GetComponent<UILabel>().text = tempzhanli.ToString();
                }
                RefreshJianTou(leftData, rightData);
                m_JingLianPropLeftGrid.Reposition();
                m_JingLianPropRightGrid.Reposition();
            }
        }
        // Re-evaluated last, so the button reflects the new pair even when no icon was added.
        RefreshChuanChengBtn();
    }

    /// <summary>
    /// Draws a per-property arrow on each left row, comparing the main piece's refine value with
    /// the auxiliary piece's. Each row's fourth child, GetChild(3), is taken as the arrow sprite,
    /// so the row prefab's child order matters.
    /// </summary>
    void RefreshJianTou(GoodsData zhuGoodsData, GoodsData fuGoodsData)
    {
        // Without an auxiliary piece, every arrow is hidden.
        if (fuGoodsData == null)
        {
            List<Transform> temp = m_JingLianPropLeftGrid.GetChildList();
            for (int i = 0; i < temp.Count; i++)
            {
                UISprite tempSprite = temp[i].GetChild(3).GetComponent<UISprite>();
                tempSprite.gameObject.SetActive(false);
            }
            return;
        }
        List<Transform> arrowObj = m_JingLianPropLeftGrid.GetChildList();
        for (int i = 0; i < arrowObj.Count; i++)
        {
            // Row names hold the property id set when the row was created, and a missing value
            // counts as 0. Main 12 against auxiliary 8 shows "up", 8 against 12 shows "down", and
            // equal values hide the arrow.
            int a = int.Parse(arrowObj[i].name);
            double zhuNum = 0;
            double fuNum = 0;
            if (zhuGoodsData != null && zhuGoodsData.Refining_Props != null)
            {
                zhuGoodsData.Refining_Props.TryGetValue(a, out zhuNum);
            }
            if (fuGoodsData != null && fuGoodsData.Refining_Props != null) {
                fuGoodsData.Refining_Props.TryGetValue(a, out fuNum);
            }
            UISprite tempSprite = arrowObj[i].GetChild(3).GetComponent<UISprite>();
            if (zhuNum == fuNum)
            {
                tempSprite.gameObject.SetActive(false);
            }
            else
            {
                tempSprite.spriteName = zhuNum > fuNum ? "up" : "down";
                tempSprite.gameObject.SetActive(true);
            }
        }
    }
    //花钱方式:根据装备传承锻造等级查询需要
    private void SetMoney(GoodsData gd)
    {
        int chuanBno = 0;//默认元宝
        #region
        if (RadioIndex == 0)
        {
            chuanBno = Global.GetChuanchengMoney(gd.Forge_level, 0);
        }
        else if (RadioIndex == 1)
        {
            chuanBno = Global.GetChuanchengMoney(gd.Forge_level, 1);
        }
        // Fills the three cost labels for the main piece and sets NeedMoney to the active mode's
        // cost. The gold label always shows GetChuanchengMoney(Forge_level, 0). Any amount the
        // role cannot cover is wrapped in an NGUI color tag to flag it.
        int jbMount = Global.GetChuanchengMoney(gd.Forge_level, 0);//默认邦金币数值
        if (jbMount > Global.Data.roleData.Money1)//消耗金币
        {
            m_xiaohaojinbiNum.text = "[f94f4f]" + jbMount + "[-]";
        }
        else
        {
            m_xiaohaojinbiNum.text = jbMount + "";
        }
        #endregion

        #region
        // Mode cost: forge uses GetChuanchengMoney(Forge_level, 1); append reads the
        // InheritanceCost of the piece's AppendPropLev; refine passes the template's SuitID to
        // GetJingLianChuanchengCost; awaken parses EquipAwakenData's cost string. With no mode
        // checked the cost is 0.
        int zuanshi = 0;
        if (m_0_Toggle.value)
        {
            //锻造金币
            zuanshi = Global.GetChuanchengMoney(gd.Forge_level, 1);
        }
        else if (m_1_Toggle.value)
        {
            if (gd.AppendPropLev > 0)
            {
                // Append mode costs nothing at AppendPropLev 0. Otherwise the second comma field
                // is used, so an InheritanceCost of "x,120" costs 120.
                EquipZhuiJiaVO data = EquipZhuiJiaVO.GetEquipZhuiJiaVO(gd.AppendPropLev);
                if (data != null)
                {
                    //钻石需要单独处理
                    zuanshi = System.Convert.ToInt32(data.InheritanceCost.Split(',')[1]);
                }
            }
        }
        else if (m_2_Toggle.value)
        {
            GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            zuanshi = GetJingLianChuanchengCost(goodvo.SuitID);
        }
        else if (m_3_Toggle.value)
        {
            if (gd != null)
            {
                // A cost string with a comma uses its second field, so "x,50" costs 50. Without a
                // comma the whole string is parsed. A failed TryParse leaves 0.
                string chuanchengCost = EquipAwakenData.GetChuanChengCost(gd);
                if (chuanchengCost != null)
                {
                    if (chuanchengCost.Contains(","))
                    {
                        string[] arr = chuanchengCost.Split(',');
                        if (arr != null && arr.Length > 1)
                        {
                            int.TryParse(arr[1], out zuanshi);
                        }
                    }
                    else
                    {
                        int.TryParse(chuanchengCost, out zuanshi);
                    }
                }
            }
        }
        // The diamond label is compared with UserMoney alone, while the HuoBi label is compared
        // with UserMoney plus Gold.
        if (zuanshi > Global.Data.roleData.UserMoney)//消耗钻石
        {
            m_xiaohaozuanshiNum.text = "[f94f4f]" + zuanshi + "[-]";
        }
        else
        {
            m_xiaohaozuanshiNum.text = zuanshi + "";
        }
        #endregion
        #region
        if (zuanshi > Global.Data.roleData.UserMoney + Global.Data.roleData.Gold)
        {
            m_HuoBiNum.text = "[f94f4f]" + zuanshi + "[-]";
        }
        else
        {
            m_HuoBiNum.text = zuanshi + "";
        }
        #endregion
        // Written only here, so NeedMoney holds the cost of the last main piece priced.
        NeedMoney = zuanshi;

    }

    /// <summary>
    /// Reads the per-level cost table from the JingLianChuanChengZhuanShi parameter and indexes it
    /// from 1. Level 3 returns element [2] when the table has at least 3 entries. Level 0, a
    /// negative level, or a level past the end costs 0.
    /// </summary>
    public static int GetJingLianChuanchengCost(int equipLevel)
    {
        int[] jingLianChuanCheng = ConfigSystemParam.GetSystemParamIntArrayByName("JingLianChuanChengZhuanShi");
        if (equipLevel > 0 && jingLianChuanCheng.Length >= equipLevel)
        {
            return jingLianChuanCheng[equipLevel - 1];
        }
        return 0;
    }
    /*参数说明：
    * parm1:result
    * parm2:leftGoodsData--传承界面左边的GoodsData
    * parm3:rightGoodsData;--传承界面右边的GoodsData;
    */
    public void OnEquipInheritCompleted(int result, GoodsData leftGoodsData, GoodsData rightGoodsData)
    {
        // Redraws the window after the server reply: returns to the idle effect, puts both updated
        // pieces back into their slots, rebuilds the list and refreshes the refine rows and
        // arrows.
        SwitchEffect();
        string leftName = GoodsManager.GetGoodsNameByID(leftGoodsData.GoodsID);
        string rightName = GoodsManager.GetGoodsNameByID(rightGoodsData.GoodsID);
        #region
        // Slots are emptied first, so AddEquipGoodsIcon fills each one from the updated data.
        InitAllValue();
        AddEquipGoodsIcon(leftGoodsData, 0);
        AddEquipGoodsIcon(rightGoodsData, 1);
        SelectTab(curSelect);
        // Results 1 and 2 replace the list with the full one and set IsSucess. This happens after
        // the AddEquipGoodsIcon calls, which clear IsSucess, so the next piece picked starts a new
        // pair.
        if (result == 1 || result == 2)
        {
            DPSelectedItemEventArgs args = new DPSelectedItemEventArgs();
            args.ID = 0;
            RefreshView(args);
            IsSucess = true;
        }
        RefreshChuanChengBtn();
        // When either piece is worn, the leader's body is reloaded so the character shows the
        // changed gear.
        if (leftGoodsData.Using > 0 || rightGoodsData.Using > 0)
        {
            Global.Data.GameScene.Leader.LoadRoleBody();
        }
        //刷新常规精炼属性
        SetJingLianPropShow();
        // Arrows compare the updated pair the reply handler passed in.
        RefreshJianTou(leftGoodsData, rightGoodsData);
        #endregion
    }

    //封装局部刷新方法
    public void SetJingLianPropShow()
    {
        // Zeroes the left refine values and the left value label, then rebuilds the right grid
        // from the auxiliary piece's refine data with raw, unrounded values, and shows its
        // IsAllPropMax value.
        for (int i = 0; i < m_JingLianPropLeftGrid.transform.childCount; i++)
        {
            m_JingLianPropLeftGrid.transform.GetChild(i).Find("PropValue").GetComponent<UILabel>().text = "0";
        }
        m_JingLianPropRightGrid.Clear();
        m_LeftZhanLi.transform.Find("PropValue").GetComponent<UILabel>().text = "0";
        //刷新经练属性
        GameObject ob = null;
        GoodsData data = new GoodsData();
        GoodVO equipVO = new GoodVO();
        // The auxiliary piece and its template are read only when both slots are filled.
        if (equipIcon[0].Length() > 0 && equipIcon[1].Length() > 0)
        {
            data = equipIcon[1][0].AS<GoodsIcon>().goodsData;
            equipVO = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
        }
        var myEnum = data.Refining_Props.GetEnumerator();
        JingLianShuXingVO shuxingVO = JingLianShuXingVO.GetJingLianShuXingVO(equipVO.JingLianID);
        string[] pannelNameTemp = shuxingVO.JinBiShuXing.Split(';');
        isYiChu = false;
        for (int i = 0; i < pannelNameTemp.Length; ++i)
        {
            ob = NGUITools.AddChild(m_JingLianPropRightGrid.gameObject, m_PropItem);
            ob.SetActive(true);
            long a = int.Parse(pannelNameTemp[i].Split(',')[0]);
            ob.name = a.ToString();
            RoleTipVO RoleName = ConfigVO<RoleTipVO>.Instance.GetData(System.Convert.ToInt32(a));
            ob.transform.Find("PropName").GetComponent<UILabel>().text = RoleName.Name + ":";
            if (data.Refining_Props.ContainsKey(a))
            {
                ob.transform.FindChild("PropValue").GetComponent<UILabel>().text = data.Refining_Props[a].ToString();
            }
            else
            {
                ob.transform.FindChild("PropValue").GetComponent<UILabel>().text = "0";
            }
        }
        int tempzhanli = 0;
        JingLianLogic.IsAllPropMax(data, out tempzhanli);
        m_RightZhanLi.transform.Find("PropValue").GetComponent<UILabel>().text = tempzhanli.ToString();
        m_JingLianPropRightGrid.Reposition();
    }

    public void SetLeftAndRightJianLianProp(int index)
    {
    }

}
