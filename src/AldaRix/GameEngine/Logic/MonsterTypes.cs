namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Monster types as MonsterVO.MonsterType and MonsterData.MonsterType carry them. Bosses sit
    /// between None and Monster_501 (auto-fight's "don't attack big bosses" leaves them alone);
    /// 1201 and 1601 are gathered, not fought; 1802 flags, 2000 crystals, 1303 towers.
    /// </summary>
    public enum MonsterTypes
    {
        Null = -1,
        None = 0,
        Rarity = 311,
        Boss = 401,
        BingBoss = 402,
        HuoBoss = 403,
        TieXueBingBoss = 404,
        TieXueHuoBossBoss = 405,
        ZhanMengZhanChangBoss = 406,
        Monster_501 = 501,
        PetMonster = 1001,
        DSPetMonster = 1002,
        Noraml = 1101,
        Task = 1102,
        CaiJi = 1201,
        LangHunTower = 1303,
        CaiJiByTime = 1601,
        JingJiChangRobot = 1701,
        JunQi = 1802,
        BloodCastleGateAndCrystal = 2000,
    }
}
