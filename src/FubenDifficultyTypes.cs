/// <summary>
/// Two levels; Simple is 0 and therefore the default value.
/// </summary>
public enum FubenDifficultyTypes
{
    Simple = 0,
    Nightmare = 1,
}
