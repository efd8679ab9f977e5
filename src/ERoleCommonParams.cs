/// <summary>
/// Keys of RoleData.RoleCommonUseIntPamams: today's guild exp transfers given and taken.
/// </summary>
public enum ERoleCommonParams
{
    ChuanGongTimes = Operation_Type.OT_ChuanGongSend,
    ChuanGongBeiDongTimes = Operation_Type.OT_ChuanGongAward,
}
