/// <summary>
/// Join state: None is 0, and Joining follows implicitly as 1.
/// </summary>
public enum WangZheXiaGuJoinType
{
    None = 0,
    Joining,
}
