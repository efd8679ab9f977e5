/// <summary>
/// The open time of the happy-day exchange ("type,start,end") as the server's exchange config gave it.
/// </summary>
public static class OpenTimeClass
{
    public static string openTime = string.Empty;
}
