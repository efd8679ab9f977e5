/*
 * Runs a full-screen activity shop window. Open loads the layout and sends one of two server
 * requests, chosen by whether the static shop table is already loaded. Once the layout is ready,
 * InitStatic writes the activity date range and walks the shop table. For each entry, RefreshItem
 * reuses or creates a grid cell and InitItem fills its name, icon, price, remaining purchases and
 * click handler. Server replies come in through RecInfoData and BuySuccess, which update per-item
 * purchase counts and redraw cells by their position in AllDatasList. All text is assembled in the
 * string builder owned by shopData, which exists only between Open and Close.
 */
using UnityEngine;
using AldaRix.GameFramework.Logic;
using System;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.GameEngine.Network;
using System.Collections.Generic;

/// <summary>
/// InitItem, RefreshGoods and RefreshMoney rebind the per-cell widget fields, from m_CostType
/// onward, to whichever cell they are filling. After a refresh these fields point at the last cell
/// touched, so code that updates one particular cell looks its widgets up again from that cell.
/// </summary>
public class BinFenActiveShopLogic : SelroRel
{
    #region Member
    //没有商品时的文字说明
    protected const string n_NoAuctionText = "NoAuctionText";
    //界面上表示活动时间的名称
    protected const string n_ActivityTime = "ActivityTime";
    //道具预制体
    protected const string n_StoreItem = "StoreItem";
    //缤纷活动空奖励时的文字说明
    protected const string n_QJBG = "QJBG";
    //滑动列表的滑动条
    protected const string n_BuyScrollView = "BuyScrollView";
    //道具列表
    protected const string n_AuctionGrid = "AuctionGrid";
    //消耗类型
    protected const string n_CostType = "CostType";
    //品阶背景
    protected const string n_PingZhiColorPic = "PingZhiColorPic";
    //物品名称
    protected const string n_NameLabel = "NameLabel";
    //可以购买的数量值
    protected const string n_CanBuyNumValue = "CanBuyNumValue";
    //消耗类型的文字
    protected const string n_CostType_Label = "CostType_Label";
    //奇迹包购买条件——羁绊等级
    protected const string n_JiBanLabel = "JiBanLabel";
    //绮罗包购买条件——绮罗情
    protected const string n_ShouQingLabel = "ShouQingLabel";
    //装备购买条件——上阵英雄
    protected const string n_ShangZhenLabel = "ShangZhenLabel";
    //绮罗包购买条件——可以开启的英雄拥有条件
    protected const string n_YongYouLabel = "YongYouLabel";
    //绮罗包购买条件——已激活
    protected const string n_YiJiHuoLabel = "YiJiHuoLabel";
    //绮罗包购买条件——已拥有碎片
    protected const string n_HasSuiPian = "HasSuiPian";
    //绮罗包购买条件——已拥有碎片数量
    protected const string n_HasSuiPianNum = "HasSuiPianNum";
    //英雄形象图片
    protected const string n_GoodImg = "GoodImg";
    //限购
    protected const string n_XianGou = "XianGou";
    //英雄购买条件——羁绊等级
    protected const string n_JingLing = "JingLing";
    //英雄购买条件——绮罗情
    protected const string n_ShouQing = "ShouQing";
    //英雄购买条件——可以开启的英雄拥有条件
    protected const string n_DaZhe = "DaZhe";
    //根节点
    protected const string n_Root = "Root";
    //英雄购买条件——已激活
    protected const string n_YiJiHuo = "YiJiHuo";
    //没有商品时的文字说明
    protected UILabel m_NoAuctionText;
    //界面上表示活动时间的名称
    protected UILabel m_ActivityTime;
    //道具预制体
    protected GameObject m_StoreItem;
    //缤纷活动空奖励时的文字说明
    protected GameObject m_QJBG;
    //滑动列表的滑动条
    protected UIScrollView m_BuyScrollView;
    //道具列表
    protected UIGrid m_AuctionGrid;
    //消耗类型
    protected UISprite m_CostType;
    //品阶背景
    protected UISprite m_PingZhiColorPic;
    //物品名称
    protected UILabel m_NameLabel;
    //可以购买的数量值
    protected UILabel m_CanBuyNumValue;
    //消耗类型的文字
    protected UILabel m_CostType_Label;
    //奇迹包购买条件——羁绊等级
    protected UILabel m_JiBanLabel;
    //绮罗包购买条件——绮罗情等级
    protected UILabel m_ShouQingLabel;
    //装备购买条件——上阵英雄等级
    protected UILabel m_ShangZhenLabel;
    //绮罗包购买条件——可以开启的英雄拥有条件
    protected UILabel m_YongYouLabel;
    //绮罗包购买条件——已激活
    protected UILabel m_YiJiHuoLabel;
    //绮罗包购买条件——已拥有碎片
    protected UILabel m_HasSuiPian;
    //绮罗包购买条件——已拥有碎片数量
    protected UILabel m_HasSuiPianNum;
    //英雄形象图片
    protected ShowNetImage m_GoodImg;
    //限购
    protected GameObject m_XianGou;
    //英雄购买条件——羁绊等级
    protected GameObject m_JingLing;
    //英雄购买条件——绮罗情
    protected GameObject m_ShouQing;
    //英雄购买条件——可以开启的英雄拥有条件
    protected GameObject m_DaZhe;
    //根节点
    protected GameObject m_Root;
    //英雄购买条件——已激活
    protected GameObject m_YiJiHuo;
    /// <summary>
    /// Owned by this window: created in Open and disposed and nulled in Close. Every method that
    /// formats text clears its stringBuilder before and after use, so no partial text leaks between
    /// callers.
    /// </summary>
    private BinFenActiveShopData shopData;
    #endregion

    #region 生命周期
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_BinFen_ActiveShop;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Closing first when already open tears down coroutines and the old shopData, so a reopen
    /// always starts from fresh state.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        base.Open();

        // Close nulls shopData, so every open after a close needs a new instance here.
        if (shopData == null)
        {
            shopData = new BinFenActiveShopData();
        }

        LoadUIByPath(UIConst.UI_BINFENACTIVESHOP_PATH);
        OpenForm();
        // Which request goes out depends on whether the static shop table has been loaded;
        // InitStatic draws no cells until it is.
        if (BinFenActiveShopData.colorfulShopTable != null)
        {
            GameInstance.Game.CMD_SPR_CG_GET_GOODS_INFO();
        }
        else
        {
            GameInstance.Game.CMD_SPR_NOTIFY_CONFIG(2);
        }
    }
    public override void Close()
    {
        // Coroutines are stopped before shopData is disposed, so none of them runs against
        // disposed data.
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        if (shopData != null)
        {
            shopData.Dispose();
            shopData = null;
        }
        base.Close();
    }

    /// <summary>
    /// A failed component setup closes the window at once; on success nothing more is done here.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
    }
    /// <summary>
    /// Caches the window-level widgets that InitStatic and RefreshItem rely on, then builds the
    /// contents.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_NoAuctionText = GetLabel(n_NoAuctionText);
        m_ActivityTime = GetLabel(n_ActivityTime);
        m_StoreItem = GetGameObject(n_StoreItem);
        m_QJBG = GetGameObject(n_QJBG);
        m_BuyScrollView = GetUIScrollView(n_BuyScrollView);
        m_AuctionGrid = GetGrid(n_AuctionGrid);
        InitStatic();
    }
    #endregion

    #region 数据以及显示

    public void InitStatic()
    {
        // Cleared before any early return, so a stale date range is never left on screen.
        m_ActivityTime.text = string.Empty;
        if (shopData == null)
        {
            return;
        }
        ColorfulActivityTable huiKuiVO = BinFenActivityLogic.HuiKuiVO;
        if (huiKuiVO != null)
        {
            shopData.StringClear();
            // Start and end dates are passed as the first two format arguments, each written as
            // year.month.day.
            shopData.stringBuilder.AppendFormat(Localization.Get("STR_HUODONGSHIJIAN322"), huiKuiVO.StartTime.ToString("yyyy.MM.dd"), huiKuiVO.EndTime.ToString("yyyy.MM.dd"));
            m_ActivityTime.text = shopData.stringBuilder.ToString();
            shopData.StringClear();
        }

        // Counted before any refresh, because RefreshItem may append new cells to the grid.
        int childCount = m_AuctionGrid.transform.childCount;
        if (BinFenActiveShopData.colorfulShopTable == null)
        {
            return;
        }
        Dictionary<int, ColorfulShopTable> shopTables = BinFenActiveShopData.colorfulShopTable;
        if (shopTables != null)
        {
            m_NoAuctionText.text = string.Empty;
            // When there are more cells than entries, every existing cell has its first child
            // hidden, not only the surplus ones. For example, with 6 cells and 4 entries, all 6
            // are hidden, cells 0–3 are then refilled, and cells 4–5 stay hidden.
            if (childCount > shopTables.Count)
            {
                for (int i = 0; i < childCount; i++)
                {
                    Transform child = m_AuctionGrid.transform.GetChild(i);
                    if (child != null && child.childCount > 0)
                    {
                        SetObjActive(child.GetChild(0).gameObject, false);
                    }
                }
            }
            // The running index is the entry's position in the dictionary's enumeration order, and
            // RefreshItem uses it as the grid child index.
            int index = 0;
            foreach (var item in shopTables)
            {
                int key = item.Key;
                ColorfulShopTable value = item.Value;
                RefreshItem(key, index, value);
                index++;
            }
        }
        else
        {
            m_NoAuctionText.text = TMUITool.GetStringByLocalization("STR_BINFEN_NOITEM");
            SetObjActive(m_QJBG.gameObject, true);
        }
        // Asks the grid to lay out its children again after cells were added or refilled.
        m_AuctionGrid.repositionNow = true;
    }
    /// <summary>
    /// Gets the ShopItemData for this shop id, reusing a registered one so that BuyTimes from
    /// earlier server replies is kept. It then takes the cell at the given index, or instantiates
    /// the StoreItem prefab when the grid is shorter, and fills it.
    /// </summary>
    private void RefreshItem(int id, int index, ColorfulShopTable table)
    {
        GameObject shopCell = null;
        int childCount = m_AuctionGrid.transform.childCount;
        ShopItemData data = null;

        if (this.shopData.AllDatas.ContainsKey(id))
        {
            data = this.shopData.AllDatas[id];
        }
        else
        {
            data = new ShopItemData();
        }

        if (data != null)
        {
            data.ShopDataID = id;
            data.RoleID = Global.Data.roleData.RoleID;
            // Only the first reward entry is read: its GoodsID becomes the item shown, and the
            // loop breaks after one pass.
            if (table.jiangli != null)
            {
                foreach (var item in table.jiangli)
                {
                    //购买物品的ID
                    if (item != null)
                    {
                        data.SalesID = item.GoodsID;
                    }
                    //界面显示所有数据
                    if (!this.shopData.AllDatas.ContainsKey(id))
                    {
                        this.shopData.AllDatas.Add(id, data);
                    }
                    break;
                }
            }
        }

        // Cells are matched to entries by position, so cell i always shows the i-th entry.
        if (childCount > index)
        {
            shopCell = m_AuctionGrid.transform.GetChild(index).gameObject;
        }
        else
        {
            shopCell = NGUITools.AddChild(m_AuctionGrid.gameObject, m_StoreItem);
        }
        if (shopCell != null)
        {
            InitItem(shopCell, data, table);
        }
    }
    /// <summary>
    /// Rebinds the widget fields to this cell and draws the price. It stops there if the goods
    /// config for SalesID is missing, leaving Root in whatever visibility it had. Otherwise it
    /// shows Root, writes the name, icon and quality frame, writes the remaining purchases, and
    /// installs the click handler.
    /// </summary>
    public void InitItem(GameObject obj, ShopItemData itemData, ColorfulShopTable table)
    {
        m_PingZhiColorPic = GetSprite(n_PingZhiColorPic, obj);
        m_NameLabel = GetLabel(n_NameLabel, obj);
        m_CanBuyNumValue = GetLabel(n_CanBuyNumValue, obj);
        m_JiBanLabel = GetLabel(n_JiBanLabel, obj);
        m_ShouQingLabel = GetLabel(n_ShouQingLabel, obj);
        m_ShangZhenLabel = GetLabel(n_ShangZhenLabel, obj);
        m_YongYouLabel = GetLabel(n_YongYouLabel, obj);
        m_YiJiHuoLabel = GetLabel(n_YiJiHuoLabel, obj);
        m_HasSuiPian = GetLabel(n_HasSuiPian, obj);
        m_HasSuiPianNum = GetLabel(n_HasSuiPianNum, obj);
        m_GoodImg = GetNetImage(n_GoodImg, obj);
        m_XianGou = GetGameObject(n_XianGou, obj);
        m_JingLing = GetGameObject(n_JingLing, obj);
        m_ShouQing = GetGameObject(n_ShouQing, obj);
        m_DaZhe = GetGameObject(n_DaZhe, obj);
        m_Root = GetGameObject(n_Root, obj);
        m_YiJiHuo = GetGameObject(n_YiJiHuo, obj);
        if (itemData == null)
        {
            return;
        }
        RefreshMoney(obj, table.useMoneyType, table.useMoneyNum);
        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(itemData.SalesID);
        if (good == null)
        {
            return;
        }
        SetObjActive(m_Root, true);
        // Remaining purchases equal the limit minus purchases made, floored at 0. A limit of 5
        // with 2 bought gives 3; 7 bought gives 0.
        int canBuyTimes = itemData.BuyTimes <= table.goumaicishu ? table.goumaicishu - itemData.BuyTimes : 0;
        //物品名称
        shopData.StringClear();
        // Wraps the title in NGUI color markup, "[color]title[-]": grey when no purchases remain,
        // otherwise the goods quality color.
        shopData.stringBuilder.Append("[");
        if (canBuyTimes <= 0)
        {
            shopData.stringBuilder.Append(UIConst.NewUI_RoleColor_Grey);
        }
        else
        {
            string color = GoodsManager.GetGoodsQualityColor(good.GoodsQuality);
            shopData.stringBuilder.Append(color);
        }
        shopData.stringBuilder.Append("]");
        shopData.stringBuilder.Append(good.Title);
        shopData.stringBuilder.Append("[-]");
        m_NameLabel.text = shopData.stringBuilder.ToString();
        shopData.StringClear();

        //物品图标
        shopData.stringBuilder.AppendFormat("NetImages/GameRes/MU2Images/Goods/{0}.png", good.IconCode);
        m_GoodImg.URL = shopData.stringBuilder.ToString();
        shopData.StringClear();
        //物品品质背景框
        m_PingZhiColorPic.spriteName = GetPingZhiKuangObjName(good.GoodsQuality);

        //物品
        RefreshGoods(obj, table, itemData.BuyTimes, canBuyTimes);
        //其他
        UIEventListener.Get(m_Root).onClick = delegate(GameObject e)
        {
            #region 计算是否需要弹tip
            if (table != null)
            {
                // Affordability is checked before the purchase limit; a player short on currency
                // gets a guide window.
                bool isMoneyEnough = shopData.IsCanUseMoney(table.useMoneyType, table.useMoneyNum);
                if (!isMoneyEnough)
                {
                    // Only these three currency types open a guide window; for any other type the
                    // click just ends.
                    if (table.useMoneyType == (int)ECurrencyUnit.ECU_Yuanbao)
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null, string.Empty, string.Empty);
                    }
                    else if (table.useMoneyType == (int)ECurrencyUnit.ECU_Gift)
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null, string.Empty, string.Empty);
                    }
                    else if (table.useMoneyType == (int)ECurrencyUnit.ECU_BindGift)
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi, null, string.Empty, string.Empty);
                    }
                    return;
                }
                // Recomputed at click time rather than reusing canBuyTimes. itemData is the same
                // object stored in AllDatas, so BuyTimes changes from RecInfoData or BuySuccess
                // are seen here.
                int canBuyTimesTip = itemData.BuyTimes <= table.goumaicishu ? table.goumaicishu - itemData.BuyTimes : 0;
                if (canBuyTimesTip <= 0)
                {
                    Super.HintMainText(Localization.Get("STR_GOUMAICISHUYIYONG209"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
            }
            #endregion
            // Opens the box award window, then passes it the full item list and the clicked shop
            // id, but only if the window is actually open.
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BoxAwardUI);
            BoxAwardUILogic boxAwardUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BoxAwardUI) as BoxAwardUILogic;
            if(boxAwardUILogic != null && boxAwardUILogic.isOpen())
            {
                boxAwardUILogic.SetDataList(shopData.AllDatasList, itemData.ShopDataID);
            }
        };
    }
    /// <summary>
    /// Writes the remaining-purchase text, red-wrapped when none remain. The label is fetched from
    /// obj again because the shared field may point at a different cell.
    /// </summary>
    public void RefreshGoods(GameObject obj, ColorfulShopTable vo, int buyTimes, int canBuyTimes)
    {
        shopData.StringClear();
        if (canBuyTimes <= 0)
        {
            shopData.stringBuilder.Append(UIConst.NewUI_Str_Red);
        }
        shopData.stringBuilder.AppendFormat(Localization.Get("STR_KEGOUMAICISHU323"), canBuyTimes);
        if (canBuyTimes <= 0)
        {
            shopData.stringBuilder.Append("[-]");
        }
        m_CanBuyNumValue = GetLabel(n_CanBuyNumValue, obj);
        if (m_CanBuyNumValue != null)
        {
            m_CanBuyNumValue.text = shopData.stringBuilder.ToString();
        }
        shopData.StringClear();
    }
    /// <summary>
    /// Writes the price into the given cell, wrapped in red when the player cannot afford it, and
    /// sets the currency icon from the currency type.
    /// </summary>
    public void RefreshMoney(GameObject obj, int type, long num)
    {
        bool isMoneyEnough = shopData.IsCanUseMoney(type, num);
        m_CostType = GetSprite(n_CostType, obj);
        m_CostType_Label = GetLabel(n_CostType_Label, obj);
        shopData.StringClear();
        if (!isMoneyEnough)
        {
            shopData.stringBuilder.Append(UIConst.NewUI_Str_Red);
        }
        shopData.stringBuilder.Append(num);
        if (!isMoneyEnough)
        {
            shopData.stringBuilder.Append("[-]");
        }
        m_CostType_Label.text = shopData.stringBuilder.ToString();
        shopData.StringClear();
        m_CostType.spriteName = UIHelper.GetCurrencyAtlasSpriteName(type);
    }
    /// <summary>
    /// Redraws only the price colors of every row, for example after a purchase changes the
    /// player's balance. Purchase counts are left as they are.
    /// </summary>
    public void RefreshMoney()
    {
        // Loop stops at the shorter of the grid's children and AllDatasList.
        for (int i = 0; i < m_AuctionGrid.transform.childCount && i < this.shopData.AllDatasList.Count; i++)
        {
            GameObject child = m_AuctionGrid.transform.GetChild(i).gameObject;
            if (child == null)
            {
                continue;
            }
            // Row i is read against AllDatasList[i], which relies on the grid children being in
            // the same order as the list. Extra grid children beyond the list length are skipped.
            ShopItemData data = this.shopData.AllDatasList[i];
            if (data == null)
            {
                continue;
            }
            // Rows whose shop id has no config entry are left unchanged.
            ColorfulShopTable table = BinFenActiveShopData.GetShopVO(data.ShopDataID);
            if (table == null)
            {
                continue;
            }
            RefreshMoney(child, table.useMoneyType, table.useMoneyNum);
        }
    }
    #endregion

    #region 数据协议
    /// <summary>
    /// ShopCount maps shop ids to purchases already made. Ids not registered in AllDatas are
    /// ignored. Each known id has its BuyTimes updated, and its cell's remaining purchases and
    /// price are redrawn.
    /// </summary>
    public void RecInfoData(ColorfulGiftShopLimitRes retData)
    {
        if (retData != null && retData.ShopCount != null)
        {
            foreach (var item in retData.ShopCount)
            {
                int key = item.Key;
                if (shopData != null && shopData.AllDatas != null && shopData.AllDatas.ContainsKey(key))
                {
                    ShopItemData data = shopData.AllDatas[key];
                    data.BuyTimes = item.Value;
                    // The list index selects the grid child, relying on AllDatasList and the grid
                    // children being in the same order.
                    int index = shopData.AllDatasList.IndexOf(data);
                    ColorfulShopTable table = BinFenActiveShopData.GetShopVO(data.ShopDataID);
                    if (table == null)
                    {
                        return;
                    }
                    int canBuyTimes = data.BuyTimes <= table.goumaicishu ? table.goumaicishu - data.BuyTimes : 0;
                    GameObject shopCell = m_AuctionGrid.transform.GetChild(index).gameObject;
                    RefreshGoods(shopCell, table, data.BuyTimes, canBuyTimes);
                    RefreshMoney(shopCell, table.useMoneyType, table.useMoneyNum);
                }
            }
        }
    }
    /// <summary>
    /// Handles a purchase reply for one shop id. It updates that item's stored count and
    /// remaining-purchase text, then refreshes prices on all rows because the balance has changed.
    /// </summary>
    public void BuySuccess(ColorfulGiftBGRes retData)
    {
        if (retData != null)
        {
            int id = retData.ID;
            if (shopData != null && shopData.AllDatas != null && shopData.AllDatas.ContainsKey(id))
            {
                ShopItemData data = shopData.AllDatas[id];
                // NowRemain is stored as BuyTimes, which the remaining-purchase formula below
                // counts as purchases made.
                data.BuyTimes = retData.NowRemain;
                int index = shopData.AllDatasList.IndexOf(data);
                ColorfulShopTable table = BinFenActiveShopData.GetShopVO(data.ShopDataID);
                if (table == null)
                {
                    return;
                }
                int canBuyTimes = data.BuyTimes <= table.goumaicishu ? table.goumaicishu - data.BuyTimes : 0;
                GameObject shopCell = m_AuctionGrid.transform.GetChild(index).gameObject;
                RefreshGoods(shopCell, table, data.BuyTimes, canBuyTimes);
            }
            // Runs even when the id is not registered, since any purchase changes which prices the
            // player can afford.
            RefreshMoney();
        }
    }
    #endregion

    #region 其他

    /// <summary>
    /// 根据品阶获取品阶框图的资源名称
    /// </summary>
    protected string GetPingZhiKuangObjName(int pingZhi)
    {
        // Quality NONE gives an empty sprite name; any quality not listed falls back to the
        // generic frame.
        switch (pingZhi)
        {
            case (int)ENUM_GoodsQuality.EGQ_NONE:
                return string.Empty;
            case (int)ENUM_GoodsQuality.EGQ_GREEN:
                return "ShangChengLv";
            case (int)ENUM_GoodsQuality.EGQ_BLUE:
                return "ShangChengLan";
            case (int)ENUM_GoodsQuality.EGQ_PURPLE:
                return "ShangChengZi";
            case (int)ENUM_GoodsQuality.EGQ_ORANGE:
                return "ShangChengCheng";
            case (int)ENUM_GoodsQuality.EGQ_RED:
                return "ShangChengHong";
            default:
                return "ShangChengTuBiaoKuang";
        }
    }
    /// <summary>
    /// Hides an object by shifting its local position 10000 units along every axis instead of
    /// deactivating it, and shows it by shifting it back. An x of 10000 or more marks it as hidden.
    /// For example, (120, -40, 0) hides to (10120, 9960, 10000) and shows back to (120, -40, 0).
    /// </summary>
    private void SetObjActive(GameObject obj, bool isShow)
    {
        Vector3 localPosition = obj.transform.localPosition;
        float x = localPosition.x;
        float y = localPosition.y;
        float z = localPosition.z;
        if (isShow)
        {
            // Showing something already visible does nothing, so repeated calls never shift it
            // twice.
            if (x < 10000)
            {
                return;
            }
            Vector3 newVec = new Vector3(x - 10000, y - 10000, z - 10000);
            obj.transform.localPosition = newVec;
        }
        else
        {
            // Hiding something already hidden does nothing, which keeps repeated hides from piling
            // up offsets.
            if (x >= 10000)
            {
                return;
            }
            Vector3 newVec = new Vector3(x + 10000, y + 10000, z + 10000);
            obj.transform.localPosition = newVec;
        }
    }

    #endregion

}
