/// <summary>
/// Quality levels running from White at 0 up to Pink at 5.
/// </summary>
public enum E_Quality
{
    E_Quality_White = 0,
    E_Quality_Green = 1,
    E_Quality_Blue = 2,
    E_Quality_Purple = 3,
    E_Quality_Orange = 4,
    E_Quality_Pink = 5,
}
