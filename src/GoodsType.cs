/// <summary>
/// GoodVO.Categoriy of the goods shown with the equipment tips.
/// </summary>
public enum GoodsType
{
    TYPE_EQUIP,
}
