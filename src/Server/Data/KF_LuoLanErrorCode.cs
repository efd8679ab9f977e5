/*
 * Error codes 0 to 7 in name order; busy is 0, so an int left at its default reads as busy.
 */
namespace Server.Data
{
    public enum KF_LuoLanErrorCode
    {
        LUOLANCHNEG_BUSY = 0,
        LUOLANCHNEG_BUY_COUNT_CUT = 1,
        LUOLANCHNEG_BUY_ERROR = 2,
        LUOLANCHNEG_ITEM_ENOUGH = 3,
        LUOLANCHNEG_NOT_QIANGBA = 4,
        LUOLANCHNEG_NO_FIGHT = 5,
        LUOLANCHNEG_NO_START = 6,
        LUOLANCHNEG_UNKNOW = 7,
    }
}
