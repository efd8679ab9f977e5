/*
 * Drives the daily direct-purchase gift page inside the welfare window. Open loads this page only
 * when the parent welfare window is already open; otherwise it opens that parent with this page as
 * the default tab. After loading, OnUILoadFinish binds widgets, shows the configured free gift and
 * asks the server for the gift list. NotifyGiftList merges the reply into zhiGouDic, keyed by
 * stage ID, and RefreshList builds one grid row per entry, recording each in zhiGouObj so single
 * rows can be redrawn later. A row's buy button goes through ChongZhi to a server request, and
 * PaySuccessCallBack saves the bought stage per role in PlayerPrefs for the next list reply to
 * reconcile. Update counts each stage's remaining time down once per second, and Close releases
 * the free-gift icon and drops both dictionaries.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;

/// <summary>
/// Page of the welfare window listing daily direct-purchase gifts and a daily free gift, overriding
/// the SelroRel open, close and update lifecycle.
/// </summary>
public class FuLiPartZhiGouLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: whether today's free gift is there (1) or taken (0) reach the window while it is
    /// open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Only the first reply field is read: the value 1 becomes true and anything else false,
        // which NotifyGiftFree passes on to the free button and activity tip.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_DAILY_ZHIGOU_FREE_GIFT, e => NotifyGiftFree(Global.SafeConvertToInt32(e.fields[0]) == 1));
    }

    /// <summary>
    /// Per-stage purchase state keyed by stage ID from the server list; set to null by Close and
    /// created again by RefreshList when next needed.
    /// </summary>
    DictionaryView<int, FuLiPartZhiGouData> zhiGouDic = new DictionaryView<int, FuLiPartZhiGouData>();

    /// <summary>
    /// Stage key of the last row whose buy button was pressed; -1 until a button is pressed.
    /// </summary>
    int selectKey = -1;

    /// <summary>
    /// Names of child objects, looked up either in the loaded page or inside one row.
    /// </summary>
    protected const string n_BtnGet = "BtnGet";
    protected const string n_zuanshisprite = "zuanshisprite";
    protected const string n_boxLabel = "boxLabel";
    protected const string n_BuyFixLabel2 = "BuyFixLabel2";
    protected const string n_BuyFixLabel = "BuyFixLabel";
    protected const string n_BuyShowLabel = "BuyShowLabel";
    protected const string n_yiwanchengLabel = "yiwanchengLabel";
    protected const string n_BtnNoLabel = "BtnNoLabel";
    protected const string n_BtnBuyLabel = "BtnBuyLabel";
    protected const string n_zuanshiLAb = "zuanshiLAb";
    protected const string n_tx = "tx";
    protected const string n_Grid = "grid";
    protected const string n_yiwancheng = "yiwancheng";
    protected const string n_boxLimit = "boxLimit";
    protected const string n_boxTime = "boxTime";
    protected const string n_BtnFree = "BtnFree";
    protected const string n_Des = "Des";
    protected const string n_DesText = "DesText";
    protected const string n_yilingqu = "yilingqu";
    protected const string n_FuLiZhiGouItem = "FuLiZhiGouItem";
    protected const string n_GoodsIconPanel = "GoodsIconPanel";
    protected const string n_costArea = "costArea";
    protected const string n_UpHongDian = "UpHongDian";
    protected const string n_AwardGrid = "AwardGrid";
    protected const string n_banner1 = "banner1";
    protected const string n_banner2 = "banner2";
    protected const string n_ActivityCloseObj = "ActivityCloseObj";
    protected const string n_ActivityOpenObj = "ActivityOpenObj";
    protected TMButton m_BtnFree; 
    protected UILabel m_Des; 
    protected UILabel m_DesText; 
    protected GameObject m_yilingqu; 
    protected GameObject m_FuLiZhiGouItem; 
    protected GameObject m_GoodsIconPanel; 
    protected GameObject m_costArea; 
    protected GameObject m_UpHongDian; 
    protected GameObject m_banner1;
    protected GameObject m_banner2; 
    protected UIGrid m_AwardGrid; 

    /// <summary>
    /// Row GameObject per stage ID, filled by RefreshList so PaySuccessCallBack and UpdateOneSec
    /// can redraw one row without rebuilding the list.
    /// </summary>
    DictionaryView<int, GameObject> zhiGouObj;

    GameObject selectItem;
    /// <summary>
    /// Icon for the configured free gift, taken from the GoodIconManager pool and handed back in
    /// Close.
    /// </summary>
    GoodsIcon goodIcon = null;

    /// <summary>
    /// True when today's free gift has already been taken, set from the list reply or the free-gift
    /// notification.
    /// </summary>
    protected bool isFree = false;

    /// <summary>
    /// Seconds accumulated by Update toward the next one-second countdown tick.
    /// </summary>
    float m_TimeDelta;
    /// <summary>
    /// Read by NotifyGiftList to choose between the open and closed activity panels; nothing in
    /// this class assigns it.
    /// </summary>
    public static bool IsZhiGouOpen = false;

    private void OnBtnFreeClick(GameObject go)
    {
        // No local state changes here; the free button and its taken marker change only when
        // SetFreeState runs from a server notification.
        GameInstance.Game.SendDailyZhiGouGift();
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuLiItemZhiGou;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_BtnFree = GetTMButton(n_BtnFree); 
        m_Des = GetLabel(n_Des); 
        m_DesText = GetLabel(n_DesText); 
        m_yilingqu = GetGameObject(n_yilingqu); 
        m_FuLiZhiGouItem = GetGameObject(n_FuLiZhiGouItem); 
        m_GoodsIconPanel = GetGameObject(n_GoodsIconPanel); 
        m_costArea = GetGameObject(n_costArea); 
        m_UpHongDian = GetGameObject(n_UpHongDian);
        m_banner1 = GetGameObject(n_banner1);
        m_banner2 = GetGameObject(n_banner2); 
        m_AwardGrid = GetGrid(n_AwardGrid); 

        // Bound right after lookup, so the loaded page must contain the BtnFree button.
        m_BtnFree.MouseLeftButtonUp = OnBtnFreeClick;

        // Static data is set before the info request, so the free-gift icon and default banner are
        // visible while waiting for NotifyGiftList.
        SetStaticData();
        GameInstance.Game.SendDailyZhiGouInfo();

        // For the Taiwan region a copy of the description label is added as its child to show an
        // extra localized notice.
        if (Context.IsTaiWan)
        {
            GameObject legalNote = NGUITools.AddChild(m_Des.gameObject, m_Des.gameObject);
            if (legalNote != null)
            {
                legalNote.transform.localPosition = new Vector3(-647, -83, 0);
                UILabel objdes = legalNote.gameObject.GetComponent<UILabel>();
                if (objdes != null && objdes != null)
                {
                    // The localization component is disabled so it cannot overwrite the text
                    // assigned next.
                    if ( objdes.GetComponent<UILocalize>())
                        objdes.GetComponent<UILocalize>().enabled = false;
                    objdes.text = Localization.Get("STR_Falv2");
                    objdes.color = Color.white;
                    objdes.fontSize = 20;
                    objdes.applyGradient = false;
                }
            }
        }
    }

    public override void Open()
    {
        // This page lives inside the welfare window, so that window is looked up first.
        FuLiPartLogic partLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
        if (partLogic == null || !partLogic.isOpen())
        {
            // Records this page's type as the default tab, opens the parent welfare window and
            // returns without loading this page.
            FuLiBaseLogic.DefaultEnum = (int)UIWinowsType();
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, true, true, true, true);
            return;
        }

        m_bIsFullScreenUI = true;

        // An already open instance is closed first, so Close releases the old rows and icon before
        // a fresh load.
        if (isOpen())
            Close();
        
        base.Open();

        // Loading finishes in OnUILoadFinish, which binds widgets and sends the info request.
        LoadUIByPath(UIConst.UI_FULI_ItemZhiGou);

        OpenForm();
    }

    public override void Close()
    {
        // Drops all purchase state; RefreshList creates a new empty dictionary when it next runs.
        if (zhiGouDic != null)
        {
            for (int i = zhiGouDic.Count - 1; i >= 0; i--)
            {
                zhiGouDic[i] = null;
            }
            
            zhiGouDic.Clear();
            zhiGouDic = null;
        }

        selectItem = null;

        // Returns the free-gift icon to the shared pool, so the next SetStaticData takes a new
        // one.
        if (goodIcon != null)
        {
            GoodIconManager.ReleaseGoodsIcon(goodIcon);
            goodIcon = null;
        }

        if (zhiGouObj != null)
        {
            for (int i = zhiGouObj.Count - 1; i >= 0; i--)
            {  
                zhiGouObj[i] = null;
            }

            zhiGouObj.Clear();
            zhiGouObj = null;
        }

        base.Close();
    }

    /// <summary>
    /// Shows the free gift read from the ZhiGouFreeGift system parameter and resets to the second
    /// banner; RefreshTime switches to the first banner once any stage has time left.
    /// </summary>
    private void SetStaticData()
    {
        string freeGiftGoodInfo = ConfigSystemParam.GetSystemParamByName("ZhiGouFreeGift");

        // An empty parameter leaves the free-gift slot without an icon.
        if (!freeGiftGoodInfo.Equals(string.Empty))
        {
            // Keeps an icon from an earlier call instead of taking another from the pool.
            if (goodIcon == null)
            {
                goodIcon = GoodIconManager.GetGoodsIcon();
            }
            if (goodIcon != null)
            {
                goodIcon.SetPartent(m_GoodsIconPanel.transform);
                goodIcon.gameObject.SetActive( true);
                GoodsData data = GoodsManager.Parse(freeGiftGoodInfo);
                if (data != null)
                {
                    goodIcon.SetGoodsIcon(data);
                    // The tip reads goodIcon.goodsData at click time, so it shows whatever the
                    // icon holds then.
                    goodIcon.OnMouseButtonUp = (s) =>
                    {
                        TMTools.ShowTip(goodIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodIcon.goodsData, true, null, true, true);
                    };
                }
            }
        }
        m_banner1.SetActive(false);
        m_banner2.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the row grid from zhiGouDic, reusing grid children in order and hiding surplus
    /// ones; e.g. with 5 children and 3 entries children 0 to 2 are refilled and 3 and 4 hidden,
    /// while with 2 children and 3 entries a third row is cloned from the FuLiZhiGouItem template.
    /// </summary>
    private void RefreshList()
    {

        if (zhiGouDic == null)
            zhiGouDic = new DictionaryView<int, FuLiPartZhiGouData>();

        if ( zhiGouObj == null)
            zhiGouObj = new DictionaryView<int, GameObject>();
        else
        {
            // The row map is emptied here and refilled below so it matches the current entries.
            for (int i = zhiGouObj.Count - 1; i >= 0; i--)
            {
                zhiGouObj[i] = null;
            }

            zhiGouObj.Clear();
        }

        int dicCount = zhiGouDic.Count;
        int gridCount = m_AwardGrid.transform.childCount;
        int index = 0;

        if (gridCount > dicCount)
        {
            index = dicCount;
            for (; index < gridCount; index++)
            {
                m_AwardGrid.transform.GetChild(index).gameObject.SetActive(false);
            }
        }
        index = 0;

        StringBuilder desString = new StringBuilder(20); 

        // Row order follows the dictionary's enumeration order, which decides which grid child
        // each stage reuses.
        foreach (var itor in zhiGouDic)
        {
            int key = itor.Key;
            ZhiGouItemVO vo = itor.Value.GetStatic();

            GameObject objItem = null;
            if (index < gridCount)
            {
                objItem = m_AwardGrid.transform.GetChild(index).gameObject;
            }
            else
            {
                objItem = NGUITools.AddChild(m_AwardGrid.gameObject, m_FuLiZhiGouItem);
            }
            objItem.SetActive(true);

            // A stage without static config still gets a row but adds no price to the hint.
            if (vo != null)
            {
                // Builds the price list for the hint; e.g. prices 6 and 30 give 6, the
                // STR_YUAN6055 text, a slash, 30 and the same text again.
                if (!desString.ToString().Equals(string.Empty))
                {
                    desString.Append("/");
                }
                desString.Append(vo.Value);
                desString.Append(Localization.Get("STR_YUAN6055"));
            }

            zhiGouObj.Add(key, objItem);

            if (zhiGouDic != null && (!zhiGouDic.ContainsKey(key)))
                zhiGouDic.Add(key, new FuLiPartZhiGouData(key));

            RefreshItem(objItem, key);
            index++;
        }
        // Asks the grid to lay out again after rows were shown, hidden or added.
        m_AwardGrid.repositionNow = true;
        // The joined price list fills the placeholder of the STR_ZHIGOU_HINT format.
        m_DesText.text = string.Format( TMUITool.GetStringByLocalization("STR_ZHIGOU_HINT"), desString.ToString());
        desString = null;
    }

    /// <summary>
    /// Fills one row from the stage's static config and server state; called by RefreshList and
    /// again after a purchase.
    /// </summary>
    private void RefreshItem(GameObject obj, int key)
    {
        TMButton TMbtnZhiGou = GetTMButton(n_BtnGet, obj);

        UILabel lblCostZuanShi = GetLabel(n_boxLabel, obj);

        UILabel lblDesZhiGou = GetLabel(n_BuyShowLabel, obj);
        UILabel lblYiWan = GetLabel(n_yiwanchengLabel, obj);
        UILabel lblBtnDes = GetLabel(n_BtnNoLabel, obj);
        UILabel lblYiGouMai = GetLabel(n_BtnBuyLabel, obj);
        UILabel lblBuyTimes = GetLabel("BuyNumberLabel", obj);

        GameObject iconMoney = GetGameObject(n_tx, obj);
        GameObject yiWanChengObj = GetGameObject(n_yiwancheng, obj);
        GameObject goodsIconGird = GetGameObject(n_Grid, obj);
        UISprite spBtnLimit = GetSprite(n_boxLimit, obj);
        UILabel lblstate = GetLabel(n_boxTime, obj);
        
        // Cleared first so a reused row for an unlimited stage does not keep an old count.
        lblBuyTimes.text = string.Empty;
        // The handler captures obj and key, so each row buys its own stage; the dictionary check
        // runs at click time, so a click after Close does nothing.
        TMbtnZhiGou.MouseLeftButtonUp = (GameObject e) =>
        { 
            selectItem = obj;
            selectKey = key;
            MUDebug.Log(!(zhiGouDic == null) + ":" + key + ":" + obj);
            if (zhiGouDic != null && zhiGouDic.ContainsKey(key))
            {
                ZhiGouItemVO vo = zhiGouDic[key].GetStatic();
                ChongZhi(vo);
            }
        };

        // Without a dictionary entry or static config, only the click handler and the cleared
        // count are set.
        if (zhiGouDic != null && zhiGouDic.ContainsKey(key))
        {

            ZhiGouItemVO vo = zhiGouDic[key].GetStatic();
            if (vo != null)
            {
                lblCostZuanShi.text = string.Format(Localization.Get("STR_YUANLIBAO6057"), vo.Value);
                // Literal backslash-n sequences in the config description become real line breaks.
                lblDesZhiGou.text = vo.GiftDes.Replace("\\n", "\n");

                FuLiPartZhiGouData serData = zhiGouDic[key];
                if (serData != null)
                {
                    // The stage this role last paid for, saved by PaySuccessCallBack; it keeps the
                    // buy button hidden until a later list reply clears the key.
                    int lastBuyID = PlayerPrefs.GetInt("ZhiGouBuyID" + Global.Data.RoleID);
                    if (lastBuyID > 0 && lastBuyID == key)//付费成功
                    {
                        lblYiGouMai.gameObject.SetActive(true);
                        lblBtnDes.gameObject.SetActive(false);
                        TMbtnZhiGou.gameObject.SetActive(false);
                        lblstate.gameObject.SetActive(false);
                        spBtnLimit.gameObject.SetActive(false); 
                        yiWanChengObj.gameObject.SetActive(false);
                    }
                    else//充值按钮
                    {
                        // zhiGouShow chooses between the buy button and the no-buy label; when
                        // shown, zhiGouState picks the button while still buyable and the
                        // completed marker otherwise.
                        bool ifShow = serData.zhiGouShow;
                        lblYiGouMai.gameObject.SetActive(false);
                        lblBtnDes.gameObject.SetActive(!ifShow);
                        TMbtnZhiGou.gameObject.SetActive(ifShow);
                        if (ifShow)
                        {
                            bool ifState = serData.zhiGouState;
                            TMbtnZhiGou.gameObject.SetActive(ifState);
                            yiWanChengObj.gameObject.SetActive(!ifState);
                        }
                        else
                        {
                            yiWanChengObj.gameObject.SetActive(ifShow);
                        }
                        // The countdown label and limit sprite appear only while time remains.
                        lblstate.gameObject.SetActive(serData.zhiGouTime > 0);
                        spBtnLimit.gameObject.SetActive(serData.zhiGouTime > 0);

                        // Equal counts with a max of zero or less mean no count text; otherwise
                        // e.g. 1 of 3 fills the STR_XIANGOUCISHU380 format with 1 and 3, and 3 of
                        // 3 shows the STR_JINRIXIANGOUCISHU379 text.
                        if (serData.zhiGouNum == serData.zhiGouMax && serData.zhiGouMax <= 0)//无限次数
                        {
                        }
                        else
                        {
                            lblBuyTimes.text = (serData.zhiGouNum != serData.zhiGouMax) ? string.Format(Localization.Get("STR_XIANGOUCISHU380"), serData.zhiGouNum, serData.zhiGouMax) : Localization.Get("STR_JINRIXIANGOUCISHU379");
                        }
                        RefreshTime(obj, serData.zhiGouTime);
                    }
                }

                if (goodsIconGird != null)
                {
                    List<DailyZhiGouGoodsInfo> infoList = zhiGouDic[key].goodsInfo;
                    if (infoList != null)
                    {
                        // Existing icon children are reused by index and pooled icons added past
                        // them; children beyond the reward count are left as they are.
                        int childCount = goodsIconGird.transform.childCount;
                        for (int i = 0; i < infoList.Count; i++)
                        {
                            GoodsIcon goodsIcon = null;
                            if (childCount <= i)
                            {
                                goodsIcon = GetGoodsIcon();
                                goodsIcon.transform.parent = goodsIconGird.transform;
                            }
                            else
                            {
                                Transform childTrans = goodsIconGird.transform.GetChild(i);
                                // A child without a GoodsIcon component is skipped for that
                                // reward.
                                if (childTrans != null && childTrans.GetComponent<GoodsIcon>() != null)
                                {
                                    goodsIcon = childTrans.GetComponent<GoodsIcon>();
                                }
                            }

                            if (goodsIcon != null)
                            {
                                GoodsData data = new GoodsData()
                                {
                                    GoodsID = infoList[i].goodsId,
                                    GCount = infoList[i].goodsNum,
                                }; 

                                goodsIcon.transform.localScale = Vector3.one;
                                goodsIcon.goodsData = data;
                                goodsIcon.gameObject.SetActive(false);
                                goodsIcon.gameObject.SetActive(true);
                                goodsIcon.OnMouseButtonUp = (s) =>
                                {
                                    TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsIcon.goodsData, true, null, true, true);
                                };
                            }
                        }
                        // Exactly four rewards are laid out two per line; any other count uses
                        // three per line.
                        if (infoList.Count == 4)
                            goodsIconGird.GetComponent<UIGrid>().maxPerLine = 2;
                        else
                            goodsIconGird.GetComponent<UIGrid>().maxPerLine = 3;

                        goodsIconGird.GetComponent<UIGrid>().repositionNow = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// time is in milliseconds and shown as whole seconds, e.g. 65500 gives 65 seconds through
    /// FormatSecs1; any positive time switches to the first banner, while zero or below changes
    /// nothing, so the label keeps its last text.
    /// </summary>
    void RefreshTime(GameObject obj, long time)
    {
        UISprite spBtnLimit = GetSprite(n_boxLimit, obj);
        UILabel lblstate = GetLabel(n_boxTime, obj);

        if (time > 0)
        {
            lblstate.text = time / 1000 < 0 ? string.Empty : Localization.Get("STR_GOUMAIDAOJISHI6058") + UIHelper.FormatSecs1(time / 1000 , "-");
            spBtnLimit.gameObject.SetActive(time / 1000 >= 0);
            //banner
            m_banner1.SetActive(true);
            m_banner2.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the free button and shows the taken marker once the gift is taken; the activity tip
    /// reads the isFree field, which both callers set to the same value first.
    /// </summary>
    private void SetFreeState(bool isfree)
    {
        m_BtnFree.gameObject.SetActive(!isfree);
        m_yilingqu.SetActive(isfree);

        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.FuLiZhiGou, !isFree);
    }

    /// <summary>
    /// Does nothing without config, and on a cross-server map shows a hint instead of buying.
    /// </summary>
    void ChongZhi(ZhiGouItemVO vo)
    {
        if (vo == null)
            return;

        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

        MUDebug.Log(vo.ProductID + "=" + vo.Value);
        // The price is sent multiplied by 10, e.g. a Value of 6 is sent as 60, with the product
        // and purchase IDs.
        GameInstance.Game.SendZhiGouStateRequest(vo.ProductID, vo.Value * 10, vo.StraightBuyID); 
    }

    /// <summary>
    /// Only a success for a known, still buyable stage is recorded: the stage ID is saved per role,
    /// the stage is marked bought and its row redrawn; failures and repeats change nothing.
    /// </summary>
    public void PaySuccessCallBack(bool success, int zhigouID, string jsonMsg)
    {
        if (success)
        {
            FuLiPartZhiGouData serData = null;

            if (zhiGouDic != null && zhiGouDic.ContainsKey(zhigouID))
                serData = zhiGouDic[zhigouID];

            if (serData != null)
            {
                if (!serData.zhiGouState)
                    return;
                // Saved at once so the bought state persists on the device before the server list
                // reflects it.
                PlayerPrefs.SetInt("ZhiGouBuyID" + Global.Data.RoleID, zhigouID);
                PlayerPrefs.Save();
                serData.zhiGouState = false;
                if ( zhiGouObj != null && zhiGouObj.ContainsKey(zhigouID))
                {
                    RefreshItem(zhiGouObj[zhigouID], zhigouID);
                }
            }
        }
    }

    /// <summary>
    /// Merges the server gift list into zhiGouDic, then redraws the rows, the free-gift state and
    /// the activity panels.
    /// </summary>
    public void NotifyGiftList(DailyZhiGouGiftInfoList result)
    {
        isFree = result.haveGetFreeGift;
        int lastBuyID = PlayerPrefs.GetInt("ZhiGouBuyID" + Global.Data.RoleID);

        if (result.giftList != null)
        {
            for (int i = 0; i < result.giftList.Count; i++)
            {
                DailyZhiGouGiftInfo info = result.giftList[i];
                // Reconciles the saved purchase: while the server still reports the stage as
                // buyable it is forced to bought so the row stays locked; once the server reports
                // it bought, the saved key is deleted.
                if (lastBuyID > 0 && info.stageID == lastBuyID)
                {
                    if (info.buyState)
                    {
                        info.buyState = false;
                    }
                    else
                    {
                        PlayerPrefs.DeleteKey("ZhiGouBuyID" + Global.Data.RoleID);
                        PlayerPrefs.Save();
                    } 
                }
                
                // Existing entries are updated in place and new stages added; stages missing from
                // the reply keep their old values.
                if (zhiGouDic.ContainsKey(info.stageID))
                {
                    FuLiPartZhiGouData data = zhiGouDic[info.stageID];
                    data.zhiGouState = info.buyState;
                    data.zhiGouShow = info.showState;
                    data.zhiGouTime = info.remainTime;
                    data.goodsInfo = info.goods;
                    data.zhiGouNum = info.curBuyCnt;
                    data.zhiGouMax = info.maxBuyCnt;
                }
                else
                {
                    FuLiPartZhiGouData data = new FuLiPartZhiGouData(info.stageID);
                    data.zhiGouState = info.buyState;
                    data.zhiGouShow = info.showState;
                    data.zhiGouTime = info.remainTime;
                    data.goodsInfo = info.goods;
                    data.zhiGouNum = info.curBuyCnt;
                    data.zhiGouMax = info.maxBuyCnt;
                    zhiGouDic.Add(info.stageID, data);
                }
            }

        }
        // Runs even when giftList is null, so the rows redraw from the state already held.
        RefreshList();
        SetFreeState(isFree);
        SetActivityIsOpen(IsZhiGouOpen);
    }

    public void NotifyGiftFree(bool result)
    {
        isFree = result;
        SetFreeState(isFree);
    }

    /// <summary>
    /// Ticks once per accumulated second only while purchase data exists; subtracting 1 keeps the
    /// remainder, e.g. 1.2 leaves 0.2, and a frame delta above 2 still gives only one tick that
    /// frame.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        m_TimeDelta += deltaTime;

        if (zhiGouDic != null)
        {
            if (m_TimeDelta > 1)
            {

                UpdateOneSec();
                m_TimeDelta -= 1.0f;
            }
        }
    }

    /// <summary>
    /// Each tick takes 1000 ms off every stage with time left and redraws its countdown when its
    /// row exists; e.g. 1500 becomes 500, then -500, and is not decremented further.
    /// </summary>
    void UpdateOneSec()
    {
        if (zhiGouDic != null)
        {
            foreach (var itor in zhiGouDic)
            {
                int key = itor.Key;

                FuLiPartZhiGouData vo = itor.Value;
                GameObject obj = null;
                if (zhiGouObj != null && zhiGouObj.ContainsKey(key))
                {
                    obj = zhiGouObj[key];
                }

                if (vo != null && vo.zhiGouTime > 0)
                {
                    vo.zhiGouTime -= 1000;

                    if (obj != null)
                    {
                        RefreshTime(obj, vo.zhiGouTime);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Looks the panels up on every call, so the page must be loaded; the open panel shows when
    /// isOpen is true and the closed panel otherwise.
    /// </summary>
    private void SetActivityIsOpen(bool isOpen)
    {
        m_ActivityCloseObj = GetGameObject(n_ActivityCloseObj);
        m_ActivityOpenObj = GetGameObject(n_ActivityOpenObj);
        m_ActivityOpenObj.SetActive(isOpen);
        m_ActivityCloseObj.SetActive(!isOpen);
    }

    /// <summary>
    /// Server state of one purchase stage; zhiGouState true means still buyable and zhiGouShow
    /// picks the buy button over the no-buy label, both true until a list reply sets them.
    /// </summary>
    public class FuLiPartZhiGouData
    {
        public int id;

        public bool zhiGouState = true;
        public bool zhiGouShow = true;
        public int zhiGouNum;
        public int zhiGouMax;
        /// <summary>
        /// Remaining time in milliseconds, lowered by UpdateOneSec.
        /// </summary>
        public long zhiGouTime;
        public List<DailyZhiGouGoodsInfo> goodsInfo;

        public FuLiPartZhiGouData() { }

        public FuLiPartZhiGouData(int zid)
        {
            id = zid;
           
        }

        /// <summary>
        /// Returns this stage's entry from the ZhiGouVO plate config, or null when id is zero or
        /// negative or the entry is missing.
        /// </summary>
        public ZhiGouItemVO GetStatic()
        {
            if (id <= 0)
                return null;
            ZhiGouVO vo = ZhiGouVO.GetDataByPlate();
            if (vo == null || vo.AllItemVO == null || (!vo.AllItemVO.ContainsKey(id)))
                return null;
            else
                return vo.AllItemVO[id];
        }
    }

    protected GameObject m_ActivityCloseObj;
    protected GameObject m_ActivityOpenObj; 
}
