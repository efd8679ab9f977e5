/*
 * Shows a reconnection prompt and reports which button the player chose. Start fills the title and
 * hint from localization and cancels auto-fight, auto-pathing and the game guide. SetListener
 * stores the callback and wires both buttons to handlerClickBtnEvent. That method closes the
 * entrance window if it is open, hides this window, leaves the real-time voice scene, re-enables
 * input and then raises the callback with a ReconnectionEventArgs. SetListener must run before any
 * click, because the stored handler is called directly.
 */
using UnityEngine;
using System;
using AldaRix;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;

public class ReconnectionPart : MonoBehaviour
{
    ReconnectionEventHandler m_ReconnectionEventHandler;

    public TMButton m_BtnReConn;

    public TMButton m_BtnBack;

    public UILabel labelTitle;

    public UILabel m_LblHint;

    public int m_nReconnTimes = 0;

    void Start()
    {
        if (labelTitle != null)
        {
            labelTitle.text = Localization.Get("STR_XITONGTISHI1541");
        }
        if (m_LblHint != null)
        {
            m_LblHint.text = Localization.Get("STR_WANGLUOLIANJIESHIBAI1542");
        }

        // 取消挂机、自动寻路和游戏引导
        Global.Data.GameScene.CancelAutoFight(0, true);
        Global.Data.GameScene.CancelAutoFindRoad(true);
        UIGlobal.CloseGameGuide();
    }

    /// <summary>
    /// 设置监听块
    /// </summary>
    public void SetListener(ReconnectionEventHandler m_ReconnectionEventHandler)
    {
        this.m_ReconnectionEventHandler = m_ReconnectionEventHandler;

        if (null != m_BtnReConn)
        {
            m_BtnReConn.MouseLeftButtonUp = (p_Btn) =>
            {
                int nFlag = -1;
                // Reconnect sends flag 1 while the global reconnect count is at most 5 and flag 2
                // after that; for example, a count of 5 gives 1 and 6 gives 2.
                if (5 >= Global.g_nReconnTimes)
                {
                    nFlag = 1;
                }
                else
                {
                    nFlag = 2;
                }
                handlerClickBtnEvent(1, nFlag);
            };
        }

        if (null != m_BtnBack)
        {
            m_BtnBack.MouseLeftButtonUp = (p_Btn) =>
            {
                // Back sends event 2 and keeps the default flag of -1.
                handlerClickBtnEvent(2);
            };
        }

        Transform parentTransform = this.transform.parent;
        // If the parent is scaled by exactly 1.39 on every axis, dividing this panel's scale by
        // 1.39 cancels that out so the panel shows at unit size.
        if (null != parentTransform && parentTransform.localScale == Vector3.one * 1.39f)
        {
            this.transform.localScale = Vector3.one / 1.39f;
        }
    }


    private void handlerClickBtnEvent(int eventId, int flag = -1)
    {
        UIEntranceLogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_UIEntrance) as UIEntranceLogic;
        if (uiLogic != null && uiLogic.isOpen())
        {
            uiLogic.Close();
        }
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_ReconnectionUI, false);
        MUVoiceManager.GetInstance().ExitRealTimeScene();
        Global.DisableInput = false;
        // The callback runs last, so it sees the window already hidden and input enabled again.
        m_ReconnectionEventHandler(this, new ReconnectionEventArgs() { BtnEvent = eventId, NetFlag = flag, BtnIsClick = true });
    }
}

public class ReconnectionEventArgs:EventArgs
{
    public ReconnectionEventArgs()
    {
    }

    public int BtnEvent { get; set; }
    public int NetFlag { get; set; }
    public bool BtnIsClick { get; set; }
}
