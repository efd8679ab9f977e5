/*
 * Enum with one named member, ZhuShenShengLian. It equals zero, the type's default value.
 */
namespace Server.Data
{
    public enum TowerTypes
    {
        ZhuShenShengLian = 0,
    }
}
