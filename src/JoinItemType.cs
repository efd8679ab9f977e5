public enum JoinItemType
{
    /// <summary>
    /// None is 0, so an unset join type matches nothing.
    /// </summary>
    None = 0,
    /// <summary>
    /// 悬赏
    /// </summary>
    RewardTask = 1,
    /// <summary>
    /// 烈火
    /// </summary>
    BingHuo = 2,
    /// <summary>
    /// 多人副本
    /// </summary>
    DuoRenFuBen = 3,
    /// <summary>
    /// Values continue consecutively after 3. Keep them unique because they replace per-dungeon
    /// target identifiers.
    /// </summary>
    TieXueLuJing = 4, // 铁血征程
    FightTeamArena = 5, // 以一敌三
    DragonBattle = 6, // 幻灵龙

    // 替代currFubenTargetID
    HuanYingSiYuan = 7, // 幻影寺院
}
