namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The sprite kinds the action states tell apart, over GSpriteTypes' numbers: the role is the
    /// leader (0).
    /// </summary>
    public enum SpriteType
    {
        SPRITETYPE_ROLE = 0,
    }
}
