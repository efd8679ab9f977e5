using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using Server.Data;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The red points worked out from the role's own data.
    /// </summary>
    public static partial class ActivityTipManager
    {
        /// <summary>
        /// On while some achievement is finished and its award not yet taken. The state bits of an
        /// achievement type follow the order of its ChengJiuVO list.
        /// </summary>
        public static void ChengJiuGetTip()
        {
            bool canGet = false;
            if (Global.Data.ChengJiuData != null && Global.Data.ChengJiuData.AchievementDic != null)
            {
                foreach (var kvp in Global.Data.ChengJiuData.AchievementDic)
                {
                    AchievementInfo info = kvp.Value;
                    if (info == null)
                    {
                        continue;
                    }
                    ListView<ChengJiuVO> view = ChengJiuVO.GetChengJiuVOByChengJiuType(kvp.Key);
                    for (int i = 0; i < view.Count; i++)
                    {
                        if (NewChengJiuUILogic.isReal(info.finishState, i) && !NewChengJiuUILogic.isReal(info.rewardState, i))
                        {
                            canGet = true;
                            break;
                        }
                    }
                    if (canGet)
                    {
                        break;
                    }
                }
            }
            SetActivityTipItemActive(ActivityTipTypes.Achievements_achi, canGet);
        }
    }
}
