namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// 物品价格单位
    /// </summary>
    public enum GoodsPriceUnitTypes
    {
        None = -1,
        Jinbi = 0,      ///<游戏币
        Jifen = 1,      ///<积分
        Zhuanshi = 2,///<钻石
        BindZhuanshi = 3,///<绑定钻石
        BindJinBi = 4,///<绑定金币
        JunGong = 5,//军功
        ZhanGong = 6,//战功
        ChengJiuZhi = 7,//成就值
        ShengWang = 8,//声望
		ZhanHunBi = 9,//战魂值
		JingLingBi = 10,    ///<精灵币
		YongZheJiFen = 11,//勇者积分
		ZhanChangBi = 12,	//战场积分
		HunJing = 13,		//用户魂晶
        /// <summary>
        /// After LuckMoney at 14 the values jump to 331-334, then back to 136 and 139.
        /// </summary>
        LuckMoney = 14,
        GodTreasureTimes = 331,            //神器抽奖次数(金色)
        GodTreasurePoints = 332,           //神器积分
        GodTreasureElite = 333,            //神器精粹
        GodTreasureKey = 334,                //神器钥匙
        /// <summary>
        /// Declaration order does not follow numeric order here.
        /// </summary>
        EquipPower = 136,                        //装备积分
        ElementGuardMoney = 139,          //元素币
    }
}
