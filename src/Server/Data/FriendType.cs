namespace Server.Data
{
    public enum FriendType
    {
        BlackList = 0,
        Enemy = 1,
        FRT_BLACKLIST = 2,
        FRT_ENEMY = 3,
        FRT_FRIEND = 4,
        Friend = 5,
        Friends = 6,
        Shield = 7,
        Sudi = 8,
    }
}
