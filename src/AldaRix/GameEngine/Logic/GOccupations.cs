namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// RoleData.Occupation by the kind of fighter.
    /// </summary>
    public enum GOccupations
    {
        GT_SOUL_BABY = (int)Occupation.QiXinTongZi,
    }
}
