namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Sprite kinds by the names the scene code uses, over GSpriteTypes: the leader is the local
    /// player's own body.
    /// </summary>
    public static class SpriteTypes
    {
        public const GSpriteTypes LEADER = GSpriteTypes.Leader;
        public const GSpriteTypes HumanBody = GSpriteTypes.Leader;
    }
}
