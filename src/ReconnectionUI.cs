/*
 * Runs the reconnect flow after a lost connection. EnterReconnection shows a waiting indicator
 * and, two seconds later, sends an automatic reconnect request through the caller's handler. It
 * also arms a static timer that, unless something cancels it first, opens this window and passes
 * the handler to its ReconnectionPart. CleanReconnectionInfo cancels that timer, resets the retry
 * counter and hides the window. netReconnectoinTimer is the shared state: non-null means a
 * countdown is pending, and both delayed callbacks test it, so a clean-up in between silences
 * them.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;

public class ReconnectionUI : SelroRel
{
    private const string n_ReconnectionPart = "ReconnectionPart";
    /// <summary>
    /// Values carried in ReconnectionEventArgs.NetFlag and BtnEvent; the automatic two-second
    /// request in EnterReconnection sends NET_FLAG_IMMEDIATE_RECONNECTION together with
    /// BTN_EVENT_ID_RECONNECT.
    /// </summary>
    public const byte NET_FLAG_IMMEDIATE_RECONNECTION = 1;
    public const byte NET_FLAG_IMMEDIATE_REFRESH = 2;
    public const byte BTN_EVENT_ID_RECONNECT = 1;
    public const byte BTN_EVENT_ID_BACK_LOGIN = 2;

    private GameObject m_ReconnectionPart;

    /// <summary>
    /// Pending countdown to the dialog, null when none is armed; set only by EnterReconnection and
    /// cleared by its own callback or by CleanReconnectionInfo.
    /// </summary>
    static DispatcherTimer netReconnectoinTimer = null;

    /// <summary>
    /// Reset to true by CleanReconnectionInfo.
    /// </summary>
    public static bool isNeedReconnection = true;

    private ReconnectionPart m_part;
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MaxLevel;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_ReconnectionUI;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = false;
        // An already open window is closed first, so base.Open always starts from the closed
        // state.
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_ReconnectionUIPath);
        OpenForm();
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// On a failed load the window closes itself and m_part stays unset; on success m_part is the
    /// component that ShowRecoonectionDialog hands the handler to.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_ReconnectionPart = GetGameObject(n_ReconnectionPart);

        m_part = m_ReconnectionPart.GetComponent<ReconnectionPart>();
    }




    protected override void OnUILoadFinish(bool bSuccess)
    {
               
    }


    /// <summary>
    /// 释放一些东西
    /// UISceneManager.Instance.RoleSkillCamera;
    /// UserHelpManager.Instance;
    /// </summary>
    static void oldCode()
    {
        ((UISceneManager.Instance.RoleSkillCamera) as SkillCamera).gameObject.SetActive(false);

        // Cancels automatic path finding in the current scene and reports kIdle to any subscriber
        // of AutoFindRoadDecoNotify; this runs once each time a new countdown is armed.
        PlayZone zone = PlayZone.GetInstance();
        if (null != zone && zone.scene != null)
        {
            zone.scene.CancelAutoFindRoad();
            if (zone.scene.AutoFindRoadDecoNotify != null)
            {
                if (zone.scene.AutoFindRoadDecoNotify != null)
                    zone.scene.AutoFindRoadDecoNotify(zone.scene, new StateNotifyEventArgs { state = (int)E_FunctionalState.kIdle });
            }
        }
        UserHelpManager.Instance.OnSkipGuide();
    }

    /// <summary>
    /// 进入监测断线重连模式
    /// 2秒后以netflag=1自动重连，time+2秒后仍未恢复则展示重连界面
    /// </summary>
    public static void EnterReconnection(float time,ReconnectionEventHandler m_DPSelectedItem)
    {
        // An open dialog means the player is already being asked, so a repeated call returns
        // before even counting a retry.
        ReconnectionUI reconnectUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ReconnectionUI) as ReconnectionUI;
        if (reconnectUI!=null)
        {
            if (reconnectUI.isOpen())
            {
                return;
            }
        }


        // Counts each accepted entry; CleanReconnectionInfo resets it to zero.
        Global.g_nReconnTimes++;
        Super.ShowReconnectNetWaiting();

        // The delayed request fires only if the countdown is still pending, so a
        // CleanReconnectionInfo within those two seconds cancels it; BtnIsClick false marks it as
        // not pressed by the player.
        if (m_DPSelectedItem != null)
        {            
            UIHelper.DelayInvoke(2f, (sender, e) => {
                if (ReconnectionUI.netReconnectoinTimer != null)
                {
                    m_DPSelectedItem(null, new ReconnectionEventArgs { BtnEvent = ReconnectionUI.BTN_EVENT_ID_RECONNECT, NetFlag = NET_FLAG_IMMEDIATE_RECONNECTION, BtnIsClick = false });
                }
            });
        }

        // Only the first call arms the timer; later calls while it is pending still schedule their
        // own two-second request but do not push the dialog back. With time = 3 the request fires
        // at 2 s and the dialog opens at 5 s.
        if (netReconnectoinTimer == null)
        {
            oldCode();
            netReconnectoinTimer = UIHelper.DelayInvoke(time + 2.0f, (sender, e) =>
            {
                if (ReconnectionUI.netReconnectoinTimer != null)
                {
                    // Clearing the field first lets a later EnterReconnection arm a new countdown
                    // and makes any still-waiting two-second request skip.
                    ReconnectionUI.netReconnectoinTimer = null;                    
                    ShowRecoonectionDialog(m_DPSelectedItem);                    
                    Super.HideNetWaiting();                    
                }                
            });
        }        
    }

    /// <summary>
    /// 退出离线重连模式
    /// 当服务器返回和断开连接时就要结束
    /// </summary>
    public static void CleanReconnectionInfo()
    {
        if (netReconnectoinTimer != null)
        {
            // Stopping, disposing and dropping Tick keeps the countdown from opening the dialog;
            // nulling the field also silences pending two-second requests.
            netReconnectoinTimer.Stop();
            netReconnectoinTimer.Dispose();
            netReconnectoinTimer.Tick = null;
            netReconnectoinTimer = null;
        }
        Global.g_nReconnTimes = 0;
        isNeedReconnection = true;
        ReconnectionUI reconnectUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ReconnectionUI) as ReconnectionUI;
        if (reconnectUI!=null)
        {
            if (reconnectUI.isOpen())
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_ReconnectionUI, false, false, true, true);
            }
        }
    }

    public static void ShowRecoonectionDialog(ReconnectionEventHandler m_DPSelectedItem)
    {
        // Opening the window first lets the instance lookup below find it open.
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_ReconnectionUI,true,false,true,true);

        ReconnectionUI reconnectUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ReconnectionUI) as ReconnectionUI;

        if (reconnectUI!=null)
        {
            if (reconnectUI.isOpen())
            {                
                // Moves the open panel under the SpecialStage game object.
                U3DUtils.AddChild(GameAppRoot.m_MainGame.SpecialStage.gameObject, reconnectUI.aTmUIPanel.gameObject);
            }
        }
        if (reconnectUI!=null)
        {
            // Routes the part's button events to the given handler.
            reconnectUI.m_part.SetListener(m_DPSelectedItem);
        }       
    }
}
