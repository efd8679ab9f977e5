/// <summary>
/// 秘密商店错误码
/// </summary>
public enum SecreStoreError
{
    /// <summary>
    /// 参数不匹配
    /// </summary>
    NO_CLIENT = -1,

    /// <summary>
    /// 没有相应的配置
    /// </summary>
    NO_CONFIG = -2,

    /// <summary>
    /// 购买奖励不满足
    /// </summary>
    NO_BUY_AWARD = -3,

    /// <summary>
    /// 时效奖励不满足
    /// </summary>
    NO_INTIME_AWARD = -4,

    /// <summary>
    /// 非法请求
    /// </summary>
    NO_REAWARD = -5,

    /// <summary>
    /// 秘密商店未开启
    /// </summary>
    NO_OPEN = -6,

    /// <summary>
    /// 成功
    /// </summary>
    SUCCESS = 0,

}
