/// <summary>
/// 图鉴详情条目类型
/// </summary>
public enum TuJianDetailItemType
{
    /// <summary>
    /// Get is 0 and is the default.
    /// </summary>
    Get = 0,
    Active = 1,
    LvUp = 2,
}

/// <summary>
/// 图鉴条目状态
/// </summary>
public enum TuJianItemState
{
    /// <summary>
    /// None is 0. The values grow with progress, up to FullLv.
    /// </summary>
    None = 0,
    NotHave = 1,
    Have = 2,
    FullLv = 3,
}

/// <summary>
/// 图鉴怪物类型
/// </summary>
public enum TuJianMonsterType
{
    /// <summary>
    /// None is -1, so 0 is XiaoGuai.
    /// </summary>
    None = -1,
    XiaoGuai = 0,
    JingYing = 1,
    Boss = 2,
}
