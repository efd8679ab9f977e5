/// <summary>
/// VIPSWeep is an alias of VIPSweep; both hold 50201.
/// </summary>
public enum ForbidFuncs
{
    VIPSweep = 50201,
    KFShangJin = 50202,
    VIPSWeep = VIPSweep,
}
