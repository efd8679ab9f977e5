namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The role's occupation as RoleData.Occupation holds it; the later names are those of the
    /// same five occupations in other code.
    /// </summary>
    public enum Occupation
    {
        None = -1,
        Warrior = 0,        //剑士
        Magician = 1,       //法师
        Archer = 2,         //弓箭手
        Wizzard = 3,        //圣导师
        SpellSword = 4,     //魔剑士
        /// <summary>
        /// Past the last occupation: goods for every occupation carry it.
        /// </summary>
        MaxOccupation = 5,
        All = MaxOccupation,
        TianShi_ShengZhanShi = Warrior,
        EMoShuShi = Magician,
        TianShi_XueLunHuShi = Archer,
        QiXinTongZi = Wizzard,
        MinJianShi = SpellSword,
        Warror = Warrior,
        FirstPriest = Warrior,
        MAGICIAN = Magician,
        Warlock = Magician,
        MartialArtist = SpellSword,
        WARRIOR_MALE_ID = Warrior,
        WARRIOR_FEMALE_ID = Archer,
        MAGE_MALE_ID = Magician,
        MAGE_FEMALE_ID = Wizzard,
        BOTH_MALE_ID = SpellSword,
    }
}
