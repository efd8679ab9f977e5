namespace Server.Data
{
    public enum ErrCode_TTOO
    {
        ERR_TTOO_CAN_NOT_HOLD_GOODS = 0,
        ERR_TTOO_MONEY_NOT_ENOUGH = 1,
        ERR_TTOO_SERVER_CONFIG_ERROR = 2,
        ERR_TTOO_SERVER_OPERATION_ERROR = 3,
        ERR_TTOO_SUCCESS = 4,
        ERR_TTOO_SYSTEM_NOT_OPEN = 5,
        ERR_TTOO_SYSTEM_PARAM_ERROR = 6,
    }
}
