/*
 * Runs a window that levels up one item by consuming other items picked from a bag grid. A static
 * entry point fetches the window instance, opens it and hands it the target item; the window then
 * draws the item's stats and level on the left and fills the bag grid in a coroutine. Clicks on
 * bag icons and on per-quality toggles all go through selectBagCell, which keeps the selected-icon
 * list, the selected-data list, the per-Id consume counts and the pending experience addExp in
 * step. That pending experience drives both preview sliders and the preview level. The level-up
 * button sends the per-Id counts to the server, and the static HandlerUpLvUI later removes the
 * consumed entries and redraws. The working lists are created in InitUI and set to null in Close,
 * so the selection code depends on InitUI having run since the last Close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;

/// <summary>
/// Window logic registered under the E_UIWindows_XingHenUpLevel window type. Level, quality,
/// experience and the selection are cached in fields between calls, so each handler reads the state
/// the previous one left.
/// </summary>
public class XingHenUpLevelUILogic : AldaRix.UIEngine.SelroRel
{
    /// <summary>
    /// Names of child objects in the loaded prefab; InitializeComponent resolves each one to a
    /// widget by this name.
    /// </summary>
    protected const string n_BtnLvUp = "BtnLvUp";
    protected const string n_BtnClearUp = "BtnClearUp";
    protected const string n_CloseBtn = "CloseBtn";

    protected const string n_ElementName = "ElementName";
    protected const string n_NowLv = "NowLv";
    protected const string n_NextLv = "NextLv";

    protected const string n_PropItem = "PropItem";
    protected const string n_MainItem = "MainItem";
    protected const string n_virtualSlider = "virtualSlider";
    protected const string n_Slider = "Slider";
    protected const string n_LvUpRigthGrid = "LvUpRigthGrid";
    protected const string n_BackPackBg = "BackPackBg";
    protected const string n_SpriteJianTou = "SpriteJianTou";
    protected const string n_FullLvSprite = "FullLvSprite";
    protected const string n_ToggleGrid = "ToggleGrid";
    protected const string n_ToggleItemn = "ToggleItem";
    protected const string n_BagGrid = "BagGrid";
    protected const string n_BagItem = "BagItem";
    protected const string n_ContentPanel = "ContentPanel";
    protected const string n_BasicPropGrid = "BasicPropGrid";
    protected const string n_basic_PropItem = "basic_PropItem";
    protected const string n_QiangHuaPropertyTitle = "QiangHuaPropertyTitle";
    protected const string n_QiangHuaPropGrid = "QiangHuaPropGrid";
    protected const string n_qianghua_PropItem = "qianghua_PropItem";
    protected const string n_LvLabel = "LvLabel";
    protected const string n_virtualLvLabel = "virtualLvLabel";
    protected const string n_QualityBg = "QualityBg";
    protected const string n_SliderArea = "SliderArea";

    protected const string n_StateSprite = "StateSprite";

    protected TMButton m_BtnLvUp;
    protected TMButton m_BtnClearUp;
    protected TMButton m_CloseBtn;
    protected UILabel m_ElementName;
    protected GameObject m_MainItem;
    protected TMSlider m_virtualSlider;
    protected TMSlider m_Slider;
    /// <summary>
    /// Text label found under the "StepValue" child of m_Slider; it shows "current+pending/max"
    /// experience.
    /// </summary>
    private UILabel m_sliderValue;
    protected UIGrid m_LvUpRigthGrid;
    protected GameObject m_BackPackBg;
    protected GameObject m_FullLvSprite;
    protected UIGrid m_ToggleGrid;
    protected GameObject m_ToggleItemn;
    protected UIGrid m_BagGrid;
    protected GameObject m_BagItem;
    protected UIScrollView m_BagScrollView;
    protected UIGrid m_BasicPropGrid;
    protected GameObject m_basic_PropItem;
    protected GameObject m_QiangHuaPropertyTitle;
    protected UIGrid m_QiangHuaPropGrid;
    protected GameObject m_qianghua_PropItem;
    protected UILabel m_LvLabel;
    protected UILabel m_virtualLvLabel;
    protected UISprite m_QualityBg;
    protected GameObject m_SliderArea;

    protected GameObject m_StateSprite;

    private Server.Data.GoodsData currentUpLevelGoodsData;//升级的物品
    private long currentLevelExp;//物品的经验
    private long currentLevelMaxExp;//当前经验最大值
    /// <summary>
    /// Total experience the selected items would give. Selecting adds to it, deselecting subtracts
    /// from it with a floor of 0, and UpdateLeftUI resets it to 0.
    /// </summary>
    private long addExp;//预加
    private int currentLevel;//当前等级
    private int currentGoodsQuality;
    private int bagMaxCount;//星痕背包最大容量
    protected List<GameObject> listBagAllItem;//星痕背包格子列表
    /// <summary>
    /// Handle of the running bag-fill coroutine, kept so that a new fill can stop the old one
    /// first.
    /// </summary>
    private IEnumerator ienumerBagAllItem;
    private List<GoodsIcon> listSelectGoodsIcon;//选中的吞噬星痕列表
    private List<Server.Data.GoodsData> listSelectGoodsData;//选中的吞噬星痕列表
    /// <summary>
    /// Maps each selected item's Id to how many units of its stack will be consumed. This is the
    /// payload of the upgrade request, and deselecting reads it back to know how much experience to
    /// subtract.
    /// </summary>
    private Dictionary<long, int> dictSelectGoodsGCount;
    private List<GameObject> listBasicPropItem;//基础属性列表
    private List<GameObject> listQiangHuaPropItem;//强化属性列表

    /// <summary>
    /// Set once an upgrade request is sent, so that closing the window notifies
    /// MingXingShenGongUILogic a single time.
    /// </summary>
    private bool isClickBtnUpLevel = false;//是否点击了升级按钮

    public XingHenUpLevelUILogic()
    {

    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_XingHenUpLevel;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// Marks the window full-screen. A window that is already open is closed first, so a reopen
    /// runs Close's cleanup before the prefab is loaded again.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (this.isOpen())
        {
            this.Close();
        }
        base.Open();
        this.LoadUIByPath(UIConst.UI_XingHenUPLevelPath);
        this.OpenForm();
    }

    /// <summary>
    /// Builds the toggles and creates the working lists once the prefab has finished loading.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        InitUI();
    }

    /// <summary>
    /// A failed load closes the window. Otherwise each widget is resolved by its constant name, and
    /// the three buttons are wired to their click handlers. Every later method reads these fields
    /// without null checks.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }

        m_BtnLvUp = this.GetTMButton(n_BtnLvUp);
        m_BtnClearUp = GetTMButton(n_BtnClearUp);
        m_CloseBtn = this.GetTMButton(n_CloseBtn);
        m_ElementName = this.GetLabel(n_ElementName);
        m_MainItem = this.GetGameObject(n_MainItem);
        m_virtualSlider = this.GetTMSlider(n_virtualSlider);
        m_Slider = this.GetTMSlider(n_Slider);
        m_sliderValue = m_Slider.transform.Find("StepValue").GetComponent<UILabel>();
        m_LvUpRigthGrid = GetGrid(n_LvUpRigthGrid);

        m_BackPackBg = this.GetGameObject(n_BackPackBg);
        m_FullLvSprite = this.GetGameObject(n_FullLvSprite);

        m_ToggleGrid = this.GetGrid(n_ToggleGrid);
        m_ToggleItemn = this.GetGameObject(n_ToggleItemn);

        this.m_BagGrid = this.GetGrid(n_BagGrid);
        this.m_BagItem = this.GetGameObject(n_BagItem);

        this.m_BagScrollView = this.GetUIScrollView(n_ContentPanel);

        this.m_BasicPropGrid = this.GetGrid(n_BasicPropGrid);
        this.m_basic_PropItem = this.GetGameObject(n_basic_PropItem);

        this.m_QiangHuaPropertyTitle = this.GetGameObject(n_QiangHuaPropertyTitle);
        this.m_QiangHuaPropGrid = this.GetGrid(n_QiangHuaPropGrid);
        this.m_qianghua_PropItem = this.GetGameObject(n_qianghua_PropItem);

        this.m_LvLabel = this.GetLabel(n_LvLabel);
        this.m_virtualLvLabel = this.GetLabel(n_virtualLvLabel);
        this.m_QualityBg = this.GetSprite(n_QualityBg);
        this.m_SliderArea = this.GetGameObject(n_SliderArea);

        this.m_StateSprite = this.GetGameObject(n_StateSprite);

        m_BtnLvUp.MouseLeftButtonUp = this.OnBtnLvUpClick;
        this.m_BtnClearUp.MouseLeftButtonUp = this.OnBtnClearUpClick;
        m_CloseBtn.MouseLeftButtonUp = this.OnCloseBtnClick;
    }

    /// <summary>
    /// Reads the bag capacity, then adds one toggle per entry in XingHenTabVO.GetAllPinZhiVo. It
    /// also creates every list and dictionary that Close sets to null.
    /// </summary>
    private void InitUI()
    {
        bagMaxCount = XingHenDataManager.GetXingHenBagMaxCout;
        var _pinZhiVoList = XingHenTabVO.GetAllPinZhiVo();
        if (_pinZhiVoList != null)
        {
            for (int i = 0; i < _pinZhiVoList.Count; i++)
            {
                // Each toggle is a fresh copy of m_ToggleItemn placed under the grid, and its
                // check sprite starts in the prefab's state.
                var _go = NGUITools.AddChild(m_ToggleGrid.gameObject, m_ToggleItemn.gameObject);
                // Stores the VO on the toggle object so that onClickPinZhiToggle can read it back
                // with Global.GetParamOb.
                Global.SetParamOb(_go, _pinZhiVoList[i]);
                var _toggleLabel = _go.GetComponentInChildren<UILabel>();
                // NGUI colour markup wraps the name in the colour returned for the entry's value.
                // That same value is later compared against each bag item's quality.
                _toggleLabel.text = string.Format("[{0}]{1}[-]", GoodsManager.GetGoodsQualityColor(_pinZhiVoList[i].value), _pinZhiVoList[i].Name);
                UIEventListener.Get(_go).onClick = onClickPinZhiToggle;
            }
        }

        // These collections are created only here, and Close sets them to null again.
        listBagAllItem = new List<GameObject>();
        listSelectGoodsIcon = new List<GoodsIcon>();
        listSelectGoodsData = new List<Server.Data.GoodsData>();
        dictSelectGoodsGCount = new Dictionary<long, int>();
        listBasicPropItem = new List<GameObject>();
        listQiangHuaPropItem = new List<GameObject>();
    }

    /// <summary>
    /// Toggling an entry selects or deselects every bag item whose quality matches the toggle's
    /// value, and then refreshes the experience preview.
    /// </summary>
    private void onClickPinZhiToggle(GameObject go)
    {
        // Once the item is at the level cap, nothing can be consumed, so the toggle's state is
        // left unchanged.
        if (this.currentLevel >= XingHenQHLevelUpVO.GetMaxLevel())
        {
            Super.HintMainText(Localization.Get("STR_GAIXINGHENYIMANJI471"));
            return;
        }

        XingHenTabVO _vo = Global.GetParamOb<XingHenTabVO>(go);
        // The toggle's on/off state lives only in whether its "duiGou" sprite is enabled, and
        // clicking flips it.
        bool isS = getPinZhiToggleIsSelect(go);
        var newIsShow = !isS;
        selectPinZhiToggleUI(go, newIsShow);

        // Applies the new state to the matching cells. That call can stop partway through when the
        // level cap is reached, yet the toggle stays flipped.
        updateBagAllCellSelectState(_vo.value, newIsShow);

        m_sliderValue.text = string.Format("{0}/{1}", (this.currentLevelExp + this.addExp), this.currentLevelMaxExp);
        // A maximum of 0 would divide by zero, so the preview bar is set to empty instead.
        if (this.currentLevelMaxExp == 0)
        {
            m_virtualSlider.value = 0.0f;
        }
        else
        {
            m_virtualSlider.value = (float)((this.currentLevelExp + this.addExp) * 1.0 / this.currentLevelMaxExp);
        }

        // Works out the level that the current experience plus addExp would reach. When that level
        // is above currentLevel, the preview level label and the preview stat values are shown.
        var newLevel = XingHenQHLevelUpVO.GetNewLevel(currentLevel, currentGoodsQuality, currentLevelExp, addExp);
        SetIsShowNextLevelUI(newLevel > currentLevel, newLevel);
    }

    /// <summary>
    /// Shows or hides a toggle's check sprite, which is the only record of the toggle's state.
    /// </summary>
    private void selectPinZhiToggleUI(GameObject go, bool isSelect)
    {
        UISprite duiGou = go.transform.Find("duiGou").GetComponent<UISprite>();
        duiGou.enabled = isSelect;
    }

    /// <summary>
    /// Reads a toggle's state back from its check sprite.
    /// </summary>
    private bool getPinZhiToggleIsSelect(GameObject go)
    {
        UISprite duiGou = go.transform.Find("duiGou").GetComponent<UISprite>();
        return duiGou.enabled;
    }

    /// <summary>
    /// 显示星痕背包的所有格子
    /// </summary>
    private void ShowBagAllItem(Action actEnd = null)
    {
        // Stops any earlier fill first, so two coroutines never rewrite the same cells at once.
        stopUpdateBagAllItemCoroutine();
        ienumerBagAllItem = updateBagAllItem(actEnd);
        // The coroutine runs on MainGame._current, so it keeps running independently of this
        // window's own objects.
        MainGame._current.StartCoroutine(ienumerBagAllItem);
    }

    private void stopUpdateBagAllItemCoroutine()
    {
        if (ienumerBagAllItem != null)
        {
            MainGame._current.StopCoroutine(ienumerBagAllItem);
            ienumerBagAllItem = null;
        }
    }

    /// <summary>
    /// Fills exactly bagMaxCount cells. The first cells take the bag items other than the one being
    /// leveled, and the rest are left empty. actEnd runs only after the final 0.2 s delayed scroll
    /// reset.
    /// </summary>
    private IEnumerator updateBagAllItem(Action actEnd = null)
    {
        // The data manager returns the list with the target item excluded and sorted in
        // XingHenSortMode.XingHenUpLevel order. That order decides which item lands in which cell.
        var _listAllGoodsData = XingHenDataManager.GetXingHenGoodsDataListExcludeGoodsData(currentUpLevelGoodsData, XingHenSortMode.XingHenUpLevel);
        // Frames are spread out only when nothing exists yet, or when there are more items than
        // pooled cells. For example, with 25 items and 12 pooled cells, the loop yields at i = 0,
        // 10 and 20. With 5 items and 40 pooled cells, it finishes in one frame.
        bool isCoroutine = (((_listAllGoodsData == null || _listAllGoodsData.Count <= 0) && this.listBagAllItem.Count <= 0) || (_listAllGoodsData != null && _listAllGoodsData.Count > this.listBagAllItem.Count));
        //释放所有Item的显示状态
        ReleaseAllBagItem();
        // All cells are deactivated first. getBagItem then reactivates them in list order, so cell
        // i stays at pool index i across refills.
        for (int i = 0; i < bagMaxCount; i++)
        {
            var goItem = getBagItem();
            goItem.name = "XX_" + i;
            Server.Data.GoodsData _goodsData = null;
            // Indexes past the end of the data list get null, which leaves that cell drawn as
            // empty.
            if (i < _listAllGoodsData.Count)
            {
                _goodsData = _listAllGoodsData[i];
            }
            updateBagItem(goItem, _goodsData);
            // Every tenth cell asks the grid to reposition and waits a frame. The first batch also
            // schedules a scroll reset 0.1 s later.
            if (isCoroutine && i % 10 == 0)
            {
                m_BagGrid.repositionNow = true;
                if (i == 0)
                {
                    UIHelper.DelayInvoke(0.1F, (sender, e) =>
                    {
                        m_BagScrollView.ResetPosition();
                    });
                }
                yield return null;
            }
        }
        m_BagGrid.repositionNow = true;
        // A last reposition and scroll reset run once all cells are in place, and then the
        // completion callback is called.
        UIHelper.DelayInvoke(0.2F, (sender, e) =>
        {
            m_BagScrollView.ResetPosition();
            if (actEnd != null)
            {
                actEnd();
            }
        });
    }

    /// <summary>
    /// Draws one bag cell from goodsData, where null means an empty slot. It also keeps
    /// listSelectGoodsIcon in line with listSelectGoodsData for that cell.
    /// </summary>
    private void updateBagItem(GameObject go, Server.Data.GoodsData goodsData)
    {
        var iconPoint = go.transform.Find("GoodsIconPoint");
        var goodsIcon = go.GetComponentInChildren<GoodsIcon>();
        var boxCollider = go.GetComponent<BoxCollider>();
        if (boxCollider != null)
        {
            // The cell's own collider is enabled only when the cell is empty. A filled cell takes
            // its clicks through the GoodsIcon handlers wired below.
            boxCollider.enabled = goodsData == null;
        }
        if (goodsData == null)//没有物品
        {
            //释放被使用的GoodsIcon
            if (goodsIcon != null)
            {
                // An icon leaving the cell is dropped from the selection and returned to the pool.
                // listSelectGoodsData and addExp are not changed here.
                listSelectGoodsIcon.Remove(goodsIcon);
                goodsIcon.goodsData = null;
                this.ReleaseGoodIcons(goodsIcon);
            }

            __selectBagCellUI(go, false);
        }
        else
        {
            //获取GoodsIcon
            if (goodsIcon == null)
            {
                // An icon is taken from the pool only when the cell has none, and an existing icon
                // is reused.
                goodsIcon = this.GetGoodsIcon();
                goodsIcon.SetIconParent(iconPoint);
            }
            //设置icon对应的路径图片
            goodsIcon.goodsData = goodsData;
            goodsIcon.OnMouseButtonUp = this.onClickBagXingHenIcon;
            goodsIcon.OnLongPress = this.onLongBagXingHenIcon;
            goodsIcon.LongPressDefaultIsRunClickAction = false;

            // Whether the cell counts as selected comes from listSelectGoodsData. This keeps a
            // selection in place across a regrid, even when the item lands on a different icon.
            var isSelected = listSelectGoodsData.Contains(goodsData);
            if (!isSelected)
            {
                listSelectGoodsIcon.Remove(goodsIcon);
            }
            else if (!listSelectGoodsIcon.Contains(goodsIcon))
            {
                listSelectGoodsIcon.Add(goodsIcon);
            }
            __selectBagCellUI(go, isSelected);
        }
    }

    //选择背包所有该品质的星痕
    private void updateBagAllCellSelectState(int pinZhiValue, bool newIsSelect)
    {
        // Collects only the cells that hold an item, whose quality equals pinZhiValue and whose
        // check state differs from the requested one. Cells that are already in the requested
        // state are skipped.
        List<GoodsIcon> _updateBagCellHandlerList = new List<GoodsIcon>();
        for (int i = 0; i < listBagAllItem.Count; i++)
        {
            var go = listBagAllItem[i];
            if (go == null)
                continue;

            //验证是否有物品
            var goodsIcon = go.GetComponentInChildren<GoodsIcon>();
            if (goodsIcon == null)
                continue;
            var goodsData = goodsIcon.goodsData;
            if (goodsData == null)
                continue;
            var goodsQuality = GoodVOLogic.GetGoodsQuality(goodsData.GoodsID);

            if (pinZhiValue == goodsQuality)
            {
                //当前是否选择
                var cellIsSelect = getBagCellIsSelect(go);
                // Skipping cells that already match keeps selectBagCell from adding an item's
                // experience twice.
                if (newIsSelect != cellIsSelect)//不重复添加
                {
                    _updateBagCellHandlerList.Add(goodsIcon);
                }
            }
        }
        //升序
        _updateBagCellHandlerList.Sort((GoodsIcon x, GoodsIcon y) =>
        {
            var xDataServer = x.goodsData;
            var yDataServer = y.goodsData;
            if (xDataServer == null || yDataServer == null)
            {
                return 0;
            }
            // Sorts ascending by the item's total experience plus one unit of TunShiExp. This way
            // cheaper items are selected first, before the level cap stops the loop.
            var xExp = XingHenDataManager.GetGoodsDataTotalExp(xDataServer) + XingHenJiChuVO.GetXingHenJiChuVOById(xDataServer.GoodsID).TunShiExp;
            var yExp = XingHenDataManager.GetGoodsDataTotalExp(yDataServer) + XingHenJiChuVO.GetXingHenJiChuVOById(yDataServer.GoodsID).TunShiExp;
            return (int)(xExp - yExp);
        });
        // Applies the change to each candidate in sorted order. The first refusal means the cap
        // has been reached, so a hint is shown and the rest are skipped.
        for (int j = 0; j < _updateBagCellHandlerList.Count; j++)
        {
            GoodsIcon _goodsIcon = _updateBagCellHandlerList[j];
            // The cell is reached as the icon's parent's parent, which matches how updateBagItem
            // attaches icons under the cell's "GoodsIconPoint".
            var _goItem = _goodsIcon.transform.parent.parent.gameObject;
            int errorCode1;
            bool _isResult1 = selectBagCell(_goItem, newIsSelect, out errorCode1);
            // selectBagCell refuses only when selecting, and only once the cap is already reached.
            // Deselecting never stops the loop.
            if (!_isResult1)
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANJINGYANYIZU472"));
                break;
            }
        }
    }

    /// <summary>
    /// Shows or hides a cell's "DuiGou" check sprite. getBagCellIsSelect reads this same sprite as
    /// the cell's selected state.
    /// </summary>
    private void __selectBagCellUI(GameObject goItem, bool isSelect)
    {
        var duiGou = goItem.transform.Find("DuiGou").GetComponent<UISprite>();
        duiGou.enabled = isSelect;
    }

    /// <summary>
    /// Selects or deselects one cell and updates the three selection collections and addExp
    /// together. It returns false with errorCode -1 when selecting while the preview level is
    /// already at the cap. When a stack is cut short to just reach the cap, it returns true with
    /// errorCode -2. Otherwise it returns true with errorCode 0.
    /// </summary>
    private bool selectBagCell(GameObject goItem, bool isSelect, out int errorCode)
    {
        if (isSelect)
        {
            // Uses the preview level including addExp, not the stored level, so that selection
            // stops as soon as the pending experience would reach the cap.
            var nowNewLevel = XingHenQHLevelUpVO.GetNewLevel(currentLevel, currentGoodsQuality, currentLevelExp, addExp);
            if (nowNewLevel >= XingHenQHLevelUpVO.GetMaxLevel())
            {
                errorCode = -1;
                return false;
            }
        }
        // The check sprite is set before the icon checks below, so a cell without an icon still
        // changes its look.
        __selectBagCellUI(goItem, isSelect);
        var goodsIcon = goItem.GetComponentInChildren<GoodsIcon>();
        if (goodsIcon != null)
        {
            //选择的物品和选择的状态
            if (isSelect)
            {
                // The Contains check stops the same icon from being counted twice.
                if (!listSelectGoodsIcon.Contains(goodsIcon))
                {
                    listSelectGoodsIcon.Add(goodsIcon);
                    var goodsDataServer = goodsIcon.goodsData;
                    if (goodsDataServer != null)
                    {
                        listSelectGoodsData.Add(goodsDataServer);
                        XingHenJiChuVO jichuvo = XingHenJiChuVO.GetXingHenJiChuVOById(goodsDataServer.GoodsID);
                        if (jichuvo != null)
                        {
                            int gCount = goodsDataServer.GCount;
                            // An item is worth its total experience plus TunShiExp once per unit
                            // in its stack. For example, with addExp 100, total 50, TunShiExp 20
                            // and GCount 3, the new value is 100 + 50 + 60 = 210.
                            var _addExp = addExp + XingHenDataManager.GetGoodsDataTotalExp(goodsDataServer) + jichuvo.TunShiExp * gCount;
                            // Only stacks of more than one unit of an experience-type item can be
                            // partly consumed. Any other item is always taken whole.
                            if (goodsDataServer.GCount > 1 && XingHenJiChuVO.IsExpGood(goodsDataServer.GoodsID))
                            {
                                var newLevel = XingHenQHLevelUpVO.GetNewLevel(currentLevel, currentGoodsQuality, currentLevelExp, _addExp);
                                if (newLevel >= XingHenQHLevelUpVO.GetMaxLevel())
                                {
                                    //计算吞噬个数
                                    for (int i = 1; i <= gCount; i++)
                                    {
                                        // Finds the smallest unit count that reaches the cap. With
                                        // the values above, if 100 + 50 + 20·2 = 190 already
                                        // reaches the cap, gCount becomes 2.
                                        var _addExp1 = addExp + XingHenDataManager.GetGoodsDataTotalExp(goodsDataServer) + jichuvo.TunShiExp * i;
                                        var newLevel1 = XingHenQHLevelUpVO.GetNewLevel(currentLevel, currentGoodsQuality, currentLevelExp, _addExp1);
                                        if (newLevel1 >= XingHenQHLevelUpVO.GetMaxLevel())
                                        {
                                            gCount = i;
                                            break;
                                        }
                                    }

                                    // Only the trimmed count's experience is added, and that count
                                    // is recorded for the request, so the server is asked to
                                    // consume just those units.
                                    this.addExp = addExp + XingHenDataManager.GetGoodsDataTotalExp(goodsDataServer) + gCount * jichuvo.TunShiExp;
                                    dictSelectGoodsGCount.Add(goodsDataServer.Id, gCount);
                                    //告诉玩家被吞噬星痕大于满级所需经验
                                    errorCode = -2;
                                    return true;
                                }
                            }

                            // The normal case, where the whole stack is committed to addExp and to
                            // the count map.
                            this.addExp = _addExp;
                            dictSelectGoodsGCount.Add(goodsDataServer.Id, gCount);
                        }
                    }
                }
            }
            else//删除 如果存在
            {
                // Deselection undoes only what was recorded. The stored unit count is read back so
                // that exactly the experience that was added is subtracted.
                if (listSelectGoodsIcon.Contains(goodsIcon))
                {
                    listSelectGoodsIcon.Remove(goodsIcon);
                    var goodsDataServer = goodsIcon.goodsData;
                    if (goodsDataServer != null)
                    {
                        listSelectGoodsData.Remove(goodsDataServer);
                        // Uses the trimmed count from selection, not the stack's current GCount,
                        // so the subtraction matches the earlier addition.
                        var _gCount = dictSelectGoodsGCount[goodsDataServer.Id];
                        dictSelectGoodsGCount.Remove(goodsDataServer.Id);
                        if (_gCount <= 0)
                            _gCount = 0;
                        XingHenJiChuVO jichuvo = XingHenJiChuVO.GetXingHenJiChuVOById(goodsDataServer.GoodsID);
                        if (jichuvo != null)
                        {
                            var _addExp = XingHenDataManager.GetGoodsDataTotalExp(goodsDataServer) + jichuvo.TunShiExp * _gCount;
                            // The result is floored at 0 and an error is logged, so the preview
                            // never shows negative pending experience.
                            addExp -= _addExp;
                            if (addExp < 0)
                            {
                                addExp = 0;
                                UnityEngine.Debug.LogError("不科学，客户端检查代码");
                            }
                        }
                    }
                }
            }
        }
        errorCode = 0;
        return true;
    }

    /// <summary>
    /// Reads a cell's selected state from its check sprite. updateBagItem and selectBagCell keep
    /// that sprite in line with the selection lists.
    /// </summary>
    private bool getBagCellIsSelect(GameObject goItem)
    {
        var duiGou = goItem.transform.Find("DuiGou").GetComponent<UISprite>();
        return duiGou.enabled;
    }

    /// <summary>
    /// Toggles one clicked cell, shows a hint for a refusal or a trimmed stack, and refreshes the
    /// pending experience text, the preview bar and the preview level.
    /// </summary>
    private void onClickBagXingHenIcon(GameObject goodIconGo)
    {
        GoodsIcon goodsIcon = goodIconGo.GetComponent<GoodsIcon>();
        if (goodsIcon == null)
        {
            return;
        }

        // The cell is the icon's parent's parent, as in updateBagAllCellSelectState.
        var goItem = goodIconGo.transform.parent.parent.gameObject;
        var isSelect = getBagCellIsSelect(goItem);
        var newIsSelect = !isSelect;

        int errorCode;
        // A refusal can only come from selecting at the cap. The hint differs depending on whether
        // the stored level or only the preview level is at the cap.
        var result = selectBagCell(goItem, newIsSelect, out errorCode);
        if (!result)
        {
            if (this.currentLevel >= XingHenQHLevelUpVO.GetMaxLevel())
            {
                Super.HintMainText(Localization.Get("STR_GAIXINGHENYIMANJI471"));
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_WUXUGENGDUOJINGYAN473"));
            }
            return;
        }
        else
        {
            // errorCode -2 means the stack was only partly taken so that it would just reach the
            // cap.
            if (errorCode == -2)
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANJINGYANYIZU472"));
            }
        }

        // Same text and preview-bar update as in onClickPinZhiToggle, but without the guard
        // against a maximum of 0.
        m_sliderValue.text = string.Format("{0}/{1}", (this.currentLevelExp + this.addExp), this.currentLevelMaxExp);
        m_virtualSlider.value = (float)((this.currentLevelExp + this.addExp) * 1.0 / this.currentLevelMaxExp);

        var newLevel = XingHenQHLevelUpVO.GetNewLevel(currentLevel, currentGoodsQuality, currentLevelExp, addExp);
        SetIsShowNextLevelUI(newLevel > currentLevel, newLevel);
    }

    /// <summary>
    /// A long press shows the item's tip instead of selecting it. updateBagItem turns off the click
    /// action that a long press would otherwise also run.
    /// </summary>
    private void onLongBagXingHenIcon(GameObject goodIconGo)
    {
        GoodsIcon goodsIcon = goodIconGo.GetComponent<GoodsIcon>();
        if (goodsIcon == null)
        {
            return;
        }

        TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsIcon.goodsData);
    }

    //星痕背包是否有空格子 和物品
    private bool BagIsCanZhengLi()
    {
        if (listBagAllItem.Count <= 0)
        {
            return false;
        }
        // Returns true only when an empty cell comes before a filled cell. For [item, empty, item]
        // the gap is found at index 1 and true is returned at index 2. For [item, item, empty] the
        // result is false.
        var spaceLocationIndex = -1;
        for (int i = 0; i < listBagAllItem.Count; i++)
        {
            var go = listBagAllItem[i];
            var goodsIcon = go.GetComponentInChildren<GoodsIcon>();
            if (goodsIcon == null)
            {
                if (spaceLocationIndex == -1)
                    spaceLocationIndex = i;
            }
            else
            {
                // A filled cell after a recorded gap means that tidying would change the layout.
                if (spaceLocationIndex > -1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Gathers the data of every selected icon, skipping null icons and icons without data. It
    /// returns null rather than an empty list when nothing is selected.
    /// </summary>
    private List<Server.Data.GoodsData> getServerNeedSelectGoodsData()
    {
        if (listSelectGoodsIcon.Count <= 0)
        {
            return null;
        }

        List<Server.Data.GoodsData> result = new List<Server.Data.GoodsData>();
        for (int i = 0; i < listSelectGoodsIcon.Count; i++)
        {
            var goodsIcon = listSelectGoodsIcon[i];
            if (goodsIcon != null)
            {
                Server.Data.GoodsData _goodsDataServer = goodsIcon.goodsData;
                if (_goodsDataServer != null)
                {
                    result.Add(_goodsDataServer);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Removes the first selected icon whose item Id equals dbid from all three selection
    /// structures. It then redraws that cell as empty if the stack has run out, or with the
    /// remaining stack if not. addExp is left alone, because the caller's UpdateLeftUI resets it.
    /// </summary>
    private void destroySelectGoodsIcon(long dbid, int costGCCount)
    {
        if (listSelectGoodsIcon.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < listSelectGoodsIcon.Count; i++)
        {
            var goodsIcon = listSelectGoodsIcon[i];
            if (goodsIcon != null)
            {
                Server.Data.GoodsData _goodsDataServer = goodsIcon.goodsData;
                if (_goodsDataServer != null)
                {
                    // The loop stops right after the removal, so changing listSelectGoodsIcon
                    // inside the for loop shifts no element that is still to be visited.
                    if (_goodsDataServer.Id == dbid)
                    {
                        var goItem = goodsIcon.transform.parent.parent.gameObject;
                        listSelectGoodsIcon.Remove(goodsIcon);
                        listSelectGoodsData.Remove(_goodsDataServer);
                        dictSelectGoodsGCount.Remove(_goodsDataServer.Id);
                        // GCount is read from the same data object the icon holds. A value at or
                        // below 0 is taken as the stack being used up.
                        if (_goodsDataServer.GCount <= 0)
                        {
                            updateBagItem(goItem, null);
                        }
                        else
                        {
                            updateBagItem(goItem, _goodsDataServer);
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies each consumed Id in turn. The id and count lists must be the same length, and
    /// otherwise nothing is done.
    /// </summary>
    private void destroySelectGoodsIcon(List<long> cost_dbids, List<int> cost_gcounts)
    {
        if (listSelectGoodsIcon.Count <= 0)
        {
            return;
        }
        if (cost_gcounts.Count != cost_dbids.Count)
        {
            return;
        }
        for (int i = 0; i < cost_dbids.Count; i++)
        {
            destroySelectGoodsIcon(cost_dbids[i], cost_gcounts[i]);
        }
        // Any selection left after processing the server's list is logged as an error.
        if (listSelectGoodsIcon.Count != 0)
        {
            Debug.LogError("玩家目前还有选择的物品没有被吞噬 看下是否正常");
        }
    }

    /// <summary>
    /// Returns true when some selected item has the given quality and is not an experience-type
    /// item. Experience-type items of that quality are passed over.
    /// </summary>
    private bool getUpLevelGoodsIsHaveQuaGoodsData(int _goodsQuality)
    {
        if (listSelectGoodsIcon.Count <= 0)
        {
            return false;
        }
        for (int i = 0; i < listSelectGoodsIcon.Count; i++)
        {
            var goodsIcon = listSelectGoodsIcon[i];
            if (goodsIcon != null)
            {
                Server.Data.GoodsData _goodsDataServer = goodsIcon.goodsData;
                if (_goodsDataServer != null && GoodVOLogic.GetGoodsQuality(_goodsDataServer.GoodsID) == _goodsQuality)
                {
                    // Experience-type items never count toward this check.
                    if (XingHenJiChuVO.IsExpGood(_goodsDataServer.GoodsID))
                    {
                        continue;
                    }
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first inactive pooled cell after activating it, or creates a new copy of
    /// m_BagItem under the grid and adds it to the pool.
    /// </summary>
    private GameObject getBagItem()
    {
        for (int i = 0; i < listBagAllItem.Count; i++)
        {
            if (!listBagAllItem[i].activeSelf)
            {
                listBagAllItem[i].SetActive(true);
                return listBagAllItem[i];
            }
        }
        // New cells are appended, so the pool's order follows the order in which the cells were
        // created.
        var _go = NGUITools.AddChild(m_BagGrid.gameObject, m_BagItem);
        listBagAllItem.Add(_go);
        return _go;
    }

    /// <summary>
    /// Hides every pooled cell without destroying it, ready for getBagItem to reuse them in order.
    /// </summary>
    private void ReleaseAllBagItem()
    {
        if (listBagAllItem == null || listBagAllItem.Count == 0)
        {
            return;
        }
        for (int i = 0; i < listBagAllItem.Count; i++)
        {
            if (listBagAllItem[i].activeSelf)
            {
                listBagAllItem[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Needs at least one selection. The upgrade request carries the target item and the per-Id
    /// consume counts.
    /// </summary>
    private void OnBtnLvUpClick(GameObject go)
    {
        if (listSelectGoodsIcon.Count <= 0)
        {
            Super.HintMainText(Localization.Get("STR_QINGXUANZEBEITUNSHI474"));
            return;
        }

        // If a selected non-experience item has quality value 4, the request is sent only after
        // the message box is confirmed.
        if (getUpLevelGoodsIsHaveQuaGoodsData(4))
        {
            TMUITool.MessageBox(Localization.Get("STR_DANGQIANSUOYAOTUNSHI475"), go0 =>
            {
                // In this path the flag is set only on confirmation, so cancelling leaves the
                // close handler with nothing to report.
                XingHenDataManager.RequestGalaxyStoneUpgrade(this.currentUpLevelGoodsData, dictSelectGoodsGCount);
                this.isClickBtnUpLevel = true;
            });
        }
        else
        {
            XingHenDataManager.RequestGalaxyStoneUpgrade(this.currentUpLevelGoodsData, dictSelectGoodsGCount);
            this.isClickBtnUpLevel = true;
        }
    }

    /// <summary>
    /// Removes the consumed selections before redrawing the left side. UpdateLeftUI then resets
    /// addExp and recomputes the level and experience from the target item's data.
    /// </summary>
    private void _handlerUpLvUI(List<long> cost_dbids, List<int> cost_gcounts)
    {
        this.destroySelectGoodsIcon(cost_dbids, cost_gcounts);
        this.UpdateLeftUI();
    }

    /// <summary>
    /// Static hook for the upgrade result. It forwards the consumed Ids and counts only to an
    /// instance that is currently open.
    /// </summary>
    public static void HandlerUpLvUI(List<long> cost_dbids, List<int> cost_gcounts)
    {
        var _uiType = AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_XingHenUpLevel;
        // The instance is looked up by window type, and a missing instance or one of another type
        // gives null.
        var _uibase = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)_uiType) as XingHenUpLevelUILogic;
        if (_uibase != null && _uibase.isOpen())
        {
            _uibase._handlerUpLvUI(cost_dbids, cost_gcounts);
        }
    }

    /// <summary>
    /// Tidies the bag only when a gap exists, by refilling it from the sorted data list. Selections
    /// survive because updateBagItem reads them from listSelectGoodsData.
    /// </summary>
    private void OnBtnClearUpClick(GameObject go)
    {
        if (!BagIsCanZhengLi())
        {
            Super.HintMainText(Localization.Get("STR_BEIBAOHENZHENGQIWU476"));
            return;
        }
        // The completion hint runs from the fill's final delayed callback, about 0.2 s after the
        // last cell is placed.
        this.ShowBagAllItem(new Action(clearBagEventFinish));
    }

    /// <summary>
    /// Completion callback for a tidy, passed to ShowBagAllItem by OnBtnClearUpClick.
    /// </summary>
    private void clearBagEventFinish()
    {
        Super.HintMainText(Localization.Get("STR_ZHENGLIWANCHENG477"));
    }

    /// <summary>
    /// Closes first, then notifies the other window at most once per upgrade request, and clears
    /// the flag.
    /// </summary>
    private void OnCloseBtnClick(GameObject go)
    {
        this.Close();
        if (isClickBtnUpLevel)
        {
            MingXingShenGongUILogic.HandlerUpLevelEvent();
            isClickBtnUpLevel = false;
        }
    }

    /// <summary>
    /// Sets the item being leveled. The left side is drawn first, because that resets the level,
    /// quality and addExp that the bag selection logic reads. The bag fill then starts.
    /// </summary>
    public void SetCurrentGoodsData(Server.Data.GoodsData goodsData)
    {
        this.currentUpLevelGoodsData = goodsData;
        this.UpdateLeftUI();
        this.ShowBagAllItem();
    }

    /// <summary>
    /// Redraws the level, title, quality frame, main icon, stat lists and experience bars from
    /// currentUpLevelGoodsData, and resets addExp to 0.
    /// </summary>
    private void UpdateLeftUI()
    {
        int _goodsQuality = 0;
        string _titleStr = string.Empty;
        int level = 0;

        // With no target item, the title is empty and the level and quality fall back to 0.
        if (currentUpLevelGoodsData != null)
        {
            var goodsData = ConfigVO<GoodVO>.Instance.GetData(this.currentUpLevelGoodsData.GoodsID);
            _goodsQuality = goodsData.GoodsQuality;
            _titleStr = goodsData.Title;
            level = this.currentUpLevelGoodsData.Forge_level;
        }
        // These cached values feed every later GetNewLevel call in the selection code.
        this.currentLevel = level;
        this.currentGoodsQuality = _goodsQuality;
        m_ElementName.text = string.Format("{0}", _titleStr);
        m_LvLabel.text = string.Format(Localization.Get("STR_JI1986"), level);
        //设置品质
        SetQualityBg(_goodsQuality);

        // The main icon is created once and then reused, and its decorations are hidden below.
        // Close shows the background and effect root again.
        var goodsIcon = m_MainItem.GetComponentInChildren<GoodsIcon>();
        if (goodsIcon == null)
        {
            goodsIcon = this.GetGoodsIcon();
            goodsIcon.SetIconParent(m_MainItem.transform);
        }

        // Hides the main icon's decorations. Each one is switched off only while it is active.
        goodsIcon.goodsData = this.currentUpLevelGoodsData;
        if (goodsIcon.BindingSprite.gameObject.activeSelf)
        {
            goodsIcon.BindingSprite.gameObject.SetActive(false);
        }
        if (goodsIcon.EnhanceLevel.gameObject.activeSelf)
        {
            goodsIcon.EnhanceLevel.gameObject.SetActive(false);
        }
        if (goodsIcon.BackgroundSprite.gameObject.activeSelf)
        {
            goodsIcon.BackgroundSprite.gameObject.SetActive(false);
        }
        if (goodsIcon.effectRoot.gameObject.activeSelf)
        {
            goodsIcon.effectRoot.gameObject.SetActive(false);
        }
        if (goodsIcon.G_ZhuJiaTxt.gameObject.activeSelf)
        {
            goodsIcon.G_ZhuJiaTxt.gameObject.SetActive(false);
        }
        if (goodsIcon.ZhanLiSprite.gameObject.activeSelf)
        {
            goodsIcon.ZhanLiSprite.gameObject.SetActive(false);
        }

        //左边基础属性
        UpdateBasicPropAllItemUI();

        //左边强化属性
        UpdateQiangHuaPropAllItemUI();

        //经验条
        currentLevelMaxExp = XingHenQHLevelUpVO.GetMaxExpByLevel(level, _goodsQuality);
        // m_Slider shows the stored experience alone. m_virtualSlider below shows stored
        // experience plus addExp as a preview.
        currentLevelExp = currentUpLevelGoodsData.Forge_Exp;
        this.addExp = 0;
        // Guards against division by zero. For example, an experience of 30 with a maximum of 120
        // gives a bar value of 0.25.
        if (currentLevelMaxExp == 0)
        {
            m_Slider.value = 0.0f;
        }
        else
        {
            m_Slider.value = (this.currentLevelExp * 1.0f) / this.currentLevelMaxExp;
        }
        // addExp has just been reset, so the text and the preview bar show only the stored
        // experience here.
        m_sliderValue.text = string.Format("{0}/{1}", (this.currentLevelExp + this.addExp), this.currentLevelMaxExp);
        if (this.currentLevelMaxExp == 0)
        {
            m_virtualSlider.value = 0.0f;
        }
        else
        {
            m_virtualSlider.value = (float)((this.currentLevelExp + this.addExp) * 1.0 / this.currentLevelMaxExp);
        }
        // The preview level equals currentLevel here, so the preview label is hidden. This call
        // also refreshes the preview stat values.
        var newLevel = XingHenQHLevelUpVO.GetNewLevel(currentLevel, currentGoodsQuality, currentLevelExp, addExp);
        SetIsShowNextLevelUI(newLevel > currentLevel, newLevel);

        // At the level cap, the level-up button and the slider area are hidden and the full-level
        // sprite is shown. Below the cap, the opposite applies.
        if (currentLevel >= XingHenQHLevelUpVO.GetMaxLevel())
        {
            m_FullLvSprite.SetActive(true);
            m_BtnLvUp.gameObject.SetActive(false);
            if (m_SliderArea.activeSelf)
            {
                m_SliderArea.SetActive(false);
            }
        }
        else
        {
            m_FullLvSprite.SetActive(false);
            m_BtnLvUp.gameObject.SetActive(true);
            if (!m_SliderArea.activeSelf)
            {
                m_SliderArea.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows one row per base property. Each row shows the stored per-level value multiplied by the
    /// current level.
    /// </summary>
    private void UpdateBasicPropAllItemUI()
    {
        //释放所有的基础属性item
        this.releasedAllBasicPropItem();
        // Rows are taken from the pool in the same order as this collection is enumerated.
        // UpdateBasicPropAllAddUI relies on this when it matches rows to entries.
        var dataList = currentUpLevelGoodsData.Epigraph_BaseProps;
        if (dataList != null && dataList.Count > 0)
        {
            var _iter = dataList.GetEnumerator();
            while (_iter.MoveNext())
            {
                var _item = this.getBasicPropItem();
                XingHenPropertyVO xhProVO = XingHenPropertyVO.GetXingHenPropertyVO((int)_iter.Current.Key);
                int propId = 0;
                if (xhProVO != null)
                {
                    propId = xhProVO.PropID;
                }
                // For example, a per-level value of 5 at level 3 is shown as 15.
                double value = _iter.Current.Value * this.currentLevel;
                this.updateBasicPropertyItemUI(_item, propId, value);
            }
        }
    }

    /// <summary>
    /// Writes the preview value for toLevel into each active row. Active rows are paired in order
    /// with the base property entries.
    /// </summary>
    private void UpdateBasicPropAllAddUI(int toLevel)
    {
        var dataList = currentUpLevelGoodsData.Epigraph_BaseProps;
        if (dataList == null)
        {
            return;
        }
        // The enumerator moves forward only on active rows. The pairing holds because rows are
        // activated in enumeration order by UpdateBasicPropAllItemUI.
        var _iter = dataList.GetEnumerator();
        for (int i = 0; i < listBasicPropItem.Count; i++)
        {
            var _itemGo = listBasicPropItem[i];
            if (_itemGo.activeSelf)
            {
                int propId = 0;
                double value = 0;
                // An active row beyond the entries gets id 0 and value 0.
                if (_iter.MoveNext())
                {
                    XingHenPropertyVO xhProVO = XingHenPropertyVO.GetXingHenPropertyVO((int)_iter.Current.Key);
                    if (xhProVO != null)
                    {
                        propId = xhProVO.PropID;
                    }
                    value = _iter.Current.Value * toLevel;
                }
                this.updateBasicPropertyAddSmallUI(_itemGo, propId, value, toLevel);
            }
        }
    }

    /// <summary>
    /// Returns the first inactive pooled row after activating it, or adds a new row under the grid.
    /// </summary>
    private GameObject getBasicPropItem()
    {
        for (int i = 0; i < listBasicPropItem.Count; i++)
        {
            if (!listBasicPropItem[i].activeSelf)
            {
                listBasicPropItem[i].SetActive(true);
                return listBasicPropItem[i];
            }
        }
        // New rows are activated explicitly, so the template's own active state has no effect.
        GameObject _go = NGUITools.AddChild(m_BasicPropGrid.gameObject, this.m_basic_PropItem);
        _go.SetActive(true);
        this.listBasicPropItem.Add(_go);
        return _go;
    }

    /// <summary>
    /// Hides every base property row so that the next draw can reuse them from the front of the
    /// list.
    /// </summary>
    private void releasedAllBasicPropItem()
    {
        if (listBasicPropItem.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < listBasicPropItem.Count; i++)
        {
            if (listBasicPropItem[i].activeSelf)
            {
                listBasicPropItem[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills one row's name, value and optional element icon. The "NextValue" label is shown only
    /// when toLevelValue is above 0, and the one call here leaves it at 0, so the label starts
    /// hidden.
    /// </summary>
    private void updateBasicPropertyItemUI(GameObject goItem, int id, double value, double toLevelValue = 0)
    {
        string colorStr1 = string.Empty;
        string colorStr2 = string.Empty;
        RoleTipVO.GetPropStrColor(id, out colorStr1, out colorStr2);
        var _proStr1 = string.Format("[{0}]{1}[-]", colorStr1, RoleTipVO.GetNameByID(id));
        string valueLabelStr = string.Empty;
        string toLevelLabelStr = string.Empty;
        // Properties flagged as integers show the truncated value. Other properties are multiplied
        // by 100, passed through Global.CalcuateDouble with 2, and shown with a percent sign.
        if (RoleTipVO.IsInt(id))
        {
            valueLabelStr = string.Format("{0}", (int)value);
            toLevelLabelStr = string.Format("{0}", (int)toLevelValue);
        }
        else
        {
            // The current value and the next-level value use the same format, so the two columns
            // stay comparable.
            valueLabelStr = string.Format("{0}%", Global.CalcuateDouble(value * 100.0, 2));
            toLevelLabelStr = string.Format("{0}%", Global.CalcuateDouble(toLevelValue * 100.0, 2));
        }
        var proStr = goItem.transform.Find("key").GetComponent<UILabel>();
        proStr.text = _proStr1;
        var valueLabel = goItem.transform.Find("CurrentValue").GetComponent<UILabel>();
        valueLabel.text = valueLabelStr;
        var iconSprite = goItem.transform.Find("icon").GetComponent<UISprite>();
        var iconStr = string.Empty;
        if (RoleTipVO.IsShowElementIcon(id, out iconStr))
        {
            iconSprite.gameObject.SetActive(true);
            iconSprite.spriteName = iconStr;
            iconSprite.MakePixelPerfect();
        }
        else
        {
            iconSprite.gameObject.SetActive(false);
        }

        //预加属性
        var toLevelValueTrans = goItem.transform.Find("NextValue");
        // Hides the next-level label when no positive next-level value is given.
        if (toLevelValue > 0)
        {
            toLevelValueTrans.gameObject.SetActive(true);
            var toLevelValueLabel = toLevelValueTrans.GetComponent<UILabel>();
            toLevelValueLabel.text = toLevelLabelStr;
        }
        else
        {
            toLevelValueTrans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Updates only a row's "NextValue" label. It is shown only when toLevel is above currentLevel,
    /// and the formatting rules match updateBasicPropertyItemUI.
    /// </summary>
    private void updateBasicPropertyAddSmallUI(GameObject goItem, int id, double toLevelValue, int toLevel)
    {
        if (goItem == null)
        {
            return;
        }

        //预加属性
        var toLevelValueTrans = goItem.transform.Find("NextValue");
        // A toLevel equal to or below the current level hides the label. Every call from
        // SetIsShowNextLevelUI passes a level that was just computed, so this follows the preview
        // level.
        if (toLevel > currentLevel)
        {
            string colorStr1 = string.Empty;
            string colorStr2 = string.Empty;
            RoleTipVO.GetPropStrColor(id, out colorStr1, out colorStr2);
            var toLevelLabelStr = string.Empty;
            if (RoleTipVO.IsInt(id))
            {
                toLevelLabelStr = string.Format("{0}", (int)toLevelValue);
            }
            else
            {
                toLevelLabelStr = string.Format("{0}%", Global.CalcuateDouble(toLevelValue * 100.0, 2));
            }
            toLevelValueTrans.gameObject.SetActive(true);
            var toLevelValueLabel = toLevelValueTrans.GetComponent<UILabel>();
            toLevelValueLabel.text = toLevelLabelStr;
        }
        else
        {
            toLevelValueTrans.gameObject.SetActive(false);
        }
    }

    //设置左边预加属性
    private void SetIsShowNextLevelUI(bool isShowNextUI, int virtualLevel = 0)
    {
        // The preview level label is shown or hidden, and m_LvLabel is moved, only when the state
        // changes. This stops repeated calls from moving the label again.
        if (isShowNextUI)
        {
            if (!m_virtualLvLabel.gameObject.activeSelf)
            {
                m_virtualLvLabel.gameObject.SetActive(true);
                var _pos = m_LvLabel.transform.localPosition;
                // m_LvLabel moves left to x = -225 while the preview label is shown, and back to
                // -183.4 when the preview label is hidden.
                _pos.x = -225;
                m_LvLabel.transform.localPosition = _pos;
            }
            m_virtualLvLabel.text = string.Format(Localization.Get("STR_JI1986"), virtualLevel);
        }
        else
        {
            if (m_virtualLvLabel.gameObject.activeSelf)
            {
                m_virtualLvLabel.gameObject.SetActive(false);
                var _pos = m_LvLabel.transform.localPosition;
                _pos.x = -183.4F;
                m_LvLabel.transform.localPosition = _pos;
            }
        }
        // Always refreshes the preview stat values, including when the preview level is hidden, so
        // stale values are cleared.
        UpdateBasicPropAllAddUI(virtualLevel);
    }

    /// <summary>
    /// Lists the item's Star_WashProps entries that have been unlocked. The section title is shown
    /// only if at least one entry is listed.
    /// </summary>
    private void UpdateQiangHuaPropAllItemUI()
    {
        //释放所有的强化属性item
        this.releasedAllQiangHuaPropItem();
        // The title starts hidden, so an item without unlocked entries shows no empty section.
        m_QiangHuaPropertyTitle.SetActive(false);
        var dataList = currentUpLevelGoodsData.Star_WashProps;
        if (dataList != null && dataList.Count > 0)
        {
            var isSet = false;
            for (int i = 0; i < dataList.Count; i++)
            {
                // Entry i unlocks at GetActiveLevel(i + 1), which uses a 1-based slot number, and
                // is compared with the item's stored Forge_level.
                var activeLevel = XingHenQHLevelUpVO.GetActiveLevel(i + 1);
                var isActive = currentUpLevelGoodsData.Forge_level >= activeLevel;
                if (isActive)
                {
                    var _item = this.getQiangHuaPropItem();
                    double value = dataList[i].PropValue;
                    XingHenPropertyVO xhProVO = XingHenPropertyVO.GetXingHenPropertyVO(dataList[i].PropID);
                    int propId = 0;
                    if (xhProVO != null)
                    {
                        propId = xhProVO.PropID;
                    }
                    this.updateQiangHuaPropertyItemUI(_item, propId, value, isActive, activeLevel);
                    isSet = true;
                }
            }
            // Asks the grid to lay out the rows only when rows were added.
            if (isSet)
            {
                m_QiangHuaPropertyTitle.SetActive(true);
                m_QiangHuaPropGrid.repositionNow = true;
            }
        }
    }

    /// <summary>
    /// Writes one line of text through a localized format string. The arguments are the colour, the
    /// name, the value (an integer, or scaled by 100 and passed through Global.CalcuateDouble), the
    /// state markup and the unlock level.
    /// </summary>
    private void updateQiangHuaPropertyItemUI(GameObject goItem, int id, double value, bool isActive, int activeLevel)
    {
        var goLabel = goItem.GetComponent<UILabel>();
        string colorStr1 = string.Empty;
        string colorStr2 = string.Empty;
        RoleTipVO.GetPropStrColor(id, out colorStr1, out colorStr2);
        var _activeType = isActive ? "[83f198]" : "[f94f4f]";
        if (RoleTipVO.IsInt(id))
        {
            // The localized string decides where each argument appears. Integer properties and
            // percent properties use different keys.
            goLabel.text = string.Format(Localization.Get("STR_JIJIHUO211"), colorStr1, RoleTipVO.GetNameByID(id), (int)value, _activeType, activeLevel);
        }
        else
        {
            goLabel.text = string.Format(Localization.Get("STR_JIJIHUO212"), colorStr1, RoleTipVO.GetNameByID(id), Global.CalcuateDouble(value * 100.0, 2), _activeType, activeLevel);
        }
    }

    /// <summary>
    /// Same pooling as getBasicPropItem, but with the rows of the strengthened property grid.
    /// </summary>
    private GameObject getQiangHuaPropItem()
    {
        for (int i = 0; i < listQiangHuaPropItem.Count; i++)
        {

            if (!listQiangHuaPropItem[i].activeSelf)
            {
                listQiangHuaPropItem[i].SetActive(true);
                return listQiangHuaPropItem[i];
            }
        }
        GameObject _go = NGUITools.AddChild(m_QiangHuaPropGrid.gameObject, this.m_qianghua_PropItem);
        _go.SetActive(true);
        this.listQiangHuaPropItem.Add(_go);
        return _go;
    }

    /// <summary>
    /// Hides every strengthened property row so that the next draw reuses them from the front of
    /// the list.
    /// </summary>
    private void releasedAllQiangHuaPropItem()
    {
        if (listQiangHuaPropItem.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < listQiangHuaPropItem.Count; i++)
        {
            if (listQiangHuaPropItem[i].activeSelf)
            {
                listQiangHuaPropItem[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets the quality frame sprite for values 0 to 4, where 0 assigns an empty name. Any other
    /// value keeps the sprite that was set last.
    /// </summary>
    private void SetQualityBg(int quality)
    {
        switch (quality)
        {
            case 0: m_QualityBg.spriteName = ""; break;
            case 1: m_QualityBg.spriteName = "PinZhi_Lv"; break;
            case 2: m_QualityBg.spriteName = "PinZhi_Lan"; break;
            case 3: m_QualityBg.spriteName = "PinZhi_Zi"; break;
            case 4: m_QualityBg.spriteName = "PinZhi_Cheng"; break;
            default: break;
        }
    }

    /// <summary>
    /// Restores the icon's default long-press behaviour before the base method returns it to the
    /// pool. updateBagItem had switched that behaviour off for bag icons.
    /// </summary>
    protected override void ReleaseGoodIcons(GoodsIcon icon)
    {
        if (icon == null)
        {
            return;
        }
        icon.LongPressDefaultIsRunClickAction = true;
        base.ReleaseGoodIcons(icon);
    }

    /// <summary>
    /// When the window manages its icons, each one gets the default long-press behaviour back
    /// before the base method releases them all.
    /// </summary>
    protected override void ReleaseGoodIcons()
    {
        if (this.ManagerGoodsIcon)
        {
            GoodsIcon _icon = null;
            for (int i = 0; i < this.ManagerIcons.Count; i++)
            {
                _icon = this.ManagerIcons[i];
                if (_icon != null)
                {
                    _icon.LongPressDefaultIsRunClickAction = true;
                }
            }
        }
        base.ReleaseGoodIcons();
    }

    /// <summary>
    /// Does nothing if the window is not open. Otherwise it restores the main icon's background and
    /// effect root and drops all selection and pool lists. InitUI has to create them again before
    /// they are used.
    /// </summary>
    public override void Close()
    {
        if (!m_bIsOpen)
        {
            return;
        }
        // Undoes part of the hiding done in UpdateLeftUI, while the ZhanLi sprite stays hidden.
        var goodsIcon = m_MainItem.GetComponentInChildren<GoodsIcon>();
        if (goodsIcon != null)
        {
            goodsIcon.BackgroundSprite.gameObject.SetActive(true);
            goodsIcon.effectRoot.gameObject.SetActive(true);
            goodsIcon.ZhanLiSprite.gameObject.SetActive(false);
        }

        // The selection collections are set to null along with the pools. Any handler that runs
        // after Close and before InitUI would find them missing.
        if (listSelectGoodsData != null)
        {
            listSelectGoodsData.Clear();
            listSelectGoodsData = null;
        }
        if (dictSelectGoodsGCount != null)
        {
            dictSelectGoodsGCount.Clear();
            dictSelectGoodsGCount = null;
        }
        if (listSelectGoodsIcon != null)
        {
            listSelectGoodsIcon.Clear();
            listSelectGoodsIcon = null;
        }
        if (listBagAllItem != null)
        {
            listBagAllItem.Clear();
            listBagAllItem = null;
        }
        if (listQiangHuaPropItem != null)
        {
            listQiangHuaPropItem.Clear();
            listQiangHuaPropItem = null;
        }
        if (listBasicPropItem != null)
        {
            listBasicPropItem.Clear();
            listBasicPropItem = null;
        }
        // The base close runs last, after this window's own state has been cleared.
        base.Close();
    }

    /// <summary>
    /// Public entry point. It ignores null, refuses items already at the level cap with a hint,
    /// opens the window if needed, and then hands over the target item.
    /// </summary>
    public static void ShowXingHenUpLevelUI(Server.Data.GoodsData upLevelGoodsData)
    {
        if (upLevelGoodsData == null)
        {
            return;
        }
        // Checks the cap before any window work, so a capped item never opens the window.
        if (upLevelGoodsData.Forge_level >= XingHenQHLevelUpVO.GetMaxLevel())
        {
            Super.HintMainText(Localization.Get("STR_CIXINGHENDANGQIANYI478"));
            return;
        }
        var uiType = AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_XingHenUpLevel;
        var uibase = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)uiType) as XingHenUpLevelUILogic;
        if (uibase != null)
        {
            // The window is opened through TMUITool only when it is closed, so an open window just
            // switches to the new item.
            if (!uibase.isOpen())
            {
                TMUITool.UI(uiType);
            }
            // Runs whether the window was just opened or was already open. It redraws the left
            // side and refills the bag for the new item.
            uibase.SetCurrentGoodsData(upLevelGoodsData);
        }
    }
}
