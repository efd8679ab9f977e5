/*
 * Drives the call-back shop window. Open creates the data holder and loads the UI, then
 * OnUILoadFinish caches the widgets, sends a goods-info request and lets InitStatic build one grid
 * cell per entry of the static shop table through RefreshItem. InitItem fills each cell with name,
 * icon, quality frame, price and remaining purchases, and hooks a click that opens the box award
 * window. Server replies come in through RecInfoData and BuySuccess. They find a cell by its
 * entry's position in AllDatasList and redraw its count and price.
 */
using UnityEngine;
using System.Collections.Generic;
using Server.Data;
using AldaRix.UIEngine;
using Server;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Data;
using System;
using AldaRix.Tools;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;

public class CallBackShopUILogic : SelroRel
{
    #region ui
    protected const string n_NoAuctionText = "NoAuctionText";
    protected UILabel m_NoAuctionText;

    protected const string n_ActivityTime = "ActivityTime";
    protected UILabel m_ActivityTime;

    protected const string n_StoreItem = "StoreItem";
    protected GameObject m_StoreItem;

    protected const string n_QJBG = "QJBG";
    protected GameObject m_QJBG;

    protected const string n_BuyScrollView = "BuyScrollView";
    protected UIScrollView m_BuyScrollView;

    protected const string n_AuctionGrid = "AuctionGrid";
    protected UIGrid m_AuctionGrid;

    protected const string n_kuang = "kuang";
    protected ShowNetImage m_kuang;

    protected const string n_CostType = "CostType";
    protected UISprite m_CostType;

    protected const string n_PingZhiColorPic = "PingZhiColorPic";
    protected UISprite m_PingZhiColorPic;

    protected const string n_NameLabel = "NameLabel";
    protected UILabel m_NameLabel;

    protected const string n_CanBuyNumValue = "CanBuyNumValue";
    protected UILabel m_CanBuyNumValue;

    protected const string n_CostType_Label = "CostType_Label";
    protected UILabel m_CostType_Label;

    protected const string n_JiBanLabel = "JiBanLabel";
    protected UILabel m_JiBanLabel;

    protected const string n_ShouQingLabel = "ShouQingLabel";
    protected UILabel m_ShouQingLabel;

    protected const string n_ShangZhenLabel = "ShangZhenLabel";
    protected UILabel m_ShangZhenLabel;

    protected const string n_YongYouLabel = "YongYouLabel";
    protected UILabel m_YongYouLabel;

    protected const string n_YiJiHuoLabel = "YiJiHuoLabel";
    protected UILabel m_YiJiHuoLabel;

    protected const string n_HasSuiPian = "HasSuiPian";
    protected UILabel m_HasSuiPian;

    protected const string n_HasSuiPianNum = "HasSuiPianNum";
    protected UILabel m_HasSuiPianNum;

    protected const string n_GoodImg = "GoodImg";
    protected ShowNetImage m_GoodImg;

    protected const string n_XianGou = "XianGou";
    protected GameObject m_XianGou;

    protected const string n_JingLing = "JingLing";
    protected GameObject m_JingLing;

    protected const string n_ShouQing = "ShouQing";
    protected GameObject m_ShouQing;

    protected const string n_DaZhe = "DaZhe";
    protected GameObject m_DaZhe;

    protected const string n_Root = "Root";
    protected GameObject m_Root;

    protected const string n_YiJiHuo = "YiJiHuo";
    protected GameObject m_YiJiHuo;

    #endregion

    #region data
    /// <summary>
    /// Created in Open or SetParam, and disposed and nulled in Close. Most methods below use it
    /// without a null check, so they must run while the window is open.
    /// </summary>
    private CallBackShopData dataView;
    #endregion

    #region open
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_CALLBACKSHOP;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;

        // Reopening a window that is already open closes it first, which disposes dataView, so the
        // next step creates a fresh holder.
        if (isOpen())
        {
            Close();
        }
        base.Open();

        if (dataView == null)
        {
            dataView = new CallBackShopData();
        }

        this.LoadUIByPath(UIConst.UI_CALLBACKSHOP_PATH);
        OpenForm();
    }

    public override void Close()
    {
        if (this.aTmUIPanel != null)
        {
            // Stops the panel's coroutines before the data they might read is disposed.
            this.aTmUIPanel.StopAllCoroutines();
        }

        if (dataView != null)
        {
            dataView.Dispose();
            dataView = null;
        }

        base.Close();
    }

    /// <summary>
    /// A failed load closes the window; a successful load needs no work here, because widget lookup
    /// happens in OnUILoadFinish.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_NoAuctionText = this.GetLabel(n_NoAuctionText);
        m_ActivityTime = this.GetLabel(n_ActivityTime);
        m_StoreItem = this.GetGameObject(n_StoreItem);
        m_QJBG = this.GetGameObject(n_QJBG);
        m_BuyScrollView = this.GetUIScrollView(n_BuyScrollView);
        m_AuctionGrid = this.GetGrid(n_AuctionGrid);
        m_kuang = this.GetNetImage(n_kuang);
        // RecInfoData updates only ids that are already in AllDatas, and InitStatic fills AllDatas
        // right after this request is sent.
        GameInstance.Game.CMD_SPR_RA_GET_GOODS_INFORequest();

        InitStatic();
    }

    public void InitStatic()
    {
        m_ActivityTime.text = string.Empty;
        if (dataView == null)
        {
            return;
        }

        StringBuilderTool instance = StringBuilderTool.Instance;
        instance.Clear();
        // StartTime and EndTime are read as DateTime ticks and shown as year.month.day in the
        // localized range text.
        DateTime activitysTime1 = new DateTime(CallBackShopData.StartTime);
        DateTime activitysTime2 = new DateTime(CallBackShopData.EndTime);
        instance.AppendFormat(TMUITool.GetStringByLocalization("STR_NORMALACTIVITY_TIME"), activitysTime1.ToString("yyyy.MM.dd"), activitysTime2.ToString("yyyy.MM.dd"));
        m_ActivityTime.text = instance.ParseString();

        instance.Clear();

        if (dataView != null && string.IsNullOrEmpty(dataView.bgStr) == false)
        {
            m_kuang.ShowImage(dataView.bgStr);
        }

        // This count is taken before any cell is added, so it reflects the cells left from an
        // earlier build.
        int childCount = m_AuctionGrid.transform.childCount;
        if (CallBackShopData.colorfulShopTable == null)
        {
            return;
        }

        Dictionary<int, ShopItem> tempTable = CallBackShopData.colorfulShopTable;
        if (tempTable != null)
        {
            m_NoAuctionText.text = string.Empty;
            // When the grid holds more cells than the table has entries, the first child of every
            // cell is hidden. The first Count cells are then reused, and InitItem shows their Root
            // again when the goods config is found. Cells past that count stay hidden.
            if (childCount > tempTable.Count)
            {
                for (int i = 0; i < childCount; i++)
                {
                    Transform oldTransform = m_AuctionGrid.transform.GetChild(i);
                    if (oldTransform != null && oldTransform.childCount > 0)
                    {
                        ShowHideTool.SetObjActive(oldTransform.GetChild(0).gameObject, false);
                    }
                }
            }

            // The index follows the table's enumeration order and picks the grid child. For
            // example, the third entry goes to child 2, or to a new cell cloned from m_StoreItem
            // if the grid has only two children.
            int index = 0;
            foreach (KeyValuePair<int, ShopItem> valuePair in tempTable)
            {
                int id = valuePair.Key;
                ShopItem table = valuePair.Value;
                RefreshItem(id, index, table);
                index++;
            }
        }
        else
        {
            m_NoAuctionText.text = TMUITool.GetStringByLocalization("STR_BINFEN_NOITEM");
            ShowHideTool.SetObjActive(m_QJBG.gameObject, true);
        }

        // Asks the grid to lay out its children again, because cells may have been added or
        // hidden.
        m_AuctionGrid.repositionNow = true;
    }

    private void RefreshItem(int id, int index, ShopItem table)
    {
        GameObject shopCell = null;
        int childCount = m_AuctionGrid.transform.childCount;

        ShopItemData itemData = null;
        // Reusing the stored ShopItemData keeps its BuyTimes across rebuilds.
        if (dataView.AllDatas.ContainsKey(id))
        {
            itemData = dataView.AllDatas[id];
        }
        else
        {
            itemData = new ShopItemData();
        }

        if (itemData != null)
        {
            itemData.ShopDataID = id;
            itemData.RoleID = Global.Data.roleData.RoleID;

            // SalesID is taken from the first goods parsed from GoodsItem. The data is added to
            // AllDatas only when the parse yields at least one entry. An entry with a null or
            // empty GoodsItem still gets a cell but has no AllDatas record.
            if (table.GoodsItem != null)
            {
                DictionaryView<int, GoodsData> itemList = GoodsManager.ParseArray(table.GoodsItem, false);
                DictionaryView<int, GoodsData>.Enumerator i = itemList.GetEnumerator();
                while (i.MoveNext())
                {
                    GoodsData goods = i.Current.Value;
                    if (goods != null)
                    {
                        itemData.SalesID = goods.GoodsID;
                    }

                    if (dataView.AllDatas.ContainsKey(id) == false)
                    {
                        dataView.AllDatas.Add(id, itemData);
                    }

                    break;
                }
                i.Dispose();
            }
        }

        // Existing children are reused by position; a new cell is cloned from the StoreItem
        // template only when the grid is too short.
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
            InitItem(shopCell, itemData, table);
        }
    }
    #endregion

    #region init
    public void InitItem(GameObject obj, ShopItemData itemData, ShopItem table)
    {
        // These cached fields are overwritten for every cell, so after a build they point at the
        // last cell's widgets. Methods that target a given cell look the widgets up again from
        // obj.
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

        RefreshMoney(obj, table.PriceType, table.Price);
        // When no goods config exists for SalesID, only the price is drawn; the name, icon, frame
        // and click handler are left unset.
        GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData(itemData.SalesID);
        if (goodsVo == null)
        {
            return;
        }

        ShowHideTool.SetObjActive(m_Root, true);
        // Remaining purchases are Limit minus BuyTimes, clamped to zero. For example, Limit 5 with
        // BuyTimes 2 gives 3, and BuyTimes 7 gives 0.
        int remainNum = itemData.BuyTimes <= table.Limit ? (table.Limit - itemData.BuyTimes) : 0;

        dataView.StringClear();
        // Builds NGUI color markup of the form [color]title[-]: grey when nothing is left to buy,
        // otherwise the quality color.
        dataView.stringBuilder.Append("[");
        if (remainNum <= 0)
        {
            dataView.stringBuilder.Append(UIConst.NewUI_RoleColor_Grey);
        }
        else 
        {
            string color = GoodsManager.GetGoodsQualityColor(goodsVo.GoodsQuality);
            dataView.stringBuilder.Append(color);
        }
        dataView.stringBuilder.Append("]");
        dataView.stringBuilder.Append(goodsVo.Title);
        dataView.stringBuilder.Append("[-]");
        m_NameLabel.text = dataView.stringBuilder.ToString();

        dataView.StringClear();
        // Produces a URL such as NetImages/GameRes/MU2Images/Goods/1234.png from the icon code.
        dataView.stringBuilder.AppendFormat("{0}/GameRes/MU2Images/Goods/{1}.png", "NetImages", goodsVo.IconCode);
        m_GoodImg.URL = dataView.stringBuilder.ToString();

        dataView.StringClear();

        m_PingZhiColorPic.spriteName = GetPingZhiKuangObjName(goodsVo.GoodsQuality);

        RefreshGoods(obj, table, itemData.BuyTimes, remainNum);

        // The handler captures this itemData object, so it recomputes the remaining count on each
        // click; RecInfoData and BuySuccess update BuyTimes on the same object. Assigning onClick
        // replaces any handler left from an earlier use of the cell.
        UIEventListener.Get(m_Root).onClick = delegate(GameObject e)
        {
            if (table != null)
            {
                int remainNum1 = itemData.BuyTimes <= table.Limit ? (table.Limit - itemData.BuyTimes) : 0;
                if (remainNum1 <= 0)
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_CALLBACKSHOP_BUYALL"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
            }

            // Opens the box award window first; the whole item list and this entry's id are passed
            // only if the window reports itself open.
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BoxAwardUI, true, false, true, true, null);
            BoxAwardUILogic boxAwardUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BoxAwardUI) as BoxAwardUILogic;
            if (boxAwardUI != null && boxAwardUI.isOpen())
            {
                boxAwardUI.SetDataList(dataView.AllDatasList, itemData.ShopDataID);
            }
        };
    }

    public void RefreshGoods(GameObject obj, ShopItem vo, int buyTimes, int canBuyTimes)
    {
        // The localized count text is wrapped in red markup when no purchases remain. The label is
        // looked up again from obj so that the text lands in this cell, not the last one built.
        dataView.StringClear();
        if (canBuyTimes <= 0)
        {
            dataView.stringBuilder.Append(UIConst.NewUI_Str_Red);
        }

        dataView.stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_CALLBACKSHOP_CANBUYNUM"), canBuyTimes);
        if (canBuyTimes <= 0)
        {
            dataView.stringBuilder.Append("[-]");
        }

        m_CanBuyNumValue = GetLabel(n_CanBuyNumValue, obj);
        if (m_CanBuyNumValue != null)
        {
            m_CanBuyNumValue.text = dataView.stringBuilder.ToString();
        }
        dataView.StringClear();
    }

    public void RefreshMoney(GameObject obj, int type, long num)
    {
        // The price turns red when the owned amount of that currency is below the price; the
        // currency icon comes from the price type.
        bool isCanUseMoney = dataView.IsCanUseMoney(type, num);
        m_CostType = GetSprite(n_CostType, obj);
        m_CostType_Label = GetLabel(n_CostType_Label, obj);

        dataView.StringClear();
        if (isCanUseMoney == false)
        {
            dataView.stringBuilder.Append(UIConst.NewUI_Str_Red);
        }

        dataView.stringBuilder.Append(num);
        if (isCanUseMoney == false)
        {
            dataView.stringBuilder.Append("[-]");
        }

        m_CostType_Label.text = dataView.stringBuilder.ToString();
        dataView.StringClear();
        m_CostType.spriteName = UIHelper.GetCurrencyAtlasSpriteName(type);
    }

    /// <summary>
    /// Redraws the price color of every cell, since a change in owned currency can change whether
    /// each price is affordable.
    /// </summary>
    public void RefreshMoney()
    {
        for (int i = 0; i < m_AuctionGrid.transform.childCount; i++)
        {
            GameObject shopCell = m_AuctionGrid.transform.GetChild(i).gameObject;
            if (shopCell == null)
            {
                continue;
            }

            // Assumes grid child i matches list entry i; children past the end of the list are
            // skipped.
            if (i >= dataView.AllDatasList.Count)
            {
                break;
            }
            ShopItemData itemData = dataView.AllDatasList[i];
            if (itemData == null)
            {
                continue;
            }
            // Cells whose entry id is missing from the static table keep their old price display.
            ShopItem table = CallBackShopData.GetShopVO(itemData.ShopDataID);
            if (table == null)
            {
                continue;
            }

            RefreshMoney(shopCell, table.PriceType, table.Price);
        }
    }
    #endregion

    #region refresh
    /// <summary>
    /// For each id and count in the reply, stores the count as BuyTimes and redraws that cell's
    /// remaining count and price. Ids not present in AllDatas are ignored.
    /// </summary>
    public void RecInfoData(ColorfulGiftShopLimitRes retData)//已购买数量返回
    {
        if (retData != null && retData.ShopCount != null)
        {
            foreach (var i in retData.ShopCount)
            {
                int id = i.Key;
                if (dataView != null && dataView.AllDatas != null && dataView.AllDatas.ContainsKey(id))
                {
                    ShopItemData itemData = dataView.AllDatas[id];
                    itemData.BuyTimes = i.Value;

                    // The cell is found by the entry's position in AllDatasList, which matches
                    // grid order only if the list was built after all entries were added.
                    int index = dataView.AllDatasList.IndexOf(itemData);
                    ShopItem table = CallBackShopData.GetShopVO(itemData.ShopDataID);
                    if (table == null)
                    {
                        // This return also stops processing of any ids left in the reply.
                        return;
                    }

                    int remainNum = itemData.BuyTimes <= table.Limit ? (table.Limit - itemData.BuyTimes) : 0;

                    GameObject shopCell = m_AuctionGrid.transform.GetChild(index).gameObject;
                    RefreshGoods(shopCell, table, itemData.BuyTimes, remainNum);
                    RefreshMoney(shopCell, table.PriceType, table.Price);
                }
            }
        }
    }

    public void BuySuccess(ColorfulGiftBGRes retData)
    {
        if (retData != null)
        {
            int id = retData.ID;
            if (dataView != null && dataView.AllDatas != null && dataView.AllDatas.ContainsKey(id))
            {
                ShopItemData itemData = dataView.AllDatas[id];
                // NowRemain is stored into BuyTimes, so the remaining count shown is Limit minus
                // NowRemain.
                itemData.BuyTimes = retData.NowRemain;

                int index = dataView.AllDatasList.IndexOf(itemData);
                ShopItem table = CallBackShopData.GetShopVO(itemData.ShopDataID);
                if (table == null)
                {
                    return;
                }

                int remainNum = itemData.BuyTimes <= table.Limit ? (table.Limit - itemData.BuyTimes) : 0;
                GameObject shopCell = m_AuctionGrid.transform.GetChild(index).gameObject;
                RefreshGoods(shopCell, table, itemData.BuyTimes, remainNum);
            }

            // Runs for any non-null reply, even an unknown id, because spending currency changes
            // affordability in every cell.
            RefreshMoney();
        }
    }
    #endregion

    #region tool
    /// <summary>
    /// 通过优良品质获取名称
    /// </summary>
    /// <param name="pingZhi">优良值</param>
    protected string GetPingZhiKuangObjName(int pingZhi)
    {
        // Quality 0 gives no sprite name, qualities 1 to 5 each map to a frame sprite, and any
        // other value falls back to a default frame.
        switch (pingZhi)
        {
            case 0:
                return string.Empty;
            case 1:
                return "ShangChengLv";
            case 2:
                return "ShangChengLan";
            case 3:
                return "ShangChengZi";
            case 4:
                return "ShangChengCheng";
            case 5:
                return "ShangChengHong";
            default:
                return "ShangChengTuBiaoKuang";
        }
    }
    #endregion

    public static bool IsInActivityTime()
    {
        return true;
    }

    public override void SetParam(object param)
    {
        base.SetParam(param);
        // Creating the holder here lets the background path be stored before Open; InitStatic
        // later shows it on m_kuang.
        if (this.dataView == null)
        {
            dataView = new CallBackShopData();
        }
        if (param != null)
        {
            MActivityTabItem item = param as MActivityTabItem;
            if (item != null)
            {
                // The path comes from the PATH_FULI format with the tab's Background. A param that
                // is not an MActivityTabItem leaves bgStr unchanged.
                this.dataView.bgStr = string.Format(UIConst.PATH_FULI, item.Background);
            }
        }
    }
}
