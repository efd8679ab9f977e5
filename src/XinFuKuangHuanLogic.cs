/*
 * Runs a full-screen, day-by-day event window whose layout comes from config tables and whose
 * progress comes from server pushes. InitializeComponent loads the activity, goal and award
 * tables, seeds ServerDataDic with config defaults, builds one button per distinct day and sends
 * the init request; NotifyServerInitData merges the reply, unlocks days up to the highest day it
 * contains and draws that day. A day click runs SetDaysBtnState, which builds one tab per activity
 * of that day, and a tab click runs OnClickToggle, which fills either the progress list
 * (RefreshScrollPanel) or the shop grid (RefreshShopPanel) from pooled row objects. Claims and
 * purchases go out as game commands, and their results arrive in NotifyServerResult, which patches
 * ServerDataDic and redraws the matching rows and red dots. A separate three-slot points reward
 * strip is drawn by RefreshAward and SetSliderValue, and Close empties and nulls every cache.
 */
using UnityEngine;
using System.Collections.Generic;

using Server.Data;

using AldaRix.Common;
using AldaRix.UIEngine;

using RalroTia;
using Server.Tools;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using System;
using AldaRix.GameFramework.Logic;
using AldaRix.GameFramework;


/// <summary>
///新服狂欢
/// </summary>
public class XinFuKuangHuanLogic : SelroRel
{
    #region 界面节点定义

    /// <summary>
    /// Each constant is the exact name of a node in the loaded UI, passed to GetLabel,
    /// GetGameObject, GetGrid and similar lookups; a node renamed in the UI asset must be renamed
    /// here too, or the lookup finds nothing. This first group is looked up on the window root.
    /// </summary>
    protected const string n_award1 = "award1";
    protected const string n_award2 = "award2";
    protected const string n_award3 = "award3";
    protected const string n_titleName = "titleName";
    protected const string n_wanchengdu1 = "wanchengdu1";
    protected const string n_wanchengdu2 = "wanchengdu2";
    protected const string n_wanchengdu3 = "wanchengdu3";
    protected const string n_zongrenwu = "zongrenwu";
    protected const string n_liang = "liang";
    protected const string n_ToggleBtn = "panelToggle";
    protected const string n_ShopItem = "ShopItem";
    protected const string n_BtnDay = "panelDay";

    protected const string n_LeiJiItem = "LeiJiItem";
    protected const string n_norenwu = "norenwu";
    protected const string n_PanelDayBtns = "PanelDayBtns";
    protected const string n_PanelScroll = "PanelScroll";
    protected const string n_zhuxianzhixingPanel = "zhuxianzhixingPanel";
    protected const string n_zuiqiangzhuangbeiPanel = "zuiqiangzhuangbeiPanel";
    protected const string n_PanelShop = "PanelShop";
    protected const string n_scrollGrid = "scrollGrid";
    protected const string n_shopGrid = "shopGrid";
    protected const string n_ToggleGroup = "ToggleGroup";
    protected const string n_Btns = "Btns";

    protected const string n_awardIcon1 = "awardIcon1";
    protected const string n_awardIcon2 = "awardIcon2";
    protected const string n_tx = "tx";
    protected const string n_TMSlider = "TMSlider";
    protected const string n_SelectSprite = "SelectSprite";
    protected const string n_awardNumber1 = "awardNumber1";
    protected const string n_awardNumber2 = "awardNumber2";
    protected const string n_awardNumber3 = "awardNumber3";
    protected const string n_GoodIcon3 = "GoodIcon3";
    protected const string n_effect1 = "effect1";
    protected const string n_effect2 = "effect2";
    protected const string n_effect3 = "effect3";

    /// <summary>
    /// From here to n_ItemTipIcon the names are looked up under a cloned day button or tab row (the
    /// second argument of the Get calls), not under the window root, so the same name exists once
    /// per clone.
    /// </summary>
    protected const string n_SpriteDayNomal = "SpriteDayNomal";
    protected const string n_SpriteDaySelect = "SpriteDaySelect";
    protected const string n_LabelDay = "LabelDay";
    protected const string n_BtnDayObj = "BtnDayObj";
    protected const string n_DayTipIcon = "DayTipIcon";
    protected const string n_Background = "Background";//背景
    protected const string n_duiGou = "duiGou";//对勾按钮
    protected const string n_lab = "lab";
    protected const string n_ToggleBtnObj = "ToggleBtnObj";
    protected const string n_ItemTipIcon = "ItemTipIcon";
    //历练活动系统
    protected const string n_LeiJiItemBtn = "LeiJiItemBtn";
    /// <summary>
    /// Progress-row nodes, found under each clone of Item_Hor by InitNormalData, SetNormalState and
    /// RefreshListGoods; LeiJiItemGrid holds the reward icons that RefreshListGoods reuses across
    /// refreshes.
    /// </summary>
    protected const string n_LeiJiItemLabelDaySprite = "LeiJiItemLabelDaySprite";
    protected const string n_LeiJiItemBg = "LeiJiItemBg";
    protected const string n_LeiJiItemLabelDay = "LeiJiItemLabelDay";
    protected const string n_LeiJiItemLabelDayNum = "LeiJiItemLabelDayNum";
    protected const string n_LeiJiItemLabelShuoMing = "LeiJiItemLabelShuoMing";
    protected const string n_LeiJiItemLabel = "LeiJiItemLabel";
    protected const string n_LeiJiItemGrid = "LeiJiItemGrid";
    protected const string n_LeiJiyishouqing = "LeiJiyishouqing";
    protected const string n_LeiJiItemTipIcon = "LeiJiItemTipIcon";
    /// <summary>
    /// 商店活动系统
    /// </summary>
    protected const string n_item = "item";
    /// <summary>
    /// Shop-row nodes, found under each clone of Item_Ver by InitShopData and SetShopState; the buy
    /// button, price, currency icon and sold label are switched by BtnState.
    /// </summary>
    protected const string n_ShopItemBtn = "ShopItemBtn";
    protected const string n_bgpoint = "bgpoint";
    protected const string n_yuanjiaIcon = "yuanjiaIcon";
    protected const string n_xianjiaIcon = "xianjiaIcon";
    protected const string n_next = "next";
    protected const string n_title = "title";
    protected const string n_yishouqing = "yishouqing";
    protected const string n_countNum = "countNum";
    protected const string n_Lb_PriceNow = "Lb_PriceNow";
    protected const string n_Lb_PriceBefore = "Lb_PriceBefore";
    protected const string n_yuanjiaLabel = "yuanjiaLabel";
    protected const string n_xianjiaLabel = "xianjiaLabel";

    protected const string n_ShopItemLabel = "ShopItemLabel";
    protected const string n_Icon = "Icon";
    #endregion

    #region 定义UI变量

    /// <summary>
    /// The three reward-slot widgets are fetched at the start of every RefreshAward call rather
    /// than in InitializeComponent, so they are valid once the first RefreshAward, run by
    /// InitStaticData, has happened.
    /// </summary>
    protected TMButton m_award1;
    protected TMButton m_award2;
    protected TMButton m_award3;
    protected UILabel m_titleName;
    protected UILabel m_wanchengdu1;
    protected UILabel m_wanchengdu2;
    protected UILabel m_wanchengdu3;
    protected UILabel m_zongrenwu;
    protected UILabel m_awardNumber1;
    protected UILabel m_awardNumber2;
    protected UILabel m_awardNumber3;
    protected UITexture m_liang;
    /// <summary>
    /// Template cloned by SetDaysBtnState into m_ToggleGroup, one clone per activity of the
    /// selected day; the clones are kept in ActivityTips.
    /// </summary>
    protected GameObject listbox_TabBtn;//列表项的Toggle按钮
    /// <summary>
    /// Template for shop rows, cloned into listbox_Ver by RefreshShopPanel and pooled in shopItem.
    /// </summary>
    protected GameObject Item_Ver;
    /// <summary>
    /// Template for day buttons, cloned into m_Btns by InitializeComponent and pooled in
    /// Btn_SevenDays.
    /// </summary>
    protected GameObject Btn_DaysTable;
    /// <summary>
    /// Template for progress rows, cloned into listbox_Hor by RefreshScrollPanel and pooled in
    /// normalItem.
    /// </summary>
    protected GameObject Item_Hor;
    protected GameObject m_norenwu;
    protected GameObject m_tx;
    protected GameObject m_TMSlider;
    protected GameObject m_SelectSprite;
    protected GameObject m_GoodIcon3;


    protected UIScrollView m_PanelDayBtns;
    protected UIScrollView Item_HorScrollView;
    protected UIScrollView m_zhuxianzhixingPanel;
    protected UIScrollView m_zuiqiangzhuangbeiPanel;
    protected UIScrollView Item_VerScrollView;

    /// <summary>
    /// Only one of the two row grids, with its scroll view, is active at a time: RefreshScrollPanel
    /// and SetHorItems show the horizontal pair, RefreshShopPanel and SetShopItem the vertical
    /// pair, and OnClickToggle hides both before choosing.
    /// </summary>
    protected UIGrid listbox_Hor;
    protected UIGrid listbox_Ver;
    protected UIGrid m_ToggleGroup;
    protected UIGrid m_Btns;

    protected ShowNetImage m_awardIcon1;
    protected ShowNetImage m_awardIcon2;
    protected GameObject m_effect1;
    protected GameObject m_effect2;
    protected GameObject m_effect3;


    //商店活动系统
    protected TMButton m_ShopItemBtn;
    protected UISprite m_bgpoint;
    protected UISprite m_yuanjiaIcon;
    protected UISprite m_xianjiaIcon;
    protected UISprite m_next;
    protected UILabel m_title;
    protected UILabel m_yishouqing;
    protected UILabel m_countNum;
    protected UILabel m_Lb_PriceNow;
    protected UILabel m_Lb_PriceBefore;
    protected UILabel m_yuanjiaLabel;
    protected UILabel m_xianjiaLabel;
    protected UILabel m_ShopItemLabel;
    protected GameObject m_Icon;

    #endregion

    #region 数据

    /// <summary>
    /// Day number mapped to a dictionary of tab data keyed by activity ID, the same value
    /// CreateStaticDataSingle stores as TabID. InitStaticData fills it with config defaults in
    /// state 0, UpdateData merges server lists into days already present, and NotifyServerResult
    /// patches single goals; the rows and red dots read their state from here.
    /// </summary>
    private DictionaryView<int, Dictionary<int, SevenDaysActivityData2Client>> ServerDataDic;
    /// <summary>
    /// Activity config table keyed by activity ID; InitializeComponent derives the day buttons from
    /// it and RefreshTable reads TypeGoal from it to pick the list or the shop layout.
    /// </summary>
    private DictionaryView<int, XinFuKuangHuanVO> GoalTypeDataDic;
    private DictionaryView<int, XinFuKuangHuanGoalVO> SevenDayGoalDic;
    private DictionaryView<int, XinFuKuangHuanAwardVO> SevenDayAwardDic;
    /// <summary>
    /// Set by NotifyServerInitData to whether the server reply holds the day whose number equals
    /// the count of distinct config days.
    /// </summary>
    private bool isSevenDay;
    private int ShouHuId;
    /// <summary>
    /// CurrentDay and CurrentTab record what RefreshTable last drew; RefreshTable returns early
    /// when both match, and SetHorItems and SetShopItem copy them into the row data that later
    /// claim commands send.
    /// </summary>
    private int CurrentDay;
    private int CurrentTab;
    /// <summary>
    /// Day picked by the last accepted day-button click, -1 until then. A click on this same day is
    /// ignored, and a click on a grayed day puts the toggle back on this day.
    /// </summary>
    private int curDay = -1;
    /// <summary>
    /// Distinct config days in the order GoalTypeDataDic enumerates them; position i matches
    /// Btn_SevenDays[i], which RefreshTable relies on through IndexOf.
    /// </summary>
    private List<int> tagBtn = new List<int>();
    /// <summary>
    /// Activity IDs of the selected day's tabs, parallel by index to the visible part of
    /// ActivityTips; OnClickToggle and the red-dot code translate between tab row index and
    /// activity ID through it.
    /// </summary>
    private List<int> toggleKey = new List<int>();
    /// <summary>
    /// The four object lists are grow-only pools: a refresh hides the clones, reuses them by index
    /// and creates new ones only past the end of the pool.
    /// </summary>
    private ListView<GameObject> Btn_SevenDays = new ListView<GameObject>();
    private ListView<GameObject> ActivityTips = new ListView<GameObject>();
    private ListView<GameObject> shopItem = new ListView<GameObject>();
    private ListView<GameObject> normalItem = new ListView<GameObject>();
    /// <summary>
    /// Row data parallel by index to normalItem and shopItem; SetDaysBtnState and OnClickToggle
    /// clear them before a panel refills, so index i of the data lands on row i.
    /// </summary>
    private List<XinFuKuangHuanItemData> normalData = new List<XinFuKuangHuanItemData>();
    private List<XinFuKuangHuanShopItemData> shopData = new List<XinFuKuangHuanShopItemData>();

    #endregion
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_SevenDayActivity;
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {

    }

    /// <summary>
    /// Subscribes to the two server replies this window handles, after the base registration.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The init reply's whole payload deserializes into day mapped to a list of tab data and
        // goes to NotifyServerInitData. The claim reply is seven text fields, each converted with
        // SafeConvertToInt32 and passed positionally to NotifyServerResult, so the field order and
        // the argument order must stay in step.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERY_7DAY_INFO, e => NotifyServerInitData(DataHelperEx.BytesToObject<Dictionary<int, List<SevenDaysActivityData2Client>>>(e.bytesData, 0, e.bytesData.Length)));
        // day:tabId:itemId:result:value_1:value_2:state
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_FEACH_7DAY_AWARD, e => NotifyServerResult(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2]),
            Global.SafeConvertToInt32(e.fields[3]), Global.SafeConvertToInt32(e.fields[4]), Global.SafeConvertToInt32(e.fields[5]), Global.SafeConvertToInt32(e.fields[6])));
    }

    /// <summary>
    /// Reopening an already open window first runs Close, and with it ClearControl, before the UI
    /// is loaded again by path; the opening sound plays after OpenForm.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        this.LoadUIByPath(UIConst.UI_XINFUKUANGHUAN_PATH);
        OpenForm();
        RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenXinfu");
    }
    /// <summary>
    /// Shows or hides the main UI and, only when it exists and is open, the task box panel, both
    /// following isOpen.
    /// </summary>
    void IsFullScreen(bool isOpen)
    {
        if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
        {
            GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible = isOpen;
        }
        TaskBoxMiniUILogic tmp_taskboxlogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (tmp_taskboxlogic != null && tmp_taskboxlogic.isOpen())
        {
            tmp_taskboxlogic.aTmUIPanel.gameObject.SetActive(isOpen);
        }
    }
    /// <summary>
    /// The three config tables are read first because InitStaticData ends in RefreshAward(null),
    /// which enumerates SevenDayAwardDic. Each new day in the activity table gets a day button,
    /// pooled or new, in toggle group 20 with a label and reset tweens; only the one built while
    /// icount is 0 starts toggled and enabled. A click ignores the current day, answers a grayed
    /// button with a not-open hint and, when a day was picked before, re-toggles it; otherwise it
    /// records curDay and calls SetDaysBtnState. The closing init command leads to
    /// NotifyServerInitData.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        GoalTypeDataDic = ConfigVO<XinFuKuangHuanVO>.Instance.GetData();
        SevenDayGoalDic = ConfigVO<XinFuKuangHuanGoalVO>.Instance.GetData();
        SevenDayAwardDic = ConfigVO<XinFuKuangHuanAwardVO>.Instance.GetData();
        base.InitializeComponent(bSuccess);

        
        m_zongrenwu = GetLabel(n_zongrenwu);
        this.listbox_TabBtn = GetGameObject(n_ToggleBtn);
        this.Item_Ver = GetGameObject(n_ShopItem);
        Btn_DaysTable = GetGameObject(n_BtnDay);
        Item_Hor = GetGameObject(n_LeiJiItem);
        m_norenwu = GetGameObject(n_norenwu);
        m_tx = GetGameObject(n_tx);
        m_TMSlider = GetGameObject(n_TMSlider);
        m_SelectSprite = GetGameObject(n_SelectSprite);
        m_effect1 = GetGameObject(n_effect1);
        m_effect2 = GetGameObject(n_effect2);
        m_effect3 = GetGameObject(n_effect3);

        m_PanelDayBtns = GetUIScrollView(n_PanelDayBtns);
        Item_HorScrollView = GetUIScrollView(n_PanelScroll);
        m_zhuxianzhixingPanel = GetUIScrollView(n_zhuxianzhixingPanel);
        m_zuiqiangzhuangbeiPanel = GetUIScrollView(n_zuiqiangzhuangbeiPanel);
        Item_VerScrollView = GetUIScrollView(n_PanelShop);
        listbox_Hor = GetGrid(n_scrollGrid);
        listbox_Ver = GetGrid(n_shopGrid);
        m_ToggleGroup = GetGrid(n_ToggleGroup);
        m_Btns = GetGrid(n_Btns);
        m_GoodIcon3 = GetGameObject(n_GoodIcon3);


        InitStaticData();
        
        DictionaryView<int, XinFuKuangHuanVO>.Enumerator em = GoalTypeDataDic.GetEnumerator();//新服大放送
        int icount = 0;

        int lenth = Btn_SevenDays.Count;
        for (int i = 0; i < Btn_SevenDays.Count; i++)
        {
            Btn_SevenDays[i].gameObject.SetActive(false);
        }
        tagBtn.Clear();

        while (em.MoveNext())
        {           
            int day = em.Current.Value.day;
            if (!tagBtn.Contains(day))//不相同就进行添加   第1天 第2天 第3天  
            {
                tagBtn.Add(day);
                GameObject item = null;
                if (icount >= lenth)
                {
                    item = NGUITools.AddChild(m_Btns.gameObject, Btn_DaysTable);
                    Btn_SevenDays.Add(item);

                }
                else
                {
                    item = Btn_SevenDays[icount];
                    item.gameObject.SetActive(false);
                }

                UILabel _label = GetLabel(n_LabelDay, item);//获取label组件
                GameObject btnObj = GetGameObject(n_BtnDayObj, item);//获取第n天的按钮
                UIToggle toggle = btnObj.GetComponent<UIToggle>();//获取toggle
                TMButton btn = btnObj.GetComponent<TMButton>();//获取第n天的按钮身上的"TMButton"组件
                btn.target.GrayScale = false;
                toggle.group = 20;//设置toggle分组
                _label.text = Localization.Get("STR_DI628") + day + Localization.Get("STR_TIAN506"); //设置文本

                //动态动画模块
                if (btn.GetComponent<TweenPosition>())
                {
                    btn.GetComponent<TweenPosition>().ResetToBeginning();
                }
                if (btn.GetComponent<TweenAlpha>())
                {
                    btn.GetComponent<TweenAlpha>().ResetToBeginning();
                }

                //侦听事件
                btn.MouseLeftButtonUp = e => //自已点击自已
                {
                    if (curDay == day)  //第几天
                        return;  //process last day if btn not enable
                    TMButton tempBtn = e.GetComponent<TMButton>();//获取TMButton组件
                    if (tempBtn.target.GrayScale && curDay > 0)
                    {
                        int lenigthToOrder_thisday = Btn_SevenDays.Count;
                        if (lenigthToOrder_thisday > curDay)//取点击的天数上一天的toggle的值
                        {
                            UIToggle active = UIToggle.GetActiveToggle(toggle.group);//判断代码选择的状态
                            if (active != null)
                                active.Set(false);
                            GameObject _btnObj = GetGameObject(n_BtnDayObj, Btn_SevenDays[curDay - 1]);
                            UIToggle _toggle = _btnObj.GetComponent<UIToggle>();
                            _toggle.Set(true);//将之前的toggle状态强制赋为true
                        }
                        Super.HintMainText(Localization.Get("STR_HUODONGSHANGWEIKAIQI6969"), 0, MainHintLogic.HintIconType.Goods);
                    }
                    else
                    {
                        curDay = day;//将点击的信息赋值到全局中用于缓存清理
                        SetDaysBtnState(day, -1);
                    }
                }; //自已点击自已

                if (icount == 0)
                {
                    UIToggle old = UIToggle.GetActiveToggle(toggle.group);
                    toggle.Set(true);
                    if (old != null)
                        old.Set(false);
                    SetDaysBtnEnable(btn, true);
                }
                else
                {
                    SetDaysBtnEnable(btn, false);
                }
            }
            m_Btns.repositionNow = true;
            icount++;
        }

        GameInstance.Game.SpriteSevenDaysActInitCmd();

    }
    /// <summary>
    /// Walks every activity config row and stores a default tab built by CreateStaticDataSingle
    /// under ServerDataDic[day][vo.ID], so every configured tab exists with state 0 before any
    /// server data arrives. Dictionary.Add throws on a repeated key, so activity IDs must be unique
    /// within a day.
    /// </summary>
    void InitStaticData()
    {
        DictionaryView<int, XinFuKuangHuanVO>.Enumerator em = XinFuKuangHuanVO.GetEnumerator();
        while (em.MoveNext())
        {
            #region 7天初始化数据
            int key = em.Current.Key;
            XinFuKuangHuanVO vo = em.Current.Value;
            int day = vo.day;
            Dictionary<int, SevenDaysActivityData2Client> dic = new Dictionary<int, SevenDaysActivityData2Client>();
            // Created lazily here or in UpdateData, whichever runs first, and set back to null by
            // ClearControl.
            if (ServerDataDic == null)
            {
                ServerDataDic = new DictionaryView<int, Dictionary<int, SevenDaysActivityData2Client>>();
            }
            SevenDaysActivityData2Client singleData = CreateStaticDataSingle(vo);
           
            if (dic.ContainsKey(key))
            {
                SevenDaysActivityData2Client cilentData = dic[key];
                UpdateSevenDaysActivityData(ref cilentData, ref singleData);
            }
            else
            {
                dic.Add(vo.ID, singleData);
            }
            // The first row of a day stores its fresh dictionary and later rows of that day add
            // into it. Example: rows with IDs 5 and 6 both on day 2 give ServerDataDic[2] = {5:
            // tab of 5, 6: tab of 6}.
            if (ServerDataDic.ContainsKey(day))
            {
                ServerDataDic[day].Add(vo.ID, singleData);
            }
            else
            {
                ServerDataDic.Add(day, dic);
            }
            #endregion
        }
        // With no server data the award strip shows the unreached look: progress 0/needed labels,
        // no glow effects and the slider at its zero-progress position.
        RefreshAward(null);
    }

    /// <summary>
    /// Builds the default tab for one activity: TabID is the activity ID, and each non-null goal
    /// from vo.GetGoalVO() becomes one entry with state 0, its money type, both target values and
    /// its reward string. Null goals are skipped, so the list can be shorter than the config list.
    /// RefreshShopPanel and RefreshScrollPanel also call this for a tab missing from ServerDataDic.
    /// </summary>
    SevenDaysActivityData2Client CreateStaticDataSingle(XinFuKuangHuanVO vo)
    {
        SevenDaysActivityData2Client data = new SevenDaysActivityData2Client();
        data.TabID = vo.ID;
        data.ActivityGoalList = new List<SevenDaysActivityData>();
        List<XinFuKuangHuanGoalVO> listGoals = vo.GetGoalVO();
        for (int i = 0; i < listGoals.Count; i++)
        {
            XinFuKuangHuanGoalVO goal = listGoals[i];
            if (goal != null)
            {
                SevenDaysActivityData sub = new SevenDaysActivityData();
                sub.ItemId = goal.ID;
                sub.MoneyType = goal.MoneyType;
                sub.mState = 0;
                sub.Value_1 = goal.Lx_mubiao1;
                sub.Value_2 = goal.Lx_mubiao2;
                sub.Goods = goal.GoodsOne;
                data.ActivityGoalList.Add(sub);
            }
        }
        return data;
    }
    
    
    /// <summary>
    /// Fills the vertical shop grid for one activity. Lx_shijian is a comma-separated list of goal
    /// IDs, one row each, so "101,102" gives two rows with itemIds 101 and 102; int.Parse throws on
    /// an empty or non-numeric entry. Every pooled row is hidden first, then the first ids.Length
    /// rows are reused or created.
    /// </summary>
    public void RefreshShopPanel(int day, int key)//key为第几天的id
    {
        Item_VerScrollView.gameObject.SetActive(true);
        Item_HorScrollView.gameObject.SetActive(false);
        listbox_Hor.gameObject.SetActive(false);
        listbox_Ver.gameObject.SetActive(true);

        XinFuKuangHuanVO data = ConfigVO<XinFuKuangHuanVO>.Instance.GetData(key);
        string[] ids = data.Lx_shijian.Split(',');
        int lengthItem = shopItem.Count;
        for (int i = 0; i < shopItem.Count; i++)
        {
            shopItem[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < ids.Length; i++)
        {
            GameObject temp = null;
            if (i >= lengthItem)
            {
                temp = NGUITools.AddChild(listbox_Ver.gameObject, Item_Ver);//添加本来显示的个数
                shopItem.Add(temp);
            }
            else
            {
                temp = shopItem[i];
                temp.SetActive(true);
            }
            XinFuKuangHuanShopItemData itemData = new XinFuKuangHuanShopItemData();
            itemData.tabId = key;
            itemData.itemId = int.Parse(ids[i]);
            itemData.curDay = day;
            #region  从服务器端设置数据
            // State comes from ServerDataDic[day][key]; a tab missing there is built from config
            // and inserted, so later server results for it have a place to land. When the day
            // itself is not a key, the rows keep their default BtnState.
            if (ServerDataDic != null && ServerDataDic.ContainsKey(day))
            {
                Dictionary<int, SevenDaysActivityData2Client> tabData = ServerDataDic[day];
                SevenDaysActivityData2Client serverData = null;
                SevenDaysActivityData subData = null;
                if (tabData.ContainsKey(itemData.tabId))
                {
                    serverData = tabData[itemData.tabId];
                }
                else
                {
                    serverData = CreateStaticDataSingle(data);
                    tabData.Add(itemData.tabId, serverData);
                }
                if (serverData != null && serverData.ActivityGoalList != null)
                {
                    for (int j = 0; j < serverData.ActivityGoalList.Count; j++)
                    {
                        subData = serverData.ActivityGoalList[j];
                        if (subData != null && subData.ItemId == itemData.itemId)
                        {
                            itemData.BtnState = subData.mState;
                            // If several goal entries share the item ID, each one redraws the row
                            // and the last one's state stays.
                            SetShopState(temp, itemData);
                        }
                    }
                }
            }
            #endregion
            // shopData grows in step with the rows because OnClickToggle clears it before calling
            // here; InitShopData then fills texts, prices and goods and redraws the state.
            shopData.Add(itemData);
            InitShopData(temp, itemData);
        }
        listbox_Ver.repositionNow = true;
    }
    /// <summary>
    /// scroll list horizontal way and vertical way 
    /// 刷新 历练
    /// </summary>
    public void RefreshScrollPanel(int day, int key)//key为第几天的id
    {
        // Fills the horizontal progress list for one activity in three passes: one data entry per
        // goal ID in Lx_shijian while making sure a row exists for it, server state attached from
        // ServerDataDic, then the data sorted and every pooled row redrawn from it with a
        // staggered pop-in.
        ReleaseGoodIcons();
        Item_VerScrollView.gameObject.SetActive(false);
        Item_HorScrollView.gameObject.SetActive(true);
        listbox_Hor.gameObject.SetActive(true);
        listbox_Ver.gameObject.SetActive(false);
        XinFuKuangHuanVO data = ConfigVO<XinFuKuangHuanVO>.Instance.GetData(key);
        string[] ids = data.Lx_shijian.Split(',');
        int lengthItem = normalItem.Count;
        // Rows are hidden up front only when the pool is longer than the ID list; the final loop
        // shows exactly normalData.Count rows either way.
        if (lengthItem > ids.Length)
        {
            for (int i = 0; i < lengthItem; i++)
            {
                normalItem[i].SetActive(false);
            }
        }
        for (int i = 0; i < ids.Length; i++)
        {
            XinFuKuangHuanItemData itemData = new XinFuKuangHuanItemData();
            GameObject temp = null;
            if (i < lengthItem)
            {
                temp = normalItem[i];
                temp.SetActive(true);
            }
            else
            {
                temp = NGUITools.AddChild(listbox_Hor.gameObject, Item_Hor);//添加本来可显示的个数
                normalItem.Add(temp);
            }
            itemData.tabId = key;
            itemData.tId = key;
            itemData.itemId = int.Parse(ids[i]);
            itemData.curDay = day;
            // This first draw runs before server state is attached, so it shows config-only
            // progress; the redraw after sorting overwrites it.
            InitNormalData(temp, itemData);
            #region  从服务器端设置数据
            // Server state is looked up under the day, then the activity id as the tab key. When
            // missing, a tab is built from config so the row still shows state 0.
            if (ServerDataDic != null && ServerDataDic.ContainsKey(day))
            {
                Dictionary<int, SevenDaysActivityData2Client> tabData = ServerDataDic[day];
                SevenDaysActivityData2Client serverData = null;
                if (tabData.ContainsKey(itemData.tabId))
                {
                    serverData = tabData[itemData.tabId];
                }
                else
                {
                    serverData = CreateStaticDataSingle(data);
                    tabData.Add(itemData.tabId, serverData);
                }
                if (serverData != null && serverData.ActivityGoalList != null)
                {
                    for (int j = 0; j < serverData.ActivityGoalList.Count; j++)
                    {
                        SevenDaysActivityData sub = serverData.ActivityGoalList[j];
                        if (sub != null && sub.ItemId == itemData.itemId)
                        {
                            // Keeping the server goal object lets SetNormalState compare Value_1
                            // with the target and show the tip icon for state 1.
                            itemData.BtnState = sub.mState;
                            itemData.serverData = sub;

                        }
                    }
                }
            }
            #endregion
            normalData.Add(itemData);
        }
        // The data type's own comparison decides the order; afterwards row i shows normalData[i],
        // so screen order can differ from the order in Lx_shijian.
        normalData.Sort();
        ReleaseGoodIcons();

        for (int i = 0; i < normalItem.Count; i++)
        {

            if (normalData.Count > i)
            {
                normalItem[i].gameObject.SetActive(true);
                SetNormalState(normalItem[i], normalData[i]);
                // Each visible row's inner "item" node starts at zero scale and tweens in after
                // 0.1 + i × 0.15 seconds: row 0 at 0.1 s, row 3 at 0.55 s.
                GameObject item = this.GetGameObject("item",normalItem[i]);
                item.transform.localScale = Vector3.zero;
                TweenScale tween = item.GetComponent<TweenScale>();
                if (tween != null)
                {
                    tween.delay = (0.1f + i * 0.15f);
                    tween.PlayForward();
                }
            }
            else
            {
                normalItem[i].gameObject.SetActive(false);
            }
        }
        // Reposition lays the grid out at once and ResetPosition scrolls back to the start, so a
        // new tab opens at the top of its list.
        listbox_Hor.Reposition();
        Item_HorScrollView.ResetPosition();
    }
    /// <summary>
    /// Empties and nulls every pool, data list and ServerDataDic and drops the three config table
    /// references, releasing the window's hold on its clones and tab data; of these only
    /// ServerDataDic is recreated lazily, by InitStaticData or UpdateData.
    /// </summary>
    void ClearControl()
    {
        ReleaseGoodIcons();
        if (tagBtn != null)
        {
            tagBtn.Clear();
            tagBtn = null;
        }
        if (Btn_SevenDays != null)
        {
            Btn_SevenDays.Clear();
            Btn_SevenDays = null;
        }
        if (ActivityTips != null)
        {
            ActivityTips.Clear();
            ActivityTips = null;
        }
        if (shopItem != null)
        {
            shopItem.Clear();
            shopItem = null;
        }
        if (normalItem != null)
        {
            normalItem.Clear();
            normalItem = null;
        }
        if (normalData != null)
        {
            normalData.Clear();
            normalData = null;
        }
        if (shopData != null)
        {
            shopData.Clear();
            shopData = null;
        }
        if (ServerDataDic != null)
        {
            ServerDataDic.Clear();
            ServerDataDic = null;
        }
        GoalTypeDataDic = null;
        SevenDayGoalDic = null;
        SevenDayAwardDic = null;
    }
    /// <summary>
    /// The caches are released before the base close runs.
    /// </summary>
    public override void Close()
    {
        ClearControl();
        base.Close();
    }
    /// <summary>
    /// Draws the three-slot points reward strip from the award config and, when given, the server's
    /// task data; InitStaticData passes null for the no-progress look. Config entries are taken in
    /// enumeration order: entry 0 drives slot 1, entry 1 slot 2, entry 2 slot 3, and further
    /// entries only add thresholds to allNumber and overwrite totalNum. Click handlers are attached
    /// only when server data exists.
    /// </summary>
    public void RefreshAward(SevenTaskData ServerTaskData)
    {
        m_award1 = GetTMButton(n_award1);
        m_award2 = GetTMButton(n_award2);
        m_award3 = GetTMButton(n_award3);
        m_awardIcon1 = GetNetImage(n_awardIcon1);
        m_awardIcon2 = GetNetImage(n_awardIcon2);
        m_titleName = GetLabel(n_titleName);
        m_wanchengdu1 = GetLabel(n_wanchengdu1);
        m_wanchengdu2 = GetLabel(n_wanchengdu2);
        m_wanchengdu3 = GetLabel(n_wanchengdu3);
        m_awardNumber1 = GetLabel(n_awardNumber1);
        m_awardNumber2 = GetLabel(n_awardNumber2);
        m_awardNumber3 = GetLabel(n_awardNumber3);
        m_liang = GetUITexture(n_liang);

        DictionaryView<int, XinFuKuangHuanAwardVO>.Enumerator em = SevenDayAwardDic.GetEnumerator();//狂欢活跃
        int icount = 0;//临时变量
        int totalNum = 0;
        List<int> allNumber = new List<int>();
        while (em.MoveNext())
        {
            int Lj_C = 0;
            totalNum = em.Current.Value.NeedhuoYue;
            allNumber.Add(em.Current.Value.NeedhuoYue);
            // Reached when the server's TaskNum is at least this entry's NeedhuoYue; false
            // whenever the data is null.
            bool isEnough = ServerTaskData != null ? (ServerTaskData.TaskNum >= em.Current.Value.NeedhuoYue) : false;
            int key = em.Current.Key;
            // Both icon lookups must find a GoodVO, since their IconCode is read below without a
            // null check.
            GoodVO item_vo = ConfigVO<GoodVO>.Instance.GetData(em.Current.Value.GoodsXianShiID);
            GoodVO item_local = ConfigVO<GoodVO>.Instance.GetData(em.Current.Value.GiftsOpened);
            #region  物品列表
            // GoodsID must hold at least two comma-separated parts, goods ID then count: "2001,5"
            // gives goodId 2001 and number 5. TryParse leaves 0 for a bad part, and a single-part
            // string makes arrAward[1] throw.
            string[] arrAward = em.Current.Value.GoodsID.Split(',');
            int goodId = 0;
            int number = 0;
            int.TryParse(arrAward[0], out goodId);
            int.TryParse(arrAward[1], out number);
            #endregion  物品列表
            // Claimed flag per slot, read from AwardInfo at bit index 2 - icount: slot 1 reads bit
            // 2, slot 2 bit 1, slot 3 bit 0. The click handlers read the same bit again from the
            // captured ServerTaskData at click time.
            Lj_C = ServerTaskData != null ? Global.GetIntSomeBit(Global.SafeConvertToInt32(ServerTaskData.AwardInfo), 2 - icount) : 0; //服务器发来的领取标记位

            if (icount == 0)
            {
                #region 领取
                if (ServerTaskData != null)
                {
                    // At click time a claimed slot shows a hint, a reached one sends the claim
                    // with this award's config key, and an unreached one shows a tooltip for the
                    // reward goods.
                    m_award1.MouseLeftButtonUp = e =>
                    {
                        //判断 =>领完 达成 没达来
                        int ccToggleValue = Global.GetIntSomeBit(Global.SafeConvertToInt32(ServerTaskData.AwardInfo), 2);
                        if (ccToggleValue == 1)//领完
                        {
                            Super.HintMainText(Localization.Get("STR_JIANGLIYILINGQU3449"), 0, MainHintLogic.HintIconType.Goods);
                        }
                        else if (isEnough)//如果领完的情况
                        {
                            GameInstance.Game.SpriteSevenDaysTaskGoodsCmd(key);//就可以直接发送一个服务器请求id号匹配
                        }
                        else
                        {
                            GoodVO vo_award1 = ConfigVO<GoodVO>.Instance.GetData(goodId);
                            Server.Data.GoodsData data_award1 = GoodsManager.GetDummyGoodsDataMu((int)goodId, 0, 0, 0, 0, 0, number, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00");
                            TMTools.ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, data_award1, true);
                        }
                    };
                }
                #endregion
                m_awardNumber1.text = "x" + number;
                // The glow marks a slot that is reached but not claimed; with null data it is off.
                m_effect1.SetActive(isEnough && ServerTaskData != null && Lj_C <= 0);

                SetAwardLabelState(m_wanchengdu1, isEnough, Lj_C > 0, em.Current.Value.NeedhuoYue, ServerTaskData != null ? ServerTaskData.TaskNum : 0);
                // With null data or a claimed slot the GiftsOpened icon shows, otherwise the
                // GoodsXianShiID icon.
                SetAwardBtnState(m_awardIcon1, ServerTaskData == null || Lj_C > 0, item_vo.IconCode, item_local.IconCode);

            }
            else if (icount == 1)
            {
                #region 领取
                if (ServerTaskData != null)
                {
                    m_award2.MouseLeftButtonUp = e =>
                    {
                        //判断 =>领完 达成 没达来
                        int ccToggleValue = Global.GetIntSomeBit(Global.SafeConvertToInt32(ServerTaskData.AwardInfo), 1);
                        if (ccToggleValue == 1)//领完
                        {
                            Super.HintMainText(Localization.Get("STR_JIANGLIYILINGQU3449"), 0, MainHintLogic.HintIconType.Goods);
                        }
                        else
                            if (isEnough)//如果领完的情况
                            {
                                GameInstance.Game.SpriteSevenDaysTaskGoodsCmd(key);//就可以直接发送一个服务器请求id号匹配

                            }
                            else
                            {
                                GoodVO vo_award1 = ConfigVO<GoodVO>.Instance.GetData(goodId);
                                Server.Data.GoodsData data_award1 = GoodsManager.GetDummyGoodsDataMu((int)goodId, 0, 0, 0, 0, 0, 1, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00");
                                TMTools.ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, data_award1, true);
                            }
                    };
                }
                #endregion
                m_awardNumber2.text = "x" + number;

                m_effect2.SetActive(isEnough && ServerTaskData != null && Lj_C <= 0);

                SetAwardLabelState(m_wanchengdu2, isEnough, Lj_C > 0, em.Current.Value.NeedhuoYue, ServerTaskData != null ? ServerTaskData.TaskNum : 0);
                SetAwardBtnState(m_awardIcon2, ServerTaskData == null || Lj_C > 0, item_vo.IconCode, item_local.IconCode);
            }
            else if (icount == 2)
            {
                #region 领取
                if (ServerTaskData != null)
                {
                    m_award3.MouseLeftButtonUp = e =>
                    {
                        int ccToggleValue = Global.GetIntSomeBit(Global.SafeConvertToInt32(ServerTaskData.AwardInfo), 0);//按位与获取单个位的值
                        if (ccToggleValue == 1)//领完
                        {
                            Super.HintMainText(Localization.Get("STR_JIANGLIYILINGQU3449"), 0, MainHintLogic.HintIconType.Goods);
                        }
                        else
                            if (isEnough)//如果领完的情况
                            {
                                GameInstance.Game.SpriteSevenDaysTaskGoodsCmd(key);//就可以直接发送一个服务器请求id号匹配

                            }
                            else
                            {
                                GoodVO vo_award1 = ConfigVO<GoodVO>.Instance.GetData(goodId);
                                Server.Data.GoodsData data_award1 = GoodsManager.GetDummyGoodsDataMu((int)goodId, 0, 0, 0, 0, 0, 1, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00");
                                TMTools.ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, data_award1, true);
                            }
                    };
                }
                #endregion
                // Old effects under m_tx are destroyed before AddTopEffect adds a new one, so
                // repeated refreshes do not stack them; Destroy takes effect at the end of the
                // frame, so the index loop still reaches every child.
                for (int i = 0; i < this.m_tx.transform.childCount; i++)
                {
                    UnityEngine.Object.Destroy(this.m_tx.transform.GetChild(i).gameObject);
                }
                m_awardNumber3.text = "x" + number;

                m_effect3.SetActive(isEnough && ServerTaskData != null && Lj_C <= 0);

                SetAwardLabelState(m_wanchengdu3, isEnough, Lj_C > 0, em.Current.Value.NeedhuoYue, ServerTaskData != null ? ServerTaskData.TaskNum : 0);

                // Slot 3 shows its reward through a GoodsIcon component rather than a net image,
                // and its effect depends on the quality of the GoodsXianShiID item.
                m_GoodIcon3.GetComponent<GoodsIcon>().GoodsId = goodId;

                AddTopEffect(m_tx.gameObject, item_vo.GoodsQuality);
            }
            icount++;
        }
        em.Dispose();
        if (ServerTaskData != null)
        {
            // totalNum ends as the last entry's NeedhuoYue; SetSliderValue places the bar from
            // allNumber in enumeration order.
            SetSliderValue(ref allNumber, ServerTaskData.TaskNum, totalNum);
        }
        else
        {
            SetSliderValue(ref allNumber, 0, totalNum);
        }

    }
    /// <summary>
    /// Maps the task count onto a slider whose three threshold markers sit at fixed positions
    /// 0.275, 0.51 and 1. Thresholds are checked in order; each one the count passes moves the base
    /// to its marker (v_Proce) and its count (s_Proce), and the first one not passed decides the
    /// value and ends the loop. Only indices 0 to 2 have positions.
    /// </summary>
    void SetSliderValue(ref List<int> limitNumber, int taskNumber, int totalNum)
    {
        float value = 0;
        int number = 0;
        int s_Proce = 0;
        float v_Proce = 0;
        for (int i = 0; i < limitNumber.Count; i++)
        {
            number = limitNumber[i];
            // For the first threshold not passed three cases apply: exactly on it puts the bar on
            // its marker, within 10 below it ramps through the 0.085-wide band just before the
            // marker, and further below it interpolates from the previous marker up to the start
            // of that band.
            if (taskNumber <= number) //任务数值 < 拉动条数值
            {
                if (taskNumber == number)
                {
                    if (i == 0)
                    {
                        value = 0.275f;
                    }
                    else if (i == 1)
                    {
                        value = 0.51f;
                    }
                    else if (i == 2)
                    {
                        value = 1f;
                    }
                    break;
                }
                else if (taskNumber >= (number - 10))
                {
                    if (i == 0)
                    {
                        // Example with thresholds 30, 60, 100 and a count of 25: 25 is within 10
                        // below 30, so value = 0.19 + (25 + 10 - 30) × 0.085 / 10 = 0.2325.
                        value = 0.19f + ((taskNumber + 10 - number) * 0.085f / 10);
                    }
                    else if (i == 1)
                    {
                        value = 0.425f + ((taskNumber + 10 - number) * 0.085f / 10);
                    }
                    else if (i == 2)
                    {
                        value = 0.915f + ((taskNumber + 10 - number) * 0.085f / 10);
                    }
                    break;
                }
                else if (taskNumber < (number - 10))
                {
                    if (i == 0)
                    {
                        value = 0.19f * taskNumber / (number - 10);
                    }
                    else if (i == 1)
                    {
                        // Example with thresholds 30, 60, 100 and a count of 40: 30 is passed,
                        // giving base 0.275 at 30, and 40 is more than 10 below 60, so value =
                        // 0.275 + (0.425 - 0.275) × (40 - 30) / (60 - 30 - 10) = 0.35.
                        value = v_Proce + (0.425f - v_Proce) * (taskNumber - s_Proce) / (number - s_Proce - 10);
                    }
                    else if (i == 2)
                    {
                        value = v_Proce + (0.915f - v_Proce) * (taskNumber - s_Proce) / (number - s_Proce - 10);
                    }
                    break;
                }
            }
            else
            {
                // A passed threshold raises the base to its marker; passing the third changes
                // nothing here, as the check after the loop covers it.
                if (i == 0)
                {
                    v_Proce = 0.275f;
                }
                else if (i == 1)
                {
                    v_Proce = 0.51f;
                }

            }
            s_Proce = limitNumber[i];

        }

        // A count above the last threshold fills the bar, and any value over 1 is clamped to 1.
        if (limitNumber.Count > 0 && taskNumber > limitNumber[limitNumber.Count - 1])
        {
            value = 1;
        }
        if (value > 1)
        {
            value = 1;
        }
        m_TMSlider.GetComponent<TMSlider>().value = value;
    }
    /// <summary>
    /// Picks the text by priority: claimed, then claimable, then the progress text followed by
    /// now/limit, for example 12/30.
    /// </summary>
    void SetAwardLabelState(UILabel label, bool isEnough, bool isGet, int limitNum, int nowNum = 0)
    {
        label.text = isGet ? Localization.Get("STR_YILINGQU6970") : (isEnough ? Localization.Get("STR_KELINGQU6971") : Localization.Get("STR_RENWUWANCHENG6972") + nowNum + "/" + limitNum);
    }
    /// <summary>
    /// isGet selects the open icon code, otherwise the closed one; either is loaded as a goods
    /// image by its code.
    /// </summary>
    void SetAwardBtnState(ShowNetImage obj, bool isGet, string close, string open)
    {
        obj.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", isGet ? open : close);
    }
    /// <summary>
    /// 通過 index 更新領取物品
    /// </summary>
    /// <param name="index"></param>
    public void RefreshAwardItem(int index)
    {
        // Marks slot 1, 2 or 3 as claimed on its label only; icon, glow and slider are left as
        // they are. Any other index leaves label null, which SetAwardLabelState dereferences, so
        // only 1 to 3 are valid.
        UILabel label = null;
        if (index == 1)
        {
            label = m_wanchengdu1;
        }
        else if (index == 2)
        {
            label = m_wanchengdu2;
        }
        else if (index == 3)
        {
            label = m_wanchengdu3;
        }
        SetAwardLabelState(label, true, true, 0);
    }

    /// <summary>
    /// Redraws one tab's rows from ServerDataDic, skipping the work when that day and tab are
    /// already drawn or the data is missing. A new day is not drawn here: CurrentDay is updated and
    /// the day button's click handler invoked, so the day must be in tagBtn. That handler's
    /// SetDaysBtnState draws through the first tab's OnClickToggle and ends in RefreshTable(day,
    /// CurrentTab), which then matches both and returns at once.
    /// </summary>
    void RefreshTable(int day, int tabId)
    {
        if (day == CurrentDay && CurrentTab == tabId)
        {
            return;
        }
        if (ServerDataDic == null || !ServerDataDic.ContainsKey(day) || GoalTypeDataDic == null || SevenDayGoalDic == null)
        {
            return;
        }

        if (day != CurrentDay)
        {
            CurrentDay = day;
            int index = tagBtn.IndexOf(day);
            GameObject btnObj = GetGameObject(n_BtnDayObj, Btn_SevenDays[index]);//获取第n天的按钮
            TMButton btn = btnObj.GetComponent<TMButton>();//获取第n天的按钮身上的"TMButton"组件
            btn.MouseLeftButtonUp(btn.gameObject);
        }
        else
        {
            // Same day: the tab is found by scanning for its TabID, rows are updated by the
            // activity's TypeGoal (1 list, 2 shop, other values touch no rows), and the red dots
            // are refreshed.
            Dictionary<int, SevenDaysActivityData2Client> tabData = ServerDataDic[day];
            SevenDaysActivityData2Client serverData = null;
            Dictionary<int, SevenDaysActivityData2Client>.Enumerator el = tabData.GetEnumerator();
            while (el.MoveNext())
            {
                SevenDaysActivityData2Client sub = el.Current.Value;
                if (sub.TabID == tabId)
                {
                    serverData = sub;
                    break;
                }
            }
            el.Dispose();
            if (serverData == null || !GoalTypeDataDic.ContainsKey(tabId))
            {
                return;
            }
            CurrentTab = tabId;
            if (GoalTypeDataDic[tabId].TypeGoal == 1)
            {
                SetHorItems(serverData);

            }
            else if (GoalTypeDataDic[tabId].TypeGoal == 2)
            {
                SetShopItem(serverData);

            }
            HongDian_Hor(day,tabData);
        }
    }
    /// <summary>
    /// Updates the already built progress rows in place: goal i of the tab goes to row i, only when
    /// the goal is in the goal table and both normalItem and normalData have an entry i; no rows
    /// are created here.
    /// </summary>
    void SetHorItems(SevenDaysActivityData2Client data)
    {
        Item_VerScrollView.gameObject.SetActive(false);
        Item_HorScrollView.gameObject.SetActive(true);
        listbox_Hor.gameObject.SetActive(true);
        listbox_Ver.gameObject.SetActive(false);
        ReleaseGoodIcons();
        for (int i = 0; i < data.ActivityGoalList.Count; i++)
        {
            if (SevenDayGoalDic.ContainsKey(data.ActivityGoalList[i].ItemId) && normalItem.Count > i && normalData.Count > i)
            {
                normalData[i].curDay = CurrentDay;
                normalData[i].tabId = CurrentTab;
                normalData[i].itemId = data.ActivityGoalList[i].ItemId;
                normalData[i].BtnState = data.ActivityGoalList[i].mState;
                normalData[i].serverData = data.ActivityGoalList[i];
                SetNormalState(normalItem[i], normalData[i]);
            }
        }
    }
    /// <summary>
    /// 红点累计活动
    /// </summary>
    /// <param name="day"></param>
    /// <param name="dataList"></param>
    public void HongDian_Hor(int day, Dictionary<int, SevenDaysActivityData2Client> dataList)
    {
        // Recomputes red dots for one day from its tab dictionary: the day button lights when any
        // goal is in state 1 and its goal type is not 13, and each activity tab lights by the same
        // test. Goals map to activity IDs through GetIDbyItemID and toggleKey turns those IDs into
        // tab indices, so only tabs currently listed can light. The break ends only the current
        // tab's scan; other tabs are still checked.
        SevenDaysActivityData2Client tabData = null;
        List<SevenDaysActivityData> listData = null;
        SevenDaysActivityData subData = null;
        int lenth = dataList.Count;
        bool isShowHongDian = false;
        Dictionary<int, bool> dichongDianActivity = new Dictionary<int, bool>();
        Dictionary<int, SevenDaysActivityData2Client>.Enumerator em = dataList.GetEnumerator();
        while (em.MoveNext())
        {
            tabData = em.Current.Value;
            if (tabData != null)
            {
                listData = tabData.ActivityGoalList;
                for (int m = 0; m < listData.Count; m++)
                {
                    subData = listData[m];
                    if (subData != null)
                    {
                        int id = XinFuKuangHuanVO.GetIDbyItemID(subData.ItemId);
                        //检验Key是否存在(活动是否活动时间相同)
                        if (!dichongDianActivity.ContainsKey(id))
                        {
                            dichongDianActivity.Add(id, false);
                        }
                        //检验是否有红点
                        if (subData.mState == 1)
                        {
                            XinFuKuangHuanGoalVO vo = ConfigVO<XinFuKuangHuanGoalVO>.Instance.GetData(subData.ItemId);
                            if (vo != null && vo.TypeGoal != 13)
                            {
                                isShowHongDian = true;
                                dichongDianActivity[id] = true;
                                break;//只需要一个，跳出即可
                            }
                        }
                    }
                }
            }
        }
        em.Dispose();
        ShowHongDian_Hor(day, isShowHongDian);
        // Every tab dot is cleared before the computed ones are applied, so a dot from an earlier
        // state does not linger.
        for (int i = 0; i < toggleKey.Count; i++)
        {
            ShowHongDian_Item(i, false);
        }
        Dictionary<int, bool>.Enumerator emhid = dichongDianActivity.GetEnumerator();
        while (emhid.MoveNext())
        {
            int index = toggleKey.IndexOf(emhid.Current.Key);
            if (index >= 0)
            {
                ShowHongDian_Item(index, emhid.Current.Value);
            }
        }
        emhid.Dispose();
    }
    /// <summary>
    /// 红点周活动
    /// </summary>
    /// <param name="day"></param>
    /// <param name="dataList"></param>
    public void HongDian_Hor(int day, List<SevenDaysActivityData2Client> dataList)
    {
        // List overload, used on the raw server lists in NotifyServerInitData: the same state-1
        // and not-type-13 test, but it sets only the day button's dot.
        SevenDaysActivityData2Client tabData = null;
        List<SevenDaysActivityData> listData = null;
        SevenDaysActivityData subData = null;
        int lenth = dataList.Count;
        bool isShowHongDian = false;
        Dictionary<int, bool> dichongDianActivity = new Dictionary<int, bool>();
        List<SevenDaysActivityData2Client>.Enumerator em = dataList.GetEnumerator();
        while (em.MoveNext())
        {
            tabData = em.Current;
            if (tabData != null && tabData.ActivityGoalList != null)
            {
                listData = tabData.ActivityGoalList;
                for (int m = 0; m < listData.Count; m++)
                {
                    subData = listData[m];
                    if (subData != null && subData.mState == 1)
                    {
                        XinFuKuangHuanGoalVO vo = ConfigVO<XinFuKuangHuanGoalVO>.Instance.GetData(subData.ItemId);
                        if (vo != null && vo.TypeGoal != 13)
                        {
                            isShowHongDian = true;
                            break;//只需要一个，跳出即可
                        }
                    }
                }
            }
        }
        em.Dispose();
        ShowHongDian_Hor(day, isShowHongDian);
    }

    /// <summary>
    /// day is 1-based and indexes Btn_SevenDays[day - 1], so day numbers must follow button order;
    /// days past the last button are ignored, and a day below 1 indexes out of range.
    /// </summary>
    void ShowHongDian_Hor(int day, bool isTrue)//是否显示小红点
    {
        if (Btn_SevenDays.Count > day - 1)
        {
            GameObject tipIcon = GetGameObject(n_DayTipIcon, Btn_SevenDays[day - 1]);
            if (tipIcon != null)
            {
                tipIcon.gameObject.SetActive(isTrue);
            }
        }
    }
    /// <summary>
    /// index is a tab row position in ActivityTips; an index past the pool is ignored.
    /// </summary>
    void ShowHongDian_Item(int index, bool isTrue)
    {
        if (ActivityTips.Count > index)
        {
            GameObject tipIcon = GetGameObject(n_ItemTipIcon, ActivityTips[index]);
            if (tipIcon != null)
            {
                tipIcon.gameObject.SetActive(isTrue);
            }
        }
    }
    /// <summary>
    /// Shop counterpart of SetHorItems: updates existing shop rows in place by index through
    /// InitShopData, passing the goal's server entry, and creates no rows.
    /// </summary>
    void SetShopItem(SevenDaysActivityData2Client data)
    {
        Item_HorScrollView.gameObject.SetActive(false);
        Item_VerScrollView.gameObject.SetActive(true);
        listbox_Hor.gameObject.SetActive(false);
        listbox_Ver.gameObject.SetActive(true);
        for (int i = 0; i < data.ActivityGoalList.Count; i++)
        {
            if (SevenDayGoalDic.ContainsKey(data.ActivityGoalList[i].ItemId) && shopItem.Count > i && shopData.Count > i)
            {
                shopData[i].curDay = CurrentDay;
                shopData[i].tabId = CurrentTab;
                shopData[i].itemId = data.ActivityGoalList[i].ItemId;
                shopData[i].BtnState = data.ActivityGoalList[i].mState;
                InitShopData(shopItem[i], shopData[i], data.ActivityGoalList[i]);
            }
        }
    }

    /// <summary>
    /// Rebuilds the tab strip for day idx: clears row data, hides all tab clones, then walks the
    /// activity table in order and gives each activity of that day a tab in toggle group 22,
    /// colored by TypeGoal and wired to OnClickToggle. The first tab is switched on and its handler
    /// run at once, so the content panel fills during this loop. Red dots are then set per tab, and
    /// RefreshTable closes with tabId -1 standing for CurrentTab.
    /// </summary>
    void SetDaysBtnState(int idx, int tabId = -1)
    {
        normalData.Clear();
        shopData.Clear();
        DictionaryView<int, XinFuKuangHuanVO> e = ConfigVO<XinFuKuangHuanVO>.Instance.GetData();
        DictionaryView<int, XinFuKuangHuanVO>.Enumerator em = e.GetEnumerator();//"新服活动显示表-活动显示表"

        Dictionary<int, bool> dichongDianActivity = new Dictionary<int, bool>();
        int icount = 0;
        int lengthMaxAct = ActivityTips.Count;
        for (int i = 0; i < ActivityTips.Count; i++)
        {
            ActivityTips[i].gameObject.SetActive(false);
        }
        // Cleared so that toggleKey index i again matches ActivityTips row i for this day.
        toggleKey.Clear();

        while (em.MoveNext())
        {
            

            KeyValuePair<int, XinFuKuangHuanVO> cc = em.Current;
            if (cc.Value.day == idx)

            {
                GameObject temp = null;
                if (icount >= lengthMaxAct)
                {
                    temp = NGUITools.AddChild(m_ToggleGroup.gameObject, listbox_TabBtn);
                    ActivityTips.Add(temp);
                }
                else
                {
                    temp = ActivityTips[icount];
                    temp.gameObject.SetActive(true);
                }
                toggleKey.Add(em.Current.Key);

                UILabel label = GetLabel(n_lab, temp);
                GameObject toggle = GetGameObject(n_ToggleBtnObj, temp);
                UISprite laBackground = GetSprite(n_Background, temp);
                UISprite laduiGou = GetSprite(n_duiGou, temp);

                label.text = em.Current.Value.Name;
                UIToggle btn = toggle.GetComponent<UIToggle>();
                btn.group = 22;
                btn.Set(false);
                if (icount == 0)
                {
                    btn.startsActive = true;
                    btn.Set(true);
                }

                KeyValuePair<int, XinFuKuangHuanVO> vv = em.Current;
                if (vv.Value.TypeGoal == 1)//历练活动界面(兑换道具/完成等级……(n)
                {
                    laBackground.spriteName = "Button_Blue";// //历练背景底板蓝色
                    laduiGou.spriteName = "Button_BlueLight";////历练对勾底板蓝色
                }
                else if (em.Current.Value.TypeGoal == 2)//商店活动界面
                {
                    laBackground.spriteName = "Button_Yellow";//商店背景底板黄色
                    laduiGou.spriteName = "Button_YellowLight";//商店对勾底板黄色
                }

                toggle.GetComponent<TMButton>().MouseLeftButtonUp = OnClickToggle;
                if (icount == 0)
                {

                    if (UIToggle.GetActiveToggle(btn.group) != null)
                    {
                        UIToggle.GetActiveToggle(btn.group).Set(false);
                    }
                    btn.Set(true);
                    // This direct call needs the row already in ActivityTips and its key already
                    // in toggleKey, which the steps above provide; OnClickToggle maps the row back
                    // to this activity.
                    toggle.GetComponent<TMButton>().MouseLeftButtonUp(toggle);//监听鼠标左键弹出的toggle事件
                }
                // The dot scan covers the whole day and runs once per tab; each pass yields the
                // same flags, which are applied after the loop.
                if (ServerDataDic != null && ServerDataDic.ContainsKey(idx))
                {
                    Dictionary<int, SevenDaysActivityData2Client> tabData = ServerDataDic[idx];
                    if (tabData != null)
                    {
                        Dictionary<int, SevenDaysActivityData2Client>.Enumerator el = tabData.GetEnumerator();
                        while (el.MoveNext())
                        {
                            SevenDaysActivityData2Client data = el.Current.Value;
                            if (data != null && data.ActivityGoalList != null)
                            {
                                List<SevenDaysActivityData> listData = data.ActivityGoalList;
                                for (int m = 0; m < listData.Count; m++)
                                {
                                    SevenDaysActivityData subData = listData[m];
                                    if (subData != null)
                                    {
                                        int id = XinFuKuangHuanVO.GetIDbyItemID(subData.ItemId);
                                        //检验Key是否存在(活动是否活动时间相同)
                                        if (!dichongDianActivity.ContainsKey(id))
                                        {
                                            dichongDianActivity.Add(id, false);
                                        }
                                        if (subData.mState == 1 && dichongDianActivity.ContainsKey(id))
                                        {
                                            dichongDianActivity[id] = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // repositionNow lays out the strip on the grid's next update, after all tabs
                // exist.
                m_ToggleGroup.repositionNow = true;
                icount++;
            }
        }
        for (int i = 0; i < toggleKey.Count; i++)
        {
            ShowHongDian_Item(i, false);
        }
        Dictionary<int, bool>.Enumerator emhid = dichongDianActivity.GetEnumerator();
        while (emhid.MoveNext())
        {
            int index = toggleKey.IndexOf(emhid.Current.Key);
            if (index >= 0)
            {
                ShowHongDian_Item(index, emhid.Current.Value);
            }
        }
        emhid.Dispose();
        if (tabId == -1)
        {
            tabId = CurrentTab;
        }
        RefreshTable(idx, tabId);
    }
    /// <summary>
    /// Handles a tab click: hides both panels, finds the clicked row's index from the
    /// TMUIModulePanel above the clicked object (the row must be in ActivityTips, or toggleKey[-1]
    /// throws), clears row data and draws by TypeGoal: 1 opens the progress list with m_norenwu
    /// hidden, 2 the shop with it shown, any other value leaves both panels hidden.
    /// </summary>
    void OnClickToggle(GameObject e)
    {
        Item_VerScrollView.gameObject.SetActive(false);
        Item_HorScrollView.gameObject.SetActive(false);
        listbox_Hor.gameObject.SetActive(false);
        listbox_Ver.gameObject.SetActive(false);

        TMUIModulePanel panel = e.GetComponentInParent<TMUIModulePanel>();
        int index = ActivityTips.IndexOf(panel.gameObject);
        int id = toggleKey[index];
        ReleaseGoodIcons();
        normalData.Clear();
        shopData.Clear();
        XinFuKuangHuanVO vo = ConfigVO<XinFuKuangHuanVO>.Instance.GetData(id);
        if (vo.TypeGoal == 1)//点击兑换道具的逻辑
        {
            m_norenwu.gameObject.SetActive(false);
            RefreshScrollPanel(vo.day, vo.ID);
        }
        else if (vo.TypeGoal == 2)//商店的逻辑
        {
            m_norenwu.gameObject.SetActive(true);
            RefreshShopPanel(vo.day, vo.ID);
        }
        if (m_SelectSprite)
        {
            float width = m_ToggleGroup.cellWidth;
            // The selection marker moves one cell per tab: with a cellWidth of 150, tab 2 sits at
            // x = 200 + 2 × 150 = 500.
            m_SelectSprite.transform.localPosition = new Vector3(200 + index * width, 10, 0);
        }
    }

    /// <summary>
    /// Enabled state, grayscale and collider switch together; the day click handler reads the
    /// grayscale to decide whether a day is locked.
    /// </summary>
    void SetDaysBtnEnable(TMButton btn, bool isEnable)
    {
        btn.isEnabled = isEnable;
        btn.target.GrayScale = !isEnable;
        btn.gameObject.GetComponent<BoxCollider>().enabled = isEnable;
    }
    /// <summary>
    /// Merges the server's day lists into ServerDataDic. Only days already present, which
    /// InitStaticData creates from config, are merged, so a day the config lacks is dropped. A
    /// known tab is merged goal by goal; an unknown tab is inserted as received.
    /// </summary>
    private void UpdateData(Dictionary<int, List<SevenDaysActivityData2Client>> data)
    {
        if (ServerDataDic == null)
        {
            ServerDataDic = new DictionaryView<int, Dictionary<int, SevenDaysActivityData2Client>>();
        }

        Dictionary<int, List<SevenDaysActivityData2Client>>.Enumerator el = data.GetEnumerator();
        while (el.MoveNext())
        {
            int day = el.Current.Key;
            List<SevenDaysActivityData2Client> l_data = el.Current.Value;
           
            if (ServerDataDic.ContainsKey(day))//天数
            {
                Dictionary<int, SevenDaysActivityData2Client> subData = ServerDataDic[day];
                for (int i = 0; i < l_data.Count; i++)//tab活动Item循环
                {
                    SevenDaysActivityData2Client eachTabData = l_data[i];
                    if (subData.ContainsKey(eachTabData.TabID))//tab页
                    {
                        SevenDaysActivityData2Client cilentData = subData[eachTabData.TabID];
                        UpdateSevenDaysActivityData(ref cilentData, ref eachTabData);
                    }
                    else
                    {
                        subData.Add(eachTabData.TabID, eachTabData);//添加第一次
                    }
                }
            }
        }
    }
    /// <summary>
    /// For each server goal, every client goal with the same ItemId is replaced by the server
    /// object, and a goal with no match is appended. A null or empty server list changes nothing;
    /// the client list must not be null.
    /// </summary>
    public void UpdateSevenDaysActivityData(ref SevenDaysActivityData2Client cilentData, ref SevenDaysActivityData2Client serverData)
    {
        if (serverData != null && serverData.ActivityGoalList != null && serverData.ActivityGoalList.Count > 0)
        {
            for (int i = 0; i < serverData.ActivityGoalList.Count; i++)//物品Item
            {
                bool isSameTabData = false;
                for (int j = 0; j < cilentData.ActivityGoalList.Count; j++)//物品Item
                {
                    if (cilentData.ActivityGoalList[j].ItemId == serverData.ActivityGoalList[i].ItemId)
                    {
                        cilentData.ActivityGoalList[j] = serverData.ActivityGoalList[i];//数据值刷新
                        isSameTabData = true;
                    }
                }
                if (!isSameTabData)
                {
                    cilentData.ActivityGoalList.Add(serverData.ActivityGoalList[i]);//添加
                }
            }
        }
    }

    /// <summary>
    /// 第一次进入服务器推送
    /// </summary>
    /// <param name="data">Data.</param>
    public void NotifyServerInitData(Dictionary<int, List<SevenDaysActivityData2Client>> data)
    {
        // Handles the first full push. After merging, the highest day number in the reply becomes
        // cudDay; days 1 to cudDay are enabled and the rest grayed, with 1 used when no day is
        // above 0. That day's tabs are drawn from ServerDataDic, or day 1 is selected when it has
        // no data, and day dots are set for each day up to cudDay that the reply contains.
        m_Btns.gameObject.SetActive(true);
        m_ToggleGroup.gameObject.SetActive(true);
        if (data != null)
        {
            UpdateData(data);
            // True when the reply contains the day numbered tagBtn.Count, the count of distinct
            // config days.
            isSevenDay = data.ContainsKey(tagBtn.Count);
            int cudDay = -1;
            Dictionary<int, List<SevenDaysActivityData2Client>>.Enumerator el = data.GetEnumerator();
            while (el.MoveNext())
            {
                int day = el.Current.Key;
                if (day > cudDay)
                {
                    cudDay = day;
                }
            }
            el.Dispose();

            //设置按钮是否可点击
            for (int i = 0; i < Btn_SevenDays.Count; i++)
            {
                GameObject btnObj = GetGameObject(n_BtnDayObj, Btn_SevenDays[i]);//获取第n天的按钮
                GameObject tipIcon = GetGameObject(n_DayTipIcon, Btn_SevenDays[i]);
                UIToggle toggle = btnObj.GetComponent<UIToggle>();//获取toggle
                TMButton btn = btnObj.GetComponent<TMButton>();//获取第n天的按钮身上的"TMButton"组件
                // Example: a reply with days 1 to 3 gives cudDay 3, so buttons 0 to 2 are enabled,
                // button 2 is toggled on and buttons from 3 on are grayed.
                int iCurDay = cudDay;
                if (cudDay <= 0)
                {
                    iCurDay = 1;
                }
                if (i + 1 == iCurDay)
                {
                    UIToggle old = UIToggle.GetActiveToggle(toggle.group);
                    if (old != null)
                    {
                        old.Set(false);
                    }
                    toggle.Set(true);
                }
                SetDaysBtnEnable(btn, i < iCurDay);
                //动态动画模块
                TweenPosition tpos = btn.GetComponent<TweenPosition>();
                if (tpos != null)
                {
                    // Buttons slide in one after another: 0.1 s delay for the first, 0.25 s for
                    // the second, 0.4 s for the third.
                    tpos.delay = 0.1f + i * 0.15f;
                    tpos.PlayForward();
                }

                TweenAlpha talp = btn.GetComponent<TweenAlpha>();
                if (talp != null)
                {
                    talp.PlayForward();
                }
                btn.gameObject.SetActive(true);
            }
            if (cudDay > 0 && ServerDataDic.ContainsKey(cudDay) && ServerDataDic[cudDay] != null)
            {
                Dictionary<int, SevenDaysActivityData2Client>.Enumerator em = ServerDataDic[cudDay].GetEnumerator();
                while (em.MoveNext())
                {
                    SevenDaysActivityData2Client subTab = em.Current.Value;
                    if (subTab.ActivityGoalList != null && subTab.ActivityGoalList.Count > 0)
                    {
                        // Each tab's layout is chosen from its first goal: goal type 13 means shop
                        // rows, any other type progress rows.
                        int id = subTab.ActivityGoalList[0].ItemId;
                        XinFuKuangHuanGoalVO vo = ConfigVO<XinFuKuangHuanGoalVO>.Instance.GetData(id);
                        if (vo != null)
                        {
                            if (vo.TypeGoal == 13)
                            {
                                SetShopItem(subTab);
                            }
                            else
                            {
                                SetHorItems(subTab);
                            }
                        }

                    }
                }
            }
            else
            {
                SetDaysBtnState(1);
            }
            // With tabId -1 the same-tab shortcut skips this call only if CurrentTab is -1 too;
            // when the reply was empty cudDay is -1, which is not a ServerDataDic key, so the call
            // returns at the data check.
            RefreshTable(cudDay, -1);

            for (int i = 0; i < Btn_SevenDays.Count; i++)
            {
                // Day dots come from the raw reply lists, only for unlocked days the reply
                // includes.
                if (i + 1 <= cudDay && data.ContainsKey(i + 1))
                {
                    HongDian_Hor(i + 1, data[i + 1]);
                }
            }
        }
    }

    /// <summary>
    /// Applies one claim or purchase result. Result 0 updates the goal inside
    /// ServerDataDic[day][tabId] and redraws; the listed negative codes show a localized hint; any
    /// other code is ignored, as is a success for a day or tab that is not stored.
    /// </summary>
    public void NotifyServerResult(int day, int tabId, int itemId, int result, int value_1, int value_2, int state)
    {
        switch (result)
        {
            case 0: //领取成功
                if (ServerDataDic != null && ServerDataDic.ContainsKey(day) && ServerDataDic[day].ContainsKey(tabId))
                {
                    // The goal is found by ItemId and overwritten with the server's values and
                    // state; when it is missing, a new goal is appended to the tab's list.
                    SevenDaysActivityData2Client tabData = ServerDataDic[day][tabId];
                    SevenDaysActivityData subData = null;
                    if (tabData != null && tabData.ActivityGoalList != null)
                    {
                        for (int i = 0; i < tabData.ActivityGoalList.Count; i++)
                        {
                            if (tabData.ActivityGoalList[i].ItemId == itemId)
                            {
                                subData = tabData.ActivityGoalList[i];
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (tabData == null)
                        {
                            tabData = new SevenDaysActivityData2Client();
                        }
                        if (tabData.ActivityGoalList == null)
                        {
                            tabData.ActivityGoalList = new List<SevenDaysActivityData>();
                        }
                    }
                    if (subData == null)
                    {
                        subData = new SevenDaysActivityData();
                        tabData.ActivityGoalList.Add(subData);
                    }
                    subData.Value_1 = value_1;
                    subData.Value_2 = value_2;
                    subData.ItemId = itemId;
                    subData.mState = state;
                    XinFuKuangHuanGoalVO GoalVO = ConfigVO<XinFuKuangHuanGoalVO>.Instance.GetData(itemId);
                    // Goal type 13 is handled as a shop row, matched by item ID in shopData;
                    // GoalVO must exist, since it is read without a null check.
                    if (GoalVO.TypeGoal == 13)
                    {
                        for (int i = 0; i < shopData.Count; i++)
                        {
                            if (shopData[i].itemId == subData.ItemId)
                            {
                                shopData[i].BtnState = subData.mState;
                                SetShopState(shopItem[i], shopData[i]);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < normalData.Count; i++)
                        {
                            if (normalData[i].itemId == subData.ItemId)
                            {
                                normalData[i].BtnState = subData.mState;
                                normalData[i].serverData = subData;
                            }
                        }
                        // Progress rows are updated, re-sorted with the item type's comparison and
                        // all redrawn; normalItem has at least normalData.Count rows because
                        // RefreshScrollPanel creates one per entry.
                        normalData.Sort();
                        ReleaseGoodIcons();
                        for (int i = 0; i < normalData.Count; i++)
                        {
                            if (normalData.Count > i)
                            {
                                SetNormalState(normalItem[i], normalData[i]);
                            }
                        }
                        HongDian_Hor(day,ServerDataDic[day]);
                    }
                }
                break;
            case -1000: //没有对应的条目
                Super.HintMainText(Localization.Get("STR_MEIYOUDUIYINGDETIAO6973"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case -1001: //已经领取
                Super.HintMainText(Localization.Get("STR_YIJINGLINGQUGUOLIAO6974"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case -1002: //未达成条件
                Super.HintMainText(Localization.Get("STR_WEIDACHENGTIAOJIAN6975"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case -1006: //背包空间不足
                Super.HintMainText(Localization.Get("STR_BEIBAOKONGJIANBUZU6976"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case -1007: //钻石不足
                Super.HintMainText(Localization.Get("STR_GOUMAIZUANSHIBUZU6977"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case -1005: //活动已经过时
                Super.HintMainText(Localization.Get("STR_HUODONGYIGUOSHI6978"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case -1004://配置不对
                Super.HintMainText(Localization.Get("STR_PEIZHICUOWU4388"), 0, MainHintLogic.HintIconType.Goods);
                break;
        }
    }

    public void InitNormalData(GameObject obj, XinFuKuangHuanItemData itemData)
    {
        // Writes the description and progress line of a progress row, then hands over to
        // SetNormalState, which rewrites most of it. Goal types 4, 7, 8, 9, 14, 15, 18 and 19 show
        // Describe2 alone; the others append (current/target). The color tags are NGUI's: [f94f4f]
        // while BtnState is 0, [7ae47a] otherwise, closed by [-].
        UISprite sp_LabelDaySprite = GetSprite(n_LeiJiItemLabelDaySprite, obj);//历练 任务完成度背景底板蓝色
        UISprite sp_Bg = GetSprite(n_LeiJiItemBg, obj);//历练 item活动栏背景蓝色
        UILabel label_Description = GetLabel(n_LeiJiItemLabelShuoMing, obj);//历练 文本提示信息

        UILabel label_Descrip2 = GetLabel(n_LeiJiItemLabel, obj);//活动完成度文本提示

        UIGrid grid_Award1 = GetGrid(n_LeiJiItemGrid, obj);//历练 奖励物品

        UILabel label_Day = GetLabel(n_LeiJiItemLabelDayNum, obj);

        XinFuKuangHuanGoalVO vo = itemData.GetStaticData(); //历练 活动栏文本信息
        label_Description.text = vo.Describe1;

        string currentValue_1 = "0";//真实的值
        // Local progress comes from role data for types 1, 2 and 11 via SpecialInitVaule and is
        // "0" for every other type.
        SpecialInitVaule((int)(vo.TypeGoal), ref currentValue_1);
        // Targets above 10000 are shown in units of ten thousand with one truncated decimal:
        // Lx_mubiao1 / 1000 is integer division, so 125000 gives 125 and then 12.5, and 123456
        // gives 123 and then 12.3, followed by the localized unit; 10000 itself stays 10000.
        string curProcessValue = string.Format("({0}/{1})", currentValue_1, vo.Lx_mubiao1 <= 10000 ? vo.Lx_mubiao1.ToString() : (vo.Lx_mubiao1 / 1000 / 10f).ToString() + Localization.Get("STR_WAN2313"));



        if (vo.TypeGoal == 4 ||
            vo.TypeGoal == 7 ||
            vo.TypeGoal == 8 ||
            vo.TypeGoal == 9 ||
            vo.TypeGoal == 14 ||
            vo.TypeGoal == 15 ||
            vo.TypeGoal == 19 ||
            vo.TypeGoal == 18)
        {
            string head = itemData == null || itemData.BtnState == 0 ? "[f94f4f]" : "[7ae47a]";
            label_Day.text =  vo.Describe2 != (string.Empty) ? head + vo.Describe2 + "[-]" : string.Empty;
        }
        else
        {
            string head = itemData == null || itemData.BtnState == 0 ? "[f94f4f]" : "[7ae47a]";
            label_Day.text = vo.Describe2 != (string.Empty) ? head + vo.Describe2 + (vo.Lx_mubiao1 > 0 ? curProcessValue : string.Empty) : string.Empty;
        }

        // When a server entry is attached, the counter shows its Value_1 under the same
        // ten-thousand rule, and the color turns to [7ae47a] once Value_1 reaches the target.
        if (itemData.serverData != null)
        {
            SevenDaysActivityData serverData = itemData.serverData;
            string serverProcessValue = string.Format("({0}/{1})", serverData.Value_1 <= 10000 ? serverData.Value_1.ToString() : (serverData.Value_1 / 1000 / 10f).ToString() + Localization.Get("STR_WAN2313"), vo.Lx_mubiao1 <= 10000 ? vo.Lx_mubiao1.ToString() : (vo.Lx_mubiao1 / 1000 / 10f).ToString() + Localization.Get("STR_WAN2313"));

            if (vo.TypeGoal == 4 ||
                vo.TypeGoal == 7 ||
                vo.TypeGoal == 8 ||
                vo.TypeGoal == 9 ||
                vo.TypeGoal == 14 ||
                vo.TypeGoal == 15 ||
                vo.TypeGoal == 19 ||
                vo.TypeGoal == 18)
            {
                label_Day.text = vo.Describe2 != (string.Empty) ? "[f94f4f]" + vo.Describe2 + "[-]" : string.Empty;
            }
            else
            {
                string colorTail = string.Empty;
                if (serverData.Value_1 >= vo.Lx_mubiao1)
                {
                    colorTail = "[7ae47a]";////前面绿色
                }
                else
                {
                    colorTail = "[f94f4f]";////前面红色
                }
                label_Day.text = vo.Describe2 != (string.Empty) ? colorTail + vo.Describe2 + (vo.Lx_mubiao1 > 0 ? serverProcessValue : string.Empty) + "[-]" : string.Empty;
            }
        }

        SetNormalState(obj, itemData);
    }
    /// <summary>
    /// 刷新活动物品栏
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="vo"></param>
    void RefreshListGoods(GameObject obj, XinFuKuangHuanGoalVO vo)
    {
        //歷練
        UIGrid grid_Award1 = GetGrid(n_LeiJiItemGrid, obj);
        // Builds the reward icons of a progress row from GoodsOne then GoodsTwo, in that order.
        // Existing children of the row's grid are reused by index and extra icons come from
        // GetGoodsIcon, parented to the grid so the next refresh reuses them; when there are more
        // children than goods, all are hidden first and only the needed ones shown again.
        DictionaryView<int, Server.Data.GoodsData> GoodsOne = GoodsManager.ParseArray(vo.GoodsOne, false);
        DictionaryView<int, Server.Data.GoodsData> GoodsTwo = GoodsManager.ParseArray(vo.GoodsTwo, false);
        List<Server.Data.GoodsData> goodlist = new List<Server.Data.GoodsData>();
        int icount = 0;
        // Without a grid the count is 0: no icon is reused, new icons are not parented and no
        // reposition runs.
        int lenthGood = grid_Award1 == null ? 0 : grid_Award1.transform.childCount;
        if (GoodsOne != null)
        {
            DictionaryView<int, Server.Data.GoodsData>.Enumerator el = GoodsOne.GetEnumerator();
            while (el.MoveNext())
            {
                goodlist.Add(el.Current.Value);
            }
        }
        if (GoodsTwo != null)
        {
            DictionaryView<int, Server.Data.GoodsData>.Enumerator el = GoodsTwo.GetEnumerator();
            while (el.MoveNext())
            {
                goodlist.Add(el.Current.Value);

            }
        }
        if (lenthGood > goodlist.Count)
        {
            icount = 0;
            while (icount < lenthGood)
            {
                if (grid_Award1 != null)
                {
                    grid_Award1.transform.GetChild(icount).gameObject.SetActive(false);
                }

                icount++;
            }
        }
        icount = 0;
        while (icount < goodlist.Count)
        {
            GoodsIcon goodIcon = null;
            if (lenthGood > icount)
            {
                if (grid_Award1 != null)
                {
                    goodIcon = grid_Award1.transform.GetChild(icount).gameObject.GetComponent<GoodsIcon>();
                }
            }
            else
            {
                goodIcon = GetGoodsIcon(null);
                if (goodIcon != null && grid_Award1 != null)
                {
                    goodIcon.SetPartent(grid_Award1.transform);
                }

            }
            if (goodIcon != null)
            {
                goodIcon.gameObject.SetActive(true);
                // Reused and new icons are set to the same 0.9 scale.
                goodIcon.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                goodIcon.goodsData = goodlist[icount];
                // The handler reads goodIcon.goodsData at click time, so a reused icon's tooltip
                // shows the goods set by the latest refresh.
                goodIcon.OnMouseButtonUp = delegate(GameObject s)
                {
                    TMTools.ShowTip(goodIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodIcon.goodsData, true);
                };
                // Lets dragging on an icon scroll the list; added once per icon.
                if (goodIcon.gameObject.GetComponent<UIDragScrollView>() == null)
                    goodIcon.gameObject.AddComponent<UIDragScrollView>();

            }
            icount++;
        }
        if (grid_Award1 != null)
        {
            grid_Award1.repositionNow = true;
        }
    }

    /// <summary>
    /// 设置活动界面按钮
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="itemData"></param>

    private void SetNormalState(GameObject obj, XinFuKuangHuanItemData itemData)
    {
        // Draws the state and button of one progress row. Rows are pooled, so label color, claimed
        // label and tip icon are reset first, and a null item or missing goal config stops right
        // after that reset. The button's default action sends the claim command with the row's
        // day, tab and item; state 0 may replace it by Mb_leibie, state 1 keeps it, and any other
        // state hides the button and shows the claimed label.
        TMButton btn_Btn = GetTMButton(n_LeiJiItemBtn, obj);//历练 点击事件
        UILabel label_Lq = GetLabel(n_LeiJiItemLabel, obj);
        UILabel label_yilingqu = GetLabel(n_LeiJiyishouqing, obj);//历练 已经领取
        UILabel label_Process = GetLabel(n_LeiJiItemLabelDayNum, obj);//历练 任务栏目的值
        GameObject tipIcon = GetGameObject(n_LeiJiItemTipIcon, obj);//历练 需要接受的提示信息
        UILabel label_Description = GetLabel(n_LeiJiItemLabelShuoMing, obj);//历练 文本提示信息

        label_Lq.gradientBottom = TMUITool.HexToColorEx(0xd2caa4u);//修改字体颜色
        label_yilingqu.gameObject.SetActive(false);
        tipIcon.gameObject.SetActive(false);
        XinFuKuangHuanGoalVO vo = null;
        if (itemData == null)
        {
            return;
        }
        vo = itemData.GetStaticData();
        if (vo == null)
        {
            return;
        }
        int curState = itemData.BtnState;
        label_Description.text = vo.Describe1;
        RefreshListGoods(obj, vo);
        if (vo.TypeGoal == 4 ||
            vo.TypeGoal == 7 ||
            vo.TypeGoal == 8 ||
            vo.TypeGoal == 9 ||
            vo.TypeGoal == 14 ||
            vo.TypeGoal == 15 ||
            vo.TypeGoal == 19 ||
            vo.TypeGoal == 18)
        {
            string head = curState == 0 ? "[f94f4f]" : "[7ae47a]";
            label_Process.text = vo.Describe2 != (string.Empty) ? head + vo.Describe2 + "[-]" : string.Empty;
        }
        else
        {
            string head = curState == 0 ? "[f94f4f]" : "[7ae47a]";
            string currentValue_1 = "0";//真实的值
            SpecialInitVaule((int)(vo.TypeGoal), ref currentValue_1);
            label_Process.text = vo.Describe2 != (string.Empty) ? head + vo.Describe2 + (vo.Lx_mubiao1 > 0 ? string.Format("({0}/{1})", currentValue_1, vo.Lx_mubiao1.ToString()) : string.Empty) + "[-]" : string.Empty;
        }
        if (itemData.serverData != null)
        {
            SevenDaysActivityData serverData = itemData.serverData;
            // The tip icon shows when the server state is 1; the state switch below can also show
            // it.
            tipIcon.gameObject.SetActive(serverData.mState == 1);
            string serverValue = serverData.Value_1.ToString();
            string serverProcessValue = string.Format("({0}/{1})", serverValue, vo.Lx_mubiao1.ToString());
            if (vo.TypeGoal == 4 ||
                vo.TypeGoal == 7 ||
                vo.TypeGoal == 8 ||
                vo.TypeGoal == 9 ||
                vo.TypeGoal == 14 ||
                vo.TypeGoal == 15 ||
                vo.TypeGoal == 19 ||
                vo.TypeGoal == 18)
            {
                string head = curState == 0 ? "[f94f4f]" : "[7ae47a]";
                label_Process.text = vo.Describe2 != (string.Empty) ? head + vo.Describe2 + "[-]" : string.Empty;
            }
            else
            {
                string colorTail = string.Empty;
                if (serverData.Value_1 >= vo.Lx_mubiao1)
                {
                    colorTail = "[7ae47a]";
                }
                else
                {
                    colorTail = "[f94f4f]";
                }
                label_Process.text = vo.Describe2 != (string.Empty) ? colorTail + vo.Describe2 + (vo.Lx_mubiao1 > 0 ? serverProcessValue.ToString() : string.Empty) + "[-]" : string.Empty;
            }
        }

        // Enabled state, handler and sprites are reset to their defaults before the state switch,
        // since a reused row can still carry an earlier row's settings.
        btn_Btn.isEnabled = true;

        btn_Btn.MouseLeftButtonUp = e =>
        {
            GameInstance.Game.SpriteSevenDaysActGetGoodsCmd(itemData.curDay, itemData.tabId, itemData.itemId);
        };
        btn_Btn.target.spriteName = "AnNiu01_2ZI";
        btn_Btn.normalSprite = "AnNiu01_2ZI";
        btn_Btn.hoverSprite = "AnNiu01_2ZI";
        btn_Btn.pressedSprite = "AnNiu01_2ZI";
        if (curState == 0)//未达成
        {
            btn_Btn.gameObject.SetActive(true);
            string str_lq = string.Empty;

            // Unreached goals by Mb_leibie: 1 shows the exchange text and keeps the claim command,
            // 2 opens the recharge window, 3 switches to the second button sprite and jumps to the
            // Uilink window, disabled when Uilink is 0; other values leave the label empty.
            switch (vo.Mb_leibie)
            {
                case 1:
                    str_lq = Localization.Get("STR_DUIHUAN121");//兑换
                    break;
                case 2:
                    str_lq = Localization.Get("STR_CHONGZHI463");//充值
                    btn_Btn.MouseLeftButtonUp = e =>
                    {
                        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi, true, false, true, true);
                    };
                    break;
                case 3:
                    btn_Btn.target.spriteName = "AnNiu02_2ZI";
                    btn_Btn.normalSprite = "AnNiu02_2ZI";
                    btn_Btn.hoverSprite = "AnNiu02_2ZI";
                    btn_Btn.pressedSprite = "AnNiu02_2ZI";
                    if (vo != null && vo.Uilink > 0)
                    {
                        str_lq = Localization.Get("STR_QIANWANG78");//前往
                    }
                    else
                    {
                        str_lq = Localization.Get("STR_TASK_DAILYTASK_GETAWARD");//领取
                    }
                    label_Lq.gradientBottom = TMUITool.HexToColorEx(0xb9c7d8u);//提交颜色修改，
                    btn_Btn.isEnabled = vo.Uilink > 0;
                    btn_Btn.MouseLeftButtonUp = (e) =>
                    {
                        // Uilink is cast straight to a window type. The enum scan only acts on the
                        // BaiTan value, so it amounts to a single opened-feature check on the
                        // target window.
                        E_UIWindows_Type tmp_ExType = (E_UIWindows_Type)vo.Uilink;
                        System.Array arrGongNeng = Enum.GetValues(typeof(GongNengIDs));
                        System.Collections.IEnumerator em = arrGongNeng.GetEnumerator();
                        while (em.MoveNext())
                        {
                            GongNengIDs iDs = (GongNengIDs)(int)(em.Current);
                            if (iDs == GongNengIDs.BaiTan && !GongnengYugaoMgr.IsGongNengOpened(tmp_ExType))
                            {
                                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIJIESUO6979"), 0, MainHintLogic.HintIconType.Goods);
                                return;
                            }
                        }
                        // Team windows additionally need role data with a Faction above 0;
                        // otherwise a hint shows and nothing opens.
                        if (tmp_ExType == E_UIWindows_Type.E_UIWindows_FightTeamCreate ||
                            tmp_ExType == E_UIWindows_Type.E_UIWindows_FightTeamHouse ||
                            tmp_ExType == E_UIWindows_Type.E_UIWindows_FightTeamManager ||
                            tmp_ExType == E_UIWindows_Type.E_UIWindows_FightTeamEvent ||
                            tmp_ExType == E_UIWindows_Type.E_UIWindows_FightTeamFamily ||
                            tmp_ExType == E_UIWindows_Type.E_UIWindows_FightTeamDonate ||
                            tmp_ExType == E_UIWindows_Type.E_UIWindows_FightTeamExchange ||
                            tmp_ExType == E_UIWindows_Type.E_UIWindows_FightTeamUnion ||
                            tmp_ExType == E_UIWindows_Type.E_UIWindows_FightTeamDaily ||
                            tmp_ExType == E_UIWindows_Type.E_UIWindow_FightTeamHuZhu ||
                            tmp_ExType == E_UIWindows_Type.E_UIWindow_FightTeamChangeYunShi ||
                            tmp_ExType == E_UIWindows_Type.E_UIWindows_FightTeamShop)
                        {
                            if (Global.Data.roleData == null || Global.Data.roleData.Faction <= 0)
                            {
                                Super.HintMainText(Localization.Get("STR_SHANGWEIJIARUZHANMENG6980"), 0, MainHintLogic.HintIconType.Goods);
                                return;
                            }
                        }
                        // This window is closed before the target window opens.
                        TMUITool.UI(E_UIWindows_Type.E_UIWindow_SevenDayActivity, false, false, true, true);
                        TMUITool.UI(tmp_ExType, true, false, true, true);
                    };
                    break;
            }
            label_Lq.text = str_lq;
        }
        else if (curState == 1)//已达成
        {
            // Reached goals keep the claim command; Mb_leibie 1 shows the exchange text, 2 and 3
            // the claim text plus the tip icon.
            btn_Btn.gameObject.SetActive(true);

            btn_Btn.isEnabled = true;
            string str_lq = string.Empty;
            switch (vo.Mb_leibie)
            {
                case 1:
                    str_lq = Localization.Get("STR_DUIHUAN121");//兑换
                    break;
                case 2:
                case 3:
                    str_lq = Localization.Get("STR_TASK_DAILYTASK_GETAWARD");//领取
                    tipIcon.gameObject.SetActive(true);
                    break;
            }
            label_Lq.text = str_lq;
        }
        else//已经领取过
        {
            // Any state other than 0 or 1 is treated as claimed: the button is hidden and
            // disabled.
            btn_Btn.gameObject.SetActive(false);
            btn_Btn.isEnabled = false;
            label_yilingqu.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// 设置商店item数据
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="itemData">Item data.</param>
    /// <param name="data">Data.</param>
    public void InitShopData(GameObject obj, XinFuKuangHuanShopItemData itemData, SevenDaysActivityData data = null)
    {

        // Fills one shop row: discount, old and current prices, currency icons by MoneyType, a buy
        // button behind a confirmation box, then the title, icon and quality effect of the goods
        // meant for the player's occupation. SetShopState runs before the goods part, so a sold
        // row is marked even when no goods match.
        TMButton Btn_Btn = GetTMButton(n_ShopItemBtn, obj);//商店 点击按钮
        UISprite sp_Bg = GetSprite(n_bgpoint, obj);//商店 物品底板
        UISprite user_icon = GetSprite(n_yuanjiaIcon, obj);//商店  原价图标
        UISprite next_icon = GetSprite(n_next, obj);//商店 图标设定
        UILabel label_Title = GetLabel(n_title, obj);//商店 购买的物品标题
        UILabel label_Right = GetLabel(n_yishouqing, obj);//商店 已经购买
        UILabel label_NumberCount = GetLabel(n_countNum, obj);//商店 打几折
        UISprite xian_Icon = GetSprite(n_xianjiaIcon, obj);//商店 现价图标设定
        UILabel label_PriceNow = GetLabel(n_Lb_PriceNow, obj);//商店  现价
        UILabel label_PriceBefore = GetLabel(n_Lb_PriceBefore, obj);//商店  原价

        UILabel label_Mark2 = GetLabel(n_yuanjiaLabel, obj);
        UILabel label_Mark1 = GetLabel(n_xianjiaLabel, obj);

        UILabel label_ShopItemLabel = GetLabel(n_ShopItemLabel, obj);
        ShowNetImage icon_Image = GetNetImage(n_Icon, obj);

        XinFuKuangHuanGoalVO vo = itemData.GetStaticData();
        if (vo != null)
        {
            // The discount is current × 10 / old in integers: current 30 and old 100 give 3,
            // current 25 gives 2 after truncation. An old price of 0 or less shows the current
            // price instead, which also avoids dividing by zero.
            label_NumberCount.text = vo.Lx_mubiao2 <= 0 ? vo.Lx_mubiao1.ToString() : (vo.Lx_mubiao1 * 10 / vo.Lx_mubiao2).ToString();//打几折
            label_PriceBefore.text = vo.Lx_mubiao2.ToString();//真实价格
            label_PriceNow.text = vo.Lx_mubiao1.ToString();//优惠价格
            // Codes in neither switch leave both currency sprites unchanged.
            switch (vo.MoneyType)//虚拟币图标类型
            {
                case 110://成就币
                    user_icon.spriteName = "Chengjiuyinji";
                    xian_Icon.spriteName = user_icon.spriteName;//图标名称修改同样的纹理图集
                    break;
                case 113://竞技币
                    user_icon.spriteName = "JingJiChangBI";
                    xian_Icon.spriteName = user_icon.spriteName;
                    break;
                case 114://阵魂币
                    user_icon.spriteName = "HuoBi_ZhanHunDaiBi";
                    xian_Icon.spriteName = user_icon.spriteName;
                    break;
                case 115://精灵币
                    user_icon.spriteName = "HuoBi_JingLingDaiBi";
                    xian_Icon.spriteName = user_icon.spriteName;
                    break;
                case 116://勇者币
                    user_icon.spriteName = "YongZheBi";
                    xian_Icon.spriteName = user_icon.spriteName;
                    break;
                case 136://活力
                    user_icon.spriteName = "Yuanli";
                    xian_Icon.spriteName = user_icon.spriteName;
                    break;
                case 139://绑定点卷
                    user_icon.spriteName = "Yuanli";
                    xian_Icon.spriteName = user_icon.spriteName;
                    break;

                default:
                    switch (vo.MoneyType)//虚拟币图标类型
                    {
                        case 50://绑砖
                            user_icon.spriteName = "Bangzuan";
                            xian_Icon.spriteName = user_icon.spriteName;
                            break;
                        case 40://钻石
                            user_icon.spriteName = "Zuanshi";
                            xian_Icon.spriteName = user_icon.spriteName;
                            break;
                        case 1://铜钱
                            user_icon.spriteName = "Gold";
                            xian_Icon.spriteName = user_icon.spriteName;
                            break;
                        case 14://充值消费不出售
                            user_icon.spriteName = string.Empty;
                            xian_Icon.spriteName = user_icon.spriteName;
                            break;
                        case 95://战功 ……
                            user_icon.spriteName = "Zhangong";
                            xian_Icon.spriteName = user_icon.spriteName;
                            break;
                        default:
                            break;
                    }
                    break;
            }
        }
        // The buy command is sent only after the player confirms; the box is given the current
        // price, Lx_mubiao1.
        Btn_Btn.MouseLeftButtonUp = s =>
        {
            TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUGOUMAIDAOJU2698"), g => { GameInstance.Game.SpriteSevenDaysActGetGoodsCmd(itemData.curDay, itemData.tabId, itemData.itemId); }
            , null, MsgBoxUILogic.MsgBoxBtnType.IsBuyGood, 40, vo.Lx_mubiao1, string.Empty, string.Empty, -1, -1, -1);
        };
        SetShopState(obj, itemData);
        if (vo != null)
        {
            DictionaryView<int, Server.Data.GoodsData> AwardData = GoodsManager.ParseArray(vo.GoodsOne, false);
            if (AwardData != null && AwardData.Count > 0)
            {
                DictionaryView<int, Server.Data.GoodsData>.Enumerator em = AwardData.GetEnumerator();
                GoodVO GoodData = null;
                GoodVO shownData = null;
                while (em.MoveNext())
                {
                    Server.Data.GoodsData goodsData = em.Current.Value;
                    GoodData = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                    // Goods tied to another occupation are skipped; the player's own goods set the
                    // title, icon and glow.
                    if (GoodData == null || (GoodData.ToOccupation >= (byte)0 && Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation) != GoodData.ToOccupation))//如果职业不符
                    {
                        continue;
                    }
                    label_Title.text = GoodData.Title + "x" + goodsData.NeedCount;
                    shownData = GoodData;
                    if (icon_Image != null)
                    {
                        icon_Image.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", GoodData.IconCode);//加载网络图片
                    }
                    // Tapping the item opens a tooltip for the last matching goods in GoodsOne.
                    UIEventListener.Get(obj).onClick = e =>
                    {
                        TMTools.ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsData, true);
                    };
                }
                // Old effects under the goods background are destroyed before a new one is added,
                // so redraws do not stack them; the last occupation-matched goods decides the
                // effect.
                for (int i = 0; i < sp_Bg.transform.childCount; i++)
                {
                    UnityEngine.Object.Destroy(sp_Bg.transform.GetChild(i).gameObject); //删除所有子节点
                }
                if (shownData != null)
                {
                    AddShopEffect(sp_Bg.gameObject, shownData.GoodsQuality);
                }
            }
        }
    }
    /// <summary>
    /// State 2 is the only bought state: button, current-price icon and price are hidden and the
    /// sold label shown; any other state shows the buy button.
    /// </summary>
    void SetShopState(GameObject obj, XinFuKuangHuanShopItemData itemData)
    {
        TMButton Btn_Btn = GetTMButton(n_ShopItemBtn, obj);//商店 点击按钮
        UILabel label_Right = GetLabel(n_yishouqing, obj);//商店 已经购买不
        UISprite xian_Icon = GetSprite(n_xianjiaIcon, obj);//商店 现价图标设定
        UILabel label_PriceNow = GetLabel(n_Lb_PriceNow, obj);//商店  现价

        Btn_Btn.gameObject.SetActive(!(itemData.BtnState == 2));//隐藏 按钮
        label_Right.gameObject.SetActive(itemData.BtnState == 2);//显示 已领取买 文本控制
        xian_Icon.gameObject.SetActive(!(itemData.BtnState == 2));//平时隐藏 控制光边
        label_PriceNow.gameObject.SetActive(!(itemData.BtnState == 2));//平时隐藏 控制价格
    }

    /// <summary>
    /// Adds a shop glow for quality 3 or 4; other qualities, or a prefab Resources.Load cannot
    /// find, add nothing. The clone is moved to the MUUI layer, and every renderer gets a
    /// TMUIRendererWidget queued in front of widgets so the effect draws above the row's UI.
    /// </summary>
    void AddShopEffect(GameObject obj, int quality)
    {
        GameObject effect = null;
        if (quality == 3)
        {
            effect = Resources.Load("UITeXiao/Prefabs_new/XinFuKuangHuan/ZiSeJiangLi_effect") as GameObject;
        }
        else if (quality == 4)
        {
            effect = Resources.Load("UITeXiao/Prefabs_new/XinFuKuangHuan/ChengSeJiangLi_effect") as GameObject;
        }
        if (effect != null)
        {
            GameObject tp_obj = NGUITools.AddChild(obj, effect);//添加特效
            effect = null;
            if (null != tp_obj)
            {
                U3DUtils.ReplaceLayerInChildren(tp_obj, LayerMask.NameToLayer("MUUI"), null);
                Renderer[] tmp_renderers = tp_obj.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < tmp_renderers.Length; i++)
                {
                    TMUIRendererWidget tempui = tmp_renderers[i].gameObject.GetComponent<TMUIRendererWidget>();
                    if (null == tempui)
                    {
                        tempui = tmp_renderers[i].gameObject.AddComponent<TMUIRendererWidget>();
                    }
                    tempui.queue = TMUIRendererQueue.InFrontOfWidget;
                }
            }
        }
    }
    /// <summary>
    /// Same procedure as AddShopEffect with the top-reward prefabs; RefreshAward clears m_tx before
    /// calling it.
    /// </summary>
    void AddTopEffect(GameObject obj, int quality)
    {
        GameObject effect = null;
        if (quality == 3)
        {
            effect = Resources.Load("UITeXiao/Prefabs_new/XinFuKuangHuan/ZhongJiZiSeJiangLi_effect") as GameObject;
        }
        else if (quality == 4)
        {
            effect = Resources.Load("UITeXiao/Prefabs_new/XinFuKuangHuan/ZhongJiChengSeJiangLi_effect") as GameObject;
        }
        if (effect != null)
        {
            GameObject tp_obj = NGUITools.AddChild(obj, effect);//添加特效
            effect = null;
            if (null != tp_obj)
            {
                U3DUtils.ReplaceLayerInChildren(tp_obj, LayerMask.NameToLayer("MUUI"), null);
                Renderer[] tmp_renderers = tp_obj.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < tmp_renderers.Length; i++)
                {
                    TMUIRendererWidget tempui = tmp_renderers[i].gameObject.GetComponent<TMUIRendererWidget>();
                    if (null == tempui)
                    {
                        tempui = tmp_renderers[i].gameObject.AddComponent<TMUIRendererWidget>();
                    }
                    tempui.queue = TMUIRendererQueue.InFrontOfWidget;
                }
            }
        }
    }
    /// <summary>
    /// 取角色当前的进度值
    /// </summary>
    /// <param name="type"></param>
    /// <param name="svalue"></param>

    void SpecialInitVaule(int type, ref string svalue)
    {
        // Reads current progress from role data: level for type 1, main task count for type 2,
        // BangGong for type 11; other types and missing role data yield "0".
        if (Global.Data == null || Global.Data.roleData == null)
        {
            svalue = "0";
            return;
        }
        switch (type)
        {
            case 1://等级
                svalue = Global.Data.roleData.Level.ToString();
                break;
            case 2://主线任务
                svalue = Global.Data.roleData.MainTaskNum.ToString();
                break;
            case 11://帮贡
                svalue = Global.Data.roleData.BangGong.ToString();
                break;
            default:
                svalue = "0";
                break;
        }
    }
}
