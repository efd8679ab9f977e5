/*
 * Shows a sell dialog for one buy request. InitSellDlg fills the icon, name and prices from a
 * RequestBuyGood, and the buttons, backdrop and number keyboard then change the count and hide the
 * panel. The count and unit price live only as label text, and each change parses them back and
 * recomputes the after-tax total in ProcessTotalPrice. GO checks that the player holds enough and
 * sends the sale message. InitSellDlg and the handlers rely on widgets cached by
 * InitializeComponent.
 */
using System;
using UnityEngine;
using System.Xml;

using Server.Data;

using AldaRix.GameFramework;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;

public class SellGoodTipsUILogic : SelroRel
{
    private const string MinusGoodNum = "MinusGoodNum";
    private const string AddGoodNum = "AddGoodNum";
    private const string MaxNum = "MaxNum";
    private const string GOSell = "GOSell";
    private const string CloseSellGood = "CloseSellGood";
    private const string sellblackBg = "sellblackBg";
    private const string GoodNum = "GoodNum";
    private const string totalPrice = "totalPrice";
    private const string singlePrice = "singlePrice";

    private const string goodText1 = "goodText1";
    private const string goodText2 = "goodText2";
    private const string goodDescription = "goodDescription";
    private const string goodName = "goodName";
    private const string SellGood = "SellGood";
    private const string goodTrans = "goodTrans";

    /// <summary>
    /// Goods ID that gets special handling: its count is fixed at the full nNumBuy, the steppers
    /// are disabled, and the sale is checked against roleData.YinLiang instead of inventory.
    /// </summary>
    private const int GOLD_TABLE_ID = 50200;


    private TMButton m_MinusGoodNum;
    private TMButton m_AddGoodNum;
    private TMButton m_MaxNum;
    private TMButton m_GOSell;
    private TMButton m_CloseSellGood;

    private UISprite m_sellblackBg;
    private UILabel m_GoodNum;
    private UILabel m_totalPrice;
    private UILabel m_singlePrice;
    private UILabel m_goodText1;
    private UILabel m_goodText2;
    private UILabel m_goodDescription;
    private UILabel m_goodName;
    private GameObject m_SellGood;
    private GameObject m_goodTrans;

    public RequestBuyGood curBuyData;

    /// <summary>
    /// Tax fraction taken from the second comma-separated field of the JiaoYiShui system parameter
    /// and multiplied against the pre-tax total.
    /// </summary>
    private float tex;

    /// <summary>
    /// Resolves the window registered for this type; the `as` cast gives null if that registration
    /// is not a SellGoodTipsUILogic.
    /// </summary>
    public static SellGoodTipsUILogic Instance
    {
        get
        {
            return GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Trade_SellGoodsTips) as SellGoodTipsUILogic;
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_Trade_SellGoodsTips;
    }

    #region override
    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    /// <summary>
    /// Besides caching widgets and wiring events, parses the tax rate once, so a parameter without
    /// a comma or with a non-numeric second field throws here.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_MinusGoodNum = GetTMButton(MinusGoodNum);
        m_AddGoodNum = GetTMButton(AddGoodNum);
        m_MaxNum = GetTMButton(MaxNum);
        m_GOSell = GetTMButton(GOSell);
        m_CloseSellGood = GetTMButton(CloseSellGood);
        m_sellblackBg = GetSprite(sellblackBg);
        m_GoodNum = GetLabel(GoodNum);
        m_totalPrice = GetLabel(totalPrice);
        m_singlePrice = GetLabel(singlePrice);
        m_goodText1 = GetLabel(goodText1);
        m_goodText2 = GetLabel(goodText2);
        m_goodDescription = GetLabel(goodDescription);
        m_goodName = GetLabel(goodName);
        m_SellGood = GetGameObject(SellGood);
        m_goodTrans = GetGameObject(goodTrans);
        InitEvent();
        XmlNodeData config = XmlDataManager.GetXmlData("Config/SystemParams.Xml");
        tex = float.Parse(config.GetSystemParamStr("JiaoYiShui").Split(',')[1]) ;
    }

    #endregion

    public override void Open()
    {
        // Closes an already open instance first so the layout is reloaded from its path.
        if (isOpen())
        {
            Close();
        }

        base.Open();

        m_bIsFullScreenUI = false;
        LoadUIByPath(UIConst.UI_TRADE_ASKTOBUY_SellTips_PATH);
        OpenForm();
    }

    void InitEvent()
    {
        m_MinusGoodNum.MouseLeftButtonUp = delegate(GameObject obj)
        {
            int sellCount = int.Parse(m_GoodNum.text);

            sellCount--;
            // Floors the count at 1, so pressing minus at 1 leaves it at 1.
            sellCount = sellCount >= 1 ? sellCount : 1;

            m_GoodNum.text = sellCount.ToString();

            ProcessTotalPrice();
        };

        m_AddGoodNum.MouseLeftButtonUp = delegate(GameObject obj)
        {
            // Remaining quantity of the request, e.g. nNumBuy 10 with nCurNumBuy 7 gives 3;
            // pressing plus at 3 stays at 3.
            int MaxGoodNum = curBuyData.nNumBuy - curBuyData.nCurNumBuy;
            int sellCount = int.Parse(m_GoodNum.text);

            sellCount++;
            sellCount = sellCount <= MaxGoodNum ? sellCount : MaxGoodNum;

            m_GoodNum.text = sellCount.ToString();

            ProcessTotalPrice();
        };

        m_MaxNum.MouseLeftButtonUp = delegate(GameObject obj)
        {
            // For gold the count stays at nNumBuy and only the total is refreshed.
            if (curBuyData.nGoodID != GOLD_TABLE_ID)
            {
                int MaxGoodNum = curBuyData.nNumBuy - curBuyData.nCurNumBuy;
                m_GoodNum.text = MaxGoodNum.ToString();
            }

            ProcessTotalPrice();
        };

        m_CloseSellGood.MouseLeftButtonUp = delegate(GameObject obj)
        {
            m_SellGood.SetActive(false);
        };

        // Clicking the backdrop hides the sell panel the same way as the close button; the window
        // itself stays open.
        UIEventListener.Get(m_sellblackBg.gameObject).onClick = delegate(GameObject obj)
        {
            m_SellGood.SetActive(false);
        };

        UIEventListener.Get(m_GoodNum.gameObject).onClick = delegate(GameObject obj)
            {
                if (curBuyData.nGoodID == GOLD_TABLE_ID)
                {
                    return;
                }

                // The chosen number comes back through goodNumCallBack, which clamps it.
                TMTools.OpenNumberKeyBoard(goodNumCallBack, m_GoodNum, curBuyData.nNumBuy - curBuyData.nNumBuy, null);
            };

        // The panel is hidden even when SendSellReq returns early after showing a shortage hint.
        m_GOSell.MouseLeftButtonUp = delegate(GameObject obj)
            {
                SendSellReq();
                m_SellGood.SetActive(false);
            };
    }

    void goodNumCallBack(object sender, DPSelectedItemEventArgs args)
    {
        if (curBuyData.nGoodID == GOLD_TABLE_ID)
        {
            return;
        }

        int MaxGoodNum = curBuyData.nNumBuy - curBuyData.nCurNumBuy;
        int sellCount = (int)args.MyID;

        // Clamps to 1 first and then to the remaining quantity, so when nothing remains the upper
        // bound wins and the count can end below 1.
        sellCount = sellCount >= 1 ? sellCount : 1;
        sellCount = sellCount <= MaxGoodNum ? sellCount : MaxGoodNum;

        m_GoodNum.text = sellCount.ToString();

        ProcessTotalPrice();
    }

    void ProcessTotalPrice()
    {
        int sellCount = int.Parse(m_GoodNum.text);
        int singlePrice = int.Parse(m_singlePrice.text);
        int original_totalprice = singlePrice * sellCount;
        // Tax is truncated and at least 1: unit 100 and count 3 give 300, and 300 × 0.05 = 15, so
        // the total is 285; unit 10 and count 1 give 0.5, which becomes 1, so the total is 9.
        int tex1 = (int)((int)original_totalprice *  tex);
        tex1 = tex1 >= 1 ? tex1 : 1;

        m_totalPrice.text = (original_totalprice - tex1).ToString();
    }

    /// <summary>
    /// A null request leaves the panel and the previous curBuyData unchanged.
    /// </summary>
    public void InitSellDlg(RequestBuyGood buyData)
    {
        if (buyData == null)
        {
            return;
        }

        m_SellGood.SetActive(true);
        curBuyData = buyData;

        // Removes the previous icon so opening the dialog again does not stack icons under
        // goodTrans.
        NGUITools.DestroyGameObjectChild(m_goodTrans);

        GoodIcon goodIcon = TMUITool.NEW<GoodIcon>();
        GoodsData goodsData = new GoodsData();
        goodsData.GoodsID = buyData.nGoodID;
        goodIcon.goodsData = goodsData;
        goodIcon.SetIconParent(m_goodTrans.transform);

        GoodVO itemData = ConfigVO<GoodVO>.Instance.GetData(buyData.nGoodID);
        SellUILogic.ShowGoodInfo(itemData, m_goodText1, m_goodText2);

        m_goodName.text = Global.GetColorStringForNGUIText(itemData.GoodsColor, itemData.Title);
        m_goodName.transform.parent.GetComponent<UISprite>().spriteName = GoodsManager.GetSpriteTitleBak(itemData);

        // Equipment, goods whose GridNum is 1, and gold cannot be stepped, so their count stays at
        // the value set below.
        if (GoodsManager.IsEquip(itemData) || itemData.GridNum == 1 || itemData.ID == GOLD_TABLE_ID)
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

        if (curBuyData.nGoodID == GOLD_TABLE_ID)
        {
            m_GoodNum.text = curBuyData.nNumBuy.ToString();
        }
        else
        {
            m_GoodNum.text = "1";
        }

        m_singlePrice.text = buyData.nPricePerUnit.ToString();

        // This provisional total is replaced by the ProcessTotalPrice call below.
        m_totalPrice.text = curBuyData.nPricePerUnit.ToString();

        ProcessTotalPrice();
    }

    void SendSellReq()
    {
        int sellCount = int.Parse(m_GoodNum.text);
        int GoodNum;

        // On a shortage a hint is shown and no message is sent; gold compares nNumBuy with the
        // role's YinLiang, and other goods compare the unbound count held against the chosen
        // count.
        if (curBuyData.nGoodID == GOLD_TABLE_ID)
        {
            if (curBuyData.nNumBuy > Global.Data.roleData.YinLiang)
            {
                Super.HintMainText(Localization.Get("STR_JINBIBUZUWUFA6114"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
        }
        else
        {
            GoodNum = GoodsManager.GetTotalUnBindingGoodsCountByID(curBuyData.nGoodID);
            if (GoodNum < sellCount)
            {
                Super.HintMainText(ConfigVO<GoodVO>.Instance.GetData(curBuyData.nGoodID).Title
                    + Localization.Get("STR_GESHUBUZUWUFA6115"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
        }

        // The server identifies the buy request by nDBID and receives the count parsed from the
        // label.
        CMD_SPR_REQUESTBUY_SALEGOOD_C2S msg = new CMD_SPR_REQUESTBUY_SALEGOOD_C2S();
        msg.nCount = sellCount;
        msg.nDBID = curBuyData.nDBID;

        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD, DataHelperEx.ObjectToBytes(msg));
    }
}
