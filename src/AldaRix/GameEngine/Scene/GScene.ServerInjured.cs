/*
 * Applies server-pushed combat and presence updates to the client scene: damage, skill casts,
 * revives, life and mana resets, entities leaving, and equipment changes. Each handler first
 * returns when EnableChangMap is false, then catches any exception and passes it to
 * MUDebug.LogException, so a failure in one update does not escape to the caller. All of them
 * write into the shared Global.Data stores (the local roleData plus the OtherRoles,
 * SystemMonsters, BiaoChes, JunQis, FakeRoles and StatueRoles dictionaries) and find on-screen
 * sprites through ObjectsManager.FindSprite. ServerInjured updates the stored life first and then
 * drives visuals such as flashes, knockback, life bars and death handling. ServerRoleLeave undoes
 * what loading added, removing the id from the pending loading lists, the sprite registries and
 * the matching dictionary.
 */
using AldaRix.Drawing;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        /// <summary>
        /// 同步协议人物受伤
        /// </summary>
        /// <param name="sprites"></param>
        public void ServerInjured(int attackerRoleID, int injuredRoleID, int burst, long injure, double injuredRoleLife, int attackerLevel, int toHitGridX, int toHitGridY, int injureElement)
        {
            // The whole update sits inside try/catch, so an exception partway through leaves any
            // life values already written in place and skips the remaining visuals.
            try
            {
                if (!EnableChangMap)
                {
                    return;
                }

                // The thunder hit effect is keyed to this value: only an attackerRoleID equal to
                // -1024 shows it, in both the local and the non-local branch.
                int roleid = -1024;
                // Both sprites are looked up once, up front. Either can be null when the entity is
                // not currently on screen, so every later use is null-guarded.
                GSprite InjuredSprite = ObjectsManager.FindSprite(injuredRoleID);
                GSprite AttackerSprite = ObjectsManager.FindSprite(attackerRoleID);
                // Only -1024 or a positive attacker id is recorded as the local role's last
                // attacker. Zero and other negative ids skip this bookkeeping but still reach the
                // life update below.
                if (attackerRoleID == -1024 || 0 < attackerRoleID)
                {
                    if (injuredRoleID == Global.Data.roleData.RoleID)
                    {
                        Global.Data.nAttackRoleID = attackerRoleID;
                        if (AttackerSprite != null)
                        {
                            Global.Data.strAttackName = AttackerSprite.VSName;
                        }

                        // Called after nAttackRoleID and strAttackName are set, so the refresh
                        // sees the new attacker. If the attacker sprite is missing, the previous
                        // name stays in strAttackName.
                        RelifeLogic.RefreshRelife();
                    }
                }

                // Local-player branch. Everything from here until the else block is about the
                // leader's own life and reactions.
                if (injuredRoleID == Global.Data.roleData.RoleID)
                {
                    // The old life is read before the overwrite at the next assignment, so the log
                    // receives the real before/after pair. For example, 500 becoming 320 logs
                    // (500, 320).
                    long oldLife = Global.Data.roleData.NewLifeV;
                    // The server sends life as a double. The cast to long truncates toward zero,
                    // so 12.9 is stored as 12.
                    long curLife = (long)injuredRoleLife;
                    GameSecRoundEndFlowLogHpMp.SafeLogRoleHP(oldLife, curLife);

                    Global.Data.roleData.NewLifeV = (long)injuredRoleLife;
                    if (attackerRoleID == roleid)
                    {
                        ShowThunderInjuredEffect(InjuredSprite);

                        if (InjuredSprite != null && InjuredSprite.BodyObject != null)
                        {
                            InjuredSprite.InvokeBodyFlash();
                        }
                    }

                    // Raw hit details (burst, injure amount, attacker, element) are forwarded for
                    // the leader's own hit reaction after life has already been updated.
                    OnLeaderInjured(burst, injure, attackerRoleID, injureElement);

                    // Tests the value just stored, so a hit that brings life to exactly 0 counts
                    // as death.
                    if (Global.Data.roleData.NewLifeV <= 0)
                    {
                        SceneUIClasses mapClass = Global.GetMapSceneUIClass();
                        // In the two arena map classes, local death plays slow motion with the
                        // JJCSMT factor and the FuSlow CG event. An arena death of another player
                        // uses ShengSlow instead.
                        if (mapClass == SceneUIClasses.JingJiChang || mapClass == SceneUIClasses.KuaFuJingJiChang)
                        {
                            var factor = ConfigSystemParam.GetSystemParamFloatByName("JJCSMT");

                            SlowMotionEffect.StartEffect(factor);
                            Super.CgCtrl.TriggleCgEvent(ConfigSystemParam.GetSystemParamIntNumByName("FuSlow"));
                        }

                        // The killer is named in the hint text only when it is another player's
                        // sprite. Deaths to monsters show no such text.
                        if (AttackerSprite != null && AttackerSprite.SpriteType == GSpriteTypes.Other)
                        {
                            Super.HintMainText(string.Format(Localization.Get("STR_WANJIAJIDAOLIAOWO2269"), AttackerSprite.ShowName), 0);
                        }
                    }

                    if (Leader != null)
                    {
                        // A hit for zero or less (for example one fully absorbed) updates life but
                        // does not play the injured animation.
                        if (injure > 0)
                        {
                            Leader.Action = GActions.Injured;
                        }
                        // Knockback requires both grid coordinates to be positive, so (0, y) or
                        // (x, 0) never moves the leader.
                        if (toHitGridX > 0 && toHitGridY > 0)
                        {
                            HitFlySprite(Leader, new Point(toHitGridX, toHitGridY));
                        }
                        // This uses the server's raw life value rather than NewLifeV. The kill
                        // event for the leader carries ExtensionID 0, unlike the non-local branch,
                        // which passes the sprite's ExtensionID.
                        if (injuredRoleLife <= 0 && this.KillSpriteNotify != null && InjuredSprite != null)
                        {
                            this.KillSpriteNotify(this, new SpriteNotifyEventArgs { RoleID = InjuredSprite.RoleID, SpriteType = InjuredSprite.SpriteType, ShowDlg = false, ExtensionID = 0 });
                        }
                    }
                    // A monster that hits the leader is refreshed via CheckAttackAction and
                    // remembered in AttackingMeMonsterID, which is overwritten by each new monster
                    // hit.
                    if (AttackerSprite != null && AttackerSprite.SpriteType == GSpriteTypes.Monster)
                    {
                        AttackerSprite.CheckAttackAction();
                        AttackingMeMonsterID = AttackerSprite.RoleID;
                    }
                    if(AttackerSprite != null)
                    {
                        // Any visible attacker is recorded as a rival, whether player or monster,
                        // using the raw id rather than the sprite.
                        Global.Data.GameScene.RecordLeaderRival(attackerRoleID);
                    }

                    if (AttackerSprite != null)
                    {
                        AttackerSprite.ShowLifeBar();
                        AttackerSprite.ShowHolyShieldBar();
                    }

                    // Runs for every local hit, including deaths, after all state changes above,
                    // so the displayed life matches NewLifeV.
                    RoleInfoManager.Instance.UpdateRoleLife(Leader, true);
                }
                else
                {
                    // Non-local branch. The id is looked up in each store in turn (OtherRoles,
                    // SystemMonsters, BiaoChes, JunQis, FakeRoles, StatueRoles) and only the first
                    // match is updated. An id in none of them changes no data, but the sprite
                    // visuals below still run.
                    MonsterData m = null;
                    RoleData otherRole = null;
                    BiaoCheData b = null;
                    JunQiData j = null;
                    FakeRoleData f = null;
                    if (Global.Data.OtherRoles.TryGetValue(injuredRoleID, out otherRole))
                    {
                        // Another player's life is stored, but that player's sprite only reacts
                        // here for the thunder case. Bars, knockback and death are handled in the
                        // shared sprite block further down.
                        otherRole.NewLifeV = (long)injuredRoleLife;
                        if (InjuredSprite != null)
                        {
                            if (attackerRoleID == roleid)
                            {
                                ShowThunderInjuredEffect(InjuredSprite);

                                if (attackerRoleID != Global.Data.roleData.RoleID)
                                {
                                    InjuredSprite.InvokeBodyFlash();
                                }
                            }
                        }
                    }
                    else if (Global.Data.SystemMonsters.TryGetValue(injuredRoleID, out m))
                    {
                        // The monster's previous LifeV is logged against the new value before the
                        // overwrite, the same ordering the local branch uses for HP.
                        GameSecRoundEndFlowLogHpMp.SafeLogEnemyDamage(m.LifeV, injuredRoleLife, m);

                        m.LifeV = injuredRoleLife;
                        //添加强制切换到攻击boss的怪物
                        if (AttackerSprite != null && AttackerSprite.SpriteType == GSpriteTypes.Monster && InjuredSprite != null)
                        {
                            // The retarget only happens when the attacking monster's MasterRoleID
                            // is the local role. It is done by replaying a left-click on the
                            // injured sprite with a null sender and only RoleID and SpriteType
                            // set.
                            MonsterSprite iMonster = AttackerSprite as MonsterSprite;
                            if (iMonster != null && iMonster.MData.MasterRoleID == Global.Data.RoleID)
                            {
                                SpriteNotifyEventArgs eventArgs = new SpriteNotifyEventArgs();
                                eventArgs.RoleID = injuredRoleID;
                                eventArgs.SpriteType = InjuredSprite.SpriteType;
                                PlayZone.GetInstance().LeftButtonClickOnSprite(null, eventArgs);
                            }
                        }
                        // Life-change hooks run only when the injured sprite really is a
                        // MonsterSprite. The as-cast yields null for any other sprite class.
                        if (InjuredSprite != null && InjuredSprite.SpriteType == GSpriteTypes.Monster)
                        {
                            var injureMonster = InjuredSprite as MonsterSprite;
                            if (injureMonster != null)
                            {
                                injureMonster.OnMonsterLifeChange();
                            }

                            // Hits from anyone but the leader set the injured action here. The
                            // body flash is added only when the attacker is a monster whose
                            // MasterRoleID is the leader.
                            if (attackerRoleID != Leader.RoleID)
                            {
                                InjuredSprite.Action = GActions.Injured;
                                MonsterData attackerData = null;
                                if (Global.Data.SystemMonsters.TryGetValue(attackerRoleID, out attackerData) && attackerData.MasterRoleID == Leader.RoleID)
                                {
                                    InjuredSprite.InvokeBodyFlash();
                                }
                            }
                        }
                    }
                    else if (Global.Data.BiaoChes.TryGetValue(injuredRoleID, out b))
                    {
                        // Escort-cart life is held as an int, so the double from the server is
                        // truncated: 99.7 is stored as 99.
                        b.CurrentLifeV = (int)injuredRoleLife;
                    }
                    else if (Global.Data.JunQis.TryGetValue(injuredRoleID, out j))
                    {
                        j.NewCurrentLifeV = (long)injuredRoleLife;
                    }
                    else if (Global.Data.FakeRoles.TryGetValue(injuredRoleID, out f))
                    {
                        f.MyRoleDataMini.NewLifeV = (long)injuredRoleLife;
                    }
                    else if (Global.Data.StatueRoles.TryGetValue(injuredRoleID, out var s))
                    {
                        s.MyRoleDataMini.NewLifeV = (long)injuredRoleLife;
                    }

                    // Shared sprite handling for every non-local entity that is on screen,
                    // whichever store (if any) matched above.
                    if (InjuredSprite != null)
                    {
                        // Monster attackers get CheckAttackAction here too, but without the
                        // AttackingMeMonsterID tracking that is done for hits on the leader.
                        if (AttackerSprite != null && AttackerSprite.SpriteType == GSpriteTypes.Monster)
                        {
                            AttackerSprite.CheckAttackAction();
                        }
                        if (injuredRoleLife > 0)
                        {
                            // Pickup-rights toast logic. It applies only while the target
                            // survives, the local role is the attacker, and the target is a
                            // monster sprite.
                            if (attackerRoleID == Global.Data.RoleID && InjuredSprite.SpriteType == GSpriteTypes.Monster)
                            {
                                if (InjuredSprite.MonsterType == MonsterTypes.Boss)
                                {
                                    MonsterSprite monsterSp = InjuredSprite as MonsterSprite;
                                    // Only bosses whose config Belong is 4 are checked. The
                                    // condition below reads m, the SystemMonsters entry found
                                    // above.
                                    if (monsterSp != null && monsterSp.monsterVo.Belong == 4)
                                    {
                                        // 攻击boss伤害可领取 要判断当前队伍队长是否是自己 防止第二阶段怪物攻击他人
                                        if (m.Attacker_RoleID == Global.Data.RoleID 
                                            || ((m.BelongTeamId == Global.Data.roleData.TeamID) && (m.BelongTeamId != 0)))
                                        {
                                            //没有对应的吐司提示
                                        }
                                        else
                                        {
                                            // Throttles the toast. It shows when no toast has been
                                            // shown yet (0) or PickUpDeltaTime seconds have
                                            // passed. For example, with a delta of 5 and the last
                                            // toast at 100s, a hit at 103s is silent and a hit at
                                            // 105s shows again.
                                            if (toastStartTime == 0 || Time.realtimeSinceStartup - toastStartTime >= PickUpDeltaTime)
                                            {
                                                // On map 69 the text is suppressed, but the timer
                                                // below is still reset, so throttling continues
                                                // there.
                                                if (Global.Data.roleData.MapCode != 69)
                                                {
                                                    Super.HintMainText(Localization.Get("STR_DANGQIANDIAOLUOBUSHU2270"), 0);
                                                }
                                                toastStartTime = Time.realtimeSinceStartup;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Hitting any non-boss monster clears the timer, so the next
                                    // qualifying boss hit toasts immediately.
                                    toastStartTime = 0;
                                }
                            }

                            // Bars are shown only while life is above 0. At 0 or below, only the
                            // life bar is hidden and the holy shield bar is left as it is.
                            InjuredSprite.ShowLifeBar();
                            InjuredSprite.ShowHolyShieldBar();
                        }
                        else
                        {
                            InjuredSprite.HideLifeBar();
                        }
                        // Same knockback rule as for the leader: both target grid coordinates must
                        // be positive.
                        if (toHitGridX > 0 && toHitGridY > 0)
                        {
                            HitFlySprite(InjuredSprite, new Point(toHitGridX, toHitGridY));
                        }
                        // Death handling. The kill event carries the sprite's ExtensionID, then
                        // the sprite flashes and drops its own lock target.
                        if (injuredRoleLife <= 0 && this.KillSpriteNotify != null)
                        {
                            this.KillSpriteNotify(this, new SpriteNotifyEventArgs { RoleID = InjuredSprite.RoleID, SpriteType = InjuredSprite.SpriteType, ShowDlg = false, ExtensionID = InjuredSprite.ExtensionID });
                            InjuredSprite.InvokeBodyFlash();
                            InjuredSprite.LockedSpriteID = 0;

                            StoryBoard boardSprite = StoryBoard.FindStoryBoard(InjuredSprite.RoleID);
                            // A story board marked NoAction is kept. Any other story board for the
                            // dead sprite is removed so it no longer drives the sprite.
                            if (boardSprite != null && boardSprite.NoAction == false)
                            {
                                StoryBoard.RemoveStoryBoard(InjuredSprite.RoleID);
                            }
                            if (InjuredSprite.SpriteType == GSpriteTypes.Monster)
                            {
                                // Monster config is looked up by ExtensionID and then read for
                                // HitSound, DieAnimation and DieSlowAction. A missing entry would
                                // throw and end up in the catch below.
                                MonsterVO monsterVo = ConfigVO<MonsterVO>.Instance.GetData(InjuredSprite.ExtensionID);
                                LeaderDecoManager.Inst.OnMonsterDead(InjuredSprite.ExtensionID);
                                
                                RalroTia.RalroTiaManager.Instance.PlaySound(monsterVo.HitSound, 1f, 0f, false);

                                SceneUIClasses mapClass = Global.GetMapSceneUIClass();
                                // The level-progress tracker is told about the kill only on a
                                // known map class and only while it reports itself open.
                                if (mapClass != SceneUIClasses.UNKNOWN)
                                {
                                    LevelPTLogic levelPT = LevelPTLogic.Instance;
                                    if (levelPT != null && levelPT.isOpen())
                                    {
                                        levelPT.OnMonsterDead(InjuredSprite.ExtensionID);
                                    }
                                }

                                // The six boss-like types close any open boss speech. They play
                                // the BossDeadCg CG only when their config DieAnimation is 1.
                                if (InjuredSprite.MonsterType == MonsterTypes.Boss || InjuredSprite.MonsterType == MonsterTypes.Rarity
                                    || InjuredSprite.MonsterType == MonsterTypes.BingBoss || InjuredSprite.MonsterType == MonsterTypes.HuoBoss
                                    || InjuredSprite.MonsterType == MonsterTypes.TieXueBingBoss || InjuredSprite.MonsterType == MonsterTypes.TieXueHuoBossBoss)
                                {
                                    BossSayUILogic.ClossBossSay(InjuredSprite.RoleID);
                                    if (monsterVo.DieAnimation == 1)
                                    {
                                        Super.CgCtrl.TriggleCgEvent(ConfigSystemParam.GetSystemParamIntNumByName("BossDeadCg"));
                                    }
                                }

                                // A wider set than above, adding Task and Noraml monsters, can
                                // trigger death slow motion, gated by DieSlowAction being 1.
                                if (InjuredSprite.MonsterType == MonsterTypes.Boss || InjuredSprite.MonsterType == MonsterTypes.Rarity
                                    || InjuredSprite.MonsterType == MonsterTypes.Task || InjuredSprite.MonsterType == MonsterTypes.Noraml
                                    || InjuredSprite.MonsterType == MonsterTypes.BingBoss || InjuredSprite.MonsterType == MonsterTypes.HuoBoss
                                    || InjuredSprite.MonsterType == MonsterTypes.TieXueBingBoss || InjuredSprite.MonsterType == MonsterTypes.TieXueHuoBossBoss)
                                {
                                    if (monsterVo.DieSlowAction == 1)
                                    {
                                        SlowMotionEffect.StartEffect(ConfigSystemParam.GetSystemParamFloatByName("SlowMotionTime"));
                                    }
                                }

                                // Buff visuals are stripped only for dead monsters. Dead players'
                                // sprites keep theirs here.
                                NewBuffManager.RemoveAllBuffEffect(InjuredSprite);
                            }
                            else if (InjuredSprite.SpriteType == GSpriteTypes.Other)
                            {
                                // A player killed in one of the two arena map classes gets arena
                                // slow motion with the ShengSlow CG. The local player's own arena
                                // death uses FuSlow in the branch above.
                                SceneUIClasses mapClass = Global.GetMapSceneUIClass();
                                if (mapClass == SceneUIClasses.JingJiChang || mapClass == SceneUIClasses.KuaFuJingJiChang)
                                {
                                    var factor = ConfigSystemParam.GetSystemParamFloatByName("JJCSMT");

                                    SlowMotionEffect.StartEffect(factor);
                                    Super.CgCtrl.TriggleCgEvent(ConfigSystemParam.GetSystemParamIntNumByName("ShengSlow"));
                                }
                            }

                            // Only an injure value of exactly 28 goes through ExternalDeath. Every
                            // other amount sets the plain Death action.
                            if (injure != 28L)
                            {
                                InjuredSprite.Action = GActions.Death;
                            }
                            else
                            {
                                //特殊处理，暴击死亡用死亡动画
                                InjuredSprite.ExternalDeath();
                            }

                            // The attacker's lock is cleared only if it pointed at the victim, so
                            // a lock on some other target survives.
                            if (AttackerSprite != null && AttackerSprite.LockedSpriteID == InjuredSprite.RoleID)
                            {
                                AttackerSprite.LockedSpriteID = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception aborts the rest of the update and is only logged, so no error
                // reaches the network layer.
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Plays the decoration with id 100008 on a sprite. It returns silently for a null sprite,
        /// missing config, or a HangPos other than 1, because only HangPos 1 assigns a parent
        /// transform.
        /// </summary>
        public void ShowThunderInjuredEffect(AldaRix.GameEngine.GameCore.GSprite sprite)
        {
            if (sprite == null)
            {
                return;
            }
            int decorationID = 100008;
            var decorationInfo = ConfigVO<DecorationVO>.Instance.GetData(decorationID);
            if (decorationInfo == null)
            {
                return;
            }

            // Removes any previous instance under the same key first, so rapid repeated hits
            // restart the effect instead of stacking copies.
            sprite.RemoveChild(decorationID.ToString());

            FxResLoaderData loadData = new FxResLoaderData();
            loadData.assetName = decorationInfo.ResName;
            loadData.soundName = decorationInfo.Sound;
            // The Limit flag from config applies to every sprite except the leader, whose effect
            // is never marked limited.
            loadData.isLimited = decorationInfo.Limit && sprite.SpriteType != GSpriteTypes.Leader;

            if (decorationInfo.HangPos == 1)
            {
                loadData.parent = sprite.The3DGameObject.transform;
            }

            if (null == loadData.parent)
            {
                return;
            }

            // 对象回收问题处理
            new FxResLoader(loadData, delegate (FxResLoaderData d, GameObject g) {
                // The Unity object truth test also rejects a GameObject destroyed before loading
                // finished. The sprite is captured by the closure and may have changed state by
                // the time this callback runs.
                if (g && sprite != null)
                {
                    sprite.AddChild(decorationID.ToString(), g);

                    // Auto-destroy and duration are set only when the object is active in the
                    // hierarchy. The end callback is registered either way, so the child key is
                    // removed whenever the effect ends.
                    if (g.activeInHierarchy)
                    {
                        g.GetComponent<FxPlayController>().autoDestory = true;
                        g.GetComponent<FxPlayController>().SetDuration(decorationInfo.Duration);
                    }
                    g.GetComponent<FxPlayController>().onEnd = delegate (object s, GameObject obj) {
                        sprite.RemoveChild(decorationID.ToString());
                    };
                }
            });
        }

        /// <summary>
        /// 同步协议通知对象使用技能
        /// </summary>
        /// <param name="sprites"></param>
        public void ServerMagicCode(int roleID, int mapCode,
            int magicCode, int targetX, int targetY, int targetID)
        {
            // Applies another entity's skill cast. It ignores casts for other maps, casts by the
            // local role, and casters whose sprite is missing or has life 0 or below.
            try
            {
                if (!EnableChangMap)
                {
                    return;
                }
                if (Global.Data != null && Global.Data.roleData.MapCode != mapCode)
                {
                    return;
                }
                if (Global.Data != null && roleID == Global.Data.RoleID)
                {
                    return;
                }
                var sprite = ObjectsManager.FindSprite(roleID);
                if (sprite == null || (sprite.VLife <= 0.0d))
                {
                    return;
                }
                // Monster casts can also retarget the monster. A targetID of 0 leaves the current
                // lock unchanged.
                if (sprite.SpriteType == GSpriteTypes.Monster)
                {
                    if (targetID != 0)
                    {
                        sprite.LockedSpriteID = targetID;
                    }
                    // Facing is updated only when the target point is not (0, 0). A cast with no
                    // target point keeps the current direction and rotation.
                    if (targetX != 0 || targetY != 0)
                    {
                        ChangeDirection(sprite, new Point(targetX, targetY));
                        sprite.Rotation = CalcRotation(sprite, new Point(targetX, targetY));
                    }
                    MagicInfoVO magicInfo = ConfigVO<MagicInfoVO>.Instance.GetData(magicCode);
                    // Classifies the cast for statistics. A CDTime of 2 or less, or a missing
                    // config entry, counts as a plain attack, so CDTime 2 counts as an attack and
                    // CDTime 3 counts as a skill.
                    bool speAttack = true;
                    if (magicInfo != null)
                    {
                        speAttack = magicInfo.CDTime <= 2 ? true : false;
                    }
                    // Normal and Null monster types feed the Monster counters. Every other monster
                    // type is counted in the Boss counters.
                    if (sprite.MonsterType == MonsterTypes.Noraml || sprite.MonsterType == MonsterTypes.Null)
                    {
                        if (speAttack)
                        {
                            SafeTool.AddEvent((byte)SafeTool.SafeEventTypeEnum.level, "int|MonsterAttackCount", 1);
                        }
                        else
                        {
                            SafeTool.AddEvent((byte)SafeTool.SafeEventTypeEnum.level, "int|MonsterSkillCount", 1);
                        }
                    }
                    else
                    {
                        if (speAttack)
                        {
                            SafeTool.AddEvent((byte)SafeTool.SafeEventTypeEnum.level, "int|BossAttackCount", 1);
                        }
                        else
                        {
                            SafeTool.AddEvent((byte)SafeTool.SafeEventTypeEnum.level, "int|BossUseSkillCount", 1);
                        }
                    }
                }
                else
                {
                    if (targetX != 0 || targetY != 0)
                    {
                        ChangeDirection(sprite, new Point(targetX, targetY));
                        sprite.Rotation = CalcRotation(sprite, new Point(targetX, targetY));
                    }

                    // Non-monster casters trigger the UI skill description only when the skill's
                    // config has Uifx set to 1.
                    if (Global.Data != null && Global.Data.GameScene != null)
                    {
                        MagicInfoVO magicInfo = ConfigVO<MagicInfoVO>.Instance.GetData(magicCode);
                        if (magicInfo != null && magicInfo.Uifx == 1)
                        {
                            Global.Data.GameScene.DoUifxDesc(sprite, magicCode, new Point(targetX, targetY));
                        }
                    }

                }
                // Reached by both branches: the target point and skill code are stored, then the
                // Magic action is set.
                sprite.EnemyTarget = new Point(targetX, targetY);
                sprite.CurrentMagic = magicCode;
                sprite.Action = GActions.Magic;
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// 同步协议角色复活
        /// </summary>
        /// <param name="sprites"></param>
        public void ServerRealive(int roleID, int x, int y, int direction)
        {
            // Handles a revive. For any id other than the local role, the old story board and
            // sprite are removed first, and the role is later re-queued for loading at the new
            // position.
            try
            {
                if (!EnableChangMap)
                {
                    return;
                }
                if (Global.Data != null && Global.Data.RoleID != roleID)
                {
                    StoryBoard.RemoveStoryBoard(roleID);
                    ObjectsManager.RemoveSprite(roleID);
                }
                if (Global.Data != null && Global.Data.roleData != null && roleID == Global.Data.roleData.RoleID)
                {
                    // The local revive refills only life to its maximum. Mana is not touched here.
                    Global.Data.roleData.NewLifeV = Global.Data.roleData.NewMaxLifeV;
                    if (Leader != null)
                    {
                        Leader.Direction = direction;
                        Leader.Coordinate = new Point(x, y);

                        // After the leader is moved, the mount is loaded or unloaded according to
                        // the stored IsRiding flag. Nothing is changed when mountsDataV2 is null.
                        if(Global.Data.roleData.mountsDataV2 != null)
                        {
                            if (Global.Data.roleData.mountsDataV2.IsRiding)
                            {
                                Leader.LoadMount();
                            }
                            else
                            {
                                Leader.UnLoadMount();
                            }
                        }
                    }
                }
                else
                {
                    RoleData otherRole = null;
                    // Only ids found in OtherRoles are re-queued. Any other non-local id, such as
                    // a monster, has its sprite removed above and is not re-added here.
                    if (Global.Data != null && Global.Data.OtherRoles.TryGetValue(roleID, out otherRole))
                    {
                        otherRole.NewLifeV = otherRole.NewMaxLifeV;
                        otherRole.MagicV = otherRole.MaxMagicV;
					              // The holy shield is refilled only for roles that have one,
					              // meaning HolyShieldID is above 0.
					              if(otherRole.HolyShieldID > 0)
                        {
                            otherRole.HolyShieldHP = otherRole.HolyShieldHPMax;
                        }
                        if (Global.IsShenYuanZhengBaScene(Global.GetMapSceneUIClass()))
                        {
                            otherRole.KingOfBattleCaijiIconState = 0;
                        }
                        // Re-adds the refilled role through the loading list with the revive
                        // coordinates and direction, which rebuilds the sprite removed at the
                        // start.
                        AddRoleToLoadingList(otherRole, x, y, direction, true);
                    }
                }
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// 同步协议角色复活
        /// </summary>
        /// <param name="sprites"></param>
        public void ServerRealife(int roleID, int x, int y, int direction,
            double lifeV, double magicV, int force)
        {
            // Sets life and mana to server values without touching sprites. Ids that are neither
            // the local role, another player, nor a system monster are ignored.
            try
            {
                if (!EnableChangMap)
                {
                    return;
                }
                if (roleID == Global.Data.RoleID)
                {
                    // Old HP and MP are captured before the overwrites below, so each log gets a
                    // true before/after pair. Both values are truncated toward zero by the casts.
                    long oldLife = Global.Data.roleData.NewLifeV;
                    long curLife = (long)lifeV;
                    GameSecRoundEndFlowLogHpMp.SafeLogRoleHP(oldLife, curLife);

                    int oldMp = Global.Data.roleData.MagicV;
                    int curMp = (int)magicV;
                    GameSecRoundEndFlowLogHpMp.SafeLogRoleMP(oldMp, curMp);

                    Global.Data.roleData.NewLifeV = (long)lifeV;
                    Global.Data.roleData.MagicV = (int)magicV;
                }
                else
                {
                    RoleData otherRole = null;
                    MonsterData m = null;
                    if (Global.Data.OtherRoles.TryGetValue(roleID, out otherRole))
                    {
                        otherRole.NewLifeV = (long)lifeV;
                        otherRole.MagicV = (int)magicV;
                    }
                    else if (Global.Data.SystemMonsters.TryGetValue(roleID, out m))
                    {
                        // The monster change is logged as enemy damage even when the new life is
                        // higher than the old one.
                        GameSecRoundEndFlowLogHpMp.SafeLogEnemyDamage(m.LifeV, lifeV, m);

                        m.LifeV = lifeV;
                        m.MagicV = magicV;
                    }
                }
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// 同步协议玩家离开
        /// </summary>
        /// <param name="sprites"></param>
        public void ServerRoleLeave(int roleID, int spriteType)
        {
            // Removes an entity that has left. The id is cleared from both loading lists before
            // the sprite lookup, so a still-queued entry is dropped even when no sprite exists
            // yet.
            try
            {
                if (!EnableChangMap)
                {
                    return;
                }
                RemoveMonsterInLoadingList(roleID);
                RemoveRoleInLoadingList(roleID);
                var sprite = ObjectsManager.FindSprite(roleID);
                if (sprite == null)
                {
                    return;
                }
                if (SpriteDeadNotify != null)
                {
                    // Listeners get the dead notification with ExtensionID -1 before any data is
                    // removed, so they can still look the entity up.
                    SpriteDeadNotify(this, new SpriteNotifyEventArgs { RoleID = sprite.RoleID, SpriteType = sprite.SpriteType, ShowDlg = false, ExtensionID = -1 });
                }
                // When the leaving sprite is the globally locked target, the lock decoration is
                // removed and the global lock reset. The leader's own lock is cleared only if it
                // matched the global one.
                if (sprite.RoleID == Global.LockedSpriteID)
                {
                    SetLockDeco(sprite, false);
                    if (Leader.LockedSpriteID == Global.LockedSpriteID)
                    {
                        Leader.LockedSpriteID = 0;
                    }
                    Global.LockedSpriteID = 0;
                }
                WorldNavigationUILogic.RemoveDynamicMonster(sprite.RoleID);

                AddSpriteDeadDeco(sprite);

                // Player sprites are removed through the scene and dropped from OtherRoles. All
                // other sprite kinds release their body object and are removed from their type's
                // dictionary.
                var otherSprite = sprite as OtherRoleSprite;
                if (otherSprite != null)
                {
                    Global.Data.GameScene.RemoveOtherRoleSprite(otherSprite);
                    Global.Data.OtherRoles.Remove(otherSprite.RoleID);
                }
                else
                {
                    SpriteBodyManager.RemoveObject(sprite, true);

                    if (sprite.SpriteType == GSpriteTypes.Monster)
                    {
                        if (Global.Data.SystemMonsters != null)
                        {
                            Global.Data.SystemMonsters.Remove(sprite.RoleID);
                            // After the removal, MonsterEndCount is set to the number of monsters
                            // still tracked, not incremented.
                            SafeTool.SetEvent((byte)SafeTool.SafeEventTypeEnum.level, "int|MonsterEndCount", Global.Data.SystemMonsters.Count);

                        }
                        if (sprite.MonsterType == MonsterTypes.Boss)
                        {
                            SafeTool.AddEvent((byte)SafeTool.SafeEventTypeEnum.level, "int|BossKillCount", 1);
                        }
                        else
                        {
                            SafeTool.AddEvent((byte)SafeTool.SafeEventTypeEnum.level, "int|MonsterCount1", 1);
                            if (CurrentMapData != null && CurrentMapData.fixedObstruction != null)
                            {
                                // Pixel coordinates are divided by 100 and compared with the last
                                // index of the obstruction grid. For example, X 5000 gives 50.0,
                                // which is at or past an upper bound of 49 (a 50-wide grid), so
                                // MonsterCount3 is incremented.
                                if (sprite.Coordinate.X / 100.0f >= CurrentMapData.fixedObstruction.GetUpperBound(0) || sprite.Coordinate.Y / 100.0f >= CurrentMapData.fixedObstruction.GetUpperBound(1))
                                {
                                    SafeTool.AddEvent((byte)SafeTool.SafeEventTypeEnum.level, "int|MonsterCount3", 1);
                                }
                            }
                        }
                    }
                    else if (sprite.SpriteType == GSpriteTypes.BiaoChe)
                    {
                        Global.Data.BiaoChes.Remove(sprite.RoleID);
                    }
                    else if (sprite.SpriteType == GSpriteTypes.JunQi)
                    {
                        Global.Data.JunQis.Remove(sprite.RoleID);
                    }
                    else if (sprite.SpriteType == GSpriteTypes.FakeRole)
                    {
                        Global.Data.FakeRoles.Remove(sprite.RoleID);
                    }
                    else if (sprite.SpriteType == GSpriteTypes.Statue)
                    {
                        Global.Data.StatueRoles.Remove(sprite.RoleID);
                    }
                }
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Applies an equipment change. A null payload refreshes the leader's own body instead,
        /// skipped while the leader is dead, and clears isPickingUp.
        /// </summary>
        public void ServerChangeCode(ChangeEquipData changeEquipData)
        {
            try
            {
                if (!EnableChangMap)
                {
                    return;
                }
                if (changeEquipData == null)
                {
                    if (Global.Data.roleData.NewLifeV <= 0)//死亡后变装无需change
                    {
                        return;
                    }

                    ChangeBodyCode(Leader);
                    Global.Data.isPickingUp = false;
                    return;
                }
                // Payloads for the local role are ignored here. Only other players listed in
                // OtherRoles are updated.
                if (changeEquipData.RoleID == Global.Data.roleData.RoleID)
                {
                    return;
                }
                var otherRole = null as RoleData;
                if (!Global.Data.OtherRoles.TryGetValue(changeEquipData.RoleID, out otherRole))
                {
                    return;
                }

                var equipData = GoodsManager.GetGoodsDataByDbID(changeEquipData.EquipGoodsData.Id, otherRole.GoodsDataList);
                // Keeps that player's goods list in sync. An unknown item is appended, creating
                // the list if needed. A known item with Using 0 is removed, and otherwise it is
                // replaced in place.
                if (equipData == null)
                {
                    if (otherRole.GoodsDataList == null)
                    {
                        otherRole.GoodsDataList = new List<GoodsData>();
                    }
                    otherRole.GoodsDataList.Add(changeEquipData.EquipGoodsData);
                }
                else
                {
                    if (changeEquipData.EquipGoodsData.Using == 0)
                    {
                        int equipIndex = otherRole.GoodsDataList.IndexOf(equipData);
                        otherRole.GoodsDataList.RemoveAt(equipIndex);
                    }
                    else
                    {
                        int equipIndex = otherRole.GoodsDataList.IndexOf(equipData);
                        otherRole.GoodsDataList[equipIndex] = changeEquipData.EquipGoodsData;
                    }

                }

                // From here equipData refers to the incoming item, so the body is rebuilt only
                // when the new item has a 3D resource name. A removed item that has one also
                // triggers the rebuild.
                equipData = changeEquipData.EquipGoodsData;

                var sprite = ObjectsManager.FindSprite(changeEquipData.RoleID);
                if (sprite != null)
                {
                    // Dead sprites are not re-skinned, although the goods list above has already
                    // been updated.
                    if (sprite.VLife <= 0.0d)
                    {
                        return;
                    }
                    if (equipData != null && !string.IsNullOrEmpty(GoodVOLogic.GetGoods3DResNameByID(equipData.GoodsID)))
                    {
                        ChangeBodyCode(sprite);
                    }
                }
                
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Rebuilds the body of the sprite with this id, only if one exists on screen and its life
        /// is above 0.
        /// </summary>
        public void ReloadSprite(int roleId)
        {
            var sprite = ObjectsManager.FindSprite(roleId);
            if (sprite != null && sprite.VLife > 0.0d)
            {
                ChangeBodyCode(sprite);
            }
        }

        /// <summary>
        /// Only roles present in OtherRoles are handled. The level is written under key 52 only
        /// when that key already exists, never added, and the body is then rebuilt for a living
        /// sprite.
        /// </summary>
        public void ReloadShieldSprite(int roleId, bool isEquip, int level)
        {
            RoleData role = null;
            if (!Global.Data.OtherRoles.ContainsKey(roleId))
            {
                return;
            }
            role = Global.Data.OtherRoles[roleId];
            if (role != null)
            {
                if (role.RoleCommonUseIntPamams != null && role.RoleCommonUseIntPamams.ContainsKey(52))
                {
                    role.RoleCommonUseIntPamams[52] = level;
                }
                var sprite = ObjectsManager.FindSprite(roleId);
                if (sprite != null && sprite.VLife > 0.0d)
                {
                    ChangeBodyCode(sprite);
                }
            }
        }
    }
}
