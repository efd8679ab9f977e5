/*
 * Runs auto-fight each frame. One method ends auto-fight when the time limit passes, and sends the
 * leader back to the fight point when it leaves the radius. The other picks a target, then either
 * walks toward it or casts a skill. The target is stored in both Leader.LockedSpriteID and
 * Global.LockedSpriteID. Setting the leader's lock to 0 makes the next call search again.
 */
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Utilities;
using Server.Data;

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        /// <summary>
        /// 自动战斗的设置：设了挂机时长(MaxFightSecs 秒)时，从开始(FightStartTicks)算起到时就结束自动战斗；
        /// 自动战斗区域不是全图时，主角走出区域(起点 FightPoint 周围 FightRadius 格)就放下目标走回起点，
        /// 回到区域内再接着打。
        /// </summary>
        private void AutoFightOptions()
        {
            LocalAutoFightData autoFightData = Global.Data.AutoFightData;
            // With MaxFightSecs 600 and start time t, auto-fight ends once local time reaches t +
            // 600000 ms. A value of 0 means no limit.
            if (autoFightData.MaxFightSecs > 0 && Global.GetCorrectLocalTime() - autoFightData.FightStartTicks >= autoFightData.MaxFightSecs * 1000L)
            {
                CancelAutoFight();
                return;
            }

            // A radius at or above FightRadiu2 skips this check. The radius counts grids and is
            // turned into a distance with GridSizeX.
            if (autoFightData.FightRadius < SystemGuaJiUILogic.FightRadiu2
                && MovingUtils.GetTwoPointDistance(autoFightData.FightPoint, Leader.Coordinate) > autoFightData.FightRadius * CurrentMapData.GridSizeX)
            {
                // The flag sends the walk-back order once per trip outside the area, not every
                // frame. It resets once the leader is back inside.
                if (!autoFightData.IsGoingBackOnOutOfRange)
                {
                    autoFightData.IsGoingBackOnOutOfRange = true;
                    Leader.LockedSpriteID = 0;
                    ClientMoveSprite(Leader, autoFightData.FightPoint);
                }
            }
            else
            {
                autoFightData.IsGoingBackOnOutOfRange = false;
            }
        }

        /// <summary>
        /// 单人自动战斗的每帧一步(跟随队友时是 UpdateFightAroundTarget)：等主角自己的攻击、施法、跳跃结束，
        /// 再锁定目标(攻击我的怪优先，否则自动战斗区域内的怪)，附近没有怪时每 2 秒请服务器找怪，
        /// 锁定后够得着就放技能，够不着就走近。
        /// </summary>
        private void AutoFightWithMonsters()
        {
            // Any skill other than the base skill, cast without MoveAndRotate, holds off this
            // frame. The base skill does not.
            if (Leader.Action == GActions.Magic
                && Leader.SkillMoveType != GSkillMoveType.MoveAndRotate
                && Leader.MagicID != SkillManager.GetBaseSkillID(Global.Data.roleData.Occupation))
            {
                return;
            }
            if (Leader.Action == GActions.Attack || Leader.Action == GActions.Jump)
            {
                return;
            }

            if (Leader.LockedSpriteID == 0)
            {
                GSprite target = SeekAttackingMeMonsterToLock(AutoFightTargetMonsterID);
                // An attacker outside the fight area is passed over in favour of a monster inside
                // it.
                if (target == null || !IsInAutoFightArea(target))
                {
                    target = SeekMonsterToLock(true, AutoFightTargetMonsterID);
                }
                if (target == null)
                {
                    long ticks = Global.GetCorrectLocalTime();
                    // Asks the server to find monsters at most once every 2000 ms.
                    if (ticks - LastFindMonsterCmdTicks >= 2000)
                    {
                        LastFindMonsterCmdTicks = ticks;
                        GameInstance.Game.SpriteFindMonsterPosition(Global.Data.AutoFightData.FightPoint.X,
                            Global.Data.AutoFightData.FightPoint.Y, Global.Data.AutoFightData.FightRadius);
                    }
                    return;
                }
                if (Global.LockedSpriteID != 0)
                {
                    SetLockDeco(ObjectsManager.FindSprite(Global.LockedSpriteID), false);
                }
                Leader.LockedSpriteID = target.RoleID;
                Global.LockedSpriteID = target.RoleID;
            }

            GSprite targetSprite = ObjectsManager.FindSprite(Leader.LockedSpriteID);
            // A missing or dead target clears the lock, so the next call searches again.
            if (targetSprite == null || targetSprite.VLife <= 0)
            {
                Leader.LockedSpriteID = 0;
                return;
            }
            int autoUseSkillID = GetAutoUseSkillID(false);
            if (!CanAttack(Leader, targetSprite, GetSkillAttackGridNum(autoUseSkillID)))
            {
                // A move is ordered only when the leader has no active storyboard, so a walk
                // already under way is not restarted.
                if (StoryBoard.FindStoryBoard(Leader.RoleID) == null)
                {
                    ClientMoveSprite(Leader, targetSprite.Coordinate);
                }
                return;
            }
            Leader.EnemyTarget = targetSprite.Coordinate;
            SelectedSprite = null;
            ExternalSkillAttack(autoUseSkillID);
        }
    }
}
