/*
 * Drives the monthly daily sign-in page inside the welfare window. It shows a top strip of up to
 * 30 day rewards, a bottom carousel of cumulative sign-in rewards with a row of page dots, sign
 * and make-up buttons, and platform privilege rows. On load it binds controls, asks the server for
 * sign-in info and builds both item lists from config. The info reply is decoded into per-day bits
 * that set the counters, the buttons, the tick marks and the reward states. Sign, make-up and
 * claim clicks send server commands, and their replies either re-query the info or update the
 * carousel. Close returns pooled goods icons and drops the cached collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using Server.Data;
using Server.Tools;
using AldaRix.GameEngine.Logic;
using ProtoBuf.Meta;
using ProtoBuf;
using RalroTia;
using AldaRix.Common;
using static AldaRix.GameFramework.Logic.Super;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using AldaRix.UIEngine;

/// <summary>
/// The decoded sign-in state (TodayState, HaveGetDays, NotHavedays) lives in fields, so the button
/// handlers wired once in InitController read the current values when clicked.
/// </summary>
public class FuLiPartEveryDayLogic : SelroRel
{   

    #region 控件apth
    /// <summary>
    /// The n_ constants are child node names looked up on the page or inside each item prefab, so
    /// renaming a node in the UI asset requires changing the matching constant.
    /// </summary>
    protected const string n_GoodsIcon = "GoodsIcon";
    protected const string n_shuangbeishu = "shuangbeishu";  
    protected const string n_shuangbei = "shuangbei"; 
    protected const string n_duigou = "duigou";  
    protected const string n_BtnGet = "BtnGet";  
    protected const string n_bg = "bg"; 
    protected const string n_bgLeft = "bgLeft";  
    protected const string n_bgRight = "bgRight";    
    protected const string n_denglu = "denglu";
    protected const string n_tian = "tian";  
    protected const string n_day = "day"; 
    protected const string n_labFin = "labFin";  
    protected const string n_yiwancheng = "yiwancheng";  
    protected const string n_grid = "grid"; 
    protected const string n_tab = "tab";    
    protected const string n_tabselect = "tabselect";
    protected const string n_HongDianTipIcon = "HongDianTipIcon";  
    protected const string n_BtnBuQian = "BtnBuQian";  
    protected const string n_BtnSign = "BtnSign"; 
    protected const string n_monthcount= "monthcount"; 
    protected const string n_buqian = "buqian";   
    protected const string n_leijiqiandao = "leijiqiandao";
    protected const string n_zuanshi = "zuanshi";  
    protected const string n_item = "item"; 
    protected const string n_everyDayAward = "everyDayAward";
    protected const string n_panelUp = "panelUp";
    protected const string n_panelDown = "panelDown";
    protected const string n_AwardUp = "AwardUp";
    protected const string n_AwardDown = "AwardDown";
    protected const string n_pointGrid = "pointGrid";
    protected const string n_HuoDongTipIcon = "HuoDongTipIcon";
    protected const string n_teQuanObj = "teQuanObj";
    protected const string n_QQVip = "QQVip";
    protected const string n_QQ = "QQ";
    protected const string n_WX = "WX";
    #endregion

    #region 控件
    protected TMButton m_BtnBuQian;
    protected TMButton m_BtnSign;    
    protected UILabel m_monthcount;    
    protected UILabel m_buqian;    
    protected UILabel m_leijiqiandao;    
    protected UILabel m_zuanshi;    
    protected GameObject m_item;    
    protected GameObject m_tab;    
    protected GameObject m_tabselect;  
    protected GameObject m_everyDayAward;
    protected GameObject m_HuoDongTipIcon;
    protected UIScrollView m_panelUp;
    protected UIScrollView m_panelDown;
    protected UIGrid m_AwardUp;
    protected UIGrid m_pointGrid;
    protected GameObject m_AwardDown;
    protected GameObject m_teQuanObj;
    protected GameObject m_QQVip;
    protected GameObject m_QQ;
    protected GameObject m_WX;
    #endregion

    #region 非UGUI
    protected TMButton m_BtnGet;
    protected UISprite m_bg;
    protected UISprite m_bgLeft;
    protected UISprite m_bgRight;
    protected UISprite m_yiwancheng;
    protected UISprite m_day;
    protected UILabel m_denglu;
    protected UILabel m_tian;
    protected UILabel m_labFin;
    protected UIGrid m_grid;
    #endregion

    private GameObject mCenterTotalSignItem;
    /// <summary>
    /// Per-day data for the top strip, keyed by zero-based slot index. Slot i holds config ID i +
    /// 1, so slot 0 is day 1.
    /// </summary>
    private DictionaryView<int, FuLiPartEveryDayItemData> dailySignData = new DictionaryView<int, FuLiPartEveryDayItemData>();
    /// <summary>
    /// Cumulative reward data, keyed by zero-based carousel position in config enumeration order.
    /// The value's ID is the config key, which need not equal the position.
    /// </summary>
    private DictionaryView<int, FuLiPartEveryDayTotalItemData> dailyTotalSignData = new DictionaryView<int, FuLiPartEveryDayTotalItemData>();
    /// <summary>
    /// Top-strip item objects keyed by slot index. This includes prefab children already under the
    /// grid plus any clones; extras beyond the month length are kept but hidden.
    /// </summary>
    public DictionaryView<int, GameObject> dailySignItem = new DictionaryView<int, GameObject>();
    /// <summary>
    /// Carousel item objects keyed by position. The keys are shared with dailyTotalSignData and
    /// with the child order of the page-dot grid used by Center.
    /// </summary>
    public DictionaryView<int, GameObject> dailyTotalSignItem = new DictionaryView<int, GameObject>();
    /// <summary>
    /// 0 when today's bit is clear and 1 when it is set. The sign click reads it to choose between
    /// sending the query with today's day and showing the already-claimed hint.
    /// </summary>
    private int TodayState;    
    /// <summary>
    /// Number of set day bits in the last info reply; the top strip ticks this many leading slots.
    /// </summary>
    private int HaveGetDays;    
    /// <summary>
    /// Number of clear day bits before today, counted only within the first 29 days. A non-zero
    /// value replaces the disabled sign button with the make-up button once today is signed.
    /// </summary>
    private int NotHavedays;
    /// <summary>
    /// Make-up cost parsed from the BuQian system parameter. It is compared with the player's
    /// currency on each make-up click and when the cost label is coloured.
    /// </summary>
    private int BuQiancost;
    /// <summary>
    /// GoodsIcons taken from GoodIconManager for the carousel reward grids, kept so Close can
    /// return them.
    /// </summary>
    private List<GoodsIcon> goodpool = new List<GoodsIcon>();
    private int mCenterTotalSignItemID = 1;
    /// <summary>
    /// True until the first state pass. Only that pass plays the entry fade and scale effect and
    /// hooks the one-shot animator start.
    /// </summary>
    private bool isRefresh = true;

    public FuLiPartEveryDayLogic()
    {
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuLiMeiRi;
    }

    /// <summary>
    /// 注册网络通信处理函数: the sign-in replies reach the panel while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The info reply drives the whole display. The sign and make-up replies share one handler,
        // and the cumulative claim reply only updates the carousel.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_SIGN_INFO, GetDengluChouJiangNum);
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_SIGN_UP, SignTodayResult);
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_SIGN_SUPPLEMENT, SignTodayResult);
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_SIGN_RANDOM_AWARD, DengLuHaoLiChouJiangWuPin);
    }

    public override void Open()
    {
        // This page lives inside the welfare frame. If that frame is not open, the requested tab
        // is stored in DefaultEnum, the frame is opened instead, and the method returns without
        // loading this page.
        FuLiPartLogic fuliLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
        if (fuliLogic == null || !fuliLogic.isOpen())
        {
            FuLiBaseLogic.DefaultEnum = (int)UIWinowsType();
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, true, true);
            return;
        }

        m_bIsFullScreenUI = true;
        // Closing first when already open runs Close's cleanup before the page is loaded again.
        if(isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_FULI_MeiRi);

        OpenForm();
    }

    /// <summary>
    /// Binds the page controls by their n_ names, sends the sign-in info query, then lets
    /// InitController build the item lists. The info reply handled by GetDengluChouJiangNum needs
    /// both lists, their data entries and all buttons in place.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_BtnBuQian = GetTMButton(n_BtnBuQian);
        m_BtnSign = GetTMButton(n_BtnSign);
        m_monthcount = GetLabel(n_monthcount);
        m_buqian = GetLabel(n_buqian);
        m_leijiqiandao = GetLabel(n_leijiqiandao);
        m_zuanshi = GetLabel(n_zuanshi);
        m_item = GetGameObject(n_item);
        m_tab = GetGameObject(n_tab);
        m_tabselect = GetGameObject(n_tabselect);
        m_everyDayAward = GetGameObject(n_everyDayAward);
        m_HuoDongTipIcon = GetGameObject(n_HuoDongTipIcon);
        m_panelUp = GetUIScrollView(n_panelUp);
        m_panelDown = GetUIScrollView(n_panelDown);
        m_AwardUp = GetGrid(n_AwardUp);
        m_pointGrid = GetGrid(n_pointGrid);
        m_AwardDown = GetGameObject(n_AwardDown);
        m_teQuanObj = GetGameObject(n_teQuanObj);
        m_QQVip = GetGameObject(n_QQVip);
        m_QQ = GetGameObject(n_QQ);
        m_WX = GetGameObject(n_WX);

        GameInstance.Game.SpriteQureyeEverydaySeriesLoginInfo();
        InitController();
    }

    /// <summary>
    /// Fills one top-strip slot from the day config with ID index + 1: the gift goods icon with a
    /// tip on release, and the multiplier badge when FanBei is at least 1. The matching
    /// dailySignData entry must already exist, because its ID is overwritten with the config ID at
    /// the end.
    /// </summary>
    private void RefreshUpIcon(GameObject icon, int index)
    {
        FuLiMeiRiVO vo = ConfigVO<FuLiMeiRiVO>.Instance.GetData(index + 1);

        GoodsIcon goodsIcon = GetGameObject(n_GoodsIcon, icon).GetComponent<GoodsIcon>();
        UISprite biao = GetGameObject(n_shuangbeishu, icon).GetComponent<UISprite>();
        GameObject biaobaige = GetGameObject(n_shuangbei, icon);
        GameObject duigouObj = GetGameObject(n_duigou, icon);

        GoodsData goodsData = vo.GetGiftGoodData(null);
        if (goodsData != null)
        {
            goodsIcon.goodsData = goodsData;
            goodsIcon.OnMouseButtonUp = (GameObject g) =>
            {
                TMTools.ShowTip(g.GetComponent<GoodsIcon>(),
                TipTypes.GoodsText, GoodsOwnerTypes.SysGifts,
                g.GetComponent<GoodsIcon>().goodsData);
            };
        }

        if (vo.FanBei >= 1)
        {
            // A FanBei of 2, for example, selects the sprite named FuLi_V2.
            biao.spriteName = "FuLi_V" + vo.FanBei;
        }
        else
        {
            // With no multiplier, both the number sprite and its badge background are hidden.
            biao.gameObject.SetActive(false);
            biaobaige.SetActive(false);
        }

        dailySignData[index].ID = vo.ID;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        UpdateTeQuanInfo();
    }

    /// <summary>
    /// Handles the sign-in info reply. Field 2 is an integer whose bit i marks day i + 1 as signed,
    /// and field 3 carries the cumulative-reward claim flags as a '|'-separated string, with "0"
    /// meaning no claims.
    /// </summary>
    public void GetDengluChouJiangNum(MUSocketConnectEventArgs e)
    {
        // Each reply handler hides the network wait indicator first.
        Super.HideNetWaiting();
        int dengluday = Global.SafeConvertToInt32(e.fields[2]);
        // Converting to base 2 puts the highest set bit first: 5 becomes "101", meaning days 1 and
        // 3 are signed, and 0 becomes "0".
        string dailyStates = System.Convert.ToString(dengluday, 2);

        refeshSetDaily(dailyStates);

		// A string of "0" means no day is signed, so the count shows 0.
		m_leijiqiandao.text = string.Format(Localization.Get("STR_LEIJIQIANDAOCI6026"), (dailyStates == "0" ? 0 : HaveGetDays).ToString());
        // With nothing signed, the make-up count is the previous day of month, capped at 29: on
        // the 10th it shows 9, and on the 31st it shows 29. Otherwise it uses NotHavedays from
        // refeshSetDaily.
        m_buqian.text = string.Format(Localization.Get("STR_KEBUQIANCI6027"), (HaveGetDays == 0 ? Global.GetCorrectDateTime().Day > 30 ?
			29 : Global.GetCorrectDateTime().Day - 1 : NotHavedays));

        string[] strArray = e.fields[3].Split(new char[] { '|' });

        int leiJiDengLuCount = dailyStates == "0" ? 0 : HaveGetDays;
        // Splitting "0" would still yield one element, so that case is checked to report zero
        // claims.
        int giftCount = e.fields[3] == "0" ? 0 : strArray.Length;
        // The number of claimed cumulative rewards is also stored in the shared activity data.
        Global.Data.MyHuoDongData.SeriesLoginGetAwardStep = giftCount;

        // The signed-day count is the progress measured against each cumulative reward's
        // requirement.
        SetDailyItemsState(leiJiDengLuCount, e.fields[3]);
    }

    /// <summary>
    /// Runs on each load. It sets the make-up cost label and wires the sign button, the make-up
    /// button and the carousel centre callback. It then sizes the carousel, the page dots and the
    /// top strip to the config and the month, creating their data entries.
    /// </summary>
    private void InitController()
    {
        // The parameter is shown as text, and its integer value is kept in BuQiancost for the
        // click check.
        string huafei = ConfigSystemParam.GetSystemParamByName("BuQian");
        if (Global.Data.roleData.UserMoney < BuQiancost)
        {
            m_zuanshi.text = UIConst.Color_Str_Red + huafei + "[-]";
        }
        else
        {
            m_zuanshi.text = huafei;
        }

        BuQiancost = Global.SafeConvertToInt32(huafei);

        // Each time the carousel centres an item, Center moves the page-dot marker to match.
        m_AwardDown.GetComponent<UICenterOnChild>().onCenter = Center;

        m_BtnSign.MouseLeftButtonUp = (GameObject s) =>
        {
            // The bag check looks up dailySignData using today's day of month as the key, and
            // blocks the click when the bag has no free slot.
            int day = Global.GetCorrectDateTime().Day;
            if (dailySignData != null && dailySignData.ContainsKey(day))
            {
                FuLiMeiRiVO vo = dailySignData[day].GetStaticData();
                if (vo != null)
                {
                    if (GoodsManager.GetBaoGuoSpaceCount() < 1)
                    {
                        Super.HintMainText(Localization.Get("STR_LINGQUSHIBAIBEIBAO5994"), 0, MainHintLogic.HintIconType.Goods);
                        return;
                    }
                }
            }

            RalroTiaManager.Instance.PlaySound("HUD_Skill_Xie");
            // An unsigned day sends the info query with today's day as its argument. Otherwise the
            // button is disabled and its red dot hidden.
            if (TodayState == 0)
            {
                GameInstance.Game.SpriteQureyeEverydaySeriesLoginInfo(day);
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_JINRIYIJINGLINGQU6028"), 0, MainHintLogic.HintIconType.Goods);
                m_BtnSign.isEnabled = false;
                m_HuoDongTipIcon.gameObject.SetActive(false);
            }
        };

		m_BtnBuQian.MouseLeftButtonUp = (GameObject s) =>
        {
            if (Global.Data.roleData.UserMoney >= BuQiancost)
            {
                if (NotHavedays >= 0)
                {
                    // The confirm box shows the cost from huafei, and confirming sends the make-up
                    // request.
                    TMUITool.MessageBoxCanSelect(Localization.Get("STR_BUQIANHOUKEHUODE6029"), (GameObject g) =>
                    {
                        GameInstance.Game.SendBuQian();
                    }, null, MsgBoxUILogic.MsgBoxBtnType.All, 40, int.Parse(huafei));
                }
            }
            else
            {
                // Without enough currency, the NeedYuanBao guide window opens instead of the
                // confirm box.
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
            }
        };

        #region 创建下方总签到item
        DictionaryView<int, FuLiMeiRiTotalVO> allFuLiMeiRiTotalVo = ConfigVO<FuLiMeiRiTotalVO>.Instance.GetData();
        DictionaryView<int, FuLiMeiRiTotalVO>.Enumerator etator = allFuLiMeiRiTotalVo.GetEnumerator();

        Transform parentPoint = m_pointGrid.transform;
        // Page dots are matched to the number of cumulative configs. With 5 configs and 3 dot
        // children, 2 clones of m_tab are added; with 2 configs and 3 dots, the last dot is
        // hidden.
        int subPoint = allFuLiMeiRiTotalVo.Count - parentPoint.childCount;
        if (subPoint > 0)
        {
            for (int i = 0; i < subPoint; i++)
            {
                GameObject go = NGUITools.AddChild(m_pointGrid.gameObject, m_tab);
            }
        }
        else
        {
            for (int i = 0; i < Mathf.Abs(subPoint); i++)
            {
                // Extras are hidden from the end, so the leading dots keep their order.
                parentPoint.GetChild(parentPoint.childCount - i - 1).gameObject.SetActive(false);
            }
        }
        m_pointGrid.repositionNow = true;

        // Carousel items are created or hidden by the same rule, with new clones keyed from 0
        // upward.
        int sub = allFuLiMeiRiTotalVo.Count - dailyTotalSignItem.Count;
        if (sub > 0)
        {
            for (int i = 0; i < sub; i++)
            {
                GameObject go = NGUITools.AddChild(m_AwardDown, m_item);
                dailyTotalSignItem.Add(i, go);
            }
        }
        else
        {
            for (int i = 0; i < Mathf.Abs(sub); i++)
            {
                dailyTotalSignItem[dailyTotalSignItem.Count - i - 1].SetActive(false);
            }
        }

        // Positions follow the config dictionary's enumeration order, and each position's item is
        // shown and drawn once here.
        dailyTotalSignData.Clear();
        int desc = 0;
        while (etator.MoveNext())
        {
            FuLiPartEveryDayTotalItemData data = new FuLiPartEveryDayTotalItemData();
            data.ID = etator.Current.Key;

            dailyTotalSignData.Add(desc, data);
            dailyTotalSignItem[desc].SetActive(true);
            RefreshDownIcon(dailyTotalSignItem[desc], data);

            desc++;
        }
        #endregion

        #region 创建上方登录有礼
        // The strip shows at most 30 days, so in a 31-day month day 31 has no slot.
        DateTime time = Global.GetCorrectDateTime();
        m_monthcount.text = time.Month.ToString();
        int daysInMonth = DateTime.DaysInMonth(time.Year, time.Month);
        int day = time.Day;

        if (daysInMonth > 30)
        {
            daysInMonth = 30;
        }

        Transform parent = m_AwardUp.transform;
        // Children already under the top grid are reused as the first slots.
        for (int i = 0, count = parent.childCount; i < count; i++)
        {
            dailySignItem.Add(i, parent.GetChild(i).gameObject);
        }

        // In a 28-day month with 30 existing children, the last 2 are hidden; with no children, 28
        // clones of m_everyDayAward are added.
        int subValue = daysInMonth - dailySignItem.Count;
        if (subValue > 0)
        {
            for (int i = 0; i < subValue; i++)
            {
                GameObject go = NGUITools.AddChild(m_AwardUp.gameObject, m_everyDayAward);
                go.SetActive(true);
                dailySignItem.Add(dailySignItem.Count, go);
            }
        }
        else
        {
            for (int i = 0; i < Mathf.Abs(subValue); i++)
            {
                dailySignItem[dailySignItem.Count - i - 1].SetActive(false);
            }
        }

        // Each slot's data is created before RefreshUpIcon runs, because RefreshUpIcon writes into
        // it.
        dailySignData.Clear();
        for (int i = 0; i < daysInMonth; i++)
        {
            FuLiPartEveryDayItemData data = new FuLiPartEveryDayItemData();
            data.ID = i + 1;

            dailySignData.Add(i, data);
            RefreshUpIcon(dailySignItem[i], i);
        }
        #endregion
    }

    /// <summary>
    /// Decodes the binary day string into HaveGetDays, NotHavedays and TodayState, then chooses
    /// which of the sign and make-up buttons to show. It also ticks the top strip and recolours the
    /// cost label. For example, on the 5th with "101", the bits by day are 1,0,1,0: HaveGetDays is
    /// 2, days 2 and 4 are missed so NotHavedays is 2, and day 5's bit is 0 so TodayState is 0.
    /// </summary>
    private void refeshSetDaily(string dayInfo)
    {
        char[] array = dayInfo.ToCharArray();
        // 32 slots cover every bit of an int, including the 32-character string that a negative
        // value converts to.
        string[] dayInfoSplit = new string[32];
        HaveGetDays = 0;
        NotHavedays = 0;

        for (int i = 0; i < dayInfoSplit.Length; i++)
        {
            if (i < array.Length)
            {
                // Reversing puts the lowest bit at index 0, so index i is day i + 1.
                dayInfoSplit[i] = array[array.Length - i - 1].ToString();
                // Counting set characters doesn't depend on their order, so the unreversed array
                // gives the same total.
                if (array[i].Equals('1'))
                {
                    HaveGetDays++;
                }
            }
            else
            {
                dayInfoSplit[i] = "0";
            }
        }

        for (int i = 0; i < Global.GetCorrectDateTime().Day - 1; i++)
        {
            // Only the first 29 days can count as missed.
            if (dayInfoSplit[i] == "0" && i < 29)
            {
                NotHavedays++;
            }
        }

        // Today's slot is index day - 1, which falls within the 32 slots for any day of month.
        TodayState = Global.SafeConvertToInt32(dayInfoSplit[Global.GetCorrectDateTime().Day - 1]);
        
        if (TodayState == 0)
        {
            // 30 signed days fill the strip, so the sign button stays visible but disabled.
            if (HaveGetDays < 30)
            {
                m_BtnSign.isEnabled = true;
                m_HuoDongTipIcon.gameObject.SetActive(true);
                m_BtnSign.gameObject.SetActive(true);
                m_BtnBuQian.gameObject.SetActive(false);
                m_zuanshi.gameObject.SetActive(false);
            }
            else
            {
                m_BtnSign.gameObject.SetActive(true);
                m_BtnSign.isEnabled = false;
                m_HuoDongTipIcon.gameObject.SetActive(false);
                m_BtnBuQian.gameObject.SetActive(false);
                m_zuanshi.gameObject.SetActive(false);
            }
        }
        else if (TodayState == 1)
        {
            // Once today is signed, any missed day brings up the make-up button and its cost. With
            // no missed days, the sign button stays shown but disabled.
            if (NotHavedays != 0)
            {
                m_BtnSign.gameObject.SetActive(false);
                m_HuoDongTipIcon.gameObject.SetActive(false);
                m_BtnBuQian.gameObject.SetActive(true);
                m_zuanshi.gameObject.SetActive(true);
            }
            else
            {
                m_BtnSign.gameObject.SetActive(true);
                m_HuoDongTipIcon.gameObject.SetActive(false);
                m_BtnBuQian.gameObject.SetActive(false);
                m_zuanshi.gameObject.SetActive(false);
                m_BtnSign.isEnabled = false;
            }
        }
        else
        {
            // Any other value is shown in an error hint and leaves the buttons as they were.
            Super.HintMainText(Localization.Get("STR_CUOWUDEZHUANGTAI6030") + TodayState, 0, MainHintLogic.HintIconType.Goods);
        }

        DateTime time = Global.GetCorrectDateTime();

        int month = time.Month;
        if (m_monthcount)
        {
            m_monthcount.text = month.ToString();
        }

        int maxIndex = DateTime.DaysInMonth(time.Year, month);
        int day = time.Day;

        if(maxIndex > 30)
        {
            maxIndex = 30;
        }

        int dailySignItemCount = dailySignItem.Count;

        // Loops over whichever is larger, the strip length or the existing slots, creating missing
        // slots and hiding those past the 30-day cap.
        int count = maxIndex <= dailySignItemCount ? dailySignItem.Count : maxIndex;
        for (int i = 0; i < count; i++)
        {
            GameObject icon = null;
            if (i >= dailySignItemCount)
            {
                icon = NGUITools.AddChild(m_AwardUp.gameObject, m_everyDayAward);
                dailySignItem.Add(dailySignItem.Count, icon);
            }
            else
            {
                icon = dailySignItem[i];
            }

            if(i < maxIndex)
            {
                icon.SetActive(true);
                GameObject duigouObj = GetGameObject(n_duigou, icon);
                // Ticks go by count, not by which bits are set: with HaveGetDays 2, slots 0 and 1
                // are ticked even if days 1 and 3 were the signed ones.
                if (i < HaveGetDays)
                {
                    duigouObj.SetActive(true);
                    // dailySignData must have at least maxIndex entries; InitController creates
                    // them with the same 30-day cap.
                    dailySignData[i].MyState = DailySignItemState.HaveGot;
                }
                else
                {
                    duigouObj.SetActive(false);
                }
            }
            else
            {
                icon.SetActive(false);
            }
        }

        // The cost turns red when the player has less currency than the make-up cost.
        if (Global.Data.roleData.UserMoney < BuQiancost)
        {
            m_zuanshi.text = UIConst.Color_Str_Red + BuQiancost;
        }
        else
        {
            m_zuanshi.text = BuQiancost.ToString();
        }
    }

    /// <summary>
    /// Handles the cumulative reward claim reply. Result "0" redraws the claim states from field 2,
    /// each other listed code shows its hint, and unlisted codes do nothing.
    /// </summary>
    public void DengLuHaoLiChouJiangWuPin(MUSocketConnectEventArgs e)
    {
        Super.HideNetWaiting();
        string dailyGift = e.fields[0];
        switch (dailyGift)
        {
            case "0":
                UpdateTotalSignStates(e.fields[2]);
                break;
            case "1":
                Super.HintMainText(Localization.Get("STR_RIQICUOWU6031"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "2":
                Super.HintMainText(Localization.Get("STR_GAIRIYIJINGQIANGUO6032"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "3":
                Super.HintMainText(Localization.Get("STR_YIJINGLINGQUGUOBEN6033"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "4":
                Super.HintMainText(Localization.Get("STR_QIANDAOCISHUBUZU6034"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "5":
                Super.HintMainText(Localization.Get("STR_ZHAOBUDAODUIYINGPEI6035"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "6":
                Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGQING2946"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "7":
                Super.HintMainText(Localization.Get("STR_XIAOXICANSHUCUOWU6036"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "8":
                Super.HintMainText(Localization.Get("STR_QINGSHUAXINJIEMIANZAI357"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "9":
                Super.HintMainText(Localization.Get("STR_MEIYOUKEBUQIANDE6039"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "10":
                Super.HintMainText(Localization.Get("STR_BUQIANQIANBUGOU6040"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "11":
                Super.HintMainText(Localization.Get("STR_BUQIANZUANSHIBUZU6041"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "12":
                Super.HintMainText(Localization.Get("STR_DENGLUXINXISHIXIAO4909"), 0, MainHintLogic.HintIconType.Goods);
                break;
        }
    }

    /// <summary>
    /// Shared by the sign and make-up replies. On success it updates the local counters and
    /// re-queries; each error code only shows a hint.
    /// </summary>
    public void SignTodayResult(MUSocketConnectEventArgs e)
    {
        Super.HideNetWaiting();
        string result = e.fields[0];
        string allGiftFlag = e.fields[2];

        switch (result)
        {
            case "0":
                Super.HintMainText(Localization.Get("STR_QIANDAOCHENGGONG6037"), 0, MainHintLogic.HintIconType.Goods);
                // The local counters change at once, so a repeat click before the re-query reply
                // already sees today as signed.
                HaveGetDays++;
                TodayState = 1;
                // The re-query's reply redraws the page from the server's bits and replaces these
                // local values.
                GameInstance.Game.SpriteQureyeEverydaySeriesLoginInfo();
                break;
            case "1":
                Super.HintMainText(Localization.Get("STR_RIQICUOWU6031"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "2":
                Super.HintMainText(Localization.Get("STR_GAIRIYIJINGQIANGUO6032"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "3":
                Super.HintMainText(Localization.Get("STR_YIJINGLINGQUGUOBEN6033"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "4":
                Super.HintMainText(Localization.Get("STR_QIANDAOCISHUBUZU6034"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "5":
                Super.HintMainText(Localization.Get("STR_ZHAOBUDAODUIYINGPEI6035"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "6":
                Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGQING2946"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "7":
                Super.HintMainText(Localization.Get("STR_XIAOXICANSHUCUOWU6036"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "8":
                Super.HintMainText(Localization.Get("STR_QINGSHUAXINJIEMIANZAI357"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "9":
                Super.HintMainText(Localization.Get("STR_MEIYOUKEBUQIANDE6039"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "10":
                Super.HintMainText(Localization.Get("STR_BUQIANQIANBUGOU6040"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "11":
                Super.HintMainText(Localization.Get("STR_BUQIANZUANSHIBUZU6041"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case "12":
                Super.HintMainText(Localization.Get("STR_DENGLUXINXISHIXIAO4909"), 0, MainHintLogic.HintIconType.Goods);
                break;
        }
    }

    /// <summary>
    /// Shows a tip for a GoodsIcon using dummy goods data built from its GoodsId. Null icons and
    /// IDs of 1 or less are skipped.
    /// </summary>
    private void ShowGoodsTip(object icon, MouseEvent e)
    {
        GoodsIcon go = icon as GoodsIcon;
        if (null == go)
        {
            return;
        }
        // The ID goes through a string and back to an int, and an empty string returns early.
        string tpl_id = System.Convert.ToString(go.GoodsId);
        if (string.Empty == tpl_id)
        {
            return;
        }
        int tpl = System.Convert.ToInt32(tpl_id);
        if (1 < tpl)
        {
            GoodsData data = GoodsManager.GetDummyGoodsDataMu(tpl, 0, 0, 0, 0, 1, 0, 0, null);
            
            TMTools.ShowTip(go,
                            TipTypes.GoodsText, GoodsOwnerTypes.SysGifts,
                            data);
        }
    }

    /// <summary>
    /// Sets each carousel reward to None, CanGet or HaveGot from the signed-day count and the claim
    /// flags, then redraws it. It picks the item to centre and runs the entry effect on the first
    /// pass. The centre is the first claimable item, else the first locked one, else 0.
    /// </summary>
    private void SetDailyItemsState(int leiJiDengLuCount, string dailyStates)
    {
        DictionaryView<int, FuLiPartEveryDayTotalItemData>.Enumerator etator = dailyTotalSignData.GetEnumerator();

        int index = 0;
        int current = -1;
        int alreayUnAwardStartIndex = -1;

        while (etator.MoveNext())
        {
            FuLiMeiRiTotalVO vo = etator.Current.Value.GetStaticData();
            // A requirement above the signed count locks the reward regardless of its claim flag.
            if (leiJiDengLuCount < vo.totalSignInCount)
            {
                etator.Current.Value.mState = DailySignItemState.None;

                if (alreayUnAwardStartIndex < 0)
                {
                    alreayUnAwardStartIndex = index;
                }
            }
            else
            {
                // The flags string is read as an integer, and the bit at this position marks the
                // reward as claimed.
                if (Global.GetIntSomeBit(Global.SafeConvertToInt32(dailyStates), index) == 1)
                {
                    etator.Current.Value.mState = DailySignItemState.HaveGot;
                }
                else
                {
                    etator.Current.Value.mState = DailySignItemState.CanGet;
                    if (current < 0)
                    {
                        current = index;
                    }
                }
            }

            RefreshDownIcon(dailyTotalSignItem[index], etator.Current.Value);
            index++;
        }

        // Example: with requirements 3, 7 and 15, 8 signed days and flags "1", item 0 is HaveGot,
        // item 1 is CanGet and item 2 is None, so current is 1.
        if (current < 0)
        {
            if (alreayUnAwardStartIndex < 0)
            {
                current = 0;
            }
            else
            {
                current = alreayUnAwardStartIndex;
            }
        }

        index--;
        // Neighbours wrap around. With 3 items and current 1, next is (1 + 3 + 1) % 3 = 2 and
        // previous is (1 + 3 - 1) % 3 = 0; with current 0, previous is 2.
        int next = dailyTotalSignItem.Count <= 0 ?
            current + 1 : (current + dailyTotalSignItem.Count + 1) % dailyTotalSignItem.Count;

        int previous = dailyTotalSignItem.Count <= 0 ?
            current - 1 : (current + dailyTotalSignItem.Count - 1) % dailyTotalSignItem.Count;

        for (; index >= 0; index--)
        {
            // Only the first pass with current 0 hides the centre and its neighbours and scales in
            // their goods icons, after 1.0 s for the centre and 1.4 s for the neighbours. Every
            // other case leaves items fully visible.
            if (isRefresh && current == 0)
            {
                if (index == previous || current == index || index == next)
                {
                    UIWidget iconWidge = dailyTotalSignItem[index].GetComponent<UIWidget>();
                    iconWidge.alpha = 0f;
                    PlayTween(dailyTotalSignItem[index], current == index ? 1.0f : 1.4f);
                }
                else
                {
                    UIWidget iconWidge = dailyTotalSignItem[index].GetComponent<UIWidget>();
                    iconWidge.alpha = 1f;
                }
            }
            else
            {
                UIWidget iconWidge = dailyTotalSignItem[index].GetComponent<UIWidget>();
                iconWidge.alpha = 1f;
            }
        }

        if (current >= 0)
        {
            // isRefresh flips here, so later calls only recentre. When current is 0, a one-shot
            // onFinished starts the animators after centring ends and then removes itself.
            if (isRefresh)
            {
                isRefresh = false;
                if (current == 0)
                {
                    m_AwardDown.GetComponent<UICenterOnChild>().onFinished = delegate()
                    {
                        PlayAnimator(current);
                        m_AwardDown.GetComponent<UICenterOnChild>().onFinished = null;
                    };
                }
            }
            m_AwardDown.GetComponent<UICenterOnChild>().CenterOn(dailyTotalSignItem[current].transform);
        }
    }

    /// <summary>
    /// Applies a claim reply. Every position whose bit is set becomes HaveGot and is redrawn; the
    /// others keep the state and look set by the last SetDailyItemsState. It then picks the centre
    /// in the same way, treating any non-None item whose bit is clear as claimable.
    /// </summary>
    private void UpdateTotalSignStates(string dailyStates)
    {
        DictionaryView<int, FuLiPartEveryDayTotalItemData>.Enumerator etator = dailyTotalSignData.GetEnumerator();

        int index = 0;
        int current = -1;
        int alreayUnAwardStartIndex = -1;

        for (; etator.MoveNext(); index++)
        {
            if (Global.GetIntSomeBit(Global.SafeConvertToInt32(dailyStates), index) == 1)
            {
                etator.Current.Value.mState = DailySignItemState.HaveGot;
                RefreshDownIcon(dailyTotalSignItem[index], etator.Current.Value);
            }

            {
                if (DailySignItemState.None == etator.Current.Value.mState)
                {
                    if (etator.Current.Value.mState != DailySignItemState.HaveGot)
                    {
                        if (alreayUnAwardStartIndex < 0)
                        {
                            alreayUnAwardStartIndex = index;
                        }
                    }
                    continue;
                }

                if (Global.GetIntSomeBit(Global.SafeConvertToInt32(dailyStates), index) == 1)
                {
                    continue;
                }

                if (current < 0)
                {
                    current = index;
                }
            }
        }

        if (current < 0)
        {
            if (alreayUnAwardStartIndex < 0)
            {
                current = 0;
            }
            else
            {
                current = alreayUnAwardStartIndex;
            }
        }

        index--;
        int next = dailyTotalSignItem.Count <= 0 ?
            current + 1 : (current + dailyTotalSignItem.Count + 1) % dailyTotalSignItem.Count;

        int previous = dailyTotalSignItem.Count <= 0 ?
            current - 1 : (current + dailyTotalSignItem.Count - 1) % dailyTotalSignItem.Count;

        // Unlike SetDailyItemsState, the first-pass branch here only hides items and plays no
        // scale effect.
        while (index >= 0)
        {
            if (isRefresh && current == 0)
            {
                if (index == previous || current == index || index == next)
                {
                    UIWidget iconWidge = dailyTotalSignItem[index].GetComponent<UIWidget>();
                    iconWidge.alpha = 0f;
                }
                else
                {
                    UIWidget iconWidge = dailyTotalSignItem[index].GetComponent<UIWidget>();
                    iconWidge.alpha = 1f;
                }
            }
            else
            {
                UIWidget iconWidge = dailyTotalSignItem[index].GetComponent<UIWidget>();
                iconWidge.alpha = 1f;
            }

            index--;
        }

        if (current >= 0)
        {
            if (isRefresh)
            {
                isRefresh = false;
                if (current == 0)
                {
                    m_AwardDown.GetComponent<UICenterOnChild>().onFinished = delegate()
                    {
                        PlayAnimator(current);
                        m_AwardDown.GetComponent<UICenterOnChild>().onFinished = null;
                    };
                }
            }
            m_AwardDown.GetComponent<UICenterOnChild>().CenterOn(dailyTotalSignItem[current].transform);
        }
    }

    #region 动画表现
    /// <summary>
    /// Starts the carousel animators: playState 1 for the centre, 3 for the next item and 2 for the
    /// previous one. Each is hidden first and set only if it is not already in that state. With a
    /// single item, all three indexes are 0, so the last value set, 2, wins.
    /// </summary>
    private void PlayAnimator(int current)
    {
        int next = dailyTotalSignItem.Count <= 0 ?
            current + 1 : (current + dailyTotalSignItem.Count + 1) % dailyTotalSignItem.Count;

        int previous = dailyTotalSignItem.Count <= 0 ?
            current - 1 : (current + dailyTotalSignItem.Count - 1) % dailyTotalSignItem.Count;

        // The carousel grid is repositioned before the animators start.
        m_AwardDown.GetComponent<UIGrid>().repositionNow = true;

        Animator anim = dailyTotalSignItem[current].GetComponent<Animator>();
        if (anim != null)
        {
            anim.enabled = true;
            if (anim.GetInteger("playState") != 1)
            {
                UIWidget iconWidge = dailyTotalSignItem[current].GetComponent<UIWidget>();
                iconWidge.alpha = 0f;
                anim.SetInteger("playState", 1);
            }
        }

        Animator nextAnim = dailyTotalSignItem[next].GetComponent<Animator>();
        if (nextAnim != null)
        {
            nextAnim.enabled = true;
            if (nextAnim.GetInteger("playState") != 3)
            {
                UIWidget iconWidge = dailyTotalSignItem[next].GetComponent<UIWidget>();
                iconWidge.alpha = 0f;
                nextAnim.SetInteger("playState", 3);
            }
        }

        Animator preAnim = dailyTotalSignItem[previous].GetComponent<Animator>();
        if (preAnim != null)
        {
            preAnim.enabled = true;
            if (preAnim.GetInteger("playState") != 2)
            {
                UIWidget iconWidge = dailyTotalSignItem[previous].GetComponent<UIWidget>();
                iconWidge.alpha = 0f;
                preAnim.SetInteger("playState", 2);
            }
        }
    }
    #endregion

    #region ugui delegate
    /// <summary>
    /// 中间对象
    /// </summary>
    /// <param name="centerGameObject"></param>
    private void Center(GameObject centerGameObject)
    {
        // Finds the carousel position of the centred object. An object not in the map falls back
        // to position 0.
        DictionaryView<int, GameObject>.Enumerator etator = dailyTotalSignItem.GetEnumerator();
        int currIndex = 0;
        while (etator.MoveNext())
        {
            if (etator.Current.Value == centerGameObject)
            {
                currIndex = etator.Current.Key;
                break;
            }
        }

        // The dot at the same child index gives the marker's position, which is why dot order must
        // match carousel order.
        Transform point = m_pointGrid.transform.GetChild(currIndex);
        if (point != null)
        {
            m_tabselect.transform.localPosition = point.gameObject.transform.localPosition;
        }
    }

    /// <summary>
    /// Scales in the goods icons of one carousel item's reward grid after the given delay, reusing
    /// an existing TweenScale. The default of -1 skips the tween and only repositions the grid.
    /// </summary>
    private void PlayTween(GameObject icon, float delelyTime = -1f)
    {
        TMButton btnGet = GetTMButton(n_BtnGet, icon);
        UISprite bg = GetSprite(n_bg, icon);
        UISprite bgLeft = GetSprite(n_bgLeft, icon);
        UISprite bgRight = GetSprite(n_bgRight, icon);
        UISprite yiwancheng = GetSprite(n_yiwancheng, icon);
        UILabel denglu = GetLabel(n_denglu, icon);
        UILabel tian = GetLabel(n_tian, icon);
        UILabel day = GetLabel(n_day, icon);
        UILabel labFin = GetLabel(n_labFin, icon);
        GameObject HongDianTipIcon = GetGameObject(n_HongDianTipIcon, icon);
        UIGrid grid = GetGrid(n_grid, icon);

        if (grid != null)
        {
            for (int i = 0, count = grid.transform.childCount; i < count; i++)
            {
                GoodsIcon goodsIcon = grid.transform.GetChild(i).GetComponent<GoodsIcon>();

                if (delelyTime > 0)
                {
                    // Icons start at zero scale and grow to full size over 0.2 s.
                    goodsIcon.transform.localScale = Vector3.zero;
                    TweenScale ts = goodsIcon.gameObject.GetComponent<TweenScale>();
                    if (ts == null)
                    {
                        ts = goodsIcon.gameObject.AddComponent<TweenScale>();
                    }
                    ts.from = Vector3.zero;
                    ts.to = Vector3.one;
                    ts.duration = 0.2f;
                    ts.delay = delelyTime;
                    ts.PlayForward();
                }

                grid.repositionNow = true;
            }
        }
    }

    /// <summary>
    /// Draws one cumulative reward item: the claim button handler, the reward icons, and the
    /// state-dependent button, red dot and done mark. It ends by moving the page-dot marker back to
    /// the first dot.
    /// </summary>
    private void RefreshDownIcon(GameObject icon, FuLiPartEveryDayTotalItemData data, float delelyTime = -1f)
    {
        TMButton btnGet = GetTMButton(n_BtnGet, icon);
        UISprite bg = GetSprite(n_bg, icon);
        UISprite bgLeft = GetSprite(n_bgLeft, icon);
        UISprite bgRight = GetSprite(n_bgRight, icon);
        UISprite yiwancheng = GetSprite(n_yiwancheng, icon);
        UILabel denglu = GetLabel(n_denglu, icon);
        UILabel tian = GetLabel(n_tian, icon);
        UILabel day = GetLabel(n_day, icon);
        UILabel labFin = GetLabel(n_labFin, icon);
        GameObject HongDianTipIcon = GetGameObject(n_HongDianTipIcon, icon);
        UIGrid grid = GetGrid(n_grid, icon);

        FuLiMeiRiTotalVO vo = data.GetStaticData();
        // The large number on each item is the cumulative sign-in count its reward needs.
        day.text = vo.totalSignInCount.ToString();
        DictionaryView<int, GoodsData> gifts = vo.GetGiftGoodData();

        // The handler captures this call's config and gifts, and each redraw replaces it. Claiming
        // needs at least as many free bag slots as there are gifts.
        btnGet.MouseLeftButtonUp = (GameObject e) =>
        {
            if (vo != null)
            {
                if (gifts != null)
                {
                    if (GoodsManager.GetBaoGuoSpaceCount() < gifts.Count)
                    {
                        Super.HintMainText(Localization.Get("STR_LINGQUSHIBAIBEIBAO5994"), 0, MainHintLogic.HintIconType.Goods);
                        return;
                    }
                }

                GameInstance.Game.SpriteGetSeriesLoginAwardGiftCmd(vo.ID);
            }
        };

        if (grid != null && gifts != null && gifts.Count > 0)
        {
            int gridChildCount = grid.transform.childCount;
            int index = 0;
            DictionaryView<int, GoodsData>.Enumerator etor = gifts.GetEnumerator();
            while (etor.MoveNext())
            {
                GoodsIcon goodsIcon = null;
                // Grid children beyond the current count come from the shared icon pool; existing
                // children are reused without resetting their goods data.
                if (index >= gridChildCount)
                {
                    GoodsData goodsData = etor.Current.Value;

                    goodsIcon = GoodIconManager.GetGoodsIcon();
                    goodsIcon.SetPartent(grid.transform);

                    // Removes any check mark left over from the icon's earlier use.
                    InitDuiHao(goodsIcon);

                    // The drag component lets a drag that starts on an icon scroll the carousel.
                    if (goodsIcon.gameObject.GetComponent<UIDragScrollView>() == null)
                    {
                        goodsIcon.gameObject.AddComponent<UIDragScrollView>();
                    }

                    if (goodsData != null)
                    {
                        goodsIcon.goodsData = goodsData;
                        goodsIcon.OnMouseButtonUp = (GameObject s) =>
                        {
                            TMTools.ShowTip(goodsIcon,
                                TipTypes.GoodsText, GoodsOwnerTypes.SysGifts,
                                goodsData);
                        };
                    }

                    // Pooled icons are tracked so Close can hand them back.
                    goodpool.Add(goodsIcon);
                }
                else
                {
                    var child = grid.transform.GetChild(index);
                    if (child != null)
                    {
                        goodsIcon = child.GetComponent<GoodsIcon>();
                    }
                }

                if (delelyTime > 0)
                {
                    goodsIcon.transform.localScale = Vector3.zero;
                    // This path adds a new TweenScale component each time, whereas PlayTween
                    // reuses an existing one.
                    TweenScale ts = goodsIcon.gameObject.AddComponent<TweenScale>();
                    ts.from = Vector3.zero;
                    ts.to = Vector3.one;
                    ts.duration = 0.2f;
                    ts.delay = delelyTime;
                    ts.PlayForward();
                }
                index++;
            }

            grid.repositionNow = true;
        }

        // None shows a disabled button, HaveGot hides the button and shows the done mark, and
        // CanGet shows an enabled button with the red dot.
        if (data.mState == DailySignItemState.None)
        {
            btnGet.isEnabled = false;
            btnGet.gameObject.SetActive(true);
            HongDianTipIcon.SetActive(false);
            yiwancheng.gameObject.SetActive(false);
        }
        else if (data.mState == DailySignItemState.HaveGot)
        {
            btnGet.isEnabled = true;
            btnGet.gameObject.SetActive(false);
            HongDianTipIcon.SetActive(false);
            yiwancheng.gameObject.SetActive(true);
        }
        else
        {
            btnGet.isEnabled = true;
            btnGet.gameObject.SetActive(true);
            HongDianTipIcon.SetActive(true);
            yiwancheng.gameObject.SetActive(false);
        }

        // Every item redraw resets the marker to the first dot; Center moves it again when the
        // carousel next centres an item.
        m_tabselect.transform.localPosition = m_pointGrid.transform.GetChild(0).gameObject.transform.localPosition;
    }
    #endregion

    /// <summary>
    /// Returns pooled icons to GoodIconManager, then clears and nulls the item and data maps before
    /// the base close.
    /// </summary>
    public override void Close()
    {
        // Passing true also strips the check mark from each icon before it is released.
        GoodClear(true);
        goodpool = null;

        if (dailySignItem != null)
        {
            dailySignItem.Clear();
        }
        if (dailySignData != null)
        {
            dailySignData.Clear();
            dailySignData = null;
        }
        if (dailyTotalSignItem != null)
        {
            dailyTotalSignItem.Clear();
            dailyTotalSignItem = null;
        }
        if (dailySignItem != null)
        {
            dailySignItem.Clear();
            dailySignItem = null;
        }
        if (dailyTotalSignData != null)
        {
            dailyTotalSignData.Clear();
            dailyTotalSignData = null;
        }

        mCenterTotalSignItem = null;

        base.Close();
    }

    /// <summary>
    /// Removes each pooled icon's TweenScale, and its check mark when isClear is set, releases the
    /// icon to GoodIconManager, and finally empties the list.
    /// </summary>
    private void GoodClear(bool isClear = false)
    {
        if (goodpool != null)
        {
            foreach (GoodsIcon icon in goodpool)
            {
                TweenScale ts = icon.GetComponent<TweenScale>();
                if (ts != null)
                {
                    UnityEngine.Object.Destroy(ts);
                }
                
                if(isClear)
                {
                    InitDuiHao(icon);
                }
                GoodIconManager.ReleaseGoodsIcon(icon);
            }

            goodpool.Clear();
        }
    }

    /// <summary>
    /// Maps reward-type flags 1 to 3 from the privilege parameter to their localized names; any
    /// other flag gives an empty string.
    /// </summary>
    private string AwardStr(string flag)
    {
        switch (flag)
        {
            case "1":
                return Localization.Get("STR_Common_Gold");
            case "2":
                return Localization.Get("STR_GUAJI_ZuanShi");
            case "3":
                return Localization.Get("STR_JINGYAN1010");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Shows the platform privilege rows when sharing is on. The TencentPrivilege_SignUp parameter
    /// holds four '|'-separated entries: index 0 for the Weixin row, 1 for the QQ game privilege
    /// row, 2 for normal QQ VIP and 3 for super VIP. Each entry is ','-separated, with item 1 a
    /// reward-type flag passed to AwardStr and item 2 the amount shown.
    /// </summary>
    public void UpdateTeQuanInfo()
    {
        if (ShareManager.ShareOpen)
        {
            bool showTeQuanObj = false;
            string[] awardInfo = ConfigSystemParam.GetSystemParamByName("TencentPrivilege_SignUp", false).Split('|');
            string[] AwardArray = null;

            switch (PlatSDKMgr.MsdkPlatform)
            {
                case Msdk.ePlatform.ePlatform_QQ:
                    QQVIP vip = TencentPluginMgr._QQvip;
                    // Super VIP takes precedence over normal VIP for both the text and the icon.
                    if (vip.Super || vip.Normal)
                    {
                        if (vip.Super)
                        {
                            AwardArray = awardInfo[3].Split(',');
                        }
                        else
                        {
                            AwardArray = awardInfo[2].Split(',');
                        }

                        showTeQuanObj = true;
                        m_QQVip.SetActive(true);
                        UILabel label = m_QQVip.GetComponentInChildren<UILabel>();
                        if (label)
                        {
                            label.text = !vip.Super ?
                                string.Format(Localization.Get("STR_HUIYUANEWAIJIANGLI6043"), AwardStr(AwardArray[1]), AwardArray[2]) :
                                string.Format(Localization.Get("STR_CHAOJIHUIYUANEWAI6042"), AwardStr(AwardArray[1]), AwardArray[2]);
                        }

                        UISprite sprite = m_QQVip.GetComponentInChildren<UISprite>();
                        if (sprite)
                        {
                            sprite.spriteName = vip.Super ? "Icon_CJHuiYuan":"Icon_QQHuiYuan2";
                        }
                    }
                    else
                    {
                        m_QQVip.SetActive(false);
                    }

                    m_QQ.SetActive(ShareManager.Tencent_Privilege);
                    if (ShareManager.Tencent_Privilege)
                    {
                        showTeQuanObj = true;
                        AwardArray = awardInfo[1].Split(',');
                        UILabel label = m_QQ.GetComponentInChildren<UILabel>();
                        if (label)
                        {
                            label.text = string.Format(Localization.Get("STR_YOUXITEQUANZHUANXIANG6044"), AwardStr(AwardArray[1]), AwardArray[2]);
                        }
                    }
                    break;
                case Msdk.ePlatform.ePlatform_Weixin:
                    m_WX.SetActive(ShareManager.Tencent_Privilege);
                    if (ShareManager.Tencent_Privilege)
                    {
                        showTeQuanObj = true;
                        AwardArray = awardInfo[0].Split(',');
                        UILabel label = m_WX.GetComponentInChildren<UILabel>();
                        if (label)
                        {
                            label.text = string.Format(Localization.Get("STR_WEIXINYOUXITEQUAN6045"), AwardStr(AwardArray[1]), AwardArray[2]);
                        }
                    }
                    break;
            }

            // The privilege block appears only if some row was filled. On platforms other than QQ
            // and Weixin no row is filled, so it stays hidden.
            m_teQuanObj.SetActive(showTeQuanObj);
            if (showTeQuanObj)
            {
                UIGrid grid = m_teQuanObj.GetComponent<UIGrid>();
                if (grid)
                {
                    grid.repositionNow = true;
                }
            }
        }
        else
        {
            m_teQuanObj.SetActive(false);
        }
    }

    /// <summary>
    /// 初始化对勾
    /// </summary>
    /// <param name="goodsIcon"></param>
    private void InitDuiHao(GoodsIcon goodsIcon)
    {
        // Removes the SelectDuiHao child if present. It runs when an icon is taken from the pool
        // and again before the icon is released.
        Transform checkTrans = goodsIcon.transform.FindChild("SelectDuiHao");
        if (null != checkTrans)
        {
            UnityEngine.Object.Destroy(checkTrans.gameObject);
        }
    }
}
