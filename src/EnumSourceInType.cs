/// <summary>
/// Where the goods of a DPSelectedItem event (IDType) come from.
/// </summary>
public enum EnumSourceInType
{
    SourceInType_Goods,
}
