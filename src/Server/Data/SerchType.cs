/*
 * Fixes each search kind to an integer; an unset value is 0, which is Default.
 */
namespace Server.Data
{
    public enum SerchType
    {
        Default = 0,
        Serch_NULL = 1,
        DuanPai = 2,
    }
}
