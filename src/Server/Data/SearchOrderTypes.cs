namespace Server.Data
{
    public enum SearchOrderTypes
    {
        OrderByMoney = 0,
        OrderByMoneyPerItem = 1,
    }
}
