/// <summary>
/// 地图标记
/// </summary>
public enum MapFlag
{
    /// <summary>
    /// Powers of two, combinable bitwise; 1 and 16 are unused.
    /// </summary>
    DisableReEnter = 2,
    CanRebuildCopy = 4,
    DisableAutoDestroy = 8,
    DisableMount = 32,
    DisableMountBattle = 64,
}
