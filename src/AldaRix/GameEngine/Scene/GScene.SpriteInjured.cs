/*
 * Turns each attack result into client feedback: combat statistics recorded through SafeTool,
 * floating numbers and status labels drawn by HUDTextManager over the right sprite, and death
 * handling when the attacker is the local role and the injured sprite has no life left.
 * OnSpriteInjured picks its display path by comparing the actor, root role and target IDs with the
 * local role, and several sprite lookups inside it return early, which also skips the death step.
 * Beside it sit helpers for the leader's spell range check, an 8-way direction mapping and
 * obstruction-aware step walk used by magic code 107, target lock clearing, safe-region tracking
 * with change notifications, and the auto-fight decoration event.
 */
using System;
using AldaRix.GameEngine.Data;
using Server.Data;
using AldaRix.GameEngine.Utilities;
using UnityEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.Drawing;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.GameCore;

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        #region private Methods
        /// <summary>
        /// Takes the attacker, the injured sprite and the attack result; statistics are keyed off
        /// attackData.ActorID, floating text off ActorID, RootRoleID and TargetID compared with the
        /// local role, and the final death step off the attacker's RoleID.
        /// </summary>
        private void OnSpriteInjured(GSprite attackSprite, GSprite injuredSprite, SpriteAttackResultData attackData)
        {
            // A null result ends the call before any statistics, text or death handling.
            if (attackData == null)
            {
                return;
            }
            // The actor is resolved by ActorID rather than taken from attackSprite, so the monster
            // statistics depend on what the scene finds for that ID.
            GSprite attackTargetSprite = ObjectsManager.FindSprite(attackData.ActorID);

            if (attackTargetSprite != null && attackTargetSprite.SpriteType == GSpriteTypes.Monster)
            { 
                // No life change with Dodge or MianShang is recorded as a miss; a zero or negative
                // change without either flag records nothing.
                if (attackData.EffectLifeV <= 0)
                {
                    if (attackData.Dodge || attackData.MianShang)
                    {
                        // Noraml and the enum default both count as ordinary monsters; every other
                        // type goes to the boss keys.
                        if (attackTargetSprite.MonsterType == MonsterTypes.Noraml || attackTargetSprite.MonsterType == default(MonsterTypes))
                        {
                            SafeTool.AddEvent(2, "int|MonsterMissCount", 1);
                        }
                        else 
                        {
                            SafeTool.AddEvent(2, "int|BossMissCount", 1);
                        }
                    }
                }
                else 
                {

                    // The same positive EffectLifeV is passed to the max, min and total records,
                    // under monster or boss keys by the same type test as above.
                    if (attackTargetSprite.MonsterType == MonsterTypes.Noraml || attackTargetSprite.MonsterType == default(MonsterTypes))
                    {
                         
                        SafeTool.SetMaxVal(2, "int|MonsterAttackMax", attackData.EffectLifeV);
                        SafeTool.SetMinVal(2, "int|MonsterAttackMin", attackData.EffectLifeV);
                        SafeTool.AddEvent(2, "int|MonsterAttackTotal", attackData.EffectLifeV);
                    }
                    else 
                    {
                        
                        SafeTool.SetMaxVal(2, "int|BossAttackMax", attackData.EffectLifeV);
                        SafeTool.SetMinVal(2, "int|BossAttackMin", attackData.EffectLifeV);
                        SafeTool.AddEvent(2, "int|BossAttackTotal", attackData.EffectLifeV);
                    } 
                } 

            }

            // All floating text needs a known injured sprite; the death step at the end has its
            // own null check.
            if (injuredSprite != null)
            { 
                bool isCreatorAttack = (attackSprite != null && attackSprite.RoleID == Global.Data.roleData.RoleID);
                if (!isCreatorAttack)
                {
                    isCreatorAttack = (attackSprite != null && attackSprite.SpriteType == GSpriteTypes.Other && injuredSprite.SpriteType == GSpriteTypes.Other);
                }
                if (!isCreatorAttack)
                {
                    MonsterData attackMonster = null;
                    if (attackSprite != null)
                    {
                        Global.Data.SystemMonsters.TryGetValue(attackSprite.RoleID, out attackMonster);
                        if (attackMonster == null)
                        {
                            Global.Data.SystemMonsters.TryGetValue(injuredSprite.RoleID, out attackMonster);
                        }
                    }
                    if (attackMonster != null && attackMonster.MasterRoleID == Global.Data.roleData.RoleID)
                    {
                        isCreatorAttack = true;
                    }
                }
                // Player statistics count the result when the local role is the root of the
                // attack, or is the direct actor of a damaging one.
                if (attackData.RootRoleID == Global.Data.RoleID || (attackData.ActorID == Global.Data.RoleID && attackData.Damage))
                {
                    SafeTool.AddEvent(2, "int|PlayerDpsCount", 1);
                    // Within a counted result, a dodge with no life change also adds a miss, and
                    // either Lucky or Fatal adds one crit.
                    if (attackData.EffectLifeV <= 0 && attackData.Dodge)
                    {
                        SafeTool.AddEvent(2, "int|PlayerAtkMissTotal", 1);
                    }
                    if (attackData.Lucky || attackData.Fatal)
                    {
                        SafeTool.AddEvent(2, "int|PlayerCritCount", 1);
                    }
                }
                // damageType starts as Normal and is reassigned only in the RootRoleID-zero damage
                // path below, its only use being the style lookup there.
                int damageType = (int)DamageType.Normal;
                // This branch covers results whose target is not the local role and whose actor is
                // set; the else branch at the end handles hits on the local role and results with
                // ActorID 0.
                if (attackData.TargetID != Global.Data.roleData.RoleID && attackData.ActorID != 0)
                {

                    // Root is the local role: numbers go on the sprite found by TargetID in the
                    // LeaderNormal style, not on injuredSprite.
                    if (attackData.RootRoleID == Global.Data.roleData.RoleID)
                    {   // 主角打别人
                        GSprite sprite = ObjectsManager.FindSprite(attackData.TargetID);
                        if (sprite == null)
                        {
                            // Returning here leaves the method entirely, so the death step at the
                            // end is skipped as well.
                            return;
                        }
                        if (attackData.Damage)
                        {
                            int val = attackData.EffectLifeV;

                            if (val > 0)
                            {
                                HUDTextManager.ShowNumberText(sprite, val, DmgInfoType.LeaderNormal, false);
                            }
                        }

                        if (attackData.ElementDamage)
                        {
                            if (attackData.ElementEffectLifeV > 0)
                            {
                                HUDTextManager.ShowNumberText(sprite, attackData.ElementEffectLifeV, DmgInfoType.ElementDamage, false);
                            }
                        }
                    }
                    else if (attackData.RootRoleID != Global.Data.roleData.RoleID && attackData.RootRoleID != 0)   // 别人打别人
                    {
                        // Root is another nonzero role: same lookup and element handling as above,
                        // but drawn in the plain Normal style.
                        GSprite sprite = ObjectsManager.FindSprite(attackData.TargetID);
                        if (sprite == null)
                        {
                            return;
                        }
                        if (attackData.Damage)
                        {
                            int val = attackData.EffectLifeV;

                            if (val > 0)
                            {
                                HUDTextManager.ShowNumberText(sprite, val, DmgInfoType.Normal, false);
                            }
                        }

                        if (attackData.ElementDamage)
                        {
                            if (attackData.ElementEffectLifeV > 0)
                            {
                                HUDTextManager.ShowNumberText(sprite, attackData.ElementEffectLifeV, DmgInfoType.ElementDamage, false);
                            }
                        }
                    }
                    else
                    {
                        // Reached only when RootRoleID is 0, since the two branches above take the
                        // local role and every other nonzero root.
                        if (attackData.Damage)  // 受攻击
                        {
                            damageType = 0;
                            // Priority is Fatal over Lucky over DoubleAttack; a result flagged
                            // both Fatal and Lucky shows only the Fatal style, which
                            // GetAttackDmgInfoType turns into the display type.
                            if (attackData.Fatal)
                            {
                                damageType = (int)DamageType.Fatal;
                            }
                            else if (attackData.Lucky)
                            {
                                // 锁定打击
                                damageType = (int)DamageType.Lucky;
                            }
                            else if (attackData.DoubleAttack)
                            {
                                // 连击
                                damageType = (int)DamageType.DoubleAttack;
                            }

                            // At most one status label comes from this chain, checked in this
                            // order; Pet and PetAttackSpecial carry the life value, the others
                            // show 0.
                            if (attackData.EffectLifeV <= 0 && attackData.Dodge)
                            {
                                HUDTextManager.ShowNumberText(injuredSprite, 0, DmgInfoType.Miss, false);
                            }
                            else if (attackData.Vertigo)
                            {
                                HUDTextManager.ShowNumberText(injuredSprite, 0, DmgInfoType.Vertigo, false);
                            }
                            else if (attackData.DingShen)
                            {
                                HUDTextManager.ShowNumberText(injuredSprite, 0, DmgInfoType.DingShen, false);
                            }
                            else if (attackData.JianSu)
                            {
                                HUDTextManager.ShowNumberText(injuredSprite, 0, DmgInfoType.JianSu, false);
                            }
                            else if (attackData.Absorb)
                            {
                                HUDTextManager.ShowNumberText(injuredSprite, 0, DmgInfoType.XiShou, false);
                            }
                            else if (attackData.MianYi)
                            {
                                HUDTextManager.ShowNumberText(injuredSprite, 0, DmgInfoType.MianYi, false);
                            }
                            else if (attackData.Pet)
                            {
                                HUDTextManager.ShowNumberText(injuredSprite, attackData.EffectLifeV, DmgInfoType.PetAttack, false);
                            }
                            else if (attackData.PetAttackSpecial)
                            {
                                HUDTextManager.ShowNumberText(injuredSprite, attackData.EffectLifeV, DmgInfoType.PetAttackSpecial, false);
                            }

                            // PoFang is checked on its own, so it can appear together with a label
                            // from the chain above.
                            if (attackData.DestoryDefense)
                            {
                                HUDTextManager.ShowNumberText(injuredSprite, attackData.EffectLifeV, DmgInfoType.PoFang, false);
                            }

                            // Shield absorption from reflection is drawn over the attacker, not
                            // over the injured sprite.
                            if (attackSprite != null && attackData.ThronHolyShieldAbsorption > 0)
                            {
                                HUDTextManager.ShowNumberText(attackSprite, attackData.ThronHolyShieldAbsorption, DmgInfoType.HolyShield, false);
                            }

                            // The damage number itself is drawn only for a positive life change,
                            // in the style mapped from damageType.
                            if (attackData.EffectLifeV > 0)
                            {
                                int val = attackData.EffectLifeV;

                               var type = GetAttackDmgInfoType((DamageType)damageType);
                                if (val > 0)
                                {
                                    HUDTextManager.ShowNumberText(injuredSprite, val, type, false);
                                }
                            }

                            // With reflected life, ThronLife shows a FanTan label on the injured
                            // sprite and the reflected amount over the actor; otherwise StealLife
                            // shows a heal over the attacker.
                            if (attackSprite != null && attackData.ThronLifeV > 0)
                            {
                                if (attackData.ThronLife)
                                {
                                    HUDTextManager.ShowNumberText(injuredSprite, 0, DmgInfoType.FanTan, false);

                                    // 反弹伤害产生者
                                    if (attackData.ActorID == Global.Data.roleData.RoleID)
                                    {
                                        HUDTextManager.ShowNumberText(attackSprite, attackData.ThronLifeV, DmgInfoType.LeaderNormal, false);
                                    }
                                    else
                                    {
                                        // When the actor is not the local role it is found by
                                        // ActorID; a failed lookup ends the whole method, skipping
                                        // the death step.
                                        GSprite attackInjuredSprite = ObjectsManager.FindSprite(attackData.ActorID);
                                        if (attackInjuredSprite == null)
                                        {
                                            return;
                                        }
                                        HUDTextManager.ShowNumberText(attackInjuredSprite, attackData.ThronLifeV, DmgInfoType.LeaderNormal, false);
                                    }
                                }
                                else if (attackData.StealLife)
                                {
                                    HUDTextManager.ShowNumberText(attackSprite, attackData.AbsorbLifeV, DmgInfoType.HuiFu, true);
                                }
                            }
                            // Stolen life is drawn as a heal over the attacker whenever positive,
                            // independent of the reflection check above.
                            if (attackSprite != null && attackData.StealLife)
                            {
                                if (attackData.AbsorbLifeV > 0)
                                {
                                    HUDTextManager.ShowNumberText(attackSprite, attackData.AbsorbLifeV, DmgInfoType.HuiFu, true);
                                }
                            }
                        }
                        else
                        {

                            // Without Damage, only Cure, Recover or Goods results with a positive
                            // life change produce a heal number.
                            if (attackData.Cure || attackData.Recover || attackData.Goods)  // 治疗技能
                            {
                                if (attackData.EffectLifeV > 0)
                                {
                                    HUDTextManager.ShowNumberText(injuredSprite, attackData.EffectLifeV, DmgInfoType.HuiFu, true);
                                }
                            }
                        }

                        // Element text for the RootRoleID-zero path: a ZhongHe label, then at most
                        // one element number styled by priority PoFang over Luck over plain
                        // element damage.
                        if (attackData.ElementDamageZhonghe)
                        {
                            HUDTextManager.ShowNumberText(injuredSprite, 0, DmgInfoType.ElementZhongHe, false);
                        }
                        if (attackData.ElementEffectLifeV > 0)
                        {
                            if (attackData.ElementDamageDestoryDefense)
                            {
                                HUDTextManager.ShowNumberText(injuredSprite, attackData.ElementEffectLifeV, DmgInfoType.ElementPoFang, false);
                            }
                            else if (attackData.ElementDamageLucky)
                            {
                                HUDTextManager.ShowNumberText(injuredSprite, attackData.ElementEffectLifeV, DmgInfoType.ElementLuckAttack, false);
                            }
                            else if (attackData.ElementDamage)
                            {
                                HUDTextManager.ShowNumberText(injuredSprite, attackData.ElementEffectLifeV, DmgInfoType.ElementDamage, false);
                            }
                        }
                    }
                }
                else
                {
                    // Here the target is the local role or ActorID is 0; miss, damage and
                    // absorption labels are drawn over attackSprite, while shield absorption is
                    // drawn over injuredSprite.
                    if (attackData.Damage)  // 受攻击
                    {
                        if (attackSprite != null && attackData.EffectLifeV <= 0 && attackData.Dodge)
                        {
                            HUDTextManager.ShowNumberText(attackSprite, 0, DmgInfoType.Miss, false);
                        }
                        else if (attackSprite != null)
                        {
                            int val = attackData.EffectLifeV;

                            if (val > 0)
                            {
                                HUDTextManager.ShowNumberText(attackSprite, val, DmgInfoType.LeaderNormal, false);
                            }
                        }

                        if (injuredSprite != null && attackData.HolyShieldAbsorption > 0)
                        {
                            HUDTextManager.ShowNumberText(injuredSprite, attackData.HolyShieldAbsorption, DmgInfoType.HolyShield, false);
                        }
                        // Reflected life shows as FanTan over the attacker and as a Normal number
                        // over the actor, which is injuredSprite when the actor is the local role
                        // or else the sprite found by ActorID.
                        if (attackData.ThronLife && attackData.ThronLifeV > 0)
                        {
                            if (attackSprite != null)
                            {
                                HUDTextManager.ShowNumberText(attackSprite, attackData.ThronLifeV, DmgInfoType.FanTan, false);
                            }

                            if (attackData.ActorID == Global.Data.roleData.RoleID)
                            {
                                HUDTextManager.ShowNumberText(injuredSprite, attackData.ThronLifeV, DmgInfoType.Normal, false);
                            }
                            else
                            {
                                var sprite = ObjectsManager.FindSprite(attackData.ActorID);
                                if (sprite == null)
                                {
                                    // A missing actor ends the method and skips the death step.
                                    return;
                                }
                                HUDTextManager.ShowNumberText(sprite, attackData.ThronLifeV, DmgInfoType.Normal, false);
                            }
                        }
                        // Stolen life is drawn as a heal over the sprite found by ActorID, not
                        // over attackSprite; a failed lookup again ends the method.
                        if (attackData.StealLife && attackData.AbsorbLifeV > 0)
                        {
                            if (attackData.StealLife)
                            {
                                var sprite = ObjectsManager.FindSprite(attackData.ActorID);
                                if (sprite == null)
                                {
                                    return;
                                }
                                HUDTextManager.ShowNumberText(sprite, attackData.AbsorbLifeV, DmgInfoType.HuiFu, true);
                            }
                        }

                        if (attackSprite != null && attackData.Absorb)
                        {
                            HUDTextManager.ShowNumberText(attackSprite, 0, DmgInfoType.XiShou, false);
                        }
                    }
                    else if (attackSprite != null)
                    {
                        // A non-damage heal result with a positive value is drawn over
                        // attackSprite.
                        if (attackData.Cure || attackData.Recover || attackData.Goods)
                        {
                            if (attackData.EffectLifeV > 0)
                            {
                                HUDTextManager.ShowNumberText(attackSprite, attackData.EffectLifeV, DmgInfoType.HuiFu, true);
                            }
                        }
                    }

                    // Element damage and element immunity are checked whether or not the Damage
                    // flag is set.
                    if (attackData.ElementDamage)
                    {
                        if (attackData.ElementEffectLifeV > 0)
                        {
                            HUDTextManager.ShowNumberText(attackSprite, attackData.ElementEffectLifeV, DmgInfoType.ElementDamage, false);
                        }
                    }

                    if (attackData.ElementDamageMianyi)
                    {
                        HUDTextManager.ShowNumberText(injuredSprite, 0, DmgInfoType.ElementMianYi, false);
                    }
                }
            }

            // Death step: runs only when the injured sprite has no life left and the attacker is
            // the local role, and only if no earlier lookup returned.
            if (injuredSprite != null && injuredSprite.VLife <= 0 && attackSprite != null && attackSprite.RoleID == Global.Data.RoleID)  // the sprite is dead
            {
                // Clears the dead sprite's own lock, then removes its storyboard unless that
                // storyboard is flagged NoAction.
                injuredSprite.LockedSpriteID = 0;
                StoryBoard interActionStoryBoard = StoryBoard.FindStoryBoard(injuredSprite.RoleID);
                if (interActionStoryBoard != null && !interActionStoryBoard.NoAction)
                {
                    StoryBoard.RemoveStoryBoard(injuredSprite.RoleID);
                }
                if (injuredSprite.SpriteType == GSpriteTypes.Monster)
                {
                    // Monster config is read by ExtensionID, the same ID passed to the level logic
                    // below.
                    MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(injuredSprite.ExtensionID);
                    // LevelPTLogic hears of the kill only outside the loading scene and only while
                    // it reports open.
                    if (Global.GetMapSceneUIClass() != SceneUIClasses.GameLoading)
                    {
                        LevelPTLogic pt = LevelPTLogic.Instance;
                        if (pt != null && pt.isOpen())
                        {
                            pt.OnMonsterDead(injuredSprite.ExtensionID);
                        }
                    }
                    // These six boss-like types close the boss speech for this sprite and, when
                    // DieAnimation is 1, trigger the CG whose ID comes from the BossDeadCg
                    // parameter.
                    if (injuredSprite.MonsterType == MonsterTypes.Boss
                        || injuredSprite.MonsterType == MonsterTypes.Rarity
                        || injuredSprite.MonsterType == MonsterTypes.BingBoss
                        || injuredSprite.MonsterType == MonsterTypes.HuoBoss
                        || injuredSprite.MonsterType == MonsterTypes.TieXueBingBoss
                        || injuredSprite.MonsterType == MonsterTypes.TieXueHuoBossBoss)
                    {
                        BossSayUILogic.ClossBossSay(injuredSprite.RoleID);
                        if (monsterVO.DieAnimation == 1)
                        {
                            Super.CgCtrl.TriggleCgEvent(ConfigSystemParam.GetSystemParamIntNumByName("BossDeadCg"));
                        }
                    }
                    // This list adds Task and Noraml to the six above; any of these with
                    // DieSlowAction 1 starts slow motion lasting the SlowMotionTime parameter.
                    if (injuredSprite.MonsterType == MonsterTypes.Boss
                        || injuredSprite.MonsterType == MonsterTypes.Rarity
                        || injuredSprite.MonsterType == MonsterTypes.Task
                        || injuredSprite.MonsterType == MonsterTypes.Noraml
                        || injuredSprite.MonsterType == MonsterTypes.BingBoss
                        || injuredSprite.MonsterType == MonsterTypes.HuoBoss
                        || injuredSprite.MonsterType == MonsterTypes.TieXueBingBoss
                        || injuredSprite.MonsterType == MonsterTypes.TieXueHuoBossBoss
                        )
                    {
                        if (monsterVO.DieSlowAction == 1)
                        {
                            SlowMotionEffect.StartEffect(ConfigSystemParam.GetSystemParamFloatByName("SlowMotionTime"), null);
                        }
                    }
                }
                else if (injuredSprite.SpriteType == GSpriteTypes.Other)
                {
                    // A killed sprite of type Other in either arena scene gets the JJCSMT slow
                    // motion and the ShengSlow CG.
                    SceneUIClasses sceneClass = Global.GetMapSceneUIClass();
                    if (sceneClass == SceneUIClasses.JingJiChang || sceneClass == SceneUIClasses.KuaFuJingJiChang)
                    {
                        SlowMotionEffect.StartEffect(ConfigSystemParam.GetSystemParamFloatByName("JJCSMT"), null);
                        Super.CgCtrl.TriggleCgEvent(ConfigSystemParam.GetSystemParamIntNumByName("ShengSlow"));
                    }
                }
                // An EffectLifeV equal to the FromGM value routes to ExternalDeath; any other
                // value plays the Death action.
                if (attackData.EffectLifeV != (int)DamageType.FromGM)
                {
                    injuredSprite.Action = GActions.Death;
                }
                else
                {
                    injuredSprite.ExternalDeath();
                }
                // The attacker's lock is dropped only if it still points at the dead sprite.
                if (attackSprite != null && attackSprite.LockedSpriteID == injuredSprite.RoleID)
                {
                    attackSprite.LockedSpriteID = 0;
                }
            }
        }

        /// <summary>
        /// Offsets grid point p by num cells along dir through the map data, then converts the
        /// resulting cell to centimetre coordinates.
        /// </summary>
        public Point GetAttackPointByDir(Point p, int num, int dir)
        {
            Point point = CurrentMapData.GetDirectionOffsetGrid(p, dir, num);
            return CurrentMapData.Grid2CentiMeter(point);
        }

        /// <summary>
        /// The distance is measured from the leader to the locked sprite while it is still in the
        /// scene, otherwise to Leader.EnemyTarget.
        /// </summary>
        private  bool CanSpellCasting(int magicRange)
        {
            Point lockedPoint = Leader.EnemyTarget;
            if (Leader.LockedSpriteID != 0)
            {
                GSprite lockedSprite = ObjectsManager.FindSprite(Leader.LockedSpriteID);
                if (lockedSprite != null)
                {
                    lockedPoint = lockedSprite.Coordinate;
                }
            }
            // Zero or negative range always passes; otherwise the distance must not exceed
            // magicRange, e.g. a distance of 300 passes for range 300 and fails for 299.
            if (magicRange <= 0)
            {
                return true;    // ignore zero range, case perform slide skill
            }
            return MovingUtils.GetTwoPointDistance(lockedPoint, Leader.Coordinate) <= (double)magicRange;
        }

        //判断是否由分身对锁定目标进行站式冲撞
        private bool FakeZhanShiChongZhuang(double newDirection, GSprite magicer, int magicCode)
        {
            // Only magic code 107 is handled; any other code returns false, and 107 returns true
            // whenever its config exists, even if no action runs.
            if (magicCode == 107)
            {
                GSprite lockTarget = null;
                if (magicer.LockedSpriteID != 0)
                {
                    lockTarget = ObjectsManager.FindSprite(magicer.LockedSpriteID);
                }
                MagicInfoVO vo = ConfigVO<MagicInfoVO>.Instance.GetData(magicCode);
                if (vo == null)
                {
                    return false;
                }
                // The walk length comes from Global.GetMagicCode applied to the configured attack
                // distance and the magicer.
                int len = Global.GetMagicCode(vo.AttackDistance, magicer);
                Point toPoint;
                // GetPositionByLen also turns magicer to face the walked displacement as a side
                // effect.
                if(lockTarget!=null){
                    toPoint = GetPositionByLen(magicer, len, true);
                }else{
                    toPoint = GetPositionByLen(magicer, len, false);  
                }
                // The action and DoInjure run only when the computed end point differs from the
                // leader's current coordinate; action 6 starts from magicer's position, target and
                // angle.
                if (Leader.Coordinate != toPoint)
                {
                    GameInstance.Game.SpriteAction(newDirection, 6, magicer.Coordinate, magicer.EnemyTarget, magicer.YAngle, new Point(0, 0));
                    SpriteBodyManager.DoInjure(magicer, null, toPoint, magicCode, false);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a Y rotation in degrees to one of 8 directions of 45 degrees, 0 centred on 0
        /// degrees; boundary angles fall to the even direction, e.g. 22.5 gives 0, 67.5 gives 2, 90
        /// gives 2 and 300 gives 7.
        /// </summary>
        private int GetDirectionByRotation(float angleY)
        {
            // Negative angles and angles of 360 or more also give 0, since they pass this first
            // test.
            if (angleY <= 22.5 || angleY >= 337.5)
            {
                return 0;
            }
            else if (angleY < 67.5 && angleY > 22.5)
            {
                return 1;
            }
            else if (angleY <= 112.5 && angleY >= 67.5)
            {
                return 2;
            }
            else if (angleY < 157.5 && angleY > 112.5)
            {
                return 3;
            }
            else if (angleY >= 157.5 && angleY <= 202.5)
            {
                return 4;
            }
            else if (angleY < 247.5 && angleY > 202.5)
            {
                return 5;
            }
            else if (angleY <= 292.5 && angleY >= 247.5)
            {
                return 6;
            }
            else
                return 7;
        }

        /// <summary>
        /// The parameter named Leader hides the scene's Leader inside this method, so every use
        /// here refers to the passed sprite.
        /// </summary>
        private Point GetPositionByLen(GSprite Leader, int Len, bool havetarget)
        {
            Point initCoordinate = Leader.Coordinate;
            Point newCoordinate = new Point();
            Point initGridPoint = new Point();
            int max = 0;
            int dir = GetDirectionByRotation(Leader.YAngle);
            // Odd directions lie between the axes, so each step there covers 141 units, about 100
            // times the square root of 2, against 100 for steps along an axis.
            switch (dir)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                    max = 141;
                    break;
                default:
                    max = 100;
                    break;
            }
            // The step count is Len divided by the step size with integer division, e.g. Len 500
            // gives 5 axis steps or 3 diagonal ones; a Len below the step size takes no step and
            // returns the start position.
            for (int i = 0; i < Len / max; i++)
            {

                // initGridPoint holds the current centimetre position; WalkNextPosReal yields the
                // next position in dir from it.
                initGridPoint = initCoordinate;
                int newX;
                int newY;
                WalkNextPosReal(initGridPoint.X, initGridPoint.Y, dir, out newX, out newY);
                newCoordinate = CurrentMapData.CentiMeter2Grid(new Point(newX, newY));
                // Walking stops before the first step whose grid cell is an obstruction, so the
                // last free position is kept.
                if (CurrentMapData.OnObstructionByGrid(newCoordinate))
                {
                    break;
                }
                else
                {
                    initCoordinate = new Point(newX, newY);
                    continue;
                }
            }
            // Faces the sprite along its total displacement on the ground plane before returning
            // the end position.
            Quaternion q = Quaternion.LookRotation(new Vector3(initCoordinate.X - Leader.Coordinate.X, 0, initCoordinate.Y - Leader.Coordinate.Y), Vector3.up);
            Leader.Rotation = q;
            
            return initCoordinate;
        }

        #endregion

        #region public Methods
        ///clear iamge and deco
        public bool CancelLockObject(bool cancelWatch = false)
        {
            // Returns true only when a watched lock existed and its sprite was found, so its lock
            // decoration could be removed.
            bool returnValue = false;
            if (Global.LockedSpriteID != 0)
            {
                GSprite lockSprite = ObjectsManager.FindSprite(Global.LockedSpriteID);
                if (lockSprite != null)
                {
                    returnValue = true;
                    SetLockDeco(lockSprite, false);
                }
            }
            // The leader's lock is always cleared; the global watched ID is cleared only when
            // cancelWatch is set.
            Leader.LockedSpriteID = 0;
            if (cancelWatch)
            {
                Global.LockedSpriteID = 0;
            }
            // Listeners receive a click notice with RoleID -1, type Leader, ExtensionID -1 and no
            // dialog.
            if (LeftButtonClickOnSprite != null)
            {
                LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs { RoleID = -1, SpriteType = GSpriteTypes.Leader, ShowDlg = false, ExtensionID = -1 });
            }
            return returnValue;
        }

        /// <summary>
        /// Whether a sprite (the leader when none is given) stands on a safe cell, one marked 255
        /// in the map's terrain.
        /// </summary>
        public bool InSafeRegion(GSprite sprite = null)
        {
            sprite = sprite ?? Leader;
            // Without a sprite, map data or terrain grid the result is false.
            if (sprite == null || CurrentMapData == null || CurrentMapData.TerrainWithTeleports == null)
                return false;
            Point grid = CurrentMapData.CentiMeter2Grid(sprite.Coordinate);
            // InGrid is checked before indexing, so an off-map position returns false instead of
            // reading outside the array.
            return CurrentMapData.InGrid(grid.X, grid.Y) && CurrentMapData.TerrainWithTeleports[grid.X, grid.Y] == 255;
        }

        /// <summary>
        /// Updates the cached safe state from InSafeRegion and returns true when it changed and
        /// listeners were notified, or when the leader is held in the safe state; returns false
        /// when nothing changed.
        /// </summary>
        private bool JugeSafeRegion()
        { 
            bool SetInSageRegion = InSafeRegion();
            if (SetInSageRegion)
            {
                // Entering a safe cell updates and notifies only on a change from unsafe or on the
                // first check after entering the map.
                if (IsInSafeRegion == false || FirstJugeSafeRegion == true)//进地图第一次判断在安全区
                {
                    FirstJugeSafeRegion = false;
                    IsInSafeRegion = SetInSageRegion;

                    Global.IsInSafeRegion = SetInSageRegion;
                    if (Leader != null)
                    {
                        Leader.IsInSafeRegion = IsInSafeRegion; 
                    }
                    if (SafeRegionNotfiy != null)
                    {
                        SafeRegionNotfiy(IsInSafeRegion);
                    }
                    return true;
                }
                else 
                {
                    return false;
                }
                
            }

            // Not on a safe cell: a leader standing on an obstruction while already safe keeps the
            // safe state.
            if(Leader != null && CurrentMapData.OnObstruction(Leader.Coordinate) && IsInSafeRegion == true)//临时增加判断角色在阻挡上也在安全区
            {
                return true;
            }
            // The limitsafechangevalue parameter is read once per scene and defaults to "1" when
            // missing or empty.
            if (!InitLimitValue)
            {
                InitLimitValue = true;
                LimitSafeValueKey = ConfigSystemParam.GetSystemParamByName("limitsafechangevalue", true);

                if (string.IsNullOrEmpty(LimitSafeValueKey))
                {
                    LimitSafeValueKey = "1";
                }
            }


            // With the setting at "1", a previously safe leader on a terrain value from 10 to 99
            // keeps the safe state, e.g. 50 keeps it and 100 does not.
            if (LimitSafeValueKey == "1")
            {
                if (Leader != null  && IsInSafeRegion == true)
                {
                    Point center = CurrentMapData.CentiMeter2Grid(Leader.Coordinate);
                    int terrain = CurrentMapData.TerrainWithTeleports[center.X, center.Y];

                    if (terrain >= 10 && terrain < 100)
                    {
                        return true;
                    }
                }
                
            }
            // Leaving: records false and notifies when previously safe or on the first check;
            // otherwise reports no change.
            if (IsInSafeRegion == true || FirstJugeSafeRegion == true)
            {
                FirstJugeSafeRegion = false;
                IsInSafeRegion = SetInSageRegion;

                Global.IsInSafeRegion = SetInSageRegion;
                if (Leader != null)
                {
                    Leader.IsInSafeRegion = IsInSafeRegion;
                }
                if (SafeRegionNotfiy != null)
                {
                    SafeRegionNotfiy(IsInSafeRegion);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// An X or Y of -1 marks an unset centre, which is seeded with the given coordinate and
        /// returned.
        /// </summary>
        private Point GetLeaderCenterPoint(Point coordinate)
        {
            if (LeaderCenterPoint.X == -1 || LeaderCenterPoint.Y == -1)
            {
                LeaderCenterPoint = coordinate;
                return coordinate;
            }
            double CenterX = LeaderCenterPoint.X;
            double CenterY = LeaderCenterPoint.Y;
            // With both maximum offsets at 0 the offset is the full difference, so the new centre
            // equals the coordinate, e.g. centre (100,100) and coordinate (130,90) give offsets 30
            // and -10 and centre (130,90).
            double maxXoffset = 0;
            double maxYoffset = 0;
            double XOffset = 0;
            double YOffset = 0;
            if (Math.Abs(coordinate.X - LeaderCenterPoint.X) > maxXoffset)
            {
                if (coordinate.X - LeaderCenterPoint.X > 0)
                {
                    XOffset = coordinate.X - LeaderCenterPoint.X - maxXoffset;
                }
                else
                {
                    XOffset = coordinate.X - LeaderCenterPoint.X + maxXoffset;
                }
            }
            if (Math.Abs(coordinate.Y - LeaderCenterPoint.Y) > maxYoffset)
            {
                if (coordinate.Y - LeaderCenterPoint.Y > 0)
                {
                    YOffset = coordinate.Y - LeaderCenterPoint.Y - maxYoffset;
                }
                else { 
                    YOffset = coordinate.Y - LeaderCenterPoint.Y +  maxYoffset;
                }
            }

            LeaderCenterPoint = new Point((int)(CenterX + XOffset), (int)(CenterY + YOffset));

            return LeaderCenterPoint;


        }

        public int GetAutoFightTargetMonsterID()
        {
            return AutoFightTargetMonsterID;
        }

        public void AddAutoFightDeco()
        {
            // The decoration event fires only while auto-fighting and not auto-following, and
            // always carries state 0.
            if (!Global.IsAutoFighting() || Global.IsAutoFollowing())
            {
                return;
            }
            if (AutoFightDecoNotify != null)
            {
                AutoFightDecoNotify(this, new StateNotifyEventArgs { state = 0 });
            }
        }

        #endregion
    }
}
