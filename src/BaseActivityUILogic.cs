/*
 * Drives the rows of an activity list. ActivityItem is the row's component that holds widget
 * references, and ActivityItemBase wraps one row, reading those widgets through same-named
 * properties. After the constructor binds the clicks, SetData fills the row from an ActivityAllVO.
 * It works out open state, open days, reward and cost icons, flag and picture, then calls the
 * hooks OnDataChanged, RequestServerInfo, UpdateTime and RegHongDian. UpdateTime refreshes the
 * time label and join button for time-limited activities, while SetLeftTimes tracks the remaining
 * count. Both feed SortVal, the row's ordering key. Subclasses replace the hooks for matching and
 * server requests, and Close unregisters the tip callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using Server;
using AldaRix.GameFramework;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
/// <summary>
/// Widget holder for one row; ActivityItemBase reads each field through a same-named property.
/// </summary>
public class ActivityItem:MonoBehaviour
{
    public UILabel TitleLb;
    public UILabel ContentLb;
    public UILabel ContentLb1;
    public UILabel TimeLb;

    public TMButton JoinBtn;
    public ShowNetImage NetImg;
    public GameObject ReadyBeginGo;
    public GameObject DoneGo;
    public GameObject FlagGo;
    public GameObject IsSucess;
    public GameObject ZheZhao;
    public UILabel FlagLb;
    public GameObject HongDian;
    public GameObject ItemCollider;

    public GameObject AwardObj;
    public GameObject NotOpenObj;
    public UILabel NotOpenLb;
    public GameObject NeedGoodsParentObj;
    public UILabel NeedGoodsLb;
    public GameObject GoodCostObj;

    public ActivityItemBase itemBase;

    /// <summary>
    /// Last value returned by SortVal, written on every read.
    /// </summary>
    public int _sortVal;

    /// <summary>
    /// Delegates to the wrapper's SortVal and gives 0 when no wrapper is attached.
    /// </summary>
    public int SortVal
    {
        get
        {
            return _sortVal = itemBase != null ? itemBase.SortVal : 0;
        }
    }

}
/// <summary>
/// Plain wrapper around a row's ActivityItem. The constructor links the two both ways, and all UI
/// access goes through itemGo.
/// </summary>
public class ActivityItemBase
{
    public ActivityItem itemGo;

    private ActivityAllVO m_Data;
    protected List<KeyValuePair<int, int>> beginTimeList = new List<KeyValuePair<int, int>>();
    /// <summary>
    /// Preparation time from the record, passed to GetActivityTimeStr in UpdateTime.
    /// </summary>
    protected int PrepareTime;
    protected bool isTimeToBegin;
    protected bool isOpen;
    protected bool isToday; //只有可以开启时才有效
    protected bool crossDay;
    protected bool timeOpen;
    /// <summary>
    /// Remaining count. SetData sets it to 1 and SetLeftTimes overwrites it. At zero or below,
    /// SortVal puts the row in the int.MaxValue tier.
    /// </summary>
    protected int reminTime;
    /// <summary>
    /// Output of GetActivityTimeStr, used directly as the sort key for open time-limited rows
    /// running today or every day.
    /// </summary>
    protected int timeToOpen;
    protected string openDateStr = string.Empty;
    /// <summary>
    /// Stamped by RequestServerInfo. UpdateTime compares only the day of the month, so a new
    /// request is made once that day number differs.
    /// </summary>
    protected System.DateTime requestTime = System.DateTime.MinValue;
    /// <summary>
    /// Open weekdays as numbers 1–7, matching UpdateTime's mapping where Sunday is 7. It is an
    /// empty array when ActivityDate is blank.
    /// </summary>
    protected int[] openDate;
    /// <summary>
    /// Cached by SceneClass. None means not yet computed, so a None lookup result is recomputed on
    /// each read.
    /// </summary>
    private SceneUIClasses m_SceneClass = SceneUIClasses.None;
    private bool needGoodEnougth = true;
    private bool needGoods = false;
    private GameObject m_Go;
    /// <summary>
    /// 进入活动之前是否关掉其他界面
    /// </summary>
    protected bool closeOther = false;

    protected AldaRix.UIEngine.E_UIWindows_Type m_goBackWinType = AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic;

    string hint = string.Empty;
    protected string notOpenStr = string.Empty;

    /// <summary>
    /// The GameObject must carry an ActivityItem. itemGo is assigned before the handlers are bound,
    /// because ItemCollider, JoinBtn and ZheZhao all read through itemGo.
    /// </summary>
    public ActivityItemBase(GameObject go)
    {
        m_Go = go;
        itemGo = go.GetComponent<ActivityItem>();
        itemGo.itemBase = this;

        // The row collider and the done-state mask both lead to OnItemClick; the join button goes
        // to the virtual OnJoinBtnClick.
        UIEventListener.Get(ItemCollider).onClick = (GameObject e) => { OnItemClick(); };
        JoinBtn.MouseLeftButtonUp = (GameObject e) => { OnJoinBtnClick(); };
        UIEventListener.Get(ZheZhao).onClick = (GameObject e) => { OnItemClick(); };

        ContentLb.color = Color.white;
    }

    public UILabel TitleLb
    {
        get
        {
            return itemGo.TitleLb;
        }
    }

    public UILabel ContentLb
    {
        get
        {
            return itemGo.ContentLb;
        }
    }

    public UILabel ContentLb1
    {
        get
        {
            return itemGo.ContentLb1;
        }
    }

    public UILabel TimeLb
    {
        get
        {
            return itemGo.TimeLb;
        }
    }

    public TMButton JoinBtn
    {
        get
        {
            return itemGo.JoinBtn;
        }
    }

    public ShowNetImage NetImg
    {
        get
        {
            return itemGo.NetImg;
        }
    }

    public GameObject ReadyBeginGo
    {
        get
        {
            return itemGo.ReadyBeginGo;
        }
    }

    public GameObject DoneGo
    {
        get
        {
            return itemGo.DoneGo;
        }
    }

    public GameObject FlagGo
    {
        get
        {
            return itemGo.FlagGo;
        }
    }

    public GameObject IsSucess
    {
        get
        {
            return itemGo.IsSucess;
        }
    }

    public GameObject ZheZhao
    {
        get
        {
            return itemGo.ZheZhao;
        }
    }

    public UILabel FlagLb
    {
        get
        {
            return itemGo.FlagLb;
        }
    }

    public GameObject HongDian
    {
        get
        {
            return itemGo.HongDian;
        }
    }

    public GameObject ItemCollider
    {
        get
        {
            return itemGo.ItemCollider;
        }
    }

    public GameObject AwardObj
    {
        get
        {
            return itemGo.AwardObj;
        }
    }

    public GameObject NotOpenObj
    {
        get
        {
            return itemGo.NotOpenObj;
        }
    }

    public UILabel NotOpenLb
    {
        get
        {
            return itemGo.NotOpenLb;
        }
    }

    public GameObject NeedGoodsParentObj
    {
        get
        {
            return itemGo.NeedGoodsParentObj;
        }
    }

    public UILabel NeedGoodsLb
    {
        get
        {
            return itemGo.NeedGoodsLb;
        }
    }


    public GameObject GoodCostObj
    {
        get
        {
            return itemGo.GoodCostObj;
        }
    }

    public ActivityAllVO Data
    {
        get { return m_Data; }
        private set { m_Data = value; }
    }

    public SceneUIClasses SceneClass
    {
        get
        {
            if (m_SceneClass == SceneUIClasses.None)
            {
                // Requires Data to be set, since it reads Data.HuoDongMap.
                m_SceneClass = Global.GetMapSceneUIClass(Data.HuoDongMap);
            }
            return m_SceneClass;
        }
    }

    public ActityBaseUILogic.UIActivityType CurActivityType
    {
        get
        {
            return (ActityBaseUILogic.UIActivityType)m_Data.ActivityType;
        }
    }

    public ActivityTeamType TeamType
    {
        get
        {
            return (ActivityTeamType)m_Data.ActivityTeam;
        }
    }

    public bool NeedGoodEnougth
    {
        get { return needGoodEnougth; }
    }

    public bool NeedGoods
    {
        get { return needGoods; }
    }

    /// <summary>
    /// Builds the ordering key in tiers. A used-up count gives int.MaxValue minus the order. A
    /// closed row gives 100000000 plus the order. An open row that is not time-limited gives its
    /// order. For open time-limited rows: running now gives 0; today without crossing midnight, or
    /// all seven days, gives timeToOpen; otherwise 604800 plus the order. Example: order 5 on
    /// another day gives 604805, and one with timeToOpen 3600 today gives 3600.
    /// </summary>
    public virtual int SortVal
    {
        get
        {
            int sortVal = 0;
            if (reminTime <= 0)//次数
            {
                // The count check comes first, so a used-up row takes this tier whatever its open
                // state.
                sortVal = int.MaxValue - m_Data.ActivityOrder;               
            }
            else if (CurActivityType == ActityBaseUILogic.UIActivityType.TimeLimit)
            {
                if (isOpen)
                {
                    // A seven-entry open-day list is treated like today even when isToday is
                    // false.
                    if (timeOpen)
                    {
                        sortVal = 0;
                    }
                    else if ((isToday && !crossDay) || openDate.Length == 7)
                    {
                        sortVal = timeToOpen;
                    }
                    else
                    {
                        sortVal = 604800 + m_Data.ActivityOrder;
                    }
                }
                else
                {
                    sortVal = 100000000 + m_Data.ActivityOrder;
                }
            }
            else
            {
                if (isOpen)
                {
                    sortVal = m_Data.ActivityOrder;
                }
                else
                {
                    sortVal = 100000000 + m_Data.ActivityOrder;
                }
            }
            return sortVal;
        }
    }

    public GameObject gameObject { get { return m_Go; } }

    /// <summary>
    /// 假定活动管理器中已经有了数据对象 ActivityModuleManager
    /// </summary>
    public virtual void RegHongDian()
    {
    }

    /// <summary>
    /// 界面关闭时需要调用
    /// 取消对活动管理器的注册
    /// </summary>
    public virtual void UnRegHongDian()
    {
    }

    /// <summary>
    /// Only unregisters the tip callback; widgets and data are left as they are.
    /// </summary>
    public void Close()
    {
        UnRegHongDian();
    }
    #region EventHandles

    public virtual void OnJoinBtnClick()
    {
    }

    /// <summary>
    /// Ignores clicks until SetData has run and shows notOpenStr while the activity is closed.
    /// Otherwise it reads the target window type from Data.MeiJu, checks the CangBaoTu item
    /// requirement, and opens that window. For some targets it also arranges a return to
    /// m_goBackWinType. The close callback of the base activity window is cleared at the end on
    /// every path past the open check.
    /// </summary>
    public virtual void OnItemClick()
    {
        if (Data == null)
            return;

        if (!isOpen)
        {
            Super.HintMainText(notOpenStr, 0);
            return;
        }

        E_UIWindows_Type nextWinType = (E_UIWindows_Type)Data.MeiJu;

        bool next = false;
        if (TeamType == ActivityTeamType.CangBaoTu)
        {
            // CangBaoTu needs at least one item of that category; with none it opens guide window
            // 2401 and nothing else.
            int goodCount = GoodsManager.GetGoodsCountByCategory(ItemCategories.ItemCangBaoTu);
            if(goodCount > 0)
            {
                next = true;
            }
            else
            {
                Super.ShowGuideWindow(2401);
            }
        }
        else
        {
            next = true;
        }

        // Each listed target sets closeOther, which is passed to TMUITool.UI below as its
        // close-others flag.
        if (next)
        {
            //战盟烤火活动不需要关掉当前界面 (战盟烤火参加请查看各自的OnJoinBtnClick）
            if (nextWinType == E_UIWindows_Type.E_UIWindow_JingJiChang
                || nextWinType == E_UIWindows_Type.E_UIWindows_BackpackLogic
                || nextWinType == E_UIWindows_Type.E_UIWindows_TaskUI || nextWinType == E_UIWindows_Type.E_UIWindows_BeiBao
                || nextWinType == E_UIWindows_Type.E_UIWindows_NewBackPack
                || nextWinType == E_UIWindows_Type.E_UIWindows_FightTeamManager
                || nextWinType == E_UIWindows_Type.E_UIWindow_CastleWarUI
                || nextWinType == E_UIWindows_Type.E_UIWindow_RubiksCube_CastleWarUI
                || nextWinType == E_UIWindows_Type.E_UIWindows_FuBenShiLuoZhiTa
                || nextWinType == E_UIWindows_Type.E_UIWindows_ShengTianTa
                || nextWinType == E_UIWindows_Type.E_UIWindows_BaBieTa
                || nextWinType == E_UIWindows_Type.E_UIWindows_AngelPalaceUI
                || nextWinType == E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_MainUI
                || nextWinType == E_UIWindows_Type.E_UIWindows_WeddingParty
                || nextWinType == E_UIWindows_Type.E_UIWindows_XingYuanTa
                || nextWinType == E_UIWindows_Type.E_UIWindow_ElementPractice
                || nextWinType == E_UIWindows_Type.E_UIWindows_CultivateFlowers
                    )
            {
                closeOther = true;
            }

            //最后回退到活动界面,战场里在退出时再回退
            if (TeamType == ActivityTeamType.CangBaoTu)
            {
                // For CangBaoTu the activity list window itself is closed if it is open.
                ActityBaseUILogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic) as ActityBaseUILogic;
                if (ui != null && ui.isOpen())
                {
                    ui.Close();
                }
            }

            if (nextWinType == E_UIWindows_Type.E_UIWindows_WeddingParty)
            {
                WeddingReceptionVO vo = WeddingPartyManager.GetWeddingPartyVO_ActivityAllID(Data.ID);
                // The wedding party record found by this activity's ID supplies the party type
                // through its ID.
                WeddingPartyManager.TakePartWeddingPartyType = (WeddingPartyType)vo.ID;
            }
            
            TMUITool.UI(nextWinType, true, closeOther, true);
            
  
            // For targets opened with closeOther, except the listed ones, and only when a return
            // window is set, this hooks the return. If the new window and the shared top bar are
            // both open, closing the top bar reopens m_goBackWinType with close-others.
            if (closeOther && nextWinType != E_UIWindows_Type.E_UIWindows_FightTeamManager
                && nextWinType != E_UIWindows_Type.E_UIWindows_TaskUI
                && nextWinType != E_UIWindows_Type.E_UIWindows_FuBenShiLuoZhiTa
                && nextWinType != E_UIWindows_Type.E_UIWindows_ShengTianTa
                && nextWinType != E_UIWindows_Type.E_UIWindows_XingYuanTa
                && m_goBackWinType != E_UIWindows_Type.E_UIWindows_NULL)
            {
                
                SelroRel win = GameUIFrameLogic.GetInstance().GetUIInstanceByType(nextWinType);

                if (win != null && win.isOpen())
                {
                    PublicTopUILogic uiTop = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
                    if (uiTop != null && uiTop.isOpen())
                    {
                        uiTop.OnTopCloseOver = () => {
                           
                            TMUITool.UI(m_goBackWinType, true, true, true);
                        };
                    }
                    
                }
            }
        }

        TMUITool.SetUICloseCallBack(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic, null);
    }

    /// <summary>
    /// Closed rows do nothing. Open rows first re-request server info when the day number changes,
    /// and only time-limited rows go further.
    /// </summary>
    public virtual void UpdateTime()
    {
        if (!isOpen)
            return;

        if (requestTime.Day != Global.GetCorrectDateTime().Day)
        {
            RequestServerInfo();
        }

        if (CurActivityType != ActityBaseUILogic.UIActivityType.TimeLimit)
            return;

        isTimeToBegin = false;
        if (TimeLb)
        {
            DateTime nowDate = Global.GetCorrectDateTime();
            int today = 0;
            // DayOfWeek counts Sunday as 0, so it is mapped to 7 to match openDate: Monday is 1
            // and Sunday is 7.
            if (nowDate.DayOfWeek == 0)
            {
                today = 7;
            }
            else
            {
                today = Convert.ToInt32(nowDate.DayOfWeek);
            }
            // Only sets isToday when a match is found.
            for (int i = 0; i < openDate.Length; i++)
            {
                if (openDate[i] == today)
                {
                    isToday = true;
                    break;
                }
            }

            // Also fills isTimeToBegin, timeToOpen and crossDay, which the label choice, timeOpen
            // and SortVal use.
            string timeStr = timeStr = ActivityTipManager.GetActivityTimeStr(beginTimeList, PrepareTime, out isTimeToBegin, out timeToOpen,out crossDay);

            bool  hasBegin = beginTimeList != null && beginTimeList.Count > 0;

                // With begin times set, crossDay on a row that is not open every day shows the
                // open-days text. Otherwise today shows the time string and other days show the
                // open-days text. Without begin times the time string is always shown.
                if (hasBegin)
                {
                    if(crossDay && openDate.Length <7)
                    {
                        TimeLb.text = openDateStr;
                    }
                    else if (isToday)
                    {
                        TimeLb.text = timeStr;
                    }
                    else
                    {
                        TimeLb.text = openDateStr;
                    }
                }
                else
                {
                    TimeLb.text = timeStr;
                }

            // Running now means today and begun; SortVal gives such rows key 0.
            timeOpen = isToday && isTimeToBegin; 
        }

        // Reached only for time-limited activities; others keep the button state set in SetData or
        // SetLeftTimes. An empty open-day list means every day.
        JoinBtn.gameObject.SetActive(isTimeToBegin && (isToday || openDate.Length == 0) && isOpen);
    }
    #endregion

    #region interface
    /// <summary>
    /// Ignores null. Otherwise it replaces Data and rebuilds all row state before calling the
    /// hooks: OnDataChanged always, then RequestServerInfo and UpdateTime only when open, and
    /// RegHongDian last.
    /// </summary>
    public virtual void SetData(ActivityAllVO vo)
    {
        if (vo == null)
            return;

        m_Data = vo;

        PrepareTime = vo.ReadyTime;
        beginTimeList = UIHelper.ParserTimeListString(vo.OpenTime);
        string temp = vo.ActivityDate;
        if (string.IsNullOrEmpty(temp))
        {
            openDate = new int[0];
        }
        else
        {
            openDate = ConvertExt.String2IntArray(temp);
            // Record 13011 takes its open-days text from HuoDongTime instead of the weekday list.
            if (vo.ID == 13011)
            {
                openDateStr = vo.HuoDongTime;
            }
            else
            {
                openDateStr = Localization.Get("STR_MEIZHOU5056");
                if (openDate != null)
                {
                    // Each number 1–7 appends its localized string, and every entry but the last
                    // is followed by "、". Example: [1,3,5] gives the prefix, the strings for 1, 3
                    // and 5 with separators, then the suffix added below. Values outside 1–7 add
                    // only a separator.
                    for (int i = 0; i < openDate.Length; i++)
                    {
                        if (openDate[i] == 1)
                        {
                            openDateStr += Localization.Get("STR_YI1988");
                        }
                        else if (openDate[i] == 2)
                        {
                            openDateStr += Localization.Get("STR_ER1989");
                        }
                        else if (openDate[i] == 3)
                        {
                            openDateStr += Localization.Get("STR_SAN1990");
                        }
                        else if (openDate[i] == 4)
                        {
                            openDateStr += Localization.Get("STR_SI1991");
                        }
                        else if (openDate[i] == 5)
                        {
                            openDateStr += Localization.Get("STR_WU1992");
                        }
                        else if (openDate[i] == 6)
                        {
                            openDateStr += Localization.Get("STR_LIU1993");
                        }
                        else if (openDate[i] == 7)
                        {
                            openDateStr += Localization.Get("STR_RI1966");
                        }
                        if (i != openDate.Length - 1)
                        {
                            openDateStr += "、";
                        }
                    }
                }
            }
            // The suffix is appended in both branches, but only when ActivityDate is non-empty.
            openDateStr += Localization.Get("STR_KAIQI7");
        }

        TitleLb.text = vo.ActivityName;
        if (!string.IsNullOrEmpty(vo.ActivityIcon))
        {
            // Each reward parsed from ActivityIcon becomes a goods icon under AwardObj that shows
            // a tip on click.
            List<GoodsData> awardItems = UIHelper.ParseRewardGoodsList(vo.ActivityIcon, 0, int.MaxValue);
            for (int i = 0; i < awardItems.Count; i++)
            {
                GoodsIcon icon = GoodIconManager.GetGoodsIcon();
                icon.goodsData = awardItems[i];
                icon.SetPartent(AwardObj.transform);
                icon.TipType = 1;
                icon.OnMouseButtonUp = delegate(UnityEngine.GameObject s)
                {
                    TMTools.ShowTip((IGoodTipSender)icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true);
                };
                icon.EnhanceLevel.gameObject.SetActive(false);
            }
        }

        // The reason text comes back through hint and is kept in notOpenStr for OnItemClick.
        isOpen = ActivityModuleManager.IsActivityOpen(vo, out hint);
        notOpenStr = hint;

        GoodCostObj.SetActive(false);
        NeedGoodsLb.text = string.Empty;

        if (isOpen)
        {
            if (!string.IsNullOrEmpty(vo.NeedGoods))
            {
                // Only the first required item is checked and shown. The count turns red when the
                // owned amount is below its GCount, for example 1 owned against 2 needed.
                List<GoodsData> needGoodsList = UIHelper.ParseRewardGoodsList(vo.NeedGoods, 0, int.MaxValue);

                if (needGoodsList != null && needGoodsList.Count > 0)
                {
                    needGoods = true;
                    int goodCount = GoodsManager.GetTotalGoodsCountByID(needGoodsList[0].GoodsID);
                    needGoodEnougth = goodCount >= needGoodsList[0].GCount;
                    string color = !needGoodEnougth ? "[F94F4F]" : "[ffffff]";

                    GoodCostObj.SetActive(true);
                    NeedGoodsLb.text = string.Format("{0}X{1}", color, needGoodsList[0].GCount);
                    GoodsIcon icon = GoodIconManager.GetGoodsIcon();
                    icon.goodsData = needGoodsList[0];
                    icon.SetPartent(NeedGoodsParentObj.transform);
                    icon.TipType = 1;
                    icon.BackgroundSprite.gameObject.SetActive(true);
                    icon.OnMouseButtonUp = delegate(UnityEngine.GameObject s)
                    {
                        TMTools.ShowTip((IGoodTipSender)icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true);
                    };
                }
            }
        }
        //显示
        ContentLb.gameObject.SetActive(isOpen);
        NotOpenObj.SetActive(!isOpen);
        JoinBtn.gameObject.SetActive(isOpen);

        TimeLb.gameObject.SetActive(false);

        // Starts each SetData with a count of 1, so the row is sorted as available until
        // SetLeftTimes reports otherwise.
        reminTime = 1;
        ContentLb.text = string.Empty;
        OnDataChanged();
        if (isOpen)
        {
            //向服务器请求数据
            RequestServerInfo();
            if (CurActivityType == ActityBaseUILogic.UIActivityType.TimeLimit)
            {
                TimeLb.gameObject.SetActive(true);
                UpdateTime();
            }
        }
        else
        {
            NotOpenLb.text = "[737BA3]" + hint;
            UISprite sp = NotOpenObj.GetComponent<UISprite>();
            if (sp)
            {
                // Sizes the not-open background to the printed text width plus 20 pixels.
                sp.width = Mathf.RoundToInt(NotOpenLb.printedSize.x) + 20;
            }
        }

        if (!string.IsNullOrEmpty(Data.ActivityLogo))
        {
            string[] logoParts = Data.ActivityLogo.Split(',');
            // ActivityLogo is "text,spriteName"; a value without a comma throws on logoParts[1].
            FlagLb.text = logoParts[0];
            FlagGo.GetComponent<UISprite>().spriteName = logoParts[1];
            FlagGo.SetActive(true);
        }
        else
        {
            FlagGo.SetActive(false);
        }

        if (!string.IsNullOrEmpty(Data.ActivityPic))
        {
            NetImg.gameObject.SetActive(true);
            // ActivityPic is a file name under this fixed image folder.
            NetImg.ShowImage("NetImages/GameRes/MU2ImagesNew/activity/" + Data.ActivityPic);
        }
        else
        {
            NetImg.gameObject.SetActive(false);
        }

        RegHongDian();
    }

    public virtual void OnDataChanged()
    {
    }

    /// <summary>
    /// Subclasses that override this must call the base, or UpdateTime's day-change check stops
    /// working.
    /// </summary>
    public virtual void RequestServerInfo()
    {
        requestTime = Global.GetCorrectDateTime();
    }

    public virtual void RefreshUI(string param = "")
    {
    }

    public void UpdateTimesInfo(int useTimes, bool isUseTime, string headStr)
    {
        if (Data == null)
            return;

        // With isUseTime, the used count is taken from the record total: 5 total and 2 used leaves
        // 3. Otherwise useTimes is already the remaining count.
        int leftTimes = isUseTime ? Data.ActivityTime - useTimes : useTimes;
        SetLeftTimes(leftTimes, Data.ActivityTime, headStr);
    }

    public void UpdateTimesInfo(int useTimes, int totalTime, string headStr)
    {
        if (Data == null)
            return;

        int leftTimes = totalTime - useTimes;
        SetLeftTimes(leftTimes, totalTime, headStr);
    }

    /// <summary>
    /// An empty headStr gets the default label. A negative total means unlimited and keeps
    /// reminTime at 1. Otherwise reminTime takes leftTimes, and zero or less marks the row done.
    /// WanMoTa and YongZheShiLian are exempt and still show the count and button: with 3 left of 5
    /// the text reads head, 3/5.
    /// </summary>
    public void SetLeftTimes(int leftTimes, int totalTimes, string headStr = "")
    {
        if (headStr == string.Empty)
            headStr = Localization.Get("STR_CISHU5341");

        if (totalTimes < 0)
        {
            ContentLb.text = string.Format(Localization.Get("STR_BUXIAN5342"), headStr);
            reminTime = 1;
        }
        else
        {
            reminTime = leftTimes;
            if (leftTimes <= 0 && TeamType != ActivityTeamType.WanMoTa && TeamType != ActivityTeamType.YongZheShiLian)
            {
                ContentLb.text = string.Format("[8DACC8]{0}[-]{1}/{2}", headStr, "[F94F4F]0", totalTimes);
                ContentLb.gameObject.SetActive(false);
                JoinBtn.gameObject.SetActive(false);
                SetDoneState(true);
            }
            else
            {
                ContentLb.text = string.Format("[8DACC8]{0}[-]{1}/{2}", headStr, "[7ae47a]" + leftTimes, totalTimes);
                ContentLb.gameObject.SetActive(true);
                JoinBtn.gameObject.SetActive(isOpen);
                SetDoneState(false);
            }
        }
    }

    /// <summary>
    /// The success marker and the mask share one state. The visible mask also routes clicks to
    /// OnItemClick.
    /// </summary>
    public void SetDoneState(bool isDone)
    {
        IsSucess.SetActive(isDone);
        ZheZhao.SetActive(isDone);
    }
    #endregion
}

/// <summary>
/// Join button acts as a sign-up toggle: RefreshUI reads the sign-up state, sets the button text,
/// and OnJoinBtnClick sends the opposite of that state.
/// </summary>
public class ActivityItemBHZG : ActivityItemBase
{
    bool isMatching = false;

    public ActivityItemBHZG(GameObject go)
        : base(go)
    {
        itemGo.itemBase = this;
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();
        // While open, the count label is hidden again right after SetData has shown it.
        if (isOpen)
        {
            ContentLb.gameObject.SetActive(false);
        }

    }

    public override void RegHongDian()
    {
        // Mirrors the BingHuo tip item's active state onto the row's marker; UnRegHongDian passes
        // null to the same registration.
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.BingHuo, delegate(int s, ActivityTipItem e)
        {
            HongDian.SetActive(e.IsActive);
        });
    }

    public override void UnRegHongDian()
    {
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.BingHuo, null);
    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        // Passes true while not signed up and false while signed up, based on the state last read
        // by RefreshUI.
        WangZheXiaGuManager.RequestJoin(!isMatching);
    }

    public override void RefreshUI(string param = "")
    {
        base.RefreshUI(param);
        isMatching = WangZheXiaGuManager.IsSignUp;
        if (isMatching)
        {
            JoinBtn.Text = Localization.Get("STR_QUXIAOPIPEI1006");
        }
        else
        {
            JoinBtn.Text = Localization.Get("STR_ZIDONGPIPEI34");
        }
    }
}

/// <summary>
/// 天雪裂境
/// </summary>
public class ActivityItemTXLJ : ActivityItemBHZG
{
   
    /// <summary>
    /// Separate from the base class's private field of the same name; this one holds
    /// TieXueLuJingManager's state.
    /// </summary>
    private bool isMatching ;

    public ActivityItemTXLJ(GameObject go)
        : base(go)
    {
        itemGo.itemBase = this;        
    }

    public override void RequestServerInfo()
    {
        // Base first, so requestTime is stamped before the manager request.
        base.RequestServerInfo();
        TieXueLuJingManager.RequestServerInfo();
    }

    public override void OnJoinBtnClick()
    {
        // A forbidden function ends here; otherwise the join button behaves like a row click.
        if (Global.IsForbidFun((int)GongNengIDs.TieXueLuJing,true))
        {
            return;
        }
        OnItemClick();
    }

    /// <summary>
    /// Does not call the base, so the text never switches to the matching labels and always reads
    /// the view text.
    /// </summary>
    public override void RefreshUI(string param = "")
    {
        //优化：把自动匹配隐藏，改为查看按钮。
        isMatching = TieXueLuJingManager.IsSignUp;

        JoinBtn.Text = Localization.Get("STR_Tips_ChaKan");
    }

    /// <summary>
    /// No tip callback is registered for this row, so UnRegHongDian has nothing to undo.
    /// </summary>
    public override void RegHongDian()
    {
        //不需要红点
    }

    public override void UnRegHongDian()
    {
    }
}
