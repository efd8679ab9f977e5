namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The systems of the main UI buttons, one bit each of the FeatureSystemOpenning flags.
    /// </summary>
    public enum MainUIButtonCommandIndex
    {
        MBC_Size = 31,
    }
}
