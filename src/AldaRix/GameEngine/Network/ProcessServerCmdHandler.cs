namespace AldaRix.GameEngine.Network
{
    /// <summary>
    /// Handles one command a TCPClient received: its id and the first count bytes of data.
    /// </summary>
    public delegate bool ProcessServerCmdHandler(TCPClient client, int nID, byte[] data, int count);
}
