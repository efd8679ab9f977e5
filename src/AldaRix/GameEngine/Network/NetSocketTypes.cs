namespace AldaRix.GameEngine.Network
{
    /// <summary>
    /// TCPGame's names for the SocketConnectType numbers.
    /// </summary>
    public enum NetSocketTypes
    {
        Connect = 0,
        ConnectTimeOut = 1,
        Closed = 2,
        Disconnect = 3,
        SocketCmd = 4,
    }
}
