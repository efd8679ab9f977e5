/*
 * Runs the trade window where a role posts, views and withdraws its own asks to buy items. When
 * the window is built it asks the server for the role's asks, and server replies for the full
 * list, an added ask and a removed ask each update requestGoodList and rebuild the rows through
 * InitAskGoodList. A search panel matches item titles from config and opens an ask dialog, where
 * count, unit price and duration set a total that is checked against the role's money before the
 * add request goes out. Each row's GameObject name holds its index in requestGoodList, and Update
 * uses it once a second to tick countdowns and drop expired rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.Common;
using Server.Data;
using AldaRix.GameFramework.Logic;
using GameEngine = AldaRix.GameEngine;

public class MyAskToBuyUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the role's asks to buy and the answers to adding and removing one reach the window
    /// while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The full-list reply replaces the table through InitAskGoodList, while the add reply
        // carries one new ask that AddAskGoodResponse appends before rebuilding.
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_REQUESTBUY_MYGOODLIST, e => InitAskGoodList(DataHelperEx.BytesToObject<List<RequestBuyGood>>(e.bytesData, 0, e.bytesData.Length)));
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD, e => AddAskGoodResponse(DataHelperEx.BytesToObject<RequestBuyGood>(e.bytesData, 0, e.bytesData.Length)));
        // The remove reply carries the removed ask's database id as its first text field rather
        // than as serialized bytes, so it is parsed to long and matched against nDBID.
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_REQUESTBUY_REMOVE, e => RemoveAskGoodResponse(Convert.ToInt64(e.fields[0])));
    }

    private const string AskGoodBtn = "AskGoodBtn";
    private const string AskGold = "AskGold";
    private const string seachGoodsClose = "seachGoodsClose";
    private const string seachGoodsDesc = "seachGoodsDesc";
    private const string ConfimSearch = "ConfimSearch";
    private const string MaxGoodNum = "MaxGoodNum";
    private const string MinusGoodNum = "MinusGoodNum";
    private const string AddGoodNum = "AddGoodNum";
    private const string askGoodsDesc = "askGoodsDesc";
    private const string askGoodsClose = "askGoodsClose";
    private const string research = "research";
    private const string ConfirmAsk = "ConfirmAsk";
    private const string SearchGoodsBak = "SearchGoodsBak";
    private const string askGoodsBak = "askGoodsBak";
    private const string GoodNumSprite = "GoodNumSprite";
    private const string askIcon = "askIcon";
    private const string AskGoodsBack = "AskGoodsBack";
    private const string AskDescripBak = "AskDescripBak";
    private const string askMum = "askMum";
    private const string noAskInfo = "noAskInfo";
    private const string goodName = "goodName";
    private const string GoodNum = "GoodNum";
    private const string AskSinglePrice = "AskSinglePrice";
    private const string AskTotalPrice = "AskTotalPrice";
    private const string sousuoshuoming2 = "sousuoshuoming2";
    private const string fee = "fee";
    private const string time24Toggle = "time24Toggle";
    private const string time12Toggle = "time12Toggle";
    private const string AskItem = "AskItem";
    private const string SearchGoods = "SearchGoods";
    private const string itemName = "itemName";
    private const string AskGoods = "AskGoods";
    private const string AskGoodName = "AskGoodName";
    private const string AskDescrip = "AskDescrip";
    private const string askTable = "askTable";
    private const string resultTable = "resultTable";
    private const string AskScrollView = "AskScrollView";
    private const string resulutView = "resulutView";

    private const int GOLD_TABLE_ID = 50200;      //铜币id
    public const int MAX_ASK_GOODS = 5;       //求购物品列表最大物品数量


    #region UI
    private TMButton m_AskGoodBtn;
    private TMButton m_AskGold;
    private TMButton m_seachGoodsClose;
    private TMButton m_seachGoodsDesc;
    private TMButton m_ConfimSearch;
    private TMButton m_MaxGoodNum;
    private TMButton m_MinusGoodNum;
    private TMButton m_AddGoodNum;
    private TMButton m_askGoodsDesc;
    private TMButton m_askGoodsClose;
    private TMButton m_research;
    private TMButton m_ConfirmAsk;

    /// <summary>
    /// 搜索物品界面
    /// </summary>
    private UISprite m_SearchGoodsBak;

    private UISprite m_askGoodsBak;

    private UISprite m_GoodNumSprite;

    private UISprite m_askIcon;

    private UISprite m_AskGoodsBack;

    private UISprite m_AskDescripBak;

    /// <summary>
    /// 求购的总数量
    /// </summary>
    private UILabel m_askMum;

    private UILabel m_noAskInfo;

    private UILabel m_goodName;

    private UILabel m_GoodNum;

    private UILabel m_AskSinglePrice;

    private UILabel m_AskTotalPrice;

    private UILabel m_sousuoshuoming2;

    /// <summary>
    /// 手续费
    /// </summary>
    private UILabel m_fee;

    private UIToggle m_time24Toggle;

    private UIToggle m_time12Toggle;

    private GameObject m_AskItem;

    private GameObject m_SearchGoods;

    private GameObject m_itemName;

    private GameObject m_AskGoods;

    private GameObject m_AskGoodName;

    private GameObject m_AskDescrip;

    private UITable m_askTable;

    private UITable m_resultTable;

    private UIScrollView m_AskScrollView;

    private UIScrollView m_resulutView;
    #endregion

    /// <summary>
    /// 求购的物品列表
    /// </summary>
    private List<RequestBuyGood> requestGoodList;

    private List<GoodVO> resultList = new List<GoodVO>();

    private List<UILabel> timeLabelList = new List<UILabel>();

    /// <summary>
    /// Item chosen in the ask dialog, set by OpenAskGoodDlg; the count buttons, keypad callbacks
    /// and processTotalPrcie read its ID and GridNum, so they rely on that dialog having been
    /// opened first.
    /// </summary>
    private GoodVO curGoodVO = null;

    //原来Int32类型上限2147483647，铜币超过怎么办，修改成long
    public long MAX_ASK_GOLD_NUM = 999999;   //铜币求购的上限

    /// <summary>
    /// The two fees and two durations are parsed from the QiuGou system parameter in
    /// InitializeComponent; the durations go into nTime of a new ask and the fees into the fee
    /// label.
    /// </summary>
    private int time12Fee = 0;

    private int time24Fee = 0;

    private int time12 = 0;

    private int time24 = 0;

    /// <summary>
    /// Lowest unit price the keypad accepts; singlePriceCallBack raises any smaller entry to it.
    /// </summary>
    private int MinCost = 0;

    DPSelectedItemEventHandler Callback;

    /// <summary>
    /// 用于检查列表中物品是否到时
    /// </summary>
    private float flipTime = 1f;


    /// <summary>
    /// Looks up the window registered for this type, and the as cast yields null if what is
    /// registered there is not this class.
    /// </summary>
    public static MyAskToBuyUILogic Instance
    {
        get { return GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Trade_MyAskToBuy) as MyAskToBuyUILogic; }
    }

    public MyAskToBuyUILogic()
    {

    }

    // override function

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_Trade_MyAskToBuy;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {

    }

    /// <summary>
    /// Binds the named widgets, asks the server for the role's list (the reply comes back through
    /// the observer set in RegisterSocketEvent), then reads config: QiuGou is split on commas into
    /// two entries shaped duration|fee, the first feeding time12 and time12Fee and the second
    /// time24 and time24Fee. MAX_ASK_GOLD_NUM is overwritten from config, and both sub-dialogs are
    /// wired.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_AskGoodBtn = GetTMButton(AskGoodBtn);
        m_AskGold = GetTMButton(AskGold);
        m_seachGoodsClose = GetTMButton(seachGoodsClose);
        m_seachGoodsDesc = GetTMButton(seachGoodsDesc);
        m_ConfimSearch = GetTMButton(ConfimSearch);
        m_MaxGoodNum = GetTMButton(MaxGoodNum);
        m_MinusGoodNum = GetTMButton(MinusGoodNum);
        m_AddGoodNum = GetTMButton(AddGoodNum);
        m_askGoodsDesc = GetTMButton(askGoodsDesc);
        m_askGoodsClose = GetTMButton(askGoodsClose);
        m_research = GetTMButton(research);
        m_ConfirmAsk = GetTMButton(ConfirmAsk);
        m_SearchGoodsBak = GetSprite(SearchGoodsBak);
        m_askGoodsBak = GetSprite(askGoodsBak);
        m_GoodNumSprite = GetSprite(GoodNumSprite);
        m_askIcon = GetSprite(askIcon);
        m_AskGoodsBack = GetSprite(AskGoodsBack);
        m_AskDescripBak = GetSprite(AskDescripBak);

        m_askMum = GetLabel(askMum);
        m_noAskInfo = GetLabel(noAskInfo);
        m_goodName = GetLabel(goodName);
        m_GoodNum = GetLabel(GoodNum);
        m_AskSinglePrice = GetLabel(AskSinglePrice);
        m_AskTotalPrice = GetLabel(AskTotalPrice);
        m_sousuoshuoming2 = GetLabel(sousuoshuoming2);
        m_fee = GetLabel(fee);

        m_time24Toggle = GetToggle(time24Toggle);
        m_time12Toggle = GetToggle(time12Toggle);

        m_AskItem = GetGameObject(AskItem);
        m_SearchGoods = GetGameObject(SearchGoods);
        m_itemName = GetGameObject(itemName);
        m_AskGoods = GetGameObject(AskGoods);
        m_AskGoodName = GetGameObject(AskGoodName);
        m_AskDescrip = GetGameObject(AskDescrip);

        m_askTable = GetTable(askTable);
        m_resultTable = GetTable(resultTable);

        m_AskScrollView = GetUIScrollView(AskScrollView);
        m_resulutView = GetUIScrollView(resulutView);


        GetMyAskToBuyData();
        m_AskGoodBtn.MouseLeftButtonUp = (obj) =>
        {
            OpenSearchDlg();
        };
        m_AskGold.MouseLeftButtonUp = (obj) =>
        {
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(GOLD_TABLE_ID);
            OpenAskGoodDlg(goodVO);
        };

        XmlNodeData xnd = XmlDataManager.GetXmlData("Config/SystemParams.Xml");
        string s = xnd.GetSystemParamStr("QiuGou");
        string[] str = s.Split(',');
        this.time12Fee = int.Parse(str[0].Split('|')[1]);
        this.time24Fee = int.Parse(str[1].Split('|')[1]);
        this.time12 = int.Parse(str[0].Split('|')[0]);
        this.time24 = int.Parse(str[1].Split('|')[0]);
        this.MinCost = xnd.GetSystemParamInt("MinCost");

        this.m_askMum.text = "0/" + MAX_ASK_GOODS;

        MAX_ASK_GOLD_NUM = ConfigSystemParam.GetSystemParamIntByName("JiaoYiHangJinBi");

        InitAskGoodDlgEvent();
        InitSearchDlgEvent();
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // Full-screen window; an already open instance is closed first, and BuyUILogic.isNewJiaoYi
        // picks which of the two layouts is loaded.
        if (this.isOpen())
        {
            this.Close();
        }
        base.Open();

        LoadUIByPath(BuyUILogic.isNewJiaoYi ? UIConst.UI_TRADE_MYASKTOBUY_PATHNew : UIConst.UI_TRADE_MYASKTOBUY_PATH);

        OpenForm();
    }

    public override void Close()
    {
        base.Close();
        timeLabelList.Clear();
    }

    //Logic

    public void InitAskGoodList(List<RequestBuyGood> list)
    {
        // A null or empty reply leaves an empty list, so later adds and the count label still
        // work, and it shows the no-asks notice.
        if (list == null || list.Count == 0)
        {
            this.requestGoodList = new List<RequestBuyGood>();
            this.m_noAskInfo.gameObject.SetActive(true);
        }
        else
        {
            this.m_noAskInfo.gameObject.SetActive(false);
            this.requestGoodList = list;
        }

        // The count includes every ask in the list, even ones whose rows are dropped below as
        // expired.
        this.m_askMum.text = this.requestGoodList.Count + "/" + MAX_ASK_GOODS;
        // Every row is destroyed and rebuilt, so this is the single refresh path for the
        // full-list, add and remove replies.
        NGUITools.DestroyGameObjectChild(this.m_askTable.gameObject);
        timeLabelList.Clear();
        for (int i = 0; i < this.requestGoodList.Count; i++)
        {
            GameObject goods = NGUITools.AddChild(this.m_askTable.gameObject, this.m_AskItem);
            goods.SetActive(true);
            // The row name is the index in requestGoodList; ProcessRemoveAskToBuy and Update parse
            // it back, so rows must match list order.
            goods.name = i.ToString();

            RequestBuyGood buyData = this.requestGoodList[i];
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(buyData.nGoodID);

            GoodIcon icon = TMUITool.NEW<GoodIcon>(string.Empty);
            GoodsData goodsData = new GoodsData();
            goodsData.GoodsID = goodVO.ID;
            // The icon count shows what is still wanted: nNumBuy minus the nCurNumBuy already
            // bought.
            goodsData.GCount = buyData.nNumBuy - buyData.nCurNumBuy;
            icon.goodsData = goodsData;
            icon.SetIconParent(goods.transform.Find("iconTrans"));
            icon.OnMouseButtonUp = (ev) =>
            {
                TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true);
            };

            goods.transform.Find("askItemName").GetComponent<UILabel>().text = goodVO.Title;
            // For the coin item the row shows the unit price as its amount, with an empty bar and
            // the text 0/1.
            if(goodVO.ID == GOLD_TABLE_ID)
            {
                goods.transform.Find("leftNum").GetComponent<UILabel>().text = buyData.nPricePerUnit.ToString();
                goods.transform.Find("askPt").GetComponent<UISlider>().value = 0.0f;
                goods.transform.Find("askPtLabel").GetComponent<UILabel>().text = 0 + "/" + 1;
            }
            else
            {
                // Other items show the remaining value and progress: nNumBuy 10, nCurNumBuy 4 and
                // nPricePerUnit 20 give 120, a bar at 0.4 and the text 4/10.
                goods.transform.Find("leftNum").GetComponent<UILabel>().text = ((buyData.nNumBuy - buyData.nCurNumBuy) * buyData.nPricePerUnit).ToString();
                goods.transform.Find("askPt").GetComponent<UISlider>().value = (float)buyData.nCurNumBuy / (float)buyData.nNumBuy;
                goods.transform.Find("askPtLabel").GetComponent<UILabel>().text = buyData.nCurNumBuy + "/" + buyData.nNumBuy;
            }


            UILabel uiLeftTime = goods.transform.Find("leftTime").GetComponent<UILabel>();
            
            // Rows whose time has run out are destroyed right away, but Unity only removes them at
            // the end of the frame, which is why the layout is redone once more a frame later.
            if (!(ProcessLeftTime(buyData, uiLeftTime)))
            {
                UnityEngine.Object.Destroy(goods);
            }

            goods.transform.Find("StopAsk").GetComponent<TMButton>().MouseLeftButtonUp = ProcessRemoveAskToBuy;
        }

        this.m_askTable.Reposition();
        this.m_AskScrollView.ResetPosition();

        StartCoroutine(this.ResPosition(), "MyAskToBuyUILogic.ResPosition", false);
    }

    /// <summary>
    /// Waits one frame so that rows destroyed this frame are gone before the table lays out and the
    /// scroll view resets.
    /// </summary>
    private IEnumerator ResPosition()
    {
        yield return 1;
        this.m_askTable.Reposition();
        this.m_AskScrollView.ResetPosition();
    }

    private void ProcessRemoveAskToBuy(GameObject go)
    {
        // The button's parent is the row, and the row's name holds its index in requestGoodList;
        // it is read at the press, as the rows may be built anew while the box is up.
        int index = int.Parse(go.transform.parent.name);
        RequestBuyGood buyData = this.requestGoodList[index];
        // The ask is captured at the press; confirming only sends the remove request, and the list
        // and rows change when the server's reply reaches RemoveAskGoodResponse.
        TMUITool.MessageBox(Localization.Get("STR_NINSHIFOUQUEDINGTING6130"), new UIEventListener.VoidDelegate(delegate(GameObject obj)
        {
            RemoveAskToBuyData(buyData);
        }), null, string.Empty, string.Empty, true, -1, null, null, true);
    }

    /// <summary>
    /// 秒对面板倒计时计时
    /// </summary>
    /// <param name="buyData"></param>
    /// <param name="label"></param>
    private bool ProcessLeftTime(RequestBuyGood buyData, UILabel label)
    {
        // Remaining seconds are nTime minus the seconds since nStartTime, using corrected local
        // time in milliseconds divided by 1000. Once that is zero or less the method returns false
        // without touching the label, and callers destroy the row.
        long currTime = GameEngine.Logic.Global.GetCorrectLocalTime() / 1000;
        int leftTime = buyData.nTime - (int)(currTime - buyData.nStartTime);
        if (leftTime <= 0)
        {
            return false;
        }
        leftTime = leftTime > 0 ? leftTime : 0;
        string str = string.Empty;
        // Formats the time as hours:minutes:seconds without zero padding: 3725 seconds gives 1,
        // then 125 / 60 = 2, then 125 - 120 = 5, so 1:2:5.
        int tm = leftTime / 3600;
        str += tm + ":";
        tm = (leftTime % 3600) / 60;
        str += tm + ":";
        tm = (leftTime % 3600) - tm * 60;
        str += tm;
        label.text = str;

        return true;
    }

    /// <summary>
    /// 添加求购搜索界面事件
    /// </summary>
    private void InitSearchDlgEvent()
    {
        // Clicking the backdrop or the close button hides the search panel.
        UIEventListener.Get(this.m_SearchGoodsBak.gameObject).onClick = delegate(GameObject obj)
        {
            this.m_SearchGoods.SetActive(false);
        };

        this.m_seachGoodsClose.MouseLeftButtonUp = delegate(GameObject obj)
        {
            this.m_SearchGoods.SetActive(false);
        };


        this.m_ConfimSearch.MouseLeftButtonUp = ShowSearchResult;
        // A click on the panel itself shows the hint text again and hides the result list.
        UIEventListener.Get(this.m_SearchGoods).onClick = delegate(GameObject obj)
        {
            this.m_sousuoshuoming2.gameObject.SetActive(true);
            this.m_resulutView.transform.parent.gameObject.SetActive(false);
        };
    }

    /// <summary>
    /// 打开搜索界面
    /// </summary>
    private void OpenSearchDlg()
    {
        // Each opening starts from a blank input, with the prompt text and hint shown and the
        // result list hidden.
        this.m_SearchGoods.SetActive(true);
        this.m_resulutView.transform.parent.gameObject.SetActive(false);
        this.m_goodName.text = Localization.Get("STR_SHURUWUPINMINGCHENG586");
        this.m_sousuoshuoming2.gameObject.SetActive(true);
        this.m_goodName.transform.parent.GetComponent<UIInput>().value = string.Empty;

    }

    /// <summary>
    ///  查询搜索结果
    /// </summary>
    /// <param name="obj"></param>
    private void ShowSearchResult(GameObject obj)
    {
        // The name is read from the label under the input; blank or whitespace-only text shows a
        // hint and stops.
        string goodName = this.m_goodName.text.Trim();
        if (goodName.Length == 0)
        {
            Super.HintMainText(Localization.Get("STR_WUPINMINGCHENGBUKE6131"), 0);
            return;
        }
        // Scans every item in config and keeps those whose Title contains the text as a
        // case-sensitive substring; the result list and the old rows are replaced on each search.
        DictionaryView<int, GoodVO>.Enumerator goodEnum = ConfigVO<GoodVO>.Instance.GetData().GetEnumerator();
        this.resultList = new List<GoodVO>();
        NGUITools.DestroyGameObjectChild(this.m_resultTable.gameObject);
        while (goodEnum.MoveNext())
        {
            GoodVO goodVO = goodEnum.Current.Value;
            if (goodVO.Title.Contains(goodName))
            {
                this.resultList.Add(goodVO);
            }
        }

        // With no match the panel keeps its previous state, although the old rows have already
        // been cleared.
        if (this.resultList.Count == 0)
        {
            Super.HintMainText(Localization.Get("STR_WEIZHAODAODUIYINGDE6132"), 0);
            return;
        }

        this.m_sousuoshuoming2.gameObject.SetActive(false);
        this.m_resulutView.transform.parent.gameObject.SetActive(true);
        for (int i = 0; i < resultList.Count; i++)
        {
            GameObject goods = NGUITools.AddChild(this.m_resultTable.gameObject, this.m_itemName);
            // The row name is its index in resultList; the click handler parses it back, hides
            // search and opens the ask dialog for that item.
            goods.name = i.ToString();
            goods.SetActive(true);
            goods.transform.GetComponent<UILabel>().text = resultList[i].Title;
            UIEventListener.Get(goods).onClick = delegate(GameObject o)
            {
                this.m_SearchGoods.SetActive(false);
                OpenAskGoodDlg(resultList[int.Parse(o.name)]);
            };
            goods.transform.SetParent(this.m_resultTable.transform);
        }
        this.m_resultTable.Reposition();
        this.m_resulutView.ResetPosition();
    }

    /// <summary>
    /// 添加求购物品页面事件
    /// </summary>
    private void InitAskGoodDlgEvent()
    {
        // The ask dialog is hidden after a confirm whether or not SendAskToBuyData sent anything.
        this.m_ConfirmAsk.MouseLeftButtonUp = (obj) =>
        {
            SendAskToBuyData();

            this.m_AskGoods.SetActive(false);
        };

        this.m_askGoodsDesc.MouseLeftButtonUp = (obj) =>
        {
            this.m_AskDescrip.SetActive(true);
        };

        UIEventListener.Get(this.m_AskDescripBak.gameObject).onClick = delegate(GameObject obj)
        {
            this.m_AskDescrip.SetActive(false);
        };

        UIEventListener.Get(this.m_askGoodsBak.gameObject).onClick = delegate(GameObject obj)
        {
            this.m_AskGoods.SetActive(false);
        };

        this.m_askGoodsClose.MouseLeftButtonUp = delegate(GameObject obj)
       {
           this.m_AskGoods.SetActive(false);
       };

        this.m_MinusGoodNum.MouseLeftButtonUp = delegate(GameObject obj)
        {
            // The count lives in the label text and is parsed back on each press; minus stops at
            // 1, plus stops at the item's GridNum, and each change recomputes the total.
            int goodCount = int.Parse(this.m_GoodNum.text);
            goodCount--;
            goodCount = goodCount >= 1 ? goodCount : 1;
            this.m_GoodNum.text = goodCount.ToString();
            processTotalPrcie();
        };


        this.m_AddGoodNum.MouseLeftButtonUp = delegate(GameObject obj)
        {
            int goodCount = int.Parse(this.m_GoodNum.text);
            goodCount++;
            goodCount = goodCount <= this.curGoodVO.GridNum ? goodCount : this.curGoodVO.GridNum;
            this.m_GoodNum.text = goodCount.ToString();
            processTotalPrcie();
        };

        // Max sets GridNum, or MAX_ASK_GOLD_NUM for the coin item, although OpenAskGoodDlg hides
        // this button for coin.
        this.m_MaxGoodNum.MouseLeftButtonUp = delegate(GameObject obj)
        {
            if (curGoodVO.ID == GOLD_TABLE_ID)
            {
                this.m_GoodNum.text = MAX_ASK_GOLD_NUM.ToString();
            }
            else
                this.m_GoodNum.text = this.curGoodVO.GridNum.ToString();
            processTotalPrcie();
        };

        UIEventListener.Get(this.m_GoodNumSprite.gameObject).onClick = delegate(GameObject obj)
        {
            // Typed counts come back through goodNumCallBack and typed prices through
            // singlePriceCallBack.
            TMTools.OpenNumberKeyBoard(goodNumCallBack, this.m_GoodNum);

        };

        UIEventListener.Get(this.m_AskSinglePrice.gameObject).onClick = delegate(GameObject obj)
        {
            DPSelectedItemEventHandler callback = singlePriceCallBack;
                
            TMTools.OpenNumberKeyBoard(callback, this.m_AskSinglePrice);
            
        };

        this.m_research.MouseLeftButtonUp = delegate(GameObject obj)
        {
            this.m_AskGoods.SetActive(false);
            OpenSearchDlg();
        };

      

        // The time toggles only swap the fee shown and the total; SendAskToBuyData reads which
        // toggle is on to pick the duration.
        this.m_time12Toggle.GetComponent<TMButton>().MouseLeftButtonUp = delegate(GameObject obj)
        {
            this.m_fee.text = this.time12Fee.ToString();
            processTotalPrcie();
        };

        this.m_time24Toggle.GetComponent<TMButton>().MouseLeftButtonUp = delegate(GameObject obj)
        {
            this.m_fee.text = this.time24Fee.ToString();
            processTotalPrcie();
        };


        UIEventListener.Get(this.m_askGoodsBak.gameObject).onClick = delegate(GameObject obj)
        {
            this.m_AskGoods.SetActive(true);
        };
    }

    private void goodNumCallBack(object sender, DPSelectedItemEventArgs args)
    {
        long goodCount = args.MyID; //--int类型传过来的ID不够用了 args.MyID
        // Clamps a keypad count to at least 1 and at most MAX_ASK_GOLD_NUM for coin or GridNum
        // otherwise: with GridNum 99, an entry of 150 becomes 99 and 0 becomes 1.
        goodCount = goodCount >= 1 ? goodCount : 1;
        if (curGoodVO.ID == GOLD_TABLE_ID)
        {
            goodCount = goodCount <= MAX_ASK_GOLD_NUM ? goodCount : MAX_ASK_GOLD_NUM;
        }
        else
            goodCount = goodCount <= this.curGoodVO.GridNum ? goodCount : this.curGoodVO.GridNum;
        this.m_GoodNum.text = goodCount.ToString();
        processTotalPrcie();
    }

    private void singlePriceCallBack(object sender, DPSelectedItemEventArgs args)
    {
        // The keypad id is cast down to int, then raised to MinCost if it is below it.
        int unitPrice = (int)args.MyID;
        unitPrice = unitPrice >= this.MinCost ? unitPrice : this.MinCost;
        this.m_AskSinglePrice.text = unitPrice.ToString();
        processTotalPrcie();
    }

    private void processTotalPrcie()
    {
        // The total is unit price times count plus fee, all read back from the labels, and the
        // count is ignored (treated as 1) for the coin item: price 10, count 3 and fee 5 give 35.
        long price = long.Parse(this.m_AskSinglePrice.text);
        long askCount = 1;
        if (curGoodVO.ID != GOLD_TABLE_ID)
        {
            askCount = long.Parse(this.m_GoodNum.text);
        }
        this.m_AskTotalPrice.text = (price * askCount + long.Parse(this.m_fee.text)).ToString();
    }

    private void OpenAskGoodDlg(GoodVO goodVO)
    {
        // Stores the item for the handlers, shows its icon (old icon children removed first) and
        // coloured name, and resets the count to 1, the unit price to 10 and the 12 option with
        // its fee before computing the total.
        this.curGoodVO = goodVO;
        this.m_AskGoods.SetActive(true);
        GoodIcon icon = TMUITool.NEW<GoodIcon>(string.Empty);
        GoodsData goodsData = new GoodsData();
        goodsData.GoodsID = goodVO.ID;
        icon.goodsData = goodsData;
        icon.OnMouseButtonUp = (ev) =>
        {
            TMTools.ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true);
        };
        this.m_AskGoodName.GetComponent<UILabel>().text = GameEngine.Logic.Global.GetColorStringForNGUIText(goodVO.GoodsColor, goodVO.Title);
        NGUITools.DestroyGameObjectChild(this.m_askIcon.gameObject);
        icon.SetIconParent(this.m_askIcon.transform);
        this.m_GoodNum.text = "1";

        // Equipment and items with GridNum 1 cannot change their count, so all three count buttons
        // are disabled; the max button is also hidden for the coin item.
        if (GoodsManager.IsEquip(goodVO) || goodVO.GridNum == 1)
        {
            this.m_MinusGoodNum.isEnabled = false;
            this.m_AddGoodNum.isEnabled = false;
            this.m_MaxGoodNum.isEnabled = false;
        }
        else
        {
            this.m_MinusGoodNum.isEnabled = true;
            this.m_AddGoodNum.isEnabled = true;
            this.m_MaxGoodNum.isEnabled = true;
        }
        if (goodVO.ID == GOLD_TABLE_ID)
        {
            this.m_MaxGoodNum.gameObject.SetActive(false);
        }
        else
        {
            this.m_MaxGoodNum.gameObject.SetActive(true);
        }
        this.m_time12Toggle.startsActive = true;
        this.m_AskSinglePrice.text = "10";
        this.m_AskTotalPrice.text = "10";
        this.m_time12Toggle.value = true;
        this.m_fee.text = this.time12Fee.ToString();
        processTotalPrcie();
    }

    public override void Update(float deltaTime)
    {
        // Runs the expiry check about once a second: flipTime counts down by deltaTime and is
        // reset to 1 each time it reaches zero.
        this.flipTime -= deltaTime;
        if (flipTime > 0)
        {
            return;
        }
        this.flipTime = 1f;

        bool reposition = false;

        for (int i = 0; i < this.m_askTable.transform.childCount; i++)
        {
            Transform child = this.m_askTable.transform.GetChild(i);

            // Each row's name maps back to its ask in requestGoodList; expired rows are destroyed
            // and the table is laid out again a frame later.
            int index = int.Parse(child.gameObject.name);
            RequestBuyGood buyData = this.requestGoodList[index];

            if (buyData != null && null != child && !(ProcessLeftTime(buyData, child.Find("leftTime").GetComponent<UILabel>())))
            {
                UnityEngine.Object.Destroy(child.gameObject);

                reposition = true;
            }
        }

        if (reposition)
            this.m_askTable.StartCoroutine(RefreshTable());
    }

    /// <summary>
    /// 刷新滚动界面
    /// </summary>
    /// <returns></returns>
    private IEnumerator RefreshTable()
    {
        // Waits one frame so the destroyed rows are gone before the layout is redone.
        yield return 1;

        this.m_askTable.Reposition();
        this.m_AskScrollView.ResetPosition();
    }

    #region C2S Meesage

    /// <summary>
    /// 获取自己的求购列表
    /// </summary>
    public static void GetMyAskToBuyData()
    {
        // Called from InitializeComponent; the reply arrives as CMD_SPR_REQUESTBUY_MYGOODLIST and
        // the observer passes it to InitAskGoodList.
        CMD_SPR_REQUESTBUY_MYGOODLIST_C2S c2s = new CMD_SPR_REQUESTBUY_MYGOODLIST_C2S();
        c2s.nRoleID = GameEngine.Logic.Global.Data.RoleID;
        GameUIFrameLogic.GetInstance().SendMessage(GameEngine.Network.TCPGameServerCmds.CMD_SPR_REQUESTBUY_MYGOODLIST, DataHelperEx.ObjectToBytes<CMD_SPR_REQUESTBUY_MYGOODLIST_C2S>(c2s));
    }

    /// <summary>
    /// 发送添加求购物品请求
    /// </summary>
    private void SendAskToBuyData()
    {
        if (curGoodVO == null)
        {
            return;
        }
        // The total, fee included, is checked against the role's UserMoney, and nothing is sent if
        // it is higher; the local list changes only when the add reply arrives.
        long m_AskTotalPriceNum = long.Parse(m_AskTotalPrice.text);
        if (m_AskTotalPriceNum > GameEngine.Logic.Global.Data.roleData.UserMoney)
        {
            Super.HintMainText(Localization.Get("STR_ZUANSHIBUZUQINGCHONG6133"));
            return;
        }
        CMD_SPR_REQUESTBUY_ADDGOOD_C2S c2s = new CMD_SPR_REQUESTBUY_ADDGOOD_C2S();
        RequestBuyGood requestGood = new RequestBuyGood();
        requestGood.nGoodID = curGoodVO.ID;
        requestGood.nNumBuy = int.Parse(m_GoodNum.text);
        requestGood.nPricePerUnit = int.Parse(m_AskSinglePrice.text);
        // The duration comes from whichever toggle is on, and all other values are parsed back
        // from the dialog labels.
        requestGood.nTime = m_time12Toggle.value ? time12 : time24;
        c2s.requestBuyGood = requestGood;
        GameUIFrameLogic.GetInstance().SendMessage(GameEngine.Network.TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD, DataHelperEx.ObjectToBytes<CMD_SPR_REQUESTBUY_ADDGOOD_C2S>(c2s));
    }

    /// <summary>
    /// 移除求购物品
    /// </summary>
    /// <param name="buyData"></param>
    private void RemoveAskToBuyData(RequestBuyGood buyData)
    {
        CMD_SPR_REQUESTBUY_REMOVE_C2S c2s = new CMD_SPR_REQUESTBUY_REMOVE_C2S();
        // Only the database id of the ask is sent.
        c2s.nDBID = buyData.nDBID;
        GameUIFrameLogic.GetInstance().SendMessage(GameEngine.Network.TCPGameServerCmds.CMD_SPR_REQUESTBUY_REMOVE, DataHelperEx.ObjectToBytes<CMD_SPR_REQUESTBUY_REMOVE_C2S>(c2s));
    }

    #endregion

    #region S2C Message

    /// <summary>
    /// 添加求购物品结果返回
    /// </summary>
    /// <returns></returns>
    public void AddAskGoodResponse(RequestBuyGood buyData)
    {
        // Appends the ask the server returned and rebuilds all rows; a null list is first replaced
        // with an empty one.
        if (this.requestGoodList == null)
        {
            this.requestGoodList = new List<RequestBuyGood>();
        }
        this.requestGoodList.Add(buyData);
        InitAskGoodList(this.requestGoodList);
    }

    /// <summary>
    /// 移除求购物品结果响应
    /// </summary>
    /// <param name="nDBID"></param>
    public void RemoveAskGoodResponse(long nDBID)
    {
        if (this.requestGoodList == null)
        {
            this.requestGoodList = new List<RequestBuyGood>();
        }

        // Removes the first ask with a matching nDBID; an unknown id leaves the list unchanged,
        // and the rows are rebuilt either way.
        for (int i = 0; i < this.requestGoodList.Count; i++)
        {
            RequestBuyGood buyData = this.requestGoodList[i];
            if (buyData.nDBID == nDBID)
            {
                this.requestGoodList.Remove(buyData);
                break;
            }
        }
        InitAskGoodList(this.requestGoodList);
    }

    #endregion
}
