/*
 * Keeps the client-side state of the logged-in player in one mutable object: identity values read
 * straight from GameInstance.Game.CurrentSession, many per-feature lists, dictionaries and flags,
 * and helpers that read or edit them. The outfit helpers pick either the player's own role or an
 * entry of OtherRoles by comparing ids with Global.Data.roleData.RoleID, then edit that role's
 * surfaceList or GoodsDataList in place. Platform data is held in two caches: friend profiles
 * keyed by openId, and server role records keyed by platform type and uid. Guild relations live in
 * one list that the enemy, league and limit queries all scan; AddBangHuiEnemy fills it and
 * ClearBangHuiRelationData drops it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.GameCore;

namespace AldaRix.GameEngine.Data
{
    public class GData
    {
        public Scene.GScene GameScene;
        public int LastMapCode;

        public Dictionary<int, RoleEquipData> roleEquipData;
        /// <summary>
        /// Created empty at construction, unlike roleEquipData, which stays null until something
        /// assigns it.
        /// </summary>
        public Dictionary<int, Dictionary<int, EquipGemTypeData>> roleStoneData = new Dictionary<int, Dictionary<int, EquipGemTypeData>>();
        
        /// <summary>
        /// Each of these session properties reads through GameInstance.Game.CurrentSession on every
        /// access and caches nothing, so they follow whatever session object is current at the time
        /// of the read.
        /// </summary>
        public string UserID { get { return GameInstance.Game.CurrentSession.UserID; } }
        public string UserName { get { return GameInstance.Game.CurrentSession.UserName; } }
        public string UserToken { get { return GameInstance.Game.CurrentSession.UserToken; } }
        public int UserIsAdult { get { return GameInstance.Game.CurrentSession.UserIsAdult; } }
        public int RoleRandToken { get { return GameInstance.Game.CurrentSession.RoleRandToken; } }
        public int RoleID { get { return GameInstance.Game.CurrentSession.RoleID; } }
        public int RoleSex { get { return GameInstance.Game.CurrentSession.RoleSex; } }
        public string RoleName { get { return GameInstance.Game.CurrentSession.RoleName; } }
        public bool PlayGame { get { return GameInstance.Game.CurrentSession.PlayGame; } }
        public RoleData roleData { get { return GameInstance.Game.CurrentSession.roleData; } }
        public List<int> RolePathString { get { return GameInstance.Game.CurrentSession.RolePathString; } }
        /// <summary>
        /// Prefers the server id saved under the NewLastServerInfoID player preference.
        /// PlayerPrefs.GetInt yields 0 when the key is absent, and 0 is treated as unset, so the
        /// result falls back to the GameServerZone.Qing2 value. Example: a stored 12 returns 12,
        /// while a fresh install returns the Qing2 value. Nothing is written back to the
        /// preferences.
        /// </summary>
        public int GameServerID
        {
            get
            {
                int gameServerID = (int)GameServerZone.Qing2;
                int retServerId = UnityEngine.PlayerPrefs.GetInt("NewLastServerInfoID");
                if (retServerId != 0)
                {
                    gameServerID = retServerId;
                }
                return gameServerID;
            }
        }
        public string GamePingTaiID { get { return GameInstance.Game.CurrentSession.GamePingTaiID; } }

        #region 天杀经典服专用

        public Server.Data.KingHolyQueryData keyHolyData;


        #endregion

        #region 极速勇者服专用

        public long OnLineTimeBagGrid = 0;
        public long OnLineTimePortableGrid = 0;
        public long OnLineTimeCangKuGrid = 0;

        #endregion

        #region 八荒轮回服专用

        public bool LeaderTeleporting = false;
        public int LeaderTransportCount = 0;
        public bool LeaderJumping = false;
        public bool LeaderSkillMoving = false;

        /// <summary>
        /// Movement is allowed only when none of the three blocking flags is set and no transports
        /// are pending. The setter is one-way: assigning true clears all four fields, while
        /// assigning false changes nothing, so movement is blocked by setting one of the underlying
        /// fields instead. Example: with LeaderJumping true and LeaderTransportCount 2 the getter
        /// is false; after LeaderCanMove = true it is true.
        /// </summary>
        public bool LeaderCanMove
        {
            get
            {
                return !LeaderTeleporting
                    && !LeaderJumping
                    && !LeaderSkillMoving
                    && LeaderTransportCount == 0;
            }
            set
            {
                if (value)
                {
                    this.LeaderTeleporting = false;
                    this.LeaderTransportCount = 0;
                    this.LeaderJumping = false;
                    this.LeaderSkillMoving = false;
                }
            }
        }

        /// <summary>
        /// Null until SetWardRobeAndFacadeData runs; after that it holds a list for every key from
        /// 1 through WardRobeType.EquipFacadeAll.
        /// </summary>
        public Dictionary<int, List<SurfaceChestPositionProto>> m_SurfaceChestList = null;

        #endregion

        public XuanFuServerData ServerData = null;

        public int MaxAttackSlotTick = 1400;						//最大允许发动攻击间隔

        public int WalkUnitCost;									 //轻功每一级对应步长
        public int RunUnitCost;										  //跑步每一级对应步长
        
        public int [] SpeedTickList;								  //跑步，走路的速度的时间间隔步长列表
        public int WalkStepWidth;									//走路时距列表中的一个步长距离															
        public int RunStepWidth;								  		//跑步时距列表中的一个步长距离	

        public int MaxAttackDistance;								   //非远程攻击攻击范围
        public int MinAttackDistance;									//最小攻击范围
        public int MaxMagicDistance;									   //远程攻击攻击范围
        
        public int MaxUnWatchDistance;									//非远程的视野范围
      
        public int LifeTotalWidth;										//血条总宽度
        public int HoldWidth;											//35*23活动物品图标的实际大小
        public int HoldHeight;											

        public uint FactionBrushColor;//帮会名称文本颜色
        public uint OtherNameBrushColor;//其他玩家的名称文本颜色
        public uint SnameBrushColor;//其他NPC的名称文本颜色
        public uint LifeBrushColor;//血条显示颜色
        
        public long[] LevelUpExperienceList; //每一级升级所需的经验列表，如LevelUpExperienceList[30]则表示你从第30级升到31级需要的经验

        public Dictionary<int, double> LevelUpExpProportionList; //等级跨度对经验的影响百分比

        public int ShowObstruction;					    //是否显示格子障碍
        public int ShowObsIndex;					    //是否显示格子序号
        public int ShowCPUUsage;                        //是否显示当前客户端CPU占用率
        public int ShowFindWay;					        //是否显示格子寻路
        public int ShowPunish;					        //是否显示关卡参数
        public int ShowKeyPoints;					    //是否显示关键佂置
        public float StatueSpriteNameOff;			//雕像开图显示名字偏移量idx
        public float StatueSpriteScale = 1;				//雕像显示贴图的缩放比例
        public NPCData npcData;
        public int AliveGoodsID = -1;				        //是否在精灵身旁显示某个道具

        public int AliveMaxLevel = 10;						//身旁显示的物品级别

        public int GoodsPackOvertimeTick = 60;	            //物品包保留时间，用于自动会自动回收物品包
        public int GoodsDestroytimeTick = 90;	           //地面灵珠90秒自动销毁

        public int nAttackRoleID;								   //正在攻击的角色编号


        public string strAttackName = String.Empty;			 //当前攻击的人或NPC
        /// <summary>
        /// The capacities given to these constructors only presize the dictionaries; they are not
        /// limits, and more entries can be added.
        /// </summary>
        public Dictionary<int, RoleData> OtherRoles = new Dictionary<int, RoleData>(500);					//其他玩家角色列表
        public Dictionary<int, MonsterData> SystemMonsters = new Dictionary<int, MonsterData>(500);		//野怪玩家角色列表
        public Dictionary<int, BiaoCheData> BiaoChes = new Dictionary<int, BiaoCheData>(500);                            //镖车
        public Dictionary<int, JunQiData> JunQis = new Dictionary<int, JunQiData>(100);                            //军旗
        public Dictionary<int, FakeRoleData> FakeRoles = new Dictionary<int, FakeRoleData>(100);                            //假人    
        public Dictionary<int, StatueRoleData> StatueRoles = new Dictionary<int, StatueRoleData>(10);                            //雕像 
       
        public AldaRix.Common.ListView<RoadItem> AutoRoadItemsList;		//自动寻路节点的备份
        public int AutoRoadGridOffset;
        public ExtActionTypes AutoRoadExtActionType = ExtActionTypes.None;
        public int AutoRoadCancelNum;
        public int TargetNpcID = -1;					//目标npcID
        public Dictionary<int, MapTeleports> MapTeleportsDict = new Dictionary<int, MapTeleports>();                //地图连接点字典
        public List<MapStallItem> MapStallList = new List<MapStallItem>(10); //地图摆摊信息列表
        public long CangBaoTuDBID = 0;
        public RoadItem CangBaoTuPoint = null;
        public LocalAutoFightData AutoFightData = new LocalAutoFightData();
        public int TempWaitingSkillID = -1;

        public int[] JingMaiUpDecoIDs;


        //系统设置数据
        public SystemSettingData SysSetting = new SystemSettingData();

        private List<AntiAddictionData> _antiAddictDataList = null;
        /// <summary>
        /// Created on first read, so callers never get null here; there is no setter, so the list
        /// changes only by editing it in place.
        /// </summary>
        public List<AntiAddictionData> AntiAddictDataList
        {
            get
            {
                if (null == _antiAddictDataList)
                {
                    _antiAddictDataList = new List<AntiAddictionData>();
                }

                return _antiAddictDataList;
            }
        }

        public long LastAddLifeTicks = 0;
        public long LastAddMagicTicks = 0;
        public long TempWaitingSkillIDTicks = 0;
        public List<FriendapplyProperty> FriendApplyList = null;
        public List<FriendData> FriendDataList = null;

        /// <summary>
        /// Null when no search result has been stored through SearchFriendDataList; otherwise the
        /// FindFriendDataList of that stored result, the same list object rather than a copy.
        /// </summary>
        public List<OneKeyFindFriendData> FriendRecommendDataList
        {
            get
            {
                if (null != this.mSearchFriendData)
                    return this.mSearchFriendData.FindFriendDataList;
                return null;
            }
        }

        /// <summary>
        /// Reads reqSearchType from the result stored through SearchFriendDataList and casts it to
        /// FriendsSearchResultDataSource, so that result has to be set before this is read.
        /// </summary>
        public FriendsSearchResultDataSource SearchFriendDataType
        {
            get
            {
                return (FriendsSearchResultDataSource)this.mSearchFriendData.reqSearchType;
            }
        }

        private SearchFriendData mSearchFriendData = null;

        public SearchFriendData SearchFriendDataList
        {
            get { return mSearchFriendData; }
            set { mSearchFriendData = value; }
        }

        public ExchangeData ExchangeDataItem = null;
        public int ExchangeNumber = 0;
        public int ExchangeID = -1;	                        //邀请或被邀请交易时记录者对方ID
        public StallData StallDataItem = null;		        //自己的摆摊信息
        public StallData OtherStallDataItem = null;	        //其他人的摆摊信息
        public Dictionary<int,int> BangHuiZhiWeiData=null;//帮会职位数据
        public List<DJRoomData> DJRoomDataList = null;			 //斗剑场数据列表
        public int RoleSalesWindowCount=0;
        public List<HorseData> HorsesDataList = null; //个人坐骑数据列表
        public HorseData CurrentSelectedHorseData;
        public List<HorseData> OtherHorsesDataList = null;
        public HorseData CurrentOtherSelectedHorseData;
        public List<PetData> PetsDataList = null;
        public List<GoodsData> PortableGoodsDataList = null;
        public List<GoodsData> JinDanGoodsDataList = null;
        public List<GoodsData> ZhongShenGoodsDataList = null;
        public List<GoodsData> YuansuGoodsDataList = null;
        public List<GoodsData> divinBag = null;
        public List<GoodsData> occupationChangeBag = null;
        public List<GoodsData> ElementGuardStoneBag = null;
        public List<GoodsData> ElementGuardSoulStone0 = null;
        public List<GoodsData> ElementGuardSoulStone1 = null;
        public List<GoodsData> ElementGuardSoulStone2 = null;
        public List<GoodsData> ElementGuardSoulStone3 = null;
        public List<GoodsData> ElementGuardSoulStone4 = null;
        public List<GoodsData> YuansuGoodsDataListByUseing = null;
        public List<GoodsData> JingLingGoodsDataList = null;
        public List<GoodsData> NewCangKuGoodsDataList = null;
        public List<GoodsData> XingPanBagGoodsDataList = null;
        public List<GoodsData> XingHenBagGoodsDataList = null;
        public List<int> FirstNewGoodsIDList = new List<int>();
        public List<int> LastedNewTaskIDList = new List<int>();
        public List<int> LastedCompTaskIDList = new List<int>();
        public bool xinFuKuangHuanIsOpen = false;
        public string xinfuKuangHuanStartTime = string.Empty;
        public string xinfuKuangHuanEndTime = string.Empty;
        public DJRoomData CurrentDJRoomData = null;
        public DJRoomRolesData CurrentDJRoomRolesData = null;
        public List<BulletinMsgData> BulletinMsgDataList = new List<BulletinMsgData>();//公告信息
        public List<GoodsData> SaleGoodsDataList = new List<GoodsData>();//摆摊商店数据
        public List<GoodsData> OtherSaleGoodsDataList = new List<GoodsData>();//他人摆摊商店数据
        public List<GoodsData> GiftsGoodsDataList = new List<GoodsData>();//赠礼商店数据
        public List<GoodsData> EmailFujianGoodsDataList = new List<GoodsData>();//邮件附件物品数据集合
        public List<GoodsData> NpcSaleGoodsDataList = new List<GoodsData>(); //npc商店出售对象数据
        public List<GoodsData> BaoKuJiangLiGoodsDataList = new List<GoodsData>();//宝箱奖励物品列表
        public Dictionary<int, MeditateData> MeditateInfoList = new Dictionary<int, MeditateData>();

        public List<JingMaiData> JingMaiDataList = null;//当前玩家的精脉数据
        public List<JingMaiData> OtherJingMaiDataList = null;//查看其他玩家的精脉数据

        public int GMAuth = 0; //GM权限
        public List<GoodsData> ViewGoodsPackDataList=null;//查看其他人物品栏信息集合
        public double[] CurrentRolePropFields = null;	 //当前角色的属性值
        public EquipPropsData CurrentPropData = null;
        public GoodsData WaBaoGoodsData = null;
        public HuodongData MyHuoDongData = null;//我的活动数据
        public RoleData HuangDiRoleData = null;	//皇帝角色数据

        public ChengJiuData ChengJiuData = null;	//当前角色的成就数据
        public AchievementRuneData ChengjiuFuWen= null;	//当前角色的成就符文信息

        public NewZoneUpLevelData NewZoneUpLevelData = null;	//当前角色的等级信息
        public NewZoneActiveData newZoneActiveData = null;	//当前资料片信息
        public List<EpigraphSuitData> listEpigraphSuitData = null;	//当前角色的碑文使用信息
        public ForbidFunInfoList forbidFunInfoList = null;

        public DictionaryView<int, ForbidFunInfo> CacherFunInfoItems = new DictionaryView<int, ForbidFunInfo>();
        public PrestigeMedalData adendaData = null;

        //显示开服相关信息计算
        public int iLevel = -1;

        public MallSaleData MallData = null;
        public JieriXmlData JieriData = null;

        public bool IsDoingZaJinDan = false;

        public bool IsDoingYuanSuTilian = false;

        public bool IsDoingJingLingZhaoHuan = false;

        public ActivitiesData ActivitData = null;

        public bool IsArenaBattling = false;


        public bool IsYanHuangBattling = false;
        public SecreStoreInfo secreStoreInfo = null;
        public SecreStoreInfo newSecreStoreInfo = null;
        public bool DisableAutoRoad = false;			     //禁用寻路
        public bool DisableRoleInfo = false;			     //禁用查看游戏角色属性功能
        public bool WaitingForMapChange = false;		     //等待发送切换地图事件
        public bool WaitingForSystemHelp = false;		     //等待系统求助中
        public bool ShowingGamePartMap = false;			     //显示城镇大地图
        public HashSet<int> ShiJieBossSet;
        public HashSet<int> HuangJinBossSet;
        public int AlivedBossCount = 0;
        public int AlivedHuangJinBossCount = 0;
        public Dictionary<int, int[]> fuBenNeedDict;
        public Dictionary<int, int[]> fuBenNeedLevelDict;
        public List<GoodsData> equipPet;
        /// <summary>
        /// Builds a new list on every read: entries of equipPet first, then JingLingGoodsDataList.
        /// Null or empty sources are skipped, so the result can be empty but is never null. Adding
        /// to the returned list changes neither source list, though the GoodsData objects
        /// themselves are shared.
        /// </summary>
        public List<GoodsData> allPet
        {
            get
            {
                List<GoodsData> petList = new List<GoodsData>();
                if (equipPet != null && equipPet.Count > 0)
                {
                    petList.AddRange(equipPet);
                }
                if (JingLingGoodsDataList != null && JingLingGoodsDataList.Count > 0)
                {
                    petList.AddRange(JingLingGoodsDataList);
                }
                
                return petList;
            }
        }
        /// <summary>
        /// Reads the backpack through Global.Data.roleData and keeps only items whose GoodVO
        /// category equals ItemCategories.Mounts; items with no GoodVO entry are dropped. The
        /// JingLingGoodsDataList entries are appended after them. A fresh list is built on each
        /// read, so every access repeats the config lookup for every backpack item.
        /// </summary>
        public List<GoodsData> petPackList
        {
            get
            {
                List<GoodsData> petList = new List<GoodsData>();
                if (AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList != null && AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList.Count > 0)
                {
                    foreach (var item in AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList)
                    {
                        GoodVO gv = ConfigVO<GoodVO>.Instance.GetData(item.GoodsID);
                        if (gv != null)
                        {
                            if (gv.Categoriy == (int)(ItemCategories.Mounts))//!=背包里面的灵宠，需要排除
                            {
                                petList.Add(item);
                            }
                        }
                    }
                }
                if (JingLingGoodsDataList != null && JingLingGoodsDataList.Count > 0)
                {
                    petList.AddRange(JingLingGoodsDataList);
                }

                return petList;
            }
        }

        public int GameCursorImageID { get; set; }

        public int XiuXingSecs = 0;
        public List<GoodsData> xiuXingAwardList;

        public int MeditateState = (int) MeditateStates.HS_MEDITATE_OFF;
        public int MeditateSecs1 = 0;
        public int MeditateSecs2 = 0;
        public int MapCodeAtDeath = 0;

        private Server.Data.CopyTeamData _CurrentCopyTeamData = null;
        /// <summary>
        /// The setter stores the value first and then passes the same value, null included, to
        /// JoiningDataManager.CheckDuoRenFuBen on every assignment, even when the value is
        /// unchanged; writing _CurrentCopyTeamData directly skips that call.
        /// </summary>
        public Server.Data.CopyTeamData CurrentCopyTeamData
        {
            get { return _CurrentCopyTeamData; }
            set
            {
                _CurrentCopyTeamData = value;

                JoiningDataManager.CheckDuoRenFuBen(value);
            }
        }
        //--------------------------------------------------------
        //语音语文件相关属性
        //----------------------------------------------------------
        public bool IsTtsEnabled = false;//是否启用了听书功能
        //文字转语音相关属性
        public bool IsVoictToTextEnable; //其他玩家

        public int ClearPKPointCount = 0;

        public bool JingLianTips;
        public bool NewYearOpenTimeChange;
        public int AutoActivityTip;
        public FuBenInfoData ExpFuBenInfo;
        public string CopyFightID;
        
        public int MoveMode = 1; //移动模式：2为跑，1为走路

        /// <summary>
        /// Evaluated once when GData is constructed, as the ratio of the screen size at that moment
        /// to a 960 by 540 reference; a 1920 by 1080 screen gives 2.0 on both axes. Later
        /// resolution changes do not update these fields.
        /// </summary>
        public float ScreenScaleX = Screen.width / 960f;
        public float ScreenScaleY = Screen.height / 540f;

        //用于切磋求天结交中存储请求记录
        public DictionaryView<int, ChallengeInviteDataInfo> qieCuoQueue;

        //当前射灵
        public int curCaiJiNum = -1;

        public bool WingUpAlert = true;  //是否弹出翅膀不能升级可以重生提示（不接受）标记
        public bool AutoAlertBackpackIsFull = true;//是否自动弹出背包已满条件
        public bool AutoAlertDouble = true;   //是否自动弹出合服翻倍提示框开关标记
        public bool AutoTen = true;  //是否弹出是否购买使用十个的条件
        public bool AutoOneKeyTask = true;//一键师门委托提示条件弹出
        public bool AutoBuyGood = true;  //是否弹出是否自动购买药品条件
        public bool AutoSweep = true;  //是否弹出是否自动扫荡副本的条件
        public bool AutoChuanCheng = true;//是否弹出紫将进化传承的条件
        public bool AutoJiaoYiHang = true; //是否弹出交易行的条件
        public bool ShowBuyMarryRing = true;//是否弹出购买求婚戒指的条件
        public bool AutoRelife = true;//是否弹出剩余复活点为零是否开启原地复活的条件
        public bool AutoDonate = true;//是否自动捐献提示弹出条件
        public bool AutoMountUp = true;//是否自动消耗坐骑进阶丹提示弹出条件
        public bool AutoMountUpGrade = true;//是否自动消耗神羽提示弹出条件
        public bool AutoZhuLing = true;//是否自动消耗主灵提示弹出条件
        public bool AutoThearchy = true;
        public bool AutoHolyShield = true;
        public bool AutoDivination = true;
        public bool AutoLingYu = true;     //是否自动消耗灵玉的条件
        public bool AutoXingPanYunShi = true; //是否自动消耗运势符提示弹出条件
        public bool AutoFashionFuLingUseGood = true;//自动使用缺少的时装附灵道具
        public bool AutoFashionFuLingBuyGood = true;//自动购买缺少的时装附灵道具
        public bool AutoGodHead = true;//是否自动消耗神格属性点提示弹出条件
        public bool XingHenZhaoHuanTen = true;//星痕召唤十次

        public int TaskMaxFocusCount = 4;

        public string ReportStatURL = string.Empty;

        public Dictionary<int, BossData> BossInfoDict = new Dictionary<int, BossData>();
        /// <summary>
        /// new DateTime() equals DateTime.MinValue, so any real refresh time compares later than
        /// this initial value.
        /// </summary>
        public DateTime BossInfoLastRefreshTime = new DateTime();

        public QWSendList QWSendListData;
        public BangHuiDaTiData DaTiData;
        public string[] firstState;
        public string[] leijiState;

        public bool isShiMingZhi = false;

        public bool isInScene = false;

        public int ServerMaxLevel;
        public int PlayerMaxLevel;
        public int WorldExpAdd;
        public bool IsShowHuiGuiZhuanShuActivityIcon;
        public DateTime huiGuiZhuanShuActivityCloseTime;
        public bool isCallBackRole;

        #region 跨服排行相关

        public Dictionary<int, List<CopyScoreDataInfo>> CopyScoreDataInfoList = new Dictionary<int, List<CopyScoreDataInfo>>();
        #endregion

        #region 新年活动岁岁平安活动
        /// <summary>
        /// Replaced as a whole by SetNewYearActivityOpenTime; it starts empty so GetOpenTime can
        /// run before any data arrives.
        /// </summary>
        Dictionary<int, NewYearOpenTime> NewYearActivityOpenDic = new Dictionary<int, NewYearOpenTime>();
        /// <summary>
        /// A null dictionary keeps the previous table, but NewYearOpenTimeChange is raised either
        /// way, so readers of that flag see a change even when nothing was replaced. A non-null
        /// dictionary is stored by reference, so later edits by the caller show through
        /// GetOpenTime.
        /// </summary>
        public void SetNewYearActivityOpenTime(Dictionary<int, NewYearOpenTime> dic)
        {
            if (dic != null)
            {
                NewYearActivityOpenDic = dic;
            }
            NewYearOpenTimeChange = true;
        }
        /// <summary>
        /// 获取开启时间
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public NewYearOpenTime GetOpenTime(int id)
        {
            NewYearOpenTime time = null;
            // Any id without an entry returns null.
            if(NewYearActivityOpenDic.Count>=0 && NewYearActivityOpenDic.TryGetValue(id,out time))
            {
                return time;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Restores the default true on the prompt flags listed here, including QiangHuaBiCheng
        /// declared further down. WingUpAlert, XingHenZhaoHuanTen, ShowPKModeMsg, EMailAutoDel,
        /// isChuanDaoIgnoreAward and isPickingUp are not touched.
        /// </summary>
        public void ClearMsgLock()
        {
            AutoAlertBackpackIsFull = true;
            AutoAlertDouble = true;
            AutoTen = true;
            AutoChuanCheng = true;
            AutoBuyGood = true;
            AutoOneKeyTask = true;
            AutoSweep = true;
            AutoJiaoYiHang = true;
            AutoRelife = true;
            AutoDonate = true;
            AutoMountUp = true;
            AutoMountUpGrade = true;
            AutoThearchy = true;
            AutoZhuLing = true;
            AutoHolyShield = true;
            AutoLingYu = true;
            AutoFashionFuLingUseGood = true;
            AutoFashionFuLingBuyGood = true;
            AutoGodHead = true;

            ShowBuyMarryRing = true;
            AutoXingPanYunShi = true;
            AutoDivination = true;
            QiangHuaBiCheng = true;
        }

        /// <summary>
        /// Computed on each read from roleData.ZhuanZhiID through AdvanceVO.GetZhuanZhiLvByID;
        /// roleData comes from the current session, so the session must already hold role data.
        /// </summary>
        public int ZhuanZhiLv
        {
            get { return AdvanceVO.GetZhuanZhiLvByID(roleData.ZhuanZhiID); }
        }
        
        /// <summary>
        /// 消息设置-弹出PK模式变更
        /// </summary>
        public bool ShowPKModeMsg = true;

        /// <summary>
        /// 消息设置-弹出强化彩虹石
        /// </summary>
        public bool QiangHuaBiCheng = true;

        /// <summary>
        /// 是否启动单个邮件删除
        /// </summary>
        public bool EMailAutoDel = true;

        /// <summary>
        /// 传世神兵省略
        /// </summary>
        public bool isChuanDaoIgnoreAward = true;//默认是开启

        /// <summary>
        /// 是否开启自动拾取
        /// </summary>
        public bool isPickingUp = true;

        /// <summary>
        /// 平台QQ好友的平台信息
        /// </summary>
        private Dictionary<string, Msdk.PersonInfo> m_PlatformFriend = null;
        private Msdk.PersonInfo m_RolePlatformData;
        public Msdk.PersonInfo RolePlatformData
        {
            get { return m_RolePlatformData; }
        }

        /// <summary>
        /// 设置好友头像， 昵称等信息
        /// </summary>
        /// <param name="info"></param>
        public void SetPlatformFriendInfo(Msdk.PersonInfo info)
        {
            if (info == null)
                return;

            // An empty openId, or one equal to the logged-in UserID, marks the record as the
            // player's own: it becomes RolePlatformData before ShareManager.SendPlatInfoToServer
            // runs, and then GFMPlugin is initialised with it.
            if (string.IsNullOrEmpty(info.openId) || (string.Equals(info.openId, AldaRix.GameEngine.Logic.Global.Data.UserID)))
            {
                m_RolePlatformData = info;
                ShareManager.SendPlatInfoToServer();//自己的信息发送到服务器缓存

                GFMPlugin.Instance.Init(info);
            }

            // The cache is created on first use, and the player's own record is stored in it as
            // well, under its openId.
            if (m_PlatformFriend == null)
                m_PlatformFriend = new Dictionary<string, Msdk.PersonInfo>();

            // Add for a new openId and index assignment for a known one; either way the newest
            // info replaces any earlier entry.
            if (!m_PlatformFriend.ContainsKey(info.openId))
            {
                m_PlatformFriend.Add(info.openId, info);
            }
            else
            {
                m_PlatformFriend[info.openId] = info;
            }
        }
        /// <summary>
        /// 获取好友的平台信息(名字，头像链接)
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public Msdk.PersonInfo GetPlatformFriendInfo(string uid)
        {
            // Null when nothing has been cached yet or uid has no entry; keys use the default
            // ordinal, case-sensitive string comparison of Dictionary.
            if (m_PlatformFriend != null && m_PlatformFriend.ContainsKey(uid))
                return m_PlatformFriend[uid];

            return null;
        }

        /// <summary>
        /// 清空QQ，Wx好友的平台数据存储
        /// </summary>
        public void ClearPlatFriendData()
        {
            // Empties each inner uid map and then the outer platform map; m_PlatformFriend and
            // RolePlatformData are left as they are. Clearing the inner maps first means any
            // outside reference to an inner map also sees it empty.
            if (null != this.mPlateServerRoleDatas)
            {
                foreach (var v in this.mPlateServerRoleDatas)
                {
                    if (null == v.Value)
                        continue;
                    this.mPlateServerRoleDatas[v.Key].Clear();
                }
                this.mPlateServerRoleDatas.Clear();
            }
            Debug.LogError("清空平台好友内存数据缓存");
        }

        //查找QQ或微信ID对应的服务器信息
        private Dictionary<Server.Data.PlatformType, Dictionary<string, Server.Data.PlatServerRoleData>> mPlateServerRoleDatas = new Dictionary<PlatformType, Dictionary<string, PlatServerRoleData>>();

        /// <summary>
        /// Returns the live struct enumerator of the outer map; adding or removing platforms while
        /// it is in use invalidates it, as with any Dictionary enumerator.
        /// </summary>
        public System.Collections.Generic.Dictionary<Server.Data.PlatformType, System.Collections.Generic.Dictionary<string, Server.Data.PlatServerRoleData>>.Enumerator GetPlatServerRoleDataEnum()
        {
            return mPlateServerRoleDatas.GetEnumerator();
        }

        /// <summary>
        /// When the platform has no map, itr enumerates a new empty dictionary and the result is
        /// false, so callers can loop over itr without checking the return value.
        /// </summary>
        public bool TryGetPlatEnumerator(PlatformType pt, out Dictionary<string, PlatServerRoleData>.Enumerator itr)
        {
            Dictionary<string, PlatServerRoleData> d;
            if (mPlateServerRoleDatas.TryGetValue(pt, out d))
            {
                itr = d.GetEnumerator();
                return true;
            }
            else
            {
                itr = new Dictionary<string, PlatServerRoleData>().GetEnumerator();
                return false;
            }
        }

        /// <summary>
        /// QWType "2" selects Android and "1" selects WX; every other value, null included, falls
        /// through to IOS. The platform map and the uid entry are created on demand, and then
        /// SetData receives the unit and updatTimeTick. Example: a unit with QWType "1" and uid
        /// "abc" ends up in mPlateServerRoleDatas[WX]["abc"].
        /// </summary>
        public void SetPlatServerData(Server.Data.QWUnit data, bool updatTimeTick = true)
        {
            if (null == data)
                return;

            Server.Data.PlatformType pt = Server.Data.PlatformType.IOS;
            if (data.QWType == "2")
            {
                pt = Server.Data.PlatformType.Android;
            }
            else if (data.QWType == "1")
            {
                pt = Server.Data.PlatformType.WX;
            }

            if (!mPlateServerRoleDatas.ContainsKey(pt))
                mPlateServerRoleDatas.Add(pt, new Dictionary<string, Server.Data.PlatServerRoleData>());

            if (!mPlateServerRoleDatas[pt].ContainsKey(data.uid))
                mPlateServerRoleDatas[pt][data.uid] = new Server.Data.PlatServerRoleData();

            mPlateServerRoleDatas[pt][data.uid].SetData(data, updatTimeTick);
        }

        /// <summary>
        /// Walks the platform's uid map comparing keys with string.Equals, which is ordinal,
        /// instead of indexing it, and skips null values. The result matches a key lookup, except
        /// that a uid stored with a null value yields null. A null or empty uid returns null at
        /// once.
        /// </summary>
        public Server.Data.PlatServerRoleData GetPlatServerRoleData(string uid, Server.Data.PlatformType platType)
        {
            if (string.IsNullOrEmpty(uid))
                return null;

            if (mPlateServerRoleDatas != null && mPlateServerRoleDatas.ContainsKey(platType))
            {
                foreach (var pairs in mPlateServerRoleDatas[platType])
                {
                    if (null == pairs.Value)
                        continue;
                    if (string.Equals(pairs.Key, uid))
                        return pairs.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Null when no PlatServerRoleData exists for this uid and platform; otherwise that entry's
        /// data for the given OSType.
        /// </summary>
        public Server.Data.QWUnit GetServerRoleData(string uid, Server.Data.PlatformType pt, Server.Data.OSType ot)
        {
            var platServerRoleData = this.GetPlatServerRoleData(uid, pt);
            if (null != platServerRoleData)
            {
                return platServerRoleData.GetData(ot);
            }

            return null;
        }

        /// <summary>
        /// DateTime.MaxValue is the result when there is no record, so a missing record compares
        /// later than every real creation time.
        /// </summary>
        public DateTime GetServerRoleTick(string uid, Server.Data.PlatformType pt, Server.Data.OSType ot)
        {
            var platServerRoleData = this.GetPlatServerRoleData(uid, pt);
            if (null != platServerRoleData)
            {
                return platServerRoleData.GetCreateTime(ot);
            }

            return DateTime.MaxValue;
        }

        #region 时装，衣柜相关

        /// <summary>
        /// Updates the role's outfit slot in place or appends one. FashionDyes slots are matched by
        /// both category and bagIndex, so dye slots with different bagIndex values stay apart;
        /// every other category matches the first slot of that category only. A goodId of -1 keeps
        /// the stored goodId, and for non-dye slots a bagIndex of -1 keeps the stored bagIndex.
        /// forgeStar is always overwritten, so leaving it out resets it to 0.
        /// </summary>
        public void UpdateSurfaceData(int roleID, long dbID, int itemCategoriy, bool show, int goodId = -1, bool isAutoAdd = true, int bagIndex = -1, int ForgeStar = 0)
        {
            List<Server.Data.SurfaceData> surfaceList = this.GetSurfaceList(roleID);

            // GetSurfaceList returns null only when the role is neither the player nor in
            // OtherRoles; nothing is updated then.
            if (surfaceList == null) return;
            //染色时装都是(263)
            if (itemCategoriy == (int)AldaRix.GameEngine.Logic.ItemCategories.FashionDyes)
            {
                for (int i = 0; i < surfaceList.Count; i++)
                {
                    Server.Data.SurfaceData sd = surfaceList[i];
                    if (sd.categoriy == (int)AldaRix.GameEngine.Logic.ItemCategories.FashionDyes && sd.bagIndex == bagIndex)
                    {
                        sd.goods_dbid = dbID;

                        if (goodId != -1)
                        {
                            sd.goodId = goodId;
                        }

                        sd.state = (show ? 1 : 0);

                        sd.forgeStar = ForgeStar;
                        return;
                    }
                }
            }
            else
            {
                for (int i = 0; i < surfaceList.Count; i++)
                {
                    Server.Data.SurfaceData sd = surfaceList[i];
                    if (sd.categoriy == itemCategoriy)
                    {
                        sd.goods_dbid = dbID;

                        if (goodId != -1)
                        {
                            sd.goodId = goodId;
                        }

                        sd.state = (show ? 1 : 0);

                        if (bagIndex != -1)
                        {
                            sd.bagIndex = bagIndex;
                        }

                        sd.forgeStar = ForgeStar;

                        return;
                    }
                }
            }

            // Reached only when no slot matched. The new slot takes the raw arguments, so a goodId
            // or bagIndex of -1 is stored as -1 here rather than skipped. Example:
            // UpdateSurfaceData(rid, 55, hatCategory, true) on a role with no slot of that
            // category appends {goods_dbid 55, state 1, goodId -1, bagIndex -1, forgeStar 0}.
            if (isAutoAdd)
            {
                Server.Data.SurfaceData sd = new Server.Data.SurfaceData();
                sd.rid = roleID;
                sd.goods_dbid = dbID;
                sd.categoriy = itemCategoriy;
                sd.state = (show ? 1 : 0);

                sd.goodId = goodId;
                sd.bagIndex = bagIndex;
                sd.forgeStar = ForgeStar;
                surfaceList.Add(sd);
            }
        }

        /// <summary>
        /// Changes only the first slot holding dbID; other fields and other slots are untouched,
        /// and a dbID that is not found is ignored without any signal.
        /// </summary>
        public void SetSurfaceDataState(int roleID, long dbID, bool show)
        {
            List<Server.Data.SurfaceData> surfaceList = this.GetSurfaceList(roleID);

            if (surfaceList == null) return;

            for (int i = 0; i < surfaceList.Count; i++)
            {
                Server.Data.SurfaceData sd = surfaceList[i];
                if (sd.goods_dbid == dbID)
                {

                    sd.state = (show ? 1 : 0);

                    return;
                }
            }
        }

        /// <summary>
        /// Mirrors an outfit slot change onto another role's GoodsDataList without touching the
        /// SurfaceData itself. The player's own role, and ids missing from OtherRoles, return null.
        /// The slot is located the same way UpdateSurfaceData locates it, and its stored goods_dbid
        /// is read as the item currently in it, so the outcome depends on whether that slot has
        /// already been updated for this change.
        /// </summary>
        public Server.Data.GoodsData UpdateOtherRoleGoodsDataListBySurfaceData(int roleID, long dbID, int itemCategoriy, bool show, int goodId, int bagIndex)
        {
            GoodsData data = null;
            if (roleID == Global.Data.roleData.RoleID)
                return data;

            RoleData role = null;
            if (false == OtherRoles.TryGetValue(roleID, out role))
                return data;

            if (null == role) return data;

            var surfaceList = role.surfaceList;

            if (surfaceList == null) 
                return data;

            SurfaceData sd = null;

            if (itemCategoriy == (int)ItemCategories.FashionDyes)
            {
                for (int i = 0; i < surfaceList.Count; i++)
                {
                    Server.Data.SurfaceData surface = surfaceList[i];
                    if (surface.categoriy == (int)ItemCategories.FashionDyes && surface.bagIndex == bagIndex)
                    {
                        sd = surface;break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < surfaceList.Count; i++)
                {
                     Server.Data.SurfaceData surface = surfaceList[i];
                    if (surface.categoriy == itemCategoriy)
                    {
                        sd = surface;break;
                    }
                }
            }

            if (null == sd)
                return data;

            // Example: the slot holds 100 and dbID is 200, so goods 200 is updated or created and
            // returned, while goods 100 keeps its Using value. With dbID 0, goods 100 is returned
            // unchanged.
            long suupdgoods_dbid = sd.goods_dbid;
            long goods_dbid = dbID;

            // Same item: it is updated only when it is already in the role's goods list; otherwise
            // null is returned.
            if (suupdgoods_dbid == goods_dbid)
            {
                var gd = GoodsManager.GetGoodsDataByDbID(suupdgoods_dbid, role.GoodsDataList);
                if (null != gd)
                {
                    gd.BagIndex = bagIndex;
                    gd.Using =  (show ? 1 : 0);
                }

                data = gd;
            }
            else
            {
                // The old item becomes the result only when dbID is 0; when dbID is non-zero the
                // branch below overwrites data.
                if (0 != suupdgoods_dbid)
                {
                    var gd = GoodsManager.GetGoodsDataByDbID(suupdgoods_dbid, role.GoodsDataList);
                    data = gd;
                }
                if (0 != goods_dbid)
                {
                    var gd = GoodsManager.GetGoodsDataByDbID(goods_dbid, role.GoodsDataList);
                    // A missing item is created with only Id, GoodsID, BagIndex and Using set and
                    // is appended to the role's GoodsDataList; all other GoodsData fields keep
                    // their defaults.
                    if (null == gd)
                    {
                        gd = new GoodsData();
                        gd.Id = dbID;
                        gd.GoodsID = goodId;
                        gd.BagIndex = bagIndex;
                        gd.Using =  (show ? 1 : 0);

                        role.GoodsDataList.Add(gd);
                    }
                    else
                    {
                        gd.BagIndex = bagIndex;
                        gd.Using = (show ? 1 : 0);
                    }

                    data = gd;
                }
            }

            return data;
        }

        /// <summary>
        /// Picks the player's roleData when rid matches Global.Data.roleData.RoleID, otherwise
        /// looks the id up in OtherRoles. A role with no surfaceList gets an empty one attached, so
        /// the returned list is live and edits through it change the role; null means the role is
        /// unknown.
        /// </summary>
        public List<Server.Data.SurfaceData> GetSurfaceList(int rid)
        {
            List<Server.Data.SurfaceData> list = null;

            RoleData role = null;

            if (rid != Global.Data.roleData.RoleID)
            {
                this.OtherRoles.TryGetValue(rid, out role);
            }
            else
            {
                role = this.roleData;
            }
            if (role == null) return null;
            list = role.surfaceList;

            if (null == list)
            {
                list = new List<Server.Data.SurfaceData>();
                role.surfaceList = list;
            }

            return list;
        }

        /// <summary>
        /// Blanks the first slot holding dbID instead of removing it, keeping its category and
        /// bagIndex so that UpdateSurfaceData can refill it later by category; the filtering
        /// GetSurfaceData overload skips it because its goods_dbid is now 0.
        /// </summary>
        public void RemoveSurfaceData(int roleID, long dbID)
        {
             List<Server.Data.SurfaceData> surfaceList = this.GetSurfaceList(roleID);

            if (surfaceList == null) return;

            for (int i = 0; i < surfaceList.Count; i++)
            {
                 Server.Data.SurfaceData sd = surfaceList[i];
                if (sd.goods_dbid == dbID)
                {
                    sd.goodId = 0;
                    sd.goods_dbid = 0;
                    sd.state = 0;
                    sd.forgeStar = 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the passed dictionary itself rather than a copy, and adds an empty list for every
        /// key from 1 to WardRobeType.EquipFacadeAll that is missing, so those keys can be indexed
        /// without checks. A null or empty input is replaced by a new dictionary filled the same
        /// way; any extra keys in the input are kept.
        /// </summary>
        public void SetWardRobeAndFacadeData(System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Server.Data.SurfaceChestPositionProto>> dic)
        {
            if (null != dic && dic.Count > 0)
            {
                m_SurfaceChestList = dic;
                // 补全空的衣柜列表
                for (int i = 1; i <= (int)WardRobeType.EquipFacadeAll; ++i)
                {
                    if(m_SurfaceChestList.ContainsKey(i) == false)
                        m_SurfaceChestList.Add(i, new List<SurfaceChestPositionProto>());
                }
            }
            else
            {
                m_SurfaceChestList = new Dictionary<int, List<SurfaceChestPositionProto>>();
                // 补全空的衣柜列表
                for (int i = 1; i <= (int)WardRobeType.EquipFacadeAll; ++i)
                {
                    if (m_SurfaceChestList.ContainsKey(i) == false)
                        m_SurfaceChestList.Add(i, new List<SurfaceChestPositionProto>());
                }
            }
        }

        public void SetWardRobeData(long id)
        {
           
        }

        /// <summary>
        /// Returns the first slot whose goods_dbid equals dbID. Blanked slots hold goods_dbid 0, so
        /// a dbID of 0 returns the first blanked slot, if there is one.
        /// </summary>
        public Server.Data.SurfaceData GetSurfaceData(int roleID, long dbID)
        {
             List<Server.Data.SurfaceData> surfaceList = this.GetSurfaceList(roleID);
            if (surfaceList == null) return null;

            if (surfaceList != null)
            {
                for (int i = 0; i < surfaceList.Count; i++)
                {
                     Server.Data.SurfaceData sd = surfaceList[i];
                    if (sd.goods_dbid == dbID)
                    {
                        return sd;
                    }
                }
            }

            return null;
        }

        public System.Collections.Generic.List<Server.Data.SurfaceData> GetSurfaceData(OutFitTypeEnum typeEnum, bool isNeedVisible = false)
        {
            // Shortcut for the current player, going through Global.Data.roleData.
            return GetSurfaceData(Global.Data.roleData, typeEnum, isNeedVisible);
        }

        public Server.Data.SurfaceData GetFirstSurfaceData(OutFitTypeEnum typeEnum, bool isNeedVisible = false)
        {
            return GetFirstSurfaceData(Global.Data.roleData, typeEnum, isNeedVisible);
        }

        public Server.Data.SurfaceData GetFirstSurfaceData(Server.Data.RoleData roleData, OutFitTypeEnum typeEnum, bool isNeedVisible = false)
        {
            // Gives the first match in list order, or null when the role has no surfaceList or
            // nothing passes the filter.
            var list = GetSurfaceData(roleData, typeEnum, isNeedVisible);
            if(null != list && list.Count > 0)
            {
                return list[0];
            }

            return null;
        }
        
        public Server.Data.SurfaceData GetFirstSurfaceData(int roleId, OutFitTypeEnum typeEnum, bool isNeedVisible = false)
        {
            Server.Data.RoleData role = null;
            // An id that is not in OtherRoles leaves role null, which makes the call below return
            // null.
            if (roleId != Global.Data.roleData.RoleID)
                OtherRoles.TryGetValue(roleId, out role);
            else
                role = roleData;
            return GetFirstSurfaceData(role, typeEnum, isNeedVisible);
        }

        public Server.Data.SurfaceData GetFirstSurfaceData(System.Collections.Generic.List<Server.Data.SurfaceData> surfaceList, OutFitTypeEnum typeEnum, bool isNeedVisible = false)
        {
            var list = GetSurfaceData(surfaceList, typeEnum, isNeedVisible);
            if (null != list && list.Count > 0)
            {
                return list[0];
            }

            return null;
        }

        public System.Collections.Generic.List<Server.Data.SurfaceData> GetSurfaceData(Server.Data.RoleData roleData,OutFitTypeEnum typeEnum, bool isNeedVisible=false)
        {
            if (null == roleData)
                return null;
            System.Collections.Generic.List<Server.Data.SurfaceData> surfaceList = roleData.surfaceList;
            if (surfaceList == null)
                return null;

            return GetSurfaceData(surfaceList, typeEnum, isNeedVisible);
        }

        public System.Collections.Generic.List<Server.Data.SurfaceData> GetSurfaceData(System.Collections.Generic.List<Server.Data.SurfaceData> surfaceList, OutFitTypeEnum typeEnum, bool isNeedVisible = false)
        {
            // Filters slots into a new list and returns an empty list, not null, when nothing
            // matches. Slots with goods_dbid 0 or less are skipped, so blanked slots never appear.
            // With isNeedVisible only state 1 passes, otherwise state is ignored, and every kept
            // slot must also pass isAvailable. Cloth uses the inclusive category range Fashion to
            // FashionHat, so it depends on the numeric order of ItemCategories.
            if (null == surfaceList)
                return null;

            System.Collections.Generic.List<Server.Data.SurfaceData> clothes = new System.Collections.Generic.List<Server.Data.SurfaceData>();

            if (surfaceList != null)
            {
                for (int i = 0; i < surfaceList.Count; i++)
                {
                    Server.Data.SurfaceData sd = surfaceList[i];
                    if (sd.goods_dbid <= 0)
                        continue;
                    if (typeEnum == OutFitTypeEnum.Cloth)
                    {
                        if (sd.categoriy >= (int)AldaRix.GameEngine.Logic.ItemCategories.Fashion && sd.categoriy <= (int)AldaRix.GameEngine.Logic.ItemCategories.FashionHat)
                        {
                            if ((isNeedVisible && sd.state == 1) || !isNeedVisible)
                            {

                                if (sd.isAvailable())
                                {
                                    clothes.Add(sd);
                                }
                            }
                        }
                    }
                    else if (typeEnum == OutFitTypeEnum.Weapon)
                    {
                        // Weapons are identified by GoodsManager.IsFashionWeapon rather than by
                        // one fixed category.
                        if (GoodsManager.IsFashionWeapon((AldaRix.GameEngine.Logic.ItemCategories)sd.categoriy))
                        {
                            if ((isNeedVisible && sd.state == 1) || !isNeedVisible)
                            {

                                if (sd.isAvailable())
                                {
                                    clothes.Add(sd);
                                }
                            }
                        }
                    }
                    else if (typeEnum == OutFitTypeEnum.HunQi)
                    {
                        if (sd.categoriy == (int)AldaRix.GameEngine.Logic.ItemCategories.Soulweapon)
                        {
                            if ((isNeedVisible && sd.state == 1) || !isNeedVisible)
                            {
                                if (sd.isAvailable())
                                {
                                    clothes.Add(sd);
                                }
                            }
                        }
                    }
                    else if (typeEnum == OutFitTypeEnum.Wing)
                    {
                        if (sd.categoriy == (int)AldaRix.GameEngine.Logic.ItemCategories.Wings)
                        {
                            if ((isNeedVisible && sd.state == 1) || !isNeedVisible)
                            {
                                if (sd.isAvailable())
                                {
                                    clothes.Add(sd);
                                }
                            }
                        }
                    }
                    else if (typeEnum == OutFitTypeEnum.Mount)
                    {
                    }
                }
            }

            return clothes;
        }

        public Server.Data.GoodsData GetGoodsDataBySurfaceData(Server.Data.SurfaceData surfaceData)
        {
            if (null == surfaceData)
                return null;

            // Looks the item up by the slot's goods_dbid through GoodsManager.GetGoodsDataByDbID,
            // passing a null list; a null slot returns null before any lookup.
            Server.Data.GoodsData gData = GoodsManager.GetGoodsDataByDbID(surfaceData.goods_dbid, null);

            return gData;
        }
        #endregion

        #region 帮会关系相关数据

        public void ClearBangHuiRelationData()
        {
            // Drops both cached relation sets; the relation queries then report no relation until
            // AddBangHuiEnemy supplies data again.
            mBangHuiEnemyListData = null;
            mBangHuiLeagueData = null;

        }

        public BangHuiEnemyListData mBangHuiEnemyListData ;
        public BangHuiLeagueData mBangHuiLeagueData ;

        public void AddBangHuiEnemy(BangHuiEnemyListData data)
        {
            // The first call adopts the passed object itself as the stored set; later calls append
            // its entries without checking for duplicates, so adding the same enemy twice stores
            // it twice.
            if (mBangHuiEnemyListData == null)
            {
                mBangHuiEnemyListData = data;
            }
            else
            {
                if (mBangHuiEnemyListData.listBangHuiEnemyData == null)
                {
                    mBangHuiEnemyListData.listBangHuiEnemyData = data.listBangHuiEnemyData;
                }
                else
                {
                    mBangHuiEnemyListData.listBangHuiEnemyData.AddRange(data.listBangHuiEnemyData);
                }
            }
        }

        public void RemoveBangHuiEnemy(BangHuiEnemyListData data)
        {
            if (mBangHuiEnemyListData == null)
                return;

            if (data.listBangHuiEnemyData != null && mBangHuiEnemyListData.listBangHuiEnemyData != null)
            {
                // For each incoming entry, removes the first stored entry with the same
                // nEnemyBHID; nZoneID is not compared, and one stored copy is removed per incoming
                // entry. Example: stored [7, 7, 9] with incoming [7] leaves [7, 9].
                for (int j = 0; j < data.listBangHuiEnemyData.Count; j++)
                {
                    BangHuiEnemyData bEnemyData = data.listBangHuiEnemyData[j];
                    for (int i = 0; i < mBangHuiEnemyListData.listBangHuiEnemyData.Count; i++)
                    {
                        if (mBangHuiEnemyListData.listBangHuiEnemyData[i].nEnemyBHID == bEnemyData.nEnemyBHID)
                        {
                            mBangHuiEnemyListData.listBangHuiEnemyData.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
        }

        public bool IsBangHuiEnemy(GSprite sprite)
        {
            // Only sprites of type Other that are RoleSpriteBase are checked, using their
            // FactionID and RoleZoneID; every other sprite counts as not an enemy.
            if (sprite.SpriteType == GSpriteTypes.Other)
            {
                var info = sprite as RoleSpriteBase;
                
                if (info != null)
                {
                    return IsBangHuiEnemy(info.FactionID, info.RoleZoneID);
                }
            }

            return false;
        }

        public bool IsBangHuiEnemy(int bhID, int nZoneID)
        {
            // False at once when bhID is not positive or the player has no guild; the guild check
            // applies only when Global.Data and its roleData exist. A match needs both bhID and
            // nZoneID, only JieDing and Declare count, and the loop keeps scanning past a matching
            // entry that has another relation.
            if (bhID <= 0 || (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.Faction <= 0))
            {
                return false;
            }
            if (mBangHuiEnemyListData != null && mBangHuiEnemyListData.listBangHuiEnemyData != null)
            {
                for (int enemyIndex = 0; enemyIndex < mBangHuiEnemyListData.listBangHuiEnemyData.Count; enemyIndex++)
                {
                    if (mBangHuiEnemyListData.listBangHuiEnemyData[enemyIndex].nEnemyBHID == bhID && mBangHuiEnemyListData.listBangHuiEnemyData[enemyIndex].nZoneID == nZoneID)
                    {
                        if (mBangHuiEnemyListData.listBangHuiEnemyData[enemyIndex].RelationShip == BangHuiRelationShip.JieDing ||
                            mBangHuiEnemyListData.listBangHuiEnemyData[enemyIndex].RelationShip == BangHuiRelationShip.Declare)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public bool IsBangHuiLeague(int bhID, int nZoneID)
        {
            // League relations are read from the same mBangHuiEnemyListData list, looking for a
            // League entry with matching guild and zone; mBangHuiLeagueData is not consulted.
            if (bhID <= 0 || Global.Data.roleData.Faction <= 0)
            {
                return false;
            }
            if (mBangHuiEnemyListData != null && mBangHuiEnemyListData.listBangHuiEnemyData != null)
            {
                for (int enemyIndex = 0; enemyIndex < mBangHuiEnemyListData.listBangHuiEnemyData.Count; enemyIndex++)
                {
                    if (mBangHuiEnemyListData.listBangHuiEnemyData[enemyIndex].nEnemyBHID == bhID && mBangHuiEnemyListData.listBangHuiEnemyData[enemyIndex].nZoneID == nZoneID)
                    {
                        if (mBangHuiEnemyListData.listBangHuiEnemyData[enemyIndex].RelationShip == BangHuiRelationShip.League)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public bool CanShowBaoHuiEmemyFlag()
        {
            // Normal and BossFamily scenes always allow the flag; any other scene class allows it
            // only on a map for which Global.isKuaFuMap returns true.
            switch (Global.GetMapSceneUIClass())
            {
                case AldaRix.GameFramework.Logic.SceneUIClasses.Normal:
                case AldaRix.GameFramework.Logic.SceneUIClasses.BossFamily:
                    {
                        return true;
                    }
                default:
                    {
                        bool ret = Global.isKuaFuMap();
                        return ret;
                    }
            }
        }

        public BangHuiRelationShip GetBangHuiRelationShip(int bhID, int zoneID)
        {
            // The player's own guild in the player's own zone reports Unknown, as does any guild
            // missing from the list; otherwise the relation of the first matching entry is
            // returned.
            if (bhID == Global.Data.roleData.Faction && zoneID == Global.Data.roleData.ZoneID)
                return BangHuiRelationShip.Unknown;

            if (mBangHuiEnemyListData != null && mBangHuiEnemyListData.listBangHuiEnemyData != null)
            {
                for (int enemyIndex = 0; enemyIndex < mBangHuiEnemyListData.listBangHuiEnemyData.Count; enemyIndex++)
                {
                    if (mBangHuiEnemyListData.listBangHuiEnemyData[enemyIndex].nEnemyBHID == bhID && mBangHuiEnemyListData.listBangHuiEnemyData[enemyIndex].nZoneID == zoneID)
                    {
                        return mBangHuiEnemyListData.listBangHuiEnemyData[enemyIndex].RelationShip;
                    }
                }
            }

            return BangHuiRelationShip.Unknown;
        }

        public BangHuiEnemyData GetBangHuiEnemyData(int bhID, int zoneID)
        {
            // Same lookup as GetBangHuiRelationShip, but it returns the entry itself, and null for
            // the player's own guild or when nothing matches.
            if (bhID == Global.Data.roleData.Faction && zoneID == Global.Data.roleData.ZoneID)
                return null;

            if (mBangHuiEnemyListData != null && mBangHuiEnemyListData.listBangHuiEnemyData != null)
            {
                for (int enemyIndex = 0; enemyIndex < mBangHuiEnemyListData.listBangHuiEnemyData.Count; enemyIndex++)
                {
                    if (mBangHuiEnemyListData.listBangHuiEnemyData[enemyIndex].nEnemyBHID == bhID && mBangHuiEnemyListData.listBangHuiEnemyData[enemyIndex].nZoneID == zoneID)
                    {
                        return mBangHuiEnemyListData.listBangHuiEnemyData[enemyIndex];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 是否还能联盟
        /// </summary>
        /// <returns></returns>
        public bool CanBeLeague()
        {
            // Counts League entries and allows another only while the count is below the
            // ZMJMMaxNum system parameter. Example: a limit of 3 gives true with 2 leagues and
            // false with 3; a limit of 0 always gives false.
            int iLegueNum = ConfigSystemParam.GetSystemParamIntNumByName("ZMJMMaxNum");
            int count = 0;
            if (mBangHuiEnemyListData != null && mBangHuiEnemyListData.listBangHuiEnemyData != null)
            {
                for (int enemyIndex = 0; enemyIndex < mBangHuiEnemyListData.listBangHuiEnemyData.Count; enemyIndex++)
                {
                    if (mBangHuiEnemyListData.listBangHuiEnemyData[enemyIndex].RelationShip == BangHuiRelationShip.League)
                    {
                        count++;
                    }
                }
            }

            return (count < iLegueNum);
        }

        /// <summary>
        /// 是否还能主动宣战
        /// </summary>
        /// <returns></returns>
        public bool CanDeclareBangHui()
        {
            // Same counting as CanBeLeague, but over Declare entries and against the
            // ZMXZZhuDongNum limit; JieDing entries are not counted.
            int iLegueNum = ConfigSystemParam.GetSystemParamIntNumByName("ZMXZZhuDongNum");

            int count = 0;

            if (mBangHuiEnemyListData != null && mBangHuiEnemyListData.listBangHuiEnemyData != null)
            {
                for (int enemyIndex = 0; enemyIndex < mBangHuiEnemyListData.listBangHuiEnemyData.Count; enemyIndex++)
                {
                    if (mBangHuiEnemyListData.listBangHuiEnemyData[enemyIndex].RelationShip == BangHuiRelationShip.Declare)
                    {
                        count++;
                    }
                }
            }

            return (count < iLegueNum);
        }

        #endregion 
    }
}
