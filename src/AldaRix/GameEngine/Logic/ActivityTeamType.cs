namespace AldaRix.GameEngine.Logic
{
	// 活动ID
    public enum ActivityTeamType
    {
		/// <summary>
		/// None is -1, so zero is no valid activity either. Values are not sorted: BossJiTan1 and
		/// BossJiTan2 come before 1015, and TeamAltar 3300 comes after 8051. Check that an id is
		/// unused before adding one.
		/// </summary>
		None					= -1,
		TanLanDongKu			= 100,	// 探览洞窟
		JingYanFuBen			= 101,	// 经验副本
		KaLiMa					= 400,	// 卡利玛
		LangHunYaoSai			= 401,	// 狼魂妖赛
		LieMoXingDong			= 500,	// 猎魔行动
		LingHunChuanDao 		= 550,	// 灵魂传导
		WanMoTa					= 600,	// 玩魔塔
		WuZiCaiJi				= 800,	// 乌兹采集
		EMoGuangChang			= 1000,	// 恶魔广场
		XueSeChengBao			= 1001,	// 血色城堡
		ShiLianZhiDi			= 1002,	// 试炼之地
		ChiSeYaoSai				= 1003,	// 赤色妖塞
		ShiJieBoss				= 1004,	// 世界boss
		MoNengYaoSai			= 1005,	// 魔能妖塞
		WangZheXiaGu			= 1007,	// 王者峡谷
		YongZheShiLian			= 1008,	// 永者试炼
		TieXueLuJing			= 1009,	// 铁雪陆景
		HuangJinBuDui			= 1010,	// 欢金步堆
		HunDunMoWang			= 1011,	// 混沌魔王
		FightTeamArena			= 1012,	// 对战团队竞技场
		TianTiSai				= 1013,	// 天梯赛
		BossJiTan				= 1014,	// BOSS祭坛
		BossJiTan1				= 1020,	// BOSS祭坛1
		BossJiTan2				= 1025,	// BOSS祭坛2
		ZhanMengRiChang			= 1015,	// 战盟日常
		RiChangRenWu			= 1016,	// 日常任务
		CangBaoTu				= 1017, // 藏宝图

		/// <summary>
		/// From here on ids are spread across ranges from 3000 to 13011.
		/// </summary>
		ZhanMengKaoHuo			= 3000,	// 战盟考核
		ZhanMengDaTi			= 3100,	// 战盟答题
		JingJiChang				= 3200, // 竞技场
		LuoLanChengZhan			= 13000,// 罗兰城战
		LuoLanShengYan			= 13001,// 罗兰圣眼
		LuoLanJingPai			= 13002,// 罗兰竞拍
		KuaFuLuoLanChengZhan	= 13010,// 跨服罗兰城战
		KuaFuLuoLanShengYan		= 13011,// 跨服罗兰圣眼
		ZhanMengZhanChang		= 4001,	// 战盟战场
		AngelPalace				= 5001,	//天使神殿副本
		LostTower				= 6001, //失落之塔
		DragonBattle			= 6002, //龙战
		LostCity				= 7001, //消失之城
		ShuiJingHuanJing		= 8001, //水晶幻境
		ShenYuanShangJinTask 	= 8051,	// 赏金任务
		TeamAltar				= 3300, // 组队祭坛
		HuanYingSiYuan			= 8100,	// 幻影司缘
		ShengTianTa				= 8200,	// 圣天塔
		BaBieTa					= 8300,	// 八别塔
		ShenYuanZhengBa			= 8400,	// 神源征霸
		ZhuShenShengLian		= 8500,	// 诸神圣莲
		WeddingPartyHaoHua 		= 8600, // 豪华婚礼
		WeddingPartyNormal 		= 8700, // 普通婚礼
		ActivityGroupCoupleTower= 8800, // 情侣塔
		// 幻想院子
		KuaFuJingJiChang		= 8900,	 // 幻想院子跨服竞技场
		ElementPractice			= 9000,	// 元素修炼
		CouoleCultivateFlower		= 9100,	// 情侣雕塑
		ZMKH = ZhanMengKaoHuo, DevilSquarl = EMoGuangChang, BloodCastle = XueSeChengBao,
		SoulHunting				= 9200,
		BingHUo					= 9300,
		XingZuoZhuLi = XueSeChengBao, PeaceExploit = EMoGuangChang, ShenYuanShangJin = ShenYuanShangJinTask,
    }
    
}
