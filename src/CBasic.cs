public static class CBasic
{
    /// <summary>
    /// MarriageData.byMarrytype; 0 is no marriage.
    /// </summary>
    public enum EMarryType
    {
        em_MarryType_YongJu = 1,
    }
}
