/// <summary>
/// Wardrobe kinds, numbered from 1; EquipFacadeAll is the last.
/// </summary>
public enum WardRobeType
{
    EquipFacadeAll = 5,
}
