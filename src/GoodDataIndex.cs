/// <summary>
/// Field positions in a goods string ("id,count,binding,strengthen,append,lucky,excellence...").
/// </summary>
public enum GoodDataIndex
{
    GD_GoodsID = 0,
    GD_GCount = 1,
    GD_Binding = 2,
    GD_StrengLevel = 3,
    GD_AppendPropLev = 4,
    GD_Lucky = 5,
    GD_ExcellencePorpList = 6,
}
