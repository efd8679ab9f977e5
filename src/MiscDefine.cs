/// <summary>
/// Holds one named limit, MAX_JEWEL_ID, valued 100000.
/// </summary>
public enum MiscDefine
{
    MAX_JEWEL_ID = 100000,
}
