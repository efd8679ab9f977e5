/*
 * Drives the leader's automatic travel across maps, automatic pickup of goods packs, and the
 * periodic timer handlers for ping checks, time sync, auto fight, auto sit and auto skills.
 * AutoFindRoad and AutoFindRoadToMap cancel any earlier route and build a route list in
 * Global.Data.AutoRoadItemsList, with one item per map. ProcessAutoFindRoad then walks the leg
 * that belongs to the current map. CancelAutoFindRoad clears that list along with its grid offset,
 * extra action and cancel count, and stops the leader's StoryBoard movement.
 * UpdateAutoFindWayOnPartMap draws the route on the area navigation panel, or erases it, so the
 * panel matches the list after each start or cancel.
 */
namespace AldaRix.GameEngine.Scene
{
	using AldaRix.Drawing;
	using AldaRix.GameEngine.Data;
	using AldaRix.GameEngine.GameCore;
	using AldaRix.UIEngine;
	using AldaRix.GameEngine.GoodsPack;
	using AldaRix.GameEngine.Logic;
	using AldaRix.GameEngine.Network;
	using AldaRix.GameEngine.Utilities;
	using AldaRix.GameFramework;
	using AldaRix.GameFramework.Logic;
	using static AldaRix.GameFramework.Logic.Super;
	using Server.Tools.AStarEx;
	using AldaRix.Tools;
	using ICSharpCode.SharpZipLib.Zip;
	using ProtoBuf;
	using ProtoBuf.Meta;
	using Server.Data;
	using Server.Tools;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using UnityEngine;
	using Scene = AldaRix.GameEngine.Scene;

    public partial class GScene
	{
        /// <summary>
        /// Buys the given goods from the store with Money1 and keeps a 3-second gap between
        /// purchase requests. Nothing is sent for an id of zero or less.
        /// </summary>
        private void BuyGoodsId(int magicGuaJiGoAwayGoodsID)
        {
            if (magicGuaJiGoAwayGoodsID <= 0)
                return;
            if (Time.time - this.buyTime <= 3)
                return;
            int salesID = 0;
            int cost = 0;
            int count = 0;
            // Only the first entry with MoneyType 1 is considered, because the loop breaks on it
            // whether or not it is affordable. Entries with any other money type are skipped.
            List<ShopGoodsInfoMini> goods = GameStore.instance.GetFrequentlyUseGoods(magicGuaJiGoAwayGoodsID, GameStore.StoreType.None);
            if (goods != null)
            {
                for (int i = 0; i < goods.Count; i++)
                {
                    if (goods[i].MoneyType == 1)
                    {
                        if (goods[i].Price <= Global.Data.roleData.Money1)
                        {
                            // Buys as many as Money1 covers, up to 99. For example, Money1 250 at
                            // Price 20 gives 250 / 20 = 12.
                            count = Mathf.Min(99, (int)(Global.Data.roleData.Money1 / goods[i].Price));
                            salesID = goods[i].SalesID;
                            // The entry's NewMallID is held in cost and passed as the first
                            // argument of BuyStoreGoods. A value of zero or less there stops the
                            // purchase.
                            cost = goods[i].NewMallID;
                        }
                        break;
                    }
                }
            }
            if (cost > 0 && salesID > 0 && count > 0)
            {
                // The time is stamped only when a request is actually sent, so a failed lookup
                // does not start the 3-second wait.
                this.buyTime = Time.time;
                GameInstance.Game.BuyStoreGoods(cost, count, salesID, 1);
            }
        }
        #region 自动捡拾

        /// <summary>
        /// A null defender can never be hit, and a negative distance means there is no range limit.
        /// Otherwise the distance between the two coordinates is truncated to an int and compared
        /// with the range, inclusive.
        /// </summary>
        private bool CanAttack(GSprite attacker, GSprite defenser, int distance)
        {
            if (defenser == null)
            {
                return false;
            }
            if (distance < 0)
            {
                return true;
            }
            int twoPointDistance = (int)MovingUtils.GetTwoPointDistance(attacker.Coordinate, defenser.Coordinate);
            return twoPointDistance <= distance;
        }

        /// <summary>
        /// The skill's reach from its AttackDistance; -1 (no limit) when the skill or its reach is unknown.
        /// </summary>
        private int GetSkillAttackGridNum(int skillID)
        {
            MagicInfoVO vo = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
            return null == vo ? -1 : Global.GetMagicCode(vo.AttackDistance, Leader);
        }

        /// <summary>
        /// The leader starts the action (collecting, planting, ...).
        /// </summary>
        public void DoAction(GActions action)
        {
            if (null != Leader)
                Leader.Action = action;
        }

        /// <summary>
        /// Reports whether a leader exists and its current action is Sit.
        /// </summary>
        private bool IsSittingNow()
        {
            return null != Leader && Leader.Action == GActions.Sit;
        }

        private void StandNow()
        {
            DoAction(GActions.Stand);
        }

        /// <summary>
        /// Whether the leader's magic covers what the skill uses (法术不足 otherwise).
        /// </summary>
        private bool SkillNeedMagicVOk(int skillID)
        {
            int needMagicV = MagicInfoVO.GetSkillUsedMagicV(Global.Data.roleData.Occupation, skillID, 1);
            return needMagicV <= 0 || Global.Data.roleData.MagicV >= needMagicV;
        }

        /// <summary>
        /// The skill auto-fight uses by default; the server is told when it changes.
        /// </summary>
        public void SetDefaultSkillID(int skillID)
        {
            // Skips the server call when the skill is already the default, so repeated calls with
            // the same id send nothing.
            if (Global.Data.roleData.DefaultSkillID == skillID)
                return;
            Global.Data.roleData.DefaultSkillID = skillID;
            GameInstance.Game.SpriteModDefSkillID(skillID);
        }

        /// <summary>
        /// Runs one step of automatic pickup. It returns true while a pickup walk is in progress or
        /// has just been started, and false when nothing is being picked up.
        /// </summary>
        private bool PickUp()
        {
            // No pickup starts while the leader is attacking or jumping, while CgCtrl reports any
            // entries, or while casting a skill whose move type is not MoveAndRotate.
            if (this.Leader.Action == GActions.Magic && this.Leader.SkillMoveType != GSkillMoveType.MoveAndRotate)
            {
                return false;
            }
            if (this.Leader.Action == GActions.Attack)
            {
                return false;
            }
            if (this.Leader.Action == GActions.Jump)
            {
                return false;
            }
            if (AldaRix.GameFramework.Logic.Super.CgCtrl.GetCount() > 0)
            {
                return false;
            }
            if (!IsAutoPickMap())
                return false;
            // Pickup needs both a pickable pack and active auto fight. Leaving this way stamps
            // lastPickTime, but the picking flag is cleared only when no pack is left.
            if (!HasPickableGoodsPack || !Global.IsAutoFighting())
            {
                if (!HasPickableGoodsPack)
                {
                    Global.Data.isPickingUp = false;
                }
                lastPickTime = Time.time;
                return false;
            }
            GGoodsPack goodsPack = null;
            // Watchdog for a walk already under way: each change in the leader's coordinates
            // pushes the deadline 1 s ahead. If the leader then stands still for more than 1 s,
            // picking ends.
            if (Global.Data.isPickingUp)
            {
                if (leaderX != Leader.Coordinate.X || leaderY != Leader.Coordinate.Y)
                {
                    leaderX = Leader.Coordinate.X;
                    leaderY = Leader.Coordinate.Y;
                    EndPickTime = Time.time + 1;
                }
                else if (Time.time > EndPickTime)
                {
                    Global.Data.isPickingUp = false;
                    return false;
                }
                return true;
            }
            else
            {
                // With a full bag, only a pack chosen by GetAutoUseGoodsPack is sought. Otherwise
                // the nearest pickable pack is searched within 5 of the leader's position, with
                // the coordinates divided by 100 first.
                if (GoodsManager.IsBagFull())
                {
                    goodsPack = this.GetAutoUseGoodsPack();
                }
                else
                {
                    goodsPack = this.GetNearestPickableGoodsPack(this.Leader.Coordinate.X / 100, this.Leader.Coordinate.Y / 100, 5);
                }
                if (goodsPack != null)
                {
                    // An unreachable pack, or a failed move to it, removes the chosen pack at
                    // its own position, so the same one is not chosen again and again.
                    if (!CanWalk(CurrentMapData.CentiMeter2Grid(goodsPack.Coordinate), Leader))
                    {
                        RemoveGoodsPackAtPos(goodsPack.Coordinate);
                        Global.Data.isPickingUp = false;
                        return false;
                    }
                    if (!Global.Data.GameScene.ClientMoveSprite(this.Leader, goodsPack.Coordinate, 1, 7))
                    {
                        RemoveGoodsPackAtPos(goodsPack.Coordinate);
                        Global.Data.isPickingUp = false;
                        return false;
                    }
                    // Clears the locked target so the walk to the pack is not redirected toward a
                    // sprite.
                    this.Leader.LockedSpriteID = 0;
                    Global.Data.isPickingUp = true;
                    return true;
                }
            }
            Global.Data.isPickingUp = false;
            return false;
        }

        /// <summary>
        /// A map with no SettingMapVO entry allows auto pickup. Only ForgetCollect equal to 1 turns
        /// it off.
        /// </summary>
        private bool IsAutoPickMap()
        {
            SettingMapVO map = ConfigVO<SettingMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
            if (map == null)
                return true;
            return map.ForgetCollect != 1;
        }
        #endregion

        /// <summary>
        /// Starts automatic travel to pos on mapCode and returns true once travel or a map transfer
        /// has begun. Any earlier auto fight and route are cancelled first.
        /// </summary>
        public bool AutoFindRoad(int mapCode, Point pos, int gridOffset = 0, ExtActionTypes extActionType = ExtActionTypes.EXTACTION_NONE, int mapLineID = -1, bool needChangeMap = true)
		{
			if (Global.Data.AutoFightData.FollowFighting)
			{
				return false;
			}
			// A line switch is requested when the wanted line differs from the current one, and
			// the route is planned anyway.
			if (mapLineID > 0 && AldaRix.GameEngine.Logic.Global.Data.roleData.MapInstID != mapLineID)
			{
				AldaRix.GameEngine.Network.GameInstance.Game.ChangeMapLine(AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode, mapLineID);
			}
			SettingMapVO settingMap = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);
			if (settingMap != null && AldaRix.GameEngine.Logic.Global.Data.roleData.Level < settingMap.Level)
			{
				AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DENGJIBUZUWUFA2247"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return false;
			}
			if (Global.IsDongJieSprite(this.Leader))
			{
				return false;
			}
			if (Global.IsAutoFighting())
			{
				this.CancelAutoFight(0, false);
			}
			// Any route already running is cleared before the new one is built, so only one route
			// is held at a time.
			this.CancelAutoFindRoad(true);
			if (Global.Data.roleData.NewLifeV <= 0L)
			{
				return false;
			}
			Point newPos = pos;
			if (mapCode == this.MapCode && this.CurrentMapData != null)
			{
				// On the current map, the target is moved to a walkable grid near it and turned
				// back into coordinates, so it lands on a grid multiple. For example, with
				// GridSizeX 100, pos.X 1250 becomes grid 12 and then 1200, if that grid is
				// walkable.
				newPos = this.CurrentMapData.GetWalkableGridAround(new Point(pos.X / this.CurrentMapData.GridSizeX, pos.Y / this.CurrentMapData.GridSizeY));
				newPos = new Point(newPos.X * this.CurrentMapData.GridSizeX, newPos.Y * this.CurrentMapData.GridSizeY);
			}
			Global.Data.AutoRoadItemsList = Global.FindAutoRoadItems(mapCode, newPos);
			Global.Data.AutoRoadCancelNum = 0;
			if (Global.Data.AutoRoadItemsList == null || Global.Data.AutoRoadItemsList.Count <= 0)
			{
				// When no auto route exists, a KuaFu target on another map falls back to
				// FindRoadItems, but only when the leader is not already on a KuaFu map. Any other
				// empty result reports that the target is unreachable and fails.
				if (Global.isKuaFuMap(mapCode, true) && mapCode != this.MapCode)
				{
					if (!Global.isKuaFuMap(this.MapCode, true))
					{
						Global.Data.AutoRoadItemsList = Global.FindRoadItems(mapCode, newPos);
					}
				}
				else
				{
					AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_MUBIAOWEIZHIBUKE2248"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
					return false;
				}
			}
			this.Leader.LockedSpriteID = 0;
			Global.Data.AutoRoadGridOffset = gridOffset;
			Global.Data.AutoRoadExtActionType = extActionType;
			this.Leader.ExtAction = extActionType;
			// Raises the route-start notification (state 0) before any transfer or walking begins.
			this.ContinueAutoFindRoadDeco();
			if (Global.CanAutoUseHorse() && mapCode != Global.Data.roleData.MapCode)
			{
				Global.QuickUseHorse();
			}
			if (needChangeMap && mapCode != this.MapCode)
			{
				// A map transfer is tried only in a Normal scene UI class or on a KuaFu map. It is
				// free when the VIP level reaches the VIPChuanSong parameter. Otherwise it costs
				// the map's ShiJieChuanSong, or 2000 when the map has no config, paid from Money1.
				if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.Normal || Global.isKuaFuMap(-1, true))
				{
					SettingMapVO settingMapVo = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);
					int jinbi = 2000;
					if (settingMapVo != null)
						jinbi = settingMapVo.ShiJieChuanSong;
					string vipText = ConfigSystemParam.GetSystemParamByName("VIPChuanSong", true);
					bool bVipZhuanSong = VipManager.GetVIPLeve() < Convert.ToInt32(vipText) ? false : true;
					if (bVipZhuanSong || jinbi <= Global.Data.roleData.Money1)
					{
						// After a transfer request succeeds, the route is rebuilt for the
						// destination and true is returned without walking. A failed transfer
						// falls through to walking on foot.
						bool ret = this.TransToMap(mapCode);
						if (ret)
						{
							if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.Normal)
							{
								Global.Data.AutoRoadItemsList = Global.FindRoadItems(mapCode, newPos);
							}
							else
							{
								Global.Data.AutoRoadItemsList = Global.FindAutoRoadItems(mapCode, newPos);
							}
							return true;
						}
					}
					else
					{
						AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_JINBIBUZUWUFA2249"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
					}
				}
			}
			// When walking starts while the leader is in the Attack state with a move type other
			// than MoveAndRotate, the leader is forced into Move so the attack state does not keep
			// it in place.
			if (this.ProcessAutoFindRoad() && this.Leader.RoleAction.GetCurrentState() == ActionState.Attack && this.Leader.SkillMoveType != GSkillMoveType.MoveAndRotate)
			{
				this.Leader.RoleAction.ForceSetSpriteState(ActionState.Move);
			}
			this.UpdateAutoFindWayOnPartMap();
			return true;
		}

		/// <summary>
		/// Checks each condition for a world-map transfer and sends the request. A true result
		/// means the request was sent, not that the map has changed.
		/// </summary>
		private bool TransToMap(int mapCode)
		{
			if (Global.CloseLianZhanGuWu)
			{
				// While CloseLianZhanGuWu is set, only map codes 10, 11, 20 and 21 may be
				// transferred to.
				if (mapCode != 10 && mapCode != 11 && mapCode != 20 && mapCode != 21)
				{
					AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DITUSHANGWEIKAIFANG2250"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
					return false;
				}
			}
			if (PlayZone.GetInstance().scene.Leader.Action == GActions.ChuanGong)
			{
				AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHENGZAILINGHUNCHUANDAO2251"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return false;
			}
			SettingMapVO settingMapVo = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);
			int jinbi = 2000;
			if (settingMapVo != null)
				jinbi = settingMapVo.ShiJieChuanSong;
			string vipText = ConfigSystemParam.GetSystemParamByName("VIPChuanSong", true);
			bool bVipZhuanSong = VipManager.GetVIPLeve() < Convert.ToInt32(vipText) ? false : true;
			// Uses the same VIP-or-Money1 cost rule as AutoFindRoad, with the same 2000 default.
			if (!bVipZhuanSong && jinbi > Global.Data.roleData.Money1)
			{
				AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_JINBIBUZUWUFA2249"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return false;
			}
			// A true result from OnPreChangeMap stops the transfer.
			if (PlayZone.OnPreChangeMap(mapCode, 0))
			{
				return false;
			}
			if (Global.Data.roleData.MapCode == mapCode)
			{
				AldaRix.GameFramework.Logic.Super.HintMainText(TMUITool.GetStringByLocalization("STR_MA_SAME_MAP"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return false;
			}
			// A leader whose name-color index from PK points is 2 or more may transfer only to
			// maps that UIHelper.CanTransMap allows.
			bool bSinner = Global.GetNameColorIndexByPKPoints(Global.Data.roleData.PKPoint) >= 2;
			if (bSinner && !UIHelper.CanTransMap(mapCode))
			{
				AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANHONGMINGWUFA2252"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return false;
			}
			Global.Data.GameScene.StopAutoFollowFight();
			AldaRix.GameFramework.Logic.SystemHelpMgr.OnAction(UIObjIDs.WorldMapTrans, HelpStateEvents.Clicked, mapCode);
			GameInstance.Game.SpriteGotToMap(mapCode);
			return true;
		}

		/// <summary>
		/// Follows the same steps as AutoFindRoad, but the target is a map rather than a point. It
		/// refuses the current map and never tries a paid or VIP transfer, so the trip is walked
		/// through the route's map items.
		/// </summary>
		public bool AutoFindRoadToMap(int mapCode, int gridOffset, ExtActionTypes extActionType, int mapLineID = -1)
		{
			if (Global.Data.AutoFightData.FollowFighting)
			{
				return false;
			}
			if (mapLineID > 0 && AldaRix.GameEngine.Logic.Global.Data.roleData.MapInstID != mapLineID)
			{
				AldaRix.GameEngine.Network.GameInstance.Game.ChangeMapLine(AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode, mapLineID);
			}
			SettingMapVO settingMap = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);
			if (settingMap != null && AldaRix.GameEngine.Logic.Global.Data.roleData.Level < settingMap.Level)
			{
				AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DENGJIBUZUWUFA2247"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return false;
			}
			if (Global.IsDongJieSprite(this.Leader))
			{
				return false;
			}
			if (Global.IsAutoFighting())
			{
				this.CancelAutoFight(0, false);
			}
			this.CancelAutoFindRoad(true);
			if (Global.Data.roleData.NewLifeV <= 0L)
			{
				return false;
			}
			if (mapCode == this.MapCode)
			{
				AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_YIJINGDAODADANGQIAN2253"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return false;
			}
			Global.Data.AutoRoadItemsList = Global.FindAutoRoadToMapItems(mapCode);
			Global.Data.AutoRoadCancelNum = 0;
			if (Global.Data.AutoRoadItemsList == null || Global.Data.AutoRoadItemsList.Count <= 0)
			{
				AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_MUBIAOWEIZHIBUKE2248"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return false;
			}
			this.Leader.LockedSpriteID = 0;
			Global.Data.AutoRoadGridOffset = gridOffset;
			Global.Data.AutoRoadExtActionType = extActionType;
			this.Leader.ExtAction = extActionType;
			this.ContinueAutoFindRoadDeco();
			if (Global.CanAutoUseHorse() && mapCode != Global.Data.roleData.MapCode)
			{
				Global.QuickUseHorse();
			}
			if (this.ProcessAutoFindRoad() && this.Leader.RoleAction.GetCurrentState() == ActionState.Attack && this.Leader.SkillMoveType != GSkillMoveType.MoveAndRotate)
			{
				this.Leader.RoleAction.ForceSetSpriteState(ActionState.Move);
			}
			this.UpdateAutoFindWayOnPartMap();
			return true;
		}

		/// <summary>
		/// Raises the route-start notification (state 0) only when a route exists and auto fight is
		/// off. CancelAutoFindRoad raises the matching state 1.
		/// </summary>
		private void ContinueAutoFindRoadDeco()
		{
			if (Global.Data.AutoRoadItemsList == null || Global.Data.AutoRoadItemsList.Count <= 0)
			{
				return;
			}
			if (Global.IsAutoFighting())
			{
				return;
			}
			if (this.AutoFindRoadDecoNotify != null)
			{
				this.AutoFindRoadDecoNotify(this, new StateNotifyEventArgs
				{
					state = 0
				});
			}
		}

		/// <summary>
		/// Walks the leg of the stored route that belongs to the leader's current map. It returns
		/// false, without moving, in any blocked state.
		/// </summary>
		public bool ProcessAutoFindRoad()
		{
			if (PlayZone.GetInstance().scene.Leader.RoleAction != null && PlayZone.GetInstance().scene.Leader.RoleAction.GetCurrentState() == ActionState.ChuanGong)
			{
				AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANZHENGZAICHUANDAO2254"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return false;
			}
			if (Global.Data.AutoFightData.FollowFighting)
			{
				return false;
			}
			if (!this.EnableChangMap)
			{
				return false;
			}
			if (Global.Data.WaitingForMapChange)
			{
				return false;
			}
			if (this.CurrentMapData == null)
			{
				return false;
			}
			if (Global.Data.AutoRoadItemsList == null || Global.Data.AutoRoadItemsList.Count <= 0)
			{
				return false;
			}
			// A dead leader drops the whole route here, not just this step.
			if (Global.Data.roleData.NewLifeV <= 0L)
			{
				Global.Data.AutoRoadItemsList = null;
				Global.Data.AutoRoadCancelNum = 0;
				return false;
			}
			this.SkillAttackWaitingID = 0;
			if (StoryBoard.ContainStoryBoard(this.Leader.RoleID) || Global.Data.AutoRoadItemsList == null)
			{
				return false;
			}
			int autoRoadOnItemsIndex = -1;
			int i;
			// The first route item whose MapID matches the current map is the active leg. When no
			// item matches, the leader is off the route and it is cancelled.
			for (i = 0; i < Global.Data.AutoRoadItemsList.Count; i++)
			{
				if (Global.Data.AutoRoadItemsList[i].MapID == Global.Data.roleData.MapCode)
				{
					autoRoadOnItemsIndex = i;
					break;
				}
			}
			if (autoRoadOnItemsIndex == -1)
			{
				this.CancelAutoFindRoad(true);
				return false;
			}
			Point pos = Global.Data.AutoRoadItemsList[autoRoadOnItemsIndex].ToPos;
			// The stored grid offset applies only on the last map of the route. For example, with
			// a route of maps [A, B], the offset is 0 while on A and the stored value once on B.
			int gridOffset = (Global.Data.AutoRoadItemsList[Global.Data.AutoRoadItemsList.Count - 1].MapID != Global.Data.roleData.MapCode) ? 0 : Global.Data.AutoRoadGridOffset;
			if (Global.Data.AutoRoadItemsList[autoRoadOnItemsIndex].MapID == Global.Data.roleData.MapCode)
			{
				// 如果 pos 已经在当前场景中，自动移动那个最近的可读坐标点
				Point newPos = pos;
				Point newGridPos = this.CurrentMapData.GetWalkableGridAround(new Point(newPos.X / this.CurrentMapData.GridSizeX, newPos.Y / this.CurrentMapData.GridSizeY));
				pos = new Point(newGridPos.X * this.CurrentMapData.GridSizeX, newGridPos.Y * this.CurrentMapData.GridSizeY);
			}
			ExtActionTypes extActionType;
			if (Global.Data.AutoRoadItemsList[autoRoadOnItemsIndex].MapID != Global.Data.roleData.MapCode)
			{
				extActionType = ExtActionTypes.EXTACTION_NONE;
			}
			else
			{
				extActionType = Global.Data.AutoRoadExtActionType;
			}
			NPCInfoVO npcInfoVo = ConfigVO<NPCInfoVO>.Instance.GetData(Global.Data.TargetNpcID);
			// Walking toward a gather NPC sets the leader's ExtAction to EXTACTION_CAIJI,
			// replacing the value AutoFindRoad gave it.
			if (npcInfoVo != null && npcInfoVo.IsGatherNPC)
			{
				this.Leader.ExtAction = ExtActionTypes.EXTACTION_CAIJI;
			}
			// A failed run request is treated as a finished move.
			if (!this.ProcessLeaderRunToTarget(pos, gridOffset, (int)extActionType))
			{
				this.SpriteMoveComlpleted();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Clears the stored route and stops the leader's current StoryBoard movement. It returns
		/// false when no route was stored; the follow-fight stop above runs even in that case.
		/// </summary>
		public bool CancelAutoFindRoad(bool sendStandCmd = true)
		{
			// Follow fighting is stopped here only when sendStandCmd is false.
			if (!sendStandCmd && Global.Data.AutoFightData.FollowFighting)
			{
				Global.Data.GameScene.StopAutoFollowFight();
			}
			if (Global.Data.AutoRoadItemsList == null)
			{
				return false;
			}
			if (this.AutoFindRoadDecoNotify != null)
			{
				this.AutoFindRoadDecoNotify(this, new StateNotifyEventArgs
				{
					state = 1
				});
			}
			Global.Data.AutoRoadItemsList = null;
			Global.Data.AutoRoadGridOffset = 0;
			Global.Data.AutoRoadExtActionType = ExtActionTypes.EXTACTION_NONE;
			Global.Data.AutoRoadCancelNum = 0;
			if (StoryBoard.ContainStoryBoard(this.Leader.RoleID))
			{
				// A section ID of zero or more from stopping the StoryBoard is reported to the
				// server so it stops the move at that section. The callback then runs before the
				// StoryBoard is removed.
				int sectionID = StoryBoard.StopStoryBoard(this.Leader.RoleID, -1);
				if (sectionID >= 0)
				{
					GameInstance.Game.SpriteStopMove(sectionID);
				}
				StoryBoard.CallBack(this.Leader.RoleID);
				StoryBoard.RemoveStoryBoard(this.Leader.RoleID);
				// Any pickup walk ends together with the stopped movement.
				Global.Data.isPickingUp = false;
			}
			this.UpdateAutoFindWayOnPartMap();
			return true;
		}

		/// <summary>
		/// While the leader moves, LeaderReportPos is refreshed on every second differing tick.
		/// Count alternates 0, then 1, then back to 0 with a new position recorded, and a Count of
		/// -1 also records at once.
		/// </summary>
		private void LeaderMovingTick(object sender, EventArgs e)
		{
			if (!this.EnableChangMap)
			{
				return;
			}
			if (!Global.Data.PlayGame)
			{
				return;
			}
			if (this.Leader != null && Global.Data.LeaderCanMove)
			{
				if (this.LeaderReportPos.X != this.Leader.Coordinate.X || this.LeaderReportPos.Y != this.Leader.Coordinate.Y)
				{
					if (this.Count == 1 || this.Count == -1)
					{
						this.Count = 0;
						this.LeaderReportPos = this.Leader.Coordinate;
					}
					else
					{
						this.Count++;
					}
				}
			}
		}

		private void PingTimeTick(object sender, EventArgs e)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			// delayTime is the real time, in milliseconds, since the last tick, or 0 on the first
			// tick. localTicks is the same span measured by the wall clock: DateTime ticks divided
			// by 10000 give milliseconds.
			int delayTime = (this.LastProcessTicks <= 0f) ? 0 : ((int)((Time.realtimeSinceStartup - this.LastProcessTicks) * 1000f));
			int localTicks;
			if (this.LastDateTimeTicks > 0L)
			{
				DateTime date = DateTime.Now;
				long binary = date.Ticks;
				localTicks = (int)(binary / 10000L - this.LastDateTimeTicks);
			}
			else
			{
				localTicks = 0;
			}
			this.LastProcessTicks = Time.realtimeSinceStartup;
			this.LastDateTimeTicks = DateTime.Now.Ticks / 10000L;
			GameInstance.Game.SpriteCheck(delayTime, localTicks);
			if (!GameInstance.Game.ActiveDisconnect)
			{
				// Each tick without a ping reply adds one; the check counts each tick as 2000 ms,
				// so it assumes this timer runs every 2 s. With PING_TIMEOUT at 90000, the 46th
				// waiting tick triggers the timeout.
				BasePlayZone.InWaitPingCount++;
				if (BasePlayZone.InWaitPingCount * 2000 > BasePlayZone.PING_TIMEOUT)
				{
					GameInstance.Game.PingTimeOut();
					return;
				}
			}
			// Time is resynchronized with the server on every 60th tick, about every 120 s at the
			// 2 s rate the ping check assumes. A ping timeout returns before this counter
			// advances.
			this.TimeSyncCounter++;
			if (this.TimeSyncCounter >= 60)
			{
				this.TimeSyncCounter = 0;
				GameInstance.Game.TimeSynchronizationByClient();
			}
		}

		protected void clientHeartTimer_Tick(object sender, EventArgs e)
		{
			this.SendClientHeart();
		}

		private void TraceEnemyTimer_Tick(object sender, EventArgs e)
		{
			if (!this.EnableChangMap)
			{
				return;
			}
			// Each tick runs either follow fighting or the normal auto-fight manager, never both.
			if (Global.Data.AutoFightData.FollowFighting)
			{
				this.ProcessAutoFollowFight();
			}
			else
			{
				this.AutoFightManager();
			}
		}

		private void auxiliaryTimer_Tick(object sender, EventArgs e)
		{
			if (!this.EnableChangMap)
			{
				return;
			}
			this.AutoSitManager();
			this.UpdateUI();
		}

		/// <summary>
		/// Keeps the route line on the area navigation panel in step with the stored route. With no
		/// route, any drawn points are cleared.
		/// </summary>
		public void UpdateAutoFindWayOnPartMap()
		{
			AldaRix.UIEngine.SelroRel iuibase = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_AreaNavigation);
			AreaNavigationUILogic mapNavi = iuibase as AreaNavigationUILogic;
			if (Global.Data.AutoRoadItemsList == null)
			{
				if (mapNavi != null && mapNavi.isOpen() && mapNavi.IsHaveLinePoint())
					mapNavi.ClearMapLinePoint();
				return;
			}
			StoryBoard sb = StoryBoard.FindStoryBoard(this.Leader.RoleID);
			if (sb != null)
			{
				int current = sb.GetCurPathIndex();
				List<ANode> pathList = sb.Path;

				//节点已终止
				if (current >= pathList.Count || sb.IsStopped())
					return;

				// Points are drawn only when the panel is open and empty, so an existing line is
				// not redrawn until it has been cleared.
				if (mapNavi != null && mapNavi.isOpen() && !mapNavi.IsHaveLinePoint())
				{
					List<ANode> bufferLine = LineSmoothEx(pathList);
					mapNavi.ClearMapLinePoint();
					MapPoint pointTemp = null;
					for (int i = 0; i < bufferLine.Count; i++)
					{
						mapNavi.InstantiateMapLinePoint(pointTemp, bufferLine[i].x, bufferLine[i].y);
					}
				}

			}
		}

        /// <summary>
        /// Returns a copy of the path with extra points added so that no two neighbouring points
        /// are more than 4 apart. The input list is left unchanged.
        /// </summary>
        private List<ANode> LineSmoothEx(List<ANode> srcLine)
        {
            ANode start = null;
            ANode end = null;
            int minlength = 4;
            int insertt = 0;
            float distance = 0;
            List<ANode> retLine = new List<ANode>();
            retLine.AddRange(srcLine);
            for (int i = 0; i < retLine.Count - 1; i++)
            {
                start = retLine[i];
                end = retLine[i + 1];

                distance = Mathf.Sqrt((end.x - start.x) * (end.x - start.x) + (end.y - start.y) * (end.y - start.y));

                if (distance > minlength)
                {
                    // The distance is cast to int before dividing. For example, (0,0) to (10,0)
                    // gives 10 / 4 = 2 inserts at 1/3 and 2/3, which truncate to (3,0) and (6,0).
                    insertt = (int)distance / minlength;//插值次数
                    float percentt = (1f / (insertt + 1f));
                    for (int j = 0; j < insertt; j++)
                    {
                        Vector2 insertVec = Vector2.Lerp(new Vector2(start.x, start.y), new Vector2(end.x, end.y), percentt * (j + 1));

                        retLine.Insert(i + j + 1, new ANode((int)insertVec.x, (int)insertVec.y));
                    }
                    // Skips over the points just inserted, so the next pair starts from the last
                    // of them and the original end point.
                    i += insertt;
                }
            }
            return retLine;
        }

        /// <summary>
        /// Runs the auto skill at most once per 1000 ms of corrected local time, and not while the
        /// leader is dead.
        /// </summary>
        private void UpdateUI()
        {
            if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.NewLifeV <= 0L)
            {
                return;
            }
            long ticks = Global.GetCorrectLocalTime();
            if (ticks - this.LastUpdateUITicks < 1000L)
            {
                return;
            }
            this.LastUpdateUITicks = ticks;
            this.CallAutoSkill();
        }

        /// <summary>
        /// Outside auto fight, casts the auto-fight skill when it differs from the default skill,
        /// the map allows it, it is not cooling down, the leader's magic covers it and its skill
        /// data exists.
        /// </summary>
        private void CallAutoSkill()
        {
            if (this.Leader == null)
            {
                return;
            }
            if (Global.IsAutoFighting())
            {
                return;
            }
            if (!this.CanUseAutoFightSkillID())
            {
                return;
            }
            int magicID = this.GetAutoFightSkillID();
            if (magicID > 0 && magicID != Global.Data.roleData.DefaultSkillID && Global.Data.roleData.Occupation > 0 && this.CurrentMapData.CanMapUseMagic(magicID))
            {
                bool skillCooldown = SkillManager.SkillCoolDown(magicID);
                if (!skillCooldown)
                {
                    if (this.SkillNeedMagicVOk(magicID))
                    {
                        SkillData data = SkillManager.GetSkillDataByID(magicID);
                        if (null != data)
                        {
                            this.DoMagicAttack(magicID, new Point(-1, -1), 0, false, true);
                        }
                    }
                }
            }
        }
    }
}
