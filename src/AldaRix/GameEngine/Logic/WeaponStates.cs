namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// What the role holds, as GoodVO.ActionType gives it for weapons; the name starts the
    /// animation clip names ("DStand", "SDAttack").
    /// </summary>
    public enum WeaponStates
    {
        WeaponStates_None = -1,
        None = 0,
        D = 1,      //单手
        SD = 2,     //双持
        S = 3,      //双手
        G = 4,      //弓
        N = 5,      //弩
        K = 6,      //空手
    }
}
