namespace Server.Data
{
    /// <summary>
    /// A role's online state as the server sends it; 1 is online.
    /// </summary>
    public enum RoleOnlineState
    {
        Offline = 0,
    }
}
