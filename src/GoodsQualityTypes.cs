/// <summary>
/// GoodVO.GoodsQuality by colour name; Cheng is orange.
/// </summary>
public enum GoodsQualityTypes
{
    Cheng = 4,
}
