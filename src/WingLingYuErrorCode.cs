/// <summary>
/// Failure is 0 and success is 1, the same scheme as WeddingPartyErrorCode.
/// </summary>
internal enum WingLingYuErrorCode
{
    /// <summary>
    /// 失败
    /// </summary>
    Failed = 0,
    /// <summary>
    /// 成功
    /// </summary>
    Success = 1,
    /// <summary>
    /// 功能未开启
    /// </summary>
    GongNengNotOpen = 2,
    /// <summary>
    /// 翅膀未激活
    /// </summary>
    NotActivate = 3,
    /// <summary>
    /// 翅膀已经最大等级
    /// </summary>
    LevelFull = 4,
    /// <summary>
    /// 需要提升幻灵脉
    /// </summary>
    NeedLevelUp = 5,
    /// <summary>
    /// 缺少材料升级
    /// </summary>
    LevelUpMaterialNotEnough = 6,
    /// <summary>
    /// 缺少金币升级
    /// </summary>
    LevelUpJinBiNotEnough = 7,
    /// <summary>
    /// 配置文件出错
    /// </summary>
    ErrorConfig = 8,
    /// <summary>
    /// 参数错误
    /// </summary>
    RequestParamErr = 9,
    /// <summary>
    /// 钻石不足
    /// </summary>
    ZuanShiNotEnough = 10,
    /// <summary>
    /// 扣除金币失败
    /// </summary>
    CostJinBiFailed = 11,
    /// <summary>
    /// 扣除点券失败
    /// </summary>
    CostZuanShiFailed = 12,
    /// <summary>
    /// 扣除物品失败
    /// </summary>
    CostGoodsFailed = 13,
    /// <summary>
    /// 幻灵障错误
    /// </summary>
    WingDataError = 14,
    /// <summary>
    /// 灵脉等级未解锁
    /// </summary>
    WingLevelNotOpen = 15
}
