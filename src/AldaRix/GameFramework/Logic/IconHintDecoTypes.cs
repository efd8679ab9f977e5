/*
 * Hint decoration kinds numbered from 0, with -1 for None.
 */
namespace AldaRix.GameFramework.Logic
{

    public enum IconHintDecoTypes
    {
        None = -1,
        ArrowDown = 0,
        ArrowUp,
        ArrowRight,
        ArrowLeft,
        OnLineGiftIcon,
        TaskIcon,
        /// <summary>
        /// The name suffixes are not the values: these two are 6 and 7.
        /// </summary>
        WuxueIcon_11,
        WuxueIcon_12,
        HuodongKaiqi,
        HuodongIcon,
        ManzuTiaojianIcon,
    }
}
