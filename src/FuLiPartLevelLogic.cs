/*
 * Shows the level-up gift rows of the welfare window and keeps each row's claim state in step with
 * the server. Opening goes through the parent welfare window when that window is missing or
 * closed. Once the layout loads, InitializeComponent asks the server for the claimed-gift flags
 * and builds one row per configured gift for the player's base occupation. The flag reply arrives
 * in UpdateAwardGainStates, which sets each item's state from a bit list, sorts the data and
 * redraws the rows; a single claim reply goes through UpdateAwardGainState instead.
 * m_AwardItemList and m_AwardItemData are paired by index, and goodpool holds the reward icons
 * that GoodClear hands back to GoodIconManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.Common;
using AldaRix.UIEngine;
using Server.Data;

public class FuLiPartLevelLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the level gifts taken and the answer to taking one reach the window while it is
    /// open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        // Base registrations run first, then the two gift handlers are added beside them.
        base.RegisterSocketEvent();
        // The flag query reply is a serialized list of ints read over its whole byte length; each
        // int carries 32 claim bits, which GetBitValue decodes per gift.
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_QUERYUPLEVELGIFTINFO, e => UpdateAwardGainStates(DataHelperEx.BytesToObject<List<int>>(e.bytesData, 0, e.bytesData.Length)));
        // The claim reply carries the gift ID as its first text field, and SafeConvertToInt32
        // turns it into the ID passed to UpdateAwardGainState.
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_GETUPLEVELGIFTAWARD, e => UpdateAwardGainState(AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[0])));
    }

    #region 控件常量
    /// <summary>
    /// Child names looked up inside each row copy; each must match the object name in the loaded
    /// row layout, or the lookup in InitView finds nothing.
    /// </summary>
    protected const string n_BtnGet = "BtnGet";
    protected const string n_day = "day";
    protected const string n_yiwancheng = "yiwancheng";
    protected const string n_GoodsIconAward = "GoodsIconAward";
    protected const string n_item = "item";
    protected const string n_award = "award";
    private const string n_Level = "Level";//等级
    private const string n_tian = "tian";
    private const string n_LeftSP = "LeftSP";
    private const string n_RightSP = "RightSP";
    private const string n_DayParent = "DayParent";
    //////////////////////////////////////////////////
    protected const string n_FuLiPartLevelItem = "FuLiPartLevelItem";
    protected const string n_panel = "panel";
    protected const string n_Award = "Award";

    protected const string n_HuoDongTipIcon = "HuoDongTipIcon";

    #endregion
    #region 控件变量

    protected GameObject m_FuLiPartLevelItem = null;

    protected UIScrollView m_panel;
    protected UIGrid m_Award;
    #endregion
    /// <summary>
    /// Vertical spacing per row in InitItems, where row n is placed at y = -(n * awardItemHeight).
    /// </summary>
    private int awardItemHeight;
    public FuLiPartLevelLogic()
    {
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuLiItemLevel;
    }
    /// <summary>
    /// When the parent welfare window (E_UIWindow_FuLiLogic) is missing or not open, this page
    /// stores its own window type in FuLiBaseLogic.DefaultEnum and opens the parent instead of
    /// loading itself. Only with the parent already open does it load its own layout.
    /// </summary>
    public override void Open()
    {
        FuLiPartLogic fuLiPartLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
        if (fuLiPartLogic == null || !fuLiPartLogic.isOpen())
        {
            FuLiBaseLogic.DefaultEnum = (int)this.UIWinowsType();
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, true, true, true, true);
        }
        else
        {
            this.m_bIsFullScreenUI = true;
            // An instance that is already open is closed first, which releases its icons and drops
            // its row lists, before the layout is loaded again.
            if (this.isOpen())
            {
                Close();
            }
            base.Open();
            LoadUIByPath(UIConst.UI_FULI_ItemLevel);
            OpenForm();
        }
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {
    }
    /// <summary>
    /// Controls are looked up first because InitItems adds rows under m_Award from the
    /// m_FuLiPartLevelItem template. The flag query goes out before the rows are built, and the
    /// reply later reads the lists that InitItems fills.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_FuLiPartLevelItem = GetGameObject(n_FuLiPartLevelItem);
        m_panel = GetUIScrollView(n_panel);
        m_Award = GetGrid(n_Award);
        AldaRix.GameEngine.Network.GameInstance.Game.SpriteQueryUpLevelGiftFlagList();
        GoodClear();
        InitItems();
    }
    /// <summary>
    /// Rebuilds each item's state from the server bit list: claimed if its bit is set, otherwise
    /// CanGain when IsSatisfyCondition holds, otherwise CanNotGain. m_GainedAwardIDs is reset to
    /// just the claimed IDs, so it mirrors the latest reply.
    /// </summary>
    public void UpdateAwardGainStates(List<int> activeData)
    {
        var iter = m_AwardItemData.GetEnumerator();
        m_GainedAwardIDs.Clear();
        // Icons from the last drawing go back to the pool, because each row is redrawn through
        // InitView, which takes new icons.
        GoodClear();
        int i = 0;
        while (iter.MoveNext())
        {
            FuLiPartLevelItemData item = iter.Current;
            // Gift ID n reads bit 2n+1 of the list. For ID 20 that is bit 41, which GetBitValue
            // finds in element 1 at position 9.
            int bit = GetBitValue(activeData, item.ID * 2 + 1);
            if (bit == 1)//领取
            {
                item.GiftGainState = FuLiPartLevelGainState.Gained;
                m_GainedAwardIDs.Add(item.ID);
            }
            else if (item.IsSatisfyCondition())// 未领取条件满足
            {
                item.GiftGainState = FuLiPartLevelGainState.CanGain;
            }
            else// 未领取条件不满足
            {
                item.GiftGainState = FuLiPartLevelGainState.CanNotGain;
            }

            i++;
        }
        iter.Dispose();
        // Sorting reorders the data only. Row objects stay in place, so row i is then redrawn with
        // the i-th sorted item.
        m_AwardItemData.Sort();

        var tor = m_AwardItemList.GetEnumerator();
        i = 0;
        while (tor.MoveNext())
        {
            // Rows with no matching data item are left as they are.
            if (m_AwardItemData.Count > i)
            {
                FuLiPartLevelItemData itemData = m_AwardItemData[i];
                if (itemData != null)
                {
                    UpdateItemState(i, m_AwardItemData[i]);
                }
            }
            ++i;
        }
    }
    /// <summary>
    /// Builds one row per config entry whose occupation equals the player's base occupation from
    /// CalcOriginalOccupationID, in the dictionary's enumeration order. Entries for other
    /// occupations are skipped without using up an index. A missing or empty config logs an error
    /// and returns before the lists are cleared.
    /// </summary>
    private void InitItems()
    {
        DictionaryView<int, FuLiLevelVO> fuLiLevel = ConfigVO<FuLiLevelVO>.Instance.GetData();
        if (fuLiLevel == null || fuLiLevel.Count == 0)
        {
            MUDebug.LogError("Up Level Config is Empty");
            return;
        }
        var tor = fuLiLevel.GetEnumerator();
        int originalocccupation = (int)AldaRix.GameEngine.Logic.Global.CalcOriginalOccupationID(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation);
        int count = 0;
        m_AwardItemList.Clear();
        m_AwardItemData.Clear();

        // Both lists were just cleared, so these counts are 0 here and each row and item goes
        // through Add.
        int c_AwardItemList = m_AwardItemList.Count;
        int c_AwardItemData = m_AwardItemData.Count;

        while (tor.MoveNext())
        {
            FuLiLevelVO upLevelGifts = tor.Current.Value;
            if (upLevelGifts.occupation != originalocccupation)
                continue;
            // Each row is a copy of m_FuLiPartLevelItem parented under the grid, then activated.
            GameObject item = NGUITools.AddChild(m_Award.gameObject, m_FuLiPartLevelItem);
            item.SetActive(true);
            item.transform.localPosition = new Vector3(0, -(count * awardItemHeight), 0);
            if (c_AwardItemList > count)
            {
                m_AwardItemList[count] = item;
            }
            else
            {
                m_AwardItemList.Add(item);
            }
            // Data and row are stored under the same index count, which keeps m_AwardItemList and
            // m_AwardItemData aligned for UpdateItemState.
            FuLiPartLevelItemData fuLiPartLevelItemData = InitData(count, upLevelGifts);
            InitView(item, fuLiPartLevelItemData, count);
            if (c_AwardItemData > count)
            {
                m_AwardItemData[count] = fuLiPartLevelItemData;
            }
            else
            {
                m_AwardItemData.Add(fuLiPartLevelItemData);
            }
            count++;
        }
        tor.Dispose();
        // The grid component is switched on only after all rows are in place.
        m_Award.enabled = true;
    }
    /// <summary>
    /// Treats the list as a bit array of 32 bits per int, lowest bit first: bit whichOne lives in
    /// element whichOne / 32 at position whichOne % 32. An index past the end returns 0, so a short
    /// reply reads as unclaimed. For example, whichOne 33 tests element 1 against mask 1 &lt;&lt; 1
    /// = 2.
    /// </summary>
    public int GetBitValue(List<int> values, int whichOne)
    {
        int groupIndex = whichOne / 32;
        int bitIndex = whichOne % 32;
        if (values.Count <= groupIndex)
            return 0;
        int intValue = values[groupIndex];
        if ((intValue & (1 << bitIndex)) != 0)
            return 1;
        return 0;
    }
    /// <summary>
    /// Reward icons taken from GoodIconManager for all rows; GoodClear releases them and empties
    /// the list.
    /// </summary>
    List<GoodsIcon> goodpool = new List<GoodsIcon>();
    /// <summary>
    /// Draws one row from its data. It replaces the claim button's click handler, shows the tip
    /// icon only for CanGain, writes and positions the level text, adds one reward icon per gift
    /// good, and starts the row's scale-in tween. It runs again on every state update, so each call
    /// appends fresh icons to goodpool.
    /// </summary>
    private void InitView(GameObject itemObj, FuLiPartLevelItemData itemData, int index)
    {
        TMButton m_BtnGet = GetTMButton(n_BtnGet, itemObj);
        UILabel lblDay = GetLabel(n_day, itemObj);
        GameObject lblYwc = GetGameObject(n_yiwancheng, itemObj);
        GameObject itemBg = GetGameObject(n_item, itemObj);
        GameObject goodsIconAward = GetGameObject(n_GoodsIconAward, itemObj);
        UIGrid gridAward = GetGrid(n_award, itemObj);
        GameObject huoDongTipIcon = GetGameObject(n_HuoDongTipIcon, itemObj);
        UISprite dashi = GetSprite(n_Level, itemObj);
        UILabel lblTian = GetLabel(n_tian, itemObj);

        FuLiLevelVO upLevelGifts = itemData.GetStaticData();
        GameObject LeftSP = GetGameObject(n_LeftSP, itemObj);
        GameObject RightSP = GetGameObject(n_RightSP, itemObj);
        GameObject DayParent = GetGameObject(n_DayParent, itemObj);

        // The handler compares free bag slots with the number of gift goods before asking the
        // server for the gift. With too little space it shows a hint and sends nothing; for
        // example, three goods and two free slots stop here.
        m_BtnGet.MouseLeftButtonUp = (GameObject e) =>
        {
            if (m_BtnGet.isEnabled)
            {
                if (upLevelGifts != null)
                {
                    var giftGoods = upLevelGifts.GetGiftGoodDataArray();
                    if (giftGoods != null)
                    {
                        if (GoodsManager.GetBaoGuoSpaceCount() < giftGoods.Count)
                        {
                            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_LINGQUSHIBAIBEIBAO5994"),0,MainHintLogic.HintIconType.Goods);
                            return;
                        }
                    }
                    AldaRix.GameEngine.Network.GameInstance.Game.SpriteGetUpLevelGiftFlagList(upLevelGifts.ID);
                }
            }
        };

        if (goodpool == null)
        {
            goodpool = new List<GoodsIcon>();
        }
        if (itemData.GiftGainState != FuLiPartLevelGainState.CanGain)
        {
            huoDongTipIcon.SetActive(false);
        }
        else
        {
            huoDongTipIcon.SetActive(true);
        }
        // Levels below 400 show as a plain number with the DaShi sprite hidden. From 400 up,
        // GetDaShiLevel picks the sprite suffix and GetNormalLevel gives the number shown.
        if (upLevelGifts.level < 400)
        {
            if (dashi) dashi.gameObject.SetActive(false);

            lblDay.text = upLevelGifts.level.ToString();
            lblDay.transform.localPosition = new Vector3(-350, 37, 0);
            if (LeftSP)
                LeftSP.transform.localPosition = new Vector3(-438, 13, 0);
            if (RightSP)
                RightSP.transform.localPosition = new Vector3(-324, 13, 0);
            if (DayParent)
                DayParent.transform.localPosition = Vector3.zero;
        }
        else
        {
            if (dashi)
            {
                dashi.gameObject.SetActive(true);
                int red = AldaRix.GameEngine.Logic.Global.GetDaShiLevel(upLevelGifts.level);
                dashi.spriteName = string.Format("DaShi_{0}", red);
            }

            int lvTemp = AldaRix.GameEngine.Logic.Global.GetNormalLevel(upLevelGifts.level);
            lblDay.text = lvTemp + string.Empty;
            if (LeftSP)
                LeftSP.transform.localPosition = new Vector3(-461, 13, 0);
            if (DayParent)
            {
                // The shown number's digit count sets the offsets: three or more digits move
                // DayParent by 31 and RightSP to -289, two digits move DayParent by 12, and one
                // digit leaves it at zero.
                if (lvTemp >= 100)
                {
                    DayParent.transform.localPosition = new Vector3(31, 0, 0);
                    if (RightSP)
                    {
                        RightSP.transform.localPosition = new Vector3(-289, 13, 0);
                    }
                }
                else if (lvTemp >= 10)
                {
                    DayParent.transform.localPosition = new Vector3(12, 0, 0);

                    if (RightSP)
                    {
                        RightSP.transform.localPosition = new Vector3(-305, 13, 0);
                    }
                }
                else
                {
                    DayParent.transform.localPosition = Vector3.zero;
                    if (RightSP)
                    {
                        RightSP.transform.localPosition = new Vector3(-305, 13, 0);
                    }
                }
            }
            lblDay.transform.localPosition = new Vector3(-350, 30, 0);
        }

        // The button always starts disabled here. UpdateItemState enables it afterwards for
        // CanGain rows, so rows drawn only by InitItems stay disabled until the flag reply.
        m_BtnGet.isEnabled = false;
        if (gridAward != null && gridAward.transform.childCount == 0)
        {
            foreach (var item in goodpool)
            {
                for (int j = 0; j < gridAward.transform.childCount; j++)
                {
                    GoodsIcon tmp = item;
                    GoodsIcon tmpChild = gridAward.transform.GetChild(j).GetComponent<GoodsIcon>();
                    if (tmp.GoodsId == tmpChild.GoodsId)
                    {
                        GoodIconManager.ReleaseGoodsIcon(item);
                    }
                }
            }
        }
        // Each gift good with non-null data gets a pooled icon under the row's grid, a cleared
        // texture, a drag forwarder so dragging an icon still scrolls the list, and a click that
        // opens the goods tip.
        var upgradeGoodsArry = upLevelGifts.GetGiftGoodDataArray();
        if (upgradeGoodsArry != null)
        {
            var tor = upgradeGoodsArry.GetEnumerator();
            while (tor.MoveNext())
            {
                GoodsData goodsData = tor.Current.Value;
                GoodsIcon goodsIcon = GoodIconManager.GetGoodsIcon();
                if (goodsIcon != null && gridAward != null && goodsData != null)
                {
                    goodsIcon.SetPartent(gridAward.transform);
                    goodsIcon.gameObject.SetActive(true);
                    goodsIcon.GoodImg.gameObject.GetComponent<UITexture>().mainTexture = null;
                    goodsIcon.goodsData = goodsData;
                    goodsIcon.CanNotUseSprite.gameObject.SetActive(false);
                    // Pooled icons can already carry UIDragScrollView, so it is added only when
                    // missing.
                    if (goodsIcon.gameObject.GetComponent<UIDragScrollView>() == null)
                        goodsIcon.gameObject.AddComponent<UIDragScrollView>();
                    goodsIcon.OnMouseButtonUp = (GameObject s) =>
                    {
                        TMTools.ShowTip(goodsIcon.GetComponent<GoodsIcon>(), AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, goodsIcon.goodsData);
                    };
                    goodpool.Add(goodsIcon);
                }
            }
        }
        if (gridAward != null)
        {
            // Asks the grid to lay out the newly added icons.
            gridAward.repositionNow = true;
        }
        // Scale is set to zero before the tween so the row grows in. The delay is 0.3 s plus 0.1 s
        // per index, so row 3 starts after 0.6 s.
        itemBg.transform.localScale = Vector3.zero;
        TweenScale ts = itemBg.GetComponent<TweenScale>();
        ts.delay = 0.3f + index * 0.1f;
        ts.PlayForward();
    }

    /// <summary>
    /// 更新领取奖励的状态
    /// </summary>
    /// <param name="ID"></param>
    public void UpdateAwardGainState(int ID)
    {
        // The claimed ID is recorded once. Only the matching item changes state, but all rows are
        // redrawn after sorting, since its new state can change the order.
        if (!m_GainedAwardIDs.Contains(ID))
            m_GainedAwardIDs.Add(ID);
        // All icons are released because the redraw below rebuilds the icons of each row.
        GoodClear();
        var iter = m_AwardItemData.GetEnumerator();
        int i = 0;
        while (iter.MoveNext())
        {
            if (iter.Current.ID == ID)
            {
                FuLiPartLevelItemData item = iter.Current;
                if (m_GainedAwardIDs.Contains(item.ID))
                {
                    item.GiftGainState = FuLiPartLevelGainState.Gained;
                }
                else if (item.IsSatisfyCondition())
                {
                    item.GiftGainState = FuLiPartLevelGainState.CanGain;
                }
                else
                {
                    item.GiftGainState = FuLiPartLevelGainState.CanNotGain;
                }
            }
            i++;
        }
        iter.Dispose();
        m_AwardItemData.Sort();

        i = 0;
        var tor = m_AwardItemList.GetEnumerator();
        while (tor.MoveNext())
        {
            if (m_AwardItemData.Count > i)
            {
                UpdateItemState(i, m_AwardItemData[i]);
            }
            ++i;
        }
    }
    /// <summary>
    /// Redraws row i through InitView, then sets the button and the completed flag: CanGain shows
    /// an enabled button, CanNotGain shows a disabled one, and Gained hides the button and shows
    /// the flag.
    /// </summary>
    private void UpdateItemState(int i, FuLiPartLevelItemData item)
    {
        GameObject awardItem = m_AwardItemList[i];
        TMButton m_BtnGet = GetTMButton(n_BtnGet, awardItem);
        GameObject gainedFlagObj = GetGameObject(n_yiwancheng, awardItem);
        InitView(awardItem, item, i);
        switch (item.GiftGainState)
        {
            case FuLiPartLevelGainState.CanGain:
                m_BtnGet.isEnabled = true;
                m_BtnGet.gameObject.SetActive(true);
                gainedFlagObj.gameObject.SetActive(false);
                break;
            case FuLiPartLevelGainState.CanNotGain:
                m_BtnGet.isEnabled = false;
                m_BtnGet.gameObject.SetActive(true);
                gainedFlagObj.gameObject.SetActive(false);
                break;
            case FuLiPartLevelGainState.Gained:
                m_BtnGet.gameObject.SetActive(false);
                gainedFlagObj.gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// With shenge above 0, the condition value packs both numbers as shenge * 10000 + level, so
    /// shenge 2 and level 50 give 20050. Otherwise the value is the level alone, and TiaoJianType
    /// is 1 in both cases.
    /// </summary>
    private FuLiPartLevelItemData InitData(int i, FuLiLevelVO upLevelGifts)
    {
        FuLiPartLevelItemData itemData = new FuLiPartLevelItemData();
        itemData.ID = upLevelGifts.ID;
        if (upLevelGifts.shenge > 0)
        {
            itemData.TiaoJian = string.Format(Localization.Get("STR_SHENJI6052"), upLevelGifts.shenge, upLevelGifts.level);
            itemData.TiaoJianType = 1;
            itemData.TiaoJianValue = upLevelGifts.shenge * 10000 + upLevelGifts.level;
        }
        else
        {
            itemData.TiaoJian = string.Format(Localization.Get("STR_JI1986"), upLevelGifts.level);
            itemData.TiaoJianType = 1;
            itemData.TiaoJianValue = upLevelGifts.level;
        }
        return itemData;
    }

    /// <summary>
    /// Reward icons return to the pool before both row lists are cleared and set to null, and the
    /// base close runs last.
    /// </summary>
    public override void Close()
    {
        GoodClear();
        if (this.m_AwardItemList != null)
        {
            this.m_AwardItemList.Clear();
            this.m_AwardItemList = null;
        }
        if (this.m_AwardItemData != null)
        {
            m_AwardItemData.Clear();
            m_AwardItemData = null;
        }
        base.Close();
    }
    /// <summary>
    /// Null entries are skipped. The list is emptied afterwards, so a second call releases nothing
    /// twice.
    /// </summary>
    void GoodClear()
    {
        if (goodpool != null)
        {
            foreach (var item in goodpool)
            {
                if (item != null)
                {
                    GoodIconManager.ReleaseGoodsIcon(item);
                }
            }
            goodpool.Clear();
        }
    }
    /// <summary>
    /// Row objects and their data are paired by index, and m_GainedAwardIDs holds the gift IDs
    /// known to be claimed.
    /// </summary>
    List<GameObject> m_AwardItemList = new List<GameObject>();
    List<FuLiPartLevelItemData> m_AwardItemData = new List<FuLiPartLevelItemData>();
    List<int> m_GainedAwardIDs = new List<int>();
}
