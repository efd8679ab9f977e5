namespace Server.Data
{
    public enum FashionShowType
    {
        Equip = 0,
        FashionCloset = 1,
        FashionEquip = 2,
        // The wardrobe's two modes are the closet and the looks worn (FashionBaseUILogic switches FashionCloset and
        // FashionEquip); the strengthening window names the second FashionNormal (its closet mode's list, which its
        // star-up answer redraws otherwise, is not in its view).
        FashionNormal = FashionEquip,
    }
}
