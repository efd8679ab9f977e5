namespace AldaRix.GameEngine.GameCore
{
    /// <summary>
    /// The states of the action state machines, used as indexes into their state arrays: a
    /// monster's hold the first 13 (up to Plant), a role's All. Walk, Injure and MoBai are the
    /// role machine's names for Move, Injured and Salute.
    /// </summary>
    public enum ActionState
    {
        None = -1,
        Idle = 0,
        Move = 1,
        Walk = Move,
        Attack = 2,
        Injured = 3,
        Injure = Injured,
        Death = 4,
        Birth = 5,
        Cast = 6,
        Collect = 7,
        Salute = 8,
        MoBai = Salute,
        Jump = 9,
        ChuanGong = 10,
        ShenGeJueXing = 11,
        Plant = 12,
        All = 13,
    }
}
