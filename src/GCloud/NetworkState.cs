/*
 * Numbers connectivity as none, mobile or WiFi, from 0 to 2.
 */
namespace GCloud
{
    public enum NetworkState
    {
        NotReachable = 0,		// 设备无网络
        ReachableViaWWAN = 1,	// GPRS/3G等移动网络
        ReachableViaWiFi = 2,	// WiFi网络
    }
}
