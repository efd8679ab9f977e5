/// <summary>
/// 组队界面标签选项类型枚举
/// </summary>
public enum TeamPart_enum
{
    /// <summary>
    ///  我的队伍
    /// </summary>
    MyTeam = 0,

    /// <summary>
    /// 附近的队伍
    /// </summary>
    NearTeam = 1,

    /// <summary>
    ///  附近玩家
    /// </summary>
    NearPlayer = 2,

    /// <summary>
    /// 申请列表
    /// </summary>
    AskList = 3,

}
