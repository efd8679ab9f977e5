/// <summary>
/// What a DPSelectedItem event reports, in DPSelectedItemEventArgs.IDType (Type for the recovery
/// slots).
/// </summary>
public enum DPSelectedItemType
{
    Close = 0,
    Jump = 1,
    GoodsSwitch = 8,
    ID9 = 9,
    ID12 = 12,
    RemoveRecoveryItem = 0,
    AddRecoveryItem = 1,
}
