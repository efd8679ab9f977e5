/// <summary>
/// Feature ids for Global.IsForbidFun (GongNengIDs).
/// </summary>
public enum TMForbidFunID
{
    ZhanMengRedPacket = GongNengIDs.RedBag,
    JoinPlatformGroup = GongNengIDs.GroupPush,
}
