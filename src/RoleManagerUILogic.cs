/*
 * Runs the role-management stage that sits between account login and entering the world. It can
 * first re-verify the account on its own login socket, then it connects the shared game client and
 * handles every role-related server reply on the main thread. When loading finishes,
 * OnUILoadFinish either takes the login-socket path (SocketConnect, whose success leads to
 * UserControl_Loaded) or goes straight to UserControl_Loaded, which attaches GameSocketFailed,
 * GameSocketSuccess and GameSocketCommand to GameInstance.Game and connects it. From there the
 * replies open the select, create, delete and queue windows, load the role data, sync the clock
 * and end in StartGameByRole, while GoBackEvent is the common way back to the login screen. The
 * static instance, retry counter and reconnect callback outlive any single opening of the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Server.Data;
using Server.Tools;
using System.Net.Sockets;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Network.Protocol;
using AldaRix.GameEngine.Network.Tools;
using AldaRix.GameEngine.Scene;

/// <summary>
/// The single live instance is published through Instance only once the layout has loaded, so
/// callers that reach it earlier get null.
/// </summary>
public class RoleManagerUILogic : SelroRel
{
    /// <summary>
    /// The n_ constants are the widget names that InitializeComponent looks up to bind the confirm
    /// button and the two labels.
    /// </summary>
    private const string n_YesButton = "YesButton";

    private const string n_ContentLb = "ContentLb";

    private const string n_timeLb = "timeLb";

    private const string n_DeleteRoleHint = "DeleteRoleHint";

    /// <summary>
    /// Counts retries after a -2 failure on the role-id command during direct cross-server login.
    /// It is static so it survives Reconnect reopening the window. It is reset to 0 when the client
    /// gives up, and also when OnUILoadFinish uses a cross-server address.
    /// </summary>
    public static int RetryConnectCount = 0;
    /// <summary>
    /// Assigned at the start of OnUILoadFinish, so it always refers to the most recently loaded
    /// window.
    /// </summary>
    private static RoleManagerUILogic _instance;
    /// <summary>
    /// Passed as the parent to the login screens whenever this stage gives up and returns to login.
    /// </summary>
    public SpriteSL root = null;
    private TMButton m_YesButton;
    private UILabel m_ContentLb;
private UILabel m_timeLb;

public static readonly string TITLE_SELECT_SPRITENAME = "ZhiYe_XuanZhong";            // 职业标题选中
public static readonly string TITLE_NORMAL_SPRITENAME = "ZhiYeZhuangShiKuang";        // 职业标题正常

    #region
    public static RoleManagerUILogic Instance { get { return _instance; } }
    /// <summary>
    /// Static, so any instance's Close destroys it and then clears it, and a later Close does
    /// nothing.
    /// </summary>
    public static UnityEngine.GameObject DecoBackground = null;
    /// <summary>
    /// Chooses between the role-list flow and the direct flow. While it is false,
    /// UserControl_Loaded sets DirectLogin and requests the role list itself, and an empty
    /// role-login reply goes straight to role creation.
    /// </summary>
    private bool ShowSelectPanel = true;
    /// <summary>
    /// When true, GameSocketSuccess enters the game right after connecting instead of asking for
    /// the role list.
    /// </summary>
    public bool DirectLogin { get; set; }
    /// <summary>
    /// Set by GameSocketFailed and read once by StartGameByRole, which then sends the player back
    /// to login instead of loading the map.
    /// </summary>
    public bool ConnectFailed { get; set; }
    /// <summary>
    /// Non-null only between ShowDeleteRoleWindow and CloseDeleteRoleWindow. ShowDeleteRoleWindow's
    /// null check on it stops a second panel and a second set of handlers from being built.
    /// </summary>
    protected DeleteRoleUIPartLogic m_DeleteRolePanle = null;
    /// <summary>
    /// 删除角色面板
    /// </summary>
    public DeleteRoleUIPartLogic DeleteRolePanle
    {
        get { return m_DeleteRolePanle; }
        set { m_DeleteRolePanle = value; }
    }
    #endregion
    /// <summary>
    /// Assigned by ShowWaitingQueue and ShowServerBusyWindow. The role-login and control replies
    /// check it before closing or refreshing the queue window.
    /// </summary>
    [HideInInspector]
    public WaitingQueueUILogic waitingQueue = null;
    [HideInInspector]
    public MsgBoxUILogic serverBusy = null;

    /// <summary>
    /// The login-socket client, used only to verify the account. The failure and success paths in
    /// SocketConnect destroy it and set it to null, and TcpReLoadProcInit rebuilds it when needed.
    /// </summary>
    private AldaRix.GameEngine.Network.TCPClient m_tcpClient = new AldaRix.GameEngine.Network.TCPClient(2);

    /// <summary>
    /// Holds the last role-create error box so Close can dismiss it.
    /// </summary>
    private MsgBoxUILogic AlertInfo = null;
    private List<int> RoleIds = new List<int>();

    /// <summary>
    /// Seconds left on the deleted-role countdown, shown in timeLb. It starts at 3 and counts down
    /// once per tick.
    /// </summary>
    private int timeToCloseHint = 3;
    /// <summary>
    /// A TimerCounter advances only when Update calls it, so this field is non-null only while a
    /// countdown is running.
    /// </summary>
    private TimerCounter counter = null;

    /// <summary>
    /// Created on the first Reconnect and reused afterward, so every delayed retry schedules the
    /// same delegate.
    /// </summary>
    private static EventHandler reconnectCallback = null;

    #region 外部行为
    /// <summary>
    /// The window-type key under which the frame stores this window and which TMUITool.UI uses to
    /// close it.
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_RoleManagerUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUICloseTop;
    }

    public override void Open()
    {
        // Reopening an open window first runs Close, so the alert, sound, background and child
        // windows are cleaned up before the layout is loaded again.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        // 不是海外版本
        if (!Context.IsHaiwai)
        {
            AuroraSdk.stop();
        }

        // Each link in the chain is checked, so a missing frame or preview window is skipped
        // rather than dereferenced; the preview window is closed only when it reports itself open.
        if (GameUIFrameLogic.GetInstance() != null && GameUIFrameLogic.GetInstance().m_iGongNengYuGaoUILogic != null
            && GameUIFrameLogic.GetInstance().m_iGongNengYuGaoUILogic.bIsOpen)
        {
            // 功能预告界面处于打开状态 则关闭
            GameUIFrameLogic.GetInstance().m_iGongNengYuGaoUILogic.Close();
        }

        // InitializeComponent binds the widgets of this layout by name.
        LoadUIByPath(UIConst.UI_ROLEMANAGER_PATH);
        OpenForm();

	// Marks the client as selecting a role once the window has been opened.
	MainGame._current.m_clintState = ClientState.SelectRole;
    }

    public override void Close()
    {
        // The box is closed and the reference cleared so a later Close does not close it again.
        if (this.AlertInfo != null)
        {
            this.AlertInfo.Close();
            this.AlertInfo = null;
        }

        RalroTia.RalroTiaManager.Instance.StopSound("RoleManager");
        // The decoration background is shared through a static, so it is destroyed and cleared
        // here whichever instance closes.
        if (null != DecoBackground)
        {
            UnityEngine.Object.Destroy(DecoBackground);
            DecoBackground = null;
        }

        // The select-role and create-role windows are closed only if they are open, so closing
        // this window also closes its child screens; the local references are then dropped.
        SelectRoleUILogic roleSelector = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SelectRoleUI) as SelectRoleUILogic;
        if (roleSelector != null && roleSelector.isOpen())
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_SelectRoleUI, false, false, true, true);
        }
        roleSelector = null;

        CreateRoleUILogic createRole = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_CreateRoleUI) as CreateRoleUILogic;
        if (createRole != null && createRole.isOpen())
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_CreateRoleUI, false, false, true, true);
        }
        createRole = null;
        base.Close();
    }
    #endregion

    #region 内部行为
    /// <summary>
    /// If the load failed, the window closes at once and no widget is touched. On success the
    /// countdown label starts at the initial seconds, and the confirm button runs the same check
    /// the countdown reaches at zero, so the player can skip the wait.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        // 资源加载失败
        if (false == bSuccess)
        {
            Close();
            return;
        }

        m_YesButton = GetTMButton(n_YesButton);
        m_ContentLb = GetLabel(n_ContentLb);
        m_timeLb = GetLabel(n_timeLb);

        m_timeLb.text = this.timeToCloseHint.ToString();

        m_YesButton.MouseLeftButtonUp = delegate(UnityEngine.GameObject e)
        {
            this.CloseDeleteRoleHint();
            return;
        };
	}

    /// <summary>
    /// 进入游戏失败
    /// </summary>
    public void EnterGameFailed()
    {
        // If the create-role panel is visible, a failure only hides the waiting indicator and
        // keeps the player on that panel. Otherwise this window closes, ConnectToGameServerFailed
        // is raised, and login mode "0" shows the account login while any other mode shows the
        // platform login.
        CreateRoleUILogic createLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_CreateRoleUI) as CreateRoleUILogic;
        if (createLogic != null && createLogic.aTmUIPanel != null && createLogic.aTmUIPanel.gameObject.activeInHierarchy)
        {
            Super.HideNetWaiting();
            return;
        }

        TMUITool.UI(E_UIWindows_Type.E_UIWindows_RoleManagerUI, false, false, true, true);
        Super.ConnectToGameServerFailed = true;

        string mode = Global.GetLoginMode();
        if ("0" == mode)
        {
            Super.ShowUserLogin(root);
        }
        else
        {
            Super.ShowPlatformUserLogin(root, true);
        }
    }

    /// <summary>
    /// ConnectFailed is read before anything else. GameSocketFailed sets it to true just before
    /// calling here, while the clock-sync reply calls here on the normal path. The create-panel
    /// guard matches EnterGameFailed. Without a failure, the login-scene map is destroyed, the
    /// failure flag is cleared, the loading map opens and the notice window is opened. With a
    /// failure, the player is sent back to the login screen chosen by the login mode.
    /// </summary>
    public void StartGameByRole(object sender, EventArgs e)
    {
        bool nShowFailedWindow = ConnectFailed;
        CreateRoleUILogic createLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_CreateRoleUI) as CreateRoleUILogic;
        if (createLogic != null && createLogic.aTmUIPanel != null && createLogic.aTmUIPanel.gameObject.activeInHierarchy)
        {
            Super.HideNetWaiting();
            return;
        }

        TMUITool.UI(E_UIWindows_Type.E_UIWindows_RoleManagerUI, false, false, true, true);
        if (!nShowFailedWindow)
        {
            LoginLogic.DestroyLogin3Map();
            Super.ConnectToGameServerFailed = false;
            TMUITool.RoleManagerOpenLoadingUIMap(root);
            // The login notice: it waits for the map's loading, then the first-time guide follows it.
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_PLGongGao, true);
        }
        else
        {
            Super.ConnectToGameServerFailed = true;
            string mode = Global.GetLoginMode();
            if ("0" == mode)
            {
                Super.ShowUserLogin(root);
            }
            else
            {
                Super.ShowPlatformUserLogin(root, true);
            }
        }
    }

    /// <summary>
    /// The role name is inserted into the localized format for the hint. A repeating one-second
    /// counter then drives UpdateDeleteRoleTime; Update is what ticks it each frame.
    /// </summary>
    public void ShowDeleteRoleHint(string roleName)
    {
        Super.HintMainText(Localization.Get(string.Format(Localization.Get("STR_YIBEISHANCHU6629"), roleName)), 0,
                MainHintLogic.HintIconType.Goods, -1, -1);
        
        counter = new TimerCounter();
        counter.Interval = 1f;
        counter.ticker = UpdateDeleteRoleTime;
        counter.IsCycle = true;
        counter.Start();
    }

    /// <summary>
    /// With the starting value 3, the ticks give 2, 1 and 0. At 0 the counter is dropped, so Update
    /// stops ticking it, and CloseDeleteRoleHint runs. The label is written after that check, so it
    /// ends showing 0.
    /// </summary>
    private void UpdateDeleteRoleTime(System.Object data)
    {
        timeToCloseHint--;
        if(timeToCloseHint <= 0)
        {
            counter = null;
            this.CloseDeleteRoleHint();
        }
        m_timeLb.text = timeToCloseHint.ToString();
    }

    /// <summary>
    /// If the selector has no roles left, role creation opens through the selector's own
    /// create-button handler and this server's saved role record is removed. If roles remain,
    /// nothing changes.
    /// </summary>
    private void CloseDeleteRoleHint()
    {
        SelectRoleUILogic roleSelector = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SelectRoleUI) as SelectRoleUILogic;

        if (roleSelector.GetRolesCount() <= 0)
        {
            roleSelector.CreateRoleBtn_MouseLeftButtonUp(null);
            if (Global.Data != null)
            {
                ServerRoleInfo.GRemoveRoleInfoFromRms(Global.Data.GameServerID);
            }
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // Null while no countdown is running, so this is skipped on most frames.
        if (counter != null)
        {
            counter.Update();
        }

    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Published first, so code reached from the connection steps below can already find this
        // window through Instance.
        _instance = this;

        // With the reconnect flag set, the account is verified again on the login socket.
        // LoginKuaFuServer supplies a cross-server address when it returns true; otherwise
        // TcpReLoadProcInit falls back to the default login server.
        if (Global.g_bReconnRoleManager)
        {
            string ip;
            int port;
            if (KuaFuLoginManager.LoginKuaFuServer(out ip, out port))
            {
                RetryConnectCount = 0;
                TcpReLoadProcInit(ip, port);
            }
            else
            {
                TcpReLoadProcInit();
            }
        }
        // Without the reconnect flag, the stored session is used and the game-server connection
        // starts immediately.
        if (!Global.g_bReconnRoleManager)
        {
            this.CloseLoginUI(null, new EventArgs());
            UserControl_Loaded();
        }
    }

    /// <summary>
    /// The address comes from the "serverip" parameter and the port from Global.GetUserLoginPort.
    /// The client is rebuilt if an earlier attempt destroyed it. SocketConnect is attached before
    /// Connect so the connect result reaches it.
    /// </summary>
    public void TcpReLoadProcInit()
    {
        string ip = Super.GetXapParamByName("serverip", string.Empty);
        if (m_tcpClient == null)
        {
            m_tcpClient = new AldaRix.GameEngine.Network.TCPClient(2);
        }
        m_tcpClient.SocketConnect += new SocketConnectEventHandler(this.SocketConnect);
        m_tcpClient.Connect(ip, Global.GetUserLoginPort());
        Super.ShowNetWaiting(Localization.Get("STR_Login_Connecting"), false);
    }

    /// <summary>
    /// Same steps as the parameterless overload, but using the address handed in and a different
    /// waiting message.
    /// </summary>
    public void TcpReLoadProcInit(string ip, int port)
    {
        if (m_tcpClient == null)
        {
            m_tcpClient = new AldaRix.GameEngine.Network.TCPClient(2);
        }
        m_tcpClient.SocketConnect += new SocketConnectEventHandler(this.SocketConnect);
        m_tcpClient.Connect(ip, port);
        Super.ShowNetWaiting(Localization.Get("STR_ZHENGZAIDUQUZHONG6630"), true);
    }

    private void SocketConnect(object sender, MUSocketConnectEventArgs e)
    {
        // The whole handler is queued through MainGame.QueueOnMainThread, so the UI calls below
        // run on the main thread and not on the socket callback. NetSocketType selects what
        // happened: 0 is the connect result, 1 a send error, 2 is ignored, 3 a disconnect and 4
        // the verification reply.
        MainGame.QueueOnMainThread(() =>
        {
            int nType = e.NetSocketType;
            MUDebug.LogWarning("RoleManager Rec:" + e.NetSocketType);
            switch (nType)
            {
                case 0:
                {
                    if (e.Error == "Success")
                    {
                        string strOut = string.Empty;
                        byte[] bytesArray = null;
                        int usVerifyCmd = -1;
                        // All three payloads are ':'-joined strings with the same fixed numeric
                        // first field, sent as UTF-8. Mode "0" sends cross-server credentials with
                        // the server zone when IsKuaFuLoginMode1 fills them; otherwise mode "0"
                        // sends the stored user name and password.
                        if ("0" == Global.GetLoginMode())
                        {
                            string openid = string.Empty;
                            string openkey = string.Empty;
                            string pf = string.Empty;
                            string pfkey = string.Empty;
                            string zoneid = string.Empty;
                            if (KuaFuLoginManager.IsKuaFuLoginMode1(ref openid, ref openkey, ref pf, ref pfkey, ref zoneid))
                            {
                                usVerifyCmd = (int)TCPGameServerCmds.CMD_KF_VERIFY_ACCOUNT;

                                int serverZondeID = LoginLogic.GetZoneID();
                                strOut = TMTools.GetStringWithSplitStr(":", 20140624, openid, openkey, pf, pfkey, zoneid, serverZondeID);
                                bytesArray = new UTF8Encoding().GetBytes(strOut);
                            }
                            else
                            {
                                usVerifyCmd = (int)TCPGameServerCmds.CMD_VERIFY_ACCOUNT;
                                strOut = TMTools.GetStringWithSplitStr(":", 20140624, Global.g_strUserName, Global.g_strPassWord);
                                bytesArray = new UTF8Encoding().GetBytes(strOut);
                            }
                        }
                        else
                        {
                            // In other modes each page parameter has every ':' removed so it
                            // cannot add fields to the ':'-joined payload; for example a uid of
                            // "a:b" is sent as "ab".
                            string openid = Global.StringReplaceAll(Super.GetXapParamByName("uid", string.Empty), ":", string.Empty);
                            string nickname = Global.StringReplaceAll(Super.GetXapParamByName("n", string.Empty), ":", string.Empty);
                            string ts = Global.StringReplaceAll(Super.GetXapParamByName("t", string.Empty), ":", string.Empty);
                            string cm = Global.StringReplaceAll(Super.GetXapParamByName("cm", string.Empty), ":", string.Empty);
                            string token = Global.StringReplaceAll(Super.GetXapParamByName("token", string.Empty), ":", string.Empty);

                            usVerifyCmd = (int)TCPGameServerCmds.CMD_KF_VERIFY_ACCOUNT;

                            int serverZondeID = LoginLogic.GetZoneID();
                            strOut = TMTools.GetStringWithSplitStr(":", 20140624, openid, nickname, ts, cm, token, serverZondeID);
                            bytesArray = new UTF8Encoding().GetBytes(strOut);
                        }

                        // The command id is narrowed to short for the packet header. The waiting
                        // indicator is hidden once the packet is sent; the reply comes back later
                        // as type 4.
                        TCPOutPacket packet = new TCPOutPacket();
                        packet.PacketCmdID = (short)usVerifyCmd;
                        packet.FinalWriteData(bytesArray, 0, bytesArray.Length);
                        m_tcpClient.SendData(packet);

                        Super.HideNetWaiting();
                    }
                    else
                    {
                        // A failed connect shows a message box. Only when it is confirmed is the
                        // platform login shown and the login client detached, destroyed and
                        // nulled, ready for TcpReLoadProcInit to rebuild.
                        Super.HideNetWaiting();
                        TMUITool.MessageBoxStyle1(Localization.Get("STR_LIANJIEYOUXIYONGHU6631"), delegate(UnityEngine.GameObject btnConfirm)
                        {
                            Super.ShowPlatformUserLogin(Super.MainWindowRoot, true);

                            m_tcpClient.SocketConnect -= new SocketConnectEventHandler(this.SocketConnect);
                            m_tcpClient.Destroy();
                            m_tcpClient = null;
                        });
                    }
                    break;
                }

                case 1:
                {
                    // A send error only shows a message; the login client is kept.
                    Super.HideNetWaiting();
                    TMUITool.MessageBoxStyle1(Localization.Get("STR_Login_SendUserInfoError"));
                    break;
                }

                case 2:
                {
                    break;
                }

                case 3:
                {
                    // A disconnect stops the scene's game before the message is shown.
                    GScene.ServerStopGame();
                    Super.HideNetWaiting();
                    TMUITool.MessageBoxStyle1(Localization.Get("STR_Common_DisConnect"));
                    break;
                }

                case 4:
                {
                        // The login socket is closed first, whatever the reply says.
                        m_tcpClient.Disconnect(SocketShutdown.Both);
                    // fields[0] carries either an error code (-1, -2, -100 or -11008, each with
                    // its own message) or, on success, the user id.
                    if (("-1").Equals(e.fields[0]))
                    {
                        Super.HideNetWaiting();
                        TMUITool.MessageBoxStyle1(Localization.Get("STR_NINSHURUDEYONGHU3342"));
                    }
                    else if (("-2").Equals(e.fields[0]))
                    {
                        Super.HideNetWaiting();
                        TMUITool.MessageBoxStyle1(Localization.Get("STR_DENGLUYONGHUFUWU3343"));
                    }
                    else if (("-100").Equals(e.fields[0]))
                    {
                        Super.HideNetWaiting();
                        TMUITool.MessageBoxStyle1(Localization.Get("STR_DENGLUKOULINGGUOQI6632"));
                    }
                    else if ((-11008).ToString().Equals(e.fields[0]))
                    {
                        Super.HideNetWaiting();
                        TMUITool.MessageBoxStyle1(Localization.Get("STR_FUWUQIXUANZECUO6389"));
                    }
                    else
                    {
                        // On success fields[0..3] are user id, user name, token and adult flag,
                        // with the flag parsed by Convert.ToInt32. The login client is then
                        // released and the flow goes on to the game-server connection.
                        GameInstance.Game.CurrentSession.UserID = e.fields[0];
                        GameInstance.Game.CurrentSession.UserName = e.fields[1];
                        GameInstance.Game.CurrentSession.UserToken = e.fields[2];
                        GameInstance.Game.CurrentSession.UserIsAdult = Convert.ToInt32(e.fields[3]);
                        Super.HideNetWaiting();

                        m_tcpClient.SocketConnect -= new SocketConnectEventHandler(this.SocketConnect);
                        m_tcpClient.Destroy();
                        m_tcpClient = null;

                        this.CloseLoginUI(null, new EventArgs());
                        UserControl_Loaded();
                    }
                    break;
                }

                default:
                {
                    // Any other socket type throws inside the queued action.
                    throw new Exception(Localization.Get("错误的Socket操作类型"));
                }
            }
        });
    }

    private void UserControl_Loaded()
    {
        // In the direct flow DirectLogin is set, so GameSocketSuccess enters the game at once, and
        // the role list is requested here.
        if (!ShowSelectPanel)
        {
            DirectLogin = true;
            GameInstance.Game.GetRoleList(Global.Data.GameServerID);
        }

        // A client that is already connected is replaced by a fresh TCPGame, so the handlers below
        // are attached to, and the connect made on, a client that is not in use.
        if (GameInstance.Game.ConnectedState)
        {
            GameInstance.Game = new TCPGame();
        }

        // Added with +=; UnRegisterSocket is the only place they are removed.
        GameInstance.Game.SocketFailed +=GameSocketFailed;
        GameInstance.Game.SocketSuccess += GameSocketSuccess;
        GameInstance.Game.SocketCommand += GameSocketCommand;

        // Nothing connects when there is no current server entry. The waiting text depends on
        // IsKuaFuServer, and a cross-server address from LoginKuaFuServer is preferred over the
        // listed server's IP and port.
        if (Global.CurrentListData != null)
        {
            if (KuaFuLoginManager.IsKuaFuServer())
            {
                Super.ShowNetWaiting(Localization.Get("STR_ZHENGZAIDUQUZHONG6630"), true);
            }
            else
            {
                Super.ShowNetWaiting(Localization.Get("STR_ZHENGZAILIANJIEYOUXI3442"), false);
            }
            Super.GData.FirstEnterGameServer = false;
            string kfIP;
            int kfPort;
            if (KuaFuLoginManager.LoginKuaFuServer(out kfIP, out kfPort))
            {
                GameInstance.Game.Connect(kfIP, kfPort, true);
            }
            else
            {
                GameInstance.Game.Connect(Global.CurrentListData.GameServerIP, Global.CurrentListData.GameServerPort, true);
            }
        }        
    }

    /// <summary>
    /// Handler for the selector's delete event: it opens the delete-confirmation panel.
    /// </summary>
    public void OnRoleSelectorDeleteRoleHandler(object sender, EventArgs e)
    {
        ShowDeleteRoleWindow();
    }

    /// <summary>
    /// Closes this window and replaces the game client with a fresh TCPGame after disconnecting it,
    /// then returns to the login screen chosen by the login mode. isClearAll3DObj false only clears
    /// LoginLogic.isPlayOpnTween. Event handlers are not detached here; ClosedBySDK detaches them
    /// before calling this.
    /// </summary>
    public void GoBackEvent(bool isClearAll3DObj = true)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_RoleManagerUI, false, false, true, true);
        if (!isClearAll3DObj)
        {
            LoginLogic.isPlayOpnTween = false;
        }

        Super.ConnectToGameServerFailed = true;
        GameInstance.Game.Disconnect();
        GameInstance.Game = null;
        GameInstance.Game = new TCPGame();
        
        string mode = Global.GetLoginMode();
        if ("0" == mode)
        {
            Super.ShowUserLogin(root);
        }
        else
        {
            Super.ShowPlatformUserLogin(root, true);
        } 
    }

    private void GameSocketFailed(object sender, MUSocketConnectEventArgs e)
    {
        // The error code is parsed from fields[0] before the work is queued, and stays 0 when
        // there are no fields.
        int errorCode = 0;
        if (e != null && e.fields != null && e.fields.Length > 0)
        {
            errorCode = Convert.ToInt32(e.fields[0]);
        }

        MainGame.QueueOnMainThread(() =>
        {
            // Only direct cross-server login failing on the role-id command gets the two automatic
            // retries below; every other failure falls through to the general handling.
            if (KuaFuLoginManager.DirectLogin() && e.CmdID == (int)TCPGameServerCmds.CMD_ROLE_ID)
            {
                // A cross-server login error switches back to the original server and retries 0.2
                // seconds later without a message box.
                if (errorCode == (int)TCPRetCode.TCP_Return_KF_LoginKFServerError)
                {
                    e.ShowMsgBox = false;

                    KuaFuLoginManager.ChangeToOriginalServer();
                    UnRegisterSocket();
                    GameInstance.Game.Disconnect();
                    Reconnect(0.2f);
                    return;
                }

                // Each -2 detaches, disconnects, increments the count and retries after 1.3
                // seconds. Counts 0 to 4 retry, so after five retries the sixth -2 finds the count
                // at 5, calls EnterGameFailed and resets the count to 0.
                if (errorCode == -2)
                {
                    if (RetryConnectCount >= 5)
                    {
                        EnterGameFailed();
                        RetryConnectCount = 0;
                        return;
                    }

                    e.ShowMsgBox = false;

                    UnRegisterSocket();
                    GameInstance.Game.Disconnect();
                    RetryConnectCount++;
                    Reconnect(1.3f);
                    return;
                }
            }
            bool bCloudLogFail = false;
            // A -5 on the role-id command is the only case whose message box gets a 5-second
            // timer.
            if (e.CmdID == (int)TCPGameServerCmds.CMD_ROLE_ID && errorCode == -5)
            {
                bCloudLogFail = true;
            }
            // ConnectFailed is set before StartGameByRole, so that call returns the player to
            // login. The fresh TCPGame is created first so the login flow starts with an unused
            // client.
            ConnectFailed = true;
            Super.HideNetWaiting();
            UnRegisterSocket();
            GameInstance.Game.Disconnect();
            if (e.ShowMsgBox)
            {
                MsgBoxUILogic result = TMUITool.MessageBoxStyle1(e.ErrorMsg);
                if (bCloudLogFail)
                {
                    result.StartTimer(5f);
                }

            }

            GameInstance.Game = new TCPGame();

            StartGameByRole(null, EventArgs.Empty);
        });
    }

    private void GameSocketSuccess(object sender, object e)
    {
        MainGame.QueueOnMainThread(() =>
        {
            // Outside direct login the role list for the current server is requested. In direct
            // login the waiting indicator is hidden and shown again with an entering message, and
            // InitPlayGame starts loading the game.
            if (!DirectLogin)
            {
                GameInstance.Game.GetRoleList(Global.Data.GameServerID);
            }
            Super.HideNetWaiting();

            //连接成功，直接登陆
            if (DirectLogin)
            {
                if (KuaFuLoginManager.IsKuaFuServer())
                {
                    Super.ShowNetWaiting(Localization.Get("STR_ZHENGZAIDUQUZHONG6630"), true);
                }
                else
                {
                    Super.ShowNetWaiting(Localization.Get("STR_RoleManager_EnterGaming"), false);

                }
                GameInstance.Game.InitPlayGame();
            }
        });
    }

    private void GameSocketCommand(object sender, MUSocketConnectEventArgs e)
    {
        // Every reply is queued to the main thread and dispatched by command id. Several command
        // ids get their own branch below.
        MainGame.QueueOnMainThread(() =>
        {
            // A successful role-login reply closes any waiting queue. This is a separate if from
            // the range check below, so the same reply is then also handled there.
            if (e.CmdID == (int)TCPGameServerCmds.CMD_ROLE_LOGIN && e.fields != null && e.fields.Length > 1 && Convert.ToInt32(e.fields[0]) >= 0)
            {
                if (waitingQueue != null)
                {
                    CloseWaitingQueue();
                }
            }
            else if (e.CmdID == (int)TCPGameServerCmds.CMD_GET_VOICESCENEDATA)
            {
                // If the voice setup data cannot be read, an error is logged and the rest of the
                // handler is skipped. Otherwise the voice ids are stored for later use.
                GVoiceSceneData data = DataHelperEx.BytesToObject<GVoiceSceneData>(e.bytesData, 0, e.bytesData.Length);
                if (data == null)
                {
                    MUDebug.LogError("<color=yellow>进入主场景之前获取语音初始化数据 为空 appkey appid</color>");
                    return;
                }
                MUVoiceManager.VoiceAPP_ID = data.SDKGameID;
                MUVoiceManager.VoiceAPP_Key = data.SDKKey;
            }

            // The range covers role login, role create and every command id numbered between them.
            // A positive fields[0] is success and a negative one is an error. Zero, or fewer than
            // two fields, is handled only for role login.
            if (e.CmdID >=(int)TCPGameServerCmds.CMD_ROLE_LOGIN&&e.CmdID<=(int)TCPGameServerCmds.CMD_ROLE_CREATE)
            {
                Super.HideNetWaiting();

                if (e.fields != null && e.fields.Length > 1 && Convert.ToInt32(e.fields[0]) > 0)
                {
                    SelectRoleUILogic roleSelector = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SelectRoleUI) as SelectRoleUILogic;
                    // For a created role, the saved role record is updated and an empty waiting
                    // indicator is shown. The closing cutscene then plays, and only after it ends
                    // is the role added to the selector, the game entered directly and the create
                    // window closed.
                    if (e.CmdID == (int)TCPGameServerCmds.CMD_ROLE_CREATE)
                    {
                        if (Global.Data != null)
                        {
                            ServerRoleInfo.GAddRoleInfoToRms(Global.Data.GameServerID);
                        }
                        Super.ShowNetWaiting(null, false);
                        CreateRoleUILogic createRole = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_CreateRoleUI) as CreateRoleUILogic;  
                        createRole.PlayEndCreateCG(delegate(System.Object senderx, EventArgs exx)
                        {
                            Super.HideNetWaiting();
                            roleSelector.AddRoleList(e.fields[1], (TCPGameServerCmds)e.CmdID);
                            roleSelector.DirectEnterGame(true);
                            TMUITool.UI(E_UIWindows_Type.E_UIWindows_CreateRoleUI, false, false, true, true);
                            

                            // After entering, the creation is reported to the platform SDK with
                            // the current timestamp, and the per-role preferences are reset.
                            PlatSDKMgr.OnCreateRole(PlatSDKMgr._lastCreateRole, Global.GetTimeStamp().ToString());
                            PlatSDKMgr.CreateRoleReport();

                            // fields[1] holds '$'-separated role data whose first part is the role
                            // id; "1024$abc" gives 1024, and a string without '$' is parsed whole.
                            string id= e.fields[1];
                            string[]idArr = id.Split(new char[]{'$'});
                            int roleId = -1;
                            if (idArr.Length > 0)
                            {
                                roleId = int.Parse(idArr[0]);
                            }
                            SystemSettingUILogic.ResetPlayerPrefs(roleId);
                        });
                    }
                    else
                    {
                        if (Global.Data != null)
                        {
                            ServerRoleInfo.GAddRoleInfoToRms(Global.Data.GameServerID);
                        }
                        // On role login the stage is shown first if it is hidden, so the selector
                        // opens over it. The roles from fields[1] are then added and the
                        // first-enter event is reported as successful.
                        if (!roleSelector.isOpen())
                        {
                            if (!GameAppRoot.m_MainGame.NewStage.gameObject.activeSelf)
                            {
                                SelroRel.SetNewStageShow();
                            }
                            roleSelector.Open();
                        }
                        roleSelector.AddRoleList(e.fields[1], (TCPGameServerCmds)e.CmdID);
                        GSDKGame.FirstEnterGameEvent(true, -1);
                    }

                    // CloseLoginUI runs after either success case.
                    this.CloseLoginUI(null, new EventArgs());
                }
                else if (e.fields != null && e.fields.Length > 1 && Convert.ToInt32(e.fields[0]) < 0)
                {
                    Super.HideNetWaiting();

                    // The error code is fields[0] parsed as an int.
                    int usErrorType = Convert.ToInt32(e.fields[0]);
                    string result = string.Empty;

                    // Role-login errors are handled here: -1 shows the waiting queue and -2 the
                    // server-busy window. -3 only shows a hint. -4 shows the server's text from
                    // fields[1] in a box and a hint, then goes back to login without clearing the
                    // 3D objects. The early return skips the create-error box below.
                    if (e.CmdID == (int)TCPGameServerCmds.CMD_ROLE_LOGIN)
                    {
                        result = Localization.Get("STR_HUOQUYONGHUDEJIAO6633");
                        GSDKGame.FirstEnterGameEvent(false, usErrorType);

                        if (usErrorType == -1)
                        {
                            ShowWaitingQueue();
                        }
                        else if (usErrorType == -2)
                        {
                            ShowServerBusyWindow();
                        }
                        else if (usErrorType == -3)
                        {
                            Super.HintMainText(Localization.Get("STR_MINGZIZHONGHANYOUFEI6634"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                            Super.HideNetWaiting();
                        }
                        else if (usErrorType == -4)
                        {
                            string errorMsg = e.fields[1];
                            Super.ShowMessageBoxEx((SpriteSL)Global.MainStage, 0, Localization.Get("STR_NOTICE"), errorMsg, -1, -1, -1, -1, false);
                            Super.HintMainText(errorMsg, 0, MainHintLogic.HintIconType.Goods, -1, -1);
                            this.GoBackEvent(false);
                        }
                        return;
                    }

                    // The remaining codes are create errors, each mapped to a localized message;
                    // any unlisted code gets the generic create-failure text.
                    if (usErrorType == -2)
                    {
                        result = Localization.Get("STR_CHUANGJIANJIAOSESHIBAI6635");
                    }
                    else if (usErrorType == -3)
                    {
                        result = Localization.Get("STR_CHUANGJIANJIAOSESHIBAI6636");
                    }
                    else if (usErrorType == -4)
                    {
                        result = Localization.Get("STR_CHUANGJIANJIAOSESHIBAI6626");
                    }
                    else if (usErrorType == -7)
                    {
                        // For -7, fields[1] is a number of seconds. A positive value is formatted
                        // into the message with GetTimeStrBySecEx, and zero or less uses a fixed
                        // message.
                        string strTime = e.fields[1];
                        int usTime = int.Parse(strTime);
                        if (usTime > 0)
                        {
                            string chuanJianJiaoSeStr = Global.GetTimeStrBySecEx(usTime);
                            result = string.Format(Localization.Get("STR_CHUANGJIANJIAOSEGUOYU6637"), chuanJianJiaoSeStr);
                        }
                        else
                        {
                            result = Localization.Get("STR_CHUANGJIANJIAOSEGUOYU6639");
                        }
                    }
                    else if (usErrorType == -8)
                    {
                        result = Localization.Get("STR_WANJIATAIREQINGLIAO6640");
                    }
                    else if (usErrorType == -9)
                    {
                        result = Localization.Get("STR_SUOXUANFUWUQIYU6641");
                    }
                    else if (usErrorType == -10)
                    {
                        // For -10 the required level comes from a system parameter. A negative
                        // result falls back to 400, so a missing value of -1 shows level 400.
                        int nLevel = ConfigSystemParam.GetSystemParamIntNumByName("MJSCreateRoleNeedLevel");
                        if (nLevel < 0)
                            nLevel = 400;

                        result = string.Format(Localization.Get("STR_RoleManager_RoleMoJianShiCreateTips0"), Global.SetLevel(nLevel));
                    }
                    else if (usErrorType == -1001)
                    {
                        // For -1001 the server's own text in fields[1] is shown unchanged.
                        result = e.fields[1];
                    }
                    else
                    {
                        result = Localization.Get("STR_CHUANGJIANJIAOSESHIBAI6626");
                    }

                    // The box is stored so Close can dismiss it.
                    this.AlertInfo = TMUITool.MessageBoxStyle1(result);
                }
                else if (e.CmdID == (int)TCPGameServerCmds.CMD_ROLE_LOGIN)
                {
                    // In the direct flow an empty role list goes to the create panel with type 1.
                    // Otherwise the game is entered immediately.
                    if (!ShowSelectPanel)
                    {
                        if (RoleIds.Count <= 0)
                        {
                            this.CloseLoginUI(null, new EventArgs());
                            ShowCreateRolePanel(1);
                            return;
                        }

                        Super.ShowNetWaiting(Localization.Get("STR_RoleManager_EnterGaming"), false);
                        GameInstance.Game.InitPlayGame();
                        return;
                    }

                    // With the select panel in use, an empty reply removes the saved role record.
                    // It also resets the selector if it still holds roles. If the count is zero
                    // after that, the list box is refreshed (when open), the create panel opens
                    // with type 1 and the first-enter event is reported.
                    if (Global.Data != null)
                    {
                        ServerRoleInfo.GRemoveRoleInfoFromRms(Global.Data.GameServerID);
                    }
                    SelectRoleUILogic roleSelector = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SelectRoleUI) as SelectRoleUILogic;
                    if (roleSelector.GetRolesCount() > 0)
                    {
                        roleSelector.ResetData();
                    }

                    if (roleSelector.GetRolesCount() <= 0)
                    {
                        if (roleSelector.bIsOpen)
                        {
                            roleSelector.ShowRoleListBox(-1);
                        }
                        ShowCreateRolePanel(1);
                        GSDKGame.FirstEnterGameEvent(true, -1);
                    }
                }
            }
            else if (e.CmdID == (int)TCPGameServerCmds.CMD_ROLE_PRECHECK_CREATE)
            {
                // The pre-check result is read from the binary payload, and a payload that cannot
                // be read is logged and dropped. 100 lets the open create window go ahead with
                // creation, -1002 shows a fixed message, and any other code shows the server's own
                // message.
                Super.HideNetWaiting();
                SStoc_CreateRolePreCheckRet msgRet = DataHelperEx.BytesToObject<SStoc_CreateRolePreCheckRet>(e.bytesData, 0, e.bytesData.Length);
                if (msgRet == null)
                {
                    MUDebug.Log("创建角色预检查结果数据异常");
                    return;
                }
                if (msgRet.nMsgRet == 100)
                {
                    CreateRoleUILogic createRole = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_CreateRoleUI) as CreateRoleUILogic;
                    if (createRole != null && createRole.isOpen())
                    {
                        createRole.runCreateRoleHander();
                    }
                }
                else if (msgRet.nMsgRet == -1002)
                {
                    TMUITool.MessageBoxStyle1Copy(Localization.Get("STR_WANJIATAIREQINGLIAO6640"));
                }
                else
                {
                    TMUITool.MessageBoxStyle1Copy(msgRet.strMsg);
                }
            }
            else if (e.CmdID == (int)TCPGameServerCmds.CMD_ROLE_DELETE)
            {
                // fields[0] names the role the selector removes.
                Super.HideNetWaiting();
                SelectRoleUILogic roleSelector = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SelectRoleUI) as SelectRoleUILogic;
                if (e.fields != null)
                {
                    roleSelector.RemoveRole(e.fields[0]);
                }
            }
            else if (e.CmdID == (int)TCPGameServerCmds.CMD_BACK_ROLE_DEL_STATUS)
            {
                // -10 and -20 only show a hint and stop. Otherwise the selector is updated with
                // the role from fields[0] and, when present, the extra value in fields[1]; without
                // it an empty string is passed.
                Super.HideNetWaiting();
                if (e.fields != null)
                {
                    int ret = int.Parse(e.fields[0]);//0:成功，-1:失败
                    if (ret == -10)
                    {
                        Super.HintMainText(Localization.Get("STR_ZHANMENGMENGZHUBUKE6642"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                    if (ret == -20)
                    {
                        Super.HintMainText(Localization.Get("STR_YIJIEHUNJIAOSEXU462"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                    if (2 <= e.fields.Length)
                    {
                        SelectRoleUILogic roleSelector = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SelectRoleUI) as SelectRoleUILogic;
                        roleSelector.UnRemoveRole(e.fields[0], e.fields[1]);
                    }
                    else
                    {
                        SelectRoleUILogic roleSelector = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SelectRoleUI) as SelectRoleUILogic;
                        roleSelector.UnRemoveRole(e.fields[0], string.Empty);
                    }
                }
            }
            else if (e.CmdID == (int)TCPGameServerCmds.CMD_CANCEL_ROLE_DEL_STATUS)
            {
                // The selector cancels the pending state of the role named in fields[0], provided
                // at least one field arrived.
                SelectRoleUILogic roleSelector = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SelectRoleUI) as SelectRoleUILogic;
                Super.HideNetWaiting();
                if (e.fields != null && 1 <= e.fields.Length)
                {
                    roleSelector.CancelUnRemoveRole(e.fields[0]);
                }
            }
            else if (e.CmdID == (int)TCPGameServerCmds.CMD_SJ_RUN_ROLE_LIST)
            {
                // The payload is read as selector role data and handed to the selector.
                SelectRoleUILogic roleSelector = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SelectRoleUI) as SelectRoleUILogic;
                Super.HideNetWaiting();
                RoleData4Selector roleData = DataHelperEx.BytesToObject<RoleData4Selector>(e.bytesData, 0, e.bytesData.Length);
                roleSelector.GetRoleUsingGoodsDataList(roleData);
            }
            else if (e.CmdID == (int)TCPGameServerCmds.CMD_REVERT_BODY_TO_SPOUSE)
            {
                // These four replies are passed unchanged to SensitiveOperationUILogic's static
                // responders.
                SensitiveOperationUILogic.RespondSensitive(e);
            }
            else if (e.CmdID == (int)TCPGameServerCmds.CMD_REVERT_BODY_TO_SPOUSE_SEND_SMS)
            {
                SensitiveOperationUILogic.RespondSendSMS(e);
            }
            else if (e.CmdID == (int)TCPGameServerCmds.CMD_REVERT_BODY_TO_SPOUSE_BIND_PHONE)
            {
                SensitiveOperationUILogic.RespondBindPhone(e);
            }
            else if (e.CmdID == (int)TCPGameServerCmds.CMD_REVERT_BODY_TO_SPOUSE_VERIFY_VERIFICATION_CODE)
            {
                SensitiveOperationUILogic.RespondVerifySMS(e);
            }
            else if (e.CmdID == (int)TCPGameServerCmds.CMD_ROLEDATA)
            {
                // System info is sent and the login time recorded before the payload is checked,
                // so both happen even when role data is rejected.
                GameInstance.Game.SendSystemInfo();

                // Time.time is in seconds, so this stores milliseconds rounded up: 12.3456 s
                // becomes 12346.
                Global.g_nLoginTime = Mathf.CeilToInt(Time.time * 1000);//记录登陆时间

                RoleData roleData = DataHelperEx.BytesToObject<RoleData>(e.bytesData, 0, e.bytesData.Length);
                if (roleData == null)
                {
                    string strMsg = Localization.Get("STR_CHUSHIHUAYOUXIDENG4425");

                    TMUITool.MessageBoxStyle1(strMsg);
                    Super.HideNetWaiting();
                    return;
                }
                // A negative RoleID is an error code. Some codes take their text from RoleName.
                // -20 and -50 divide BodyCode by 60 and truncate, so 150 shows as 2. -60 returns
                // to login, -11009 leaves the text empty so no box appears, and -4 retries.
                if (roleData.RoleID < 0)
                {
                    string strMsg = string.Empty;
                    if (roleData.RoleID == -10)
                    {
                        strMsg = Global.GetLang(roleData.RoleName);
                    }
                    else if (roleData.RoleID == -20)
                    {
                        strMsg = string.Format(Localization.Get("STR_XITONGJIANCENINDE6643"), (int)(roleData.BodyCode / 60.0));
                    }
                    else if (roleData.RoleID == -30)
                    {
                        strMsg = Localization.Get("STR_ERJIMIMASHANGWEI4426");
                    }
                    else if (roleData.RoleID == -50)
                    {
                        strMsg = string.Format(Localization.Get("STR_XITONGJIANCENINDE6644"), (int)(roleData.BodyCode / 60.0));
                    }
                    else if (roleData.RoleID == -80)
                    {
                        strMsg = Localization.Get("STR_CAOZUOGUOYUPINFAN6645");
                    }
                    else if (roleData.RoleID == -60)
                    {
                        Super.HideNetWaiting();
                        this.ClosedBySDK(true);
                        return;
                    }
                    else if (roleData.RoleID == -11009)
                    {
                        strMsg = string.Empty;
                    }
                    else if (roleData.RoleID == -1010)
                    {
                        strMsg = Global.GetLang(roleData.RoleName);
                    }
                    else if (roleData.RoleID == -4)
                    {
                        // -4 uses the static counter on TCPGame. The first two occurrences resend
                        // the role-data request after 3 seconds; the third resets the counter to 0
                        // and returns to login through ClosedBySDK.
                        TCPGame.connectFailedCount++;
                        if (TCPGame.connectFailedCount >= 3)
                        {
                            TCPGame.connectFailedCount = 0;
                            this.ClosedBySDK(true);
                        }
                        else
                        {
                            UIHelper.DelayInvoke(3f, delegate(object s, EventArgs e1)
                            {
                                string data = String.Empty;
                                string token = null;
                                token = Msdk.WGPlatformUnity._acctoken;
                                // The resent payload is ':'-joined: user id, then role id, version
                                // and token joined with '|', then system info.
                                data = TMTools.GetStringWithSplitStr(":", GameInstance.Game.CurrentSession.UserID, GameInstance.Game.CurrentSession.RoleID + "|" + PlatSDKMgr.Version + "|" + token, AldaRix.JavaPlugins.QMQJJava.GetSystermInfo(0));
                                GameInstance.Game.GameClient.SendData(TCPOutPacket.MakeTCPOutPacket(GameInstance.Game.GameClient.OutPacketPool, data, (int)TCPGameServerCmds.CMD_ROLEDATA));
                            });
                        }
                        return;
                    }
                    else
                    {
                        strMsg = Localization.Get("STR_CHUSHIHUAYOUXIDENG4425");
                    }

                    if (!string.IsNullOrEmpty(strMsg))
                    {
                        TMUITool.MessageBoxStyle1(strMsg);
                    }
                    Super.HideNetWaiting();
                }
                else
                {
                    // The event report is wrapped so that any exception it throws is swallowed and
                    // cannot stop the game from loading.
                    try
                    {
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add("openId", Msdk.WGPlatformUnity.openId);
                        Msdk.WGPlatform.Instance.WGReportEvent("startEntergame", dic);
                    }
                    catch (Exception)
                    {
                    }

                    // The role is stamped with the account id and, when platform data exists, the
                    // large head image, before it is stored in the session.
                    roleData.openid = Global.Data.UserID;
                    if (Global.Data.RolePlatformData != null)
                        roleData.headIconURL = Global.Data.RolePlatformData.pictureLarge;

                    KuaFuLoginManager.OnChangeServerComplete();
                    // The session's role data is set before the follow-up requests, red-dot checks
                    // and setting loads that come after it.
                    GameInstance.Game.CurrentSession.roleData = roleData;
                    PlayZone.TakeStarMarks(roleData);
                    PetDataController.SetTuJian();
                    Global.ClearTuJian();
                    //请求对时
                    GameInstance.Game.TimeSynchronization();
                    GoodsManager.GetUsingGoodsDataList();
                    GoodsManager.GetMountUsingGoodsDataList();                  
                    ActivityTipManager.SetActivityTipItemActive(20016, GoodsManager.haveFruit());
                    ActivityTipManager.SetActivityTipItemActive(20021, GoodsManager.haveFruitYS());
                    ActivityTipManager.ChiBangUpTip();
                    ActivityTipManager.WaiGuanUpTip();
                    ActivityTipManager.WaiGuanClothesTip();
                    ActivityTipManager.QiangHuaTip();
                    ActivityTipManager.SetActivityTipItemActive(20038, BaoShiEquipUILogic.CanEquipBaoShi(BaoShiEquipType.None));
                    ActivityTipManager.ZhuiJia();
                    ActivityTipManager.CheckJingLianHongDian();
                    ActivityTipManager.RefreshHunQiTip();
                    
                    NewBuffManager.Instance.Init();

                    MarrySystemUIManager.RequestDataList();
                    CallBackActivityDataManager.SendIniviteData(roleData);

                    ActivityTipManager.InitActivityMsgBoxHint();
                    ShiPinManager.CheckAndShowRedPoint();

                    YSSpiritManager.CheckAndShowRedPoint();

                    // The SDK platform defaults to guest. The two recognised platform values map
                    // to their PlatformType, and only those fetch the local friend data.
                    PlatformType platform = PlatformType.GUEST;
                    Msdk.ePlatform msdkPlatform = PlatSDKMgr.MsdkPlatform;
                    if (msdkPlatform == Msdk.ePlatform.ePlatform_QQ)
                    {
                        platform = PlatformType.QQ;
                    }
                    else if( msdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
                    {
                        platform = PlatformType.WECHAT;
                    }
                    if( platform != PlatformType.GUEST )
                        ShareManager.GetLocalPlatFriendData(MainGame._current, platform);
                    Msdk.WGPlatformUnity.MsdkGetMyUserInfo();

                    Global.LoadSystemSettings();
                    Global.LoadAutoFightSettings();

                    UserHelpManager.Instance.InitData();

                    // Both checks use Context.IsHaiwai: the two SDK calls run only when it is
                    // false.
                    if (!Context.IsHaiwai)
                    {
                        GamePandora.Instance.PandoraLogin();
                    }

                    if (!Context.IsHaiwai)
                    {
                        GamePandora.Instance.sendCanGetRoleInforMeeageToPandora();
                    }

                    CallBackActivityDataManager.OnInitGame();
                }
            }
            //请求服务器对时
            else if (e.CmdID == (int)TCPGameServerCmds.CMD_ASK_TIME)
            {
                // A reply without fields is ignored, and the window stays waiting for the sync.
                if (e.fields == null)
                {
                    return;
                }
                //收到的服务端时间
                long longRecvServerTime = Convert.ToInt64(e.fields[1]);
                
                // Half the ticks elapsed since fields[1] are added to the server time in
                // fields[2]. With now 1000, fields[1] 800 and fields[2] 5000, the delay is 100,
                // the server time becomes 5100, and LocalTimeSubServerTime is 1000 - 5100 = -4100.
                DateTime now = global::AldaRix.GameEngine.Network.Tools.MyDateTime.Now();

                long longNowTick = now.Ticks;
                long longDuration = 0;
                //通讯消耗的时间
                longDuration = (longNowTick - longRecvServerTime) / 2;

                long longFinalServerTime = Convert.ToInt64(e.fields[2]);

                //最终的服务端时间
                longFinalServerTime = longFinalServerTime + longDuration;

                //对时得到的本地和服务端的时间差
                AldaRix.GameEngine.Network.Tools.TimeManager.LocalTimeSubServerTime = (longNowTick - longFinalServerTime);
                // After the sync, this window's handlers are detached from the game client and
                // StartGameByRole loads the map; the client itself stays connected.
                CloseLoginUI(null, new EventArgs());

                UnRegisterSocket();
                StartGameByRole(null, EventArgs.Empty);

                Super.HideNetWaiting();
            }
            else if (e.CmdID == (int)TCPGameServerCmds.CMD_BACK_KF_RANDOM_ROLE_NAME)
            {
                // fields[1] holds the random name placed in the create window.
                if (e.fields == null)
                {
                    return;
                }
                Super.HideNetWaiting();

                CreateRoleUILogic createRole = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_CreateRoleUI) as CreateRoleUILogic;
                createRole.SetRandomPreName(e.fields[1]);
            }

            else if (e.CmdID == (int)TCPGameServerCmds.CMD_SEND_SECONDARY_PASSWD)
            {
                if (e.fields == null)
                {
                    return;
                }

                // fields[0] and fields[1] are stored as the two second-password flags.
                Global.HasSecondPassword = Convert.ToInt32(e.fields[0]);
                Global.NeedVerifySecondPassword = Convert.ToInt32(e.fields[1]);
            }
            else if (e.CmdID == (int)TCPGameServerCmds.CMD_VERIFY_SECONDARY_PASSWD)
            {
                if (e.fields == null)
                {
                    return;
                }

                // The reply must carry exactly three fields; otherwise AssertException reports the
                // count and command, and the reply is dropped.
                if (!Global.AssertException(e.fields.Length == 3,
                    StringUtil.substitute(Localization.Get("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPGameServerCmds)e.CmdID)))
                {
                    return;
                }

                // fields[0] is the result code, handled after both flags from fields[1] and
                // fields[2] are stored.
                int retCode = Convert.ToInt32(e.fields[0]);
                Global.HasSecondPassword = Convert.ToInt32(e.fields[1]);
                Global.NeedVerifySecondPassword = Convert.ToInt32(e.fields[2]);

                Global.HandleSecondPasswordErrorCode(retCode);
            }
            else if (e.CmdID == (int)TCPGameServerCmds.CMD_RESP_CONTROL)
            {
                if (e.fields == null)
                {
                    return;
                }

                // Requires three fields, like the second-password reply. It only acts while the
                // queue window is open: a code of 0 or less closes it, and anything else refreshes
                // it with the code and current queue number.
                if (!Global.AssertException(e.fields.Length == 3,
                        StringUtil.substitute(Localization.Get("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPGameServerCmds)e.CmdID)))
                {
                    return;
                }

                int retCode = Convert.ToInt32(e.fields[0]);
                int curQueueNumber = Convert.ToInt32(e.fields[1]);
                int QueueNumber = 0;
                if (e.fields.Length > 2)
                {
                    QueueNumber = Convert.ToInt32(e.fields[2]);
                }
                if (this.waitingQueue != null && this.waitingQueue.isOpen())
                {
                    if (retCode <= 0)
                    {
                        this.CloseWaitingQueue();
                        return;
                    }

                    waitingQueue.RefreshWaitingQueue(retCode, curQueueNumber);
                }

            }
            else if(e.CmdID == (int)TCPGameServerCmds.CMD_BASETOOL_REQ_CONTROLINFO){
                // Only the strings "true" and "false" change the plugin manager's enable flag; any
                // other value, or a payload that cannot be read, leaves it unchanged.
                SStocSetControlInfo result = DataHelperEx.BytesToObject<SStocSetControlInfo>(e.bytesData, 0, e.bytesData.Length);
                if(result != null) {
					if(result.bBuglyEnable == "true") {
						TencentPluginMgr.Enablebugly(true);
					} else if(result.bBuglyEnable == "false") {
						TencentPluginMgr.Enablebugly(false);
					}
				}					
			}
        });
    }

    /// <summary>
    /// A retry closes this window, installs a fresh TCPGame and reopens the role manager after the
    /// delay. The reopened window loads again and runs OnUILoadFinish, which reconnects. With 1.3
    /// the reopen happens about 1.3 seconds after the failure.
    /// </summary>
    private void Reconnect(float waitTime)
    {
        float delay = waitTime;
        if (reconnectCallback == null)
        {
            reconnectCallback = delegate(object sender, EventArgs e)
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_RoleManagerUI, false, false, true, true);
                GameInstance.Game = new TCPGame();
                Super.ShowRoleManager(Super.MainWindowRoot);
            };
        }
        UIHelper.DelayInvoke(delay, reconnectCallback);
    }

    /// <summary>
    /// With the select panel in use, the selector is hidden first. The create window is opened only
    /// if it is closed, but its window type and visibility are set on every call.
    /// </summary>
    public void ShowCreateRolePanel(int nType = 0)
    {
        if (ShowSelectPanel)
        {
            SelectRoleUILogic roleSelector = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SelectRoleUI) as SelectRoleUILogic;
            roleSelector.bSetVisible = false;
        }
        CreateRoleUILogic createRole = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_CreateRoleUI) as CreateRoleUILogic;
        if (!createRole.isOpen())
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_CreateRoleUI, true, false, true, true);
        }

        createRole.SetWindowType(nType);
        createRole.bSetVisible = true;
    }

    /// <summary>
    /// Runs only when no panel exists. It binds the selector's pending role to the panel and shows
    /// its name in the warning.
    /// </summary>
    protected void ShowDeleteRoleWindow()
    {
        if (m_DeleteRolePanle == null)
        {
            SelectRoleUILogic roleSelector = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SelectRoleUI) as SelectRoleUILogic;
            m_DeleteRolePanle = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_DeleteRoleUI) as DeleteRoleUIPartLogic;
            if (!m_DeleteRolePanle.isOpen())
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_DeleteRoleUI, true, false, true, true);
            }

            m_DeleteRolePanle.m_RoleInfo = roleSelector.m_DeleteRoleInfo;
            m_DeleteRolePanle.InitWarningTip(roleSelector.m_DeleteRoleInfo.strName);
            m_DeleteRolePanle.ItemEventHandler = delegate(object sender, DPSelectedItemEventArgs e)
            {
                // Button 0 compares the typed code with the displayed one, ignoring case. On a
                // match the panel closes and the role id is sent to the server; on a mismatch a
                // hint appears and the panel stays open.
                if (e.ID == 0)
                {
                    string strYanzhenma = m_DeleteRolePanle.mInput.value;
                    string strYanzhenma1 = m_DeleteRolePanle.mYanZhengMa.text;

                    int n= string.Compare(strYanzhenma, strYanzhenma1, StringComparison.OrdinalIgnoreCase);
                    if (n == 0)
                    {
                        CloseDeleteRoleWindow();
                        GameInstance.Game.UnRemoveRole(roleSelector.m_DeleteRoleInfo.nID);
                    }
                    else
                    {
                        string strResult = Localization.Get("STR_YANZHENGMACUOWU6646");
                        Super.HintMainText(strResult, 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    }
                }

                // Button 1 only closes the panel.
                if (e.ID == 1)
                {
                    CloseDeleteRoleWindow();                    
                }
            };
        }
    }

    /// <summary>
    /// Clearing the field lets the next ShowDeleteRoleWindow build a new panel with fresh handlers.
    /// </summary>
    protected void CloseDeleteRoleWindow()
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_DeleteRoleUI, false, false, true, true);
        m_DeleteRolePanle = null;
    }

    public void CloseLoginUI(object sender, EventArgs e)
    {
       
    }

    /// <summary>
    /// Detaches the game handlers before GoBackEvent disconnects and replaces the client, so the
    /// old client's events no longer reach this window.
    /// </summary>
    public void ClosedBySDK(bool isClearAll3DObj)
    {
        UnRegisterSocket();
        GoBackEvent(isClearAll3DObj);
    }

    /// <summary>
    /// Opens the queue window with the full-server message. Turning back returns to login and then
    /// opens server selection. The main button only returns to login. Quick enter stores the chosen
    /// server, but only when it is a BuffServerInfo, before returning.
    /// </summary>
    protected void ShowWaitingQueue()
    {       
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_WaitingQueue, true, false, true, true);
        waitingQueue = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WaitingQueue) as WaitingQueueUILogic;
        if (waitingQueue != null)
        {
            if (waitingQueue.isOpen())
            {
                waitingQueue.TextFiled_1 = Localization.Get("STR_FUWUQIFANMANGQING6647");
            }
            waitingQueue.turnClick = delegate(object s, EventArgs e)
            {
                CloseWaitingQueue();
                ClosedBySDK(false);
                LoginLogic login = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) as LoginLogic;
                if (login != null)
                {
                    login.OnSelectServerBtnClick(null);
                }
            };
            waitingQueue.buttonClick = delegate(object s, EventArgs e)
            {
                CloseWaitingQueue();
                ClosedBySDK(false);
            };
            waitingQueue.quickEnterCallBack = delegate(object server, EventArgs e)
            {
                CloseWaitingQueue();
                BuffServerInfo info = server as BuffServerInfo;
                if (info != null)
                {
                    LoginLogic.WaitSelectServerInfo = info;
                }
                ClosedBySDK(false);
            };
        }
    }

    /// <summary>
    /// The queue window is closed through the frame, which leaves waitingQueue pointing at the
    /// closed instance; later replies check isOpen.
    /// </summary>
    private void CloseWaitingQueue()
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_WaitingQueue, false, false, true, true);
    }

    /// <summary>
    /// Same window and callbacks as ShowWaitingQueue, with the queue-full message. Quick enter here
    /// stores the cast result as it is, so a value of another type is stored as null.
    /// </summary>
    protected void ShowServerBusyWindow()
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_WaitingQueue, true, false, true, true);
        waitingQueue = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WaitingQueue) as WaitingQueueUILogic;
        if (waitingQueue != null)
        {
            if (waitingQueue.isOpen())
            {
                waitingQueue.TextFiled_1 = Localization.Get("STR_PAIDUIDUILIEYIMAN6648");
            }
            waitingQueue.turnClick = delegate(object s, EventArgs e)
            {
                CloseWaitingQueue();
                ClosedBySDK(false);
                LoginLogic login = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) as LoginLogic;
                if (login != null)
                {
                    login.OnSelectServerBtnClick(null);
                }
            };
            waitingQueue.buttonClick = delegate(object s, EventArgs e)
            {
                CloseWaitingQueue();
                ClosedBySDK(false);
            };
            waitingQueue.quickEnterCallBack = delegate(object server, EventArgs e)
            {
                CloseWaitingQueue();
                BuffServerInfo info = server as BuffServerInfo;
                LoginLogic.WaitSelectServerInfo = info;
                ClosedBySDK(false);
            };
        }
    }

    /// <summary>
    /// A delegate made from the same method and target compares equal, so these removals match the
    /// += in UserControl_Loaded, and removing one that is not attached does nothing. They act on
    /// whatever GameInstance.Game is at the time, so they must run before that reference is
    /// replaced.
    /// </summary>
    public void UnRegisterSocket()
    {
        GameInstance.Game.SocketFailed -= new SocketConnectEventHandler(GameSocketFailed);
        GameInstance.Game.SocketSuccess -= new SocketConnectEventHandler(GameSocketSuccess);
        GameInstance.Game.SocketCommand -= new SocketConnectEventHandler(GameSocketCommand);
    }

    #endregion

    #region 静态
    /// <summary>
    /// Warrior, Magician and SpellSword give 0, Archer and Wizzard give 1, and any other occupation
    /// falls back to 0.
    /// </summary>
    public static int GetRoleSexByOccupation(Occupation occu)
    {
        if (occu == Occupation.Warrior || occu == Occupation.Magician || occu == Occupation.SpellSword)
        {
            return 0;
        }
        if (occu == Occupation.Archer || occu == Occupation.Wizzard)
        {
            return 1;
        }

        return 0;
    }

    #endregion
}
