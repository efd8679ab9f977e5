/*
 * Shows a list of gifts, each tied to a required value, with reward icons, a claim button and a
 * claimed marker. Only gifts whose occupation matches the player's base occupation get rows. Open
 * only loads the layout when the parent welfare window is already open. Otherwise it opens that
 * parent instead. Once the layout loads, one row is built per matching config entry and a status
 * call goes out. Server messages then update the per-gift state, re-sort the data list and rebind
 * rows by position. Row objects and data entries therefore stay paired only by index.
 */
using UnityEngine;
using System.Collections.Generic;
using Server;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.GameEngine;

public class FuLiPartZhanLiLogic : AldaRix.UIEngine.SelroRel
{
    /// <summary>
    /// Names of child objects, looked up under the window or under a row by the GetGameObject,
    /// GetLabel, GetGrid and GetTMButton helpers.
    /// </summary>
    protected const string n_FuLiPartZhanLiItem = "FuLiPartZhanLiItem";
    protected const string n_panel = "panel";
    protected const string n_Award = "Award";
    protected const string n_BtnGet = "BtnGet";
    protected const string n_day = "day";
    protected const string n_yiwancheng = "yiwancheng";
    protected const string n_GoodsIconAward = "GoodsIconAward";
    protected const string n_item = "item";
    protected const string n_award = "award";
    protected const string n_HuoDongTipIcon = "HuoDongTipIcon";

    /// <summary>
    /// Row template, cloned once per matching gift under the m_Award grid.
    /// </summary>
    protected GameObject m_FuLiPartZhanLiItem;
    protected UIScrollView m_panel;
    protected UIGrid m_Award;

    /// <summary>
    /// Parallel to mZhanLiData by index: row i always displays data entry i, so re-sorting the data
    /// moves gifts between rows.
    /// </summary>
    private List<GameObject> mZhanLiItems = new List<GameObject>();
    private List<FuLiPartZhanLiItemData> mZhanLiData = new List<FuLiPartZhanLiItemData>();

    //列表项高度
    public int itemHeight = 110;

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_FuLiItemZhanLi;
    }

    /// <summary>
    /// 注册网络通信处理函数: the gifts' states (by ID: 2 claimed, 1 reached) and a claim's answer (the gift's ID) reach
    /// the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // A payload that deserializes to null becomes an empty dictionary, so the list is still
        // sorted and redrawn with unchanged states.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERY_COMBAT_GIFT, e => UpdateZhanLiGiftGainStates(DataHelperEx.BytesToObject<Dictionary<int, int>>(e.bytesData, 0, e.bytesData.Length) ?? new Dictionary<int, int>()));
        // The claim answer carries the gift ID as text in its first field, which is converted to
        // an int.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_COMBAT_GIFT, e => UpdateZhanLiGiftGainState(Global.SafeConvertToInt32(e.fields[0])));
    }

    public override void Open()
    {
        FuLiPartLogic fuliLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
        // When the parent window is missing or closed, this window's type is stored in
        // FuLiBaseLogic.DefaultEnum and the parent is opened; this window's own UI is not loaded
        // on that path.
        if (fuliLogic == null || !fuliLogic.isOpen())
        {
            FuLiBaseLogic.DefaultEnum = (int)UIWinowsType();
            TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_FuLiLogic, true, true, true, true);
            return;
        }

        this.m_bIsFullScreenUI = true;
        // An already open instance is closed first, which also drops its two lists, before the
        // layout is loaded again.
        if (this.isOpen())
        {
            this.Close();
        }
        base.Open();
        this.LoadUIByPath(UIConst.UI_FULI_ItemZhanLi);
        this.OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_FuLiPartZhanLiItem = GetGameObject(n_FuLiPartZhanLiItem);
        m_panel = GetUIScrollView(n_panel);
        m_Award = GetGrid(n_Award);

        GameInstance.Game.SpriteGetUpZhanLiGiftFlagList();

        InitItemList();
    }

    /// <summary>
    /// Fills a row's label and reward grid from a config entry. Icons come from GoodIconManager and
    /// are parented to the grid without reusing existing children. No claim handler or state
    /// display is set here.
    /// </summary>
    public void InitItemPanel(GameObject go, FuLiZhanLiVO vo)
    {
        TMButton m_BtnGet = GetTMButton(n_BtnGet, go);
        UILabel label = GetLabel(n_day, go);
        GameObject yiwanchengObj = GetGameObject(n_yiwancheng, go);
        GameObject goodsIconAwardObj = GetGameObject(n_GoodsIconAward, go);
        UIGrid award = GetGrid(n_award, go);
        
        label.text = vo.needZhanli.ToString();
        
        DictionaryView<int, GoodsData> goods = vo.GetGiftGoodDataArray();
        
        if (award != null)
        {
            DictionaryView<int, GoodsData>.Enumerator goodsIt = goods.GetEnumerator();   
            while (goodsIt.MoveNext())
            {
                GoodsIcon goodsIcon = GoodIconManager.GetGoodsIcon();
                goodsIcon.SetPartent(award.transform);
                goodsIcon.gameObject.SetActive(true);
                
                GoodsData goodsData = goodsIt.Current.Value;
                if (goodsData != null)
                {
                    goodsIcon.goodsData = goodsData;

                    goodsIcon.CanNotUseSprite.gameObject.SetActive(false);
                    goodsIcon.OnMouseButtonUp = delegate(GameObject s)
                    {
                        // The tip is built from the icon's own current goodsData, not from the
                        // loop variable.
                        TMTools.ShowTip(goodsIcon.GetComponent<GoodsIcon>(), TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsIcon.GetComponent<GoodsIcon>().goodsData);
                    };
                }
            }
        }
    }

    /// <summary>
    /// Applies a full status map. Each ID found in mZhanLiData gets value 2 as Gained, 1 as CanGain
    /// and anything else as CanNotGain. IDs with no matching entry are ignored. Entries missing
    /// from the map keep their previous state.
    /// </summary>
    public void UpdateZhanLiGiftGainStates(Dictionary<int, int> activeData)
    {
        //释放图标
        ReleaseGoodIcons();

        Dictionary<int, int>.Enumerator enumerator = activeData.GetEnumerator();
        int index = 0;
        while (enumerator.MoveNext())
        {
           
            int key;
            int value;
            key = enumerator.Current.Key;
            value = enumerator.Current.Value;
            
            for (int i = 0; i < mZhanLiData.Count; i++)
            {

                if (mZhanLiData[i].ID == key)
                {
                    if (value == 2)
                    {
                        mZhanLiData[i].mZhanLiItemGainStates = FuLiPartZhanLiGainState.Gained;
                    }
                    else if (value == 1)
                    {
                        mZhanLiData[i].mZhanLiItemGainStates = FuLiPartZhanLiGainState.CanGain;
                    }
                    else
                    {
                        mZhanLiData[i].mZhanLiItemGainStates = FuLiPartZhanLiGainState.CanNotGain;
                    }
                    
                    break;
                }
            }
            index++;
        }
        enumerator.Dispose();
        
        // Sorting uses FuLiPartZhanLiItemData's own ordering. RefreshData then rebinds every row,
        // so for example if entry ID 6 sorts ahead of ID 5, row 0 now shows ID 6.
        mZhanLiData.Sort();
        RefreshData();
    }

    /// <summary>
    /// Marks a single gift as claimed after the claim answer arrives. An ID not in the list changes
    /// nothing, but the list is still re-sorted and redrawn.
    /// </summary>
    public void UpdateZhanLiGiftGainState(int ID)
    {
        //释放图标
        ReleaseGoodIcons();

        List<FuLiPartZhanLiItemData>.Enumerator enumerator = mZhanLiData.GetEnumerator();
        int index = 0;
        while (enumerator.MoveNext())
        {
            FuLiPartZhanLiItemData itemData = enumerator.Current;
            
            if (itemData.ID == ID)
            {
                if (itemData.mZhanLiItemGainStates != FuLiPartZhanLiGainState.Gained)
                {
                    itemData.mZhanLiItemGainStates = FuLiPartZhanLiGainState.Gained;
                }
                break;
            }
            index++;
        }
        enumerator.Dispose();
       
        mZhanLiData.Sort();
        RefreshData();
    }

    //刷新数据
    private void RefreshData()
    {
        List<FuLiPartZhanLiItemData>.Enumerator enumerator = mZhanLiData.GetEnumerator();
        int index = 0;
        while (enumerator.MoveNext())
        {
            FuLiPartZhanLiItemData itemData = enumerator.Current;
            if (mZhanLiItems.Count > index)
            {
                UpdateItemState(index,itemData);
            }
            index++;
        }
        enumerator.Dispose();
    }

    /// <summary>
    /// InitView rebinds the row's label, icons and click handler to the entry first, so the row
    /// matches the entry now at this index; the entry's state then sets the button, claimed marker
    /// and tip icon.
    /// </summary>
    private void UpdateItemState(int i, FuLiPartZhanLiItemData item)
    {
        //根据index，找到相应的物体，查看状态并刷新。
        GameObject itemRow = mZhanLiItems[i];
        InitView(itemRow, item,i);
        TMButton m_BtnGet = GetTMButton(n_BtnGet, itemRow);
        GameObject tipObj = GetGameObject(n_HuoDongTipIcon, itemRow);
        GameObject yiwanchengObj = GetGameObject(n_yiwancheng, itemRow);

        switch (item.mZhanLiItemGainStates)
        {
            // Claimable: the button is shown and clickable, and the claimed marker is hidden.
            case FuLiPartZhanLiGainState.CanGain:
                m_BtnGet.isEnabled = true;
                m_BtnGet.gameObject.SetActive(true);
                yiwanchengObj.gameObject.SetActive(false);
                break;
            // Not yet reached: the button stays visible but disabled, and its click handler
            // returns early on disabled buttons.
            case FuLiPartZhanLiGainState.CanNotGain:
                m_BtnGet.isEnabled = false;
                m_BtnGet.gameObject.SetActive(true);
                yiwanchengObj.gameObject.SetActive(false);
                break;
            // Claimed: the button is hidden and the marker shown; isEnabled is left as it was.
            case FuLiPartZhanLiGainState.Gained:
                m_BtnGet.gameObject.SetActive(false);
                yiwanchengObj.gameObject.SetActive(true);
                break;
        }

        // The tip icon is lit only for claimable gifts.
        tipObj.SetActive(item.mZhanLiItemGainStates == FuLiPartZhanLiGainState.CanGain);

    }

    /// <summary>
    /// Builds one row per config entry whose occupation equals the player's base occupation from
    /// CalcOriginalOccupationID. The data entry holds only the gift ID, and its state stays at the
    /// default until a status message arrives. A null config table leaves the lists untouched.
    /// </summary>
    private void InitItemList()
    {
        //释放图标
        ReleaseGoodIcons();
        DictionaryView<int, FuLiZhanLiVO> allZhanLiGifts = ConfigVO<FuLiZhanLiVO>.Instance.GetData();
        if (allZhanLiGifts == null)
        {
            return;
        }

        DictionaryView<int, FuLiZhanLiVO>.Enumerator enumerator = allZhanLiGifts.GetEnumerator();
        int index = 0;
        mZhanLiItems.Clear();
        mZhanLiData.Clear();
        int totalObjCount = mZhanLiItems.Count;
        int totalDataCount = mZhanLiData.Count;
        while (enumerator.MoveNext())
        {
            FuLiZhanLiVO upZhanLiGifts = enumerator.Current.Value;
            if ((int)AldaRix.GameEngine.Logic.Global.CalcOriginalOccupationID(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation) != upZhanLiGifts.occupation)
            {
                continue;
            }

            // Each row is a clone of the template added as a child of the m_Award grid and
            // activated, since the template itself may be inactive.
            GameObject item = NGUITools.AddChild(m_Award.gameObject, m_FuLiPartZhanLiItem);
            item.SetActive(true);

            FuLiPartZhanLiItemData itemData = InitData(upZhanLiGifts);

            InitView(item, itemData,index);
            
            if (totalObjCount > index)
            {
                mZhanLiItems[index] = item;
            }
            else
            {
                mZhanLiItems.Add(item);
            }

            if (totalDataCount > index)
            {
                mZhanLiData[index] = itemData;
            }
            else
            {
                mZhanLiData.Add(itemData);   
            }

            index++;
        }
        // The grid is enabled only after all rows are added.
        m_Award.enabled = true;
    }

    /// <summary>
    /// Binds one row to a data entry through its config entry. If the config or its goods are null
    /// the row is left as it was. The row index only sets the animation delay.
    /// </summary>
    private void InitView(GameObject itemObj, FuLiPartZhanLiItemData itemData, int index)
    {
        TMButton m_BtnGet = GetTMButton(n_BtnGet, itemObj);
        UILabel label = GetLabel(n_day, itemObj);
        GameObject yiwanchengObj = GetGameObject(n_yiwancheng, itemObj);
        GameObject itemObject = GetGameObject(n_item, itemObj);
        GameObject goodsIconAwardObj = GetGameObject(n_GoodsIconAward, itemObj);
        UIGrid award = GetGrid(n_award, itemObj);

        FuLiZhanLiVO upZhanLiGifts = itemData.GetStaticData();
        if (upZhanLiGifts == null)
        {
            return;
        }

        DictionaryView<int, GoodsData> goods = upZhanLiGifts.GetGiftGoodDataArray();
        if (goods == null)
        {
            return;
        }
        // The handler captures this entry's config and goods. Each rebind replaces it, so after a
        // re-sort the button claims the gift now shown in its row.
        m_BtnGet.MouseLeftButtonUp = delegate(GameObject e)
        {
            if (!m_BtnGet.isEnabled)
            {
                return;
            }
            if (upZhanLiGifts != null)
            {
                // Free bag slots must cover the number of reward goods. For example, 3 goods with
                // 2 free slots shows the bag-full hint and sends nothing.
                if (goods != null && GoodsManager.GetBaoGuoSpaceCount() < goods.Count)
                {
                    Super.HintMainText(Localization.Get("STR_LINGQUSHIBAIBEIBAO5994"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }
                GameInstance.Game.SpriteGetUpZhanLiGiftFlagList(upZhanLiGifts.ID);
            }
        };
        label.text = upZhanLiGifts.needZhanli.ToString();
       
        int preNum = 0;
        if (award != null)
        {
            // Existing icon children are reused. With 4 children and 2 goods, children 0 and 1 are
            // refilled and children 2 and 3 are hidden. With 1 child and 3 goods, two new icons
            // are created and parented to the grid.
            preNum = award.transform.childCount;
            DictionaryView<int, GoodsData> giftGoods = upZhanLiGifts.GetGiftGoodDataArray();
            if (preNum > giftGoods.Count)
            {
                for (int i = giftGoods.Count; i < award.transform.childCount; ++i)
                {
                    award.transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            int j = 0;
            DictionaryView<int, GoodsData>.Enumerator it = giftGoods.GetEnumerator();
            while (it.MoveNext())
            {
                GoodsIcon goodsIcon = null;
                if (preNum > j)
                {
                    goodsIcon = award.transform.GetChild(j).GetComponent<GoodsIcon>();
                }
                else
                {
                    goodsIcon = GetGoodsIcon();
                    goodsIcon.SetPartent(award.transform);
                }
                // The drag forwarder is added once per icon. It points at the scroll view on the
                // grid's parent, so dragging on an icon scrolls the list.
                if (goodsIcon.gameObject.GetComponent<UIDragScrollView>() == null)
                {
                    UIDragScrollView dragScrollView = goodsIcon.gameObject.AddComponent<UIDragScrollView>();
                    dragScrollView.scrollView = award.transform.parent.gameObject.GetComponent<UIScrollView>();
                }
                goodsIcon.gameObject.SetActive(true);
                GoodsData goodsData = it.Current.Value;
                if (goodsData != null)
                {
                    goodsIcon.goodsData = goodsData;
                    goodsIcon.OnMouseButtonUp = delegate(GameObject s)
                    {
                        TMTools.ShowTip(goodsIcon.GetComponent<GoodsIcon>(), TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsIcon.GetComponent<GoodsIcon>().goodsData);
                    };
                }
                j++;
            }
            award.repositionNow = true;
            //点亮效果
            itemObject.transform.localScale = Vector3.zero;
            TweenScale tween = itemObject.GetComponent<TweenScale>();
            tween.delay = 0.3f + index * 0.1f;
            tween.PlayForward();
        }
       
    }

    /// <summary>
    /// Only the ID is copied, and the state is left at its default value.
    /// </summary>
    private FuLiPartZhanLiItemData InitData(FuLiZhanLiVO upZhanLiGifts)
    {
        FuLiPartZhanLiItemData itemData = new FuLiPartZhanLiItemData();
        itemData.ID = upZhanLiGifts.ID;
        return itemData;
    }

    /// <summary>
    /// Both lists are cleared and set to null before the base window closes.
    /// </summary>
    public override void Close()
    {
        if (mZhanLiItems != null)
        {
            mZhanLiItems.Clear();
            mZhanLiItems = null;
        }

        if (mZhanLiData != null)
        {
            mZhanLiData.Clear();
            mZhanLiData = null;
        }
        
        base.Close();
    }

}
