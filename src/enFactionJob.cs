/// <summary>
/// A role's post in its alliance (RoleData.BHZhiWu): 1 the leader.
/// </summary>
public enum enFactionJob
{
    FactionJob_Leader = 1,
}
