/// <summary>
/// Failure is 0 and success is 1. Codes 2–24 are specific reasons.
/// </summary>
public enum WeddingPartyErrorCode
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
    /// 请求了没有的婚宴
    /// </summary>
    PartyNotFound = 2,
    /// <summary>
    /// 无效的参数
    /// </summary>
    InvalidParam = 3,
    /// <summary>
    /// 绑定点券不足扣钱失败
    /// </summary>
    BindDiamondNotEnoughMoney = 4,
    /// <summary>
    /// 点券不足扣钱失败
    /// </summary>
    DiamondNotEnoughMoney = 5,
    /// <summary>
    /// 金币不足扣钱失败
    /// </summary>
    JinBiNotEnoughMoney = 6,
    /// <summary>
    /// 扣除绑钻错误
    /// </summary>
    CostBindDiamondError = 7,
    /// <summary>
    /// 扣除点券错误
    /// </summary>
    CostDiamondError = 8,
    /// <summary>
    /// 扣除金币错误
    /// </summary>
    CostJinBiError = 9,

    /// <summary>
    /// 还没有伴侣
    /// </summary>
    NotMarry = 10,

    /// <summary>
    /// 已经申请参加
    /// </summary>
    AlreadyRequest = 11,
    /// <summary>
    /// 婚宴已经开始，不能参加
    /// </summary>
    AlreadyStart = 12,
    /// <summary>
    /// 不是发起人，不能审批参加
    /// </summary>
    NotOriginator = 13,
    /// <summary>
    /// 婚宴还没有开始
    /// </summary>
    NotStart = 14,

    /// <summary>
    /// 婚宴次数已经用完
    /// </summary>
    ZeroPartyJoinCount = 15,

    /// <summary>
    /// 玩家今天参加已经参加过
    /// </summary>
    ZeroPlayerJoinCount = 16,
    /// <summary>
    /// 婚宴未开启
    /// </summary>
    NotOpen = 17,

    /// <summary>
    /// 包裹不足错误码
    /// </summary>
    BagNotEnough = 18,

    /// <summary>
    /// 玩家发起婚宴但不再报名期
    /// </summary>
    NotInPartySignUp = 19,

    /// <summary>
    /// 玩家今天已经开启过豪华婚宴
    /// </summary>
    TodayHaveLuxuryParty = 20,

    /// <summary>
    /// 在场景副本中释放婚宴，不允许玩家释放
    /// </summary>
    InMapCopy = 21,

    /// <summary>
    /// 在跨服地图中释放婚宴，为空间服玩家，不允许释放
    /// </summary>
    InKuaiFu = 22,
    /// <summary>
    /// 真爱信物 - 不能参加自己的婚宴
    /// </summary>
    NotJoinMySelfParty = 23,
    /// <summary>
    /// 婚宴等级不够参加
    /// </summary>
    JoinPartyLevelNotEnough = 24
}
