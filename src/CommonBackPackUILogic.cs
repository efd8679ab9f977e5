#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using RalroTia;
using UnityEngine;

#endregion

/// <summary>
/// Derives from SelroRel and overrides its InitializeComponent, OnUILoadFinish, Update and Close
/// hooks, so the control fields found in InitializeComponent are in place before any handler wired
/// in OnUILoadFinish runs.
/// </summary>
public class CommonBackPackUILogic : SelroRel
{
    /// <summary>
    /// The first six names are looked up as children of the m_OpenGrid expansion popup rather than
    /// of the whole window.
    /// </summary>
    private const string OpenGrid_Btn_NO = "OpenGrid_Btn_NO";

    private const string OpenGrid_Btn_OK = "OpenGrid_Btn_OK";

    private const string OpenGrid_Btn_Close = "OpenGrid_Btn_Close";

    private const string LblOpeningGridsCount = "LblOpeningGridsCount";

    private const string LblOpeningGridsTime = "LblOpeningGridsTime";

    private const string LblOpeningGridsCost = "LblOpeningGridsCost";

    private const string SelectCangku = "SelectCangku";

    protected const string Btn_CangKu = "Btn_CangKu";

    protected const string Btn_ClearUp = "Btn_ClearUp";

    protected const string Btn_RongLian = "Btn_RongLian";

    protected const string Btn_TiaoZhuanRongLian = "Btn_TiaoZhuanRongLian";

    protected const string TitleTab = "TitleTab";

    protected const string BagTabSprite = "BagTabSprite";

    protected const string AllTab = "AllTab";

    protected const string EquipTab = "EquipTab";

    protected const string CostItemTab = "CostItemTab";

    protected const string MaterialItemTab = "MaterialItemTab";

    protected const string beibao_you = "beibao_you";

    protected const string GoodIconItem = "GoodIconItem";

    protected const string OpenGrid = "OpenGrid";

    protected const string BagTable = "BagTable";

    protected const string BagScrollView = "BagScrollView";

    protected const string OpenGridTime = "OpenGridTime";

    protected const string PetTab = "PetTab";

    private const string CoolDownCD = "CoolDownCD";

    private const string MaskImage = "MaskImage";

    private const string Btn_BackUP = "Btn_BackUP";

    /// <summary>
    /// Backing field of iBaoGuoMode. ShowBagGridItem, isAdaptForCurrent and OnClickDisableGrid read
    /// this field directly, so the item filter follows the mode even when the property setter
    /// skipped its layout changes because the window was closed.
    /// </summary>
    private BaoGuoMode _iBaoGuoMode = BaoGuoMode.BackPack;

    /// <summary>
    /// Set to this instance in OnUILoadFinish and cleared in Close, so it is null while no backpack
    /// layout is loaded.
    /// </summary>
    public static CommonBackPackUILogic CommonBackInstance;

    private TMButton m_OpenGrid_Btn_NO;

    private TMButton m_OpenGrid_Btn_OK;

    private TMButton m_OpenGrid_Btn_Close;

    private UILabel m_LblOpeningGridsCount;

    private UILabel m_LblOpeningGridsTime;

    private UILabel m_LblOpeningGridsCost;

    protected GameObject m_Left;

    protected GameObject m_Role3DModal;

    private GameObject m_SelectCangku;

    protected TMButton m_Btn_CangKu;

    protected TMButton m_Btn_ClearUp;

    protected TMButton m_Btn_RongLian;

    public TMButton m_Btn_BackUP;

    protected UISprite m_TitleTab;

    protected GameObject m_BagTabSprite;

    protected GameObject m_AllTab;

    protected GameObject m_EquipTab;

    protected GameObject m_PetTab;

    protected GameObject m_CostItemTab;

    protected GameObject m_MaterialItemTab;

    protected GameObject m_beibao_you;

    protected GameObject m_GoodIconItem;

    protected GameObject m_OpenGrid;

    protected UIGrid m_BagTable;

    protected UIScrollView m_BagScrollView;

    protected UILabel m_OpenGridTime;

    private UILabel m_CoolDownCD;

    private UISprite m_MaskImage;

    private DictionaryView<Transform, GoodIcon> mCacheIcon = new DictionaryView<Transform, GoodIcon>();

    /// <summary>
    /// In ChuShou and CangKu modes this decides what a click on a bag icon does: true shows the
    /// goods tip, and in CangKu mode false moves the item straight into the warehouse instead.
    /// </summary>
    public bool isShowTips = true;

    /// <summary>
    /// For icons built on the warehouse side of AddGoodIcon, true makes a click move the item back
    /// into the bag, and false shows a tip with the SelfPet owner type.
    /// </summary>
    public bool IsHouseBathDeal = true;

    private float lastTime = -1;

    private GoodIcon goodIcon;

    /// <summary>
    /// External callback, invoked by MouseLeftButtonUp in LiaoTian mode (goods plus IDType 5) and
    /// LianLu mode (icon plus null args), and by ShowExtWindow (this plus IDType 4).
    /// </summary>
    public DPSelectedItemEventHandler DPSelectedItem;

    /// <summary>
    /// Number of slots the player asked to open, set by OnClickDisableGrid as clicked index minus
    /// BagNum plus one, then used for the popup cost and sent in Handle_C2S_OpenGird.
    /// </summary>
    private int wantToAddGridsNum;

    /// <summary>
    /// Both tweens live on the scroll view and are replayed from the start on each tab switch.
    /// </summary>
    private TweenAlpha switchTweenAlpha;

    private TweenPanelStretch switchTweenPanelStrech;

    private bool isOpenHouseGird;

    public bool IsLianLuEquipBlue = true;

    public bool IsLianLuEquipPurple = true;

    public bool IsLianLuEquipOrange = true;

    /// <summary>
    /// parentPanel, selfPos and isCommonWay are set only by OpenCommonBackPack and are consumed by
    /// SetPanelDepth once the layout has loaded.
    /// </summary>
    private UIPanel parentPanel;

    private Vector3 selfPos;

    private bool isCommonWay;

    /// <summary>
    /// True from the sort button click until RefreshGoods(isForce: true) or ZhengLiBack runs; while
    /// true, further sort clicks are ignored, and clearing it is what starts the cooldown.
    /// </summary>
    private bool isZhengLi = false;

    /// <summary>
    /// The currently running ShowBagGridItem coroutine, kept so RefreshGoods can stop it before
    /// starting another fill over the same slots.
    /// </summary>
    private IEnumerator curShowBagGridItemItor;

    /// <summary>
    /// Tab filter read by ShowBagGridItem: 0 shows everything, 4 shows goods of Categoriy 33, 5 is
    /// set by MountEquip mode, and other values are compared with GoodVO.BeiBaoType in
    /// isAdaptForCurrent.
    /// </summary>
    public int CurrentTab;

    /// <summary>
    /// True while ShowBagGridItem is between its start and its last line; SafeRefreshGoods only
    /// restarts the fill while this is set.
    /// </summary>
    private bool cortureIsRuning = false;

    private List<GameObject> tabList = new List<GameObject>();

    /// <summary>
    /// showDict maps slot index to the pooled icon object placed there; entries persist across
    /// fills and are reused by AddGoodIcon until Close releases them.
    /// </summary>
    protected DictionaryView<int, GameObject> showDict = new DictionaryView<int, GameObject>();

    /// <summary>
    /// showGoodsData maps slot index to the goods shown there; a null value marks a free slot for
    /// GetFirstPos, and RemoveBackpackGoods and ResetShowGoodData write null rather than removing
    /// keys.
    /// </summary>
    protected DictionaryView<int, GoodsData> showGoodsData = new DictionaryView<int, GoodsData>();

    /// <summary>
    /// backSpriteDict maps slot index to its background sprite object, reused on later fills so
    /// backgrounds are created once per slot.
    /// </summary>
    protected DictionaryView<int, GameObject> backSpriteDict = new DictionaryView<int, GameObject>();

    /// <summary>
    /// Time.realtimeSinceStartup value at which the sort cooldown ends; realtime is used so the
    /// cooldown is not affected by time scale.
    /// </summary>
    private float overTime = 0f;

    /// <summary>
    /// Sort cooldown length in seconds, loaded from the CangKuTime system parameter in
    /// OnUILoadFinish; it also divides the remaining time to get the mask fill.
    /// </summary>
    private float CdTime = -1f;

    protected int EventPos = -1;

    private int curWantToAddGridsNum = -1;

    /// <summary>
    /// The cooldown display coroutine runs on MainGame._current rather than on this panel, so it is
    /// stopped explicitly before restarting and in Close.
    /// </summary>
    private IEnumerator zhengLiCdCorture;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.NONE;
    }

    #region UI control

    /// <summary>
    /// Opens the backpack as a child of another panel. Closing first makes a second call rebuild
    /// from scratch, since Close releases all icons; the parent and position are stored for
    /// SetPanelDepth, which runs after load because isCommonWay is set here.
    /// </summary>
    public void OpenCommonBackPack(UIPanel parentPanel, Vector3 pos)
    {
        if (isOpen()) Close();

        this.parentPanel = parentPanel;
        selfPos = pos;
        isCommonWay = true;

        Open();
        LoadUIByPath(UIConst.UI_COMMONBACKPACK_PATH);
        OpenForm();
    }


    /// <summary>
    /// Fetches every control by its child name; the expansion popup's buttons and labels are
    /// searched under m_OpenGrid, so that object must be found before them. Global.InitBagParams is
    /// called after the lookups.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_SelectCangku = GetGameObject(SelectCangku);
        m_Btn_CangKu = GetTMButton(Btn_CangKu);
        m_Btn_ClearUp = GetTMButton(Btn_ClearUp);
        m_Btn_RongLian = GetTMButton(Btn_RongLian);
        m_TitleTab = GetSprite(TitleTab) as UISprite;
        m_BagTabSprite = GetGameObject(BagTabSprite);
        m_AllTab = GetGameObject(AllTab);
        m_PetTab = GetGameObject(PetTab);
        m_EquipTab = GetGameObject(EquipTab);
        m_CostItemTab = GetGameObject(CostItemTab);
        m_MaterialItemTab = GetGameObject(MaterialItemTab);

        m_beibao_you = GetGameObject(beibao_you);

        m_GoodIconItem = GetGameObject(GoodIconItem);
        m_OpenGrid = GetGameObject(OpenGrid);
        m_BagTable = GetGrid(BagTable);
        m_BagScrollView = GetUIScrollView(BagScrollView);
        m_OpenGridTime = GetLabel(OpenGridTime);
        m_CoolDownCD = GetLabel(CoolDownCD);
        m_MaskImage = GetSprite(MaskImage) as UISprite;
        m_Btn_BackUP = GetTMButton(Btn_BackUP);
        // 扩充背包
        m_OpenGrid_Btn_NO = GetTMButton(OpenGrid_Btn_NO, m_OpenGrid);
        m_OpenGrid_Btn_OK = GetTMButton(OpenGrid_Btn_OK, m_OpenGrid);
        m_OpenGrid_Btn_Close = GetTMButton(OpenGrid_Btn_Close, m_OpenGrid);
        m_LblOpeningGridsCount = GetLabel(LblOpeningGridsCount, m_OpenGrid);
        m_LblOpeningGridsTime = GetLabel(LblOpeningGridsTime, m_OpenGrid);
        m_LblOpeningGridsCost = GetLabel(LblOpeningGridsCost, m_OpenGrid);


        Global.InitBagParams();
    }

    /// <summary>
    /// Runs once the layout is loaded: registers the static instance, loads the sort cooldown,
    /// wires tab, sort, warehouse, smelt and popup buttons, and performs the first fill on tab 0.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        CommonBackInstance = this;
        CdTime = ConfigSystemParam.GetSystemParamIntNumByName("CangKuTime");
        switchTweenAlpha = m_BagScrollView.GetComponent<TweenAlpha>();
        switchTweenPanelStrech = m_BagScrollView.GetComponent<TweenPanelStretch>();

        // tabList order only drives highlighting in SwicthTab, which reads a UILabel from each
        // entry without a null check, so each tab object needs one.
        tabList.Add(m_AllTab);
        tabList.Add(m_EquipTab);
        tabList.Add(m_PetTab);
        tabList.Add(m_CostItemTab);
        tabList.Add(m_MaterialItemTab);
        // Each tab handler returns early when its tab is already active so a repeat click does not
        // restart the fill; CurrentTab is assigned before RefreshGoods because the coroutine
        // filters by CurrentTab, not by the argument.
        UIEventListener.Get(m_AllTab).onClick =
            (o) =>
            {
                if (CurrentTab == 0) return;
                CurrentTab = 0;
                RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1, 0, false);
                SwicthTab(m_AllTab);
                RefreshGoods(0);
            };
        // The pet tab is third in tabList but uses CurrentTab 4, which ShowBagGridItem treats as
        // the Categoriy 33 filter.
        UIEventListener.Get(m_PetTab).onClick =
            (o) =>
            {
                if (CurrentTab == 4) return;
                RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1, 0, false);
                CurrentTab = 4;
                SwicthTab(m_PetTab);
                RefreshGoods(4);
            };
        UIEventListener.Get(m_EquipTab).onClick =
        (o) =>
        {
            if (CurrentTab == 1) return;
            RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1, 0, false);
            CurrentTab = 1;
            SwicthTab(m_EquipTab);
            RefreshGoods(1);
        };

        UIEventListener.Get(m_CostItemTab).onClick =
        (o) =>
        {
            if (CurrentTab == 2) return;
            RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1, 0, false);
            CurrentTab = 2;
            SwicthTab(m_CostItemTab);
            RefreshGoods(2);
        };
        UIEventListener.Get(m_MaterialItemTab).onClick =
        (o) =>
        {
            if (CurrentTab == 3) return;
            RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1, 0, false);
            CurrentTab = 3;
            SwicthTab(m_MaterialItemTab);
            RefreshGoods(3);
        };
        
        // CurrentTab still has its default of 0 here, so the first fill shows all goods, matching
        // the toggle set on the next line.
        RefreshGoods(0);
        m_AllTab.GetComponent<UIToggle>().value = true;

        m_Btn_ClearUp.AudioName = UIAudioName.SpecailAudio;
        // The click only sends the sort request; the cooldown begins later when
        // RefreshGoods(isForce: true) or ZhengLiBack sees isZhengLi set. During an active cooldown
        // a hint is shown and nothing is sent.
        m_Btn_ClearUp.MouseLeftButtonUp = (ev) =>
                {
                    if (isZhengLi) return;

                    if(IsZhengLiCDing())
                    {
                        Super.HintMainText(Localization.Get("STR_ZHENGLIGUOYUPINFAN5404"));
                        return;
                    }
                    isZhengLi = true;
                    ResetBackpackBag();

                };
        if(m_Btn_CangKu!=null)
        {
            // Toggles the warehouse: if its window is open, it closes it, returns to BackPack mode
            // and restores the left panel and the 3D model's collider and target; otherwise it
            // opens the warehouse through TMUITool.UI and switches to CangKu mode.
            m_Btn_CangKu.MouseLeftButtonUp = (ob) =>
            {
                GameUIFrameLogic logic = null;
                if (GameUIFrameLogic.GetInstance() != null)
                {
                    logic = GameUIFrameLogic.GetInstance();
                }
                if (logic == null) return;


                // The current window's OnClose callback is cleared before the warehouse window is
                // opened or closed.
                if (logic.GetCurOpenWindow() != null)
                {
                    logic.GetCurOpenWindow().OnClose = null;
                }
                CangKuUILogic tempcang = logic.GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_CangKu) as CangKuUILogic;
                if (tempcang != null && tempcang.isOpen())
                {
                    // Assigning iBaoGuoMode goes through the property setter; for BackPack and
                    // CangKu the setter changes no layout, but clicks and filters follow the new
                    // mode.
                    iBaoGuoMode = BaoGuoMode.BackPack;
                    tempcang.Close();
                    if (m_SelectCangku != null)
                        m_SelectCangku.SetActive(false);
                    m_Btn_CangKu.Label.text = Localization.Get("STR_Backpack_BtnHouse");
                    if (m_Left != null)
                        m_Left.SetActive(true);

                    if (m_Role3DModal != null)
                    {
                        Modal3DShow modal = m_Role3DModal.GetComponent<Modal3DShow>();
                        if (modal != null)
                        {
                            modal.gameObject.GetComponent<BoxCollider>().enabled = true;
                        }
                        if (modal != null && modal._Target != null)
                            modal._Target.SetActive(true);
                    }
                }
                else
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_CangKu, true, false, true, true, null);
                    if (tempcang != null)
                    {
                        if (!tempcang.isOpen())
                            tempcang.Open();
                        tempcang.ShowCangKuBar();
                    }
                    m_SelectCangku.SetActive(true);
                    m_Btn_CangKu.Label.text = Localization.Get("STR_GUANBICANGKU5406");
                    iBaoGuoMode = BaoGuoMode.CangKu;
                }

            };
        }
        

        // The smelt button shares the static ehb handler rather than a per-instance lambda.
        m_Btn_RongLian.MouseLeftButtonUp = ehb;
        m_OpenGrid_Btn_NO.MouseLeftButtonUp = (ev) => { m_OpenGrid.SetActive(false); };
        m_OpenGrid_Btn_OK.MouseLeftButtonUp = (ev) => { HandleBtn_OpenGrids_OK(); };
        m_OpenGrid_Btn_Close.MouseLeftButtonUp =(ev) => { m_OpenGrid.SetActive(false); };

        if (isCommonWay)
        {
            SetPanelDepth();
        }
        
    }

    /// <summary>
    /// Opens the HunQiSystem window only when that function is unlocked for the player; otherwise
    /// the click does nothing and shows no hint.
    /// </summary>
    static ButtonUpEventHandler ehb = (obj) =>
    {
           if (GameUIFrameLogic.GetInstance() != null && GameUIFrameLogic.GetInstance().GetCurOpenWindow() != null)
           {
               GameUIFrameLogic.GetInstance().GetCurOpenWindow().OnClose = null;
           }

           if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.HunQiSystem))
           {
               TMUITool.UI(E_UIWindows_Type.E_UIWindows_HunQiSystem, true, true, true, true, null);
           }

       };

    /// <summary>
    /// Puts this panel one depth above the parent so it draws on top, moves it to selfPos in world
    /// space, then reparents it; SetParent keeps world position by default, so the placement
    /// survives the reparent.
    /// </summary>
    private void SetPanelDepth()
    {
        if (null != parentPanel)
        {
            WindowDepth = parentPanel.depth + 1;
            this.aTmUIPanel.transform.position = selfPos;
            this.aTmUIPanel.transform.SetParent(parentPanel.transform);
        }
    }

    /// <summary>
    /// TAB 切换
    /// </summary>
    /// <param name="curTab"></param>
    private void SwicthTab(GameObject curTab)
    {
        // The selection marker sits at the chosen tab's local position offset by (20, 16).
        m_beibao_you.transform.localPosition = curTab.transform.localPosition + new Vector3(20, 16, 0);
        // The selected tab gets flat white text; every other tab gets a white-to-0xa8b5c5
        // gradient, so any previous highlight is undone.
        for (int i = 0; i < tabList.Count; i++ )
        {
            UILabel tempLabel = tabList[i].GetComponent<UILabel>();
            if(tabList[i] == curTab)
            {
                tempLabel.color =TMUITool.HexToColorEx(0xffffff);
                tempLabel.applyGradient = false;
            }
            else
            {
                tempLabel.applyGradient = true;
                tempLabel.color = TMUITool.HexToColorEx(0xffffff);
                tempLabel.gradientTop = TMUITool.HexToColorEx(0xffffff);
                tempLabel.gradientBottom = TMUITool.HexToColorEx(0xa8b5c5);
            }
        }
        
        // Zero delay plus ResetToBeginning makes both tweens replay from their start on each
        // switch, even if the previous play was still running.
        switchTweenPanelStrech.delay = 0.0f;
        switchTweenPanelStrech.ResetToBeginning();
        switchTweenPanelStrech.PlayForward();

        switchTweenAlpha.delay = 0.0f;
        switchTweenAlpha.ResetToBeginning();
        switchTweenAlpha.PlayForward();

    }
    #endregion
    #region Business logic

    /// <summary>
    /// Scans the equipped goods list and returns the first item whose category fits equipment slot
    /// pos (0 to 9), or null when none fits or pos is outside that range. Dictionary order decides
    /// which match wins if several fit.
    /// </summary>
    protected GoodsData GetGoodsDataFormRoleData(int pos)
    {
        if (Super.GData.RoleUsingGoodsDataList == null)
            return null;
        Dictionary<long, GoodsData> d = Super.GData.RoleUsingGoodsDataList;
        foreach (GoodsData gd in d.Values)
        {
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (goodVO == null)
            {
                continue;
            }

            int categoriy = goodVO.Categoriy;
            int handType = goodVO.HandType;
            int bagIndex = gd.BagIndex;
            // Example: with Occupation 4, an item of Categoriy 17, ActionType 1 and HandType 1 is
            // treated as HandType 2; with BagIndex 0 it then fails both checks for pos 0 and
            // matches the second check for pos 1.
            if (Global.Data.roleData.Occupation == 4 
                && categoriy == 17
                && goodVO.ActionType == 1
                && handType == 1)
            {
                handType = 2;
            }
            switch (pos)
            {
                case 0:     //左手
                    if (categoriy >= 11 && categoriy <= 25 && handType == 1)
                    {
                        return gd;
                    }
                     // 副手的武器类型
                    if (handType== 2 && bagIndex != 0 && !GoodsManager.IsFashion(gd))
                    {
                        return gd;
                    }
                    break;
                case 1:     //右手
                    if (categoriy >= 11 && categoriy <= 25 && handType == 0)
                    {
                        return gd;
                    }
                    // 副手的武器类型
                    if (handType == 2 && bagIndex == 0 && !GoodsManager.IsFashion(gd))
                    {
                        return gd;
                    }
                    break;
                case 2:     //头
                    if (categoriy == 0)
                    {
                        return gd;
                    }
                    break;
                case 3:     //胸
                    if (categoriy == 1)
                    {
                        return gd;
                    }
                    break;
                case 4:     //腿
                    if (categoriy == 5)
                    {
                        return gd;
                    }
                    break;
                case 5:     //脚
                    if (categoriy == 2)
                    {
                        return gd;
                    }
                    break;
                // Ring slots are split by BagIndex: 0 goes to pos 6, any other value to pos 7.
                case 6:     //戒指 0
                    if (categoriy == 6 && gd.BagIndex == 0)
                    {
                        return gd;
                    }
                    break;
                case 7:     //戒指 1
                    if (categoriy == 6 && gd.BagIndex != 0)
                    {
                        return gd;
                    }
                    break;
                case 8:     //翅膀
                    if (categoriy == 3)
                    {
                        return gd;
                    }
                    break;
                case 9:     //宠物
                    if (categoriy == 4)
                    {
                        return gd;
                    }
                    break;
            }
        }
        return null;
    }
    


    /// <summary>
    /// Stops any running fill before starting a new one on aTmUIPanel. With isForce it also ends a
    /// pending sort: when a sort was requested, the cooldown starts now.
    /// </summary>
    public void RefreshGoods(int selectType, bool isForce = false)
    {
        if (curShowBagGridItemItor != null)
        {
            aTmUIPanel.StopCoroutine(curShowBagGridItemItor);
        }

        curShowBagGridItemItor = ShowBagGridItem();
        aTmUIPanel.StartCoroutine(curShowBagGridItemItor);
        if(isForce)
        {
            if(isZhengLi)
            {
                OnZhengLiCD();
            }
            isZhengLi = false;
        }
    }

    /// <summary>
    /// Restarts the fill only while one is in progress, so a fill working on stale data picks up
    /// the current list; when no fill is running nothing is redrawn.
    /// </summary>
    public void SafeRefreshGoods()
    {
        if (cortureIsRuning)
        {
            RefreshGoods(0);
        }
    }

    /// <summary>
    /// 选择动作引发的背包处理
    /// </summary>
    public void ZhengLiBack()
    {
        if (isZhengLi)
        {
            OnZhengLiCD();
        }
        isZhengLi = false;
    }

    public void RefreshBaoZangGoods()
    {
        RefreshGoods(CurrentTab, false);
    }

    /// <summary>
    /// Builds the visible list a frame later, clears all slot data, places icons at indexes 0..n-1
    /// in list order, then pads the rest of the grid with backgrounds and repositions the grid and
    /// scroll view.
    /// </summary>
    private IEnumerator ShowBagGridItem()
    {
        cortureIsRuning = true;

        yield return new WaitForEndOfFrame();
        List<GoodsData> temp = new List<GoodsData>();
        if (Global.Data.roleData.GoodsDataList != null)
        {
            for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
            {
                GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(Global.Data.roleData.GoodsDataList[i].GoodsID);
                // The pet tab checks only Categoriy 33 and skips the count, Using and Site checks
                // below, so items outside the bag or in use can appear there.
                if (CurrentTab == 4 )
                {
                    if (vo != null && vo.Categoriy == 33)
                    {
                        temp.Add(Global.Data.roleData.GoodsDataList[i]);
                    }
                    continue;
                }
                // Every other tab keeps only goods with a non-zero count that are not in use and
                // sit in Site 0.
                if (Global.Data.roleData.GoodsDataList[i].GCount == 0 ||
                    Global.Data.roleData.GoodsDataList[i].Using > 0 ||
                    Global.Data.roleData.GoodsDataList[i].Site != 0)
                {
                    continue;
                }
                // StallNewState drops Binding 1 goods on every tab; MountEquip mode shows only
                // mount equipment whatever the tab is.
                if (_iBaoGuoMode == BaoGuoMode.StallNewState)
                {
                    if (Global.Data.roleData.GoodsDataList[i].Binding==1)
                    {
                        continue;
                    }
                }
                else if (_iBaoGuoMode == BaoGuoMode.MountEquip)
                {
                    if (EquipManager.IsMountEquip(vo))
                    {
                        temp.Add(Global.Data.roleData.GoodsDataList[i]);
                    }
                    continue;
                }

                if (CurrentTab == 0)
                {
                    // On tab 0 the mode adds its own rule: ZhanMeng keeps unbound goods with
                    // SuitID of at least 4, JiaoYi drops bound goods and Categoriy 710,
                    // StallNewState drops Categoriy 50, and other modes keep everything left.
                    if (_iBaoGuoMode == BaoGuoMode.ZhanMeng)
                    {
                        if (Global.Data.roleData.GoodsDataList[i].Binding >0)
                        {
                            continue;
                        }
                        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(Global.Data.roleData.GoodsDataList[i].GoodsID);
                            
                        if (goodVO.SuitID >=4)
                        {
                            temp.Add(Global.Data.roleData.GoodsDataList[i]);
                        }
                    }
                    else if (_iBaoGuoMode == BaoGuoMode.JiaoYi && (Global.Data.roleData.GoodsDataList[i].Binding > 0 || vo.Categoriy == 710))
                    {
                        continue;
                    }
                    else if (_iBaoGuoMode == BaoGuoMode.StallNewState && vo.Categoriy == 50)
                    {
                        continue;
                    }
                    else
                    {
                        temp.Add(Global.Data.roleData.GoodsDataList[i]);
                    }
                }
                else
                {
                    if (!isAdaptForCurrent(Global.Data.roleData.GoodsDataList[i], CurrentTab))
                    {
                        continue;
                    }
                    temp.Add(Global.Data.roleData.GoodsDataList[i]);
                }
               
            }
        }
        // Clearing all slot data first means slots beyond the new list count end up null, which
        // AddStandPosIcon then turns into empty or locked backgrounds.
        ResetShowGoodData();
        for (int i = 0; i < temp.Count; i++)
        {
            GoodsIcon icon = null;
            icon = AddGoodIcon(i, temp[i], m_BagTable.transform, true);
            // Yields after the first icon and then after every tenth; for 25 goods it yields after
            // indexes 0, 10 and 20, spreading icon creation over three extra frames.
            if (i % 10 == 0)
            {
                yield return null;
            }
        }
        AddStandPosIcon(temp.Count);
        m_BagTable.Reposition();
        m_BagScrollView.ResetPosition();
        cortureIsRuning = false;
    }

    /// <summary>
    /// Sets the end time before starting the display, so IsZhengLiCDing blocks sorting even when
    /// MainGame._current is null and no countdown is drawn.
    /// </summary>
    private void OnZhengLiCD()
    {
        overTime = Time.realtimeSinceStartup + CdTime;
        if (zhengLiCdCorture != null && MainGame._current != null)
        {
            MainGame._current.StopCoroutine(zhengLiCdCorture);
        }
        zhengLiCdCorture = ZhengLiCD();
        if (MainGame._current != null)
            MainGame._current.StartCoroutine(zhengLiCdCorture);
    }

    /// <summary>
    /// Every 0.2 seconds shows the remaining whole seconds rounded up and a mask fill of remaining
    /// over CdTime; with CdTime 5 and 3.3 seconds left it shows 4 and a fill of 0.66. At the end
    /// the label is cleared and the mask emptied.
    /// </summary>
    private IEnumerator ZhengLiCD()
    {
        while (Time.realtimeSinceStartup < overTime )
        { 
            yield return new WaitForSeconds(0.2f);
            m_CoolDownCD.text = Mathf.CeilToInt(overTime - Time.realtimeSinceStartup).ToString();
            m_MaskImage.fillAmount = (overTime - Time.realtimeSinceStartup) / CdTime;
        }

        m_CoolDownCD.text = string.Empty;
        m_MaskImage.fillAmount = 0;
    }

    private bool IsZhengLiCDing()
    {
        return Time.realtimeSinceStartup < overTime;
    }

    /// <summary>
    /// Pads slots from startIndex up to 99 with empty backgrounds and no locked slots, resetting
    /// slots that already hold icons, then hides backgrounds stored at index 100 or above.
    /// </summary>
    protected void AddStandPosIconSpecial(int startIndex)
    {
        GameObject tempBackIcon = null;
        m_OpenGridTime.gameObject.SetActive(false);
        for (int i = startIndex; i < 100; i++)
        {
            GameObject backGround = null;
            if (ResetGoodIcon(i))
            {
                continue;
            }
            if (backSpriteDict.TryGetValue(i, out backGround) && null != backGround)
            {
               SetNoneGoodIcon(i);
               backGround.SetActive(true);
            }
            else
            {
                tempBackIcon = GetNewBackgroundSprite("WuPinKuang_Di01", m_BagTable.gameObject);
                if (tempBackIcon != null)
                {
                    tempBackIcon.SetActive(true);
                    backSpriteDict[i] = tempBackIcon.gameObject;
                }
            }
        }
        foreach (var item in backSpriteDict)
        {
            if (item.Key >= 100)
                item.Value.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys the GameObject of every non-null entry; the list itself keeps its entries.
    /// </summary>
    protected void DestroyChild(List<GameObject> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (null != list[i])
            {
                UnityEngine.Object.Destroy(list[i].gameObject);
            }
        }
    }

    /// <summary>
    /// Puts goods gd into slot pos, reusing the icon already at that slot or taking one from
    /// GoodIconManager, hides that slot's background, records gd in showGoodsData and binds click
    /// handlers for the bag side or the warehouse side by isBackpack.
    /// </summary>
    protected GoodsIcon AddGoodIcon(int pos, GoodsData gd, Transform parent, bool isBackpack = true)
    {
        
        GameObject icongo = null;
        GoodsIcon icon = null;
        showDict.TryGetValue(pos, out icongo);
        if (null == icongo)
        {
            icon = GoodIconManager.GetGoodsIcon();
            icon.SetPartent(parent);
           
            // Sets the new icon's child index to pos so hierarchy order under the grid follows
            // slot order.
            icon.transform.SetSiblingIndex(pos);
            icon.SetColliderSize(new Vector3(90,90,0));
        }
        else
        {
            icon = icongo.GetComponent<GoodsIcon>();
        }
        showDict[pos] = icon.gameObject;
        if (icon != null)
        {
            // Icons need a UIDragScrollView bound to the bag scroll view so dragging over an icon
            // still scrolls the bag.
            UIDragScrollView dragScrollView = icon.gameObject.GetComponent<UIDragScrollView>();
            if (null == dragScrollView)
            {
                dragScrollView = icon.gameObject.AddComponent<UIDragScrollView>();
            }
            dragScrollView.scrollView = m_BagScrollView;
        }

        GameObject tempBackIcon = null;
        backSpriteDict.TryGetValue(pos, out tempBackIcon);
        if (null != tempBackIcon)
        {
            tempBackIcon.SetActive(false);
        }

        showGoodsData[pos] = gd;

        if (isBackpack && icon != null)
        {
            // Red points are only shown on tab 0; a shown one lights the tab marker at once
            // without scanning other icons.
            icon.ShowRedPoint = (CurrentTab == 0 && GoodsManager.CanShowRedPoint(gd.GoodsID, gd.Id)) ? true : false;
            if (icon.ShowRedPoint)
                RefreshRedPoint(icon.ShowRedPoint);
            icon.iconType = IconType.BackPack;
            icon.goodsData = gd;
            icon.OnMouseButtonUp = (ev) => { MouseLeftButtonUp(ev); };
            icon.SetZhanLiSprite(gd, null);
            // goodVO and gd are captured by the handler below; when the icon is reused,
            // AddGoodIcon assigns a new handler with the new values.
            GoodVO goodVO = ConfigGoods.GetGoodsXmlNodeByID(gd.GoodsID);
            icon.DPSelectedItem = (s, ev) =>
            {
                // IDType 1: mount equipment is equipped directly and the mount equipment window
                // opened if it is not open yet; any other goods are used.
                if (ev.IDType == 1) // 左下角双击
                {
                    if (EquipManager.IsMountEquip(icon.goodsData))
                    {
                        // 表有骑乘装备,直接进行一键装备
                        EquipManager.ProcessMountEquip(icon.goodsData);

                        if (NewMountEquipLogic.Instance == null || !NewMountEquipLogic.Instance.isOpen())
                            TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewMountEquip, true, true, true, true, null);
                    }
                    else
                        GoodsManager.ToUseGoods(icon.goodsData);
                }
                else if (ev.IDType == 4)
                {
                    // IDType 4 sells: Categoriy 9 or 10 goes out as sale type 3 without asking;
                    // Categoriy 0 to 33 except 7, 8 and 10, or quality 3 and up, asks for
                    // confirmation first; everything else sells as type 1 at once.
                    string goodsDBid = icon.goodsData.Id.ToString();
                    if (string.Empty != goodsDBid)
                    {
                        if (goodVO.Categoriy == 9 || goodVO.Categoriy == 10)
                        {
                            RecycleSaleOut(3, goodsDBid);
                        }
                        else if ((goodVO.Categoriy >= 0
                                  && goodVO.Categoriy <= 33
                                  && goodVO.Categoriy != 8
                                  && goodVO.Categoriy != 10
                                  && goodVO.Categoriy != 35
                                  && goodVO.Categoriy != 7)
                                 || goodVO.GoodsQuality >= 3)
                        {
                            
                            // Categoriy 36 only reaches this block through quality 3 and up, and
                            // sells without confirmation here; below quality 3 it takes the else
                            // branch and also sells at once.
                            if(goodVO.Categoriy == 36)
                            {
                                RecycleSaleOut(1, goodsDBid);
                                return;
                            }
                                
                            TMUITool.MessageBox(Localization.Get("STR_CIWUPINBIJIAOGUI2625"),
                                (sender) =>
                                {
                                    RecycleSaleOut(1, goodsDBid);
                                });
                        }
                        else
                        {
                            RecycleSaleOut(1, goodsDBid);
                        }
                    }
                }
                else if (ev.IDType == 7)    // 右上角减号
                {
                    GoodsManager.ToUseGoods(icon.goodsData);
                }
                else if (ev.IDType == 10)
                {
                    // IDType 10 splits a stack: ev.ID is the new stack size, and the request is
                    // sent only when GoodsManager.CanAddGoods accepts it, otherwise a hint is
                    // shown.
                    if (ev.ID <= 0)
                        return;

                    GoodsData data = icon.goodsData;

                    // 判断是否能合并
                    if (GoodsManager.CanAddGoods(data.GoodsID, ev.ID,data.Binding, data.Endtime))
                    {
                        GoodsChaiFen(data.Id, data.Site, data.GoodsID, ev.ID);
                    }
                    else
                    {
                        Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGXIAN2699"));
                    }
                }
                else if (ev.IDType == 5)    // 右上角加号
                {
                    // IDType 5 in CangKu mode moves the goods to warehouse page
                    // BeiBaoLogic.CurIndex, using the portable bag call for page 0; in JiaoYi mode
                    // goods outside the bag, in use, bound or time-limited are rejected before
                    // they are offered to an open trade window.
                    if (iBaoGuoMode == BaoGuoMode.CangKu)
                    {
                        if (BeiBaoLogic.CurIndex == 0)
                            Global.MoveGoodsToPortableBag(icon.goodsData, 0);
                        else
                            BeiBaoLogic.MoveGoodsToNewCangKu(icon.goodsData, BeiBaoLogic.CurIndex);


                    }
                    else if (iBaoGuoMode == BaoGuoMode.JiaoYi)
                    {
                        
                        if (icon.goodsData.Site != 0 || icon.goodsData.Using > 0)
                        {
                            return;
                        }

                        if (icon.goodsData.Binding > 0)
                        {
                            Super.HintMainText(Localization.Get("STR_YIJINGBANGDINGDEWU3312"));
                            return;
                        }
                        if (GoodsManager.IsTimeLimitGoods(gd))
                        {
                            Super.HintMainText(Localization.Get("STR_XIANSHIDEWUPINBU3313"));
                            return;
                        }
                        
                        P2PTradeUILogic tempP2P = P2PTradeUILogic.Instance;
                        if (tempP2P != null && tempP2P.isOpen())
                        {
                            tempP2P.SendSellGoodsMsg(icon.goodsData);
                        }
                    }
                }
                else if (ev.IDType == 15)
                {
                    // IDType 15 puts the goods into a free pet bag slot; a negative index means
                    // none is free. Slot 0 sends modType 1 with isusing 1, any other slot modType
                    // 3 with isusing 0, e.g. slot 2 gives (3, id, goodsID, 0, 5000, count, 2). The
                    // pet window opens in both cases.
                    int retPos = PetDataController.GetEmptyPetBagIndex();
                    if (retPos < 0)
                        Super.HintMainText(Localization.Get("STR_JINGLINGSHANGZHENWEIYI296"));
                    else
                        SpriteModGoods(retPos != 0 ? 3 : 1, icon.goodsData.Id, icon.goodsData.GoodsID, retPos != 0 ? 0 : 1, 5000, icon.goodsData.GCount, retPos);
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_JingLin_Main, true, true, true, true, null);
                }
            };
            
        }
        else
        {
            // Warehouse-side icons turn off the tab red point marker and clear their own flag,
            // since red points only apply to bag icons.
            m_AllTab.transform.FindChild("RedPoint").gameObject.SetActive(false);
            if (null != icon)
            {
                //重置标记
                icon.ShowRedPoint = false;

                icon.OnMouseButtonUp = (ev) => { HouseMouseLeftButtonUp(ev); };
                icon.DPSelectedItem = (s, ev) =>
                {
                    // IDType 6 moves the goods back into the bag unless the bag is full, using the
                    // parcel call for page 0.
                    if (ev.IDType == 6) // 右上角加号
                    {
                        if (GoodsManager.IsBagFull())
                        {
                            Super.HintMainText(Localization.Get("STR_BEIBAONEIWUKEYONG2672"));
                        }
                        else if (BeiBaoLogic.CurIndex == 0)
                            Global.MoveGoodsToParcel(icon.goodsData, 0);
                        else
                            BeiBaoLogic.MoveGoodsToNewCangKu(icon.goodsData, 0, BeiBaoLogic.CurIndex);
                    }
                };
            }
            
            // Power markers are only set here in BackPack and CangKu modes.
            if (iBaoGuoMode == BaoGuoMode.BackPack || iBaoGuoMode == BaoGuoMode.CangKu)
            {
                // 防空引用
                if (null != icon)
                {
                    icon.SetZhanLiSprite(gd, null);
                }
            }

        }
        if (icon != null && icon.BackgroundSprite != null)
        {
            icon.BackgroundSprite.gameObject.SetActive(true);
        }
        // Goods in use keep their data in showGoodsData but the slot is reset to an empty look,
        // and ResetGoodIcon clears that data entry again.
        if (gd.Using > 0)
        {
            SetNoneGoodIcon(pos);
        }
        return icon;
    }

    /// <summary>
    /// 刷新物品Using状态
    /// </summary>
    public void RefreshGoodsUsing()
    {
        if (showGoodsData != null)
        {
            foreach (var item in showGoodsData)
            {
                if (item.Value == null)
                    continue;
                GoodsData gd = item.Value;
                if (gd.GCount > 0 && gd.Using == 0 && gd.Site == 0)
                {
                    if (CurrentTab == 0 || CurrentTab == 1 || CurrentTab == 5)
                    {
                        GoodsIcon icon = null;
                        // The icon is looked up only when CurrentTab is 0 or 5; on tab 1 it stays
                        // null and both updates below are skipped.
                        if (CurrentTab == 5 || CurrentTab == 0)
                        {
                            if (showDict.ContainsKey(item.Key))
                                icon = showDict[item.Key].GetComponent<GoodsIcon>();
                        }
                        // In BackPack mode the power state is refreshed only when the icon still
                        // shows the same database id as the slot's data.
                        if (iBaoGuoMode == BaoGuoMode.BackPack && icon != null)
                        {
                            if (CurrentTab == 0 || CurrentTab == 1)
                            {
                                if (icon.goodsData == null) continue;
                                if (icon.goodsData.Id == gd.Id)
                                {
                                    GoodsManager.SetEquipGoodsZhanLiStat(icon, gd);
                                }
                            }
                        }

                        if (icon != null && iBaoGuoMode == BaoGuoMode.MountEquip)
                        {
                            icon.SetZhanLiSprite(icon.goodsData, null);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Recomputes the red point for the slot showing goods with gd's database id and refreshes the
    /// tab marker, then updates the main UI backpack hint. If that slot has no icon object the
    /// method returns before the hint update.
    /// </summary>
    public void UpdateRedPoint(GoodsData gd)
    {
        if (showGoodsData != null)
        {
            foreach (var item in showGoodsData)
            {
                if (item.Value == null)
                    continue;
                GoodsData dbItem = item.Value;

                if (dbItem.Id == gd.Id)
                {
                    GameObject go = null;
                    showDict.TryGetValue(item.Key, out go);

                    if (null == go)
                    {
                        return;
                    }

                    GoodsIcon icon = go.GetComponent<GoodsIcon>();
                    if (icon != null && icon.goodsData != null && icon.goodsData.GoodsID == gd.GoodsID)
                    {
                        icon.ShowRedPoint = (CurrentTab == 0 && GoodsManager.CanShowRedPoint(gd.GoodsID, gd.Id)) ? true : false;
                        RefreshRedPoint(icon.ShowRedPoint);
                    }
                }
            }
        }
        MainUILogic.CheckBackpackHint();
    }
    /// <summary>
    /// Applies a server update to the slot showing gd's database id: copies nIdentified into the
    /// stored goods, updates the count label, power marker and red point. The count label is hidden
    /// for counts of 1 or less, e.g. 1 shows nothing and 5 shows 5.
    /// </summary>
    public void UpdataBackpackGoods(GoodsData gd)
    {
        if (showGoodsData != null)
        {
            foreach (var item in showGoodsData)
            {
                if (item.Value == null)
                    continue;
                GoodsData dbItem = item.Value;

                if (dbItem.Id == gd.Id)
                {
                    item.Value.nIdentified = gd.nIdentified;

                    GameObject go = null;
                    showDict.TryGetValue(item.Key, out go);

                    if (null == go)
                    {
                        MUDebug.LogError(new string[] { "背包报错 刷新了一个没有生成Icon的格子" });
                        return;
                    }

                    GoodsIcon icon = go.GetComponent<GoodsIcon>();
                    if (icon != null && icon.goodsData != null && icon.goodsData.GoodsID == gd.GoodsID)
                    {
                        icon.ShowRedPoint = (CurrentTab == 0 && GoodsManager.CanShowRedPoint(gd.GoodsID, gd.Id)) ? true : false;
                        icon.GoodsNum.text = (gd.GCount <= 1 ? string.Empty : gd.GCount.ToString());
                        icon.GoodsNum.gameObject.SetActive(gd.GCount > 1);

                        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
                        // Power markers are refreshed only for Categoriy 0 to 32 other than 9 and
                        // 10, and only in BackPack or CangKu mode.
                        if (goodVO != null && goodVO.Categoriy >= 0 && goodVO.Categoriy < 33 && goodVO.Categoriy != 10 && goodVO.Categoriy != 9)
                        {
                            if (goodVO != null)
                            {
                                if (iBaoGuoMode == BaoGuoMode.BackPack || iBaoGuoMode == BaoGuoMode.CangKu)
                                {
                                    icon.SetZhanLiSprite(gd, null);
                                }
                            }
                        }
                        RefreshRedPoint(icon.ShowRedPoint);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first slot from 0 to 124 with no data entry or a null entry, e.g. 3 when slots 0
    /// to 2 hold goods and slot 3 is null; returns 0 when all 125 hold goods.
    /// </summary>
    protected int GetFirstPos()
    {
        int gridNum = 125;
        for (int i = 0; i < gridNum; ++i)
        {
            GoodsData gd = null;
            if (showGoodsData.TryGetValue(i, out gd))
            {
                if (gd == null)
                    return i;
            }
            else
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// 背包新增，会把优先级排在第一的物品展示出去
    /// </summary>
    public void AddBackpackGoods(GoodsData gd)
    {
        if (Global.Data.roleData.GoodsDataList != null && gd != null)
        {
            GoodsIcon icon = null;
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (CurrentTab == 0)
            {
                int pos = GetFirstPos();
                icon=AddGoodIcon(pos, gd, m_BagTable.transform);
                showGoodsData[pos] = gd;
                icon.ShowRedPoint = GoodsManager.CanShowRedPoint(gd.GoodsID, gd.Id);
            }
            else if (isAdaptForCurrent(gd, CurrentTab))
            {
                int index = GetFirstPos();
                icon=AddGoodIcon(GetFirstPos(), gd, m_BagTable.transform);
                showGoodsData[index] = gd;
            }
            else if (CurrentTab == 4 && goodVO.Categoriy == 33)
            {
                int index = GetFirstPos();
                icon = AddGoodIcon(GetFirstPos(), gd, m_BagTable.transform);
                showGoodsData[index] = gd;
            }
            else if (CurrentTab == 5 && EquipManager.IsMountEquip(goodVO))
            {
                int index = GetFirstPos();
                icon = AddGoodIcon(GetFirstPos(), gd, m_BagTable.transform);
                showGoodsData[index] = gd;
            }
            // Goods of Categoriy 0 to 33 can change which equipment is better, so power markers of
            // all shown goods are refreshed.
            if (goodVO.Categoriy >= 0 && goodVO.Categoriy <= 33)
            {
                RefreshGoodsUsing();
            }
            if (icon != null && icon.ShowRedPoint)
            {
                RefreshRedPoint(icon.ShowRedPoint);
            }

            // hideInactive keeps hidden backgrounds from taking grid cells, and repositionNow has
            // the UIGrid lay out again on its next update instead of at once.
            m_BagTable.hideInactive = true;
            m_BagTable.repositionNow = true;
        }
    }

    /// <summary>
    /// Clears the first slot whose icon shows gd's database id. The removed icon's own red point
    /// flag is passed on: true keeps the tab marker lit without a scan, false scans the remaining
    /// icons.
    /// </summary>
    public void RemoveBackpackGoods(GoodsData gd)
    {
        if (Global.Data.roleData.GoodsDataList != null && gd != null)
        {
            foreach (var item in showDict)
            {
                GoodsIcon icon;
                icon = item.Value.GetComponent<GoodsIcon>();
                if (icon != null && icon.goodsData != null && icon.goodsData.Id == gd.Id)
                {
                    SetNoneGoodIcon(item.Key);
                    showGoodsData[item.Key] = null;
                    RefreshRedPoint(icon.ShowRedPoint);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Lights the tab 0 red point when addShow is true or when any icon in showDict with goods has
    /// its flag set; otherwise turns it off. The marker is found by the child name RedPoint.
    /// </summary>
    private void RefreshRedPoint(bool addShow = false)
    {
        bool hasRedPoint = false;
        if (addShow)
        {
            hasRedPoint = true;
        }
        else
        {
            if (Global.Data.roleData.GoodsDataList != null)
            {
            
                foreach (var item in showDict)
                {
                    var icon = item.Value.GetComponent<GoodsIcon>();
                    if (icon != null && icon.goodsData != null && icon.ShowRedPoint == true)
                    {
                        hasRedPoint = true;
                    }
                }

            }
        }
        Transform redPoint = m_AllTab.transform.FindChild("RedPoint");
        if (redPoint != null)
            redPoint.gameObject.SetActive(hasRedPoint);
        
    }

    /// <summary>
    /// Returns the background of a locked slot, reusing the stored one or creating one. The slot at
    /// BagNum is the opening one and hosts m_OpenGridTime, so the countdown label moves to
    /// whichever slot was passed last. With isEvent, a click asks to open up to this slot.
    /// </summary>
    protected GameObject AddUnuseGoodIcon(Transform parent, int pos, bool isKaiqizhong, bool isEvent = true)
    {
        GameObject backGround = null;
        backSpriteDict.TryGetValue(pos, out backGround);
        if (null == backGround)
        {
            // A newly created background is not stored in backSpriteDict here; AddStandPosIcon
            // stores the returned object itself. The prefab must carry UISprite, BackGroundDate
            // and UIEventListener, as they are used without null checks.
            backGround = GetNewBackgroundSprite("bagGridLock_bak", parent.gameObject);
        }

        if (isKaiqizhong)
        {
            backGround.GetComponent<UISprite>().spriteName = "WuPinKuang_Di_suo_kaiqi";
            m_OpenGridTime.transform.parent = backGround.transform;
            m_OpenGridTime.text = string.Empty;
            m_OpenGridTime.gameObject.SetActive(true);
            m_OpenGridTime.transform.localPosition = Vector3.zero;
        }
        else
        {
            backGround.GetComponent<UISprite>().spriteName = "bagGridLock_bak";
        }
        if (isEvent)
        {
            backGround.GetComponent<BackGroundDate>().backIndex = pos;
            backGround.GetComponent<UIEventListener>().onClick = (ev) => { OnClickDisableGrid(ev); };
        }
        return backGround;
    }

    /// <summary>
    /// Turns a slot that already has an icon object into an empty slot: clears its goods and click
    /// handler, tags it with pos, nulls the slot data and shows the default background. Returns
    /// false when no icon object exists, so callers fall back to the background sprite path.
    /// </summary>
    protected bool ResetGoodIcon(int pos)
    {
        GameObject go = null;
        if (showDict.TryGetValue(pos, out go))
        {
            if (null == go)
            { return false; }
            GoodsIcon icon = go.GetComponent<GoodsIcon>();
            icon.goodsData = null;
            icon.OnMouseButtonUp = null;
            icon.Tag = pos;
            showGoodsData[pos] = null;

            UIDragScrollView dragScrollView = icon.GetComponent<UIDragScrollView>();
            if (null == dragScrollView)
            {
                dragScrollView = icon.gameObject.AddComponent<UIDragScrollView>();
            }
            icon.BackgroundSprite.spriteName = "WuPinKuang_Di01";
            icon.BackgroundSprite.gameObject.SetActive(true);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Background prefab loaded from Resources on first use and reused for every later background.
    /// </summary>
    GameObject CacheResouce;
    /// <summary>
    /// 创建背景图
    /// </summary>
    /// <returns></returns>
    private GameObject GetNewBackgroundSprite(string spriteName, GameObject parent)
    {
        GameObject backGound = null;
        if (null == CacheResouce)
        {
            CacheResouce = Resources.Load(string.Format("MU2Prefabs/UI/BackPack/BackgroundSprite")) as GameObject;
        }
        if (null != CacheResouce)
        {
            backGound = UnityEngine.Object.Instantiate(CacheResouce.gameObject) as GameObject;
        }
        else
        {
            MUDebug.LogError(new string[] { "MU2Prefabs/UI/BackPack/BackgroundSprite 为空" });
            return null;
        }

        backGound.transform.parent = parent.transform;
        backGound.transform.localScale = Vector3.one;
        backGound.transform.localPosition = Vector3.zero;
        UISprite backSpriteTemp = backGound.GetComponent<UISprite>();
        if (null != backSpriteTemp)
        {
            backSpriteTemp.spriteName = spriteName;
        }

        return backGound;
    }


    /// <summary>
    /// Pads slots from startIndex to 124: slots with icon objects become empty icons; otherwise
    /// indexes below BagNum get an empty background and the rest are locked. With BagNum 40 and 12
    /// goods, 12 to 39 are empty, 40 is the opening slot and 41 to 124 are locked.
    /// </summary>
    protected void AddStandPosIcon(int startIndex)
    {
        int gridNum = 125;

        GameObject tempBackIcon = null;
        // With all 125 slots open there is no opening slot, so the countdown label is hidden.
        if (gridNum == Global.Data.roleData.BagNum)
        {
            m_OpenGridTime.gameObject.SetActive(false);
        }
        for (int i = startIndex; i < gridNum; i++)
        {
            GameObject backGround = null;
            if (ResetGoodIcon(i))
            {
                continue;
            }
            if (backSpriteDict.TryGetValue(i, out backGround) && null != backGround)
            {
                // For a stored background, AddUnuseGoodIcon reuses this same object, so the locked
                // sprite and click handler are reapplied without creating a new one.
                if (i >= Global.Data.roleData.BagNum)
                {
                    AddUnuseGoodIcon(m_BagTable.transform, i, i == Global.Data.roleData.BagNum);
                }
                else
                {
                    SetNoneGoodIcon(i);
                }
                
                backGround.SetActive(true);
            }
            else
            {
                if (i >= Global.Data.roleData.BagNum)
                {
                    tempBackIcon = AddUnuseGoodIcon(m_BagTable.transform, i, i == Global.Data.roleData.BagNum);
                }
                else
                {
                    tempBackIcon = GetNewBackgroundSprite("WuPinKuang_Di01", m_BagTable.gameObject);
                }

                tempBackIcon.gameObject.SetActive(true);
                backSpriteDict[i] = tempBackIcon.gameObject;
            }
        }
    }

    /// <summary>
    /// Keys are copied first because assigning through the dictionary while enumerating its own
    /// keys would invalidate the enumerator. Keys are kept with null values, so GetFirstPos sees
    /// them as free.
    /// </summary>
    protected void ResetShowGoodData()
    {
        foreach (var item in new HashSet<int>(showGoodsData.Keys))
        {
            showGoodsData[item] = null;
        }
    }

    /// <summary>
    /// Makes a slot look empty: a slot with an icon is reset through ResetGoodIcon; otherwise its
    /// stored background is shown with the default sprite and its click handler removed, so a
    /// former locked slot no longer opens the expansion popup. Without either, nothing changes.
    /// </summary>
    protected void SetNoneGoodIcon(int pos)
    {
        GoodsIcon icon;
        if (ResetGoodIcon(pos))
        {
            icon = showDict[pos].GetComponent<GoodsIcon>();
            icon.BackgroundSprite.spriteName = "WuPinKuang_Di01";
            return;
        }
        GameObject backGround = null;
        if (backSpriteDict.TryGetValue(pos, out backGround) && null != backGround)
        {
            backGround.SetActive(true);
            UISprite tempSprite = backGround.GetComponent<UISprite>();
            if (null != tempSprite)
            {
                tempSprite.spriteName = "WuPinKuang_Di01";
            }
            if (tempSprite != null)
            {
                UIEventListener listener = tempSprite.GetComponent<UIEventListener>();
                if (listener != null)
                {
                    listener.onClick = null;
                } 
            }
            return;
        }
        
    }
    
   
    /// <summary>
    /// Click dispatch for bag-side icons. The current window's OnClose is cleared first; empty
    /// icons are ignored; then the mode decides between tips with different owner types, moving to
    /// the warehouse, chat or smelt callbacks, and the ZhanMeng tip.
    /// </summary>
    protected void MouseLeftButtonUp(GameObject evt)
    {
        if (GameUIFrameLogic.GetInstance() != null)
        {
            if (GameUIFrameLogic.GetInstance().GetCurOpenWindow() != null)
            {
                GameUIFrameLogic.GetInstance().GetCurOpenWindow().OnClose = null;
            }
        }
        GoodsIcon icon = evt.GetComponent<GoodsIcon>();

        if (icon == null)
            return;
        GoodsData gd = icon.goodsData;
        if (gd == null)
            return;
        if (iBaoGuoMode == BaoGuoMode.BackPack || iBaoGuoMode == 0 || iBaoGuoMode == BaoGuoMode.JingLingCangKu
            || iBaoGuoMode == BaoGuoMode.MountEquip)
        {
            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SelfBag, gd, true, null, true);
        }
        else if (iBaoGuoMode == BaoGuoMode.ChuShou)
        {
            if (isShowTips)
            {
                TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SelfBag, gd);
            }
        }
        else if (iBaoGuoMode == BaoGuoMode.CangKu)
        {
            if (isShowTips)
            {
                TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SelfBag, gd);
            }
            else
            {
                if (lastTime != -1 && Mathf.Abs(Time.time - lastTime) < 1)
                {
                    return;
                }

                if (BeiBaoLogic.CurIndex == 0)
                    Global.MoveGoodsToPortableBag(gd, 0);
                else
                    BeiBaoLogic.MoveGoodsToNewCangKu(gd, BeiBaoLogic.CurIndex);
            }
        }
        else if (iBaoGuoMode == BaoGuoMode.JiaoYi || iBaoGuoMode == BaoGuoMode.NpcGouMai || iBaoGuoMode == BaoGuoMode.JinDanCangKu)
        {
            if (iBaoGuoMode == BaoGuoMode.JinDanCangKu)
            {
                TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SelfBag, gd, true, null, true);
            }
            else
            {
                TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SelfBag, gd);
            }
        }
        else if (iBaoGuoMode == BaoGuoMode.StallState || iBaoGuoMode == BaoGuoMode.StallNewState)
        {
            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SelfStall, gd);
        }
        else if (iBaoGuoMode == BaoGuoMode.LiaoTian)
        {
            if (DPSelectedItem != null)
            {
                DPSelectedItem(gd, new DPSelectedItemEventArgs() { IDType = 5 });
            }
        }
        else if (iBaoGuoMode == BaoGuoMode.LianLu)
        {

            // LianLu mode toggles the icon's selection frame and hands the icon to DPSelectedItem
            // with null arguments.
            icon.SetSelectSprite(!icon.SelectSprite.gameObject.activeSelf,GoodsIcon.GoodsIconSelectType.Kuang);
            if (DPSelectedItem != null)
            {
                DPSelectedItem(icon, null);
            }
        }
        else if (iBaoGuoMode == BaoGuoMode.ZhanMeng)
        {
            // The icon is tagged with "sell" before the tip is shown with the ZhanMengZhiHuan
            // owner type.
            icon.Tag = "sell";
            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.ZhanMengZhiHuan, gd, true, null, true);
         }
    }

    /// <summary>
    /// A goods item fits a tab when its GoodVO.BeiBaoType equals the tab number; in JiaoYi mode
    /// goods with Binding exactly 1 never fit.
    /// </summary>
    protected bool isAdaptForCurrent(GoodsData goodsData, int CurTab)
    {
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        int type = vo.BeiBaoType;

        if(_iBaoGuoMode == BaoGuoMode.JiaoYi && goodsData.Binding == 1)
        {
            return false;
        }

        return  CurTab == type;
    }
    
    /// <summary>
    /// Sends a stack split only while in game with a connection; fields go to
    /// TMTools.GetStringWithSplitStr with ':' in the order role id, goods database id, site, goods
    /// id, new count.
    /// </summary>
    public void GoodsChaiFen(long id, int site, int goodsID, int newNum)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }
        string info = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID,
            id,
            site, goodsID,
            newNum);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_SPLIT_GOODS, info);
    }

    /// <summary>
    /// Looks up the goods by database id and splits its Jewellist on '|'; it counts how many of the
    /// first six entries convert to more than 10 and returns true if any do, e.g. "0|25|0" gives
    /// true. Unknown goods give false.
    /// </summary>
    private static bool IsInstallGem(string gddbID)
    {
        GoodsData item = GoodsManager.GetGoodsDataByDbID(Global.SafeConvertToInt64(gddbID));
        if (item == null)
            return false;
        String[] targetItem = item.Jewellist.Split('|');
        int count = 0;
        for (int i = 1; i <= 6; i++)
        {
            if (targetItem.Length >= i && Global.SafeConvertToInt64(targetItem[i - 1]) > 10)
            {
                count++;
            }
        }
        if (count > 0)
        {
            return true;
        }
        return false;

    }
    /// <summary>
    /// Sends a quick sale of type oType, refused with a hint when the goods have gems installed;
    /// fields are role id, type, database ids and num, joined with ':'.
    /// </summary>
    public static void RecycleSaleOut(int oType, string goodsDbIds, int num = 1)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }
        if (IsInstallGem(goodsDbIds))
        {
            string str = Localization.Get("STR_ZHUANGBEIZHONGYOUXIANGQIAN312");
            Super.HintMainText(str);
            return;
        }
        string info = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID,
            oType,
            goodsDbIds,
            num.ToString());
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ONEKEYQUICKSALEOUT, info);
    }

    /// <summary>
    /// 整理背包
    /// </summary>
    public void ResetBackpackBag()
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }
        string info = GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString();
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_RESETBAG, info);
        RalroTiaManager.Instance.PlaySound("HUD_Backpack_Clearup");
    }

    /// <summary>
    /// 扩展背包回调
    /// </summary>
    /// <param name="openNum"></param>
    public void ExpandGrid(int openNum)
    {
        for (int i = 0; i < openNum; i++)
        {
            SetNoneGoodIcon(Global.Data.roleData.BagNum - openNum + i);
        }

        //格子已经开完了的就不显示了
        if (Global.Data.roleData.BagNum < 125)
        {
            AddUnuseGoodIcon(m_BagTable.transform, Global.Data.roleData.BagNum, true);
        }
        //新更新的格子已经用完的就不显示了
        if (Global.Data.roleData.BagNum >= 125)
        {
            m_OpenGridTime.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置开包裹格子的窗口
    /// </summary>
    /// <param name="onlineExtTime">在线赠送的包裹格子时间</param>
    public void ShowExtWindow(int onlineExtTime)
    {

        // 购买额外包裹格子需要的元宝数
        int needYuanBao = Global.GetExtBagGridNeedYuanBao(wantToAddGridsNum, onlineExtTime);

        m_LblOpeningGridsCost.text = needYuanBao >= 0 ? needYuanBao.ToString() : "0";
        m_LblOpeningGridsCount.text = wantToAddGridsNum.ToString();

        // 在线赠送需要的元宝数
        int needYuanBaoOnline = Global.GetExtBagGridNeedYuanBao(wantToAddGridsNum, 0);
        int onLineGiftTime = needYuanBaoOnline * 300; // 总共赠送的时间
        onLineGiftTime = onLineGiftTime >= 0 ? onLineGiftTime : 0;
        onLineGiftTime -= onlineExtTime; // 剩余的在线赠送时间 ##2013.07.21 因为以前的赠送时间没有减去onlineExtTime，导致下面计算的剩余赠送时间不对##

        // 如果在线赠送的时间大于等于1天，按照天数、小时、分钟显示在线赠送的时间(3天7小时)
        long leftGiftDay = onLineGiftTime / (int)(24 * 3600);
        if (leftGiftDay == 0)
        {
            m_LblOpeningGridsTime.text = string.Format(Localization.Get("STR_SHIFENMIAO5402"), ((onLineGiftTime % (24 * 3600)) / 3600), (onLineGiftTime % 3600) / 60, (onLineGiftTime % 3600) % 60);
        }
        else
        {
            m_LblOpeningGridsTime.text = string.Format(Localization.Get("STR_TIANSHIFEN2905"), (onLineGiftTime/(24*3600)), ((onLineGiftTime % (24 * 3600)) / 3600), (onLineGiftTime % 3600) / 60);
        }

        if (DPSelectedItem != null)
        {
            DPSelectedItem(this, new DPSelectedItemEventArgs() { IDType = 4 });
        }
        m_OpenGrid.SetActive(true);
        isOpenHouseGird = false;
    }

    #region override
    /// <summary>
    /// Runs each frame but only while the countdown label is visible. It keeps an open popup
    /// current, then shows the time until the next single slot: the cost of slot BagNum + 1 times
    /// 300 seconds minus online time, floored at 0.
    /// </summary>
    private void ProcessOpenGridLeftTime()
    {
        if (!m_OpenGridTime.gameObject.activeSelf)
        {
            return;
        }
        long onlineExtTime = Global.Data.OnLineTimeBagGrid + Global.Data.roleData.OpenGridTime;
        if (m_OpenGrid.activeSelf)
        {
            ShowExtWindow((int)onlineExtTime);
        }
        // 购买第(Global.Data.roleData.ExtBagGridNum+1)格所需元宝数
        int needYuanBao = Global.GetOneBagGridExtendNeedYuanBao(Global.Data.roleData.BagNum + 1);

        // Example: a cost of 10 gives 3000 seconds; minus 1200 accumulated seconds leaves 1800,
        // shown as 0 hours, 30 minutes, 0 seconds.
        long leftTime = needYuanBao * 300;
        leftTime -= onlineExtTime;
        leftTime = leftTime >= 0 ? leftTime : 0;
        long leftDay = leftTime / (24 * 3600);
        if (leftDay == 0)
        {
            m_OpenGridTime.text = string.Format(Localization.Get("STR_SHIFENMIAO5402"), (leftTime % (24 * 3600)) / 3600, (leftTime % 3600) / 60, (leftTime % 3600) % 60);
        }
        else
        {
            m_OpenGridTime.text = string.Format(Localization.Get("STR_TIANSHIFEN2905"), (leftTime / (24 * 3600)), ((leftTime % (24 * 3600)) / 3600), (leftTime % 3600) / 60);
        }

    }

    /// <summary>
    /// Base update runs first, then the slot countdown is refreshed every frame.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        ProcessOpenGridLeftTime();
    }
    #endregion

    /// <summary>
    /// 物品- 放入 经灵背包 、 放回 人物背包
    /// </summary>
    public void SpriteModGoods(int modType, long id, int goodsID, int isusing, int site, int gcount, int bagIndex, string extraParams = "")
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }

        string info = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID,
            modType,
            id,
            goodsID,
            isusing,
            site,
            gcount,
            bagIndex,
            extraParams);

        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MOD_GOODS, info);
    }

    #region IEventListener 成员

    /// <summary>
    /// Handles a click on a locked slot: refused with a hint in JiaoYi or LiaoTian mode, otherwise
    /// the count to open runs up to and including the clicked slot, e.g. BagNum 40 and slot 43 give
    /// 4. Then it queries the server; the popup itself is not shown here.
    /// </summary>
    protected void OnClickDisableGrid(GameObject ev)
    {
        if (_iBaoGuoMode == BaoGuoMode.JiaoYi)
        {
            Super.HintMainText(Localization.Get("STR_JIAOYIZHONGBUNENGJIE3318"));
            return;
        }

        if (_iBaoGuoMode == BaoGuoMode.LiaoTian)
        {
            Super.HintMainText(Localization.Get("STR_LIAOTIANZHONGBUNENGJIE3319"));
            return;
        }

        BackGroundDate backData = ev.GetComponent<BackGroundDate>();
        if (null == backData)
        {
            return;
        }

        int backPos = backData.backIndex;
        if (0 > backPos)
            return;

        int temp = backPos - Global.Data.roleData.BagNum + 1;
        wantToAddGridsNum = temp;//当前需要增加的格子数
        if (MUDebug.IsOpenDebug)
        {
            MUDebug.Log(new string[] { "the pos is " + backPos + " : " + Global.Data.roleData.BagNum + " : " + wantToAddGridsNum });
        }
        Handle_C2S_AskOpenGirds();
    }

    /// <summary>
    /// 获取扩展背包额外格子赠送时间
    /// </summary>
    public void Handle_C2S_AskOpenGirds()
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }

        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }

        string info = GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString();
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERYOPENGRIDTICK, info);
        isOpenHouseGird = false;
    }

    /// <summary>
    /// Click handler for warehouse-side icons: with IsHouseBathDeal the goods move back into the
    /// bag unless it is full, otherwise a tip is shown.
    /// </summary>
    protected void HouseMouseLeftButtonUp(GameObject evt)
    {
        GoodsIcon icon = evt.GetComponent<GoodsIcon>();
        if (icon == null)
            return;
        if (IsHouseBathDeal)//是否是转移色子背包操作
        {
            if (GoodsManager.IsBagFull())
            {
                Super.HintMainText(Localization.Get("STR_BEIBAONEIWUKEYONG2672"));
            }
            else if (BeiBaoLogic.CurIndex == 0)
                Global.MoveGoodsToParcel(icon.goodsData, 0);
            else
                BeiBaoLogic.MoveGoodsToNewCangKu(icon.goodsData, 0, BeiBaoLogic.CurIndex);
        }
        else
        {
            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SelfPet, icon.goodsData, true, null, false, true);
        }
    }
    #endregion

    #endregion

    /// <summary>
    /// Returns every icon in showDict to GoodIconManager and clears the map, so the next open
    /// builds new icons; the sort countdown is stopped here because it runs on MainGame._current,
    /// not on this panel.
    /// </summary>
    public override void Close()
    {
        CommonBackInstance = null;
        foreach (var item in showDict)
        {
            if (null != item.Value)
            {
                GoodsIcon icon = item.Value.GetComponent<GoodsIcon>();
                GoodIconManager.ReleaseGoodsIcon(icon);
            }
        }
        showDict.Clear();
        CommonBackInstance = null;
        if (zhengLiCdCorture != null && MainGame._current != null)
        {
            MainGame._current.StopCoroutine(zhengLiCdCorture);
        }
        base.Close();
    }

    /// <summary>
    /// 处理开格子确认
    /// </summary>
    protected void HandleBtn_OpenGrids_OK()
    {
        m_OpenGrid.SetActive(false);

        int nowTotalGrids = Global.Data.roleData.BagNum;
        int nowExtendNum = Global.Data.roleData.MyPortableBagData.ExtGridNum;
        Handle_C2S_OpenGird();
    }

    /// <summary>
    /// 开通装备背包格子，发送消息给服务器
    /// </summary>
    protected void Handle_C2S_OpenGird()
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        
        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }

        string info = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID,
            wantToAddGridsNum,
            2, Global.SafeConvertToInt32(m_LblOpeningGridsCost.text));
        if (MUDebug.IsOpenDebug)
        {
            MUDebug.Log(new string[] { "the strCmdData is " + info });
        }

        // 这里修改为取本地的开启格子消耗,实际开启格子服务器那边会进行判断是否成功这个功能还是有其他的
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_EXTBAGNUMBYYUANBAO, info);

        Super.ShowNetWaiting();
    }
    public void SetStyle()
    {
    }

    /// <summary>
    /// Setting the mode always stores it, but layout changes happen only while the window is open:
    /// StallNewState moves the sort button and hides smelt, all and pet tabs; JiaoYi narrows the
    /// clip region and swaps backgrounds; MountEquip switches to tab 5 without refreshing the grid.
    /// </summary>
    public BaoGuoMode iBaoGuoMode
    {
        get
        {
            return _iBaoGuoMode;
        }
        set
        {
            _iBaoGuoMode = value;
            if (!isOpen())
            {
                return;
            }
            if (_iBaoGuoMode == BaoGuoMode.StallNewState)
            {
                m_Btn_ClearUp.transform.localPosition = new Vector3(5, -263, 0);
                NGUITools.SetActive(m_Btn_RongLian.gameObject, false);
                NGUITools.SetActive(m_AllTab.gameObject, false);
                NGUITools.SetActive(m_PetTab.gameObject, false);              
            }
            else if (_iBaoGuoMode == BaoGuoMode.JiaoYi)
            {
                if(m_BagScrollView!=null)
                {
                    var tempPanel=(m_BagScrollView.gameObject).GetComponentInChildren<UIPanel>();
                    // Without a child UIPanel under the scroll view the setter returns here and
                    // the rest of the JiaoYi layout is skipped.
                    if (tempPanel == null) return;
                    tempPanel.baseClipRegion = new Vector4(0,50, 510, 400);
                }
                GetGameObject("listbg").SetActive(false);
                GetGameObject("BottomCotainer").SetActive(false);
                GetGameObject("CommonBg").SetActive(false);
                GetGameObject("JiaoYiBg").SetActive(true);
                GetGameObject(BagTabSprite).SetActive(false);
                if(GetGameObject(TitleTab)!=null && GetGameObject(TitleTab).transform.GetComponent<TweenPosition>()!=null)
                {
                    GetGameObject(TitleTab).transform.GetComponent<TweenPosition>().enabled = false;
                }
                NGUITools.SetActive(m_Btn_ClearUp.gameObject, false);
                NGUITools.SetActive(m_Btn_RongLian.gameObject, false);
            }
            else if (_iBaoGuoMode == BaoGuoMode.MountEquip)
            {
                CurrentTab = 5;
            }
        }
    }
}
