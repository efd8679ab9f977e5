namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// GoodsData.Site of goods kept outside the bag (0): the pets' bag, where the formation sends a pet taken off battle
    /// (PetBuZhenUI's SpriteModGoods to site 4000; this was 1, which no goods' site is).
    /// </summary>
    public enum SaleGoodsDataTypes
    {
        JingLingBag = 4000,
    }
}
