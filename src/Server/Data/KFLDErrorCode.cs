namespace Server.Data
{
    public enum KFLDErrorCode
    {
    }
}
