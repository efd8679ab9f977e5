/*
 * Drives the shared top bar shown above full-screen windows: a title, the player's four main
 * currency counts, an optional slot for the currency the current window spends, plus buttons that
 * open the recharge, alchemy or god-head windows, and a close button. Open loads the prefab;
 * InitializeComponent binds widgets by name; OnUILoadFinish sets the title and depths and
 * registers this instance as GameUIFrameLogic's m_iPublicTopUILogic. Setting CostType or calling
 * setHuoBi refreshes the counts. Closing runs ClosePublic, which plays the close tweens, then
 * FinishCallBack and Close. The isOnClose flag, set by the close button, decides which close
 * callbacks fire.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using System;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using Server;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// One instance is live at a time through GameUIFrameLogic.m_iPublicTopUILogic, which
    /// OnUILoadFinish sets and Close clears, so the static helpers below reach it through that
    /// field.
    /// </summary>
    public class PublicTopUILogic : SelroRel
    {
        /// <summary>
        /// Each constant is the name of a node in the loaded prefab, looked up in
        /// InitializeComponent; renaming a node in the prefab without changing its constant leaves
        /// the matching field null.
        /// </summary>
        const string Close_Button = "Close_Button";//关闭按钮
        const string YuanBao_Label = "YuanBao_Label";//元宝Label
        const string BangDingYuanBao_Label = "BangDingYuanBao_Label";//绑定元宝Label
        const string JinBi_Label = "JinBi_Label";//金币Label
        const string BangDingJinBi_Label = "BangDingJinBi_Label";//绑定金币Label
        const string XiaoHaoHuoBi_Label = "XiaoHaoHuoBi_Label";//消耗货币Label
        const string Title_Tex = "Title_Tex";//标题Texture
        const string TopUI = "TopUI";
        const string JinBiEffect = "JinBiEffect";
        const string YuanBaoEffect = "YuanBaoEffect";
        const string BangDingJinBiEffect = "BangDingJinBiEffect";
        const string XiaoHaoHuoBiEffect = "XiaoHaoHuoBiEffect";
        const string YuanBao = "YuanBao";
        const string BangDingYuanBao = "BangDingYuanBao";
        /// <summary>
        /// The constant called JinBi looks up the node named "Gold", not "JinBi".
        /// </summary>
        const string JinBi = "Gold";
        const string BangDingJinBi = "BangDingJinBi";
        const string XiaoHaoHuoBi = "XiaoHaoHuoBi";
        const string HuoBiTable = "HuoBiTable";
        const string BangDingYuanBaoEffect = "BangDingYuanBaoEffect";
        const string BtnZuanShiJiaHao = "BtnZuanShiJiaHao";
        const string BtnJinBiJiaHao = "BtnJinBiJiaHao";
        const string BtnXiaoHaoJiaHao = "BtnXiaoHaoJiaHao";
        const string HongDian = "HongDian";
        const string ZuanShiHongDian = "ZuanShiHongDian";
        /// <summary>
        /// When true, opening and closing play the panel's tweens; when false, Show jumps them to
        /// their end and ClosePublic closes at once.
        /// </summary>
        public bool isUseTween = true;//是否使用开关效果
        public string TitleTexName = string.Empty;//名字图片名称
        /// <summary>
        /// Invoked once by FinishCallBack on any close that goes through it, then cleared; Close
        /// also clears it.
        /// </summary>
        public Action OnActionFinishCallBack;
        /// <summary>
        /// Invoked by FinishCallBack only when the close started from the close button, then
        /// cleared.
        /// </summary>
        public Action OnCloseReturnCallBack;
        /// <summary>
        /// Invoked by FinishCallBack only on a close-button close; each plus-button handler clears
        /// it first, so opening another window from here does not trigger it.
        /// </summary>
        public Action OnClose;
        private TMButton m_Close_Button;//关闭按钮
        private TMButton m_BtnZuanShiJiaHao;
        private TMButton m_BtnJinBiJiaHao;
        private TMButton m_BtnXiaoHaoJiaHao;
        private UILabel m_YuanBao_Label;//元宝Label
        private UILabel m_BangDingYuanBao_Label;//绑定元宝Label
        private UILabel m_JinBi_Label;//金币Label
        private UILabel m_BangDingJinBi_Label;//绑定金币Label
        private UILabel m_XiaoHaoHuoBi_Label;//消耗货币label
        private UILabel m_Title_Tex;//标题Texture
        private GameObject m_TopUI;
        private GameObject m_JinBiEffect;
        private GameObject m_YuanBaoEffect;
        private GameObject m_BangDingJinBiEffect;
        private GameObject m_XiaoHaoHuoBiEffect;
        private GameObject m_BangDingYuanBaoEffect;

        private GameObject m_YuanBao;
        private GameObject m_BangDingYuanBao;
        private GameObject m_JinBi;
        private GameObject m_BangDingJinBi;
        private GameObject m_XiaoHaoHuoBi;
        private GameObject m_HongDian;
        private GameObject m_ZuanShiHongDian;

        public UITable m_HuoBiTable;
        private TweenPosition m_TweenPosition;
        private AutomaticResetTweenToBeginning m_ARTTB;
        private UISprite m_XiaoHaoHuoBiUISprite;
        /// <summary>
        /// The window type the title was last built for; LoadUITitle updates it and
        /// m_BtnXiaoHaoJiaHao_Click compares against it.
        /// </summary>
        public E_UIWindows_Type curWinType = E_UIWindows_Type.E_UIWindows_INVALID;
        private Texture TitleTex;
        /// <summary>
        /// Backing field for CostType; None hides the spend-currency slot.
        /// </summary>
        private CostType _CostType = CostType.None;
        /// <summary>
        /// Set true only by the close button handler, including when
        /// FuLiPartJiHuoMaUIOpen_RunCloseCurrentPublicTopUI invokes it; FinishCallBack sets it back
        /// to false only when OnClose was set.
        /// </summary>
        private bool isOnClose = false;
        /// <summary>
        /// Copied into ChongZhiUILogic's static fields when the recharge plus button is pressed.
        /// </summary>
        public int curType = 0;
        public object curParam = null;

        /// <summary>
        /// Render-queue components on the effect objects; setting ShowEffect on one turns that
        /// currency's effect on (see ShowEffect).
        /// </summary>
        UIRenderQueue m_YuanBaoUIRenderQueue;
        UIRenderQueue m_BangDingYuanBaoUIRenderQueue;
        UIRenderQueue m_JinBiUIRenderQueue;
        UIRenderQueue m_BangDingJinBiUIRenderQueue;
        UIRenderQueue m_XiaoHaoHuoBiUIRenderQueue;
        /// <summary>
        /// Runs at the end of Close only when isOnClose is still true, then is cleared;
        /// OnUILoadFinish also clears it.
        /// </summary>
        public Action OnTopCloseOver;
        public CostType CostType
        {
            // Storing a new cost type redraws every count at once, passing 0, so the two cost
            // types that show valueNum show 0 when set this way.
            set
            {
                _CostType = value;
                setHuoBi(0);
            }
            get
            {
                return _CostType;
            }
        }
        /// <summary>
        /// This and the four label properties below do nothing on set when the label was not found,
        /// and report "0" on get in that case.
        /// </summary>
        private string YuanBaoLabel
        {
            set
            {
                if (m_YuanBao_Label != null)
                {
                    m_YuanBao_Label.text = value;
                }
            }

            get
            {
                if (m_YuanBao_Label != null)
                {
                    return m_YuanBao_Label.text;
                }
                return "0";
            }
        }
        private string BangDingYuanBaoLabel
        {
            set
            {
                if (m_BangDingYuanBao_Label != null)
                {
                    m_BangDingYuanBao_Label.text = value;
                }
            }

            get
            {
                if (m_BangDingYuanBao_Label != null)
                {
                    return m_BangDingYuanBao_Label.text;
                }
                return "0";
            }
        }
        private string JinBiLabel
        {
            set
            {
                if (m_JinBi_Label != null)
                {
                    m_JinBi_Label.text = value;
                }
            }

            get
            {
                if (m_JinBi_Label != null)
                {
                    return m_JinBi_Label.text;
                }
                return "0";
            }
        }
        private string BangDingJinBiLabel
        {
            set
            {
                if (m_BangDingJinBi_Label != null)
                {
                    m_BangDingJinBi_Label.text = value;
                }
            }

            get
            {
                if (m_BangDingJinBi_Label != null)
                {
                    return m_BangDingJinBi_Label.text;
                }
                return "0";
            }
        }
        /// <summary>
        /// Sets the slot's icon by sprite name and resizes it to the sprite's native size; does
        /// nothing when the slot has no UISprite.
        /// </summary>
        private string XiaoHaoHuoBiStr
        {
            set
            {
                if (m_XiaoHaoHuoBiUISprite != null)
                {
                    m_XiaoHaoHuoBiUISprite.spriteName = value;
                    m_XiaoHaoHuoBiUISprite.MakePixelPerfect();
                }
            }

            get
            {
                if (m_XiaoHaoHuoBiUISprite != null)
                {
                    return m_XiaoHaoHuoBiUISprite.spriteName;
                }
                return "0";
            }
        }

        private string XiaoHaoHuoBiLabel
        {
            set
            {
                if (m_XiaoHaoHuoBi_Label != null)
                {
                    m_XiaoHaoHuoBi_Label.text = value;
                }
            }

            get
            {
                if (m_XiaoHaoHuoBi_Label != null)
                {
                    return m_XiaoHaoHuoBi_Label.text;
                }
                return "0";
            }
        }

        /// <summary>
        /// Identifies this window to the UI framework as the public UI type.
        /// </summary>
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_PublicUI;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        /// <summary>
        /// An already open instance is closed first, so re-opening rebuilds the bar from the prefab
        /// rather than stacking a second one.
        /// </summary>
        public override void Open()
        {
            if (isOpen())
                Close();

            base.Open();
            LoadUIByPath(UIConst.UI_PUBLIC_NEW_PATH);
            OpenForm();
        }

        /// <summary>
        /// Clears cached references and callbacks before base.Close, then drops the global
        /// reference so the static helpers stop seeing this instance. It ends by calling
        /// TMUITool.UI again for whatever window is still current. Passing null unregisters the
        /// alchemy tip handler added in InitializeComponent.
        /// </summary>
        public override void Close()
        {
			ActivityTipManager.RegActivityTipItem(ActivityTipTypes.Alchemy,null);
            TitleTex = null;
            OnActionFinishCallBack = null;
            m_ARTTB = null;
            m_XiaoHaoHuoBiUISprite = null;
            m_YuanBaoUIRenderQueue = null;
            m_BangDingYuanBaoUIRenderQueue = null;
            m_JinBiUIRenderQueue = null;
            m_BangDingJinBiUIRenderQueue = null;
            m_XiaoHaoHuoBiUIRenderQueue = null;
            OnCloseReturnCallBack = null;
            base.Close();
            GameUIFrameLogic.GetInstance().m_iPublicTopUILogic = null;
            if (TMUITool.GetCurOpenWindowType() != E_UIWindows_Type.E_UIWindows_INVALID)
                TMUITool.UI(TMUITool.GetCurOpenWindowType(), false, true, true, true, null);

            // If FinishCallBack already ran OnClose, it reset isOnClose to false, so
            // OnTopCloseOver is skipped. Example: a close-button click with OnClose set gives
            // isOnClose true, then false inside FinishCallBack, then this check fails.
            if (OnTopCloseOver != null && isOnClose)
            {
                OnTopCloseOver();
                OnTopCloseOver = null;
            }

        }

        /// <summary>
        /// A failed load closes the window at once. Otherwise the method binds every widget, hooks
        /// the buttons and plays the opening state through Show. It then sizes BottomBg to
        /// Screen.height minus Screen.width times the constant, rounded up; on a 1920x1080 screen
        /// that is 1080 − 1079.46 → 1. The diamond red dot shows only when the ChongZhiHongDian
        /// parameter is above 0 and UserMoney is below it: a parameter of 100 and money of 50 shows
        /// it, and a parameter of 0 never does. Any exception is logged and swallowed, so the steps
        /// after the throw are skipped.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            try
            {

                if (!bSuccess)
                {
                    Close();
                    return;
                }

                m_HuoBiTable = GetTable(HuoBiTable);
                m_Close_Button = GetTMButton(Close_Button);
                m_Title_Tex = GetLabel(Title_Tex);

                if (aTmUIPanel != null)
                    m_ARTTB = aTmUIPanel.transform.GetComponent<AutomaticResetTweenToBeginning>();

                if (m_ARTTB != null)
                    m_ARTTB.enabled = false;

                m_TopUI = GetGameObject(TopUI);
                if (m_TopUI != null)
                    m_TweenPosition = m_TopUI.GetComponent<TweenPosition>();

                if (m_Close_Button != null)
                {
                    m_Close_Button.MouseLeftButtonUp = (go) =>
                    {
                        isOnClose = true;
                        OnClickClose(go);
                    };
                }

                m_YuanBao_Label = GetLabel(YuanBao_Label);
                m_BangDingYuanBao_Label = GetLabel(BangDingYuanBao_Label);
                m_JinBi_Label = GetLabel(JinBi_Label);
                m_BangDingJinBi_Label = GetLabel(BangDingJinBi_Label);
                m_XiaoHaoHuoBi_Label = GetLabel(XiaoHaoHuoBi_Label);

                m_BtnZuanShiJiaHao = GetTMButton(BtnZuanShiJiaHao);
                if (m_BtnZuanShiJiaHao != null)
                {
                    m_BtnZuanShiJiaHao.MouseLeftButtonUp = new ButtonUpEventHandler((s) =>
                    {
                        m_BtnZuanShiJiaHao_Click(s);
                    });
                }

                m_BtnJinBiJiaHao = GetTMButton(BtnJinBiJiaHao);
                if (m_BtnJinBiJiaHao != null)
                {
                    m_BtnJinBiJiaHao.MouseLeftButtonUp = new ButtonUpEventHandler((s) =>
                    {
                        m_BtnJinBiJiaHao_Click(s);
                    });
                }

                m_BtnXiaoHaoJiaHao = GetTMButton(BtnXiaoHaoJiaHao);
                if (m_BtnXiaoHaoJiaHao != null)
                {
                    m_BtnXiaoHaoJiaHao.MouseLeftButtonUp = new ButtonUpEventHandler((s) =>
                    {
                        m_BtnXiaoHaoJiaHao_Click(s);
                    });
                }



                m_YuanBaoEffect = GetGameObject(YuanBaoEffect);
                if (m_YuanBaoEffect != null)
                    m_YuanBaoUIRenderQueue = m_YuanBaoEffect.GetComponent<UIRenderQueue>();

                m_BangDingYuanBaoEffect = GetGameObject(BangDingYuanBaoEffect);
                if (m_BangDingYuanBaoEffect != null)
                    m_BangDingYuanBaoUIRenderQueue = m_BangDingYuanBaoEffect.GetComponent<UIRenderQueue>();

                m_JinBiEffect = GetGameObject(JinBiEffect);
                if (m_JinBiEffect != null)
                    m_JinBiUIRenderQueue = m_JinBiEffect.GetComponent<UIRenderQueue>();

                m_BangDingJinBiEffect = GetGameObject(BangDingJinBiEffect);
                if (m_BangDingJinBiEffect != null)
                    m_BangDingJinBiUIRenderQueue = m_BangDingJinBiEffect.GetComponent<UIRenderQueue>();

                m_XiaoHaoHuoBiEffect = GetGameObject(XiaoHaoHuoBiEffect);
                if (m_XiaoHaoHuoBiEffect != null)
                {
                    m_XiaoHaoHuoBiUIRenderQueue = m_XiaoHaoHuoBiEffect.GetComponent<UIRenderQueue>();
                }

                m_YuanBao = GetGameObject(YuanBao);
                m_BangDingYuanBao = GetGameObject(BangDingYuanBao);
                m_JinBi = GetGameObject(JinBi);
                m_BangDingJinBi = GetGameObject(BangDingJinBi);
                m_XiaoHaoHuoBi = GetGameObject(XiaoHaoHuoBi);
                m_HongDian = GetGameObject(HongDian);
                m_ZuanShiHongDian = GetGameObject(ZuanShiHongDian);

                RefreshAddButton();

                if (m_YuanBao != null)
                    UIEventListener.Get(m_YuanBao.gameObject).onClick = ShowChongZhiUI;

                if (m_XiaoHaoHuoBi != null)
                {
                    m_XiaoHaoHuoBiUISprite = m_XiaoHaoHuoBi.GetComponent<UISprite>();
                }
                Show();

                float height = Screen.height - Screen.width * 0.5622189f;
                if (GetSprite("BottomBg") != null)
                {
                    GetSprite("BottomBg").height = Mathf.CeilToInt(height);
                }

                int zuanShiHongDianNum = ConfigSystemParam.GetSystemParamIntNumByName("ChongZhiHongDian");
                bool IsShow = zuanShiHongDianNum > 0 && Global.Data.roleData.UserMoney < zuanShiHongDianNum;
                NGUITools.SetActive(m_ZuanShiHongDian, IsShow);

                AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(
                    ActivityTipTypes.Alchemy,new ActivityTipEventHandler((t, item) =>
				{
					NGUITools.SetActive(m_HongDian,item.IsActive);                    
				}));
            }
            catch (System.Exception exception)
            {

                MUDebug.Log(exception.ToString());
            }
        }

        /// <summary>
        /// 按钮事件控制
        /// </summary>
        void m_BtnZuanShiJiaHao_Click(GameObject s)
        {
            // Clearing OnClose on this bar and on the angel-palace and castle-war windows keeps
            // their close callbacks from firing while the recharge window takes over.
            OnClose = null;
            // Hands this bar's context to the recharge window through its static fields.
            ChongZhiUILogic.curType = curType;
            ChongZhiUILogic.curParam = curParam;
            AngelPalaceUILogic AP = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_AngelPalaceUI) as AngelPalaceUILogic;
            if (AP != null)
            {
                if (AP.OnClose != null)
                    AP.OnClose = null;
            }

            CastleWarUILogic CW = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CastleWarUI) as CastleWarUILogic;
            if (CW != null)
            {
                if (CW.OnClose != null)
                    CW.OnClose = null;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi);

        }

        /// <summary>
        /// Opens alchemy after clearing close callbacks on several windows and closing the task
        /// window. When the alchemy window is already open it returns, though its own OnClose has
        /// already been cleared by then.
        /// </summary>
        void m_BtnJinBiJiaHao_Click(GameObject s)
        {
            OnClose = null;

            AlchemyUILogic AY = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Alchemy) as AlchemyUILogic;
            if (AY != null && AY.isOpen())
                return;

            PublicUILogic PL = GameUIFrameLogic.GetInstance().m_iPublicUILogic;
            if (PL != null)
            {
                if (PL.OnClose != null)
                    PL.OnClose = null;
            }

            OtherRoleUILogic OR = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_OtherRole) as OtherRoleUILogic;
            if (OR != null)
            {
                if (OR.OnClose != null)
                    OR.OnClose = null;
            }

            AngelPalaceUILogic AP = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_AngelPalaceUI) as AngelPalaceUILogic;
            if (AP != null)
            {
                if (AP.OnClose != null)
                    AP.OnClose = null;
            }

            CastleWarUILogic CW = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CastleWarUI) as CastleWarUILogic;
            if (CW != null)
            {
                if (CW.OnClose != null)
                    CW.OnClose = null;
            }

            TaskUILogic TU = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskUI) as TaskUILogic;
            if (TU != null && TU.isOpen())
            {
                TU.Close();
            }

            // The window that was current before alchemy opens, and its parameter, are captured
            // here so the callback below can reopen it.
            E_UIWindows_Type curTypeNew = TMUITool.GetCurOpenWindowType();
            object curTypeNewParam = TMUITool.curOpenNeedPublicUIParam;
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Alchemy);


            // Runs only if alchemy actually opened. It attaches the restore callback to whichever
            // top bar is registered at this point. The callback reopens the captured window unless
            // it was invalid or one of the public bar types, and it runs from Close only on a
            // close-button close.
            if (AY != null && AY.isOpen())
            {
                PublicTopUILogic topui = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
                if (topui != null && topui.isOpen())
                {
                    topui.OnTopCloseOver = () =>
                    {
                        if (curTypeNew != E_UIWindows_Type.E_UIWindows_INVALID
                            && curTypeNew != E_UIWindows_Type.E_UIWindows_PublicLeftUI
                            && curTypeNew != E_UIWindows_Type.E_UIWindows_PublicUI)
                        {
                            TMUITool.UI(curTypeNew, true, true, true, true, curTypeNewParam);
                        }
                    };
                }
            }
        }

        void m_BtnXiaoHaoJiaHao_Click(GameObject s)
        {
            // Pressing the button while the god-head window already owns the bar does nothing.
            if (curWinType == E_UIWindows_Type.E_UIWindows_GodHeadLianLingUI)
                return;

            OnClose = null;
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GodHeadLianLingUI);
        }

        /// <summary>
        /// Resets the opening state. Clears earlier onFinished handlers on the TopUI tween, then
        /// either rewinds the panel's tweens and enables them, or disables them and snaps them to
        /// their end. Finally it re-lays out the currency table.
        /// </summary>
        private void Show()
        {
            if (m_TweenPosition != null)
            {
                m_TweenPosition.onFinished.Clear();
            }
            if (isUseTween)
            {
                if (m_ARTTB != null)
                {
                    m_ARTTB.enabled = true;
                    m_ARTTB.SetAllTweenRest();
                }
            }
            else
            {
                if (m_ARTTB != null)
                {
                    m_ARTTB.enabled = false;
                    m_ARTTB.SetAllTweenResetToEnd();
                }
            }
            m_HuoBiTable.repositionNow = true;
        }

        private void OnClickClose(GameObject _obj)
        {
            ClosePublic();
        }

        /// <summary>
        /// 主动关闭面板，执行表现弹出
        /// </summary>
        internal void ClosePublic()
        {
            // With tweens on, the window currently open is told it is being closed by the public
            // UI and plays its own close tween. Windows derived from FuLiBaseLogic close the bar
            // at once and return here, without FinishCallBack, so OnActionFinishCallBack and
            // OnClose are not invoked on that path.
            if (isUseTween)
            {
                SelroRel FromUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(TMUITool.GetCurOpenWindowType());
                if (FromUI != null)
                {
                    if (FromUI.isOpen() && FromUI.CloseByPublicUIDelegate != null)
                    {
                        FromUI.CloseByPublicUIDelegate.Invoke(TMUITool.GetCurOpenWindowType());
                    }


                    if (null != FromUI.aTmUIPanel)
                    {
                        if (FromUI is FuLiBaseLogic)
                        {
                            Close();
                            return;
                        }
                        AutomaticResetTweenToBeginning playAC = FromUI.aTmUIPanel.GetComponent<AutomaticResetTweenToBeginning>();
                        if (null != playAC)
                        {
                            playAC.PlayCloseTween();
                        }
                    }
                }

                // 关闭左侧操作UI面板
                if (GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic != null &&
                    GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.bIsOpen)
                {

                    // The left panel is closed only when it is open and has a
                    // CloseByPublicUIDelegate; ResetDelay runs before the delegate is invoked.
                    if (GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.CloseByPublicUIDelegate != null)
                    {
                        GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.ResetDelay();
                        GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.CloseByPublicUIDelegate.Invoke(E_UIWindows_Type.E_UIWindows_PublicUI);

                        // This reads the left panel's aTmUIPanel without a null test.
                        AutomaticResetTweenToBeginning playAC = GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.aTmUIPanel.GetComponent<AutomaticResetTweenToBeginning>();
                        //除了世界地图的面板，其他面板都要播放弹出表现
                        //世界地图的面板，主动关闭的时候，原来的其他面板不会弹出
                        //被动关闭的时候，才会播出
                        //基于美术需求特化处理
                        if (playAC != null && !(FromUI is WorldNavigationUILogic) && !(FromUI is AreaNavigationUILogic))
                        {
                            playAC.PlayCloseTween();
                        }
                    }
                }
                // For the world and area navigation windows the bar closes without tweening.
                // Otherwise FinishCallBack and Close are deferred until the first close tween
                // finishes, so the bar stays on screen while it animates out.
                if (m_ARTTB != null && !(FromUI is WorldNavigationUILogic) && !(FromUI is AreaNavigationUILogic))
                {
                    m_ARTTB.closeTweenPosition[0].tween.AddOnFinished(delegate ()
                    {
                        FinishCallBack();
                        Close();
                    });

                    m_ARTTB.PlayCloseTween();

                }
                else
                {
                    FinishCallBack();
                    Close();
                }
            }
            else
            {
                FinishCallBack();
                Close();
            }
        }

        /// <summary>
        /// 执行表现弹出完毕回调
        /// </summary>
        internal void FinishCallBack()
        {
            // Every close that reaches here also closes the left panel and drops its global
            // reference, whatever isOnClose is.
            if (OnActionFinishCallBack != null)
                OnActionFinishCallBack();
            OnActionFinishCallBack = null;

            // 关闭左侧操作UI面板
            if (GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic != null &&
                GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.bIsOpen)
            {
                GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.Close();
                GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic = null;
            }
            //不是点击按钮关闭，去执行关闭的时候不要执行
            if (isOnClose)
            {
                if (OnClose != null)
                {
                    OnClose();
                    isOnClose = false;
                    OnClose = null;
                }


                if (OnCloseReturnCallBack != null)
                {
                    OnCloseReturnCallBack();
                    OnCloseReturnCallBack = null;
                }
            }
        }

        /// <summary>
        /// Re-shows the bar and reruns the load-finish step, which rebuilds the title, depths and
        /// registration and clears OnTopCloseOver.
        /// </summary>
        public void RefreshUI()
        {
            ShowTopUI(true);
            OnUILoadFinish(true);
        }


        /// <summary>
        /// Puts the bar at window depth 2999 and its TopUI panel at 5998, and registers this
        /// instance globally. m_TopUI and m_Close_Button are used without a null test here.
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            ShowSpecialTop();
            LoadUITitle();
            WindowDepth = 2999;

            m_TopUI.GetComponent<UIPanel>().depth = 5998;

            GameUIFrameLogic.GetInstance().m_iPublicTopUILogic = this;
            m_Close_Button.AudioName = UIAudioName.CloseWin;
            OnTopCloseOver = null;
        }

        /// <summary>
        /// Builds the title from GameUIFrameLogic.UINameDic, keyed by the current open window type
        /// cast to int; an unknown or invalid type gives an empty title. If a window was recorded
        /// before, the spend-currency effect is switched off first, so it does not carry over to
        /// the new window.
        /// </summary>
        private void LoadUITitle()
        {
            E_UIWindows_Type type = TMUITool.GetCurOpenWindowType();
            if (curWinType != E_UIWindows_Type.E_UIWindows_INVALID)
            {
                if (m_XiaoHaoHuoBiUIRenderQueue != null) m_XiaoHaoHuoBiUIRenderQueue.ShowEffect = false;
            }
            curWinType = type;

            if (type != E_UIWindows_Type.E_UIWindows_INVALID)
            {
                string uiName;
                if (GameUIFrameLogic.GetInstance().UINameDic.TryGetValue((int)type, out uiName))
                    m_Title_Tex.text = uiName;
                else
                    m_Title_Tex.text = string.Empty;
            }
            else
            {
                m_Title_Tex.text = string.Empty;
            }
        }

        /// <summary>
        /// Reads the role data and returns without change when it is missing. It writes UserMoney,
        /// Gold, YinLiang and Money1 into the four fixed labels, then rebuilds the spend-currency
        /// slot from CostType.
        /// </summary>
        public void setHuoBi(int valueNum = 0)
        {
            if (Global.Data == null || Global.Data.roleData == null)
                return;
            long fmoney1 = Global.Data.roleData.Money1;
            long fYinLiang = Global.Data.roleData.YinLiang;
            int fGold = Global.Data.roleData.Gold;
            int fUserMoney = Global.Data.roleData.UserMoney;
            YuanBaoLabel = "" + fUserMoney;
            BangDingYuanBaoLabel = "" + fGold;
            JinBiLabel = "" + fYinLiang;
            BangDingJinBiLabel = "" + fmoney1;
            // The slot and its plus button start hidden on each call; only the branches below show
            // them again.
            m_XiaoHaoHuoBi.SetActive(false);
            if (m_BtnXiaoHaoJiaHao != null)
                m_BtnXiaoHaoJiaHao.gameObject.SetActive(false);

            if (this._CostType == CostType.None)
            {
                // With no cost type the slot sits at x 640, and it is moved to x 480 once a cost
                // type is set.
                this.m_XiaoHaoHuoBi.transform.transform.localPosition = new Vector3(640f, 366, 0);

                m_HuoBiTable.repositionNow = true;
            }
            else
            {
                this.m_XiaoHaoHuoBi.transform.transform.localPosition = new Vector3(480f, 366, 0);
                m_XiaoHaoHuoBi.SetActive(true);
                switch (this._CostType)
                {
                    case CostType.ChengJiu:
                        XiaoHaoHuoBiLabel = "" + Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ChengJiu);
                        XiaoHaoHuoBiStr = "Chengjiuyinji";
                        break;
                    // These four are already shown in the fixed labels, so the slot stays visible
                    // with whatever label and icon it held before.
                    case CostType.YuanBao:
                    case CostType.BYuanBao:
                    case CostType.JinBi:
                    case CostType.BJinBi:
                        break;
                    case CostType.ShengWang:
                        XiaoHaoHuoBiLabel = "" + Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ShengWang);
                        XiaoHaoHuoBiStr = "JingJiChangBI";
                        break;
                    // Label and icon are filled in, but the slot is hidden again, so nothing of it
                    // is visible.
                    case CostType.RongLianZhi:
                        XiaoHaoHuoBiLabel = Global.GetRoleOwnNumByMoneyType(13) + "";
                        XiaoHaoHuoBiStr = "Motie";
                        m_XiaoHaoHuoBi.SetActive(false);
                        break;
                    case CostType.GodTreasureKey:
                    case CostType.GodTreasureElite:
                        XiaoHaoHuoBiLabel = "" + Global.Data.roleData.ElementPowderMoney;
                        XiaoHaoHuoBiStr = "YuanSuZhiXin";
                        break;
                    case CostType.ZhanHun:
                        XiaoHaoHuoBiLabel = "" + Global.Data.roleData.ZhanHunMoney;
                        XiaoHaoHuoBiStr = "HuoBi_ZhanHunDaiBi";
                        break;
                    case CostType.JingLing:
                        XiaoHaoHuoBiLabel = "" + Global.Data.roleData.SpriteMoney;
                        XiaoHaoHuoBiStr = "HuoBi_JingLingDaiBi";
                        break;
                    case CostType.ZhanGong:
                        XiaoHaoHuoBiLabel = "" + Global.Data.roleData.BangGong;
                        XiaoHaoHuoBiStr = "Zhangong";
                        break;
                    case CostType.PVE:
                        XiaoHaoHuoBiLabel = "" + Global.Data.roleData.BraveMoney;
                        XiaoHaoHuoBiStr = "YongZheBi";
                        break;
                    case CostType.ShiLian:
                        XiaoHaoHuoBiLabel = "" + Global.Data.roleData.BraveBattleMoney;
                        XiaoHaoHuoBiStr = "YongZheBi";
                        break;
                    // This case and XunBaoJiFen show the value passed in rather than role data;
                    // calls with the default argument show 0.
                    case CostType.ZhanChangBi:
                        XiaoHaoHuoBiLabel = "" + valueNum;
                        XiaoHaoHuoBiStr = "ZhangChangBi";
                        break;
                    case CostType.HunJing:
                        XiaoHaoHuoBiLabel = "" + Global.Data.roleData.HunJingMoney;
                        XiaoHaoHuoBiStr = "HuoBi_HunJing";
                        break;
                    case CostType.XunBaoJiFen:
                        XiaoHaoHuoBiLabel = "" + valueNum;
                        XiaoHaoHuoBiStr = "XunBaoJifen";
                        break;
                    case CostType.LuckMoney:
                        XiaoHaoHuoBiLabel = "" + Global.Data.roleData.LuckMoney;
                        XiaoHaoHuoBiStr = "XingYunXing";
                        break;
                    case CostType.LingJing:
                        XiaoHaoHuoBiLabel = "" + Global.Data.roleData.FairyLingJingMoney;
                        XiaoHaoHuoBiStr = "HuoBi_LingJing";
                        break;
                    case CostType.PetFenMo:
                        XiaoHaoHuoBiLabel = "" + Global.Data.roleData.ElementPowderMoney;
                        XiaoHaoHuoBiStr = "YuanSuZhiXin";
                        break;
                    // Only this cost type brings back the plus button, which leads to the god-head
                    // window.
                    case CostType.GodHeadLingLi:
                        XiaoHaoHuoBiLabel = "" + Global.Data.roleData.LingLi;
                        XiaoHaoHuoBiStr = UIHelper.GetCurrencyAtlasSpriteName(_CostType);
                        if (m_BtnXiaoHaoJiaHao != null)
                            m_BtnXiaoHaoJiaHao.gameObject.SetActive(true);
                        break;
                    case CostType.PowderOfOrnament:
                        XiaoHaoHuoBiLabel = "" + Global.Data.roleData.LingWenOfOrnament;
                        XiaoHaoHuoBiStr = "LingWen";
                        break;
                    case CostType.SurfaceMoney:
                        XiaoHaoHuoBiLabel = "" + Global.Data.roleData.SurfaceMoney;
                        XiaoHaoHuoBiStr = "JingDuan";
                        break;
                    case CostType.EquipPower:
                        XiaoHaoHuoBiLabel = "" + Global.Data.roleData.EquipPower;
                        XiaoHaoHuoBiStr = UIHelper.GetCurrencyAtlasSpriteName(_CostType);
                        break;
                    case CostType.GalaxyMoney:
                        XiaoHaoHuoBiLabel = "" + Global.Data.roleData.GalaxyMoney;
                        XiaoHaoHuoBiStr = UIHelper.GetCurrencyAtlasSpriteName(_CostType);
                        break;
                    case CostType.GalaxyCallMoney:
                        XiaoHaoHuoBiLabel = "" + Global.Data.roleData.GalaxyCallMoney;
                        XiaoHaoHuoBiStr = UIHelper.GetCurrencyAtlasSpriteName(_CostType);
                        break;
                    case CostType.ElementGuardMoney:
                        XiaoHaoHuoBiLabel = Global.Data.roleData.ElementGuardMoney.ToString();
                        XiaoHaoHuoBiStr = UIHelper.GetCurrencyAtlasSpriteName(_CostType);
                        break;
                    // Any other cost type gets its amount from GetRoleOwnNumByCostType, using the
                    // enum's integer value, and its icon from UIHelper.
                    default:
                        XiaoHaoHuoBiLabel = "" + Global.GetRoleOwnNumByCostType((int)_CostType);
                        XiaoHaoHuoBiStr = UIHelper.GetCurrencyAtlasSpriteName(_CostType);
                        break;
                }
                m_HuoBiTable.repositionNow = true;
            }
        }

        void ShowChongZhiUI(GameObject go)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi);
        }
        #region
        /// <summary>
        /// Toggles two fixed children by index in opposite directions. TopUI's first child's second
        /// child is shown when isShow is false, and the close button's third child is shown when
        /// isShow is true. OnUILoadFinish calls this with false.
        /// </summary>
        public void ShowSpecialTop(bool isShow = false)
        {
            this.m_TopUI.transform.GetChild(0).GetChild(1).gameObject.SetActive(!isShow);
            this.m_Close_Button.transform.GetChild(2).gameObject.SetActive(isShow);

        }

        public void ShowTopUI(bool bShow = false)
        {
            UtilityFunctions.SetObjActiveState(m_TopUI, bShow);
        }

        /// <summary>
        /// Turns on one currency's effect by numeric money type; nothing turns it back off here
        /// except LoadUITitle for the spend slot. The listed spend-currency codes light the slot
        /// only when they equal the current CostType's integer value. Any code not listed does
        /// nothing.
        /// </summary>
        public void ShowEffect(int mCostType)
        {
            if (mCostType == -1)
            {
                return;
            }
            switch (mCostType)
            {
                case 40:
                    //点券

                    if (m_YuanBaoUIRenderQueue != null)
                        m_YuanBaoUIRenderQueue.ShowEffect = true;
                    break;
                case 50:
                    //绑定点券
                    if (m_BangDingYuanBaoUIRenderQueue != null)
                        m_BangDingYuanBaoUIRenderQueue.ShowEffect = true;
                    break;
                case 1:
                    //绑定玉珏
                    if (m_BangDingJinBiUIRenderQueue != null)
                        m_BangDingJinBiUIRenderQueue.ShowEffect = true;
                    break;
                case 8:
                    //玉珏
                    if (m_JinBiUIRenderQueue != null)
                        m_JinBiUIRenderQueue.ShowEffect = true;
                    break;
                case 5:
                case 15:
                case 95:
                case 110:
                case 113:
                case 118:
                case 136:
                case 137:
                case 138:
                case 141:
                case 142:
                    //消耗货币
                    if ((int)_CostType == mCostType && m_XiaoHaoHuoBiUIRenderQueue != null)
                        m_XiaoHaoHuoBiUIRenderQueue.ShowEffect = true;
                    break;
            }
        }

        /// <summary>
        /// Acts only on the registered bar, and only while it is open.
        /// </summary>
        public static void ShowOrHideClose(bool show = true)
        {
            PublicTopUILogic publicTopUILogic = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
            if (null != publicTopUILogic && publicTopUILogic.isOpen())
            {
                publicTopUILogic.m_Close_Button.gameObject.SetActive(show);
            }
        }

        /// <summary>
        /// With the alchemy window open, its plus button and red dot are hidden, since alchemy is
        /// what that button opens. Both fields are used without a null test inside this branch.
        /// </summary>
        public void RefreshAddButton()
        {
            AlchemyUILogic AY = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Alchemy) as AlchemyUILogic;
            if (AY != null && AY.isOpen())
            {

                m_BtnJinBiJiaHao.gameObject.SetActive(false);
                m_HongDian.gameObject.SetActive(false);
            }
        }

        //打开首充页面的时候，执行关闭当前publicop
        public static void FuLiPartJiHuoMaUIOpen_RunCloseCurrentPublicTopUI()
        {
            // Proceeds only when the FuLiPartJiHuoMa window exists, is open and uses the H5 code
            // mode.
            FuLiPartJiHuoMaLogic fuLiPartJiHuoMaLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiItemJiHuoMa) as FuLiPartJiHuoMaLogic;
            if (null == fuLiPartJiHuoMaLogic)
            {
                return;
            }

            if (!fuLiPartJiHuoMaLogic.isOpen())
            {
                return;
            }

            if (FuLiPartJiHuoMaLogic.CurrentCDKMode != CD_KEY_Mode.H5)
            {
                return;
            }


            PublicTopUILogic publicTopUILogic = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
            if (null != publicTopUILogic && publicTopUILogic.isOpen() &&
                null != publicTopUILogic.m_Close_Button)
            {
                // Invokes the close button's own handler, so the bar closes exactly as if clicked:
                // isOnClose becomes true and ClosePublic runs.
                if (null != publicTopUILogic.m_Close_Button.MouseLeftButtonUp)
                {
                    publicTopUILogic.m_Close_Button.MouseLeftButtonUp(publicTopUILogic.m_Close_Button.gameObject);
                }
            }
        }
    }
    #endregion
}
