/*
 * Runs a cross-server store window. Once loaded, it listens for GameStore's shop-info changes and
 * asks for all shop data. Each change either closes the window, when no store is open, or selects
 * tab 1000, which requests that store's offer list. The offer list arrives on a socket command and
 * is saved both on GameStore and in StoreData. It then drives InitStorePanel, which sets the
 * refresh widgets from the current tab and fills pooled rows through one of two builders. Tapping
 * a row's icon shows a purchase tip, and a confirmed count sends a buy request; the buy reply
 * updates the saved counts and that row's labels in place.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using RalroTia;
using AldaRix.GameEngine.Network;

namespace AldaRix.GameEngine
{
    public class KuaFuStoreUILogic : SelroRel
    {
        /// <summary>
        /// Child widget names resolved once in InitializeComponent; renaming a node in the loaded
        /// UI requires changing the matching string here.
        /// </summary>
        private const string RefreshBtn = "RefreshBtn";
        private const string RefreshCostType = "RefreshCostType";
        private const string NextRefreshTime = "NextRefreshTime";
        private const string NextRefreshLabel = "NextRefreshLabel";
        private const string RefreshPointLable = "RefreshPointLable";
        private const string RefreshCostType_Label = "RefreshCostType_Label";
        private const string StoreItem = "StoreItem";
        private const string TypeItem = "TypeItem";
        private const string RefreshObj = "RefreshObj";
        private const string StoreType = "StoreType";
        private const string Table = "Table";
        private const string StoreScrollView = "StoreScrollView";
        private const string TypeGrid = "TypeGrid";
        private const string RefreshLabelObj = "RefreshLabelObj";

        /// <summary>
        /// Name of the quality frame sprite inside each store row; it is looked up per row rather
        /// than once for the window.
        /// </summary>
        protected const string PingZhiColorPic = "PingZhiColorPic";

        /// <summary>
        /// Several constants here differ from their string values, so the node actually searched
        /// for is the string on the right, not the constant's name.
        /// </summary>
        private const string NPCTexture = "LaoRen";
        private const string ButtonObj = "ButtonObj";
        private const string Button_Label = "Button_Label";
        private const string Grid = "BottomGrid";

        private const string GoLeft = "GoLeft";
        private const string GoRight = "GoRight";
        private const string NPCEffect = "NPCEffect";

        /// <summary>
        /// Last offer list received. SetGoodsBuyNums updates its entries in place, and the refresh
        /// builder's click handler indexes it by the position encoded in each row's name, so its
        /// order must match the rows built from it.
        /// </summary>
        private RespondKFSecretStoreData StoreData = null;

        private TMButton m_RefreshBtn = null;
        protected UISprite m_RefreshCostType = null;
        private UISprite m_JiBan = null;
        private UILabel m_NextRefreshTime = null;
        private UILabel m_NextRefreshLabel = null;
        protected UILabel m_RefreshCostType_Label = null;
        private UILabel m_Button_Label;
        protected UILabel m_RefreshPointLable;

        private GameObject m_StoreItem = null;
        private GameObject m_TypeItem = null;
        protected GameObject m_RefreshObj = null;
        protected GameObject m_StoreType = null;
        protected GameObject m_RefreshLabelObj = null;
        private GameObject m_ButtonObj = null;
        /// <summary>
        /// Overwritten by setJingLingXiangGuan for every row, so after a build it refers to the pet
        /// marker group of the last row filled.
        /// </summary>
        private GameObject m_JingLing = null;

        private GameObject m_NPCEffect = null;

        protected UIGrid m_Table = null;
        private UIGrid m_TypeGrid = null;
        protected UIGrid m_Grid = null;

        protected ShowNetImage m_NPCTexture = null;

        protected UIScrollView m_StoreScrollView = null;

        /// <summary>
        /// Pool of row instances under m_Table. Rows are hidden, never destroyed here, and
        /// StoreItemPool hands them back out in list order.
        /// </summary>
        protected List<GameObject> storeObjList = new List<GameObject>();

        /// <summary>
        /// ShopInfoData of the selected tab, set by ClickStorType even when the lookup yields null.
        /// While it is null InitStorePanel builds no list, and the tab 1200 check in row handlers
        /// reads it at tap time rather than build time.
        /// </summary>
        private ShopInfoData tabVo;

        /// <summary>
        /// Refresh timing filled by InitStorePanel, all in milliseconds: the refresh interval, the
        /// start of the current week, and the time left until the next interval boundary.
        /// </summary>
        protected long JianGeTime = 0;
        protected long ZhouYiTime = 0;
        protected long lastTime = 0;
        protected bool isRefresh = false;

        /// <summary>
        /// If the UI failed to load the window closes at once. Otherwise every widget is looked up
        /// before the shop-info listener is added, because the listener's path (InitStoreType,
        /// ClickStorType, SetNpcEffect) uses them.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }

            m_RefreshBtn = GetTMButton(RefreshBtn);
            m_RefreshCostType = this.GetSprite(RefreshCostType);
            m_NextRefreshTime = this.GetLabel(NextRefreshTime);
            m_NextRefreshLabel = this.GetLabel(NextRefreshLabel);
            m_RefreshCostType_Label = this.GetLabel(RefreshCostType_Label);
            m_RefreshPointLable = GetLabel(RefreshPointLable);
     
            m_StoreItem = this.GetGameObject(StoreItem);
            m_TypeItem = this.GetGameObject(TypeItem);
            m_RefreshObj = this.GetGameObject(RefreshObj);
            m_StoreType = this.GetGameObject(StoreType);
            m_Table = this.GetGrid(Table);
            m_StoreScrollView = GetUIScrollView(StoreScrollView);
            m_TypeGrid = this.GetGrid(TypeGrid);
            m_RefreshLabelObj = this.GetGameObject(RefreshLabelObj);
            m_NPCEffect = this.GetGameObject(NPCEffect);
            m_ButtonObj = this.GetGameObject(ButtonObj);
            m_Button_Label = GetLabel(Button_Label);
            m_Grid = this.GetGrid(Grid);
            m_NPCTexture = this.GetNetImage(NPCTexture);

            GameStore.instance.AddShopInfoChangeListener(OnShopInfoDataChange);
            GameStore.RequestAllShopData();
            return;
        }

        /// <summary>
        /// Runs on every shop-info change: with no store open the window closes, otherwise tab 1000
        /// is selected again, which again requests the offer list.
        /// </summary>
        private void OnShopInfoDataChange()
        {
            if (!GameStore.instance.HasStoreOpen)
            {
                Close();
                return;
            }
            InitStoreType();
        }

        /// <summary>
        /// Removes the shop-info listener before the base close so a later change does not reach a
        /// closed window; Open also calls this when the window is already showing.
        /// </summary>
        public override void Close()
        {
            GameStore.instance.RemoveShopInfoChangeListener(OnShopInfoDataChange);
            base.Close();
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
            return;
        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_KuaFuStore;
        }

        /// <summary>
        /// 注册网络通信处理函数: the store's offers, kept as GameStore's kuaFuStoreData, reach InitStorePanel; a buy's
        /// offer with the counts bought reaches SetGoodsBuyNums.
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            base.RegisterSocketEvent();
            RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_GETKUAFUSHOPITEMS, e =>
            {
                // A missing payload is replaced by an empty response, so InitStorePanel always
                // receives an object. The same object becomes GameStore's kuaFuStoreData and,
                // inside InitStorePanel, StoreData, so both see later count updates.
                GameStore.instance.kuaFuStoreData = DataHelperEx.BytesToObject<RespondKFSecretStoreData>(e.bytesData, 0, e.bytesData.Length) ?? new RespondKFSecretStoreData();
                InitStorePanel(GameStore.instance.kuaFuStoreData);
            });
            // The buy reply carries one offer with its updated per-role and server-wide counts.
            // SetGoodsBuyNums matches it to StoreData by SalesID and to a row by PlacesID.
            RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_BUYKUAFUSHOPITEM, e => SetGoodsBuyNums(DataHelperEx.BytesToObject<KFSecretStoreData>(e.bytesData, 0, e.bytesData.Length)));
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        /// <summary>
        /// Reopens from scratch: an open instance is closed first, then the UI at KUAFUSTORE_PATH
        /// is loaded before the form is shown and the shop sound plays.
        /// </summary>
        public override void Open()
        {
            m_bIsFullScreenUI = true;
            if (this.isOpen()) this.Close();
            this._Open();
            // m_bIsNeedRunStar follows whether GameUIFrameLogic reports this window type as
            // resident.
            this.m_bIsNeedRunStar = GameUIFrameLogic.GetInstance().GetUIIsResident(UIWinowsType());
            this.m_nWindowAllColse = true;

            LoadUIByPath(UIConst.KUAFUSTORE_PATH);

            OpenForm();
            RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenShop", 1f);
        }

        /// <summary>
        /// Sends the purchase through GameInstance.Game with the mall ID parsed from the icon Tag,
        /// the count chosen in the tip, and the offer's SalesID.
        /// </summary>
        private void BuyGoodsFun(int newmallId, int num, int salesId)
        {

            GameInstance.Game.BuyKuaFuStoreGoods(newmallId, num, salesId);
        }

        //获得货币类型
        private string GetMoneyTypeSpriteName(int moneyType)
        {
            // Currencies are split over two switches. A type matched by neither, and JunGongZhi,
            // yields an empty sprite name, while TongQian and YinLiang share the Gold sprite.
            switch ((MoneyTypes)moneyType)
            {
                case MoneyTypes.ChengJiu:
                    return "Chengjiuyinji";
                case MoneyTypes.ShengWang:
                    return "JingJiChangBI";
                case MoneyTypes.ZhanHunMoney:
                    return "HuoBi_ZhanHunDaiBi";
                case MoneyTypes.SpriteMoney:
                    return "HuoBi_JingLingDaiBi";
                case MoneyTypes.BaraveMoney:
                    return "YongZheBi";
                case MoneyTypes.ZhanChangMoney:
                    return "ZhangChangBi";
                case MoneyTypes.HunJing:
                    return "HuoBi_HunJing";
                case MoneyTypes.LuckMoney:
                    return "XingYunXing";
                case MoneyTypes.DigMoney:
                    return "JuLongYB";
                default:
                    break;
            }
            switch ((MoneyTypes)moneyType)
            {
                case MoneyTypes.BindYuanBao:
                    return "Bangzuan";
                case MoneyTypes.YuanBao:
                    return "Zuanshi";
                case MoneyTypes.TongQian:
                case MoneyTypes.YinLiang:
                    return "Gold";
                case MoneyTypes.JunGongZhi:
                    return string.Empty;
                case MoneyTypes.ZhanGong:
                    return "Zhangong";
                default:
                    return string.Empty;
            }
        }



        /// <summary>
        /// Returns the first hidden row, reactivated, or else instantiates a new child of m_Table
        /// from the m_StoreItem template and adds it to the pool. Both builders hide every row
        /// first, so a list of 5 after a list of 8 reuses rows 0 to 4 and leaves rows 5 to 7
        /// hidden.
        /// </summary>
        GameObject StoreItemPool()
        {
            GameObject go = null;

            for (int i = 0; i < storeObjList.Count; i++)
            {
                if (!storeObjList[i].activeSelf)
                {
                    storeObjList[i].SetActive(true);
                    return storeObjList[i];
                }
            }

            go = NGUITools.AddChild(m_Table.gameObject, m_StoreItem);
            go.SetActive(true);
            storeObjList.Add(go);

            return go;
        }

        /// <summary>
        /// Builds rows straight from the received list, without GameStore lookups and without
        /// per-role or server-wide remaining counts.
        /// </summary>
        void InitStoreNORefresh(List<KFSecretStoreData> mallList)
        {
            // 隐藏所有item
            for (int i = 0; i < storeObjList.Count; i++)
            {
                // Hiding every row first lets StoreItemPool hand them back in order and keeps
                // surplus rows from an earlier, longer list hidden.
                storeObjList[i].SetActive(false);
            }

            for (int i = 0; i < mallList.Count; i++)
            {
                GameObject item = StoreItemPool();
                // The row name PlacesID_index is parsed later: SetGoodsBuyNums reads the first
                // part, and the refresh builder's click handler reads the second.
                item.name = mallList[i].PlacesID.ToString() + "_" + i.ToString();


                int NewMallID = 0;
                // Parses the first comma-separated entry of the mall string for the role's base
                // occupation, with base occupation 0 reading JSMall. A role matching none of these
                // branches keeps 0.
                if ((int)Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation) == 0)
                {
                    NewMallID = int.Parse(mallList[i].JSMall.Split(',')[0]);
                }
                else if (Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation) == Occupation.Archer)
                {
                    NewMallID = int.Parse(mallList[i].GSMall.Split(',')[0]);
                }
                else if (Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation) == Occupation.Magician)
                {
                    NewMallID = int.Parse(mallList[i].FSMall.Split(',')[0]);
                }
                else if (Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation) == Occupation.Wizzard)
                {
                    NewMallID = int.Parse(mallList[i].SDMall.Split(',')[0]);
                }
                else if (Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation) == Occupation.SpellSword)
                {
                    NewMallID = int.Parse(mallList[i].MJSMall.Split(',')[0]);
                }


                ShopGoodsInfo shangPinVo = mallList[i].goodsInfo;

                GoodVO goodsXmlVO = null;
                // An offer without goodsInfo, or whose goods ID has no config entry, leaves
                // goodsXmlVO null. Its row is still taken from the pool and named, but nothing
                // else on it is set.
                if (shangPinVo != null)
                {
                    goodsXmlVO = ConfigGoods.GetGoodsXmlNodeByID(shangPinVo.GoodsID);
                }

                if (goodsXmlVO != null)
                {
                    UILabel nameLable = this.GetLabel("NameLabel", item);
                    setJingLingXiangGuan(item, shangPinVo.GoodsID);

                    //设置品质对应的背景框
                    UISprite Pinzhikuang = GetSprite(PingZhiColorPic, item);
                    // A row template without the quality frame sprite is tolerated in this
                    // builder.
                    if (Pinzhikuang)
                    {
                        Pinzhikuang.spriteName = GetPingZhiKuangObjName(goodsXmlVO.GoodsQuality);
                    }

                    nameLable.text = goodsXmlVO.Title;
                    nameLable.color = GameStoreBaseUILogic.GetColorFromQuality(goodsXmlVO.GoodsQuality);

                    GameObject tiaojinLabelObj = GetGameObject("TiaoJian", item);
                    UISprite CostType = GetSprite("CostType", item);
                    UILabel CanBuyNumValue = GetLabel("CanBuyNumValue", item);
                    GameObject ShouQing = GetGameObject("ShouQing", item);
                    // Both start hidden in this builder. Only a later SetGoodsBuyNums can turn the
                    // sold-out marker on for this row, which then blocks taps.
                    CanBuyNumValue.gameObject.SetActive(false);
                    ShouQing.gameObject.SetActive(false);

                    // Set when the guild requirement fails; each row's click handler captures its
                    // own copy.
                    bool zhanMengXianZhi = false;

                    ShouQing.SetActive(false);


                    // 打折物品
                    GameObject DaZheObj = GetGameObject("DaZhe", item);
                    // A positive Discount shows the discount badge with the raw number; zero or
                    // less hides the badge.
                    if (shangPinVo.Discount > 0)
                    {
                        DaZheObj.SetActive(true);
                        DaZheObj.GetComponentInChildren<UILabel>().text = shangPinVo.Discount.ToString();
                    }
                    else
                    {
                        DaZheObj.SetActive(false);
                    }

                    // ZhanMengLv of -1 means no guild-level requirement, so only the goods'
                    // ToLevel is checked against the role level. When the role is too low, the
                    // requirement text replaces the price.
                    if (shangPinVo.ZhanMengLv == -1)
                    {
                        if (goodsXmlVO.ToLevel > Global.Data.roleData.Level)
                        {
                            tiaojinLabelObj.SetActive(true);
                            tiaojinLabelObj.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("STR_XUYAOCAIKESHIYONG361"), Global.SetLevel(goodsXmlVO.ToLevel, true, true));
                            CostType.gameObject.SetActive(false);
                        }
                        else
                        {
                            tiaojinLabelObj.SetActive(false);
                            CostType.gameObject.SetActive(true);
                            CostType.spriteName = GetMoneyTypeSpriteName(shangPinVo.MoneyType);
                            // The price turns red when the balance from GetMoneyCount is below it.
                            // Example: Price 300 with a balance of 250 is red; a balance of 300 or
                            // more is white.
                            if (GetMoneyCount(shangPinVo.MoneyType) < shangPinVo.Price)
                            {
                                CostType.GetComponentInChildren<UILabel>().color = new Color(255, 0, 0);
                            }
                            else
                            {
                                CostType.GetComponentInChildren<UILabel>().color = new Color(255, 255, 255);
                            }
                            CostType.GetComponentInChildren<UILabel>().text = shangPinVo.Price.ToString();
                        }
                    }
                    //说明有战盟等级要求
                    else
                    {
                        // A role with Faction 0 always fails the guild requirement; otherwise the
                        // guild's level must reach ZhanMengLv. Passing it still leaves the
                        // role-level check below.
                        if (Global.Data.roleData.Faction == 0
                            || (Global.Data.roleData.Faction != 0 && Global.Data.roleData.ZhanMengLevel < shangPinVo.ZhanMengLv))
                        {
                            zhanMengXianZhi = true;
                            tiaojinLabelObj.SetActive(true);
                            tiaojinLabelObj.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("STR_XUYAOZHANMENGJI6074"), shangPinVo.ZhanMengLv);
                            CostType.gameObject.SetActive(false);

                        }
                        else
                        {
                            if (goodsXmlVO.ToLevel > Global.Data.roleData.Level)
                            {
                                tiaojinLabelObj.SetActive(true);
                                tiaojinLabelObj.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("STR_XUYAOCAIKESHIYONG361"), Global.SetLevel(goodsXmlVO.ToLevel, true, true));
                                CostType.gameObject.SetActive(false);
                            }
                            else
                            {
                                tiaojinLabelObj.SetActive(false);
                                CostType.gameObject.SetActive(true);
                                CostType.spriteName = GetMoneyTypeSpriteName(shangPinVo.MoneyType);
                                if (GetMoneyCount(shangPinVo.MoneyType) < shangPinVo.Price)
                                {
                                    CostType.GetComponentInChildren<UILabel>().color = new Color(255, 0, 0);
                                }
                                else
                                {
                                    CostType.GetComponentInChildren<UILabel>().color = new Color(255, 255, 255);
                                }
                                CostType.GetComponentInChildren<UILabel>().text = shangPinVo.Price.ToString();
                            }
                        }
                    }



                    // The icon gets a fresh GoodsData holding only the goods ID and nIdentified 1;
                    // the same object is passed to the tip on tap.
                    GoodsIcon item2Icon = item.GetComponentInChildren<GoodsIcon>();
                    GoodsData itemData = new GoodsData();
                    itemData.GoodsID = shangPinVo.GoodsID;
                    itemData.nIdentified = 1;

                    item2Icon.goodsData = itemData;
                    // The icon image is loaded from the goods IconCode under the NetImages goods
                    // path.
                    item2Icon.GoodImg.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", goodsXmlVO.IconCode.ToString());

                    // Turning the texture component off and on runs Unity's disable and enable
                    // callbacks on it after the URL is changed.
                    item2Icon.GoodImg.GetComponent<UITexture>().enabled = false;
                    item2Icon.GoodImg.GetComponent<UITexture>().enabled = true;

                    // The icon Tag carries the offer's NewMallID; the buy callback parses it back
                    // into an int.
                    item2Icon.Tag = mallList[i].NewMallID;
                    item2Icon.name = mallList[i].PlacesID.ToString() + "_" + i.ToString() + "_GoodsIcon";

                    // goodsID holds the offer's SalesID and is captured per row for the buy call.
                    int goodsID = mallList[i].SalesID;
                    item2Icon.DPSelectedItem = (object s, DPSelectedItemEventArgs ev) =>
                    {
                        // Only a selection event with IDType 8 and a positive ID starts a
                        // purchase, with ev.ID used as the count.
                        if (ev.IDType == 8)
                        {
                            if (ev.ID > 0)
                            {
                                BuyGoodsFun(int.Parse(item2Icon.Tag.ToString()), ev.ID, goodsID);
                            }
                        }
                    };

                    // Tapping the icon runs the gates in order: the lucky-buff requirement on tab
                    // 1200, the guild requirement, then the sold-out marker. Only if all pass is
                    // the purchase tip shown, here with a count limit of 0.
                    item2Icon.OnMouseButtonUp = delegate(GameObject s)
                    {
                        GoodsPriceUnitTypes priceUnitType = GoodsPriceUnitTypes.None;
                        priceUnitType = GetGoodsPriceUnitTypes(shangPinVo.MoneyType);
                        // The buff ID comes from the LuckyBuff system parameter and is compared
                        // with every buff the role has; without a match the tap shows a hint and
                        // stops.
                        if (tabVo.Id == 1200)
                        {
                            bool hasLuckBuff = false;
                            for (int k = 0; k < Global.Data.roleData.BuffDataList.Count; k++)
                            {
                                if (Global.Data.roleData.BuffDataList[k].BuffID == Convert.ToInt32(ConfigSystemParam.GetSystemParamByName("LuckyBuff")))
                                {
                                    hasLuckBuff = true;
                                }
                            }
                            if (!hasLuckBuff)
                            {
                                Super.HintMainText(Localization.Get("STR_NINBINGFEIXINGYUNXING6075"));
                                return;
                            }

                        }
                        if (zhanMengXianZhi)
                        {
                            Super.HintMainText(Localization.Get("STR_ZHANMENGDENGJIBUZU6076"));
                            return;
                        }

                        if (ShouQing.activeSelf)
                        {
                            Super.HintMainText(Localization.Get("STR_GAIWUPINYISHOUWAN6077"));
                            return;
                        }

                        int isBind = shangPinVo.BangDing;

                        // BangDing equal to 1 marks the goods as bound in the tip.
                        TMTools.ShowTip(item2Icon, TipTypes.GoodsText, GoodsOwnerTypes.mallSale, priceUnitType, shangPinVo.Price, itemData, 0, true, isBind == 1);
                    };
                }
            }
            // Repositions the table after rows are activated and hidden so the layout follows only
            // the visible rows.
            m_Table.Reposition();
		}

        /// <summary>
        /// Maps the offer's currency to the tip's price unit; any type not listed falls back to
        /// BindZhuanshi.
        /// </summary>
        private GoodsPriceUnitTypes GetGoodsPriceUnitTypes(int MoneyType)
        {
            switch ((MoneyTypes)MoneyType)
            {
                case MoneyTypes.ChengJiu:
                    return GoodsPriceUnitTypes.ChengJiuZhi;
                case MoneyTypes.ShengWang:
                    return GoodsPriceUnitTypes.ShengWang;
                case MoneyTypes.ZhanHunMoney:
                    return GoodsPriceUnitTypes.ZhanHunBi;
                case MoneyTypes.SpriteMoney:
                    return GoodsPriceUnitTypes.JingLingBi;
                case MoneyTypes.BaraveMoney:
                    return GoodsPriceUnitTypes.YongZheJiFen;
                case MoneyTypes.ZhanChangMoney:
                    return GoodsPriceUnitTypes.ZhanChangBi;
                case MoneyTypes.HunJing:
                    return GoodsPriceUnitTypes.HunJing;
                case MoneyTypes.LuckMoney:
                    return GoodsPriceUnitTypes.LuckMoney;
                default:
                    break;
            }
            switch ((MoneyTypes)MoneyType)
            {
                case MoneyTypes.BindYuanBao:
                    return GoodsPriceUnitTypes.BindZhuanshi;
                case MoneyTypes.YuanBao:
                    return GoodsPriceUnitTypes.Zhuanshi;
                case MoneyTypes.TongQian:
                case MoneyTypes.YinLiang:
                    return GoodsPriceUnitTypes.BindJinBi;
                case MoneyTypes.JunGongZhi:
                    return GoodsPriceUnitTypes.JunGong;
                case MoneyTypes.ZhanGong:
                    return GoodsPriceUnitTypes.ZhanGong;
                case MoneyTypes.EquipPower:
                    return GoodsPriceUnitTypes.EquipPower;
                default:
                    return GoodsPriceUnitTypes.BindZhuanshi;
            }
        }


        /// <summary>
        /// 品质对应的背景名称
        /// </summary>
        private string GetPingZhiKuangObjName(int pingZhi)
        {
            // White gives an empty sprite name; any quality not listed falls back to the
            // ShangChengTuBiaoKuang frame.
            switch (pingZhi)
            {
                case (int)GoodsPingZhi.White:
                    return string.Empty;
                case (int)GoodsPingZhi.Green:
                    return "ShangChengLv";
                case (int)GoodsPingZhi.Blue:
                    return "ShangChengLan";
                case (int)GoodsPingZhi.Purple:
                    return "ShangChengZi";
                case (int)GoodsPingZhi.Orange:
                    return "ShangChengCheng";
                default:
                    return "ShangChengTuBiaoKuang";
            }
        }



        /// <summary>
        /// 灵兽上阵 拥有 集伴
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="goodsId"></param>
        private void setJingLingXiangGuan(GameObject obj, int goodsId)
        {
            // All four markers are cleared first because pooled rows keep whatever the previous
            // goods showed.
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(goodsId);
            m_JingLing = GetGameObject("JingLing", obj);

            m_JingLing.transform.FindChild("ShangZhen").gameObject.SetActive(false);
            m_JingLing.transform.FindChild("YongYou").gameObject.SetActive(false);
            m_JingLing.transform.FindChild("JiBan").gameObject.SetActive(false);
            m_JingLing.transform.FindChild("HasSuiPian").gameObject.SetActive(false);

            // For pet spirit goods the goods ID is swapped for the pet ID, so the checks below use
            // pet IDs; other goods pass their goods ID through unchanged. A pet the role has not
            // activated shows its fragment count, e.g. 12 owned of 30 reads 12/30.
            if (vo.Categoriy == (int)GoodsCategory.PetSpirit)
            {
                goodsId = PetStarVO.GetPetIDByGoodID(goodsId);      // 获取灵兽ID 后面使用
                if (!PetDataController.IsAvivate(Global.Data.allPet, goodsId))
                {
                    m_JingLing.transform.FindChild("HasSuiPian").gameObject.SetActive(true);
                    int ownNum = 0;
                    int totalNum = 0;
                    int clanId = 0;
                    PetDataController.GetPetSuiPian(goodsId, out ownNum, out clanId, out totalNum);
                    m_JingLing.transform.FindChild("HasSuiPian").GetComponent<UILabel>().text = ownNum + "/" + totalNum;
                }
            }

            // At most one of the ShangZhen, JiBan and YongYou markers is shown, chosen in that
            // order of priority.
            if (PetDataController.IsEquipPet(goodsId) != null)
            {
                m_JingLing.transform.FindChild("ShangZhen").gameObject.SetActive(true);
            }
            else if (PetDataController.IsExistsJiBan(goodsId))
            {
                m_JingLing.transform.FindChild("JiBan").gameObject.SetActive(true);
            }
            else if (PetDataController.IsAvivate(Global.Data.allPet, goodsId))
            {
                m_JingLing.transform.FindChild("YongYou").gameObject.SetActive(true);
            }
        }


        /// <summary>
        /// Builds rows from the offer list but takes each offer's details from GameStore by
        /// NewMallID, adding server-wide and per-role remaining counts and sold-out state. An offer
        /// GameStore does not know still gets an active row with nothing filled in.
        /// </summary>
        void InitStoreRefresh(List<KFSecretStoreData> shopItemDatas)
        {
            // 隐藏所有item
            for (int i = 0; i < storeObjList.Count; i++)
            {
                storeObjList[i].SetActive(false);
            }

            for (int i = 0; i < shopItemDatas.Count; i++)
            {
                GameObject item = StoreItemPool();

                KFSecretStoreData vo = GameStore.instance.GetKuaFuStoreDataByMallID(shopItemDatas[i].NewMallID);

                if (vo != null)
                {
                    item.name = vo.PlacesID.ToString() + "_" + i.ToString();
                }
                ShopGoodsInfo shangPinVo = vo != null ? vo.goodsInfo : null;

                if (shangPinVo != null)
                {
                    UILabel nameLable = this.GetLabel("NameLabel", item);

                    GoodVO goodsXmlVO = ConfigGoods.GetGoodsXmlNodeByID(shangPinVo.GoodsID);

                    //灵兽
                    setJingLingXiangGuan(item, shangPinVo.GoodsID);

                    //设置品质对应的背景框
                    UISprite Pinzhikuang = GetSprite(PingZhiColorPic, item);
                    
                    if (goodsXmlVO != null)
                    {
                        Pinzhikuang.spriteName = GetPingZhiKuangObjName(goodsXmlVO.GoodsQuality);
                        nameLable.text = goodsXmlVO.Title;
                        nameLable.color = GameStoreBaseUILogic.GetColorFromQuality(goodsXmlVO.GoodsQuality);
                    }
                    

                    GameObject tiaojinLabelObj = GetGameObject("TiaoJian", item);
                    UISprite CostType = GetSprite("CostType", item);
                    UILabel CanBuyNumValue = this.GetLabel("CanBuyNumValue", item);
                    UILabel TotalNumValue = this.GetLabel("TotalNumValue", item);
                    GameObject ShouQing = GetGameObject("ShouQing", item);

                    int canBuyNum = 0;


                    //剩余总量
                    if (TotalNumValue != null)
                    {
                        // Server-wide remaining count, clamped at 0. Example: ServerBuyMaxNum 50
                        // and TotalBuyTimes 47 shows 3/50.
                        int serverLeftCount = Mathf.Max(0, shangPinVo.ServerBuyMaxNum - shopItemDatas[i].TotalBuyTimes);
                        TotalNumValue.text = Localization.Get( "STR_SHANGPINZONGSHU6079") + serverLeftCount + "/" + shangPinVo.ServerBuyMaxNum;
                    }

                    // GouMaiNum of -1 hides the per-role count and the sold-out marker. Otherwise
                    // the label shows GouMaiNum minus RoleBuyTimes clamped at 0 (5 and 2 give 3),
                    // and the row is sold out once the server-wide remainder reaches 0.
                    if (shangPinVo.GouMaiNum == -1)
                    {
                        CanBuyNumValue.gameObject.SetActive(false);
                        ShouQing.SetActive(false);
                    }
                    else
                    {
                        CanBuyNumValue.gameObject.SetActive(true);
                        CanBuyNumValue.text = Mathf.Max(0, shangPinVo.GouMaiNum - shopItemDatas[i].RoleBuyTimes).ToString();

                        // canBuyNum is captured by this row's click handler, which recomputes it
                        // from StoreData before showing the tip.
                        canBuyNum = shangPinVo.ServerBuyMaxNum - shopItemDatas[i].TotalBuyTimes;
                        if (canBuyNum <= 0)
                        {
                            ShouQing.SetActive(true);
                        }
                        else
                        {
                            ShouQing.SetActive(false);
                        }
                    }

                    bool zhanMengXianZhi = false;

                    // 打折物品
                    GameObject DaZheObj = GetGameObject("DaZhe", item);
                    if (shangPinVo.Discount > 0)
                    {
                        DaZheObj.SetActive(true);
                        DaZheObj.GetComponentInChildren<UILabel>().text = shangPinVo.Discount.ToString();
                    }
                    else
                    {
                        DaZheObj.SetActive(false);
                    }

                    if (shangPinVo.ZhanMengLv == -1)
                    {
                        // Unlike the other builder, a missing goods config entry skips the level
                        // check here and shows the price.
                        if (goodsXmlVO != null && goodsXmlVO.ToLevel > Global.Data.roleData.Level)
                        {
                            tiaojinLabelObj.SetActive(true);
                            tiaojinLabelObj.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("STR_XUYAOCAIKESHIYONG361"), Global.SetLevel(goodsXmlVO.ToLevel, true, true));
                            CostType.gameObject.SetActive(false);
                        }
                        else
                        {
                            tiaojinLabelObj.SetActive(false);
                            CostType.gameObject.SetActive(true);
                            CostType.spriteName = GetMoneyTypeSpriteName(shangPinVo.MoneyType);
                            if (GetMoneyCount(shangPinVo.MoneyType) < shangPinVo.Price)
                            {
                                CostType.GetComponentInChildren<UILabel>().color = new Color(255, 0, 0);
                            }
                            else
                            {
                                CostType.GetComponentInChildren<UILabel>().color = new Color(255, 255, 255);
                            }
                            CostType.GetComponentInChildren<UILabel>().text = shangPinVo.Price.ToString();
                        }
                    }
                    //说明有战盟等级要求
                    else
                    {
                        if (Global.Data.roleData.Faction == 0
                            || (Global.Data.roleData.Faction != 0 && Global.Data.roleData.ZhanMengLevel < shangPinVo.ZhanMengLv))
                        {
                            //战盟限制
                            zhanMengXianZhi = true;
                            tiaojinLabelObj.SetActive(true);
                            tiaojinLabelObj.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("STR_XUYAOZHANMENGJI6074"), shangPinVo.ZhanMengLv);
                            CostType.gameObject.SetActive(false);
                        }
                        else
                        {
                            if (goodsXmlVO != null && goodsXmlVO.ToLevel > Global.Data.roleData.Level)
                            {
                                tiaojinLabelObj.SetActive(true);
                                tiaojinLabelObj.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("STR_XUYAOCAIKESHIYONG361"), Global.SetLevel(goodsXmlVO.ToLevel, true, true));
                                CostType.gameObject.SetActive(false);
                            }
                            else
                            {
                                tiaojinLabelObj.SetActive(false);
                                CostType.gameObject.SetActive(true);
                                CostType.spriteName = GetMoneyTypeSpriteName(shangPinVo.MoneyType);
                                if (GetMoneyCount(shangPinVo.MoneyType) < shangPinVo.Price)
                                {
                                    CostType.GetComponentInChildren<UILabel>().color = new Color(255, 0, 0);
                                }
                                else
                                {
                                    CostType.GetComponentInChildren<UILabel>().color = new Color(255, 255, 255);
                                }
                                CostType.GetComponentInChildren<UILabel>().text = shangPinVo.Price.ToString();
                            }
                        }
                    }



                    GoodsIcon item2Icon = item.GetComponentInChildren<GoodsIcon>();
                    GoodsData itemData = new GoodsData();
                    itemData.GoodsID = shangPinVo.GoodsID;
                    itemData.nIdentified = 1;

                    item2Icon.goodsData = itemData;
                    if (goodsXmlVO != null)
                    {
                        item2Icon.GoodImg.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", goodsXmlVO.IconCode.ToString());
                    }

                    item2Icon.GoodImg.GetComponent<UITexture>().enabled = false;
                    item2Icon.GoodImg.GetComponent<UITexture>().enabled = true;

                    // With no GameStore entry the icon keeps the Tag and name from its previous
                    // use.
                    if (vo != null)
                    {
                        item2Icon.Tag = vo.NewMallID;
                        item2Icon.name = vo.PlacesID.ToString() + "_" + i.ToString() + "_GoodsIcon";
                    }

                    // Same purchase trigger as the other builder, with the SalesID taken from the
                    // GameStore entry.
                    item2Icon.DPSelectedItem = (object s, DPSelectedItemEventArgs ev) =>
                    {
                        if (ev.IDType == 8)
                        {
                            if (ev.ID > 0)
                            {
                                BuyGoodsFun(int.Parse(item2Icon.Tag.ToString()), ev.ID, vo.SalesID);
                            }
                        }
                    };

                    // Taps are refused for the guild requirement, a sold-out row, or a used-up
                    // per-role allowance; this builder has no lucky-buff check.
                    item2Icon.OnMouseButtonUp = delegate(GameObject s)
                    {
                        GoodsPriceUnitTypes priceUnitType = GoodsPriceUnitTypes.None;

                        priceUnitType = GetGoodsPriceUnitTypes(shangPinVo.MoneyType);
                        if (zhanMengXianZhi)
                        {
                            Super.HintMainText(Localization.Get("STR_ZHANMENGDENGJIBUZU6076"));
                            return;
                        }
                        if (ShouQing.activeSelf)
                        {
                            Super.HintMainText(Localization.Get("STR_GAIWUPINYISHOUKONG6080"));
                            return;
                        }

                        // The row position is read from the second part of the icon parent's name
                        // (PlacesID_index) and used to index StoreData.commoditys. The indexes
                        // line up because InitStorePanel passes StoreData's own list to this
                        // builder, and SetGoodsBuyNums keeps those counts current.
                        if (StoreData != null && StoreData.commoditys != null
                            && shangPinVo.GouMaiNum - StoreData.commoditys[Convert.ToInt32(s.transform.parent.name.Split('_')[1])].RoleBuyTimes <= 0)
                        {
                            Super.HintMainText(Localization.Get("STR_NINDEGOUMAICISHU6081"));
                            return;
                        }


                        if (StoreData != null && StoreData.commoditys != null)
                        {
                            // The tip limit is the smaller of the per-role and server-wide
                            // remainders, never below 0. Example: GouMaiNum 5 with 2 bought gives
                            // 3, ServerBuyMaxNum 50 with 49 bought gives 1, so the tip allows 1.
                            int roleCanBuyNum = shangPinVo.GouMaiNum - StoreData.commoditys[Convert.ToInt32(s.transform.parent.name.Split('_')[1])].RoleBuyTimes;
                            int maxBuyNum = shangPinVo.ServerBuyMaxNum - StoreData.commoditys[Convert.ToInt32(s.transform.parent.name.Split('_')[1])].TotalBuyTimes;
                            canBuyNum = Mathf.Min(roleCanBuyNum, maxBuyNum);
                            canBuyNum = Mathf.Max(0, canBuyNum);
                        }
                        int isBind = shangPinVo.BangDing;

                        TMTools.ShowTip(item2Icon, TipTypes.GoodsText, GoodsOwnerTypes.mallSale, priceUnitType, shangPinVo.Price, itemData, canBuyNum, true, isBind == 1);
                    };
                }
            }
            m_Table.Reposition();
        }

        /// <summary>
        /// Reads the role's balance for a currency, casting the value to int before converting it
        /// to MoneyTypes. BindYuanBao and every type not listed both read Gold.
        /// </summary>
        private long GetMoneyCount(long moneyType)
        {
            switch ((MoneyTypes)(int)moneyType)
            {
                case MoneyTypes.ZhanChangMoney:
                    return Global.Data.roleData.BattleMoney;
                case MoneyTypes.BaraveMoney:
                    return Global.Data.roleData.BraveMoney;
                case MoneyTypes.HunJing:
                    return Global.Data.roleData.HunJingMoney;
                case MoneyTypes.EquipPower:
                    return Global.Data.roleData.EquipPower;
                case MoneyTypes.GalaxyMoney:
                    return Global.Data.roleData.GalaxyMoney;
                case MoneyTypes.GalaxyCallMoney:
                    return Global.Data.roleData.GalaxyCallMoney;
                case MoneyTypes.ElementGuardMoney:
                    return Global.Data.roleData.ElementGuardMoney;
                default:
                    break;
            }
            switch ((MoneyTypes)(int)moneyType)
            {
                case MoneyTypes.TongQian:
                case MoneyTypes.YinLiang:
                    return Global.Data.roleData.Money1;
                case MoneyTypes.YuanBao:
                    return Global.Data.roleData.UserMoney;
                case MoneyTypes.BindYuanBao:
                    return Global.Data.roleData.Gold;
                case MoneyTypes.ZhanGong:
                    return Global.Data.roleData.BangGong;
                default:
                    return Global.Data.roleData.Gold;
            }
        }

        /// <summary>
        /// Chooses a builder by whether the tab refreshes. The no-refresh path reads GameStore's
        /// kuaFuStoreData list instead of shopItemDatas; the socket handler sets that list to the
        /// same response before InitStorePanel runs.
        /// </summary>
        void InitStoreListData(List<KFSecretStoreData> shopItemDatas, bool refresh)
        {
            if (refresh)
            {
                // 刷新
                InitStoreRefresh(shopItemDatas);
            }
            else
            {
                // 不刷新
                ShopInfoData baseMallVO = GameStore.instance.GetShopInfoData(GameStore.instance.storeData.nShopType);
                List<KFSecretStoreData> mallList = GameStore.instance.kuaFuStoreData.commoditys;

                InitStoreNORefresh(mallList);
            }
        }

        /// <summary>
        /// Always opens tab 1000, then plays the panel animation forward and repositions the bottom
        /// grid.
        /// </summary>
        void InitStoreType()
        {
            ClickStorType(1000);

            this.m_aTMPanel.GetComponent<UIPlayAnimation>().Play(true, false);
            m_Grid.Reposition();
        }

        /// <summary>
        /// 点击page签
        /// </summary>
        /// <param name="tab"></param>
        void ClickStorType(int tab)
        {
            // tabVo is set before the null check, so an unknown tab clears it and later offer
            // lists are not built. Otherwise this sets the NPC picture and effect, requests the
            // offer list and resets the scroll view.
            ShopInfoData info = GameStore.instance.GetShopInfoData(tab);
            tabVo = info;
            if (info == null)
            {
                return;
            }

            m_NPCTexture.URL = info.Picture;

            SetNpcEffect(info.Id);

            GameStore.instance.RequestKuaFuStoreDataList();

            m_StoreScrollView.ResetPosition();

            PublicTopUILogic currency = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
            if (currency != null && currency.isOpen())
            {
                // For Jifen, ZhanHunMoney and SpriteMoney the top bar gets CostType.None; any
                // other Cost is cast to CostType directly. Nothing changes if the top bar is not
                // open.
                if (info.Cost == (int)CostType.Jifen || info.Cost == (int)CostType.ZhanHunMoney || info.Cost == (int)CostType.SpriteMoney)
                {
                    currency.CostType = CostType.None;
                }
                else
                {
                    currency.CostType = (CostType)info.Cost;
                }
            }
        }

        /// <summary>
        /// Hides every child effect, then shows one by shop ID. 100 and 200 share
        /// ZuanShiShangCheng_effect and unknown IDs use JinBiShangCheng_effect. For 800 and 900 the
        /// effect is looked up under the refresh button's target instead of m_NPCEffect.
        /// </summary>
        private void SetNpcEffect(int ShangChengID)
        {
            for (int i = 0; i < m_NPCEffect.transform.childCount; i++)
            {
                m_NPCEffect.transform.GetChild(i).gameObject.SetActive(false);
            }


            switch (ShangChengID)
            {
                case 300:
                    m_NPCEffect.transform.FindChild("JinBiShangCheng_effect").gameObject.SetActive(true);
                    break;
                case 200:
                    m_NPCEffect.transform.FindChild("ZuanShiShangCheng_effect").gameObject.SetActive(true);
                    break;
                case 100:
                    m_NPCEffect.transform.FindChild("ZuanShiShangCheng_effect").gameObject.SetActive(true);
                    break;
                case 800:
                    {
                        m_RefreshBtn.target.transform.FindChild("YongZheShangCheng_effect").gameObject.SetActive(true);
                    }
                    break;
                case 600:
                    m_NPCEffect.transform.FindChild("ZhanMengShangCheng_effect").gameObject.SetActive(true);
                    break;
                case 900:
                    m_RefreshBtn.target.transform.FindChild("HunJingShangCheng_effect").gameObject.SetActive(true);
                    break;
                default:
                    m_NPCEffect.transform.FindChild("JinBiShangCheng_effect").gameObject.SetActive(true);
                    break;
            }
        }


        /// <summary>
        /// Applies a buy reply: the first StoreData entry with the same SalesID takes the new
        /// RoleBuyTimes and TotalBuyTimes, so later taps compute their limits from them.
        /// </summary>
        public void SetGoodsBuyNums(KFSecretStoreData goodsData)
        {
            //记录客户端商品限购量
            if (StoreData != null && StoreData.commoditys != null)
            {
                for (int i = 0; i < StoreData.commoditys.Count; i++)
                {
                    if (StoreData.commoditys[i].SalesID == goodsData.SalesID)
                    {
                        StoreData.commoditys[i].RoleBuyTimes = goodsData.RoleBuyTimes;
                        StoreData.commoditys[i].TotalBuyTimes = goodsData.TotalBuyTimes;
                        break;
                    }
                }
            }

            // The row is found by comparing the first part of each pooled row's name with the
            // PlacesID of GameStore's entry for the reply's NewMallID. Hidden rows are scanned
            // too, and only the first match is updated.
            KFSecretStoreData vo = GameStore.instance.GetKuaFuStoreDataByMallID(goodsData.NewMallID);
            ShopGoodsInfo shangPinVo = vo != null ? vo.goodsInfo : null;

            for (int i = 0; i < storeObjList.Count; i++)
            {
                if (shangPinVo != null
                    && vo != null
                    && int.Parse(this.storeObjList[i].name.Split('_')[0]) == vo.PlacesID)
                {
                    UILabel CanBuyNumValue = GetLabel("CanBuyNumValue", storeObjList[i]);
                    // Here the per-role remainder is not clamped at 0, and the label's visibility
                    // is left as the builder set it.
                    CanBuyNumValue.text = (shangPinVo.GouMaiNum - goodsData.RoleBuyTimes).ToString();

                    UILabel TotalNumValue = GetLabel("TotalNumValue", storeObjList[i]);
                    if (TotalNumValue != null)
                    {
                        int serverLeftCount = Mathf.Max(0, shangPinVo.ServerBuyMaxNum - goodsData.TotalBuyTimes);
                        TotalNumValue.text = Localization.Get("STR_SHANGPINZONGSHU6079") + serverLeftCount + "/" + shangPinVo.ServerBuyMaxNum;
                    }

                    GameObject ShouQing = GetGameObject("ShouQing", storeObjList[i]);

                    // Sold out when the server-wide remainder is 0 or less; ServerBuyMaxNum 20
                    // with TotalBuyTimes 20 shows the marker.
                    if (shangPinVo.ServerBuyMaxNum - goodsData.TotalBuyTimes <= 0)
                    {
                        ShouQing.SetActive(true);
                    }
                    else
                    {
                        ShouQing.SetActive(false);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// 初始化商城面板
        /// </summary>
        /// <param name="data"></param>
        public void InitStorePanel(RespondKFSecretStoreData data)
        {
            // The daily refresh-point label is hidden first and shown again only in the fixed-time
            // branch below.
            m_RefreshPointLable.gameObject.SetActive(false);
            // StoreData is replaced even when tabVo is null; the list itself is built only for a
            // known tab.
            StoreData = data;

            //刷新剩余时间缓存
            if (tabVo != null)
            {
                // RefreshTime times 1000 is used as a modulus against ticks divided by 10000,
                // which are milliseconds, so RefreshTime is treated as seconds. lastTime is the
                // time left to the next interval multiple counted from the week start. Example:
                // RefreshTime 3600 gives 3,600,000; 5,000,000 past the week start leaves
                // 1,400,000, so lastTime is 2,200,000. RefreshTime 0 gives 0.
                JianGeTime = tabVo.RefreshTime * 1000;
                ZhouYiTime = Global.MakeWeekStartTime(Global.GetCorrectDateTime()).Ticks / 10000;
                lastTime = tabVo.RefreshTime > 0
                    ? (tabVo.RefreshTime * 1000 - ((Global.GetCorrectLocalTime() - Global.MakeWeekStartTime(Global.GetCorrectDateTime()).Ticks / 10000) % (tabVo.RefreshTime * 1000)))
                    : 0;

                //是否隐藏计时和重刷obj
                if (tabVo.Style > 0)
                {
                    // A positive Style shows the StoreType object and hides all refresh widgets;
                    // otherwise the refresh widgets depend on the timing fields.
                    m_StoreType.SetActive(true);
                    m_RefreshObj.SetActive(false);
                    m_RefreshLabelObj.SetActive(false);
                }
                else
                {
                    m_StoreType.SetActive(false);
                    if (tabVo.RefreshTime > 0)
                    {
                        // An interval refresh shows the refresh button with its currency sprite
                        // and cost, plus the countdown group.
                        m_RefreshObj.SetActive(true);
                        m_RefreshLabelObj.SetActive(true);
                        m_RefreshCostType.spriteName = GetMoneyTypeSpriteName(tabVo.Cost);
                        m_RefreshCostType_Label.text = tabVo.RefreshCost.ToString();
                    }
                    else if(tabVo.RefreshCost>0&& string.IsNullOrEmpty(tabVo.RefreshTimePointStr)==false)
                    {
                        // A daily fixed-time refresh with a cost shows the time-point text and the
                        // refresh button, but not the countdown group.
                        m_RefreshPointLable.gameObject.SetActive(true);
                        m_RefreshPointLable.text = string.Format(Localization.Get("STR_MEIRISHUAXINYICI1287"),tabVo.RefreshTimePointStr);
                        m_RefreshObj.SetActive(true);
                        m_RefreshLabelObj.SetActive(false);
                        m_RefreshCostType.spriteName = GetMoneyTypeSpriteName(tabVo.Cost);
                        m_RefreshCostType_Label.text = tabVo.RefreshCost.ToString();
                    }
                    else 
                    {
                        // A tab with neither an interval nor a costed time point hides every
                        // refresh widget.
                        m_RefreshObj.SetActive(false);
                        m_RefreshLabelObj.SetActive(false);
                    }
                }
            }



            if (tabVo != null)
            {
                // The refresh builder runs when the tab has an interval or a daily time point,
                // even one without a cost; otherwise the simpler builder runs.
                InitStoreListData(data.commoditys, (tabVo.RefreshTime > 0 || !string.IsNullOrEmpty(tabVo.RefreshTimePointStr)) ? true : false);
            }
        }
    }
}
