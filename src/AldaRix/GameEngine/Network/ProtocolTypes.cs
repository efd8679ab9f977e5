namespace AldaRix.GameEngine.Network
{
    /// <summary>
    /// Protocol switches chosen at start-up from the platform parameters.
    /// </summary>
    public static class ProtocolTypes
    {
        /// <summary>
        /// On for the TengXun platform, whose gateway (TGW) fronts the game servers.
        /// </summary>
        public static bool EnableTengXunTGW = false;
    }
}
