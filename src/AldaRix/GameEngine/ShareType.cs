namespace AldaRix.GameEngine
{
    /// <summary>
    /// None is zero for no share; the other values are explicit, 1 to 10.
    /// </summary>
    public enum ShareType
    {
        None = 0,
        ShareType_JingJiChang = 1,			// 竞技场
        ShareType_ChiSeYaoSai = 2,			// 红色妖塞
        ShareType_BingHuoZhanGe = 3,		// 兵活战戈
        ShareType_TieXueLuJing = 4,			// 铁雪陆景
        ShareType_QinPengBang = 5,			// 亲朋榜
        ShareType_ZhanLiRank = 6,				// 战力榜
        ShareType_LevelRank = 7,			// 等级榜	
        ShareType_LuoLanMengZhu = 8,		// 罗兰盟主
        ShareType_LuoLanChengYuan = 9,		// 罗兰成员
        ShareType_MengZhan = 10,			// 盟战
    }
}
