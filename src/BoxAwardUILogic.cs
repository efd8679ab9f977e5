/*
 * Shows a popup for one shop item, with its price, the purchases left, its original price and the
 * goods it grants, and lets the player page through a list of items and buy them. Open picks a
 * store kind from whichever parent store window is open. SetDataList then supplies the item list
 * and the starting id, and RefreshUI and RefreshGoods fill the labels and the reward grid for the
 * current index. The buy button checks bag space, purchase limit, activity time and money, then
 * sends the request through a confirmation box or through a quantity tip whose result reaches
 * BuyTipsCallBack. In Taiwan mode, extra quantity controls share Price, BuyNum and MaxNum to show
 * a running total.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using GameEngine = AldaRix.GameEngine;

public class BoxAwardUILogic : SelroRel
{
    /// <summary>
    /// Store kinds this popup serves. Values are stored as int in type and compared by cast, so
    /// their order is their identity: GAMESTORE is 0, the default of a fresh instance.
    /// </summary>
    private enum TYPE_BOXAWARD
    {
        GAMESTORE,
        BINFENSHOPBOX,
        HEFUHUODONG_STORE,
        CALLBACK_STORE,
        PRIVILEGE_STORE
    }

    /// <summary>
    /// Child object names looked up in OnUILoadFinish to bind the fields below; they must match the
    /// names in the loaded UI layout.
    /// </summary>
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_BtnBuy = "BtnBuy";

    protected const string n_bg = "bg";
    protected const string n_frame = "frame";
    protected const string n_GoLeft = "GoLeft";
    protected const string n_GoRight = "GoRight";
    protected const string n_zuanshisprite = "zuanshisprite";
    protected const string n_curIcon = "curIcon";
    protected const string n_PingZhiColorPic = "PingZhiColorPic";
    protected const string n_title = "title";
    protected const string n_tips = "tips";
    protected const string n_zuanshiLAb = "zuanshiLAb";
    protected const string n_BtnLab = "BtnLab";
    protected const string n_oldValue = "oldValue";
    protected const string n_randomTitle = "randomTitle";
    protected const string n_CloseBak = "CloseBak";
    protected const string n_NoItem = "NoItem";
    protected const string n_ScrollView = "ScrollView";
    protected const string n_AwardGrid = "AwardGrid";
    protected const string n_GoodImg = "GoodImg";

    /// <summary>
    /// Bound in OnUILoadFinish and null until the layout has loaded.
    /// </summary>
    protected TMButton m_CloseBtn;
    protected TMButton m_BtnBuy;

    protected UISprite m_bg;
    protected UISprite m_frame;
    protected UISprite m_GoLeft;
    protected UISprite m_GoRight;
    protected UISprite m_zuanshisprite;
    protected UISprite m_curIcon;
    protected UISprite m_PingZhiColorPic;

    protected UILabel m_title;
    protected UILabel m_tips;
    protected UILabel m_zuanshiLAb;
    protected UILabel m_BtnLab;
    protected UILabel m_oldValue;
    protected UILabel m_randomTitle;

    protected GameObject m_CloseBak;
    protected GameObject m_NoItem;
    protected UIScrollView m_ScrollView;
    protected UIGrid m_AwardGrid;
    protected ShowNetImage m_GoodImg;

    /// <summary>
    /// Texture on the CloseBak object that holds the blurred backdrop; AddBak fills it and CloseBak
    /// releases it.
    /// </summary>
    protected UITexture mBak;

    /// <summary>
    /// Items the player can page through, as given to SetDataList; curIndex points into it, and
    /// Close sets it to null.
    /// </summary>
    private List<ShopItemData> allDatas;
    /// <summary>
    /// Key of the current item: SalesID for GAMESTORE and ShopDataID for the other kinds. Outside
    /// GAMESTORE it is also the config id for lookups and buy requests.
    /// </summary>
    private int curID;
    /// <summary>
    /// Position in allDatas; the arrow handlers wrap it around both ends.
    /// </summary>
    private int curIndex;
    /// <summary>
    /// A TYPE_BOXAWARD value as int, set by SetType; RefreshUI, the buy handlers and paging all
    /// branch on it.
    /// </summary>
    private int type;
    /// <summary>
    /// Set by RefreshGoods when the goods has an ExecMagic entry; it chooses between the random
    /// drop list and the fixed pack list.
    /// </summary>
    private bool isRandom;
    private GoodsData curGood; // 当前正在显示tip的物品

    /// <summary>
    /// Hidden icon created once by RefreshUI; it anchors the quantity tip and forwards the tip's
    /// choice to BuyTipsCallBack.
    /// </summary>
    private GoodsIcon gIcon = null;
    /// <summary>
    /// Pending confirmation box. Only Close sets it back to null, so while it is set, further buy
    /// clicks open no new box.
    /// </summary>
    private MsgBoxUILogic msg;
    /// <summary>
    /// Unit price the Taiwan quantity controls multiply by the quantity; RefreshUI sets it only for
    /// GAMESTORE and BINFENSHOPBOX.
    /// </summary>
    private int Price;
    /// <summary>
    /// Quantity label cloned from m_tips in Taiwan mode; it stays null otherwise and holds the
    /// count read when buying.
    /// </summary>
    private UILabel BuyNum;
    /// <summary>
    /// Upper bound for the quantity controls, kept as text cut out of m_tips by RefreshUI in Taiwan
    /// mode. It is read through SafeToInt32, so unparsable text counts as 0.
    /// </summary>
    private string MaxNum = String.Empty;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_BoxAwardUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// Tears down in a fixed order. It drops the list, returns the hidden icon and closes any
    /// pending confirmation box so its callback cannot fire later. It then releases the blurred
    /// backdrop and lets the base class close the window.
    /// </summary>
    public override void Close()
    {
        allDatas = null;
        if (gIcon != null)
        {
            ReleaseGoodIcons(gIcon);
        }
		if (msg!=null)
		{
			msg.Close();
			msg=null;
		}
        CloseBak();
        base.Close();
    }

    /// <summary>
    /// Reopening an instance that is already open first runs Close, so the old list, icon, box and
    /// backdrop are cleared before the new view builds. SetType runs before the layout is
    /// requested, so type is ready for SetDataList and RefreshUI.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
            Close();
        m_bIsFullScreenUI = false;
        base.Open();
        SetType();
        LoadUIByPath(UIConst.UI_BOXAWARDUI_PATH);
        OpenForm();
    }

    /// <summary>
    /// Binds every named child, wires the close, buy and arrow handlers, and attaches the blurred
    /// backdrop. In Taiwan mode it also builds a quantity selector by cloning existing widgets.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_CloseBtn = GetTMButton(n_CloseBtn);
        m_BtnBuy = GetTMButton(n_BtnBuy);

        m_bg = GetSprite(n_bg);
        m_frame = GetSprite(n_frame);
        m_GoLeft = GetSprite(n_GoLeft);
        m_GoRight = GetSprite(n_GoRight);
        m_zuanshisprite = GetSprite(n_zuanshisprite);
        m_curIcon = GetSprite(n_curIcon);
        m_PingZhiColorPic = GetSprite(n_PingZhiColorPic);

        m_title = GetLabel(n_title);
        m_tips = GetLabel(n_tips);
        m_zuanshiLAb = GetLabel(n_zuanshiLAb);
        m_BtnLab = GetLabel(n_BtnLab);
        m_oldValue = GetLabel(n_oldValue);
        m_randomTitle = GetLabel(n_randomTitle);

        m_CloseBak = GetGameObject(n_CloseBak);
        m_NoItem = GetGameObject(n_NoItem);
        m_ScrollView = GetUIScrollView(n_ScrollView);
        m_AwardGrid = GetGrid(n_AwardGrid);
        m_GoodImg = GetNetImage(n_GoodImg);

        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
		m_BtnBuy.MouseLeftButtonUp = OnBtnBuyClick;
        // Clicking the backdrop closes the popup just like the close button does.
        UIEventListener.Get(m_CloseBak).onClick = OnCloseBtnClick;
        UIEventListener.Get(m_GoLeft.gameObject).onClick = OnGoLeftBtnClick;
        UIEventListener.Get(m_GoRight.gameObject).onClick = OnGoRightBtnClick;
        // Both arrows stay hidden until RefreshUI knows whether the current store kind allows
        // paging.
        m_GoLeft.gameObject.SetActive(false);
        m_GoRight.gameObject.SetActive(false);
        // The backdrop texture lives on the CloseBak object, the same object that closes the popup
        // when clicked; AddBak needs mBak set first.
        mBak = m_CloseBak.GetComponent<UITexture>();
        AddBak();
        // Taiwan mode adds max, plus, minus and number-entry controls. Each one rewrites BuyNum
        // and recomputes m_zuanshiLAb as Price times the quantity.
        if (GameEngine.Logic.Context.IsTaiWan)
        {
            // Container for the quantity controls, placed under the background; the positions
            // below are relative to it.
            GameObject bgObj = NGUITools.AddChild(m_bg.gameObject, new GameObject());
            m_tips.gameObject.transform.localPosition = new Vector3(-227f, -152f, 0);
            bgObj.gameObject.transform.localPosition = new Vector3(14f, -440f, 0);
            // A copy of the tips label becomes the quantity display, so it keeps that label's font
            // and style.
            GameObject tipsLab = NGUITools.AddChild(bgObj.gameObject, m_tips.gameObject);
            if (tipsLab != null)
            {
                BuyNum = tipsLab.GetComponent<UILabel>();
                if (BuyNum != null)
                {
                    // The quantity starts at 1, the lowest value the minus and keyboard handlers
                    // allow.
                    BuyNum.text = "1";
                    BuyNum.gameObject.transform.localPosition = new Vector3(-10, 44f, 0);
                }
            }

            // A copy of the buy button becomes the max button. It uses the same sprite for every
            // state, its currency icon and price are hidden, and its label is set to the localized
            // max text.
            GameObject btnObj = NGUITools.AddChild(bgObj, m_BtnBuy.gameObject);
            if (btnObj != null)
            {
                TMButton tmBtn = btnObj.gameObject.GetComponent<TMButton>();
                if (tmBtn != null)
                {
                    tmBtn.normalSprite = "AnNiu03";
                    tmBtn.hoverSprite = "AnNiu03";
                    tmBtn.pressedSprite = "AnNiu03";
                    tmBtn.disabledSprite = "AnNiu03";
                    tmBtn.gameObject.transform.localPosition = new Vector3(130f, 46f, 0f);

                    Transform zuanshiLAbTra = tmBtn.transform.FindChild(n_zuanshiLAb);
                    if (zuanshiLAbTra != null)
                    {
                        zuanshiLAbTra.gameObject.SetActive(false);
                    }
                    Transform zuanshispriteTra = tmBtn.transform.FindChild(n_zuanshisprite);
                    if (zuanshispriteTra != null)
                    {
                        zuanshispriteTra.gameObject.SetActive(false);
                    }

                    Transform BtnLabTra = tmBtn.transform.FindChild(n_BtnLab);
                    if (BtnLabTra != null)
                    {
                        UILabel btnLab = BtnLabTra.GetComponent<UILabel>();
                        if (btnLab != null)
                        {
                            btnLab.text = Localization.Get("STR_Common_Max");
                            btnLab.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                        }
                    }

                    UISprite bg = tmBtn.gameObject.GetComponent<UISprite>();
                    if (bg != null)
                    {
                        bg.spriteName = "AnNiu03";
                        bg.width = 88;
                        bg.height = 40;
                    }

                    // Jumps to MaxNum and recomputes the total; for example, Price 30 with MaxNum
                    // 5 shows 150. RefreshUI sets the red markup when one unit is unaffordable,
                    // and it is kept if present, but the total itself is not checked against the
                    // player's money.
                    tmBtn.MouseLeftButtonUp = ((GameObject s) =>
                    {
                        BuyNum.text = MaxNum;
                        if (m_zuanshiLAb.text.Contains(UIConst.NewUI_Str_Red))
                        {
                            m_zuanshiLAb.text = UIConst.NewUI_Str_Red + (Price * LibExt.SafeToInt32(BuyNum.text, 0)) + "[-]";
                        }
                        else
                        {
                            m_zuanshiLAb.text = (Price * LibExt.SafeToInt32(BuyNum.text, 0)) + "";
                        }
                    });
                }
            }

            // Copies of the close button serve as the plus, minus and number buttons. Each copy
            // gets a new sprite, size and collider, and its click handler is replaced.
            GameObject addBtnObj = NGUITools.AddChild(bgObj.gameObject, m_CloseBtn.gameObject);
            if (addBtnObj != null)
            {
                UISprite bg = addBtnObj.GetComponent<UISprite>();
                if (bg != null)
                {
                    bg.spriteName = "+";
                    bg.width = 38;
                    bg.height = 38;
                    bg.gameObject.transform.localPosition = new Vector3(70, 45f, 0);
                }
                BoxCollider col = addBtnObj.GetComponent<BoxCollider>();
                if (col != null)
                {
                    // The collider matches the 38 by 38 sprite, so the click area fits the new
                    // button.
                    col.size = new Vector3(38, 38, 0);
                }
                TMButton addbtn = addBtnObj.GetComponent<TMButton>();
                if (addbtn != null)
                {
                    addbtn.normalSprite = "+";
                    addbtn.hoverSprite = "+";
                    addbtn.pressedSprite = "+";
                    addbtn.disabledSprite = "+";

                    addbtn.MouseLeftButtonUp = ((GameObject s) =>
                    {
                        // Adds one only while the quantity is below MaxNum; for example, MaxNum 3
                        // with quantity 3 leaves it at 3. An unparsable MaxNum reads as 0 and
                        // blocks every increment.
                        if (BuyNum != null && LibExt.SafeToInt32(MaxNum, 0) > LibExt.SafeToInt32(BuyNum.text, 0))
                        {
                            BuyNum.text = ((LibExt.SafeToInt32(BuyNum.text, 0) + 1).ToString());
                            if (m_zuanshiLAb.text.Contains(UIConst.NewUI_Str_Red))
                            {
                                m_zuanshiLAb.text = UIConst.NewUI_Str_Red + (Price * LibExt.SafeToInt32(BuyNum.text, 0)) + "[-]";
                            }
                            else
                            {
                                m_zuanshiLAb.text = (Price * LibExt.SafeToInt32(BuyNum.text, 0)) + "";
                            }
                        }
                    });
                }
            }

            GameObject cutBtnObj = NGUITools.AddChild(bgObj.gameObject, m_CloseBtn.gameObject);
            if (cutBtnObj != null)
            {
                UISprite bg = cutBtnObj.GetComponent<UISprite>();
                if (bg != null)
                {
                    bg.spriteName = "-";
                    bg.width = 38;
                    bg.height = 38;
                    bg.gameObject.transform.localPosition = new Vector3(-90, 45f, 0);
                }
                BoxCollider col = cutBtnObj.GetComponent<BoxCollider>();
                if (col != null)
                {
                    col.size = new Vector3(38, 38, 0);
                }
                TMButton cutbtn = cutBtnObj.GetComponent<TMButton>();
                if (cutbtn != null)
                {
                    cutbtn.normalSprite = "-";
                    cutbtn.hoverSprite = "-";
                    cutbtn.pressedSprite = "-";
                    cutbtn.disabledSprite = "-";

                    cutbtn.MouseLeftButtonUp = ((GameObject s) =>
                    {
                        // Subtracts one only while the quantity is above 1, so it never drops
                        // below 1.
                        if (BuyNum != null && LibExt.SafeToInt32(BuyNum.text, 0) > 1)
                        {
                            BuyNum.text = ((LibExt.SafeToInt32(BuyNum.text, 0) - 1).ToString());
                            if (m_zuanshiLAb.text.Contains(UIConst.NewUI_Str_Red))
                            {
                                m_zuanshiLAb.text = UIConst.NewUI_Str_Red + (Price * LibExt.SafeToInt32(BuyNum.text, 0)) + "[-]";
                            }
                            else
                            {
                                m_zuanshiLAb.text = (Price * LibExt.SafeToInt32(BuyNum.text, 0)) + "";
                            }
                        }
                    });
                }
            }

            // Wide field over the quantity label that opens the numeric keyboard when tapped.
            GameObject numBtnObj = NGUITools.AddChild(bgObj.gameObject, m_CloseBtn.gameObject);
            if (numBtnObj != null)
            {
                UISprite bg = numBtnObj.GetComponent<UISprite>();
                if (bg != null)
                {
                    bg.spriteName = "BeiBaoDi";
                    bg.width = 121;
                    bg.height = 38;
                    bg.gameObject.transform.localPosition = new Vector3(-10, 45f, 0);
                }
                TMButton NumBtn = numBtnObj.GetComponent<TMButton>();
                if (NumBtn != null)
                {
                    NumBtn.normalSprite = "BeiBaoDi";
                    NumBtn.hoverSprite = "BeiBaoDi";
                    NumBtn.pressedSprite = "BeiBaoDi";
                    NumBtn.disabledSprite = "BeiBaoDi";

                    NumBtn.MouseLeftButtonUp = ((GameObject s) =>
                    {
                        // Opens the numeric keyboard with BuyNum and the parsed MaxNum as
                        // arguments; the chosen value comes back as e.MyID.
                        TMTools.OpenNumberKeyBoard(delegate (object o, DPSelectedItemEventArgs e)
                        {
                            // Values below 1 are raised to 1, so entering 0 shows 1 and the total
                            // equals one unit's price.
                            BuyNum.text = ((e.MyID >= 1 ? e.MyID : 1)).ToString();
                            if (m_zuanshiLAb.text.Contains(UIConst.NewUI_Str_Red))
                            {
                                m_zuanshiLAb.text = UIConst.NewUI_Str_Red + (Price * LibExt.SafeToInt32(BuyNum.text, 0)) + "[-]";
                            }
                            else
                            {
                                m_zuanshiLAb.text = (Price * LibExt.SafeToInt32(BuyNum.text, 0)) + "";
                            }
                        }, BuyNum, LibExt.SafeToInt32(MaxNum, 0));
                    });
                }
            }
        }
    }
    /// <summary>
    /// Receives the quantity tip's result through gIcon.DPSelectedItem. For a positive count it
    /// sends the store-specific buy request with that count and closes the popup. Counts of 0 or
    /// less, and events with any other IDType, do nothing.
    /// </summary>
    private void BuyTipsCallBack(object sender, DPSelectedItemEventArgs args)
    {
        // Only IDType 8 is treated as a purchase; args.ID then carries the chosen count.
        if (args.IDType == 8)
        {
            int buyCount = args.ID;
            if (buyCount > 0)
            {
                if (type == (int)TYPE_BOXAWARD.GAMESTORE)
                {
                    ShopGoodsInfo sgi = allDatas[curIndex].goodsInfo;
                    if (sgi != null)
                    {
                        ShopItemData item = allDatas[curIndex];
                        // Game store purchases are keyed by the item's ShopDataID and SalesID
                        // rather than by curID.
                        GameEngine.Network.GameInstance.Game.BuyStoreGoods(item.ShopDataID, buyCount, item.SalesID, 0);
                        Close();
                    }
                }
                else if (type == (int)TYPE_BOXAWARD.BINFENSHOPBOX)
                {
                    ColorfulShopTable cst = BinFenActiveShopData.GetShopVO(curID);
                    if (cst != null)
                    {
                        ShopItemData item = allDatas[curIndex];
                        int curBuyTime = item.BuyTimes;
                        int maxTime = cst.goumaicishu;
                        long myMoney = Global.GetRoleOwnNumByMoneyType((int)cst.useMoneyType);
                        int cost = (int)cst.useMoneyNum;
                        GameEngine.Network.GameInstance.Game.CMD_SPR_CG_BUY_GOODS(curID, buyCount);
                        Close();
                    }
                }
                else if (type == (int)TYPE_BOXAWARD.HEFUHUODONG_STORE)
                {
                    HeFuHuoDongStoreVO hefuhuodongstoreVO = ConfigVO<HeFuHuoDongStoreVO>.Instance.GetData(curID);
                    if (hefuhuodongstoreVO == null)
                    {
                        Close();
                        return;
                    }
                    int cost = hefuhuodongstoreVO.useMoneyNum;
                    GameEngine.Network.GameInstance.Game.CMD_SPR_CG_HEFUSTORE_BUY_GOODS(curID, buyCount);
                    Close();
                }
                else if (type == (int)TYPE_BOXAWARD.CALLBACK_STORE)
                {
                    ShopItem shopVO = CallBackShopData.GetShopVO(curID);
                    if (shopVO != null)
                    {
                        ShopItemData item = allDatas[curIndex];
                        int curBuyTime = item.BuyTimes;
                        int maxTime = shopVO.Limit;
                        long myMoney = Global.GetRoleOwnNumByMoneyType(shopVO.PriceType);
                        int cost = shopVO.Price;
                        GameEngine.Network.GameInstance.Game.CMD_SPR_RA_BUY_GOODSRequest(curID, buyCount);
                        Close();
                    }
                }
                else if (type == (int)TYPE_BOXAWARD.PRIVILEGE_STORE)
                {
                    SirMallVO sm = ConfigVO<SirMallVO>.Instance.GetData(curID);
                    if (sm != null)
                    {
                        int cost = sm.useMoneyNum;
                        GameEngine.Network.GameInstance.Game.CMD_SPR_SIR_BUY_GOODS(curID, buyCount);
                        Close();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the store kind from the first open parent window, in the order BinFen, HeFu, callback,
    /// privilege. When none is open, type keeps its earlier value, which is GAMESTORE on a fresh
    /// instance; Open does not reset it.
    /// </summary>
    private void SetType()
    {
        BinFenActiveShopLogic bf = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BinFen_ActiveShop) as BinFenActiveShopLogic;
        HeFuHuoDongStoreUILogic hfstore = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_Store) as HeFuHuoDongStoreUILogic;
        CallBackShopUILogic callback = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_CALLBACKSHOP) as CallBackShopUILogic;
        PrivilegeMallUILogic prstore = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_PrivilegeMall) as PrivilegeMallUILogic;
        if (bf != null && bf.isOpen())
        {
            type = (int)TYPE_BOXAWARD.BINFENSHOPBOX;
        }
        else if (hfstore != null && hfstore.isOpen())
        {
            type = (int)TYPE_BOXAWARD.HEFUHUODONG_STORE;
        }
        else if (callback != null && callback.isOpen())
        {
            type = (int)TYPE_BOXAWARD.CALLBACK_STORE;
        }
        else if (prstore != null && prstore.isOpen())
        {
            type = (int)TYPE_BOXAWARD.PRIVILEGE_STORE;
        }
    }
    private void OnCloseBtnClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Each branch runs the same gate: bag full, purchase limit, activity time (not for GAMESTORE),
    /// then money. When more than one purchase remains, the quantity tip opens; otherwise a
    /// confirmation box buys one. GAMESTORE uses the box in every case.
    /// </summary>
    private  void OnBtnBuyClick(GameObject go)
    {
        if (type == (int)TYPE_BOXAWARD.GAMESTORE)
        {
            ShopGoodsInfo sgi = allDatas[curIndex].goodsInfo;
            if (sgi != null)
            {
                ShopItemData item = allDatas[curIndex];
                int curBuyTime = item.BuyTimes;
                int maxTime = sgi.GouMaiNum;
                long myMoney = Global.GetRoleOwnNumByMoneyType(sgi.MoneyType);
                int cost = sgi.Price;

                if (GoodsManager.IsBagFull())
                {
                    Super.HintMainText(Localization.Get(("STR_BEIBAOYIMANQINGXIAN2697")), (byte)0);
                    return;
                }
                // For example, BuyTimes 3 with a limit of 3 stops here with the hint.
                if (curBuyTime >= maxTime)
                {
                    Super.HintMainText(Localization.Get(("STR_KEGOUMAICISHUBU331")), (byte)0);
                    return;
                }
                // Compares against the cost of one unit, also in Taiwan mode where the chosen
                // quantity may be larger.
                if (myMoney < cost)
                {
                    // For any other money type no guide window opens, but the method still
                    // returns.
                    if (sgi.MoneyType == (int)MoneyTypes.YuanBao)
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null);
                    }
                    else if (sgi.MoneyType == (int)MoneyTypes.JinBi)
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null);
                    }
                    else if (sgi.MoneyType == (int)MoneyTypes.ZuanShi)
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi, null);
                    }
                    return;
                }
                if (msg == null)
                {
                    msg = TMUITool.MessageBoxCanSelect(TMUITool.GetStringByLocalization("STR_CALLBACKSHOP_ISBUY"), (g) =>
                    {
                        // The closure reads BuyNum when the player confirms, not when the box
                        // opens. Outside Taiwan mode it buys one, and the price shown on the box
                        // is the unit price, or the unit price times BuyNum in Taiwan mode.
                        GameEngine.Network.GameInstance.Game.BuyStoreGoods(item.ShopDataID, !GameEngine.Logic.Context.IsTaiWan? 1 : LibExt.SafeToInt32(BuyNum.text, 0), item.SalesID, 0);
                        Close();
                    }, null, MsgBoxUILogic.MsgBoxBtnType.IsBuyGood, 40, !GameEngine.Logic.Context.IsTaiWan? sgi.Price : sgi.Price * LibExt.SafeToInt32(BuyNum.text, 0), "", "");
                }
            }
        }
        else if (type == (int)TYPE_BOXAWARD.BINFENSHOPBOX)
        {
            // BinFen items are looked up by curID; a missing entry closes the popup.
            ColorfulShopTable cst = BinFenActiveShopData.GetShopVO(curID);
            if (cst == null)
            {
                Close();
                return;
            }
            ShopItemData item = allDatas[curIndex];
            int curBuyTime = item.BuyTimes;
            int maxTime = cst.goumaicishu;
            long myMoney = Global.GetRoleOwnNumByMoneyType(cst.useMoneyType);
            int cost = (int)cst.useMoneyNum;
            if (GoodsManager.IsBagFull())
            {
                Super.HintMainText(Localization.Get(("STR_BEIBAOYIMANQINGXIAN2697")), (byte)0);
                return;
            }
            if (curBuyTime >= maxTime)
            {
                Super.HintMainText(Localization.Get(("STR_KEGOUMAICISHUBU331")), (byte)0);
                return;
            }
            // Purchases are refused once the BinFen activity is no longer running.
            if (!BinFenActivityLogic.Instance.IsInBinFenTime())
            {
                Super.HintMainText(Localization.Get(("STR_HUODONGYIJIESHU521")), (byte)0);
                return;
            }
            if (myMoney < cost)
            {
                if (cst.useMoneyType == (int)MoneyTypes.YuanBao)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null);
                }
                else if (cst.useMoneyType == (int)MoneyTypes.JinBi)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null);
                }
                else if (cst.useMoneyType == (int)MoneyTypes.ZuanShi)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi, null);
                }
                return;
            }

            // The remaining count decides the flow. A limit of 5 with 3 bought leaves 2, so the
            // quantity tip opens with 2 as its cap and reports back to BuyTipsCallBack. With 1
            // left, the confirmation box buys exactly one.
            if (maxTime - curBuyTime > 1)
            {
                // The tip needs goods data, so a fresh GoodsData carrying the item's SalesID as
                // GoodsID is attached to the hidden gIcon.
                GoodsData gd = new GoodsData();
                gd.GoodsID = item.SalesID;
                gIcon.goodsData = gd;

                GoodsPriceUnitTypes gp = GameStoreBaseUILogic.GetGoodsPriceUnitTypes(cst.useMoneyType);
                // The price unit comes from the money type, so the tip shows the currency actually
                // charged.
                TMTools.ShowTip(gIcon, TipTypes.GoodsText, GoodsOwnerTypes.mallSale, gp, cost, gd, maxTime - curBuyTime, true, true);
            }
            else
            {
                if (msg == null)
                {
                    msg = TMUITool.MessageBoxCanSelect(TMUITool.GetStringByLocalization("STR_CALLBACKSHOP_ISBUY"), (g) =>
                    {
                        // curID is read when the player confirms, not when the box opens.
                        GameEngine.Network.GameInstance.Game.CMD_SPR_CG_BUY_GOODS(curID, 1);
                        Close();
                    }, null, MsgBoxUILogic.MsgBoxBtnType.IsBuyGood, 40, cost, "", "");
                }
            }
        }
        else if (type == (int)TYPE_BOXAWARD.HEFUHUODONG_STORE)
        {
            HeFuHuoDongStoreVO hefuhuodongstoreVO = ConfigVO<HeFuHuoDongStoreVO>.Instance.GetData(curID);
            if (hefuhuodongstoreVO == null)
            {
                Close();
                return;
            }
            ShopItemData item = allDatas[curIndex];
            int curBuyTime = item.BuyTimes;
            int maxTime = hefuhuodongstoreVO.goumaicishu;
            long myMoney = Global.GetRoleOwnNumByMoneyType(hefuhuodongstoreVO.useMoneyType);
            int cost = (int)hefuhuodongstoreVO.useMoneyNum;
            if (GoodsManager.IsBagFull())
            {
                Super.HintMainText(Localization.Get(("STR_BEIBAOYIMANQINGXIAN2697")), (byte)0);
                return;
            }
            if (curBuyTime >= maxTime)
            {
                Super.HintMainText(Localization.Get(("STR_KEGOUMAICISHUBU331")), (byte)0);
                return;
            }
            // HeFu purchases need the WINTER_HOLIDAY_GIFT activity to be open.
            if (!HeFuHuoDongDataManager.Instance.IsHeFuActivityOpen(HeFuHuoDongType.WINTER_HOLIDAY_GIFT))
            {
                Super.HintMainText(Localization.Get(("STR_HUODONGYIJIESHU521")), (byte)0);
                return;
            }
            if (myMoney < cost)
            {
                if (hefuhuodongstoreVO.useMoneyType == (ushort)MoneyTypes.YuanBao)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null);
                }
                else if (hefuhuodongstoreVO.useMoneyType == (ushort)MoneyTypes.JinBi)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null);
                }
                else if (hefuhuodongstoreVO.useMoneyType == (ushort)MoneyTypes.ZuanShi)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi, null);
                }
                return;
            }

            if (maxTime - curBuyTime > 1)
            {
                GoodsData gd = new GoodsData();
                gd.GoodsID = item.SalesID;
                gIcon.goodsData = gd;

                GoodsPriceUnitTypes gp = GameStoreBaseUILogic.GetGoodsPriceUnitTypes(hefuhuodongstoreVO.useMoneyType);
                TMTools.ShowTip(gIcon, TipTypes.GoodsText, GoodsOwnerTypes.mallSale, gp, cost, gd, maxTime - curBuyTime, true, true);
            }
            else
            {
                if (msg == null)
                {
                    msg = TMUITool.MessageBoxCanSelect(TMUITool.GetStringByLocalization("STR_CALLBACKSHOP_ISBUY"), (g) =>
                    {
                        GameEngine.Network.GameInstance.Game.CMD_SPR_CG_HEFUSTORE_BUY_GOODS(curID, 1);
                        Close();
                    }, null, MsgBoxUILogic.MsgBoxBtnType.IsBuyGood, 40, cost, "", "");
                }
            }
        }
        else if (type == (int)TYPE_BOXAWARD.CALLBACK_STORE)
        {
            ShopItem shopVO = CallBackShopData.GetShopVO(curID);
            if (shopVO == null)
            {
                Close();
                return;
            }
            ShopItemData item = allDatas[curIndex];
            int curBuyTime = item.BuyTimes;
            int maxTime = shopVO.Limit;
            long myMoney = Global.GetRoleOwnNumByMoneyType(shopVO.PriceType);
            int cost = shopVO.Price;
            if (GoodsManager.IsBagFull())
            {
                Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGXIAN2697"), (byte)0);
                return;
            }
            if (curBuyTime >= maxTime)
            {
                Super.HintMainText(Localization.Get("STR_KEGOUMAICISHUBU331"), (byte)0);
                return;
            }
            // Callback store purchases are blocked outside its activity time.
            if (!CallBackShopUILogic.IsInActivityTime())
            {
                Super.HintMainText(Localization.Get("STR_HUODONGYIJIESHU521"), (byte)0);
                return;
            }
            if (myMoney < cost)
            {
                if (shopVO.PriceType == (ushort)MoneyTypes.YuanBao)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null);
                }
                else if (shopVO.PriceType == (ushort)MoneyTypes.JinBi)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null);
                }
                else if (shopVO.PriceType == (ushort)MoneyTypes.ZuanShi)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi, null);
                }
                return;
            }

            if (maxTime - curBuyTime > 1)
            {
                GoodsData gd = new GoodsData();
                gd.GoodsID = item.SalesID;
                gIcon.goodsData = gd;

                GoodsPriceUnitTypes gp = GameStoreBaseUILogic.GetGoodsPriceUnitTypes(shopVO.PriceType);
                TMTools.ShowTip(gIcon, TipTypes.GoodsText, GoodsOwnerTypes.mallSale, gp, cost, gd, maxTime - curBuyTime, true, true);
            }
            else
            {
                if (msg == null)
                {
                    msg = TMUITool.MessageBoxCanSelect(TMUITool.GetStringByLocalization("STR_CALLBACKSHOP_ISBUY"), (g) =>
                    {
                        GameEngine.Network.GameInstance.Game.CMD_SPR_RA_BUY_GOODSRequest(curID, 1);
                        Close();
                    }, null, MsgBoxUILogic.MsgBoxBtnType.IsBuyGood, 40, cost, "", "");
                }
            }
        }
        else if (type == (int)TYPE_BOXAWARD.PRIVILEGE_STORE)
        {
            SirMallVO sm = ConfigVO<SirMallVO>.Instance.GetData(curID);
            if (sm == null)
            {
                Close();
                return;
            }
            ShopItemData item = allDatas[curIndex];
            int curBuyTime = item.BuyTimes;
            int maxTime = sm.goumaicishu;
            long myMoney = Global.GetRoleOwnNumByMoneyType(sm.useMoneyType);
            int cost = sm.useMoneyNum;
            if (GoodsManager.IsBagFull())
            {
                Super.HintMainText(Localization.Get(("STR_BEIBAOYIMANQINGXIAN2697")), (byte)0);
                return;
            }
            if (curBuyTime >= maxTime)
            {
                Super.HintMainText(Localization.Get(("STR_KEGOUMAICISHUBU331")), (byte)0);
                return;
            }
            // The privilege store has no time check of its own; a missing activity tab for this UI
            // id is treated as the activity having ended.
            MActivityTabItem activeDate = ActivityTabData.GetDataByUIID(796);
            if (activeDate == null)
            {
                Super.HintMainText(Localization.Get("STR_HUODONGYIJIESHU521"), (byte)0);
                return;
            }
            if (myMoney < cost)
            {
                if (sm.useMoneyType == (ushort)MoneyTypes.YuanBao)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null);
                }
                else if (sm.useMoneyType == (ushort)MoneyTypes.JinBi)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null);
                }
                else if (sm.useMoneyType == (ushort)MoneyTypes.ZuanShi)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi, null);
                }
                return;
            }

            if (maxTime - curBuyTime > 1)
            {
                GoodsData gd = new GoodsData();
                gd.GoodsID = item.SalesID;
                gIcon.goodsData = gd;

                GoodsPriceUnitTypes gp = GameStoreBaseUILogic.GetGoodsPriceUnitTypes(sm.useMoneyType);
                TMTools.ShowTip(gIcon, TipTypes.GoodsText, GoodsOwnerTypes.mallSale, gp, cost, gd, maxTime - curBuyTime, true, true);
            }
            else 
            {
                if (msg == null)
                {
                    msg = TMUITool.MessageBoxCanSelect(TMUITool.GetStringByLocalization("STR_CALLBACKSHOP_ISBUY"), (g) =>
                    {
                        GameEngine.Network.GameInstance.Game.CMD_SPR_SIR_BUY_GOODS(curID, 1);
                        Close();
                    }, null, MsgBoxUILogic.MsgBoxBtnType.IsBuyGood, 40, cost, "", "");
                }
            }
        }
    }

    private void OnBtnBuyClick_HeFuHuoDongStoreHandle(int num = 1)
    {
        GameEngine.Network.GameInstance.Game.CMD_SPR_CG_HEFUSTORE_BUY_GOODS(curID, num);
    }

    /// <summary>
    /// Steps back one item, wrapping from the first item to the last; with 4 items, index 0 becomes
    /// 3. curID is updated to the key RefreshUI uses for this kind. PRIVILEGE_STORE is in neither
    /// branch, so its curID stays as it was.
    /// </summary>
    private void OnGoLeftBtnClick(GameObject go)
    {
        if (curIndex == 0)
        {
            curIndex = allDatas.Count - 1;
        }
        else
        {
            curIndex--;
        }
        if (type == (int)TYPE_BOXAWARD.GAMESTORE)
        {
            curID = allDatas[curIndex].SalesID;
        }
        else if (type == (int)TYPE_BOXAWARD.BINFENSHOPBOX
            || type == (int)TYPE_BOXAWARD.HEFUHUODONG_STORE
            || type == (int)TYPE_BOXAWARD.CALLBACK_STORE)
        {
            curID = allDatas[curIndex].ShopDataID;
        }

        RefreshUI();
    }
    /// <summary>
    /// Steps forward one item, wrapping from the last item to the first; with 4 items, index 3
    /// becomes 0. curID follows the same rule as in OnGoLeftBtnClick.
    /// </summary>
    private void OnGoRightBtnClick(GameObject go)
    {
        if (curIndex == allDatas.Count - 1)
        {
            curIndex = 0;
        }
        else
        {
            curIndex++;
        }
        if (type == (int)TYPE_BOXAWARD.GAMESTORE)
        {
            curID = allDatas[curIndex].SalesID;
        }
        else if (type == (int)TYPE_BOXAWARD.BINFENSHOPBOX
            || type == (int)TYPE_BOXAWARD.HEFUHUODONG_STORE
            || type == (int)TYPE_BOXAWARD.CALLBACK_STORE)
        {
            curID = allDatas[curIndex].ShopDataID;
        }

        RefreshUI();
    }

    /// <summary>
    /// Searches the list in order for the item whose key matches id, using SalesID for GAMESTORE
    /// and ShopDataID for the other kinds. The first match wins. When nothing matches it returns 0,
    /// so the first item is shown while curID keeps the unmatched id.
    /// </summary>
    private int GetShopItemIndexByID(int id)
    {
        for (int i = 0; i < allDatas.Count; i++)
        {
            ShopItemData item = allDatas[i];
            int curId = 0;
            if (type == (int)TYPE_BOXAWARD.GAMESTORE)
            {
                curId = item.SalesID;
            }
            else if (type == (int)TYPE_BOXAWARD.BINFENSHOPBOX || type == (int)TYPE_BOXAWARD.HEFUHUODONG_STORE
                || type == (int)TYPE_BOXAWARD.CALLBACK_STORE || type == (int)TYPE_BOXAWARD.PRIVILEGE_STORE)
            {
                curId = item.ShopDataID;
            }

            if (curId == id)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Entry point for the caller after Open. It keeps the given list by reference, finds the
    /// starting index and draws it. type must already be set, which Open does through SetType,
    /// because both the index lookup and RefreshUI branch on it.
    /// </summary>
    public void SetDataList( List<ShopItemData> shopItemDatas, int id)
    {
        allDatas = shopItemDatas;
        curID = id;
        curIndex = GetShopItemIndexByID(id);
		
        RefreshUI();
    }

    /// <summary>
    /// Fills the popup for the current item according to type. Kinds other than GAMESTORE look up
    /// their config by curID and close the popup if it is missing. The labels follow one pattern:
    /// purchases left, price in red when one unit is unaffordable, original price, then
    /// RefreshGoods for the reward goods.
    /// </summary>
    public void RefreshUI()
    {
        // gIcon is created once, kept hidden under the panel, and reused for every quantity tip.
        if (gIcon == null)
        {
            gIcon = GetGoodsIcon();
            gIcon.transform.parent = aTmUIPanel.transform;
            gIcon.transform.localPosition = Vector3.zero;
            gIcon.transform.localScale = UnityEngine.Vector2.one;
            ShowHideTool.SetObjActive(gIcon.gameObject, false);
            // Routes the tip's selection back into BuyTipsCallBack.
            gIcon.DPSelectedItem = BuyTipsCallBack;
        }

        StringBuilder sb = new StringBuilder();
        if (type == (int)TYPE_BOXAWARD.GAMESTORE)
        {
            ShopGoodsInfo sgi = allDatas[curIndex].goodsInfo;
            if (sgi != null)
            {
                int curBuyTime = allDatas[curIndex].BuyTimes;
                long myMoney = Global.GetRoleOwnNumByMoneyType(sgi.MoneyType);
                int maxTime = sgi.GouMaiNum;
                int cost = sgi.Price;
                // Only the GAMESTORE and BINFENSHOPBOX branches set Price; the other kinds leave
                // the last value in place.
                if (GameEngine.Logic.Context.IsTaiWan)
                {
                    Price = cost;
                }
                // Original price from the discounted price, treating Discount as tenths: Price 80
                // with Discount 8 gives 80 times 10 divided by 8, rounded to 100.
                int TitlePrice = Mathf.RoundToInt(sgi.Price * 10f / (float)sgi.Discount);

                m_zuanshisprite.spriteName = UIHelper.GetCurrencyAtlasSpriteName(sgi.MoneyType);
                m_curIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(sgi.MoneyType);

                sb.Append(Localization.Get("STR_KEGOUMAICISHU332"));
                // An exhausted limit shows a red 0 instead of a negative count; otherwise it shows
                // the limit minus the purchases made, so 5 minus 2 shows 3.
                if (curBuyTime >= maxTime)
                {
                    sb.Append(UIConst.NewUI_Str_Red);
                    sb.Append(0);
                    sb.Append("[-]");
                }
                else
                {
                    sb.Append(maxTime - curBuyTime);
                }
                m_tips.text = sb.ToString();

                // Clears the builder so it can be reused for the next label.
                sb.Remove(0, sb.Length);
                // The price turns red when the player's balance in that currency is below the cost
                // of one unit.
                if (myMoney >= cost)
                {
                    sb.Append(cost);
                }
                else
                {
                    sb.Append(UIConst.NewUI_Str_Red);
                    sb.Append(cost);
                    sb.Append("[-]");
                }
                m_zuanshiLAb.text = sb.ToString();

                sb.Remove(0, sb.Length);
                m_BtnLab.text = Localization.Get(("STR_Tips_Buy"));
                m_oldValue.text = TitlePrice.ToString();
                // The detail panel shows the item's own goods ID.
                RefreshGoods(sgi.GoodsID);
                m_GoLeft.gameObject.SetActive(true);
                m_GoRight.gameObject.SetActive(true);
            }
        }
        else if (type == (int)TYPE_BOXAWARD.BINFENSHOPBOX)
        {
            ColorfulShopTable cst = BinFenActiveShopData.GetShopVO(curID);
            if (cst == null)
            {
                Close();
                return;
            }
            // BinFen shows an old-price currency and amount from the config, separate from the
            // currency actually charged.
            m_curIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(cst.oldMoneyType);
            m_oldValue.text = cst.oldMoneyNum.ToString();
            int curBuyTime = allDatas[curIndex].BuyTimes;
            long myMoney = Global.GetRoleOwnNumByMoneyType(cst.useMoneyType);
            int maxTime = cst.goumaicishu;
            long cost = cst.useMoneyNum;
            if (GameEngine.Logic.Context.IsTaiWan)
            {
                Price = (int)cst.useMoneyNum;
            }
            m_zuanshisprite.spriteName = UIHelper.GetCurrencyAtlasSpriteName(cst.useMoneyType);

            sb.Append(Localization.Get("STR_KEGOUMAICISHU332"));
            if (curBuyTime >= maxTime)
            {
                sb.Append(UIConst.NewUI_Str_Red);
                sb.Append(0);
                sb.Append("[-]");
            }
            else
            {
                sb.Append(maxTime - curBuyTime);
            }
            m_tips.text = sb.ToString();

            sb.Remove(0, sb.Length);
            m_BtnLab.text = Localization.Get(("STR_Tips_Buy"));
            if (myMoney >= cost)
            {
                sb.Append(cst.useMoneyNum);
            }
            else
            {
                sb.Append(UIConst.NewUI_Str_Red);
                sb.Append(cst.useMoneyNum);
                sb.Append("[-]");
            }
            m_zuanshiLAb.text = sb.ToString();

            sb.Remove(0, sb.Length);
            // Only the first reward entry drives the detail panel; the loop breaks after it.
            if (cst.jiangli != null)
            {
                foreach (GoodsData gd in cst.jiangli)
                {
                    RefreshGoods(gd.GoodsID);
                    break;
                }
            }
            m_GoLeft.gameObject.SetActive(true);
            m_GoRight.gameObject.SetActive(true);
        }
        else if (type == (int)TYPE_BOXAWARD.HEFUHUODONG_STORE)
        {
            RefreshUI_HeFuHuoDongHandle();
        }
        else if (type == (int)TYPE_BOXAWARD.CALLBACK_STORE)
        {
            ShopItem shopVO = CallBackShopData.GetShopVO(curID);
            if (shopVO == null)
            {
                Close();
                return;
            }
            m_curIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(shopVO.PriceType);
            m_oldValue.text = shopVO.OrgPrice.ToString();
            int curBuyTime = allDatas[curIndex].BuyTimes;
            long myMoney = Global.GetRoleOwnNumByMoneyType(shopVO.PriceType);
            int maxTime = shopVO.Limit;
            long cost = shopVO.Price;

            m_zuanshisprite.spriteName = UIHelper.GetCurrencyAtlasSpriteName(shopVO.PriceType);

            sb.Append(Localization.Get("STR_KEGOUMAICISHU332"));
            if (curBuyTime >= maxTime)
            {
                sb.Append(UIConst.NewUI_Str_Red);
                sb.Append(0);
                sb.Append("[-]");
            }
            else
            {
                sb.Append(maxTime - curBuyTime);
            }
            m_tips.text = sb.ToString();

            sb.Remove(0, sb.Length);
            m_BtnLab.text = Localization.Get(("STR_Tips_Buy"));
            if (myMoney >= cost)
            {
                sb.Append(shopVO.Price);
            }
            else
            {
                sb.Append(UIConst.NewUI_Str_Red);
                sb.Append(shopVO.Price);
                sb.Append("[-]");
            }
            m_zuanshiLAb.text = sb.ToString();

            sb.Remove(0, sb.Length);
            if (shopVO.GoodsItem != null)
            {
                // GoodsItem is parsed into goods entries, and only the first one is shown.
                AldaRix.Common.DictionaryView<int, GoodsData> items = GoodsManager.ParseArray(shopVO.GoodsItem);
                if (items != null)
                {
                    foreach (GoodsData gd in items.Values)
                    {
                        RefreshGoods(gd.GoodsID);
                        break;
                    } 
                }
            }
            m_GoLeft.gameObject.SetActive(true);
            m_GoRight.gameObject.SetActive(true);
        }
        else if (type == (int)TYPE_BOXAWARD.PRIVILEGE_STORE)
        {
            RefreshUI_PrivilegeMallandle();
            // Runs after the helper, which shows the arrows, so privilege items end with both
            // arrows hidden and cannot be paged.
            m_GoLeft.gameObject.SetActive(false);
            m_GoRight.gameObject.SetActive(false);
        }
        if (GameEngine.Logic.Context.IsTaiWan)
        {
            // In Taiwan mode, MaxNum is cut from the tips text: the part between the first and
            // second '-', with ']' removed. It relies on the text holding at least one '-', since
            // index 1 of the split must exist.
            MaxNum = m_tips.text.Split('-')[1].Replace("]", String.Empty);
        }
    }

    /// <summary>
    /// 刷新冬日有礼界面
    /// </summary>
    private void RefreshUI_HeFuHuoDongHandle()
    {
        // Looks up the HeFu config by curID and fills the same labels as the other branches of
        // RefreshUI, closing the popup when the config is missing.
        HeFuHuoDongStoreVO hefuhuodongstoreVO = ConfigVO<HeFuHuoDongStoreVO>.Instance.GetData(curID);
        if (hefuhuodongstoreVO == null)
        {
            Close();
            return;
        }
        m_curIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(hefuhuodongstoreVO.oldMoneyType);
        m_oldValue.text = hefuhuodongstoreVO.oldMoneyNum.ToString();
        int curBuyTime = allDatas[curIndex].BuyTimes;
        long myMoney = Global.GetRoleOwnNumByMoneyType(hefuhuodongstoreVO.useMoneyType);
        int maxTime = hefuhuodongstoreVO.goumaicishu;
        long cost = hefuhuodongstoreVO.useMoneyNum;
        m_zuanshisprite.spriteName = UIHelper.GetCurrencyAtlasSpriteName(hefuhuodongstoreVO.useMoneyType);

        StringBuilder sb = new StringBuilder();
        sb.Append(Localization.Get("STR_KEGOUMAICISHU332"));
        // Same remaining-count rule as RefreshUI: a red 0 once the limit is reached.
        if (curBuyTime >= maxTime)
        {
            sb.Append(UIConst.NewUI_Str_Red);
            sb.Append(0);
            sb.Append("[-]");
        }
        else
        {
            sb.Append(maxTime - curBuyTime);
        }
        m_tips.text = sb.ToString();

        sb.Remove(0, sb.Length);
        m_BtnLab.text = Localization.Get(("STR_Tips_Buy"));
        if (myMoney >= cost)
        {
            sb.Append(hefuhuodongstoreVO.useMoneyNum);
        }
        else
        {
            sb.Append(UIConst.NewUI_Str_Red);
            sb.Append(hefuhuodongstoreVO.useMoneyNum);
            sb.Append("[-]");
        }
        m_zuanshiLAb.text = sb.ToString();

        sb.Remove(0, sb.Length);
        // jiangli holds a single goods entry, parsed directly rather than as a list.
        GoodsData goodsData = GoodsManager.Parse(hefuhuodongstoreVO.jiangli);
        RefreshGoods(goodsData.GoodsID);
        // RefreshUI does not hide the arrows for this kind, so HeFu items can be paged.
        m_GoLeft.gameObject.SetActive(true);
        m_GoRight.gameObject.SetActive(true);
    }
    /// <summary>
    /// 刷新贵族特权商店
    /// </summary>
    private void RefreshUI_PrivilegeMallandle()
    {
        // Same flow as the HeFu helper, reading the privilege config by curID.
        SirMallVO sm = ConfigVO<SirMallVO>.Instance.GetData(curID);
        if (sm == null)
        {
            Close();
            return;
        }
        m_curIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(sm.oldMoneyType);
        m_oldValue.text = sm.oldMoneyNum.ToString();
        int curBuyTime = allDatas[curIndex].BuyTimes;
        long myMoney = Global.GetRoleOwnNumByMoneyType(sm.useMoneyType);
        int maxTime = sm.goumaicishu;
        long cost = sm.useMoneyNum;
        m_zuanshisprite.spriteName = UIHelper.GetCurrencyAtlasSpriteName(sm.useMoneyType);

        StringBuilder sb = new StringBuilder();
        sb.Append(Localization.Get("STR_KEGOUMAICISHU332"));
        if (curBuyTime >= maxTime)
        {
            sb.Append(UIConst.NewUI_Str_Red);
            sb.Append(0);
            sb.Append("[-]");
        }
        else
        {
            sb.Append(maxTime - curBuyTime);
        }
        m_tips.text = sb.ToString();

        sb.Remove(0, sb.Length);
        m_BtnLab.text = Localization.Get(("STR_Tips_Buy"));
        if (myMoney >= cost)
        {
            sb.Append(sm.useMoneyNum);
        }
        else
        {
            sb.Append(UIConst.NewUI_Str_Red);
            sb.Append(sm.useMoneyNum);
            sb.Append("[-]");
        }
        m_zuanshiLAb.text = sb.ToString();

        sb.Remove(0, sb.Length);
        GoodsData goodsData = GoodsManager.Parse(sm.jiangli);
        RefreshGoods(goodsData.GoodsID);
        // RefreshUI hides the arrows again right after this helper returns.
        m_GoLeft.gameObject.SetActive(true);
        m_GoRight.gameObject.SetActive(true);
    }
    /// <summary>
    /// 改变详细信息
    /// </summary>
    /// <param name="goodsID"></param>
    private void RefreshGoods(int goodsID)
	{
        // Fills the detail panel and the reward grid for one goods ID; an unknown ID leaves them
        // unchanged. The title gets quality color markup, the image path is built from IconCode,
        // and the frame comes from GetPingZhiKuangObjName. Rewards come from a random drop list
        // when ExecMagic names one, otherwise from the goods pack with the same ID.
        StringBuilder sb = new StringBuilder();
        GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        if (goodVo != null)
        {
            String qualityColor = GoodsManager.GetGoodsQualityColor(goodVo.GoodsQuality);
            // Wraps the title in NGUI color markup, as [color]Title[-]; an empty color leaves the
            // title plain.
            if (!qualityColor.Equals(String.Empty))
            {
                sb.Append("[");
                sb.Append(qualityColor);
                sb.Append("]");
                sb.Append(goodVo.Title);
                sb.Append("[-]");
            }
            else
            {
                sb.Append(goodVo.Title);
            }
            m_title.text = sb.ToString();

            sb.Remove(0, sb.Length);
            // Image path built from the goods' IconCode and handed to the network image widget.
            sb.AppendFormat("NetImages/GameRes/MU2Images/Goods/{0}.png", goodVo.IconCode);
            m_GoodImg.URL = sb.ToString();

            sb.Remove(0, sb.Length);
            m_PingZhiColorPic.spriteName = GetPingZhiKuangObjName(goodVo.GoodsQuality);

            int randomID = 0;

            // A non-empty ExecMagic marks the goods as random and supplies the drop list id inside
            // its parentheses.
            if (!String.IsNullOrEmpty(goodVo.ExecMagic))
            {
                isRandom = true;
                m_randomTitle.text = Localization.Get("STR_SUIJIHUODEYIXIA333");
                int start = goodVo.ExecMagic.IndexOf('(');
                int end = goodVo.ExecMagic.IndexOf(')');
                // Both brackets must exist with ')' after '('; otherwise randomID stays 0.
                if (start >= 0 && end >= 0 && end > start)
                {
                    // Takes the text strictly between the brackets; start 4 and end 9 give
                    // Substring(5, 4).
                    string tempString = goodVo.ExecMagic.Substring(start + 1, end - 1 - start);
                    if (tempString != null && !String.IsNullOrEmpty(tempString))
                    {
                        // A comma list holds one id per occupation, and the entry whose index
                        // equals the player's Occupation is used; for example, 101,102,103 with
                        // Occupation 1 gives 102. An Occupation beyond the list leaves randomID at
                        // 0.
                        if (tempString.Contains(","))
                        {
                            string[] idArr = tempString.Split(',');
                            for (int i = 0; i < idArr.Length; i++)
                            {
                                if (i != Global.Data.roleData.Occupation)
                                {
                                    continue;
                                }

                                int.TryParse(idArr[i], out randomID);
                                break;
                            }
                        }
                        else
                        {
                            int.TryParse(tempString, out randomID);
                        }
                    }
                }
            }
            else
            {
                isRandom = false;
                m_randomTitle.text = Localization.Get("STR_KEHUODEYIXIADAO334");
            }

            // Existing grid children are reused by position, so icons are not recreated on every
            // refresh.
            int curNum = m_AwardGrid.transform.childCount;
            AldaRix.Common.DictionaryView<int, GoodsData> glist = null;
            // randomID 0 means there is no usable drop list, so the goods pack is used even for
            // random goods.
            if (isRandom && randomID > 0)
            {
                MonsterGoodsListVO monVo = ConfigVO<MonsterGoodsListVO>.Instance.GetData(randomID);
                if (monVo != null)
                {
                    glist = GoodsManager.ParseArray2(monVo.GoodsID);
                }
            }
            else
            {
                GoodsPackVO goodsPackVo = ConfigVO<GoodsPackVO>.Instance.GetData(goodVo.ID);
                if (goodsPackVo != null)
                {
                    glist = GoodsManager.ParseArray(goodsPackVo.Item);
                }
            }

            // Children beyond the new count are hidden, not destroyed; 5 children and 3 rewards
            // hide children 3 and 4.
            int glistCount = glist != null ? glist.Count : 0;
            if (glistCount < curNum)
            {
                for (int i = glistCount; i < curNum; i++)
                {
                    m_AwardGrid.transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            int index = 0;
            if (glist != null)
            foreach(GoodsData goodData in glist.Values)
            {
                // Null entries are skipped without advancing index, so the next reward takes that
                // slot.
                if (goodData == null)
                {
                    continue;
                }

                GoodsIcon tempGoodsIcon = null;
                // A child is reused only if it has a GoodsIcon; otherwise a new icon is created
                // and parented to the grid.
                if (curNum > index)
                {
                    Transform childTransform = m_AwardGrid.transform.GetChild(index);
                    if (childTransform != null 
                        && childTransform.GetComponent<GoodsIcon>() != null)
                    {
                        tempGoodsIcon = childTransform.GetComponent<GoodsIcon>();
                    }
                }
                if (tempGoodsIcon == null)
                {
                    tempGoodsIcon = GetGoodsIcon();
                    tempGoodsIcon.SetIconParent(m_AwardGrid.transform);
                }
                tempGoodsIcon.gameObject.SetActive(true);
                tempGoodsIcon.goodsData = goodData;

                // Locals declared in the loop give each icon's click handler its own goods for the
                // tip.
                GoodsData tipData = goodData;
                tempGoodsIcon.OnMouseButtonUp = ((GameObject s) =>
                {
                    TMTools.ShowTip(tempGoodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, tipData);
                });
                index++;
            }
			// Asks the grid to lay out its children again after icons were shown, hidden or added.
			if (m_AwardGrid.GetComponent<UIGrid>() != null)
            {
                m_AwardGrid.GetComponent<UIGrid>().repositionNow = true;
            }
		}
	}
    /// <summary>
    /// Maps quality levels 1 to 5 to frame sprite names, 0 to an empty name, and any other value to
    /// a default frame sprite.
    /// </summary>
    protected string GetPingZhiKuangObjName(int pingZhi)
    {
        switch (pingZhi)
        {
            case 0:
                return String.Empty;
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
    #region 截图相关
    /// <summary>
    /// Fills the backdrop only when it has no texture yet, so repeated calls keep the first
    /// texture. The default takes the blurred UI capture, and false takes the blurred scene
    /// capture. Unity's null check on mBak also treats a destroyed component as absent.
    /// </summary>
    public void AddBak(bool uiBackground = true)
    {
        if (mBak && mBak.mainTexture == null)
        {
            if (uiBackground)
            {
                mBak.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
            }
            else
            {
                mBak.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();
            }
        }
    }

    /// <summary>
    /// Hands the backdrop texture back through ReleaseBlurSceneBackground and clears the slot, so a
    /// later AddBak can fill it again. It does nothing when there is no texture.
    /// </summary>
    public void CloseBak()
    {
        if (mBak && mBak.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(mBak.mainTexture as RenderTexture, true);
            mBak.mainTexture = null;
        }
    }
    #endregion
}
