/*
 * Full-screen shop window for the merge-server businessman activity. Open closes any open copy,
 * loads the layout and plays a sound. InitializeComponent binds the widgets, and OnUILoadFinish
 * writes the activity time and queries the goods list. Server answers arrive through the observers
 * in RegisterSocketEvent. A goods list flows through SetStoreData, InitStoreRefresh and SetAddItem
 * into RefreshItem and starts a countdown that Update ticks once a second and that re-queries when
 * it runs out. A buy answer updates one row. storeObjList and storeDataList, both keyed by sale
 * ID, hold each row's object and data.
 */
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Tools;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Network;
using System;

public class HeFuHuoDongBusinessStoreUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the store's goods and the answer to buying reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Each handler deserializes the whole payload into its response type before passing it on.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_MERGESERVER_BUSINESSMAN_QUERY_ITEMS, e => SetStoreData(DataHelperEx.BytesToObject<RespondMSBusinessmanSaleData>(e.bytesData, 0, e.bytesData.Length)));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_MERGESERVER_BUSINESSMAN_BUY_ITEM, e => SetBuyStoreRespond(DataHelperEx.BytesToObject<RespondBuyMSBusinessmanItem>(e.bytesData, 0, e.bytesData.Length)));
    }

    protected const string n_NextRefreshTime = "NextRefreshTime";
    protected const string n_huodongshijianValue = "huodongshijianValue";
    protected const string n_StoreItem = "StoreItem";
    protected const string n_RefreshLabelObj = "RefreshLabelObj";
    protected const string n_Grid = "Grid";
    protected const string PingZhiColorPic = "PingZhiColorPic";
    protected const string n_StoreScrollView = "StoreScrollView";
    protected const string n_time = "time";

    private GameObject m_JingLing;

    protected UILabel m_NextRefreshTime = null;
    protected UILabel m_huodongshijianValue = null;
    protected GameObject m_StoreItem = null;
    protected GameObject m_RefreshLabelObj = null;
    protected UIGrid m_Grid = null;
    protected GameObject m_time = null;
    protected UIScrollView m_StoreScrollView = null;

    protected Dictionary<int, GameObject> storeObjList = new Dictionary<int, GameObject>();
    Dictionary<int, MSBusinessmanSaleData> storeDataList = new Dictionary<int, MSBusinessmanSaleData>();

    /// <summary>
    /// True while the refresh countdown runs. QueryStoreData and Close clear it; RefreshTime sets
    /// it.
    /// </summary>
    private bool WhetherShowCountDown;
    /// <summary>
    /// Seconds accumulated since the last countdown tick.
    /// </summary>
    private float InitTimerValue;
    /// <summary>
    /// Seconds until the next store refresh, shown and then decremented on each tick.
    /// </summary>
    private int ActivityIntervalTime;

    /// <summary>
    /// Time.time when the last goods list arrived. It stays 0 until the first list, which the
    /// rapid-refresh check skips.
    /// </summary>
    private float lastQueryTime;
    private const int queryTimeShortCounts=3;
    /// <summary>
    /// Counts goods lists that arrived under 5 seconds after the previous one. Nothing shown here
    /// lowers it again.
    /// </summary>
    private int queryTimeShortCurrentCounts = 0;

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType() { return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_HeFuHuoDong_Businessman_Store; }
    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel() { return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen; }


    /// <summary>
    /// Relies on the label bound in InitializeComponent.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_huodongshijianValue.text = HeFuHuoDongDataManager.Instance.GetActivityStartAndEndTimeString(HeFuHuoDongType.FuBusinessStore);

        QueryStoreData();//請求數據
    }

    void QueryStoreData()
    {
        // Clearing the flag stops Update from re-sending the query every second while
        // ActivityIntervalTime stays below zero and the answer is pending.
        WhetherShowCountDown = false;
        GameInstance.Game.QueryHeFuBusinessmanStoreData();
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;

        // A copy that is already open is closed before reloading the layout.
        if (isOpen())
            Close();

        _Open();

        m_nWindowAllColse = true;

        //打開窗口
        LoadUIByPath(UIConst.UI_HeFuHuoDongBusinessStoreUI_PATH);
        OpenForm();
        
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenShop", 1f, 0f, false);
    }

    /// <summary>
    /// Binds the widgets before the base initialization runs.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_NextRefreshTime = GetLabel(n_NextRefreshTime);
        m_huodongshijianValue = GetLabel(n_huodongshijianValue);
        m_StoreItem = GetGameObject(n_StoreItem);
        m_RefreshLabelObj = GetGameObject(n_RefreshLabelObj);
        m_Grid = GetGrid(n_Grid);
        m_StoreScrollView = GetUIScrollView(n_StoreScrollView);
        m_time = GetGameObject(n_time);

        base.InitializeComponent(bSuccess);

    }
    /// <summary>
    /// Checks the refresh rate, replays the panel animation, rebuilds the rows and restarts the
    /// countdown.
    /// </summary>
    public void SetStoreData(RespondMSBusinessmanSaleData data)
    {

        //客户端：如果短时间内多次刷新，直接关闭界面，以防服务器压力过大
        if (lastQueryTime != 0 && Time.time-lastQueryTime<5)
        {
            // Example: lists arrive at 0, 2, 4, 6 and 8 seconds. The count reaches 1, 2, 3 and
            // then 4 at 8 seconds, which exceeds 3 and closes the window without showing that
            // list.
            queryTimeShortCurrentCounts++;
            if (queryTimeShortCurrentCounts > queryTimeShortCounts)
            {
                Close();
                return;
            }
        }
        lastQueryTime = Time.time;

        m_aTMPanel.GetComponent<UIPlayAnimation>().Play(true);
        InitStoreRefresh(data.commoditys);
        RefreshTime(data);
    }
    /// <summary>
    /// 刷新时间
    /// </summary>
    /// <param name="data"></param>
    private void RefreshTime(RespondMSBusinessmanSaleData data)
    {
        // Equal end and refresh times mean no refresh before the activity ends. The refresh label
        // is hidden, the time block moves to (8,75,0) and no countdown starts.
        if (data.endTM == data.refreshTM)
        {
            m_RefreshLabelObj.SetActive(false);
            m_time.transform.localPosition = new Vector3(8, 75, 0);
        }
        else
        {
            m_RefreshLabelObj.SetActive(true);

            DateTime endTime;
            // If refreshTM does not parse, the label and countdown keep their previous state.
            if (DateTime.TryParse(data.refreshTM, out endTime))
            {
                DateTime localTime = Global.GetCorrectDateTime();
                //由于服务器刷新比客户端慢约6秒，所以刷新时间+10秒
                ActivityIntervalTime = (int)((localTime - endTime).Duration().TotalSeconds) + 10;
                // Duration() makes the difference absolute, so a past refresh time also counts up.
                // Example: refresh at 12:00:00 and corrected local time 11:58:30 gives 90 + 10 =
                // 100 seconds.
                m_NextRefreshTime.text = UIHelper.FormatSecs3(ActivityIntervalTime, "-");
                // Because of the +10, the value is at least 10 after a successful parse, so the
                // countdown always starts.
                if (ActivityIntervalTime > 0)
                    WhetherShowCountDown = true;
            }
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (WhetherShowCountDown)
        {
            InitTimerValue += deltaTime;
            // Each tick shows the value, then lowers it. Starting from 100, the label shows 100
            // down to 0, and the tick that reaches -1, about 101 seconds later, queries again.
            if (InitTimerValue >= 1.0f)
            {
                m_NextRefreshTime.text = UIHelper.FormatSecs3(ActivityIntervalTime, "-");
                ActivityIntervalTime--;
                InitTimerValue = 0f;

                if (ActivityIntervalTime < 0)
                {
                    QueryStoreData();//刷新，再次請求數據
                }

            }
        }
    }
    public void SetBuyStoreRespond(RespondBuyMSBusinessmanItem data)
    {
        // Only storeObjList is checked, but SetAddItem fills both dictionaries with the same keys.
        // A MallID not in the current list is ignored.
        if (storeObjList.ContainsKey(data.MallID))
        {
            // The stored data object is changed in place. It is the same object the row's click
            // handlers captured, so they see the new counts.
            var item = storeDataList[data.MallID];
            item.RoleBuyTimes = data.RoleBuyTimes;
            item.TotalBuyTimes = data.TotalBuyTimes;
            RefreshItem(storeObjList[data.MallID], item);
        }
    }

    public void InitStoreRefresh(List<MSBusinessmanSaleData> shopItemDatas)
    {
        // Any open goods tip is closed before the rows are destroyed and rebuilt.
        CloseTipPart();
        m_Grid.ClearListBox();

        //刷新排序
        m_Grid.Reposition();
        // The emptied grid is repositioned and the scroll view reset before new rows are added,
        // then repositioned again afterwards.
        m_StoreScrollView.ResetPosition();

        storeObjList.Clear();
        storeDataList.Clear();
        for (int i = 0; i < shopItemDatas.Count; i++)
        {
            SetAddItem(shopItemDatas[i]);
        }
        //刷新排序
        m_Grid.Reposition();
    }

    private void SetAddItem(MSBusinessmanSaleData data)
    {
        // Each row is a copy of the m_StoreItem template, named by SalesID. A repeated SalesID
        // overwrites both dictionary entries, leaving the earlier row on screen but untracked.
        GameObject go = NGUITools.AddChild(m_Grid.gameObject, m_StoreItem);
        go.SetActive(true);
        go.name = data.SalesID.ToString();
        storeObjList[data.SalesID] = go;
        storeDataList[data.SalesID] = data;
        RefreshItem(go, data);
    }

    /// <summary>
    /// 刷新某一栏
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="data"></param>
    private void RefreshItem(GameObject obj, MSBusinessmanSaleData data)
    {
        // If GoodsID is not in the goods config, the row keeps the template's contents and gets no
        // click handlers.
        GoodVO goodvo = null;
        if (data != null)
        {
            goodvo = ConfigGoods.GetGoodsXmlNodeByID(data.GoodsID);
        }
        if (goodvo != null)
        {
            UILabel nameLabel = GetLabel("NameLabel", obj);

            setJingLingXiangGuan(obj, data.GoodsID);

            UISprite pingzhiColorPic = GetSprite(PingZhiColorPic, obj);
            if (pingzhiColorPic)
                pingzhiColorPic.spriteName = GameStoreBaseUILogic.GetPingZhiKuangObjName(goodvo.GoodsQuality);
            nameLabel.text = goodvo.Title;
            nameLabel.color=GameStoreBaseUILogic.GetColorFromQuality(goodvo.GoodsQuality);
            GameObject Tiaojian = GetGameObject("TiaoJian", obj);
            UISprite CostType = GetSprite("CostType", obj);
            UILabel canBuyNumValue = GetLabel("CanBuyNumValue", obj);
            GameObject ShouQing = GetGameObject("ShouQing", obj);
            canBuyNumValue.gameObject.SetActive(true);
            // Personal purchases left. For example, BuyNum 5 and RoleBuyTimes 2 show 3.
            int canBuyNum = data.BuyNum - data.RoleBuyTimes;
            canBuyNumValue.text = canBuyNum + string.Empty;
            UILabel allBuyNumValue = GetLabel("AllBuyNumValue", obj);
            // Server-wide purchases left. For example, ServerBuyMaxNum 100 and TotalBuyTimes 40
            // show "60/100".
            int AllBuyNum = data.ServerBuyMaxNum - data.TotalBuyTimes;
            allBuyNumValue.text = string.Format(Localization.Get("STR_SHANGPINZONGSHU362"), (AllBuyNum + "/" + data.ServerBuyMaxNum));

            // Either limit reaching exactly zero marks the row sold out and hides both counts.
            if (canBuyNum == 0 || AllBuyNum == 0)
            {
                ShouQing.SetActive(true);
                canBuyNumValue.gameObject.SetActive(false);
                allBuyNumValue.gameObject.SetActive(false);
            }
            else
            {
                ShouQing.SetActive(false);
            }
            GameObject Youhui = GetGameObject("DaZhe", obj);
            if (data.Discount > 0)
            { //如果有优惠显示
                Youhui.SetActive(true);
                Youhui.GetComponentInChildren<UILabel>().text = data.Discount.ToString();
            }
            else
            {
                Youhui.SetActive(false);
            }
            // When the role's level is below the item's level, the requirement text replaces the
            // price.
            if (goodvo.ToLevel > Global.Data.roleData.Level)
            {//等级不足
                Tiaojian.SetActive(true);
                Tiaojian.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("STR_XUYAOCAIKESHIYONG361"), Global.SetLevel(goodvo.ToLevel, true, true));
                CostType.gameObject.SetActive(false);
            }
            else
            {
                Tiaojian.SetActive(false);
                CostType.gameObject.SetActive(true);
                // Money type code 40 is used both for this icon and for the price unit in the
                // click handler.
                CostType.spriteName = GameStoreBaseUILogic.GetMoneyTypeSpriteName(40);

                // The price text turns red when the role's UserMoney is below the price, otherwise
                // white.
                if (Global.Data.roleData.UserMoney < data.Price)
                    CostType.GetComponentInChildren<UILabel>().color = new Color(255, 0,0);
                else
                   CostType.GetComponentInChildren<UILabel>().color= new Color(255, 255, 255);

                CostType.GetComponentInChildren<UILabel>().text = data.Price.ToString();
            }

            GoodsIcon goodsIcon = obj.GetComponentInChildren<GoodsIcon>();
            GoodsData gd = new GoodsData();
            gd.GoodsID = data.GoodsID;
            gd.nIdentified = 1;
            goodsIcon.goodsData = gd;
            goodsIcon.GoodImg.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", goodvo.IconCode);
            goodsIcon.GoodImg.GetComponent<UITexture>().enabled = false;
            goodsIcon.GoodImg.GetComponent<UITexture>().enabled = true;

            // The goods ID is copied into a local for the closure. The closure also captures data,
            // so buy answers that update it in place are seen.
            int goodsID = data.GoodsID;
            goodsIcon.DPSelectedItem = delegate(System.Object s, DPSelectedItemEventArgs ev)
            {
                // ev.ID is passed to BuyGoodsFun as the purchase count.
                if (ev.IDType == (int)DPSelectedItemType.GoodsSwitch && ev.ID > 0)
                {
                    BuyGoodsFun(data.SalesID, ev.ID, goodsID);
                }
            };

            goodsIcon.OnMouseButtonUp = delegate(GameObject s)
            {
                var moneyType = GoodsPriceUnitTypes.None;
                moneyType = GameStoreBaseUILogic.GetGoodsPriceUnitTypes(40);
                
                // A click first checks that the activity is open, then uses ShouQing's active
                // state, set above, as the sold-out test.
                if (!HeFuHuoDongDataManager.Instance.IsHeFuActivityOpen(HeFuHuoDongType.FuBusinessStore))
                {
                    Super.HintMainText(Localization.Get("STR_HUODONGYIJIESHU521"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }

                if (ShouQing.activeSelf)
                {
                    Super.HintMainText(Localization.Get("STR_GAIWUPINYISHOUWAN6077"), 0, MainHintLogic.HintIconType.Goods);
                }
                else 
                {
                    int isBound = data.BangDing;
                    // The tip's maximum is the smaller of the server-wide and personal amounts
                    // left. For example, 60 and 3 give 3.
                    int maxBuyCount = Mathf.Min(data.ServerBuyMaxNum - data.TotalBuyTimes, data.BuyNum - data.RoleBuyTimes);

                    TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.mallSale, moneyType,
                               data.Price, gd, maxBuyCount, true, isBound == 1 ? true : false);
                }
            };
        }
    }

    /// <summary>
    /// 设置精灵信息
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="goodsId"></param>
    protected void setJingLingXiangGuan(GameObject obj, int goodsId)
    {
        // All four markers are reset first. A pet-spirit item that is not yet activated also shows
        // its fragment count. At most one of ShangZhen, JiBan and YongYou is then shown, in that
        // order of priority. m_JingLing ends up holding the last row handled.
        GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(goodsId);
        m_JingLing = GetGameObject("JingLing", obj);
        m_JingLing.transform.FindChild("ShangZhen").gameObject.SetActive(false);
        m_JingLing.transform.FindChild("YongYou").gameObject.SetActive(false);
        m_JingLing.transform.FindChild("JiBan").gameObject.SetActive(false);
        m_JingLing.transform.FindChild("HasSuiPian").gameObject.SetActive(false);
        //如果是精灵的话处理相关条件
        if (gvo.Categoriy == (int)GoodsCategory.PetSpirit)
        {
            // goodsId becomes a pet ID only for the PetSpirit category. Other goods reach the
            // checks below with their goods ID unchanged.
            goodsId = PetStarVO.GetPetIDByGoodID(goodsId);
            if (!PetDataController.IsAvivate(Global.Data.allPet, goodsId))
            {
                m_JingLing.transform.FindChild("HasSuiPian").gameObject.SetActive(true);
                int curNum = 0, needNum = 0, star = 0;
                PetDataController.GetPetSuiPian(goodsId, out curNum, out star, out needNum);
                m_JingLing.transform.FindChild("HasSuiPian").GetComponent<UILabel>().text = curNum + "/" + needNum;
            }

        }
        if (PetDataController.IsEquipPet(goodsId) != null)
        {
            //上阵
            m_JingLing.transform.FindChild("ShangZhen").gameObject.SetActive(true);
        }
        else if (PetDataController.IsExistsJiBan(goodsId))
        {
            //羁绊
            m_JingLing.transform.FindChild("JiBan").gameObject.SetActive(true);
        }
        else if (PetDataController.IsAvivate(Global.Data.allPet, goodsId))
        {
            //已拥有
            m_JingLing.transform.FindChild("YongYou").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Rechecks that the activity is open before sending. The request takes sale ID, goods ID and
    /// count, in an order different from this method's parameters.
    /// </summary>
    public void BuyGoodsFun(int newmallId, int num,int goodsId)
    {
        if (!HeFuHuoDongDataManager.Instance.IsHeFuActivityOpen(HeFuHuoDongType.FuBusinessStore))
        {
            Super.HintMainText(Localization.Get("STR_HUODONGYIJIESHU521"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        GameInstance.Game.BuyeFuBusinessmanStoreData(newmallId, goodsId, num);
    }




    private void CloseTipPart()
    {
        // Only a goods tip that exists and is open is closed.
        var goodsTip = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GoodIconTip) as GoodIconTip;
        if (goodsTip != null && goodsTip.isOpen())
        {
            goodsTip.Close();
        }
    }

    public override void Close()
    {
        // Stops the countdown and releases both dictionaries before the base close.
        WhetherShowCountDown = false;
        if (storeObjList != null)
        {
            storeObjList.Clear();
            storeObjList = null;
        }
        if (storeDataList != null)
        {
            storeDataList.Clear();
            storeDataList = null;
        }

        CloseTipPart();
        base.Close();
    }
}
