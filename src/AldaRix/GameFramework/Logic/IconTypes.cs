/*
 * Icon modes numbered implicitly, from None at 0 to Composite at 7.
 */
namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// Icon种类
    /// </summary>
    public enum IconTypes
    {
        /// <summary>
        /// None is 0 here, not -1 as in the sibling enums.
        /// </summary>
        None = 0,
        Transform,
        Highlights,
        HitModes,
        RepeatButton,
        BodyShadow,

        ThreeState,                 ///<Normal-->Pressed-->Disable"的图标模式
        Composite,                  ///<多状态图标，这个框架没有实现，需要在子类项目中实现
    }

}
