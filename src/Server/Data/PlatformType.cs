/*
 * Platform codes numbered explicitly from 0 to 12, so stored numbers stay fixed if members are
 * reordered.
 */
namespace Server.Data
{
    public enum PlatformType
    {
        PlatformType_None = 0,
        Android = 1,
        GUEST = 2,
        IOS = 3,
        PLATFORM_QQ = 4,
        PLATFORM_WEIGUAN = 5,
        PLATFORM_WEIXIN = 6,
        QQ = 7,
        Unknown = 8,
        WECHAT = 9,
        WX = 10,
        Wechat = 11,
        Weixin = 12,
    }
}
