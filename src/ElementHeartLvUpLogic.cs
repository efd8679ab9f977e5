/*
 * Drives a window that levels up one element-heart item by consuming other items the player ticks
 * in a material grid. SetLeftUIDate fills the left panel from the item being leveled and rebuilds
 * the grid. Ticking items by hand or with the quality toggles shows or hides each icon's
 * SelectSprite, and that visibility is the only record of the selection. GetAllSelectDBID and
 * GetAllSelectExp read the selection back. SetVirualData turns it into a projected level and
 * property preview, and the level-up button sends the selected ids. The server's reply arrives
 * through the socket observer, and ClearQiangHuaRight then updates the role's item counts and
 * clears spent slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.Common;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;

public class ElementHeartLvUpLogic :SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the answer to strengthening reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The whole byte buffer of each strengthening reply is deserialized and passed straight to
        // ClearQiangHuaRight. This only happens while the observer is registered.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ELEMENTQIANGHUA, e => ClearQiangHuaRight(DataHelperEx.BytesToObject<ElementHeartCultivateRes>(e.bytesData, 0, e.bytesData.Length)));
    }

    /// <summary>
    /// Names of child widgets looked up in InitializeComponent. n_SpriteJianTou is also searched
    /// for inside each property row.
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
    protected const string n_QhToggleGreen = "QhToggleGreen";
    protected const string n_QhToggleBlue = "QhToggleBlue";
    protected const string n_QhTogglePurple = "QhTogglePurple";
    protected const string n_QhToggleOrange = "QhToggleOrange";
    protected const string n_PropGrid = "PropGrid";
    protected const string n_LvLabel = "LvLabel";
    protected const string n_QualityBg = "QualityBg";
    protected const string n_SliderArea = "SliderArea";
    protected const string n_StateSprite = "StateSprite";

    protected TMButton m_BtnLvUp;
    protected TMButton m_BtnClearUp;
    protected TMButton m_CloseBtn;
    protected UILabel m_ElementName;
    protected UILabel m_NowLv;
    protected UILabel m_NextLv;
    protected GameObject m_PropItem;
    protected GameObject m_MainItem;
    protected TMSlider m_virtualSlider;
    protected TMSlider m_Slider;
    protected UIGrid m_LvUpRigthGrid;
    protected GameObject m_BackPackBg;
    protected GameObject m_SpriteJianTou;
    protected GameObject m_FullLvSprite;
    protected UIToggle m_QhToggleGreen;
    protected UIToggle m_QhToggleBlue;
    protected UIToggle m_QhTogglePurple;
    protected UIToggle m_QhToggleOrange;
    protected UIGrid m_PropGrid;
    protected UILabel m_LvLabel;
    protected UISprite m_QualityBg;
    protected GameObject m_SliderArea;
    protected GameObject m_StateSprite;

    /// <summary>
    /// Material grid, rebuilt on every SetLeftUIDate. Its ItemClass slots hold each material's
    /// goodsData, icon and background.
    /// </summary>
    private BackPackClass QiangHuaBackPack;
    /// <summary>
    /// True when the current selection would bring the item to the table's top level. SetVirualData
    /// and SetMaxLevelUI set it, and InitializeComponent resets it. While it is true, the quality
    /// toggles refuse to tick more items and the level-up button asks for confirmation on overflow.
    /// </summary>
    public bool IsLvMax = false;
    /// <summary>
    /// The item being leveled. SetLeftUIDate replaces it.
    /// </summary>
    public Server.Data.GoodsData nowGoodsData = new Server.Data.GoodsData();
    private float nowAllExp = 0;
    /// <summary>
    /// Summed exp of the selected materials, cached by the last SetVirualData.
    /// </summary>
    private long nowSelectExp = 0;
    /// <summary>
    /// Written only as a side effect of GetAllSelectDBID, so it describes the selection at the time
    /// of the last call.
    /// </summary>
    private bool hasHightQuality = false;
    /// <summary>
    /// When true, icons taken out of slots go back to GoodIconManager. Otherwise the slot's first
    /// child object is destroyed.
    /// </summary>
    private bool isUseCacheHandleBackPack = false;
    /// <summary>
    /// Set by SetVirualData when current plus selected exp exceeds what the current level requires.
    /// </summary>
    private bool isOverflowExp = false;

    /// <summary>
    /// Confirmation box kept so that Close can dismiss it if it is still open.
    /// </summary>
    private MsgBoxUILogic _msgBoxUILogic;

    #region  UI相关

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ElementHeartLvUp;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // An already open window is closed first, so opening again always starts from a fresh
        // load.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_ElEMENTHEARTLVUP_PTAH);
        OpenForm();
        // A system parameter of zero or less selects the pooled icon path. Any positive value
        // makes slot icons be destroyed instead.
        isUseCacheHandleBackPack = ConfigSystemParam.GetSystemParamIntNumByName("ElementHeartLvBackPackIsDisableCache") <= 0;
    }

    
    protected override void OnUILoadFinish(bool bSuccess)
    {
        
    }

    public override void Close()
    {
        base.Close();
        // Dismisses a pending confirmation so its callback cannot fire after the window is gone.
        if (_msgBoxUILogic != null && _msgBoxUILogic.bIsOpen)
            _msgBoxUILogic.Close();
        _msgBoxUILogic = null;
    }

    /// <summary>
    /// On a failed load the window closes without binding anything. Otherwise it resolves every
    /// widget by name and wires the buttons and toggles. Green uses its own handler because it
    /// covers qualities 0 and 1; the other three share QhToggleQuality_Click.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_BtnLvUp = GetTMButton(n_BtnLvUp);
        m_BtnClearUp = GetTMButton(n_BtnClearUp);
        m_CloseBtn = GetTMButton(n_CloseBtn);
        m_ElementName = GetLabel(n_ElementName);
        m_NowLv = GetLabel(n_NowLv);
        m_NextLv = GetLabel(n_NextLv);
        m_PropItem = GetGameObject(n_PropItem);
        m_MainItem = GetGameObject(n_MainItem);
        m_virtualSlider = GetTMSlider(n_virtualSlider);
        m_Slider = GetTMSlider(n_Slider);
        m_LvUpRigthGrid = GetGrid(n_LvUpRigthGrid);
        m_BackPackBg = GetGameObject(n_BackPackBg);
        m_SpriteJianTou = GetGameObject(n_SpriteJianTou);
        m_FullLvSprite = GetGameObject(n_FullLvSprite);
        m_QhToggleGreen = GetToggle(n_QhToggleGreen);
        m_QhToggleBlue = GetToggle(n_QhToggleBlue);
        m_QhTogglePurple = GetToggle(n_QhTogglePurple);
        m_QhToggleOrange = GetToggle(n_QhToggleOrange);
        m_PropGrid = GetGrid(n_PropGrid);
        m_LvLabel = GetLabel(n_LvLabel);
        m_QualityBg = GetSprite(n_QualityBg);
        m_SliderArea = GetGameObject(n_SliderArea);
        m_StateSprite = GetGameObject(n_StateSprite);

        m_BtnLvUp.MouseLeftButtonUp = OnBtnLvUpClick;
        m_BtnClearUp.MouseLeftButtonUp = OnBtnClearUpClick;
        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        UIEventListener.Get(m_QhToggleGreen.gameObject).onClick = QhToggleGreen_Click;
        UIEventListener.Get(m_QhToggleBlue.gameObject).onClick = QhToggleQuality_Click;
        UIEventListener.Get(m_QhTogglePurple.gameObject).onClick = QhToggleQuality_Click;
        UIEventListener.Get(m_QhToggleOrange.gameObject).onClick = QhToggleQuality_Click;

        IsLvMax = false;
        hasHightQuality = false;
    }

    /// <summary>
    /// Entry point for showing an item. It only forwards to SetLeftUIDate.
    /// </summary>
    public void MainLogic(Server.Data.GoodsData goodsData)
    {
        SetLeftUIDate(goodsData);
    }


    //单机点击突破
    private void OnBtnLvUpClick(GameObject go)
    {
        // Guards against clicks that arrive after the window was closed.
        if (!m_bIsOpen) return;
        // Calling GetAllSelectDBID here also refreshes hasHightQuality, so the quality check
        // further down sees the current selection.
        if(GetAllSelectDBID().Count>0)
        {
            // Projected top level plus overflowing exp means some exp would be wasted, so the
            // player must confirm first.
            if (IsLvMax && isOverflowExp)
            {
                _msgBoxUILogic = TMUITool.MessageBoxCanSelect(Localization.Get("STR_DANGQIANSHENGJIJIANGDA352"),
                 delegate(GameObject g)
                 {
                     // The ids are gathered again when the player confirms, not captured at click
                     // time.
                     GameInstance.Game.ElementQiangHua(nowGoodsData.Id, GetAllSelectDBID());
                 }, null, MsgBoxUILogic.MsgBoxBtnType.IsChuanCheng);
            }
            else
            {
                // Selected materials of quality 3 or higher also need confirmation before they are
                // consumed.
                if (hasHightQuality)
                {
                    _msgBoxUILogic = TMUITool.MessageBoxCanSelect(Localization.Get("STR_DANGQIANSUOYAOTUNSHI320"),
                    delegate(GameObject g)
                    {
                        GameInstance.Game.ElementQiangHua(nowGoodsData.Id, GetAllSelectDBID());
                    }, null, MsgBoxUILogic.MsgBoxBtnType.IsChuanCheng);
                }
                else
                {
                    GameInstance.Game.ElementQiangHua(nowGoodsData.Id, GetAllSelectDBID());
                }
            }
        }
        else
        {
            // Nothing ticked: only a hint is shown and no request is sent.
            Super.HintMainText(Localization.Get("STR_NINMEIYOUGOUXUANREN321"));
        }  
    }

    //单机全部成为空
    private void OnBtnClearUpClick(GameObject go)
    {
        QiangHuaBackPack.ClearUp();
    }

    private void OnCloseBtnClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Rebuilds the left panel and the material grid for goodsData. It shows the current level, an
    /// exp bar against the current level's requirement, and one property row per configured
    /// property. At the top level it hides the bar, the button and the arrow and shows the state
    /// sprite instead.
    /// </summary>
    public void SetLeftUIDate(Server.Data.GoodsData goodsData)
    {       
        // Old property rows are removed so that rows are not stacked on top of those from the
        // previous item.
        m_PropGrid.Clear();
        m_virtualSlider.value = 0;
        nowGoodsData = goodsData;        
        List<BackPackClass.ItemClass> cacheItemList = null;
        if (null != QiangHuaBackPack)
        {
            // The previous backpack's slot list is handed to the new backpack when one exists.
            cacheItemList = QiangHuaBackPack.ListItemClass;
        }
        // The slot count comes from the ElementBagNum system parameter.
        QiangHuaBackPack = new BackPackClass(m_LvUpRigthGrid, Convert.ToInt32(ConfigSystemParam.GetSystemParamByName("ElementBagNum")), m_BackPackBg, isUseCacheHandleBackPack, cacheItemList);        
        QiangHuaBackPack.SetGridGoods();
        GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(nowGoodsData.GoodsID);
        m_ElementName.text = goodVo.Title;
        m_NextLv.text = string.Empty;
        m_NowLv.text = nowGoodsData.Forge_level.ToString();
        m_LvLabel.text = nowGoodsData.Forge_level + Localization.Get("STR_JI477");
        SetQualityBg();
        var goodsIcon = GetGoodsIcon(nowGoodsData);
        goodsIcon.BindingSprite.gameObject.SetActive(false);
        goodsIcon.EnhanceLevel.gameObject.SetActive(false);
        goodsIcon.BackgroundSprite.gameObject.SetActive(false);
        goodsIcon.effectRoot.gameObject.SetActive(false);
        goodsIcon.G_ZhuJiaTxt.gameObject.SetActive(false);
        // The icon is attached only while MainItem is empty. Later calls leave the existing child
        // in place.
        if (m_MainItem.transform.childCount == 0)
        {
            goodsIcon.SetIconParent(m_MainItem.transform);
        }
        ElementsHeartVO elementsHeartVO = ElementsHeartVO.GetElementsHeartVOFromLv(nowGoodsData.Forge_level);
        string[] LvUpExpAry;
        // A missing level row leaves the bar and button in whatever state they already had.
        if (elementsHeartVO != null)
        {
            if (ElementsHeartVO.GetElementsHeartMaxLv() <= nowGoodsData.Forge_level)
            {
                m_SliderArea.SetActive(false);
                m_BtnLvUp.gameObject.SetActive(false);
                m_SpriteJianTou.SetActive(false);
                m_StateSprite.SetActive(true);

            }
            else
            {
                m_SliderArea.SetActive(true);
                m_BtnLvUp.gameObject.SetActive(true);
                m_SpriteJianTou.SetActive(true);
                m_StateSprite.SetActive(false);
                // Exp holds one comma-separated requirement per quality, indexed by the leveled
                // item's own GoodsQuality.
                LvUpExpAry = elementsHeartVO.Exp.Split(',');
                // Label example: Exp "10,20,30,40,50", quality 2 and Forge_Exp 15 give "15/30".
                m_Slider.transform.Find("StepValue").GetComponent<UILabel>().text = string.Format("{0}/{1}", nowGoodsData.Forge_Exp, Global.SafeConvertToFloat(LvUpExpAry[goodVo.GoodsQuality]));
                m_Slider.useTween = true;
                m_Slider.among01 = true;
                m_Slider.increasing = false;
                m_Slider.durtion = 0.2f;

                // With the same numbers, the bar value is 15 / 30 = 0.5.
                m_Slider.value = nowGoodsData.Forge_Exp / Global.SafeConvertToFloat(LvUpExpAry[goodVo.GoodsQuality]);
            }
        }
        ElementsHeartPropertyVO elementsHeartPropertyVO = ElementsHeartPropertyVO.GetDataByID(nowGoodsData.GoodsID, nowGoodsData.Forge_level);
        if (elementsHeartPropertyVO != null)
        {
            // PropertyID and Property are parallel '|' lists, so entry i of each describes the
            // same property.
            string[] PrpIDAry = elementsHeartPropertyVO.PropertyID.Split('|');
            string[] PrpArry = elementsHeartPropertyVO.Property.Split('|');
            for (int i = 0; i < PrpIDAry.Length; i++)
            {
                // m_PropItem acts as a template, and each property gets its own copy under
                // m_PropGrid.
                GameObject child = NGUITools.AddChild(m_PropGrid.gameObject, m_PropItem);
                child.transform.Find("PropName").GetComponent<UILabel>().text = MingWenLogic.GetPropertyName(Convert.ToInt32(PrpIDAry[i]));
                child.transform.Find("NowProp").GetComponent<UILabel>().text = GEquipTips.SetMingWenPropTxt(Convert.ToInt32(PrpIDAry[i]), double.Parse(PrpArry[i]));
                child.SetActive(true);
                // The arrow toward the next value is shown only when a higher level exists.
                if (ElementsHeartVO.GetElementsHeartMaxLv() <= nowGoodsData.Forge_level)
                {
                    child.transform.FindChild(n_SpriteJianTou).gameObject.SetActive(false);
                    
                }
                else
                {
                    child.transform.FindChild(n_SpriteJianTou).gameObject.SetActive(true);
                }
                m_PropGrid.Reposition();
            }
        }

        // Keeps the preview in step with a selection that is still ticked after the rebuild.
        if (GetAllSelectDBID().Count > 0)
        {
            SetVirualData();
        }
    }

    /// <summary>
    /// Projects what the ticked materials would do. It sets the virtual bar and exp label, works
    /// out the reachable level, and fills each row's NextProp. It also sets IsLvMax and
    /// isOverflowExp, which the button and toggles read. At the top level it returns without
    /// touching anything.
    /// </summary>
    public void SetVirualData()
    {
        if (ElementsHeartVO.GetElementsHeartMaxLv() <= nowGoodsData.Forge_level)
        {
            return;
        }
        ElementsHeartVO elementsHeartVO = ElementsHeartVO.GetElementsHeartVOFromLv(nowGoodsData.Forge_level);
        GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(nowGoodsData.GoodsID);
        // The flag is cleared first so that it only reflects this computation.
        isOverflowExp = false;
        string[] LvUpExpAry;
        long selecExp;
        if (elementsHeartVO != null)
        {
            LvUpExpAry = elementsHeartVO.Exp.Split(',');
            nowSelectExp = GetAllSelectExp();
            // With nothing selected the label shows just the item's own exp.
            selecExp = nowSelectExp <= 0 ? nowGoodsData.Forge_Exp : nowSelectExp + nowGoodsData.Forge_Exp;
            // Example: requirement 30, Forge_Exp 15 and selection 20 give 35 > 30, so the flag is
            // set.
            if (selecExp > Global.SafeConvertToFloat(LvUpExpAry[goodVo.GoodsQuality]))
            {              
                isOverflowExp = true;
            }
            m_Slider.transform.Find("StepValue").GetComponent<UILabel>().text = string.Format("{0}/{1}",
                            selecExp, Global.SafeConvertToFloat(LvUpExpAry[goodVo.GoodsQuality]));
            m_virtualSlider.useTween = true;
            m_virtualSlider.among01 = true;
            m_virtualSlider.increasing = false;
            m_virtualSlider.durtion = 0.2f;
            m_virtualSlider.value = (nowSelectExp + nowGoodsData.Forge_Exp) / Global.SafeConvertToFloat(LvUpExpAry[goodVo.GoodsQuality]);

        }
        // The reachable level is found from total lifetime exp: the exp spent on levels below the
        // current one, plus current and selected exp. Example with quality 2 and rows L1 30, L2
        // 35, L3 40: Forge_level 2, Forge_Exp 10 and selection 40 give 40 + 30 + 10 = 80. The
        // running sums 30, 65, 105 first exceed 80 at L3, so selectLv is 3.
        int selectLv = GetCanPromoteLV(nowSelectExp + GetLvAllExp(nowGoodsData.Forge_level, goodVo.GoodsQuality) + nowGoodsData.Forge_Exp, goodVo.GoodsQuality);
        IsLvMax = selectLv >= GetQhMaxLv();
        m_NextLv.text = selectLv.ToString() + Localization.Get("STR_JI477");
        if (GetAllSelectDBID().Count <= 0)
        {
            m_NextLv.gameObject.SetActive(false);
        }
        else
        {
            m_NextLv.gameObject.SetActive(true);
        }
        // Property values for the projected level are written into the rows SetLeftUIDate created,
        // by index. The projected level must therefore not list more properties than the rows
        // built there.
        ElementsHeartPropertyVO elementsHeartPropertyVO = ElementsHeartPropertyVO.GetDataByID(nowGoodsData.GoodsID, selectLv);
        if (elementsHeartPropertyVO != null)
        {
            string[] PrpIDAry = elementsHeartPropertyVO.PropertyID.Split('|');
            string[] PrpArry = elementsHeartPropertyVO.Property.Split('|');
            for (int i = 0; i < PrpIDAry.Length; i++)
            {
                if (GetAllSelectDBID().Count <= 0)
                {
                    m_PropGrid.transform.GetChild(i).Find("NextProp").gameObject.SetActive(false);
                }
                else
                {
                    m_PropGrid.transform.GetChild(i).Find("NextProp").gameObject.SetActive(true);
                }
                m_PropGrid.transform.GetChild(i).Find("NextProp").GetComponent<UILabel>().text = GEquipTips.SetMingWenPropTxt(Convert.ToInt32(PrpIDAry[i]), double.Parse(PrpArry[i]));

            }
        }
    }

    /// <summary>
    /// Switches between the full-level look and the normal look, and records the state in IsLvMax.
    /// </summary>
    public void SetMaxLevelUI(bool isMax)
    {
        m_SpriteJianTou.SetActive(!isMax);
        m_BtnLvUp.gameObject.SetActive(!isMax);
        m_FullLvSprite.SetActive(isMax);
        IsLvMax = isMax;
    }

    /// <summary>
    /// Empties every occupied slot: it unticks the slot, drops its data, and returns or destroys
    /// its icon. It then makes sure the slot background has a 78x78 BoxCollider. Finally it unticks
    /// all quality toggles and asks the grid to refill.
    /// </summary>
    public void ServerClearUp()
    {
        for (int i = 0; i < QiangHuaBackPack.ListItemClass.Count; i++)
        {
            if (QiangHuaBackPack.ListItemClass[i].goodsData != null)
            {
                QiangHuaBackPack.ListItemClass[i].goodsIcon.SelectSprite.gameObject.SetActive(false);
                QiangHuaBackPack.ListItemClass[i].goodsData = null;

                if (isUseCacheHandleBackPack)
                {
                    GoodIconManager.ReleaseGoodsIcon(QiangHuaBackPack.ListItemClass[i].goodsIcon);
                }
                else
                {
                     UnityEngine.Object.DestroyImmediate(QiangHuaBackPack.ListItemClass[i].backPackBG.transform.GetChild(0).gameObject);
                }
                QiangHuaBackPack.ListItemClass[i].goodsIcon = null;

                BoxCollider bc = QiangHuaBackPack.ListItemClass[i].backPackBG.GetComponent<BoxCollider>();
                if (bc == null)
                {
                    bc = QiangHuaBackPack.ListItemClass[i].backPackBG.AddComponent<BoxCollider>();
                }
                // The collider is resized even when it already existed, so every emptied slot ends
                // up the same size.
                bc.size = new UnityEngine.Vector3(78f, 78f, 0f);

            }
        }
        m_QhToggleGreen.value = false;
        m_QhToggleBlue.value = false;
        m_QhTogglePurple.value = false;
        m_QhToggleOrange.value = false;
        QiangHuaBackPack.SetGridGoods();
    }

    /// <summary>
    /// Takes the Level of the last row. This relies on the table being non-empty and sorted by
    /// ascending level.
    /// </summary>
    public static int GetQhMaxLv()
    {
        ListView<ElementsHeartVO> lv = ElementsHeartVO.GetAllData();
        return lv[lv.Count - 1].Level;
    }

    private void QhToggleGreen_Click(GameObject go)
    {
        // The toggle's value is read as it stands in this handler. False leads to ticking all
        // quality 0 and 1 materials, true to unticking them.
        if (!m_QhToggleGreen.value)
        {
            for (int i = 0; i < QiangHuaBackPack.ListItemClass.Count; i++)
            {
                Server.Data.GoodsData tempData = QiangHuaBackPack.ListItemClass[i].goodsData;
                if (tempData != null)
                {
                    GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(tempData.GoodsID);
                    if (goodVo.GoodsQuality == 0 || goodVo.GoodsQuality == 1)
                    {
                        GoodsIcon tempIcon = QiangHuaBackPack.ListItemClass[i].goodsIcon;
                        if (tempIcon != null)
                        {
                            // IsLvMax still comes from the previous SetVirualData and is not
                            // updated inside this loop. Once it is true, the first matching icon
                            // stops the loop, and no further items are ticked.
                            if (IsLvMax)
                            {
                                Super.HintMainText(Localization.Get("STR_DANGQIANQIANGHUADENGJI296"));
                                break;
                            }
                            tempIcon.SelectSprite.spriteName = "XuanZhongDuiGou";
                            tempIcon.SelectSprite.gameObject.SetActive(true);
                            tempIcon.SelectSprite.width = 82;
                            tempIcon.SelectSprite.height = 82;
                        }                        
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < QiangHuaBackPack.ListItemClass.Count; i++)
            {
                Server.Data.GoodsData tempData = QiangHuaBackPack.ListItemClass[i].goodsData;
                if (tempData != null)
                {
                    GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(tempData.GoodsID);
                    if (goodVo.GoodsQuality == 0 || goodVo.GoodsQuality == 1)
                    {
                        GoodsIcon tempIcon = QiangHuaBackPack.ListItemClass[i].goodsIcon;
                        if (tempIcon != null)
                        {
                            tempIcon.SelectSprite.spriteName = "XuanZhongDuiGou";
                            tempIcon.SelectSprite.gameObject.SetActive(false);
                            tempIcon.SelectSprite.width = 82;
                            tempIcon.SelectSprite.height = 82;
                        }
                    }
                }
            }
        }
        // Recomputes the preview, IsLvMax and the overflow flag after the selection changed.
        if (nowGoodsData != null)
        {
            SetVirualData();
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_MEIYOUXUANZHONGRENHE297"));
        }
    }

    /// <summary>
    /// Shared handler for the blue, purple and orange toggles. The clicked object picks the quality
    /// (2, 3 or 4), and only materials of exactly that quality are ticked or unticked. The same
    /// IsLvMax cut-off applies as for green.
    /// </summary>
    private void QhToggleQuality_Click(GameObject go)
    {
        int pinzhi;
        if (go == m_QhToggleBlue.gameObject)
        {
            pinzhi = 2;
        }
        else if (go == m_QhTogglePurple.gameObject)
        {
            pinzhi = 3;
        }
        else if (go == m_QhToggleOrange.gameObject)
        {
            pinzhi = 4;
        }
        else
        {
            // Any other sender falls back to quality 0.
            pinzhi = 0;
        }

        if (!go.GetComponent<UIToggle>().value)
        {
            for (int i = 0; i < QiangHuaBackPack.ListItemClass.Count; i++)
            {
                Server.Data.GoodsData tempData = QiangHuaBackPack.ListItemClass[i].goodsData;

                if (tempData != null)
                {
                    GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(tempData.GoodsID);
                    if (goodVo.GoodsQuality == pinzhi)
                    {
                        GoodsIcon tempIcon = QiangHuaBackPack.ListItemClass[i].goodsIcon;
                        if (tempIcon != null)
                        {
                            if (IsLvMax)
                            {
                                Super.HintMainText(Localization.Get("STR_DANGQIANQIANGHUADENGJI296"));
                                break;
                            }
                            tempIcon.SelectSprite.gameObject.SetActive(true);
                            tempIcon.SelectSprite.spriteName = "XuanZhongDuiGou";
                            tempIcon.SelectSprite.width = 82;
                            tempIcon.SelectSprite.height = 82;
                        }
                    }
                }

            }
        }
        else
        {
            for (int i = 0; i < QiangHuaBackPack.ListItemClass.Count; i++)
            {
                Server.Data.GoodsData tempData = QiangHuaBackPack.ListItemClass[i].goodsData;
                if (tempData != null)
                {
                    
                    GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(tempData.GoodsID);
                    
                    if (goodVo.GoodsQuality == pinzhi)
                    {                       
                        GoodsIcon tempIcon = QiangHuaBackPack.ListItemClass[i].goodsIcon;
                        if (tempIcon != null)
                        {
                            tempIcon.SelectSprite.gameObject.SetActive(false);
                            tempIcon.SelectSprite.spriteName = "XuanZhongDuiGou";
                            tempIcon.SelectSprite.width = 82;
                            tempIcon.SelectSprite.height = 82;
                        }
                    }
                }
            }
        }
        if (nowGoodsData != null)
        {
            SetVirualData();
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_MEIYOUXUANZHONGRENHE297"));
        }
    }


    /// <summary>
    /// 返回选中突破材料的DBID
    /// </summary>
    /// <returns></returns>
    private List<Int64> GetAllSelectDBID()
    {
        hasHightQuality = false;
        List<Int64> returnList = new List<long>();
        // Walks slot, then the slot's first child, and treats that child as filled only when it
        // has children of its own. This is the same traversal GetAllSelectExp uses.
        for (int i = 0; i < m_LvUpRigthGrid.transform.childCount; i++)
        {
            if (m_LvUpRigthGrid.transform.GetChild(i).childCount > 0)
            {
                var tempTransform = m_LvUpRigthGrid.transform.GetChild(i).GetChild(0);
                if (tempTransform.childCount > 0)
                {
                    GoodsIcon tempIcon = tempTransform.GetComponent<GoodsIcon>();
                    GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(tempIcon.goodsData.GoodsID);
                    if (tempIcon.SelectSprite.gameObject.activeSelf)
                    {
                        returnList.Add(tempIcon.goodsData.Id);
                        // Quality 3 or higher among the ticked items marks the selection as high
                        // quality.
                        if (goodVo.GoodsQuality >= 3)
                        {
                            hasHightQuality = true;
                        }

                    }
                }
            }
        }
        return returnList;
    }

    /// <summary>
    /// Sums the quality column of every row below level lv. It stops at the first row at or above
    /// lv, so rows must be in ascending order. Rows with fewer than five fields add nothing.
    /// Example: rows L1 "10,20,30,40,50" and L2 "15,25,35,45,55" give 30 + 35 = 65 for lv 3 and
    /// quality 2.
    /// </summary>
    private long GetLvAllExp(int lv, int quality)
    {
        ListView<ElementsHeartVO> lv1 = ElementsHeartVO.GetAllData();
        int nowExp = 0;
        for (int i = 0; i < lv1.Count; i++)
        {
            if (lv1[i].Level < lv)
            {
                string[] expAry = lv1[i].Exp.Split(',');
                if (expAry.Length >= 5)
                {
                    nowExp += Global.SafeConvertToInt32(expAry[quality]);
                }
            }
            else
            {
                break;
            }
        }
        return nowExp;
    }

    /// <summary>
    /// Adds each row's requirement in table order and returns the first row whose running total is
    /// strictly above exp. Example: running totals 30 and 65 with exp 40 return L2. An exp of
    /// exactly 30 also returns L2, because the test is strictly greater.
    /// </summary>
    private int GetCanPromoteLV(long exp, int quality)
    {
        ListView<ElementsHeartVO> lv1 = ElementsHeartVO.GetAllData();
        long nowExp = 0;
        for (int i = 0; i < lv1.Count; i++)
        {

            string[] expAry = lv1[i].Exp.Split(',');
            if (expAry.Length >= 5)
            {
                nowExp += long.Parse(expAry[quality]);
                if (nowExp > exp)
                {
                    return lv1[i].Level;
                }
            }

        }
        // If exp covers every row, this returns the last row's Level.
        return lv1[lv1.Count - 1].Level;
    }

    /// <summary>
    /// Exp one stack of material is worth: the item's base ElementExp, plus the exp spent on levels
    /// below its own Forge_level, plus its current Forge_Exp, all multiplied by its count. Example:
    /// ElementExp 5, Forge_level 2 with L1 requiring 20, Forge_Exp 3 and GCount 2 give (5 + 20 + 3)
    /// × 2 = 56.
    /// </summary>
    private int GetQiangHuanExp(Server.Data.GoodsData goodsData)
    {
        ListView<ElementsHeartVO> lv1 = ElementsHeartVO.GetAllData();
        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        int allExp = good == null ? 0 : good.ElementExp;
        if (lv1 != null)
        {
            for (int i = 0; i < lv1.Count; i++)
            {
                
                string[] expAry = lv1[i].Exp.Split(',');
                if (expAry.Length >= 5)
                {
                    if (lv1[i].Level < goodsData.Forge_level)
                    {
                        allExp += Global.SafeConvertToInt32(expAry[good.GoodsQuality]);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
        return (allExp + Convert.ToInt32(goodsData.Forge_Exp)) * (int)goodsData.GCount;
    }
    /// <summary>
    /// 获取当前突破丹方的总
    /// </summary>
    /// <returns></returns>
    private int GetAllSelectExp()
    {
        // Sums GetQiangHuanExp over every ticked icon found by the grid walk.
        int nowSelectExp = 0;
        for (int i = 0; i < m_LvUpRigthGrid.transform.childCount; i++)
        {
            if (m_LvUpRigthGrid.transform.GetChild(i).childCount > 0)
            {
                var tempTransform = m_LvUpRigthGrid.transform.GetChild(i).GetChild(0);
                if (tempTransform.childCount > 0)
                {
                    GoodsIcon tempIcon = tempTransform.GetComponent<GoodsIcon>();
                    if (tempIcon.SelectSprite.gameObject.activeSelf)
                    {
                        nowSelectExp += GetQiangHuanExp(tempIcon.goodsData);
                    }
                }
            }
        }
        return nowSelectExp;
    }

    /// <summary>
    /// 强化成功清除右侧所有选中的对象
    /// </summary>
    public void ClearQiangHuaRight(ElementHeartCultivateRes elementHeartCultivateRes)
    {
        m_QhToggleGreen.value = false;
        m_QhToggleBlue.value = false;
        m_QhTogglePurple.value = false;
        m_QhToggleOrange.value = false;
        for (int i = 0; i < QiangHuaBackPack.ListItemClass.Count; i++)
        {
            BackPackClass.ItemClass iTemClass = QiangHuaBackPack.ListItemClass[i];
            // A fresh enumerator is taken for each slot, so every slot searches the reply from its
            // start.
            Dictionary<long, int>.Enumerator tempEnumerator = elementHeartCultivateRes.GoodsDBIDs.GetEnumerator();
            if (iTemClass.goodsIcon != null)
            {
                if (iTemClass.goodsIcon.SelectSprite.gameObject.activeSelf || elementHeartCultivateRes.GoodsDBIDs.ContainsKey(iTemClass.goodsData.Id))
                {
                    // Scanning backward keeps later indexes valid, because an entry may be
                    // removed.
                    for (int m = Global.Data.roleData.ElementHeartList.Count - 1; m >= 0; m--)
                    {
                        if (Global.Data.roleData.ElementHeartList[m].Id == iTemClass.goodsData.Id)
                        {
                            while (tempEnumerator.MoveNext())
                            {
                                if (tempEnumerator.Current.Key == Global.Data.roleData.ElementHeartList[m].Id)
                                {
                                    if (tempEnumerator.Current.Value > 0)
                                    {
                                        Global.Data.roleData.ElementHeartList[m].GCount = tempEnumerator.Current.Value;
                                        iTemClass.goodsIcon.GoodsNum.text = tempEnumerator.Current.Value.ToString();
                                    }
                                    else
                                    {
                                        // A count of zero or less means the stack is used up. The
                                        // slot is emptied the same way ServerClearUp empties it.
                                        Global.Data.roleData.ElementHeartList.RemoveAt(m);
                                        iTemClass.goodsData = null;
                                        iTemClass.goodsIcon.SelectSprite.gameObject.SetActive(false);
                                        if (isUseCacheHandleBackPack)
                                        {
                                            GoodIconManager.ReleaseGoodsIcon(iTemClass.goodsIcon);
                                        }
                                        else
                                        {
                                            UnityEngine.Object.DestroyImmediate(iTemClass.backPackBG.transform.GetChild(0).gameObject);
                                        }
                                        iTemClass.goodsIcon = null;
                                        iTemClass.backPackBG.AddComponent<BoxCollider>();
                                        iTemClass.backPackBG.GetComponent<BoxCollider>().size = new UnityEngine.Vector3(78f, 78f, 0f);
                                    }

                                    break;
                                }
                            }
                            // Stops after the first matching role entry, so only one entry per id
                            // is updated.
                            break;
                        }
                    }
                }
            }
        }
        // Switching the bar effect off and on again makes it play once more.
        m_Slider.transform.FindChild("JinDuTiao_effect").gameObject.SetActive(false);
        m_Slider.transform.FindChild("JinDuTiao_effect").gameObject.SetActive(true);
    }

    private void SetQualityBg()
    {
        GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(nowGoodsData.GoodsID); 
            
        int pinzhi = goodVo.GoodsQuality;
        // Quality 0 clears the frame, and 1 to 4 pick a colored frame. Any other value leaves the
        // previous sprite in place.
        switch (pinzhi)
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
        }
    }
    #endregion
}
