namespace Server.Tools
{
    /// <summary>
    /// The log the shared tools write to; it goes to the game's own log.
    /// </summary>
    public static class LogManager
    {
        public static void WriteException(string message)
        {
            MUDebug.LogError(message);
        }
    }
}
