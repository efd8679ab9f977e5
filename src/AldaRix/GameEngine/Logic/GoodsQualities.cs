namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Goods qualities above the five colours; 0 to 5 are the colours of GoodsQuality.
    /// </summary>
    public enum GoodsQualities
    {
        Fiery = 6,
    }
}
