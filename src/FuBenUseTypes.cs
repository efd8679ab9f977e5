/// <summary>
/// Three named codes numbered 1 to 3; the default value 0 names none.
/// </summary>
public enum FuBenUseTypes
{
    JuQingFuBen = 1,
    JingYanFuBen = 2,
    JinBiFuBen = 3,
}
