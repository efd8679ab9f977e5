/*
 * Runs the dungeon hub window, a full-screen tab bar in which each tab opens a separate child
 * window. CurType holds the selected tab and CurOpen holds the child window that tab opened.
 * SelectedTabDelegate sets both, dismisses the previous child and shows the new one. The Close
 * paths that reach base.Close, and AllClose, also dismiss the child, reset both fields and drop
 * the red-point handlers. Because of that reset, the next Open starts on JQFB unless SetType is
 * called first.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;


namespace AldaRix.GameEngine
{
    public class BaseFuBenUIlogic : SelroRel
    {
        #region UI方法

        /// <summary>
        /// The values double as tab indexes, because InitializeComponent indexes aTmUIPanel.tabs
        /// with (int)VIPFB and SelectedTabDelegate casts the tab index back, so the member order
        /// must match the panel's tab order.
        /// </summary>
        public enum FuBenPart_Enum
        {
            JQFB,
            RCFB,
            KLMFB,
            SLZT,
            VIPFB,
        }

        private const string Close_Button = "Close_Button";
        private const string JuQingRedPoint = "JuQingRedPoint";
        private const string RiChangRedPoint = "RiChangRedPoint";
        private const string ShiLuoRedPoint = "ShiLuoRedPoint";
        private const string VIPRedPoint = "VIPRedPoint";

        private TMButton m_Close_Button;
        private GameObject m_JuQingRedPoint;
        private GameObject m_RiChangRedPoint;
        private GameObject m_ShiLuoRedPoint;
        private GameObject m_VIPRedPoint;

        /// <summary>
        /// This is passed as the starting tab when the tab control is set up, and it goes back to
        /// JQFB on every path that calls base.Close.
        /// </summary>
        public FuBenPart_Enum CurType = FuBenPart_Enum.JQFB;

        private E_UIWindows_Type CurOpen = E_UIWindows_Type.NONE;

        public BaseFuBenUIlogic()
        {

        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_BaseFuBenUIlogic;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        public override void Open()
        {
            m_bIsFullScreenUI = true;
            // An already open window is passed through Close before base.Open and the reload.
            if (isOpen())
            {
                Close();
            }
            base.Open();
            LoadUIByPath(UIConst.UI_BASEFUBENUI_PATH);
            OpenForm();
        }

        public override void Close()
        {

            var logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTa) as ShiLuoZhiTaLogic;
            // In the first branch a copy team exists while the multiplayer child is current, so
            // that child is closed through its own instance, and then this window resets and
            // closes.
            if (Global.Data.CurrentCopyTeamData != null && CurOpen == E_UIWindows_Type.E_UIWindows_DuoRenFuBenUIlogic)
            {
                DuoRenFuBenUIlogic l = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_DuoRenFuBenUIlogic) as DuoRenFuBenUIlogic;
                if (l != null)
                {
                    if (l.isOpen())
                    {
                        l.Close();
                    }
                }
                CurType = FuBenPart_Enum.JQFB;
                CurOpen = E_UIWindows_Type.NONE;

                ResetActivityTip();
                base.Close();
            }

            else if (logic != null && logic.isOpen())
            {
                // In the second branch the tower window is open, so only the tower is dismissed
                // and the daily child is called up again, while this window stays open and keeps
                // its state.
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTa, false, false);

                var rankHolyTower = GameUIFrameLogic.GetInstance()
                    .GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Rank_HolyTower) as RankHolyTowerUIlgic;
                if (rankHolyTower != null && rankHolyTower.isOpen())
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_RiChangFuBenUIlogic, false, false);
                }
                else
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_RiChangFuBenUIlogic);
                }
            }
            else
            {
                // In the third branch the current child is dismissed unless the frame's current
                // window type equals 43, and then the window resets and closes.
                if (CurOpen != E_UIWindows_Type.NONE && 43 != GameUIFrameLogic.GetInstance().GetCurOpenWindowType())
                {
                    TMUITool.UI(CurOpen, false, false);
                }

                CurType = FuBenPart_Enum.JQFB;
                CurOpen = E_UIWindows_Type.NONE;

                ResetActivityTip();
                base.Close();
            }
        }

        /// <summary>
        /// This runs the same teardown as Close's last branch but skips both the team check and the
        /// tower check.
        /// </summary>
        public void AllClose()
        {
            if (CurOpen != E_UIWindows_Type.NONE)
            {
                TMUITool.UI(CurOpen, false, false);
            }

            CurType = FuBenPart_Enum.JQFB;
            CurOpen = E_UIWindows_Type.NONE;

            ResetActivityTip();
            base.Close();
        }

        /// <summary>
        /// Passing null drops the handlers that reference this window's red-point objects, and
        /// Map_XLSL_Related is cleared here even though InitializeComponent does not register it.
        /// </summary>
        private void ResetActivityTip()
        {
            ActivityTipManager.RegActivityTipItem((int)ActivityType.ActivityType_JQFB, null);
            ActivityTipManager.RegActivityTipItem((int)ActivityType.ActivityType_DailyFB, null);
            ActivityTipManager.RegActivityTipItem((int)ActivityType.ActivityType_Map_XLSL_Related, null);
            ActivityTipManager.RegActivityTipItem((int)ActivityType.ActivityType_FuBenVIP, null);
        }

        /// <summary>
        /// If the load fails, the window closes itself. Otherwise it binds the close button and red
        /// points, starts the tab control on CurType and registers the red-point handlers, and the
        /// VIP handler hides its point whatever e.IsActive says. The VIP tab is then grayed and its
        /// collider disabled, and that disabled state (false) is passed as the VIP tip's active
        /// flag.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (false == bSuccess)
            {
                Close();
                return;
            }

            m_Close_Button = GetTMButton(Close_Button);
            m_Close_Button.MouseLeftButtonUp = (e) =>
                {
                    Close();
                };

            m_JuQingRedPoint = GetGameObject(JuQingRedPoint);
            m_RiChangRedPoint = GetGameObject(RiChangRedPoint);
            m_ShiLuoRedPoint = GetGameObject(ShiLuoRedPoint);
            m_VIPRedPoint = GetGameObject(VIPRedPoint);

            m_ShiLuoRedPoint.SetActive(false);

            if (null != aTmUIPanel)
            {
                aTmUIPanel.InItTabStateControlForOpenUI(SelectedTabDelegate, (int)CurType);
            }

            ActivityTipManager.RegActivityTipItem((int)ActivityType.ActivityType_JQFB, (s, e) => m_JuQingRedPoint.SetActive(e.IsActive));
            ActivityTipManager.RegActivityTipItem((int)ActivityType.ActivityType_DailyFB, (s, e) => m_RiChangRedPoint.SetActive(e.IsActive));
            ActivityTipManager.RegActivityTipItem((int)ActivityType.ActivityType_FuBenVIP, (s, e) => m_VIPRedPoint.SetActive(false));

            if (null != aTmUIPanel)
            {
                aTmUIPanel.tabs[(int)FuBenPart_Enum.VIPFB].imageBtn.target.GrayScale = true;
                aTmUIPanel.tabs[(int)FuBenPart_Enum.VIPFB].imageBtn.target.Invalidate(false);
              
                aTmUIPanel.tabs[(int)FuBenPart_Enum.VIPFB].imageBtn.GetComponent<BoxCollider>().enabled = false;
                ActivityTipManager.SetActivityTipItemActive((int)ActivityType.ActivityType_FuBenVIP, aTmUIPanel.tabs[(int)FuBenPart_Enum.VIPFB].imageBtn.GetComponent<BoxCollider>().enabled);
            }
        }

        public void SetType(FuBenPart_Enum type)
        {
            CurType = type;
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
        }
        #endregion

        #region UI事件
        /// <summary>
        /// Returns false to refuse a tab whose feature is not open yet. CurType is set before that
        /// check, so a refused RCFB selection leaves CurType at RCFB while CurOpen and the shown
        /// child stay unchanged.
        /// </summary>
        bool SelectedTabDelegate(int _tab)
        {

            CurType = (FuBenPart_Enum)_tab;

            E_UIWindows_Type pT = CurOpen;
            switch ((FuBenPart_Enum)_tab)
            {
                case FuBenPart_Enum.JQFB:
                    CurOpen = E_UIWindows_Type.E_UIWindows_GeRenBoss;
                    break;
                case FuBenPart_Enum.RCFB:
                    bool riChangOpened = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.RiChangFuBen, true);
                    if (riChangOpened == false)
                    {
                        return false;
                    }
                    CurOpen = E_UIWindows_Type.E_UIWindows_RiChangFuBenUIlogic;
                    break;
                case FuBenPart_Enum.KLMFB:
                    bool duoRenOpened = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.DuoRenFuBen, true);
                    if (duoRenOpened == false)
                    {
                        return false;
                    }
                    CurOpen = E_UIWindows_Type.E_UIWindows_DuoRenFuBenUIlogic;
                    break;
                case FuBenPart_Enum.SLZT:
                    // SLZT opens the same child window as KLMFB.
                    CurOpen = E_UIWindows_Type.E_UIWindows_DuoRenFuBenUIlogic;
                    break;
                case FuBenPart_Enum.VIPFB:
                    CurOpen = E_UIWindows_Type.E_UIWindows_VIPFuBenUIlogic;
                    break;
            }

            // The previous child is dismissed even when it is the same window as the new one, so
            // reselecting a tab dismisses its child and then calls it up again.
            if (pT != E_UIWindows_Type.NONE)
            {
                TMUITool.UI(pT, false, false);
            }
            var logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTa) as ShiLuoZhiTaLogic;
            if (logic != null && logic.isOpen())
            {
                logic.Close();
            }
            TMUITool.UI(CurOpen);
            return true;
        }
        #endregion
    }
}
