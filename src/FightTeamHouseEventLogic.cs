/*
 * Drives the FightTeamHouse window. It loads the prefab, binds widgets and click handlers, and
 * asks the server for the BangHui detail and the first page of ShiJian events. RefreshZhanMengInfo
 * stores the detail reply in MyBangHuiDetailData, the shared state that later handlers read and
 * some write back (ShareStatus, BHBulletin, PlateformGroup). Event rows pass from
 * DisplayEventList, or from the local Add methods, through AddZhanMengEvent into m_EventTable,
 * filtered by the toggle values held in eventSuit. QQ and Weixin group binding is a chain of Msdk
 * calls whose callbacks update PlateformGroup, report it to the server and re-render through
 * ProcessPlateformGroup, while Update ticks the fuli and FenHong countdowns once a second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using Msdk;
using LitJson;

/// <summary>
/// The class is not partial, so the widget lookups (GetLabel, GetTMButton, GetGameObject and the
/// rest), SendMessage, RegisterObserver and the open/close lifecycle used below come from SelroRel
/// or its bases.
/// </summary>
public class FightTeamHouseEventLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the dividend state, the answer to raising a building (level:cost) and the guild's
    /// details reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The whole payload is deserialized into BangHuiDetailData. If the result is null,
        // RefreshZhanMengInfo only shows a hint and keeps the previous detail.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERYBANGHUIDETAIL, e => RefreshZhanMengInfo(DataHelperEx.BytesToObject<BangHuiDetailData>(e.bytesData, 0, e.bytesData.Length)));
        // fields[0] is the new FenHong status, the same integer the FenHong button sends as the
        // second part of its "roleID:status" request.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ZHANMENG_UPDATE_FENHONG_STATUS, e => RefreshFengHongState(Global.SafeConvertToInt32(e.fields[0])));
        // fields[0] is passed on as the new level, where a negative value is an error code, and
        // fields[1] as the money spent; NotifyBuildingLevelUpSucess decides what to do with them.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ZHANMENGBUILDUPLEVEL, e => NotifyBuildingLevelUpSucess(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1])));
    }

    /// <summary>
    /// Upper bound on the bulletin length. It is the input's characterLimit, the base of the
    /// remaining-count label and the limit checked again before submission.
    /// </summary>
    public const int MaxSwearWords = 80;

    /// <summary>
    /// Assigned in OnUILoadFinish and set back to null in Close, so other code sees it non-null
    /// only while the window's UI is loaded.
    /// </summary>
    public static FightTeamHouseEventLogic Instance = null;

    //战盟宣誓相关
    protected const string n_SendBtn = "SendBtn";
    /// <summary>
    /// These constants are child object names passed to the Get* lookups in GetComponent and
    /// InitializeComponent. Renaming a node in the prefab requires changing the matching constant,
    /// or the lookup returns nothing for it.
    /// </summary>
    protected const string n_CancelSwearBtn = "CancelSwearBtn";
    protected const string n_CloseSwearBtn = "CloseSwearBtn";
    protected const string n_SwearLeftNum = "SwearLeftNum";
    protected const string n_TextInPut = "TextInPut";

    //微信创建
    protected const string n_CreateWXBtn = "CreateWXBtn";
    protected const string n_CloseWeiXinBg = "CloseWeiXinBg";
    protected const string n_LeftNum = "LeftNum";
    protected const string n_WeiXinInput = "WeiXinInput";

    protected const string ZhanMengHome = "ZhanMengHome";
    protected const string LeftSprite = "LeftSprite";
    protected const string WangZheZhanChang = "WangZheZhanChang";
    protected const string zhanmengpaimai = "zhanmengpaimai";
    protected const string Store = "Store";

    //基本
    protected const string name = "name";
    protected const string level = "level";

    
    protected const string Left = "Left";
    protected const string Center = "Center";
    protected const string Right = "Right";
    protected const string TeamSword = "TeamSword";

    private const string CreateWeiXin = "CreateWeiXin";
    private const string ZhanMengFuLiTiShi = "ZhanMengFuLiTiShi";
    private const string FenHongLeftTimeLabel = "FenHongLeftTimeLabel";
    private const string ZhanMengFenHongTiShi = "ZhanMengFenHongTiShi";
    private const string ZhanMengRedBagTiShi = "ZhanMengRedBagTiShi";
    private const string FenHongIconBtn = "FenHongIconBtn";
    private const string RedBagIconBtn = "RedBagIconBtn";

    protected const string ChengJiuToggle = "ChengJiuToggle";
    protected const string QiangHuaToggle = "QiangHuaToggle";
    protected const string BaoShiToggle = "BaoShiToggle";
    protected const string JuanXianToggle = "JuanXianToggle";
    protected const string PetToggle = "PetToggle";
    protected const string InfoItem = "InfoItem";
    protected const string EventTable = "EventTable";

    private const string OtherRole = "OtherRole";
    private const string ShowRoleAttributeBtn = "ShowRoleAttributeBtn";
    private const string SiLiangBtn = "SiLiangBtn";
    private const string ZuDuiBtn = "ZuDuiBtn";
    private const string AddFriendBtn = "AddFriendBtn";
    private const string OtherRoleClose = "OtherRoleClose";

    protected const string TimeLabel = "TimeLabel";

    
    protected const string EditGongGaoBtn = "EditGongGaoBtn";
    protected const string GongGao_Input = "GongGao_Input";
    protected const string MengZhu = "MengZhu";
    protected const string ID = "ID";
    protected const string ZhanMengMember = "ZhanMengMember";
    protected const string MemberCount = "MemberCount";
    protected const string MemberCoin = "MemberCoin";
    protected const string WeekCoin = "WeekCoin";
    protected const string WeiHuCoin = "WeiHuCoin";
    protected const string LevelUpCost = "LevelUpCost";
    protected const string WeChat = "WeChat";
    protected const string MemberHelperBtn = "MemberHelperBtn";
    protected const string LevelUpBtn = "LevelUpBtn";
    protected const string CreateBtn = "CreateBtn";
    protected const string EnemyDetailBtn = "EnemyDetailBtn";

    private const string HelpPanel = "HelpPanel";
    private const string HelpLb = "HelpLb";
    private const string Collider = "Collider";
    private const string EnemyTeam = "EnemyTeam";
    private const string FenHongLabel = "FenHongLabel";
    private const string FenHongBtn = "FenHongBtn";

    protected TMButton m_SendBtn;
    protected TMButton m_CancelSwearBtn;
    protected TMButton m_CloseSwearBtn;
    protected UILabel m_SwearLeftNum;
    protected UIInput m_TextInPut;

    protected TMButton m_CreateWXBtn;
    protected UISprite m_CloseWeiXinBg;
    protected UILabel m_LeftNum;
    protected UIInput m_WeiXinInput;


    protected TMButton m_ZhanMengHome;
    protected UISprite m_LeftSprite;
    protected UISprite m_WangZheZhanChang;
    protected UISprite m_zhanmengpaimai;
    protected UISprite m_Store;

    protected UILabel m_name;
    protected UILabel m_level;

    protected GameObject m_Left;
    protected GameObject m_Center;
    protected GameObject m_Right;
    protected GameObject m_TeamSword;
    protected GameObject m_CreateWeiXin;
    private GameObject m_ZhanMengFuLiTiShi;

    protected UIToggle m_ChengJiuToggle;
    protected UIToggle m_QiangHuaToggle;
    protected UIToggle m_BaoShiToggle;
    protected UIToggle m_JuanXianToggle;
    protected UIToggle m_PetToggle;
    protected GameObject m_InfoItem;
    protected UITable m_EventTable;

    private GameObject m_OtherRole;
    private TMButton m_ShowRoleAttributeBtn;
    private TMButton m_SiLiangBtn;
    private TMButton m_ZuDuiBtn;
    private TMButton m_AddFriendBtn;
    private GameObject m_OtherRoleClose;

    private UILabel m_TimeLabel;
    private UILabel m_FenHongLeftTimeLabel;
    private GameObject m_ZhanMengFenHongTiShi;
    private GameObject m_ZhanMengRedBagTiShi;
    private TMButton m_FenHongIconBtn;
    private TMButton m_RedBagIconBtn;

    private GameObject m_HelpPanel;
    private UILabel m_HelpLb;
    private TMButton m_Collider;

    protected TMButton m_CreateBtn;
    private TMButton m_EnemyDetailBtn;
    private UILabel m_FenHongLabel;
    private TMButton m_FenHongBtn;

    /// <summary>
    /// RoleID, ShowName and teamID describe the player whose popup (m_OtherRole) is open; -1 and an
    /// empty string mean no one. ShowRoleInfo fills the first two, ClickBtnFun reads them, and
    /// closing the popup clears all three.
    /// </summary>
    int RoleID    = -1;
    string ShowName  = string.Empty;
    int teamID    = -1;
    /// <summary>
    /// Holds the EventToggleType values whose toggles are on. GetComponent seeds all five, SetEvent
    /// adds or removes one per toggle change, and AddZhanMengEvent drops a mapped event type whose
    /// toggle value is missing here.
    /// </summary>
    List<int> eventSuit = new List<int>();
    /// <summary>
    /// Maps a BangHuiShiJianType to the toggle that filters it. PetLevelUp and GemForged share
    /// BaoShi, and PetGetNew and PetInstensify share JingLing. Event types not listed here pass
    /// every filter.
    /// </summary>
    DictionaryView<int, int> eventTypeDict = new DictionaryView<int, int>() { { (int)BangHuiShiJianType.NewTitle, (int)EventToggleType.ChengJiu },
                                                                                    {(int)BangHuiShiJianType.ItemIntensify,(int)EventToggleType.QiangHua},
                                                                                    {(int)BangHuiShiJianType.PetLevelUp,(int)EventToggleType.BaoShi},
                                                                                    {(int)BangHuiShiJianType.GemForged,(int)EventToggleType.BaoShi},
                                                                                    {(int)BangHuiShiJianType.Donated,(int)EventToggleType.JuanXian}, 
                                                                                    {(int)BangHuiShiJianType.PetGetNew,(int)EventToggleType.JingLing},
                                                                                    {(int)BangHuiShiJianType.PetInstensify,(int)EventToggleType.JingLing}};

    /// <summary>
    /// Links each created event row to the event data it shows; only the first assignment for a row
    /// object is kept.
    /// </summary>
    DictionaryView<GameObject, BangHuiShiJianData> obj2Data = new DictionaryView<GameObject, BangHuiShiJianData>();

    /// <summary>
    /// Seconds left until the FenHong can be collected. -1 means no countdown is running, and
    /// UpdateFenHongLeft then returns at once.
    /// </summary>
    long mFenHongLeftTime = -1;

    protected GameObject m_EditGongGaoBtn;
    protected GameObject m_GongGao_Input;
    protected GameObject m_MengZhu;
    protected GameObject m_ID;
    protected GameObject m_ZhanMengMember;
    protected GameObject m_MemberCount;
    protected GameObject m_MemberCoin;
    protected GameObject m_WeekCoin;
    protected GameObject m_WeiHuCoin;
    protected GameObject m_LevelUpCost;
    protected GameObject m_WeChat;
    protected GameObject m_MemberHelperBtn;
    protected GameObject m_LevelUpBtn;

    private GameObject m_EnemyTeam;

    /// <summary>
    /// BangHuiShenJiVO records keyed by ID. LoadStaticInfo rebuilds it on each Open.
    /// </summary>
    DictionaryView<int, BangHuiShenJiVO> DicBH;

    /// <summary>
    /// The last detail received from the server. It is null until RefreshZhanMengInfo runs, and
    /// handlers that check it return early or do nothing while it is null.
    /// </summary>
    Server.Data.BangHuiDetailData MyBangHuiDetailData = null;

    BangHuiShiJianQueryList mBangHuiShiJianQueryList = null;
    /// <summary>
    /// The event page last passed to DisplayEventList. RefreshEventItem redraws from it when a
    /// filter toggle changes.
    /// </summary>
    List<BangHuiShiJianData> zhanMengEventList = null;

    /// <summary>
    /// Seconds accumulated by Update. Each time the total passes 1, the per-second refresh runs and
    /// 1 is subtracted, so the leftover fraction carries into the next second.
    /// </summary>
    float m_TimeDelta = 0f;
    /// <summary>
    /// Set from PlatSDKMgr.MsdkPlatform at the start of InitializeComponent, before GetComponent
    /// uses it to choose which Msdk events to subscribe. Close unsubscribes by the same value, so
    /// it must not change while the window is open.
    /// </summary>
    Msdk.ePlatform sdkType;
    /// <summary>
    /// The event page to request. It is set to 0 before each request and advanced in
    /// DisplayEventList when a page arrives.
    /// </summary>
    int CurrentPage;
    UILabel m_LeftTimeLable;

    /// <summary>
    /// The date on which ProcessFuliLingQuTime last saw a day change. Only its Day of month is
    /// compared.
    /// </summary>
    DateTime mFuliDate = Global.GetCorrectDateTime();

    /// <summary>
    /// Date text (yyyy-MM-dd) of the last header row added to m_EventTable. A new header is added
    /// only when an event's date differs from it.
    /// </summary>
    string TimeStr = string.Empty;
    private GameObject m_FuliLingQuEffect;

    /// <summary>
    /// Fills a new DicBH from BangHuiShenJiVO.GetAllData, keyed by each record's ID. Because a new
    /// dictionary replaces the old one, repeated Open calls do not mix in stale entries.
    /// </summary>
    private void LoadStaticInfo()
    {
        DicBH = new DictionaryView<int, BangHuiShenJiVO>();
        ListView<BangHuiShenJiVO> listBHVo = BangHuiShenJiVO.GetAllData();
        int ID = 0;
        BangHuiShenJiVO data = null;

        for (int i = 0; i < listBHVo.Count; i++)
        {
            data = listBHVo[i];
            ID = data.ID;
            DicBH.Add(ID, data);
        }
    }

    /// <summary>
    /// 重置福利
    /// </summary>
    public void ResetFuli()
    {
        // A DailyFuliState of 0 makes the fuli sprite click show the cannot-claim hint. On the
        // next tick, ProcessFuliLingQuTime then shows the countdown instead of the claim effect.
        if (MyBangHuiDetailData != null)
        {
            MyBangHuiDetailData.DailyFuliState = 0;
        }
    }

    /// <summary>
    /// True when the local player is in the bound QQ or Weixin group. The query and join callbacks
    /// set it, RefreshZhanMengInfo and a successful QQ unbind clear it, and ProcessPlateformGroup
    /// reads it for members who are not the leader.
    /// </summary>
    bool isJoinGroupRet = false;
    /// <summary>
    /// Binds the widgets and handlers once per load and is called from InitializeComponent, which
    /// must set sdkType first. Lookups are scoped: filter toggles, event table and player popup
    /// under m_Left, info rows under m_Right, and the two input panels under m_CreateWeiXin and
    /// m_TeamSword.
    /// </summary>
    private void GetComponent()
    {
        m_ZhanMengHome      = GetTMButton(ZhanMengHome);
        m_LeftSprite        = GetSprite(LeftSprite);

        m_WangZheZhanChang  = GetSprite(WangZheZhanChang);
        m_zhanmengpaimai    = GetSprite(zhanmengpaimai);
        // This method only ever clears the shared IS_ENABLE flag when the BaiTan function is
        // closed; it never sets it. The auction entry's visibility then follows that flag.
        if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.BaiTan, false, false) == false)
        {
            FightTeamAuctionLogic.IS_ENABLE = false;
        }
        m_zhanmengpaimai.gameObject.SetActive(FightTeamAuctionLogic.IS_ENABLE);
        m_Store             = GetSprite(Store);

        m_name              = GetLabel(name);
        m_level             = GetLabel(level);

        m_Left              = GetGameObject(Left);
        m_Center            = GetGameObject(Center);
        m_Right             = GetGameObject(Right);
        m_CreateWeiXin      = GetGameObject(CreateWeiXin);
        m_TeamSword         = GetGameObject(TeamSword);
        m_FenHongIconBtn    = GetTMButton(FenHongIconBtn);
        m_RedBagIconBtn     = GetTMButton(RedBagIconBtn);
        m_FenHongLeftTimeLabel = GetLabel(FenHongLeftTimeLabel);
        m_ZhanMengFenHongTiShi = GetGameObject(ZhanMengFenHongTiShi);
        m_ZhanMengRedBagTiShi = GetGameObject(ZhanMengRedBagTiShi);
        m_ChengJiuToggle    = GetToggle(ChengJiuToggle, m_Left);
        m_QiangHuaToggle    = GetToggle(QiangHuaToggle, m_Left);
        m_BaoShiToggle      = GetToggle(BaoShiToggle, m_Left);
        m_JuanXianToggle    = GetToggle(JuanXianToggle, m_Left);
        m_PetToggle         = GetToggle(PetToggle, m_Left);
        m_InfoItem          = GetGameObject(InfoItem, m_Left);
        m_EventTable        = GetTable(EventTable, m_Left);
        m_OtherRole         = GetGameObject(OtherRole, m_Left);
        m_OtherRoleClose    = GetGameObject(OtherRoleClose, m_Left);

        m_TimeLabel         = GetLabel(TimeLabel, m_Left);

        
        //创建微信 相关UI
        m_CreateWXBtn       = GetTMButton(n_CreateWXBtn, m_CreateWeiXin);
        m_LeftNum           = GetLabel(n_LeftNum, m_CreateWeiXin);
        m_WeiXinInput       = GetUIInput(n_WeiXinInput, m_CreateWeiXin);
        m_CloseWeiXinBg     = GetSprite(n_CloseWeiXinBg, m_CreateWeiXin);

        m_SendBtn           = GetTMButton(n_SendBtn, m_TeamSword);
        m_CancelSwearBtn    = GetTMButton(n_CancelSwearBtn, m_TeamSword);
        m_CloseSwearBtn     = GetTMButton(n_CloseSwearBtn, m_TeamSword);
        m_SwearLeftNum      = GetLabel(n_SwearLeftNum, m_TeamSword);
        m_TextInPut         = GetUIInput(n_TextInPut, m_TeamSword);
        if (m_TextInPut != null)
        {
            // Caps the bulletin label at five lines. onValidateLineCount, set further down,
            // applies the same limit to typed text.
            m_TextInPut.label.maxLineCount = 5;
        }


        m_CreateWXBtn.MouseLeftButtonUp = new ButtonUpEventHandler(OnCreateWXBtnClick);
        m_SendBtn.MouseLeftButtonUp = new ButtonUpEventHandler(OnSendBtnClick);
        m_CancelSwearBtn.MouseLeftButtonUp = new ButtonUpEventHandler(OnCancelSwearBtnClick);
        m_CloseSwearBtn.MouseLeftButtonUp = new ButtonUpEventHandler(OnCloseSwearBtnClick);

        // Closing the popup also clears the stored target, so a later button press cannot act on
        // the previous player.
        UIEventListener.Get(m_OtherRoleClose).onClick = delegate(GameObject s)
        {
            m_OtherRole.SetActive(false);
            RoleID = -1;
            ShowName = string.Empty;
            teamID = -1;
        };

        // All five filter toggles start on, matching the five values added to eventSuit below, so
        // every mapped event type is shown at first.
        if (m_ChengJiuToggle != null)
        {
            m_ChengJiuToggle.value = true;
        }

        if (m_QiangHuaToggle != null)
        {
            m_QiangHuaToggle.value = true;
        }

        if (m_BaoShiToggle != null)
        {
            m_BaoShiToggle.value = true;
        }

        if (m_JuanXianToggle != null)
        {
            m_JuanXianToggle.value = true;
        }

        if (m_PetToggle != null)
        {
            m_PetToggle.value = true;
        }

        // The values 0 to 4 equal the EventToggleType members ChengJiu through JingLing.
        eventSuit.Add(0);
        eventSuit.Add(1);
        eventSuit.Add(2);
        eventSuit.Add(3);
        eventSuit.Add(4);

        m_ShowRoleAttributeBtn  = GetTMButton(ShowRoleAttributeBtn, m_Left);
        m_SiLiangBtn            = GetTMButton(SiLiangBtn, m_Left);
        m_ZuDuiBtn              = GetTMButton(ZuDuiBtn, m_Left);
        m_AddFriendBtn          = GetTMButton(AddFriendBtn, m_Left);

        // Each popup button calls ClickBtnFun with a MyRightButtonType. Only ZuDui passes state 2,
        // which lets the invite go through even when teamID is not positive.
        m_ShowRoleAttributeBtn.MouseLeftButtonUp = (s) => { ClickBtnFun((int)MyRightButtonType.LookAttributs, 0); };
        m_SiLiangBtn.MouseLeftButtonUp = (s) => { ClickBtnFun((int)MyRightButtonType.PrivateChat, 0); };
        m_ZuDuiBtn.MouseLeftButtonUp = (s) => { ClickBtnFun((int)MyRightButtonType.InviteTeam, 2); };
        m_AddFriendBtn.MouseLeftButtonUp = (s) =>
        {
            // Adding a friend requires the FriendSystem function to be open. Otherwise only a hint
            // is shown, ClickBtnFun is not reached and the popup stays open.
            if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.FriendSystem, false, false))
            {
                ClickBtnFun((int)MyRightButtonType.AddFriend, 0);
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_NINDEHAOYOUGONGNENG3269"), 0, MainHintLogic.HintIconType.Goods);
            }
        };

        // The onChange delegates are added after the initial values are set, so the start-up
        // assignments above do not call SetEvent.
        if (m_ChengJiuToggle != null)
        {
            EventDelegate.Add(m_ChengJiuToggle.onChange,    delegate { SetEvent(m_ChengJiuToggle, EventToggleType.ChengJiu); });
        }

        if (m_QiangHuaToggle != null)
        {
            EventDelegate.Add(m_QiangHuaToggle.onChange,    delegate { SetEvent(m_QiangHuaToggle, EventToggleType.QiangHua); });
        }

        if (m_BaoShiToggle != null)
        {
            EventDelegate.Add(m_BaoShiToggle.onChange,      delegate { SetEvent(m_BaoShiToggle, EventToggleType.BaoShi); });
        }

        if (m_JuanXianToggle != null)
        {
            EventDelegate.Add(m_JuanXianToggle.onChange,    delegate { SetEvent(m_JuanXianToggle, EventToggleType.JuanXian); });
        }

        if (m_PetToggle != null)
        {
            EventDelegate.Add(m_PetToggle.onChange,         delegate { SetEvent(m_PetToggle, EventToggleType.JingLing); });
        }

        m_GongGao_Input     = GetGameObject(GongGao_Input, m_Right);
        m_EditGongGaoBtn    = GetGameObject(EditGongGaoBtn, m_Right);

        m_MengZhu           = GetGameObject(MengZhu, m_Right);
        m_ID                = GetGameObject(ID, m_Right);
        m_ZhanMengMember    = GetGameObject(ZhanMengMember, m_Right);
        m_MemberCount       = GetGameObject(MemberCount, m_Right);
        m_MemberCoin        = GetGameObject(MemberCoin, m_Right);
        m_WeekCoin          = GetGameObject(WeekCoin, m_Right);
        m_WeiHuCoin         = GetGameObject(WeiHuCoin, m_Right);
        m_LevelUpCost       = GetGameObject(LevelUpCost, m_Right);
        m_WeChat            = GetGameObject(WeChat, m_Right);
        m_MemberHelperBtn   = GetGameObject(MemberHelperBtn, m_Right);
        m_LevelUpBtn        = GetGameObject(LevelUpBtn, m_Right);
        m_EnemyTeam         = GetGameObject(EnemyTeam, m_Right);
        m_HelpPanel         = GetGameObject(HelpPanel, m_Right);
        m_HelpLb            = GetLabel(HelpLb, m_Right);

        // m_Collider covers the help panel, and any tap on it hides the panel again.
        m_Collider          = GetTMButton(Collider, m_Right);
        m_CreateBtn         = GetTMButton(CreateBtn, m_Right);
        m_EnemyDetailBtn    = GetTMButton(EnemyDetailBtn, m_Right);

        m_FenHongLabel      = GetLabel(FenHongLabel, m_Right);
        m_FenHongBtn        = GetTMButton(FenHongBtn, m_Right);

        m_Collider.MouseLeftButtonUp = (s) => { m_HelpPanel.SetActive(false); };

        if (m_TextInPut != null)
        {
            m_TextInPut.characterLimit = MaxSwearWords;
            // Rejects text with more than five lines. Text with four newlines splits into five
            // parts and passes; a fifth newline gives six parts and fails.
            m_TextInPut.onValidateLineCount = delegate(string str) { 
                var strs = str.Split('\n');
                return strs.Length <= 5; 
            };
            EventDelegate.Add(m_TextInPut.onChange, delegate
            {
                // Shows the remaining characters, clamped at 0. With 75 typed the label shows 5,
                // and with 80 or more it shows 0.
                int leftNum = (MaxSwearWords - m_TextInPut.value.Length);
                leftNum = leftNum <= 0 ? 0 : leftNum;
                m_SwearLeftNum.text = leftNum.ToString();
            });
        }


        // Only the leader, or a member whose ZhiWu from GetBangHuiZhiWuByRoleID is 2, can open the
        // edit panel, which is prefilled with the current BHBulletin. RefreshZhanMengInfo applies
        // the same test to enable the button's collider.
        UIEventListener.Get(m_EditGongGaoBtn).onClick = delegate(GameObject s)
        {
            if (MyBangHuiDetailData != null)
            {
                if (Global.IsBangHuiLeader(Global.Data.roleData, MyBangHuiDetailData)
                    || Global.GetBangHuiZhiWuByRoleID(Global.Data.roleData, MyBangHuiDetailData) == 2)
                {
                    m_TeamSword.SetActive(true);
                    if (m_TextInPut != null)
                    {
                        m_TextInPut.value = MyBangHuiDetailData.BHBulletin;
                    }
                }
            }
        };

        // Send starts the submission through OnSubmitGongGaoInput and hides the panel at once,
        // before the asynchronous word filter answers. A rejection therefore appears as a hint
        // after the panel is already closed.
        m_SendBtn.MouseLeftButtonUp         = delegate(GameObject obj) { OnSubmitGongGaoInput(); m_TeamSword.SetActive(false); };
        m_CancelSwearBtn.MouseLeftButtonUp  = delegate(GameObject obj) { m_TeamSword.SetActive(false); };
        m_CloseSwearBtn.MouseLeftButtonUp   = delegate(GameObject obj) { m_TeamSword.SetActive(false); };

        UIEventListener.Get(m_MemberHelperBtn).onClick = delegate(GameObject s)
        {
            m_HelpPanel.SetActive(true);
            m_HelpLb.text = Localization.Get("STR_ZHANMENGGUANYUANKESHE5824");
        };

        // Only the role whose RoleID equals BZRoleID may request the upgrade. The request carries
        // the player's Faction and the next level, so QiLevel 3 asks for level 4. The reply comes
        // back through the CMD_SPR_ZHANMENGBUILDUPLEVEL observer.
        UIEventListener.Get(m_LevelUpBtn).onClick = delegate(GameObject s)
        {
            if (MyBangHuiDetailData == null)
            {
                return;
            }
            if (MyBangHuiDetailData.BZRoleID != Global.Data.roleData.RoleID)
            {
                Super.HintMainText(Localization.Get("STR_NINDANGQIANMEIYOUZHAN5825"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            GameInstance.Game.SpriteZhanMengBuildLevelUpCmd(Global.Data.roleData.Faction, MyBangHuiDetailData.QiLevel + 1);
        };

        if (m_WeiXinInput != null)
        {
            EventDelegate.Add(m_WeiXinInput.onChange, delegate
            {
                // Shows the typed length over a fixed 6; for example, four characters display as
                // 4/6.
                m_LeftNum.text = string.Format("{0}/{1}", m_WeiXinInput.value.Length, 6);
            }
            );
        }

        // Weixin and QQ use different create and join callbacks, and only QQ has an unbind
        // callback here. The query callback below is subscribed on every platform, and Close
        // removes the same set.
        if (sdkType == ePlatform.ePlatform_Weixin)
        {
            MsdkEvent.Instance.CreateWXGroupEvent += new CreateWXGroupDelegate(OnCreateWXGroupNotify);
            MsdkEvent.Instance.JoinWXGroupEvent += new JoinWXGroupDelegate(OnWXGroupInfoNotify);
        }
        else if (sdkType == ePlatform.ePlatform_QQ)
        {
            MsdkEvent.Instance.OnCreateGroupV2Event += new OnCreateGroupV2Delegate(OnBindGroupEventNotify);
            MsdkEvent.Instance.UnbindGroupV2Event += new OnUnbindGroupV2Delegate(OnUnbindGroupEventNotify);
            MsdkEvent.Instance.OnJoinGroupV2Event += new OnJoinGroupV2Delegate(OnJoinQQGroupEventNotify);
        }

        MsdkEvent.Instance.QueryGroupEvent += new QueryGroupDelegate(OnQueryGroupInfoNotify);

        m_CreateBtn.MouseLeftButtonUp = new ButtonUpEventHandler(CreateBtnEvent);

        UIEventListener.Get(m_CloseWeiXinBg.gameObject).onClick = delegate(GameObject obj)
        {
            m_CreateWeiXin.SetActive(false);
        };

        m_EnemyDetailBtn.MouseLeftButtonUp = delegate(GameObject obj)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FightTeamListUI, true, false, true, true);
        };

        // When Context.IsTaiWan is set, the enemy row moves into the WeChat row's position and the
        // WeChat row is hidden.
        if (Context.IsTaiWan)
        {
            m_EnemyTeam.gameObject.transform.localPosition = m_WeChat.gameObject.transform.localPosition;
            m_WeChat.gameObject.SetActive(false);
        }
    }

    private void OnSendBtnClick(GameObject go)
    {
 
    }

    private void OnCancelSwearBtnClick(GameObject go)
    {

    }

    private void OnCloseSwearBtnClick(GameObject go)
    {

    }

    /// <summary>
    /// 刷新分红状态
    /// </summary>
    public void RefreshFengHongState(int status)
    {
        // Applies the server's answer to a FenHong switch. It updates the local status, adds a
        // FenHongStateChange row in the local player's name dated now, and re-renders through
        // InitFenHongState. Nothing happens before the detail has arrived.
        if (MyBangHuiDetailData != null)
        {
            MyBangHuiDetailData.ShareStatus = status;
            // Mended: the switch's look and labels read NormalFenHong, which the answer left as it was.
            MyBangHuiDetailData.NormalFenHong = status == (int)FenHong_Status.Normal;

            BangHuiShiJianData shiJianData = new BangHuiShiJianData();
            shiJianData.IntVal1 = Global.Data.roleData.RoleID;
            shiJianData.StrVal1 = Global.Data.roleData.RoleName;
            shiJianData.IntVal2 = status;
            shiJianData.Type = (int)BangHuiShiJianType.FenHongStateChange;
            shiJianData.Time = DateTime.Now;
            AddZhanMengEvent(shiJianData);
            this.m_EventTable.Reposition();

            InitFenHongState();
        }
    }

    /// <summary>
    /// 刷新分红显示
    /// </summary>
    public void RefreshFenHong()
    {
        // Clearing ShareMoneyNum makes InitFenHongState leave the collectable state. While FenHong
        // is normal, this restarts the countdown to Saturday 20:00.
        if (MyBangHuiDetailData != null)
        {
            MyBangHuiDetailData.ShareMoneyNum = 0;
            InitFenHongState();
        }
    }

    /// <summary>
    /// Renders the FenHong controls from MyBangHuiDetailData. Players with BHZhiWu 1 or 2 get a
    /// switch button, the others a read-only label, and both share the right-side icon with its
    /// countdown. It runs after each detail refresh and status change, so its handlers are written
    /// to tolerate repeated calls.
    /// </summary>
    private void InitFenHongState()
    {
        if (MyBangHuiDetailData != null)
        {
            bool isManager = (Global.Data.roleData.BHZhiWu == 1 || Global.Data.roleData.BHZhiWu == 2);
            m_FenHongBtn.gameObject.SetActive(isManager);
            m_FenHongLabel.gameObject.SetActive(!isManager);
            if (isManager)
            {
                //能操作分红
                if (MyBangHuiDetailData.NormalFenHong)
                {
                    m_FenHongBtn.SetButtonBackgroundSprite("ZhanMeng_ZanTing", string.Empty, string.Empty, string.Empty);
                }
                else
                {
                    m_FenHongBtn.SetButtonBackgroundSprite("ZhanMeng_KaiQi", string.Empty, string.Empty, string.Empty);
                }

                // The switch handler is attached only once, so repeated InitFenHongState calls do
                // not stack requests. It reads MyBangHuiDetailData when clicked rather than
                // capturing the current values.
                if (m_FenHongBtn.MouseLeftButtonUp == null)
                {
                    m_FenHongBtn.MouseLeftButtonUp = delegate(GameObject obj)
                    {
                        if (MyBangHuiDetailData != null)
                        {
                            // Asks for the opposite of the current ShareStatus: Normal becomes
                            // Disable, and any other status becomes Normal. The result arrives
                            // through RefreshFengHongState, and ShowNetWaiting covers the wait.
                            FenHong_Status switchStatus = (MyBangHuiDetailData.ShareStatus == (int)FenHong_Status.Normal) ? FenHong_Status.Disable : FenHong_Status.Normal;
                            SendMessage(TCPGameServerCmds.CMD_SPR_ZHANMENG_UPDATE_FENHONG_STATUS, string.Format("{0}:{1}", Global.Data.roleData.RoleID, (int)switchStatus));
                            Super.ShowNetWaiting();
                        }
                    };
                }
            }
            else
            {
                //不能操作分红
                if (MyBangHuiDetailData.NormalFenHong)
                {
                    m_FenHongLabel.text = Localization.Get("STR_ZHENGCHANGFENHONG5826");
                }
                else
                {
                    m_FenHongLabel.text = Localization.Get("STR_ZANTINGFENHONG5827");
                }
            }

            //右侧ICON
            if (MyBangHuiDetailData.NormalFenHong)
            {
                m_FenHongIconBtn.Label.text = Localization.Get("STR_JIJINFENHONG5828");
                if(!m_FenHongLeftTimeLabel.gameObject.activeSelf)
                {
                    m_FenHongLeftTimeLabel.gameObject.SetActive(true);
                }
            }
            else
            {
                m_FenHongIconBtn.Label.text = Localization.Get("STR_ZANTINGFENHONG5829");
                if (m_FenHongLeftTimeLabel.gameObject.activeSelf)
                {
                    m_FenHongLeftTimeLabel.gameObject.SetActive(false);
                }
                // Setting -1 stops UpdateFenHongLeft from counting while FenHong is paused.
                mFenHongLeftTime = -1;
            }

            // Money waiting to be collected takes precedence over the countdown. Otherwise, while
            // FenHong is normal, the countdown starts from the seconds to the next Saturday 20:00,
            // and UpdateFenHongLeft shows it at once.
            if (MyBangHuiDetailData.ShareMoneyNum > 0)
            {
                //可以领取
                m_FenHongLeftTimeLabel.text = Localization.Get("STR_KELINGQU5830");
                mFenHongLeftTime = -1;
            }
            else if(MyBangHuiDetailData.NormalFenHong)
            {
                mFenHongLeftTime = GetFenFongTimeLeftTime();
                UpdateFenHongLeft();
            }

            // The red bag entry is blocked with a hint when the configured NeedLv is above the
            // player's level; a missing config or a NeedLv of 0 skips that check. A forbidden
            // ZhanMengRedPacket function also shows a hint instead of opening the window.
            m_RedBagIconBtn.MouseLeftButtonUp = delegate(GameObject obj)
            {
                RedBagVO vo = ConfigVO<RedBagVO>.Instance.GetData((int)RedBagFuncType.ZhanMengReward);
                if (vo != null && vo.NeedLv > 0)
                {
                    if (Global.Data.roleData.Level < vo.NeedLv)
                    {
                        Super.HintMainText(string.Format(Localization.Get("STR_DENGJIDADAOJIKE253"), vo.NeedLv), 0, MainHintLogic.HintIconType.Goods);
                        return;
                    }
                }

                if (!Global.IsForbidFun((int)TMForbidFunID.ZhanMengRedPacket,true))
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_RedBagUI, true, true, true, true, RedBagFuncType.ZhanMengReward);
                }                
                else
                {
                    Super.HintMainText(Localization.Get("STR_HONGBAOGONGNENGZANWEI194"), 0, MainHintLogic.HintIconType.Goods);
                }
            };

            // Collection is refused while FenHong is paused or the countdown is still above 0. At
            // 0 or -1, the award panel opens with ShareMoneyNum.
            m_FenHongIconBtn.MouseLeftButtonUp = delegate(GameObject obj)
            {
                if (!MyBangHuiDetailData.NormalFenHong)
                {
                    Super.HintMainText(Localization.Get("STR_ZHANMENGZANSHIFENHONG5831"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }

                if (mFenHongLeftTime > 0)
                {
                    Super.HintMainText(Localization.Get("STR_WEIDAOLINGQUSHIJIAN5832"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }

                TMUITool.UI(E_UIWindows_Type.E_UIWindows_AwardPanelUI, true, false, true, true);
                if (AwardPanelUILogic.Instance != null)
                {
                    AwardPanelUILogic.Instance.ShowFenHongPanel(MyBangHuiDetailData.ShareMoneyNum);
                }
            };

            // With Context.IsTaiWan set, the red bag icon is hidden after its handler is attached.
            if (Context.IsTaiWan)
            {
                m_RedBagIconBtn.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called from Update once a second and once when the countdown starts, and each call subtracts
    /// one second. From 2 the label shows one second; from 1 it reaches 0 and shows the collectable
    /// text; the next call moves it to -1, after which calls return at once.
    /// </summary>
    private void UpdateFenHongLeft()
    {
        if(mFenHongLeftTime < 0)
        {
            return;
        }
        mFenHongLeftTime--;
        if(mFenHongLeftTime > 0)
        {
            m_FenHongLeftTimeLabel.text = UIHelper.FormatSecsWithColor1(mFenHongLeftTime);
        }
        else
        {
            if(MyBangHuiDetailData != null && MyBangHuiDetailData.NormalFenHong)
            {
                m_FenHongLeftTimeLabel.text = Localization.Get("STR_KELINGQU5830");
            }
        }
    }

    /// <summary>
    /// Returns whole seconds from Global.GetCorrectDateTime to the next Saturday at 20:00. On other
    /// days, DayOfWeek runs from Sunday 0 to Friday 5, so Wednesday adds 3 days and Sunday adds 6.
    /// On Saturday before 20:00 the target is today, and after 20:00 it is one week later, so
    /// Saturday 19:00 gives 3600.
    /// </summary>
    private long GetFenFongTimeLeftTime()
    {
        var curTime = Global.GetCorrectDateTime();

        var targetTime = new DateTime();
        if (curTime.DayOfWeek == DayOfWeek.Saturday)
        {
            targetTime = new DateTime(curTime.Year, curTime.Month, curTime.Day, 20, 0, 0);
            if (curTime.Ticks > targetTime.Ticks)
            {
                targetTime = targetTime.AddDays(7);
            }
        }
        else
        {
            targetTime = curTime.AddDays(6 - (int)curTime.DayOfWeek);
            targetTime = new DateTime(targetTime.Year, targetTime.Month, targetTime.Day, 20, 0, 0);
        }

        // The tick difference is divided down to seconds, and any remainder below a second is
        // dropped by integer division.
        var timeLeft = targetTime.Ticks - curTime.Ticks;
        timeLeft /= TimeSpan.TicksPerSecond;
        return timeLeft;
    }

    /// <summary>
    /// One button serves create, join and unbind. The action depends on sdkType, on whether
    /// PlateformGroup is empty and on whether the player is BZRoleID. With no group stored only the
    /// leader acts; with a group stored, the leader unbinds and others join.
    /// </summary>
    private void CreateBtnEvent(GameObject go)
    {
        if (MyBangHuiDetailData != null)
        {
            if (sdkType == ePlatform.ePlatform_QQ)
            {
                if (string.IsNullOrEmpty(MyBangHuiDetailData.PlateformGroup))
                {
                    if (Global.Data.RoleID == MyBangHuiDetailData.BZRoleID)
                    {
                        MUDebug.Log("开始绑定QQ群");
                        string key = MyBangHuiDetailData.BHID.ToString();
                        if (MUDebug.IsOpenDebug)
                        {
                            MUDebug.Log("the key is " + key + ":" + MyBangHuiDetailData.BHName + ":" + Global.Data.ServerData.LastServer.nServerID + ":" + Global.Data.RoleID);
                        }
                        // Creates the QQ group binding, with the BHID as key and the last server's
                        // ID as the zone arguments. The answer arrives in OnBindGroupEventNotify.
                        Msdk.WGPlatform.Instance.WGCreateQQGroupV2(key, MyBangHuiDetailData.BHName, Global.Data.ServerData.LastServer.nServerID.ToString(), Global.Data.RoleID.ToString(), Global.Data.ServerData.LastServer.nServerID.ToString());
                    }
                }
                else
                {
                    // PlateformGroup holds a GroupRet serialized as JSON, written by
                    // OnQueryGroupInfoNotify or SendBindQQWXMsg.
                    GroupRet ret = JsonMapper.ToObject<GroupRet>(MyBangHuiDetailData.PlateformGroup);
                    if (Global.Data.RoleID != MyBangHuiDetailData.BZRoleID)
                    {
                        MUDebug.Log("加入qq群");
                        //加入qq群
                        if (ret != null)
                        {
                            MUDebug.Log("加入qq群号码" + ret.mQQGroupInfo.unionid);
                            // The join uses the unionid from the stored binding, and
                            // OnJoinQQGroupEventNotify handles the answer.
                            Msdk.WGPlatform.Instance.WGJoinQQGroupV2(MyBangHuiDetailData.BHID.ToString(), Global.Data.ServerData.LastServer.nServerID.ToString(), ret.mQQGroupInfo.unionid, Global.Data.RoleID.ToString(), Global.Data.ServerData.LastServer.nServerID.ToString());
                        }
                    }
                    else
                    {
                        MUDebug.Log("解除qq群");
                        if (ret != null)
                        {
                            MUDebug.Log("ios 解除qq群1 group id" + ret.mQQGroupInfo.groupOpenid + " : unionid  " + ret.mQQGroupInfo.unionid);
                            GameGuild _guild = new GameGuild();
                            _guild.guildId = MyBangHuiDetailData.BHID.ToString();
                            _guild.guildName = MyBangHuiDetailData.BHName;
                            _guild.zoneId = Global.Data.ServerData.LastServer.nServerID.ToString();
                            // The unbind answer comes back to OnUnbindGroupEventNotify, which
                            // clears PlateformGroup and reports the change to the server.
                            Msdk.WGPlatform.Instance.WGUnbindQQGroupV2(_guild);
                        }
                    }
                }
            }
            else if (sdkType == ePlatform.ePlatform_Weixin)
            {
                if (string.IsNullOrEmpty(MyBangHuiDetailData.PlateformGroup))
                {
                    if (MyBangHuiDetailData.BZRoleID == Global.Data.RoleID)
                    {
                        // The leader first types a group name in the m_CreateWeiXin panel, and
                        // OnCreateWXBtnClick performs the create.
                        m_CreateWeiXin.SetActive(true);
                    }
                }
                else
                {
                    GroupRet ret = JsonMapper.ToObject<GroupRet>(MyBangHuiDetailData.PlateformGroup);
                    string key = GetWXBHKey();
                    if (string.IsNullOrEmpty(key))
                    {
                        return;
                    }
                    if (MyBangHuiDetailData.BZRoleID != Global.Data.RoleID)
                    {
                        MUDebug.Log("加入微信群");

                        // The join answer arrives in OnWXGroupInfoNotify.
                        Msdk.WGPlatform.Instance.WGJoinWXGroup(key, string.Empty);
                    }
                    else
                    {
                        MUDebug.Log("解除微信绑定");

                        // Weixin unbinding goes through an HTTP call. Only a reply whose ret field
                        // is "0" clears PlateformGroup, sends the empty value to the server and
                        // re-renders; any other outcome only logs.
                        TencentPluginMgr.UnbindWeixinGroup(key,
                            delegate(WWW retdata)
                            {
                                if (retdata != null && string.IsNullOrEmpty(retdata.error))
                                {
                                    Hashtable v = (Hashtable)MUJson.jsonDecode(retdata.text);
                                    if (v != null)
                                    {
                                        if (v["ret"].ToString() == "0")
                                        {
                                            MUDebug.Log("微信解绑成功!!!");
                                            MyBangHuiDetailData.PlateformGroup = string.Empty;
                                            Server.Data.BangHuiPlatformPacket BHplatformpacket = new Server.Data.BangHuiPlatformPacket();
                                            BHplatformpacket.BHid = MyBangHuiDetailData.BHID;
                                            BHplatformpacket.groupRet = string.Empty;
                                            byte[] data = DataHelperEx.ObjectToBytes(BHplatformpacket);
                                            SendMessage(TCPGameServerCmds.CMD_SPR_NTF_TSS_PLATFORMGROUP, data);
                                            Super.HintMainText(Localization.Get("STR_WEIXINJIECHUBANGDING5833"), 0, MainHintLogic.HintIconType.Goods);
                                            ProcessPlateformGroup();
                                        }
                                        else
                                        {
                                            MUDebug.Log("解绑失败!!! msg=" + v["msg"].ToString());
                                        }
                                    }
                                }
                                else
                                {
                                    MUDebug.Log("解绑微信群失败");
                                }
                            }
                        );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Renders the group row (m_WeChat) and m_CreateBtn from PlateformGroup, sdkType, leadership
    /// and isJoinGroupRet. Child 0 of m_WeChat is the title label and child 1 the value label. It
    /// changes no stored state, so it is called again after each change to those inputs.
    /// </summary>
    private void ProcessPlateformGroup()
    {
        if (MyBangHuiDetailData != null)
        {
            MUDebug.Log("战盟绑定的信息是" + MyBangHuiDetailData.PlateformGroup);
        }
        else
        {
            MUDebug.Log("战盟绑定的信息是NULL");
            return;
        }

        if (sdkType == ePlatform.ePlatform_QQ)
        {
            MUDebug.LogError("qq平台");
            m_WeChat.SetActive(true);
            m_WeChat.transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("STR_QUNLIAO5834");
            var label = m_WeChat.transform.GetChild(1).GetComponent<UILabel>();

            if (string.IsNullOrEmpty(MyBangHuiDetailData.PlateformGroup))
            {
                label.text = Localization.Get("STR_WEIBANGDING5835");
                if (Global.Data.RoleID == MyBangHuiDetailData.BZRoleID)
                {
                    MUDebug.LogError("盟主可绑定 ");
                    m_CreateBtn.Label.text = Localization.Get("STR_CHUANGJIAN1216");
                    m_CreateBtn.gameObject.SetActive(true);
                }
                else
                {
                    MUDebug.LogWarning("成员没有绑定权限");
                    m_CreateBtn.gameObject.SetActive(false);
                }
            }
            else
            {
                // Both platforms keep the group name in mQQGroupInfo.groupName; the Weixin query
                // callback writes it there as well.
                GroupRet ret = JsonMapper.ToObject<GroupRet>(MyBangHuiDetailData.PlateformGroup);
                label.text = ret.mQQGroupInfo.groupName;
                MUDebug.Log("the mQQGroupInfo is " + ret.mQQGroupInfo.groupName);

                MUDebug.Log("已创建qq平台");
                if (Global.Data.RoleID != MyBangHuiDetailData.BZRoleID)
                {
                    MUDebug.Log("成员加入");
                    //玩家加入
                    if (isJoinGroupRet)
                    {
                        //已加入
                        MUDebug.Log("成员已加入");
                        label.text = ret.mQQGroupInfo.groupName + Localization.Get("STR_YIJIARU5837");
                        m_CreateBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        //没有加入
                        MUDebug.Log("成员未加入");
                        m_CreateBtn.Label.text = Localization.Get("STR_JIARU4563");
                        m_CreateBtn.gameObject.SetActive(true);
                    }
                }
                else
                {
                    //已绑定
                    MUDebug.Log("盟主解除");
                    m_CreateBtn.Label.text = Localization.Get("STR_JIECHU5838");
                    m_CreateBtn.gameObject.SetActive(true);
                }
            }
        }
        else if (sdkType == ePlatform.ePlatform_Weixin)
        {
            m_WeChat.SetActive(true);
            m_WeChat.transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("STR_WEIXINQUNLIAO1213");
            var label = m_WeChat.transform.GetChild(1).GetComponent<UILabel>();
            MUDebug.Log("微信平台");
            if (string.IsNullOrEmpty(MyBangHuiDetailData.PlateformGroup))
            {
                label.text = Localization.Get("STR_RoleManager_NoCreateRole");
                if (Global.Data.RoleID == MyBangHuiDetailData.BZRoleID)
                {
                    MUDebug.Log("盟主未创建微信");
                    m_CreateBtn.gameObject.SetActive(true);
                    m_CreateBtn.Label.text = Localization.Get("STR_CHUANGJIAN1216");
                }
                else
                {
                    MUDebug.Log("成员不能加微信");
                    m_CreateBtn.gameObject.SetActive(false);
                }
            }
            else
            {
                GroupRet ret = JsonMapper.ToObject<GroupRet>(MyBangHuiDetailData.PlateformGroup);
                label.text = ret.mQQGroupInfo.groupName;
                MUDebug.Log("the weiXinName is " + ret.mQQGroupInfo.groupName);

                if (Global.Data.RoleID == MyBangHuiDetailData.BZRoleID)
                {
                    MUDebug.Log("盟主已创建微信");
                    m_CreateBtn.Label.text = Localization.Get("STR_JIECHU5838");
                    // The leader's unbind button is shown only when the FightTeamCanDismissWeChat
                    // parameter is -1.
                    int CanDismissWeChat = ConfigSystemParam.GetSystemParamIntNumByName("FightTeamCanDismissWeChat");
                    m_CreateBtn.gameObject.SetActive(CanDismissWeChat == -1);
                }
                else
                {
                    MUDebug.Log("盟主已创建微信,请加入");

                    if (isJoinGroupRet)
                    {
                        MUDebug.Log("成员已加入");
                        m_CreateBtn.gameObject.SetActive(false);
                        label.text = ret.mQQGroupInfo.groupName + Localization.Get("STR_YIJIARU5837");
                    }
                    else
                    {
                        MUDebug.Log("成员未加入");
                        m_CreateBtn.gameObject.SetActive(true);
                        m_CreateBtn.Label.text = Localization.Get("STR_JIARU4563");

                    }
                }
                    

            }
        }
        else
        {
            m_WeChat.SetActive(false);
        }


        // Any value of FightTeamShowSocialPlatform other than -1 hides the row and the button,
        // overriding every branch above.
        int HideSocialPlatform = ConfigSystemParam.GetSystemParamIntNumByName("FightTeamShowSocialPlatform");
        if (HideSocialPlatform != -1)
        {
            m_WeChat.SetActive(false);
            m_CreateBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds the Weixin group key as the digit 9 followed by the last server's ID and the BHID, so
    /// server 25 with BHID 1234 gives "9251234". If that text does not parse as a long, the
    /// fallback is BHID*100 plus the server ID, here 123425. Without the detail or server data it
    /// returns an empty string, which callers treat as a failure.
    /// </summary>
    private string GetWXBHKey()
    {
        if (MyBangHuiDetailData == null)
        {
            return string.Empty;
        }

        int SeverID = 13;
        if (Global.Data.ServerData != null && Global.Data.ServerData.LastServer != null)
        {
            SeverID = Global.Data.ServerData.LastServer.nServerID;
        }
        else
        {
            return string.Empty;
        }
        
        string key = string.Format("9{0}{1}", SeverID, MyBangHuiDetailData.BHID);
        long parsedKey = -1;
        if (!long.TryParse(key, out parsedKey))
        {
            key = ((long)(MyBangHuiDetailData.BHID * 100 + SeverID)).ToString();
        }

        if (MUDebug.IsOpenDebug)
        {
            MUDebug.Log("the key is " + key + " : " + SeverID);
        }

        return key;
    }

    /// <summary>
    /// Maps Weixin create and join error codes to localized hints. An unlisted code gets the
    /// generic failure text with the code appended, so 7 gives that text followed by 7, and the
    /// code is logged.
    /// </summary>
    private string GetCreateWXErrorStr(int errorcode)
    {
        string errMsg = string.Empty;
        switch (errorcode)
        {
            case -10000:
                errMsg = Localization.Get("STR_YOUXIMEIYOUKAITONG5840");
                break;
            case -10001:
                errMsg = Localization.Get("STR_YOUXIMEIYOUZAIYOU5841");
                break;
            case -10002:
                errMsg = Localization.Get("STR_CANSHUCUOWUQINGLIAN5842");
                break;
            case -10005:
                errMsg = Localization.Get("STR_BUYAOZHONGFUJIANQUN5843");
                break;
            case -10006:
                errMsg = Localization.Get("STR_HUANYIGEYONGHUJIAN5844");
                break;
            case -10007:
                errMsg = Localization.Get("STR_GAIQUNBUCUNZAIQING5845");
                break;
            case -10008:
                errMsg = Localization.Get("STR_WEIXINQUNYITIANZHI5846");
                break;
            case -10009:
                errMsg = Localization.Get("STR_YONGHUBUZAIQUNLI5847");
                break;
            case -10010:
                errMsg = Localization.Get("STR_YIGEYONGHUYOUXI5848");
                break;
            case 2014:
                errMsg = Localization.Get("STR_JINTIANYIJINGCHUANGJIAN18");
                break;
            case 2015:
                errMsg = Localization.Get("STR_JIAQUNSHULIANGCHAOGUO19");
                break;
            case 2009:
                errMsg = Localization.Get("STR_MEIYOUJIANQUNQUANXIAN20");
                break;
            case 2011:
                errMsg = Localization.Get("STR_WEIXINQUNYICUNZAI21");
                break;
            case 2013:
                errMsg = Localization.Get("STR_QUNBUCUNZAI22");
                break;
            case 2010:
                errMsg = Localization.Get("STR_CANSHUJIANCHACUOWU23");
                break;
            case -20001:
                errMsg = Localization.Get("STR_HUANYIGEYONGHUJIAN5849");
                break;
            case -1:
                errMsg = Localization.Get("STR_ZHONGSHIYICIRUOSHI5839");
                break;
            default:
                errMsg = Localization.Get("STR_CAOZUOSHIBAIQINGLIAN5850") + errorcode;
                MUDebug.Log("the errorcode is " + errorcode);
                break;
        }
        return errMsg;
    }

    /// <summary>
    /// Maps QQ group error codes to localized hints. As with the Weixin table, an unlisted code
    /// gets the generic failure text with the code appended and is logged.
    /// </summary>
    private string GetQQErrorStr(int errorCode)
    {
        string errMsg = string.Empty;
        switch (errorCode)
        {
            case 221001:
                errMsg = Localization.Get("STR_ZHANMENGYIYOUBANGDING5851");
                break;
            case 221002:
                errMsg = Localization.Get("STR_WEIBANGDINGQUNQINGXIAN5852");
                break;
            case 221003:
                errMsg = Localization.Get("STR_BANGDINGQUNCUOWUQING5853");
                break;
            case 221005:
                errMsg = Localization.Get("STR_DANGQIANYONGHUBUSHI5854");
                break;
            case 221009:
                errMsg = Localization.Get("STR_JIANCHAWANJIASHIFOU5855");
                break;
            case 221010:
                errMsg = Localization.Get("STR_DADAOQUNCHUANGJIANSHANG5856");
                break;
            case 221011:
                errMsg = Localization.Get("STR_CHUANGJIANQUNPINLVGUO5857");
                break;
            case 221012:
                errMsg = Localization.Get("STR_QUNBEISHANCHULIAOQING5858");
                break;
            case 221018:
                errMsg = Localization.Get("STR_BANGDINGQUNGUOYUPIN5859");
                break;
            case 221019:
                errMsg = Localization.Get("STR_GAIQUNYIJINGBANGDING5860");
                break;
            case 221020:
                errMsg = Localization.Get("STR_QUNSHISHOUFEIQUNQING5861");
                break;
            case -182003:
                errMsg = Localization.Get("STR_CHUANGJIANQUNSHIBAI5862");
                break;
            case -182004:
                errMsg = Localization.Get("STR_CHAXUNQUNSHIBAI5863");
                break;
            case -182006:
                errMsg = Localization.Get("STR_JIAQUNSHIBAI5864");
                break;
            case -120000:
                errMsg = Localization.Get("STR_DENGLUZHUANGTAIXIAOYAN5865");
                break;
            default:
                errMsg = Localization.Get("STR_CAOZUOSHIBAIQINGLIAN5850") + errorCode;
                MUDebug.Log("the qq errorcode is " + errorCode);
                break;
        }
        return errMsg;
    }

    /// <summary>
    /// Requires a group name that is not blank; empty or whitespace-only input shows a hint and
    /// keeps the panel open. The name is also copied to the static mWXGroupName, which
    /// OnQueryGroupInfoNotify falls back to when the input is empty. The SDK answer arrives in
    /// OnCreateWXGroupNotify.
    /// </summary>
    private void OnCreateWXBtnClick(GameObject go)
    {
        if (MyBangHuiDetailData == null)
        {
            return;
        }
        if (m_WeiXinInput.value.Trim().Length == 0)
        {
            Super.HintMainText(Localization.Get("STR_WEIXINQUNMINGCHENGBU5866"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        MUDebug.Log(string.Format("创建微信群 bhid={0} 群名称={1}", MyBangHuiDetailData.BHID, m_WeiXinInput.value));
        m_CreateWeiXin.SetActive(false);

        string key = GetWXBHKey();
        if (string.IsNullOrEmpty(key))
        {
            Super.HintMainText(Localization.Get("STR_SHUJUCUOWUBANGDING5867"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        mWXGroupName = m_WeiXinInput.value;
        Msdk.WGPlatform.Instance.WGCreateWXGroup(key, m_WeiXinInput.value, Global.Data.roleData.RoleName);
    }

    #region mdsk 处理微信返回
    /// <summary>
    /// A flag of 0 means success. The group details are then fetched with WGQueryWXGroupInfo and
    /// handled by OnQueryGroupInfoNotify, which stores and reports them; other flags only show the
    /// mapped error.
    /// </summary>
    private void OnCreateWXGroupNotify(GroupRet ret)
    {
        MUDebug.Log("创建微信群返回成" + ret.ToString());

        if (ret.flag == 0)
        {
            MUDebug.Log("查询创建微信信息");

            string key = GetWXBHKey();
            if (string.IsNullOrEmpty(key))
            {
                Super.HintMainText(Localization.Get("STR_SHUJUCUOWUBANGDING5868"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            Msdk.WGPlatform.Instance.WGQueryWXGroupInfo(key, Global.Data.UserID);
            MUDebug.Log("更新返回消息");
        }
        else
        {
            int errorCode = ret.errorCode;
            string errMsg = GetCreateWXErrorStr(errorCode);
            if (!string.IsNullOrEmpty(errMsg))
            {
                Super.HintMainText(errMsg, 0, MainHintLogic.HintIconType.Goods);
            }

        }
    }

    /// <summary>
    /// Handles group queries on both platforms and ignores answers with a non-zero flag. On QQ the
    /// leader stores the JSON of ret and sends it to the server on each answer, and relation "1",
    /// "2" or "3" counts as joined. On Weixin the leader sets the group name and skips the send
    /// when the JSON equals what is stored, while members count as joined when their UserID is in
    /// the openId list.
    /// </summary>
    private void OnQueryGroupInfoNotify(Msdk.GroupRet ret)
    {
        MUDebug.Log(ret);
        MUDebug.Log("查询消息返回成功");

        if (ret.flag == 0)
        {
            // An answer without memberNum on Weixin, or without relation on QQ, clears the joined
            // state and stops before anything is stored or re-rendered.
            if (!CheckGroupRetValid(ret))
            {
                MUDebug.LogError("查询消息无效");
                isJoinGroupRet = false;
                return;
            }

            if (sdkType == ePlatform.ePlatform_QQ)
            {
                if (Global.Data.RoleID == MyBangHuiDetailData.BZRoleID)
                {
                    string jsonRet = JsonMapper.ToJson(ret);
                    MyBangHuiDetailData.PlateformGroup = jsonRet;
                    Server.Data.BangHuiPlatformPacket BHplatformpacket = new Server.Data.BangHuiPlatformPacket();
                    BHplatformpacket.BHid = MyBangHuiDetailData.BHID;
                    BHplatformpacket.groupRet = MyBangHuiDetailData.PlateformGroup;
                    byte[] data = DataHelperEx.ObjectToBytes(BHplatformpacket);
                    SendMessage(TCPGameServerCmds.CMD_SPR_NTF_TSS_PLATFORMGROUP, data);
                    MUDebug.Log("绑定QQ消息成功发送");
                }
                string relationStr = ret.mQQGroupInfo.relation;
                if (relationStr == "1" || relationStr == "2" || relationStr == "3")
                {
                    isJoinGroupRet = true;
                }
                else
                {
                    isJoinGroupRet = false;
                }
            }
            else if (sdkType == ePlatform.ePlatform_Weixin)
            {
                if (Global.Data.RoleID == MyBangHuiDetailData.BZRoleID)
                {
                    var label = m_WeChat.transform.GetChild(1).GetComponent<UILabel>();
                    label.text = m_WeiXinInput.value;
                    if (!string.IsNullOrEmpty(m_WeiXinInput.value))
                    {
                        ret.mQQGroupInfo.groupName = m_WeiXinInput.value;
                    }
                    else
                    {
                        ret.mQQGroupInfo.groupName = mWXGroupName;
                    }
                    string jsonRet = JsonMapper.ToJson(ret);
                    if (MUDebug.IsOpenDebug)
                    {
                        MUDebug.Log("the ret msg is " + ret);
                        MUDebug.Log("the MyBangHuiDetailData.PlateformGroup " + MyBangHuiDetailData.PlateformGroup);
                    }
                    
                    // Skips re-sending when the same group is already stored, for example when a
                    // later query returns unchanged data.
                    if (MyBangHuiDetailData.PlateformGroup == jsonRet && jsonRet != null)
                        return;
                    MyBangHuiDetailData.PlateformGroup = jsonRet;
                    Server.Data.BangHuiPlatformPacket BHplatformpacket = new Server.Data.BangHuiPlatformPacket();
                    BHplatformpacket.BHid = MyBangHuiDetailData.BHID;
                    BHplatformpacket.groupRet = MyBangHuiDetailData.PlateformGroup;
                    byte[] data = DataHelperEx.ObjectToBytes(BHplatformpacket);
                    SendMessage(TCPGameServerCmds.CMD_SPR_NTF_TSS_PLATFORMGROUP, data);
                    Super.HintMainText(Localization.Get("STR_YIJINGCHENGGONGCHUANGJIAN5869"), 0, MainHintLogic.HintIconType.Goods);
                    MUDebug.Log("发送创建微信群消息");
                }
                else
                {
                    if (ret._mWXGroupInfo._openIdList.Contains(Global.Data.UserID))
                    {
                        isJoinGroupRet = true;
                    }
                    else
                    {
                        isJoinGroupRet = false;
                    }
                }
            }
            ProcessPlateformGroup();
            MUDebug.Log("绑定QQ/微信查询刷新成功");
        }
    }

    /// <summary>
    /// Handles the Weixin join result. Success hides the button, marks the player joined and
    /// re-renders; errors use the Weixin error table.
    /// </summary>
    private void OnWXGroupInfoNotify(GroupRet ret)
    {
        MUDebug.Log("加入微信的消息返回" + ret);
        if (ret.flag == 0)
        {
            m_CreateBtn.gameObject.SetActive(false);
            Super.HintMainText(Localization.Get("STR_YIJINGCHENGGONGJIARU5870"), 0, MainHintLogic.HintIconType.Goods);
            isJoinGroupRet = true;
            ProcessPlateformGroup();
            MUDebug.Log("成功更新显示");
        }
        else
        {
            int errorCode = ret.errorCode;
            string errMsg = GetCreateWXErrorStr(errorCode);
            if (!string.IsNullOrEmpty(errMsg))
            {
                Super.HintMainText(errMsg, 0, MainHintLogic.HintIconType.Goods);
            }
        }
    }

    /// <summary>
    /// A null answer fails. On platforms other than Weixin and QQ, any non-null answer passes.
    /// </summary>
    private bool CheckGroupRetValid(GroupRet ret)
    {
        if (ret == null)
            return false;

        if (sdkType == ePlatform.ePlatform_Weixin)
        {
            if (string.IsNullOrEmpty(ret.mWXGroupInfo.memberNum))
            {
                return false;
            }
        }
        else if (sdkType == ePlatform.ePlatform_QQ)
        {
            if (string.IsNullOrEmpty(ret.mQQGroupInfo.relation))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Handles the HTTP answer to QueryBindQQGroupWithHttp. It goes on only with no transport
    /// error, ret "0" and a data object whose gc, group_name, group_key and group_openid are all
    /// non-empty. These fill a new GroupRet's mQQGroupInfo, which SendBindQQWXMsg stores and
    /// reports before the row is re-rendered; any other answer leaves PlateformGroup unchanged.
    /// </summary>
    private void BindQueryCallBackWithHttp(WWW retdata)
    {
        if (retdata != null && string.IsNullOrEmpty(retdata.error))
        {
            if (MUDebug.IsOpenDebug)
            {
                MUDebug.Log("QueryBindQQGroupWithHttp" + retdata.error);
            }
            if (MUDebug.IsOpenDebug)
            {
                MUDebug.Log("查询绑群信息" + retdata.text);
            }
            Hashtable v = (Hashtable)MUJson.jsonDecode(retdata.text);
            if (v != null)
            {
                if (v["ret"].ToString() == "0")
                {
                    if (v.Contains("data"))
                    {
                        Hashtable _data = (Hashtable)v["data"];
                        string _unionid = (string)_data["gc"];
                        string _groupName = (string)_data["group_name"];
                        string _groupKey = (string)_data["group_key"];
                        string _groupOpenId = (string)_data["group_openid"];
                        if (string.IsNullOrEmpty(_unionid) || string.IsNullOrEmpty(_groupName) || string.IsNullOrEmpty(_groupKey) || string.IsNullOrEmpty(_groupOpenId))
                        {
                            if (MUDebug.IsOpenDebug)
                            {
                                MUDebug.Log("Http查询消息为空" + _unionid + ":" + _groupName + ":" + _groupKey + ":" + _groupOpenId);
                            }
                            return;
                        }
                        GroupRet ret = new GroupRet();
                        ret.mQQGroupInfo.unionid = _unionid;
                        ret.mQQGroupInfo.groupKey = _groupKey;
                        ret.mQQGroupInfo.groupOpenid = _groupOpenId;
                        ret.mQQGroupInfo.groupName = _groupName;
                        MUDebug.Log("the GroupInfo is " + ret.ToString());
                        string jsonRet = JsonMapper.ToJson(ret);
                        SendBindQQWXMsg(jsonRet);
                        ProcessPlateformGroup();
                        MUDebug.Log("查询成功并且发送消息刷新界面");
                    }
                }
                else
                {
                    MUDebug.Log("查询失败");
                }
            }
        }
    }

    /// <summary>
    /// After a successful join request, it queries the group again by the stored unionid so
    /// OnQueryGroupInfoNotify can update isJoinGroupRet. The success hint appears even when no
    /// group data is stored.
    /// </summary>
    private void OnJoinQQGroupEventNotify(GroupRet ret)
    {
        MUDebug.Log("加入qq群返回" + ret);
        if (ret.flag == 0)
        {
            Super.HintMainText(Localization.Get("STR_YIJINGCHENGGONGFASONG24"), 0, MainHintLogic.HintIconType.Goods);

            if (MyBangHuiDetailData != null)
            {
                GroupRet savedata = JsonMapper.ToObject<GroupRet>(MyBangHuiDetailData.PlateformGroup);
                if (savedata != null)
                {
                    MUDebug.Log("加群后查询信息");
                    Msdk.WGPlatform.Instance.WGQueryQQGroupInfoV2(savedata.mQQGroupInfo.unionid);
                }
            }
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_FASONGJIAQUNQINGQIU25"), 0, MainHintLogic.HintIconType.Goods);
        }
    }

    /// <summary>
    /// On success the binding is not taken from ret. The BHID-keyed HTTP query is sent instead, and
    /// BindQueryCallBackWithHttp stores what it returns. Both hints can appear, the first only when
    /// a non-blank groupKey came back.
    /// </summary>
    private void OnBindGroupEventNotify(GroupRet ret)
    {
        MUDebug.Log("绑定qq群返回" + ret);

        if (ret.flag == 0)
        {
            if (!string.IsNullOrEmpty(ret.mQQGroupInfo.groupKey.Trim()))
            {
                Super.HintMainText(Localization.Get("STR_QUNBANGDINGCHENGGONG5871"), 0, MainHintLogic.HintIconType.Goods);
            }
            Super.HintMainText(Localization.Get("STR_RUOWEISHUAXINCHENGGONG5872"), 0, MainHintLogic.HintIconType.Goods);
            MUDebug.Log("绑定消息成功返回" + ret);
            TencentPluginMgr.QueryBindQQGroupWithHttp(MyBangHuiDetailData.BHID.ToString(), Global.Data.UserID, Global.Data.roleData.ZoneID, BindQueryCallBackWithHttp);
        }
        else
        {
            int errorCode = ret.errorCode;
            string errMsg = GetQQErrorStr(ret.errorCode);
            Super.HintMainText(errMsg, 0, MainHintLogic.HintIconType.Goods);
        }
    }

    /// <summary>
    /// Stores the JSON in PlateformGroup and sends it with the BHID to the server; an empty string
    /// records that no group is bound.
    /// </summary>
    private void SendBindQQWXMsg(string ret)
    {
        MyBangHuiDetailData.PlateformGroup = ret;
        Server.Data.BangHuiPlatformPacket BHplatformpacket = new Server.Data.BangHuiPlatformPacket();
        BHplatformpacket.BHid = MyBangHuiDetailData.BHID;
        BHplatformpacket.groupRet = ret;
        byte[] data = DataHelperEx.ObjectToBytes(BHplatformpacket);
        SendMessage(TCPGameServerCmds.CMD_SPR_NTF_TSS_PLATFORMGROUP, data);
        MUDebug.Log("消息发送成功");
    }

    /// <summary>
    /// Besides success, an error whose desc contains the localized text of
    /// STR_GAIQUNBUCUNZAIHUO5873 is treated as the group already being gone, and the binding is
    /// cleared through SendBindQQWXMsg. Any other error only shows the QQ error text.
    /// </summary>
    private void OnUnbindGroupEventNotify(GroupRet ret)
    {
        MUDebug.Log("解除绑定成功返回" + ret);

        if (ret.flag == 0)
        {
            MyBangHuiDetailData.PlateformGroup = string.Empty;
            Server.Data.BangHuiPlatformPacket BHplatformpacket = new Server.Data.BangHuiPlatformPacket();
            BHplatformpacket.BHid = MyBangHuiDetailData.BHID;
            BHplatformpacket.groupRet = string.Empty;
            byte[] data = DataHelperEx.ObjectToBytes(BHplatformpacket);
            SendMessage(TCPGameServerCmds.CMD_SPR_NTF_TSS_PLATFORMGROUP, data);
            isJoinGroupRet = false;
            ProcessPlateformGroup();
            MUDebug.Log("解除绑定QQ消息成功发送");
        }
        else if (ret.desc.Contains(Localization.Get("STR_GAIQUNBUCUNZAIHUO5873")))
        {
            Super.HintMainText(Localization.Get("STR_GAIQUNBUCUNZAIHUO5873"), 0, MainHintLogic.HintIconType.Goods);
            SendBindQQWXMsg(string.Empty);
            ProcessPlateformGroup();
        }
        else
        {
            int errorCode = ret.errorCode;
            string errMsg = GetQQErrorStr(ret.errorCode);
            Super.HintMainText(errMsg, 0, MainHintLogic.HintIconType.Goods);

        }
    }
    #endregion

    #region 角色详细信息
    /// <summary>
    /// Keeps eventSuit in step with one toggle, adding a value at most once, then redraws the list
    /// from zhanMengEventList.
    /// </summary>
    void SetEvent(UIToggle tog, EventToggleType index)
    {
        if (tog.value)
        {
            if (!eventSuit.Contains((int)index))
            {
                eventSuit.Add((int)index);
            }

        }
        else
        {
            if (eventSuit.Contains((int)index))
            {
                eventSuit.Remove((int)index);
            }
        }
        RefreshEventItem();
    }

    /// <summary>
    /// These values match the ones seeded into eventSuit and the targets in eventTypeDict, so
    /// changing a number requires changing both.
    /// </summary>
    enum EventToggleType
    {
        ChengJiu = 0,
        QiangHua = 1,
        BaoShi = 2,
        JuanXian = 3,
        JingLing = 4,
    }


    /// <summary>
    /// Acts on the player stored by ShowRoleInfo. LookAttributs needs a positive RoleID other than
    /// the local player, with DisableRoleInfo off; PrivateChat needs a non-empty ShowName and
    /// closes this window after opening the chat. The popup is hidden at the end, except when an
    /// invite stops because the target is already in a copy team.
    /// </summary>
    public void ClickBtnFun(int index, int state)
    {
        switch (index)
        {
            case (int)MyRightButtonType.LookAttributs:
                if (!Global.Data.DisableRoleInfo && Global.Data.RoleID != RoleID && (RoleID > 0))
                {
                    GameInstance.Game.SpriteGetOtherAttrib(RoleID);
                }
                break;
            case (int)MyRightButtonType.PrivateChat:
                if (0 < ShowName.Length)
                {
                    if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.HuanYingSiYuan)
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"), 0, MainHintLogic.HintIconType.Goods);
                    }
                    else
                    {
                        PlayZone.GetInstance().ShowPrivateChat(RoleID, ShowName, Global.Data.roleData.ZoneID);
                        TMUITool.UI(UIWinowsType(), false, false, false, true);
                    }
                }
                break;
            case (int)MyRightButtonType.InviteTeam://邀请组队
                // When teamID is not positive, the invite goes through the state 2 branch, which
                // skips the copy-team check.
                if (teamID > 0)
                {
                    if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.KFXuHuanFuBen)
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"), 0, MainHintLogic.HintIconType.Goods);
                    }
                    else
                    {
                        if (TeamUIManager.IsPlayerInCopyTeam(RoleID))
                        {
                            Super.HintMainText(Localization.Get("STR_GAIWANJIAYIJINGZAI3919"), 0, MainHintLogic.HintIconType.Goods);
                            return;
                        }
                        TeamUIManager.RequestInviteRole(RoleID);
                    }
                }
                else if (state == 2)
                {
                    if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.KFXuHuanFuBen)
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"), 0, MainHintLogic.HintIconType.Goods);
                    }
                    else
                    {
                        TeamUIManager.RequestInviteRole(RoleID);
                    }
                }
                break;
            case (int)MyRightButtonType.AddFriend:
                {
                    if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.KFXuHuanFuBen)
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"), 0, MainHintLogic.HintIconType.Goods);
                    }
                    else
                    {
                        GameInstance.Game.SpriteAddFriend(RoleID, ShowName, 0);
                    }
                }
                break;
        }
        m_OtherRole.SetActive(false);
    }

    #endregion

    private void RefreshStaticUI()
    {

    }

    private void Reset()
    {
    }

    /// <summary>
    /// 提交的公告
    /// </summary>
    private void OnSubmitGongGaoInput()
    {
        if (MyBangHuiDetailData == null)
        {
            return;
        }
        // Filtered words are replaced locally first, and the input shows the replaced text. Text
        // longer than MaxSwearWords then stops with a hint before the word filter is called.
        string inputNotice = m_TextInPut.value;
        if (Global.IncludeReplaceFilterFileds(inputNotice))
        {
            inputNotice = Global.ReplaceFilterFileds(inputNotice);
            m_TextInPut.value = inputNotice;
        }
        if (inputNotice.Length > MaxSwearWords)
        {
            Super.HintMainText(Global.GetLang(string.Format(Localization.Get("STR_NINSHURUDEZHANMENG5874"), MaxSwearWords)), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        // The word filter answers asynchronously. A positive ret shows that code and its message,
        // a positive is_dirty rejects the text, and otherwise the returned msg is the text that is
        // cleaned and sent.
        WordsFilterMgr.ExecWordsFilter(inputNotice, delegate(object content, ExecWordsFilterEventArgs result)
        {
            if (result.ret > 0)
            {
                Super.HintMainText(string.Format(Localization.Get("STR_YUGUOLVCIFUWU2426"), result.ret, result.msg), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            else if (result.is_dirty > 0)
            {
                Super.HintMainText(Localization.Get("STR_ZHANMENGGONGGAOBUNENG2559"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            else
            {
                inputNotice = result.msg;
                inputNotice = Global.StringReplaceAll(inputNotice, "'", string.Empty);//GM命令里不允许出现单引号。
                inputNotice = Global.StringReplaceAll(inputNotice, "|", string.Empty);//分割字符
                inputNotice = Global.StringReplaceAll(inputNotice, "$", string.Empty);//分割字符
                inputNotice = Global.StringReplaceAll(inputNotice, ":", string.Empty);//分割字符
                inputNotice = Global.StringReplaceAll(inputNotice, "：", string.Empty);//分割字符
                // After stripping, a:b|c becomes abc. The cleaned text is sent, stored in
                // BHBulletin and shown, so the edit panel reopens with it.
                GameInstance.Game.SpriteUpdateBangHuiBulletinMsg(MyBangHuiDetailData.BHID, inputNotice);
                MyBangHuiDetailData.BHBulletin = inputNotice;
                m_GongGao_Input.GetComponent<UIInput>().value = inputNotice;
            }
        });
    }

    #region 显示数据

    //排序通知
    int SortEvent(BangHuiShiJianData a, BangHuiShiJianData b)
    {
        // Sorts newest first: an earlier a returns 1, so it goes after b. Equal times have no
        // defined order, because List.Sort is not stable.
        if (a.Time < b.Time)
            return 1;
        else if (a.Time > b.Time)
            return -1;
        else
            return 0;
    }

    /// <summary>
    /// Counts from 5 to 30 in steps of 5 have their own text. Any other count, such as 7 or 40,
    /// uses the same text as 30.
    /// </summary>
    string GetLianShaStr(int count)
    {
        string retStr = string.Empty;
        switch (count)
        {
            case 5:
                retStr = string.Format(Localization.Get("STR_ZHENGZAIZHANLUTOUJIAO245"), count); break;
            case 10:
                retStr = string.Format(Localization.Get("STR_YIJINGBAOZOU4792"), count); break;
            case 15:
                retStr = string.Format(Localization.Get("STR_YIJINGWURENNENGDI4793"), count); break;
            case 20:
                retStr = string.Format(Localization.Get("STR_YIZHUZAILIAOZHANCHANG4794"), count); break;
            case 25:
                retStr = string.Format(Localization.Get("STR_YIJIEJINSHENLIAO4795"), count); break;
            case 30:
                retStr = string.Format(Localization.Get("STR_YICHAOYUESHENLIAO4796"), count); break;
            default:
                retStr = string.Format(Localization.Get("STR_YICHAOYUESHENLIAO4796"), count); break;
        }
        return retStr;
    }

    /// <summary>
    /// Stores the target for ClickBtnFun and moves the popup by the last touch point, converted
    /// into the popup's local space, plus an offset of 60 right and 117 down. teamID is left
    /// unchanged.
    /// </summary>
    public void ShowRoleInfo(int roleID, string showName, Vector3 pos)
    {
        ShowName = showName;
        RoleID = roleID;
        m_OtherRole.SetActive(true);
        Vector3 pos2 = m_OtherRole.transform.InverseTransformPoint(UICamera.lastWorldPosition);
        m_OtherRole.transform.localPosition += pos2 + new Vector3(60f, -117f, 0f);
    }
    #endregion

    #region override
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FightTeamHouse;
    }

    private static string mWXGroupName = string.Empty;

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Closing first when the window is already open runs Close's unsubscribes, so reopening does
    /// not register the Msdk handlers twice. LoadStaticInfo runs after the prefab load has been
    /// started.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_FightTeamHouseNew_PATH);
        OpenForm();
        LoadStaticInfo();

    }

    /// <summary>
    /// sdkType must be read before GetComponent, which picks the Msdk events by it. Children 0 and
    /// 1 of m_LeftSprite are the fuli countdown label and the claim effect. The create button
    /// starts visible only for BHZhiWu 1, and ShowCreateButton then applies the JoinPlatformGroup
    /// forbid switch.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        sdkType = PlatSDKMgr.MsdkPlatform;
        base.InitializeComponent(bSuccess);
        GetComponent();
        m_ZhanMengFuLiTiShi = GetGameObject(ZhanMengFuLiTiShi);
        m_LeftTimeLable = this.m_LeftSprite.transform.GetChild(0).GetComponent<UILabel>();
        m_FuliLingQuEffect = this.m_LeftSprite.transform.GetChild(1).gameObject;
        m_LeftTimeLable.text = string.Empty;
        m_CreateBtn.gameObject.SetActive(Global.Data.roleData.BHZhiWu == 1);
        ShowCreateButton();
    }

    /// <summary>
    /// Enables the create button when JoinPlatformGroup is not forbidden and disables it when it
    /// is. ProcessPlateformGroup sets the button's visibility again once the detail arrives.
    /// </summary>
    private void ShowCreateButton()
    {
        bool isSHow = true;
        isSHow = Global.IsForbidFun((int)TMForbidFunID.JoinPlatformGroup, false);
        ShowHideTool.SetObjEnable(m_CreateBtn.gameObject, !isSHow, true);
    }
    /// <summary>
    /// Runs once the prefab is ready. It publishes Instance, wires the sprite entries and the home
    /// button, and starts the detail and event queries; their answers arrive through the
    /// RegisterSocketEvent observers and DisplayEventList.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        Instance = this;
        UIEventListener.Get(m_LeftSprite.gameObject).onClick = delegate(GameObject obj)
        {
            // Missing detail or a DailyFuliState of 0 blocks the claim. Otherwise the server is
            // asked with the local RoleID.
            if ((this.MyBangHuiDetailData == null) || (MyBangHuiDetailData.DailyFuliState == 0))
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGLINGQU5875"), 0, MainHintLogic.HintIconType.Goods);
            }
            else
            {

                SendMessage(TCPGameServerCmds.MD_SPR_GET_BH_FULI, Global.Data.RoleID.ToString());
            }
        };

        UIEventListener.Get(m_WangZheZhanChang.gameObject).onClick = delegate(GameObject obj)
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MengZhan, true, false))
            {
                return;
            }
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ActivityFightTeamFightUI, true, false, true, true);
        };

        UIEventListener.Get(m_zhanmengpaimai.gameObject).onClick = delegate(GameObject obj)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamAuctionUI, true, true, true, true);
        };

        UIEventListener.Get(m_Store.gameObject).onClick = delegate(GameObject obj)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_BaseStore, true, true, true, true);
            GameStoreBaseUILogic showInstance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_BaseStore) as GameStoreBaseUILogic;
            if (showInstance != null && showInstance.isOpen())
            {
                // After the store closes, this window is opened again.
                showInstance.SetStore(600);
                showInstance.OnClose = () =>
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamHouse, true, true, true, true);
                };
            }
        };

        m_ZhanMengHome.MouseLeftButtonUp = delegate(GameObject obj)
        {
            // Inside ZhanMengLingDi the button leaves, unless the leader is in the ChuanGong
            // state. Elsewhere it enters, but only from a CityMap scene. Its label is set below to
            // match the current scene.
            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.ZhanMengLingDi)
            {
                if (PlayZone.GetInstance().scene.Leader.RoleAction != null
                    && PlayZone.GetInstance().scene.Leader.RoleAction.GetCurrentState() == ActionState.ChuanGong)
                {
                    Super.HintMainText(Localization.Get("STR_DANGQIANZHENGZAICHUANDAO2254"), 0, MainHintLogic.HintIconType.Goods);
                }
                else
                {
                    SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_LEAVEHOME, Global.Data.RoleID.ToString());
                }
            }
            else
            {
                if (Global.GetMapSceneUIClass(-1) != SceneUIClasses.CityMap)
                {
                    Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUKE5877"), 0, MainHintLogic.HintIconType.Goods);
                }
                else
                {
                    GameInstance.Game.EnterZhanMengLingDi(string.Empty);
                }
            }
        };

        if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.ZhanMengLingDi)
        {
            m_ZhanMengHome.Label.text = Localization.Get("STR_LIKAILINGDI5878");
        }
        else
        {
            m_ZhanMengHome.Label.text = Localization.Get("STR_ZHANMENGLINGDI1201");
        }

        // Page 0 is requested, and DisplayEventList advances CurrentPage when that page arrives.
        GameInstance.Game.SpriteQueryBangHuiDetail(Global.Data.roleData.Faction);
        CurrentPage = 0;
        GameInstance.Game.SpriteGetZhanMengShiJianDetailCmd(CurrentPage);
        RefreshStaticUI();

        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.GuildFuLi, delegate (int s, ActivityTipItem e)
        {
            if (m_ZhanMengFuLiTiShi != null)
            {
                m_ZhanMengFuLiTiShi.SetActive(e.IsActive);
            }
        });

        // Both enemy widgets follow FightTeamListUILogic.CanDeclareWar as read at load time.
        m_EnemyTeam.SetActive(FightTeamListUILogic.CanDeclareWar);
        m_EnemyDetailBtn.gameObject.SetActive(FightTeamListUILogic.CanDeclareWar);
    }

    /// <summary>
    /// Undoes what loading registered: the GuildFuLi tip callback, the Msdk handlers chosen by
    /// sdkType, and Instance. Removing a newly built delegate works because delegates compare equal
    /// by target and method.
    /// </summary>
    public override void Close()
    {
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.GuildFuLi, null);
        if (sdkType == ePlatform.ePlatform_Weixin)
        {
            MsdkEvent.Instance.CreateWXGroupEvent -= new CreateWXGroupDelegate(OnCreateWXGroupNotify);
            MsdkEvent.Instance.JoinWXGroupEvent -= new JoinWXGroupDelegate(OnWXGroupInfoNotify);
        }
        else if (sdkType == ePlatform.ePlatform_QQ)
        {
            MsdkEvent.Instance.OnCreateGroupV2Event -= new OnCreateGroupV2Delegate(OnBindGroupEventNotify);
            MsdkEvent.Instance.UnbindGroupV2Event -= new OnUnbindGroupV2Delegate(OnUnbindGroupEventNotify);
            MsdkEvent.Instance.OnJoinGroupV2Event -= new OnJoinGroupV2Delegate(OnJoinQQGroupEventNotify);
        }
        MsdkEvent.Instance.QueryGroupEvent -= new QueryGroupDelegate(OnQueryGroupInfoNotify);
        Instance = null;
        base.Close();
        Reset();
    }

    /// <summary>
    /// 建筑升级通知
    /// 返回 <0 时，表示失败,  == 0, 表示请求成功， >0 表示升级成功
    /// </summary>
    /// <param name="subMoney"></param>
    public void NotifyBuildingLevelUpSucess(int newLevel, int subMoney)
    {
        // A negative newLevel is an error code mapped by BangHuiErrorCodes. Otherwise the detail
        // and event page 0 are requested again, so the new level and costs show.
        if (newLevel < 0)
        {
            Super.HintMainText(BangHuiErrorCodes.GetErrorMsg(newLevel), 0, MainHintLogic.HintIconType.Goods);
        }
        else
        {
            GameInstance.Game.SpriteQueryBangHuiDetail(Global.Data.roleData.Faction);
            CurrentPage = 0;
            GameInstance.Game.SpriteGetZhanMengShiJianDetailCmd(CurrentPage);
        }
    }

    /// <summary>
    /// 刷新战盟信息
    /// </summary>
    /// <param name="myBangHuiDetailData"></param>
    public void RefreshZhanMengInfo(Server.Data.BangHuiDetailData myBangHuiDetailData)
    {
        // A null reply leaves the previous detail in place and only shows a hint.
        if (myBangHuiDetailData == null)
        {
            Super.HintMainText(Localization.Get("STR_YAOCHAKANDEZHANMENG2575"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        this.MyBangHuiDetailData = myBangHuiDetailData;

        m_GongGao_Input.GetComponent<UIInput>().value = MyBangHuiDetailData.BHBulletin;
        // The leader, or a member with ZhiWu 2, gets a clickable edit button. An empty bulletin is
        // replaced in the display only, not in the data: editors see a prompt and others a
        // no-notice text.
        if (Global.IsBangHuiLeader(Global.Data.roleData, myBangHuiDetailData)
                    || Global.GetBangHuiZhiWuByRoleID(Global.Data.roleData, myBangHuiDetailData) == 2)
        {
            m_EditGongGaoBtn.GetComponent<BoxCollider>().enabled = true;
            if (m_GongGao_Input.GetComponent<UIInput>().value == string.Empty)
            {
                m_GongGao_Input.GetComponent<UIInput>().value = Localization.Get("STR_QINGSHURUGAOSHINEI5879");
            }
        }
        else
        {
            m_EditGongGaoBtn.GetComponent<BoxCollider>().enabled = false;
            if (m_GongGao_Input.GetComponent<UIInput>().value == string.Empty)
            {
                m_GongGao_Input.GetComponent<UIInput>().value = Localization.Get("STR_ZANWUGAOSHI5880");
            }
        }

        m_name.text = myBangHuiDetailData.BHName;
        m_MengZhu.transform.GetChild(1).GetComponent<UILabel>().text = Global.FormatRoleName(myBangHuiDetailData.ZoneID, myBangHuiDetailData.BZRoleName);
        m_ID.transform.GetChild(1).GetComponent<UILabel>().text = myBangHuiDetailData.ZoneSeqIDStr;
        
        m_level.text = myBangHuiDetailData.QiLevel + Localization.Get("STR_JI477");
        ZhanMengJiBieVO jiBieVO = ConfigVO<ZhanMengJiBieVO>.Instance.GetData(myBangHuiDetailData.QiLevel);
        // Level limits come from ZhanMengJiBieVO for QiLevel; without a record these rows keep
        // their previous text. A ShengJiZiJin of 0 or less marks the top level, so the cost row
        // shows that text and hides its child 2.
        if (jiBieVO != null)
        {
            m_MemberCount.transform.GetChild(1).GetComponent<UILabel>().text = myBangHuiDetailData.TotalNum + "/" + jiBieVO.RenShuShangXian;
            m_MemberCoin.transform.GetChild(1).GetComponent<UILabel>().text = myBangHuiDetailData.TotalMoney + "/" + jiBieVO.JiJinShangXian;
            if (jiBieVO.ShengJiZiJin <= 0)
            {
                m_LevelUpCost.transform.GetChild(1).GetComponent<UILabel>().text = Localization.Get("STR_YIMANJI934");
                m_LevelUpCost.transform.GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                m_LevelUpCost.transform.GetChild(1).GetComponent<UILabel>().text = jiBieVO.ShengJiZiJin + string.Empty;
                m_LevelUpCost.transform.GetChild(2).gameObject.SetActive(true);
            }
            
            m_ZhanMengMember.transform.GetChild(1).GetComponent<UILabel>().text = jiBieVO.FuMengZhuNum + "/" + jiBieVO.NeiZhengGuanNum + "/" + jiBieVO.RenShuShangXian;
            m_WeiHuCoin.transform.GetChild(1).GetComponent<UILabel>().text = jiBieVO.DayWeiHu + string.Empty;
        }

        ShowEnemyBangHui();

        // The weekly value is a fixed text here.
        m_WeekCoin.transform.GetChild(1).GetComponent<UILabel>().text = "10000";
        ZhanMengQuanXianVO quanXianVO = ConfigVO<ZhanMengQuanXianVO>.Instance.GetData(Global.Data.roleData.BHZhiWu);
        // The upgrade button shows when the config for the player's BHZhiWu has ShengJi 1. Its
        // click handler still lets only BZRoleID send the request.
        m_LevelUpBtn.gameObject.SetActive(quanXianVO.ShengJi == 1);

        ProcessFuliLingQuTime();
        // The joined state is reset and learned again from the platform queries below.
        // ProcessPlateformGroup at the end renders with it false until a callback re-renders.
        isJoinGroupRet = false;
        if (MyBangHuiDetailData != null)
        {
            // A leader with no stored group checks whether a binding already exists, over HTTP on
            // QQ and through the SDK on Weixin. A member with a stored group checks their own
            // membership. Other combinations send no query.
            if (MyBangHuiDetailData.BZRoleID == Global.Data.RoleID && string.IsNullOrEmpty(MyBangHuiDetailData.PlateformGroup))
            {
                if (sdkType == ePlatform.ePlatform_QQ)
                {
                    if (MUDebug.IsOpenDebug)
                    {
                        MUDebug.Log("初始化登录检查QQ信息" + MyBangHuiDetailData.BHID.ToString());
                    }
                    TencentPluginMgr.QueryBindQQGroupWithHttp(MyBangHuiDetailData.BHID.ToString(), Global.Data.UserID, Global.Data.roleData.ZoneID, BindQueryCallBackWithHttp);
                }
                else if (sdkType == ePlatform.ePlatform_Weixin)
                {
                    string key = GetWXBHKey();
                    if (MUDebug.IsOpenDebug)
                    {
                        MUDebug.Log("初始化登录检查微信信息" + key);
                    }
                    if (!string.IsNullOrEmpty(key))
                    {
                        Msdk.WGPlatform.Instance.WGQueryWXGroupInfo(key, Global.Data.UserID);
                    }
                }
            }
            else if (MyBangHuiDetailData.BZRoleID != Global.Data.RoleID && !string.IsNullOrEmpty(MyBangHuiDetailData.PlateformGroup))
            {
                if (sdkType == ePlatform.ePlatform_Weixin)
                {
                    string key = GetWXBHKey();
                    if (MUDebug.IsOpenDebug)
                    {
                        MUDebug.Log("非盟主检查微信信息" + key);
                    }

                    if (!string.IsNullOrEmpty(key))
                    {
                        Msdk.WGPlatform.Instance.WGQueryWXGroupInfo(key, Global.Data.UserID);
                    }
                }
                else if (sdkType == ePlatform.ePlatform_QQ)
                {
                    GroupRet ret = JsonMapper.ToObject<GroupRet>(MyBangHuiDetailData.PlateformGroup);
                    if (ret != null)
                    {
                        MUDebug.Log("非盟主检查QQ信息");
                        Msdk.WGPlatform.Instance.WGQueryQQGroupInfoV2(ret.mQQGroupInfo.groupOpenid);
                    }
                }
            }
        }

        InitFenHongState();
        ProcessPlateformGroup();
    }

    /// <summary>
    /// 显示敌对战盟
    /// </summary>
    public void ShowEnemyBangHui()
    {
        // Prefers a Hostile entry, then a HiredKill one, searching from the end, so the last
        // matching entry in the list wins. With neither, or with no list, it shows the localized
        // none text.
        string enemyStr = string.Empty;
        var label = m_EnemyTeam.transform.GetChild(1).GetComponent<UILabel>();
        if (Global.Data.mBangHuiEnemyListData != null && Global.Data.mBangHuiEnemyListData.listBangHuiEnemyData != null)
        {
            List<BangHuiEnemyData> list = Global.Data.mBangHuiEnemyListData.listBangHuiEnemyData;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].RelationShip == BangHuiRelationShip.Hostile)
                {
                    enemyStr = list[i].strBHName;
                    break;
                }
            }

            if (string.IsNullOrEmpty(enemyStr))
            {
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    if (list[i].RelationShip == BangHuiRelationShip.HiredKill)
                    {
                        enemyStr = list[i].strBHName;
                        break;
                    }
                }
            }
        }

        if (string.IsNullOrEmpty(enemyStr))
        {
            enemyStr = Localization.Get("STR_WUDIDUIZHANMENG1215");
        }
        label.text = enemyStr;
    }

    /// <summary>
    /// Adds one event row per enemy entry, dated now, with the type chosen by RelationShip. A
    /// relationship other than the three listed leaves Type at its default. The table is
    /// repositioned once, after all rows are added.
    /// </summary>
    public void AddBangHuiEnemyEvent(BangHuiEnemyListData data)
    {
        if (data.listBangHuiEnemyData == null)
        {
            return;
        }

        for (int i = 0; i < data.listBangHuiEnemyData.Count; i++)
        {
            BangHuiShiJianData shiJianData = new BangHuiShiJianData();
            shiJianData.bhid = data.listBangHuiEnemyData[i].nEnemyBHID;
            shiJianData.StrVal1 = data.listBangHuiEnemyData[i].strBHName;
            if (data.listBangHuiEnemyData[i].RelationShip == BangHuiRelationShip.Hostile)
            {
                shiJianData.Type = (int)BangHuiShiJianType.GuildEnemy_0;
            }
            else if (data.listBangHuiEnemyData[i].RelationShip == BangHuiRelationShip.HiredKill)
            {
                shiJianData.Type = (int)BangHuiShiJianType.GuildEnemy_3;
            }
            else if (data.listBangHuiEnemyData[i].RelationShip == BangHuiRelationShip.Normal)
            {
                shiJianData.Type = (int)BangHuiShiJianType.GuildEnemy_2;
            }

            shiJianData.Time = DateTime.Now;
            AddZhanMengEvent(shiJianData);
        }


        if (data.listBangHuiEnemyData.Count > 0)
        {
            this.m_EventTable.Reposition();
        }
    }

    /// <summary>
    /// Adds a GuildEnemy_1 row for the given entry, dated now, and repositions the table.
    /// </summary>
    public void AddDismissLeagueData(BangHuiEnemyData data)
    {
        BangHuiShiJianData shiJianData = new BangHuiShiJianData();
        shiJianData.bhid = data.nEnemyBHID;
        shiJianData.StrVal1 = data.strBHName;
        shiJianData.Time = DateTime.Now;
        shiJianData.Type = (int)BangHuiShiJianType.GuildEnemy_1;
        AddZhanMengEvent(shiJianData);
        this.m_EventTable.Reposition();
    }

    /// <summary>
    /// Runs each second. When the day of month differs from mFuliDate, DailyFuliState becomes 1 and
    /// the date is updated. State 1 shows the claim effect and the tip; any other state hides them
    /// and shows the time left until the end of the day.
    /// </summary>
    private void ProcessFuliLingQuTime()
    {
        this.m_LeftTimeLable.text = string.Empty;
        if (MyBangHuiDetailData != null)
        {
            DateTime dt = Global.GetCorrectDateTime();
            if (dt.Day != mFuliDate.Day)
            {
                MyBangHuiDetailData.DailyFuliState = 1;
                mFuliDate = dt;
            }

            if (MyBangHuiDetailData.DailyFuliState != 1)
            {
                //显示计时器  
                long longtime = Global.GetCorrectLocalTime() / 1000;
                long lefttime = longtime % (24 * 3600);
                lefttime = 24 * 3600 - lefttime;
                long leftHour = lefttime / 3600;
                long leftMin = (lefttime % 3600) / 60;
                long leftSec = (lefttime % 3600) % 60;
                if (null != m_FuliLingQuEffect)
                {
                    m_FuliLingQuEffect.SetActive(false);
                }
                ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.GuildFuLi, false);
                this.m_LeftTimeLable.text = string.Format("{0:D2}:{1:D2}:{2:D2}", leftHour, leftMin, leftSec);
            }
            else
            {
                if (null != m_FuliLingQuEffect)
                {
                    m_FuliLingQuEffect.SetActive(true);
                }
                ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.GuildFuLi, true);
                //隐藏计时器
            }
        }
        else
        {
            if (null != m_FuliLingQuEffect)
            {
                m_FuliLingQuEffect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 每帧执行更新
    /// </summary>
    public override void Update(float deltaTime)
    {
        // Both countdowns step once per whole second of accumulated time. With 0.4-second frames,
        // the refresh runs on the third frame when the total reaches 1.2, leaving 0.2.
        m_TimeDelta += deltaTime;
        if (m_TimeDelta > 1.0f)
        {
            this.ProcessFuliLingQuTime();
            this.UpdateFenHongLeft();

            m_TimeDelta -= 1.0f;
        }
    }
    #endregion
    /// <summary>
    /// 获取战盟事件通知 
    /// </summary>
    /// <param name="queryList"></param>
    public void DisplayEventList(BangHuiShiJianQueryList queryList)
    {
        // A missing or empty page is ignored and does not advance CurrentPage.
        if (queryList == null || queryList.ShiJianList == null || queryList.ShiJianList.Count == 0)
        {
            return;
        }
        zhanMengEventList = queryList.ShiJianList;
        RefreshEventItem();

        // The page counter rises by one for each page received, and stops at 9.
        CurrentPage++;
        if (CurrentPage >= 9)
        {
            CurrentPage = 9;
        }
    }

    /// <summary>
    /// Sorts the stored page newest first and adds a row for each event, passing its index as the
    /// row name, then repositions the table once.
    /// </summary>
    private void RefreshEventItem()
    {
        if (zhanMengEventList == null || zhanMengEventList.Count <= 0)
        {
            return;
        }

        zhanMengEventList.Sort(SortEvent);
        for (int i = 0; i < zhanMengEventList.Count; i++)
        {
            AddZhanMengEvent(zhanMengEventList[i], i);
        }

        this.m_EventTable.Reposition();
    }

    /// <summary>
    /// Formats one event as NGUI markup and adds it as a copy of m_InfoItem. Role names are wrapped
    /// as [url= URL_TYPE[0]_id_name] links and items as URL_TYPE[1] links, so the parts between
    /// underscores must stay in that order. An event whose text stays empty, such as one with a
    /// missing config record, adds no row.
    /// </summary>
    private void AddZhanMengEvent(BangHuiShiJianData eventData, int i = 0)
    {
        string eventStr = string.Empty;
        BangHuiShiJianType type = (BangHuiShiJianType)eventData.Type;
        // Events mapped in eventTypeDict are dropped while their toggle is off; unmapped types
        // always pass.
        if (eventTypeDict.ContainsKey((int)type) && !eventSuit.Contains(eventTypeDict[(int)type]))
            return;
        
        string time = eventData.Time.ToString("yyyy-MM-dd");

        // The header is a copy of m_TimeLabel, named with the same index as the event that follows
        // it.
        if (TimeStr != time)
        {
            GameObject time_Label = NGUITools.AddChild(this.m_EventTable.gameObject, m_TimeLabel.gameObject);
            time_Label.SetActive(true);
            time_Label.GetComponent<UILabel>().text = time;
            TimeStr = time;
            time_Label.name = i.ToString();
        }
        GoodVO goodsVO = null;
        switch (type)
        {
            case BangHuiShiJianType.GuildCreated:
                eventStr = string.Format(Localization.Get("STR_CHUANGJIANLIAOZHANMENG5881"), OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1); break;
            case BangHuiShiJianType.GuildDisbanded:
                eventStr = string.Format(Localization.Get("STR_LIKAILIAOZHANMENG5882"), OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1);
                break;
            case BangHuiShiJianType.GetNewMember:
                eventStr = string.Format(Localization.Get("STR_JIARULIAOZHANMENG5883"), OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1);
                break;
            case BangHuiShiJianType.Donated:
                string str = string.Empty;
                // IntVal3 1, 2 or 3 selects the currency word; any other value leaves it empty.
                if (eventData.IntVal3 == 1)
                {
                    str = Localization.Get("STR_Common_Gold");
                }
                else if (eventData.IntVal3 == 2)
                {
                    str = Localization.Get("STR_GUAJI_ZuanShi");
                }
                else if (eventData.IntVal3 == 3)
                {
                    str = Localization.Get("STR_FENZUAN2333");
                }
                eventStr = string.Format(Localization.Get("STR_XIANGZHANMENGJUANXIANLIAO5884"), OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1, eventData.IntVal2, str);
                break;
            case BangHuiShiJianType.SwitchLeader:
                ZhanMengQuanXianVO ZhanMengQuanXianVO = ConfigVO<ZhanMengQuanXianVO>.Instance.GetData((int)eventData.IntVal3);
                // A non-zero IntVal2 names a second role (IntVal2, StrVal2), while zero uses the
                // single-role text. IntVal3 selects the ZhanMengQuanXianVO whose ZhiWei is shown.
                if (eventData.IntVal2 != 0)
                {
                    eventStr = string.Format(Localization.Get("STR_BEIRENMINGWEI5885"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal2, eventData.StrVal2, eventData.StrVal2), ZhanMengQuanXianVO.ZhiWei);
                }
                else
                {
                    eventStr = string.Format(Localization.Get("STR_ZHIWEIBIANGENGWEI5886"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), ZhanMengQuanXianVO.ZhiWei);
                }
                break;
            case BangHuiShiJianType.Upgrade:
                if (MyBangHuiDetailData != null)
                {
                    eventStr = string.Format(Localization.Get("STR_JIANGZHANMENGSHENGJIDAO5887"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), eventData.IntVal2);
                }
                else
                {
                    eventStr = Localization.Get("STR_SHENGJIZHANMENG2485");
                }
                break;
            case BangHuiShiJianType.NewTitle:
                eventStr = string.Format(Localization.Get("STR_HUODELIAOCHENGJIU5888"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), eventData.StrVal2);
                break;
            case BangHuiShiJianType.NewAppTitle:
                eventStr = string.Format(Localization.Get("STR_HUODELIAOCHENGHAO5889"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), eventData.StrVal2);
                break;
            case BangHuiShiJianType.NewMount:
                var mountVO = ConfigVO<DuiHuanMountsVO>.Instance.GetData((int)eventData.IntVal2);
                if (mountVO == null)
                {
                    break;
                }
                eventStr = string.Format(Localization.Get("STR_HUODELIAOZUOQI5890"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), mountVO.Name);              
                break;
            case BangHuiShiJianType.ItemIntensify:
                goodsVO = ConfigVO<GoodVO>.Instance.GetData((int)eventData.IntVal3);
                if (goodsVO == null)
                {
                    break;
                }
                eventStr = string.Format(Localization.Get("STR_JIANGZHUANGBEIQIANGHUADAO5891"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), string.Format("[url= {0}_{1}_{2}][{3}]{4}[-][-]", OpenURLOnClick.URL_TYPE[1], eventData.IntVal2, eventData.IntVal1, GoodsManager.GetGoodsQualityColor(goodsVO.GoodsQuality), goodsVO.Title), eventData.IntVal4);
                break;
            case BangHuiShiJianType.WingSuitChanged:
                // For the local player, MyWingData is read from the config named wing_ plus their
                // Occupation. For others, the config named wing_ plus IntVal2 is read at ID
                // IntVal3.
                if (eventData.IntVal1 == Global.Data.RoleID)
                {
                    var wingData = Global.Data.roleData.MyWingData;
                    if (wingData == null)
                    {
                        break;
                    }
                    var oldWingVo = ConfigVO<WingVO>.GetInstance(string.Format("wing_{0}", Global.Data.roleData.Occupation)).GetData(wingData.WingID);
                    if (oldWingVo == null)
                    {
                        MUDebug.LogError("战盟事件数据异常,", eventData.IntVal2, eventData.IntVal3);
                        break;
                    }
                    eventStr = string.Format(Localization.Get("STR_CHENGGONGJIANGCHIBANGJIN5892"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), oldWingVo.Name);
                }
                else
                {
                    var wingVO = ConfigVO<WingVO>.GetInstance(string.Format("wing_{0}", (int)eventData.IntVal2)).GetData((int)eventData.IntVal3);
                    if (wingVO == null)
                    {
                        MUDebug.LogError("战盟事件数据异常,", eventData.IntVal2, eventData.IntVal3);
                        break;
                    }
                    eventStr = string.Format(Localization.Get("STR_CHENGGONGJIANGCHIBANGJIN5892"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), wingVO.Name);
                }
                break;
            case BangHuiShiJianType.PetGetNew:
                var oldPetVO = ConfigVO<GoodVO>.Instance.GetData((int)eventData.IntVal2);
                // A missing pet record still produces text, with an empty color and name.
                eventStr = string.Format(Localization.Get("STR_HUODEJINGLING5893"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), string.Format("[{0}]{1}[-]", oldPetVO == null ? string.Empty : GoodsManager.GetGoodsQualityColor(oldPetVO.GoodsQuality), oldPetVO == null ? string.Empty : oldPetVO.Title));
                break;
            case BangHuiShiJianType.PetInstensify:
                goodsVO = ConfigVO<GoodVO>.Instance.GetData((int)eventData.IntVal3);
                eventStr = string.Format(Localization.Get("STR_JIANGJINGLINGSHENGZHIXING5894"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), goodsVO == null ? string.Empty : goodsVO.Title, eventData.IntVal4);
                break;
            case BangHuiShiJianType.PetLevelUp:
                goodsVO = ConfigVO<GoodVO>.Instance.GetData((int)eventData.IntVal4);
                eventStr = string.Format(Localization.Get("STR_JIANGXIANGQIANLIAOJIBAO5895"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), string.Format("[url= {0}_{1}_{2}][{3}]{4}[-][-]", OpenURLOnClick.URL_TYPE[1], eventData.IntVal2, eventData.IntVal1, goodsVO == null ? string.Empty : GoodsManager.GetGoodsQualityColor(goodsVO.GoodsQuality), goodsVO == null ? string.Empty : goodsVO.Title), eventData.IntVal3);
                break;
            case BangHuiShiJianType.GemForged:
                goodsVO = ConfigVO<GoodVO>.Instance.GetData((int)eventData.IntVal3);
                if (goodsVO != null)
                {
                    BaoShiVO baoshivo = ConfigVO<BaoShiVO>.Instance.GetData(goodsVO.ID);
                    eventStr = string.Format(Localization.Get("STR_HUODE5896"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), string.Format("[url= {0}_{1}_{2}][{3}]{4}[-][-]", OpenURLOnClick.URL_TYPE[1], eventData.IntVal2, eventData.IntVal1, GoodsManager.GetGoodsQualityColor(goodsVO.GoodsQuality), goodsVO.Title));
                }
                break;
            case BangHuiShiJianType.ExpLevelUp:
                eventStr = eventData.StrVal1;
                break;
            case BangHuiShiJianType.PVP:
                eventStr = string.Format(Localization.Get("STR_BENCILINGDIZHAN5897"), eventData.IntVal1 != 0 ? Localization.Get("STR_SHENGLI5898") : Localization.Get("STR_SHIBAI4751"));
                break;
            case BangHuiShiJianType.EnterArena:
                eventStr = string.Format(Localization.Get("STR_CHENGGONGJINRUJINGJI365"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), eventData.IntVal2);
                break;
            case BangHuiShiJianType.ArenaLoss:
                var monsterVO = ConfigVO<MonsterVO>.Instance.GetData((int)eventData.IntVal2);
                eventStr = string.Format(Localization.Get("STR_CHENGGONGJIBAI366"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), monsterVO == null ? string.Empty : monsterVO.SName);
                break;
            case BangHuiShiJianType.Fate:
                var newVO = ConfigVO<GeRenYunShiVO>.Instance.GetData((int)eventData.IntVal2);
                eventStr = string.Format(Localization.Get("STR_JIANGYUNSHIGENGGAIWEI5901"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), string.Format("[{0}]{1}[-]", newVO == null ? string.Empty : GoodsManager.GetGoodsQualityColor(newVO.ID), newVO == null ? string.Empty : newVO.Name));
                break;
            case BangHuiShiJianType.RoleAttr:
                string str1 = GoodsManager.GetEnchanceText((GoodsQuality)(int)eventData.IntVal3);
                eventStr = string.Format(Localization.Get("STR_JIANGDERENWUSHUAXIN5902"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal2, eventData.StrVal2, eventData.StrVal2), string.Format("[{0}]{1}[-]", GoodsManager.GetGoodsQualityColor((int)eventData.IntVal3), str1));
                break;
            case BangHuiShiJianType.KillingSpree:
                string lianShaStr = GetLianShaStr((int)eventData.IntVal2);
                eventStr = string.Format(Localization.Get("STR_ZAITIEXUELUJINGYI5903"), string.Format("[url= {0}_{1}_{2}]{3}[-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1), lianShaStr);
                break;
            case BangHuiShiJianType.WeihuCoin:
                eventStr = string.Format(Localization.Get("STR_ZHANMENGWEIHUFEIYONG5904"), eventData.IntVal1);
                break;
            case BangHuiShiJianType.Transfer:
                eventStr = string.Format(Localization.Get("STR_MENGZHUYIWEIWOFANG5905"), OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1);
                break;
            case BangHuiShiJianType.FenHongStateChange:
                // The role name is shown in a fixed color tag. It is followed by the open text
                // when IntVal2 equals FenHong_Status.Normal, and by the pause text otherwise.
                eventStr = string.Format("[e7c08e][url= {0}_{1}_{2}]{3}[-][-]{4}", OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1, (eventData.IntVal2 == (int)FenHong_Status.Normal ? Localization.Get("STR_KAIQILIAOZHANMENGJI5906") : Localization.Get("STR_ZANTINGLIAOZHANMENGJI5907")));
                break;
            case BangHuiShiJianType.Glory:
                var geRenYunShiVo = ConfigVO<GeRenYunShiVO>.Instance.GetData((int)eventData.IntVal2);
                if (geRenYunShiVo != null)
                {
                    eventStr = string.Format(Localization.Get("STR_JIANGYUNSHIFENXIANGGEI5908"), OpenURLOnClick.URL_TYPE[0], eventData.IntVal1, eventData.StrVal1, eventData.StrVal1, GoodsManager.GetColorByQuality(geRenYunShiVo.ID), geRenYunShiVo.Name, string.Format("[e7c08e][url= {0}_{1}_{2}]{3}[-][-]", OpenURLOnClick.URL_TYPE[0], eventData.IntVal3, eventData.StrVal2, eventData.StrVal2));
                }
                break;
            case BangHuiShiJianType.GuildEnemy_0:
                eventStr = string.Format(Localization.Get("STR_WOFANGZHANMENGYIXIANG262"), eventData.StrVal1); break;
            case BangHuiShiJianType.GuildEnemy_3:
                eventStr = string.Format(Localization.Get("STR_ZHANMENGYIXIANGWOFANG263"), eventData.StrVal1); break;
            case BangHuiShiJianType.GuildEnemy_2:
                eventStr = string.Format(Localization.Get("STR_WOFANGZHANMENGYIYU264"), eventData.StrVal1); break;
            case BangHuiShiJianType.GuildEnemy_1:
                eventStr = string.Format(Localization.Get("STR_WOFANGZHANMENGYIYU265"), eventData.StrVal1); break;
            case BangHuiShiJianType.GuardDamageBlockLog:
                var vo = ConfigVO<ZMGuardVO>.Instance.GetData((int)eventData.IntVal1);
                if (vo != null)
                {
                    eventStr = string.Format(Localization.Get("STR_ZHANMENGSHENGSHOUYIJING335"), vo.Name);
                }
                break;

        }



        if (string.IsNullOrEmpty(eventStr))
            return;
        // Rows are parented under m_EventTable without repositioning. Callers call Reposition
        // after adding rows.
        GameObject eventGameObj = NGUITools.AddChild(this.m_EventTable.gameObject, m_InfoItem);
        eventGameObj.SetActive(true);

        eventGameObj.name = i.ToString();
        UILabel eventlabel = GetLabel("content", eventGameObj);
        eventlabel.text = "[adbac8]" + eventStr + "[-]";
        eventGameObj.GetComponent<UISprite>().spriteName = (eventlabel.height <= 18) ? "FenLeiYeQian" : "FenLeiYeQian_01";//根据文字是否只有一行进行不同的背景
        if (!obj2Data.ContainsKey(eventGameObj))
        {
            obj2Data[eventGameObj] = eventData;
        }
    }
}
