/// <summary>
/// 渲染队列位置
/// </summary>
public enum TMUIRendererQueue
{
    /// <summary>
    /// InFrontOfWidget is 0 and is the default.
    /// </summary>
    InFrontOfWidget = 0,
    BehindWidget = 1,
    Background = 2,
    Overlay = 3,
}
