/*
 * Drives a full-screen window with two pages that both turn something into GodHeadLingLi. On the
 * goods page, stacks the player holds are turned into it at a per-item rate. On the exp page, role
 * experience is converted at a configured ratio under a daily cap. After the prefab loads,
 * InitializeComponent binds widgets and OnUILoadFinish calls initAll, which wires handlers, builds
 * both pages and opens the goods tab. Goods rows come from pooled GameObjects filled by a
 * coroutine. Their counts, values and check marks live in label text and child objects, and totals
 * and the submit list are read back from them. Static methods find the open instance through
 * GameUIFrameLogic so that server replies can refresh the pages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using Server.Data;
using ProtoBuf;
using System;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;


//天宫炼灵
/// <summary>
/// 天宫炼灵UI
/// </summary>
public class GodHeadLianLingUILogic : SelroRel
{

    /// <summary>
    /// Child names passed to the GetLabel/GetGameObject/GetGrid lookups; each must match an object
    /// name in the loaded UI prefab or the lookup finds nothing.
    /// </summary>
    protected const string n_shengliValue = "shengliValue";
    protected const string n_shengliIcon = "shengliIcon";
    protected const string n_XianJiButton = "XianJiButton";
    protected const string n_Tab1 = "Tab1";
    protected const string n_Tab2 = "Tab2";
    protected const string n_PinzhiSelectBtn = "PinzhiSelectBtn";
    protected const string n_TypeSelectBtn = "TypeSelectBtn";
    protected const string n_selectItemPrefab = "selectItemPrefab";
    protected const string n_showItemPrefab = "showItemPrefab";
    protected const string n_GoodPage = "GoodPage";
    protected const string n_ExpPage = "ExpPage";
    protected const string n_chengGong_effect = "chengGong_effect";
    protected const string n_selectItem_effect = "selectItem_effect";
    protected const string n_static0_effect = "DaoJuLianLingBaoShi_effect0";
    protected const string n_static1_effect = "DaoJuLianLingBaoShi_effect1";
    protected const string n_DaoJuLianLingZhongJian_effect = "DaoJuLianLingZhongJian_effect";
    protected const string n_UpHongDian = "UpHongDian";
    protected const string n_PinZhiSelectPanel = "PinZhiSelectPanel";
    protected const string n_TypeSelectPanel = "TypeSelectPanel";
    protected const string n_expRedPoint = "expRedPoint";
    protected const string n_PinZhiGrid = "PinZhiGrid";
    protected const string n_TypeGrid = "TypeGrid";
    protected const string n_BagScrollView = "BagScrollView";
    protected const string n_BagTab = "BagTab";
    protected const string n_AllSelectBtn = "AllSelectBtn";
    protected const string n_AllCanelBtn = "AllCanelBtn";

    /// <summary>
    /// Passed to GoodsSpiritVO.GetAllVO as the 'all qualities' filter and compared with the quality
    /// stored on the quality toggles, which is (int)GoodsQuality.Max for the 'all' entry, so the
    /// two must stay equal for the 'all' label and arrow to show.
    /// </summary>
    private const int GOODS_QUALITY_MAX = 6;

    private UILabel m_shengliValue;
    private UISprite m_shengliIcon;
    private TMButton m_XianJiButton;
    private UIToggle m_Tab1;
    private UIToggle m_Tab2;
    private GameObject m_GoodPage;
    private GameObject m_ExpPage;
    private GameObject m_UpHongDian;

    /// <summary>
    /// Effect objects are placed on the overlay render queue in InitializeComponent; the ones that
    /// are replayed are restarted by deactivating and reactivating them.
    /// </summary>
    private GameObject m_DaoJuLianLingZhongJian_effect;
    private GameObject m_ArrowLeft_effect;
    private GameObject m_ArrowRight_effect;
    private GameObject m_chengGong_effect;
    private GameObject m_selectItem_effect;

    private GameObject m_PinzhiSelectBtn;
    private GameObject m_TypeSelectBtn;
    private UILabel m_PinzhiSelectLabel;
    private UISprite m_PinzhiSelectArrow;
    private UILabel m_TypeSelectLabel;
    private UISprite m_TypeSelectArrow;

    //预设
    private GameObject m_selectItemPrefab; //筛选选项 Prefab
    private GameObject m_showItemPrefab; //物品列表 Prefab

    /// <summary>
    /// Dropdown panels; a click on the panel background hides it, and choosing an option also hides
    /// it before the filter is applied.
    /// </summary>
    private GameObject m_PinZhiSelectPanel;
    private GameObject m_TypeSelectPanel;


    private UIGrid m_PinZhiGrid;

    private UIGrid m_TypeGrid;


    private GameObject m_expRedPoint;

    /// <summary>
    /// The grid holds the pooled goods rows; the scroll view is reset after a rebuild so the list
    /// starts at its first row.
    /// </summary>
    private UIScrollView m_BagScrollView;
    private UIGrid m_BagTab;

    private TMButton m_AllSelectBtn;
    private TMButton m_AllCanelBtn;

    /// <summary>
    /// Exp page labels; the XiaoHaoExpValue, TodayExpToShenLiMaxValue and
    /// CurrentExpShenLiInputValue properties store their values in these labels and parse them
    /// back, so the label text is the state.
    /// </summary>
    private UILabel m_RoleExp;            //角色当前经验
    private UILabel m_XiaoHaoExp;
    private UILabel m_ExpLableCurrentShengLiMaxValue;
    private UILabel m_ExpInputNum;

    /// <summary>
    /// True while the goods page is shown; tab clicks for the page already shown are ignored,
    /// ClickXianJiBtn branches on it, and the static refreshers only recompute the goods total when
    /// it is set.
    /// </summary>
    private bool isSelectGoodTab = false;

    /// <summary>
    /// Handle of the running list-fill coroutine, kept so a new filter request can stop the old
    /// fill before the pooled rows are reused.
    /// </summary>
    private IEnumerator _initAllShowItemIenumer = null;

    /// <summary>
    /// Built in InitGoodLingLiPageUI; each toggle carries its option data (PinZhiUIData or
    /// GoodsTabVO) through Global.SetParamOb, and the select methods find toggles by reading it
    /// back.
    /// </summary>
    private UIToggle[] pinZhiToggle;
    private UIToggle[] typeToggle;

    /// <summary>
    /// Current filter choice; the toggle objects let repeat clicks on the active option be skipped,
    /// the ints are what StartInitAllShowItemIenumer is called with.
    /// </summary>
    private GameObject currentSelectPinZhiToggle;
    private GameObject currentSelectTypeToggle;
    private int currentSelectQuality;
    private int currentSelectType;

    /// <summary>
    /// listShowAllItemGo is the pool of every row ever created (rows are hidden, not destroyed);
    /// listShowCanSelect is the subset of shown rows with stock and daily quota left, and
    /// select-all, totals and submit iterate only that subset.
    /// </summary>
    private List<GameObject> listShowAllItemGo;
    private List<GameObject> listShowCanSelect;

    /// <summary>
    /// Input object whose number keyboard is open; KeyBoardUICallBack reads the row from it and
    /// then clears it so a second callback does nothing.
    /// </summary>
    private GameObject currentSelectItemInputGo;

    /// <summary>
    /// One slot shared by the four long-press handlers of both pages: starting a new long press
    /// stops whatever coroutine is stored here first, and release stops it.
    /// </summary>
    private IEnumerator longPressEnum = null;
    private GameObject currentLongPressBtnGo = null;

    /// <summary>
    /// Filled from the "ExpLianLing" system parameter in InitExpLingLiPageUI: the first
    /// comma-separated value goes to DUI_HUAN_LV, the second to the daily cap; both stay 0 when the
    /// value has fewer than two parts.
    /// </summary>
    private int TODAY_MAX_DUI_HUAN_LING_LI_SIZE = 0;    //一天可炼化经验灵力上限
    private int DUI_HUAN_LV = 0;                        //1点神力对换经验比例
    /// <summary>
    /// Last converted amount reported for today; UpdateExpLingLiPage and ExpCanInputShenLiMaxValue
    /// recompute from it.
    /// </summary>
    private int serverToDayDuiHuanExpLingLiSize = 0;    //已经炼化的经验灵力

    /// <summary>
    /// Count shown before a number keyboard opened; the keyboard callbacks compare the final value
    /// with it and only replay the selection effect when it changed.
    /// </summary>
    private int showCalcUINum = 0;

    public GodHeadLianLingUILogic()
    { 
    }

    //设置当前窗口的层级
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    //获取窗口类型
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_GodHeadLianLingUI;
    }


    /// <summary>
    /// Closes an already open instance first, which destroys the GodHeadLianLingManager instance
    /// and stops the fill coroutine, so each open rebuilds from the start; loading the prefab then
    /// leads to InitializeComponent and OnUILoadFinish.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen()) Close();
        base.Open();

        LoadUIByPath(UIConst.UI_GodHeadLianLing_Path);

        OpenForm();

    }


    //当UI加载完，该回调函数会被击发
    protected override void InitializeComponent(bool bSuccess)
    {
        m_shengliValue = GetLabel(n_shengliValue);
        m_shengliIcon = GetSprite(n_shengliIcon);
        m_shengliIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(AldaRix.GameEngine.CostType.GodHeadLingLi);
        m_XianJiButton = GetTMButton(n_XianJiButton);
        m_Tab1 = GetToggle(n_Tab1);
        m_Tab2 = GetToggle(n_Tab2);
        m_PinzhiSelectBtn = GetGameObject(n_PinzhiSelectBtn);
        m_PinzhiSelectLabel = m_PinzhiSelectBtn.transform.Find("Label").GetComponent<UILabel>();
        m_PinzhiSelectArrow = m_PinzhiSelectBtn.transform.Find("arrow").GetComponent<UISprite>();
        m_TypeSelectBtn = GetGameObject(n_TypeSelectBtn);
        m_TypeSelectLabel = m_TypeSelectBtn.transform.Find("Label").GetComponent<UILabel>();
        m_TypeSelectArrow = m_TypeSelectBtn.transform.Find("arrow").GetComponent<UISprite>();

        m_GoodPage = GetGameObject(n_GoodPage);
        m_ExpPage = GetGameObject(n_ExpPage);
        UISprite spriteShengliIcon = GetSprite(n_shengliIcon, m_ExpPage);
        spriteShengliIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(AldaRix.GameEngine.CostType.GodHeadLingLi);
        m_UpHongDian = GetGameObject(n_UpHongDian);

        m_DaoJuLianLingZhongJian_effect = GetGameObject(n_DaoJuLianLingZhongJian_effect);
        Global.AddTMUIRenderWidgets(m_DaoJuLianLingZhongJian_effect, TMUIRendererQueue.Overlay);
        m_ArrowLeft_effect = GetGameObject(n_static0_effect);
        Global.AddTMUIRenderWidgets(m_ArrowLeft_effect, TMUIRendererQueue.Overlay);
        m_ArrowRight_effect = GetGameObject(n_static1_effect);
        Global.AddTMUIRenderWidgets(m_ArrowRight_effect, TMUIRendererQueue.Overlay);
        m_chengGong_effect = GetGameObject(n_chengGong_effect);
        Global.AddTMUIRenderWidgets(m_chengGong_effect, TMUIRendererQueue.Overlay);
        m_selectItem_effect = GetGameObject(n_selectItem_effect);
        Global.AddTMUIRenderWidgets(m_selectItem_effect, TMUIRendererQueue.Overlay);

        m_selectItemPrefab = GetGameObject(n_selectItemPrefab);
        m_showItemPrefab = GetGameObject(n_showItemPrefab);

        m_PinZhiSelectPanel = GetGameObject(n_PinZhiSelectPanel);
        m_TypeSelectPanel = GetGameObject(n_TypeSelectPanel);

        m_expRedPoint = GetGameObject(n_expRedPoint);
        m_PinZhiGrid = GetGrid(n_PinZhiGrid);

        m_TypeGrid = GetGrid(n_TypeGrid);

        m_BagScrollView = GetUIScrollView(n_BagScrollView);
        m_BagTab = GetGrid(n_BagTab);

        m_AllSelectBtn = GetTMButton(n_AllSelectBtn);
        m_AllCanelBtn = GetTMButton(n_AllCanelBtn);
    }

    //当UI加载完，调用了InitializeComponent方法后,会通知该回调函数UI加载完毕
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Runs after InitializeComponent has bound every widget, since initAll dereferences those
        // fields directly.
        initAll();
    }

    /// <summary>
    /// 初始化所有物品
    /// </summary>
    private void initAll()
    {
        // A single button serves both pages; ClickXianJiBtn decides from isSelectGoodTab whether
        // goods or experience is submitted.
        m_XianJiButton.MouseLeftButtonUp = ClickXianJiBtn;
        UIEventListener.Get(m_Tab1.gameObject).onClick = ClickTab1;
        UIEventListener.Get(m_Tab2.gameObject).onClick = ClickTab2;
        // Both pages are built before DefaultSelectTab because _selectTabPage uses the filter
        // toggles, the pooled-row lists and the exp labels that these two methods create.
        InitGoodLingLiPageUI();
        InitExpLingLiPageUI();
        DefaultSelectTab(true);

        // The exp tab red point mirrors the activity tip item registered under this id;
        // _clickXianJiBtnByExp turns both off together.
        ActivityTipItem tipItem = ActivityTipManager.GetActivityTipItem(17112);
        m_expRedPoint.SetActive(tipItem != null && tipItem.IsActive);

        // Today's per-goods counts used for sorting and limits come from
        // GodHeadLianLingManager.Instance.ExtractInfo; every reader treats a null ExtractInfo as 0
        // used so far.
        GodHeadLianLingManager.RequestLianLingRecord(false);
    }

    /// <summary>
    /// 默认选择页面
    /// </summary>
    private void DefaultSelectTab(bool isSelectGoodTab)
    {
        // startsActive sets the initial checked state of the NGUI toggles so the tab matching the
        // page opened is shown as selected.
        m_Tab1.startsActive = isSelectGoodTab;
        m_Tab2.startsActive = !isSelectGoodTab;
        // isFirst = true makes the first fill yield one frame per row instead of building the
        // whole list at once.
        _selectTabPage(isSelectGoodTab, true);
    }


    /// <summary>
    /// 点击Tab1 切换"物品炼灵页面"
    /// </summary>
    /// <param name="go"></param>
    private void ClickTab1(GameObject go)
    {
        // Ignored when the goods page is already shown, so a repeat click does not rebuild the
        // list and drop the check marks.
        if (isSelectGoodTab) return;
        _selectTabPage(true);
    }

    /// <summary>
    /// 点击Tab2 切换"经验炼灵界面"
    /// </summary>
    /// <param name="go"></param>
    private void ClickTab2(GameObject go)
    {
        if (!isSelectGoodTab) return;
        _selectTabPage(false);
    }

    /// <summary>
    /// Goods branch resets both filters to 'all' (type ID 0 and the max quality), shows the
    /// select-all button and rebuilds the list; with isFirst false the coroutine has no yield, so
    /// the list is complete before the total is recomputed. Exp branch recomputes the page from the
    /// stored server value and also updates the top label and red dot.
    /// </summary>
    private void _selectTabPage(bool isSelectGoodTab, bool isFirst = false)
    {
        this.isSelectGoodTab = isSelectGoodTab;
        m_GoodPage.SetActive(isSelectGoodTab);
        m_ExpPage.SetActive(!isSelectGoodTab);
        if (isSelectGoodTab)
        {
            selectToggleType(0);
            selectTogglePinZhi(GoodsQuality.Max);
            ShowBottomBtn(true);
            StartInitAllShowItemIenumer(GOODS_QUALITY_MAX, 0, isFirst);
            UpdateCurrentSelectItemToggleShenLiUI();
            // The top red dot belongs to the exp page only, so it is hidden whenever the goods
            // page is shown.
            m_UpHongDian.SetActive(false);
        }
        else
        {
            UpdateExpLingLiPage();
        }
    }

    #region 物品炼灵相关代码

    /// <summary>
    /// 初始化物品炼灵界面UI
    /// </summary>
    private void InitGoodLingLiPageUI()
    {
        // Open buttons show a dropdown; the matching panel click handlers hide it again when the
        // background is hit.
        UIEventListener.Get(m_PinzhiSelectBtn).onClick = ClickPinZhiSelectBtn;
        UIEventListener.Get(m_TypeSelectBtn).onClick = ClickTypeSelectBtn;

        UIEventListener.Get(m_PinZhiSelectPanel).onClick = ClickPinZhiSelectPanel;
        UIEventListener.Get(m_TypeSelectPanel).onClick = ClickTypeSelectPanel;

        // Display names and quality values are parallel arrays indexed together; index 0 is the
        // 'all' entry, followed by six qualities. Changing one array requires the same change in
        // the other.
        string[] listPinzhi = new string[] {    Localization.Get("STR_Common_All"), GoodsManager.GetEnchanceText(GoodsQuality.None),
                                                GoodsManager.GetEnchanceText(GoodsQuality.Green),GoodsManager.GetEnchanceText(GoodsQuality.Blue),
                                                GoodsManager.GetEnchanceText(GoodsQuality.Purple),GoodsManager.GetEnchanceText(GoodsQuality.Orange),
                                                GoodsManager.GetEnchanceText(GoodsQuality.Red), };
        GoodsQuality[] listPinzhiValue = new GoodsQuality[] {   GoodsQuality.Max,
                                                                GoodsQuality.None, GoodsQuality.Green, GoodsQuality.Blue, GoodsQuality.Purple, GoodsQuality.Orange, GoodsQuality.Red };
        // One toggle per option is cloned from the select prefab; its label shows the name and its
        // PinZhiUIData holds the quality for later lookups.
        pinZhiToggle = new UIToggle[listPinzhi.Length];
        for (int i = 0; i < pinZhiToggle.Length; i++)
        {
            GameObject toggleObj = NGUITools.AddChild(m_PinZhiGrid.gameObject, m_selectItemPrefab);
            UILabel label = toggleObj.GetComponent<UILabel>();
            label.text = listPinzhi[i];
            pinZhiToggle[i] = toggleObj.GetComponent<UIToggle>();
            UIEventListener.Get(pinZhiToggle[i].gameObject).onClick = OnTogglePinZhiChange;

            PinZhiUIData data = new PinZhiUIData { quality = (int)listPinzhiValue[i], Name = listPinzhi[i] };

            Global.SetParamOb(pinZhiToggle[i].gameObject, data);
        }
        m_PinZhiGrid.repositionNow = true;
        // Panel background height is fitted to the option count: with 7 options and a cellHeight
        // of 40 it becomes 7 * 40 + 20 = 300.
        m_PinZhiSelectPanel.GetComponentInChildren<UISprite>().height = (int)(listPinzhi.Length * m_PinZhiGrid.cellHeight + 20);

        List<GoodsTabVO> listAllTypeVO = GoodsTabVO.GetAllVO();
        // The entry inserted at index 0 becomes the first type toggle; selectToggleType treats a
        // toggle whose ID is 0 as the 'all types' choice, which is what the goods tab selects by
        // default.
        listAllTypeVO.Insert(0, GoodsTabVO.GetCloneGoodsTabVO());
        typeToggle = new UIToggle[listAllTypeVO.Count];
        for (int i = 0; i < typeToggle.Length; i++)
        {
            GameObject toggleObj = NGUITools.AddChild(m_TypeGrid.gameObject, m_selectItemPrefab);
            UILabel label = toggleObj.GetComponent<UILabel>();
            label.text = listAllTypeVO[i].Name;
            typeToggle[i] = toggleObj.GetComponent<UIToggle>();
            UIEventListener.Get(typeToggle[i].gameObject).onClick = OnToggleTypeChange;

            Global.SetParamOb(typeToggle[i].gameObject, listAllTypeVO[i]);
        }
        m_TypeGrid.repositionNow = true;
        // Sized the same way as the quality panel, one cellHeight per type toggle plus 20.
        m_TypeSelectPanel.GetComponentInChildren<UISprite>().height = (int)(typeToggle.Length * m_TypeGrid.cellHeight + 20);

        // Created here, so every goods-page handler depends on InitGoodLingLiPageUI having run;
        // GetShowItemGameObject returns null before that.
        listShowAllItemGo = new List<GameObject>();
        listShowCanSelect = new List<GameObject>();

        m_AllSelectBtn.MouseLeftButtonUp = ClickAllSelectBtn;
        m_AllCanelBtn.MouseLeftButtonUp = ClickAllCancelBtn;
    }

    /// <summary>
    /// 点击品质选择按钮
    /// </summary>
    /// <param name="go"></param>
    private void ClickPinZhiSelectBtn(GameObject go)
    {
        m_PinZhiSelectPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 点击类型选择按钮
    /// </summary>
    /// <param name="go"></param>
    private void ClickTypeSelectBtn(GameObject go)
    {
        m_TypeSelectPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 点击品质背景面板
    /// </summary>
    /// <param name="go"></param>
    private void ClickPinZhiSelectPanel(GameObject go)
    {
        m_PinZhiSelectPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击类型背景面板
    /// </summary>
    /// <param name="go"></param>
    private void ClickTypeSelectPanel(GameObject go)
    {
        m_TypeSelectPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the dropdown first so even a repeat click closes it, then rebuilds the list without
    /// per-frame yields, so the total computed right after sees the new rows.
    /// </summary>
    private void OnTogglePinZhiChange(GameObject go)
    {
        m_PinZhiSelectPanel.gameObject.SetActive(false);
        if (currentSelectPinZhiToggle == go) return;
        selectTogglePinZhi(go);
        StartInitAllShowItemIenumer(currentSelectQuality, currentSelectType);
        UpdateCurrentSelectItemToggleShenLiUI();
    }

    /// <summary>
    /// Same flow as the quality handler, for the type filter.
    /// </summary>
    private void OnToggleTypeChange(GameObject go)
    {
        m_TypeSelectPanel.gameObject.SetActive(false);
        if (currentSelectTypeToggle == go) return;
        selectToggleType(go);
        StartInitAllShowItemIenumer(currentSelectQuality, currentSelectType);
        UpdateCurrentSelectItemToggleShenLiUI();
    }

    /// <summary>
    /// 处理顶部面板选择品质的选中状态
    /// </summary>
    /// <param name="goodsQuality"></param>
    private void selectTogglePinZhi(GoodsQuality goodsQuality)
    {
        // Finds the toggle whose stored quality equals the requested one; with no match the
        // current selection and labels stay as they were.
        for (int i = 0; i < pinZhiToggle.Length; i++)
        {
            PinZhiUIData data = Global.GetParamOb<PinZhiUIData>(pinZhiToggle[i].gameObject);
            if (data == null) continue;
            if (data.quality == (int)goodsQuality)
            {
                selectTogglePinZhi(pinZhiToggle[i].gameObject);
                break;
            }
        }
    }

    /// <summary>
    /// Shows the generic 'all' text with the arrow at 0 degrees for the max quality, otherwise the
    /// option name with the arrow turned 180 degrees, then records the quality that the next fill
    /// will use.
    /// </summary>
    private void selectTogglePinZhi(GameObject go)
    {
        if (go == null) return;
        currentSelectPinZhiToggle = go;
        PinZhiUIData data = Global.GetParamOb<PinZhiUIData>(go);
        if (data.quality == GOODS_QUALITY_MAX)
        {
            m_PinzhiSelectLabel.text = Localization.Get("STR_PINZHI328");
            m_PinzhiSelectArrow.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            m_PinzhiSelectLabel.text = data.Name;
            m_PinzhiSelectArrow.transform.localEulerAngles = new Vector3(0, 0, 180);
        }
        currentSelectQuality = data.quality;
        UIToggle toggle = go.GetComponent<UIToggle>();
        toggle.startsActive = true;
    }

    /// <summary>
    /// 处理顶部面板选择类型的选中状态
    /// </summary>
    /// <param name="type"></param>
    private void selectToggleType(int type)
    {
        // Finds the type toggle whose GoodsTabVO.ID equals the requested id; with no match nothing
        // changes.
        for (int i = 0; i < typeToggle.Length; i++)
        {
            GoodsTabVO data = Global.GetParamOb<GoodsTabVO>(typeToggle[i].gameObject);
            if (data == null) continue;
            if (data.ID == type)
            {
                selectToggleType(typeToggle[i].gameObject);
                break;
            }
        }
    }

    /// <summary>
    /// ID 0 shows the generic 'all types' text with an unrotated arrow; any other id shows the type
    /// name with the arrow turned 180 degrees.
    /// </summary>
    private void selectToggleType(GameObject go)
    {
        if (go == null) return;
        currentSelectTypeToggle = go;
        GoodsTabVO data = Global.GetParamOb<GoodsTabVO>(go);
        if (data.ID == 0)
        {
            m_TypeSelectLabel.text = Localization.Get("STR_LEIXING95");
            m_TypeSelectArrow.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            m_TypeSelectLabel.text = data.Name;
            m_TypeSelectArrow.transform.localEulerAngles = new Vector3(0, 0, 180);
        }
        currentSelectType = data.ID;
        UIToggle toggle = go.GetComponent<UIToggle>();
        toggle.startsActive = true;
    }

    /// <summary>
    /// 获取一个可显示的物品UI
    /// </summary>
    /// <returns></returns>
    private GameObject GetShowItemGameObject()
    {
        if (listShowAllItemGo == null) return null;
        if (listShowAllItemGo.Count > 0)
        {
            for (int i = 0; i < listShowAllItemGo.Count; i++)
            {
                if (!listShowAllItemGo[i].activeSelf)
                {
                    listShowAllItemGo[i].SetActive(true);
                    return listShowAllItemGo[i];
                }
            }
        }
        GameObject showItemObj = NGUITools.AddChild(m_BagTab.gameObject, m_showItemPrefab);
        showItemObj.SetActive(true);
        listShowAllItemGo.Add(showItemObj);
        return showItemObj;
    }

    /// <summary>
    /// 释放所有显示物品UI
    /// </summary>
    private void ReleaseAllShowItemGameObject()
    {
        // Hides every pooled row and clears its GoodsSpiritVO, so a following fill reuses rows
        // from the start of the pool in the same order.
        if (listShowAllItemGo == null || listShowAllItemGo.Count <= 0) return;
        for (int i = 0; i < listShowAllItemGo.Count; i++)
        {
            listShowAllItemGo[i].SetActive(false);
            Global.SetParamOb<GoodsSpiritVO>(listShowAllItemGo[i], null);
        }
    }

    #region 初始化物品设置IEnumerator

    /// <summary>
    /// Stops the previous fill before starting the next so two coroutines never write into the same
    /// pooled rows; Unity runs the new coroutine up to its first yield right away, so with
    /// isCorture false the whole list exists when this returns.
    /// </summary>
    private void StartInitAllShowItemIenumer(int Quality, int type, bool isCorture = false)
    {
        StopInitAllShowItemIenumer();
        _initAllShowItemIenumer = InitAllShowItemIenumer(Quality, type, isCorture);
        m_aTMPanel.StartCoroutine(_initAllShowItemIenumer);
    }

    private void StopInitAllShowItemIenumer()
    {
        if (_initAllShowItemIenumer != null)
        {
            m_aTMPanel.StopCoroutine(_initAllShowItemIenumer);
            _initAllShowItemIenumer = null;
        }
    }

    /// <summary>
    /// Rebuilds the goods list for one quality and type: hides all rows, sorts the configured
    /// entries, then fills one pooled row per entry and rebuilds listShowCanSelect from rows with
    /// stock and quota left.
    /// </summary>
    private IEnumerator InitAllShowItemIenumer(int Quality, int type, bool isCorture = false)
    {
        ReleaseAllShowItemGameObject();
        List<GoodsSpiritVO> listAllVO = GoodsSpiritVO.GetAllVO(Quality, type);

        // Order: a row with stock and quota left comes before an out-of-stock row; an out-of-stock
        // row comes before an in-stock row whose daily limit is reached. Example: x has 0 in
        // stock, y has 4 but 5 of its Limit of 5 used today, so the comparer returns -1 and x is
        // placed first. Pairs not settled by these four checks fall through to the quality and
        // count comparison.
        listAllVO.Sort((x, y) =>
        {
            int x_data_count = GoodsManager.GetTotalGoodsCountByID(x.Goods);
            int y_data_count = GoodsManager.GetTotalGoodsCountByID(y.Goods);

            // With no ExtractInfo yet, both daily counts stay 0, so only an entry whose Limit is 0
            // or less counts as having reached its limit.
            ShengeExtractInfo extractInfo = GodHeadLianLingManager.Instance.ExtractInfo;

            int xDayDuiHuanSize = 0;
            int yDayDuiHuanSize = 0;
            if (extractInfo != null)
            {
                xDayDuiHuanSize = extractInfo.GetTodayLianLingCountByGoodId(x.Goods);
                yDayDuiHuanSize = extractInfo.GetTodayLianLingCountByGoodId(y.Goods);
            }

            bool isXArriveDayToLimit = (xDayDuiHuanSize >= x.Limit);
            bool isYArriveDayToLimit = (yDayDuiHuanSize >= y.Limit);

            if (x_data_count > 0 && !isXArriveDayToLimit
                && y_data_count <= 0)
            {
                return -1;
            }
            else if (x_data_count <= 0
                && y_data_count > 0 && !isYArriveDayToLimit)
            {
                return 1;
            }
            else if (x_data_count <= 0 && y_data_count > 0)
            {
                if (isYArriveDayToLimit)
                {
                    return -1;
                }
            }
            else if (y_data_count <= 0 && x_data_count > 0)
            {
                if (isXArriveDayToLimit)
                {
                    return 1;
                }
            }

            GoodVO GoodVOX = ConfigVO<GoodVO>.Instance.GetData(x.Goods);
            GoodVO GoodVOY = ConfigVO<GoodVO>.Instance.GetData(y.Goods);

            // Higher GoodsQuality first; within one quality the larger stock first. Example: x
            // quality 4 and y quality 3 returns 3 - 4 = -1, so x sorts ahead.
            if (GoodVOX.GoodsQuality == GoodVOY.GoodsQuality)
                return y_data_count - x_data_count;
            else
                return GoodVOY.GoodsQuality - GoodVOX.GoodsQuality;

        });

        // Cleared before the rows are refilled; check marks are also reset per row in
        // UpdateShowItemUIByDayDuiHuanSize, so a rebuild always starts with nothing selected.
        listShowCanSelect.Clear();

        for (int i = 0; i < listAllVO.Count; ++i)
        {
            GameObject itemGo = GetShowItemGameObject();
            GoodsSpiritVO spirtVO = listAllVO[i];
            Global.SetParamOb<GoodsSpiritVO>(itemGo, spirtVO);
            int goodsId = listAllVO[i].Goods;
            int goodNum = GoodsManager.GetTotalGoodsCountByID(goodsId);
            bool isHaveGood = goodNum > 0;

            UISprite spriteShenLiIcon = GetSprite("ShenliIcon", itemGo);
            spriteShenLiIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(AldaRix.GameEngine.CostType.GodHeadLingLi);

            GameObject _GoodIconParent = GetGameObject("GoodIconParent", itemGo);
            GoodsIcon goodsIcon = _GoodIconParent.GetComponentInChildren<GoodsIcon>();
            // A dummy GoodsData carries the held count into the icon; the icon is created only the
            // first time a pooled row is used and is updated in place on reuse.
            Server.Data.GoodsData _goodsData = GoodsManager.GetDummyGoodsData(goodsId);
            _goodsData.GCount = goodNum;
            if (goodsIcon == null)
            {
                goodsIcon = GetGoodsIcon(_goodsData);
                goodsIcon.SetPartent(_GoodIconParent.transform);
            }
            else
            {
                goodsIcon.goodsData = (_goodsData);
            }
            // The mask is shown when none are held, and ZheZhaoHandle is set to match.
            goodsIcon.ZheZhao.gameObject.SetActive(!isHaveGood);
            goodsIcon.ZheZhaoHandle = !isHaveGood;

            GetLabel("Name", itemGo).text = (GoodVOLogic.GetGoodsNameByID(goodsId, false));

            int dayDuiHuanSize = 0;
            ShengeExtractInfo ExtractInfo = GodHeadLianLingManager.Instance.ExtractInfo;
            if (ExtractInfo != null)
            {
                dayDuiHuanSize = ExtractInfo.GetTodayLianLingCountByGoodId(goodsId);
            }

            // Only rows with stock and quota left join the selectable list here;
            // UpdateShowItemUIByDayDuiHuanSize also adds or removes rows, and its Contains check
            // prevents the row from being listed twice.
            if (isHaveGood && dayDuiHuanSize < spirtVO.Limit)
            {
                listShowCanSelect.Add(itemGo);
            }


            // Sets the count, value, button handlers and check mark for the row from today's count
            // read above.
            UpdateShowItemUIByDayDuiHuanSize(itemGo, dayDuiHuanSize);


            // Per-frame mode: the grid is repositioned after every row, and the scroll reset is
            // delayed 0.1 s after the first row so it runs once the grid has placed it.
            if (isCorture)
            {
                m_BagTab.repositionNow = true;
                if (i == 0)
                {
                    UIHelper.DelayInvoke(0.1f, (sender, e) =>
                    {
                        m_BagScrollView.ResetPosition();
                    });
                }
                yield return new WaitForEndOfFrame();
            }
        }

        // Single-pass mode: one reposition for the whole list and a scroll reset after 0.2 s.
        if (!isCorture)
        {
            m_BagTab.repositionNow = true;
            UIHelper.DelayInvoke(0.2f, (sender, e) =>
            {
                m_BagScrollView.ResetPosition();
            });
        }
    }

    #endregion

    /// <summary>
    /// 显示获取道具炼灵可获得灵力值
    /// </summary>
    /// <param name="lingLiValue"></param>
    public static void ShowLingLiAwardDialog(int lingLiValue)
    {
        Server.Data.GoodsData goodsData = GoodsManager.GetDummyGoodsData(UIHelper.GetGoodIDByCurrencyType(MoneyTypes.GodHeadLingLi));
        goodsData.GCount = lingLiValue;

        Server.Data.NotifyMsgWithGoodsData notifyMSG = new Server.Data.NotifyMsgWithGoodsData();
        notifyMSG.goodsDataList = new List<Server.Data.GoodsData>();
        notifyMSG.goodsDataList.Add(goodsData);
        PlayZone.GetInstance().AwardTipsDatas.Add(notifyMSG);
        PlayZone.GetInstance().OpenAwardTipsWindow(false);
    }

    /// <summary>
    /// 炼灵成功后上部区域播放一个炼灵成功的特效
    /// </summary>
    private void _showCussessEffect()
    {
        // Deactivating and then reactivating the effect object makes it play again from the start
        // even if it is still showing.
        if (m_chengGong_effect != null)
        {
            m_chengGong_effect.SetActive(false);
            m_chengGong_effect.SetActive(true);
        }
    }


    /// <summary>
    /// 刷新天宫物品炼灵界面
    /// <para>道具炼灵成功后应调用此方法</para>
    /// </summary>
    public static void UpdateGoodLianLingPageUI()
    {
        GodHeadLianLingUILogic logic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)E_UIWindows_Type.E_UIWindows_GodHeadLianLingUI) as GodHeadLianLingUILogic;
        if (logic == null || !logic.isOpen())
        {
            return;
        }
        logic.StartInitAllShowItemIenumer(GOODS_QUALITY_MAX, 0, true);
        if (logic.isSelectGoodTab)
        {
            logic.UpdateCurrentSelectItemToggleShenLiUI();
        }
    }

    /// <summary>
    /// Lighter refresh that only updates rows already in listShowCanSelect with the per-goods
    /// counts supplied, then recomputes the total on the goods page.
    /// </summary>
    public static void UpdateGoodLianLingPageUIByGoodsExtractData(List<GoodsExtractData> goodsInfos)
    {
        GodHeadLianLingUILogic logic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)E_UIWindows_Type.E_UIWindows_GodHeadLianLingUI) as GodHeadLianLingUILogic;
        if (logic == null || !logic.isOpen())
        {
            return;
        }
        logic._updateAllShowItemByGoodsExtractData(goodsInfos);
        if (logic.isSelectGoodTab)
        {
            logic.UpdateCurrentSelectItemToggleShenLiUI();
        }
    }

    /// <summary>
    /// Each entry pairs a goods id with today's used count; ids with no selectable row are skipped,
    /// and a row that reaches its limit leaves listShowCanSelect inside
    /// UpdateShowItemUIByDayDuiHuanSize. That removal does not disturb this loop, which walks
    /// goodsInfos.
    /// </summary>
    private void _updateAllShowItemByGoodsExtractData(List<GoodsExtractData> goodsInfos)
    {
        if (listShowCanSelect == null || listShowCanSelect.Count <= 0) return;
        if (goodsInfos == null || goodsInfos.Count <= 0) return;

        for (int i = 0; i < goodsInfos.Count; i++)
        {
            int goodid = goodsInfos[i].Goods_Id;
            int _todayCount = goodsInfos[i].Goods_Count;
            GameObject itemGo = GetListShowItemGameObjectByGoodsId(goodid);
            if (itemGo != null)
            {
                UpdateShowItemUIByDayDuiHuanSize(itemGo, _todayCount);
            }
        }
    }

    /// <summary>
    /// 获取一个可以显示的物品游戏对象
    /// </summary>
    /// <param name="goodsId"></param>
    /// <returns></returns>
    private GameObject GetListShowItemGameObjectByGoodsId(int goodsId)
    {
        // Linear search returning the first selectable row whose stored GoodsSpiritVO has this
        // goods id, or null when there is none.
        if (listShowCanSelect == null || listShowCanSelect.Count <= 0) return null;
        for (int i = 0; i < listShowCanSelect.Count; i++)
        {
            GoodsSpiritVO itemVO = Global.GetParamOb<GoodsSpiritVO>(listShowCanSelect[i]);
            if (itemVO.Goods == goodsId)
            {
                return listShowCanSelect[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 通过的当日道具炼灵数量，来更新物品上各个UI的状态
    /// </summary>
    /// <param name="itemGo">物品容器对象</param>
    /// <param name="dayDuiHuanSize">当日总量(读取服务端记录)</param>
    private void UpdateShowItemUIByDayDuiHuanSize(GameObject itemGo, int dayDuiHuanSize)
    {
        if (itemGo == null) return;
        GoodsSpiritVO goodSpiritVO = Global.GetParamOb<GoodsSpiritVO>(itemGo);

        int goodsId = goodSpiritVO.Goods;
        int goodNum = GoodsManager.GetTotalGoodsCountByID(goodsId);
        bool isHaveGood = goodNum > 0;
        GameObject _GoodIconParent = GetGameObject("GoodIconParent", itemGo);
        GoodsIcon goodsIcon = _GoodIconParent.GetComponentInChildren<GoodsIcon>();
        if (goodsIcon != null)
        {
            Server.Data.GoodsData goodsData = goodsIcon.goodsData;
            if (goodsData != null)
            {
                goodsData.GCount = goodNum;
                goodsIcon.goodsData = (goodsData);
            }
            goodsIcon.ZheZhao.gameObject.SetActive(!isHaveGood);
            goodsIcon.ZheZhaoHandle = (!isHaveGood);
            if (isHaveGood)
            {
                // The tip handler is attached only while the item is held; for an out-of-stock row
                // the icon click is cleared.
                goodsIcon.OnMouseButtonUp = (go) =>
                {
                    GoodsIcon icon = go.GetComponent<GoodsIcon>();
                    if (icon != null)
                    {
                        TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);
                    }
                };
            }
            else
            {
                goodsIcon.OnMouseButtonUp = null;
            }
        }

        // The count starts at the largest allowed amount, not 1. Example: 10 held, Limit 5, 2 used
        // today gives min(10, 3) = 3; with Spirit 20 the value label shows 60.
        int canLingHuaMaxNum = Math.Min(goodNum, goodSpiritVO.Limit - dayDuiHuanSize);
        GetLabel("labelBuyNum", itemGo).text = (canLingHuaMaxNum.ToString());
        GetLabel("ShenLiValue", itemGo).text = ((goodSpiritVO.Spirit * canLingHuaMaxNum).ToString());

        // The check mark is turned off on every refresh, so callers must recompute the top total
        // afterwards, as the static refreshers do on the goods page.
        GameObject tagGo = GetGameObject("toggle", itemGo);
        tagGo.transform.Find("duiGou").gameObject.SetActive(false);


        UIButton btnAdd = GetButton("AddBtn", itemGo);
        UIButton btnSub = GetButton("SubBtn", itemGo);
        GameObject labelBuyNum = GetGameObject("Input", itemGo);

        // Each control stores its row through Global.SetParamOb so the shared handlers can find
        // which row they belong to.
        if (isHaveGood && dayDuiHuanSize < goodSpiritVO.Limit)
        {
            GetGameObject("ShenLikey", itemGo).SetActive(true);
            GetGameObject("NumRoot", itemGo).SetActive(true);

            Global.SetParamOb<GameObject>(btnAdd.gameObject, itemGo);
            UIEventListener.Get(btnAdd.gameObject).onClick = clickContentListItemAddBtn;
            UIEventListener.Get(btnAdd.gameObject).onPress = longPressContentListItemAddBtn;
            Global.SetParamOb<GameObject>(btnSub.gameObject, itemGo);
            UIEventListener.Get(btnSub.gameObject).onClick = clickContentListItemSubBtn;
            UIEventListener.Get(btnSub.gameObject).onPress = longPressContentListItemSubBtn;
            Global.SetParamOb<GameObject>(labelBuyNum.gameObject, itemGo);
            UIEventListener.Get(labelBuyNum).onClick = clickContentListItemShowKeyBoardUI;

            tagGo.SetActive(true);
            UIEventListener.Get(tagGo).onClick = clickContentListItemToggle;

            if (!listShowCanSelect.Contains(itemGo))
            {
                listShowCanSelect.Add(itemGo);
            }
        }
        else
        {
            GetGameObject("ShenLikey", itemGo).SetActive(false);
            GetGameObject("NumRoot", itemGo).SetActive(false);

            // Clearing the stored row also makes a long-press coroutine stop at its null check,
            // since it reads the row from the pressed button.
            Global.SetParamOb<GameObject>(btnAdd.gameObject, null);
            UIEventListener.Get(btnAdd.gameObject).onClick = null;
            Global.SetParamOb<GameObject>(btnSub.gameObject, null);
            UIEventListener.Get(btnSub.gameObject).onClick = null;
            Global.SetParamOb<GameObject>(labelBuyNum.gameObject, null);
            UIEventListener.Get(labelBuyNum).onClick = null;

            tagGo.SetActive(false);
            UIEventListener.Get(tagGo).onClick = null;

            if (listShowCanSelect.Contains(itemGo))
            {
                listShowCanSelect.Remove(itemGo);
            }
        }

        // The note label shows only for an item that is held but whose daily limit has been
        // reached.
        GetLabel("des", itemGo).gameObject.SetActive(isHaveGood && (dayDuiHuanSize >= goodSpiritVO.Limit));
    }

    #region 画面下方3个按钮的功能代码

    /// <summary>
    /// Checks every selectable row and sums their value labels into the top label, then swaps in
    /// the cancel-all button.
    /// </summary>
    private void ClickAllSelectBtn(GameObject go)
    {
        ShowBottomBtn(false);
        int shenliVal = 0;
        for (int i = 0; i < listShowCanSelect.Count; i++)
        {
            GameObject itemGo = listShowCanSelect[i];
            GameObject tagGo = GetGameObject("toggle", itemGo);
            GameObject dui = tagGo.transform.Find("duiGou").gameObject;
            dui.SetActive(true);
            shenliVal += Global.SafeConvertToInt32(GetLabel("ShenLiValue", itemGo).text);
        }
        SetLeftShengLiValue(shenliVal);
        showSelectItemEffect();
    }

    /// <summary>
    /// Unchecks every selectable row, resets the top label to 0 and swaps back to the select-all
    /// button.
    /// </summary>
    private void ClickAllCancelBtn(GameObject go)
    {
        ShowBottomBtn(true);
        for (int i = 0; i < listShowCanSelect.Count; i++)
        {
            GameObject itemGo = listShowCanSelect[i];
            GameObject tagGo = GetGameObject("toggle", itemGo);
            GameObject dui = tagGo.transform.Find("duiGou").gameObject;
            dui.SetActive(false);
        }
        SetLeftShengLiValue(0);
        showSelectItemEffect();
    }

    /// <summary>
    /// Exactly one of the two bottom buttons is visible at a time.
    /// </summary>
    private void ShowBottomBtn(bool isShowAllSelect)
    {
        m_AllSelectBtn.gameObject.SetActive(isShowAllSelect);
        m_AllCanelBtn.gameObject.SetActive(!isShowAllSelect);
    }

    private void showSelectItemEffect()
    {
        m_selectItem_effect.SetActive(false);
        m_selectItem_effect.SetActive(true);
    }

    /// <summary>
    /// Flips the row's check mark, recomputes the total, then lets UpdateBottomBtnState decide
    /// whether the bottom button should swap.
    /// </summary>
    private void clickContentListItemToggle(GameObject go)
    {
        GameObject duiGou = go.transform.Find("duiGou").gameObject;
        duiGou.SetActive(!duiGou.activeSelf);
        showSelectItemEffect();
        UpdateCurrentSelectItemToggleShenLiUI();
        UpdateBottomBtnState(duiGou.activeSelf);
    }

    /// <summary>
    /// Swaps the bottom button only when every selectable row now matches the new state. Example:
    /// with three rows, checking the last unchecked one shows cancel-all; unchecking one of three
    /// checked rows returns early at the first row still checked, so cancel-all stays until all are
    /// unchecked.
    /// </summary>
    private void UpdateBottomBtnState(bool isSelect)
    {
        if (listShowCanSelect.Count <= 0) return;
        for (int i = 0; i < listShowCanSelect.Count; i++)
        {
            GameObject itemGo = listShowCanSelect[i];
            GameObject tagGo = GetGameObject("toggle", itemGo);
            GameObject dui = tagGo.transform.Find("duiGou").gameObject;
            if (dui.activeSelf != isSelect) return;
        }
        ShowBottomBtn(!isSelect);
    }

    /// <summary>
    /// Adds one to the row count, clamped to min(stock, Limit - today's count), and refreshes the
    /// row value and the top total.
    /// </summary>
    private void clickContentListItemAddBtn(GameObject go)
    {
        GameObject itemGo = Global.GetParamOb<GameObject>(go);

        if (itemGo == null) return;
        GoodsSpiritVO goodSpiritVO = Global.GetParamOb<GoodsSpiritVO>(itemGo);
        int goodsId = goodSpiritVO.Goods;
        int goodNum = GoodsManager.GetTotalGoodsCountByID(goodsId);

        int dayDuiHuanSize = 0;
        ShengeExtractInfo ExtractInfo = GodHeadLianLingManager.Instance.ExtractInfo;
        if (ExtractInfo != null)
        {
            dayDuiHuanSize = ExtractInfo.GetTodayLianLingCountByGoodId(goodsId);
        }

        int canLingHuaMaxNum = Math.Min(goodNum, goodSpiritVO.Limit - dayDuiHuanSize);

        int lastVal = Global.SafeConvertToInt32(GetLabel("labelBuyNum", itemGo).text);
        int newVal = lastVal + 1;
        // The hint is about the daily quota only. Example: 2 held, Limit 5, 0 used and a count of
        // 2 gives newVal 3, which is within the quota of 5, so there is no hint, and the value is
        // silently clamped back to 2 by stock.
        if (newVal > (goodSpiritVO.Limit - dayDuiHuanSize))
        {
            Super.HintMainText(Localization.Get("STR_CIDAOJUYIDAJIN386"), 0, MainHintLogic.HintIconType.Goods);
        }

        // The selection effect plays only for a checked row whose count actually rose.
        if (newVal <= canLingHuaMaxNum)
        {
            GameObject tagGo = GetGameObject("toggle", itemGo);
            GameObject dui = tagGo.transform.Find("duiGou").gameObject;
            if (dui.activeSelf)
            {
                showSelectItemEffect();
            }
        }


        if (newVal > canLingHuaMaxNum) newVal = canLingHuaMaxNum;
        GetLabel("labelBuyNum", itemGo).text = (newVal.ToString());
        GetLabel("ShenLiValue", itemGo).text = ((goodSpiritVO.Spirit * newVal).ToString());
        UpdateCurrentSelectItemToggleShenLiUI();
    }

    /// <summary>
    /// Press starts the repeating increment for this button, and any earlier long press is stopped
    /// first; release stops it and clears the pressed button.
    /// </summary>
    private void longPressContentListItemAddBtn(GameObject go, bool state)
    {
        currentLongPressBtnGo = go;
        if (state)
        {
            if (longPressEnum != null)
            {
                aTmUIPanel.StopCoroutine(longPressEnum);
                longPressEnum = null;
            }
            longPressEnum = longPressAddRun();
            aTmUIPanel.StartCoroutine(longPressEnum);

        }
        else
        {
            if (longPressEnum != null)
            {
                aTmUIPanel.StopCoroutine(longPressEnum);
                longPressEnum = null;
            }
            currentLongPressBtnGo = null;
        }
    }

    /// <summary>
    /// After a 0.3 s hold, adds 1 every 0.1 s until stopped, capped at a maximum computed once at
    /// the start. Example: count 1 and max 4 reaches 4 at about 0.5 s and stays there.
    /// </summary>
    private IEnumerator longPressAddRun()
    {
        yield return new WaitForSeconds(0.3f);
        if (currentLongPressBtnGo == null)
        {
            yield break;
        }
        GameObject itemGo = Global.GetParamOb<GameObject>(currentLongPressBtnGo);
        if (itemGo == null)
        {
            yield break;
        }
        GoodsSpiritVO goodSpiritVO = Global.GetParamOb<GoodsSpiritVO>(itemGo);
        int goodsId = goodSpiritVO.Goods;
        int goodNum = GoodsManager.GetTotalGoodsCountByID(goodsId);

        int dayDuiHuanSize = 0;
        ShengeExtractInfo ExtractInfo = GodHeadLianLingManager.Instance.ExtractInfo;
        if (ExtractInfo != null)
        {
            dayDuiHuanSize = ExtractInfo.GetTodayLianLingCountByGoodId(goodsId);
        }

        int maxShowNum = Math.Min(goodNum, goodSpiritVO.Limit - dayDuiHuanSize);

        while (true)
        {
            int currShowNum = Global.SafeConvertToInt32(GetLabel("labelBuyNum", itemGo).text);

            int newShowNum = currShowNum + 1;
            if (newShowNum > maxShowNum) newShowNum = maxShowNum;

            GetLabel("labelBuyNum", itemGo).text = (newShowNum.ToString());
            GetLabel("ShenLiValue", itemGo).text = ((goodSpiritVO.Spirit * newShowNum).ToString());

            UpdateCurrentSelectItemToggleShenLiUI();

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Subtracts one with a floor of 1; the effect plays only for a checked row whose count
    /// actually fell.
    /// </summary>
    private void clickContentListItemSubBtn(GameObject go)
    {
        GameObject itemGo = Global.GetParamOb<GameObject>(go);
        if (itemGo == null) return;
        GoodsSpiritVO goodSpiritVO = Global.GetParamOb<GoodsSpiritVO>(itemGo);

        int lastVal = Global.SafeConvertToInt32(GetLabel("labelBuyNum", itemGo).text);
        int newVal = lastVal - 1;
        if (newVal >= 1)
        {
            GameObject tagGo = GetGameObject("toggle", itemGo);
            GameObject dui = tagGo.transform.Find("duiGou").gameObject;
            if (dui.activeSelf)
            {
                showSelectItemEffect();
            }
        }

        if (newVal < 1) newVal = 1;

        GetLabel("labelBuyNum", itemGo).text = (newVal.ToString());
        GetLabel("ShenLiValue", itemGo).text = ((goodSpiritVO.Spirit * newVal).ToString());

        UpdateCurrentSelectItemToggleShenLiUI();
    }

    /// <summary>
    /// Same press and release handling as the add button, driving the decrementing coroutine.
    /// </summary>
    private void longPressContentListItemSubBtn(GameObject go, bool state)
    {
        currentLongPressBtnGo = go;
        if (state)
        {
            if (longPressEnum != null)
            {
                aTmUIPanel.StopCoroutine(longPressEnum);
                longPressEnum = null;
            }
            longPressEnum = longPressSubRun();
            aTmUIPanel.StartCoroutine(longPressEnum);

        }
        else
        {
            if (longPressEnum != null)
            {
                aTmUIPanel.StopCoroutine(longPressEnum);
                longPressEnum = null;
            }
            currentLongPressBtnGo = null;
        }
    }

    /// <summary>
    /// After a 0.3 s hold, subtracts 1 every 0.1 s with a floor of 1 until release stops it.
    /// </summary>
    private IEnumerator longPressSubRun()
    {
        yield return new WaitForSeconds(0.3f);
        if (currentLongPressBtnGo == null)
        {
            yield break;
        }
        GameObject itemGo = Global.GetParamOb<GameObject>(currentLongPressBtnGo);
        if (itemGo == null)
        {
            yield break;
        }
        GoodsSpiritVO goodSpiritVO = Global.GetParamOb<GoodsSpiritVO>(itemGo);

        while (true)
        {
            int currShowNum = Global.SafeConvertToInt32(GetLabel("labelBuyNum", itemGo).text);

            int newShowNum = currShowNum - 1;
            if (newShowNum < 1) newShowNum = 1;

            GetLabel("labelBuyNum", itemGo).text = (newShowNum.ToString());
            GetLabel("ShenLiValue", itemGo).text = ((goodSpiritVO.Spirit * newShowNum).ToString());

            UpdateCurrentSelectItemToggleShenLiUI();

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Remembers the Input object and the current count, then opens the number keyboard with
    /// min(stock, Limit - today's count) as its maximum.
    /// </summary>
    private void clickContentListItemShowKeyBoardUI(GameObject go)
    {
        currentSelectItemInputGo = go;
        GameObject itemGo = Global.GetParamOb<GameObject>(go);
        if (itemGo == null) return;
        GoodsSpiritVO goodSpiritVO = Global.GetParamOb<GoodsSpiritVO>(itemGo);
        int goodsId = goodSpiritVO.Goods;
        int goodNum = GoodsManager.GetTotalGoodsCountByID(goodsId);

        int dayDuiHuanSize = 0;
        ShengeExtractInfo ExtractInfo = GodHeadLianLingManager.Instance.ExtractInfo;
        if (ExtractInfo != null)
        {
            dayDuiHuanSize = ExtractInfo.GetTodayLianLingCountByGoodId(goodsId);
        }

        int canLingHuaMaxNum = Math.Min(goodNum, goodSpiritVO.Limit - dayDuiHuanSize);

        showCalcUINum = Global.SafeConvertToInt32(GetLabel("labelBuyNum", itemGo).text);
        TMTools.OpenNumberKeyBoard(KeyBoardUICallBack, GetLabel("labelBuyNum", itemGo), canLingHuaMaxNum);
    }

    /// <summary>
    /// Clamps the entered number to the range from 1 to the row maximum. Example: a maximum of 3
    /// turns an entry of 7 into 3 and an entry of 0 into 1. It then refreshes the value and total,
    /// and plays the effect only for a checked row whose count changed.
    /// </summary>
    private void KeyBoardUICallBack(object sender, DPSelectedItemEventArgs e)
    {
        int newShowNum = (int)e.MyID;
        if (currentSelectItemInputGo == null) return;
        GameObject itemGo = Global.GetParamOb<GameObject>(currentSelectItemInputGo);
        currentSelectItemInputGo = null;
        if (itemGo == null) return;
        GoodsSpiritVO goodSpiritVO = Global.GetParamOb<GoodsSpiritVO>(itemGo);
        int goodsId = goodSpiritVO.Goods;
        int goodNum = GoodsManager.GetTotalGoodsCountByID(goodsId);

        int dayDuiHuanSize = 0;
        ShengeExtractInfo ExtractInfo = GodHeadLianLingManager.Instance.ExtractInfo;
        if (ExtractInfo != null)
        {
            dayDuiHuanSize = ExtractInfo.GetTodayLianLingCountByGoodId(goodsId);
        }

        int canLingHuaMaxNum = Math.Min(goodNum, goodSpiritVO.Limit - dayDuiHuanSize);

        int newVal = newShowNum;
        if (newVal < 1)
        {
            newVal = 1;
        }
        else if (newVal >= canLingHuaMaxNum)
        {
            newVal = canLingHuaMaxNum;
        }

        GetLabel("labelBuyNum", itemGo).text = (newVal.ToString());
        GetLabel("ShenLiValue", itemGo).text = ((goodSpiritVO.Spirit * newVal).ToString());

        UpdateCurrentSelectItemToggleShenLiUI();
        if (showCalcUINum != newVal)
        {
            GameObject tagGo = GetGameObject("toggle", itemGo);
            GameObject dui = tagGo.transform.Find("duiGou").gameObject;
            if (dui.activeSelf)
            {
                showSelectItemEffect();
            }
        }
    }

    /// <summary>
    /// Sums the value labels of checked selectable rows into the top label. Example: checked rows
    /// showing 60 and 40 give 100.
    /// </summary>
    private void UpdateCurrentSelectItemToggleShenLiUI()
    {
        int shenliVal = 0;
        for (int i = 0; i < listShowCanSelect.Count; i++)
        {
            GameObject itemGo = listShowCanSelect[i];
            GameObject tagGo = GetGameObject("toggle", itemGo);
            GameObject dui = tagGo.transform.Find("duiGou").gameObject;
            if (dui.activeSelf)
            {
                shenliVal += Global.SafeConvertToInt32(GetLabel("ShenLiValue", itemGo).text);
            }
        }
        SetLeftShengLiValue(shenliVal);
    }


    /// <summary>
    /// Both pages write to the same top label; on the exp page it shows the amount entered.
    /// </summary>
    private void SetLeftShengLiValue(int shenliValue)
    {
        if (m_shengliValue != null)
        {
            m_shengliValue.text = shenliValue.ToString();
        }
    }

    /// <summary>
    /// Goods submit: collects ItemProto entries for each checked row at its shown count, then
    /// confirms before sending. When an item's Binding is 0 or less, the Binding prompt comes
    /// first. When an item is Orange quality or higher, the quality prompt comes next. Only then is
    /// the request made. With both flags set, two message boxes appear in sequence; with neither,
    /// the request goes out directly; with nothing checked, a hint is shown instead.
    /// </summary>
    private void ClickXianJiBtn(GameObject go)
    {
        if (isSelectGoodTab)
        {
            List<ItemProto> items = new List<ItemProto>();
            for (int i = 0; i < listShowCanSelect.Count; i++)
            {
                GameObject itemGo = listShowCanSelect[i];
                GameObject tagGo = GetGameObject("toggle", itemGo);
                GameObject dui = tagGo.transform.Find("duiGou").gameObject;
                if (dui.activeSelf)
                {
                    int buyNum = Global.SafeConvertToInt32(GetLabel("labelBuyNum", itemGo).text);
                    GoodsSpiritVO goodSpiritVO = Global.GetParamOb<GoodsSpiritVO>(itemGo);
                    int goodsId = goodSpiritVO.Goods;
                    // The shown count becomes one or more ItemProto entries for this goods id; a
                    // null or empty result adds nothing.
                    List<ItemProto> goodsItemProResult = GoodsManager.GetItemProtoListByID(goodsId, buyNum);
                    if (goodsItemProResult != null && goodsItemProResult.Count > 0)
                    {
                        items.AddRange(goodsItemProResult);
                    }
                }
            }
            if (items != null && items.Count > 0)
            {
                bool hasBind = false;
                bool hasOrangeGood = false;
                for (int i = 0; i < items.Count; i++)
                {
                    Server.Data.GoodsData goodsData = GoodsManager.GetGoodsDataByDbID(items[i].DBID);
                    if (goodsData.Binding <= 0)
                    {
                        hasBind = true;
                    }
                    GoodVO GoodsVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                    if (GoodsVO.GoodsQuality >= (int)GoodsQuality.Orange)
                    {
                        hasOrangeGood = true;
                    }
                }

                // Wraps the Orange prompt so it can run either directly or after the Binding
                // prompt has been confirmed.
                Action runOrangeGoodAction = null;
                if (hasOrangeGood)
                {
                    runOrangeGoodAction = delegate ()
                    {
                        TMUITool.MessageBox(Localization.Get("STR_DANGQIANYOUCHENGSEPIN387"),
                            delegate (GameObject e)
                            {
                                _clickXianJiBtnByGood(items);
                            }, null, null, Localization.Get("STR_Common_Sure"), Localization.Get("STR_Common_Cancel"));
                    };
                }

                if (hasBind)
                {
                    TMUITool.MessageBox(Localization.Get("STR_XIANJIDAOJUZHONGYOU388"), delegate (GameObject e)
                    {
                        if (runOrangeGoodAction != null)
                        {
                            runOrangeGoodAction();
                        }
                        else
                        {
                            _clickXianJiBtnByGood(items);
                        }
                    }, null, null, Localization.Get("STR_Common_Sure"), Localization.Get("STR_Common_Cancel"));
                }
                else
                {
                    if (runOrangeGoodAction != null)
                    {
                        runOrangeGoodAction();
                    }
                    else
                    {
                        _clickXianJiBtnByGood(items);
                    }
                }
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_MEIYOUYAOXIANJIDE389"), 0, MainHintLogic.HintIconType.Goods);
            }
        }
        else
        {
            _clickXianJiBtnByExp();
        }

    }

    /// <summary>
    /// Plays the success effect at once and sends the request after 1 s; the item list is captured
    /// by the delayed callback.
    /// </summary>
    private void _clickXianJiBtnByGood(List<ItemProto> items)
    {
        _showCussessEffect();
        UIHelper.DelayInvoke(1.0f, (a, b) =>
        {
            // 请求炼灵
            GodHeadLianLingManager.RequestGoodLianLing(items);
        });
    }

    /// <summary>
    /// Exp submit: when the top red dot is showing, today's per-role PlayerPrefs key is marked and
    /// the key of the previous marked day is deleted, so each role keeps one such key. The red dots
    /// and the activity tip are then turned off and the request is sent 1 s later.
    /// </summary>
    private void _clickXianJiBtnByExp()
    {
        _showCussessEffect();
        if (m_UpHongDian.gameObject.activeSelf)
        {
            DateTime currTime = Global.GetCorrectDateTime();
            // Key layout is the role id, a colon, the GodHeadLianLing prefix, then year, month and
            // day joined by underscores; _setTodayExpLingLiValue and GetExpLianLingIsShowRedPoint
            // build the same key and must stay in step with it.
            string curr_date_time_str = string.Format("{0}:GodHeadLianLing_{1}_{2}_{3}", Global.Data.roleData.RoleID, currTime.Year, currTime.Month, currTime.Day);
            bool isTodayClick = PlayerPrefs.GetInt(curr_date_time_str, 0) == 1;
            if (!isTodayClick)
            {
                string last_date_time_str = string.Format("{0}:GodHeadLianLingLastKey", Global.Data.roleData.RoleID);
                string last_local_key = PlayerPrefs.GetString(last_date_time_str, string.Empty);
                if (!string.IsNullOrEmpty(last_local_key))
                {
                    PlayerPrefs.DeleteKey(last_local_key);
                }
                PlayerPrefs.SetInt(curr_date_time_str, 1);
                PlayerPrefs.Save();

                PlayerPrefs.SetString(last_date_time_str, curr_date_time_str);
                PlayerPrefs.Save();
            }
            m_UpHongDian.SetActive(false);
            m_expRedPoint.SetActive(false);
            ActivityTipManager.SetActivityTipItemActive(17112, false);
        }
        UIHelper.DelayInvoke(1.0f, (sender, e) =>
        {
            // The amount is read when the delayed callback runs, not when the button was clicked,
            // and 0 or less sends nothing.
            if (CurrentExpShenLiInputValue <= 0) return;
            GodHeadLianLingManager.RequestExpLianLing(CurrentExpShenLiInputValue);
        });
    }

    #endregion

    #endregion

    #region 经验炼灵

    /// <summary>
    /// 初始化经验炼灵页面
    /// </summary>
    private void InitExpLingLiPageUI()
    {
        GameObject expGoodParent = GetGameObject("ExpGoodsParent", m_ExpPage);
        GoodsIcon expGoodsIcon = GetGoodsIcon(GoodsManager.GetDummyGoodsData(UIHelper.GetGoodIDByCurrencyType(MoneyTypes.Exp)));
        expGoodsIcon.SetPartent(expGoodParent.transform);
        expGoodsIcon.OnMouseButtonUp = (s) =>
        {
            TMTools.ShowTip(expGoodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, expGoodsIcon.goodsData);
        };

        GameObject shenLiGoodParent = GetGameObject("ShenLiGoodsParent", m_ExpPage);
        GoodsIcon shenLiGoodsIcon = GetGoodsIcon(GoodsManager.GetDummyGoodsData(UIHelper.GetGoodIDByCurrencyType(MoneyTypes.GodHeadLingLi)));
        shenLiGoodsIcon.SetPartent(shenLiGoodParent.transform);
        shenLiGoodsIcon.OnMouseButtonUp = (s) =>
        {
            TMTools.ShowTip(shenLiGoodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, shenLiGoodsIcon.goodsData);
        };

        TODAY_MAX_DUI_HUAN_LING_LI_SIZE = 0;
        DUI_HUAN_LV = 0;
        string temp1 = ConfigSystemParam.GetSystemParamByName("ExpLianLing", true);
        string[] temp1Array = temp1.Split(',');
        // With fewer than two comma-separated values, both numbers stay 0; a cap of 0 then puts
        // the page in its full state and a ratio of 0 makes the allowed input 0.
        if (temp1Array != null && temp1Array.Length >= 2)
        {
            DUI_HUAN_LV = Global.SafeConvertToInt32(temp1Array[0]);
            TODAY_MAX_DUI_HUAN_LING_LI_SIZE = Global.SafeConvertToInt32(temp1Array[1]);
        }

        UILabel labelExpToShenli = GetLabel("bilv", m_ExpPage);
        labelExpToShenli.text = string.Format(Localization.Get("STR_DUIHUANLV390"), DUI_HUAN_LV);


        m_RoleExp = GetLabel("RoleExp", m_ExpPage);

        m_XiaoHaoExp = GetLabel("CurrentExp", m_ExpPage);

        m_ExpLableCurrentShengLiMaxValue = GetLabel(n_shengliValue, m_ExpPage);

        m_ExpInputNum = GetLabel("labelBuyNum", m_ExpPage);

        // Exp controls are wired once here with no stored row, since the page has a single input.
        UIButton btnAdd = GetButton("AddBtn", m_ExpPage);
        UIButton btnSub = GetButton("SubBtn", m_ExpPage);
        GameObject labelBuyNum = GetGameObject("Input", m_ExpPage);

        UIEventListener.Get(btnAdd.gameObject).onClick = ExpLianLing_clickContentListItemAddBtn;
        UIEventListener.Get(btnAdd.gameObject).onPress = ExpLianLing_longPressContentListItemAddBtn;

        UIEventListener.Get(btnSub.gameObject).onClick = ExpLianLing_clickContentListItemSubBtn;
        UIEventListener.Get(btnSub.gameObject).onPress = ExpLianLing_longPressContentListItemSubBtn;

        UIEventListener.Get(labelBuyNum).onClick = ExpLianLing_clickContentListItemShowKeyBoardUI;

        _setTodayExpLingLiValue(0);
    }

    /// <summary>
    /// Shows the role's current experience as read at call time.
    /// </summary>
    private void UpdateRoleExpUI()
    {
        if (m_RoleExp == null) return;
        m_RoleExp.text = string.Format("{0}", Global.Data.roleData.Experience);
    }

    /// <summary>
    /// 判断是否是选择物品炼灵页面
    /// </summary>
    /// <returns></returns>
    public static bool IsSelectGoodTab()
    {
        GodHeadLianLingUILogic logic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)E_UIWindows_Type.E_UIWindows_GodHeadLianLingUI) as GodHeadLianLingUILogic;
        if (logic == null || !logic.isOpen())
        {
            return true;
        }
        return logic.isSelectGoodTab;
    }

    /// <summary>
    /// Reports whether the window exists and is open.
    /// </summary>
    public static bool UIIsOpen()
    {
        GodHeadLianLingUILogic logic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)E_UIWindows_Type.E_UIWindows_GodHeadLianLingUI) as GodHeadLianLingUILogic;
        if (logic == null || !logic.isOpen())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 刷新天宫经验炼灵界面
    /// </summary>
    /// <param name="lingLiValue">服务端传回的已转化的经验灵力值</param>
    public static void UpdateExpLianLingPageUIByExpLingLiValue(int lingLiValue, bool isUpdateLeftShengLiUI = false)
    {
        GodHeadLianLingUILogic logic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)E_UIWindows_Type.E_UIWindows_GodHeadLianLingUI) as GodHeadLianLingUILogic;
        if (logic == null || !logic.isOpen())
        {
            return;
        }
        logic._setTodayExpLingLiValue(lingLiValue, isUpdateLeftShengLiUI);
    }

    /// <summary>
    /// Stores today's converted amount and derives the page from it. Example: ratio 100, cap 500,
    /// 200 converted and 25000 experience gives 300 left, 250 affordable, an input of 250, 25000
    /// shown as consumed and 300 as the daily maximum. When the converted amount reaches the cap,
    /// the remaining amount is 0 and the full-state object replaces the input.
    /// </summary>
    private void _setTodayExpLingLiValue(int expLingLiValue, bool isUpdateLeftShengLiUI = false)
    {
        serverToDayDuiHuanExpLingLiSize = expLingLiValue;

        bool isFullLevel = false;
        int todayExpShenli = TODAY_MAX_DUI_HUAN_LING_LI_SIZE - serverToDayDuiHuanExpLingLiSize;
        if (todayExpShenli <= 0)
        {
            todayExpShenli = 0;
            isFullLevel = true;
        }

        GameObject currentExpResUI = GetGameObject("CurrentExpPropertyItem", m_ExpPage);
        currentExpResUI.SetActive(!isFullLevel);
        GameObject numRootUI = GetGameObject("NumRoot", m_ExpPage);
        numRootUI.SetActive(!isFullLevel);
        GameObject fullLevelUI = GetGameObject("FullLevelObj", m_ExpPage);
        fullLevelUI.SetActive(isFullLevel);

        int roleUpdateLivel = 0;
        if (DUI_HUAN_LV != 0)
        {
            // Integer division by the ratio and then an int cast, so experience below one ratio
            // step counts for nothing; the ratio is checked for 0 first to avoid dividing by it.
            roleUpdateLivel = (int)(Global.Data.roleData.Experience / DUI_HUAN_LV);
        }
        int maxInput = Math.Min(todayExpShenli, roleUpdateLivel);
        UpdateRoleExpUI();
        XiaoHaoExpValue = maxInput * DUI_HUAN_LV;
        TodayExpToShenLiMaxValue = todayExpShenli;
        // The input starts at the maximum allowed, not at 1.
        CurrentExpShenLiInputValue = maxInput;

        // Only this path updates the top label and the top red dot: the dot stays off once today's
        // key is marked, and otherwise shows when anything can be converted.
        if (isUpdateLeftShengLiUI)
        {
            SetLeftShengLiValue(maxInput);

            DateTime currTime = Global.GetCorrectDateTime();
            string curr_date_time_str = string.Format("{0}:GodHeadLianLing_{1}_{2}_{3}", Global.Data.roleData.RoleID, currTime.Year, currTime.Month, currTime.Day);
            bool todayIsClick = PlayerPrefs.GetInt(curr_date_time_str, 0) == 1;

            if (todayIsClick)
            {
                m_UpHongDian.SetActive(false);
            }
            else
            {
                bool isSelectNum = (maxInput > 0);
                m_UpHongDian.SetActive(isSelectNum);
            }
        }
    }

    /// <summary>
    /// 经验炼灵面板是否显示红点
    /// <para>当周围界面的天宫图标上应该显示炼灵红点时，调用该方法</para>
    /// </summary>
    /// <param name="expLingLiValue"></param>
    /// <returns></returns>
    public static bool GetExpLianLingIsShowRedPoint(int expLingLiValue)
    {
        int TODAY_MAX_DUI_HUAN_LING_LI_SIZE = 0;
        int DUI_HUAN_LV = 0;
        string temp1 = ConfigSystemParam.GetSystemParamByName("ExpLianLing", true);
        string[] temp1Array = temp1.Split(',');
        if (temp1Array != null && temp1Array.Length >= 2)
        {
            DUI_HUAN_LV = Global.SafeConvertToInt32(temp1Array[0]);
            TODAY_MAX_DUI_HUAN_LING_LI_SIZE = Global.SafeConvertToInt32(temp1Array[1]);
        }

        int todayExpShenli = TODAY_MAX_DUI_HUAN_LING_LI_SIZE - expLingLiValue;
        if (todayExpShenli <= 0)
        {
            todayExpShenli = 0;
        }

        int roleUpdateLivel = 0;
        if (DUI_HUAN_LV != 0)
        {
            roleUpdateLivel = (int)(Global.Data.roleData.Experience / DUI_HUAN_LV);
        }
        int maxInput = Math.Min(todayExpShenli, roleUpdateLivel);

        DateTime currTime = Global.GetCorrectDateTime();
        string curr_date_time_str = string.Format("{0}:GodHeadLianLing_{1}_{2}_{3}", Global.Data.roleData.RoleID, currTime.Year, currTime.Month, currTime.Day);
        bool todayIsClick = PlayerPrefs.GetInt(curr_date_time_str, 0) == 1;

        if (todayIsClick)
        {
            return false;
        }
        else
        {
            bool isSelectNum = (maxInput > 0);
            return isSelectNum;
        }

    }

    /// <summary>
    /// Recomputes the exp page from the last stored server amount and also refreshes the top label
    /// and red dot.
    /// </summary>
    private void UpdateExpLingLiPage()
    {
        _setTodayExpLingLiValue(serverToDayDuiHuanExpLingLiSize, true);
    }

    /// <summary>
    /// 炼灵所消耗的经验
    /// </summary>
    private int XiaoHaoExpValue
    {
        get
        {
            if (m_XiaoHaoExp != null)
            {
                return Global.SafeConvertToInt32(m_XiaoHaoExp.text);
            }
            return 0;
        }
        set
        {
            if (m_XiaoHaoExp != null)
            {
                m_XiaoHaoExp.text = value.ToString();
            }
        }
    }

    /// <summary>
    /// Recomputed from the fields and the role's current experience on every read, so the add, sub
    /// and keyboard limits follow experience changes that the labels only show after the next
    /// refresh.
    /// </summary>
    private int ExpCanInputShenLiMaxValue
    {
        get
        {
            int todayExpShenli = TODAY_MAX_DUI_HUAN_LING_LI_SIZE - serverToDayDuiHuanExpLingLiSize;
            if (todayExpShenli <= 0)
            {
                todayExpShenli = 0;
            }

            int roleUpdateLivel = 0;
            if (DUI_HUAN_LV != 0)
            {
                roleUpdateLivel = (int)(Global.Data.roleData.Experience / DUI_HUAN_LV);
            }

            int maxInput = Math.Min(todayExpShenli, roleUpdateLivel);

            return maxInput;
        }
    }

    /// <summary>
    /// 今日经验还可炼化的灵力
    /// </summary>
    private int TodayExpToShenLiMaxValue
    {
        get
        {
            if (m_ExpLableCurrentShengLiMaxValue != null)
            {
                return Global.SafeConvertToInt32(m_ExpLableCurrentShengLiMaxValue.text);
            }
            return 0;
        }
        set
        {
            if (m_ExpLableCurrentShengLiMaxValue != null)
            {
                m_ExpLableCurrentShengLiMaxValue.text = value.ToString();
            }
        }
    }

    /// <summary>
    /// Backed by the input label; the submit path also reads the amount to send from here.
    /// </summary>
    private int CurrentExpShenLiInputValue
    {
        get
        {
            if (m_ExpInputNum != null)
            {
                return Global.SafeConvertToInt32(m_ExpInputNum.text);
            }
            return 0;
        }
        set
        {
            if (m_ExpInputNum != null)
            {
                m_ExpInputNum.text = value.ToString();
            }
        }
    }


    /// <summary>
    /// Adds one to the exp input, clamped to ExpCanInputShenLiMaxValue, and updates the consumed
    /// experience and the top label; the effect plays only when the value actually rose.
    /// </summary>
    private void ExpLianLing_clickContentListItemAddBtn(GameObject go)
    {
        int iMaxInputShenli = ExpCanInputShenLiMaxValue;
        int shidIMaxInput = CurrentExpShenLiInputValue;
        int inputShifValue = shidIMaxInput + 1;
        if (inputShifValue <= iMaxInputShenli)
        {
            showSelectItemEffect();
        }
        if (inputShifValue > iMaxInputShenli) inputShifValue = iMaxInputShenli;
        CurrentExpShenLiInputValue = inputShifValue;
        XiaoHaoExpValue = inputShifValue * DUI_HUAN_LV;
        SetLeftShengLiValue(inputShifValue);
    }

    /// <summary>
    /// Shares longPressEnum with the goods-row handlers but does not use currentLongPressBtnGo.
    /// </summary>
    private void ExpLianLing_longPressContentListItemAddBtn(GameObject go, bool state)
    {
        if (state)
        {
            if (longPressEnum != null)
            {
                aTmUIPanel.StopCoroutine(longPressEnum);
                longPressEnum = null;
            }
            longPressEnum = ExpLianLing_longPressAddRun();
            aTmUIPanel.StartCoroutine(longPressEnum);

        }
        else
        {
            if (longPressEnum != null)
            {
                aTmUIPanel.StopCoroutine(longPressEnum);
                longPressEnum = null;
            }
        }
    }

    /// <summary>
    /// After a 0.3 s hold, adds 1 every 0.1 s, capped at the maximum read once after the delay,
    /// until release stops it.
    /// </summary>
    private IEnumerator ExpLianLing_longPressAddRun()
    {
        yield return new WaitForSeconds(0.3f);
        int maxShowNum = ExpCanInputShenLiMaxValue;

        while (true)
        {
            int currShowNum = CurrentExpShenLiInputValue;

            int newShowNum = currShowNum + 1;
            if (newShowNum > maxShowNum) newShowNum = maxShowNum;
            CurrentExpShenLiInputValue = newShowNum;
            XiaoHaoExpValue = newShowNum * DUI_HUAN_LV;
            SetLeftShengLiValue(newShowNum);

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// The floor is 1 when anything can be converted and 0 otherwise. Example: with a maximum of 0
    /// and an input of 0, the result of -1 is clamped to 0 and no effect plays.
    /// </summary>
    private void ExpLianLing_clickContentListItemSubBtn(GameObject go)
    {
        int shidIMaxInput = CurrentExpShenLiInputValue;
        int inputShifValue = shidIMaxInput - 1;
        int inputShifMinSizeValue = 0;

        if (ExpCanInputShenLiMaxValue > 0)
        {
            inputShifMinSizeValue = 1;
        }
        else
        {
            inputShifMinSizeValue = 0;
        }

        if (inputShifValue >= inputShifMinSizeValue)
        {
            showSelectItemEffect();
        }

        if (inputShifValue < inputShifMinSizeValue) inputShifValue = inputShifMinSizeValue;
        CurrentExpShenLiInputValue = inputShifValue;
        XiaoHaoExpValue = inputShifValue * DUI_HUAN_LV;
        SetLeftShengLiValue(inputShifValue);
    }

    /// <summary>
    /// Same press and release handling as the exp add button, driving the decrementing coroutine.
    /// </summary>
    private void ExpLianLing_longPressContentListItemSubBtn(GameObject go, bool state)
    {
        if (state)
        {
            if (longPressEnum != null)
            {
                aTmUIPanel.StopCoroutine(longPressEnum);
                longPressEnum = null;
            }
            longPressEnum = ExpLianLing_longPressSubRun();
            aTmUIPanel.StartCoroutine(longPressEnum);

        }
        else
        {
            if (longPressEnum != null)
            {
                aTmUIPanel.StopCoroutine(longPressEnum);
                longPressEnum = null;
            }
        }
    }

    /// <summary>
    /// After a 0.3 s hold, subtracts 1 every 0.1 s; the floor here is fixed at 1.
    /// </summary>
    private IEnumerator ExpLianLing_longPressSubRun()
    {
        yield return new WaitForSeconds(0.3f);

        while (true)
        {
            int currShowNum = CurrentExpShenLiInputValue;

            int newShowNum = currShowNum - 1;
            if (newShowNum < 1) newShowNum = 1;
            CurrentExpShenLiInputValue = newShowNum;
            XiaoHaoExpValue = newShowNum * DUI_HUAN_LV;
            SetLeftShengLiValue(newShowNum);

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Records the current input for the change check and opens the number keyboard with
    /// ExpCanInputShenLiMaxValue as its maximum.
    /// </summary>
    private void ExpLianLing_clickContentListItemShowKeyBoardUI(GameObject go)
    {
        showCalcUINum = CurrentExpShenLiInputValue;
        int maxInput = ExpCanInputShenLiMaxValue;
        TMTools.OpenNumberKeyBoard(ExpLianLing_KeyBoardUICallBack, m_ExpInputNum, maxInput);
    }

    /// <summary>
    /// Clamps the entered number to the range from 1 to the maximum, plays the effect only when the
    /// value differs from the one recorded before the keyboard opened, then updates the input, the
    /// consumed experience and the top label.
    /// </summary>
    private void ExpLianLing_KeyBoardUICallBack(object sender, DPSelectedItemEventArgs e)
    {
        int newShowNum = (int)e.MyID;
        int maxInput = ExpCanInputShenLiMaxValue;
        int inputValue = newShowNum;
        if (inputValue < 1)
        {
            inputValue = 1;
        }
        else if (inputValue > maxInput)
        {
            inputValue = maxInput;
        }

        if (showCalcUINum != inputValue)
        {
            showSelectItemEffect();
        }

        CurrentExpShenLiInputValue = inputValue;
        XiaoHaoExpValue = inputValue * DUI_HUAN_LV;
        SetLeftShengLiValue(inputValue);
    }

    #endregion

    /// <summary>
    /// 关闭和释放,必须销毁该界面的所有资源,回到最初始的状态
    /// </summary>
    public override void Close()
    {
        if (!m_bIsOpen)
        {
            return;
        }

        GodHeadLianLingManager _manager = GodHeadLianLingManager.Instance;
        if (_manager != null)
        {
            _manager.Destroy();
            _manager = null;
        }

        StopInitAllShowItemIenumer();

        base.Close();
    }
}
