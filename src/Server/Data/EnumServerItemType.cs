/*
 * Server item kinds numbered 0 to 4, with TYPE_FRIEND as the zero default.
 */
namespace Server.Data
{
    public enum EnumServerItemType
    {
        TYPE_FRIEND = 0,
        TYPE_MY_SERVER = 1,
        TYPE_NORMAL = 2,
        TYPE_TUI_JIAN = 3,
        TYPE_ZHUAN_SHU = 4,
    }
}
