/// <summary>
/// Keys of RoleData.RoleCommonUseIntPamams.
/// </summary>
public static class E_RoleIntParamsType
{
    public const int E_RERT_YUEKABEIBAOFENG = 50;
}
