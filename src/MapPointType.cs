/// <summary>
/// 小地图上点的类型
/// </summary>
public enum MapPointType
{
    OtherRole = 0,
    TeamRole = 1,
    NPC = 2,
    Boss = 3,
    Monster = 4,
    Rarity = 5,
    QiZhiGreen = 6,
    QiZhiRed = 7,
    /// <summary>
    /// None is 8, after all real kinds, not 0.
    /// </summary>
    None = 8,
}
