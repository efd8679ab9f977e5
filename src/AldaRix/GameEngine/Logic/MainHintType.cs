namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The goods id argument of Super.HintMainText for a hint that shows no goods.
    /// </summary>
    public static class MainHintType
    {
        public const int None = 0;
    }
}
