/// <summary>
/// Pay activity kinds the server knows by number.
/// </summary>
public enum PayActiveTypes
{
    Type_38 = 38,
}
