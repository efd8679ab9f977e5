namespace Server
{
    /// <summary>
    /// The state of a direct-purchase offer (ZhiGouHuoDongData.state): buyable, or the condition
    /// still unmet (level, task, wings, ShengHui), given in tiaojiancanshu.
    /// </summary>
    public enum EnumHuoDongState
    {
        INotSellOut = 0,
        IReachLimit = 1,
        IReachRenWu = 2,
        IReachChiBang = 3,
        IReachShengHui = 4,
    }
}
