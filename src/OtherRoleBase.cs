/// <summary>
/// 其他角色界面接口
/// </summary>
public interface OtherRoleBase
{
    /// <summary>
    /// Implemented by other-role view panels. HideObjs and ShowDuiBi are called on whichever panel
    /// is active.
    /// </summary>
    void HideObjs();

    void ShowDuiBi();
}
