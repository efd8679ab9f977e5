namespace Server.Data
{
    /// <summary>
    /// The server run states of server_status_type that the server info list checks.
    /// </summary>
    public enum ServerStatusType
    {
        eServerRunType_Hide = (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_Hide,
    }
}
