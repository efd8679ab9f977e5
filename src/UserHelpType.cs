/// <summary>
/// 引导的类型
/// </summary>
public enum UserHelpType
{
    /// <summary>
    /// These values start at 1, so 0 is no guide.
    /// </summary>
    WeakGuide=1, //弱引导
    StrongGuide=2, //强引导
    MoveGuide=3, //移动引导
    DragGuide=4, //拖动引导
}
