using UnityEngine;
using System;
using System.Collections.Generic;

using Server.Data;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Utilities;
using AldaRix.UIEngine;
using AldaRix.Common;
using Msdk;

/// <summary>
/// Derives from SelroRel; the overridden hooks below (RegisterSocketEvent, Open, Close,
/// InitializeComponent, ReleaseGoodIcons) are where the window plugs into that base life cycle.
/// </summary>
public class BuyUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the market's search result reaches the window while it is open, ending the wait its
    /// request showed.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_MARKETGOODSLIST2, e =>
        {
            Super.HideNetWaiting();
            // The whole payload, from offset 0 to its length, becomes a SaleGoodsSearchResultData;
            // InitGoodItemList returns at once if that comes back null.
            InitGoodItemList(DataHelperEx.BytesToObject<SaleGoodsSearchResultData>(e.bytesData, 0, e.bytesData.Length));
        });
    }

    /// <summary>
    /// Child names looked up inside each cloned tab button by InitBtnItemList, BtnItemClickFunc and
    /// ProcessBtnItemClick.
    /// </summary>
    protected const string n_Type = "Type";
    protected const string n_Label = "Label";
    protected const string n_Tween = "Tween";
    protected const string n_ItemList = "ItemList";

    /// <summary>
    /// Names of objects in the loaded prefab; InitializeComponent resolves each one into the
    /// matching m_ field below, so renaming a prefab object means changing its string here.
    /// </summary>
    private const string searchBtn = "searchBtn";
    private const string CloseSearchBtn = "CloseSearchBtn";
    private const string SearchItem = "SearchItem";
    private const string AddPage = "AddPage";
    private const string MinusPage = "MinusPage";
    private const string itemName = "itemName";
    private const string itemClassLv = "itemClassLv";
    private const string itemPrice = "itemPrice";
    private const string itemTotalPrice = "itemTotalPrice";
    private const string closeSearchBak = "closeSearchBak";
    private const string pageNum = "pageNum";
    private const string searchContent = "searchContent";
    private const string ShowGoldItem = "ShowGoldItem";
    private const string ShowDiamondItem = "ShowDiamondItem";
    private const string white = "white";
    private const string green = "green";
    private const string blue = "blue";
    private const string purple = "purple";
    private const string purpleblink = "purpleblink";
    private const string BtnItem = "BtnItem";
    private const string childItem = "childItem";
    private const string BuyItem = "BuyItem";
    private const string Gradeselect = "Gradeselect";
    private const string Colorselect = "Colorselect";
    private const string PriceSelect = "PriceSelect";
    private const string TotalSelect = "TotalSelect";
    private const string SearchGoods = "SearchGoods";
    private const string BuyListTable = "BuyListTable";
    private const string BtnTable = "BtnTable";
    private const string BuyScrollView = "BuyScrollView";
    private const string BtnScrollView = "BtnScrollView";

    TMButton m_searchBtn;
    TMButton m_CloseSearchBtn;
    TMButton m_SearchItem;
    UISprite m_AddPage;
    UISprite m_MinusPage;
    UISprite m_itemName;
    UISprite m_itemClassLv;
    UISprite m_itemPrice;
    UISprite m_itemTotalPrice;
    UISprite m_closeSearchBak;
    UILabel m_pageNum;
    UILabel m_searchContent;
    UIToggle m_ShowGoldItem;
    UIToggle m_ShowDiamondItem;
    UIToggle m_white;
    UIToggle m_green;
    UIToggle m_blue;
    UIToggle m_purple;
    UIToggle m_purpleblink;
    GameObject m_BtnItem;
    GameObject m_childItem;
    GameObject m_BuyItem;
    GameObject m_Gradeselect;
    GameObject m_Colorselect;
    GameObject m_PriceSelect;
    GameObject m_TotalSelect;
    GameObject m_SearchGoods;
    UITable m_BuyListTable;
    UITable m_BtnTable;
    UIScrollView m_BuyScrollView;
    UIScrollView m_BtnScrollView;

    /// <summary>
    /// Id of the last clicked tab or sub-type, used by both click handlers to ignore a repeated
    /// click; Close resets it to 0.
    /// </summary>
    public int curSelectTab = 0;
    /// <summary>
    /// Goods id to open the window on; being static, it is held apart from any window instance.
    /// InitBtnItemList reads it once and sets it back to 0, and Close also resets it.
    /// </summary>
    static public int selectIndex = 0;

    /// <summary>
    /// childRect, scrollPos and scrollOffset are captured in InitializeComponent only while still
    /// zero, so the first measured values are kept for later loads of the same instance.
    /// </summary>
    Vector2 childRect = Vector2.zero;
    Vector3 scrollPos = Vector3.zero;
    Vector2 scrollOffset = Vector2.zero;
    /// <summary>
    /// One-based page index; the server offset is (CurrentPage - 1) * EachPageCount, so page 3 with
    /// 10 per page starts at entry 20.
    /// </summary>
    int CurrentPage = 1;
    /// <summary>
    /// Page count derived from the last result's TotalCount; the next-page button and the page
    /// keypad clamp to it.
    /// </summary>
    int m_totalPage = 1;
    int EachPageCount = 10;
    /// <summary>
    /// Last result shown; row names are indexes into its saleGoodsDataList, which the row click and
    /// buy callbacks read back.
    /// </summary>
    SaleGoodsSearchResultData curResultData;
    /// <summary>
    /// These three maps turn a dropdown child's numeric name into the text shown on its column
    /// header.
    /// </summary>
    Dictionary<int, string> gradeSelectDic;
    Dictionary<int, string> colorSelectDic;
    Dictionary<int, string> totalSelectDic;
    /// <summary>
    /// Sub-type button selected last, switched off when another one is chosen.
    /// </summary>
    GameObject PreObj;

    public BuyUILogic()
    {
        // Grade keys are powers of two from 2 to 32768, with 0 for all; each child of
        // m_Gradeselect must be named by one of these keys, since its handler runs int.Parse on
        // the name and indexes this map with it.
        gradeSelectDic =
            new Dictionary<int, string>()
        {
            {0, Localization.Get("STR_Common_All")},
            {2, Localization.Get("STR_YIJIE6116")},
            {4, Localization.Get("STR_ERJIE6117")},
            {8, Localization.Get("STR_SANJIE6118")},
            {16, Localization.Get("STR_SIJIE6119")},
            {32, Localization.Get("STR_WUJIE6120")},
            {64, Localization.Get("STR_LIUJIE6121")},
            {128, Localization.Get("STR_QIJIE6122")},
            {256, Localization.Get("STR_BAJIE6123")},
            {512, Localization.Get("STR_JIUJIE6124")},
            {1024, Localization.Get("STR_SHIJIE6125")},
            {2048, Localization.Get("STR_SHIYIJIE422")},
            {4096, Localization.Get("STR_SHIERJIE423")},
            {8192, Localization.Get("STR_SHISANJIE424")},
            {16384, Localization.Get("STR_SHISIJIE425")},
            {32768, Localization.Get("STR_SHIWUJIE433")},
        };

        // Colour keys 1 to 32 are single bits and 127 carries the all label; the key picked in
        // m_Colorselect becomes SearchAllQualityValue unchanged.
        colorSelectDic =
          new Dictionary<int, string>()
        {
            {127,Localization.Get("STR_Common_All")},
            {1,Localization.Get("STR_Common_ColorWhite")},
            {2,Localization.Get("STR_Common_ColorGreen")},
            {4,Localization.Get("STR_Common_ColorBlue")},
            {8,Localization.Get("STR_Common_ColorPurple")},
            {16, Localization.Get("STR_CHENGSE573")},
            {32, Localization.Get("STR_HONGSE574")},
        };

        // Sort keys become OrderType; SendGoodsListRequest sends 0 as 0 and both 1 and 2 as 1.
        totalSelectDic = 
            new Dictionary<int, string>()
        {
            {2, Localization.Get("STR_MOREN575")},
            {1, Localization.Get("STR_CONGDIDAOGAO576")},
            {0, Localization.Get("STR_CONGGAODAODI577")},
        };
    }

    /// <summary>
    /// Looks the window up by its type in the frame's registry; the as cast gives null if that
    /// entry is missing or is not a BuyUILogic.
    /// </summary>
    public static BuyUILogic Instance
    {
        get
        {
            return GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Trade_Buy) as BuyUILogic;
        }
    }
    /// <summary>
    /// Chooses between the two prefab paths in Open and between the two tab sprite sets in
    /// ProcessBtnItemClick.
    /// </summary>
    public static bool isNewJiaoYi = true;
    /// <summary>
    /// Goods name to turn into a search on the next tab or sub-type selection that does not clear
    /// it; it is emptied once used.
    /// </summary>
    public static string selectGoodsName = string.Empty;

    public override E_UIWindows_Type UIWinowsType()
    {
        //类型是交易购买
        return E_UIWindows_Type.E_UIWindows_Trade_Buy;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    /// <summary>
    /// Clearing the static selectIndex here keeps a preset goods id from carrying over into a later
    /// opening.
    /// </summary>
    public override void Close()
    {
        //重置最后一次选择
        curSelectTab = 0;
        selectIndex = 0;
        base.Close();
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // A window that is already open is closed first, so its selection state is reset before
        // the prefab is loaded again.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        // isNewJiaoYi picks which of the two prefab paths is loaded.
        LoadUIByPath(isNewJiaoYi ? UIConst.UI_TRADE_BUYUI_PATHNew : UIConst.UI_TRADE_BUYUI_PATH);
        OpenForm();

        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenConsignment");
    }

    /// <summary>
    /// Runs once the prefab is loaded, and the order matters: SetPriceState is called with
    /// isSendMsg false so no request leaves before a tab is chosen, InitBtnItemList then selects a
    /// tab and sends the first request, and InitEvent wires the listeners. The toggles are checked
    /// afterwards by setting value, which does not run the onClick listeners. fact is the tab
    /// view's clip width divided by one tab's height, rounded: a 400-wide clip with 80-high tabs
    /// gives 5.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        //开打后初始化组件
        m_searchBtn = GetTMButton(searchBtn);
        m_CloseSearchBtn = GetTMButton(CloseSearchBtn);
        m_SearchItem = GetTMButton(SearchItem);
        m_AddPage = GetSprite(AddPage);
        m_MinusPage = GetSprite(MinusPage);
        m_itemName = GetSprite(itemName);
        m_itemClassLv = GetSprite(itemClassLv);
        m_itemPrice = GetSprite(itemPrice);
        m_itemTotalPrice = GetSprite(itemTotalPrice);
        m_closeSearchBak = GetSprite(closeSearchBak);
        m_pageNum = GetLabel(pageNum);
        m_searchContent = GetLabel(searchContent);
        m_ShowGoldItem = GetToggle(ShowGoldItem);
        m_ShowDiamondItem = GetToggle(ShowDiamondItem);
        m_white = GetToggle(white);
        m_green = GetToggle(green);
        m_blue = GetToggle(blue);
        m_purple = GetToggle(purple);
        m_purpleblink = GetToggle(purpleblink);
        m_BtnItem = GetGameObject(BtnItem);
        m_childItem = GetGameObject(childItem);
        m_BuyItem = GetGameObject(BuyItem);
        m_Gradeselect = GetGameObject(Gradeselect);
        m_Colorselect = GetGameObject(Colorselect);
        m_PriceSelect = GetGameObject(PriceSelect);
        m_TotalSelect = GetGameObject(TotalSelect);
        m_SearchGoods = GetGameObject(SearchGoods);
        m_BuyListTable = GetTable(BuyListTable);
        m_BtnTable = GetTable(BtnTable);
        m_BuyScrollView = GetUIScrollView(BuyScrollView);
        m_BtnScrollView = GetUIScrollView(BtnScrollView);

        SetPriceState(AldaRix.GameEngine.Logic.SearchOrderTypes.OrderByMoneyPerItem, false);

        InitBtnItemList();

        InitEvent();

        m_ShowGoldItem.value = true;
        m_ShowDiamondItem.value = true;
        m_pageNum.text = "1/1";
        m_white.value = true;
        m_green.value = true;
        m_blue.value = true;
        m_purple.value = true;
        m_purpleblink.value = true;

        //设置可视子项高度
        if (childRect == Vector2.zero && m_BtnItem != null)
        {
            UIWidget widget = m_BtnItem.GetComponent<UIWidget>();
            if (widget != null)
            {
                childRect = widget.localSize;
            }
        }
        
        if (m_BtnScrollView != null)
        {
            if (scrollPos == Vector3.zero)
            {
                scrollPos = m_BtnScrollView.transform.localPosition;
            }
            if (scrollOffset == Vector2.zero)
            {
                scrollOffset = m_BtnScrollView.transform.GetComponent<UIPanel>().clipOffset;
            }
            if (fact == 0)
            {
                UIPanel uiPanel = m_BtnScrollView.GetComponent<UIPanel>();
                fact = Mathf.RoundToInt(uiPanel.baseClipRegion.z / childRect.y);
            }
        }
    }

    /// <summary>
    /// Reads the gold and diamond toggles directly, so InitializeComponent must have run first.
    /// </summary>
    public bool IsGoldChecked
    {
        get
        {
            return m_ShowGoldItem.value;
        }
    }

    public bool IsDiamondChecked
    {
        get
        {
            return m_ShowDiamondItem.value;
        }
    }

    /// <summary>
    /// Always returns 2; SendGoodsListRequest puts it in the third field of the query.
    /// </summary>
    public int GetUnitValue()
    {
        int iSelUnitType = 0;
        iSelUnitType += 2;

        return iSelUnitType;
    }

    /// <summary>
    /// Wires every click listener once per load; it reads the m_ fields, so it has to run after
    /// InitializeComponent has resolved them.
    /// </summary>
    private void InitEvent()
    {
        // Clicking either currency toggle turns the other back on if it is off, so the click never
        // leaves both unchecked, and then the page is requested again.
        UIEventListener.Get(m_ShowDiamondItem.gameObject).onClick = delegate(GameObject obj)
        {
        if (m_ShowGoldItem.value == false)
        {   
            m_ShowGoldItem.value = true;
        }
          SendGoodsListRequest();
        };

        UIEventListener.Get(m_ShowGoldItem.gameObject).onClick = delegate(GameObject obj)
        {
            if (m_ShowDiamondItem.value == false)
            {
                m_ShowDiamondItem.value = true;
            }
            SendGoodsListRequest();
        };

        // On the last page a hint is shown and nothing is sent; otherwise the next page is
        // requested.
        UIEventListener.Get(m_AddPage.gameObject).onClick = delegate(GameObject obj)
        {
            if (CurrentPage >= m_totalPage)
            {
                Super.HintMainText(Localization.Get("STR_YISHIZUIDAYESHU5755"), 0,
                    MainHintLogic.HintIconType.Goods);
                return;
            }

            CurrentPage++;

            SendGoodsListRequest();
        };

        // The number pad only opens when there is more than one page; the typed number goes to
        // pageNumCallBack.
        UIEventListener.Get(m_pageNum.gameObject).onClick = delegate(GameObject obj)
        {
            if (m_totalPage <= 1)
                return;

            TMTools.OpenNumberKeyBoard(pageNumCallBack, m_pageNum, -1);
        };


        // Mirror of the next-page button: on page 1 a hint is shown, otherwise the previous page
        // is requested.
        UIEventListener.Get(m_MinusPage.gameObject).onClick = delegate(GameObject obj)
        {
            if (CurrentPage <= 1)
            {
                Super.HintMainText(Localization.Get("STR_YISHIZUIXIAOYESHU5754"), 0,
                    MainHintLogic.HintIconType.Goods);
                return;
            }
            CurrentPage--;

            SendGoodsListRequest();
        };

        UIEventListener.Get(m_itemName.gameObject).onClick = delegate(GameObject obj)
        {
            ProcessItemNameClick();
        };
        // Each colour option is named by its colorSelectDic key; a click writes the header label
        // and the colour filter, then ProcessItemNameClick(true) closes the open dropdown and
        // sends the request.
        for (int i = 0; i < m_Colorselect.transform.childCount; i++)
        {
            UIEventListener.Get(m_Colorselect.transform.GetChild(i).gameObject).onClick = delegate(GameObject obj)
            {
                int key = int.Parse(obj.name);
                m_itemName.transform.FindChild(n_Label).GetComponent<UILabel>().text = colorSelectDic[key];
                SearchAllQualityValue = key;
                ProcessItemNameClick(true);
            };
        }


        // A click on the dropdown's own backing object closes it without changing the filter.
        UIEventListener.Get(m_Colorselect).onClick = delegate(GameObject obj)
        {
            m_Colorselect.SetActive(false);
        };

        UIEventListener.Get(m_itemClassLv.gameObject).onClick = delegate(GameObject obj)
        {
            ProcessItemClassLvClick();
        };
        // Same pattern for grades: the child name is the gradeSelectDic key, stored in
        // SearchJieshuValue before ProcessItemClassLvClick(true) closes the list and sends.
        for (int i = 0; i < m_Gradeselect.transform.childCount; i++)
        {
            UIEventListener.Get(m_Gradeselect.transform.GetChild(i).gameObject).onClick = delegate(GameObject obj)
            {
                int key = int.Parse(obj.name);
                SearchJieshuValue = key;
                m_itemClassLv.transform.FindChild(n_Label).GetComponent<UILabel>().text = gradeSelectDic[key];
                ProcessItemClassLvClick(true);
            };
        }
        UIEventListener.Get(m_Gradeselect).onClick = delegate(GameObject obj)
        {
            m_Gradeselect.SetActive(false);
        };

        UIEventListener.Get(m_PriceSelect).onClick = delegate(GameObject obj)
        {
            m_PriceSelect.SetActive(false);
        };

        // Picking a unit-price sort stores its key in OrderType, shows it on the unit-price
        // header, puts the plain total label back on the other header, and SetPriceState sends a
        // request sorted by price per item.
        for (int i = 0; i < m_PriceSelect.transform.childCount; i++)
        {
            UIEventListener.Get(m_PriceSelect.transform.GetChild(i).gameObject).onClick = delegate(GameObject obj)
            {
                m_PriceSelect.SetActive(false);
                int key = int.Parse(obj.name);
                OrderType = key;
                m_itemPrice.transform.FindChild(n_Label).GetComponent<UILabel>().text = totalSelectDic[key];
                m_itemTotalPrice.transform.FindChild(n_Label).GetComponent<UILabel>().text = Localization.Get("STR_Tips_ZongJia");

                //重新排序
                SetPriceState(AldaRix.GameEngine.Logic.SearchOrderTypes.OrderByMoneyPerItem);
            };
        }

        // Opens or closes the unit-price dropdown; when opening, the child whose name equals the
        // current OrderType is checked, and if no child name matches, no option is checked.
        UIEventListener.Get(m_itemPrice.gameObject).onClick = delegate(GameObject obj)
        {
            if (m_PriceSelect.activeInHierarchy == true)
            {
                m_PriceSelect.SetActive(false);
            }
            else
            {
                m_PriceSelect.SetActive(true);

                Transform trans = null;

                for (int i = 0; i < m_PriceSelect.transform.childCount; i++)
                {
                    if (m_PriceSelect.transform.GetChild(i).name.Equals(OrderType.ToString()))
                    {
                        trans = m_PriceSelect.transform.GetChild(i);
                        break;
                    }
                }

                if (trans != null)
                {
                    trans.GetComponent<UIToggle>().value = true;
                }
            }
        };

        // Mirror of the unit-price options for total price: OrderType gets the key, the two
        // headers swap roles and the request is sorted by total money.
        for (int i = 0; i < m_TotalSelect.transform.childCount; i++)
        {
            UIEventListener.Get(m_TotalSelect.transform.GetChild(i).gameObject).onClick = delegate(GameObject obj)
            {
                m_TotalSelect.SetActive(false);
                int key = int.Parse(obj.name);
                OrderType = key;
                m_itemPrice.transform.FindChild(n_Label).GetComponent<UILabel>().text = Localization.Get("STR_DANJIA549");
                m_itemTotalPrice.transform.FindChild(n_Label).GetComponent<UILabel>().text = totalSelectDic[key];

                //重新排序
                SetPriceState(AldaRix.GameEngine.Logic.SearchOrderTypes.OrderByMoney);
            };
        }

        UIEventListener.Get(m_TotalSelect).onClick = delegate(GameObject obj)
        {
            m_TotalSelect.SetActive(false);
        };

        // Same open-or-close logic as the unit-price header, applied to the total-price dropdown.
        UIEventListener.Get(m_itemTotalPrice.gameObject).onClick = delegate(GameObject obj)
        {
            if (m_TotalSelect.activeInHierarchy == true)
            {
                m_TotalSelect.SetActive(false);
            }
            else
            {
                m_TotalSelect.SetActive(true);

                Transform trans = null;

                for (int i = 0; i < m_TotalSelect.transform.childCount; i++)
                {
                    if (m_TotalSelect.transform.GetChild(i).name.Equals(OrderType.ToString()))
                    {
                        trans = m_TotalSelect.transform.GetChild(i);
                        break;
                    }
                }

                if (trans != null)
                {
                    trans.GetComponent<UIToggle>().value = true;
                }
            }
        };
        // The search panel is opened by SearchItem and closed by CloseSearchBtn or by a click on
        // its backing sprite.
        m_SearchItem.MouseLeftButtonUp = delegate(GameObject obj)
        {
            m_SearchGoods.SetActive(true);
        };

        m_CloseSearchBtn.MouseLeftButtonUp = delegate(GameObject obj)
        {
            m_SearchGoods.SetActive(false);
        };

        UIEventListener.Get(m_closeSearchBak.gameObject).onClick = delegate(GameObject obj)
        {
            m_SearchGoods.SetActive(false);
        };

        // Builds the colour mask from the five toggles (white 1, green 2, blue 4, purple 8,
        // purpleblink 16; all five give 31) and requires either search text or at least one
        // colour.
        m_searchBtn.MouseLeftButtonUp = delegate(GameObject obj)
        {
            //5     0101
            //10    1010
            Int32 selectItemColor = 0;
            if (m_white.value == true)
            {
            }
            if (m_white.value == true)
            {
                selectItemColor += 1;
            }
            if (m_green.value == true)
            {
                selectItemColor += 2;
            }
            if (m_blue.value == true)
            {
                selectItemColor += 4;
            }
            if (m_purple.value == true)
            {
                selectItemColor += 8;
            }
            if (m_purpleblink.value == true)
            {
                selectItemColor += 16;
            }
            if (string.IsNullOrEmpty(m_searchContent.text.Trim()) && selectItemColor == 0)
            {
                Super.HintMainText(Localization.Get("STR_QINGSHURUCHAXUNDE372"), 0,
                    MainHintLogic.HintIconType.Goods);
                return;
            }

            // Every GoodVO whose Title contains the typed text adds its id followed by '#', e.g.
            // "101#205#"; the match uses the text untrimmed while the emptiness checks trim it.
            // When no title matches, a hint is shown and nothing is sent.
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

            if (!string.IsNullOrEmpty(m_searchContent.text.Trim()))
            {
                AldaRix.Common.DictionaryView<int, GoodVO> datas = ConfigVO<GoodVO>.Instance.GetData();
                foreach (KeyValuePair<int, GoodVO> kvp in datas)
                {
                    if (kvp.Value.Title.IndexOf(m_searchContent.text) >= 0)
                    {
                        strBuilder.Append(kvp.Key);
                        strBuilder.Append("#");
                    }
                }
                if (string.IsNullOrEmpty(strBuilder.ToString().Trim()))
                {
                    Super.HintMainText(Localization.Get("STR_SHURUCHAXUNDEMING6127"), 0,
                    MainHintLogic.HintIconType.Goods);
                    return;
                }
            }

            SearchAllInputText = strBuilder.ToString();

            int iSelUnitType = GetUnitValue();

            // A new search always starts on page 1, and isSearchMsg makes InitGoodItemList show a
            // not-found hint once if the reply is empty.
            CurrentPage = 1;

            SearchAllQualityValue = selectItemColor;

            isSearchMsg = true;

            // -1, -1 keeps the current JiaoYiTabID and JiaoYiTypeID in the query.
            SendGoodsListRequest(-1, -1);
            
            m_SearchGoods.SetActive(false);
        };
    }

    /// <summary>
    /// Prepares the same search state as the search button for a given goods name, with all five
    /// colour bits set (31), but sends nothing; callers send the request right after. When no title
    /// matches, it shows a hint and returns before changing any state.
    /// </summary>
    private void SetSearchGoodsRequestData(string goodsName)
    {
        int selectItemColor = 0;
        selectItemColor += 1;
        selectItemColor += 2;
        selectItemColor += 4;
        selectItemColor += 8;
        selectItemColor += 16;

        if (string.IsNullOrEmpty(goodsName.Trim()) && selectItemColor == 0)
        {
            Super.HintMainText(Localization.Get("STR_QINGSHURUCHAXUNDE372"), 0,
                MainHintLogic.HintIconType.Goods);
            return;
        }

        System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

        if (!string.IsNullOrEmpty(goodsName.Trim()))
        {
            AldaRix.Common.DictionaryView<int, GoodVO> datas = ConfigVO<GoodVO>.Instance.GetData();
            foreach (KeyValuePair<int, GoodVO> kvp in datas)
            {
                if (kvp.Value.Title.IndexOf(goodsName) >= 0)
                {
                    strBuilder.Append(kvp.Key);
                    strBuilder.Append("#");
                }
            }
            if (string.IsNullOrEmpty(strBuilder.ToString().Trim()))
            {
                Super.HintMainText(Localization.Get("STR_SHURUCHAXUNDEMING6127"), 0,
                MainHintLogic.HintIconType.Goods);
                return;
            }
        }

        SearchAllInputText = strBuilder.ToString();

        int iSelUnitType = GetUnitValue();

        CurrentPage = 1;

        SearchAllQualityValue = selectItemColor;

        isSearchMsg = true;

        m_SearchGoods.SetActive(false);
    }

    /// <summary>
    /// Clamps the typed page into 1..m_totalPage before requesting: with 3 pages, 7 becomes 3 and 0
    /// becomes 1.
    /// </summary>
    void pageNumCallBack(object sendor, DPSelectedItemEventArgs args)
    {
        Int32 iPage = (Int32)args.MyID;

        iPage = iPage <= m_totalPage ? iPage : m_totalPage;
        iPage = iPage >= 1 ? iPage : 1;

        CurrentPage = iPage;

        SendGoodsListRequest();
    }

    /// <summary>
    /// Ratio of the tab view's clip width to one tab's height, rounded, set once in
    /// InitializeComponent; BtnItemClick only scrolls when the clicked tab is within this many rows
    /// of the end.
    /// </summary>
    int fact = 0;

    /// <summary>
    ///  itemPrice
    /// </summary>
    private void SetPriceState(SearchOrderTypes type, bool isSendMsg = true)
    {
        // Sets the sort column, clears any search-id list and points the chosen column's arrow:
        // flipped 180 degrees once OrderType is 0 or more, upright while it is -1. The other
        // column's arrow is reset upright, and isSendMsg false skips the request, as on first
        // load.
        SearchAllInputText = string.Empty;
        SearchOrderTypeValue = type;

        Transform totalTrans = m_itemTotalPrice.transform.FindChild("arrow");
        Transform priceTrans = m_itemPrice.transform.FindChild("arrow");

        if (type == SearchOrderTypes.OrderByMoneyPerItem)
        {
            if (priceTrans != null)
            {
                if (OrderType >= 0)
                {
                    priceTrans.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                }
                else
                {
                    priceTrans.localRotation = Quaternion.Euler(Vector3.zero);
                }
            }

            if (totalTrans != null)
            {
                totalTrans.localRotation = Quaternion.Euler(Vector3.zero);
            }
        }
        else if (type == SearchOrderTypes.OrderByMoney)
        {
            if (totalTrans != null)
            {
                if (OrderType >= 0)
                {
                    totalTrans.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                }
                else
                {
                    totalTrans.localRotation = Quaternion.Euler(Vector3.zero);
                }
            }

            if (priceTrans != null)
            {
                priceTrans.localRotation = Quaternion.Euler(Vector3.zero);
            }
        }

        if (isSendMsg)
        {
            SendGoodsListRequest();
        }
    }

    /// <summary>
    /// Opens or closes the colour dropdown; on opening, the option named after
    /// SearchAllQualityValue is checked. The header arrow stays upright for 127 and is flipped for
    /// any other value, and the search-id list is cleared either way, so a colour change drops an
    /// earlier name search.
    /// </summary>
    void ProcessItemNameClick(bool sendMsg = false)
    {
        SearchAllInputText = string.Empty;
        if (m_Colorselect.activeInHierarchy == true)
        {
            m_Colorselect.SetActive(false);
        }
        else
        {
            m_Colorselect.SetActive(true);

            Transform trans = null;

            for (int i = 0; i < m_Colorselect.transform.childCount; i++)
            {
                if (m_Colorselect.transform.GetChild(i).name == SearchAllQualityValue.ToString())
                {
                    trans = m_Colorselect.transform.GetChild(i);
                    break;
                }
            }
            if (trans != null)
            {
                trans.GetComponent<UIToggle>().value = true;
            }
        }
        if (SearchAllQualityValue == 127)
        {
            //“扩展面板按钮”倒置，显示向上
            m_itemName.transform.FindChild("arrow").localRotation = Quaternion.Euler(Vector3.zero);
        }
        else
        {
            //“扩展面板按钮”倒置，显示向下
            m_itemName.transform.FindChild("arrow").localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
        }

        SearchAllInputText = string.Empty;

        if (sendMsg)
        {
            SendGoodsListRequest();
        }
    }

    /// <summary>
    /// Same as ProcessItemNameClick for grades: the arrow is upright only while SearchJieshuValue
    /// is 0, the key labelled all in gradeSelectDic.
    /// </summary>
    void ProcessItemClassLvClick(bool sendMsg = false)
    {
        SearchAllInputText = string.Empty;
        if (m_Gradeselect.activeInHierarchy == true)
        {
            m_Gradeselect.SetActive(false);
        }
        else
        {
            m_Gradeselect.SetActive(true);

            Transform trans = null;

            for (int i = 0; i < m_Gradeselect.transform.childCount; i++)
            {
                if (m_Gradeselect.transform.GetChild(i).name == SearchJieshuValue.ToString())
                {
                    trans = m_Gradeselect.transform.GetChild(i);
                    break;
                }
            }
            if (trans != null)
            {
                trans.GetComponent<UIToggle>().value = true;
            }
        }
        if (SearchJieshuValue == 0)
        {
            //“扩展面板按钮”倒置，显示向上
            m_itemClassLv.transform.FindChild("arrow").localRotation = Quaternion.Euler(Vector3.zero);
        }
        else
        {
            //“扩展面板按钮”倒置，显示向下
            m_itemClassLv.transform.FindChild("arrow").localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
        }
       
        SearchAllInputText = string.Empty;
        if (sendMsg)
        {
            SendGoodsListRequest();
        }
    }
    /// <summary>
    /// Current category and sub-type, sent as the first two query fields unless
    /// SendGoodsListRequest is given other ids.
    /// </summary>
    public int JiaoYiTabID = 0;
    public int JiaoYiTypeID = 0;
    /// <summary>
    /// Sent as the sixth query field as its integer value; SetPriceState replaces it.
    /// </summary>
    public SearchOrderTypes SearchOrderTypeValue = SearchOrderTypes.OrderByMoney;
    public SearchOrderTypes SearchOrderTotalTypeValue = SearchOrderTypes.OrderByMoney;
    /// <summary>
    /// SearchAllQualityValue is the colour mask (fourth field), SearchJieshuValue the grade key
    /// (last field) and SearchAllInputText the '#'-joined goods ids (seventh field).
    /// </summary>
    int SearchAllQualityValue = 0;
    int SearchJieshuValue = 0;
    string SearchAllInputText = string.Empty;

    /// <summary>
    /// Stays -1 until a sort option is picked, then holds one of the totalSelectDic keys.
    /// </summary>
    public int OrderType = -1;

    /// <summary>
    /// Rebuilds the goods rows from a server result; a null result changes nothing, and a null list
    /// is treated as empty.
    /// </summary>
    public void InitGoodItemList(SaleGoodsSearchResultData data)
    {
        if (data == null)
            return;

        if (data.saleGoodsDataList == null)
            data.saleGoodsDataList = new List<SaleGoodsData>();

        curResultData = data;

        // The not-found hint appears only for the first empty reply after a search, because
        // isSearchMsg is cleared here.
        if (data.saleGoodsDataList.Count == 0 && isSearchMsg)
        {
            Super.HintMainText(Localization.Get("STR_WEISOUSUODAOWUPIN6128"), 0,
            MainHintLogic.HintIconType.Goods);
            isSearchMsg = false;
        }

        // An empty page past the first steps back one page and asks again, e.g. once page 3 of 3
        // has emptied the request goes for page 2; the rows below are still rebuilt from this
        // empty result until that reply arrives.
        if (data.saleGoodsDataList.Count == 0 && CurrentPage > 1)
        {
            CurrentPage--;
            SendGoodsListRequest();
        }

        // Old rows are destroyed before new ones are added, so the table holds only this result.
        NGUITools.DestroyTabelChild(m_BuyListTable);



        int i = 0;

        // Each row is named by its index, which ProcessGoodItemClick parses to find its entry, and
        // the icon's Tag holds the same index for the buy callback.
        for (i = 0; i < curResultData.saleGoodsDataList.Count; i++)
        {
            GameObject obj = NGUITools.AddChild(m_BuyListTable.gameObject, m_BuyItem);
            obj.SetActive(true);
            obj.name = i.ToString();
            SaleGoodsData sgd = curResultData.saleGoodsDataList[i];
            SaleGoodsData sgdTemp = sgd;
            GoodsData goodsData = sgd.SalingGoodsData;
            GoodsIcon icon = GetGoodsIcon();
            icon.name = i.ToString();
            icon.Tag = i;
            icon.goodsData = goodsData;
            icon.SetIconParent(obj.transform.FindChild("iconTrans"));
            // The icon's collider is switched off here and switched back on in ReleaseGoodIcons
            // before the icon goes back to the pool.
            icon.GetComponent<BoxCollider>().enabled = false;
            icon.DPSelectedItem = delegate(object s, DPSelectedItemEventArgs e)
            {
                if (e.IDType == 14)//点击“元宝”按钮。状态为“出售中”时。
                {
                    Int32 dUser = 0;
                    // A count from the event replaces the listed count; otherwise a listed count
                    // of 0 or less becomes 1.
                    if (e.GetThingOpt > 0)
                    {
                        sgdTemp.SalingGoodsData.GCount = e.GetThingOpt;
                    }
                    else if (sgdTemp.SalingGoodsData.GCount <= 0)
                    {
                        sgdTemp.SalingGoodsData.GCount = 1;
                    }
                    // A positive price from the event is kept in dUser and written over whichever
                    // price field the listing uses: SaleMoney1 when that is above 0, otherwise
                    // SaleYuanBao.
                    if (e.NeedYuanBao > 0)
                    {
                        dUser = e.NeedYuanBao;
                        if (sgdTemp.SalingGoodsData.SaleMoney1 > 0)
                        {
                            sgdTemp.SalingGoodsData.SaleMoney1 = e.NeedYuanBao;
                        }
                        else
                        {
                            sgdTemp.SalingGoodsData.SaleYuanBao = e.NeedYuanBao;
                        }
                    }
                    // Both SafeTool logs are filled from the updated listing before the purchase
                    // request goes out.
                    SetSafeEvent(sgdTemp);
                    SetNewSafeEvent(sgdTemp);
                    Global.SendEvent("1600", Localization.Get("STR_JIAOYISUOGOUMAICI6129"));
                    Byte dDealPriceType = 0;
                    Int32 dAmountPrice = 0;
                    // The price type and listed amount come from the entry at the icon's Tag: 8
                    // with SaleMoney1 when that is positive, otherwise 40 with SaleYuanBao.
                    Int32 iIndex = (Int32)e.Tag;
                    SaleGoodsData sgd2 = curResultData.saleGoodsDataList[iIndex];

                    if (sgd2.SalingGoodsData.SaleMoney1 > 0)
                    {
                        dDealPriceType = 8;
                        dAmountPrice = sgd2.SalingGoodsData.SaleMoney1;
                    }
                    else if (sgd2.SalingGoodsData.SaleYuanBao > 0)
                    {
                        dDealPriceType = 40;
                        dAmountPrice = sgd2.SalingGoodsData.SaleYuanBao;
                    }
                    // With no price from the event, the listed amount is sent as the amount paid.
                    if (dUser <= 0)
                        dUser = dAmountPrice;

                    GameInstance.Game.SpriteMarketBuyGoods2(sgd.GoodsDbID, sgd.SalingGoodsData.GoodsID, dDealPriceType, dUser, sgd.SalingGoodsData.GCount);
                }
            };
            // Goods ids missing from config still get a row, with placeholder name and level text.
            GoodVO dta = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
            if (dta != null)
            {
                UILabel titleLabel = obj.transform.FindChild("TextName").GetComponent<UILabel>();
                string color = GoodsManager.GetGoodsQualityColor(dta.GoodsQuality);
                // The name is wrapped in NGUI colour markup, [color]text[-], using the colour for
                // the goods quality; a SuitID below 0 shows the none text as the level.
                titleLabel.text = string.Format("[{0}]{1}[-]", color, dta.Title);

                if (dta.SuitID < 0)
                    obj.transform.FindChild("TextLevel").GetComponent<UILabel>().text = Localization.Get("STR_Common_None");
                else
                    obj.transform.FindChild("TextLevel").GetComponent<UILabel>().text = dta.SuitID.ToString();
            }
            else
            {
                obj.transform.FindChild("TextLevel").GetComponent<UILabel>().text = Localization.Get("STR_Common_None");

                UILabel titleLabel = obj.transform.FindChild("TextName").GetComponent<UILabel>();
                titleLabel.text = Localization.Get("STR_WEIZHI1987");
            }

            // The total is read from SaleYuanBao and shown with the diamond sprites, drawn in a
            // warning colour when it exceeds the player's UserMoney.
            Int32 iMakePrice = 0;
            obj.transform.FindChild("MoneyEachSprite").GetComponent<UISprite>().spriteName = "Zuanshi";
            obj.transform.FindChild("MoneySprite").GetComponent<UISprite>().spriteName = "Zuanshi";
            iMakePrice = goodsData.SaleYuanBao;
            obj.transform.FindChild("TextPirce").GetComponent<UILabel>().text = string.Format("[{0}]{1}[-]", iMakePrice > Global.Data.roleData.UserMoney ? "f94f4f" : "ffffff", iMakePrice.ToString());

            // Unit price is integer division with a count of 0 or less treated as 1: 250 for 3
            // gives 83.
            Int32 iCount = goodsData.GCount <= 0 ? 1 : goodsData.GCount;
            obj.transform.FindChild("TextEachPrice").GetComponent<UILabel>().text = (iMakePrice / iCount).ToString();

            UIEventListener.Get(obj).onClick = ProcessGoodItemClick;
        }

        // Page count is TotalCount divided by the page size, rounded up: 23 gives 2 + 1 = 3 pages,
        // 20 gives 2, and 0 gives 0, which the label shows as "0/0".
        m_BuyListTable.Reposition();
        m_BuyScrollView.ResetPosition();

        Int32 yu = curResultData.TotalCount / EachPageCount;
        Int32 mo = curResultData.TotalCount % EachPageCount <= 0 ? 0 : 1;

        m_totalPage = yu + mo;

        if (m_totalPage == 0)
        {
            m_pageNum.text = "0/0";
        }
        else
        {
            m_pageNum.text = CurrentPage + " / " + m_totalPage;
        }
    }

    /// <summary>
    /// Shows the goods tip for a clicked row; the row name is parsed back into an index into
    /// curResultData, so it relies on the names set in InitGoodItemList. Listings with a diamond
    /// price show that price and unit, all others the gold price.
    /// </summary>
    void ProcessGoodItemClick(GameObject obj)
    {
        if (obj == null)
            return;

        if (obj.transform.FindChild("iconTrans") == null)
            return;

        if (obj.transform.FindChild("iconTrans").GetChild(0) == null)
            return;

        int iIndex = int.Parse(obj.name);

        GoodsData data = curResultData.saleGoodsDataList[iIndex].SalingGoodsData;

        if (data.SaleYuanBao > 0)
        {
            TMTools.ShowTip(obj.transform.FindChild("iconTrans").GetChild(0).GetComponent<GoodsIcon>(), TipTypes.GoodsText, GoodsOwnerTypes.JiaoYiShuo, GoodsPriceUnitTypes.Zhuanshi, data.SaleYuanBao, data);
        }
        else
        {
            TMTools.ShowTip(obj.transform.FindChild("iconTrans").GetChild(0).GetComponent<GoodsIcon>(), TipTypes.GoodsText, GoodsOwnerTypes.JiaoYiShuo, GoodsPriceUnitTypes.Jinbi, data.SaleMoney1, data);
        }
    }

    /// <summary>
    /// Set by a search and cleared by the first empty result shown after it.
    /// </summary>
    bool isSearchMsg = false;

    /// <summary>
    /// Clears SafeTool log slot 9 and fills it with typed "type|Name" fields about buyer, seller
    /// and deal. The unit price is the total divided by the count, truncated, with 1 as the floor:
    /// 250 for 3 gives 83, and 0 gives 1.
    /// </summary>
    private void SetSafeEvent(SaleGoodsData sgd)
    {
        SafeTool.ClearLogEvent(9);

        GoodsData goodsData = sgd.SalingGoodsData;

        SafeTool.SetEvent(9, "string|GameSvrId", Global.Data.roleData.ZoneID);
        SafeTool.SetEvent(9, "string|GameAppID", WGPlatformUnity.AppId.ToString());
        SafeTool.SetEvent(9, "string|OpenID", WGPlatformUnity.openId);
        SafeTool.SetEvent(9, "int|PlatID", PlatSDKMgr.MSDKPlatId());
        SafeTool.SetEvent(9, "int|AreaID", (int)PlatSDKMgr.MsdkPlatform);
        SafeTool.SetEvent(9, "int|ZoneID", Global.Data.roleData.ZoneID);

        SafeTool.SetEvent(9, "string|BuyerOpenID", WGPlatformUnity.openId);
        SafeTool.SetEvent(9, "uint64|BuyerRoleUid", (long)Global.Data.RoleID);

        SafeTool.SetEvent(9, "int|BuyerRoleJobID", Global.Data.roleData.Occupation);
        SafeTool.SetEvent(9, "int|BuyerRoleLevel", Global.Data.roleData.Level);

        SafeTool.SetEvent(9, "int|BuyerRoleBattlePoint", Global.Data.roleData.CombatForce);
        SafeTool.SetEvent(9, "string|BuyerUserIP", UnityEngine.Network.player.ipAddress);


        SafeTool.SetEvent(9, "int|BuyerUseVIP", Global.Data.roleData.VIPLevel);

        SafeTool.SetEvent(9, "uint64|SellerRoleUid", (long)sgd.RoleID);
        SafeTool.SetEvent(9, "int|SellerRoleLevel", sgd.RoleLevel);

        SafeTool.SetEvent(9, "int|DealMainType", 0);
        SafeTool.SetEvent(9, "int|DealPriceType", 1);

        SafeTool.SetEvent(9, "int|DealCount", goodsData.GCount);
        int dealPriceSingle = (int)(goodsData.SaleYuanBao / ((float)goodsData.GCount));
        SafeTool.SetEvent(9, "biguint|DealPrice", dealPriceSingle > 0 ? dealPriceSingle : 1);
        SafeTool.SetEvent(9, "biguint|DealPriceTotal", goodsData.SaleYuanBao);

        SafeTool.SetEvent(9, "int|DealItemID", sgd.SalingGoodsData.GoodsID);

        SafeTool.SetEvent(9, "biguint|DealUUID", sgd.GoodsDbID);
        SafeTool.SetEvent(9, "int|DealLevel", goodsData.Forge_level);
        SafeTool.SetEvent(9, "int|DealQlty", goodsData.Quality);
    }

    /// <summary>
    /// Fills slot 11 with the same fields and values that SetSafeEvent puts in slot 9.
    /// </summary>
    private void SetNewSafeEvent(SaleGoodsData sgd)
    {
        SafeTool.ClearLogEvent(11);

        GoodsData goodsData = sgd.SalingGoodsData;

        SafeTool.SetEvent(11, "string|GameSvrId", Global.Data.roleData.ZoneID);
        SafeTool.SetEvent(11, "string|GameAppID", WGPlatformUnity.AppId.ToString());
        SafeTool.SetEvent(11, "string|OpenID", WGPlatformUnity.openId);
        SafeTool.SetEvent(11, "int|PlatID", PlatSDKMgr.MSDKPlatId());
        SafeTool.SetEvent(11, "int|AreaID", (int)PlatSDKMgr.MsdkPlatform);
        SafeTool.SetEvent(11, "int|ZoneID", Global.Data.roleData.ZoneID);

        SafeTool.SetEvent(11, "string|BuyerOpenID", WGPlatformUnity.openId);
        SafeTool.SetEvent(11, "uint64|BuyerRoleUid", (long)Global.Data.RoleID);

        SafeTool.SetEvent(11, "int|BuyerRoleJobID", Global.Data.roleData.Occupation);
        SafeTool.SetEvent(11, "int|BuyerRoleLevel", Global.Data.roleData.Level);

        SafeTool.SetEvent(11, "int|BuyerRoleBattlePoint", Global.Data.roleData.CombatForce);
        SafeTool.SetEvent(11, "string|BuyerUserIP", UnityEngine.Network.player.ipAddress);


        SafeTool.SetEvent(11, "int|BuyerUseVIP", Global.Data.roleData.VIPLevel);

        SafeTool.SetEvent(11, "uint64|SellerRoleUid", (long)sgd.RoleID);
        SafeTool.SetEvent(11, "int|SellerRoleLevel", sgd.RoleLevel);

        SafeTool.SetEvent(11, "int|DealMainType", 0);
        SafeTool.SetEvent(11, "int|DealPriceType", 1);

        SafeTool.SetEvent(11, "int|DealCount", goodsData.GCount);
        int dealPriceSingle = (int)(goodsData.SaleYuanBao / ((float)goodsData.GCount));
        SafeTool.SetEvent(11, "biguint|DealPrice", dealPriceSingle > 0 ? dealPriceSingle : 1);
        SafeTool.SetEvent(11, "biguint|DealPriceTotal", goodsData.SaleYuanBao);

        SafeTool.SetEvent(11, "int|DealItemID", sgd.SalingGoodsData.GoodsID);

        SafeTool.SetEvent(11, "biguint|DealUUID", sgd.GoodsDbID);
        SafeTool.SetEvent(11, "int|DealLevel", goodsData.Forge_level);
        SafeTool.SetEvent(11, "int|DealQlty", goodsData.Quality);
    }

    /// <summary>
    /// Returns pooled icons when the base class manages them: each one loses its click handler and
    /// gets its collider back, which InitGoodItemList had switched off, before release; the list is
    /// then emptied.
    /// </summary>
    protected override void ReleaseGoodIcons()
    {
        if (ManagerGoodsIcon)
        {
            for (int i = 0; i < ManagerIcons.Count; i++)
            {
                if (ManagerIcons[i] != null)
                {
                    ManagerIcons[i].OnMouseButtonUp = null;
                    ManagerIcons[i].GetComponent<BoxCollider>().enabled = true;
                    GoodIconManager.ReleaseGoodsIcon(ManagerIcons[i]);
                }
            }
            ManagerIcons.Clear();
        }
    }

    #region 分类按钮点击

    /// <summary>
    /// Builds the tab column from JiaoYiTabVO config: one cloned button per tab, named by its tab
    /// id, with sub-type buttons only when the tab owns more than one JiaoYiTypeVO.
    /// </summary>
    private void InitBtnItemList()
    {
        ListView<JiaoYiTabVO> jytabList = ConfigVO<JiaoYiTabVO>.Instance.GetDataList();
        for (int j = 0; j < jytabList.Count; j++)
        {
            JiaoYiTabVO jytab = jytabList[j];
            GameObject btn = NGUITools.AddChild(m_BtnTable.gameObject, m_BtnItem);
            btn.SetActive(true);

            UILabel nameLabel = GetLabel(n_Label, btn);
            nameLabel.text = jytab.Name;
            nameLabel.color = Color.gray;

            UISprite typeSprite = GetSprite(n_Type, btn);
            if (typeSprite != null)
            {
                typeSprite.spriteName = jytab.Pic;
                // The first child of the type sprite takes the same sprite name with "_light"
                // appended.
                typeSprite.transform.GetChild(0).GetComponent<UISprite>().spriteName = string.Format("{0}_light", jytab.Pic);
            }

            Int32 listTabId = jytab.ID;
            btn.name = listTabId.ToString();
            UITable typeTable = GetTable(n_ItemList, btn);
            ListView<JiaoYiTypeVO> jytypeList = ConfigVO<JiaoYiTypeVO>.Instance.GetDataList();
            ListView<JiaoYiTypeVO> jytypeTempList = new ListView<JiaoYiTypeVO>();
            for (int i = 0; i < jytypeList.Count; i++)
            {
                if (jytypeList[i].Type == listTabId)
                {
                    jytypeTempList.Add(jytypeList[i]);
                }
            }
            //仅一个则点击按钮不展开列表
            if (jytypeTempList.Count > 1 && typeTable != null)
            {
                for (int k = 0; k < jytypeTempList.Count; k++)
                {
                    JiaoYiTypeVO jytypeItem = jytypeTempList[k];
                    GameObject childbtn = NGUITools.AddChild(typeTable.gameObject, m_childItem);
                    childbtn.SetActive(true);
                    childbtn.name = jytypeItem.ID.ToString();
                    childbtn.GetComponent<UILabel>().text = jytypeItem.Name;
                    UIToggle childTg = childbtn.GetComponent<UIToggle>();
                    // The toggle group is the tab's position j in the config list.
                    childTg.group = j;
                    //添加“子类按钮”点击事件
                    UIEventListener.Get(childbtn).onClick = ChildBtnItemClickFunc;
                    //如果是职业相关的子类，且索引大于之前获得的值，则赋值
                    if (jytypeItem.Occupation >= 0)
                    {
                        if (Global.Data != null && Global.Data.roleData != null && jytypeItem.Occupation == Global.Data.roleData.Occupation)
                        {
                            // The player's occupation sub-type moves to the top; the tab keeps its
                            // tab id as its name, which BtnItemClickFunc(JiaoYiTypeVO) compares with
                            // vo.Type.
                            childbtn.transform.SetAsFirstSibling();
                        }
                    }
                }
            }

            //添加“分类按钮”点击事件
            UIEventListener.Get(btn).onClick = BtnItemClickFunc;
        }

        m_BtnTable.Reposition();
        m_BtnScrollView.ResetPosition();

        // A preset selectIndex opens the window on that goods and is then consumed; otherwise the
        // first tab is selected with isClear false, so a pending selectGoodsName is still used.
        if (selectIndex > 0)
        {
            InitSelectGood(selectIndex);
            selectIndex = 0;
        }
        else 
        {
            //当没有选择时，默认选择第一个。当有选择时，参考InitSelectGood
            BtnItemClick(m_BtnTable.transform.GetChild(0).gameObject, false);
            m_BtnTable.transform.GetChild(0).GetComponent<UIToggle>().value = true;
        }
    }
    /// <summary>
    /// Ignores a click on the sub-type already selected; this check shares curSelectTab with the
    /// tab handler, which stores tab ids in it.
    /// </summary>
    void ChildBtnItemClickFunc(GameObject go)
    {
        int index = 0;
        int.TryParse(go.name, out index);
        if (curSelectTab == index)
            return;
        else
        {
            curSelectTab = index;
            ChildBtnItemClickFunc(go, true);
        }
    }
    /// <summary>
    /// Selects a sub-type button and requests its goods; isClear true drops a pending name search,
    /// while false is passed when the selection comes from a tab click or a jump.
    /// </summary>
    void ChildBtnItemClickFunc(GameObject go, bool isClear)
    {
        if (isClear)
        {
            selectGoodsName = string.Empty;
            SearchAllInputText = string.Empty;
        }

        if (PreObj != null)
        {
            PreObj.GetComponent<UIToggle>().Set(false);
            go.GetComponent<UIToggle>().Set(true);
            PreObj = go;
        }
        else
        {
            go.GetComponent<UIToggle>().Set(true);
            PreObj = go;
        }

        // Within its list, the chosen label turns white and its siblings 8DACC8.
        Transform tran = go.transform.parent;
        for (int j = 0; j < tran.childCount; j++)
        {
            Transform child = tran.GetChild(j);
            UILabel lab = child.GetComponent<UILabel>();
            if (child == go.transform)
            {
                lab.color = TMUITool.HexToColorEx(0xffffff);
            }
            else
            {
                lab.color = TMUITool.HexToColorEx(0x8DACC8);
            }
        }
        // The button name is the JiaoYiTypeVO id and its Type becomes the current tab id; a name
        // that does not parse sets JiaoYiTypeID to 0 and leaves JiaoYiTabID as it was.
        if (int.TryParse(go.name, out JiaoYiTypeID))
        {
            JiaoYiTypeVO data = ConfigVO<JiaoYiTypeVO>.Instance.GetData(JiaoYiTypeID);
            if (data != null)
            {
                JiaoYiTabID = data.Type;
            }
        }
        // Another sub-category is listed from its first page.
        CurrentPage = 1;

        // A pending goods name becomes a name search sent with tab 0 and type 1 instead of the
        // current ids, and is then cleared.
        if (!string.IsNullOrEmpty(selectGoodsName))
        {
            SetSearchGoodsRequestData(selectGoodsName);
            SendGoodsListRequest(0, 1);
            selectGoodsName = string.Empty;
        }
        else
        {
            SendGoodsListRequest(-1, -1);
        }
    }
    /// <summary>
    /// Jumps to a given sub-type: the tab whose name equals vo.Type is expanded and its tween
    /// played, every other tab is collapsed, and the sub-type button named vo.ID is selected
    /// without clearing; with no such button, the current ids are requested.
    /// </summary>
    void BtnItemClickFunc(JiaoYiTypeVO vo)
    {
        SearchAllInputText = string.Empty;
        List<Transform> datas = m_BtnTable.GetChildList();
        for (int index = 0; index < datas.Count; index++)
        {
            Int32 dataID = 0;
            Transform t = datas[index].transform;

            int.TryParse(t.gameObject.name, out dataID);

            if (t.name.Equals(vo.Type.ToString()))
            {
                ProcessBtnItemClick(t, true);
                t.gameObject.GetComponent<UIToggle>().Set(t.gameObject);
                GameObject tweenObj = GetGameObject(n_Tween, t.gameObject);
                if (tweenObj != null)
                {
                    tweenObj.GetComponent<UITweener>().Play(true);
                }
                Transform list = GetTable(n_ItemList, t.gameObject).transform;
                if (list != null)
                {
                    Transform search = list.FindChild(vo.ID.ToString());
                    if (search != null)
                    {
                        ChildBtnItemClickFunc(search.gameObject, false);
                    }
                    else
                    {
                        SendGoodsListRequest(-1, -1);
                    }
                }
            }
            else
            {
                ProcessBtnItemClick(t, false);
            }
        }
    }
    /// <summary>
    /// Ignores a click on the tab already selected, otherwise selects it with isClear true.
    /// </summary>
    void BtnItemClickFunc(GameObject go)
    {
        int index = 0;
        int.TryParse(go.name, out index);
        if (curSelectTab == index)
            return;
        else
        {
            curSelectTab = index;
            BtnItemClick(go);
        }
    }

    /// <summary>
    /// Selects a tab: the search-id list and colour mask are reset, and JiaoYiTabID becomes the tab
    /// id, or 1 when a pending goods name is turned into a search.
    /// </summary>
    void BtnItemClick(GameObject go, bool isClear = true)
    {
        if (isClear)
        {
            selectGoodsName = string.Empty;
            SearchAllInputText = string.Empty;
        }

        SearchAllInputText = string.Empty;
        SearchAllQualityValue = 0;

        // y starts at minus the tab view's clip height and grows by one tab height for every tab
        // and, when the tab has sub-types, for each of them: a 500-high clip, 6 tabs and 3
        // sub-types at 80 give -500 + 480 + 240 = 220.
        float y = -m_BtnScrollView.transform.GetComponent<UIPanel>().baseClipRegion.w;
        Int32 itemId = 0;
        int.TryParse(go.name, out itemId);

        if (!string.IsNullOrEmpty(selectGoodsName))
        {
            SetSearchGoodsRequestData(selectGoodsName);
            itemId = 1;
            selectGoodsName = string.Empty;
        }

        JiaoYiTabID = itemId;
        // Another category is listed from its first page.
        CurrentPage = 1;
        int childbtnIndex = 0;
        List<Transform> datas = m_BtnTable.GetChildList();

        int index = 0;
        Transform childTrans = null;
        for (index = 0; index < datas.Count; index++)
        {
            childTrans = datas[index].transform;

            if (go.transform == childTrans)
            {
                ProcessBtnItemClick(childTrans, true);
                childbtnIndex = index;
            }
            else
            {
                ProcessBtnItemClick(childTrans, false);
            }
        }

        y += (childRect.y * datas.Count);

        // A tab with no sub-type buttons requests the first JiaoYiTypeVO whose Type equals the tab
        // id; nothing is sent if there is none.
        Transform table = GetTable(n_ItemList, go).transform;
        if (table.childCount == 0)
        {
            ListView<JiaoYiTypeVO> data = ConfigVO<JiaoYiTypeVO>.Instance.GetDataList();
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i].Type == itemId)
                    {
                        JiaoYiTypeVO vo = data[i];
                        JiaoYiTypeID = vo.ID;
                        SendGoodsListRequest(-1, -1);
                        break;
                    }
                }
            }
        }
        else
        {
            // Otherwise the sub-type matching the player's occupation is preferred, else the first
            // button, and selecting it through ChildBtnItemClickFunc sends the request.
            Transform focus = null;
            bool isFocus = false;
            Int32 itemTypeId = 0;
            ListView<JiaoYiTypeVO> data = ConfigVO<JiaoYiTypeVO>.Instance.GetDataList();
            if (data != null)
            {
                for (int le = 0; le < table.childCount; le++)
                {
                    Transform trans = table.GetChild(le);

                    int.TryParse(trans.name, out itemTypeId);

                    for (int i = 0; i < data.Count; i++)
                    {
                        if (data[i].ID == itemTypeId)
                        {
                            JiaoYiTypeVO vo = data[i];
                            if (vo.Occupation >= 0)
                            {
                                if (vo.Occupation == Global.Data.roleData.Occupation)
                                {
                                    JiaoYiTypeID = vo.ID;
                                    focus = trans;
                                    isFocus = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (isFocus)
                    {
                        break;
                    }
                }

                y += (childRect.y * table.childCount);
                focus = focus != null ? focus : table.GetChild(0);
                ChildBtnItemClickFunc(focus.gameObject, false);
                focus.GetComponent<UIToggle>().value = true;
            }
        }

        // The view is scrolled only when the clicked tab is within fact rows of the end: with 12
        // tabs and fact 5, index 8 gives 4 and scrolls, index 3 gives 9 and does not.
        if (childbtnIndex < datas.Count)
        {
            var dis = datas.Count - childbtnIndex;
            if (dis <= fact)
            {
                ShowHideTool.SetScrollViewPosByIndex(m_BtnScrollView, new Vector2(0, y), childRect, childbtnIndex, datas.Count);
            }
        }
    }
    /// <summary>
    /// Draws a tab as selected or not. Deselecting plays the scale tween backwards unless the
    /// background already has the AnNiu03_YouNormal sprite; the Flag child is flipped 180 degrees
    /// when deselected and upright when selected.
    /// </summary>
    void ProcessBtnItemClick(Transform trans, bool state)
    {
        TweenScale tween = GetGameObject(n_Tween, trans.gameObject).GetComponent<TweenScale>();
        GameObject btnExpedall = GetGameObject("Flag", trans.gameObject);
        UISprite bgSprite = trans.GetComponent<UISprite>();
        UILabel nameLabel = GetLabel(n_Label, trans.gameObject);

        if (state == false)
        {
            if (bgSprite.spriteName != "AnNiu03_YouNormal")
            {
                tween.Play(false);
            }
            btnExpedall.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            //「左侧导航按钮」颜色更改
            bgSprite.spriteName = isNewJiaoYi ? "AnNiu03_YouNormal" : "TAB_02";
            nameLabel.color = TMUITool.HexToColorEx(0x79829A);
        }
        else
        {
            btnExpedall.transform.localRotation = Quaternion.Euler(Vector3.zero);
            bgSprite.spriteName = isNewJiaoYi ? "AnNiu03_YouLight" : "TAB_01";
            nameLabel.color = TMUITool.HexToColorEx(0xFFFFFF);
        }
    }
    #endregion

    #region “物品列表”
    /// <summary>
    /// 发送请求
    /// </summary>
    /// <param name="selectTabID">大类：如果大于0，替换，否则，不替换</param>
    /// <param name="selectTypeID">小分类：如果大于0，替换，否则，不替换</param>
    public void SendGoodsListRequest(int selectTabID = -1, int selectTypeID = -1)
    {
        // Packs the filter state into eight '$'-separated fields: tab, type, unit value, colour
        // mask, order flag, order type, search ids, grade. The order flag is 1 for an OrderType
        // below 0 or above 1, otherwise OrderType itself, so tab 3, type 12 and no sort give
        // "3$12$2$0$1$..."; paging sends offset (CurrentPage - 1) * 10 and count 10.
        Super.ShowNetWaiting(null, false);
        int iSelUnitType = GetUnitValue();
        int IsSearchOrderBy = OrderType >= 0 ? (OrderType <= 1 ? OrderType : 1) : 1;
        int dClientType = selectTabID < 0 ? JiaoYiTabID : selectTabID;
        int dItemType = selectTypeID < 0 ? JiaoYiTypeID : selectTypeID;
        GameInstance.Game.SpriteMarketGoodsList2(3, string.Format("{0}${1}${2}${3}${4}${5}${6}${7}", dClientType, dItemType, iSelUnitType, SearchAllQualityValue, IsSearchOrderBy, (int)SearchOrderTypeValue, SearchAllInputText, SearchJieshuValue), (CurrentPage - 1) * EachPageCount, EachPageCount);
    }

    #endregion

    /// <summary>
    /// Opens on the category of a goods id: its JiaoYiTypeVO is jumped to if one is found, else the
    /// first tab is selected; a goods id missing from config selects nothing.
    /// </summary>
    public void InitSelectGood(int id)
    {
        GoodVO data = ConfigVO<GoodVO>.Instance.GetData(id);
        if (data != null)
        {
            JiaoYiTypeVO vo = JiaoYiTypeVO.GetVObyCategoriy(data);
            if (vo != null)
            {
                BtnItemClickFunc(vo);
            }
            else
            {
                BtnItemClick(m_BtnTable.transform.GetChild(0).gameObject, false);
                m_BtnTable.transform.GetChild(0).GetComponent<UIToggle>().value = true;
            }
        }
    }
}
