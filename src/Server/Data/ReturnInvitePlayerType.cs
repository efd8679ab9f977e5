/*
 * Three player types numbered 0 to 2; INVITE_PLAYER_NEW and New are distinct values.
 */
namespace Server.Data
{
    public enum ReturnInvitePlayerType
    {
        INVITE_PLAYER_NEW = 0,
        New = 1,
        Old = 2,
    }
}
