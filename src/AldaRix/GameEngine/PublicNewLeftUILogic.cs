/*
 * Builds and runs a column of tab buttons on the left of a full-screen window group. Show reads
 * the public fields allBtnData, systemType and CurOpenWindowType, clones one button per
 * window-type key, hides buttons whose function is closed, and hands the buttons to aTmUIPanel as
 * its tabs. Tab index i ties together UIWindows_Type[i], aTmUIPanel.tabs[i] and the i-th child of
 * the button grid, and curTab records which of them shows its active sprite. Choosing a tab goes
 * through AllSelectedTabDelegate, which checks the target window, swaps the state sprites with
 * short tweens and opens that window through TMUITool. ShowHongDianTip registers tip callbacks
 * that toggle a marker on the matching button, and Close removes them through ResetHongDian and
 * resets the shared state.
 */
using System;
using System.Collections.Generic;
using AldaRix.UIEngine;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using System.Collections;
using AldaRix.GameFramework.Logic;
using Server.Data;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// 公共左侧页签按钮栏
    /// </summary>
    public class PublicNewLeftUILogic : SelroRel
    {
        #region 实现方法
        /// <summary>
        /// Reports the window type the UI frame uses for this panel; StartCloseTween also compares
        /// its argument with this value to decide whether the scroll view's close tween should
        /// play.
        /// </summary>
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_PublicLeftUI;
        }

        /// <summary>
        /// Gives this panel the normal full-screen level, so the frame treats it as part of a
        /// full-screen window group and not as a popup.
        /// </summary>
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        #endregion
        /// <summary>
        /// These names are looked up with GetSprite, GetLabel, GetTMButton, GetGrid and
        /// GetGameObject, so each must match a child object's name in the loaded layout or the
        /// lookup comes back empty.
        /// </summary>
        const String ButtonWidget = "ButtonWidget";
        const String NormalState = "NormalState";
        const String ActiveState = "ActiveState";
        const String Button_LabelNormal = "Button_LabelNormal";
        const String Button_LabelActive = "Button_LabelActive";
        const String BtnIcon = "BtnIcon";
        const String ButtonObj = "ButtonObj";
        const String LeftUI = "LeftUI";
        const String BtnTable = "BtnTable";
        /// <summary>
        /// Template button; Show hides it and clones it once per key of allBtnData into the grid.
        /// </summary>
        private GameObject m_ButtonObj;         //tab button 图片
        /// <summary>
        /// Grid that parents the cloned buttons; its child order is what the tip handlers and the
        /// tab code index with a tab number.
        /// </summary>
        private UIGrid m_BtnTable;              //tab 表格
        /// <summary>
        /// Root of the left column; its TweenPosition duration is copied into LeftUITweenTime
        /// before the buttons are built.
        /// </summary>
        private GameObject m_LeftUI;            //左侧整体 
        private List<TweenPosition> listTween = new List<TweenPosition>();
        /// <summary>
        /// Key is an E_UIWindows_Type value stored as int, value is the text written into both
        /// labels of that tab's button. Tab order follows the dictionary's key enumeration order at
        /// the moment Show copies the keys.
        /// </summary>
        public Dictionary<int, string> allBtnData = new Dictionary<int, string>();
        /// <summary>
        /// Group of windows this column serves. RefreshBtn uses it to limit buttons on cross-server
        /// maps, and AllSelectedTabDelegate treats E_FuBen_System as allowing a switch even when
        /// the top UI is closed. Close sets it back to NONE.
        /// </summary>
        public TMUITool.E_System_Type systemType = TMUITool.E_System_Type.NONE;
        public bool isUseTween = false;                                 //是否序列化动画
        /// <summary>
        /// Scroll view whose close tween StartCloseTween plays; Close sets it to null.
        /// </summary>
        private MyGameScrollView m_MyGameScrollView;                  //主动收缩的scrollView

        /// <summary>
        /// Tab-ordered copy of the keys of allBtnData, filled by Show. Every tip handler searches
        /// it for a window-type value and uses the position it finds as the child index in
        /// m_BtnTable.
        /// </summary>
        int[] UIWindows_Type = null;
        /// <summary>
        /// Delay before the first button tween starts. InitializeComponent overwrites it with the
        /// left column's tween duration, and because the field is static the value is shared by
        /// every instance.
        /// </summary>
        public static float LeftUITweenTime = 0.15f;
        public static float ButtonTweenInterval = 0.1f;
        public static float ButtonTweenDuration = 0.2f;

        /// <summary>
        /// -1 means no tab has been taken yet. AllSelectedTabDelegate stores its first argument
        /// here without opening a window; after that the value changes only on a successful switch.
        /// </summary>
        private int _curTab = -1;
        private int curTab
        {
            get
            {
                return _curTab;
            }
            set
            {
                _curTab = value;
            }
        }
        /// <summary>
        /// Window that is open when the column is built; Show and the public RefreshBtn pick the
        /// tab whose key equals it, and ShowHongDianTip derives the system whose tip handlers it
        /// registers from it.
        /// </summary>
        public E_UIWindows_Type CurOpenWindowType = E_UIWindows_Type.NONE;

        /// <summary>
        /// Reopening while already open goes through Close first, so the old tip callbacks and
        /// frame references are cleared before the layout at UI_PUBLICLEFT_NEW_PATH is loaded
        /// again.
        /// </summary>
        public override void Open()
        {
            if (isOpen())
            {
                Close();
            }
            // base.Open has to come before LoadUIByPath and OpenForm, since those work on the
            // window state that base.Open prepares.
            base.Open();
            LoadUIByPath(UIConst.UI_PUBLICLEFT_NEW_PATH);
            OpenForm();
        }
        /// <summary>
        /// Resets every field that Show and the tab logic read, so the next Open starts with no
        /// system, no current window and no scroll view.
        /// </summary>
        public override void Close()
        {
            systemType = TMUITool.E_System_Type.NONE;
            CurOpenWindowType = E_UIWindows_Type.NONE;
            isUseTween = false;
            m_MyGameScrollView = null;
            UIWindows_Type = null;
            base.Close();
            // Puts the fashion view's show type back to FashionEquip each time this column closes.
            FashionBaseUILogic.mFashionShowType = FashionShowType.FashionEquip;
            //移除红点
            ResetHongDian();

            // Both frame references are set to null, so ScrollViewMoveToEnd returns early once the
            // column is closed.
            GameUIFrameLogic.GetInstance().m_iPublicLeftUILogic = null;
            GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic = null;
        }

        /// <summary>
        /// Zeroes the delay on each button's visible state sprite (ActiveState for curTab,
        /// NormalState for the rest) and plays its tween in reverse, so every button slides back at
        /// the same moment instead of staggered as on entry.
        /// </summary>
        public void ResetDelay()
        {
            for (int i = 0; i < m_BtnTable.transform.childCount; i++)
            {
                if (curTab == i)
                {
                    // GetSprite is called twice on the same child; the first call sets the delay,
                    // the second plays the reverse on the same tween.
                    GetSprite(ActiveState, m_BtnTable.transform.GetChild(i).gameObject).GetComponent<TweenPosition>().delay = 0;
                    GetSprite(ActiveState, m_BtnTable.transform.GetChild(i).gameObject).GetComponent<TweenPosition>().PlayReverse();
                }
                else
                {
                    GetSprite(NormalState, m_BtnTable.transform.GetChild(i).gameObject).GetComponent<TweenPosition>().delay = 0;
                    GetSprite(NormalState, m_BtnTable.transform.GetChild(i).gameObject).GetComponent<TweenPosition>().PlayReverse();
                }
            }
        }

        /// <summary>
        /// 移除红点
        /// </summary>
        private void ResetHongDian()
        {
            // Handlers that are named methods are removed with UnRegActivityTipItem by passing the
            // same method back. The lambdas from ShowHongDianTip were never stored, so for those
            // tip types null is registered in their place. Any tip type added to ShowHongDianTip
            // needs a matching line here.
            ActivityTipManager.UnRegActivityTipItem(ActivityTipTypes.FujiangTip, RiChangActivityEventHandler);
            // The list covers the tip types of every system case in ShowHongDianTip, not only the
            // case that CurOpenWindowType selected on this open.
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.LuckSignTip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.XiaoYaoWineTip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.FriendWhom, null);

            // FriendSomeOneApplyToMe was registered with FriendApplyActivityTipHandler, so the
            // same method reference is passed here to unregister it.
            ActivityTipManager.UnRegActivityTipItem(ActivityTipTypes.FriendSomeOneApplyToMe, FriendApplyActivityTipHandler);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.TradeMessage, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Exchange_tip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ClientConfig_SpriteTip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Set_Boss, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ForgingActive, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.WingEffectTip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.WingSystem, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.WingXiLianBieHuaTip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.RoleDirectJianFu, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.HeChengKaiGUan, null);

            ActivityTipManager.UnRegActivityTipItem(ActivityTipTypes.UnionApplayToMySelf, TeamActivityTipEventHandler);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ZhuiJia_TuTeng, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Equip_Breakthrough, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Equip_Smith, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.BatchDecomposeTip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Equip_Strengthen, null);
            ActivityTipManager.UnRegActivityTipItem(ActivityTipTypes.ZhuiJia_TuTengUp, ZhuiJiaHandle);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ZhanMeng_ShenHe, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ZhanMeng_ZhanMengMinPai, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ZhanMeng_JiNu, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ZhanMeng_YangChengLuTiJIn, null);

            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Achievements_task, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Achievements_logintitle, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Achievements_achi, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Achievements_dayachi, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Achievements_weekachi, null);

            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Equip_UpQuality, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ChiBangShengJi, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Rank_Goal, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.InvestTip, null);
            //坐骑红点
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.MountBaseUpTip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.MountSkinTip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.MonsterPortion, null);

            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.WingsSoulHongDian, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.wingupgrade, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.RoleWingHunyin, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.WingHunYinTip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.WingsKaiFuTip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.WingEquipLvlUpTip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.MysticShop_31, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ZumaPerformanceTip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.LanguageChange, null);

            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.VipUpLevelTip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.WingUpTip, null);
            //神格hongdian
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.GodHead_UpLv, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.HuangGuConfig_ZhuanShuDaoGu, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.GodHead_UpStage, null);
            //星座守护相关
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ConstellationGuardCanDuiHuan, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ConstellationGuard, null);

            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.MarryTip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.KillerFubenTip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.YSGuardEquip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ElementSpriteHunyinEquip, null);
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.MountBaseAwakenTip, null);
        }

        /// <summary>
        /// On load failure the panel closes at once. Otherwise it looks up the template, grid and
        /// left column, sets curTab to -1, installs StartCloseTween as the close delegate, and
        /// copies the column's tween duration into LeftUITweenTime before Show, so the first button
        /// tween waits for the column slide to finish. BottomBg then gets height Screen.height -
        /// Screen.width * 0.5622189, rounded up; for a 1280x800 screen that is 800 - 719.64 =
        /// 80.36, giving 81.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }

            m_ButtonObj = GetGameObject(ButtonObj);
            m_BtnTable = GetGrid(BtnTable);
            m_LeftUI = GetGameObject(LeftUI);
            curTab = -1;
            CloseByPublicUIDelegate = StartCloseTween;
            TweenPosition tween = m_LeftUI.GetComponent<TweenPosition>();
            LeftUITweenTime = tween.duration;
            Show();

            float tmpHeight = Screen.height - Screen.width * 0.5622189f;
            GetSprite("BottomBg").height = Mathf.CeilToInt(tmpHeight);
        }
        //自己动画控制
        private void StartCloseTween(E_UIWindows_Type m_E_UIWindows_Type)
        {
            // Sets the start point of both state sprites on every button to (-160, 0, 0), so a
            // later reverse play of these tweens ends there instead of at the layout's own start
            // point.
            for (int i = 0; i < m_BtnTable.transform.childCount; i++)
            {
                TweenPosition ten = GetSprite(ActiveState, m_BtnTable.transform.GetChild(i).gameObject).GetComponent<TweenPosition>();
                ten.from = new Vector3(-160, 0, 0);
                ten = GetSprite(NormalState, m_BtnTable.transform.GetChild(i).gameObject).GetComponent<TweenPosition>();
                ten.from = new Vector3(-160, 0, 0);
            }

            // The scroll view close tween plays only when the closing window is this column or the
            // public top UI, and only if a scroll view has been assigned.
            if (m_E_UIWindows_Type == UIWinowsType() || m_E_UIWindows_Type == E_UIWindows_Type.E_UIWindows_PublicUI)
            {
                if (this.m_MyGameScrollView != null)
                {
                    this.m_MyGameScrollView.PlayCloseTween();
                }
            }
        }
        /// <summary>
        /// Needs allBtnData, the template, the grid and aTmUIPanel; if any is missing it returns
        /// before touching the grid, so the previous buttons and tabs stay as they were.
        /// </summary>
        private void Show()
        {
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

            // Hides the template so only the clones are shown, then empties the grid so repeated
            // Show calls do not stack buttons.
            m_ButtonObj.SetActive(false);
            m_BtnTable.Clear();

            // Snapshot of the keys in enumeration order. From here on, position i in this array is
            // the tab number passed to AllSelectedTabDelegate and the child index the tip handlers
            // use.
            UIWindows_Type = new int[allBtnData.Keys.Count];
            allBtnData.Keys.CopyTo(UIWindows_Type, 0);

            if (aTmUIPanel.tabs != null)
            {
                aTmUIPanel.tabs = null;
            }
            // One TabButton per key, created before the loop so tabs[i].imageBtn can be filled as
            // each clone is made.
            aTmUIPanel.tabs = new TMUIModulePanel.TabButton[UIWindows_Type.Length];
            for (int i = 0; i < aTmUIPanel.tabs.Length; i++)
            {
                aTmUIPanel.tabs[i] = new TMUIModulePanel.TabButton();
            }

            List<Transform> btnTransform = new List<Transform>();
            // Counts only buttons that RefreshBtn leaves active, so hidden buttons do not push
            // back the tween delays of later buttons.
            int index = 0;
            for (int i = 0; i < UIWindows_Type.Length; i++)
            {
                // Clones the template under the grid. The clone and its ButtonWidget child are
                // both renamed to the enum name, which is the name every tip handler and
                // SetRedPointParent later pass to GetTMButton.
                GameObject mButtonObj = NGUITools.AddChild(m_BtnTable.gameObject, m_ButtonObj);
                if (mButtonObj != null)
                {
                    mButtonObj.name = ((E_UIWindows_Type)UIWindows_Type[i]).ToString();
                    TweenPosition tween = GetSprite(NormalState, mButtonObj).GetComponent<TweenPosition>();
                    tween.duration = ButtonTweenDuration;
                    // Staggers the entry tweens. With LeftUITweenTime 0.15 and interval 0.1, the
                    // first visible button starts at 0.15 s, the second at 0.25 s and the third at
                    // 0.35 s. A hidden button gets the delay the next visible one will also get,
                    // because index is not advanced for it.
                    tween.delay = LeftUITweenTime + ButtonTweenInterval * index;
                        tween = GetSprite(ActiveState, mButtonObj).GetComponent<TweenPosition>();
                    tween.duration = ButtonTweenDuration;
                    tween.delay = LeftUITweenTime + ButtonTweenInterval * index;
                        // Both labels get the same text from allBtnData, so the button reads the
                        // same in its normal and active state.
                        UILabel tmpLabel = GetLabel(Button_LabelNormal, mButtonObj);
                        if (tmpLabel != null)
                        {
                            this.GetLabel(Button_LabelNormal, mButtonObj).text = allBtnData[UIWindows_Type[i]];
                        }

                        // tmpLabel is reused here and from now on refers to the active-state
                        // label; that is the label moved in the no-icon branch below.
                        tmpLabel = GetLabel(Button_LabelActive, mButtonObj);
                        if (tmpLabel)
                        {
                            this.GetLabel(Button_LabelActive, mButtonObj).text = allBtnData[UIWindows_Type[i]];
                        }

                        UISprite btnIcon = this.GetSprite(BtnIcon, mButtonObj);
                        if (btnIcon != null)
                        {
                            // The icon is only enabled or disabled from whether TMUITool has an
                            // icon name for this window; the name itself is not assigned to the
                            // sprite here.
                            string btnIconName = TMUITool.GetBtnIconName((E_UIWindows_Type)UIWindows_Type[i]);
                            if (!String.IsNullOrEmpty(btnIconName))
                            {
                                btnIcon.enabled = true;
                            }
                            else
                            {
                                // With no icon name the icon is hidden and the active label shifts
                                // to x = -8 to take the freed space.
                                btnIcon.enabled = false;
                                if (tmpLabel != null)
                                {
                                    tmpLabel.transform.localPosition = new Vector3(-8, 0, 0);
                                }
                            }
                        }
                        // The ButtonWidget becomes the panel's image button for tab i; if it is
                        // not found, tabs[i].imageBtn stays null.
                        TMButton imageButton = GetTMButton(ButtonWidget, mButtonObj);
                        if (imageButton != null)
                        {
                            imageButton.gameObject.name = ((E_UIWindows_Type)UIWindows_Type[i]).ToString();
                            aTmUIPanel.tabs[i].imageBtn = imageButton;
                        }
                        // The clone is switched on and RefreshBtn then decides its final
                        // visibility, so the clone's active flag ends up as whatever RefreshBtn
                        // returns.
                        mButtonObj.SetActive(true);
                        bool isAdd = RefreshBtn(mButtonObj, ((E_UIWindows_Type)UIWindows_Type[i]));
                        if (isAdd) { index++; }
                        btnTransform.Add(mButtonObj.transform);
                    }
            }

            // Row height is chosen before aTmUIPanel.Awake, which runs only after every tabs entry
            // has been filled.
            this.RefreshBtnHeight();
            aTmUIPanel.Awake();
            // Picks the tab whose key equals CurOpenWindowType. For keys [12, 8, 589] and
            // CurOpenWindowType 8 the tab is 1; if no key matches, tab stays 0.
            int tab = 0;
            for (int i = 0; i < UIWindows_Type.Length; i++)
            {
                if ((int)CurOpenWindowType == UIWindows_Type[i])
                {
                    tab = i;
                    break;
                }
            }
            // Selection callbacks from the panel go to AllSelectedTabDelegate. The tip markers are
            // placed under the right state sprite and their handlers registered only after the tab
            // setup is done.
            aTmUIPanel.InItTabStateControlForOpenUI(AllSelectedTabDelegate, tab);
            InitHongDian();
            ShowHongDianTip();
        }

        /// <summary>
        /// Counts tabs whose ButtonWidget has its own active flag set. More than six gives a cell
        /// height of 90, otherwise 110; seven such tabs give 90, six give 110. Reposition then lays
        /// out the grid with that height.
        /// </summary>
        private void RefreshBtnHeight()
        {
            int count = 0;
            for (int i = 0; i < this.aTmUIPanel.tabs.Length; i++)
            {
                if (this.aTmUIPanel.tabs[i].imageBtn.gameObject.activeSelf)
                {
                    count++;
                }
            }
            if (count > 6)
            {
                m_BtnTable.cellHeight = 90;
            }
            else
            {
                m_BtnTable.cellHeight = 110;
            }
            m_BtnTable.Reposition();
        }

        private void ShowHongDianTip()
        {
            // The system comes from CurOpenWindowType, not from the systemType field, so the
            // handlers registered match the window that was open when the column was built.
            TMUITool.E_System_Type curType = TMUITool.GetSystemType(CurOpenWindowType);

            // Each case registers callbacks for that system's tip types. A callback finds the
            // literal window-type value in UIWindows_Type, checks that the grid has that many
            // children, fetches the button by its enum name and toggles the button's first child.
            // A system with no case here registers nothing.
            switch (curType)
            {
                case TMUITool.E_System_Type.E_JingLing://精灵
                    {
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ClientConfig_SpriteTip, (type, e) =>
                        {
                            // Example: with UIWindows_Type = [154, 159, 428], IndexOf returns 1
                            // and the marker on grid child 1 follows e.IsActive. If 159 is absent,
                            // IndexOf gives a negative value and the callback does nothing.
                            int index = AS3Ext.IndexOf(UIWindows_Type, 159);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Set_Boss, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 154);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.MonsterPortion, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 428);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        break;
                    }

                case TMUITool.E_System_Type.E_Trade_System://交易
                    {
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.TradeMessage, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 75);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Exchange_tip, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 401);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        break;
                    }

                case TMUITool.E_System_Type.E_Role_System://角色锻炼
                    {
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ForgingActive, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 12);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.WingEffectTip, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 208);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.RoleDirectJianFu, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 218);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Rank_Goal, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 49);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.InvestTip, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 316);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        break;
                    }

                case TMUITool.E_System_Type.E_ChiBangSystem://翅膀
                    {
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.WingSystem, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 8);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.WingXiLianBieHuaTip, (type, e) =>
                        {
                            // Only when both Global.Data and roleData exist is bAbleRoll tied to
                            // IsForbidFun(51); otherwise it stays true and the marker follows
                            // e.IsActive alone.
                            bool bAbleRoll = true;
                            bool bLock = false;
                            if (Global.Data != null && Global.Data.roleData != null)
                            {
                                bLock = Global.IsForbidFun(51, false);
                                bAbleRoll = bLock ? false : true;
                            }

                            int index = AS3Ext.IndexOf(UIWindows_Type, 443);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    // The marker shows only if the function is not forbidden and
                                    // the tip is active; a forbidden function hides it even while
                                    // the tip is active.
                                    button.transform.GetChild(0).gameObject.SetActive(bAbleRoll && e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.WingUpTip, (type, e) =>
                        {
                            bool bAbleRoll = true;
                            bool bLock = false;
                            if (Global.Data != null && Global.Data.roleData != null)
                            {
                                bLock = Global.IsForbidFun(363, false);
                                bAbleRoll = bLock ? false : true;
                            }

                            int index = AS3Ext.IndexOf(UIWindows_Type, 589);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(bAbleRoll && e.IsActive);
                                }
                            }
                        });
                        break;
                    }
                case TMUITool.E_System_Type.E_Fashion_System://时装
                    {
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.wingupgrade, (type, e) =>
                        {
                            bool bAbleRoll = true;
                            bool bLock = false;
                            if (Global.Data != null && Global.Data.roleData != null)
                            {
                                bLock = Global.IsForbidFun(364, false);
                                bAbleRoll = bLock ? false : true;
                            }

                            int index = AS3Ext.IndexOf(UIWindows_Type, 590);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(bAbleRoll && e.IsActive);
                                }
                            }
                        });

                        break;
                    }

                case TMUITool.E_System_Type.E_HunYin_System://魂印
                    {
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.WingHunYinTip, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 717);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.MarryTip, (type, e) =>
                        {
                            bool tmpShowTip = true;
                            // The marker is suppressed when the function is forbidden or the
                            // Marriage function has not opened yet, whatever the tip state says.
                            if (Global.IsForbidFun(84, false) || !GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Marriage, false, false))
                            {
                                tmpShowTip = false;
                            }
                            int index = AS3Ext.IndexOf(UIWindows_Type, 755);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(tmpShowTip && e.IsActive);
                                }
                            }
                        });
                        break;

                    }
                case TMUITool.E_System_Type.E_Mount_System://坐骑
                    {
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.MountBaseUpTip, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 339);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.MountSkinTip, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 340);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.MountBaseAwakenTip, (type, e) =>
                        {
                            bool tmpShowTip = true;
                            //先判断功能屏蔽
                            if (Global.IsForbidFun(385, false) || !GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MountAwark, false, false))
                            {
                                tmpShowTip = false;
                            }
                            int index = AS3Ext.IndexOf(UIWindows_Type, 773);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(tmpShowTip && e.IsActive);
                                }
                            }
                        });
                        // After the mount callbacks are registered, the three mount tip states are
                        // set from the current checks: base tip from base tip or level-up check,
                        // skin tip from the skin check, awaken tip from the soul check or its
                        // level-up check.
                        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.MountBaseUpTip, NewMountUILogic.CheckMountBaseHongDian()||NewMountUILogic.IsCanLevelUp());
                        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.MountSkinTip, NewMountSkinLogic.CheckMountSkinHongDian());
                        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.MountBaseAwakenTip, NewMountAwakenUILogic.CheckSoulHongDian() || NewMountAwakenUILogic.IsCanLevelUp());

                        break;
                    }
                case TMUITool.E_System_Type.E_HeCheng_System: //合成
                    {
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.BatchDecomposeTip, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 51);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Equip_Breakthrough, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 221);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Equip_Smith, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 222);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Equip_Strengthen, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 52);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        break;
                    }

                case TMUITool.E_System_Type.E_ChengJiu_System://成就
                    {
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Achievements_task, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 277);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Achievements_achi, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 279);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Achievements_dayachi, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 280);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Achievements_weekachi, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 281);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Achievements_logintitle, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 278);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        break;
                    }

                case TMUITool.E_System_Type.E_Team_System://组队
                    {
                        // Team and friend-apply tips use named methods, which lets ResetHongDian
                        // unregister them by passing the same method back.
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.UnionApplayToMySelf, TeamActivityTipEventHandler);
                        break;
                    }

                case TMUITool.E_System_Type.E_Friends_Syste://好友
                    {
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.FriendSomeOneApplyToMe, FriendApplyActivityTipHandler);
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.FriendWhom, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 129);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        break;
                    }

                case TMUITool.E_System_Type.E_Lianlu_System://炼炉
                    {
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ZhuiJia_TuTeng, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 36);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ZhuiJia_TuTengUp, ZhuiJiaHandle);
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ChiBangShengJi, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 500);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Equip_UpQuality, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 220);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        break;
                    }

                case TMUITool.E_System_Type.E_FightTeam_System://战队
                    {
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ZhanMeng_ShenHe, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 110);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ZhanMeng_ZhanMengMinPai, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 109);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ZhanMeng_JiNu, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 113);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });

                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ZhanMeng_YangChengLuTiJIn, (type, e) =>
                        {
                            //小于指定等级不检测
                            bool tmpShowTip = true;
                            // The minimum level is read for open level 11 on each call. The marker
                            // needs the function not forbidden and ZhanMengLevel at least that
                            // level; with a minimum of 5 a level of 3 gives false, a level of 5
                            // gives true. Without role data tmpShowTip stays true.
                            int tmpMinLv = ZhanMengJiBieVO.GetOpenLevel(11);
                            if (Global.Data != null && Global.Data.roleData != null)
                            {
                                bool tmpStatus = Global.IsForbidFun(183, false);
                                tmpShowTip = !tmpStatus && !(Global.Data.roleData.ZhanMengLevel < tmpMinLv);
                            }
                            int index = AS3Ext.IndexOf(UIWindows_Type, 411);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(tmpShowTip && e.IsActive);
                                }
                            }
                        });
                        break;
                    }

                case TMUITool.E_System_Type.E_Activity_System://活动
                    {
                        // The daily activity tip uses RiChangActivityEventHandler, a named method,
                        // so Close can remove it by reference.
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.FujiangTip, RiChangActivityEventHandler);
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.LuckSignTip, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 189);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.XiaoYaoWineTip, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 349);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        break;
                    }

                case TMUITool.E_System_Type.E_FuBen_System://副本
                    {
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.KillerFubenTip, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 76);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        break;
                    }

                case TMUITool.E_System_Type.E_ShiPin_System://饰品
                    {
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.VipUpLevelTip, (type, e) =>
                        {
                            int index = AS3Ext.IndexOf(UIWindows_Type, 550);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                                }
                            }
                        });
                        break;
                    }
                case TMUITool.E_System_Type.E_GodHead_System://神格
                    {
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.GodHead_UpLv, (type, e) =>
                        {
                            bool show = true;
                            if (Global.IsForbidFun(367, false) || !GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GodHead, false, false))
                            {
                                show = false;
                            }
                            int index = AS3Ext.IndexOf(UIWindows_Type, 705);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(show && e.IsActive);
                                }
                            }
                        });
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.GodHead_UpStage, (type, e) =>
                        {
                            bool show = true;
                            if (Global.IsForbidFun(367, false) || !GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GodHead, false, false))
                            {
                                show = false;
                            }
                            int index = AS3Ext.IndexOf(UIWindows_Type, 707);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(show && e.IsActive);
                                }
                            }
                        });
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.HuangGuConfig_ZhuanShuDaoGu, (type, e) =>
                        {
                            bool show = true;
                            if (Global.IsForbidFun(367, false) || !GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GodHead, false, false))
                            {
                                show = false;
                            }
                            int index = AS3Ext.IndexOf(UIWindows_Type, 701);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(show && e.IsActive);
                                }
                            }
                        });
                        break;
                    }
                case TMUITool.E_System_Type.E_XinZuoShouHu_System://星座守护
                    {
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ConstellationGuard, (type, e) =>
                        {
                            bool show = true;
                            if (Global.IsForbidFun(378, false) || !GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ConstellationGuard, false, false))
                            {
                                show = false;
                            }
                            int index = AS3Ext.IndexOf(UIWindows_Type, 726);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(show && e.IsActive);
                                }
                            }
                        });
                        break;
                    }
                case TMUITool.E_System_Type.E_YuanSu_System://元素系統
                    {
                        // Apart from the function gate, this callback ignores e and shows the
                        // marker if any of the four element tips (guard equip, stone equip, guard
                        // level-up, stone level-up) is active, so one button covers all four.
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.YSGuardEquip, (type, e) =>
                        {
                            bool show = true;
                            if (Global.IsForbidFun(388, false) || !GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.YSSystem, false, false))
                            {
                                show = false;
                            }
                            int index = AS3Ext.IndexOf(UIWindows_Type, 745);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    bool guard = ActivityTipManager.IsActive(ActivityTipTypes.YSGuardEquip);
                                    bool stone = ActivityTipManager.IsActive(ActivityTipTypes.YSStoneEquip);
                                    bool guardlvl = ActivityTipManager.IsActive(ActivityTipTypes.YSGuardLevelUp);
                                    bool stonelvl = ActivityTipManager.IsActive(ActivityTipTypes.YSStoneLevelUp);
                                    button.transform.GetChild(0).gameObject.SetActive(show && (guard || stone || guardlvl || stonelvl));
                                }
                            }
                        });
                        //元素精灵
                        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ElementSpriteHunyinEquip, (type, e) =>
                        {
                            bool show = true;
                            if (Global.IsForbidFun(384, false) || !GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ElementSprite, false, false))
                            {
                                show = false;
                            }
                            int index = AS3Ext.IndexOf(UIWindows_Type, 770);
                            if (index >= 0 && m_BtnTable.transform.childCount > index)
                            {
                                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                                if (button != null)
                                {
                                    button.transform.GetChild(0).gameObject.SetActive(show && e.IsActive);
                                }
                            }
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// 每日活动
        /// </summary>
        /// <param name="type"></param>
        /// <param name="e"></param>
        private void RiChangActivityEventHandler(int type, ActivityTipItem e)
        {
            // Same lookup as the inline callbacks, for the tab keyed 55; kept as a named method so
            // ResetHongDian can unregister it.
            int index = AS3Ext.IndexOf(UIWindows_Type, 55);
            if (index >= 0 && m_BtnTable.transform.childCount > index)
            {
                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                if (button != null)
                {
                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                }
            }
        }

        private void ZhuiJiaHandle(int type, ActivityTipItem args)
        {
            // Marker handler for the tab keyed 37, registered for ZhuiJia_TuTengUp in the Lianlu
            // case and removed by reference in ResetHongDian.
            int index = AS3Ext.IndexOf(UIWindows_Type, 37);
            if (index >= 0 && m_BtnTable.transform.childCount > index)
            {
                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                if (button != null)
                {
                    button.transform.GetChild(0).gameObject.SetActive(args.IsActive);
                }
            }
        }

        private void TeamActivityTipEventHandler(int type, ActivityTipItem args)
        {
        }
        //进入时播放动画
        protected override void OnUILoadFinish(bool bSuccess)
        {
            // Sets a window depth of 3000, then plays forward the visible state sprite of each
            // button: ActiveState for curTab, NormalState for the others. The delays Show set make
            // this a staggered entrance.
            WindowDepth = 3000;
            for (int i = 0; i < m_BtnTable.transform.childCount; i++)
            {
                if (curTab == i)
                {
                    GetSprite(ActiveState, m_BtnTable.transform.GetChild(i).gameObject).GetComponent<TweenPosition>().PlayForward();
                }
                else
                {
                    GetSprite(NormalState, m_BtnTable.transform.GetChild(i).gameObject).GetComponent<TweenPosition>().PlayForward();
                }
            }
        }
        IEnumerator PlayAnimation()
        {
            yield return 2;
            for (int i = 0; i < m_BtnTable.transform.childCount; i++)
            {
                if (curTab == i)
                {
                    GetSprite(ActiveState, m_BtnTable.transform.GetChild(i).gameObject).GetComponent<TweenPosition>().PlayForward();
                }
                else
                {
                    GetSprite(NormalState, m_BtnTable.transform.GetChild(i).gameObject).GetComponent<TweenPosition>().PlayForward();
                }
            }
        }
        #region 红点
        /// <summary>
        /// Moves a tab's ButtonWidget under the state sprite that is showing, so the widget and its
        /// marker travel with that sprite's tween: x = 9 under ActiveState, x = -15 under
        /// NormalState. A negative tab returns at once.
        /// </summary>
        private void SetRedPointParent(int tab, bool isActivate = false)
        {
            if (tab < 0) { return; }
            GameObject go = m_BtnTable.transform.GetChild(tab).gameObject;
            UISprite normalTabBg = GetSprite(NormalState, go);
            UISprite activateTabBg = GetSprite(ActiveState, go);
            TMButton HongDian = null;
            // The widget is looked up only when UIWindows_Type is filled and the key is positive;
            // otherwise nothing is moved.
            if (UIWindows_Type != null && UIWindows_Type[tab] > 0)
            {
                HongDian = GetTMButton(((E_UIWindows_Type)UIWindows_Type[tab]).ToString(), go);
            }

            GameObject HongDianButton = null;
            if (HongDian != null)
            {
                HongDianButton = HongDian.gameObject;
            }

            if (HongDianButton != null)
            {
                if (isActivate)
                {
                    HongDianButton.transform.parent = activateTabBg.transform;
                    HongDianButton.transform.localPosition = new Vector3(9, 0, 0);
                }
                else
                {
                    HongDianButton.transform.parent = normalTabBg.transform;
                    HongDianButton.transform.localPosition = new Vector3(-15, 0, 0);
                }
            }
        }
        /// <summary>
        /// Places every button's widget under its current state sprite: the active one for curTab,
        /// the normal one for all others.
        /// </summary>
        private void InitHongDian()
        {
            for (int i = 0; i < m_BtnTable.transform.childCount; i++)
            {
                if (curTab == i)
                {
                    SetRedPointParent(i, true);
                }
                else
                {
                    SetRedPointParent(i, false);
                }
            }
        }
        #endregion
        /// <summary>
        /// Panel callback for a tab choice. The first call after a build (curTab -1) only records
        /// the tab and places the widgets; since curTab then equals _tab, no window is opened and
        /// no tween plays. Later calls open the chosen window if checks pass. Returns false on each
        /// refusal path, otherwise true.
        /// </summary>
        private bool AllSelectedTabDelegate(int _tab)
        {
            if (curTab == -1)
            {
                curTab = _tab;
                for (int i = 0; i < m_BtnTable.transform.childCount; i++)
                {
                    if (curTab == i)
                    {
                        SetRedPointParent(i, true);
                    }
                    else
                    {
                        SetRedPointParent(i, false);
                    }
                }
            }
            //打开对应页签时如果有缘分红点，就移除红点
            if (_tab < UIWindows_Type.Length
                && UIWindows_Type[_tab] == 717
                && ActivityTipManager.IsActive(ActivityTipTypes.YuanFenTip))
            {
                // Opening the tab keyed 717 while YuanFenTip is active clears that tip and stores
                // 2 under a per-role key made from RoleID plus "QiuHunHongDian" in PlayerPrefs.
                ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.YuanFenTip, false);
                PlayerPrefs.SetInt(Global.Data.roleData.RoleID + "QiuHunHongDian", 2);
            }
            // Choosing the tab that is already current skips everything below and returns true, so
            // the same window is not opened twice.
            if (_tab < UIWindows_Type.Length && this.curTab != _tab)//此处判断是为了避免重复打开同一窗口
            {
                // A window type with no UI instance in the frame is refused with the not-yet-open
                // hint, and curTab stays unchanged.
                if (GameUIFrameLogic.GetInstance().GetUIInstanceByType((E_UIWindows_Type)UIWindows_Type[_tab]) == null)
                {
                    Super.HintMainText(Localization.Get("STR_ZANWEIKAIFANG4882"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return false;
                }
                
                // A function that TMUITool reports as closed is refused without a hint.
                if (!TMUITool.PublicNewLeftFuctionIsOpen((E_UIWindows_Type)UIWindows_Type[_tab]))
                {
                    return false;
                }
                TMUITool.E_System_Type tmpType = TMUITool.GetSystemByWindowType((E_UIWindows_Type)UIWindows_Type[_tab]);
                // The switch goes ahead only when the public top UI is open, or when this column
                // serves E_FuBen_System; otherwise the call returns true without changing curTab
                // or opening anything.
                if (GameUIFrameLogic.GetInstance() != null && GameUIFrameLogic.GetInstance().m_iPublicTopUILogic != null && GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.bIsOpen
                    || systemType == TMUITool.E_System_Type.E_FuBen_System)
                {
                    // The window currently open in the target's system gets OpenPrevUI set to
                    // false before the switch; if none is open, the switch is refused with the
                    // hint.
                    SelroRel tmpUI = TMUITool.GetOpenUIInTheSystem(tmpType);
                    if (tmpUI != null)
                    {
                        tmpUI.OpenPrevUI = false;
                    }
                    else
                    {
                        Super.HintMainText(Localization.Get("STR_ZANWEIKAIFANG4882"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return false;
                    }
                    if (curTab != -1)
                    {

                        GameObject normalGo = m_BtnTable.transform.GetChild(curTab).gameObject;
                        // The old tab's active sprite is hidden, its normal sprite is shown and
                        // replayed from x = 40 to 15 with no delay, and its widget moves back
                        // under the normal sprite.
                        TweenPosition normalgoTween = GetSprite(ActiveState, normalGo).GetComponent<TweenPosition>();
                        normalgoTween.gameObject.SetActive(false);
                        normalgoTween = GetSprite(NormalState, normalGo).GetComponent<TweenPosition>();
                        normalgoTween.from = new Vector3(40, 0, 0);
                        normalgoTween.to = new Vector3(15, 0, 0);
                        normalgoTween.gameObject.SetActive(true);
                        normalgoTween.delay = 0;
                        normalgoTween.ResetToBeginning();
                        normalgoTween.PlayForward();
                        SetRedPointParent(curTab, false);

                        GameObject activeGo = m_BtnTable.transform.GetChild(_tab).gameObject;
                        // The new tab's active sprite replays from x = 15 to 30 with no delay and
                        // its normal sprite is hidden, so exactly one sprite per button is visible
                        // afterwards.
                        TweenPosition activegoTween = GetSprite(ActiveState, activeGo).GetComponent<TweenPosition>();
                        activegoTween.from = new Vector3(15, 0, 0);
                        activegoTween.to = new Vector3(30, 0, 0);
                        activegoTween.gameObject.SetActive(true);
                        activegoTween.delay = 0;
                        activegoTween.ResetToBeginning();
                        activegoTween.PlayForward();

                        activegoTween = GetSprite(NormalState, activeGo).GetComponent<TweenPosition>();
                        activegoTween.gameObject.SetActive(false);
                    }
                    // curTab is updated before the window is opened and before the widget is moved
                    // under the active sprite, so both use the new tab.
                    this.curTab = _tab;

                    // The window is opened only when the chosen tab's key differs from
                    // CurOpenWindowType, so choosing the tab for the window the column was built
                    // with does not reopen it.
                    if ((int)CurOpenWindowType != UIWindows_Type[_tab])
                    {
                        //这个地方特殊处理，在关闭的时候防止再次打开顶部UI
                        if (GameUIFrameLogic.GetInstance() != null && GameUIFrameLogic.GetInstance().GetCurOpenWindow() != null)
                        {
                            // The open window's OnClose is set to null before the new window is
                            // requested, so closing it during the switch does not run its close
                            // callback and reopen the top UI.
                            GameUIFrameLogic.GetInstance().GetCurOpenWindow().OnClose = null;
                        }
                        TMUITool.UI((E_UIWindows_Type)UIWindows_Type[_tab], true, true, true, false, null);
                    }
                    SetRedPointParent(curTab, true);
                }
            }
            return true;
        }

        /// <summary>
        /// Starts from whether the function has opened, then in a cross-server map narrows the
        /// buttons for some systems: Activity keeps only the cross-server activity, Friends keeps
        /// only the friend list. Rank keeps the two cross-server ranks there and hides the
        /// cross-server arena rank elsewhere. These branches replace the function-open result
        /// instead of combining with it.
        /// </summary>
        private bool RefreshBtn(GameObject mButtonObj, E_UIWindows_Type windowType)
        {
            bool isActive = GongnengYugaoMgr.IsGongNengOpened(windowType, false);
            mButtonObj.SetActive(isActive);
            if (systemType == TMUITool.E_System_Type.E_Activity_System)
            {
                if (Global.isKuaFuMap(-1, true))
                {
                    isActive = windowType == E_UIWindows_Type.E_UIWindows_KuaFuActivity;
                    mButtonObj.SetActive(isActive);
                }
            }
            else if (systemType == TMUITool.E_System_Type.E_Rank_System)
            {
                if (Global.isKuaFuMap(-1, true))
                {
                    isActive = windowType == E_UIWindows_Type.E_UIWindows_Rank_KuaFu || windowType == E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangRank;
                    mButtonObj.SetActive(isActive);
                }
                else
                {
                    isActive = windowType != E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangRank;
                    mButtonObj.SetActive(isActive);
                }
            }
            else if (systemType == TMUITool.E_System_Type.E_Friends_Syste)
            {
                if (Global.isKuaFuMap(-1, true))
                {
                    isActive = windowType == E_UIWindows_Type.E_UIWindows_FriendUIFriends;
                    mButtonObj.SetActive(isActive);
                }
            }
            // The result feeds the index count in Show, so only buttons returned as active take a
            // delay slot.
            return isActive;
        }

        /// <summary>
        /// Resyncs the tab with CurOpenWindowType. If the panel's selected tab differs, the panel
        /// is forced to it, and AllSelectedTabDelegate runs only when curTab also differs. Example:
        /// keys [12, 8, 589], CurOpenWindowType 589, selected tab 0 gives tab 2, which is forced
        /// and then handled.
        /// </summary>
        public void RefreshBtn()
        {
            // Defaults to tab 0 when no key matches CurOpenWindowType, so an unknown window type
            // moves the selection to the first tab.
            int tab = 0;
            for (int i = 0; i < UIWindows_Type.Length; i++)
            {
                if ((int)CurOpenWindowType == UIWindows_Type[i])
                {
                    tab = i;
                    break;
                }
            }
            if (this.aTmUIPanel.GetSelectedTab() != tab)
            {
                this.aTmUIPanel.ForceActiveTab(tab);
                if (this.curTab != tab)
                {
                    AllSelectedTabDelegate(tab);
                }
            }

        }

        /// <summary>
        /// Public handler for friend applications, toggling the marker on the tab keyed 128; it is
        /// registered in the friends case and removed by reference in ResetHongDian.
        /// </summary>
        public void FriendApplyActivityTipHandler(int type, ActivityTipItem e)
        {
            int index = AS3Ext.IndexOf(UIWindows_Type, 128);
            if (index >= 0 && m_BtnTable.transform.childCount > index)
            {
                GameObject go = m_BtnTable.transform.GetChild(index).gameObject;
                TMButton button = GetTMButton(((E_UIWindows_Type)UIWindows_Type[index]).ToString(), go);
                if (button != null)
                {
                    button.transform.GetChild(0).gameObject.SetActive(e.IsActive);
                }
            }
        }
        /// <summary>
        /// 移动左侧Scrollview到最后一页
        /// </summary>
        public static void ScrollViewMoveToEnd()
        {
            // Static entry point that works through the frame's current instance; it does nothing
            // when the column is closed, since Close sets that reference to null.
            PublicNewLeftUILogic menuLogic = GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic;
            if (menuLogic == null) { return; }
            if (menuLogic.m_BtnTable != null)
            {
                // The UIScrollView is read from the grid's parent, so the grid must sit directly
                // under the scroll view for the move to happen.
                Transform root = menuLogic.m_BtnTable.transform.parent;
                UIScrollView scrollView = root.GetComponent<UIScrollView>();
                if (scrollView != null)
                {
                    scrollView.MoveToEnd();
                }
            }
        }
    }
}
