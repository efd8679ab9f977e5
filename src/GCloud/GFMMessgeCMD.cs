/*
 * Numbers two room commands: join as 0 and quit as 1.
 */
namespace GCloud
{
    public enum GFMMessgeCMD
    {
        CMD_JOIN_ROOM = 0,
        CMD_QUIT_ROOM = 1,
    }
}
