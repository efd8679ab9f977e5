/// <summary>
/// Ids of features the server can switch off, as Global.IsForbidFun takes them.
/// </summary>
public enum eDisableFuncId
{
    Pata = 50201,
    LostTower = 50202,
}
