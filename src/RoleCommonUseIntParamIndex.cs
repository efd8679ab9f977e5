/// <summary>
/// Indexes into the role's common int params for the gathering and bounty tasks.
/// </summary>
public enum RoleCommonUseIntParamIndex
{
    WuZiCaiJiLuck = 101,
    XuanShangOneBtnCompleteTimesToday = 102,
}
