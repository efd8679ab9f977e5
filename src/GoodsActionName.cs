/// <summary>
/// Weapon action types (GoodVO.ActionType) that the equip-slot code tells apart.
/// </summary>
public enum GoodsActionName
{
    GoodsActionName_Stick = 20,
    GoodsActionName_DaQiang = 21,
    GoodsActionName_WeapHelb = 22,
    GoodsActionName_DaoJu = 23,
}
