/*
 * Shows the freeze effect on a sprite, timed by the role's freeze start and length.
 */
using AldaRix.GameEngine.GameCore;
using Server.Data;

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        /// <summary>
        /// 麻痹(冻结，状态 2)的特效：DongJieStart 起 DongJieSeconds 秒内显示，特效是通用特效表第 1 条
        /// (第 2 条是昏迷的)
        /// </summary>
        private void AddMaBiStatus(GSprite sprite, RoleData roleData)
        {
            if (null == sprite || null == roleData || roleData.DongJieStart <= 0)
                return;

            // If config entry 1 is missing, -1 is passed on as the decoration ID.
            int decorationID = -1;
            CommonDecorationVO decoration = ConfigVO<CommonDecorationVO>.Instance.GetData(1);
            if (null != decoration)
            {
                decorationID = decoration.DecorationID;
            }
            AddPoolingDelayDeco(sprite, decorationID, roleData.DongJieStart, roleData.DongJieSeconds);
        }
    }
}
