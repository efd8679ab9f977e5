namespace Server.Data
{
    public enum MCallBackErrorCode
    {
    }
}
