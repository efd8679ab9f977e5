namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The quality that renders now; it indexes LGQualityManager's per-quality tables.
    /// </summary>
    public enum TMRenderQuality
    {
        Low = 0,
        Middle = 1,
        High = 2,
    }
}
