/// <summary>
/// Reason for a UI refresh: Data is 0, UseGood is 1.
/// </summary>
public enum RefreshUIBecause
{
    Data,
    UseGood
}
