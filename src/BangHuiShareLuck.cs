/// <summary>
/// BangHuiRoleRequestLuckShareData.RequestFlag: FENXIANG when the member offers a fortune.
/// </summary>
public static class BangHuiShareLuck
{
    public const int BHShareLuck_FENXIANG = 1;
}
