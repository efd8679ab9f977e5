
namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// Icon类型
    /// </summary>
    public enum IconTextTypes
    {
        /// <summary>
        /// None is -1, so the three icon kinds take 0, 1 and 2.
        /// </summary>
        None = -1,
        Qianghua = 0,               ///<Icon类型 强化
        Zhuijia = 1,                ///<Icon类型 附魂
        Zhuansheng = 2,             ///<Icon类型 转生
    }
}
