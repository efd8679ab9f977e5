/// <summary>
/// Function parameter keys for DaTianShi, numbered 70 through 72.
/// </summary>
public enum EFuncParams
{
    DaTianShiQiLevel = 70,
    DaTianShiUPNumber = 71,
    DaTianShiIsShow = 72,
}
