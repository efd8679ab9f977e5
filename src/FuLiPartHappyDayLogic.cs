/*
 * Drives a full-screen exchange window where each configured entry is a row of the goods it costs,
 * an equals sign, and the goods it grants, plus a button that asks the server for the exchange.
 * Open only goes ahead when the parent FuLi window is open, loads the layout, and on load finish
 * sends the exchange query. InitItemList builds one row per config entry, keyed by ID in
 * mZhanLiItems (row objects) and mZhanLiData (per-row state). Counts arrive through
 * UpdateZhanLiGiftGainStates for all rows, or through UpdateZhanLiGiftGainState for one row, held
 * in the ID and count fields until RefreshAll applies them. Every redraw goes through
 * UpdateItemState, which rebuilds the row's goods table, so server-chosen reward icons are
 * appended again afterwards by RefreshServerGood from the cached serverSaveData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.GameEngine.Network;

/// <summary>
/// 福利制霸活动代码
/// </summary>
public class FuLiPartHappyDayLogic : SelroRel
{
    /// <summary>
    /// Names of child objects looked up with GetGameObject, GetLabel and the other getters; the
    /// per-row ones are searched under a cloned row, the others under the window.
    /// </summary>
    protected const string n_FuLiPartZhanLiItem = "FuLiPartZhanLiItem";

    protected const string n_panel = "panel";

    protected const string n_Award = "Award";

    const string ActivityTime = "ActivityTime";
    const string Tip = "Tip";
    const string HelpLb = "HelpLb";
    protected const string n_BtnGet = "BtnGet";

    protected const string n_day = "day";

    protected const string n_yiwancheng = "yiwancheng";


    protected const string n_GoodsIconAward = "IconParent";

    protected const string n_item = "item";

    protected const string n_award = "award";

    protected const string n_HuoDongTipIcon = "HuoDongTipIcon";

    const string BtnHint = "BtnHint";
    const string HelpPanel = "HelpPanel";
    const string Collider = "Collider";

    /// <summary>
    /// Template row that InitItemList clones once per config entry under the m_Award grid.
    /// </summary>
    protected GameObject m_FuLiPartZhanLiItem;
    protected UIScrollView m_panel;
    protected UIGrid m_Award;
    UILabel m_ActivityTime;
    TMButton m_BtnHint;
    GameObject m_HelpPanel;
    TMButton m_Collider;
    UILabel m_Tip;
    UILabel m_HelpLb;

    /// <summary>
    /// Last map passed to RefreshServerGood, from config ID to a key into that entry's parsed
    /// Goods2 list; kept so the server-chosen reward icons can be appended again after a row's
    /// goods table is rebuilt.
    /// </summary>
    Dictionary<int, int> serverSaveData;

    /// <summary>
    /// Row GameObject per config ID, filled by InitItemList; UpdateItemState and RefreshServerGood
    /// skip any ID missing here.
    /// </summary>
    DictionaryView<int, GameObject> mZhanLiItems = new DictionaryView<int, GameObject>();

    /// <summary>
    /// Per-row state keyed by the same config IDs as mZhanLiItems; its hasExchange and state are
    /// what a redraw reads.
    /// </summary>
    DictionaryView<int, FuLiPartHappyDayItemData> mZhanLiData = new DictionaryView<int, FuLiPartHappyDayItemData>();

    /// <summary>
    /// 每一个Item的高
    /// </summary>
    public int itemHeight = 110;

    /// <summary>
    /// Config IDs in the order InitItemList enumerated them; UpdateZhanLiGiftGainStates walks this
    /// list rather than the dictionaries.
    /// </summary>
    List<int> mZhanLiItemIDs = new List<int>();

    /// <summary>
    /// Last exchange counts per config ID given to UpdateZhanLiGiftGainStates; InitItemList reads
    /// it so a list rebuilt after the counts arrived still shows them.
    /// </summary>
    public Dictionary<int, int> activeData = new Dictionary<int, int>();

    public Transform zhanliItemRoot;

    /// <summary>
    /// Runtime state for one exchange row, wrapping its ClientConfigExchangeItem with the number of
    /// exchanges done and whether another one is allowed.
    /// </summary>
    public class FuLiPartHappyDayItemData
    {
        public int ID;//下发的ID

        FuLiPartHappyDayGainState mZhanLiItemGainState = FuLiPartHappyDayGainState.CanDuiHuan;

        public int hasExchange = 0;//已经兑换的个数

        /// <summary>
        /// The getter re-derives the state from the limit only while the field is CanDuiHuan: with
        /// Quantityl 3, hasExchange 2 stays CanDuiHuan and hasExchange 3 becomes CanNotDuiHuan.
        /// Once the field is CanNotDuiHuan, whether from the limit or from RefreshItems finding a
        /// cost good short, the getter returns it unchanged and only the setter can change it.
        /// </summary>
        public FuLiPartHappyDayGainState mZhanLiItemGainStates
        {
            get
            {
                if (mZhanLiItemGainState == FuLiPartHappyDayGainState.CanDuiHuan)
                {
                    if (hasExchange < this.GetStaticData().Quantityl)
                    {
                        mZhanLiItemGainState = FuLiPartHappyDayGainState.CanDuiHuan;
                    }
                    else
                    {
                        mZhanLiItemGainState = FuLiPartHappyDayGainState.CanNotDuiHuan;
                    }
                }
                return mZhanLiItemGainState;
            }
            set
            {
                mZhanLiItemGainState = value;
            }
        }

        /// <summary>
        /// -1 means no server-chosen reward icon has been appended to this row; RefreshServerGood
        /// stores the appended goods' GoodsID here and RefreshItems resets it to -1 when it
        /// rebuilds the table.
        /// </summary>
        public int serverGood = -1;//服务器下发奖励

        public ClientConfigExchangeItem ItemData;

        public ClientConfigExchangeItem GetStaticData()
        {
            return ItemData;
        }
        /// <summary>
        /// 绑定职业的物品
        /// </summary>
        /// <returns></returns>
        public List<GoodsData> GetListByGoods3()
        {
            // Goods3 holds one '|'-separated entry per occupation index, and only the entry whose
            // position equals the current role's Occupation becomes goods, so "a|b|c" with
            // Occupation 1 yields the goods for "b". The list stays empty when Goods3 is empty,
            // the role data is missing or no position matches.
            List<GoodsData> reward = new List<GoodsData>();
            if (!string.IsNullOrEmpty(ItemData.Goods3))
            {
                string[] goods = ItemData.Goods3.Split('|');
                if (goods != null && goods.Length > 0)
                {
                    for (int i = 0; i < goods.Length; i++)
                    {
                        //在表里取得整数与职业对应取得放进去的物品
                        if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.Occupation == i)
                        {
                            string g = goods[i];
                            if (g != null)
                            {
                                GoodsData tempG = GoodsManager.GetDummyGoodsData(g);
                                if (tempG != null)
                                {
                                    reward.Add(tempG);
                                }
                            }
                        }
                    }
                }
            }
            return reward;
        }
        /// <summary>
        /// 返回奖励的列表
        /// </summary>
        /// <returns></returns>
        public List<GoodsData> GetGoodsDir()
        {
            // The reward list is one GetDummyGoodsData result per '|'-separated part of Goods, in
            // order, followed by the occupation-specific goods from GetListByGoods3; with no
            // config data it is empty.
            List<GoodsData> reward = new List<GoodsData>();
            ClientConfigExchangeItem itemData = GetStaticData();
            if (itemData != null)
            {
                string goods = itemData.Goods;
                if (!string.IsNullOrEmpty(goods))
                {
                    string[] goodsEntries = goods.Split('|');
                    if (goodsEntries != null && goodsEntries.Length > 0)
                    {
                        for (int i = 0; i < goodsEntries.Length; i++)
                        {
                            reward.Add(GoodsManager.GetDummyGoodsData(goodsEntries[i]));
                        }
                    }
                }
                List<GoodsData> listThree = GetListByGoods3();
                if (listThree != null)
                {
                    reward.AddRange(listThree);
                }
            }
           
            return reward;
        }
        /// <summary>
        /// Parses CostGoods with '|' between entries and ',' inside an entry; InitView and
        /// RefreshItems read each key as a goods ID and each value as the count the exchange
        /// consumes.
        /// </summary>
        public Dictionary<int, int> GetConsumesGoodsDir()
        {
            return UIHelper.GetSplitDic(GetStaticData().CostGoods, '|', ',');
        }

        /// <summary>
        /// Same separators, applied to Goods2.
        /// </summary>
        public Dictionary<int, int> GetServerGoodsDir()
        {
            return UIHelper.GetSplitDic(GetStaticData().Goods2, '|', ',');
        }
    }

    /// <summary>
    /// Decides whether a row's exchange button is enabled and its tip icon shown; UpdateItemState
    /// turns both on for CanDuiHuan and both off for CanNotDuiHuan.
    /// </summary>
    public enum FuLiPartHappyDayGainState
    {
        CanDuiHuan = 0,

        CanNotDuiHuan = 1,
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuLiItemHappyDay;
    }
    /// <summary>
    /// This window only opens inside the FuLi parent window: when the parent is missing or closed,
    /// this window's type is stored in FuLiBaseLogic.DefaultEnum, the parent is opened instead, and
    /// nothing is loaded here.
    /// </summary>
    public override void Open()
    {
        FuLiPartLogic mFuLiPartLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
        if (mFuLiPartLogic == null || !mFuLiPartLogic.isOpen())
        {
            FuLiBaseLogic.DefaultEnum = (int)UIWinowsType();
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, true, true, true, true);
            return;
        }
        base.m_bIsFullScreenUI = true;
        // An already open instance is closed first, so base.Open and the layout load start from a
        // closed window.
        if (this.isOpen())
        {
            this.Close();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_FULI_ItemHappyDay);
        OpenForm();
    }

    /// <summary>
    /// Clears the activity tip count for this window's tab, then asks the server for the exchange
    /// data and the reward-show notify config; the rows themselves are built by InitItemList, not
    /// here.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        int _activityIndex = FuLiTabVO.GetAvtivityTipIndex((int)UIWinowsType());
        ActivityTipManager.OnChangeItemCountValue(_activityIndex, 0);
        GameInstance.Game.SendRequestExchangeQuery();
        GameInstance.Game.CMD_SPR_NOTIFY_CONFIG((int)SprNotifyType.REWARD_SHOW);
    }
    /// <summary>
    /// Binds the window widgets by name; the hint button toggles the help panel, while a click on
    /// the collider only hides it.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_ActivityTime = GetLabel(ActivityTime);
        m_HelpLb = GetLabel(HelpLb);
        m_Tip = GetLabel(Tip);

        m_FuLiPartZhanLiItem = GetGameObject(n_FuLiPartZhanLiItem);

        m_panel = GetUIScrollView(n_panel);

        m_Award = GetGrid(n_Award);

        m_BtnHint = GetTMButton(BtnHint);
        m_HelpPanel = GetGameObject(HelpPanel);
        m_Collider = GetTMButton(Collider);

        m_BtnHint.MouseLeftButtonUp = (s) =>
        {
            m_HelpPanel.SetActive(!m_HelpPanel.activeSelf);
        };

        m_Collider.MouseLeftButtonUp = (s) =>
        {
            m_HelpPanel.SetActive(false);
        };
    }

    /// <summary>
    /// Redraws the row for data through UpdateItemState, which reads the state from data itself.
    /// </summary>
    public void SetState(FuLiPartHappyDayItemData data, FuLiPartHappyDayGainState state)
    {
        UpdateItemState(data);
    }

    /// <summary>
    /// Redraws one row in a fixed order: the count label, then RefreshItems rebuilding the cost and
    /// reward table, then the button and tip icon. The order matters because RefreshItems can set
    /// the state to CanNotDuiHuan when a cost good is short, and the switch below has to see that.
    /// </summary>
    void UpdateItemState(FuLiPartHappyDayItemData item)
    {
        if (!this.mZhanLiItems.ContainsKey(item.ID))
        {
            return;
        }

        GameObject itemObj = this.mZhanLiItems[item.ID];

        TMButton m_BtnGet = GetTMButton(n_BtnGet, itemObj);

        GameObject m_HuoDongTipIcon = GetGameObject(n_HuoDongTipIcon, itemObj);

        UILabel m_day = GetLabel(n_day, itemObj);

        string opInt = string.Empty;

        // A DaliyRefresh of zero or less picks one label text, and any positive value picks the
        // other.
        if (item.GetStaticData().DaliyRefresh <= 0)
        {
            opInt = Localization.Get("STR_DUIHUANCISHU6046");
        }
        else
        {
            opInt = Localization.Get("STR_JINRIDUIHUANCISHU6047");
        }

        // With Quantityl 5 and hasExchange 2 the label ends in "2/5"; at 5 the count sits inside a
        // second colour tag, and each "[-]" closes an NGUI colour block.
        if (item.hasExchange < item.GetStaticData().Quantityl)
        {
            m_day.text = "[8dacc8]" + opInt + "[-] " + item.hasExchange + "/" + item.GetStaticData().Quantityl;
        }
        else
        {
            m_day.text = "[8dacc8]" + opInt + "[-][f94f4f] " + item.hasExchange + "/" + item.GetStaticData().Quantityl + "[-]";
        }
        RefreshItems(item, itemObj);

        // Read after RefreshItems, so both a reached limit and a short cost good leave the button
        // disabled.
        switch (item.mZhanLiItemGainStates)
        {
            case FuLiPartHappyDayGainState.CanDuiHuan:
                {
                    m_BtnGet.isEnabled = true;
                    break;
                }

            case FuLiPartHappyDayGainState.CanNotDuiHuan:
                {
                    m_BtnGet.isEnabled = false;
                    break;
                }
        }
        m_HuoDongTipIcon.SetActive(item.mZhanLiItemGainStates == FuLiPartHappyDayGainState.CanDuiHuan);
    }

    /// <summary>
    /// Rebuilds the whole list from one exchange config: first the activity time label from
    /// result.Time, then one cloned row per config entry, then the optional tip and help texts.
    /// </summary>
    public void InitItemList(ClientConfigExchange result)
    {
        string str = result.Time;
        OpenTimeClass.openTime = str;
        // Time is comma separated, with a mode in the first field.
        string[] timeStr = str.Split(',');
        if (timeStr != null && timeStr.Length > 0)
        {
            // Mode 1 counts days from the server start time: for "1,0,7" the start shows server
            // start plus 0 days and the end shows server start plus 6 days, so the end day is
            // inclusive. When only the mode is present, the defaults 0 and 1 put the server start
            // date at both ends.
            if (Global.SafeConvertToInt32(timeStr[0]) == 1)
            {
                int startDay = 0;
                int endDay = 1;
                if (timeStr != null && timeStr.Length > 1)
                {
                    Int32.TryParse(timeStr[1], out startDay);
                    Int32.TryParse(timeStr[2], out endDay);
                }
                DateTime dtBegin = Global.GetServerStartTime();
                dtBegin = dtBegin.AddDays(startDay);
                DateTime dtEnd = Global.GetServerStartTime();
                dtEnd = dtEnd.AddDays(endDay-1);
                m_ActivityTime.text = Localization.Get("STR_HUODONGSHIJIAN358") + dtBegin.ToString("yyyy.MM.dd") + "-" + dtEnd.ToString("yyyy.MM.dd");

            }
            else if (Global.SafeConvertToInt32(timeStr[0]) == 2)
            {
                // Mode 2 carries date-time text in fields 1 and 2; only the part before the first
                // space is kept and '-' becomes '.', so text shaped like Y-M-D h:m shows as Y.M.D.
                string date1 = timeStr[1].Split(' ')[0].Replace("-", ".");
                string date2 = timeStr[2].Split(' ')[0].Replace("-", ".");
                m_ActivityTime.text = Localization.Get("STR_HUODONGSHIJIAN358") + date1 + "-" + date2;
            }
        }

        // A null config returns after only the time label has changed, leaving the earlier rows
        // and collections as they were.
        Dictionary<Int32, ClientConfigExchangeItem> config = result.config;
        if (config == null)
        {
            return;
        }
        var j = config.GetEnumerator();
        int index = 0;
        // All three collections and the grid are emptied before rows are created, so IDs and rows
        // from an earlier call do not remain.
        mZhanLiItems.Clear();
        mZhanLiItemIDs.Clear();
        if (mZhanLiData != null)
        {
            mZhanLiData.Clear();
        }
        m_Award.Clear();
        while (j.MoveNext())
        {
            var exchangeItem = j.Current.Value;

            // Each entry gets a fresh clone of the template under the grid.
            GameObject item = NGUITools.AddChild(m_Award.gameObject, m_FuLiPartZhanLiItem);

            item.SetActive(true);

            FuLiPartHappyDayItemData d = InitData(exchangeItem);
            d.serverGood = -1;

            // A repeated ID replaces the earlier row in the map, while both clones stay under the
            // grid.
            if (mZhanLiItems.ContainsKey(exchangeItem.ID))
            {
                mZhanLiItems[exchangeItem.ID] = item;
            }
            else
            {
                mZhanLiItems.Add(exchangeItem.ID, item);
            }

            if (mZhanLiData != null)//初始化战力Item0~n
            {
                if (mZhanLiData.ContainsKey(exchangeItem.ID))
                {
                    mZhanLiData[exchangeItem.ID] = d;
                }
                else
                {
                    mZhanLiData.Add(exchangeItem.ID, d);
                }
            }

            mZhanLiItemIDs.Add(exchangeItem.ID);                   //存储对应的ID

            // Counts already cached from UpdateZhanLiGiftGainStates are applied before the row is
            // drawn, so rows show them even when the counts arrived before the config.
            int exchangeCount = 0;//兑换次数
            if (activeData != null && activeData.TryGetValue(exchangeItem.ID, out exchangeCount))
            {
                if (mZhanLiData == null)
                {
                    continue;//发这条消息初始化时候这里传过来的是空
                }

                if (!mZhanLiData.ContainsKey(exchangeItem.ID))
                {
                    continue;//这条消息初始化的时候也是空
                }

                mZhanLiData[exchangeItem.ID].hasExchange = exchangeCount;
            }

            // index sets the stagger of the row's appear tween in InitView.
            InitView(item, d, index);
            index++;
        }

        m_Award.enabled = true;

        // The text goes through Localization.Get and then Global.GetLang; a result equal to the
        // key itself counts as missing and hides the label, any other text shows it.
        string tipKey = "STR_FULIHAPPY_TIP";
        string tip = Global.GetLang(Localization.Get(tipKey));
        tip = tip.Equals(tipKey) ? string.Empty : tip;

        bool isEmptyTip = tip.Equals(string.Empty);

        if (m_Tip != null)
        {
            m_Tip.gameObject.SetActive(!isEmptyTip);
            if (!isEmptyTip)
            {
                m_Tip.text = tip;
            }
        }


        // Same rule for the help panel text.
        string hintKey = "STR_FULIHAPPY_HINT";
        string hint = Global.GetLang(Localization.Get(hintKey));
        hint = hint.Equals(hintKey) ? string.Empty : hint;

        bool isEmptyHint = hint.Equals(string.Empty);

        if (m_HelpLb != null)
        {
            m_HelpLb.gameObject.SetActive(!isEmptyHint);
            if (!isEmptyHint)
            {
                m_HelpLb.text = hint;
            }
        }
    }
    /// <summary>
    /// Fills a freshly cloned row: wires the exchange button, sets the label, lays out cost icons,
    /// an equals sign and reward icons, then calls UpdateItemState and starts the row's appear
    /// tween.
    /// </summary>
    void InitView(GameObject itemObj, FuLiPartHappyDayItemData itemData, int index)
    {
        TMButton m_BtnGet = GetTMButton(n_BtnGet, itemObj);

        UILabel m_day = GetLabel(n_day, itemObj);

        GameObject item = GetGameObject(n_item, itemObj);

        GameObject itemGoods = GetGameObject(n_GoodsIconAward, itemObj);

        UITable m_award = GetTable(n_award, itemObj);

        ClientConfigExchangeItem upZhanLiGifts = itemData.GetStaticData();

        // The button starts disabled and UpdateItemState enables it when allowed; the click
        // handler checks isEnabled again, and the request carries the config ID captured in
        // upZhanLiGifts.
        m_BtnGet.isEnabled = false;
        m_BtnGet.MouseLeftButtonUp = delegate (GameObject e)
        {
            if (!m_BtnGet.isEnabled)
            {
                return;
            }
            GameInstance.Game.SendRequestExchangeItem(upZhanLiGifts.ID);
        };

        string opInt = string.Empty;

        if (itemData.GetStaticData().DaliyRefresh <= 0)
        {
            opInt = Localization.Get("STR_DUIHUANCISHU6046");
        }
        else
        {
            opInt = Localization.Get("STR_JINRIDUIHUANCISHU6047");
        }

        // Only the label text is set here; UpdateItemState appends the count straight after.
        m_day.text = "[8dacc8]" + opInt + "[-]";

        //列出goods1礼包里的物品
        List<GoodsData> rewardGoods = itemData.GetGoodsDir();
        //列出兑换消耗的物品
        Dictionary<int, int> consumeGoods = itemData.GetConsumesGoodsDir();
        //设置奖励区域字
        if (consumeGoods != null && consumeGoods.Count > 0)
        {
            // Cost goods come first, each showing owned/required: owning 4 of 10 gives "4/10"
            // inside a colour tag, while owning 12 gives a plain "12/10". Unlike RefreshItems,
            // this pass leaves the row state unchanged.
            var j = consumeGoods.GetEnumerator();
            int interations = 0;
            int Count = consumeGoods.Count;
            while (j.MoveNext())
            {
                if (m_award == null)
                {
                    break;
                }
                GameObject goods = NGUITools.AddChild(m_award.gameObject, itemGoods);

                GoodsIcon icon = GetGoodsIcon();
                icon.GoodsId = j.Current.Key;
                icon.SetPartent(goods.transform);

                if ((icon.gameObject.GetComponent<UIDragScrollView>() == null))
                {
                    icon.gameObject.AddComponent<UIDragScrollView>();
                }

                icon.OnMouseButtonUp = delegate (GameObject s)
                {
                    TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);
                };

                UILabel count = GetLabel("count", goods);
                UISprite opeIcon = GetSprite("opeIcon", goods);


                Int32 Value = j.Current.Value;
                int iCount = GoodsManager.GetTotalGoodsCountByID(j.Current.Key);
                if (iCount >= Value)
                {
                    count.text = iCount + "/" + Value;
                }
                else
                {
                    count.text = "[f94f4f]" + iCount + "/" + Value + "[-]";
                }

                // After the last cost entry an extra cell shows the equals sprite with empty text,
                // separating costs from rewards; with 3 cost entries it is added when interations
                // is 2.
                if (interations == Count - 1)
                {
                    // = sign 处理
                    GameObject goodsEqualSign = NGUITools.AddChild(m_award.gameObject, itemGoods);
                    UILabel equalSignLabel = GetLabel("count", goodsEqualSign);
                    UISprite equalSignIcon = GetSprite("opeIcon", goodsEqualSign);
                    equalSignIcon.gameObject.SetActive(true);
                    equalSignIcon.spriteName = "FuLi_DengHao";
                    equalSignLabel.text = "";
                }
                m_award.Reposition();
                interations++;
            }
            // Reward icons follow, with blank count text and the operator sprite hidden; they sit
            // inside the cost branch, so a row with no cost entries draws no rewards here.
            if (m_award != null && rewardGoods != null && rewardGoods.Count > 0)
            {
                var y = rewardGoods.GetEnumerator();
                while (y.MoveNext())
                {
                    GameObject goods = NGUITools.AddChild(m_award.gameObject, itemGoods);

                    GoodsIcon icon = GetGoodsIcon(y.Current);
                    icon.SetPartent(goods.transform);

                    if ((icon.gameObject.GetComponent<UIDragScrollView>() == null))
                    {
                        icon.gameObject.AddComponent<UIDragScrollView>();
                    }

                    icon.OnMouseButtonUp = delegate (GameObject s)
                    {
                        TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);
                    };

                    UILabel count = GetLabel("count", goods);
                    UISprite opeIcon = GetSprite("opeIcon", goods);
                    if (opeIcon != null)
                    {
                        opeIcon.gameObject.SetActive(false);
                    }
                    count.text = "";

                    m_award.Reposition();
                }
            }
        }
        UpdateItemState(itemData);

        // The row starts at scale zero with its table hidden; the tween delay is 0.3 s plus 0.1 s
        // per index, so the row at index 2 starts after 0.5 s, and only when the tween finishes is
        // the table repositioned and shown.
        item.transform.localScale = Vector3.zero;

        if (m_award != null)
        {
            m_award.gameObject.SetActive(false);
        }
        TweenScale t = item.GetComponent<TweenScale>();
        t.delay = 0.3f + index * 0.1f;
        t.PlayForward();
        t.AddOnFinished(() =>
        {
            if (m_award != null)
            {
                m_award.Reposition();
                m_award.gameObject.SetActive(true);
            }
        });
    }

    /// <summary>
    /// Rebuilds the row's goods table with the same layout as InitView, and in addition marks the
    /// row CanNotDuiHuan when any cost good is short.
    /// </summary>
    void RefreshItems(FuLiPartHappyDayItemData itemData, GameObject itemObj)
    {
        UILabel m_day = GetLabel(n_day, itemObj);
        m_day.gameObject.SetActive(true);

        GameObject item = GetGameObject(n_item, itemObj);

        GameObject itemGoods = GetGameObject(n_GoodsIconAward, itemObj);

        UITable m_award = GetTable(n_award, itemObj);
        if (m_award != null)
        {
            // Before rebuilding, the serverGood of every row, not only this one, is reset to -1,
            // so the next RefreshServerGood appends the server-chosen icon again.
            m_award.Clear();
            //先清空再刷新
            if (mZhanLiData != null)
            {
                var zlDatas = mZhanLiData.GetEnumerator();
                while (zlDatas.MoveNext())
                {
                    zlDatas.Current.Value.serverGood = -1;
                }
                zlDatas.Dispose();
            }
            //列出goods1礼包里的物品
            List<GoodsData> rewardGoods = itemData.GetGoodsDir();
            //列出兑换消耗的物品
            Dictionary<int, int> consumeGoods = itemData.GetConsumesGoodsDir();
            //设置奖励区域字
            if (consumeGoods != null && consumeGoods.Count > 0)
            {
                var j = consumeGoods.GetEnumerator();
                int interations = 0;
                int Count = consumeGoods.Count;
                while (j.MoveNext())
                {
                    GameObject goods = NGUITools.AddChild(m_award.gameObject, itemGoods);
                    GoodsIcon icon = GetGoodsIcon();
                    icon.GoodsId = j.Current.Key;
                    icon.SetPartent(goods.transform);

                    if ((icon.gameObject.GetComponent<UIDragScrollView>() == null))
                    {
                        icon.gameObject.AddComponent<UIDragScrollView>();
                    }

                    icon.OnMouseButtonUp = delegate (GameObject s)
                    {
                        TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);
                    };

                    UILabel count = GetLabel("count", goods);
                    UISprite opeIcon = GetSprite("opeIcon", goods);


                    Int32 Value = j.Current.Value;
                    int iCount = GoodsManager.GetTotalGoodsCountByID(j.Current.Key);
                    // Owning fewer than required both colours the text and sets the row state to
                    // CanNotDuiHuan, which the property getter then keeps.
                    if (iCount >= Value)
                    {
                        count.text = iCount + "/" + Value;
                    }
                    else
                    {
                        count.text = "[f94f4f]" + iCount + "/" + Value + "[-]";
                        itemData.mZhanLiItemGainStates = FuLiPartHappyDayGainState.CanNotDuiHuan;
                    }


                    if (interations == Count - 1)
                    {
                        // = sign 处理
                        GameObject goodsEqualSign = NGUITools.AddChild(m_award.gameObject, itemGoods);
                        UILabel equalSignLabel = GetLabel("count", goodsEqualSign);
                        UISprite equalSignIcon = GetSprite("opeIcon", goodsEqualSign);
                        equalSignIcon.gameObject.SetActive(true);
                        equalSignIcon.spriteName = "FuLi_DengHao";
                        equalSignLabel.text = "";
                    }
                    m_award.Reposition();
                    interations++;
                }
                // As in InitView, rewards are only drawn inside the cost branch.
                if (rewardGoods != null && rewardGoods.Count > 0)
                {
                    var y = rewardGoods.GetEnumerator();
                    while (y.MoveNext())
                    {
                        GameObject goods = NGUITools.AddChild(m_award.gameObject, itemGoods);

                        GoodsIcon icon = GetGoodsIcon(y.Current);
                        icon.SetPartent(goods.transform);

                        if ((icon.gameObject.GetComponent<UIDragScrollView>() == null))
                        {
                            icon.gameObject.AddComponent<UIDragScrollView>();
                        }

                        icon.OnMouseButtonUp = delegate (GameObject s)
                        {
                            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);
                        };

                        UILabel count = GetLabel("count", goods);
                        UISprite opeIcon = GetSprite("opeIcon", goods);
                        if (opeIcon != null)
                        {
                            opeIcon.gameObject.SetActive(false);
                        }
                        count.text = "";

                        m_award.Reposition();
                    }
                }
            }
        }
    }

    //更新4000刷新消息
    public void RefreshServerGood(Dictionary<int, int> serverData)
    {
        // Stored before use so UpdateZhanLiGiftGainStates and RefreshAll can replay it after rows
        // are rebuilt; a null map clears the cache.
        serverSaveData = serverData;
        if (serverData != null)
        {
            var itorServerData = serverData.GetEnumerator();
            while (itorServerData.MoveNext())
            {
                // Each entry maps a config ID to a key in that row's Goods2 as parsed by
                // GoodsManager.ParseArray; a negative key, an unknown ID or a key absent from the
                // parse is ignored. For example, {7: 1} appends the Goods2 entry with key 1 to row
                // 7.
                int id = itorServerData.Current.Key;
                int randomGoods = itorServerData.Current.Value;
                GameObject itemObj = null;
                FuLiPartHappyDayItemData itemData = null;
                ClientConfigExchangeItem staticData = null;
                if (mZhanLiItems.ContainsKey(id))
                {
                    itemObj = mZhanLiItems[id];
                }
                if (mZhanLiData.ContainsKey(id))
                {
                    itemData = mZhanLiData[id];
                }
                if (itemData != null && itemObj != null && randomGoods >= 0)
                {
                    staticData = itemData.GetStaticData();
                    DictionaryView<int, GoodsData> randomDic = null;
                    if (staticData != null && staticData.Goods2 != null)
                    {
                        randomDic = GoodsManager.ParseArray(staticData.Goods2);
                    }
                    if (randomDic != null && randomDic.ContainsKey(randomGoods))
                    {
                        GoodsData goodData = randomDic[randomGoods];
                        // An icon is appended only while serverGood is negative, and serverGood
                        // then takes the goods ID, so replaying the same map adds no second icon
                        // until RefreshItems resets it.
                        if (itemData.serverGood < 0)
                        {
                            itemData.serverGood = goodData.GoodsID;
                            GameObject itemGoods = GetGameObject(n_GoodsIconAward, itemObj);
                            UITable m_award = GetTable(n_award, itemObj);

                            if (m_award != null)
                            {
                                GameObject goods = NGUITools.AddChild(m_award.gameObject, itemGoods);
                                GoodsIcon icon = GetGoodsIcon(goodData);
                                icon.SetPartent(goods.transform);

                                if ((icon.gameObject.GetComponent<UIDragScrollView>() == null))
                                {
                                    icon.gameObject.AddComponent<UIDragScrollView>();
                                }

                                icon.OnMouseButtonUp = delegate (GameObject s)
                                {
                                    TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);
                                };

                                UILabel count = GetLabel("count", goods);
                                UISprite opeIcon = GetSprite("opeIcon", goods);
                                if (opeIcon != null)
                                {
                                    opeIcon.gameObject.SetActive(false);
                                }
                                count.text = "";

                                m_award.Reposition();
                            }
                        }
                    }
                }
            }
            itorServerData.Dispose();
        }
    }

    /// <summary>
    /// Wraps one config entry in new row state with the same ID, zero exchanges, the default
    /// CanDuiHuan state and serverGood -1.
    /// </summary>
    FuLiPartHappyDayItemData InitData(ClientConfigExchangeItem upZhanLiGifts)
    {
        FuLiPartHappyDayItemData item = new FuLiPartHappyDayItemData();

        item.ID = upZhanLiGifts.ID;

        item.ItemData = upZhanLiGifts;
        return item;
    }

    /// <summary>
    /// Empties the row collections, then nulls them and the cached server map before the base
    /// close.
    /// </summary>
    public override void Close()
    {
        if (this.mZhanLiItems != null)
        {
            this.mZhanLiItems.Clear();
        }

        if (this.mZhanLiItemIDs != null)
        {
            this.mZhanLiItemIDs.Clear();
        }

        if (this.mZhanLiData != null)
        {
            this.mZhanLiData.Clear();
        }

        mZhanLiItems = null;
        mZhanLiItemIDs = null;
        mZhanLiData = null;
        serverSaveData = null;
        base.Close();
    }

    /// <summary>
    /// Pending single-row update from UpdateZhanLiGiftGainState; an ID of -1 means nothing is
    /// pending, and RefreshAll resets both fields to -1.
    /// </summary>
    int ID = -1;
    int count = -1;

    /// <summary>
    /// Applies a pending update once the panel is active and enabled, which covers a count that
    /// arrived while the panel was hidden.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (ID < 0)
        {
            return;
        }

        if (aTmUIPanel != null && aTmUIPanel.isActiveAndEnabled)
        {
            RefreshAll();
        }
    }
    /// <summary>
    /// The parameter shadows the activeData field; a non-null map is stored there for InitItemList.
    /// Each known ID gets its count and a redraw, then the cached server rewards are replayed,
    /// because the redraws rebuilt the goods tables.
    /// </summary>
    public void UpdateZhanLiGiftGainStates(Dictionary<Int32, Int32> activeData)
    {

        if (activeData != null)
        {
            this.activeData = activeData;
        }

        for (int i = 0; i < mZhanLiItemIDs.Count; i++)
        {
            if (activeData != null)
            {
                int exchangeCount = 0;//兑换次数
                if (activeData.TryGetValue(mZhanLiItemIDs[i], out exchangeCount))
                {

                    if (mZhanLiData == null)
                    {
                        continue;//发这条消息初始化时候这里传过来的是空
                    }

                    if (!mZhanLiData.ContainsKey(mZhanLiItemIDs[i]))
                    {
                        continue;//这条消息初始化的时候也是空
                    }

                    mZhanLiData[mZhanLiItemIDs[i]].hasExchange = exchangeCount;
                }
            }

            // A row is redrawn only when its position is below mZhanLiItems.Count and state exists
            // for its ID.
            if (i < mZhanLiItems.Count)
            {
                if (mZhanLiData == null)
                {
                    continue;
                }
                if (!mZhanLiData.ContainsKey(mZhanLiItemIDs[i]))
                {
                    continue;
                }
                UpdateItemState(mZhanLiData[mZhanLiItemIDs[i]]);
            }
        }
        if (serverSaveData != null)
        {
            RefreshServerGood(serverSaveData);
        }
    }

    /// <summary>
    /// Records the new count for one ID; if the panel is visible RefreshAll applies it now,
    /// otherwise Update applies it once the panel becomes active.
    /// </summary>
    public void UpdateZhanLiGiftGainState(int ID, int count)
    {
        this.ID = ID;
        this.count = count;
        if (aTmUIPanel != null && aTmUIPanel.isActiveAndEnabled)
        {
            RefreshAll();
        }
    }

    /// <summary>
    /// Writes the pending count into its row and redraws that row, redraws every other row, replays
    /// the server reward map, then clears the pending pair so Update stops calling this. When the
    /// pending ID has no state, every row is still redrawn with its existing counts.
    /// </summary>
    void RefreshAll()
    {
        if (mZhanLiData != null && mZhanLiData.Count > 0)
        {
            if (mZhanLiData.ContainsKey(ID))
            {
                mZhanLiData[ID].hasExchange = count;
                SetState(mZhanLiData[ID], mZhanLiData[ID].mZhanLiItemGainStates);
            }
            var itor = mZhanLiData.GetEnumerator();
            while (itor.MoveNext())
            {
                KeyValuePair<int, FuLiPartHappyDayItemData> item = itor.Current;
                if (item.Key != ID)
                {
                    UpdateItemState(itor.Current.Value);
                }
            }
        }
        if (serverSaveData != null)
        {
            RefreshServerGood(serverSaveData);
        }
        ID = -1;
        count = -1;
    }
}
