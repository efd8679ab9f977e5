/*
 * Runs a pop-up for buying a gift pack in bulk, in one of five variants picked by the integer
 * `type` (0 to 4, matching the dragon, thearchy, star, ordinary-dice and high-dice localization
 * keys). `Open` loads the layout and calls `LoadStaticInfo`, which fills two goods IDs, their
 * counts and a unit price, either from a system parameter string or from the divination config.
 * `GetComponent`, reached through `InitializeComponent`, wires the buttons and chooses the paying
 * currency. `RefreshStaticUI`, run once the layout has loaded, builds one grid row per goods. The
 * quantity label is the only store of `CurBuyNum`, and the buy button checks the balance, asks for
 * confirmation and sends a request that depends on `type`. The server's replies arrive in the
 * `Handle` methods, which close the window and show the award tip.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Text;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Tools;
public class LiBaoDetailUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the answers to buying the treasure, god-treasure and divination gifts reach the
    /// window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Each observer reads the first field of the reply as the integer result code and passes
        // it to the handler for that gift family.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_DIG_BUY_GIFT, e => HandleBuyGift(Global.SafeConvertToInt32(e.fields[0])));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GODTREASURE_BUYGIFT, e => HandleThearchyBuyGift(Global.SafeConvertToInt32(e.fields[0])));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_DIVINE_BUYGIFT, e => HandleYSDivinationBuyGift(Global.SafeConvertToInt32(e.fields[0])));
    }

    /// <summary>
    /// Child object names looked up by `GetComponent`; they must match the names in the layout
    /// loaded from `UI_BAOZANGGIFT_PATH`, or the lookups come back empty.
    /// </summary>
    protected const string n_RaiseBtn = "RaiseBtn";
    protected const string n_AddBtn = "AddBtn";
    protected const string n_MaxBtn = "MaxBtn";
    protected const string n_BuyBtn = "BuyBtn";

    protected const string n_LiBaoText = "LiBaoText";
    protected const string n_NumCount = "NumCount";
    protected const string n_CoinCount = "CoinCount";

    protected const string n_bak = "bak";
    protected const string n_Item = "Item";
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_Center = "Center";
    protected const string n_ItemGrid = "ItemGrid";

    private const string numCountBg = "NumCountBg";

    protected const string n_coinIcon = "coinIcon";
    //控件变量声明
    protected TMButton m_CloseBtn;
    protected TMButton m_RaiseBtn;
    protected TMButton m_AddBtn;
    protected TMButton m_MaxBtn;
    protected TMButton m_BuyBtn;

    protected UILabel m_LiBaoText;
    protected UILabel m_NumCount;
    protected UILabel m_CoinCount;

    protected UITexture m_bak;

    protected GameObject m_Item;
    protected GameObject m_Center;
    protected UIGrid m_ItemGrid;
    private GameObject m_numCountBg;

    protected UISprite m_coinIcon;

    /// <summary>
    /// Currency compared against `MoneyTypes` in `OnBuyBtnClick`. For types 3 and 4 it is copied
    /// from the divination config's cost type, for type 2 it is `ZuanShi`, and otherwise it is
    /// `YuanBao`.
    /// </summary>
    private int useMoneyType;
    /// <summary>
    /// Gift variant set by `SetParam`; `LoadStaticInfo`, `GetComponent`, `RefreshStaticUI` and the
    /// buy callbacks all branch on it, so it must hold its value before `Open` runs.
    /// </summary>
    private int type;
    /// <summary>
    /// The -1 default marks a goods slot that configuration did not fill; `RefreshStaticUI` and the
    /// award handlers skip any slot still below 0.
    /// </summary>
    private int goods1 = -1;
    private int goods1Count = -1;
    private int goods2 = -1;
    private int goods2Count = -1;
    /// <summary>
    /// Unit price per goods1 item; the total shown is `giftPrice * goods1Count * CurBuyNum`.
    /// </summary>
    private int giftPrice = -1;

    private StringBuilder stringBuilder = new StringBuilder();

    /// <summary>
    /// Empties the shared builder in place; calling it on an empty builder does nothing.
    /// </summary>
    private void StringClear()
    {
        if (stringBuilder.Length > 0)
        {
            stringBuilder.Remove(0, stringBuilder.Length);
        }
    }

    /// <summary>
    /// Stored only as the text of the quantity label. The getter returns 0 for empty text, and
    /// `int.Parse` throws `FormatException` if the label holds anything that is not a number.
    /// </summary>
    public int CurBuyNum
    {
        get
        {
            if (String.IsNullOrEmpty(m_NumCount.text))
            {
                return 0;
            }
            else
            {
                return int.Parse(m_NumCount.text);
            }
        }

        // Clamps to 1..99 before writing the label. For example, the minus button at 1 asks for 0
        // and gets 1, and 120 from the keyboard becomes 99. Every set then refreshes the grid rows
        // through `UpdateItems`.
        set
        {
            if (value <= 0)
            {
                value = 1;
            }
            if (value > 99)
            {
                value = 99;
            }

            m_NumCount.text = value.ToString();
            UpdateItems();
        }
    }

    /// <summary>
    /// Also stored only in its label text; the setter floors negative totals at 0 and does not
    /// recompute anything itself, so callers must set it after changing `CurBuyNum`.
    /// </summary>
    public int TotalBuyMoney
    {
        get
        {
            if (String.IsNullOrEmpty(m_CoinCount.text))
            {
                return 0;
            }
            else
            {
                return int.Parse(m_CoinCount.text);
            }
        }

        set
        {
            if (value < 0)
            {
                value = 0;
            }

            m_CoinCount.text = value.ToString();
        }
    }


    /// <summary>
    /// Maps goods ID to its instantiated grid row so that `UpdateItems` can rewrite the counts when
    /// the quantity changes; it is filled by `RefreshStaticUI`.
    /// </summary>
    private DictionaryView<int, GameObject> itemDir = new DictionaryView<int, GameObject>();

    //生存类型声明
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_GiftDragon;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }




    public override void SetParam(object param)
    {
        if (param != null)
        {
            // The incoming parameter is unboxed straight to an int for `type`.
            string str = param as string;
            type = (int)param;
        }
    }

    public override void Open()
    {
        // Closing first tears down a previous instance through `Close`/`Reset` before the window
        // is rebuilt.
        if (isOpen())
            Close();

        m_bIsFullScreenUI = false;

        base.Open();

        // The layout load drives `InitializeComponent` and `OnUILoadFinish`, which find the
        // controls and build the rows; `LoadStaticInfo` fills the goods fields those rows are
        // built from.
        LoadUIByPath(UIConst.UI_BAOZANGGIFT_PATH);

        //载入静态数据
        LoadStaticInfo();

        OpenForm();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        GetComponent();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        //刷新静态界面信息
        RefreshStaticUI();
    }

    public override void Close()
    {
        // Removes the blurred backdrop added in `RefreshStaticUI` before the base class closes the
        // window.
        Reset();

        base.Close();
    }

    /// <summary>
    /// Dragon gift request: sends the colon-joined role ID and quantity as text. It does nothing
    /// when the game is not in play or there is no network object.
    /// </summary>
    private void RequestBuy(int buyNum)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        if (GameUIFrameLogic.GetInstance().Net == null)
            return;
        string gMsg = TMTools.GetStringWithSplitStr(":"
            , GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID
            , buyNum);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_DIG_BUY_GIFT, gMsg);
    }

    /// <summary>
    /// Thearchy gift request: sends a serialized message that carries only the count, with the same
    /// play-state and network guards.
    /// </summary>
    private void RequestThearchyBuy(int buyNum)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        if (GameUIFrameLogic.GetInstance().Net == null)
            return;
        MsgGodTreasureBuyGiftReq req = new MsgGodTreasureBuyGiftReq();
        req.m_count = buyNum;
        byte[] bytes = DataHelperEx.ObjectToBytes(req);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GODTREASURE_BUYGIFT, bytes);
    }

    // 鸿福齐天礼包购买
    private void CMD_SPR_DIVINE_BUYGIFTRequestBuy(int buyNum, bool isHigh) {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        if (GameUIFrameLogic.GetInstance().Net == null)
            return;
        MsgDivineGiftReq msgReq = new MsgDivineGiftReq();
        msgReq.GiftTypes = isHigh ? 1 : 0;
        msgReq.GiftNum = buyNum;
        byte[] bytes = DataHelperEx.ObjectToBytes(msgReq);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_DIVINE_BUYGIFT, bytes);
    }

    /// <summary>
    /// Builds the window's contents. It clears `itemDir` first, so rows registered earlier are
    /// forgotten before new ones are added under the grid.
    /// </summary>
    private void RefreshStaticUI()
    {
        this.itemDir.Clear();
        UIManage.AddBlurBak(m_bak, true);
        StringClear();
        string msg = string.Empty;
        // The description needs both goods to resolve in `GoodVO` config; otherwise the text is
        // left empty. Types outside 0..4 also leave it empty.
        if (goods1 >= 0 && goods2 >= 0)
        {
            GoodVO goods1vo = ConfigVO<GoodVO>.Instance.GetData(goods1);
            GoodVO goods2vo = ConfigVO<GoodVO>.Instance.GetData(goods2);
            if (goods1vo != null && goods2vo != null)
            {


                if (type == 0)
                {
                    msg = string.Format(TMUITool.GetStringByLocalization("STR_DIVINE_BUYDRAGON"), goods1vo.Title, goods2vo.Title);
                }
                else if (type == 1)
                {
                    msg = string.Format(TMUITool.GetStringByLocalization("STR_DIVINE_BUYTHEARCHY"), goods1vo.Title, goods2vo.Title);
                }
                else if (type == 2)
                {
                    msg = string.Format(TMUITool.GetStringByLocalization("STR_DIVINE_BUYSTAR"), goods1vo.Title, goods2vo.Title);
                }
                else if (type == 3)
                {//普通占卜
                    msg = string.Format(TMUITool.GetStringByLocalization("STR_DIVINE_BUYDICE"), goods1vo.Title, goods2vo.Title);
                }
                else if (type == 4) {
                    msg = string.Format(TMUITool.GetStringByLocalization("STR_DIVINE_BUYHIGHDICE"), goods1vo.Title, goods2vo.Title);
                }
            }

        }
        m_LiBaoText.text = msg;
        StringClear();

        //当前购买数量
        CurBuyNum = 1;
        // Example: with `giftPrice` 80 and `goods1Count` 2, one pack shows 160.
        TotalBuyMoney = giftPrice * goods1Count * CurBuyNum;


        // The list holds at most two entries, goods1 then goods2, and only those with an ID of 0
        // or more. The row index `i` below therefore means "bought goods" at 0 and "bonus goods"
        // at 1 when both exist.
        List<GoodsData> randGoodList = new List<GoodsData>();
        if (goods1 >= 0)
        {
            GoodsData tmpData = new GoodsData();
            tmpData.GoodsID = goods1;
            tmpData.GCount = goods1Count;
            randGoodList.Add(tmpData);
        }
        if (goods2 >= 0)
        {
            GoodsData tmpData = new GoodsData();
            tmpData.GoodsID = goods2;
            tmpData.GCount = goods2Count;
            randGoodList.Add(tmpData);
        }
        UILabel itemName = null;
        UISprite grantMoney = null;
        UISprite GrantCoin = null;
        UILabel GrantCoinNum = null;
        UILabel goodCount = null;
        GameObject ZengSpr = null;
        GoodsData tempGoods = null;

        if (randGoodList != null && randGoodList.Count > 0)
        {
            for (int i = 0; i < randGoodList.Count; i++)
            {
                tempGoods = randGoodList[i];

                // Clones the hidden `m_Item` template under the grid; a failed clone skips that
                // goods.
                GameObject item = NGUITools.AddChild(m_ItemGrid.gameObject, m_Item);
                if (item == null) continue;
                item.SetActive(true);
                itemName = GetLabel("title", item);

                grantMoney = GetSprite("MoneySprite", item);
                GrantCoin = GetSprite("CoinSprite", item);
                GrantCoinNum = GetLabel("CoinNum", item);
                goodCount = GetLabel("GoodsCount", item);

                ZengSpr = GetGameObject("ZengSpr", item);



                GoodVO goodsData = ConfigVO<GoodVO>.Instance.GetData(tempGoods.GoodsID);
                if (goodsData == null)
                {
                    // A goods ID with no config entry stops row building, so no later goods get a
                    // row either.
                    break;
                }
                // Registered before the row's labels are filled so that later quantity changes
                // reach this row.
                itemDir.Add(tempGoods.GoodsID, item);

                GoodsIcon icon = GetGoodsIcon(tempGoods);
                if (icon != null)
                {
                    icon.SetPartent(item.transform);
                    icon.transform.localPosition = new Vector3(62f, 33f, 0);
                    // Hides every child of the icon except `GoodImg`, leaving only the picture
                    // visible.
                    for (int k = 0; k < icon.transform.childCount; k++)
                    {
                        Transform child = icon.transform.GetChild(k);
                        if (child != null
                            && !child.name.Equals("GoodImg"))
                        {
                            child.gameObject.SetActive(false);
                        }
                    }
                    // 增加拖拽
                    icon.gameObject.AddComponent<UIDragScrollView>();
					
					icon.OnMouseButtonUp = (GameObject s) =>
					{
						TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.None, icon.goodsData);
					};
                }

          


                // The first row always uses the gold sprites; the second row's sprites depend on
                // `type`.
                if (i == 0)
                {
                    itemName.text = TMUITool.GetStringByLocalization("STR_DIVINE_BUYGET");
                    grantMoney.spriteName = "JinBiBao_JL";
                    GrantCoin.spriteName = "Gold";

                    grantMoney.MakePixelPerfect();
                }
                else if(i==1)
                {
                    itemName.text =TMUITool.GetStringByLocalization("STR_DIVINE_BUYSEND");

                    if (type == 0)
                    {
                        grantMoney.spriteName = "JuLongBi_JL";
                        GrantCoin.spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.DragonMoney);
                    }
                    else if (type == 1)
                    {
                        grantMoney.spriteName = "ShiLuoZhiCheng_ShenYao_Title";
                        GrantCoin.spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.GodTreasureKey);
                    }
                    else if (type == 2)
                    {
                        // For types 2 to 4 the bonus icon is moved slightly and enlarged by 1.3 on
                        // X and Y.
                        if (icon != null)
                        {
                            icon.transform.localPosition = new Vector3(55f, 35f, 0);
                            icon.transform.localScale = new Vector3(1.3f, 1.3f, 1.0f);
                        }
                        grantMoney.spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.GalaxyCallMoney);
                        GrantCoin.spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.GalaxyCallMoney);
                    }
                    else if (type == 3)
                    {//普通占卜
                        if (icon != null)
                        {
                            icon.transform.localPosition = new Vector3(55f, 35f, 0);
                            icon.transform.localScale = new Vector3(1.3f, 1.3f, 1.0f);
                        }
                        grantMoney.spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.Divine);
                        GrantCoin.spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.Divine);
                        // Provisional value; it is replaced below when the goods config has a
                        // bracketed number in `ExecMagic`.
                        GrantCoinNum.text =CurBuyNum.ToString();
                    }
                    else if (type == 4)
                    {
                        if (icon != null)
                        {
                            icon.transform.localPosition = new Vector3(55f, 35f, 0);
                            icon.transform.localScale = new Vector3(1.3f, 1.3f, 1.0f);
                        }
                        grantMoney.spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.HighDivine);
                        GrantCoin.spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.HighDivine);
                        GrantCoinNum.text =CurBuyNum.ToString();
                    }
                    


                    grantMoney.MakePixelPerfect();
                }

                goodCount.text = "x" + CurBuyNum;
				// The `ZengSpr` marker appears only on the second row.
				ZengSpr.SetActive(i==1);

                // `ExecMagic` is searched for the first '(' and the first ')'. For example,
                // "ADD(50)" gives indexes 3 and 6 and the text "50"; strings without a
                // well-ordered pair are ignored, and non-numeric text inside throws from
                // `int.Parse`.
                if (!string.IsNullOrEmpty(goodsData.ExecMagic))
                {
                    //(99)
                    int m_Start = goodsData.ExecMagic.IndexOf('(');
                    int m_End = goodsData.ExecMagic.IndexOf(')');
                    if (m_Start >= 0 && m_End >= 0 && m_End > m_Start)
                    {
                        string str = goodsData.ExecMagic.Substring(m_Start + 1, m_End - m_Start - 1);
                        if (!string.IsNullOrEmpty(str))
                        {
					
                            int value = int.Parse(str);
                            if (type == 3) {
                                // `CurBuyNum` is 1 when this runs from `RefreshStaticUI`, so the
                                // label is set to empty here. The multiplied cost only appears at
                                // larger quantities, and those are written by `UpdateItems`.
                                GrantCoinNum.text =CurBuyNum<=1?string.Empty:(YSDivinationData.divineDataCfg.OrdinaryDiceCostNum*CurBuyNum).ToString();
                            }
                            else if(type==4) {
                                GrantCoinNum.text =CurBuyNum<=1?string.Empty:(YSDivinationData.divineDataCfg.HighDiceCostNum*CurBuyNum).ToString();
                            }
                            else{
                                GrantCoinNum.text =CurBuyNum<=1?string.Empty:(CurBuyNum).ToString();
                            }
                        }
                    }
                }
            }

        }

    }

    /// <summary>
    /// Re-labels every registered row for the current quantity. The goods count becomes "x" plus
    /// `CurBuyNum`, and the coin number becomes `CurBuyNum` for types 3 and 4.
    /// </summary>
    private void UpdateItems()
    {
        if (this.itemDir != null && this.itemDir.Count > 0)
        {
            UILabel GrantCoinNum = null;
            UILabel goodCount = null;
            foreach (KeyValuePair<int, GameObject> item in itemDir)
            {
                GameObject go = item.Value;

                GrantCoinNum = GetLabel("CoinNum", go);
                goodCount = GetLabel("GoodsCount", go);

                goodCount.text = "x" + CurBuyNum;

                GoodVO goodsData = ConfigVO<GoodVO>.Instance.GetData(item.Key);
                if (goodsData == null)
                {
                    continue;
                }
                else
                {
                    if(type==4||type==3)
                    {
                        GrantCoinNum.text =CurBuyNum.ToString();
                    }
                    // A bracketed value in `ExecMagic` overrides the coin number with `value *
                    // CurBuyNum`. For example, 50 at quantity 3 shows 150, and this also overrides
                    // the type 3/4 value set above.
                    if (!string.IsNullOrEmpty(goodsData.ExecMagic))
                    {
                        //(99)
                        int m_Start = goodsData.ExecMagic.IndexOf('(');
                        int m_End = goodsData.ExecMagic.IndexOf(')');
                        if (m_Start >= 0 && m_End >= 0 && m_End > m_Start)
                        {
                            string str = goodsData.ExecMagic.Substring(m_Start + 1, m_End - m_Start - 1);
                            if (!string.IsNullOrEmpty(str))
                            {
                                int value = int.Parse(str);
                                GrantCoinNum.text = (value * CurBuyNum) + string.Empty;
                            }
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Entry point for the number keyboard: clamps through `CurBuyNum`, then recomputes the total
    /// from the clamped value.
    /// </summary>
    public void SetCurCount(int count)
    {
        CurBuyNum = count;
        TotalBuyMoney = giftPrice * goods1Count * CurBuyNum;
    }


    private void Reset()
    {
        UIManage.CloseBlurBak(m_bak);
    }

    private void OnCloseBtnClick(GameObject go)
    {
        // Closes this window through the UI manager, not by calling `Close` directly.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_GiftDragon, false, false, true, true, null);

    }
    private void OnRaiseBtnClick(GameObject go)
    {
        // Decrementing at 1 produces 0, which the setter turns back into 1.
        CurBuyNum -= 1;
        TotalBuyMoney = giftPrice * goods1Count * CurBuyNum;
    }
    private void OnAddBtnClick(GameObject go)
    {
        CurBuyNum += 1;
        TotalBuyMoney = giftPrice * goods1Count * CurBuyNum;
    }
    private void OnMaxBtnClick(GameObject go)
    {
        CurBuyNum = 99;
        TotalBuyMoney = giftPrice * goods1Count * CurBuyNum;
    }
    private void OnBuyBtnClick(GameObject go)
    {
        // Diamond payment draws on bound currency first. Example: total 480, bound 300 and regular
        // 500 give 800 ≥ 480 but 300 < 480, so the dialog shows a shortfall of 180.
        if (useMoneyType == (int)MoneyTypes.ZuanShi)
        {
            long bindMoney = Global.GetRoleOwnNumByCostType((int)CostType.BYuanBao);
            long zuanshi = Global.GetRoleOwnNumByCostType((int)CostType.YuanBao);
            //总额不够
            if (bindMoney + zuanshi < TotalBuyMoney)
            {
                // The combined balance cannot cover the total: close and show the guide window for
                // bound diamonds instead of sending anything.
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_GiftDragon, false, false, true, true, null);
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi);
            }
            else if (bindMoney < TotalBuyMoney)
            {
                //绑钻不够
                StringBuilderTool.Instance.Clear();
                StringBuilderTool.Instance.AppendFormat(TMUITool.GetStringByLocalization("STR_DIVINE_BINDNOENOUGH"), (TotalBuyMoney - bindMoney).ToString());
                TMUITool.MessageBox(StringBuilderTool.Instance.ParseString(), (GameObject s1) =>
                {
                    // The confirm callback reads `CurBuyNum` when pressed. Type 2 goes through
                    // `XingHenDataManager`, and types 3 and 4 use the divination request.
                    if(type==2)
                    {
                        XingHenDataManager.RequestBuyGalaxy(CurBuyNum);
                    }
                    else if(type==4||type==3)
                    {
                        this.CMD_SPR_DIVINE_BUYGIFTRequestBuy(CurBuyNum, type == 4);
                    }
                });
            }
            else
            {
                //可以购买
                StringBuilderTool.Instance.Clear();
                StringBuilderTool.Instance.AppendFormat(TMUITool.GetStringByLocalization("STR_DIVINE_BINDCANBUY"), TotalBuyMoney.ToString(), UIHelper.getBindYuanBaoName());
                TMUITool.MessageBox(StringBuilderTool.Instance.ParseString(), (GameObject s1) =>
                {
                    if(type==2)
                    {
                        XingHenDataManager.RequestBuyGalaxy(CurBuyNum);
                    }
                    else if(type==4||type==3)
                    {
                        this.CMD_SPR_DIVINE_BUYGIFTRequestBuy(CurBuyNum, type == 4);
                    }
                });
            }
        }
        else if ((useMoneyType == (int)MoneyTypes.YuanBao))
        {
            // Ingot payment compares only `UserMoney` with the total.
            if (Global.Data.roleData.UserMoney < TotalBuyMoney)
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_GiftDragon, false, false, true, true, null);
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
            }
            else
            {
                // After confirmation the request is picked by `type`: 0 dragon, 1 thearchy, 3 and
                // 4 divination, and the total is recomputed afterwards.
                TMUITool.MessageBox(string.Format(TMUITool.GetStringByLocalization("STR_DIVINE_ZUANCANBUY"), TotalBuyMoney), (GameObject s1) =>
                {
                    if(type==0)
                    {
                        RequestBuy(CurBuyNum);
                    }
                    else if(type==1)
                    {
                        RequestThearchyBuy(CurBuyNum);
                    }
                    else if(type==4||type==3)
                    {
                        //鸿福齐天
                        this.CMD_SPR_DIVINE_BUYGIFTRequestBuy(CurBuyNum, type == 4);
                    }
                    TotalBuyMoney = giftPrice * goods1Count * CurBuyNum;
                });
            }
        }
    }


    private void OnOpenNumberKeyBoardClick(GameObject go)
    {	
        // Opens the numeric keypad bound to the quantity label with a maximum of 99; the chosen
        // value comes back through `OnNumUpdateCallBack`.
        TMTools.OpenNumberKeyBoard(OnNumUpdateCallBack, m_NumCount, 99);
    }

    private void OnNumUpdateCallBack(object sender, DPSelectedItemEventArgs args)
    {
        //设置当对日购买数量
        int count = (int)args.MyID;

        SetCurCount(count);
    }


    /// <summary>
    /// Finds the child controls by name, attaches the click handlers and sets the currency icon and
    /// `useMoneyType` from `type`. The controls must exist before `RefreshStaticUI` writes to them.
    /// </summary>
    private void GetComponent()
    {
        m_CloseBtn = GetTMButton(n_CloseBtn);
        m_RaiseBtn = GetTMButton(n_RaiseBtn);
        m_AddBtn = GetTMButton(n_AddBtn);
        m_MaxBtn = GetTMButton(n_MaxBtn);
        m_BuyBtn = GetTMButton(n_BuyBtn);

        m_LiBaoText = GetLabel(n_LiBaoText);

        m_NumCount = GetLabel(n_NumCount);
        m_CoinCount = GetLabel(n_CoinCount);

        m_bak = GetUITexture(n_bak);

        m_Item = GetGameObject(n_Item);
        m_Center = GetGameObject(n_Center);
        m_ItemGrid = GetGrid(n_ItemGrid);

        m_numCountBg = GetGameObject(numCountBg);


        m_coinIcon = GetSprite(n_coinIcon);

        m_CloseBtn.MouseLeftButtonUp = new ButtonUpEventHandler(OnCloseBtnClick);
        m_RaiseBtn.MouseLeftButtonUp = new ButtonUpEventHandler(OnRaiseBtnClick);
        m_AddBtn.MouseLeftButtonUp = new ButtonUpEventHandler(OnAddBtnClick);
        m_MaxBtn.MouseLeftButtonUp = new ButtonUpEventHandler(OnMaxBtnClick);
        m_BuyBtn.MouseLeftButtonUp = new ButtonUpEventHandler(OnBuyBtnClick);
        // Tapping the quantity background, not the label itself, opens the keypad.
        UIEventListener.Get(m_numCountBg).onClick = OnOpenNumberKeyBoardClick;
		
        // For the divination types the icon and payment currency come from the config's cost
        // types; if the config is null, both stay unchanged.
        if(type == (int)3)
        {
            Server.Data.DivineDataCfg divinedatacfg = YSDivinationData.divineDataCfg;
            if(divinedatacfg != null)
            {
                m_coinIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(divinedatacfg.OrdinaryDiceCostType);
                useMoneyType = divinedatacfg.OrdinaryDiceCostType;
            }
        }
        else if(type == (int)4)
        {
            Server.Data.DivineDataCfg divinedatacfg = YSDivinationData.divineDataCfg;
            if(divinedatacfg != null)
            {
                m_coinIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(divinedatacfg.HighDiceCostType);
                useMoneyType = divinedatacfg.HighDiceCostType;
            }
        }
        else if(type == (int)2)
        {
            m_coinIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.BYuanBao);
            useMoneyType = (int)MoneyTypes.ZuanShi;
        }
        else
        {
            m_coinIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.YuanBao);
            useMoneyType = (int)MoneyTypes.YuanBao;
        }
		
    }


    /// <summary>
    /// Fills `goods1`, `goods2`, their counts and `giftPrice` for the current `type`. The
    /// divination types return early and never parse a parameter string.
    /// </summary>
    private void LoadStaticInfo()
    {
        string param = string.Empty;
        if (type == 0)
        {
            //巨龙宝藏配置
            param = ConfigSystemParam.GetSystemParamByName("DragonBuyingPage", true);
        }
        else if (type == 1)
        { // 神话之城配置
            param = ConfigThearchyParam.GetSystemParamByName("ZhongShenBuy", true);
        }
        else if (type == 2)
        {
            //星魂之陈配置
            param = ConfigSystemParam.GetSystemParamByName("XingZhuiZhiChenBuy", true);
        }
        else if(type == (int)3)
        {
            Server.Data.DivineDataCfg divinedatacfg = YSDivinationData.divineDataCfg;
            if(divinedatacfg != null)
            {
                // A missing dice goods entry leaves goods1 at -1, so no first row is built,
                // although goods2 still comes from the currency's goods ID.
                if(divinedatacfg.OrdinaryDiceGoods != null)
                {
                    goods1 = divinedatacfg.OrdinaryDiceGoods.GoodsID;
                    goods1Count = divinedatacfg.OrdinaryDiceGoods.GCount;
                }
                goods2 = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.Divine);
                goods2Count = divinedatacfg.OrdinaryDice;
                giftPrice = divinedatacfg.OrdinaryDiceCostNum;
            }
            return;
        }
        else if(type == (int)4)
        {
            Server.Data.DivineDataCfg divinedatacfg = YSDivinationData.divineDataCfg;

            if(divinedatacfg != null)
            {
                if(divinedatacfg.HighDiceGoods != null)
                {
                    goods1 = divinedatacfg.HighDiceGoods.GoodsID;
                    goods1Count = divinedatacfg.HighDiceGoods.GCount;
                }
                goods2 = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.HighDivine);
                goods2Count = divinedatacfg.HighDice;
                giftPrice = divinedatacfg.HighDiceCostNum;
            }
            return;
        }
        // Expected layout is "id,count|id,count|price[,rate]". For example, "5,2|7,1|100,0.85"
        // gives goods1 5 ×2, goods2 7 ×1 and price 85. Anything other than exactly three segments
        // leaves every field unchanged.
        if (!string.IsNullOrEmpty(param))
        {
            //104,1|101,1|38888,13800

            string[] paramArray = param.Split('|');

            if (paramArray != null && paramArray.Length == 3)
            {
                string[] itemArray = paramArray[0].Split(',');
                // A segment without exactly two parts is skipped, and that goods slot keeps its
                // previous value.
                if (itemArray != null && itemArray.Length == 2)
                {
                    goods1 = int.Parse(itemArray[0]);
                    goods1Count = int.Parse(itemArray[1]);
                }

                itemArray = paramArray[1].Split(',');
                if (itemArray != null && itemArray.Length == 2)
                {
                    goods2 = int.Parse(itemArray[0]);
                    goods2Count = int.Parse(itemArray[1]);
                }

                itemArray = paramArray[2].Split(',');
                if (itemArray != null)
                {
                    if (itemArray.Length >= 1)
                    {
                        giftPrice = int.Parse(itemArray[0]);
                    }
                    if (itemArray.Length >= 2)
                    {
                        float giftRate = float.Parse(itemArray[1]);
                        // A rate of 0 or below leaves the price as given; a positive rate
                        // multiplies it and truncates toward zero, so 100 × 0.85 becomes 85.
                        if (giftRate > 0)
                        {
                            giftPrice = (int)(giftPrice * giftRate);
                        }
                    }
                }
            }
        }

    }

    //巨龙礼包处理状态
    public void HandleBuyGift(int ret)
    {
        // Any negative code closes the window; the specific codes below then add a hint or a guide
        // window.
        if (ret < 0)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GiftDragon, false, false, true, true, null);
        }

        // On success the award tip lists each configured goods with a count equal to `CurBuyNum`.
        if (ret == 0)
        {
            //领取完成
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GiftDragon, false, false, true, true, null);

            NotifyMsgWithGoodsData tempData = new NotifyMsgWithGoodsData();

            List<GoodsData> tempGoodsList = new List<GoodsData>();
            if (goods1 >= 0)
            {
                GoodsData data = new GoodsData();
                data.GoodsID = goods1;
                data.GCount = CurBuyNum;
                tempGoodsList.Add(data);
            }
            if (goods2 >= 0)
            {
                GoodsData data = new GoodsData();
                data.GoodsID = goods2;
                data.GCount = CurBuyNum;
                tempGoodsList.Add(data);
            }
            tempData.goodsDataList = tempGoodsList;

            PlayZone.GetInstance().AwardTipsDatas.Add(tempData);
            PlayZone.GetInstance().OpenAwardTipsWindow(true);
        }
        else if (ret == -1)
        {
            //购买数量有错
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_DIVINE_BUYNUMBERERROR"));
        }
        else if (ret == -3)
        {
            //提示元宝不够
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
        }
        else if (ret == -4)
        {
            //背包格子不够
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_WeddingParty_ErrorTip_BagNotEnough"));
        }
        else if (ret == -5)
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_TOKEN_LOSE"));
        }

        //还原购买数量
        CurBuyNum = 1;

    }


    //神话礼包处理信息
    public void HandleThearchyBuyGift(int rsp)
    {
        // The window is closed and the award tip shown whatever `rsp` holds. The count used is
        // `CurBuyNum`, which this handler does not reset.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_GiftDragon, false, false, true, true, null);

        NotifyMsgWithGoodsData tempData = new NotifyMsgWithGoodsData();
        List<GoodsData> tempGoodsList = new List<GoodsData>();
        if (goods1 >= 0)
        {
            GoodsData data = new GoodsData();
            data.GoodsID = goods1;
            data.GCount = CurBuyNum;
            tempGoodsList.Add(data);
        }
        if (goods2 >= 0)
        {
            GoodsData data = new GoodsData();
            data.GoodsID = goods2;
            data.GCount = CurBuyNum;
            tempGoodsList.Add(data);
        }
        tempData.goodsDataList = tempGoodsList;

        PlayZone.GetInstance().AwardTipsDatas.Add(tempData);
        PlayZone.GetInstance().OpenAwardTipsWindow(true);

        // If the thearchy window is open, its key display is refreshed from the role data.
        ThearchyUILogic logicTemp = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Thearchy) as ThearchyUILogic;
        if (logicTemp != null && logicTemp.isOpen())
        {
            logicTemp.RefreshMoney((int)MoneyTypes.ShenYao, Global.Data.roleData.ThearchyKey);
        }
    }

    // 鸿福齐天礼包购买
    //rsp 本次占卜总次数
    public void HandleYSDivinationBuyGift(int rsp) {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_GiftDragon, false, false, true, true, null);

        NotifyMsgWithGoodsData tempData = new NotifyMsgWithGoodsData();
        List<GoodsData> tempGoodsList = new List<GoodsData>();
        if (goods1 >= 0)
        {
            GoodsData data = new GoodsData();
            data.GoodsID = goods1;
            data.GCount = CurBuyNum;
            tempGoodsList.Add(data);
        }
        if (goods2 >= 0)
        {
            GoodsData data = new GoodsData();
            data.GoodsID = goods2;
            data.GCount = CurBuyNum;
            tempGoodsList.Add(data);
        }
        tempData.goodsDataList = tempGoodsList;

        PlayZone.GetInstance().AwardTipsDatas.Add(tempData);
        PlayZone.GetInstance().OpenAwardTipsWindow(true);

        // After the award tip, the divination handler refreshes the currency display for whichever
        // dice cost type matches `type`; other types refresh nothing.
        Server.Data.DivineDataCfg divinedatacfg = YSDivinationData.divineDataCfg;
        if(divinedatacfg != null)
        {
            if(type == (int)3)
            {
                UIGlobal.RefreshHuoBi(divinedatacfg.OrdinaryDiceCostType);
            }
            else if(type == (int)4)
            {
                UIGlobal.RefreshHuoBi(divinedatacfg.HighDiceCostType);
            }
        }
    }

    /// <summary>
    /// Closes the window on every code and shows the award tip only for 0. The error codes get the
    /// same hints as `HandleBuyGift`, and the quantity is reset to 1 afterwards.
    /// </summary>
    public void HandleBuyGalaxy(int ret)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_GiftDragon, false, false, true, true, null);
        if (ret == 0)
        {
            //领取完成
            NotifyMsgWithGoodsData tempData = new NotifyMsgWithGoodsData();
            List<GoodsData> tempGoodsList = new List<GoodsData>();
            if (goods1 >= 0)
            {
                GoodsData data = new GoodsData();
                data.GoodsID = goods1;
                data.GCount = CurBuyNum;
                tempGoodsList.Add(data);
            }
            if (goods2 >= 0)
            {
                GoodsData data = new GoodsData();
                data.GoodsID = goods2;
                data.GCount = CurBuyNum;
                tempGoodsList.Add(data);
            }
            tempData.goodsDataList = tempGoodsList;

            PlayZone.GetInstance().AwardTipsDatas.Add(tempData);
            PlayZone.GetInstance().OpenAwardTipsWindow(true);
        }
        else if (ret == -1)
        {
            //购买数量有错
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_DIVINE_BUYNUMBERERROR"));
        }
        else if (ret == -3)
        {
            //提示元宝不够
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
        }
        else if (ret == -4)
        {
            //背包格子不够
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_WeddingParty_ErrorTip_BagNotEnough"));
        }
        else if (ret == -5)
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_TOKEN_LOSE"));
        }

        //还原购买数量
        CurBuyNum = 1;
    }

}
