/*
 * Builds the map data and the player's own sprite (the Leader), keeps both in step while the
 * Leader moves, and tears the map down again; it also loads JunQi sprites onto the same grid.
 * LoadScene sets the map code, LoadMapData fills a fresh GMapData in a fixed order (obstruction,
 * mask XML, sections, config, safe areas, teleports and links), and only then LoadLeader places
 * the sprite. Coordinate-change handlers move sprites between MapGrid cells, track safe-region
 * entry and exit, and fire teleports; they do nothing while EnableChangMap is false. Per-frame
 * helpers expire entries in LeaderRivalList and drive automatic mounting through
 * mNextLoadMountTime. ClearScene resets this shared state, starting by turning EnableChangMap off.
 */
namespace AldaRix.GameEngine.Scene
{
    using System;
    using System.Collections.Generic;
    using Server.Data;
    using Server.Tools;
    using AldaRix.Common;
    using AldaRix.GameEngine.Common;
    using AldaRix.GameEngine.GameCore;
    using AldaRix.GameEngine.Logic;
    using AldaRix.GameEngine.Network;
    using AldaRix.GameEngine.Teleport;
    using AldaRix.GameFramework.Logic;
    using System.Runtime.CompilerServices;

    public partial class GScene
    {
        /// <summary>
        /// 装载军旗
        /// </summary>      
        public GSprite LoadJunQi(JunQiData junQiData)
        {
            // The sprite is registered under "Role_" plus the JunQi ID; for ID 7 the name is
            // "Role_7".
            string JunQiName = StringUtil.substitute("Role_{0}", junQiData.JunQiID);
            GSprite junQiSprite = new JunQiSprite(junQiData);
            junQiSprite.SpriteType = GSpriteTypes.JunQi;
            // Each coordinate change goes to UpdateJunQiEvent, which moves the sprite to a new
            // MapGrid cell only when its grid cell actually changes.
            junQiSprite.CoordinateChanged += (sender1) =>
            {
                UpdateJunQiEvent(sender1);
            };
            // On death, listeners are told first with ShowDlg false; then any lock on this sprite
            // is released.
            junQiSprite.SpriteDead += (s, e) =>
            {
                GSprite spritee = s as GSprite;
                if (this.SpriteDeadNotify != null)
                {
                    this.SpriteDeadNotify(this, new SpriteNotifyEventArgs
                    {
                        RoleID = spritee.RoleID,
                        SpriteType = spritee.SpriteType,
                        ShowDlg = false,
                        ExtensionID = spritee.ExtensionID
                    });
                }
                // The leader's own lock is cleared only if it points at the same sprite as the
                // global lock, so a leader locked onto some other target keeps that lock.
                if (spritee.RoleID == Global.LockedSpriteID)
                {
                    SetLockDeco(spritee, false);
                    if (Leader.LockedSpriteID == Global.LockedSpriteID)
                    {
                        Leader.LockedSpriteID = 0;
                    }
                    Global.LockedSpriteID = 0;
                }
            };
            // LoadSprite receives the JunQi's ID, display name, level, life value, body code,
            // position and direction; the colours and life-bar width come from Global.Data. Start
            // is called only after this setup is complete.
            this.LoadSprite(junQiSprite, junQiData.JunQiID, 0, JunQiName, string.Empty, string.Empty, junQiData.QiName, 0, junQiData.JunQiLevel, Global.Data.FactionBrushColor, Global.Data.OtherNameBrushColor, ColorSL.FromArgb(0, 0xff, 0, 1), junQiData.NewCurrentLifeV, 0, 0, -1.0, junQiData.BodyCode, -1, new Drawing.Point(junQiData.PosX, junQiData.PosY), junQiData.Direction, Global.Data.LifeTotalWidth, 1.0, 0, true, -1);
            junQiSprite.Start();
            return junQiSprite;
        }
        /// <summary>
        /// Keeps a non-leader sprite's MapGrid cell in step with its centimetre coordinate, using
        /// OldGridX and OldGridY as the last known cell.
        /// </summary>
        private void UpdateJunQiEvent(GSprite sprite)
        {
            // While the scene is being cleared or has not finished loading, grid updates are
            // skipped.
            if (!this.EnableChangMap)
            {
                return;
            }
            // Centimetres are converted by the scene's CurrentMapData, but the move is applied to
            // the grid of Global.CurrentMapData; LoadMapData sets both to the same object.
            var p = CurrentMapData.CentiMeter2Grid(sprite.Coordinate);
            if (p.X != sprite.OldGridX || p.Y != sprite.OldGridY)
            {
                // MoveObjectEx receives the old cell and the new cell, so OldGridX and OldGridY
                // must be updated only after the call.
                Global.CurrentMapData._MapGrid.MoveObjectEx(sprite.OldGridX, sprite.OldGridY, p.X, p.Y, sprite);
                sprite.OldGridX = p.X;
                sprite.OldGridY = p.Y;
            }
        }
        /// <summary>
        /// 装载主角
        /// </summary>        
        private void LoadLeader(int x, int y, int direction, bool newLifeDeco = true)
        {
            // Reloading replaces the sprite, and the old one is destroyed first so that two
            // leaders never exist at once.
            if (this.Leader != null)
            {
                this.Leader.Destroy();
            }
            RoleData Info = Global.Data.roleData;
            this.Leader = new LeaderSprite(Info);
            // The handler is assigned with = rather than +=, so it replaces any handler already on
            // the new sprite; every movement then goes through OnLeaderPositionChanged.
            this.Leader.CoordinateChanged = new CoordinateEventHandler(this.OnLeaderPositionChanged);
            this.Leader.Name = "Leader";
            this.Leader.VSName = Info.RoleName;
            this.Leader.CurrentMagic = -1;
            // The coordinate must be set before the speed lines, because InSafeRegion tests the
            // leader's position.
            this.Leader.Coordinate = new Drawing.Point(x, y);
            this.Leader.Direction = direction;
            // Inside a safe region both speeds are 2.0; everywhere else they are 3.0.
            this.Leader.SpriteMoveSpeed = this.InSafeRegion(this.Leader) ? 2.0 : 3.0;
            this.Leader.MoveSpeed = this.InSafeRegion(this.Leader) ? 2.0 : 3.0;
            this.Leader.Action = GActions.Stand;
            ObjectsManager.Add(this.Leader);
            this.UpdateNameColor(this.Leader, Info);
            this.Leader.Start();
            // Starts the countdown to the first automatic mount attempt: at time 10 s with an
            // interval of 5 s, the next attempt is due after 15 s.
            this.ResetAutoLoadMountTime(false);
            // When JugeSafeRegion returns false, the scene's IsInSafeRegion is copied to the
            // leader and to bLastJudgeSafeRegion, so the first step afterwards does not show a
            // spurious enter or leave hint.
            if (!this.JugeSafeRegion())
            {
                this.Leader.IsInSafeRegion = this.IsInSafeRegion;
                bLastJudgeSafeRegion = this.IsInSafeRegion;
            }
            LeaderDecoManager.Inst.CheckAndStart();
        }

        /// <summary>
        /// Re-applies the leader's status decorations and auto-path, auto-fight and follow-fight
        /// markers from Global.Data.roleData; Leader must already be loaded.
        /// </summary>
        public void InitLeaderDec()
        {
            this.AddMingZhongDec(Leader, Global.Data.roleData);
            this.ContinueAutoFindRoadDeco();
            this.AddAutoFightDeco();
            this.AddFollowFightDeco();
            this.AddHuangHouDec(Leader, Global.Data.roleData);
            this.AddFSHuDunDec(Leader, Global.Data.roleData);
            this.AddMaBiStatus(Leader, Global.Data.roleData);
        }

        /// <summary>
        /// Runs on every leader coordinate change. It updates the MapGrid cell, shows a hint when
        /// the leader crosses a safe-region boundary, fires teleports whose codes are stored in
        /// TerrainWithTeleports, and otherwise calls ActiveTreatment.
        /// </summary>
        private void OnLeaderPositionChanged(GSprite sprite)
        {
            if (!this.EnableChangMap)
            {
                return;
            }
            // LastEventTicks records the time of the latest leader movement.
            int nowTicks = Global.GetMyTimer();
            LastEventTicks = nowTicks;
            var p = CurrentMapData.CentiMeter2Grid(Leader.Coordinate);
            if (p.X != Leader.OldGridX || p.Y != Leader.OldGridY)
            {
                this.CurrentMapData._MapGrid.MoveObjectEx(Leader.OldGridX, Leader.OldGridY, p.X, p.Y, Leader);
                Leader.OldGridX = p.X;
                Leader.OldGridY = p.Y;
                // The safe region is only re-checked when the grid cell changes, and the hint
                // appears only when the result differs from bLastJudgeSafeRegion.
                this.JugeSafeRegion();
                if (Leader.IsInSafeRegion != bLastJudgeSafeRegion)
                {
                    if (Leader.IsInSafeRegion)
                        Super.HintMainText(Localization.Get("STR_NINYIJINRUANQUAN141"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    else
                        Super.HintMainText(Localization.Get("STR_NINYILIKAIANQUAN142"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    bLastJudgeSafeRegion = Leader.IsInSafeRegion;
                }
            }
            // Cells whose code is 10 to 99 are teleport cells; the matching GTeleport object is
            // named "Teleport" plus that code, for example "Teleport12".
            int code = CurrentMapData.TerrainWithTeleports[p.X, p.Y];
            if ((code >= 10) && (code < 100))
            {
                // LastTeleportKey stops the same teleport from firing again while the leader stays
                // on cells with that code; stepping onto any cell outside 10 to 99 resets it to
                // -1.
                if (LastTeleportKey != code)
                {
                    LastTeleportKey = code;
                    if (this.CanMapConversionByTeleportCode(code))
                    {
                        if (!Global.Data.WaitingForMapChange)
                        {
                            GTeleport transferPos = ObjectsManager.FindObject("Teleport" + code) as GTeleport;
                            // A teleport cell with no matching object returns early, so
                            // ActiveTreatment is not called for this step.
                            if (transferPos == null)
                                return;

                            // A Type 2 teleport is allowed even when CanBeTransport refuses the
                            // current map and code.
                            if (Global.CanBeTransport(Global.Data.roleData.MapCode, code) || (transferPos.Type == 2))
                            {
                                // The leader's current story board (its movement path) is removed
                                // before changing map.
                                StoryBoard.RemoveStoryBoard(sprite.RoleID);
                                if ((transferPos.Type == 1) || (transferPos.Type == 3))
                                {
                                    // Only the first auto-road entry for the current map is
                                    // removed; the break keeps the loop index valid after
                                    // RemoveAt.
                                    ListView<RoadItem> autoRoadItemsList = Global.Data.AutoRoadItemsList;
                                    if (autoRoadItemsList != null)
                                    {
                                        for (int i = 0; i < autoRoadItemsList.Count; i++)
                                        {
                                            if (autoRoadItemsList[i].MapID == Global.Data.roleData.MapCode)
                                            {
                                                autoRoadItemsList.RemoveAt(i);
                                                break;
                                            }
                                        }
                                    }
                                    this.MapConversionByTeleportCode(transferPos);
                                }
                                else if ((transferPos.Type == 2) && transferPos.Show)
                                {
                                    this.Leader.SetJumpState(transferPos.ToX, transferPos.ToY, transferPos.ConfigID);
                                    this.MapConversionByTeleportCode(transferPos);
                                }
                                // Every teleport branch that gets this far returns without calling
                                // ActiveTreatment, including a Type 2 teleport that is not shown.
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                LastTeleportKey = -1;
            }
            this.ActiveTreatment(Leader);
        }
        /// <summary>
        /// Shows floating damage text for the leader and switches the leader to death handling once
        /// roleData's NewLifeV is zero or less.
        /// </summary>
        public void OnLeaderInjured(int burst, double injure, int attackId = -1, int elementDamage = -1)
        {
            if (Leader == null)
            {
                return;
            }
            // Text appears only for a positive injure value other than 28.0, with burst not equal
            // to 5 and attackId equal to -1024.
            if (injure > 0 && injure != 28.0)
            {
                if (burst != 5 && attackId == -1024 && injure > 0)
                {
                    double v = injure;
                    // Element damage is shown separately and subtracted from the plain number; for
                    // injure 150 and elementDamage 40, "-110" appears in red and 40 appears as
                    // element damage.
                    if (elementDamage > 0)
                    {
                        v = injure - elementDamage;
                    }
                    if (v > 0)
                    {
                        HUDTextManager.ShowText(Leader, ColorSL.ParseArgb(0xdc0000), "-" + v);
                    }                    
                    if(elementDamage>0)
                        HUDTextManager.ShowNumberText(Leader, (int)elementDamage, DmgInfoType.ElementDamage, false);
                }
            }

            // Death depends only on the life value in roleData, not on this hit, so it also runs
            // when no text was shown.
            if (Global.Data.roleData.NewLifeV <= 0)
            {
                // For any injure value other than 29.0, the leader's story board is removed unless
                // it is flagged NoAction, auto path-finding is cancelled, and the action becomes
                // Death.
                if (injure != 29.0)
                {
                    StoryBoard storyBoard = StoryBoard.FindStoryBoard(this.Leader.RoleID);
                    if (storyBoard != null)
                    {
                        if (storyBoard.NoAction)
                        {
                            CancelAutoFindRoad(true);
                            this.Leader.Action = GActions.Death;
                        }
                        else
                        {
                            StoryBoard.RemoveStoryBoard(this.Leader.RoleID);
                            CancelAutoFindRoad(true);
                            this.Leader.Action = GActions.Death;
                        }
                    }
                    else
                    {
                        CancelAutoFindRoad(true);
                        this.Leader.Action = GActions.Death;
                    }
                }
                else
                {
                    // For an injure value of 29.0, the story board is removed unless it is
                    // NoAction, and the leader goes through ExternalDeath instead of setting the
                    // Death action.
                    StoryBoard storyBoard = StoryBoard.FindStoryBoard(this.Leader.RoleID);
                    if (storyBoard != null)
                    {
                        if (storyBoard.NoAction == false)
                        {
                            StoryBoard.RemoveStoryBoard(this.Leader.RoleID);
                        }
                    }
                    this.Leader.ExternalDeath();
                }
            }
        }
        /// <summary>
        /// Sends at most one heartbeat per 60000 ms of corrected local time, and only while
        /// Global.Data.PlayGame is true.
        /// </summary>
        private void SendClientHeart()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            long nowMs = Global.GetCorrectLocalTime();
            if ((nowMs - this.LastClientHearTicks) >= 60000L)
            {
                // The timestamp is updated before the send, so the next heartbeat is measured from
                // this attempt.
                this.LastClientHearTicks = nowMs;
                GameInstance.Game.SpriteHeart();
            }
        }
        /// <summary>
        /// When the leader is dead, a revive is requested with argument 0; when the leader is
        /// alive, the revive UI is closed instead.
        /// </summary>
        public void RelifeOnOriginalPoint()
        {
            if (Global.Data.roleData.NewLifeV <= 0)
            {
                GameInstance.Game.SpriteRealive(0);
            }
            else
            {
                RelifeLogic.CloseRelife();
            }
        }
        /// <summary>
        /// Requests a revive with argument 1, with no check of the current life value.
        /// </summary>
        public void RelifeOnLeaderPoint()
        {
            GameInstance.Game.SpriteRealive(1);
        }
        public GSprite GetLeader()
        {
            return this.Leader;
        }
        /// <summary>
        /// Does nothing while the leader is dead. Otherwise it clears the lock target, cancels
        /// auto-fight and auto path-finding, and ends any story board.
        /// </summary>
        public void StopLeaderMoving()
        {
            if (Global.Data.roleData.NewLifeV <= 0)
            {
                return;
            }
            this.Leader.LockedSpriteID = 0;
            this.CancelAutoFight(0, true);
            this.CancelAutoFindRoad(true);
            if (StoryBoard.ContainStoryBoard(this.Leader.RoleID))
            {
                StoryBoard.RemoveStoryBoard(this.Leader.RoleID);
                // Only when a story board was actually removed is a SpriteAction with action code
                // 0 sent, carrying the leader's current direction, coordinate, target and angle.
                GameInstance.Game.SpriteAction(this.Leader.Direction, 0, this.Leader.Coordinate, this.Leader.EnemyTarget, this.Leader.YAngle, new Drawing.Point(0, 0));
            }
        }
        /// <summary>
        /// 是否在自己的仇恨对象列表中
        /// </summary>
        /// <param name="attackID">攻击者ID</param>
        public bool IsInRivalList(int attackID)
        {
            // Membership is by key only; an entry whose expiry has passed still counts until
            // UpdateLeaderRivalList removes it.
            return LeaderRivalList.ContainsKey(attackID);
        }
        /// <summary>
        /// 将攻击者加入我的仇恨对象列表
        /// </summary>
        /// <param name="id">攻击者ID</param>
        public void RecordLeaderRival(int id)
        {
            //地图场景 录入玩家
            if (Global.GetMapSceneUIClass(-1) != SceneUIClasses.Normal)
            {
                // Rivals are recorded only on maps whose scene UI class is Normal.
                return;
            }
            // Each hit pushes the expiry to the current Unity time plus 5 seconds; a rival hit at
            // 12.0 s stays listed until after 17.0 s.
            if (LeaderRivalList.ContainsKey(id))
            {
                LeaderRivalList[id] = UnityEngine.Time.time + 5.0f;
                return;
            }
            // Only a newly added rival gets a life-bar refresh; repeat hits only extend the
            // expiry.
            LeaderRivalList[id] = UnityEngine.Time.time + 5.0f;
            OtherRoleSprite sprite = ObjectsManager.FindSprite(id) as OtherRoleSprite;
            if (sprite != null)
                sprite.UpdateLifeBarStyle(true);
        }
        /// <summary>
        /// 从自己的仇恨对象列表中将攻击者移除
        /// </summary>
        /// <param name="id">攻击者ID</param>
        public void RemoveLeaderRival(int id)
        {
            LeaderRivalList.Remove(id);
        }

        /// <summary>
        /// Removes rivals whose expiry has passed and refreshes their life bars.
        /// </summary>
        private void UpdateLeaderRivalList()
        {
            // Expired keys are collected into tempRemoveList first, because removing from a
            // Dictionary while enumerating it makes MoveNext throw.
            Dictionary<int, float>.Enumerator enumerator = LeaderRivalList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (UnityEngine.Time.time > enumerator.Current.Value)
                {
                    tempRemoveList.Add(enumerator.Current.Key);
                }
            }

            if (tempRemoveList.Count > 0)
            {
                //地图场景 录入玩家
                bool test = Global.GetMapSceneUIClass(-1) == SceneUIClasses.Normal;
                for (int i = 0; i < tempRemoveList.Count; i++)
                {
                    LeaderRivalList.Remove(tempRemoveList[i]);
                    if (test)
                    {
                        OtherRoleSprite sprite = ObjectsManager.FindSprite(tempRemoveList[i]) as OtherRoleSprite;
                        if (sprite != null)
                            sprite.UpdateLifeBarStyle(true);
                    }
                }

                // tempRemoveList is a shared buffer, so it must be emptied after each pass.
                tempRemoveList.Clear();
            }
        }


        /// <summary>
        /// 自动上坐骑的配置间隔
        /// </summary>
        public float AutoLoadMountInterval
        {
            get {
                // Zero means the value has not been read yet; the config is read again on each
                // access for as long as the stored value stays zero.
                if (_AutoLoadMountInterval == 0)
                {
                    _AutoLoadMountInterval = ConfigSystemParam.GetSystemParamFloatByName("AutoLoadMountInterval");
                    // A negative configured interval becomes 0, so the next mount attempt is due
                    // immediately.
                    _AutoLoadMountInterval = _AutoLoadMountInterval < 0 ? 0 : _AutoLoadMountInterval;                    
                }

                return _AutoLoadMountInterval;         
            }
        }

        /// <summary>
        /// 重置自动上坐骑等待的时间
        /// </summary>
        /// <param name="freeze">是否禁止自动上表</param>
        public void ResetAutoLoadMountTime(bool freeze = false)
        {
            // Freezing stores -1, which UpdateLeaderAutoLoadMount treats as "never" because of its
            // mNextLoadMountTime >= 0 check; otherwise the next attempt is due at the current time
            // plus the interval.
            mNextLoadMountTime = freeze ? -1f : UnityEngine.Time.time + AutoLoadMountInterval;
        }

        /// <summary>
        /// 尝试下坐骑
        /// </summary>
        public void AutoGetOffMount()
        {
        }

        /// <summary>
        /// 每帧更新服务器自动上坐骑的逻辑
        /// </summary>
        private void UpdateLeaderAutoLoadMount()
        {
            // The per-frame check needs a leader, an enabled map and mount data on roleData.
            if (Leader == null || EnableChangMap == false ||
                Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.mountsDataV2 == null)
            {
                return;
            }

            //上坐骑中则不响应以下逻辑
            if (Leader.Action == GActions.Jump || Leader.Action == GActions.Collect || Leader.Action == GActions.Plant)
            {
                return;
            }

            //战斗/当帧释放技能/攻击/被攻击/被击中，不要上坐骑，并刷新下次上坐骑的时间
            if (Leader.IsFighting || Leader.Action == GActions.Magic)
            {
                ResetAutoLoadMountTime();
                return;
            }

            //坐骑战斗中，走动/战斗时不上坐骑，并刷新下次上坐骑的时间
            if (enableMountBattle == false)
            {
                if (Leader.RoleAction != null)
                {
                    ActionState actionState = Leader.RoleAction.GetCurrentState();
                    if (actionState != ActionState.Move)
                    {
                        ResetAutoLoadMountTime();
                        return;
                    }
                }
            }

            //上坐骑或正在上坐骑状态中跳过
            if (Leader.OnHorse || Leader.IsLoadingMount)
            {
                ResetAutoLoadMountTime();
                return;
            }

            // Map flags are read once per map change; if the new map has no config entry, the
            // flags keep their earlier values.
            if (lastMapCode != Global.Data.roleData.MapCode)
            {
                lastMapCode = Global.Data.roleData.MapCode;
                //新地图需求获取据配置判断是否禁用
                SettingMapVO m = ConfigVO<SettingMapVO>.Instance.GetData(lastMapCode);
                if (m != null)
                {
                    // << binds tighter than &, so these test the values 32 and 64; for MapFlags 96
                    // both riding and mount battle are disabled.
                    enableUseMount = (m.MapFlags & 1 << 5) == 0;              //骑乘坐骑 
                    enableMountBattle = (m.MapFlags & 1 << 6) == 0;           //坐骑战斗 
                }
            }

            if (!enableUseMount)
            {
                return;
            }

            //自动上坐骑的实现逻辑，设定间隔时间后上坐骑，并刷新下次上坐骑的时间
            if ((UnityEngine.Time.time > mNextLoadMountTime) && (mNextLoadMountTime >= 0))
            {
                int mountID = -1;
                MountsDataV2 data = Global.Data.roleData.mountsDataV2;
                if (data != null)
                {
                    // A mount is chosen only when one is in use and not being ridden; a skin ID
                    // above 0 takes precedence over the mount ID.
                    if (data.IsUse && !data.IsRiding)
                    {
                        if (data.UsingSkinID > 0)
                            mountID = data.UsingSkinID;
                        else
                            mountID = data.MountID;
                    }
                    if (mountID != -1)
                    {
                        //先设置上坐骑状态，再刷新下次上坐骑的时间
                        Global.Data.GameScene.ResetAutoLoadMountTime(true);
                        GameInstance.Game.CMD_SPR_MOUNTLIST_RIDE();
                    }
                }
            }
        }

        /// <summary>
        /// 清除地图数据
        /// </summary>
        public void ClearScene()
        {
            // Disabling map changes first makes the coordinate handlers return early while the
            // objects they use are being torn down.
            this.EnableChangMap = false;
            if (this.Leader != null)
            {
                StoryBoard.RemoveStoryBoard(this.Leader.RoleID);
            }
            ObjectsManager.Clear();
            this.pickableGoodsPacks.Clear();
            // An exception from ClearStoryBoard is logged and the rest of the teardown still runs.
            try
            {
                StoryBoard.ClearStoryBoard();
            }
            catch (Exception clearException)
            {
                MUDebug.LogException(clearException);
            }
            if (this.LeftButtonClickOnSprite != null)
            {
                // Click listeners receive RoleID -1 with the Leader sprite type.
                this.LeftButtonClickOnSprite(this, new SpriteNotifyEventArgs
                {
                    RoleID = -1,
                    SpriteType = GSpriteTypes.Leader,
                    ShowDlg = false,
                    ExtensionID = -1
                });
            }
            if (this.CurrentMapData != null)
            {
                // ClearMapData runs while CurrentMapData is still set, because the reference is
                // nulled further down.
                ClearMapData(this.CurrentMapData);
            }
            if (this.Leader != null)
            {
                // The leader is destroyed and nulled here, so the next LoadLeader creates a fresh
                // one.
                this.Leader.Destroy();
                this.Leader = null;
            }
            this.Direction = 0.0;
            Global.Data.OtherRoles.Clear();
            Global.Data.SystemMonsters.Clear();
            this.CurDestinationPos = new Drawing.Point(0, 0);
            this.LeftButtonDown = false;
            this.CurrentKey = 0;
            this.LastUpdateUITicks = 0L;
            this.LeaderPetReportPos = new Drawing.Point(0, 0);
            this.LeaderBiaoCheReportPos = new Drawing.Point(0, 0);
            this.mMonsterLoadingList.Clear();
            this.mOtherRoleLoadingList.Clear();
            this.SelectedSprite = null;
            this.SelectedGoodsPack = null;
            this.LastShiftTicks = 0.0;
            this.MapCode = -1;
            this.MapPicCode = -1;
            this.CurrentMapData = null;
            this.SectionCenter = new Drawing.Point(0, 0);
            this.ToOpenGoodsPack = null;
            this.IsInSafeRegion = false;
            this.AutoSelectSkillID = -1;
            this.FirstJugeSafeRegion = true;
            this.LastTeleportKey = -1;
            if (this._listAllGTeleport != null)
            {
                this._listAllGTeleport.Clear();
                this._listAllGTeleport = null;
            }
            // In a BossFamily scene with a saved destination, the auto-road list towards it is
            // rebuilt before the destination is cleared below.
            if ((Global.GetMapSceneUIClass(-1) == SceneUIClasses.BossFamily)
                && ((Global.destination != new Drawing.Point(-1, -1))
                && (Global.destinationMapCode >= 0)))
            {
                Global.Data.AutoRoadItemsList = Global.FindAutoRoadItems(Global.destinationMapCode, Global.destination);
            }
            Global.destination = new Drawing.Point(-1, -1);
            Global.destinationMapCode = -1;
            this.pathFinderFast = null;
        }
        /// <summary>
        /// 装载地图
        /// </summary>
        public void LoadScene(int mapCode, double leaderX, double leaderY, double direction, bool newLifeDeco)
        {
            this.MapCode = mapCode;
            this.MapPicCode = SettingMapVOLogic.GetMapPicCodeByCode(this.MapCode);
            this.EnableChangMap = true;
            this.Direction = direction;
            this.LoadMapData();
            // The coordinates and direction are truncated to int; for example, 1234.9 becomes
            // 1234.
            this.LoadLeader((int)leaderX, (int)leaderY, (int)this.Direction, newLifeDeco);
        }
        /// <summary>
        /// 加载地图相关信息
        /// </summary>
        private void LoadMapData()
        {
            // The new map data is shared through Global.CurrentMapData, which UpdateJunQiEvent
            // uses for its grid.
            this.CurrentMapData = new Data.GMapData();
            Global.CurrentMapData = this.CurrentMapData;
            // LoadObstruction must run first, because it sets MapWidth and MapHeight and
            // LoadMapSections compares against them.
            this.LoadObstruction();
            var xml = this.LoadMapXML();
            this.LoadMapSections(xml);
            this.LoadMapConfig();
            this.LoadAnQuanQuXml();
            this.InitTeleports();
            this.InitGuangMus();
            this.InitLinkLine();
        }
        /// <summary>
        /// 读取地图设置数据
        /// </summary>
        private void LoadMapConfig()
        {
            var XMLName = StringUtil.substitute("MapConfig.xml");
            var mapConfig = ConfigMap.GetGameMapSettingsXml(MapCode, XMLName);
            if (mapConfig == null)
            {
                // A missing MapConfig.xml is reported through GError, and the map keeps its
                // default settings.
                GError.AddErrMsg(string.Format(Localization.Get("STR_JIAZAIDITUPEIZHI2260"), XMLName));
                return;
            }
            var configElement = mapConfig.GetXElement("Settings");
            if (configElement == null)
            {
                // When Settings is missing, the method returns and Limits is never read.
                return;
            }
            this.CurrentMapData.PKMode = configElement.GetXElementAttributeInt("PKMode");
            this.CurrentMapData.NotLostEquip = configElement.GetXElementAttributeInt("NotLostEquip");
            this.CurrentMapData.IsolatedMap = configElement.GetXElementAttributeInt("IsolatedMap");
            this.CurrentMapData.HoldRole = configElement.GetXElementAttributeInt("HoldRole");
            this.CurrentMapData.HoldMonster = configElement.GetXElementAttributeInt("HoldMonster");
            this.CurrentMapData.HoldNPC = configElement.GetXElementAttributeInt("HoldNPC");
            configElement = null;
            configElement = mapConfig.GetXElement("Limits");
            if (configElement != null)
            {
                // The IDs are comma-separated; "101,102" becomes a list of 101 and 102.
                this.CurrentMapData.LimitMagicIDs = configElement.GetXElementAttributeStr("MagicIDs").String2IntList(',');
                this.CurrentMapData.LimitGoodsIDs = configElement.GetXElementAttributeStr("GoodsIDs").String2IntList(',');
                this.CurrentMapData.MinZhuanSheng = configElement.GetXElementAttributeInt("MinZhuanSheng");
                this.CurrentMapData.MinLevel = configElement.GetXElementAttributeInt("MinLevel");
            }
        }
        /// <summary>
        /// Reads Mask.xml for the map's picture code and builds GameObjectList, then returns the
        /// parsed XML so LoadMapSections can use it.
        /// </summary>
        private Mellalia.Xml.XElement LoadMapXML()
        {
            var XMLName = StringUtil.substitute("Mask.xml");
            int mapId = SettingMapVOLogic.GetMapPicCodeByCode(this.MapCode);
            var xml = ConfigMap.GetGameMapXml(mapId, XMLName);
            int index = 0;
            string v = "";
            string[] vs = null;
            string[] ps = null;
            CurrentMapData.GameObjectList = new List<Data.GMapItem>();
            var yaoshui = xml.GetXElement("GameObjects");
            if (yaoshui != null)
            {
                var objectElements = yaoshui.GetXElementList("*");
                for (int i = 0; i < objectElements.Count; i++)
                {
                    var items = objectElements[i];
                    var mapItem = new Data.GMapItem();
                    mapItem.ObjName = items.GetXElementAttributeStr("name");
                    // A transform is position, rotation and scale separated by commas, each
                    // written as x_y_z; for example, "1_2_3,0_90_0,1_1_1".
                    v = items.GetXElementAttributeStr("transform");
                    vs = v.Split(',');
                    ps = vs[0].Split('_');
                    mapItem.Pos_x = float.Parse(ps[0]);
                    mapItem.Pos_y = float.Parse(ps[1]);
                    mapItem.Pos_z = float.Parse(ps[2]);
                    ps = vs[1].Split('_');
                    mapItem.Rot_x = float.Parse(ps[0]);
                    mapItem.Rot_y = float.Parse(ps[1]);
                    mapItem.Rot_z = float.Parse(ps[2]);
                    ps = vs[2].Split('_');
                    mapItem.Sca_x = float.Parse(ps[0]);
                    mapItem.Sca_y = float.Parse(ps[1]);
                    mapItem.Sca_z = float.Parse(ps[2]);
                    // Index is the item's position in GameObjectList, which is what the section
                    // Indexes lists refer to.
                    mapItem.Index = index;
                    CurrentMapData.GameObjectList.Add(mapItem);
                    index++;
                }
            }
            return xml;
        }
        /// <summary>
        /// Resets sections to 25 empty Point2Section entries numbered 0 to 24 and an empty
        /// MapSections dictionary.
        /// </summary>
        private void ClearMapData(Data.GMapData mapData)
        {
            mapData.SectionList = new List<Point2Section>();
            mapData.MapSections = new Dictionary<string, Data.GMapSection>();
            for (int i = 0; i < 25; i++)
            {
                Point2Section item = new Point2Section() { sectionNo = i };
                mapData.SectionList.Add(item);
            }
        }
        private void LoadMapSections(Mellalia.Xml.XElement xml)
        {
            int width = xml.GetXElementAttributeInt("Width");
            int height = xml.GetXElementAttributeInt("Height");
            // If Mask.xml's size differs from the size read from the obstruction data, sections
            // are left as they were.
            if (width != this.CurrentMapData.MapWidth || height != this.CurrentMapData.MapHeight)
            {
                return;
            }
            this.CurrentMapData.SectionWidth = xml.GetXElementAttributeInt("SectWith");
            this.CurrentMapData.SectionHeight = xml.GetXElementAttributeInt("SectHeight");
            // Section counts use integer division; for a width of 30000 and a section width of
            // 6000 the count is 5, and any remainder is dropped.
            this.CurrentMapData.SectionXNum = this.CurrentMapData.MapWidth / this.CurrentMapData.SectionWidth;
            this.CurrentMapData.SectionZNum = this.CurrentMapData.MapHeight / this.CurrentMapData.SectionHeight;
            ClearMapData(this.CurrentMapData);
            this.CurrentMapData.MapSections = new Dictionary<string, Data.GMapSection>();
            string gameObjects = string.Empty;
            string[] vs = null;
            var sectionsElement = xml.GetXElement("Sections");
            var sectionElements = sectionsElement.GetXElementList("*");
            for (int i = 0; i < sectionElements.Count; i++)
            {
                var sectionElement = sectionElements[i];
                Data.GMapSection gms = new Data.GMapSection();
                gms.X = sectionElement.GetXElementAttributeInt("X");
                // The section's Y field is filled from the XML's Z attribute.
                gms.Y = sectionElement.GetXElementAttributeInt("Z");
                gameObjects = sectionElement.GetXElementAttributeStr("GameObjects");
                if (!string.IsNullOrEmpty(gameObjects))
                {
                    // A comma list such as "0,4,9" holds indexes into GameObjectList; a section
                    // without one keeps Indexes unassigned.
                    vs = gameObjects.Split(',');
                    gms.Indexes = new List<int>();
                    for (int j = 0; j < vs.Length; j++)
                    {
                        gms.Indexes.Add(Convert.ToInt32(vs[j]));
                    }
                }
                // Sections are keyed "X_Z", for example "2_3"; a duplicate key overwrites the
                // earlier section.
                var name = StringUtil.substitute("{0}_{1}", gms.X, gms.Y);
                CurrentMapData.MapSections[name] = gms;
            }
        }
        /// <summary>
        /// Reads obs.bytes from the current map's asset bundle into the obstruction and terrain
        /// grids; if the bundle or the asset is missing, the method returns and the map size stays
        /// as it was.
        /// </summary>
        private void LoadObstruction()
        {
            UnityEngine.AssetBundle ab = AssetBundleManager.CurrentMapLoader;
            if (null == ab)
            {
                return;
            }

            UnityEngine.TextAsset ta = (UnityEngine.TextAsset)ab.LoadAsset("obs.bytes");
            if (null == ta)
            {
                return;
            }

            byte[] data = ta.bytes;
            // Width and height are 32-bit little-endian integers in cells; each cell is 100 units,
            // so 300 cells give a MapWidth of 30000.
            int width = data[0] | (data[1] << 8) | (data[2] << 16) | (data[3] << 24);
            int height = data[4] | (data[5] << 8) | (data[6] << 16) | (data[7] << 24);
            CurrentMapData.MapWidth = width * 100;
            CurrentMapData.MapHeight = height * 100;
            CurrentMapData._MapGrid = new Data.MapGrid(MapCode, CurrentMapData.MapWidth, CurrentMapData.MapHeight, CurrentMapData.GridSizeX, CurrentMapData.GridSizeY, CurrentMapData);
            CurrentMapData.GridSizeX = 100;
            CurrentMapData.GridSizeY = 100;

            // This is a ceiling division: (30000 - 1) / 100 + 1 gives 300.
            int gridNumX = (CurrentMapData.MapWidth - 1) / CurrentMapData.GridSizeX + 1;
            int gridNumY = (CurrentMapData.MapHeight - 1) / CurrentMapData.GridSizeY + 1;
            // 构建数组大小必须是"2的乘方"
            gridNumX = (int)Math.Ceiling(Math.Log(gridNumX, 2));
            gridNumX = (int)Math.Pow(2, gridNumX);
            gridNumY = (int)Math.Ceiling(Math.Log(gridNumY, 2));
            gridNumY = (int)Math.Pow(2, gridNumY);

            CurrentMapData.GridSizeXNum = gridNumX;
            CurrentMapData.GridSizeYNum = gridNumY;

            CurrentMapData.fixedObstruction = new byte[gridNumX, gridNumY];
            // The copy starts as all zeros, so the two grids do not share storage.
            CurrentMapData.TerrainWithTeleports = CurrentMapData.fixedObstruction.Clone() as byte[,];
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    // Cell bytes start at offset 9 and are stored column by column: with a height
                    // of 2, cell (1,0) is at byte 1*2+0+9 = 11.
                    byte b = data[i * height + j + 9];

                    // A value of 255 becomes 1 in fixedObstruction but stays 255 in
                    // TerrainWithTeleports, where codes 10 to 99 mark teleports.
                    if (b == 255)
                    {
                        CurrentMapData.fixedObstruction[i, j] = 1;
                        CurrentMapData.TerrainWithTeleports[i, j] = b;
                    }
                    else
                    {
                        CurrentMapData.fixedObstruction[i, j] = b;
                        CurrentMapData.TerrainWithTeleports[i, j] = b;
                    }
                }
            }

            SceneUIClasses scene = Global.GetMapSceneUIClass(-1);
            // The AngelTemple scene gets its extra obstruction only after the base grid has been
            // filled.
            if (scene == SceneUIClasses.AngelTemple)
            {
                AddTiaShiShenDianZuDang0();
            }
        }
    }
}
