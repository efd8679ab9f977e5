namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Game server ids of the zones.
    /// </summary>
    public enum GameServerZone
    {
        Qing2 = 2,
    }
}
