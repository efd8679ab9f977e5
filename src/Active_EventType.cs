/// <summary>
/// Event ids TeamIcon and TeamIcon_MemberOffline, kept as fixed numeric codes.
/// </summary>
public enum Active_EventType
{
    TeamIcon = 200201,
    TeamIcon_MemberOffline = 200202,
}
