namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Map codes the code treats specially: on the WuMeng map the way to an NPC stops further off.
    /// </summary>
    public enum MapID
    {
        WuMeng = 1,
    }
}
