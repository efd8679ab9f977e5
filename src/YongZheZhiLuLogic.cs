/*
 * Window for a daily timed dungeon activity, marked obsolete. Open loads the config row that
 * matches the player's level and rebirth count into a YongZheData. InitializeComponent finds the
 * controls and asks the server for info, and OnUILoadFinish sets Instance, fills the static labels
 * and starts a half-second tick. The CMD_BLOODCASTLE_INFO reply puts the entry count and scores
 * into the same YongZheData and refreshes the dynamic labels. The tick turns beginTimeList into
 * the current daily window and sets CanEnter, which submit checks before entering the map; Close
 * drops the data and stops coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using Server.Data;

/// <summary>
/// 血色堡垒
/// </summary>
[System.Obsolete("废弃的血色城堡脚本，BloodCastleActivityUILogic代替")]
public class YongZheZhiLuLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the activity's info (selfScore:enterNum:topName:topScore) reach the window while
    /// it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Fields arrive as self score, entry count, top player name and top score. Only the count
        // is converted here; HandleYongZheInfo parses the two scores with int.Parse.
        RegisterObserver((int)TCPGameServerCmds.CMD_BLOODCASTLE_INFO, e => HandleYongZheInfo(e.fields[0], Global.SafeConvertToInt32(e.fields[1]), e.fields[2], e.fields[3]));
    }

    #region 控件名

    private const string Btn_CloseHelp = "Btn_CloseHelp";
    private const string Btn_Help = "Btn_Help";
    private const string Btn_Submit = "Btn_Submit";

    private const string Spr_HelpBak = "Spr_HelpBak";       // 帮助背景

    private const string Lbl_ActivityName = "Lbl_ActivityName";     //活动名称
    private const string Lbl_ActivityLeftTime = "Lbl_ActivityLeftTime"; //活动剩余时间
    private const string Lbl_ActivitInfoTitle = "Lbl_ActivitInfoTitle"; //活动信息大标题
    private const string Lbl_ActivitRecordTitle = "Lbl_ActivitRecordTitle"; //活动记录大标题
    private const string Lbl_ActivitAwardTitle = "Lbl_ActivitAwardTitle"; //活动奖励大标题

    private const string Lbl_NeedLevel = "Lbl_NeedLevel";       // 要求等级
    private const string Lbl_NeedTime_LeftCount = "Lbl_NeedTime_LeftCount";   // 要求次数和剩余次数
    private const string Lbl_NeedZhanDouLi = "Lbl_NeedZhanDouLi";   // 要求战斗力
    private const string Lbl_TopRecord = "Lbl_TopRecord";       // 血色堡垒冠军记录
    private const string Lbl_MyRecord = "Lbl_MyRecord";         // 我的记录
    private const string Lbl_ActivityHelp = "Lbl_ActivityHelp"; // 帮助信息

    private const string Lbl_SecCenterLabel = "Lbl_SecCenterLabel"; //二级标题我的名称
    private const string Lbl_AwardLabel = "Lbl_AwardLabel"; //二级标题奖励名称


    private const string HelpPart = "HelpPart";                 //帮助页面
    private const string ActivityInfoGrid = "ActivityInfoGrid";   //活动信息列表
    private const string ActivityRecordGrid = "ActivityRecordGrid";   //活动记录列表
    private const string ActivityAwardGrid = "ActivityAwardGrid";   //活动奖励列表

    private const string NetImg_AcitvityIcon = "NetImg_AcitvityIcon";   //活动图标

    private const string Close_Button = "Close_Button"; // 关闭按钮

    #endregion 控件名

    #region 界面元素

    private TMButton m_Btn_CloseHelp;
    private TMButton m_Btn_Help;
    private TMButton m_Btn_Submit;

    private UISprite m_Spr_HelpBak;       // 帮助背景

    private UILabel m_Lbl_ActivityName;     //活动信息
    private UILabel m_Lbl_ActivityLeftTime; //活动剩余时间
    private UILabel m_Lbl_ActivitInfoTitle; //活动信息大标题
    private UILabel m_Lbl_ActivitRecordTitle; //活动记录大标题
    private UILabel m_Lbl_ActivitAwardTitle; //活动奖励大标题

    private UILabel m_Lbl_NeedLevel;        // 要求等级
    private UILabel m_Lbl_NeedTime_LeftCount;    // 要求次数和剩余次数
    private UILabel m_Lbl_NeedZhanDouLi;    // 要求战斗力
    private UILabel m_Lbl_TopRecord;        // 血色堡垒冠军记录
    private UILabel m_Lbl_MyRecord;         // 我的记录
    private UILabel m_Lbl_ActivityHelp;     // 帮助信息

    private UILabel m_Lbl_SecCenterLabel;     // 二级标题中文
    private UILabel m_Lbl_AwardLabel;     // 二级标题奖励

    private GameObject m_HelpPart;                  // 帮助页面
    private UIGrid m_ActivityInfoGrid;              //活动信息列表
    private UIGrid m_ActivityRecordGrid;              //活动记录列表
    private UIGrid m_ActivityAwardGrid;              //活动奖励列表

    private ShowNetImage m_NetImg_AcitvityIcon;         // 活动图标

    TMButton m_Close_Button;    // 关闭按钮
    #endregion 界面元素

    /// <summary>
    /// Set in OnUILoadFinish and cleared in Close, so it is null until the UI finishes loading.
    /// </summary>
    public static YongZheZhiLuLogic Instance;       // 单体
    /// <summary>
    /// Created by LoadStaticInfo or HandleYongZheInfo and nulled by Reset on Close.
    /// RefreshStaticUI, TickProc and the click handlers read it without creating it.
    /// </summary>
    YongZheData yongZheData;
    /// <summary>
    /// Written only by TickProc and read by OnClickSubmitEvent. It stays false until a tick sets
    /// it.
    /// </summary>
    bool CanEnter;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_YongZheZhiLu;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    // 加载UI
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (this.isOpen())
        {
            Close();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_ACTIVITY_YONGZHEZHILU_PATH);
        // Fills the config part of yongZheData, which RefreshStaticUI and TickProc read.
        LoadStaticInfo();
        OpenForm();
    }

    #region 初始化
    /// <summary>
    /// Looks up the controls, then asks the server for activity info. The reply comes back through
    /// the observer registered in RegisterSocketEvent.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponent();
        RequesYongZheInfo();
    }

    // 加载完成回调
    protected override void OnUILoadFinish(bool bSuccess)
    {
        Instance = this;
        RefreshStaticUI();
    }

    // 关闭
    public override void Close()
    {
        // Reset nulls the data and stops coroutines on aTmUIPanel, so a reopened window reloads
        // its config and starts a fresh tick.
        Reset();
        base.Close();
        Instance = null;
    }

    // 获得组件对象
    void GetComponent()
    {
        m_Btn_Help = GetTMButton(Btn_Help);
        m_Btn_Submit = GetTMButton(Btn_Submit);
        m_Btn_CloseHelp = GetTMButton(Btn_CloseHelp);

        m_Spr_HelpBak = GetSprite(Spr_HelpBak);

        m_Lbl_ActivityName = GetLabel(Lbl_ActivityName);
        m_Lbl_ActivityLeftTime = GetLabel(Lbl_ActivityLeftTime);
        m_Lbl_ActivitInfoTitle = GetLabel(Lbl_ActivitInfoTitle);
        m_Lbl_ActivitRecordTitle = GetLabel(Lbl_ActivitRecordTitle);
        m_Lbl_ActivitAwardTitle = GetLabel(Lbl_ActivitAwardTitle);

        m_Lbl_NeedLevel = GetLabel(Lbl_NeedLevel);
        m_Lbl_NeedTime_LeftCount = GetLabel(Lbl_NeedTime_LeftCount);
        m_Lbl_NeedZhanDouLi = GetLabel(Lbl_NeedZhanDouLi);
        m_Lbl_TopRecord = GetLabel(Lbl_TopRecord);
        m_Lbl_MyRecord = GetLabel(Lbl_MyRecord);
        m_Lbl_ActivityHelp = GetLabel(Lbl_ActivityHelp);
        m_Lbl_SecCenterLabel = GetLabel(Lbl_SecCenterLabel);
        m_Lbl_AwardLabel = GetLabel(Lbl_AwardLabel);

        m_HelpPart = GetGameObject(HelpPart);
        m_ActivityInfoGrid = GetGrid(ActivityInfoGrid);
        m_ActivityRecordGrid = GetGrid(ActivityRecordGrid);
        m_ActivityAwardGrid = GetGrid(ActivityAwardGrid);

        m_NetImg_AcitvityIcon = GetNetImage(NetImg_AcitvityIcon);

        m_Btn_Help.MouseLeftButtonUp = OnClickAboutEvent;
        m_Btn_Submit.MouseLeftButtonUp = OnClickSubmitEvent;
        m_Btn_CloseHelp.MouseLeftButtonUp = OnClickCloseEvent;


        m_Close_Button = GetTMButton(Close_Button);
        m_Close_Button.MouseLeftButtonUp = delegate(GameObject s) { Close(); };
    }

    // 请求从服务器返回数据
    void RequesYongZheInfo()
    {
        GameInstance.Game.SpriteBloodCastleInfo();
    }

    // 刷新静态UI
    void RefreshStaticUI()
    {
        // TickProc loops without end; only stopping coroutines, as Reset does, ends it.
        StartCoroutine(TickProc(), "YongZheZhiLuLogic.TickProc");
        m_Lbl_NeedLevel.text = string.Format(TMUITool.GetStringByLocalization("STR_YONGZHE_LEVEL"), yongZheData.minLevel, yongZheData.maxLevel);
        // The second argument is a color code: fff1d4 when combat power reaches zhanLi, ff0000
        // otherwise.
        m_Lbl_NeedZhanDouLi.text = string.Format(TMUITool.GetStringByLocalization("STR_YONGZHE_TUIZHAN"), yongZheData.zhanLi, IsOverZhanLi() ? "fff1d4" : "ff0000");
        m_NetImg_AcitvityIcon.URL = @"NetImages/GameRes/MU2Images/Activity/ChiSeYaoSaiPeiTu.png";
        m_Lbl_ActivityName.text = TMUITool.GetStringByLocalization("STR_YONGZHE_TITLE");

        List<Server.Data.GoodsData> awardList = UIHelper.ParseRewardGoodsList(yongZheData.AwardGoodsList, 0, Int32.MaxValue);
        AddAwardGoods(awardList);
        m_Lbl_ActivityHelp.text = Localization.Get("STR_JIBAIGUAIWUWANCHENG285");

        m_Spr_HelpBak.height = 180;
        // Enabled only when begin times are configured and remaining entries are nonzero. For
        // example, MaxEnterNum 3 and enterCount 3 give 0, which disables it. Before the server
        // reply enterCount is -1, so the difference is nonzero.
        m_Btn_Submit.enabled = yongZheData.beginTimeList != null && yongZheData.MaxEnterNum - yongZheData.enterCount != 0;
    }

    // 判断战斗力是否超过配置
    bool IsOverZhanLi()
    {
        // When no config row matched, zhanLi stays at -1 and any combat power passes.
        return Global.Data.roleData.CombatForce >= yongZheData.zhanLi;
    }

    // 添加奖励物品
    void AddAwardGoods(List<GoodsData> list)
    {
        // Cleared first so a repeated refresh does not stack icons.
        m_ActivityAwardGrid.ClearListBox();

        for (int i = 0; i < list.Count; i++)
        {
            GoodsIcon icon = GoodIconManager.GetGoodsIcon();
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(list[i].GoodsID);
            // An icon is still added when the goods ID has no config entry, just without data or a
            // click handler.
            if (vo != null)
            {
                icon.goodsData = list[i];
                // icon is declared inside the loop, so each handler captures its own icon.
                icon.OnMouseButtonUp = delegate(GameObject s) { TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true); };
            }
            m_ActivityAwardGrid.AddChildToListBox(icon);
        }
    }

    // 刷新动态UI
    void RefreshDynamicUI()
    {
        // Remaining entries are MaxEnterNum - enterCount, colored fff1d4 when nonzero and 9e2d1e
        // at zero. For example, 5 and 2 show 3 of 5.
        m_Lbl_NeedTime_LeftCount.text = string.Format(TMUITool.GetStringByLocalization("STR_YONGZHE_SHENGYU"), yongZheData.MaxEnterNum - yongZheData.enterCount, yongZheData.MaxEnterNum - yongZheData.enterCount != 0 ? "fff1d4" : "9e2d1e", yongZheData.MaxEnterNum);
        // An empty top name shows the fixed no-record text. Otherwise the name and topScore follow
        // the localized prefix in fff1d4.
        m_Lbl_TopRecord.text = string.IsNullOrEmpty(yongZheData.topRoleName) ? string.Format(Localization.Get("STR_ZUIGAOPINGFENWU5189")) : string.Format((TMUITool.GetStringByLocalization("STR_YONGZHE_HIGHSORE") + "[fff1d4]{0}  {1}"), yongZheData.topRoleName, yongZheData.topScore);
        m_Lbl_MyRecord.text = string.Format(TMUITool.GetStringByLocalization("STR_YONGZHE_MYSCORE") + "[fff1d4]{0}", yongZheData.selfPoint);
    }
    #endregion

    #region 重置数据
    void Reset()
    {
        if (yongZheData != null)
        {
            yongZheData = null;
        }
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
    }
    #endregion 重置数据

    #region Tick
    /// <summary>
    /// Times are seconds since midnight. beginTime and nextTime bracket the current moment and are
    /// recomputed only when now leaves [beginTime, nextTime). Both start at 0, so the first pass
    /// always recomputes; with no list they stay 0, and every pass marks the activity as
    /// unconfigured.
    /// </summary>
    IEnumerator TickProc()
    {
        int beginTime = 0;
        int nextTime = 0;

        while (true)
        {
            DateTime now = Global.GetCorrectDateTime();
            int currentTime = (now.Hour * 3600 + now.Minute * 60 + now.Second);
            bool noCanfig = false;
            if (currentTime < beginTime || nextTime <= currentTime)
            {
                noCanfig = false;
                if (yongZheData.beginTimeList == null)
                {
                    noCanfig = true;
                }
                else if (yongZheData.beginTimeList.Count == 1)
                {
                    // With one time T, the bracket is T to T if T has not passed today, else T to
                    // T plus a day. For example, T 72000 at 75000 gives 72000 to 158400.
                    beginTime = yongZheData.beginTimeList[0];
                    if (currentTime <= yongZheData.beginTimeList[0])
                    {
                        nextTime = yongZheData.beginTimeList[0];
                    }
                    else
                    {
                        nextTime = yongZheData.beginTimeList[0] + 86400;
                    }
                }
                else if (yongZheData.beginTimeList.Count >= 2)
                {
                    // With several times, the span first runs from the first entry to the last;
                    // this logic treats the list as ascending.
                    beginTime = yongZheData.beginTimeList[0];
                    nextTime = yongZheData.beginTimeList[yongZheData.beginTimeList.Count - 1];
                    if (currentTime >= beginTime && currentTime < nextTime)
                    {
                        // Inside that span, narrow to the consecutive pair that holds now. For
                        // example, 36000, 50400, 72000 at 60000 gives 50400 to 72000.
                        for (int j = 0; j < yongZheData.beginTimeList.Count - 1; j++)
                        {
                            if (currentTime >= yongZheData.beginTimeList[j] && currentTime < yongZheData.beginTimeList[j + 1])
                            {
                                beginTime = yongZheData.beginTimeList[j];
                                nextTime = yongZheData.beginTimeList[j + 1];
                                break;
                            }
                        }
                    }
                    else if (currentTime < beginTime)
                    {
                        // Before the first time, the bracket runs from yesterday's last time, a
                        // negative value, to today's first. With the list above at 20000 it is
                        // -14400 to 36000.
                        beginTime = nextTime - 86400;
                        nextTime = yongZheData.beginTimeList[0];
                    }
                    else
                    {
                        // After the last time, the bracket runs from the last time to tomorrow's
                        // first.
                        beginTime = nextTime;
                        nextTime = yongZheData.beginTimeList[0] + 86400;
                    }
                }
            }

            //没有配置时间
            if (noCanfig || yongZheData.prepareTime <= 0)
            {
                // With no times or no positive prepareTime, entry is closed and the time label
                // keeps its old text.
                CanEnter = false;
            }
            //中
            else if ((currentTime >= beginTime) && (yongZheData.beginTimeList.Count == 2) && (yongZheData.beginTimeList[1] >= currentTime) && (currentTime >= yongZheData.beginTimeList[0]))
            {
                // With exactly two times and now between them, the whole span counts as running,
                // and this check comes before the preparation check. It shows the time left to
                // nextTime and keeps entry closed.
                m_Lbl_ActivityLeftTime.text = Global.GetColorStringForNGUIText("677880", Localization.Get("STR_SHENGYUSHIJIAN") + UIHelper.FormatSecs(nextTime - currentTime, "-") + "[-]");
                CanEnter = false;
            }

            else if ((currentTime >= beginTime) && (yongZheData.prepareTime + beginTime >= currentTime))
            {
                // Entry is open from beginTime until prepareTime seconds later. For example,
                // beginTime 72000 and prepareTime 300 at 72100 show 200 seconds.
                m_Lbl_ActivityLeftTime.text = Global.GetColorStringForNGUIText("677880", Localization.Get("STR_RUCHANG_TIME") + "[3eb431]" + UIHelper.FormatSecs(beginTime + yongZheData.prepareTime - currentTime, "-") + "[-]");
                CanEnter = true;
            }
            else if (nextTime >= currentTime)
            {
                // Otherwise it counts down to the next opening with entry closed. If no branch
                // matches, the label and CanEnter keep their last values.
                m_Lbl_ActivityLeftTime.text = Global.GetColorStringForNGUIText("677880", (Localization.Get("STR_OPEN_TIME"))) + "[878787]" + UIHelper.FormatSecs(nextTime - currentTime, string.Empty) + "[-]";
                CanEnter = false;
            }

            // Rechecked every half second.
            yield return new WaitForSeconds(0.5f);
        }
    }
    #endregion

    #region 点击事件处理
    void OnClickAboutEvent(GameObject go)
    {
        m_HelpPart.SetActive(true);
    }
    void OnClickSubmitEvent(GameObject go)
    {
        // Entries are checked before time, so a player with none left gets that hint even during
        // the entry window.
        if (yongZheData.MaxEnterNum - yongZheData.enterCount <= 0)
        {
            Super.HintMainText(Localization.Get("STR_NINJINRIDEJINRU4337"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        if (!CanEnter)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANSHIJIANDUANXUE5190"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        //进入血色堡垒地图
        if (yongZheData.mapCode != -1)
        {
            // mapCode is the ID of the row chosen in LoadStaticInfo. It stays -1 when no row
            // matched, and then the click does nothing.
            GameInstance.Game.SpriteEnterFuBen(yongZheData.mapCode, true);
        }
    }
    void OnClickCloseEvent(GameObject go)
    {
        m_HelpPart.SetActive(false);
    }
    #endregion

    #region 处理服务器请求
    //请求进入副本
    void SpriteEnterFuBen(int fuBenID)
    {
        // Returns without sending when not in game, when a map change is pending, or when there is
        // no network.
        if (!Global.Data.PlayGame)
            return;

        if (PlayZone.OnPreChangeMap())
            return;

        if (GameUIFrameLogic.GetInstance().Net == null)
            return;

        // The command text is the session's role ID and fuBenID joined by a colon.
        string strcmd = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(), fuBenID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ENTERFUBEN, strcmd);
    }

    // 血色堡垒界面数据返回
    public void HandleYongZheInfo(string nSelfScore, int nEnterNum, string strName, string nTopScore)
    {
        // Creates the data if none exists; its config fields then keep their -1 defaults.
        if (yongZheData == null)
        {
            yongZheData = new YongZheData();
        }
        // int.Parse throws on non-numeric text. A negative top score is stored as 0.
        int topScore = int.Parse(nTopScore);
        yongZheData.enterCount = nEnterNum;
        yongZheData.selfPoint = int.Parse(nSelfScore);
        yongZheData.topRoleName = strName;
        yongZheData.topScore = topScore >= 0 ? topScore : 0;

        RefreshDynamicUI();
    }
    #endregion
    // 血色堡垒数据
    public class YongZheData
    {
        /// <summary>
        /// Config rows from ConfigVO. The -1 defaults below mark values that no row or reply has
        /// set.
        /// </summary>
        public DictionaryView<int, BloodCastleInfoVO> staticDataDir;                          // 血色配置数据字典集
        public ListView<BloodCastleInfoVO> staticDataList;

        /// <summary>
        /// Seconds since midnight for each daily opening, parsed from the chosen row's BeginTime.
        /// Null when no row matched.
        /// </summary>
        public List<int> beginTimeList;    // 开启时间
        public int prepareTime = -1;     // 备战时间
        public int minLevel = -1;          // 最小等级
        public int maxLevel = -1;          // 最大等级
        public int minZhuanSheng = -1;     // 最小转生
        public int maxZhuanSheng = -1;     // 最大转生
        public int zhanLi = -1;         // 要求战力
        public int MaxEnterNum = -1;     // 最大进入次数
        public int mapCode = -1;         // 副本地图编号
        /// <summary>
        /// -1 until the first server reply.
        /// </summary>
        public int enterCount = -1;         // 已进入次数
        public int selfPoint = -1;      // 自己击杀怪物数量
        public int topScore = -1;       // 拥有最高击破率玩家的击杀数量
        public string AwardGoodsList;       // 战胜怪物奖励的道具
        public string topRoleName;      // 拥有最高击杀数量的玩家名字
    }

    #region
    /// <summary>
    /// Copies into yongZheData the first config row whose level-and-rebirth range holds the player.
    /// If the player's level is below row 0's MinLevel, row 0 is used instead.
    /// </summary>
    void LoadStaticInfo()
    {
        //初始化数据
        if (yongZheData == null)
        {
            yongZheData = new YongZheData();
        }

        yongZheData.staticDataDir = ConfigVO<BloodCastleInfoVO>.Instance.GetData();
        yongZheData.staticDataList = ConfigVO<BloodCastleInfoVO>.Instance.GetDataList();

        int minLevel1 = yongZheData.staticDataList[0].MinLevel;
        for (int i = 0; i < yongZheData.staticDataList.Count; i++)
        {
            BloodCastleInfoVO vo = yongZheData.staticDataList[i];
            int minLevel = vo.MinLevel;
            int maxLevel = vo.MaxLevel;
            int minZhuanSheng = vo.MinChangeLife;
            int maxZhuanSheng = vo.MaxChangeLife;

            // Level and rebirth count folded into one number. For example, level 80 with rebirth 2
            // gives 280, inside a row of levels 50 to 99 at rebirth 2, which spans 250 to 299.
            int myLvZs = Global.Data.roleData.Level + Global.Data.roleData.ChangeLifeCount * 100;
            int limitMinLvZs = minLevel + minZhuanSheng * 100;
            int limitMaxLvZs = maxLevel + maxZhuanSheng * 100;
            // && binds tighter than ||. A player whose raw level is below row 0's MinLevel
            // therefore matches the first row checked, row 0.
            if (myLvZs >= limitMinLvZs && myLvZs <= limitMaxLvZs || myLvZs < minLevel1)
            {
                string beginTime = vo.BeginTime;
                // VIP bonus list, split on commas and indexed by VIPLevel, so it needs an entry
                // for each VIP level in use.
                string[] sArray = ConfigSystemParam.GetSystemParamByName("VIPEnterDaimonSquareCountAddValue", true).Split(',');

                yongZheData.beginTimeList = UIHelper.ParserTimeArrayString2(beginTime);
                yongZheData.prepareTime = vo.PrepareTime;
                yongZheData.minLevel = minLevel;
                yongZheData.maxLevel = maxLevel;
                yongZheData.minZhuanSheng = minZhuanSheng;
                yongZheData.maxZhuanSheng = maxZhuanSheng;
                // The entry limit is the row's MaxEnter plus the VIP bonus. For example, 2 plus 1
                // gives 3.
                yongZheData.MaxEnterNum = vo.MaxEnter + Convert.ToInt32(sArray[Global.Data.roleData.VIPLevel]);
                yongZheData.zhanLi = vo.ZhanLi;
                yongZheData.AwardGoodsList = vo.Award;
                yongZheData.mapCode = vo.ID;
                // Stops at the first match. If no row matches, every field keeps its default.
                break;
            }
        }
    }
    #endregion
}
