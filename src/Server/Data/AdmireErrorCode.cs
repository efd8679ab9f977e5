namespace Server.Data
{
    /// <summary>
    /// Reply code of an admire request, read by number: 1 success, -3 the day's admires are used up.
    /// </summary>
    public enum AdmireErrorCode
    {
    }
}
