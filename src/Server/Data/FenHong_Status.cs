namespace Server.Data
{
    public enum FenHong_Status
    {
        Disable = 0,
        Normal = 1,
    }
}
