namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// A server's run state as the server list gives it (nStatus/mStatus): 1 to 3 busy, 4 crowded,
    /// 5 and 6 smooth, 7 under maintenance and hidden.
    /// </summary>
    public enum server_status_type
    {
        eServerRunType_BusyMore = 1,
        eServerRunType_Busy = 2,
        eServerRunType_BusyLittle = 3,
        eServerRunType_Fair = 4,
        eServerRunType_Smooth = 5,
        eServerRunType_Smooth2 = 6,
        eServerRunType_Hide = 7,
    }
}
