namespace Server.Data
{
    /// <summary>
    /// How the statue was last admired; Type_Unknown (the default) until an admire is made.
    /// </summary>
    public enum EDiaoXiangAdmireType
    {
        Type_Unknown = 0,
    }
}
