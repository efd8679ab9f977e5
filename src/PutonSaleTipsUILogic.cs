/*
 * Runs the dialog for putting one bag item, or gold, up for sale on a player stall. ShowSellDlg
 * takes the item, looks up its config record and fills the name, type, occupation, level and
 * description labels. It also resets the count to the whole stack and the unit price to MIN_PRICE.
 * Buttons and number-keyboard callbacks then edit nowNumber and singleValue, which every handler
 * shares, and each rewrites the total label as their product. InitOtherSaleFormServer lists other
 * stalls selling the same item and derives a reference factor from them. The list button checks
 * the labels, sends the sale with the total price, and closes the window.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

public class PutonSaleTipsUILogic : SelroRel
{
    /// <summary>
    /// Upper bound for the unit price, used both by ProccessPrice clamping and as the limit passed
    /// to the price keyboard.
    /// </summary>
    public const int MAX_SINGLE_PRICE = 999999;

    //名称类
    private const string txtTitle = "txtTitle";
    private const string txtType = "txtType";
    private const string txtOcc = "txtOcc";
    private const string txtLevel = "txtLevel";
    private const string txtInfo = "txtInfo";
    private const string labelBuyNum = "labelBuyNum";
    private const string BtnShangjia = "BtnShangjia";

    //在售物品类
    protected const string n_Reference = "Reference";
    protected const string n_ReferenceList = "ReferenceList";
    protected const string n_item = "item";
    private const string OnClickClose = "OnClickClose";

    /// <summary>
    /// Child object names looked up through GetTMButton, GetLabel and GetGameObject in
    /// GetComponent; they must match the loaded UI prefab.
    /// </summary>
    private const string BtnMaxNum = "BtnMaxNum";
    private const string AddNumBtn = "AddNumBtn";
    private const string SubNumBtn = "SubNumBtn";
    private const string InputNum = "InputNum";
    private const string AddPriceBtn = "AddPriceBtn";
    private const string SubPriceBtn = "SubPriceBtn";
    private const string labelPriceNum = "labelPriceNum";
    private const string labelTotalPriceNum = "labelTotalPriceNum";
    private const string InputPrice = "InputPrice";

    protected const string n_noCankao = "noCankao";
    private const string GoodIcon = "GoodIcon";
    private const string newBak = "NewBak";

    /// <summary>
    /// Set when the UI finishes loading and cleared in Close, so outside code sees null whenever
    /// the window is shut.
    /// </summary>
    public static PutonSaleTipsUILogic Instance = null;

    /// <summary>
    /// Item being listed, set by ShowSellDlg; the count, max and sell handlers dereference it, so
    /// ShowSellDlg must run before they are used.
    /// </summary>
    private Server.Data.GoodsData curGoodData = null;
    private GoodVO goodVo = null;
    /// <summary>
    /// Chooses between the gold-sale path and the item-sale path in CheckCanAddGoods and the sell
    /// action; ShowSellDlg resets it to false.
    /// </summary>
    private bool isSellGold = false;

    private int shangJiaNumber = 0; //已上架物品数量
    /// <summary>
    /// nowNumber and singleValue are the shared state behind the total label, which every handler
    /// recomputes as singleValue * nowNumber.
    /// </summary>
    private int nowNumber = 1; //当前数量
    private int singleValue = 0; //单价
    /// <summary>
    /// Written by CalcReferencePrice from other stalls' yuanbao unit prices; falls back to 1 when
    /// there are too few.
    /// </summary>
    private int referenceNum = 1; //参考系数
    /// <summary>
    /// Price floor used by the price buttons, the keyboard callback and every reset; a fresh
    /// 10-item stack therefore shows a total of 20.
    /// </summary>
    private int MIN_PRICE = 2; //最低单价

    private UILabel m_txtTitle;
    private UILabel m_txtType;
    private UILabel m_txtOcc;
    private UILabel m_txtLevel;
    private UILabel m_txtInfo;
    private UILabel m_labelBuyNum;
    private TMButton m_BtnShangjia;

    public ShowNetImage newGoodIcon = null;

    protected UITable m_Reference;
    protected UIScrollView m_ReferenceList;
    protected GameObject m_item;
    private GameObject m_OnClickClose = null;

    private TMButton m_BtnMaxNum;
    private TMButton m_AddNumBtn;
    private TMButton m_SubNumBtn;
    private GameObject m_InputNum;
    private TMButton m_AddPriceBtn;
    private TMButton m_SubPriceBtn;
    private UILabel m_labelPriceNum;
    private UILabel m_labelTotalPriceNum;
    private GameObject m_InputPrice;
    protected GameObject m_noCankao;

    public ShowNetImage m_newBak = null;
    private UITexture mBak = null;

    /// <summary>
    /// Widget lookup and handler wiring happen here, once the UI has been built.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        GetComponent();
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_PutOnSale;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        Instance = this;
    }

    /// <summary>
    /// Instance is cleared and the blurred background texture released before the base close, so a
    /// reopen starts from a clean state.
    /// </summary>
    public override void Close()
    {
        Instance = null;
        //舞台背景关闭
        CloseBak();
        base.Close();
    }

    /// <summary>
    /// Clones the m_item template under parentGO. With null data it shows only the "nogoods" child.
    /// Otherwise it shows the "goods" child shifted 20 units left, attaches a GoodIcon and writes
    /// the name. The quality picks an NGUI color tag for the name; qualities outside 0-5 leave the
    /// title untagged.
    /// </summary>
    private GameObject AddGoodIcon(Server.Data.GoodsData goodsData, GameObject parentGO)
    {
        GameObject iconBack = NGUITools.AddChild(parentGO, m_item);
        iconBack.SetActive(true);
        if (goodsData == null)
        {
            iconBack.transform.Find("nogoods").gameObject.SetActive(true);
        }
        else
        {
            //常规的物品图标显示
            Transform iconTran = iconBack.transform.Find("goods");
            iconTran.gameObject.SetActive(true);

            iconTran.localPosition = new Vector3(iconTran.localPosition.x - 20, iconTran.localPosition.y, iconTran.localPosition.z);

            GoodIcon icon = TMUITool.NEW<GoodIcon>(string.Empty);
            icon.goodsData = goodsData;
            icon.SetIconParent(iconTran);

            //配置中读取名称和钱类型
            UISprite spPrice = iconTran.Find("goodsIcon").GetComponent<UISprite>();
            GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
            string colorStr = string.Empty;
            switch (goodvo.GoodsQuality)
            {
                case 0:
                    colorStr = "[d2daf1]";
                    break;
                case 1:
                    colorStr = "[88f2a6]";
                    break;
                case 2:
                    colorStr = "[89c1f5]";
                    break;
                case 3:
                    colorStr = "[c982f8]";
                    break;
                case 4:
                    colorStr = "[ffc259]";
                    break;
                case 5:
                    colorStr = "[ff77ac]";
                    break;
                default:
                    break;
            }

            if (!string.IsNullOrEmpty(colorStr))
            {
                iconTran.Find("goodsname").GetComponent<UILabel>().text = colorStr + goodvo.Title + "[-]";
            }
            else
            {
                iconTran.Find("goodsname").GetComponent<UILabel>().text = goodvo.Title;
            }
            UILabel lblPrice = spPrice.transform.Find("price").GetComponent<UILabel>();
            // Gold is checked first. A row with neither price above zero keeps the template's
            // sprite and price text.
            if (goodsData.SaleMoney1 > 0)
            {
                spPrice.spriteName = "Gold";
                lblPrice.text = goodsData.SaleMoney1.ToString();
            }
            else if (goodsData.SaleYuanBao > 0)
            {
                spPrice.spriteName = "Zuanshi";
                lblPrice.text = goodsData.SaleYuanBao.ToString();
            }
        }
        return iconBack;
    }

    /// <summary>
    /// Number-keyboard result for the unit price; values below MIN_PRICE are raised to it, e.g. 0
    /// becomes 2, and singleValue and the total follow.
    /// </summary>
    void totalPriceCallBack(object sender, DPSelectedItemEventArgs args)
    {
        int myID = (int)args.MyID;
        myID = myID >= MIN_PRICE ? myID : MIN_PRICE;
        singleValue = myID;
        m_labelPriceNum.text = myID.ToString();
        m_labelTotalPriceNum.text = (myID * nowNumber).ToString();
    }

    /// <summary>
    /// Number-keyboard result for the count; anything below 1 becomes 1, and nowNumber and the
    /// total follow.
    /// </summary>
    void totalNumCallBack(object sender, DPSelectedItemEventArgs args)
    {
        int myID = (int)args.MyID;
        myID = myID >= 1 ? myID : 1;
        nowNumber = myID;
        m_labelBuyNum.text = myID.ToString();
        m_labelTotalPriceNum.text = (singleValue * nowNumber).ToString();
    }

    /// <summary>
    /// Parses the label, adds factor, clamps to max only when max is positive, then floors at 1. It
    /// stores the result in nowNumber and the label, e.g. "5" with +1 and max 5 stays 5. The label
    /// must hold a plain integer or int.Parse throws.
    /// </summary>
    private void ProccessNum(UILabel label, int factor, int max = -1)
    {
        int i = int.Parse(label.text);
        i += factor;
        if (max > 0)
        {
            i = i <= max ? i : max;
        }
        i = i >= 1 ? i : 1;
        nowNumber = i;
        label.text = i.ToString();
    }

    /// <summary>
    /// Clamps the label to [MIN_PRICE, MAX_SINGLE_PRICE] but does not touch singleValue; callers
    /// re-parse the label afterwards to keep it in step.
    /// </summary>
    private void ProccessPrice(UILabel label, int factor)
    {
        int i = int.Parse(label.text);
        i += factor;
        i = i >= MIN_PRICE ? i : MIN_PRICE;
        i = i <= MAX_SINGLE_PRICE ? i : MAX_SINGLE_PRICE;
        label.text = i.ToString();
    }

    /// <summary>
    /// Null input is ignored. LoadStaticInfo must run before RefreshStaticInfo, which returns early
    /// while goodVo is null.
    /// </summary>
    public void ShowSellDlg(Server.Data.GoodsData goodData)
    {
        if (goodData == null)
            return;
        isSellGold = false;
        curGoodData = goodData;
        LoadStaticInfo();
        RefreshStaticInfo();
    }

    /// <summary>
    /// Reads the text before the first '|' as an int, so "12|x" gives 12. Empty or unparsable text
    /// gives -1, which the callers' positive-value checks then reject.
    /// </summary>
    int CheckNum(string strCheckText)
    {
        if (string.Empty == strCheckText)
            return -1;
        string str = strCheckText;
        string[] strPriceArray = str.Split('|');
        int iPrieciCheck = 0;
        if (int.TryParse(strPriceArray[0], out iPrieciCheck))//是整数
        {
            return iPrieciCheck;
        }
        return -1;
    }

    /// <summary>
    /// Same as the int version but parses a long; the bool only selects this overload and is not
    /// read.
    /// </summary>
    long CheckNum(string strCheckText, bool isLong)
    {
        if (string.Empty == strCheckText)
            return -1;
        string str = strCheckText;
        string[] strPriceArray = str.Split('|');
        long iPrieciCheck = 0;
        if (long.TryParse(strPriceArray[0], out iPrieciCheck))//是整数
        {
            return iPrieciCheck;
        }
        return -1;
    }

    /// <summary>
    /// Checks run in order and stop at the first failure with a hint. A stall already holding 16
    /// listings fails. The count must be positive. For items, the count may not exceed the stack
    /// and bound items are refused. The unit price must be at least 1. For gold, the count may not
    /// exceed the role's Money1.
    /// </summary>
    bool CheckCanAddGoods()
    {
        int iPriceOne = CheckNum(m_labelPriceNum.text);
        int iBuyNum = CheckNum(m_labelBuyNum.text);
        //是否有多余摆摊位置
        if ((AldaRix.GameEngine.Logic.Global.Data.SaleGoodsDataList != null)
            && (AldaRix.GameEngine.Logic.Global.Data.SaleGoodsDataList.Count >= 16))
        {
            ShowMsg(Localization.Get("STR_SHANGJIAWEIZHIYIMAN6134"));
            return false;
        }

        if (0 >= iBuyNum)
        {
            ShowMsg(Localization.Get("STR_QINGSHURUZHENGQUEDE2696"));
            return false;
        }

        if (!isSellGold)
        {
            if (iBuyNum > curGoodData.GCount)
            {
                //物品数量不足
                ShowMsg(Localization.Get("STR_SHURUHUOWUSHULIANG2695"));
                return false;
            }

            //是否绑定判断
            if (0 < curGoodData.Binding)
            {
                ShowMsg(Localization.Get("STR_QINGWUSHANGJIABANGDING6135"));
                return false;
            }
        }

        // An unparsable price label gives -1 from CheckNum, so it fails here as well.
        if (1 > iPriceOne)
        {
            ShowMsg(Localization.Get("STR_QINGSHURUZHENGQUEDE6136"));
            return false;
        }

        if (isSellGold && iBuyNum > Global.Data.roleData.Money1)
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

    //强制打开
    public override void Open()
    {
        // An already open window is closed first, which clears Instance and releases the
        // background, before loading and opening again; AddBak runs last because it needs
        // m_OnClickClose from the loaded UI.
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_TRADE_PUTONSALE_PATH);
        OpenForm();
        //舞台背景开启
        AddBak(true);
    }


    //自动初始化服务器发送给客户端的新的同物品的摊位情况
    public void InitOtherSaleFormServer(List<int> list)
    {
        // A null list shows the no-reference marker and is treated as empty. Any list is read as
        // flat triples of price type, price and count, so 7 ints give 2 rows and the last int is
        // ignored.
        if (list == null)
        {
            list = new List<int>();
            m_noCankao.gameObject.SetActive(true);
        }
        else
        {
            m_noCankao.gameObject.SetActive(false);
        }

        int iListLength = (int)(list.Count / 3.0f);
        List<Server.Data.GoodsData> dataList = new List<Server.Data.GoodsData>();
        // Old rows are destroyed before new ones are added, so repeated server updates do not
        // stack duplicate rows.
        NGUITools.DestroyGameObjectChild(m_Reference.gameObject);

        List<Server.Data.GoodsData> referenceList = new List<Server.Data.GoodsData>();
        for (int i = 0; i < iListLength; i++)
        {
            if (i < iListLength)
            {
                Server.Data.GoodsData goodsData = new Server.Data.GoodsData();
                goodsData.GoodsID = curGoodData.GoodsID;
                goodsData.GCount = list[i * 3 + 2];
                // Money-priced rows are shown but left out of referenceList; only yuanbao-priced
                // rows feed CalcReferencePrice.
                if (list[i * 3] == (int)SalePriceCountType.TYPE_MONEY)
                {
                    goodsData.SaleMoney1 = list[i * 3 + 1];
                }
                if (list[i * 3] == (int)SalePriceCountType.TYPE_YB)
                {
                    goodsData.SaleYuanBao = list[i * 3 + 1];
                    referenceList.Add(goodsData);
                }
                dataList.Add(goodsData);
                GameObject goodsIcon = AddGoodIcon(goodsData, m_Reference.gameObject);
                goodsIcon.GetComponent<UIDragScrollView>().scrollView = m_ReferenceList;
            }
        }
        CalcReferencePrice(referenceList);
        m_Reference.Reposition();
        m_ReferenceList.ResetPosition();
    }

    /// <summary>
    /// With fewer than five yuanbao rows, the unit price and total are reset to MIN_PRICE and the
    /// factor to 1. Otherwise rows are sorted by integer unit price, SaleYuanBao / GCount,
    /// ascending. The three at indexes 1-3 are averaged, floored at 1, and cut by 1 when above 2.
    /// Example: unit prices 10,12,14,16,20 give (12+14+16)/3 = 14, then 13.
    /// </summary>
    private void CalcReferencePrice(List<Server.Data.GoodsData> list)
    {
        if (list.Count < 5)
        {
            //没有参考物品 则按2计算
            singleValue = MIN_PRICE;
            m_labelPriceNum.text = MIN_PRICE.ToString();
            m_labelTotalPriceNum.text = (MIN_PRICE * nowNumber).ToString();
            referenceNum = 1;

            return;
        }

        list.Sort((a, b) =>
        {
            return ((a.SaleYuanBao / a.GCount) - (b.SaleYuanBao / b.GCount));
        });

        referenceNum = list[1].SaleYuanBao / list[1].GCount + list[2].SaleYuanBao / list[2].GCount + list[3].SaleYuanBao / list[3].GCount;
        referenceNum = referenceNum / 3;
        referenceNum = Mathf.Max(1, referenceNum);
        referenceNum = referenceNum <= 2 ? referenceNum : referenceNum - 1;

    }

    /// <summary>
    /// Fills every widget field and attaches all button and input handlers; it must run before
    /// ShowSellDlg or Open use any of them.
    /// </summary>
    private void GetComponent()
    {
        m_newBak = GetNetImage(newBak);
        newGoodIcon = GetGameObject(GoodIcon).GetComponent<ShowNetImage>();
        m_noCankao = GetGameObject(n_noCankao);
        m_txtTitle = GetLabel(txtTitle);
        m_txtType = GetLabel(txtType);
        m_txtOcc = GetLabel(txtOcc);
        m_txtLevel = GetLabel(txtLevel);
        m_txtInfo = GetLabel(txtInfo);
        m_labelBuyNum = GetLabel(labelBuyNum);
        m_BtnShangjia = GetTMButton(BtnShangjia);
        m_OnClickClose = GetGameObject(OnClickClose);

        m_Reference = GetTable(n_Reference);
        m_ReferenceList = GetUIScrollView(n_ReferenceList);
        m_item = GetGameObject(n_item);

        m_BtnMaxNum = GetTMButton(BtnMaxNum);
        m_AddNumBtn = GetTMButton(AddNumBtn);
        m_SubNumBtn = GetTMButton(SubNumBtn);
        m_InputNum = GetGameObject(InputNum);
        m_AddPriceBtn = GetTMButton(AddPriceBtn);
        m_SubPriceBtn = GetTMButton(SubPriceBtn);
        m_labelPriceNum = GetLabel(labelPriceNum);
        m_labelTotalPriceNum = GetLabel(labelTotalPriceNum);
        m_InputPrice = GetGameObject(InputPrice);

        m_AddPriceBtn.MouseLeftButtonUp = (go) =>
        {
            ProccessPrice(m_labelPriceNum, 1);
            // ProccessPrice only updates the label, so singleValue is re-read from it before the
            // total is recomputed.
            int.TryParse(this.m_labelPriceNum.text, out singleValue);
            m_labelTotalPriceNum.text = (singleValue * nowNumber).ToString();
        };

        m_SubPriceBtn.MouseLeftButtonUp = (go) =>
        {
            ProccessPrice(m_labelPriceNum, -1);
            int.TryParse(m_labelPriceNum.text, out singleValue);
            m_labelTotalPriceNum.text = (singleValue * nowNumber).ToString();
        };

        UIEventListener.Get(m_InputPrice).onClick = (go) =>
        {
            TMTools.OpenNumberKeyBoard(totalPriceCallBack, m_labelPriceNum, MAX_SINGLE_PRICE, totalPriceCallBack);
        };

        UIEventListener.Get(m_InputNum).onClick = (go) =>
        {
            // The count keyboard is capped at the current stack size, read at click time from
            // curGoodData.
            TMTools.OpenNumberKeyBoard(totalNumCallBack, m_labelBuyNum, curGoodData.GCount, totalNumCallBack);
        };

        m_AddNumBtn.MouseLeftButtonUp = (go) =>
        {
            ProccessNum(m_labelBuyNum, 1, curGoodData.GCount);
            m_labelTotalPriceNum.text = (singleValue * nowNumber).ToString();
        };

        m_SubNumBtn.MouseLeftButtonUp = (go) =>
        {
            // Subtract passes no maximum, so only the floor of 1 applies.
            ProccessNum(m_labelBuyNum, -1, -1);
            m_labelTotalPriceNum.text = (singleValue * nowNumber).ToString();
        };

        // Sets the count to the whole stack in one step and refreshes the total with the current
        // unit price.
        m_BtnMaxNum.MouseLeftButtonUp = (go) =>
        {
            nowNumber = curGoodData.GCount;
            m_labelBuyNum.text = curGoodData.GCount.ToString();
            m_labelTotalPriceNum.text = (singleValue * nowNumber).ToString();
        };

        if (m_OnClickClose != null)
        {
            UIEventListener.Get(m_OnClickClose).onClick = delegate (GameObject go)
            {
                Close();
            };
        }

        m_BtnShangjia.MouseLeftButtonUp = (go) =>
        {
            // When Context.IsTaiWan is set, a confirmation box showing the total comes first and
            // all checks run inside its callback; otherwise the checks run at once.
            if (Context.IsTaiWan)
            {
                MsgBoxUILogic logic = TMUITool.MessageBox(string.Format(Localization.Get("STR_價為364"), m_labelTotalPriceNum.text), (btnGo) =>
                {
                    if (CheckCanAddGoods())
                    {
                        long m_nSaleTotalPrice = CheckNum(m_labelTotalPriceNum.text, true);
                        int m_nSalePrice = CheckNum(m_labelPriceNum.text);
                        int m_nSaleNum = CheckNum(m_labelBuyNum.text);
                        // Totals above 99000000 are refused and return before Close, so the window
                        // stays open for editing; smaller totals fit in the int casts below.
                        if (m_nSaleTotalPrice > 99000000)
                        {
                            ShowMsg(Global.GetLang(TMUITool.GetStringByLocalization("STR_TRADE_MAXPRICE")));
                            return;
                        }

                        // The total, not the unit price, is what gets sent. Gold goes through
                        // SpriteMarketSaleMoneyCmd2 with count and total. An item is sent only
                        // when it sits in the package site.
                        Action sellAction = () =>
                        {
                            if (isSellGold)
                            {
                                GameInstance.Game.SpriteMarketSaleMoneyCmd2(m_nSaleNum, (int)m_nSaleTotalPrice);
                            }
                            else if (curGoodData.Site == (int)tg_equip_site.esite_package)
                            {
                                GameInstance.Game.SpriteSaleGoods(curGoodData.Id, (int)tg_equip_site.esite_null, 0, (int)m_nSaleTotalPrice, 0, m_nSaleNum);
                            }
                        };

                        // Items with Refining_Props entries need a second confirmation before
                        // sellAction runs.
                        if (curGoodData.Refining_Props.Count > 0)
                        {
                            TMUITool.MessageBox(Localization.Get("STR_CIZHUANGBEIDAIYOUJING427"), delegate (GameObject e)
                            {
                                sellAction();
                            });
                        }
                        else
                        {
                            sellAction();
                        }
                    }

                    // Runs whether or not the checks passed, so a failed check shows its hint and
                    // still closes the window.
                    this.Close();
                });
            }
            else
            {
                if (CheckCanAddGoods())
                {
                    long m_nSaleTotalPrice = CheckNum(m_labelTotalPriceNum.text, true);
                    int m_nSalePrice = CheckNum(m_labelPriceNum.text);
                    int m_nSaleNum = CheckNum(m_labelBuyNum.text);
                    if (m_nSaleTotalPrice > 99000000)
                    {
                        ShowMsg(Global.GetLang(TMUITool.GetStringByLocalization("STR_TRADE_MAXPRICE")));
                        return;
                    }

                    Action sellAction = () =>
                    {
                        if (isSellGold)
                        {
                            GameInstance.Game.SpriteMarketSaleMoneyCmd2(m_nSaleNum, (int)m_nSaleTotalPrice);
                        }
                        else if (curGoodData.Site == (int)tg_equip_site.esite_package)
                        {
                            GameInstance.Game.SpriteSaleGoods(curGoodData.Id, (int)tg_equip_site.esite_null, 0, (int)m_nSaleTotalPrice, 0, m_nSaleNum);
                        }
                    };

                    if (curGoodData.Refining_Props.Count > 0)
                    {
                        TMUITool.MessageBox(Localization.Get("STR_CIZHUANGBEIDAIYOUJING427"), delegate (GameObject e)
                        {
                            sellAction();
                        });
                    }
                    else
                    {
                        sellAction();
                    }
                }

                this.Close();
            }

        };
    }

    /// <summary>
    /// Fills the labels from goodVo and resets count and price. The occupation line uses a
    /// different color tag when the item's occupation differs from the role's original one, and
    /// negative occupations show the general text. The level is shown as at least 1.
    /// </summary>
    private void RefreshStaticInfo()
    {
        if (goodVo == null)
            return;

        m_txtTitle.text = Global.GetColorStringForNGUIText(goodVo.GoodsColor, goodVo.Title);
        string imgName = goodVo.IconCode;
        if (string.IsNullOrEmpty(imgName))
        {
            imgName = goodVo.ID.ToString();
        }
        newGoodIcon.URL = TMTools.GetString("NetImages/GameRes/MU2Images/Goods/", imgName, ".png");
        int cat = goodVo.Categoriy;
        string catStr = GoodsManager.GetGoodsNameByCategory(cat);
        if (!string.IsNullOrEmpty(catStr))
        {
            m_txtType.text = TMTools.GetString("[8dacc8](", catStr, ")[-]");
        }
        else
        {
            m_txtType.text = "[8dacc8]" + catStr + "[-]";
        }

        if ((int)goodVo.ToOccupation >= 0)
        {
            if (Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation) != goodVo.ToOccupation)
            {
                m_txtOcc.text = "[f94f4f]" + Localization.Get("STR_SHIYONG2700") + Global.GetOccupationStr(goodVo.ToOccupation, false) + "[-]";
            }
            else
            {
                m_txtOcc.text = "[677880]" + Localization.Get("STR_SHIYONG2700") + Global.GetOccupationStr(goodVo.ToOccupation, false) + "[-]";
            }
        }
        else
        {
            m_txtOcc.text = "[ffffff]" + Localization.Get("STR_TONGYONGZHIYE2701") + "[-]";
        }

        int iZhuanSheng = goodVo.ToZhuanSheng;
        int iLevel = MathUtils.GMax(goodVo.ToLevel, 1);
        string result = string.Empty;
        if (iZhuanSheng > 0)
        {
            result = string.Format(Localization.Get("STR_UISKILL_NEEDZHUANSHENG"), iZhuanSheng, iLevel);
        }
        else
        {
            result = string.Format(Localization.Get("STR_JI1986"), iLevel);
        }
        m_txtLevel.text = result;

        int nCount = 0;
        int position = 0;

        // Counts '{' characters in the description; with exactly one, it is used as a format
        // string with the stack count, e.g. "Restores {0}" shows the count.
        while (true)
        {
            int index = goodVo.Description.IndexOf('{', position);
            if (index != -1)
            {
                nCount++;
                position = index + 1;
            }
            else
            {
                break;
            }
        }

        if (nCount == 1)
        {
            m_txtInfo.text = string.Format("[8dacc8]" + goodVo.Description + "[-]", curGoodData.GCount);
        }
        else
        {
            m_txtInfo.text = "[8dacc8]" + goodVo.Description + "[-]";
        }

        // Each refresh resets the count to the whole stack and the unit price to MIN_PRICE, so a
        // total of 20 appears for a 10-item stack.
        nowNumber = curGoodData.GCount;
        m_labelBuyNum.text = curGoodData.GCount.ToString();
        m_labelPriceNum.text = MIN_PRICE.ToString();
        m_labelTotalPriceNum.text = (MIN_PRICE * nowNumber).ToString();
        singleValue = MIN_PRICE;
        nowNumber = curGoodData.GCount;

        // The tip background follows quality; qualities outside 1-5 use the same image as quality
        // 0.
        switch (goodVo.GoodsQuality)
        {
            case 0:
                m_newBak.URL = "NetImages/GameRes/MU2ImagesNew/CommomTipsBg/TIPS_Bai.png";
                break;
            case 1:
                m_newBak.URL = "NetImages/GameRes/MU2ImagesNew/CommomTipsBg/TIPS_Lv.png";
                break;
            case 2:
                m_newBak.URL = "NetImages/GameRes/MU2ImagesNew/CommomTipsBg/TIPS_Lan.png";
                break;
            case 3:
                m_newBak.URL = "NetImages/GameRes/MU2ImagesNew/CommomTipsBg/TIPS_Zi.png";
                break;
            case 4:
                m_newBak.URL = "NetImages/GameRes/MU2ImagesNew/CommomTipsBg/TIPS_Cheng.png";
                break;
            case 5:
                m_newBak.URL = "NetImages/GameRes/MU2ImagesNew/CommomTipsBg/TIPS_fen.png";
                break;
            default:
                m_newBak.URL = "NetImages/GameRes/MU2ImagesNew/CommomTipsBg/TIPS_Bai.png";
                break;
        }
    }

    /// <summary>
    /// Fills goodVo from config only while it is still null.
    /// </summary>
    private void LoadStaticInfo()
    {
        if (goodVo == null)
            goodVo = ConfigVO<GoodVO>.Instance.GetData(curGoodData.GoodsID);
    }

    #region 添加界面舞台背景
    /// <summary>
    /// Lazily takes the UITexture from the close-click object. A texture is assigned only when none
    /// is set, so repeated calls keep the first one. uiBackground chooses the blurred UI capture
    /// over the blurred scene capture.
    /// </summary>
    public void AddBak(bool uiBackground = true)
    {
        if (mBak == null)
        {
            mBak = m_OnClickClose.GetComponent<UITexture>();
        }
        if (mBak.mainTexture == null)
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

    public void CloseBak()
    {
        // The texture is handed to ReleaseBlurSceneBackground and then cleared, so calling this
        // twice releases it only once.
        if (mBak && mBak.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(mBak.mainTexture as RenderTexture);
            mBak.mainTexture = null;
        }
    }
    #endregion
}
