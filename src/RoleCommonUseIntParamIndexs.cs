using AldaRix.GameEngine.Logic;

/// <summary>
/// Indexes into the role's common int params (RoleData.RoleCommonUseIntPamams) for the guild daily task.
/// </summary>
public enum RoleCommonUseIntParamIndexs
{
    ZhanMengRCTodayComTimes = RoleCommonUseIntParamsIndexs.ZhanMengDailyCount,
    ZhanMengRCTodayLucky = 100,
}
