/*
 * Drives the client-side game scene for the player's leader sprite, on a per-frame loop plus five
 * repeating timers. Construction starts those timers and registers a quality-manager callback that
 * sets a static flag. Update then consumes that flag on the next frame to refresh how other roles
 * look. Each frame, Update also steers the leader, refreshes monster visibility at a throttled
 * rate, drains pending role and monster loads, and applies queued hits. ProcessExtAction carries
 * out one extended action for the target stored in Global.Data.TargetNpcID, such as talking to an
 * NPC, fighting, gathering or using an item. The attack, stand, spell and move-to-cast helpers
 * change the leader's direction and action fields and report each action to the game layer through
 * Game.SpriteAction or ClientMoveSprite.
 */
using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.GoodsPack;
using AldaRix.GameEngine.Logic;
using static AldaRix.GameEngine.Network.GameInstance;
using AldaRix.GameEngine.Teleport;
using AldaRix.GameEngine.Utilities;
using AldaRix.Tools.AStar;
using AldaRix.UIEngine;
using Server.Data;
using Server.Tools;
using Server.Tools.AStarEx;
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using UnityEngine;

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        /// <summary>
        /// Calls Scene_Loaded from the constructor, so the timers are already running and the
        /// quality callback is already installed once the scene object exists.
        /// </summary>
        public GScene()
        {
            this.Scene_Loaded();
        }

        /// <summary>
        /// Creates and starts the scene timers with different periods: client heartbeat every 10 s,
        /// auxiliary and leader-moving every 1 s, ping every 2 s, and enemy tracing every 100 ms.
        /// ChatVoiceForServerTimer is not created here. It stays null until something else assigns
        /// it.
        /// </summary>
        protected void Scene_Loaded()
        {
            this.clientHeartTimer = new DispatcherTimer("clientHeartTimer");
            this.clientHeartTimer.Interval = TimeSpan.FromSeconds(10.0);
            this.clientHeartTimer.Tick = new DispatcherTimerEventHandler(this.clientHeartTimer_Tick);
            this.clientHeartTimer.Start();
            this.auxiliaryTimer = new DispatcherTimer("auxiliaryTimer");
            this.auxiliaryTimer.Interval = TimeSpan.FromMilliseconds(1000.0);
            this.auxiliaryTimer.Tick = new DispatcherTimerEventHandler(this.auxiliaryTimer_Tick);
            this.auxiliaryTimer.Start();
            this.LeaderMovingTimer = new DispatcherTimer("LeaderMovingTimer");
            this.LeaderMovingTimer.Interval = TimeSpan.FromMilliseconds(1000.0);
            this.LeaderMovingTimer.Tick = new DispatcherTimerEventHandler(this.LeaderMovingTick);
            this.LeaderMovingTimer.Start();
            this.PingTimer = new DispatcherTimer("PingTimer");
            this.PingTimer.Interval = TimeSpan.FromMilliseconds(2000.0);
            this.PingTimer.Tick = new DispatcherTimerEventHandler(this.PingTimeTick);
            this.PingTimer.Start();
            this.TraceEnemyTimer = new DispatcherTimer("TraceEnemyTimer");
            this.TraceEnemyTimer.Interval = TimeSpan.FromMilliseconds(100.0);
            this.TraceEnemyTimer.Tick = new DispatcherTimerEventHandler(this.TraceEnemyTimer_Tick);
            this.TraceEnemyTimer.Start();
            // The callback only raises a static flag, so the costly refresh of other roles runs
            // inside Update on the frame loop. Several quality changes within one frame are merged
            // into a single refresh.
            Action src = delegate()
            {
                GScene.mUpdateRoleVisible = true;
            };
            // Assigning with = replaces any handler already stored in OnMaxVisiblePlayerChanged
            // rather than adding to it.
            LGQualityManager.OnMaxVisiblePlayerChanged = src;
        }

        /// <summary>
        /// Runs once per frame. When Global.DisableInput is set, only leader steering, delayed move
        /// sending and selection updates are skipped. Visibility, loading lists, hits, the rival
        /// list and auto-mount still run.
        /// </summary>
        public void Update()
        {
            if (!Global.DisableInput)
            {
                // The leader's direction is recomputed and the buffered move message is flushed
                // only when the leader is allowed to move.
                if (Global.Data.LeaderCanMove)
                {
                    this.UpdateLeaderDirection(false);
                    this.SendDelayedMoveMessage();
                }
                this.UpdateSelectedObject();
            }
            // The flag is cleared before the refresh, so a quality change raised during the
            // refresh sets it again and triggers one more pass on the next frame.
            if (GScene.mUpdateRoleVisible)
            {
                GScene.mUpdateRoleVisible = false;
                this.UpdateOtherRoleVisible();
                this.UpdateOtherRoleWings();
                this.UpdateOtherRolePets();
                this.UpdateOtherRoleHunQi();
                this.UpdateOtherRoleShield();
                this.UpdateOtherRoleQiZhi();
                this.UpdateOtherRoleGuard();
            }
            // Throttles the monster visibility refresh. Example: at frame 100 the stored frame
            // becomes 120, and the test passes again only at frame 121. The refresh therefore runs
            // once every 21 frames. The stored frame is static, so every GScene instance shares
            // this throttle.
            if (Time.frameCount > GScene.mLastUpdateMonsterFrame)
            {
                GScene.mLastUpdateMonsterFrame = Time.frameCount + 20;
                this.UpdateMonsterVisible();
            }
            this.CreateMonsterInLoadingList();
            this.CreateRoleInLoadingList();
            this.DoHit();
            this.DoUifxHit();
            this.UpdateLeaderRivalList();
            this.UpdateLeaderAutoLoadMount();
        }

        /// <summary>
        /// Handles one ExtActionTypes value against Global.Data.TargetNpcID. Some cases end with
        /// return and others with break, but nothing follows the switch, so both simply end the
        /// call. Unknown values do nothing.
        /// </summary>
        private void ProcessExtAction(ExtActionTypes extAction)
        {
            // A value of zero means the limit has not been loaded yet. A configured
            // limitautofindnum of zero or less falls back to 10, so the limit is always positive
            // after the first call and the system parameter is read only once.
            if (this.MAX_PROCESS_ACTION_COUNT == 0)
            {
                int actionCountLimit = Global.SafeConvertToInt32(ConfigSystemParam.GetSystemParamByName("limitautofindnum", true));
                if (actionCountLimit > 0)
                {
                    this.MAX_PROCESS_ACTION_COUNT = actionCountLimit;
                }
                else
                {
                    this.MAX_PROCESS_ACTION_COUNT = 10;
                }
            }
            switch (extAction)
            {
            case ExtActionTypes.EXTACTION_NPCDLG:
            {
                // NPC sprites are found by TargetNpcID plus a fixed offset. The same offset is
                // applied again when the event arguments are filled below, so both places must
                // change together.
                int npcRoleID = 2130706432 + Global.Data.TargetNpcID;
                GSprite npcSprite = ObjectsManager.FindSprite(npcRoleID);
                Point npcPoint = new Point(0, 0);
                if (npcSprite != null)
                {
                    npcPoint = npcSprite.Coordinate;
                }
                else
                {
                    // When the NPC sprite is not loaded, its position comes from the map's NPC
                    // configuration instead.
                    npcPoint = ConfigMap.GetNPCPointByID(Global.Data.roleData.MapCode, Global.Data.TargetNpcID);
                }
                // Beyond 800 units, or when nobody subscribes to LeftButtonClickOnSprite, this
                // case does nothing. Otherwise the leader stands, faces the NPC, and a click with
                // ShowDlg set to true is raised as if the player had clicked the NPC.
                if (MovingUtils.InCircle(this.Leader.Coordinate, npcPoint, 800.0) && this.LeftButtonClickOnSprite != null)
                {
                    int direction = MovingUtils.GetDirectionByAspect(npcPoint.X, npcPoint.Y, this.Leader.Coordinate.X, this.Leader.Coordinate.Y);
                    this.Leader.Action = GActions.Stand;
                    // InstantStand is called only when the facing actually changes, to avoid
                    // sending an extra stand action.
                    if (direction != this.Leader.Direction)
                    {
                        this.InstantStand(direction);
                    }
                    SpriteNotifyEventHandler clickHandler = this.LeftButtonClickOnSprite;
                    GScene senderScene = this;
                    SpriteNotifyEventArgs spriteNotifyEventArgs = new SpriteNotifyEventArgs();
                    spriteNotifyEventArgs.RoleID = 2130706432 + Global.Data.TargetNpcID;
                    spriteNotifyEventArgs.SpriteType = GSpriteTypes.NPC;
                    spriteNotifyEventArgs.ShowDlg = true;
                    spriteNotifyEventArgs.ExtensionID = Global.Data.TargetNpcID;
                    clickHandler(senderScene, spriteNotifyEventArgs);
                    return;
                }
                break;
            }
            // Runs only when the leader has no locked target. The lock is stored both on the
            // leader and in Global.LockedSpriteID. StartAutoFight is called whether or not a
            // monster was found.
            case ExtActionTypes.EXTACTION_KILLMONSTER:
                if (this.Leader.LockedSpriteID == 0)
                {
                    GSprite monsterSprite = this.SeekMonsterToLock(false, Global.Data.TargetNpcID);
                    if (monsterSprite != null)
                    {
                        this.Leader.LockedSpriteID = monsterSprite.RoleID;
                        Global.LockedSpriteID = monsterSprite.RoleID;
                        this.SetLockDeco(monsterSprite, true);
                        if (this.LeftButtonClickOnSprite != null)
                        {
                            SpriteNotifyEventHandler clickHandler = this.LeftButtonClickOnSprite;
                            GScene senderScene = this;
                            SpriteNotifyEventArgs spriteNotifyEventArgs = new SpriteNotifyEventArgs();
                            spriteNotifyEventArgs.RoleID = monsterSprite.RoleID;
                            spriteNotifyEventArgs.SpriteType = monsterSprite.SpriteType;
                            spriteNotifyEventArgs.ShowDlg = false;
                            spriteNotifyEventArgs.ExtensionID = monsterSprite.ExtensionID;
                            clickHandler(senderScene, spriteNotifyEventArgs);
                        }
                    }
                    else
                    {
                        // When no monster matches, TargetNpcID is reset to -1, so StartAutoFight
                        // receives the same -1 that EXTACTION_ATTACKENEMY passes.
                        Global.Data.TargetNpcID = -1;
                    }
                    this.StartAutoFight(Global.Data.TargetNpcID);
                    // If the YongZhe task window is open, its effect state is switched off once
                    // auto-fight has begun.
                    YongZheTaskLogic yongZheTaskLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YongZheTask) as YongZheTaskLogic;
                    if (yongZheTaskLogic != null && yongZheTaskLogic.isOpen())
                    {
                        yongZheTaskLogic.SetTeXiaoState(false, 0);
                        return;
                    }
                }
                break;
            case ExtActionTypes.EXTACTION_GETGOODSPACK:
                Game.SpriteNotifyGetGoodsPack();
                return;
            // Gathering takes one of two paths. NPCs flagged IsGatherNPC use positions from the
            // map's npcs.Xml. Every other target is looked up among Global.Data.SystemMonsters.
            case ExtActionTypes.EXTACTION_CAIJI:
            {
                NPCInfoVO data = ConfigVO<NPCInfoVO>.Instance.GetData(Global.Data.TargetNpcID);
                if (data != null && data.IsGatherNPC)
                {
                    // int.Parse throws when the NPC entry has no numeric X or Y attribute.
                    XElement gameMapSettingsXml = ConfigMap.GetGameMapSettingsXml(Global.Data.roleData.MapCode, StringUtil.substitute("npcs.Xml", new object[0]));
                    if (gameMapSettingsXml != null)
                    {
                        XElement xelement = XmlManager.GetXElement(gameMapSettingsXml, "NPC", "Code", data.ID.ToString());
                        if (xelement != null)
                        {
                            int x = int.Parse(XmlManager.GetXElementAttributeStr(xelement, "X"));
                            int y = int.Parse(XmlManager.GetXElementAttributeStr(xelement, "Y"));
                            Point leaderCoordinate = Global.Data.GameScene.Leader.Coordinate;
                            // Gathering starts only within 400 units of the configured NPC
                            // position. StopCaiJi runs before StartCaiJi so that any earlier
                            // gather is ended before the new one begins.
                            if (!MovingUtils.InCircle(new Point(leaderCoordinate.X, Global.Data.GameScene.Leader.Coordinate.Y), new Point(x, y), 400.0))
                            {
                                return;
                            }
                            GameUIFrameLogic.GetInstance().StopCaiJi(false);
                            GameUIFrameLogic.GetInstance().StartCaiJi(data);
                            return;
                        }
                    }
                }
                else
                {
                    MonsterData monsterData = null;
                    // Starts far above any distance that can pass the 200-unit circle test, so the
                    // first live match always becomes the nearest.
                    int nearestDistance = 999999;
                    // TargetNpcID is first tried as a role ID key. If that fails, every system
                    // monster whose ExtensionID equals it, whose stored PosX/PosY lies within 200
                    // units and whose sprite is alive is compared, and the nearest by live sprite
                    // coordinate is kept. Example: live matches at 150 and 90 units give the one
                    // at 90.
                    if (!Global.Data.SystemMonsters.TryGetValue(Global.Data.TargetNpcID, out monsterData))
                    {
                        foreach (KeyValuePair<int, MonsterData> pair in Global.Data.SystemMonsters)
                        {
                            if (pair.Value.ExtensionID == Global.Data.TargetNpcID)
                            {
                                Point leaderCoordinate = Global.Data.GameScene.Leader.Coordinate;
                                if (MovingUtils.InCircle(new Point(leaderCoordinate.X, Global.Data.GameScene.Leader.Coordinate.Y), new Point(pair.Value.PosX, pair.Value.PosY), 200.0))
                                {
                                    GSprite gatherSprite = ObjectsManager.FindSprite(pair.Value.RoleID);
                                    if (gatherSprite != null)
                                    {
                                        if (gatherSprite.IsDeath || gatherSprite.VLife <= 0.0)
                                        {
                                            MUDebug.LogError(new string[]
                                            {
                                                "找到一只 死亡的 采集怪物  执行跳过"
                                            });
                                        }
                                        else
                                        {
                                            int monsterDistance = (int)MovingUtils.GetTwoPointDistance(Global.Data.GameScene.Leader.Coordinate, gatherSprite.Coordinate);
                                            if (monsterDistance < nearestDistance)
                                            {
                                                monsterData = pair.Value;
                                                nearestDistance = monsterDistance;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (monsterData != null)
                    {
                        // A found monster is gathered only when its MonsterVO config marks it
                        // IsGatherMonster. Otherwise the case just ends.
                        if (ConfigVO<MonsterVO>.Instance.GetData(monsterData.ExtensionID) != null && ConfigVO<MonsterVO>.Instance.GetData(monsterData.ExtensionID).IsGatherMonster)
                        {
                            GameUIFrameLogic.GetInstance().StopCaiJi(false);
                            Game.SpriteStartCaiji(monsterData.RoleID);
                            return;
                        }
                    }
                    else
                    {
                        // Limits retries when no gather target is found. With a limit of 10, the
                        // first ten calls raise the count from 0 to 10 and may press the WuZiCaiJi
                        // task button. The eleventh call sees 10, resets the count to 0 and
                        // returns without pressing it.
                        if (this.ProcessActionCount >= this.MAX_PROCESS_ACTION_COUNT)
                        {
                            this.ProcessActionCount = 0;
                            return;
                        }
                        this.ProcessActionCount++;
                        if (TaskManager.CurrDoTask == TaskClasses.WuZiCaiJi)
                        {
                            TaskBoxMiniUILogic taskBoxMiniUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
                            if (taskBoxMiniUILogic != null && taskBoxMiniUILogic.isOpen())
                            {
                                taskBoxMiniUILogic.ButtonClick(TaskClasses.WuZiCaiJi);
                                return;
                            }
                        }
                    }
                }
                break;
            }
            case ExtActionTypes.EXTACTION_ATTACKENEMY:
                this.StartAutoFight(-1);
                return;
            case ExtActionTypes.EXTACTION_USEGOOD:
            {
                // The goods ID is parsed from PropsName1 of the next main task. If the leader has
                // no such item, a hint with its title is shown. Otherwise one item is used.
                TaskVO taskVO = GameFramework.Logic.Super.FindNextTask(TaskClasses.Main);
                int goodsID = int.Parse(taskVO.PropsName1);
                GoodsData goodsDataByID = GoodsManager.GetGoodsDataByID(goodsID);
                if (goodsDataByID == null)
                {
                    GameFramework.Logic.Super.HintMainText(string.Format(Localization.Get("STR_BUZUWUFAWANCHENG2239"), ConfigVO<GoodVO>.Instance.GetData(goodsID).Title), goodsID, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                else
                {
                    Game.SpriteUseGoods(goodsDataByID.Id, goodsID, 1);
                }
                return;
            }
            // Only clears the following flag. Nothing else happens for this action here.
            case ExtActionTypes.EXTACTION_AUTOFOLLOW:
                this.mIsFollowingTarget = false;
                break;
            case ExtActionTypes.EXTACTION_XUNBAO:
                Game.CMD_SPR_USE_TREASUREMAP_Request(Global.Data.CangBaoTuDBID);
                return;
            default:
                return;
            }
        }

        /// <summary>
        /// Returns false without acting when the leader is frozen, or when the locked sprite exists
        /// but is not hostile under the current map's PK mode. Otherwise it fires the auto-selected
        /// skill unless a magic is still waiting. It sends the attack action (code 3) only when
        /// attackNum is not -1, and returns true even if neither of those happened.
        /// </summary>
        private bool InstantAttack(double direction, int yAngle, Point to, Point targetPos, int attackNum, bool shiftPressed = false)
        {
            if (Global.IsDongJieSprite(this.Leader))
            {
                return false;
            }
            if (this.Leader.LockedSpriteID != 0)
            {
                GSprite gsprite = ObjectsManager.FindSprite(this.Leader.LockedSpriteID);
                if (gsprite != null && !Global.IsOpposition(this.Leader, gsprite, false, this.CurrentMapData.PKMode))
                {
                    return false;
                }
            }
            if (!this.IsMagicWaiting(this.Leader.Occupation))
            {
                int autoUseSkillID = this.GetAutoUseSkillID(shiftPressed);
                this.DoMagicAttack(autoUseSkillID, targetPos, this.Leader.LockedSpriteID, false, true);
            }
            if (attackNum != -1)
            {
                // The double direction is truncated to int for the sprite but passed unchanged to
                // Game.SpriteAction.
                this.Leader.Direction = (int)direction;
                this.Leader.Action = GActions.Attack;
                this.Leader.YAngle = yAngle;
                Game.SpriteAction(direction, 3, to, targetPos, yAngle, new Point(0, 0));
            }
            return true;
        }

        private void InstantSite()
        {
        }

        /// <summary>
        /// Removes the leader's storyboard so that any running movement stops, then sends the stand
        /// action (code 0). Directions outside 0..7, including the default of -1, keep the current
        /// facing.
        /// </summary>
        private void InstantStand(int direction = -1)
        {
            StoryBoard.RemoveStoryBoard(this.Leader.RoleID);
            if (direction >= 0 && direction <= 7)
            {
                this.Leader.Direction = direction;
            }
            Game.SpriteAction(this.Leader.Direction, 0, this.Leader.Coordinate, this.Leader.EnemyTarget, this.Leader.YAngle, new Point(0, 0));
        }

        /// <summary>
        /// Does nothing while the leader has a storyboard running. The facing comes from the target
        /// sprite when TargetSpriteID is set and the sprite is found, otherwise from EnemyTarget
        /// unless notChangeDirection is true. If TargetSpriteID is set but the sprite is missing,
        /// the current facing is kept.
        /// </summary>
        private void SpellCasting(GSprite magicer, int magicCode, bool notChangeDirection = false)
        {
            if (StoryBoard.ContainStoryBoard(this.Leader.RoleID))
            {
                return;
            }
            int direction = magicer.Direction;
            Quaternion rotation = this.Leader.Rotation;
            if (magicer.TargetSpriteID != 0)
            {
                GSprite gsprite = ObjectsManager.FindSprite(magicer.TargetSpriteID);
                if (gsprite != null)
                {
                    Point coordinate = gsprite.Coordinate;
                    direction = MovingUtils.GetDirectionByAspect(coordinate.X, gsprite.Coordinate.Y, magicer.Coordinate.X, magicer.Coordinate.Y);
                    rotation = this.CalcRotation(magicer, gsprite.Coordinate);
                }
            }
            else if (!notChangeDirection)
            {
                Point enemyTarget = magicer.EnemyTarget;
                direction = MovingUtils.GetDirectionByAspect(enemyTarget.X, magicer.EnemyTarget.Y, magicer.Coordinate.X, magicer.Coordinate.Y);
                rotation = this.CalcRotation(magicer, magicer.EnemyTarget);
            }
            magicer.Direction = direction;
            magicer.Rotation = rotation;
            // When FakeZhanShiChongZhuang returns true, it has handled the cast itself, so the
            // magic action (code 6) is not sent and Action is not set to Magic.
            if (this.FakeZhanShiChongZhuang(direction, magicer, magicCode))
            {
                return;
            }
            Game.SpriteAction(direction, 6, magicer.Coordinate, magicer.EnemyTarget, magicer.YAngle, new Point(0, 0));
            magicer.Action = GActions.Magic;
        }

        /// <summary>
        /// Moves the sprite toward the target until it is inside the magic range, and marks
        /// IsMagicMove so the later move can be told apart from a normal walk. A live target
        /// sprite's position overrides targetPos.
        /// </summary>
        private void MoveToCasting(GSprite sprite, Point targetPos, int magicRange)
        {
            if (sprite.TargetSpriteID != 0)
            {
                GSprite gsprite = ObjectsManager.FindSprite(sprite.TargetSpriteID);
                if (gsprite != null)
                {
                    targetPos = gsprite.Coordinate;
                }
            }
            sprite.IsMagicMove = true;
            // The sprite's grid is taken before the move so it can be compared with the final
            // destination grid.
            Point spriteGrid = this.CurrentMapData.CentiMeter2Grid(sprite.Coordinate);
            int offsetX = sprite.Coordinate.X - targetPos.X;
            int offsetY = sprite.Coordinate.Y - targetPos.Y;
            float targetDistance = Mathf.Sqrt((float)(offsetX * offsetX + offsetY * offsetY));
            // The stop point lies inside the range by a random margin of 51 to 100, since the
            // integer Range excludes its upper bound. Example: sprite at (1000,0), target at
            // (0,0), range 500, margin 80. Then stopDistance is 420 and the destination becomes (420,0).
            int stopDistance = magicRange - UnityEngine.Random.Range(51, 101);
            targetPos.X += (int)(offsetX / targetDistance * (float)stopDistance);
            targetPos.Y += (int)(offsetY / targetDistance * (float)stopDistance);
            Point targetGrid = this.CurrentMapData.CentiMeter2Grid(targetPos);
            // A stop point on an obstruction is replaced by a walkable grid around it, and its
            // position is converted back from that grid.
            if (this.CurrentMapData.OnObstructionByGrid(targetGrid))
            {
                targetGrid = this.CurrentMapData.GetWalkableGridAround(targetGrid);
                targetPos = this.CurrentMapData.Grid2CentiMeter(targetGrid);
            }
            // When the destination is in the sprite's own grid, the move target becomes the
            // sprite's current coordinate, so it does not shift within the cell.
            if (targetGrid == spriteGrid)
            {
                targetPos = sprite.Coordinate;
            }
            this.ClientMoveSprite(sprite, targetPos, 2, 0);
        }

        /// <summary>
        /// Casts at once when the leader is in range, when nothing is selected, or when the
        /// leader's MagicID already equals magicCode. Otherwise the leader walks into range and the
        /// skill is kept in SkillAttackWaitingID. DoAttackOK is set in both cases.
        /// </summary>
        private void MagicAttack(int magicCode, int magicRange, bool notChangeDirection = false)
        {
            if (this.CanSpellCasting(magicRange) || this.SelectedSprite == null || (this.Leader != null && this.Leader.MagicID == magicCode))
            {
                Game.SpriteMagicCode(magicCode, this.Leader.EnemyTarget);
                this.SpellCasting(this.Leader, magicCode, notChangeDirection);
            }
            else
            {
                this.MoveToCasting(this.Leader, this.Leader.EnemyTarget, magicRange);
                this.SkillAttackWaitingID = magicCode;
            }
            this.DoAttackOK = true;
        }

        private const float PickUpDeltaTime = 10f;

        private const int AutoPickUpQuality = 3;

        /// <summary>
        /// Counts consecutive gather attempts that found no target. It is compared against
        /// MAX_PROCESS_ACTION_COUNT and reset to 0 when the limit is reached.
        /// </summary>
        private int ProcessActionCount;

        /// <summary>
        /// Zero until ProcessExtAction first loads it. After that it is always positive.
        /// </summary>
        private int MAX_PROCESS_ACTION_COUNT;

        private bool DoAttackOK;

        private bool InitLimitValue;

        private bool NoHintNoDrugGoBack;

        private long LastFindMonsterCmdTicks;

        private SettingMapVO settingVO;

        private int[] ZhaoHuanSkills;

        private int[] AutoDrinkAddLifeVGoodsIDs;

        private int[] AutoDrinkAddLifeVGoodsLevels;

        private int[] AutoDrinkAddMagicVGoodsIDs;

        private int[] AutoDrinkAddMagicVGoodsLevels;

        private int[] GuaJiGoAwayGoodsIDs;

        private float buyTime;

        private int leaderX;

        private int leaderY;

        private const float TICK_POS_INTERVAL = 0.5f;

        private const float limitMax = 15f;

        private float EndPickTime;

        private float lastPickTime;

        private GameObject player;

        private float LastProcessTicks;

        private long LastDateTimeTicks;

        private int TimeSyncCounter;

        private long LastUpdateUITicks;

        private bool mIsFollowingTarget;

        private CopyTeamMemberData mFollowTeamateData;

        private float mNextCheckTargetPosTime;

        private float mSqrFollowFightRange;

        private float mSqrFollowRange;

        public GGoodsPack ToOpenGoodsPack;

        private int _PressJoystickCount;

        private long BeforeSkillTime;

        protected int LastEventTicks;

        protected bool bLastJudgeSafeRegion;

        private long LastClientHearTicks;

        private int mLastMountID;

        private float mNextLoadMountTime;

        private bool enableUseMount;

        private bool enableMountBattle;

        private float _AutoLoadMountInterval;

        private ListView<GTeleport> _listAllGTeleport;

        private int HitSkillId;

        /// <summary>
        /// Public and static, so hits queued here are shared by every GScene instance.
        /// </summary>
        public static ListView<HitDate> HitLst = new ListView<HitDate>();

        private static ListView<GScene.HitUifxDate> HitUifxList = new ListView<GScene.HitUifxDate>();

        /// <summary>
        /// Two clip paths for critical-hit sounds. Any code that picks a clip by index must stay
        /// within these two entries.
        /// </summary>
        private static readonly string[] CriticSoundPaths = new string[]
        {
            "Audio/Injured/baoji_man.mp3",
            "Audio/Injured/baoji_woman.mp3"
        };

        private static readonly int GridNum = 8;

        /// <summary>
        /// Static frame number after which the monster visibility refresh may run again. It is
        /// shared across all instances.
        /// </summary>
        private static int mLastUpdateMonsterFrame = 0;

        private static int mVisibleMonsterCount;

        private PathFinderFast pathFinderFast;

        private float mLastSendedMoveTime;

        /// <summary>
        /// This flag, together with mIntendMovePos, mIntendMoveAction and mIntendExtAction, holds a
        /// move that has not yet been sent. SendDelayedMoveMessage is called from Update only while
        /// the leader can move.
        /// </summary>
        private bool mHaveUnsendMoveMsg;

        private Point mIntendMovePos;

        private int mIntendMoveAction;

        private int mIntendExtAction;

        private int tryMoveSizeByLifeEmpty;

        private float tryMoveReconnectStartTime;

        private float toastStartTime;

        public static int VisibleOtherWings;

        private static int mVisibleOtherRoleCount = 0;

        private int mLastLeaderXCheckOtherRole;

        private int mLastLeaderYCheckOtherRole;

        /// <summary>
        /// Set by the quality callback and cleared by Update once the role visibility refresh runs.
        /// </summary>
        public static bool mUpdateRoleVisible = false;

        private int mSelectedSpriteID;

        private GGoodsPack SelectedGoodsPack;

        protected int SelectedSpriteTicks;

        private GSprite LastSelectedSprite;

        private bool HintNotUseAttack;

        public MapConversionEventHandler MapConversion;

        /// <summary>
        /// Raised by ProcessExtAction for NPC dialogs and monster locks, and checked for null
        /// before each raise.
        /// </summary>
        public SpriteNotifyEventHandler LeftButtonClickOnSprite;

        public SpriteNotifyEventHandler SpriteDeadNotify;

        public GoodsPackNotifyEventHandler GoodsPackNotify;

        public SpriteNotifyEventHandler SpriteStallNotify;

        public EventHandler EndAutoFightNotifiy;

        public SpriteNotifyEventHandler KillSpriteNotify;

        public EventHandler AutoFightingNoDrugNotfiy;

        public SafeRegionNotfiyEventHandler SafeRegionNotfiy;

        public StateNotifyEventHandler AutoFindRoadDecoNotify;

        public StateNotifyEventHandler AutoFightDecoNotify;

        public StateNotifyEventHandler AutoFollowDecoNotify;

        public NotifyYuZhouJiaSuEventHandler NotifyYuZhouJiaSuCheat;

        public DisableInputEvent m_DisableInputEvent;

        private bool mEnableChangMap = false;

        public GMapData CurrentMapData;

        private int MaxMapItemCount;

        private Point _SectionCenter;

        private bool IsInSafeRegion;

        private double LeftButtonClickTicks;

        private bool LeftButtonDown;

        private double LeftButtonDownTick;

        private int LeftButtonDownMoveCount;

        private double LastShiftTicks;

        private uint CurrentKey;

        /// <summary>
        /// -1 means no skill is waiting. MagicAttack stores the skill code here when the leader has
        /// to walk into range first.
        /// </summary>
        private int SkillAttackWaitingID = -1;

        private bool ShiftIsPressed;

        private LeaderSprite mLeader;

        private int ExternalWaitingSkillID = -1;

        private bool FirstJugeSafeRegion = true;

        private string LimitSafeValueKey = string.Empty;

        private Point LeaderCenterPoint = new Point(-1, -1);

        private int AutoFightTargetMonsterID = -1;

        public int AttackingMeMonsterID = -1;

        private int CurrentFintMonsterSlot = 1;

        private Dictionary<int, int> SkillBuffList = new Dictionary<int, int>();

        private int ExternalQueueSkillID = -1;

        private int HasHintMagicNotEnoughSkillID = -1;

        private double Direction;

        private int CallMonsterID = -1;

        private double LastCallMonsterTicks;

        private long LastAutoUseSkillManagerTicks = 100L;

        private int CurrMapCode = -1;

        private bool CanAutoDrinkBlood = true;

        private bool CanAutoDrinkMagic = true;

        private Point LeaderReportPos = new Point(0, 0);

        private Point LeaderPetReportPos = new Point(0, 0);

        private Point LeaderBiaoCheReportPos = new Point(0, 0);

        /// <summary>
        /// A field initializer, so it runs before the constructor body and holds the timer value
        /// from when the scene was created.
        /// </summary>
        private int LeaderReportTicks = Global.GetMyTimer();

        private int Count = -1;

        protected DispatcherTimer auxiliaryTimer;

        protected DispatcherTimer LeaderMovingTimer;

        protected DispatcherTimer PingTimer;

        protected DispatcherTimer clientHeartTimer;

        protected DispatcherTimer TraceEnemyTimer;

        protected DispatcherTimer ChatVoiceForServerTimer;

        private Dictionary<int, GameObject> mSceneActiveDecorations = new Dictionary<int, GameObject>();

        private Point mLastTargetGrid = new Point(0, 0);

        private int mLastTargetMapCode = -1;

        private int _LastDir = -1;

        private Vector2 LastJoyPosition = Vector2.zero;

        private int _RotateAngle = -1;

        private int _RotateDirection = -1;

        /// <summary>
        /// A layer mask combining the five named UI layers, computed once for each scene instance.
        /// </summary>
        private int mUILayerMask = LayerMask.GetMask(new string[]
        {
            "MUUI",
            "UI",
            "GUI",
            "DecorationUI",
            "UIScene"
        });

        private int AutoSelectSkillID = -1;

        private int publicSkillID = -1;

        protected int LastTeleportKey = -1;

        private Dictionary<int, float> LeaderRivalList = new Dictionary<int, float>();

        private List<int> tempRemoveList = new List<int>();

        private int lastMapCode = -1;

        private ListView<BurstMonsterItem> mMonsterLoadingList = new ListView<BurstMonsterItem>();

        private List<ANode> path = new List<ANode>();

        private DictionaryView<int, GGoodsPack> pickableGoodsPacks = new DictionaryView<int, GGoodsPack>();

        private List<int> abPath = new List<int>();

        private ListView<OtherRoleItem> mOtherRoleLoadingList = new ListView<OtherRoleItem>();

        private ListView<OtherRoleSprite> mDeleteList = new ListView<OtherRoleSprite>(32);

        private List<GSprite> CentShowList = new List<GSprite>();

        private List<GSprite> OutShowList = new List<GSprite>();

        private List<GSprite> AllOtherList = new List<GSprite>();

        private bool mIsLeaderVisible = true;

        private bool mIsOtherRoleVisible = true;

        private bool mIsMonsterVisible = true;

        private Point CurDestinationPos = new Point(0, 0);

        private Point PreAttackWaitingMovePos = new Point(-1, -1);

        private Point ShiftAttackWaitingPos = new Point(-1, -1);
    }
}
