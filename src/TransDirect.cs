/// <summary>
/// MainUI按钮移动方向
/// </summary>
public enum TransDirect
{
    /// <summary>
    /// 向左移动
    /// </summary>
    Left = 0,
    /// <summary>
    /// 向右移动
    /// </summary>
    Right = 1,
    /// <summary>
    /// 向上移动
    /// </summary>
    Top = 2,
    /// <summary>
    /// 向下移动
    /// </summary>
    Bottom = 3
}
