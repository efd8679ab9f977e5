namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Keys of RoleData.BangHuiLingDiItemsDict.
    /// </summary>
    public enum BangHuiLingDiItemTypes
    {
        Tax,
    }
}
