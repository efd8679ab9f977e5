namespace AldaRix.GameEngine.Network
{
    /// <summary>
    /// Error codes the game server returns in the first field of a failed command; 0 and above is
    /// no error.
    /// </summary>
    public enum TCPRetCode
    {
        TCP_Return_KF_LoginKFServerError = -1,
    }
}
