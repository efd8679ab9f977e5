/// <summary>
/// Keys of RoleData.RoleCommonUseIntPamams: today's guild exp transfers sent and received.
/// </summary>
public enum Operation_Type
{
    OT_ChuanGongSend = 47,
    OT_ChuanGongAward = 48,
}
