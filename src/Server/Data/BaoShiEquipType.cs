/*
 * Three-value enum; None is zero, so default fields read as None.
 */
namespace Server.Data
{
    public enum BaoShiEquipType
    {
        None = 0,
        CharacterEquip = 1,
        MountEquip = 2,
    }
}
