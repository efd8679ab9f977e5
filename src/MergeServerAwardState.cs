/// <summary>
/// A merged-server award as the server reports it: not reached, ready to take, taken.
/// </summary>
public enum MergeServerAwardState
{
    MSA_NotEnough = 0,
    MSA_NotTake = 1,
    MSA_HasTake = 2,
}
