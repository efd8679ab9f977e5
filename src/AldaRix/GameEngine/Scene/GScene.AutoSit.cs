/*
 * Makes a sitting leader stand up while auto-fight or auto path-finding is active.
 */
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        /// <summary>
        /// 打坐中的主角在自动战斗或自动寻路时站起来(与开始自动战斗时一样)
        /// </summary>
        private void AutoSitManager()
        {
            if (IsSittingNow() && (Global.IsAutoFighting() || Leader.IsAutoFindRoad))
            {
                StandNow();
            }
        }
    }
}
