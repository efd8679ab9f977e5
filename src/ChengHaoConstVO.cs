/// <summary>
/// Constants of the title tables.
/// </summary>
public static class ChengHaoConstVO
{
    /// <summary>
    /// Which platform's players a title is limited to.
    /// </summary>
    public enum LIMIT_FOR_TENCENT
    {
        NONE = 0,
        QQ = 1,
        WEIXIN = 2,
    }

    /// <summary>
    /// The group of the active titles: NONE when none is active, below NONE when no group limits them.
    /// </summary>
    public enum ACTIVE_GROUP
    {
        NONE = 0,
    }
}
