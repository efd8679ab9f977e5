/// <summary>
/// Select is 0 and is the default.
/// </summary>
public enum ZhanHun_Operation
{
    /// <summary>
    /// 选择
    /// </summary>
    Select=0,

    /// <summary>
    /// 增加
    /// </summary>
    Add=1,
    /// <summary>
    /// 移动
    /// </summary>
    Move=2,
    /// <summary>
    /// 删除
    /// </summary>
    Delete=3
}
