/*
 * Drives the in-copy task panel: it binds the loaded prefab's labels, stars, slider and panels,
 * fills objectives and rating markers from config, and runs a countdown toward a stored end tick.
 * A begin-info message, routed by the observer registered in RegisterSocketEvent, sets StartTicks
 * and EndTicks through RefreshFuBenMapBeginInfo. Update then drives TickProc, which formats the
 * remaining time, moves the rating bar and, once time runs out in the Clear state, leaves the copy
 * and closes. SceneState is shared by these paths: its setter rewrites the status caption, the
 * leave button asks for confirmation below Task, and only Clear triggers the timed exit.
 * IsShowInfo is flipped by the close button and, in KaLiMaTemple, copied from the task box; it
 * decides where the objective panel and pointer sit.
 */
namespace AldaRix.GameEngine
{
    using AldaRix.Common;
    using AldaRix.Drawing;
    using AldaRix.GameEngine.Logic;
    using AldaRix.GameEngine.Network;
    using AldaRix.GameFramework.Logic;
    using AldaRix.UIEngine;
    using Server.Data;
    using System;
    using RalroTia;
    using UnityEngine;

    /// <summary>
    /// 副本记数逻辑(剧情副本界面)
    /// </summary>
    public class JuQingFuBenTaskLogic : SelroRel
    {
        #region 委托

        /// <summary>
        /// 副本提升时间结束委托
        /// </summary>
        /// <param name="param"></param>
        public delegate void OnPickTimeOver(object param);

        #endregion 委托

        #region 常量

        /// <summary>
        /// 离开副本按钮
        /// </summary>
        private const string Btn_Leave = "Btn_Leave";

        /// <summary>
        /// 副本目标显示开关按钮
        /// </summary>
        private const string CloseButton = "CloseButton";

        /// <summary>
        /// 精灵 - 副本导航图标
        /// </summary>
        private const string Sprite1 = "Sprite1";

        /// <summary>
        /// 副本目标1
        /// </summary>
        private const string Lbl_Info1 = "Lbl_Info1";

        /// <summary>
        /// 副本目标2
        /// </summary>
        private const string Lbl_Info2 = "Lbl_Info2";

        /// <summary>
        /// 副本目标3
        /// </summary>
        private const string Lbl_Info3 = "Lbl_Info3";

        /// <summary>
        /// 副本目标4
        /// </summary>
        private const string Lbl_Info4 = "Lbl_Info4";

        /// <summary>
        /// 副本倒计时
        /// </summary>
        private const string LblTimeTic = "LblTimeTic";

        /// <summary>
        /// 副本状态详情
        /// </summary>
        private const string LblState = "LblState";

        /// <summary>
        /// 第3 - 步提示
        /// </summary>
        private const string Lbl_ThirdInfo1 = "Lbl_ThirdInfo1";

        /// <summary>
        /// 第3 - 步提示
        /// </summary>
        private const string Lbl_ThirdInfo2 = "Lbl_ThirdInfo2";

        /// <summary>
        /// 第3 - 步提示
        /// </summary>
        private const string Lbl_ThirdInfo3 = "Lbl_ThirdInfo3";

        /// <summary>
        /// 副本目标完成时间表
        /// </summary>
        private const string Label = "Label";

        /// <summary>
        /// 副本目标完成时间表
        /// </summary>
        private const string Label1 = "Label1";

        /// <summary>
        /// 副本目标完成时间表
        /// </summary>
        private const string Label2 = "Label2";

        /// <summary>
        /// 副本名称
        /// </summary>
        private const string TittleLabel = "TittleLabel";

        /// <summary>
        /// 时间面板
        /// </summary>
        private const string TimePanel = "TimePanel";

        /// <summary>
        /// 副本目标面板
        /// </summary>
        private const string InfoPanel = "InfoPanel";

        /// <summary>
        /// s评分面板
        /// </summary>
        private const string PingFen1 = "PingFen1";

        /// <summary>
        /// ss评分面板
        /// </summary>
        private const string PingFen2 = "PingFen2";

        /// <summary>
        /// sss评分面板
        /// </summary>
        private const string PingFen3 = "PingFen3";

        /// <summary>
        /// 普通副本
        /// </summary>
        private const string NormalCopy = "NormalCopy";

        /// <summary>
        /// 评分进度条
        /// </summary>
        private const string PingFenBar = "PingFenBar";

        /// <summary>
        /// 目标面板
        /// </summary>
        private const string TargetLabel = "TargetLabel";

        /// <summary>
        /// 背景
        /// </summary>
        private const string Bak = "Bak";

        /// <summary>
        /// 星星
        /// </summary>
        private const string Star1 = "Star1";

        /// <summary>
        /// 星星
        /// </summary>
        private const string Star2 = "Star2";

        /// <summary>
        /// 星星
        /// </summary>
        private const string Star3 = "Star3";

        /// <summary>
        /// 拾取提示文字
        /// </summary>
        private const string PickupLabel = "PickupLabel";

        /// <summary>
        /// 拾取剩余时间面板
        /// </summary>
        private const string PickupPanel = "PickupPanel";

        /// <summary>
        /// 指针面板
        /// </summary>
        private const string n_Point = "Point";

        #endregion 常量

        #region 定义变量

        /// <summary>
        /// 离开副本按钮
        /// </summary>
        private TMButton m_Btn_Leave;

        /// <summary>
        /// 关闭按钮
        /// </summary>
        private TMButton m_CloseButton;

        /// <summary>
        /// 精灵 - 副本导航图标
        /// </summary>
        private UISprite m_Sprite1;

        /// <summary>
        /// 副本目标
        /// </summary>
        public UILabel[] SceneInfos = new UILabel[4];

        /// <summary>
        /// 副本目标Lbl_Info1
        /// </summary>
        private UILabel m_Lbl_Info1;

        /// <summary>
        /// 副本目标Lbl_Info2
        /// </summary>
        private UILabel m_Lbl_Info2;

        /// <summary>
        /// 副本目标Lbl_Info3
        /// </summary>
        private UILabel m_Lbl_Info3;

        /// <summary>
        /// 副本目标Lbl_Info4
        /// </summary>
        private UILabel m_Lbl_Info4;

        /// <summary>
        /// 副本倒计时
        /// </summary>
        private UILabel m_LblTimeTic;

        /// <summary>
        /// 副本状态详情
        /// </summary>
        private UILabel m_LblState;

        /// <summary>
        /// 第3 - 步提示
        /// </summary>
        private UILabel m_Lbl_ThirdInfo1;

        /// <summary>
        /// 第3 - 步提示
        /// </summary>
        private UILabel m_Lbl_ThirdInfo2;

        /// <summary>
        /// 第3 - 步提示
        /// </summary>
        private UILabel m_Lbl_ThirdInfo3;

        /// <summary>
        /// 副本目标完成时间表
        /// </summary>
        private UILabel m_Label;

        /// <summary>
        /// 副本目标完成时间表
        /// </summary>
        private UILabel m_Label1;

        /// <summary>
        /// 副本目标完成时间表
        /// </summary>
        private UILabel m_Label2;

        /// <summary>
        /// 副本名称
        /// </summary>
        private UILabel m_TittleLabel;

        /// <summary>
        /// 时间面板
        /// </summary>
        private GameObject m_TimePanel;

        /// <summary>
        /// 副本目标面板
        /// </summary>
        public GameObject m_InfoPanel;

        /// <summary>
        /// s评分面板
        /// </summary>
        private GameObject m_PingFen1;

        /// <summary>
        /// ss评分面板
        /// </summary>
        private GameObject m_PingFen2;

        /// <summary>
        /// sss评分面板
        /// </summary>
        private GameObject m_PingFen3;

        /// <summary>
        /// 普通副本
        /// </summary>
        private GameObject m_NormalCopy;

        /// <summary>
        /// 目标面板
        /// </summary>
        private GameObject m_TargetLabel;

        /// <summary>
        /// 背景
        /// </summary>
        private GameObject m_Bak;

        /// <summary>
        /// 评分进度条
        /// </summary>
        private UISlider m_PingFenBar;

        /// <summary>
        /// 拾取提示文字
        /// </summary>
        private UILabel m_PickupLabel;

        /// <summary>
        /// 拾取剩余时间面板
        /// </summary>
        private GameObject m_PickupPanel;

        /// <summary>
        /// 指针面板
        /// </summary>
        private GameObject m_Point;

        /// <summary>
        /// 进入时间戳
        /// </summary>
        public long StartTicks;

        /// <summary>
        /// 结束时间戳
        /// </summary>
        public long EndTicks;

        /// <summary>
        /// 显示时长
        /// </summary>
        private int CurrentTimes;

        /// <summary>
        /// 玩家所在场景的类型
        /// </summary>
        private SceneUIClasses _SceneUIClass;

        /// <summary>
        /// 上次剩余怪物数量
        /// </summary>
        private int LastMonsterNum = 0;

        /// <summary>
        /// 副本ID
        /// </summary>
        private int CopyID = 0;

        /// <summary>
        /// 当前副本ID
        /// </summary>
        private int CurrFubenId = 0;

        /// <summary>
        /// 当前波数
        /// </summary>
        private int CurrBoShu = 0;

        /// <summary>
        /// 获取场景生物需要的数据
        /// </summary>
        private DictionaryView<int, FuBenCacheData> CacheDatas = new DictionaryView<int, FuBenCacheData>();

        /// <summary>
        /// 结束提升时间，回调委托
        /// </summary>
        public OnPickTimeOver onPickTimeOver;

        /// <summary>
        /// 是否显示拾取面板
        /// </summary>
        private bool isShowPickPanel = false;

        /// <summary>
        /// 拾取值
        /// </summary>
        private float pickTime;

        /// <summary>
        /// 数据
        /// </summary>
        private object curData;

        /// <summary>
        /// 计时
        /// </summary>
        float num = 0;

        /// <summary>
        /// 得到的星星
        /// </summary>
        private UISprite[] m_Star = new UISprite[3];

        /// <summary>
        /// 副本倒计时状态
        /// </summary>
        private SceneStates _SceneState = SceneStates.None;

        /// <summary>
        /// 是否是显示副本目标
        /// </summary>
        private bool IsShowInfo = true;

        #endregion 定义变量

        #region override
        /// <summary>
        /// 外部接口获取当前UI窗口的类型，服务于打开UI的统一接口OpenUI
        /// </summary>
        /// <returns></returns>
        public override E_UIWindows_Type UIWinowsType()
        {
            // Returned to the shared OpenUI path so it can map this window type to this logic
            // instance.
            return E_UIWindows_Type.E_UIWindows_JuQingFuBenTaskLogic;
        }

        /// <summary>
        /// 注册网络通信处理函数: the copy's begin info reaches RefreshFuBenMapBeginInfo.
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            // Base registrations run first; the observer below is added on top of them.
            base.RegisterSocketEvent();
            // Unpacks the eight string fields of the begin-info message by position: role ID, copy
            // ID, start and end ticks as Int64, then killed and total normal counts and killed and
            // total boss counts as Int32. nStroyCopyMapInfo keeps its default of 0. The Int64
            // ticks widen to double for the call and are truncated back to long inside it.
            RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_FUBENBEGININFO, e => RefreshFuBenMapBeginInfo(AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[0]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[1]),
                AldaRix.GameEngine.Logic.Global.SafeConvertToInt64(e.fields[2]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt64(e.fields[3]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[4]),
                AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[5]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[6]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[7])));
        }

        /// <summary>
        /// 获取当前窗口的层级
        /// </summary>
        /// <returns></returns>
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
        }

        /// <summary>
        /// 重写打开界面的方法
        /// </summary>
        public override void Open()
        {
            // Re-opening an open window first runs Close, which stops coroutines, zeroes
            // CurrentTimes and unsubscribes Handler_NewStage, so the fresh load starts from a
            // reset state.
            if (this.isOpen())
            {
                this.Close();
            }
            base.Open();
            // The widget fields are bound in InitializeComponent, the load-finished override, so
            // they stay null until this load completes.
            LoadUIByPath(UIConst.UI_JuQingFUBENTask1UI_PATH);         
            OpenForm();
        }

        /// <summary>
        /// 重写关闭UI的方法
        /// </summary>
        public override void Close()
        {
            // Zeroing CurrentTimes stops Update from counting it down and rewriting the time label
            // after the panel is re-opened.
            this.CurrentTimes = 0;
            //关闭前停止所有的协程
            if (this.aTmUIPanel != null)
            {
                // aTmUIPanel can be null when the prefab never loaded, hence the check before
                // stopping its coroutines.
                this.aTmUIPanel.StopAllCoroutines();
            }
            base.Close();
            // Pairs with the += in OnUILoadFinish; without it the static event would keep this
            // instance reachable and keep setting isShowPickPanel after close.
            SelroRel.onNewSatge -= Handler_NewStage;
        }

        /// <summary>
        /// UI加载完成
        /// </summary>
        /// <param name="bSuccess"></param>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                this.Close();
                return;
            }

            SceneInfos[0] = GetLabel(Lbl_Info1);
            SceneInfos[1] = GetLabel(Lbl_Info2);
            SceneInfos[2] = GetLabel(Lbl_Info3);
            SceneInfos[3] = GetLabel(Lbl_Info4);
            m_Star[0] = GetSprite(Star1);
            m_Star[1] = GetSprite(Star2);
            m_Star[2] = GetSprite(Star3);
            //离开副本按钮
            this.m_Btn_Leave = GetTMButton(Btn_Leave);
            //副本目标显示开关按钮
            this.m_CloseButton = GetTMButton(CloseButton);
            //精灵 - 副本导航图标
            this.m_Sprite1 = GetSprite(Sprite1);
            //副本目标
            this.m_Lbl_Info1 = GetLabel(Lbl_Info1);
            //副本目标
            this.m_Lbl_Info2 = GetLabel(Lbl_Info2);
            //副本目标
            this.m_Lbl_Info3 = GetLabel(Lbl_Info3);
            //副本目标
            this.m_Lbl_Info4 = GetLabel(Lbl_Info4);
            //副本倒计时
            this.m_LblTimeTic = GetLabel(LblTimeTic);
            //副本状态详情
            this.m_LblState = GetLabel(LblState);
            //第3 - 步提示
            this.m_Lbl_ThirdInfo1 = GetLabel(Lbl_ThirdInfo1);
            //第3 - 步提示
            this.m_Lbl_ThirdInfo2 = GetLabel(Lbl_ThirdInfo2);
            //第3 - 步提示
            this.m_Lbl_ThirdInfo3 = GetLabel(Lbl_ThirdInfo3);
            //副本目标完成时间表
            this.m_Label = GetLabel(Label);
            //副本目标完成时间表
            this.m_Label1 = GetLabel(Label1);
            //副本目标完成时间表
            this.m_Label2 = GetLabel(Label2);
            //副本名称
            this.m_TittleLabel = GetLabel(TittleLabel);
            //时间面板
            this.m_TimePanel = GetGameObject(TimePanel);
            //副本目标面板
            this.m_InfoPanel = GetGameObject(InfoPanel);
            //s评分面板
            this.m_PingFen1 = GetGameObject(PingFen1);
            //ss评分面板
            this.m_PingFen2 = GetGameObject(PingFen2);
            //sss评分面板
            this.m_PingFen3 = GetGameObject(PingFen3);
            //普通副本
            this.m_NormalCopy = GetGameObject(NormalCopy);
            //评分进度条
            this.m_PingFenBar = GetSlider(PingFenBar);
            //目标面板
            this.m_TargetLabel = GetGameObject(TargetLabel);
            //背景
            this.m_Bak = GetGameObject(Bak);
            //拾取提示文字
            this.m_PickupLabel = GetLabel(PickupLabel);
            //拾取剩余时间面板
            this.m_PickupPanel = GetGameObject(PickupPanel);
            //指针面板
            this.m_Point = GetGameObject(n_Point);

            SceneInfos[0].text = string.Empty;
            SceneInfos[1].text = string.Empty;

            this.m_Btn_Leave.MouseLeftButtonUp = (delegate(GameObject s) {
                if (SceneState < SceneStates.Task)
                {
                    if (Global.GetMapSceneUIClass() == SceneUIClasses.CangBaoTuCopy)
                    {
                        TMUITool.MessageBox(TMUITool.GetStringByLocalization(Localization.Get("STR_RUOSHILIKAIBENFU5493")), (s1) => {
                            GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                            Close();
                        }, null, string.Empty, string.Empty, true, -1, null, null, true);
                    }
                    else
                    {
                        TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), (s1) => {
                            GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                            Close();
                        }, null, string.Empty, string.Empty, true, -1, null, null, true);
                    }
                }
                else
                {
                    GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                    Close();
                }
            });
            //副本目标显示开关
            this.m_CloseButton.AudioName = UIAudioName.SpecailAudio;
            this.m_CloseButton.MouseLeftButtonUp = (delegate(GameObject s) {
                if (IsShowInfo)
                {
                    RalroTiaManager.Instance.PlaySound("INTERFACE_Menu_Back", 1f, 0f, false);
                }
                else
                {
                    RalroTiaManager.Instance.PlaySound("INTERFACE_Menu_Spread", 1f, 0f, false);
                }
                if (IsShowInfo)
                {
                    //显示或隐藏目标详细信息
                    this.m_TargetLabel.SetActive(false);
                    this.m_Bak.transform.localPosition = new Vector3(-212, 0f, 0f);
                    this.m_CloseButton.transform.localPosition = new Vector3(-67, 183, 0);
                    this.m_CloseButton.transform.localRotation = new Quaternion(0, 180, 0, 0);
                    IsShowInfo = !IsShowInfo;
                }
                else
                {
                    //显示或隐藏目标详细信息
                    this.m_TargetLabel.SetActive(true);
                    this.m_Bak.transform.localPosition = Vector3.zero;
                    this.m_CloseButton.transform.localPosition = new Vector3(163, 183, 0);
                    this.m_CloseButton.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    IsShowInfo = !IsShowInfo;
                }
            });
            //初始化将时间面板和目标面板显示状态设为活跃
            this.m_TimePanel.SetActive(true);
            this.m_InfoPanel.SetActive(true);
            SceneState = SceneStates.FuBen;
            //将时间计数清0
            this.CurrentTimes = 0;
            if (Global.GetMapSceneUIClass() == SceneUIClasses.CangBaoTuCopy)
            {
                m_CloseButton.transform.parent.gameObject.SetActive(false);
                m_Star[0].gameObject.SetActive(false);
                m_Star[1].gameObject.SetActive(false);
                m_Star[2].gameObject.SetActive(false);
            }
            TaskBoxMiniUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
            if ((logic != null) && logic.isOpen())
            {
                logic.fuBenDelegate = () => {
                    RefreshVisibleByTaskBoxMiniUI(logic.isOpenPanel);
                };
            }
            if (Global.GetMapSceneUIClass() == SceneUIClasses.NormalCopy)
            {
                m_InfoPanel.transform.localPosition = new Vector3(-567, 7, 0);
                m_CloseButton.gameObject.SetActive(true);
                m_Point.transform.localPosition = Vector3.zero;
            }
            else if (Global.GetMapSceneUIClass() == SceneUIClasses.KaLiMaTemple)
            {
                this.m_Point.transform.localPosition = IsShowInfo ? new Vector3(43f, 0f, 0f) : new Vector3(-320f, 0f, 0f);
            }
        }

        /// <summary>
        /// 刷新显示. 根据任务进行显示.
        /// </summary>
        /// <param name="isOpenPanel"></param>
        public void RefreshVisibleByTaskBoxMiniUI(bool isOpenPanel)
        {
            // Only in KaLiMaTemple does the task box's panel state drive IsShowInfo; on other maps
            // isOpenPanel is ignored and the current toggle state set by the close button is
            // re-applied.
            if (Global.GetMapSceneUIClass() == SceneUIClasses.KaLiMaTemple)
            {
                IsShowInfo = isOpenPanel;
            }
            RalroTiaManager a = RalroTiaManager.Instance;
            // Sound is skipped when the audio manager has no instance.
            if (a != null)
            {
                // Plays the back sound when the objectives end up shown and the spread sound when
                // they end up hidden.
                if (IsShowInfo)
                {
                    a.PlaySound("INTERFACE_Menu_Back", 1f, 0f, false);
                }
                else
                {
                    a.PlaySound("INTERFACE_Menu_Spread", 1f, 0f, false);
                }
            }
            // Hidden state: the target text is turned off and the toggle button moves to x = -67
            // with the Y rotation, the same placement the close-button handler uses when it hides
            // the objectives.
            if (!IsShowInfo)
            {
                //显示或隐藏目标详细信息
                this.m_TargetLabel.SetActive(false);
                this.m_CloseButton.transform.localPosition = new Vector3(-67, 183, 0);
                this.m_CloseButton.transform.localRotation = new Quaternion(0, 180, 0, 0);

            }
            else
            {
                //显示或隐藏目标详细信息
                this.m_TargetLabel.SetActive(true);
                // Shown state matches the close-button handler's shown placement, x = 163 with
                // zero rotation.
                this.m_CloseButton.transform.localPosition = new Vector3(163, 183, 0);
                this.m_CloseButton.transform.localRotation = new Quaternion(0, 0, 0, 0);
            }
            // Kalima moves only the pointer, 43 shown and -320 hidden, a 363-unit slide; other
            // maps slide the whole info panel between -870 shown and -527 hidden and reset the
            // pointer to the origin.
            if (Global.GetMapSceneUIClass() == SceneUIClasses.KaLiMaTemple)
            {
                this.m_Point.transform.localPosition = IsShowInfo ? new Vector3(43f, 0f, 0f) : new Vector3(-320f, 0f, 0f);
            }
            else
            {
                this.m_InfoPanel.transform.localPosition = IsShowInfo ? new Vector3(-870, 0, 0) : new Vector3(-527, 0, 0);
                this.m_Point.transform.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// 进入地图场景
        /// </summary>
        public void EnterMapScene()
        {
            // Caches the scene class and resets SceneState to FuBen, whose setter writes the copy
            // countdown caption into m_LblState, so the panel must already be loaded or that label
            // is null.
            SceneUIClasses ret = Global.GetMapSceneUIClass();
            this._SceneUIClass = ret;
            this.SceneState = SceneStates.FuBen;
        }

        /// <summary>
        /// 初始化界面数据
        /// </summary>
        public void InitPartData()
        {
            // Order: scene state first so the caption is set, then the two calls to the game
            // instance, then objectives from config; m_NormalCopy and the labels used by
            // InitCopyTarget must already be bound by InitializeComponent.
            this.EnterMapScene();
            GameInstance.Game.SpriteGetFuBenBeginInfo();
            GameInstance.Game.SpriteGetCopyTargetState(0);
            this.m_NormalCopy.SetActive(false);
            InitCopyTarget();
        }
       
        /// <summary>
        /// 界面加载完成
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            SelroRel.onNewSatge += new SelroRel.OnNewStage(this.Handler_NewStage);
        }

        /// <summary>
        /// 显示或隐藏拾取面板代理
        /// </summary>
        /// <param name="isShow">true开启</param>
        private void Handler_NewStage(bool isShow)
        {
            // Records whether the pick-up panel should show, as reported by SelroRel's stage
            // event.
            this.isShowPickPanel = isShow;
        }

        /// <summary>
        /// 副本倒计时状态
        /// </summary>
        public SceneStates SceneState
        {
            get
            {
                return this._SceneState;
            }
            set
            {
                // The backing field is stored before the switch, so OnTimeOut and the leave button
                // see the new state even when the caption does not change.
                this._SceneState = value;
                // Each listed state maps to one localized countdown caption; None leaves whatever
                // caption is showing, and any value outside the listed states empties the label.
                switch (this._SceneState)
                {
                    case SceneStates.None:
                        break;

                    case SceneStates.Enter:
                        this.m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_RUCHANG_COUTDOWN");
                        break;

                    case SceneStates.FuBen:
                        this.m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_FUBEN_COUTDOWN");
                        break;

                    case SceneStates.Task:
                        this.m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_ZHANDOU_COUTDOWN");
                        break;

                    case SceneStates.Clear:
                        this.m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_QINGCHANG_COUTDOWN");
                        break;

                    case SceneStates.Next:
                        this.m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_XIACENG_COUTDOWN");
                        break;

                    case SceneStates.Remain:
                        this.m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_SHENGYUSHIJIAN_COUTDOWN");
                        break;

                    default:
                        this.m_LblState.text = string.Empty;
                        break;
                }
            }
        }

        /// <summary>
        /// 刷新副本地图
        /// </summary>
        public void RefreshFuBenMapBeginInfo(int roleID, int fuBenID, double startTicks, double endTicks, int killedNormalNum, int totalNormalNum, int killedBossNum, int totalBossNum, int nStroyCopyMapInfo = 0)
        {
            // Tick values are compared with Global.GetCorrectLocalTime, and TickProc divides the
            // difference by 1000 to get seconds, so they are milliseconds.
            this.StartTicks = (long)startTicks;
            this.EndTicks = (long)endTicks;

            // fubenTime is the map's time limit in seconds, e.g. a 15-minute limit gives 900.
            long fubenTime = Global.GetCurrentFuBenMapLimitTimeMinutes() * 60;
            // An end tick at or after the start tick is treated as a finished copy: the state
            // becomes Clear and a new window of 20 * 6000 = 120000 ms, 120 seconds, starts at the
            // received end tick, after which OnTimeOut leaves the copy.
            if (this.EndTicks >= this.StartTicks)
            {
                this.SceneState = SceneStates.Clear;
                this.StartTicks = this.EndTicks;
                this.EndTicks = this.StartTicks + 20 * 6000;
            }
            else
            {
                // Otherwise the received end is replaced by start plus the full limit, e.g. 900 s
                // × 1000 = 900000 ms after StartTicks.
                this.EndTicks = this.StartTicks + fubenTime * 1000;
            }
        }

        /// <summary>
        /// 副本倒计时文本
        /// </summary>
        public string FubenEndTime
        {
            // The countdown text lives in m_LblTimeTic; TickProc writes through this property,
            // while Update writes the same label directly.
            get
            {
                return this.m_LblTimeTic.text;
            }
            set
            {
                this.m_LblTimeTic.text = value;
            }
        }

        /// <summary>
        /// 倒计时过程处理
        /// </summary>
        private void TickProc()
        {
            // Three cases: time left; time expired after a real window, where EndTicks >
            // StartTicks; or no window yet, where the two are equal, such as both still 0, and
            // nothing is drawn.
            long ticks = Global.GetCorrectLocalTime();
            if (ticks < this.EndTicks)
            {
                // Integer division floors to whole seconds, e.g. 75999 ms left shows 75 s.
                long secs = (this.EndTicks - ticks) / 1000;
                string txt = "";
                // Under an hour uses FormatSecsMS with the "00:00" pattern; 3600 s and above uses
                // FormatSecs2 with the "01:00:00" pattern.
                if (secs < 60 * 60)
                {
                    txt = UIHelper.FormatSecsMS(secs, "00:00");
                }
                else
                {
                    txt = UIHelper.FormatSecs2(secs, "01:00:00");
                }
                // The last minute turns red: 60 s or more uses NewUI_Str_C, 59 s and less
                // NewUI_Str_Red; the trailing "[-]" closes the colour tag in NGUI label markup.
                this.FubenEndTime = (secs >= 60 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) + txt + "[-]";
                // The same seconds feed the rating bar as the fraction of the limit still
                // remaining.
                this.TimerProcForScene(secs);
            }
            else if (this.EndTicks > this.StartTicks)
            {
                // After expiry this branch repeats on every tick: the bar drops to 0, the red
                // 00:00 is redrawn and OnTimeOut is retried, which only acts in the Clear state.
                this.TimerProcForScene(0);
                this.FubenEndTime = UIConst.NewUI_Str_Red + "00:00[-]";
                this.OnTimeOut(0);
            }
        }

        /// <summary>
        /// 超时后的处理
        /// </summary>
        /// <param name="i"></param>
        public void OnTimeOut(int i = 0)
        {
            // Only the Clear state, set by RefreshFuBenMapBeginInfo for a finished copy, leads to
            // the automatic exit; other states stay at 00:00.
            if (this.SceneState == SceneStates.Clear)
            {
                // The same script call and Close that the leave button makes, so the timed exit
                // and the manual one take the same route out.
                GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                Close();
            }
        }

        /// <summary>
        /// 每次时长倒计时过程处理
        /// </summary>
        private void TimerProcForScene(long ticks)
        {
            // During Clear the bar keeps its last value while the 120-second exit window counts
            // down.
            if (this.SceneState == SceneStates.Clear)
            {
                return;
            }
            // Fraction = seconds left / limit in seconds, clamped to 0..1; e.g. 150 s left of a
            // 10-minute limit gives 150 / 600 = 0.25, so the bar drains from full toward empty as
            // time passes.
            long allTime = Global.GetCurrentFuBenMapLimitTimeMinutes() * 60;
            float val = ticks * 1f / allTime;
            if (val <= 0.0f)
            {
                val = 0.0f;
            }
            if (val >= 1.0f)
            {
                val = 1.0f;
            }
            this.m_PingFenBar.value = val;
        }

        /// <summary>
        /// 按配置 初始化副本目标
        /// </summary>
        public void InitCopyTarget()
        {
            // MapCode 0 skips both the objective text and the star sizing.
            if (Global.Data.roleData.MapCode != 0)
            {
                // The first FubenMubiaoVO row whose FuBenID equals MapCode fills the first three
                // objective labels; with no match, labels 0 and 1 stay empty from
                // InitializeComponent, label 2 keeps its prefab text, and the fourth label is not
                // touched here.
                foreach (var item in ConfigVO<FubenMubiaoVO>.Instance.GetData())
                {
                    if (item.Value.FuBenID == Global.Data.roleData.MapCode)
                    {
                        SceneInfos[0].text = item.Value.Type1;
                        SceneInfos[1].text = item.Value.Type2;
                        SceneInfos[2].text = item.Value.Type3;
                        break;
                    }
                }
                // Scale is applied after MakePixelPerfect because NGUI's MakePixelPerfect resets
                // the transform scale; in the other order the 0.8 factor would be lost.
                m_Star[0].MakePixelPerfect();
                m_Star[0].transform.localScale = Vector3.one * 0.8f;
                m_Star[1].MakePixelPerfect();
                m_Star[1].transform.localScale = Vector3.one * 0.8f;
                m_Star[2].MakePixelPerfect();
                m_Star[2].transform.localScale = Vector3.one * 0.8f;
            }
        }

        /// <summary>
        /// 得到副本目标列表
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        public void SetCopyTargetState(FuBenTargetData data, int index = 0)
        {
            // In CangBaoTuCopy the star column and the close button's parent are hidden, and the
            // method returns before reading data, even when data is null.
            if (Global.GetMapSceneUIClass() == SceneUIClasses.CangBaoTuCopy)
            {
                m_CloseButton.transform.parent.gameObject.SetActive(false);
                m_Star[0].gameObject.SetActive(false);
                m_Star[1].gameObject.SetActive(false);
                m_Star[2].gameObject.SetActive(false);
                return;
            }
            // A null data leaves the stars and colours as they were.
            if (data == null)
            {
                return;
            }
            // Each of the first three nState entries drives one star and one objective label: 1
            // gives sprite FuBenXing and colour 0x7AE47A, and any other value gives FuBenXing01
            // and 0xADBAC8. nState needs at least three entries.
            if (data.nState[0] == 1)
            {
                m_Star[0].spriteName = "FuBenXing";
                SceneInfos[0].color = TMUITool.HexToColorEx(0x7AE47A);
            }
            else
            {
                m_Star[0].spriteName = "FuBenXing01";
                SceneInfos[0].color = TMUITool.HexToColorEx(0xADBAC8);
            }
            if (data.nState[1] == 1)
            {
                m_Star[1].spriteName = "FuBenXing";
                SceneInfos[1].color = TMUITool.HexToColorEx(0x7AE47A);
            }
            else
            {
                m_Star[1].spriteName = "FuBenXing01";
                SceneInfos[1].color = TMUITool.HexToColorEx(0xADBAC8);
            }
            if (data.nState[2] == 1)
            {
                m_Star[2].spriteName = "FuBenXing";
                SceneInfos[2].color = TMUITool.HexToColorEx(0x7AE47A);
            }
            else
            {
                m_Star[2].spriteName = "FuBenXing01";
                SceneInfos[2].color = TMUITool.HexToColorEx(0xADBAC8);
            }
        }

        /// <summary>
        /// 显示拾取面板
        /// </summary>
        /// <param name="data">评分数据</param>
        /// <param name="handler">回调</param>
        public void ShowPickUpPanel(object data, OnPickTimeOver handler = null)
        {
            // Hints are hidden first; the second call runs only when the pick-up panel widget was
            // bound.
            SystemHelpPart.GGetInstance().ShowHintNoTarget(false);
            if (m_PickupPanel != null)
            {
                SystemHelpPart.ShowHintTextNoTarget(false, string.Empty, -1);
            }
            // A caller-supplied handler receives the data in place of the settlement window, so no
            // settlement panel opens on that path.
            if (handler != null)
            {
                handler(data);
            }
            else
            {
                // Data that is not a FuBenTongGuanData casts to null, and ShowCopyJieSuan then
                // does nothing.
                this.ShowCopyJieSuan(data as FuBenTongGuanData);
            }
        }

        /// <summary>
        /// 刷新场景
        /// </summary>
        public override void Update(float deltaTime)
        {
            //计时器
            if (num >= 1)
            {
                // num counts Update calls, not deltaTime: it goes from 0 to 1 on one call and is
                // reset on the next, so this block runs on every second call whatever the frame
                // time.
                num = 0;
                // When CurrentTimes is positive it drops by one per pass and is drawn with
                // FormatSecs1, red under 60; TickProc, called next, writes the same label whenever
                // EndTicks is still ahead and replaces this text.
                if (this.CurrentTimes > 0)
                {
                    this.CurrentTimes--;
                    this.m_LblTimeTic.text = (this.CurrentTimes >= 60 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) + UIHelper.FormatSecs1(this.CurrentTimes, ":") + "[-]";   
                }
                
                //副本倒计时处理
                this.TickProc();
            }
            else
            {
                // TickProc reads the real clock, so skipped passes change how often the label
                // refreshes, not the time it shows.
                num += 1;
            }
        }

        /// <summary>
        /// 弹出副本结束界面
        /// </summary>
        /// <param name="fuBenTongGuanData"></param>
        private void ShowCopyJieSuan(FuBenTongGuanData fuBenTongGuanData)
        {
            // A null argument does nothing, which is also what ShowPickUpPanel passes for data of
            // the wrong type.
            if (fuBenTongGuanData != null)
            {
                // Opens the settlement window first, then fetches its logic instance; the data is
                // filled in only if that window reports itself open.
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, true, false, true, true);
                CopyJieSuanUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
                if (logic.isOpen())
                {
                    // Awards go both into the static DataStatistics fields and into a JieSuanData
                    // for the panel; times are converted from seconds to milliseconds, e.g.
                    // UsedSecs 95 becomes 95000.
                    DataStatistics.g_GetExp = fuBenTongGuanData.AwardExp;
                    DataStatistics.g_GetMoney = fuBenTongGuanData.AwardJinBi;
                    DataStatistics.g_allTime = fuBenTongGuanData.UsedSecs * 1000;
                    DataStatistics.g_GetZhanGong = fuBenTongGuanData.AwardZhanGong;
                    DataStatistics.g_IsSowJiSua = true;
                    // RoundEndType defaults to 0 and becomes 1 only for ResultMark 1.
                    DataStatistics.g_RoundEndType = 0;
                    if (fuBenTongGuanData.ResultMark == 1)
                    {
                        DataStatistics.g_RoundEndType = 1;
                    }
                    JieSuanData jd = new JieSuanData();
                    jd.CopyId = fuBenTongGuanData.FuBenID;
                    jd.JinBiRewardNum = fuBenTongGuanData.AwardJinBi;
                    jd.JingYanRewardNum = fuBenTongGuanData.AwardExp;
                    jd.ZhanGongRewardNum = fuBenTongGuanData.AwardZhanGong;
                    jd.PassTime = fuBenTongGuanData.UsedSecs * 1000;
                    // With nState null, PingXing stays unset and the static g_RoundRate keeps its
                    // previous value; otherwise the rating count is the number of nState entries.
                    if (fuBenTongGuanData.nState != null)
                    {
                        DataStatistics.g_RoundRate = fuBenTongGuanData.nState.Count;
                        jd.PingXing = fuBenTongGuanData.nState.ToArray();
                    }
                    jd.CenterBtnName = Localization.Get("STR_Close");
                    // Only ResultMark 0 counts as a win; 1 and any other value show as a loss,
                    // while g_RoundEndType separates out only 1.
                    jd.IsWin = fuBenTongGuanData.ResultMark == 0 ? true : false;
                    jd.OneBtnCallBack = null;
                    logic.ShowJieSuanPanelType6(jd);
                }
            }
        }

        /// <summary>
        /// 接收服务器端副本小怪数量信息
        /// </summary>
        /// <param name="ShengYuMonsterNum">怪物数量</param>
        public void RefreshFuBenMapMonsterNum(int ShengYuMonsterNum, int CopyId, int BoShu, int MonsterId)
        {
        }

        /// <summary>
        /// 进入战斗点击提示文字跳转到副本目标，此坐标每波副本怪物出现时会刷新
        /// </summary>
        public void OnClickTxt(GameObject obj)
        {
            // Clicking the objective text is ignored while auto fighting.
            if (Global.IsAutoFighting())
            {
                return;
            }

            //如果剩余数量不为0,没到波数最后一波.
            if (CacheDatas.Count > 0)
            {
                //显示离怪物最近的击杀目标
                foreach (FuBenCacheData mon in CacheDatas.Values)
                {
                    // Takes the first cached entry, in dictionary enumeration order, that still
                    // has monsters left and a target point other than the (-1,-1) default; if no
                    // entry passes both tests, no route starts.
                    if (mon.CurrLeftNum > 0)
                    {
                        if (mon.TargetPoint.X != -1 || mon.TargetPoint.Y != -1)
                        {
                            // Routes within the current map to that point with the attack-enemy
                            // action, then stops after this one target.
                            Global.Data.GameScene.AutoFindRoad(Global.Data.roleData.MapCode, mon.TargetPoint, 0, ExtActionTypes.EXTACTION_ATTACKENEMY);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 指定评分等级,在任务目标面板中设置评分目标和工具条.
        /// </summary>
        public void SetPingfenLabel(int fuBenID)
        {
            // totalTime is the limit in seconds, the same scale TimerProcForScene uses for the
            // bar.
            int totalTime = Global.GetCurrentFuBenMapLimitTimeMinutes() * 60;
            foreach (var item in ConfigVO<FuBenPingFenVO>.Instance.GetData())
            {
                int viewLocation;
                // All rows for this copy are scanned without breaking, so if one copy has several
                // rows with the same rating name, the last one wins.
                if (item.Value.CopyID == fuBenID)
                {
                    // SSS uses m_Label2 and m_PingFen3, SS uses m_Label1 and m_PingFen2, and S
                    // uses m_Label and m_PingFen1; names must match exactly, so any other name is
                    // ignored.
                    if (item.Value.PingFenName.Equals("SSS"))
                    {
                        m_Label2.text = item.Value.MaxTime.ToString() + "s";
                        // Marker x = (int)((1 - MaxTime / totalTime) * 162) - 80. With a 600 s
                        // limit and MaxTime 300 this gives 81 - 80 = 1; MaxTime 0 lands at 82 and
                        // MaxTime equal to the limit at -80, so each marker sits where the
                        // draining bar will be when that rating's time is used up.
                        viewLocation = (int)((1 - item.Value.MaxTime * 1f / totalTime) * 10 * 16.2f) - 80;
                        m_PingFen3.transform.localPosition = new Vector3(viewLocation, 0, 0);
                    }
                    else if (item.Value.PingFenName.Equals("SS"))
                    {
                        m_Label1.text = item.Value.MaxTime.ToString() + "s";
                        viewLocation = (int)((1 - item.Value.MaxTime * 1f / totalTime) * 10 * 16.2f) - 80;
                        m_PingFen2.transform.localPosition = new Vector3(viewLocation, 0, 0);
                    }
                    else if (item.Value.PingFenName.Equals("S"))
                    {
                        m_Label.text = item.Value.MaxTime.ToString() + "s";
                        viewLocation = (int)((1 - item.Value.MaxTime * 1f / totalTime) * 10 * 16.2f) - 80;
                        m_PingFen1.transform.localPosition = new Vector3(viewLocation, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// 设置场景任务信息
        /// </summary>
        /// <param name="index">第几步(从0开始), 由infos的个数确定</param>
        /// <param name="info">要设置的字符, 可以包含配置的任务参数, 也可以只是一个字符串</param>
        /// <param name="datas">参数集合</param>
        public void SetSceneTaskInfos(int index, string info, params object[] datas)
        {
            // Indices outside 0..3 are ignored.
            if (index >= 0 && index < this.SceneInfos.Length)
            {
                if (datas.Length == 0)
                {// 无任何参数
                    this.SceneInfos[index].text = info;
                }
                else if (datas.Length == 1)
                {// 只有一个数字参数
                    // One parameter: on left-pivoted labels it follows the text, e.g. "Kill: " and
                    // 3 give "Kill: 3", and a negative int shows "Kill: -". On any other pivot it
                    // goes in front, giving "3Kill: ", and negative ints print as they are.
                    if (this.SceneInfos[index].pivot == UIWidget.Pivot.Left || this.SceneInfos[index].pivot == UIWidget.Pivot.TopLeft)
                    { //当对齐方式在左侧时
                        if (datas[0] is int)
                        {
                            if ((int)datas[0] < 0)
                            {
                                this.SceneInfos[index].text = string.Format("{0}{1}", info, "-");//当参数有负数时,显示为-
                            }
                            else
                            {
                                this.SceneInfos[index].text = string.Format("{0}{1}", info, datas[0]);
                            }
                        }
                        else
                        {//当参数不为Int时
                            this.SceneInfos[index].text = string.Format("{0}{1}", info, datas[0]);
                        }
                    }
                    else
                    {
                        this.SceneInfos[index].text = string.Format("{1}{0}", info, datas[0]);
                    }
                }
                else if (datas.Length == 2)
                {// 支持无限刷新的关卡的刷新时间
                    // Two parameters are shown as info plus current/total, e.g. "Kill: 2/5". The
                    // first must be a boxed int because it is cast before the check; if it is -1
                    // on a map with MapType 18, the next label shows STR_REFRESHEND and this label
                    // keeps its text.
                    SettingMapVO map = ConfigVO<SettingMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
                    int mapType = map.MapType;
                    if (((int)datas[0] == -1) && (mapType == 18))
                    {
                        // This guard matters for index 3, the last label, which has no next label
                        // to write.
                        if (this.SceneInfos.Length > index + 1)
                        {
                            this.SceneInfos[index + 1].text = TMUITool.GetStringByLocalization("STR_REFRESHEND");
                        }
                    }
                    else
                    {
                        this.SceneInfos[index].text = string.Format("{0}{1}/{2}", info, datas[0], datas[1]);
                    }
                }
                else
                {
                    // With three or more parameters, the label shows info alone.
                    this.SceneInfos[index].text = info;
                    foreach (var item in datas)
                    {
                        info += " " + item;
                    }
                }
            }
        }

        /// <summary>
        /// 读取怪物初始坐标
        /// </summary>
        /// <param name="xElement"></param>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        public int[] GetMonsterInitPiont(XmlNodeData xElement, string attributeName)
        {
            // Parses a comma-separated attribute into ints, e.g. "12,34" gives [12, 34]; a missing
            // or empty attribute gives an empty array.
            int[] monroleInitPoints;
            string initP点 = xElement.GetStr(attributeName);
            if (string.IsNullOrEmpty(initP点))
            {
                monroleInitPoints = new int[0] { };
            }
            else
            {
                string[] c = initP点.Split(new char[] { ',' });
                monroleInitPoints = new int[c.Length];
                // int.Parse throws FormatException on any non-numeric piece, including the empty
                // piece that a trailing comma leaves, as in "12,".
                for (int i = 0; i < c.Length; i++)
                { monroleInitPoints[i] = int.Parse(c[i]); }
            }
            return monroleInitPoints;
        }

        #endregion override
    }

    /// <summary>
    /// 获取场景生物需要的数据
    /// </summary>
    internal class FuBenCacheData
    {
        /// <summary>
        /// 角色名称
        /// </summary>
        public string MonsterName;

        /// <summary>
        /// 角色总数
        /// </summary>
        public int TotalNum;

        /// <summary>
        /// 当前角色数量
        /// </summary>
        public int CurrLeftNum;

        /// <summary>
        /// 副本目标坐标
        /// </summary>
        public Point TargetPoint = new Point(-1, -1);

        public int FuBenId;

        /// <summary>
        /// 步数
        /// </summary>
        public int StepCount;

        /// <summary>
        /// A new entry starts with TargetPoint at (-1,-1), which OnClickTxt treats as no target,
        /// and CurrLeftNum at 0, so OnClickTxt skips the entry until both are set.
        /// </summary>
        public FuBenCacheData()
        { }
    }
}
