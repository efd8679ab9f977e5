namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The leader went into (true) or out of a safe region.
    /// </summary>
    public delegate void SafeRegionNotfiyEventHandler(bool isInSafeRegion);
}
