/*
 * Shows a shop window that lists goods sent by the server and sends buy requests. Open makes sure
 * the Thearchy window is open, closes this one if it is already open, then loads the layout; after
 * a successful load InitializeComponent requests the shop list. InitData fills grid cells from the
 * reply, reusing existing grid children by position and cloning the m_StoreItem template for the
 * rest, then UpdateItemData and UpdateItemBuyTimes set up each cell. AddItemBuyTimes applies a
 * purchase result to the cell named by the goods id. dataManager and storeObjList are shared
 * state; Close clears both and sets them to null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using EventHandler = System.EventHandler;
using GameEngine = AldaRix.GameEngine;


public class ShenDianUILogic : SelroRel
{
    /// <summary>
    /// Names of the child objects that OnUILoadFinish looks up to fill the matching m_ fields.
    /// </summary>
    protected const  string n_HintLb = "HintLb"; 
    protected const  string n_StoreItem = "StoreItem";
    protected const  string n_NoAuctionText = "NoAuctionText";
    protected const  string n_BuyScrollView = "BuyScrollView";
    protected const  string n_AuctionGrid = "AuctionGrid";

    protected UILabel m_HintLb; 
    protected GameObject m_StoreItem;
    protected GameObject m_NoAuctionText;
    protected UIScrollView m_BuyScrollView;
    protected UIGrid m_AuctionGrid;

    /// <summary>
    /// Bought count per shop key: InitData replaces it with the server's map, and AddItemBuyTimes
    /// reads and overwrites single entries.
    /// </summary>
    private ShenDianDataManager dataManager = new ShenDianDataManager();
    /// <summary>
    /// Holds only cells cloned from m_StoreItem; grid children that already existed when the layout
    /// loaded are not added here.
    /// </summary>
    protected List<GameObject> storeObjList = new List<GameObject>();

    public ShenDianUILogic() { }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ShenDian;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        
        // If the Thearchy window is missing or closed, it is opened and then told ShowMain(false)
        // once it reports open; a window that is already open is left as it is.
        ThearchyUILogic ugu = GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Thearchy) as ThearchyUILogic;
        if(ugu == null || !ugu.isOpen())
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Thearchy, true);
            ugu = GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Thearchy) as ThearchyUILogic;
            if(ugu != null && ugu.isOpen())
            {
                ugu.ShowMain(false);
            }
        }
        
        // Reopening an open window runs Close first, so its coroutines stop and its state is
        // cleared before base.Open runs again.
        if (this.isOpen())
        {
            this.Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_SHENDIAN_PATH);

        OpenForm();
    }

    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }

        if (storeObjList != null)
        {
            storeObjList.Clear();
            storeObjList = null;
        }

        if (dataManager != null)
        {
            dataManager.Clear();
            dataManager = null;
        }

        // time stays 0 unless the panel is active and its tween is marked open; a nonzero tween
        // length, say 0.3, delays base.Close by 0.3 seconds, otherwise the window closes at once.
        float time = 0;
        if(aTmUIPanel != null && aTmUIPanel.isActiveAndEnabled)
        {
            AutomaticResetTweenToBeginning tween = aTmUIPanel.GetComponent<AutomaticResetTweenToBeginning>();
            if (null != tween && tween.IsOpenTween)
            {
                time = tween.PlayCloseTween();
            }
        }

        if (time > 0)
        {
            UIHelper.DelayInvoke(time, (s, e) =>
            {
                base.Close();
            });
        }
        else
        {
            base.Close();
        }
    }

    /// <summary>
    /// A failed load closes the window; the shop list request is sent only after a successful load.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }
        // 请求神殿商店物品
        GameInstance.Game.SpriteGetShenDianShopList();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        this.m_HintLb = this.GetLabel(n_HintLb);
        this.m_StoreItem = this.GetGameObject(n_StoreItem);
        this.m_NoAuctionText = this.GetGameObject(n_NoAuctionText);
        this.m_BuyScrollView = this.GetUIScrollView(n_BuyScrollView);
        this.m_AuctionGrid = this.GetGrid(n_AuctionGrid);

        // The hint's parent object is hidden when the localized text is empty, and shown with the
        // text otherwise.
        string hint = Localization.Get("STR_SHENDIAN_HINT");

        if (string.IsNullOrEmpty(hint))
        {
            m_HintLb.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            m_HintLb.transform.parent.gameObject.SetActive(true);
            this.m_HintLb.text = hint;
        }
    }

    /// <summary>
    /// A null reply or a null goods list is handled as an empty list, which hides all cloned cells
    /// and shows m_NoAuctionText.
    /// </summary>
    public void InitData(MsgGodTreasureShopRsp items)
    {
        if (null == items)
        {
            items = new MsgGodTreasureShopRsp();
        }

        if (null == items.m_goodsList)
        {
            items.m_goodsList = new List<GodTreasureShopItem>();
        }

        dataManager.Copy(items.m_goodsTimesDic);

        // 先将物品列表设为不可见状态
        for (int i = 0; i < storeObjList.Count; i++)
        {
            // Only cloned cells are hidden here; grid children that existed before keep their
            // state until an item reuses them.
            storeObjList[i].gameObject.SetActive(false);
        }

        // Counted before any cloning, so an item whose index is below nLen reuses the existing
        // child at that index and later items get a new clone; with 3 children and 5 items, items
        // 0 to 2 reuse children and items 3 and 4 are cloned.
        int nLen = m_AuctionGrid.transform.childCount;

        // 读取物品信息
        List<GodTreasureShopItem>.Enumerator find = items.m_goodsList.GetEnumerator();
        // Advances for every entry, null ones too, so positions keep matching the server's list
        // and m_NoAuctionText depends on the list length.
        int itemIndex = 0;

        while (find.MoveNext())
        {
            GodTreasureShopItem item = find.Current;
            if (item != null)
            {
                string shuXing = string.Empty;
                string[] shuXingGroup;
                // A Goods value containing '|' holds one entry per occupation, picked by the
                // role's Occupation index: "101|102|103" with Occupation 1 gives "102".
                if (item.Goods.Contains("|"))
                {
                    shuXingGroup = item.Goods.Split('|');
                    shuXing = shuXingGroup[Global.Data.roleData.Occupation];
                }
                else
                {
                    shuXing = item.Goods;
                }

                // Overwriting Goods leaves a single value, which UpdateItemData parses as the
                // goods id.
                item.Goods = shuXing;

                GameObject grid = null;
                if (itemIndex < nLen)
                {
                    grid = m_AuctionGrid.transform.GetChild(itemIndex).gameObject;
                }
                else
                {
                    grid = NGUITools.AddChild(m_AuctionGrid.gameObject, m_StoreItem);
                    storeObjList.Add(grid);
                }

                if (grid != null)
                {
                    if (!grid.activeSelf)
                    {
                        grid.SetActive(true);
                    }

                    // AddItemBuyTimes finds a cell by parsing this name back to a goods id.
                    grid.name = shuXing;

                    // The times map is keyed by 1-based position, so the item at index 0 reads key
                    // 1; a missing map or key counts as 0 bought.
                    int buyTimes = items.m_goodsTimesDic != null &&
                                   items.m_goodsTimesDic.ContainsKey(itemIndex + 1)
                        ? items.m_goodsTimesDic[itemIndex + 1]
                        : 0;

                    // UpdateItemData resets the count display to 0 bought, so the real count must
                    // be applied after it.
                    UpdateItemData(grid, item);
                    UpdateItemBuyTimes(grid, buyTimes, item.BuyNum);
                }
            }

            ++itemIndex;
        }

        m_NoAuctionText.SetActive(itemIndex <= 0);
        // Lays out the newly shown cells, then scrolls the list back to its start.
        m_AuctionGrid.Reposition();
        m_BuyScrollView.ResetPosition();
    }

    /// <summary>
    /// Returns the first inactive cloned cell after activating it; if none is inactive, it clones
    /// m_StoreItem into the grid and records the new cell.
    /// </summary>
    protected GameObject StoreItemPool()
    {
        GameObject newItem = null;
        for (int i = 0; i < storeObjList.Count; i++)
        {
            if (!storeObjList[i].activeSelf)
            {
                storeObjList[i].SetActive(true);
                return storeObjList[i];
            }
        }

        newItem = NGUITools.AddChild(m_AuctionGrid.gameObject, m_StoreItem);
        newItem.SetActive(true);
        storeObjList.Add(newItem);

        return newItem;
    }

    /// <summary>
    /// Hides the four pet markers, then shows at most one status. For PetSpirit goods the id
    /// becomes a pet id, and a pet that is not yet activated shows its fragment count as cur/max,
    /// such as 3/10.
    /// </summary>
    protected void setJingLingXiangGuan(GameObject obj, int goodsId)
    {
        GoodVO goods = ConfigVO<GoodVO>.Instance.GetData(goodsId);
        GameObject jingLing = GetGameObject("JingLing", obj);
        jingLing.transform.FindChild("ShangZhen").gameObject.SetActive(false);
        jingLing.transform.FindChild("YongYou").gameObject.SetActive(false);
        jingLing.transform.FindChild("JiBan").gameObject.SetActive(false);
        jingLing.transform.FindChild("HasSuiPian").gameObject.SetActive(false);

        if (goods.Categoriy == (int) GoodsCategory.PetSpirit)
        {
            goodsId = PetStarVO.GetPetIDByGoodID(goodsId);
            if (!PetDataController.IsAvivate(Global.Data.allPet, goodsId))
            {
                jingLing.transform.FindChild("HasSuiPian").gameObject.SetActive(true);
                int cur = 0;
                int max = 0;
                int need = 0;
                PetDataController.GetPetSuiPian(goodsId, out cur, out need, out max);
                jingLing.transform.FindChild("HasSuiPian").GetComponent<UILabel>().text = cur + "/" + max;
            }
        }


        // Checked in the order ShangZhen, JiBan, YongYou, so only the first true check shows its
        // marker; for PetSpirit goods these checks use the converted pet id.
        if (PetDataController.IsEquipPet(goodsId) != null)
        {
            jingLing.transform.FindChild("ShangZhen").gameObject.SetActive(true);
        }
        else if (PetDataController.IsExistsJiBan(goodsId))
        {
            jingLing.transform.FindChild("JiBan").gameObject.SetActive(true);
        }
        else if (PetDataController.IsAvivate(Global.Data.allPet, goodsId))
        {
            jingLing.transform.FindChild("YongYou").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The first switch returns role fields for the listed currencies. Every other type goes
    /// through the second switch, where TongQian and YinLiang share Money1 and any unlisted type
    /// returns Gold.
    /// </summary>
    protected long GetMoneyCount(long moneyType)
    {
        MoneyTypes costType = (MoneyTypes)moneyType;
        switch (costType)
        {
            case MoneyTypes.ZhanChangMoney:
                return Global.Data.roleData.BattleMoney;
            case MoneyTypes.BaraveMoney:
                return Global.Data.roleData.BraveMoney;
            case MoneyTypes.HunJing:
                return Global.Data.roleData.HunJingMoney;
            case MoneyTypes.GodTreasureKey:
                return Global.Data.roleData.ThearchyKey;
            case MoneyTypes.GodTreasureElite:
                return Global.Data.roleData.ThearchyElite;
            case MoneyTypes.EquipPower:
                return Global.Data.roleData.EquipPower;
            case MoneyTypes.GalaxyMoney:
                return Global.Data.roleData.GalaxyMoney;
            case MoneyTypes.GalaxyCallMoney:
                return Global.Data.roleData.GalaxyCallMoney;
            case MoneyTypes.ElementGuardMoney:
                return Global.Data.roleData.ElementGuardMoney;
        }

        switch (costType)
        {
            case MoneyTypes.TongQian:        //铜钱
            case MoneyTypes.YinLiang:        //银两
                {
                    return Global.Data.roleData.Money1;
                }
            case MoneyTypes.YuanBao:         //元宝
                {
                    return Global.Data.roleData.UserMoney;
                }
            case MoneyTypes.BindYuanBao:     //绑定元宝
                {
                    return Global.Data.roleData.Gold;
                }
            case MoneyTypes.ZhanGong:        //战贡
                {
                    return Global.Data.roleData.BangGong;
                }
            default:
                {
                    return Global.Data.roleData.Gold;
                }
        }
    }

    #region 购买
    /// <summary>
    /// Shows the network waiting indicator, then sends the shop entry ID and the quantity to the
    /// server.
    /// </summary>
    void BuyGoodsFun(int Id, int num)
    {
        Super.ShowNetWaiting(null, false);
        GameInstance.Game.SpriteGetShenDianItem(Id, num);
    }

    protected void UpdateItemData(GameObject obj, GodTreasureShopItem itemData)
    {
        if (null != itemData)
        {
            UILabel NameLabel = this.GetLabel("NameLabel", obj);

            // 强化和购买次数：物品id,购买次数
            int id = 0;
            // A Goods value that is not a whole number leaves id at 0.
            int.TryParse(itemData.Goods, out id);

            StringBuilderTool strBuf = StringBuilderTool.Instance;
            // The builder is a shared instance, so it is cleared before building "id,BuyNum" and
            // again after parsing.
            strBuf.Clear();
            strBuf.Append(id.ToString());
            strBuf.Append(",");
            strBuf.Append(itemData.BuyNum.ToString());

            GoodsData goodsData = GoodsManager.Parse(strBuf.ToString(), false);

            strBuf.Clear();

            GoodVO goodsConfig = ConfigVO<GoodVO>.Instance.GetData(id);

            setJingLingXiangGuan(obj, id);

            UISprite pingzhikuang = GetSprite("PingZhiColorPic", obj);

            // Frame, title and color are set only when the config exists; otherwise a reused cell
            // keeps what it showed before.
            if (goodsConfig != null)
            {
                pingzhikuang.spriteName =
                    GameStoreBaseUILogic.GetPingZhiKuangObjName(goodsConfig.GoodsQuality);

                NameLabel.text = goodsConfig.Title;

                NameLabel.color =
                    GameStoreBaseUILogic.GetColorFromQuality(goodsConfig.GoodsQuality);
            }

            GameObject tiaoJian = GetGameObject("TiaoJian", obj);
            UISprite Bgs = GetSprite("CostType", obj);

            GameObject yiJiHuo = GetGameObject("YiJiHuo", obj);

            // YiJiHuo shows when IsActiveSkill is true for the id, or when the goods maps to a
            // skill and at least one is owned.
            bool _skilled = false;

            if (SkillActVO.GetSkillIDByGoods(id) != 0)
            {
                if (GoodsManager.GetTotalGoodsCountByID(id) > 0)
                    _skilled = true;
            }

            yiJiHuo.SetActive(SkillActVO.IsActiveSkill(id) ? true : _skilled);
            // Starts the count display at 0 bought; InitData then applies the real count.
            UpdateItemBuyTimes(obj, 0, itemData.BuyNum);

            GameObject daZhe = GetGameObject("DaZhe", obj);
            daZhe.SetActive(false);

            // Every item is priced in GodTreasureElite, with NeedShenXi as the unit price.
            MoneyTypes moneytype = MoneyTypes.GodTreasureElite;

            bool _open = false;

            // When the item's level is above the player's, the cell shows TiaoJian with the
            // required level and hides the price. Otherwise the price shows, and its label turns
            // red without a gradient when the balance is below one unit, such as 30 held against a
            // price of 50.
            if (goodsConfig != null && goodsConfig.ToLevel > Global.Data.roleData.Level)
            {
                tiaoJian.SetActive(true);

                tiaoJian.GetComponentInChildren<UILabel>().text =
                    string.Format(Localization.Get("STR_XUYAOCAIKESHIYONG361"),
                        AldaRix.GameEngine.Logic.Global.SetLevel(goodsConfig.ToLevel));

                Bgs.gameObject.SetActive(false);
            }
            else
            {
                tiaoJian.SetActive(false);
                Bgs.gameObject.SetActive(true);

                Bgs.spriteName = UIHelper.GetCurrencyAtlasSpriteName((int) moneytype);

                if (GetMoneyCount((int) moneytype) < itemData.NeedShenXi)
                {
                    Bgs.GetComponentInChildren<UILabel>().color = new Color(255, 0, 0);
                    Bgs.GetComponentInChildren<UILabel>().applyGradient = false;
                }
                else
                {
                    Bgs.GetComponentInChildren<UILabel>().color = new Color(255, 255, 255);
                    Bgs.GetComponentInChildren<UILabel>().applyGradient = true;
                }

                Bgs.GetComponentInChildren<UILabel>().text = itemData.NeedShenXi.ToString();
            }


            GoodsIcon item = obj.GetComponentInChildren<GoodsIcon>();
            if (item != null)
            {
                // The old image is released and replaced by a new GoodsData carrying only the id
                // and an identified flag, drawn at 82 by 82.
                item.GoodImg.ReleaseImage();
                GoodsData gd = new GoodsData();
                gd.GoodsID = id;
                gd.nIdentified = 1;
                item.goodsData = gd;
                item.GoodImg.Width = 82;
                item.GoodImg.Height = 82;

                // Handles a quantity picked for IDType 8 with a positive ID. When ThearchyElite is
                // below price times quantity, such as 50 times 3 = 150, a guide window for the
                // ZhongShenJinDuIcon item opens; the buy request is sent in both cases.
                item.DPSelectedItem = delegate(object s, DPSelectedItemEventArgs ev)
                {
                    if (ev.IDType == 8 && ev.ID > 0)
                    {
                        if (Global.Data.roleData.ThearchyElite < itemData.NeedShenXi*ev.GetThingOpt)
                        {
                            int iconID = ConfigThearchyParam.GetSystemParamIntNumByName("ZhongShenJinDuIcon");
                            Super.ShowGuideWindow(iconID);
                        }

                        BuyGoodsFun(itemData.ID, ev.GetThingOpt);
                    }
                };

                item.OnMouseButtonUp = delegate(GameObject s)
                {
                    GoodsPriceUnitTypes moneytype2 = GoodsPriceUnitTypes.None;
                    moneytype2 = GameStoreBaseUILogic.GetGoodsPriceUnitTypes((int) moneytype);

                    // The cap is the remaining count on the cell's label when the item has a
                    // limit, otherwise 999; a label that fails to parse gives 0.
                    UILabel labelCanBuyNum = GetLabel("CanBuyNumValue", obj);
                    int maxCanBuy = 999; // 购买数量
                    if (itemData.BuyNum > 0)
                    {
                        Int32.TryParse(labelCanBuyNum.text, out maxCanBuy);
                    }

                    if (_open)
                    {
                        Super.HintMainText(Localization.Get("STR_ZHANMENGDENGJIBUZU6076"), 0,
                            MainHintLogic.HintIconType.Goods);
                        return;
                    }

                    // A cap of 0 or less shows a hint instead of the purchase tip.
                    if (maxCanBuy <= 0)
                    {
                        Super.HintMainText(Localization.Get("STR_GAIWUPINYISHOUWAN6077"), 0,
                            MainHintLogic.HintIconType.Goods);
                    }
                    else
                    {
                        bool _bool = false;

                        // Opens the purchase tip with the currency, the unit price, the goods data
                        // and the cap as the maximum quantity.
                        TMTools.ShowTip(item, TipTypes.GoodsText, GoodsOwnerTypes.mallSale,
                            moneytype2, itemData.NeedShenXi, gd, maxCanBuy, true, _bool);
                    }
                };
            }

            
        }

    }

    /// <summary>
    /// A totalTimes of 0 or less hides both the remaining count and ShouQing. Otherwise the label
    /// shows totalTimes minus buyTimes, and ShouQing shows only at exactly 0: 5 and 2 give "3",
    /// while 5 and 5 give "0" with ShouQing.
    /// </summary>
    protected void UpdateItemBuyTimes(GameObject obj, int buyTimes, int totalTimes)
    {
        UILabel labelCanBuyNum = GetLabel("CanBuyNumValue", obj);
        GameObject shouQing = GetGameObject("ShouQing", obj);
        if (totalTimes <= 0)
        {
            labelCanBuyNum.gameObject.SetActive(false);
            shouQing.SetActive(false);
        }
        else
        {
            int iCanBuyTimes = 0;
            labelCanBuyNum.gameObject.SetActive(true);
            labelCanBuyNum.text = (totalTimes - buyTimes).ToString();

            iCanBuyTimes = totalTimes - buyTimes;
            if (iCanBuyTimes == 0)
            {
                shouQing.SetActive(true);
            }
            else
            {
                shouQing.SetActive(false);
            }
        }
    }
    #endregion

    /// <summary>
    /// Clears PlayZone's pending award tips first, so the window opens with just this entry: the
    /// goods id, the count and Binding 1.
    /// </summary>
    private void AddAwardTips(int id, int times)
    {
        NotifyMsgWithGoodsData datas = new NotifyMsgWithGoodsData();

        if (null == datas.goodsDataList)
        {
            datas.goodsDataList = new List<GoodsData>();
        }

        PlayZone.GetInstance().AwardTipsDatas.Clear();

        GoodsData data = new GoodsData();
        data.GoodsID = id;
        data.GCount = times;
        data.Binding = 1;
        datas.goodsDataList.Add(data);

        PlayZone.GetInstance().AwardTipsDatas.Add(datas);
        PlayZone.GetInstance().OpenAwardTipsWindow();
    }

    /// <summary>
    /// buyTimes is the new total for key and overwrites the stored value. The tip shows the rise
    /// from the old total, so 2 before and 3 now gives 1. The first grid child whose name parses to
    /// gid gets its remaining count refreshed, with max as the limit.
    /// </summary>
    public void AddItemBuyTimes(int key, int buyTimes, int max, int gid)
    {
        int nCurTimes = dataManager.GetBuyTimes(key);
        dataManager.AddTimes(key, buyTimes);

        int nShopID = 0;
        bool bFind = false;

        if (m_AuctionGrid != null && m_AuctionGrid.transform.childCount > 0)
        {
            for (int iCount = 0; iCount < m_AuctionGrid.transform.childCount; iCount++)
            {
                if (int.TryParse(m_AuctionGrid.transform.GetChild(iCount).name, out nShopID))
                {
                    if (nShopID == gid)
                    {
                        bFind = true;

                        AddAwardTips(gid, buyTimes - nCurTimes);

                        UpdateItemBuyTimes(storeObjList[iCount], dataManager.GetBuyTimes(key), max);
                        break;
                    }
                }
            }
        }

        // 判断服务器位置和本地是否符合
        if (!bFind)
        {
            // Reached when no cell name matches gid; the error text includes the key.
            MUDebug.LogError(new string[] {"服务器发的物品不存在key=" + key});
        }
    }
}
