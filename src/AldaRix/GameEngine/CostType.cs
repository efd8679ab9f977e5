namespace AldaRix.GameEngine
{
	/// <summary>
	/// Values are explicit ids, not ordered: JinBi is 8 while BJinBi is 1. A new currency needs an
	/// id not yet used.
	/// </summary>
	public enum CostType
	{
		None=-1,
		YuanBao=40,
		BYuanBao=50,
		JinBi=8,
		BJinBi=1,
		RongLianZhi=5,
		ChengJiu = 110,
		ShengWang = 113,
		ZhanGong = 95,
		XunBaoJiFen = 15,
		DragonMoney = 19,
		PVE = 116,
		JingLing = 115,            //精灵经验
		ZhanHun = 114,             //战魂
		ShiLian = 117,             //实练积分
		ZhanChangBi = 118,         //试炼币
		HunJing = 119,             //魂晶
		LuckMoney = 124,           //宝箱钥匙
		ZhanMengJiJin = 125,       //战盟基金
		LingJing = 126,            //灵晶
		PetFenMo = 127,        //妖精粉末
		/// <summary>
		/// The GodTreasure ids, 331 to 334, sit apart from the 13x range.
		/// </summary>
		GodTreasureTimes = 331,	// 神兵试炼次数
		GodTreasurePoints = 332,	//神兵积分
		GodTreasureElite = 333,	//神兵材料
		GodTreasureKey = 334,   // 神兵钥匙
		PowderOfOrnament = 132, //仙灵之粉
		ScoreOfOrnament = 133,  //仙灵积分
		SurfaceMoney = 134,		//洗剑水货币
		LingQi = 135,			//灵气
		EquipPower = 136,		//装备战力
		GalaxyMoney = 137,      //银河能量
		GalaxyCallMoney = 138,  //银河之星兑换货币
		ElementGuardMoney = 139,  //元素卫士货币
		Divine = 141,			//神力
		HighDivine = 142,		//高级神力
		Jifen = 143,
		ZhanHunMoney = ZhanHun,
		SpriteMoney = JingLing,
        /// <summary>
        /// 336 follows 334, leaving 335 unused by this enum.
        /// </summary>
        GodHeadLingLi = 336,    //神灵大陆灵力
	}
}
