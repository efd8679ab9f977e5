namespace Server.Data
{
    /// <summary>
    /// The list a role is on: the friends (0), the blocked (1) and the enemies (2), as the friends window's
    /// SubOperType and the enemies window's page type 2 number them; the code names each list several ways.
    /// </summary>
    public enum FriendType
    {
        FRT_FRIEND = 0,
        Friend = FRT_FRIEND,
        Friends = FRT_FRIEND,
        FRT_BLACKLIST = 1,
        Shield = FRT_BLACKLIST,
        Sudi = FRT_BLACKLIST,
        FRT_ENEMY = 2,
        Enemy = FRT_ENEMY,
        BlackList = FRT_ENEMY,
    }
}
