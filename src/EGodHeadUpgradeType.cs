/// <summary>
/// Upgrade choices running from None at 0 to UpgradeAll at 5.
/// </summary>
public enum EGodHeadUpgradeType
{
    None = 0,
    EMassDiamond = 1,
    EGold = 2,
    EDiamond = 3,
    Undefined = 4,
    UpgradeAll = 5,
}
