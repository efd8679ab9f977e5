/*
 * Manages how the scene treats other players' sprites: death cleanup, removal, and which of them
 * and their attachments are drawn under the quality limits. Each visibility updater reads the
 * shared sprite table from ObjectsManager and gives teammates from Global.Data.CurrentCopyTeamData
 * first claim on a slot. The wing and pet updaters stop once a static count on RoleSpriteBase is
 * back within its LGQualityManager cap; the other attachment updaters stop when the show call
 * reports completion. Picking stores the hit sprite by id. A selection moves into a short-lived
 * "last selected" slot on the next hit test. The lock decorations take their colour code from the
 * current map PK mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Server.Data;
using Server.Tools;

using AldaRix.GameEngine;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Scene;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.GoodsPack;
using AldaRix.GameFramework.Logic;
using AldaRix.Drawing;
using AldaRix.Common;

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        /// <summary>
        /// Runs when another player's sprite dies: tells listeners, drops any lock on it, clears
        /// its timed-effect fields and adds the death decoration. The sender is cast with "as", and
        /// osprite is read without a null check, so the handler must only be attached to
        /// OtherRoleSprite instances.
        /// </summary>
        private void OnOtherRoleDeadDead(object s, EventArgs e)
        {
            OtherRoleSprite osprite = s as OtherRoleSprite;

            if (SpriteDeadNotify != null)
            {
                // The event carries ShowDlg false and ExtensionID -1, so listeners can tell this
                // notice apart from one that has a dialog or extension payload.
                SpriteNotifyEventArgs eventArg = new SpriteNotifyEventArgs();
                eventArg.RoleID = osprite.RoleID;
                eventArg.SpriteType = osprite.SpriteType;
                eventArg.ShowDlg = false;
                eventArg.ExtensionID = -1;

                SpriteDeadNotify(this, eventArg);
            }

            // The leader's lock is compared with Global.LockedSpriteID before the global is
            // zeroed; reversing the two steps would leave the leader still locked on the dead
            // role.
            if (osprite.RoleID == Global.LockedSpriteID)
            {
                SetLockDeco(osprite, false);
                if (Leader.LockedSpriteID == Global.LockedSpriteID)
                    Leader.LockedSpriteID = 0;
                Global.LockedSpriteID = 0;
            }

            // Role data may already be gone for this id, so the lookup is guarded and the two
            // ZhongDu fields are zeroed only when an entry exists.
            if (Global.Data.OtherRoles.ContainsKey(osprite.RoleID))
            {
                RoleData role = Global.Data.OtherRoles[osprite.RoleID];
                role.ZhongDuStart = 0;
                role.ZhongDuSeconds = 0;
            }


            AddSpriteDeadDeco(osprite);
        }

        /// <summary>
        /// 移除其他角色
        /// </summary>
        /// <param name="otherRole"></param>
        public void RemoveOtherRoleSprite(OtherRoleSprite otherRole)
        {
            // Teardown order: the role's storyboard is dropped by role id, then the sprite leaves
            // the object table so later lookups no longer return it, and only then is the object
            // destroyed.
            StoryBoard.RemoveStoryBoard(otherRole.RoleID);
            ObjectsManager.RemoveSprite(otherRole.RoleID);
            otherRole.Destroy();
        }

        /// <summary>
        /// 更新其他玩家的显隐
        /// </summary>
        public void UpdateOtherRoleVisible()
        {
            //没准备好为场景的时候同时也没有主角的时候 不显示其他玩家
            if (!IsOtherRoleVisible) return;

            // The cap is the quality setting in the battle-type scenes listed below, whatever the
            // user setting. Elsewhere the user's hide-other-roles option forces it to 0, which
            // hides every other player, teammates included.
            int maxvisible = 0;

            switch (Global.GetMapSceneUIClass(-1))
            {
                case SceneUIClasses.JingJiChang:
                case SceneUIClasses.Challenge:
                case SceneUIClasses.YongZheShiLian:
                case SceneUIClasses.TieXueLuJing:
                case SceneUIClasses.DragonBattle:
                case SceneUIClasses.Challenge_KF:
                case SceneUIClasses.HuanYingSiYuan:
                case SceneUIClasses.KuaFuJingJiChang:
                case SceneUIClasses.Battle:
                    maxvisible = LGQualityManager.MaxVisiblePlayer;
                    break;
                default:
                    if (Global.Data.SysSetting.HideOtherRoles)
                    {
                        maxvisible = 0;
                    }
                    else
                    {
                        maxvisible = LGQualityManager.MaxVisiblePlayer;
                    }
                    break;
            }
            
            // A cap of 40 or more is raised to 1000, which in practice lifts the limit. For
            // example, a quality value of 45 lets every nearby player be shown.
            if (maxvisible >= 40)
            {
                maxvisible = 1000;
            }

            //先显示队员
            if (Global.Data.CurrentCopyTeamData != null && Global.Data.CurrentCopyTeamData.TeamRoles != null)
            {
                List<CopyTeamMemberData> allRoles = Global.Data.CurrentCopyTeamData.TeamRoles;
                for (int i = 0; i < allRoles.Count; i++)
                {
                    OtherRoleSprite sprite = ObjectsManager.FindSprite(allRoles[i].RoleID) as OtherRoleSprite;
                    if (sprite == null) continue;
                    bool shouldVisible = maxvisible != 0;
                    if (shouldVisible && !sprite.Visible)
                    {
                        sprite.ShowObject();
                        // VisibleOtherRoleCount is kept up to date incrementally rather than
                        // recounted. Each ShowObject/HideObject here is paired with a ++/-- so the
                        // counter matches the number of visible sprites.
                        VisibleOtherRoleCount++;
                    }
                    else if (!shouldVisible && sprite.Visible)
                    {
                        sprite.HideObject();
                        VisibleOtherRoleCount--;
                    }
                }
            }

            // The three bucket lists are shared fields. They are cleared before the pass and again
            // after it, so no stale sprite references stay in them between calls.
            CentShowList.Clear();
            OutShowList.Clear();
            AllOtherList.Clear();
            DictionaryView<int, GSprite>.Enumerator iterator = ObjectsManager.GetSpriteEnumerator();
            while (iterator.MoveNext())
            {
                OtherRoleSprite role = iterator.Current.Value as OtherRoleSprite;
                // Teammates were already settled above and are left out of the distance buckets so
                // they are never hidden by the cap logic below.
                if (role == null || RoleDataHelper.IsTeamate(role.RoleID)) continue;
                Point p = role.Coordinate;
                // Distance is the larger of the X and Y gaps to the leader (a square, not a
                // circle). A role 250 away in X and 400 in Y gets 400, so it lands in the middle
                // bucket.
                float dif = UnityEngine.Mathf.Max(UnityEngine.Mathf.Abs(p.X - Leader.Coordinate.X), UnityEngine.Mathf.Abs(role.Coordinate.Y - Leader.Coordinate.Y));
                // Under 301 goes to the near bucket, 301 to 700 to the middle bucket, and anything
                // farther to the far bucket.
                if (dif < 301)
                {
                    CentShowList.Add(role);
                }
                else if (dif < 701)
                {
                    OutShowList.Add(role);
                }
                else
                {
                    AllOtherList.Add(role);
                }
            }
            GSprite tempSprite = null;
            // Counts near-bucket sprites granted a slot in this pass, whether or not they were
            // already visible. It is separate from the running total so that nearby players are
            // preferred even when distant ones already fill the total.
            int centrueVisible = 0;
            //先显示靠近主角的玩家, 最近显示数量按照质量来显示
            for (int i = 0; i < CentShowList.Count; i++)
            { 
                tempSprite = CentShowList[i];
                //未显示玩家
                if (centrueVisible < maxvisible)
                {
                    if (!tempSprite.Visible)
                    {
                        tempSprite.ShowObject();
                        VisibleOtherRoleCount++;
                    }
                    centrueVisible++;
                }
                else if (VisibleOtherRoleCount > maxvisible && tempSprite.Visible)
                {
                    tempSprite.HideObject();
                    VisibleOtherRoleCount--;
                }
            }
            //显示在近处的玩家
            for (int i = 0; i < OutShowList.Count; i++)
            {
                tempSprite = OutShowList[i];
                // Middle and far sprites only fill whatever room the running total leaves. They
                // are hidden while the total is still above the cap, so the farthest visible ones
                // are trimmed first.
                if (VisibleOtherRoleCount < maxvisible && !tempSprite.Visible)
                {
                    tempSprite.ShowObject();
                    VisibleOtherRoleCount++;
                }
                else if (VisibleOtherRoleCount > maxvisible && tempSprite.Visible)
                {
                    tempSprite.HideObject();
                    VisibleOtherRoleCount--;
                }
            }
            //显示在远处的玩家
            for (int i = 0; i < AllOtherList.Count; i++)
            {
                tempSprite = AllOtherList[i];
                if (VisibleOtherRoleCount < maxvisible && !tempSprite.Visible)
                {
                    tempSprite.ShowObject();
                    VisibleOtherRoleCount++;
                }
                else if (VisibleOtherRoleCount > maxvisible && tempSprite.Visible)
                {
                    tempSprite.HideObject();
                    VisibleOtherRoleCount--;
                }
            }

            CentShowList.Clear();
            OutShowList.Clear();
            AllOtherList.Clear();
            
        }

        /// <summary>
        /// 更新其他玩家的翅膀显隐 当显示翅膀的数量超出上限后, 会将一些玩家的翅膀隐藏
        /// </summary>
        public void UpdateOtherRoleWings()
        {
            // Above the cap, wings are hidden from non-teammates in enumeration order until the
            // count is back within it. When the count equals the cap exactly, neither branch runs.
            if (RoleSpriteBase.WingsCount > LGQualityManager.MaxVisibleWings)
            {
                DictionaryView<int, GSprite>.Enumerator iterator = ObjectsManager.GetSpriteEnumerator();
                while (iterator.MoveNext())
                {
                    KeyValuePair<int, GSprite> pair = iterator.Current;
                    OtherRoleSprite role = pair.Value as OtherRoleSprite;
                    if (role == null || !role.WingIsVisable || RoleDataHelper.IsTeamate(role.RoleID)) continue;
                    role.HideWing();
                    // The exit test re-reads RoleSpriteBase.WingsCount after each HideWing, so it
                    // relies on that call lowering the static count. If the count does not move,
                    // the loop simply runs through every sprite.
                    if (RoleSpriteBase.WingsCount <= LGQualityManager.MaxVisibleWings) return;
                }
            }
            else if(RoleSpriteBase.WingsCount < LGQualityManager.MaxVisibleWings)
            {
                // Below the cap, teammates get wings first. The general loop after it does not
                // skip teammates, but any already shown are passed over by the WingIsVisable
                // check.
                if (Global.Data.CurrentCopyTeamData != null && Global.Data.CurrentCopyTeamData.TeamRoles != null)
                {
                    List<CopyTeamMemberData> allRoles = Global.Data.CurrentCopyTeamData.TeamRoles;
                    for (int i = 0; i < allRoles.Count; i++)
                    {
                        OtherRoleSprite sprite = ObjectsManager.FindSprite(allRoles[i].RoleID) as OtherRoleSprite;
                        if (sprite == null || sprite.WingIsVisable) continue;
                        sprite.ShowWing();
                        if (RoleSpriteBase.WingsCount >= LGQualityManager.MaxVisibleWings) return;
                    }
                }
                DictionaryView<int, GSprite>.Enumerator iterator = ObjectsManager.GetSpriteEnumerator();
                while (iterator.MoveNext())
                {
                    OtherRoleSprite role = iterator.Current.Value as OtherRoleSprite;
                    if (role == null || role.WingIsVisable) continue;
                    role.ShowWing();
                    if (RoleSpriteBase.WingsCount >= LGQualityManager.MaxVisibleWings) return;
                }
            }
        }

        /// <summary>
        /// 更新其他玩家的坐骑显隐 当显示坐骑的数量超出上限后, 会将一些玩家的坐骑隐藏
        /// </summary>
        public void UpdateOtherRolePets()
        {
            // Same scheme as the wings, driven by PetCount and MaxVisiblePet: hide from
            // non-teammates while over the cap, otherwise show teammates first and then others
            // until the cap is reached.
            if (RoleSpriteBase.PetCount > LGQualityManager.MaxVisiblePet)
            {
                DictionaryView<int, GSprite>.Enumerator iterator = ObjectsManager.GetSpriteEnumerator();
                while (iterator.MoveNext())
                {
                    KeyValuePair<int, GSprite> pair = iterator.Current;
                    OtherRoleSprite role = pair.Value as OtherRoleSprite;
                    if (role == null || !role.PetIsVisable || RoleDataHelper.IsTeamate(role.RoleID)) continue;
                    role.HidePet();
                    if (RoleSpriteBase.PetCount <= LGQualityManager.MaxVisiblePet) return;
                }
            }
            else if (RoleSpriteBase.PetCount < LGQualityManager.MaxVisiblePet)
            {
                if (Global.Data.CurrentCopyTeamData != null && Global.Data.CurrentCopyTeamData.TeamRoles != null)
                {
                    List<CopyTeamMemberData> allRoles = Global.Data.CurrentCopyTeamData.TeamRoles;
                    for (int i = 0; i < allRoles.Count; i++)
                    {
                        OtherRoleSprite sprite = ObjectsManager.FindSprite(allRoles[i].RoleID) as OtherRoleSprite;
                        if (sprite == null || sprite.PetIsVisable) continue;
                        sprite.ShowPet();
                        if (RoleSpriteBase.PetCount >= LGQualityManager.MaxVisiblePet) return;
                    }
                }
                DictionaryView<int, GSprite>.Enumerator iterator = ObjectsManager.GetSpriteEnumerator();
                while (iterator.MoveNext())
                {
                    OtherRoleSprite role = iterator.Current.Value as OtherRoleSprite;
                    // Unlike the wing pass, this show loop skips teammates outright, so a teammate
                    // whose pet the teammate loop did not reach stays hidden here too.
                    if (role == null || role.PetIsVisable || RoleDataHelper.IsTeamate(role.RoleID)) continue;
                    role.ShowPet();
                    if (RoleSpriteBase.PetCount >= LGQualityManager.MaxVisiblePet) return;
                }
            }
        }

        /// <summary>
        /// 更新其他玩家的魂器显隐 当显示魂器的数量超出上限后, 会将一些玩家的魂器隐藏
        /// </summary>
        public void UpdateOtherRoleHunQi()
        {
            // Nothing happens while the hun qi display switch is off, whatever the current count
            // is.
            if(RoleSpriteBase.isOpenHunQi)
            {
                if (RoleSpriteBase.HunQiCount > LGQualityManager.MaxVisibleHunQi)
                {
                    DictionaryView<int, GSprite>.Enumerator iterator = ObjectsManager.GetSpriteEnumerator();
                    while(iterator.MoveNext())
                    {
                        KeyValuePair<int, GSprite> pair = iterator.Current;
                        OtherRoleSprite role = pair.Value as OtherRoleSprite;
                        if (role == null || !role.HunQiIsVisable || RoleDataHelper.IsTeamate(role.RoleID)) continue;
                        role.HideHunQi();
                        if(RoleSpriteBase.HunQiCount <= LGQualityManager.MaxVisibleHunQi)
                        {
                            return;
                        }
                    }
                }
                else if (RoleSpriteBase.HunQiCount < LGQualityManager.MaxVisibleHunQi)
                {
                    if (Global.Data.CurrentCopyTeamData != null && Global.Data.CurrentCopyTeamData.TeamRoles != null)
                    {
                        List<CopyTeamMemberData> allRoles = Global.Data.CurrentCopyTeamData.TeamRoles;
                        for (int i = 0; i < allRoles.Count; i++)
                        {
                            OtherRoleSprite sprite = ObjectsManager.FindSprite(allRoles[i].RoleID) as OtherRoleSprite;
                            if (sprite == null) continue;
                            if (sprite.HunQiIsVisable == false)
                            {
                                // Show passes here stop on the boolean returned by ShowHunQi, not
                                // on a re-read of HunQiCount against the cap. When and why it
                                // returns true is up to that method.
                                bool isComplete = sprite.ShowHunQi();
                                if (isComplete) return;
                            }
                        }
                    }
                    DictionaryView<int, GSprite>.Enumerator iterator = ObjectsManager.GetSpriteEnumerator();
                    while(iterator.MoveNext())
                    {
                        OtherRoleSprite role = iterator.Current.Value as OtherRoleSprite;
                        if (role == null || role.HunQiIsVisable || RoleDataHelper.IsTeamate(role.RoleID)) continue;
                        if (role.HunQiIsVisable == false)
                        {
                            bool isComplete = role.ShowHunQi();
                            if (isComplete) return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 更新其他玩家的护盾显隐 当显示护盾的数量超出上限后, 会将一些玩家的护盾隐藏
        /// </summary>
        public void UpdateOtherRoleShield()
        {
            // Shield visibility follows the same pattern as hun qi: gated by isOpenShield, trimmed
            // from non-teammates while ShieldCount is over MaxVisibleShield, and otherwise filled
            // teammates first.
            if (RoleSpriteBase.isOpenShield)
            {
                if (RoleSpriteBase.ShieldCount > LGQualityManager.MaxVisibleShield)
                {
                    DictionaryView<int, GSprite>.Enumerator iterator = ObjectsManager.GetSpriteEnumerator();
                    while (iterator.MoveNext())
                    {
                        KeyValuePair<int, GSprite> pair = iterator.Current;
                        OtherRoleSprite role = pair.Value as OtherRoleSprite;
                        if (role == null || !role.ShieldIsVisable || RoleDataHelper.IsTeamate(role.RoleID)) continue;
                        role.HideShield();
                        if (RoleSpriteBase.ShieldCount <= LGQualityManager.MaxVisibleShield)
                        {
                            return;
                        }
                    }
                }
                else if (RoleSpriteBase.ShieldCount < LGQualityManager.MaxVisibleShield)
                {
                    if (Global.Data.CurrentCopyTeamData != null && Global.Data.CurrentCopyTeamData.TeamRoles != null)
                    {
                        List<CopyTeamMemberData> allRoles = Global.Data.CurrentCopyTeamData.TeamRoles;
                        for (int i = 0; i < allRoles.Count; i++)
                        {
                            OtherRoleSprite sprite = ObjectsManager.FindSprite(allRoles[i].RoleID) as OtherRoleSprite;
                            if (sprite == null) continue;
                            if (sprite.ShieldIsVisable == false)
                            {
                                // The teammate and general show loops both end the whole method as
                                // soon as ShowShield returns true. Later sprites in either loop
                                // are then left unchanged for this call.
                                bool isComplete = sprite.ShowShield();
                                if (isComplete) return;
                            }
                        }
                    }
                    DictionaryView<int, GSprite>.Enumerator iterator = ObjectsManager.GetSpriteEnumerator();
                    while(iterator.MoveNext())
                    {
                        OtherRoleSprite role = iterator.Current.Value as OtherRoleSprite;
                        if (role == null || role.ShieldIsVisable || RoleDataHelper.IsTeamate(role.RoleID)) continue;
                        if (role.ShieldIsVisable == false)
                        {
                            bool isComplete = role.ShowShield();
                            if (isComplete) return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 更新其他玩家的结界宝器护盾显隐 当显示结界宝器的数量超出上限后, 会将一些玩家的结界宝器隐藏
        /// </summary>
        public void UpdateOtherRoleGuard()
        {
            // Guard visibility repeats the scheme with GuardCount, MaxVisibleGuard and the
            // isOpenGuard switch. Hiding re-checks the count after each HideGuard call, while
            // showing stops on the result of ShowGuard.
            if (RoleSpriteBase.isOpenGuard)
            {
                if (RoleSpriteBase.GuardCount > LGQualityManager.MaxVisibleGuard)
                {
                    DictionaryView<int, GSprite>.Enumerator iterator = ObjectsManager.GetSpriteEnumerator();
                    while (iterator.MoveNext())
                    {
                        KeyValuePair<int, GSprite> pair = iterator.Current;
                        OtherRoleSprite role = pair.Value as OtherRoleSprite;
                        if (role == null || !role.GuardIsVisable || RoleDataHelper.IsTeamate(role.RoleID)) continue;
                        role.HideGuard();
                        if (RoleSpriteBase.GuardCount <= LGQualityManager.MaxVisibleGuard)
                        {
                            return;
                        }
                    }
                }
                else if (RoleSpriteBase.GuardCount < LGQualityManager.MaxVisibleGuard)
                {
                    if (Global.Data.CurrentCopyTeamData != null && Global.Data.CurrentCopyTeamData.TeamRoles != null)
                    {
                        List<CopyTeamMemberData> allRoles = Global.Data.CurrentCopyTeamData.TeamRoles;
                        for (int i = 0; i < allRoles.Count; i++)
                        {
                            OtherRoleSprite sprite = ObjectsManager.FindSprite(allRoles[i].RoleID) as OtherRoleSprite;
                            if (sprite == null) continue;
                            if (sprite.GuardIsVisable == false)
                            {
                                bool isComplete = sprite.ShowGuard();
                                if (isComplete) return;
                            }
                        }
                    }
                    DictionaryView<int, GSprite>.Enumerator iterator = ObjectsManager.GetSpriteEnumerator();
                    while(iterator.MoveNext())
                    {
                        OtherRoleSprite role = iterator.Current.Value as OtherRoleSprite;
                        if (role == null || role.GuardIsVisable || RoleDataHelper.IsTeamate(role.RoleID)) continue;
                        if (role.GuardIsVisable == false)
                        {
                            bool isComplete = role.ShowGuard();
                            if (isComplete) return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 更新其他玩家的旗帜显隐 当显示旗帜的数量超出上限后, 会将一些玩家的旗帜隐藏
        /// </summary>
        public void UpdateOtherRoleQiZhi()
        {
            // Flag visibility has no on/off switch, unlike hun qi, shield and guard: only
            // QiZhiCount against MaxVisibleQiZhi decides whether flags are trimmed or added.
            if (RoleSpriteBase.QiZhiCount > LGQualityManager.MaxVisibleQiZhi)
            {
                DictionaryView<int, GSprite>.Enumerator iterator = ObjectsManager.GetSpriteEnumerator();
                while (iterator.MoveNext())
                {
                    KeyValuePair<int, GSprite> pair = iterator.Current;
                    OtherRoleSprite role = pair.Value as OtherRoleSprite;
                    if (role == null || !role.QiZhiIsVisable || RoleDataHelper.IsTeamate(role.RoleID)) continue;
                    role.HideQiZhi();
                    if (RoleSpriteBase.QiZhiCount <= LGQualityManager.MaxVisibleQiZhi)
                    {
                        return;
                    }
                }
            }
            else if (RoleSpriteBase.QiZhiCount < LGQualityManager.MaxVisibleQiZhi)
            {
                if (Global.Data.CurrentCopyTeamData != null && Global.Data.CurrentCopyTeamData.TeamRoles != null)
                {
                    List<CopyTeamMemberData> allRoles = Global.Data.CurrentCopyTeamData.TeamRoles;
                    for (int i = 0; i < allRoles.Count; i++)
                    {
                        OtherRoleSprite sprite = ObjectsManager.FindSprite(allRoles[i].RoleID) as OtherRoleSprite;
                        if (sprite == null) continue;
                        if (sprite.QiZhiIsVisable == false)
                        {
                            // As with the other attachments, showing stops on the true result of
                            // ShowQiZhi, while the hide branch above stops once the count is back
                            // within the cap.
                            bool isComplete = sprite.ShowQiZhi();
                            if (isComplete) return;
                        }
                    }
                }
                DictionaryView<int, GSprite>.Enumerator iterator = ObjectsManager.GetSpriteEnumerator();
                while(iterator.MoveNext())
                {
                    OtherRoleSprite role = iterator.Current.Value as OtherRoleSprite;
                    if (role == null || role.QiZhiIsVisable || RoleDataHelper.IsTeamate(role.RoleID)) continue;
                    if (role.QiZhiIsVisable == false)
                    {
                        bool isComplete = role.ShowQiZhi();
                        if (isComplete) return;
                    }
                }
            }
        }

        /// <summary>
        /// The selection is stored as a role id, not as a reference, and resolved through
        /// ObjectsManager on every read. A sprite that leaves the table is therefore not kept alive
        /// by the selection. An id of 0 means nothing is selected.
        /// </summary>
        private GSprite SelectedSprite
        {
            get
            {
                if (mSelectedSpriteID == 0)
                    return null;
                return ObjectsManager.FindSprite(mSelectedSpriteID);
            }
            set
            {
                if (value == null)
                    mSelectedSpriteID = 0;
                else
                    mSelectedSpriteID = value.RoleID;
            }
        }

        /// <summary>
        /// Returns the previous selection only while it is fresh. It is kept for under 350 timer
        /// units after it was selected, and only when nothing is locked or being viewed.
        /// </summary>
        protected GSprite GetLastSelectedSprite()
        {

            if (LastSelectedSprite == null)
                return null;

            int CurTicks = U3DUtils.GetTimer();
            int spentMs = CurTicks - SelectedSpriteTicks;
            // Once the window has passed, the stale entry is also cleared, so later calls return
            // null at once without re-reading the timer.
            if (spentMs >= 350)
            {
                LastSelectedSprite = null;
                return null;
            }
            else
            {
                if (Global.LockedSpriteID != 0 || Global.ViewSpriteID != 0)
                    return null;
            }

            return LastSelectedSprite;
        }

        /// <summary>
        /// Picks the sprite or goods pack under a screen position and reports whether either is now
        /// selected. Any current sprite selection first moves to LastSelectedSprite, where
        /// GetLastSelectedSprite can still return it for a short time.
        /// </summary>
        protected bool HitIObject(UnityEngine.Vector3 position)
        {
            if (SelectedSprite != null)
            {
                LastSelectedSprite = SelectedSprite;
                SelectedSprite = null;
            }
            if (SelectedGoodsPack != null)
                SelectedGoodsPack = null;

            // Only colliders on the layer named "Sprites" can be hit; the mask is one bit shifted
            // to that layer's index.
            int layerMask = 1 << UnityEngine.LayerMask.NameToLayer("Sprites");

            UnityEngine.GameObject hit_obj = U3DUtils.HitTest(position, layerMask);
            if (null != hit_obj)
            {
                IObject owner_obj = U3DUtils.GetGameObjectOwnerObject(hit_obj);
                if (owner_obj != null)
                {
                    if (owner_obj is GGoodsPack)
                    {
                        SelectedGoodsPack = owner_obj as GGoodsPack;
                    }
                    else
                    {
                        GSprite sprite_selected = owner_obj as GSprite;
                        // The leader is never selectable, so clicking on yourself leaves the
                        // selection empty and falls through to the final result.
                        if (sprite_selected != Leader)
                        {
                            if (sprite_selected is MonsterSprite)
                            {
                                MonsterSprite monsterSprite = sprite_selected as MonsterSprite;
                                MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(monsterSprite.ExtensionID);
                                // A monster whose config says it cannot be selected returns right
                                // away. Both selections were cleared above, so this result is
                                // false.
                                if (monsterVO != null && !monsterVO.CanSelectMosnter())
                                    return SelectedSprite != null || null != SelectedGoodsPack;
                            }
                            else if (sprite_selected is JunQiSprite)
                            {
                                // A JunQiSprite is selected and returns true early; the generic
                                // path below would store the same values.
                                SelectedSprite = sprite_selected;
                                SelectedSpriteTicks = U3DUtils.GetTimer();

                                return true;
                            }
                            // If the owner is neither a goods pack nor a GSprite, sprite_selected
                            // is null here and the setter stores id 0, so the final result is
                            // false.
                            SelectedSprite = sprite_selected;
                            SelectedSpriteTicks = U3DUtils.GetTimer();                     
                        }
                    }
                }
            }

            return SelectedSprite != null || null != SelectedGoodsPack;
        }

        private Point GetMapCursorPoint(Point p)
        {
            return p;
        }

        /// <summary>
        /// Computes a clamped scroll offset that keeps a point centred in a container without
        /// showing past the map edges. The result is 0 when the map fits, or when the point is
        /// within half a container of the start, and containerSize - mapSize near the far end.
        /// Example: container 800, map 2000. A value of 300 gives 0, 1000 gives 400 - 1000 = -600,
        /// and 1700 passes 2000 - 400 = 1600, so it gives 800 - 2000 = -1200.
        /// </summary>
        private int GetMapPointValue(int value, int containerSizeValue, int mapSizeValue)
        {
            if (mapSizeValue <= containerSizeValue)
                return 0;

            if (value - containerSizeValue / 2 <= 0)
                return 0;

            if (value >= mapSizeValue - containerSizeValue / 2)
                return containerSizeValue - mapSizeValue;

            return containerSizeValue / 2 - value;

        }

        /// <summary>
        /// After the PK mode changes, the lock marker on the locked target is turned off and on
        /// again, so SetLockDeco recomputes the fight type with the new mode and picks the matching
        /// marker. The leader is excluded.
        /// </summary>
        public void OnChangePKMode()
        {
            if (Global.LockedSpriteID > 0)
            {
                GSprite _lastSprite = ObjectsManager.FindSprite(Global.LockedSpriteID);
                if (_lastSprite != null && _lastSprite != Leader)
                {
                    SetLockDeco(_lastSprite, false);
                    SetLockDeco(_lastSprite, true);
                    SetLockTargetDeco(_lastSprite, true);
                }
            }
        }

        /// <summary>
        /// Pet monsters never get the lock marker, neither on nor off.
        /// </summary>
        private void SetLockDeco(GSprite sprite, bool locked)
        {
            if (sprite == null) return;
            if (sprite.SpriteType == GSpriteTypes.Monster && sprite.MonsterType == MonsterTypes.PetMonster)
                return;
            if (locked)
            {
                // Only a fight type of -1 maps to marker code 12. A result of 0 and every other
                // value both map to 11.
                int fighttype = Global.GetFightTargetType(sprite, false, CurrentMapData.PKMode);
                if (fighttype == 0)
                {
                    fighttype = 11;
                }
                else if (fighttype == -1)
                {
                    fighttype = 12;
                }
                else
                {
                    fighttype = 11;
                }
                sprite.SetLockDecoVisible(fighttype, true);
            }
            else
            {
                // Turning the marker off passes code 0 along with false, whatever code was used to
                // turn it on.
                sprite.SetLockDecoVisible(0, false);
            }
        }

        /// <summary>
        /// 锁定目标的头顶标记 (decoration 31, the one a dying sprite hides)
        /// </summary>
        private void SetLockTargetDeco(GSprite sprite, bool locked)
        {
            // Pet monsters are skipped here as well. Marker code 31 is passed on both show and
            // hide, so the same decoration is toggled with the locked flag.
            if (sprite == null) return;
            if (sprite.SpriteType == GSpriteTypes.Monster && sprite.MonsterType == MonsterTypes.PetMonster)
                return;
            sprite.SetLockTargetDecoVisible(31, locked);
        }
    }
}
