namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// GoodsData.Site of goods kept outside the bag (0).
    /// </summary>
    public enum SaleGoodsDataTypes
    {
        JingLingBag = 1,
    }
}
