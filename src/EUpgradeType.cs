/// <summary>
/// Upgrade cost kind: EMaterial is 0, which is also the default, and EDiamond is 1.
/// </summary>
public enum EUpgradeType
{
    EMaterial = 0,
    EDiamond = 1,
}
