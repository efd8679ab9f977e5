/// <summary>
/// The refining cost field GetJingLianCost reads: 0 gold, 1 diamonds, 2 material count, 3 material id.
/// </summary>
public enum JingLianInfoType
{
    JinBi = 0,
    ZuanShi = 1,
    CaiLiaoAccount = 2,
    CaiLiaoNumber = 3,
}
