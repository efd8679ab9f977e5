/*
 * Shows a top-up gift window that opens only inside the FuLiLogic window. It has one row per item
 * in the key-0 group of the FuLiChongZhiTypeVO config, and each row shows a required amount,
 * reward icons and a claim button. InitializeComponent builds the rows together with a parallel
 * itemData list. When the layout has loaded, a query for activity 27 goes to the server, and the
 * reply comes back through the observer registered in RegisterSocketEvent. ReSetUIByCommd then
 * stores each item's claim flag, sorts the data and redraws every row. Claim clicks send the row's
 * item ID to the server, and top-up clicks open the top-up window.
 */
using System.Linq;
using Server.Data;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;

public class FuLiGiftChongZhiLogic : SelroRel
{
    /// <summary>
    /// These names are passed to the GetLabel, GetGrid and GetGameObject lookups. n_day is the
    /// label that shows a row's MinYuanBao amount, and n_yiwancheng is the marker shown once a gift
    /// has been claimed.
    /// </summary>
    protected const string n_miaoshu = "miaoshu";
    protected const string n_FuLiPartChongZhiItem = "FuLiPartChongZhiItem";
    protected const string n_panel = "panel";
    protected const string n_GoodsIcon = "GoodsIcon";
    protected const string n_Award = "Award";
    protected const string n_BtnGet = "BtnGet";
    protected const string n_BtnChongZhi = "BtnChongZhi";
    protected const string n_zuanshiIcon = "zuanshiIcon";
    protected const string n_day = "day";
    protected const string n_BtnGetLabel = "BtnGetLabel";
    protected const string n_yiwancheng = "yiwancheng";
    protected const string n_item = "item";
    protected const string n_award = "award";
    protected const string n_tian = "tian";
    protected const string n_denglu = "denglu";
    protected const string n_tianNum = "tianNum";
    private const string n_ChongZhi = "ChongZhi";
    protected const string n_HuoDongTipIcon = "HuoDongTipIcon";

    protected UILabel LblYiChongzhi;
    protected GameObject m_FuLiPartChongZhiItem;
    protected UIScrollView m_panel;
    protected GameObject m_GoodsIcon;
    protected UIGrid listbox;
    /// <summary>
    /// The per-row control fields from here down are reassigned by every lookup in InitItem,
    /// UpdateItemType, UpdateLingquFlag and the icon helpers. They therefore refer to whichever row
    /// was handled last, and each helper fetches them again from the row object it is given.
    /// </summary>
    protected TMButton BtnLingqu;
    protected TMButton BtnChongZhi;
    protected UISprite m_zuanshiIcon;
    protected UILabel LblNeed;
    protected UILabel m_BtnGetLabel;
    protected UILabel m_tian;
    protected UILabel LblCondition;
    protected UILabel LblBtnLabel;
    protected GameObject SprYilingqu;
    protected GameObject m_item;
    protected GameObject m_HuoDongTipIcon;
    protected UIGrid m_award;
    private TMButton m_ChongZhi;
    List<Vector3> positions = new List<Vector3>();
    /// <summary>
    /// itemList holds the row objects in the order showList created them, and that on-screen order
    /// never changes.
    /// </summary>
    private List<GameObject> itemList = new List<GameObject>();
    List<GoodsIcon> goodpool = new List<GoodsIcon>();
    /// <summary>
    /// itemData starts parallel to itemList. After ReSetUIByCommd sorts it, itemData[n] is whatever
    /// data gets drawn into row itemList[n], so a row's content can move to another row.
    /// </summary>
    List<FuLiGiftChongZhiItemData> itemData = new List<FuLiGiftChongZhiItemData>();
    public FuLiGiftChongZhiLogic()
    {
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// The daily top-up gifts' state (activityType:flags) reaches the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERY_PAYACTIVE_INFO, e =>
        {
            // Replies for other activity types are ignored. For type 27, the type field is dropped
            // and the remaining fields are passed on, so strArr[0] in ReSetUIByCommd is the
            // comma-separated flag list.
            if (Global.SafeConvertToInt32(e.fields[0]) == 27)
            {
                ReSetUIByCommd(e.fields.Skip(1).ToArray(), true);
            }
        });
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuLiGiftChongZhi;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The reply to this query arrives through the observer above. The rows and itemData were
        // already built in InitializeComponent, so the reply has data to update.
        GameInstance.Game.QueryPayActiveInfo(Global.Data.roleData.RoleID, 27);
    }

    public override void Close()
    {
        // GoodClear hands every icon held in goodpool back to GoodIconManager before the lists are
        // emptied.
        GoodClear();
        positions.Clear();
        itemList.Clear();
        itemData.Clear();
        // After clearing, the lists are set to null, and only then does the base window close.
        positions = null;
        itemList  = null;
        itemData  = null;
        base.Close();
    }
    public override void Open()
    {
        FuLiPartLogic instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
        // This window is only built while the FuLiLogic window is open. Otherwise this window's
        // type is stored in FuLiBaseLogic.DefaultEnum, the parent window is opened instead, and
        // the method returns without loading anything here.
        if (instance == null || !instance.isOpen())
        {
            FuLiBaseLogic.DefaultEnum = (int)UIWinowsType();
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, true, true, true, true);
            return;
        }
        m_bIsFullScreenUI = true;
        // An instance that is already open is closed first, so that base.Open, the layout load and
        // OpenForm run on a closed window.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_FULI_GIFT_CHONGZHI);
        OpenForm();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        LblYiChongzhi = GetLabel(n_miaoshu);
        m_FuLiPartChongZhiItem = GetGameObject(n_FuLiPartChongZhiItem);
        m_panel = GetUIScrollView(n_panel);
        m_GoodsIcon = GetGameObject(n_GoodsIcon);
        listbox = GetGrid(n_Award);
        m_ChongZhi = GetTMButton(n_ChongZhi);
        InitPartData();
        m_ChongZhi.MouseLeftButtonUp = (p) => { TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi, true, false, true, true); };
    }

    private void InitPartData()
    {
        showList();
    }

    /// <summary>
    /// Returns "dl_app" when Context.IsHaiwai is set and "dl_android" in every other case.
    /// </summary>
    private string setpaytype()
    {
        string payType = "dl_android";

        if (Context.IsHaiwai)
        {
            payType = "dl_app";
        }


        return payType;
    }

    //显示item
    private void showList()
    {
        // Only the config entry with key 0 is read. Its AllItemVO items are turned into rows in
        // enumeration order, and ReSetUIByCommd later depends on that same order.
        DictionaryView<int, FuLiChongZhiTypeVO> tempActiveData = ConfigVO<FuLiChongZhiTypeVO>.Instance.GetData();

        DictionaryView<int, FuLiChongZhiVO>.Enumerator e = tempActiveData[0].AllItemVO.GetEnumerator();
        int index = 0;
        while (e.MoveNext())
        {
            GameObject rowObj = NGUITools.AddChild(listbox.gameObject, m_FuLiPartChongZhiItem);
            FuLiChongZhiVO _data = e.Current.Value;

            FuLiGiftChongZhiItemData item = new FuLiGiftChongZhiItemData();
            item.ID       = _data.ID;
            // Every row is built as type 1, so UpdateItemType sets the condition label to
            // STR_LEIJICHONGZHI6015 and hides the n_tianNum label.
            item.ItemType = (byte)1;
            UpdateItemType(rowObj, item.ItemType);
            InitItem(rowObj, item);            
            //播放动画
            m_item = GetGameObject(n_item, rowObj);
            // Scaling to zero hides the row's item until its tween starts. Each tween is delayed
            // by 0.3 s plus 0.1 s per earlier row, so row 0 starts at 0.3 s and row 3 starts at
            // 0.6 s.
            m_item.transform.localScale = Vector3.zero;
            TweenScale scale = m_item.GetComponent<TweenScale>();
            scale.delay = 0.3f + index * 0.1f;
            scale.PlayForward();

            itemData.Add(item);
            itemList.Add(rowObj);
            ++index;                  
        }
    }

    #region 初始化
    public void InitItem(GameObject obj, FuLiGiftChongZhiItemData item)
    {
        BtnLingqu       = GetTMButton(n_BtnGet, obj);
        BtnChongZhi     = GetTMButton(n_BtnChongZhi, obj);
        m_zuanshiIcon   = GetSprite(n_zuanshiIcon, obj);
        LblNeed         = GetLabel(n_day, obj);
        m_BtnGetLabel   = GetLabel(n_BtnGetLabel, obj);
        SprYilingqu     = GetGameObject(n_yiwancheng, obj);
        m_item          = GetGameObject(n_item, obj);
        m_award         = GetGrid(n_award, obj);
        // The row's MinYuanBao value goes into label n_day. The claim button stays disabled until
        // UpdateLingquFlag sets it from the server flag.
        FuLiChongZhiVO data = item.GetStaticData(-1);
        LblNeed.text = data.MinYuanBao.ToString();
        BtnLingqu.isEnabled = false;

        // The goods string is reloaded on every call, and loadGoodsList destroys the icons already
        // in the grid first, so calling InitItem again does not add duplicate icons.
        loadGoodsList(obj, data.GoodsIDs);


        //为领取选项添加状态
        BtnLingqu.MouseLeftButtonUp = (GameObject s) =>
        {
            // The handler is assigned with =, so each InitItem call replaces the earlier one.
            // After a re-sort, the button sends the ID of the item whose data is now drawn in that
            // row.
            GameInstance.Game.GetChongZhiJiangLi(Global.Data.roleData.RoleID, 27, Convert.ToInt32(item.ID));
        };
        BtnChongZhi.MouseLeftButtonUp = (GameObject e) =>
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi, true, false, true, true);
        };
    }

    private void UpdateItemType(GameObject obj, byte value)
    {       
        m_zuanshiIcon   = GetSprite(n_zuanshiIcon, obj);
        LblNeed         = GetLabel(n_day, obj);
        m_BtnGetLabel   = GetLabel(n_BtnGetLabel, obj);
        m_tian          = GetLabel(n_tian, obj);
        LblCondition    = GetLabel(n_denglu, obj);
        LblBtnLabel     = GetLabel(n_tianNum, obj);
        SprYilingqu     = GetGameObject(n_yiwancheng, obj);
        m_item          = GetGameObject(n_item, obj);
        m_award         = GetGrid(n_award, obj);

        // Types 0, 1 and 4 each set a different localized condition text and hide n_tianNum. Types
        // 2 and 3 clear the n_day amount instead, and only type 3 shows n_tianNum. Any other value
        // changes nothing after the lookups.
        if (value == 0)
        {
            LblBtnLabel.gameObject.SetActive(false);
            LblCondition.text = Localization.Get("STR_MEIRICHONGZHI2345");
        }
        else if (value == 1)
        {
            LblBtnLabel.gameObject.SetActive(false);
            LblCondition.text = Localization.Get("STR_LEIJICHONGZHI6015");
        }
        else if (value == 2)
        {
            LblBtnLabel.gameObject.SetActive(false);
            LblNeed.text = string.Empty;
        }
        else if (value == 3)
        {
            LblBtnLabel.gameObject.SetActive(true);
            LblNeed.text = string.Empty;
        }
        else if (value == 4)
        {
            LblBtnLabel.gameObject.SetActive(false);
            LblCondition.text = Localization.Get("STR_LEIJICHONGZHI465");
        }
    }

    private void UpdateLingquFlag(GameObject obj, int _LingquFlag)
    {
        BtnLingqu = GetTMButton(n_BtnGet, obj);
        m_zuanshiIcon = GetSprite(n_zuanshiIcon, obj);
        LblNeed       = GetLabel(n_day, obj);
        m_BtnGetLabel = GetLabel(n_BtnGetLabel, obj);
        m_tian        = GetLabel(n_tian, obj);
        LblCondition  = GetLabel(n_denglu, obj);
        LblBtnLabel   = GetLabel(n_tianNum, obj);
        SprYilingqu   = GetGameObject(n_yiwancheng, obj);
        m_item        = GetGameObject(n_item, obj);
        m_HuoDongTipIcon = GetGameObject(n_HuoDongTipIcon, obj);
        m_award       = GetGrid(n_award, obj);
        
        //0 不可领取, 1 可领取, 2 已领取
        if (_LingquFlag == 0)
        {
            BtnLingqu.gameObject.SetActive(true);
            BtnLingqu.isEnabled = false;
            SprYilingqu.gameObject.SetActive(false);
            m_HuoDongTipIcon.SetActive(false);
        }
        else if (_LingquFlag == 1)
        {
            BtnLingqu.gameObject.SetActive(true);
            BtnLingqu.isEnabled = true;
            SprYilingqu.gameObject.SetActive(false);
            m_HuoDongTipIcon.SetActive(true);
        }
        else if (_LingquFlag == 2)
        {
            // For a claimed gift, the n_tianNum label and the claim button are both hidden, so
            // only the n_yiwancheng marker is left.
            LblBtnLabel.gameObject.SetActive(false);
            BtnLingqu.gameObject.SetActive(false);
            SprYilingqu.gameObject.SetActive(true);
            m_HuoDongTipIcon.SetActive(false);
        }       
    }

    #endregion 
    private void loadGoodsList(GameObject obj, string goodsIDs)
    {
        m_award = GetGrid(n_award, obj);
        if (m_award != null)
        {
            // The row's earlier icons leave the grid at once, so its next layout holds only the
            // icons added after them.
            for (int i = m_award.transform.childCount - 1; i >= 0; i-- )
            {
                NGUITools.Destroy(m_award.transform.GetChild(i).gameObject);
            }
        }

        // An empty string leaves the grid empty after the clear above.
        if (string.Empty == goodsIDs)
        {
            return;
        }

        // With no '@', the whole string is one reward list shown to every role. With an '@', the
        // first part is filtered by the role's occupation and the second part is shown unfiltered.
        // Any part after the second is not read.
        string[] tmpGoodsIDs = goodsIDs.Split('@');
        if (1 == tmpGoodsIDs.Length)
        {
            loadOtherJiangLiGoodsList(obj, goodsIDs);
        }
        else
        {
            loadOtherJiangLiGoodsList(obj, tmpGoodsIDs[0], true);
            loadOtherJiangLiGoodsList(obj, tmpGoodsIDs[1], false);
        }
    }

    private void loadOtherJiangLiGoodsList(GameObject obj, string goodsStr, bool isOcc = false)
    {
        string _goodsStr = goodsStr.Trim();

        if (string.IsNullOrEmpty(_goodsStr))
        {
            return;
        }
        // Entries are separated by '|' and their fields by ','. An entry that does not have
        // exactly 7 fields is skipped, and the loop moves on to the next one.
        string[] goodsInfoArr = _goodsStr.Split('|');
        if (goodsInfoArr.Length <= 0)
        {
            return;
        }
        string[] goods = null;
        GoodsData gd = null;

        Occupation curOcc = Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation);

        for (int i = 0; i < goodsInfoArr.Length; i++)
        {
            goods = goodsInfoArr[i].Split(',');
            if (goods.Length != 7)
            {
                continue;
            }

            // This check compares the occupation from GoodVOLogic.GetGoodsOccByID with the role's
            // original occupation from CalcOriginalOccupationID. Goods for any other occupation
            // are left out.
            if (isOcc && curOcc != GoodVOLogic.GetGoodsOccByID(Convert.ToInt32(goods[0])))
            {
                continue;
            }

            // The fields are passed in the order 0, 3, 4, 6, 5, 2, 1, so an entry "a,b,c,d,e,f,g"
            // becomes the arguments a, d, e, g, f, c, b. The 0 and the two fixed date strings are
            // the same for every entry.
            gd = GoodsManager.GetDummyGoodsDataMu(
                Global.SafeConvertToInt32(goods[0]),
                Global.SafeConvertToInt32(goods[3]),
                Global.SafeConvertToInt32(goods[4]),
                Global.SafeConvertToInt32(goods[6]),
                Global.SafeConvertToInt32(goods[5]),
                Global.SafeConvertToInt32(goods[2]),
                Global.SafeConvertToInt32(goods[1]),
                0,
                null, "1900-01-01 12:00:00", "1900-01-01 12:00:00");

            addGoodsIcon(obj, gd);

        }
        
        
    }

    private void addGoodsIcon(GameObject obj, GoodsData gd, bool grayShow = false)
    {
        m_award = GetGrid(n_award, obj);
        if (m_award != null)
        {
            // Each reward gets an icon of its own; loadGoodsList removed the row's earlier ones,
            // and the grid lays the new ones out on its next update.
            GoodsIcon goodsIcon = GoodIconManager.GetGoodsIcon();
            goodsIcon.SetPartent(m_award.transform);
            m_award.repositionNow = true;

            // When the goods ID has a GoodVO config entry, the icon gets the full dummy GoodsData.
            // Otherwise only its GoodsId is set.
            GoodVO good = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (good != null)
            {
                goodsIcon.goodsData = gd;
            }
            else
            {
                goodsIcon.GoodsId = gd.GoodsID;
            }
            // The UIDragScrollView lets a drag that starts on an icon scroll the list. It is added
            // only if missing, because icons from GoodIconManager may already carry one.
            if (goodsIcon.gameObject.GetComponent<UIDragScrollView>() == null)
                goodsIcon.gameObject.AddComponent<UIDragScrollView>();
            goodsIcon.OnMouseButtonUp = s =>
            {
                // The tip is built from goodsIcon.goodsData at click time, not from the gd
                // captured when the icon was created.
                TMTools.ShowTip(goodsIcon, TipTypes.GoodsText,
                GoodsOwnerTypes.OtherRole, goodsIcon.goodsData,
                true, null, true, true);
            };
        }
    }

    /// <summary>
    /// Uses the same '|' and ',' format as loadOtherJiangLiGoodsList but puts icons in through
    /// addGoodsIcon2. With isOcc set, each parsed goods item must pass IsGoodsToOccupation.
    /// </summary>
    private void addGoodsIconList(GameObject obj, string goodsStr, bool isOcc = false)
    {
        if (goodsStr == string.Empty)
        {
            return;
        }
        string[] goodsInfoArr = goodsStr.Split('|');
        string[] goods = null;
        GoodsData gd = null;

        if (isOcc)
        {
            for (int i = 0; i < goodsInfoArr.Length; i++)
            {
                string good = goodsInfoArr[i];
                goods = good.Split(',');
                gd = GoodsManager.GetDummyGoodsDataMu(
                    Global.SafeConvertToInt32(goods[0]),
                    Global.SafeConvertToInt32(goods[3]),
                    Global.SafeConvertToInt32(goods[4]),
                    Global.SafeConvertToInt32(goods[6]),
                    Global.SafeConvertToInt32(goods[5]),
                    Global.SafeConvertToInt32(goods[2]),
                    Global.SafeConvertToInt32(goods[1]),
                    0,
                    null, "1900-01-01 12:00:00", "1900-01-01 12:00:00");

                if (!IsGoodsToOccupation(gd.GoodsID))
                {
                    continue;
                }
                addGoodsIcon2(obj, gd, true);
            }
        }
        else
        {
            for (int i = 0; i < goodsInfoArr.Length; i++)
            {
                goods = goodsInfoArr[i].Split(',');
                // Here a malformed entry ends the whole method with return, so no entries after it
                // are shown. loadOtherJiangLiGoodsList only skips such an entry.
                if (goods.Length != 7)
                {
                    return;
                }
                gd = GoodsManager.GetDummyGoodsDataMu(
                    Global.SafeConvertToInt32(goods[0]),
                    Global.SafeConvertToInt32(goods[3]),
                    Global.SafeConvertToInt32(goods[4]),
                    Global.SafeConvertToInt32(goods[6]),
                    Global.SafeConvertToInt32(goods[5]),
                    Global.SafeConvertToInt32(goods[2]),
                    Global.SafeConvertToInt32(goods[1]),
                    0,
                    null, "1900-01-01 12:00:00", "1900-01-01 12:00:00");
                addGoodsIcon2(obj, gd);
            }
        }
    }

    /// <summary>
    /// Does the same work as addGoodsIcon, except that it does not set repositionNow on the grid.
    /// </summary>
    private void addGoodsIcon2(GameObject obj, GoodsData gd, bool isOcc = false, bool grayShow = false)
    {
        m_award = GetGrid(n_award, obj);

        if (m_award != null)
        {
            GoodsIcon goodsIcon = GoodIconManager.GetGoodsIcon();
            goodsIcon.SetPartent(m_award.transform);
            GoodVO good = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);

            if (goodsIcon.gameObject.GetComponent<UIDragScrollView>() == null)
                goodsIcon.gameObject.AddComponent<UIDragScrollView>();
            if (good != null)
            {
                goodsIcon.goodsData = gd;
            }
            else
            {
                goodsIcon.GoodsId = gd.GoodsID;
            }

            goodsIcon.OnMouseButtonUp = s =>
            {
                TMTools.ShowTip(goodsIcon, TipTypes.GoodsText,
                GoodsOwnerTypes.OtherRole, goodsIcon.goodsData,
                true, null, true, true);
            };
        }
    }

    /// <summary>
    /// Returns true when a goods item fits the current role. The goods ID must be above 0 and have
    /// a GoodVO entry.
    /// </summary>
    private bool IsGoodsToOccupation(int nGoodsID)
    {
        if (0 >= nGoodsID)
        {
            return false;
        }

        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(nGoodsID);

        if (null == good)
        {
            return false;
        }

        Occupation goodsOccu = good.ToOccupation;
        int goodsSex = good.ToSex;

        // Occupation.None together with sex -1 means the goods item has no restriction, so it fits
        // every role.
        if (Occupation.None == goodsOccu && -1 == goodsSex)
        {
            return true;
        }

        Occupation curOcc = Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation);
        // A match needs one of three things: the occupation and the sex both match; the occupation
        // matches and the sex is -1; or the occupation is None and the sex matches. For example,
        // goods with occupation None and sex 0 fail for a role whose sex is 1.
        if ((curOcc == goodsOccu && Global.Data.roleData.RoleSex == goodsSex) ||
            (curOcc == goodsOccu && goodsSex == -1) ||
            (Occupation.None == goodsOccu && Global.Data.roleData.RoleSex == goodsSex))
        {
            return true;
        }

        return false;
    }


    //更改UI界面
    public void ReSetUIByCommd(string[] strArr, bool isInit)
    {
        // The flags are matched by position to the config items in enumeration order, not to rows.
        // For example, "2,1,0" marks the first config item as gained, the second as can-gain and
        // the third as cannot-gain.
        string[] tmplist = strArr[0].Split(',');
        //赋值
        DictionaryView<int, FuLiChongZhiTypeVO> tempData = ConfigVO<FuLiChongZhiTypeVO>.Instance.GetData();
        if (tempData != null && tempData.ContainsKey(0))
        {
            DictionaryView<int, FuLiChongZhiVO>.Enumerator e = tempData[0].AllItemVO.GetEnumerator();
            int index = 0;
            while (e.MoveNext())
            {
                for (int i = 0; i < itemData.Count; i++)
                {
                    if (itemData[i].ID == e.Current.Key)
                    {
                        FuLiGiftChongZhiItemData item = itemData[i];
                        // When the server sends fewer flags than there are items, the items
                        // without a flag keep the LingquFlag and GiftGainState they already had.
                        if (tmplist.Length > index)
                        {
                            item.LingquFlag = Global.SafeConvertToInt32(tmplist[index]);
                            if (item.LingquFlag == 0)
                            {
                                item.GiftGainState = OpenServerActiveGiftGainState.CanNotGain;
                            }
                            else if (item.LingquFlag == 1)
                            {
                                item.GiftGainState = OpenServerActiveGiftGainState.CanGain;
                            }
                            else
                            {
                                item.GiftGainState = OpenServerActiveGiftGainState.Gained;
                            }
                        }

                    }
                }
                ++index;
            }
        }

        // Sort uses the ordering defined on FuLiGiftChongZhiItemData. The data therefore moves,
        // while itemList keeps each row object in its place.
        itemData.Sort();
        int n = 0;
        for (n = 0; n < itemData.Count; n++)
        {
            // Each row is fully redrawn from the data now at its index: first the amount, reward
            // icons and handlers, then the button state for that data's flag.
            InitItem(itemList[n], itemData[n]);
            UpdateLingquFlag(itemList[n], itemData[n].LingquFlag);

        }
    }

    /// <summary>
    /// 清理动态创建的物品。
    /// </summary>
    private void GoodClear()
    {
        // goodpool can be null here, so it is checked before its icons are released and the list
        // is cleared.
        if (null != goodpool)
        {
            foreach (var good in goodpool)
            {
                GoodIconManager.ReleaseGoodsIcon(good);
            }
            goodpool.Clear();
        }
    }
}
