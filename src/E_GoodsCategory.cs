/// <summary>
/// Goods category codes 60, 61 and 70, set as explicit values.
/// </summary>
public enum E_GoodsCategory
{
    QIANGHUA_STONE = 60,
    UPGRADE_STONE = 61,
    MATERIAL = 70,
}
