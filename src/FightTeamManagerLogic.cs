/*
 * Runs a full-screen window that lists the player's guild members and, for the leader and
 * deputies, a panel of pending join applications. InitializeComponent binds the widgets and asks
 * the server for guild details and the member list. The observers set up in RegisterSocketEvent
 * pass the replies to RefreshZhanMengInfo and RefreshUI. Every roster rebuild goes through
 * SetSortType, which saves the active column and direction, reorders the list and hands it to
 * RfreshMemberList to recreate the row objects. Clicking a row opens a menu whose entries depend
 * on MyJob and the target's post, and each entry sends the matching request. Static fields keep
 * config values, the recruit cooldown clock and the open window so other code can reach them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Server;
using Server.Tools;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using UIWindows_Type = AldaRix.UIEngine.E_UIWindows_Type;
using UIWindow_Level = AldaRix.UIEngine.E_UIWindow_Level;


/// <summary>
/// CheckCanChuanGong reads this window through Instance to learn the guild level, so that static
/// check depends on whether a window is currently open.
/// </summary>
public class FightTeamManagerLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the answer to changing a member's post (retCode:bhid:roleID:zhiWu), to putting a member
    /// out (retCode:bhid:roleID), the guild's details and its members reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        // Keeps whatever the base window registers, then adds this window's four command handlers.
        base.RegisterSocketEvent();
        // Both replies are deserialized over the whole payload. The member list goes through
        // RefreshUI, so the saved sort column and direction are applied to each new list.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERYBANGHUIDETAIL, e => RefreshZhanMengInfo(DataHelperEx.BytesToObject<BangHuiDetailData>(e.bytesData, 0, e.bytesData.Length)));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GETBHMEMBERDATALIST, e => RefreshUI(DataHelperEx.BytesToObject<List<BangHuiMemberData>>(e.bytesData, 0, e.bytesData.Length)));
        // Replies to post changes and removals arrive as text fields. Each field is parsed with
        // SafeConvertToInt32 in the order return code, guild id, role id and, for post changes,
        // the new post.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_UPDATEBHMEMBERZHIWU, e => NotifyBangHuiMemberZhiWu(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2]), Global.SafeConvertToInt32(e.fields[3])));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_REMOVEBHMEMBER, e => RefreshItemList(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2])));
    }

    #region variable
    /// <summary>
    /// Values match BHZhiwu in member data. None is 0 and ShouLing is 1, and the later posts count
    /// up from there. SortByDefault and SortByZhiWu sort nonzero posts with the smaller value first
    /// and keep post 0 as a separate group.
    /// </summary>
    public enum ZhanMengZhiWus
    {
        None = 0,

        /// <summary>
        /// 首领
        /// </summary>
        ShouLing,

        /// <summary>
        /// 副首领
        /// </summary>
        FuShouLing,

        /// <summary>
        /// 内政官
        /// </summary>
        NeiZhengGuan,

        /// <summary>
        /// 精英成员
        /// </summary>
        JingYingChengYuan,

        /// <summary>
        /// 正式成员
        /// </summary>
        NormalChengYuan,

        /// <summary>
        /// 临时成员
        /// </summary>
        LinShiChengYuan
    }

    /// <summary>
    /// Column the roster is ordered by. m_CurSortType keeps the last one so RefreshUI can apply it
    /// again after new data arrives. Default does not use a single column: it groups members by
    /// online state and post.
    /// </summary>
    public enum SortType
    {
        Default,
        Lv,
        ZhanLi,
        ZhiWu,
        ZhanGong,
        HuZhuTimes,
        YunShi,
        LianJie,
        Online
    }

    /// <summary>
    /// 查看对方信息
    /// </summary>
    public enum TipsLookType
    {
        /// <summary>
        /// 查看信息
        /// </summary>
        Look = 0,

        /// <summary>
        /// 转让盟主
        /// </summary>
        ZhuanMengZhu,

        /// <summary>
        /// 任命副盟主
        /// </summary>
        RenFuMengZhu,

        /// <summary>
        /// 踢出战盟
        /// </summary>
        TiChu,

        /// <summary>
        /// 弹劾
        /// </summary>
        TanHe,

        /// <summary>
        /// 加为好友
        /// </summary>
        Friend,

        /// <summary>
        /// 降为盟众
        /// </summary>
        JiangMengZhong,

        /// <summary>
        /// 发起聊天
        /// </summary>
        Chat,

        /// <summary>
        /// 加入组队
        /// </summary>
        Team,

        /// <summary>
        /// 复制名称
        /// </summary>
        CopyName,

        /// <summary>
        /// 送花
        /// </summary>
        SendFlower,

        /// <summary>
        /// Each member's integer value is the key ShowTipsPart puts in the menu dictionary, and
        /// OnMenuClickHandler casts the clicked key back to this enum.
        /// </summary>
        None,
    }

    /// <summary>
    /// These are names of child objects looked up in the loaded prefab, so renaming an object in
    /// the prefab needs the same change here.
    /// </summary>
    protected const string n_Btn_Break = "Btn_Break";
    protected const string n_Btn_Quit = "Btn_Quit";
    protected const string n_Btn_TeamList = "Btn_TeamList";
    protected const string n_Btn_ApplayList = "Btn_ApplayList";

    /// <summary>
    /// 仅显示在线
    /// </summary>
    protected const string n_ShowOnlineTab = "ShowOnlineTab";

    /// <summary>
    /// 等级排序按钮
    /// </summary>
    protected const string n_LvBtn = "LvBtn";

    /// <summary>
    /// 信息排序按钮
    /// </summary>
    protected const string n_InfoBtn = "InfoBtn";

    /// <summary>
    /// 职务排序按钮
    /// </summary>
    protected const string n_ZhiWuBtn = "ZhiWuBtn";

    /// <summary>
    /// 战功排序按钮
    /// </summary>
    protected const string n_ZhanGongBtn = "ZhanGongBtn";

    /// <summary>
    /// 护助排序按钮
    /// </summary>
    protected const string n_HuZhuBtn = "HuZhuBtn";

    /// <summary>
    /// 寻宝陨石排序按钮
    /// </summary>
    protected const string n_YunShiBtn = "YunShiBtn";

    /// <summary>
    /// 传导灵魂按钮
    /// </summary>
    protected const string n_LingHunBtn = "LingHunBtn";

    /// <summary>
    /// 在线状态按钮
    /// </summary>
    protected const string n_OnLineStateBtn = "OnLineStateBtn";

    /// <summary>
    /// 玩家Item
    /// </summary>
    protected const string n_RoleItem = "RoleItem";

    /// <summary>
    /// 战盟玩家列表ui
    /// </summary>
    protected const string n_FightTeamListUI = "FightTeamListUI";

    /// <summary>
    /// 山门申请列表UI
    /// </summary>
    protected const string n_FightTeamApplyListUI = "FightTeamApplyListUI";

    /// <summary>
    /// 玩家列表区域
    /// </summary>
    protected const string n_RolesGrid = "RolesGrid";

    /// <summary>
    /// 申请列表上的小红点
    /// </summary>
    private const string n_ApplyListTiShi = "ApplyListTiShi";

    /// <summary>
    /// 刷新按钮
    /// </summary>
    protected const string n_BtnRefresh = "BtnRefresh";

    /// <summary>
    /// 清空按钮
    /// </summary>
    protected const string n_BtnClear = "BtnClear";

    /// <summary>
    /// 发布招募按钮
    /// </summary>
    protected const string n_Btn_CallUp = "Btn_CallUp";

    /// <summary>
    /// 自动审批toggle
    /// </summary>
    protected const string n_toggleAutoApply = "toggleAutoApply";

    /// <summary>
    /// 没有申请请求提示
    /// </summary>
    protected const string n_NoApplyRequest = "NoApplyRequest";

    /// <summary>
    /// 有申请请求提示
    /// </summary>
    protected const string n_HaveApplyRequest = "HaveApplyRequest";

    /// <summary>
    /// 玩家信息item
    /// </summary>
    protected const string n_ApplyRoleItem = "ApplyRoleItem";

    /// <summary>
    /// UIMask
    /// </summary>
    protected const string n_ApplyUIMask = "ApplyUIMask";

    /// <summary>
    /// 申请区域
    /// </summary>
    protected const string n_ApplyGrid = "ApplyGrid";

    /// <summary>
    /// Set at the end of Open and cleared in Close. Static callers still check isOpen before
    /// reading guild data from it.
    /// </summary>
    public static FightTeamManagerLogic Instance;

    /// <summary>
    /// 招募间隔
    /// </summary>
    public static int RecruitCD = 30;
    /// <summary>
    /// Time of the last recruit post in whole seconds, from GetCorrectLocalTime divided by 1000. It
    /// is static, so the cooldown carries over when the window is closed and reopened. A value of 0
    /// lets the first post through.
    /// </summary>
    public static long LastRecuritTime = 0;

    /// <summary>
    /// Config values loaded once by InitZhanMengParam; -1 marks them as not loaded yet.
    /// ChuanDaoJiBieCha is the minimum level gap that CheckCanChuanGong requires.
    /// </summary>
    public static int ChuanDaoJiBieCha = -1;
    public static int ZhuDongChuanDaoCiShu = -1;
    public static int BeiDongChuanDaoCishu = -1;

    protected TMButton m_Btn_Break;
    protected TMButton m_Btn_Quit;
    protected TMButton m_Btn_TeamList;
    protected TMButton m_Btn_ApplayList;
    protected UIToggle OnLineOnlyToggle;
    protected UIToggle m_LvBtn;
    protected UIToggle m_InfoBtn;
    protected UIToggle m_ZhiWuBtn;
    protected UIToggle m_ZhanGongBtn;
    protected UIToggle m_HuZhuBtn;
    protected UIToggle m_YunShiBtn;
    protected UIToggle m_LingHunBtn;
    protected UIToggle m_OnLineStateBtn;
    protected GameObject m_RoleItem;
    protected GameObject m_FightTeamListUI;
    protected GameObject m_FightTeamApplyListUI;
    protected UIGrid m_RolesGrid;
    private UITexture m_ApplyListBlurTex;
    private GameObject m_ApplyListTiShi;
    private UIScrollView m_ScrollView;
    private UIScrollBar m_ScrollBar;
    /// <summary>
    /// These are kept across server refreshes so RefreshUI reorders new data the same way. A false
    /// m_InvertSort means each column's default direction, for example the highest level first for
    /// Lv.
    /// </summary>
    private SortType m_CurSortType = SortType.Default;
    private bool m_InvertSort = false;

    protected TMButton m_BtnRefresh;
    protected TMButton m_BtnClear;
    protected TMButton m_Btn_CallUp;
    protected UIToggle m_toggleAutoApply;
    protected GameObject m_NoApplyRequest;
    protected GameObject m_HaveApplyRequest;
    protected GameObject m_ApplyRoleItem;
    protected GameObject m_ApplyUIMask;

    /// <summary>
    /// 申请列表区域
    /// </summary>
    protected UIGrid m_ApplyGrid;

    /// <summary>
    /// 玩家列表
    /// </summary>
    private List<FightTeamManagerItem> ItemList;

    /// <summary>
    /// The list last drawn by RfreshMemberList. The sort toggles and the online-only toggle reorder
    /// or filter this same object rather than asking the server again.
    /// </summary>
    private List<BangHuiMemberData> MemberList; // 战盟玩家列表

    /// <summary>
    /// Null until the first detail reply arrives. Several actions return early or do nothing while
    /// it is null.
    /// </summary>
    private BangHuiDetailData ZhanMengDetailData; // 战盟详细资料

    /// <summary>
    /// Set only while building the local player's row, so it keeps its old value (0 at first) until
    /// such a row is built. ShowTipsPart chooses the management entries from it.
    /// </summary>
    private int MyJob; // 我的职务

    private GameObject[] m_TipsPosition; // 玩家tips位置
    private TMButton[] m_TipsBtn; // 玩家tips按钮

    /// <summary>
    /// Role id of the member whose menu was opened last. The post-change and flower actions in
    /// OnMenuClickHandler send this id.
    /// </summary>
    private int OtherId; // 其他玩家roleid

    /// <summary>
    /// Rows of the apply panel in queue order. Each row's buttons carry their index into this list
    /// as their object name.
    /// </summary>
    private List<FightTeamEventItem> ApplyItemList;

    /// <summary>
    /// 弹框tips 要操作的玩家
    /// </summary>
    private FightTeamManagerItem m_CurFightTeamItem;
    #endregion
    #region static method

    /// <summary>
    /// 战盟初始化
    /// </summary>
    public static void InitZhanMengParam()
    {
        // Only the first call reads config; later calls find a value other than -1 and skip.
        // ChuanDaoCiShu is split on commas: entry 0 becomes the passive count and entry 1 the
        // active count. Fewer than two entries, or an entry that is not an integer, makes the
        // indexing or int.Parse throw.
        if (ChuanDaoJiBieCha == -1)
        {
            ChuanDaoJiBieCha = ConfigSystemParam.GetSystemParamIntNumByName("ChuanDaoJiBieCha");
            string[] textLine = ConfigSystemParam.GetStringArray("ChuanDaoCiShu", new char[] { ',' });
            ZhuDongChuanDaoCiShu = int.Parse(textLine[1]);
            BeiDongChuanDaoCishu = int.Parse(textLine[0]);
        }
    }

    #endregion

    #region base method

    /// <summary>
    /// 本类UI类型
    /// </summary>
    public override UIWindows_Type UIWinowsType()
    {
        return UIWindows_Type.E_UIWindows_FightTeamManager;
    }

    public override UIWindow_Level UIWindowLevel()
    {
        return UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// 初始化界面时所作的操作
    /// </summary>
    public override void Open()
    {
        // Config is loaded first so the values exist when rows are built.
        InitZhanMengParam();
        m_bIsFullScreenUI = true;
        // An already open window is closed first, which also clears Instance and, for a leader,
        // unregisters the apply tip callback before the window opens again.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        // Loads the roster prefab that contains the widgets named by the constants above.
        LoadUIByPath("MU2Prefabs/NewUI/NewFightTeam/FightTeamRolesUI");

        OpenForm();
        // Instance is set only after OpenForm.
        Instance = this;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    /// <summary>
    /// 关闭ui时所作的操作
    /// </summary>
    public override void Close()
    {
        // The apply tip callback is registered only for a leader, so only a leader unregisters it
        // here. The check reads the post at the time of closing.
        if (Global.Data.roleData.BHZhiWu == (int)ZhanMengZhiWus.ShouLing)
        {
            ActivityTipManager.UnRegActivityTipItem(ActivityTipTypes.GuildApply, ApplyListTiShiInfo);
        }

        Instance = null;
        base.Close();
    }

    //初始化组件
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_Btn_Quit = GetTMButton(n_Btn_Quit);
        m_Btn_TeamList = GetTMButton(n_Btn_TeamList);
        m_Btn_ApplayList = GetTMButton(n_Btn_ApplayList);
        OnLineOnlyToggle = GetToggle(n_ShowOnlineTab);
        m_LvBtn = GetToggle(n_LvBtn);
        m_InfoBtn = GetToggle(n_InfoBtn);
        m_ZhiWuBtn = GetToggle(n_ZhiWuBtn);
        m_ZhanGongBtn = GetToggle(n_ZhanGongBtn);
        m_HuZhuBtn = GetToggle(n_HuZhuBtn);
        m_YunShiBtn = GetToggle(n_YunShiBtn);
        m_LingHunBtn = GetToggle(n_LingHunBtn);
        m_OnLineStateBtn = GetToggle(n_OnLineStateBtn);
        m_RoleItem = GetGameObject(n_RoleItem);
        m_FightTeamListUI = GetGameObject(n_FightTeamListUI);
        m_FightTeamApplyListUI = GetGameObject(n_FightTeamApplyListUI);
        m_RolesGrid = GetGrid(n_RolesGrid);
        m_ApplyListTiShi = GetGameObject(n_ApplyListTiShi);
        m_ScrollView = NGUITools.FindInParents<UIScrollView>(m_RolesGrid.gameObject);

        m_Btn_Quit.MouseLeftButtonUp = delegate(GameObject e)
        {
            OnSubmitExit();
        };
        m_Btn_TeamList.MouseLeftButtonUp = delegate(GameObject e)
        {
            TMUITool.UI(UIWindows_Type.E_UIWindow_FightTeamListUI, true, false, true,true);
        };
        m_Btn_ApplayList.MouseLeftButtonUp = delegate(GameObject e)
        {
            m_FightTeamListUI.SetActive(false);
            DisplayApplyList();
		};

        EventDelegate.Add(OnLineOnlyToggle.onChange, OnOnlyOnlineToggleChange);
        UIEventListener.Get(m_LvBtn.gameObject).onClick = delegate(GameObject e)
        {
            OnSortByLvChange();
        };
        UIEventListener.Get(m_InfoBtn.gameObject).onClick = delegate(GameObject e)
        {
            OnSortByZhanLi();
        };
        UIEventListener.Get(m_ZhiWuBtn.gameObject).onClick = delegate(GameObject e)
        {
            OnSortByZhiWu();
        };
        UIEventListener.Get(m_ZhanGongBtn.gameObject).onClick = delegate(GameObject e)
        {
            OnSortByZhanGong();
        };
        UIEventListener.Get(m_HuZhuBtn.gameObject).onClick = delegate(GameObject e)
        {
            OnSortByHuZhu();
        };
        UIEventListener.Get(m_YunShiBtn.gameObject).onClick = delegate(GameObject e)
        {
            OnSortByYunShi();
        };
        UIEventListener.Get(m_LingHunBtn.gameObject).onClick = delegate(GameObject e)
        {
            OnSortByLianJie();
        };
        UIEventListener.Get(m_OnLineStateBtn.gameObject).onClick = delegate(GameObject e)
        {
            OnSortByLvOnline();
        };

        m_BtnRefresh = GetTMButton(n_BtnRefresh, m_FightTeamApplyListUI);
        m_BtnClear = GetTMButton(n_BtnClear, m_FightTeamApplyListUI);
        m_Btn_CallUp = GetTMButton(n_Btn_CallUp, m_FightTeamApplyListUI);
        m_toggleAutoApply = GetToggle(n_toggleAutoApply, m_FightTeamApplyListUI);
        m_NoApplyRequest = GetGameObject(n_NoApplyRequest, m_FightTeamApplyListUI);
        m_HaveApplyRequest = GetGameObject(n_HaveApplyRequest, m_FightTeamApplyListUI);
        m_ApplyRoleItem = GetGameObject(n_ApplyRoleItem, m_FightTeamApplyListUI);
        m_ApplyUIMask = GetGameObject(n_ApplyUIMask, m_FightTeamApplyListUI);
        m_ApplyGrid = GetGrid(n_ApplyGrid, m_FightTeamApplyListUI);
        m_BtnRefresh.MouseLeftButtonUp = delegate(GameObject e)
        {
            DisplayApplyList();
            Super.HintMainText(Localization.Get("STR_CAOZUOCHENGGONG5924"));
        };
        m_BtnClear.MouseLeftButtonUp = delegate(GameObject e) 
        {
            OnRefuseAll();
        };
        m_Btn_CallUp.MouseLeftButtonUp = delegate(GameObject e)
        {
            long curTime = Global.GetCorrectLocalTime()/1000;
            long diff = curTime - LastRecuritTime;
            if (diff < RecruitCD)
            {
                Super.HintMainText(Localization.Get("STR_QINGSHAOHOUZAIFASONG5925"));
                return;
            }

            if (null != ZhanMengDetailData)
            {
                var recruitMessage = TMTools.GetString("<font color=#52c5e1>【", ZhanMengDetailData.BHName, "】</font>",
                    Localization.Get("STR_ZHANMENGZHAOSHOUCHENGYUAN5926"), "｛", "CallFightTeam_", ZhanMengDetailData.BHID,
                    "_", ZhanMengDetailData.BHName, "_End","｝", Localization.Get("STR_LIJISHENQING5927"), "｛-｝");

                recruitMessage = Global.ReplaceFilterFileds(recruitMessage);
                recruitMessage = Global.StringReplaceAll(recruitMessage, "【", "『");
                recruitMessage = Global.StringReplaceAll(recruitMessage, "】", "』");

                GameInstance.Game.SpriteSendChat((int)ENUM_ChatChannel.World, Global.FormatRoleName(Global.Data.roleData), string.Empty, recruitMessage, ChatType.TextOrSymbol, (ChatMsgState)2);
                Super.HintMainText(Localization.Get("STR_FABUZHAOMUCHENGGONG5928"));
                LastRecuritTime = curTime;
            }
        };

        if (m_toggleAutoApply != null)
        {
            EventDelegate.Add(m_toggleAutoApply.onChange, OnAutoApplyChange);
        }

        UIEventListener.Get(m_ApplyUIMask).onClick = delegate(GameObject e)
        {
            CloseApplyList();
        };

        // 获取战盟信息
        GameInstance.Game.SpriteQueryBangHuiDetail((int)Global.Data.roleData.Faction);

        // 获取战盟成员列表
        GameInstance.Game.SpriteGetBangHuiMemberDataList((int)Global.Data.roleData.Faction, SerchType.Serch_NULL);

        if (Global.Data.roleData.BHZhiWu == (int)ZhanMengZhiWus.ShouLing)
        {
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.GuildApply, ApplyListTiShiInfo);
            ActivityTipManager.SetActivityTipItemActive((int)ActivityTipTypes.GuildApply, Super.GData.BangHuiUIItemQueue != null && Super.GData.BangHuiUIItemQueue.Count > 0);
        }
    }

    /// <summary>
    /// Callback for the GuildApply tip. It copies the tip's active state onto the red dot of the
    /// apply button and does nothing before that widget is bound.
    /// </summary>
    void ApplyListTiShiInfo(int type, ActivityTipItem args)
    {
        if (null != m_ApplyListTiShi)
        {
            m_ApplyListTiShi.SetActive(args.IsActive);
        }
    }

    /// <summary>
    /// The toggle means online only, so its value is inverted into isDisplayAll. The current
    /// MemberList is drawn again without re-sorting.
    /// </summary>
    private void OnOnlyOnlineToggleChange()
    {
        // 仅显示在线玩家
        RfreshMemberList(MemberList, !OnLineOnlyToggle.value);
    }

    /// <summary>
    /// All column handlers follow this pattern. Clicking the active column again flips the
    /// direction, and clicking a new column starts in its default direction. The arrow shows
    /// Down_02 for the default direction and Up_02 for the inverted one.
    /// </summary>
    private void OnSortByLvChange()
    {
        UISprite btnSprite = m_LvBtn.transform.FindChild("arrow").GetComponent<UISprite>();
        // With optionCanBeNone false, the toggle group cannot end up with no column selected.
        m_LvBtn.optionCanBeNone = false;
        // Sorts only when the click leaves the toggle on.
        if (m_LvBtn.value)
        {
            bool invertSort = false;
            if (m_CurSortType != SortType.Lv)
            {
                invertSort = false;
            }
            else
            {
                // Same column as before, so the direction flips. Example: the first click on Lv
                // shows the highest level first, the second shows the lowest first, and the third
                // goes back to the highest first.
                invertSort = !m_InvertSort;
            }
            SetSortType(MemberList, SortType.Lv, invertSort);
            btnSprite.spriteName = invertSort ? "Up_02" : "Down_02";
        }
    }
    private void OnSortByZhanLi()
    {
        UISprite btnSprite = m_InfoBtn.transform.FindChild("arrow").GetComponent<UISprite>();
        // The arrow is set from the toggle state before sorting, then set again below when the
        // toggle is on. The other handlers skip this first step.
        btnSprite.spriteName = m_InfoBtn.value ? "Down_02" : "Up_02";
        m_InfoBtn.optionCanBeNone = false;

        if (m_InfoBtn.value)
        {
            bool invertSort = false;
            if (m_CurSortType != SortType.ZhanLi)
            {
                invertSort = false;
            }
            else
            {
                invertSort = !m_InvertSort;
            }
            // Sorts by BangHuiMemberCombatForce, the value shown in Lbl_PlayerZhanLi.
            SetSortType(MemberList, SortType.ZhanLi, invertSort);
            btnSprite.spriteName = invertSort ? "Up_02" : "Down_02";
        }
    }
    private void OnSortByZhiWu()
    {
        UISprite btnSprite = m_ZhiWuBtn.transform.FindChild("arrow").GetComponent<UISprite>();
        m_ZhiWuBtn.optionCanBeNone = false;
        if (m_ZhiWuBtn.value)
        {
            bool invertSort = false;
            if (m_CurSortType != SortType.ZhiWu)
            {
                invertSort = false;
            }
            else
            {
                invertSort = !m_InvertSort;
            }
            // Post ordering keeps post 0 in its own group; see SortByZhiWu.
            SetSortType(MemberList, SortType.ZhiWu, invertSort);
            btnSprite.spriteName = invertSort ? "Up_02" : "Down_02";
        }
    }
    private void OnSortByZhanGong()
    {
        UISprite btnSprite = m_ZhanGongBtn.transform.FindChild("arrow").GetComponent<UISprite>();
        m_ZhanGongBtn.optionCanBeNone = false;
        if (m_ZhanGongBtn.value)
        {
            bool invertSort = false;
            if (m_CurSortType != SortType.ZhanGong)
            {
                invertSort = false;
            }
            else
            {
                invertSort = !m_InvertSort;
            }
            // Sorts by BangGong, while the row label shows TotalBangGong.
            SetSortType(MemberList, SortType.ZhanGong, invertSort);
            btnSprite.spriteName = invertSort ? "Up_02" : "Down_02";
        }
        
    }
    private void OnSortByHuZhu()
    {
        UISprite btnSprite = m_HuZhuBtn.transform.FindChild("arrow").GetComponent<UISprite>();
        m_HuZhuBtn.optionCanBeNone = false;
        if (m_HuZhuBtn.value)
        {
            bool invertSort = false;
            if (m_CurSortType != SortType.HuZhuTimes)
            {
                invertSort = false;
            }
            else
            {
                invertSort = !m_InvertSort;
            }
            SetSortType(MemberList, SortType.HuZhuTimes, invertSort);
            btnSprite.spriteName = invertSort ? "Up_02" : "Down_02";
        }
    }
    private void OnSortByYunShi()
    {
        UISprite btnSprite = m_YunShiBtn.transform.FindChild("arrow").GetComponent<UISprite>();
        m_YunShiBtn.optionCanBeNone = false;
        if (m_YunShiBtn.value)
        {
            bool invertSort = false;
            if (m_CurSortType != SortType.YunShi)
            {
                invertSort = false;
            }
            else
            {
                invertSort = !m_InvertSort;
            }
            SetSortType(MemberList, SortType.YunShi, invertSort);
            btnSprite.spriteName = invertSort ? "Up_02" : "Down_02";
        }
    }
    private void OnSortByLianJie()
    {
        UISprite btnSprite = m_LingHunBtn.transform.FindChild("arrow").GetComponent<UISprite>();
        m_LingHunBtn.optionCanBeNone = false;
        if (m_LingHunBtn.value)
        {
            bool invertSort = false;
            if (m_CurSortType != SortType.LianJie)
            {
                invertSort = false;
            }
            else
            {
                invertSort = !m_InvertSort;
            }
            SetSortType(MemberList, SortType.LianJie, invertSort);
            btnSprite.spriteName = invertSort ? "Up_02" : "Down_02";
        }
    }
    private void OnSortByLvOnline()
    {
        UISprite btnSprite = m_OnLineStateBtn.transform.FindChild("arrow").GetComponent<UISprite>();
        m_OnLineStateBtn.optionCanBeNone = false;
        if (m_OnLineStateBtn.value)
        {
            bool invertSort = false;
            if (m_CurSortType != SortType.Online)
            {
                invertSort = false;
            }
            else
            {
                invertSort = !m_InvertSort;
            }
            // By default members with OnlineState 1 come before those with 0; inverted, offline
            // members come first.
            SetSortType(MemberList, SortType.Online, invertSort);
            btnSprite.spriteName = invertSort ? "Up_02" : "Down_02";
        }
    }

    /// <summary>
    /// Turning the toggle on sends 0 and turning it off sends 1, which matches RefreshZhanMengInfo
    /// setting the toggle on when IsVerify is 0. Ignored until guild details arrive, since the
    /// request needs BHID.
    /// </summary>
    private void OnAutoApplyChange()
    {
        if (null == ZhanMengDetailData)
        {
            return;
        }
        GameInstance.Game.SpriteUpdateBHVerify(ZhanMengDetailData.BHID, m_toggleAutoApply.value ? 0 : 1);
    }

    /// <summary>
    /// 退出战盟
    /// </summary>
    private void OnSubmitExit()
    {
        // When InLostCity reports true, leaving is refused with a hint and no request is sent.
        if (LostCityInfoUILogic.InLostCity())
        {
            Super.HintMainText(Localization.Get("STR_ZHENGZAIMISHIZHICHENG5929"));
            return;
        }
        // 盟主按 解散 && 盟众不足1
        
        if (Global.IsBangHuiLeader(Global.Data.roleData, ZhanMengDetailData))               
        {
            // A leader can disband only when TotalNum is 1 or less. With 2 or more members a hint
            // is shown and nothing is sent. RefreshItemList lowers TotalNum after each removal, so
            // this check follows kicks made from this window.
            if (ZhanMengDetailData.TotalNum > 1) 
            {
                Super.HintMainText(Localization.Get("STR_ZHISHENGMENGZHURENSHI5930"));
                return;
            }
            
            string str = string.Format(Localization.Get("STR_NINQUERENYAOJIESAN5931"), ZhanMengDetailData.BHName);

            TMUITool.MessageBox(
                str,
                delegate(GameObject sv)
               {
                   // On confirmation, before the quit request, tip 302 is switched off and red
                   // packet list 2 is cleared if it exists.
                   ActivityTipManager.SetActivityTipItemActive(302, false);
                   if(RedBagUILogic.RedPacketDic != null && RedBagUILogic.RedPacketDic.RedPacketsList != null &&
                   RedBagUILogic.RedPacketDic.RedPacketsList.ContainsKey(2))
                   {
                       RedBagUILogic.RedPacketDic.RedPacketsList[2].Clear();
                   }
                   // Disbanding and leaving send the same quit request with the player's Faction;
                   // the two branches differ only in the confirmation text and the cleanup above.
                   GameInstance.Game.SpriteQuitFromBangHui((int)Global.Data.roleData.Faction);
               },
              null, string.Empty, string.Empty, true);
        }
        else
        {
            // 退出战盟
            string str = string.Format(Localization.Get("STR_NINQUERENYAOTUICHU2563"), ZhanMengDetailData.BHName);

            TMUITool.MessageBox(
                str,
                delegate(GameObject sv)
                {
                    GameInstance.Game.SpriteQuitFromBangHui((int)Global.Data.roleData.Faction);
                },
               null, string.Empty, string.Empty, true);
        }
    }

    /// <summary>
    /// 获得战盟职位名称
    /// </summary>
    private string GetZhanMengJobName(ZhanMengZhiWus BHZhiwu)
    {
        // Maps each post to its localized label by comparing against the enum values in order.
        if (BHZhiwu == ZhanMengZhiWus.ShouLing)
        {
            return Localization.Get("STR_MENGZHU3233");
        }
        else if (BHZhiwu == ZhanMengZhiWus.FuShouLing)
        {
            return Localization.Get("STR_FUMENGZHU3232");
        }
        else if (BHZhiwu == ZhanMengZhiWus.NeiZhengGuan)
        {
            return Localization.Get("STR_NEIZHENGGUAN5932");
        }
        else if (BHZhiwu == ZhanMengZhiWus.JingYingChengYuan)
        {
            return Localization.Get("STR_JINGYINGCHENGYUAN5933");
        }
        else if (BHZhiwu == ZhanMengZhiWus.NormalChengYuan)
        {
            return Localization.Get("STR_ZHENGSHICHENGYUAN5934");
        }
        else
        {
            // Any value not matched above, including 0 and LinShiChengYuan, gets this last label.
            return Localization.Get("STR_LINSHICHENGYUAN5935");
        }
    }
    /// <summary>
    /// 获取职务对应的图标名称
    /// </summary>
    private string GetZhanMengJobSpriteName(ZhanMengZhiWus BHZhiwu)
    {
        if (BHZhiwu == ZhanMengZhiWus.ShouLing)
        {
            return "ZhanMeng_MengZhu";
        }
        else if (BHZhiwu == ZhanMengZhiWus.FuShouLing)
        {
            return "ZhanMeng_FuMengZhu";
        }
        else if (BHZhiwu == ZhanMengZhiWus.NeiZhengGuan)
        {
            return "ZhanMeng_NeiZhengGuan";
        }
        // Only the top three posts have an icon. Others get an empty name, and AddZhanMengItem
        // uses that to move the label.
        return string.Empty;
    }

    /// <summary>
    /// Handler for the member list reply. It applies the saved column and direction again, so a
    /// refresh keeps the chosen order. On first open that order is Default.
    /// </summary>
    public void RefreshUI(List<BangHuiMemberData> memberList)
    {
        SetSortType(memberList, m_CurSortType, m_InvertSort);
    }
    /// <summary>
    /// 刷新玩家列表
    /// </summary>
    private void RfreshMemberList(List<BangHuiMemberData> memberList, bool isDisplayAll = true)
    {
        // A null or empty list leaves the old rows on screen and MemberList unchanged.
        if (null == memberList || memberList.Count == 0)
        {
            // 战盟人员数据为null
            return;
        }
        // The scroll view is reset before the grid is cleared and again after Reposition, so the
        // new rows start at the top.
        m_ScrollView.ResetPosition();
        TMTools.ClearAllChild(m_RolesGrid.transform);
        MemberList = memberList;
        // ItemList holds only the rows actually built. With online-only on it has fewer entries
        // than MemberList, and RefreshItemList and OnMenuClickHandler look rows up here.
        ItemList = new List<FightTeamManagerItem>();
        for (int i = 0; i < memberList.Count; i++)
        {
            // Only OnlineState 0 is hidden by the online-only filter.
            if(!isDisplayAll && memberList[i].OnlineState == 0)
            {
                continue;
            }
            
            FightTeamManagerItem item = AddZhanMengItem(memberList[i]);
            ItemList.Add(item);
        }
        m_RolesGrid.Reposition();
        m_ScrollView.ResetPosition();

        // Every row needs a TweenScale in its children. Its itemIndex is set to the row's position
        // in the grid before it plays.
        var itemList = m_RolesGrid.GetChildList();
        for (int i = 0; i < itemList.Count; i++)
        {
            TweenScale tweenAlpha = itemList[i].GetComponentInChildren<TweenScale>();
            tweenAlpha.itemIndex = i;
            tweenAlpha.PlayForward();
        }
    }

    /// <summary>
    /// 添加战盟成员信息
    /// </summary>
    private FightTeamManagerItem AddZhanMengItem(BangHuiMemberData data)
    {
        // A copy of the template row is added to the grid and activated. If it has no
        // FightTeamManagerItem, null is returned before any field is filled.
        GameObject item = NGUITools.AddChild(m_RolesGrid.gameObject,m_RoleItem);
        item.SetActive(true);
        FightTeamManagerItem playerItem = item.GetComponent<FightTeamManagerItem>();
        if (playerItem == null)
        {
            return null ;
        }

        playerItem.Lbl_PlayerName.text = data.RoleName;
        playerItem.Lbl_PlayerZhanLi.text = data.BangHuiMemberCombatForce.ToString();
        playerItem.Lbl_PlayerLevel.text = Global.SetLevel(data.Level);
        // MyJob is updated here as a side effect of building the local player's row.
        if (data.RoleID == Global.Data.roleData.RoleID)
        {
            MyJob = data.BHZhiwu;
        }
        playerItem.Lbl_Job.text = GetZhanMengJobName((ZhanMengZhiWus)data.BHZhiwu);
        // This is the label position when a post icon is shown. Posts without an icon move the
        // label to y -2 below.
        playerItem.Lbl_Job.transform.localPosition = new Vector3(-3f, -9f, 0f);
        if (playerItem.lblJobSprite != null)
        {
            playerItem.lblJobSprite.spriteName = GetZhanMengJobSpriteName((ZhanMengZhiWus)data.BHZhiwu);
            if (string.IsNullOrEmpty(playerItem.lblJobSprite.spriteName))
            {
                playerItem.Lbl_Job.transform.localPosition = new Vector3(-3f, -2f, 0f);
            }
            else
            {
                playerItem.lblJobSprite.MakePixelPerfect();
            }
        }
        
        playerItem.data = data;
        // Only OnlineState 1 counts as online here, while RfreshMemberList hides only 0.
        playerItem.isOnline = data.OnlineState == 1;
        playerItem.Job = data.BHZhiwu;
        playerItem.RoleId = data.RoleID;
        playerItem.SetVipLabel(data.VIPExp);
        playerItem.SetLastOnlineLabel(data.LogOffTime);

        // 战盟不判断跨服情况
        playerItem.IsMe.SetActive(Global.Data.RoleID == data.RoleID);

        ZhanMengJiBieVO zmLevelInfo = ConfigVO<ZhanMengJiBieVO>.Instance.GetData(ZhanMengDetailData.QiLevel);

        SetHeadIconTex(playerItem.IconImg.gameObject, Global.CalcOriginalOccupationID(data.Occupation), data.openid, data.headIconURL, 80, 80, 5);
        playerItem.occImg.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(data.Occupation, (int)data.ZhuanZhiLv));
        playerItem.Lbl_ZhanGong.text = data.TotalBangGong+ string.Empty;
        
        // 寻宝陨石
        GeRenYunShiVO ygsInfo = ConfigVO<GeRenYunShiVO>.Instance.GetData(data.YunShi);
        // For an unknown YunShi id, Lbl_YunShi keeps the template's text.
        if (ygsInfo != null)
        {
            playerItem.Lbl_YunShi.text = string.Format("[{0}]{1}[-]", GoodsManager.GetGoodsQualityColor(ygsInfo.PinZhi), ygsInfo.Name);
        }

        // 传导免疫 处理
        if (ZhanMengJiBieVO.HaveZhanMengQuanXian(ZhanMengDetailData.QiLevel, 2))
        {
            // 设置 传导次数显示
            if (Global.Data.RoleID == data.RoleID) // 我
            {
                playerItem.IsMe.SetActive(true);
                playerItem.Lbl_LianJie.gameObject.SetActive(true);


                // 传导次数
                int zhudongCishu = Global.GetRoleCommonUseParamsValue((int) ERoleCommonParams.ChuanGongTimes);
                int bedongCishu = Global.GetRoleCommonUseParamsValue((int) ERoleCommonParams.ChuanGongBeiDongTimes);
                int chuandaoCishu = zhudongCishu + bedongCishu;
                int CanUseChuandaoCishu = ConfigSystemParam.GetSystemParamIntNumByName("ChuanDaoAwardTimes");
                // The local player's row shows today's uses as active plus passive, capped at
                // ChuanDaoAwardTimes. Example: 3 active and 4 passive with a cap of 5 shows 5 of
                // 5.
                chuandaoCishu = Mathf.Min(chuandaoCishu, CanUseChuandaoCishu);

                playerItem.Lbl_LianJie.spacingY = 8;
                playerItem.Lbl_LianJie.text = string.Format(Localization.Get("STR_JINRISHOUYICISHU5936"), chuandaoCishu,
                    CanUseChuandaoCishu);
            }
            else
            {
                // Other members' rows hide the count label. Their button is shown, and renamed
                // ChuangGongBtn, only when CheckCanChuanGong passes.
                playerItem.Lbl_LianJie.gameObject.SetActive(false);
                playerItem.IsMe.SetActive(false);

                // 可见的显示传导内容
                bool showChuanDao = CheckCanChuanGong(data, false);
                playerItem.ChuanGong.gameObject.SetActive(showChuanDao);
                if (showChuanDao)
                {
                    playerItem.ChuanGong.gameObject.name = "ChuangGongBtn";
                }
            }

            // ProcessHuZhu runs only for online members, and only inside the branch where the
            // guild level grants permission 2.
            if (playerItem.isOnline)
            {
                playerItem.ProcessHuZhu();
            }
        }
        else
        {
            // Below that guild level the button is hidden and the label shows the level returned
            // by GetOpenLevel(2).
            playerItem.ChuanGong.gameObject.SetActive(false);
            int openLevel = ZhanMengJiBieVO.GetOpenLevel(2);
            playerItem.Lbl_LianJie.text = string.Format(Localization.Get("STR_ZHANMENGJIHOUKAIQI5937"), openLevel);
        }

        // 传功按钮
        if (playerItem.ChuanGong.gameObject.activeSelf)
        {
            // Runs after both branches: a visible button is then kept only for online members
            // other than the local player.
            playerItem.ChuanGong.gameObject.SetActive(playerItem.isOnline && !(Global.Data.RoleID == data.RoleID));
        }
        
        // A row click goes to ShowTipsPart with the row's role id, e.ID as the target's post, and
        // the displayed name.
        playerItem.DPSelectedItem = delegate(object s, DPSelectedItemEventArgs e)
        {
            ShowTipsPart(s as FightTeamManagerItem, playerItem.RoleId, e.ID, playerItem.Lbl_PlayerName.text);
        };

        return playerItem;
    }

    /// <summary>
    /// 获取战盟等级
    /// </summary>
    public int GetZhanMengLv()
    {
        // Returns 0 before details arrive, which fails the permission check in CheckCanChuanGong.
        if (null == ZhanMengDetailData)
        {
            return 0;
        }

        return ZhanMengDetailData.QiLevel;
    }

    /// <summary>
    /// 检测一个人是否有传导资格
    /// </summary>
    public static bool CheckCanChuanGong(BangHuiMemberData data, bool showMsg = false)
    {
        // Allowed only on normal maps and the guild territory scene. Anywhere else it returns
        // false, with a hint when showMsg is set. The guild level check applies only while a
        // window is open; without one, only the level gap is checked.
        switch (Global.GetMapSceneUIClass())
        {
            case SceneUIClasses.Normal:
            case SceneUIClasses.ZhanMengLingDi:
                if (null != Instance && Instance.isOpen())
                {
                    int zhanMengLv = Instance.GetZhanMengLv();
                    bool isOpen = ZhanMengJiBieVO.HaveZhanMengQuanXian(zhanMengLv, 2);
                    if (!isOpen)
                    {
                        if (showMsg)
                        {
                            Super.HintMainText(string.Format(Localization.Get("STR_ZHANMENGDENGJIXUYAO5939"), 2));
                        }
                        return false;
                    }
                }

                // Passes when the absolute level gap is at least ChuanDaoJiBieCha. Example: with a
                // threshold of 10, levels 120 and 105 give a gap of 15 and pass, while 120 and 115
                // give 5 and fail. Before InitZhanMengParam runs the threshold is -1, so any gap
                // passes.
                if (Mathf.Abs(Global.Data.roleData.Level - data.Level) >= ChuanDaoJiBieCha)
                {
                    return true;
                }
                break;

            default:
                if (showMsg)
                {
                    Super.HintMainText(Localization.Get("STR_GAIDITUWUFAJIN5938"));
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// 战盟排序
    /// </summary>
    private void SetSortType(List<BangHuiMemberData> memberList, SortType sortType, bool invertSort = false)
    {
        // Column and direction are saved even when the list is null, so the next RefreshUI uses
        // them.
        m_CurSortType = sortType;
        m_InvertSort = invertSort;
        if (null == memberList)
        {
            return;
        }

        // Null entries are removed in place, and i steps back so the element that moved into slot
        // i is also checked.
        for (int i = 0; i < memberList.Count; i++)
        {
            if (null == memberList[i])
            {
                memberList.RemoveAt(i);
                i--;
            }
        }

        switch (sortType)
        {
            case SortType.Default:
                memberList = SortByDefault(memberList);
                break;
            case SortType.Lv:
                memberList = SortByLv(memberList, invertSort);
                break;
            case SortType.ZhanLi:
                memberList = SortByZhanLi(memberList, invertSort);
                break;
            case SortType.ZhiWu:
                memberList = SortByZhiWu(memberList, invertSort);
                break;
            case SortType.ZhanGong:
                memberList = SortByZhanGong(memberList, invertSort);
                break;
            case SortType.HuZhuTimes:
                memberList = SortByHuZhuTimes(memberList, invertSort);
                break;
            case SortType.YunShi:
                memberList = SortByYunShi(memberList, invertSort);
                break;
            case SortType.LianJie:
                memberList = SortByLianJie(memberList, invertSort);
                break;
            case SortType.Online:
                memberList = SortByOnLine(memberList, invertSort);
                break;
        }


        // Most sorts reorder the caller's list in place, while Default and ZhiWu return a new
        // list. Either way, RfreshMemberList stores the result as MemberList.
        RfreshMemberList(memberList, !OnLineOnlyToggle.value);
    }

    /// <summary>
    /// Online members with a post come first, lowest post value first. Online members with post 0
    /// follow, highest level first. Offline members come last, earliest LogOffTime first. Example:
    /// online leader (1), online deputy (2), then online post-0 members at levels 90 and 80, then
    /// offline members.
    /// </summary>
    private List<BangHuiMemberData> SortByDefault(List<BangHuiMemberData> memberList)
    {
        List<BangHuiMemberData> offLines = new List<BangHuiMemberData>();
        List<BangHuiMemberData> speicalRoles = new List<BangHuiMemberData>();
        List<BangHuiMemberData> normalRoles = new List<BangHuiMemberData>();
        List<BangHuiMemberData> result = new List<BangHuiMemberData>();
        for (int i = 0; i < memberList.Count; i++)
        {
            var m_member = memberList[i];
            // Only OnlineState 1 counts as online; any other value goes into offLines.
            if (m_member.OnlineState == 1)
            {
                if (m_member.BHZhiwu != 0)
                {
                    speicalRoles.Add(m_member);
                }
                else
                {
                    normalRoles.Add(m_member);
                }
            }
            else
            {
                offLines.Add(m_member);
            }
        }

        speicalRoles.Sort((a, b) => a.BHZhiwu - b.BHZhiwu);
        normalRoles.Sort((a, b) => b.Level - a.Level);
        offLines.Sort((a, b) => (int)(a.LogOffTime - b.LogOffTime));
        result.AddRange(speicalRoles);
        result.AddRange(normalRoles);
        result.AddRange(offLines);
        return result;
    }

    /// <summary>
    /// The compared fields are subtracted. The default direction puts the larger value first and
    /// the inverted one puts the smaller first.
    /// </summary>
    private List<BangHuiMemberData> SortByLv(List<BangHuiMemberData> memberList, bool invertSort)
    {
        memberList.Sort(
            delegate(BangHuiMemberData a, BangHuiMemberData b)
            {
                return invertSort ? (a.Level - b.Level) : (b.Level - a.Level);
            });
        return memberList;
    }
    private List<BangHuiMemberData> SortByZhanLi(List<BangHuiMemberData> memberList, bool invertSort)
    {
        memberList.Sort(
            delegate(BangHuiMemberData a, BangHuiMemberData b)
            {
                return invertSort ? (a.BangHuiMemberCombatForce - b.BangHuiMemberCombatForce) : (b.BangHuiMemberCombatForce - a.BangHuiMemberCombatForce);
            });
        return memberList;
    }
    /// <summary>
    /// Members with a post are sorted by post value and kept apart from post 0, whose members stay
    /// in input order. Default: posts ascending (leader first), then post 0. Inverted: post 0
    /// first, then posts descending.
    /// </summary>
    private List<BangHuiMemberData> SortByZhiWu(List<BangHuiMemberData> memberList, bool invertSort)
    {
        List<BangHuiMemberData> thirdZhiwu = new List<BangHuiMemberData>();
        List<BangHuiMemberData> speciaRoles = new List<BangHuiMemberData>();
        List<BangHuiMemberData> result = new List<BangHuiMemberData>();
        for (int i = 0; i < memberList.Count; i++)
        {
            if (memberList[i].BHZhiwu == 0)
            {
                speciaRoles.Add(memberList[i]);
            }
            else
            {
                thirdZhiwu.Add(memberList[i]);
            }
        }

        thirdZhiwu.Sort(delegate(BangHuiMemberData a, BangHuiMemberData b)
        {
            return invertSort ? (b.BHZhiwu - a.BHZhiwu) : (a.BHZhiwu - b.BHZhiwu);
        });

        if (invertSort)
        {
            result.AddRange(speciaRoles);
            result.AddRange(thirdZhiwu);
        }
        else
        {
            result.AddRange(thirdZhiwu);
            result.AddRange(speciaRoles);
        }

        return result;
    }
    private List<BangHuiMemberData> SortByZhanGong(List<BangHuiMemberData> memberList, bool invertSort)
    {
        memberList.Sort(delegate(BangHuiMemberData a, BangHuiMemberData b)
        {
            return invertSort ? (a.BangGong - b.BangGong) : (b.BangGong - a.BangGong);
        });
        return memberList;
    }
    private List<BangHuiMemberData> SortByHuZhuTimes(List<BangHuiMemberData> memberList, bool invertSort)
    {
        memberList.Sort(delegate(BangHuiMemberData a, BangHuiMemberData b)
        {
            return invertSort ? (0) : (0);
        });
        return memberList;
    }
    private List<BangHuiMemberData> SortByYunShi(List<BangHuiMemberData> memberList, bool invertSort)
    {
        memberList.Sort(delegate(BangHuiMemberData a, BangHuiMemberData b)
        {
            return invertSort ? (0) : (0);
        });
        return memberList;
    }
    private List<BangHuiMemberData> SortByLianJie(List<BangHuiMemberData> memberList, bool invertSort)
    {
        memberList.Sort(delegate(BangHuiMemberData a, BangHuiMemberData b)
        {
            return invertSort ? (0) : (0);
        });
        return memberList;
    }
    private List<BangHuiMemberData> SortByOnLine(List<BangHuiMemberData> memberList, bool invertSort)
    {
        memberList.Sort(delegate(BangHuiMemberData a, BangHuiMemberData b)
        {
            return invertSort ? (a.OnlineState - b.OnlineState) : (b.OnlineState - a.OnlineState);
        });
        return memberList;
    }

    /// <summary>
    /// 刷新战盟信息
    /// </summary>
    public void RefreshZhanMengInfo(BangHuiDetailData data)
    {
        // The details are stored first because the checks below and other handlers read
        // ZhanMengDetailData.
        ZhanMengDetailData = data;
        // IsVerify 0 shows the auto toggle as on; OnAutoApplyChange maps it back the other way.
        m_toggleAutoApply.value = (data.IsVerify == 0);
        if(Global.IsBangHuiLeader(Global.Data.roleData, ZhanMengDetailData))
        {
            m_Btn_ApplayList.gameObject.SetActive(true);
        }
        else
        {
            m_Btn_ApplayList.gameObject.SetActive(false);
        }

        // The quit button always gets the same label; OnSubmitExit decides whether pressing it
        // disbands or leaves.
        m_Btn_Quit.Label.text = Localization.Get("STR_TUICHUZHANMENG792");

        // The apply button is shown to the leader and, through this check, to deputies; everyone
        // else has it hidden.
        if(Global.GetBangHuiZhiWuByRoleID(Global.Data.roleData, ZhanMengDetailData) == (int)ZhanMengZhiWus.FuShouLing)
        {
            m_Btn_ApplayList.gameObject.SetActive(true);
        }

        // The parent grid is repositioned so the visible buttons are laid out again after the
        // apply button is shown or hidden.
        m_Btn_ApplayList.gameObject.transform.parent.GetComponent<UIGrid>().Reposition();
        
    }

    /// <summary>
    /// 显示弹出提示按钮
    /// </summary>
    /// <param name="item"></param>
    /// <param name="RoleID"></param>
    /// <param name="OtherJob"></param>
    /// <param name="OtherName"></param>
    private void ShowTipsPart(FightTeamManagerItem item, int RoleID, int OtherJob, string OtherName)
    {
        if (null == item)
        {
            return;
        }
        if (isOpen())
        {
            // The clicked row is stored even when the method returns for the player's own row, so
            // the menu handler acts on the last clicked row.
            m_CurFightTeamItem = item;
            if (RoleID == Global.Data.roleData.RoleID || null == ZhanMengDetailData)   // 如果自己是本人，returm
            {
                return;
            }
            OtherId = RoleID;
            // Menu keys are TipsLookType values. Look, Chat, Team, CopyName and Friend are always
            // offered, and SendFlower only for online targets.
            Dictionary<int, string> arg = new Dictionary<int, string>();
            arg.Add((int)TipsLookType.Look, Localization.Get("STR_CHAKANXINXI3057"));
            arg.Add((int)TipsLookType.Chat, Localization.Get("STR_YAOQINGLIAOTIAN5940"));
            arg.Add((int)TipsLookType.Team, Localization.Get("STR_ZUDUIYAOQING5941"));
			arg.Add((int)TipsLookType.CopyName, Localization.Get("STR_FUZHIMINGCHENG1499"));

            // A leader clicking a deputy gets transfer, demote and kick. A leader clicking anyone
            // else gets kick, plus appoint deputy when isHaveFuMengZhuKongWei allows it. A deputy
            // gets kick when the target's post is 0 or 2 or higher, which leaves out the leader.
            // Other posts get no management entries.
            if (MyJob == (int)ZhanMengZhiWus.ShouLing && OtherJob == (int)ZhanMengZhiWus.FuShouLing)
            {
                arg.Add((int)TipsLookType.ZhuanMengZhu, Localization.Get("STR_ZHUANRANGMENGZHU5942")); // 转让盟主
                arg.Add((int)TipsLookType.JiangMengZhong, Localization.Get("STR_JIANGWEIMENGZHONG5943"));
                arg.Add((int)TipsLookType.TiChu, Localization.Get("STR_TICHUZHANMENG2979"));
            }
            else if (MyJob == (int)ZhanMengZhiWus.ShouLing && OtherJob != (int)ZhanMengZhiWus.FuShouLing) // 盟主
            {
                bool resulet = isHaveFuMengZhuKongWei();
                if (resulet)
                {
                    arg.Add((int)TipsLookType.RenFuMengZhu, Localization.Get("STR_RENMINGFUMENGZHU5944")); // 任命副盟主
                }
                arg.Add((int)TipsLookType.TiChu, Localization.Get("STR_TICHUZHANMENG2979")); // 踢出战盟
            }
            else if (MyJob == (int)ZhanMengZhiWus.FuShouLing) // 副盟主
            {
                if ((OtherJob == 0 || (OtherJob >= (int)ZhanMengZhiWus.FuShouLing)))
                {
                    arg.Add((int)TipsLookType.TiChu, Localization.Get("STR_TICHUZHANMENG2979"));
                }
            }
            if (item.data.OnlineState == 1)
            {
                arg.Add((int)TipsLookType.SendFlower, Localization.Get("STR_ZENGSONGXIANHUA46"));
            }
            arg.Add((int)TipsLookType.Friend, Localization.Get("STR_JIAWEIHAOYOU1164"));
            
            // The menu is shown on this window's panel at 5 above its depth.
            TMUITool.ShowMenuWidget(arg,
                new MenuUIWidget.MenuItemClickHandler(OnMenuClickHandler), aTmUIPanel.transform, WindowDepth + 5);
        }
    }

    private void OnMenuClickHandler(int idx)
    {
        // Any enabled selection highlight on a row is hidden, whichever entry was chosen.
        for (int i = 0; i < ItemList.Count; i++)
        {
            if (ItemList[i].Spr_Select.enabled)
            {
                ItemList[i].Spr_Select.gameObject.SetActive(false);
            }
        }

        // name is empty when no row is stored. Friend and Chat rebuild it with the guild's zone
        // id.
        string name = null == m_CurFightTeamItem ? string.Empty : m_CurFightTeamItem.Lbl_PlayerName.text;
        switch ((TipsLookType)idx)
        {
            case TipsLookType.Look:
                if (null != m_CurFightTeamItem)
                {
                    GameInstance.Game.SpriteGetOtherAttrib(m_CurFightTeamItem.RoleId, false);
                }
                break;
            case TipsLookType.ZhuanMengZhu:
                
                // Transfer asks for confirmation first, while appointing a deputy below is sent at
                // once.
                TMUITool.MessageBox(Localization.Get("STR_ZHANMENGZHIYOUYIMING5945"),
                    delegate(GameObject sv)
                    {
                        if (null != ZhanMengDetailData)
                        {
                            // Sent as a post change of OtherId to ShouLing. The reply goes through
                            // NotifyBangHuiMemberZhiWu, which reloads details and members.
                            GameInstance.Game.SpriteUpdateBHMemberZhiWu(ZhanMengDetailData.BHID, OtherId, (int)ZhanMengZhiWus.ShouLing);
                        }
                    },
                    null, string.Empty, string.Empty, true);
                break;
            case TipsLookType.RenFuMengZhu:
                if (null != ZhanMengDetailData)
                {
                    GameInstance.Game.SpriteUpdateBHMemberZhiWu(ZhanMengDetailData.BHID, OtherId, (int)ZhanMengZhiWus.FuShouLing);
                }
                break;
            case TipsLookType.TiChu:
                if (null != m_CurFightTeamItem)
                {
                    DeleMember(m_CurFightTeamItem.RoleId, name);
                }
                break;
            case TipsLookType.TanHe:
                // After confirmation, the request is sent with an empty string argument.
                string datetxt = Localization.Get("STR_QUERENXIANGBENMENGSUO5946");

                TMUITool.MessageBox(datetxt,
                    delegate(GameObject sv)
                    {
                        GameInstance.Game.SpriteZhanMengTanHeCmd(String.Empty);
                    },
                    null, string.Empty, string.Empty, true);
                break;
            case TipsLookType.Friend:
                if (ZhanMengDetailData != null)
                {
                    name = Global.FormatRoleName(ZhanMengDetailData.ZoneID, name);
                }
                if (null != m_CurFightTeamItem)
                {
                    GameInstance.Game.SpriteAddFriend(m_CurFightTeamItem.RoleId, name, 0);
                }
                break;
            case TipsLookType.JiangMengZhong:

                TMUITool.MessageBox(string.Format(Localization.Get("STR_SHIFOUJIANGCONGFUMENG5947"), name),
                    delegate(GameObject sv)
                    {
                        // Demoting sets the target's post to NormalChengYuan.
                        GameInstance.Game.SpriteUpdateBHMemberZhiWu(ZhanMengDetailData.BHID, OtherId, (int)ZhanMengZhiWus.NormalChengYuan);
                    },
                    null, string.Empty, string.Empty, true);
                break;
            case TipsLookType.Chat:

                if (null != m_CurFightTeamItem && ZhanMengDetailData != null)
                {
                    name = Global.FormatRoleName(ZhanMengDetailData.ZoneID, m_CurFightTeamItem.Lbl_PlayerName.text);
                }
                if (null != m_CurFightTeamItem && null != m_CurFightTeamItem.data)
                {
                    PlayZone.GetInstance().ShowPrivateChat(
                        m_CurFightTeamItem.RoleId,
                        name,
                        Global.Data.roleData.ZoneID,
                        m_CurFightTeamItem.data.Level,
                        m_CurFightTeamItem.data.Occupation,
                        m_CurFightTeamItem.data.Sex,
                        m_CurFightTeamItem.data.openid, 
                        m_CurFightTeamItem.data.headIconURL);
                }
                // After private chat opens, the top bar's return callback is cleared and this
                // window is closed.
                if (GameUIFrameLogic.GetInstance().m_iPublicTopUILogic != null)
                {
                    GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.OnCloseReturnCallBack = null;
                }
                TMUITool.UI(UIWinowsType(), false, false, true);
                break;
            case TipsLookType.Team: 
                {
                    SceneUIClasses type = Global.GetMapSceneUIClass();
                    // Invites are refused in the listed scene classes and when InLostCity is true.
                    // Otherwise, a member already in a copy team gets a hint instead of an invite.
                    if (type == SceneUIClasses.KFXuHuanFuBen || type == SceneUIClasses.LuoLanChengZhan
                        || type == SceneUIClasses.TieXueLuJing || type == SceneUIClasses.PKKing
                        || LostCityInfoUILogic.InLostCity(Global.GetMapSceneUIClass()))
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"));
                    }
                    else
                    {
                        if (m_CurFightTeamItem != null)
                        {
                            if (TeamUIManager.IsPlayerInCopyTeam(m_CurFightTeamItem.data.RoleID))
                            {
                                Super.HintMainText(Localization.Get("STR_GAIWANJIAYIJINGZAI3919"));
                            }
                            else
                            {
                                TeamUIManager.RequestInviteRole(m_CurFightTeamItem.data.RoleID);
                            }
                        }
                    }
                }
                break;
			case TipsLookType.CopyName:
                if (null == m_CurFightTeamItem || null == m_CurFightTeamItem.data)
			    {
			        break;
			    }
                Super.HintMainText(Localization.Get("STR_YICHENGGONGJIANGJIAOSE5948"));
			    // Copies the member's RoleName, not the displayed label, through the Java plugin.
			    AldaRix.JavaPlugins.QMQJJava.SetClipBoardData(m_CurFightTeamItem.data.RoleName);
			    break;

            case TipsLookType.SendFlower:
		        // return and break end the method the same way here, since nothing follows the
		        // switch.
		        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Flower, false, false))
		        {
		            Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"));
		            return;
		        }


                // The flower window opens only on normal maps or guild territory, and then gets
                // OtherId as its target if it is open. Maps where isKuaFuMap is true and all other
                // scenes get different hints.
                if (Global.GetMapSceneUIClass() == SceneUIClasses.ZhanMengLingDi
                    || Global.GetMapSceneUIClass() == SceneUIClasses.Normal)
                {
                    TMUITool.UI(UIWindows_Type.E_UIWindows_FlowerUI, true, false, true);

                    FlowerUILogic m_FlowerUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(UIWindows_Type.E_UIWindows_FlowerUI) as FlowerUILogic;
                    if (m_FlowerUILogic != null && m_FlowerUILogic.isOpen())
                    {
                        m_FlowerUILogic.InitTargetData(OtherId);
                    }
                }
                else if (Global.isKuaFuMap())
                {
		            Super.HintMainText(Localization.Get("STR_WUFAZAIKUAFUSHI335"));
		        }
		        else
		        {
		            Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUYUN155"));
		        }
		        break;
        }
    }
    
    private bool isHaveFuMengZhuKongWei()
    {
        // Counts MgrItemList entries with post FuShouLing and compares the count with FuMengZhuNum
        // from the level config, or with 2 when the level has no config row. A null list counts as
        // a free slot. Example: a limit of 2 with one deputy returns true.
        if (null == ZhanMengDetailData.MgrItemList)
        {
            return true;
        }
        int FuMengZhuNum = 0;
        for (int i = 0; i < ZhanMengDetailData.MgrItemList.Count; i++)
        {
            if (ZhanMengDetailData.MgrItemList[i].BHZhiwu == (int)ZhanMengZhiWus.FuShouLing)
            {
                FuMengZhuNum++;
            }
        }

        // 战盟等级副盟主容纳数量
        ZhanMengJiBieVO zmLevelInfo = ConfigVO<ZhanMengJiBieVO>.Instance.GetData(ZhanMengDetailData.QiLevel);
        if (zmLevelInfo != null)
        {
            return FuMengZhuNum < zmLevelInfo.FuMengZhuNum;
        }
        return FuMengZhuNum < 2;
    }
    
    /// <summary>
    /// 检测是否是盟主
    /// </summary>
    public bool IsBangZhu(int roleID)
    {
        // Compares with BZRoleID from the last details; returns false before any details arrive.
        if (null == ZhanMengDetailData)
        {
            return false;
        }

        if (ZhanMengDetailData.BZRoleID == roleID)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// 删除成员
    /// </summary>
    private void DeleMember(int RoleID,string OtherName)
    {
        // Kicking the role stored as BZRoleID is refused here with a hint. Otherwise a
        // confirmation box sends the remove request with the player's Faction as the guild id.
        if (null == ZhanMengDetailData)
        {
            return;
        }
        bool isLeader = (ZhanMengDetailData.BZRoleID == RoleID);
        if (isLeader)
        {
            Super.HintMainText(Localization.Get("STR_MENGZHUWUFABEIKAI3091"));
            return;
        }

        string datetxt = string.Format(Localization.Get("STR_NINQUERENYAOKAICHU3093"), OtherName);

        TMUITool.MessageBox(datetxt,
            delegate(GameObject sv)
            {
                GameInstance.Game.SpriteRemoveBHMember((int)Global.Data.roleData.Faction, RoleID, OtherName);
            },
            null, string.Empty, string.Empty, true);
    }

    /// <summary>
    /// Handles the removal reply. A negative code asks for the details again and shows a hint for
    /// -1001, -1020 or -1021, or a general hint for any other code, and leaves the rows unchanged.
    /// </summary>
    public void RefreshItemList(int retCode, int bhid, int otherRoleID)
    {
        if(retCode < 0)
        {
            // 刷新战盟信息
            GameInstance.Game.SpriteQueryBangHuiDetail(bhid);
            if (retCode == -1001)
            {
                Super.HintMainText(string.Format(Localization.Get("STR_ZHANMENGYIBUCUNZAI5949")));
            }
            else if (retCode == -1020)
            {
                Super.HintMainText(Localization.Get("STR_GAIWANJIAYIJINGLI3102"));
            }
            else if (retCode == -1021)
            {
                Super.HintMainText(Localization.Get("STR_GAIWANJIAYIBUZAI5950"));
            }
            else
            {
                Super.HintMainText(string.Format(Localization.Get("STR_KAICHUCHENGYUANSHIFA5951")));
            }
            return;
        }

        // On success, the matching row is destroyed at once and removed from ItemList. MemberList
        // keeps the member until the next member list reply.
        if (null == ItemList)
        {
            return;
        }

        for (int i = 0; i < ItemList.Count; i++)
        {
            if (ItemList[i].RoleId == otherRoleID)
            {
                FightTeamManagerItem playerItem = ItemList[i];
                Super.HintMainText(playerItem.Lbl_PlayerName.text + Localization.Get("STR_BEIYICHUZHANMENG5952"));
                ItemList.RemoveAt(i);
                UnityEngine.Object.DestroyImmediate(playerItem.gameObject);
                break;
            }
        }

        if (null != ZhanMengDetailData)
        {
            // TotalNum is lowered here even if no matching row was found, so OnSubmitExit's
            // member-count check follows removals.
            ZhanMengDetailData.TotalNum--;
        }
        m_RolesGrid.Reposition();
    }

    /// <summary>
    /// Details and the member list are requested again whether the change worked or not, and the
    /// replies arrive through RefreshZhanMengInfo and RefreshUI. Only failures show a hint.
    /// </summary>
    public void NotifyBangHuiMemberZhiWu(int retCode, int bhid, int otherRoleID, int zhiWu)
    {
        GameInstance.Game.SpriteQueryBangHuiDetail(bhid);
        GameInstance.Game.SpriteGetBangHuiMemberDataList(bhid, SerchType.Serch_NULL);

        if (retCode < 0)
        {
            Super.HintMainText(BangHuiErrorCodes.GetErrorMsg(retCode));
            return;
        }
    }

    /// <summary>
    /// While the apply panel is active, each frame compares the current time in seconds with
    /// LastRecuritTime. Example: with RecruitCD 30 and a post 12 s ago, the button is disabled and
    /// shows 18. From 30 s on it is enabled again.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (m_FightTeamApplyListUI.activeInHierarchy)
        {
            long curTime = Global.GetCorrectLocalTime() / 1000;
            long diff = curTime - LastRecuritTime;
            if (diff < RecruitCD)
            {
                m_Btn_CallUp.isEnabled = false;
                m_Btn_CallUp.Label.text = string.Format(Localization.Get("STR_DENGDAI5956"), RecruitCD - diff);
            }
            else
            {
                m_Btn_CallUp.isEnabled = true;
                m_Btn_CallUp.Label.text = Localization.Get("STR_FABUZHAOMU800");
            }
        }
    }

    /// <summary>
    /// 查看申请列表
    /// </summary>
    public void DisplayApplyList()
    {
        GameObject go;
        Transform tf;
        // The blur backdrop object is created under the apply panel on first use and reused after
        // that. Its texture is fetched whenever it is empty, which happens after CloseApplyList
        // releases it, and it is sized to the first UIRoot's manual height and width.
        if (!m_ApplyListBlurTex)
        {
            go = new GameObject("blur");
            tf = go.transform;
            tf.SetParent(m_FightTeamApplyListUI.transform);
            tf.localPosition = Vector3.zero;
            tf.localScale = Vector3.one;
            m_ApplyListBlurTex = go.AddComponent<UITexture>();
            NGUITools.AddMissingComponent<TMUIAdaption>(go);
        }

        if (m_ApplyListBlurTex != null && m_ApplyListBlurTex.mainTexture == null)
        {
            m_ApplyListBlurTex.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
            m_ApplyListBlurTex.height = UIRoot.list[0].manualHeight;
            m_ApplyListBlurTex.width = UIRoot.list[0].manualWidth;
        }

        m_FightTeamApplyListUI.SetActive(true);

        // With no queued applications, the empty notice is shown and the method returns before the
        // grid is rebuilt, so ApplyItemList keeps its previous rows.
        if (Super.GData.BangHuiUIItemQueue == null || Super.GData.BangHuiUIItemQueue.Count <= 0)
        {
            m_NoApplyRequest.SetActive(true);
            m_HaveApplyRequest.SetActive(false);
            return;
        }
        else
        {
            m_NoApplyRequest.SetActive(false);
            m_HaveApplyRequest.SetActive(true);
        }

        TMTools.ClearAllChild(m_ApplyGrid.transform);
        ApplyItemList = new List<FightTeamEventItem>();

        // Rows are built from Super.GData.BangHuiUIItemQueue in order. Each button's object name
        // is its row index, which OnAgreeApply and OnRefuseApply parse back to find the row.
        for (int i = 0; i < Super.GData.BangHuiUIItemQueue.Count; i++)
        {
            GameObject item = NGUITools.AddChild(m_ApplyGrid.gameObject, m_ApplyRoleItem);
            item.SetActive(true);
            var applyItem = item.GetComponent<FightTeamEventItem>();
            applyItem.SetItemInfo(Super.GData.BangHuiUIItemQueue[i]);
            applyItem.Btn_Agree.MouseLeftButtonUp = OnAgreeApply;
            applyItem.Btn_Agree.gameObject.name = i.ToString();
            applyItem.Btn_Refuse.MouseLeftButtonUp = OnRefuseApply;
            applyItem.Btn_Refuse.gameObject.name = i.ToString();
            ApplyItemList.Add(applyItem);
        }

        m_ApplyGrid.Reposition();
        m_ApplyGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();

        var itemList = m_ApplyGrid.GetChildList();
        for (int i = 0; i < itemList.Count; i++)
        {
            TweenScale tweenAlpha = itemList[i].GetComponentInChildren<TweenScale>();
            tweenAlpha.itemIndex = i;
            // ResetToBeginning makes the rows animate again each time the panel is shown, not only
            // the first time.
            tweenAlpha.ResetToBeginning();
            tweenAlpha.PlayForward();
        }
    }

    /// <summary>
    /// 同意加入战盟
    /// </summary>
    private void OnAgreeApply(GameObject go)
    {
        // The index comes from the button's name. The destroyed row is not removed from
        // ApplyItemList, so the other rows' indexes stay valid.
        var index = int.Parse(go.name);
        var item = ApplyItemList[index].GetComponent<FightTeamEventItem>();
        // The accept request is sent, then the application is removed from the shared queue. The
        // tip is cleared once the queue is empty.
        GameInstance.Game.AddBHMember(item.BangHuiUIData.BHID, item.BangHuiUIData.OtherRoleID, item.BangHuiUIData.OtherRoleName);
        if (Super.GData.BangHuiUIItemQueue != null)
        {
            Super.GData.BangHuiUIItemQueue.Remove(item.BangHuiUIData);
            if (Super.GData.BangHuiUIItemQueue.Count == 0)
            {
                ActivityTipManager.SetActivityTipItemActive((int)ActivityTipTypes.GuildApply, false);
            }
        }

        // The row is detached before Destroy so that Reposition in the same frame no longer lays
        // it out, since Destroy takes effect only at the end of the frame.
        item.gameObject.transform.SetParent(null);
        UnityEngine.Object.Destroy(item.gameObject);
        m_ApplyGrid.Reposition();
    }

    /// <summary>
    /// 拒绝加入战盟
    /// </summary>
    private void OnRefuseApply(GameObject go)
    {
        var index = int.Parse(go.name);
        var item = ApplyItemList[index].GetComponent<FightTeamEventItem>();
        // Same flow as OnAgreeApply, but it sends a refusal and adds a success hint.
        GameInstance.Game.SpriteRefuseApplyToBHMember(item.BangHuiUIData.BHID, item.BangHuiUIData.OtherRoleID);
        if (Super.GData.BangHuiUIItemQueue != null)
        {
            Super.GData.BangHuiUIItemQueue.Remove(item.BangHuiUIData);
            if (Super.GData.BangHuiUIItemQueue.Count == 0)
            {
                ActivityTipManager.SetActivityTipItemActive((int)ActivityTipTypes.GuildApply, false);
            }
        }

        item.gameObject.transform.SetParent(null);
        UnityEngine.Object.Destroy(item.gameObject);
        m_ApplyGrid.Reposition();
        Super.HintMainText(Localization.Get("STR_CAOZUOCHENGGONG5924"));
    }

    /// <summary>
    /// 关闭申请列表
    /// </summary>
    private void CloseApplyList()
    {
        // Only the texture is released. The blur object stays for reuse, and DisplayApplyList
        // fetches a new texture next time.
        if (m_ApplyListBlurTex)
        {
            // The blur texture is released first, and the reference is cleared afterwards.
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_ApplyListBlurTex.mainTexture as RenderTexture, false);
            m_ApplyListBlurTex.mainTexture = null;
        }

        m_FightTeamApplyListUI.SetActive(false);
    }

    /// <summary>
    /// 拒绝全部
    /// </summary>
    private void OnRefuseAll()
    {
        // Does nothing before the panel has been built at least once.
        if (null == ApplyItemList)
        {
            return;
        }

        // Walks from the last row down. Each row gets a refusal, is removed from the shared queue,
        // and is destroyed at once.
        for (int i = ApplyItemList.Count - 1; i >= 0; i--)
        {
            GameInstance.Game.SpriteRefuseApplyToBHMember(ApplyItemList[i].BangHuiUIData.BHID, ApplyItemList[i].BangHuiUIData.OtherRoleID);
            if (Super.GData.BangHuiUIItemQueue != null)
            {
                Super.GData.BangHuiUIItemQueue.Remove(ApplyItemList[i].BangHuiUIData);
                if (Super.GData.BangHuiUIItemQueue.Count == 0)
                {
                    ActivityTipManager.SetActivityTipItemActive((int)ActivityTipTypes.GuildApply, false);
                }
            }

            UnityEngine.Object.DestroyImmediate(ApplyItemList[i].gameObject);
        }

        // Clearing the list means a second click sends nothing until DisplayApplyList builds the
        // rows again.
        ApplyItemList.Clear();
        m_ApplyGrid.Reposition();
    }
    #endregion

    /// <summary>
    /// Switches off the red-dot tips for the listed types, including GuildApply used by this
    /// window. It does not need an open window.
    /// </summary>
    public static void ClearFightTeamHongDian()
    {
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.GuildFuLi, false);
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.GuildIcon, false);
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.GuildApply, false);
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.GuildCanDonate, false);
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.GuildDonate, false);
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.GuildManager, false);
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.GuildHouse, false);
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.LostCity, false);
    }
}
