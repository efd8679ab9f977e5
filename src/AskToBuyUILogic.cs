/*
 * Drives the ask-to-buy trade window: it builds a category tab tree from JiaoYiTabVO and
 * JiaoYiTypeVO config, turns a tab, child or name search into a CMD_SPR_REQUESTBUY_GOODLIST
 * request, and fills a paged list of asks from the server's reply. Choosing an ask opens a sell
 * panel that keeps the chosen ask in curBuyData, lets the count be set within the remaining
 * quantity and shows the total after tax. Selling sends CMD_SPR_REQUESTBUY_SALEGOOD, and the reply
 * to that triggers a reload of page 1 with the last query. The last query (curQueryData) is reused
 * for paging, and the last reply (curAskGoodData) backs the row click handlers, so the rows and
 * the stored reply must stay in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Xml;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using AldaRix.GameEngine.Network;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;

/// <summary>
/// 求购界面
/// </summary>
public class AskToBuyUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the asks to buy listed and the answer to selling to one reach the window while it is
    /// open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // A reply that deserializes to null is replaced by an empty response, so InitAskItemList
        // always gets an object and only has to guard its inner list.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_REQUESTBUY_GOODLIST, e => InitAskItemList(DataHelperEx.BytesToObject<CMD_SPR_REQUESTBUY_GOODLIST_S2C>(e.bytesData, 0, e.bytesData.Length) ?? new CMD_SPR_REQUESTBUY_GOODLIST_S2C()));
        // The body of the sale reply is not read; any reply just triggers a reload of the list.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD, e => ProccessSellCallBack());
    }

    /// <summary>
    /// 搜索物品按钮
    /// </summary>
    const string SearchItem = "SearchItem";
    /// <summary>
    /// 减少商品数量
    /// </summary>
    const string MinusGoodNum = "MinusGoodNum";
    /// <summary>
    /// 增加商品数量
    /// </summary>
    const string AddGoodNum = "AddGoodNum";
    /// <summary>
    /// 最大化
    /// </summary>
    const string MaxNum = "MaxNum";
    /// <summary>
    /// 销售物品按钮
    /// </summary>
    const string GOSell = "GOSell";
    /// <summary>
    /// 关闭销售框
    /// </summary>
    const string CloseSellGood = "CloseSellGood";
    /// <summary>
    /// 搜索 按钮
    /// </summary>
    const string searchBtn = "searchBtn";
    /// <summary>
    /// 关闭搜索按钮
    /// </summary>
    const string CloseSearchBtn = "CloseSearchBtn";
    /// <summary>
    /// 页码+
    /// </summary>
    const string AddPage = "AddPage";
    /// <summary>
    /// 页码-
    /// </summary>
    const string MinusPage = "MinusPage";
    /// <summary>
    /// 贸易销售框背景
    /// </summary>
    const string sellblackBg = "sellblackBg";
    /// <summary>
    /// 搜索框背景,关闭
    /// </summary>
    const string closeSearchBak = "closeSearchBak";

    /// <summary>
    /// 频道页码
    /// </summary>
    const string pageNum = "pageNum";
    /// <summary>
    /// 具体商品数量
    /// </summary>
    const string GoodNum = "GoodNum";
    /// <summary>
    /// 总价
    /// </summary>
    const string totalPrice = "totalPrice";
    /// <summary>
    /// 单价
    /// </summary>
    const string singlePrice = "singlePrice";
    /// <summary>
    /// 商品描述部分的产出区域
    /// </summary>
    const string goodText1 = "goodText1";
    /// <summary>
    /// 商品描述部分的消耗区域
    /// </summary>
    const string goodText2 = "goodText2";
    /// <summary>
    /// 商品描述
    /// </summary>
    const string goodDescription = "goodDescription";
    /// <summary>
    /// 商品名
    /// </summary>
    const string goodName = "goodName";
    /// <summary>
    /// 搜索物品名
    /// </summary>
    const string searchContent = "searchContent";

    /// <summary>
    /// 子item
    /// </summary>
    const string childItem = "childItem";
    /// <summary>
    /// BtnItem
    /// </summary>
    const string BtnItem = "BtnItem";
    /// <summary>
    /// AskItem
    /// </summary>
    const string AskItem = "AskItem";
    /// <summary>
    /// 出售商品
    /// </summary>
    const string SellGood = "SellGood";
    /// <summary>
    /// goodTrans
    /// </summary>
    const string goodTrans = "goodTrans";
    /// <summary>
    /// 搜索物品框
    /// </summary>
    const string SearchGoods = "SearchGoods";

    /// <summary>
    /// BtnTable
    /// </summary>
    const string BtnTable = "BtnTable";
    /// <summary>
    /// BuyListTable
    /// </summary>
    const string BuyListTable = "BuyListTable";
    /// <summary>
    /// BtnScrollView
    /// </summary>
    const string BtnScrollView = "BtnScrollView";
    /// <summary>
    /// BuyScrollView
    /// </summary>
    const string BuyScrollView = "BuyScrollView";
    /// <summary>
    /// The goods ID this window handles apart from all others: its rows show no count, its sell
    /// count is fixed to the whole ask, and selling it is checked against the role's YinLiang
    /// instead of items held.
    /// </summary>
    const int GOLD_TABLE_ID = 50200;

    /// <summary>
    /// Widgets bound by name in InitializeComponent; each field stays null until that method has
    /// run.
    /// </summary>
    TMButton m_SearchItem;
    TMButton m_MinusGoodNum;
    TMButton m_AddGoodNum;
    TMButton m_MaxNum;
    TMButton m_GOSell;
    TMButton m_CloseSellGood;
    TMButton m_searchBtn;
    TMButton m_CloseSearchBtn;

    UISprite m_AddPage;
    UISprite m_MinusPage;
    UISprite m_sellblackBg;
    UISprite m_closeSearchBak;

    UILabel m_pageNum;
    UILabel m_GoodNum;
    UILabel m_totalPrice;
    UILabel m_singlePrice;
    UILabel m_goodText1;
    UILabel m_goodText2;
    UILabel m_goodDescription;
    UILabel m_goodName;
    UILabel m_searchContent;

    GameObject m_childItem;
    GameObject m_BtnItem;
    GameObject m_AskItem;
    GameObject m_SellGood;
    GameObject m_goodTrans;
    GameObject m_SearchGoods;

    UITable m_BtnTable;
    UITable m_BuyListTable;
    UIScrollView m_BtnScrollView;
    UIScrollView m_BuyScrollView;
    /// <summary>
    /// 交易税率
    /// </summary>
    private float tex;
    /// <summary>
    /// One-based page shown in the pager; InitAskItemList recomputes it from the reply's start
    /// index, so a value set here is only a request until the reply arrives.
    /// </summary>
    public int curPage = 1;
    public int m_totalPage = 1;
    /// <summary>
    /// Rows per page, used both to build nStartIndex in requests and to turn the reply's TotalCount
    /// into a page count.
    /// </summary>
    public int PAGE_NUM_COUNT = 10;             //每页数量

    /// <summary>
    /// Looks the window up through the UI frame on each access; the 'as' cast yields null when the
    /// registered window is not this type.
    /// </summary>
    public static AskToBuyUILogic Instance
    {
        get
        {
            SelroRel ub = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Trade_AskToBuy);
            return ub as AskToBuyUILogic;
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_Trade_AskToBuy;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {

    }

    /// <summary>
    /// Binds every widget, wires the handlers, then builds the tab tree; InitBtnItemList ends by
    /// clicking the first tab, so the first list request goes out here. The tax rate is then read
    /// from the second comma-separated field of the JiaoYiShui system parameter.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        this.m_SearchItem = base.GetTMButton(AskToBuyUILogic.SearchItem);
        this.m_MinusGoodNum = base.GetTMButton(AskToBuyUILogic.MinusGoodNum);
        this.m_AddGoodNum = base.GetTMButton(AskToBuyUILogic.AddGoodNum);
        this.m_MaxNum = base.GetTMButton(AskToBuyUILogic.MaxNum);
        this.m_GOSell = base.GetTMButton(AskToBuyUILogic.GOSell);
        this.m_CloseSellGood = base.GetTMButton(AskToBuyUILogic.CloseSellGood);
        this.m_searchBtn = base.GetTMButton(AskToBuyUILogic.searchBtn);
        this.m_CloseSearchBtn = base.GetTMButton(AskToBuyUILogic.CloseSearchBtn);
        this.m_AddPage = base.GetSprite(AskToBuyUILogic.AddPage);
        this.m_MinusPage = base.GetSprite(AskToBuyUILogic.MinusPage);
        this.m_sellblackBg = base.GetSprite(AskToBuyUILogic.sellblackBg);
        this.m_closeSearchBak = base.GetSprite(AskToBuyUILogic.closeSearchBak);
        this.m_pageNum = base.GetLabel(AskToBuyUILogic.pageNum);
        this.m_GoodNum = base.GetLabel(AskToBuyUILogic.GoodNum);
        this.m_totalPrice = base.GetLabel(AskToBuyUILogic.totalPrice);
        this.m_singlePrice = base.GetLabel(AskToBuyUILogic.singlePrice);
        this.m_goodText1 = base.GetLabel(AskToBuyUILogic.goodText1);
        this.m_goodText2 = base.GetLabel(AskToBuyUILogic.goodText2);
        this.m_goodDescription = base.GetLabel(AskToBuyUILogic.goodDescription);
        this.m_goodName = base.GetLabel(AskToBuyUILogic.goodName);
        this.m_searchContent = base.GetLabel(AskToBuyUILogic.searchContent);
        this.m_childItem = base.GetGameObject(AskToBuyUILogic.childItem);
        this.m_BtnItem = base.GetGameObject(AskToBuyUILogic.BtnItem);
        this.m_AskItem = base.GetGameObject(AskToBuyUILogic.AskItem);
        this.m_SellGood = base.GetGameObject(AskToBuyUILogic.SellGood);
        this.m_goodTrans = base.GetGameObject(AskToBuyUILogic.goodTrans);
        this.m_SearchGoods = base.GetGameObject(AskToBuyUILogic.SearchGoods);        
        this.m_BtnTable = base.GetTable(AskToBuyUILogic.BtnTable);
        this.m_BuyListTable = base.GetTable(AskToBuyUILogic.BuyListTable);
        this.m_BtnScrollView = base.GetUIScrollView(AskToBuyUILogic.BtnScrollView);
        this.m_BuyScrollView = base.GetUIScrollView(AskToBuyUILogic.BuyScrollView);
        this.InitEvent();

        this.InitBtnItemList();
        XmlNodeData xnd = XmlDataManager.GetXmlData("Config/SystemParams.Xml");
        tex = float.Parse(xnd.GetSystemParamStr("JiaoYiShui").Split(',')[1]);
    }

    /// <summary>
    /// Re-opening closes the window first, so Open always starts from a closed state before loading
    /// the layout.
    /// </summary>
    public override void Open()
    {
        base.m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }

        base.Open();

        // The layout path depends on BuyUILogic.isNewJiaoYi; the same flag later picks sprite
        // names in InitBtnItemList and ProcessBtnItemClick, so both must agree with the loaded
        // layout.
        LoadUIByPath(!BuyUILogic.isNewJiaoYi ? UIConst.UI_TRADE_ASKTOBUY_PATH : UIConst.UI_TRADE_ASKTOBUY_PATHNew);
        
        OpenForm();
    }

    public void InitAskItemList(CMD_SPR_REQUESTBUY_GOODLIST_S2C data)
    {
        // Stored before the rows are built because each row's click handler looks its ask up in
        // curAskGoodData.goodsDataList by row index at click time.
        curAskGoodData = data;
        if (data.goodsDataList == null)
        {
            data.goodsDataList = new List<RequestBuyGood>();
        }
        List<RequestBuyGood> goodList = data.goodsDataList;
        
        // The no-result hint is shown only for a search; the flag is cleared here once the hint
        // has been shown.
        if (data.goodsDataList.Count == 0 && isSearchMsg)
        {
            Super.HintMainText(Localization.Get("STR_WEISOUSUODAOWUPIN6111"));
            isSearchMsg = false;
        }
        // Old rows are destroyed first, so row names (the list index) stay unique and match
        // positions in the new reply.
        NGUITools.DestroyTabelChild(m_BuyListTable);
        for (int i = 0; i < goodList.Count; i++)
        {
            RequestBuyGood rbg = goodList[i];
            GameObject go = NGUITools.AddChild(m_BuyListTable.gameObject, m_AskItem);
            // The row name is its index in goodsDataList; the click handlers parse it back to find
            // the ask.
            go.name = i.ToString();
            go.SetActive(true);

            GoodIcon good = TMUITool.NEW<GoodIcon>(string.Empty);
            GoodsData gd = new GoodsData();

            gd.GoodsID = rbg.nGoodID;
            // For the gold ID, GCount is left unset, so the icon carries no count.
            if (rbg.nGoodID != GOLD_TABLE_ID)
            {
                // Remaining quantity is asked minus already filled, e.g. nNumBuy 10 and nCurNumBuy
                // 4 give 6.
                gd.GCount = rbg.nNumBuy - rbg.nCurNumBuy;
            }

            good.goodsData = gd;
            good.SetIconParent(go.transform.Find("iconTrans"));

            // The tip uses the icon's own goodsData, so it shows the remaining count set above.
            good.OnMouseButtonUp = (ev) =>
            {
                TMTools.ShowTip(good, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, good.goodsData);
            };

            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(rbg.nGoodID);
            go.transform.Find("askItemName").GetComponent<UILabel>().text = vo.Title;

            go.transform.Find(singlePrice).GetComponent<UILabel>().text = rbg.nPricePerUnit.ToString();
            go.transform.Find("askName").GetComponent<UILabel>().text = rbg.strRoleName;
            // Shows the same remaining quantity as the icon count, including for gold asks.
            go.transform.Find("askNum").GetComponent<UILabel>().text = (rbg.nNumBuy - rbg.nCurNumBuy).ToString();

            // Layouts with a BtnJiaoyi child make only that button clickable; otherwise the whole
            // row opens the sell panel.
            Transform buyJiaoyi = go.transform.Find("BtnJiaoyi");
            if (null != buyJiaoyi)
            {                
                UISprite buyBtn = buyJiaoyi.GetComponent<UISprite>();
                // The button takes the row's index name, because the handler parses the clicked
                // object's name, not the row's.
                buyBtn.name = go.name;
                UIEventListener.Get(buyBtn.gameObject).onClick = (obj) =>
                {
                    OpenSellDlg(curAskGoodData.goodsDataList[int.Parse(obj.name)]);
                };
            }
            else
            {
                UIEventListener.Get(go).onClick = (obj) =>
                {
                    OpenSellDlg(curAskGoodData.goodsDataList[int.Parse(obj.name)]);
                };
            }
        }
        //计算出总页数
        float k1 = data.TotalCount / PAGE_NUM_COUNT;
        // Page count is whole pages plus one for a remainder, e.g. TotalCount 25 with 10 per page
        // gives 2 + 1 = 3; a TotalCount of 0 gives 0 pages.
        int k2 = data.TotalCount % PAGE_NUM_COUNT <= 0 ? 0 : 1;
        m_totalPage = (int)k1 + k2;
        // nStartIndex 20 with 10 per page gives page 3.
        curPage = data.nStartIndex / PAGE_NUM_COUNT + 1;

        // With no results the pager reads 0/0 instead of showing page 1 of 0.
        if (m_totalPage == 0)
        {
            m_pageNum.text = "0/0";
        }
        else
        {
            m_pageNum.text = curPage + " / " + m_totalPage;
        }

        // Layout and scroll reset run now and again one frame later in ResPosition.
        m_BuyListTable.Reposition();
        m_BuyScrollView.ResetPosition();
        
        StartCoroutine(ResPosition(), "AskToBuyUILogic.ResPosition", false);
    }
    private IEnumerator ResPosition()
    {
        // Waits one frame, then repeats the table layout and scroll reset done in InitAskItemList
        // after the new rows have existed for a frame.
        yield return 1;
        m_BuyListTable.Reposition();
        m_BuyScrollView.ResetPosition();
    }

    /// <summary>
    /// Most sell-panel handlers read curBuyData, which is set only by OpenSellDlg, so they rely on
    /// the panel having been opened for an ask first.
    /// </summary>
    private void InitEvent()
    {
        //减少商品数量
        this.m_MinusGoodNum.MouseLeftButtonUp = (GameObject obj) =>
        {
            // The count is kept only as label text and parsed back on every press; lowering stops
            // at 1.
            int sellCount = int.Parse(m_GoodNum.text);
            sellCount--;
            sellCount = sellCount >= 1 ? sellCount : 1;
            m_GoodNum.text = sellCount.ToString();
            ProcessTotalPrice();
        };


        //增加商品数量
        this.m_AddGoodNum.MouseLeftButtonUp = (GameObject obj) =>
            {
                // Raising stops at the ask's remaining quantity, e.g. with 6 remaining a count of
                // 6 stays 6.
                int max = curBuyData.nNumBuy - curBuyData.nCurNumBuy;
                int sellCount = int.Parse(m_GoodNum.text);
                sellCount++;
                sellCount = sellCount <= max ? sellCount : max;
                m_GoodNum.text = sellCount.ToString();
                ProcessTotalPrice();
            };

        //商品数量最大化
        this.m_MaxNum.MouseLeftButtonUp = (GameObject obj) =>
           {
               //非金币
               if (curBuyData.nGoodID != GOLD_TABLE_ID)
               {
                   // For ordinary goods the count jumps to the remaining quantity; for gold the
                   // count is left as is and only the total is recalculated.
                   int max = curBuyData.nNumBuy - curBuyData.nCurNumBuy;

                   m_GoodNum.text = max.ToString();
               }
               ProcessTotalPrice();
           };

       //页码按钮
        UIEventListener.Get(m_pageNum.gameObject).onClick = delegate(GameObject obj)
        {
            // The page keyboard opens only when there is more than one page.
            if (m_totalPage <= 1)
            {
                return;
            }
            TMTools.OpenNumberKeyBoard(pageNumCallBack, m_pageNum);
        };


        //关闭销售栏
        this.m_CloseSellGood.MouseLeftButtonUp = (GameObject obj) =>
        {
            m_SellGood.SetActive(false);
        };

        //点击背景关闭销售栏
        UIEventListener.Get(m_sellblackBg.gameObject).onClick = delegate(GameObject obj)
        {
            // Tapping the dark background closes the sell panel just as the close button does.
            m_SellGood.SetActive(false);
        };

        //打开数字输入框
        UIEventListener.Get(m_GoodNum.gameObject).onClick = delegate(GameObject obj)
        {
            // Gold asks have a fixed count, so the keyboard never opens for them.
            if (curBuyData.nGoodID == GOLD_TABLE_ID)
            {
                return;
            }

            int max = curBuyData.nNumBuy - curBuyData.nCurNumBuy;

            // The keyboard opens only when the player holds more of the goods than the ask still
            // wants, with the remaining quantity as its limit.
            if (GoodsManager.GetTotalGoodsCountByID(curBuyData.nGoodID) >max)
            {
                TMTools.OpenNumberKeyBoard(goodNumCallBack, m_GoodNum, max);
            }
            
        };

        //销售物品
        this.m_GOSell.MouseLeftButtonUp = (GameObject obj) =>
        {
            // The panel is hidden after SendSellReq returns, whether the request was sent or
            // stopped by one of its checks with a hint.
            SendSellReq();
            m_SellGood.SetActive(false);
        };

        //页码+
        UIEventListener.Get(m_AddPage.gameObject).onClick = delegate(GameObject obj)
        {
            // Next page keeps the last query's filters; curPage is raised before the request so
            // the start index is built from the new page.
            if (curPage >= m_totalPage)
            {
                Super.HintMainText(Localization.Get("STR_YISHIZUIDAYESHU5755"));
                return;
            }
            else
            {
                curPage++;
                GetAskList(curPage);
            }
        };
        UIEventListener.Get(m_MinusPage.gameObject).onClick = delegate(GameObject obj)
        {
            // Previous page stops at 1 with a hint; otherwise it works like the next-page handler.
            if (curPage <= 1)
            {
                Super.HintMainText(Localization.Get("STR_YISHIZUIXIAOYESHU5754"));
                return;
            }
            else
            {
                curPage--;
                GetAskList(curPage);
            }
        };

        //关闭搜索面板
        UIEventListener.Get(m_closeSearchBak.gameObject).onClick = delegate(GameObject obj)
        {
            m_SearchGoods.SetActive(false);
        };

        //关闭搜索按钮
        this.m_CloseSearchBtn.MouseLeftButtonUp = (GameObject obj) =>
        {
            m_SearchGoods.SetActive(false);
        };

        //搜索按钮
        this.m_searchBtn.MouseLeftButtonUp = ProcessSearchBtn;
        //打开搜索框
        this.m_SearchItem.MouseLeftButtonUp = (GameObject Obj) =>
        {
            // A game command with argument 0 is sent, then the search panel opens with its input
            // cleared.
            GameInstance.Game.SpriteGetBaiTanLogCmd(0);
            OpenSearchDlg();
        };
    }

    private void pageNumCallBack(object sender, DPSelectedItemEventArgs args)
    {
        // The typed page is clamped to 1..m_totalPage, e.g. 7 with 3 pages gives 3 and 0 gives 1.
        int page = (int)args.MyID;
        page = page <= m_totalPage ? page : m_totalPage;
        page = page >= 1 ? page : 1;
        curPage = page;
        GetAskList(curPage);
    }

    /// <summary>
    /// Clamps the typed count to at least 1, then to at most the remaining quantity; with a
    /// remaining quantity of 0 the second clamp wins and the count becomes 0.
    /// </summary>
    private void goodNumCallBack(object sender, DPSelectedItemEventArgs args)
    {
        if (curBuyData.nGoodID == GOLD_TABLE_ID)
        {
            return;
        }

        int max = curBuyData.nNumBuy - curBuyData.nCurNumBuy;
        int sellCount = (int)args.MyID;
        sellCount = sellCount >= 1 ? sellCount : 1;
        sellCount = sellCount <= max ? sellCount : max;
        m_GoodNum.text = sellCount.ToString();
        ProcessTotalPrice();
    }

    /// <summary>
    /// 计算总价
    /// </summary>
    private void ProcessTotalPrice()
    {
        // The values are read back from label text, so the count and unit price labels must hold
        // plain integers before this runs; OpenSellDlg fills them before calling it. A gold ask's price is
        // that of its whole amount, so its count is taken as 1.
        int sellCount = curBuyData.nGoodID == GOLD_TABLE_ID ? 1 : int.Parse(m_GoodNum.text);
        // The unit price also comes from its label, which OpenSellDlg fills from the ask.
        int single = int.Parse(m_singlePrice.text);
        int sum = single * sellCount;
        // Tax is truncated to an int with a floor of 1, e.g. if tex were 0.05, unit 100 times 3
        // gives 300, tax 15, total 285; a sum of 10 gives 0.5, truncated to 0, raised to 1, total
        // 9.
        int taxes = (int)(sum * tex);
        taxes = taxes >= 1 ? taxes : 1;
        m_totalPrice.text = (sum - taxes).ToString();
    }

    /// <summary>
    /// 打开销售商品界面
    /// </summary>
    /// <param name="buyData"></param>
    private void OpenSellDlg(RequestBuyGood buyData)
    {
        // A null ask leaves the panel closed and curBuyData unchanged.
        if (buyData == null)
        {
            return;
        }
        m_SellGood.SetActive(true);
        // curBuyData is set before anything else reads it; every sell-panel handler and
        // SendSellReq work from this ask.
        curBuyData = buyData;
        //显示物品图片
        NGUITools.DestroyGameObjectChild(m_goodTrans.gameObject);
        GoodIcon good = TMUITool.NEW<GoodIcon>(string.Empty);
        GoodsData gd = new GoodsData();
        gd.GoodsID = buyData.nGoodID;

        good.goodsData = gd;
        good.SetIconParent(m_goodTrans.transform);
        //显示物品描述
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(buyData.nGoodID);
        // SellUILogic.ShowGoodInfo fills the two description labels from the config entry.
        SellUILogic.ShowGoodInfo(vo, m_goodText1, m_goodText2);
        //物品名称
        m_goodName.text = Global.GetColorStringForNGUIText(vo.GoodsColor, vo.Title);
        // The name background sprite on the label's parent is chosen from the config entry.
        m_goodName.transform.parent.GetComponent<UISprite>().spriteName = GoodsManager.GetSpriteTitleBak(vo);

        int max = curBuyData.nNumBuy - curBuyData.nCurNumBuy;

        // Steppers are disabled for equipment, goods whose GridNum is 1, gold, or when the player
        // holds fewer than the remaining quantity; they are enabled only when enough is held to
        // cover it.
        if ( GoodsManager.IsEquip(vo) || vo.GridNum == 1 || vo.ID == GOLD_TABLE_ID ||
            GoodsManager.GetTotalGoodsCountByID(curBuyData.nGoodID) < max)
        {
            m_MinusGoodNum.isEnabled = false;
            m_AddGoodNum.isEnabled = false;
            m_MaxNum.isEnabled = false;
        }
        else
        {
            m_MinusGoodNum.isEnabled = true;
            m_AddGoodNum.isEnabled = true;
            m_MaxNum.isEnabled = true;
        }
        // For gold the count label shows the whole asked amount, which SendSellReq sends as the
        // count, while ProcessTotalPrice prices it as 1.
        if (curBuyData.nGoodID == GOLD_TABLE_ID)
        {
            m_GoodNum.text = curBuyData.nNumBuy.ToString();
        }
        else
        {
            m_GoodNum.text = "1";
        }

        m_singlePrice.text = buyData.nPricePerUnit.ToString();
        // This total is overwritten by ProcessTotalPrice on the next line.
        m_totalPrice.text = curBuyData.nPricePerUnit.ToString();

        ProcessTotalPrice();
    }

    private void OpenSearchDlg()
    {
        m_SearchGoods.SetActive(true);
        // The text is cleared on the UIInput that is the label's parent, not on the label itself.
        m_searchContent.transform.parent.GetComponent<UIInput>().value = string.Empty;
    }

    /// <summary>
    /// curAskGoodData is the last list reply, curQueryData the last query sent (reused by paging),
    /// and curBuyData the ask open in the sell panel.
    /// </summary>
    public CMD_SPR_REQUESTBUY_GOODLIST_S2C curAskGoodData;
    public CMD_SPR_REQUESTBUY_GOODLIST_C2S curQueryData;
    public RequestBuyGood curBuyData;
    /// <summary>
    /// Maps a tab ID to its type icon sprite name; several IDs share a sprite, and any ID outside
    /// 1..13 falls back to QuanBu.
    /// </summary>
    private string InitTypePic(int TabId)
    {
        switch (TabId)
        {
            case 1:
                return "QuanBu";
            case 2:
                return "WuQi";
            case 3:
                return "WuQi";
            case 4:
                return "YiFu";
            case 5:
                return "WuQi";
            case 6:
                return "WuQi";
            case 7:
                return "WuQi";
            case 8:
                return "XiangLian";
            case 9:
                return "JieZhi";
            case 10:
                return "CaiLiao";
            case 11:
                return "Gold";
            case 12:
                return "YaoPin";
            case 13:
                return "QiTa";
        }
        return "QuanBu";
    }

    #region 求购按钮项

    /// <summary>
    /// 初始化求购项表
    /// </summary>
    private void InitBtnItemList()
    {
        // One row per JiaoYiTabVO; its children are every JiaoYiTypeVO whose Type equals the tab
        // ID.
        ListView<JiaoYiTabVO> xndList = ConfigVO<JiaoYiTabVO>.Instance.GetDataList();
        for (int i = 0; i < xndList.Count; i++)
        {
            JiaoYiTabVO xnd = xndList[i];
            GameObject go = NGUITools.AddChild(m_BtnTable.gameObject, m_BtnItem);
            go.SetActive(true);
            go.transform.Find("Label").GetComponent<UILabel>().text = xnd.Name;
            go.transform.Find("Label").GetComponent<UILabel>().color = Color.gray;
            // The type icon is set only for the new layout, and only when that layout has a Type
            // sprite.
            if (BuyUILogic.isNewJiaoYi)
            {
                var sp = go.transform.Find("Type").GetComponent<UISprite>();
                if (sp != null)
                {
                    sp.spriteName = InitTypePic(xnd.ID);
                }
            }

            int id = xnd.ID;
            // The row name is the tab ID, which BtnItemClickFunc parses back.
            go.name = id.ToString();
            UITable childTable = go.transform.Find("Tween").Find("ItemList").GetComponent<UITable>();
            ListView<JiaoYiTypeVO> childList = ConfigVO<JiaoYiTypeVO>.Instance.GetDataList();
            ListView<JiaoYiTypeVO> tempList = new ListView<JiaoYiTypeVO>();

            for (int j = 0; j < childList.Count; j++)
            {
                if (childList[j].Type == id)
                {
                    tempList.Add(childList[j]);
                }
            }
            // Child entries are built only when more than one type matches; with one or none the
            // tab row queries directly when clicked.
            if (tempList.Count > 1)
            {
                //创建child
                for (int j = 0; j < tempList.Count; j++)
                {
                    JiaoYiTypeVO temp = tempList[j];
                    GameObject go1 = NGUITools.AddChild(childTable.gameObject, m_childItem);
                    go1.SetActive(true);
                    go1.name = temp.ID.ToString();
                    go1.GetComponent<UILabel>().text = temp.Name;

                    UIToggle choosen = go1.GetComponent<UIToggle>();
                    // All children of one tab share the UIToggle group given by the tab's list
                    // index.
                    choosen.group = i;
                    UIEventListener.Get(go1).onClick = ChildBtnItemClickFunc;
                }
            }
            UIEventListener.Get(go).onClick = BtnItemClickFunc;
        }
        m_BtnTable.Reposition();
        m_BtnScrollView.ResetPosition();
        // Clicking the first tab here selects it and sends the first list request; this relies on
        // config giving at least one tab.
        BtnItemClickFunc(m_BtnTable.transform.GetChild(0).gameObject);

    }
    private void ChildBtnItemClickFunc(GameObject go)
    {
        // The child's name is its JiaoYiTypeVO ID, which is looked up again here.
        JiaoYiTypeVO xnd = ConfigVO<JiaoYiTypeVO>.Instance.GetData(Global.SafeConvertToInt32(go.name));
        go.GetComponent<UIToggle>().value = true;
        if (PreObj != null)
        {
            // The first UISprite found under the previous pick is hidden and this child's choosen
            // sprite is shown; PreObj then moves to this child.
            PreObj.GetComponentInChildren<UISprite>().alpha = 0;
            go.transform.FindChild("choosen").gameObject.GetComponent<UISprite>().alpha = 1;
            PreObj = go;
        }
        else
        {
            go.transform.FindChild("choosen").gameObject.GetComponent<UISprite>().alpha = 1;
            PreObj = go;
        }
        // With a config entry found, paging resets to 1 and a fresh query is built from it; with
        // none only the highlight changes.
        if (xnd != null)
        {
            curPage = 1;
            this.GetAskList(Xml2MsgData(xnd));
        }
    }
    /// <summary>
    /// Last child picked across all tabs, used to clear its highlight on the next pick.
    /// </summary>
    GameObject PreObj;
    private void BtnItemClickFunc(GameObject go)
    {
        int type = 0;
        int.TryParse(go.name, out type);
        Transform childTable = go.transform.Find("Tween").Find("ItemList");
        // A tab without children queries the first JiaoYiTypeVO whose Type matches the tab ID; if
        // there is none, no request is sent.
        if (childTable.childCount == 0)
        {
            ListView<JiaoYiTypeVO> xndList = ConfigVO<JiaoYiTypeVO>.Instance.GetDataList();
            JiaoYiTypeVO xndChild = null;
            for (int j = 0; j < xndList.Count; j++)
            {
                if (xndList[j].Type == type)
                {
                    xndChild = xndList[j];
                    break;
                }
            }
            if (xndChild != null)
            {
                curPage = 1;
                this.GetAskList(Xml2MsgData(xndChild));
            }
        }
        else
        {
            //出生职业限制
            Transform child = null;
            for (int i = 0; i < childTable.childCount; i++)
            {
                Transform childChild = (Transform)childTable.GetChild(i);
                var child0 = ConfigVO<JiaoYiTypeVO>.Instance.GetData(Global.SafeConvertToInt32(childChild.name));
                // Prefers the child whose Occupation matches the role's; if none matches, the
                // first child is used.
                if (child0.Occupation == Global.Data.roleData.Occupation)
                {
                    child = childChild;
                    break;
                }
            }
            child = child != null ? child : childTable.GetChild(0);
            ChildBtnItemClickFunc(child.gameObject);
            // The toggle is set after ChildBtnItemClickFunc, which also sets it on the same
            // object.
            child.GetComponent<UIToggle>().value = true;
            //处理BtnTable滚动条
            if (int.Parse(go.name) >= 6)
            {
                // For tab IDs 6 and above, a SpringPanel is added when absent and aimed at a fixed
                // target to move the tab scroll view; an existing one is just re-aimed and
                // enabled.
                if (m_BtnScrollView.GetComponent<SpringPanel>() == null)
                {
                    m_BtnScrollView.gameObject.AddComponent<SpringPanel>();
                    m_BtnScrollView.GetComponent<SpringPanel>().target = new Vector3(0, -169, 0);
                    m_BtnScrollView.GetComponent<SpringPanel>().enabled = true;
                }
                else
                {
                    m_BtnScrollView.GetComponent<SpringPanel>().target = new Vector3(0, -169, 0);
                    m_BtnScrollView.GetComponent<SpringPanel>().enabled = true;
                }
            }
        }

        
        // Every tab row is refreshed: the clicked one with state true, all others with false.
        List<Transform> transList = m_BtnTable.GetChildList();
        for (int i = 0; i < transList.Count; i++)
        {
            Transform temp = transList[i];
            if (go.transform == temp)
            {
                ProcessBtnItemClick(temp, true);
            }
            else
            {
                ProcessBtnItemClick(temp, false);
            }
        }

    }

    /// <summary>
    /// Copies the config entry's Categoriy, GoodsID and Occupation into a new query; nStartIndex is
    /// filled later by GetAskList.
    /// </summary>
    private CMD_SPR_REQUESTBUY_GOODLIST_C2S Xml2MsgData(JiaoYiTypeVO xnd)
    {
        CMD_SPR_REQUESTBUY_GOODLIST_C2S data = new CMD_SPR_REQUESTBUY_GOODLIST_C2S();
        data.strGoodTypes = xnd.Categoriy;
        data.strGoodsIDs = xnd.GoodsID;
        data.nGoodProfession = xnd.Occupation;
        return data;
    }

    /// <summary>
    /// 处理求购按钮项点击事件
    /// </summary>
    /// <param name="trans"></param>
    private void ProcessBtnItemClick(Transform trans, bool state)
    {
        // A row whose sprite has the first name for the current layout switches to the second
        // name, its flag turns 180 degrees and its label turns white; when it is not the clicked
        // row its tween also plays backward.
        UIPlayTween up = trans.GetComponent<UIPlayTween>();
        Transform flag = trans.Find("Flag");
        UISprite sprite = trans.GetComponent<UISprite>();

        if (sprite.spriteName == (!BuyUILogic.isNewJiaoYi ? "TAB_01" : "AnNiu03_YouNormal"))
        {
            if (!state)
            {
                up.Play(false);
            }
            flag.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            sprite.spriteName = !BuyUILogic.isNewJiaoYi ? "TAB_02" : "AnNiu03_YouLight";
            trans.Find("Label").GetComponent<UILabel>().color = Color.white;
        }
        else
        {
            // A row already on the second name goes back to the first name with its flag reset
            // only when it is the clicked row; other rows in that state are left unchanged.
            if (state)
            {
                flag.transform.localRotation = Quaternion.Euler(Vector3.zero);
                sprite.spriteName = !BuyUILogic.isNewJiaoYi ? "TAB_01" : "AnNiu03_YouNormal";
            }
        }
    }
    #endregion

    #region 搜索按钮项

    /// <summary>
    /// 按钮处理事件
    /// </summary>
    /// <param name="go"></param>
    private void ProcessSearchBtn(GameObject go)
    {
        // Trimmed text is used, so input of only spaces counts as empty and gets the hint.
        string searchText = this.m_searchContent.text.Trim();

        if (searchText.Length == 0)
        {
            Super.HintMainText(Localization.Get("STR_QINGSHURUYAOSHURU6112"));
            return;
        }

        //搜索名称包含输入内容的物品
        DictionaryView<int, GoodVO>.Enumerator enumerator = ConfigVO<GoodVO>.Instance.GetData().GetEnumerator();
        // Every GoodVO whose title contains the text is collected; string.Contains matches by
        // ordinal, so case and exact characters count.
        List<int> resultList = new List<int>();

        while (enumerator.MoveNext())
        {
            KeyValuePair<int, GoodVO> pair = enumerator.Current;
            if (pair.Value.Title.Contains(searchText))
            {
                resultList.Add(enumerator.Current.Value.ID);
            }
        }

        // With no matching goods no request is sent and a hint is shown.
        if (resultList.Count == 0)
        {
            Super.HintMainText(Localization.Get("STR_SHURUXINXICUOWU6113"));
            return;
        }

        int[] resultArray = resultList.ToArray();
        StringBuilder sb = new StringBuilder();
        // IDs are joined with '|', e.g. 1001 and 1002 give "1001|1002".
        for (int i = 0; i < resultArray.Length; i++)
        {
            sb.Append(resultArray[i]);
            if (i < resultArray.Length - 1)
            {
                sb.Append('|');
            }
        }

        CMD_SPR_REQUESTBUY_GOODLIST_C2S data = new CMD_SPR_REQUESTBUY_GOODLIST_C2S();
        // A search replaces the whole stored query: types come from Type_NoMust, and no profession
        // is set.
        data.strGoodTypes = CMD_SPR_REQUESTBUY_GOODLIST_C2S.Type_NoMust.ToString();
        data.strGoodsIDs = sb.ToString();
        // Page resets to 1 before GetAskList reads curPage; the flag set afterwards lets an empty
        // reply show the no-result hint.
        curPage = 1;
        GetAskList(data);
        m_SearchGoods.SetActive(false);
        isSearchMsg = true;
    }

    /// <summary>
    /// 是否是搜索信息
    /// </summary>
    private bool isSearchMsg = false;
    #endregion

    #region 发送网络请求
    /// <summary>
    /// 获取指定页码和类型的求购列表
    /// </summary>
    /// <param name="curPage"></param>
    /// <param name="type"></param>
    private void GetAskList(int curPage, string type = "-1")
    {
        // This overload keeps the filters of the previous query and only changes the start index
        // and, when a type is given, the type field.
        if (curQueryData == null)
        {
            curQueryData = new CMD_SPR_REQUESTBUY_GOODLIST_C2S();
        }
        // Start index is zero-based, e.g. page 3 with 10 per page gives 20.
        curQueryData.nStartIndex = (curPage - 1) * PAGE_NUM_COUNT;
        // The default "-1" keeps the stored types, unless none were stored, in which case "-1"
        // itself is written.
        if (type != "-1" || curQueryData.strGoodTypes == null)
        {
            curQueryData.strGoodTypes = type;
        }
        
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REQUESTBUY_GOODLIST, DataHelperEx.ObjectToBytes(curQueryData));

        
    }

    /// <summary>
    /// Replaces the stored query with the given one and reads the curPage field, so callers set
    /// curPage before calling.
    /// </summary>
    private void GetAskList(CMD_SPR_REQUESTBUY_GOODLIST_C2S data)
    {
        data.nStartIndex = (curPage - 1) * PAGE_NUM_COUNT;
        curQueryData = data;
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REQUESTBUY_GOODLIST, DataHelperEx.ObjectToBytes(curQueryData));


    }

    /// <summary>
    /// After a sale the list reloads at page 1, using the last query and its filters.
    /// </summary>
    public void ProccessSellCallBack()
    {
        // Passes 1 without changing curPage; the reply sets curPage from its start index in
        // InitAskItemList.
        GetAskList(1);
        
    }

    private void SendSellReq()
    {
        // The count comes from the label, so for gold it is the whole asked amount set by
        // OpenSellDlg.
        int sellCount = int.Parse(m_GoodNum.text);

        if (curBuyData.nGoodID == GOLD_TABLE_ID)
        {
            // A gold sale is stopped with a hint when the role's YinLiang is below the asked
            // amount.
            if (curBuyData.nNumBuy > Global.Data.roleData.YinLiang)
            {
                Super.HintMainText(Localization.Get("STR_JINBIBUZUWUFA6114"));
                return;
            }
        }
        else
        {
            // Only unbound items are counted here, so bound items do not count toward the sale.
            int sum = GoodsManager.GetTotalUnBindingGoodsCountByID(curBuyData.nGoodID);
            if (sum < sellCount)
            {
                Super.HintMainText(ConfigVO<GoodVO>.Instance.GetData(curBuyData.nGoodID).Title + Localization.Get("STR_GESHUBUZUWUFA6115"));
                return;
            }
        }

        // Only the count and the ask's nDBID are sent; the list reloads when the server answers.
        CMD_SPR_REQUESTBUY_SALEGOOD_C2S data = new CMD_SPR_REQUESTBUY_SALEGOOD_C2S();
        data.nCount = sellCount;
        data.nDBID = curBuyData.nDBID;
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD, DataHelperEx.ObjectToBytes(data));
    }
    #endregion
}
