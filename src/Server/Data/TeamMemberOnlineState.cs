/*
 * Enum with a single named member, ONLINE, equal to 1. Other values have no name.
 */
namespace Server.Data
{
    public enum TeamMemberOnlineState
    {
        ONLINE = 1,
    }
}
