public enum GoodIconType
{
    /// <summary>
    /// 默认值：无
    /// </summary>
    None = 0,
    /// <summary>
    /// 战盟物资
    /// </summary>
    ZhanMengJiJin = 4169,
    /// <summary>
    /// Item icon identifiers. ZuanShi (5010) is declared out of order among the 7000s, and 7004 is
    /// absent.
    /// </summary>
    ChengJiu = 7001,
    Exp = 7002,
	BangJin = 7003,
    BangZuan = 7005,
    //点券
    ZuanShi = 5010,
    ShengWang = 7008,
    MoFaJieJing = 7009,
    ZhanGong = 7013,
    YongZheBi = 7018,
}
