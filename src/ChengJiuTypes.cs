/// <summary>
/// Achievement categories, by the chengJiuID group each category window lists.
/// </summary>
public enum ChengJiuTypes
{
    YOULI = 1,
    QIANGZHE = 2,
    XUEYU = 3,
    LIANLU = 4,
    SHENGMING = 5,
}
