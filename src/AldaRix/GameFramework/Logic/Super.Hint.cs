/*
 * Routes main hint text to the MainHintLogic held by GameUIFrameLogic, and clears its queued
 * hints. Both do nothing when that logic does not exist.
 */
using AldaRix.GameEngine;

namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        public static void HintMainText(string text, int goodsId = 0, MainHintLogic.HintIconType iconType = MainHintLogic.HintIconType.Goods, int buffLevel = -1, int limitCount = -1)
        {
            MainHintLogic hint = GameUIFrameLogic.GetInstance().m_MainHintLogic;
            // Null or empty text adds no hint.
            if (hint == null || string.IsNullOrEmpty(text))
            {
                return;
            }
            hint.AddTextToHint(text, goodsId, iconType, buffLevel, limitCount);
        }

        public static void ClearHintDatas()
        {
            MainHintLogic hint = GameUIFrameLogic.GetInstance().m_MainHintLogic;
            if (hint != null)
            {
                hint.ClearHintData();
            }
        }
    }
}
