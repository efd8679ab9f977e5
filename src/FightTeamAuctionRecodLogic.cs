/*
 * Shows the guild auction record window and lets the player switch between the guild's finished
 * auctions and the role's own bids with two toggles. Checking a toggle calls showRecord, which
 * sets the title and the five column headers and sends the matching query to the server. The reply
 * observers registered in RegisterSocketEvent deserialize each reply into a list and pass it to
 * setFightTeamAllData or setMyAllData. Both fill methods move the current rows into a reuse pool,
 * take rows from the pool or clone the prefab, fill each row, and then lay out the grid and reset
 * the scroll view. Close drops the pool and the cached component references, so
 * InitializeComponent has to fetch the components again before the window is reused.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 帮会拍卖记录
/// </summary>
public class FightTeamAuctionRecodLogic : SelroRel 
{
    /// <summary>
    /// The guild's auction record and the role's bids (lists of their rows) reach the open window.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        // The parent's registrations run first, so the observers added below are in addition to
        // them and do not replace them.
        base.RegisterSocketEvent();
        // The whole payload, from offset 0 to its full length, is decoded as one list, so each
        // reply replaces every row in the grid rather than appending to it.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_BANGHUI_PAIMAI_QUERY_RECORD, e => setFightTeamAllData(DataHelperEx.BytesToObject<List<FightTeamAuctionRecordItemInforData>>(e.bytesData, 0, e.bytesData.Length)));
        // Both replies draw into the same grid and do not check recordType, so whichever reply
        // arrives last decides which rows are shown.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_BANGHUI_PAIMAI_QUERY_MY_RECORD, e => setMyAllData(DataHelperEx.BytesToObject<List<MyAuctionRecordItemInforData>>(e.bytesData, 0, e.bytesData.Length)));
    }

    #region UI 组建名
    /// <summary>预制item(拍卖记录)</summary>
	private const string n_RecordItemPrefab = "RecordItem";
    /// <summary>关闭按钮名称 </summary>
    private const string n_BtnClose = "BtnClose";
    /// <summary>关闭遮罩 </summary>
    private const string n_Mask = "mask";
    /// <summary>name: 拍卖记录列表 </summary>
    private const string n_RecordRankGrid = "RecordRankGrid";
    /// <summary> 排行物品icon父容器节点名字 </summary>
    private const string n_ItemGoodIconParent = "GoodIconParent";
    /// <summary> 无拍卖记录 提示</summary>
    private const string n_NoRecordText = "NoRecordText";
    /// <summary> 无拍卖记录 背景底图 </summary>
    private const string n_NoRecordBg = "NoRecordBg";
    /// <summary>战盟拍卖记录 </summary>
    protected const string n_btnFighteTeamRecord = "btnFightTeamRecord";
    /// <summary>个人竞拍记录</summary>
    protected const string n_btnCurrentPlayer = "btnCurrentPlayerRecord";
    /// <summary>左侧标题</summary>
    protected const string n_LblTitle = "LblTitle";
    /// <summary>五个label ： 物品，名称，交易时间，交易人员（我的竞价），成交价格（当前价格） </summary>
    protected const string n_listItemKey = "itemkey|namekey|auctionTimeKey|auctionHeroNameKey|pricekey";
    /// <summary> 拍卖记录 </summary>
    private const byte RECORD_TYPE_FIGHT_TEAM = 0x01;
    /// <summary> 个人竞拍记录 </summary>
    private const byte RECORD_TYPE_CURRENT_PLAYER = 0x02;   
    #endregion

    #region 成员
    /// <summary> 预制记录item </summary>
    private GameObject rankItemPrefab = null;
    /// <summary> 关闭遮罩 </summary>
    private GameObject goMask = null;
    /// <summary> 无拍卖记录 提示</summary>
    private GameObject goNoRecordText=null;
    /// <summary> 无拍卖记录 背景底图 </summary>
    private GameObject goNoRecordBg=null;
    /// <summary> 拍卖记录 列表 </summary>
    private UIGrid gridRocerd = null;
    /// <summary> 关闭按钮  </summary>
    private TMButton butClose = null;
	/// <summary>战盟拍卖记录 个人竞拍记录</summary>
    protected UIToggle m_btnFightTeamRerord,m_btnCurrentPlayerRecord;
    /// <summary>左侧标题</summary>
    private UILabel labelTitle;
    /// <summary>五个label ： 物品，名称，交易时间，交易人员（我的竞价），成交价格（当前价格） </summary>
    private UILabel[] labelListItemkey = null;
    /// <summary> 我的价格显示label </summary>
    private GameObject goMyPrice;
    /// <summary> 滚动容器 </summary>
    private UIScrollView scrollView = null;
    /// <summary> 保存当前显示的记录类型 </summary>
    private byte recordType;
    /// <summary>  拍卖记录item 缓存池  </summary>
    private List<GameObject> listCachePoolRecordGo = null;

    #endregion

    #region 常规override方法
    /// <summary> UI窗口层级 </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary> UI 资源路径名称 </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FightTeamAuctionRecordUI;
    }

    /// <summary> UI对象创建时 </summary>
    public override void Open()
    {
        // This is cleared before base.Open runs, which marks the window as not full screen.
        m_bIsFullScreenUI = false;
        // Opening a window that is already open runs Close first. Close empties the pool and nulls
        // the cached components, so the load below starts from a clean state.
        if (isOpen())
        {
            Close();
        }
        base.Open();        
        LoadUIByPath(UIConst.UI_FightTeamAuctionRecordUI_PATH); //UI资源完整路径
        OpenForm(); 
    }

    /// <summary> 初始化UI组建 </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (bSuccess == false)
        {
            Close();
            return;
        }

        rankItemPrefab = GetGameObject(n_RecordItemPrefab); //拍卖记录预制item  
        butClose = GetTMButton(n_BtnClose); //关闭按钮
        goMask = GetGameObject(n_Mask); //关闭遮罩按钮
        goNoRecordText = GetGameObject(n_NoRecordText);
        goNoRecordBg = GetGameObject(n_NoRecordBg);

        GoodsIcon goodsIcon = GetGoodsIcon(null);
        goodsIcon.SetIconParent(rankItemPrefab.transform.FindChild(n_ItemGoodIconParent));

        gridRocerd = GetGrid(n_RecordRankGrid); //拍卖记录列表格子
        Transform parentT = gridRocerd.transform.parent;
        if (parentT != null)
        {
            scrollView = parentT.GetComponent<UIScrollView>();
        }

        //关闭遮罩事件
        UIEventListener.Get(goMask).onClick = runOnCloseEvent;

        //关闭按钮点击事件
        butClose.MouseLeftButtonUp = runOnCloseEvent;
        labelTitle = GetLabel(n_LblTitle);
        string[] listkeys = n_listItemKey.Split('|');
        this.labelListItemkey = new UILabel[listkeys.Length];
        for (int i = 0; i < labelListItemkey.Length; i++)
        {
            labelListItemkey[i] = GetLabel(listkeys[i]);
        }

        this.m_btnFightTeamRerord = GetToggle(n_btnFighteTeamRecord);
        this.m_btnCurrentPlayerRecord = GetToggle(n_btnCurrentPlayer);
        EventDelegate.Add(this.m_btnFightTeamRerord.onChange, this.OnFIghtTeamRecordToggleValueChange);
        EventDelegate.Add(this.m_btnCurrentPlayerRecord.onChange, this.OnCurrentPlayerRecordToggleValueChange);
    }

    //拍卖记录
    private void OnFIghtTeamRecordToggleValueChange()
    {
        // UIToggle's onChange fires when the value turns off as well as when it turns on. Acting
        // only on true stops the toggle that is being cleared from sending a query of its own.
        if (this.m_btnFightTeamRerord.value)
        {
            this.showRecord(RECORD_TYPE_FIGHT_TEAM);
        }
    }

    //个人竞拍记录
    private void OnCurrentPlayerRecordToggleValueChange()
    {
        // Uses the same guard as the guild tab, so only the checked state sends the personal-bid
        // query.
        if (this.m_btnCurrentPlayerRecord.value)
        {
            this.showRecord(RECORD_TYPE_CURRENT_PLAYER);
        }  
    }
    //关闭遮罩or关闭按钮
    private void runOnCloseEvent(GameObject go)
    {
        // The mask click and the close button both close the window through this handler.
        Close();
    }
    #endregion

    #region UI界面初始化
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Setting the value raises the toggle's onChange, so the window opens on the guild tab and
        // sends the guild query with no separate call.
        this.m_btnFightTeamRerord.value = true;
    }
    #endregion

    #region  显示信息

    /// <summary> 显示item  </summary>
    private void showRecord(byte recordType)  
    {
        this.recordType = recordType;
        string[] tips = null;

        // Each case sets the title, builds five header texts in the order of n_listItemKey, and
        // sends its query with an empty string payload. The first three headers are item, name and
        // time; the last two are buyer and final price for the guild tab, or my bid and current
        // price for the personal tab.
        switch (recordType)
        {
            //拍卖记录
            case RECORD_TYPE_FIGHT_TEAM: 
                this.labelTitle.text = Localization.Get("STR_PAIMAIJILU385");                        
                tips = new string[] { Localization.Get("STR_WUPIN391"), Localization.Get("STR_MINGCHENG392"), Localization.Get("STR_JIAOYISHIJIAN393"), Localization.Get("STR_JIAOYIRENYUAN394"), Localization.Get("STR_CHENGJIAOJIA395") };                        
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_PAIMAI_QUERY_RECORD, string.Empty);
                break;

				
			//个人竞拍记录
            case RECORD_TYPE_CURRENT_PLAYER: 
                this.labelTitle.text = Localization.Get("STR_WODEJINGPAI386");                    
                tips = new string[] { Localization.Get("STR_WUPIN391"), Localization.Get("STR_MINGCHENG392"), Localization.Get("STR_JIAOYISHIJIAN393"), Localization.Get("STR_WODEJINGJIA5759"), Localization.Get("STR_DANGQIANJINGJIA404") };                 
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_PAIMAI_QUERY_MY_RECORD, string.Empty);
                break;


        }
        // The headers are copied one to one only when the case built exactly as many texts as
        // there are header labels, for example five split keys and five tips. Any other recordType
        // leaves tips null, and that case or a count mismatch sets every header to the
        // STR_WEIZHI1987 text.
        if (tips != null && tips.Length == labelListItemkey.Length)
        {

            for (int i = 0; i < labelListItemkey.Length; i++)
            {
                labelListItemkey[i].text = tips[i];
            }
        }
        else
        {
            for (int i = 0; i < labelListItemkey.Length; i++)
            {
                labelListItemkey[i].text = Localization.Get("STR_WEIZHI1987");
            }
        }
    }

    /// <summary> 填充所有战盟拍卖record信息 </summary>
    /// <param name="data"></param>
    public void setFightTeamAllData(List<FightTeamAuctionRecordItemInforData> data)  
    {
        //已存在的记录要清除掉 防止多次填充
        if (gridRocerd != null && gridRocerd.transform.childCount > 0)
        {
            // AddCachePoolRecordGo reparents each child out of the grid, so childCount drops by
            // one on every pass and GetChild(0) always reaches the next row. The loop depends on
            // that reparenting to finish.
            while (gridRocerd.transform.childCount > 0)
            {
                //删除掉原有列表中的每个子节点对象
                AddCachePoolRecordGo(gridRocerd.transform.GetChild(0).gameObject);
            }
        }

        // For a null or empty list, any TweenAlpha on the background and on the text restarts from
        // its beginning, and the no-record message is shown. The grid stays empty because it was
        // just cleared.
        if (data == null || data.Count <= 0)
        {
            TweenAlpha _tween = goNoRecordBg.GetComponent<TweenAlpha>();
            if (_tween != null)
            {
                _tween.ResetToBeginning();
                _tween.PlayForward();
            }

            TweenAlpha _tweenNoText = goNoRecordText.GetComponent<TweenAlpha>();
            if (_tweenNoText != null)
            {
                _tweenNoText.ResetToBeginning();
                _tweenNoText.PlayForward();
            }

            goNoRecordText.GetComponent<UILabel>().text = Localization.Get("STR_ZANWUPAIMAIJILU396");
            goNoRecordText.SetActive(true);
            goNoRecordBg.SetActive(true);
        }
        else
        {
            // With data present, the placeholder is hidden before any rows are added.
            goNoRecordText.SetActive(false);
            goNoRecordBg.SetActive(false);

            if (gridRocerd != null)
            {
                // Rows are added in the order the server sent them, and the index i drives the
                // alternating row background.
                for (int i = 0; i < data.Count; i++)
                {
                    GameObject goGridParent = gridRocerd.gameObject;
                    // Reused rows come from the end of the pool; when the pool is empty, a new
                    // inactive clone of the prefab is made.
                    GameObject goItem = this.getCachePoolRecordGo();
                    if (goItem != null && goGridParent != null)
                    {
                        Transform tt = goItem.transform;
                        // The pool parks rows at (2000,-2000,0) under a different parent, so the
                        // row's local position, rotation and scale are reset and the grid's layer
                        // is copied before the grid lays it out.
                        tt.parent = goGridParent.transform;
                        tt.localPosition = Vector3.zero;
                        tt.localRotation = Quaternion.identity;
                        tt.localScale = Vector3.one;
                        goItem.layer = goGridParent.layer;
                    }
                    goItem.SetActive(true);
                    this.updateFightTeamItemInfor(goItem, data[i],i);
                }
            }
        }
        if (gridRocerd != null)
        {
            // Reposition arranges the rows only after all of them have been added. ResetPosition
            // then moves the scroll view back to its start, so a new list does not open at the old
            // scroll offset.
            gridRocerd.Reposition();
        }
        if (scrollView != null)
        {
            scrollView.ResetPosition();
        }
    }

    /// <summary> 从缓存池获取  </summary>
    /// <returns></returns>
    private GameObject getCachePoolRecordGo()
    {
        // The pool is created on first use because Close sets it to null.
        if (listCachePoolRecordGo == null)
        {
            listCachePoolRecordGo = new List<GameObject>();
        }
        GameObject result = null;
        if (listCachePoolRecordGo.Count > 0)
        {
            // The last entry is taken, so removing it does not shift the rest of the list.
            int index = listCachePoolRecordGo.Count - 1;
            result = listCachePoolRecordGo[index];
            //取出一个移除
            listCachePoolRecordGo.RemoveAt(index);
        }
        else
        {
            // A fresh clone starts inactive, and the fill loops activate it only after it has been
            // parented into the grid.
            result = GameObject.Instantiate(this.rankItemPrefab) as GameObject;
            result.SetActive(false);
        }
        return result;
    }

    /// <summary> 添加到缓存池  </summary>
    public void AddCachePoolRecordGo(GameObject go)
    {
        if (go == null)
        {
            return;
        }

        if (listCachePoolRecordGo == null)
        {
            listCachePoolRecordGo = new List<GameObject>();
        }

        // The row is parked inactive under the scroll view's parent at (2000,-2000,0). This also
        // removes it from the grid's children, which the clearing loops in both fill methods rely
        // on to end.
        go.SetActive(false);
        go.transform.parent = this.scrollView.transform.parent;
        go.transform.localPosition = new Vector3(2000, -2000, 0);
        listCachePoolRecordGo.Add(go);
    }


    /// <summary>填充战盟拍卖单个 </summary>
    /// <param name="goItem">战盟拍卖record Item</param>
    /// <param name="data">单个record 信息</param>
    private void updateFightTeamItemInfor(GameObject goItem, FightTeamAuctionRecordItemInforData data, int index)
    {
        if (goItem == null || data == null) { return; }
        //物品icon
        GoodsData itemGoodsData = GoodsManager.GetDummyGoodsData(data.GoodsStr);
        // Everything below runs only when GetDummyGoodsData returns data; otherwise the row is
        // left as it is.
        if (itemGoodsData != null)
        {
            GameObject goGoodsIconParent = GetGameObject(n_ItemGoodIconParent, goItem);

            GoodsIcon icon = goGoodsIconParent.GetComponentInChildren<GoodsIcon>();
            // The tip handler captures this row's goods data, and it is reassigned on every fill
            // so that a reused row opens the tip for its current item.
            icon.goodsData = itemGoodsData;
            icon.OnMouseButtonUp = (ev) =>
            {
                TMTools.ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, itemGoodsData, true, null, true, true);
            };

            //背景蓝红色间隔
            bool isShowBlue = index % 2 == 0;
            // Even indexes show BgBlue and odd indexes show BgRed, so rows 0, 2 and 4 are blue and
            // rows 1 and 3 are red.
            GameObject goBlue = GetGameObject("BgBlue", goItem);
            GameObject goRed = GetGameObject("BgRed", goItem);
            goBlue.SetActive(isShowBlue);
            goRed.SetActive(!isShowBlue);

            int goodsId = itemGoodsData.GoodsID;
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsId);
            string itemName = string.Empty;
            int quality = 0;
            // If the config has no entry, the name stays empty and the quality stays 0, but the
            // text is still wrapped in the quality colour and closed by the NGUI [-] tag.
            if (goodVO != null)
            {
                itemName = goodVO.Title;
                quality = goodVO.GoodsQuality;
            }
            UILabel labelNameOfItem = GetLabel("IconName", goItem);
            labelNameOfItem.text = GoodsManager.GetColorByQuality(quality) + itemName + "[-]";

            UILabel labelTime = GetLabel("time", goItem);
            // AuctionTime is multiplied by 10000 to turn milliseconds into DateTime ticks of 100
            // ns each, so 1,000 ms becomes 10,000,000 ticks, or one second. The result counts from
            // DateTime's year-1 origin and is formatted with the localized pattern.
            labelTime.text = AS3Ext.toString(new System.DateTime(data.AuctionTime * 10000L), Localization.Get("STR_YUERI5760"));

            //隐藏我的价格
            GameObject goMyPrice = GetGameObject("myprice", goItem);
            // Guild and personal rows come from the same prefab and share one pool, so each filler
            // sets every part it toggles. Guild rows always hide the personal-bid price block.
            goMyPrice.SetActive(false);

            //竞拍人
            UILabel labelAuctionHeroName = GetLabel("HeroName", goItem);
            // The name is turned back on because a pooled row may last have been filled by the
            // personal tab, which hides it.
            labelAuctionHeroName.gameObject.SetActive(true);
            labelAuctionHeroName.text = data.AuctionHeroName;

            //购买价格
            GameObject goCurrencPrice = GetGameObject("price", goItem);

            //流拍 显示
            GameObject goLoseAuctionPrice = GetGameObject("loseAuction", goItem);

            // An unsold auction shows the loseAuction marker instead of the price, and the buyer
            // name is replaced with STR_Common_None.
            bool isLoseAuction = data.isLoseAuction;
            goCurrencPrice.SetActive(!isLoseAuction);
            goLoseAuctionPrice.SetActive(isLoseAuction);
            if (isLoseAuction == false)
            {
                //货币类型的值
                UILabel labelMyPrice = GetLabel("TextEachPrice", goItem);
                labelMyPrice.text = data.price.ToString();

                UISprite sprMoney = GetSprite("MoneyEachSprite", goItem);
                // moneyType is cast to CostType to choose the currency sprite shown next to the
                // price.
                sprMoney.spriteName = UIHelper.GetCurrencyAtlasSpriteName((CostType)data.moneyType);
            }
            else
            {
                labelAuctionHeroName.text = Localization.Get("STR_Common_None");
            }
        }
    }

    //填充 我的拍卖记录 信息
    public void setMyAllData(List<MyAuctionRecordItemInforData> data)
    {
        //已存在的记录要清除掉 防止多次填充
        if (gridRocerd != null && gridRocerd.transform.childCount > 0)
        {
            // Clears the grid the same way as setFightTeamAllData, moving each child into the pool
            // until none are left.
            while (gridRocerd.transform.childCount > 0)
            {
                //删除掉原有列表中的每个子节点对象
                AddCachePoolRecordGo(gridRocerd.transform.GetChild(0).gameObject);
            }
        }

        if (data == null || data.Count <= 0)
        {
            // Handles an empty list the same way as the guild tab but uses the no-bid text. Here
            // the objects are activated before the tweens restart.
            goNoRecordText.GetComponent<UILabel>().text = Localization.Get("STR_ZANWUJINGPAIJILU5761");
            goNoRecordText.SetActive(true);
            goNoRecordBg.SetActive(true);

            TweenAlpha _tween = goNoRecordBg.GetComponent<TweenAlpha>();
            if (_tween != null)
            {
                _tween.ResetToBeginning();
                _tween.PlayForward();
            }

            TweenAlpha _tweenNoText = goNoRecordText.GetComponent<TweenAlpha>();
            if (_tweenNoText != null)
            {
                _tweenNoText.ResetToBeginning();
                _tweenNoText.PlayForward();
            }
        }
        else
        {
            goNoRecordText.SetActive(false);
            goNoRecordBg.SetActive(false);

            if (gridRocerd != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    GameObject goGridParent = gridRocerd.gameObject;
                    GameObject goItem = this.getCachePoolRecordGo();
                    if (goItem != null && goGridParent != null)
                    {
                        Transform tt = goItem.transform;
                        tt.parent = goGridParent.transform;
                        tt.localPosition = Vector3.zero;
                        tt.localRotation = Quaternion.identity;
                        tt.localScale = Vector3.one;
                        goItem.layer = goGridParent.layer;
                    }
                    goItem.SetActive(true);
                    // Rows are placed the same way as guild rows, and updateMyItemInfor applies
                    // the personal layout to each one.
                    this.updateMyItemInfor(goItem, data[i],i);
                }
            }
        }
        if (gridRocerd != null)
        {
            gridRocerd.Reposition();
        }
        if (scrollView != null)
        {
            scrollView.ResetPosition();
        }
    }

    //填充我的单个 record信息
    private void updateMyItemInfor(GameObject goItem, MyAuctionRecordItemInforData data, int index)
    {
        if (goItem == null || data == null) { return; }
        //物品icon
        GoodsData itemGoodsData = GoodsManager.GetDummyGoodsData(data.GoodsStr);
        // As with guild rows, nothing is filled when the goods string yields no data.
        if (itemGoodsData != null)
        {
            GameObject goGoodsIconParent = GetGameObject(n_ItemGoodIconParent, goItem);

            GoodsIcon icon = goGoodsIconParent.GetComponentInChildren<GoodsIcon>();
            icon.goodsData = itemGoodsData;
            icon.OnMouseButtonUp = (ev) =>
            {
                TMTools.ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, itemGoodsData, true, null, true, true);
            };

            //背景蓝红色间隔
            bool isShowBlue = index % 2 == 0;
            GameObject goBlue = GetGameObject("BgBlue", goItem);
            GameObject goRed = GetGameObject("BgRed", goItem);
            goBlue.SetActive(isShowBlue);
            goRed.SetActive(!isShowBlue);

            int goodsId = itemGoodsData.GoodsID;
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsId);
            string itemName = string.Empty;
            int quality = 0;
            if (goodVO != null)
            {
                itemName = goodVO.Title;
                quality = goodVO.GoodsQuality;
            }
            UILabel labelNameOfItem = GetLabel("IconName", goItem);
            labelNameOfItem.text = GoodsManager.GetColorByQuality(quality) + itemName + "[-]";

            UILabel labelTime = GetLabel("time", goItem);
            labelTime.text = AS3Ext.toString(new System.DateTime(data.AuctionTime * 10000L), Localization.Get("STR_YUERI5760"));

            //隐藏竞拍人
            UILabel labelAuctionHeroName = GetLabel("HeroName", goItem);
            // Personal rows hide the bidder name and show the myprice block. These settings undo
            // whatever the guild filler left on a pooled row.
            labelAuctionHeroName.gameObject.SetActive(false);

            //我的价格
            GameObject goMyPrice = GetGameObject("myprice", goItem);
            goMyPrice.SetActive(true);

            //货币类型的值
            UILabel labelMyPrice = GetLabel("myTextEachPrice", goItem);
            // myPrice and currentPrice share one moneyType, so both price blocks use the same
            // currency sprite.
            labelMyPrice.text = data.myPrice.ToString();

            UISprite sprMyMoney = GetSprite("myMoneyEachSprite", goItem);
            sprMyMoney.spriteName = UIHelper.GetCurrencyAtlasSpriteName((CostType)data.moneyType);

            //隐藏流拍
            GameObject goLoseAuction = GetGameObject("loseAuction", goItem);
            // The unsold marker is always hidden on personal rows and the current price block is
            // always shown.
            goLoseAuction.SetActive(false);

            //当前价格
            GameObject goCurrencPrice = GetGameObject("price", goItem);
            goCurrencPrice.SetActive(true);

            //货币类型值
            UILabel labelCurrentPrice = GetLabel("TextEachPrice", goItem);
            labelCurrentPrice.text = data.currentPrice.ToString();

            UISprite sprMoney = GetSprite("MoneyEachSprite", goItem);
            sprMoney.spriteName = UIHelper.GetCurrencyAtlasSpriteName((CostType)data.moneyType);
        }         
    }
    #endregion

    #region Close
    /// <summary> 关闭 </summary>
    public override void Close()
    {
        // Returns at once when the window is already closed, so a second Close does nothing.
        if (m_bIsOpen == false)
            return;

        base.Close();

        // Pooled rows are only removed from the list here. getCachePoolRecordGo or
        // AddCachePoolRecordGo creates a new list on next use.
        if (listCachePoolRecordGo != null)
        {
            listCachePoolRecordGo.Clear();
            listCachePoolRecordGo = null;
        }
        // The cached components are nulled, so the next Open has to fetch them again in
        // InitializeComponent.
        rankItemPrefab = null;
        goMask = null;
        goNoRecordText = null;
        goNoRecordBg = null;
        gridRocerd = null;
        butClose = null;
        m_btnFightTeamRerord = null;
        m_btnCurrentPlayerRecord = null;
        this.labelTitle = null;
        if (labelListItemkey != null)
        {
            for (int i = 0; i < labelListItemkey.Length; i++)
            {
                labelListItemkey[i] = null;
            }
            labelListItemkey = null;
        }
        goMyPrice = null;
        scrollView = null;
    }
    #endregion
}
