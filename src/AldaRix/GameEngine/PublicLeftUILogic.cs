/*
 * Builds a left-hand tab strip with one cloned button per entry of allBtnData and wires those
 * buttons into the panel's tabs. It selects the tab matching CurOpenWindowType and opens another
 * window when a different tab is chosen. When InitializeComponent gets a successful load, it
 * caches the button template and table and then calls Show. Show builds the buttons and registers
 * red-dot handlers for the current system. Show reads allBtnData, CurOpenWindowType and
 * isUseTween, so they must be set before that point. Close resets those fields except allBtnData,
 * clears the red-dot handlers and clears the frame's reference to this logic.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

namespace AldaRix.GameEngine
{
    public class PublicLeftUILogic : SelroRel
    {
        /// <summary>
        /// Child names looked up in the loaded UI: the label inside each button, the button
        /// template and the table that parents the cloned buttons.
        /// </summary>
        private const string Button_Label = "Button_Label";
        private const string ButtonObj = "ButtonObj";
        private const string BtnTable = "BtnTable";

        /// <summary>
        /// Template button: Show hides it and clones it once per tab.
        /// </summary>
        private GameObject m_ButtonObj;
        /// <summary>
        /// Parent of the cloned buttons; Show empties it before rebuilding and repositions it
        /// afterwards.
        /// </summary>
        private UITable m_BtnTable;

        /// <summary>
        /// Set to NONE by Close; Open saves and restores it when it reopens a window that is
        /// already open.
        /// </summary>
        public TMUITool.E_System_Type systemType;
        /// <summary>
        /// Keys are E_UIWindows_Type values cast to int, and values are button label text. The
        /// order in which this dictionary enumerates decides the tab order and the tab indexes.
        /// Close does not clear it.
        /// </summary>
        public Dictionary<int, string> allBtnData = new Dictionary<int, string>();
        /// <summary>
        /// Passed to the scroll view's OnTabInitOver once the tabs are built.
        /// </summary>
        public bool isUseTween = false;
        /// <summary>
        /// Decides the initially selected tab and which system's red-dot handlers ShowHongDianTip
        /// registers. If no tab matches it, tab 0 is used.
        /// </summary>
        public E_UIWindows_Type CurOpenWindowType;
        /// <summary>
        /// Taken from the panel in InitializeComponent and may stay null; every use checks it
        /// first.
        /// </summary>
        private MyGameScrollView m_MyGameScrollView = null;
        /// <summary>
        /// Maps tab index to window type. Show rebuilds it, AllSelectedTabDelegate and RefreshBtn
        /// read it, and Close sets it to null.
        /// </summary>
        private E_UIWindows_Type[] UIWindows_Type;

        /// <summary>
        /// The same value is compared in StartCloseTween to decide whether a close request targets
        /// this window.
        /// </summary>
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_PublicLeftUI;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        public override void Open()
        {
            // Close resets systemType, CurOpenWindowType and isUseTween and nulls the frame's
            // reference to this object. Those values are saved here and restored afterwards, so a
            // reopen keeps the caller's settings.
            if (isOpen())
            {
                TMUITool.E_System_Type keepSystemType = systemType;
                E_UIWindows_Type keepWindowType = CurOpenWindowType;
                bool keepUseTween = isUseTween;
                var keepFrameRef = GameUIFrameLogic.GetInstance().m_iPublicLeftUILogic;
                Close();
                systemType = keepSystemType;
                CurOpenWindowType = keepWindowType;
                isUseTween = keepUseTween;
                GameUIFrameLogic.GetInstance().m_iPublicLeftUILogic = keepFrameRef;
            }
            base.Open();
            LoadUIByPath(UIConst.UI_PUBLICLEFT_PATH);
            OpenForm();
        }

        /// <summary>
        /// Order: fields are reset, then base.Close runs, then the tip handlers are cleared, then
        /// the frame reference is dropped. allBtnData survives for the next Open.
        /// </summary>
        public override void Close()
        {
            systemType = TMUITool.E_System_Type.NONE;
            CurOpenWindowType = E_UIWindows_Type.NONE;
            isUseTween = false;
            m_MyGameScrollView = null;
            UIWindows_Type = null;
            base.Close();
            // Runs on every close, including the failed-load path in InitializeComponent.
            ResetHongDian();
            GameUIFrameLogic.GetInstance().m_iPublicLeftUILogic = null;
        }

        /// <summary>
        /// 红点回复至初始状态
        /// </summary>
        void ResetHongDian()
        {
            // Covers every id that any case of ShowHongDianTip registers, whichever case actually
            // ran. 3501 is the only one registered with a named method, and it is removed through
            // UnRegActivityTipItem with that same method; the rest are re-registered with null.
            ActivityTipManager.RegActivityTipItem(17001, null);
            ActivityTipManager.RegActivityTipItem(21001, null);
            ActivityTipManager.RegActivityTipItem(21002, null);
            ActivityTipManager.RegActivityTipItem(21003, null);
            ActivityTipManager.RegActivityTipItem(17004, null);
            ActivityTipManager.UnRegActivityTipItem(3501,TeamActivityTipEventHandler,true);
            ActivityTipManager.RegActivityTipItem(20032, null);
            ActivityTipManager.RegActivityTipItem(20033, null);
            ActivityTipManager.RegActivityTipItem(20034, null);
            ActivityTipManager.RegActivityTipItem(3006, null);
            ActivityTipManager.RegActivityTipItem(17109, null);
        }

        /// <summary>
        /// A failed load closes the window straight away, which also resets state and tip handlers.
        /// The template and table lookups must come before Show, because Show returns early when
        /// either of them or the panel is missing.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }

            m_ButtonObj = GetGameObject(ButtonObj);
            m_BtnTable = GetTable(BtnTable);
            CloseByPublicUIDelegate = StartCloseTween;
            if (aTmUIPanel != null)
            {
                m_MyGameScrollView = aTmUIPanel.GetComponent<MyGameScrollView>();
            }
            Show();
        }

        /// <summary>
        /// Plays the scroll view's close tween only when the close request names this window or the
        /// public UI. Any other window type, or a missing scroll view, does nothing.
        /// </summary>
        private void StartCloseTween(E_UIWindows_Type m_E_UIWindows_Type)
        {
            if (m_E_UIWindows_Type == UIWinowsType() || m_E_UIWindows_Type == E_UIWindows_Type.E_UIWindows_PublicUI)
            {
                if (m_MyGameScrollView != null)
                {
                    m_MyGameScrollView.PlayCloseTween();
                }
            }
        }

        private void Show()
        {
            // Each early return happens before the old buttons are destroyed, so a missing piece
            // leaves the previous buttons in place.
            if (allBtnData == null)
            {
                return;
            }
            if (m_ButtonObj == null)
            {
                return;
            }
            if (m_BtnTable == null)
            {
                return;
            }
            if (aTmUIPanel == null)
            {
                return;
            }

            // The template stays hidden and serves only as the source for clones, which are
            // activated one by one below.
            m_ButtonObj.SetActive(false);
            // Removes buttons from an earlier Show so that rebuilding does not duplicate them.
            NGUITools.DestroyTabelChild(m_BtnTable);
            // Tab i maps to UIWindows_Type[i]. For example, if allBtnData enumerates keys 101 then
            // 205, the array is [101, 205] and button 0 shows the text stored under 101.
            UIWindows_Type = new E_UIWindows_Type[allBtnData.Keys.Count];
            Dictionary<int, string>.Enumerator data = allBtnData.GetEnumerator();
            int count = 0;
            while (data.MoveNext())
            {
                UIWindows_Type[count] = (E_UIWindows_Type)data.Current.Key;
                count++;
            }

            if (aTmUIPanel.tabs != null)
            {
                aTmUIPanel.tabs = null;
            }

            // One fresh TabButton per window type; the loop below fills in its label and button
            // when the clone provides them.
            aTmUIPanel.tabs = new TMUIModulePanel.TabButton[UIWindows_Type.Length];
            int index;
            for (index = 0; index < aTmUIPanel.tabs.Length; index++)
            {
                aTmUIPanel.tabs[index] = new TMUIModulePanel.TabButton();
            }
            List<Transform> AllBtnTrans = new List<Transform>();
            for (index = 0; index < UIWindows_Type.Length; index++)
            {
                // Each clone is named after its window type's enum name. The Find paths in
                // ShowHongDianTip and TeamActivityTipEventHandler end with these names, such as
                // BtnTable/E_UIWindows_RoleUI.
                GameObject mButtonObj = NGUITools.AddChild(m_BtnTable.gameObject, m_ButtonObj);
                if (mButtonObj != null)
                {
                    mButtonObj.name = UIWindows_Type[index].ToString();
                    UILabel label = GetLabel(Button_Label, mButtonObj);
                    if (label != null)
                    {
                        aTmUIPanel.tabs[index].label = label;
                        // The label text comes from allBtnData under the same key that produced
                        // this tab's window type.
                        label.text = allBtnData[(int)UIWindows_Type[index]];
                    }
                    TMButton button = mButtonObj.GetComponent<TMButton>();
                    if (button != null)
                    {
                        aTmUIPanel.tabs[index].imageBtn = button;
                    }
                    mButtonObj.SetActive(true);
                    // Activated first, then RefreshBtn hides the button if its feature is not
                    // opened yet. A hidden button still holds its tab index.
                    RefreshBtn(mButtonObj, UIWindows_Type[index]);
                    // Hidden buttons are included too, so the scroll view receives one transform
                    // per tab.
                    AllBtnTrans.Add(mButtonObj.transform); 
                }
            }
            // Called only after every tab entry has been filled in.
            aTmUIPanel.Awake();
            int defaultIndex = 0;
            // Picks the first tab whose type equals CurOpenWindowType. For example, if
            // UIWindows_Type[2] matches, the index is 2; if nothing matches (as with NONE), it
            // stays 0.
            for (index = 0; index < UIWindows_Type.Length; index++)
            {
                if (CurOpenWindowType == UIWindows_Type[index])
                {
                    defaultIndex = index;
                    break;
                }
            }

            // AllSelectedTabDelegate becomes the selection callback, and defaultIndex is the tab
            // selected on open.
            aTmUIPanel.InItTabStateControlForOpenUI(AllSelectedTabDelegate, defaultIndex);
            // Repositioned after every clone is added and some may have been hidden.
            m_BtnTable.Reposition();
            if (m_MyGameScrollView != null)
            {
                m_MyGameScrollView.OnTabInitOver(AllBtnTrans, isUseTween);
            }
            
            // Runs last, because the handlers find buttons by name under BtnTable and those
            // buttons must already exist.
            ShowHongDianTip();
        }

        /// <summary>
        /// 显示按钮红点提示
        /// </summary>
        private void ShowHongDianTip()
        {
            // The system is derived from CurOpenWindowType, and only that system's case registers
            // handlers; other systems register none. Each handler finds its button by path, takes
            // that button's Hongdian child and sets it active to match e.IsActive. A button that
            // is missing, for example one absent from allBtnData, is skipped. The captured
            // parentTrans is reassigned by each handler before use, so handlers do not rely on one
            // another's value.
            TMUITool.E_System_Type winSysType = TMUITool.GetSystemType(CurOpenWindowType);
            Transform parentTrans = null;
            switch (winSysType)
            {
                case TMUITool.E_System_Type.E_ChengJiu_System:
                    {
                        ActivityTipManager.RegActivityTipItem(17004, (s, e) =>
                        {
                            parentTrans = aTmUIPanel.transform.Find("LeftUI/Tabs/TMScrollView/BtnTable/E_UIWindow_ChengJiuUI");
                            if (null != parentTrans)
                            {
                                Transform parent = parentTrans.FindChild("Hongdian");
                                if (null != parent)
                                {
                                    parent.gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                    }
                    break;
                case TMUITool.E_System_Type.E_Team_System:
                    {
                        // Registered with a method rather than a lambda; ResetHongDian passes this
                        // same method to UnRegActivityTipItem.
                        ActivityTipManager.RegActivityTipItem(3501, TeamActivityTipEventHandler);
                    }
                    break;
                case TMUITool.E_System_Type.E_Friends_Syste:
                    {
                        // 20032 is cleared in ResetHongDian, like the other ids registered
                        // here.
                        ActivityTipManager.RegActivityTipItem(20032, (s, e) =>
                        {
                            parentTrans = aTmUIPanel.transform.Find("LeftUI/Tabs/TMScrollView/BtnTable/E_UIWindows_FriendUIFriends");
                            if (null != parentTrans)
                            {
                                Transform parent = parentTrans.FindChild("Hongdian");
                                if (null != parent)
                                {
                                    parent.gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                    }
                    break;
                case TMUITool.E_System_Type.E_Lianlu_System:
                    {
                        // The Lianlu system uses two ids, one per tab: 20033 for LianLuQiangHua
                        // and 20034 for LianLuZhuiJia.
                        ActivityTipManager.RegActivityTipItem(20033, (s, e) =>
                        {
                            parentTrans = aTmUIPanel.transform.Find("LeftUI/Tabs/TMScrollView/BtnTable/E_UIWindows_LianLuQiangHua");
                            if (null != parentTrans)
                            {
                                Transform parent = parentTrans.FindChild("Hongdian");
                                if (null != parent)
                                {
                                    parent.gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        ActivityTipManager.RegActivityTipItem(20034, (s, e) =>
                        {
                            parentTrans = aTmUIPanel.transform.Find("LeftUI/Tabs/TMScrollView/BtnTable/E_UIWindows_LianLuZhuiJia");
                            if (null != parentTrans)
                            {
                                Transform parent = parentTrans.FindChild("Hongdian");
                                if (null != parent)
                                {
                                    parent.gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                    }
                    break;
                case TMUITool.E_System_Type.E_FuLi_System:
                    {
                        ActivityTipManager.RegActivityTipItem(3006, (s, e) =>
                        {
                            parentTrans = aTmUIPanel.transform.Find("LeftUI/Tabs/TMScrollView/BtnTable/E_UIWindows_MeiRiHuoYue");
                            if (null != parentTrans)
                            {
                                Transform parent = parentTrans.FindChild("Hongdian");
                                if (null != parent)
                                {
                                    parent.gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                    }
                    break;
                case TMUITool.E_System_Type.E_ChiBangSystem:
                    {
                        ActivityTipManager.RegActivityTipItem(21002, (s, e) =>
                        {
                            parentTrans = aTmUIPanel.transform.Find("LeftUI/Tabs/TMScrollView/BtnTable/E_UIWindows_ChiBangUI");
                            if (null != parentTrans)
                            {
                                Transform parent = parentTrans.FindChild("Hongdian");
                                if (null != parent)
                                {
                                    parent.gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                    }
                    break;
                case TMUITool.E_System_Type.E_Role_System:
                    {
                        // The Role system uses two ids: 21001 drives the RoleUI tab and 21003
                        // drives the BeiBao tab.
                        ActivityTipManager.RegActivityTipItem(21001, (s, e) =>
                        {
                            parentTrans = aTmUIPanel.transform.Find("LeftUI/Tabs/TMScrollView/BtnTable/E_UIWindows_RoleUI");
                            if (null != parentTrans)
                            {
                                Transform parent = parentTrans.FindChild("Hongdian");
                                if (null != parent)
                                {
                                    parent.gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        ActivityTipManager.RegActivityTipItem(21003, (s, e) =>
                        {
                            parentTrans = aTmUIPanel.transform.Find("LeftUI/Tabs/TMScrollView/BtnTable/E_UIWindows_BeiBao");
                            if (null != parentTrans)
                            {
                                Transform parent = parentTrans.FindChild("Hongdian");
                                if (null != parent)
                                {
                                    parent.gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                    }
                    break;
                case TMUITool.E_System_Type.E_Trade_System:
                    {
                        ActivityTipManager.RegActivityTipItem(17001, (s, e) =>
                        {
                            parentTrans = aTmUIPanel.transform.Find("LeftUI/Tabs/TMScrollView/BtnTable/E_UIWindows_Trade_Record");
                            if (null != parentTrans)
                            {
                                Transform parent = parentTrans.FindChild("Hongdian");
                                if (null != parent)
                                {
                                    parent.gameObject.SetActive(e.IsActive);
                                }
                            }
                            
                        });
                    }
                    break;
            }
        }

        /// <summary>
        /// 队伍功能红点处理函数
        /// </summary>
        private void TeamActivityTipEventHandler(int type, ActivityTipItem args)
        {
            // Same pattern as the lambdas in ShowHongDianTip, aimed at the TeamUIAskList button.
            Transform parentTrans = aTmUIPanel.transform.Find("LeftUI/Tabs/TMScrollView/BtnTable/E_UIWindows_TeamUIAskList");
            if (null != parentTrans)
            {
                Transform parent = parentTrans.FindChild("Hongdian");
                if (null != parent)
                {
                    parent.gameObject.SetActive(args.IsActive);
                }
            }
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {            
            // Sets the depth whatever the value of bSuccess.
            WindowDepth = 3000;
        }

        /// <summary>
        /// Always returns true, whether or not a window was opened. A window opens only if the
        /// index is in range, its type differs from the frame's current window, and the public UI
        /// is open. Before opening, OpenPrevUI is cleared on whichever window is open in the
        /// target's system. For example, choosing tab 1 opens UIWindows_Type[1] unless that window
        /// is already the current one.
        /// </summary>
        private bool AllSelectedTabDelegate(int _tab)
        {
            if (_tab < UIWindows_Type.Length)
            {
                if (UIWindows_Type[_tab] != (E_UIWindows_Type)GameUIFrameLogic.GetInstance().GetCurOpenWindowType())
                {
                    if (null != GameUIFrameLogic.GetInstance().m_iPublicUILogic && GameUIFrameLogic.GetInstance().m_iPublicUILogic.bIsOpen)
                    {
                        TMUITool.E_System_Type systemType = TMUITool.GetSystemByWindowType(UIWindows_Type[_tab]);
                        SelroRel m_UIBase = TMUITool.GetOpenUIInTheSystem(systemType);
                        if (null != m_UIBase)
                        {
                            m_UIBase.OpenPrevUI = false;
                        }
                        TMUITool.UI(UIWindows_Type[_tab], true, true, true, false, null);
                    }
                }
            }
            return true;
        }

        private void RefreshBtn(GameObject mButtonObj, E_UIWindows_Type windowType)
        {
            // The button stays visible only when GongnengYugaoMgr reports the window's feature as
            // opened.
            mButtonObj.SetActive(GongnengYugaoMgr.IsGongNengOpened(windowType, false));
        }

        /// <summary>
        /// Recomputes the tab for CurOpenWindowType the same way Show does, falling back to 0, and
        /// forces that tab only when the selection differs. Button visibility is not rechecked
        /// here.
        /// </summary>
        public void RefreshBtn()
        {
            int defaultIndex = 0;
            for (int index = 0; index < UIWindows_Type.Length; index++)
            {
                if (CurOpenWindowType == UIWindows_Type[index])
                {
                    defaultIndex = index;
                    break;
                }
            }
            if (aTmUIPanel.GetSelectedTab() != defaultIndex)
            {
                aTmUIPanel.ForceActiveTab(defaultIndex);
            }
        }
    }
}
