/*
 * Runs the chat window. InitializeComponent looks up child widgets by name and wires their
 * handlers, and OnUILoadFinish sets Instance and reopens the last channel tab through
 * OnSelectChatTab. Choosing a tab sets the outgoing channel and shows the channel list only on the
 * comprehensive tab. It also tells QiangMaiDataManager when the QiangMai tab is entered or left.
 * Open registers voice and join/quit handlers; Close removes them, clears lists and references,
 * saves the chat record and stops offline sound. Update counts down the goods send delay, ends a
 * voice recording on its timer or on release, and runs a one-second tick; static fields such as
 * Instance and LastChannelSelect outlive one open window.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.GameFramework.Logic;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using LitJson;
using AldaRix.GameFramework;
using System;
using AldaRix.GameEngine;
using UnityEngine;
using AldaRix.GameEngine.Data;
using AldaRix.UIEngine;

/// <summary>
/// 聊天
/// </summary>
public partial class ChatUILogic : SelroRel
{
    /// <summary>
    /// Child-object names in the loaded UI, passed to lookups such as GetTMButton, GetGameObject
    /// and GetLabel in InitializeComponent; a name that does not match the prefab leaves its field
    /// without a widget.
    /// </summary>
    private const string Foreground = "Foreground";
    private const string UnSpeaker = "UnSpeaker";
    private const string Speakering = "Speakering";
    private const string StarsObj = "StarsObj";
    private const string BG = "BG";
    private const string RoleName_Label = "RoleName_Label";
    private const string RoleLocation_Label = "RoleLocation_Label";
    private const string ChatType_Label = "ChatType_Label";
    private const string AudioTime_label = "AudioTime_label";
    private const string Audio_Button = "Audio_Button";
    private const string Red = "Red";
    private const string MeassagePanel = "MeassagePanel";
    private const string Table = "Table";
    private const string ChatTable = "ChatTable";
    private const string Icon = "Icon";
    private const string IdentityLabel = "IdentityLabel";
    private const string VipLevel = "VipLevel";
    private const string Hongbao = "Hongbao";
    protected const string HeadIcon = "HeadIcon";
    protected const string RelationLabel = "RelationLabel";
    protected const string LevelLabel = "LevelLabel";
    protected const string Hongdian = "Hongdian";
    protected const string PrivateRoleName_Label = "PrivateRoleName_Label";
    private const string CostTypeSprite = "CostTypeSprite";
    private const string ItemName = "ItemName";
    private const string CostNum = "CostNum";
    private const string goodIcon = "goodIcon";
    private const string Send_Button = "Send_Button";
    private const string Other_Button = "Other_Button";
    private const string Speaker_Button = "Speaker_Button";
    private const string VoiceInput_Button = "VoiceInput_Button";
    private const string JionZhanMeng_Button = "JionZhanMeng_Button";
    private const string SendZuoBiao_Button = "SendZuoBiao_Button";
    private const string Close_Button = "Close_Button";
    private const string OtherPanelClose_Button = "OtherPanelClose_Button";
    private const string PrivateClose_Button = "PrivateClose_Button";
    private const string Suo_Button = "Suo_Button";
    private const string RecentBtn = "RecentBtn";
    private const string FriendBtn = "FriendBtn";
    private const string Container = "Container";
    private const string HongdianWorld = "HongdianWorld";
    private const string HongdianFaction = "HongdianFaction";
    private const string HongdianOther = "HongdianOther";
    private const string HongdianButton = "HongdianButton";
    private const string InfoLabel = "InfoLabel";
    private const string NewMessageTip = "NewMessageTip";
    private const string nullText = "nullText";
    private const string ExpressionItem = "ExpressionItem";
    private const string MineChatItem = "MineChatItem";
    private const string OtherChatItem = "OtherChatItem";
    private const string BottonUI = "BottonUI";
    private const string PopupList = "PopupList";
    private const string SpeakeringOBJ = "SpeakeringOBJ";
    private const string OtherPanel = "OtherPanel";
    private const string SpeakeringObj = "SpeakeringObj";
    private const string TongYongYuPart = "TongYongYuPart";
    private const string PrivateChat = "PrivateChat";
    private const string NameItem = "NameItem";
    private const string OtherPanel_BG01 = "OtherPanel_BG01";
    private const string BackpackPartSoftClipOBJ = "BackpackPartSoftClipOBJ";
    private const string BackpackPart = "BackpackPart";
    private const string JiaoYiHangItem = "JiaoYiHangItem";
    private const string TextList = "TextList";
    private const string NameTable = "NameTable";
    private const string SellTable = "SellTable";
    private const string Input = "Input";
    private const string Panel = "Panel";
    private const string OtherPanelObj = "OtherPanelObj";
    private const string NameScrollView = "NameScrollView";
    private const string OtherPanelGrid = "OtherPanelGrid";
    private const string KeyBoard_Button = "KeyBoard_Button";
    private const string TextContainer = "TextContainer";
    private const string Voice_Button = "Voice_Button";
    private const string VoiceContainer = "VoiceContainer";
    private const string DisableChat = "DisableChat";
    private const string LeftOBJ = "LeftOBJ";
    private const string PageDot = "PageDot";
    private const string PageScrollView = "PageScrollView";
    private const string PageTable = "PageTable";
    private const string ContentScrollView = "ContentScrollView";
    private const string ContentGrid = "ContentGrid";
    private const string GoodContainer = "GoodContainer";
    private const string XiaoLaBa = "XiaoLaBa";
    private const string LoudSpeak = "LoudSpeak";
    private const string RoleInfoCaiDan = "RoleInfoCaiDan";
    private const string ShowRoleAttributeBtn = "ShowRoleAttributeBtn";
    private const string SiLiangBtn = "SiLiangBtn";
    private const string ZuDuiBtn = "ZuDuiBtn";
    private const string BangHuiBtn = "BangHuiBtn";
    private const string JiaoYiBtn = "JiaoYiBtn";
    private const string AddFriendBtn = "AddFriendBtn";
    private const string CloseRoleInfo = "CloseRoleInfo";
    private const string SiLiaoList_Button = "SiLiaoList_Button";
    private const string SiLiao_Button = "SiLiao_Button";
    private const string ButtonOBJ = "ButtonOBJ";
    private const string privateItem = "privateItem";
    private const string ChatingName = "ChatingName";
    private const string SystemChatItem = "SystemChatItem";
    private const string ChatScrollBar = "ChatScrollBar";
    private const string RecordTable = "RecordTable";
    private const string ChatRecord = "ChatRecord";
    private const string AutoPlay = "AutoPlay";
    private const string DontSeeIt = "DontSeeIt";
    private const string CopyName = "CopyName";
    private const string TipOff = "TipOff";
    private const string HongBao_Button = "HongBao_Button";
    private const string HongBaoResultLbl = "HongBaoResultLbl";
    private const string SendFlower = "SendFlower";
    private const int INT_SCROLL_MAX_LENGTH = 2;
    //////////////////////////////////////////////////////////////////////////
    /// Up
    //////////////////////////////////////////////////////////////////////////
    public static ChatUILogic Instance;
    /// <summary>
    /// Set back to true on every Open, so each opening of the window starts out able to send.
    /// </summary>
    private bool _bIsCanSendChat = true;
    protected const string n_SendBtn = "SendBtn";
    protected const string n_LaBa = "LaBa";
    protected const string n_OtherInfoBtn = "OtherInfoBtn";
    protected const string n_VoiceBtn = "VoiceBtn";
    protected const string n_CloseLoudSpeakBtn = "CloseLoudSpeakBtn";
    ///////
    protected const string n_LaBaHeadIcon = "LaBaHeadIcon";
    protected const string n_LeftNum = "LeftNum";
    protected const string n_LaBaLabel = "LaBaLabel";
    protected const string n_LaBaNameLabel = "LaBaNameLabel";
    protected const string n_LaBaMeassagePanel = "LaBaMeassagePanel";
    protected const string n_LaBaTalk = "LaBaTalk";
    /// <summary>
    /// m_VoiceBtn is polled in Update as the third button that can keep a voice recording going.
    /// </summary>
    protected TMButton m_SendBtn = null;
    protected TMButton m_LaBa = null;
    protected TMButton m_OtherInfoBtn = null;
    protected TMButton m_VoiceBtn = null;
    protected TMButton m_CloseLoudSpeakBtn = null;

    protected const string n_TextInPut = "TextInPut"; // 输入框

    protected UISprite m_LaBaHeadIcon = null;
    protected UILabel m_LeftNum = null;
    protected UILabel m_LaBaLabel = null;
    protected UILabel m_LaBaNameLabel = null;
    protected GameObject m_LaBaMeassagePanel = null;
    protected GameObject m_LaBaTalk = null;
    protected UIInput m_TextInPut = null;
    protected UILabel m_LoudVipLabel;
    private GameObject mLaBaHeadIconGO = null;
    protected UISprite qqVIp;
    private LaBaPanelControl laBaPanelControl;
    private static UIEventListener.VoidDelegate etx;

    private TMButton m_QiuHunBtn;

    //send Button
    private TMButton m_Send_Button;
    //other Button
    private TMButton m_Other_Button;
    //Speaker_Button
    private TMButton m_Speaker_Button;
    //VoiceInput_Button
    private TMButton m_VoiceInput_Button;

    //for zhanmeng to join in
    private TMButton m_JionZhanMeng_Button;
    //for sending coordinate
    private TMButton m_SendZuoBiao_Button;

    //Close_Button
    private TMButton m_Close_Button;
    //OtherPanelClose_Button
    private TMButton m_OtherPanelClose_Button;
    //PrivateClose_Button
    private TMButton m_PrivateClose_Button;

    //other button
    private UISprite m_Suo_Button;
    private UISprite m_RecentBtn;
    private UISprite m_FriendBtn;

    //leftOBJ
    private GameObject m_Container;

    private GameObject m_HongdianWorld;
    private GameObject m_HongdianFaction;
    private GameObject m_HongdianOther;
    private GameObject m_HongdianButton;



    //infoLabel for zhanmeng
    private UILabel m_InfoLabel;
    private UILabel m_NewMessageTip;
    private UILabel m_nullText;
    //prefabs
    private GameObject m_ExpressionItem;
    private GameObject m_MineChatItem;
    private GameObject m_OtherChatItem;

    private GameObject m_BottonUI;
    private GameObject m_PopupList;

    //Speakering
    private GameObject m_SpeakeringOBJ;

    private GameObject m_OtherPanel;
    private GameObject m_SpeakeringObj;
    private GameObject m_TongYongYuPart;
    private GameObject m_PrivateChat;
    private GameObject m_NameItem;
    private GameObject m_OtherPanel_BG01;
    private GameObject m_BackpackPartSoftClipOBJ;
    private GameObject m_BackpackPart;
    private GameObject m_JiaoYiHangItem;

    //list
    private UITable m_TextList;
    private UITable m_NameTable;
    private UITable m_SellTable;
    public UIInput m_Input;
    /// <summary>
    /// Main chat scroll view; its drag-finished callback and its SpringPanel (mSpringPanel) are
    /// both taken from it in InitializeComponent.
    /// </summary>
    private UIScrollView m_Panel;
    private UIScrollView m_OtherPanelObj;
    private UIScrollView m_NameScrollView;
    private UIGrid m_OtherPanelGrid;

    //poupList other chat button
    private TMButton m_CopyName;
    private TMButton m_DontSeeIt;
    private TMButton m_TipOff;
    private TMButton m_SendFlower;
    //button change
    private TMButton m_KeyBoard_Button;
    //containers
    private GameObject m_TextContainer;
    //button change
    private TMButton m_Voice_Button;
    //containers
    private GameObject m_VoiceContainer;
    //disable chat
    private GameObject m_DisableChat;

    //leftSideOBJ
    private GameObject m_LeftOBJ;
    private UISprite m_PageDot;
    private UIScrollView m_PageScrollView;
    private UITable m_PageTable;
    private UIScrollView m_ContentScrollView;
    private UIGrid m_ContentGrid;
    private GameObject m_GoodContainer;
    private TMButton m_XiaoLaBa;

    //info other
    private TMButton m_ShowRoleAttributeBtn;
    private TMButton m_SiLiangBtn;
    private TMButton m_ZuDuiBtn;
    private TMButton m_BangHuiBtn;
    private TMButton m_JiaoYiBtn;
    private TMButton m_AddFriendBtn;
    private GameObject m_RoleInfoCaiDan;
    private GameObject m_CloseRoleInfo;
    private TMButton m_SiLiao_Button;
    private TMButton m_SiLiaoList_Button;

    //私聊
    private GameObject m_ButtonOBJ;
    private GameObject m_privateItem;
    private UILabel m_ChatingName;

    //系统聊天item
    private GameObject m_SystemChatItem;

    //滚动条
    private UIScrollBar m_ChatScrollBar;
    private GameObject mLoudSpeakObj;

    //CHAT Record
    private UITable m_RecordTable;
    private GameObject m_ChatRecord;
    private UIToggle m_AutoPlay;

    private TMButton m_HongBao_Button;
    private GameObject m_HongBaoResultLbl;
    private UISprite m_bg;
    private UIScrollView m_scrollView;

    private const string _bg = "Bg";
    private const string scrollView = "ButtonGroup2";

    protected GameObject m_ZhuBoObj;
    protected GameObject m_HaveZhuBoObj;
    protected GameObject m_NoHaveZhuBoObj;
    protected UITexture m_ZhuBoHeadTex;
    protected UILabel m_ZhuBoNameLb;
    protected UILabel m_ZhuBoStateLb;
    private TMButton m_Play_Button;
    private TMButton m_Stop_Button;
    private TMButton m_More_Button;

    protected GameObject m_QiangMaiObj;
    protected TMButton m_QMQiangMai_Button;
    protected TMButton m_QMMore_Button;
    protected TMButton m_QMPlay_Button;
    protected TMButton m_QMStop_Button;
    protected UILabel m_QMCountDownTimeLb;
    protected UILabel m_QMZhuBoNameLb;
    protected UILabel m_QMZhuBoLastTimeLb;
    protected UITexture m_QMZhuBoHeadTex;
    protected GameObject m_QMHaveObj;
    protected GameObject m_QMNoHaveObj;

    protected GameObject m_CostNotEnougthObj;
    protected GameObject m_QMCostGoodIconParent;

    //
    private AldaRix.UIEngine.DelayTime m_iDelay_SendChat;

    private bool _isLock;

    #region Field
    //
    public const float Length = 60f;
    /// <summary>
    /// Matches the starting value of Speakeringtimer below, which Update counts down to stop a
    /// recording.
    /// </summary>
    public const float MaxAudioLength = 20f;
    /// <summary>
    /// Taken from m_Panel in InitializeComponent, so it is null until the UI has loaded.
    /// </summary>
    private SpringPanel mSpringPanel;
    /// <summary>
    /// Channel list on the comprehensive tab; Close unhooks its onChange handler and sets it to
    /// null.
    /// </summary>
    private UIPopupList mUIPopupList;
    private UnityEngine.BoxCollider m_mUIPopupListBoxCollider;
    private UICollider mUICollider;

    /// <summary>
    /// Counted down by Update only while it is zero or more, so it settles just below zero. For
    /// example, 0.01 with a frame of 0.016 gives -0.006 and then stays there.
    /// </summary>
    private float Send_Goods_Elapse = 0f;
    private bool isRed = false;

    /// <summary>
    /// Static, so a closed and reopened window goes back to the same tab; -1 means none chosen yet,
    /// and OnUILoadFinish then opens the comprehensive tab.
    /// </summary>
    public static int LastChannelSelect = -1;

    private static bool CloseGameMusic = false;

    private static bool CloseGameAudio = false;

    private const string GoodsTemplate = "[{0}]";

    /// <summary>
    /// Cleared and then set to null in Close.
    /// </summary>
    private List<GameObject> mList;
    private GameObject tempSpeakeringOBJ;
    private TMUIStars mTMUIStars;
    private TweenWidth mSpeakeringTweenWidth;
    /// <summary>
    /// While true, Update counts Speakeringtimer down and watches the three voice buttons for
    /// release.
    /// </summary>
    private bool isStartTimer = false;
    private UISprite SpeakeringProgressBarbforeground;
    private float Speakeringtimer = 20f;

    /// <summary>
    /// 最后一次发送信息的时间
    /// </summary>
    private double LastSendMessageTicks = 0;

    /// <summary>
    /// -1 means not read yet; Open loads it once from the system parameter table, and being static
    /// it is not read again for later windows.
    /// </summary>
    public static int MaxMessageNum = -1;

    /// <summary>
    /// Reset to 0 whenever a channel tab is chosen.
    /// </summary>
    private int ChatInfoTotal = 0;

    private bool isContainFunctionStr = false;

    /// <summary>
    /// Static and shared by all windows; Close sets it back to null.
    /// </summary>
    public static GameObject curVolumeTagObj = null;

    //[HM2.0Chat]
    private TongYongYuPart tongYongYuPart;

    //[HM2.0Chat]

    //Private Chat
    private ENUM_PrivateChatTab curPrivateChatTab;

    private GameObject mSiLiaoListHongDian;
    private GameObject mSiLiaoHongDian;
    private int nCurClickOccu;
    private RoleData mCurrClickRoleData;
    private int nPirvateID = -1;
    private int m_nCurSelectRoleID = -1;

    private bool _isSend = true;

    //navigate
    private ENUM_ChatUI _CurChatUITab;

    /// <summary>
    /// Max stands for no channel yet; OnSelectChatTab replaces it with the channel of the chosen
    /// tab.
    /// </summary>
    private ENUM_ChatChannel CurENUM_ChatChannel = ENUM_ChatChannel.Max;

    /// <summary>
    /// Static send times kept per channel kind, so they outlive one open window.
    /// </summary>
    static public int LastSendWorldMsgTicks = 0;
    static public int LastSendMaiWangMsgTicks = 0;
    static public int LastSendQiangMaiMsgTicks = 0;
    static public int LastSendLaBaTicks = 0;

    /// <summary>
    /// Seven six-digit hex colour strings shared statically.
    /// </summary>
    public static string[] TabListColor = new string[] { "FFFFFF", "bfb270", "80c977", "6cb0c3", "986eb3", "cc8a79", "a2a6ad" };

    private float SEND_TIEM = 5; // s
    private float SEND_GOODS = 300; // ms

    private RealTimeRoomType quitToJoinRoomType;

    private int nOtherPanelTab = -1;
    public readonly int BG_SIZE_WIDTH = 104;
    public readonly int BG_SIZE_HEIGHT = 50;
    public readonly int BG_VOICE_SIZE_WIDTH = 160;

    private int XiaoLabaGoodsID = -1;

    #endregion

    #region Property
    /// <summary>
    /// Plain wrapper over _isLock with no extra checks.
    /// </summary>
    private bool isLock
    {
        get { return _isLock; }
        set { _isLock = value; }
    }

    /// <summary>
    /// Close sets this to false, so each close passes through the debug logging below.
    /// </summary>
    private bool isSend
    {
        get { return _isSend; }
        set
        {
            // Only with debugging on and on a mobile platform: it logs the new value and the call
            // stack before storing it.
            if (MUDebug.IsOpenDebug && Application.isMobilePlatform)
            {
                MUDebug.LogError("the value is " + value);
                MUDebug.LogError(DebugHelper.GetExceptionStack());
                // The exception is thrown only so its StackTrace can be logged; the catch keeps it
                // from leaving the setter, and the value is stored either way.
                try
                {
                    throw (new Exception("isSend异常"));
                }
                catch (Exception ex)
                {
                    MUDebug.LogError(ex.StackTrace);
                }
            }

            _isSend = value;
        }
    }

    //
    private string curPrivateChatName
    {
        // Reads the name from ChatManager, but the setter below never writes the name; it stores a
        // role ID parsed from the value.
        get { return ChatManager.GetInstance().CurPrivateChatName; }
        set
        {
            // The private-chat button shows for any non-null value, an empty string included.
            m_SiLiao_Button.gameObject.SetActive(value != null);
            int curid = -1;
            // int.TryParse writes 0 when parsing fails, so the -1 above is overwritten. For
            // example, "1234" stores 1234, while null or "abc" stores 0.
            int.TryParse(value, out curid);
            // The button grid is laid out again only when the role ID changes. This happens before
            // the new ID is stored, so the comparison is against the old one.
            if (ChatManager.GetInstance().CurPrivateChatRoleID != curid)
            {
                m_ButtonOBJ.GetComponent<UIGrid>().Reposition();
            }
            ChatManager.GetInstance().CurPrivateChatRoleID = curid;
        }
    }

    //[HM2.0Chat]
    public MUVoiceManager MUVoice
    {
        // Fetches the singleton on each access instead of keeping a reference.
        get { return MUVoiceManager.GetInstance(); }
    }
    //[HM2.0Chat]
    List<GoodsData> goodsList = new List<GoodsData>();

    private ENUM_BeiBaoUIPanel curENUM_BeiBaoUIPanel = ENUM_BeiBaoUIPanel.None;
    /// <summary>
    /// These localized templates are fetched once, when the instance is built, and then stay fixed
    /// for this window.
    /// </summary>
    private string Sell_Tamplate_Str = Localization.Get("STR_WOJINGTIAOXIXUANCHU5527");
    private string AskToBuy_Tamplate_Str = Localization.Get("STR_QIUGOUJIQUEJIANYOU5528");
    private string Link_Str = Localization.Get("STR_CHAKANXIANGQING5529");
    private string Good_Tmp_Str = "｛-1_0_0_0_0_0_0｝";

    /// <summary>
    /// The role picked in the chat list; every button of the role menu passes this ID and name to
    /// ClickBtnFun.
    /// </summary>
    private int nCurClickRoleID = -1;
    private string nCurClickRoleName = string.Empty;
    private int nCurClickRoleLevel = 200;
    private string zuoBiaoInfo = string.Empty;

    //Property
    private ENUM_ChatUI CurChatUITab
    {
        get { return _CurChatUITab; }
        set { _CurChatUITab = value; }
    }
    #endregion

    #region Method 

    #region Init

    /// <summary>
    /// HTMLEngine gets its NGUI device only once per process. ChatCache.initConfig is set before
    /// registering, so later windows skip the call.
    /// </summary>
    public ChatUILogic()
    {
        if (!ChatCache.initConfig)
        {
            ChatCache.initConfig = true;
            HTMLEngine.HtEngine.RegisterDevice(
                new HTMLEngine.NGUI.NGUIDevice());
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ChatUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUI;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Instance is set before the success check, so it points at this window even when loading
        // failed; Close sets it back to null.
        Instance = this;
        if (!bSuccess)
        {
            return;
        }
        // The loudspeaker's voice button takes Instance's drag handler, so it is set up once Instance is this.
        InitLoudSpeak();
        // The last chosen channel tab comes back; the first time, the comprehensive tab.
        aTmUIPanel.InItTabStateControlForOpenUI(OnSelectChatTab, LastChannelSelect == -1 ? (int)ENUM_ChatUI.All : LastChannelSelect);
    }

    /// <summary>
    /// When loading fails, the window closes before any widget is looked up. Otherwise the name
    /// lookups run first and the handlers are wired after them. The channel list gets five entries,
    /// and its value is set to the first before OnChatChannelSelectionChange is added, so that
    /// first setting does not call it. The role-menu buttons map to ClickBtnFun action numbers 1 to
    /// 10, and only the team button passes a non-zero second argument. SetLockObj(false) runs last,
    /// once every widget is in place.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        //bottom
        m_Send_Button = GetTMButton(Send_Button);
        m_Other_Button = GetTMButton(Other_Button);
        m_Speaker_Button = GetTMButton(Speaker_Button);
        m_VoiceInput_Button = GetTMButton(VoiceInput_Button);
        m_KeyBoard_Button = GetTMButton(KeyBoard_Button);
        m_Voice_Button = GetTMButton(Voice_Button);
        m_TextContainer = GetGameObject(TextContainer);
        m_VoiceContainer = GetGameObject(VoiceContainer);
        m_Input = GetUIInput(Input);
        m_PopupList = GetGameObject(PopupList);
        mUIPopupList = m_PopupList.GetComponent<UIPopupList>();
        m_XiaoLaBa = GetTMButton(XiaoLaBa);
        m_Close_Button = GetTMButton(Close_Button);
        m_DisableChat = GetGameObject(DisableChat);
        mLoudSpeakObj = GetGameObject(LoudSpeak);
        m_SpeakeringOBJ = GetGameObject(SpeakeringOBJ);

        //channel buttons
        m_ButtonOBJ = GetGameObject(ButtonOBJ);
        m_SiLiao_Button = GetTMButton(SiLiao_Button);

        //list
        m_Panel = GetUIScrollView(Panel);
        m_TextList = GetTable(TextList);
        m_ChatScrollBar = GetScrollBar(ChatScrollBar);
        mSpringPanel = m_Panel.GetComponent<SpringPanel>();
        m_Suo_Button = GetSprite(Suo_Button);
        m_NewMessageTip = GetLabel(NewMessageTip);
        m_AutoPlay = GetToggle(AutoPlay);

        //prefabs
        m_MineChatItem = GetGameObject(MineChatItem);
        m_OtherChatItem = GetGameObject(OtherChatItem);
        m_SystemChatItem = GetGameObject(SystemChatItem);
        m_HongBaoResultLbl = GetGameObject(HongBaoResultLbl);
        m_ExpressionItem = GetGameObject(ExpressionItem);
        m_ChatRecord = GetGameObject(ChatRecord);
        m_GoodContainer = GetGameObject(GoodContainer);
        m_PageDot = GetSprite(PageDot);
        m_SpeakeringObj = GetGameObject(SpeakeringObj);

        //other panel
        m_OtherPanel = GetGameObject(OtherPanel);
        m_OtherPanelClose_Button = GetTMButton(OtherPanelClose_Button);
        m_ContentScrollView = GetUIScrollView(ContentScrollView);
        m_ContentGrid = GetGrid(ContentGrid);
        m_PageTable = GetTable(PageTable);
        m_nullText = GetLabel(nullText);
        m_HongBao_Button = GetTMButton(HongBao_Button);
        m_HongdianButton = GetGameObject(HongdianButton);
        m_HongdianOther = GetGameObject(HongdianOther);

        //role info
        m_RoleInfoCaiDan = GetGameObject(RoleInfoCaiDan);
        m_CloseRoleInfo = GetGameObject(CloseRoleInfo);
        m_scrollView = GetUIScrollView(scrollView);
        m_ShowRoleAttributeBtn = GetTMButton(ShowRoleAttributeBtn);
        m_SiLiangBtn = GetTMButton(SiLiangBtn);
        m_JiaoYiBtn = GetTMButton(JiaoYiBtn);
        m_ZuDuiBtn = GetTMButton(ZuDuiBtn);
        m_BangHuiBtn = GetTMButton(BangHuiBtn);
        m_AddFriendBtn = GetTMButton(AddFriendBtn);
        m_CopyName = GetTMButton(CopyName);
        m_DontSeeIt = GetTMButton(DontSeeIt);
        m_TipOff = GetTMButton(TipOff);
        m_QiuHunBtn = GetTMButton("QiuHunBtn");

        //MaiWang
        m_HaveZhuBoObj = GetGameObject("HaveZhuBoObj");
        m_NoHaveZhuBoObj = GetGameObject("NoHaveZhuBoObj");
        m_ZhuBoHeadTex = GetUITexture("ZhuBoHeadTex");
        m_ZhuBoNameLb = GetLabel("ZhuBoNameLb");
        m_ZhuBoStateLb = GetLabel("ZhuBoStateLb");
        m_Play_Button = GetTMButton("Play_Button");
        m_Stop_Button = GetTMButton("Stop_Button");
        m_More_Button = GetTMButton("More_Button");

        //QiangMai
        m_QiangMaiObj = GetGameObject("QiangMaiObj");
        m_QMHaveObj = GetGameObject("QMHaveObj");
        m_QMNoHaveObj = GetGameObject("QMNoHaveObj");
        m_QMZhuBoHeadTex = GetUITexture("QMZhuBoHeadTex");
        m_QMZhuBoNameLb = GetLabel("QMZhuBoNameLb");
        m_QMZhuBoLastTimeLb = GetLabel("QMZhuBoLastTimeLb");
        m_QMCountDownTimeLb = GetLabel("QMCountDownTimeLb");
        m_QMQiangMai_Button = GetTMButton("QMQiangMai_Button");
        m_QMMore_Button = GetTMButton("QMMore_Button");
        m_QMPlay_Button = GetTMButton("QMPlay_Button");
        m_QMStop_Button = GetTMButton("QMStop_Button");
        m_CostNotEnougthObj = GetGameObject("CostNotEnougthObj");
        m_QMCostGoodIconParent = GetGameObject("QMCostGoodIconParent");

        m_Send_Button.MouseLeftButtonUp = (GameObject s) =>
        {
            // The loudspeaker's input is reset when it opens again; the chat input is emptied for the next line.
            if (SendMessage() && !mLoudSpeakObj.activeSelf)
            {
                m_Input.value = string.Empty;
            }
        };
        m_Other_Button.MouseLeftButtonUp = (GameObject s) =>
        {
            if (m_OtherPanel.activeSelf)
            {
                m_OtherPanel.SetActive(false);
            }
            else
            {
                m_OtherPanel.SetActive(true);
                m_OtherPanel.GetComponent<TMUIModulePanel>().InItTabStateControlForOpenUI(ShowOtherPanel, (int)ENUM_ChildUIPanel.BiaoQing);
            }
        };
        m_OtherPanelClose_Button.MouseLeftButtonUp = (GameObject s) => { CloseOtherPanel(); };
        m_Close_Button.MouseLeftButtonUp = (GameObject s) => { Close(); };
        m_XiaoLaBa.MouseLeftButtonUp = (GameObject s) =>
        {
            mLoudSpeakObj.SetActive(true);
            ShowLoudSpeakContent();
        };
        m_Voice_Button.MouseLeftButtonUp = (GameObject s) => { SwitchTextOrVoice(false); };
        m_KeyBoard_Button.MouseLeftButtonUp = (GameObject s) => { SwitchTextOrVoice(true); };
        m_Speaker_Button.OnPress = ProcessPressSpeekerButton;
        UIEventListener.Get(m_Speaker_Button.gameObject).onDrag = ProcessDragSpeekerButton;
        m_VoiceInput_Button.OnPress = ProcessPressSpeekerButton;
        UIEventListener.Get(m_VoiceInput_Button.gameObject).onDrag = ProcessDragSpeekerButton;
        UIEventListener.Get(m_Suo_Button.gameObject).onClick = OnClicktLockBtn;
        EventDelegate.Add(m_ChatScrollBar.onChange, OnScrollViewBarChange);
        m_Panel.onDragFinished = OnChatUIScrollViewDragFinished;

        // The channel a message on the comprehensive tab goes out on.
        mUIPopupList.items.Clear();
        mUIPopupList.items.Add(ChatManager.GetInstance().GetNameStrByChatChannel(ENUM_ChatChannel.World));
        mUIPopupList.items.Add(ChatManager.GetInstance().GetNameStrByChatChannel(ENUM_ChatChannel.Map));
        mUIPopupList.items.Add(ChatManager.GetInstance().GetNameStrByChatChannel(ENUM_ChatChannel.Faction));
        mUIPopupList.items.Add(ChatManager.GetInstance().GetNameStrByChatChannel(ENUM_ChatChannel.Team));
        mUIPopupList.items.Add(ChatManager.GetInstance().GetNameStrByChatChannel(ENUM_ChatChannel.Private));
        mUIPopupList.value = mUIPopupList.items[0];
        EventDelegate.Add(mUIPopupList.onChange, OnChatChannelSelectionChange);

        UIEventListener.Get(m_CloseRoleInfo).onClick = (GameObject s) => { m_RoleInfoCaiDan.SetActive(false); };
        m_ShowRoleAttributeBtn.MouseLeftButtonUp = (GameObject s) => { ClickBtnFun(1, 0, nCurClickRoleName, nCurClickRoleID); };
        m_SiLiangBtn.MouseLeftButtonUp = (GameObject s) => { ClickBtnFun(2, 0, nCurClickRoleName, nCurClickRoleID); };
        m_JiaoYiBtn.MouseLeftButtonUp = (GameObject s) => { ClickBtnFun(3, 0, nCurClickRoleName, nCurClickRoleID); };
        m_ZuDuiBtn.MouseLeftButtonUp = (GameObject s) =>
        {
            // A role near by in a team is asked to take us in; any other is invited to ours.
            RoleData other = null;
            bool isTeam = Global.Data.OtherRoles.TryGetValue(nCurClickRoleID, out other) && other.TeamID > 0;
            ClickBtnFun(4, isTeam ? 2 : 1, nCurClickRoleName, nCurClickRoleID);
        };
        m_BangHuiBtn.MouseLeftButtonUp = (GameObject s) => { ClickBtnFun(5, 0, nCurClickRoleName, nCurClickRoleID); };
        m_AddFriendBtn.MouseLeftButtonUp = (GameObject s) => { ClickBtnFun(6, 0, nCurClickRoleName, nCurClickRoleID); };
        m_CopyName.MouseLeftButtonUp = (GameObject s) => { ClickBtnFun(7, 0, nCurClickRoleName, nCurClickRoleID); };
        m_DontSeeIt.MouseLeftButtonUp = (GameObject s) => { ClickBtnFun(8, 0, nCurClickRoleName, nCurClickRoleID); };
        m_TipOff.MouseLeftButtonUp = (GameObject s) => { ClickBtnFun(9, 0, nCurClickRoleName, nCurClickRoleID); };
        m_QiuHunBtn.MouseLeftButtonUp = (GameObject s) => { ClickBtnFun(10, 0, nCurClickRoleName, nCurClickRoleID); };

        m_Play_Button.MouseLeftButtonUp = OnPlayBtnClick;
        m_Stop_Button.MouseLeftButtonUp = OnStopBtnClick;
        m_More_Button.MouseLeftButtonUp = OnPlayMoreBtnClick;
        m_QMQiangMai_Button.MouseLeftButtonUp = OnQMQiangMai_ButtonClick;
        m_QMMore_Button.MouseLeftButtonUp = OnQMMore_ButtonClick;
        m_QMPlay_Button.MouseLeftButtonUp = OnQMPlay_ButtonClick;
        m_QMStop_Button.MouseLeftButtonUp = OnQMStop_ButtonClick;

        SetLockObj(false);
    }

    /// <summary>
    /// A channel tab chosen: its messages, the channel a message goes out on (on the comprehensive tab, the one
    /// the list picks), and the live voice panels of the MaiWang and QiangMai tabs.
    /// </summary>
    private bool OnSelectChatTab(int tab)
    {
        // Leaving the QiangMai tab for another tab tells the server this client is out of that
        // channel; choosing QiangMai again while it is current does not send this.
        if (CurChatUITab == ENUM_ChatUI.QiangMai && tab != (int)ENUM_ChatUI.QiangMai)
        {
            QiangMaiDataManager.RequestSetInQiangMaiChannel(false);
        }
        CurChatUITab = (ENUM_ChatUI)tab;
        // Stored statically so the next opening of the window restores this tab.
        LastChannelSelect = tab;
        CurENUM_ChatChannel = GetChatChannelByChatTab(CurChatUITab);
        // The channel list is visible only on the comprehensive tab; on every other tab the
        // channel comes from GetChatChannelByChatTab.
        m_PopupList.SetActive(CurChatUITab == ENUM_ChatUI.All);
        if (CurChatUITab == ENUM_ChatUI.All)
        {
            OnChatChannelSelectionChange();
        }
        else if (CurChatUITab == ENUM_ChatUI.MaiWang)
        {
            // The MaiWang panel is drawn from current data first, and then new king data is
            // requested.
            RefreshZhuBoInfo();
            MaiWangDataManager.RequestLastKingData();
        }
        else if (CurChatUITab == ENUM_ChatUI.QiangMai)
        {
            // Entering QiangMai sends the in-channel request before asking for on-mic data, then
            // draws the panel.
            QiangMaiDataManager.RequestSetInQiangMaiChannel(true);
            QiangMaiDataManager.RequestOnMicPeopleData();
            RefreshQiangMaiUI();
        }
        // A new tab starts with a zeroed message count, the list unlocked and no new-message tip;
        // then its messages and the red-packet button are rebuilt.
        ChatInfoTotal = 0;
        SetLockObj(false);
        m_NewMessageTip.gameObject.SetActive(false);
        UpdateChatContext();
        ProcessHongBaoBtn();
        return true;
    }

    public override void Open()
    {
        // An already open window is closed first, so Close removes the handlers registered below
        // before they are added again and none is added twice.
        if (isOpen())
        {
            Close();
        }

        // MaxMessageNum is static, so the system parameter is read on the first Open only.
        if (MaxMessageNum == -1)
        {
            MaxMessageNum = ConfigSystemParam.GetSystemParamIntNumByName("MaxMessageNum");
        }
        //
        base.Open();
        LoadUIByPath(UIConst.UI_CHATUI_PATH);

        OpenForm();
        _bIsCanSendChat = true;
        //[HM2.0Chat]
        EventDelegate.Add(MUVoice.OnRoomTypeChange, OnRealTimeTypeChange);
        // Assignment replaces any earlier handler. The bool is ignored, and only the play/stop
        // buttons of the current MaiWang or QiangMai tab are refreshed.
        MUVoice.RealTimeVoiceHandler = delegate(bool b)
        {
            MUDebug.Log("RealTimeVoiceHandler");
            if (CurChatUITab == ENUM_ChatUI.MaiWang)
            {
                RefreshZhuBoPlayOrStop();
            }
            else if (CurChatUITab == ENUM_ChatUI.QiangMai)
            {
                RefreshQMPlayOrStopBtn();
            }
        };

        // Removed again in Close; without that, a closed window would still be called on join and
        // quit.
        EventDelegate.Add(GFMPlugin.Instance.joinOKHandler, GFMJoinOKHandler);
        EventDelegate.Add(GFMPlugin.Instance.quitOKHandler, GFMQuitOKHandler);
        //[HM2.0Chat]
    }

    public override void Close()
    {
        // Undoes what Open registered; it also runs from Open when the window is already open, and
        // from InitializeComponent when loading failed.
        EventDelegate.Remove(MUVoice.OnRoomTypeChange, OnRealTimeTypeChange);
        MUVoice.RealTimeVoiceHandler = null;

        //[HM2.0Chat]
        EventDelegate.Remove(GFMPlugin.Instance.joinOKHandler, GFMJoinOKHandler);
        EventDelegate.Remove(GFMPlugin.Instance.quitOKHandler, GFMQuitOKHandler);

        //[HM2.0Chat]
        QiangMaiDataManager.RequestSetInQiangMaiChannel(false);

        Instance = null;

        // Checked because Close can run before InitializeComponent has set the list, for instance
        // when loading failed.
        if (mUIPopupList != null)
        {
            EventDelegate.Remove(mUIPopupList.onChange, OnChatChannelSelectionChange);
        }
        // Same reason: mList may never have been created.
        if (mList != null)
        {
            mList.Clear();
        }
        ClearTextList();
        mList = null;
        mUIPopupList = null;
        mUICollider = null;
        m_mUIPopupListBoxCollider = null;
        m_iDelay_SendChat = null;
        tempSpeakeringOBJ = null;
        mTMUIStars = null;
        mSpeakeringTweenWidth = null;
        SpeakeringProgressBarbforeground = null;
        tongYongYuPart = null;
        // The chat record is saved on every close.
        AldaRix.GameEngine.ChatManager.GetInstance().SaveChatRecord();
        curVolumeTagObj = null;
        MUVoiceManager.GetInstance().StopPlayingOffLineSound();
        // Passes through the isSend setter, which logs on mobile debug builds.
        isSend = false;
        // An ongoing recording is stopped on close only when both Context flags are set.
        if (Context.IsTaiWan && Context.IsOpenVoice)
        {
            StopRecord(null);
        }
        ResetMusicAndAudio();
        // The three activity tips are each registered with null.
        ActivityTipManager.RegActivityTipItem((int) ActivityType.XiaoHuaZhangMeng, null);
        ActivityTipManager.RegActivityTipItem((int) ActivityType.XiaoHuaSiLiao, null);
        ActivityTipManager.RegActivityTipItem((int) ActivityType.XiaoHuaWorld, null);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamAnswer, false, false, true, true, null);
        // Base close runs last, after every handler and reference above is released.
        base.Close();
    }

    /// <summary>
    /// Update the specified deltaTime.
    /// </summary>
    /// <param name="deltaTime">Delta time.</param>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // The check stops the count once it drops below zero.
        if (Send_Goods_Elapse >= 0)
        {
            Send_Goods_Elapse -= deltaTime;
        }

        // The recording indicator is resized every frame while it is shown.
        if (null != tempSpeakeringOBJ && tempSpeakeringOBJ.activeSelf)
        {
            VoiceSize();
        }

        if (isStartTimer)
        {
            Speakeringtimer -= deltaTime;
            // Finds which voice button is still held, checking the speaker button, then voice
            // input, then the loudspeaker's voice button; go stays null if none is pressed.
            GameObject go = UICamera.IsPressed(m_Speaker_Button.gameObject) ? m_Speaker_Button.gameObject : null;
            if (null == go)
            {
                go = UICamera.IsPressed(m_VoiceInput_Button.gameObject) ? m_VoiceInput_Button.gameObject : null;
            }
            if (null == go)
            {
                go = UICamera.IsPressed(m_VoiceBtn.gameObject) ? m_VoiceBtn.gameObject : null;
            }

            // A recording ends when the timer runs out, when every button is released (go is
            // null), or when the panel is no longer active in the hierarchy. For example, after 20
            // s of holding, Speakeringtimer reaches 0 and StopRecord gets the held button.
            if (Speakeringtimer <= 0 || (go == null) || !aTmUIPanel.gameObject.activeInHierarchy)
            {
                StopRecord(go);
            }
        }

        // Subtracting 1 instead of zeroing keeps the remainder. For example, 0.98 plus a 0.05
        // frame gives 1.03, which fires UpdateOneSec and leaves 0.03. A 2.5 s frame fires once and
        // leaves 1.5, so it fires again next frame.
        m_TimeDelta += deltaTime;
        if (m_TimeDelta >= 1f)
        {
            m_TimeDelta -= 1f;
            UpdateOneSec();
        }
    }

    /// <summary>
    /// Time added up towards the next one-second tick in Update.
    /// </summary>
    private float m_TimeDelta;

    private void UpdateOneSec()
    {
        // QiangMai panel data is refreshed once a second, whichever tab is shown.
        UpdateQiangMaiUIInfo();
    }

    #endregion

    #endregion
    private bool requestQMDataFlag;

    private long qiangMaiCoolDownSec;

}
