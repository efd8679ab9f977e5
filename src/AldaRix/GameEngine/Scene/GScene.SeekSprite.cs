/*
 * Scene-side sprite handling for GScene. It covers visibility switches for the leader, other roles
 * and monsters, target selection around the leader, timed buff decorations, and registration of
 * sprites and statues with ObjectsManager. Each visibility setter first compares against its
 * stored flag, then walks the sprite enumerator and sets HUD flags on the manager singletons.
 * _SeekSpriteToLock filters every object in ObjectsManager and returns either the nearest
 * interactable sprite or a hostile one picked by type priority. LoadStatueRole builds a
 * StatueSprite and attaches UpdateStatueRoleEvent, which keeps the map grid and safe-region state
 * in step with the statue's position while EnableChangMap is true.
 */
using AldaRix.Drawing;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Utilities;
using AldaRix.GameEngine.Data;
using Server.Data;
using Server.Tools;
using System;
using AldaRix.GameEngine.Logic;
using UnityEngine;

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        /// <summary>
        /// Gate read by UpdateStatueRoleEvent: while false, statue coordinate changes leave the map
        /// grid and safe-region state untouched.
        /// </summary>
        public bool EnableChangMap
        {
            get { return mEnableChangMap; }
            set { mEnableChangMap = value; }
        }

        private int MapCode { get; set; }

        private int MapPicCode { get; set; }

        /// <summary>
        /// The setter is empty, so assignments are discarded; the getter returns the _SectionCenter
        /// field.
        /// </summary>
        public Point SectionCenter
        {
            get { return _SectionCenter; }
            set
            {
            }
        }

        public LeaderSprite Leader
        {
            get { return mLeader; }
            set { mLeader = value; }
        }

        public bool IsLeaderVisible
        {
            get { return mIsLeaderVisible; }
            set
            {
                // Assigning the current value returns early, so repeated sets do not call
                // ShowObject or HideObject again.
                if (value == mIsLeaderVisible)
                {
                    return;
                }

                mIsLeaderVisible = value;

                // The flag is stored even when there is no leader; nothing in this setter
                // reapplies it to a leader assigned later.
                if(Leader == null)
                {
                    return;
                }

                if (mIsLeaderVisible)
                {
                    Leader.ShowObject();
                }
                else
                {
                    Leader.HideObject();
                }
            }
        }

        public bool IsOtherRoleVisible
        {
            get { return mIsOtherRoleVisible; }
            set
            {

                if (value == mIsOtherRoleVisible)
                {
                    return;
                }

                mIsOtherRoleVisible = value;
                DictionaryView<int, GSprite>.Enumerator tmpEnumerator;
                OtherRoleSprite tmpOtherRole;

                // Only hiding walks the sprites. Setting true shows no role here and only turns
                // the HUD flags below back on.
                if (!mIsOtherRoleVisible)
                {
                    tmpEnumerator = ObjectsManager.GetSpriteEnumerator();
                    while (tmpEnumerator.MoveNext())
                    {
                        tmpOtherRole = tmpEnumerator.Current.Value as OtherRoleSprite;

                        if (tmpOtherRole == null)
                        {
                            continue;
                        }

                        // VisibleOtherRoleCount drops once per role that was visible, so roles
                        // already hidden are not subtracted again. The fake shadow is disabled for
                        // every other role either way.
                        if (tmpOtherRole.Visible)
                        {
                            tmpOtherRole.HideObject();
                            VisibleOtherRoleCount--;
                        }

                        tmpOtherRole.SetFakeShadowEnable(false);
                    }
                }

                RoleInfoManager.Instance.EnableOtherRoleHUD = mIsOtherRoleVisible;
                MonsterInfoManager.Instance.EnableOtherPetHUD = mIsOtherRoleVisible;
            }
        }

        public bool IsMonsterVisible
        {
            get { return mIsMonsterVisible; }
            set
            {
                if (value == mIsMonsterVisible)
                {
                    return;
                }

                mIsMonsterVisible = value;
                DictionaryView<int, GSprite>.Enumerator tmpEnumerator = ObjectsManager.GetSpriteEnumerator();
                GSprite tmpSprite;
                // Unlike IsOtherRoleVisible, both directions walk the sprites. Every NPC and
                // Monster sprite is shown or hidden, and all other sprite types are left alone.
                while (tmpEnumerator.MoveNext())
                {
                    tmpSprite = tmpEnumerator.Current.Value;

                    if ((tmpSprite.SpriteType != GSpriteTypes.NPC) &&
                        (tmpSprite.SpriteType != GSpriteTypes.Monster))
                    {
                        continue;
                    }

                    if (mIsMonsterVisible)
                    {
                        tmpSprite.ShowObject();
                    }
                    else
                    {
                        tmpSprite.HideObject();
                    }
                }

                MonsterInfoManager.Instance.EnableMonsterHUD = mIsMonsterVisible;

                // The NPC HUD flag is set only when an NPCInfoManager instance exists.
                if (NPCInfoManager.Instance != null)
                    NPCInfoManager.Instance.EnableNPCHUD = mIsMonsterVisible;
            }
        }

        /// <summary>
        /// 锁定最近的NPC
        /// </summary>
        private GSprite _SeekSpriteToLock(bool isNPC, int radius, double angleLimit = 0.0, bool IsIgnorCallMonster = false)
        {
            // No target is sought while the player's NewLifeV is zero or below; the method returns
            // null straight away.
            if (Global.Data.roleData.NewLifeV <= 0)
            {
                return null;
            }
            // MinDis1 tracks the nearest NPC-side candidate and MinDis2 the distance of the
            // current hostile pick. Both start at int.MaxValue, so the first in-range candidate
            // always wins its comparison.
            int MinDis1 = int.MaxValue;
            GSprite closestNPC = null;
            GSprite closestOpp = null;
            int MinDis2 = int.MaxValue;

            double startAngle = 0.0;
            double endAngle = 360.0;

            // The 0 and 360 defaults are replaced by the out values. The sector comes from the
            // leader's facing and angleLimit, and InCircleByAngle below tests against it.
            MovingUtils.GetAngleRangeByDirection(Leader.Direction, angleLimit, out startAngle, out endAngle);

            var enumerator = ObjectsManager.GetEnumerator();

            while (enumerator.MoveNext())
            {
                if(enumerator.Current.Value is GSprite)
                {
                    GSprite sprite = enumerator.Current.Value as GSprite;
                    
                    // Monsters of type CaiJi or CaiJiByTime are never candidates in either search.
                    if(sprite.SpriteType == GSpriteTypes.Monster && (sprite.MonsterType == MonsterTypes.CaiJi || sprite.MonsterType == MonsterTypes.CaiJiByTime))
                    {
                        continue;
                    }
                    else if(sprite.SpriteType == GSpriteTypes.Monster)
                    {
                        MonsterData monsterData = null;

                        // A monster counts only if its RoleID is in SystemMonsters. It is still
                        // skipped when its MonsterVO reports CanBeAttack false, when MasterRoleID
                        // is nonzero, or when IsIgnorCallMonster is set and its ExtensionID is
                        // 111.
                        if(Global.Data.SystemMonsters.TryGetValue(sprite.RoleID, out monsterData))
                        {
                            MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(sprite.ExtensionID);

                            if (monsterVO != null && !monsterVO.CanBeAttack())
                            {
                                continue;
                            }

                            if(monsterData.MasterRoleID != 0 || (IsIgnorCallMonster && sprite.ExtensionID == 111)) // 召唤怪
                            {
                                continue;
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                    
                    // After the type filters, a sprite must also be visible, have a type other
                    // than NONE, and lie inside the sector of the given radius around the leader.
                    if(!sprite.Visible)
                    {
                        continue;
                    }

                    if (sprite.SpriteType == GSpriteTypes.NONE)
                    {
                        continue;
                    }

                    if (!MovingUtils.InCircleByAngle(sprite.Coordinate, Leader.Coordinate, radius, startAngle, endAngle))
                    {
                        continue;
                    }

                    // NPC search: NPC sprites, Statue sprites, and FakeRole sprites of type Normal
                    // or DiaoXiang2 compete on one shared distance. Distances are truncated to
                    // int, and the strict less-than keeps the first-enumerated sprite on a tie.
                    if(isNPC)
                    {
                        if (sprite.SpriteType == GSpriteTypes.NPC)
                        {
                            int Dis1 = (int)MovingUtils.GetTwoPointDistance(Leader.Coordinate, sprite.Coordinate);
                            if (Dis1 < MinDis1)
                            {
                                MinDis1 = Dis1;
                                closestNPC = sprite;
                            }
                        }
                        else if(sprite.SpriteType == GSpriteTypes.FakeRole)
                        {
                            if (sprite.FakeRoleType == FakeRoleTypes.Normal || sprite.FakeRoleType == FakeRoleTypes.DiaoXiang2)
                            {
                                int Dis1 = (int)MovingUtils.GetTwoPointDistance(Leader.Coordinate, sprite.Coordinate);
                                if (Dis1 < MinDis1)
                                {
                                    MinDis1 = Dis1;
                                    closestNPC = sprite;
                                }
                            }
                        }
                        else if (sprite.SpriteType == GSpriteTypes.Statue)
                        {
                            int Dis1 = (int)MovingUtils.GetTwoPointDistance(Leader.Coordinate, sprite.Coordinate);
                            if (Dis1 < MinDis1)
                            {
                                MinDis1 = Dis1;
                                closestNPC = sprite;
                            }
                        }
                    }
                    else
                    {
                        // Hostile search keeps one pick ranked by tier: Other beats BOSS, BOSS
                        // beats a Rarity monster, and a Rarity monster beats everything else. A
                        // higher tier replaces the pick whatever its distance and resets MinDis2
                        // to its own; within a tier only a nearer sprite wins. Example, radius
                        // 400: a plain monster at 100 is picked, a BOSS at 300 replaces it, then a
                        // plain monster at 50 is ignored because the pick is a BOSS.
                        if (Global.IsOpposition(Leader, sprite, false, CurrentMapData.PKMode))
                        {
                            int Dis2 = (int)MovingUtils.GetTwoPointDistance(Leader.Coordinate, sprite.Coordinate);

                            // The first hostile within radius becomes the pick; MinDis2 is still
                            // int.MaxValue here, so that comparison always passes.
                            if (closestOpp == null && Dis2 <= radius && Dis2 < MinDis2)
                            {
                                MinDis2 = Dis2;
                                closestOpp = sprite;
                            }
                            else if (sprite.SpriteType == GSpriteTypes.Other)
                            {
                                if (closestOpp.SpriteType != GSpriteTypes.Other)
                                {
                                    if (Dis2 <= radius)
                                    {
                                        MinDis2 = Dis2;
                                        closestOpp = sprite;
                                    }
                                }
                                else
                                {
                                    if (Dis2 <= radius && Dis2 < MinDis2)
                                    {
                                        MinDis2 = Dis2;
                                        closestOpp = sprite;
                                    }
                                }
                            }
                            else if (sprite.SpriteType == GSpriteTypes.BOSS)
                            {
                                if (closestOpp.SpriteType != GSpriteTypes.Other)
                                {
                                    if (closestOpp.SpriteType != GSpriteTypes.BOSS)
                                    {
                                        if (Dis2 <= radius)
                                        {
                                            MinDis2 = Dis2;
                                            closestOpp = sprite;
                                        }
                                    }
                                    else
                                    {
                                        if (Dis2 <= radius && Dis2 < MinDis2)
                                        {
                                            MinDis2 = Dis2;
                                            closestOpp = sprite;
                                        }
                                    }
                                }
                            }
                            else if (sprite.SpriteType == GSpriteTypes.Monster && sprite.MonsterType == MonsterTypes.Rarity)
                            {
                                // A Rarity monster displaces any pick that is neither Other nor
                                // BOSS; against another Rarity pick it must be nearer.
                                if (closestOpp.SpriteType != GSpriteTypes.Other && closestOpp.SpriteType != GSpriteTypes.BOSS)
                                {
                                    if (closestOpp.MonsterType != MonsterTypes.Rarity)
                                    {
                                        if (Dis2 <= radius)
                                        {
                                            MinDis2 = Dis2;
                                            closestOpp = sprite;
                                        }
                                    }
                                    else
                                    {
                                        if (Dis2 <= radius && Dis2 < MinDis2)
                                        {
                                            MinDis2 = Dis2;
                                            closestOpp = sprite;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Any other hostile may replace only a pick of none of the three
                                // priority kinds, and only when it is nearer and within radius.
                                if (closestOpp.SpriteType != GSpriteTypes.Other &&
                                    closestOpp.SpriteType != GSpriteTypes.BOSS &&
                                    closestOpp.MonsterType != MonsterTypes.Rarity &&
                                    Dis2 <= radius && Dis2 < MinDis2)
                                {
                                    MinDis2 = Dis2;
                                    closestOpp = sprite;
                                }
                            }
                        }
                    }
                }
            }

            // Only the result of the requested search is returned; it is null when no sprite
            // qualified.
            return isNPC ? closestNPC : closestOpp;
        }

        /// <summary>
        /// 添加限时的Buff装饰特效
        /// </summary>
        private void AddPoolingDeco(GSprite sprite, int buffCode, long startTicks, int slotSeconds = 0)
        {
            // The slot length is converted with seconds times 1000 before comparing against
            // GetCorrectLocalTime. Example: with startTicks 10000 and slotSeconds 5, the
            // decoration is added only while the local time is below 15000. With the default
            // slotSeconds of 0, it is added only before startTicks.
            if (Global.GetCorrectLocalTime() >= startTicks + slotSeconds * 1000)
            {
                return;
            }

            // Clears any decoration already attached under this buff code's key before a new one
            // is loaded.
            sprite.RemoveChild(buffCode.ToString());

            DecorationVO decorationVO = ConfigVO<DecorationVO>.Instance.GetData(buffCode);
            if (decorationVO != null && !string.IsNullOrEmpty(decorationVO.ResName))
            {
                FxResLoaderData fxData = new FxResLoaderData();
                fxData.assetName = decorationVO.ResName;
                fxData.soundName = decorationVO.Sound;
                // The config's Limit flag applies to every sprite except the leader.
                fxData.isLimited = decorationVO.Limit && sprite.SpriteType != GSpriteTypes.Leader;

                // Only HangPos 1 is handled, by parenting the effect to the sprite's 3D object.
                // Any other value logs an error and leaves parent unset.
                if (decorationVO.HangPos == 1)
                {
                    fxData.parent = sprite.The3DGameObject.transform;
                }
                else
                {
                    UnityEngine.Debug.LogError("Unhandled situation : buff deco doesn't hang on a sprite");
                }

                // Attachment happens in the load callback, and only when both the loaded object
                // and the captured sprite are non-null.
                new FxResLoader(fxData, delegate(FxResLoaderData loadedData, GameObject fxObject)
                {
                    if (fxObject != null && sprite != null)
                    {
                        sprite.AddChild(buffCode.ToString(), fxObject);

                        FxPlayController fxController = fxObject.GetComponent<FxPlayController>();
                        fxController.SetDuration(slotSeconds);
                        // When the effect ends, it removes itself from the sprite under the same
                        // buff code key.
                        fxController.onEnd = (s, endObject) =>
                        {
                            sprite.RemoveChild(buffCode.ToString());
                        };
                        fxController.SetDuration(slotSeconds);
                    }
                });
            }
        }

        private void LoadSprite(GSprite sprite, int roleID, int roleSex, string name, string faction, string otherName, string sname, int occupation, int extensionID, uint factionColor, uint otherNameColor, uint snameColor, double life, int pkMode, int pkValue, double currentMagic, int equipmentBody, int equipmentWeapon, Point coordinate, int direction, double lifeTotalWidth, double moveSpeed, int factionID, bool addToCanvas, int zoneId = -1)
        {
            // Copies name, IDs, sname, extension ID, magic (truncated to int), coordinate,
            // direction and move speed onto the sprite. It then registers the sprite with
            // ObjectsManager and sets its action to Stand.
            sprite.Name = name;
            sprite.RoleID = roleID;
            sprite.VSName = sname;
            sprite.ExtensionID = extensionID;
            sprite.CurrentMagic = (int)currentMagic;
            sprite.Coordinate = coordinate;
            sprite.Direction = direction;
            sprite.SpriteMoveSpeed = moveSpeed;
            ObjectsManager.Add(sprite);
            sprite.Action = GActions.Stand;
        }

        /// <summary>
        ///  添加雕像玩家
        /// </summary>
        public GSprite LoadStatueRole(StatueRoleData statueRoleData, bool addToCanvas)
        {
            // The mini role data is converted only to read RoleName, which becomes VSName.
            // Position and direction are truncated to int.
            RoleData roleData = Global.ClientDataToRoleDataMini(statueRoleData.MyRoleDataMini);

            double posX = statueRoleData.MyRoleDataMini.PosX;
            double posY = statueRoleData.MyRoleDataMini.PosY;
            double direction = statueRoleData.MyRoleDataMini.RoleDirection;

            // The display name is the localized STR_DIAOXIANG84 format with StatueID substituted
            // in.
            string statueName = StringUtil.substitute(Localization.Get("STR_DIAOXIANG84"), statueRoleData.StatueID);

            StatueSprite statueSprite = new StatueSprite(statueRoleData);
            // The handler is attached before Coordinate is assigned and Start is called, so any
            // CoordinateChanged raised from then on reaches UpdateStatueRoleEvent.
            statueSprite.CoordinateChanged += new CoordinateEventHandler(this.UpdateStatueRoleEvent);
            statueSprite.StatueType = (StatueRoleTypes)statueRoleData.StatueType;
            statueSprite.Name = statueName;
            statueSprite.VSName = roleData.RoleName;
            statueSprite.ExtensionID = statueRoleData.ToExtensionID;
            statueSprite.Coordinate = new Point((int)posX, (int)posY);
            statueSprite.Direction = (int)direction;
            statueSprite.Start();
            ObjectsManager.Add(statueSprite);
            return statueSprite;
        }

        ///<summary>
        /// 初始化雕像特效
        /// </summary>
        public void InitStatueRoleDec(GSprite spriteFakeRole)
        {
            
        }

        /// <summary>
        /// 监听雕像玩家的坐标
        /// </summary>
        private void UpdateStatueRoleEvent(GSprite sprite)
        {
            // While EnableChangMap is false, grid upkeep is skipped and OldGridX/OldGridY keep
            // their last values.
            if (!this.EnableChangMap)
            {
                return;
            }

            // The coordinate is mapped to a grid cell, so a move that stays inside the same cell
            // changes nothing below.
            Point point = this.CurrentMapData.CentiMeter2Grid(sprite.Coordinate);
            
            if (point.X != sprite.OldGridX || point.Y != sprite.OldGridY)
            {
                // The grid move uses the old cell, so it must run before OldGridX and OldGridY are
                // overwritten.
                Global.CurrentMapData._MapGrid.MoveObjectEx(sprite.OldGridX, sprite.OldGridY, point.X, point.Y, sprite);
                sprite.OldGridX = point.X;
                sprite.OldGridY = point.Y;
                bool iInSafeRegion = this.InSafeRegion(sprite);

                // The weapon position changes only when the safe-region state flips; true is
                // passed when the statue has left the safe region.
                if (iInSafeRegion != sprite.IsInSafeRegion)
                {
                    sprite.IsInSafeRegion = iInSafeRegion;
                    sprite.ChangeWeaponsPosition(!iInSafeRegion);
                }
            }
        }
    }
}
