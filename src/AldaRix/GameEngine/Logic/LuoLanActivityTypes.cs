namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// 罗兰城战活动类型, sent as its number by the castle war requests of TCPGame; none is 0.
    /// KuaSi is 1: KuaFuCastleWarUILogic sends its number as the op that enters the battle,
    /// which CastleWarUILogic sends as 1.
    /// </summary>
    public enum LuoLanActivityTypes
    {
        Activty_None = 0,
        KuaSi = 1,
        Normal = 2,
        ChengZhan = 3,
        KuaFuCastleWar = 4,
        AcType_Yanhui = 5,
        OnlyCastleLord = 6,
        SN = 7,
        KF = 8,
    }
}
