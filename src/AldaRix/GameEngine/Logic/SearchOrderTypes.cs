/*
 * Two sort orders: by money (0) and by money per item (1).
 */
namespace AldaRix.GameEngine.Logic
{
    public enum SearchOrderTypes
    {
        OrderByMoney = 0,
        OrderByMoneyPerItem = 1,
    }
}
