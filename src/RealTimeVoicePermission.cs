/// <summary>
/// 讲话的权限
/// </summary>
public enum RealTimeVoicePermission
{
    /// <summary>
    /// None is 0, so an unset permission differs from both Allow and Forbid.
    /// </summary>
    None = 0,       // 无
    Always = 1,     // 全程允许
    Allow = 2,      // 允许
    Forbid = 3      // 禁止
}
