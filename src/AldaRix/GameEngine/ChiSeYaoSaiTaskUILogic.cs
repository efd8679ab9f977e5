/*
 * Drives the in-battle HUD for a timed scene: a countdown label, a scene-state label, staged fire
 * warnings for PKKing scenes, a rank list of up to five rows and leave buttons. Server
 * notifications enter through NotifySceneMsg and NotifySceneTimeInfo, which set StartTicks,
 * EndTicks and SceneState. Update then calls TickProc roughly once a second to redraw the
 * countdown and run TimerProcForScene. Fire warnings depend on the HuoYanTime value held when
 * PKCurrentState changes, because that setter derives the warning start time from it and from the
 * ArenaBattleFireVO table. Property setters write to controls found in InitializeComponent, so
 * they must not run before it.
 */
using UnityEngine;
using System;
using AldaRix.Common;
using AldaRix.UIEngine;
using Server.Data;
using Server.Tools;
using System.Collections.Generic;
using System.Collections;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Network.Protocol;
using AldaRix.GameFramework.Logic;

namespace AldaRix.GameEngine
{
    public class ChiSeYaoSaiTaskUILogic : SelroRel
    {
        /// <summary>
        /// Child names passed to the Get* lookups in InitializeComponent; each lookup needs an
        /// object with exactly this name.
        /// </summary>
        private const string Btn_Leave = "Btn_Leave";
        private const string LblTimeTic = "LblTimeTic";
        private const string LblState = "LblState";
        private const string TimePanel = "TimePanel";
        private const string InfoPanel = "InfoPanel";
        private const string CloseButton = "CloseButton";

        private const string Btn_GuanZhanLeave = "Btn_GuanZhanLeave";  // 观战
        private const string TopGuanZhan = "TopGuanZhan";  // 观战
        
        private const string YuJingImg = "YuJingTexture";
        private const string WarningPanel = "WarningPanel";
        private const string WarningLabel = "WarningLabel";

        /// <summary>
        /// Added to RankObjList in this order, so row index i displays RankList[i] in ShowRankItem.
        /// </summary>
        private const string RankItem1 = "RankItem1";
        private const string RankItem2 = "RankItem2";
        private const string RankItem3 = "RankItem3";
        private const string RankItem4 = "RankItem4";
        private const string RankItem5 = "RankItem5";
        private const string TittleLabel = "TittleLabel";

        
        private const string RankLabel = "RankLabel";
        private const string NameLabel = "NameLabel";
        private const string JiFenLabel = "JiFenLabel";
        
        /// <summary>
        /// ShowRankItem declares a local of the same name, so it refers to this constant as
        /// ChiSeYaoSaiTaskUILogic.occSpr.
        /// </summary>
        private const string occSpr = "occSpr";
        private const string MyDeFenLabel = "MyDeFenLabel";


        
        private TMButton m_Btn_Leave;
        private UILabel m_LblTimeTic;
        private UILabel m_LblState;
        private UILabel m_Lbl_ThirdInfo1;
        private UILabel m_Lbl_ThirdInfo2;
        private UILabel m_Lbl_ThirdInfo3;
        
        private UnityEngine.GameObject m_TimePanel;
        private UnityEngine.GameObject m_InfoPanel;
        private UISprite m_CloseButton;
        private TMButton m_Btn_GuanZhanLeave;
        private UnityEngine.GameObject m_TopGuanZhan;
        private ShowNetImage m_YuJingImg;
        private UnityEngine.GameObject m_WarningPanel;
        private UILabel m_WarningLabel;
        private UILabel m_TittleLabel;
        private UILabel m_MyDeFenLabel;
        
        /// <summary>
        /// Countdown bounds in the milliseconds of Global.GetCorrectLocalTime; once the end has
        /// passed, TickProc treats EndTicks greater than StartTicks as a countdown having been set.
        /// </summary>
        public long StartTicks = 0;
        public long EndTicks = 0;

        private int _RemainPlayer = 0;
        private int _SelfScore = 0;

        /// <summary>
        /// True while the info panel is in its shown position; each click on the close button moves
        /// the panel and flips this flag.
        /// </summary>
        private bool IsShowInfo = true;

        /// <summary>
        /// Starts at -2 so that the first assignment of any other value runs the change branch of
        /// PKCurrentState.
        /// </summary>
        private int m_PKCurrentState = -2;
        private int CurrentMapCode = -1;
        /// <summary>
        /// Fire start time in the same milliseconds; TimerProcForScene counts the warnings down to
        /// it.
        /// </summary>
        private long m_HuoYanTime = 0;
        private int PKInSafetyState = 0;
        private string _HuoYanHurt = string.Empty;
        private int YujingTime = 0;
        /// <summary>
        /// Time at which warnings begin; 0 means disarmed, and EnterMapScene resets it to 0.
        /// </summary>
        private long YujingTimeState = 0;
        private float mTime = 0.0f;


        /// <summary>
        /// Parallel lists filled by GetPKAreaXML with one entry per ArenaBattleFireVO row, so the
        /// same index refers to the same fire stage in each.
        /// </summary>
        private List<float> PKFireHurt = new List<float>();
        private List<int> PKSafetyTime = new List<int>();
        private List<Vector4> PKSafetyArea = new List<Vector4>();
		private List<string> WarningStrs=new List<string>();
        private List<int> WarningTimes = new List<int>();
        private List<GameObject> RankObjList = new List<GameObject>();

        private int PKRoleX = 0;
        private int PKRoleY = 0;
        /// <summary>
        /// Found under the scene object Non-Barrier the first time PKCurrentState changes while
        /// PKFireEffect_1 is still null.
        /// </summary>
        private GameObject PKFireEffect_1 = null;
        private GameObject PKFireEffect_2 = null;
        private GameObject PKFireEffect_3 = null;
        private GameObject PKFireEffect_4 = null;

        SceneStates _SceneState = SceneStates.None;
        /// <summary>
        /// MaxCount means no scene entered yet; TimerProcForScene acts only while this is PKKing.
        /// </summary>
        private SceneUIClasses _SceneUIClass = SceneUIClasses.MaxCount;

        public ChiSeYaoSaiTaskUILogic()
        {
        }

        #region 活动信息
        /// <summary>
        /// The setter redraws the title at once, so it needs m_TittleLabel from
        /// InitializeComponent, which also redraws the title from the stored value.
        /// </summary>
        public int RemainPlayer
        {
            set
            {
                _RemainPlayer = value;

                m_TittleLabel.text = TMUITool.GetStringByLocalization("STR_SHENGYUWANJIA") + _RemainPlayer.ToString();                  
            }

            get
            {
                return _RemainPlayer;
            }
        }

        public int SelfScore
        {
            set
            {
                _SelfScore = value;               
            }

            get
            {
                return _SelfScore;
            }
        }

        /// <summary>
        /// A new fire time hides any warning panel still shown from the previous countdown.
        /// </summary>
        public long HuoYanTime
        {
            get { return m_HuoYanTime; }
            set { 
                m_HuoYanTime = value;

                m_WarningPanel.SetActive(false);
            }
        }

        public int PKCurrentState
        {
            get { return m_PKCurrentState; }
            set { if (m_PKCurrentState != value)
                {
                    if(PKFireHurt.Count==0)
                    {
                        GetPKAreaXML();
                    }

                    #region 燃烧特效赋值

                    // Effects are searched for while the first one is missing; stage 1 uses
                    // KaoHuo_03, stage 2 KaoHuo_02 and stage 3 KaoHuo_01.
                    if (PKFireEffect_1 == null)
                    {
                        var nonbarrierObj = GameObject.Find("Non-Barrier");
                        if (nonbarrierObj != null)
                        {
                            if (nonbarrierObj.transform.FindChild("KaoHuo_03").gameObject != null)
                            {
                                PKFireEffect_1 = nonbarrierObj.transform.FindChild("KaoHuo_03").gameObject;
                            }
                            if (nonbarrierObj.transform.FindChild("KaoHuo_02").gameObject != null)
                            {
                                PKFireEffect_2 = nonbarrierObj.transform.FindChild("KaoHuo_02").gameObject;
                            }
                            if (nonbarrierObj.transform.FindChild("KaoHuo_01").gameObject != null)
                            {
                                PKFireEffect_3 = nonbarrierObj.transform.FindChild("KaoHuo_01").gameObject;
                            }
                        }
                    }
                    #endregion
                    //火已开始烧
                    if (value != 3 && value >= 0)
                    {
                        // The warning start is the fire time minus the next stage's YuJingTime in
                        // seconds: HuoYanTime 100000 and PKSafetyTime[1] 30 give, for stage 0,
                        // 100000 - 30000 = 70000. Stage 3 is skipped, and PKSafetyTime needs at
                        // least value + 2 entries.
                        YujingTimeState = m_HuoYanTime - PKSafetyTime[value + 1] * 1000;
                    }
                    // Each stage switches on its own effect and leaves earlier ones on; nothing in
                    // this class switches them off.
                    if (value >= 1)
                    { 
                        if (PKFireEffect_1 != null && value == 1)
                            PKFireEffect_1.SetActive(true);
                        if (PKFireEffect_2 != null && value == 2)
                            PKFireEffect_2.SetActive(true);
                        if (PKFireEffect_3 != null && value == 3)
                            PKFireEffect_3.SetActive(true);
                    }
                }
                m_PKCurrentState = value; }
        }

        /// <summary>
        /// A null result leaves the lists empty, so the next caller that finds them empty tries
        /// again.
        /// </summary>
        private void GetPKAreaXML()
        {
           
            ListView<ArenaBattleFireVO> res = ArenaBattleFireVO.GetAllData();
            if (res == null)
            {
                return;
            }
            for (int i = 0; i < res.Count; i++)
            {
                PKFireHurt.Add((float)res[i].Hurt);
                PKSafetyTime.Add(res[i].YuJingTime);
                // Safety must hold at least four comma-separated numbers, read as x, y, z, w:
                // "10,20,30,40" gives (10, 20, 30, 40).
                string str = res[i].Safety;
                Vector4 area = new Vector4(
                    Global.SafeConvertToInt32(str.Split(',')[0]),
                    Global.SafeConvertToInt32(str.Split(',')[1]),
                    Global.SafeConvertToInt32(str.Split(',')[2]),
                    Global.SafeConvertToInt32(str.Split(',')[3]));
			    PKSafetyArea.Add(area);
                WarningTimes.Add(res[i].YuJingTimePre);
                WarningStrs.Add(res[i].YuJingStr);
            }
       
        }
        #endregion 

        #region 基 本
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_ChiSeYaoSaiRaskUILogic;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
        }

        /// <summary>
        /// An already open instance is closed first, so every Open starts from a closed window
        /// before loading the prefab.
        /// </summary>
        public override void Open()
        {
            if (isOpen())
                Close();

            base.Open();

            LoadUIByPath(UIConst.UI_ACTIVITY_CHISEYAOSAITASKUI_PATH);

            OpenForm();
        }

        /// <summary>
        /// Stopping the panel's coroutines cancels pending ShowYuJing calls, so they do not touch
        /// controls after closing.
        /// </summary>
        public override void Close()
        {
            if ( aTmUIPanel!=null )
            {
                aTmUIPanel.StopAllCoroutines();
            }

            base.Close();
        }

        /// <summary>
        /// Closes the window if loading failed. Otherwise finds the controls, adds the rank rows
        /// and binds handlers: both leave buttons ask for confirmation while SceneState is below
        /// Clear in the enum's order and leave at once after that; the close button slides the info
        /// panel to x -265 or back to 0 and swaps its sprite. It ends in the player layout with
        /// SceneState FuBen and the spectator parts hidden.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        { 
            if( !bSuccess )
            {
                this.Close();
                return;
            }

            //botton
            m_Btn_Leave = GetTMButton(Btn_Leave);
            m_LblTimeTic = GetLabel(LblTimeTic);
            m_LblState = GetLabel(LblState);

            m_TimePanel = GetGameObject(TimePanel);
            m_InfoPanel = GetGameObject(InfoPanel);

            m_CloseButton = GetSprite(CloseButton);

            m_Btn_GuanZhanLeave = GetTMButton(Btn_GuanZhanLeave);
            m_TopGuanZhan = GetGameObject(TopGuanZhan);
            m_YuJingImg = GetNetImage(YuJingImg);
            m_WarningPanel = GetGameObject(WarningPanel);
            m_WarningLabel = GetLabel(WarningLabel);
            m_TittleLabel = GetLabel(TittleLabel);

            RankObjList.Add(GetGameObject(RankItem1));
            RankObjList.Add(GetGameObject(RankItem2));
            RankObjList.Add(GetGameObject(RankItem3));
            RankObjList.Add(GetGameObject(RankItem4));
            RankObjList.Add(GetGameObject(RankItem5));

            m_MyDeFenLabel = GetLabel(MyDeFenLabel);
            //绑定消息
            m_Btn_Leave.MouseLeftButtonUp = delegate(UnityEngine.GameObject s)
            {
                if (SceneState < SceneStates.Clear) //未结算退出
                {
                    TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), (s2) =>
                    {
                        GameInstance.Game.SpriteRunNPCScript(1000000, 10); //交给服务器尝试退出
                        this.Close();
                    }, null, string.Empty, string.Empty, true);
                }
                else
                {
                    GameInstance.Game.SpriteRunNPCScript(1000000, 10); //交给服务器尝试退出
                    this.Close();
                }
            };
            m_Btn_GuanZhanLeave.MouseLeftButtonUp = delegate(UnityEngine.GameObject s)
            {
                if (SceneState < SceneStates.Clear) //未结算退出
                {
                    TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), (s2) =>
                    {
                        GameInstance.Game.SpriteRunNPCScript(1000000, 10); //交给服务器尝试退出
                        this.Close();
                    }, null, string.Empty, string.Empty, true);
                }
                else
                {
                    GameInstance.Game.SpriteRunNPCScript(1000000, 10); //交给服务器尝试退出
                    this.Close();
                }
            };
            UIEventListener.Get(m_CloseButton.gameObject).onClick = delegate(GameObject s)
            {
                if (IsShowInfo)
                {
                    m_InfoPanel.transform.localPosition = new Vector3(-265, 0, 0);
                    m_CloseButton.transform.localPosition = new Vector3(183, 167, 0);
                    m_CloseButton.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    m_CloseButton.spriteName = "XinXiShouQi";
                    m_CloseButton.MakePixelPerfect();
                    IsShowInfo = !IsShowInfo;
                }
                else
                {
                    m_InfoPanel.transform.localPosition = Vector3.zero;
                    m_CloseButton.transform.localPosition = new Vector3(173, 167, 0);
                    m_CloseButton.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    m_CloseButton.spriteName = "ZuoCe_HuiLa";
                    m_CloseButton.MakePixelPerfect();
                    IsShowInfo = !IsShowInfo;
                }
            };

            //显示
            m_TimePanel.SetActive(true);
            m_InfoPanel.SetActive(true);
            SceneState = SceneStates.FuBen;
            m_Btn_GuanZhanLeave.gameObject.SetActive(false);
            m_Btn_Leave.gameObject.SetActive(true);
            m_TopGuanZhan.gameObject.SetActive(false);
            m_TittleLabel.text =TMUITool.GetStringByLocalization("STR_SHENGYUWANJIA") + _RemainPlayer.ToString();
        
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {           
            
        }

        /// <summary>
        /// Switches to the spectator layout and hides the hint queue. TimerProcForScene can still
        /// show the warning image again at three seconds.
        /// </summary>
        public void SetGuanZhanUI()
        {
            this.m_Btn_GuanZhanLeave.gameObject.SetActive(true);
            this.m_Btn_Leave.gameObject.SetActive(false);
            m_TopGuanZhan.gameObject.SetActive(true);
            m_YuJingImg.gameObject.SetActive(false);

            GameUIFrameLogic.GetInstance().m_HintQueueUILogic.bSetVisible = false;
        }

        public String FubenEndTime
        {
            set
            {
                m_LblTimeTic.text = value;
            }
            get
            {
                return m_LblTimeTic.text;
            }
        }

        /// <summary>
        /// The frame that reaches one second adds no time and any excess is dropped: with 0.3 s
        /// frames mTime goes 0.3, 0.6, 0.9, 1.2 and the fifth frame ticks, so ticks come 1.5 s
        /// apart.
        /// </summary>
        public override void Update(float deltaTime)
        { 
            if (mTime >= 1.0f)  //1秒
            { 
                mTime = 0.0f;
                TickProc();
            }
            else
                mTime += deltaTime;
        }

        void TickProc()
        {
            long ticks = Global.GetCorrectLocalTime();
            if (ticks < EndTicks)
            {
                // Whole seconds, truncated: 125400 ms gives 125, shown as 02:05 in the normal
                // colour; under 60 seconds red is used, and from one hour on the format includes
                // hours.
                long leftSecs = (EndTicks - ticks) / 1000;
                string timeStr;
                if (leftSecs < 3600)
                {
                    timeStr = UIHelper.FormatSecsMS(leftSecs, "00:00");
                }
                else
                {
                    timeStr = UIHelper.FormatSecs2(leftSecs, "01:00:00");
                }

                // [-] closes the NGUI colour tag opened by the prefix.
                FubenEndTime = (leftSecs >= 60 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) + timeStr + "[-]";

                // Starts the on-screen countdown only in the FuBen state, on the tick where
                // exactly 3 seconds are left.
                if (leftSecs == 3 && SceneState == SceneStates.FuBen)
                {
                    
                    SystemHelpPart.Countdown(3, (s0, e0) => { }, true);
                }
            }
            else if (EndTicks > StartTicks)  //表示已经设置开始与结束时间
            {
                // Past the end of a countdown that was set, this runs on every tick, calling
                // OnTimeOut each time, until EnterMapScene or a new notification changes the
                // times.
                FubenEndTime = UIConst.NewUI_Str_Red + "00:00[-]";
                OnTimeOut(0);
            }

            TimerProcForScene(ticks);
        }

        void TimerProcForScene(long ticks)
        {
            // Acts only in PKKing scenes with warnings armed, and only between YujingTimeState and
            // HuoYanTime.
            if (this._SceneUIClass == SceneUIClasses.PKKing
                && YujingTimeState>0 )
            {
                if (ticks >= YujingTimeState && ticks <= m_HuoYanTime)
                {
                    // HuoYanTime 100000 and ticks 70000 give 30, which shows the panel with the
                    // current stage's warning text for 2 seconds; 20 does the same, and 3 shows
                    // the warning image for 2 seconds instead.
                    YujingTime = (int)((m_HuoYanTime - ticks) / 1000);
                    if (YujingTime == 3)
                    {
                        m_YuJingImg.gameObject.SetActive(true);
                        aTmUIPanel.StartCoroutine(ShowYuJing(1));
                    }
                    else if (YujingTime == 30)
                    {
                        m_WarningPanel.SetActive(true);
                        m_WarningLabel.text = YujingTime.ToString() + (m_PKCurrentState < 0 || WarningStrs.Count <= m_PKCurrentState ? string.Empty : WarningStrs[m_PKCurrentState]);
                        aTmUIPanel.StartCoroutine(ShowYuJing(2));
                    }
                    else if (YujingTime == 20)
                    {
                        m_WarningPanel.SetActive(true);
                        m_WarningLabel.text = YujingTime.ToString() + (m_PKCurrentState < 0 || WarningStrs.Count <= m_PKCurrentState ? string.Empty : WarningStrs[m_PKCurrentState]);
                        aTmUIPanel.StartCoroutine(ShowYuJing(2));
                    }
                    


                    // Within the current stage's YuJingTimePre seconds the panel is shown on every
                    // tick, so it reappears after a ShowYuJing hide.
                    if (YujingTime > 0 && WarningTimes != null && WarningTimes.Count > 0
                        && m_PKCurrentState >= 0 && WarningTimes.Count > m_PKCurrentState
                        && YujingTime <= WarningTimes[m_PKCurrentState])
                    {
                        m_WarningPanel.SetActive(true);
                        m_WarningLabel.text = YujingTime.ToString() + WarningStrs[m_PKCurrentState];
                    }
                    if (YujingTime <= 0)
                    {
                        m_WarningPanel.SetActive(false);
                    }
                }
            }
        }
        #endregion

        #region 相应时间
        public void OnTimeOut(int i=0)
        {
            // Acts only after settlement in a scene with a known UI class; with NewLifeV 0 or less
            // it calls RelifeOnOriginalPoint, otherwise it runs the server script.
            if (_SceneState == SceneStates.Clear
                 && Global.GetMapSceneUIClass(-1) != SceneUIClasses.MaxCount)
            {

                if (Global.Data.roleData.NewLifeV <= 0)
                {
                    Global.Data.GameScene.RelifeOnOriginalPoint();
                }
                else
                {
                    GameInstance.Game.SpriteRunNPCScript(1000000, 10); //向服务器请求原地复活
                }
            }
        }


        public SceneStates SceneState
        {
            set
            {
                _SceneState = value;

                // Enter shows one localized text and the five later states share another; None
                // leaves the label as it is and any other value clears it.
                switch (_SceneState)
                {
                    case SceneStates.Enter:
                        m_LblState.text = Localization.Get("STR_RUCHANGSHIJIAN3586");
                        break;
                    case SceneStates.FuBen:
                        m_LblState.text = Localization.Get("STR_LIKAISHIJIAN1055");
                        break;
                    case SceneStates.Task:
                        m_LblState.text = Localization.Get("STR_LIKAISHIJIAN1055");
                        break;
                    case SceneStates.Clear:
                        m_LblState.text = Localization.Get("STR_LIKAISHIJIAN1055");
                        break;
                    case SceneStates.Next:
                        m_LblState.text = Localization.Get("STR_LIKAISHIJIAN1055");
                        break;
                    case SceneStates.Remain:
                        m_LblState.text = Localization.Get("STR_LIKAISHIJIAN1055");
                        break;
                    case SceneStates.None:
                        break;
                    default:
                        m_LblState.text = string.Empty;
                        break;
                }
            }
            get { return _SceneState; }
        }



        #endregion


        #region 场景处理
        public void EnterMapScene()
        {
            SceneUIClasses sceneUIClasses = Global.GetMapSceneUIClass(-1);
            
            // Returns at once if neither the map nor its scene class changed, so repeated calls
            // keep the current warnings and times.
            if (CurrentMapCode == Global.Data.roleData.MapCode && _SceneUIClass == sceneUIClasses)
                return;
            CurrentMapCode = Global.Data.roleData.MapCode;
            _SceneUIClass = sceneUIClasses;
            m_Btn_Leave.isEnabled = true;
            PKInSafetyState = 0;

            // Disarms fire warnings until PKCurrentState arms them again for the new map.
            YujingTimeState = 0;

            if(PKFireHurt.Count==0)
            {
                GetPKAreaXML();
            }

            //如果地图切换了，计时也从新开始
            long ticks = Global.GetCorrectLocalTime();
            // Times are cleared only for a countdown that has ended and started over a second ago:
            // with StartTicks 10000 and EndTicks 20000, ticks 25000 clears them and ticks 15000
            // keeps them.
            if (ticks > EndTicks && ticks > StartTicks + 1000)
            {
                StartTicks = 0;
                EndTicks = 0;
            }


        }

        public void InitPartData()
        {
            EnterMapScene();
            RefreshSceneScoreInfo();
        }

        public void RefreshSceneScoreInfo()
        {

        }

        public void NotifySceneTimeInfo(SceneStates sceneState, double startTicks, double endTicks)
        {
            // A value of 0 or less keeps the previous time; positive values are truncated to whole
            // milliseconds. The state is applied in every case.
            if (startTicks > 0)
            {
                StartTicks = (long)startTicks;
            }
            if (endTicks > 0)
            {
                EndTicks = (long)endTicks;
            }
            SceneState = sceneState;
        }

        public void NotifySceneMsg(int type, int leftSecs, bool ignore = false)
        {
            // Unless ignore is true, messages outside PKKing, Battle and Demon scenes are dropped.
            if (!ignore)
            {
                SceneUIClasses sceneUIClasses = Global.GetMapSceneUIClass(-1);
                if (sceneUIClasses != SceneUIClasses.PKKing
                    && sceneUIClasses != SceneUIClasses.Battle && sceneUIClasses != SceneUIClasses.Demon)
                    return;
            }

            StartTicks = Global.GetCorrectLocalTime();
            // The countdown restarts from now: leftSecs 90 at time 500000 gives EndTicks 590000.
            EndTicks = StartTicks + leftSecs * 1000;

            if (CurrentMapCode != Global.Data.roleData.MapCode)
            {
                // The times just set survive this call, since less than a second has passed since
                // StartTicks.
                EnterMapScene();
            }

            // Types not listed leave SceneState unchanged here; ClearPkKing is handled only by
            // BattleSceneState.
            switch ((BattleStates)type)
            {
                case BattleStates.WaitingFight:
                    SceneState = SceneStates.Enter;
                    break;
                case BattleStates.StartFight:
                    SceneState = SceneStates.Task;
                    SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_BAIRENDUIZHANSHENGZHE274"), 3);
                    break;
                case BattleStates.EndFight:
                    SceneState = SceneStates.Clear;
                    break;
                case BattleStates.ClearBattle:
                    SceneState = SceneStates.Clear;
                    break;
            }
            // On battle maps and in PKKing scenes, BattleSceneState then overrides the state set
            // above: StartFight becomes Enter and EndFight becomes Task.
            if (Global.IsBattleMap() || _SceneUIClass == SceneUIClasses.PKKing)
            {
                BattleSceneState(type);                
            }
        }

        /// <summary>
        /// 国战相关范围设置场景状态
        /// </summary>
        /// <param name="type"></param>
        void BattleSceneState(int type)
        {
            // When reached from NotifySceneMsg, WaitingFight keeps the Enter state already set
            // there.
            if (type == (int)BattleStates.WaitingFight)//战斗时间结束提示
            {
            }
            else if (type == (int)BattleStates.StartFight)
            {
                SceneState = SceneStates.Enter;  //修改为等待 
                
            }
            else if (type == (int)BattleStates.EndFight)
            {
                // An arena map takes precedence, so only one of the two flags is set.
                if (Global.IsInArenaBattleMap())
                {
                    Global.Data.IsArenaBattling = true;
                }
                else if (Global.IsBattleMap())
                {
                    Global.Data.IsYanHuangBattling = true;
                }
                SceneState = SceneStates.Task;
            }
            else if (type == (int)BattleStates.ClearBattle || type == (int)BattleStates.ClearPkKing)
            {
                Global.Data.IsArenaBattling = false;
                Global.Data.IsYanHuangBattling = false;
                SceneState = SceneStates.Clear;
            }

            RefreshSceneScoreInfo();
        }
        #endregion     

        #region 结算
        public enum JieSuanLeftBtnCallBackDefind
        {
            JieSuanLeft_LeaveMap,
        }

        ///<summary>//离开原地复活
        public void JieSuanLeftBtnCallBack(int i)
        {
            // Closes the settlement window if it is open before acting.
            CopyJieSuanUILogic mCopy = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
            if (mCopy != null)
            {
                if (mCopy.isOpen())
                {
                    mCopy.Close();
                }
            }

            if (!Global.Data.PlayGame)       //原地复活
            {
                return;
            }

            string strcmd = string.Empty;
            {
                // With a single element the command text is just the role ID.
                strcmd = TMTools.GetStringWithSplitStr(":", new object[]{
        Global.Data.RoleID
      });
            }

            TCPOutPacket tcpOutPacket = TCPOutPacket.MakeTCPOutPacket(GameInstance.Game.GameClient.OutPacketPool, strcmd, 1612);
            GameInstance.Game.GameClient.SendData(tcpOutPacket);
        }
        ///<summary>//回城
        public void JieSuanRightBtnCallBack(int o)
        {
            CopyJieSuanUILogic mCopy = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
            if (mCopy != null)
            {
                if (mCopy.isOpen())
                {
                    mCopy.Close();
                }
            }

            // Same revive choice as OnTimeOut, without its scene-state check, and this window
            // closes afterwards.
            if (Global.Data.roleData.NewLifeV <= 0)
            {
                Global.Data.GameScene.RelifeOnOriginalPoint();
            }
            else
            {
                GameInstance.Game.SpriteRunNPCScript(1000000, 10); //向服务器请求原地复活
            }

            Close();
        }
        #endregion

        #region 其它
        /// <summary>
        /// Waits 2 seconds, then hides the warning image for index 1 or the warning panel for any
        /// other index; runs on aTmUIPanel, so Close cancels it.
        /// </summary>
        IEnumerator ShowYuJing(int index)
        {
            yield return new WaitForSeconds(2.0f);

            if (index == 1)
            {
                m_YuJingImg.gameObject.SetActive(false);
            }
            else
            {
                m_WarningPanel.SetActive(false);
            }
            
        }
        #endregion

        //排行榜专用
        public void ShowRankItem(ArenaBattleRankList data)
        {
            // Row i shows RankList[i], so the list must have no more entries than RankObjList has
            // rows; a null entry leaves its row as it was.
            for (int i = 0; i < data.RankList.Count; i++)
            {
                if (data.RankList[i]==null)
                {
                    continue;
                }


                if (data.RankList[i].RoleId == Global.Data.roleData.RoleID)
                {
                    // Replaced after the loop by the text built from data.MyScore.
                    m_MyDeFenLabel.text = string.Format(Localization.Get("STR_WODEJIFEN5041"), data.RankList[i].Score);
                }
                if (!RankObjList[i].activeSelf)
                {
                    RankObjList[i].SetActive(true);
                }

                UILabel jifenLabel = GetLabel(JiFenLabel, RankObjList[i]);
                if (jifenLabel != null)
                {
                    jifenLabel.text = data.RankList[i].Score.ToString();

                    if (data.RankList[i].RoleId == Global.Data.RoleID)
                    {
                        // The player's own entry is drawn in one colour and everyone else in
                        // another.
                        jifenLabel.color = TMUITool.HexToColorEx(0x3EB431);
                    }
                    else
                    {
                        jifenLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                    }
                }

                UILabel nameLabel = GetLabel(NameLabel, RankObjList[i]);
                if (nameLabel != null)
                {
                    // An empty or null name keeps the row's previous text.
                    if (!string.IsNullOrEmpty(data.RankList[i].RoleName))
                    {
                        nameLabel.text = data.RankList[i].RoleName;
                    }
                    if (data.RankList[i].RoleId == Global.Data.RoleID)
                    {
                        nameLabel.color = TMUITool.HexToColorEx(0x3EB431);
                    }
                    else
                    {
                        nameLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                    }
                }

                ShowNetImage occSpr = GetNetImage(ChiSeYaoSaiTaskUILogic.occSpr, RankObjList[i]);
                if (occSpr != null)
                {
                    occSpr.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(data.RankList[i].Occupation, data.RankList[i].ZhuanZhiLv));
                }
            }

            m_MyDeFenLabel.text = string.Format(Localization.Get("STR_WODEJIFEN5041"), data.MyScore);
            // With three entries rows 0 to 2 are filled and rows 3 and 4 are hidden.
            for (int i = data.RankList.Count; i < RankObjList.Count; i++)
            {
                RankObjList[i].SetActive(false);
            }
        }
    }
}
