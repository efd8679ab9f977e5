/// <summary>
/// 新手引导触发条件
/// </summary>
public enum GuideTriggleEvent
{
    /// <summary>
    /// NONE is 0, so a default-initialised field means no trigger.
    /// </summary>
    NONE,
    BtnClick,//按钮点击
    EventClick,//点击事件触发
    Drag,//拖拽触发
    Move//移动触发
}
