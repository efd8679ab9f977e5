namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// BufferData.BufferID as a type: the rows of the buff table.
    /// </summary>
    public enum BufferItemTypes
    {
    }
}
