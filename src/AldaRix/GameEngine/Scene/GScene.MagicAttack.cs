using System;
using System.Collections.Generic;
using System.Net.Sockets;

#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IPHONE
using UnityEngine;
using Kit = UnityKit.UnityKitBehaviour;
#endif

using AldaRix.GameEngine;
using AldaRix.Drawing;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Utilities;
using AldaRix.GameFramework;
using Server.Tools;
using Server.Data;
using SceneUIClasses = AldaRix.GameFramework.Logic.SceneUIClasses;
#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IPHONE
#endif

namespace AldaRix.GameEngine.Scene
{
    /// <summary>
    /// 游戏战斗场景
    /// </summary>
    public partial class GScene
    {
        #region 控制角色的前进和攻击

        /// <summary>
        /// 设置与玩家之间的关系
        /// </summary>
        /// <param name="sprite"></param>
        private void ActiveTreatment(GSprite sprite)
        {
            if (Global.LockedSpriteID != 0)
            {
                GSprite lockedSprite = ObjectsManager.FindSprite(Global.LockedSpriteID);
                if (lockedSprite != null)
                {
                    double dist = MovingUtils.GetTwoPointDistance(sprite.Coordinate, lockedSprite.Coordinate);
                    SceneUIClasses sceneType = Global.GetMapSceneUIClass(-1);
                    if (dist >= Global.Data.MaxUnWatchDistance
                        && sceneType != SceneUIClasses.JingJiChang
                        && sceneType != SceneUIClasses.KuaFuJingJiChang
                        && sceneType != SceneUIClasses.Challenge_KF
                        && sceneType != SceneUIClasses.Challenge)
                    {
                        SetLockDeco(lockedSprite, false);
                        if (sprite.LockedSpriteID == Global.LockedSpriteID)
                        {
                            sprite.LockedSpriteID = 0;
                        }
                    }
                }
                else
                {
                    if (sprite.LockedSpriteID == Global.LockedSpriteID)
                    {
                        sprite.LockedSpriteID = 0;
                    }
                }
                if (Global.LockedSpriteID == 0 && LeftButtonClickOnSprite != null)
                {
                    LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs()
                    {
                        RoleID = -1,
                        SpriteType = GSpriteTypes.Leader,
                        ShowDlg = false,
                        ExtensionID = -1,
                    });
                }
            }
            //解除锁定目标采集关系
            if (sprite.LockedSpriteID != 0)
            {
                GSprite spLocked = ObjectsManager.FindSprite(sprite.LockedSpriteID);
                if (spLocked != null)
                {
                    if (spLocked.VLife <= 0)
                    {
                        sprite.LockedSpriteID = 0;
                        if (sprite.Action != GActions.Magic)
                        {
                            int code = StoryBoard.StopStoryBoard(Leader.RoleID);
                            if (code >= 0)
                                GameInstance.Game.SpriteStopMove(code);


                        }
                    }
                }
                else
                {
                    Leader.LockedSpriteID = 0;
                }
            }

        }

        #endregion 控制角色的前进和攻击

        #region 使用技能

        /// <summary>
        /// 使用技能（攻击）
        /// </summary>
        public int DoMagicAttack(int magicCode, Point enemyTarget, int enemyObject, bool forceMagic, bool hint = true)
        {
            if (Global.IsDongJieSprite(Leader) || Global.Data.roleData.NewLifeV <= 0 || magicCode <= 0)
            {
                return 0;
            }

            if (!CurrentMapData.CanMapUseMagic(magicCode))
                return 0;

            //角色的动作为攻击或者施法时不能使用动作技能（点击无响应）
            if (!forceMagic)
            {
                if (Leader.Action == GActions.Attack
                    || (Leader.Action == GActions.Magic && Leader.CurrentMagic > 0))
                {
                    return -1;
                }
            }
            else
            {
                if (Global.IsAutoFighting())
                {
                    ExternalQueueSkillID = magicCode;
                    return 0;
                }
            }
            if (magicCode == ExternalQueueSkillID)
            {
                ExternalQueueSkillID = -1;
            }

            Server.Data.SkillData skillData = SkillManager.GetSkillDataByID(magicCode);
            if (null == skillData)
            {
                return -2;
            }

            MagicInfoVO magicInfo = ConfigVO<MagicInfoVO>.Instance.GetData(skillData.SkillID);
            if (null == magicInfo)
            {
                return -3;
            }

            int skillLevel = skillData != null ? skillData.SkillLevel : 1;

            int needMagicV = 0;

            needMagicV = MagicInfoVO.GetSkillUsedMagicV(Global.Data.roleData.Occupation, skillData.SkillID, skillLevel);

            needMagicV = MathUtils.GMax(0, needMagicV);
            if (needMagicV > 0 && Global.Data.roleData.MagicV - needMagicV < 0)
            {
                //法术不足
                if (hint)
                {
                    GGameInfocs.AddGameInfoMessage(
                        GameInfoTypeIndexes.Error,
                        ShowGameInfoTypes.ErrAndBox,
                        Server.Tools.StringUtil.substitute(
                        Localization.Get("STR_MOFAZHIBUZUWU2240"),
                        MagicInfoVO.GetSkillNameByID(skillData.SkillID)));
                }
                return -5;
            }

            int magicType = magicInfo.SkillType;
            int gridNum = GetSkillAttackGridNum(magicCode);
            int dis = gridNum * CurrentMapData.GridSizeX;
            if (enemyTarget.X == -1 || enemyTarget.Y == -1)
            {
                Leader.EnemyTarget = MovingUtils.GetExtensionPoint(Leader.Coordinate, Leader.Direction * 45, dis / 3 * 2);
            }
            else
            {
                Leader.EnemyTarget = enemyTarget;
            }

            GSprite enemySprite = null;
            //优先使用已锁定的目标
            if (magicInfo.TargetPos == GTargetPlayerPositionTypes.GTPPT_MYSELF)
            {
                //目标对象为自己
                if (magicType == (int)MagicActionIDs.MAGIC_BIDONG || magicType == (int)MagicActionIDs.MAGIC_BLOODTRANS)
                {
                    //优先使用已锁定目标
                    if (Global.LockedSpriteID != 0)
                    {
                        enemySprite = ObjectsManager.FindSprite(Global.LockedSpriteID);
                        if (enemySprite != null && !Global.IsOpposition(Leader, enemySprite, false, this.CurrentMapData.PKMode))
                        {
                            enemySprite = null;
                        }

                    }
                    if (enemySprite == null)
                    {
                        //使用视野内第一个玩家角色
                        if (Global.ViewSpriteID != 0)
                        {
                            enemySprite = ObjectsManager.FindSprite(Global.ViewSpriteID);
                            if (Global.IsOpposition(Leader, enemySprite, false, this.CurrentMapData.PKMode))
                            {
                                if (Global.LockedSpriteID != 0 && Global.LockedSpriteID != Leader.RoleID)
                                {
                                    SetLockDeco(
                                        ObjectsManager.FindSprite(Global.LockedSpriteID), false);
                                    SetLockTargetDeco(ObjectsManager.FindSprite(Global.LockedSpriteID), false);
                                }
                                Global.LockedSpriteID = enemySprite.RoleID;
                                SetLockDeco(enemySprite, true);
                            }
                        }
                    }
                }
                else
                {
                    if (magicInfo.ActionType == (int)ActionGoalTypes.NoneGoal)
                    {
                        Point forwardPoint = GetAttackPointByDir(Leader.Coordinate, 1, Leader.Direction);
                        Leader.EnemyTarget = forwardPoint;

                    }
                }
            }
            else if (magicInfo.TargetPos == GTargetPlayerPositionTypes.GTPPT_FRIENDANDENEMY
            || magicInfo.TargetPos == GTargetPlayerPositionTypes.GTPPT_ENEMY_TEAM)
            {
                //目标对象为任意或者敌人
                if (enemyObject != 0)
                {
                    enemySprite = ObjectsManager.FindSprite(enemyObject);
                }
                else
                {
                    if (Global.LockedSpriteID != 0)
                    {
                        enemySprite = ObjectsManager.FindSprite(Global.LockedSpriteID);
                        if (enemySprite != null)
                        {
                            if (Global.IsOpposition(Leader, enemySprite, false, this.CurrentMapData.PKMode))
                            {
                                if (Leader.LockedSpriteID == 0)
                                {
                                    Leader.LockedSpriteID = enemySprite.RoleID;
                                }
                            }
                            else
                            {
                                enemySprite = null;
                            }
                        }
                    }
                }
                if (enemySprite == null && this.SelectedSprite != null)
                {
                    enemySprite = this.SelectedSprite;
                }
            }
            else if (magicInfo.TargetPos == GTargetPlayerPositionTypes.GTPPT_ENEMY)
            {
                if (enemyObject != 0)
                {
                    enemySprite = ObjectsManager.FindSprite(enemyObject);
                    enemySprite = JugeSpriteInAngle(enemySprite, dis);
                    if (enemySprite != null)
                    {

                        //敌方阵营
                        if (Global.IsOpposition(Leader, enemySprite, false, this.CurrentMapData.PKMode))
                        {
                            if (Global.LockedSpriteID != 0 && Global.LockedSpriteID != Leader.RoleID)
                            {
                                this.SetLockDeco(ObjectsManager.FindSprite(Global.LockedSpriteID), false);
                                SetLockTargetDeco(ObjectsManager.FindSprite(Global.LockedSpriteID), false);
                            }
                            Global.LockedSpriteID = enemySprite.RoleID;
                            SetLockDeco(enemySprite, true);
                        }
                        else
                        {
                            enemySprite = null;
                        }
                    }
                }

                //如果当前没有锁定目标，则使用当前视野里面的目标
                if (enemySprite == null)
                {
                    //获取最近一次怪物，玩家角色
                    GSprite nearByMonsterOrRole = this.SelectedSprite;
                    if(nearByMonsterOrRole == null)
                        nearByMonsterOrRole = GetLastSelectedSprite();

                    if(nearByMonsterOrRole!=null)
                    {
                            enemySprite = nearByMonsterOrRole;
                            if (Global.IsOpposition(Leader, enemySprite, false, this.CurrentMapData.PKMode))
                            {
                                if (Global.LockedSpriteID != 0 && Global.LockedSpriteID != Leader.RoleID)
                                {
                                    this.SetLockDeco(ObjectsManager.FindSprite(Global.LockedSpriteID), false);
                                    SetLockTargetDeco(ObjectsManager.FindSprite(Global.LockedSpriteID), false);
                                }
                                Global.LockedSpriteID = enemySprite.RoleID;
                                SetLockDeco(enemySprite, true);
                            }
                            else
                            {
                                enemySprite = null;
                            }
                    }

                    //如果还是没有目标，那么检测是否存在锁定目标（该部分目标可能为上次攻击的目标）
                    if (enemySprite == null && Global.LockedSpriteID != 0)
                    {
                        //如果敌人为未知目标，则需要重新查询获取目标
                        if (magicInfo.MagicType == (int)MagicActionIDs.MAGIC_GUOUNDGENERAL)
                        {
                            enemySprite = ObjectsManager.FindSprite(Global.LockedSpriteID);
                        }

                        //如果敌人是对立目标
                        if (enemySprite != null && !Global.IsOpposition(Leader, enemySprite, false, this.CurrentMapData.PKMode))
                        {
                            enemySprite = null;
                        }
                    }

                    //如果没有指定怪物，则使用当前视野里面的目标
                    if (enemySprite == null && Global.ViewSpriteID != 0 && magicInfo.MagicType == (int)MagicActionIDs.MAGIC_GUOUNDGENERAL)
                    {
                        enemySprite = ObjectsManager.FindSprite(Global.ViewSpriteID);
                        //只有敌人才进行提示
                        if (Global.IsOpposition(Leader, enemySprite, false, this.CurrentMapData.PKMode))
                        {
                            if (Global.LockedSpriteID != 0 && Global.LockedSpriteID != Leader.RoleID)
                            {
                                this.SetLockDeco(ObjectsManager.FindSprite(Global.LockedSpriteID), false);
                                SetLockTargetDeco(ObjectsManager.FindSprite(Global.LockedSpriteID), false);
                            }
                            Global.LockedSpriteID = enemySprite.RoleID;
                            SetLockDeco(enemySprite, true);
                        }
                        else
                        {
                            enemySprite = null;
                        }
                    }
                }
            }
            Leader.TargetSpriteID = (enemySprite == null ? 0 : enemySprite.RoleID);
            Leader.CurrentMagic = magicCode;

            #region 根据技能类型进行分类处理

            if ((int)ActionGoalTypes.NoneGoal == magicInfo.ActionType)
            {
                if (enemySprite != null)
                {
                    Leader.EnemyTarget = enemySprite.Coordinate;
                }
            }
            else if ((int)ActionGoalTypes.DoMagic == magicInfo.ActionType)
            {
                if (MagicActionIDs.MAGIC_BIDONG == (MagicActionIDs)magicType
                    || MagicActionIDs.MAGIC_BLOODTRANS == (MagicActionIDs)magicType)
                {
                    if (enemySprite != null)
                    {
                        Leader.EnemyTarget = enemySprite.Coordinate;
                    }
                }
                else
                {
                    //非自身使用的技能ID
                    if ((int)MagicActionIDs.MAGIC_GUOUNDGENERAL == magicInfo.MagicType)
                    {
                        if (enemySprite != null)
                        {
                            if (string.Empty != magicInfo.FlyDecoration)
                            {
                                Leader.EnemyTarget = new Point(enemySprite.Coordinate.X,
                                    enemySprite.Coordinate.Y);
                            }
                            else
                            {
                                Leader.EnemyTarget = enemySprite.Coordinate;
                            }
                        }
                    }
                    else if (magicInfo.TargetPos == GTargetPlayerPositionTypes.GTPPT_ENEMY_TEAM)
                    {
                        if (enemySprite != null)
                        {
                            Leader.EnemyTarget = enemySprite.Coordinate;
                        }
                    }
                }
                publicSkillID = magicCode;
                BeforeSkillTime = DateTime.Now.Ticks;
                MagicAttack(magicCode, gridNum * CurrentMapData.GridSizeX, true);

                Leader.MagicID = magicCode;
            }

            #endregion 根据技能类型进行分类处理
            //不管是不是自动施法
            ClearTempWaitingSkillID(magicCode);
            if (GetAutoFightSkillID() == magicCode
                && Leader.Occupation == (int)GOccupations.GT_SOUL_BABY)
            {
                LastCallMonsterTicks = Global.GetCorrectLocalTime();
            }

            return 0;
        }

        #endregion 使用技能

        #region 开始移动

        /// <summary>
        /// 开始行走到指定的位置
        /// </summary>
        /// <param name="sprite">对象精灵</param>
        /// <param name="p">精灵目标点</param>
        /// <returns>成功为true</returns>
        public bool StartMoveToPos(GSprite sprite, Point p)
        {
            Point spritegrid = new Point();
            spritegrid.X = sprite.Coordinate.X / CurrentMapData.GridSizeX;
            spritegrid.Y = sprite.Coordinate.Y / CurrentMapData.GridSizeY;

            Point pg = new Point();
            pg.X = p.X / CurrentMapData.GridSizeX;
            pg.Y = p.Y / CurrentMapData.GridSizeY;
            if (spritegrid == pg)
            {
                return false;
            }
            List<Server.Tools.AStarEx.ANode> path = FindPath(sprite, spritegrid, pg);
            if (path != null && path.Count > 0)
            {
                StartStoryboard(sprite, path, spritegrid.X, spritegrid.Y, 0, 1, 0, pg);
                return true;
            }
            return false;
        }

        #endregion 开始移动

        #region 使用技能造成的伤害

        /// <summary>
        /// 得到攻击伤害类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private DmgInfoType GetAttackDmgInfoType(DamageType type)
        {
            DmgInfoType result = DmgInfoType.Normal;
            switch (type)
            {
                case DamageType.DAMAGETYPE_DEFAULT: //一般攻击
                    {
                        result = DmgInfoType.Normal;
                        break;
                    }

                case DamageType.DAMAGETYPE_IGNOREDEFENCE: //破防
                    {
                        result = DmgInfoType.PoFang;
                        break;
                    }

                case DamageType.DAMAGETYPE_DOUBLEATTACK: //成双攻击
                    {
                        result = DmgInfoType.DoubleHurt;
                        break;
                    }

                case DamageType.DAMAGETYPE_EXCELLENCEATTACK: //卓越攻击
                    {
                        result = DmgInfoType.ZhuoYueAttack;
                        break;
                    }

                case DamageType.DAMAGETYPE_LUCKYATTACK: //幸运一击
                    {
                        result = DmgInfoType.LuckAttack;
                        break;
                    }

                case DamageType.DAMAGETYPE_THORNDAMAGE: //反弹
                    {
                        result = DmgInfoType.FanTan;
                        break;
                    }
                case DamageType.DAMAGETYPE_SHENMOATTACK: //神魔杖
                    {
                        break;
                    }
                case DamageType.DAMAGETYPE_POFANG: //魔法破防
                    {
                        break;
                    }
                case DamageType.DAMAGETYPE_XISHOU: //吸收伤害
                    {
                        result = DmgInfoType.XiShou;
                        break;
                    }
                case DamageType.DAMAGETYPE_DIKANG: //魔法抵抗
                    {
                        break;
                    }
            }
            return result;
        }

        #endregion 使用技能造成的伤害
    }
}
