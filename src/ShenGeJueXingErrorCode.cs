/// <summary>
/// Unlike most codes here, success is 1 and failure is -1. Each error has its own negative value
/// per operation, so the same cause, such as not enough gold, has a different code for wake-up
/// (-4), level-up (-6), stage-up (-9) and reset (-12).
/// </summary>
public enum ShenGeJueXingErrorCode
{
    /// <summary>
    /// 成功
    /// </summary>
    Success = 1,
    /// <summary>
    /// 失败
    /// </summary>
    Failed = -1,
    /// <summary>
    /// 背包物品无指定神格
    /// </summary>
    WakeUpNoGoods = -2,
    /// <summary>
    /// 无效的觉醒阶段
    /// </summary>
    WakeUpInvalidGodHoodStage = -3,
    /// <summary>
    /// 金币不足
    /// </summary>
    WakeUpNoMoney = -4,
    /// <summary>
    /// 神格已达到最大
    /// </summary>
    LevUpMaxLev = -5,
    /// <summary>
    /// 金币不足
    /// </summary>
    LevUpNoMoney = -6,
    /// <summary>
    /// 无效的等级
    /// </summary>
    StageUpInvalidLev = -7,
    /// <summary>
    /// 背包物品无指定神格
    /// </summary>
    StageUpNoGoods = -8,
    /// <summary>
    /// 金币不足
    /// </summary>
    StageUpNoMoney = -9,
    /// <summary>
    /// 无可重置次数
    /// </summary>
    ResetNotTimes = -10,
    /// <summary>
    /// 背包物品无指定神格
    /// </summary>
    ResetNoGoods = -11,
    /// <summary>
    /// 金币不足
    /// </summary>
    ResetNotMoney = -12,
    /// <summary>
    /// 重置时，扣钱失败
    /// </summary>
    ResetCostMoneyFailed = -13,
    ErrorSucess = Success,
}

/// <summary>
/// 跟神格交互的类型
/// </summary>
public enum ShenGeClientToServerType
{
    /// <summary>
    /// JueXing is 0. These values are sent as the operation type.
    /// </summary>
    JueXing = 0,
    LevelUp = 1,
    ShengJie = 2,
}

/// <summary>
/// 神格觉醒 状态
/// </summary>
public enum ShenGeJueXingState
{
    /// <summary>
    /// These values start at 1, so 0 is neither state.
    /// </summary>
    Start_JueXing = 1, // 觉醒
    Cancel_JueXing = 2 // 解除觉醒
}

/// <summary>
/// 神格觉醒的Tab页面 
/// </summary>
public enum ShenGeJueXingTab
{
    /// <summary>
    /// None is 0 and means no tab selected.
    /// </summary>
    None = 0,

    /// <summary>
    /// 属性
    /// </summary>
    AttributePart = 1, // 属性

    /// <summary>
    /// 升级
    /// </summary>
    LevelUpPart = 2, // 升级

    /// <summary>
    /// 突破
    /// </summary>
    TuPoPart = 3 // 突破
}
