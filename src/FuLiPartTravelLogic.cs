/*
 * Shows the travel-exchange window: one row per DuiHuanTravelVO config entry whose AcitvityID is
 * 1, each listing the goods it consumes with bag counts, a FuLi_DengHao separator cell, the reward
 * goods, an exchange counter and an exchange button. Open only loads the layout when the FuLi
 * container window is already open; after loading, InitializeComponent builds the rows through
 * InitItemList and then calls RefreshAll, while OnUILoadFinish asks the server for exchange
 * counts. Server replies arrive through the two observers: a full query reply updates every row's
 * hasExchange, and a single-exchange reply stores ID and count in fields that RefreshAll consumes
 * and resets. The maps mZhanLiItems and mZhanLiData, both keyed by config ID, and the ordered
 * mZhanLiItemIDs are shared by every refresh path, and serverSaveData is replayed after each
 * refresh so the extra reward icons come back once the icon cells are rebuilt. Close clears and
 * nulls all of them.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

/// <summary>
/// 旅行活动界面组件
/// </summary>
public class FuLiPartTravelLogic : AldaRix.UIEngine.SelroRel
{
    #region
    /// <summary>
    /// Names of child objects in the loaded layout, passed to the Get* lookups in
    /// InitializeComponent.
    /// </summary>
    protected const string n_FuLiPartZhanLiItem = "FuLiPartZhanLiItem";
    protected const string n_panel = "panel";
    protected const string n_Award = "Award";
    private const string ActivityTime = "ActivityTime";
    private const string Tip = "Tip";
    private const string HelpLb = "HelpLb";
    #endregion

    #region
    /// <summary>
    /// n_BtnGet
    /// </summary>
    protected const string n_BtnGet = "BtnGet";
    /// <summary>
    /// n_day
    /// </summary>
    protected const string n_day = "day";
    /// <summary>
    /// n_yiwancheng
    /// </summary>
    protected const string n_yiwancheng = "yiwancheng";
    /// <summary>
    /// n_GoodsIconAward
    /// </summary>
    protected const string n_GoodsIconAward = "IconParent";
    /// <summary>
    /// n_item
    /// </summary>
    protected const string n_item = "item";
    /// <summary>
    /// n_award
    /// </summary>
    protected const string n_award = "award";
    /// <summary>
    /// Looked up inside each row by UpdateItemState; it is shown only while that row's state is
    /// CanDuiHuan.
    /// </summary>
    protected const string n_HuoDongTipIcon = "HuoDongTipIcon";
    #endregion

    #region
    /// <summary>
    /// Row template: InitItemList clones it under m_Award with NGUITools.AddChild once per
    /// qualifying config entry and activates each clone.
    /// </summary>
    protected GameObject m_FuLiPartZhanLiItem;
    protected UIScrollView m_panel;
    protected UIGrid m_Award;
    UILabel m_ActivityTime;
    /// <summary>
    /// BtnHint toggles m_HelpPanel on and off; Collider only hides it.
    /// </summary>
    private const string BtnHint = "BtnHint";
    private const string HelpPanel = "HelpPanel";
    private const string Collider = "Collider";
    TMButton m_BtnHint;
    GameObject m_HelpPanel;
    TMButton m_Collider;
    UILabel m_Tip;
    UILabel m_HelpLb;
    #endregion

    public Transform zhanliItemRoot;
    /// <summary>
    /// Maps a config ID to its row GameObject; UpdateItemState ignores any data whose ID has no row
    /// here.
    /// </summary>
    private DictionaryView<int, GameObject> mZhanLiItems = new DictionaryView<int, GameObject>();
    /// <summary>
    /// Maps a config ID to its row's runtime data (exchange count, state, server reward flag).
    /// </summary>
    private DictionaryView<int, FuLiPartTravelData> mZhanLiData = new DictionaryView<int, FuLiPartTravelData>();
    public int itemHeight = 110;
    /// <summary>
    /// Config IDs in the order the rows were built; UpdateZhanLiGiftGainStates walks this list
    /// instead of the maps.
    /// </summary>
    private List<int> mZhanLiItemIDs = new List<int>();
    /// <summary>
    /// Last dictionary passed to RefreshServerGood (config ID to an index into Goods2); each full
    /// refresh replays it, because RefreshItems resets every serverGood flag.
    /// </summary>
    private Dictionary<int, int> serverSaveData;
    /// <summary>
    /// Pending single-exchange reply set by UpdateZhanLiGiftGainState; -1 means none, and
    /// RefreshAll resets both fields to -1 after use.
    /// </summary>
    int ID = -1;
    int count = -1;

    /// <summary>
    /// 窗体层次
    /// </summary>
    /// <returns></returns>
    public override E_UIWindow_Level UIWindowLevel() 
    {       
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// 获取窗体类型 是一个窗口类型
    /// </summary>
    /// <returns></returns>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuLiTravel;
    }

    /// <summary>
    /// 注册网络通信处理函数: the exchanges made (by ID) and an exchange's answer (ID:count) reach the window while it
    /// is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The query reply's byte buffer is deserialized into a config ID to exchange-count
        // dictionary.
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_QJZL_QUERY, e => UpdateZhanLiGiftGainStates(DataHelperEx.BytesToObject<Dictionary<int, int>>(e.bytesData, 0, e.bytesData.Length)));
        // The single-exchange reply carries two text fields, the config ID and its new exchange
        // count, converted with SafeConvertToInt32.
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_QJZL_ITEM, e => UpdateZhanLiGiftGainState(AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[0]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[1])));
    }

    /// <summary>
    /// Opens this instance.
    /// </summary>
    public override void Open()
    {
        // This window is a tab of the FuLi container window and needs that container to be open.
        var instance = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;

        // If the container is missing or closed, this window records its own type as
        // FuLiBaseLogic.DefaultEnum, opens the container through TMUITool.UI and returns without
        // loading its own layout.
        if(instance == null || !instance.isOpen())
        {
            FuLiBaseLogic.DefaultEnum = (int)UIWinowsType();
            TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_FuLiLogic);
            return;
        }
        // An already open instance is closed first so that reopening reloads the layout and
        // rebuilds the rows.
        m_bIsFullScreenUI = true;
        if (isOpen())
            Close();
        base.Open();
        LoadUIByPath(UIConst.UI_FULI_ItemTravel);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Sets the activity tip counter for this tab to zero, then requests the exchange counts;
        // the answer comes back through the CMD_SPR_QJZL_QUERY observer.
        int nIndex = FuLiTabVO.GetAvtivityTipIndex((int)UIWinowsType());

        AldaRix.GameEngine.Logic.ActivityTipManager.OnChangeItemCountValue(nIndex, 0);
        AldaRix.GameEngine.Network.GameInstance.Game.SendRequestQJZLQuery();
    }
 
 
    /// <summary>
    /// 组件初始化
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_ActivityTime = GetLabel(ActivityTime);
        m_Tip = GetLabel(Tip);
        m_HelpLb = GetLabel(HelpLb);

        m_FuLiPartZhanLiItem = GetGameObject(n_FuLiPartZhanLiItem);
        m_panel = GetUIScrollView(n_panel);
        m_Award = GetGrid(n_Award);
        m_BtnHint = GetTMButton(BtnHint);
        m_HelpPanel = GetGameObject(HelpPanel);
        m_Collider = GetTMButton(Collider);
        m_BtnHint.MouseLeftButtonUp = (GameObject s) => 
        {
            m_HelpPanel.SetActive(!m_HelpPanel.activeSelf);
        };
        m_Collider.MouseLeftButtonUp = (GameObject s) =>
        {
            m_HelpPanel.SetActive(false);
        };

        InitItemList();
        RefreshAll();
    }

    /// <summary>
    /// 领取状态
    /// </summary>
    public enum FuLiPartTravelGainState
    {
        /// <summary>
        /// CanDuiHuan is the enum's default, so new data starts exchangeable until the property
        /// getter or RefreshItems lowers it.
        /// </summary>
        CanDuiHuan, //可以兑换
        CanNotDuiHuan,//到次数了
    }

    /// <summary>
    /// 设置状态
    /// </summary>
    /// <param name="data"></param>
    /// <param name="state"></param>
    public void SetState(FuLiPartTravelData data, FuLiPartTravelGainState state)
    {
        // Redraws the row through UpdateItemState, which reads the state from the data object
        // itself.
        UpdateItemState(data);
    }

    private void UpdateItemState(FuLiPartTravelData item)
    {
        // Data without a built row, for example an entry whose AcitvityID is not 1, is skipped.
        if (!mZhanLiItems.ContainsKey(item.ID))
        {
            return;
        }
        GameObject itemView = mZhanLiItems[item.ID];
        TMButton m_BtnGet = GetTMButton(n_BtnGet, itemView);
        GameObject tipIcon = GetGameObject(n_HuoDongTipIcon, itemView);
        UILabel dayLabel = GetLabel(n_day, itemView);

        string title = string.Empty;
        // DaliyRefresh at or below zero selects the total-exchanges title, anything above zero
        // selects the today's-exchanges title.
        if( item.GetStaticData().DaliyRefresh <= 0)
        {
            title = Localization.Get("STR_DUIHUANCISHU6046");
        }
        else
        {
            title = Localization.Get("STR_JINRIDUIHUANCISHU6047");
        }
        // The counter reads used/limit after the grey title, e.g. hasExchange 2 with Quantityl 5
        // gives "2/5"; at or above the limit the numbers are wrapped in the red colour tag
        // instead.
        if (item.hasExchange < item.GetStaticData().Quantityl)
        {
            dayLabel.text = "[8dacc8]" + title + "[-] " + item.hasExchange + "/" + item.GetStaticData().Quantityl;
        }
        else
        {
            dayLabel.text = TMTools.GetString("[8dacc8]", title, "[-][f94f4f] ", item.hasExchange, "/", item.GetStaticData().Quantityl, "[-]");
        }
        //奖励
        RefreshItems(item, itemView);
        // RefreshItems runs just before this and can set the state to CanNotDuiHuan when the bag
        // holds too few of a consumed good, so the button reflects both the limit and the bag
        // contents.
        switch (item.mZhanLiItemGainStates)
        {
            case FuLiPartTravelGainState.CanDuiHuan:
                m_BtnGet.isEnabled = true;
                break;
            case FuLiPartTravelGainState.CanNotDuiHuan:
                m_BtnGet.isEnabled = false;
                break;
        }
        // The tip icon follows the same state as the button.
        tipIcon.SetActive(item.mZhanLiItemGainStates == FuLiPartTravelGainState.CanDuiHuan);
    }

    private void InitItemList()
    {
        // The parameter is a comma-separated list whose first field chooses how the next two
        // fields are read.
        string strTime = ConfigSystemParam.GetSystemParamByName("QiJiZhiLvTime");
        if (!strTime.Equals(string.Empty))
        {
            //取活动开始结束时间
            string[] strSplit = strTime.Split(',');
            if (strSplit != null && strSplit.Length > 0)
            {
                // Mode 1: the next two fields are day offsets from the server start time, and the
                // shown end date is start plus endday minus one, e.g. "1,0,7" shows the start date
                // through start plus 6 days.
                if (AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(strSplit[0]) == 1)
                {
                    int beginday = 0;
                    int endday = 1;
                    if (strSplit != null && strSplit.Length > 1)
                    {
                        // int.TryParse leaves 0 in the variable when a field does not parse, so a
                        // bad begin field shows the server start date.
                        int.TryParse(strSplit[1], out beginday);
                        int.TryParse(strSplit[2], out endday);
                    }
                    DateTime begin = AldaRix.GameEngine.Logic.Global.GetServerStartTime();
                    begin = begin.AddDays(beginday);
                    DateTime end = AldaRix.GameEngine.Logic.Global.GetServerStartTime();
                    end = end.AddDays(endday - 1);
                    m_ActivityTime.text = Localization.Get("STR_HUODONGSHIJIAN358") + begin.ToString("yyyy.MM.dd") + "-" + end.ToString("yyyy.MM.dd");
                }
                else if (AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(strSplit[0]) == 2)
                {
                    string beginTime = strSplit[1].Split(' ')[0].Replace("-", ".");
                    string endTime = strSplit[2].Split(' ')[0].Replace("-", ".");
                    m_ActivityTime.text = Localization.Get("STR_HUODONGSHIJIAN358") + beginTime + "-" + endTime;
                }
            }
        }
        else
        {
            m_ActivityTime.text = string.Empty;
        }

        // With no config data, the row maps stay as they are and the tip and help labels are not
        // filled in.
        DictionaryView<int, DuiHuanTravelVO> datas = ConfigVO<DuiHuanTravelVO>.Instance.GetData();

        if (datas == null)
        {
            return;
        }

        DictionaryView<int, DuiHuanTravelVO>.Enumerator ite = datas.GetEnumerator();
        int index = 0;

        // Emptied first so a rebuild starts from scratch.
        mZhanLiItems.Clear();
        mZhanLiItemIDs.Clear();
        mZhanLiData.Clear();

        while (ite.MoveNext())
        {
            DuiHuanTravelVO duiHuanTraveItem = ite.Current.Value;

            // Only entries whose AcitvityID is 1 get a row.
            if (duiHuanTraveItem.AcitvityID != 1)
            {
                continue;
            }

            GameObject ZhanLiGiftItem = NGUITools.AddChild(m_Award.gameObject, m_FuLiPartZhanLiItem);
            ZhanLiGiftItem.SetActive(true);

            FuLiPartTravelData data = InitData(duiHuanTraveItem);
            // -1 marks that no server-chosen reward icon has been added to this row yet;
            // RefreshServerGood adds one only while the value is negative.
            data.serverGood = -1;
            // The index staggers the row's appear animation in InitView.
            this.InitView(ZhanLiGiftItem, data, index);

            // If two config rows share an ID, the later one replaces the earlier in both maps and
            // the ID list keeps that ID only once, though both clones stay in the grid.
            if (mZhanLiItems.ContainsKey(duiHuanTraveItem.ID))
            {
                mZhanLiItems[duiHuanTraveItem.ID] = ZhanLiGiftItem;
            }
            else
            {
                mZhanLiItems.Add(duiHuanTraveItem.ID, ZhanLiGiftItem);
            }

            if (mZhanLiData.ContainsKey(duiHuanTraveItem.ID))
            {
                mZhanLiData[duiHuanTraveItem.ID] = data;
            }
            else
            {
                mZhanLiData.Add(duiHuanTraveItem.ID, data);
            }

            if (!mZhanLiItemIDs.Contains(duiHuanTraveItem.ID))
            {
                mZhanLiItemIDs.Add(duiHuanTraveItem.ID);
            }

            index++;
        }
        // Asks the grid to lay out the new rows on its next update.
        m_Award.repositionNow = true;

        string key = "STR_QJZL_TIP";
        string tipText = AldaRix.GameEngine.Logic.Global.GetLang(Localization.Get(key));
        // When the lookup returns the key itself, there is no translation and the text is treated
        // as empty.
        tipText = tipText.Equals(key) ? string.Empty : tipText;
        // hasText is true when the text is empty, so the tip label is hidden in that case.
        bool hasText = tipText.Equals(string.Empty);
        if (m_Tip != null)
        {
            m_Tip.gameObject.SetActive(!hasText);
            if (!hasText)
            {
                m_Tip.text = tipText;
            }
        }
        // Same handling as the tip, applied to the help label.
        string key2 = "STR_QJZL_HINT";
        string hintText = AldaRix.GameEngine.Logic.Global.GetLang(Localization.Get(key2));
        hintText = hintText.Equals(key2) ? string.Empty : hintText;
        bool hasText2 = hintText.Equals(string.Empty);
        if (m_HelpLb != null)
        {
            m_HelpLb.gameObject.SetActive(!hasText2);
            if (!hasText2)
            {
                m_HelpLb.text = hintText;
            }
        }
    }

    private void InitView(GameObject itemObj, FuLiPartTravelData itemData, int index)
    {
        //兑换按钮
        TMButton m_BtnGet = this.GetTMButton(n_BtnGet, itemObj);
        //兑换次数
        UILabel dayLabel = this.GetLabel(n_day, itemObj);
        GameObject m_item = this.GetGameObject(n_item, itemObj);
        GameObject m_IconParent = this.GetGameObject(n_GoodsIconAward, itemObj);
        UITable m_award = this.GetTable(n_award, itemObj);

        DuiHuanTravelVO upZhanLiGifts = itemData.GetStaticData();
        // The button starts disabled; UpdateItemState at the end of this method enables it if the
        // state allows.
        m_BtnGet.isEnabled = false;
        // Clicks are ignored while the button is disabled; otherwise the exchange request for this
        // row's ID is sent, and the reply arrives through the CMD_SPR_QJZL_ITEM observer.
        m_BtnGet.MouseLeftButtonUp = (GameObject e) =>
        {
            if (!m_BtnGet.isEnabled)
            {
                return;
            }

            AldaRix.GameEngine.Network.GameInstance.Game.SendRequestQJZLItem(upZhanLiGifts.ID);
        };

        // Title only; UpdateItemState later rewrites this label with the counter.
        if( itemData.GetStaticData().DaliyRefresh <= 0)
        {
            string title = Localization.Get("STR_DUIHUANCISHU6046");
            dayLabel.text = "[8dacc8]" + title + "[-]";
        }
        else
        {
            string title = Localization.Get("STR_JINRIDUIHUANCISHU6047");
            dayLabel.text = "[8dacc8]" + title + "[-]";
        }

        List<Server.Data.GoodsData> GoodsDir = itemData.GetGoodsDir();
        Dictionary<int, int> ConsumesGoodsDir = itemData.GetConsumesGoodsDir();

        // Reward icons are only added when the entry has at least one consumed good, because the
        // reward loop sits inside this block.
        if (ConsumesGoodsDir != null && ConsumesGoodsDir.Count > 0)
        {
            Dictionary<int, int>.Enumerator ite = ConsumesGoodsDir.GetEnumerator();
            int i = 0;
            int m = ConsumesGoodsDir.Count;
            while (ite.MoveNext())
            {
                // A row without an award table gets no icon cells.
                if (m_award == null)
                {
                    break;
                }

                GameObject ZhanLiItem = NGUITools.AddChild(m_award.gameObject, m_IconParent);
                // Consumed goods get an icon with no goods data, identified by GoodsId alone.
                GoodsIcon goodsIcon = GetGoodsIcon(null);
                goodsIcon.GoodsId = ite.Current.Key;
                goodsIcon.SetPartent(ZhanLiItem.transform);
                // UIDragScrollView lets a drag that starts on an icon scroll the panel.
                if (goodsIcon.gameObject.GetComponent<UIDragScrollView>() == null)
                    goodsIcon.gameObject.AddComponent<UIDragScrollView>();
                goodsIcon.OnMouseButtonUp = s =>
                {
                    TMTools.ShowTip(goodsIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, goodsIcon.goodsData, true, null);
                };

                UILabel zhanLiIconCountLabel = this.GetLabel("count", ZhanLiItem);
                UISprite zhanLiIconSprite = this.GetSprite("opeIcon", ZhanLiItem);

                // Compares the bag count with the required count, e.g. 3 owned of 10 needed shows
                // a red "3/10".
                int countInBag = GoodsManager.GetTotalGoodsCountByID(ite.Current.Key);

                if (countInBag >= ite.Current.Value)
                {
                    zhanLiIconCountLabel.text = countInBag + "/" + ite.Current.Value;
                }
                else
                {
                    zhanLiIconCountLabel.text = "[f94f4f]" + countInBag + "/" + ite.Current.Value + "[-]";
                }

                // After the last consumed good, a separator cell showing the FuLi_DengHao sprite
                // with an empty count label is appended, so reward icons follow it.
                if (i == m - 1)
                {
                    GameObject eqzhanLiItemMid = NGUITools.AddChild(m_award.gameObject, m_IconParent);
                    UILabel midCountLabel = this.GetLabel("count", eqzhanLiItemMid);
                    UISprite midZhanLiIconSprite = this.GetSprite("opeIcon", eqzhanLiItemMid);
                    midZhanLiIconSprite.gameObject.SetActive(true);
                    midZhanLiIconSprite.spriteName = "FuLi_DengHao";
                    midCountLabel.text = string.Empty;
                }
                m_award.Reposition();
                i++;
            }

            if (m_award != null && GoodsDir != null && GoodsDir.Count > 0)
            {
                using (List<Server.Data.GoodsData>.Enumerator goodsIte = GoodsDir.GetEnumerator())
                {
                    while (goodsIte.MoveNext())
                    {
                        GameObject ZhanLiItem = NGUITools.AddChild(m_award.gameObject, m_IconParent);
                        GoodsIcon goodsIcon = GetGoodsIcon(goodsIte.Current);
                        goodsIcon.SetPartent(ZhanLiItem.transform);
                        if (goodsIcon.gameObject.GetComponent<UIDragScrollView>() == null)
                            goodsIcon.gameObject.AddComponent<UIDragScrollView>();
                        goodsIcon.OnMouseButtonUp = s =>
                        {
                            TMTools.ShowTip(goodsIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, goodsIcon.goodsData, true, null);
                        };

                        UILabel zhanLiIconCountLabel = this.GetLabel("count", ZhanLiItem);
                        UISprite zhanLiIconSprite = this.GetSprite("opeIcon", ZhanLiItem);
                        // Reward cells hide the sprite and the count label.
                        zhanLiIconSprite.gameObject.SetActive(false);
                        zhanLiIconCountLabel.text = string.Empty;

                        m_award.Reposition();
                    }
                }
            }
        }

        // UpdateItemState calls RefreshItems, which calls Clear on this same award table and
        // builds the icon cells again.
        UpdateItemState(itemData);

        // The row starts scaled to zero with its award table hidden; the tween delay grows with
        // the index, e.g. the fourth row (index 3) waits 0.6 seconds.
        m_item.transform.localScale = Vector3.zero;
        if (m_award != null)
        {
            m_award.gameObject.SetActive(false);
        }
        TweenScale ts = m_item.GetComponent<TweenScale>();
        ts.delay = 0.3f + index * 0.1f;
        ts.PlayForward();
        // The award table is laid out and shown only after the scale tween finishes.
        ts.AddOnFinished(() =>
        {
            if (m_award != null)
            {
                m_award.Reposition();
                m_award.gameObject.SetActive(true);
            }
        });
    }

    private void RefreshItems(FuLiPartTravelData itemData, GameObject itemObj)
    {
        //奖励显示
        UILabel ZhanLiIconCountLabel = this.GetLabel("day", itemObj);
        ZhanLiIconCountLabel.gameObject.SetActive(true);
        GameObject m_item = GetGameObject("item", itemObj);
        GameObject m_IconParent = GetGameObject("IconParent", itemObj);
        UITable m_award = GetTable("award", itemObj);

        if (m_award != null)
        {
            // Clears the table before building the cells again.
            m_award.Clear();
            // Resets serverGood on every row, not only this one, so the next RefreshServerGood
            // call adds the server reward icon back to each row whose cells were rebuilt.
            using (DictionaryView<int, FuLiPartTravelData>.Enumerator e = mZhanLiData.GetEnumerator())
            {
                while (e.MoveNext())//重置物品数量
                {
                    e.Current.Value.serverGood = -1;
                }
            }

            List<Server.Data.GoodsData> GoodsDir = itemData.GetGoodsDir();
            Dictionary<int, int> ConsumesGoodsDir = itemData.GetConsumesGoodsDir();


            // Same layout as InitView: consumed goods, the separator cell, then the reward goods,
            // all inside the consumed-goods check.
            if (ConsumesGoodsDir != null && ConsumesGoodsDir.Count > 0)
            {
                Dictionary<int, int>.Enumerator ite = ConsumesGoodsDir.GetEnumerator();
                int i = 0;
                int m = ConsumesGoodsDir.Count;
                while (ite.MoveNext())
                {
                    GameObject ZhanLiItem = NGUITools.AddChild(m_award.gameObject, m_IconParent);
                    GoodsIcon goodsIocn = GetGoodsIcon(null);
                    goodsIocn.GoodsId = ite.Current.Key;
                    goodsIocn.SetPartent(ZhanLiItem.transform);
                    if (goodsIocn.gameObject.GetComponent<UIDragScrollView>() == null)
                        goodsIocn.gameObject.AddComponent<UIDragScrollView>();

                    UILabel zhanLiIconCountLabel = this.GetLabel("count", ZhanLiItem);
                    UISprite zhanLiIconSprite = this.GetSprite("opeIcon", ZhanLiItem);
                    goodsIocn.OnMouseButtonUp = s =>
                    {
                        TMTools.ShowTip(goodsIocn, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, goodsIocn.goodsData, true, null);
                    };
                    int countInBag = GoodsManager.GetTotalGoodsCountByID(ite.Current.Key);

                    if (countInBag >= ite.Current.Value)
                    {
                        zhanLiIconCountLabel.text = countInBag + "/" + ite.Current.Value;
                    }
                    else
                    {
                        zhanLiIconCountLabel.text = "[f94f4f]" + countInBag + "/" + ite.Current.Value + "[-]";
                        // A shortage of any consumed good stores CanNotDuiHuan; the property
                        // getter does not recheck a stored CanNotDuiHuan.
                        itemData.mZhanLiItemGainStates = FuLiPartTravelGainState.CanNotDuiHuan;
                    }

                    if (i == m - 1)
                    {
                        GameObject eqzhanLiItemMid = NGUITools.AddChild(m_award.gameObject, m_IconParent);
                        UILabel midCountLabel = this.GetLabel("count", eqzhanLiItemMid);
                        UISprite midZhanLiIconSprite = this.GetSprite("opeIcon", eqzhanLiItemMid);
                        midZhanLiIconSprite.gameObject.SetActive(true);
                        midZhanLiIconSprite.spriteName = "FuLi_DengHao";
                        midCountLabel.text = string.Empty;
                    }
                    m_award.Reposition();
                    i++;
                }

                if (GoodsDir != null && GoodsDir.Count > 0)
                {
                    using (List<Server.Data.GoodsData>.Enumerator goodsIte = GoodsDir.GetEnumerator())
                    {
                        while (goodsIte.MoveNext())
                        {
                            GameObject ZhanLiItem = NGUITools.AddChild(m_award.gameObject, m_IconParent);
                            GoodsIcon goodsIcom = GetGoodsIcon(goodsIte.Current);
                            goodsIcom.SetPartent(ZhanLiItem.transform);
                            if (goodsIcom.gameObject.GetComponent<UIDragScrollView>() == null)
                                goodsIcom.gameObject.AddComponent<UIDragScrollView>();
                            UILabel zhanLiIconCountLabel = this.GetLabel("count", ZhanLiItem);
                            UISprite zhanLiIconSprite = this.GetSprite("opeIcon", ZhanLiItem);
                            zhanLiIconSprite.gameObject.SetActive(false);
                            zhanLiIconCountLabel.text = string.Empty;
                            goodsIcom.OnMouseButtonUp = s =>
                            {
                                TMTools.ShowTip(goodsIcom, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, goodsIcom.goodsData, true, null);
                            };
                            m_award.Reposition();
                        }
                    }
                }
            }
        }
    }

    //刷新返回的 个性物品
    public void RefreshServerGood(Dictionary<int, int> serverData)
    {

        // A null argument returns without touching the saved data.
        if (serverData == null)
        {
            return;
        }

        // Saved so UpdateZhanLiGiftGainStates and RefreshAll can replay it after rebuilding icon
        // cells.
        serverSaveData = serverData;

        using (var ite = serverData.GetEnumerator())
        {
            while (ite.MoveNext())
            {
                // This local ID hides the field of the same name, which stays unchanged here.
                int ID = ite.Current.Key;
                int serverGood = ite.Current.Value;
                GameObject itemObj = null;
                FuLiPartTravelData itemDate = null;

                if (mZhanLiItems.ContainsKey(ID))
                {
                    itemObj = mZhanLiItems[ID];
                }

                if (mZhanLiData.ContainsKey(ID))
                {
                    itemDate = mZhanLiData[ID];
                }

                // A negative value, or an ID without a row or data entry, adds nothing.
                if (itemDate != null && itemObj != null && serverGood >= 0)
                {
                    DuiHuanTravelVO gifts = itemDate.GetStaticData();

                    DictionaryView<int, GoodsData> goodsDir = null;
                    if (gifts != null && gifts.Goods2 != null)
                    {
                        // Goods2 is parsed into a dictionary, and the server value is looked up as
                        // a key in it.
                        goodsDir = GoodsManager.ParseArray(gifts.Goods2);
                    }

                    if (goodsDir != null && goodsDir.ContainsKey(serverGood))
                    {
                        var goodsData = goodsDir[serverGood];

                        // Adds the icon only once between resets; storing the goods ID stops later
                        // replays from adding it again until RefreshItems sets -1.
                        if (itemDate.serverGood < 0)
                        {
                            itemDate.serverGood = goodsData.GoodsID;
                            GameObject m_IconParent = GetGameObject(n_GoodsIconAward, itemObj);
                            UITable m_award = GetTable(n_award, itemObj);
                            if (m_award != null)
                            {
                                GameObject ZhanLiItem = NGUITools.AddChild(m_award.gameObject, m_IconParent);
                                GoodsIcon goodsIcon = GetGoodsIcon(goodsData);
                                goodsIcon.SetPartent(ZhanLiItem.transform);
                                if (goodsIcon.gameObject.GetComponent<UIDragScrollView>() == null)
                                    goodsIcon.gameObject.AddComponent<UIDragScrollView>();
                                goodsIcon.OnMouseButtonUp = s =>
                                {
                                    TMTools.ShowTip(goodsIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, goodsIcon.goodsData, true, null);
                                };
                                UILabel zhanLiIconCountLabel = this.GetLabel("count", ZhanLiItem);
                                UISprite zhanLiIconSprite = this.GetSprite("opeIcon", ZhanLiItem);
                                zhanLiIconSprite.gameObject.SetActive(false);
                                zhanLiIconCountLabel.text = string.Empty;
                                m_award.Reposition();
                            }
                        }
                    }
                }
            }
        }
    }
    //初始化数据
    private FuLiPartTravelData InitData(DuiHuanTravelVO upZhanLiGifts)
    {
        // Only the ID is set; hasExchange starts at 0, the state at CanDuiHuan and serverGood at
        // -1.
        FuLiPartTravelData data = new FuLiPartTravelData();
        data.ID = upZhanLiGifts.ID;
        return data;
    }

    public override void Close()
    {
        // Every map and the saved server data are cleared and dropped, so nothing carries over to
        // the next open.
        if (mZhanLiItems != null)
            mZhanLiItems.Clear();
        if (mZhanLiItemIDs != null)
            mZhanLiItemIDs.Clear();
        if (mZhanLiData != null)
            mZhanLiData.Clear();
        mZhanLiItems = null;
        mZhanLiItemIDs = null;
        mZhanLiData = null;
        serverSaveData = null;
        base.Close();
    }

    /// <summary>
    /// 旅行物品数据
    /// </summary>
    public class FuLiPartTravelData
    {
        /// <summary>
        /// Key into the DuiHuanTravelVO config; every helper below reads the config through it.
        /// </summary>
        public int ID;
        /// <summary>
        /// Exchanges already used, as last reported by the server; compared with the config's
        /// Quantityl.
        /// </summary>
        public int hasExchange;
        private FuLiPartTravelGainState mZhanLiItemGainState;
        /// <summary>
        /// -1 while no server reward icon has been added, otherwise the goods ID of the icon that
        /// was added.
        /// </summary>
        public int serverGood = -1;

        public FuLiPartTravelGainState mZhanLiItemGainStates
        {
            get
            {
                // Only a stored CanDuiHuan is recomputed from hasExchange against Quantityl; a
                // stored CanNotDuiHuan is returned as it is until the setter changes it.
                if (mZhanLiItemGainState == FuLiPartTravelGainState.CanDuiHuan)
                {
                    if (hasExchange < GetStaticData().Quantityl)
                    {
                        mZhanLiItemGainState = FuLiPartTravelGainState.CanDuiHuan;
                    }
                    else
                    {
                        mZhanLiItemGainState = FuLiPartTravelGainState.CanNotDuiHuan;
                    }
                }

                return mZhanLiItemGainState;
            }
            set
            {
                mZhanLiItemGainState = value;
            }
        }



        //获取静态数据
        public DuiHuanTravelVO GetStaticData()
        {
            // Each call reads the config by ID; nothing is cached.
            return ConfigVO<DuiHuanTravelVO>.Instance.GetData(ID);
        }

        //获取物品
        public List<Server.Data.GoodsData> GetGoodsDir()
        {
            List<Server.Data.GoodsData> goodsDir = new List<GoodsData>();
            DuiHuanTravelVO upZhanLiGifts = GetStaticData();
            if (upZhanLiGifts != null)
            {
                // Goods is split on '|' and each part is turned into dummy goods data; the list
                // from GetListByGoods3 is then appended, so an empty Goods still yields those
                // entries.
                string str = upZhanLiGifts.Goods;
                if (!string.IsNullOrEmpty(str))
                {
                    string[] strGoods = str.Split('|');
                    if (strGoods != null && strGoods.Length > 0)
                    {
                        for (int i = 0; i < strGoods.Length; i++)
                        {
                            goodsDir.Add(GoodsManager.GetDummyGoodsData(strGoods[i]));
                        }
                    }
                }
                List<GoodsData> serverGoods = upZhanLiGifts.GetListByGoods3();
                if (serverGoods != null)
                {
                    goodsDir.AddRange(serverGoods);
                }

            }
            return goodsDir;

        }

        public Dictionary<int, int> GetConsumesGoodsDir()
        {
            // Callers read each key as a goods ID and each value as the required count.
            return UIHelper.GetSplitDic(GetStaticData().ConsumeGoods, '|', ',');
        }

        public Dictionary<int, int> GetServerGoodsDir()
        {
            // Parses Goods2 with the same separators as the consumed goods.
            return UIHelper.GetSplitDic(GetStaticData().Goods2, '|', ',');
        }
    }

    public void UpdateZhanLiGiftGainStates(Dictionary<int, int> activeData)
    {
        if (activeData == null || mZhanLiItemIDs == null)
        {
            return;
        }
        // Walks the IDs in build order; IDs missing from the reply keep their previous exchange
        // count.
        for (int i = 0; i < mZhanLiItemIDs.Count; i++)
        {
            int hasExchange = 0;
            if (activeData != null && activeData.TryGetValue(mZhanLiItemIDs[i], out hasExchange))
            {
                if (mZhanLiData == null || !mZhanLiData.ContainsKey(mZhanLiItemIDs[i]))
                {
                    continue;
                }

                mZhanLiData[mZhanLiItemIDs[i]].hasExchange = hasExchange;
            }
            // Every built row is redrawn, whether or not the reply mentioned it.
            if (i < mZhanLiItems.Count)
            {
                if (mZhanLiData == null || !mZhanLiData.ContainsKey(mZhanLiItemIDs[i]))
                {
                    continue;
                }

                UpdateItemState(mZhanLiData[mZhanLiItemIDs[i]]);
            }
        }
        // Redrawing rebuilt the icon cells and reset serverGood, so the saved server rewards are
        // added back.
        if (serverSaveData != null)
        {
            RefreshServerGood(serverSaveData);
        }
    }


    public void UpdateZhanLiGiftGainState(int ID, int count)
    {
        // Stored in fields for RefreshAll to apply, which then resets them to -1.
        this.ID = ID;
        this.count = count;

        RefreshAll();
    }

    //刷新所有显示
    private void RefreshAll()
    {
        //兑换显示
        if (mZhanLiData != null && mZhanLiData.Count > 0)
        {
            // The pending reply's row gets its new count and is redrawn first, e.g. a reply (5, 3)
            // sets row 5's hasExchange to 3; when called from InitializeComponent the ID is -1 and
            // this step is skipped.
            if (mZhanLiData.ContainsKey(ID))
            {
                mZhanLiData[ID].hasExchange = count;
                SetState(mZhanLiData[ID], mZhanLiData[ID].mZhanLiItemGainStates);
            }
            using (var ite = mZhanLiData.GetEnumerator())
            {
                while (ite.MoveNext())
                {
                    // Every other row is redrawn with its current count.
                    if (ite.Current.Key != ID)//略过刚刚公式服返回的状态
                    {
                        UpdateItemState(ite.Current.Value);
                    }
                }
            }
        }
        // Puts back the server reward icons removed when RefreshItems rebuilt the cells.
        if (serverSaveData != null)
        {
            RefreshServerGood(serverSaveData);
        }

        // Reset so a later refresh does not apply the same reply again.
        ID = -1;
        count = -1;
    }
}
