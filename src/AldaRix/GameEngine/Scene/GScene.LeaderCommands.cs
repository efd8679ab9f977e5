/*
 * Turns the leader's clicks, scripted NPC calls, automatic talk and skill use into scene actions.
 * Each path chooses and locks a target sprite, raises LeftButtonClickOnSprite, and then talks,
 * picks up a goods pack, casts, or runs the leader toward the target with
 * ProcessLeaderRunToTarget. The lock state lives in Global.LockedSpriteID and
 * Leader.LockedSpriteID and is shown with SetLockDeco, so paths that switch targets clear the old
 * decoration before setting the new one. Distance checks use MovingUtils.InCircle with per-branch
 * radii, and out of range Global.Data.TargetNpcID is recorded before the run starts.
 * ExternalSkillAttack gates a cast on config, cooldowns, weapon, buffs and magic, then picks a
 * target by the skill's TargetType; LeaderLockTarget does the same targeting without the gates and
 * without starting the cast.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.GoodsPack;
using AldaRix.GameEngine.Utilities;
using AldaRix.Drawing;
using AldaRix.GameFramework;
using AldaRix.GameEngine;

namespace AldaRix.GameEngine.Scene
{
    /// <summary>
    /// 场景类
    /// </summary>
    public partial class GScene
    {
        /// <summary>
        /// 处理鼠标点击事件
        /// </summary>
        public void HandleMouseDownPoint(Vector3 position, bool shiftPressed = false, bool ctrlPressed = false)
        {
            // Reset on every click before anything else runs, including clicks that hit nothing.
            Leader.IsMagicMove = false;
            int spriteID = 0;
            GSprite sprite = null;

            // The hit test runs first because the branches below read SelectedSprite and
            // SelectedGoodsPack, and a selected sprite takes precedence over a goods pack.
            HitIObject(position);

            if (SelectedSprite != null)
            {
                spriteID = SelectedSprite.RoleID;
                if (spriteID != 0)
                {
                    // The sprite is fetched again from ObjectsManager by RoleID; if none is found,
                    // only the lock and its decoration are updated and no event fires.
                    sprite = ObjectsManager.FindSprite(spriteID);

                    ProcessLockSprite(spriteID, shiftPressed);
                    SetLockTargetDeco(SelectedSprite, shiftPressed);
                    if (sprite != null)
                    {
                        bool isTalk = true;
                        //怪物暂时响应采集
                        if (sprite.SpriteType == GSpriteTypes.Monster)
                        {
                            //如果怪物是采集物
                            if (sprite.MonsterType == MonsterTypes.CaiJi || sprite.MonsterType == MonsterTypes.CaiJiByTime)
                            {
                                // Gather monsters respond only within 250 units: in range the
                                // click is forwarded without a dialog and the leader turns to face
                                // the target; out of range the leader runs there instead.
                                if (MovingUtils.InCircle(Leader.Coordinate, sprite.Coordinate, 250))
                                {
                                    if (LeftButtonClickOnSprite != null)
                                    {
                                        LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs { RoleID = sprite.RoleID, SpriteType = sprite.SpriteType, ShowDlg = false, ExtensionID = sprite.ExtensionID });
                                        ChangeDirection(Leader, new AldaRix.Drawing.Point(sprite.Coordinate.X, sprite.Coordinate.Y));
                                    }
                                }
                                else
                                {
                                    // The raw RoleID is stored here, whereas the NPC branches
                                    // below subtract the fixed offset first.
                                    Global.Data.TargetNpcID = sprite.RoleID;
                                    ProcessLeaderRunToTarget(sprite.Coordinate, 1, 4);
                                    isTalk = false;
                                }
                                isTalk = false;
                                // Cleared so the handled gather target is not kept as the
                                // selection; the local sprite is still a monster, so none of the
                                // NPC, FakeRole or Statue branches below match it.
                                SelectedSprite = null;
                            }
                        }
                        // Every other clicked sprite, NPCs included, first gets a notification
                        // with ShowDlg false; the type branches below may follow it with a second,
                        // dialog-opening event.
                        if (isTalk && LeftButtonClickOnSprite != null)
                            LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs { RoleID = sprite.RoleID, SpriteType = sprite.SpriteType, ShowDlg = false, ExtensionID = sprite.ExtensionID });

                        //如果是NPC
                        if (sprite.SpriteType == GSpriteTypes.NPC)
                        {
                            //如果是可采集的npc
                            if (UIGlobal.NpcWindowsIsOpen()) return;
                            // An open NPC window ends the handler before this point. Gather NPCs
                            // then behave like gather monsters (250 units, face the target, no
                            // dialog), while all other NPCs open a dialog when in range.
                            if (ConfigVO<NPCInfoVO>.Instance.GetData(sprite.ExtensionID).IsGatherNPC)
                            {
                                if (MovingUtils.InCircle(Leader.Coordinate, sprite.Coordinate, 250))
                                {
                                    if (LeftButtonClickOnSprite != null)
                                    {
                                        LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs { RoleID = sprite.RoleID, SpriteType = sprite.SpriteType, ShowDlg = false, ExtensionID = sprite.ExtensionID });
                                        ChangeDirection(Leader, new AldaRix.Drawing.Point(sprite.Coordinate.X, sprite.Coordinate.Y));
                                    }
                                }
                                else
                                {
                                    // Subtracting the offset undoes the one ExternalCallNpcDialog
                                    // adds to an extension ID when it looks the NPC up, so
                                    // TargetNpcID holds that extension-side ID.
                                    Global.Data.TargetNpcID = sprite.RoleID - 2130706432;
                                    ProcessLeaderRunToTarget(sprite.Coordinate, 1, 4);
                                    isTalk = false;
                                }
                                isTalk = false;
                            }
                            else
                            {
                                // The default talk range is 300. For extension IDs 291 and 292 it
                                // comes from the MoBaiR system parameter instead, falling back to
                                // 317 when that is zero or negative. Example: MoBaiR 400 gives
                                // 400, and MoBaiR 0 gives 317.
                                int talkRadius = 300;
                                if(sprite.ExtensionID == 291 || sprite.ExtensionID == 292)
                                {
                                    int r = ConfigSystemParam.GetSystemParamIntNumByName("MoBaiR");
                                    if(r > 0)
                                    {
                                        talkRadius = r;
                                    }
                                    else
                                    {
                                        talkRadius = 317;
                                    }
                                }
                                if (MovingUtils.InCircle(Leader.Coordinate, sprite.Coordinate, talkRadius))
                                {
                                    if (LeftButtonClickOnSprite != null)
                                        LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs { RoleID = sprite.RoleID, SpriteType = GSpriteTypes.NPC, ShowDlg = true, ExtensionID = sprite.ExtensionID });
                                }
                                else
                                {
                                    Global.Data.TargetNpcID = sprite.RoleID - 2130706432;
                                    // Out of range the leader runs toward the NPC with arguments
                                    // (2, 1), the same pair that every talk branch in this file
                                    // passes.
                                    ProcessLeaderRunToTarget(sprite.Coordinate, 2, 1);
                                }
                            }
                        }

                        else if (sprite.SpriteType == GSpriteTypes.FakeRole && (sprite.FakeRoleType == FakeRoleTypes.Story || sprite.FakeRoleType == FakeRoleTypes.DiaoXiang2))
                        {
                            if (UIGlobal.NpcWindowsIsOpen()) return;
                            // Story and DiaoXiang2 fake roles use 317 unless MoBaiR is positive,
                            // in which case MoBaiR applies whatever the extension ID is.
                            int talkDistance = 317;
                            int dist = ConfigSystemParam.GetSystemParamIntNumByName("MoBaiR");
                            if(dist > 0)
                            {
                                talkDistance = dist;
                            }
                            if(MovingUtils.InCircle(Leader.Coordinate, sprite.Coordinate, talkDistance))
                            {
                                if (LeftButtonClickOnSprite != null)
                                {
                                    if (sprite != null) sprite.PlayNpcTalkSound();// 播放npc对话音效
                                    // The event reports this fake role as an NPC whose RoleID is
                                    // ExtensionID plus the fixed offset, the same form
                                    // ExternalCallNpcDialog uses to look NPC sprites up.
                                    LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs { RoleID = sprite.ExtensionID + 2130706432, SpriteType = GSpriteTypes.NPC, ShowDlg = true, ExtensionID = sprite.ExtensionID });
                                }
                            }
                            else
                            {
                                // ExtensionID is stored as-is, matching the value the NPC branch
                                // derives by subtracting the offset from a RoleID.
                                Global.Data.TargetNpcID = sprite.ExtensionID;
                                ProcessLeaderRunToTarget(sprite.Coordinate, 2, 1);
                            }
                        }

                        else if (sprite.SpriteType == GSpriteTypes.Statue)
                        {
                            if (UIGlobal.NpcWindowsIsOpen()) return;
                            // Statues use a fixed 305-unit range and keep GSpriteTypes.Statue in
                            // the event, unlike AutoTalk, which reports them as NPCs.
                            if (MovingUtils.InCircle(Leader.Coordinate, sprite.Coordinate, 305))
                            {
                                if (LeftButtonClickOnSprite != null)
                                    LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs { RoleID = sprite.RoleID, SpriteType = GSpriteTypes.Statue, ShowDlg = true, ExtensionID = sprite.ExtensionID });
                            }
                            else
                            {
                                Global.Data.TargetNpcID = sprite.ExtensionID;
                                ProcessLeaderRunToTarget(sprite.Coordinate, 2, 1);
                            }
                        }
                    }
                }
            }
            //点击物品包
            else if (SelectedGoodsPack != null)
            {
                // A clicked goods pack does nothing unless GoodsPackNotify has a subscriber, even
                // though the pickup itself goes through GameInstance.Game.
                if (GoodsPackNotify != null)
                {
                    // Positions become grid cells by integer division. Example with GridSizeX 64:
                    // pack X 130 is cell 2 and leader X 100 is cell 1, so the leader runs to the
                    // pack; in the same cell the pickup is requested at once.
                    int packx = SelectedGoodsPack.Coordinate.X / CurrentMapData.GridSizeX;
                    int packy = SelectedGoodsPack.Coordinate.Y / CurrentMapData.GridSizeY;
                    int leaderx = Leader.Coordinate.X / CurrentMapData.GridSizeX;
                    int leadery = Leader.Coordinate.Y / CurrentMapData.GridSizeY;
                    //如果物品不在同一格子则先走到物品所在位置
                    if (packx != leaderx || packy != leadery)
                    {
                        ProcessLeaderRunToTarget(SelectedGoodsPack.Coordinate, 0, 3);
                    }
                    else
                        GameInstance.Game.SpriteNotifyGetGoodsPack();//不需点击就拾取
                }
            }
            else
            {
                //角色头像菜单取消
                if (PlayZone.GetInstance() != null)
                    PlayZone.GetInstance().HideAllFace();
                // Clicking empty ground hides the portrait menus and removes both lock decorations
                // from the last selected sprite; Global.LockedSpriteID itself is left unchanged.
                SetLockDeco(LastSelectedSprite, false);
                SetLockTargetDeco(LastSelectedSprite, false);
            }
        }

        //强制触发
        public void ExternalCallNpcDialog(int extensionID, int distance = 300)
        {
            // NPC sprites are looked up by extension ID plus the fixed offset, and the method does
            // nothing unless that sprite exists and is an NPC.
            GSprite findNpc = ObjectsManager.FindSprite(extensionID + 2130706432);
            if (findNpc == null) return;
            if (findNpc.SpriteType != GSpriteTypes.NPC) return;
            int spriteID = 0;
            GSprite sprite = findNpc;

            if (sprite != null)
            {
                spriteID = sprite.RoleID;
                if (spriteID != 0)
                {
                    bool isSetDeco = false;
                    if (sprite != null)
                    {
                        if (sprite.SpriteType != GSpriteTypes.Other)
                        {
                            // This lock update is shared with AutoTalk. With no lock, it takes
                            // this sprite. With another sprite locked, it clears that sprite's
                            // decoration (unless it is the leader) and switches. With this sprite
                            // already locked, it redecorates only if the leader has no lock of its
                            // own or is standing.
                            if (Global.LockedSpriteID == 0)
                            {
                                Global.LockedSpriteID = spriteID;
                                isSetDeco = true;
                            }
                            else if (spriteID != Global.LockedSpriteID)
                            {
                                if (Global.LockedSpriteID != 0 && Global.LockedSpriteID != Leader.RoleID)
                                {
                                    SetLockDeco(ObjectsManager.FindSprite(Global.LockedSpriteID), false);
                                }
                                Global.LockedSpriteID = spriteID;
                                isSetDeco = true;
                            }
                            else if (spriteID == Global.LockedSpriteID)
                            {
                                if (Leader.LockedSpriteID == 0)
                                {
                                    isSetDeco = true;
                                }
                                else if (Leader.Action == GActions.Stand)
                                {
                                    isSetDeco = true;
                                }
                            }
                        }
                        if (isSetDeco)
                        {
                            // Fetched again by Global.LockedSpriteID, which equals spriteID
                            // whenever isSetDeco is true; the leader never gets a lock decoration.
                            sprite = ObjectsManager.FindSprite(Global.LockedSpriteID);
                            if (sprite != null && sprite != Leader)
                            {
                                SetLockDeco(sprite, true);
                            }
                        }
                    }
                    if (sprite != null)
                    {
                        bool isTalk = true;
                        // As with a click, a notification without a dialog comes before the
                        // in-range dialog event.
                        if (isTalk && LeftButtonClickOnSprite != null)
                            LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs { RoleID = sprite.RoleID, SpriteType = sprite.SpriteType, ShowDlg = false, ExtensionID = sprite.ExtensionID });

                        //如果是NPC
                        if (sprite.SpriteType == GSpriteTypes.NPC)
                        {
                            // The range comes from the caller (default 300). Out of range,
                            // TargetNpcID becomes extensionID again and the leader runs over.
                            if (MovingUtils.InCircle(Leader.Coordinate, sprite.Coordinate, distance))
                            {
                                if (LeftButtonClickOnSprite != null)
                                    LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs { RoleID = sprite.RoleID, SpriteType = GSpriteTypes.NPC, ShowDlg = true, ExtensionID = sprite.ExtensionID });
                            }
                            else
                            {
                                Global.Data.TargetNpcID = sprite.RoleID - 2130706432;
                                ProcessLeaderRunToTarget(sprite.Coordinate, 2, 1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 自动触发NPC交谈
        /// </summary>
        /// <param name="isNPC">是否为Npc</param>
        /// <param name="radius">触发范围</param>
        public void AutoTalk(bool isNPC, int radius, double angleLimit = 0)
        {
            // Does nothing while Global.IsDongJieSprite reports true for the leader.
            if (Global.IsDongJieSprite(Leader)) return;
            GSprite sp = null;

            if (Global.LockedSpriteID != 0)
            {
                // The current lock is reused only if JugeSpriteInAngle keeps it for this radius
                // and it is an NPC or a Story or DiaoXiang2 fake role; any other type is dropped
                // so that a new candidate is searched.
                sp = ObjectsManager.FindSprite(Global.LockedSpriteID);
                sp = JugeSpriteInAngle(sp, radius);

                if (sp != null)
                {
                    if (sp.SpriteType == GSpriteTypes.FakeRole)
                    {
                        if (sp.FakeRoleType != FakeRoleTypes.Story && sp.FakeRoleType != FakeRoleTypes.DiaoXiang2)
                        {
                            sp = null;
                        }
                    }
                    else if (sp.SpriteType != GSpriteTypes.NPC)
                    {
                        sp = null;
                    }
                }
            }
            if (sp == null)
            {
                // SeekSpriteToLock picks a candidate within radius; if it finds none, AutoTalk
                // returns without touching the lock.
                sp = SeekSpriteToLock(isNPC, radius);
            }

            if (sp == null)
            {
                return;
            }

            int spriteID = 0;
            GSprite sprite = null;

            if (sp != null)
            {
                spriteID = sp.RoleID;
                if (spriteID != 0)
                {
                    // Fetched again by RoleID before the same lock update that
                    // ExternalCallNpcDialog performs.
                    sprite = ObjectsManager.FindSprite(spriteID);
                    bool isSetDeco = false;
                    if (sprite != null)
                    {
                        if (sprite.SpriteType != GSpriteTypes.Other)
                        {
                            if (Global.LockedSpriteID == 0)
                            {
                                Global.LockedSpriteID = spriteID;
                                isSetDeco = true;
                            }
                            else if (spriteID != Global.LockedSpriteID)
                            {
                                if (Global.LockedSpriteID != 0 && Global.LockedSpriteID != Leader.RoleID)
                                {
                                    SetLockDeco(ObjectsManager.FindSprite(Global.LockedSpriteID), false);
                                }
                                Global.LockedSpriteID = spriteID;
                                isSetDeco = true;
                            }
                            else if (spriteID == Global.LockedSpriteID)
                            {
                                if (Leader.LockedSpriteID == 0)
                                {
                                    isSetDeco = true;
                                }
                                else if (Leader.Action == GActions.Stand)
                                {
                                    isSetDeco = true;
                                }
                            }
                        }
                        if (isSetDeco)
                        {
                            sprite = ObjectsManager.FindSprite(Global.LockedSpriteID);
                            if (sprite != null && sprite != Leader)
                            {
                                SetLockDeco(sprite, true);
                            }
                        }
                    }
                    if (sprite != null)
                    {
                        bool isTalk = true;
                        if (isTalk && LeftButtonClickOnSprite != null)
                            LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs { RoleID = sprite.RoleID, SpriteType = sprite.SpriteType, ShowDlg = false, ExtensionID = sprite.ExtensionID });

                        //如果是NPC
                        if (sprite.SpriteType == GSpriteTypes.NPC)
                        {
                            // Unlike HandleMouseDownPoint, every talk range here is a fixed 300,
                            // whatever radius was used to find the sprite and whatever MoBaiR
                            // holds.
                            if (MovingUtils.InCircle(Leader.Coordinate, sprite.Coordinate, 300))
                            {
                                if (LeftButtonClickOnSprite != null)
                                    LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs { RoleID = sprite.RoleID, SpriteType = GSpriteTypes.NPC, ShowDlg = true, ExtensionID = sprite.ExtensionID });
                            }
                            else
                            {
                                Global.Data.TargetNpcID = sprite.RoleID - 2130706432;
                                ProcessLeaderRunToTarget(sprite.Coordinate, 2, 1);
                            }
                        }

                        else if (sprite.SpriteType == GSpriteTypes.FakeRole && (sprite.FakeRoleType == FakeRoleTypes.Story || sprite.FakeRoleType == FakeRoleTypes.DiaoXiang2))
                        {
                            if (MovingUtils.InCircle(Leader.Coordinate, sprite.Coordinate, 300))
                            {
                                if (LeftButtonClickOnSprite != null)
                                {
                                    if (sprite != null) sprite.PlayNpcTalkSound();// 播放npc对话音效
                                    LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs { RoleID = sprite.ExtensionID + 2130706432, SpriteType = GSpriteTypes.NPC, ShowDlg = true, ExtensionID = sprite.ExtensionID });
                                }
                            }
                            else
                            {
                                Global.Data.TargetNpcID = sprite.ExtensionID;
                                ProcessLeaderRunToTarget(sprite.Coordinate, 2, 1);
                            }
                        }

                        else if (sprite.SpriteType == GSpriteTypes.Statue)
                        {
                            // Statues are reported as NPCs with the offset RoleID and play the NPC
                            // talk sound, matching the fake-role branch above.
                            if (MovingUtils.InCircle(Leader.Coordinate, sprite.Coordinate, 300))
                            {
                                if (LeftButtonClickOnSprite != null)
                                {
                                    if (sprite != null) sprite.PlayNpcTalkSound();// 播放npc对话音效
                                    LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs { RoleID = sprite.ExtensionID + 2130706432, SpriteType = GSpriteTypes.NPC, ShowDlg = true, ExtensionID = sprite.ExtensionID });
                                }
                            }
                            else
                            {
                                Global.Data.TargetNpcID = sprite.ExtensionID;
                                ProcessLeaderRunToTarget(sprite.Coordinate, 2, 1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 是否输入公共CD
        /// </summary>
        /// <param name="skillID"></param>
        /// <returns></returns>
        private bool InputPublicCD(int skillID)
        {
            // publicSkillID, not the skillID argument, decides this check: for 100, 200, 300 or -1
            // no public cooldown applies.
            if (publicSkillID == 100 || publicSkillID == 200 || publicSkillID == 300 || publicSkillID == -1)
            {
                return false;
            }

            if (Leader != null)
            {
                // The first call only records the current time and reports no cooldown.
                // BeforeSkillTime is not reset here, so elapsed time keeps counting from the
                // stored value.
                if (BeforeSkillTime == 0)
                {
                    BeforeSkillTime = System.DateTime.Now.Ticks;
                }
                else
                {
                    float spaceTime = MagicInfoVO.GetSkillPubCDByID(publicSkillID);

                    // Ticks are 100 ns, so dividing by TicksPerMillisecond gives whole
                    // milliseconds. Example: 3,000,000 ticks elapsed is 300 ms, so with a public
                    // CD of 500 the method returns true and blocks the cast; at 600 ms it returns
                    // false.
                    if ((System.DateTime.Now.Ticks - BeforeSkillTime) / TimeSpan.TicksPerMillisecond > spaceTime)
                    {
                        return false;
                    }
                    return true;
                }
            }
            // Without a leader there is nothing to block.
            return false;
        }

        /// <summary>
        /// 攻击接口
        /// </summary>
        /// <param name="skillID">技能ID</param>
        public bool ExternalSkillAttack(int skillID, bool hint = false, bool isPetSkill = false)
        {
            // Returns false at the first failed gate and true once a cast or a move-to-cast has
            // started. The gates run in order: config entry, cooldown, public and combo cooldown,
            // weapon, buffs, magic. Only after all of them is a target chosen, so a rejected skill
            // never changes the lock.
            int spriteID = 0;
            GSprite sprite = null;
            GSprite lockSprite = null;

            //再检查一次有无该技能
            MagicInfoVO skillVO = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
            if (skillVO == null)
                return false;

            // A skill that is still cooling down is rejected unless its SkillType is 1.
            if (SkillManager.SkillCoolDown(skillID) && skillVO.SkillType != 1)// 法术效果 1物理攻击 4移动（不打断冲撞技能）
                return false;

            bool isPubCDComboGroup = true;
            // If the skill's ComboGroup points to another skill whose SkillType is 11, the
            // public-CD and recent-attack checks below are skipped.
            if (skillVO.ComboGroup != skillID)
            {
                MagicInfoVO skillVOGroup = ConfigVO<MagicInfoVO>.Instance.GetData(skillVO.ComboGroup);
                if (skillVOGroup != null && skillVOGroup.SkillType == 11)
                {
                    //不同组，有组CD
                    isPubCDComboGroup = false;
                }
            }

            if (isPubCDComboGroup == true)
            {
                if (InputPublicCD(skillID))
                    return false;

                // Also rejected when the leader is not attacking, GetElapsedLastAttackTicks is
                // under 150, and the current MagicID differs from this skill; repeating the same
                // skill is not held back by this check.
                if (Leader.Action != GActions.Attack && Leader.GetElapsedLastAttackTicks() < 150L && Leader.MagicID != skillID)
                {
                    return false;
                }
            }

            int useWeaponState = skillVO.UseType;
            // UseType 1 needs a weapon. With none, a localized message is shown when hint is set,
            // and the method fails.
            if (useWeaponState == 1)   //需要武器
            {
                if (Leader.WeaponState == WeaponStates.None)
                {
                    // 法术效果提示
                    if (hint)
                    {
                        AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WEIPEIDAIWUQIWU2258"), MainHintType.None, MainHintLogic.HintIconType.Goods);
                    }
                    return false;
                }
            }

            //新的buff不能释放技能 
            if (!NewBuffManager.CanUseSkill(skillVO.ID))
            {
                return false;
            }

            //魔法变量检查
            if (isPetSkill)
            {
                PetSkillNeedMagicVOk(skillID);
            }
            else
            {
                // Ordinary skills fail here when SkillNeedMagicVOk rejects them, with an optional
                // hint; pet skills go through PetSkillNeedMagicVOk instead.
                if (!SkillNeedMagicVOk(skillID))
                {
                    // 法术效果提示
                    if (hint)
                    {
                        AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANDEMOFAZHI2259"), MainHintType.None,  MainHintLogic.HintIconType.Goods, -1, 1);
                    }
                    return false;
                }
            }

            // spriteID holds the skill's TargetType until the switch, and later the locked RoleID.
            spriteID = skillVO.TargetType;//锁定目标类型

            // A selection whose 3D object is gone is dropped before targeting.
            if (SelectedSprite != null && SelectedSprite.The3DGameObject == null)
            {
                SelectedSprite = null;
            }

            //计算施法距离
            int attackGridNum = GetSkillAttackGridNum(skillID);//计算能否消耗MP，HP

            // The previous lock is captured before the switch so that later steps can tell whether
            // the target changed.
            lockSprite = ObjectsManager.FindSprite(Global.LockedSpriteID);

            // Types 1 and 2 cast without a target, type 3 needs a live opposing sprite, and type 4
            // reuses the current lock; any other value leaves sprite null and casts untargeted.
            switch (spriteID)
            {
                case 1:/*任意角色*/
                case 2:/*任意怪物*/
                    if (sprite != null)
                    {
                        SetLockDeco(SelectedSprite, false);
                    }
                    sprite = null;
                    break;


                case 3:/*敌人*/
                    //判断引导技
                    if (skillVO != null && skillVO.ParentMagicID == 0 && UICtrlBar.IsPress())
                    {
                        // For a skill with no parent, while UICtrlBar.IsPress() is true, a
                        // storyboard running on the leader cancels the cast.
                        if (AldaRix.GameEngine.Logic.StoryBoard.ContainStoryBoard(Leader.RoleID))
                            return false;
                    }

                    if (SelectedSprite != null)
                    {
                        // The selection is kept only if Global.IsOpposition accepts it under the
                        // map's PK mode and its VLife is positive; otherwise its decoration and
                        // the selection are cleared.
                        if (Global.IsOpposition(Leader, SelectedSprite, false, CurrentMapData.PKMode) && SelectedSprite.VLife > 0)
                            sprite = SelectedSprite;
                        else
                        {
                            SetLockDeco(SelectedSprite, false);
                            SelectedSprite = null;
                        }
                    }
                    if (SelectedSprite == null)
                    {
                        // With no valid selection, auto-fight keeps the leader's own lock, while
                        // manual play asks SeekSpriteToAutoLock for a target within attackGridNum.
                        if (Global.IsAutoFighting())
                            sprite = ObjectsManager.FindSprite(Leader.LockedSpriteID);
                        else
                            sprite = SeekSpriteToAutoLock(attackGridNum);
                    }
                    if (sprite == null)
                    {
                        // Finding no enemy also clears the old lock, its decoration and the
                        // portrait menus.
                        if (lockSprite != null)
                        {
                            SetLockDeco(lockSprite, false);
                            //角色头像菜单取消
                            if (PlayZone.GetInstance() != null)
                                PlayZone.GetInstance().HideAllFace();
                            Global.LockedSpriteID = 0;
                        }
                    }
                    break;
                case 4:/*自己*/
                    if (lockSprite != null)
                    {
                        sprite = lockSprite;
                    }

                    break;
            }

            // The click event fires only for a new target, meaning a sprite that is neither the
            // leader nor the one locked before.
            if (sprite != Leader && sprite != lockSprite && LeftButtonClickOnSprite != null && sprite != null)
            {
                LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs { RoleID = sprite.RoleID, SpriteType = sprite.SpriteType, ShowDlg = false, ExtensionID = sprite.ExtensionID });//攻击包也会发
            }

            //记录使用技能 增加公共CD
            if (skillVO != null && skillVO.SkillType == 11)
            {
                // SkillType 11 skills are recorded through SkillManager.OnUseSkillOK right away.
                SkillManager.OnUseSkillOK(skillID, false);
            }

            AutoSelectSkillID = skillID;
            if (sprite != null)
            {
                if (sprite != Leader)
                {
                    // ProcessLockSprite runs for any target other than the leader; after that,
                    // both the global lock and the leader's lock point at the target.
                    ProcessLockSprite(sprite.RoleID, true);
                }

                Global.LockedSpriteID = sprite.RoleID;
                spriteID = Global.LockedSpriteID;

                GSprite s = sprite;
                Leader.LockedSpriteID = spriteID;
                Leader.MagicID = skillID;
                Leader.EnemyTarget = s.Coordinate;
                
                // The leader is turned toward the target before the range check, so both branches
                // below start out facing it.
                Leader.Rotation = MathUtils.GetRotationByTwoPoint(Leader.Coordinate, s.Coordinate, Leader.Rotation);

                // In range, the leader switches straight to Magic. Otherwise MoveToCasting walks
                // toward EnemyTarget, and SkillAttackWaitingID keeps the skill pending.
                if (CanSpellCasting(attackGridNum))
                {
                    Leader.Action = GActions.Magic;
                }
                else
                {
                    MoveToCasting(Leader, Leader.EnemyTarget, attackGridNum);

                    SkillAttackWaitingID = skillID;
                }

            }
            else
            {
                // Untargeted casts aim at the point GetAttackPointByDir returns for the leader's
                // direction with argument 2. Outside auto-fight the leader's lock is cleared;
                // during auto-fight it is kept.
                if (!Global.IsAutoFighting())
                    Leader.LockedSpriteID = 0;

                Leader.MagicID = skillID;
                Leader.EnemyTarget = GetAttackPointByDir(Leader.Coordinate, 2, Leader.Direction);
                Leader.Action = GActions.Magic;
            }

            return true;
        }

        /// <summary>
        /// Runs ExternalSkillAttack's targeting without its gates and without changing
        /// Leader.Action, and returns the chosen sprite or null. The lock, MagicID, EnemyTarget and
        /// Rotation are still updated, so calling it has side effects on the leader.
        /// </summary>
        public GSprite LeaderLockTarget(int skillID)
        {
            GSprite sprite = null;

            MagicInfoVO skillVO = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
            if (skillVO == null)
                return null;

            if (SelectedSprite != null && SelectedSprite.The3DGameObject == null)
            {
                SelectedSprite = null;
            }

            int attackGridNum = GetSkillAttackGridNum(skillVO.ID);//计算能否消耗MP，HP

            GSprite lockSprite = ObjectsManager.FindSprite(Global.LockedSpriteID);

            switch (skillVO.TargetType)
            {
                case 1:/*任意角色*/
                case 2:/*任意怪物*/
                    if (sprite != null)
                    {
                        SetLockDeco(SelectedSprite, false);
                    }
                    sprite = null;
                    break;
                case 3:/*敌人*/
                    //判断引导技
                    if (skillVO != null && skillVO.ParentMagicID == 0 && UICtrlBar.IsPress())
                    {
                        if (AldaRix.GameEngine.Logic.StoryBoard.ContainStoryBoard(Leader.RoleID))
                            return null;
                    }
                    if (SelectedSprite != null)
                    {
                        if (Global.IsOpposition(Leader, SelectedSprite, false, CurrentMapData.PKMode) && SelectedSprite.VLife > 0)
                            sprite = SelectedSprite;
                        else
                        {
                            SetLockDeco(SelectedSprite, false);
                            SelectedSprite = null;
                        }
                    }
                    if (SelectedSprite == null)
                    {
                        if (Global.IsAutoFighting())
                            sprite = ObjectsManager.FindSprite(Leader.LockedSpriteID);
                        else
                            sprite = SeekSpriteToAutoLock(attackGridNum);
                    }

                    if (sprite == null)
                    {
                        if (lockSprite != null)
                        {
                            SetLockDeco(lockSprite, false);
                            //角色头像菜单取消
                            if (PlayZone.GetInstance() != null)
                                PlayZone.GetInstance().HideAllFace();
                            Global.LockedSpriteID = 0;
                        }
                    }
                    break;
                case 4:/*自己*/
                    if (lockSprite != null)
                    {
                        sprite = lockSprite;
                    }

                    break;
            }

            if (sprite != Leader && sprite != lockSprite && LeftButtonClickOnSprite != null && sprite != null)
            {
                LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs { RoleID = sprite.RoleID, SpriteType = sprite.SpriteType, ShowDlg = false, ExtensionID = sprite.ExtensionID });//攻击包也会发
            }

            if (sprite != null)
            {
                if (sprite != Leader)
                {
                    ProcessLockSprite(sprite.RoleID, true);
                }

                // Unlike ExternalSkillAttack, no range check, cast or cooldown bookkeeping follows
                // the lock.
                Global.LockedSpriteID = sprite.RoleID;

                Leader.LockedSpriteID = Global.LockedSpriteID;
                Leader.MagicID = skillVO.ID;
                Leader.EnemyTarget = sprite.Coordinate;
                Leader.Rotation = MathUtils.GetRotationByTwoPoint(Leader.Coordinate, sprite.Coordinate, Leader.Rotation);
            }
            else
            {
                if (!Global.IsAutoFighting())
                    Leader.LockedSpriteID = 0;

                Leader.MagicID = skillVO.ID;
                Leader.EnemyTarget = GetAttackPointByDir(Leader.Coordinate, 2, Leader.Direction);
            }
            return sprite;
        }

    }
}
