/*
 * Runs the role-selection window: it turns the server's role-list text into nine index-aligned
 * lists, shows them in four fixed list slots and drives a per-slot deletion countdown from a
 * half-second timer. Choosing a slot fills the detail labels and asks the server for that role's
 * worn goods. GetRoleUsingGoodsDataList then waits in a coroutine until Init3DMap has loaded the
 * selection scene, and builds the 3D model through a chain of loader callbacks that attach wings,
 * weapons and other parts to hang points. Entering the game or deleting a role first goes through
 * VerifySecondPasswordInfo. Close tears down timers, loaders, the model, sprite atlases and the
 * scene bundle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using RalroTia;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.AssetManagement;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// Window logic for role selection; the base class supplies isOpen, LoadUIByPath, the Get*
    /// control lookups and aTmUIPanel, which hosts every coroutine started here.
    /// </summary>
    public class SelectRoleUILogic : SelroRel
    {
        //UI窗体中的控件名称：
        const string EnterGame_Button = "EnterGame_Button";
        const string DeleteRole_Button = "DeleteRole_Button";
        const string CancelDelBtn = "CancelDelBtn";
        const string GoBack_Button = "GoBack_Button";

        const string DeleteRoleBtnLb = "DeleteRoleBtnLb";
        const string EnterGameBtnLb = "EnterGameBtnLb";
        const string CancelDelBtnLb = "CancelDelBtnLb";        
        const string ZoneTitle = "ZoneTitle";
        const string RoleName = "RoleName";
        const string typeLb = "typeLb";
        const string describeLb = "describeLb";
        const string LastTime = "LastTime";
        const string ZhanDouLiLb = "ZhanDouLiLb";

        /// <summary>
        /// Object names looked up in the loaded UI by InitializeComponent; a name that does not
        /// match leaves its field null, and later calls on that field throw.
        /// </summary>
        const string MListBox = "MListBox";
        const string TextImage = "TextImage";
        const string UIRoleSelectorListItem1 = "UIRoleSelectorListItem1";
        const string UIRoleSelectorListItem2 = "UIRoleSelectorListItem2";
        const string UIRoleSelectorListItem3 = "UIRoleSelectorListItem3";
        const string UIRoleSelectorListItem4 = "UIRoleSelectorListItem4";
        const string RightObj = "RightObj";
        private TMButton m_EnterGame_Button = null;
        private TMButton m_DeleteRole_Button = null;
        private TMButton m_CancelDelBtn = null;
        private TMButton m_GoBack_Button = null;
        private UILabel m_DeleteRoleBtnLb = null;
        private UILabel m_EnterGameBtnLb = null;
        private UILabel m_CancelDelBtnLb = null;
        private UILabel m_RoleName = null;
        private UILabel m_typeLb = null;
        private UILabel m_LastTime = null;
        private UILabel m_ZhanDouLiLb = null;
        private UnityEngine.GameObject m_UIRoleSelectorListItem1 = null;
        private UnityEngine.GameObject m_UIRoleSelectorListItem2 = null;
        private UnityEngine.GameObject m_UIRoleSelectorListItem3 = null;
        private UnityEngine.GameObject m_UIRoleSelectorListItem4 = null;
        private UnityEngine.GameObject m_RightObj = null;
        /// <summary>
        /// Occupation icons in the fixed order filled by InitializeComponent; the switch in
        /// SetCurSelectRoleInfo relies on this order, index 0 through 4.
        /// </summary>
        private UnityEngine.GameObject[] m_NewTypeIcons = new UnityEngine.GameObject[5];
        private UIGrid m_MListBox = null;
        private ShowNetImage m_TextImage = null;
        private TweenPosition m_GoBackBtnTweenPosition;
        private TweenPosition m_ListItemTweenPos1;
        private TweenPosition m_ListItemTweenPos2;
        private TweenPosition m_ListItemTweenPos3;
        private TweenPosition m_ListItemTweenPos4;

		//是否3D背景
		bool Is3DBackground = true;		

        /// <summary>
        /// Runs Timer_Tick every 0.5 seconds while the window has a role list; StartTimer replaces
        /// it and StopTimer tears it down.
        /// </summary>
        private DispatcherTimer Timer = null; // 删除角色倒计时.
		
		/// <summary>
		/// Set only by OnShouHuChongLoadComplete; DestroyShouHuChong and Hide3DObjects act on it.
		/// </summary>
		private ShouHuChongController shouHuChongController = null;//守护宠被点击时的响应

        //用于角色列表的一些成员：
        public RoleInfo m_DeleteRoleInfo;
        /// <summary>
        /// ListRoleIDs and the eight lists below are parallel: entry i of each belongs to the same
        /// role. AddRoleList appends to all nine, RemoveRole removes the same index from all nine,
        /// and ResetData clears all nine, so any new per-role list must be handled in all three
        /// places.
        /// </summary>
        private List<int> ListRoleIDs = new List<int>();
        private List<int> ListRoleSexes = new List<int>();
        private List<int> ListRoleOccups = new List<int>();
		private List<string> ListRoleNames = new List<string>();
        private List<int> ListRoleLevels = new List<int>();
        private List<int> ListRoleChangeLifeCount = new List<int>();
        /// <summary>
        /// Deletion countdown in seconds for each role, or -1 when the role is not pending
        /// deletion; copied into the slot's DeleteDeltaTicks by ShowRoleListBox.
        /// </summary>
        private List<long> ListRoleDeltimeTicks = new List<long>();
        /// <summary>
        /// Values of zero or below are stored as 100 by AddRoleList.
        /// </summary>
        private List<int> ListRoleFightNum = new List<int>();
        private List<int> ListRoleAdvanceID = new List<int>();

        /// <summary>
        /// Root object of the loaded selection scene, set at the end of Init3DMap; while non-null,
        /// AddRoleList and Show3DObjects reuse it instead of loading the scene again.
        /// </summary>
        [UnityEngine.HideInInspector]
		public UnityEngine.GameObject TempScence = null;

        /// <summary>
        /// The four list-slot components, in the order item 1 to item 4, so slot i shows role i of
        /// the parallel lists. Created in Open before the UI loads, filled in InitializeComponent,
        /// and set to null in Close.
        /// </summary>
        private List<RoleSelectorListItem> mItemUIs = null;
        private RoleSelectorListItem mCurSelectRoleItem = null;
        /// <summary>
        /// Set by RemoveRole so that listBox_SelectionChanged reselects a slot even when it is the
        /// same slot object that was already selected.
        /// </summary>
        private bool mRoleDeleteFlag = false;

        /// <summary>
        /// Five-second timer from Show3DObjects that hides the waiting indicator if no role data
        /// arrives; GetRoleUsingGoodsDataList cancels it.
        /// </summary>
        private DispatcherTimer createRoleBackToSelectRoleTimer;

        /// <summary>
        /// Time.time of the last successful InitPlayGame; EnterGame refuses a second entry within
        /// two seconds of it.
        /// </summary>
        private float LastEnterTime;

        /// <summary>
        /// Alternates between 0 and 1 on each countdown tick so that the half-second timer takes
        /// one second off the countdowns on every second tick.
        /// </summary>
        private int index;

		public SelectRoleUILogic()
		{
		}

        #region Game UI Function
        // 返回本窗口类型
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_SelectRoleUI;
        }

        ///<summary>
        ///返回本窗口的层级
        ///</summary>
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_MainUICloseTop;
        }

        /// <summary>
        /// Reopening closes the window first, so state from the last session is released before the
        /// new UI loads.
        /// </summary>
        public override void Open()
        {            
            //*************打开UI窗口*************//
            if (this.isOpen()) this.Close();
            base.Open();

			// Removes the login screen's 3D map before this window sets up its own scene.
			LoginLogic.DestroyLogin3Map ();            

            //*************重置各种状态*************//
            this.mItemUIs = new List<RoleSelectorListItem>();

            //*************打开UI窗口*************//
            this.LoadUIByPath(UIConst.UI_SELECTROLE_PATH);
            OpenForm();

            // Reports a "startSelectRole" event carrying the current openId; the trailing true is
            // passed through unchanged.
            System.Collections.Generic.Dictionary<string, string> jsonDic = new System.Collections.Generic.Dictionary<string, string>();
            jsonDic.Add("openId", Msdk.WGPlatformUnity.openId);
            Msdk.WGPlatform.Instance.WGReportEvent("startSelectRole", jsonDic, true);

            // The main camera is switched on again here because the selection scene is viewed
            // through it.
            if (Global.MainCamera != null)
            {
                Global.MainCamera.enabled = true;
			}			
		}

		/// <summary>
		/// Showing the window restarts the background music and replays the slide-in tweens of the
		/// back button and the right panel from their start pose; hiding it stops the music.
		/// </summary>
		protected override void SetVisible(bool bVisible)
		{
			base.SetVisible(bVisible);

            if (bVisible)
            {
                RalroTia.RalroTiaManager.Instance.PlayBackgroundSound("MAP_Role");
                if (null != m_GoBackBtnTweenPosition)
                {
                    m_GoBackBtnTweenPosition.ResetToBeginning();
                    m_GoBackBtnTweenPosition.PlayForward();
                }

                if (null != m_RightObj)
                {
                    TweenPosition tpos = m_RightObj.GetComponent<TweenPosition>();
                    if (null != tpos)
                    {
                        tpos.ResetToBeginning();
                        tpos.PlayForward();
                    }
                }
            }
            else
            {
                RalroTia.RalroTiaManager.Instance.StopBackGroundSound();
            }
		}

        public override void Close()
        {
            // Calling Close on a closed window does nothing, so the teardown below runs at most
            // once per Open.
            if (!this.isOpen()) return;
            RalroTia.RalroTiaManager.Instance.StopBackGroundSound();
            // 释放角色选择列表中的缩略图列表.            
            if (this.mItemUIs != null)
            {
                for (int i = 0; i < this.mItemUIs.Count; i++)
                {
                    if (this.mItemUIs[i] != null)
                    {
                        // Destroy on a component removes only the RoleSelectorListItem component;
                        // the slot GameObjects stay part of the window.
                        UnityEngine.Object.Destroy(this.mItemUIs[i]);
                    }
                }
                this.mItemUIs.Clear();
            }
			if (null != m_ZhanDouLiLb)
			{
				// Drops the label's reference to its bitmap font so the font is not held by this
				// window after it closes.
				m_ZhanDouLiLb.bitmapFont = null;
			}
            // 释放缩略图列表.
            this.mItemUIs = null;            
            
            // The MoHun and HunQi loaders may still be running for the last model; stopping them
            // keeps their callbacks from attaching parts after the window is gone.
            if (this.moHunLoader != null)
            {
                this.moHunLoader.Stop();
            }
            this.moHunLoader = null;

            if (mHunQiResLoader != null)
            {
                mHunQiResLoader.Stop();
                mHunQiResLoader = null;
            }

            // 释放3d player
            if (null != this.oldRole)
            {  
                // oldRole is the 3D model built by OnRoleLoadCompleted.
                UnityEngine.Object.Destroy(this.oldRole);
            }  
            this.mCurSelectRoleItem = null;

            if (this.aTmUIPanel != null)
            {
                // Stops LoadRoleRes and Init3DMap if they are still running, then clears the atlas
                // on every UISprite under the panel, inactive ones included because of the true
                // argument.
                this.aTmUIPanel.StopAllCoroutines();
                UnityEngine.Component[] cs = this.aTmUIPanel.GetComponentsInChildren(typeof(UISprite), true);
                for (int i = 0; i < cs.Length; i++)
                {
                    UISprite sr = cs[i] as UISprite;
                    sr.atlas = null;
                }
            }

            RalroTiaManager.Instance.StopSound("MAP_Role");
            // Stops the deletion countdown so Timer_Tick no longer touches the window's controls.
            StopTimer();
            if(null != m_TextImage)
            {
                m_TextImage.DestroyImmediateTexture();
                m_TextImage = null;
            }

			// DecoBackground is a static on RoleManagerUILogic, so it is cleared here as well as
			// destroyed, leaving no dangling reference for the next Open.
			if (null != RoleManagerUILogic.DecoBackground) 
			{
				UnityEngine.Object.Destroy(RoleManagerUILogic.DecoBackground);
				RoleManagerUILogic.DecoBackground = null;
			}

			// Non-null only when Close runs while Init3DMap holds the scene bundle, between
			// loading it and its own Unload; Unload(false) keeps objects already loaded from it.
			if (null != this.CurrentLoader) 
			{
				this.CurrentLoader.Unload(false);
				this.CurrentLoader = null;
			}

            this.ListRoleIDs.Clear();
            this.ListRoleSexes.Clear();
            this.ListRoleOccups.Clear();
            this.ListRoleNames.Clear();
            this.ListRoleLevels.Clear();
            this.ListRoleChangeLifeCount.Clear();
            this.ListRoleDeltimeTicks.Clear();

            base.Close();
        }

        /// <summary>
        /// When the UI failed to load, the window closes at once and no control is looked up.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (bSuccess == false)
            {
                this.Close();
                return;
            }

            //****************找到窗体里的控件*******************//		
            this.m_EnterGame_Button = this.GetTMButton(SelectRoleUILogic.EnterGame_Button);
            this.m_DeleteRole_Button = this.GetTMButton(SelectRoleUILogic.DeleteRole_Button);
            this.m_CancelDelBtn = this.GetTMButton(SelectRoleUILogic.CancelDelBtn);
            this.m_GoBack_Button = this.GetTMButton(SelectRoleUILogic.GoBack_Button);                  
            
            this.m_DeleteRoleBtnLb = this.GetLabel(SelectRoleUILogic.DeleteRoleBtnLb);
            this.m_EnterGameBtnLb = this.GetLabel(SelectRoleUILogic.EnterGameBtnLb);
            this.m_CancelDelBtnLb = this.GetLabel(SelectRoleUILogic.CancelDelBtnLb);
            this.m_RoleName = this.GetLabel(SelectRoleUILogic.RoleName);
            this.m_typeLb = this.GetLabel(SelectRoleUILogic.typeLb);
            this.m_LastTime = this.GetLabel(SelectRoleUILogic.LastTime);
            this.m_ZhanDouLiLb = this.GetLabel(SelectRoleUILogic.ZhanDouLiLb);

            this.m_UIRoleSelectorListItem1 = this.GetGameObject(SelectRoleUILogic.UIRoleSelectorListItem1);            
            this.m_UIRoleSelectorListItem2 = this.GetGameObject(SelectRoleUILogic.UIRoleSelectorListItem2);
            this.m_UIRoleSelectorListItem3 = this.GetGameObject(SelectRoleUILogic.UIRoleSelectorListItem3);
            this.m_UIRoleSelectorListItem4 = this.GetGameObject(SelectRoleUILogic.UIRoleSelectorListItem4);
            this.m_RightObj = this.GetGameObject(SelectRoleUILogic.RightObj);            
            
            this.m_MListBox = this.GetGrid(SelectRoleUILogic.MListBox);         
            this.m_TextImage = this.GetNetImage(SelectRoleUILogic.TextImage);

			m_GoBackBtnTweenPosition = m_GoBack_Button.GetComponent<TweenPosition> ();
			m_ListItemTweenPos1 = m_UIRoleSelectorListItem1.GetComponent<TweenPosition> ();
			m_ListItemTweenPos2 = m_UIRoleSelectorListItem2.GetComponent<TweenPosition> ();
			m_ListItemTweenPos3 = m_UIRoleSelectorListItem3.GetComponent<TweenPosition> ();
			m_ListItemTweenPos4 = m_UIRoleSelectorListItem4.GetComponent<TweenPosition> ();

            mItemUIs.Add(m_UIRoleSelectorListItem1.GetComponent<RoleSelectorListItem>());
            mItemUIs.Add(m_UIRoleSelectorListItem2.GetComponent<RoleSelectorListItem>());
            mItemUIs.Add(m_UIRoleSelectorListItem3.GetComponent<RoleSelectorListItem>());
            mItemUIs.Add(m_UIRoleSelectorListItem4.GetComponent<RoleSelectorListItem>());
            mItemUIs.ForEach(delegate(RoleSelectorListItem ui)
            {
                UIEventListener.Get(ui.gameObject).onClick = this.listBox_SelectionChanged;
            });
            
            this.m_NewTypeIcons[0] = this.GetGameObject("iconzhanshi");
            this.m_NewTypeIcons[1] = this.GetGameObject("iconfashi");
            this.m_NewTypeIcons[2] = this.GetGameObject("icongongjs");
            this.m_NewTypeIcons[3] = this.GetGameObject("iconshengds");
            this.m_NewTypeIcons[4] = this.GetGameObject("iconmjs");

            for (int i = 0; i < m_NewTypeIcons.Length; i++)
            {
                this.m_NewTypeIcons[i].gameObject.SetActive(false);
            }

            
        }
        
        /// <summary>
        /// Wires the buttons once the UI has loaded; the enter button also gets the special audio
        /// name, so its click sound differs from the others.
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            // 设置button对象的事件响应函数
            this.m_DeleteRole_Button.MouseLeftButtonUp = new ButtonUpEventHandler(this.DeleteRoleBtn_MouseLeftButtonUp);
            this.m_EnterGame_Button.AudioName = UIAudioName.SpecailAudio;
            this.m_EnterGame_Button.MouseLeftButtonUp = new ButtonUpEventHandler(this.EnterGameBtn_MouseLeftButtonUp);
            UIEventListener.Get(m_GoBack_Button.gameObject).onClick = delegate(UnityEngine.GameObject s)
            {
                GoBackEvent();
            };
            this.m_CancelDelBtn.MouseLeftButtonUp = new ButtonUpEventHandler(this.ShanChuJueSeUndo_MouseLeftButtonUp);

			RalroTiaManager.Instance.PlayBackgroundSound ("MAP_Role");
        }

        /// <summary>
        /// Unity calls OnDisable when the object is disabled; coroutines running on the panel are
        /// stopped with it.
        /// </summary>
        void OnDisable()
		{
			if (null != aTmUIPanel)
			{
				aTmUIPanel.StopAllCoroutines();
			}
		}
        #endregion

        #region Funtion
        /// <summary>
        /// Copies the selected role's data out of the parallel lists into m_DeleteRoleInfo, the
        /// only place those details are kept, then passes VerifySuccessDeleteRole through the
        /// second-password check. The IndexOf test returns early when the selected slot's role is
        /// no longer in the lists.
        /// </summary>
        private void DeleteRoleBtn_MouseLeftButtonUp(object sender)
        {
            if (null == this.mCurSelectRoleItem)
            {
                return;
            }

            int idx = this.ListRoleIDs.IndexOf(this.mCurSelectRoleItem.RoleID);
            if (idx < 0)
            {
                return;
            }
            string name = this.ListRoleNames[idx];

            this.m_DeleteRoleInfo = new RoleInfo();
            this.m_DeleteRoleInfo.nID = this.ListRoleIDs[idx];
            this.m_DeleteRoleInfo.strName = name;
            this.m_DeleteRoleInfo.nLevel = this.ListRoleLevels[idx];
            this.m_DeleteRoleInfo.OccupType = this.ListRoleOccups[idx];
            this.m_DeleteRoleInfo.nChangeLifeCount = this.ListRoleChangeLifeCount[idx];
            // The callback is stored in Global.VerifySuccess as well as passed on, because on the
            // path that opens the verify window it is not invoked here.
            Logic.Global.VerifySuccess = this.VerifySuccessDeleteRole;
            this.VerifySecondPasswordInfo(this.ListRoleIDs[idx], this.VerifySuccessDeleteRole);
        }

        /// <summary>
        /// The actual delete request is left to RoleManagerUILogic; the EventArgs passed carries no
        /// data.
        /// </summary>
        private void VerifySuccessDeleteRole()
        {
            RoleManagerUILogic.Instance.OnRoleSelectorDeleteRoleHandler(null, new EventArgs());
        }
        
        /// <summary>
        /// At most four roles, one per list slot. The model is hidden before the creation panel
        /// opens; the panel gets 0 when roles already exist and 1 when the list is empty.
        /// </summary>
        public void CreateRoleBtn_MouseLeftButtonUp(object sender)
        {
            if (this.ListRoleIDs.Count >= 4)
            {
                TMUITool.MessageBoxStyle1(Localization.Get("STR_RoleManager_CreateRoleMax"), null, false);
                return;
            }
            this.Hide3DObjects();
            RoleManagerUILogic.Instance.ShowCreateRolePanel(this.ListRoleIDs.Count > 0 ? 0 : 1);
        }
        
        /// <summary>
        /// Undo only acts when the selected slot's countdown is above zero; the null check on
        /// mCurSelectRoleItem happens first, so the RoleID read below only runs with a selection.
        /// </summary>
        private void ShanChuJueSeUndo_MouseLeftButtonUp(object sender)
        {
            long deSecs = 0L;
            if (null != this.mCurSelectRoleItem)
            {
                deSecs = this.mCurSelectRoleItem.DeleteDeltaTicks;
            }
            if (deSecs <= 0L)
            {
                return;
            }
            int rid = this.mCurSelectRoleItem.RoleID;
            GameInstance.Game.CancelUnRemoveRole(rid);
        }
        
        /// <summary>
        /// The chosen role is stored in the session and in PlayerPrefs before the password check;
        /// EnterGame then runs at once or after the verify window.
        /// </summary>
        private void EnterGameBtn_MouseLeftButtonUp(object sender)
        {
            if (null == this.mCurSelectRoleItem)
            {
                return;
            }
            
            RalroTiaManager.Instance.PlaySound("INTERFACE_Button_Entergame");
            int id = this.ListRoleIDs.IndexOf(this.mCurSelectRoleItem.RoleID);
            if (id < 0)
            {
                return;
            }
            
            this.RecordLastLoginRoleID(this.ListRoleIDs[id]);
            GameInstance.Game.CurrentSession.RoleID = this.ListRoleIDs[id];
            GameInstance.Game.CurrentSession.RoleSex = this.ListRoleSexes[id];
            GameInstance.Game.CurrentSession.RoleName = this.ListRoleNames[id];

            //*************检测二级密码*************//
            Logic.Global.VerifySuccess = this.EnterGame;
            this.VerifySecondPasswordInfo(GameInstance.Game.CurrentSession.RoleID, this.EnterGame);
        }

        /// <summary>
        /// Read back by ShowRoleListBox to preselect this role the next time the list is shown.
        /// </summary>
        void RecordLastLoginRoleID(int roleID)
        {
            UnityEngine.PlayerPrefs.SetInt("LastLoginRoleID", roleID);
        }

        /// <summary>
        /// 检测二级密码
        /// </summary>
        void VerifySecondPasswordInfo(int roleID, System.Action noVerifyCallBack)
        {
            // HasSecondPassword 0 means no password: the callback runs at once. With 1,
            // NeedVerifySecondPassword 0 also runs it at once, and any other value opens the
            // verify window instead. Any other HasSecondPassword value does nothing.
            if (Global.HasSecondPassword == 0)
            {
                if (noVerifyCallBack != null)
                {
                    noVerifyCallBack();
                }
            }
            else if (Global.HasSecondPassword == 1)
            {
                if (Global.NeedVerifySecondPassword == 0)
                {
                    if (noVerifyCallBack != null)
                    {
                        noVerifyCallBack();
                    }
                }
                else
                {
                    Super.ShowVerifySecondPasswordWindow(roleID);
                }
            }
        } // VerifySecondPasswordInfo()

        /// <summary>
        /// Two-second guard: a call less than two seconds after the last successful InitPlayGame
        /// only shows a hint, e.g. at Time.time 10.5 after a success at 9.0 the difference 1.5 is
        /// blocked.
        /// </summary>
        void EnterGame()
        {
            if (UnityEngine.Time.time - this.LastEnterTime <= 2f)
            {
                Super.HintMainText(Localization.Get("STR_DIANJIGUOYUPINFAN324"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            Super.ShowNetWaiting(Localization.Get("STR_RoleManager_EnterGaming"), false);
            // On success the guard time is recorded and the last server is saved to the login
            // server record; on failure the window goes back, the waiting indicator is hidden and
            // a connect error is shown.
            if (GameInstance.Game.InitPlayGame())
            {
                this.LastEnterTime = UnityEngine.Time.time;

                if (Global.Data.ServerData != null && Global.Data.ServerData.LastServer != null)
                {
                    PlatformUserLogin.RecordLoginServerIDs(Global.Data.ServerData.LastServer);
                }
            }
            else
            {
                this.GoBackEvent();
                Super.HideNetWaiting();
                TMUITool.MessageBoxStyle1(Localization.Get("STR_Login_ConnectError"), null, false);
            }
            // The device report and the _bReConnect flag are set whether InitPlayGame succeeded or
            // not.
            GameInstance.Game.SendDeviceReport(0);
			PlatSDKMgr._bReConnect = 1;
        }
        
        /// <summary>
        /// Unregisters the role manager's socket before asking it to go back.
        /// </summary>
        public void GoBackEvent()
        {
			RoleManagerUILogic.Instance.UnRegisterSocket();
			RoleManagerUILogic.Instance.GoBackEvent(true);
        }

        /// <summary>
        /// A click on an empty slot (HintToCreate) opens role creation instead of selecting.
        /// Clicking the slot already selected does not reload the role unless a deletion has just
        /// happened. The countdown display is always refreshed so the buttons match the slot at
        /// once, without waiting for the next tick.
        /// </summary>
        private void listBox_SelectionChanged(UnityEngine.GameObject go)
        {
            RoleSelectorListItem item = go.GetComponent<RoleSelectorListItem>();
            if (null != item && item.HintToCreate)
            {
                this.CreateRoleBtn_MouseLeftButtonUp(null);
                return;
            }
            else
            {
                if (item != this.mCurSelectRoleItem || this.mRoleDeleteFlag)
                {
                    this.mRoleDeleteFlag = false;

                    this.SetCurSelectRoleInfo(item);
                }
            }

            this._UpdateShanChuJueSeCD();
        }

        /// <summary>
        /// Null and empty slots are ignored, so the current selection and its loaded model stay as
        /// they were.
        /// </summary>
        private void SetCurSelectRoleInfo(RoleSelectorListItem item)
        {
            if (item == null)
            {
                return;
            }

            if (item.HintToCreate)
            {
                return;
            }
            // Only one slot is marked selected at a time.
            this.mItemUIs.ForEach(delegate(RoleSelectorListItem ui)
            {
                ui.ItemSelected = false;
            });

            this.mCurSelectRoleItem = item;
            item.ItemSelected = true;

            this.m_LastTime.text = item.GetTimeStr();
            // The last-time label is hidden when the slot returns no time text.
            m_LastTime.gameObject.SetActive(!string.IsNullOrEmpty(item.GetTimeStr()));
            
            this.m_typeLb.text = ZhuanZhiVO.GetZhuanZhiName((int)item.Occupation, item.ZhuanZhiLv);
            this.m_RoleName.text = item.GetNameStr();
            m_ZhanDouLiLb.text = item.FightNum.ToString();

			// Asks the server for the role's worn goods; the waiting indicator stays up until the
			// model load finishes in LoadRoleRes.
			Super.ShowNetWaiting(Localization.Get("STR_RoleManager_GetRoleData"), false);
            GameInstance.Game.SpriteGetUsingGoodsDataList(item.RoleID, AskRoleSelect.RoleSelect);

            for (int i = 0; i < m_NewTypeIcons.Length; i++)
            {
                this.m_NewTypeIcons[i].gameObject.SetActive(false);
            }

            // Each of the five occupations turns on its icon in m_NewTypeIcons; any other
            // occupation leaves all icons hidden.
            switch (item.Occupation)
            {
                case Occupation.Warrior:   //战士
                    m_NewTypeIcons[0].gameObject.SetActive(true);
                    break;
                case Occupation.Magician:   //魔法师
                    m_NewTypeIcons[1].gameObject.SetActive(true);
                    break;
                case Occupation.Archer:   //弓箭
                    m_NewTypeIcons[2].gameObject.SetActive(true);
                    break;
                case Occupation.Wizzard:   //圣盾
                    m_NewTypeIcons[3].gameObject.SetActive(true);
                    break;
                case Occupation.SpellSword:
                    m_NewTypeIcons[4].gameObject.SetActive(true);
                    break;
            }
        }    

        /// <summary>
        /// Clears all nine parallel lists together so they stay the same length.
        /// </summary>
        public void ResetData()
        {            
            ListRoleIDs.Clear();
            ListRoleSexes.Clear();
            ListRoleOccups.Clear();
            ListRoleNames.Clear();            
            ListRoleLevels.Clear();
            ListRoleChangeLifeCount.Clear();
            ListRoleDeltimeTicks.Clear();
            ListRoleFightNum.Clear();
            ListRoleAdvanceID.Clear();
        }

        /// <summary>
        /// 把玩家的角色名字加入到角色选择列表里面.
        /// </summary>
        public void AddRoleList(string s, TCPGameServerCmds cmd)
        {
            // Only the exact empty string returns early here; a null s reaches Split and throws.
            if (s == string.Empty)
            {
                return;
            }

            if (cmd == TCPGameServerCmds.CMD_ROLE_LIST)
            {
                ResetData();
            }

            string[] tmp = s.Split('|');
            foreach (string i in tmp)
            {
                string[] sdata = i.Split('$');
                if (sdata.Length < 5)
                {
                    continue;
                }

                // Convert.ToInt32 throws on a non-numeric field, so one bad record stops the parse
                // with the lists partly filled.
                ListRoleIDs.Add(Convert.ToInt32(sdata[0]));
                ListRoleSexes.Add(Convert.ToInt32(sdata[1]));
                ListRoleOccups.Add(Convert.ToInt32(sdata[2]));
                ListRoleNames.Add(sdata[3]);
                ListRoleLevels.Add(Convert.ToInt32(sdata[4]));

                // Optional trailing fields, used when present. Example: "101$1$0$Ann$50" gives
                // advance id 0, change-life count 0, fight value 100 and deletion ticks -1, while
                // "101$1$0$Ann$50$3$1$0$120" gives 3, 1, 100 (0 is replaced) and 120.
                int zhuanzhiID = 0;
                if (sdata.Length > 5)
                {
                    zhuanzhiID = Convert.ToInt32(sdata[5]);
                }
                ListRoleAdvanceID.Add(zhuanzhiID);
                int changeLifeLevel = 0;
                if (sdata.Length > 6)
                {
                    changeLifeLevel = Convert.ToInt32(sdata[6]);
                }
                ListRoleChangeLifeCount.Add(changeLifeLevel);
                int fightnum = 0;
                if (sdata.Length > 7)
                {
                    fightnum = Convert.ToInt32(sdata[7]);
                }
                ListRoleFightNum.Add(fightnum > 0 ? fightnum : 100);

                if (sdata.Length > 8)
                {
                    ListRoleDeltimeTicks.Add(System.Int64.Parse(sdata[8]));
                }
                else
                {
                    ListRoleDeltimeTicks.Add(-1);
                }
            }
            // Brings the local cache of role names for the last server in line with the new list;
            // false means no hint about missing roles is shown.
            CheckDeleteRoleHint(false);

            // The selection scene loads only once per scene object, only when there is at least
            // one role, and only while the panel is active, since the coroutine runs on it.
            if (null == TempScence && ListRoleChangeLifeCount.Count > 0 && Is3DBackground && aTmUIPanel != null && aTmUIPanel.gameObject.activeInHierarchy)
            {
                aTmUIPanel.StartCoroutine<bool>(this.Init3DMap());
            }

            if (null == mCurSelectRoleItem)
            {
                ShowRoleListBox();
            }
            else
            {
                // When a role is already selected, a CMD_CREATE_ROLE reply only updates the lists;
                // the slots are not rebuilt, so the current selection is kept.
                bool isRemove = (cmd != TCPGameServerCmds.CMD_CREATE_ROLE);
                if (isRemove)
                {
                    ShowRoleListBox();
                }
            }

            // Restarts the half-second countdown timer after every list update.
            StartTimer();
        }

        /// <summary>
        /// Removes a role after the server's reply. The value "-20" only shows the message keyed
        /// STR_RoleManager_ErJiMiMa; any other non-numeric value makes Convert.ToInt32 throw.
        /// </summary>
        public void RemoveRole(string id)
        {
            if (id == string.Empty)
            {
                return;
            }

            if (id == "-20")
            {
                TMUITool.MessageBoxStyle1(Localization.Get("STR_RoleManager_ErJiMiMa"), null, false);
                return;
            }
            
            int d_id = Convert.ToInt32(id);

            // Copies each slot's live countdown back into the lists first, so rebuilding the slots
            // in ShowRoleListBox continues the countdowns instead of restarting them from the
            // values first received.
            for (int i = 0; i < mItemUIs.Count; i++)
            {
                RoleSelectorListItem itemUI = mItemUIs[i];
                if (i < ListRoleDeltimeTicks.Count)
                {
                    ListRoleDeltimeTicks[i] = itemUI.DeleteDeltaTicks;
                }
            }

            if (ListRoleIDs.Count > 0)
            {
                for (int i = 0; i < ListRoleIDs.Count; i++)
                {
                    if (d_id == ListRoleIDs[i])
                    {
                        // The same index is removed from all nine lists, keeping them aligned.
                        ListRoleIDs.RemoveRange(i, 1); ;
                        ListRoleSexes.RemoveRange(i, 1);
                        ListRoleNames.RemoveRange(i, 1);
                        ListRoleOccups.RemoveRange(i, 1);
                        ListRoleLevels.RemoveRange(i, 1);
                        ListRoleChangeLifeCount.RemoveRange(i, 1);
                        ListRoleFightNum.RemoveRange(i, 1);
                        ListRoleDeltimeTicks.RemoveRange(i, 1);

                        ListRoleAdvanceID.RemoveRange(i, 1);
                        // The slot before the removed one is selected next; removing index 2
                        // selects index 1, and removing index 0 selects index 0, which now holds
                        // the next role.
                        if (i > 0)
                        {
                            i--;
                        }
                        this.mRoleDeleteFlag = true;
                        this.ShowRoleListBox(i);

                        break;
                    }
                }
            }

            // With true, the cache check shows the hint listing roles that are cached but no
            // longer on the server.
            CheckDeleteRoleHint(true);
        }
        /// <summary>
        ///  角色列表中是否有达到指定等级的角色
        /// </summary>
        /// <returns></returns>
        public bool RoleListIsHaveLevelRole(int sigleLevel)
        {
            if (ListRoleLevels == null || ListRoleLevels.Count <= 0)
            {
                return false;
            }
            for (int i = 0; i < ListRoleLevels.Count; i++)
            {
                if (ListRoleLevels[i] >= sigleLevel)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Compares the roles cached for this account and the last server with the current list.
        /// Names that are cached but no longer listed are collected, and when isDelete is true and
        /// the role manager window is open they are shown in a hint. The cache is then rewritten to
        /// match the current list and saved.
        /// </summary>
        void CheckDeleteRoleHint(bool isDelete)
        {
            if (Global.Data.ServerData == null || Global.Data.ServerData.LastServer == null)
            {
                return;
            }
            Server.Data.BuffServerInfo tempMember = Global.Data.ServerData.LastServer;
            if (tempMember == null)
            {
                return;
            }
            
            UserDataCacheManager.Instance.LoadData();
            // The account key is the "uid" parameter with every ':' removed.
            string account = Global.StringReplaceAll(Super.GetXapParamByName("uid", string.Empty), ":", string.Empty);
            List<string> removeRoleNameList = new List<string>();
            PlayerZoneData cachedZone = UserDataCacheManager.Instance.GetZoneData(account, tempMember.nServerID);
            if (cachedZone != null)
            {
                System.Collections.IEnumerator roleEnumerator = cachedZone.ienumerator;
                while (roleEnumerator.MoveNext())
                {
                    PlayerUserData role = roleEnumerator.Current as PlayerUserData;
                    if (role == null)
                    {
                        continue;
                    }
                    if (ListRoleIDs.Contains(role.roleId))
                    {
                        continue;
                    }
                    // Example: cache holds roles 1 "A" and 2 "B" and the list now holds only 1;
                    // "B" is collected and the hint text becomes “B”， with the quotes and trailing
                    // comma added below.
                    removeRoleNameList.Add(role.roleName);
                }
                if (removeRoleNameList.Count > 0 && isDelete)
                {
                    // 弹出无法恢复删除角色信息
                    RoleManagerUILogic roleManagerUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_RoleManagerUI) as RoleManagerUILogic;
                    // 显示遗弃角色信息
                    if (roleManagerUILogic != null && roleManagerUILogic.isOpen())
                    {
                        // 组合被遗弃的角色名
                        string tempStr = string.Empty;
                        for (int i = 0; i < removeRoleNameList.Count; i++)
                        {
                            tempStr += string.Format("“{0}”，",removeRoleNameList[i]);
                        }
                        roleManagerUILogic.ShowDeleteRoleHint(tempStr);
                    }
                }
                // The old cached entries are replaced by the current ids and names, so the same
                // missing role is reported only once.
                cachedZone.ClearRoleDatas();
                for (int i = 0; i < ListRoleIDs.Count; i++)
                {
                    PlayerUserData role = new PlayerUserData();
                    role.roleId = ListRoleIDs[i];
                    role.roleName = ListRoleNames[i];
                    cachedZone.AddRoleData(role);
                }
            }
            else
            {
                // The first time a server is seen for this account, a new zone is created from the
                // current list and no hint is possible.
                PlayerZoneData newZone = new PlayerZoneData();
                newZone.serverId = tempMember.nServerID;
                for (int i = 0; i < ListRoleIDs.Count; i++)
                { 
        				PlayerUserData role = new PlayerUserData();
           			 role.roleId = ListRoleIDs[i];
            			  role.roleName = ListRoleNames[i];
            			  newZone.AddRoleData(role);
                }
                UserDataCacheManager.Instance.AddZoneData(account, newZone);
            }
            UserDataCacheManager.Instance.SaveData();
        }
       
        /// <summary>
        /// Applies the server's confirmation of a cancelled deletion: the slot's countdown becomes
        /// -1, and the next tick shows the role as normal. Ids not in the list are ignored.
        /// </summary>
        public void CancelUnRemoveRole(string id)
        {
            int did = Convert.ToInt32(id);

            for (int i = 0; i < ListRoleIDs.Count; i++)
            {
                if (did == ListRoleIDs[i])
                {
                    RoleSelectorListItem item = this.GetRoleById(did);
                    if (null != item)
                    {
                        item.DeleteDeltaTicks = -1;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Starts the deletion countdown after the server's reply. "-20" and "-21" only show their
        /// messages; an empty time leaves the countdown unchanged.
        /// </summary>
        public void UnRemoveRole(string id, string time)
        {
            if (id == string.Empty)
            {
                return;
            }

            if (id == "-20")
            {
                TMUITool.MessageBoxStyle1(Localization.Get("STR_RoleManager_ErJiMiMa"), null, false);
                return;
            }
            else if (id == "-21")
            {
                TMUITool.MessageBoxStyle1(Localization.Get("STR_RoleManager_DeleteRoleLiHun"), null, false);
                return;
            }

            if (!string.IsNullOrEmpty(time))
            {
                int did = Convert.ToInt32(id);

                for (int i = 0; i < ListRoleIDs.Count; i++)
                {
                    if (did == ListRoleIDs[i])
                    {
                        int nTime = 0;
                        // A time that does not parse as an integer falls back to the
                        // DeleteRoleNeedTime system parameter, which must itself be numeric or
                        // Convert.ToInt32 throws.
                        if (!(Int32.TryParse(time, out nTime)))
                        {
                            string s = ConfigSystemParam.GetSystemParamByName("DeleteRoleNeedTime", true);
                            nTime = Convert.ToInt32(s);
                        }
                        RoleSelectorListItem item = this.GetRoleById(did);
                        if (null != item)
                        {
                            item.DeleteDeltaTicks = nTime;
                        }
                        
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Linear search over the four slots; returns null when no slot shows the id.
        /// </summary>
        private RoleSelectorListItem GetRoleById(int id)
        {
            for (int i = 0; i < this.mItemUIs.Count; i++)
            {
                RoleSelectorListItem ui = this.mItemUIs[i];
                if (ui.RoleID == id)
                {
                    return ui;
                }
            }
            return null;
        }

        public int GetRolesCount()
        {
            return ListRoleIDs.Count;
        }

        /// <summary>
        /// Enters the game with the last role in the list, i.e. the one appended most recently. It
        /// needs at least one role, since an empty list makes index Count - 1 equal -1 and throws.
        /// The two-second guard and the second-password check of the button path are not applied
        /// here.
        /// </summary>
        public void DirectEnterGame(bool showWaiting = true)
        {

            this.RecordLastLoginRoleID(ListRoleIDs[ListRoleIDs.Count - 1]);
            GameInstance.Game.CurrentSession.RoleID = ListRoleIDs[ListRoleIDs.Count - 1];
            GameInstance.Game.CurrentSession.RoleSex = ListRoleSexes[ListRoleIDs.Count - 1];
            GameInstance.Game.CurrentSession.RoleName = ListRoleNames[ListRoleIDs.Count - 1];
            if(showWaiting)
                Super.ShowNetWaiting(Localization.Get("STR_RoleManager_EnterGaming"), false);
            GameInstance.Game.InitPlayGame();
        }

        /// <summary>
        /// Drops outfit goods whose lifetime has run out before the model is built. Each surface
        /// entry with a positive goods_dbid is matched to the goods entry with the same Id. If the
        /// config gives a lifetime (Time &gt; 0, in seconds), the remaining time is Time minus the
        /// seconds since GainTime, e.g. Time 3600 and 5000 seconds since gain leaves -1400. At zero
        /// or below, the surface ids are zeroed and the goods entry is removed. Any null input list
        /// makes it return without changes.
        /// </summary>
        private void ProcessSurfaceGoods(Server.Data.RoleData4Selector roleData4Selector)
        {
            if (roleData4Selector == null || roleData4Selector.surfaceList == null || roleData4Selector.GoodsDataList == null)
            {
                return;
            }
            if (roleData4Selector.surfaceList != null)
            {
                for (int surfaceIndex =0; surfaceIndex < roleData4Selector.surfaceList.Count; surfaceIndex++)
                {
                    Server.Data.SurfaceData surface = roleData4Selector.surfaceList[surfaceIndex];
                    if (surface.goods_dbid <= 0)
                    {
                        continue;
                    }
                    for (int i = 0; i < roleData4Selector.GoodsDataList.Count; i++)
                    {
                        if (roleData4Selector.GoodsDataList[i].Id != surface.goods_dbid)
                        {
                            continue;
                        }
                        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(roleData4Selector.GoodsDataList[i].GoodsID);
                        if (null != good && good.Time > 0)
                        {
                            DateTime gainTime = DateTime.Parse(roleData4Selector.GoodsDataList[i].GainTime);
                            DateTime time = Global.GetCorrectDateTime();
                            TimeSpan daysDiff = time - gainTime;
                            long timeSpan = Convert.ToInt64(daysDiff.TotalSeconds);
                            timeSpan = good.Time - timeSpan;
                            if (timeSpan <= 0)
                            {
                                surface.goods_dbid = 0;
                                surface.goodId = 0;
                                roleData4Selector.GoodsDataList.RemoveAt(i);
                                // The break leaves the inner loop right after RemoveAt, so indexes
                                // of the shrunken list are not used again.
                                break;
                            }
                            
                        }
                    }
                    
                }
            }
        }

		/// <summary>
		/// Receives the selected role's data: prunes expired outfits, cancels the Show3DObjects
		/// timeout and removes the previous model. The new model is only loaded for a valid role id
		/// and while the panel is active.
		/// </summary>
		public void GetRoleUsingGoodsDataList(Server.Data.RoleData4Selector roleData4Selector)
		{			
            this.ProcessSurfaceGoods(roleData4Selector);
			if (null != createRoleBackToSelectRoleTimer)
			{
				createRoleBackToSelectRoleTimer.Stop();
				createRoleBackToSelectRoleTimer.Dispose();
				createRoleBackToSelectRoleTimer.Tick = null;
				createRoleBackToSelectRoleTimer = null;
			}

            this.ClearLastRole();

			if (null == roleData4Selector || roleData4Selector.RoleID < 0)
			{				
				return;
			}
			if(aTmUIPanel!= null && aTmUIPanel.gameObject.activeInHierarchy)
			{
                // Kept so that OnWingsLoadCompleted can read the PK points of the role whose model
                // is being built.
                selectRoleData = roleData4Selector;
				aTmUIPanel.StartCoroutine(this.LoadRoleRes(roleData4Selector.Occupation, roleData4Selector.RoleSex, roleData4Selector.RoleName, roleData4Selector.GoodsDataList, roleData4Selector.MyWingData, roleData4Selector.MyShieldData, roleData4Selector.RoleEquipDataDic, roleData4Selector.mohunData,roleData4Selector.surfaceList,roleData4Selector.ExteriorGoodsList));
			}
		}

        /// <summary>
        /// Removes the current model and the pet attached next to it.
        /// </summary>
        private void ClearLastRole()
        {
            if (null != this.oldRole)
            {
                UnityEngine.Object.Destroy(this.oldRole);
            }
			DestroyShouHuChong();
        }

        /// <summary>
        /// State of the model in the scene: selectRoleData is the last role data received, oldRole
        /// the built model, and the three loaders are the loads still in progress. CurrentLoader is
        /// the scene bundle while Init3DMap holds it, and IsLoadedMap becomes true once the scene
        /// is ready.
        /// </summary>
        Server.Data.RoleData4Selector selectRoleData = null;
        UnityEngine.GameObject oldRole = null;
        RoleResLoader mCurrentRoleLoader = null;
        MoHunResLoader moHunLoader = null;
        HunQiResLoader mHunQiResLoader = null;
        UnityEngine.AssetBundle CurrentLoader;
        private bool IsLoadedMap = false;		

        /// <summary>
        /// Coroutine run on the panel: it polls every 0.1 seconds until Init3DMap has loaded the
        /// scene, then replaces any earlier model and load, and starts RoleResLoader with
        /// OnRoleLoadCompleted as callback. The waiting indicator is hidden when the loader starts,
        /// not when the model is shown.
        /// </summary>
        private System.Collections.IEnumerator LoadRoleRes
            (int occupation, int sex, string roleName
            , List<Server.Data.GoodsData> goodsDataList, Server.Data.WingData MyWingData, ShieldData MyShieldData
            , Dictionary<int, RoleEquipData> RoleEquipDir
            , Server.Data.MohunProperty moHunData =null
            ,List<Server.Data.SurfaceData> surfaceList =null
            ,List<Server.Data.GoodsData> mExteriorGoodsList = null)
        {
            Super.ShowNetWaiting(Localization.Get("STR_RoleManager_LoadRole"), false);

            while (!this.IsLoadedMap)
            {
                yield return new UnityEngine.WaitForSeconds(0.1f);
            }

            if (null != this.oldRole)
            {
                UnityEngine.Object.Destroy(this.oldRole);
                this.oldRole = null;
            }

            if (null != this.mCurrentRoleLoader)
            {
                // Stopping the earlier loader keeps a slow earlier load from finishing after this
                // one and replacing the model.
                this.mCurrentRoleLoader.Stop();                
            }            
			DestroyShouHuChong();


            RoleLoaderData roleData = new RoleLoaderData();
            roleData.goodsDataList = goodsDataList;
            roleData.occupation = occupation;
            roleData.roleSex = sex;
            // The model is put on the "Leader" layer here, and the part callbacks copy the
            // parent's layer onto wings, MoHun, HunQi and the pet.
            roleData.layer = UnityEngine.LayerMask.NameToLayer("Leader");
            roleData.wingData = MyWingData;
            roleData.RoleEquipDir = RoleEquipDir;
            roleData.moHunData = moHunData;
            roleData.surefaceList = surfaceList;
            roleData.ExteriorGoodsList = mExteriorGoodsList;
            this.mCurrentRoleLoader = new RoleResLoader(roleData, this.OnRoleLoadCompleted);

            Super.HideNetWaiting();
        }

        /// <summary>
        /// Builds the finished model: it is placed at a fixed spot facing the camera, its parts are
        /// started as separate loads parented to it, and turning, action playback and select audio
        /// are added. Nothing happens if the object or the data is missing.
        /// </summary>
        private void OnRoleLoadCompleted(RoleLoaderData data, UnityEngine.GameObject go)
        {
            this.mCurrentRoleLoader = null;
            if (!go)
            {
				return;
            }
            if(null == data)
            {
                return;
            }
            this.oldRole = go;
            //精灵类型            
            GSpriteTypes spriteType = GSpriteTypes.Other;

            // The box collider gives the model a hit area for touches.
            U3DUtils.AddBoxCollider(go, new UnityEngine.Vector3(0f, 1.2f, 0.1f), new UnityEngine.Vector3(0.4f, 2f, 0.4f), true);
            // Fixed position in the selection scene, rotated 180 degrees about Y to face the
            // camera that SetLightingAndCamera places.
            go.transform.localPosition = new UnityEngine.Vector3(-1.527f, 5.145f, -18.401f);
            go.transform.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0f, 180f, 0f));
            go.transform.localScale = UnityEngine.Vector3.one;
            go.layer = UnityEngine.LayerMask.NameToLayer("Leader");
                     
            #region -------------------佩戴翅膀显示 ----------------------

            if (null != data.wingData)
            {
                WingsLoadData wingLoadData = new WingsLoadData();
                // Wings are loaded only when the role has wing data and SetWingData produces load
                // data; the loader attaches them through OnWingsLoadCompleted.
                wingLoadData.SetWingData(data.wingData, data.occupation, false, 0, Global.Data.GetFirstSurfaceData(data.surefaceList,OutFitTypeEnum.Wing ,false),data.ExteriorGoodsList);
                if (null != wingLoadData.data)
                {
                    wingLoadData.parent = go;
                    WingsResLoader wingsLoader = new WingsResLoader(wingLoadData, this.OnWingsLoadCompleted);
                }
            }
            #endregion
            #region -------------------佩戴武器 ----------------------
            WeaponLoadData weaponLoadData = new WeaponLoadData();
            weaponLoadData.occupation = data.occupation;
            weaponLoadData.roleSex = data.roleSex;
            weaponLoadData.parent = go;
            weaponLoadData.surfaceList = data.surefaceList;
            // An empty dictionary replaces missing or empty equipment data.
            if (null != data.RoleEquipDir && data.RoleEquipDir.Count>0)
            {
                weaponLoadData.roleEquipData = data.RoleEquipDir;
            }
            else
            {
                weaponLoadData.roleEquipData = new Dictionary<int, RoleEquipData>();
            }
            if (null != data.goodsDataList)
            {
                weaponLoadData.InitWeaponDataAndHangPoints(data.goodsDataList);
            }
            else
            {
                weaponLoadData.InitWeaponDataAndHangPoints(null);
            }
            WeaponResLoader weaponLoader = new WeaponResLoader(weaponLoadData, this.OnWeaponLoaderCompleted);
            #endregion
            //--------------------------显示魔魂
            if (null != data.moHunData)
            {
                MoHunLoaderData moHunLoadData = new MoHunLoaderData();
                // MoHun and HunQi are loaded only when InitLoaderData reports success; their
                // loaders are kept in fields so Close can stop them.
                bool ret = moHunLoadData.InitLoaderData(data.moHunData);
                if (ret)
                {
                    moHunLoadData.parent = go;
                    this.moHunLoader = new MoHunResLoader(moHunLoadData, this.OnMoHunLoadCompleted);
                }
            }
            //--------------------魂器-----
            if (0 < data.HunQiSuit)
            {
                HunQiLoaderData hunqiLoadData = new HunQiLoaderData();
                bool ret = hunqiLoadData.InitLoaderData(data.HunQiSuit, Global.Data.GetFirstSurfaceData(data.surefaceList, OutFitTypeEnum.HunQi, false));
                if (ret)
                {
                    hunqiLoadData.parent = go;
                    // OnHUnQiLoadCompleted scales the HunQi by this value, so it ends at 0.6 of
                    // unit scale.
                    hunqiLoadData.scale = 0.6f;
                    mHunQiResLoader = new HunQiResLoader(hunqiLoadData, OnHUnQiLoadCompleted);
                }
            }

            #region ---------动作 - ----
            // The weapon state comes from the weapon data set up above and picks the action names
            // and the select sound.
            WeaponStates ws = weaponLoadData.CalcWeaponState();
            UnityEngine.WrapMode wm = UnityEngine.WrapMode.Loop;
            //*************出招*************//
            string attackName = SpriteBodyManager.GetActionName(spriteType, data.roleSex, GActions.Attack, ws, false, false, false, false, out wm, 1);
            //*************待机*************//
            string standName = SpriteBodyManager.GetActionName(spriteType, data.roleSex, GActions.Stand, ws, false, false, false, false, out wm, 1);
            #endregion

            // Lets the player spin the model at speed 0.5; PlayRoleActions gets the stand name as
            // an out parameter together with the special skill action name.
            go.AddComponent<SpinWithFinger>().speed = 0.5f;
            PlayRoleActions play = oldRole.AddComponent<PlayRoleActions>();
            play.Occupation = data.occupation;
            play.roleSex = data.roleSex;
            play.AttackName = PlayRoleActions.GetSpecialSkillActionName(ws, out play.StandName);
            PlayRoleActionAudio(data.occupation, ws);
            if (aTmUIPanel != null)
            {
                // If the panel was hidden while the model loaded, the model is destroyed at once.
                if (aTmUIPanel != null && !aTmUIPanel.gameObject.activeInHierarchy)
                {
                    if (null != oldRole)
                    {
                        UnityEngine.Object.Destroy(oldRole);
                    }
                }
            }

            #region 淘装
            // Suit, strengthen, outfit and equipment effects are loaded onto the model from the
            // same goods data.
            UIHelper.LoadUITaoZhuangDecoration(data.goodsDataList, go);
            UIHelper.LoadUIStrenthenDecoration(data.goodsDataList, go);
            UIHelper.LoadWaiGuanFx(data, go);
            UIHelper.LoadEquipFx(data, go);
            #endregion
        }

        /// <summary>
        /// Plays the select sound for the occupation and weapon state. Weapon states S and G count
        /// as two-handed. Occupation 0 also has a sound for state D, and occupation 1's one-handed
        /// sound is delayed by 0.2 seconds. Occupations outside 0 to 4 play nothing.
        /// </summary>
        public static void PlayRoleActionAudio(int occupation, WeaponStates weaponState)
        {
            bool IsDoubleWeapon = false;
            if (weaponState == WeaponStates.S || weaponState == WeaponStates.G)
            {
                IsDoubleWeapon = true;
            }
            else IsDoubleWeapon = false;

            if (occupation == 0) //战士
            {
                if (IsDoubleWeapon)
                {
                    UIHelper.DelayInvoke(0, (o, e) =>
                    {
                        RalroTiaManager.Instance.PlaySound("MISC_Select_ZS_Doublehand");
                    });
                }
                else if (weaponState == WeaponStates.D)
                {
                    UIHelper.DelayInvoke(0, (o, e) =>
                    {
                        RalroTiaManager.Instance.PlaySound("MISC_Select_ZS_SinglehandOther");
                    });
                }
                else
                {
                    UIHelper.DelayInvoke(0, (o, e) =>
                    {
                        RalroTiaManager.Instance.PlaySound("MISC_Select_ZS_Singlehand");
                    });
                }
            }
            if (occupation == 1) //法师
            {
                if (IsDoubleWeapon)
                {
                    UIHelper.DelayInvoke(0, (o, e) =>
                    {
                        RalroTiaManager.Instance.PlaySound("MISC_Select_FS_Doublehand");
                    });
                }
                else
                {
                    UIHelper.DelayInvoke(0.2f, (o, e) =>
                    {
                        RalroTiaManager.Instance.PlaySound("MISC_Select_FS_Singlehand");
                    });
                }
            }
            if (occupation == 2) //弓箭
            {
                if (IsDoubleWeapon)
                {
                    UIHelper.DelayInvoke(0, (o, e) =>
                    {
                        RalroTiaManager.Instance.PlaySound("MISC_Select_GS_Doublehand");
                    });
                }
                else
                {
                    UIHelper.DelayInvoke(0, (o, e) =>
                    {
                        RalroTiaManager.Instance.PlaySound("MISC_Select_GS_Singlehand");
                    });
                }


            }
            if (occupation == 3) //圣盾
            {
                if (IsDoubleWeapon)
                {
                    UIHelper.DelayInvoke(0, (o, e) =>
                    {
                        RalroTiaManager.Instance.PlaySound("MISC_Select_SD_Doublehand");
                    });
                }
                else
                {
                    UIHelper.DelayInvoke(0, (o, e) =>
                    {
                        RalroTiaManager.Instance.PlaySound("MISC_Select_SD_Singlehand");
                    });
                }
            }
            if (occupation == 4)//魔剑
            {
                if (IsDoubleWeapon)
                {
                    UIHelper.DelayInvoke(0, (o, e) =>
                    {
                        RalroTiaManager.Instance.PlaySound("MISC_Select_MJ_Doublehand");
                    });
                }
                else
                {
                    UIHelper.DelayInvoke(0, (o, e) =>
                    {
                        RalroTiaManager.Instance.PlaySound("MISC_Select_MJ_Singlehand");
                    });
                }
            }
        }
        /// <summary>
        /// Attaches a loaded HunQi at the named hang point with the parent's layer; if the hang
        /// point does not exist the object is destroyed.
        /// </summary>
        private void OnHUnQiLoadCompleted(HunQiLoaderData data, UnityEngine.GameObject go)
        {
            if (!go)
            {
                return;
            }

            UnityEngine.GameObject hangPoint = (UnityEngine.GameObject)U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
            if (null == hangPoint)
            {
                UnityEngine.Object.Destroy(go);
                return;
            }

            U3DUtils.ReplaceLayerInChildren(go, data.parent.layer);
            U3DUtils.AddChild(hangPoint, go);
            go.transform.localScale = UnityEngine.Vector3.one * data.scale;
        }

        /// <summary>
        /// Only copies the parent's layer; the object is not moved or reparented here.
        /// </summary>
        private void OnCloakLoadCompleted(CloakLoaderData data, UnityEngine.GameObject go)
        {
            U3DUtils.ReplaceLayerInChildren(go, data.parent.layer);
        }
		
		/// <summary>
		/// Replaces any existing pet with the new one. It is placed under the role's parent, so it
		/// stands beside the model instead of moving with it, then shifted by the PetFollow
		/// offsets.
		/// </summary>
		private void OnShouHuChongLoadComplete(ShouHuChongLoadData data, UnityEngine.GameObject go)
        {
            if (null == go)
            {
                return;
            }

			if(null != shouHuChongController)
			{
				UnityEngine.Object.Destroy(shouHuChongController.GameObjectInstance); 
				shouHuChongController = null;
			}
            this.shouHuChongController = go.AddComponent<ShouHuChongController>();
            U3DUtils.ReplaceLayerInChildren(go, data.parent.layer);
            shouHuChongController.InitController(go, data.parent.transform);
            if (null != data.parent.transform.parent)
            {
                U3DUtils.AddChild(data.parent.transform.parent.gameObject, go);
            }
            UnityEngine.Vector3 playerScale = go.transform.localScale;
            //*************偏移量*************//
            PetFollow script = go.GetComponent<PetFollow>();
            if (null != script)
            {
                UnityEngine.Transform pt = go.transform;
                // The offset depends on the goods category. With unit scale, ChongWu gets X -0.5,
                // Y 0, Z 0.5 and ShouHuChong gets X -0.65, Y 0.92 (taken from the X scale), Z
                // 0.14; other categories keep the script's own values.
                ItemCategories petCategory = (ItemCategories)GoodVOLogic.GetCategoriyByGoodsID(data.data.GoodsID);
                if(petCategory == ItemCategories.ChongWu)
                {
                    script.offsetX = playerScale.x * 0.5f * -1;
                    script.offsetY = 0;
                    script.offsetZ = playerScale.z * 0.5f;
                }else if(petCategory == ItemCategories.ShouHuChong)
                {
                    script.offsetX = playerScale.x * 0.65f * -1;
                    script.offsetY = playerScale.x * 0.92f;
                    script.offsetZ = playerScale.z * 0.14f;
                }
                
                // offsetX moves along the pet's forward axis and offsetZ along its right axis, so
                // with the ChongWu values above the pet moves 0.5 back and 0.5 to the right.
                pt.localPosition = pt.localPosition + pt.forward * script.offsetX + pt.up * script.offsetY + pt.right * script.offsetZ;

                script.ActionRange = 0.2f;
                script.stopRange = 0.1f;
                // Clicks on the pet go to the controller's HandlePetItemEvent.
                script.PetItemEvent = new PetItemEventHandler(this.shouHuChongController.HandlePetItemEvent);
            }

            #region Shader赋值
            // Applies the role shaders again to the pet.
            U3DUtils.LoadRoleShaderAgain(go);
            #endregion
        }
		
        /// <summary>
        /// Same attach rule as the HunQi callback, without scaling: destroy the object when its
        /// hang point is missing, otherwise copy the layer and attach.
        /// </summary>
        private void OnMoHunLoadCompleted(MoHunLoaderData data, UnityEngine.GameObject go)
        {
            if (!go)
            {
                return;
            }

            UnityEngine.GameObject hangPoint = (UnityEngine.GameObject)U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
            if (null == hangPoint)
            {
                UnityEngine.Object.Destroy(go);
                return;
            }
            U3DUtils.ReplaceLayerInChildren(go, data.parent.layer);
            U3DUtils.AddChild(hangPoint, go);
        }
        /// <summary>
        /// Same attach rule as the MoHun callback.
        /// </summary>
        public void OnShieldLoadCompleted(ShieldLoaderData data, UnityEngine.GameObject go)
        {
            if (!go)
            {
                return;
            }

            UnityEngine.GameObject hangPoint = (UnityEngine.GameObject)U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
            if (null == hangPoint)
            {
                UnityEngine.Object.Destroy(go);
                return;
            }
            U3DUtils.ReplaceLayerInChildren(go, data.parent.layer);
            U3DUtils.AddChild(hangPoint, go);
        }
        /// <summary>
        /// Attaches wings at their hang point; the parent's layer is not copied here. Wings turn
        /// red when the selected role's PK points are above zero.
        /// </summary>
        private void OnWingsLoadCompleted(WingsLoadData data, UnityEngine.GameObject go)
        {
            if (!go)
            {
                return;
            }

            UnityEngine.GameObject hangPoint = (UnityEngine.GameObject)U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
            if (null == hangPoint)
            {
                UnityEngine.Object.Destroy(go);
                return;
            }
            U3DUtils.AddChild(hangPoint, go);

            #region 根据PK点控制翅膀的颜色
            if (null != selectRoleData && selectRoleData.PKPoint > 0)
            {
                U3DUtils.SetWingColor(go, UnityEngine.Color.red);
            }
            #endregion
        }

        /// <summary>
        /// The hang point names and weapon list are index-aligned with the loaded objects, so
        /// object i goes to hangPointList[i]. Null objects are skipped and objects without a hang
        /// point are destroyed. For roleSex 1 each weapon is scaled by its config ScaleRate.
        /// </summary>
        private void OnWeaponLoaderCompleted(WeaponLoadData data, List<UnityEngine.GameObject> gameObjectList)
        {
            if (null == gameObjectList || gameObjectList.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < gameObjectList.Count; i++)
            {
                if (gameObjectList[i] == null)
                {
                    continue;
                }
                UnityEngine.GameObject hangPoint = (UnityEngine.GameObject)U3DUtils.FindGameObjectByName(data.parent, data.hangPointList[i]);
                if (null == hangPoint)
                {
                    UnityEngine.Object.Destroy(gameObjectList[i]);
                    continue;
                }
                else
                {                       
                    if (data.roleSex == 1)
                    {
                        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(data.weaponList[i].GoodsID);
                        if (null != good && null != gameObjectList[i])
                        {
                            gameObjectList[i].transform.localScale = new UnityEngine.Vector3(good.ScaleRate, good.ScaleRate, good.ScaleRate);
                        }
                    }
                    U3DUtils.AddChild(hangPoint, gameObjectList[i], true, true);                        
                    gameObjectList[i].gameObject.SetActive(true);
                }
            }
        }

		/// <summary>
		/// Destroys the pet's GameObject through its controller and forgets the controller; safe to
		/// call when there is no pet.
		/// </summary>
		public void DestroyShouHuChong()
		{
			if(null != shouHuChongController)
			{
				UnityEngine.Object.Destroy(shouHuChongController.GameObjectInstance);
				shouHuChongController = null;
			}
		}

        /// <summary>
        /// Fills the four slots from the lists and selects one. Roles beyond four are not shown.
        /// The preselected slot is the last logged-in role from PlayerPrefs, else slot 0; a
        /// toSelectIndex other than -1 overrides it. An index of 4 or more falls back to slot 0.
        /// </summary>
        public void ShowRoleListBox(int toSelectIndex = -1)
        {
            if (0 >= ListRoleIDs.Count)
            {
                // With no roles the model and pet are removed, since nothing can be selected.
                ClearLastRole();
            }
            if (null != mItemUIs)
            {
                if (ListRoleIDs.Count > 0)
                {
                    for (int i = 0; i < ListRoleIDs.Count && i < 4; i++)
                    {
                        RoleSelectorListItem itemUI = mItemUIs[i];
                        itemUI.RoleID = ListRoleIDs[i];
                        itemUI.Sex = ListRoleSexes[i];
                        itemUI.zhiyeBak.gameObject.SetActive(false);
                        // The slot shows the base occupation derived from the stored occupation
                        // value.
                        itemUI.Occupation = Global.CalcOriginalOccupationID(ListRoleOccups[i]);
                        itemUI.DeleteDeltaTicks = ListRoleDeltimeTicks[i];
                        itemUI.HintToCreate = false;
                        itemUI.FightNum = ListRoleFightNum[i];
                        itemUI.ZhuanZhiLv = ListRoleAdvanceID[i];
                        itemUI.SetNameStr(ListRoleNames[i]);
                        itemUI.SetLevelStr(string.Format("{0}",Global.SetLevel(ListRoleLevels[i])));
                    }
                }

                // Remaining slots become "create role" slots; a click on one opens creation
                // through listBox_SelectionChanged. This loop assumes mItemUIs holds four slots.
                for (int i = ListRoleIDs.Count; i < 4; i++)
                {
                    RoleSelectorListItem itemUI = mItemUIs[i];
                    itemUI.RoleID = -1;
                    itemUI.Sex = 0;
                    itemUI.zhiyeBak.gameObject.SetActive(false);
                    itemUI.Occupation = Occupation.None;
                    itemUI.HintToCreate = true;
                    itemUI.FightNum = 0;
                    itemUI.ZhuanZhiLv = 0;
                    itemUI.SetNameStr(string.Empty);
                    itemUI.SetLevelStr(string.Empty);
                    itemUI.TextBlockOccupation.Text = string.Empty;
                }
            }

            int showIndex = 0;
            if (ListRoleIDs.Count > 0)
            {
                int curLoginRoleID = UnityEngine.PlayerPrefs.GetInt("LastLoginRoleID", -1);
                if (curLoginRoleID != -1)
                {
                    int index = ListRoleIDs.IndexOf(curLoginRoleID);
                    if (index >= 0 && index < ListRoleIDs.Count)
                    {
                        showIndex = index;
                    }
                }
            }

            // Without an explicit index, the current selection is refreshed from its rebuilt slot
            // first; the selection-change call below then picks showIndex.
            if (toSelectIndex == -1)
            {
                if (null != mCurSelectRoleItem)
                {
                    SetCurSelectRoleInfo(mCurSelectRoleItem);
                }
            }
            else
            {
                showIndex = toSelectIndex;
            }

            if (ListRoleIDs.Count > 0 && null != mItemUIs)
            {
                if (showIndex >= mItemUIs.Count)
                {
                    this.listBox_SelectionChanged(mItemUIs[0].gameObject);
                }
                else
                {
                    this.listBox_SelectionChanged(mItemUIs[showIndex].gameObject);
                }
            }
            
            
        }

		/// <summary>
		/// Coroutine that loads the selection scene. The bundle is used as delivered when WWW
		/// returns one; otherwise the bytes go through Program.DecryptSceneData and
		/// AssetBundle.LoadFromMemoryAsync. Then the scene is loaded by name, the bundle is
		/// released, IsLoadedMap lets LoadRoleRes continue, and camera and lights are set.
		/// </summary>
		private System.Collections.IEnumerator Init3DMap()
		{
            this.IsLoadedMap = false;

			float begin = UnityEngine.Time.realtimeSinceStartup;

			string levelName = "00B_xuanjue";//角色选择界面的地图

			string mapload = "Map/00B_xuanjue.unity3d";
			UnityEngine.WWW www = new UnityEngine.WWW(Logic.PathUtils.WebPath(mapload));
			CubeApmAgent.MarkLoadlevel ("00B_xuanjue.unity3d", 0);
			
			yield return www;
			// A download error is only logged; the coroutine goes on to the scene load without a
			// bundle.
			if (!string.IsNullOrEmpty(www.error))
            {
                UnityEngine.Debug.LogWarning("Load Scene Error:" + www.error);
            }
			else if(www.assetBundle!=null)
			{
				CurrentLoader =www.assetBundle;
			}
			else
			{
				byte[] strD= Program.DecryptSceneData(www.bytes);
				TestGUIData.DecryptName ="00B_xuanjue.unity3d";
				// The decryption start and end times are stored in TestGUIData, as seconds since
				// the load began.
				TestGUIData.DecryptBeginTime=UnityEngine.Time.realtimeSinceStartup-begin;
				UnityEngine.AssetBundleCreateRequest abcr = UnityEngine.AssetBundle.LoadFromMemoryAsync(strD);
				yield return abcr;
				TestGUIData.DecryptEndTime=UnityEngine.Time.realtimeSinceStartup-begin;
				CurrentLoader =abcr.assetBundle;
			}			
			
			www=null;

			// The bundle must stay loaded until here, because LoadSceneAsync finds the scene by
			// name in the loaded bundle.
			UnityEngine.AsyncOperation m_AsPro = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelName);
			yield return m_AsPro;
            CubeApmAgent.MarkLoadlevelCompleted();
			
			if (null != CurrentLoader)
			{
				// Unload(false) releases the bundle data but keeps the scene objects already
				// loaded from it.
				CurrentLoader.Unload(false);
			}
			CurrentLoader =null;

			IsLoadedMap=true;

			// Camera shake is turned off so the fixed camera pose set next is kept.
			CameraShake.Instance.enabled = false;
			SetLightingAndCamera();

			LoadingMapUILogic.ClearSpeicalMapEffect ();

			// The scene root named "scene" is renamed to the level name and kept in TempScence, so
			// later calls reactivate it instead of loading it again.
			UnityEngine.GameObject showScene = UnityEngine.GameObject.Find("scene");
			if (null != showScene)
			{
				showScene.name = levelName;
				TempScence = showScene;
			}
		}

        /// <summary>
        /// Called before role creation opens: the model is destroyed and the pet only deactivated,
        /// and Show3DObjects later requests the role data again to rebuild the model.
        /// </summary>
        public void Hide3DObjects()
        {
            if (null != this.oldRole)
            {
                UnityEngine.Object.Destroy(this.oldRole);
            }
			if(null != shouHuChongController)
			{
				shouHuChongController.gameObject.SetActive(false);
			}
        }

        /// <summary>
        /// Requests the selected role's data again to rebuild the model, with a five-second timeout
        /// that only hides the waiting indicator. It then reactivates the stored scene, or starts
        /// Init3DMap under the same conditions as AddRoleList.
        /// </summary>
        public void Show3DObjects()
        {
            if (null != this.mCurSelectRoleItem)
            {
				Super.ShowNetWaiting(Localization.Get("STR_RoleManager_GetRoleData"), false);
				GameInstance.Game.SpriteGetUsingGoodsDataList(mCurSelectRoleItem.RoleID, AskRoleSelect.RoleSelect);
				createRoleBackToSelectRoleTimer = UIHelper.DelayInvoke(5, (sender,e)=>
				{//超时码
					Super.HideNetWaiting();
					createRoleBackToSelectRoleTimer =null;
				});
            }
			if (null != this.TempScence)
			{
                this.TempScence.SetActive(true);
				this.SetLightingAndCamera();
			}
			else if (ListRoleChangeLifeCount.Count > 0 && Is3DBackground && aTmUIPanel.gameObject.activeInHierarchy)
			{
				this.aTmUIPanel.StartCoroutine<bool>(this.Init3DMap());
			}
            Logic.Global.MainCamera.backgroundColor = UnityEngine.Color.black;
        }

        /// <summary>
        /// Puts the main camera and directional light in fixed poses for the selection scene. Only
        /// the far clip plane is taken from the "/CameraParams" camera when present; the background
        /// color copied from it is replaced by black at the end.
        /// </summary>
        private void SetLightingAndCamera()
        {
            CameraShake.Instance.enabled = false;
			
			Logic.Global.MainCamera.transform.localPosition = new UnityEngine.Vector3(-1.4f, 6.25f, -22.02f);
			Logic.Global.MainCamera.transform.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(2, 0, 0));
			Logic.Global.MainCamera.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);

            Logic.Global.MainCamera.farClipPlane = 1000f;
            Logic.Global.MainCamera.nearClipPlane = 0.3f;
            Logic.Global.MainCamera.fieldOfView = 35;

            
            
            UnityEngine.Light light = Logic.Global.DirectLight;
            // Falls back to the scene object named "Directional Light" when Global.DirectLight is
            // not set.
            if (!light)
            {
                if (UnityEngine.GameObject.Find("Directional Light"))
                {
                    light = UnityEngine.GameObject.Find("Directional Light").GetComponent<UnityEngine.Light>();
                }
            }
            if (light)
            {
                light.transform.localPosition = new UnityEngine.Vector3(-0.44f, 3f, -21.8f);
                light.transform.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-0.737457f, 170.9975f, -14.12854f));
                light.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                // NGUIText.ParseColor reads the hex digits at offset 0.
                light.color = NGUIText.ParseColor("0032ff", 0);
                light.intensity = 1.5f;
            }
			
			
			UnityEngine.GameObject camera_par = UnityEngine.GameObject.Find("/CameraParams");
			if(null != camera_par)
			{
				UnityEngine.Camera camera =camera_par.GetComponent("Camera") as UnityEngine.Camera;
				if(null!=camera)
				{
					Logic.Global.MainCamera.backgroundColor = camera.backgroundColor;//设置场景颜色
                    Logic.Global.MainCamera.farClipPlane = camera.farClipPlane;
				}
			}


            #region 修改默认的明亮效果
            Logic.Global.MainCamera.backgroundColor = UnityEngine.Color.black;
            #endregion
		}
		
		/// <summary>
		/// Splits seconds into hours, minutes and seconds, each formatted with the "00" pattern
		/// into the STR_RoleManager_TimeStr text; e.g. 3725 gives hours 1, minutes 2, seconds 5.
		/// </summary>
		private string FormatSecs(int secs)
		{
			string s = Server.Tools.StringUtil.substitute(Localization.Get("STR_RoleManager_TimeStr"), new object[]{
				 Global.FormatStr("00", secs/3600)
				,Global.FormatStr("00", secs%3600/60)
				,Global.FormatStr("00", secs%3600%60)
			});

			return s;
		}

        // 删除角色倒计时.
        #region
        private void Timer_Tick(System.Object sender, System.Object e)
        {
            this._UpdateShanChuJueSeCD();
        }

        /// <summary>
        /// Any running timer is detached and disposed first, so repeated AddRoleList calls never
        /// leave two timers counting down together.
        /// </summary>
        private void StartTimer()
        {
            if (null != this.Timer)
            {
                this.Timer.Tick = null;
                this.Timer.Stop();
                this.Timer.Dispose();
                this.Timer = null;

            }

            this.Timer = new DispatcherTimer("RoleSelector_Timer");            
            this.Timer.Interval = System.TimeSpan.FromSeconds(0.5);
            this.Timer.Tick = new DispatcherTimerEventHandler(this.Timer_Tick);
            this.Timer.Start();
        }

        private void StopTimer()
        {
            if (null != this.Timer)
            {
                this.Timer.Tick = null;
                this.Timer.Stop();
                this.Timer.Dispose();
                this.Timer = null;
            }
        }

        /// <summary>
        /// Runs every 0.5 seconds and updates each slot's countdown and look, plus the buttons of
        /// the selected slot. Below zero means not pending: normal face, enter and delete shown.
        /// Above zero means pending: gray face, cancel and time shown. At exactly zero, a delayed
        /// role-removal request is scheduled.
        /// </summary>
        private void _UpdateShanChuJueSeCD()
        {
            if (!this.isOpen())
            {
                return;
            }
            
            // With no selection, only the enter button is shown and no countdown runs.
            if (null == this.mItemUIs || null == this.mCurSelectRoleItem)
            {
                m_LastTime.gameObject.SetActive(false);
                if (null != m_EnterGame_Button)
                {
                    m_EnterGame_Button.gameObject.SetActive(true);
                }
                if (null != this.m_CancelDelBtn)
                {
                    this.m_CancelDelBtn.gameObject.SetActive(false);
                }
                return;
            }

            if (ListRoleIDs.Count <= 0)
            {
                return;
            }

            // Takes one second off on every second tick. index starts at 0, so a countdown of 3
            // reads 3, 2, 2, 1, 1, 0 on the next six ticks and reaches zero after three seconds.
            int nDecSecs = (index == 1) ? 1 : 0;
            index = (nDecSecs == 0) ? 1 : 0;

            for (int i = 0; i < this.mItemUIs.Count; i++)
            {
                long deSecs = 0L;

                RoleSelectorListItem item = this.mItemUIs[i];
                // Counts of -1 are never decremented, so roles not pending deletion stay at -1.
                if (item.DeleteDeltaTicks >= 0)
                {
                    item.DeleteDeltaTicks -= nDecSecs;
                }

                deSecs = item.DeleteDeltaTicks;              
                string shaderName = item.FaceImageShader.name;

                if (deSecs < 0)
                {
					if(this.mCurSelectRoleItem.Equals(item))
					{
						this.m_LastTime.gameObject.SetActive(false);
						this.m_EnterGame_Button.gameObject.SetActive(true);
						this.m_CancelDelBtn.gameObject.SetActive(false);
						this.m_DeleteRole_Button.gameObject.SetActive(true);
					}

					// The shader is only looked up and set when it changes, not on every tick.
					if("Unlit/Transparent Colored" != shaderName){
		                item.FaceImageShader = UnityEngine.Shader.Find("Unlit/Transparent Colored");
                    }
                }
                else if (deSecs > 0)
                {
					if("Unlit/Gray" != shaderName)
					{
						item.FaceImageShader = UnityEngine.Shader.Find("Unlit/Gray");
					}
                    if (this.mCurSelectRoleItem.Equals(item))
                    {
						this.m_LastTime.gameObject.SetActive(true);
						this.m_CancelDelBtn.gameObject.SetActive(true);
						this.m_DeleteRole_Button.gameObject.SetActive(false);
						this.m_EnterGame_Button.gameObject.SetActive(false);
						this.m_LastTime.text = item.GetTimeStr();
                    }
                }
                else  // 时间到，重新刷新角色列表，不然可能重新连接服务器后，该时间已为0，玩家已经不能击杀该角色
                {                    
					if("Unlit/Gray" != shaderName)
					{
						item.FaceImageShader = UnityEngine.Shader.Find("Unlit/Gray");
					}
                    if (this.mCurSelectRoleItem.Equals(item))
					{
						this.m_CancelDelBtn.gameObject.SetActive(true);
						this.m_DeleteRole_Button.gameObject.SetActive(false);
						this.m_EnterGame_Button.gameObject.SetActive(false);
                    }
                    // Repeats on each tick while the count is still zero; DelayToDO reuses the
                    // timer named by the role id, so this restarts one timer instead of creating
                    // several.
                    this.DelayToDO(item.RoleID.ToString(), new DispatcherTimerEventHandler(this.GetRoleList), 1);
                }
            }
        }

        /// <summary>
        /// Fetches or creates the timer with this name and starts it with a one-second interval;
        /// the name carries the role id that GetRoleList reads back.
        /// </summary>
        private void DelayToDO(string name, DispatcherTimerEventHandler action, float delay)
        {
            DispatcherTimer delayTimer = DispatcherTimerDriver.GetTimer(name);
            if (null == delayTimer)
            {
                delayTimer = new DispatcherTimer(name);
            }
            delayTimer.Tick = action;
            delayTimer.Interval = System.TimeSpan.FromSeconds(1);
            delayTimer.Start();
        }
		
		/// <summary>
		/// Stops the timer, parses its name back into the role id set by DelayToDO, sends the
		/// removal check and disposes the timer.
		/// </summary>
		private void GetRoleList(System.Object o, System.EventArgs e)
		{
			DispatcherTimer t = o as DispatcherTimer;
			t.Stop();
			SelectRoleUILogic.CheckRoleList(Int32.Parse(t.Name));
			t.Dispose();
		}

        /// <summary>
        /// Sends CMD_REMOVE_ROLE with the session's UserID and the role id, joined by
        /// TMTools.GetStringWithSplitStr with ":" as separator.
        /// </summary>
        public static void CheckRoleList(int roleId)
        {
            string tempData = string.Empty;
            tempData = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().UserID, roleId);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_REMOVE_ROLE, tempData);
        }

		#endregion

        #endregion
    }
}
