namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The quality the player picks in the settings; it is saved as its number. Auto follows the
    /// device.
    /// </summary>
    public enum TMQualitySetting
    {
        Auto = 0,
        Low = 1,
        Middle = 2,
        High = 3,
    }
}
