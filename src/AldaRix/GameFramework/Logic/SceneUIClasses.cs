namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// The scene class of a map: SettingMapVO.MapType, whose first numbers are those of MapTypes.
    /// The code reads None and NULL as the class of a plain map, as it reads Normal.
    /// </summary>
    public enum SceneUIClasses
    {
        None = 0,
        Normal = 0,
        /// <summary>
        /// The world's plain maps, where the ranks open from the function grid: the class of a plain map.
        /// </summary>
        GameScene = Normal,
        NormalCopy = 1,
        TaskCopy = 4,
        BloodCastle = 5,
        Demon = 6,
        Battle = 7,
        JingYanFuBen = 9,
        AngelTemple = 13,
        ZhanMengZhanChang = 44,
        /// <summary>
        /// The classes below have no number in the code; the map table's MapType numbers go here.
        /// </summary>
        BaBieTa = 1000,
        BossFamily,
        CangBaoTuCopy,
        Challenge,
        Challenge_KF,
        City,
        CityMap,
        CityScene,
        CoupleCultivateFlower,
        DragonBattle,
        ElementPracticeMap,
        GameLoading,
        GuZhanChang,
        HuanYingSiYuan,
        InitScene,
        JinBiFuBen,
        JingJiChang,
        KFMap,
        KFMiJiShouHuFuBen,
        KFXuHuanFuBen,
        KaLiMaTemple,
        KuaFuJingJiChang,
        // The ten classes from KuaFuMap are the cross-server maps' (Global.isKuaFuMap): no other class is among them.
        KuaFuMap = 1100,
        LostCity = KuaFuJingJiChang + 2,
        LostCity1,
        LostCity2,
        LostCity3,
        LostCity4,
        LostCity5,
        LostTower,
        LuoLanChengZhan,
        LuolanFazhen,
        MainCity,
        NoWhere,
        NotOnScene,
        PKKing,
        PaTa,
        ShaBaKeChengZhan,
        ShengTianTaTower,
        ShuiJingHuanJing,
        TeamAltar,
        TieXueLuJing,
        TongYong,
        // 1043 stays unused, so the numbers after it stay as they were.
        UNKNOWN = TongYong + 2,
        WangZheXiaGu,
        WorldMap,
        XingYuanTa,
        YongZheShiLian,
        ZhanMengJingjiChang,
        ZhanMengLingDi,
        ZhanMengShenYuanA,
        ZhanMengShenYuanB,
        ZhanMengShenYuanC,
        ZhuShenShengLian,
        MaxCount,
        NULL = Normal,
        UIMap = Normal,
        TownArea = Normal,
        /// <summary>
        /// A town is a plain map: the world map leaves from the plain class or the guild's land, the flowers and the
        /// duel are offered in a town or the guild's land.
        /// </summary>
        Town = Normal,
        Common = Normal,
    }
}
