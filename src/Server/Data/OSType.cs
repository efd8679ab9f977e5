/*
 * Numbered OS codes; PlatServerRoleData compares strings against Android's value, 1.
 */
namespace Server.Data
{
    public enum OSType
    {
        OSType_None = 0,
        Android = 1,
        IOS = 2,
        OSType_IOS = 3,
        OS_ANDROID = 4,
        iOS = 5,
    }
}
