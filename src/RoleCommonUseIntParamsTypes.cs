/// <summary>
/// Indexes into the role's common int params for the meridian, martial art, five-element and true-qi levels.
/// </summary>
public enum RoleCommonUseIntParamsTypes
{
    eJingMai = RoleCommonUseIndexs.JingMai,
    eWuXue = RoleCommonUseIndexs.WuXue,
    eWuXin = 107,
    eZhenQi = 108,
}
