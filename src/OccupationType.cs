/// <summary>
/// Role occupations by number, as the equipment tables name them.
/// </summary>
public enum OccupationType
{
    ZhanShi = 0,
    FaShi = 1,
    GongJianShou = 2,
    MengJiangShi = 3,
}
