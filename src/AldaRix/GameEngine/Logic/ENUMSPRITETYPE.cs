namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Sprite kinds under the names the skill movement code uses, as GSpriteTypes values.
    /// </summary>
    public static class ENUMSPRITETYPE
    {
        public const GSpriteTypes ST_ROLE = GSpriteTypes.Role;
    }
}
