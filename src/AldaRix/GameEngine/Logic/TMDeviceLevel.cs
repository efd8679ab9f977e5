namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// How strong the device's graphics are.
    /// </summary>
    public enum TMDeviceLevel
    {
        Low = 0,
        Middle = 1,
        High = 2,
    }
}
