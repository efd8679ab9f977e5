/*
 * Runs a full-screen window that lists auction lots one page at a time. From it the player can bid
 * on a lot, buy it outright, claim a payout or open a record window. Each page reply from the
 * server arrives through the observer registered in RegisterSocketEvent and goes to setAllData,
 * which returns the previous page's row objects and per-lot client records to two pools, rebuilds
 * the rows and decides how to move the scroll view. Rows are keyed by lot ID in two dictionaries,
 * so a single lot can be redrawn in place. After loading, Update ticks once a second to redraw
 * countdowns, and a lot reaching zero re-requests the current page, with a per-lot cap.
 * ClientBangHuiPaiMaiItemUIInfo wraps one server lot together with the goods data, quality and
 * title derived from it.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.Common;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameFramework;
using AldaRix.GameEngine.Network;

public class FightTeamAuctionLogic : SelroRel
{
    /// <summary>
    /// A page of the lots (QueryPaiMaiRsp) reaches the open window.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_BANGHUI_PAIMAI_QUERY_PAIMAI_INFO, e =>
        {
            // If deserialization yields null, a default response object is used instead, so
            // setAllData still runs and the busy flag it clears is always reset.
            QueryPaiMaiRsp page = DataHelperEx.BytesToObject<QueryPaiMaiRsp>(e.bytesData, 0, e.bytesData.Length) ?? new QueryPaiMaiRsp();
            setAllData(page.Items, page.FenHongMoney, page.Index, page.TotalPage);
        });
    }

    public static bool IS_ENABLE = true;

	public override E_UIWindow_Level UIWindowLevel()
	{
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FightTeamAuctionUI;
    }

	public override void Open()
	{
        // If the window is already open it is closed first, which tears down its lists, pools and
        // dictionaries before base.Open and the UI load run again.
        m_bIsFullScreenUI = true;

        if (isOpen())
			Close();

		base.Open();
		LoadUIByPath(UIConst.UI_FightTeamAuctionUI_PATH);
        OpenForm();
	}

    #region UI控件名称--n_
    //================================

    const string n_BtnHint = "BtnHint";
    /// <summary>
    /// These strings are object names looked up under the loaded UI by the Get* helpers in
    /// InitializeComponent, so they must match the names in the loaded layout.
    /// </summary>
    const string n_HelpPanel = "HelpPanel";
    const string n_helpCollider = "helpCollider";
    const string n_RecordBtn = "RecordBtn";
    const string n_MoneyEachSprite = "MoneyEachSprite";
    const string n_PageLeftSprite = "MinusPage";
    const string n_PageRightSprite = "AddPage";
    const string n_BtnGetShouYi = "BtnGetShouYi";
    const string n_TextEachPrice = "TextEachPrice";
    const string n_PageNum = "pageNum";
    const string n_NoAuctionText = "NoAuctionText";
    const string n_NoAuctionBg = "QJBG";
    const string n_AuctionGrid = "AuctionGrid";
    const string n_AuctionItem = "AuctionItem";
    #endregion

    #region 控件
    //============

    TMButton btnHint;
    GameObject rankHelpPanel;

    GameObject goNoRecordText;
    GameObject goNoRecordBg;
    GameObject goAuctionItem;

    TMButton btnHelpCollider;
    TMButton btnRecordBtn;

    UISprite spriteMoneyType;
    UISprite spritePageLeft;
    UISprite spritePageRight;

    TMButton btnGetShouYi;
    UILabel labelShouYi;

    UILabel labelPage;

    UIGrid gridAuction;

    UIScrollView scrolLView;

    protected UITexture m_HelpBlurTex;
    #endregion

    #region 变量
    //============

    float secondStartTime;
    /// <summary>
    /// isStartTime gates the per-second tick in Update, and secondStartTime accumulates frame time
    /// toward the next tick.
    /// </summary>
    bool isStartTime;
    /// <summary>
    /// Row objects shown for the current page, in server order; the per-second countdown walks only
    /// this list.
    /// </summary>
    List<GameObject> currentListItemGo;
    /// <summary>
    /// Lot ID to row object; together with dictAllClientDta (lot ID to client record), it is
    /// rebuilt on each page and used by the public updateRankItemInfor to refresh one lot in place.
    /// </summary>
    Dictionary<long, GameObject> dictAllItemGo;
    DictionaryView<long, ClientBangHuiPaiMaiItemUIInfo> dictAllClientDta;
    /// <summary>
    /// Set while a refresh triggered by an expired countdown is outstanding and cleared by
    /// setAllData, so at most one such request is waiting at a time.
    /// </summary>
    bool isHandlerMessage;

    /// <summary>
    /// Counts the expiry refreshes sent per lot ID. The cap of five stops a lot the server still
    /// lists as ended from causing a request every second; the map is cleared only on an empty page
    /// or on Close.
    /// </summary>
    Dictionary<long, int> dictQuestFreshMainInfor;

    int currentPage;//当前页码（从1开始）
    int mTotalPage;//总页数
    #endregion

    /// <summary>
    /// Binds controls by name and wires their handlers; a failed load closes the window instead.
    /// The help button shows the help panel and creates its blurred full-screen background once,
    /// then refreshes its texture and size from the first UIRoot's manual size on every press; the
    /// collider hides the panel again. The page arrows show a hint at page 1 or at mTotalPage,
    /// otherwise they request the neighbouring page; currentPage only changes when the reply
    /// arrives. disableDragIfFits stops dragging when all rows fit.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        btnHint = GetTMButton(n_BtnHint);
        rankHelpPanel = GetGameObject(n_HelpPanel);

        goNoRecordText = GetGameObject(n_NoAuctionText);
        goNoRecordBg = GetGameObject(n_NoAuctionBg);
        goAuctionItem = GetGameObject(n_AuctionItem);

        btnHelpCollider = GetTMButton(n_helpCollider);
        btnRecordBtn = GetTMButton(n_RecordBtn);

        spriteMoneyType = GetSprite(n_MoneyEachSprite);
        spritePageLeft = GetSprite(n_PageLeftSprite);
        spritePageRight = GetSprite(n_PageRightSprite);

        btnGetShouYi = GetTMButton(n_BtnGetShouYi);
        labelShouYi = GetLabel(n_TextEachPrice);
        labelShouYi.text = "0";

        labelPage = GetLabel(n_PageNum);
        labelPage.text = "0";

        gridAuction = GetGrid(n_AuctionGrid);

        gridAuction.sorting = UIGrid.Sorting.None;
        gridAuction.hideInactive = true;
        
        Transform scrollTransform = gridAuction.transform.parent;
        if (scrollTransform != null)
        {
            scrolLView = scrollTransform.GetComponent<UIScrollView>();

            scrolLView.disableDragIfFits = true;
        }
        
        btnHint.MouseLeftButtonUp = (GameObject sender) =>
        {
            rankHelpPanel.SetActive(true);
            //背景虚化
            if (!m_HelpBlurTex)
            {
                GameObject go = new GameObject("helpBlur");
                Transform trans = go.transform;
                trans.SetParent(rankHelpPanel.transform);
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                m_HelpBlurTex = go.AddComponent<UITexture>();
                NGUITools.AddMissingComponent<TMUIAdaption>(go);
            }
            if (m_HelpBlurTex != null)
            {
                m_HelpBlurTex.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
                m_HelpBlurTex.height = UIRoot.list[0].manualHeight;
                m_HelpBlurTex.width = UIRoot.list[0].manualWidth;
            }
        };

        btnHelpCollider.MouseLeftButtonUp = (GameObject sender) =>
        {
            rankHelpPanel.SetActive(false);
        };

        btnRecordBtn.MouseLeftButtonUp = (sender) =>
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamAuctionRecordUI, true, false, true, true);               
            };

        btnGetShouYi.MouseLeftButtonUp = (sender) =>
            {
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_PAIMAI_TAKE_FENGHONG, string.Empty);
            };

        UIEventListener.Get(spritePageLeft.gameObject).onClick = (go) =>
        {
            if(currentPage<=1)
            {
                Super.HintMainText(Localization.Get("STR_YISHIZUIXIAOYESHU5754"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
            requestPaimaiInfoList(currentPage - 1);
        };

        UIEventListener.Get(spritePageRight.gameObject).onClick = (go) =>
            {
                if(currentPage>=mTotalPage)
                {
                    Super.HintMainText(Localization.Get("STR_YISHIZUIDAYESHU5755"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
                requestPaimaiInfoList(currentPage + 1);
            };
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        #region 拍卖类型钻石、礼券
        // The header currency icon comes from config entry 1; if that entry is missing, the fixed
        // type 40 is used.
        ZhanMengAuctionVO zhanmengAuctionVO = ZhanMengAuctionVO.GetZhanMengAuctionVO(1);
        int currencyType = zhanmengAuctionVO == null ? 40 : zhanmengAuctionVO.CurrencyType;
        spriteMoneyType.spriteName = UIHelper.GetCurrencyAtlasSpriteName((CostType)currencyType);
        #endregion

        // The pools and maps are created here, and setAllData and the timer depend on them; Close
        // sets them back to null.
        listCachePoolItemGo = new List<GameObject>();
        currentListItemGo = new List<GameObject>();
        dictQuestFreshMainInfor = new Dictionary<long, int>();
        dictAllItemGo = new Dictionary<long, GameObject>();
        dictAllClientDta = new DictionaryView<long, ClientBangHuiPaiMaiItemUIInfo>();

        // The label shows 0/0 until the first reply, then page 1 is requested.
        SetPageIndex(0, 0);
        requestPaimaiInfoList(1);

        startTimer();
    }

    /// <summary>
    /// 请求当前页拍卖列表
    /// </summary>
    public void requestPaimaiInfoList()
    {
        // Re-requests the page last received; the expiry refresh in updateAuctionItem relies on
        // this.
        requestPaimaiInfoList(currentPage);
    }


    public void requestPaimaiInfoList(int pageIndex)
    {
        // Page indexes are 1-based, matching currentPage.
        QueryPaiMaiReq serverData = new QueryPaiMaiReq();
        serverData.Index = pageIndex;
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_PAIMAI_QUERY_PAIMAI_INFO, DataHelperEx.ObjectToBytes(serverData)); 
    }

    public void setAllData(List<BangHuiPaiMaiItemUIInfo> data, int fenHongMoney,int currentPageIndex,int totalPageSize)
    {
        SetPageIndex(currentPageIndex, totalPageSize);
        SetFenHongMoney(fenHongMoney);
        // Hiding every current row is what returns it to the row pool, because
        // getItemGoByCachePool hands out only inactive pooled objects.
        for(int i=0;i<currentListItemGo.Count;i++)
        {
            currentListItemGo[i].SetActive(false);
        }
        if(dictAllItemGo!=null)
        {
            dictAllItemGo.Clear();
        }
        bool isResetPositionToTop = false;
        bool isOffsetBottom = false;
        // The previous page's client records go back to their pool before the map is emptied, so
        // records are reused rather than reallocated on each page.
        if (dictAllClientDta != null)
        {            
            DictionaryView<long, ClientBangHuiPaiMaiItemUIInfo>.Enumerator enumerator = dictAllClientDta.GetEnumerator();
            while (enumerator.MoveNext())
            {
                AddCachePoolClientUIInfo(enumerator.Current.Value);
            }
            dictAllClientDta.Clear();
        }
     
        // A missing or empty page shows the placeholder, forgets all expiry counters and scrolls
        // back to the top.
        if (data == null||data.Count<=0)
        {
            goNoRecordText.SetActive(true);
            goNoRecordBg.SetActive(true);
            currentListItemGo.Clear();
            gridAuction.Reposition();

            if(dictQuestFreshMainInfor!=null)
            {
                dictQuestFreshMainInfor.Clear();
            }

            isResetPositionToTop = true;
        }
        else
        {
            goNoRecordText.SetActive(false);
            goNoRecordBg.SetActive(false);
            // When the row count changes, the new scroll position is chosen from how far down the
            // old list was, counting three items to a row.
            if (currentListItemGo.Count > 0 && data.Count != currentListItemGo.Count)
            {
                // Example: 7 old items give 7/3 = 2 rows plus 1 for the remainder, so 3 rows and a
                // unit of 1/3; a scroll bar value of 0.9 gives currentIndexValue 2.7.
                int currentMaxIndex = currentListItemGo.Count / 3;
                if (currentListItemGo.Count % 3 != 0)
                {
                    currentMaxIndex++;
                }
                float posUnitValue = 1f / currentMaxIndex;
                float currentIndexValue = 0;
                if(scrolLView!=null)
                {
                    currentIndexValue = scrolLView.verticalScrollBar.value / posUnitValue;
                }
                int newMaxIndex = data.Count / 3;
                if(data.Count % 3!=0)
                {
                    newMaxIndex++;
                }
                // Continuing the example: 4 new items make 2 rows, and since 2.7 >= 2 the view
                // moves to the end; 2 new items make 1 row, and the view resets to the top.
                if(currentIndexValue>=newMaxIndex)
                {
                    if(newMaxIndex>1)
                    {
                        isOffsetBottom = true;
                    }else
                    {
                        isResetPositionToTop = true;
                    }
                }else
                {
                    // An unchanged row count leaves the scroll where it is.
                    if(currentMaxIndex == newMaxIndex)
                    {

                    }else if (newMaxIndex == 2 && currentIndexValue >= 1)
                    {
                        isOffsetBottom = true;
                    }
                    else if (newMaxIndex == 1)
                    {
                        isResetPositionToTop = true;
                    }
                }
            }
            else
            {
                // No previous rows, or the same number of lots as before, resets the view to the
                // top.
                isResetPositionToTop = true;
            }

            currentListItemGo.Clear();
            List<ClientBangHuiPaiMaiItemUIInfo> listClientInfo = new List<ClientBangHuiPaiMaiItemUIInfo>();
            // Every lot first gets a pooled client record; each record then gets a row in a second
            // pass.
            for (int i = 0; i < data.Count; i++)
            {
                ClientBangHuiPaiMaiItemUIInfo clientdata = GetCachePoolClientUIInfo(data[i]);
                listClientInfo.Add(clientdata);
            }
            for (int i = 0; i < listClientInfo.Count; i++)
            {
                GameObject goItem = getItemGoByCachePool();
                // Each row is named after its index within the page.
                goItem.name =""+ i;
                currentListItemGo.Add(goItem);
                if (dictAllItemGo != null)
                {
                    // Dictionary.Add throws if the same lot ID appears twice in one page.
                    dictAllItemGo.Add(listClientInfo[i].ServerData.ID, goItem);
                }
                if (dictAllClientDta != null)
                {
                    dictAllClientDta.Add(listClientInfo[i].ServerData.ID, listClientInfo[i]);
                }
                updateRankItemInfor(goItem, listClientInfo[i]);
            }

            gridAuction.Reposition();           
        }
        if (scrolLView != null)
        {
            if (isResetPositionToTop)
            {
                scrolLView.ResetPosition();
            }
            else if (isOffsetBottom)
            {
                // The move to the end runs after a 0.2 s delay rather than at once.
                UIHelper.DelayInvoke(0.2f, (sender, e) =>
                {
                    scrolLView.MoveToEnd();
                });               
            }
        }
        // Clearing the flag lets the countdown send another expiry refresh.
        isHandlerMessage = false;
    }

    private List<GameObject> listCachePoolItemGo;

    /// <summary>
    /// Returns the first inactive pooled row after activating it. Otherwise it instantiates a copy
    /// of the template under the grid and adds it to the pool. The pool only grows while the window
    /// is open, so its size ends up as the largest page shown.
    /// </summary>
    private GameObject getItemGoByCachePool()
    {
        if(listCachePoolItemGo.Count>0)
        {
            for(int i=0;i<listCachePoolItemGo.Count;i++)
            {
                if(!listCachePoolItemGo[i].activeSelf)
                {
                    listCachePoolItemGo[i].SetActive(true);
                    return listCachePoolItemGo[i];
                }
            }
        }
        GameObject goItem = NGUITools.AddChild(gridAuction.gameObject, goAuctionItem);
        goItem.SetActive(true);
        listCachePoolItemGo.Add(goItem);
        return goItem;
    }

    private List<ClientBangHuiPaiMaiItemUIInfo> listCachePoolClientUIInfo;

    /// <summary>
    /// 获取对象池缓存的对象数据
    /// </summary>
    /// <returns></returns>
    private ClientBangHuiPaiMaiItemUIInfo GetCachePoolClientUIInfo(BangHuiPaiMaiItemUIInfo _serverData)
    {
        if(_serverData==null)
        {
            return null;
        }
        ClientBangHuiPaiMaiItemUIInfo clientdata = null;
        if(listCachePoolClientUIInfo==null)
        {
            listCachePoolClientUIInfo = new List<ClientBangHuiPaiMaiItemUIInfo>();
        }
        if (listCachePoolClientUIInfo.Count > 0)
        {
            int removeIndex = listCachePoolClientUIInfo.Count-1;
            clientdata = listCachePoolClientUIInfo[removeIndex];
            listCachePoolClientUIInfo.RemoveAt(removeIndex);
        }
        else
        {
            clientdata = new ClientBangHuiPaiMaiItemUIInfo();
        }
        if(clientdata!=null)
        {
            clientdata.SetBangHuiPaiMaiItemUIInfo(_serverData);
        }
        
        return clientdata;
    }

    /// <summary>
    /// The record's derived fields are cleared before it is pooled; passing null to
    /// SetBangHuiPaiMaiItemUIInfo leaves its lot reference unchanged.
    /// </summary>
    private void AddCachePoolClientUIInfo(ClientBangHuiPaiMaiItemUIInfo clientUIInfo)
    {
        if(clientUIInfo == null)
        {
            return;
        }
        if(listCachePoolClientUIInfo==null)
        {
            listCachePoolClientUIInfo = new List<ClientBangHuiPaiMaiItemUIInfo>();
        }
        clientUIInfo.SetBangHuiPaiMaiItemUIInfo(null);
        listCachePoolClientUIInfo.Add(clientUIInfo);
    }

    /// <summary>
    /// Close calls this after all records are returned; the pool is dropped, so the next
    /// GetCachePoolClientUIInfo starts a new list.
    /// </summary>
    private void ReleasAllCachePoolClientUIInfo()
    {
        if (listCachePoolClientUIInfo != null)
        {
            for (int i = 0; i < listCachePoolClientUIInfo.Count;i++ )
            {
                listCachePoolClientUIInfo[i].SetBangHuiPaiMaiItemUIInfo(null);
            }
            listCachePoolClientUIInfo.Clear();
            listCachePoolClientUIInfo = null;
        }
    }

    /// <summary>
    /// 设置俸禄钻石、礼券
    /// </summary>
    /// <param name="fenHongMoney"></param>
    public void SetFenHongMoney(int fenHongMoney)
    {
        if(labelShouYi!=null)
        {
            labelShouYi.text = fenHongMoney.ToString();
        }
        if(btnGetShouYi!=null)
        {
            // The child named Hongdian is shown only while the payout is positive.
            Transform dianTrans = btnGetShouYi.transform.Find("Hongdian");
            if(dianTrans!=null)
            {
                dianTrans.gameObject.SetActive(fenHongMoney > 0);
            }          
        }

    }

    private void SetPageIndex(int currentPageIndex,int totalPageIndex)
    {
        currentPage = currentPageIndex;
        mTotalPage = totalPageIndex;
        if(labelPage!=null)
        {
            // Color-tagged "current/total"; for example, page 3 of 7 reads 3/7 with the two
            // numbers in different colors.
            labelPage.text = string.Format("[FFFFFF]{0}[-][8DACC8]/{1}[-]", currentPage, mTotalPage);
        }
    }

    /// <summary>
    /// 更新对应的某条数据
    /// </summary>
    /// <param name="data"></param>
    public void updateRankItemInfor(BangHuiPaiMaiItemUIInfo data)
    {
        if(data==null)
        {
            return;
        }
        GameObject goItem;
        ClientBangHuiPaiMaiItemUIInfo  clientData;
        if(dictAllItemGo.TryGetValue(data.ID, out goItem)&&dictAllClientDta.TryGetValue(data.ID,out clientData))
        {
            clientData.SetBangHuiPaiMaiItemUIInfo(data);
            updateRankItemInfor(goItem, clientData);
        }
    }

    /// <summary>
    /// 更新拍卖信息
    /// </summary>
    /// <param name="goItem"></param>
    /// <param name="clientData"></param>
    private void updateRankItemInfor(GameObject goItem, ClientBangHuiPaiMaiItemUIInfo clientData)
    {
        if (goItem == null ||clientData==null)
        {
            return;
        }
        BangHuiPaiMaiItemUIInfo data = clientData.ServerData;
        GoodsData goodsData = clientData.goodsData;
        // The server lot is stored on the row so that the per-second countdown can read it back
        // with GetParamOb.
        Global.SetParamOb<BangHuiPaiMaiItemUIInfo>(goItem, data);

        // The buyout price, currency, bid increment and bid price come from config by goods
        // string; with no match they all stay 0.
        ZhanMengAuctionVO zhanmengAuctionVO = ZhanMengAuctionVO.GetZhanMengAuctionVO(data.GoodsStr);
        int yikouPrice=0;//一口价
        int currencyType = 0; //拍卖物品类型（钻石 、礼券）
        int addMoney = 0;//递增钱数
        int zhengbaMoney = 0;//争霸令价格
        if (zhanmengAuctionVO!=null)
        {
            yikouPrice = zhanmengAuctionVO.Price;
            currencyType = zhanmengAuctionVO.CurrencyType;
            addMoney = zhanmengAuctionVO.Fare;
            zhengbaMoney = zhanmengAuctionVO.BidPrice;
        }
        bool isHavePlayerJingJia = data.CurAuctionRoleId > 0;//当前是否有玩家竞价
        // Milliseconds left become whole seconds by integer division and are clamped at zero; for
        // example, 65,400 ms left shows 65 s.
        long timeValue = (data.EndTime - Global.GetCorrectLocalTime()) / 1000;//剩余秒数
        if (timeValue < 0)
        {
            timeValue = 0;
        }
        UISprite pinzhikuang = GetSprite("PingZhiColorPic",goItem);
        pinzhikuang.spriteName = GoodsManager.GetPingZhiKuangObjName(clientData.Quality);
        GameObject goIconBg = GetGameObject("GoodsIcon", goItem);
        GoodsIcon goodsIcon = goIconBg.GetComponentInChildren<GoodsIcon>();
        goodsIcon.goodsData = goodsData;
        goodsIcon.OnMouseButtonUp = (ev) => 
            {
                TMTools.ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsData, true);
            };

        UILabel nameLabel = GetLabel("NameLabel",goItem);
        nameLabel.text = GoodsManager.GetColorByQuality(clientData.Quality) 
            + clientData.Name + "[-]";

        UILabel timeLabel = GetLabel("time",goItem);
        timeLabel.text = UIHelper.FormatSecs2(timeValue, "-");

        UILabel labJingJiaNum = GetLabel("jingjianum",goItem);
        labJingJiaNum.text = data.CurPrice.ToString();

        UILabel labYikouNum = GetLabel("yikoujianum",goItem);
        labYikouNum.text = yikouPrice.ToString();

        string currencyTypeStr = UIHelper.GetCurrencyAtlasSpriteName((CostType)currencyType);

        UISprite spritejingjiaCostType = GetSprite("jingjiaCostType", goItem);
        spritejingjiaCostType.spriteName = currencyTypeStr;

        UISprite spriteyikoujiaCostType = GetSprite("yikoujiaCostType", goItem);
        spriteyikoujiaCostType.spriteName = currencyTypeStr;

        UISprite liupaiTag = GetSprite("liupaiTag", goItem);
        // Both status children are hidden first, because a row reused from the pool may still have
        // the other one active.
        Transform thisFightTeamTransform = liupaiTag.transform.Find("1");
        if (thisFightTeamTransform != null)
        {
            thisFightTeamTransform.gameObject.SetActive(false);
        }
        Transform otherFightTeamTransform = liupaiTag.transform.Find("2");

        if (otherFightTeamTransform != null)
        {
            otherFightTeamTransform.gameObject.SetActive(false);
        }

        // Only state 1 shows the tag. A lot whose team ID matches the player's faction gets one
        // sprite and child "1"; any other lot gets the other sprite and child "2".
        if (data.State == 1)
        {
            liupaiTag.gameObject.SetActive(true);
            if(Global.Data.roleData.Faction==data.BHID)
            {
                liupaiTag.spriteName = "Tiao_Lv";
                if (thisFightTeamTransform != null)
                {
                    thisFightTeamTransform.gameObject.SetActive(true);
                }
            }
            else
            {
                liupaiTag.spriteName = "Tiao_Huang";
                if (otherFightTeamTransform != null)
                {
                    otherFightTeamTransform.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            liupaiTag.gameObject.SetActive(false);
        }

        // The bid button is hidden for the current top bidder, who sees the yijingpai marker
        // instead.
        bool isAuctionPlayer = data.CurAuctionRoleId == Global.Data.roleData.RoleID;
        TMButton jingjiaBtn = GetTMButton("jingjiaBtn", goItem);
        jingjiaBtn.Text = isHavePlayerJingJia ? Localization.Get("STR_JIAJIA173") : Localization.Get("STR_JINGJIA405");
        jingjiaBtn.gameObject.SetActive(!isAuctionPlayer);
        jingjiaBtn.MouseLeftButtonUp = (GameObject sender) => 
            {
                // Uses the values captured when the row was drawn. Example: CurPrice 100, Fare 10
                // and an existing bidder need 110; with no bidder, 100 is needed. Either amount
                // must not exceed the buyout price.
                int needZuanShi = isHavePlayerJingJia ? data.CurPrice + addMoney : data.CurPrice;
            
                if(needZuanShi>yikouPrice)
                {
                    Super.HintMainText(Localization.Get("STR_JINGJIABUNENGCHAOGUO4764"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }


                string strContent = isHavePlayerJingJia ? Localization.Get("STR_SHIFOUXIAOHAOZUANSHI5756") : Localization.Get("STR_SHIFOUXIAOHAOZUANSHI5757");
                TMUITool.MessageBox(string.Format(strContent, needZuanShi), 
                (go) => 
                {
                    // The balance is checked only after confirmation. The request carries the
                    // price the player saw, plus a flag telling an opening bid from a raise.
                    bool isEnough = Global.Data.roleData.UserMoney >= needZuanShi;
                    if (isEnough)
                    {
                        BangHuiPaiMaiBiddingReq serverData = new BangHuiPaiMaiBiddingReq();
                        serverData.IsBidding = isHavePlayerJingJia ? 1 : 0;
                        serverData.CurPrice = data.CurPrice;
                        serverData.ID = data.ID;
                        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_PAIMAI_BIDDING, DataHelperEx.ObjectToBytes(serverData));
                    }
                    else
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null);
                    }
                }
                );
            };
        UISprite yijingpai = GetSprite("yijingpai", goItem);
        if (yijingpai != null)
        {
            yijingpai.gameObject.SetActive(isAuctionPlayer);
        }

        TMButton buyBtn = GetTMButton("buyBtn", goItem);
        buyBtn.MouseLeftButtonUp = (GameObject sender) =>
        {            
            // Buying always costs the configured buyout price, with the same
            // confirm-then-check-balance flow as bidding.
            int needZuanShi = yikouPrice;
            TMUITool.MessageBox(string.Format(Localization.Get("STR_SHIFOUXIAOHAOZUANSHI5758"), needZuanShi),
            (go) =>
            {
                bool isEnough = Global.Data.roleData.UserMoney >= needZuanShi;
                if (isEnough)
                {
                    BangHuiPaiMaiBuyReq serverData = new BangHuiPaiMaiBuyReq();
                    serverData.ID = data.ID;
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_PAIMAI_BUY, DataHelperEx.ObjectToBytes(serverData));             
                }
                else
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null);
                }
            }
                );
        };
        
    }

    /// <summary>
    /// Fires at most one tick per frame. Subtracting 1 instead of resetting keeps the leftover
    /// fraction; for example, 1.3 s triggers a tick and leaves 0.3 s.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (isStartTime)
        {
            secondStartTime += deltaTime;
            if (secondStartTime >= 1)
            {
                updateOneSecond();
                secondStartTime -= 1;
            }
        }
    }

    private void startTimer()
    {
        secondStartTime = 0;
        isStartTime = true;
    }

    /// <summary>
    /// 每秒更新一次
    /// </summary>
    private void updateOneSecond()
    {
        if (currentListItemGo == null || currentListItemGo.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < currentListItemGo.Count; i++)
        {
            updateAuctionItem(currentListItemGo[i]);
        }
    }

    /// <summary>
    /// 每秒更新拍卖信息
    /// </summary>
    /// <param name="goItem"></param>
    private void updateAuctionItem(GameObject goItem)
    {
        if (goItem == null)
        {
            return;
        }
        BangHuiPaiMaiItemUIInfo data = Global.GetParamOb<BangHuiPaiMaiItemUIInfo>(goItem);
        if (data == null)
        {
            return;
        }
        UILabel timelab = GetLabel("time", goItem);
        if (timelab == null)
        {
            return;
        }
        // For example, on the first zero for a lot, the ID is missing from the map, so it is added
        // with 0, a request is sent and the count becomes 1. Later zeros request again while the
        // count is below 5, so a lot triggers at most five refreshes.
        long timeValue = (data.EndTime - Global.GetCorrectLocalTime()) / 1000;//剩余秒数
        if (timeValue <= 0)
        {
            timeValue = 0;
            if (!isHandlerMessage)
            {
                bool isRequest = false;
                int count = 0;
                if (dictQuestFreshMainInfor.TryGetValue(data.ID, out count))
                {
                    if (count < 5)
                    {
                        isRequest = true;
                    }
                }
                else
                {
                    dictQuestFreshMainInfor.Add(data.ID, count);
                    isRequest = true;
                }

                if (isRequest)
                {
                    count++;
                    dictQuestFreshMainInfor[data.ID] = count;
                    isHandlerMessage = true;
                    requestPaimaiInfoList();
                }
            }
            
        }
        // The label is rewritten every second, showing zero once the lot has expired.
        timelab.text = UIHelper.FormatSecs2(timeValue, "-");
    }

    public override void Close()
    {
        // Repeated calls return at once, so the teardown runs a single time per open.
        if (!m_bIsOpen) return;
        base.Close();

        isHandlerMessage = false;
        isStartTime = false;
        if (currentListItemGo != null)
        {
            currentListItemGo.Clear();
            currentListItemGo = null;
        }
        if (dictAllItemGo != null)
        {
            dictAllItemGo.Clear();
            dictAllItemGo = null;
        }
        if (dictAllClientDta != null)
        {
            // Client records go back to the pool first; ReleasAllCachePoolClientUIInfo then clears
            // and drops them all.
            DictionaryView<long, ClientBangHuiPaiMaiItemUIInfo>.Enumerator enumerator = dictAllClientDta.GetEnumerator();
            while(enumerator.MoveNext())
            {
                AddCachePoolClientUIInfo(enumerator.Current.Value);
            }
            dictAllClientDta.Clear();
            dictAllClientDta = null;
        }
        if(dictQuestFreshMainInfor!=null)
        {
            dictQuestFreshMainInfor.Clear();
            dictQuestFreshMainInfor = null;
        }
        ReleasAllCachePoolClientUIInfo();

        if (listCachePoolItemGo != null)
        {
            listCachePoolItemGo.Clear();
            listCachePoolItemGo = null;
        }
        btnHint = null;
        rankHelpPanel = null;
        goNoRecordText = null;
        goNoRecordBg = null;
        goAuctionItem = null;
        btnHelpCollider = null;
        btnRecordBtn = null;
        spriteMoneyType = null;
        btnGetShouYi = null;
        labelShouYi = null;
        gridAuction = null;

        if (m_HelpBlurTex)
        {
            // The blurred help background's render texture is handed back to UIManage and detached
            // from the texture component.
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_HelpBlurTex.mainTexture as RenderTexture, true);
            m_HelpBlurTex.mainTexture = null;
        }
    }
}

/// <summary>
/// Client-side record for one lot. It keeps the server lot and the goods data, quality and title
/// derived from its goods string, so rows can be drawn without repeating the lookups.
/// </summary>
public class ClientBangHuiPaiMaiItemUIInfo
{
    private BangHuiPaiMaiItemUIInfo _serverData;
    private int _quality;
    private string _name;
    private GoodsData _goodsData;
    public ClientBangHuiPaiMaiItemUIInfo()
    {

    }

    /// <summary>
    /// A non-null lot replaces the stored one and derives goods data, quality and title; a missing
    /// goods config gives an empty title and quality -1. Null clears the derived fields to null and
    /// -1 but keeps the previous lot reference.
    /// </summary>
    public void SetBangHuiPaiMaiItemUIInfo(BangHuiPaiMaiItemUIInfo _serverData)
    {
        if(_serverData!=null)
        {
            this._serverData = _serverData;
            _goodsData = GoodsManager.GetDummyGoodsData(_serverData.GoodsStr);
            if(_goodsData!=null)
            {
                GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(_goodsData.GoodsID);
                if(goodvo!=null)
                {
                    _quality = goodvo.GoodsQuality;
                    _name = goodvo.Title;
                }
                else
                {
                    _name = string.Empty;
                    _quality = -1;
                }
            }
        }
        else
        {
            _goodsData = null;
            _name = null;
            _quality = -1;
        }
    }

    /// <summary>
    /// ID, IsThisTeamFight and EndTick read the stored lot, so a lot must have been set before any
    /// of them is read.
    /// </summary>
    public long ID
    {
        get
        {
            return _serverData.ID;
        }
    }
    
    public bool IsThisTeamFight
    {
        get
        {
            return Global.Data.roleData.Faction == _serverData.BHID;
        }
    }
    public int Quality
    {
        get
        {
            return _quality;
        }
    }
    public long EndTick
    {
        get
        {
            return _serverData.EndTime;
        }
    }

    public BangHuiPaiMaiItemUIInfo ServerData
    {
        get
        {
            return _serverData;
        }
    }

    public GoodsData goodsData
    {
        get
        {
            return _goodsData;
        }
    }

    public string Name
    {
        get
        {
            return _name;
        }
    }
}
