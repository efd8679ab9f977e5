using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AldaRix.UIEngine
{
	public abstract partial class SelroRel : TMLogicBase
	{
		/// <summary>
		/// One resource the window needs. strPath is what gets loaded and strCacheToGuiManageKey is
		/// the key under which the built form is cached in UIManage; LoadUIByPath sets both to the
		/// same path. isNeedToLoad is false when the form was already cached or when its load
		/// failed.
		/// </summary>
		public class NeedResourceInfo
		{
			/// <summary>
			/// Loaded asset, set by HandleUIResourceOK; it stays null for entries that were already
			/// cached or whose load returned null.
			/// </summary>
			public UnityEngine.Object m_resObj;

			public string strPath = string.Empty;

			public string strCacheToGuiManageKey = string.Empty;

			public bool isNeedToLoad = true;
		}

		/// <summary>
		/// Signature of onNewSatge: SetNewStageShow raises it with true and SetNewStageHide with
		/// false.
		/// </summary>
		public delegate void OnNewStage(bool show);

		/// <summary>
		/// Set by _Open and cleared by CloseOver. Close stops early while it is false, so closing
		/// an already closed window only clears head icon lists and coroutines.
		/// </summary>
		protected bool m_bIsOpen;

		/// <summary>
		/// Residency flag taken from GameUIFrameLogic in Open; OnLogOuts clears it.
		/// </summary>
		protected bool m_bIsNeedRunStar;

		protected bool m_bIsVisible;

		/// <summary>
		/// True from UILoadFinish until CloseOver.
		/// </summary>
		protected bool m_bUILoadFinish;

		/// <summary>
		/// Marks a full-screen window: it drives the UI scene hiding and camera refresh in _Open,
		/// the open counter, the camera coroutine in UILoadFinish, and disables the delayed close
		/// tween.
		/// </summary>
		protected bool m_bIsFullScreenUI;

		protected bool m_nWindowAllColse;

		/// <summary>
		/// Message id to handler for observers added through RegisterObserver, one handler per id;
		/// created on first registration and emptied when the window's listeners are removed at
		/// close.
		/// </summary>
		private Dictionary<int, Action<MUSocketConnectEventArgs>> mEvents;

		/// <summary>
		/// Success flag passed from InitFinish to InitFinishCallBack, which copies it into the
		/// visibility flag.
		/// </summary>
		private bool isFinishSuccess;

		/// <summary>
		/// Panel component of the built form. Null until InitPanel or InitFinishCustom sets it and
		/// again after CloseForm; CheckAllNeedResInfoFinish and DoLoadUIPrefab treat a non-null
		/// value as already built and do nothing.
		/// </summary>
		protected TMUIModulePanel m_aTMPanel;

		/// <summary>
		/// Root NGUI panel of the form; its depth is the window depth, and child panels are offset
		/// from it.
		/// </summary>
		private UIPanel m_aUIPanel;

		/// <summary>
		/// Set by OpenForm, which uses it to avoid loading twice, and by OnStart; cleared by OnEnd
		/// and CloseForm. SetVisible changes nothing while it is false, and HandleUIResourceOK
		/// drops results that arrive then.
		/// </summary>
		private bool m_bOpen;

		/// <summary>
		/// Stays -1 until _Open puts it 10 above the top depth of the window's level.
		/// </summary>
		protected int m_nWindowDepth = -1;

		/// <summary>
		/// Enables the start tweens that UILoadFinish adds, and gates the OnOpenPublicUIDelegate
		/// call when no tweens are built.
		/// </summary>
		public bool IsShowStartTween = true;

		/// <summary>
		/// OnClose only runs from CloseOver when this was set through IsOnClose; CloseOver clears
		/// it after the call.
		/// </summary>
		private bool isOnClose;

		/// <summary>
		/// Lock ID to the running routine and the object hosting it, so at most one routine runs
		/// per ID.
		/// </summary>
		private DictionaryView<string, StartCoroutineInfo> CoroutineDic = new DictionaryView<string, StartCoroutineInfo>();

		/// <summary>
		/// When true, icons handed out by GetGoodsIcon are tracked and returned to the pool when
		/// the window closes.
		/// </summary>
		public bool ManagerGoodsIcon = true;

		protected List<GoodsIcon> ManagerIcons = new List<GoodsIcon>();

		/// <summary>
		/// When true, CloseOver reopens the window recorded for this type in
		/// TMUITool.CurToPrevUITypeDic. CloseOver sets it back to true at its end, so clearing it
		/// only affects the next close.
		/// </summary>
		protected bool m_nOpenPrevUI = true;

		/// <summary>
		/// Timer waiting for the close tween to end. While it is set, a second Close skips the wait
		/// and calls CloseOver at once, which also stops and disposes the timer.
		/// </summary>
		private DispatcherTimer delayClose;

		/// <summary>
		/// Set by UILoadFinish when it builds tweens; called with a window type, it plays them in
		/// reverse only when the type is this window's own.
		/// </summary>
		public Action<E_UIWindows_Type> CloseByPublicUIDelegate;

		/// <summary>
		/// Called by UILoadFinish with the current open window type when the panel has no
		/// AutoUIAnimInfo children and start tweens are enabled.
		/// </summary>
		public Action<E_UIWindows_Type> OnOpenPublicUIDelegate;

		/// <summary>
		/// Told the panel's new active state each time OnStart, OnEnd or SetVisible switches the
		/// panel object.
		/// </summary>
		public DisableBack TMUIVisibleCallBack;

		public bool PlayCloseAudio = true;

		/// <summary>
		/// Resources for this window in the order they were added; the last entry is the one the
		/// window is built from.
		/// </summary>
		private List<NeedResourceInfo> m_ltNeedResource = new List<NeedResourceInfo>();

		/// <summary>
		/// Entries whose load returned null. They are taken out of m_ltNeedResource once all loads
		/// settle, and CloseForm still removes any cached form under their keys.
		/// </summary>
		private List<NeedResourceInfo> m_ltTempNeedDelete = new List<NeedResourceInfo>();

		public static OnNewStage onNewSatge;

		/// <summary>
		/// One-shot close callback: CloseOver runs it only when isOnClose is set, then clears both.
		/// </summary>
		public Action OnClose;

		public Action OnClickClose;

		/// <summary>
		/// Open ID to the textures that should show that ID's downloaded head image, filled only in
		/// non-NB mode. HeadIconLoadCallBack finds its targets here, and Close empties it, so a
		/// download that finishes later updates nothing.
		/// </summary>
		private Dictionary<string, ListView<HeadIconTexture>> m_HeadIconTexDic = new Dictionary<string, ListView<HeadIconTexture>>();

		/// <summary>
		/// Count of open full-screen windows shared by all windows. _Open raises it for every
		/// full-screen window, CloseOver lowers it for every one but the public UI, and the UI
		/// sound flag is cleared at zero or below. With two full-screen windows open it is 2;
		/// closing one leaves 1 and the flag stays set.
		/// </summary>
		private static int uiOpenCount;

		/// <summary>
		/// Key to the Time.time of the last accepted click, read and written only by canClick.
		/// </summary>
		private static Dictionary<string, float> btnDic = new Dictionary<string, float>();

		/// <summary>
		/// Integer form of the window type, as passed to UserHelpManager when loading finishes.
		/// </summary>
		public virtual int GetUIWindowType()
		{
			return (int)UIWinowsType();
		}

		public abstract E_UIWindows_Type UIWinowsType();

		/// <summary>
		/// Default level for windows that do not override it. The level chooses the parent object
		/// in DoLoadUIPrefab, the depth base in _Open, and whether stages are hidden and scenes
		/// shown.
		/// </summary>
		public virtual E_UIWindow_Level UIWindowLevel()
		{
			return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
		}

		/// <summary>
		/// Subclass hook with the load result. UILoadFinish calls it when asked to run load-finish
		/// actions, and OnStart calls it directly after a resident window is shown again.
		/// </summary>
		protected abstract void OnUILoadFinish(bool bSuccess);

		public bool bIsOpen
		{
			get
			{
				return this.m_bIsOpen;
			}
		}

		public bool bIsNeedStart
		{
			get
			{
				return this.m_bIsNeedRunStar;
			}
		}

		public bool bSetVisible
		{
			get
			{
				return this.m_bIsVisible;
			}
            // The field changes even when SetVisible does nothing because the panel is missing or
            // not open.
            set
            {
                m_bIsVisible = value;
                SetVisible(m_bIsVisible);
            }
		}

		public bool isUILoadFinish
		{
			get
			{
				return this.m_bUILoadFinish;
			}
		}

		public TMUIModulePanel aTmUIPanel
		{
			get
			{
				return this.m_aTMPanel;
			}
			set
			{
				this.m_aTMPanel = value;
			}
		}

		public UIPanel aUIPanel
		{
			get
			{
				return this.m_aUIPanel;
			}
			set
			{
				this.m_aUIPanel = value;
			}
		}

		/// <summary>
		/// True between OpenForm or OnStart and OnEnd or CloseForm.
		/// </summary>
		public bool DesignerOpen
		{
			get
			{
				return this.m_bOpen;
			}
		}

		public bool IsFullscreenUI()
		{
			return this.m_bIsFullScreenUI;
		}

		public int WindowDepth
		{
			get
			{
				return this.m_nWindowDepth;
			}
			// Frame logic is told first, then the new depth goes to the root panel and every child
			// panel. _Open writes the field directly without this notice, and InitPanel applies
			// the stored depth later.
			set
			{
				this.m_nWindowDepth = value;
				GameUIFrameLogic.OnWindowDepthChanged(this.UIWindowLevel(), this.m_nWindowDepth);
				this.SetWindowDepth(this.m_nWindowDepth);
			}
		}

		public bool WindowAllColse
		{
			get
			{
				return this.m_nWindowAllColse;
			}
		}

		public bool IsOnClose
		{
			set
			{
				this.isOnClose = value;
			}
		}

		/// <summary>
		/// Starts routine on the main game object when isMainGame is set, otherwise on the window's
		/// panel. It returns without starting anything, and without touching any entry, when
		/// routine is null, the main game is missing, or the panel is missing or inactive. Starting
		/// again under the same LockID first stops the earlier routine, so starting "refresh" twice
		/// leaves only the second running.
		/// </summary>
		protected void StartCoroutine(IEnumerator routine, string LockID, bool isMainGame = false)
		{
			if (routine == null)
			{
				return;
			}
			if (isMainGame)
			{
				if (MainGame._current == null)
				{
					return;
				}
			}
			else
			{
				if (this.aTmUIPanel == null)
				{
					return;
				}
				if (!this.aTmUIPanel.isActiveAndEnabled)
				{
					return;
				}
			}
			if (!this.CoroutineDic.ContainsKey(LockID))
			{
				StartCoroutineInfo value = new StartCoroutineInfo();
				value.routine = routine;
				value.isMainGame = isMainGame;
				this.CoroutineDic.Add(LockID, value);
			}
			else
			{
				// The earlier routine is stopped on the host recorded with it, which may differ
				// from the host of the new one.
				if (this.CoroutineDic[LockID].isMainGame)
				{
					MainGame._current.StopCoroutine(this.CoroutineDic[LockID].routine);
				}
				else
				{
					this.aTmUIPanel.StopCoroutine(this.CoroutineDic[LockID].routine);
				}
				this.CoroutineDic[LockID].routine = routine;
				this.CoroutineDic[LockID].isMainGame = isMainGame;
			}
			if (isMainGame)
			{
				MainGame._current.StartCoroutine(routine);
			}
			else
			{
				this.aTmUIPanel.StartCoroutine(routine);
			}
		}

		private static void UpdateWindowLevelTopDepth()
		{
		}

		/// <summary>
		/// Takes an icon from the GoodIconManager pool and fills it with data, which may be null.
		/// When ManagerGoodsIcon is set the icon is tracked so that CloseOver returns it.
		/// </summary>
		public GoodsIcon GetGoodsIcon(Server.Data.GoodsData data = null)
		{
			GoodsIcon goodsIcon = GoodIconManager.GetGoodsIcon();
			goodsIcon.SetGoodsIcon(data);
			if (this.ManagerGoodsIcon)
			{
				this.ManagerIcons.Add(goodsIcon);
			}
			return goodsIcon;
		}

		/// <summary>
		/// Returns every tracked icon to the pool and empties the list, skipping null slots.
		/// Nothing happens while ManagerGoodsIcon is false, so icons tracked earlier stay in the
		/// list.
		/// </summary>
		protected virtual void ReleaseGoodIcons()
		{
			if (this.ManagerGoodsIcon)
			{
				for (int i = 0; i < this.ManagerIcons.Count; i++)
				{
					GoodsIcon goodsIcon = this.ManagerIcons[i];
					if (goodsIcon != null)
					{
						GoodIconManager.ReleaseGoodsIcon(goodsIcon);
					}
				}
				this.ManagerIcons.Clear();
			}
		}

		/// <summary>
		/// Stops tracking one icon and returns it to the pool even if it was never tracked.
		/// </summary>
		protected virtual void ReleaseGoodIcons(GoodsIcon icon)
		{
			if (this.ManagerIcons != null)
			{
				this.ManagerIcons.Remove(icon);
			}
			GoodIconManager.ReleaseGoodsIcon(icon);
		}

		public bool OpenPrevUI
		{
			get
			{
				return this.m_nOpenPrevUI;
			}
			set
			{
				this.m_nOpenPrevUI = value;
			}
		}

		/// <summary>
		/// Registers one handler per message id with the NotificationCenter and remembers it so
		/// that close can unregister it. A second registration for the same id logs an error and
		/// keeps the first handler; the new one is not registered anywhere.
		/// </summary>
		public void RegisterObserver(int messageId, Action<MUSocketConnectEventArgs> action)
		{
			if (this.mEvents == null)
			{
				this.mEvents = new Dictionary<int, Action<MUSocketConnectEventArgs>>(2);
			}
			if (this.mEvents.ContainsKey(messageId))
			{
				Debug.LogError("can't add RegisterObserver");
			}
			else
			{
				this.mEvents[messageId] = action;
				MELLALIA.Framework.NotificationCenter.Instance.RegisterObserver(messageId, action);
			}
		}

		/// <summary>
		/// An id that was never registered only logs an error. Otherwise the id is forgotten and
		/// the action passed in, not the stored one, is unregistered from the center.
		/// </summary>
		public void UnRegisterObserver(int messageId, Action<MUSocketConnectEventArgs> action)
		{
			if (this.mEvents == null || !this.mEvents.ContainsKey(messageId))
			{
				Debug.LogErrorFormat("can't found messageId:{0}", new object[]
				{
					messageId
				});
			}
			else
			{
				this.mEvents.Remove(messageId);
				MELLALIA.Framework.NotificationCenter.Instance.UnRegisterObserver(messageId, action);
			}
		}

		/// <summary>
		/// Shared opening steps: UI scene and lighting for full-screen windows, camera and sound
		/// bookkeeping, depth, the open flag, server listeners, stage hiding for parent-level
		/// windows, registration with frame logic and the manager, and finally the public bars. The
		/// bars are skipped when the public UI is already open.
		/// </summary>
		protected void _Open()
		{
			E_UIWindow_Level e_UIWindow_Level = this.UIWindowLevel();
			E_UIWindows_Type e_UIWindows_Type = this.UIWinowsType();
			// Only windows named in UINameDic at the normal full-screen level hide the main close
			// UIs. Among those, full-screen ones hide the UI scene except for the two listed
			// types, the skill UI also hides the simple scene, and lighting is set for the type.
			if (GameUIFrameLogic.GetInstance().UINameDic.ContainsKey((int)e_UIWindows_Type) && e_UIWindow_Level == E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen)
			{
				GameUIFrameLogic.GetInstance().HideAllMainCloseUI();
				if (this.m_bIsFullScreenUI)
				{
					switch (e_UIWindows_Type)
					{
					case E_UIWindows_Type.E_UIWindow_NewDragonUI:
					case E_UIWindows_Type.E_UIWindows_PROBABILITY:
						break;
					default:
						UISceneManager.Instance.ShowUIScene(false);
						break;
					}
					if (e_UIWindows_Type == E_UIWindows_Type.E_UIWindows_SkillUI)
					{
						UISceneManager.Instance.HidUISceneSimple();
					}
					UISceneManager.Instance.SetLighting(this.UIWinowsType());
				}
			}
			// Each full-screen open refreshes cameras with false and adds to the shared count that
			// CloseOver lowers.
			if (this.m_bIsFullScreenUI)
			{
				if (UIManage.GetInstance().MainCamera != null)
				{
					UIManage.GetInstance().RefreshCameras(false);
				}
				SelroRel.uiOpenCount++;
				RalroTia.RalroTiaManager.Instance.AudioMixer.mIsPlayingGameUISound = true;
			}
			// For example, a top depth of 200 on this level gives 210. The panel receives this
			// value later in InitPanel.
			this.m_nWindowDepth = GameUIFrameLogic.GetTopDepthByWindowLevel(e_UIWindow_Level) + 10;
			this.m_bIsOpen = true;
			this.AddListenerToGameEventComMangerPtr();
			// Parent-level windows hide the stage objects; CloseOver shows them again when no
			// other parent-level window is open.
			if (this.UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_Parent)
			{
				SelroRel.SetNewStageHide();
			}
			GameUIFrameLogic.GetInstance().PushUI(this);
			SelroRelManager.GetInstance().AddUI(this);
			PublicUILogic m_iPublicUILogic = GameUIFrameLogic.GetInstance().m_iPublicUILogic;
			if (m_iPublicUILogic != null && m_iPublicUILogic.isOpen())
			{
				return;
			}
			// For types that need the public UI, windows named in UINameDic open the top bar and
			// the others open the full public UI, each only if not already open.
			if (TMUITool.GetWindowTypeIsNeedPublicUI(this.UIWinowsType()))
			{
				if (GameUIFrameLogic.GetInstance().UINameDic.ContainsKey((int)this.UIWinowsType()))
				{
					PublicTopUILogic m_iPublicTopUILogic = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
					if (m_iPublicTopUILogic != null && !m_iPublicTopUILogic.isOpen())
					{
						m_iPublicTopUILogic.Open();
					}
				}
				else if (m_iPublicUILogic != null && !m_iPublicUILogic.isOpen())
				{
					m_iPublicUILogic.Open();
				}
			}
		}

		/// <summary>
		/// The residency flag is read after opening; a resident window is kept and hidden at close
		/// instead of being destroyed.
		/// </summary>
		public virtual void Open()
		{
			this._Open();
			this.m_bIsNeedRunStar = GameUIFrameLogic.GetInstance().GetUIIsResident(this.UIWinowsType());
		}

		/// <summary>
		/// Reopens a window whose panel was kept. InitFinish runs with load-finish actions off, so
		/// InitializeComponent and OnUILoadFinish are skipped there, and OnUILoadFinish(true) is
		/// called once at the end after the panel is active.
		/// </summary>
		public virtual void OnStart()
		{
			this._Open();
			this.m_bOpen = true;
			if (this.aTmUIPanel != null)
			{
				AutomaticResetTweenToBeginning component = this.aTmUIPanel.GetComponent<AutomaticResetTweenToBeginning>();
				if (null != component && component.enabled)
				{
					component.resetCloseTween();
				}
			}
			this.InitFinish(true, false);
			if (this.m_aTMPanel != null)
			{
				this.m_aTMPanel.gameObject.SetActive(true);
				if (this.TMUIVisibleCallBack != null)
				{
					this.TMUIVisibleCallBack(true);
				}
			}
			this.OnUILoadFinish(true);
		}

		/// <summary>
		/// Hides the panel but keeps it and its resources; clearing m_bOpen makes SetVisible ignore
		/// calls until OnStart.
		/// </summary>
		public virtual void OnEnd()
		{
			this.m_bOpen = false;
			if (this.m_aTMPanel != null)
			{
				this.m_aTMPanel.gameObject.SetActive(false);
				if (this.TMUIVisibleCallBack != null)
				{
					this.TMUIVisibleCallBack(false);
				}
			}
		}

		/// <summary>
		/// Destroys the panel and resources even for a resident window, and clears the flag so it
		/// is not restarted.
		/// </summary>
		public virtual void OnLogOuts()
		{
			this.CloseForm();
			this.m_bIsNeedRunStar = false;
		}

		/// <summary>
		/// Switches the UI root and the anchor camera to a 1334 by 750 reference size;
		/// ResetUICameraHeight switches both back to 960 by 540.
		/// </summary>
		private void SetNewUICameraHeight()
		{
			UIManage.GetInstance().GameUIRoot.GetComponent<UIRoot>().manualHeight = 750;
			UIManage.GetInstance().GameUIRoot.GetComponent<UIRoot>().UpdateScale(true);
			MyAnchorCamera component = UIManage.GetInstance().UICamera.GetComponent<MyAnchorCamera>();
			component.suitableUI_width = 1334f;
			component.suitableUI_height = 750f;
			component.ForceUpdateCameraMatrix();
		}

		private void ResetUICameraHeight()
		{
			UIManage.GetInstance().GameUIRoot.GetComponent<UIRoot>().manualHeight = 540;
			MyAnchorCamera component = UIManage.GetInstance().UICamera.GetComponent<MyAnchorCamera>();
			UIManage.GetInstance().GameUIRoot.GetComponent<UIRoot>().UpdateScale(true);
			component.suitableUI_width = 960f;
			component.suitableUI_height = 540f;
			component.ForceUpdateCameraMatrix();
		}

		/// <summary>
		/// Stops every tracked routine on the host it was started on and forgets them all.
		/// </summary>
		protected void StopCoroutine()
		{
			DictionaryView<string, StartCoroutineInfo>.Enumerator enumerator = this.CoroutineDic.GetEnumerator();
			while (enumerator.MoveNext())
			{
				StartCoroutineInfo value = enumerator.Current.Value;
				if (value.isMainGame)
				{
					MainGame._current.StopCoroutine(value.routine);
				}
				else
				{
					this.aTmUIPanel.StopCoroutine(value.routine);
				}
			}
			this.CoroutineDic.Clear();
		}

		public virtual void SetParam(object param)
		{
		}

		/// <summary>
		/// Head icon lists and coroutines are cleared even when the window is already closed. For
		/// an open window the tab delegate is dropped, CloseOver runs now or after the close tween,
		/// and frame logic is told of the close right away, before a delayed CloseOver has run.
		/// </summary>
		public virtual void Close()
		{
			Dictionary<string, ListView<HeadIconTexture>>.Enumerator enumerator = this.m_HeadIconTexDic.GetEnumerator();
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, ListView<HeadIconTexture>> current = enumerator.Current;
				if (current.Value != null)
				{
					enumerator.Current.Value.Clear();
				}
			}
			enumerator.Dispose();
			this.m_HeadIconTexDic.Clear();
			this.StopCoroutine();
			if (!this.m_bIsOpen)
			{
				return;
			}
			if (this.aTmUIPanel)
			{
				this.aTmUIPanel.SetTabDelegate(null);
			}
			// closeTweenSeconds is the close tween length in seconds. Only windows that allow delayed close (not
			// full screen and not the two public bars) play it while their panel is active.
			// Otherwise, or when the length is zero, CloseOver runs at once.
			float closeTweenSeconds = 0f;
			if (this.aTmUIPanel != null && this.aTmUIPanel.isActiveAndEnabled && this.IsDelayClose())
			{
				AutomaticResetTweenToBeginning component = this.aTmUIPanel.GetComponent<AutomaticResetTweenToBeginning>();
				if (null != component && component.IsOpenTween && component.IsPlayTween)
				{
					closeTweenSeconds = component.PlayCloseTween();
				}
			}
			// For example, a close tween of 0.3 seconds runs CloseOver 0.3 seconds later through
			// DelayInvoke.
			if (closeTweenSeconds > 0f && this.delayClose == null)
			{
				this.delayClose = UIHelper.DelayInvoke(closeTweenSeconds, delegate(object s, EventArgs e)
				{
					this.CloseOver();
				});
			}
			else
			{
				this.CloseOver();
			}
			GameUIFrameLogic.GetInstance().OnUIClose(this.UIWindowLevel(), this.UIWinowsType());
		}

		/// <summary>
		/// True for windows that are not full screen and are neither public bar; only these wait
		/// for a close tween.
		/// </summary>
		private bool IsDelayClose()
		{
			return !this.IsFullscreenUI() && this.UIWinowsType() != E_UIWindows_Type.E_UIWindows_PublicLeftUI && this.UIWinowsType() != E_UIWindows_Type.E_UIWindows_PublicUI;
		}

		/// <summary>
		/// The getter returns true when the panel has no tween component; both getter and setter
		/// need the panel to be set.
		/// </summary>
		public bool IsPlayTween
		{
			get
			{
				AutomaticResetTweenToBeginning component = this.aTmUIPanel.GetComponent<AutomaticResetTweenToBeginning>();
				return !(component != null) || component.IsPlayTween;
			}
			set
			{
				AutomaticResetTweenToBeginning component = this.aTmUIPanel.GetComponent<AutomaticResetTweenToBeginning>();
				if (component != null)
				{
					component.IsPlayTween = value;
				}
			}
		}

		/// <summary>
		/// Finishes a close: camera and sound bookkeeping for full-screen windows, stage and UI
		/// scene restore, release of icons and registrations, then either hide or destroy,
		/// reopening of the previous window and the one-shot close callback.
		/// </summary>
		private void CloseOver()
		{
			this.m_bIsVisible = false;
			if (this.delayClose != null)
			{
				this.delayClose.Stop();
				this.delayClose.Dispose();
				this.delayClose = null;
			}
			if (this.m_bIsFullScreenUI && this.UIWinowsType() != E_UIWindows_Type.E_UIWindows_PublicUI)
			{
				if (this.aTmUIPanel != null)
				{
					this.aTmUIPanel.StopCoroutine(this.SetMainCameraEnable());
				}
				if (UIManage.GetInstance().MainCamera != null)
				{
					UIManage.GetInstance().RefreshCameras(true);
				}
				SelroRel.uiOpenCount--;
				if (SelroRel.uiOpenCount <= 0)
				{
					RalroTia.RalroTiaManager.Instance.AudioMixer.mIsPlayingGameUISound = false;
				}
			}
			// The stage comes back only when neither the game guide nor the NPC dialog is visible
			// and GetOpenUIByWindowLevel reports no open parent-level window for this type.
			if (this.UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_Parent)
			{
				if (GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic == null || !GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic.bSetVisible)
				{
					if (PlayZone.GetInstance().NpcDialogPart == null || !PlayZone.GetInstance().NpcDialogPart.bSetVisible)
					{
						int openParentCount = GameUIFrameLogic.GetInstance().GetOpenUIByWindowLevel(E_UIWindow_Level.E_UIWindow_Level_Parent, this.UIWinowsType()).Count;
						if (openParentCount <= 0)
						{
							SelroRel.SetNewStageShow();
						}
					}
				}
			}
			// When the last normal full-screen window named in UINameDic closes, other than the
			// branch task UI, the UI scene is hidden and the main UI and joystick come back.
			if (GameUIFrameLogic.GetInstance().UINameDic.ContainsKey((int)this.UIWinowsType()) && this.UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen && this.UIWinowsType() != E_UIWindows_Type.E_UIWindows_ZhiXianTaskUI)
			{
				int openFullScreenCount = GameUIFrameLogic.GetInstance().GetOpenUIByWindowLevel(E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen, this.UIWinowsType()).Count;
				if (openFullScreenCount <= 0)
				{
					UISceneManager.Instance.HideUIScene();
					if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
					{
						GameUIFrameLogic.GetInstance().m_MainUILogic.SetVisible(true);
					}
					JoystickLogic.SetJoyStickState(true);
				}
			}
			// Registrations and flags are cleared before the panel is hidden or destroyed.
			this.ReleaseGoodIcons();
			GameUIFrameLogic.GetInstance().RemoveUI(this.UIWinowsType());
			SelroRelManager.GetInstance().ReMoveUI(this);
			this.m_bIsOpen = false;
			this.m_bUILoadFinish = false;
			this.RemoveListenerGameEventToComMangerPtr();
			// Resident windows only hide their panel; the others destroy their forms and the
			// instance.
			if (GameUIFrameLogic.GetInstance().GetUIIsResident(this.UIWinowsType()))
			{
				this.OnEnd();
			}
			else
			{
				this.CloseForm();
			}
			// Reopens the window recorded as coming before this one; with the SelectTab handling
			// the reopened window also selects the stored tab, if it is open.
			if (this.m_nOpenPrevUI)
			{
				int key = (int)this.UIWinowsType();
				if (TMUITool.CurToPrevUITypeDic != null && TMUITool.CurToPrevUITypeDic.ContainsKey(key))
				{
					TMUITool.OpenUIParam openUIParam = TMUITool.CurToPrevUITypeDic[key];
					TMUITool.UI(openUIParam.uiType, true, false, true, true, null);
					TMUITool.OpenUIHandleType handleType = openUIParam.handleType;
					if (handleType != TMUITool.OpenUIHandleType.None)
					{
						if (handleType == TMUITool.OpenUIHandleType.SelectTab)
						{
							SelroRel uIInstanceByType = GameUIFrameLogic.GetInstance().GetUIInstanceByType(openUIParam.uiType);
							if (uIInstanceByType != null && uIInstanceByType.isOpen())
							{
								uIInstanceByType.aTmUIPanel.SelectTab((int)openUIParam.handleParam);
							}
						}
					}
				}
			}
			if (this.isOnClose && this.OnClose != null)
			{
				this.OnClose();
				this.isOnClose = false;
				this.OnClose = null;
			}
			this.OpenPrevUI = true;
		}

		/// <summary>
		/// Closes through the public bar path in TMUITool; NONE stands for this window's own type.
		/// </summary>
		public virtual void CloseByPublicUI(Action callBack = null, bool isUseTween = true, E_UIWindows_Type type = E_UIWindows_Type.NONE)
		{
			if (type == E_UIWindows_Type.NONE)
			{
				TMUITool.UIByPublic(this.UIWinowsType(), false, callBack, isUseTween, string.Empty, null);
			}
			else
			{
				TMUITool.UIByPublic(type, false, callBack, isUseTween, string.Empty, null);
			}
		}

		public bool isOpen()
		{
			return this.m_bIsOpen;
		}

		public virtual void Update(float deltaTime)
		{
		}

		/// <summary>
		/// An opening window registers its server messages (RegisterSocketEvent); closing drops
		/// them all, so a closed window receives none.
		/// </summary>
		protected override void AddListenerToGameEventComMangerPtr()
		{
			this.RegisterSocketEvent();
		}

		/// <summary>
		/// Unregisters every stored handler from the center and empties the map; does nothing when
		/// no observer was ever registered.
		/// </summary>
		protected override void RemoveListenerGameEventToComMangerPtr()
		{
			if (this.mEvents == null)
			{
				return;
			}
			foreach (KeyValuePair<int, Action<MUSocketConnectEventArgs>> item in this.mEvents)
			{
				MELLALIA.Framework.NotificationCenter.Instance.UnRegisterObserver(item.Key, item.Value);
			}
			this.mEvents.Clear();
		}

		/// <summary>
		/// Waits three seconds, then refreshes cameras with false if the main camera exists.
		/// </summary>
		private IEnumerator SetMainCameraEnable()
		{
			yield return new WaitForSeconds(3f);
			if (UIManage.GetInstance().MainCamera != null)
			{
				UIManage.GetInstance().RefreshCameras(false);
			}
			yield break;
		}

		/// <summary>
		/// Only stores the action; CloseOver runs it only when IsOnClose was also set to true.
		/// </summary>
		public virtual void SetCloseHandle(Action closeAct)
		{
			this.OnClose = closeAct;
		}

		/// <summary>
		/// Handler on the panel's visibility callback. The first show starts the delayed camera
		/// refresh. A hide unregisters the handler, so it fires for only one show cycle after it is
		/// hooked; a hide as the closed window's panel goes, after the window has let it go, has no
		/// panel to unregister from.
		/// </summary>
		private void OnUIVisble(bool show)
		{
			if (show)
			{
				this.aTmUIPanel.StartCoroutine(this.SetMainCameraEnable());
			}
			else if (this.aTmUIPanel != null)
			{
				this.aTmUIPanel.Callback -= new DisableBack(this.OnUIVisble);
			}
		}

		/// <summary>
		/// On panel show, shows the UI scene again for full-screen windows at the normal
		/// full-screen level named in UINameDic.
		/// </summary>
		private void ResetUICamera(bool show)
		{
			if (show && GameUIFrameLogic.GetInstance().UINameDic.ContainsKey((int)this.UIWinowsType()) && this.UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen && this.m_bIsFullScreenUI)
			{
				UISceneManager.Instance.ShowUIScene(true);
			}
		}

		/// <summary>
		/// Runs once the panel exists: camera hooks, scaling, start tweens, closing chat, the
		/// subclass hook, help notice and stack sorting.
		/// </summary>
		private void UILoadFinish(bool bSuccess, bool isRunLoadFinishAction = true)
		{
			this.m_bUILoadFinish = true;
			// A full-screen panel that is already active starts the delayed camera refresh now. An
			// inactive one refreshes cameras immediately and waits for its first show through
			// OnUIVisble.
			if (this.m_bIsFullScreenUI && this.aTmUIPanel != null)
			{
				this.aTmUIPanel.Callback += new DisableBack(this.ResetUICamera);
				if (this.aTmUIPanel.gameObject.activeInHierarchy)
				{
					this.aTmUIPanel.StartCoroutine(this.SetMainCameraEnable());
				}
				else
				{
					this.aTmUIPanel.Callback += new DisableBack(this.OnUIVisble);
					if (UIManage.GetInstance().MainCamera != null)
					{
						UIManage.GetInstance().RefreshCameras(false);
					}
				}
			}
			if (this.aTmUIPanel != null)
			{
				E_UIWindows_Type windowType = this.UIWinowsType();
				E_UIWindow_Level windowLevel = this.UIWindowLevel();
				// Windows not named in UINameDic and not main, chat or main-level windows are
				// scaled to 1.39 unless keepScale exempts them. A public UI panel named with
				// "FullScreen_PublicUI_New" keeps its scale, while one with any other name is
				// scaled.
				if (!GameUIFrameLogic.GetInstance().UINameDic.ContainsKey((int)windowType) && windowType != E_UIWindows_Type.E_UIWindows_MainUI && windowType != E_UIWindows_Type.E_UIWindows_ChatUI && windowLevel != E_UIWindow_Level.E_UIWindow_Level_MainUI && windowLevel != E_UIWindow_Level.E_UIWindow_Level_MainUIClose && windowLevel != E_UIWindow_Level.E_UIWindow_Level_MainUICloseTop)
				{
					string panelName = this.aTmUIPanel.transform.name;
					bool keepScale = (windowType == E_UIWindows_Type.E_UIWindows_PublicLeftUI && panelName.StartsWith("PublicNewLeftUI"))
						|| (windowType == E_UIWindows_Type.E_UIWindows_PublicUI && panelName.StartsWith("FullScreen_PublicUI_New"))
						|| windowType == E_UIWindows_Type.E_UIWindows_PlayGameGuideUI
						|| windowType == E_UIWindows_Type.E_UIWindows_GrapeUpSuccess
						|| windowType == E_UIWindows_Type.E_UIWindows_MainHint
						|| windowType == E_UIWindows_Type.E_UIWindows_GongNengYuGao
						|| windowType == E_UIWindows_Type.E_UIWindows_GFyingImage
						|| windowType == E_UIWindows_Type.E_UIWindow_CaiJiTip
						|| windowType == E_UIWindows_Type.E_UIWindows_SystemErrorTextUI
						|| windowType == E_UIWindows_Type.E_UIWindows_UpdateUI
						|| windowType == E_UIWindows_Type.NONE
						|| windowType == E_UIWindows_Type.E_UIWindows_KeyBoard
						|| windowType == E_UIWindows_Type.E_UIWindow_ChuanSongMapTip;
					if (!keepScale)
					{
						this.aTmUIPanel.transform.localScale = new Vector3(1.39f, 1.39f, 1.39f);
					}
				}
				// Tweens are built only when AutoUIAnimInfo children exist and the panel has no
				// tween component yet, so a reused panel does not get them twice.
				AutoUIAnimInfo[] animInfos = this.aTmUIPanel.transform.GetComponentsInChildren<AutoUIAnimInfo>();
				if (animInfos != null && animInfos.Length > 0)
				{
					AutomaticResetTweenToBeginning autoTween = this.aTmUIPanel.transform.GetComponent<AutomaticResetTweenToBeginning>();
					if (autoTween == null)
					{
						autoTween = this.aTmUIPanel.transform.gameObject.AddComponent<AutomaticResetTweenToBeginning>();
						for (int i = 0; i < animInfos.Length; i++)
						{
							AutoUIAnimInfo animInfo = animInfos[i];
							if (animInfo.IsTweenPositon)
							{
								TweenPosition tweenPosition = animInfo.transform.gameObject.AddComponent<TweenPosition>();
								tweenPosition.enabled = this.IsShowStartTween;
								tweenPosition.duration = animInfo.TweenPosDuration;
								// Left starts MoveTargetPos to the left of the current x and Right
								// that far to the right; Top and Bottom use MoveTargetPos as an
								// absolute y. With a current position of (100, 50) and 300: Left
								// starts at (-200, 50), Right at (400, 50), Top at (100, 300),
								// each moving to (100, 50).
								if (animInfo.MoveDirect == TransDirect.Left || animInfo.MoveDirect == TransDirect.Right)
								{
									tweenPosition.from = new Vector3((animInfo.MoveDirect != TransDirect.Right) ? (animInfo.CurrLocalPos.x - animInfo.MoveTargetPos) : (animInfo.MoveTargetPos + animInfo.CurrLocalPos.x), animInfo.CurrLocalPos.y, 0f);
									tweenPosition.to = animInfo.CurrLocalPos;
								}
								else if (animInfo.MoveDirect == TransDirect.Top || animInfo.MoveDirect == TransDirect.Bottom)
								{
									tweenPosition.from = new Vector3(animInfo.CurrLocalPos.x, (float)animInfo.MoveTargetPos, 0f);
									tweenPosition.to = animInfo.CurrLocalPos;
								}
								if (animInfo.TweenPosCurve != null)
								{
									tweenPosition.animationCurve = animInfo.TweenPosCurve;
								}
								// The new tween goes first and the existing ones follow, so [A, B]
								// becomes [N, A, B].
								int positionCount = 0;
								if (autoTween.myTweenPosition != null)
								{
									positionCount = autoTween.myTweenPosition.Length;
								}
								TweenPosition[] tweenPositions = new TweenPosition[positionCount + 1];
								tweenPositions[0] = tweenPosition;
								if (autoTween.myTweenPosition != null)
								{
									autoTween.myTweenPosition.CopyTo(tweenPositions, 1);
								}
								autoTween.myTweenPosition = tweenPositions;
							}
							if (animInfo.IsTweenAlpha)
							{
								TweenAlpha tweenAlpha = animInfo.transform.gameObject.AddComponent<TweenAlpha>();
								tweenAlpha.enabled = this.IsShowStartTween;
								tweenAlpha.from = 0f;
								tweenAlpha.to = 1f;
								if (animInfo.TweenAlphaCurve != null)
								{
									tweenAlpha.animationCurve = animInfo.TweenAlphaCurve;
								}
								tweenAlpha.duration = animInfo.TweenAlphaDuration;
								int alphaCount = 0;
								if (autoTween.myTweenAlpha != null)
								{
									alphaCount = autoTween.myTweenAlpha.Length;
								}
								TweenAlpha[] tweenAlphas = new TweenAlpha[alphaCount + 1];
								tweenAlphas[0] = tweenAlpha;
								if (autoTween.myTweenAlpha != null)
								{
									autoTween.myTweenAlpha.CopyTo(tweenAlphas, 1);
								}
								autoTween.myTweenAlpha = tweenAlphas;
							}
						}
						// The captured component reverses every tween it owns when the public
						// close names this window's type.
						this.CloseByPublicUIDelegate = delegate(E_UIWindows_Type type)
						{
							if (type == this.UIWinowsType() && autoTween != null)
							{
								autoTween.SetAllTweenPlayReverse();
							}
						};
					}
				}
				else if (this.IsShowStartTween && this.OnOpenPublicUIDelegate != null)
				{
					this.OnOpenPublicUIDelegate(TMUITool.GetCurOpenWindowType());
				}
			}
			// Chat closes when a window whose level value is 3000 or more loads, unless the type
			// is one of those listed.
			if (ChatUILogic.Instance != null && ChatUILogic.Instance.isOpen() && (int)this.UIWindowLevel() >= 3000)
			{
				E_UIWindows_Type curType = this.UIWinowsType();
				if (curType != E_UIWindows_Type.E_UIWindows_MainHint && curType != E_UIWindows_Type.E_UIWindows_GoodIconTip && curType != E_UIWindows_Type.E_UIWindows_BaodianGuide && curType != E_UIWindows_Type.E_UIWindows_SystemErrorTextUI && curType != E_UIWindows_Type.E_UIWindows_FightTeamAnswer && curType != E_UIWindows_Type.E_UIWindows_FireAndAnswer && curType != E_UIWindows_Type.E_UIWindow_CaiJiTip)
				{
					ChatUILogic.Instance.Close();
				}
			}
			// The subclass hook runs only when load-finish actions are on; help and stack sorting
			// always run.
			if (isRunLoadFinishAction)
			{
				this.OnUILoadFinish(bSuccess);
			}
			UserHelpManager.Instance.OnOpenUI(this.GetUIWindowType());
			GameUIFrameLogic.GetInstance().SortStackOpenUI();
		}

		/// <summary>
		/// Takes the manager's shared visibility and applies it to this window's panel.
		/// </summary>
		public virtual void RefreshVisible()
		{
			this.m_bIsVisible = SelroRelManager.GetInstance().AllUIVisble;
			this.SetVisible(this.m_bIsVisible);
		}

		/// <summary>
		/// Subclass hook called with the load result before UILoadFinish, only when load-finish
		/// actions are on.
		/// </summary>
		protected virtual void InitializeComponent(bool bSuccess)
		{
		}

		/// <summary>
		/// Destroys the cached form under every resource key, including failed ones, drops the
		/// panel references and asks frame logic to destroy this instance. The next open must
		/// instantiate the form again.
		/// </summary>
		private void CloseForm()
		{
			if (this.m_ltNeedResource != null)
			{
				for (int i = 0; i < this.m_ltNeedResource.Count; i++)
				{
					if (this.m_ltNeedResource[i] != null)
					{
						this.RemoveForm(this.m_ltNeedResource[i].strCacheToGuiManageKey);
					}
				}
				this.m_ltNeedResource.Clear();
			}
			if (this.m_ltTempNeedDelete != null)
			{
				for (int j = 0; j < this.m_ltTempNeedDelete.Count; j++)
				{
					if (this.m_ltTempNeedDelete[j] != null)
					{
						this.RemoveForm(this.m_ltTempNeedDelete[j].strCacheToGuiManageKey);
					}
				}
				this.m_ltTempNeedDelete.Clear();
			}
			if (this.m_aTMPanel != null)
			{
				this.m_aTMPanel = null;
			}
			if (this.m_aUIPanel != null)
			{
				this.m_aUIPanel = null;
			}
			this.m_bOpen = false;
			GameUIFrameLogic.GetInstance().DestroyUIInstance(this);
		}

		/// <summary>
		/// The path serves as both load path and cache key. Order matters, because the last added
		/// entry becomes the window, and duplicates are not checked.
		/// </summary>
		protected void LoadUIByPath(string _strResPath)
		{
			NeedResourceInfo needResourceInfo = new NeedResourceInfo();
			needResourceInfo.strPath = _strResPath;
			needResourceInfo.strCacheToGuiManageKey = _strResPath;
			this.m_ltNeedResource.Add(needResourceInfo);
		}

		/// <summary>
		/// Returns the first entry whose load path matches exactly, or null.
		/// </summary>
		protected NeedResourceInfo GetResObject(string strResPath)
		{
			for (int i = 0; i < this.m_ltNeedResource.Count; i++)
			{
				if (this.m_ltNeedResource[i].strPath == strResPath)
				{
					return this.m_ltNeedResource[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Acts only while the window is open and has a panel; the active state and the callback
		/// change together.
		/// </summary>
		protected virtual void SetVisible(bool bVisible)
		{
			if (this.m_aTMPanel != null && this.m_bOpen)
			{
				this.m_aTMPanel.gameObject.SetActive(bVisible);
				if (this.TMUIVisibleCallBack != null)
				{
					this.TMUIVisibleCallBack(bVisible);
				}
			}
		}

		/// <summary>
		/// Both panel references must be set; child panels are updated right after the root.
		/// </summary>
		private void SetWindowDepth(int nDepth)
		{
			if (this.m_aTMPanel != null && this.m_aUIPanel != null)
			{
				this.m_aUIPanel.depth = nDepth;
				this.InitChildUIPanelDepth();
			}
		}

		/// <summary>
		/// Each child panel sits at the window depth plus its relative depth, for example 210 plus
		/// 5 gives 215.
		/// </summary>
		private void InitChildUIPanelDepth()
		{
			if (this.m_aTMPanel != null && this.m_aTMPanel.m_allChildUIPanel != null)
			{
				for (int i = 0; i < this.m_aTMPanel.m_allChildUIPanel.Length; i++)
				{
					UIPanel aUIPanel = this.m_aTMPanel.m_allChildUIPanel[i].m_aUIPanel;
					if (null != aUIPanel)
					{
						aUIPanel.depth = this.WindowDepth + this.m_aTMPanel.m_allChildUIPanel[i].RelativeDepth;
					}
				}
			}
		}

		/// <summary>
		/// The success flag drives the callback chain; tweens play forward afterwards, so a
		/// component just added in UILoadFinish is included.
		/// </summary>
		private void InitFinish(bool bSuccess, bool isRunLoadFinishAction = true)
		{
			this.isFinishSuccess = bSuccess;
			this.InitFinishCallBack(isRunLoadFinishAction);
			if (this.aTmUIPanel != null)
			{
				AutomaticResetTweenToBeginning component = this.aTmUIPanel.GetComponent<AutomaticResetTweenToBeginning>();
				if (null != component && component.enabled)
				{
					component.SetAllTweenPlayForward();
				}
			}
		}

		/// <summary>
		/// The visibility flag follows the success flag. Windows at the main close level are then
		/// hidden when the UI scene is showing.
		/// </summary>
		private void InitFinishCallBack(bool isRunLoadFinishAction = true)
		{
			this.m_bIsVisible = this.isFinishSuccess;
			if (isRunLoadFinishAction)
			{
				this.InitializeComponent(this.isFinishSuccess);
			}
			this.UILoadFinish(this.isFinishSuccess, isRunLoadFinishAction);
			if (this.UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_MainUIClose && UISceneManager.Instance.IsUISceneShow())
			{
				this.bSetVisible = false;
			}
		}

		/// <summary>
		/// True only for a space character; other whitespace is not checked.
		/// </summary>
		private bool isHaveSpace(string String)
		{
			if (String.IndexOf(" ") >= 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Loads each needed resource that is not cached yet. An empty path or one with a space
		/// logs an error and stops at that entry, so the entries after it are not loaded and the
		/// completion check is not reached.
		/// </summary>
		protected void OpenForm()
		{
			if (this.m_bOpen)
			{
				return;
			}
			this.m_bOpen = true;
			for (int i = 0; i < this.m_ltNeedResource.Count; i++)
			{
				if (string.IsNullOrEmpty(this.m_ltNeedResource[i].strPath) || this.isHaveSpace(this.m_ltNeedResource[i].strPath))
				{
					MUDebug.LogError(new string[]
					{
						"路径有空格或者是空的路径!!!"
					});
					return;
				}
				// An empty cache key always loads; a key found in the UIManage cache is marked as
				// not needing a load.
				if (!string.IsNullOrEmpty(this.m_ltNeedResource[i].strCacheToGuiManageKey) && !UIManage.GetInstance().isHaveDownLoad(this.m_ltNeedResource[i].strCacheToGuiManageKey))
				{
					this.m_ltNeedResource[i].isNeedToLoad = true;
					this.LoadResource(this.m_ltNeedResource[i].strPath, new UIManage.OnResourceReady(this.HandleUIResourceOK));
				}
				else
				{
					this.m_ltNeedResource[i].isNeedToLoad = false;
				}
			}
			// Covers the case where nothing had to be loaded; otherwise each load result runs the
			// check again.
			this.CheckAllNeedResInfoFinish();
		}

		/// <summary>
		/// Loading hook, by default through UIManage; results come back through callBack with the
		/// path and the asset.
		/// </summary>
		protected virtual void LoadResource(string path, UIManage.OnResourceReady callBack)
		{
			UIManage.GetInstance().LoadResource(path, callBack);
		}

		/// <summary>
		/// Builds the panel once no entry is still waiting: an entry waits while it has no asset,
		/// still needs a load, and no cached form exists for its path. The window is built from the
		/// last entry, a cached form when it needed no load and its loaded asset otherwise. An
		/// empty list or an existing panel does nothing.
		/// </summary>
		private void CheckAllNeedResInfoFinish()
		{
			if (this.m_aTMPanel != null)
			{
				return;
			}
			bool allLoaded = true;
			NeedResourceInfo needResourceInfo = null;
			for (int i = 0; i < this.m_ltNeedResource.Count; i++)
			{
				if (this.m_ltNeedResource[i].m_resObj == null && this.m_ltNeedResource[i].isNeedToLoad && null == UIManage.GetInstance().GetFormToList(this.m_ltNeedResource[i].strPath))
				{
					allLoaded = false;
				}
				needResourceInfo = this.m_ltNeedResource[i];
			}
			if (allLoaded && needResourceInfo != null)
			{
				for (int j = 0; j < this.m_ltTempNeedDelete.Count; j++)
				{
					this.m_ltNeedResource.Remove(this.m_ltTempNeedDelete[j]);
				}
				// A last entry whose load failed also takes this branch; with no cached form
				// InitPanel fails and InitFinish reports false.
				if (!needResourceInfo.isNeedToLoad)
				{
					if (this.InitPanel(UIManage.GetInstance().GetFormToList(needResourceInfo.strCacheToGuiManageKey)))
					{
						this.InitFinish(true, true);
					}
					else
					{
						this.InitFinish(false, true);
					}
				}
				else
				{
					this.DoLoadUIPrefab(needResourceInfo.m_resObj, needResourceInfo.strCacheToGuiManageKey);
				}
			}
		}

		/// <summary>
		/// Activates the object and takes its panel components if none are set yet. A missing
		/// UIPanel logs an error and fails; otherwise the root and child panel depths are applied.
		/// </summary>
		protected virtual bool InitPanel(UnityEngine.GameObject ui)
		{
			if (null == ui)
			{
				return false;
			}
			ui.SetActive(true);
			if (null == this.m_aTMPanel)
			{
				this.m_aTMPanel = ui.GetComponent<TMUIModulePanel>();
			}
			if (null == this.m_aUIPanel)
			{
				this.m_aUIPanel = ui.GetComponent<UIPanel>();
				if (null == this.m_aUIPanel)
				{
					MUDebug.LogError(new string[]
					{
						"This UI Root No Find UIPanel"
					});
					return false;
				}
			}
			if (this.m_aUIPanel != null)
			{
				this.m_aUIPanel.depth = this.WindowDepth;
			}
			this.InitChildUIPanelDepth();
			return true;
		}

		/// <summary>
		/// Results that arrive after the window stopped opening are logged and dropped. The first
		/// entry with the path takes the asset, or on null is marked as failed and queued for
		/// removal; either way completion is checked again.
		/// </summary>
		private void HandleUIResourceOK(string path, UnityEngine.Object res)
		{
			if (!this.m_bOpen)
			{
				MUDebug.LogError(new string[]
				{
					"HandleUIResourceOK Error m_bOpen == False",
					path
				});
				return;
			}
			for (int i = 0; i < this.m_ltNeedResource.Count; i++)
			{
				SelroRel.NeedResourceInfo needResourceInfo = this.m_ltNeedResource[i];
				if (needResourceInfo.strPath == path)
				{
					if (res != null)
					{
						needResourceInfo.m_resObj = res;
					}
					else
					{
						MUDebug.LogError(new string[]
						{
							"Down E_MainForm Error = " + path
						});
						needResourceInfo.isNeedToLoad = false;
						this.m_ltTempNeedDelete.Add(this.m_ltNeedResource[i]);
					}
					break;
				}
			}
			this.CheckAllNeedResInfoFinish();
		}

		/// <summary>
		/// Instantiates the prefab, sets up its panels, caches it under the key and parents it
		/// under the special stage for parent-level windows or the new stage otherwise. Local
		/// position is kept and scale reset to one before UILoadFinish may rescale it. The early
		/// returns for an existing panel, a null prefab or a failed instance do not call
		/// InitFinish.
		/// </summary>
		private void DoLoadUIPrefab(UnityEngine.Object prefab, string strFormPath)
		{
			if (this.m_aTMPanel != null)
			{
				MUDebug.LogError(new string[]
				{
					"Repeat to open the Form"
				});
				return;
			}
			if (prefab == null)
			{
				MUDebug.LogError(new string[]
				{
					"can't open Form"
				});
				return;
			}
			UnityEngine.GameObject gameObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(prefab);
			if (gameObject == null)
			{
				MUDebug.LogError(new string[]
				{
					"prefab is not a GameObject Instantiate Fail"
				});
				return;
			}
			if (!this.InitPanel(gameObject))
			{
				this.InitFinish(false, true);
				return;
			}
			UIManage.GetInstance().SetFormToList(strFormPath, gameObject);
			UnityEngine.GameObject parent = null;
			if (this.UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_Parent)
			{
				parent = GameAppRoot.m_MainGame.SpecialStage.gameObject;
			}
			else
			{
				parent = GameAppRoot.m_MainGame.NewStage.gameObject;
			}
			// The form stays cached even though InitFinish is not reached here.
			if (parent == null)
			{
				return;
			}
			Vector3 localPosition = gameObject.transform.localPosition;
			gameObject.transform.parent = parent.transform;
			gameObject.gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = localPosition;
			this.InitFinish(true, true);
		}

		/// <summary>
		/// Uses a panel supplied by the caller instead of loading one and runs the full finish
		/// chain; the root UIPanel reference is not set here.
		/// </summary>
		public void InitFinishCustom(TMUIModulePanel modulePanel)
		{
			this.aTmUIPanel = modulePanel;
			this.InitFinish(true, true);
		}

		/// <summary>
		/// Destroys the cached object and forgets its key; an unknown key does nothing.
		/// </summary>
		private void RemoveForm(string formName)
		{
			UnityEngine.GameObject formToList = UIManage.GetInstance().GetFormToList(formName);
			if (null == formToList)
			{
				return;
			}
			UnityEngine.Object.Destroy(formToList);
			UIManage.GetInstance().RemoveForm(formName);
		}

		/// <summary>
		/// Activates both stage objects, notifies listeners, then refreshes the main UI if it is
		/// open.
		/// </summary>
		public static void SetNewStageShow()
		{
			GameAppRoot.m_MainGame.NewStage.gameObject.SetActive(true);
			GameAppRoot.m_MainGame.Stage.gameObject.SetActive(true);
			if (SelroRel.onNewSatge != null)
			{
				SelroRel.onNewSatge(true);
			}
			MainUILogic m_MainUILogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
			if (m_MainUILogic != null && m_MainUILogic.isOpen())
			{
				m_MainUILogic.RefreshUI();
			}
		}

		/// <summary>
		/// Tidies the main UI, hides both stages, refreshes cameras if the main camera is disabled,
		/// notifies listeners and hides the simple UI scene. The main camera reference must exist.
		/// </summary>
		public static void SetNewStageHide()
		{
			MainUILogic m_MainUILogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
			if (m_MainUILogic != null && m_MainUILogic.isOpen())
			{
				m_MainUILogic.HideMapTip();
				m_MainUILogic.InitHpMpStste();
			}
			GameAppRoot.m_MainGame.NewStage.gameObject.SetActive(false);
			GameAppRoot.m_MainGame.Stage.gameObject.SetActive(false);
			if (!UIManage.GetInstance().MainCamera.enabled)
			{
				UIManage.GetInstance().RefreshCameras(true);
			}
			if (SelroRel.onNewSatge != null)
			{
				SelroRel.onNewSatge(false);
			}
			UISceneManager.Instance.HidUISceneSimple();
		}

		/// <summary>
		/// True only when both stage objects are active themselves.
		/// </summary>
		public static bool IsNewStageShow()
		{
			return GameAppRoot.m_MainGame.NewStage.gameObject.activeSelf && GameAppRoot.m_MainGame.Stage.gameObject.activeSelf;
		}

		protected UIProgressBar GetUIProgressBar(string barName)
		{
			return this.GetUIProgressBar(barName, null);
		}

		/// <summary>
		/// A null eObj searches this window's panel. An eObj without its own module panel returns
		/// its own UIProgressBar instead, and any other case returns the first bar with exactly
		/// that name, or null.
		/// </summary>
		protected UIProgressBar GetUIProgressBar(string barName, UnityEngine.GameObject eObj)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (eObj == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = eObj.gameObject.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel && null != eObj)
			{
				return eObj.gameObject.GetComponent<UIProgressBar>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allUIProgressBar == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allUIProgressBar.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allUIProgressBar[i]) && !(tMUIModulePanel.m_allUIProgressBar[i].name != barName))
				{
					return tMUIModulePanel.m_allUIProgressBar[i];
				}
			}
			return null;
		}

		protected UILabel GetLabel(string LabName)
		{
			return this.GetLabel(LabName, null);
		}

		/// <summary>
		/// Same search and fallback as the progress bar lookup: an eObj with no module panel
		/// returns its own UILabel.
		/// </summary>
		protected UILabel GetLabel(string LabName, UnityEngine.GameObject eObj)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (eObj == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = eObj.gameObject.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel && null != eObj)
			{
				return eObj.gameObject.GetComponent<UILabel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allUILabel == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allUILabel.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allUILabel[i]) && !(tMUIModulePanel.m_allUILabel[i].name != LabName))
				{
					return tMUIModulePanel.m_allUILabel[i];
				}
			}
			return null;
		}

		protected UIToggle GetToggle(string strName)
		{
			return this.GetToggle(strName, null);
		}

		/// <summary>
		/// Unlike the label lookup, an eObj without a module panel yields null; the first toggle
		/// with the exact name wins.
		/// </summary>
		protected UIToggle GetToggle(string strName, UnityEngine.GameObject eObj)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (eObj == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = eObj.gameObject.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allUIToggle == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allUIToggle.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allUIToggle[i]) && !(tMUIModulePanel.m_allUIToggle[i].name != strName))
				{
					return tMUIModulePanel.m_allUIToggle[i];
				}
			}
			return null;
		}

		protected UIImageButton GetImageButton(string strBtnName)
		{
			return this.GetImageButton(strBtnName, null);
		}

		/// <summary>
		/// First image button with the exact name in this window's panel or in eObj's module panel.
		/// </summary>
		protected UIImageButton GetImageButton(string strBtnName, UnityEngine.GameObject eObj)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (eObj == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = eObj.gameObject.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allUIImageBtn == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allUIImageBtn.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allUIImageBtn[i]) && !(tMUIModulePanel.m_allUIImageBtn[i].name != strBtnName))
				{
					return tMUIModulePanel.m_allUIImageBtn[i];
				}
			}
			return null;
		}

		/// <summary>
		/// First network image with the exact name; null when the chosen panel has none.
		/// </summary>
		protected ShowNetImage GetNetImage(string strNetImageName, UnityEngine.GameObject eObj)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (eObj == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = eObj.gameObject.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allNetImage == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allNetImage.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allNetImage[i]) && !(tMUIModulePanel.m_allNetImage[i].name != strNetImageName))
				{
					return tMUIModulePanel.m_allNetImage[i];
				}
			}
			return null;
		}

		protected ShowNetImage GetNetImage(string strBtnName)
		{
			return this.GetNetImage(strBtnName, null);
		}

		/// <summary>
		/// Searches this window's object array first, then each module panel under the window
		/// including the root one, and finally the whole hierarchy by name. The panel must be set.
		/// </summary>
		public UnityEngine.GameObject GetGameObjectFromAllPanel(string strBtnName)
		{
			UnityEngine.GameObject gameObject = this.GetGameObject(strBtnName);
			if (gameObject == null)
			{
				TMUIModulePanel[] componentsInChildren = this.aTmUIPanel.transform.GetComponentsInChildren<TMUIModulePanel>();
				if (componentsInChildren != null && componentsInChildren.Length > 0)
				{
					for (int i = 0; i < componentsInChildren.Length; i++)
					{
						gameObject = this.GetGameObject(strBtnName, componentsInChildren[i].gameObject);
						if (gameObject != null)
						{
							break;
						}
					}
				}
			}
			if (gameObject == null)
			{
				gameObject = this.GetGameObjectFromAllTransform(strBtnName);
			}
			return gameObject;
		}

		public UnityEngine.GameObject GetGameObjectFromAllTransform(string strBtnName)
		{
			UnityEngine.GameObject result = U3DUtils.FindGameObjectByName(this.aTmUIPanel.gameObject, strBtnName);
			return result;
		}

		/// <summary>
		/// Same two array stages as the game object search, with no hierarchy fallback.
		/// </summary>
		public UIButton GetButtonFromAllPanel(string strBtnName)
		{
			UIButton uIButton = this.GetButton(strBtnName);
			if (uIButton == null)
			{
				TMUIModulePanel[] componentsInChildren = this.aTmUIPanel.transform.GetComponentsInChildren<TMUIModulePanel>();
				if (componentsInChildren != null && componentsInChildren.Length > 0)
				{
					for (int i = 0; i < componentsInChildren.Length; i++)
					{
						uIButton = this.GetButton(strBtnName, componentsInChildren[i].gameObject);
						if (uIButton != null)
						{
							break;
						}
					}
				}
			}
			return uIButton;
		}

		public UIButton GetButton(string strBtnName)
		{
			return this.GetButton(strBtnName, null);
		}

		protected UIButton GetButton(string strBtnName, UnityEngine.GameObject eObj)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (eObj == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = eObj.gameObject.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allUIButton == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allUIButton.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allUIButton[i]) && !(tMUIModulePanel.m_allUIButton[i].name != strBtnName))
				{
					return tMUIModulePanel.m_allUIButton[i];
				}
			}
			return null;
		}

		/// <summary>
		/// For each module panel the tab image buttons are also compared by name when its button
		/// array has no match.
		/// </summary>
		public TMButton GetTMButtonFromAllPanel(string strBtnName)
		{
			TMButton tMButton = this.GetTMButton(strBtnName);
			if (tMButton == null)
			{
				TMUIModulePanel[] componentsInChildren = this.aTmUIPanel.transform.GetComponentsInChildren<TMUIModulePanel>();
				if (componentsInChildren != null && componentsInChildren.Length > 0)
				{
					for (int i = 0; i < componentsInChildren.Length; i++)
					{
						tMButton = this.GetTMButton(strBtnName, componentsInChildren[i].gameObject);
						if (tMButton == null && componentsInChildren[i].tabs != null)
						{
							for (int j = 0; j < componentsInChildren[i].tabs.Length; j++)
							{
								if (componentsInChildren[i].tabs[j] != null && componentsInChildren[i].tabs[j].imageBtn != null && componentsInChildren[i].tabs[j].imageBtn.name == strBtnName)
								{
									tMButton = componentsInChildren[i].tabs[j].imageBtn;
									break;
								}
							}
						}
						if (tMButton != null)
						{
							break;
						}
					}
				}
			}
			return tMButton;
		}

		protected TMButton GetTMButton(string strBtnName)
		{
			return this.GetTMButton(strBtnName, null);
		}

		/// <summary>
		/// First TMButton with the exact name in the chosen module panel's array.
		/// </summary>
		protected TMButton GetTMButton(string strBtnName, UnityEngine.GameObject eObj)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (eObj == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = eObj.gameObject.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allTMButton == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allTMButton.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allTMButton[i]) && !(tMUIModulePanel.m_allTMButton[i].name != strBtnName))
				{
					return tMUIModulePanel.m_allTMButton[i];
				}
			}
			return null;
		}

		protected UISprite GetSprite(string strSpriteName)
		{
			return this.GetSprite(strSpriteName, null);
		}

		/// <summary>
		/// First sprite with the exact name; the sprite setters below rely on this lookup and do
		/// nothing when it returns null.
		/// </summary>
		protected UISprite GetSprite(string strSpriteName, UnityEngine.GameObject eObj)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (eObj == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = eObj.gameObject.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allUISprite == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allUISprite.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allUISprite[i]) && !(tMUIModulePanel.m_allUISprite[i].name != strSpriteName))
				{
					return tMUIModulePanel.m_allUISprite[i];
				}
			}
			return null;
		}

		protected UITable GetTable(string strTableName)
		{
			return this.GetTable(strTableName, null);
		}

		protected UITable GetTable(string strTableName, UnityEngine.GameObject eObj)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (eObj == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = eObj.gameObject.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allUITable == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allUITable.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allUITable[i]) && !(tMUIModulePanel.m_allUITable[i].name != strTableName))
				{
					return tMUIModulePanel.m_allUITable[i];
				}
			}
			return null;
		}

		public UnityEngine.GameObject GetGameObject(string strObjectName)
		{
			return this.GetGameObject(strObjectName, null);
		}

		/// <summary>
		/// First object with the exact name in the chosen module panel's object array; the
		/// all-panel search builds on it.
		/// </summary>
		protected UnityEngine.GameObject GetGameObject(string strObjectName, UnityEngine.GameObject eObj)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (eObj == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = eObj.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allGameObject == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allGameObject.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allGameObject[i]) && !(tMUIModulePanel.m_allGameObject[i].name != strObjectName))
				{
					return tMUIModulePanel.m_allGameObject[i];
				}
			}
			return null;
		}

		protected UISlider GetSlider(string strSliderName)
		{
			return this.GetSlider(strSliderName, null);
		}

		/// <summary>
		/// aFather selects the module panel the same way eObj does in the other lookups.
		/// </summary>
		protected UISlider GetSlider(string strSliderName, UnityEngine.GameObject aFather)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (aFather == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = aFather.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allUISlider == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allUISlider.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allUISlider[i]) && !(tMUIModulePanel.m_allUISlider[i].name != strSliderName))
				{
					return tMUIModulePanel.m_allUISlider[i];
				}
			}
			return null;
		}

		protected TMSlider GetTMSlider(string sliderName)
		{
			return this.GetTMSlider(sliderName, null);
		}

		protected TMSlider GetTMSlider(string sliderName, UnityEngine.GameObject aFather)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (aFather == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = aFather.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allTMSlider == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allTMSlider.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allTMSlider[i]) && !(tMUIModulePanel.m_allTMSlider[i].name != sliderName))
				{
					return tMUIModulePanel.m_allTMSlider[i];
				}
			}
			return null;
		}

		protected UIGrid GetGrid(string strGridName)
		{
			return this.GetGrid(strGridName, null);
		}

		protected UIGrid GetGrid(string strGridName, UnityEngine.GameObject aFather)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (aFather == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = aFather.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allUIGrid == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allUIGrid.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allUIGrid[i]) && !(tMUIModulePanel.m_allUIGrid[i].name != strGridName))
				{
					return tMUIModulePanel.m_allUIGrid[i];
				}
			}
			return null;
		}

		protected UIScrollBar GetScrollBar(string scrollName)
		{
			return this.GetScrollBar(scrollName, null);
		}

		protected UIScrollBar GetScrollBar(string scrollName, UnityEngine.GameObject eObj)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (eObj == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = eObj.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allUIScrollBar == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allUIScrollBar.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allUIScrollBar[i]) && !(tMUIModulePanel.m_allUIScrollBar[i].name != scrollName))
				{
					return tMUIModulePanel.m_allUIScrollBar[i];
				}
			}
			return null;
		}

		protected UITexture GetUITexture(string strUITextureName)
		{
			return this.GetUITexture(strUITextureName, null);
		}

		protected UITexture GetUITexture(string strUITextureName, UnityEngine.GameObject eObj)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (eObj == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = eObj.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allUITexture == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allUITexture.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allUITexture[i]) && !(tMUIModulePanel.m_allUITexture[i].name != strUITextureName))
				{
					return tMUIModulePanel.m_allUITexture[i];
				}
			}
			return null;
		}

		protected UITweener GetUITweener(string strUITweener)
		{
			return this.GetUITweener(strUITweener, null);
		}

		protected UITweener GetUITweener(string strUITweener, UnityEngine.GameObject eObj)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (eObj == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = eObj.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allUITweener == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allUITweener.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allUITweener[i]) && !(tMUIModulePanel.m_allUITweener[i].name != strUITweener))
				{
					return tMUIModulePanel.m_allUITweener[i];
				}
			}
			return null;
		}

		protected UIInput GetUIInput(string strUIInputName)
		{
			return this.GetUIInput(strUIInputName, null);
		}

		protected UIInput GetUIInput(string strUIInputName, UnityEngine.GameObject eObj)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (eObj == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = eObj.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allUIInput == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allUIInput.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allUIInput[i]) && !(tMUIModulePanel.m_allUIInput[i].name != strUIInputName))
				{
					return tMUIModulePanel.m_allUIInput[i];
				}
			}
			return null;
		}

		protected UIScrollView GetUIScrollView(string strUIScrollView)
		{
			return this.GetUIScrollView(strUIScrollView, null);
		}

		protected UIScrollView GetUIScrollView(string strUIScrollView, UnityEngine.GameObject aFather)
		{
			TMUIModulePanel tMUIModulePanel = null;
			if (aFather == null)
			{
				tMUIModulePanel = this.m_aTMPanel;
			}
			else
			{
				tMUIModulePanel = aFather.GetComponent<TMUIModulePanel>();
			}
			if (null == tMUIModulePanel || tMUIModulePanel.m_allUIScrollView == null)
			{
				return null;
			}
			for (int i = 0; i < tMUIModulePanel.m_allUIScrollView.Length; i++)
			{
				if (!(null == tMUIModulePanel.m_allUIScrollView[i]) && !(tMUIModulePanel.m_allUIScrollView[i].name != strUIScrollView))
				{
					return tMUIModulePanel.m_allUIScrollView[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Needs the panel to be set; returns null when it has no tween component.
		/// </summary>
		protected AutomaticResetTweenToBeginning GetAutoMaticResetAnim()
		{
			return this.m_aTMPanel.transform.GetComponent<AutomaticResetTweenToBeginning>();
		}

		/// <summary>
		/// Searches components in obj's children, which leaves out inactive objects. An exact name
		/// match wins, then the first name containing strName: for "Btn", a child named "Btn" is
		/// preferred over "BtnClose".
		/// </summary>
		protected T GetNGUICompnnet<T>(string strName, UnityEngine.GameObject obj) where T : Component
		{
			if (null == obj)
			{
				return (T)((object)null);
			}
			T[] componentsInChildren = obj.GetComponentsInChildren<T>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				if (componentsInChildren[i].name == strName)
				{
					return componentsInChildren[i];
				}
			}
			for (int j = 0; j < componentsInChildren.Length; j++)
			{
				if (componentsInChildren[j].name.Contains(strName))
				{
					return componentsInChildren[j];
				}
			}
			return (T)((object)null);
		}

		/// <summary>
		/// Click throttle per key. Asked for "buy" with 1 second: a click at 5.0 passes, 5.4 fails,
		/// 6.2 passes and becomes the new stamp; failed clicks leave the stamp alone. Once 10 keys
		/// are stored the whole map is cleared first, so every key may click again.
		/// </summary>
		public static bool canClick(string key, float timeStamp)
		{
			if (SelroRel.btnDic.Count >= 10)
			{
				SelroRel.btnDic.Clear();
			}
			bool result = false;
			float time = Time.time;
			if (SelroRel.btnDic.ContainsKey(key))
			{
				float lastClickTime = SelroRel.btnDic[key];
				if (time - lastClickTime >= timeStamp)
				{
					result = true;
					SelroRel.btnDic.Remove(key);
					SelroRel.btnDic.Add(key, time);
				}
			}
			else
			{
				result = true;
				SelroRel.btnDic.Add(key, time);
			}
			return result;
		}

		/// <summary>
		/// Refreshes only forms that UIManage reports as downloaded.
		/// </summary>
		protected void RefreshGameObject(string formName, UnityEngine.GameObject agameObject)
		{
			if (!UIManage.GetInstance().isHaveDownLoad(formName))
			{
				return;
			}
			UIManage.GetInstance().RefreshObj(formName, agameObject);
		}

		/// <summary>
		/// An image button with the name takes priority over a plain button; neither found does
		/// nothing.
		/// </summary>
		protected void SetButtonState(string buttonName, bool enabled, UnityEngine.GameObject eobj)
		{
			UIImageButton imageButton = this.GetImageButton(buttonName, eobj);
			if (imageButton != null)
			{
				imageButton.isEnabled = enabled;
				return;
			}
			UIButton button = this.GetButton(buttonName, eobj);
			if (button != null)
			{
				button.isEnabled = enabled;
				return;
			}
		}

		protected UILabel SetBtnText(string strBtnName, string strTxt)
		{
			return this.SetBtnText(strBtnName, strTxt, null);
		}

		/// <summary>
		/// Tries a plain button first, then an image button, and writes the text to its label.
		/// </summary>
		protected UILabel SetBtnText(string strBtnName, string strTxt, UnityEngine.GameObject aFather)
		{
			UIButton button = this.GetButton(strBtnName, aFather);
			if (null != button)
			{
				return this.SetBtnText(button.gameObject, strTxt);
			}
			UIImageButton imageButton = this.GetImageButton(strBtnName, aFather);
			if (null != imageButton)
			{
				return this.SetBtnText(imageButton.gameObject, strTxt);
			}
			return null;
		}

		/// <summary>
		/// The text goes to the UILabel on the button's child named "Label"; null when either is
		/// missing.
		/// </summary>
		protected UILabel SetBtnText(UnityEngine.GameObject aBtn, string strTxt)
		{
			if (null == aBtn)
			{
				return null;
			}
			Transform transform = aBtn.transform.FindChild("Label");
			if (null == transform)
			{
				return null;
			}
			UILabel component = transform.gameObject.GetComponent<UILabel>();
			if (null == component)
			{
				return null;
			}
			component.text = strTxt;
			return component;
		}

		protected UILabel SetLableText(UnityEngine.GameObject go, string strInfo)
		{
			if (null == go)
			{
				return null;
			}
			Transform transform = go.transform.FindChild("Label");
			if (null == transform)
			{
				return null;
			}
			UILabel component = transform.gameObject.GetComponent<UILabel>();
			if (null == component)
			{
				return null;
			}
			component.text = strInfo;
			return component;
		}

		protected UILabel SetLableText(string LableName, string ShowInfo)
		{
			return this.SetLableText(LableName, ShowInfo, null);
		}

		/// <summary>
		/// Uses the label lookup, including its eObj fallback; returns the label written, or null.
		/// </summary>
		protected UILabel SetLableText(string LableName, string ShowInfo, UnityEngine.GameObject eobj)
		{
			UILabel label = this.GetLabel(LableName, eobj);
			if (label == null)
			{
				return null;
			}
			label.text = ShowInfo;
			return label;
		}

		/// <summary>
		/// Adds the callback to the bar's change list; an unknown bar name does nothing.
		/// </summary>
		protected void SetScrollBarEvent(string scrollName, EventDelegate.Callback sbOnChange, UnityEngine.GameObject eobj)
		{
			UIScrollBar scrollBar = this.GetScrollBar(scrollName, eobj);
			if (scrollBar == null)
			{
				return;
			}
			EventDelegate.Add(scrollBar.onChange, sbOnChange);
		}

		protected void SetSpriteFillAmount(string spriteName, float ratio, UnityEngine.GameObject eobj)
		{
			UISprite sprite = this.GetSprite(spriteName, eobj);
			if (sprite == null)
			{
				return;
			}
			sprite.fillAmount = ratio;
		}

		protected void SetSpriteColor(string spriteName, Color acolor, UnityEngine.GameObject eobj)
		{
			UISprite sprite = this.GetSprite(spriteName, eobj);
			if (sprite == null)
			{
				return;
			}
			sprite.color = acolor;
		}

		protected void SetSpriteVisible(string spriteName, UnityEngine.GameObject eobj, bool isVisible)
		{
			UISprite sprite = this.GetSprite(spriteName, eobj);
			if (sprite == null)
			{
				return;
			}
			sprite.gameObject.SetActive(isVisible);
		}

		/// <summary>
		/// True when the open ID already has an entry with this texture and URL, so SetHeadIconTex
		/// can skip a repeat request.
		/// </summary>
		private bool isInHeadIconTexList(UITexture tex, string openid, string headUrl)
		{
			if (!tex || string.IsNullOrEmpty(openid) || !this.m_HeadIconTexDic.ContainsKey(openid))
			{
				return false;
			}
			ListView<HeadIconTexture> listView = null;
			if (this.m_HeadIconTexDic.TryGetValue(openid, out listView))
			{
				if (listView == null)
				{
					return false;
				}
				for (int i = 0; i < listView.Count; i++)
				{
					if (string.Equals(listView[i].url, headUrl) && listView[i].texture == tex)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// True when the object has a UITexture and a disabled ShowNetImage, the state the download
		/// callbacks leave after applying an image.
		/// </summary>
		public bool HeadIconSetDone(UnityEngine.GameObject go)
		{
			if (!go)
			{
				return false;
			}
			UITexture headTexture = go.GetComponent<UITexture>();
			if (!headTexture)
			{
				return false;
			}
			ShowNetImage netImage = go.GetComponent<ShowNetImage>();
            if (netImage && netImage.enabled == false)
            {
                return true;
            }
			return false;
		}

		/// <summary>
		/// Shows the occupation's default icon at once, then, with sharing on and a non-empty open
		/// ID and URL, requests the player's image. Non-NB mode records the target per open ID for
		/// HeadIconLoadCallBack; NB mode passes the target to the download directly. With
		/// isUseConfig the NB mode comes from MainUILogic and the argument is ignored.
		/// </summary>
		public void SetHeadIconTex(UnityEngine.GameObject go, Occupation occupation, string openid, string headUrl, int hight = 80, int width = 80, int offset = 5, bool checkInList = true, bool isNB = true, bool isUseConfig = true)
		{
			if (!go)
			{
				MUDebug.LogError(new string[]
				{
					"请勿给空的GameObject设置HeadIcon"
				});
				return;
			}
			if (isUseConfig)
			{
				isNB = MainUILogic.HeadIconIsUseNBMode;
			}
			if (DebugOutLogFile.IsEnable)
			{
				MUDebug.LogError(new string[]
				{
					string.Concat(new object[]
					{
						"SetHeadIconTex->isUseConfig:",
						isUseConfig,
						"  isNB:",
						isNB
					})
				});
			}
			if (checkInList)
			{
				UITexture listedTexture = go.GetComponent<UITexture>();
				if (listedTexture && this.isInHeadIconTexList(listedTexture, openid, headUrl))
				{
					return;
				}
			}
			UniGifTexture gifTexture = go.GetComponent<UniGifTexture>();
			if (gifTexture)
			{
				gifTexture.Stop();
			}
			// The old sprite's depth and size carry over to the texture only when its depth is
			// above -1.
			UISprite oldSprite = go.GetComponent<UISprite>();
			int spriteDepth = -1;
			int spriteHeight = -1;
			int spriteWidth = -1;
			if (oldSprite)
			{
				spriteDepth = oldSprite.depth;
				spriteHeight = oldSprite.height;
				spriteWidth = oldSprite.width;
			}
			UnityEngine.Object.Destroy(oldSprite);
			UITexture uITexture = NGUITools.AddMissingComponent<UITexture>(go);
			if (spriteDepth > -1)
			{
				uITexture.depth = spriteDepth;
				uITexture.height = spriteHeight;
				uITexture.width = spriteWidth;
			}
			ShowNetImage showNetImage = NGUITools.AddMissingComponent<ShowNetImage>(uITexture.gameObject);
			if (showNetImage)
			{
				showNetImage.enabled = true;
				showNetImage.OverrideTexture = true;
                showNetImage.URL = ZhuanZhiDataManager.GetOccupationHeadIcon(occupation);
			}
			if (!ShareManager.ShareOpen)
			{
				return;
			}
			if (string.IsNullOrEmpty(openid) || string.IsNullOrEmpty(headUrl))
			{
				return;
			}
			// Open IDs starting with "G_" keep the occupation icon and request no download.
			bool isGuildGroupTeamWechat = false;
			if (openid.StartsWith("G_"))
			{
				isGuildGroupTeamWechat = true;
			}
			if (!isGuildGroupTeamWechat)
			{
				// Stored size is the requested size minus the offset: the defaults give 75 by 75.
				HeadIconTexture headIconTexture = new HeadIconTexture
				{
					url = headUrl,
					texture = uITexture,
					textureHeight = hight - offset,
					textureWidth = width - offset
				};
				if (!isNB)
				{
					ListView<HeadIconTexture> listView = null;
					if (this.m_HeadIconTexDic.TryGetValue(openid, out listView))
					{
						if (listView == null)
						{
							listView = new ListView<HeadIconTexture>();
						}
						listView.Add(headIconTexture);
					}
					else
					{
						listView = new ListView<HeadIconTexture>();
						listView.Add(headIconTexture);
						this.m_HeadIconTexDic.Add(openid, listView);
					}
					CacheImgManager.Instance.LoadImgItem(openid, headUrl, new CacheImgManager.OnImgDownloadCallBack(this.HeadIconLoadCallBack));
				}
				else
				{
					CacheImgManager.Instance.LoadImgItem(openid, headUrl, headIconTexture, new CacheImgManager.OnImgDownloadCallBack2(this.HeadIconLoadCallBack2));
				}
			}
		}

		/// <summary>
		/// Applies a finished download to every texture listed for its open ID while the window is
		/// open. JPG and PNG stop any GIF and set the texture; GIF adds a GIF player and decodes
		/// the bytes. An entry that throws is removed, and the index steps back so the next entry
		/// is not skipped.
		/// </summary>
		private void HeadIconLoadCallBack(CacheImgManager.CacheImgItem imgItem)
		{
			if (MUDebug.IsOpenDebug)
			{
				MUDebug.LogError(new string[]
				{
					string.Format("isOpen:{0}---imgItem:{1}", this.bIsOpen, imgItem)
				});
			}
			if (!this.bIsOpen)
			{
				return;
			}
			if (imgItem == null)
			{
				return;
			}
			ListView<HeadIconTexture> listView = null;
			if (!this.m_HeadIconTexDic.TryGetValue(imgItem.id, out listView))
			{
				return;
			}
			if (listView == null)
			{
				return;
			}
			for (int i = 0; i < listView.Count; i++)
			{
				try
				{
					HeadIconTexture headIconTexture = listView[i];
					if (headIconTexture != null && headIconTexture.texture)
					{
						if (MUDebug.IsOpenDebug)
						{
							MUDebug.LogError(new string[]
							{
								string.Format("iconTexture:{2}---iconTexture.texture:{3}", new object[]
								{
									this.bIsOpen,
									imgItem,
									headIconTexture,
									headIconTexture.texture
								})
							});
						}
						switch (imgItem.imgType)
						{
						case CacheImgManager.CacheImgItem.ImgType.JPG:
						case CacheImgManager.CacheImgItem.ImgType.PNG:
						{
							ShowNetImage netImage = headIconTexture.texture.gameObject.GetComponent<ShowNetImage>();
							if (netImage)
							{
								netImage.OverrideTexture = false;
								netImage.enabled = false;
							}
							UniGifTexture gifTexture = headIconTexture.texture.gameObject.GetComponent<UniGifTexture>();
							if (gifTexture)
							{
								gifTexture.Stop();
							}
							this.SetTexture(headIconTexture, imgItem.texture, true);
							break;
						}
						case CacheImgManager.CacheImgItem.ImgType.GIF:
						{
							ShowNetImage netImage = headIconTexture.texture.gameObject.GetComponent<ShowNetImage>();
							if (netImage)
							{
								netImage.OverrideTexture = false;
								netImage.enabled = false;
							}
							UniGifTexture uniGifTexture = NGUITools.AddMissingComponent<UniGifTexture>(headIconTexture.texture.gameObject);
							headIconTexture.texture.height = headIconTexture.textureHeight;
							headIconTexture.texture.width = headIconTexture.textureWidth;
							uniGifTexture.rawImage = headIconTexture.texture;
							this.SetGifTexture(uniGifTexture, imgItem.bytes);
							break;
						}
						}
					}
				}
				catch (Exception)
				{
					listView.RemoveAt(i);
					i--;
				}
			}
		}

		/// <summary>
		/// Same handling for the single target passed with the download in NB mode; nothing is
		/// applied once the window is closed.
		/// </summary>
		private void HeadIconLoadCallBack2(HeadIconTexture iconTexture, CacheImgManager.CacheImgItem imgItem)
		{
			if (MUDebug.IsOpenDebug)
			{
				MUDebug.LogError(new string[]
				{
					string.Format("isOpen:{0}---imgItem:{1}---iconTexture:{2}---iconTexture.texture:{3}", new object[]
					{
						this.bIsOpen,
						imgItem,
						iconTexture,
						iconTexture.texture
					})
				});
			}
			if (!this.bIsOpen)
			{
				return;
			}
			if (imgItem == null)
			{
				return;
			}
			if (iconTexture != null && iconTexture.texture)
			{
				switch (imgItem.imgType)
				{
				case CacheImgManager.CacheImgItem.ImgType.JPG:
				case CacheImgManager.CacheImgItem.ImgType.PNG:
				{
					ShowNetImage netImage = iconTexture.texture.gameObject.GetComponent<ShowNetImage>();
					if (netImage)
					{
						netImage.OverrideTexture = false;
						netImage.enabled = false;
					}
					UniGifTexture gifTexture = iconTexture.texture.gameObject.GetComponent<UniGifTexture>();
					if (gifTexture)
					{
						gifTexture.Stop();
					}
					this.SetTexture(iconTexture, imgItem.texture, true);
					break;
				}
				case CacheImgManager.CacheImgItem.ImgType.GIF:
				{
					ShowNetImage netImage = iconTexture.texture.gameObject.GetComponent<ShowNetImage>();
					if (netImage)
					{
						netImage.OverrideTexture = false;
						netImage.enabled = false;
					}
					UniGifTexture uniGifTexture = NGUITools.AddMissingComponent<UniGifTexture>(iconTexture.texture.gameObject);
					iconTexture.texture.height = iconTexture.textureHeight;
					iconTexture.texture.width = iconTexture.textureWidth;
					uniGifTexture.rawImage = iconTexture.texture;
					this.SetGifTexture(uniGifTexture, imgItem.bytes);
					break;
				}
				}
			}
			if (DebugOutLogFile.IsEnable && iconTexture != null)
			{
				MUDebug.LogError(new string[]
				{
					"外部设置URL:" + iconTexture.url + "---------------SetTexture   imgItem.imgType:" + imgItem.imgType
				});
			}
		}

		/// <summary>
		/// Sets the image and resizes the widget to the stored size; a missing target or image does
		/// nothing.
		/// </summary>
		private void SetTexture(HeadIconTexture iconTexture, Texture2D tex, bool autoSize = true)
		{
			if (iconTexture == null || iconTexture.texture == null || tex == null)
			{
				return;
			}
			iconTexture.texture.mainTexture = tex;
			iconTexture.texture.height = iconTexture.textureHeight;
			iconTexture.texture.width = iconTexture.textureWidth;
		}

		/// <summary>
		/// Decoding runs as a coroutine on the window's panel, so without a panel nothing is shown.
		/// </summary>
		private void SetGifTexture(UniGifTexture uiTex, byte[] bytes)
		{
			if (uiTex == null || bytes == null)
			{
				return;
			}
			if (this.aTmUIPanel)
			{
				this.aTmUIPanel.StartCoroutine(uiTex.SetGifFromBytesCoroutine(bytes, true));
			}
		}
	}
}
