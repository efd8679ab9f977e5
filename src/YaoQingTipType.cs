/// <summary>
/// 要清提示类型
/// </summary>
public enum YaoQingTipType
{
    /// <summary>
    /// None is 0. The values follow in order up to 5.
    /// </summary>
    None = 0,
    TeamFubenEnter = 1,
    TeamFubenInvite = 2,
    XuanShangTask = 3,
    QiyuTask = 4,
    /// <summary>
    /// 转移队长
    /// </summary>
    TransTeamLeader = 5,
}
