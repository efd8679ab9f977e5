namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// Marks put into chat text: what follows CHAT_MARK is not typed by the player.
    /// </summary>
    public static class StringMark
    {
        public const string CHAT_MARK = "@";
    }
}
