namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// 组队副本操作, sent as its number by TCPGame.SpriteCopyTeam. Create and Apply carry the
    /// numbers SpriteTeam gives creating and applying.
    /// </summary>
    public enum TeamCmds
    {
        Create = 1,
        Quit = 2,
        Apply = 4,
        Refuse = 5,
    }
}
