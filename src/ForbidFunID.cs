/// <summary>
/// Forbidden function IDs 50201 and 50401, set by explicit values.
/// </summary>
public enum ForbidFunID
{
    VIPSweep = 50201,
    FuBenTongYong = 50401,
}
