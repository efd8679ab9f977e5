/*
 * Shows the player's stall trade log in pages of ten and offers collection of market profit.
 * InitializeComponent binds the widgets, calls SpriteGetBaiTanLogCmd(0) and runs InitEvent, which
 * draws the profit total and the current page and wires the claim and paging buttons. The class
 * reads LogList but never fills it. InitLogElement called with 1000 recomputes the page count from
 * the list, and any other call redraws the stored page. RemoveNew marks every record fetched
 * without redrawing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;
using GameEngine = AldaRix.GameEngine;
using GameFramework = AldaRix.GameFramework;

public class TradeRecordUILogic : SelroRel
{
    protected const string n_BtnGet = "BtnGet";
    protected const string n_AddPage = "AddPage";
    protected const string n_MinusPage = "MinusPage";
    protected const string n_MoneyTotalSprite = "MoneyTotalSprite";
    protected const string n_pageNum = "pageNum";
    protected const string n_TextTotalPirce = "TextTotalPirce";
    protected const string n_tradeItem = "tradeItem";
    protected const string n_HuoDongTipIcon = "HuoDongTipIcon";
    protected const string n_tradeScrollView = "tradeScrollView";
    protected const string n_tradeListTable = "tradeListTable";

    protected TMButton m_BtnGet;
    protected UISprite m_AddPage;
    protected UISprite m_MinusPage;
    protected UISprite m_MoneyTotalSprite;
    protected UILabel m_pageNum;
    protected UILabel m_TextTotalPirce;
    protected GameObject m_tradeItem;
    protected GameObject m_HuoDongTipIcon;

    protected UIScrollView m_tradeScrollView;
    protected UIGrid m_tradeListTable;

    /// <summary>
    /// 当前页
    /// </summary>
    private int page = 1;
    /// <summary>
    /// 最大页
    /// </summary>
    private int maxPage = 1;
    /// <summary>
    /// Not filled within this class; every redraw reads it, and RemoveNew changes IsFetched in
    /// place.
    /// </summary>
    public List<BaiTanLogItemData> LogList = new List<BaiTanLogItemData>();

    /// <summary>
    /// Looks up the window registered under the trade-record type; the as cast gives null if that
    /// entry is missing or of another type.
    /// </summary>
    public static TradeRecordUILogic Instance
    {
        get
        {
            return GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Trade_Record) as TradeRecordUILogic;
        }
    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Trade_Record;
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {

    }

    /// <summary>
    /// Widgets are bound before InitEvent because it draws into them at once.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_BtnGet = this.GetTMButton(n_BtnGet);
        m_AddPage = this.GetSprite(n_AddPage);
        m_MinusPage = this.GetSprite(n_MinusPage);
        m_MoneyTotalSprite = this.GetSprite(n_MoneyTotalSprite);
        m_pageNum = this.GetLabel(n_pageNum);
        m_TextTotalPirce = this.GetLabel(n_TextTotalPirce);
        m_tradeItem = this.GetGameObject(n_tradeItem);
        m_HuoDongTipIcon = this.GetGameObject(n_HuoDongTipIcon);

        m_tradeScrollView = this.GetUIScrollView(n_tradeScrollView);
        m_tradeListTable = this.GetGrid(n_tradeListTable);

        GameInstance.Game.SpriteGetBaiTanLogCmd(0);
        InitEvent();
        GameEngine.Logic.ActivityTipManager.SetActivityTipItemActive(17001, false);
    }
    private void InitEvent()
    {
        // Draws before the handlers exist, using the current page and the stored maxPage.
        RefreshValue();
        m_BtnGet.MouseLeftButtonUp = (GameObject e) =>
        {
            GameInstance.Game.SpriteGetAwardCmd();
        };
        /// <summary>
        /// 下一页
        /// </summary>
        UIEventListener.Get(m_AddPage.gameObject).onClick = (GameObject obj) =>
        {
            // Steps first, then steps back at the limit with a hint and no redraw; e.g. on page 3
            // of 3 a click stays on page 3.
            page++;
            if (page > maxPage)
            {
                page = maxPage;
                GameFramework.Logic.Super.HintMainText(Localization.Get("STR_YIDAODAZUIDAYE6142"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            InitLogElement(page);
        };
        /// <summary>
        /// 上一页
        /// </summary>
        UIEventListener.Get(m_MinusPage.gameObject).onClick = (GameObject obj) =>
        {
            // The same at the bottom: page never goes below 1.
            page--;
            if (page < 1)
            {
                page = 1;
                GameFramework.Logic.Super.HintMainText(Localization.Get("STR_YIDAODAZUIXIAOYE6143"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            InitLogElement(page);
        };

    }

    /// <summary>
    /// The page drawn is always the page field; mpage only decides whether paging is reset. A call
    /// with 1000 returns to page 1 and recomputes maxPage.
    /// </summary>
    public void InitLogElement(int mpage = 1000)
    {

        // A null or empty list shows 0/0 and leaves the old rows in place, since it returns before
        // they are destroyed.
        if (LogList == null || LogList.Count == 0)
        {
            m_pageNum.text = "0/0";
            return;
        }

        ///第一次全设置
        if (mpage == 1000)
        {
            page = 1;
            // The page count rounds up: 23 records give 2 full pages plus 1 for the remainder, so
            // 3.
            maxPage = LogList.Count / 10;
            int mo = LogList.Count % 10;
            if (mo != 0)
            {
                maxPage++;
            }
        }

        NGUITools.DestroyGameObjectChild(m_tradeListTable.gameObject);
        m_pageNum.text = page + "/" + maxPage;
        int maxcount = 0;
        // The last page runs to the end of the list and other pages stop at 10*page. With 23
        // records, page 2 covers indexes 10 to 19 and page 3 covers 20 to 22.
        if (page == maxPage)
        {
            maxcount = LogList.Count;
        }
        else
        {
            maxcount = 10 * page;
        }
        // Rows are already cleared and the page label set before this check, so missing role data
        // leaves an empty list.
        if (GameEngine.Logic.Global.Data == null || GameEngine.Logic.Global.Data.roleData == null)
        {
            return;
        }
        for (int i = 0 + 10 * (page - 1); i < maxcount; i++)
        {
            if (i >= LogList.Count)
            {
                break;
            }
            // Type 2 records that belong to another role are skipped but still use slots, so a
            // page can show fewer than ten rows.
            if (LogList[i].record_type == 2 && (LogList[i].rid != GameEngine.Logic.Global.Data.roleData.RoleID))
            {
                continue;
            }
            var go = NGUITools.AddChild(m_tradeListTable.gameObject, m_tradeItem);
            go.SetActive(true);
            var goods = GoodsManager.GetDummyGoodsData(LogList[i].GoodsID);
            if(goods != null)
            {
                goods.GCount = LogList[i].GoodsNum;
                goods.Forge_level = LogList[i].ForgeLevel;
                goods.ExcellenceInfo = LogList[i].Excellenceinfo;
                goods.ExcellenceDic = LogList[i].ExcellenceDic;
                // The record's own role sees prices minus tax; e.g. 1000 with a tax of 50 shows
                // 950.
                if (LogList[i].rid == GameEngine.Logic.Global.Data.RoleID)
                {
                    goods.SaleMoney1 = LogList[i].YinLiang - LogList[i].Tax;
                    goods.SaleYuanBao = LogList[i].TotalPrice - LogList[i].Tax;
                }
                else
                {
                    goods.SaleMoney1 = LogList[i].YinLiang;
                    goods.SaleYuanBao = LogList[i].TotalPrice;
                }
            }
            if (i == 0)
            {
                go.transform.Find("newRrcord").gameObject.SetActive(true);
            }
            // The icon is placed even when no dummy goods data was found, just without data.
            var icon = GetGoodsIcon(null);
            if(goods != null)
                icon.goodsData = goods;
            icon.SetIconParent(go.transform.Find("iconTrans"));

            UILabel behaviour = go.transform.Find("tradebehaviour").GetComponent<UILabel>();

            // isOtherRole is true when this role is the record's OtherRoleID; that side is labelled as
            // buying and shows the owner's name as the trade partner.
            var isOtherRole = GameEngine.Logic.Global.Data.roleData.RoleID == LogList[i].OtherRoleID;

            if (LogList[i].record_type == 2)
            {
                behaviour.text = "[e0a11a]" + Localization.Get("STR_QIUGOUCHENGGONG6144") + "[-]";
            }
            else
            {
                behaviour.text = !isOtherRole ? "[3eb431]" + Localization.Get("STR_MAICHU603") + "[-]" : "[9e2d1e]" + Localization.Get("STR_MAIRU6145") + "[-]";

                // The background uses the same side test as the label.
                GetSprite("behaviourBack", go).spriteName = GameEngine.Logic.Global.Data.roleData.RoleID != LogList[i].OtherRoleID ? "HuangSeDi" : "LanSeDi";
            }

            // Shows the other side's name: OtherRName to the owner, OwerRName to the OtherRoleID
            // side.
            go.transform.Find("tradePlayerName").GetComponent<UILabel>().text = !isOtherRole ? LogList[i].OtherRName : LogList[i].OwerRName;
            go.transform.Find("tradeTime").GetComponent<UILabel>().text = LogList[i].BuyTime;
            // The new marker shows only on the owner's side and only while the record is
            // unfetched.
            if (isOtherRole)
            {
                go.transform.Find("newRrcord").gameObject.SetActive(false);
            }
            else
            {
                go.transform.Find("newRrcord").gameObject.SetActive(LogList[i].IsFetched == 0);//IsFetched 0可领取 1已领取
            }

            UILabel sname = go.transform.Find("goodsName").GetComponent<UILabel>();
            if (null != sname)
            {
                GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(LogList[i].GoodsID);
                // Wraps the name in NGUI colour tags that match the goods quality.
                sname.text = string.Format("[{0}]{1}[-]", GoodsManager.GetGoodsQualityColor(goodVO.GoodsQuality), goodVO.Title);
            }

            // The SaleMoney1 price with the Gold sprite takes precedence, then SaleYuanBao with
            // the Zuanshi sprite; if neither is positive, the prefab's price stays.
            if (goods != null && goods.SaleMoney1 > 0)
            {
                go.transform.Find("MoneySprite").GetComponent<UISprite>().spriteName = "Gold";
                go.transform.Find("TextPirce").GetComponent<UILabel>().text = goods.SaleMoney1.ToString();
            }
            else
                if (goods != null && goods.SaleYuanBao > 0)
                {
                    go.transform.Find("MoneySprite").GetComponent<UISprite>().spriteName = "Zuanshi";
                    go.transform.Find("TextPirce").GetComponent<UILabel>().text = goods.SaleYuanBao.ToString();
                }
        }

        // Lays out the new rows, then resets the scroll view's position.
        m_tradeListTable.Reposition();
        m_tradeScrollView.ResetPosition();

    }


    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (this.isOpen())
        {
            this.Close();
        }
        base.Open();
        // The isNewJiaoYi flag chooses which of two layouts is loaded.
        LoadUIByPath(BuyUILogic.isNewJiaoYi ? UIConst.UI_TRADE_RECORD_PATHNew : UIConst.UI_TRADE_RECORD_PATH);
        OpenForm();
    }

    public void RefreshValue()
    {
        // A positive profit enables the claim button and shows the tip icon; zero or less shows 0
        // and disables both. The current page is then redrawn.
        var profitMoney = Global.Data.roleData.MarketProfitMoney;
        if (profitMoney > 0)
        {
            m_TextTotalPirce.text = profitMoney.ToString();
            m_BtnGet.isEnabled = true;
            m_HuoDongTipIcon.SetActive(true);
        }
        else
        {
            m_TextTotalPirce.text = "0";
            m_BtnGet.isEnabled = false;
            m_HuoDongTipIcon.SetActive(false);
        }

        InitLogElement(page);
    }

    public void RemoveNew()
    {
        // Marks each record fetched, so the next redraw hides every new marker; null entries are
        // passed over and nothing is redrawn here.
        if (LogList == null || LogList.Count == 0)
        {
            return;
        }
        for (int i = 0; i < LogList.Count; i++)
        {
            if (LogList[i] != null)
                LogList[i].IsFetched = 1;
        }
    }
}
