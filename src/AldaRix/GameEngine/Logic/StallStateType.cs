namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The role's stall: StallNull while it keeps none.
    /// </summary>
    public enum StallStateType
    {
        StallNull = 0,
    }
}
