/// <summary>
/// Two effect kinds numbered from 1, so zero names neither member.
/// </summary>
public enum AngelEffectTypeEnum
{
    PKKingIcone = 1,
    Angel_CITY = 2,
}
