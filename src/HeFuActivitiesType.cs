public enum HeFuActivitiesType
{
    /// <summary>
    /// None is 0, so a default or unset value never matches an activity.
    /// </summary>
    None = 0,
    // 总登陆
    ETotalLogin = 1,
    // 总充值
    ETotalCharge = 2,
    // 总消费
    ETotalCost = 3
}
