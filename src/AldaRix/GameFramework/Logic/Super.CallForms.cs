/*
 * Passes the hint type as its integer value to the integer HintMainText overload.
 */
namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        public static void HintMainText(string text, MainHintLogic.HintType hintType, MainHintLogic.HintIconType iconType)
        {
            HintMainText(text, (int)hintType, iconType);
        }
    }
}
