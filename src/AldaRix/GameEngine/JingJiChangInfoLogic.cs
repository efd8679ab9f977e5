/*
 * Drives a two-sided match window that shows the local leader's and one opponent's head icon, name
 * and health bar, plus a state label and a countdown. Opening loads the layout;
 * InitializeComponent then binds the widgets, and OnUILoadFinish fills both sides, picking the
 * opponent from Global.Data.OtherRoles or from data set earlier through the static setters. Every
 * frame Update refreshes both health bars and counts CurrentTimes down once per second. InitState
 * sets the phase and the countdown. LeaveScene and Close reset both to empty.
 */
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;

namespace AldaRix.GameEngine
{
    public class JingJiChangInfoLogic : SelroRel
    {
        #region Const

        protected const string n_Collider = "Collider";

        protected const string n_Btn_Leave = "Btn_Leave";

        protected const string n_fg1 = "fg1";

        protected const string n_fg2 = "fg2";

        protected const string n_PKObj = "PKObj";

        protected const string n_LblState = "LblState";

        protected const string n_LblTimeTic = "LblTimeTic";

        protected const string n_nameLb1 = "nameLb1";

        protected const string n_nameLb2 = "nameLb2";

        protected const string n_RoleIconImg1 = "RoleIconImg1";

        protected const string n_RoleIconImg2 = "RoleIconImg2";

        protected const string n_RoleInfo1 = "RoleInfo1";

        protected const string n_RoleInfo2 = "RoleInfo2";

        protected const string n_BoxObj = "BoxObj";

        protected const string n_BoxLblState = "BoxLblState";

        protected const string n_BoxLblTimeTic = "BoxLblTimeTic";

        protected const float MAX_LENGTH = 274f;

        #endregion
        protected TMButton m_Btn_Leave;

        protected UISprite m_fg1;

        protected UISprite m_fg2;

        protected UILabel m_LblState;

        protected UILabel m_LblTimeTic;

        protected UILabel m_nameLb1;

        protected UILabel m_nameLb2;

        protected ShowNetImage m_RoleIconImg1;

        protected ShowNetImage m_RoleIconImg2;

        protected UnityEngine.GameObject m_Collider;

        protected UnityEngine.GameObject m_RoleInfo1;

        protected UnityEngine.GameObject m_RoleInfo2;

        protected UnityEngine.GameObject m_BoxObj;

        protected UILabel m_BoxLblState;

        protected UILabel m_BoxLblTimeTic;

        protected UnityEngine.GameObject m_PKObj;

        protected UnityEngine.GameObject m_TimeObj;

        /// <summary>
        /// Static, so SetEnemyBaseInfo and SetLeaderDeco can read or set it without an instance; it
        /// persists across windows, unlike m_EnemyData.
        /// </summary>
        protected static RoleData m_EnemyRoleData;

        /// <summary>
        /// Instance copy of the opponent; only when it is non-null does UpdateEnemyBloodInfo look
        /// up the live sprite each frame.
        /// </summary>
        protected RoleData m_EnemyData;

        /// <summary>
        /// Accumulates frame time so that OneSecTick fires once per whole second of elapsed time.
        /// </summary>
        protected float m_OneSecTimeTick;

        protected int CurrentTimes;

        protected SceneStates m_CurrentState = SceneStates.None;

        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }

            m_Btn_Leave = GetTMButton(n_Btn_Leave);

            m_fg1 = GetSprite(n_fg1);
            m_fg2 = GetSprite(n_fg2);

            m_LblState = GetLabel(n_LblState);
            m_LblTimeTic = GetLabel(n_LblTimeTic);

            m_nameLb1 = GetLabel(n_nameLb1);
            m_nameLb2 = GetLabel(n_nameLb2);

            m_RoleIconImg1 = GetNetImage(n_RoleIconImg1);
            m_RoleIconImg2 = GetNetImage(n_RoleIconImg2);

            m_Collider = GetGameObject(n_Collider);
            
            m_RoleInfo1 = GetGameObject(n_RoleInfo1);
            m_RoleInfo2 = GetGameObject(n_RoleInfo2);

            m_BoxObj = GetGameObject(n_BoxObj);
            m_BoxLblState = GetLabel(n_BoxLblState);
            m_BoxLblTimeTic = GetLabel(n_BoxLblTimeTic);
            m_PKObj = GetGameObject(n_PKObj);
            m_TimeObj = m_LblState.transform.parent.gameObject;

            m_Btn_Leave.MouseLeftButtonUp = (UnityEngine.GameObject s) =>
            {
                LeaveScene();
            };

            CurrentState = SceneStates.None;
            CurrentTimes = 0;
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
            // Closes another role-info window and hides the monster and boss displays while this
            // window is shown.
            var logic = GameUIFrameLogic.GetInstance().m_OtherRoleInfoUILogic;
            if (logic != null && logic.isOpen())
            {
                logic.Close();
            }
            var mfl = GameUIFrameLogic.GetInstance().m_MonsterFaceLogic;
            if (mfl != null && mfl.isOpen())
            {
                mfl.MonsterVisibility = false;
                mfl.BossVisibility = false;
            }
            string path1 = PathUtils.GetOccupationHeadIcon(Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation));
            m_RoleIconImg1.ShowImage(path1);
            m_nameLb1.text = Global.Data.roleData.RoleName;
            // Health bars are VLife / VLifeMax as a fill ratio, e.g. 750 of 1000 gives 0.75.
            float w1 = (float)((double)Global.Data.GameScene.Leader.VLife / (double)Global.Data.GameScene.Leader.VLifeMax);
            m_fg1.fillAmount = w1 ;
            // When no opponent has been set, the first entry the OtherRoles enumerator yields is
            // used. If there are no other roles and no static data either, SetEnemyInfo(null)
            // hides the opponent panel.
            if(m_EnemyData == null)
            {
                if(Global.IsNotNullAndEmpty(Global.Data.OtherRoles))
                {
                    var enumerator = Global.Data.OtherRoles.GetEnumerator();
                    if (enumerator.MoveNext())
                    {
                        SetEnemyInfo(enumerator.Current.Value);
                    }
                }
                else if (m_EnemyRoleData == null)
                {
                    SetEnemyInfo(null);
                }
            }
            // Covers the case where only SetEnemyBaseInfo supplied data. The panel is drawn once
            // from NewLifeV / NewMaxLifeV, and m_EnemyData stays null, so the bar is not refreshed
            // per frame.
            if (m_EnemyRoleData != null)
            {
                string path2 = PathUtils.GetOccupationHeadIcon(Global.CalcOriginalOccupationID(m_EnemyRoleData.Occupation));
                m_RoleIconImg2.ShowImage(path2);
                m_nameLb2.text = m_EnemyRoleData.RoleName;
                float w2 = (float) ((double) m_EnemyRoleData.NewLifeV / (double) m_EnemyRoleData.NewMaxLifeV);
                m_fg2.fillAmount = w2 ;
            }
        }

        #region Update

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            float width1 = (float)((double)Global.Data.GameScene.Leader.VLife / (double)Global.Data.GameScene.Leader.VLifeMax);

            m_fg1.fillAmount = width1 ;

            UpdateEnemyBloodInfo();

            m_OneSecTimeTick += deltaTime;
            // Subtracting rather than zeroing keeps the remainder, e.g. frames of 0.4s reach 1.2,
            // tick once and leave 0.2. A single frame fires at most one tick, so a 2.5s frame
            // ticks now and leaves 1.5 for the next frame.
            if (m_OneSecTimeTick >= 1.0f)
            {
                m_OneSecTimeTick -= 1.0f;
                OneSecTick();
            }
        }

        private void OneSecTick()
        {
            // The countdown stops at zero and the labels are left showing the last value.
            if (CurrentTimes > 0)
            {
                CurrentTimes--;
                UpdateTimeLb();
            }
        }
        /// <summary>
        /// Reads live health from the sprite whose ID matches the opponent. If that sprite is not
        /// currently found, the bar drops to empty.
        /// </summary>
        private void UpdateEnemyBloodInfo()
        {
            if (m_EnemyData != null)
            {
                GSprite sp = ObjectsManager.FindSprite(m_EnemyData.RoleID);
                if (sp != null)
                {
                    float width2 = (float)((double)sp.VLife / (double)sp.VLifeMax);
                    m_fg2.fillAmount = width2;
                }
                else
                {
                    m_fg2.fillAmount = 0;
                }
            }
        }

        #endregion
        public virtual void SetEnemyInfo(RoleData roleData)
        {
            // Sets both the instance and the static copy, so a later SetLeaderDeco sees this
            // opponent and passing null clears both.
            m_EnemyData = roleData;
            m_EnemyRoleData = roleData;
            if (roleData != null)
            {
                m_RoleInfo2.SetActive(true);
                UpdateEnemyBloodInfo();
            }
            else
            {
                m_RoleInfo2.SetActive(false);
            }
            if (m_EnemyRoleData != null)
            {
                string path2 = PathUtils.GetOccupationHeadIcon(Global.CalcOriginalOccupationID(m_EnemyRoleData.Occupation));
                m_RoleIconImg2.ShowImage(path2);
                m_nameLb2.text = m_EnemyRoleData.RoleName;
                float w2 = (float)((double)m_EnemyRoleData.NewLifeV / (double)m_EnemyRoleData.NewMaxLifeV);
                m_fg2.fillAmount = w2 ;
            }
        }

        public static void SetLeaderDeco(int id)
        {
            // Does nothing until some opponent data has been set through SetEnemyInfo or
            // SetEnemyBaseInfo.
            if (m_EnemyRoleData != null)
            {
                LeaderDecoManager.Inst.LockedSpriteID = id;
                LeaderDecoManager.Inst.CheckAndStart();
            }
        }

        public void SetHandleable()
        {
            // Deactivates the object bound under n_Collider; nothing here reactivates it.
            m_Collider.SetActive(false);
        }

        /// <summary>
        /// Only stores the data. It takes effect when OnUILoadFinish runs, or when the opponent has
        /// no other source.
        /// </summary>
        public static void SetEnemyBaseInfo(RoleData roleData)
        {
            m_EnemyRoleData = roleData;
        }
        
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_JingJiChangInfo;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
        }

        public override void Open()
        {
            // Reopening an open window first runs Close, which resets the state, the countdown and
            // the coroutines before the layout is loaded again.
            if (isOpen())
            {
                Close();
            }
            base.Open();

            LoadUIByPath(UIConst.UI_JINGJICHANGINFO_PATH);
            OpenForm();
        }
        public override void Close()
        {
            // Resetting the state to None clears all four text labels, so a reopened window starts
            // blank.
            CurrentState = SceneStates.None;
            CurrentTimes = 0;
            
            if (aTmUIPanel != null)
                aTmUIPanel.StopAllCoroutines();
            
            base.Close();
        }

        private SceneStates CurrentState
        {
            get
            {
                return m_CurrentState;
            }
            set
            {
                m_CurrentState = value;
                // The null check lets Close and InitializeComponent set the state before the
                // widgets are bound.
                if (m_LblState != null)
                {
                    switch (value)
                    {
                        case SceneStates.Enter:
                            {
                                // Enter shows one text, while Task and Clear share another. The
                                // time labels are left to UpdateTimeLb.
                                m_LblState.text = Localization.Get("STR_RUCHANGSHIJIAN3586");
                                m_BoxLblState.text = Localization.Get("STR_RUCHANGSHIJIAN3586");
                                break;
                            }
                        case SceneStates.Task:
                            {
                                m_LblState.text = Localization.Get("STR_LIKAISHIJIAN1055"); ;
                                m_BoxLblState.text = Localization.Get("STR_LIKAISHIJIAN1055");
                                break;
                            }
                        case SceneStates.Clear:
                            {
                                m_LblState.text = Localization.Get("STR_LIKAISHIJIAN1055");
                                m_BoxLblState.text = Localization.Get("STR_LIKAISHIJIAN1055");
                                break;
                            }
                        case SceneStates.None:
                            {
                                // Only None blanks the time labels as well.
                                m_LblTimeTic.text = string.Empty;
                                m_LblState.text = string.Empty;
                                m_BoxLblState.text = string.Empty;
                                m_BoxLblTimeTic.text = string.Empty;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }
        }

        public void InitState(SceneStates state, int time)
        {
            // The order matters: setting the state can blank the time labels, and UpdateTimeLb
            // then writes the new countdown into both of them.
            CurrentState = state;
            CurrentTimes = time;
            UpdateTimeLb();
        }

        private void UpdateTimeLb()
        {
            m_LblTimeTic.text = UIHelper.FormatSecs1(CurrentTimes, ":");
            m_BoxLblTimeTic.text = UIHelper.FormatSecs1(CurrentTimes, ":");
        }

        public void LeaveScene()
        {
            // The comparison uses the enum's numeric order. States ranked below Clear ask for
            // confirmation through a message box, and the script runs and the window closes only
            // on confirm; other states run the same script and close at once.
            if (CurrentState < SceneStates.Clear)
                TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"),
                    (UnityEngine.GameObject sv) =>
                    {
                        GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                        Close();
                    }, null);
            else
            {
                GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                Close();
            }
        }
    }
}
