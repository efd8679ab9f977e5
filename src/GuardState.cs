/// <summary>
/// Whether a guardian goods is in use (GoodsData.Using).
/// </summary>
public enum GuardState
{
    GuardState_Unused = 0,
    GuardState_Use = 1,
}
