/// <summary>
/// Keys of RoleData.RoleCommonUseIntPamams.
/// </summary>
public enum CommonUseType
{
    RoleIntParam_KHWineTimes = 49,
}
