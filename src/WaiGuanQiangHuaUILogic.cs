/*
 * Drives the window where the role raises the stars and level of its looks in four categories:
 * fashion, weapon, wings and horcrux. Tab clicks set curQiangHuaTab. In closet mode a tab click
 * asks for the chest list; otherwise it redraws the slots. UpdatePosUI reads the role's surface
 * list for the tab and fills the first and second slot icons. LoadIconCallBack sets each icon's
 * red point through the ContentContext. Picking an icon (OnClickItemEvent) pushes its goods into
 * that ContentContext, which fills the attribute, upgrade and star panels. Server answers to a
 * star-up or level-up bump the held goods, refresh the affected icons and red points, and show a
 * hint or a success window.
 */
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;
using AldaRix.GameEngine;
using Server.Data;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Overrides hooks of FashionBaseUILogic and fills in the window type, outfit type, prefab path and
/// the socket, button and load callbacks.
/// </summary>
public class WaiGuanQiangHuaUILogic : FashionBaseUILogic
{
    /// <summary>
    /// 注册网络通信处理函数: the answers to raising a look's stars and its level reach the window while it is open. A
    /// level-up answered names the goods raised one level, which the held goods take before the window redraws them.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The star-up's answer names the goods raised one star (no command carries its new star): the held goods take it.
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SURFACE_STARUP, e =>
        {
            // Deserializes the whole byte array. The star is bumped before UpStarS2CRespond runs
            // because that method reads Forge_Star as the new star, for example to pick the shader
            // entry and the star rows shown as raised. If the goods are not found, the star is not
            // changed, but the answer is still handled.
            SurfaceStarUp raised = DataHelperEx.BytesToObject<SurfaceStarUp>(e.bytesData, 0, e.bytesData.Length);
            GoodsData goods = GoodsManager.GetGoodsDataByDbID(raised.dbid);
            if (null != goods)
            {
                goods.Forge_Star++;
            }
            UpStarS2CRespond(raised);
        });
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SURFACE_LEVELUP, e =>
        {
            // As with the star-up, Forge_level is raised before ReceiveLvUpData runs, so the
            // red-point checks it triggers already see the new level.
            SurfaceLevelUp raised = DataHelperEx.BytesToObject<SurfaceLevelUp>(e.bytesData, 0, e.bytesData.Length);
            GoodsData goods = GoodsManager.GetGoodsDataByDbID(raised.dbid);
            if (null != goods)
            {
                goods.Forge_level++;
            }
            ReceiveLvUpData(raised);
        });
    }

    /// <summary>
    /// Node names looked up in InitializeComponent to bind the four tab buttons, the 3D model view,
    /// the content panel and the "not worn" hint.
    /// </summary>
    const string n_ModalShow = "Role3DModal";
    const string n_Fashion = "Fashion";
    const string n_Weapon = "Weapon";
    const string n_Wings = "Wings";
    const string n_Horcrux = "Horcrux";

    const string n_Content = "Content";

    const string n_PeiDai = "PeiDaiDes";

    /// <summary>
    /// The tab opens on Fashion. UpdatePosUI casts this value straight to OutFitTypeEnum, so each
    /// ShowQiangHuaTab value has to equal the matching outfit value. A closed and reopened instance
    /// keeps the last tab.
    /// </summary>
    public ShowQiangHuaTab curQiangHuaTab = ShowQiangHuaTab.Fashion;
    public ShowQiangHuaState curQiangHuaState = ShowQiangHuaState.Facade;

    TMButton m_Fashion;
    TMButton m_Weapon;
    TMButton m_Wings;
    TMButton m_Horcrux;
    GameObject m_Content;
    GameObject m_PeiDai;
    protected GameObject m_ModalShow;

    /// <summary>
    /// The surface list for the current tab, as returned by Global.Data.GetSurfaceData. It is null
    /// when that list is empty. Its entries' bagIndex values choose the slots, and Close clears it.
    /// </summary>
    List<SurfaceData> currentSurfaceData = null;
    /// <summary>
    /// Content panel component holding the attribute, upgrade and star views. It is created once in
    /// InitializeComponent or found or added lazily in OnClickItemEvent. Every red-point check
    /// returns false while it is null.
    /// </summary>
    ContentContext Context;

    /// <summary>
    /// Holds the tab that was active before the latest tab switch.
    /// </summary>
    public ShowQiangHuaTab lastQiangHuaTab;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_Fashion_QiangHua;
    }

    protected override OutFitTypeEnum GetOutFitType()
    {
        return OutFitTypeEnum.QiangHua;
    }

    protected override string GetPrefabPath()
    {
        return UIConst.UI_FashionQiangHua_Path;
    }

    /// <summary>
    /// The base class calls this to draw the empty-slot placeholder sprites for the current tab.
    /// </summary>
    protected override void SetPosTexture()
    {
        SetCurPosTexture();
    }

    #region 变量

    //当前的狀態
    private GoodsIcon currentIcon;
    GameObject m_FashionRed;

    #endregion

    #region 方法
    public ShowQiangHuaTab GetShowType()
    {
        return curQiangHuaTab;
    }

    /// <summary>
    /// Wings and Horcrux set only the first slot's sprite, since UpdatePosUI hides the second slot
    /// for those tabs. Any tab value other than the three named ones gets the horcrux sprite.
    /// </summary>
    public void SetCurPosTexture()
    {
        if (curQiangHuaTab == ShowQiangHuaTab.Fashion)
        {
            m_FirstPos.GetComponent<UISprite>().spriteName = "WaiGuan_MaoZi";
            m_SecondPos.GetComponent<UISprite>().spriteName = "WaiGuan_FuZhuang";

        }
        else if (curQiangHuaTab == ShowQiangHuaTab.Weapon)
        {
            m_FirstPos.GetComponent<UISprite>().spriteName = "WaiGuan_ZhuShou";
            m_SecondPos.GetComponent<UISprite>().spriteName = "WaiGuan_FuShou";
        }
        else if (curQiangHuaTab == ShowQiangHuaTab.Wings)
        {

            m_FirstPos.GetComponent<UISprite>().spriteName = "WaiGuan_ChiBang";

        }
        else
        {
            m_FirstPos.GetComponent<UISprite>().spriteName = "WaiGuan_HunQi";

        }
    }


    /// <summary>
    /// The ContentContext is only added when m_Content exists and no Context is held yet, so a
    /// second call does not stack a second component. InitContextComponent must follow AddComponent
    /// because it fills that component's fields.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_Fashion = GetTMButton(n_Fashion);
        m_Weapon = GetTMButton(n_Weapon);
        m_Wings = GetTMButton(n_Wings);
        m_Horcrux = GetTMButton(n_Horcrux);
        m_ModalShow = GetGameObject(n_ModalShow);
        mModel3DShow = m_ModalShow.GetComponent<Modal3DShow>();
        this.m_Content = GetGameObject(n_Content);

        m_FashionRed = m_Fashion.transform.Find("FashionRedPoint").gameObject;
        m_PeiDai = GetGameObject(n_PeiDai);

        if (null != m_Content && null == Context)
        {
            Context = m_Content.AddComponent<ContentContext>();
            InitContextComponent(m_Content, Context);


        }
    }
    /// <summary>
    /// Binds every panel field of the ContentContext to nodes found by name. The toggles Tab4, Tab3
    /// and Tab2 become the attribute, grade and star tabs. AddEvent is called last, after all
    /// fields are set, so its handlers can bind to them.
    /// </summary>
    private void InitContextComponent(GameObject go, ContentContext content)
    {
        content.m_Attribute = GetGameObject("Attribute");
        content.m_UpGrade = GetGameObject("UpGrade");
        content.m_UpStar = GetGameObject("UpStar");
        content.m_TopGrade = GetGameObject("TopGrade");
        content.m_TopStar = GetGameObject("TopStar");

        content.ToggleAttr = GetToggle("Tab4");
        content.ToggleGrade = GetToggle("Tab3");
        content.ToggleStar = GetToggle("Tab2");
        content.m_ToggleGradeRed = GetGameObject("RedPoint3");
        content.m_ToggleStarRed = GetGameObject("RedPoint2");
        //升阶
        content.m_name_1 = GetGameObject("name_1");
        content.m_name_2 = GetGameObject("name_2");
        content.m_name_1_Item = GetGameObject("1");
        content.m_name_2_Item = GetGameObject("2");


        content.m_name_1_Grid = GetGrid("Grid1");
        content.m_name_2_Grid = GetGrid("Grid2");

        content.m_buttomContainer = GetGameObject("BottomCotainer");

        content.m_name_3 = GetGameObject("BaseAttribute/name_3");
        content.m_name_3_Item = GetGameObject("LabelA");
        content.m_name_3_Grid = GetGrid("Grid3");
        content.m_name_4_Grid = GetGrid("Grid4");

        content.m_name_4_Item = GetGameObject("LabelB");




        content.m_SLv = GetLabel("SLv1");
        content.m_TLv = GetLabel("TLv");

        content.m_scost = GetLabel("SCostValue");

        content.m_tcost = GetLabel("TCostValue1");
        content.m_BtnOk = GetTMButton("BtnOk1");
        content.m_name_5_Item = GetGameObject("LabelB5");
        content.m_name_5_Grid = GetGrid("Grid5");

        content.SlvLabel = GetLabel("SLv");
        content.m_NoWaiGuan = GetGameObject("NoWaiGuan");
        content.m_liuGuangBtn = GetTMButton("ItemIcon");
        content.m_LiuGuangName = GetLabel("name");
        content.m_LiuGuangIcon = GetSprite("icon");
        content.m_LiuGuangLock = GetGameObject("lock");

        content.m_activeLab = GetLabel("activeLab");
        content.m_frame = GetSprite("frame");

        content.m_PanelLiuGuang = GetGameObject("PanelLiuGuang");
        content.m_CloseBtn = GetTMButton("CloseBtn");

        //属性
        content.m_Title = GetLabel(n_Title);
        content.m_TipsAttribute = GetLabel("TipsAttribute");
        content.m_NoLabel = GetLabel("NoLabel");
        content.m_AttribLabel1 = GetLabel("AttribLabel1");
        content.m_AttribLabel2 = GetLabel("AttribLabel2");
        content.m_AttribLabel3 = GetLabel("AttribLabel3");
        content.m_AttribLabel4 = GetLabel("AttribLabel4");
        content.m_AttribLabel5 = GetLabel("AttribLabel5");
        content.m_AttribLabel6 = GetLabel("AttribLabel6");


        content.m_close = GetGameObject("close");
        content.m_Center = GetGameObject("Center");
        content.m_CenterRole3DModal = GetGameObject("CenterRole3DModal");
        content.m_CenterTexture = GetNetImage("CenterTexture");
        content.m_Box = GetGameObject("Box");
        content.m_nameLabel = GetLabel("nameLabel");


        //升星

        content.m_UpStarScrollView = GetUIScrollView("UpState");
        content.m_UpStarItem = GetGameObject("Item2");
        content.StateItemGrid = GetGrid("StateItem");
        content.m_SLabel = GetLabel("SLabel");
        content.m_TLabel = GetLabel("TLabel");

        content.m_UpCost = GetGrid("UpCost");
        content.m_UpStarCostMoney = GetLabel("TCostValue");

        content.m_UpStarBtn = GetTMButton("BtnOk");

        content.m_UpGradeBtnRed = GetGameObject("RedPoint1");
        content.m_UpStarBtnRed = GetGameObject("RedPoint2");

        content.m_Sprite1 = GetGameObject("Sprite1");
        content.m_Sprite2 = GetGameObject("Sprite2");
        content.m_Sprite3 = GetGameObject("Sprite3");
        content.m_Label1 = GetGameObject("Label1");
        content.m_NoWaiGuanDes = GetLabel("Label");
        content.m_WuXingJiHuoLabel = GetLabel("wuxingJihuo");

        content.Effect = GetGameObject("Effect");

        content.AddEvent();
    }

    /// <summary>
    /// Plain assignment replaces any earlier handler on each button, so calling this twice does not
    /// double the clicks.
    /// </summary>
    protected override void AddBtnEvent()
    {
        m_Fashion.MouseLeftButtonUp = FashionOnClick;
        m_Weapon.MouseLeftButtonUp = WeaponOnClick;
        m_Wings.MouseLeftButtonUp = WingsOnClick;
        m_Horcrux.MouseLeftButtonUp = HorcruxOnClick;
    }

    /// <summary>
    /// Rereads the goods by dbid and stops silently if they are gone, with no hint. If the selected
    /// icon holds these goods, it takes the new data and the content panel is refilled. Otherwise
    /// the matching closet icon is updated. It then re-judges red points on both slot icons and, in
    /// closet mode, on every closet icon. Last come the success hint, the closet attributes, the
    /// panel red points and the fight number.
    /// </summary>
    public void ReceiveLvUpData(SurfaceLevelUp data)
    {

        GoodsData newDataState = GoodsManager.GetGoodsDataByDbID(data.dbid);
        if (null == newDataState) { return; }
        //升阶的时候刷新数据源
        if (null != currentIcon && null != currentIcon.goodsData)
        {
            if (currentIcon.goodsData.Id == data.dbid)
            {
                currentIcon.goodsData = newDataState;

                //刷新模型----
                if (null != Context)
                {
                    Context.PushData(newDataState, curQiangHuaTab);
                }
            }
        }
        //刷新整个衣箱
        if (null != currentIcon && null != currentIcon.goodsData)
        {
            if (currentIcon.goodsData.Id != data.dbid)
            {
                RefreshOtherIocnData(newDataState, data.dbid);
            }
        }


        // Each slot is taken to hold one GoodsIcon. GetComponentInChildren returns the first one
        // found under the slot.
        GoodsIcon icon = m_FirstPos.GetComponentInChildren<GoodsIcon>();
        if (icon != null)
        {
            if (icon.GoodData != null)
            {
                if (icon.GoodData.Id == data.dbid)
                {

                    LoadIconCallBack(icon, icon.GoodData);
                    icon = null;
                }
            }
        }

        icon = m_SecondPos.GetComponentInChildren<GoodsIcon>();
        if (icon != null)
        {
            if (icon.GoodData != null)
            {
                if (icon.GoodData.Id == data.dbid)
                {

                    LoadIconCallBack(icon, icon.GoodData);
                }
            }
        }

        // In closet mode every closet icon with goods is re-judged, not just the raised one.
        if (FashionBaseUILogic.mFashionShowType == FashionShowType.FashionCloset)
        {
            int childCount = m_ClosetTable.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                icon = m_ClosetTable.transform.GetChild(i).GetComponentInChildren<GoodsIcon>();
                if (icon != null && icon.goodsData != null)
                {
                    LoadIconCallBack(icon, icon.GoodData);
                }
            }
        }

        icon = null;
        //属性提示
        Super.HintMainText(Localization.Get("STR_SHENGJICHENGGONG381"));

        // 显示已穿上的衣柜物品属性
        ShowClosetPosAttr();

        //刷新红点
        RefreshRedPoint(newDataState);
        ShowFightNumUI();
    }

    //刷新衣柜中对应的道具
    private void RefreshOtherIocnData(GoodsData gd, long dbid)
    {
        if (FashionBaseUILogic.mFashionShowType == FashionShowType.FashionCloset)
        {
            if (null != mChestList)
            {
                for (int i = 0; i < mChestList.positons.Count; i++)
                {
                    if (mChestList.positons[i].dbid == dbid)
                    {
                        int index = i;
                        if (null != m_ClosetTable)
                        {
                            Transform changeItem = m_ClosetTable.transform.FindChild(index.ToString());
                            if (changeItem)
                            {
                                GoodsIcon goodsIcon = changeItem.gameObject.GetComponentInChildren<GoodsIcon>();
                                if (goodsIcon)
                                {
                                    goodsIcon.goodsData = gd;
                                }
                            }
                        }
                        break;
                    }
                }
            }

        }
    }

    /// <summary>
    /// Hides the wing hint and returns early when Fashion is already the tab, so a repeat click
    /// reloads nothing. The go argument is not read, so OnUILoadFinish can pass null.
    /// </summary>
    public void FashionOnClick(GameObject go)
    {
        m_PeiDai.gameObject.SetActive(false);
        if (curQiangHuaTab == ShowQiangHuaTab.Fashion)
            return;
        lastQiangHuaTab = curQiangHuaTab;
        curQiangHuaTab = ShowQiangHuaTab.Fashion;

        // Closet mode asks for the chest list. Otherwise the slot caches are emptied before the
        // placeholders and slots are redrawn, so no icon from the previous tab is reused. The
        // button highlight is set in both cases.
        if (FashionBaseUILogic.mFashionShowType == FashionShowType.FashionCloset)
        {
            RequsetChestList();
        }
        else
        {
            ClearCacheData();
            SetCurPosTexture();
            UpdatePosUI();
        }
        SetBtnSelectImage(curQiangHuaTab);

    }

    /// <summary>
    /// Same flow as FashionOnClick, for the Weapon tab.
    /// </summary>
    public void WeaponOnClick(GameObject go)
    {
        m_PeiDai.gameObject.SetActive(false);
        if (curQiangHuaTab == ShowQiangHuaTab.Weapon)
            return;
        lastQiangHuaTab = curQiangHuaTab;
        curQiangHuaTab = ShowQiangHuaTab.Weapon;

        if (FashionBaseUILogic.mFashionShowType == FashionShowType.FashionCloset)
        {
            RequsetChestList();

        }
        else
        {
            ClearCacheData();
            SetCurPosTexture();
            UpdatePosUI();
        }

        SetBtnSelectImage(curQiangHuaTab);

    }

    /// <summary>
    /// Resets all four buttons to their plain sprites, then lights the chosen one. A value outside
    /// the four cases leaves all four unlit.
    /// </summary>
    public void SetBtnSelectImage(ShowQiangHuaTab _type)
    {
        m_Fashion.SetButtonBackgroundSprite("WaiGuan", string.Empty, string.Empty, string.Empty);
        m_Weapon.SetButtonBackgroundSprite("WuQi", string.Empty, string.Empty, string.Empty);
        m_Wings.SetButtonBackgroundSprite("ChiBang", string.Empty, string.Empty, string.Empty);
        m_Horcrux.SetButtonBackgroundSprite("HunQi", string.Empty, string.Empty, string.Empty);

        switch (_type)
        {
            case ShowQiangHuaTab.Fashion:
                m_Fashion.SetButtonBackgroundSprite("WaiGuan_light", string.Empty, string.Empty, string.Empty);
                break;
            case ShowQiangHuaTab.Weapon:
                m_Weapon.SetButtonBackgroundSprite("WuQi_light", string.Empty, string.Empty, string.Empty);
                break;
            case ShowQiangHuaTab.Wings:
                m_Wings.SetButtonBackgroundSprite("ChiBang_light", string.Empty, string.Empty, string.Empty);
                break;
            case ShowQiangHuaTab.Horcrux:
                m_Horcrux.SetButtonBackgroundSprite("HunQi_light", string.Empty, string.Empty, string.Empty);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Same flow as the other tab handlers, but the hint node is not hidden first. After the switch
    /// it is shown when the role has wing data whose Using is not 1.
    /// </summary>
    public void WingsOnClick(GameObject go)
    {
        if (curQiangHuaTab == ShowQiangHuaTab.Wings)
            return;

        lastQiangHuaTab = curQiangHuaTab;
        curQiangHuaTab = ShowQiangHuaTab.Wings;

        if (FashionBaseUILogic.mFashionShowType == FashionShowType.FashionCloset)
        {
            RequsetChestList();
        }
        else
        {
            ClearCacheData();
            SetCurPosTexture();
            UpdatePosUI();
        }
        SetBtnSelectImage(curQiangHuaTab);

        //未佩戴提示
        if (null != Global.Data.roleData.MyWingData && curQiangHuaTab == ShowQiangHuaTab.Wings)
        {
            if (Global.Data.roleData.MyWingData.Using != 1)
            {
                m_PeiDai.gameObject.SetActive(true);
            }
        }

    }

    public void HorcruxOnClick(GameObject go)
    {
        m_PeiDai.gameObject.SetActive(false);
        if (curQiangHuaTab == ShowQiangHuaTab.Horcrux)
            return;
        lastQiangHuaTab = curQiangHuaTab;
        curQiangHuaTab = ShowQiangHuaTab.Horcrux;

        if (FashionBaseUILogic.mFashionShowType == FashionShowType.FashionCloset)
        {
            RequsetChestList();
        }
        else
        {
            ClearCacheData();
            SetCurPosTexture();
            UpdatePosUI();
        }

        SetBtnSelectImage(curQiangHuaTab);
    }

    /// <summary>
    /// Empties the slot icon and data caches held by the base class.
    /// </summary>
    void ClearCacheData()
    {
        this.firstIcon = null;
        this.secondIcon = null;
        this.firstData = null;
        this.secondData = null;
    }

    /// <summary>
    /// Draws the slots for the current tab, then follows FashionContext.curSelectOutFit if it names
    /// a category. The button is lit here directly because the click handler returns early when
    /// that tab is already current. For example, reopening on Cloth while curQiangHuaTab is still
    /// Fashion skips FashionOnClick's own SetBtnSelectImage. A value of None matches no branch.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);
        UpdatePosUI();
        m_PeiDai.gameObject.SetActive(false);

        if (FashionContext.curSelectOutFit == OutFitTypeEnum.Weapon)
        {
            m_Weapon.SetButtonBackgroundSprite("WuQi_light", string.Empty, string.Empty, string.Empty);
            WeaponOnClick(null);
        }
        else if (FashionContext.curSelectOutFit == OutFitTypeEnum.Cloth)
        {
            m_Fashion.SetButtonBackgroundSprite("WaiGuan_light", string.Empty, string.Empty, string.Empty);
            FashionOnClick(null);
        }
        else if (FashionContext.curSelectOutFit == OutFitTypeEnum.Wing)
        {
            m_Wings.SetButtonBackgroundSprite("ChiBang_light", string.Empty, string.Empty, string.Empty);
            WingsOnClick(null);
        }
        else if (FashionContext.curSelectOutFit == OutFitTypeEnum.HunQi)
        {
            m_Horcrux.SetButtonBackgroundSprite("HunQi_light", string.Empty, string.Empty, string.Empty);
            HorcruxOnClick(null);
        }
    }

    /// <summary>
    /// Runs after an item is put on. It may show the wing hint, then redraws the slots and, in
    /// normal mode, reloads the model.
    /// </summary>
    protected override void LoadRespond(int roleID, long dbID, AldaRix.GameEngine.Logic.ItemCategories itemCategoriy, bool show)
    {
        CheckAndHintShow(dbID, show);

        UpdatePosUI();
        SetFashionVisible();
    }

    /// <summary>
    /// Runs after an item is taken off. It redraws the slots and, in normal mode, reloads the
    /// model.
    /// </summary>
    protected override void UnLoadRespond(int roleID, long dbID, AldaRix.GameEngine.Logic.ItemCategories itemCategoriy)
    {
        UpdatePosUI();
        SetFashionVisible();
    }

    /// <summary>
    /// Reacts only when the expired dbID is one of the role's surface entries. The loop stops at
    /// the first match, so one redraw is done at most.
    /// </summary>
    protected override void OverTimeRespond(long dbID, bool isNeedReloadModel)
    {
        if (null != Global.Data.roleData.surfaceList)
        {
            for (int i = 0; i < Global.Data.roleData.surfaceList.Count; i++)
            {
                if (Global.Data.roleData.surfaceList[i].goodId == dbID)
                {
                    UpdatePosUI();
                    SetFashionVisible();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Unlike LoadRespond, this does not redraw the slots. It only may show the hint and reload the
    /// model in normal mode.
    /// </summary>
    protected override void SettingRespond(int roleID, long dbID, AldaRix.GameEngine.Logic.ItemCategories itemCategoriy, bool show)
    {
        CheckAndHintShow(dbID, show);

        SetFashionVisible();
    }

    /// <summary>
    /// Nothing happens unless wingDbID is positive and show is true. The hint is then shown unless
    /// the role has wing data with a positive WingID and Using equal to 1. The decision reads only
    /// the role's wing data, not the goods that dbID names.
    /// </summary>
    public static void CheckAndHintShow(long wingDbID, bool show)
    {
        if (wingDbID > 0 && show == true)
        {
            if ((null != Global.Data.roleData.MyWingData) && Global.Data.roleData.MyWingData.WingID > 0 && Global.Data.roleData.MyWingData.Using == 1)
            {
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_WEIPEIDAICHIBANGPI331"));
            }
        }
    }

    //设置数据
    public override void SetParam(object param)
    {

    }

    /// <summary>
    /// Registers the red-point handlers, then reads at most the first two surface entries of the
    /// current tab and places their goods by bagIndex. Each slot not filled is set with null so it
    /// shows the placeholder. The attribute text comes from the first entry only.
    /// </summary>
    public void UpdatePosUI()
    {
        SetWaiGuanOrClosetRed();
        currentSurfaceData = null;
        GoodsData goodData0 = null;
        GoodsData goodData1 = null;
        List<SurfaceData> listSurface = Global.Data.GetSurfaceData((OutFitTypeEnum)curQiangHuaTab);
        // A null or empty list leaves both goods null, so both slots end up empty. A listed entry
        // whose goods cannot be resolved also leaves its slot empty.
        if (null != listSurface && listSurface.Count > 0)
        {
            currentSurfaceData = listSurface;
            goodData0 = Global.Data.GetGoodsDataBySurfaceData(listSurface[0]);
            if (listSurface.Count >= 2 && null != listSurface[1])
            {
                goodData1 = Global.Data.GetGoodsDataBySurfaceData(listSurface[1]);
            }
        }

        SetAttrText(goodData0);
        bool isPositon0_Has = false;
        bool isPositon1_Has = false;

        if (goodData0 != null)
        {
            // Entry 0 goes to the first slot only when its bagIndex is 1, and entry 1 goes to the
            // second slot only when its bagIndex is 0. For example, entries with bagIndex 0 and 1
            // land in the second and first slot. If both entries name the same slot, the second
            // one drawn wins and the other slot is set empty.
            if (currentSurfaceData[0].bagIndex == 1)
            {
                isPositon0_Has = true;
                SetPosData(m_FirstPos, goodData0, true, new System.Action<GoodsIcon, GoodsData>(LoadIconCallBack));
            }
            else
            {
                isPositon1_Has = true;
                SetPosData(m_SecondPos, goodData0, true, new System.Action<GoodsIcon, GoodsData>(LoadIconCallBack));
            }
        }

        if (goodData1 != null)
        {
            if (currentSurfaceData[1].bagIndex == 0)
            {
                isPositon1_Has = true;
                SetPosData(m_SecondPos, goodData1, true, new System.Action<GoodsIcon, GoodsData>(LoadIconCallBack));
            }
            else
            {
                isPositon0_Has = true;
                SetPosData(m_FirstPos, goodData1, true, new System.Action<GoodsIcon, GoodsData>(LoadIconCallBack));
            }
        }

        // Wings and Horcrux use one slot. The first slot gets an empty icon when nothing was
        // found, and the second slot is set with the visible flag false.
        if (curQiangHuaTab == ShowQiangHuaTab.Horcrux || curQiangHuaTab == ShowQiangHuaTab.Wings)
        {
            if (goodData0 == null)
            {
                SetPosData(m_FirstPos, null, true, new System.Action<GoodsIcon, GoodsData>(LoadIconCallBack));
            }
        }

        //隐藏第二个装备
        if (curQiangHuaTab == ShowQiangHuaTab.Horcrux || curQiangHuaTab == ShowQiangHuaTab.Wings)
        {
            SetPosData(m_SecondPos, null, false, new System.Action<GoodsIcon, GoodsData>(LoadIconCallBack));
        }
        else
        {
            // For Fashion and Weapon, each slot that received no goods is drawn as an empty
            // placeholder.
            if (!isPositon1_Has)
            {
                SetPosData(m_SecondPos, null, true, new System.Action<GoodsIcon, GoodsData>(LoadIconCallBack));
            }
            if (!isPositon0_Has)
            {
                SetPosData(m_FirstPos, null, true, new System.Action<GoodsIcon, GoodsData>(LoadIconCallBack));
            }
        }
        ShowFightNumUI();
    }

    //判断是否显示红点
    public bool NeedShowRedPoint(GoodsData data)
    {
        if (null == data) return false;
        if (null != Context)
        {
            bool upStar = Context.IsCanUpStarShowRedPoint();
            bool upGrade = Context.IsCanUpGradeShowRedPoint();

            return upStar || upGrade;
        }
        return false;
    }

    /// <summary>
    /// Goods whose GoodVO has a positive Time never show a red point, and the method returns before
    /// asking the Context. Null goods clear the red point. Otherwise the Context judges from the
    /// goods id, star and level, and it returns false when no Context exists.
    /// </summary>
    public void LoadIconCallBack(GoodsIcon icon, GoodsData gd)
    {
        bool isShowPoint = false;
        if (null != gd)
        {
            GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (goodVo != null && goodVo.Time > 0)
            {
                if(icon != null)
                icon.ShowRedPoint = false;
                return;
            }

            isShowPoint = judgeRedPoint(gd.GoodsID, gd.Forge_Star, gd.Forge_level);
        }
        if (null != icon)
        {
            icon.ShowRedPoint = isShowPoint;
        }
    }

    public bool judgeRedPoint(int GoodId, int StarLv, int GradeLv)
    {
        if (null != Context)
        {
            return Context.JudgeRedPoint(GoodId, StarLv, GradeLv);
        }
        return false;
    }


    /// <summary>
    /// The model is reloaded only in normal mode. In closet mode this does nothing.
    /// </summary>
    void SetFashionVisible()
    {
        if (FashionShowType.FashionNormal == FashionBaseUILogic.mFashionShowType)
        {
            LoadModel();
        }
    }

    /// <summary>
    /// Binds the five red-point nodes (closet, fashion, horcrux, wing, weapon) to activity-tip ids.
    /// Closet mode and normal mode each use their own five ids for the same nodes, and each branch
    /// passes null for the five ids of the other mode. Each handler changes its node only when the
    /// window's function is open, so otherwise the node keeps its state. This runs on every
    /// UpdatePosUI.
    /// </summary>
    public void SetWaiGuanOrClosetRed()
    {
        if (FashionBaseUILogic.mFashionShowType == FashionShowType.FashionCloset)
        {
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23103, (s, e) =>
            {
                if (GongnengYugaoMgr.IsGongNengOpened(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua, false))
                    GetGameObject("ClosetRedPoint").SetActive(e.IsActive);
            });
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23108, (s, e) =>
            {
                if (GongnengYugaoMgr.IsGongNengOpened(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua, false))
                    GetGameObject("FashionRedPoint").SetActive(e.IsActive);
            });
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23111, (s, e) =>
            {
                if (GongnengYugaoMgr.IsGongNengOpened(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua, false))
                    GetGameObject("HorcruxRedPoint").SetActive(e.IsActive);
            });
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23109, (s, e) =>
            {
                if (GongnengYugaoMgr.IsGongNengOpened(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua, false))
                    GetGameObject("WingRedPoint").SetActive(e.IsActive);
            });
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23110, (s, e) =>
            {
                if (GongnengYugaoMgr.IsGongNengOpened(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua, false))
                    GetGameObject("WeaponRedPoint").SetActive(e.IsActive);
            });

            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23104, null);
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23107, null);
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23105, null);
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23106, null);

            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23102, null);
        }

        if (FashionBaseUILogic.mFashionShowType == FashionShowType.FashionNormal)
        {

            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23102, (s, e) =>
            {
                if (GongnengYugaoMgr.IsGongNengOpened(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua, false))
                    GetGameObject("ClosetRedPoint").SetActive(e.IsActive);
            });
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23104, (s, e) =>
            {
                if (GongnengYugaoMgr.IsGongNengOpened(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua, false))
                    GetGameObject("FashionRedPoint").SetActive(e.IsActive);
            });
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23107, (s, e) =>
            {
                if (GongnengYugaoMgr.IsGongNengOpened(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua, false))
                    GetGameObject("HorcruxRedPoint").SetActive(e.IsActive);
            });
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23105, (s, e) =>
            {
                if (GongnengYugaoMgr.IsGongNengOpened(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua, false))
                    GetGameObject("WingRedPoint").SetActive(e.IsActive);
            });
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23106, (s, e) =>
            {
                if (GongnengYugaoMgr.IsGongNengOpened(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua, false))
                    GetGameObject("WeaponRedPoint").SetActive(e.IsActive);
            });

            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23108, null);
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23111, null);
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23109, null);
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23110, null);

            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23103, null);

        }
    }

    /// <summary>
    /// Returns at once if the window is not open. Clearing curSelectOutFit to None means the next
    /// OnUILoadFinish selects no tab on its own. All ten activity-tip ids of both modes are passed
    /// null, and the model loader is stopped before the base close.
    /// </summary>
    public override void Close()
    {
        if (!m_bIsOpen)
        {
            return;
        }

        FashionContext.isJumpTo = false;
        FashionContext.curSelectOutFit = OutFitTypeEnum.None;

        AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23104, null);
        AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23107, null);
        AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23105, null);
        AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23106, null);
        AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23108, null);
        AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23111, null);
        AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23109, null);
        AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23110, null);
        AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23103, null);
        AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(23102, null);

        if (null != currentSurfaceData)
        {
            currentSurfaceData.Clear();
            currentSurfaceData = null;
        }
        if (null != mRoleResLoader)
        {
            mRoleResLoader.Stop();
        }
        base.Close();

    }
    /// <summary>
    /// Shows or hides the loaded 3D model target. It does nothing before a target exists.
    /// </summary>
    protected override void SetModelState(bool flag)
    {
        if (null != mModel3DShow && null != mModel3DShow._Target)
        {
            mModel3DShow._Target.SetActive(flag);
        }
    }

    #region 升阶，升星

    /// <summary>
    /// The icon whose selection frame is currently lit, so the next click can turn it off.
    /// </summary>
    GoodsIcon last = null;
    /// <summary>
    /// When both gi and last are null, the method returns. A null gi keeps the old frame lit but
    /// still clears currentIcon and pushes data. A non-null gi moves the frame from last to gi. The
    /// Context is looked up before being added, so no second component is created. The red points
    /// are refreshed for the pushed goods.
    /// </summary>
    public void OnClickItemEvent(GoodsIcon gi, GoodsData data)
    {
        if (null == last && null == gi)
        {
            return;
        }

        if (null == gi)
        {
            if (null != last)
            {
                last.SetSelectSprite(true, GoodsIcon.GoodsIconSelectType.Kuang);
            }
        }
        else
        {
            if (null != last)
            {
                last.SetSelectSprite(false, GoodsIcon.GoodsIconSelectType.Kuang);

            }
            gi.SetSelectSprite(true, GoodsIcon.GoodsIconSelectType.Kuang);
            last = gi;
        }
        currentIcon = gi;

        if (null != m_Content)
        {

            if (null == Context)
            {
                Context = m_Content.GetComponent<ContentContext>();
            }
            if (null == Context)
            {
                Context = m_Content.AddComponent<ContentContext>();
            }
            Context.PushData(data, curQiangHuaTab);
            RefreshRedPoint(data);
        }



    }

    /// <summary>
    /// Does nothing while the window is closed or has no Context. Null goods hide both tab red
    /// points. Otherwise GetRedPointState must return key 1 (star) and key 2 (grade), because the
    /// dictionary indexer throws on a missing key.
    /// </summary>
    void RefreshRedPoint(GoodsData data)
    {
        if (isOpen() && null != Context)
        {
            if (null == data)
            {
                Context.SetUpStarRedPontVisible(false);
                Context.SetUpGradeRedPointVisible(false);
            }
            else
            {

                Dictionary<int, bool> dic = Context.GetRedPointState(data);
                Context.SetUpStarRedPontVisible(dic[1]);
                Context.SetUpGradeRedPointVisible(dic[2]);
            }
        }
    }

    /// <summary>
    /// Rebinds the close button by looking it up under m_Content. Context must already exist.
    /// </summary>
    public void InitContentContext()
    {
        Context.m_CloseBtn = GetTMButton("CloseBtn", m_Content);
    }

    /// <summary>
    /// The selected icon takes the refetched goods data, and the goods are pushed into the Context.
    /// In normal mode the model is reloaded only when the ShaderID entry at the new star differs
    /// from Context.GetId(). For example, with ShaderID "10,11,12" and Forge_Star 2, entry "12" is
    /// compared, and a star past the list's end skips the check. In closet mode every closet icon
    /// is re-judged. Both slots, the panel, the success window, the closet attributes and the red
    /// points follow.
    /// </summary>
    public void UpStarS2CRespond(SurfaceStarUp data)
    {
        GoodsData newDataStar = GoodsManager.GetGoodsDataByDbID(data.dbid);

        if (null != currentIcon)
        {
            currentIcon.goodsData = newDataStar;
        }

        //升星的时候刷新数据源
        GoodsData gd = GoodsManager.GetGoodsDataByDbID(data.dbid);

        if (FashionShowType.FashionNormal == FashionBaseUILogic.mFashionShowType)
        {
            if (null != Context)
            {
                Context.PushData(gd, curQiangHuaTab);
                int nextid = Context.GetId();
                string[] s = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID).ShaderID.Split(',');
                if (s.Length > 0 && s.Length > gd.Forge_Star)
                {
                    if (Global.SafeConvertToInt32(s[gd.Forge_Star]) != nextid)
                    {
                        SetFashionVisible();
                    }
                }
            }
        }
        else
        {
            GoodsIcon gd_icon = null;
            int childCount = m_ClosetTable.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                gd_icon = m_ClosetTable.transform.GetChild(i).GetComponentInChildren<GoodsIcon>();
                if (gd_icon != null)
                {
                    if (gd_icon.goodsData != null)
                    {
                        LoadIconCallBack(gd_icon, gd_icon.GoodData);
                    }
                }
            }
        }


        if (m_FirstPos == null)
        {
            return;
        }
        GoodsIcon icon = m_FirstPos.GetComponentInChildren<GoodsIcon>();

        if (m_FirstPos != null && icon != null)
        {
            if (icon.GoodData != null)
            {
                LoadIconCallBack(icon, icon.GoodData);
            }
        }

        icon = m_SecondPos.GetComponentInChildren<GoodsIcon>();
        if (m_FirstPos != null && icon != null)
        {
            if (icon.GoodData != null)
            {
                LoadIconCallBack(icon, icon.GoodData);
            }
        }

        icon = null;


        //刷新模型
        if (null != Context)
        {
            Context.PushData(gd, curQiangHuaTab);
        }
        //升星成功，信息提示
        OpenShengXingSuccess(gd);

        // 显示已穿上的衣柜物品属性
        ShowClosetPosAttr();

        RefreshRedPoint(gd);
    }

    /// <summary>
    /// While the window is open, refreshes the panel red points for the selected goods and
    /// re-judges both slot icons. Closet icons are not touched here.
    /// </summary>
    public void OnAddGoodsRefreshRedPoint()
    {
        if (isOpen())
        {
            if (null != currentIcon)
            {
                RefreshRedPoint(currentIcon.goodsData);
            }

            GoodsIcon icon = null;
            if (m_FirstPos != null)
            {
                icon = m_FirstPos.GetComponentInChildren<GoodsIcon>();
                if (icon != null && icon.GoodData != null)
                    LoadIconCallBack(icon, icon.GoodData);
            }
            if (m_SecondPos != null)
            {
                icon = m_SecondPos.GetComponentInChildren<GoodsIcon>();
                if (icon != null && icon.GoodData != null)
                    LoadIconCallBack(icon, icon.GoodData);
            }
            icon = null;
        }
    }


    /// <summary>
    /// Opens the success window and fills it only when the instance is a GradeUpSuccessLogic. Key 1
    /// holds a type-1 row, and attribute rows of type 2 start at key 2. Each row pairs the old
    /// value with the new one and the attribute name.
    /// </summary>
    public void OpenShengXingSuccess(GoodsData data)
    {
        int id = data.GoodsID;
        int star = data.Forge_Star;

        TMUITool.UI(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess);
        GradeUpSuccessLogic petStarUpSucess = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess) as GradeUpSuccessLogic;

        if (null != petStarUpSucess)
        {
            DictionaryView<int, GradeUpData> dic = new DictionaryView<int, GradeUpData>();
            dic.Add(1, new GradeUpData(1, string.Empty, string.Empty, string.Empty));
            int index = 2;
            ListView<OutFitStarVO> VOList = OutFitStarVO.GetDataListById(data.GoodsID);

            OutFitVO outVO = OutFitVO.GetOutFitVOByGoodID(data.GoodsID);
            OutFitStarVO currentVO = null;
            OutFitStarVO nextVO = null;
            // The star configs for the goods are scanned for the level just left (Forge_Star - 1)
            // and the level just reached. If none matches the old level, currentVO stays null and
            // its attributes use a star factor of 1 with no star bonuses.
            for (int i = 0; i < VOList.Count; i++)
            {
                //当前的星级
                if (VOList[i].StarLevel == data.Forge_Star - 1)
                {
                    currentVO = VOList[i];
                }
                if (VOList[i].StarLevel == data.Forge_Star)
                {
                    nextVO = VOList[i];
                }
            }
            Dictionary<int, float> currentDic = GetAttrDic(currentVO, outVO, data.Forge_level);

            Dictionary<int, float> nextDic = GetAttrDic(nextVO, outVO, data.Forge_level);

            Dictionary<int, string> currentString = CombineValue(currentDic);
            Dictionary<int, string> nextString = CombineValue(nextDic);

            if (currentDic.Count > 0 && nextString.Count > 0)
            {
                foreach (var pair in nextString)
                {

                    RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(pair.Key);
                    if (currentString.ContainsKey(pair.Key))
                    {
                        string temp = currentString[pair.Key];
                        string temp_Next = pair.Value;
                        if (currentDic.ContainsKey(pair.Key))
                        {
                            // Combined attributes come as "min-max" strings, and each bound is
                            // raised by the attribute's own float value. For example, "10-20" with
                            // 5 becomes "15-25". The same is done for the next level when nextDic
                            // holds the key.
                            string[] b = temp.Split('-');
                            float addValue_Min = Global.SafeConvertToFloat(b[0]) + currentDic[pair.Key];
                            float addValue_Max = Global.SafeConvertToFloat(b[1]) + currentDic[pair.Key];
                            temp = addValue_Min.ToString() + "-" + addValue_Max.ToString();
                            //下一级

                            if (nextDic.ContainsKey(pair.Key))
                            {
                                string[] b1 = temp_Next.Split('-');
                                float addValue_Min1 = Global.SafeConvertToFloat(b1[0]) + nextDic[pair.Key];
                                float addValue_Max1 = Global.SafeConvertToFloat(b1[1]) + nextDic[pair.Key];
                                temp_Next = addValue_Min1.ToString() + "-" + addValue_Max1.ToString();
                            }
                        }
                        dic.Add(index++, new GradeUpData(2, "[adbac8]" + temp + "[-]", "[7ae47a]" + temp_Next + "[-]", "[8dacc8]" + vo.Name + "[-]"));
                    }
                }
            }

            if (currentDic.Count > 0)
            {
                foreach (var pair in currentDic)
                {
                    string current = string.Empty;
                    string cnext = string.Empty;
                    RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(pair.Key);
                    // Attributes belonging to a combined group are skipped here, since the first
                    // loop has already written their rows.
                    if (ContainCombineKey(pair.Key))
                    {
                        continue;
                    }
                    else
                    {
                        if (!currentString.ContainsKey(pair.Key))
                        {
                            current = pair.Value.ToString();
                            float nextValue = 0f;
                            nextDic.TryGetValue(pair.Key, out nextValue);
                            cnext = nextValue.ToString();
                            // Attributes whose RoleTipVO Type is not 1 are shown as percentages,
                            // so 0.05 becomes "5%". Type 1 values are rounded up to whole numbers,
                            // so 12.3 becomes "13" and 12 stays "12".
                            if (vo.Type != 1)
                            {
                                current = (Global.SafeConvertToFloat(current) * 100).ToString() + "%";
                                cnext = (Global.SafeConvertToFloat(cnext) * 100).ToString() + "%";
                            }
                            else
                            {
                                current = (Global.SafeConvertToFloat(current) - (int)Global.SafeConvertToFloat(current) > 0) ? (((int)Global.SafeConvertToFloat(current) + 1).ToString()) : (((int)Global.SafeConvertToFloat(current)).ToString());
                                cnext = (Global.SafeConvertToFloat(cnext) - (int)Global.SafeConvertToFloat(cnext) > 0) ? (((int)Global.SafeConvertToFloat(cnext) + 1).ToString()) : (((int)Global.SafeConvertToFloat(cnext)).ToString());
                            }
                        }
                        // Rows where both the old and new values are zero or below are left out.
                        if (Global.SafeConvertToFloat(current) <= 0f  && Global.SafeConvertToFloat(cnext) <= 0f)
                        {
                            continue;
                        }
                        dic.Add(index++, new GradeUpData(2, "[adbac8]" + current + "[-]", "[7ae47a]" + cnext + "[-]", "[8dacc8]" + vo.Name + "[-]"));
                    }
                }
            }

            petStarUpSucess.ShowData(string.Empty, dic, 2);

            // The flag passed on is true only when the reached star config's LiuGuangId is
            // non-empty. The effect then plays for the star read at entry, which is the new star.
            bool hasSurface = nextVO.LiuGuangId.Equals(string.Empty);

            // 显示属性
            petStarUpSucess.ShowPetStarSuccess(data, null, !hasSurface, nextVO.LiuGuangName, true);

            //播放特效
            if (null != Context)
            {
                Context.PlayUpStarEffect(star);
            }
        }
        ShowFightNumUI();
    }

    /// <summary>
    /// Starts from CalualteAttr's growth values. When VO is given, it sums the StarProperty bonus
    /// of every config under VO.StarID whose StarLevel is at most VO.StarLevel. For example, with
    /// configs at levels 1 and 2 giving +2 each and VO at level 2, a base of 30 becomes 34. Bonus
    /// attributes missing from the base result are dropped.
    /// </summary>
    public Dictionary<int, float> GetAttrDic(OutFitStarVO VO, OutFitVO fitVO, int level)
    {
        Dictionary<int, float> attrs = new Dictionary<int, float>();
        Dictionary<int, float> addDic = new Dictionary<int, float>();
        Dictionary<int, float> startAttDic = new Dictionary<int, float>();

        attrs = CalualteAttr(VO, fitVO, level);
        if (null != VO)
        {
            int starId = VO.StarID;
            ListView<OutFitStarVO> starOutFitList = OutFitStarVO.GetDataListById(starId);
            OutFitStarVO starOutFitVO = null;
            for (int i = 0; i < starOutFitList.Count; ++i)
            {
                starOutFitVO = starOutFitList[i];
                if (starOutFitVO.StarLevel <= VO.StarLevel)
                {
                    // Each StarProperty is read as "field,value". The field name is mapped to an
                    // attribute id through RoleTipVO.GetIdByZiDuan, and bonuses for the same id
                    // add up.
                    string[] datas = starOutFitVO.StarProperty.Split(',');
                    int type = RoleTipVO.GetIdByZiDuan(datas[0]);
                    float value = Global.SafeConvertToFloat(datas[1]);
                    if (!startAttDic.ContainsKey(type))
                    {
                        startAttDic.Add(type, value);
                    }
                    else
                    {
                        float oldValue = startAttDic[type];
                        startAttDic[type] = value + oldValue;
                    }
                }
            }
        }

        //合并到主属性
        if (null != attrs && attrs.Count > 0)
        {
            foreach (var pair in attrs)
            {
                if (!addDic.ContainsKey(pair.Key))
                {
                    addDic.Add(pair.Key, pair.Value);
                }
            }
        }
        if (null != startAttDic && startAttDic.Count > 0)
        {
            foreach (var pair in startAttDic)
            {
                // Only keys already present from CalualteAttr receive the star bonuses.
                if (addDic.ContainsKey(pair.Key))
                {
                    addDic[pair.Key] = addDic[pair.Key] + pair.Value;
                }
            }
        }


        return addDic;
    }

    /// <summary>
    /// Parses ProPerty and PropertyUp into attribute-id maps. For each growth entry, level × growth
    /// × StarParam is kept when positive, and the star factor is 1 when SVO is null. A level of 0
    /// or below counts as 1. For example, growth 4 at level 3 with StarParam 1.5 gives 18, and at
    /// level 0 it gives 6.
    /// </summary>
    public Dictionary<int, float> CalualteAttr(OutFitStarVO SVO, OutFitVO VO, int lv)
    {
        Dictionary<int, float> view = new Dictionary<int, float>();
        string propertyStr = VO.ProPerty;
        string propertyUpStr = VO.PropertyUp;

        Dictionary<int, float> attrDic = GetOutFitAttrBySplit(propertyStr);
        Dictionary<int, float> attrUpDic = GetOutFitAttrBySplit(propertyUpStr);
        float star = 1f;
        if (SVO != null)
        {
            star = SVO.StarParam;
        }

        foreach (var pair in attrUpDic)
        {
            float value = 0f;
            int key = pair.Key;
            float attrValue = 0f;
            if (lv <= 0)
            {
                lv = 1;
            }
            if (attrDic.TryGetValue(key, out attrValue))
            {

                if (SVO != null)
                {
                    value = (lv) * pair.Value * (star);
                }
                else
                {
                    value = (lv) * pair.Value * (1f);
                }
                // Zero or negative products are left out of the result. Keys come from one
                // dictionary, so Add never meets a duplicate key.
                if (value > 0)
                {
                    view.Add(key, value);
                }
                attrDic.Remove(key);

            }
            else
            {

                if (SVO != null)
                {
                    value = (lv) * pair.Value * (star);
                }
                else
                {
                    value = (lv) * pair.Value * (1f);
                }

                if (value > 0)
                {
                    view.Add(key, value);
                }
            }
        }


        return view;
    }
    #endregion

    #endregion
}
