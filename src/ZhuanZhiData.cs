/// <summary>
/// 转职数据
/// </summary>
public struct ZhuanZhiData
{
    // 符文ID
    public int id;
    /// <summary>
    /// id and fuWenId are both ints with default 0.
    /// </summary>
    public int fuWenId;
}
