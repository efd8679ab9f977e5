using AldaRix.GameEngine.Logic;

/// <summary>
/// Indexes into the role's common int params for the daily copy VIP bonus, the awakening spirit toggle and the charm.
/// </summary>
public enum RoleCommonUseIntParamType
{
    ShenGeJueXing = RoleCommonUseIntParamsIndexs.JueXingLingliOpen,
    Rct_VipPlus = 103,
    Meilizhi,
}
