/*
 * Two money kinds; the explicit values fix their integer encoding.
 */
namespace Server.Data
{
    public enum AdmireMoneyType
    {
        BindMoney = 0,
        UserMoney = 1,
    }
}
