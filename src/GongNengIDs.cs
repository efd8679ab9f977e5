/// <summary>
/// Feature identifiers. Several names share one value (BaiTan/JiShou, GuZhanChang/ShiLianZhiDi,
/// Qianghua/QiangHua, LuoLanChengZhan/ShaBaKe). Such names compare equal, so a switch cannot have a
/// case for both. Enum.ToString returns only one of them.
/// </summary>
public enum GongNengIDs
{
    /// <summary>
    /// Sentinel for "no feature". It is negative so it cannot collide with any real identifier.
    /// </summary>
    None = -1,
    /// <summary>
    /// 激活伴侣属性功能
    /// </summary>
    QinMiDu = 2917,
    /// <summary>
    /// Members are not in numeric order. Check the whole enum for an existing value before adding a
    /// new one.
    /// </summary>
    ZhiGouHuoDong = 2918,
    /// <summary>
    /// 祈福
    /// </summary>
    QiFu = 1,
    /// <summary>
    /// 摆摊、继任
    /// </summary>
    BaiTan = 2,
    /// <summary>
    /// Same value as BaiTan. Code that tests either name matches both.
    /// </summary>
    JiShou = 2,
    /// <summary>
    /// 合成
    /// </summary>
    HeCheng = 8,
    /// <summary>
    /// 竞技场
    /// </summary>
    JingJiChang = 11,
    GamePayerRolePartChiBang = 19,// 翅膀系统
    MingXiang = 14,
    ChiBangStrong = 20, // 翅膀强化功能
    ShiLuoZhiTa = 21, //失落之塔
    GuZhanChang = 22, //古战场
    /// <summary>
    /// Same value as GuZhanChang, so the two are indistinguishable at runtime.
    /// </summary>
    ShiLianZhiDi = 22, // 试炼之地

    XiLian = 31, // 洗练
    GamePayerRolePartXingZuo = 32, // 星座

    RiChangRenWu = 35,
    /// <summary>
    /// 悬赏
    /// </summary>
    XuanShangTask = 36,
    ZhanHun = 37,
    /// <summary>
    /// 指引任务
    /// </summary>
    zhiXianTask = 38,

    TaoFaRenWu = 41,
    YuanSuHeart = 43,
    LieQuYuanSu = 45,
    ZhuLing = 51,
    ZhuHun = 52,
    ChengJiuFuWen = 53,
    ZaiZao = 54,
    ShengWangXunZhang = 55,
    /// <summary>
    /// 跨服幻影寺院
    /// </summary>
    KuafuHuanyingsiyuan = 57,
    /// <summary>
    /// 异冢云典
    /// </summary>
    YiBoYunTian = 58,
    MiJi = 59,
    ZhuanSheng = 60,
    DouLi = 61,
    Stone = 62,
    Qianghua = 63,
    /// <summary>
    /// Same value as Qianghua. Both spellings exist, so either can be used interchangeably.
    /// </summary>
    QiangHua = 63,
    YueKa = 64,
    MergeEquip = 65,
    /// <summary>
    /// 秘籍合并
    /// </summary>
    MergeMiJi = 66,
    /// <summary>
    /// 强化商店合并
    /// </summary>
    MergeQiangHuaStore = 67,
    FuLiOnline = 68,
    FuLiEveryDay = 69,
    NewYearLogin = 70,
    FuLiLevel = 71,
    NewYearChargeKing = 72,
    NewYearTotalConsume = 73,
    FriendSystem = 74,
    BangHuiSystem = 75,
    XunBao = 76,
    /// <summary>
    /// 每日零点系统
    /// </summary>
    DayChange = 77,
    /// <summary>
    /// 装备主灵系统
    /// </summary>
    EquipZhuLing = 78,
    RongLian = 79,
    FuLiJiHuoMa = 80,
    KuangDong = 81,//狂暴
    Marriage = 84,//伴侣
    ZhanMengGuanLi = 110, // 战盟管理
    WuZiCaiJi = 112, // 物资采集
    ZhanMengRiChang = 116, // 战盟日常
    RedBag = 180, // 红包
    ZhanMengXuanZhan = 181,
    ZhanMengJieMeng = 182,
    ZhanMengSkill = 183,
    YongZheShiLian = 301, // 勇者试练
    TieXueLuJing = 302, // 铁血征程
    ZhengZhanLongBao = 303, // 争霸龙堡
    ChuanChen = 305,
    ZhanMengHuZhu = 310, // 战盟呼驻令(和活动无关，只是一个呼驻功能)
    GeRenYunShi = 311, // 个人运势
    KaiFuHuoDong = 330,
    VipTiYan = 331,
    GongNengYuGao = 332,
    QieCuo = 350,
    MingWen = 351,
    KFTask = 352,
    Fashion = 353, // 时装
    JingLian = 354, // 精炼

    FashionCloset = 355, // 衣橱
    ShengTianTa = 356,
    Flower = 357, // 鲜花榜

    NewShenMiShangRen = 358, // 新神秘商人
    /// <summary>
    /// 宝石点数增加额外属性效果
    /// </summary>
    GemPointAddEffect = 359,
    NewSecretStore = 360,
    NewBagSystem = 361,
    Feather = 363,//羽毛系统
    WaiGuanQiangHuaSystem = 364,//外观强化系统
    BaBieTa = 365,//八荒塔
    ShenYuanZhengBa = 366,//神源征霸

    GodHead = 367,//神格觉醒
    ShenGeJueXing = 368,//神格觉醒
    EquipAwaken = 369,//装备觉醒
    ZhuShenShengLian = 371,//助神晋升
    ElementAttribute = 372,//元素属性
    ElementFruit = 373,//元素果实
    MarriageTower = 374,//伴侣塔
    KuafuLuoLan = 375,//跨服洛兰城战
    KuafuJingji = 376,//跨服竞技
    SpiritWake = 377,//精灵觉醒
    ConstellationGuard = 378,//星座守护
    KuafuLuoLanShengYan = 379,//跨服洛兰圣严
    GalaxyDiash = 380,//星辰砸蛋

    CoupleSkill = 381,//伴侣技能
    SkillAwark = 382,//技能觉醒
    TurnCareer = 383,//转职之路
    ElementSprite = 384,//元素精灵
    MountAwark = 385,//战骑觉醒
    YSShiLian = 386,//英雄试炼
    YSDivination = 387,//洞天水晶
    YSSystem = 388,//英雄战
    CoupleCultivateFlower = 389,//伴侣运花
    ShareGift = 1004, // 分享有礼
    SkillSystem = 1006, // 技能系统
    RenWu = 1007, // 任务系统
    ChengJiu = 1008, // 成就系统
    ChengHao = 1009, // 称号系统
    Team = 1010, // 组队
    /// <summary>
    /// 冲级达人
    /// </summary>
    BeStrong = 1011,
    /// <summary>
    /// 玩家分配
    /// </summary>
    AddPoint = 1012,
    /// <summary>
    /// VIP特权
    /// </summary>
    VIP = 1013,

    /// <summary>
    /// 充值返利
    /// </summary>
    ChongZhiFuli = 1014,

    /// <summary>
    /// 国师开启功能
    /// </summary>
    GuoShi = 1015,
    HunQiSystem = 1016,
    BaoShiEquip = 1017,
    WaiGuanHuiShouSystem = 1019, //外观回收

    Rank = 1300, // 排行榜
    GuaJi = 1301, // 挂机
    /// <summary>
    /// 返利
    /// </summary>
    FuLi = 2300,
    /// <summary>
    /// 精灵
    /// </summary>
    JingLingSystem = 2400,
    /// <summary>
    /// 坐骑
    /// </summary>
    ZuoQi = 2401,

    /// <summary>
    /// 血色城堡
    /// </summary>
    XueSeChengBao = 2900,
    /// <summary>
    /// 恶魔广场
    /// </summary>
    WanShouChang = 2901,
    /// <summary>
    /// Declared as an alias of WanShouChang, so it follows that member if its value ever changes.
    /// </summary>
    EMoGuangChang = WanShouChang,

    /// <summary>
    /// 烈火战歌
    /// </summary>
    ShengMoZhanChang = 2910,
    /// <summary>
    /// 烈火战歌
    /// </summary>
    BingHuoZhanGe = ShengMoZhanChang,

    /// <summary>
    /// 巅峰对决
    /// </summary>
    ChiSeYaoSai = 2911,
    /// <summary>
    /// 巅峰对决
    /// </summary>
    DianFengDuiJue = ChiSeYaoSai,
    /// <summary>
    /// 兆盟城战
    /// </summary>
    LuoLanChengZhan = 2912,
    /// <summary>
    /// Written as a literal equal to LuoLanChengZhan rather than as an alias. Changing one does not
    /// change the other.
    /// </summary>
    ShaBaKe=2912,
    /// <summary>
    /// 靠火
    /// </summary>
    MoNengYaoSai = 2913,
    /// <summary>
    /// 靠火
    /// </summary>
    KaoHuo = MoNengYaoSai,
    /// <summary>
    /// 二转幻灵龙 
    /// </summary>
    Dragon = 2914,
    GodTreasure = 2915,

    JingZhuo = 2916,
    /// <summary>
    /// 限时商店
    /// </summary>
    ShiWangDian = 3000,

    /// <summary>
    /// 经验副本
    /// </summary>
    JingYanFuben = 3020,
    /// <summary>
    /// 日常副本
    /// </summary>
    RiChangFuBen = 3021,

    /// <summary>
    /// 多人副本
    /// </summary>
    DuoRenFuBen = 3030,

    /// <summary>
    /// 狼魂
    /// </summary>
    WolfSoul = 3130,

    /// <summary>
    /// 组队副本入口
    /// </summary>
    ZuDuiFuBen = 3230,

    /// <summary>
    /// 每日必做
    /// </summary>
    MeiRiBiZuo = 3600,

    /// <summary>
    /// 攻击模式
    /// </summary>
    GongJiMode = 3800,

    /// <summary>
    /// 关卡副本
    /// </summary>
    GuanQiaFuBen = 3801,

    /// <summary>
    /// 跨服活动的奖励
    /// </summary>
    KuaFuAward = 3820,

    /// <summary>
    /// 狩猎珍稀怪
    /// </summary>
    HuntingRarityMonster = 3810,

    /// <summary>
    /// 战盟
    /// </summary>
    MengZhan = 3830,

    /// <summary>
    /// 合成装备
    /// </summary>
    HeChengEquip = 3840,

    /// <summary>
    /// 运营活动界面
    /// </summary>
    YunYingActivityH5 = 3850,
    /// <summary>
    /// Sits among the 3xxx values but is 370, which falls between MarriageTower and KuafuJingji. It
    /// does not collide with either.
    /// </summary>
    VIPSweep = 370, // vip扫荡

    PanDuoLa = 3851, // 祈福之塔
    PanDuoLaYZCS = 3852,
    /// <summary>
    /// 顺匙要记
    /// </summary>
    ShunHuiYaoJi = 5031,

    /// <summary>
    /// 守护天使
    /// </summary>
    AngelTemple = 6001,

    BoomFunction = 6002,
    /// <summary>
    /// 迷失的高塔
    /// </summary>
    TheLostTower = 6004,
    MountEquip = 6005, //把五色石命名为坐骑装备系统
    MissCity = 6006,
    MountGrade = 6007,
    GroupPush = 6008,
    ShuiJingHuanJing = 6009,
    FuliPartHappy = 6010,
    QiJiZhiLv = 6013, // 七级之旅
    ShengDaoZhiGuang = 6016, // 圣道之光
    ColorfulGift = 6017,    // 多彩礼盒
    ChengHaoActiveSys = 6021,   //称号激活
    /// <summary>
    /// 跨服地图
    /// </summary>
    KuaFuMap = 7000,
    KuaFuActivity = 7001,
    Probablity = 7020,
    HolyShield = 7900,
    QiuHun = 9000,//求婚
    /// <summary>
    /// Not a feature panel. This value controls showing or hiding the task arrow, so it shares the
    /// identifier space with real features.
    /// </summary>
    HideTaskBoxJianTou = 10000,//同任务机关的箭头显隐

    XinChun = 10069,
    XinChunLianXu = 10070,
    XinChunMeiRi = 10071,
    XinChunChongZhiWang = 10072,
    XinChunXiaoFei = 10073,
    XinChunLeiJi = 10074,
    KaiFuHuoDongMeiRi = 11001,
    KaiFuHuoDongChongJi = 11002,
    KaiFuHuoDongBoss = 11003,
    KaiFuHuoDongJingBao = 11004,
    KaiFuHuoDongZhanLi = 11005,
    FuLiQiRi = 12001,
    FuLiFreeFlow = 12002,
    FuLiMaiWang = 12003,
    FuLiZaiXian = 12004,
    FuLiTeHui = 12005,
    FuLiZhiGou = 12006,
    FuLiTouzi = 12007,
    FuLiMeiRi = 12008,
    /// <summary>
    /// 按背包摆地摊时 随机生成物品的等级段
    /// </summary>
    FuLiItemLevel = 12009,
    /// <summary>
    /// 按背包摆地摊时 随机生成物品的战力
    /// </summary>
    FuLiItemZhanLi = 12010,
    FuliZiYuanZhaoHui = 12011,
    GuruTalent = 12102,
    Ornament = 12103,//饰品
    TreasureTroveOfOrnament = 12104,//饰品寻宝
    ZhanMengBindingAndroid = 12105,//战盟绑点券安卓
    ZhanMengBindingIOS = 12106,//战盟绑点券ios
    /// <summary>
    /// Out of numeric order: 20001 and 20002 are declared before the 13000 range.
    /// </summary>
    MingWenQiangHua = 20001, // 铭纹强化
    Boom = 20002, // 全民炸服

    /// <summary>
    /// The 13000 block groups the merge-server activities. Keep new entries of this kind inside
    /// 13000–13999.
    /// </summary>
    MergeServer = 13000,
    MergeServerLogin = 13001,
    MergeServerTotalLogin = 13002,
    MergeServerTotalCharge = 13003,
    MergeServerTotalConsume = 13004,
    MergeServerShop = 13005,
    MergeServerBoss = 13006,
    MergeServerZhanMeng = 13007,
    MergeServerLuoLan = 13008,
    MergeServerBusinessman = 13009
}
