/// <summary>
/// 秘密商店状态
/// </summary>
public enum SecreStoreState
{
    /// <summary>
    /// 未购买
    /// </summary>
    NO_BUY,

    /// <summary>
    /// 购买奖励未领取
    /// </summary>
    BUY_WATING,

    /// <summary>
    /// 购买奖励已领取
    /// </summary>
    BUY_FINISHED,

    /// <summary>
    /// 时效性未领取
    /// </summary>
    WAITING,
}
