using AldaRix.GameEngine.Logic;

/// <summary>
/// Indexes into the role's common int params that goods requirements compare against.
/// </summary>
public enum RoleCommonUseIndexs
{
    ChengJiu = RoleCommonUseIntParamsIndexs.ChengJiu,
    ZhanHunLevel = RoleCommonUseIntParamsIndexs.ZhanHun,
    JingMai = 104,
    WuXue = 105,
    RongYuLevel = 106,
}
