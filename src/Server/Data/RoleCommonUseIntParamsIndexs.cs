namespace Server.Data
{
    public enum RoleCommonUseIntParamsIndexs
    {
        BabelTowerAward = 0,
        ChengJiu = 1,
        ChengJiuLevel = 2,
        EquipPoint = 3,
        FeatureSystemOpenning = 4,
        GHA_Level = 5,
        GHA_StageType = 6,
        GuardPoint = 7,
        HunQiStar = 8,
        HunQiSuit = 9,
        JingYuanZhi = 10,
        JueXingChongZhiNum = 11,
        JueXingLingliOpen = 12,
        JunGongZhi = 13,
        LieSha = 14,
        LuoLanFashionSexType = 15,
        MounQiangHuaLevel1 = 16,
        PlatformOrginUserScore = 17,
        ShenGeJueXingJieDuan = 18,
        ShenGeJueXingJieShu = 19,
        ShengWang = 20,
        ShieldLv = 21,
        Sweep = 22,
        WingFashionID = 23,
        ZhanHun = 24,
        ZhanMengDailyCount = 25,
    }
}
