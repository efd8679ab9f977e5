namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Where a game info message shows: the floating hint, the chat box, or both.
    /// </summary>
    public enum ShowGameInfoTypes
    {
        None = 0,
        OnlyErr = 1,
        ErrAndBox = 2,
        HintAndBox = 3,
        SysHintAndChatBox = 4,
    }
}
