/// <summary>
/// The parts of a hero model, indexed by the goods category of the armour worn there (helmet 0,
/// body armour 1, gloves 2, leggings 3, boots 4); a fashion takes the slot of the armour it covers.
/// </summary>
public enum EquipType
{
    EquipType_HeadShiZhuang = 0,
    EquipType_HeadKaiJia = EquipType_HeadShiZhuang,
    EquipType_JiaKaiYi = 1,
    EquipType_JiaKaiYiJianShiZhuang = EquipType_JiaKaiYi,
    EquipType_CiFu = 2,
    EquipType_MaxDefine = 5,
}
