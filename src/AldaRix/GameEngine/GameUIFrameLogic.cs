/*
 * Keeps one registry of every UI window logic, keyed by window type, and opens, closes, hides and
 * stacks those windows for the rest of the game. Init builds the registry and an optional display
 * name per type. OpenUI and the various Close methods then look windows up in UIDic.
 * m_StackOpenedUI records opened window types in push order, and the static lvDepth map records
 * the highest depth seen per window level. Those two together drive back-button handling, depth
 * queries, and the hide/restore of main-screen widgets behind full-screen windows. Release tears
 * all of this down and clears the singleton, so a later GetInstance returns a fresh object that
 * needs Init again.
 */
using System.Collections.Generic;
using System;
using Server.Data;
using AldaRix.GameFramework.Logic;
using UnityEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.GameCore;
using UI_FastSingle_BaBieTa;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// UI 类 
    /// </summary>
    public class GameUIFrameLogic : TMLogicBase, InterfaceModule
    {
        /// <summary>
        /// Compile-time flag, declared public so other code can read it; nothing in this class
        /// branches on it.
        /// </summary>
        public const bool RESIDENT_UI_LOGOUT_IS_CREAT = true;

        /// <summary>
        /// The shared title frames below (m_iPublicUILogic, m_iPublicTopUILogic,
        /// m_iPublicNewLeftUILogic, m_iPublicLeftUILogic) are set to null whenever they are closed
        /// here. Every user must null-check them. OpenPublicUI and OpenNewPublicUI recreate their
        /// own frame on demand.
        /// </summary>
        public PublicUILogic m_iPublicUILogic;
        public PublicTopUILogic m_iPublicTopUILogic;
        public PublicLeftUILogic m_iPublicLeftUILogic;
        public PublicNewLeftUILogic m_iPublicNewLeftUILogic;
        public GongNengYuGaoUILogic m_iGongNengYuGaoUILogic;
        public PlayGameGuideUILogic m_iPlayGameGuideLogic;
        /// <summary>
        /// The instance created in Init for this field is separate from the MainUILogic that Init
        /// registers in UIDic. Code that reaches the window through GetUIInstanceByType gets the
        /// registered object, not this field.
        /// </summary>
        public MainUILogic m_MainUILogic;
        /// <summary>
        /// CloseOtherUI and CloseTopUI close this keyboard when it is open. CloseOtherUI also sets
        /// the field to null afterwards.
        /// </summary>
        public NumberKeyBoardLogic m_KeyBoardLogic;
        public LianZhanUILogic m_LianZhanUILogic;
        public UpdateUILogic m_iUpdateUILogic;
        public MonsterFaceLogic m_MonsterFaceLogic;
        public BossTipLogic m_BossTipLogic;
        public CaiJiLogic m_CaiJiLogic;
        public SystemErrorTextUILogic m_SystemErrorTextUILogic;
        public HintQueueUILogic m_HintQueueUILogic;
        public JoystickLogic m_JoystickLogic;
        public TaskBoxMiniUILogic m_TaskBoxMiniUILogic;
        public MainHintLogic m_MainHintLogic;
        public OtherRoleInfoUILogic m_OtherRoleInfoUILogic;
        /// <summary>
        /// Never assigned in this class; it stays null unless other code sets it.
        /// </summary>
        public ChuanSongMapLogic chuanSongLogic;

        /// <summary>
        /// 常驻UI列表
        /// </summary>
        private List<int> ListResidentUI;
        /// <summary>
        /// Window type most recently opened through OpenUI. It is reset to 0 when that same type is
        /// closed through OpenUI, and on Release. HideAllMainCloseUI uses it to decide whether the
        /// current window is full-screen.
        /// </summary>
        private int curOpenWindowType;
        /// <summary>
        /// Set after every successful open in OpenUI. It is not cleared when the window closes, so
        /// it may name a window that is already shut.
        /// </summary>
        private int lastOpenWindowType;
        /// <summary>
        /// Confirm-quit message box that CloseTopUI shows on the overseas build. Non-null only
        /// while that box is showing, so a second back press closes it instead of stacking another.
        /// </summary>
        private MsgBoxUILogic mMsgBoxUILogic;

        /// <summary>
        /// Maps window type to its one registered logic instance. A later Add with the same type
        /// replaces the earlier entry. A null value can appear only after DestroyUIInstance fails
        /// to build a replacement.
        /// </summary>
        private Dictionary<int, SelroRel> UIDic = new Dictionary<int, SelroRel>();
        /// <summary>
        /// A type is present here only when it was registered through the two-argument Add, even if
        /// the name was string.Empty. IsUISceneUI and HideAllMainCloseUI test for presence of the
        /// key, never for the text.
        /// </summary>
        public Dictionary<int, string> UINameDic = new Dictionary<int, string>();

        /// <summary>
        /// Created lazily by GetInstance and set back to null by Release.
        /// </summary>
        private static GameUIFrameLogic m_instance = null;
        public static GameUIFrameLogic GetInstance()
        {
            // Lazy creation does not call Init. The first caller must call Init, or UIDic stays
            // empty and every GetUIInstanceByType lookup logs an error and returns null.
            if (m_instance == null)
            {
                m_instance = new GameUIFrameLogic();
            }
            return m_instance;
        }
        public void TestInit()
        {            
            // Runs only the base initialisation. No windows are registered, so OpenUI ignores
            // every type afterwards.
            base.Init();            
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            // Base initialisation runs first, then the directly held helper logics are built, then
            // every window is registered. Order among the Add calls matters only where two logics
            // report the same window type, because the later one replaces the earlier one.
            base.Init();
            m_iUpdateUILogic = new UpdateUILogic();
            m_iPublicUILogic = new PublicUILogic();
            m_iPublicTopUILogic = new PublicTopUILogic();
            m_iPublicLeftUILogic = new PublicLeftUILogic();
            m_iPlayGameGuideLogic = new PlayGameGuideUILogic();
            m_MainUILogic = new MainUILogic();
            m_KeyBoardLogic = new NumberKeyBoardLogic();
            m_iGongNengYuGaoUILogic = new GongNengYuGaoUILogic();
            m_LianZhanUILogic = new LianZhanUILogic();
            m_MonsterFaceLogic = new MonsterFaceLogic();

            m_SystemErrorTextUILogic = new SystemErrorTextUILogic();
            // The error-text overlay is opened at once rather than on demand, so it is showing
            // from Init onward.
            m_SystemErrorTextUILogic.Open();
            m_HintQueueUILogic = new HintQueueUILogic();
            m_JoystickLogic = new JoystickLogic();

            m_MainHintLogic = new MainHintLogic();
            // Opened right away, like the error-text overlay above.
            m_MainHintLogic.Open();

            m_OtherRoleInfoUILogic = new OtherRoleInfoUILogic();

            // Passing string.Empty still creates a UINameDic entry. This window therefore counts
            // as a named scene UI in IsUISceneUI, just like entries with a localized title.
            Add(new LoginLogic(), string.Empty);
            Add(new SelectServerLogic(), Localization.Get("STR_XUANFU4920"));
            Add(new GongGaoLogic(), string.Empty);
            Add(new PLGongGaoLogic(), Localization.Get("STR_Common_GongGao"));
            // Registered without a name, so it never counts as a scene UI. The
            // m_TaskBoxMiniUILogic field is not filled by this call.
            Add(new TaskBoxMiniUILogic());
            Add(new RoleManagerUILogic());
            Add(new SelectRoleUILogic(), string.Empty);
            Add(new CreateRoleUILogic(), string.Empty);
            Add(new ChangeNameUILogic(), string.Empty);
            Add(new DeleteRoleUIPartLogic(), string.Empty);
            Add(new WaitingQueueUILogic(), Localization.Get("STR_DENGDAIJIEMIAN259"));
            Add(new WorldNavigationUILogic(), Localization.Get("STR_DITU4922"));
            Add(new AreaNavigationUILogic(), Localization.Get("STR_DITU4922"));
            Add(new KuaFuNavigationUILogic(), Localization.Get("STR_DITU4922"));
            Add(new NPCDialogUILogic(), Localization.Get("STR_DUIHUA4923"));
            Add(new RoleUILogic(), Localization.Get("STR_MainUI_JueSe"));
            Add(new GuruTalentUILogic(), Localization.Get("STR_DASHITIANFU252"));
            Add(new FirstGuideUILogic(), string.Empty);
            Add(new VIPTryGetTipsUILogic(), string.Empty);

            Add(new DragonRightLogic(), Localization.Get("STR_JULONG240"));
            // A second MainUILogic object. This one is what UIDic and OpenUI use; m_MainUILogic
            // holds another.
            Add(new MainUILogic(), Localization.Get("STR_ZHUJIEMIAN4924"));
            Add(new TaskUILogic(), Localization.Get("STR_TASKMINI_TASKLABEL"));
            Add(new SkillUILogic(), Localization.Get("STR_MainUI_Skill"));
            Add(new EquipZhanHunUILogic(), Localization.Get("STR_MainUI_Skill"));
            Add(new SkillTipsUILogic());
            Add(new GoodIconTip());
            Add(new ChiBangUILogic(), Localization.Get("STR_Wings"));
            Add(new ZhuLingUILogic(), Localization.Get("STR_Wings"));

            Add(new DailyTaskAlertUILogic());
            Add(new SystemGuaJiUILogic());
            Add(new NewQiangHuaLogic(), Localization.Get("STR_LianLu_QiangHua"));
            Add(new ChuanChenLogic(), Localization.Get("STR_LianLu_QiangHua"));
            Add(new LianLuZhuiJiaLogic(), Localization.Get("STR_LianLu_QiangHua"));

            Add(new JingLianLogic(), Localization.Get("STR_JINGLIAN34"));
            Add(new BaodianUILogic(), Localization.Get("STR_HUOQUTUJING730"));
            Add(new LiBaoDetailUILogic(), Localization.Get("STR_JULONGLIBAO4925"));
            Add(new QinPengUILogic(), Localization.Get("STR_HAOYOU978"));
            Add(new DaTianShiLogic(), Localization.Get("STR_HeCheng"));

            Add(new RankHolyTowerUIlgic(), Localization.Get("STR_MainUI_Rank"));
            Add(new RankFightUILogic(), Localization.Get("STR_MainUI_Rank"));
            Add(new RankArenaUILogic(), Localization.Get("STR_MainUI_Rank"));
            Add(new RankLevelUILogic(), Localization.Get("STR_MainUI_Rank"));
            Add(new RankWingUILogic(), Localization.Get("STR_MainUI_Rank"));
            Add(new RankShiLianUILogic(), Localization.Get("STR_MainUI_Rank"));
            Add(new RankKillUIlgic(), Localization.Get("STR_MainUI_Rank"));
            Add(new RankKuaFuUILogic(), Localization.Get("STR_MainUI_Rank"));
            Add(new RankShenGeUILogic(), Localization.Get("STR_MainUI_Rank"));
            Add(new RankPetUILogic(), Localization.Get("STR_MainUI_Rank"));
            Add(new RankOtherPetUILogic(), Localization.Get("STR_JINGLING154"));
            Add(new RankMountUILogic(), Localization.Get("STR_MainUI_Rank"));
            Add(new RankOtherMountUILogic(), Localization.Get("STR_Mount"));
            Add(new RankHolyShieldUILogic(), Localization.Get("STR_MainUI_Rank"));
            Add(new RankOtherHolyShieldUILogic(), Localization.Get("STR_HOLYSHIELD_NAME"));


            Add(new GameMailUILogic(), Localization.Get("STR_Mail"));
            Add(new DeBuffUILogic(), string.Empty);
            Add(new ShenQiUILogic());
            Add(new MeiLanBookUILogic());
            Add(new ActivityHintUILogic());

            Add(new ChengHaoLogic(), Localization.Get("STR_CHENGHAO1504"));
            Add(new HeChengLogic(), Localization.Get("STR_HeCheng"));
            Add(new HeChengGuoShiLogic(), Localization.Get("STR_HeCheng"));
            Add(new UIEntranceLogic(), string.Empty);
            Add(new TakePhotoUILogic(), string.Empty);
            // Another MonsterFaceLogic object, separate from m_MonsterFaceLogic created earlier in
            // Init.
            Add(new MonsterFaceLogic());

            Add(new ActityBaseUILogic(), Localization.Get("STR_HUODONG21"));
            Add(new ActivityVipUILogic(), Localization.Get("STR_HUODONG21"));
            Add(new KuaFuActivityUILogic(), Localization.Get("STR_SHENYUANHUODONG4926"));
            Add(new EMoFightingInfoLogic());
            Add(new EMoAwardLogic());
            Add(new GoodsAchieveHintLogic());
            Add(new ActivityWorldBossUILogic(), Localization.Get("STR_SHIJIE4927"));
            Add(new JingYingBossUILogic());
            Add(new ActivityBossAltarUILogic(), Localization.Get("STR_HUODONG21"));
            Add(new BossJiTanInfoLogic());
            Add(new DailyTaskFinishUILogic(), string.Empty);
            Add(new AwardGoodsTipsUILogic(), string.Empty);

            Add(new ZhanDouLiUpLogic(), Localization.Get("STR_ZHANDOULITISHENG4928"));
            Add(new BeiBaoLogic(), Localization.Get("STR_MainUI_JueSe"));
            Add(new GFyingImageExUILogic(), string.Empty);
            Add(new NewDragonUILogic(), Localization.Get("STR_JULONGBAOCANG294"));
            Add(new CangKuUILogic(), Localization.Get("STR_MainUI_JueSe"));
            Add(new KuaFuStoreUILogic(), Localization.Get("STR_Backpack_BtnShop"));
            Add(new FashionTuJianUILogic(), Localization.Get("STR_SHIZHUANGTUJIAN260"));

            //交易行
            if (BuyUILogic.isNewJiaoYi)
            {
                // With the new trade mode, all six trade windows get a localized name and count as
                // scene UIs. Otherwise the else branch registers them unnamed, so IsUISceneUI
                // returns false for them and HideAllMainCloseUI skips its work while one of them
                // is current.
                Add(new SellUILogic(), Localization.Get("STR_JIAOYIXING1464"));
                Add(new MyAskToBuyUILogic(), Localization.Get("STR_JIAOYIXING1464"));
                Add(new AskToBuyUILogic(), Localization.Get("STR_JIAOYIXING1464"));
                Add(new SellGoodTipsUILogic(), Localization.Get("STR_JIAOYIXING1464"));
                Add(new BuyUILogic(), Localization.Get("STR_JIAOYIXING1464"));
                Add(new TradeRecordUILogic(), Localization.Get("STR_JIAOYIXING1464"));
            }
            else
            {
                Add(new SellUILogic());
                Add(new MyAskToBuyUILogic());
                Add(new AskToBuyUILogic());
                Add(new SellGoodTipsUILogic());
                Add(new BuyUILogic());
                Add(new TradeRecordUILogic());
            }
            // The auction window is named in both trade modes because it sits outside the branch.
            Add(new FightTeamAuctionLogic(), Localization.Get("STR_JIAOYIXING1464"));            

            Add(new FuBenBaseUILogic(), Localization.Get("STR_FUBEN444"));
            Add(new ActivityWolfSoulUILogic(), Localization.Get("STR_HUODONG21"));
            Add(new ActivityKaLiMaTempleUILogic(), Localization.Get("STR_HUODONG21"));
            Add(new ShiLianZhiDiLogic(), Localization.Get("STR_HUODONG21"));
            Add(new BloodCastleActivityUILogic(), Localization.Get("STR_HUODONG21"));
            Add(new MoNengYaoSaiLogic(), Localization.Get("STR_HUODONG21"));
            Add(new HunDunActivityUILogic(), Localization.Get("STR_HUODONG21"));
            Add(new HuanJinBuDuiActivityUILogic(), Localization.Get("STR_HUODONG21"));
            Add(new ShuiJingHuanJingLogic(), Localization.Get("STR_HUODONG21"));
            Add(new MoNengYaoSaiRankLogic());
            Add(new MoNengYaoSaiInfoLogic());
            Add(new ZhanLiGuWuLogic());
            Add(new VIPFuBenLogic());
            Add(new XingChenHuanJingLogic());
            Add(new ActivityShiLuoZhiTaUILogic(), Localization.Get("STR_HUODONG21"));
            Add(new ShiLuoZhiTaInfoLogic());
            Add(new YongZheTaskLogic());
            Add(new RiChangJingYanTaskLogic());
            Add(new RiChangJinBiTaskLogic());
            Add(new JingJiChangLogic(), Localization.Get("STR_JINGJICHANG1351"));
            Add(new JingJiChangAwardLogic(), string.Empty);
            Add(new JingJiChangReportLogic(), string.Empty);
            Add(new JingJiChangInfoLogic(), string.Empty);
            Add(new XiuXingLogic());
            Add(new ActivityBingHuoUILogic(), Localization.Get("STR_HUODONG21"));
            Add(new ActivityDevilSquareUILogic(), Localization.Get("STR_HUODONG21"));
            Add(new CopyJieSuanUILogic(), Localization.Get("STR_FUBEN444"));
            Add(new TieXueJieSuanUILogic(), Localization.Get("STR_TIEXUEJIESUAN4929"));
            Add(new BingHuoZhanGe());
            Add(new ShuiJingHuanJingTaskLogic(), Localization.Get("STR_SHUIJINGHUANJING78"));
            Add(new BingHuoZhanGeInfoLogic());
            Add(new VIPFuBenTaskLogic());

            Add(new JuQingFuBenUILogic());
            Add(new RelifeLogic(), Localization.Get("STR_SIWANGFUHUO4930"));
            Add(new TongYongTimeStateLogic());
            Add(new JuQingFuBenTaskLogic());

            Add(new NewMountUILogic(), Localization.Get("STR_Mount"));
            Add(new NewMountSkinLogic(), Localization.Get("STR_Mount"));
            Add(new NewMountEquipLogic(), Localization.Get("STR_Mount"));
            Add(new NewMountAwakenUILogic(), Localization.Get("STR_Mount"));
            Add(new JinBiFuBenLogic(), Localization.Get("STR_HUODONG21"));
            Add(new JingYanFuBenLogic(), Localization.Get("STR_HUODONG21"));

            Add(new FightTeamCreateLogic(), Localization.Get("STR_ZHANMENG172"));
            Add(new FightTeamManagerLogic(), Localization.Get("STR_ZHANMENG172"));
            Add(new FightTeamEventLogic(), Localization.Get("STR_ZHANMENG172"));
            Add(new FightTeamFamilyLogic(), Localization.Get("STR_ZHANMENG172"));
            Add(new FightTeamDonateLogic(), Localization.Get("STR_ZHANMENG172"));
            Add(new FightTeamHouseEventLogic(), Localization.Get("STR_ZHANMENG172"));
            Add(new FightTeamSkillUILogic(), Localization.Get("STR_ZHANMENG172"));
            Add(new FightTeamSkillDetailUILogic(), Localization.Get("STR_ZHANMENG172"));
            Add(new FightTeamUnionLogic());
            Add(new FightTeamDailyLogic());
            Add(new FightTeamShopLogic());

            Add(new TuJianUILogic(), string.Empty);
            Add(new MoHunJueXinLogic(), Localization.Get("STR_MOHUNJUEXING7064"));
            Add(new ActivityChiSeYaoSaiUILogic(), Localization.Get("STR_HUODONG21"));
            Add(new ChiSeYaoSaiTaskUILogic());

            Add(new OtherRoleUILogic(), Localization.Get("STR_MainUI_JueSe"));
            Add(new OtherChiBangUILogic());
            Add(new OtherMeiLanBookUILogic());
            Add(new OtherShenQiUILogic());
            Add(new OtherMoHunJueXinLogic());

            //成就
            Add(new NewChengJiuUILogicYouLi(), Localization.Get("STR_MainUI_ChengJiu"));
            Add(new NewChengJiuUILogicQiangzhe(), Localization.Get("STR_MainUI_ChengJiu"));
            Add(new NewChengJiuUILogicXueYu(), Localization.Get("STR_MainUI_ChengJiu"));
            Add(new NewChengJiuUILogicLianLu(), Localization.Get("STR_MainUI_ChengJiu"));
            Add(new NewChengJiuLogicKuaFu(), Localization.Get("STR_MainUI_ChengJiu"));
            Add(new NewChengJiuUILogicShengMing(), Localization.Get("STR_MainUI_ChengJiu"));
            //成就 end

            Add(new FriendsUI_FriendsLogic(), Localization.Get("STR_HAOYOU978"));
            Add(new FriendsUI_EnemyLogic(), Localization.Get("STR_HAOYOU978"));
            Add(new FriendsUI_ShieldLogic(), Localization.Get("STR_HAOYOU978"));
            Add(new FriendsUI_RecallLogic(), Localization.Get("STR_HAOYOU978"));
            Add(new FriendsUI_SearchLogic(), Localization.Get("STR_HAOYOU978"));
            Add(new FriendsUI_SearchResultLogic(), Localization.Get("STR_HAOYOU978"));
            Add(new FriendsUI_RequesetListLogic(), Localization.Get("STR_HAOYOU978"));

            Add(new ChatUILogic(), Localization.Get("STR_LIAOTIAN783"));
            Add(new ZhanYinUILogic());
            Add(new P2PTradeUILogic(), Localization.Get("STR_JIAOYI545"));
            Add(new NvShenUILogic(), string.Empty);
            Add(new NewChengJiuTipMgrLogic(), string.Empty);

            Add(new PromoteUIlogic(), Localization.Get("STR_Lift"));
            Add(new ElementHeartLvUpLogic(), Localization.Get("STR_YUANSUZHIXINSHENGJI261"));


            Add(new GeRenBossUILogic());
            Add(new SpendTipsUILogic());

            Add(new MoBaiLuoLanChengZhuLogic(), Localization.Get("STR_LUOLANCHENGZHU218"));
            Add(new MoBaiPKZhiWangLogic(), Localization.Get("STR_ZUIQIANGZHANLI262"));
            Add(new MoBaiYuReLogic(), Localization.Get("STR_MOJIANZHIFENG258"));
            Add(new MoBaingLogic());
            
            Add(new ZhuanZhiUILogic());
            Add(new ZhuanZhi_FuWenUILogic());
            //声望
            Add(new ShengWangUILogic(), Localization.Get("STR_SHENGHUI4931"));
            //神秘商店
            Add(new SecretStoreUILogic(), Localization.Get("STR_SHENMISHANGREN1453"));
            Add(new NewSecretStoreUILogic(), Localization.Get("STR_XINSHENMISHANGREN253"));
            Add(new PetFightUILogic(), Localization.Get("STR_JINGLING154"));
            Add(new PetZuHeUI(), Localization.Get("STR_JINGLING154"));
            Add(new PetTuJianUI(), Localization.Get("STR_JINGLING154"));
            Add(new PetDetailUILogic(), Localization.Get("STR_JINGLING154"));
            Add(new PetHeChengSuccessUI(), Localization.Get("STR_JINGLING154"));
            Add(new PetRecoverUI(), Localization.Get("STR_JINGLING154"));

            // Separate OtherRoleInfoUILogic object from the m_OtherRoleInfoUILogic field set
            // earlier in Init.
            Add(new OtherRoleInfoUILogic());

            Add(new WangGuanUILogic());
            Add(new ReconnectionUI(), Localization.Get("STR_ZHONGXINLIANJIE4932"));

            Add(new TestCodeUILogic());

            //关卡
            Add(new ChapterFinishUILogic(), Localization.Get("STR_ZHANGJIEWANCHENG4933"));
            Add(new LevelPTLogic());

            Add(new WangZheXiaGuInfo());

            Add(new BossTexieUILogic(), string.Empty);
            Add(new BossSayUILogic());

            Add(new GodLikeUILogic(), Localization.Get("STR_ZHANCHANGGUANGBO4934"));
            Add(new EquipFuMoLogic());

            Add(new XuanShangTaskUILogic());
            Add(new QiYuFuBenLogic());
            Add(new BaoZangLogic(), Localization.Get("STR_BAOCANG1455"));
            Add(new BaoZangJiFenLogic(), Localization.Get("STR_BAOCANG1455"));

            Add(new ZhongShenCangKuLogic(), Localization.Get("STR_BIANQIANG1446"));
            Add(new OccupationChangeBoxUILogic(), Localization.Get("STR_ZHUANZHICANGKU69"));
            Add(new GradeUpSuccessLogic());

            Add(new JoiningUILogic());
            Add(new ZuDuiBossInfoUILogic());
            Add(new NewMeiRiHuoYueLogic(), Localization.Get("STR_HUODONG21"));

            Add(new RiChangFuBenTipLogic());
            Add(new QiYuFuBenTaskUILogic());
            Add(new HunQiLogic(), Localization.Get("STR_HUNQI4935"));
            Add(new NewBackpackUILogic(), Localization.Get("STR_BEIBAO849"));
            Add(new SystemSettingUILogic(), Localization.Get("STR_MainUI_Setting"));
            Add(new LoadingMapUILogic(), Localization.Get("STR_JIAZAIDITU263"));
            Add(new ZhiXianTaskUILogic(), Localization.Get("STR_TASKMINI_TASKLABEL"));

            //勇者试炼
            Add(new ActivityWarriorTestUILogic(), Localization.Get("STR_HUODONG21"));
            Add(new YongZheShiLianInfoLogic());
            Add(new ResultUILogic());
            //遗忘之地
            Add(new TieXueLuJingUILogic(), Localization.Get("STR_HUODONG21"));
            Add(new TieXueLuJingInfoLogic());
            //魔龙祭坛
            Add(new DragonBattleUILogic(), Localization.Get("STR_HUODONG21"));
            Add(new DragonBattleInfoLogic());

            Add(new EffectTipsLogic(), string.Empty);
            Add(new HeChengBaoShiLogic(), Localization.Get("STR_HeCheng"));
            Add(new HeChengJingZhuoLogic(), Localization.Get("STR_HeCheng"));
            Add(new HeChengEquipLogic(), Localization.Get("STR_HeCheng"));
            Add(new GameStoreBaseUILogic(), Localization.Get("STR_SHANGCHENG678"));
            //直购商店            
            Add(new ZhiGouStroeUILogic(), Localization.Get("STR_ZHIGOUSHANGCHENG53"));
            Add(new BaoShiEquipUILogic(), Localization.Get("STR_LianLu_QiangHua"));
            //荣耀战场信息Ui
            Add(new EMoGuangChangInfoLogic());
            //组队副本
            Add(new TeamTargetListUILogic(), Localization.Get("STR_ZUDUI1011"));
            Add(new TeamInviteListUILogic(), Localization.Get("STR_ZUDUI1011"));
            Add(new TeamApplyListUILogic(), Localization.Get("STR_ZUDUI1011"));
            Add(new TeamAskListUILogic(), Localization.Get("STR_ZUDUI1011"));
            Add(new TeamModifyUILogic(), Localization.Get("STR_ZUDUI1011"));
            Add(new TeamReadyUILogic(), Localization.Get("STR_ZUDUI1011"));
            Add(new TeamShowUILogic(), Localization.Get("STR_ZUDUI1011"));

            Add(new PetCommonUI(), Localization.Get("STR_JINGLING154"));
            Add(new PetSkillEffectTipsLogic(), Localization.Get("STR_JINGLING154"));
            Add(new PetBuZhenUI(), Localization.Get("STR_JINGLING154"));

            //福利
            Add(new FuLiPartLogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiTotalLoginLogic(), Localization.Get("STR_LEIJIDENGLU4938"));
            Add(new FuLiPartEveryDayLogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiPartOnlineLogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiPartLevelLogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiPartZhanLiLogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiPartHappyDayLogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiPartTravelLogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiPartJiHuoMaLogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiPartZiYuanZhaoHuiLogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiPartReturnGameLogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiPartZhiGouLogic(), Localization.Get("STR_FULI1456"));
            Add(new PLReturnGameLogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiPartYueKaLogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiGiftChongZhiLogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiGiftXiaoFeiLogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiGiftTeHuiLogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiGiftTouZiLogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiGiftShouChongLogic(), Localization.Get("STR_FULI1456"));

            Add(new FuLiPartCharmUILogic(), Localization.Get("STR_FULI1456"));
            Add(new FuLiPartFlowerUILogic(), Localization.Get("STR_FULI1456"));

            Add(new FuLiPartChargeRankUILogic(), Localization.Get("STR_FULI1456"));

            Add(new GuaiWuGongChengActivityUILogic(), Localization.Get("STR_FULI1456"));
            Add(new HunQiJiangLinActivityUILogic(), Localization.Get("STR_FULI1456"));
            Add(new HunQiJiangLinActivityNewUILogic(), Localization.Get("STR_FULI1456"));
            Add(new AdvanceGiftActivityUILogic(), Localization.Get("STR_QIJIHAOLI56"));

            Add(new MoJianShiGuiLai(), Localization.Get("STR_QIJIHAOLI56"));
            Add(new XinFuKuangHuanLogic(), Localization.Get("STR_XINFUKUANGHUAN1462"));
            Add(new AlchemyUILogic(), Localization.Get("STR_LIANJIN1503"));
            Add(new FriendsUI_RecommendLogic(), Localization.Get("STR_HAOYOU978"));
            Add(new TouXianUILogic(), Localization.Get("STR_ZHUANZHI1018"));
            Add(new TouXianPreviewUILogic(), Localization.Get("STR_ZHUANZHI1018"));

            /*脱穿流失提示界面*/
            Add(new PutonSaleTipsUILogic(), Localization.Get("STR_WUPINSHANGJIA4939"));
            Add(new WuZiCaiJiTaskUILogic(), Localization.Get("STR_WUZICAIJI1592"));
            //VIP
            Add(new VipUILogic(), Localization.Get("STR_CHONGZHI463"));
            //充值
            Add(new ChongZhiUILogic(), Localization.Get("STR_CHONGZHI463"));
            //活动
            Add(new KuaFuMainUILogic(), Localization.Get("STR_KAIFUHUODONG1460"));

            Add(new KaiFuHuoDongMainUI(), Localization.Get("STR_KAIFUHUODONG1460"));
            Add(new KaiFuHuoDongMeiRi(), Localization.Get("STR_KAIFUHUODONG1460"));
            Add(new KaiFuHuoDongChongJi(), Localization.Get("STR_KAIFUHUODONG1460"));
            Add(new KaiFuHuoDongBOSS(), Localization.Get("STR_KAIFUHUODONG1460"));
            Add(new KaiFuHuoDongJingBao(), Localization.Get("STR_KAIFUHUODONG1460"));
            Add(new KaiFuHuoDongZhanLi(), Localization.Get("STR_KAIFUHUODONG1460"));

            Add(new XinChunActivityLogic(), Localization.Get("STR_QIJIHAOLI56"));
            Add(new XinChunChongZhiWang(), Localization.Get("STR_CHONGZHIZHIWANG2347"));
            Add(new XingChunUILogic(), Localization.Get("STR_LEIJIDENGLU498"));
            Add(new XinChunXFGiftLogic(), Localization.Get("STR_CHONGZHIFANLI241"));

            //获取模型
            Add(new GetModelUILogic(), Localization.Get("STR_DEDAOMOXINGZUOQI4940"));
            //灵魂传导
            Add(new ChuanGongTipUILogic(), Localization.Get("STR_LINGHUNCHUANDAO790"));
            //战盟分享任务
            Add(new ZhanMengFenXiangTaskUILogic(), Localization.Get("STR_ZHANMENGRENWUFENXIANG4941"));
            //战盟
            Add(new FightTeamHuZhuLogic(), Localization.Get("STR_ZHANMENG172"));
            Add(new FightTeamJinRiYunShiLogic(), Localization.Get("STR_ZHANMENG172"));
            Add(new FightTeamFireAndAnswer(), Localization.Get("STR_ZHANMENGKAOHUO4942"));
            Add(new FightTeamAnswer(), Localization.Get("STR_ZHANMENGDATI4943"));
            Add(new ActivityFightTeamAnswerUILogic(), Localization.Get("STR_ZHANMENGHUODONGDATI4944"));
            Add(new ActivityFightTeamFireUILogic(), Localization.Get("STR_ZHANMENGHUODONGKAOHUO4945"));
            //扫荡结算
            Add(new SweepResultUILogic(), Localization.Get("STR_WANMOTASAODANG4946"));
            Add(new SweepFubenUILogic(), Localization.Get("STR_FUBENSAODANG4947"));
            //社交
            Add(new SharePanelUILogic(), Localization.Get("STR_MainUI_Share"));
            Add(new SheJiaoTeQuanUILogic(), Localization.Get("STR_SHEJIAOTEQUAN4948"));
            //名望奖励奖励条
            Add(new MingXiangAwardBarUILogic(), Localization.Get("STR_MINGXIANG4949"));
            //离线收益
            Add(new LiXianShouYiUILogic(), Localization.Get("STR_LIXIANSHOUYI264"));
            //铭刻屏显
            Add(new SpeakeringObjUILogic(), Localization.Get("STR_YINLIANGXIANSHI4951"));
            //活动 排行榜
            Add(new RankShengWangUILogic(), Localization.Get("STR_MainUI_Rank"));

            //组队副本相关
            Add(new ZuduiFubenDamageBox(), "DamageBox");
            //云诗分享
            Add(new YunShiFenXiangLogic(), Localization.Get("STR_YUNSHIFENXIANG4583"));
            //挂机升点
            Add(new GuaJiShengDianLogic(), Localization.Get("STR_GUAJISHENGDIAN4952"));
            //防沉迷提示
            Add(new FangChenMiMsgLogic(), Localization.Get("STR_FANGCHENMI4953"));

            //跨服战
            Add(new KuaFuZhanPaiHangBaseLogic(), Localization.Get("STR_KUAFUZHANPAIXING4954"));
            Add(new KuaFuZhanReportLogic(), Localization.Get("STR_KUAFUZHANZHANBAO4955"));
            //猎魔行动
            Add(new ActivityLieMoHunterUILogic(), Localization.Get("STR_LIEMOXINGDONG4956"));

            //战盟竞技场相关
            Add(new FightTeamArenaUILogic(), Localization.Get("STR_ZHANMENGJINGJICHANG342"));
            Add(new MatchFightUILogic(), Localization.Get("STR_PIPEI669"));
            Add(new FightTeamArenaInfoLogic(), Localization.Get("STR_ZHANMENGJINGJICHANGZHU4957"));
            Add(new FightTeamArenaResultLogic(), Localization.Get("STR_ZHANMENGJINGJICHANGJIE4958"));
            Add(new FightTeamPKInfoLogic(), Localization.Get("STR_ZHANMENGZHANCHANGZHUJIE4959"));
            Add(new FightTeamPKResultLogic(), Localization.Get("STR_ZHANMENGZHANCHANGJIESUAN4960"));
            Add(new FightTeamRealPKInfoLogic(), Localization.Get("STR_ZHANMENGZHANCHANGSHISHI4961"));
            Add(new FightTeamAuctionRecodLogic(), Localization.Get("STR_ZHANMENGPAIMAI4962"));

            //ShareBoxUILogic
            Add(new ShareBoxUILogic(), Localization.Get("STR_DAOJUFUDAI4963"));
            
            //罗兰城主
            Add(new CastleWarUILogic(),Localization.Get("STR_LUOLANCHENGZHAN183"));
            Add(new CastleWarApplyUILogic(), Localization.Get("STR_LUOLANCHENGZHAN183"));
            Add(new CastleWarEatUILogic(), Localization.Get("STR_LUOLANCHENGZHAN183"));
            Add(new CastleWarInfoUILogic(), Localization.Get("STR_LUOLANCHENGZHAN183"));
            Add(new CastleWarTipUILogic(), Localization.Get("STR_LUOLANCHENGZHAN183"));

            /*战盟列表*/
            Add(new FightTeamListUILogic(), Localization.Get("STR_ZHANMENGLIEBIAO777"));

            /*战盟战场场景*/
            Add(new ActivityFightTeamFightUILogic(), Localization.Get("STR_ZHANMENGZHANCHANG373"));


            /*礼包预览*/
            Add(new BoxAwardUILogic(), Localization.Get("STR_LIBAOYULAN468"));
            Add(new ZhiGouBoxAwardUILogic(), Localization.Get("STR_LIBAOYULAN468"));
            //恶魔试炼
            Add(new FuBenShiLuoZhiTaUILogic(), Localization.Get("STR_WANMOTA443"));
            //日常副本
            Add(new RiChangFuBenBaseUILogic(), Localization.Get("STR_RICHANG4964"));
            //切磋
            Add(new QieCuoLogic(), Localization.Get("STR_QIECUO868"));
            //天使试炼
            Add(new AngelPalaceUILogic(), Localization.Get("STR_TIANSHISHILIAN4965"));
            Add(new AngelPalaceRankUILogic(), Localization.Get("STR_TIANSHISHILIANPAIXING4966"));
            Add(new AngelPalaceJieSuanUILogic(), Localization.Get("STR_TIANSHISHILIANJIESUAN4967"));
            Add(new AngelPalaceInfoUILogic(), Localization.Get("STR_TIANSHISHILIANZHANDOU4968"));
            //试炼之塔
            Add(new ActivityLostTowerUILogic(), Localization.Get("STR_SHILUOZHITA4969"));
            Add(new LostTowerInfoUILogic(), Localization.Get("STR_SHILUOZHITAZUOCE265"));
            Add(new LostTowerResultUILogic(), Localization.Get("STR_SHILUOZHITAJIESUAN4971"));

            //宝柱抽奖
            Add(new BaoZhuLotteryLogic(), Localization.Get("STR_BAOZHUCHOUJIANG4972"));
            Add(new MingWenLogic(), Localization.Get("STR_MINGWEN728"));
            //摆摊系统
            Add(new MaiWangUILogic(), Localization.Get("STR_MAIWANG1144"));
            Add(new MaiWangJoinUILogic(), Localization.Get("STR_MAIWANGBAOMING703"));

            //好评界面
            Add(new LeadToScoreUILogic(), Localization.Get("STR_HAOPINGYINDAO4973"));
            //找点主播
            Add(new AnchorListUILogic(), Localization.Get("STR_ZHUBOLIEBIAO697"));
            
            //密室之城
            Add(new ActivityLostCityUILogic(), Localization.Get("STR_MISHIZHICHENG4974"));
            Add(new LostCityInfoUILogic(), Localization.Get("STR_MISHIZHICHENGXINXI4975"));

            //新运营活动H5
            Add(new YunYingActivityH5UILogic(), Localization.Get("STR_JINGCAIHUODONG1041"));

            //通用领取界面
            Add(new AwardPanelUILogic(), Localization.Get("STR_TONGYONGLINGQUHUODONG266"));

            //元素之心
            Add(new HeartOfElementsUILogic(), Localization.Get("STR_JINGLING154"));

            //举报
            Add(new TipOffUILogic(), Localization.Get("STR_JUBAOWANJIA1176"));

            //免费流量
            Add(new FreeFlowUILogic(), Localization.Get("STR_MIANFEILIULIANG4977"));

            //福利预热界面
            Add(new FuLiYuReUILogic(), Localization.Get("STR_YURE259"));

            Add(new BangGongFuLiUILogic(), Localization.Get("STR_BANGGONGFANFANFAN267"));
            Add(new ShengDaoZhiGuangUILogic(), Localization.Get("STR_SHENGDAOZHIGUANG254"));

            //屏显敏感操作
            Add(new SensitiveOperationUILogic(), Localization.Get("STR_MINGANCAOZUODUANXIN4978"));

            //红包
            Add(new RedBagUILogic(), Localization.Get("STR_HONGBAO1139"));
            Add(new RedBagItemUILogic(), Localization.Get("STR_HONGBAO1139"));
            Add(new RedBagSendUILogic(), Localization.Get("STR_HONGBAO1139"));
            Add(new RedBagRecordUILogic(), Localization.Get("STR_HONGBAO1139"));

            Add(new XinChunLeiJiChongZhiLogic(), Localization.Get("STR_LEIJICHONGZHI465"));

            //推送设置
            Add(new PushSettingUILogic(), Localization.Get("STR_TUISONG63"));

            //寻味神圆
            Add(new ActivityTeamAltarUILogic(), Localization.Get("STR_XUNWEISHENYUAN268"));
            //外观
            Add(new FashionClothUILogic(), Localization.Get("STR_WAIGUAN1"));
            Add(new FashionWeaponUILogic(), Localization.Get("STR_WAIGUAN1"));
            Add(new FashionWingUILogic(), Localization.Get("STR_WAIGUAN1"));
            Add(new FashionHunQiUILogic(), Localization.Get("STR_WAIGUAN1"));
            Add(new WaiGuanQiangHuaUILogic(), Localization.Get("STR_WAIGUAN1"));
            Add(new WaiGuanHuiShouUILogic(), Localization.Get("STR_WAIGUAN1"));

            //组队副本基类
            Add(new TeamFuBenBaseUILogic(), Localization.Get("STR_ZUDUIFUBEN271"));

            //欢迎圆助力
            Add(new ActivityHYSYUILogic(), Localization.Get("STR_HUANYINGSIYUANHUODONG255"));
            Add(new HuanYingSiYuanHelpUI(), Localization.Get("STR_HUANYINGSIYUANHUODONG255"));
            Add(new HuanYingSiYuanInfoLogic());

            Add(new BoomUILogic(), Localization.Get("STR_FANRONGDU256"));
			Add(new GemStoneEffectTipsLogic(), Localization.Get("STR_BAOSHIJIACHENG257"));

            //神殿宝藏
            Add(new ThearchyUILogic(), Localization.Get("STR_ZHONGSHENBAOCANG35"));
            //神殿
            Add(new ShenDianUILogic(), Localization.Get("STR_ZHONGSHENBAOCANG35"));

            //圣天塔
            Add(new ShengTianTaUILogic(), Localization.Get("STR_SHENGTIANTA258"));
            Add(new ShengTianTaInfoUILogic(), Localization.Get("STR_SHENGTIANTAXINXI259"));

            //圣盾界面
            Add(new HolyShieldUILogic(), Localization.Get("STR_HOLYSHIELD_NAME"));

            //饰品相关
            Add(new ShiPinZhuangPeiUILogic(), Localization.Get("STR_SHIPINZHUANGPEI260"));
            Add(new ShiPinHuiShouUILogic(), Localization.Get("STR_SHIPINHUISHOU261"));
            Add(new ShiPinZuHeUILogic(), Localization.Get("STR_SHIPINZUHE262"));
            Add(new ShiPinTuJianUILogic(), Localization.Get("STR_SHIPINTUJIAN263"));
            Add(new ShiPinListUILogic(), Localization.Get("STR_SHIPINBEIBAO264"));

            //赠送献花
            Add(new FlowerUILogic(), Localization.Get("STR_ZENGSONGXIANHUA46"));
            //声誉榜相关
            Add(new RankFlowerSSJRUILogic(), Localization.Get("STR_SHENGSHIJIAREN265"));
            Add(new RankFlowerSSYJUILogic(), Localization.Get("STR_SHENGSHIYINGJIE266"));
            //赠送献花特效
            Add(new FlowerEffectUILogic(), Localization.Get("STR_ZENGSONGXIANHUATEXIAO267"));

            Add(new JuBaoUILogic(), Localization.Get("STR_WOYAOJUBAO100"));

            //新服转动
            Add(new BinFenActivityLogic(), Localization.Get("STR_BINFENHUODONG57"));
            Add(new BinFenActiveAwardLogic(), Localization.Get("STR_JIHUOJIANGLI268"));
            Add(new BinFenActiveShopLogic(), Localization.Get("STR_JIHUOSHANGCHENG269"));
            Add(new BinFenBossTeQuanLogic(), Localization.Get("STR_TEQUAN270"));
            Add(new BinFenHuiKuiLogic(), Localization.Get("STR_BINFENHUIKUI271"));
            Add(new BinFenGetGiftLogic(), Localization.Get("STR_LINGQUJIANGLI2395"));

            //爬塔新增                       
            Add(new BaBieTaUILogic(), Localization.Get("STR_BABIETA286"));
            Add(new BaBieTaRankUILogic(), Localization.Get("STR_BABIETAPAIXINGBANG287"));
            Add(new BaBieTaAwardUILogic(), Localization.Get("STR_BABIETAJIANGLI288"));
            Add(new BaBieTaInfoUILogic(), Localization.Get("STR_BABIETAXINXILAN289"));

            Add(new ShenYuanZhengBaMainUILogic(), Localization.Get("STR_SHENYUANZHENGBA290"));
            Add(new ShenYuanZhengBaRequestFightUILogic(), Localization.Get("STR_TIAOZHAN74"));
            Add(new ShenYuanZhengBaAwardUILogic(), Localization.Get("STR_ZHENGBAZHUANSHUJIANGLI291"));
            Add(new ShenYuanZhengBaResultLogic(), Localization.Get("STR_ZHENGBAJIESUAN292"));
            Add(new ShenYuanZhengBaInfoLogic(), Localization.Get("STR_ZHENGBAXINXILAN293"));

            //新服活动
            Add(new HeFuHuoDongStoreUILogic(), Localization.Get("STR_HEFUHUODONG235"));
            Add(new HeFuHuoDongDengLuLiBaoUILogic(), Localization.Get("STR_HEFUHUODONG235"));
            Add(new HeFuHuoDongLuoLanZhengBaUILogic(), Localization.Get("STR_HEFUHUODONG235"));
            Add(new HeFuHuoDongMainUILogic(), Localization.Get("STR_HEFUHUODONG235"));
            Add(new HeFuHuoDongMengGongUILogic(), Localization.Get("STR_HEFUHUODONG235"));
            Add(new HeFuHuoDongBossUILogic(), Localization.Get("STR_HEFUHUODONG235"));
            Add(new HeFuRecordUpLoginUILogic(), Localization.Get("STR_HEFUHUODONG235"));
            Add(new HeFuRecordUpChargeUILogic(), Localization.Get("STR_HEFUHUODONG235"));
            Add(new HeFuRecordUpCostUILogic(), Localization.Get("STR_HEFUHUODONG235"));
            Add(new HeFuHuoDongBusinessmanUILogic(), Localization.Get("STR_HEFUHUODONG235"));
            Add(new HeFuHuoDongBusinessStoreUILogic(), Localization.Get("STR_HEFUSHANGREN260"));
            //天使转换
            Add(new OccupationChangeUILogic(), Localization.Get("STR_ZHUANZHITIANSHI261"));
            //统一注册常驻UI
            RegisterAllResidentUI();
            Add(new LingYuUILogic(), Localization.Get("STR_Wings"));

            //概率预览
            Add(new ProbabilityUILogic(), Localization.Get("STR_GAILVYULAN38"));

            //外观附灵
            Add(new FashionFuLingUILogic(), Localization.Get("STR_WAIGUANFULING294"));

            //符文合成
            Add(new HeChengEpigraphLogic(), Localization.Get("STR_HeCheng"));

            //神圣摸盒
            Add(new ShenShengMoHe(), Localization.Get("STR_SHENSHENGMOHE3"));

            //大天使之剑宝箱
            Add(new ArchangelBoxUILogic(), Localization.Get("STR_DATIANSHIBAOXIANG5"));

            //乙太提炼
            Add(new EquipRefineUILogic(), Localization.Get("STR_TILIAN52"));
            //装备觉醒
            Add(new EquipAwakenUILogic(), Localization.Get("STR_ShenGeJueXing_JueXing"));
            //------通用msgbox相关UI------
            Add(new NormalMsgBoxUILogic(), Localization.Get("STR_NOTICE"));

            //--神格相关UI--
            Add(new GodHeadUILogic(), Localization.Get("STR_SHENGE236"));
            Add(new ShenGeJueXingUILogic(), Localization.Get("STR_SHENGE236"));
            Add(new ShenGeJueXingHelpUI(), Localization.Get("STR_SHENGE236"));
            Add(new ShenGeJueXingSkillTipUI(), Localization.Get("STR_SHENGE236"));
            Add(new ShenGeJueXingTuPoSuccess(), Localization.Get("STR_SHENGE236"));

            //------战意相关------
            Add(new GodHeadLianLingUILogic(), Localization.Get("STR_JITAN295"));
            //------婚姻系统相关------
            Add(new YuanFenUILogic(), Localization.Get("STR_YUANFEN296"));
            Add(new RequestMarryUILogic(), Localization.Get("STR_QIUHUN297"));
            Add(new SearchSingleRoleListUILogic(), Localization.Get("STR_SOUSUOWANJIA298"));
            Add(new GetRequestMarryListUILogic(), Localization.Get("STR_HUOQUQIUHUNLIEBIAO299"));
            Add(new DiveceMarryUILogic(), Localization.Get("STR_LIHUNSHENQING300"));  
            //主神生炼
            Add(new ActivityZhuShenShengLianUILogic(), Localization.Get("STR_ZHUSHENSHENGLIAN301"));
            Add(new ActivityZhuShenShengLianInfoUILogic(), Localization.Get("STR_ZHUSHENSHENGLIAN301"));   
            //------结婚祝福
            Add(new HunJieYangChengUILogic(), Localization.Get("STR_YUANFEN296"));
            Add(new WeddingPartyUILogic(), string.Empty);
            Add(new WeddingPartyListUILogic(), string.Empty);
            Add(new WeddingPartyEnterUILogic(), string.Empty);

            Add(new DailyChargeUILogic(), string.Empty);

            Add(new XinZuoShouHuUILogic(), Localization.Get("STR_XINGZUOSHOUHU172"));
            Add(new CommandSignUILogic(), Localization.Get("STR_SHANGJIAOLINGPAI92"));

            //--跨服罗兰城主
            Add(new KuaFuCastleWarUILogic(), Localization.Get("STR_SHENYUANLUOLANCHENGZHAN21"));
            Add(new KuaFuCastleWarEatUILogic(), Localization.Get("STR_SHENYUANLUOLANCHENGZHAN21"));
            //星神
            Add(new MingXingShenGongUILogic(), Localization.Get("STR_MINGXINGSHENGONG262"));
            Add(new XingHenZhaoHuanUILogic(), Localization.Get("STR_XINGHENZHAOHUAN110"));
            Add(new XingHenFenJieUILogic(), Localization.Get("STR_XINGHENFENJIE263"));
            Add(new XingHenYunShiUILogic(), Localization.Get("STR_XINGHENYUNSHI264"));
            Add(new XingHenXiLianUILogic(), Localization.Get("STR_XINGHENXILIAN113"));
            Add(new XingHenUpLevelUILogic(), Localization.Get("STR_XINGHENSHENGJI105"));            

            //台湾跑马灯
            Add(new TWGongGaoUI_Logic(), Localization.Get("STR_Common_GongGao"));

            //每日充值返利
            Add(new DailyChargeRebateUILogic(), string.Empty);

            //星源塔
            Add(new XingYuanTaUILogic(), Localization.Get("STR_XINGYUANTA265"));
            Add(new XingYuanTaInfoUILogic(), Localization.Get("STR_XINGYUANTAXINXI266"));

            //跨服竞技场
            Add(new KuaFuJingJiChangLogic(), Localization.Get("STR_SHENYUANJINGJICHANG267"));
            Add(new KuaFuJingJiChangAwardLogic(), Localization.Get("STR_KUAFUJINGJICHANGLING268"));
            Add(new KuaFuJingJiChangReportLogic(), Localization.Get("STR_KUAFUJINGJICHANGZHAN269"));
            Add(new RankKuaFuJingJiChangUILogic(), Localization.Get("STR_MainUI_Rank"));
            Add(new MoBaiKuaFuJingJingChangLogic(), Localization.Get("STR_SHENYUANJINGJICHANG267"));
            Add(new MoBaiKuaFuLuoLanChengZhuLogic(), Localization.Get("STR_SHENYUANLUOLANCHENGZHU25"));

            //元素相关
            Add(new YSDivinationUILogic(), Localization.Get("STR_SHENYU168"));
            Add(new YSGuardUILogic(), Localization.Get("STR_YUANSUSHOUHU270"));
            Add(new YSRecoveryUILogic(), Localization.Get("STR_YUANSUHUISHOU271"));
            Add(new YSCombineUILogic(), Localization.Get("STR_YUANSUZUHE272"));
            Add(new YSDivinationBoxUILogic(), Localization.Get("STR_SHENYUCANGKU273"));
            Add(new YSGuardBoxUILogic(), Localization.Get("STR_YUANSUBEIBAO274"));
            Add(new YSSpiritUILogic(), Localization.Get("STR_YUANSUZHILING275"));
            Add(new YSSpiritUpGradeUILogic(), Localization.Get("STR_YUANSUZHILING275"));
            Add(new YSGuardLvUpUILogic(), Localization.Get("STR_YUANSUSHENGJI276"));
            Add(new ElementPracticeUILogic(), Localization.Get("STR_YUANSUSHILIAN36"));
            Add(new ElementPracticeTaskUILogic(), Localization.Get("STR_YUANSUSHILIAN277"));

            //特权商店
            Add(new PrivilegeMallUILogic(), Localization.Get("STR_JUESHISHANGCHENG78"));

            //伴侣技能
            Add(new YuanFenJiNengUILogic(), Localization.Get("STR_FUQIJINENG278"));

            //贵族结胡桃
            Add(new CoupleCultivateFlower(), Localization.Get("STR_PEIYUHUAHUI279"));
            Add(new CoupleCultivateFubenUILogic(), Localization.Get("STR_PEIYUHUAHUIFUBEN280"));
            Add(new ChooseSeedUILogic(), Localization.Get("STR_XUANZEZHONGZI33"));

            //回归转蜀
            Add(new HuiGuiZhuanShuActivityMainUILogic(), Localization.Get("STR_ZHUANSHUHUODONG169"));
            Add(new HuiGuiZhuanShuActivityLoginUILogic(), Localization.Get("STR_HUIGUIZHUANSHUDENGLU281"));
            Add(new HuiGuiZhuanShuActivityLeiJiLoginUILogic(), Localization.Get("STR_HUIGUIZHUANSHULEIJI282"));
            Add(new HuiGuiZhuanShuRecommendLogic(), Localization.Get("STR_HUIGUIZHUANSHUTUIJIAN283"));

            Add(new ExperienceRainUILogic(), Localization.Get("STR_JINGYANYU284"));
            Add(new BlessingUILogic(), Localization.Get("STR_MOJIANZHUFU285"));

            // 回归玩家
            Add(new CallBackActivityLogic(), Localization.Get("STR_YONGZHEGUILAI286"));
            Add(new CallBackNewPlayerUILogic(), Localization.Get("STR_YONGZHEJIJIE287"));
            Add(new CallBackOldPlayerUILogic(), Localization.Get("STR_YONGZHEJIJIE287"));
            Add(new CallBackGuideUILogic(), Localization.Get("STR_ZHAOHUIYINDAO288"));
            Add(new CallBackShopUILogic(), Localization.Get("STR_ZHAOHUISHANGCHENG289"));
        }

        /// <summary>
        /// 注册所有的常驻UI
        /// </summary>
        private void RegisterAllResidentUI()
        {
            // The early return makes repeated calls keep the existing list and its entries.
            // Release sets the list back to null, so the next Init starts with an empty list.
            if (ListResidentUI != null)
            {
                return;
            }

            ListResidentUI = new List<int>();
        }
        /// <summary>
        /// 将窗口加入常驻window的链表中
        /// </summary>
        private void registerResidentUI(E_UIWindows_Type windowsType)
        {
            // Silently ignored before RegisterAllResidentUI has created the list. Duplicates are
            // skipped, so each type appears at most once.
            if ((ListResidentUI == null) || (ListResidentUI.Contains((int)windowsType) == true))
            {
                return;
            }
            ListResidentUI.Add((int)windowsType);
        }

        /// <summary>
        /// 注册游戏事件函数
        /// </summary>
        protected override void RegisterGameEventCommand()
        {
            // These overrides only forward to the base class and add no handlers specific to this
            // UI frame.
            base.RegisterGameEventCommand();
        }
        /// <summary>
        /// 接收游戏事件
        /// </summary>
        protected override void AddListenerToGameEventComMangerPtr()
        {
            base.AddListenerToGameEventComMangerPtr();
        }

        /// <summary>
        /// 移除进入场景事件处理
        /// </summary>
        protected override void RemoveListenerGameEventToComMangerPtr()
        {
            base.RemoveListenerGameEventToComMangerPtr();
        }
        /// <summary>
        /// 注册网络通信处理函数
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            base.RegisterSocketEvent();
        }
        /// <summary>
        /// 每帧模拟
        /// </summary>
        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public override void Release()
        {
            // The base release runs before the windows are closed.
            base.Release();
            //close all ui.
            SelroRel[] registeredWindows = new SelroRel[UIDic.Count];
            // The loop works on an array copy of the values, so it never enumerates the dictionary
            // while windows close. Open windows are closed; closed ones are left alone.
            UIDic.Values.CopyTo(registeredWindows, 0);
            for (int i = 0; i < registeredWindows.Length; i++)
            {
                if (registeredWindows[i] == null)
                {
                    continue;
                }
                if (registeredWindows[i].isOpen() == true)
                {
                    registeredWindows[i].Close();
                }
                registeredWindows[i] = null;
            }
            // The singleton is cleared, the static depth table is emptied and the resident list is
            // dropped. After this, GetInstance builds a new frame with none of the old state.
            curOpenWindowType = 0;
            UIDic.Clear();

            if (m_instance != null)
            {
                m_instance = null;
            }
            if (m_StackOpenedUI != null)
            {
                m_StackOpenedUI.Clear();
            }
            
            // lvDepth is static, so it must be cleared explicitly; otherwise depths from the
            // released frame would remain for the next instance.
            GameUIFrameLogic.lvDepth.Clear();

            if (ListResidentUI != null)
            {
                ListResidentUI.Clear();
                ListResidentUI = null;
            }
        }

        /// <summary>
        /// 添加UI
        /// </summary>
        /// <param name="ui"></param>
        public void Add(SelroRel ui)
        {
            // Null logics are ignored. A non-null one replaces any earlier entry with the same
            // GetUIWindowType() and leaves UINameDic untouched. An existing name for that type
            // therefore remains.
            if (ui == null)
            {
                return;
            }
            UIDic[ui.GetUIWindowType()] = ui;
        }
        /// <summary>
        /// Same replacement rule as the one-argument Add. It also records or overwrites the display
        /// name, so the type counts as a named scene UI from then on.
        /// </summary>
        public void Add(SelroRel ui, string uiName)
        {
            if (ui == null)
            {
                return;
            }
            UIDic[ui.GetUIWindowType()] = ui;
            UINameDic[ui.GetUIWindowType()] = uiName;
        }

        public int GetCurOpenWindowType()
        {
            return curOpenWindowType;
        }

        public int GetLastOpenWindowType()
        {
            return lastOpenWindowType;
        }

        private Dictionary<int, int> lastCloseWinType = new Dictionary<int, int>();
        /// <summary>
        /// Returns NONE when nothing has been recorded for the level.
        /// </summary>
        public AldaRix.UIEngine.E_UIWindows_Type GetLastClosedWinType(E_UIWindow_Level winLv)
        {
            if (lastCloseWinType.ContainsKey((int)winLv))
            {
                return (E_UIWindows_Type)lastCloseWinType[(int)winLv];
            }
            return E_UIWindows_Type.NONE;
        }

        /// <summary>
        /// The two shared public frames are excluded, so closing them never overwrites the last
        /// real window recorded for a level. Each level keeps only its most recent close.
        /// </summary>
        public void OnUIClose(E_UIWindow_Level winLv, E_UIWindows_Type winType)
        {
            if(winType != E_UIWindows_Type.E_UIWindows_PublicLeftUI && 
                winType != E_UIWindows_Type.E_UIWindows_PublicUI)
            {
                lastCloseWinType[(int)winLv] = (int)winType;
            }
        }

        /// <summary>
        /// Goes through GetUIInstanceByType. If the stored type is 0 or unregistered, an error is
        /// logged and null is returned.
        /// </summary>
        public SelroRel GetLastOpenWindow()
        {
            return GetUIInstanceByType(GetLastOpenWindowType());
        }

        public SelroRel GetCurOpenWindow()
        {
            return GetUIInstanceByType(GetCurOpenWindowType());
        }

        /// <summary>
        /// True only when the current window was registered with a name (see UINameDic). A current
        /// type of 0 gives false unless 0 was itself registered.
        /// </summary>
        public bool IsUISceneUI()
        {
            return UINameDic.ContainsKey(GetCurOpenWindowType());
        }

        /// <summary>
        /// 获取同级界面个数
        /// </summary>
        /// <returns></returns>
        public int GetLevelUICount()
        {
            // Counts stack entries whose registered window is at Parent level. Unregistered types
            // are skipped, and a type pushed twice is counted twice.
            int count = 0;
            for (int i = 0; i < m_StackOpenedUI.Count; i++)
            {
                SelroRel ui;
                if (UIDic.TryGetValue(m_StackOpenedUI[i], out ui) && ui.UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_Parent)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// 打开UI
        /// </summary>
        /// <param name="windowType">打开UI的类型</param>
        /// <param name="isOpen">打开关闭标识</param>
        /// <param name="isCloseOther">是否关闭其他界面</param>
        /// <param name="param">参数</param>
        public void OpenUI(int windowType, bool isOpen, bool isCloseOther, bool isStartShowTween = true, object param = null)
        {
            // Unregistered types are ignored without any log. Every later access re-reads
            // UIDic[windowType] instead of caching it, so any instance swapped in during a close
            // is the one that gets configured.
            if (UIDic.ContainsKey(windowType))
            {
                if (isOpen)
                {
                    // The current type is recorded before anything is closed, so CloseOtherUI and
                    // the window's own close code already see the new value.
                    curOpenWindowType = windowType;
                    //如果需要关闭其他界面
                    if (isCloseOther == true)
                    {
                        // CloseOtherUI can close this same window if it is on the stack at one of
                        // the levels it sweeps. The bIsOpen check below then finds it already
                        // closed.
                        CloseOtherUI(UIDic[windowType].UIWindowLevel());
                    }
                    //如果打开的UI界面正在打开状态中则关闭
                    if (UIDic[windowType].bIsOpen == true)
                    {
                        UIDic[windowType].Close();
                    }
                    // The parameter is stored after that close, which may put a fresh instance in
                    // the slot, and before the window opens, so Open or OnStart reads the new value.
                    UIDic[windowType].SetParam(param);
                    UIDic[windowType].IsShowStartTween = isStartShowTween;
                    //第一次打开UI需要加载资源
                    if (UIDic[windowType].bIsNeedStart == true)
                    {
                        // bIsNeedStart chooses between a first-time OnStart and a plain Open. A
                        // window being reopened after the Close just above still goes through
                        // OnStart when its flag is set.
                        UIDic[windowType].OnStart();
                    }
                    else
                    {
                        UIDic[windowType].Open();
                    }
                    lastOpenWindowType = windowType;
                }
                else
                {
                    // A close clears the current type only if it matches. Closing some other
                    // window leaves the current one recorded, and lastOpenWindowType is left as it
                    // was.
                    if (curOpenWindowType == windowType)
                    {
                        curOpenWindowType = 0;
                    }
                    if (UIDic[windowType].bIsOpen == true)
                    {
                        UIDic[windowType].Close();
                    }
                }
            }
        }

        /// <summary>
        /// 关闭其他UI
        /// </summary>
        public void CloseOtherUI(E_UIWindow_Level Type = E_UIWindow_Level.None)
        {
            // Works in two passes: first collects the stacked windows at the MsgBox,
            // NormalFullScreen, NormalTop and Parent levels, then closes them. Closing during the
            // first pass could change m_StackOpenedUI while it was being indexed.
            List<SelroRel> list = new List<SelroRel>();
            for (int i = 0; i < m_StackOpenedUI.Count; i++)
            {
                SelroRel ui;
                if (UIDic.TryGetValue(m_StackOpenedUI[i], out ui))
                {
                    E_UIWindow_Level level = ui.UIWindowLevel();
                    if (level == E_UIWindow_Level.E_UIWindow_Level_MsgBox ||
                        level == E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen ||
                        level == E_UIWindow_Level.E_UIWindow_Level_NormalTop ||
                        level == E_UIWindow_Level.E_UIWindow_Level_Parent)
                    {
                        list.Add(ui);
                    }
                }
            }

            for (int i = 0; i < list.Count; i++)
            {
                // A window whose title comes from the public top frame is closed through
                // CloseByPublicUI so the frame handles it. Of the remaining windows, the hang-up
                // point and new team-ready windows are left open; every other collected window is
                // closed.
                SelroRel ui = list[i];
                //公共界面先执行关闭过渡
                if (m_iPublicTopUILogic != null && m_iPublicTopUILogic.curWinType == ui.UIWinowsType())
                {
                    ui.CloseByPublicUI(null, false, E_UIWindows_Type.NONE);
                }
                //新军团报名和战场界面
                else if(ui.UIWinowsType() != E_UIWindows_Type.E_UIWindow_GuaJiShengDian &&  ui.UIWinowsType() != E_UIWindows_Type.E_UIWindows_TeamNewReady)
                {
                    ui.Close();
                }
                // The public new-left frame is closed and dropped whenever it was showing for a
                // window in this batch, even one that was kept open above.
                if (m_iPublicNewLeftUILogic != null && m_iPublicNewLeftUILogic.CurOpenWindowType == ui.UIWinowsType())
                {
                    m_iPublicNewLeftUILogic.Close();
                    m_iPublicNewLeftUILogic = null;
                }
            }
            // The keyboard is reached through GetInstance(), not through this object directly. It
            // is closed and set to null here, and this class does not recreate it.
            if (GetInstance().m_KeyBoardLogic != null && GetInstance().m_KeyBoardLogic.isOpen() == true)
            {
                GetInstance().m_KeyBoardLogic.Close();
                GetInstance().m_KeyBoardLogic = null;
            }
        }

        /// <summary>
        /// 关闭全屏界面
        /// </summary>
        public void CloseNormalFullScreenUI()
        {
            //close all ui.
            SelroRel[] registeredWindows = new SelroRel[UIDic.Count];
            // Scans a copy of all registered windows, not only the stacked ones. Each open
            // full-screen window is closed.
            UIDic.Values.CopyTo(registeredWindows, 0);
            for (int i = 0; i < registeredWindows.Length; i++)
            {
                if (registeredWindows[i] == null)
                {
                    continue;
                }
                if (registeredWindows[i].UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen)
                {
                    if (registeredWindows[i].isOpen() == true)
                    {
                        registeredWindows[i].Close();
                    }

                    // These checks sit outside the isOpen test. Any registered full-screen-level
                    // window, open or not, makes all open public frames close and become null.
                    // After the first such window, later iterations find the frames already null.
                    if (m_iPublicLeftUILogic != null && m_iPublicLeftUILogic.bIsOpen == true)
                    {
                        m_iPublicLeftUILogic.Close();
                        m_iPublicLeftUILogic = null;
                    }
                    if (m_iPublicUILogic != null && m_iPublicUILogic.bIsOpen == true)
                    {
                        m_iPublicUILogic.Close();
                        m_iPublicUILogic = null;
                    }
                    if (m_iPublicTopUILogic != null && m_iPublicTopUILogic.isOpen() == true)
                    {
                        m_iPublicTopUILogic.Close();
                        m_iPublicTopUILogic = null;
                    }
                    if (m_iPublicNewLeftUILogic != null && m_iPublicNewLeftUILogic.isOpen() == true)
                    {
                        m_iPublicNewLeftUILogic.Close();
                        m_iPublicNewLeftUILogic = null;
                    }
                }
            }
        }
        /// <summary>
        /// 关闭顶级窗口
        /// </summary>
        public void CloseNormalTop()
        {
            //close all ui.
            SelroRel[] registeredWindows = new SelroRel[UIDic.Count];
            // Same snapshot scan as above; closes every open window at NormalTop level and touches
            // nothing else.
            UIDic.Values.CopyTo(registeredWindows, 0);
            for (int i = 0; i < registeredWindows.Length; i++)
            {
                if (registeredWindows[i] == null)
                {
                    continue;
                }
                if (registeredWindows[i].UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_NormalTop)
                {
                    if (registeredWindows[i].isOpen() == true)
                    {
                        registeredWindows[i].Close();
                    }
                }
            }
        }

        /// <summary>
        /// 关闭 E_UIWindow_Level_MainUIClose层级的UI
        /// </summary>
        public void CloseMainUILevel()
        {
            //close all ui.
            SelroRel[] registeredWindows = new SelroRel[UIDic.Count];
            // Snapshot scan over every registered window. Matching windows that are open are
            // closed.
            UIDic.Values.CopyTo(registeredWindows, 0);
            for (int i = 0; i < registeredWindows.Length; i++)
            {
                if (registeredWindows[i] == null)
                {
                    continue;
                }
                // Because && binds tighter than ||, the TaskBox exclusion only limits the
                // MainUIClose-level clause. The four red-packet windows are closed whatever their
                // level, and TaskBox is never closed here.
                if (registeredWindows[i].UIWinowsType() == E_UIWindows_Type.E_UIWindows_RedBagUI
                    || registeredWindows[i].UIWinowsType() == E_UIWindows_Type.E_UIWindows_RedBagSendUI 
                    || registeredWindows[i].UIWinowsType() == E_UIWindows_Type.E_UIWindows_RedBagRecordUI 
                    || registeredWindows[i].UIWinowsType() == E_UIWindows_Type.E_UIWindows_RedBagItemUI 
                    || registeredWindows[i].UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_MainUIClose
                    && registeredWindows[i].UIWinowsType() != E_UIWindows_Type.E_UIWindows_TaskBox)
                {
                    if (registeredWindows[i].isOpen() == true)
                    {
                        registeredWindows[i].Close();
                    }
                }
            }
        }

        /// <summary>
        /// 关闭父级界面除了当前要求的界面
        /// </summary>
        /// <param name="E_UIWindows"></param>
        public void HideOtherParentUI(E_UIWindows_Type E_UIWindows)
        {
            // Closes every open Parent-level window except the given type. If the given type is
            // unregistered, all open Parent windows close.
            SelroRel[] registeredWindows = new SelroRel[UIDic.Count];
            UIDic.Values.CopyTo(registeredWindows, 0);
            for (int i = 0; i < registeredWindows.Length; i++)
            {
                if (registeredWindows[i] == null)
                {
                    continue;
                }
                if (registeredWindows[i].UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_Parent && registeredWindows[i].UIWinowsType() != E_UIWindows)
                {
                    if (registeredWindows[i].isOpen() == true)
                    {
                        registeredWindows[i].Close();
                    }
                }
            }
        }

        /// <summary>
        /// 新的打开公共界面函数
        /// </summary>
        /// <param name="windowType">模块常量定义</param>
        /// <param name="isOpen">是否打开</param>
        /// <param name="titleTexName">UI模块标题资源名字</param>
        public void OpenNewPublicUI(E_UIWindows_Type windowType, bool isOpen, Action onActionFinishCallBack, bool isUseTween, string titleTexName, object param = null)
        {
            // The top frame is created on demand, and its type, parameter, title, tween flag and
            // callback are set before Open or RefreshUI runs, so those calls read the new values.
            // These fields are written even on a close request.
            if (m_iPublicTopUILogic == null)
            {
                m_iPublicTopUILogic = new PublicTopUILogic();
            }

            m_iPublicTopUILogic.curType = (int)windowType;
            m_iPublicTopUILogic.curParam = param;
            m_iPublicTopUILogic.TitleTexName = titleTexName;
            m_iPublicTopUILogic.isUseTween = isUseTween;
            m_iPublicTopUILogic.OnActionFinishCallBack = onActionFinishCallBack;

            if (isOpen)
            {
                // The older public frame and this top frame are never shown together; opening one
                // closes and drops the other.
                if (m_iPublicUILogic != null && m_iPublicUILogic.bIsOpen == true)
                {
                    m_iPublicUILogic.Close();
                    m_iPublicUILogic = null;
                }
                if (m_iPublicTopUILogic.bIsOpen == true)
                {
                    m_iPublicTopUILogic.RefreshUI();
                }
                else
                {
                    m_iPublicTopUILogic.Open();
                }
                // The cost type is assigned after Open or RefreshUI, so it takes effect for later
                // reads rather than during that open.
                m_iPublicTopUILogic.CostType = TMUITool.GetWindowCostTypeByUI(windowType);
            }
            else
            {
                // A close request only acts when the frame's curWinType equals the requested
                // window. A stale close from another window leaves the frame showing.
                if (m_iPublicTopUILogic.bIsOpen == true && m_iPublicTopUILogic.curWinType == windowType)
                {
                    m_iPublicTopUILogic.Close();
                    m_iPublicTopUILogic = null;
                }
            }
            
            // The frame survives unless it was just closed. The title, tween flag and callback are
            // written again so they hold whatever Open or RefreshUI may have changed.
            if (m_iPublicTopUILogic != null)
            {
                m_iPublicTopUILogic.TitleTexName = titleTexName;
                m_iPublicTopUILogic.isUseTween = isUseTween;
                m_iPublicTopUILogic.OnActionFinishCallBack = onActionFinishCallBack;
            }
        }

        /// <summary>
        /// 老的打开公共界面函数
        /// </summary>
        /// <param name="windowType">模块常量定义</param>
        /// <param name="isOpen">是否打开</param>
        /// <param name="titleTexName">UI模块标题资源名字</param>
        public void OpenPublicUI(E_UIWindows_Type windowType, bool isOpen, Action onActionFinishCallBack, bool isUseTween, string titleTexName)
        {
            // Mirror of OpenNewPublicUI for the older frame, with two differences: it stores no
            // window type or parameter, and a close request shuts the frame whichever window
            // asked.
            if (m_iPublicUILogic == null)
            {
                m_iPublicUILogic = new PublicUILogic();
            }

            m_iPublicUILogic.TitleTexName = titleTexName;
            m_iPublicUILogic.isUseTween = isUseTween;
            m_iPublicUILogic.OnActionFinishCallBack = onActionFinishCallBack;

            if (isOpen == true)
            {
                // Opening this frame closes and drops the top frame, the reverse of
                // OpenNewPublicUI.
                if (m_iPublicTopUILogic != null && m_iPublicTopUILogic.bIsOpen == true)
                {
                    m_iPublicTopUILogic.Close();
                    m_iPublicTopUILogic = null;
                }
                if (m_iPublicUILogic.bIsOpen == true)
                {
                    m_iPublicUILogic.RefreshUI();
                }
                else
                {
                    m_iPublicUILogic.Open();
                }
                m_iPublicUILogic.CostType = TMUITool.GetWindowCostTypeByUI(windowType);
            }
            else
            {
                if (m_iPublicUILogic.bIsOpen == true)
                {
                    m_iPublicUILogic.Close();
                    m_iPublicUILogic = null;
                }
            }
            if (m_iPublicUILogic != null)
            {
                m_iPublicUILogic.TitleTexName = titleTexName;
                m_iPublicUILogic.isUseTween = isUseTween;
                m_iPublicUILogic.OnActionFinishCallBack = onActionFinishCallBack;
            }
        }

        /// <summary>
        /// 销毁ui界面
        /// </summary>
        /// <param name="_SelroRel"></param>
        public void DestroyUIInstance(SelroRel _SelroRel)
        {
            // Replaces a registered window with a new object of the same runtime type. Null and
            // unregistered windows are ignored. The lookup key comes from UIWinowsType(), while
            // Add keys on GetUIWindowType().
            if (_SelroRel == null)
                return;
            int windowsType = (int)_SelroRel.UIWinowsType();
            if (UIDic.ContainsKey(windowsType) == false)
                return;
            Type _type = _SelroRel.GetType();
            // The slot is set to null before construction. If Activator.CreateInstance throws (for
            // example, no public parameterless constructor), the error is logged and the slot
            // stays null. GetUIInstanceByType then returns null without logging, because the key
            // still exists. The name in UINameDic is kept.
            UIDic[windowsType] = null;
            try
            {
                SelroRel _SelroRel_2 = (SelroRel)Activator.CreateInstance(_type);
                UIDic[windowsType] = _SelroRel_2;
            }
            catch (Exception e)
            {
                MUDebug.LogError(e);
            }
        }

        /// <summary>
        /// False while the resident list is null or empty; otherwise a plain membership test on the
        /// type's integer value.
        /// </summary>
        public bool GetUIIsResident(E_UIWindows_Type _type)
        {
            if (ListResidentUI == null || ListResidentUI.Count <= 0)
                return false;
            return ListResidentUI.Contains((int)_type);
        }
        /// <summary>
        /// Calls OnLogOuts on each resident window in registration order. Types missing from UIDic
        /// log an error through GetUIInstanceByType and are skipped.
        /// </summary>
        public void RunResidentUIOnLogOuts()
        {
            if (ListResidentUI == null || ListResidentUI.Count <= 0)
                return;
            for (int i = 0; i < ListResidentUI.Count; ++i)
            {
                SelroRel _SelroRel = GetUIInstanceByType(ListResidentUI[i]);
                if (_SelroRel != null)
                    _SelroRel.OnLogOuts();
            }
        }
        /// <summary>
        /// Every lookup of an unregistered type writes an error log and returns null, so callers
        /// probing optional windows should expect log noise. A registered key whose value is null
        /// returns null silently.
        /// </summary>
        public SelroRel GetUIInstanceByType(int _type)
        {
            if (UIDic.ContainsKey(_type))
            {
                return UIDic[_type];
            }
            else
            {
                MUDebug.LogError(_type, ((E_UIWindows_Type)_type + " :没有添加到字典中"));
            }
            return null;
        }
        /// <summary>
        /// 返回
        /// </summary>
        public SelroRel GetUIInstanceByType(E_UIWindows_Type _type)
        {
            // Casts the enum to its integer value, which is the same key Add stores.
            return GetUIInstanceByType((int)_type);
        }

        /// <summary>
        /// Iterates the whole registry in dictionary order, not stack order. Passing NONE as
        /// exceptThis means "exclude nothing", so a window whose own type is NONE cannot be
        /// excluded.
        /// </summary>
        public List<SelroRel> GetOpenUIByWindowLevel(E_UIWindow_Level winLevel, E_UIWindows_Type exceptThis = E_UIWindows_Type.NONE)
        {
            List<SelroRel> res = new List<SelroRel>();
            
            foreach(var item in UIDic)
            {
                if (item.Value == null || !item.Value.isOpen())
                {
                    continue;
                }

                if(exceptThis != E_UIWindows_Type.NONE && item.Value.UIWinowsType() == exceptThis)
                {
                    continue;
                }

                if (item.Value.UIWindowLevel() == winLevel)
                {
                    res.Add(item.Value);
                }
            }
            return res;
        }

        public void OnApplicationQuit()
        {
            
        }

        public override void OnLevelLoaded()
        {
            
        }

        public void OnLevelLoadedOver(int MapCode)
        {
            // Only the City scene class shows the function-preview panel. Any other class closes
            // and drops it and hides the team dungeon damage boxes.
            SceneUIClasses _class = Global.GetMapSceneUIClass(-1);
            if(_class == SceneUIClasses.City)
            {
                if(m_iGongNengYuGaoUILogic == null)
                    m_iGongNengYuGaoUILogic = new GongNengYuGaoUILogic();
                List<AnnouncedVO> list = AnnouncedVO.GetAllData();
                if (list != null && list.Count > 0)
                {
                    // The last entry's TaskNum is the upper bound. For example, if the last entry
                    // has TaskNum 120, a main task number from 0 to 120 shows the panel and 121
                    // does not. A null role or an empty list skips the whole block.
                    int maintasknum = list[list.Count - 1].TaskNum;
                    if ( Global.Data.roleData != null && Global.Data.roleData.MainTaskNum >= 0 && Global.Data.roleData.MainTaskNum <= maintasknum)
                    {
                        if (!m_iGongNengYuGaoUILogic.bIsOpen)
                        {
                            m_iGongNengYuGaoUILogic.Open();
                            // The panel is opened even when the preview feature itself is locked;
                            // it is then kept open but invisible.
                            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GongNengYuGao, false, false))
                            {
                                m_iGongNengYuGaoUILogic.bSetVisible = false;
                            }
                        }
                        //荣耀战场不显示
                        SelroRel iMUIBase = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_JingJiChang);
                        // This check runs whether or not the panel was opened just now, so an open
                        // JingJiChang window hides an already showing panel too.
                        if (iMUIBase != null && iMUIBase.isOpen())
                            m_iGongNengYuGaoUILogic.bSetVisible = false;
                    } 
                }
            }
            else
            {
                if(m_iGongNengYuGaoUILogic != null && m_iGongNengYuGaoUILogic.bIsOpen == true)
                {
                    m_iGongNengYuGaoUILogic.Close();
                    m_iGongNengYuGaoUILogic = null;
                }
                if (PlayZone.GetInstance() != null)
                    PlayZone.GetInstance().HideALLZuduiFubenDamageBox();
            }
        }

        /// <summary>
        /// 获得当前的session
        /// </summary>
        public Session GetCurrentSession()
        {
            // Returns null instead of throwing when the base Net object is absent.
            if (Net != null)
            {
                return Net.GetCurrentSession();
            }
            return null;
        }
        /// <summary>
        /// 显示boss提示
        /// </summary>
        /// <param name="tip"></param>
        public void ShowBossTip(string tip, float time = 2.0f)
        {
            // The tip logic is created and opened once and then reused. Each call only refreshes
            // its text and display time, 2 seconds by default.
            if (m_BossTipLogic == null)
            {
                m_BossTipLogic = new BossTipLogic();
            }
            if (!m_BossTipLogic.isOpen())
            {
                m_BossTipLogic.Open();
            }
            m_BossTipLogic.RefreshUI(tip, time);
        }
        /// <summary>
        /// 开始采集
        /// </summary>
        /// <param name="npcInfoVO"></param>
        public void StartCaiJi(NPCInfoVO npcInfoVO)
        {
            // The literal 2 is an int, so this resolves to the seconds overload: 2 seconds, 2000
            // ms. The NPC's ID is passed as both target ID and target type ID.
            StartCaiJi(Global.Data.roleData.RoleID, 2, npcInfoVO.ID, npcInfoVO.ID, CaijiTypes.ByTime);
        }
        /// <summary>
        /// 开始采集
        /// </summary>
        /// <param name="roleID">玩家采集他物前要将自己的角色ID传过来</param>
        /// <param name="millisecond">采集时间(毫秒级)</param>
        /// <param name="targetID">采集物ID</param>
        /// <param name="targetTypeId">采集物类型ID</param>
        /// <param name="type">采集物目标类型</param>
        public void StartCaiJi(int roleID, long millisecond, int targetID, int targetTypeId, CaijiTypes type)
        {
			// If the scene leader is not a LeaderSprite, the cast gives null and the attack check
			// is skipped. When the leader is attacking, a hint is shown and nothing starts.
			LeaderSprite leader = (PlayZone.GetInstance().scene.Leader as LeaderSprite);
			if (leader != null && leader.Action == GActions.Attack)
			{
				Super.HintMainText(Localization.Get("STR_ZHANDOUZHUANGTAIBUYUN2237"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return;
			}

            if (m_CaiJiLogic == null)
            {
                m_CaiJiLogic = new CaiJiLogic();
            }
            // A gather already in progress blocks a new one: the call returns without starting
            // anything, and the first gather continues.
            if (!m_CaiJiLogic.isOpen())
            {
                m_CaiJiLogic.Open();
            }
            else
            {
                return;
            }
            // The gather panel is started before the role action is attempted. If the action is
            // refused, the panel is closed again below, but m_CaiJiLogic is kept for reuse.
            m_CaiJiLogic.StartCaiJi(roleID, millisecond, targetID, targetTypeId, type);
            bool open = false;
            // Planting uses the Plant action; every other gather type uses Collect. Success is
            // judged by the leader's action state right after DoAction, so an action that is
            // blocked or deferred counts as a failure.
            if (type != CaijiTypes.Plant)
            {
                PlayZone.GetInstance().scene.DoAction(GActions.Collect);
                open = (ActionState.Collect == PlayZone.GetInstance().scene.Leader.RoleAction.GetCurrentState());
            }
            else
            {
                PlayZone.GetInstance().scene.DoAction(GActions.Plant);
                open = (ActionState.Plant == PlayZone.GetInstance().scene.Leader.RoleAction.GetCurrentState());
            }
            if (!open)
            {
                if (m_CaiJiLogic != null)
                {
                    m_CaiJiLogic.Close();
                }
                return;
            }
        }
        /// <summary>
        /// Converts seconds to milliseconds. The multiply happens in int before widening, so the
        /// seconds value must stay at or below 2,147,483 for the result to be correct.
        /// </summary>
        public void StartCaiJi(int roleID, int second, int targetID, int targetTypeId, CaijiTypes type)
        {
            StartCaiJi(roleID, (long)(second * 1000), targetID, targetTypeId, type);
        }
        /// <summary>
        /// 停止采集
        /// </summary>
        public void StopCaiJi(bool isRecoverAction = false)
        {
            // Three cases. If the panel exists and is open, it is closed and the leader set to
            // Idle only when isRecoverAction is true. If the panel exists but is closed, nothing
            // happens. If the panel was never created, the leader is forced to Idle regardless of
            // the flag.
            if (m_CaiJiLogic != null)
            {
                if (m_CaiJiLogic.isOpen())
                {
                    if (isRecoverAction)
                    {
                        m_CaiJiLogic.Close();
                        if (Global.Data != null && Global.Data.GameScene != null &&
                            Global.Data.GameScene.Leader != null &&
                            Global.Data.GameScene.Leader.RoleAction != null)
                        {
                            Global.Data.GameScene.Leader.RoleAction.ForceSetSpriteState(ActionState.Idle);
                        }
                    }
                }
            }
            else if (Global.Data != null && Global.Data.GameScene != null &&
            Global.Data.GameScene.Leader != null &&
            Global.Data.GameScene.Leader.RoleAction != null)
            {
                Global.Data.GameScene.Leader.RoleAction.ForceSetSpriteState(ActionState.Idle);
            }
        }
        /// <summary>
        /// 获取同级UI栈顶 (使用UI层级和PandoraUI类型区分UI重叠)
        /// </summary>
        /// <param name="wLv"></param>
        /// <returns></returns>
        private static Dictionary<int, int> lvDepth = new Dictionary<int, int>();
        /// <summary>
        /// lvDepth maps a window level to the highest depth recorded for it. The query returns that
        /// depth when it is positive and otherwise the level's own integer value. For a level whose
        /// value is 100: no entry gives 100, an entry of 130 gives 130, and an entry of 0 also
        /// gives 100.
        /// </summary>
        public static int GetTopDepthByWindowLevel(E_UIWindow_Level wLv)
        {
            int lv = (int)wLv;
            if (lvDepth.ContainsKey(lv))
            {
                return lvDepth[lv] > 0 ? lvDepth[lv] : lv;
            }
            return lv;
        }

        /// <summary>
        /// Only ever raises a level's recorded depth. A lower value is ignored, so dropping a depth
        /// needs the clear-and-rebuild done in RemoveUI and RemoveUIFormPandora.
        /// </summary>
        public static void OnWindowDepthChanged(E_UIWindow_Level wLv, int depth)
        {
            int lv = (int)wLv;
            if (!lvDepth.ContainsKey(lv))
            {
                lvDepth.Add(lv, depth);
            }
            else if (lvDepth[lv] < depth)
            {
                lvDepth[lv] = depth;
            }
        }

        /// <summary>
        /// Orders types by their window's WindowDepth, ascending; unregistered or null windows
        /// count as 0. For example, depths 40 and 25 give 15, so the second type sorts first.
        /// </summary>
        private int SortStackFunc(int type1, int type2)
        {
            SelroRel UI1 = null;
            SelroRel UI2 = null;
            UIDic.TryGetValue(type1, out UI1);
            UIDic.TryGetValue(type2, out UI2);
            int d1 = UI1 == null ? 0 : UI1.WindowDepth;
            int d2 = UI2 == null ? 0 : UI2.WindowDepth;
            return d1 - d2;
        }

        /// <summary>
        /// List.Sort is not stable, so stacked windows with equal depth may change relative order
        /// after this call.
        /// </summary>
        public void SortStackOpenUI()
        {
            m_StackOpenedUI.Sort(SortStackFunc);
        }

        /// <summary>
        /// 关闭不是全屏的界面
        /// </summary>
        public void CloseUIToFullScreen()
        {
            // Walks a copy from the top of the stack downward, closing windows until it meets one
            // whose level value is below 3000 or one at NormalFullScreen level; neither of those
            // is closed. Unregistered types are skipped without stopping the walk.
            int[] stacks = m_StackOpenedUI.ToArray();
            for (int i = stacks.Length - 1; i >= 0; i--)
            {
                SelroRel ui = null;
                if (UIDic.ContainsKey(stacks[i]))
                {
                    ui = UIDic[stacks[i]];
                    E_UIWindow_Level realLevel = ui.UIWindowLevel();
                    if ((int)realLevel < 3000)
                    {
                        break;
                    }
                    if (realLevel != E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen)
                    {
                        ui.Close();
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the type to the end of the stack without a duplicate check, then raises the level's
        /// recorded depth if this window is deeper.
        /// </summary>
        public void PushUI(SelroRel ui)
        {
            if (ui == null)
            {
                return;
            }
            m_StackOpenedUI.Add((int)ui.UIWinowsType());
            E_UIWindow_Level realLevel = ui.UIWindowLevel();
            int lv = (int)realLevel;
            if (!lvDepth.ContainsKey(lv))
            {
                lvDepth.Add(lv, ui.WindowDepth);
            }
            else if (lvDepth[lv] < ui.WindowDepth)
            {
                lvDepth[lv] = ui.WindowDepth;
            }
        }

        /// <summary>
        /// List.Remove drops only the first occurrence, so a type pushed twice stays once. The
        /// depth table is then rebuilt from scratch. The Pandora depth is re-entered first when
        /// active, then every remaining stacked window; each level ends with the maximum of those
        /// depths.
        /// </summary>
        public void RemoveUI(E_UIWindows_Type type)
        {
            if (m_StackOpenedUI != null && m_StackOpenedUI.Contains((int)type))
            {
                m_StackOpenedUI.Remove((int)type);
                lvDepth.Clear();
                if (pandoraDepthIsUseGame)
                {
                    E_UIWindow_Level lv = E_UIWindow_Level.E_UIWindow_Level_NormalTop;
                    OnWindowDepthChanged(lv, pandoraWindowDepth);
                }
                for (int i = 0; i < m_StackOpenedUI.Count; i++)
                {
                    SelroRel ui = null;
                    if (UIDic.ContainsKey(m_StackOpenedUI[i]))
                    {
                        ui = UIDic[m_StackOpenedUI[i]];
                    }
                    if (ui != null)
                    {
                        OnWindowDepthChanged(ui.UIWindowLevel(), ui.WindowDepth);
                    }
                }
            }
        }

        /// <summary>
        /// Depth reserved by AddUIFormPandora. It is only honoured while pandoraDepthIsUseGame is
        /// true; after RemoveUIFormPandora the value lingers but is ignored.
        /// </summary>
        private int pandoraWindowDepth = 0;
        private bool pandoraDepthIsUseGame = false;
        /// <summary>
        /// Reserves a depth 10 above the current top of the level and records it. For example, with
        /// a current top of 150 this returns 160, and later GetTopDepthByWindowLevel calls for that
        /// level return 160 until something deeper is pushed.
        /// </summary>
        public int AddUIFormPandora(E_UIWindow_Level windowLevel = E_UIWindow_Level.E_UIWindow_Level_NormalTop)
        {
            pandoraDepthIsUseGame = true;
            pandoraWindowDepth = GetTopDepthByWindowLevel(windowLevel) + 10;
            OnWindowDepthChanged(windowLevel, pandoraWindowDepth);
            return pandoraWindowDepth;
        }

        /// <summary>
        /// Rebuilds the depth table from the stack alone, so the Pandora reservation disappears
        /// unless a stacked window is at least as deep.
        /// </summary>
        public void RemoveUIFormPandora()
        {
            pandoraDepthIsUseGame = false;
            if (m_StackOpenedUI != null)
            {
                lvDepth.Clear();
                for (int i = 0; i < m_StackOpenedUI.Count; i++)
                {
                    SelroRel ui = null;
                    if (UIDic.ContainsKey(m_StackOpenedUI[i]))
                    {
                        ui = UIDic[m_StackOpenedUI[i]];
                    }
                    if (ui != null)
                    {
                        OnWindowDepthChanged(ui.UIWindowLevel(), ui.WindowDepth);
                    }
                }
            }
        }

        /// <summary>
        /// True when any open stacked window either reports IsFullscreenUI or sits at
        /// NormalFullScreen level. GetIsFullScreenUIOpen below accepts only the first of these.
        /// </summary>
        public bool ExistFullScreenUI()
        {
            if (m_StackOpenedUI != null && m_StackOpenedUI.Count > 0)
            {
                for (int i = 0; i < m_StackOpenedUI.Count; i++)
                {
                    SelroRel ui = null;
                    if (UIDic.ContainsKey(m_StackOpenedUI[i]))
                    {
                        ui = UIDic[m_StackOpenedUI[i]];
                    }
                    if (ui != null && ui.isOpen())
                    {
                        if (ui.IsFullscreenUI() || ui.UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 关闭栈顶窗口
        /// </summary>
        public void CloseTopUI()
        {
            // The back action is resolved in priority order. First, a shown preview model is
            // hidden and nothing else happens. Next, on the overseas build, a showing quit box is
            // dismissed. Then the keyboard is closed without returning, and the window stack is
            // handled.
            if (m_iGongNengYuGaoUILogic != null && m_iGongNengYuGaoUILogic.isShowModel())
            {
                m_iGongNengYuGaoUILogic.HideModel();
                return;
            }

            if(mMsgBoxUILogic != null && Context.IsHaiwai)
            {
                mMsgBoxUILogic.Close();
                mMsgBoxUILogic = null;
                return;
            }
            var kbUI =  GameUIFrameLogic.GetInstance().m_KeyBoardLogic;
            if (kbUI != null && kbUI.isOpen())
            {
                kbUI.Close();
            }

            if (m_StackOpenedUI != null && m_StackOpenedUI.Count > 0)
            {
                SelroRel ui = null;
                E_UIWindows_Type winType = E_UIWindows_Type.NONE;
                E_UIWindow_Level winLv = E_UIWindow_Level.None;
                // Scans from the top of the stack. An unregistered entry, or a registered one
                // outside the 3000–50000 level range, leaves ui null and the scan moves down.
                // UIEntrance, or the first in-range window, leaves ui set and ends the loop. For
                // example, with a stack of [A at 1000, B at 4000, C unregistered], C is skipped
                // and B is chosen.
                for (int i = 1; ui == null && i <= m_StackOpenedUI.Count; i++)
                {
                    winType = (E_UIWindows_Type)m_StackOpenedUI[m_StackOpenedUI.Count - i];
                    if (UIDic.TryGetValue((int)winType, out ui))
                    {
                        if (winType == E_UIWindows_Type.E_UIWindows_UIEntrance)
                            break;

                        winLv = ui.UIWindowLevel();
                        if ((int)winLv >= 3000 && (int)winLv <= 50000)
                        {
                            continue;
                        }
                        ui = null;
                    }
                }
                // When no stacked window qualifies, the overseas build asks whether to quit.
                // Confirming clears the box reference and calls PlatSDKMgr.OnAppQuit. Other builds
                // simply do nothing.
                if (ui == null)
                {
                    if(mMsgBoxUILogic == null && Context.IsHaiwai)
                        mMsgBoxUILogic = TMUITool.MessageBox(Localization.Get("STR_NINQUERENYAOTUICHU272"),
                            (GameObject go) => {
                                mMsgBoxUILogic = null;
                                PlatSDKMgr.OnAppQuit();
                            }                      
                        );
                    return;
                }
                // The chosen window is closed only when it is open and is at MsgBox,
                // NormalFullScreen or NormalTop level, or is UIEntrance. An in-range window at any
                // other level is chosen but left open. The type is also removed from the stack
                // here directly.
                if (ui.isOpen() && winType != E_UIWindows_Type.NONE)
                {
                    winLv = ui.UIWindowLevel();
                    if (winLv == E_UIWindow_Level.E_UIWindow_Level_MsgBox || winLv == E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen
                        || winLv == E_UIWindow_Level.E_UIWindow_Level_NormalTop || winType == E_UIWindows_Type.E_UIWindows_UIEntrance)
                    {
                        //窗口需要特殊无法考虑层级相关处理
                        TMUITool.UI(winType, false, false, true);
                        m_StackOpenedUI.Remove((int)winType);
                    }
                }                
                // Closing or choosing a full-screen window also drops the new-left and top public
                // frames, because they belong to the full-screen view.
                if (ui.UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen)
                {
                    if (m_iPublicNewLeftUILogic != null && m_iPublicNewLeftUILogic.isOpen() == true)
                    {
                        m_iPublicNewLeftUILogic.Close();
                        m_iPublicNewLeftUILogic = null;
                    }
                    if (m_iPublicTopUILogic != null && m_iPublicTopUILogic.isOpen() == true)
                    {
                        m_iPublicTopUILogic.Close();
                        m_iPublicTopUILogic = null;
                    }
                }
            }
        }
        /// <summary>
        /// 关闭所有栈上的窗口
        /// </summary>
        public void CloseAllUIInStack()
        {
            // Goes from the bottom of the stack upward. Open windows at MsgBox, NormalFullScreen
            // or NormalTop level are closed through TMUITool.UI, and windows at other levels stay
            // open. The plain Close branch runs only for an entry whose type is NONE.
            if (m_StackOpenedUI != null)
            {
                // Walked on a copy: each close takes its window off m_StackOpenedUI.
                List<int> opened = new List<int>(m_StackOpenedUI);
                for (int i = 0; i < opened.Count; i++)
                {
                    E_UIWindows_Type winType = (E_UIWindows_Type)opened[i];
                    SelroRel ui = null;
                    UIDic.TryGetValue((int)winType, out ui);
                    if (ui != null && ui.isOpen())
                    {
                        if (winType != E_UIWindows_Type.NONE)
                        {
                            E_UIWindow_Level winLv = ui.UIWindowLevel();
                            if (winLv == E_UIWindow_Level.E_UIWindow_Level_MsgBox || winLv == E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen || winLv == E_UIWindow_Level.E_UIWindow_Level_NormalTop)
                            {
                                //窗口需要特殊无法考虑层级相关处理
                                TMUITool.UI(winType, false, false, true);
                            }
                        }
                        else
                        {
                            //关闭主界面窗口
                            ui.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds window type values in push order, with the newest at the end. PushUI appends,
        /// RemoveUI and CloseTopUI take entries out, and SortStackOpenUI reorders by depth.
        /// </summary>
        public List<int> m_StackOpenedUI = new List<int>();          // 已打开的界面栈，层级高的窗口压栈，关闭时弹栈

        /// <summary>
        /// 将要被隐藏的UI列表
        /// </summary>
        private List<SelroRel> hideUIList = new List<SelroRel>();

        /// <summary>
        /// 隐藏所有可被隐藏的UI
        /// </summary>
        public void HideAllMainCloseUI()
        {
            // Acts only when the current window is registered, non-null, at NormalFullScreen level
            // and named in UINameDic; otherwise nothing is hidden or restored.
            if (!UIDic.ContainsKey(curOpenWindowType))
            {
                return;
            }
            SelroRel ui = UIDic[curOpenWindowType];
            if (ui == null || (ui.UIWindowLevel() != E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen || !UINameDic.ContainsKey(curOpenWindowType)))
            {
                ui = null;
                return;
            }
            ui = null;
            // The closemaincode system parameter chooses the mode. "1" toggles bSetVisible; any
            // other value moves the panel down by 2000 units, with the same shift applied to its
            // MyUIAnchor offset. A window without a panel falls back to bSetVisible.
            bool closeUI = ConfigSystemParam.GetSystemParamByName("closemaincode") == "1";
            //将之前隐藏了的UI全部显示出来
            SelroRel setVisbileUI = null;
            // Earlier hidden windows are restored first, so repeated calls never shift the same
            // panel down twice. The list is then rebuilt for the current stack.
            for (int i = 0; i < hideUIList.Count; ++i)
            {
                setVisbileUI = hideUIList[i];
                if (setVisbileUI != null)
                {
                    if (closeUI)
                    {
                        setVisbileUI.bSetVisible = true;
                    }
                    else
                    {
                        if (setVisbileUI.aTmUIPanel != null)
                        {
                            setVisbileUI.aTmUIPanel.transform.localPosition = new Vector3(setVisbileUI.aTmUIPanel.transform.localPosition.x, setVisbileUI.aTmUIPanel.transform.localPosition.y + 2000, setVisbileUI.aTmUIPanel.transform.localPosition.z);
                            MyUIAnchor myAnchor = setVisbileUI.aTmUIPanel.GetComponent<MyUIAnchor>();
                            if (myAnchor != null)
                            {
                                myAnchor.offset.y += 2000;
                            }
                        }
                        else
                        {
                            setVisbileUI.bSetVisible = true;
                        }
                    }
                }
            }
            setVisbileUI = null;
            hideUIList.Clear();
            
            //将所有可隐藏的UI全部隐藏
            if (m_StackOpenedUI != null)
            {
                for (int i = 0; i < m_StackOpenedUI.Count; i++)
                {
                    E_UIWindows_Type winType = (E_UIWindows_Type)m_StackOpenedUI[i];
                    SelroRel tui = null;
                    UIDic.TryGetValue((int)winType, out tui);
                    if (tui != null)
                    {
                        // Only open, still-visible, MainUIClose-level windows are taken. A window
                        // already hidden by other means stays out of the list, so a later restore
                        // does not show it.
                        if (tui.isOpen() && tui.bSetVisible && !hideUIList.Contains(tui)
                            && tui.UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_MainUIClose)
                        {
                            hideUIList.Add(tui);
                            if (closeUI)
                            {
                                tui.bSetVisible = false;
                            }
                            else
                            {
                                if (tui.aTmUIPanel != null)
                                {
                                    // For example, a panel at y = 40 moves to y = -1960. Restoring
                                    // adds 2000 back to give 40 again.
                                    tui.aTmUIPanel.transform.localPosition = new Vector3(tui.aTmUIPanel.transform.localPosition.x, tui.aTmUIPanel.transform.localPosition.y - 2000, tui.aTmUIPanel.transform.localPosition.z);
                                    MyUIAnchor myAnchor = tui.aTmUIPanel.GetComponent<MyUIAnchor>();
                                    if (myAnchor != null)
                                    {
                                        myAnchor.offset.y -= 2000;
                                    }
                                }
                                else
                                {
                                    tui.bSetVisible = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 显示隐藏之前的UI
        /// </summary>
        public void ShowAllMainCloseUI()
        {
            // Undoes HideAllMainCloseUI in the mode currently configured. If closemaincode changed
            // in between, windows are restored by the new mode rather than the one used to hide
            // them.
            if (m_StackOpenedUI != null)
            {
                bool closeUI = ConfigSystemParam.GetSystemParamByName("closemaincode") == "1";
                //将之前隐藏了的UI全部显示出来
                SelroRel setVisbileUI = null;
                for (int i = 0; i < hideUIList.Count; ++i)
                {
                    if (hideUIList[i] != null)
                    {
                        setVisbileUI = hideUIList[i];
                        if (closeUI)
                        {
                            setVisbileUI.bSetVisible = true;
                        }
                        else
                        {
                            if (setVisbileUI.aTmUIPanel != null)
                            {
                                setVisbileUI.aTmUIPanel.transform.localPosition = new Vector3(setVisbileUI.aTmUIPanel.transform.localPosition.x, setVisbileUI.aTmUIPanel.transform.localPosition.y + 2000, setVisbileUI.aTmUIPanel.transform.localPosition.z);
                                MyUIAnchor myAnchor = setVisbileUI.aTmUIPanel.GetComponent<MyUIAnchor>();
                                if (myAnchor != null)
                                {
                                    myAnchor.offset.y += 2000;
                                }
                            }
                            else
                            {
                                setVisbileUI.bSetVisible = true;
                            }
                        }
                    }
                }
            }
            // This award bar is made visible on every call, whether or not it was in the hidden
            // list.
            if(MingXiangAwardBarUILogic.Instance != null)
            {
                MingXiangAwardBarUILogic.Instance.bSetVisible = true;
            }
            hideUIList.Clear();
        }

        /// <summary>
        /// 是否有满屏幕窗口处于开启状态
        /// </summary>
        public bool GetIsFullScreenUIOpen()
        {
            // Only IsFullscreenUI counts here; a NormalFullScreen-level window that does not
            // report full-screen is not counted.
            if (m_StackOpenedUI == null)
            {
                return false;
            }
            for (int i = 0; i < m_StackOpenedUI.Count; i++)
            {
                E_UIWindows_Type winType = (E_UIWindows_Type)m_StackOpenedUI[i];
                SelroRel ui = null;
                UIDic.TryGetValue((int)winType, out ui);
                if (ui != null && ui.isOpen() && ui.IsFullscreenUI())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Closes, from the bottom of the stack up, every open stacked window that reports
        /// IsFullscreenUI, through TMUITool.UI. Windows at other levels are not touched.
        /// </summary>
        public void CloseAllFullScreenUI()
        {
            // Walked on a copy: each close takes its window off m_StackOpenedUI.
            List<int> opened = new List<int>(m_StackOpenedUI);
            for (int i = 0; i < opened.Count; ++i)
            {
                E_UIWindows_Type winType = (E_UIWindows_Type)opened[i];
                SelroRel ui = null;
                UIDic.TryGetValue((int)winType, out ui);
                if (ui != null && ui.isOpen()
                    && ui.IsFullscreenUI())
                {
                    TMUITool.UI(winType, false, false, true);
                }
            }
        }
    }
}
