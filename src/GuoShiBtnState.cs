/// <summary>
/// 按钮状态
/// </summary>
public enum GuoShiBtnState
{
    /// <summary>
    /// Use is 0, so it is the default state of an uninitialised field.
    /// </summary>
    Use,//使用
    Get,//获取
    Disable//不可点击
}
