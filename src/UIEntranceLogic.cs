/*
 * Drives a menu window of feature entry buttons. Open refuses to show it while a guide panel or an
 * NPC dialog is active; otherwise it loads the panel. InitializeComponent then wires each button
 * to its feature window, sets lock sprites and registers red-dot tip callbacks. Close, ForceClose
 * and CloseForm all run ProcessClose, which clears those tip callbacks and asks the main UI to
 * play its close tween. ForceCloseUIEntrance lets other code close the shared instance found
 * through GameUIFrameLogic.
 */
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using RalroTia;

public class UIEntranceLogic : SelroRel
{
    #region ctrl

    /// <summary>
    /// Names of child objects that InitializeComponent looks up, so renaming an object in the panel
    /// needs the matching string changed here.
    /// </summary>
    const string CenterBtn_JueSe = "CenterBtn_JueSe";
    const string CenterBtn_JiNeng = "CenterBtn_JiNeng";
    const string CenterBtn_RenWu = "CenterBtn_RenWu";
    const string CenterBtn_ChengJiu = "CenterBtn_ChengJiu";
    const string CenterBtn_LianLu = "CenterBtn_LianLu";
    const string CenterBtn_PangHangBang = "CenterBtn_PangHangBang";
    const string CenterBtn_HeCheng = "CenterBtn_HeCheng";
    const string CenterBtn_ChengHao = "CenterBtn_ChengHao";
    const string CenterBtn_TuJian = "CenterBtn_TuJian";
    const string CenterBtn_JingLing = "CenterBtn_JingLing";
    const string CenterBtn_ZuoQi = "CenterBtn_ZuoQi";
    const string CenterBtn_HaoYou = "CenterBtn_HaoYou";
    const string CenterBtn_HolyShield = "CenterBtn_HolyShield";
    const string n_CenterBtn_GodHead = "CenterBtn_GodHead";      //神格
    const string n_CenterBtn_XinZuoShouHu = "CenterBtn_XinZuoShouHu";
    const string n_CenterBtn_YuanFen = "CenterBtn_YuanFen";
    const string CenterBtn_ZhanMeng = "CenterBtn_ZhanMeng";
    const string CenterBtn_SheZhi = "CenterBtn_SheZhi";
    const string CenterBtn_FenXiang = "CenterBtn_FenXiang";
    const string CenterBtn_FanKui = "CenterBtn_FanKui";
    const string CenterBtn_ShiPin = "CenterBtn_ShiPin";
    const string CenterBtn_JueSeTiShi = "CenterBtn_JueSeTiShi";
    const string CenterBtn_JiNengTiShi = "CenterBtn_JiNengTiShi";
    const string CenterBtn_ChengJiuTiShi = "CenterBtn_ChengJiuTiShi";
    const string CenterBtnClose = "CenterBtnClose";
    const string CenterBtn_MinXiangTiShi = "CenterBtn_MinXiangTiShi";
    const string CenterBtn_ZuoQiTiShi = "CenterBtn_ZuoQiTiShi";
    const string CenterBtn_HeChengTiShi = "CenterBtn_HeChengTiShi";
    const string CenterBtn_HaoYouTiShi = "CenterBtn_HaoYouTiShi";
    const string CenterBtn_PetTiShi = "CenterBtn_PetTiShi";
    const string CenterBtn_LianLuTiShi = "CenterBtn_LianLuTiShi";
    const string CenterBtn_ZhanMengTiShi = "CenterBtn_ZhanMengTiShi";
    const string CenterBtn_HolyShieldTiShi = "CenterBtn_HolyShieldTiShi";
    const string CenterBtn_XinZuoShouHuTiShi = "CenterBtn_XinZuoShouHuTiShi";
    const string CenterBtn_YuanSuSystem = "CenterBtn_YuanSuSystem";
    const string CenterBtn_LianJin = "CenterBtn_LianJin";
    protected const string n_CenterBtn_MingWen = "CenterBtn_MingWen";
    /// <summary>
    /// Buttons and tip objects filled by InitializeComponent; they stay null until the panel has
    /// loaded.
    /// </summary>
    TMButton m_CenterBtn_LianJin;
    protected TMButton m_CenterBtn_MingWen;
    TMButton m_CenterBtn_JueSe;
    TMButton m_CenterBtn_JiNeng;
    TMButton m_CenterBtn_RenWu;
    TMButton m_CenterBtn_ChengJiu;
    TMButton m_CenterBtn_LianLu;
    TMButton m_CenterBtn_PangHangBang;
    TMButton m_CenterBtn_HeCheng;
    TMButton m_CenterBtn_ChengHao;
    TMButton m_CenterBtn_TuJian;
    TMButton m_CenterBtn_JingLing;
    TMButton m_CenterBtn_ZuoQi;
    TMButton m_CenterBtn_HaoYou;
    TMButton m_CenterBtn_HolyShield;
    TMButton m_CenterBtn_ZhanMeng;
    TMButton m_CenterBtn_SheZhi;
    TMButton m_CenterBtn_FenXiang;
    TMButton m_CenterBtn_FanKui;
    TMButton m_CenterBtn_WaiGuan;
    TMButton m_CenterBtn_ShiPin;
    TMButton m_CenterBtn_GodHead;
    TMButton m_CenterBtn_YuanFen;
    TMButton m_CenterBtn_XinZuoShouHu;
    TMButton m_CenterBtn_YuanSuSystem;
    GameObject m_CenterBtn_JueSeTiShi;
    GameObject m_CenterBtn_JiNengTiShi;
    GameObject m_CenterBtn_ChengJiuTiShi;
    GameObject m_CenterBtnClose;
    GameObject m_CenterBtn_MinXiangTiShi;
    GameObject m_CenterBtn_ZuoQiTiShi;
    GameObject m_CenterBtn_HeChengTiShi;
    GameObject m_CenterBtn_HaoYouTiShi;
    GameObject m_CenterBtn_ZhanMengTiShi;
    GameObject m_CenterBtn_HolyShieldTiShi;
    GameObject m_CenterBtn_YuanFenTishi;
    GameObject m_CenterBtn_YuanSuSystemTiShi;
    GameObject m_CenterBtn_XinZuoShouHuTiShi;
    GameObject m_CenterBtn_PetTiShi;
    GameObject m_CenterBtn_LianLuTiShi;
    const string back = "back";
    GameObject m_back;
    const string n_CenterBtn_WaiGuan = "CenterBtn_WaiGuan";

    /// <summary>
    /// Side panel objects, fetched near the end of InitializeComponent.
    /// </summary>
    const string leftback = "leftback";
    const string leftback1 = "leftback1";
    const string rightback = "rightback";
    const string rightback1 = "rightback1";
    const string leftGrid = "leftGrid";
    const string rightGrid = "rightGrid";
    const string Left = "Left";
    const string Right = "Right";
    GameObject m_leftback;
    GameObject m_leftback1;
    GameObject m_rightback1;
    GameObject m_rightback;
    GameObject m_leftGrid;
    GameObject m_rightGrid;
    GameObject m_left;
    GameObject m_right;

    #endregion ctrl



    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_UIEntrance;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_Parent;
    }
    public override void Open()
    {

        // Reopening an open window first closes it, which also runs ProcessClose and clears its
        // tip callbacks.
        if (isOpen())
        {
            Close();
        }
        NPCDialogUILogic aNPCDialogUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_NPCDialogUI) as NPCDialogUILogic;
        // Because && binds tighter than ||, either group alone blocks opening. For example, a
        // guide panel that is open but inactive in the hierarchy does not block, while an open NPC
        // dialog whose panel is active does.
        if (GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic != null && GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic.isOpen() &&
             GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic.aTmUIPanel != null && GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic.aTmUIPanel.gameObject.activeInHierarchy
             || aNPCDialogUILogic != null && aNPCDialogUILogic.aTmUIPanel != null && aNPCDialogUILogic.isOpen() && aNPCDialogUILogic.aTmUIPanel.gameObject.activeInHierarchy)
        {
            // This early return skips the open sound, base.Open and loading.
            m_bIsOpen = false;
            Close();
            return;
        }

        TMTools.PlaySoundAudio(42);

        base.Open();


        LoadUIByPath(UIConst.UI_UIENTRANCENEW_PATH);


        OpenForm();
        RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenMainmenu", 1, 0, false);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // animat is the panel's Animator, fetched in InitializeComponent.
        animat.Play("UIEntrancePartNew");
        // time stays -1 until a load finishes.
        time = Time.time;
        ActivityTipManager.ChengJiuGetTip();
    }

    public override void Close()
    {
        base.Close();
        ProcessClose();
    }

    void ForceClose()
    {
        base.Close();
        ProcessClose();
    }

    /// <summary>
    /// Static entry for callers without a reference to this window. Nothing happens if the lookup
    /// finds no instance or the window is not open.
    /// </summary>
    public static void ForceCloseUIEntrance()
    {
        SelroRel m = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_UIEntrance);
        if (m != null && m.isOpen())
        {
            (m as UIEntranceLogic).ForceClose();
        }
    }

    /// <summary>
    /// Each id cleared here has a callback registered in InitializeComponent, so adding a tip
    /// registration there needs a matching null entry here.
    /// </summary>
    void ProcessClose()
    {
        //unreg active system
        ActivityTipManager.RegActivityTipItem(1500, null);
        ActivityTipManager.RegActivityTipItem(20003, null);
        ActivityTipManager.RegActivityTipItem(9000, null);
        ActivityTipManager.RegActivityTipItem(20014, null);
        ActivityTipManager.RegActivityTipItem(20015, null);
        ActivityTipManager.RegActivityTipItem(21000, null);
        ActivityTipManager.RegActivityTipItem(21013, null);

        ActivityTipManager.RegActivityTipItem(21004, null);
        ActivityTipManager.RegActivityTipItem(21005, null);
        ActivityTipManager.RegActivityTipItem(15000, null);

        ActivityTipManager.RegActivityTipItem(21002, null);
        ActivityTipManager.RegActivityTipItem(23100, null);//时装系统
        ActivityTipManager.RegActivityTipItem(22110, null);
        ActivityTipManager.RegActivityTipItem(17109, null);//神格系统
        ActivityTipManager.RegActivityTipItem(17120, null);
        ActivityTipManager.RegActivityTipItem(22044, null);
        ActivityTipManager.RegActivityTipItem(7101, null);

        // m_MainUILogic can be null, and then the tween is skipped.
        MainUILogic aMainUILogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
        if (aMainUILogic != null)
        {
            aMainUILogic.ShowCloseTween();
        }
    }
    /// <summary>
    /// If loading failed, the window closes and nothing is wired. Otherwise most feature buttons
    /// check GongnengYugaoMgr.IsGongNengOpened, and some also check Global.IsForbidFun or the map,
    /// before opening their window and calling CloseForm. A forbidden feature shows a localized
    /// hint, and some of those branches return while leaving this window open. Tip ids get
    /// callbacks that toggle red-dot objects. Buttons for features not yet opened get "Suo" in all
    /// four sprite states. The share button shows only when MSDKNoticeID is above zero. When
    /// Context.IsHaiwai is set, three children of touxiang_liebiao get ShowNetImage.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        animat = aTmUIPanel.GetComponent<Animator>();
        m_CenterBtn_JueSe = GetTMButton(CenterBtn_JueSe);
        m_CenterBtn_JiNeng = GetTMButton(CenterBtn_JiNeng);
        m_CenterBtn_RenWu = GetTMButton(CenterBtn_RenWu);
        m_CenterBtn_ChengJiu = GetTMButton(CenterBtn_ChengJiu);
        m_CenterBtn_LianLu = GetTMButton(CenterBtn_LianLu);
        m_CenterBtn_PangHangBang = GetTMButton(CenterBtn_PangHangBang);
        m_CenterBtn_HeCheng = GetTMButton(CenterBtn_HeCheng);
        m_CenterBtn_ChengHao = GetTMButton(CenterBtn_ChengHao);
        m_CenterBtn_TuJian = GetTMButton(CenterBtn_TuJian);
        m_CenterBtn_JingLing = GetTMButton(CenterBtn_JingLing);
        m_CenterBtn_ZuoQi = GetTMButton(CenterBtn_ZuoQi);
        m_CenterBtn_HaoYou = GetTMButton(CenterBtn_HaoYou);
        m_CenterBtn_HolyShield = GetTMButton(CenterBtn_HolyShield);
        m_CenterBtn_ZhanMeng = GetTMButton(CenterBtn_ZhanMeng);
        m_CenterBtn_SheZhi = GetTMButton(CenterBtn_SheZhi);
        m_CenterBtn_FenXiang = GetTMButton(CenterBtn_FenXiang);
        m_CenterBtn_FanKui = GetTMButton(CenterBtn_FanKui);
        m_CenterBtn_ShiPin = GetTMButton(CenterBtn_ShiPin);
        m_CenterBtn_GodHead = GetTMButton(n_CenterBtn_GodHead);
        m_CenterBtn_YuanFen = GetTMButton(n_CenterBtn_YuanFen);
        m_CenterBtn_XinZuoShouHu = GetTMButton(n_CenterBtn_XinZuoShouHu);
        m_CenterBtn_YuanSuSystem = GetTMButton(CenterBtn_YuanSuSystem);
        m_CenterBtn_JueSeTiShi = GetGameObject(CenterBtn_JueSeTiShi);
        m_CenterBtn_XinZuoShouHuTiShi = GetGameObject(CenterBtn_XinZuoShouHuTiShi);
        m_CenterBtn_JiNengTiShi = GetGameObject(CenterBtn_JiNengTiShi);
        m_CenterBtn_ChengJiuTiShi = GetGameObject(CenterBtn_ChengJiuTiShi);
        m_CenterBtnClose = GetGameObject(CenterBtnClose);
        m_CenterBtn_MinXiangTiShi = GetGameObject(CenterBtn_MinXiangTiShi);
        m_CenterBtn_ZuoQiTiShi = GetGameObject(CenterBtn_ZuoQiTiShi);
        m_CenterBtn_HeChengTiShi = GetGameObject(CenterBtn_HeChengTiShi);
        m_CenterBtn_HaoYouTiShi = GetGameObject(CenterBtn_HaoYouTiShi);
        m_CenterBtn_HolyShieldTiShi = GetGameObject(CenterBtn_HolyShieldTiShi);
        m_CenterBtn_ZhanMengTiShi = GetGameObject(CenterBtn_ZhanMengTiShi);
        m_CenterBtn_WaiGuan        = GetTMButton(n_CenterBtn_WaiGuan);
        m_CenterBtn_PetTiShi = GetGameObject(CenterBtn_PetTiShi);
        m_CenterBtn_LianLuTiShi = GetGameObject(CenterBtn_LianLuTiShi);
		m_CenterBtn_YuanFenTishi = GetGameObject ("CenterBtn_YuanFenTiShi");
		m_CenterBtn_YuanSuSystemTiShi = GetGameObject ("CenterBtn_YuanSuSystemTiShi");
        m_back = GetGameObject(back);
        m_CenterBtn_LianJin = GetTMButton(CenterBtn_LianJin);
        m_CenterBtn_MingWen = GetTMButton(n_CenterBtn_MingWen);

        m_CenterBtn_LianJin.MouseLeftButtonUp = (GameObject s) => {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Alchemy, true, true, true);
            CloseForm();
        };

        UIEventListener.Get(m_CenterBtnClose).onClick = (GameObject s) =>
        {
            CloseForm();
        };
        UIEventListener.Get(m_back).onClick = (GameObject s) =>
        {
            RalroTiaManager.Instance.PlaySound("INTERFACE_Button_Closecommon", 1, 0, false);
            CloseForm();
        };
        m_CenterBtn_JueSe.AudioName = (UIAudioName.SpecailAudio);
        m_CenterBtn_JueSe.MouseLeftButtonUp = (GameObject s) =>
        {
            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.KFXuHuanFuBen)
            {
                Super.HintMainText(Localization.Get("STR_KUAFUFUBENZHONGGAI2471"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_RoleUI, true);
            RoleUILogic aRoleUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_RoleUI) as RoleUILogic;
            if (aRoleUILogic != null && aRoleUILogic.isOpen())
            {
                aRoleUILogic.aTmUIPanel.SelectTab(0);
            }
            CloseForm();
        };

        m_CenterBtn_JiNeng.MouseLeftButtonUp = (GameObject s) =>
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.SkillSystem))
            {
                CloseForm();
                return;
            }

            CloseForm();
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_SkillUI, true);

        };

        m_CenterBtn_RenWu.MouseLeftButtonUp = (GameObject s) =>
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Alchemy, true);
            CloseForm();
        };
        m_CenterBtn_WaiGuan.MouseLeftButtonUp = (GameObject s) =>
        {
            if (Global.IsForbidFun((int)GameSystemFunctions.fashion_clothing))
            {
                Super.HintMainText(Localization.Get("STR_WAIGUANXITONGWEIKAI107"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Fashion))
            {
                CloseForm();
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Fashion_Cloth, true, false);
            CloseForm();
        };
        m_CenterBtn_ChengJiu.MouseLeftButtonUp = (GameObject s) =>
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ChengJiu))
            {
                CloseForm();
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindow_ChengJiuUiYouLi, true, false);
            CloseForm();
        };
        m_CenterBtn_LianLu.MouseLeftButtonUp = (GameObject s) =>
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Qianghua))
            {
                CloseForm();
                return;
            }
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.RongLian, false))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
            }
            else
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_LianLuQiangHua, true, true, true);
            }
            CloseForm();
        };

        m_CenterBtn_PangHangBang.MouseLeftButtonUp = (GameObject s) =>
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.JingJiChang))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            if (Global.GetMapSceneUIClass(-1) != SceneUIClasses.GameScene && Global.GetMapSceneUIClass(-1) != SceneUIClasses.ZhanMengLingDi)
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUKE6497"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindow_JingJiChang, true);
            CloseForm();
        };

        m_CenterBtn_HeCheng.MouseLeftButtonUp = (GameObject s) =>
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.HeCheng))
            {
                CloseForm();
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_HeCheng_DaoJu, true);
            CloseForm();
        };

        m_CenterBtn_MingWen.MouseLeftButtonUp = (GameObject s) =>
        {

            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MingWen))
            {
                CloseForm();
                return;
            }

            if(!Global.IsForbidFun((int)GameSystemFunctions.Runes,true))
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_MingWenUI, true);
                CloseForm();
            }
        };

        m_CenterBtn_ChengHao.MouseLeftButtonUp = (GameObject s) =>
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ChengHao))
            {
                CloseForm();
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChengHao, true);
            CloseForm();
        };

        m_CenterBtn_TuJian.MouseLeftButtonUp = (GameObject s) =>
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GamePayerRolePartChiBang))
            {
                CloseForm();
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChiBangUI, true);
            CloseForm();
        };

        m_CenterBtn_JingLing.MouseLeftButtonUp = (GameObject s) =>
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.JingLingSystem))
            {
                CloseForm();
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_JingLin_Main, true);
            CloseForm();
        };

        m_CenterBtn_ZuoQi.MouseLeftButtonUp = (GameObject s) =>
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ZuoQi))
            {
                CloseForm();
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewMountMain, true);
            CloseForm();
        };
        m_CenterBtn_LianJin.MouseLeftButtonUp = (GameObject s) =>
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.DayChange))
            {
                CloseForm();
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Alchemy, true);
            CloseForm();
        };

        m_CenterBtn_HaoYou.MouseLeftButtonUp = (GameObject s) =>
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.FriendSystem))
            {
                CloseForm();
                return;
            }

            if (Global.isKuaFuMap(-1, true))
            {
                Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods);
                CloseForm();
                return;
            }
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_QinPeng, true);

            TMUITool.SetCloseReturnCallBack(E_UIWindows_Type.E_UIWindow_QinPeng, delegate()
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_UIEntrance, true);
            });
            CloseForm();
        };
        m_CenterBtn_HolyShield.MouseLeftButtonUp = (GameObject s) =>
        {
            bool IsForbidHolyShield = Global.IsForbidFun((int)GameSystemFunctions.HolyShield, false);
            if (IsForbidHolyShield)
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                CloseForm();
                return;
            }
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.HolyShield))
            {
                CloseForm();
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_HolyShield, true);
            CloseForm();
        };

        m_CenterBtn_ZhanMeng.MouseLeftButtonUp = (GameObject s) =>
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.BangHuiSystem))
            {
                CloseForm();
                return;
            }

            if (Global.isKuaFuMap(-1, true))
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"), 0, MainHintLogic.HintIconType.Goods);
                CloseForm();
                return;
            }

            RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenAlliance", 1, 0, false);
            if (string.IsNullOrEmpty(Global.Data.roleData.BHName))
            {
                FightTeamCreateLogic aFightTeamCreateLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FightTeamCreate) as FightTeamCreateLogic;
                if (aFightTeamCreateLogic != null)
                {
                    if (!aFightTeamCreateLogic.isOpen())
                    {
                        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamCreate, true);
                    }
                    if (aFightTeamCreateLogic.isOpen())
                    {
                        GameInstance.Game.GetLuoLanChengZhuRoleInfo();
                    }
                }
            }
            else
            {
                FightTeamHouseEventLogic aFTHELogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FightTeamHouse) as FightTeamHouseEventLogic;
                if (aFTHELogic != null && !aFTHELogic.isOpen())
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamHouse, true);
                }
            }
            CloseForm();
        };

        m_CenterBtn_SheZhi.AudioName = (UIAudioName.SpecailAudio);
        m_CenterBtn_SheZhi.MouseLeftButtonUp = (GameObject s) =>
        {
            CloseForm();
            PlayZone.GetInstance().ShowUI(ChuanQiUI.Setting);
        };

        m_CenterBtn_FenXiang.MouseLeftButtonUp = (GameObject s) =>
        {
            if (Global.HideFunctionbyTencen == true)
            {
                Super.HintMainText(Localization.Get("STR_GAIGONGNENGZANWEIKAI2472"), 0, MainHintLogic.HintIconType.Goods);
                CloseForm();
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GongGao, true);
            if (Global.Data.roleData.GMAuth != 0)
            {
                PlayZone.GetInstance().TestKeyPush = true;
            }

            CloseForm();
        };


        int SystemParamIntNum = ConfigSystemParam.GetSystemParamIntNumByName("MSDKNoticeID");

        if (SystemParamIntNum <= 0)
        {
            m_CenterBtn_FenXiang.gameObject.SetActive(false);
        }
        else
        {
            m_CenterBtn_FenXiang.gameObject.SetActive(true);
        }
        m_CenterBtn_FanKui.MouseLeftButtonUp = (GameObject s) =>
        {
            if (Global.HideFunctionbyTencen == true)
            {
                Super.HintMainText(Localization.Get("STR_GAIGONGNENGZANWEIKAI2472"), 0, MainHintLogic.HintIconType.Goods);
                CloseForm();
                return;
            }

            PlayZone.GetInstance().ShowUI(ChuanQiUI.FanKui);
            CloseForm();
        };




        m_CenterBtn_ShiPin.MouseLeftButtonUp = (GameObject s) =>
        {
            if (Global.IsForbidFun((int)GameSystemFunctions.fashion_clothing))
            {
                Super.HintMainText(Localization.Get("STR_SHIPINXITONGWEIKAI152"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Ornament))
            {
                CloseForm();
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiPin_ZhuangPei, true);
            CloseForm();
        };
        m_CenterBtn_YuanFen.MouseLeftButtonUp = (GameObject s) =>
        {

            bool IsForbidMarriage = Global.IsForbidFun((int)GameSystemFunctions.Marriage, false);
            if (IsForbidMarriage)
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                CloseForm();
                return;
            }
            if (Global.isKuaFuMap(-1, true))
            {
                Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods);
                CloseForm();
                return;
            }
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Marriage))
            {
                CloseForm();
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_YuanFenUI, true);

            CloseForm();
        };
        m_CenterBtn_GodHead.MouseLeftButtonUp = (GameObject s) =>
        {
            if (Global.IsForbidFun((int)GameSystemFunctions.God_head))
            {
                Super.HintMainText(Localization.Get("STR_SHENGEXITONGWEIKAI451"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GodHead))
            {
                CloseForm();
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GodHeadUI, true);
            CloseForm();
        };
        m_CenterBtn_XinZuoShouHu.MouseLeftButtonUp = (GameObject s) =>
        {
            if (Global.IsForbidFun((int)GameSystemFunctions.XinZuoShouHu))
            {
                Super.HintMainText(Localization.Get("STR_XINGZUOSHOUHUXITONG374"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ConstellationGuard))
            {
                CloseForm();
                return;
            }
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_XinZuoShouHu, true);
            CloseForm();
        };
        m_CenterBtn_YuanSuSystem.MouseLeftButtonUp = (GameObject s) =>
        {
            if (Global.IsForbidFun((int)GameSystemFunctions.YuanSuSystem))
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_NOOPEN"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.YSSystem))
            {
                CloseForm();
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_YSGUARD, true, true, true);
            CloseForm();
        };
        #region 活动tip
        ActivityTipManager.RegActivityTipItem(22110, (int s, ActivityTipItem e) =>
            {
                m_CenterBtn_ShiPin.transform.FindChild("TiShi").gameObject.SetActive(e.IsActive);
            }
        );

        ActivityTipManager.RegActivityTipItem(1500, (int s, ActivityTipItem e) =>
        {
            m_CenterBtn_JueSeTiShi.SetActive(e.IsActive);
        }
        );

        ActivityTipManager.RegActivityTipItem(22044, (int s, ActivityTipItem e) =>
        {
            m_CenterBtn_XinZuoShouHuTiShi.SetActive(e.IsActive);
        }
        );


        ActivityTipManager.RegActivityTipItem(21002, (int s, ActivityTipItem e) =>
        {
            if (GongnengYugaoMgr.IsGongNengOpened(E_UIWindows_Type.E_UIWindows_ChiBangUI, false))
            {
                GetGameObject("CenterBtn_ChiBangTiShi").SetActive(e.IsActive);
            }
        }
        );

        ActivityTipManager.RegActivityTipItem(23100, (int s, ActivityTipItem e) =>
        {
            if (GongnengYugaoMgr.IsGongNengOpened(E_UIWindows_Type.E_UIWindows_Fashion_Cloth, false))
            {
                GetGameObject("CenterBtn_WaiGuanTiShi").SetActive(e.IsActive);
            }
        }
        );

        ActivityTipManager.SetActivityTipItemActive(20003, SkillUILogic.CheckSkillMenuRedDot());
        ActivityTipManager.RegActivityTipItem(20003, (int s, ActivityTipItem e) =>
        {
            m_CenterBtn_JiNengTiShi.SetActive(e.IsActive);
        }
        );
        ActivityTipManager.RegActivityTipItem(9000, (int s, ActivityTipItem e) =>
        {
            m_CenterBtn_ChengJiuTiShi.SetActive(false);
        }
       );

        ActivityTipManager.RegActivityTipItem(21004, (int s, ActivityTipItem e) =>
        {
            m_CenterBtn_PetTiShi.SetActive(e.IsActive);
        }
       );

        ActivityTipManager.RegActivityTipItem(20014, (int s, ActivityTipItem e) =>
        {
            GetGameObject(CenterBtn_ZuoQiTiShi).SetActive(e.IsActive);
        }
        );

        ActivityTipManager.RegActivityTipItem(20015, (int s, ActivityTipItem e) =>
        {
            m_CenterBtn_HeChengTiShi.SetActive(e.IsActive);
        }
        );

        ActivityTipManager.RegActivityTipItem(21000, (int s, ActivityTipItem e) =>
        {
            m_CenterBtn_HaoYouTiShi.SetActive(e.IsActive);
        }
        );

        ActivityTipManager.RegActivityTipItem(21013, (int s, ActivityTipItem e) =>
        {
            m_CenterBtn_HolyShieldTiShi.SetActive(e.IsActive);
        }
        );
        ActivityTipManager.RegActivityTipItem(21005, (int s, ActivityTipItem e) =>
        {
            if (m_CenterBtn_LianLuTiShi != null)
            {
                m_CenterBtn_LianLuTiShi.SetActive(e.IsActive);
            }
        }
       );
        ActivityTipManager.RegActivityTipItem(9000, (int s, ActivityTipItem e) =>
        {
            if (m_CenterBtn_ChengJiuTiShi != null)
            {
                m_CenterBtn_ChengJiuTiShi.SetActive(e.IsActive);
            }
        }
        );
        ActivityTipManager.RegActivityTipItem(17109, (int s, ActivityTipItem e) =>
        {
            GameObject o = GetGameObject("CenterBtn_GodHeadTiShi");
            if (o != null)
            {
                o.SetActive(e.IsActive);
            }
        }
        );
        ActivityTipManager.RegActivityTipItem(17120, (int s, ActivityTipItem e) =>
        {
            if (m_CenterBtn_YuanFenTishi != null)
            {
                m_CenterBtn_YuanFenTishi.SetActive(e.IsActive);
            }
        }
        );
        ActivityTipManager.RegActivityTipItem(7101, (int s, ActivityTipItem e) =>
        {
            if (m_CenterBtn_YuanSuSystemTiShi != null)
            {
                m_CenterBtn_YuanSuSystemTiShi.SetActive(e.IsActive);
            }
        }
        );
        m_leftback = GetGameObject(leftback);
        m_rightback = GetGameObject(rightback);
        m_leftGrid = GetGameObject(leftGrid);
        m_rightGrid = GetGameObject(rightGrid);
        m_leftback1 = GetGameObject(leftback1);
        m_rightback1 = GetGameObject(rightback1);
        m_left = GetGameObject(Left);
        m_right = GetGameObject(Right);

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.SkillSystem, false))
		{
			m_CenterBtn_JiNeng.normalSprite = "Suo";
			m_CenterBtn_JiNeng.hoverSprite = "Suo";
			m_CenterBtn_JiNeng.pressedSprite = "Suo";
			m_CenterBtn_JiNeng.disabledSprite = "Suo";
			m_CenterBtn_JiNeng.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ChengJiu, false))
		{
			m_CenterBtn_ChengJiu.normalSprite = "Suo";
			m_CenterBtn_ChengJiu.hoverSprite = "Suo";
			m_CenterBtn_ChengJiu.pressedSprite = "Suo";
			m_CenterBtn_ChengJiu.disabledSprite = "Suo";
			m_CenterBtn_ChengJiu.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Qianghua, false))
		{
			m_CenterBtn_LianLu.normalSprite = "Suo";
			m_CenterBtn_LianLu.hoverSprite = "Suo";
			m_CenterBtn_LianLu.pressedSprite = "Suo";
			m_CenterBtn_LianLu.disabledSprite = "Suo";
			m_CenterBtn_LianLu.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Rank, false))
		{
			m_CenterBtn_PangHangBang.normalSprite = "Suo";
			m_CenterBtn_PangHangBang.hoverSprite = "Suo";
			m_CenterBtn_PangHangBang.pressedSprite = "Suo";
			m_CenterBtn_PangHangBang.disabledSprite = "Suo";
			m_CenterBtn_PangHangBang.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.HeCheng, false))
		{
			m_CenterBtn_HeCheng.normalSprite = "Suo";
			m_CenterBtn_HeCheng.hoverSprite = "Suo";
			m_CenterBtn_HeCheng.pressedSprite = "Suo";
			m_CenterBtn_HeCheng.disabledSprite = "Suo";
			m_CenterBtn_HeCheng.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ChengHao, false))
		{
			m_CenterBtn_ChengHao.normalSprite = "Suo";
			m_CenterBtn_ChengHao.hoverSprite = "Suo";
			m_CenterBtn_ChengHao.pressedSprite = "Suo";
			m_CenterBtn_ChengHao.disabledSprite = "Suo";
			m_CenterBtn_ChengHao.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GamePayerRolePartChiBang, false))
		{
			m_CenterBtn_TuJian.target.atlas=m_CenterBtn_ChengHao.target.atlas;
			m_CenterBtn_TuJian.normalSprite = "Suo";
			m_CenterBtn_TuJian.hoverSprite = "Suo";
			m_CenterBtn_TuJian.pressedSprite = "Suo";
			m_CenterBtn_TuJian.disabledSprite = "Suo";
			m_CenterBtn_TuJian.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.JingLingSystem, false))
		{
			m_CenterBtn_JingLing.normalSprite = "Suo";
			m_CenterBtn_JingLing.hoverSprite = "Suo";
			m_CenterBtn_JingLing.pressedSprite = "Suo";
			m_CenterBtn_JingLing.disabledSprite = "Suo";
			m_CenterBtn_JingLing.Refresh();
		}

        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Marriage, false) || (Global.IsForbidFun((int)GameSystemFunctions.Marriage, false)
            ))
		{
			m_CenterBtn_YuanFen.normalSprite = "Suo";
			m_CenterBtn_YuanFen.hoverSprite = "Suo";
			m_CenterBtn_YuanFen.pressedSprite = "Suo";
			m_CenterBtn_YuanFen.disabledSprite = "Suo";
			m_CenterBtn_YuanFen.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ZuoQi, false))
		{
			m_CenterBtn_ZuoQi.normalSprite = "Suo";
			m_CenterBtn_ZuoQi.hoverSprite = "Suo";
			m_CenterBtn_ZuoQi.pressedSprite = "Suo";
			m_CenterBtn_ZuoQi.disabledSprite = "Suo";
			m_CenterBtn_ZuoQi.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.DayChange, false))
		{
			m_CenterBtn_LianJin.normalSprite = "Suo";
			m_CenterBtn_LianJin.hoverSprite = "Suo";
			m_CenterBtn_LianJin.pressedSprite = "Suo";
			m_CenterBtn_LianJin.disabledSprite = "Suo";
			m_CenterBtn_LianJin.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MingWen, false))
		{
			m_CenterBtn_MingWen.normalSprite = "Suo";
			m_CenterBtn_MingWen.hoverSprite = "Suo";
			m_CenterBtn_MingWen.pressedSprite = "Suo";
			m_CenterBtn_MingWen.disabledSprite = "Suo";
			m_CenterBtn_MingWen.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.FriendSystem, false))
		{
			m_CenterBtn_HaoYou.normalSprite = "Suo";
			m_CenterBtn_HaoYou.hoverSprite = "Suo";
			m_CenterBtn_HaoYou.pressedSprite = "Suo";
			m_CenterBtn_HaoYou.disabledSprite = "Suo";
			m_CenterBtn_HaoYou.Refresh();
		}

        bool IsForbidHolyShield = Global.IsForbidFun((int)GameSystemFunctions.HolyShield, false);
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.HolyShield, false) || IsForbidHolyShield)
		{
			m_CenterBtn_HolyShield.normalSprite = "Suo";
			m_CenterBtn_HolyShield.hoverSprite = "Suo";
			m_CenterBtn_HolyShield.pressedSprite = "Suo";
			m_CenterBtn_HolyShield.disabledSprite = "Suo";
			m_CenterBtn_HolyShield.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.BangHuiSystem, false))
		{
			m_CenterBtn_ZhanMeng.normalSprite = "Suo";
			m_CenterBtn_ZhanMeng.hoverSprite = "Suo";
			m_CenterBtn_ZhanMeng.pressedSprite = "Suo";
			m_CenterBtn_ZhanMeng.disabledSprite = "Suo";
			m_CenterBtn_ZhanMeng.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Fashion, false) || Global.IsForbidFun((int)GameSystemFunctions.fashion_clothing))
		{
			m_CenterBtn_WaiGuan.normalSprite = "Suo";
			m_CenterBtn_WaiGuan.hoverSprite = "Suo";
			m_CenterBtn_WaiGuan.pressedSprite = "Suo";
			m_CenterBtn_WaiGuan.disabledSprite = "Suo";
			m_CenterBtn_WaiGuan.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Ornament, false)  || Global.IsForbidFun((int)GameSystemFunctions.ornament))
		{
			m_CenterBtn_ShiPin.normalSprite = "Suo";
			m_CenterBtn_ShiPin.hoverSprite = "Suo";
			m_CenterBtn_ShiPin.pressedSprite = "Suo";
			m_CenterBtn_ShiPin.disabledSprite = "Suo";
			m_CenterBtn_ShiPin.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GodHead, false))
		{
			m_CenterBtn_GodHead.target.atlas=m_CenterBtn_ChengHao.target.atlas;
			m_CenterBtn_GodHead.normalSprite = "Suo";
			m_CenterBtn_GodHead.hoverSprite = "Suo";
			m_CenterBtn_GodHead.pressedSprite = "Suo";
			m_CenterBtn_GodHead.disabledSprite = "Suo";
			m_CenterBtn_GodHead.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ConstellationGuard, false) )
		{
			m_CenterBtn_XinZuoShouHu.target.atlas=m_CenterBtn_ChengHao.target.atlas;
			m_CenterBtn_XinZuoShouHu.normalSprite = "Suo";
			m_CenterBtn_XinZuoShouHu.hoverSprite = "Suo";
			m_CenterBtn_XinZuoShouHu.pressedSprite = "Suo";
			m_CenterBtn_XinZuoShouHu.disabledSprite = "Suo";
			m_CenterBtn_XinZuoShouHu.Refresh();
		}

		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.YSSystem, false) )
		{
			m_CenterBtn_YuanSuSystem.normalSprite = "Suo";
			m_CenterBtn_YuanSuSystem.hoverSprite = "Suo";
			m_CenterBtn_YuanSuSystem.pressedSprite = "Suo";
			m_CenterBtn_YuanSuSystem.disabledSprite = "Suo";
			m_CenterBtn_YuanSuSystem.Refresh();
		}
        ActivityTipManager.RegActivityTipItem(15000, (int s, ActivityTipItem e) =>
        {
            m_CenterBtn_ZhanMengTiShi.SetActive(e.IsActive);
        }
        );

        #endregion

        //刷新合成活动红点
        ActivityTipManager.SetActivityTipItemActive(20035, HeChengLogic.CheckCanHeCheng(202, -1, -1));
        ActivityTipManager.SetActivityTipItemActive(20036, HeChengLogic.CheckCanHeCheng(203, -1, -1));
        ActivityTipManager.SetActivityTipItemActive(20037, HeChengLogic.CheckCanHeCheng(201, -1, -1));
        ActivityTipManager.SetActivityTipItemActive(20040, HeChengLogic.CheckCanHeCheng(205, -1, -1) || HeChengLogic.CheckCanHeCheng(206, -1, -1));

        //刷新坐骑红点
        ActivityTipManager.SetActivityTipItemActive(20100, NewMountUILogic.CheckMountBaseHongDian() || NewMountUILogic.IsCanLevelUp());
        ActivityTipManager.SetActivityTipItemActive(20101, NewMountSkinLogic.CheckMountSkinHongDian());

        //刷新神格--联灵红点
        GodHeadLianLingManager.UpdateRedPoint();

        //========添加图标背景=================
        if (Context.IsHaiwai && m_CenterBtn_MinXiangTiShi != null)
        {
            Transform trans = m_CenterBtn_MinXiangTiShi.transform.parent.parent.FindChild("touxiang_liebiao");
            if (trans != null)
            {
                Transform kuang = trans.transform.FindChild("kuang");
                Transform di = trans.transform.FindChild("di");
                Transform neihuan = trans.transform.FindChild("neihuan");
                if (kuang != null)
                {
                    ShowNetImage testNetImage = kuang.gameObject.AddComponent<ShowNetImage>();
                    if (testNetImage != null)
                    {
                        testNetImage.URL = "NetImages/GameRes/ResourcesImages/Liebiao_dikuang.png";
                        testNetImage.MakePixelPerfect = true;
                    }
                }
                  if (di != null)
                {
                    ShowNetImage testNetImage = di.gameObject.AddComponent<ShowNetImage>();
                    if (testNetImage != null)
                    {
                        testNetImage.URL = "NetImages/GameRes/ResourcesImages/Liebiao_texiao1.png";
                        testNetImage.MakePixelPerfect = true;
                    }
                }
                  if (neihuan != null)
                  {
                      ShowNetImage testNetImage = neihuan.gameObject.AddComponent<ShowNetImage>();
                      if (testNetImage != null)
                      {
                          testNetImage.URL = "NetImages/GameRes/ResourcesImages/Liebiao_texiao2.png";
                          testNetImage.MakePixelPerfect = true;
                      }
                  }
            }
        }
    }

    /// <summary>
    /// Button handlers leave through here. Unlike Close, ProcessClose runs before base.Close, and
    /// nothing happens when the window is already closed.
    /// </summary>
    void CloseForm()
    {
        if (isOpen())
        {
            ProcessClose();
            UIAnimController.Instance.UnRegisterAnim(timeClose);
            base.Close();
        }
    }

    Animator animat;

    /// <summary>
    /// time gets Time.time when loading finishes; timeClose is passed to UIAnimController when
    /// CloseForm runs.
    /// </summary>
    float time = -1;
    float timeClose = -1;

    public void ShowHelpAnim(int id, int state)
    {
    }
}
