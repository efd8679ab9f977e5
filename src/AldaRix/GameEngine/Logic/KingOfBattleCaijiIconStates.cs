namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// RoleData.KingOfBattleCaijiIconState: 0, the default, shows no icon.
    /// </summary>
    public enum KingOfBattleCaijiIconStates
    {
        SHOW_ICON = 1,
    }
}
