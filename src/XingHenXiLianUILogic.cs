/*
 * Drives a Unity window that compares an item's saved wash properties with an unsaved result and
 * lets the player request another wash or save it. ShowXingZuoXiLianUI opens the window if needed
 * and calls SetCurrentGoodsData. That method fills the header and costs, then builds leftData from
 * Star_WashProps and rightData from Star_Wash_NotSaveProps. Button handlers check currency and
 * combat, then send requests through XingHenDataManager. The static Handler methods route server
 * replies to the open instance: a wash reply replaces the right side, and a save reply moves right
 * to left. Close clears all cached state and notifies MingXingShenGongUILogic if a save was
 * requested.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic; 
using AldaRix.GameEngine; 
using Server.Data;

public class XingHenXiLianUILogic:SelroRel
{
    #region UI 
    /// <summary>
    /// Child object names that InitializeComponent resolves into the matching m_ fields below; each
    /// string must match a node in the loaded UI prefab.
    /// </summary>
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_BasicPropertyItem = "BasicPropertyItem";
    protected const string n_BtnXiLian = "BtnXiLian";
    protected const string n_BtnSave = "BtnSave";
    protected const string n_QualityBg = "QualityBg";
    protected const string n_ElementName = "ElementName";
    protected const string n_CostGlodNum = "CostGlodNum";
    protected const string n_CostXingChenShaNum = "CostXingChenShaNum";    
    protected const string n_LvLabel = "LvLabel";
    protected const string n_LeftZhDLValue = "LeftZhDLValue";
    protected const string n_RightZhDLValue = "RightZhDLValue";    
    protected const string n_BtnGrid = "BtnGrid";
    protected const string n_LeftShuXingGrid = "LeftShuXingGrid";
    protected const string n_RightShuXingGrid = "RightShuXingGrid";
    protected const string n_CostGrid = "CostGrid";
    protected const string n_RightUI = "RightUI";
    protected const string n_Arrow = "Arrow";
    protected const string n_RightNoneProperty = "RightNoneProperty";
    protected const string n_LeftNoneProperty = "LeftNoneProperty";

    protected TMButton m_CloseBtn;
    protected GameObject m_BasicPropertyItem;
    protected TMButton m_BtnXiLian;
    protected TMButton m_BtnSave;
    protected UISprite m_QualityBg;
    protected UILabel m_ElementName;
    protected UILabel m_CostGlodNum;
    protected UILabel m_CostXingChenShaNum;    
    protected UILabel m_LvLabel;
    protected UILabel m_LeftZhDLValue;
    protected UILabel m_RightZhDLValue;    
    protected UIGrid m_BtnGrid;
    protected UIGrid m_LeftShuXingGrid;
    protected UIGrid m_RightShuXingGrid;
    protected UIGrid m_CostGrid;
    protected GameObject m_RightUI;
    protected GameObject m_Arrow;
    protected UILabel m_RightNoneProperty;
    protected UILabel m_LeftNoneProperty;

    /// <summary>
    /// Pool of property row objects for the left (saved) grid, reused across refreshes by
    /// getPropertyItem and ReleasedPropertyItem; created in initUI and set to null in Close.
    /// </summary>
    private List<GameObject> listLeftAllPropertyItem;
    /// <summary>
    /// Pool of property row objects for the right (unsaved result) grid, managed the same way as
    /// the left pool.
    /// </summary>
    private List<GameObject> listRightAllPropertyItem;

    #endregion

    #region 缓存数据
    /// <summary>
    /// 当前显示的物品数据
    /// </summary>
    private GoodsData currentShowGoodsData;

    /// <summary>
    /// 基础VO数据
    /// </summary>
    private XingHenJiChuVO jichuVo;

    /// <summary>
    /// Display data for the saved properties; its combat value is compared with rightData's to
    /// decide whether to show confirmation boxes.
    /// </summary>
    private ClientXiLianData leftData;
    /// <summary>
    /// Display data for the unsaved wash result, or null when there is none; the save button,
    /// prompt text and button label all depend on whether this is null.
    /// </summary>
    private ClientXiLianData rightData;

    /// <summary>
    /// Set when a save request is sent; Close checks it after base.Close to notify
    /// MingXingShenGongUILogic, then resets it, so the notice fires at most once per
    /// save-then-close.
    /// </summary>
    private bool isClickBtnUpLevel;
    #endregion

    #region 重写父类方法
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_CloseBtn = GetTMButton(n_CloseBtn);
        m_BasicPropertyItem = GetGameObject(n_BasicPropertyItem);
        m_BtnXiLian = GetTMButton(n_BtnXiLian);
        m_BtnSave = GetTMButton(n_BtnSave);
        m_QualityBg = GetSprite(n_QualityBg);
        m_ElementName = GetLabel(n_ElementName);
        m_CostGlodNum = GetLabel(n_CostGlodNum);
        m_CostXingChenShaNum = GetLabel(n_CostXingChenShaNum);
        if (m_CostXingChenShaNum != null)
        {
            UISprite icon_xingChenSha = m_CostXingChenShaNum.transform.Find("XingChenShaicon").GetComponent<UISprite>();
            if (icon_xingChenSha != null)
            {
                icon_xingChenSha.spriteName = UIHelper.GetCurrencyAtlasSpriteName(AldaRix.GameEngine.CostType.GalaxyMoney);
            }
        }
        m_LvLabel = GetLabel(n_LvLabel);
        m_LeftZhDLValue = GetLabel(n_LeftZhDLValue);
        m_RightZhDLValue = GetLabel(n_RightZhDLValue);
        m_BtnGrid = GetGrid(n_BtnGrid);
        m_LeftShuXingGrid = GetGrid(n_LeftShuXingGrid);
        m_RightShuXingGrid = GetGrid(n_RightShuXingGrid);
        m_CostGrid = GetGrid(n_CostGrid);
        m_RightUI = GetGameObject(n_RightUI);
        m_Arrow = GetGameObject(n_Arrow);
        m_RightNoneProperty = GetLabel(n_RightNoneProperty);
        m_LeftNoneProperty = GetLabel(n_LeftNoneProperty);

        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        m_BtnXiLian.MouseLeftButtonUp = OnBtnXiLianClick;
        m_BtnSave.MouseLeftButtonUp = OnBtnSaveClick;
    }

    public override void Open()
    {
        // If the window is already open it is closed first, so the UI is reloaded fresh and
        // Close's cleanup runs before reopening.
        if (isOpen())
            Close();

        base.Open();

        LoadUIByPath(UIConst.UI_XingHenXiLianPath);
        OpenForm();
    }



    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_XingHenXiLian;
    }

    protected override void OnUILoadFinish(bool bSuccess) {
        // Runs after the UI finishes loading, so the pools exist only from that point;
        // SetCurrentGoodsData relies on them being non-null.
        initUI();
    }
    #endregion

    #region private 方法
    /// <summary>
    /// 初始化UI 静态UI
    /// </summary>
    private void initUI() {
        // New empty pools on every load, because Close sets the previous ones to null.
        listLeftAllPropertyItem = new List<GameObject>();
        listRightAllPropertyItem = new List<GameObject>();
    }

    /// <summary>
    /// 设置当前界面需要显示的物品数据
    /// </summary>
    /// <param name="goodsData"></param>
    private void SetCurrentGoodsData(GoodsData goodsData)
    {
        currentShowGoodsData = goodsData;
        // jichuVo is cleared before the early returns, so a null item or an unknown GoodsID leaves
        // no cost data from the previous item, while labels and left or right data keep their old
        // values.
        jichuVo = null;
        if (goodsData == null)
            return;

        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (goodVO == null)
            return;

        // Cost settings for this GoodsID; may be null, in which case both costs show 0 and
        // UpdateBtnTextColor leaves the label colors unchanged.
        jichuVo = XingHenJiChuVO.GetXingHenJiChuVOById(goodsData.GoodsID);
        m_ElementName.text = goodVO.Title;
        
        m_LvLabel.text = string.Format(Localization.Get("STR_JI1986"), goodsData.Forge_level);

        SetQualityBg(goodVO.GoodsQuality);

        // The icon under the quality frame is reused if one is already there; otherwise one is
        // created and parented, so repeated calls do not stack icons.
        GoodsIcon goodsIcon = m_QualityBg.GetComponentInChildren<GoodsIcon>();
        if (goodsIcon == null)
        {
            goodsIcon = GetGoodsIcon(null);
            goodsIcon.SetIconParent(m_QualityBg.transform);
        }

        goodsIcon.goodsData = goodsData;
        // These parts of the shared icon are hidden for this window; Close re-enables the
        // background and effect root and keeps the ZhanLi sprite hidden.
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
        if (goodsIcon.G_ZhuJiaTxt.gameObject.activeSelf) {
            goodsIcon.G_ZhuJiaTxt.gameObject.SetActive(false);
        }
        if (goodsIcon.ZhanLiSprite.gameObject.activeSelf) {
            goodsIcon.ZhanLiSprite.gameObject.SetActive(false);
        }

        if (jichuVo != null)
        {
            m_CostGlodNum.text = string.Format("{0}", jichuVo.MoneyCost);
            m_CostXingChenShaNum.text = string.Format("{0}", jichuVo.XingChenShaCost);
        }
        else {
            m_CostGlodNum.text = string.Format("{0}", 0);
            m_CostXingChenShaNum.text = string.Format("{0}", 0);
        }

        leftData = CreateLeftData();
        UpdateLeftUI(leftData);

        // An item that already has an unsaved result from the server shows it on the right at
        // once; otherwise the right side shows the start prompt.
        if (goodsData.Star_Wash_NotSaveProps != null && goodsData.Star_Wash_NotSaveProps.Count > 0)
        {
            rightData = CreateRightData(goodsData.Star_Wash_NotSaveProps);
        }
        else {
            rightData = null;
        }
        UpdateRightUI(rightData);
        
    }

    private void UpdateLeftUI(ClientXiLianData clientXiLianData)
    {
        // Passing null hides the combat value and the property grid (via their parent objects) and
        // shows the none label with whatever text it already has.
        bool isShowPropertyGrid = (clientXiLianData!=null);
        m_LeftZhDLValue.transform.parent.gameObject.SetActive(isShowPropertyGrid);
        m_LeftShuXingGrid.transform.parent.gameObject.SetActive(isShowPropertyGrid);

        if (isShowPropertyGrid)
        {
            UpdatePropertyUI(m_LeftZhDLValue,m_LeftShuXingGrid,m_LeftNoneProperty,clientXiLianData,listLeftAllPropertyItem);
        }
        else {
            if (!m_LeftNoneProperty.gameObject.activeSelf)
            {
                m_LeftNoneProperty.gameObject.SetActive(true);
            }
        }
    }

    private void UpdateRightUI(ClientXiLianData clientXiLianData){

        // A non-null result shows the combat value and grid, labels the wash button with the
        // continue text, and shows the save button. Null shows the start prompt and the plain wash
        // label.
        bool isShowPropertyGrid = !(clientXiLianData == null);
        m_RightZhDLValue.transform.parent.gameObject.SetActive(isShowPropertyGrid);
        m_RightShuXingGrid.transform.parent.gameObject.SetActive(isShowPropertyGrid);

        if (isShowPropertyGrid)
        {
            UpdatePropertyUI(m_RightZhDLValue,m_RightShuXingGrid,m_RightNoneProperty, clientXiLianData, listRightAllPropertyItem);
        }
        else
        {
            if (!m_RightNoneProperty.gameObject.activeSelf)
            {
                m_RightNoneProperty.gameObject.SetActive(true);
            }
            m_RightNoneProperty.text = Localization.Get("STR_DIANJIANNIUKAISHI479");
        }

        UILabel labelXiLian = m_BtnXiLian.transform.Find("Label").GetComponent<UILabel>();
        if (labelXiLian != null)
        {
            labelXiLian.text = isShowPropertyGrid ? Localization.Get("STR_JIXUXILIAN480") : Localization.Get("STR_XILIAN729");
        }

        // The save button and layout change only when its visibility actually flips, so repeated
        // wash results do not restart the cost-grid move below.
        if (m_BtnSave.gameObject.activeSelf != isShowPropertyGrid)
        {
            m_BtnSave.gameObject.SetActive(isShowPropertyGrid);
            m_BtnGrid.repositionNow = true;

            // The cost grid is hidden while the button grid repositions; after 0.1 seconds it is
            // moved to the wash button's world position, raised 12.1 local units, and shown again,
            // so it follows the button wherever the layout put it.
            m_CostGrid.gameObject.SetActive(false);
            UIHelper.DelayInvoke(0.1f, delegate(System.Object sender, EventArgs e)
            {
                m_CostGrid.transform.position = m_BtnXiLian.transform.position;
                m_CostGrid.transform.localPosition = m_CostGrid.transform.localPosition + new Vector3(0, 12.1f, 0);
                m_CostGrid.gameObject.SetActive(true);
            });
        }
        UpdateBtnTextColor();
    }

    /// <summary>
    /// Fills one side: writes combat, returns all pooled rows, then takes one row per entry. A null
    /// or empty ListAddValue shows the no-property text instead of rows.
    /// </summary>
    private void UpdatePropertyUI(UILabel zhDLValue,UIGrid shuXingGrid,UILabel nonePropertyLabel,ClientXiLianData clientXiLianData,List<GameObject> listTemp){

        if(clientXiLianData == null)
            return;

        if (zhDLValue != null)
        {
            zhDLValue.text = string.Format("{0}", clientXiLianData.combat);
        }

        // All rows are deactivated and blanked first, so a shorter list leaves no leftover rows
        // from a longer one.
        ReleasedPropertyItem(listTemp);

        List<ClientXiLianItemData> list = clientXiLianData.ListAddValue;
        if (list != null && list.Count > 0)
        {
            if (nonePropertyLabel.gameObject.activeSelf)
            {
                nonePropertyLabel.gameObject.SetActive(false);
            }

            UIScrollView uiScrollView = shuXingGrid.transform.parent.GetComponent<UIScrollView>();

            // Rows are stacked downward by the grid's cell height; with cellHeight 40, three rows
            // sit at y 0, -40 and -80 before repositionNow lets the grid lay them out.
            int cellHeight = 0;
            for (int i = 0; i < list.Count; i++)
            {
                GameObject itemGo = getPropertyItem(listTemp, shuXingGrid.transform);
                itemGo.transform.localPosition = new Vector3(0, cellHeight, 0);

                Transform transform_addName = itemGo.transform.Find("AddName");
                // The name label gets a drag component bound to the parent scroll view, so
                // dragging on a row scrolls the list; AddMissingComponent avoids duplicates on
                // reused rows.
                NGUITools.AddMissingComponent<UIDragScrollView>(transform_addName.gameObject).scrollView = uiScrollView;
                
                cellHeight -= (int)shuXingGrid.cellHeight;
                UpdatePropertyItemUI(itemGo, list[i]);
            }
            shuXingGrid.repositionNow = true;
            if (uiScrollView != null)
            {
                // After the rows change, the scroll view is returned to its start position so a
                // new result is not shown part-way scrolled.
                uiScrollView.ResetPosition();
            }
        }
        else {
            if (!nonePropertyLabel.gameObject.activeSelf)
            {
                nonePropertyLabel.gameObject.SetActive(true);
            }
            nonePropertyLabel.text = Localization.Get("STR_WUQIANGHUASHUXING115");
        }
    }

    /// <summary>
    /// 更新 item 属性
    /// </summary>
    /// <param name="itemGo"></param>
    /// <param name="data"></param>
    private void UpdatePropertyItemUI(GameObject itemGo, ClientXiLianItemData data) {
        // The row's name, icon and colors come from the RoleTipVO for propertyID; both name and
        // value use the inactive color returned by GetPropColor.
        RoleTipVO roleVo = ConfigVO<RoleTipVO>.Instance.GetData(data.propertyID);
        Color activeColor;
        Color disActiveColor;
        RoleTipVO.GetPropColor(roleVo.ID, out activeColor, out disActiveColor);

        UISprite icon_sprite = itemGo.transform.Find("icon").GetComponent<UISprite>();
        string element_sprite_name;
        if (RoleTipVO.IsShowElementIcon(roleVo.ID, out element_sprite_name))
        {
            icon_sprite.gameObject.SetActive(true);
            icon_sprite.spriteName = element_sprite_name;
            icon_sprite.MakePixelPerfect();
        }
        else
        {
            icon_sprite.gameObject.SetActive(false);
        }

        UILabel addNameLabel = itemGo.transform.Find("AddName").GetComponent<UILabel>();
        if (addNameLabel != null)
        {
            addNameLabel.text = roleVo.Name;
            addNameLabel.color = disActiveColor;
        }
        
        UILabel addValueLabel = itemGo.transform.Find("AddValue").GetComponent<UILabel>();
        if (addValueLabel != null)
        {
            // Integer properties truncate the value, so 12.7 shows as "+12"; other properties are
            // scaled by 100 first, so 0.053 becomes 5.3 before Global.CalcuateDouble formats it
            // and a % is added.
            if (RoleTipVO.IsInt(roleVo))
            {
                addValueLabel.text = string.Format("+{0}", (int)data.addValue);
            }
            else {
                addValueLabel.text = string.Format("+{0}%", Global.CalcuateDouble((data.addValue * 100), 1, false));
            }
            addValueLabel.color = disActiveColor;
        }

        UILabel levelActiveLabel = itemGo.transform.Find("levelActive").GetComponent<UILabel>();
        if (levelActiveLabel != null)
        {
            levelActiveLabel.text = string.Format(Localization.Get("STR_JIJIHUO481"), data.activeLevel);
            // The level label takes one color when the item's Forge_level has reached the row's
            // activeLevel and another when it has not; with Forge_level 5, a row needing 6 gets
            // the second color.
            if (currentShowGoodsData.Forge_level >= data.activeLevel)
            {
                levelActiveLabel.color = TMUITool.HexToColorEx(0x83F198);
            }
            else {
                levelActiveLabel.color = TMUITool.HexToColorEx(0xF94F4F);
            }
        }
    }

    /// <summary>
    /// Returns the first inactive pooled row, reset to zero position and rotation and unit scale,
    /// or clones m_BasicPropertyItem under the grid and adds it to the pool. The pool therefore
    /// grows to the largest row count shown so far and never shrinks while open.
    /// </summary>
    private GameObject getPropertyItem(List<GameObject> listTemp, Transform transParent) {
        for (int i = 0; i < listTemp.Count; i++)
        {
            if (!listTemp[i].activeSelf) {
                listTemp[i].SetActive(true);

                listTemp[i].transform.localPosition = Vector3.zero;
                listTemp[i].transform.localEulerAngles = Vector3.zero;
                listTemp[i].transform.localScale = Vector3.one;
                return listTemp[i];
            }
        }

        GameObject go = NGUITools.AddChild(transParent.gameObject, m_BasicPropertyItem);
        go.SetActive(true);
        listTemp.Add(go);
        return go;
    }

    /// <summary>
    /// Returns every row to the pool by deactivating it and clearing its three text labels; the row
    /// objects are kept for reuse.
    /// </summary>
    private void ReleasedPropertyItem(List<GameObject> listTemp) {
        for (int i = 0; i < listTemp.Count; i++)
        {
            GameObject itemGo = listTemp[i];
            itemGo.SetActive(false);

            UILabel addNameLabel = itemGo.transform.Find("AddName").GetComponent<UILabel>();
            if (addNameLabel != null)
            {
                addNameLabel.text = string.Empty;
            }

            UILabel addValueLabel = itemGo.transform.Find("AddValue").GetComponent<UILabel>();
            if (addValueLabel != null)
            {
                addValueLabel.text = string.Empty;
            }

            UILabel levelActiveLabel = itemGo.transform.Find("levelActive").GetComponent<UILabel>();
            if (levelActiveLabel != null)
            {
                levelActiveLabel.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Colors each cost label white when the player can pay and red otherwise. For example, a
    /// MoneyCost of 1000 with Money1 of 800 turns the gold label red. Money defaults to 0 when no
    /// role data is loaded.
    /// </summary>
    private void UpdateBtnTextColor() {
        if (jichuVo != null)
        {
            long role_money = 0;
            if (Global.Data != null && Global.Data.roleData != null)
            {
                role_money = Global.Data.roleData.Money1;
            }

            if (jichuVo.MoneyCost <= role_money)
            {
                m_CostGlodNum.color = Color.white;
            }
            else {
                m_CostGlodNum.color = Color.red;
            }

            // The second cost is compared with the amount returned for cost type 137, the same
            // check OnBtnXiLianClick uses before sending a request.
            if (jichuVo.XingChenShaCost <= Global.GetRoleOwnNumByCostType(137))
            {
                m_CostXingChenShaNum.color = Color.white;
            }
            else {
                m_CostXingChenShaNum.color = Color.red;
            }
        }
    }

    /// <summary>
    /// 创建左侧数据
    /// </summary>
    /// <returns></returns>
    private ClientXiLianData CreateLeftData() {
        ClientXiLianData sData = new ClientXiLianData();
        sData.combat = (int)XingHenDataManager.CalcQiangHuaPropertyCombat(currentShowGoodsData.Star_WashProps);
        
        List<ExtPropData> propDatas = currentShowGoodsData.Star_WashProps;
        if (propDatas != null)
        {
            List<ClientXiLianItemData> clientXiLianItemDatas = new List<ClientXiLianItemData>();
            for (int i = 0; i < propDatas.Count; i++)
            {
                ClientXiLianItemData itemData = new ClientXiLianItemData();
                // Rows are matched to slots by position: the property at index i uses the
                // activation level of slot i + 1, so three properties use slots 1, 2 and 3.
                itemData.activeLevel = XingHenQHLevelUpVO.GetActiveLevel(i + 1);

                XingHenPropertyVO xingHenPropertyVO = XingHenPropertyVO.GetXingHenPropertyVO(propDatas[i].PropID);
                // A PropID with no XingHenPropertyVO entry gets propertyID 0 instead of failing
                // here.
                int xuanxingPropertyId = 0;
                if (xingHenPropertyVO != null)
                {
                    xuanxingPropertyId = xingHenPropertyVO.PropID;
                }

                itemData.propertyID = xuanxingPropertyId;
                itemData.addValue = propDatas[i].PropValue;

                clientXiLianItemDatas.Add(itemData);
            }
            sData.ListAddValue = clientXiLianItemDatas;
        }
        
        return sData;
    }

    /// <summary>
    /// 创建右侧数据
    /// </summary>
    /// <returns></returns>
    private ClientXiLianData CreateRightData(List<ExtPropData> wash_props) {
        ClientXiLianData sData = new ClientXiLianData();
        sData.combat = (int)XingHenDataManager.CalcQiangHuaPropertyCombat(wash_props);

        if (wash_props != null)
        {
            List<ClientXiLianItemData> clientXiLianItemDatas = new List<ClientXiLianItemData>();
            for (int i = 0; i < wash_props.Count; i++)
            {
                ClientXiLianItemData itemData = new ClientXiLianItemData();
                itemData.activeLevel = XingHenQHLevelUpVO.GetActiveLevel(i + 1);

                XingHenPropertyVO xingHenPropertyVO = XingHenPropertyVO.GetXingHenPropertyVO(wash_props[i].PropID);
                int xuanxingPropertyId = 0;
                if (xingHenPropertyVO != null) {
                    xuanxingPropertyId = xingHenPropertyVO.PropID;    
                }
                
                itemData.propertyID = xuanxingPropertyId;
                itemData.addValue = wash_props[i].PropValue;

                clientXiLianItemDatas.Add(itemData);
            }
            sData.ListAddValue = clientXiLianItemDatas;
        }

        return sData;
    }

    /// <summary>
    /// Quality 0 clears the frame sprite and 1 to 4 each pick a named sprite; any other value
    /// leaves the previous item's frame unchanged.
    /// </summary>
    private void SetQualityBg(int quality) {
        switch (quality)
        {
            case 0:
                m_QualityBg.spriteName = string.Empty;
                break;
            case 1:
                m_QualityBg.spriteName = "PinZhi_Lv";
                break;
            case 2:
                m_QualityBg.spriteName = "PinZhi_Lan";
                break;
            case 3:
                m_QualityBg.spriteName = "PinZhi_Zi";
                break;
            case 4:
                m_QualityBg.spriteName = "PinZhi_Cheng";
                break;
            default:
                break;
        }
    }
    #endregion

    #region UI事件处理
    private void OnCloseBtnClick(GameObject go) {
        //当前属性战力增加，则弹框提示
        if (leftData != null && rightData != null && rightData.combat > leftData.combat)
        {
            TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_XING_HEN_XI_LIAN_EXIT_DES"), delegate(GameObject s2) {
                Close();
            }, null, "", "", true, -1, null);
        }
        else
        {
            Close();
        }
        
    }

    private void OnBtnXiLianClick(GameObject go) {
        // Checks run in order: the second currency first (a hint text), then gold (opens the gold
        // guide window). Each check is skipped when jichuVo is null, so an item with no cost data
        // can still be washed.
        if (jichuVo != null && jichuVo.XingChenShaCost > Global.GetRoleOwnNumByCostType(137))
        {
            Super.HintMainText(Localization.Get("STR_XINGCHENSHABUZUQING482"));
            return;
        }

        long role_money = 0;
        if (Global.Data != null && Global.Data.roleData != null)
        {
            role_money = Global.Data.roleData.Money1;
        }
        if (jichuVo != null && jichuVo.MoneyCost > role_money)
        {
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
            return;
        }

        // A new wash would replace a better unsaved result, so a confirmation box appears. The
        // request is sent only from the callback in the box's third argument; the second argument
        // is null.
        if (leftData != null && rightData != null && rightData.combat > leftData.combat)
        {
            TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_XING_HEN_XI_LIAN_ADD_DES"), null, 
                delegate(GameObject s2) {  
                    handlerXiLianEvent(); 
                },
                TMUITool.GetStringByLocalization("STR_XING_HEN_XI_LIAN_RIGHT_BTN_TEXT"),
                TMUITool.GetStringByLocalization("STR_XING_HEN_XI_LIAN_LEFT_BTN_TEXT"), 
                false, -1, null);
        }
        else {
            handlerXiLianEvent();
        }
    }

    /// <summary>
    /// Sends a wash request for the current item's database Id; the result arrives later through
    /// HandlerGalaxyStoneWashUI.
    /// </summary>
    private void handlerXiLianEvent() {
        if (currentShowGoodsData == null)
        {
            Debug.LogError("数据不对，客户端检查代码");
            return;
        }

        XingHenDataManager.RequestGalaxyStoneWash(currentShowGoodsData.Id);
    }

    /// <summary>
    /// 刷新洗练界面
    /// </summary>
    /// <param name="proto"></param>
    public static void HandlerGalaxyStoneWashUI(GalaxyStoneWashResultProto proto)
    {
        E_UIWindows_Type windowsType = E_UIWindows_Type.E_UIWindows_XingHenXiLian;
        XingHenXiLianUILogic xingHen = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)windowsType) as XingHenXiLianUILogic;
        if (xingHen != null && xingHen.isOpen())
        {
            xingHen._handlerGalaxyStoneWashUI(proto);
        }
    }

    private void _handlerGalaxyStoneWashUI(GalaxyStoneWashResultProto proto) {
        // Replies for an item other than the one shown are ignored, which keeps a late reply from
        // overwriting another item's display.
        if (currentShowGoodsData == null || proto == null || proto.dbid != currentShowGoodsData.Id)
        {
            return;
        }

        rightData = CreateRightData(proto.wash_props);
        UpdateRightUI(rightData);
        PlayEffect();
    }

    /// <summary>
    /// 播放洗炼属性，成功后播放特效
    /// </summary>
    private void PlayEffect()
    {
        Transform parent = m_LeftZhDLValue.transform.parent;
        GameObject effect = null;
        if (parent.childCount <= 1)
        {
            UnityEngine.Object effectObj = Resources.Load("UITeXiao/Prefabs_new/XingHenXiLian/XingHenXiLian_effect");
            effect = UnityEngine.Object.Instantiate(effectObj) as GameObject;
            if (effect != null)
            {
                effect.name = "XingHenXiLian_effect";
                effect.transform.parent = parent.transform;
                effect.transform.localPosition = new Vector3(235f, -2.31f, 0f);
                effect.transform.localScale = Vector3.one;
                effect.transform.localEulerAngles = Vector3.zero;
                Global.AddTMUIRenderWidgets(effect, TMUIRendererQueue.Overlay);
            }
        }
        else
        {
            effect = parent.Find("XingHenXiLian_effect").gameObject;
        }
        if (effect != null)
        {
            effect.SetActive(false);
            effect.SetActive(true);
        }
    }

    private void OnBtnSaveClick(GameObject go) {
        // Saving does nothing unless both sides exist. A result weaker than the saved one (e.g.
        // 450 against 500) asks for confirmation; an equal or higher one saves at once.
        if (leftData != null && rightData != null)
        {
            if (rightData.combat < leftData.combat)
            {
                MsgBoxUILogic m = null;
                    m = TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_XING_HEN_SAVE_REMOVE_DES"), null,
                                               delegate(GameObject s2) {  
                                                    handlerSaveEvent();
                                                 },
                                               TMUITool.GetStringByLocalization("STR_XING_HEN_SAVE_RIGHT_BTN_TEXT"),
                                               TMUITool.GetStringByLocalization("STR_XING_HEN_SAVE_LEFT_BTN_TEXT"),
                                               false, -1, null);
            }
            else {
                handlerSaveEvent();
            }
        }
    }

    /// <summary>
    /// Sends the save request and sets the flag that makes Close notify MingXingShenGongUILogic;
    /// the display changes only when HandlerGalaxyWashSaveUI receives the reply.
    /// </summary>
    private void handlerSaveEvent() {
        if (currentShowGoodsData == null)
        {
            Debug.LogError("数据不对，客户端检查代码");
            return;
        }

        XingHenDataManager.RequestGalaxyWashSave(currentShowGoodsData.Id);
        isClickBtnUpLevel = true;// 点击保存按钮
    }

    /// <summary>
    /// 刷新保存数据之后的界面
    /// </summary>
    /// <param name="data"></param>
    public static void HandlerGalaxyWashSaveUI(GalaxyStoneWashResultSaveProto data)
    {
        E_UIWindows_Type windowsType = E_UIWindows_Type.E_UIWindows_XingHenXiLian;
        XingHenXiLianUILogic xingHen = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)windowsType) as XingHenXiLianUILogic;
        if (xingHen != null && xingHen.isOpen())
        {
            xingHen._handlerGalaxyWashSaveUI(data);
        }
    }

    /// <summary>
    /// 处理保存星魂洗练之后的逻辑
    /// </summary>
    /// <param name="data"></param>
    private void _handlerGalaxyWashSaveUI(GalaxyStoneWashResultSaveProto data) {
        if (data == null || currentShowGoodsData == null || data.dbid != currentShowGoodsData.Id)
        {
            return;
        }

        leftData = rightData;
        UpdateLeftUI(leftData);

        rightData = null;
        UpdateRightUI(rightData);
    }

    /// <summary>
    /// Restores the shared goods icon parts hidden by SetCurrentGoodsData, drops the pools and
    /// cached data, then closes. The notification runs after base.Close, so the other window reacts
    /// only once this one is shut.
    /// </summary>
    public override void Close() {
        if (!m_bIsOpen)
        {
            return;
        }

        GoodsIcon goodsIcon = m_QualityBg.GetComponentInChildren<GoodsIcon>();
        if (goodsIcon != null)
        {
            goodsIcon.BackgroundSprite.gameObject.SetActive(true);
            goodsIcon.effectRoot.gameObject.SetActive(true);
            goodsIcon.ZhanLiSprite.gameObject.SetActive(false);
        }

        if (listLeftAllPropertyItem != null)
        {
            listLeftAllPropertyItem.Clear();
            listLeftAllPropertyItem = null;
        }

        if (listRightAllPropertyItem != null)
        {
            listRightAllPropertyItem.Clear();
            listRightAllPropertyItem = null;
        }

        currentShowGoodsData = null;
        jichuVo = null;
        leftData = null;
        rightData = null;

        base.Close();

        if (isClickBtnUpLevel)
        {
            MingXingShenGongUILogic.HandlerGoodXiLianEvent();
            isClickBtnUpLevel = false;
        }
    }

    /// <summary>
    /// 显示 星魂洗炼界面
    /// </summary>
    /// <param name="goodsData"></param>
    public static void ShowXingZuoXiLianUI(GoodsData goodsData) {
        E_UIWindows_Type windowsType = E_UIWindows_Type.E_UIWindows_XingHenXiLian;
        XingHenXiLianUILogic xingHenXiLianUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)windowsType) as XingHenXiLianUILogic;
        if (xingHenXiLianUILogic != null)
        {
            if (!xingHenXiLianUILogic.isOpen())
            {
                TMUITool.UI(windowsType, true, false, true, true);
            }

            xingHenXiLianUILogic.SetCurrentGoodsData(goodsData);
        }
    }

    #endregion
}

/// <summary>
/// 洗练界面需要用到的数据
/// </summary>
public class ClientXiLianData {
    /// <summary>
    /// Combat value for one side, truncated to int from
    /// XingHenDataManager.CalcQiangHuaPropertyCombat.
    /// </summary>
    public int combat;
    /// <summary>
    /// One entry per property in list order; null when the source list was null.
    /// </summary>
    public List<ClientXiLianItemData> ListAddValue;
}

/// <summary>
/// 洗练界面需要用到的属性数据
/// </summary>
public class ClientXiLianItemData {
    /// <summary>
    /// RoleTipVO id used for the row's name, icon and colors; 0 when the wash property had no
    /// XingHenPropertyVO.
    /// </summary>
    public int propertyID;
    /// <summary>
    /// Raw property value; shown as a truncated integer or scaled by 100 as a percentage, depending
    /// on RoleTipVO.IsInt.
    /// </summary>
    public double addValue;
    /// <summary>
    /// Forge level at which this slot activates, taken from the row's position in the list.
    /// </summary>
    public int activeLevel;
}
