/// <summary>
/// Vocation kinds numbered 0 to 4; TianYin is the default value.
/// </summary>
public enum E_VocationType
{
    E_VocationType_TianYin = 0,
    E_VocationType_MeiLan = 1,
    E_VocationType_DouQi = 2,
    E_VocationType_FeiXue = 3,
    E_VocationType_LanLing_MaFa = 4,
}
