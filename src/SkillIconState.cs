/// <summary>
/// Normal is 0, so it is the default.
/// </summary>
public enum SkillIconState
{
    /// <summary>
    /// 正常状态
    /// </summary>
    Normal,

    /// <summary>
    /// 连击状态
    /// </summary>
    LianJi
}
