 /// <summary>
 /// 等级砖家界面图标
 /// </summary>
public enum IconType
{
    /// <summary>
    /// This enum has only one member. BackPack is 0, so it is also the default.
    /// </summary>
    BackPack = 0,
}
