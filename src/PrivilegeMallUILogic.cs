/*
 * Shows a privilege mall window that lists the configured goods the current role qualifies for by
 * occupation and privilege level, with each item's discount, price, remaining purchase count and
 * sold-out state. On load it builds one grid item per qualifying config entry, keeps the purchase
 * records both in a list and in a dictionary keyed by shop ID, and then asks the server for goods
 * info. Server replies come back through ReturnGetItemInfo and BuySuccessRefresh, which update
 * bought counts and redraw the matching item. Clicking an item opens either a goods tip or the box
 * award window, and a tip selection sends a buy command once the activity and privilege checks
 * pass. When any listed entry has a positive modalRotation, a countdown to the end of the day runs
 * in Update and queries the server again once it passes zero.
 */
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class PrivilegeMallUILogic : SelroRel
{
    /// <summary>
    /// Child object names that InitializeComponent looks up to bind the fields below.
    /// </summary>
    protected const string n_BtnClose = "BtnClose";
    protected const string n_huoDongTimeLb = "huoDongTimeLb";
    protected const string n_GridItem = "GridItem";
    protected const string n_StoreItem = "StoreItem";
    protected const string n_refreshTime = "refreshTime";

    protected TMButton m_BtnClose;
    protected UILabel m_huoDongTimeLb;
    protected UIGrid m_GridItem;
    protected GameObject m_StoreItem;
    protected UILabel m_refreshTime;
    /// <summary>
    /// Purchase records in the order the items were built; BuySuccessRefresh searches it by
    /// ShopDataID and it is handed whole to the box award window.
    /// </summary>
    private List<ShopItemData> m_shopItemDataList = new List<ShopItemData>();
    /// <summary>
    /// Per-item widgets and data keyed by config ID, used to redraw a single item when a server
    /// count arrives.
    /// </summary>
    private Dictionary<int, SirlStoreItem> m_storeItemDic = new Dictionary<int, SirlStoreItem>();
    /// <summary>
    /// Seconds left in the refresh countdown, set by ShowTime and decremented once per second in
    /// Update.
    /// </summary>
    private int ActivityIntervalTime = 0;
    private bool WhetherShowCountDown = false;
    /// <summary>
    /// Accumulates frame time until one second has passed.
    /// </summary>
    private float InitTimerValue = 0;
    /// <summary>
    /// Set by InitData when any shown entry has modalRotation &gt; 0; only then does a goods-info
    /// reply start the countdown.
    /// </summary>
    private bool needRef = false;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_PrivilegeMall;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        // Reopening an open window first closes it, which also clears the item collections, before
        // the layout is loaded again.
        if (this.isOpen())
        {
            Close();
        }
        base.Open();
        base.LoadUIByPath(UIConst.UI_PrivilegeMall_Path);
        base.OpenForm();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        this.m_BtnClose = GetTMButton(n_BtnClose);
        this.m_huoDongTimeLb = GetLabel(n_huoDongTimeLb);
        this.m_GridItem = GetGrid(n_GridItem);
        this.m_StoreItem = GetGameObject(n_StoreItem);
        this.m_refreshTime = GetLabel(n_refreshTime);
        this.m_BtnClose.MouseLeftButtonUp = OnBtnCloseClick;
        base.InitializeComponent(bSuccess);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        this.m_huoDongTimeLb.text = string.Format(Localization.Get("STR_HUODONGSHIJIAN416"), PrivilegeMallManager.GetPrivilegeIntervalime());
        // InitData must run before QueryStoreData so the reply can find the items and records by
        // shop ID.
        InitData();
        QueryStoreData();
    }

    /// <summary>
    /// Handles the goods-info reply: it restarts the countdown if needed, then copies each (shop
    /// ID, bought count) pair onto the matching record and redraws that item. Pairs whose ID
    /// matches no built item are ignored.
    /// </summary>
    public void ReturnGetItemInfo(SirGiftShopLimitRes retData)
    {
        if (needRef)
        {
            ShowTime();
        }
        if (retData != null && retData.ShopCount != null)
        {
            int ShopId = 0;
            int HasBuyNum = 0;
            foreach (KeyValuePair<int, int> kv in retData.ShopCount)
            {
                ShopId = kv.Key;
                HasBuyNum = kv.Value;
                for (int i = 0; i < m_shopItemDataList.Count; i++)
                {
                    if (m_shopItemDataList[i].ShopDataID == ShopId)
                    {
                        this.m_shopItemDataList[i].BuyTimes = HasBuyNum;
                        this.m_storeItemDic[ShopId].shopItemData.BuyTimes = HasBuyNum;
                        if (m_storeItemDic.ContainsKey(ShopId))
                        {
                            RefreshSingleItemDisplay(this.m_storeItemDic[ShopId], HasBuyNum);
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Remaining count is the cap minus the bought count, floored at 0. For example, a cap of 5
    /// with 3 bought shows 2 and hides the sold-out mark; 5 or 7 bought shows 0 and shows it.
    /// </summary>
    private void RefreshSingleItemDisplay(SirlStoreItem item, int yigoumaiNum)
    {
        int KegoumaiNum = Mathf.Max(0, item.storeVO.goumaicishu - yigoumaiNum);
        StringBuilder builder = new StringBuilder();
        builder.Append(Localization.Get("STR_HeFuHuoDong_ShangDian_Kegoumaicishu"));
        builder.Append(KegoumaiNum);
        item.canBuyNumValueLabel.text = builder.ToString();
        builder.Remove(0, builder.Length);
        NGUITools.SetActive(item.shouQing, KegoumaiNum == 0);
    }

    /// <summary>
    /// Builds one grid child from the StoreItem template for each config entry that passes both
    /// filters, then asks the grid to reposition.
    /// </summary>
    private void InitData()
    {
        GameObject itemObj = null;
        SirMallVO storeVO = null;
        needRef = false;
        int currentOccupation = Global.Data.roleData.Occupation;
        foreach (KeyValuePair<int, SirMallVO> pair in ConfigVO<SirMallVO>.Instance.GetData())
        {
            storeVO = pair.Value;
            // A negative zhiyecanshu makes an entry available to every occupation; otherwise it
            // must equal the role's occupation.
            if (storeVO.zhiyecanshu != currentOccupation && storeVO.zhiyecanshu >= 0)
            {
                continue;
            }
            if (!HasItemPrivilege(storeVO.lvList))
            {
                continue;
            }
            storeVO.ID = pair.Value.ID;
            itemObj = NGUITools.AddChild(m_GridItem.gameObject, m_StoreItem);
            itemObj.SetActive(true);
            itemObj.name = storeVO.ID.ToString();
            InitItem(itemObj, storeVO);
            if (storeVO.modalRotation > 0)
            {
                needRef = true;
            }
        }
        m_GridItem.repositionNow = true;
    }

    /// <summary>
    /// Returns true only when the required list is non-empty and shares at least one level with the
    /// role's current privilege levels. A null or empty requirement hides the entry.
    /// </summary>
    private bool HasItemPrivilege(List<int> needPrivilegeList)
    {
        bool result = false;
        if (needPrivilegeList == null || needPrivilegeList.Count == 0)
        {
            return result;
        }
        List<int> currentPrivilgeList = PrivilegeMallManager.GetCurrentPrivilegeLevels();
        for (int i = 0; i < needPrivilegeList.Count; i++)
        {
            int need = needPrivilegeList[i];
            if (currentPrivilgeList.Contains(need))
            {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Fills one grid item from its config entry and wires its click and selection handlers. The
    /// handlers capture vo, goodVo, storeItem and goodsData for that item. It returns before
    /// registering anything when the goods config is missing.
    /// </summary>
    private void InitItem(GameObject itemObj, SirMallVO vo)
    {
        SirlStoreItem storeItem = new SirlStoreItem();
        storeItem.storeVO = vo;
        GoodsData goodsData = vo.GetGoodsData();
        GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (goodVo == null)
        {
            return;
        }
        StringBuilder strBuider = new StringBuilder();
        storeItem.shopItemData.ShopDataID = vo.ID;
        storeItem.shopItemData.RoleID = Global.Data.roleData.RoleID;
        storeItem.shopItemData.SalesID = goodsData.GoodsID;
        storeItem.shopItemData.BuyTimes = 0;
        this.m_shopItemDataList.Add(storeItem.shopItemData);

        storeItem.dazheObj = GetGameObject("DaZhe", itemObj);
        storeItem.dazheLabel = GetLabel("DeZheValue", itemObj);
        storeItem.goodNameLabel = GetLabel("GoodLabelName", itemObj);
        storeItem.goodIcon = GetGameObject("GoodIcon", itemObj);
        storeItem.shouQing = GetGameObject("ShouQingObj", itemObj);
        storeItem.canBuyNumValueLabel = GetLabel("CanBuyNumValue", itemObj);
        storeItem.costTypeSprite = GetSprite("CostTypeSprite", itemObj);
        storeItem.costTypeLabel = GetLabel("CostType_Label", itemObj);
        storeItem.pinZhiSprite = GetSprite("PingZhiSprite", itemObj);
        storeItem.shouqingLabel = GetLabel("ShouQingLabel", itemObj);
        this.m_storeItemDic.Add(vo.ID, storeItem);
        NGUITools.SetActive(storeItem.shouQing, false);
        // Discount in tenths of the old price, e.g. 75/100*10 = 7.5. A zero oldMoneyNum gives
        // Infinity or NaN, which fails both comparisons below, so the discount label is not set
        // and its object is hidden.
        float floatDazheNum = ((float)vo.useMoneyNum / (float)vo.oldMoneyNum) * 10;
        if (floatDazheNum <= 10)
        {
            // "#0.0" always yields exactly one fractional digit, so val[1] exists; a trailing zero
            // such as "7.0" is trimmed to "7", while 7.5 stays "7.5". The invariant culture keeps
            // '.' as the decimal separator whatever the device culture.
            string str = floatDazheNum.ToString("#0.0", System.Globalization.CultureInfo.InvariantCulture);
            string[] val = str.Split('.');
            int fractionDigit = int.Parse(val[1]);
            if (fractionDigit == 0)
            {
                str = val[0];
            }
            strBuider.Append(str);
            strBuider.Append(Localization.Get("STR_HeFuHuoDong_ShangDian_Zhe"));
            storeItem.dazheLabel.text = strBuider.ToString();
            strBuider.Remove(0, strBuider.Length);
        }
        // The discount mark shows only for a real reduction; a ratio of exactly 10 sets the label
        // but hides it.
        NGUITools.SetActive(storeItem.dazheObj, floatDazheNum < 10f);
        storeItem.goodNameLabel.text = goodVo.Title;
        storeItem.goodNameLabel.color = GameStoreBaseUILogic.GetColorFromQuality(goodVo.GoodsQuality);
        strBuider.AppendFormat("NetImages/GameRes/MU2Images/Goods/{0}.png", goodVo.IconCode);
        strBuider.Remove(0, strBuider.Length);
        strBuider.Append(Localization.Get("STR_HeFuHuoDong_ShangDian_Kegoumaicishu"));
        strBuider.Append(vo.goumaicishu);
        storeItem.canBuyNumValueLabel.text = strBuider.ToString();
        strBuider.Remove(0, strBuider.Length);
        // An unaffordable price is wrapped in the red colour prefix and the "[-]" closing tag.
        bool canuse = storeItem.IsCanUseMoney(vo.useMoneyType, vo.useMoneyNum);
        if (!canuse)
        {
            strBuider.Append(UIConst.NewUI_Str_Red);
        }
        strBuider.Append(vo.useMoneyNum);

        if (!canuse)
        {
            strBuider.Append("[-]");
        }
        storeItem.costTypeLabel.text = strBuider.ToString();
        strBuider.Remove(0, strBuider.Length);
        storeItem.costTypeSprite.spriteName = GameStoreBaseUILogic.GetMoneyTypeSpriteName(vo.useMoneyType);
        storeItem.pinZhiSprite.spriteName = GameStoreBaseUILogic.GetPingZhiKuangObjName(goodVo.GoodsQuality);
        storeItem.shouqingLabel.text = Localization.Get("STR_HeFuHuoDong_ShangDian_Yishouwan");

        GoodsIcon item = itemObj.GetComponentInChildren<GoodsIcon>();
        item.goodsData = goodsData;
        item.GoodImg.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", goodVo.IconCode.ToString());
        item.GoodImg.GetComponent<UITexture>().enabled = false;
        item.GoodImg.GetComponent<UITexture>().enabled = true;
        int goodsID = goodsData.GoodsID;
        // A selection with IDType 8 and a positive ID triggers a purchase, passing ev.ID as the
        // count argument of BuyGoodsFun.
        item.DPSelectedItem = delegate (object s, DPSelectedItemEventArgs ev)
        {
            if (ev.IDType == 8 && ev.ID > 0)
            {
                this.BuyGoodsFun(vo.ID, ev.ID, goodsID);
            }
        };

        // Click checks in order: the activity tab must exist, the role must hold a privilege
        // level, and purchases must remain. After that, goods of category 300 open the box award
        // window and all others open a goods tip.
        item.OnMouseButtonUp = delegate (GameObject s)
        {
            MActivityTabItem actData = ActivityTabData.GetDataByUIID(796);
            if (actData == null)
            {
                // 活动已结束
                Super.HintMainText(Localization.Get("STR_HUODONGYIJIESHU521"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            if (PrivilegeMallManager.GetCurrentPrivilegeLevels().Count == 0)
            {
                Super.HintMainText(Localization.Get("STR_NIHUANMEIYOUTEQUAN417"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            GoodsPriceUnitTypes type = GoodsPriceUnitTypes.None;
            type = GameStoreBaseUILogic.GetGoodsPriceUnitTypes(40);
            if (m_storeItemDic.ContainsKey(vo.ID))
            {
                SirMallVO storeVO = m_storeItemDic[vo.ID].storeVO;
                ShopItemData shopItemData = m_storeItemDic[vo.ID].shopItemData;
                // Remaining purchases, treated as 0 when the bought count exceeds the cap.
                int KegoumaiNum = shopItemData.BuyTimes <= storeVO.goumaicishu ? storeVO.goumaicishu - shopItemData.BuyTimes : 0;
                if (KegoumaiNum <= 0)
                {
                    Super.HintMainText(Localization.Get("STR_GOUMAICISHUYIYONG209"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }
                if (goodVo.Categoriy == 300)
                {
                    OnStoreItemClick(storeVO, goodsData, shopItemData);
                    return;
                }
                int IsBinding = goodsData.Binding;
                int KesshuNum = storeItem.storeVO.goumaicishu - storeItem.shopItemData.BuyTimes;
                TMTools.ShowTip(item, TipTypes.GoodsText, GoodsOwnerTypes.mallSale, type, storeItem.storeVO.useMoneyNum, goodsData, KesshuNum, true, IsBinding == 1 ? true : false);
            }
        };
    }

    /// <summary>
    /// 购买成功后的刷新回调（活动限时）
    /// </summary>
    public void BuySuccessRefresh(SirGiftBuyRes retData)
    {
        // Applies a buy reply's total bought count to the record in the list and then to the
        // dictionary item, and redraws that item. An ID with no built item only updates the list,
        // if it is found there.
        if (retData != null)
        {
            int SynID = retData.ID;
            int BuyTimes = retData.HasBuyTimes;
            for (int i = 0; i < m_shopItemDataList.Count; i++)
            {
                if (m_shopItemDataList[i].ShopDataID == SynID)
                {
                    this.m_shopItemDataList[i].BuyTimes = retData.HasBuyTimes;
                    break;
                }
            }

            if (m_storeItemDic.ContainsKey(SynID))
            {
                this.m_storeItemDic[SynID].shopItemData.BuyTimes = BuyTimes;
                RefreshSingleItemDisplay(this.m_storeItemDic[SynID], retData.HasBuyTimes);
            }
        }
    }

    private void OnStoreItemClick(SirMallVO storeVO, GoodsData goodsData, ShopItemData shopItemData)
    {
        ShowBoxAwardUI(storeVO, goodsData, shopItemData);
    }

    /// <summary>
    /// Opens the box award window and, only if it reports open, passes the full record list with
    /// the clicked shop ID selected.
    /// </summary>
    private void ShowBoxAwardUI(SirMallVO vo, GoodsData goodsData, ShopItemData itemData)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_BoxAwardUI, true, false, true, true);
        BoxAwardUILogic BoxUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BoxAwardUI) as BoxAwardUILogic;
        if (BoxUI != null && BoxUI.isOpen())
        {
            BoxUI.SetDataList(this.m_shopItemDataList, itemData.ShopDataID);
        }
    }

    private void OnBtnCloseClick(GameObject go)
    {
        // Closes the box award window too, so it does not stay up after the mall closes.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_BoxAwardUI, false, false, true, true);
        Close();
    }

    /// <summary>
    /// Sets the countdown to the seconds between now and 23:59:59 today plus 10. At 23:00:00 that
    /// is 3599 + 10 = 3609. Duration keeps the value positive even past that time, so the countdown
    /// always starts.
    /// </summary>
    private void ShowTime()
    {
        WhetherShowCountDown = false;
        DateTime PresentTime = Global.GetCorrectDateTime();
        DateTime TimeOfDay = new DateTime(PresentTime.Year, Global.GetCorrectDateTime().Month, Global.GetCorrectDateTime().Day, 23, 59, 59);
        DateTime CorrectTimeOfDay = Global.GetCorrectDateTime();
        ActivityIntervalTime = (int)(CorrectTimeOfDay - TimeOfDay).Duration().TotalSeconds + 10;//以防万一
        // The label is filled immediately so it does not wait one second for the first Update
        // tick.
        this.m_refreshTime.text = string.Format(Localization.Get("STR_SHENGYUSHUAXINSHIJIAN418") + UIHelper.FormatSecs3(ActivityIntervalTime), new object[0]);
        if (!m_refreshTime.gameObject.activeSelf)
        {
            m_refreshTime.gameObject.SetActive(true);
        }
        if (ActivityIntervalTime > 0)
        {
            this.WhetherShowCountDown = true;
        }
    }

    /// <summary>
    /// Once per accumulated second it shows the current value and then decrements it. When the
    /// value drops below zero it queries the server, which stops the countdown until the reply
    /// restarts it through ShowTime.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (WhetherShowCountDown)
        {
            this.InitTimerValue += deltaTime;
            if (InitTimerValue >= 1)
            {
                this.m_refreshTime.text = string.Format(Localization.Get("STR_SHENGYUSHUAXINSHIJIAN418") + UIHelper.FormatSecs3(ActivityIntervalTime), new object[0]);
                this.ActivityIntervalTime--;
                // Resetting to 0 drops any time beyond one second, so ticks can run slightly
                // slower than real time.
                this.InitTimerValue = 0;
                if (ActivityIntervalTime < 0)
                {
                    QueryStoreData();
                }
            }
        }
    }

    private void QueryStoreData()
    {
        // Stops the countdown so it does not query again every second while waiting for the reply.
        WhetherShowCountDown = false;
        GameInstance.Game.CMD_SPR_SIR_GET_GOODS_INFO();
    }

    /// <summary>
    /// Repeats the click-time activity and privilege checks before sending the buy command with the
    /// config ID and count. Updated counts arrive separately through BuySuccessRefresh.
    /// </summary>
    public void BuyGoodsFun(int newmallId, int num, int goodsId)
    {
        MActivityTabItem actData = ActivityTabData.GetDataByUIID(796);
        if (actData == null)
        {
            Super.HintMainText(Localization.Get("STR_HUODONGYIJIESHU521"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        if (PrivilegeMallManager.GetCurrentPrivilegeLevels().Count == 0)
        {
            Super.HintMainText(Localization.Get("STR_NIHUANMEIYOUTEQUAN417"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        GameInstance.Game.CMD_SPR_SIR_BUY_GOODS(newmallId, num);
    }

    public override void Close()
    {
        // Both collections are emptied and released before the base close.
        if (m_shopItemDataList != null)
        {
            m_shopItemDataList.Clear();
            m_shopItemDataList = null;
        }
        if (m_storeItemDic != null)
        {
            m_storeItemDic.Clear();
            m_storeItemDic = null;
        }
        base.Close();
    }

}

/// <summary>
/// item实例
/// </summary>
public class SirlStoreItem
{
    /// <summary>
    /// Widgets of one grid item, bound in InitItem from its child names.
    /// </summary>
    public GameObject dazheObj;
    public UILabel dazheLabel;

    /// <summary>
    /// 物品名称
    /// </summary>
    public UILabel goodNameLabel;
    public GameObject goodIcon;
    public GameObject shouQing;

    /// <summary>
    /// 还可以购买且可以打开购买窗体的次数
    /// </summary>
    public UILabel canBuyNumValueLabel;
    public UISprite costTypeSprite;
    public UILabel costTypeLabel;
    public UISprite pinZhiSprite;
    public UILabel shouqingLabel;
    public GameObject itemClickObj;

    public SirMallVO storeVO;
    /// <summary>
    /// Created with the item so InitItem can fill it in; the same record is also added to
    /// m_shopItemDataList.
    /// </summary>
    public ShopItemData shopItemData = new ShopItemData();

    /// <summary>
    /// True when the role's amount of the given currency is at least the price; this drives the red
    /// price colouring.
    /// </summary>
    public bool IsCanUseMoney(int moneyType, long moneyNum)
    {
        long ownNum = Global.GetRoleOwnNumByMoneyType(moneyType);
        return ownNum >= moneyNum;
    }
}
