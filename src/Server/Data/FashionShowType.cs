namespace Server.Data
{
    public enum FashionShowType
    {
        Equip = 0,
        FashionCloset = 1,
        FashionEquip = 2,
        FashionNormal = 3,
    }
}
