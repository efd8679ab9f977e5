/// <summary>
/// Today's fortune, as the ids of the GeRenYunShi table: great luck down to great misfortune.
/// </summary>
public enum GeRenYunShi
{
    DaJi = 1,
    Ji = 2,
    ZhongJi = 3,
    Xiong = 4,
    DaXiong = 5,
}
