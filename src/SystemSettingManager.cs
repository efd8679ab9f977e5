public static class SystemSettingManager
{
    /// <summary>
    /// Features as Global.IsForbidFun knows them (GongNengIDs).
    /// </summary>
    public enum SystemOpenRealEnum
    {
        KFTask = GongNengIDs.KFTask,
    }
}
