namespace Server.Data
{
    public enum MergeServerAwardState
    {
        MSA_HasTake = 0,
        MSA_NotEnough = 1,
        MSA_NotTake = 2,
    }
}
