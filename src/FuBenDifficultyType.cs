/// <summary>
/// The DifficultyType of a copy's rows: 1 the first level.
/// </summary>
public enum FuBenDifficultyType
{
    Level1 = 1,
}
