/*
 * Applies server pushes about roles, monsters, banners, statues, fake roles and map decorations to
 * the current scene, and manages the queue from which other players' sprites are built. Most
 * handlers return at once while EnableChangMap is false. They then write the pushed values into
 * the shared Global.Data tables: roleData for the local player, and OtherRoles, JunQis, FakeRoles,
 * StatueRoles, BiaoChes or SystemMonsters for the rest. After that they refresh any live sprite
 * found through ObjectsManager. Handler exceptions are caught and logged through MUDebug, so they
 * never reach the caller. Roles queued by AddRoleToLoadingList are built one per
 * CreateRoleInLoadingList call, and each new sprite's coordinate changes feed UpdateRoleEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.Common;
using AldaRix.Drawing;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Interface;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using ProtoBuf;
using AldaRix.GameEngine.Network.Protocol;
using UnityEngine;


namespace AldaRix.GameEngine.Scene {
    public partial class GScene {

        /// <summary>
        /// Brings a sprite that is already in the scene up to the server's snapshot: position,
        /// target point, facing, action and any movement in progress. Unknown role IDs are ignored.
        /// </summary>
        public void ServerLoadAlready(int otherRoleID, 
            int mapCode, int currentX, int currentY, int currentDirection, 
            int action, int toX, int toY, double moveCost, int extAction, 
            double startMoveTicks, List<int> pathString, int currentPathIndex) {
            try {
                // While EnableChangMap is false the scene ignores the update entirely; the same
                // guard opens almost every handler here.
                if (!EnableChangMap)
                    return;
                     
                GSprite otherRoleSprite = ObjectsManager.FindSprite(otherRoleID);
                if (otherRoleSprite != null) {

                    otherRoleSprite.Coordinate = new Point(currentX, currentY);
                    otherRoleSprite.EnemyTarget = new Point(toX, toY);
                    this.ChangeDirection(otherRoleSprite, currentDirection, -1);
                    // Only living sprites take the new action and resume movement; a dead sprite
                    // gets its position and facing but keeps its death action.
                    if (otherRoleSprite.VLife > 0) {
                        // Attack is kept as is, and AngryAttack on a monster is shown as a plain
                        // Attack. Any other value, including AngryAttack on a non-monster, is cast
                        // straight to GActions.
                        if (action == (int)GActions.Attack)
                        {
                            otherRoleSprite.Action = (GActions)action;
                        }
                        else if (action == (int)GActions.AngryAttack && otherRoleSprite.SpriteType == GSpriteTypes.Monster)
                        {
                            otherRoleSprite.Action = GActions.Attack;
                        }
                        else
                        {
                            otherRoleSprite.Action = (GActions)action;
                        }
                        // A sprite that was running or attacking when snapshotted resumes its
                        // path, starting from the reported current cell. A negative target
                        // coordinate means there is no destination, so no move is started.
                        if (action == (int)GActions.Run || action == (int)GActions.Attack) {
                            if (toX >= 0 && toY >= 0) {
                                this.ServerLinearMove(otherRoleID, mapCode, action, toX, toY, moveCost,
                                    extAction, currentX, currentY, 0,pathString, currentPathIndex);
                            }
                        }
                        // Monsters never get the lock decoration here. A role that matches
                        // Global.LockedSpriteID gets it back, so the locked target stays marked.
                        if (otherRoleSprite.SpriteType != GSpriteTypes.Monster) {
                            if (Global.LockedSpriteID == otherRoleSprite.RoleID) {
                                this.SetLockDeco(otherRoleSprite, true);
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }
        


        public void ServerPlayDeco(int roleID, int decoID, int decoType,
            int toBody, int toX, int toY, int shakeMap, int toX1, int toY1,
            int moveTicks, int alphaTicks) {
            try {
                if (!EnableChangMap)
                    return;
               
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }


        /// <summary>
        /// Reacts to the server naming a monster position for the local player while auto-fighting.
        /// It counts repeats and sends the leader running to that point.
        /// </summary>
        public void ServerFindMonster(int roleID, int toX, int toY) {
            try {
                if (!EnableChangMap)
                    return;

                // Only the local player's message counts, and only when a leader sprite exists and
                // auto-fighting is on; messages for other roles are dropped.
                if (roleID == Global.Data.RoleID && Leader != null && Global.IsAutoFighting()) {
                    // CurrentFintMonsterSlot counts how many times in a row the server named the
                    // cell the leader already stands on. For example, leader at (10,20) and three
                    // messages for (10,20) raise it three times; a message for (11,20) resets it
                    // to 1.
                    if (Leader.Coordinate.X == toX && Leader.Coordinate.Y == toY) {
                        CurrentFintMonsterSlot++;
                    } else {
                        CurrentFintMonsterSlot = 1;
                    }
                    this.ProcessLeaderRunToTarget(new Point(toX, toY), 0, 0);
                }
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Stores when a role's purple-name period started and recolours the role's name from the
        /// updated data.
        /// </summary>
        public void ServerPurpleNameTicks(int roleID,
            long startPurpleNameTicks) {
            try {
                if (!EnableChangMap)
                    return;

                // The local player's data lives in Global.Data.roleData rather than OtherRoles, so
                // it is handled first and the method returns.
                if (roleID == Global.Data.RoleID) {
                    Global.Data.roleData.StartPurpleNameTicks = startPurpleNameTicks;
                    if (Leader != null) {
                        UpdateNameColor(Leader, Global.Data.roleData);
                    }
                    return;
                }

                RoleData roleData = null;
                // Roles not in OtherRoles are ignored, so a sprite without stored data is never
                // recoloured.
                if (!Global.Data.OtherRoles.ContainsKey(roleID))
                    return;

                roleData = Global.Data.OtherRoles[roleID];
                if (roleData != null) {
                    roleData.StartPurpleNameTicks = startPurpleNameTicks;
                }

                // The data is updated even when no sprite exists, so a sprite created later can
                // read the new start time.
                GSprite otherRoleSprite = ObjectsManager.FindSprite(roleID);
                if (otherRoleSprite != null && roleData != null) {
                    UpdateNameColor(otherRoleSprite, roleData);
                }
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Records a new life value for a known BiaoChe; unknown IDs are ignored and no sprite is
        /// touched here.
        /// </summary>
        public void ServerBiaoCheChageLife(int biaoCheID, int currentLifeV) {
            try {
                if (!EnableChangMap)
                    return;

                BiaoCheData biaoCheData = null;
                if (Global.Data.BiaoChes.ContainsKey(biaoCheID)) {
                    biaoCheData = Global.Data.BiaoChes[biaoCheID];
                    biaoCheData.CurrentLifeV = currentLifeV;
                }
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Stores the start time and index of a role's battle name; roles that are neither local
        /// nor in OtherRoles are skipped.
        /// </summary>
        public void ServerChangeBattleName(int roleID, long startTicks, int nameIndex) {
            try {
                if (!EnableChangMap)
                    return;

                if (roleID == Global.Data.RoleID) {
                    Global.Data.roleData.BattleNameStart = startTicks;
                    Global.Data.roleData.BattleNameIndex = nameIndex;
                    return;
                }

                RoleData roleData = null;
                if (Global.Data.OtherRoles.TryGetValue(roleID, out roleData)) {
                    roleData.BattleNameStart = startTicks;
                    roleData.BattleNameIndex = nameIndex;
                }
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }
        /// <summary>
        /// Applies a gang membership change: the faction ID, gang name and rank, then refreshes the
        /// shown gang name and the HuangCheng decoration.
        /// </summary>
        public void ServerChangeBangHuiInfo(int roleID, int faction, string bhName,
            int bhZhiWu) {
            try {
                if (!EnableChangMap)
                    return;

                if (roleID == Global.Data.RoleID) {
                    Global.Data.roleData.Faction = faction;
                    Global.Data.roleData.BHName = bhName;
                    Global.Data.roleData.BHZhiWu = bhZhiWu;
                    if (Leader != null) {
                        Leader.GangName = RoleDataHelper.GetBangHuiName(Global.Data.roleData);
                        UpdateHuangChengDeco(Leader, Global.Data.roleData);
                    }
                    return;
                }

                RoleData roleData = null;
                if (!Global.Data.OtherRoles.ContainsKey(roleID))
                    return;

                roleData = Global.Data.OtherRoles[roleID];
                GSprite otherRoleSprite = ObjectsManager.FindSprite(roleID);
                if (otherRoleSprite != null && roleData != null) {
                    // This check runs before the faction fields below are overwritten. When the
                    // role counts as a gang enemy and the new faction is 0 or less, its name
                    // colour goes back to white.
                    if (Global.Data.IsBangHuiEnemy(otherRoleSprite) && faction <= 0) {
                        otherRoleSprite.NameColor = UnityEngine.Color.white;
                    }
                    roleData.Faction = faction;
                    roleData.BHName = bhName;
                    roleData.BHZhiWu = bhZhiWu;
                    // The shown gang name is rebuilt from the role data, so the data must be
                    // updated first.
                    otherRoleSprite.GangName = RoleDataHelper.GetBangHuiName(roleData);
                    otherRoleSprite.LuoLanCampFlag = roleData.LuoLanCampFlag;
                    UpdateHuangChengDeco(otherRoleSprite, roleData);
                }
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }
        /// <summary>
        /// Adds or replaces a banner: the data entry is overwritten, any sprite with the same ID is
        /// removed, and LoadJunQi builds a new one. A repeated message therefore replaces the
        /// banner rather than adding a second.
        /// </summary>
        public void ServerNewJunQi(JunQiData junQiData) {
            try {
                if (!EnableChangMap)
                    return;

                Global.Data.JunQis[junQiData.JunQiID] = junQiData;
                GSprite junQiSprite = ObjectsManager.FindSprite(junQiData.JunQiID);
                if (junQiSprite != null) {
                    SpriteBodyManager.RemoveObject(junQiSprite, true);
                }
                LoadJunQi(junQiData);
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }
        /// <summary>
        /// Ends a banner's sprite through ExternalDeath; its entry in Global.Data.JunQis stays in
        /// place.
        /// </summary>
        public void ServerHideJunQi(int JunQiID) {
            try {
                if (!EnableChangMap)
                    return;

                GSprite junQiSprite = ObjectsManager.FindSprite(JunQiID);
                if (junQiSprite != null) {
                    junQiSprite.ExternalDeath();
                }
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }
        /// <summary>
        /// Stores a banner's new life value in NewCurrentLifeV, for known banners only; the sprite
        /// is not touched here.
        /// </summary>
        public void ServerJunQiChageLife(int JunQiID, int currentLifeV) {
            try {
                if (!EnableChangMap)
                    return;

                JunQiData junQiData = null;
                if (Global.Data.JunQis.ContainsKey(JunQiID)) {
                    junQiData = Global.Data.JunQis[JunQiID];
                    junQiData.NewCurrentLifeV = currentLifeV;
                }
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }
        /// <summary>
        /// Changes a member's gang rank, but only when the role's current faction equals bhid; a
        /// message for a gang the role is not in leaves it unchanged.
        /// </summary>
        public void ServerChangeBHZhiWu(int roleID, int bhid, int bhZhiWu) {
            try {
                if (!EnableChangMap)
                    return;

                if (roleID == Global.Data.RoleID) {
                    if (Global.Data.roleData.Faction == bhid) {
                        Global.Data.roleData.BHZhiWu = bhZhiWu;
                        if (Leader != null) {
                            Leader.GangName = RoleDataHelper.GetBangHuiName(Global.Data.roleData);
                            Leader.LuoLanCampFlag = Global.Data.roleData.LuoLanCampFlag;
                        }
                    }
                    return;
                }

                RoleData roleData = null;
                if (!Global.Data.OtherRoles.ContainsKey(roleID))
                    return;

                roleData = Global.Data.OtherRoles[roleID];
                if (roleData != null && roleData.Faction == bhid) {
                    roleData.BHZhiWu = bhZhiWu;
                    GSprite otherRoleSprite = ObjectsManager.FindSprite(roleID);
                    if (otherRoleSprite != null) {
                        otherRoleSprite.GangName = RoleDataHelper.GetBangHuiName(roleData);
                        otherRoleSprite.LuoLanCampFlag = roleData.LuoLanCampFlag;
                    }
                }
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Only the local player's HuangCheng decoration is refreshed, and only when the player
        /// belongs to either the old or the new owning gang. Other roles are not touched.
        /// </summary>
        public void ServerChangeBHLingDi(int oldBHID, int lingDiID, int bhid, int zoneID, string bhName, int tax) {
            try {
                if (!EnableChangMap)
                    return;

                if (Global.Data.roleData.Faction == oldBHID || Global.Data.roleData.Faction == bhid) {
                    if (Leader != null) {
                        UpdateHuangChengDeco(Leader, Global.Data.roleData);
                    }
                }
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Stores the server's auto-fighting protect value on the local player's data.
        /// </summary>
        public void ServerEnterAutoFightingProtect(int autoFightingProtect) {
            try {
                if (!EnableChangMap)
                    return;

                Global.Data.roleData.AutoFightingProtect = autoFightingProtect;
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }


        /// <summary>
        /// Moves a role to another battle side, updates its side name, and on a battle map rebuilds
        /// its body look when the side really changed.
        /// </summary>
        public void ChangeBattleSide(int roleID, int sideID) {
            try {
                if (!EnableChangMap)
                    return;

                if (roleID == Global.Data.RoleID) {
                    // For the local player the body is rebuilt only when the side differs and the
                    // map is a battle map; the side name is refreshed in every case.
                    if (Global.Data.roleData.BattleWhichSide != sideID) {
                        Global.Data.roleData.BattleWhichSide = sideID;
                        if (Global.IsBattleMap()) {
                            ChangeBodyCode(Leader);
                        }
                    }
                    Leader.ZhenYingName = Global.FormatZhenYingName(Global.Data.roleData);
                } else {
                    RoleData roleData = null;
                    if (!Global.Data.OtherRoles.TryGetValue(roleID, out roleData))
                        return;

                    // changeBody is worked out before BattleWhichSide is overwritten, because it
                    // needs the old side to compare against.
                    bool changeBody = Global.IsBattleMap() && roleData.BattleWhichSide != sideID;
                    roleData.BattleWhichSide = sideID;
                    GSprite otherRoleSprite = ObjectsManager.FindSprite(roleID);
                    if (otherRoleSprite != null) {
                        if (changeBody) {
                            ChangeBodyCode(otherRoleSprite);
                        }
                        otherRoleSprite.ZhenYingName = Global.FormatZhenYingName(roleData);
                    }
                }

                // In the ZhanMengZhanChang scene an open FightTeamPKInfo window is told to redraw
                // its side, for any role whose side changed.
                SceneUIClasses sceneUIClass = Global.GetMapSceneUIClass();
                if (sceneUIClass == SceneUIClasses.ZhanMengZhanChang) {
                    FightTeamPKInfoLogic pkInfoLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FightTeamPKInfoUI) as FightTeamPKInfoLogic;
                    if (pkInfoLogic != null && pkInfoLogic.isOpen()) {
                        pkInfoLogic.RefreshMySide();
                    }
                }
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }

        public void ChangeSpeedRate(int roleID, double speedRate) {
            try {
                if (!EnableChangMap)
                    return;

                
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Adds a map decoration from server data; it is dropped while no leader sprite exists. The
        /// two handlers that follow use the same leader guard.
        /// </summary>
        public void ServerNewDeco(DecorationData decoData) {
            try {
                if (!EnableChangMap)
                    return;

                if (Leader == null)
                    return;

                AddNewMapDeco(decoData);
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Adds an extended decoration through AddNewDecorationToMap, under the same leader guard.
        /// </summary>
        public void ServerNewDecoEx(DecorationExData decoExData) {
            try {
                if (!EnableChangMap)
                    return;

                if (Leader == null)
                    return;

                AddNewDecorationToMap(decoExData);
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Removes a decoration by its automatic ID, under the same leader guard.
        /// </summary>
        public void ServerDelDeco(int decoAutoID) {
            try {
                if (!EnableChangMap)
                    return;

                if (Leader == null)
                    return;

                DelMapDeco(decoAutoID);
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Applies a timed status to a role or monster in two passes. The first stores the start
        /// time and duration in the data, and the second adds the matching visual to the sprite, if
        /// one exists.
        /// </summary>
        public void ServerRoleStatusChanged(int roleID, int statusID,
            long startTicks, int slotSeconds, double tag) {
            try {
                if (!EnableChangMap)
                    return;

                RoleData roleData = null;
                MonsterData monsterData = null;
                // Lookup order is the local player, then OtherRoles, then SystemMonsters. Only an
                // ID found in neither role table gets monster data, so roleData and monsterData
                // are never both set.
                if (roleID == Global.Data.roleData.RoleID) {
                    roleData = Global.Data.roleData;
                } else if (!Global.Data.OtherRoles.TryGetValue(roleID, out roleData)) {
                    Global.Data.SystemMonsters.TryGetValue(roleID, out monsterData);
                }

                // Status 0 sets the FSHuDun fields and status 1 the ZhongDu fields. Statuses 2 and
                // 3 both write the DongJie fields. Only status 1 also reaches monsters, and higher
                // status IDs store nothing here.
                if (statusID == 0) {
                    if (roleData != null) {
                        roleData.FSHuDunStart = startTicks;
                        roleData.FSHuDunSeconds = slotSeconds;
                    }
                } else if (statusID == 1) {
                    if (roleData != null) {
                        roleData.ZhongDuStart = startTicks;
                        roleData.ZhongDuSeconds = slotSeconds;
                    } else if (monsterData != null) {
                        monsterData.ZhongDuStart = startTicks;
                        monsterData.ZhongDuSeconds = slotSeconds;
                    }
                } else if (statusID == 2) {
                    if (roleData != null) {
                        roleData.DongJieStart = startTicks;
                        roleData.DongJieSeconds = slotSeconds;
                    }
                } else if (statusID == 3) {
                    if (roleData != null) {
                        roleData.DongJieStart = startTicks;
                        roleData.DongJieSeconds = slotSeconds;
                    }
                }

                // Without a sprite only the data pass takes effect; the visual is built later from
                // the stored values.
                GSprite sprite = ObjectsManager.FindSprite(roleID);
                if (sprite == null)
                    return;

                // Statuses 2 and 3 stop a role in Stand. Status 2 adds nothing for monsters, while
                // status 3 adds its decoration to any sprite. Statuses 4 and 8 put the server's
                // speed, carried in tag, on the sprite: tag 0.5 sets MoveSpeed to 0.5. Status 9
                // passes tag as an int, and status 1 or unlisted IDs add no visual.
                if (statusID == 0) {
                    AddFSHuDunDec(sprite, roleData);
                } else if (statusID == 2) {
                    if (roleData != null) {
                        sprite.Action = GActions.Stand;
                        AddMaBiStatus(sprite, roleData);
                    }
                } else if (statusID == 3) {
                    if (roleData != null) {
                        sprite.Action = GActions.Stand;
                    }
                    AddHunMiDec(sprite, startTicks, slotSeconds);
                } else if (statusID == 4) {
                    sprite.MovingSpeedStartTicks = startTicks;
                    sprite.MovingSpeedSeconds = slotSeconds;
                    sprite.MoveSpeed = tag;
                    AddSlowDec(sprite, startTicks, slotSeconds);
                } else if (statusID == 6) {
                    AddAttackDownDec(sprite, startTicks, slotSeconds);
                } else if (statusID == 7) {
                    AddDefenseDownDec(sprite, startTicks, slotSeconds);
                } else if (statusID == 5) {
                    AddHitDownDec(sprite, startTicks, slotSeconds);
                } else if (statusID == 8) {
                    sprite.MovingSpeedStartTicks = startTicks;
                    sprite.MovingSpeedSeconds = slotSeconds;
                    sprite.MoveSpeed = tag;
                    AddDingShenDec(sprite, startTicks, slotSeconds);
                } else if (statusID == 9) {
                    AddShengbeiSlowDown(sprite, startTicks, slotSeconds, (int)tag);
                }
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }
        /// <summary>
        /// Takes the role ID and a holiday title value; the body does nothing with them.
        /// </summary>
        public void ServerJieriChengHaoChanged(int roleID,  int jieriChengHao) {
        }
        /// <summary>
        /// Keeps a running average of how far the local clock is ahead of the server ticks in
        /// heartbeats. When that average reaches allowTicks it raises NotifyYuZhouJiaSuCheat.
        /// </summary>
        public void ServerClientHeart(int roleID, double serverTicks, int allowTicks) {
            try
            {
                if (!EnableChangMap)
                    return;

                // An allowTicks of 0 or less switches the check off, and the totals are then not
                // updated either.
                if (allowTicks > 0) {
                    double currentTicks = Global.GetCorrectLocalTime();
                    double subTicks = currentTicks - serverTicks;
                    // The sum and count in CheatMgr grow over the session and are never reset
                    // here, so the average covers every heartbeat so far. Example: differences of
                    // 100, 200 and 300 give a sum of 600 over 3 beats, an average of 200, and with
                    // allowTicks 150 the event fires.
                    CheatMgr.LastClientServerSubTicks += subTicks;
                    CheatMgr.LastClientServerSubNum += 1;
                    // The average is truncated to an int before the comparison, so 149.9 counts as
                    // 149.
                    int avgSubTicks = (int)(CheatMgr.LastClientServerSubTicks / CheatMgr.LastClientServerSubNum);
                    if (avgSubTicks >= allowTicks) {
                        if (NotifyYuZhouJiaSuCheat != null) {
                            NotifyYuZhouJiaSuEventArgs arg = new NotifyYuZhouJiaSuEventArgs();
                            arg.CorrectLocalTime = Global.GetCorrectLocalTime();
                            arg.ServerTicks = serverTicks;
                            arg.AvgTicks = avgSubTicks;
                            arg.LastClientServerSubNum = CheatMgr.LastClientServerSubNum;
                            arg.AllowTicks = allowTicks;
                            NotifyYuZhouJiaSuCheat(this, arg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Stores statue data under its ID and builds a sprite only if none exists. Unlike banners,
        /// an existing statue sprite is not rebuilt from the new data.
        /// </summary>
        public void ServerNewStatueRole(Server.Data.StatueRoleData statueRoleData) {
            try {
                if (!EnableChangMap)
                    return;

                Global.Data.StatueRoles[statueRoleData.StatueID] = statueRoleData;
                GSprite statueRoleSprite = ObjectsManager.FindSprite(statueRoleData.StatueID);
                if (statueRoleSprite == null)
                {
                    statueRoleSprite = LoadStatueRole(statueRoleData, true);
                }

            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }
        /// <summary>
        /// Removes the statue sprite and its data entry, so a later ServerNewStatueRole builds it
        /// afresh.
        /// </summary>
        public void ServerHideStatueRole(int StatueRoleID)
        {
            try
            {
                if (!EnableChangMap)
                    return;

                GSprite statueRoleSprite = ObjectsManager.FindSprite(StatueRoleID);
                if (statueRoleSprite != null)
                {
                    SpriteBodyManager.RemoveObject(statueRoleSprite, true);
                }
                if (Global.Data.StatueRoles.ContainsKey(StatueRoleID))
                {
                    Global.Data.StatueRoles.Remove(StatueRoleID);
                }
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Stores fake-role data and builds a sprite only when no sprite with that ID is in the
        /// scene.
        /// </summary>
        public void ServerNewFakeRole(Server.Data.FakeRoleData fakeRoleData) {
            try {
                if (!EnableChangMap)
                    return;

                Global.Data.FakeRoles[fakeRoleData.FakeRoleID] = fakeRoleData;
                GSprite fakeRoleSprite = ObjectsManager.FindSprite(fakeRoleData.FakeRoleID);
                if (fakeRoleSprite == null)
                {
                    fakeRoleSprite = LoadFakeRole(fakeRoleData, true);
                }
            } catch (Exception ex) {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Removes the fake role's sprite; its data stays in Global.Data.FakeRoles.
        /// </summary>
        public void ServerHideFakeRole(int FakeRoleID)
        {
            try
            {
                if (!EnableChangMap)
                    return;

                GSprite fakeRoleSprite = ObjectsManager.FindSprite(FakeRoleID);
                if (fakeRoleSprite != null)
                {
                    SpriteBodyManager.RemoveObject(fakeRoleSprite, true);
                }
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }
        /// <summary>
        /// Writes the new life value into the fake role's MyRoleDataMini, for known fake roles
        /// only.
        /// </summary>
        public void ServerFakeRoleChageLife(int FakeRoleID, int currentLifeV)
        {
            try
            {
                if (!EnableChangMap)
                    return;

                FakeRoleData fakeRoleData = null;
                if (Global.Data.FakeRoles.ContainsKey(FakeRoleID))
                {
                    fakeRoleData = Global.Data.FakeRoles[FakeRoleID];
                    fakeRoleData.MyRoleDataMini.NewLifeV = currentLifeV;
                }
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Sets a role's stall name, looking the data up in the local player's data or OtherRoles.
        /// The name is written only when the role has a sprite in the scene.
        /// </summary>
        public void ServerOpenMarket(int roleID, string marketName)
        {
            try
            {
                if (!EnableChangMap)
                    return;

                RoleData roleData = null;
                if (roleID == Global.Data.roleData.RoleID) {
                    roleData = Global.Data.roleData;
                }
                else {
                    if (Global.Data.OtherRoles.ContainsKey(roleID)) {
                        roleData = Global.Data.OtherRoles[roleID];
                    }
                }

                GSprite otherRoleSprite = ObjectsManager.FindSprite(roleID);
                if (otherRoleSprite != null) {
                    roleData.StallName = marketName;
                }
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

        public void ServerStartMeditate(int roleID, int meditateState)
        {
            try
            {
                if (!EnableChangMap)
                    return;

         
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Static count of other-role sprites currently shown, shared by every GScene.
        /// CreateOtherRoleSprite raises it and checks it against LGQualityManager.MaxVisiblePlayer.
        /// </summary>
        public static int VisibleOtherRoleCount
        {
            get { return mVisibleOtherRoleCount; }
            set { mVisibleOtherRoleCount = value; }
        }

        /// <summary>
        /// Queues a role for later creation with its start position and facing. Duplicates are not
        /// checked, and notifyServer decides whether the server hears when the sprite is ready.
        /// </summary>
        public void AddRoleToLoadingList(RoleData roleData, double x, double y, double direction, bool notifyServer = true) {
            
            OtherRoleItem role = new OtherRoleItem() { RoleData = roleData,
                X = x, Y = y, Direction = direction,NotifySever = notifyServer };

            mOtherRoleLoadingList.Add(role);
        }

        /// <summary>
        /// Removes only the first queued entry with this role ID; any later duplicates stay queued.
        /// </summary>
        public void RemoveRoleInLoadingList(int roleID)
        {
            for (int i = 0; i < mOtherRoleLoadingList.Count; ++i)
            {
                if (mOtherRoleLoadingList[i].RoleData.RoleID == roleID)
                {
                    mOtherRoleLoadingList.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Takes the oldest queued role and either moves its existing sprite or builds a new one.
        /// Only one entry is handled per call, so a long queue is spread over many calls.
        /// </summary>
        private void CreateRoleInLoadingList() {
            if (mOtherRoleLoadingList.Count <= 0)
                return;

            OtherRoleItem otherRoleItem = mOtherRoleLoadingList[0];
            mOtherRoleLoadingList.RemoveAt(0);
            // The entry has already left the queue, so a role with no life is dropped and not
            // retried.
            if (otherRoleItem == null || 0 >= otherRoleItem.RoleData.NewLifeV)
                return;

            GSprite foundSprite = ObjectsManager.FindSprite(otherRoleItem.RoleData.RoleID);
            if (foundSprite != null) {
                foundSprite.Coordinate = new Point((int)otherRoleItem.X,
                    (int)otherRoleItem.Y);
                // An existing sprite that is dead while the data reports life is queued again at
                // the back, so the role is tried again on a later call.
                if (foundSprite.IsDeath && otherRoleItem.RoleData.NewLifeV > 0) {
                    mOtherRoleLoadingList.Add(otherRoleItem);
                }
            } else {
                OtherRoleSprite newSprite = CreateOtherRoleSprite(otherRoleItem.RoleData,
                    otherRoleItem.X, otherRoleItem.Y, otherRoleItem.Direction);
                if (newSprite != null) {
                    // A freshly built sprite with no life has its data refilled to NewMaxLifeV, so
                    // the role shows as alive.
                    if (newSprite.VLife <= 0) {
                        otherRoleItem.RoleData.NewLifeV = otherRoleItem.RoleData.NewMaxLifeV;
                    }
                }

                if (newSprite != null && otherRoleItem.NotifySever) {
                    // The server is told the sprite is ready only when the entry asked for it.
                    GameInstance.Game.SpriteLoadAlready(newSprite.RoleID);
                }

                SceneUIClasses sceneUIClass = Global.GetMapSceneUIClass();
                // In these battle scenes the gather icon is shown only when the role data's
                // KingOfBattleCaijiIconState equals SHOW_ICON.
                if (sceneUIClass == SceneUIClasses.ZhanMengZhanChang ||
                    sceneUIClass == SceneUIClasses.HuanYingSiYuan || 
                    Global.IsShenYuanZhengBaScene(sceneUIClass)) {
                    if (newSprite != null) {
                        newSprite.HasCaiJiWuZiIcon = otherRoleItem.RoleData.KingOfBattleCaijiIconState == (int)KingOfBattleCaijiIconStates.SHOW_ICON;
                    }
                }
            }
        }

        /// <summary>
        /// Builds another player's sprite, hooks its coordinate and death events, registers it with
        /// ObjectsManager, and shows it only within the visible-player limit.
        /// </summary>
        private OtherRoleSprite CreateOtherRoleSprite(RoleData roleData, double x,
            double y, double direction) {
            OtherRoleSprite otherRole = new OtherRoleSprite(roleData, false);
            otherRole.CoordinateChanged += UpdateRoleEvent;
            otherRole.SpriteDead += new EventHandler(this.OnOtherRoleDeadDead);

            // The object name is "Role_" followed by the role ID, so role 42 becomes "Role_42".
            otherRole.Name = "Role_" + roleData.RoleID;
            otherRole.VSName = roleData.RoleName;
            otherRole.CurrentMagic = -1;
            otherRole.Coordinate = new Point((int)x, (int)y);
            // The starting grid cell comes from the role data's PosX and PosY, not from x and y.
            // With PosX 1000 and GridSizeX 50 the cell X is 20.
            otherRole.OldGridX = roleData.PosX / CurrentMapData.GridSizeX;
            otherRole.OldGridY = roleData.PosY / CurrentMapData.GridSizeX;
            otherRole.Direction = (int)direction;
            otherRole.Action = GActions.Stand;
            otherRole.Start();

            UpdateNameColor(otherRole, roleData);

            ObjectsManager.Add(otherRole);

            // A sprite is shown only while other roles are visible, the shown count is under
            // MaxVisiblePlayer and the user setting doesn't hide other roles. Otherwise it is
            // registered hidden and not counted.
            if (this.IsOtherRoleVisible && GScene.VisibleOtherRoleCount < LGQualityManager.MaxVisiblePlayer && 
                !Global.Data.SysSetting.HideOtherRoles) {
                otherRole.ShowObject();
                GScene.VisibleOtherRoleCount++;
            }

            // When the new sprite is the selected target, the lock decoration is reapplied and
            // LeftButtonClickOnSprite is raised with ShowDlg false.
            if (otherRole.RoleID == mSelectedSpriteID) {
                this.SetLockTargetDeco(SelectedSprite, true);
                if (this.LeftButtonClickOnSprite != null)//回到列表时同步信息，例如状态
                {
                    SpriteNotifyEventArgs arg = new SpriteNotifyEventArgs();
                    arg.RoleID = otherRole.RoleID;
                    arg.SpriteType = otherRole.SpriteType;
                    arg.ShowDlg = false;
                    arg.ExtensionID = otherRole.ExtensionID;
                    this.LeftButtonClickOnSprite(this, arg);
                }
            }
           
            return otherRole;
        }

        /// <summary>
        /// Adds the stored decorations to an other-role sprite and puts it in the death action when
        /// its life is 0 or less. Roles missing from OtherRoles get nothing.
        /// </summary>
        public void InitOtherRolesDec(GSprite sprite) {
            RoleData roleData = null;
            if (Global.Data.OtherRoles.TryGetValue(sprite.RoleID, out roleData)) {
                this.AddMingZhongDec(sprite, roleData);

                if (roleData.NewLifeV <= 0) {
                    sprite.Action = GActions.Death;
                }

                this.AddHuangHouDec(sprite, roleData);
                this.AddFSHuDunDec(sprite, roleData);

                this.AddMaBiStatus(sprite, roleData);
            }
        }

        /// <summary>
        /// Runs on each coordinate change of a hooked sprite and keeps its place in the map grid up
        /// to date. Movement inside the same cell does nothing.
        /// </summary>
        private void UpdateRoleEvent(GSprite sprite) {
            if (!EnableChangMap)
                return;

            Point grid = CurrentMapData.CentiMeter2Grid(sprite.Coordinate);
            if (grid.X != sprite.OldGridX || grid.Y != sprite.OldGridY) {
                // The grid entry is moved from the old cell to the new one before OldGridX and
                // OldGridY are updated, since the move needs the old cell.
                Global.CurrentMapData._MapGrid.MoveObjectEx(sprite.OldGridX, sprite.OldGridY, grid.X, grid.Y, sprite);
                sprite.OldGridX = grid.X;
                sprite.OldGridY = grid.Y;

                bool isSafe = InSafeRegion(sprite);
                // Weapon placement changes only when the sprite crosses the safe-region border,
                // not on every cell change.
                if (isSafe != sprite.IsInSafeRegion) {
                    sprite.IsInSafeRegion = isSafe;
                    sprite.ChangeWeaponsPosition(!isSafe);
                }
            }
        }
    }
}
