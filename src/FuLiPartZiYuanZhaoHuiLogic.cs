/*
 * A two-tab window lists resource entries from the server; each tab prices them in gold or in
 * diamonds, and each row shows its reward goods and a claim button. Open loads the window only
 * when the parent FuLiPartLogic window is already open; otherwise it opens that parent instead.
 * InitializeComponent wires the widgets and requests the data. RefreshByServerData builds the rows
 * from a list, reusing pooled row objects and caching item data by ID. A claim passes through a
 * funds check in the row's button handler and again in OnSubmit before GetOldResource is sent.
 * NotifyServerResult then shows the rewards, drops that entry and rebuilds the list.
 */
using System;
using System.Collections.Generic;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;

using UnityEngine;
using AldaRix.Common;

public class FuLiPartZiYuanZhaoHuiLogic : SelroRel
{
    #region 成员变量
    #region #成员容器

    #region #const string n_xxxx
    protected const string n_huobiIcon = "huobiIcon";
    protected const string n_huobiTexture = "huobiTexture";
    protected const string n_huobiCount = "huobiCount";
    protected const string n_BindingSprite = "BindingSprite";

    protected const string n_zuanshibutton = "zuanshibutton";
    protected const string n_jinbibutton = "jinbibutton";
    protected const string n_FuLiPartZiYuanZhaoHuiItem = "FuLiPartZiYuanZhaoHuiItem";
    protected const string n_huobi = "huobi";
    protected const string n_ZuanShiPart = "ZuanShiPart";
    protected const string n_JinBiPart = "JinBiPart";
    protected const string n_panel = "panel";
    protected const string n_Award = "Award";
    protected const string n_Noren = "noren";
    protected const string n_BtnGet = "BtnGet";
    protected const string n_renwu = "renwu";
    protected const string n_cishu = "cishu";
    protected const string n_BtnGetSprite = "BtnGetSprite";
    protected const string n_BtnGetCount = "BtnGetCount";
    protected const string n_grid = "grid";
    protected const string n_icon = "icon";
    protected const string n_button = "btn";
    protected const string n_select = "select";
    protected const string n_labName = "labName";

    #endregion

    protected TMButton m_zuanshibutton;
    protected TMButton m_jinbibutton;
    protected GameObject m_FuLiPartZiYuanZhaoHuiItem;
    protected GameObject m_huobi;
    protected GameObject m_ZuanShiPart;
    protected GameObject m_JinBiPart;
    protected GameObject m_Noren;
    protected UIScrollView m_panel;
    protected UIGrid m_Award;

    protected UISprite m_icon;
    protected UISprite m_button;
    protected UISprite m_select;
    protected UILabel m_labName;

    /// <summary>
    /// Starts as Gold, so the first SelectTab call for the diamond tab passes its early-return
    /// check and applies the tab visuals.
    /// </summary>
    private TYPE_RES_TYPE currentState = TYPE_RES_TYPE.Gold;//当前选中状态
    /// <summary>
    /// The last list given to RefreshByServerData; NotifyServerResult removes entries from it in
    /// place, and tab switches re-render from it.
    /// </summary>
    private List<ResourceGetInfo> dataList;
    /// <summary>
    /// Pool of row objects, index-aligned with dataList; rows are hidden and reused across
    /// refreshes rather than destroyed.
    /// </summary>
    private List<GameObject> itemDic = new List<GameObject>();
    /// <summary>
    /// Latest item data per entry ID, kept so NotifyServerResult can rebuild the reward list after
    /// the row data has been replaced.
    /// </summary>
    private DictionaryView<int, FuLiPartZiYuanItemData> itemData = new DictionaryView<int, FuLiPartZiYuanItemData>();

    #endregion

    #endregion

    public enum TYPE_RES_MODEL
    {
        Single = 0,         // 单个找回
        TotalByGold = 1,     // 总类金币找回
        TotalByDiamond = 2,  // 总类钻石找回
    }
    /// <summary>
    /// Only Gold and Diamond are set by SelectTab and handled by OnSubmit; the value is cast to int
    /// for InitData and for GetOldResource.
    /// </summary>
    public enum TYPE_RES_TYPE
    {
        /// <summary>
        /// 金币找回
        /// </summary>
        Gold = 0,
        /// <summary>
        /// 钻石找回
        /// </summary>
        Diamond = 1,
        Free,
        Vip,
    }
    #region 成员方法

    #region #UI处理

    #region #EventHandler事件处理回调方法

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuLiItemZiYuan;
    }

    public override void Open()
    {
         // When the parent window is missing or closed, this window's type is stored in
         // FuLiBaseLogic.DefaultEnum and the parent is opened instead of loading this UI here.
         FuLiPartLogic fuli_logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
         if (fuli_logic == null || !fuli_logic.isOpen())
         {
             FuLiBaseLogic.DefaultEnum = (int)UIWinowsType();
             //打开福利窗口
             TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic,true,true,true,true);
         }
         else
         {
             m_bIsFullScreenUI = true;
             // An already-open instance is closed first, which clears the cached data and
             // unregisters the tip callback before the UI is loaded again.
             if (isOpen())
             {
                 Close();
             }
             base.Open();
             LoadUIByPath(UIConst.UI_FULI_ItemZiYuan);
             OpenForm();
         }


    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Selects the diamond tab, which triggers a refresh from whatever dataList holds; when
        // dataList is null, no rows are built.
        SelectTab(m_zuanshibutton.gameObject);
        

    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_zuanshibutton = GetTMButton(n_zuanshibutton);
        m_jinbibutton = GetTMButton(n_jinbibutton);

        m_FuLiPartZiYuanZhaoHuiItem = GetGameObject(n_FuLiPartZiYuanZhaoHuiItem);
        m_huobi = GetGameObject(n_huobi);
        m_ZuanShiPart = GetGameObject(n_ZuanShiPart);
        m_JinBiPart = GetGameObject(n_JinBiPart);
        m_Noren = GetGameObject(n_Noren);

        m_panel = GetUIScrollView(n_panel);
        m_Award = GetGrid(n_Award);
        if (m_zuanshibutton != null)
        {
            m_zuanshibutton.MouseLeftButtonUp = OnZhuanShiPartClick;
        }
        if (m_jinbibutton != null)
        {
            m_jinbibutton.MouseLeftButtonUp = OnJinBiPartClick;
        }

        string v = ConfigSystemParam.GetSystemParamByName("ZiYuanZhaoHuiPer", true);
        if (!v.Equals(string.Empty) && v.Contains(",")) {
            string[] ss = v.Split(',');
            if (ss != null && ss.Length == 2){
                if (m_zuanshibutton != null && m_zuanshibutton.Label != null){
                    m_zuanshibutton.Label.text = string.Format(Localization.Get("STR_FENZUANZHAOHUI6059"), ss[1]);
                }
                if (m_jinbibutton != null && m_jinbibutton.Label != null){
                    m_jinbibutton.Label.text = string.Format(Localization.Get("STR_JINBIZHAOHUI6060"), ss[0]);
                }
            }
        }

        ActivityTipManager.RegActivityTipItem(20102, (int s, ActivityTipItem e) =>
        {
            HintQueueUILogic queue_ui = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
            if (queue_ui != null && queue_ui.isOpen())
            {
                if (e.IsActive)
                {
                    queue_ui.AddNewHint(HintQueueUILogic.HintTypes.ZiYuanZhaoHui);
                }
                else
                {
                    queue_ui.RemoveHint(HintQueueUILogic.HintTypes.ZiYuanZhaoHui);
                }
            }
        });

        GameInstance.Game.QueryGetOldResourceInfo();

    
    }

    #endregion

    #region #内部成员方法

    #region #表格逻辑思维相关方法
    private void OnZhuanShiPartClick(GameObject go)
    {
        SelectTab(go);
    }
    private void OnJinBiPartClick(GameObject go)
    {
        SelectTab(go);
    }


    private void SelectTab(GameObject go)
    {
        // Reselecting the tab that is already current returns early, so no visuals change and no
        // rebuild happens.
        if (go == m_jinbibutton.gameObject)
        {
            #region
            if (currentState == TYPE_RES_TYPE.Gold)
            {
                return;
            }
            else
            {
                currentState = TYPE_RES_TYPE.Gold;

                SetSelectState(m_JinBiPart, true);
                SetSelectState(m_ZuanShiPart, false);
            }
            #endregion
        }
        else if (go == m_zuanshibutton.gameObject)
        {
            if (currentState == TYPE_RES_TYPE.Diamond)
            {
                #region
                return;
                #endregion
            }
            else
            {
                #region
                currentState = TYPE_RES_TYPE.Diamond;
                SetSelectState(m_JinBiPart, false);
                SetSelectState(m_ZuanShiPart, true);
                #endregion
            }
        }

        // Reached after a real tab switch, or when go matches neither button; rows are rebuilt
        // with the new currency.
        RefreshByServerData(dataList);
    }

    /// <summary>
    /// Looks up the icon, button, select and label widgets under the given part each call,
    /// overwriting the shared m_ fields with that part's widgets.
    /// </summary>
    private void SetSelectState(GameObject obj, bool isSelect)
    {
        m_icon = GetSprite(n_icon, obj);
        m_button = GetSprite(n_button, obj);
        m_select = GetSprite(n_select, obj);
        m_labName = GetLabel(n_labName, obj);

        // Sprite suffix 01 marks the selected state and 02 the unselected one, for both the gold
        // part and the diamond part.
        if (obj == m_JinBiPart)
        {
            #region
            if (!isSelect)
            {
                m_icon.spriteName = "FuLi_JinBi02";
            }
            else
            {
                m_icon.spriteName = "FuLi_JinBi01";
            }
            #endregion
        }
        else if (obj == m_ZuanShiPart)
        {
            #region
            if (!isSelect)
            {
                m_icon.spriteName = "FuLi_ZuanShi02";
            }
            else
            {
                m_icon.spriteName = "FuLi_ZuanShi01";
            }
            #endregion
        }

        // The plain button shows only when unselected and the select highlight only when selected;
        // an unselected label also gets a shadow.
        m_button.gameObject.SetActive(!isSelect);
        m_select.gameObject.SetActive(isSelect);

        m_labName.color = !isSelect ? TMUITool.HexToColorEx(9284808u) : TMUITool.HexToColorEx(UIConst.NewUI_UInt_White);
        
        m_labName.effectStyle = !isSelect ? UILabel.Effect.Shadow : UILabel.Effect.None;
    }

    private void InitItemPanel(GameObject obj, FuLiPartZiYuanItemData data)
    {
        TMButton tbt = GetTMButton(n_BtnGet, obj);
        UILabel temp_renwu = GetLabel(n_renwu, obj);
        UILabel temp_cishu = GetLabel(n_cishu, obj);
        UIGrid temp_grid = GetGrid(n_grid, obj);
        UISprite spr_icon = GetSprite(n_BtnGetSprite, obj);
        UILabel lab_count = GetLabel(n_BtnGetCount, obj);

        // The handler is reassigned on every refresh, so a reused row always claims its current
        // data; currentState is read at click time.
        tbt.MouseLeftButtonUp = (go) =>
        {
            if (currentState == TYPE_RES_TYPE.Gold)
            {
                if (Global.Data.roleData.Money1 < data.needCountGold)
                {
                    Super.HintMainText(Localization.Get("STR_ITEM_GOLD_NOTENOUGH"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }

                OnSubmit(data);
            }
            else
            {
                // The diamond check accepts UserMoney plus Gold together; OnSubmit later decides
                // whether the shortfall in Gold needs a confirmation.
                var total_rmb = Global.Data.roleData.UserMoney + Global.Data.roleData.Gold;
                if (total_rmb < data.needCountDiamond)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_BUZU2689"), UIHelper.getBindYuanBaoName()), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }

                OnSubmit(data);
            }
        };

        if (data != null)
        {
            temp_renwu.text = data.GetResName();
            temp_cishu.text = string.Format(Localization.Get("STR_ZUORIWEIWANCHENGCI6061"), data.leftCount);
            spr_icon.spriteName = currentState == TYPE_RES_TYPE.Gold ? UIHelper.GetCurrencyAtlasSpriteName(AldaRix.GameEngine.CostType.JinBi) : UIHelper.GetCurrencyAtlasSpriteName(AldaRix.GameEngine.CostType.BYuanBao);
            lab_count.text = currentState == TYPE_RES_TYPE.Gold ? data.needCountGold.ToString() : data.needCountDiamond.ToString();
            if (temp_grid != null)
            {
                #region
                if (data.res != null)
                {
                    // Every existing reward icon is hidden first, so icons left over from a longer
                    // previous list stay hidden.
                    int curCount = temp_grid.transform.childCount;
                    for (int i = 0; i < curCount; i++)
                    {
                        temp_grid.transform.GetChild(i).gameObject.SetActive(false);
                    }
                    // count advances for every reward string, whether or not it parses, and
                    // selects which existing child is reused.
                    int count = 0;

                    for (int k = 0; k < data.res.Count; k++)
                    {
                        string item = data.res[k];

                        // The "^" marker is stripped before parsing; NotifyServerResult does the
                        // same, so the notified rewards match the shown ones.
                        bool isComplexIndex = item.Contains("^");
                        if (isComplexIndex)
                        {
                            item = item.Replace("^", string.Empty);
                        }

                        GoodsData rst = GoodsManager.Parse(item, false);

                        if (rst != null)
                        {
                            #region
                            GoodsIcon temp = null;

                            // Example: three rewards and a grid with two children reuse children 0
                            // and 1, then create a new icon for the third reward.
                            if (count < curCount)
                            {
                                temp = temp_grid.transform.GetChild(count).GetComponent<GoodsIcon>();
                            }
                            else
                            {
                                temp = GetGoodsIcon(null);
                            }

                            temp.transform.parent = temp_grid.transform;
                            temp.transform.localScale = Vector3.one;
                            // The x offset comes from the reward index k, so reward 2 sits at 2 ×
                            // cellWidth.
                            temp.transform.localPosition = new Vector3(k * temp_grid.cellWidth, 0, 0);

                            temp.goodsData = rst;
                            temp.GoodImg.ReleaseImage(false);

                            temp.GoodImg.gameObject.SetActive(true);
                            temp.BackgroundSprite.gameObject.SetActive(true);
                            temp.GoodsNum.gameObject.SetActive(true);
                            temp.jianDing.gameObject.SetActive(false);

                            // NGUI's UIDragScrollView lets drags that start on an icon scroll the
                            // enclosing view; it is added only if missing, so reused icons don't
                            // stack copies.
                            UIDragScrollView uiDragSc = temp.gameObject.GetComponent<UIDragScrollView>();
                            if (uiDragSc == null)
                            {
                                uiDragSc = temp.gameObject.AddComponent<UIDragScrollView>();
                            }


                            // Clicking an icon shows a goods tip for the icon's current goodsData.
                            temp.OnMouseButtonUp = delegate(GameObject s)
                            {
                                TMTools.ShowTip(temp, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, temp.goodsData, true, null, true,true);
                            };
                            // Deactivating and then reactivating the icon runs its enable handling
                            // again after the new data is assigned.
                            temp.gameObject.SetActive(false);
                            temp.gameObject.SetActive(true);
                            #endregion
                        }
                        count++;
                    }
                }
                temp_grid.repositionNow = true;

 

                // Scrolling is reset to the start; with fewer than 5 children the panel constrains
                // without clipping, and from 5 on it soft-clips.
                temp_grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
                temp_grid.transform.parent.GetComponent<UIPanel>().clipping = temp_grid.transform.childCount < 5 ? UIDrawCall.Clipping.ConstrainButDontClip : UIDrawCall.Clipping.SoftClip;
                #endregion
            }
        }
    }

    /// <summary>
    /// A null list only stores null and builds nothing, leaving the existing rows as they were.
    /// </summary>
    public void RefreshByServerData(List<Server.Data.ResourceGetInfo> data)
    {
        dataList = data;
        if (dataList != null)
        {
            // Rows beyond itemCount are created from the row template under m_Award and added to
            // the pool, so the pool only grows.
            int itemCount = itemDic.Count;
            for (int i = 0; i < itemDic.Count; i++)
            {
                itemDic[i].gameObject.SetActive(false);
            }
            for (int j = 0; j < dataList.Count; j++)
            {
                GameObject item = null;
                if (itemCount > j)
                {
                    item = itemDic[j];
                }
                else
                {
                    item = NGUITools.AddChild(m_Award.gameObject, m_FuLiPartZiYuanZhaoHuiItem);
                    itemDic.Add(item);
                }
                item.SetActive(true);
                // Fresh item data is built per row with the current tab's type, so switching tabs
                // re-prices every row.
                FuLiPartZiYuanItemData _data = new FuLiPartZiYuanItemData();
                _data.InitData(dataList[j], (int)currentState);

                // Entries whose IDs are no longer in the list stay in itemData until
                // NotifyServerResult or Close removes them.
                if (itemData.ContainsKey(_data.ID))
                {
                    itemData[_data.ID] = _data;
                }
                else
                {
                    itemData.Add(_data.ID, _data);
                } 
                InitItemPanel(item, _data);
            }
            m_Award.repositionNow = true;
            // The empty-state object shows only when the list has no entries.
            m_Noren.SetActive(dataList.Count == 0);
            }
        }

    /// <summary>
    /// Sends GetOldResource only when the selected currency covers needCountGold or
    /// needCountDiamond; a shortfall shows a guide window and a hint.
    /// </summary>
    private void OnSubmit(FuLiPartZiYuanItemData data)
    {
        if (currentState == TYPE_RES_TYPE.Gold)
        {
            if (data.needCountGold > Global.Data.roleData.Money1)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null);
                Super.HintMainText(Localization.Get("STR_ITEM_GOLD_NOTENOUGH"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            else
            {
                GameInstance.Game.GetOldResource(data.ID, (int)currentState);
            }
        }
        else if (currentState == TYPE_RES_TYPE.Diamond)
        {
            // Gold alone falling short still allows the claim when Gold plus UserMoney covers it,
            // after the player confirms a dialog.
            if (data.needCountDiamond > Global.Data.roleData.Gold)
            {
                var total_rmb = Global.Data.roleData.UserMoney + Global.Data.roleData.Gold;
                if (data.needCountDiamond <= total_rmb)
                {
                    // The dialog amount is the uncovered part: need 100 with Gold 30 gives 70, and
                    // with Gold 0 the full 100.
                    if (Global.Data.roleData.Gold == 0)
                    {
                        TMUITool.MessageBoxCanSelect(Global.GetLang(string.Format(Localization.Get("STR_NINDANGQIANBUZUSHI5446"),UIHelper.getBindYuanBaoName())), delegate(GameObject g)
                        {
                            GameInstance.Game.GetOldResource(data.ID, (int)currentState);
                        }, null, MsgBoxUILogic.MsgBoxBtnType.All, 40, (int)data.needCountDiamond);
                    }
                    else
                    {
                        TMUITool.MessageBoxCanSelect(Global.GetLang(string.Format(Localization.Get("STR_NINDANGQIANBUZUSHI5446"), UIHelper.getBindYuanBaoName())), delegate(GameObject g)
                        {
                            GameInstance.Game.GetOldResource(data.ID, (int)currentState);
                        }, null, MsgBoxUILogic.MsgBoxBtnType.All, 40, (int)(data.needCountDiamond - Global.Data.roleData.Gold));
                    }
                }
                else
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi, null);
                    Super.HintMainText(string.Format(Localization.Get("STR_FENZUANBUZU5381"),UIHelper.getBindYuanBaoName()), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }
            }
            else
            {
                // Gold covers the cost on its own, so the request is sent without confirmation.
                GameInstance.Game.GetOldResource(data.ID, (int)currentState);
            }
        }
    }
    #endregion

    /// <summary>
    /// Called with an entry ID: shows that entry's parsed rewards as an award tip, forgets its
    /// cached data, then removes the first dataList entry whose type equals id and rebuilds.
    /// </summary>
    public void NotifyServerResult(int id)
    {
        if (itemData.ContainsKey(id))
        {
            NotifyMsgWithGoodsData notify = new NotifyMsgWithGoodsData();
            notify.goodsDataList = new List<GoodsData>();

            FuLiPartZiYuanItemData data = itemData[id];
            for (int i = 0; i < data.res.Count; i++)
            {
                string item = data.res[i];

                bool isComplexIndex = item.Contains("^");
                if (isComplexIndex)
                {
                    item = item.Replace("^", string.Empty);
                }

                GoodsData rst = GoodsManager.Parse(item, false);
                if (rst != null)
                {
                    notify.goodsDataList.Add(rst);
                }
            }
            PlayZone.GetInstance().AwardTipsDatas.Add(notify);
            PlayZone.GetInstance().OpenAwardTipsWindow(false);

            itemData.Remove(id);
        }

        // Only the first matching entry is removed; the rows are then re-rendered from the
        // shortened list.
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].type == id)
            {
                dataList.RemoveAt(i);
                break;
            }
        }
        RefreshByServerData(dataList);
    }

    public override void Close()
    {
        // The lists are cleared before being nulled; because dataList is the list passed to
        // RefreshByServerData, clearing it also empties that list for its other holders.
        if (dataList != null)
        {
            dataList.Clear();
        }

        if (itemData != null)
        {
            itemData.Clear();
        }

        if (itemDic != null)
        {
            itemDic.Clear();
        }
        dataList = null;
        itemData = null;
        itemDic = null;
        //关闭窗口回收图标
        for (int i = 0; i < ManagerIcons.Count; i++)
        {
            ManagerIcons[i].gameObject.SetActive(true);
        }
        ReleaseGoodIcons();

        ActivityTipManager.RegActivityTipItem(20102, null);

        base.Close();
    }
    #endregion

    #endregion

    #endregion
}
