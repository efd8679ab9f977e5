/*
 * Drives the HUD inside a QiYu copy: a state label, a countdown to the copy's end, a leave button
 * and the settlement panel shown on clearing. After InitializeComponent binds the widgets, it sets
 * the FuBen state and asks the server for the copy's begin info. The reply sets StartTicks and
 * EndTicks, which TickProc, run from Update, turns into remaining time. When that time reaches
 * zero, OnTimeOut leaves the copy. ShowPickUpPanel takes clear results and hands them to the
 * shared settlement window.
 */
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
namespace AldaRix.GameEngine
{
    /// <summary>
    /// 奇遇任务
    /// </summary>
    public class QiYuFuBenTaskUILogic : SelroRel
    {
        #region Property
        private Logic.SceneStates _SceneState = Logic.SceneStates.None;
        /// <summary>
        /// 场景状态
        /// </summary>
        public Logic.SceneStates SceneState
        {
            get
            {
                return _SceneState;
            }

            // Each state writes its localized caption into m_LblState, so the label must be bound
            // before any state is set.
            set
            {
                _SceneState = value;
                switch (_SceneState)
                {
                    case Logic.SceneStates.None:
                        break;
                    case Logic.SceneStates.Clear:
                        m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_QINGCHANG_COUTDOWN");
                        break;
                    case Logic.SceneStates.Enter:
                        m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_RUCHANG_COUTDOWN");
                        break;
                    case Logic.SceneStates.FuBen:
                        m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_FUBEN_COUTDOWN");
                        break;
                    case Logic.SceneStates.Next:
                        m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_XIACENG_COUTDOWN");
                        break;
                    case Logic.SceneStates.Remain:
                        m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_SHENGYUSHIJIAN_COUTDOWN");
                        break;
                    case Logic.SceneStates.Task:
                        m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_ZHANDOU_COUTDOWN");
                        break;
                    // Any state not listed empties the caption.
                    default:
                        m_LblState.text = string.Empty;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads and writes the countdown label text directly; TickProc is what writes it.
        /// </summary>
        public string FubenEndTime
        {
            get
            {
                return m_LblTimeTic.text;
            }
            set
            {
                m_LblTimeTic.text = value;
            }
        }
        #endregion
        #region Init
        private const string PickupLabel = "PickupLabel";
        private const string PickupPanel = "PickupPanel";
        private const string LblTimeTic = "LblTimeTic";
        private const string LblState = "LblState";

        public TMButton m_Btn_Leave;
        private GameObject m_PickupPanel;
        private UILabel m_PickupLabel;
        private UILabel m_LblState;
        private UILabel m_LblTimeTic;
        /// <summary>
        /// StartTicks and EndTicks are in milliseconds, since TickProc divides their difference by
        /// 1000. Both start at 0, which keeps TickProc from timing out before begin info arrives.
        /// </summary>
        public long StartTicks;
        public long EndTicks;

        public string Btn_Leave = "Btn_Leave";

        /// <summary>
        /// CurrentTimes is a seconds counter that Update counts down while it is above zero; it is
        /// reset to 0 by InitializeComponent and Close.
        /// </summary>
        private  int CurrentTimes = 0;
        private float pickTime = 5f;
        private bool isShowPickPanel = false;
        private Server.Data.FuBenTongGuanData curFuBenTongGuanData = null;
        /// <summary>
        /// Counts Update calls between ticks, not elapsed time.
        /// </summary>
        private float num = 0;
        #endregion
        #region Override
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_QiYuFuBenTaskUI;
        }

        /// <summary>
        /// 注册网络通信处理函数: the copy's begin info reaches RefreshFuBenMapBeginInfo.
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            base.RegisterSocketEvent();
            // Fields 0 to 7 map in order onto the handler's first eight parameters, with fields 2
            // and 3 read as 64-bit and widened to double. The ninth parameter keeps its default of
            // 0.
            RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_FUBENBEGININFO, e => RefreshFuBenMapBeginInfo(AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[0]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[1]),
                AldaRix.GameEngine.Logic.Global.SafeConvertToInt64(e.fields[2]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt64(e.fields[3]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[4]),
                AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[5]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[6]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[7])));
        }

        public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
        }
        /// <summary>
        /// A panel that is already open is closed first, so each Open reloads the layout.
        /// </summary>
        public override void Open()
        {
            if (isOpen())
            {
                this.Close();
            }
            base.Open();
            LoadUIByPath(UIConst.UI_QiYuFUBENTask1UI_PATH);

            OpenForm();
        }
        /// <summary>
        /// Stops coroutines on the panel only if it exists and resets the counter before the base
        /// close.
        /// </summary>
        public override void Close()
        {
            if (aTmUIPanel != null)
            {
                aTmUIPanel.StopAllCoroutines();
            }
            CurrentTimes = 0;
            base.Close();
        }
        /// <summary>
        /// The labels are bound before SceneState is set, because the setter writes to m_LblState.
        /// Begin info is requested last, so its reply finds the panel ready. The leave button runs
        /// the same NPC script call as a timeout and closes.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        { 
            if(!bSuccess)
            {
                Close();
                return;
            }

            m_Btn_Leave     = GetTMButton(Btn_Leave);
            m_PickupLabel   = GetLabel(PickupLabel);
            m_PickupPanel   = GetGameObject(PickupPanel);
            m_LblTimeTic    = GetLabel(LblTimeTic);
            m_LblState     = GetLabel(LblState);

            CurrentTimes = 0;

            m_Btn_Leave.MouseLeftButtonUp = delegate(GameObject s)
            {
                GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                this.Close();
            };

            SceneState = Logic.SceneStates.FuBen; 
            AldaRix.GameEngine.Network.GameInstance.Game.SpriteGetFuBenBeginInfo();
        }
        protected override void OnUILoadFinish(bool bSuccess)
        { 
        }
        #endregion
        #region Function
        /// <summary>
        /// 刷新副本地图开始时间
        /// </summary>
        /// <param name="roleID"></param>
        /// <param name="fuBenID"></param>
        /// <param name="startTicks"></param>
        /// <param name="endTicks"></param>
        /// <param name="killedNormalNum"></param>
        /// <param name="totalNormalNum"></param>
        /// <param name="killedBossNum"></param>
        /// <param name="totalBossNum"></param>
        /// <param name="nStroyCopyMapInfo"></param>
        public void RefreshFuBenMapBeginInfo(int roleID, int fuBenID, double startTicks, double endTicks, int killedNormalNum, int totalNormalNum, int killedBossNum, int totalBossNum, int nStroyCopyMapInfo = 0)
        {
            StartTicks = (long)startTicks;
            EndTicks = (long)endTicks;

            // The copy's time limit is converted from minutes to seconds, for example 30 minutes
            // gives 1800.
            long timeLen = Logic.Global.GetCurrentFuBenMapLimitTimeMinutes() * 60;
            // An end time at or after the start means the copy is already cleared. The countdown
            // then switches to the Clear state and runs 60000 ms, one minute, from that end time.
            if (EndTicks >= StartTicks)
            {
                SceneState = Logic.SceneStates.Clear;
                //最后个状态就用客户端的实际结束时间
                StartTicks = EndTicks;
                EndTicks = StartTicks + 60000;
            }
            else
            {
                // Otherwise the countdown runs the full limit from the start, for example start +
                // 1800 * 1000 ms for a 30-minute limit.
                EndTicks = StartTicks + timeLen * 1000;
            }
        }

        /// <summary>
        /// 显示副本过关面板
        /// </summary>
        /// <param name="fuBenTongGuanData"></param>
        public void ShowPickUpPanel(Server.Data.FuBenTongGuanData fuBenTongGuanData)
        {
            // The no-target hint is hidden first and shown again only when there is clear data to
            // settle.
            SystemHelpPart.GGetInstance().ShowHintNoTarget(false);
            
            if (null != fuBenTongGuanData)
            {
                SystemHelpPart.ShowHintTextNoTarget();
                ShowCopyJieSuan(fuBenTongGuanData);
            }
        }

        #region 副本结算
        /// <summary>
        /// 显示副本过关面板
        /// </summary>
        /// <param name="fuBenTongGuanData"></param>
        private void ShowCopyJieSuan(Server.Data.FuBenTongGuanData fuBenTongGuanData)
        {
            if (null != fuBenTongGuanData)
            {
                // The settlement window is opened first, and it is filled only if it reports
                // itself open.
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, true);
                AldaRix.GameEngine.CopyJieSuanUILogic copyUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as AldaRix.GameEngine.CopyJieSuanUILogic;
                if (copyUI.isOpen())
                {
                    JieSuanData info = new JieSuanData();
                    info.CopyId = fuBenTongGuanData.FuBenID;
                    info.JinBiRewardNum = fuBenTongGuanData.AwardJinBi;
                    info.JingYanRewardNum = fuBenTongGuanData.AwardExp;
                    info.ZhanGongRewardNum = fuBenTongGuanData.AwardZhanGong;

                    // Experience, money and ZhanGong statistics are overwritten with this clear's
                    // rewards, while g_GetMoney2 accumulates across clears.
                    Network.DataStatistics.g_GetExp = info.JingYanRewardNum;
                    Network.DataStatistics.g_GetMoney = info.JinBiRewardNum;
                    Network.DataStatistics.g_GetMoney2 += info.JinBiRewardNum;
                    Network.DataStatistics.g_GetZhanGong = info.ZhanGongRewardNum;
                    info.PassTime = fuBenTongGuanData.UsedSecs;
                    info.IsShowStar = false;
                    info.CenterBtnName = Localization.Get("STR_Close");
                    // A ResultMark of 0 counts as a win; any other value is a loss.
                    info.IsWin = fuBenTongGuanData.ResultMark == 0 ? true : false;
                    info.OneBtnCallBack = null;
                    copyUI.ShowJieSuanPanelType6(info);
                }
            }
        }
        #endregion

        void TickProc()
        {
            long _time = Logic.Global.GetCorrectLocalTime();
            if (_time < this.EndTicks)
            {
                // Whole seconds left, for example 125000 ms gives 125.
                long delta = (this.EndTicks - _time) / 1000;
                string res;

                // Below one hour a minutes:seconds format is used, and from 3600 seconds up an
                // hours format is used.
                if (delta < 3600)
                {
                    res = UIHelper.FormatSecsMS(delta, "00:00");
                }
                else
                {
                    res = UIHelper.FormatSecs2(delta, "01:00:00");
                }

                FubenEndTime = res;
            }
            else if (this.EndTicks > this.StartTicks)
            {
                // Runs only once the deadline has passed and EndTicks lies after StartTicks, so
                // the zero defaults before begin info never trigger a timeout.
                FubenEndTime = "00:00";
                OnTimeOut(0);
            }
        }

        /// <summary>
        /// Makes the same NPC script call as the leave button, then closes this HUD.
        /// </summary>
        public void OnTimeOut(int i = 0)
        {
            GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            Close();
        }

        /// <summary>
        /// num goes 0, 1, then resets, so the body runs on every second call regardless of
        /// deltaTime.
        /// </summary>
        public override void Update(float deltaTime)
        {
            if (num >= 1)
            {
                num = 0;
                if (CurrentTimes > 0)
                {
                    CurrentTimes--;

                    // From 60 seconds up the counter text uses one colour prefix, and below that
                    // the red one; "[-]" closes the colour.
                    string str = (CurrentTimes >= 60 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) + UIHelper.FormatSecs1(CurrentTimes, ":") + "[-]";
                    m_LblTimeTic.text = str;
                }
                // TickProc runs on every tick, whether or not the counter is active.
                TickProc();

            }
            else num++;
        }
        #endregion
    }
}
