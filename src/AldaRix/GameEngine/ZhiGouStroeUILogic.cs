/*
 * Shows a direct-purchase shop window: a row of bottom tabs built from the ZhiGouTabVO entries
 * with Open > 0, and a scrolling table of offers for the selected tab. Selecting a tab, by click
 * or with the left and right arrows, asks GameStore for the offer list. The server reply arrives
 * through the observer set in RegisterSocketEvent, and InitStoreRefresh rebuilds the table from
 * it, keeping only entries whose yeqian equals the tab's ID. Each row shows its purchase count,
 * discount, price or unmet condition, and clicking its icon either shows why it can't be bought or
 * opens ZhiGouBoxAwardUI with the offer. Offers with remainTime above zero are counted down once
 * per second by one DispatcherTimer, and when one runs out the list is requested again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using RalroTia;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// UIWinowsType and UIWindowLevel tell the framework that this is the E_UIWindow_ZhiGouStore
    /// window and that it uses the normal full-screen level.
    /// </summary>
    public class ZhiGouStroeUILogic : SelroRel
    {
        #region UI

        /// <summary>
        /// Names of child objects in the UI loaded from UIConst.ZhiGouStore_PATH, resolved in
        /// InitializeComponent; each string must match the object name in that UI.
        /// </summary>
        private const string RefreshBtn = "RefreshBtn";
        private const string RefreshCostType = "RefreshCostType";
        private const string NextRefreshTime = "NextRefreshTime";
        private const string NextRefreshLabel = "NextRefreshLabel";
        private const string RefreshPointLable = "RefreshPointLable";
        private const string RefreshCostType_Label = "RefreshCostType_Label";
        /// <summary>
        /// Template row that StoreItemPool copies once for each shown offer.
        /// </summary>
        private const string StoreItem = "StoreItem";
        private const string FenYeButton = "FenYeButton";
        private const string RefreshObj = "RefreshObj";
        private const string Table = "Table";
        private const string StoreScrollView = "StoreScrollView";
        private const string FenYeGrid = "FenYeGrid";
        private const string RefreshLabelObj = "RefreshLabelObj";
        /// <summary>
        /// Looked up inside each offer row rather than on the window, to find that row's quality
        /// frame sprite.
        /// </summary>
        protected const string PingZhiColorPic = "PingZhiColorPic";

        /// <summary>
        /// Some field names differ from the object names: NPCTexture looks up LaoRen, and Grid
        /// looks up BottomGrid.
        /// </summary>
        private const string NPCTexture = "LaoRen";
        private const string ButtonObj = "ButtonObj";
        private const string Button_Label = "Button_Label";
        private const string Grid = "BottomGrid";
        private const string GoLeft = "GoLeft";
        private const string GoRight = "GoRight";
        private const string NPCEffect = "NPCEffect";
        private const string VipZiDong = "VipZiDong";
        private const string FenYe = "FenYe";
        private const string ObjNoItems = "ObjNoItems";
        
        /// <summary>
        /// Assigned in InitializeComponent, so they stay null until the UI has loaded successfully.
        /// </summary>
        private TMButton m_RefreshBtn;
        protected UISprite m_RefreshCostType;
        private UILabel m_NextRefreshTime;
        private UILabel m_NextRefreshLabel;
        protected UILabel m_RefreshCostType_Label;
        private UILabel m_Button_Label;
        protected UILabel m_RefreshPointLable;
        private GameObject m_StoreItem;
        private GameObject m_FenYeButton;
        protected GameObject m_RefreshObj;
        protected GameObject m_StoreType;
        protected GameObject m_RefreshLabelObj;
        private GameObject m_ButtonObj;
        private GameObject m_NPCEffect;
        private GameObject m_FenYe;
        private GameObject m_ObjNoItems;
        protected UIGrid m_Table;
        private UIGrid m_FenYeGrid;
        protected UIGrid m_Grid;
        protected ShowNetImage m_NPCTexture;
        protected UIScrollView m_StoreScrollView;
        private TMButton m_GoLeft;
        private TMButton m_GoRight;
        protected bool isRefresh = false;
        /// <summary>
        /// When true, SetZhiGouBottomTabType also calls PlaySound with the new tab's ID.
        /// </summary>
        public bool isNeedPlayAudio = false;
        #endregion

        #region Data

        /// <summary>
        /// The selected tab; InitStoreRefresh reads its TabVO.ID to filter offers, so a tab must be
        /// selected before any offer list is shown.
        /// </summary>
        private TabButtonItemStore curBottomTab;
        /// <summary>
        /// Open tabs in display order; each tab's Index equals its position here, and the arrow
        /// handlers use that to step to a neighbour.
        /// </summary>
        private ListView<TabButtonItemStore> ActivatyStoreList = new ListView<TabButtonItemStore>();
        #endregion

        /// <summary>
        /// The last list received; the countdown decrements remainTime on the entry objects inside
        /// it.
        /// </summary>
        private Server.Data.ZhiGouHuoDongList huoDongData;
        /// <summary>
        /// Created by StartTimer, and stopped and disposed by Close, by StartTimer and by the tick
        /// handler.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// Rows of the current table that have time left; this list is cleared and refilled on
        /// every rebuild.
        /// </summary>
        private ListView<ZhiGouStoreItem> RemainTimeStoreItemList = new ListView<ZhiGouStoreItem>();

        #region 系统函数

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindow_ZhiGouStore;
        }

        /// <summary>
        /// 注册网络通信处理函数: the direct-purchase offers reach InitStorePanel (none, InitStorePanelForNull).
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            base.RegisterSocketEvent();
            // The whole byte buffer is deserialized. A null result only shows the empty marker;
            // any other result rebuilds the table for the current tab.
            RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_ZHIGOUHUODONGLIST, e =>
            {
                Server.Data.ZhiGouHuoDongList data = DataHelperEx.BytesToObject<Server.Data.ZhiGouHuoDongList>(e.bytesData, 0, e.bytesData.Length);
                if (data == null)
                {
                    InitStorePanelForNull();
                }
                else
                {
                    InitStorePanel(data);
                }
            });
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        public override void Open()
        {
            // Set before base.Open runs, so the window is treated as full screen from the start.
            m_bIsFullScreenUI = true;
            // An already open window is closed first, which also stops the countdown and hides the
            // award window.
            if (isOpen() == true)
            {
                Close();
            }
            {
                base.Open();
                m_nWindowAllColse = true;
                /*load UI start */
                LoadUIByPath(UIConst.ZhiGouStore_PATH);
                OpenForm();
                /*load UI end */
                RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenShop");
            }
        }

        public override void Close()
        {
            // Stops the countdown and detaches remainTimer_Tick, so no row labels are updated
            // after the window closes.
            if (timer != null)
            {
                timer.Stop();
                timer.Tick = null;
                timer.Dispose();
            }
            // Also hides the award window that an offer click may have opened.
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ZhiGouBoxAwardUI, false, false, true, true, null);
            base.Close();
        }

        #endregion

        #region SelroRel

        /// <summary>
        /// On a failed load the window closes itself. Otherwise it resolves every widget by name,
        /// and that must happen first because the tab building and selecting that follow use
        /// m_Grid, m_ButtonObj, the arrows and m_NPCTexture. Selecting the first tab sends the
        /// first offer-list request. The arrow handlers step one place through ActivatyStoreList by
        /// Index and do nothing at either end or before a tab is chosen. Under
        /// Logic.Context.IsTaiWan the Label beside NPCEffect is moved and restyled, and its
        /// UILocalize is disabled so the STR_Falv3 text set here stays.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }
            m_RefreshBtn = GetTMButton(RefreshBtn);
            m_RefreshCostType = GetSprite(RefreshCostType);
            m_NextRefreshTime = GetLabel(NextRefreshTime);
            m_NextRefreshLabel = GetLabel(NextRefreshLabel);
            m_RefreshCostType_Label = GetLabel(RefreshCostType_Label);
            m_RefreshPointLable = GetLabel(RefreshPointLable);
            m_StoreItem = GetGameObject(StoreItem);
            m_FenYeButton = GetGameObject(FenYeButton);
            m_RefreshObj = GetGameObject(RefreshObj);
            m_Table = GetGrid(Table);
            m_StoreScrollView = GetUIScrollView(StoreScrollView);
            m_FenYeGrid = GetGrid(FenYeGrid);
            m_RefreshLabelObj = GetGameObject(RefreshLabelObj);
            m_NPCEffect = GetGameObject(NPCEffect);
            m_FenYe = GetGameObject(FenYe);
            m_ObjNoItems = GetGameObject(ObjNoItems);
            m_ButtonObj = GetGameObject(ButtonObj);
            m_Button_Label = GetLabel(Button_Label);
            m_Grid = GetGrid(Grid);
            m_NPCTexture = GetNetImage(NPCTexture);

            m_RefreshBtn.MouseLeftButtonUp = delegate (GameObject s)
            {
            };

            m_GoLeft = GetTMButton(GoLeft);
            m_GoLeft.MouseLeftButtonUp = delegate (GameObject s)
            {
                if (curBottomTab != null && curBottomTab.Index > 0)
                {
                    SetZhiGouBottomTabType(ActivatyStoreList[curBottomTab.Index - 1]);
                }
            };

            m_GoRight = GetTMButton(GoRight);
            m_GoRight.MouseLeftButtonUp = delegate (GameObject s)
            {
                if (curBottomTab != null && curBottomTab.Index < ActivatyStoreList.Count - 1)
                {
                    SetZhiGouBottomTabType(ActivatyStoreList[curBottomTab.Index + 1]);
                }
            };



            InitStoreBottomTabType();

            if (ActivatyStoreList != null && ActivatyStoreList.Count > 0)
                SetZhiGouBottomTabType(ActivatyStoreList[0]);

            m_RefreshPointLable.gameObject.SetActive(false);
            m_FenYe.SetActive(false);
            m_RefreshObj.SetActive(false);
            m_RefreshLabelObj.SetActive(false);
            m_ObjNoItems.SetActive(false);
            if (Logic.Context.IsTaiWan)
            {
                var labelTransform = m_NPCEffect.transform.parent.FindChild("Label");
                if (labelTransform != null)
                {
                    labelTransform.localPosition = new Vector3(-539, -239, 0);
                    UILabel lb = labelTransform.gameObject.GetComponent<UILabel>();
                    if (lb != null)
                    {
                        if (lb.GetComponent<UILocalize>())
                            lb.GetComponent<UILocalize>().enabled = false;
                        lb.text = Localization.Get("STR_Falv3");
                        lb.color = Color.white;
                        lb.fontSize = 20;
                    }
                }
            }
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
        }

        #endregion

        #region BottomTab

        /// <summary>
        /// Rebuilds the tab row from ZhiGouTabVO.GetAllStoreData after clearing the old tabs. Only
        /// entries with Open &gt; 0 get a button, and each takes the current list count as its
        /// Index before it is added. With four entries where the second is closed, the indexes are
        /// 0, 1 and 2. This method selects no tab; the caller does that.
        /// </summary>
        public void InitStoreBottomTabType()
        {
            ListView<ZhiGouTabVO> tempList = ZhiGouTabVO.GetAllStoreData();
            TabButtonItemStore tabButtonItem = null;
            ActivatyStoreList.Clear();
            m_Grid.Clear();
            for (int i = 0; i < tempList.Count; ++i)
            {
                if (tempList[i].Open > 0)
                {
                    GameObject buttonObj = NGUITools.AddChild(m_Grid.gameObject, m_ButtonObj);
                    buttonObj.SetActive(true);
                    tabButtonItem = new TabButtonItemStore();
                    tabButtonItem.InitObj(buttonObj, tempList[i], ActivatyStoreList.Count);
                    ActivatyStoreList.Add(tabButtonItem);
                    InitTabBottomTypeItem(tabButtonItem, tempList[i]);
                }
            }
            m_aTMPanel.GetComponent<UIPlayAnimation>().Play(true, false);
            // Called once after all buttons are added, so the grid lays them out together.
            m_Grid.Reposition();
        }

        /// <summary>
        /// Each call makes a fresh, active copy of the m_StoreItem template under m_Table; nothing
        /// is reused, and old rows are removed only by m_Table.Clear in InitStoreRefresh.
        /// </summary>
        protected GameObject StoreItemPool()
        {
            GameObject go = NGUITools.AddChild(m_Table.gameObject, m_StoreItem);
            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// Shows the tab with its name and its effect hidden, and sends its click event (ID 1, with
        /// the tab itself as Data, raised by TabButtonItemStore.InitObj) to SetZhiGouBottomTabType.
        /// </summary>
        private void InitTabBottomTypeItem(TabButtonItemStore tabButton, ZhiGouTabVO zhiGouTabVO)
        {
            if (null != tabButton)
            {
                tabButton.SourceObj.SetActive(true);
                tabButton.Label.text = zhiGouTabVO.Name;
                tabButton.EffectObj.SetActive(false);
                tabButton.DPSelectedItem = delegate (object s, DPSelectedItemEventArgs e)
                {
                    //set bottom type
                    if (e.ID == 1)
                    {
                        SetZhiGouBottomTabType(e.Data as TabButtonItemStore);
                    }
                };
            }
        }

        /// <summary>
        /// Selecting the current tab again, or passing null, does nothing, so no extra request goes
        /// out. Otherwise the old tab is unhighlighted, the new one highlighted, the NPC picture
        /// switched to the tab's Picture URL and the offer list requested; the table changes only
        /// when the reply reaches InitStorePanel.
        /// </summary>
        public void SetZhiGouBottomTabType(TabButtonItemStore tabItem)
        {
            if (tabItem == curBottomTab)
            {
                return;
            }
            if (tabItem != null)
            {
                if (curBottomTab != null)
                    curBottomTab.IsSelected = false;
                RalroTiaManager.Instance.PlaySound("INTERFACE_Button_Clickcommon");
                curBottomTab = tabItem;
                curBottomTab.IsSelected = true;
                // With three tabs, index 0 shows only the right arrow, index 1 shows both, and
                // index 2 shows only the left.
                m_GoRight.gameObject.SetActive(curBottomTab.Index < ActivatyStoreList.Count - 1);
                m_GoLeft.gameObject.SetActive(curBottomTab.Index > 0);

                m_NPCTexture.URL = curBottomTab.TabVO.Picture;
                SetNpcEffect(curBottomTab.TabVO.ID);
                if (isNeedPlayAudio)
                    PlaySound(curBottomTab.TabVO.ID);
                GameStore.instance.RequestZhiGouHuoDongDataList();
            }
        }

        #endregion

        #region MidBoard

        // 对商城面板赋值
        public void InitStorePanel(Server.Data.ZhiGouHuoDongList data)
        {
            // Keeps the received list, so the countdown and this rebuild work on the same entry
            // objects.
            huoDongData = data;
            InitStoreRefresh();
        }

        /// <summary>
        /// Only shows the no-items marker; rows from an earlier list stay in the table, and a
        /// running countdown is not stopped.
        /// </summary>
        public void InitStorePanelForNull()
        {
            if (m_ObjNoItems)
            {
                m_ObjNoItems.SetActive(true);
            }
        }

        /// <summary>
        /// Builds a fixed nine-entry offer list locally, with no server call. Only the ninth entry
        /// sets remainTime (120), so it alone would join the countdown in InitStoreRefresh.
        /// </summary>
        public Server.Data.ZhiGouHuoDongList TestData()
        {
            Server.Data.ZhiGouHuoDongList testData = new Server.Data.ZhiGouHuoDongList();
            List<Server.Data.ZhiGouHuoDongData> zhiGouList = new List<Server.Data.ZhiGouHuoDongData>(10);
            testData.zhiGouList = zhiGouList;
            //test data
            Server.Data.ZhiGouHuoDongData data1 = new Server.Data.ZhiGouHuoDongData();
            data1.id = 5001;
            data1.state = 1;
            data1.buyTimes = 2;
            zhiGouList.Add(data1);

            Server.Data.ZhiGouHuoDongData data2 = new Server.Data.ZhiGouHuoDongData();
            data2.id = 5002;
            data2.state = 1;
            data2.buyTimes = 2;
            zhiGouList.Add(data2);

            Server.Data.ZhiGouHuoDongData data3 = new Server.Data.ZhiGouHuoDongData();
            data3.id = 5003;
            data3.state = 1;
            data3.buyTimes = 2;
            zhiGouList.Add(data3);

            Server.Data.ZhiGouHuoDongData data4 = new Server.Data.ZhiGouHuoDongData();
            data4.id = 5004;
            data4.state = 1;
            data4.buyTimes = 2;
            zhiGouList.Add(data4);

            Server.Data.ZhiGouHuoDongData data5 = new Server.Data.ZhiGouHuoDongData();
            data5.id = 5005;
            data5.state = 1;
            data5.buyTimes = 2;
            zhiGouList.Add(data5);

            Server.Data.ZhiGouHuoDongData data6 = new Server.Data.ZhiGouHuoDongData();
            data6.id = 5006;
            data6.state = 3;
            data6.buyTimes = 2;
            zhiGouList.Add(data6);

            Server.Data.ZhiGouHuoDongData data7 = new Server.Data.ZhiGouHuoDongData();
            data7.id = 5007;
            data7.state = 2;
            data7.buyTimes = 2;
            zhiGouList.Add(data7);

            Server.Data.ZhiGouHuoDongData data8 = new Server.Data.ZhiGouHuoDongData();
            data8.id = 5008;
            data8.state = 2;
            data8.buyTimes = 2;
            zhiGouList.Add(data8);
            
            Server.Data.ZhiGouHuoDongData data9 = new Server.Data.ZhiGouHuoDongData();
            data9.id = 5009;
            data9.state = 2;
            data9.buyTimes = 2;
            data9.remainTime = 120;
            zhiGouList.Add(data9);

            return testData;
        }

        /// <summary>
        /// Rebuilds the offer table for curBottomTab from huoDongData, and both must be set before
        /// it runs. Old rows and countdown entries are cleared, then one row is made for each entry
        /// whose yeqian equals the tab's ID. The timer starts only if a shown entry has time left.
        /// The empty marker depends on whether any row was made, and the scroll view is reset
        /// before the rows are laid out.
        /// </summary>
        private void InitStoreRefresh()
        {
            var zhiGouTabVO = curBottomTab.TabVO;
            var zhiGouList = huoDongData.zhiGouList;
            m_Table.Clear();
            RemainTimeStoreItemList.Clear();
            bool bRemain = false;
            bool bHasItem = false;
            if (null != zhiGouList)
            {
                int length = zhiGouList.Count;
                
                for(int i = 0; i < length; ++i)
                {
                    var huodDongData = zhiGouList[i];
                    // Null entries and entries for other tabs are skipped, but i still counts
                    // them, so row names use the position in the full list.
                    if (null != huodDongData && huodDongData.yeqian == zhiGouTabVO.ID)
                    {
                        GameObject go = StoreItemPool();
                        bHasItem = true;
                        // The row's RemainTime label is linked to a ZhiGouStoreItem so
                        // remainTimer_Tick can update it; its first text is written here so the
                        // time shows before the first tick.
                        if (huodDongData.remainTime > 0)
                        {
                            bRemain = true;
                            GameObject goRemainTime = GetGameObject("RemainTime", go);
                            UILabel lableReaminTime = goRemainTime.GetComponentInChildren<UILabel>(true);
                            var remainTimeStoreItem = new ZhiGouStoreItem();
                            remainTimeStoreItem.InitObj(huodDongData, lableReaminTime);
                            RemainTimeStoreItemList.Add(remainTimeStoreItem);
                            goRemainTime.SetActive(true);
                            remainTimeStoreItem.LabelRemainTimes.text = Localization.Get("STR_SHENGYU389") + UIHelper.FormatSecs1(remainTimeStoreItem.HuoDongData.remainTime, "-");
                        }
                        if (null != huodDongData)
                        {
                            // Rows are named id_position; for example, offer 5009 at list position
                            // 8 becomes 5009_8.
                            go.name = huodDongData.id.ToString() + "_" + i.ToString();
                        }
                        if (null != huodDongData)
                        {
                            UILabel goodName = GetLabel("NameLabel", go);
                            // The frame sprite, name text and colour come from the goods quality;
                            // for an unknown goods ID these widgets keep the template's look.
                            GoodVO vo = ConfigGoods.GetGoodsXmlNodeByID(huodDongData.wupinID);
                            UISprite pingZhiColorPic = GetSprite(PingZhiColorPic, go);
                            if (null != vo)
                            {
                                pingZhiColorPic.spriteName = GameStoreBaseUILogic.GetPingZhiKuangObjName(vo.GoodsQuality);
                                goodName.text = vo.Title;
                                goodName.color = GameStoreBaseUILogic.GetColorFromQuality(vo.GoodsQuality);
                            }
                            GameObject goTiaoJian = GetGameObject("TiaoJian", go);
                            UISprite costType = GetSprite("CostType", go);
                            UILabel canBuyNum = GetLabel("CanBuyNumValue", go);
                            UILabel remainTime = GetLabel("RemainTime", go);
                            GameObject goShouQing = GetGameObject("ShouQing", go);
                            GameObject goDaZhe = GetGameObject("DaZhe", go);

                            // Any zhekou string other than "-1" is shown as it is on the discount
                            // badge; "-1" hides the badge.
                            if (!huodDongData.zhekou.Equals("-1"))
                            {
                                goDaZhe.SetActive(true);
                                goDaZhe.GetComponentInChildren<UILabel>().text = huodDongData.zhekou;
                            }
                            else
                            {
                                goDaZhe.SetActive(false);
                            }
                            // Declared inside the loop, so each row's click handler captures its
                            // own pair of buy flag and reason.
                            bool bCanBuy = true;   //是否可以购买
                            string strCannotBuyInfo = string.Empty; //提示信息
                            int buyCount = 0;
                            // When goumaicishu is -1, both the remaining count and the sold-out
                            // mark are hidden and the row stays buyable.
                            if (huodDongData.goumaicishu == -1)
                            {
                                canBuyNum.gameObject.SetActive(false);
                                goShouQing.SetActive(false);
                            }
                            else
                            {
                                // Remaining purchases are goumaicishu minus buyTimes: 5 - 2 gives
                                // 3, shown as 3, while 2 - 2 gives 0, which marks the row sold out
                                // and blocks buying.
                                buyCount = huodDongData.goumaicishu - (int) huodDongData.buyTimes;
                                if (buyCount <= 0)
                                {
                                    canBuyNum.gameObject.SetActive(false);
                                    goShouQing.SetActive(true);
                                    bCanBuy = false;
                                    strCannotBuyInfo = Localization.Get("STR_ZHIGOUCISHUBUZU390");
                                    canBuyNum.text = string.Format(Localization.Get("STR_KEGOUMAICISHU391"), "0");
                                }
                                else
                                {
                                    canBuyNum.gameObject.SetActive(true);
                                    canBuyNum.text = string.Format(Localization.Get("STR_KEGOUMAICISHU391"), buyCount);
                                    goShouQing.SetActive(false);
                                }
                            }

                            // State conditions are checked only while purchases remain, so a
                            // sold-out row gives the sold-out reason even if a condition is also
                            // unmet. INotSellOut hides the condition line. Each Reach state blocks
                            // buying, writes its requirement from tiaojiancanshu into the
                            // condition label and hides the price. Any other state leaves the row
                            // buyable and the condition line as the template had it.
                            if (bCanBuy)
                            {
                                if (huodDongData.state == (int) Server.EnumHuoDongState.INotSellOut)
                                {
                                    goTiaoJian.SetActive(false);
                                }
                                else if (huodDongData.state == (int) Server.EnumHuoDongState.IReachLimit)
                                {
                                    bCanBuy = false;
                                    goTiaoJian.SetActive(true);
                                    // Here tiaojiancanshu goes through Global.SetLevel to form the
                                    // level text; the task branch uses it as a task ID, and the
                                    // last two branches print it as it is.
                                    strCannotBuyInfo = string.Format(Localization.Get("STR_XUYAODENGJIDADAO392"), AldaRix.GameEngine.Logic.Global.SetLevel(huodDongData.tiaojiancanshu, true, true));
                                    goTiaoJian.GetComponentInChildren<UILabel>().text = strCannotBuyInfo;
                                    costType.gameObject.SetActive(false);
                                }
                                else if (huodDongData.state == (int) Server.EnumHuoDongState.IReachRenWu)
                                {
                                    bCanBuy = false;
                                    goTiaoJian.SetActive(true);
                                    // An unknown task ID leaves the task name empty and the
                                    // message is still shown.
                                    var taskVO = ConfigVO<TaskVO>.Instance.GetData(huodDongData.tiaojiancanshu);
                                    string taskName = string.Empty;
                                    if (taskVO != null)
                                    {                                      
                                        taskName = taskVO.Title;
                                    }
                                    strCannotBuyInfo = string.Format(Localization.Get("STR_XUYAOWANCHENGRENWU393"), taskName);
                                    goTiaoJian.GetComponentInChildren<UILabel>().text = strCannotBuyInfo;
                                    costType.gameObject.SetActive(false);
                                }
                                else if (huodDongData.state == (int)Server.EnumHuoDongState.IReachChiBang)
                                {
                                    bCanBuy = false;
                                    goTiaoJian.SetActive(true);
                                    strCannotBuyInfo = string.Format(Localization.Get("STR_XUYAOCHIBANGDADAO394"), huodDongData.tiaojiancanshu);
                                    goTiaoJian.GetComponentInChildren<UILabel>().text = strCannotBuyInfo;
                                    costType.gameObject.SetActive(false);
                                }
                                else if (huodDongData.state == (int)Server.EnumHuoDongState.IReachShengHui)
                                {
                                    bCanBuy = false;
                                    goTiaoJian.SetActive(true);
                                    strCannotBuyInfo = string.Format(Localization.Get("STR_XUYAOSHENGHUIDADAO395"), huodDongData.tiaojiancanshu);
                                    goTiaoJian.GetComponentInChildren<UILabel>().text = strCannotBuyInfo;
                                    costType.gameObject.SetActive(false);
                                }
                            }

                           
                            
                            
                            // The price text is jiage and huobi joined by one space, and it is
                            // shown only on buyable rows.
                            if (bCanBuy)
                            {
                                costType.gameObject.SetActive(true);
                                costType.GetComponentInChildren<UILabel>().text = huodDongData.jiage + " " + huodDongData.huobi;
                            }
                            GoodsIcon goodIcon = go.GetComponentInChildren<GoodsIcon>();
                            if (goodIcon != null)
                            {
                                // The icon is reset and given a new GoodsData that carries only
                                // the goods ID and nIdentified = 1, drawn at 128 by 128; Tag holds
                                // the offer id.
                                goodIcon.GoodImg.ReleaseImage(false);
                                Server.Data.GoodsData good = new Server.Data.GoodsData();
                                good.GoodsID = huodDongData.wupinID;
                                good.nIdentified = 1;
                                goodIcon.goodsData = good;
                                goodIcon.GoodImg.Width = 128;
                                goodIcon.GoodImg.Height = 128;
                                goodIcon.Tag = huodDongData.id;//id
                                goodIcon.name = huodDongData.id.ToString() + "_" + i.ToString() + "_GoodsIcon";
                                // A blocked row shows its reason as a hint. A buyable row opens
                                // ZhiGouBoxAwardUI and passes it this entry only if that window
                                // then reports itself open.
                                goodIcon.OnMouseButtonUp = delegate (GameObject s)
                                {
                                    if (!bCanBuy)
                                    {
                                        Super.HintMainText(strCannotBuyInfo, 0, MainHintLogic.HintIconType.Goods, -1, -1);
                                    }
                                    else
                                    {
                                        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ZhiGouBoxAwardUI, true, false, true, true, null);
                                        var zhiGouBoxAwardUI = GameUIFrameLogic.GetInstance()
                                            .GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhiGouBoxAwardUI) as ZhiGouBoxAwardUILogic;
                                        if (zhiGouBoxAwardUI != null && zhiGouBoxAwardUI.isOpen())
                                        {
                                            zhiGouBoxAwardUI.SetDataList(huodDongData);
                                        }
                                    }
                                };
                            }
                        }
                    }
                }
            }
            // One timer serves every countdown row, and StartTimer replaces any timer already
            // running.
            if(bRemain)
                StartTimer();
            if (bHasItem)
            {
                m_ObjNoItems.SetActive(false);
            }
            else
            {
                m_ObjNoItems.SetActive(true);
            }
            // The table and scroll view are put back at fixed positions with a fixed clip region
            // on every rebuild, so a new tab or a refresh always starts from the same scroll
            // position.
            m_Table.transform.localPosition = new Vector2(m_Table.transform.localPosition.x, (float)172);
            m_StoreScrollView.transform.localPosition = new Vector2(m_StoreScrollView.transform.localPosition.x, (float)0);          
            m_StoreScrollView.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 968, 633);
            m_StoreScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);            
            m_StoreScrollView.ResetPosition();
            m_Table.Reposition();
        }

        #endregion

        #region Picture

        protected void SetNpcEffect(int ShangChengID)
        {
        }

        #endregion

        #region 音效

        public static void PlaySound(int x)
        {
        }

        #endregion

        #region timerUpdate

        /// <summary>
        /// The previous timer is disposed before a new one-second timer is created, so at most one
        /// countdown runs.
        /// </summary>
        private void StartTimer()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Tick = null;
                timer.Dispose();
            }
            timer = new DispatcherTimer("clientHeartTimer");
            timer.Interval = TimeSpan.FromSeconds(1);//1秒
            timer.Tick = remainTimer_Tick;
            timer.Start();
        }

        /// <summary>
        /// Each tick takes one second off every countdown entry in list order and rewrites its
        /// label. When an entry reaches zero, the timer is disposed and the list is requested
        /// again; entries after it are not updated on that tick, because the reply rebuilds the
        /// rows. An entry at 2 shows 1 after one tick and triggers the request on the next. The
        /// decrement also changes the entry stored in huoDongData.
        /// </summary>
        void remainTimer_Tick(object sender, EventArgs e)
        {
            int length = RemainTimeStoreItemList.Count;
            ZhiGouStoreItem item = null;
            for (int i = 0; i < length; ++i)
            {
                item = RemainTimeStoreItemList[i];
                --item.HuoDongData.remainTime;
                if (item.HuoDongData.remainTime <= 0)
                {
                    if (timer != null)
                    {
                        timer.Stop();
                        timer.Tick = null;
                        timer.Dispose();
                    }
                    GameStore.instance.RequestZhiGouHuoDongDataList();
                    return;
                }
                else
                {
                    item.LabelRemainTimes.text = Localization.Get("STR_SHENGYU389") + UIHelper.FormatSecs1(item.HuoDongData.remainTime,"-");
                }
            }
        }
        #endregion
    }
    
    /// <summary>
    /// Pairs one countdown entry with the label that shows its time; InitStoreRefresh creates it
    /// and remainTimer_Tick reads it.
    /// </summary>
    public class ZhiGouStoreItem
    {
        public UILabel LabelRemainTimes;
        public Server.Data.ZhiGouHuoDongData HuoDongData;

        public void InitObj(Server.Data.ZhiGouHuoDongData huoDongData, UILabel remainTimes)
        {
            HuoDongData = huoDongData;
            LabelRemainTimes = remainTimes;
        }
    }

    /// <summary>
    /// Widgets and config for one bottom tab; Index stays -1 until InitObj gives it the tab's
    /// position.
    /// </summary>
    public class TabButtonItemStore
    {
        public UISprite BakSprite;
        public UILabel Label;
        public GameObject EffectObj;
        public int Index = -1;
        public ZhiGouTabVO TabVO;
        public TMButton Button;
        public GameObject SourceObj;
        public DPSelectedItemEventHandler DPSelectedItem;
        private bool m_IsSelected = false;
        /// <summary>
        /// Setting it swaps the background sprite, label gradient and shadow and shows or hides the
        /// effect object; it uses widgets set by InitObj, so InitObj must run first.
        /// </summary>
        public bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                m_IsSelected = value;
                if (m_IsSelected)
                {
                    BakSprite.spriteName = "ShangChengButton_Light";
                    Label.applyGradient = false;
                    Label.effectStyle = UILabel.Effect.None;
                    EffectObj.SetActive(true);
                }
                else
                {
                    BakSprite.spriteName = "ShangChengButton";
                    Label.applyGradient = true;
                    Label.effectStyle = UILabel.Effect.Shadow;
                    EffectObj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Expects the object to carry a UISprite, a UILabel as its first child and the effect
        /// object as its second. When a TMButton is present, a click raises DPSelectedItem with ID
        /// 1 and this tab as Data, which InitTabBottomTypeItem listens for; if no handler is set,
        /// nothing happens.
        /// </summary>
        public void InitObj(GameObject obj, ZhiGouTabVO tabVO, int index)
        {
            SourceObj = obj;
            TabVO = tabVO;
            Index = index;
            BakSprite = obj.GetComponent<UISprite>();
            Label = obj.transform.GetChild(0).GetComponent<UILabel>();
            EffectObj = obj.transform.GetChild(1).gameObject;
            Button = obj.GetComponent<TMButton>();
            if (Button)
            {
                Button.MouseLeftButtonUp = delegate(GameObject s)
                {
                    if (DPSelectedItem != null)
                    {
                        DPSelectedItem(this, new DPSelectedItemEventArgs()
                        {
                            ID = 1,
                            Data = this
                        });
                    }
                };
            }
        }

    }
}
