/*
 * Drives a trade sell screen: a grid of the player's own on-sale goods, a listing dialog for an
 * item or for coins with quantity and price steppers, a take-down dialog, and a reference list of
 * other sellers' offers. Open loads the layout. InitializeComponent then looks up every widget by
 * name, and the Show methods and button handlers depend on those fields. ShowSellDlg and
 * ShowSellOutDlg store the chosen goods in curGoodData, which the later handlers read.
 * CalcReferencePrice stores referenceNum, which sets how far one press of the price buttons moves
 * the price.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.UIEngine;

using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using Server.Data;

public class SellUILogic : SelroRel
{
    /// <summary>
    /// Lowest price the dialog accepts from the keyboard or the price buttons, and the price it
    /// resets to when a dialog opens.
    /// </summary>
    private int MIN_PRICE = 2;
    private const string SellGold = "SellGold";
    //物品出售
    private const string Repack = "Repack";
    private const string MinusGoodNum = "MinusGoodNum";
    private const string MinusGoodPrice = "MinusGoodPrice";
    private const string AddGoodPrice = "AddGoodPrice";
    private const string AddGoodNum = "AddGoodNum";
    private const string MaxGoodNum = "MaxGoodNum";
    private const string GOSell = "GOSell";
    private const string CloseSellGood = "CloseSellGood";
    private const string CloseSellOut = "CloseSellOut";
    private const string GoldToggle = "GoldToggle";
    private const string DiamodToggle = "DiamodToggle";
    
    private const string GOSellOut = "GOSellOut";

    private const string GoodNumSprite = "GoodNumSprite";
    private const string PriceNumSprite = "PriceNumSprite";
    private const string SellOutSprite = "SellOutSprite";

    private const string sellblackBg = "sellblackBg";
    private const string sellOutBlackBg = "sellOutBlackBg";

    private const string GoodNum = "GoodNum";
    private const string PriceNum = "PriceNum";
    private const string goodText1 = "goodText1";
    private const string goodText2 = "goodText2";
    private const string goodDescription = "goodDescription";
    private const string goodName = "goodName";

    private const string SelloutGoodName = "SelloutGoodName";
    private const string sellOutText1 = "sellOutText1";
    private const string sellOutText2 = "sellOutText2";
    private const string SelloutDescription = "SelloutDescription";
    private const string SellOutNum = "SellOutNum";
    
    private const string noCankao = "noCankao";

    private const string item = "item";

    private const string SellGood = "SellGood";
    private const string SellOutGood = "SellOutGood";
    private const string goodTrans = "goodTrans";
    private const string BagTrans = "BagTrans";
    private const string sellGoodTrans = "sellGoodTrans";
    private const string OtherPlayerPrice = "OtherPlayerPrice";
    private const string SellTable = "SellTable";
    private const string Reference = "Reference";
    private const string SellList = "SellList";
    private const string ReferenceList = "ReferenceList";

    /// <summary>
    /// Goods shown in whichever dialog opened last; the stepper, sell, take-down and reference
    /// handlers all read it without a null check.
    /// </summary>
    GoodsData curGoodData = null;
    /// <summary>
    /// True while the dialog lists coins rather than an item; it picks the sell command and which
    /// checks CheckCanAddGoods applies.
    /// </summary>
    bool isSellGold = false;
    /// <summary>
    /// Sum of three per-unit reference prices from CalcReferencePrice (1 when there are too few
    /// offers); scales the price button step.
    /// </summary>
    int referenceNum;

    /// <summary>
    /// Slot count from the "ShangJiaNumber" system parameter; ShowSellingList pads the grid with
    /// empty slots up to this many.
    /// </summary>
    int shangJiaNumber = 0;

    TMButton m_Repack = null;
    TMButton m_MinusGoodNum = null;
    TMButton m_MinusGoodPrice = null;
    TMButton m_AddGoodPrice = null;
    TMButton m_AddGoodNum = null;
    TMButton m_MaxGoodNum = null;
    TMButton m_GOSell = null;
    TMButton m_CloseSellGood = null;
    TMButton m_CloseSellOut = null;
    TMButton m_GoldToggle = null;
    TMButton m_DiamodToggle = null;
    TMButton m_GOSellOut = null;

    UISprite m_GoodNumSprite = null;
    UISprite m_PriceNumSprite = null;
    UISprite m_SellOutSprite = null;

    UISprite m_sellblackBg = null;
    UISprite m_sellOutBlackBg = null;

    UILabel m_GoodNum = null;
    UILabel m_PriceNum = null;
    UILabel m_goodText1 = null;
    UILabel m_goodText2 = null;
    UILabel m_goodDescription = null;
    UILabel m_goodName = null;
    UILabel m_SelloutGoodName = null;
    UILabel m_sellOutText1 = null;
    UILabel m_sellOutText2 = null;
    UILabel m_SelloutDescription = null;
    UILabel m_SellOutNum = null;
    UILabel m_noCankao = null;

    GameObject m_item = null;
    GameObject m_SellGood = null;
    GameObject m_SellOutGood = null;
    GameObject m_goodTrans = null;
    GameObject m_BagTrans = null;
    GameObject m_sellGoodTrans = null;
    GameObject m_OtherPlayerPrice = null;
    UITable m_SellTable = null;
    UITable m_Reference = null;
    UIScrollView m_SellList = null;
    UIScrollView m_ReferenceList = null;

    /// <summary>
    /// Resolves each widget by its layout name, reads the slot count, attaches the shared backpack
    /// when the new layout is in use, then calls SpriteSelfSaleGoodsList2. If a name is missing
    /// from the layout, the matching field stays unusable and any handler that touches it fails.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_Repack = GetTMButton(Repack);
        m_MinusGoodNum = GetTMButton(MinusGoodNum);
        m_MinusGoodPrice = GetTMButton(MinusGoodPrice);
        m_AddGoodPrice = GetTMButton(AddGoodPrice);
        m_AddGoodNum = GetTMButton(AddGoodNum);
        m_MaxGoodNum = GetTMButton(MaxGoodNum);
        m_GOSell = GetTMButton(GOSell);
        m_CloseSellGood = GetTMButton(CloseSellGood);
        m_CloseSellOut = GetTMButton(CloseSellOut);
        m_GoldToggle = GetTMButton(GoldToggle);
        m_DiamodToggle = GetTMButton(DiamodToggle);
        m_GOSellOut = GetTMButton(GOSellOut);

        m_GoodNumSprite = GetSprite(GoodNumSprite);
        m_PriceNumSprite = GetSprite(PriceNumSprite);
        m_SellOutSprite = GetSprite(SellOutSprite);

        m_sellblackBg = GetSprite(sellblackBg);
        m_sellOutBlackBg = GetSprite(sellOutBlackBg);

        m_GoodNum = GetLabel(GoodNum);
        m_PriceNum = GetLabel(PriceNum);
        m_goodText1 = GetLabel(goodText1);
        m_goodText2 = GetLabel(goodText2);
        m_goodDescription = GetLabel(goodDescription);
        m_goodName = GetLabel(goodName);

        m_SelloutGoodName = GetLabel(SelloutGoodName);
        m_sellOutText1 = GetLabel(sellOutText1);
        m_sellOutText2 = GetLabel(sellOutText2);
        m_SelloutDescription = GetLabel(SelloutDescription);
        m_SellOutNum = GetLabel(SellOutNum);
        m_noCankao = GetLabel(noCankao);

        m_item = GetGameObject(item);
        m_SellGood = GetGameObject(SellGood);
        m_SellOutGood = GetGameObject(SellOutGood);
        m_goodTrans = GetGameObject(goodTrans);
        m_BagTrans = GetGameObject(BagTrans);
        m_sellGoodTrans = GetGameObject(sellGoodTrans);
        m_OtherPlayerPrice = GetGameObject(OtherPlayerPrice);
        m_SellTable = GetTable(SellTable);
        m_Reference = GetTable(Reference);
        m_SellList = GetUIScrollView(SellList);
        m_ReferenceList = GetUIScrollView(ReferenceList);

        m_Repack.MouseLeftButtonUp = (GameObject obj) =>
        {
        };

        shangJiaNumber = ConfigSystemParam.GetSystemParamIntNumByName("ShangJiaNumber");

        InitBackPackUI();

        GameInstance.Game.SpriteSelfSaleGoodsList2();
    }

    /// <summary>
    /// Looks up the registered window of the sell type; the as-cast gives null when nothing of this
    /// class is registered under it.
    /// </summary>
    public static SellUILogic Instance
    {
        get
        {
            return GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Trade_Sell) as SellUILogic;
        }
    }

///////////////////////////////////////////interface///////////////////////////////
public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_Trade_Sell;
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {
    }
    /// <summary>
    /// Also closes the shared backpack so it does not outlive this screen.
    /// </summary>
    public override void Close()
    {
        base.Close();

        if (CommonBackPackUILogic.CommonBackInstance != null)
        {
            CommonBackPackUILogic.CommonBackInstance.Close();
        }
    }


////////////////////////////////////////////////////////////////////////////


    //////////////////////////////////////////所在的画布///////////////////////////
    private void InitBackPackUI()
    {
        // Only the new trade layout hosts the common backpack; it goes inside the first UIPanel
        // under BagTrans, and the method gives up if there is none.
        if (BuyUILogic.isNewJiaoYi == true)
        {
            UIPanel pan = m_BagTrans.gameObject.GetComponentInChildren<UIPanel>();
            if (pan == null)
            {
                return;
            }
            TMUITool.AddCommonBackPack(pan, new Vector3(0, 0, 0), AldaRix.GameEngine.Logic.BaoGuoMode.BackPack);

            CommonBackPackUILogic commonBackpak = CommonBackPackUILogic.CommonBackInstance;
            if (commonBackpak != null)
            {
                // Switches the just-added backpack to stall mode after creation, since
                // AddCommonBackPack creates it in plain backpack mode.
                commonBackpak.iBaoGuoMode = AldaRix.GameEngine.Logic.BaoGuoMode.StallNewState;
            }
        }
    }

    /// <summary>
    /// Rebuilds the own-sales grid from scratch: one filled slot per entry in SaleGoodsDataList,
    /// named by its index, then empty slots up to shangJiaNumber. For example, 3 entries with
    /// shangJiaNumber 16 give 3 filled and 13 empty slots; if the list holds more than
    /// shangJiaNumber, no empty slots are added.
    /// </summary>
    public void ShowSellingList()
    {
        NGUITools.DestroyGameObjectChild(m_SellTable.gameObject);

        if (Global.Data.SaleGoodsDataList != null)
        {

            for (int i = 0; i < Global.Data.SaleGoodsDataList.Count; i++)
            {
                var data = Global.Data.SaleGoodsDataList[i];
                GameObject go = AddGoodIcon(data, m_SellTable.gameObject);
                go.name = i.ToString();
                // Each click handler captures its own data and go, so it finds the icon child
                // named by that entry's GoodsID and shows the on-sale tip.
                UIEventListener.Get(go).onClick = (GameObject obj) =>
                {
                    Transform goodTrans = go.transform.FindChild("goods/" + data.GoodsID.ToString());
                    if (goodTrans != null)
                    {
                        GoodsIcon goodIcon = goodTrans.GetComponent<GoodsIcon>();
                        if (goodIcon != null)
                        {
                            TMTools.ShowTip(goodIcon, TipTypes.GoodsText, GoodsOwnerTypes.SelfOnSale, goodIcon.goodsData, true, null, true, true);
                        }
                    }
                };
            }
            for (int i = 0; i < shangJiaNumber - Global.Data.SaleGoodsDataList.Count; i++)
            {
                GameObject go = AddGoodIcon(null, m_SellTable.gameObject);
            }
        }
        else
        {
            // With no sale list at all, the grid falls back to a fixed 16 empty slots instead of
            // shangJiaNumber.
            for (int i = 0; i < 16; i++)
            {
                GameObject go = AddGoodIcon(null, m_SellTable.gameObject);
            }
        }
        // Reposition lays the new children out, and ResetPosition scrolls the list back to its
        // start.
        m_SellTable.Reposition();
        m_SellList.ResetPosition();
    }

    /// <summary>
    /// Clones the template m_item under parentGO. Null data turns on the "nogoods" child. Otherwise
    /// it fills the "goods" child with an icon, a quality-colored title and a price. The price
    /// shows the "Gold" sprite when SaleMoney1 is positive, else "Zuanshi" when SaleYuanBao is
    /// positive; with neither, the template's sprite and price text stay unchanged.
    /// </summary>
    GameObject AddGoodIcon(GoodsData goodsData, GameObject parentGO)
    {
        GameObject go = NGUITools.AddChild(parentGO, m_item);
        go.SetActive(true);

        if (goodsData == null)
        {
            go.transform.Find("nogoods").gameObject.SetActive(true);
        }
        else
        {
            Transform goodTrans = go.transform.Find("goods");
            goodTrans.gameObject.SetActive(true);
            // Shifts the filled layout 20 units left of its template position; this happens on
            // every clone, so it never accumulates.
            goodTrans.localPosition = new Vector3(goodTrans.localPosition.x - 20.0f, goodTrans.localPosition.y, goodTrans.localPosition.z);

            GoodsIcon goodsIcon = GoodIconManager.GetGoodsIcon();
            goodsIcon.gameObject.name = goodsData.GoodsID.ToString();
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);

            // The tip handler is only attached when the config row exists, but the title code
            // further down reads the config row again and has no null guard.
            if (goodVO != null)
            {
                goodsIcon.goodsData = goodsData;
                goodsIcon.OnMouseButtonUp = (GameObject s) =>
                    {
                        TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SelfOnSale, goodsIcon.goodsData, true, null, true, true);
                    };
            }
            goodsIcon.SetIconParent(goodTrans);
            UISprite goodIcon = goodTrans.Find("goodsIcon").GetComponent<UISprite>();
            GoodVO tempGoodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
            goodTrans.Find("goodsname").GetComponent<UILabel>().text = string.Format("[{0}]{1}[-]",
                GoodsManager.GetGoodsQualityColor(tempGoodVO.GoodsQuality), tempGoodVO.Title);
            UILabel price = goodIcon.transform.Find("price").GetComponent<UILabel>();
            if (goodsData.SaleMoney1 > 0)
            {
                goodIcon.spriteName = "Gold";
                price.text = goodsData.SaleMoney1.ToString();
            }
            else if (goodsData.SaleYuanBao > 0)
            {
                goodIcon.spriteName = "Zuanshi";
                price.text = goodsData.SaleYuanBao.ToString();
            }


        }


        return go;
    }

    /// <summary>
    /// Wires the listing dialog: the number labels open a keyboard whose callbacks clamp the value,
    /// the steppers adjust the labels, and the sell button validates, sends and then hides the
    /// dialog.
    /// </summary>
    private void InitSellDlgEvent()
    {
        UIEventListener.Get(m_GoodNumSprite.gameObject).onClick = (GameObject obj) =>
        {
            TMTools.OpenNumberKeyBoard(totalNumCallBack, m_GoodNum, -1, null, new Vector3(), true, false, false);
        };
        UIEventListener.Get(m_PriceNumSprite.gameObject).onClick = (GameObject obj) =>
          {
              TMTools.OpenNumberKeyBoard(totalPriceCallBack, m_PriceNum, -1, null, new Vector3(), true, false, false);
          };

        m_CloseSellGood.MouseLeftButtonUp = (GameObject obj) =>
        {
            m_SellGood.SetActive(false);
        };
        m_AddGoodNum.MouseLeftButtonUp = (GameObject obj) =>
        {
            // Quantity is capped at the stack size of curGoodData; the minus button passes no cap,
            // so only the floor of 1 applies.
            ProccessNum(m_GoodNum, 1, curGoodData.GCount);
        };
        m_MinusGoodNum.MouseLeftButtonUp = (GameObject obj) =>
        {
            ProccessNum(m_GoodNum, -1);
        };
        m_AddGoodPrice.MouseLeftButtonUp = (GameObject obj) =>
        {
            ProccessPrice(m_PriceNum, 1);
        };
        m_MinusGoodPrice.MouseLeftButtonUp = (GameObject obj) =>
        {
            ProccessPrice(m_PriceNum, -1);
        };
        m_MaxGoodNum.MouseLeftButtonUp = (GameObject obj) =>
        {
            m_GoodNum.text = curGoodData.GCount.ToString();
        };
        m_DiamodToggle.MouseLeftButtonUp = (GameObject obj) =>
        {
            SetPriceToggle();
        };
        m_GoldToggle.MouseLeftButtonUp = (GameObject obj) =>
        {
            SetPriceToggle();
        };
        // Price and count are parsed again from the labels after validation. Coins go through the
        // market money command, and items go through SpriteSaleGoods with the item's Id. The
        // dialog hides even when validation fails.
        m_GOSell.MouseLeftButtonUp = (GameObject obj) =>
        {
            if (CheckCanAddGoods())
            {
                int price = CheckNum(m_PriceNum.text);
                int sellCount = CheckNum(m_GoodNum.text);
                if (isSellGold)
                {
                    GameInstance.Game.SpriteMarketSaleMoneyCmd2(sellCount, price);
                }
                else
                {
                    GameInstance.Game.SpriteSaleGoods(curGoodData.Id, -1, 0, price, 0, sellCount);
                }
            }
            m_SellGood.SetActive(false);
        };
    }

    void totalPriceCallBack(System.Object sender, DPSelectedItemEventArgs args)
    {
        // Keyboard entries below MIN_PRICE are raised to it; entering 0 gives 2.
        int reg = (int)args.MyID;
        reg = reg >= MIN_PRICE ? reg : MIN_PRICE;
        m_PriceNum.text = reg.ToString();
    }

    void totalNumCallBack(System.Object sender, DPSelectedItemEventArgs args)
    {
        int reg = (int)args.MyID;
        reg = reg >= 1 ? reg : 1;
        m_GoodNum.text = reg.ToString();
    }

    /// <summary>
    /// Wires the take-down button. A full bag blocks it. If the goods are no longer in the sale
    /// list, one message is shown when they are back in the bag and another when they are not.
    /// Otherwise SpriteSaleGoods is sent with zero prices and the full stack count. The dialog
    /// hides in every case.
    /// </summary>
    private void InitSellOutDlgEvent()
    {
        m_GOSellOut.MouseLeftButtonUp = (GameObject obj) =>
        {
            if (GoodsManager.IsBagFull())
            {
                ShowMsg(Localization.Get("STR_BEIBAOYIMANQINGLI2618"));
            }
            else if (Global.Data.SaleGoodsDataList == null || !Global.Data.SaleGoodsDataList.Contains(curGoodData))
            {
                if (Global.Data.roleData.GoodsDataList != null && Global.Data.roleData.GoodsDataList.Contains(curGoodData))
                {
                    ShowMsg(Localization.Get("STR_WUPINYIXIAJIA2619"));
                }
                else
                {
                    ShowMsg(Localization.Get("STR_WUPINYIBEIGOUMAI2620"));
                }
            }
            else
            {
                GameInstance.Game.SpriteSaleGoods(curGoodData.Id, 0, 0, 0, 0, curGoodData.GCount);
            }
            m_SellOutGood.SetActive(false);
        };
    }

    /// <summary>
    /// Sets which toggle starts active from the gold toggle's current value; if gold is off, gold
    /// becomes the start choice, otherwise diamond does. Only startsActive is written, not value.
    /// </summary>
    void SetPriceToggle()
    {
        if (m_GoldToggle.GetComponent<UIToggle>().value == false)
        {
            m_GoldToggle.GetComponent<UIToggle>().startsActive = true;
            m_DiamodToggle.GetComponent<UIToggle>().startsActive = false;
        }
        else
        {
            m_GoldToggle.GetComponent<UIToggle>().startsActive = false;
            m_DiamodToggle.GetComponent<UIToggle>().startsActive = true;
        }
    }

    /// <summary>
    /// Gold is read as the price type whenever the diamond toggle is off, whatever the gold toggle
    /// shows.
    /// </summary>
    bool IsGoldPrice()
    {
        return m_DiamodToggle.GetComponent<UIToggle>().value == false;
    }


    /// <summary>
    /// Steps a quantity label by factor, clamps it to max when max is positive, then to at least 1.
    /// Text "5", factor +1 and max 5 give 6, clamped to 5; text "1" with factor -1 gives 0, raised
    /// to 1. int.Parse throws if the label holds non-numeric text.
    /// </summary>
    void ProccessNum(UILabel label, int factor, int max = -1)
    {
        int itemCount = int.Parse(label.text);
        itemCount += factor;
        if (max > 0)
        {
            itemCount = (itemCount <= max)? itemCount : max;
        }
        itemCount = (itemCount >= 1) ? itemCount : 1;
        label.text = itemCount.ToString();
    }

    /// <summary>
    /// The step grows with quantity times referenceNum. It is 5% of that product, at least 1, and
    /// truncated to an integer. With quantity 10 and referenceNum 30, y is 15, so a press moves the
    /// price by 15. With referenceNum 1 and quantity 10, y is 0.5, raised to 1. The result never
    /// falls below MIN_PRICE.
    /// </summary>
    void ProccessPrice(UILabel label, int factor)
    {
        int priceValue = int.Parse(label.text);
        int n = int.Parse(m_GoodNum.text);

        float y = n * referenceNum;
        y *= 0.05f;
        y = (y < 1f) ? 1f : y;
        factor = (int)y * factor;

        priceValue += factor;
        priceValue = (priceValue >= MIN_PRICE) ? priceValue : MIN_PRICE;
        label.text = priceValue.ToString();
    }

    /// <summary>
    /// Opens the listing dialog for one item. It resets the coin flag, replaces the icon under
    /// goodTrans, and fills the name, requirements and description from the item's config row.
    /// Quantity starts at the full stack and price at MIN_PRICE. Both price toggles end up hidden.
    /// </summary>
    public void ShowSellDlg(GoodsData goodData)
    {
        if (goodData == null)
        {
            return;
        }

        isSellGold = false;
        curGoodData = goodData;
        m_SellGood.SetActive(true);
        m_OtherPlayerPrice.SetActive(true);
        NGUITools.DestroyGameObjectChild(m_goodTrans.gameObject);
        GoodIcon goodIcon = TMUITool.NEW<GoodIcon>(string.Empty);
        goodIcon.goodsData = goodData;
        goodIcon.SetIconParent(m_goodTrans.transform);
      


        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodData.GoodsID);
        m_goodName.text = Global.GetColorStringForNGUIText(goodVO.GoodsColor, goodVO.Title);

        m_goodName.transform.parent.GetComponent<UISprite>().spriteName = GoodsManager.GetSpriteTitleBak(goodVO);

        ShowGoodInfo(goodVO, m_goodText1, m_goodText2);
        m_goodDescription.text = goodVO.Description;
        m_GoodNum.text = curGoodData.GCount.ToString();
        m_PriceNum.text = MIN_PRICE.ToString();

        m_GoldToggle.gameObject.SetActive(true);
        m_DiamodToggle.GetComponent<UIToggle>().startsActive = true;
        m_GoldToggle.gameObject.SetActive(false);
        m_DiamodToggle.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the same dialog in coin mode and hides the reference panel. Quantity defaults to a
    /// tenth of YinLiang, truncated and at least 1: 55 gives 5, and 5 gives 0, raised to 1.
    /// </summary>
    public void ShowSellGoldDlg()
    {
        isSellGold = true;
        m_SellGood.SetActive(true);
        m_OtherPlayerPrice.SetActive(false);
        NGUITools.DestroyGameObjectChild(m_goodTrans);

        m_goodText1.text = Localization.Get("STR_BAITANJINBI6138");
        m_goodText2.text = Localization.Get("STR_SHIYONGDENGJI6139");
        m_goodDescription.text = string.Empty;
        m_goodName.text = Localization.Get("STR_BAITANJINBI6138");
        m_DiamodToggle.GetComponent<UIToggle>().startsActive = true;
        m_DiamodToggle.GetComponent<UIToggle>().value = true;
        m_GoldToggle.gameObject.SetActive(false);
        m_PriceNum.text = MIN_PRICE.ToString();
        int coinQuantity = (int)(Global.Data.roleData.YinLiang * 0.1);
        coinQuantity = (coinQuantity >= 1) ? coinQuantity : 1;
        m_GoodNum.text = coinQuantity.ToString();

    }

    /// <summary>
    /// Opens the take-down dialog for goods already on sale. It stores them in curGoodData for the
    /// take-down button and shows a fresh icon with unit scale at the holder's origin.
    /// </summary>
    public void ShowSellOutDlg(GoodsData goodData)
    {
        if (goodData == null)
        {
            return;
        }
        curGoodData = goodData;
        m_SellOutGood.SetActive(true);

        NGUITools.DestroyGameObjectChild(m_sellGoodTrans);
        GoodIcon goodIcon = TMUITool.NEW<GoodIcon>(string.Empty);
        goodIcon.goodsData = goodData;
        goodIcon.transform.parent = m_sellGoodTrans.transform;
        goodIcon.transform.localScale = Vector3.one;
        goodIcon.transform.localPosition = Vector3.zero;
        
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodData.GoodsID);

        ShowGoodInfo(goodVO, m_sellOutText1, m_sellOutText2);
        m_SellOutNum.text = goodData.GCount.ToString();
    }

    /// <summary>
    /// Fills two labels with an item's level and occupation requirements. Each starts in the
    /// 0x677880 color and switches to 0x9e2d1e when the player misses the requirement. A level
    /// requirement is missed when the player has the same ChangeLifeCount but a lower level, or a
    /// lower ChangeLifeCount. ToZhuanSheng values of 400 or more are formatted by Global.SetLevel.
    /// Below that, the text uses ToLevel with a floor of 1.
    /// </summary>
    public static void ShowGoodInfo(GoodVO goodVO, UILabel text1, UILabel text2)
    {
        int toZhuanSheng = goodVO.ToZhuanSheng;
        int toLevel = MathUtils.GMax(goodVO.ToLevel, 1);
        string levelString = string.Empty;
        if (toZhuanSheng >= 400)
        {
            levelString = Global.SetLevel(toZhuanSheng, true, true);
        }
        else
        {
            levelString = string.Format(Localization.Get("STR_JI1986"), toLevel);
        }
        text1.color = TMUITool.HexToColorEx(0x677880);
        if (Global.Data.roleData.ChangeLifeCount == toZhuanSheng)
        {
            if (Global.Data.roleData.Level < toLevel)
            {
                text1.color = TMUITool.HexToColorEx(0x9e2d1e);
            }
        }
        else if (Global.Data.roleData.ChangeLifeCount < toZhuanSheng)
        {
            text1.color = TMUITool.HexToColorEx(0x9e2d1e);
        }
        text1.text = Localization.Get("STR_SHIYONGDENGJI373") + levelString;

        text2.color = TMUITool.HexToColorEx(0x677880);
        int toOccupation = (int)goodVO.ToOccupation;
        // A negative ToOccupation means any occupation, shown with a generic label and never
        // flagged. Otherwise the player's original occupation ID must match it.
        if (toOccupation >= 0)
        {
            if((int)Global.CalcOriginalOccupationID((int)Global.Data.roleData.Occupation) != toOccupation)
            {
                text2.color = TMUITool.HexToColorEx(0x9e2d1e);
            }
            text2.text = Localization.Get("STR_SHIYONGZHIYE374") + Global.GetOccupationStr((Occupation)toOccupation, false);
        }
        else
        {
            text2.text = Localization.Get("STR_SHIYONGZHIYE374") + Localization.Get("STR_TONGYONG1947");
        }
    }



    /// <summary>
    /// Reads the integer before the first '|'; "12|abc" gives 12. Empty or non-numeric text gives
    /// -1, which CheckCanAddGoods then rejects as not positive.
    /// </summary>
    int CheckNum(string strCheckText)
    {
        if (string.Empty == strCheckText)
        {
            return -1;
        }
        string str = strCheckText;
        string[] str1 = str.Split('|');
        int reg = 0;
        if (int.TryParse(str1[0], out reg))
        {
                return reg;
        }
        return -1;
    }

    /// <summary>
    /// Checks in a fixed order and shows only the first failure. The order is: fewer than 16
    /// listings, a positive count, and, for items only, a count within the stack and no Binding.
    /// After those come a positive price and, for coins only, a count no more than YinLiang.
    /// </summary>
    bool CheckCanAddGoods()
    {
        int price = CheckNum(m_PriceNum.text);
        int sellCount = CheckNum(m_GoodNum.text);
        if (Global.Data.SaleGoodsDataList != null && Global.Data.SaleGoodsDataList.Count >= 16)
        {
            ShowMsg(Localization.Get("STR_SHANGJIAWEIZHIYIMAN6134"));
            return false;
        }
        if (0 >= sellCount)
        {
            ShowMsg(Localization.Get("STR_QINGSHURUZHENGQUEDE2696"));
            return false;
        }
        if (isSellGold == false)
        {
            if (sellCount > curGoodData.GCount)
            {
                ShowMsg(Localization.Get("STR_SHURUHUOWUSHULIANG2695"));
                return false;
            }
            if (0 < curGoodData.Binding)
            {
                ShowMsg(Localization.Get("STR_QINGWUSHANGJIABANGDING6135"));
                return false;
            }
        }
        if (0 >= price)
        {
            ShowMsg(Localization.Get("STR_QINGSHURUZHENGQUEDE6136"));
            return false;
        }
        if (isSellGold == true && sellCount > Global.Data.roleData.YinLiang)
        {
            ShowMsg(Localization.Get("STR_SHANGJIAJINBISHULIANG6137"));
            return false;
        }
        return true;
    }

    void ShowMsg(string strMsg)
    {
        Super.HintMainText(strMsg, 0, MainHintLogic.HintIconType.Goods, -1, -1);
    }

    /// <summary>
    /// If the window is already open, it is closed first and loaded again, so the widgets are
    /// resolved anew. The layout path depends on BuyUILogic.isNewJiaoYi, the same flag
    /// InitBackPackUI checks.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(BuyUILogic.isNewJiaoYi == false ? UIConst.UI_TRADE_SELL_PATH : UIConst.UI_TRADE_SELL_PATHNNEW);
        OpenForm();
    }

    /// <summary>
    /// Builds the reference list from a flat list of triples: price type, price, count. For
    /// example, 7 numbers give 2 entries and the last number is ignored. A null list shows the
    /// no-reference label and is treated as empty. If the listing dialog is hidden, the method
    /// returns before the list and referenceNum are updated.
    /// </summary>
    public void InitOtherSaleFormServer(List<int> list)
    {
        if (list == null)
        {
            list = new List<int>();
            m_noCankao.gameObject.SetActive(true);
        }
        else
        {
            m_noCankao.gameObject.SetActive(false);
        }
        if (m_SellGood.activeInHierarchy == false)
        {
            return;
        }
        int count = (int)(list.Count / 3.0f);
        List<GoodsData> goodsDataList = new List<GoodsData>();
        NGUITools.DestroyGameObjectChild(m_Reference.gameObject);
        List<GoodsData> goldGoodData = new List<GoodsData>();
        for (int i = 0; i < count; i++)
        {
            if (i < count)
            {
                GoodsData goodsData = new GoodsData();
                goodsData.GoodsID = curGoodData.GoodsID;
                goodsData.GCount = list[i * 3 + 2];
                // Every entry is shown, but only YuanBao-priced entries go into goldGoodData for
                // the reference price.
                if (list[i * 3] == (int)SaleMoneyFillType.GameCurrency_BindMoney)
                {
                    goodsData.SaleMoney1 = list[i * 3 + 1];
                }
                if (list[i * 3] == (int)SaleMoneyFillType.YuanBao)
                {
                    goodsData.SaleYuanBao = list[i * 3 + 1];
                    
                    goldGoodData.Add(goodsData);
                }
                goodsDataList.Add(goodsData);
                GameObject go = AddGoodIcon(goodsData, m_Reference.gameObject);
                go.GetComponent<UIDragScrollView>().scrollView = m_ReferenceList;
            }
        }

        CalcReferencePrice(goldGoodData);

        m_Reference.Reposition();
        m_ReferenceList.ResetPosition();
    }

    /// <summary>
    /// With fewer than 5 offers, it resets the price to MIN_PRICE and the step base to 1. Otherwise
    /// it sorts by integer per-unit price, ascending. It then adds the second, third and fourth
    /// per-unit prices, leaving out the lowest and anything above the fourth. For example, per-unit
    /// prices 5, 8, 9, 10, 40 give 8 + 9 + 10 = 27. The price label is not changed on this path.
    /// </summary>
    void CalcReferencePrice(List<GoodsData> list)
    {
        if (list.Count < 5)
        {
            m_PriceNum.text = MIN_PRICE.ToString();
            referenceNum = 1;
        }
        else
        {
            list.Sort((GoodsData a, GoodsData b) =>
            {
                return a.SaleYuanBao / a.GCount - b.SaleYuanBao / b.GCount;
            });

            referenceNum = list[1].SaleYuanBao / list[1].GCount +
                list[2].SaleYuanBao / list[2].GCount +
                list[3].SaleYuanBao / list[3].GCount;
        }
    }
}
