/// <summary>
/// Map types; the only member, E_MapType_HuangFenghuiBoss, equals 1.
/// </summary>
public enum E_MapType
{
    E_MapType_HuangFenghuiBoss = 1,
}
