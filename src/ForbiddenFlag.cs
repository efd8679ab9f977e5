/// <summary>
/// Forbidden-function ids of the role window's parts, numbered apart from the other ids.
/// </summary>
public static class ForbiddenFlag
{
    public const int BaoShi = 50501;
    public const int HolyShield = 50502;
    public const int ChangeOccupationIcon = 50503;
    public const int BoomIcon = 50504;
}
