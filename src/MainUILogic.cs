/*
 * Builds the HUD from a loaded layout and keeps it in step with the player's role data.
 * OnUILoadFinish looks up the widgets by name and wires each entry's click to open another window
 * or act on the scene, then runs the refresh methods once. Update then redraws the HP and MP bars
 * every frame and times the awakened-equipment notice. Other code reaches the open screen through
 * public methods, or through static helpers that go via OpenInstance and do nothing while the
 * screen is closed or unloaded. Most toggles go through SetChildActive, which does nothing for a
 * name the layout lacks.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;
using AldaRix.Common;

/// <summary>
/// The main screen (HUD): role head, HP/MP, skill icons, chat and loudspeaker, and the entry
/// buttons that other systems switch on and off.
/// </summary>
public class MainUILogic : SelroRel
{
    /// <summary>
    /// Child names looked up in the loaded layout; if a node is renamed in the layout but not here,
    /// its entry is silently left untouched.
    /// </summary>
    private const string n_RoleName = "RoleName";
    private const string n_RoleLevel = "RoleLevel";
    private const string n_RoleHead = "RoleHead";
    private const string n_RoleHeadTex = "RoleHeadTex";
    private const string n_HpBar = "HpBar";
    private const string n_MpBar = "MpBar";
    private const string n_MapTip = "MapTip";
    private const string n_TopBtns = "TopBtns";
    private const string n_RTopBtnJoin = "RTopBtnJoin";
    private const string n_BtnGongNeng = "BtnGongNeng";
    private const string n_BtnBeiBao = "BtnBeiBao";
    private const string n_BtnMap = "BtnMap";
    private const string n_BtnChat = "BtnChat";
    private const string n_ChatNum = "ChatNum";
    private const string n_YuYinTiShi = "YuYinTiShi";
    private const string n_BtnDuiWuChat = "BtnDuiWuChat";
    private const string n_MountRiding = "MountRiding";
    private const string n_BtnSecretStore = "BtnSecretStore";
    private const string n_BtnGFM = "BtnGFM";
    private const string n_GFMListPart = "GFMListPart";
    private const string n_HideOtherIcon = "HideOtherIcon";
    private const string n_ShowOtherTip = "ShowOtherTip";
    private const string n_ContinueKill = "ContinueKill";
    private const string n_ContinueKillNum = "ContinueKillNum";
    private const string n_BtnShenGeJueXing = "BtnShenGeJueXing";
    private const string n_ShenGeJueXingEffect = "ShenGeJueXingEffect";
    private const string n_LaBaTalk = "LaBaTalk";
    private const string n_LaBaText = "LaBaText";
    private const string n_ChatContent = "ChatContent";
    private const string n_LunchFromCenter = "LunchFromCenter";
    private const string n_BtnSuperR = "BtnSuperR";
    private const string n_BtnH5YunYing = "BtnH5YunYing";
    private const string n_BagFullHint = "BagFullHint";
    private const string n_BtnGuaJi = "BtnGuaJi";
    private const string n_AwakenEquip = "AwakenEquip";
    private const string n_YaoQingTip = "YaoQingTip";
    private const string n_IDIP = "IDIP_";
    /// <summary>
    /// Seconds the awakened-equipment notice stays up before Update hides it.
    /// </summary>
    private const float AwakenEquipShowTime = 5f;

    /// <summary>
    /// Seconds the awakened-equipment notice has shown; 0 starts it, below 0 means off.
    /// </summary>
    public static float curShowAwakenEquipTime = -1f;
    /// <summary>
    /// Passed as the last argument of SetHeadIconTex whenever the head picture is requested.
    /// </summary>
    public static bool HeadIconIsUseNBMode = true;
    public static int H5YunYinAction;
    public static long destH5YunYinActivityID;
    public static bool MaxLevelHandlerIsClose;
    public static bool GodHeadExpLianLingRedPointIsClose;
    public static bool CloseGongNeng;

    /// <summary>
    /// Each button is null when the layout lacks its node, so any other code using these fields
    /// must check first.
    /// </summary>
    public TMButton m_RTopBtnJoin;
    public TMButton m_BtnGongNeng;
    public TMButton m_BtnBeiBao;
    public TMButton m_BtnMap;
    public TMButton m_BtnChat;
    /// <summary>
    /// Every GSkillIcon under the panel in hierarchy order; icon i shows slot i of the role's skill
    /// scheme.
    /// </summary>
    public GSkillIcon[] SkillIcons;
    public LaBaPanelControl MainLaBaControl;

    private UISprite m_RoleHead;
    private UISlider m_HpBar;
    private UISlider m_MpBar;
    private UILabel m_ChatNum;
    /// <summary>
    /// Messages that arrived while the chat window was shut; cleared when the chat opens or when a
    /// message arrives with it open.
    /// </summary>
    private int m_UnreadChatCount;
    /// <summary>
    /// Handed to the joining window as its parameter when the join button is clicked.
    /// </summary>
    private JoinItemType m_CurRankingType = JoinItemType.None;
    /// <summary>
    /// The live voice room the GFM button leads to; None hides the button.
    /// </summary>
    private RealTimeRoomType m_GFMRoomType = RealTimeRoomType.None;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_MainUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUI;
    }

    public override void Open()
    {
        // Unlike the full-screen windows, a second Open keeps the shown screen and its state
        // instead of reloading.
        if (isOpen())
        {
            return;
        }
        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_MAINUI_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        // Cached widgets stay null when the layout lacks them, and every later use checks for
        // that.
        m_RoleHead = GetSprite(n_RoleHead);
        m_HpBar = GetSlider(n_HpBar);
        m_MpBar = GetSlider(n_MpBar);
        m_ChatNum = GetLabel(n_ChatNum);
        m_RTopBtnJoin = GetTMButton(n_RTopBtnJoin);
        if (m_RTopBtnJoin != null)
        {
            // m_CurRankingType is read at click time, so a later SetCurRankingType changes what
            // the joining window receives.
            m_RTopBtnJoin.MouseLeftButtonUp = s => TMUITool.UI(E_UIWindows_Type.E_UIWindows_Joining, true, false, param: m_CurRankingType);
        }
        m_BtnGongNeng = GetTMButton(n_BtnGongNeng);
        if (m_BtnGongNeng != null)
        {
            // The main screen steps aside for the function grid; the grid's close shows it again
            // (UIEntranceLogic.ProcessClose calls ShowCloseTween).
            m_BtnGongNeng.MouseLeftButtonUp = s => PlayCloseTween(() => TMUITool.UI(E_UIWindows_Type.E_UIWindows_UIEntrance, true));
        }
        m_BtnBeiBao = GetTMButton(n_BtnBeiBao);
        if (m_BtnBeiBao != null)
        {
            m_BtnBeiBao.MouseLeftButtonUp = s => TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewBackPack, true);
        }
        m_BtnMap = GetTMButton(n_BtnMap);
        if (m_BtnMap != null)
        {
            m_BtnMap.MouseLeftButtonUp = s =>
            {
                // The map tip is cleared as soon as the map is opened, before navigation shows.
                HideMapTip();
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_AreaNavigation, true);
            };
        }
        m_BtnChat = GetTMButton(n_BtnChat);
        if (m_BtnChat != null)
        {
            m_BtnChat.MouseLeftButtonUp = s => OpenChat();
        }
        // The role's head opens the role window, as the function grid's role button does.
        SetButtonClick(n_RoleHead, () => TMUITool.UI(E_UIWindows_Type.E_UIWindows_RoleUI, true));
        SetButtonClick(n_BtnDuiWuChat, () => OpenChat(ChatUILogic.ENUM_ChatUI.Team));
        // The live voice room SetGFMBtnState showed the button for: its tab of the chat.
        SetButtonClick(n_BtnGFM, () => OpenChat(m_GFMRoomType == RealTimeRoomType.QiangMai ? ChatUILogic.ENUM_ChatUI.QiangMai : ChatUILogic.ENUM_ChatUI.MaiWang));
        SetButtonClick(n_BtnSecretStore, () => TMUITool.UI(E_UIWindows_Type.E_UIWindows_SecretStore, true));
        SetButtonClick(n_BtnShenGeJueXing, () => TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShenGeJueXing, true));
        SetButtonClick(n_BtnH5YunYing, () => PlayZone.GetInstance().ShowUI(ChuanQiUI.YunYingHuoDongH5));
        SetButtonClick(n_BtnGuaJi, SwitchAutoFight);
        // Passing true includes inactive icons, so slots that RefreshSkillIcon hides still get a
        // handler and work once shown.
        SkillIcons = aTmUIPanel.GetComponentsInChildren<GSkillIcon>(true);
        for (int i = 0; i < SkillIcons.Length; i++)
        {
            // The icon is copied into a local on each pass, so each handler captures its own icon
            // rather than the shared loop variable.
            GSkillIcon icon = SkillIcons[i];
            UIEventListener.Get(icon.gameObject).onClick = go => UseIconSkill(icon);
        }
        MainLaBaControl = aTmUIPanel.GetComponentInChildren<LaBaPanelControl>(true);
        if (MainLaBaControl != null)
        {
            // The loudspeaker panel starts hidden; ShowLabaTalk shows it together with a message.
            MainLaBaControl.gameObject.SetActive(false);
        }
        SetChildActive(n_YuYinTiShi, false);
        // Each refresh reads the global role and system state directly, so the screen shows
        // current data even if updates arrived while the layout was loading.
        RefreshUI();
        InitHpMpStste();
        RefreshHideIcon();
        UpdateMainMountState();
        UpdateSecretStore();
        SetDuiWuChatBtn();
        RefreshShenGeJueXingBtnState();
        UpdateLunchFromCenterState();
        CheckOpenSuperR();
        CheckBackpackHint();
        // Last step: the task tracker opens alongside the main screen and, once loaded, takes this
        // screen's visibility.
        OpenTaskBox();
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (!isOpen())
        {
            // A closed screen skips all per-frame work, including the notice timer; being static,
            // the timer keeps its value and resumes after reopening.
            return;
        }
        // The leader's life and magic bars follow the role data the server's replies change.
        InitHpMpStste();
        if (curShowAwakenEquipTime < 0f)
        {
            return;
        }
        curShowAwakenEquipTime += deltaTime;
        // With the 5-second limit, a value of 4.9 still shows the notice; the first frame at or
        // past 5 hides it and resets the timer to -1, so later frames return early.
        bool show = curShowAwakenEquipTime < AwakenEquipShowTime;
        SetChildActive(n_AwakenEquip, show);
        if (!show)
        {
            curShowAwakenEquipTime = -1f;
        }
    }

    private GameObject FindChild(string name)
    {
        // Null before the layout loads or after the panel is gone, which makes SetChildActive and
        // SetButtonClick do nothing then.
        return aTmUIPanel != null ? GetGameObjectFromAllTransform(name) : null;
    }

    private void SetChildActive(string name, bool active)
    {
        GameObject go = FindChild(name);
        if (go != null)
        {
            go.SetActive(active);
        }
    }

    /// <summary>
    /// Wires a click on the named entry of the main screen, wherever it sits under it.
    /// </summary>
    private void SetButtonClick(string name, Action onClick)
    {
        GameObject go = FindChild(name);
        if (go != null)
        {
            // onClick is assigned, not added, so a second call for the same node replaces the
            // earlier handler.
            UIEventListener.Get(go).onClick = s => onClick();
        }
    }

    /// <summary>
    /// The task tracker beside the main screen: its registered window opens with it and is shown with it, as the
    /// main screen and the tracker are shown again together after a scene hides both.
    /// </summary>
    private void OpenTaskBox()
    {
        // Null when no tracker window is registered; then nothing opens and nothing is copied.
        SelroRel taskBox = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox);
        if (taskBox != null && !taskBox.isOpen())
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskBox, true);
        }
        // A tracker whose layout is still loading keeps its own visibility; only a loaded one
        // copies this screen's bSetVisible.
        if (taskBox != null && taskBox.isUILoadFinish)
        {
            taskBox.bSetVisible = bSetVisible;
        }
    }

    /// <summary>
    /// The chat line opens the chat window (on the channel tab given, else on the last chosen); its messages count as
    /// read.
    /// </summary>
    private void OpenChat(ChatUILogic.ENUM_ChatUI? tab = null)
    {
        if (tab.HasValue)
        {
            ChatUILogic.LastChannelSelect = (int)tab.Value;
        }
        // Opening the chat clears the unread badge and the voice hint before the window shows.
        m_UnreadChatCount = 0;
        if (m_ChatNum != null)
        {
            m_ChatNum.gameObject.SetActive(false);
        }
        SetChildActive(n_YuYinTiShi, false);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChatUI, true);
    }

    /// <summary>
    /// The auto-fight button (UIObjIDs.MainIconStartAutoFight): the leader starts fighting on its own, or stops.
    /// </summary>
    private void SwitchAutoFight()
    {
        if (PlayZone.GetInstance().scene == null)
        {
            // Without a scene the click does nothing, and it is not reported to the help system
            // either.
            return;
        }
        // Reported as clicked before the toggle, whichever way the toggle goes.
        SystemHelpMgr.OnAction(UIObjIDs.MainIconStartAutoFight, HelpStateEvents.Clicked);
        if (Global.IsAutoFighting())
        {
            PlayZone.GetInstance().scene.CancelAutoFight();
        }
        else
        {
            PlayZone.GetInstance().scene.StartAutoFight();
        }
    }

    /// <summary>
    /// A skill button of the quick bar: the leader casts the skill it shows.
    /// </summary>
    private void UseIconSkill(GSkillIcon icon)
    {
        // TagCode holds the skill ID that RefreshSkillIcon put on the icon; 0 or below means the
        // icon has no skill to cast.
        if (icon.TagCode <= 0 || PlayZone.GetInstance().scene == null)
        {
            return;
        }
        PlayZone.GetInstance().scene.ExternalSkillAttack(icon.TagCode, true);
    }

    private static MainUILogic OpenInstance()
    {
        MainUILogic main = GameUIFrameLogic.GetInstance().m_MainUILogic;
        // Returns the frame's main screen only while it is open and its panel exists; the static
        // helpers treat null as nothing to do.
        return main != null && main.isOpen() && main.aTmUIPanel != null ? main : null;
    }

    public static void SetRolePhoto(UISprite icon, int occupation, int sex)
    {
        if (icon != null)
        {
            // Sprite names follow main{occupation}{sex}_0; for example, occupation 2 and sex 1
            // give main21_0.
            icon.spriteName = string.Format("main{0}{1}_0", occupation, sex);
        }
    }

    public static void SetQQVip(UISprite flag, int qqVip)
    {
        if (flag == null)
        {
            return;
        }
        // Only the two VIP kinds show the flag; SVIP uses Icon_CJHuiYuan, VIP uses
        // Icon_QQHuiYuan2, and any other value hides it.
        bool isVip = qqVip == (int)EmQQVipType.emQQVipType_SVIP || qqVip == (int)EmQQVipType.emQQVipType_VIP;
        flag.gameObject.SetActive(isVip);
        if (isVip)
        {
            flag.spriteName = qqVip == (int)EmQQVipType.emQQVipType_SVIP ? "Icon_CJHuiYuan" : "Icon_QQHuiYuan2";
        }
    }

    /// <summary>
    /// Shows the operations (H5) activity entry once the map asks for it.
    /// </summary>
    public static void requestH5IconIsShow()
    {
        MainUILogic main = OpenInstance();
        if (main != null)
        {
            // Nothing happens while the screen is closed, and the request is not remembered for
            // the next load.
            main.SetChildActive(n_BtnH5YunYing, true);
        }
    }

    public static void CheckBackpackHint()
    {
        MainUILogic main = OpenInstance();
        if (main != null)
        {
            // The hint is shown exactly while GoodsManager reports the bag full, and hidden
            // otherwise.
            main.SetChildActive(n_BagFullHint, GoodsManager.IsBagFull());
        }
    }

    public void SetVisibleState(bool bvisible)
    {
        bSetVisible = bvisible;
    }

    public void RefreshUI()
    {
        // Returns early before the layout loads or without role data; name, level, head and skill
        // icons all come from Global.Data.roleData.
        if (aTmUIPanel == null || Global.Data == null || Global.Data.roleData == null)
        {
            return;
        }
        UILabel name = GetLabel(n_RoleName);
        if (name != null)
        {
            name.text = Global.Data.roleData.RoleName;
        }
        UILabel level = GetLabel(n_RoleLevel);
        if (level != null)
        {
            level.text = Global.Data.roleData.Level.ToString();
        }
        // The head sprite uses the occupation converted by CalcOriginalOccupationID, not the
        // stored value as it stands.
        SetRolePhoto(m_RoleHead, (int)Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation), Global.Data.roleData.RoleSex);
        SetRolePhotoUrl(false);
        // true also restarts every icon's cooldown display from SkillManager's current state.
        RefreshSkillIcon(true);
    }

    public void InitHpMpStste()
    {
        if (Global.Data == null || Global.Data.roleData == null)
        {
            return;
        }
        if (m_HpBar != null)
        {
            // The float cast stops integer division: 300 of 1200 life fills the bar to 0.25
            // instead of 0, and a maximum of 0 shows an empty bar rather than dividing by zero.
            m_HpBar.value = Global.Data.roleData.NewMaxLifeV > 0 ? (float)Global.Data.roleData.NewLifeV / Global.Data.roleData.NewMaxLifeV : 0f;
        }
        if (m_MpBar != null)
        {
            m_MpBar.value = Global.Data.roleData.MaxMagicV > 0 ? (float)Global.Data.roleData.MagicV / Global.Data.roleData.MaxMagicV : 0f;
        }
    }

    public void SetRolePhotoUrl(bool reload)
    {
        GameObject headTex = FindChild(n_RoleHeadTex);
        if (headTex != null && Global.Data.roleData != null)
        {
            // Requests an 80 by 80 head picture; the reload argument is passed inverted as the
            // flag after the 5.
            SetHeadIconTex(headTex, Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation), Global.Data.roleData.openid, Global.Data.roleData.headIconURL, 80, 80, 5, !reload, HeadIconIsUseNBMode);
        }
    }

    /// <summary>
    /// Shows the skill of each scheme slot on its icon; resetCoolDown also restarts the
    /// cooldown shown on every icon.
    /// </summary>
    public void RefreshSkillIcon(bool resetCoolDown)
    {
        if (SkillIcons == null || Global.Data == null)
        {
            return;
        }
        ListView<SkillIconData> datas = null;
        // Looked up by the role's ID; a role with no entry leaves datas null, and every icon is
        // then hidden.
        SkillManager.SkillIconDatas.TryGetValue(Global.Data.RoleID, out datas);
        for (int i = 0; i < SkillIcons.Length; i++)
        {
            GSkillIcon icon = SkillIcons[i];
            // Icons beyond the scheme's slot count are hidden; six icons with four slots hide the
            // last two.
            if (datas == null || i >= datas.Count)
            {
                icon.gameObject.SetActive(false);
                continue;
            }
            int skillID = datas[i].CurSkillID;
            icon.gameObject.SetActive(true);
            // The icon picture is only reloaded when the slot's skill ID changed.
            if (icon.TagCode != skillID)
            {
                icon.TagCode = skillID;
                icon.BodyURL = PathUtils.GetSkillIconString(ConfigVO<MagicInfoVO>.Instance.GetData(skillID));
            }
            if (resetCoolDown)
            {
                // Remaining cooldown ticks, or 0 when the skill is not cooling down; a positive
                // value restarts the icon's countdown, and otherwise any shown countdown stops.
                long ticks = SkillManager.SkillCoolDown(skillID) ? SkillManager.GetSkillCoolDownTicks(skillID) : 0;
                if (ticks > 0)
                {
                    icon.MyStart(ticks, false, 0, 0);
                }
                else
                {
                    icon.StopCoolDown();
                }
            }
        }
    }

    public void HideMapTip()
    {
        SetChildActive(n_MapTip, false);
    }

    public void DisplayTopBtns(bool show)
    {
        SetChildActive(n_TopBtns, show);
    }

    public void SetJoinBtnActive(bool active)
    {
        if (m_RTopBtnJoin != null)
        {
            m_RTopBtnJoin.gameObject.SetActive(active);
        }
    }

    public void SetCurRankingType(JoinItemType type)
    {
        // Takes effect on the next click of the join button.
        m_CurRankingType = type;
    }

    /// <summary>
    /// Counts a chat message received while the chat window is shut.
    /// </summary>
    public void SetChatNum(int chatIndex)
    {
        if (ChatUILogic.Instance != null && ChatUILogic.Instance.isOpen())
        {
            m_UnreadChatCount = 0;
        }
        else
        {
            // Three messages with the chat shut show 3; one arriving with the chat open resets the
            // count to 0 and hides the badge.
            m_UnreadChatCount++;
        }
        if (m_ChatNum != null)
        {
            m_ChatNum.gameObject.SetActive(m_UnreadChatCount > 0);
            m_ChatNum.text = m_UnreadChatCount.ToString();
        }
    }

    /// <summary>
    /// Puts the channel's newest message on the main screen's chat line, drawn as a chat box's line (ChatBoxTextItemEx:
    /// the channel's mark and the speaker, then the line with its emoticons and goods links).
    /// </summary>
    public void ShowChatContent(int chatIndex)
    {
        // chatIndex is cast straight to the channel enum.
        ENUM_ChatChannel channel = (ENUM_ChatChannel)chatIndex;
        GameObject line = FindChild(n_ChatContent);
        if (line == null || ChatManager.GetInstance().GetMsgCount(channel) <= 0)
        {
            // An empty channel leaves the previous line as it was.
            return;
        }
        // The chat line node must carry a ChatBoxTextItemEx, because the result is used without a
        // null check; the message is set before DrawChat runs.
        ChatBoxTextItemEx item = line.GetComponent<ChatBoxTextItemEx>();
        item.chatMsg = ChatManager.GetInstance().GetNewMsg(channel);
        item.DrawChat();
    }

    public void SetYuYinChatTiShi(int chatIndex)
    {
        // The voice hint shows only for a team-channel message while the role is in a team (TeamID
        // above 0); any other channel hides it.
        SetChildActive(n_YuYinTiShi, chatIndex == (int)ENUM_ChatChannel.Team && Global.Data.roleData.TeamID > 0);
    }

    public void SetDuiWuChatBtn()
    {
        // The team chat entry shows only while the role is in a team.
        SetChildActive(n_BtnDuiWuChat, Global.Data.roleData != null && Global.Data.roleData.TeamID > 0);
    }

    public void ShowLabaTalk()
    {
        // One message per call: each call takes the oldest queued loudspeaker message, so several
        // queued messages need several calls.
        if (MainLaBaControl == null || ChatManager.GetInstance().LaBaQueue.Count == 0)
        {
            return;
        }
        ChatMsg msg = ChatManager.GetInstance().LaBaQueue.Dequeue();
        MainLaBaControl.msg = msg;
        // Records when this message was put on screen.
        MainLaBaControl.startTime = Time.time;
        MainLaBaControl.gameObject.SetActive(true);
        // The label is searched for under the loudspeaker panel only, not under the whole screen.
        UILabel laBaLabel = GetLabel(n_LaBaText, MainLaBaControl.gameObject);
        if (laBaLabel != null)
        {
            laBaLabel.text = msg.sSpeakerName + ": " + msg.Content;
        }
    }

    public void CloseYaoQingTip(int key, int taskid)
    {
        // Finds the card by YaoQingTip followed by key, matching the inviter role ID that
        // ShowYaoQingTip used in its name.
        GameObject tip = FindChild(n_YaoQingTip + key);
        if (tip != null)
        {
            // Unity destroys the object at the end of the current frame, not immediately.
            UnityEngine.Object.Destroy(tip);
        }
    }

    /// <summary>
    /// An invitation's card (YaoQingLogic, a copy of the view's), named by its inviter as CloseYaoQingTip finds it.
    /// </summary>
    public void ShowYaoQingTip(YaoQingTipType type, int roleId, string roleName, int taskid)
    {
        // The template sits under Items in the layout; without it, no card is made.
        GameObject template = FindChild("Items/" + n_YaoQingTip);
        if (template == null)
        {
            return;
        }
        // Every call adds a new copy at the panel root; role 1001 gives a card named
        // YaoQingTip1001.
        GameObject tip = NGUITools.AddChild(aTmUIPanel.gameObject, template);
        tip.name = n_YaoQingTip + roleId;
        YaoQingLogic card = tip.GetComponent<YaoQingLogic>();
        // The template must carry YaoQingLogic; the card is initialised and then drawn.
        card.Init(type, roleId, roleName, taskid, 0);
        card.RefreshUI();
    }

    public void UpdateMainMountState()
    {
        // The riding icon shows only when the role data and its V2 mount data exist and IsRiding
        // is set.
        SetChildActive(n_MountRiding, Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null && Global.Data.roleData.mountsDataV2.IsRiding);
    }

    public void UpdateSecretStore()
    {
        // The store entry needs isOpen equal to 1; any other value, or missing store info, hides
        // it.
        SetChildActive(n_BtnSecretStore, Global.Data.secreStoreInfo != null && Global.Data.secreStoreInfo.isOpen == 1);
    }

    public void SetGFMBtnState(RealTimeRoomType type)
    {
        // The type is stored before the toggle, so the button's click, which reads it later, opens
        // the matching tab.
        m_GFMRoomType = type;
        SetChildActive(n_BtnGFM, type != RealTimeRoomType.None);
    }

    public void SetGFMListPart(bool show)
    {
        SetChildActive(n_GFMListPart, show);
    }

    public void RefreshHideIcon()
    {
        SetChildActive(n_HideOtherIcon, Global.Data.SysSetting.HideOtherRoles);
    }

    public void ChangeShowOtherTip(bool show)
    {
        SetChildActive(n_ShowOtherTip, show);
    }

    public void SetContinueKillCount(int count)
    {
        // A count of 0 hides the streak display, though its label still receives the number.
        SetChildActive(n_ContinueKill, count > 0);
        UILabel killCountLabel = GetLabel(n_ContinueKillNum);
        if (killCountLabel != null)
        {
            killCountLabel.text = count.ToString();
        }
    }

    public void RefreshShenGeJueXingBtnState()
    {
        SetChildActive(n_BtnShenGeJueXing, ShenGeJueXingManager.JueXingState != GHAStageType.None);
    }

    public void PlayShenGeJueXingEffect()
    {
        // Switching the node off and then on gives it a fresh enable even when it was already
        // active.
        SetChildActive(n_ShenGeJueXingEffect, false);
        SetChildActive(n_ShenGeJueXingEffect, true);
    }

    public void UpdateLunchFromCenterState()
    {
        SetChildActive(n_LunchFromCenter, ShareManager.Tencent_Privilege);
    }

    public void CheckOpenSuperR()
    {
        // The entry shows only while Global.Data.iLevel is above 0.
        SetChildActive(n_BtnSuperR, Global.Data.iLevel > 0);
    }

    /// <summary>
    /// Shows or hides the entry of a function the operator switched (IDIP).
    /// </summary>
    public void SetIDIPControl(int fun)
    {
        // A forbidden function hides its node; fun 12 acts on the node named IDIP_12.
        SetChildActive(n_IDIP + fun, !Global.IsForbidFun(fun, false));
    }

    /// <summary>
    /// Hides the main screen, then runs the callback.
    /// </summary>
    public void PlayCloseTween(Action onFinish)
    {
        // No animation runs here: visibility changes at once and the callback follows in the same
        // call, so the next window opens after the main screen is already hidden.
        bSetVisible = false;
        if (onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>
    /// Shows the main screen again after PlayCloseTween.
    /// </summary>
    public void ShowCloseTween()
    {
        // Restoring visibility is all that is needed, since PlayCloseTween changes nothing else.
        bSetVisible = true;
    }
}
