/// <summary>
/// 坐骑类型
/// </summary>
public enum MOUNT_TYPE
{
    /// <summary>
    /// Mount type codes are consecutive from 20; 0 is undefined.
    /// </summary>
    TYPE_SKIN = 20,
    TYPE_LUO_LAN = 21,
    TYPE_XIAN_SHI = 22,
    TYPE_KUA_FU_XIAN_SHI = 23,
    TYPE_SHEN_YUAN_ZHENG_BA = 24,
}
