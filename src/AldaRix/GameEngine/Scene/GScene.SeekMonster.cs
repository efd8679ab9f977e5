/*
 * Chooses auto-fight targets for the scene and starts and stops auto-fighting. SeekMonsterToLock
 * picks one of three scans over ObjectsManager by the GuaJiType of settingVO. The scans share the
 * same filters: opposition, safe region, life, excluded monster types, birth state and
 * CanAttackTargetByOption. They differ in how they group candidates, which group wins and where
 * distance is measured from. StartAutoFight must run before the scans are useful, because it loads
 * settingVO for the current map and records AutoFightData.FightPoint, the anchor of the big-map
 * scan. CancelAutoFight undoes that state, and AutoFightManager runs one pass of drinking, pickup,
 * options and fighting.
 */
using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Utilities;
using AldaRix.GameFramework.Logic;
using Server.Data;
using System;
using System.Collections.Generic;

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        public void RemoveAutoFightDeco()
        {
            // The null check lets the call do nothing when no handler is attached; CancelAutoFight
            // relies on this. Subscribers receive state 1 as the removal signal.
            if (this.AutoFightDecoNotify != null)
            {
                this.AutoFightDecoNotify(this, new AldaRix.GameEngine.Logic.StateNotifyEventArgs
                {
                    state = 1
                });
            }
        }

        /// <summary>
        /// Re-checks the sprite stored in AttackingMeMonsterID and returns it only if it can still
        /// be attacked. Otherwise it returns null. Only two cases clear the stored ID: the sprite
        /// no longer exists, or it is a type 1201 monster. Every other rejection keeps the ID, so a
        /// later call can accept the same sprite once its state changes.
        /// </summary>
        public GSprite SeekAttackingMeMonsterToLock(int targetMonsterID = 0)
        {
            // Zero and negative IDs both mean nothing is stored. The cleared value is -1, so the
            // next call returns here without a lookup.
            if (this.AttackingMeMonsterID <= 0)
            {
                return null;
            }
            GSprite gsprite = ObjectsManager.FindSprite(this.AttackingMeMonsterID);
            if (gsprite == null)
            {
                // The sprite has left ObjectsManager, so the ID is reset to -1 and later calls
                // stop searching for it.
                this.AttackingMeMonsterID = -1;
                return null;
            }
            // Only -1 turns off the ExtensionID match. Any other value must equal the sprite's
            // ExtensionID, including the default 0; for example, with 0 a sprite whose ExtensionID
            // is 57 is rejected.
            if (targetMonsterID != -1 && gsprite.ExtensionID != targetMonsterID)
            {
                return null;
            }
            if (gsprite.VLife <= 0.0)
            {
                return null;
            }
            if (!Global.IsOpposition(this.Leader, gsprite, false, this.CurrentMapData.PKMode))
            {
                return null;
            }
            // No MonsterData is passed here, so the final opposition clause inside
            // CanAttackTargetByOption is always satisfied. Only the config, follow-range and
            // big-boss rules apply.
            if (!this.CanAttackTargetByOption(true, gsprite, null))
            {
                return null;
            }
            // Monsters of type 1201 are dropped and forgotten. Sprites of type Other are returned
            // only when the AutoAntiAttack option is on. Any other sprite type passes straight
            // through.
            if (gsprite.SpriteType == GSpriteTypes.Monster)
            {
                MonsterData monsterData = Global.Data.SystemMonsters[gsprite.RoleID];
                if (monsterData.MonsterType == 1201)
                {
                    this.AttackingMeMonsterID = -1;
                    return null;
                }
            }
            else if (gsprite.SpriteType == GSpriteTypes.Other && !Global.Data.AutoFightData.AutoAntiAttack)
            {
                return null;
            }
            return gsprite;
        }

        /// <summary>
        /// Applies the player's auto-fight options to one sprite and returns true only if all three
        /// rules pass. The first rule is the per-monster config flag. The second is the
        /// follow-fight range. The third combines the big-boss option with the opposition test.
        /// </summary>
        private bool CanAttackTargetByOption(bool isAutoFighting, GSprite sprite, MonsterData monsterData = null)
        {
            if (sprite.SpriteType == GSpriteTypes.Monster)
            {
                // A monster without a MonsterVO entry is not blocked here; only an entry whose
                // CanBeAttack returns false blocks it.
                MonsterVO data = ConfigVO<MonsterVO>.Instance.GetData(sprite.ExtensionID);
                if (data != null && !data.CanBeAttack())
                {
                    return false;
                }
            }
            // This check applies only while following a teammate with FollowFighting on.
            // Coordinates are divided by 100 with integer division before the range test, so
            // (1250, 830) is tested as (12, 8).
            if (this.mFollowTeamateData != null && Global.Data.AutoFightData.FollowFighting && !this.IsInFollowFightRange(new Point((int)sprite.Coordinate.X / 100, (int)sprite.Coordinate.Y / 100)))
            {
                return false;
            }
            // The first clause rejects a sprite only when all of these hold: auto-fighting,
            // DontAttackBigBoss is on, the scene UI class is None, and MonsterType lies strictly
            // between None and Monster_501. The second clause accepts an opposing sprite, a call
            // with no MonsterData, or a type 1101 monster.
            return (!isAutoFighting || !Global.Data.AutoFightData.DontAttackBigBoss || Global.GetMapSceneUIClass(-1) != SceneUIClasses.None || sprite.MonsterType <= MonsterTypes.None || sprite.MonsterType >= MonsterTypes.Monster_501) && (Global.IsOpposition(this.Leader, sprite, false, this.CurrentMapData.PKMode) || monsterData == null || monsterData.MonsterType == 1101);
        }

        /// <summary>
        /// The scan is chosen from settingVO, which StartAutoFight loads for the current map.
        /// GuaJiType 2 selects the dungeon scan and 3 selects the fight-area scan. A missing
        /// setting, type 1 or any other value falls back to the big-map scan.
        /// </summary>
        public GSprite SeekMonsterToLock(bool isAutoFighting = true, int targetMonsterID = -1)
        {
            SettingMapVO settingMapVO = this.settingVO;
            if (settingMapVO == null)
            {
                return this.SeekTargetOnBigMap(isAutoFighting, targetMonsterID);
            }
            if (settingMapVO.GuaJiType == 1)
            {
                return this.SeekTargetOnBigMap(isAutoFighting, targetMonsterID);
            }
            if (settingMapVO.GuaJiType == 2)
            {
                return this.SeekTargetOnFuBen(isAutoFighting, targetMonsterID);
            }
            if (settingMapVO.GuaJiType == 3)
            {
                return this.SeekTargetOnFightArea(isAutoFighting, targetMonsterID);
            }
            return this.SeekTargetOnBigMap(isAutoFighting, targetMonsterID);
        }

        /// <summary>
        /// Sorts every live, attackable sprite into four groups and returns the nearest member of
        /// the first group that has an acceptable one. A dead role gets null.
        /// </summary>
        private GSprite SeekTargetOnBigMap(bool isAutoFighting, int targetMonsterID = -1)
        {
            GSprite result = null;
            if (Global.Data.roleData.NewLifeV <= 0L)
            {
                return result;
            }
            // minDistance is shared by all the groups but stays int.MaxValue until a group finds a
            // result, and that group then returns at once. Each later group therefore starts from
            // int.MaxValue. Because the comparison is strict, ties go to the sprite met first in
            // enumeration order.
            int minDistance = 2147483647;
            DictionaryView<int, GSprite>.Enumerator spriteEnumerator = ObjectsManager.GetSpriteEnumerator();
            ListView<GSprite> bossTargets = new ListView<GSprite>();
            ListView<GSprite> otherTargets = new ListView<GSprite>();
            ListView<GSprite> freeMonsterTargets = new ListView<GSprite>();
            ListView<GSprite> requestedTargets = new ListView<GSprite>();
            while (spriteEnumerator.MoveNext())
            {
                GSprite current = spriteEnumerator.Current.Value;
                // The filters run in order: safe region, opposition, then being alive (not IsDeath
                // and VLife above 0). Only monsters get the type, birth-state and option checks
                // below. Sprites of type Other or BOSS are grouped without them, and all other
                // sprite types are ignored.
                if (!this.InSafeRegion(current))
                {
                    if (Global.IsOpposition(this.Leader, current, false, this.CurrentMapData.PKMode))
                    {
                        if (!current.IsDeath && current.VLife > 0.0)
                        {
                            if (current.SpriteType == GSpriteTypes.Monster)
                            {
                                MonsterData monsterData = Global.Data.SystemMonsters[current.RoleID];
                                // Monster types 1201 and 1601 are never targeted by this scan.
                                if (monsterData.MonsterType != 1201)
                                {
                                    if (monsterData.MonsterType != 1601)
                                    {
                                        bool isBeingBorn = false;
                                        if (current is MonsterSprite)
                                        {
                                            MonsterActionCtl monsterAction = ((MonsterSprite)current).MonsterAction;
                                            if (monsterAction != null)
                                            {
                                                // A monster still playing its Birth state is skipped
                                                // until the animation finishes. A MonsterSprite
                                                // without a MonsterActionCtl counts as already born.
                                                isBeingBorn = (monsterAction.GetCurrentState() == ActionState.Birth);
                                            }
                                        }
                                        if (!isBeingBorn)
                                        {
                                            if (this.CanAttackTargetByOption(isAutoFighting, current, monsterData))
                                            {
                                                // A positive targetMonsterID routes every match into
                                                // requestedTargets and keeps all other monsters out of the
                                                // other groups; players and bosses are still grouped
                                                // as usual.
                                                if (0 < targetMonsterID)
                                                {
                                                    if (targetMonsterID == current.ExtensionID)
                                                    {
                                                        requestedTargets.Add(current);
                                                    }
                                                }
                                                else if (monsterData.MonsterType == 311 || monsterData.MonsterType == 401)
                                                {
                                                    bossTargets.Add(current);
                                                }
                                                else if ((monsterData.MonsterType != 1001 && monsterData.MasterRoleID <= 0) || monsterData.MasterRoleID == Global.Data.roleData.RoleID)
                                                {
                                                    // A monster counts as free when it has no master and
                                                    // is not type 1001, or when its master is the
                                                    // player's own role. For example, a type 1001
                                                    // monster with master 0, or any monster owned by
                                                    // another role, goes to otherTargets instead.
                                                    freeMonsterTargets.Add(current);
                                                }
                                                else
                                                {
                                                    otherTargets.Add(current);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (current.SpriteType == GSpriteTypes.Other)
                            {
                                otherTargets.Add(current);
                            }
                            else if (current.SpriteType == GSpriteTypes.BOSS)
                            {
                                bossTargets.Add(current);
                            }
                        }
                    }
                }
            }
            // Group order here: bossTargets (types 311/401 and BOSS sprites), then requestedTargets
            // (requested monster), then otherTargets (other players and owned or 1001 monsters), then
            // freeMonsterTargets (ordinary free or own monsters).
            if (bossTargets.Count > 0)
            {
                // Boss, other and free candidates must pass IsInAutoFightArea and are ranked by
                // distance from FightPoint, the position recorded when auto-fight started. They
                // are not ranked from the leader's current position.
                GSprite gsprite = null;
                for (int i = 0; i < bossTargets.Count; i++)
                {
                    gsprite = bossTargets[i];
                    if (this.IsInAutoFightArea(gsprite))
                    {
                        int twoPointDistance = (int)MovingUtils.GetTwoPointDistance(Global.Data.AutoFightData.FightPoint, gsprite.Coordinate);
                        if (twoPointDistance < minDistance)
                        {
                            minDistance = twoPointDistance;
                            result = gsprite;
                        }
                    }
                }
                if (result != null)
                {
                    return result;
                }
            }
            if (requestedTargets.Count > 0)
            {
                GSprite gsprite = null;
                for (int i = 0; i < requestedTargets.Count; i++)
                {
                    gsprite = requestedTargets[i];
                    // Requested targets skip the area check and are ranked by distance from the
                    // leader's current position. This lets a requested monster be chased beyond
                    // the auto-fight area.
                    int twoPointDistance = (int)MovingUtils.GetTwoPointDistance(this.Leader.Coordinate, gsprite.Coordinate);
                    if (twoPointDistance < minDistance)
                    {
                        minDistance = twoPointDistance;
                        result = gsprite;
                    }
                }
                if (result != null)
                {
                    return result;
                }
            }
            if (otherTargets.Count > 0)
            {
                GSprite gsprite = null;
                for (int i = 0; i < otherTargets.Count; i++)
                {
                    gsprite = otherTargets[i];
                    if (this.IsInAutoFightArea(gsprite))
                    {
                        int twoPointDistance = (int)MovingUtils.GetTwoPointDistance(Global.Data.AutoFightData.FightPoint, gsprite.Coordinate);
                        if (twoPointDistance < minDistance)
                        {
                            minDistance = twoPointDistance;
                            result = gsprite;
                        }
                    }
                }
                if (result != null)
                {
                    return result;
                }
            }
            if (freeMonsterTargets.Count > 0)
            {
                GSprite gsprite = null;
                for (int i = 0; i < freeMonsterTargets.Count; i++)
                {
                    gsprite = freeMonsterTargets[i];
                    if (this.IsInAutoFightArea(gsprite))
                    {
                        int twoPointDistance = (int)MovingUtils.GetTwoPointDistance(Global.Data.AutoFightData.FightPoint, gsprite.Coordinate);
                        if (twoPointDistance < minDistance)
                        {
                            minDistance = twoPointDistance;
                            result = gsprite;
                        }
                    }
                }
                if (result != null)
                {
                    return result;
                }
            }
            // Reached only when every group is empty or no candidate passed the area check, so
            // result is null here.
            return result;
        }

        /// <summary>
        /// Dungeon scan: returns the sprite nearest to the leader, with no grouping and no area
        /// limit. A dead role gets null.
        /// </summary>
        private GSprite SeekTargetOnFuBen(bool isAutoFighting, int targetMonsterID = -1)
        {
            GSprite result = null;
            if (Global.Data.roleData.NewLifeV <= 0L)
            {
                return result;
            }
            int minDistance = 2147483647;
            // This enumerates every IObject and keeps only GSprite values. Opposition is tested
            // before the safe region, unlike the other scans.
            Dictionary<string, IObject>.Enumerator enumerator = ObjectsManager.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<string, IObject> current = enumerator.Current;
                if (current.Value is GSprite)
                {
                    GSprite gsprite = enumerator.Current.Value as GSprite;
                    if (Global.IsOpposition(this.Leader, gsprite, false, this.CurrentMapData.PKMode))
                    {
                        if (!this.InSafeRegion(gsprite))
                        {
                            // Only monsters face the checks in this block. Any other opposing
                            // sprite outside a safe region competes on distance directly, without
                            // a life or option check.
                            if (gsprite.SpriteType == GSpriteTypes.Monster)
                            {
                                if (gsprite.IsDeath || gsprite.VLife <= 0.0)
                                {
                                    continue;
                                }
                                MonsterData monsterData = Global.Data.SystemMonsters[gsprite.RoleID];
                                if (monsterData.MonsterType == 1201)
                                {
                                    continue;
                                }
                                // Any monster with a master is skipped here, including one owned
                                // by the player's own role, which the other two scans would
                                // accept.
                                if (monsterData.MasterRoleID > 0)
                                {
                                    continue;
                                }
                                if (monsterData.MonsterType == 1601)
                                {
                                    continue;
                                }
                                if (gsprite is MonsterSprite)
                                {
                                    MonsterActionCtl monsterAction = ((MonsterSprite)gsprite).MonsterAction;
                                    if (monsterAction != null && monsterAction.GetCurrentState() == ActionState.Birth)
                                    {
                                        continue;
                                    }
                                }
                                if (!this.CanAttackTargetByOption(isAutoFighting, gsprite, monsterData))
                                {
                                    continue;
                                }
                                // Only a positive targetMonsterID filters by ExtensionID, and the
                                // filter runs after the option check.
                                if (0 < targetMonsterID && targetMonsterID != gsprite.ExtensionID)
                                {
                                    continue;
                                }
                            }
                            // Strict less-than keeps the first sprite found among equal distances.
                            int twoPointDistance = (int)MovingUtils.GetTwoPointDistance(this.Leader.Coordinate, gsprite.Coordinate);
                            if (twoPointDistance < minDistance)
                            {
                                minDistance = twoPointDistance;
                                result = gsprite;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Fight-area scan: uses the same filters and grouping as the big-map scan, but all
        /// distances are measured from the leader and no area check is made. Because of this, the
        /// first non-empty group in priority order always supplies the result.
        /// </summary>
        private GSprite SeekTargetOnFightArea(bool isAutoFighting, int targetMonsterID = -1)
        {
            GSprite result = null;
            if (Global.Data.roleData.NewLifeV <= 0L)
            {
                return result;
            }
            int minDistance = 2147483647;
            Dictionary<string, IObject>.Enumerator enumerator = ObjectsManager.GetEnumerator();
            List<GSprite> otherTargets = new List<GSprite>();
            List<GSprite> bossTargets = new List<GSprite>();
            List<GSprite> freeMonsterTargets = new List<GSprite>();
            List<GSprite> requestedTargets = new List<GSprite>();
            while (enumerator.MoveNext())
            {
                KeyValuePair<string, IObject> current = enumerator.Current;
                if (current.Value is GSprite)
                {
                    GSprite gsprite = enumerator.Current.Value as GSprite;
                    // This follows the big-map filters in the same order: safe region, opposition,
                    // life, excluded types 1201 and 1601, birth state, then the option check for
                    // monsters only.
                    if (!this.InSafeRegion(gsprite))
                    {
                        if (Global.IsOpposition(this.Leader, gsprite, false, this.CurrentMapData.PKMode))
                        {
                            if (!gsprite.IsDeath && gsprite.VLife > 0.0)
                            {
                                if (gsprite.SpriteType == GSpriteTypes.Monster)
                                {
                                    MonsterData monsterData = Global.Data.SystemMonsters[gsprite.RoleID];
                                    if (monsterData.MonsterType != 1201)
                                    {
                                        if (monsterData.MonsterType != 1601)
                                        {
                                            bool isBeingBorn = false;
                                            if (gsprite is MonsterSprite)
                                            {
                                                MonsterActionCtl monsterAction = ((MonsterSprite)gsprite).MonsterAction;
                                                if (monsterAction != null)
                                                {
                                                    isBeingBorn = (monsterAction.GetCurrentState() == ActionState.Birth);
                                                }
                                            }
                                            if (!isBeingBorn)
                                            {
                                                if (this.CanAttackTargetByOption(isAutoFighting, gsprite, monsterData))
                                                {
                                                    // The test is -1 < targetMonsterID, so 0 is treated
                                                    // as a request for ExtensionID 0. The default -1
                                                    // turns the request off.
                                                    if (-1 < targetMonsterID)
                                                    {
                                                        if (targetMonsterID == gsprite.ExtensionID)
                                                        {
                                                            requestedTargets.Add(gsprite);
                                                        }
                                                    }
                                                    else if (monsterData.MonsterType == 311 || monsterData.MonsterType == 401)
                                                    {
                                                        bossTargets.Add(gsprite);
                                                    }
                                                    else if ((monsterData.MonsterType != 1001 && monsterData.MasterRoleID <= 0) || monsterData.MasterRoleID == Global.Data.roleData.RoleID)
                                                    {
                                                        freeMonsterTargets.Add(gsprite);
                                                    }
                                                    else
                                                    {
                                                        otherTargets.Add(gsprite);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (gsprite.SpriteType == GSpriteTypes.Other)
                                {
                                    otherTargets.Add(gsprite);
                                }
                                else if (gsprite.SpriteType == GSpriteTypes.BOSS)
                                {
                                    bossTargets.Add(gsprite);
                                }
                            }
                        }
                    }
                }
            }
            // Group order here: requestedTargets (requested), then otherTargets (players and owned monsters), then
            // bossTargets (types 311/401 and BOSS), then freeMonsterTargets.
            if (requestedTargets.Count > 0)
            {
                // minDistance is still int.MaxValue at each group reached, because any group that
                // sets result returns at once.
                GSprite gsprite = null;
                for (int i = 0; i < requestedTargets.Count; i++)
                {
                    gsprite = requestedTargets[i];
                    int twoPointDistance = (int)MovingUtils.GetTwoPointDistance(this.Leader.Coordinate, gsprite.Coordinate);
                    if (twoPointDistance < minDistance)
                    {
                        minDistance = twoPointDistance;
                        result = gsprite;
                    }
                }
                if (result != null)
                {
                    return result;
                }
            }
            if (otherTargets.Count > 0)
            {
                GSprite gsprite = null;
                for (int i = 0; i < otherTargets.Count; i++)
                {
                    gsprite = otherTargets[i];
                    int twoPointDistance = (int)MovingUtils.GetTwoPointDistance(this.Leader.Coordinate, gsprite.Coordinate);
                    if (twoPointDistance < minDistance)
                    {
                        minDistance = twoPointDistance;
                        result = gsprite;
                    }
                }
                if (result != null)
                {
                    return result;
                }
            }
            if (bossTargets.Count > 0)
            {
                GSprite gsprite = null;
                for (int i = 0; i < bossTargets.Count; i++)
                {
                    gsprite = bossTargets[i];
                    int twoPointDistance = (int)MovingUtils.GetTwoPointDistance(this.Leader.Coordinate, gsprite.Coordinate);
                    if (twoPointDistance < minDistance)
                    {
                        minDistance = twoPointDistance;
                        result = gsprite;
                    }
                }
                if (result != null)
                {
                    return result;
                }
            }
            if (freeMonsterTargets.Count > 0)
            {
                GSprite gsprite = null;
                for (int i = 0; i < freeMonsterTargets.Count; i++)
                {
                    gsprite = freeMonsterTargets[i];
                    int twoPointDistance = (int)MovingUtils.GetTwoPointDistance(this.Leader.Coordinate, gsprite.Coordinate);
                    if (twoPointDistance < minDistance)
                    {
                        minDistance = twoPointDistance;
                        result = gsprite;
                    }
                }
                if (result != null)
                {
                    // This applies only in the ZhanMengZhanChang scene. If the nearest free
                    // monster is a LangHunTower, the free group is scanned again and the nearest
                    // BingBoss or HuoBoss is taken instead.
                    if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.ZhanMengZhanChang)
                    {
                        MonsterSprite monsterSprite = result as MonsterSprite;
                        if (monsterSprite != null && monsterSprite.MonsterType == MonsterTypes.LangHunTower)
                        {
                            // The reset lets the rescan compare boss distances from scratch. For
                            // example, with a tower at distance 40 and a HuoBoss at 300, the
                            // HuoBoss wins. If neither boss type is present, result stays the
                            // tower.
                            minDistance = 2147483647;
                            for (int j = 0; j < freeMonsterTargets.Count; j++)
                            {
                                gsprite = freeMonsterTargets[j];
                                if (gsprite.MonsterType == MonsterTypes.BingBoss || gsprite.MonsterType == MonsterTypes.HuoBoss)
                                {
                                    int twoPointDistance = (int)MovingUtils.GetTwoPointDistance(this.Leader.Coordinate, gsprite.Coordinate);
                                    if (twoPointDistance < minDistance)
                                    {
                                        minDistance = twoPointDistance;
                                        result = gsprite;
                                    }
                                }
                            }
                        }
                    }
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the RoleID of the selected sprite when it is an opposing monster inside the
        /// auto-fight area, and 0 otherwise. StartAutoFight stores this value as the leader's
        /// locked sprite.
        /// </summary>
        public int GetLastSelectMonster()
        {
            if (this.SelectedSprite != null && this.SelectedSprite.SpriteType == GSpriteTypes.Monster && this.IsInAutoFightArea(this.SelectedSprite) && Global.IsOpposition(this.Leader, this.SelectedSprite, false, this.CurrentMapData.PKMode))
            {
                return this.SelectedSprite.RoleID;
            }
            return 0;
        }

        /// <summary>
        /// Runs a series of guards that may quietly refuse to start. It then cancels any
        /// route-finding and, if auto-fight is not already running, resets the per-session state
        /// and notifies the game with mode 1. If auto-fight is already running, only the standing,
        /// safe-region and route-finding steps take effect.
        /// </summary>
        public void StartAutoFight(int targetMonsterID = -1)
        {
            MUDebug.Log(new string[] { "1111111111111111111111" });
            Global.Data.isPickingUp = false;
            // A jumping leader blocks the start. With debugging on, the call stack is logged
            // between marker lines so the caller can be traced.
            if (this.Leader != null && this.Leader.RoleAction != null && this.Leader.RoleAction.GetCurrentState() == ActionState.Jump)
            {
                if (MUDebug.IsOpenDebug)
                {
                    MUDebug.Log(new string[]
                    {
                        "-------------------------------"
                    });
                    MUDebug.Log(new string[]
                    {
                        DebugHelper.GetExceptionStack()
                    });
                    MUDebug.Log(new string[]
                    {
                        ">>>>>>>>>>>>>>>>>>>>>>>>>>>>"
                    });
                }
                return;
            }
            // Auto-fight is not started while it is unavailable or while following a teammate in a
            // fight.
            if (!SystemHelpMgr.CanAutoFight() || Global.Data.AutoFightData.FollowFighting)
            {
                return;
            }
            if (this.Leader == null)
            {
                return;
            }
            if (Global.Data.roleData.NewLifeV <= 0L)
            {
                return;
            }
            if (Global.IsDongJieSprite(this.Leader))
            {
                return;
            }
            // A running CG item of the CancelAutoFightORFindRoad type blocks the start.
            if (Super.CgCtrl != null)
            {
                if (Super.CgCtrl.GetCgItem(CGTriggleType.CancelAutoFightORFindRoad) != null)
                {
                    return;
                }
            }
            // Spectating inside a PKKing scene never starts auto-fight; AutoFightManager skips its
            // passes under the same condition.
            if (Global.IsPKKingGuanZhan && Global.GetMapSceneUIClass(-1) == SceneUIClasses.PKKing)
            {
                return;
            }
            // A sitting leader is stood up before the safe-region check, even when that check then
            // refuses to start.
            if (this.IsSittingNow())
            {
                this.StandNow();
            }
            // Inside a safe region the start is refused. The hint is shown everywhere except the
            // BloodCastle and CoupleCultivateFlower scenes.
            if (this.Leader.IsInSafeRegion)
            {
                if (Global.GetMapSceneUIClass(-1) != SceneUIClasses.BloodCastle)
                {
                    if (Global.GetMapSceneUIClass(-1) != SceneUIClasses.CoupleCultivateFlower)
                    {
                        Super.HintMainText(Localization.Get("STR_ANQUANQUBUNENGSHI2241"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    }
                }
                return;
            }
            // Route-finding is cancelled on every call that passes the guards, including calls
            // made while auto-fight is already running.
            this.CancelAutoFindRoad(true);
            if (!Global.IsAutoFighting())
            {
                // These fields reset state left over from a previous session.
                // SetNoHintNoDrugGoBack can later set NoHintNoDrugGoBack, and it is cleared again
                // here. AttackingMeMonsterID -1 means no attacker is remembered.
                this.HasHintMagicNotEnoughSkillID = -1;
                this.NoHintNoDrugGoBack = false;
                this.AutoFightTargetMonsterID = targetMonsterID;
                this.LastFindMonsterCmdTicks = 0L;
                this.CurrentFintMonsterSlot = 1;
                this.AttackingMeMonsterID = -1;
                // settingVO is loaded once at start for the current map code. SeekMonsterToLock
                // reads it to choose a scan, so it must be set before the first search.
                this.settingVO = ConfigVO<SettingMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
                Global.Data.AutoFightData.Fighting = true;
                this.AddAutoFightDeco();
                int autoGetThingsFlag = Global.GetAutoGetThingsFlag(Global.Data.AutoFightData);
                Global.Data.AutoFightData.FightStartTicks = Global.GetCorrectLocalTime();
                // FightPoint is a copy of the leader's position at start. The big-map scan
                // measures boss, other and free candidates from this point.
                Global.Data.AutoFightData.FightPoint = new Point(this.Leader.Coordinate.X, this.Leader.Coordinate.Y);
                Global.Data.AutoFightData.IsGoingBackOnOutOfRange = false;
                // A previously selected monster is locked only when no specific target was
                // requested. The selection and its lock decorations are then cleared, whether or
                // not it was locked.
                if (targetMonsterID == -1)
                {
                    this.Leader.LockedSpriteID = this.GetLastSelectMonster();
                }
                if (this.SelectedSprite != null)
                {
                    this.SetLockDeco(this.SelectedSprite, false);
                    this.SetLockTargetDeco(this.SelectedSprite, false);
                    this.SelectedSprite = null;
                }
                GameInstance.Game.SpriteAutoFight(1, autoGetThingsFlag);
            }
        }

        /// <summary>
        /// Stops auto-fighting and tells the game with mode 3 and endType. It does nothing when
        /// auto-fight is off or when the fight comes from following a teammate. Any movement
        /// storyboard of the leader is also halted.
        /// </summary>
        public void CancelAutoFight(int endType = 0, bool sendStandCmd = true)
        {
            Global.Data.isPickingUp = false;
            if (!Global.IsAutoFighting())
            {
                return;
            }
            if (Global.Data.AutoFightData.FollowFighting)
            {
                return;
            }
            // Clearing the fighting flag first means a second call returns at the IsAutoFighting
            // check.
            Global.Data.AutoFightData.Fighting = false;
            Global.Data.AutoFightData.CancelFightingNum = 0;
            this.Leader.LockedSpriteID = 0;
            this.ExternalQueueSkillID = -1;
            this.RemoveAutoFightDeco();
            GameInstance.Game.SpriteAutoFight(3, endType);
            // Only a running leader is switched to Stand; other actions are left alone.
            if (this.Leader.Action == GActions.Run)
            {
                this.Leader.Action = GActions.Stand;
            }
            this.Leader.LockedSpriteID = 0;
            if (StoryBoard.ContainStoryBoard(this.Leader.RoleID))
            {
                // A non-negative stop position is sent to the game as the stopping point. The
                // storyboard is removed whether or not a position came back.
                int stopPosition = StoryBoard.StopStoryBoard(this.Leader.RoleID, 0);
                if (stopPosition >= 0)
                {
                    GameInstance.Game.SpriteStopMove(stopPosition);
                }
                StoryBoard.RemoveStoryBoard(this.Leader.RoleID);
            }
        }

        /// <summary>
        /// Only StartAutoFight resets this flag to false, at the start of a new session.
        /// </summary>
        public void SetNoHintNoDrugGoBack()
        {
            NoHintNoDrugGoBack = true;
        }

        /// <summary>
        /// Runs one pass of the auto-fight loop. Drinking runs first and runs even when auto-fight
        /// is off or the joystick is held. After that, each remaining step can end the pass early.
        /// </summary>
        private void AutoFightManager()
        {
            if (this.Leader == null || Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.NewLifeV <= 0L)
            {
                return;
            }
            this.AutoDrinkOptions();
            JoystickLogic joystickLogic = GameUIFrameLogic.GetInstance().m_JoystickLogic;
            // While the joystick is open and pressed, manual control takes the pass, so neither
            // pickup nor fighting runs.
            if (joystickLogic != null && joystickLogic.isOpen() && joystickLogic.CurrPressed)
            {
                return;
            }
            if (!Global.IsAutoFighting())
            {
                return;
            }
            // Picking up items takes priority: when PickUp returns true, the options and monster
            // fighting wait for a later pass.
            if (this.PickUp())
            {
                return;
            }
            if (Global.IsPKKingGuanZhan && Global.GetMapSceneUIClass(-1) == SceneUIClasses.PKKing)
            {
                return;
            }
            // Options are applied before AutoFightWithMonsters, so any change they make is in
            // place when targets are handled in the same pass.
            this.AutoFightOptions();
            this.AutoFightWithMonsters();
        }
    }
}
