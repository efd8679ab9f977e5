namespace AldaRix.GameEngine.Logic
{
    //攻击类型
    public enum DamageType
    {
        /// <summary>
        /// Members count from zero in order, so this is 0 and the rest follow by position.
        /// </summary>
        DAMAGETYPE_DEFAULT,//默认为0
        DAMAGETYPE_IGNOREDEFENCE,	    //无视防御
        DAMAGETYPE_DOUBLEATTACK,	    //双倍伤害
        DAMAGETYPE_EXCELLENCEATTACK,	//卓越伤害
        DAMAGETYPE_LUCKYATTACK,		    //幸运伤害
        DAMAGETYPE_THORNDAMAGE,		    //反弹
        DAMAGETYPE_SHENMOATTACK,	    //神魔之铠伤害
        DAMAGETYPE_POFANG,              //破防伤害
        DAMAGETYPE_XISHOU,              //吸收伤害
        DAMAGETYPE_DIKANG,              //抵抗伤害
        FromGM,
        Normal = DAMAGETYPE_DEFAULT, Fatal = DAMAGETYPE_EXCELLENCEATTACK, Lucky = DAMAGETYPE_LUCKYATTACK, DoubleAttack = DAMAGETYPE_DOUBLEATTACK,
    }

    //图片下错误类型
    public enum ImageDownState
    {
        DOWN_WAITING,//正在等待下载
        DOWN_DOING,//正在下
        DOWN_DONE,//下好了
    }

    public enum ElementPorpType
    {
        Null = 0,
        Huo = 1,     //火
        Shui = 2,    //水
        Feng = 3,    //风
        Tu = 4,      //土
        Lei = 5,     //雷
        ZongHe = 6,   //综合
        EPT_NONE = Null, Fire = Huo, Water = Shui, Wind = Feng, Earth = Tu, Thunder = Lei,
    }

    public enum Enum_Activity_Stage
    {
        /// <summary>
        /// Per the stage comments, Ready2Join covers 15 to 180 minutes before the start, while
        /// Remind and Ready2Open both cover 0 to 15 minutes.
        /// </summary>
        AllDayOpen  = 0,//24小时开放的活动
        Remind = 1,//提前0-15分钟提醒
        Ready2Join = 2,//提前15-180分钟可以报名参加
        Ready2Open = 3,//提前0-15分钟即将开启
        None = 4,//未知状态
    }

    //组队标志
    public enum FlagsTypes
    {
        /// <summary>
        /// Leader is 1 and member is 2, which are separate bits, so a value of 3 would carry both
        /// flags.
        /// </summary>
        TeamNone = 0,
        TeamLeader = 0x1,       //队长
        TeamMember = 0x2,       //队员
        None = TeamNone,
    }

    //内政类型
    public enum DJFightStates
    {
        NoFight = 0,		//未争夺
        /// <summary>
        /// Left implicit, this takes 1, which keeps the explicit 2 on StartFight contiguous.
        /// </summary>
        WaitingFight,		//等待攻方
        StartFight = 2,		//启动
        EndFight = 3,		//结束
        ClearRoom = 4,		//清除房间
    }

    //八阵图，巅峰对决命令
    public enum DianJiangCmds
    {
        None = 0,
        CreateRoom,     //创建队伍
        RemoveRoom,     //移除队伍
        EnterRoom,      //加入队伍
        LeaveRoom,      //离开队伍
        KickRole,       //踢玩家
        ChangeTeam,     //换队伍
        ChangeState,    //改变状态
        ViewFight,      //观战
        ToViewer,       //加入观战
        ToLeave,        //离开观战
    }

    //物品移动结束事件
    public delegate void GoodsMovingEndNotifyEventHandler(object sender, GoodsMovingEndEventArgs e);

    //物品拿起事件
    public delegate void GoodsPackNotifyEventHandler(object sender, GoodsPackNotifyEventArgs e);

    //地图转换事件
    public delegate void MapConversionEventHandler(object sender, MapConversionByTeleportCodeEventArgs e);

    //品质
    public enum GoodsQuality
    {
        None = 0,
        Green = 1,   // 绿色
        Blue = 2,   // 蓝色 
        Purple = 3,  // 紫色
        Orange = 4,  // 橙色
        Red = 5,     // 红色
        Max = 6,
        GQGreenConst = Green, GQBule = Blue, GQViolet = Purple,
    }

    /// <summary>
    /// 0:基础颜色，1：绿，2：蓝，3：紫，4：橙，5：红,15表升级后的物品颜色组
    /// </summary>
    public enum GetThingsIndexes
    {
        /// <summary>
        /// The colour entries count 0..5 to match the quality colours, while the goods kinds start
        /// at 15.
        /// </summary>
        Color_Bai,                  //执行光效（颜色）
        Color_Lv,
        Color_Lan,
        Color_Zi,
        Color_Cheng,
        Color_Hong,

        ZhuangBei = 15,
        YuanBao = 16,    //元宝
        CaiLiao = 17,    //材料
        RenWuDaoJu = 22,//任务道具
        TuJianSuiPian = 23,             //图鉴碎片
        AutoPickUp = 24,
        BaoShi = 25,//宝石
        YuMao = 26,//羽毛
        YaoPin = 27,  //药品
        JinBi=28,
        MenPiaoCaiLiao = 29,
        QiTaDaoJu = 30,

        /// <summary>
        /// Max is 31, one past the last kind QiTaDaoJu at 30, so it can size a lookup by index.
        /// </summary>
        Max = 31,//最大类型
    }

    //服务器主动向客户端申请交易的错误码参数值
    public enum GoodsExchangeCmds
    {
        None = 0,
        Request = 1,    //交易请求
        Refuse = 2,     //拒绝交易
        Agree = 3,      //同意交易
        Cancel = 4,     //取消
        /// <summary>
        /// Counting resumes after Cancel = 4, so AddGoods is 5 and Done is 11.
        /// </summary>
        AddGoods,       //添加物品
        RemoveGoods,    //删除物品
        UpdateMoney,    //金钱更新
        UpdateYuanBao,    //元宝更新
        Lock,           //锁定
        Unlock,         //解除锁定
        Done,           //确定交易
    }

    //摆摊命令
    public enum GoodsStallCmds
    {
        None = 0,
        Request = 1,    //请求摆摊
        Start = 2,      //开始摆摊
        Cancel = 3,     //取消摆摊
        AddGoods = 4,   //添加物品
        RemoveGoods = 5,    //删除物品
        UpdateMessage = 6,  //更新摊位信息
        ShowStall = 7,  //查看摊位
        BuyGoods = 8,   //购买物品
    }

    //坐骑命令
    public enum HorseCmds
    {
        None = 0,
        On = 1,     //上马
        Off = 2,    //下马
    }

    //改变物品类型
    public enum ModGoodsTypes
    {
        Abandon = 0,        //丢弃
        EquipLoad = 1,      //穿装备
        EquipUnload = 2,    //脱装备
        ModValue = 3,       //修改数量
        Destroy = 4,        //销毁
        SaleToNpc = 5,      //卖给NPC
    }

    public delegate void DisableInputEvent(object obj, System.EventArgs e);

    //副本类型
    public enum MapTypes
    {
        Normal = 0,         //普通地图
        NormalCopy,         //副本
        DianJiangCopy,      //巅峰对决
        CaiShenMiaoCopy,    //财神庙
        TaskCopy,           //任务副本
        Null = Normal, NormalMap = Normal, MapTypes_Normal = Normal,
        Max
    }

    //游戏类型
    public enum GameTypes
    {
        None = 0,
        HuanYingSiYuan, //幻影寺院
    }

    //八阵图，巅峰对决游戏状态
    public enum GameSceneStatuses
    {
        STATUS_NULL,
        STATUS_PREPARE,
        STATUS_BEGIN,
        STATUS_END,
        STATUS_AWARD,
        STATUS_CLEAR,
    }

    //玩家选择进入副本
    public enum EnterType
    {
        Cancel = 0,
        Enter = 1,
    }

    //市场搜索类型
    public enum MarketSearchTypes
    {
        SearchAll = 0,      //搜索全部
        SearchRoleName = 1, //按搜索摆摊玩家的名字
        SearchGoodsIDs = 2, //按搜索物品名字或ID
        TypeAndFilterOpts = 3,  //分类查找（分类类型和筛选项度要选中才能查找）
    }

    //移动类型
    public enum GSkillMoveType
    {
        None = 0,
        MoveAndRotate = 1,
        Rotate = 2,
        Null = None, Non = None,
    }

    //分配类型
    public enum FallBelongType
    {
        None = -1,
        LastAttacker = 0,		            //最后攻击者所属
        ChiefAttacker = 1,	                //最高贡献者所属
        ChierTeam = 2,		                //最高贡献者所属队伍
        ChierFirstAttacker = 3,	            //最高贡献者优先攻击者所属
        ChierTeamPerMember = 4,             //最高贡献者所属队伍每个成员
        HatredTeam = 5,                     //仇恨贡献值最大的队伍（只在世界boss变异王中使用）
        /// <summary>
        /// There is a gap from 5 to 10, so an incoming value of 6 to 9 matches no member.
        /// </summary>
        ChiefAttackerTeamNew = 10,	        //最高贡献者所在队伍（优先攻击过自己的队员）
    }

    //组队邀请
    public enum TeamInviteCodes
    {
        Request = 0,    //请求
        Refuse = 1,     //拒绝
        Agree = 2,      //同意
        DeleteMember,   //删除成员
        Quit,           //退出
        Result,         //结果
        AddMember,      //添加成员
    }

    //特殊npc类型
    public enum FakeRoleTypes
    {
        DiaoXiang = 0,      //雕像
        LiXiaBaiTan = 1,    //离线摆摊
        LiXianGuaJi = 2,    //离线挂机
        DiaoXiang2 = 3,     //雕像普通2
        Monster = 4,        //怪
        Story = 5,
        City = 6,
        KingShop = 7,
        Normal = DiaoXiang,
    }

    //力魂值常量
    public enum LingLiConsts
    {
        /// <summary>
        /// This constant is kept in an enum for its numeric value of 30000, which is the upper
        /// bound.
        /// </summary>
        MaxLingLiVal = 30000,   //力魂值上限
    }

    public enum ExtActionTypes
    {
        EXTACTION_NONE = 0,
        EXTACTION_NPCDLG = 1,           //npc对话
        EXTACTION_KILLMONSTER = 2,      //击杀某个怪
        EXTACTION_GETGOODSPACK = 3,     //拾起地上包裹中的物品
        EXTACTION_CAIJI = 4,            //采集
        EXTACTION_ATTACKENEMY = 5,      //攻击敌人
        EXTACTION_PACKUPGOODS = 6,      //拾取地上的物品
        EXTACTION_AUTOFIGHTPACKUP = 7,  //自动战斗
        EXTACTION_USEGOOD = 8,          //使用物品效果
        EXTACTION_AUTOFOLLOW = 9,       //自动组队跟随
        EXTACTION_XUNBAO = 10,          //自动寻宝
        EXTACTION_OPENNPCWINDOW = 11,   //走到npc后打开其窗口
        None = EXTACTION_NONE,
    };

    public enum HefuLuoLanTypes
    {
        HefuLuoLan_Null = 0,     //无      
        HefuLuoLan_OneChengzhu = 1,//一个城主
        HefuLuoLan_TwoChengzhu = 2,//两个城主
        HefuLuoLan_OnewGuizu = 3,//一个贵族
        HefuLuoLan_TwoGuizu = 4,//两个贵族
    }

    //精灵类型
    public enum GSpriteTypes
    {
        None = -1,
        Leader = 0,     //主角
        Other = 1,      //队员
        Monster = 2,    //怪物
        NPC = 3,        //NPC
        Pet = 4,        //宠物
        BiaoChe = 5,    //镖车
        JunQi = 6,      //旗子
        FakeRole = 7,   //寻宝npc
        BOSS = 8,       //BOSS || BaoDi
        Statue = 9,     //雕像
        Robot = 10,     //机器人
        Role = Leader, User = Leader, Hero = Leader, Player = Leader, NONE = None,
    }

    //游戏道具
    public enum GoodsColor
    {
        None = 0,
        /// <summary>
        /// This ordering differs from GoodsQuality, where Green is 1 and Blue is 2, so the two must
        /// not be cast into each other.
        /// </summary>
        Blue = 1,       //蓝色装备
        Purple = 2,     //紫色装备
        Orange = 3,     //橙色装备
        Green = 4,      //绿色装备
        Max = 5,        //最大装备颜色类型
    }

    //手持武器
    public enum HandTypes
    {
        None = -1,
        ZuoShou = 0,    //左手
        YouShou = 1,    //右手
        ZuoYouShou = 2, //左右手
        Unknown = None, LEFT = ZuoShou, RIGHT = YouShou, BOTH = ZuoYouShou, LeftHand = ZuoShou, RightHand = YouShou,
    }

    //装备格子
    public enum EquipGridIndex
    {
        /// <summary>
        /// These values give the slot order, which differs from the grid display order in
        /// EquipGridDisplayIndex. Converting between the two must go by name, not by number.
        /// </summary>
        NotEquipGridIndex = -1, //已经拆解，装备图标可以直接扔掉，请参照：CEquipDecomposeView
        WuQi = 0, //武器
        TouKui = 1, //头盔
        HuTui = 2, //护腿
        JieZhi_ZuoShou = 3, //左手戒指
        FuWuQi = 4, //副武器
        ShangYi = 5, //上衣
        XiangLian = 6, //项链
        HuShou = 7, //护手
        JieZhi_YouShou = 8, //右手戒指
        XieZi = 9, //鞋子
        Max = 10, //格子个数
    }

    //PK模式
    public enum GPKModes
    {
        Normal = 0,     //什么组织都没加入的人
        Whole = 1,      //全体攻击
        Faction = 2,    //阵营攻击
        Team = 3,       //队伍攻击
        Kind = 4,       //善良制度
        Enemy = 5,      //仇敌
        Peace = Normal,
    }


    public enum GPetActions
    {
        Stand = 0,  //站立
        Walk = 1,   //行走
        Idle = 2,   //Idle(不用填，自动播放)
        MaxAction = 3,
    };

    public enum ForceHoldBitSets
    {
        /// <summary>
        /// The members are powers of two so they can be combined; for example, 3 means both role
        /// and monster.
        /// </summary>
        None = 0,
        HoldRole = 1,       //设备强制影响其他角色
        HoldMonster = 2,    //强制锁定目标怪物
        HoldNPC = 4,        //强制影响目标NPC
    }

    //自动功能控制
    public enum AutomizeBitSets
    {
        /// <summary>
        /// These are positions from 0 to 4 rather than masks, so a bitset would use 1 shifted left
        /// by the value.
        /// </summary>
        Filter = 0,         //过滤选人
        Priority = 1,       //优先选人
        AutoAttack = 2,     //自动技能
        AutoSelect = 3,     //自动选人
        AutoXunLu = 4,      //自动巡路
    }

    public enum GHunQiActions
    {
        Stand = 0,      //站立
        Walk = 1,       //行走
        Idle = 2,       //Idle(不用填，自动播放)
        MaxAction = 3,
    };

    //修饰器类型
    public enum GDecorationTypes
    {
        None = 0,       //无法由文件所控制的效果
        Loop = 1,       //循环
        AutoRemove = 2, //自动移除
    }

    public enum MagicActionTypes
    {
        None = -1,
        PhyAttack = 0,          //物理攻击
        MgcAttack = 1,          //魔法攻击
    }

    public enum MobileGPUs
    {
        Unknown = -1,
        PowerVR = 0,
        Adreno = 1,
        Tegra = 2,
        Mali = 3,
        Max = 4,
    }

    public enum GameEffectAlignModes
    {
        None = -1,          //位置在原始点
        Center = 0,         //相对怪物中心
        Title = 1,          //相对怪物头顶
        Scale = 2,          //相对屏幕高分辨率拉伸
        HCenter = 3,        //相对屏幕横向中心
        VCenter = 4,        //相对屏幕纵向中心
    }

    //法术类型
    public enum MagicTypes
    {
        Normal = 0,     //普通效果
        Flying = 1,     //飞行效果
    }

    //魔法特效
    public enum MagicEffects
    {
        Slowing = 0,    //减速
        Crazy = 1,      //疯狂
        Freeze = 2,     //冰冻
        Poison = 3,     //虚弱
        Fire = 4,       //火焰
        Weakness = 5,   //混乱
    }

    /// <summary>
    /// TotalNumer is 25 because it equals XNum times YNum, 5 by 5, so changing one side means
    /// updating the total.
    /// </summary>
    public enum MapSectionsSzie
    {
        TotalNumer = 25,
        XNum = 5,
        YNum = 5,
    }

    /// <summary>
    /// Each value is 32-bit colour packed as hex, so the enum is typed uint to hold values above
    /// int.MaxValue.
    /// </summary>
    public enum BaseColor : uint
    {
        None = 0xFFFFFFFF,
        White = 0xFFFFFFFF,
        Green = 0xFF00FF00,
        Blue = 0xFF00CCFF,
        Purple = 0xFFCC00FF,
        Orange = 0xFFFF8422,
    }

    public enum EnchaseJewelTypes
    {
        Enchase = 0,    //镶嵌
        UnEnchase = 1,    //摘除
    }

    public enum DailyTaskQuality
    {
        White = 0,
        Green = 1,
        Blue = 2,
        Pruple = 3,
        Orange = 4,
    }

    public enum JieriLianXuChargeErrorCode
    {
        Success = 0,//成功
        InvalidParam = 1,//非法参数
        ActivityNotOpen = 2,//活动未开始或已结束
        NotAwardTime = 3,//已超过领奖时间
        DBFailed = 4,//数据库操作错误
        ConfigError = 5,//配置文件错误
        NoBagSpace = 6,//背包不足
        NotMeetAwardCond = 7,//不满足领奖条件
    }

    public enum JieriGiveErrorCode
    {
        Success = 0,//成功
        ActivityNotOpen = 1,//活动未开始或已结束
        NotAwardTime = 2,//节日礼物赠送时间已过
        GoodsIDError = 3,//物品ID不存在
        GoodsNotEnough = 4,//物品不够
        ReceiverNotExist = 5,//赠送对象不存在
        ReceiverCannotSelf = 6,//物品接收者不能是自己
        DBFailed = 7,
        ConfigError = 8,
        NoBagSpace = 9,//物品接收对象没有背包空间
        NotMeetAwardCond = 10,//不满足领奖条件
    }

    public enum JieriAwardGiftGainState
    {
        CanGain = 0,
        Gained = 1,
        CanNotGain = 2,//礼物不存在
        OverTime = 3,
        NotNeedGain = 4,//没有礼物可以领取
    }

    //节日赠送活动榜单类型
    public enum JieriZengsongPartType
    {
        /// <summary>
        /// None is zero, so an unset part type does not match any ranking board.
        /// </summary>
        None = 0,
        ZengsongKing = 1,//赠送/赠送王
        ShouliKing = 2,//收礼/收礼王
        PingtaiChongzhiKing = 3,//充值/充值王
    };

    public enum ENUM_Active_Type
    {
        Acitve_NULL = -1,
        Active_BingHuo = 0,         //魔能样神（冰火战歌）活动
        Active_IronBlood = 1,     //热血快打
    };

}
