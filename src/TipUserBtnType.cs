/// <summary>
/// Tip button kinds; ShiYong, valued zero, is the only one.
/// </summary>
public enum TipUserBtnType
{
    ShiYong = 0,
}
