namespace Server.Data
{
    /// <summary>
    /// Reply codes of the new-year activity award claims.
    /// </summary>
    public enum Result
    {
        SysBagIsFull = -3,
        FunNotOpen = -4,
        HasReceived = -5,
        AllTimesSoldOut = -6,
        NotInNYTime = -8,
    }
}
