namespace AldaRix.GameEngine.Network
{
    /// <summary>
    /// ConnectStrategy's names for the SocketConnectType numbers.
    /// </summary>
    public enum SocketConnectEventType
    {
        eCONNECT = 0,
        eNET = 1,
        eRECONNECT = 2,
        eDISCONNECT = 3,
        eSUCCESS = 4,
    }
}
