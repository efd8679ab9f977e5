/*
 * Drives the full-screen window where the player raises the artifact one step at a time and
 * chooses whether it is shown. Open reads the stored level, raise count and show flag from the
 * role's common int parameters, then loads the layout. InitializeComponent binds the widgets and
 * handlers and ends with Show, which reloads the current and next config rows through GetData and
 * redraws the stars, stats, costs, skills and model. A raise request goes to the server; its
 * reply, through HandleShenQiUpdate, bumps the stored counters and calls Show(true) so star, tier
 * and model effects can play. Close clears the level, raise count and cached rows again.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.UIEngine;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.GameCore;
namespace AldaRix.GameEngine
{
    /// <summary>
    /// 神器UI逻辑类
    /// </summary>
    public class ShenQiUILogic : SelroRel
    {
        /// <summary>
        /// 注册网络通信处理函数: the answer to raising the artifact (1 on success) reach the window while it
        /// is open.
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            base.RegisterSocketEvent();
            // Any first field other than 1 is passed on as a failure, which opens the failure
            // message box in HandleShenQiUpdate instead of changing counters.
            RegisterObserver((int)TCPGameServerCmds.CMD_SPR_UPDATEARTIFACTDATA, e => HandleShenQiUpdate(Global.SafeConvertToInt32(e.fields[0]) == 1));
        }

        //组件
        #region UI组件
        #region 组件常量

        private const string UP_Button = "UP_Button";
        /// <summary>
        /// Widget names for the frame and lock sprites of the four skill slots; only the first
        /// slot's frame and lock are looked up in InitializeComponent.
        /// </summary>
        private const string SkillObj01BG = "SkillObj01BG";
        private const string SkillObj02BG = "SkillObj02BG";
        private const string SkillObj03BG = "SkillObj03BG";
        private const string SkillObj04BG = "SkillObj04BG";
        private const string SkillObj01Suo = "SkillObj01Suo";
        private const string SkillObj02Suo = "SkillObj02Suo";
        private const string SkillObj03Suo = "SkillObj03Suo";
        private const string SkillObj04Suo = "SkillObj04Suo";

        /// <summary>
        /// Power and cost labels; Show recolours the gold label by comparing the cost with the
        /// bound gold held.
        /// </summary>
        private const string ZanDouLi_Label = "ZanDouLi_Label";
        private const string CostGlodNum_Label = "CostGlodNum_Label";
        private const string CostMoTieNum_Label = "CostMoTieNum_Label";

        /// <summary>
        /// Name, tier/star text and the percentage of raises done toward the next star.
        /// </summary>
        private const string Name_Label = "Name_Label";
        private const string Level_Label = "Level_Label";
        private const string ProgressBarNum_Label = "ProgressBarNum_Label";

        /// <summary>
        /// Each stat has a value label and an "Add" label. The Add label shows the gap to the next
        /// row and is hidden when there is no next row or the gap is zero.
        /// </summary>
        private const string MagicAttacK_Label = "MagicAttacK_Label";
        private const string MagicAttacKAdd_Label = "MagicAttacKAdd_Label";
        private const string PhysxAttacK_Label = "PhysxAttacK_Label";
        private const string PhysxAttacKAdd_Label = "PhysxAttacKAdd_Label";

        private const string PhysxDefense_Label = "PhysxDefense_Label";
        private const string PhysxDefenseAdd_Label = "PhysxDefenseAdd_Label";
        private const string MagicDefense_Label = "MagicDefense_Label";
        private const string MagicDefenseAdd_Label = "MagicDefenseAdd_Label";
        
        private const string LifeCeiling_Label = "LifeCeiling_Label";
        private const string LifeCeilingAdd_Label = "LifeCeilingAdd_Label";
        private const string FuJiaDamage_Label = "FuJiaDamage_Label";
        private const string FuJiaDamageAdd_Label = "FuJiaDamageAdd_Label";

        private const string DamageJiaCheng_Label = "DamageJiaCheng_Label";
        private const string DamageJiaChengAdd_Label = "DamageJiaChengAdd_Label";
        private const string MingZhong_Label = "MingZhong_Label";
        private const string MingZhongAdd_Label = "MingZhongAdd_Label";

        private const string SkillObj01info = "SkillObj01info";
        private const string SkillObj02info = "SkillObj02info";
        private const string SkillObj03info = "SkillObj03info";
        private const string SkillObj04info = "SkillObj04info";

        /// <summary>
        /// Parts of the skill tip panel that ShowTips fills in and positions.
        /// </summary>
        private const string TitleName = "TitleName";
        private const string Skillinfo = "Skillinfo";
        private const string SkiNeedinfo = "SkiNeedinfo";

        private const string isShowToggle = "isShowToggle";

        private const string StarsObj = "StarsObj";
        private const string ShenQiModalItem = "ShenQiModalItem";
        private const string SkillPropertyPanel = "SkillPropertyPanel";
        private const string CloseSkillPropertyPanel = "CloseSkillPropertyPanel";
        /// <summary>
        /// Show swaps these two depending on bLevelFull: the item cost panel while a next level
        /// exists, the state sprite at the top.
        /// </summary>
        private const string NeedItemPanel = "NeedItemPanel";
        private const string StateSprite = "StateSprite";


        private const string ProgressBar = "ProgressBar";
        private const string SkillObj01 = "SkillObj01";
        private const string SkillObj02 = "SkillObj02";
        private const string SkillObj03 = "SkillObj03";
        private const string SkillObj04 = "SkillObj04";
        private const string CostGrid = "CostGrid";
        /// <summary>
        /// Name of the tier-up effect object; ShowModal replays it by turning it off and on.
        /// </summary>
        private const string JinJieTX = "tongyong_shengjie_big";

        /// <summary>
        /// Star effects Star01 to Star10, stored in StarTeXiaos at indexes 0 to 9; SetStarTeXiao(n)
        /// replays the effect for star n+1.
        /// </summary>
        private const string StarTeXiaoObj01 = "Star01";
        private const string StarTeXiaoObj02 = "Star02";
        private const string StarTeXiaoObj03 = "Star03";
        private const string StarTeXiaoObj04 = "Star04";
        private const string StarTeXiaoObj05 = "Star05";
        private const string StarTeXiaoObj06 = "Star06";
        private const string StarTeXiaoObj07 = "Star07";
        private const string StarTeXiaoObj08 = "Star08";
        private const string StarTeXiaoObj09 = "Star09";
        private const string StarTeXiaoObj10 = "Star10";
        #endregion
        #region 组件对象

        /// <summary>
        /// Raise button; its release handler checks gold and items before calling
        /// SendMessageShenQiUpdate.
        /// </summary>
        private TMButton m_UP_Button;

        /// <summary>
        /// Frame and lock fields exist for the first skill slot only, and SetSkill is what writes
        /// them.
        /// </summary>
        private UISprite m_SkillObj01BG;
        private UISprite m_SkillObj01Suo;

        private UILabel m_ZanDouLi_Label;
        private UILabel m_CostGlodNum_Label;
        private UILabel m_CostMoTieNum_Label;

        //左
        private UILabel m_Name_Label;
        private UILabel m_Level_Label;
        private UILabel m_ProgressBarNum_Label;
        //属性
        private UILabel m_MagicAttacK_Label;
        private UILabel m_MagicAttacKAdd_Label;
        private UILabel m_PhysxAttacK_Label;
        private UILabel m_PhysxAttacKAdd_Label;
        //
        private UILabel m_PhysxDefense_Label;
        private UILabel m_PhysxDefenseAdd_Label;
        private UILabel m_MagicDefense_Label;
        private UILabel m_MagicDefenseAdd_Label;
        //
        private UILabel m_LifeCeiling_Label;
        private UILabel m_LifeCeilingAdd_Label;
        private UILabel m_FuJiaDamage_Label;
        private UILabel m_FuJiaDamageAdd_Label;
        //
        private UILabel m_DamageJiaCheng_Label;
        private UILabel m_DamageJiaChengAdd_Label;
        private UILabel m_MingZhong_Label;
        private UILabel m_MingZhongAdd_Label;


        private UILabel m_SkillObj01info;

        private UILabel m_TitleName;
        private UILabel m_Skillinfo;
        private UILabel m_SkiNeedinfo;

        private UIToggle m_isShowToggle;

        private GameObject m_StarsObj;
        private GameObject m_ShenQiModalItem;
        private GameObject m_SkillPropertyPanel;
        private GameObject m_CloseSkillPropertyPanel;

        private GameObject m_NeedItemPanel;
        private GameObject m_StateSprite;



        private TMSlider m_ProgressBar;

        /// <summary>
        /// Skill icons. A press and a release each call ShowTips with the press state, and SetSkill
        /// renames slot 1 to its skill ID so ShowTips can parse the ID back from the object name.
        /// </summary>
        private ShowNetImage m_SkillObj01;
        private ShowNetImage m_SkillObj02;
        private ShowNetImage m_SkillObj03;
        private ShowNetImage m_SkillObj04;

        /// <summary>
        /// Grid holding the pooled cost icons; ShowCost repositions it after placing one.
        /// </summary>
        private UIGrid m_CostGrid;

        private GameObject m_JinJieTX;
        #endregion
        #endregion
        /// <summary>
        /// Total star count. Show splits it by the current row's Num: with Num 10, level 23 is tier
        /// 2, star 3.
        /// </summary>
        protected int mShenQiLevel = 0;
        /// <summary>
        /// Raises made toward the next star. HandleShenQiUpdate resets it to 0 when it reaches Num,
        /// and Show draws it on the progress bar as a fraction of Num.
        /// </summary>
        protected int mShenQiUpNum = 0;

        /// <summary>
        /// Star widget taken from StarsObj; Show sets it to the star within the current tier.
        /// </summary>
        protected TMUIStars mStars;
        //杂七杂八
        #region 各种数据

        protected ShenQiData? CurShenQiData;
        /// <summary>
        /// Row for the next level. GetData leaves it null at the last level by row count, and Show
        /// then hides every Add label.
        /// </summary>
        protected ShenQiData? NextShenQiData;


        /// <summary>
        /// True when the config holds no row for level+1. GetData recomputes it on every Show, and
        /// a true value hides the Add labels and the item cost panel.
        /// </summary>
        protected bool bLevelFull = true;
        /// <summary>
        /// 职业
        /// </summary>
        protected Occupation mOccupation = Occupation.None;
        /// <summary>
        /// Skill IDs for the player's occupation, taken from the ShenQiSkill system parameter.
        /// GetData adds every listed ID to both lists, and SetSkill uses membership in m_HaveSkill
        /// to show or hide the lock.
        /// </summary>
        private List<int> m_AllSkill;
        private List<int> m_HaveSkill;

        /// <summary>
        /// 展示模型
        /// </summary>
        private Modal3DShow RoleModal;


        /// <summary>
        /// One star effect per star in a tier, filled from Star01 to Star10; SetStarTeXiao and Show
        /// index it directly, so indexes run from 0 to 9.
        /// </summary>
        private GameObject[] StarTeXiaos = new GameObject[10];


        /// <summary>
        /// 是否使用
        /// </summary>
        protected bool isUseShenQi = false;
        protected bool OnceOver = false;
        /// <summary>
        /// Pool of cost icons. Show hides all of them before calling ShowCost, and CostItemPool
        /// reuses inactive ones, so a single cost entry keeps reusing the same icon.
        /// </summary>
        private List<GoodIcon> costItemlist = new List<GoodIcon>();
        /// <summary>
        /// preJie and preStar hold the tier and star from the previous Show. A plain Show(false)
        /// resets them, while Show(true) compares against them to decide which effects play.
        /// </summary>
        private int preJie;//区别阶数的
        private int preStar;//区别星级的

        /// <summary>
        /// Item IDs of the model last loaded by ShowModal. Open zeroes them so that the first Show
        /// loads a model, and a match later skips the reload.
        /// </summary>
        protected float goodSn01 = 0;
        protected float goodSn02 = 0;

        private readonly string JiNengTuBiaoKuang = "ShenQiJiNengKuang";
        private readonly string JiNengTuBiaoKuang_an = "ShenQiJiNengKuang";
        #endregion
        public ShenQiUILogic()
            : base()
        {
        }
        #region 重写方法
        /// <summary>
        /// Tells the UI framework which window this is and that it sits at the normal full-screen
        /// level.
        /// </summary>
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_ShenQiUI;
        }
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }


        public override void Open()
        {
            // Resets the per-open state; zeroing the model cache makes ShowModal load again.
            OnceOver = false;
            goodSn01 = 0;
            goodSn02 = 0;


            // The window is marked full-screen before base.Open. An already open window is closed
            // first so that Close clears its data before the reload.
            m_bIsFullScreenUI = true;
            if (isOpen())
            {
                Close();
            }
            base.Open();

            // Level and raise count start at 0. If role data or its int parameters are missing,
            // the method returns before the layout is loaded.
            mShenQiLevel = 0;
            mShenQiUpNum = 0;
            if (Global.Data == null)
            {
                return;
            }
            //角色信息
            if (Global.Data.roleData == null)
            {
                return;
            }
            //职业
            mOccupation = Global.CalcOriginalOccupationID((int)Global.Data.roleData.Occupation);
            if (Global.Data.roleData.RoleCommonUseIntPamams == null)
            {
                return;
            }
            // A missing key leaves the level or raise count at 0, which GetData treats as level 0.
            if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey((int)EFuncParams.DaTianShiQiLevel))
            {
                //大天使之翼的等级
                mShenQiLevel = Global.Data.roleData.RoleCommonUseIntPamams[(int)EFuncParams.DaTianShiQiLevel];
            }
            if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey((int)EFuncParams.DaTianShiUPNumber))
            {
                //大天使之翼升级进度
                mShenQiUpNum = Global.Data.roleData.RoleCommonUseIntPamams[(int)EFuncParams.DaTianShiUPNumber];
            }
            if (Global.Data.roleData.RoleCommonUseIntPamams == null) return;
            // Any state above Hide counts as shown. With no key, isUseShenQi keeps whatever value
            // it already had.
            if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey((int)EFuncParams.DaTianShiIsShow))
            {
                int isShow = Global.Data.roleData.RoleCommonUseIntPamams[(int)EFuncParams.DaTianShiIsShow];
                isUseShenQi = isShow > (int)DaTianShiWingState.Hide;
            }

            LoadUIByPath(UIConst.UI_SHENQI_PATH);


            OpenForm();


        }

        public override void Close()
        {
            // Drops widget-linked state and cached rows so the next Open rebuilds everything from
            // role data; the star effects and the cost icon pool are kept.
            RoleModal = null;
            if (m_isShowToggle != null)
            {
                bLevelFull = false;
            }

            mStars = null;
            m_AllSkill = null;

            mShenQiLevel = 0;
            mShenQiUpNum = 0;

            CurShenQiData = null;
            NextShenQiData = null;

            //职业
            mOccupation = Occupation.None;

            base.Close();
        }

        /// <summary>
        /// A failed load closes the window. Otherwise it finds every widget by name (any may be
        /// null), hooks skill icon presses to ShowTips and the close button to hiding the tip
        /// panel, and sets the show toggle. It also wires the raise button, which needs
        /// CurShenQiData, bound gold of at least CostBandJiBi, and the item count from
        /// CostTianShiZhiLei: for example, "1001,5" needs five of item 1001. A shortfall opens the
        /// guide window for the gold or for that item instead of sending. It ends with Show(false),
        /// the first draw.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }
            #region 寻找组件名 和组件
            m_UP_Button = GetTMButton(UP_Button);
            m_SkillObj01BG = GetSprite(SkillObj01BG);

            m_SkillObj01Suo = GetSprite(SkillObj01Suo);

            m_ZanDouLi_Label = GetLabel(ZanDouLi_Label);
            m_CostGlodNum_Label = GetLabel(CostGlodNum_Label);
            m_CostMoTieNum_Label = GetLabel(CostMoTieNum_Label);

            m_Name_Label = GetLabel(Name_Label);
            m_Level_Label = GetLabel(Level_Label);
            m_ProgressBarNum_Label = GetLabel(ProgressBarNum_Label);
            m_MagicAttacK_Label = GetLabel(MagicAttacK_Label);
            m_MagicAttacKAdd_Label = GetLabel(MagicAttacKAdd_Label);
            m_PhysxAttacK_Label = GetLabel(PhysxAttacK_Label);
            m_PhysxAttacKAdd_Label = GetLabel(PhysxAttacKAdd_Label);
            m_PhysxDefense_Label = GetLabel(PhysxDefense_Label);
            m_PhysxDefenseAdd_Label = GetLabel(PhysxDefenseAdd_Label);
            m_MagicDefense_Label = GetLabel(MagicDefense_Label);
            m_MagicDefenseAdd_Label = GetLabel(MagicDefenseAdd_Label);
            m_LifeCeiling_Label = GetLabel(LifeCeiling_Label);
            m_LifeCeilingAdd_Label = GetLabel(LifeCeilingAdd_Label);
            m_FuJiaDamage_Label = GetLabel(FuJiaDamage_Label);
            m_FuJiaDamageAdd_Label = GetLabel(FuJiaDamageAdd_Label);
            m_DamageJiaCheng_Label = GetLabel(DamageJiaCheng_Label);
            m_DamageJiaChengAdd_Label = GetLabel(DamageJiaChengAdd_Label);
            m_MingZhong_Label = GetLabel(MingZhong_Label);
            m_MingZhongAdd_Label = GetLabel(MingZhongAdd_Label);

            m_SkillObj01info = GetLabel(SkillObj01info);

            m_TitleName = GetLabel(TitleName);
            m_Skillinfo = GetLabel(Skillinfo);
            m_SkiNeedinfo = GetLabel(SkiNeedinfo);
            m_isShowToggle = GetToggle(isShowToggle);

            m_StarsObj = GetGameObject(StarsObj);

            m_ShenQiModalItem = GetGameObject(ShenQiModalItem);
            m_SkillPropertyPanel = GetGameObject(SkillPropertyPanel);
            m_CloseSkillPropertyPanel = GetGameObject(CloseSkillPropertyPanel);

            m_NeedItemPanel = GetGameObject(NeedItemPanel);
            m_StateSprite = GetGameObject(StateSprite);

            m_ProgressBar = GetTMSlider(ProgressBar);


            m_CostGrid = GetGrid(CostGrid);
            m_JinJieTX = GetGameObject(JinJieTX);

            m_SkillObj01 = GetNetImage(SkillObj01);
            m_SkillObj02 = GetNetImage(SkillObj02);
            m_SkillObj03 = GetNetImage(SkillObj03);
            m_SkillObj04 = GetNetImage(SkillObj04);
            StarTeXiaos[0] = GetGameObject(StarTeXiaoObj01);
            StarTeXiaos[1] = GetGameObject(StarTeXiaoObj02);
            StarTeXiaos[2] = GetGameObject(StarTeXiaoObj03);
            StarTeXiaos[3] = GetGameObject(StarTeXiaoObj04);
            StarTeXiaos[4] = GetGameObject(StarTeXiaoObj05);
            StarTeXiaos[5] = GetGameObject(StarTeXiaoObj06);
            StarTeXiaos[6] = GetGameObject(StarTeXiaoObj07);
            StarTeXiaos[7] = GetGameObject(StarTeXiaoObj08);
            StarTeXiaos[8] = GetGameObject(StarTeXiaoObj09);
            StarTeXiaos[9] = GetGameObject(StarTeXiaoObj10);
            #endregion

            #region
            if (m_SkillObj01 != null)
            {
                UIEventListener.Get(m_SkillObj01.gameObject).onPress = (s, e) =>
                {
                    ShowTips(e, s);
                };
            }
            if (m_SkillObj02 != null)
            {
                UIEventListener.Get(m_SkillObj02.gameObject).onPress = (s, e) =>
                {
                    ShowTips(e, s);
                };
            }
            if (m_SkillObj03 != null)
            {
                UIEventListener.Get(m_SkillObj03.gameObject).onPress = (s, e) =>
                {
                    ShowTips(e, s);
                };
            }
            if (m_SkillObj04 != null)
            {
                UIEventListener.Get(m_SkillObj04.gameObject).onPress = (s, e) =>
                {
                    ShowTips(e, s);
                };
            }
            if (m_CloseSkillPropertyPanel != null)
            {
                UIEventListener.Get(m_CloseSkillPropertyPanel).onClick = (s) =>
                {
                    m_SkillPropertyPanel.SetActive(false);
                };
            }
            if (m_SkillPropertyPanel != null)
            {
                m_SkillPropertyPanel.SetActive(false);
            }
            if (m_StarsObj != null)
            {
                mStars = m_StarsObj.GetComponent<TMUIStars>();
            }

            if (m_isShowToggle != null)
            {
                // The tick shows isUseShenQi; a press shows or hides the weapon. Its start and its setting back run
                // onChange with the value already isUseShenQi, which asks nothing; a refusal sets it back.
                m_isShowToggle.value = isUseShenQi;
                EventDelegate.Add(m_isShowToggle.onChange, () =>
                {
                    if (m_isShowToggle.value == isUseShenQi)
                        return;
                    SetDaTianShiWuQiIsShow(m_isShowToggle.value);
                    m_isShowToggle.value = isUseShenQi;
                });
            }
            #region 升级按钮的调用
            if (m_UP_Button != null)
            {
                m_UP_Button.MouseLeftButtonUp = (obj) =>
                {
                    ShenQiData? _CurShenQiData = CurShenQiData;
                    if (_CurShenQiData == null)
                    {
                        return;
                    }
                    ShenQiData curshenqidata = CurShenQiData.Value;
                    if (curshenqidata.CostBandJiBi > Global.GetRoleOwnNumByMoneyType((int)MoneyType.BandJinBi))
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                        return;
                    }

                    int costnum = int.Parse(CurShenQiData.Value.CostTianShiZhiLei.Split(',')[1]);
                    int costid = int.Parse(CurShenQiData.Value.CostTianShiZhiLei.Split(',')[0]);
                    if (costnum > GoodsManager.GetTotalGoodsCountByID(costid))
                    {
                        Super.ShowGuideWindow(costid);
                        return;
                    }
                    SendMessageShenQiUpdate();

                };
            }
            #endregion
            #region 每个模型显示
            if (m_ShenQiModalItem != null)
            {
                RoleModal = m_ShenQiModalItem.GetComponentInChildren<Modal3DShow>();
            }
            #endregion

            #endregion
            Show(false);
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
            // Progress bar tween settings, applied once the layout has loaded; Show then sets
            // useTween before each new value.
            m_ProgressBar.durtion = 0.5f;
            m_ProgressBar.oneToZero = true;
            m_ProgressBar.among01 = true;
            m_ProgressBar.increasing = true;
        }
        #endregion
        /// <summary>
        /// Upgrade request sent from the raise button after its checks, carrying only the role ID;
        /// nothing is sent outside gameplay. The reply arrives through the observer registered in
        /// RegisterSocketEvent.
        /// </summary>
        private void SendMessageShenQiUpdate()
        {
            if (!Global.Data.PlayGame)
                return;
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_UPDATEARTIFACTDATA, GameUIFrameLogic.GetInstance().GetCurrentSession().RoleID.ToString());
        }

        /// <summary>
        /// Sent by SetDaTianShiWuQiIsShow after the local flag is written. Like the upgrade
        /// request, it carries only the role ID and is skipped outside gameplay.
        /// </summary>
        private void SendMessageUSEARTIFACT()
        {
            if (!Global.Data.PlayGame)
                return;
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_USEARTIFACT, GameUIFrameLogic.GetInstance().GetCurrentSession().RoleID.ToString());
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        protected void GetData(int Level)
        {
            //创建有拥有的属性列表
            if (m_AllSkill == null)
            {
                // The skill lists are created lazily and kept between calls; entries are only ever
                // added, and duplicates are skipped below.
                m_AllSkill = new List<int>();
            }
            //创建已经有的技能
            if (m_HaveSkill == null)
            {
                m_HaveSkill = new List<int>();
            }
            // Assumed to be at the top level until the scan finds a row for Level+1.
            bLevelFull = true;
            XmlNodeData curSQData = null;//当前星等级
            XmlNodeData nextSQData = null;//下一星等级

            // Both rows are made non-null up front. Even when the config file or its node list is
            // missing and the method returns early, Show still gets a value: the previous row, or
            // default fields on the first call.
            if (CurShenQiData == null)
            {
                CurShenQiData = new ShenQiData();
            }
            if (NextShenQiData == null)
            {
                NextShenQiData = new ShenQiData();
            }
            XmlNodeData data = XmlDataManager.GetXmlData("Config/ShenQi/DaTianShiLevelUp.xml");
            if (data == null)
            {
                return;
            }
            if (data.NodeList == null)
            {
                return;
            }
            // Counts the rows for the player's occupation. During the scan, the row matching Level
            // becomes current and the row matching Level+1 becomes next; rows for other
            // occupations are ignored.
            int reallystar = 0;
            for (int i = 0; i < data.NodeList.Count; i++)
            {
                int rongqi_Occp = data.NodeList[i].GetInt("Occupation");
                int rongqi_Level = data.NodeList[i].GetInt("Level");
                if ((int)mOccupation == rongqi_Occp)
                {
                    reallystar += 1;
                    if (rongqi_Level == Level + 1)
                    {
                        nextSQData = data.NodeList[i];
                    }
                    if (rongqi_Level == Level)
                    {
                        curSQData = data.NodeList[i];
                    }
                    //判断是否满级
                    if (rongqi_Level == Level + 1)
                    {
                        bLevelFull = false;
                    }
                }
            }
            // Entries are "occupation,skillID" pairs separated by "|". For example, "1,300|2,301"
            // adds skill 300 for occupation 1. The first field of every entry is parsed for the
            // comparison, and each matching ID goes into both lists.
            string AllShenQiSkillsStr = ConfigSystemParam.GetSystemParamByName("ShenQiSkill", true);
            string[] AllSkillFirstArr = AllShenQiSkillsStr.Split('|');
            if (AllSkillFirstArr != null && AllSkillFirstArr.Length > 0)
            {
                for (int i = 0; i < AllSkillFirstArr.Length; i++)
                {
                    string[] AllSkillSecondArr = AllSkillFirstArr[i].Split(',');
                    if ((int)mOccupation == int.Parse(AllSkillSecondArr[0]))
                    {
                        if (!m_HaveSkill.Contains(int.Parse(AllSkillSecondArr[1])))
                        {
                            m_HaveSkill.Add(int.Parse(AllSkillSecondArr[1]));
                        }
                        if (!m_AllSkill.Contains(int.Parse(AllSkillSecondArr[1])))
                        {
                            m_AllSkill.Add(int.Parse(AllSkillSecondArr[1]));
                        }

                    }
                }
            }

            // A missing row leaves curdata or nextdata at default values: zeros and null strings.
            ShenQiData curdata = new ShenQiData();
            if (curSQData != null)
            {
                curdata.AddAttackInjure = curSQData.GetInt("AddAttackInjure");
                curdata.AddAttackInjurePercent = curSQData.GetFloat("AddAttackInjurePercent", -1f);
                curdata.CostBandJiBi = curSQData.GetInt("CostBandJiBi");

                curdata.CostTianShiZhiLei = curSQData.GetStr("CostAngelTears");
                curdata.GoodsOne = curSQData.GetInt("GoodsOne");
                curdata.GoodsTwo = curSQData.GetInt("GoodsTwo");
                curdata.HitV = curSQData.GetInt("HitV");
                curdata.ID = curSQData.GetInt("ID");
                curdata.Level = curSQData.GetInt("Level");
                curdata.MaxAttack = curSQData.GetInt("MaxAttack");
                curdata.MaxDefense = curSQData.GetInt("MaxDefense");
                curdata.MaxLifeV = curSQData.GetInt("MaxLifeV");
                curdata.MaxMAttack = curSQData.GetInt("MaxMAttack");
                curdata.MaxMDefense = curSQData.GetInt("MaxMDefense");
                curdata.MinAttack = curSQData.GetInt("MinAttack");
                curdata.MinDefense = curSQData.GetInt("MinDefense");
                curdata.MinMAttack = curSQData.GetInt("MinMAttack");
                curdata.MinMDefense = curSQData.GetInt("MinMDefense");
                curdata.Name = curSQData.GetStr("Name");
                curdata.Num = curSQData.GetInt("Num");
                curdata.Occupation = curSQData.GetInt("Occupation");
                curdata.Skill = curSQData.GetInt("Skill");
            }
            ShenQiData nextdata = new ShenQiData();
            if (nextSQData != null)
            {
                nextdata.AddAttackInjure = nextSQData.GetInt("AddAttackInjure");
                nextdata.AddAttackInjurePercent = nextSQData.GetFloat("AddAttackInjurePercent", -1f);
                nextdata.CostBandJiBi = nextSQData.GetInt("CostBandJiBi");
                nextdata.CostTianShiZhiLei = nextSQData.GetStr("CostAngelTears");
                nextdata.GoodsOne = nextSQData.GetInt("GoodsOne");
                nextdata.GoodsTwo = nextSQData.GetInt("GoodsTwo");
                nextdata.HitV = nextSQData.GetInt("HitV");
                nextdata.ID = nextSQData.GetInt("ID");
                nextdata.Level = nextSQData.GetInt("Level");
                nextdata.MaxAttack = nextSQData.GetInt("MaxAttack");
                nextdata.MaxDefense = nextSQData.GetInt("MaxDefense");
                nextdata.MaxLifeV = nextSQData.GetInt("MaxLifeV");
                nextdata.MaxMAttack = nextSQData.GetInt("MaxMAttack");
                nextdata.MaxMDefense = nextSQData.GetInt("MaxMDefense");
                nextdata.MinAttack = nextSQData.GetInt("MinAttack");
                nextdata.MinDefense = nextSQData.GetInt("MinDefense");
                nextdata.MinMAttack = nextSQData.GetInt("MinMAttack");
                nextdata.MinMDefense = nextSQData.GetInt("MinMDefense");
                nextdata.Name = nextSQData.GetStr("Name");
                nextdata.Num = nextSQData.GetInt("Num");
                nextdata.Occupation = nextSQData.GetInt("Occupation");
                nextdata.Skill = nextSQData.GetInt("Skill");
            }

            // The next row is published only below the last level by row count. With 10 rows for
            // the occupation, Level 9 or higher gives a null NextShenQiData, while bLevelFull
            // depends only on whether a Level+1 row exists.
            if (Level >= reallystar - 1)
            {
                nextSQData = null;
                NextShenQiData = null;
            }
            else
            {
                NextShenQiData = nextdata;
            }


            // Always replaced, so a missing current row shows as zeros. Show divides by its Num,
            // so the current row needs a non-zero Num.
            CurShenQiData = curdata;
        }

        /// <summary>
        /// Replays the effect for one star: turning it off and then on restarts it. Every later
        /// star effect is turned off and earlier ones are left alone; for example, index 2 restarts
        /// Star03 and hides Star04 to Star10.
        /// </summary>
        public void SetStarTeXiao(int index)
        {
            StarTeXiaos[index].SetActive(false);
            StarTeXiaos[index].SetActive(true);
            for (int i = 0; i < StarTeXiaos.Length; i++)
            {
                if (i > index)
                {
                    StarTeXiaos[i].SetActive(false);
                }
            }

        }
        /// <summary>
        /// 更新信息
        /// </summary>
        protected virtual void Show(bool b = false)
        {
            // b is true only after a successful raise. It lets the star effects play and, once
            // reused below, tells ShowModal whether the tier changed. GetData first reloads the
            // rows for the current level.
            GetData(mShenQiLevel);
            if (CurShenQiData == null)
                return;
            // Star within the tier: with Num 10 and level 23 this is 3, and the tier computed
            // further down is 2.
            int starGrade = mShenQiLevel % CurShenQiData.Value.Num;
            mStars.Set(starGrade);
            // A plain refresh records the star without playing any effect.
            if (!b)
            {
                preStar = starGrade;
            }

            if (preStar != starGrade)
            {


                // After a raise that changed the star, the new star's effect plays. Landing on
                // star 0, which starts a new tier, hides all star effects instead.
                if (b == true)
                {
                    if (starGrade != 0)
                    {
                        SetStarTeXiao(starGrade - 1);
                        preStar = starGrade;
                    }
                    else
                    {
                        for (int i = 0; i < StarTeXiaos.Length; i++)
                        {
                            StarTeXiaos[i].SetActive(false);

                        }
                    }
                }
            }

            if (m_ZanDouLi_Label != null)
            {
                // Power comes from SetZhanDouLi, which subclasses can override.
                m_ZanDouLi_Label.text = SetZhanDouLi().ToString();
            }
            if (m_Name_Label != null)
            {
                m_Name_Label.text = CurShenQiData.Value.Name;
            }
            if (m_Level_Label != null)
            {
                m_Level_Label.text = CurShenQiData.Value.Level.ToString();
            }
            // The text is built as tier, localized tier suffix, star, localized star suffix; level
            // 23 with Num 10 gives 2 and 3.
            if (m_Level_Label != null)
            {
                m_Level_Label.text = (mShenQiLevel / CurShenQiData.Value.Num) + Localization.Get("STR_JIE5086")
                    + starGrade + Localization.Get("STR_XING5640");
            }
            // From here b means "tier changed", which ShowModal uses for its tier-up effect. With
            // Num 10, going from level 19 to 20 moves the tier from 1 to 2 and sets b.
            int jieshu = (mShenQiLevel / CurShenQiData.Value.Num);
            if (!b)
            {
                preJie = jieshu;
            }

            if (preJie != jieshu)
            {
                b = true;//是新的阶数

                preJie = jieshu;
            }
            else {
                b = false;//相同
            }
            // Fraction of the raises needed for the next star: 3 raises with Num 10 give 0.3, and
            // the label shows 30 with a percent sign.
            float powerpersent = (mShenQiUpNum) / (float)(CurShenQiData.Value.Num);
            if (m_ProgressBar != null)
            {
                m_ProgressBar.useTween = true;
                m_ProgressBar.value = powerpersent;
            }
            if (m_ProgressBarNum_Label != null)
            {
                m_ProgressBarNum_Label.text = (powerpersent * 100) + "%";
            }
            #region 属性更新
            //物理攻击职业
            if (Global.Data.roleData.Occupation == (int)Occupation.TianShi_ShengZhanShi || Global.Data.roleData.Occupation == (int)Occupation.TianShi_XueLunHuShi)
            {
                // For the two physical classes the physical attack row is shown and the magic row
                // hidden, and the magic branch below does the opposite. Other occupations leave
                // both rows as they were.
                if (m_PhysxAttacK_Label != null)
                {
                    m_PhysxAttacK_Label.transform.parent.gameObject.SetActive(true);
                    m_PhysxAttacK_Label.text = CurShenQiData.Value.MinAttack + "-" + CurShenQiData.Value.MaxAttack;
                }
                if (m_MagicAttacK_Label != null)
                {
                    m_MagicAttacK_Label.transform.parent.gameObject.SetActive(false);
                }
            }
            else if (Global.Data.roleData.Occupation == (int)Occupation.EMoShuShi || Global.Data.roleData.Occupation == (int)Occupation.QiXinTongZi)
            {
                if (m_MagicAttacK_Label != null)
                {
                    m_MagicAttacK_Label.transform.parent.gameObject.SetActive(true);
                    m_MagicAttacK_Label.text = CurShenQiData.Value.MinMAttack + "-" + CurShenQiData.Value.MaxMAttack;
                }
                if (m_PhysxAttacK_Label != null)
                {
                    m_PhysxAttacK_Label.transform.parent.gameObject.SetActive(false);
                }
            }
            // Defense, life, extra damage, damage bonus and hit show the current row's values for
            // every occupation; the damage bonus is a fraction, shown times 100.
            if (m_PhysxDefense_Label != null)
            {
                m_PhysxDefense_Label.text = CurShenQiData.Value.MinDefense + "-" + CurShenQiData.Value.MaxDefense;
            }
            if (m_MagicDefense_Label != null)
            {
                m_MagicDefense_Label.text = CurShenQiData.Value.MinMDefense + "-" + CurShenQiData.Value.MaxMDefense;
            }
            if (m_LifeCeiling_Label != null)
            {
                m_LifeCeiling_Label.text = CurShenQiData.Value.MaxLifeV.ToString();
            }
            if (m_FuJiaDamage_Label != null)
            {
                m_FuJiaDamage_Label.text = CurShenQiData.Value.AddAttackInjure.ToString();
            }
            if (m_DamageJiaCheng_Label != null)
            {
                m_DamageJiaCheng_Label.text = CurShenQiData.Value.AddAttackInjurePercent * 100 + "%";
            }
            if (m_MingZhong_Label != null)
            {
                m_MingZhong_Label.text = CurShenQiData.Value.HitV.ToString();
            }
            #region 增加值
            // Each Add label shows the absolute gap between the next and current value; MaxAttack
            // going from 400 to 450 shows 50. It is hidden when there is no next row or the gap is
            // zero. For ranges, only the maximum is compared.
            bool noData = (NextShenQiData == null);
            if (m_PhysxAttacKAdd_Label != null)
            {
                if (noData)
                {
                    m_PhysxAttacKAdd_Label.gameObject.SetActive(!noData);
                }
                else
                {
                    if (Mathf.Abs((CurShenQiData.Value.MaxAttack - NextShenQiData.Value.MaxAttack)) != 0)
                    {
                        m_PhysxAttacKAdd_Label.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_PhysxAttacKAdd_Label.gameObject.SetActive(false);
                    }
                    m_PhysxAttacKAdd_Label.text = Mathf.Abs((CurShenQiData.Value.MaxAttack - NextShenQiData.Value.MaxAttack)).ToString();
                }

            }
            if (m_MagicAttacKAdd_Label != null)
            {
                if (noData)
                {
                    m_MagicAttacKAdd_Label.gameObject.SetActive(!noData);
                }
                else
                {
                    if (Mathf.Abs((CurShenQiData.Value.MaxMAttack - NextShenQiData.Value.MaxMAttack)) != 0)
                    {
                        m_MagicAttacKAdd_Label.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_MagicAttacKAdd_Label.gameObject.SetActive(false);
                    }
                    m_MagicAttacKAdd_Label.text = Mathf.Abs((CurShenQiData.Value.MaxMAttack - NextShenQiData.Value.MaxMAttack)).ToString();
                }

            }

            if (m_PhysxDefenseAdd_Label != null)
            {
                if (noData)
                {
                    m_PhysxDefenseAdd_Label.gameObject.SetActive(!noData);
                }
                else
                {
                    if (Mathf.Abs((CurShenQiData.Value.MaxDefense - NextShenQiData.Value.MaxDefense)) != 0)
                    {
                        m_PhysxDefenseAdd_Label.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_PhysxDefenseAdd_Label.gameObject.SetActive(false);
                    }
                    m_PhysxDefenseAdd_Label.text = Mathf.Abs((CurShenQiData.Value.MaxDefense - NextShenQiData.Value.MaxDefense)).ToString();
                }

            }

            if (m_MagicDefenseAdd_Label != null)
            {
                if (noData)
                {
                    m_MagicDefenseAdd_Label.gameObject.SetActive(!noData);
                }
                else
                {
                    if (Mathf.Abs((CurShenQiData.Value.MaxMDefense - NextShenQiData.Value.MaxMDefense)) != 0)
                    {
                        m_MagicDefenseAdd_Label.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_MagicDefenseAdd_Label.gameObject.SetActive(false);
                    }
                    m_MagicDefenseAdd_Label.text = Mathf.Abs((CurShenQiData.Value.MaxMDefense - NextShenQiData.Value.MaxMDefense)).ToString();
                }

            }

            if (m_LifeCeilingAdd_Label != null)
            {
                if (noData)
                {
                    m_LifeCeilingAdd_Label.gameObject.SetActive(!noData);
                }
                else
                {
                    if (Mathf.Abs((CurShenQiData.Value.MaxLifeV - NextShenQiData.Value.MaxLifeV)) != 0)
                    {
                        m_LifeCeilingAdd_Label.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_LifeCeilingAdd_Label.gameObject.SetActive(false);
                    }
                    m_LifeCeilingAdd_Label.text = Mathf.Abs((CurShenQiData.Value.MaxLifeV - NextShenQiData.Value.MaxLifeV)).ToString();
                }

            }

            if (m_FuJiaDamageAdd_Label != null)
            {
                if (noData)
                {
                    m_FuJiaDamageAdd_Label.gameObject.SetActive(!noData);
                }
                else
                {
                    if (Mathf.Abs((CurShenQiData.Value.AddAttackInjure - NextShenQiData.Value.AddAttackInjure)) != 0)
                    {
                        m_FuJiaDamageAdd_Label.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_FuJiaDamageAdd_Label.gameObject.SetActive(false);
                    }
                    m_FuJiaDamageAdd_Label.text = Mathf.Abs((CurShenQiData.Value.AddAttackInjure - NextShenQiData.Value.AddAttackInjure)).ToString();
                }

            }

            if (m_DamageJiaChengAdd_Label != null)
            {
                if (noData)
                {
                    m_DamageJiaChengAdd_Label.gameObject.SetActive(!noData);
                }
                else
                {
                    if (Mathf.Abs((CurShenQiData.Value.AddAttackInjurePercent - NextShenQiData.Value.AddAttackInjurePercent)) != 0f)
                    {
                        m_DamageJiaChengAdd_Label.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_DamageJiaChengAdd_Label.gameObject.SetActive(false);
                    }
                    // The percent gap is scaled by 100 and cast to int, which drops any fraction
                    // of a percent.
                    m_DamageJiaChengAdd_Label.text = (int)(Mathf.Abs((CurShenQiData.Value.AddAttackInjurePercent - NextShenQiData.Value.AddAttackInjurePercent)) * 100) + "%";
                }

            }

            if (m_MingZhongAdd_Label != null)
            {
                if (noData)
                {
                    m_MingZhongAdd_Label.gameObject.SetActive(!noData);
                }
                else
                {
                    if (Mathf.Abs((CurShenQiData.Value.HitV - NextShenQiData.Value.HitV)) != 0)
                    {
                        m_MingZhongAdd_Label.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_MingZhongAdd_Label.gameObject.SetActive(false);
                    }
                    m_MingZhongAdd_Label.text = Mathf.Abs((CurShenQiData.Value.HitV - NextShenQiData.Value.HitV)).ToString();
                }

            }
            if (m_CostGlodNum_Label != null)
            {
                m_CostGlodNum_Label.text = CurShenQiData.Value.CostBandJiBi.ToString();
                // The gold cost takes one colour when the bound gold held is below CostBandJiBi
                // and another otherwise, matching the raise button's check.
                if (CurShenQiData.Value.CostBandJiBi > Global.GetRoleOwnNumByMoneyType((int)MoneyType.BandJinBi))
                {
                    m_CostGlodNum_Label.color = TMUITool.HexToColorEx(0x9E2D1E);
                }
                else
                {
                    m_CostGlodNum_Label.color = TMUITool.HexToColorEx(0x677880);

                }
            }

            // Every pooled cost icon is hidden before ShowCost takes one back out, so no earlier
            // cost stays on screen.
            for (int i = 0; i < costItemlist.Count; i++)
            {
                GoodIcon icon = costItemlist[i];
                icon.gameObject.SetActive(false);
            }
            ShowCost(CurShenQiData.Value.CostTianShiZhiLei);
            // Second pass: any Add label still visible is hidden when the config has no Level+1
            // row, whatever its gap.
            if (m_MagicAttacKAdd_Label != null && m_MagicAttacKAdd_Label.gameObject.activeSelf)
                m_MagicAttacKAdd_Label.gameObject.SetActive(!bLevelFull);
            if (m_PhysxAttacKAdd_Label != null && m_PhysxAttacKAdd_Label.gameObject.activeSelf)
                m_PhysxAttacKAdd_Label.gameObject.SetActive(!bLevelFull);
            if (m_PhysxDefenseAdd_Label != null && m_PhysxDefenseAdd_Label.gameObject.activeSelf)
                m_PhysxDefenseAdd_Label.gameObject.SetActive(!bLevelFull);
            if (m_MagicDefenseAdd_Label != null && m_MagicDefenseAdd_Label.gameObject.activeSelf)
                m_MagicDefenseAdd_Label.gameObject.SetActive(!bLevelFull);
            if (m_LifeCeilingAdd_Label != null && m_LifeCeilingAdd_Label.gameObject.activeSelf)
                m_LifeCeilingAdd_Label.gameObject.SetActive(!bLevelFull);
            if (m_MingZhongAdd_Label != null && m_MingZhongAdd_Label.gameObject.activeSelf)
                m_MingZhongAdd_Label.gameObject.SetActive(!bLevelFull);
            if (m_FuJiaDamageAdd_Label != null && m_FuJiaDamageAdd_Label.gameObject.activeSelf)
                m_FuJiaDamageAdd_Label.gameObject.SetActive(!bLevelFull);
            if (m_DamageJiaChengAdd_Label != null && m_DamageJiaChengAdd_Label.gameObject.activeSelf)
                m_DamageJiaChengAdd_Label.gameObject.SetActive(!bLevelFull);
            // At the top level the item cost panel gives way to the state sprite; below it, the
            // reverse.
            if (bLevelFull)
            {
                m_MingZhongAdd_Label = null;
                if (m_NeedItemPanel != null)
                {
                    m_NeedItemPanel.SetActive(false);
                }
                if (m_StateSprite != null)
                {
                    m_StateSprite.SetActive(true);
                }
            }
            else
            {
                if (m_NeedItemPanel != null)
                {
                    m_NeedItemPanel.SetActive(true);
                }
                if (m_StateSprite != null)
                {
                    m_StateSprite.SetActive(false);
                }
            }

            #endregion
            #endregion

            // Skills and model are refreshed last, and ShowModal gets b meaning "tier changed".
            SetSkill();
            ShowModal(b);
        }
        /// <summary>
        /// 生成消耗道具
        /// </summary>
        /// <returns></returns>
        private GoodIcon CostItemPool()
        {
            // Returns the first inactive pooled icon after activating it. A new icon is created
            // from GoodIcon.Path and added to the pool only when every pooled icon is already in
            // use.
            GoodIcon icon = null;
            for (int i = 0; i < costItemlist.Count; i++)
            {
                GoodIcon _icon = costItemlist[i];
                if (!_icon.gameObject.activeSelf)
                {
                    _icon.gameObject.SetActive(true);
                    return _icon;
                }
            }
            icon = U3DUtils.NEW<GoodIcon>(GoodIcon.Path);
            icon.gameObject.SetActive(true);
            costItemlist.Add(icon);
            return icon;
        }
        /// <summary>
        /// 消耗道具
        /// </summary>
        /// <param name="str"></param>
        public void ShowCost(string str)
        {
            // Takes one "itemID,count" string, and a null or empty string shows no icon. The count
            // goes into both the goods data and NeedGoodsCount. A string without a comma, or with
            // non-numeric parts, throws from the indexing or from int.Parse.
            if (str != null && !str.Equals(string.Empty))
            {
                string[] strArry = str.Split(',');
                GoodIcon item = CostItemPool();
                item.SetIconParent(m_CostGrid.transform);
                GoodsData gd = new GoodsData();
                gd.GoodsID = int.Parse(strArry[0]);
                gd.GCount = int.Parse(strArry[1]);
                item.goodsData = gd;
                item.NeedGoodsCount = int.Parse(strArry[1]);
                // The click tip captures this call's icon and goods data.
                item.OnMouseButtonUp = (s) =>
                {
                    TMTools.ShowTip(item, TipTypes.GoodsText, GoodsOwnerTypes.OtherRole, gd, true);
                };
                m_CostGrid.Reposition();
            }
        }
        /// <summary>
        /// 展示模型
        /// </summary>
        /// <param name="b"></param>
        protected void ShowModal(bool b = false)
        {
            // Needs CurShenQiData. When b (tier changed) is set, the tier-up effect is replayed
            // before any model work.
            if (CurShenQiData == null)
                return;
            if (b && m_JinJieTX != null)
            {
                m_JinJieTX.SetActive(false);
                m_JinJieTX.SetActive(true);
            }

            // The reload is skipped when the cached IDs match the row. When both goods are the
            // same item only GoodsOne is compared; otherwise both must match.
            if (CurShenQiData.Value.GoodsOne == CurShenQiData.Value.GoodsTwo)//神器的两个资源一样
            {
                if (goodSn01 == CurShenQiData.Value.GoodsOne)//不用换资源
                {
                    return;
                }
            }
            else
            {
                if (CurShenQiData.Value.GoodsOne == goodSn01 && CurShenQiData.Value.GoodsTwo == goodSn02)//如果资源一样
                {
                    return;
                }
            }

            // The old model is cleared, and LoadOK will position the new one. Only GoodsOne's
            // resource is loaded; GoodsTwo is looked up only to decide whether goodSn01 gets
            // cached. If GoodsOne has no goods config, nothing is cached and the next Show tries
            // again.
            RoleModal.ClearAllChildren();
            RoleModal.LoadCompleteCallBack = LoadOK;
            GoodVO goodsOneVO = ConfigVO<GoodVO>.Instance.GetData(CurShenQiData.Value.GoodsOne);
            if (goodsOneVO == null)
            {
                return;
            }
            GoodVO goodsTwoVO = ConfigVO<GoodVO>.Instance.GetData(CurShenQiData.Value.GoodsTwo);
            string bundlePath = MuAssetManager.GetBundleID("UIModel", goodsOneVO.ResName);
            UIHelper.LoadModelResource(RoleModal, bundlePath, 1.0f, goodsOneVO.ResName);
            goodSn02 = CurShenQiData.Value.GoodsTwo;

            if (goodsTwoVO != null)
            {
                goodSn01 = CurShenQiData.Value.GoodsOne;
            }
        }

        private void LoadOK(object sender, DPSelectedItemEventArgs args)
        {
            // Places a loaded model at local (0, 88, 0) inside the display; a sender that is not a
            // GameObject is ignored.
            GameObject cubmodel = sender as GameObject;
            if (cubmodel != null)
                cubmodel.transform.localPosition = new Vector3(0, 88, 0);
        }
        /// <summary>
        /// 核算战斗力
        /// </summary>
        /// <returns></returns>
        protected virtual int SetZhanDouLi()
        {
            // Physical classes, and MinJianShi with MjsOccupat 0, add MaxAttack×0.25 twice; magic
            // classes, and MjsOccupat 1, add MaxMAttack×0.25 twice. Every class adds half of the
            // four defense values and of HitV, an eighth of AddAttackInjure and all of MaxLifeV,
            // truncated to int. Example: MaxAttack 400, MinDefense 100, MaxDefense 200,
            // MinMDefense 100, MaxMDefense 200, HitV 50, AddAttackInjure 80 and MaxLifeV 1000 give
            // 200+300+25+10+1000 = 1535.
            double attack = 0f;
            double mAttack = 0f;
            double attackmax = 0f;
            double mAttackmax = 0f;
            int zhandouli;
            if (Global.Data.roleData.Occupation == (int)Occupation.TianShi_ShengZhanShi ||
                            Global.Data.roleData.Occupation == (int)Occupation.TianShi_XueLunHuShi ||
                (Global.Data.roleData.Occupation == (int)Occupation.MinJianShi && Global.Data.roleData.MjsOccupat == 0))
            {
                attack = CurShenQiData.Value.MaxAttack * 0.25f;               
                attackmax = CurShenQiData.Value.MaxAttack * 0.25f;
            }
            else if (Global.Data.roleData.Occupation == (int)Occupation.EMoShuShi ||
                Global.Data.roleData.Occupation == (int)Occupation.QiXinTongZi ||
                (Global.Data.roleData.Occupation ==(int)Occupation.MinJianShi && Global.Data.roleData.MjsOccupat == 1))
            {
                mAttack = CurShenQiData.Value.MaxMAttack * 0.25f;
                mAttackmax = CurShenQiData.Value.MaxMAttack * 0.25f;
            }
            zhandouli = (int)(attack + mAttack + attackmax + mAttackmax + CurShenQiData.Value.MaxDefense * 0.5f
                + CurShenQiData.Value.MaxMDefense * 0.5f
                + CurShenQiData.Value.MinDefense * 0.5f
                + CurShenQiData.Value.MinMDefense * 0.5f
                + CurShenQiData.Value.HitV * 0.5f
                + CurShenQiData.Value.AddAttackInjure * 0.125f
                + CurShenQiData.Value.MaxLifeV);
            return zhandouli;
        }
        /// <summary>
        /// 设置技能
        /// </summary>
        protected void SetSkill()
        {
            // Both lists come from GetData; before it has run there is nothing to draw.
            if (m_AllSkill == null)
            {
                return;
            }
            if (m_HaveSkill == null)
            {
                return;
            }

            // Each skill with a MagicInfoVO entry is written into slot 1: its name becomes the
            // skill ID (read back by ShowTips), its icon URL is set, and the lock shows when the
            // ID is not in m_HaveSkill. With several skills, the last one that has config data is
            // what remains.
            for (int i = 0; i < m_AllSkill.Count; i++)
            {
                bool bHaveSkill = false;//是否有技能
                int AllSkillID = m_AllSkill[i];
                MagicInfoVO data = ConfigVO<MagicInfoVO>.Instance.GetData(AllSkillID);
                if (data != null)
                {
                    if (m_SkillObj01 != null)
                    {
                        m_SkillObj01.name = AllSkillID.ToString();
                        m_SkillObj01.URL = PathUtils.GetSkillIconString(data);
                    }
                    bHaveSkill = m_HaveSkill.Contains(AllSkillID);
                    if (m_SkillObj01Suo != null)
                    {
                        m_SkillObj01Suo.gameObject.SetActive(!bHaveSkill);
                    }
                    if (m_SkillObj01BG != null)
                    {
                        if (bHaveSkill)
                        {
                            m_SkillObj01BG.spriteName = JiNengTuBiaoKuang;
                        }
                        else {
                            m_SkillObj01BG.spriteName = JiNengTuBiaoKuang_an;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called on press (show true) and release (show false) of a skill icon. The object's name
        /// is parsed as a skill ID, and a name that is not a number gives ID 0, which goes through
        /// the same config lookup.
        /// </summary>
        private void ShowTips(bool show, GameObject _obj)
        {
            if (CurShenQiData == null)
            {
                return;
            }
            if (_obj == null)
                return;
            int index = 0;
            int.TryParse(_obj.name, out index);
            if (m_SkillPropertyPanel == null)
                return;
            MagicInfoVO data = ConfigVO<MagicInfoVO>.Instance.GetData(index);
            if (data == null)
            {
                return;
            }
            if (!show)
            {
                m_SkillPropertyPanel.SetActive(false);
            }
            else
            {
                m_SkillPropertyPanel.SetActive(true);

                // The panel first moves to the pointer's world y. It is then raised 100 local
                // units, with its local z set to -500.
                Transform trans = m_SkillPropertyPanel.transform;
                trans.position = new Vector3(trans.position.x, UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition).y, 0);
                trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y + 100, -500);
                if (m_TitleName != null)
                {
                    m_TitleName.text = data.Name;
                }
                if (m_Skillinfo != null)
                {
                    m_Skillinfo.text = data.Description;
                }

            }
        }

        /// <summary>
        /// 设置大天使武器是否显示
        /// </summary>
        /// <param name="isShow"></param>
        private void SetDaTianShiWuQiIsShow(bool isShow)
        {
            // Called from the toggle handler, which sets the tick back to isUseShenQi afterwards.
            // Turning the weapon on with no weapon equipped shows a localized message and returns
            // with isUseShenQi unchanged, so the tick goes back off.
            if (RoleDataHelper.GetWeaponState(Global.Data.roleData) == WeaponStates.None)
            {
                if (isShow)
                {
                    TMUITool.MessageBox(Localization.Get("STR_BIXUPEIDAIWUQI6709"),
                    (UIEventListener.VoidDelegate)null,
                    (UIEventListener.VoidDelegate)null,
                    new MsgBoxUILogic.MsgBoxStyle()
                    {
                        BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly
                    });
                    return;
                }
            }

            //直接改变
            isUseShenQi = isShow;
            // The flag changes even when the parameter map or key is missing. Only when the key is
            // present is the stored value written (Show state or 0), the server told and the scene
            // asked to refresh.
            if (Global.Data.roleData.RoleCommonUseIntPamams == null)
                return;
            if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey((int)EFuncParams.DaTianShiIsShow))
            {
                int isUse = 0;
                if (isUseShenQi)//如果处于使用中
                {
                    isUse = (int)DaTianShiWingState.Show;
                }
                Global.Data.roleData.RoleCommonUseIntPamams[(int)EFuncParams.DaTianShiIsShow] = isUse;//直接设置本地存储
                SendMessageUSEARTIFACT();

                if (PlayZone.GetInstance() != null && PlayZone.GetInstance().scene != null)
                {
                    PlayZone.GetInstance().scene.ServerChangeCode(null);
                }
            }
        }

        /// <summary>
        /// 大天使更新处理逻辑
        /// </summary>
        /// <param name="isSuccess"></param>
        public void HandleShenQiUpdate(bool isSuccess)
        {
            // A success adds one raise, and reaching the current row's Num adds a star and resets
            // the count to 0. With Num 10 and count 9, the tenth success raises the level by one
            // and leaves the count at 0. The counters are updated locally from the reply, then
            // Show(true) redraws with effects.
            if (isSuccess)
            {
                if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey((int)EFuncParams.DaTianShiUPNumber))
                {
                    Global.Data.roleData.RoleCommonUseIntPamams[(int)EFuncParams.DaTianShiUPNumber]++;
                    mShenQiUpNum = Global.Data.roleData.RoleCommonUseIntPamams[(int)EFuncParams.DaTianShiUPNumber];
                }
                //判断是否已经升级了
                if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey((int)EFuncParams.DaTianShiQiLevel))
                {
                    if (CurShenQiData != null)
                    {
                        if (Global.Data.roleData.RoleCommonUseIntPamams[(int)EFuncParams.DaTianShiUPNumber] >= CurShenQiData.Value.Num)
                        {
                            Global.Data.roleData.RoleCommonUseIntPamams[(int)EFuncParams.DaTianShiQiLevel]++;
                            if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey((int)EFuncParams.DaTianShiUPNumber))
                            {
                                Global.Data.roleData.RoleCommonUseIntPamams[(int)EFuncParams.DaTianShiUPNumber] = 0;
                                mShenQiUpNum = Global.Data.roleData.RoleCommonUseIntPamams[(int)EFuncParams.DaTianShiUPNumber];
                            }
                        }
                    }
                    // mShenQiLevel follows the stored level only when that key exists.
                    mShenQiLevel = Global.Data.roleData.RoleCommonUseIntPamams[(int)EFuncParams.DaTianShiQiLevel];
                }
                Show(true);
            }
            else
            {
                // Any other reply shows the localized failure message and changes no counter.
                TMUITool.MessageBox(Localization.Get("STR_SHENGJISHENQISHIBAI6710"),
                        (UIEventListener.VoidDelegate)null,
                        (UIEventListener.VoidDelegate)null,
                    new MsgBoxUILogic.MsgBoxStyle()
                    {
                        BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly
                    });

            }
        }





        #region 子类访问父类
        /// <summary>
        /// 战斗力属性
        /// </summary>
        protected UILabel p_ZanDouLi_Label { get { return m_ZanDouLi_Label; } }
        /// <summary>
        /// 绑金
        /// </summary>
        protected UILabel p_CostGlodNum_Label { get { return m_CostGlodNum_Label; } }

        /// <summary>
        /// Read-only access to the widgets for subclasses, which can override Show and
        /// SetZhanDouLi.
        /// </summary>
        protected UILabel p_Name_Label { get { return m_Name_Label; } }
        protected UILabel p_Level_Label { get { return m_Level_Label; } }
        protected UILabel p_ProgressBarNum_Label { get { return m_ProgressBarNum_Label; } }

        /// <summary>
        /// 属性翻页
        /// </summary>
        protected UILabel p_MagicAttacK_Label { get { return m_MagicAttacK_Label; } }
        protected UILabel p_MagicAttacKAdd_Label { get { return m_MagicAttacKAdd_Label; } }
        protected UILabel p_PhysxAttacK_Label { get { return m_PhysxAttacK_Label; } }
        protected UILabel p_PhysxAttacKAdd_Label { get { return m_PhysxAttacKAdd_Label; } }
        protected UILabel p_PhysxDefense_Label { get { return m_PhysxDefense_Label; } }
        protected UILabel p_PhysxDefenseAdd_Label { get { return m_PhysxDefenseAdd_Label; } }
        protected UILabel p_MagicDefense_Label { get { return m_MagicDefense_Label; } }
        protected UILabel p_MagicDefenseAdd_Label { get { return m_MagicDefenseAdd_Label; } }
        protected UILabel p_LifeCeiling_Label { get { return m_LifeCeiling_Label; } }
        protected UILabel p_LifeCeilingAdd_Label { get { return m_LifeCeilingAdd_Label; } }
        protected UILabel p_FuJiaDamage_Label { get { return m_FuJiaDamage_Label; } }
        protected UILabel p_FuJiaDamageAdd_Label { get { return m_FuJiaDamageAdd_Label; } }
        protected UILabel p_DamageJiaCheng_Label { get { return m_DamageJiaCheng_Label; } }
        protected UILabel p_DamageJiaChengAdd_Label { get { return m_DamageJiaChengAdd_Label; } }
        protected UILabel p_MingZhong_Label { get { return m_MingZhong_Label; } }
        protected UILabel p_MingZhongAdd_Label { get { return m_MingZhongAdd_Label; } }

        protected GameObject p_NeedItemPanel { get { return m_NeedItemPanel; } }
        protected GameObject p_StateSprite { get { return m_StateSprite; } }

        protected TMSlider p_ProgressBar { get { return m_ProgressBar; } }

        protected ShowNetImage p_SkillObj01 { get { return m_SkillObj01; } }
        protected ShowNetImage p_SkillObj02 { get { return m_SkillObj02; } }
        protected ShowNetImage p_SkillObj03 { get { return m_SkillObj03; } }
        protected ShowNetImage p_SkillObj04 { get { return m_SkillObj04; } }

        #endregion

        #region 数据层

        /// <summary>
        /// One level row from the level-up config for one occupation. GetData fills it field by
        /// field by attribute name, taking CostTianShiZhiLei from the CostAngelTears attribute.
        /// </summary>
        public struct ShenQiData
        {
            public int ID;
            public int Occupation;
            public int Level;
            public string Name;
            /// <summary>
            /// Goods IDs whose config resource names choose the model shown in ShowModal.
            /// </summary>
            public int GoodsOne;
            public int GoodsTwo;
            /// <summary>
            /// Splits the level into tier and star, and is also the number of raises needed per
            /// star.
            /// </summary>
            public int Num;
            /// <summary>
            /// An "itemID,count" string read by the raise button and by ShowCost.
            /// </summary>
            public string CostTianShiZhiLei;
            /// <summary>
            /// Bound gold needed per raise, checked against the role's bound gold.
            /// </summary>
            public int CostBandJiBi;
            public int Skill;
            public int MinAttack;
            public int MaxAttack;
            public int MinMAttack;
            public int MaxMAttack;
            public int MinDefense;
            public int MaxDefense;
            public int MinMDefense;
            public int MaxMDefense;
            public int MaxLifeV;
            public int HitV;
            public int AddAttackInjure;
            /// <summary>
            /// A fraction, shown by Show times 100 with a percent sign.
            /// </summary>
            public float AddAttackInjurePercent;
        }
        #endregion
    }
}
