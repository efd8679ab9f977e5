namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Where a game message shows: only as an error, as an error and in a box, as a hint and in a
    /// box, or as a system hint and in the chat box.
    /// </summary>
    public enum ShowGameInfoTypes
    {
        None = 0,
        OnlyErr,
        ErrAndBox,
        HintAndBox,
        SysHintAndChatBox,
    }
}
