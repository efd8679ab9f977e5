/// <summary>
/// Where the goods of a DPSelectedItem event (IDType) come from: the wear of a goods tip (TipsOperationTypes.Peidai),
/// which the element guard's box takes for its goods.
/// </summary>
public enum EnumSourceInType
{
    SourceInType_Goods = 1,
}
