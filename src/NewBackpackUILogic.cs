/*
 * Runs the full-screen backpack window. Once the layout loads, it caches its widgets, fills the
 * equipment slots from the role's worn goods, starts loading the role's 3D model, and wires up the
 * fashion shortcut and the hide-fashion toggle. The static Instance is set when loading finishes
 * and cleared on Close. Unequipping from a slot sends a goods-change request through the game
 * instance. The fashion toggle sends a surface-setting command, limited to one accepted request
 * per second. BackpackInit changes the window for other modes by hiding the left panel and
 * disabling clicks on the role model.
 */
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using Server.Tools;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewBackpackUILogic : CommonBackPackUILogic
{
    /// <summary>
    /// Set in OnUILoadFinish and set back to null in Close, so it is null while the window is
    /// closed or still loading.
    /// </summary>
    public static NewBackpackUILogic Instance;

    private const string OpenGrid_Btn_NO               = "OpenGrid_Btn_NO";
    private const string OpenGrid_Btn_OK               = "OpenGrid_Btn_OK";
    private const string OpenGrid_Btn_Close            = "OpenGrid_Btn_Close";
    private const string LblOpeningGridsCount          = "LblOpeningGridsCount";
    private const string LblOpeningGridsTime           = "LblOpeningGridsTime";
    private const string LblOpeningGridsCost           = "LblOpeningGridsCost";

    private const string Left             = "Left";
    private const string ZhanLiSprite     = "ZhanLiSprite";
    private const string FightNum         = "FightNum";
    private const string Role3DModal      = "Role3DModal";
    private const string Group1           = "Group1";
    private const string EquipSpr_2       = "EquipSpr_2";
    private const string EquipSpr_1       = "EquipSpr_1";
    private const string EquipSpr_4       = "EquipSpr_4";
    private const string EquipSpr_3       = "EquipSpr_3";
    private const string EquipSpr_5       = "EquipSpr_5";
    private const string EquipSpr_6       = "EquipSpr_6";
    private const string EquipSpr_7       = "EquipSpr_7";
    private const string EquipSpr_8       = "EquipSpr_8";
    private const string EquipSpr_9       = "EquipSpr_9";
    private const string EquipSpr_10      = "EquipSpr_10";
    private const string EquipSpr_11      = "EquipSpr_11";
    private const string EquipSpr_12      = "EquipSpr_12";

    private const string Group2           = "Group2";
    private const string Group3           = "Group3";
    private const string Group4           = "Group4";
    private const string Group5           = "Group5";
    private const string Group6           = "Group6";

    private const string FashionRoot      = "FashionRoot";
    private const string GoToFashion      = "GoToFashion";
    private const string HideToggle       = "HideToggle";


    private UISprite m_ZhanLiSprite;
    private UILabel m_FightNum;
    private GameObject m_Group1;
    private GameObject m_EquipSpr_2;
    private GameObject m_EquipSpr_1;
    private GameObject m_EquipSpr_4;
    private GameObject m_EquipSpr_3;
    private GameObject m_EquipSpr_5;
    private GameObject m_EquipSpr_6;
    private GameObject m_EquipSpr_7;
    private GameObject m_EquipSpr_8;
    private GameObject m_EquipSpr_9;
    private GameObject m_EquipSpr_10;
    private GameObject m_EquipSpr_11;
    private GameObject m_EquipSpr_12;

    private GameObject m_Group2;
    private GameObject m_Group3;
    private GameObject m_Group4;
    private GameObject m_Group5;
    private GameObject m_Group6;

    private GameObject m_FashionRoot;
    private TMButton m_GoToFashion;
    private UIToggle m_HideToggle;

    private readonly DictionaryView<Transform, GoodIcon> mCacheIcon = new DictionaryView<Transform, GoodIcon>();


    /// <summary>
    /// Twelve slot objects, where index i holds EquipSpr_{i+1}. LoadRoleEquip reads and clears only
    /// indexes 0 to 9.
    /// </summary>
    private GameObject[] EquipItems;

    private List<GameObject> tabList = new List<GameObject>();

    /// <summary>
    /// Time.time of the last fashion-toggle request that was actually sent. The value -1 means none
    /// has been sent yet, which lets the first click through the one-second limit.
    /// </summary>
    private float lastTime = -1;

    private TweenAlpha switchTweenAlpha;
    private TweenPanelStretch switchTweenPanelStrech;
    
    private bool isOpenHouseGird = false;
    
    /// <summary>
    /// The role-model load in progress. It is stopped and replaced on every model reload and
    /// stopped on Close.
    /// </summary>
    private RoleResLoader _roleResLoader;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_NewBackPack;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        this.m_bIsFullScreenUI = true;
        // An already open window is closed first, so Open always goes through a fresh close, open
        // and load cycle.
        if (isOpen())
        {
            Close();
        }
        
        base.Open();

        LoadUIByPath(UIConst.UI_NEWBACKPACK_PATH);

        OpenForm();
    }

    /// <summary>
    /// Every widget, including the fields declared in the base class, is assigned before
    /// base.InitializeComponent is called. After that, m_Btn_RongLian is shown only while
    /// GongNengIDs.HunQiSystem is open.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_Btn_ClearUp       = GetTMButton(Btn_ClearUp);
        m_Btn_RongLian      = GetTMButton(Btn_RongLian);
        m_TitleTab          = GetSprite(TitleTab);
        m_ZhanLiSprite      = GetSprite(ZhanLiSprite);
        m_FightNum          = GetLabel(FightNum);

        m_Role3DModal       = GetGameObject(Role3DModal);
        m_BagTabSprite      = GetGameObject(BagTabSprite);

        m_AllTab            = GetGameObject(AllTab);
        m_EquipTab          = GetGameObject(EquipTab);
        m_PetTab            = GetGameObject(PetTab);
        m_CostItemTab       = GetGameObject(CostItemTab);
        m_MaterialItemTab   = GetGameObject(MaterialItemTab);
        
        m_Group1            = GetGameObject(Group1);
        m_EquipSpr_2        = GetGameObject(EquipSpr_2);
        m_EquipSpr_1        = GetGameObject(EquipSpr_1);
        m_EquipSpr_4        = GetGameObject(EquipSpr_4);
        m_EquipSpr_3        = GetGameObject(EquipSpr_3);
        m_EquipSpr_5        = GetGameObject(EquipSpr_5);
        m_EquipSpr_6        = GetGameObject(EquipSpr_6);
        m_EquipSpr_7        = GetGameObject(EquipSpr_7);
        m_EquipSpr_8        = GetGameObject(EquipSpr_8);
        m_EquipSpr_9        = GetGameObject(EquipSpr_9);
        m_EquipSpr_10       = GetGameObject(EquipSpr_10);
        m_EquipSpr_11       = GetGameObject(EquipSpr_11);
        m_EquipSpr_12       = GetGameObject(EquipSpr_12);

        m_Group2            = GetGameObject(Group2);
        m_Group3            = GetGameObject(Group3);
        m_Group4            = GetGameObject(Group4);
        m_Group5            = GetGameObject(Group5);
        m_Group6            = GetGameObject(Group6);
        

        m_beibao_you        = GetGameObject(beibao_you);
        m_GoodIconItem      = GetGameObject(GoodIconItem);
        m_OpenGrid          = GetGameObject(OpenGrid);

        m_BagTable          = GetGrid(BagTable);
        m_BagScrollView     = GetUIScrollView(BagScrollView);

        m_Left              = GetGameObject(Left);

        m_FashionRoot       = GetGameObject(FashionRoot);
        m_GoToFashion       = GetTMButton(GoToFashion);
        m_HideToggle        = GetToggle(HideToggle);

        base.InitializeComponent(bSuccess);

        NGUITools.SetActive(m_Btn_RongLian.gameObject, GongnengYugaoMgr.IsGongNengOpened((ushort)GongNengIDs.HunQiSystem, false, false));
        
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);

        // Set only after the layout has loaded, so Instance never points at a window whose widgets
        // are still null.
        Instance = this;

        switchTweenAlpha     = m_BagScrollView.GetComponent<TweenAlpha>();
        switchTweenPanelStrech =m_BagScrollView.GetComponent<TweenPanelStretch>();

        EquipItems = new GameObject[12];
        for (int i = 0; i < 12; i++)
        {
            // The single "1" in "EquipSpr_1" is replaced with the slot number. For example, i = 0
            // gives "EquipSpr_1", and i = 9 gives "EquipSpr_10".
            EquipItems[i] = GetGameObject(EquipSpr_1.Replace("1", (i + 1).ToString()));
        }
        // Must come after the loop, because LoadRoleEquip indexes into EquipItems.
        LoadRoleEquip();
        
        // Opens the fashion window. If it is open and the shared top bar is showing, closing that
        // top bar reopens this backpack.
        m_GoToFashion.MouseLeftButtonUp = delegate(GameObject obj)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Fashion_Cloth, true, true, true, true);
            FashionClothUILogic lgc = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_Cloth) as FashionClothUILogic;

            if (lgc != null && lgc.isOpen())
            {
                var topUILogic = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
                if (topUILogic != null && topUILogic.isOpen())
                {
                    topUILogic.OnTopCloseOver = () =>
                    {
                        TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewBackPack, true, true, true, false);
                    };

                }
            }
        };

        // The fashion entry is shown only when the Fashion function is unlocked and function 353
        // is not forbidden.
        if (GongnengYugaoMgr.IsGongNengOpened((ushort)GongNengIDs.Fashion, false) && !Global.IsForbidFun(353))
        {
            m_FashionRoot.SetActive(true);
        }
        else
        {
            m_FashionRoot.SetActive(false);
        }

        // ClickFashionToggle reads m_HideToggle.value as the state the player just asked for, and
        // ProcessFashionState then sets the starting value.
        UIEventListener.Get(m_HideToggle.gameObject).onClick = ClickFashionToggle;
        ProcessFashionState();

        // Any open MingXiangAwardBar window is closed whenever the backpack finishes loading.
        ForbidentMinXiang();
    }

    private void ForbidentMinXiang()
    {
        var uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MingXiangAwardBar) as MingXiangAwardBarUILogic;
        if (uiLogic != null && uiLogic.isOpen())
        {
            uiLogic.Close();
        }
    }

    /// <summary>
    /// The toggle is on if any cloth or weapon surface entry has a state above 0. The weapon list
    /// is checked only when no cloth entry matched, and a null list counts as nothing worn.
    /// </summary>
    public void ProcessFashionState()
    {
        bool isWear = false;
        List<SurfaceData> sd = Global.Data.GetSurfaceData(OutFitTypeEnum.Cloth, false);
        if (sd != null)
        {
            for (int i = 0; i < sd.Count; i++)
            {
                if (sd[i].state > 0)
                {
                    isWear = true;
                    break;
                }
            }
        }

        if (!isWear)
        {
            sd = Global.Data.GetSurfaceData(OutFitTypeEnum.Weapon, false);
            if (sd != null)
            {
                for (int i = 0; i < sd.Count; i++)
                {
                    if (sd[i].state > 0)
                    {
                        isWear = true;
                        break;
                    }
                }
            }
        }

        m_HideToggle.value = isWear;
    }

    /// <summary>
    /// Sends the toggle's new value for the role as "RoleID:flag". For example, role 1234 with the
    /// toggle on sends "1234:1".
    /// </summary>
    private void ClickFashionToggle(GameObject go)
    {
        List<SurfaceData> sds = new List<SurfaceData>();
        List<SurfaceData> sd = Global.Data.GetSurfaceData(OutFitTypeEnum.Cloth, false);
        if (sd != null)
        {
            sds.AddRange(sd);
        }
        sd = Global.Data.GetSurfaceData(OutFitTypeEnum.Weapon, false);
        if (sd != null)
        {
            sds.AddRange(sd);
        }

        // With no cloth or weapon surfaces at all, the toggle is flipped back to undo the click
        // and a hint is shown instead.
        if (sds.Count == 0)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANZANWUWAIGUAN298"), 0, MainHintLogic.HintIconType.Goods);
            m_HideToggle.value = !m_HideToggle.value;
            return;
        }

        // A click less than one second after the last sent request is rejected. The toggle is then
        // reset from the worn data rather than just flipped back. lastTime is not updated on a
        // rejected click, so the second is measured from the last request that was sent.
        if (lastTime != -1.0f && Mathf.Abs(Time.time - lastTime) < 1)
        {
            ProcessFashionState();
            Super.HintMainText(Localization.Get("STR_CAOZUOPINFANQINGSHAO299"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        this.lastTime = Time.time;

        SendMessage(TCPGameServerCmds.CMD_SURFACE_SETTING_EQUIP, Global.Data.roleData.RoleID + ":" + (m_HideToggle.value ? 1 : 0));
    }

    public void RefreshZhanLi(string value)
    {
        m_FightNum.text = value;
    }

    /// <summary>
    /// Fills slots 0 to 9 from GetGoodsDataFormRoleData. A slot with goods reuses its existing
    /// GoodsIcon child or takes a new one from GoodIconManager. An empty slot destroys its first
    /// child. After that, the 3D model is rebuilt unless the DragonCangku window is open.
    /// </summary>
    public void LoadRoleEquip(bool isForce = true)
    {
        m_FightNum.text     = Global.Data.roleData.CombatForce.ToString();
        GoodsManager.GetUsingGoodsDataList();
        int nCount          = 10;

        for (int i = 0; i < nCount; i++)
        {
            GoodsData goodsData = GetGoodsDataFormRoleData(i);
            if (goodsData != null)
            {
                GoodsIcon goodsIcon = EquipItems[i].GetComponentInChildren<GoodsIcon>();

                if (null == goodsIcon)
                {
                    goodsIcon = GoodIconManager.GetGoodsIcon();
                    goodsIcon.SetPartent(EquipItems[i].transform);
                    NGUITools.SetActive(goodsIcon.gameObject, true);
                }
                goodsIcon.goodsData = goodsData;
                // The handlers are assigned with =, so reloading replaces the previous handlers
                // instead of adding more.
                goodsIcon.OnMouseButtonUp = delegate(GameObject ev)
                {
                    TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SelfBag, goodsIcon.goodsData, true, null, false, true);
                };

                goodsIcon.DPSelectedItem = delegate(System.Object s, DPSelectedItemEventArgs ev)
                {
                    // An IDType of 2 asks to take the item off. This happens only when the bag can
                    // take the item back and the item is currently worn (Using == 1); otherwise a
                    // bag-full hint is shown.
                    if (ev.IDType == 2)
                    {
                        if (GoodsManager.CanAddGoods(goodsIcon.goodsData.GoodsID, goodsIcon.goodsData.GCount, goodsIcon.goodsData.Binding, goodsIcon.goodsData.Endtime))
                        {
                            if (goodsIcon.goodsData.Using == 1)
                            {
                                if (!Global.IsForbidFun(359))
                                {
                                    // Unless function 359 is forbidden, a hint shows the item's
                                    // total gem points when that total is above 0.
                                    int baoshiPoint = GoodsManager.GetRoleEquipBaoShiStoneTotalPoint(goodsIcon.goodsData, true);
                                    if (baoshiPoint > 0)
                                        Super.HintMainText(string.Format(Localization.Get("STR_BAOSHIDIANSHU168"),baoshiPoint), 0, MainHintLogic.HintIconType.Goods);
                                }
                                // Using is set to 0 before the request, and that 0 is sent as the
                                // item's new using state.
                                goodsIcon.goodsData.Using = 0;

                                //..向服务器发送脱装备的请求
                                GameInstance.Game.SpriteModGoods(2, goodsIcon.goodsData.Id, goodsIcon.goodsData.GoodsID, goodsIcon.goodsData.Using, (int)goodsIcon.goodsData.Site, goodsIcon.goodsData.GCount, goodsIcon.goodsData.BagIndex, string.Empty);
                            }
                        }
                        else
                        {
                            Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGJI3931"), 0, MainHintLogic.HintIconType.Goods);
                        }
                    } 
                };
                goodsIcon.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                goodsIcon.GoodImg.Width = 80;
                goodsIcon.GoodImg.Height = 80;
            }
            else
            {
                if (EquipItems[i].transform.childCount > 0)
                {
                    // DestroyImmediate removes the child at once, so the slot has no stale
                    // GoodsIcon for GetComponentInChildren to find on the next load.
                    UnityEngine.Object.DestroyImmediate(EquipItems[i].transform.GetChild(0).gameObject);
                }
                
            }
        }

        // The old model is cleared before the DragonCangku check, so the model area stays empty
        // while that window is open.
        m_Role3DModal.GetComponent<Modal3DShow>().ClearAllChildren();

        Modal3DShow tempModal3D = m_Role3DModal.GetComponent<Modal3DShow>();

        
        BaoZangLogic lgc = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_DragonCangku) as BaoZangLogic;
        if (lgc != null && lgc.isOpen())
        {
            return;
        }

        // Stops any load still running, so two model loads never feed the same Modal3DShow.
        if (_roleResLoader!= null)
        {
            _roleResLoader.Stop();
            _roleResLoader = null;
        }

        _roleResLoader =UIHelper.ProcessLoadUIRoleModel(m_Role3DModal.GetComponent<Modal3DShow>(), new Vector3(0f, 0f, 0f));
    }

    /// <summary>
    /// Instance is cleared and the model load is stopped before base.Close. A CangKu window open
    /// alongside is closed as well.
    /// </summary>
    public override void Close()
    {
        Instance = null;

        if (_roleResLoader != null)
        {
            _roleResLoader.Stop();
            _roleResLoader = null;
        }

        base.Close();

        CangKuUILogic lgc = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_CangKu) as CangKuUILogic;
        if (lgc != null && lgc.isOpen())
        {
            lgc.Close();
        }
    }

    /// <summary>
    /// The JingLingCangKu and JiaoYi modes hide the warehouse button. Every mode hides the left
    /// panel, disables the model's collider and hides its target.
    /// </summary>
    public void BackpackInit(BaoGuoMode mode, Transform parentTrans)
    {
        iBaoGuoMode = mode;

        if (mode == BaoGuoMode.JingLingCangKu || mode == BaoGuoMode.JiaoYi)
        {
            m_Btn_CangKu.gameObject.SetActive(false);
            
        }
            
        m_Left.SetActive(false);
        
        Modal3DShow tempModal3D = m_Role3DModal.GetComponent<Modal3DShow>();
        if (tempModal3D != null)
            tempModal3D.gameObject.GetComponent<BoxCollider>().enabled = false;
        if (tempModal3D != null && tempModal3D._Target != null)
            tempModal3D._Target.SetActive(false);
    }

    public void HandleBtn_BaoZang()
    {
    }

    /// <summary>
    /// Re-renders the goods of the tab that is currently selected.
    /// </summary>
    public void RefreshBaoZangGoods()
    {
        RefreshGoods(CurrentTab, false);
    }
}
