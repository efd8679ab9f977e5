/// <summary>
/// A merged-server award as the server reports it: not reached, ready to take, taken.
/// </summary>
public enum MergeRewardState
{
    NOT_TAKE = 1,
    ALREADY_TAKE = 2,
}
