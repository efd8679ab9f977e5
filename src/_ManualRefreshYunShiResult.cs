/// <summary>
/// Success is 0. The later values are implicit (1–4), so reordering them changes the codes.
/// </summary>
public enum _ManualRefreshYunShiResult
{
    /// <summary>
    /// 刷新成功
    /// </summary>
    Success = 0,
    /// <summary>
    /// 玩家没有战盟ID数据
    /// </summary>
    NoBangHui,
    /// <summary>
    /// 次数不足，不能刷新
    /// </summary>
    NoTimes,
    /// <summary>
    /// 刷新服务器配置出错，未找到要刷的战运ID
    /// </summary>
    CfgError,
    /// <summary>
    /// 点券不足，刷新任务失败
    /// </summary>
    NoZuanShi,
}
