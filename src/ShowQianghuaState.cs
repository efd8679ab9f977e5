/// <summary>
/// 幻饰界面状态
/// </summary>
public enum ShowQiangHuaState
{
    /// <summary>
    /// These values start at 1, so 0 is neither state.
    /// </summary>
    Facade = 1,
    Chefs = 2,
}
