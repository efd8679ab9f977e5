/*
 * Helpers for locking targets. They search through _SeekSpriteToLock, check whether a sprite lies
 * within a circle and the arc the leader faces, and clear the waiting skill.
 */
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Utilities;

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        /// <summary>
        /// 锁定半径内最近的NPC或敌对目标
        /// </summary>
        private GSprite SeekSpriteToLock(bool isNPC, int radius, double angleLimit = 0.0)
        {
            return _SeekSpriteToLock(isNPC, radius, angleLimit);
        }

        /// <summary>
        /// 施法时自动锁定：技能攻击距离(格数)内的敌对目标
        /// </summary>
        private GSprite SeekSpriteToAutoLock(int attackGridNum)
        {
            // Attack range is counted in grids. For example, 3 grids with GridSizeX 64 gives a
            // search radius of 192, with no angle limit.
            return _SeekSpriteToLock(false, attackGridNum * CurrentMapData.GridSizeX);
        }

        /// <summary>
        /// 目标在主角的半径和朝向角度内时返回它，否则返回null
        /// </summary>
        private GSprite JugeSpriteInAngle(GSprite sprite, int radius, double angleLimit = 0.0)
        {
            if (null == sprite)
                return null;

            double startAngle = 0.0;
            double endAngle = 360.0;
            // Leader.Direction and angleLimit set the arc. The sprite must be inside both the
            // radius and that arc.
            MovingUtils.GetAngleRangeByDirection(Leader.Direction, angleLimit, out startAngle, out endAngle);
            if (!MovingUtils.InCircleByAngle(sprite.Coordinate, Leader.Coordinate, radius, startAngle, endAngle))
                return null;

            return sprite;
        }

        /// <summary>
        /// 技能已放出，等待中的同一技能不再保留
        /// </summary>
        private void ClearTempWaitingSkillID(int skillID)
        {
            // Only a waiting skill that matches is cleared; a different waiting skill stays.
            if (Global.Data.TempWaitingSkillID != skillID)
                return;

            Global.Data.TempWaitingSkillID = -1;
            Global.Data.TempWaitingSkillIDTicks = 0;
        }
    }
}
