/*
 * Shows item and equipment tooltips in a non-full-screen window at message-box level. The public
 * ShowTip overloads look up the item's category from config and route it to either a plain goods
 * tip (GGoodTips) or an equipment tip (GEquipTips); for unworn equipment a second GEquipTips
 * instance shows the currently worn item beside it for comparison. Tip parts are loaded from
 * Resources the first time they are needed, parented under the window's panel, given depths
 * relative to the window, and reused afterwards. The fields _GoodData, _goodsOwner, gdLeft,
 * gdRight and HandValue carry the current item and hand choice from the first render to later
 * hand-switch clicks, and the close methods reset them. Chat links to items that are not held
 * locally ask the server for the item, set IsWaitting, and continue in NotifyGetGoodsDataByDBID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.GameFramework;
using AldaRix.UIEngine;
using UnityEngine;
using Obj = UnityEngine.Object;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using Server.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;

/// <summary>
/// 新UI物品管理器
/// </summary>
public class GoodIconTip : SelroRel
{
    #region UI Panel
    /// <summary>
    /// Prefab names passed to LoadTips, which adds the GoodIcon resource folder in front; each
    /// constant names the prefab for one tip part.
    /// </summary>
    private const string n_GGoodTipsPart = "GGoodTipsPart";
    private const string n_GEquipTipsPart = "GEquipTipsPart";
    private const string n_GEquipResultTipsPart = "GEquipResultTipsPart";
    private const string n_PiliangUsePart = "PiliangUsePart";

    /// <summary>
    /// Raised at the end of Close, after base.Close, with empty event args, so a listener sees the
    /// window already closed when it runs.
    /// </summary>
    public DPSelectedItemEventHandler DPCloseTipsPart;
    
    /// <summary>
    /// Each part is null until the first Show method that needs it loads it; after that it is kept,
    /// and later calls only rebind its delegates and render it again.
    /// </summary>
    private GGoodTips goodTipsPart;
    private GEquipTips equipTipsPart;
    private PiliangUsePart piliangUsePart;
    /// <summary>
    /// Second equipment tip that renders the worn item next to equipTipsPart during a comparison;
    /// it stays inactive until a comparison activates it.
    /// </summary>
    private GEquipTips m_GEquipTipsPartResult;
    #endregion

    /// <summary>
    /// Static, so every instance shares it; CloseEquipsTipWindow and CloseGoodsTipWindow set it
    /// back to null.
    /// </summary>
    public static IGoodTipSender TipsSender = null;    // 物品或装备弹出Tip Sender
    /// <summary>
    /// Set to true after a chat link asks the server for an item. While it is true, most ShowTip
    /// overloads return at once. NotifyGetGoodsDataByDBID, InitializeComponent and the close
    /// methods clear it.
    /// </summary>
    public bool IsWaitting = false;     // 标记是否正在处理聊天中的装备物品信息
    #region ItemTip

    /// <summary>
    /// The item currently shown. The hand-switch click handler and SetMingWenEffect read it after
    /// the render returns, so it has to stay set until the tip closes.
    /// </summary>
    private Server.Data.GoodsData _GoodData = null;            //装备信息
    /// <summary>
    /// gdLeft and gdRight hold the worn left-hand and right-hand items of the shown item's
    /// category. GetWearData and ShowWearEquipTipWindow overwrite them, and the hand-switch handler
    /// reads them later to decide which worn item to render.
    /// </summary>
    private Server.Data.GoodsData gdLeft = null;
    private Server.Data.GoodsData gdRight = null;
    /// <summary>
    /// 物品所有者类型
    /// </summary>
    private GoodsOwnerTypes _goodsOwner = GoodsOwnerTypes.None;
    /// <summary>
    /// Key in the dictionary returned by GetCompareAttributeInfo that holds the hand to compare
    /// against; it is read only when the comparison result is going to be shown.
    /// </summary>
    public static int HandKey = 240;
    /// <summary>
    /// -1 means no hand has been chosen, 0 selects the left worn item and 1 the right one.
    /// ShowWearEquipTipWindow also treats 2 as "right, or left if right is empty". The value comes
    /// from the compare dictionary on render and from e.Flag on a hand switch.
    /// </summary>
    public int HandValue = -1;

    /// <summary>
    /// 价格单位文字
    /// </summary>
    public static string[] PriceInfoUnits = new string[] {
                Localization.Get("STR_Common_Gold"), Localization.Get("STR_JIFEN1058"),  Localization.Get("STR_GUAJI_ZuanShi"),  Localization.Get("STR_FENZUAN2333"),  Localization.Get("STR_Common_Gold"),
                Localization.Get("STR_JUNGONG6106"),  Localization.Get("STR_ZHANMENGGONGXIAN2973"),  Localization.Get("STR_MainUI_ChengJiu"),  Localization.Get("STR_SHENGWANG1969"),  Localization.Get("STR_ZHANHUNBI6107"),
                Localization.Get("STR_JINGLINGBI5424"),  Localization.Get("STR_YONGSHIJIFEN6108"),  Localization.Get("STR_ZHANCHANGBI6109"),  Localization.Get("STR_HUNJING6110")
    };

    /// <summary>
    /// 价格单位图标
    /// </summary>
    public static string[] PriceIconUnits = new string[] {
                "Gold", "moneyJifen", "Zuanshi", "Bangzuan", "Bangjin",
                string.Empty,
                "Zhangong", "Chengjiuyinji", "Shengwangyinji", "HuoBi_ZhanHunDaiBi", "HuoBi_JingLingDaiBi",
                "HuoBi_YongShiDaiBi", string.Empty,"HuoBi_HunJing"
    };

    #endregion

    /// <summary>
    /// The UI framework identifies this window by this type; SetMingWenEffect looks up another
    /// window the same way.
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_GoodIconTip;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }
    /// <summary>
    /// 打开界面
    /// </summary>
    public override void Open()
    {
        // If the window is already open it is closed first. That stops panel coroutines, closes
        // the tip backgrounds and raises DPCloseTipsPart, so the new load starts from a closed
        // state.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        m_bIsFullScreenUI = false;
        // Loads the window prefab; the framework reports the result to OnUILoadFinish and
        // InitializeComponent through bSuccess.
        LoadUIByPath(UIConst.UI_GOODICONTIPNEW_PATAH);
        OpenForm();
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    public override void Close()
    {
        // Stops the DelayShowEquipPart coroutines started on this panel, so they cannot toggle a
        // part after the window has closed.
        if (null != aTmUIPanel)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        // The parts are Unity objects, so this test is false both when the part was never created
        // and when it has been destroyed.
        if (goodTipsPart)
        {
            // The goods tip closes its background with true; the equipment tip uses its
            // parameterless CloseBak.
            goodTipsPart.CloseBak(true);
        }
        if (equipTipsPart)
        {
            equipTipsPart.CloseBak();
        }

        // If the skill window is still open, its skeleton model is shown again when the tip
        // closes.
        if (SkillUILogic.Instance != null && SkillUILogic.Instance.isOpen())
        {
            SkillUILogic.Instance.ShowSkeletonModel();
        }

        base.Close();
        // Listeners are notified only after the base close has finished.
        if (DPCloseTipsPart != null)
        {
            DPCloseTipsPart(this, new DPSelectedItemEventArgs());
        }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (bSuccess && aTmUIPanel)
        {
            // Keeps x and y, moves the panel 2000 units toward negative z from where it loaded,
            // and resets its scale to one. This happens only when the load succeeded and the panel
            // exists.
            aTmUIPanel.transform.localPosition = new Vector3(aTmUIPanel.transform.localPosition.x, aTmUIPanel.transform.localPosition.y, aTmUIPanel.transform.localPosition.z - 2000);
            aTmUIPanel.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// A failed load closes the window at once. Otherwise, if the special stage is active and the
    /// NPC dialog is open, the panel is moved under the special stage's transform. Finally the
    /// waiting flag, current item and owner are reset so the new session starts empty.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        if (AldaRix.GameEngine.GameAppRoot.m_MainGame.SpecialStage.gameObject.activeInHierarchy && PlayZone.GetInstance().NpcDialogPart!=null &&
            PlayZone.GetInstance().NpcDialogPart.isOpen())
        {
            aTmUIPanel.transform.SetParent(AldaRix.GameEngine.GameAppRoot.m_MainGame.SpecialStage.transform);
        }
        IsWaitting = false;
        _GoodData = null;
        _goodsOwner = GoodsOwnerTypes.None;
    }

    /// <summary>
    /// Null until an equipment tip has been shown at least once.
    /// </summary>
    public GEquipTips EquipTipPart
    {
        get { return this.equipTipsPart; }
    }

    /// <summary>
    /// Null until a goods tip has been shown at least once.
    /// </summary>
    public GGoodTips GoodTipsPart
    {
        get { return goodTipsPart; }
    }

    /// <summary>
    /// Needs equipTipsPart to exist, and it only exists after an equipment tip has been shown,
    /// because it is created on demand.
    /// </summary>
    public void HideBtns()
    {
        equipTipsPart.Menus.SetActive(false);
    }

    #region 弹出普通装备和物品窗口
    /// <summary>
    /// 展示Tips
    /// </summary>
    /// <param name="sender">Tip呼出的发起者</param>
    /// <param name="tipType">Tip类型</param>
    /// <param name="goodsOwner">物品所有者类型</param>
    /// <param name="goodData">物品数据对象</param>
    /// <param name="isSelfData">是否查看自己Tips，用来判断查看对比的是否是自己身上的装备或者别人身上的装备</param>
    public void ShowTip(IGoodTipSender sender, TipTypes tipType, GoodsOwnerTypes goodsOwner, Server.Data.GoodsData goodData, bool isSelfData = true
                        , RoleEquipData RoleEquipPartData = null, bool SelfBagOnly = true, bool uiBackground = true, bool IsBangDing = false)
    {
        // Requests are ignored while server data for a chat link is still pending.
        if (IsWaitting)
        {
            return;
        }
        if (goodData == null)
        {
            return;
        }
        // Equipment categories from 0 up to but not including EquipMax, except Fashion, and mount
        // equipment use the equipment tip. Fashion falls through to the later checks and ends in
        // the goods tip unless it matches one of them.
        int goodsCato = GoodVOLogic.GetCategoriyByGoodsID(goodData.GoodsID);
        if ((goodsCato >= 0 && goodsCato < (int)ItemCategories.EquipMax && goodsCato != (int)ItemCategories.Fashion) ||
            EquipManager.IsMountEquip(goodData))
        {
            ShowEquipTipWindow(goodsOwner, goodData, null, isSelfData, RoleEquipPartData, 0, sender, SelfBagOnly, uiBackground);
        }
        else if (goodsCato == (int)ItemCategories.CostumeFragment ||
            goodsCato == (int)ItemCategories.Costume ||
            goodsCato == (int)ItemCategories.BaoShe ||
            goodsCato == (int)ItemCategories.MingWen ||
            goodsCato == (int)ItemCategories.Half ||
            goodsCato >= (int)ItemCategories.LinQiu_Fu && goodsCato <= (int)ItemCategories.LinQiu_Yao)
        {
            ShowEquipTipWindow(goodsOwner, goodData, null, isSelfData, RoleEquipPartData, 0, sender, SelfBagOnly, uiBackground);
        }
        else if (goodsCato == (int)ItemCategories.XingHenChip)
        {
            if (XingHenJiChuVO.IsExpGood(goodData.GoodsID))
            {
                ShowGoodsTipWindow(goodsOwner, goodData, null, 0, sender, SelfBagOnly, uiBackground, IsBangDing);
            }
            else
            {
                ShowEquipTipWindow(goodsOwner, goodData, null, isSelfData, RoleEquipPartData, 0, sender, SelfBagOnly, uiBackground);
            }
        }
        else
        {
            // Any category not matched above shows as a plain goods tip. IsBangDing is passed only
            // on this path and the XingHen experience path.
            ShowGoodsTipWindow(goodsOwner, goodData, null, 0, sender, SelfBagOnly, uiBackground, IsBangDing);
        }
    }

    /// <summary>
    /// Variant used by the character panel. It checks the same waiting flag and null item, then
    /// picks a window by tipType.
    /// </summary>
    public void ShowRenWuZhuangBeiTip(IGoodTipSender sender, TipTypes tipType, GoodsOwnerTypes goodsOwner, Server.Data.GoodsData goodData
            , GameObject parent, bool SelfBagOnly = true)
    {
        if (IsWaitting)
        {
            return;
        }
        if (goodData == null)
        {
            return;
        }
        // Bag tips use the RenWu window variants. These add no background, and the equipment one
        // places the tip at the origin.
        if (tipType == TipTypes.ZhuangBeiBagTip)
        {
            int goodsCato = GoodVOLogic.GetCategoriyByGoodsID(goodData.GoodsID);
            if (goodsCato >= 0 && goodsCato < (int)ItemCategories.EquipMax)
            {
                ShowRenWuEquipTipWindow(goodsOwner, goodData, parent, null, sender, SelfBagOnly);
            }
            else if (EquipManager.IsMountEquip(goodData))
            {
                ShowRenWuEquipTipWindow(goodsOwner, goodData, parent, null, sender, SelfBagOnly);
            }
            else
            {
                ShowRenWuGoodsTipWindow(goodsOwner, goodData, parent, null, sender, SelfBagOnly);
            }
        }
        else if (tipType == TipTypes.YuansuBagTip)
        {
            // Do Nothing
        }
        else
        {
            // Any other tip type falls back to the standard windows with self data and a
            // background. Unlike the first ShowTip overload, Fashion is not excluded here.
            int goodsCato = GoodVOLogic.GetCategoriyByGoodsID(goodData.GoodsID);
            if (goodsCato >= 0 && goodsCato < (int)ItemCategories.EquipMax || EquipManager.IsMountEquip(goodData))
            {
                ShowEquipTipWindow(goodsOwner, goodData, null, true, null, 0, sender, SelfBagOnly, true);
            }
            else
            {
                ShowGoodsTipWindow(goodsOwner, goodData, null, 0, sender, SelfBagOnly, true);
            }
        }
    }

    /// <summary>
    /// 装备传道，物品传道
    /// </summary>
    public void ShowTip(IGoodTipSender sender, TipTypes tipType, GoodsOwnerTypes goodsOwner, GoodsPriceUnitTypes goodsPriceUnit, int price, int goodsID, long goodsDbID = -1, int roleID = -1
        , bool SelfBagOnly = true, bool IsBangDing = false)
    {
        Server.Data.GoodsData goodData = null;
        if (goodsOwner == GoodsOwnerTypes.ChatGoods)
        {
            // A chat link to the player's own item is first looked up in their goods by database
            // ID.
            if (roleID == Global.Data.roleData.RoleID)
            {
                goodData = GoodsManager.GetGoodsDataByDbID(goodsDbID, null);

                if (goodData == null)
                {
                    // If the goods lookup fails, the equipPet list is searched. The loop does not
                    // break, so if two entries share the ID the last one wins.
                    for (int i = 0; i < Global.Data.equipPet.Count; i++)
                    {
                        if (Global.Data.equipPet[i].Id == goodsDbID)
                        {
                            goodData = Global.Data.equipPet[i];
                        }
                    }
                }

                if (goodData == null)
                {
                    // The item was not found locally. The server is asked for it, and the reply
                    // comes back through NotifyGetGoodsDataByDBID, which clears IsWaitting and
                    // shows the tip.
                    GameInstance.Game.SpriteGetGoodsByDbID(roleID, goodsDbID);
                    IsWaitting = true;
                    return;
                }
            }
            else
            {
                // An item belonging to another role is always fetched from the server, even if a
                // copy exists locally.
                GameInstance.Game.SpriteGetGoodsByDbID(roleID, goodsDbID);
                IsWaitting = true;
                return;
            }
        }
        else
        {
            goodData = Super.GetShowGoodsDataBy(goodsDbID, (int)goodsOwner, goodsID);
        }

        // After the lookup, only GoodsText renders anything; other tip types return without
        // showing a tip.
        int goodsCato = GoodVOLogic.GetCategoriyByGoodsID(goodData.GoodsID);
        if (tipType == TipTypes.GoodsText)
        {
            // The price string is "unit,price" with the unit as its enum number. For example, unit
            // value 2 and price 500 give "2,500". It stays null when the unit is None.
            string sendTip = null;//格式为 "{0},{1}"类型，价格
            if (goodsPriceUnit != GoodsPriceUnitTypes.None)
            {
                sendTip = string.Format("{0},{1}", (int)goodsPriceUnit, price);
            }

            // The LinQiu range is not in this overload's equipment list, so those items take the
            // goods window unless their category is also below EquipMax.
            if (goodsCato >= 0 && goodsCato < (int)ItemCategories.EquipMax || EquipManager.IsMountEquip(goodData))
            {
                ShowEquipTipWindow(goodsOwner, goodData, sendTip, true, null, 0, sender, SelfBagOnly, true);
            }
            else if (goodsCato == (int)ItemCategories.CostumeFragment ||
                     goodsCato == (int)ItemCategories.Costume ||
                     goodsCato == (int)ItemCategories.BaoShe ||
                     goodsCato == (int)ItemCategories.XingHenChip ||
                     goodsCato == (int)ItemCategories.MingWen ||
                     goodsCato == (int)ItemCategories.Half)
            {
                ShowEquipTipWindow(goodsOwner, goodData, sendTip, true, null, 0, sender, SelfBagOnly, true);
            }
            else
            {
                ShowGoodsTipWindow(goodsOwner, goodData, sendTip, 0, sender, SelfBagOnly, true);
            }
        }
    }

    //物品传道
    public void ShowTip(Server.Data.GoodsData goodData, TipTypes tipType, GoodsOwnerTypes goodsOwner, int roleID,
        bool SelfBagOnly = true, bool IsBangDing = false)
    {
        if (IsWaitting)
        {
            return;
        }
        if (goodData == null)
        {
            return;
        }
             int cato = GoodVOLogic.GetCategoriyByGoodsID(goodData.GoodsID);
             // Same equipment test as the other overloads: category from 0 up to EquipMax, or
             // mount equipment.
             if ((cato >= 0 && cato < (int)ItemCategories.EquipMax) || EquipManager.IsMountEquip(goodData))
             {
                 ShowEquipTipWindow(goodsOwner, goodData, null, true, null, 0, null, SelfBagOnly);
             }
             else
             {
                 ShowGoodsTipWindow(goodsOwner, goodData, null, 0, null, SelfBagOnly);
             }
    }

    /// <summary>
    /// The price unit arrives as a plain int and is always formatted, even without a unit. For
    /// example, unit 0 and price 100 give "0,100".
    /// </summary>
    public void ShowTip(IGoodTipSender sender, TipTypes tipType, GoodsOwnerTypes goodsOwner, int goodsPriceUnit, int price, Server.Data.GoodsData goodsData
        , bool SelfBagOnly = true, bool IsBangDing = false)
    {
        if (IsWaitting)
        {
            return;
        }
        // Unlike the first overload, goodsData is not checked for null before its ID is read.
        int goodsCato = GoodVOLogic.GetCategoriyByGoodsID(goodsData.GoodsID);
        string tip = null;//格式为 "{0},{1}"类型，价格
        tip = string.Format("{0},{1}", goodsPriceUnit, price);
        if (tipType == TipTypes.GoodsText)
        {
            if (goodsCato >= 0 && goodsCato < (int)ItemCategories.EquipMax || EquipManager.IsMountEquip(goodsData))
            {
                ShowEquipTipWindow(goodsOwner, goodsData, tip, true, null, 0, sender, SelfBagOnly, true);
            }
            else
            {
                ShowGoodsTipWindow(goodsOwner, goodsData, tip, 0, sender, SelfBagOnly, true);
            }
        }
    }

    /// <summary>
    /// Shop overload. MaxBuyNum reaches only the first equipment branch and the final goods branch;
    /// the middle branches pass 0.
    /// </summary>
    public void ShowTip(IGoodTipSender sender, TipTypes tipType, GoodsOwnerTypes goodsOwner, GoodsPriceUnitTypes goodsPriceUnit, int price, Server.Data.GoodsData goodsData
        , int MaxBuyNum = 0, bool SelfBagOnly = true, bool IsBangDing = false)
    {
        if (IsWaitting)
        {
            return;
        }
        int cato = GoodVOLogic.GetCategoriyByGoodsID(goodsData.GoodsID);
        string tip = null;//格式为 "{0},{1}"类型，价格
        if (goodsPriceUnit != GoodsPriceUnitTypes.None)
        {
            tip = string.Format("{0},{1}", (int)goodsPriceUnit, price);
        }
        if (tipType == TipTypes.GoodsText)
        {
            // Same first test as the first ShowTip overload: regular equipment except Fashion, or
            // mount equipment.
            if ((cato >= 0 && cato < (int)ItemCategories.EquipMax &&
                cato != (int)ItemCategories.Fashion) || EquipManager.IsMountEquip(goodsData))
            {
                ShowEquipTipWindow(goodsOwner, goodsData, tip, true, null, MaxBuyNum, sender, SelfBagOnly, true);
            }
            else if (cato == (int)ItemCategories.CostumeFragment ||
                     cato == (int)ItemCategories.Costume ||
                     cato == (int)ItemCategories.BaoShe)
            {

                ShowEquipTipWindow(goodsOwner, goodsData, tip, true, null, 0, sender, SelfBagOnly, true);
            }
            else if (cato == (int)ItemCategories.MingWen ||
                cato == (int)ItemCategories.XingHenChip ||
                cato == (int)ItemCategories.Half ||
                (cato >= (int)ItemCategories.LinQiu_Fu && cato <= (int)ItemCategories.LinQiu_Yao))
            {
                ShowEquipTipWindow(goodsOwner, goodsData, tip, true, null, 0, sender, SelfBagOnly, true);
            }
            else
            {
                // IsBangDing is passed by name because the parameters before it take their
                // defaults.
                ShowGoodsTipWindow(goodsOwner, goodsData, tip, MaxBuyNum, sender, SelfBagOnly, true, IsBangDing: IsBangDing);
            }
        }
    }
    #endregion
    /// <summary>
    /// 显示物品TIP窗口
    /// </summary>
    /// <param name="goodsOwner">物品所有者类型</param>
    /// <param name="GoodData"></param>
    private void ShowGoodsTipWindow(GoodsOwnerTypes goodsOwner, Server.Data.GoodsData GoodData, string priceInfo = null
        , int MaxBuyNum = 0, IGoodTipSender icon = null, bool SelfBagOnly = true, bool uiBackground = true, bool IsBangDing = false)
    {
        // Stored before the part is created or rendered, so close handling and SetMingWenEffect
        // see the current item.
        _GoodData = GoodData;

        // First use: load the prefab, attach it under the window panel, set its panel depths
        // relative to the window, and keep it hidden until RenderTips runs.
        if (goodTipsPart == null)
        {
            goodTipsPart = LoadTips<GGoodTips>(n_GGoodTipsPart);
            AldaRix.GameEngine.Logic.U3DUtils.AddChild(m_aTMPanel.gameObject, goodTipsPart.gameObject);
            SetDepth(m_nWindowDepth, goodTipsPart.m_allChildUIPanel);
            goodTipsPart.gameObject.SetActive(false);
        }
        // Both delegates are assigned with = on every show, so each handler belongs to the current
        // call and never stacks on the one before.
        goodTipsPart.DPCloseTipsPart = delegate(object s, DPSelectedItemEventArgs e)
        {
            goodTipsPart.CloseBak(true);
            CloseGoodsTipWindow();
        };
        goodTipsPart.DPSelectedItem = (object s, DPSelectedItemEventArgs e) =>
        {
            // ID12 opens the listing window with the item carried in the event's Tag. A Close
            // event closes the window only when its ID is 0.
            if (e.IDType == (int)DPSelectedItemType.ID12)
            {
                Server.Data.GoodsData tag = e.Tag as Server.Data.GoodsData;
                PlayZone.GetInstance().OpenWuPinShangJiaWindow(tag);
            }
            if (e.IDType == (int)DPSelectedItemType.Close)
            {
                if (e.ID == 0)
                {
                    CloseGoodsTipWindow();
                }
            }
        };

        // The background is added before rendering, and uiBackground controls whether it is used.
        goodTipsPart.AddBak(uiBackground);
        goodTipsPart.RenderTips(goodsOwner, GoodData, SelfBagOnly, priceInfo, MaxBuyNum, icon, IsBangDing: IsBangDing);
    }

    /// <summary>
    /// Returns the worn item to compare against, or null. For hand and ring categories it also
    /// overwrites gdLeft and gdRight as a side effect. The item's configured HandType and action
    /// decide the slot. Ride, walk and stand actions prefer the left slot and then the right. Other
    /// actions take the item's own hand, or HandValue when the hand type is neither 0 nor 1.
    /// </summary>
    Server.Data.GoodsData GetWearData(Server.Data.GoodsData GoodData)
    {
        int GoodCate = GoodVOLogic.GetCategoriyByGoodsID(GoodData.GoodsID);
        Server.Data.GoodsData wear_data = null;
        int goodsHand = -1;     //默认明戒在左手边
        if (GoodCate >= (int)ItemCategories.Weapon && GoodCate <= (int)ItemCategories.ArmwearRight)
        {
            int role_action = (int)GoodVOLogic.GetGoodsActionNameByID(GoodData.GoodsID);
            int w_hand = ConfigVO<GoodVO>.Instance.GetData(GoodData.GoodsID).HandType;
            gdLeft = Super.FindUsingEuip(GoodCate, 0, null);
            gdRight = Super.FindUsingEuip(GoodCate, 1, null);

            // HandType 0 with an attack-style action always returns gdLeft, even when that slot is
            // empty and gdRight is worn.
            if (w_hand == 0)
            {
                switch (role_action)
                {
                    case (int)RoleActionNameTypes.ACTION_RIDE:
                    case (int)RoleActionNameTypes.ACTION_WALK:
                    case (int)RoleActionNameTypes.ACTION_STAND:
                        if (gdLeft != null)
                        {
                            wear_data = gdLeft;
                        }
                        else if (gdRight != null)
                        {
                            wear_data = gdRight;
                        }
                        break;

                    default:
                        wear_data = gdLeft;
                        break;
                }
            }
            else if (w_hand == 1)
            {
                switch (role_action)
                {
                    case (int)RoleActionNameTypes.ACTION_RIDE:
                    case (int)RoleActionNameTypes.ACTION_WALK:
                    case (int)RoleActionNameTypes.ACTION_STAND:
                        if (gdLeft != null)
                        {
                            wear_data = gdLeft;
                        }
                        else
                        {
                            wear_data = gdRight;
                        }
                        break;

                    default:
                        wear_data = gdRight;
                        break;
                }
            }
            else
            {
                switch (role_action)
                {
                    case (int)RoleActionNameTypes.ACTION_RIDE:
                    case (int)RoleActionNameTypes.ACTION_WALK:
                    case (int)RoleActionNameTypes.ACTION_STAND:
                        if (gdLeft != null)
                        {
                            wear_data = gdLeft;
                        }
                        else
                        {
                            wear_data = gdRight;
                        }
                        break;

                    default:
                        if (goodsHand == -1)
                        {
                            // Here HandValue decides: 0 gives left and 1 gives right. Any other
                            // value, including -1, leaves wear_data null, so nothing is compared.
                            if (this.HandValue == 0)
                            {
                                wear_data = gdLeft;
                            }
                            else if (this.HandValue == 1)
                            {
                                wear_data = gdRight;
                            }
                        }
                        else
                        {
                            double goodZhanKeLeft = GoodsManager.GetGoodsDataZhanLi(gdLeft);
                            double goodZhanKeRight = GoodsManager.GetGoodsDataZhanLi(gdRight);
                            if (goodZhanKeLeft < goodZhanKeRight)
                            {
                                wear_data = gdLeft;
                            }
                            else
                            {
                                wear_data = gdRight;
                            }
                        }
                        break;
                }
            }
        }
        else if (GoodCate == (int)ItemCategories.JieZhi)
        {
            gdLeft = Super.FindUsingEuip(GoodCate, 0, null);
            gdRight = Super.FindUsingEuip(GoodCate, 1, null);
            if (goodsHand == -1)
            {
                if (this.HandValue == 0)
                {
                    wear_data = gdLeft;
                }
                else if (this.HandValue == 1)
                {
                    wear_data = gdRight;
                }
            }
            else
            {
                double goodZhanKeLeft = GoodsManager.GetGoodsDataZhanLi(gdLeft);
                double goodZhanKeRight = GoodsManager.GetGoodsDataZhanLi(gdRight);
                if (goodZhanKeLeft < goodZhanKeRight)
                {
                    wear_data = gdLeft;
                    goodsHand = 0;
                }
                else
                {
                    wear_data = gdRight;
                    goodsHand = 1;
                }
            }
        }
        else if (EquipManager.IsMountEquip(GoodData))
        {
            if (Super.GData.MountUsingGoodsDataList != null)
            {
                foreach (Server.Data.GoodsData UsingDataTemp in Super.GData.MountUsingGoodsDataList.Values)
                {
                    GoodVO goodNameTemp = ConfigVO<GoodVO>.Instance.GetData(UsingDataTemp.GoodsID);
                    //附魂道具种类(usegoodcategory)与坐骑/幻灵装备种类(categoriy)共用一个字段
                    if (goodNameTemp.Categoriy == GoodCate)
                    {
                        wear_data = UsingDataTemp;
                        break;
                    }
                }
            }
        }
        else
        {
            // Other categories are one-slot equipment, so slot -1 is passed to FindUsingEuip.
            Server.Data.GoodsData using_data = Super.FindUsingEuip(GoodCate, -1, null);
            wear_data = using_data;
            goodsHand = 2;
        }
        return wear_data;
    }

    /// <summary>
    /// 显示装备TIP窗口
    /// </summary>
    /// <param name="goodsOwner">物品所有者类型</param>
    /// <param name="GoodData"></param>
    /// <param name="isSelfData">是否查看自己Tips，用来判断查看对比的是否是自己身上的装备或者别人身上的装备</param>
    /// <param name="priceInfo"></param>
    /// <param name="MaxBuyNum"></param>
    private void ShowEquipTipWindow(GoodsOwnerTypes goodsOwner, Server.Data.GoodsData GoodData, string priceInfo = null, bool isSelfData = true
        , RoleEquipData RoleEquipPartData = null, int MaxBuyNum = 0, IGoodTipSender icon = null, bool SelfBagOnly = true, bool uiBackground = true)
    {
        // Both equipment parts are created together on first use. The result part stays hidden
        // until a comparison shows it.
        if (equipTipsPart == null)
        {
            equipTipsPart = LoadTips<GEquipTips>(n_GEquipTipsPart);
            AldaRix.GameEngine.Logic.U3DUtils.AddChild(m_aTMPanel.gameObject, equipTipsPart.gameObject);
            SetDepth(m_nWindowDepth, equipTipsPart.m_allChildUIPanel);
            equipTipsPart.gameObject.SetActive(false);
        }
        if (m_GEquipTipsPartResult == null)
        {
            m_GEquipTipsPartResult = LoadTips<GEquipTips>(n_GEquipResultTipsPart);
            AldaRix.GameEngine.Logic.U3DUtils.AddChild(m_aTMPanel.gameObject, m_GEquipTipsPartResult.gameObject);
            SetDepth(m_nWindowDepth, m_GEquipTipsPartResult.m_allChildUIPanel);
            m_GEquipTipsPartResult.gameObject.SetActive(false);
        }

        // Stored so that the hand-switch handler, which runs later, can reach the item and owner.
        _goodsOwner = goodsOwner;
        _GoodData = GoodData;

        int handLeftOrRight = 0;
        // GetCompareAttributeInfo returns the attribute comparison dictionary and also writes the
        // compared hand into handLeftOrRight through ref.
        Dictionary<int, int> tipsResultDict = GoodsManager.GetCompareAttributeInfo(GoodData, ref handLeftOrRight, HandTypes.None, isSelfData, RoleEquipPartData);
        //判断是否显示计算结果
        bool tipsResultState = IsShowTipsResultWindow(tipsResultDict, goodsOwner, GoodData.GoodsID) && GoodData.Using == 0;

        int goodsHand = -1;
        if (tipsResultState)
        {
            // TryGetValue writes 0 when HandKey is missing, so a shown result with no hand entry
            // becomes left hand (0), not -1.
            tipsResultDict.TryGetValue(HandKey, out goodsHand);
        }
        this.HandValue = goodsHand;

        // Closing from the tip's own close control first removes its background and then closes
        // the whole window.
        equipTipsPart.DPCloseTipsPart = delegate(object s, DPSelectedItemEventArgs e)
        {
            equipTipsPart.CloseBak();
            CloseEquipsTipWindow();
        };
        // Close and Jump both close the window. ID9 is the hand switch: it rebuilds the comparison
        // for hand e.Flag, stores that hand in HandValue, and picks gdRight for any non-zero flag
        // and gdLeft for 0. gdLeft and gdRight come from the last GetWearData or
        // ShowWearEquipTipWindow call.
        equipTipsPart.DPSelectedItem = (object s, DPSelectedItemEventArgs e) =>
        {
            if (e.IDType == (int)DPSelectedItemType.Close)
            {
                CloseEquipsTipWindow();
            }
            else if (e.IDType == (int)DPSelectedItemType.Jump)
            {
                CloseEquipsTipWindow();
            }
            else if (e.IDType == (int)DPSelectedItemType.ID9)
            {
                tipsResultDict.Clear();
                int handLeftOrRight_ = -1;
                tipsResultDict = GoodsManager.GetCompareAttributeInfo(_GoodData, ref handLeftOrRight_, (HandTypes)e.Flag);
                this.HandValue = e.Flag;
                GEquipTips.ChangeHand(tipsResultDict, e.Flag == 0 ? 0 : 1);
                Server.Data.GoodsData data_ = e.Flag == 0 ? gdLeft : gdRight;
                // With a worn item in the chosen slot, it is rendered in the result part. The new
                // item sits at x = 165 and the worn one at x = -248, both at y = -12. The
                // base-attribute comparison is then fed into the main part.
                if (data_ != null)
                {
                    m_GEquipTipsPartResult.RenderTips(goodsOwner, data_, SelfBagOnly, priceInfo: null);
                    equipTipsPart.MoveBakToOut();
                    equipTipsPart.transform.localPosition = new Vector3(165, -12, equipTipsPart.transform.localPosition.z);
                    m_GEquipTipsPartResult.transform.localPosition = new Vector3(-248, -12, m_GEquipTipsPartResult.transform.localPosition.z);
                    equipTipsPart.MoveBakToIn();
                    m_GEquipTipsPartResult.ResetTipsScroll();
                    m_GEquipTipsPartResult.ShowEquip(false);
                    equipTipsPart.ShowBasePropertyCompare(m_GEquipTipsPartResult.myBaseAttribute);
                    equipTipsPart.ShowEquip(false);
                    // Trade owners never show the result part's footer.
                    if (_goodsOwner == GoodsOwnerTypes.JiaoYiShuo)
                    {
                        m_GEquipTipsPartResult.FootIntro.SetActive(false);
                    }

                    // Both parts are toggled off and on after a short delay, once their new
                    // positions are set.
                    DelayShowEquip();
                    DelayShowResult();
                }
                else
                {
                    // The chosen slot is empty. The background is rebuilt, the tip is centred at x
                    // = 0 and the result part is hidden.
                    equipTipsPart.CloseBak();
                    equipTipsPart.AddBak(true);

                    m_GEquipTipsPartResult.ShowEquip(false);
                    equipTipsPart.MoveBakToOut();
                    equipTipsPart.gameObject.transform.localPosition = new Vector3(0, -12, 0);
                    equipTipsPart.MoveBakToIn();
                    DelayShowEquip();
                    m_GEquipTipsPartResult.gameObject.SetActive(false);
                    if (_goodsOwner == GoodsOwnerTypes.JiaoYiShuo)
                    {
                        m_GEquipTipsPartResult.FootIntro.SetActive(false);
                    }
                    equipTipsPart.ShowEquip(false);
                }
            }
            else if (e.IDType == (int)DPSelectedItemType.ID12)
            {
                // ID12 opens the listing window for the item carried in the event's Tag.
                PlayZone.GetInstance().OpenWuPinShangJiaWindow(e.Tag as GoodsData);
            }
        };

        // Closing the result part only hides it; the main tip and the window stay open.
        m_GEquipTipsPartResult.DPSelectedItem = (object s, DPSelectedItemEventArgs e) =>
        {
            if (e.IDType == (int)DPSelectedItemType.Close)
            {
                m_GEquipTipsPartResult.gameObject.SetActive(false);
            }
        };

        equipTipsPart.AddBak(uiBackground);
        // goodsHand tells the main part which hand the first comparison used, or -1 when there is
        // no comparison.
        equipTipsPart.RenderTips(goodsOwner, GoodData, SelfBagOnly, priceInfo, goodsHand, isSelfData, RoleEquipPartData, MaxBuyNum, icon);

        GoodVO good_ = ConfigVO<GoodVO>.Instance.GetData(GoodData.GoodsID);
        if (good_ != null)
        {
            // Hides the result footer for category 500, XingHenChip, the CostumeFragment to BaoShe
            // range and the LinQiu range. The range tests rely on && binding tighter than ||.
            if (good_.Categoriy == 500 || good_.Categoriy == (int)ItemCategories.XingHenChip ||
                good_.Categoriy >= (int)ItemCategories.CostumeFragment && good_.Categoriy <= (int)ItemCategories.BaoShe ||
                good_.Categoriy >= (int)ItemCategories.LinQiu_Fu && good_.Categoriy <= (int)ItemCategories.LinQiu_Yao)
            {
                m_GEquipTipsPartResult.FootIntro.SetActive(false);
            }
        }

        // Also refreshes gdLeft and gdRight for the hand-switch handler.
        Server.Data.GoodsData wear_data = GetWearData(GoodData);
        GoodVO wear_good = null;
        if (wear_data != null)
        {
            wear_good = ConfigVO<GoodVO>.Instance.GetData(wear_data.GoodsID);
        }
        // A worn item (Using of 1 or more) shows only the main part. The comparison and the
        // hand-switch icon setup below are skipped.
        if (GoodData.Using >= 1)
        {
            this.equipTipsPart.ShowEquip(true);
            return;
        }

        // 物品对比
        if (goodsOwner != GoodsOwnerTypes.SysGifts &&
            goodsOwner != GoodsOwnerTypes.MingWenHuiShouLeft &&
            goodsOwner != GoodsOwnerTypes.MingWenHuiShouRight &&
            goodsOwner != GoodsOwnerTypes.MingWenLeft)
        {
            // ShowWearEquipTipWindow renders the worn item into the result part when one is found
            // and the occupation allows it.
            ShowWearEquipTipWindow(goodsOwner, GoodData);
        }

        //如果不显示星魂装备界面，则重新定位裁切面板，使之绕开这个部分
        if (!m_GEquipTipsPartResult.gameObject.activeSelf)
        {
            // The result part stayed hidden, so the main tip is centred and its scroll is reset.
            equipTipsPart.transform.localPosition = new Vector3(0, -12, 0);
            equipTipsPart.ResetTipsScroll();
        }

        ShowTipsResultWindow(tipsResultState, tipsResultDict, _GoodData);
        int categorty = (good_ == null ? 0 : good_.Categoriy);
        // The hand-switch icon is hidden when the item is not for the current occupation and is
        // either regular equipment (excluding BATCH, DragonSoul, Fashion and Wing) or fashion with
        // an occupation of 0 or more.
        if (good_ != null && !GoodsManager.IsCurrentOccupationEquip(good_) &&
            categorty >= 0 && ((
            categorty < (int)ItemCategories.EquipMax &&
            categorty != (int)ItemCategories.BATCH &&
            categorty != (int)ItemCategories.DragonSoul &&
            categorty != (int)ItemCategories.Fashion &&
            categorty != (int)ItemCategories.Wing) ||
            ((int)good_.ToOccupation >= 0 && GoodsManager.IsFashion((ItemCategories)categorty))))
        {
            NGUITools.SetActive(equipTipsPart.SwitchHandIcon.gameObject, false);
          
        }
        else if (goodsOwner == GoodsOwnerTypes.JiaoYiShuo)
        {
            if (handLeftOrRight == 1)
            {
                equipTipsPart.SwitchHandIcon.Text = Localization.Get("STR_DUIBIZUOSHOU1323");
                NGUITools.SetActive(equipTipsPart.SwitchHandIcon.gameObject, true);
            }
            else if (handLeftOrRight == 0)
            {
                equipTipsPart.SwitchHandIcon.Text = Localization.Get("STR_DUIBIYOUSHOU2674");
                NGUITools.SetActive(equipTipsPart.SwitchHandIcon.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(equipTipsPart.SwitchHandIcon.gameObject, false);
            }
        }
        else if (!tipsResultState || handLeftOrRight != 0 && handLeftOrRight != 1)
        {
            equipTipsPart.SetSwitchHandIcon(-1);
        }
        else if (handLeftOrRight == 0)
        {
            equipTipsPart.SetSwitchHandIcon(0);
            GEquipTips.CompareTipLeftAndRight = 0;
        }
        else if (handLeftOrRight == 1)//右手
        {
            equipTipsPart.SetSwitchHandIcon(1);
            GEquipTips.CompareTipLeftAndRight = 1;
        }


    }

    /// <summary>
    /// Finds the worn item to compare against and renders it in the result part. Costume, BaoShe
    /// and BATCH items return early with no comparison. Apart from that early return, it follows
    /// GetWearData's slot rules, with two additions: a magician special case and a right-then-left
    /// fallback for HandValue 2 or unset ring hands.
    /// </summary>
    private void ShowWearEquipTipWindow(GoodsOwnerTypes goodsOwner, Server.Data.GoodsData GoodData)
    {
        int goodsCato = GoodVOLogic.GetCategoriyByGoodsID(GoodData.GoodsID);
        if (goodsCato == (int)ItemCategories.BATCH
            || goodsCato == (int)ItemCategories.CostumeFragment
            || goodsCato == (int)ItemCategories.Costume
            || goodsCato == (int)ItemCategories.BaoShe)
        {
            return;
        }

        Server.Data.GoodsData wear_data = null;
        int? goodsHand = -1;     //默认明戒在左手边
        if (goodsCato >= (int)ItemCategories.Weapon && goodsCato <= (int)ItemCategories.ArmwearRight && goodsCato != (int)ItemCategories.BATCH)
        {
            int role_action = (int)GoodVOLogic.GetGoodsActionNameByID(GoodData.GoodsID);
            int w_hand = ConfigVO<GoodVO>.Instance.GetData(GoodData.GoodsID).HandType;
            gdLeft = Super.FindUsingEuip(goodsCato, 0, null);
            gdRight = Super.FindUsingEuip(goodsCato, 1, null);
            // For a magician, a left-armwear item with an attack action and a right hand type is
            // treated as two-handed, so the HandValue rules below apply.
            if (Global.Data.roleData.Occupation == (int)Occupation.MAGICIAN &&
                goodsCato == (int)ItemCategories.ArmwearLeft &&
                role_action == (int)RoleActionNameTypes.ACTION_ATTACK &&
                w_hand == (int)HandTypes.RIGHT)
            {
                w_hand = (int)HandTypes.BOTH;
            }

            if (w_hand == (int)HandTypes.LEFT)
            {
                switch (role_action)
                {
                    case (int)RoleActionNameTypes.ACTION_RIDE:
                    case (int)RoleActionNameTypes.ACTION_WALK:
                    case (int)RoleActionNameTypes.ACTION_STAND:
                        if (gdLeft != null)
                        {
                            wear_data = gdLeft;
                        }
                        else if (gdRight != null)
                        {
                            wear_data = gdRight;
                        }
                        break;

                    default:
                        wear_data = gdLeft;
                        break;
                }
            }
            else if (w_hand == (int)HandTypes.RIGHT)
            {
                switch (role_action)
                {
                    case (int)RoleActionNameTypes.ACTION_RIDE:
                    case (int)RoleActionNameTypes.ACTION_WALK:
                    case (int)RoleActionNameTypes.ACTION_STAND:
                        if (gdLeft != null)
                        {
                            wear_data = gdLeft;
                        }
                        else
                        {
                            wear_data = gdRight;
                        }
                        break;

                    default:
                        wear_data = gdRight;
                        break;
                }
            }
            else
            {
                switch (role_action)
                {
                    case (int)RoleActionNameTypes.ACTION_RIDE:
                    case (int)RoleActionNameTypes.ACTION_WALK:
                    case (int)RoleActionNameTypes.ACTION_STAND:
                        if (gdLeft != null)
                        {
                            wear_data = gdLeft;
                        }
                        else
                        {
                            wear_data = gdRight;
                        }
                        break;

                    default:
                        // Attack-style actions use HandValue. For example, HandValue 2 with only a
                        // left item worn returns gdLeft, and -1 returns null.
                        if (goodsHand == -1)
                        {
                            if (this.HandValue == 0)
                            {
                                wear_data = gdLeft;
                            }
                            else if (this.HandValue == 1)
                            {
                                wear_data = gdRight;
                            }
                            else if (this.HandValue == 2)
                            {
                                if (gdRight != null)
                                {
                                    wear_data = gdRight;
                                }
                                else if (gdLeft != null)
                                {
                                    wear_data = gdLeft;
                                }
                            }
                        }
                        else
                        {
                            double goodZhanKeLeft = GoodsManager.GetGoodsDataZhanLi(gdLeft);
                            double goodZhanKeRight = GoodsManager.GetGoodsDataZhanLi(gdRight);
                            if (goodZhanKeLeft < goodZhanKeRight)
                            {
                                wear_data = gdLeft;
                            }
                            else
                            {
                                wear_data = gdRight;
                            }
                        }
                        break;
                }
            }
        }
        else if (goodsCato == (int)ItemCategories.JieZhi)
        {
            gdLeft = Super.FindUsingEuip(goodsCato, 0, null);
            gdRight = Super.FindUsingEuip(goodsCato, 1, null);
            // For rings, a HandValue other than 0 or 1 takes the right ring if worn, otherwise the
            // left ring.
            if (goodsHand == -1)
            {
                if (this.HandValue == 0)
                {
                    wear_data = gdLeft;
                }
                else if (this.HandValue == 1)
                {
                    wear_data = gdRight;
                }
                else
                {
                    if (gdRight != null)
                    {
                        wear_data = gdRight;
                    }
                    else if (gdLeft != null)
                    {
                        wear_data = gdLeft;
                    }
                }
            }
            else
            {
                double goodZhanKeLeft = GoodsManager.GetGoodsDataZhanLi(gdLeft);
                double goodZhanKeRight = GoodsManager.GetGoodsDataZhanLi(gdRight);
                if (goodZhanKeLeft < goodZhanKeRight)
                {
                    wear_data = gdLeft;
                    goodsHand = 0;
                }
                else
                {
                    wear_data = gdRight;
                    goodsHand = 1;
                }
            }
        }
        else if (EquipManager.IsMountEquip(GoodData))
        {
            if (Super.GData.MountUsingGoodsDataList != null)
            {
                foreach (Server.Data.GoodsData UsingDataTemp in Super.GData.MountUsingGoodsDataList.Values)
                {
                    GoodVO goodNameTemp = ConfigVO<GoodVO>.Instance.GetData(UsingDataTemp.GoodsID);
                    //附魂道具种类(usegoodcategory)与坐骑/幻灵装备种类(categoriy)共用一个字段
                    if (goodNameTemp.Categoriy == goodsCato)
                    {
                        wear_data = UsingDataTemp;
                        break;
                    }
                }
            }
        }
        else
        {
            // Unlike GetWearData, the shown item itself is passed to FindUsingEuip here.
            wear_data = Super.FindUsingEuip(goodsCato, -1, GoodData);
            goodsHand = 2;
        }

        GoodVO good_ = ConfigVO<GoodVO>.Instance.GetData(GoodData.GoodsID);
        if (wear_data != null)
        {
            // The worn item is rendered only when the shown item has no occupation limit
            // (_ToOccupation below 0) or suits the current occupation; otherwise only the main
            // part is refreshed.
            if (good_._ToOccupation < 0 ||
                (good_._ToOccupation >= 0 && GoodsManager.IsCurrentOccupationEquip(good_)))
            {
                m_GEquipTipsPartResult.RenderTips(goodsOwner, wear_data, false, priceInfo: null);
                // Same layout as the hand switch: new item at x = 165, worn item at x = -248, both
                // at y = -12.
                equipTipsPart.transform.localPosition = new Vector3(165, -12, equipTipsPart.transform.localPosition.z);
                m_GEquipTipsPartResult.transform.localPosition = new Vector3(-248, -12, m_GEquipTipsPartResult.transform.localPosition.z);
                m_GEquipTipsPartResult.ResetTipsScroll();
                m_GEquipTipsPartResult.ShowEquip(false);
                equipTipsPart.ShowBasePropertyCompare(m_GEquipTipsPartResult.myBaseAttribute);
                // Also gives the main part the worn item's combat-power text so it can show the
                // difference.
                equipTipsPart.SetZhanLiCompare(m_GEquipTipsPartResult.txtZhandouli.text);
                equipTipsPart.ShowEquip(false);

                DelayShowEquip();
                DelayShowResult();
            }
            else
            {
                DelayShowEquip();
                equipTipsPart.ShowEquip(false);
            }
        }
        else
        {
            DelayShowEquip();
            equipTipsPart.ShowEquip(false);
        }

        return;

    }

    /// <summary>
    /// Equipment tip for the character panel. It sets up the parts and hand state the same way, but
    /// adds no background, places the tip at the origin, and on a hand switch only rebuilds the
    /// comparison and moves the tip to (0, -12, 0) without rendering the worn item.
    /// </summary>
    private void ShowRenWuEquipTipWindow(GoodsOwnerTypes goodsOwner, Server.Data.GoodsData GoodData, GameObject parent
            , string priceInfo = null, IGoodTipSender icon = null, bool SelfBagOnly = true)
    {
        if (equipTipsPart == null)
        {
            equipTipsPart = LoadTips<GEquipTips>(n_GEquipTipsPart);
            AldaRix.GameEngine.Logic.U3DUtils.AddChild(m_aTMPanel.gameObject, equipTipsPart.gameObject);
            SetDepth(m_nWindowDepth, equipTipsPart.m_allChildUIPanel);
            equipTipsPart.gameObject.SetActive(false);
        }
        if (m_GEquipTipsPartResult == null)
        {
            m_GEquipTipsPartResult = LoadTips<GEquipTips>(n_GEquipResultTipsPart);
            AldaRix.GameEngine.Logic.U3DUtils.AddChild(m_aTMPanel.gameObject, m_GEquipTipsPartResult.gameObject);
            SetDepth(m_nWindowDepth, m_GEquipTipsPartResult.m_allChildUIPanel);
            m_GEquipTipsPartResult.gameObject.SetActive(false);
        }
        _goodsOwner = goodsOwner;
        _GoodData = GoodData;

        int handLeftOrRight = 0;
        // The isSelfData and role data arguments are left at their defaults here.
        Dictionary<int, int> tipsResultDict = GoodsManager.GetCompareAttributeInfo(GoodData, ref handLeftOrRight, HandTypes.None);

        bool tipsResultState = IsShowTipsResultWindow(tipsResultDict, goodsOwner, GoodData.GoodsID) && GoodData.Using == 0;

        int goodsHand = -1;
        if (tipsResultState)
        {
            tipsResultDict.TryGetValue(HandKey, out goodsHand);
        }
        
        this.HandValue = goodsHand;


        // Unlike ShowEquipTipWindow, this close handler does not call CloseBak first.
        equipTipsPart.DPCloseTipsPart = delegate(object s, DPSelectedItemEventArgs e)
        {
            CloseEquipsTipWindow();
        };
        equipTipsPart.DPSelectedItem = (object s, DPSelectedItemEventArgs e) =>
        {
            if (e.IDType == (int)DPSelectedItemType.Close)
            {
                CloseEquipsTipWindow();
            }
            else if (e.IDType == (int)DPSelectedItemType.Jump)
            {
                CloseEquipsTipWindow();
            }
            else if (e.IDType == (int)DPSelectedItemType.ID9)
            {
                tipsResultDict.Clear();
                int handLeftOrRight_ = -1;
                tipsResultDict = GoodsManager.GetCompareAttributeInfo(_GoodData, ref handLeftOrRight_, (HandTypes)e.Flag);
                this.HandValue = e.Flag;
                GEquipTips.ChangeHand(tipsResultDict, e.Flag == 0 ? 0 : 1);
                equipTipsPart.transform.localPosition = new Vector3(0, -12, 0);
            }
        };

        equipTipsPart.RenderTips(goodsOwner, GoodData, SelfBagOnly, priceInfo, goodsHand, isSelfData: true, icon: icon);
        equipTipsPart.transform.localPosition = new Vector3(0, 0, 0);

        ShowTipsResultWindow(tipsResultState, tipsResultDict, _GoodData);

        // Also resets the static CompareTipLeftAndRight to -1, so later readers do not see a hand
        // left over from an earlier tip.
        if (!tipsResultState || handLeftOrRight != 0 && handLeftOrRight != 1)
        {
            equipTipsPart.SetSwitchHandIcon(-1);
            GEquipTips.CompareTipLeftAndRight = -1;
        }
        else if (handLeftOrRight == 0)
        {
            equipTipsPart.SetSwitchHandIcon(0);
            GEquipTips.CompareTipLeftAndRight = 0;
        }
        else if (handLeftOrRight == 1)//右手
        {
            equipTipsPart.SetSwitchHandIcon(1);
            GEquipTips.CompareTipLeftAndRight = 1;
        }
    }

    /// <summary>
    /// Goods tip for the character panel. It uses no background, passes 0 as MaxBuyNum and false as
    /// the last RenderTips argument, and closes the window on close events with ID 0.
    /// </summary>
    private void ShowRenWuGoodsTipWindow(GoodsOwnerTypes goodsOwner, Server.Data.GoodsData GoodData, GameObject parent
            , string priceInfo = null, IGoodTipSender icon = null, bool SelfBagOnly = true)
    {
        _GoodData = GoodData;

        if (goodTipsPart == null)
        {
            goodTipsPart = LoadTips<GGoodTips>(n_GGoodTipsPart);
            AldaRix.GameEngine.Logic.U3DUtils.AddChild(m_aTMPanel.gameObject, goodTipsPart.gameObject);
            SetDepth(m_nWindowDepth, goodTipsPart.m_allChildUIPanel);
            goodTipsPart.gameObject.SetActive(false);
        }
        goodTipsPart.DPCloseTipsPart = delegate(object s, DPSelectedItemEventArgs e)
        {
            CloseGoodsTipWindow();
        };
        goodTipsPart.DPSelectedItem = (object s, DPSelectedItemEventArgs e) =>
        {
            if (e.IDType == (int)DPSelectedItemType.Close && e.ID == 0)
            {
                CloseGoodsTipWindow();
            }
        };

        goodTipsPart.RenderTips(goodsOwner, GoodData, SelfBagOnly, priceInfo, 0, icon, false);
    }

    /// <summary>
    /// 显示计算结果窗口
    /// </summary>
    /// <param name="tipsResultState"></param>
    /// <param name="tipsResultDict"></param>
    /// <param name="data"></param>
    private void ShowTipsResultWindow(bool tipsResultState, Dictionary<int, int> tipsResultDict, Server.Data.GoodsData data)
    {

    }
    /// <summary>
    /// 判断是否显示计算结果
    /// </summary>
    /// <param name="resultDict"></param>
    /// <param name="goodsOwner"></param>
    /// <returns></returns>
    static bool IsShowTipsResultWindow(Dictionary<int, int> resultDict, GoodsOwnerTypes goodsOwner, int goodsID)
    {
        if (resultDict == null)
        {
            return false;
        }
        else if (!resultDict.ContainsKey((int)SpecialAttributeKey.AllKey))
        {
            return false;
        }
        else
        {
            // Every owner other than these two reaches the final return false.
            switch (goodsOwner)
            {
                case GoodsOwnerTypes.SelfBag:
                case GoodsOwnerTypes.JiaoYiShuo:
                    Occupation goodsOccupation = Occupation.None;
                    GoodVO good_ = ConfigVO<GoodVO>.Instance.GetData(goodsID);

                    if (good_ != null)
                    {
                        goodsOccupation = good_.ToOccupation;
                        if (good_.Categoriy == (int)ItemCategories.BATCH || good_.Categoriy == (int)ItemCategories.DragonSoul)
                        {
                            return false;
                        }
                    }
                    if (!GoodsManager.IsCurrentOccupationEquip(good_))
                    {
                        return false;
                    }
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 显示批量使用物品TIP窗口
    /// </summary>
    public void ShowPiliangUsePart(long dbID, TipUserBtnType btnType, Server.Data.GoodsData _goodsData)
    {
        if (piliangUsePart == null)
        {
            piliangUsePart = LoadTips<PiliangUsePart>(n_PiliangUsePart);
            AldaRix.GameEngine.Logic.U3DUtils.AddChild(m_aTMPanel.gameObject, piliangUsePart.gameObject);
            SetDepth(m_nWindowDepth, piliangUsePart.m_allChildUIPanel);
            piliangUsePart.gameObject.SetActive(false);
        }
        piliangUsePart.DPCloseTipsPart = delegate(object s, DPSelectedItemEventArgs e)
        {
            ClosePiliangUseWindow();
        };
        piliangUsePart.DBID = dbID;
        piliangUsePart._goodsData = _goodsData;
        piliangUsePart.MBtnType = btnType;
        piliangUsePart.DPSelectedItem = (object s, DPSelectedItemEventArgs e) =>
        {
            if (e.ID == 0)
            {
                ClosePiliangUseWindow();
            }
        };

        piliangUsePart.transform.localPosition = new Vector3(-388, 40, 0);
        piliangUsePart.gameObject.SetActive(true);
        piliangUsePart.InitPartSize();
    }

    /// <summary>
    /// 播放物品Tips窗口显示动画
    /// </summary>
    public void PlayTween()
    {
        // Creates the batch-use part on first use, so the tween always has a target.
        if (piliangUsePart == null)
        {
            piliangUsePart = LoadTips<PiliangUsePart>(n_PiliangUsePart);
            AldaRix.GameEngine.Logic.U3DUtils.AddChild(m_aTMPanel.gameObject, piliangUsePart.gameObject);
            SetDepth(m_nWindowDepth, piliangUsePart.m_allChildUIPanel);
            piliangUsePart.gameObject.SetActive(false);
        }
        piliangUsePart.PlayTween();

    }

    #region 解析聊天中条件查询到的数据
    /// <summary>
    /// 获取到通过DBID查询的物品
    /// </summary>
    /// <param name="goodsData"></param>
    public void NotifyGetGoodsDataByDBID(Server.Data.GoodsData goodsData)
    {
        IsWaitting = false;

        switch (ChatBoxHTMLLink.CurLinkTips)
        {
            case ChatBoxHTMLLink.EnumLinkTips.Normal:
                {
                    // A normal link shows the item as someone else's data, compared against
                    // UIGlobal.ChatEquipData.
                    ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.ChatGoods, goodsData, false
                        , UIGlobal.ChatEquipData);
                }
                break;
            case ChatBoxHTMLLink.EnumLinkTips.Sell:
                {
                    // A sale link shows the item as a trade tip priced in the Zhuanshi unit at its
                    // SaleYuanBao value, then sets the link mode back to Normal.
                    ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.JiaoYiShuo, GoodsPriceUnitTypes.Zhuanshi, goodsData.SaleYuanBao, goodsData);
                    ChatBoxHTMLLink.CurLinkTips = ChatBoxHTMLLink.EnumLinkTips.Normal;
                }
                break;
            case ChatBoxHTMLLink.EnumLinkTips.Ask:
                {
                    // An ask link opens the sell-goods tip window if it is closed and then
                    // initializes its sell dialog. The received item is not passed on, and
                    // CurLinkTips keeps its value.
                    SellGoodTipsUILogic tipUI1Logic = SellGoodTipsUILogic.Instance;
                    if (tipUI1Logic != null && !tipUI1Logic.isOpen())
                    {
                        TMUITool.UI(E_UIWindows_Type.E_UIWindows_Trade_SellGoodsTips, true, false, true, true);
                    }
                    if (tipUI1Logic != null && tipUI1Logic.isOpen())
                    {
                        tipUI1Logic.InitSellDlg(null);
                    }

                }
                break;
            default:
                {
                    // Any other mode behaves like Normal and also sets the mode back to Normal.
                    ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.ChatGoods, goodsData, false
                        , UIGlobal.ChatEquipData);
                    ChatBoxHTMLLink.CurLinkTips = ChatBoxHTMLLink.EnumLinkTips.Normal;
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// 关闭Tips窗口
    /// </summary>
    public void CloseEquipsTipWindow()
    {
        // Runs before _GoodData is cleared, because it reads that field.
        SetMingWenEffect();

        // The shared state is reset only when an equipment part exists; Close runs in every case.
        if (null != equipTipsPart)
        {
            TipsSender = null;
            IsWaitting = false;
            _GoodData = null;
            _goodsOwner = GoodsOwnerTypes.None;
            this.HandValue = -1;
        }

        Close();
   
    }

    /// <summary>
    /// If the closing item's category is 500 and the MingWen window is open, that window's effect
    /// group is turned on again. When no item is set, it does nothing.
    /// </summary>
    private void SetMingWenEffect()
    {
        if (null == _GoodData)
        {
            return;
        }
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(_GoodData.GoodsID);
        if (goodVO.Categoriy == 500)
        {
            MingWenLogic tipUI4Logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MingWenUI) as MingWenLogic;
            if (tipUI4Logic != null && tipUI4Logic.isOpen())
            {
                tipUI4Logic.m_MingWeiEffectGroup.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 关闭物品Tips窗口
    /// </summary>
    public void CloseGoodsTipWindow()
    {
        // Unlike CloseEquipsTipWindow, this resets the shared state every time, whether or not a
        // part exists.
        TipsSender = null;
        IsWaitting = false;
        _GoodData = null;
        _goodsOwner = GoodsOwnerTypes.None;
        HandValue = -1;      
        Close();
       
    }

    /// <summary>
    /// 关闭批量使用物品窗口
    /// </summary>
    private void ClosePiliangUseWindow()
    {
        // Closes the whole window, which also closes any goods or equipment tip inside it.
        Close();
    }

    private void DelayShowEquip()
    {
        if (aTmUIPanel != null)
        {
            // Runs on the panel, so Close's StopAllCoroutines on aTmUIPanel cancels it.
            aTmUIPanel.StartCoroutine(DelayShowEquipPart());
        }    
    }

    IEnumerator DelayShowEquipPart()
    {
        // After the delay, deactivating and then reactivating the part makes Unity run its
        // components' OnDisable and OnEnable again, once position and content have been set.
        yield return new WaitForSeconds(0.01f);
        equipTipsPart.gameObject.SetActive(false);
        equipTipsPart.gameObject.SetActive(true);
    }

    private void DelayShowResult()
    {
        if (aTmUIPanel != null)
        {
            // Checks aTmUIPanel but starts the coroutine through the window's own named
            // StartCoroutine, not on the panel.
            StartCoroutine(DelayShowResultPart(), "GoodIconTip.DelayShowResultPart", false);
        }
    }

    IEnumerator DelayShowResultPart()
    {
        // The same off-then-on toggle as DelayShowEquipPart, applied to the result part.
        yield return new WaitForSeconds(0.01f);
        m_GEquipTipsPartResult.gameObject.SetActive(false);
        m_GEquipTipsPartResult.gameObject.SetActive(true);
    }

    /// <summary>
    /// 刷新简定状态
    /// </summary>
    public void RefreshJianDingState()
    {
        // Only acts when an equipment part exists and its shown data has nIdentified equal to 1:
        // it hides the identify icon and refreshes the part.
        if (null != equipTipsPart && equipTipsPart.ShowData.nIdentified == 1)
        {
            equipTipsPart.JianDingIcon.gameObject.SetActive(false);
            equipTipsPart.RefreshJianDingState();
        }
    }

    #region Load Commom
    /// <summary>
    /// Loads the named prefab from the GoodIcon resource folder and makes a new instance of it
    /// every call, so callers keep the result. If the prefab is missing it returns default(T),
    /// which is null for component types.
    /// </summary>
    public static T LoadTips<T>(string prefaName)
    {
        UnityEngine.Object tipPrefab = Resources.Load(string.Format("MU2Prefabs/UI/GoodIcon/{0}", prefaName));
        if (tipPrefab == null) return default(T);
        T result = ((GameObject)Obj.Instantiate(tipPrefab)).GetComponent<T>();
        return result;
    }


    /// <summary>
    /// Sets each panel's depth to the window depth plus that panel's relative depth; for example,
    /// window depth 50 and relative depth 3 give 53. A null or empty array changes nothing, and
    /// null entries or entries without a panel are skipped.
    /// </summary>
    public static void SetDepth(int m_nWindowDepth, TMUIModulePanel.UIPanelaItem[] _uiPanel)
    {
        if(_uiPanel!=null && _uiPanel.Length>0)
        {
            for(int i=0;i < _uiPanel.Length;i++ )
            {
                if(_uiPanel[i]!=null && _uiPanel[i].m_aUIPanel!=null)
                {
                    _uiPanel[i].m_aUIPanel.depth = m_nWindowDepth + _uiPanel[i].RelativeDepth;
                }   
            }
        }
    }

    #endregion
}
