public enum GoodsCatagory
{
    PET_EQUIP = 800,
    ELEMENT_CARD = 801,
}
