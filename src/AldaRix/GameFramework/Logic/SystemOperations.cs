namespace AldaRix.GameFramework.Logic
{
    // 操作
    public enum SystemOperations
    {
        /// <summary>
        /// Values are spaced in steps of 10 inside each thousand group, so a new operation can fit
        /// next to its group without renumbering.
        /// </summary>
        ZhuanZhiPart = 1000,    // 转职成功
        ZhuanShengPart = 1010,    // 转生成功
        RiChangTaskPart = 1020,    // 日常任务打开
        BloodCastle = 2000,    // 血色堡垒
        Daimon = 2010,    // 恶魔广场
        MoJingDuiHuan = 3000,    // 新版魔晶兑换打开
        FuLi = 4000,    // 福利界面
    }

    // 向导类型
    public enum SystemWizardTypes
    {
        None = 0,    // 无
        NewTask = 1,    // 新接任务
        CompleteTask = 2,    // 完成任务
        BuyLifeDrugs = 3,    // 购买回药
        BuyMagicDrugs = 4,    // 购买魔药
        NewEquip = 5,    // 捡到装备
        HintBiGuan = 6,    // 提示修炼
        SkillUpLevel = 7,    // 技能升级
        SkillLearn = 8,    // 技能学习
        GiftUpLevel = 9,    // 赠礼升级
        GiftLogin = 10,    // 登录赠礼
        GiftOnline = 11,    // 在线赠礼
        LingLiFull = 12,    // 灵力满提示
        GetHorseCard = 13,    // 获得坐骑令
        GetPetCard = 14,    // 获得宠物令
        FirstTask = 15,    // 第一次接任务
        NewLingLiDan = 16,    // 领取新灵丹
        LingLi2000 = 17,    // 灵力2000
        EnterAutoFight = 18,    // 进入自动战斗
        HintNewRoleGift = 19,    // 鸣惑之志
        NewLifeReserve = 20,    // 领取新血池
        NewMagicReserve = 21,    // 领取新魔池
        NewDblExpCard = 22,    // 领取双倍经验卡
        NewDblLingLiCard = 23,    // 领取双倍灵力卡
        NewDblTongQianCard = 24,    // 领取双倍铜钱卡
        CleanUpBag = 25,    // 清理背包
        GetCopyMapAward = 26,    // 副本提示领奖
        NewMainTask = 27,    // 领取下一个主线任务
        HintEnterCopy = 28,    // 进副本提示
        NextPaoHuanTask = 29,    // 下一个庖灌任务
        HintLeaveLaoFang = 30,    // 离开牢房提示
        HintYaBiaoFailed = 31,    // 提示押镖失败
        HintYaBiaoSuccess = 32,    // 提示押镖成功
        HintYaBiaoLost = 33,    // 提示押镖镖物丢失
        HintYaBiaoOtherLine = 34,    // 提示押镖其他线
        HintNoChongXueNum = 35,    // 提示无充穴次数
        HintNoLingLi = 36,    // 提示无灵力
        HintNoLingFu = 37,    // 提示无灵符
        HintYaBiaoStart = 38,    // 提示开始押镖任务
        HintCangBaoGeStart = 39,    // 提示开始藏宝阁寻宝
        HintNoYuanBao = 40,    // 提示元宝不足
        HintNoYaBiaoLing = 41,    // 提示无押镖令
        HintNoXiaoLaBa = 42,    // 提示无小喇叭
        HintSecondTask = 43,    // 首次提示接取下一个任务
        HintWuXingStart = 44,    // 12点整玩家身上流光提示
        HintDblExpAndLingLiStart = 45,    // 双倍经验与双倍灵力结束
        HintSkillUpLevel = 46,    // 技能提示升级
        HintLingDiZhanStart = 47,    // 领地战开始前15分钟出流光提示
        HintHuangChengZhanStart = 48,    // 皇城战开始前15分钟出流光提示
        HintReloadXml = 49,    // 提示配置文件重载
        /// <summary>
        /// This shares value 49 with HintReloadXml. Both names convert to the same integer, and a
        /// switch over this enum cannot have a case for each of them.
        /// </summary>
        HintZuoJiLianHuaZhiFull = 49,    // 坐骑炼化值满了
        /// <summary>
        /// From here on the values restart their one-step sequence after the shared 49.
        /// </summary>
        HintNoGoodsToBuy = 50,    // 当无物品可买时向导提示使用元宝购买
        NewTongQianBao = 51,    // 铜钱宝可领取
        HintSuiTangBattleAward = 52,    // 可领取隋唐活动奖励
        HintUseKunLunJingAward = 53,    // 可领取使用昆仑镜奖励
        HintNoChuanSongJuan = 54,    // 没有传送卷了提示购买
        HintNoTongQian = 55,    // 没有铜钱了提示买绑定卷
        HintMUTiShiGoods = 56,    // 变身卷提示使用(宠物经验中有变身卷提示信息)
        HintMUNewChengJiu = 57,    // 有新成就可做的提示点击进入成就任务
        HintMUNewHuoYue = 58,    // 有新活动可参加的提示点击进入(活动数量太多了...?)
        HintMUTouBao = 59,    // 有物品可投保的提示点击进入投保界面
        HintMUHeCheng = 60,    // 有材料可合成物品的提示点击进入合成界面
    }

    // 任务窗口切分类型
    public enum TaskWindowTabTypes
    {
        /// <summary>
        /// No explicit values, so MainTask is 0 and Max is 4, the tab count. Inserting a tab before
        /// Max shifts every later value and changes Max.
        /// </summary>
        MainTask,   // 主线任务
        RiChangTask,    // 日常任务
        ZhanMengTask,   // 支线任务
        TaoFaTask,  // 道法任务
        Max
    }

    // Tip类型
    public enum TipTypes
    {
        /// <summary>
        /// Implicit values start at 0 with NormalText; reordering members changes the numbers any
        /// stored or compared TipTypes value depends on.
        /// </summary>
        NormalText,
        GoodsText,        // XYD2 道具说明
        SkillText,        // XYD2 技能说明
        JingMaiText,        // XYD2 经脉说明
        ExternalTip,        // XYD2 额外信息显示
        BufferTip,        // Buffer操作
        ExperienceTip,        // 显示经验
        LingLiTip,        // 显示灵力
        LifeSliderTip,        // 显示HP
        MagicSliderTip,        // 显示MP
        BonusTip,        // 显示奖金
        StallTip,        // 显示摆摊信息
        YuansuBagTip,        // 国师技能拆分
        ZhuangBeiBagTip,        // 重排装备界面中的tips
    }

    // Tips操作类型
    public enum TipsOperationTypes
    {
        /// <summary>
        /// Close is 0 and each later member counts up by one, so HeCheng is 18.
        /// </summary>
        Close,
        Peidai,
        Xiexia,
        Jiagong,
        Chushou,
        Fangru,
        Quhui,
        Shiyong,
        Goumai,
        SwitchHand,
        Caifen,
        Huishou,
        ShangJia,
        OtherStallGouMai,//摆摊购买到的物品，点击进入自己的摆摊界面
        JiaoYiShuoGouMai,//交易锁定的物品，点击进入自己的交易界面
        UsePet,//默认使用按钮，隐含的opertaion为5009
        CheckPet,//检视宠物
        TouBao,
        HeCheng,
        /// <summary>
        /// Max is an alias of HeCheng (18), not a separate operation, so it resolves to the same
        /// integer.
        /// </summary>
        Max = HeCheng, // 最大常规操作
        /// <summary>
        /// CMax follows Max and so takes 19, which the trailing comment states; it marks the end of
        /// the regular operations.
        /// </summary>
        CMax,//    、常规可加额外操作Max=19
        //新增：XYD模式
        CuiHui,
        XuanZhong = 21,
        CheXiao = 22,
        /// <summary>
        /// QiangHua (23) and WaiGuanQiangHua (24) are different values; code that tests for one
        /// does not match the other.
        /// </summary>
        QiangHua = 23,//强化外观
        WaiGuanQiangHua = 24,
        WaiGaunHuiShou = 25,//外观回收
    }

    // 技能按钮类型
    public enum UICtrlBarTypes
    {
        NormalButton,
        SkillButton,
    }

    // UI 模块关联类型
    public enum UIGuanLianTypes
    {
        /// <summary>
        /// None is -1 so it stays apart from every real link type. The real values step by 10 with
        /// a few one-step sub-entries such as 231, 251 and 321.
        /// </summary>
        None = -1,              // 都不是
        WaBao = 10,             // 挖宝	
        SkillLearn = 20,        // 技能学习
        GetHorse = 30,          // 领取坐骑
        GetPet = 40,            // 领取宠物
        GoodsPack = 50,         // 物品打包
        BatchYinPiao = 60,      // 批量拍卖
        /// <summary>
        /// Both BatchYinPiao and OpenYangGong are commented as batch auction, but they have
        /// different values, 60 and 70.
        /// </summary>
        OpenYangGong = 70,      // 批量拍卖
        QuickForge = 80,        // 快速装备打造
        QuickEnchance = 90,     // 快速装备强化
        QuickHorseProg = 100,   // 快速坐骑进阶
        QuickJingMai = 110,     // 快速经脉冲xue
        LingLiGuanZhu = 120,     // 快速经脉冲xue
        WaBaoByYaoShi = 140,     // 挖宝石
        SubForge = 160,     // 快速挖宝石，自动走到屠夫那
        BornIndexUpdate = 170,     // 出生点突破
        EquipInherit = 180,     // 快速装备腔花传承
        EnchanceEquip = 190,     // 快速装备强化
        TianShengEquip = 200,     // 不知道，很老的需求
        QianHuaChuanCheng = 210,     // 不知道是个什么系统
        ShenZhuangLianHua = 220,     // 不知道是个什么系统
        ZaJinDan = 230,     // 砸金蛋
        JingLingZhaoHuan = 231,     // 灵精召唤
        JingLian = 240,     // 洗练
        /// <summary>
        /// ZhuangbeiZhuijia (250) and ZhuangbeiXilian (251) have different values despite sharing a
        /// comment with JingLian (240).
        /// </summary>
        ZhuangbeiZhuijia = 250,     // 洗练
        ZhuangbeiXilian = 251,     // 洗练
        MengpiaoHecheng = 260,     // 合成成长符
        ChibangHecheng = 270,     // 合成熔炼符
        GuoshiHecheng = 280,     // 国师技能整理打包
        Tujian = 290,     // 国师界面参悟跳转图鉴界面装备附魂
        Chibang = 300,     // 主要用于qtool测试翅膀进阶需求
        ShengqiZaizao = 310,     // 主要用于qtool测试翅膀进阶需求
        ZhuLing = 320,     // 铸灵
        ZhuHun = 321,     // 注魂
    }

    // UI界面上一些已知固定模块的对象ID
    public enum UIObjIDs
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so inserting or moving one
        /// renumbers everything after it.
        /// </summary>
        GamemenuIconBoxContainer,                   // 右上角活动图标容器
        MainGameTaskBox,                            // 任务框
        MainGameTaskBoxTaskDesc,                    // 任务框，任务内容
        LeaderRoleFace,                             // 队长头像
        LeaderRolePKMode,                           // 队长PK模式
        GameLianLu,                                 // 炼炉
        GameQiangHua,                               // 强化
        GameHeCheng,                                // 合成
        GamePaiHang,                                // 排行榜
        GameHuoDong,                                // 活动
        BagPart,                                    // 背包界面		
        JiFenHuishowPart,                           // 积分回收界面
        JiFenHuishowPutGoods,                       // 积分回收界面,放入物品
        JiFenHuishowSubmit,                         // 积分回收界面，提交积分回收
        HeChengTabBtn,                              // 合成界面，Tab分页按钮
        HeChengPart,                                // 合成界面，界面主体
        HeChengCaiLiao,                             // 合成界面，材料里面的Repeater,放全背包内个数的material
        HeChengGoodsTarget,                         // 合成界面，靶心container，放置用来合成的目标道具
        HeChengJingShiItem,                         // 合成界面，选中的靶心道具为宝石时，左侧显示的大宝石icon，用来显示指定种类宝石
        HeChengSubmit,                              // 合成界面，合成按钮
        UseGoodsBtn,                                // 合成界面，使用
        GGoodTips,                                  // 动态Tips内容，前三种Tips
        GEquipTips,                                 // 动态Tips内容，后两种Tips
        WorldMapTab,                                // 地图，世界地图标签按钮
        WorldMapTrans,                              // 地图，世界地图界面传送按钮
        GameBag,                                    // 主界面，左下角背包
        GameRenWu,                                  // 主界面，左下角任务图标
        GameShowRadarMap,                           // 主界面，小地图显示/隐藏，向上向下箭头
        GameRadarMap,                               // 主界面，小地图
        LianLuEquipItem,                            // 炼炉，装备
        LianLuPart,                                 // 炼炉，大面板
        LianLuTabClose,                             // 炼炉，关闭tab
        LianLuTabBtn,                               // 炼炉，Tab分页按钮
        LianLuZhuiJia,                              // 炼炉，装备追加
        LianLuQiangHua,                             // 炼炉，装备强化
        LianLuZhuiJiaSubmit,                        // 炼炉，装备追加，提交追加
        LianLuQiangHuaSubmit,                       // 炼炉，装备强化，提交强化
        NpcDialogPart,                              // NPC对话界面
        NpcDialogButton,                            // NPC对话界面，按钮
        ZhuanZhiPart,                               // 转职界面
        ZhuanZhiSubmit,                             // 转职界面，转职按钮
        ZhuanShengPart,                             // 转生界面
        ZhuanShengSubmit,                           // 转生界面，转生按钮
        HuoDong,                                    // 活动界面
        FuLi,                                       // 福利界面
        GuaJi,                                      // 挂机界面
        NPCSalePart,                                // NPC货架界面
        NPCSalePartListItem,                        // NPC货架界面，列表中的全部子元素
        NPCSalePartClose,                           // NPC货架界面，关闭
        AutoPart,                                   // 上一次自动战斗界面
        AutoPartStart,                              // 上一次自动战斗界面，开始挂机	
        QiFuPart,                                   // 祈福界面
        QiFuPartBtn01,                              // 祈福界面，免费祈福
        QiFuGiftsPartOK,                            // 祈福获得礼包界面，领取礼包
        QiFuPartBtnCangKu,                          // 祈福界面，仓库按钮
        QiFuCangKuPart,                             // 祈福仓库界面
        QiFuCangKuPartQuHui,                        // 祈福仓库界面，取回按钮
        PortableBagPart,                            // 随身商店	界面			
        PortableBagPartGetGoods,                    // 随身商店界面，领取物品
        PortableBagPartBtnClose,                    // 随身商店界面，关闭
        FriendsPart,                                // 好友界面
        FriendsPartZhengYou,                        // 好友界面，征友按钮
        FriendRecommendPart,                        // 好友推荐界面
        FriendRecommendPartBtnAll,                  // 好友推荐界面，d添加全部好友按钮                        
        FriendRecommendPartBtnAdd,                  // 好友推荐界面，添加全部好友按钮
        MUDuiHuanPart,                              // 魔幻兑换界面
        MUDuiHuanPartListItemBtn,                   // 魔幻兑换界面，按钮
        PaiHangPart,                                // 排行榜界面
        PaiHangPartMoBai,                           // 排行榜界面，膜拜按键
        HuoDongPart,                                // 活动界面	
        HuoDongPartTabBtn,                          // 活动界面，滑动条标签
        RiChangFuBenDetailpart,                     // 日常副本详情    
        RiChangFuBenDetailpartEnter,                // 日常副本详情，进入副本
        RiChangFuBenPaTaFuBenPart,                  // 日常副本爬塔副本
        RiChangFuBenPaTaFuBenPartEnter,             // 日常副本爬塔副本,进入副本按键
        JingJiChangPart,                            // 竞技场
        JingJiChangPartTianZhanBtn,                 // 竞技场，挑战按键
        SkillSelectPart,                            // 技能库界面
        SkillSelectPartItem,                        // 技能库界面，技能栏
        ChiBangPart,                                // 神翼界面
        ChiBangPartTiShengBtn,                      // 神翼界面，提升按键
        ChiBangPartTiPeiDaiBtn,                     // 神翼界面，提升后佩戴按键
        GamePayerRolePart,                          // 战斗界面	
        LeaveSafeArea,                              // 离开场景地块
        DecorationPlayEnd,                          // 坐骑入场动画结束
        Exception,                                  // 异常提示界面
        RiChangTaskPart,                            // 日常任务界面
        RiChangTaskSubmit,                          // 日常任务界面，接受/提交友
        MainIconStartAutoFight,                     // 主界面-开始挂机按钮
        BackPackPart,                               // 背包界面
        HuiShouPart,                                // 回收界面
        LiJiHuiShou,                                // 一键回收
        DouLIPart,                                  // 斗阵界面
        DouLiPeiDaiBtn,                             // 斗阵布阵后佩戴按钮
        /// <summary>
        /// Max is not last. MingXiangPart and MingXiangPartStart come after it and get Max+1 and
        /// Max+2, so any loop or array sized by Max leaves them out.
        /// </summary>
        Max,
        MingXiangPart,                              // 命相界面
        MingXiangPartStart                          // 命相界面，开始按钮
    }

    // 窗口操作类型
    public enum WindowOperationTypes
    {
        /// <summary>
        /// The only member, so its value is 0.
        /// </summary>
        CloseActivityWindow,    // 关闭活动界面
    }
}
