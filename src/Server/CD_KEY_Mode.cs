/*
 * CD_KEY_Mode runs 0 to 2; NULL is 0, an unassigned field's default.
 */
namespace Server
{
    public enum CD_KEY_Mode
    {
        NULL = 0,
        GAME = 1,
        H5 = 2,
    }
}
