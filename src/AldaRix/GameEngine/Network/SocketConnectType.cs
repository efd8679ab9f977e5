namespace AldaRix.GameEngine.Network
{
    /// <summary>
    /// The NetSocketType a TCPClient raises. NetSocketTypes, SocketConnectEventType and
    /// ENetSocketType name the same numbers for their readers.
    /// </summary>
    public enum SocketConnectType
    {
        Connect = 0,
        SendError = 1,
        ReceiveError = 2,
        DisConnect = 3,
        ProcessData = 4,
    }
}
