namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// MonsterVO.MonsterType. The kinds between None and Monster_501 are the big bosses that auto
    /// fighting can be told to leave alone; the numbers the code names are kept, the others come
    /// from the monster table and stand here in their ranges until it is at hand.
    /// </summary>
    public enum MonsterTypes
    {
        Null = -1,
        None = 0,
        Boss = 301,
        Rarity = 302,
        BingBoss = 303,
        HuoBoss = 304,
        TieXueBingBoss = 305,
        TieXueHuoBossBoss = 306,
        ZhanMengZhanChangBoss = 307,
        Monster_501 = 501,
        Noraml = 601,
        Task = 602,
        CaiJi = 603,
        CaiJiByTime = 604,
        JunQi = 605,
        LangHunTower = 606,
        BloodCastleGateAndCrystal = 607,
        PetMonster = 608,
        DSPetMonster = 609,
        JingJiChangRobot = 610,
    }
}
