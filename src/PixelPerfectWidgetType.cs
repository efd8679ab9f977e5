/// <summary>
/// 调用PixelPerfect接口修改组件某个属性值时，应该只修改的组件类型
/// </summary>
public enum PixelPerfectWidgetType
{
    /// <summary>
    /// 只对Label类型的组件修改
    /// </summary>
    LabelOnly = 0,
    /// <summary>
    /// 只对Sprite类型组件修改
    /// </summary>
    SpriteOnly = 1,
    /// <summary>
    /// 所有类型的组件
    /// </summary>
    All = 2
}
