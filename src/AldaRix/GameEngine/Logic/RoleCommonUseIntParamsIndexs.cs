namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Keys of RoleData.RoleCommonUseIntPamams. ChengJiu 0, JunGongZhi 11, ShengWang 18 and ShieldLv 52
    /// are the keys the code also reads by number; 26, 33, 35, 56 and 62 are read by number only.
    /// </summary>
    public enum RoleCommonUseIntParamsIndexs
    {
        ChengJiu = 0,
        BabelTowerAward = 1,
        ChengJiuLevel = 2,
        EquipPoint = 3,
        FeatureSystemOpenning = 4,
        GHA_Level = 5,
        GHA_StageType = 6,
        GuardPoint = 7,
        HunQiStar = 8,
        HunQiSuit = 9,
        JingYuanZhi = 10,
        JunGongZhi = 11,
        JueXingChongZhiNum = 12,
        JueXingLingliOpen = 13,
        LieSha = 14,
        LuoLanFashionSexType = 15,
        MounQiangHuaLevel1 = 16,
        PlatformOrginUserScore = 17,
        ShengWang = 18,
        ShenGeJueXingJieDuan = 19,
        ShenGeJueXingJieShu = 20,
        Sweep = 21,
        WingFashionID = 22,
        FashionWingsID = WingFashionID,
        ZhanHun = 23,
        ZhanMengDailyCount = 24,
        ShareYunShiTimes = 25,
        TodayYunShi = 27,
        TianDiJingYuan = 28,
        ShieldLv = 52,
    }
}
