/*
 * Drives the full-screen mount window, which shows the role's mount as a 3D model with its rank,
 * stars, attributes and combat power, in three tabs picked by selectTab. The attributes tab is 0,
 * training is 1 (star training, then rank-up attempts) and level is 2 (feeding exp items). Open
 * loads the layout, OnUILoadFinish binds the controls and calls SetStaticData, and that reads the
 * config tables and draws everything through RefreshMount, RefreshRight, RefreshLeft and
 * ShowModel. Server answers replace Global.Data.roleData.mountsDataV2 and redraw through
 * MountChanged and UpButtonRefresh, or through RefreshUI for levels. Update repeats auto requests
 * every half second, runs the level bar's label tween and model animation, and repeats
 * long-pressed item use. The handlers share state: the viewed rank (selectState), the training
 * phase (state), and the enough and lock flags that the refresh methods set and the click handlers
 * read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using AldaRix.Common;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;
using UnityEngine;
using TMTool = TMTools;

/// <summary>
/// Window logic for the mount screen. The SelroRel base supplies the control lookups (GetTMButton,
/// GetLabel, GetGrid and others), RegisterObserver, the Open and Close lifecycle and the per-frame
/// Update that this class overrides.
/// </summary>
public class NewMountUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the answers to a star's training and a rank's try (the mount, MountsDataV2) become the
    /// role's mount while the window is open, which shows what they gained.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        // The base registration runs first, so whatever the base observes stays registered next to
        // the mount commands.
        base.RegisterSocketEvent();
        // Each payload is the whole byte array read as one MountsDataV2. Star training, rank-up
        // and the ride toggle all answer with the full mount record, so one handler, MountChanged,
        // serves all three.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_MOUNTSV2LEVELUP, e => MountChanged(DataHelperEx.BytesToObject<MountsDataV2>(e.bytesData, 0, e.bytesData.Length)));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_MOUNTSV2RANKUP, e => MountChanged(DataHelperEx.BytesToObject<MountsDataV2>(e.bytesData, 0, e.bytesData.Length)));
        // This is the answer to the ride and dismount buttons (OnRade_ButtonClick and
        // OnMiss_ButtonClick), which send the same take request.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_MOUNTSV2TAKE, e => MountChanged(DataHelperEx.BytesToObject<MountsDataV2>(e.bytesData, 0, e.bytesData.Length)));
        // The level-up's answer (the mount) becomes the role's mount, which the level tab's RefreshUI shows.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_MOUNTSV2NEWLEVELUP, e =>
        {
            // Unlike the three commands above, this answer does not pass through MountChanged, so
            // the training locks stay as they are and no exp or luck tip is shown. RefreshUI
            // compares the new Level with endLevel to decide how many full progress-bar loops to
            // play.
            Global.Data.roleData.mountsDataV2 = DataHelperEx.BytesToObject<MountsDataV2>(e.bytesData, 0, e.bytesData.Length);
            RefreshUI();
        });
    }

    /// <summary>
    /// The mount the server answers becomes the role's; the requests are let go again. A new rank shows its
    /// rank-up, else the exp or luck gained.
    /// </summary>
    private void MountChanged(MountsDataV2 mountsData)
    {
        // The previous record is kept before it is replaced, so the rank change and the exp or
        // luck gain can be measured against it.
        MountsDataV2 old = Global.Data.roleData.mountsDataV2;
        Global.Data.roleData.mountsDataV2 = mountsData;
        // Releasing both locks lets the next click or auto tick send a new request.
        // OnUP_ButtonClick and OnUPGrade_ButtonClick set these locks and never clear them.
        isLockUp = false;
        isLockUpGrade = false;
        // On the first answer there is no old record, so oldVo stays null. The rank-up branch is
        // then skipped and no gain tip is shown.
        MountLevelUpVO oldVo = old != null ? ConfigVO<MountLevelUpVO>.Instance.GetData(old.MountID) : null;
        MountLevelUpVO newVo = ConfigVO<MountLevelUpVO>.Instance.GetData(mountsData.MountID);
        // Example: the old MountID maps to rank 2 and the new one to rank 3. UpdgradeFinish stops
        // both auto modes and plays the effect, and after its delay (1.5 s by default) it redraws
        // and shows the rank-3 success window. The return skips the exp tip.
        if (oldVo != null && newVo != null && newVo.Rank > oldVo.Rank)
        {
            UpdgradeFinish((o, a) =>
            {
                UpButtonRefresh(true);
                ShowUpGradeTip(newVo.Rank);
            });
            return;
        }
        if (old != null)
        {
            // The old id, exp and luck are passed in, so ShowExpTips can work out how much was
            // gained from this one answer.
            ShowExpTips(mountsData, old.MountID, old.StarExp, old.FailedNum);
        }
        // Passing true plays the training sound and redraws the right panel for the new state.
        UpButtonRefresh(true);
    }

    /// <summary>
    /// Training phase of the current mount. NOW_UP means stars are still being trained. NOW_UPGRADE
    /// means the stars are full (IsUpGrade) and rank-up attempts run. NOW_FULL means RefreshUpGrade
    /// found no config for the next rank. UpButtonRefresh, SetStaticData and RefreshUpGrade set it.
    /// </summary>
    enum TYPE_MOUNT_STATE
    { 
        NOW_UP,
        NOW_UPGRADE,
        NOW_FULL,
    }
    /// <summary>
    /// Which rank the window shows compared with the mount's own rank: the current one, the next
    /// one or the previous one. OnLeftBtnClick and OnRightBtnClick switch it, and only NOW shows
    /// the training and level tabs and the cost panels.
    /// </summary>
    enum TYPE_MOUNT_SELECT
    {
        NOW,
        NEXT,
        LAST,
    }
    #region UI control
    
    /// <summary>
    /// Exchange-config entry for the rank last passed to RefreshMount. Its Name fills the title,
    /// and Close clears it.
    /// </summary>
    protected DuiHuanMountsVO curXnd = null;

    private TYPE_MOUNT_STATE state = TYPE_MOUNT_STATE.NOW_UP;
    private TYPE_MOUNT_SELECT selectState = TYPE_MOUNT_SELECT.NOW;

	/// <summary>
	/// Names of child objects in the loaded layout, which OnUILoadFinish, InitLevelUpPanel,
	/// ShowTips and the row builders look up.
	/// </summary>
	protected const string n_UP_Button		= "UP_Button";
	protected const string n_AutoUP_Button		= "AutoUP_Button";
	protected const string n_RightBtn		    = "RightBtn";
	protected const string n_LeftBtn		    = "LeftBtn";
	protected const string n_UPGrade_Button		= "UPGrade_Button";
	protected const string n_AutoUPGrade_Button		= "AutoUPGrade_Button";
	protected const string n_Rade_Button		= "Rade_Button";
	protected const string n_Miss_Button		= "Miss_Button";
	protected const string n_AttributeBtn		    = "AttributeBtn";
	protected const string n_TrainBtn		    = "TrainBtn";
    protected const string n_LevelUpBtn = "LevelUpBtn";
	protected const string n_AutoUP_Light		= "AutoUP_Light";
	protected const string n_AutoUPGrade_Light		= "AutoUPGrade_Light";
	protected const string n_CostIcon		= "CostIcon";
	protected const string n_lvtoNext		= "lvtoNext";
	protected const string n_TrainLvtoNext		= "TrainLvtoNext";
	protected const string n_Name		        = "Name";
	protected const string n_Level		    = "Level";
	protected const string n_WeiHuoDeLabel		    = "WeiHuoDeLabel";
	protected const string n_WeiJiHuoLabel		    = "WeiJiHuoLabel";
	protected const string n_CostNumLabel		    = "CostNumLabel";
	protected const string n_info		        = "info";
	protected const string n_nowlvLabel		    = "nowlvLabel";
	protected const string n_nextlvLabel		    = "nextlvLabel";
    protected const string n_LuckyShow = "LuckyShow";
	protected const string n_LuckyCurrent		    = "LuckyCurrent";
	protected const string n_LuckyCurrentLabel		    = "LuckyCurrentLabel";
	protected const string n_StarProgressLabel		    = "StarProgressLabel";
	protected const string n_StarProgressName		    = "StarProgressName";
	protected const string n_ModalPart		    = "ModalPart";
	protected const string n_Attribute		    = "Attribute";
	protected const string n_UpHongDian		    = "UpHongDian";
	protected const string n_UpGradeHongDian		    = "UpGradeHongDian";
	protected const string n_NeedItemObj		    = "NeedItemObj";
	protected const string n_Lucky		        = "Lucky";
	protected const string n_StarsObj		    = "StarsObj";
	protected const string n_StarAllLabel		    = "StarAllLabel";
	protected const string n_TipsPanel		    = "TipsPanel";
	protected const string n_NeedItemPanel		    = "NeedItemPanel";
	protected const string n_BtnPanel		    = "BtnPanel";
	protected const string n_StarProgress		    = "StarProgress";
	protected const string n_UpGradeProgressLabel		= "UpGradeProgressLabel";
	protected const string n_Propertys		    = "Propertys";
	protected const string n_StarsGrid		    = "StarsGrid";
    protected const string n_LevelGrid          = "LevelGrid";
    protected const string n_TrainLevelGrid     = "TrainLevelGrid";
	protected const string n_AttributeNext		    = "AttributeNext";
	protected const string n_TxPanel		    = "TxPanel";
    protected const string n_TxAttrPanel        = "TxAttrPanel";
	protected const string n_StarTxPanel		= "StarTxPanel";
	protected const string n_BaoJiSpr		    = "BaoJiSpr";
	protected const string n_BaoJiPanel		    = "BaoJiPanel";
	protected const string n_AtrributeScrollView		= "AtrributeScrollView";
	protected const string n_DragScrollView		= "DragScrollView";
	protected const string n_RedPoint		= "RedPoint";
	protected const string n_PanelTrain		    = "PanelTrain";
	protected const string n_PanelUpGrade		= "PanelUpGrade";
	protected const string n_PanelProperty		    = "PanelProperty";
	protected const string n_TrainNowlvLabel		    = "TrainNowlvLabel";
	protected const string n_TrainNextlvLabel		    = "TrainNextlvLabel";
	protected const string n_TitleTab		    = "TitleTab";
    protected const string n_PanelLevelUp       = "PanelLevelUp";
	protected const string n_UseSkin		    = "UseSkin";
	protected const string n_jiantou		    = "jiantou";
	protected const string n_txtbak		    = "txtbak";
	protected const string n_AttributeName		    = "AttributeName";
	protected const string n_AttributeLabel		    = "AttributeLabel";
	protected const string n_AttributeAddLabel		    = "AttributeAddLabel";
	protected const string n_Cancel_Button		    = "Cancel_Button";
	protected const string n_OK_Button		    = "OK_Button";
	protected const string n_isSelectToggle		    = "isSelectToggle";
	protected const string n_Background		    = "Background";
	protected const string n_TipsCostIcon		    = "TipsCostIcon";
	protected const string n_TipsContext		    = "TipsContext";
	protected const string n_tipsPoint		    = "tipsPoint";
	protected const string n_TipsIconName		    = "TipsIconName";
	protected const string n_TipsCostNumLabel		= "TipsCostNumLabel";
	protected const string n_TipsShow		    = "TipsShow";
	protected const string n_TipsName		    = "TipsName";

    protected const string n_AutoLevelUp_Button = "AutoLevelUp_Button";
    protected const string n_UpLevelNowlvLabel = "UpLevelNowlvLabel";
    protected const string n_LevelItemLabel = "LevelItemLabel";
    protected const string n_UpLevelNextlvLabel = "UpLevelNextlvLabel";
    protected const string n_UpLevelLvtoNext = "UpLevelLvtoNext";
    protected const string n_TxUpPanel = "TxUpPanel";
    protected const string n_ProgressLabel = "ProgressLabel";
    protected const string n_LevelAllLabel = "LevelAllLabel";
    protected const string n_LevelUpGrid = "LevelUpGrid";
    protected const string n_LevelUpNameGrid = "LevelUpNameGrid";
    protected const string n_LevelUpItemGrid = "LevelUpItemGrid";
    protected const string n_Progress = "Progress";
    protected const string n_TxLevelUpPanel = "TxLevelUpPanel";

    /// <summary>
    /// Public format string with two placeholders.
    /// </summary>
    public const string MountHongDianStr = "MOUNT_{0}_{1}";

    protected TMButton m_UP_Button;
    protected TMButton m_AutoUP_Button;
    protected TMButton m_RightBtn;
	protected TMButton m_LeftBtn;
	protected TMButton m_UPGrade_Button;
	protected TMButton m_AutoUPGrade_Button;
	protected TMButton m_Rade_Button;
	protected TMButton m_Miss_Button;
	protected GameObject m_AttributeBtn;
	protected GameObject m_TrainBtn;
    public GameObject m_LevelUpBtn;
	protected GameObject m_AutoUP_Light;
	protected GameObject m_AutoUPGrade_Light;
	protected UISprite m_CostIcon;
	protected UISprite m_lvtoNext;
	protected UISprite m_TrainLvtoNext;
	protected UILabel m_Name;
	protected UILabel m_Level;
	protected UILabel m_WeiHuoDeLabel;
	protected UILabel m_WeiJiHuoLabel;
	protected UILabel m_CostNumLabel;
	protected UILabel m_info;
	protected UILabel m_nowlvLabel;
    protected UILabel m_TrainNowlvLabel;
	protected UILabel m_nextlvLabel;
	protected UILabel m_TrainNextlvLabel;
    protected UILabel m_LuckyShow;
	protected UILabel m_LuckyCurrent;
	protected UILabel m_LuckyCurrentLabel;
	protected UILabel m_StarProgressLabel;
	protected UILabel m_UpGradeProgressLabel;
	protected UILabel m_StarProgressName;
	protected UILabel m_BaoJiSpr;
    protected GameObject m_PanelLevelUp;
    protected GameObject m_BaoJiPanel;
    protected GameObject m_ModalPart;
	protected GameObject m_Attribute;
	protected GameObject m_UpHongDian;
	protected GameObject m_UpGradeHongDian;
	protected GameObject m_NeedItemObj;
	protected GameObject m_Lucky;
	protected GameObject m_StarsObj;
	protected GameObject m_StarAllLabel;
	protected GameObject m_TipsPanel;
	protected GameObject m_NeedItemPanel;
	protected GameObject m_BtnPanel;
	protected GameObject m_StarProgress;
	protected GameObject m_TxPanel;
    protected GameObject m_TxAttrPanel;
	protected GameObject m_StarTxPanel;
	protected GameObject m_AtrributeScrollView;
	protected GameObject m_DragScrollView;
	protected GameObject m_RedPoint;
	protected GameObject m_PanelTrain;
	protected GameObject m_PanelUpGrade;
	protected GameObject m_PanelProperty;
	protected GameObject m_StarsGrid;
	protected GameObject m_AttributeNext;
	protected UIToggle m_UseSkin;
	protected UIGrid m_TitleTab;
	protected UIGrid m_Propertys;
	protected UIGrid m_LevelGrid;
    protected UIGrid m_TrainLevelGrid;
    protected GameObject m_TxLevelUpPanel;
    protected TMButton m_AutoLevelUp_Button;
    protected UILabel m_UpLevelNowlvLabel;
    protected UILabel m_LevelItemLabel;
    protected UILabel m_UpLevelNextlvLabel;
    protected UILabel m_ProgressLabel;
    protected UILabel m_LevelAllLabel;
    protected GameObject m_UpLevelLvtoNext;
    protected GameObject m_TxUpPanel;
    protected UIGrid m_LevelUpGrid;
    protected UIGrid m_LevelUpNameGrid;
    protected UIGrid m_LevelUpItemGrid;
    protected TMSlider m_Progress;

    /// <summary>
    /// These stay -1 until GetParam copies the config's lowest and highest rank. ShowModel compares
    /// the shown rank with them to hide the arrow at either end.
    /// </summary>
    private int Rank_Max = -1;
    private int Rank_Min = -1;
    /// <summary>
    /// Star slots per rank, taken by SetStaticData from the child count of StarsGrid. The star
    /// count therefore follows the layout. IsUpGrade, RefreshStarLv and ShowExpTips compare config
    /// stars with it, so it must be set before they run.
    /// </summary>
    private byte MaxStar = 0;
    /// <summary>
    /// Effect instances made or reused by SetStaticData. RefreshUpGrade drives the material _Height
    /// of txPoint's "xue" child as the luck bar.
    /// </summary>
    private GameObject txPoint = null;
    private GameObject starPoint = null;

    /// <summary>
    /// Seconds gathered toward the next auto tick. Update subtracts DELTA_TIME_MAX rather than
    /// zeroing, so with 0.2 s frames a tick fires at 0.6 s and 0.1 s carries over.
    /// </summary>
    private float deltaTimer = 0f;
    private const float DELTA_TIME_MAX = 0.5f;

    private int selectTab = 0; // 0属性 1培养 2等级
    /// <summary>
    /// The tab to restore when the arrows bring the view back to NOW. -1 means nothing is
    /// remembered. See OnLeftBtnClick.
    /// </summary>
    private int lastTab = -1;
    /// <summary>
    /// RefreshGoods and RefreshStar set these for the current star's goods and gold, and
    /// OnUP_ButtonClick reads them. The UpGrade pair below works the same way for rank-up.
    /// </summary>
    private bool isEnoughUp = false;
    private bool isEnoughGoldUp = false;
    /// <summary>
    /// Public lock that keeps OnUP_ButtonClick from sending while an answer is awaited. Only star 9
    /// and above sets it, and MountChanged clears it.
    /// </summary>
    public bool isLockUp = false;
    private bool isEnoughUpGrade = false;
    private bool isEnoughGoldUpGrade = false;
    public bool isLockUpGrade = false;
    private bool isUseSkin = false;
    /// <summary>
    /// Throttle for using level items. isLocked is set after each item click, and Update clears it
    /// once delta passes 1 s; RefreshUI also clears it when a level answer arrives.
    /// </summary>
    private float delta = 0f;
    private bool isLocked = false;
    /// <summary>
    /// Set by the onPress handler of the level item icons. While the press lasts and no lock is
    /// held, Update invokes the pressed icon's click handler again.
    /// </summary>
    private bool isPress = false;
    private GameObject selectGood = null;
    /// <summary>
    /// tweenTime counts down from tweenTimeMax, the length of the fill tween set by
    /// RefreshMountExp. UpdateSliderText turns the remaining share into the exp number shown during
    /// the tween.
    /// </summary>
    private float tweenTime = 0f;
    private float tweenTimeMax = 0f;
    /// <summary>
    /// True while the level bar's chain of loops is playing. RefreshUI starts the chain only when
    /// this is false, and the tab buttons reset it.
    /// </summary>
    private bool isUpTween = false;
    private float deltaAnimTimer = 0f;
    /// <summary>
    /// OnisAutoToggleClick flips one of these two, chosen by the current state.
    /// </summary>
    private bool isChangeDiamondUp = true;
    private bool isChangeDiamondUpGrade = true;
    /// <summary>
    /// Pool of floating tip labels cloned from m_BaoJiSpr. TiShiPool hands out an inactive one or
    /// grows the list.
    /// </summary>
    private List<GameObject> TiShiList = new List<GameObject>();
    /// <summary>
    /// Owns the model shown under m_ModalPart, its idle animation timing, the mount name and combat
    /// power. Close disposes and nulls it.
    /// </summary>
    private NewMountManager newMountManager = new NewMountManager();
    private bool isAutoUp = false;
    /// <summary>
    /// Setting this also swaps the button text and the light. Writes to the field isAutoUp
    /// elsewhere skip those visuals, and RefreshRight redraws them when the training tab is drawn.
    /// The setter needs OnUILoadFinish to have bound m_AutoUP_Button.
    /// </summary>
    public bool IsAutoUp
    {
        get { return isAutoUp; }
        set
        {
            isAutoUp = value;
            UILabel label = m_AutoUP_Button.Label;
            if (label != null)
            {
                label.text = IsAutoUp ? Localization.Get("STR_QUXIAOZIDONG6569") : Localization.Get("STR_ZIDONGTISHENG232");
            }
            if (m_AutoUP_Light != null)
            {
                m_AutoUP_Light.SetActive(IsAutoUp);
            }
        }
    }
    private bool isAutoUpGrade = false;
    /// <summary>
    /// Same pattern as IsAutoUp, for the rank-up button and its light.
    /// </summary>
    public bool IsAutoUpGrade
    {
        get { return isAutoUpGrade; }
        set
        {
            isAutoUpGrade = value;
            UILabel label = m_AutoUPGrade_Button.Label;
            if (label != null)
            {
                label.text = IsAutoUpGrade ? Localization.Get("STR_QUXIAOZIDONG6569") : Localization.Get("STR_ZIDONGSHENGJIE6570");
            }
            if (m_AutoUPGrade_Light != null)
            {
                m_AutoUPGrade_Light.SetActive(IsAutoUpGrade);
            }
        }
    }

    #endregion

	public NewMountUILogic()
	{}

    /// <summary>
    /// Returns the first inactive label in the pool. Only when every pooled label is active is a
    /// new copy of m_BaoJiSpr added under m_BaoJiPanel and kept for reuse.
    /// </summary>
    private GameObject TiShiPool()
    {
        for (int i = 0; i < TiShiList.Count; i++)
        {
            GameObject tipsObj = TiShiList[i];
            if (!tipsObj.activeSelf)
            {
                return tipsObj;
            }
        }
        GameObject newTipsObj = NGUITools.AddChild(m_BaoJiPanel, m_BaoJiSpr.gameObject);
        TiShiList.Add(newTipsObj);
        return newTipsObj;
    }

	public override E_UIWindows_Type UIWinowsType()
	{
		// The window type under which the UI frame registers and finds this window.
		return E_UIWindows_Type.E_UIWindows_NewMountMain;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		// A normal full-screen window. Open also sets m_bIsFullScreenUI before opening.
		return (E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen );
	}

	/// <summary>
	/// Finds every control by name. Most later code uses these fields without null checks, so the
	/// layout must contain each of them.
	/// </summary>
	protected override void OnUILoadFinish(bool bSuccess)
	{
        m_UP_Button = GetTMButton(n_UP_Button);
        m_AutoUP_Button = GetTMButton(n_AutoUP_Button);
        m_LeftBtn = GetTMButton(n_LeftBtn);
        m_RightBtn = GetTMButton(n_RightBtn);
        m_UPGrade_Button = GetTMButton(n_UPGrade_Button);
        m_AutoUPGrade_Button = GetTMButton(n_AutoUPGrade_Button);
        m_Rade_Button = GetTMButton(n_Rade_Button);
        m_Miss_Button = GetTMButton(n_Miss_Button);
        m_AttributeBtn = GetGameObject(n_AttributeBtn);
        m_TrainBtn = GetGameObject(n_TrainBtn);
        m_LevelUpBtn = GetGameObject(n_LevelUpBtn);
        m_AutoUP_Light = GetGameObject(n_AutoUP_Light);
        m_AutoUPGrade_Light = GetGameObject(n_AutoUPGrade_Light);
        m_CostIcon = GetSprite(n_CostIcon);
        m_lvtoNext = GetSprite(n_lvtoNext);
        m_TrainLvtoNext = GetSprite(n_TrainLvtoNext);
        m_Name = GetLabel(n_Name);
        m_Level = GetLabel(n_Level);
        m_WeiHuoDeLabel = GetLabel(n_WeiHuoDeLabel);
        m_WeiJiHuoLabel = GetLabel(n_WeiJiHuoLabel);
        m_CostNumLabel = GetLabel(n_CostNumLabel);
        m_info = GetLabel(n_info);
        m_nowlvLabel = GetLabel(n_nowlvLabel);
        m_nextlvLabel = GetLabel(n_nextlvLabel);
        m_TrainNowlvLabel = GetLabel(n_TrainNowlvLabel);
        m_TrainNextlvLabel = GetLabel(n_TrainNextlvLabel);
        m_LuckyShow = GetLabel(n_LuckyShow);
        m_LuckyCurrent = GetLabel(n_LuckyCurrent);
        m_BaoJiSpr = GetLabel(n_BaoJiSpr);
        m_LuckyCurrentLabel = GetLabel(n_LuckyCurrentLabel);
        m_StarProgressLabel = GetLabel(n_StarProgressLabel);
        m_UpGradeProgressLabel = GetLabel(n_UpGradeProgressLabel);
        m_StarProgressName = GetLabel(n_StarProgressName);
        m_Attribute = GetGameObject(n_Attribute);
        m_UpHongDian = GetGameObject(n_UpHongDian);
        m_UpGradeHongDian = GetGameObject(n_UpGradeHongDian);
        m_NeedItemObj = GetGameObject(n_NeedItemObj);
        m_Lucky = GetGameObject(n_Lucky);
        m_StarsObj = GetGameObject(n_StarsObj);
        m_NeedItemPanel = GetGameObject(n_NeedItemPanel);
        m_BtnPanel = GetGameObject(n_BtnPanel);
        m_StarAllLabel = GetGameObject(n_StarAllLabel);
        m_TipsPanel = GetGameObject(n_TipsPanel);
        m_BaoJiPanel = GetGameObject(n_BaoJiPanel);
        m_PanelLevelUp = GetGameObject(n_PanelLevelUp);
        m_ModalPart = GetGameObject(n_ModalPart);
        m_StarProgress = GetGameObject(n_StarProgress);
        m_TxPanel = GetGameObject(n_TxPanel);
        m_TxAttrPanel = GetGameObject(n_TxAttrPanel);
        m_StarTxPanel = GetGameObject(n_StarTxPanel);
        m_AtrributeScrollView = GetGameObject(n_AtrributeScrollView);
        m_DragScrollView = GetGameObject(n_DragScrollView);
        m_RedPoint = GetGameObject(n_RedPoint);
        m_PanelTrain = GetGameObject(n_PanelTrain);
        m_PanelUpGrade = GetGameObject(n_PanelUpGrade);
        m_PanelProperty = GetGameObject(n_PanelProperty);
        m_AttributeNext = GetGameObject(n_AttributeNext);
        m_UseSkin = GetToggle(n_UseSkin);
        m_StarsGrid = GetGameObject(n_StarsGrid);
        m_Propertys = GetGrid(n_Propertys);
        m_LevelGrid = GetGrid(n_LevelGrid);
        m_TitleTab = GetGrid(n_TitleTab);
        m_TrainLevelGrid = GetGrid(n_TrainLevelGrid);
        // The level grid starts hidden.
        m_LevelGrid.gameObject.SetActive(false);

        // TMButtons take a MouseLeftButtonUp delegate. Plain GameObjects get their click through
        // an NGUI UIEventListener.
        m_UP_Button.MouseLeftButtonUp = OnUP_ButtonClick;
        m_AutoUP_Button.MouseLeftButtonUp = OnAutoUP_ButtonClick;
        m_LeftBtn.MouseLeftButtonUp = OnLeftBtnClick;
        m_RightBtn.MouseLeftButtonUp = OnRightBtnClick;
        m_UPGrade_Button.MouseLeftButtonUp = OnUPGrade_ButtonClick;
        m_AutoUPGrade_Button.MouseLeftButtonUp = OnAutoUPGrade_ButtonClick;
        m_Rade_Button.MouseLeftButtonUp = OnRade_ButtonClick;
        m_Miss_Button.MouseLeftButtonUp = OnMiss_ButtonClick;
        UIEventListener.Get(m_AttributeBtn).onClick = OnAttributeBtnClick;
        UIEventListener.Get(m_TrainBtn).onClick = OnTrainBtnClick;
        UIEventListener.Get(m_LevelUpBtn).onClick = OnLevelUpBtnClick;
        UIEventListener.Get(m_UseSkin.gameObject).onClick = OnUseSkinClick;
        
        // This runs last because SetStaticData reads m_StarsGrid, the effect panels and the
        // buttons bound above.
        SetStaticData();
	}

	public override void Close()
	{
        selectGood = null;
        isUpTween = false;
        // Removes the loaded mount model and tears down the platform scene object, so a later open
        // starts with no model left over.
        NGUITools.DestroyGameObjectChild(m_ModalPart);
        UISceneManager.Instance.DistroyMountTaiZi();
        
        // The manager is disposed and set to null here.
        if (newMountManager != null)
        {
            newMountManager.Dispose();
            newMountManager = null;
        }
        curXnd = null;
        
        base.Close();
	}

	public override void Open()
	{
		// Reopening an open window goes through Close first, which tears down the model and the
		// selection state.
		if (isOpen())
			Close();

		m_bIsFullScreenUI = true;

		base.Open();
        // Loads the layout. The controls are bound in OnUILoadFinish.
        LoadUIByPath(UIConst.UI_NewMountUI_Path);
        OpenForm();
        // 打开总坐骑界面
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenMount", 1f, 0f, false); 
	}

    /// <summary>
    /// Sends one star-training request, or explains why it can't. A null go means the call came
    /// from auto mode (OnAutoUP_ButtonClick or UpdateRefresh), not from a real click.
    /// </summary>
    private void OnUP_ButtonClick(GameObject go)
    {
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.mountsDataV2 == null)
            return;
        
        MountLevelUpVO vo = ConfigVO<MountLevelUpVO>.Instance.GetData(Global.Data.roleData.mountsDataV2.MountID);
        if (vo == null) 
        {
            MUDebug.Log("MountLevelUp配表错误");
            return;
        }

        // While auto mode runs, real clicks are ignored and only the timer sends.
        if (IsAutoUp && go != null)
            return;

        // While the confirm panel is open, auto ticks send nothing.
        if (IsAutoUp && m_TipsPanel.activeSelf)
            return;

        // isEnoughUp is the result of the last RefreshGoods run for the current star, not a live
        // inventory check.
        if (isEnoughUp)
        {
            if (!isEnoughGoldUp)
            {
                // Short of gold: the guide window for getting gold opens and auto mode stops.
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null, "", "");
                IsAutoUp = false;
                return;
            }

            // The lock holds back a repeat request until MountChanged releases it.
            if (!isLockUp)
            {
                GameInstance.Game.CMD_SPR_MOUNTLIST_LEVELUP(0);
            }
            // Below star 9 the lock is never set, so auto ticks every 0.5 s send again even before
            // an answer comes back. From star 9 on, one request waits for its answer.
            if (vo.Star >= 9)
            {
                isLockUp = true;
            }
        }
        else
        {
            // The goods were short: the first needed item whose owned count is below NeedCount
            // gets its guide window, and auto mode stops.
            DictionaryView<int, GoodsData> needGoods = GoodsManager.ParseArray(vo.NeedGoods);
            if(needGoods != null)
            {
                foreach (KeyValuePair<int, GoodsData> pair in needGoods)
                {
                    GoodsData needGoods1 = pair.Value;
                    if (needGoods1 != null)
                    {
                        int ownedCount = GoodsManager.GetTotalGoodsCountByID(needGoods1.GoodsID);
                        if (ownedCount < needGoods1.NeedCount)
                        {
                            Super.ShowGuideWindow(needGoods1.GoodsID);
                            break;
                        }
                    }
                }
            }
            IsAutoUp = false;
        }
    }
    
    private void OnAutoUP_ButtonClick(GameObject go)
    {
        if (IsAutoUp)
        {
            IsAutoUp = false;
        }
        else
        {
            // Starting auto mode also sends the first request at once, without waiting half a
            // second for Update.
            IsAutoUp = true;
            OnUP_ButtonClick(null);
        }
    }

    private void OnUPGrade_ButtonClick(GameObject go)
    {
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.mountsDataV2 == null)
            return;

        // The needed goods and thresholds come from the next rank's MountRankUpVO. If no next rank
        // exists in the config, nothing happens.
        MountLevelUpVO vo = ConfigVO<MountLevelUpVO>.Instance.GetData(Global.Data.roleData.mountsDataV2.MountID);
        if (vo == null)
            return;

        MountRankUpVO rankvo = ConfigVO<MountRankUpVO>.Instance.GetData(vo.Rank + 1);
        if (rankvo == null)
            return;

        if (IsAutoUpGrade && go != null)
            return;

        if (IsAutoUpGrade && m_TipsPanel.activeSelf)
            return;

        if (isEnoughUpGrade)
        {
            if (!isEnoughGoldUpGrade)
            {
                // Short of gold: a hint and the gold guide window appear, and auto rank-up stops.
                Super.HintMainText(Localization.Get("STR_ITEM_GOLD_NOTENOUGH"), 0, MainHintLogic.HintIconType.Goods);
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null, "", "");
                IsAutoUpGrade = false;
                return;
            }

            if (!isLockUpGrade)
            {
                GameInstance.Game.CMD_SPR_MOUNTLIST_RANKUP(0);
            }
            // Example: with RankUpExp 10, the lock is set once FailedNum has reached 9, so later
            // sends wait for MountChanged.
            if (Global.Data.roleData.mountsDataV2.FailedNum >= rankvo.RankUpExp - 1)
            {
                isLockUpGrade = true;
            }
        }
        else
        {
            // Unlike the star path, this parses with a false flag and compares owned counts
            // against GCount instead of NeedCount.
            DictionaryView<int, GoodsData> needGoods = GoodsManager.ParseArray(rankvo.NeedGoods, false);
            if (needGoods != null)
            {
                foreach (KeyValuePair<int, GoodsData> pair in needGoods)
                {
                    GoodsData needGoods1 = pair.Value;
                    if (needGoods1 != null)
                    {
                        int ownedCount = GoodsManager.GetTotalGoodsCountByID(needGoods1.GoodsID);
                        if (ownedCount < needGoods1.GCount)
                        {
                            Super.ShowGuideWindow(needGoods1.GoodsID);
                            break;
                        }
                    }
                }
            }
            IsAutoUpGrade = false;
        }
    }

    /// <summary>
    /// Fills the success window after a rank-up. Entry 1 holds the rank labels (rank-1 and rank),
    /// and entries 2 and on hold one row per attribute. Example: rank 3 compares rank 2 at MaxStar
    /// with rank 3 at star 0.
    /// </summary>
    public void ShowUpGradeTip(int rank)
    {
        DictionaryView<int, MountAttributeData> oldMoutAttr = MountLevelUpVO.GetMountPropsList(rank - 1, (int)MaxStar);//上一阶
        DictionaryView<int, MountAttributeData> newMoutAttr = MountLevelUpVO.GetMountPropsList(rank, 0);//本阶
        // The window is opened first so that its instance can be fetched from the UI frame.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess, true, false, false);
        GradeUpSuccessLogic gradeUp = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess) as GradeUpSuccessLogic;
        if (gradeUp != null)
        {
            DictionaryView<int, GradeUpData> mountData = new DictionaryView<int, GradeUpData>();
            GradeUpData vo1 = new GradeUpData(1, string.Format( Localization.Get("STR_JIE2314"), rank - 1), string.Format( Localization.Get("STR_JIE2314"), rank), string.Empty);
            mountData.Add(1, vo1);
            if (oldMoutAttr != null)
            {
                int i = 0;
                foreach (KeyValuePair<int, MountAttributeData> pair in oldMoutAttr)
                {
                    int key = pair.Key;
                    MountAttributeData oldVo = pair.Value;
                    // The keys are numbered 2, 3, 4 and so on, after the rank row. The value falls
                    // back to the old list's newAttr when the new rank lacks that attribute.
                    GradeUpData vo = new GradeUpData(2 + i, string.Empty, string.Empty, string.Empty);
                    vo.AttName = oldVo.name;
                    vo.BeforeVal = oldVo.oldAttr;
                    vo.AffterVal = oldVo.newAttr;
                    MountAttributeData temp = null;
                    if(newMoutAttr != null && newMoutAttr.TryGetValue(key, out temp) && temp != null)
                    {
                        MountAttributeData newVo = temp;
                        vo.AffterVal = newVo.oldAttr;
                    }
                    mountData.Add(2 + i, vo);
                    i++;
                }
            }
            gradeUp.ShowData(string.Empty, mountData, 0);
            Dictionary<int, bool> list = null;
            // After a rank-up, the activity tab's red-tip list is rebuilt and pushed out.
            ActivityTabData.GetListTips(ref list, 9, true);
            ActivityTabData.RefreshTips(list);
            list = null;
        }
    }

    // 坐骑升级（升阶）后UP键刷新
    public void UpButtonRefresh(bool isPlay = false)
    {
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.mountsDataV2 == null)
            return;

        MountLevelUpVO vo = ConfigVO<MountLevelUpVO>.Instance.GetData(Global.Data.roleData.mountsDataV2.MountID);
        if (vo == null)
            return;

        SetZhanLi(Global.Data.roleData.mountsDataV2);

        // 判断刷新右侧信息（提阶或升阶）
        if (IsUpGrade())
        {
            // 坐骑升阶
            if (isPlay)
            {
                RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Mount_UpgradeStar", 1f, 0f, false); 
            }
            state = TYPE_MOUNT_STATE.NOW_UPGRADE;
        }
        else
        {
            // 坐骑提升
            if (isPlay)
            {
                RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Mount_Upgrade", 1f, 0f, false); 
            }
            state = TYPE_MOUNT_STATE.NOW_UP;
            // At the last star with full exp, auto star training stops. This writes the field
            // directly, so the button text stays as it is until RefreshRight redraws it.
            if (vo.Star == MaxStar && vo.LevelUpExp <= Global.Data.roleData.mountsDataV2.StarExp)
            {
                isAutoUp = false;
            }
        }

        // Viewing the current rank redraws it at its real star. Viewing the next or previous rank
        // redraws that rank at star 0.
        if (selectState == TYPE_MOUNT_SELECT.NOW)
        {
            // 刷新右侧当前阶内容
            RefreshMount(vo.Rank, vo.Star, false);
        }
        else if (selectState == TYPE_MOUNT_SELECT.LAST)
        {
            // 刷新右侧上一阶内容
            RefreshMount(vo.Rank - 1, 0, true);
        }
        else
        {
            // 刷新右侧下一阶内容
            RefreshMount(vo.Rank + 1, 0, true);
        }
    }

    private void OnAutoUPGrade_ButtonClick(GameObject go)
    {
        if (IsAutoUpGrade)
        {
            IsAutoUpGrade = false;
        }
        else
        {
            IsAutoUpGrade = true;
            OnUPGrade_ButtonClick(null);
        }
    }

    /// <summary>
    /// Switches the view between NOW and LAST. Leaving NOW from the training or level tab remembers
    /// the tab and shows attributes. Example: on tab 1, pressing left gives lastTab 1, selectTab 0
    /// and the LAST view. Pressing left again restores tab 1, sets lastTab to -1 and returns to
    /// NOW.
    /// </summary>
    private void OnLeftBtnClick(GameObject go)
    {
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.mountsDataV2 == null)
            return;

        if (selectTab > 0)
        {
            lastTab = selectTab;
            selectTab = 0;
        }
        else if (lastTab > 0)
        {
            selectTab = lastTab;
            lastTab = -1;
        }

        MountLevelUpVO vo = ConfigVO<MountLevelUpVO>.Instance.GetData(Global.Data.roleData.mountsDataV2.MountID);
        if (vo == null)
            return;

        // From NOW this goes to the previous rank. From any other view it goes back to the current
        // rank and star.
        if (selectState == TYPE_MOUNT_SELECT.NOW)
        {
            selectState = TYPE_MOUNT_SELECT.LAST;
            RefreshMount(vo.Rank - 1, 0, true);
        }
        else
        {
            selectState = TYPE_MOUNT_SELECT.NOW;
            RefreshMount(vo.Rank, vo.Star, true);
        }

        // The training tab shows only for the current rank. The level tab also needs the
        // mount-level function opened.
        m_TrainBtn.gameObject.SetActive(selectState == TYPE_MOUNT_SELECT.NOW);
        m_LevelUpBtn.gameObject.SetActive(GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MountGrade, false, false) && selectState == TYPE_MOUNT_SELECT.NOW);
        m_TitleTab.repositionNow = true;
        // Moving between ranks stops both auto modes, and SelectTab redraws the tab toggles for
        // the selectTab chosen above.
        IsAutoUp = false;
        IsAutoUpGrade = false;
        SelectTab();
    }

    /// <summary>
    /// Mirror of OnLeftBtnClick, stepping to the next rank instead of the previous one.
    /// </summary>
    private void OnRightBtnClick(GameObject go)
    {
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.mountsDataV2 == null)
            return;

        if (selectTab > 0)
        {
            lastTab = selectTab;
            selectTab = 0;
        }
        else if (lastTab > 0)
        {
            selectTab = lastTab;
            lastTab = -1;
        }

        MountLevelUpVO vo = ConfigVO<MountLevelUpVO>.Instance.GetData(Global.Data.roleData.mountsDataV2.MountID);
        if (vo == null)
            return;

        if (selectState == TYPE_MOUNT_SELECT.NOW)
        {
            selectState = TYPE_MOUNT_SELECT.NEXT;
            RefreshMount(vo.Rank + 1, 0, true);
        }
        else
        {
            selectState = TYPE_MOUNT_SELECT.NOW;
            RefreshMount(vo.Rank, vo.Star, true);
        }

        m_TrainBtn.gameObject.SetActive(selectState == TYPE_MOUNT_SELECT.NOW);
        m_LevelUpBtn.gameObject.SetActive(GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MountGrade, false, false) && selectState == TYPE_MOUNT_SELECT.NOW);
        m_TitleTab.repositionNow = true;
        IsAutoUp = false;
        IsAutoUpGrade = false;
        SelectTab();
    }

    private void OnRade_ButtonClick(GameObject go)
    {
        // Riding and dismounting send the same take request. The answer flips IsUse, and ShowModel
        // then swaps the two buttons.
        GameInstance.Game.CMD_SPR_MOUNTLIST_TAKE();
    }

    private void OnMiss_ButtonClick(GameObject go)
    {
        GameInstance.Game.CMD_SPR_MOUNTLIST_TAKE();
    }

    private void OnisAutoToggleClick(GameObject go)
    {
        // Flips the flag for whichever phase is active.
        if (state == TYPE_MOUNT_STATE.NOW_UP)
        {
            isChangeDiamondUp = !isChangeDiamondUp;
        }
        else
        {
            isChangeDiamondUpGrade = !isChangeDiamondUpGrade;
        }
    }

    /// <summary>
    /// A tab change redraws the right side from scratch and drops any running level-bar tween.
    /// </summary>
    private void OnAttributeBtnClick(GameObject go)
    {
        selectTab = 0;
        RefreshRight(true);
        SelectTab();
        tweenTime = 0f;
        isUpTween = false;
    }

    private void OnTrainBtnClick(GameObject go)
    {
        selectTab = 1;
        RefreshRight(true);
        SelectTab();
        tweenTime = 0f;
        isUpTween = false;
    }

    public void OnLevelUpBtnClick(GameObject go)
    {
        selectTab = 2;
        // A leftover level-up effect is hidden before the level tab is drawn again.
        GameObject upEffect = GetGameObject(n_TxUpPanel, m_PanelLevelUp);
        if (upEffect != null && upEffect.gameObject.activeSelf)
        {
            upEffect.gameObject.SetActive(false);
        }
        RefreshRight(true);
        SelectTab();
        tweenTime = 0f;
        isUpTween = false;
    }

    public void OnUseSkinClick(GameObject go)
    {
        isUseSkin = !isUseSkin;
        SetSelectSkin(isUseSkin, true);
    }
    // 选中皮肤
    public void SetSelectSkin(bool useSkin, bool isHint = true)
    {
        isUseSkin = useSkin;

        if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null)
        {
            if (Global.Data.roleData.mountsDataV2.UsingSkinID <= 0)
            {
                if (isHint)
                {
                    Super.HintMainText(Localization.Get("STR_DANGQIANWEIZHUANGBEIZUO431"), 0, MainHintLogic.HintIconType.Goods);
                }
                isUseSkin = false;
            }
            MountLevelUpVO vo = ConfigVO<MountLevelUpVO>.Instance.GetData(Global.Data.roleData.mountsDataV2.MountID);
            if (vo != null)
            {
                if (selectState == TYPE_MOUNT_SELECT.NEXT)
                {
                    ShowModel(vo.Rank + 1, true); 
                }
                else if (selectState == TYPE_MOUNT_SELECT.LAST)
                {
                    ShowModel(vo.Rank - 1, true);
                }
                else
                {
                    ShowModel(vo.Rank, true);
                }
            }
        }

        // The choice is stored under "HasNewMountSkin" as 2 for on and 1 for off. SetStaticData
        // reads 0 (never stored) as "follow whether a skin is equipped".
        if (m_UseSkin != null)
        {
            UnityEngine.PlayerPrefs.SetInt("HasNewMountSkin", isUseSkin ? 2 : 1);
            UnityEngine.PlayerPrefs.Save();
            m_UseSkin.Set(isUseSkin);
        }
    }

    /// <summary>
    /// Sets up the window once controls are bound. A role with no mount record gets a default one,
    /// with MountID 1, not ridden.
    /// </summary>
    private void SetStaticData()
    {
        if (Global.Data == null || Global.Data.roleData == null) 
            return;

        if (Global.Data.roleData.mountsDataV2 == null)
        {
            Global.Data.roleData.mountsDataV2 = new MountsDataV2();
            Global.Data.roleData.mountsDataV2.StarExp = 0;
            Global.Data.roleData.mountsDataV2.MountID = 1;
            Global.Data.roleData.mountsDataV2.IsUse = false;
            Global.Data.roleData.mountsDataV2.IsRiding = false;
        }

        MountLevelUpVO vo = null;
        if (Global.Data.roleData.mountsDataV2 != null) 
            vo = ConfigVO<MountLevelUpVO>.Instance.GetData(Global.Data.roleData.mountsDataV2.MountID);
        else 
            vo = ConfigVO<MountLevelUpVO>.Instance.GetData(1);

        if (vo == null) 
            return;

        // MaxStar must be set here, before IsUpGrade and the star drawing use it.
        MaxStar = (byte)m_StarsGrid.transform.childCount;
        if (IsUpGrade()) 
            state = TYPE_MOUNT_STATE.NOW_UPGRADE;
        else state = TYPE_MOUNT_STATE.NOW_UP;

        selectState = TYPE_MOUNT_SELECT.NOW;

        // Empties the star bar so no value from an earlier open is left on it.
        m_StarProgress.GetComponent<TMSlider>().value = 0;

        // An effect already under the panel (from an earlier open) is reused; otherwise one is
        // loaded. Both panels stay hidden until RefreshRight shows one for the training tab.
        if (m_StarTxPanel != null)
        {
            if (starPoint == null && m_StarTxPanel.transform.childCount == 0)
            {
                starPoint = SetEffect(m_StarTxPanel, "UITeXiao/Prefabs_new/ZuoQi/ZuoQiShengJi_effect_01");
            }
            else
            {
                starPoint = m_StarTxPanel.transform.GetChild(0).gameObject;
            }
            m_StarTxPanel.SetActive(false);
        }

        if (m_TxPanel != null)
        {
            if (txPoint == null && m_TxPanel.transform.childCount == 0)
            {
                txPoint = SetEffect(m_TxPanel, "UITeXiao/Prefabs_new/ZuoQi/ZuoQiShengJi_effect_03");
            }
            else
            {
                txPoint = m_TxPanel.transform.GetChild(0).gameObject;
            }
            m_TxPanel.SetActive(false);
        }

        int hasSkin = PlayerPrefs.GetInt("HasNewMountSkin");
        if (hasSkin == 0)
        {
            if(Global.Data.roleData.mountsDataV2 != null)
                isUseSkin = Global.Data.roleData.mountsDataV2.UsingSkinID > 0;
            else
                isUseSkin = false;
        }
        else
        {
            // A stored 2 turns the skin on and a stored 1 turns it off.
            isUseSkin = hasSkin > 1;
        }
        if (m_UseSkin != null)
            m_UseSkin.Set(isUseSkin);

        // GetParam must run before RefreshMount, because ShowModel compares the shown rank with
        // Rank_Min and Rank_Max.
        GetParam();
        
        SetZhanLi(Global.Data.roleData.mountsDataV2);

        RefreshMount(vo.Rank, vo.Star, true);

        // Only one of ride or dismount shows, chosen by IsUse, and only for the current rank.
        m_Rade_Button.gameObject.SetActive(!Global.Data.roleData.mountsDataV2.IsUse && selectState == TYPE_MOUNT_SELECT.NOW);
        m_Miss_Button.gameObject.SetActive(Global.Data.roleData.mountsDataV2.IsUse && selectState == TYPE_MOUNT_SELECT.NOW);
        m_LevelUpBtn.gameObject.SetActive(GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MountGrade, false, false) && selectState == TYPE_MOUNT_SELECT.NOW);
    }
    /// <summary>
    /// Targets for the level tab's bar animation: the level and exp the bar heads for, and circle,
    /// the number of full-bar loops still to play before the final partial fill.
    /// </summary>
    int endLevel = 0;
    int endExp = 0;
    int circle = 0;
    /// <summary>
    /// Copies the rank range and the current level and exp. circle stays as it is here.
    /// </summary>
    private void GetParam()
    {
        Rank_Min = MountLevelUpVO.MinRank;
        Rank_Max = MountLevelUpVO.MaxRank;

        if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null)
        {
            endLevel = Global.Data.roleData.mountsDataV2.Level;
            endExp = Global.Data.roleData.mountsDataV2.LevelExp;
        }
    }

    /// <summary>
    /// Picks the model to load. An equipped skin wins when isUseSkin is on, then type (a rank),
    /// then the current MountID. Without isInit, a load happens only when the choice differs from
    /// MountID. Afterwards the arrows and the ride buttons are set for the view.
    /// </summary>
    private void ShowModel(int type = 0, bool isInit = false)
    {
        if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null)
        {
            int showType = Global.Data.roleData.mountsDataV2.MountID;
            int skinID = Global.Data.roleData.mountsDataV2.UsingSkinID;
            if (skinID > 0 && isUseSkin)
            {
                if (isInit || showType != skinID)
                {
                    showType = skinID;
                    newMountManager.LoadModel(m_ModalPart, skinID);
                }
            }
            else if (type > 0)
            {
                if (isInit || showType != type)
                {
                    showType = type;
                    newMountManager.LoadModelByType(m_ModalPart, type);
                }
            }
            else if (isInit || showType != Global.Data.roleData.mountsDataV2.MountID)
            {
                showType = Global.Data.roleData.mountsDataV2.MountID;
                newMountManager.LoadModelByType(m_ModalPart, showType);
            }

            switch (selectState)
            {
                case TYPE_MOUNT_SELECT.NEXT:
                    m_LeftBtn.gameObject.SetActive(true);
                    m_RightBtn.gameObject.SetActive(false);
                    m_Rade_Button.gameObject.SetActive(false);
                    m_Miss_Button.gameObject.SetActive(false);
                    break;
                case TYPE_MOUNT_SELECT.LAST:
                    m_LeftBtn.gameObject.SetActive(false);
                    m_RightBtn.gameObject.SetActive(true);
                    m_Rade_Button.gameObject.SetActive(false);
                    m_Miss_Button.gameObject.SetActive(false);
                    break;
                case TYPE_MOUNT_SELECT.NOW:
                    // In the NOW view the left arrow hides at the lowest rank and the right arrow
                    // at the highest. Example: with Rank_Min 1 and rank 1 shown, only the right
                    // arrow stays.
                    m_LeftBtn.gameObject.SetActive(!((type > 0 ? type : showType) == Rank_Min));
                    m_RightBtn.gameObject.SetActive(!((type > 0 ? type : showType) == Rank_Max));
                    m_Rade_Button.gameObject.SetActive(!Global.Data.roleData.mountsDataV2.IsUse);
                    m_Miss_Button.gameObject.SetActive(Global.Data.roleData.mountsDataV2.IsUse);
                    break;
            }
        }
    }

    /// <summary>
    /// Draws one rank and star across the window: the title name, the right panel, the left labels
    /// and attributes, then the model.
    /// </summary>
    private void RefreshMount(int rank, int star, bool isInit) 
    {
        curXnd = DuiHuanMountsVO.GetDataByMountType(rank);
        if (curXnd != null)
        {
            m_Name.text = curXnd.Name;
        }

        RefreshRight(isInit);
        if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null)
        {
            MountsDataV2 shownMountData = Global.Data.roleData.mountsDataV2;
            MountLevelUpVO levelUpVo = MountLevelUpVO.GetMountItemVOByRankAndStar(rank, star);
            if (levelUpVo == null)
                return;

            // To draw another rank, a clone of the record gets that rank's config id, so the left
            // side shows it while the role's own record stays untouched. Example: viewing rank 4
            // at star 0.
            if (shownMountData.MountID != levelUpVo.ID)
            {
                MountsDataV2 mountDataCopy = shownMountData.Clone();
                mountDataCopy.MountID = levelUpVo.ID;
                shownMountData = mountDataCopy;
            }
            RefreshLeft(shownMountData);
        }

        // 加载模型动作
        ShowModel(rank, true);
    }


    /// <summary>
    /// Fills both current rank and star labels from the record's config entry, then the attribute
    /// list for that rank and star.
    /// </summary>
    private void RefreshLeft(MountsDataV2 mountsDataV2)
    { 
        MountLevelUpVO vo = ConfigVO<MountLevelUpVO>.Instance.GetData((int)mountsDataV2.MountID);
        if (vo == null) 
            return;

        m_nowlvLabel.text = string.Format(Localization.Get("STR_JIEXING5634"), vo.Rank, vo.Star);
        m_TrainNowlvLabel.text = string.Format(Localization.Get("STR_JIEXING5634"), vo.Rank, vo.Star);

        RefreshMountProp(vo.Rank, vo.Star, state == TYPE_MOUNT_STATE.NOW_UP);
    }

    /// <summary>
    /// Draws the right side for the role's own mount: the panels for selectTab, the next-step
    /// labels, the status texts, the red points, and then the tab's contents.
    /// </summary>
    private void RefreshRight(bool isInit)
    {
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.mountsDataV2 == null)
            return;
        
        m_PanelProperty.gameObject.SetActive(selectTab == 0);
        m_PanelUpGrade.gameObject.SetActive(selectTab == 1);
        m_PanelLevelUp.gameObject.SetActive(selectTab == 2);

        // The rank-up effect shows only on the training tab outside star training, and the star
        // effect only during star training.
        m_TxPanel.SetActive(selectTab == 1 && state != TYPE_MOUNT_STATE.NOW_UP);
        m_StarTxPanel.SetActive(selectTab == 1 && state == TYPE_MOUNT_STATE.NOW_UP);

        if (Global.Data == null || Global.Data.roleData == null)
            return;

        MountLevelUpVO vo = ConfigVO<MountLevelUpVO>.Instance.GetData(Global.Data.roleData.mountsDataV2.MountID);
        if (vo == null)
            return;

        // At the last config step there is no next entry, so every arrow and next label is hidden.
        MountLevelUpVO nvo = MountLevelUpVO.GetNextMountItemVOByRankAndStar(vo.Rank, vo.Star);
        if (nvo != null)
        {
            m_TrainNextlvLabel.text = string.Format(Localization.Get("STR_JIEXING5634"), nvo.Rank, nvo.Star);
            m_nextlvLabel.text = string.Format(Localization.Get("STR_JIEXING5634"), nvo.Rank, nvo.Star);
            m_TrainLvtoNext.gameObject.SetActive(selectTab == 1);
            m_TrainNextlvLabel.gameObject.SetActive(selectTab == 1);
            m_lvtoNext.gameObject.SetActive(selectTab == 0);
            m_nextlvLabel.gameObject.SetActive(selectTab == 0);
        }
        else
        {
            m_TrainLvtoNext.gameObject.SetActive(false);
            m_TrainNextlvLabel.gameObject.SetActive(false);
            m_lvtoNext.gameObject.SetActive(false);
            m_nextlvLabel.gameObject.SetActive(false);
        }

        // Viewing another rank replaces the next-step arrows with a status text. The all-stars
        // label shows only for the current rank in NOW_FULL.
        switch (selectState)
        {
            case TYPE_MOUNT_SELECT.NEXT:
                m_WeiJiHuoLabel.text = Localization.Get("STR_JIHUOTIAOJIANSHANGJI38");
                m_WeiJiHuoLabel.gameObject.SetActive(true);
                m_StarAllLabel.gameObject.SetActive(false);

                m_lvtoNext.gameObject.SetActive(false);
                m_nextlvLabel.gameObject.SetActive(false);
                m_TrainLvtoNext.gameObject.SetActive(false);
                m_TrainNextlvLabel.gameObject.SetActive(false);
                break;
            case TYPE_MOUNT_SELECT.LAST:
                m_WeiJiHuoLabel.text = Localization.Get("STR_YIJIHUO432");
                m_WeiJiHuoLabel.gameObject.SetActive(true);
                m_StarAllLabel.gameObject.SetActive(false);

                m_lvtoNext.gameObject.SetActive(false);
                m_nextlvLabel.gameObject.SetActive(false);
                m_TrainLvtoNext.gameObject.SetActive(false);
                m_TrainNextlvLabel.gameObject.SetActive(false);
                break;
            case TYPE_MOUNT_SELECT.NOW:
                m_WeiJiHuoLabel.gameObject.SetActive(false);
                m_StarAllLabel.gameObject.SetActive(state == TYPE_MOUNT_STATE.NOW_FULL);
                break;
        }

        // One base check drives the window's red points. The shared activity tip also lights when
        // the level tab can use an item.
        bool showHongDian = CheckMountBaseHongDian();
        bool canLevelUp = IsCanLevelUp();
        m_RedPoint.gameObject.SetActive(showHongDian);
        m_UpHongDian.gameObject.SetActive(showHongDian);
        m_UpGradeHongDian.gameObject.SetActive(showHongDian);
        ActivityTipManager.SetActivityTipItemActive(20100, showHongDian || canLevelUp);

        if (selectTab == 0)
        {
            switch (selectState)
            {
                case TYPE_MOUNT_SELECT.NEXT:
                    m_WeiJiHuoLabel.text = Localization.Get("STR_JIHUOTIAOJIANSHANGJI38");
                    m_WeiJiHuoLabel.gameObject.SetActive(true);
                    break;
                case TYPE_MOUNT_SELECT.LAST:
                    m_WeiJiHuoLabel.text = Localization.Get("STR_YIJIHUO432");
                    m_WeiJiHuoLabel.gameObject.SetActive(true);
                    break;
                case TYPE_MOUNT_SELECT.NOW:
                    m_WeiJiHuoLabel.gameObject.SetActive(false);
                    break;
            }
            RefreshMountProp(vo.Rank, vo.Star, state == TYPE_MOUNT_STATE.NOW_UP);
        }
        else if (selectTab == 1)
        {
            {
                // The auto button visuals are redrawn here because some paths write isAutoUp and
                // isAutoUpGrade directly, without the property setters.
                UILabel label = m_AutoUP_Button.Label;
                if (label != null)
                {
                    label.text = IsAutoUp ? Localization.Get("STR_QUXIAOZIDONG6569") : Localization.Get("STR_ZIDONGTISHENG232");
                }
                if (m_AutoUP_Light != null)
                {
                    m_AutoUP_Light.SetActive(IsAutoUp);
                }
            }
            {
                UILabel label = m_AutoUPGrade_Button.Label;
                if (label != null)
                {
                    label.text = IsAutoUpGrade ? Localization.Get("STR_QUXIAOZIDONG6569") : Localization.Get("STR_ZIDONGSHENGJIE6570");
                }
                if (m_AutoUPGrade_Light != null)
                {
                    m_AutoUPGrade_Light.SetActive(IsAutoUpGrade);
                }
            }

            if (m_LuckyCurrentLabel != null)
            {
                m_LuckyCurrentLabel.text = Global.Data.roleData.mountsDataV2 == null ? "0" : Global.Data.roleData.mountsDataV2.FailedNum.ToString();
            }

            m_StarAllLabel.gameObject.SetActive(state == TYPE_MOUNT_STATE.NOW_FULL);

            switch (state)
            {
                case TYPE_MOUNT_STATE.NOW_UP:
                    RefreshStar(vo.Rank, vo.Star, Global.Data.roleData.mountsDataV2.StarExp, isInit);
                    break;
                case TYPE_MOUNT_STATE.NOW_UPGRADE:
                    RefreshUpGrade(vo.Rank, isInit);
                    break;
                // No next rank exists: every star up to vo.Star is lit with its sparkle turned
                // off, the bar is full, and all cost, button and red-point controls are hidden.
                case TYPE_MOUNT_STATE.NOW_FULL:
                    // Both auto modes stop, since there is nothing left to train.
                    isAutoUp = false;
                    isAutoUpGrade = false;
                    MountLevelUpVO amvo = MountLevelUpVO.GetMountItemVOByRankAndStar(vo.Rank, vo.Star);
                    if (amvo == null)
                        return;

                    int starCount = m_StarsGrid.transform.childCount;
                    for (int i = 0; i < starCount; i++)
                    {
                        Transform tform = m_StarsGrid.transform.GetChild(i);
                        if (tform != null && tform.transform.childCount > 0)
                        {
                            GameObject objStar = tform.transform.GetChild(0).gameObject;
                            if (objStar.transform.childCount > 0)
                            {
                                objStar.transform.GetChild(0).gameObject.SetActive(false);
                            }
                            if (i < vo.Star)
                            {
                                objStar.SetActive(true);
                            }
                            else
                            {
                                objStar.SetActive(false);
                            }
                        }
                    }

                    float progressValue = 1f;
                    float oldValue = m_StarProgress.GetComponent<TMSlider>().value;
                    m_StarProgress.GetComponent<TMSlider>().value = progressValue;

                    MountLevelUpVO smvo = MountLevelUpVO.GetMountItemVOByRankAndStar(vo.Rank, vo.Star - 1);
                    if (smvo != null)
                    {
                        // The label uses the previous star's exp on both sides, for example
                        // "500/500".
                        m_StarProgressLabel.text = TMTool.GetString(smvo.LevelUpExp, "/", smvo.LevelUpExp);
                    }

                    m_RedPoint.gameObject.SetActive(false);
                    m_UpHongDian.gameObject.SetActive(false);
                    m_UpGradeHongDian.gameObject.SetActive(false);

                    m_WeiJiHuoLabel.gameObject.SetActive(false);
                    m_CostNumLabel.gameObject.SetActive(false);
                    m_UP_Button.gameObject.SetActive(false);
                    m_AutoUP_Button.gameObject.SetActive(false);
                    m_NeedItemObj.gameObject.SetActive(false);

                    m_lvtoNext.gameObject.SetActive(false);
                    m_nextlvLabel.gameObject.SetActive(false);
                    m_TrainLvtoNext.gameObject.SetActive(false);
                    m_TrainNextlvLabel.gameObject.SetActive(false);

                    m_LuckyCurrent.gameObject.SetActive(false);
                    m_AttributeNext.SetActive(false);
                    // The rank progress label is hidden when the context's IsTaiWan flag is set.
                    if (AldaRix.GameEngine.Logic.Context.IsTaiWan)
                    {
                        m_UpGradeProgressLabel.gameObject.SetActive(false);
                    }
                    break;
            }
        }
        else
        {
            InitLevelUpPanel();
        }
        
        if (m_TrainLevelGrid != null && m_TrainLevelGrid.gameObject.activeSelf)
        {
            m_TrainLevelGrid.repositionNow = true;
        }
    }
    /// <summary>
    /// Rebuilds the dictionary by inserting the keys in the order RoleTipVO.ListPropIdSort returns,
    /// then swaps it into the caller's variable through ref. A null list or isSort false leaves it
    /// as it was.
    /// </summary>
    private void sortPropId(ref DictionaryView<int, MountAttributeData> attributeList, bool isSort)
    {
        if (attributeList == null)
        {
            return;
        }
        if (!isSort)
        {
            return;
        }

        List<int> IdList = new List<int>();
        DictionaryView<int, MountAttributeData>.Enumerator iter = attributeList.GetEnumerator();
        while (iter.MoveNext())
        {
            IdList.Add(iter.Current.Key);
        }

        IdList = RoleTipVO.ListPropIdSort(IdList);

        DictionaryView<int, MountAttributeData> sortList = new DictionaryView<int, MountAttributeData>();
        int listCount = IdList.Count;
        for (int i = 0 ; i < listCount; i++)
        {
            int oneID = IdList[i];
            sortList[oneID] = attributeList[oneID];
        }
        attributeList = sortList;
        return;
    }
    /// <summary>
    /// Draws the attribute rows: the rank and star's base list plus awakening and skin bonuses,
    /// sorted. Rows are reused from m_Propertys and new ones are cloned from m_Attribute when the
    /// list is longer. Example: 7 attributes and 5 rows adds 2 rows.
    /// </summary>
    private void RefreshMountProp(int rank, int star, bool isNext)
    {
        DictionaryView<int, MountAttributeData> list = MountLevelUpVO.GetMountPropsList(rank, star);
        NewMountAwakenUILogic.SetAddUsingMountAwakenAtrib(ref list);
		MountLevelUpVO.SkinAttrAdd(ref list);
        sortPropId(ref list, true);
        int attrCount = m_Propertys.transform.childCount;
		if (list != null)
        {
			if (list.Count > attrCount)
			{
				for (int i = 0; i < list.Count - attrCount; i++)
				{
					GameObject propObj = NGUITools.AddChild(m_Propertys.gameObject, m_Attribute);
				}
				attrCount = m_Propertys.transform.childCount;
			}
			int j = 0;
			foreach (KeyValuePair<int, MountAttributeData> pair in list)
			{
				GameObject go = null;
				if (j < attrCount)
				{
					go = m_Propertys.transform.GetChild(j).gameObject;
				}
				else
				{
					go = NGUITools.AddChild(m_Propertys.gameObject, m_Attribute);
				}
				go.SetActive(false);
				MountAttributeData data = pair.Value;
				if (data != null)
				{
					// Clearing both values removes the arrow and the add label, so the panel shows
					// plain current values.
					data.nextAttr = null;
					data.newAttr = null;
					// Every other row (the even ones) shows the background strip.
					RefreshAttribute(go, data, j % 2 == 0);
					go.SetActive(true);
				}
				j++;
			}
        }
    }

    /// <summary>
    /// Maps five attribute ids to background sprite names. Any other id gets an empty name.
    /// </summary>
    private string GetBgSpriteNameByPID(int pid)
    {
        string spriteName = string.Empty;
        switch (pid)
        {
            case (int)AttriChinese.ANGLEDEFENCE:
                spriteName = "ZuoQi_FangYu";
                break;
            case (int)AttriChinese.HUMANATTACKMAX:
            case (int)AttriChinese.MAGICATTACKMAX:
                spriteName = "ZuoQi_GongJi";
                break;
            case (int)AttriChinese.LIFEMAX:
                spriteName = "ZuoQi_ShengMing";
                break;
            case (int)AttriChinese.ANGLEHIT:
                spriteName = "ZuoQi_MingZhong";
                break;
            case (int)AttriChinese.ANGLEPARRY:
                spriteName = "ZuoQi_ShanBi";
                break;
        }
        return spriteName;
    }

    /// <summary>
    /// Draws each star slot for a rank. Slots below star are lit; slot star (the next one) shows
    /// its name and value greyed with the select marker; later slots are blank. Example: star 3 of
    /// 10 lights slots 0 to 2, greys slot 3, and blanks slots 4 to 9.
    /// </summary>
    private void RefreshStarLv(int rank, int star, bool isInit)
    {
        int childCount = m_StarsGrid.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform tform = m_StarsGrid.transform.GetChild(i);
            if (tform != null && tform.childCount > 0)
            {
                MountAttributeData data = MountLevelUpVO.GetMountAttributeData(rank, i);

                UISprite bgSprite = tform.GetComponent<UISprite>();
                if (bgSprite != null && data != null)
                {
                    bgSprite.spriteName = GetBgSpriteNameByPID(data.id);
                }

                Transform tformIcon = tform.transform.Find("StateSpriteIcon");
                if (tformIcon != null)
                {
                    UISprite spriteIcon = tformIcon.GetComponent<UISprite>();
                    if (spriteIcon != null && data != null)
                    {
                        spriteIcon.spriteName = TMTool.GetString(GetBgSpriteNameByPID(data.id), "_1");
                    }

                    if (i < star)
                    {
                        if (tformIcon.childCount > 0)
                        {
                            // The sparkle plays only outside an init draw and only when the icon
                            // was hidden until now, that is, a star lit by this refresh. The check
                            // must come before the SetActive(true) below.
                            tformIcon.GetChild(0).gameObject.SetActive(!isInit && !tformIcon.gameObject.activeSelf);
                        }
                        tformIcon.gameObject.SetActive(true);
                    }
                    else
                    {
                        tformIcon.gameObject.SetActive(false);
                    }
                }

                UISprite nameBg = null;
                Transform tformLabelBg = tform.transform.Find("StateSpriteNameBg");
                if (tformLabelBg != null)
                {
                    nameBg = tformLabelBg.GetComponent<UISprite>();
                }

                Transform tformLabelName = tform.transform.Find("StateSpriteName");
                if (tformLabelName != null && data != null)
                {
                    UILabel labelName = tformLabelName.GetComponent<UILabel>();
                    if (labelName != null)
                    {
                        labelName.text = data.name;

                        if (i < star)
                        {
                            if (nameBg != null)
                            {
                                nameBg.alpha = 1;
                            }
                            labelName.gradientTop = TMUITool.HexToColorEx(0x7F9DE9u);
                            labelName.gradientBottom = TMUITool.HexToColorEx(0xACDBFFu);
                        }
                        else
                        {
                            if(i > MaxStar - 1 || i > star)
                            {
                                labelName.text = string.Empty;
                                if (nameBg != null)
                                {
                                    nameBg.alpha = 0;
                                }
                            }
                            labelName.gradientTop = TMUITool.HexToColorEx(UIConst.NewUI_UInt_RoleColor_Grey);
                            labelName.gradientBottom = TMUITool.HexToColorEx(UIConst.NewUI_UInt_RoleColor_Grey);
                        }
                    }
                }

                Transform tformLabelValue = tform.transform.Find("StateSpriteValue");
                if (tformLabelValue != null && data != null)
                {
                    UILabel labelValue = tformLabelValue.GetComponent<UILabel>();
                    if (labelValue != null)
                    {
                        labelValue.text = data.nextAttr;
                        if (i < star)
                        {
                            labelValue.color = TMUITool.HexToColorEx(0xAFD2EBu);
                        }
                        else
                        {
                            if(i > MaxStar - 1 || i > star)
                            {
                                labelValue.text = string.Empty;
                            }
                            labelValue.color = TMUITool.HexToColorEx(UIConst.NewUI_UInt_RoleColor_Grey);
                        }
                    }
                }

                Transform tformSelect = tform.transform.Find("StateSpriteSelect");
                if (tformSelect != null)
                {
                    // At MaxStar no slot gets the marker, since no next star exists.
                    tformSelect.gameObject.SetActive(star != MaxStar ? i == star : false);
                }

                Transform tformBg = tform.transform.Find("StateSpriteBg");
                if (tformBg != null)
                {
                    UISprite spriteBg = tformBg.GetComponent<UISprite>();
                    if (spriteBg != null)
                    {
                        spriteBg.alpha = i >= star ? 0.4f : 1f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws the star-training view: the star slots, the preview of what the next star adds, the
    /// gold and goods checks that set isEnoughGoldUp and isEnoughUp, and the training buttons.
    /// </summary>
    private void RefreshStar(int rank, int star, int starExp, bool isInit)
    {
        MountLevelUpVO vo = MountLevelUpVO.GetMountItemVOByRankAndStar(rank, star);
        if (vo == null)
            return;
        RefreshStarLv(vo.Rank, vo.Star, isInit);

        if (m_AttributeNext != null)
        {
            UILabel attrLabel = GetLabel(n_AttributeLabel, m_AttributeNext);
            UILabel attrAddLabel = GetLabel(n_AttributeAddLabel, m_AttributeNext);
            UISprite attrJiantou = GetSprite(n_jiantou, m_AttributeNext);

            DictionaryView<int, MountAttributeData> list = MountLevelUpVO.GetMountPropsList(vo.Rank, vo.Star);
            MountAttributeData data = MountLevelUpVO.GetMountAttributeData(vo.Rank, vo.Star);
            if (data != null && data.nextAttr != null)
            {
                // The current value comes from the full rank list when it has that attribute, else
                // from the slot data's own oldAttr.
                MountAttributeData oldData = list == null || !list.ContainsKey(data.id) ? null : list[data.id];
                attrLabel.text = string.Format("[8DACC8]{0}[-]: {1}", data.name, oldData == null ? data.oldAttr : oldData.oldAttr);
                attrJiantou.gameObject.SetActive(true);
                attrAddLabel.text = data.nextAttr;
            }
            else
            {
                attrJiantou.gameObject.SetActive(false);
                attrAddLabel.text = string.Empty;
                attrLabel.text = string.Empty;
            }
            m_AttributeNext.SetActive(true);
        }

        // Enough gold means Money1 is not below NeedJinBi. A missing roleData counts as not
        // enough.
        isEnoughGoldUp = Global.Data.roleData != null && !(Global.Data.roleData.Money1 < vo.NeedJinBi);
        RefreshGoods(vo.NeedGoods);
        m_CostIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.JinBi);
        m_CostNumLabel.text = (!isEnoughGoldUp ? UIConst.NewUI_Str_Red : UIConst.NewUI_Str_White) + vo.NeedJinBi + "[-]";

        bool isNow = selectState == TYPE_MOUNT_SELECT.NOW;
        m_NeedItemPanel.SetActive(isNow);
        m_TrainNextlvLabel.gameObject.SetActive(isNow);
        m_TrainLvtoNext.gameObject.SetActive(isNow);
        m_BtnPanel.gameObject.SetActive(isNow);
        m_UP_Button.gameObject.SetActive(true);
        m_AutoUP_Button.gameObject.SetActive(true);
        m_UPGrade_Button.gameObject.SetActive(false);
        m_AutoUPGrade_Button.gameObject.SetActive(false);
        m_LuckyCurrent.gameObject.SetActive(false);
        if (AldaRix.GameEngine.Logic.Context.IsTaiWan)
        {
            m_UpGradeProgressLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Draws the rank-up view. The slots are drawn from the rank's star-10 config entry, and luck
    /// is FailedNum out of the next rank's RankUpExp. With no next rank, the state becomes NOW_FULL
    /// and RefreshMount redraws the full view.
    /// </summary>
    private void RefreshUpGrade(int rank, bool isInit)
    {
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.mountsDataV2 == null)
            return;

        MountLevelUpVO starVo = MountLevelUpVO.GetMountItemVOByRankAndStar(rank, 10);
        if (starVo == null)
            return;

        RefreshStarLv(starVo.Rank, starVo.Star, isInit);

        MountRankUpVO vo = ConfigVO<MountRankUpVO>.Instance.GetData(rank + 1);
        if (vo == null)
        {
            state = TYPE_MOUNT_STATE.NOW_FULL;
            // RefreshMount goes back into RefreshRight, which now takes the NOW_FULL branch.
            RefreshMount(rank, MaxStar, false);
            return;
        }

        int expMax = vo.RankUpExp;
        // Example: FailedNum 3 and RankUpExp 12 give 0.25. A zero RankUpExp uses FailedNum itself,
        // and the clamp below then caps it at 1.
        float progressValue = Global.Data.roleData.mountsDataV2 != null ? (expMax <= 0 ? Global.Data.roleData.mountsDataV2.FailedNum : (float)Global.Data.roleData.mountsDataV2.FailedNum / (float)expMax) : 0f;
        if (progressValue > 1f)
        {
            progressValue = 1f;
        }
        int sp = (int)((float)progressValue * 100);

        if (txPoint != null)
        {
            GameObject m_Slider = txPoint.transform.Find("xue").gameObject;
            if (m_Slider != null)
            {
                TMUIRendererWidget renderSlider = m_Slider.GetComponent<TMUIRendererWidget>();
                if (renderSlider != null)
                {
                    // Without a draw call the shared material is written, otherwise the draw
                    // call's replaced material, so the luck fill shows on whichever material is in
                    // use.
                    if (renderSlider.drawcall == null)
                    {
                        renderSlider.GetComponent<Renderer>().sharedMaterial.SetFloat("_Height", progressValue);
                    }
                    else
                    {
                        renderSlider.drawcall.replacedMaterial.SetFloat("_Height", progressValue);
                    }
                }
            }
        }
        
        m_UpGradeProgressLabel.text = Global.Data.roleData.mountsDataV2.FailedNum + "/" + expMax;
        if (AldaRix.GameEngine.Logic.Context.IsTaiWan)
        {
            m_UpGradeProgressLabel.gameObject.SetActive(true);
            // With the IsTaiWan flag set, the label shows and moves to a fixed spot.
            m_UpGradeProgressLabel.gameObject.transform.localPosition= new Vector3(130f,-70,0);
        }
        isEnoughGoldUpGrade = Global.Data.roleData != null && !(Global.Data.roleData.Money1 < vo.NeedJinBi);

        RefreshGoods(vo.NeedGoods);
        m_CostIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.JinBi);
        m_CostNumLabel.text = (!isEnoughGoldUpGrade ? UIConst.NewUI_Str_Red : UIConst.NewUI_Str_White) + vo.NeedJinBi + "[-]";
        m_LuckyCurrent.gameObject.SetActive(true);
        m_LuckyCurrentLabel.text = Global.Data.roleData.mountsDataV2.FailedNum.ToString();

        bool isNow = selectState == TYPE_MOUNT_SELECT.NOW;
        m_AttributeNext.SetActive(false);
        m_NeedItemPanel.SetActive(isNow);
        m_BtnPanel.gameObject.SetActive(isNow);
        m_UPGrade_Button.gameObject.SetActive(isNow);
        m_AutoUPGrade_Button.gameObject.SetActive(isNow);
        m_UP_Button.gameObject.SetActive(false);
        m_AutoUP_Button.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the cost icons for a goods string and sets the enough flag of the current state. The
    /// flag starts true and each entry ANDs in GCount &gt;= NeedCount. If the string yields null,
    /// the icons and flags stay as before. Example: 5/3 and 1/2 gives false.
    /// </summary>
    private void RefreshGoods(string NeedGoods)
    {
        DictionaryView<int, GoodsData> needGoods = GoodsManager.ParseArray(NeedGoods);
        GoodsIcon goodsIcon = null;
        int iconCount = m_NeedItemObj.transform.childCount;
		if (needGoods != null)
        {
			// Icons past the new count go back to GoodIconManager.
			if (iconCount > needGoods.Count)
			{
				for (int i = needGoods.Count ; i < iconCount; i++)
				{
					goodsIcon = m_NeedItemObj.transform.GetChild(i).GetComponent<GoodsIcon>();
					if (goodsIcon != null)
					{
						GoodIconManager.ReleaseGoodsIcon(goodsIcon);
					}
				}
			}
			if (state == TYPE_MOUNT_STATE.NOW_UPGRADE)
			{
				isEnoughUpGrade = true;
			}
			else
			{
				isEnoughUp = true;
			}
			int j = 0;
			foreach (KeyValuePair<int, GoodsData> pair in needGoods)
			{
				int key = pair.Key;
				GoodsData goodsData = pair.Value;

				if (iconCount > j)
				{
					goodsIcon = m_NeedItemObj.transform.GetChild(j).GetComponent<GoodsIcon>();
				}
				else
				{
					goodsIcon = GoodIconManager.GetGoodsIcon();
					goodsIcon.SetPartent(m_NeedItemObj.transform);
				}

				GoodsData gd = pair.Value;
				if (goodsIcon != null && gd != null)
				{
					goodsIcon.goodsData = gd;
                    goodsIcon.NeedGoodsCount = gd.NeedCount;
					if (state == TYPE_MOUNT_STATE.NOW_UPGRADE)
					{
						// Every goods entry must be sufficient; any shortage clears the flag.
						isEnoughUpGrade = isEnoughUpGrade && gd.GCount >= gd.NeedCount;
					}
					else
					{
						isEnoughUp = isEnoughUp && gd.GCount >= gd.NeedCount;
					}
					// gd is declared inside the loop, so each icon's click opens the guide for its
					// own goods.
					goodsIcon.OnMouseButtonUp = delegate(GameObject s)
					{
						Super.ShowGuideWindow(gd.GoodsID);
					};
				}
				j++;
			}
        }
    }

    /// <summary>
    /// Fills one attribute row. The element icon shows when RoleTipVO names one, and the arrow and
    /// added value show only for a non-empty nextAttr while the current rank is viewed.
    /// </summary>
    private void RefreshAttribute(GameObject obj, MountAttributeData data, bool isShow)
    {
        UISprite jiantou = GetSprite(n_jiantou, obj);
        UISprite attrbg = GetSprite(n_txtbak, obj);
        UILabel attrName = GetLabel(n_AttributeName, obj);
        UILabel attrLabel = GetLabel(n_AttributeLabel, obj);
        UILabel attrAddLabel = GetLabel(n_AttributeAddLabel, obj);
        UISprite elementIcon = GetSprite("AttribEleIcon", obj);
        string spriteStr = string.Empty;
        if (RoleTipVO.IsShowElementIcon(data.id, out spriteStr))
        {
            elementIcon.spriteName = spriteStr;
            elementIcon.MakePixelPerfect();
            elementIcon.gameObject.SetActive(true);
        }
        else
        {
            elementIcon.gameObject.SetActive(false);
        }
        attrName.text = data.name;
        attrLabel.text = data.oldAttr;
        if (data.nextAttr == null || data.nextAttr.Equals(string.Empty))
        {
            attrAddLabel.text = string.Empty;
            jiantou.gameObject.SetActive(false);
            attrAddLabel.gameObject.SetActive(false);
        }
        else
        {
            attrAddLabel.text = data.nextAttr;
            jiantou.gameObject.SetActive(selectState == TYPE_MOUNT_SELECT.NOW);
            attrAddLabel.gameObject.SetActive(selectState == TYPE_MOUNT_SELECT.NOW);
        }

        attrbg.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Four jobs run each frame: auto ticks, the level label tween, the model's idle animation, and
    /// repeating a held item press.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (IsAutoUp || IsAutoUpGrade)
        {
            deltaTimer += deltaTime;
            if (deltaTimer >= DELTA_TIME_MAX)
            {
                deltaTimer -= DELTA_TIME_MAX;
                UpdateRefresh();
            }
        }

        // label tween
        if (isUpTween)
        {
            // The countdown can go below zero, and UpdateSliderText clamps it at 0.
            tweenTime -= deltaTime;
            UpdateSliderText(tweenTime);
        }

        if (newMountManager.IsStartAnim)
        {
            deltaAnimTimer += deltaTime;
            // Once the manager's BackTime passes, the next model action plays and the timer starts
            // over.
            if (deltaAnimTimer >= newMountManager.BackTime)
            {
                newMountManager.UpdateMountAction();
                deltaAnimTimer = 0;
            }
        }

        // 长按处理
        if (isLocked)
        {
            // A lock lasts until delta passes 1 s. While it lasts, the return skips the press
            // check below.
            if (delta > 1f)
            {
                delta = 0f;
                isLocked = false;
            }
            else
            {
                delta += deltaTime;
            }
            return;
        }
        else if (isPress && selectGood != null && null != selectGood.GetComponent<GoodsIcon>())
        {
            // Held presses call the icon's click handler, and that handler sets isLocked. Example:
            // holding for 3 s uses an item about once a second.
            selectGood.GetComponent<GoodsIcon>().OnMouseButtonUp(selectGood);
        }
    }

    /// <summary>
    /// Works out the exp number shown while the bar tweens. Example: tweenTimeMax 0.7, time 0.35
    /// and endExp 200 show 100. During a full loop (circle &gt; 0) the number runs up to that
    /// level's full Exp.
    /// </summary>
    private void UpdateSliderText(float time)
    {
        if (time < 0f)
            time = 0f;

        float maxExp = 0f;
        float showExp = 0f;
        if (circle > 0)
        {
            MountEquipLevelVO vo = ConfigVO<MountEquipLevelVO>.Instance.GetData((int)endLevel);
            if(vo != null)
            {
                if (m_ProgressLabel != null)
                {
                    maxExp = vo.Exp;
                }
            }
            if (maxExp > 0)
            {
                float remains = 1 - time / tweenTimeMax;
                showExp = Mathf.Lerp(0, maxExp, remains);
            }
            // vo can be null here, and ShowSliderText then leaves the label as it is.
            ShowSliderText((int)showExp, vo);
        }
        else
        {
            if (endExp >= 0)
            {
                if (time > 0f)
                {
                    float remains = 1 - time / tweenTimeMax;
                    showExp = Mathf.Lerp(0f, endExp, remains);
                }
                else
                {
                    showExp = endExp;
                }
                ShowSliderText((int)showExp, (int)endLevel);
            }
        }
    }

    /// <summary>
    /// Ends a rank-up: auto modes stop (fields only, so the button text stays), rank-up stays
    /// locked until MountChanged, the effect plays, and handle runs after delay seconds.
    /// </summary>
    public void UpdgradeFinish(EventHandler handle = null, float delay = 1.5f)
    {
        isAutoUp = false;
        isAutoUpGrade = false;
        isLockUpGrade = true;
        m_TrainLevelGrid.repositionNow = true;

        AddEffect(m_TxAttrPanel, "UITeXiao/Prefabs_new/ChiBangShengJie/ChiBangShengJie_effect");

        if (handle != null)
        {
            UIHelper.DelayInvoke(delay, handle);
        }
    }
    
    /// <summary>
    /// Clears obj's children, then adds the prefab on the MUUI layer. Each renderer gets a
    /// TMUIRendererWidget set to draw in front of widgets, so the particles draw over the NGUI
    /// panel.
    /// </summary>
    private void AddEffect(GameObject obj, string path)
    {
		NGUITools.DestroyGameObjectChild(obj);
        GameObject effect = Resources.Load(path) as GameObject;
		if (effect != null)
		{
			GameObject effectObj = NGUITools.AddChild(obj, effect);
			effect = null;
			if (null != effectObj)
			{
				effectObj.ReplaceLayerInChildren(LayerMask.NameToLayer("MUUI"), null);
				Renderer[] rernders = effectObj.GetComponentsInChildren<Renderer>();

				for (int a = 0; a < rernders.Length; a++)
				{
					TMUIRendererWidget renderer_ = rernders[a].gameObject.GetComponent<TMUIRendererWidget>();
					if (null == renderer_)
					{
						renderer_ = rernders[a].gameObject.AddComponent<TMUIRendererWidget>();
					}
					renderer_.queue = TMUIRendererQueue.InFrontOfWidget;
				}
			}
		}
    }

    /// <summary>
    /// Each mode fires only in its own state, so auto star training sends nothing once the stars
    /// are full and the state is NOW_UPGRADE.
    /// </summary>
    private void UpdateRefresh()
    {
        if (IsAutoUp && state == TYPE_MOUNT_STATE.NOW_UP)
        {
            OnUP_ButtonClick(null);
        }

        if (IsAutoUpGrade && state == TYPE_MOUNT_STATE.NOW_UPGRADE)
        {
            OnUPGrade_ButtonClick(null);
        }
    }

    /// <summary>
    /// Asks before a paid action. If the stored preference for this state is off, the action runs
    /// at once and no panel shows. Otherwise the panel shows the cost, with the toggle showing the
    /// inverse of the preference. Cancel and the background stop auto mode, and OK runs the action
    /// then stops it.
    /// </summary>
    private void ShowTips(int money, System.Action action)
    {
        TMButton cancelButton = GetTMButton(n_Cancel_Button, m_TipsPanel);
        TMButton okButton = GetTMButton(n_OK_Button, m_TipsPanel);
        TMButton isSelectButton = GetTMButton(n_isSelectToggle, m_TipsPanel);
        TMButton bgButton = GetTMButton(n_Background, m_TipsPanel);
        UISprite costIcon = GetSprite(n_TipsCostIcon, m_TipsPanel);
        UILabel context = GetLabel(n_TipsContext, m_TipsPanel);
        UILabel point = GetLabel(n_tipsPoint, m_TipsPanel);
        UILabel iconName = GetLabel(n_TipsIconName, m_TipsPanel);
        UILabel costNumLabel = GetLabel(n_TipsCostNumLabel, m_TipsPanel);
        UILabel show = GetLabel(n_TipsShow, m_TipsPanel);
        UILabel name = GetLabel(n_TipsName, m_TipsPanel);

        costNumLabel.text = money.ToString();
        if (state == TYPE_MOUNT_STATE.NOW_UP)
        {
            isSelectButton.gameObject.GetComponent<UIToggle>().value = !Global.Data.AutoMountUp ? true : false;
        }
        else
        {
            isSelectButton.gameObject.GetComponent<UIToggle>().value = !Global.Data.AutoMountUpGrade ? true : false;
        }

        if (state == TYPE_MOUNT_STATE.NOW_UP)
        {
            if (!Global.Data.AutoMountUp)
            {
                action();
                return;
            }
        }
        else
        {
            if (!Global.Data.AutoMountUpGrade)
            {
                action();
                return;
            }
        }

        cancelButton.MouseLeftButtonUp = delegate(GameObject obj)
            {
                m_TipsPanel.SetActive(false);
                IsAutoUp = false;
                IsAutoUpGrade = false;
            };
        bgButton.MouseLeftButtonUp = delegate(GameObject obj)
            {
                m_TipsPanel.SetActive(false);
                IsAutoUp = false;
                IsAutoUpGrade = false;
            };
        okButton.MouseLeftButtonUp = delegate(GameObject obj)
        {
            m_TipsPanel.SetActive(false);
            action();
            IsAutoUp = false;
            IsAutoUpGrade = false;
        };
        // The toggle flips the stored preference for the current state.
        isSelectButton.MouseLeftButtonUp = delegate(GameObject obj)
            {
                if (state == TYPE_MOUNT_STATE.NOW_UP)
                {
                    Global.Data.AutoMountUp = !Global.Data.AutoMountUp;
                }
                else
                {
                    Global.Data.AutoMountUpGrade = !Global.Data.AutoMountUpGrade;
                }
            };
        m_TipsPanel.SetActive(true);
    }

    /// <summary>
    /// Static check for the mount red point. It is false when the mount function is closed, there
    /// is no record or config, or the level is at the maximum. At star 10 it checks the next rank's
    /// goods and gold, otherwise the current star's. Any shortage gives false.
    /// </summary>
    public static bool CheckMountBaseHongDian()
    {
        if(GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ZuoQi, false, false) == false)
            return false;

        MountsDataV2 data = null;
        if (Global.Data != null && Global.Data.roleData != null)
        {
            data = Global.Data.roleData.mountsDataV2;
        }

        if (data == null)
            return false;

        bool isStar = false;
        MountLevelUpVO vo = ConfigVO<MountLevelUpVO>.Instance.GetData(data.MountID);
        if (vo == null)
            return false;
        // At the level maximum the red point stays off even when stars or ranks are still
        // trainable.
        if (MountEquipLevelVO.maxLevel == data.Level)
            return false;
        if (vo.Star == 10)
            isStar = true;

        bool enought = true;

        if (isStar)
        {
            MountRankUpVO rankvo = ConfigVO<MountRankUpVO>.Instance.GetData(vo.Rank + 1);
            if (rankvo == null)
            {
                return false;
            }
            DictionaryView<int, GoodsData> needGoods = GoodsManager.ParseArray(rankvo.NeedGoods);
            if (needGoods != null)
            {
                foreach (KeyValuePair<int, GoodsData> pair in needGoods)
                {
                    GoodsData needGoods1 = pair.Value;
                    int goodsCount = needGoods1.GCount;
                    // Compares the parsed NeedCount with the parsed GCount of the same entry.
                    if (needGoods1.NeedCount > goodsCount)
                    {
                        enought = false;
						break;
                    }
                }
            }

            if (Global.Data.roleData != null && Global.Data.roleData.Money1 < rankvo.NeedJinBi)
            {
                enought = false;
            }
        }
        else
        {
            DictionaryView<int, GoodsData> needGoods = GoodsManager.ParseArray(vo.NeedGoods);
            if (needGoods != null)
            {
                foreach (KeyValuePair<int, GoodsData> pair in needGoods)
                {
                    GoodsData needGoods1 = pair.Value;
                    int goodsCount = needGoods1.GCount;
                    if (needGoods1.NeedCount > goodsCount)
                    {
                        enought = false;
                        break;
                    }
                }
            }

            if (Global.Data.roleData != null && Global.Data.roleData.Money1 < vo.NeedJinBi)
            {
                enought = false;
            }
        }

        return enought;
    }

    /// <summary>
    /// 是否需要升阶
    /// </summary>
    /// <returns></returns>
    public bool IsUpGrade()
    {
        // A missing record counts as not ready for rank-up.
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.mountsDataV2 == null)
            return false;

        bool isStar = false;
        MountLevelUpVO vo = ConfigVO<MountLevelUpVO>.Instance.GetData(Global.Data.roleData.mountsDataV2.MountID);
        // True once the config star equals MaxStar (from the layout), so it must run after
        // SetStaticData has set MaxStar.
        if (vo.Star == MaxStar)
        {
            isStar = true;
        }
        return isStar;
    }

    /// <summary>
    /// 经验增长提示
    /// </summary>
    public void ShowExpTips(MountsDataV2 mountsData, int oldID, int oldExp, int oldFail)
    {
        // Builds a floating gain tip from the old and new records. Nothing shows when the rank
        // changed or this answer reached MaxStar.
        if (mountsData == null) 
            return; 
        
        string tips = string.Empty;
        MountLevelUpVO vo = ConfigVO<MountLevelUpVO>.Instance.GetData(oldID);
        MountLevelUpVO nvo = ConfigVO<MountLevelUpVO>.Instance.GetData(mountsData.MountID);
        if (vo != null && nvo != null)
        {
            int add = 0;
            // At MaxStar on both sides the gain is luck (FailedNum); otherwise it is StarExp.
            // Example: StarExp 120 rising to 150 shows 30. If the value did not rise, tips stays
            // empty.
            if (vo.Rank == nvo.Rank && (!(nvo.Star == MaxStar && vo.Star != MaxStar)) )
            {
                if (vo.Star == MaxStar && nvo.Star == MaxStar)
                {
                    if (mountsData.FailedNum > oldFail)
                    {
                        add = mountsData.FailedNum - oldFail;
                        tips = TMTool.GetString(Localization.Get("STR_XINGYUN433"), add);
                    }
                }
                else
                {
                    if (mountsData.StarExp > oldExp)
                    {
                        add = mountsData.StarExp - oldExp;
                        tips = TMTool.GetString(Localization.Get("STR_JINGYANZHI314"), add);
                    }
                }
            }
        }
		// An empty text makes CreateTiShiLabel return at once.
		CreateTiShiLabel(tips);
    }

    /// <summary>
    /// Shows text on a pooled label, which moves to (0, 123) and fades to alpha 0 over 2.5 s.
    /// </summary>
    public void CreateTiShiLabel(string str)
    {
        if(str.Equals(string.Empty))
        {
            return;
        }
        GameObject tipsObj = TiShiPool();
        tipsObj.SetActive(true);
        UILabel label = tipsObj.GetComponent<UILabel>();
        if(label != null)
        {
            label.text = str;
        }
        TweenPosition tp = TweenPosition.Begin(tipsObj, 2.5f, new Vector3(0f ,123f ,0f));
        TweenAlpha ta = TweenAlpha.Begin(tipsObj, 2.5f, 0f);
    }

    /// <summary>
    /// Sets each tab toggle from selectTab and swaps the gradient of its label between the selected
    /// and unselected colour.
    /// </summary>
    void SelectTab()
    {
        UIToggle trainToggle = m_TrainBtn.GetComponent<UIToggle>();
        UIToggle attributeToggle = m_AttributeBtn.GetComponent<UIToggle>();
        UIToggle levelUpToggle = m_LevelUpBtn.GetComponent<UIToggle>();

        if (trainToggle != null)
        {
            trainToggle.Set(selectTab == 1);
            // GetLabel
            Transform label = m_TrainBtn.transform.FindChild("EquipTab");
            if (label != null)
            {
                label.GetComponent<UILabel>().gradientBottom = selectTab != 1 ? Color.white : TMUITool.HexToColorEx(0xA8B5C5u);
            }
        }
        if (attributeToggle != null)
        {
            attributeToggle.Set(selectTab == 0);
            // GetLabel
            Transform label = m_AttributeBtn.transform.FindChild("AllTab");
            if (label != null)
            {
                label.GetComponent<UILabel>().gradientBottom = selectTab != 0 ? TMUITool.HexToColorEx(0xA8B5C5u) : Color.white;
            }
        }
        if (levelUpToggle != null)
        {
            levelUpToggle.Set(selectTab == 2);
            Transform label = m_LevelUpBtn.transform.FindChild("LevelUpTab");
            if (label != null)
            {
                label.GetComponent<UILabel>().gradientBottom = selectTab != 2 ? TMUITool.HexToColorEx(0xA8B5C5u) : Color.white;
            }
        }
    }

    /// <summary>
    /// Like AddEffect, but it keeps existing children and returns the new instance. If the prefab
    /// fails to load, effect is null and null is returned.
    /// </summary>
    GameObject SetEffect(GameObject obj, string path)
    {
        GameObject effect = Resources.Load(path) as GameObject;
        if (effect != null)
        {
            GameObject effectObj = NGUITools.AddChild(obj, effect);
            effect = null;
            if (null != effectObj)
            {
                effectObj.ReplaceLayerInChildren(LayerMask.NameToLayer("MUUI"), null);
                Renderer[] rernders = effectObj.GetComponentsInChildren<Renderer>();

                for (int a = 0; a < rernders.Length; a++)
                {
                    TMUIRendererWidget renderer_ = rernders[a].gameObject.GetComponent<TMUIRendererWidget>();
                    if (null == renderer_)
                    {
                        renderer_ = rernders[a].gameObject.AddComponent<TMUIRendererWidget>();
                    }
                    renderer_.queue = TMUIRendererQueue.InFrontOfWidget;
                }

                return effectObj;
            }
        }

        return effect;
    }
    
    /// <summary>
    /// Binds the level tab's controls inside m_PanelLevelUp each time the tab is drawn, and
    /// assigning the button handler replaces any earlier one. The animation targets are reset to
    /// the real level and exp with circle 0, and the bar is drawn without animation.
    /// </summary>
    private void InitLevelUpPanel()
    {
        m_TxLevelUpPanel = GetGameObject(n_TxLevelUpPanel, m_PanelLevelUp);
        m_AutoLevelUp_Button = GetTMButton(n_AutoLevelUp_Button, m_PanelLevelUp);
        m_UpLevelNowlvLabel = GetLabel(n_UpLevelNowlvLabel, m_PanelLevelUp);
        m_LevelItemLabel = GetLabel(n_LevelItemLabel, m_PanelLevelUp);
        m_UpLevelNextlvLabel = GetLabel(n_UpLevelNextlvLabel, m_PanelLevelUp);
        m_ProgressLabel = GetLabel(n_ProgressLabel, m_PanelLevelUp);
        m_LevelAllLabel = GetLabel(n_LevelAllLabel, m_PanelLevelUp);
        m_LevelUpGrid = GetGrid(n_LevelUpGrid, m_PanelLevelUp);
        m_LevelUpNameGrid = GetGrid(n_LevelUpNameGrid, m_PanelLevelUp);
        m_LevelUpItemGrid = GetGrid(n_LevelUpItemGrid, m_PanelLevelUp);
        m_UpLevelLvtoNext = GetGameObject(n_UpLevelLvtoNext, m_PanelLevelUp);
        m_TxUpPanel = GetGameObject(n_TxUpPanel, m_PanelLevelUp);
        m_Progress = GetTMSlider(n_Progress, m_PanelLevelUp);

        m_AutoLevelUp_Button.MouseLeftButtonUp = OnAutoLevelUp_ButtonClick;

        if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null)
        {
            // The title shows the manager's name for the record. Without a record, the title's
            // parent is hidden.
            m_Name.text = newMountManager.GetMountName(Global.Data.roleData.mountsDataV2);
        }
        else
        {
            m_Name.transform.parent.gameObject.SetActive(false);
        }
        
        if (m_TxUpPanel != null && m_TxUpPanel.gameObject.activeSelf)
        {
            m_TxUpPanel.gameObject.SetActive(false);
        }

        if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null)
        {
            endLevel = Global.Data.roleData.mountsDataV2.Level;
            endExp = Global.Data.roleData.mountsDataV2.LevelExp;
            circle = 0;
        }

        RefreshMountExp();

        ShowSliderText();

        InitLevelItem();

        // At or past the maximum level the completion label shows instead of the auto button.
        m_LevelAllLabel.gameObject.SetActive(endLevel >= MountEquipLevelVO.maxLevel);
        m_AutoLevelUp_Button.gameObject.SetActive(endLevel < MountEquipLevelVO.maxLevel);
        // The auto button's own red point follows IsCanLevelUp.
        Transform toTrans = m_AutoLevelUp_Button.transform.FindChild(n_RedPoint);
        if (toTrans != null)
        {
            toTrans.gameObject.SetActive(IsCanLevelUp());
        }
    }
    /// <summary>
    /// Fills the current and next level labels and the attribute rows for level. At the last level
    /// config the arrow and next label are hidden.
    /// </summary>
    private void InitPanelLevel(int level)
    {
        MountEquipLevelVO vo = ConfigVO<MountEquipLevelVO>.Instance.GetData(level);
        MountEquipLevelVO nextvo = ConfigVO<MountEquipLevelVO>.Instance.GetData(level + 1);
        if (vo != null)
        {
            m_UpLevelNowlvLabel.text = string.Format("{0}", Global.SetLevel(vo.ID, true, true));
        }

        if (nextvo != null)
        {
            m_UpLevelNextlvLabel.text = string.Format("{0}", Global.SetLevel(nextvo.ID, true, true));
            m_UpLevelLvtoNext.SetActive(true);
            m_UpLevelNextlvLabel.gameObject.SetActive(true);
        }
        else
        {
            m_UpLevelLvtoNext.SetActive(false);
            m_UpLevelNextlvLabel.gameObject.SetActive(false);
        }

        SetZhanLi(Global.Data.roleData.mountsDataV2);

        RefreshLevelAttribute(level);
        m_LevelUpNameGrid.repositionNow = true;
    }

    /// <summary>
    /// Hides every row first, so a shorter list leaves no stale rows. Then it fills a row per
    /// attribute, cloning from m_Attribute when short.
    /// </summary>
    private void RefreshLevelAttribute(int level)
    {

        int attrCount = m_LevelUpGrid.transform.childCount;
        int j = 0;
        DictionaryView<int, MountAttributeData> list = MountEquipLevelVO.GetProperty(level);
        if (list != null)
        {
            for (int i = 0; i < m_LevelUpGrid.transform.childCount; i++)
            {
                m_LevelUpGrid.transform.GetChild(i).gameObject.SetActive(false);
            }

            DictionaryView<int, MountAttributeData>.Enumerator iter = list.GetEnumerator();
            while (iter.MoveNext())
            {
                GameObject go = null;
                if (j < attrCount)
                {
                    go = m_LevelUpGrid.transform.GetChild(j).gameObject;
                }
                else
                {
                    go = NGUITools.AddChild(m_LevelUpGrid.gameObject, m_Attribute);
                }
                go.SetActive(false);
                MountAttributeData data = iter.Current.Value;
                if (data != null)
                {
                    RefreshLevelAttribute(go, data, j % 2 == 0);
                    go.SetActive(true);
                }
                j++;
            }
        }
    }

    /// <summary>
    /// With notInit false the bar jumps to endExp/Exp (e.g. 300/1000 gives 0.3) with its tween off.
    /// With notInit true it tweens from the current fill, for 0.7 s per full bar, and
    /// OneTickHandler runs when it ends. Example: 0.2 to 0.8 takes 0.42 s.
    /// </summary>
    private void RefreshMountExp(bool notInit = false)
    {
        InitPanelLevel((int)endLevel);
        float progressValue = 0f;
        MountEquipLevelVO vo = ConfigVO<MountEquipLevelVO>.Instance.GetData(endLevel);
        if (vo != null)
        {
            // During a loop with animation, the target is a full bar. Otherwise it is the real
            // share, and the tween flag is dropped.
            if (circle > 0 && notInit != false)
            {
                progressValue = 1;
            }
            else
            {
                progressValue = (float)endExp / vo.Exp;
                isUpTween = false;
            }
        }

        if (m_Progress != null)
        {
            if (notInit)
            {
                if (m_Progress.foregroundWidget != null)
                {
                    TweenFillAmount tfa = m_Progress.foregroundWidget.GetComponent<TweenFillAmount>();
                    if (tfa != null)
                    {
                        float curerntProgress = m_Progress.foregroundWidget.GetComponent<UISprite>().fillAmount;
                        // A full bar counts as empty, so the next loop starts from 0.
                        if (curerntProgress >= 1f)
                        {
                            curerntProgress = 0f;
                        }
                        if (curerntProgress != progressValue)
                        {
                            tfa.enabled = true;
                            tfa.from = curerntProgress;
                            tfa.to = circle > 0 ? 1 : progressValue;
                            tfa.duration = (tfa.to - tfa.from) > 0 ? 0.7f * (tfa.to - tfa.from) : 0;
                            tweenTime = tfa.duration + tfa.delay;
                            tweenTimeMax = tweenTime;

                            m_Progress.onFinished = OneTickHandler;
                            tfa.ResetToBeginning();
                            tfa.PlayForward();
                        }
                        else
                        {
                            // Nothing to animate, so only the text is updated.
                            ShowSliderText();
                        }
                    }
                }
            }
            else
            {
                m_Progress.value = progressValue;
                if (m_Progress.foregroundWidget != null)
                {
                    if (m_Progress.foregroundWidget.GetComponent<UISprite>() != null)
                    {
                        m_Progress.foregroundWidget.GetComponent<UISprite>().fillAmount = progressValue;
                    }

                    TweenFillAmount tfa = m_Progress.foregroundWidget.GetComponent<TweenFillAmount>();
                    if (tfa != null)
                    {
                        tfa.enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The short overloads look up a level's config and pass on to the last overload. At the
    /// maximum level the label is emptied and the bar set to 0; otherwise it reads "value/Exp".
    /// </summary>
    private void ShowSliderText()
    {
        ShowSliderText((int)endLevel);
    }
    private void ShowSliderText(int level)
    {
        MountEquipLevelVO vo = ConfigVO<MountEquipLevelVO>.Instance.GetData(level);
        if (vo != null)
        {
            ShowSliderText(endExp, vo);
        }
    }

    private void ShowSliderText(int value, int level)
    {
        MountEquipLevelVO vo = ConfigVO<MountEquipLevelVO>.Instance.GetData(level);
        if (vo != null)
        {
            ShowSliderText(value, vo);
        }
    }

    private void ShowSliderText(int value, MountEquipLevelVO vo)
    {
        bool isMax = false;
        if (vo != null && m_ProgressLabel != null)
        {
            isMax = vo.ID == MountEquipLevelVO.maxLevel;
            if (isMax)
            {
                m_Progress.value = 0f;
                m_ProgressLabel.text = string.Empty;
            }
            else
            {
                string str = string.Format("{0}/{1}", value, vo.Exp);
                m_ProgressLabel.text = TMTool.GetString(str);
            }
        }
    }

    /// <summary>
    /// Runs when a fill tween ends. Example: level 5 to 7 gives circle 2. Each end with the chain
    /// running empties the bar, lowers circle, raises endLevel and tweens again. At circle 0 the
    /// last tween fills to the real share, then the handlers are cleared and the chain stops.
    /// </summary>
    private void OneTickHandler()
    {
        if (circle > 0)
        {
            // 播放能量特效
            if (m_TxUpPanel != null)
            {
                m_TxUpPanel.gameObject.SetActive(false);
                m_TxUpPanel.gameObject.SetActive(true);
            }

            // isUpTween is false when a tab button reset it mid-chain. The bar then snaps to the
            // role's real level and exp without animation.
            if (isUpTween)
            {
                if (m_Progress != null)
                {
                    if (m_Progress.foregroundWidget != null && m_Progress.foregroundWidget.GetComponent<UISprite>() != null)
                    {
                        float currnetProgress = m_Progress.foregroundWidget.GetComponent<UISprite>().fillAmount;
                        if (currnetProgress == 1)
                        {
                            m_Progress.foregroundWidget.GetComponent<UISprite>().fillAmount = 0f;
                        }
                    }
                    m_Progress.useTween = true;
                    m_Progress.increasing = true;
                    m_Progress.oneToZero = true;
                }
                circle--;
                endLevel++;
                RefreshMountExp(true);
            }
            else
            {
                if (m_TxUpPanel != null && m_TxUpPanel.gameObject.activeSelf)
                {
                    m_TxUpPanel.gameObject.SetActive(false);
                }

                if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null)
                {
                    endLevel = Global.Data.roleData.mountsDataV2.Level;
                    endExp = Global.Data.roleData.mountsDataV2.LevelExp;
                    circle = 0;
                }

                if (m_Progress != null)
                {
                    m_Progress.useTween = false;
                    m_Progress.increasing = false;
                    m_Progress.oneToZero = false;
                    if (m_Progress.oneTickHandler != null)
                    {
                        m_Progress.oneTickHandler = null;
                    }
                    if (m_Progress.onFinished != null)
                    {
                        m_Progress.onFinished = null;
                    }
                }
                RefreshMountExp();
            }
        }
        else
        {
            if (m_TxUpPanel != null && m_TxUpPanel.gameObject.activeSelf)
            {
                m_TxUpPanel.gameObject.SetActive(false);
            }

            // The final pass reruns with circle 0; the fill now equals the target, so only the
            // text updates. Clearing the handlers then ends the chain.
            RefreshMountExp(true);
            if (m_Progress != null)
            {
                m_Progress.useTween = false;
                m_Progress.increasing = false;
                m_Progress.oneToZero = false;
                if (m_Progress.oneTickHandler != null)
                {
                    m_Progress.oneTickHandler = null;
                }
                if (m_Progress.onFinished != null)
                {
                    m_Progress.onFinished = null;
                }
            }
            isUpTween = false;
        }
    }

    /// <summary>
    /// Builds one icon per entry of the "MountsExpGoods" system parameter, read as id,value pairs
    /// split by '|'. Each icon shows "+value" and sends a level request when clicked. If there are
    /// more icons than entries, all are hidden first and the used ones shown again.
    /// </summary>
    private void InitLevelItem()
    {
        int iconCount = m_LevelUpItemGrid.transform.childCount;
        string str = ConfigSystemParam.GetSystemParamByName("MountsExpGoods");
        GoodsIcon goodsIcon = null;
        if (!string.IsNullOrEmpty(str))
        {
            string[] items = str.Split(new char[] { '|' });
            if (items != null)
            {
                if (iconCount > items.Length)
                {
                    for (int j = 0; j < iconCount; j++)
                    {
                        m_LevelUpItemGrid.transform.GetChild(j).gameObject.SetActive(false);
                    }
                }

                for (int i = 0; i < items.Length; i++)
                {
                    string item = items[i];
                    string[] itemData = item.Split(new char[] { ',' });
                    int itemID = 0;
                    int addValue = 0;
                    int.TryParse(itemData[0], out itemID);
                    int.TryParse(itemData[1], out addValue);
                    if (itemID > 0)
                    {
                        if (i < iconCount)
                        {
                            goodsIcon = m_LevelUpItemGrid.transform.GetChild(i).GetComponent<GoodsIcon>();
                            if (!goodsIcon.gameObject.activeSelf)
                            {
                                goodsIcon.gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            goodsIcon = GetGoodsIcon();
                            goodsIcon.SetPartent(m_LevelUpItemGrid.transform);
                        }
                        if (goodsIcon != null)
                        {
                            goodsIcon.name = itemID.ToString();
                            goodsIcon.GoodsId = itemID;
                            goodsIcon.NeedGoodsCount = 1;
                            InitItemName(goodsIcon, addValue);
                            goodsIcon.OnMouseButtonUp = delegate(GameObject s)
                            {
                                if(!isLocked)
                                {
                                    GoodsIcon icon = s.GetComponent<GoodsIcon>();
                                    if (icon != null)
                                    {
                                        int selftGoodsCount = GoodsManager.GetTotalGoodsCountByID(icon.GoodsId);
                                        if (selftGoodsCount >= icon.NeedGoodsCount)
                                        {
                                            GoodsData data = GoodsManager.GetGoodsDataByID(icon.GoodsId);
                                            if (data != null)
                                            {
                                                if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.mountsDataV2 == null) 
                                                    return; 
                                                MountEquipLevelVO vo = ConfigVO<MountEquipLevelVO>.Instance.GetData(Global.Data.roleData.mountsDataV2.Level);
                                                // No request goes out when the mount level is at or
                                                // above the role's level and its exp already fills
                                                // the level. A hint shows instead.
                                                if(vo != null && Global.Data.roleData.mountsDataV2.Level >= Global.Data.roleData.Level && Global.Data.roleData.mountsDataV2.LevelExp >= vo.Exp)
                                                {
                                                    Super.HintMainText(Localization.Get("STR_ZUOQIDENGJIBUNENG3486"), 0, MainHintLogic.HintIconType.Goods);
                                                }
                                                else
                                                {
                                                    GameInstance.Game.CMD_SPR_MOUNTLIST_NEWLEVELUP(0, data.Id);
                                                }
                                                // Either outcome sets the lock, so a held press
                                                // repeats at most about once a second.
                                                isLocked = true;
                                            }
                                        }
                                        else
                                        {
                                            Super.ShowGuideWindow(icon.GoodsId);
                                            isLocked = true;
                                        }
                                    }
                                }
                            };
                            // The press state feeds Update's repeat loop, and releasing stops it.
                            UIEventListener.Get(goodsIcon.gameObject).onPress = delegate(GameObject obj, bool flag)
                            {
                                if (flag)
                                {
                                    selectGood = obj;
                                    isPress = true;
                                }
                                else
                                {
                                    isPress = false;
                                }
                            };

                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds an "ItemName" label 56 units below the icon the first time. Because the text is set
    /// only on creation, a reused icon keeps its earlier "+value". isInit false removes the label.
    /// </summary>
    private UILabel InitItemName(GoodsIcon goodsIcon, int addValue, bool isInit = true)
    {
        UILabel label = null;
        Transform name = goodsIcon.transform.FindChild("ItemName");
        if (isInit)
        {
            if (null == name)
            {
                GameObject go = new GameObject();
                name = go.transform;
                name.parent = goodsIcon.transform;
                name.localEulerAngles = Vector3.zero;
                name.localScale = Vector3.one;
                name.localPosition = new Vector3(0, -56, 0);
                name.name = "ItemName";
            }

            label = name.GetComponent<UILabel>();
            if (label == null)
            {
                label = name.gameObject.AddComponent<UILabel>();
                if (goodsIcon.GoodsNum != null)
                {
                    label.bitmapFont = goodsIcon.GoodsNum.bitmapFont;
                }
                label.depth = goodsIcon.SelectSprite.depth + 1;
                label.effectStyle = UILabel.Effect.Shadow;
                label.keepCrispWhenShrunk = UILabel.Crispness.Never;
                label.MakePixelPerfect();

                label.text = string.Format("[8DACC8]+{0}[-]", addValue);
            }
        }
        else if (null != name)
        {
            UnityEngine.Object.Destroy(name.gameObject);
        }
        return label;
    }

    /// <summary>
    /// Like RefreshAttribute but with no element icon, and the arrow follows only nextAttr,
    /// whatever the view.
    /// </summary>
    private void RefreshLevelAttribute(GameObject obj, MountAttributeData data, bool isShow)
    {
        UISprite jiantou = GetSprite(n_jiantou, obj);
        UISprite attrbg = GetSprite(n_txtbak, obj);
        UILabel attrName = GetLabel(n_AttributeName, obj);
        UILabel attrLabel = GetLabel(n_AttributeLabel, obj);
        UILabel attrAddLabel = GetLabel(n_AttributeAddLabel, obj);
        attrName.text = data.name;
        attrLabel.text = data.oldAttr;
        if (data.nextAttr == null || data.nextAttr.Equals(string.Empty))
        {
            attrAddLabel.text = string.Empty;
            jiantou.gameObject.SetActive(false);
            attrAddLabel.gameObject.SetActive(false);
        }
        else
        {
            attrAddLabel.text = data.nextAttr;
            jiantou.gameObject.SetActive(true);
            attrAddLabel.gameObject.SetActive(true);
        }

        attrbg.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Combat power is written into the level label only when the manager returns zero or more.
    /// </summary>
    private void SetZhanLi(MountsDataV2 mountsDataV2)
    {
        if (mountsDataV2 == null)
            return;

        var zhanli = newMountManager.GetMountZhanLi(mountsDataV2);
		if (zhanli >= 0)
        {
            MountLevelUpVO vo = ConfigVO<MountLevelUpVO>.Instance.GetData(mountsDataV2.MountID);
            if (vo != null)
            {
                m_Level.text = Global.GetLang(string.Format(Localization.Get("STR_DENGJIZHANDOULI434"), Global.SetLevel(mountsDataV2.Level),zhanli));;
            }
        }
		
    }

    public void RefreshUI()
    {
        // A level answer clears the item lock, so the next use needs no wait.
        isLocked = false;
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.mountsDataV2 == null)
            return;

        // Example: endLevel 5 and a new Level 7 give an offset of 2, so two full loops play before
        // the final fill.
        int levelOffset = (int)Global.Data.roleData.mountsDataV2.Level - (int)endLevel;
        if (levelOffset > 0)
        {
            // Level-ups that arrive while a loop is still playing raise the pending loops to the
            // offset. If more are pending than the offset says, circle is clamped down so the
            // animation does not run past the real level.
            if (circle < levelOffset)
            {
                circle = levelOffset;
            }
            else if (circle == levelOffset)
            {
                // 为了让动画表现完全
            }
            else
            {
                // 优化方案 如果动画未执行完全重新升级
                circle = levelOffset;
            }
        }
        endExp = Global.Data.roleData.mountsDataV2.LevelExp;

        // Only an idle bar starts a new chain. A running chain picks up the new circle and endExp
        // in OneTickHandler.
        if (!isUpTween)
        {
            isUpTween = true;
            RefreshMountExp(true);
            ShowSliderText();
        }

        // The item icons are rebuilt so their handlers and labels match the new state.
        InitLevelItem();

        bool atMaxLevel = endLevel >= MountEquipLevelVO.maxLevel;
        m_LevelAllLabel.gameObject.SetActive(atMaxLevel);
        m_AutoLevelUp_Button.gameObject.SetActive(!atMaxLevel);

        bool canLevelUp = IsCanLevelUp();
        Transform firstTrans = m_LevelUpBtn.transform.FindChild(n_RedPoint);
        if (firstTrans != null)
        {
            firstTrans.gameObject.SetActive(canLevelUp);
        }
        Transform toTrans = m_AutoLevelUp_Button.transform.FindChild(n_RedPoint);
        if (toTrans != null)
        {
            toTrans.gameObject.SetActive(canLevelUp);
        }

        bool showHongDian = CheckMountBaseHongDian();
        ActivityTipManager.SetActivityTipItemActive(20100, showHongDian || canLevelUp);
    }

    /// <summary>
    /// Asks the server to level up automatically. It is refused when the mount level is already at
    /// or above the role's level; unlike the item click, the exp is not checked.
    /// </summary>
    private void OnAutoLevelUp_ButtonClick(GameObject go)
    {
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.mountsDataV2 == null)
        {
            return;
        }
        bool canLevelUp = IsCanLevelUp();
        MountEquipLevelVO vo = ConfigVO<MountEquipLevelVO>.Instance.GetData(Global.Data.roleData.mountsDataV2.Level);
        if(vo != null && Global.Data.roleData.mountsDataV2.Level >= Global.Data.roleData.Level)
        {
            Super.HintMainText(Localization.Get("STR_ZUOQIDENGJIBUNENG3486"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        if (canLevelUp) 
        {
            // The first argument 1 and item id -1 mark the auto request, against 0 and a real item
            // id for an item click.
            GameInstance.Game.CMD_SPR_MOUNTLIST_NEWLEVELUP(1, -1);
        }        
        else
        {
            Super.HintMainText(Localization.Get("STR_ZUOQISHENGJIWUPIN6568"), 0, MainHintLogic.HintIconType.Goods);
        }
    }
    
    /// <summary>
    /// 坐骑是否可升级
    /// </summary>
    /// <returns></returns>
    public static bool IsCanLevelUp()
    {
        // True only when the mount-level function is open, a config entry exists, the level is
        // below both the maximum and the role's level, and at least one configured exp item is
        // owned. Example: two entries, the first not owned and the second owned 3 times, give
        // true.
        if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MountGrade, false, false) == false)
            return false;

        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.mountsDataV2 == null)
            return false;

        MountEquipLevelVO vo = ConfigVO<MountEquipLevelVO>.Instance.GetData(Global.Data.roleData.mountsDataV2.Level);
        if (vo == null)
            return false;

        if (MountEquipLevelVO.maxLevel == Global.Data.roleData.mountsDataV2.Level)
            return false;

        if(Global.Data.roleData.mountsDataV2.Level >= Global.Data.roleData.Level)
            return false;

        string str = ConfigSystemParam.GetSystemParamByName("MountsExpGoods");
        bool canLevelup = false;
        if (!string.IsNullOrEmpty(str))
        {
            string[] items = str.Split(new char[] { '|' });
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    string item = items[i];
                    string[] itemData = item.Split(new char[] { ',' });
                    int itemID = 0;
                    int addValue = 0;
                    int.TryParse(itemData[0], out itemID);
                    int.TryParse(itemData[1], out addValue);
                    if (itemID > 0)
                    {
                        int selfGoodsCount = GoodsManager.GetTotalGoodsCountByID(itemID);
                        if (selfGoodsCount >= 1)
                        {
                            canLevelup = true;
                            break;
                        }
                    }
                }
            }
        }

        return canLevelup;
    }
}
