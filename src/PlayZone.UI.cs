using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;

/// <summary>
/// The windows and parts the play zone opens and hands on to: the reward pop-ups waiting their
/// turn, the NPC dialogue, private chat, the guide windows, the settings' buttons and the way back
/// to the login or the role selection.
/// </summary>
public partial class PlayZone
{
    /// <summary>
    /// NPC sprites are registered under their extension id plus this.
    /// </summary>
    private const int NPC_ROLEID_BASE = 0x7F000000;

    /// <summary>
    /// Reward lists waiting to be shown, one pop-up after the other.
    /// </summary>
    public List<NotifyMsgWithGoodsData> AwardTipsDatas = new List<NotifyMsgWithGoodsData>();

    /// <summary>
    /// The message box of a trade request while it is asked.
    /// </summary>
    public MsgBoxUILogic jiaoyiMsg;

    /// <summary>
    /// What the role info asked of the server is for, read when the reply comes.
    /// </summary>
    public AskRoleSelect RoleSelectDataEnum = AskRoleSelect.NPCMoBai;

    /// <summary>
    /// The task the GM panel jumps the main task to.
    /// </summary>
    public int nSetToTaskID;

    /// <summary>
    /// Set when a GM opens the notice window, to try the notice keys.
    /// </summary>
    public bool TestKeyPush;

    public UISprite autoFindRoad;

    public UISprite autoFightSprite;

    public NPCDialogUILogic NpcDialogPart
    {
        get { return GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_NPCDialogUI) as NPCDialogUILogic; }
    }

    public PlayGameGuideUILogic gameGuideLogic
    {
        get { return GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic; }
    }

    /// <summary>
    /// The experience bar of the open main interface.
    /// </summary>
    public LeaderExperiencePart LeaderExperience
    {
        get
        {
            MainUILogic main = GameUIFrameLogic.GetInstance().m_MainUILogic;
            if (main == null || !main.isOpen() || main.aTmUIPanel == null)
            {
                return null;
            }
            return main.aTmUIPanel.GetComponentInChildren<LeaderExperiencePart>(true);
        }
    }

    /// <summary>
    /// The stage the play zone draws on.
    /// </summary>
    public GameObject Root
    {
        get { return GameAppRoot.m_MainGame.Stage.gameObject; }
    }

    public GameObject gameObject
    {
        get { return Root; }
    }

    #region 界面

    /// <summary>
    /// Opens the window of this entry on the page given; false when the entry has no window.
    /// </summary>
    public bool ShowUI(ChuanQiUI ui, int index = 0)
    {
        E_UIWindows_Type winType = E_UIWindows_Type.NONE;
        switch (ui)
        {
            case ChuanQiUI.ChongZhi:
                winType = E_UIWindows_Type.E_UIWindows_ChongZhi;
                break;
            case ChuanQiUI.JingJiChang:
                winType = E_UIWindows_Type.E_UIWindow_JingJiChang;
                break;
            case ChuanQiUI.Charactor:
            case ChuanQiUI.JingNeng:
                winType = E_UIWindows_Type.E_UIWindows_RoleManagerUI;
                break;
            case ChuanQiUI.EmailPart:
                winType = E_UIWindows_Type.E_UIWindows_MailUI;
                break;
            case ChuanQiUI.HaoYouRequest:
                winType = E_UIWindows_Type.E_UIWindows_FriendUIRequestList;
                break;
            case ChuanQiUI.FuLi:
                winType = E_UIWindows_Type.E_UIWindow_FuLiLogic;
                break;
            case ChuanQiUI.FuLi_DengJiLiBao:
                winType = E_UIWindows_Type.E_UIWindow_FuLiItemLevel;
                break;
            case ChuanQiUI.YunYingHuoDongH5:
                winType = E_UIWindows_Type.E_UIWindows_YunYingActivityH5;
                break;
            case ChuanQiUI.BangHui:
                winType = Global.Data.roleData.Faction > 0 ? E_UIWindows_Type.E_UIWindows_FightTeamHouse : E_UIWindows_Type.E_UIWindows_FightTeamCreate;
                break;
            case ChuanQiUI.TaskPart:
                winType = E_UIWindows_Type.E_UIWindows_TaskUI;
                break;
            case ChuanQiUI.Setting:
                winType = E_UIWindows_Type.E_UIWindows_SystemSettingUI;
                break;
            case ChuanQiUI.MoNengYaoSai:
                winType = E_UIWindows_Type.E_UIWindows_MoNengYaoSaiLogic;
                break;
            case ChuanQiUI.BingHuoZhanGe:
                winType = E_UIWindows_Type.E_UIWindows_BingHuoZhanGe;
                break;
            case ChuanQiUI.ChiSeYaoSai:
                winType = E_UIWindows_Type.E_UIWindows_ChiSeYaoSai;
                break;
            case ChuanQiUI.YongZheZhiLu:
                winType = E_UIWindows_Type.E_UIWindows_YongZheZhiLu;
                break;
            case ChuanQiUI.EMoGuangChang:
                winType = E_UIWindows_Type.E_UIWindows_EMoGuangChang;
                break;
            case ChuanQiUI.ShiLianZhiDi:
                winType = E_UIWindows_Type.E_UIWindows_ShiLianZhiDiLogic;
                break;
            case ChuanQiUI.ShenQiUI:
                winType = E_UIWindows_Type.E_UIWindows_ShenQiUI;
                break;
            case ChuanQiUI.FanKui:
                // Feedback has no window of the game's: the settings' feedback page, in the platform's web view.
                SystemSettingUILogic.OpenFanKui();
                return true;
        }
        if (winType == E_UIWindows_Type.NONE)
        {
            return false;
        }
        TMUITool.UI(winType, true, true, true, true, index);
        if (ui == ChuanQiUI.Setting)
        {
            SystemSettingUILogic setting = GameUIFrameLogic.GetInstance().GetUIInstanceByType(winType) as SystemSettingUILogic;
            setting.DPSelectedItem = OnSettingSelected;
        }
        return true;
    }

    /// <summary>
    /// The settings window's buttons: 103 switches the role (back to the role selection), 104 the
    /// account (back to the login), 105 quits; its close (E_CloseUI) only closes it.
    /// </summary>
    private void OnSettingSelected(object sender, DPSelectedItemEventArgs e)
    {
        switch (e.ID)
        {
            case 103:
                ReturnRoleManager();
                break;
            case 104:
                ReturnLogin();
                break;
            case 105:
                PlatSDKMgr.OnAppQuit();
                break;
        }
    }

    /// <summary>
    /// A goods that cannot be used opens the window it links to, or the guide to where it is got.
    /// </summary>
    public void ToShowUI(int glUI, int goodsID)
    {
        if (!ShowUI((ChuanQiUI)glUI, 0))
        {
            ShowBaodianGuideWindow(goodsID);
        }
    }

    public void ShowBaodianGuideWindow(BaodianUILogic.GuideType type, DPSelectedItemEventHandler callback = null, string customLinkIDs = "", string customTitle = "")
    {
        Super.ShowGuideWindow(type, callback, customLinkIDs, customTitle);
    }

    public void ShowBaodianGuideWindow(int type, DPSelectedItemEventHandler callback = null, string customLinkIDs = "", string customTitle = "")
    {
        Super.ShowGuideWindow(type, callback, customLinkIDs, customTitle);
    }

    /// <summary>
    /// Shows the first reward list waiting; when its pop-up closes the next one follows.
    /// </summary>
    public void OpenAwardTipsWindow(bool isCloseOther = false)
    {
        AwardGoodsTipsUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic) as AwardGoodsTipsUILogic;
        // While a pop-up shows, the list waits for it to close.
        if (AwardTipsDatas.Count <= 0 || (logic != null && logic.isOpen()))
        {
            return;
        }
        NotifyMsgWithGoodsData data = AwardTipsDatas[0];
        AwardTipsDatas.RemoveAt(0);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic, true, isCloseOther);
        logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic) as AwardGoodsTipsUILogic;
        if (logic == null || !logic.isOpen())
        {
            return;
        }
        logic.InitData(data);
        // The close handler is cleared right after it runs, so the next pop-up opens on the next
        // frame, after the close has finished.
        logic.IsOnClose = true;
        logic.OnClose = () => MainGame.QueueOnMainThread(() => OpenAwardTipsWindow(isCloseOther));
    }

    public void ShowFirstGuide()
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FirstGuideUI, true, false);
    }

    /// <summary>
    /// Opens the sale dialog for this goods.
    /// </summary>
    public void OpenWuPinShangJiaWindow(GoodsData goodsData)
    {
        if (goodsData == null)
        {
            return;
        }
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_PutOnSale, true, false);
        if (PutonSaleTipsUILogic.Instance != null && PutonSaleTipsUILogic.Instance.isOpen())
        {
            PutonSaleTipsUILogic.Instance.ShowSellDlg(goodsData);
        }
    }

    public void CloseBuffListPart()
    {
        SelroRel buffList = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_DeBuff);
        if (buffList != null && buffList.isOpen())
        {
            buffList.Close();
        }
    }

    public void HideZuduiFubenDamageBox()
    {
        ZuduiFubenDamageBox damageBox = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ZuDuiDamageBox) as ZuduiFubenDamageBox;
        if (damageBox != null && damageBox.isOpen())
        {
            damageBox.Close();
        }
    }

    /// <summary>
    /// Also hides the personal ranking part, so the box comes back without it.
    /// </summary>
    public void HideALLZuduiFubenDamageBox()
    {
        ZuduiFubenDamageBox damageBox = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ZuDuiDamageBox) as ZuduiFubenDamageBox;
        if (damageBox == null)
        {
            return;
        }
        if (damageBox.g_ParUI != null)
        {
            damageBox.g_ParUI.SetActive(false);
        }
        if (damageBox.isOpen())
        {
            damageBox.Close();
        }
    }

    /// <summary>
    /// Closes the windows opened over the play zone, down to the main interface.
    /// </summary>
    public void CloseAllWindows()
    {
        GameUIFrameLogic.GetInstance().CloseOtherUI();
    }

    /// <summary>
    /// The hand button of the main interface that picks up the goods lying nearest the leader.
    /// </summary>
    public void ShowPickUpHanderBtn(bool show)
    {
        MainUILogic main = GameUIFrameLogic.GetInstance().m_MainUILogic;
        if (main == null || !main.isOpen())
        {
            return;
        }
        TMButton pickUpBtn = main.GetTMButtonFromAllPanel("PickUpHanderBtn");
        if (pickUpBtn == null)
        {
            return;
        }
        pickUpBtn.MouseLeftButtonUp = go =>
        {
            if (scene != null)
            {
                scene.DoClickHandlerEquip();
            }
        };
        pickUpBtn.gameObject.SetActive(show);
    }

    /// <summary>
    /// Drops the head menus of the selected role or monster.
    /// </summary>
    public void HideAllFace()
    {
        OtherRoleInfoUILogic roleFace = GameUIFrameLogic.GetInstance().m_OtherRoleInfoUILogic;
        if (roleFace != null && roleFace.isOpen())
        {
            roleFace.Close();
        }
        MonsterFaceLogic monsterFace = GameUIFrameLogic.GetInstance().m_MonsterFaceLogic;
        if (monsterFace != null)
        {
            monsterFace.MonsterVisibility = false;
            monsterFace.BossVisibility = false;
        }
    }

    /// <summary>
    /// Tells the player why a guild request failed; codes with no text show nothing.
    /// </summary>
    public static void ShowZhanMengResultHint(int result)
    {
        string msg = BangHuiErrorCodes.GetErrorMsg(result);
        if (!string.IsNullOrEmpty(msg))
        {
            Super.HintMainText(msg);
        }
    }

    /// <summary>
    /// The text of a failed appearance request: the unknown-error text with the code.
    /// </summary>
    public static string GetSurfaceErrorStr(int errorCode)
    {
        return Localization.Get("STR_WEIZHICUOWU5730") + errorCode;
    }

    /// <summary>
    /// Opens the task window on the tasks of this class.
    /// </summary>
    public void ShowTaskWindow(TaskClasses taskClass)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, true, true, true, true, (int)taskClass);
    }

    #endregion

    #region 私聊

    /// <summary>
    /// Puts the role at the head of the recent chats and opens the chat on it.
    /// </summary>
    public void ShowPrivateChat(int roleID, string roleName, int zoneID, int level = 0, int occupation = 0, int roleSex = 0, string openid = "", string headIconURL = "")
    {
        if (roleID == Global.Data.RoleID)
        {
            return;
        }
        RoleData otherRole = new RoleData();
        otherRole.RoleID = roleID;
        otherRole.RoleName = roleName;
        otherRole.ZoneID = zoneID;
        otherRole.Level = level;
        otherRole.Occupation = occupation;
        otherRole.RoleSex = roleSex;
        otherRole.openid = openid;
        otherRole.headIconURL = headIconURL;
        ChatManager.GetInstance().AddRecentChat(otherRole);
        ChatManager.GetInstance().CurPrivateChatRoleID = roleID;
        ChatUILogic.LastChannelSelect = (int)ChatUILogic.ENUM_ChatUI.Private;
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChatUI, true, false);
    }

    public void ShowPrivateChatUI(RoleData otherRole)
    {
        if (otherRole == null)
        {
            return;
        }
        ShowPrivateChat(otherRole.RoleID, otherRole.RoleName, otherRole.ZoneID, otherRole.Level, otherRole.Occupation, otherRole.RoleSex, otherRole.openid, otherRole.headIconURL);
    }

    #endregion

    #region NPC

    public bool IsShowNPCDialogWindow()
    {
        NPCDialogUILogic npcDialog = NpcDialogPart;
        return npcDialog != null && npcDialog.isOpen();
    }

    /// <summary>
    /// The talk about a task in hand shows in the NPC dialogue window.
    /// </summary>
    public bool IsShowNPCDoingTaskWindow()
    {
        return IsShowNPCDialogWindow();
    }

    /// <summary>
    /// The talk of an NPC's script shows in the NPC dialogue window.
    /// </summary>
    public bool IsShowNPCLuaDialogWindow()
    {
        return IsShowNPCDialogWindow();
    }

    /// <summary>
    /// A task an NPC offers shows in the NPC dialogue window.
    /// </summary>
    public bool IsShowNPCNewTaskWindow()
    {
        return IsShowNPCDialogWindow();
    }

    /// <summary>
    /// Clicks the NPC: byRoleID says npcID is the sprite's role id, else its extension id.
    /// </summary>
    public void ClickNPC(int npcID, int byRoleID = 0)
    {
        int roleID = npcID;
        int extensionID = npcID;
        if (byRoleID == 1)
        {
            extensionID = npcID - NPC_ROLEID_BASE;
        }
        else
        {
            roleID = npcID + NPC_ROLEID_BASE;
        }
        GameInstance.Game.SpriteClickOnNPC(Global.Data.roleData.MapCode, roleID, extensionID);
    }

    /// <summary>
    /// Talks to the NPC clicked: the server is told and the dialogue opens.
    /// </summary>
    public void ProcessNpcClickOnStart(SpriteNotifyEventArgs e)
    {
        if (e == null || e.SpriteType != GSpriteTypes.NPC)
        {
            return;
        }
        Global.Data.TargetNpcID = e.ExtensionID;
        GameInstance.Game.SpriteClickOnNPC(Global.Data.roleData.MapCode, e.RoleID, e.ExtensionID);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_NPCDialogUI, true, false);
    }

    /// <summary>
    /// A click on a sprite of the scene: an NPC asked to talk opens its dialogue, any other
    /// sprite becomes the target, and another player's role shows the actions on it.
    /// </summary>
    public void LeftButtonClickOnSprite(object sender, SpriteNotifyEventArgs e)
    {
        if (e == null)
        {
            return;
        }
        if (e.SpriteType == GSpriteTypes.NPC)
        {
            if (e.ShowDlg)
            {
                ProcessNpcClickOnStart(e);
            }
            return;
        }
        Global.LockedSpriteID = e.RoleID;
        if (e.SpriteType == GSpriteTypes.Other)
        {
            ShowOtherRoleFace(e.RoleID);
        }
    }

    #endregion

    #region GM

    /// <summary>
    /// Asks the server, by the GM chat command, for goods with these attributes.
    /// </summary>
    public void GMGetGoodsByID(int goodsID, int count, int binding, int level, int appendLev, int luck, int excellence)
    {
        string command = string.Format("-addid {0} {1} {2} {3} {4} {5} {6} {7}", Global.FormatZoneRoleName(Global.Data.roleData), goodsID, count, binding, level, appendLev, luck, excellence);
        GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
    }

    /// <summary>
    /// One piece of equipment with these attributes.
    /// </summary>
    public void GMGetEquipByID(int goodsID, int binding, int level, int appendLev, int luck, int excellence)
    {
        GMGetGoodsByID(goodsID, 1, binding, level, appendLev, luck, excellence);
    }

    #endregion

    #region 登录

    public void CloseSocket()
    {
        GameInstance.Game.Disconnect();
    }

    /// <summary>
    /// Stops the reconnect timer and its dialog.
    /// </summary>
    public void ClearUITimer()
    {
        ReconnectionUI.CleanReconnectionInfo();
    }

    /// <summary>
    /// Leaves the game (ntype as SystemSettingUILogic.LeaveGame takes it) and goes back to the login,
    /// with a new connection for its sign-in, which opens the role manager on the login server's
    /// answer.
    /// </summary>
    public void ReLoadGame(int ntype)
    {
        CloseSocket();
        ClearUITimer();
        Global.g_bReconnRoleManager = false;
        SystemSettingUILogic.LeaveGame(ntype);
        CloseWorldWindows();
        GameInstance.Game = new TCPGame();
        Super.ShowPlatformUserLogin(Super.MainWindowRoot, true);
    }

    public void ReturnLogin()
    {
        ReLoadGame(-1);
    }

    /// <summary>
    /// The platform changed the account while on the login: the connection is dropped and the
    /// login shown again.
    /// </summary>
    public void UserCenterBackLogin()
    {
        CloseSocket();
        ClearUITimer();
        Super.ShowPlatformUserLogin(Super.MainWindowRoot, true);
    }

    /// <summary>
    /// The connection looks lost: the reconnect dialog follows, reconnecting or going back to the
    /// login as the player picks. The dialog's own try before that (not a click) is let pass: the
    /// reconnection goes through the role selection, which only the player's pick opens.
    /// </summary>
    public void EnterReconnection()
    {
        ReconnectionUI.EnterReconnection(0f, (sender, args) =>
        {
            if (args.BtnEvent == ReconnectionUI.BTN_EVENT_ID_BACK_LOGIN)
            {
                ReturnLogin();
                return;
            }
            if (args.BtnIsClick)
            {
                ReturnRoleManager();
            }
        });
    }

    /// <summary>
    /// Leaves the game for the role selection on a new connection, on which the role manager signs
    /// in again as the account signed in (Global.g_bReconnRoleManager).
    /// </summary>
    private void ReturnRoleManager()
    {
        CloseSocket();
        ClearUITimer();
        SystemSettingUILogic.LeaveGame();
        CloseWorldWindows();
        GameInstance.Game = new TCPGame();
        Global.g_bReconnRoleManager = true;
        Super.ShowRoleManager(Super.MainWindowRoot);
    }

    #endregion
}
