namespace AldaRix.GameEngine.Network
{
    /// <summary>
    /// The NetSocketType of a command received over TCP (SocketConnectType.ProcessData).
    /// </summary>
    public enum ENetSocketType
    {
        ENST_TCP = 4,
    }
}
