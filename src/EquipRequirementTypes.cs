public enum EquipRequirementTypes
{
    VIP = 0,
    JinMai = 1,
    MaxAttack = 2,
    MaxDSAttack = 3,
    MaxMAttack = 4,
    UseYuanBao = 5,
    AddIntoBH = 6,
    WuXue = 7,
    ChengJiu = 8,
    ZhanHunLevel = 9,
    RongYuLevel = 10,
    TaskLevel = 11,
}
