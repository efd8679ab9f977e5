/*
 * Applies server-pushed state changes to the client scene. Most handlers first write the new
 * values into the cached role data in Global.Data: the player's own roleData, the OtherRoles
 * dictionary, or SystemMonsters. They then look up the matching sprite through
 * ObjectsManager.FindSprite and refresh its look, name, life bar or position. Nearly every handler
 * does nothing unless EnableChangMap is set, and many also need a Leader. Each body sits in a
 * try/catch that hands the exception to MUDebug.LogException, so one bad message does not stop the
 * others. The Reload* methods change equipment data and rebuild the body through ChangeBodyCode,
 * and the goods-pack handlers create, register, pick up and remove dropped packs.
 */
using GameServer.Logic;
using AldaRix.Drawing;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.GoodsPack;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using Server.Data;
using Server.Tools;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace AldaRix.GameEngine.Scene
{
	public partial class GScene
	{
		/// <summary>
		/// Writes an equip flag into key 35 of the role's common int params (1 when equipped, 0
		/// otherwise) and shenQiLevel into key 33. It then rebuilds the sprite body so the change
		/// shows.
		/// </summary>
		public void ReloadShenQiSprite(int roleId, bool isEquip, int shenQiLevel)
		{
			RoleData roleData = null;
			// An id missing from OtherRoles returns at once, so no cached data changes and no
			// sprite is rebuilt.
			if (!Global.Data.OtherRoles.ContainsKey(roleId))
			{
				return;
			}
			roleData = Global.Data.OtherRoles[roleId];
			if (roleData.RoleCommonUseIntPamams != null)
			{
				// Each key is written only if it is already present, so a missing key stays
				// missing rather than being added.
				if (roleData.RoleCommonUseIntPamams.ContainsKey(35))
				{
					int usingShenQiLevel = 0;
					if (isEquip)
					{
						usingShenQiLevel = 1;
					}
					roleData.RoleCommonUseIntPamams[35] = usingShenQiLevel;
				}
				if (roleData.RoleCommonUseIntPamams.ContainsKey(33))
				{
					roleData.RoleCommonUseIntPamams[33] = shenQiLevel;
				}
			}
			// ChangeBodyCode runs only for a found sprite whose VLife is above zero. An absent or
			// dead sprite keeps its old look, but the cached values are already updated for any
			// later rebuild.
			GSprite sprite = ObjectsManager.FindSprite(roleId);
			if (sprite != null && sprite.VLife > 0.0)
			{
				this.ChangeBodyCode(sprite);
			}
		}

		/// <summary>
		/// Changes no cached data. The lookup only checks that the role is known, then the live
		/// sprite's body is rebuilt from whatever data is already cached.
		/// </summary>
		public void ReloadFxSprite(int roleId, long bdid)
		{
			RoleData roleData = null;
			if (!Global.Data.OtherRoles.TryGetValue(roleId, out roleData))
			{
				return;
			}
			GSprite sprite = ObjectsManager.FindSprite(roleId);
			if (sprite != null && sprite.VLife > 0.0)
			{
				this.ChangeBodyCode(sprite);
			}
		}

		public void ReloadChiBangSprite(int roleId, bool isEquip, int chiBangId)
		{
			RoleData roleData = null;
			if (!Global.Data.OtherRoles.ContainsKey(roleId))
			{
				return;
			}
			roleData = Global.Data.OtherRoles[roleId];
			// WingData is created on demand so that Using and WingID can be written even for a
			// role that had no wing data yet.
			if (roleData.MyWingData == null)
			{
				roleData.MyWingData = new WingData();
			}
			roleData.MyWingData.Using = (isEquip ? 1 : 0);
			roleData.MyWingData.WingID = chiBangId;
			GSprite sprite = ObjectsManager.FindSprite(roleId);
			if (sprite != null && sprite.VLife > 0.0)
			{
				this.ChangeBodyCode(sprite);
			}
		}

		/// <summary>
		/// Finds the role's goods of the given Category in GoodsDataList and stores the forge level
		/// on it. It then copies that level into the equipment part at the goods' equip position
		/// and rebuilds the body.
		/// </summary>
		public void ReloadForgeSprite(int roleId, int Category, int Forge_lv)
		{
			RoleData roleData = null;
			if (!Global.Data.OtherRoles.TryGetValue(roleId, out roleData))
			{
				return;
			}
			RoleEquipData roleEquipData = null;
			if (roleData.RoleEquipPartDataDic == null)
			{
				return;
			}
			GoodsData goodsData = GoodsManager.GetGoodsDataByCatetoriy(roleData.GoodsDataList, Category, 1);
			if (goodsData != null)
			{
				// The equip position returned for the goods is the key into RoleEquipPartDataDic.
				int goodSize = (int)GoodsManager.GetEquipPositionMySelf(goodsData);
				// The goods keeps the new level even when no equipment part exists at that
				// position; in that case the sprite is not rebuilt.
				goodsData.Forge_level = Forge_lv;
				if (roleData.RoleEquipPartDataDic.TryGetValue(goodSize, out roleEquipData))
				{
					// The byte cast wraps values above 255 in the default unchecked context, so a
					// Forge_lv of 300 is stored as 44.
					roleEquipData.byForge_lv = (byte)Forge_lv;
					GSprite sprite = ObjectsManager.FindSprite(roleId);
					if (sprite != null && sprite.VLife > 0.0)
					{
						this.ChangeBodyCode(sprite);
					}
				}
			}
		}

		/// <summary>
		/// Its only effect is for the player's own role: when the scene is active and a Leader
		/// exists, it tells UserHelpManager that taskID finished, using the TaskOk trigger.
		/// </summary>
		public void ServerCompeteTask(int roleID, int npcID, int taskID, int cmdState)
		{
			try
			{
				if (EnableChangMap)
				{
                    if (this.Leader == null)
                    {
                        return;
                    }
                    if (roleID == Global.Data.roleData.RoleID)
                    {
                        UserHelpManager.Instance.OnTaskChange(taskID, UserHelpManager.TriggleTypes.TaskOk);
                    }
				}
			}
			catch (Exception ex)
			{
				MUDebug.LogException(ex);
			}
		}

		/// <summary>
		/// Handles experience and level updates for the player's own role only. It stores the new
		/// values, may request the daily god-head record, shows the gained amount as a hint or
		/// floating text, and plays the level-up effect.
		/// </summary>
		public void ServerExpChange(int roleID, long experience, int level, long newExperience, int isFromMap, int expChange, int isShow, int SuperRate = 0)
		{
			try
			{
				if (EnableChangMap)
				{
					if (roleID == Global.Data.RoleID)
					{
						// levelChanged must be read before Level is overwritten. Example: a stored
						// level of 10 and an incoming 11 give true, which later triggers
						// AddUpLevelEffect.
						bool levelChanged = Global.Data.roleData.Level != level;
						Global.Data.roleData.Experience = experience;
						Global.Data.roleData.Level = level;
						Global.Data.GameScene.Leader.TargetCharacter.Level = level;
						// The record request is skipped when the red point is closed, when
						// function 367 is forbidden, or when the GodHead function is not yet open.
						if (!MainUILogic.GodHeadExpLianLingRedPointIsClose && !Global.IsForbidFun(367, false) && GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GodHead, false, false))
						{
							DateTime dt = Global.GetCorrectDateTime();
							// The PlayerPrefs key combines the role id with the current year,
							// month and day, so the check resets each calendar day and is kept
							// separately per role.
							string key = string.Format("{0}:GodHeadLianLing_{1}_{2}_{3}", new object[]
							{
								Global.Data.roleData.RoleID,
								dt.Year,
								dt.Month,
								dt.Day
							});
							bool res = PlayerPrefs.GetInt(key, 0) == 1;
							if (!res)
							{
								GodHeadLianLingManager.RequestLianLingRecord(true);
							}
						}
						// A newExperience of zero shows no text at all, though experience and
						// level are still stored.
						if (newExperience != 0L)
						{
							StringBuilder strb = new StringBuilder();
							// Source 5 shows a main hint: localized text, the amount, then the
							// bonus as expChange plus 100. Example: expChange 50 gives "(+150%)".
							if (isFromMap == 5)
							{
								strb.Append(Localization.Get("STR_GONGXIHUODEJINGYAN143"));
								strb.Append(newExperience);
								if (expChange > 0)
								{
									strb.Append("(+");
									strb.Append((expChange + 100).ToString());
									strb.Append("%");
									if (isFromMap == 3 && ShareManager.ShareOpen)
									{
										strb.Append("  S+");
										strb.Append(SuperRate);
										strb.Append("%");
									}
									strb.Append(")");
								}
								Super.HintMainText(strb.ToString(), 0, MainHintLogic.HintIconType.Goods, -1, -1);
							}
							else
							{
								// For other sources any nonzero expChange adds the bonus suffix,
								// negative values included. Example: -20 gives "(+80%)".
								if (expChange != 0)
								{
									strb.Append("(+");
									strb.Append((expChange + 100).ToString());
									strb.Append("%");
									if (isFromMap == 3 && ShareManager.ShareOpen)
									{
										strb.Append("  S+");
										strb.Append(SuperRate);
										strb.Append("%");
									}
									strb.Append(")");
								}
								// The floating HUD text appears only when isShow is nonzero;
								// otherwise the built suffix is discarded.
								if (isShow != 0)
								{
									HUDTextManager.ShowText(string.Format("{0}{1}{2}", Global.GetLang(":+"), newExperience, strb.ToString()), -1, 0L, DmgInfoType.ExpChange);
								}
							}
							strb.Remove(0, strb.Length);
						}
						// The level-up effect needs the Leader, because the stored values above
						// are written without it.
						if (levelChanged && this.Leader != null)
						{
							this.Leader.AddUpLevelEffect();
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
		/// Builds a GGoodsPack from a server drop message, registers it with ObjectsManager and
		/// starts it. It then either animates the fall or shows its label, and refreshes the
		/// pick-up button.
		/// </summary>
		public void ServerNewGoodsPack(Server.Data.NewGoodsPackData goodsPackData)
		{
			try
			{
				SettingMapVO settingInfo = ConfigVO<SettingMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
				// On maps whose TeamPickType is 1, a pack of the three team belong types is hidden
				// when EverOneCanGet is 0 and its owner is another role. Other belong types pass
				// through.
				if (settingInfo != null && settingInfo.TeamPickType == 1)
				{
					FallBelongType belongTo = (FallBelongType)goodsPackData.BelongTo;
					switch (belongTo)
					{
						case FallBelongType.ChierTeamPerMember:
						case FallBelongType.HatredTeam:
						case FallBelongType.ChiefAttackerTeamNew:  
						if (goodsPackData.EverOneCanGet == 0 && goodsPackData.ownerRoleID != Global.Data.RoleID)
						{
							return;
						}
							break;
					}
				}
				if (!this.EnableChangMap)
				{
					return;
				}
				if (this.Leader == null)
				{
					return;
				}
				// A productTicks above zero enables the age check. A pack whose age reaches
				// GoodsDestroytimeTick times 1000 is not created; for example, a setting of 60
				// skips packs 60000 time units old or older.
				if (goodsPackData.productTicks > 0L && Global.GetCorrectLocalTime() - goodsPackData.productTicks >= Global.Data.GoodsDestroytimeTick * 1000)
				{
					return;
				}
				// A pack whose autoID is already registered is ignored, so a repeated message does
				// not add it twice.
				if (ObjectsManager.FindGoodsPack(goodsPackData.autoID) != null)
				{
					return;
				}
				GGoodsPack goodsPack = new GGoodsPack();
				goodsPack.AutoID = goodsPackData.autoID;
				goodsPack.Name = new StringBuilder("GoodsPack").Append(goodsPackData.autoID).ToString();
				goodsPack.OwnerText = GoodVOLogic.GetGoodsNameByID(goodsPackData.goodsID, false);
				// This Coordinate is overwritten further down with toX and toY. The pack ends at
				// the target point, and the drop-from point is used only as the start of the fall
				// animation.
				goodsPack.Coordinate = new Point(goodsPackData.DropFromX, goodsPackData.DropFromY);
				goodsPack.OwnerRoleID = goodsPackData.ownerRoleID;
				goodsPack.ProduceTicks = goodsPackData.productTicks;
				goodsPack.GoodsQualityType = goodsPackData.GoodsQualityType;
				goodsPack.GoodsID = goodsPackData.goodsID;
				goodsPack.ExcellenceDic = goodsPackData.ExcellenceDic;
				goodsPack.ForgeLevel = goodsPackData.forge_Level;
				goodsPack.DropTime = goodsPackData.DropTime;
				goodsPack.DropRandJinBi = goodsPackData.DropRandValue;
				goodsPack.Coordinate = new Point(goodsPackData.toX, goodsPackData.toY);
				// If the goods id has no config entry, goodVO is null and the exception is caught
				// below, so the pack is never added to ObjectsManager.
				GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsPack.GoodsID);
				// Drop statistics are recorded by pick-up type 1 or 5. Goods of category 501 also
				// add their DropRandValue to g_GetMoney2.
				if (goodVO.PickUpType == 1)
				{
					DataStatistics.ListDropItemType1.Add(goodVO.ID.ToString());
					DataStatistics.ListDropItemUuid1.Add("0");
				}
				else if (goodVO.PickUpType == 5)
				{
					DataStatistics.ListDropItemType2.Add(goodsPackData.goodsID.ToString());
					DataStatistics.ListDropItemTypeCount.Add(goodsPackData.goodsNum.ToString());
				}
				if (goodVO.Categoriy == 501)
				{
					DataStatistics.g_GetMoney2 += goodsPackData.DropRandValue;
				}
				ObjectsManager.Add(goodsPack);
				// Only packs with a 3D object that dropped less than 1000 time units ago play the
				// fall. Map coordinates are scaled by 0.01 to ground positions, so a DropFromX of
				// 2500 becomes 25.
				if (goodsPack.The3DGameObject != null && Global.GetCorrectLocalTime() - goodsPack.DropTime < 1000L)
				{
					goodsPack.StartDropOut(Global.GetGroundPos((float)goodsPackData.DropFromX * 0.01f, (float)goodsPackData.DropFromY * 0.01f, 0f), Global.GetGroundPos((float)goodsPackData.toX * 0.01f, (float)goodsPackData.toY * 0.01f, 0f));
				}
				else
				{
					// Packs that are older or have no 3D object skip the animation and get their
					// item info label at once.
					ItemInfoManager.Instance.AddItemInfo(goodsPack);
				}
				goodsPack.Start();
				// On JinBiFuBen and JingYanFuBen maps the pack is shown but not added to the
				// pickable list, so the pick-up button cannot find it.
				if (Global.GetMapSceneUIClass(-1) != SceneUIClasses.JinBiFuBen && Global.GetMapSceneUIClass(-1) != SceneUIClasses.JingYanFuBen)
				{
					this.AddPickableGoodsPack(goodsPack);
				}
				this.ShowPackUpHander();
			}
			catch (Exception ex)
			{
				MUDebug.LogException(ex);
			}
		}

		public bool SetAutoPickUpList()
		{
			return false;
		}

		/// <summary>
		/// Shows the pick-up button when GetNearestPickableGoodsPack finds a pack within radius 6
		/// of the Leader, and returns whether it is shown. Leader coordinates are divided by 100,
		/// so an X of 2500 is searched as 25.
		/// </summary>
		public bool ShowPackUpHander()
		{
			// Leader is read without a null check; callers in this class check Leader before
			// calling.
			bool bPickUp = GetNearestPickableGoodsPack(Leader.Coordinate.X / 100, Leader.Coordinate.Y / 100, 6) != null;
			// On JinBiFuBen maps the button stays hidden even when a pack is near.
			if (bPickUp && Global.GetMapSceneUIClass(-1) != SceneUIClasses.JinBiFuBen)
			{
				PlayZone.GetInstance().ShowPickUpHanderBtn(true);
				return true;
			}
			else
			{
				PlayZone.GetInstance().ShowPickUpHanderBtn(false);
				return false;
			}
		}

		/// <summary>
		/// Removes a pack from the pickable list. When toRoleID is the Leader, the pack plays the
		/// pick-up animation and a fly effect; when it is any other role, its object is removed at
		/// once.
		/// </summary>
		public void ServerDelGoodsPack(int autoID, int toRoleID)
		{
			try
			{
				if (this.EnableChangMap)
				{
					if (this.Leader == null)
					{
						return;
					}
					GGoodsPack goodsPack = ObjectsManager.FindGoodsPack(autoID);
					if (goodsPack != null)
					{
						this.RemoveGoodsPack(goodsPack);
						if (toRoleID != this.Leader.RoleID)
						{
                            SpriteBodyManager.RemoveObject(goodsPack, true);
						}
						else
						{
							goodsPack.PickUpGoodsPackByAnimation(this.Leader);
							if (goodsPack.The3DGameObject != null)
							{
								EffectFly.ShowEffectFly(goodsPack.The3DGameObject.transform.position, false, false);
							}
						}
					}
					// The button refresh and the clearing of SelectedGoodsPack also happen when
					// the autoID is not found, so a stale selection is dropped anyway.
					this.ShowPackUpHander();
					this.SelectedGoodsPack = null;
				}
			}
			catch (Exception ex)
			{
				MUDebug.LogException(ex);
			}
		}

		/// <summary>
		/// Only plays the pick-up animation toward the Leader, whatever toRoleID is. It does not
		/// remove the pack from the pickable list; ServerDelGoodsPack does that.
		/// </summary>
		public void ServerPickUpGoodsPack(int autoID, int toRoleID)
		{
			try
			{
				if (this.EnableChangMap)
				{
					if (this.Leader == null)
					{
						return;
					}
					GGoodsPack goodsPack = ObjectsManager.FindGoodsPack(autoID);
					if (goodsPack != null)
					{
						goodsPack.PickUpGoodsPackByAnimation(this.Leader);
					}
				}
			}
			catch (Exception ex)
			{
				MUDebug.LogException(ex);
			}
		}

		public void ServerNewNPC(NPCRole npc)
		{
			try
			{
				if (this.EnableChangMap && this.Leader != null)
				{
					this.AddNewNPC(npc.NpcID, npc.PosX, npc.PosY, npc.MapCode, npc.Dir);
				}
			}
			catch (Exception ex)
			{
				MUDebug.LogException(ex);
			}
		}

		public void ServerDelNPC(int npcID)
		{
            try
            {
                if (this.EnableChangMap)
                {
                    if (this.Leader == null)
                    {
                        return;
                    }
                    this.DelNpc(npcID);
                }
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
		}

		/// <summary>
		/// Updates an NPC's task state, which drives its task icon, navigation decoration and info
		/// display. The sprite is found by the full npcID, while the task-state lookup and
		/// ShowNpcTaskState use npcID minus 2130706432.
		/// </summary>
		public void ServerUpdateNPCTaskState(int npcID, int state, bool refresh)
		{
			try
			{
				if (this.EnableChangMap)
				{
					NPCTaskState npcTaskState = Global.GetNPCTaskState(npcID - 2130706432);
					if (npcTaskState != null)
					{
						npcTaskState.TaskState = state;
					}
					GSprite npcSprite = ObjectsManager.FindSprite(npcID);
					// With no sprite yet, the id and state are parked in NPCInfoManager's
					// nextNpcId and nextNpcState, so they can be applied once the NPC appears.
					if (npcSprite == null)
					{
						NPCInfoManager.Instance.nextNpcId = npcID;
						NPCInfoManager.Instance.nextNpcState = (NPCTaskStates)state;
					}
					else
					{
						if (npcTaskState != null)
						{
							this.UpdateNPCTaskState(npcSprite, (NPCTaskStates)npcTaskState.TaskState);
						}
						if (npcSprite != null)
						{
							this.UpdateNaviDeco(npcSprite);
						}
						if (npcTaskState != null)
						{
							NPCInfoManager.Instance.ShowNpcTaskState(npcID - 2130706432, (NPCTaskStates)npcTaskState.TaskState, refresh);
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
		/// Adds the hit decoration for a skill hit. Nothing is shown when the attacker is a Robot,
		/// when the magic config is missing, or when Uifx is 1. It is also skipped when both
		/// sprites are known and the enemy is a Monster, unless SkillType is 22.
		/// </summary>
		public void ServerHited(int attacker, int enemy, int enemyX, int enemyY, int magicCode)
		{
			try
			{
				if (this.EnableChangMap)
				{
					GSprite the3DAttacker = ObjectsManager.FindSprite(attacker);
					GSprite the3DEnemy = ObjectsManager.FindSprite(enemy);
					MagicInfoVO magicInfo = ConfigVO<MagicInfoVO>.Instance.GetData(magicCode);
					if (the3DAttacker != null && the3DAttacker.SpriteType == GSpriteTypes.Robot)
					{
						return;
					}
					if (magicInfo == null)
					{
						return;
					}
					if (magicInfo.Uifx == 1)
					{
						return;
					}
					if (the3DAttacker != null && the3DEnemy != null && the3DEnemy.SpriteType == GSpriteTypes.Monster && magicInfo.SkillType != 22)
					{
						return;
					}
					// The rotation stays identity when the attacker sprite is unknown. Otherwise
					// it faces from the attacker toward the enemy sprite, or toward enemyX and
					// enemyY when no enemy sprite is found.
					Quaternion rotation = Quaternion.identity;
					if (the3DAttacker != null)
					{
						Point attackerPos = the3DAttacker.Coordinate;
						Point enemyPos;
						if (the3DEnemy != null)
						{
							enemyPos = the3DEnemy.Coordinate;
						}
						else
						{
							enemyPos = new Point((double)enemyX, (double)enemyY);
						}
						rotation = MathUtils.GetRotationByTwoPoint(attackerPos, enemyPos, the3DAttacker.The3DGameObject.transform.rotation);
					}
					if (magicCode < 0)
					{
						this.AddPoolingHitDecoration(enemy, magicCode, rotation, attacker);
					}
					else
					{
						MagicInfoVO magicVO = ConfigVO<MagicInfoVO>.Instance.GetData(magicCode);
						if (magicVO != null)
						{
							int magicType = magicVO.MagicType;
							// Magic types 1 and 2 attach the decoration to the enemy's sprite id,
							// or place it at the given ground point when enemy is -1. Any other
							// type shows nothing.
							if (magicType == 1)
							{
								if (enemy != -1)
								{
									this.AddPoolingHitDecoration(enemy, magicCode, rotation, attacker);
								}
								else
								{
									this.AddPoolingHitDecoration(enemyX, enemyY, magicCode);
								}
							}
							else if (magicType == 2)
							{
								if (enemy != -1)
								{
									this.AddPoolingHitDecoration(enemy, magicCode, rotation, attacker);
								}
								else
								{
									this.AddPoolingHitDecoration(enemyX, enemyY, magicCode);
								}
							}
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
		/// Moves a role to the position the server sets. For the Leader, animation 0 or 1 moves it
		/// with AnimationMoveSprite, 2 runs it to the target, and 3 uses AnimationMoveSprite3 with
		/// 450. Any other value changes only direction.
		/// </summary>
		public void ServerChangePos(int roleID, int x, int y, int direction, int animation)
		{
			try
			{
				if (this.EnableChangMap)
				{
					if (roleID == Global.Data.RoleID)
					{
						if (this.Leader != null)
						{
							// A server move is ignored while the Leader is jumping, so the jump is
							// not cut short.
							if (this.Leader.RoleAction.GetCurrentState() == ActionState.Jump)
							{
								return;
							}
							// A running storyboard is stopped and the Leader made to stand, unless
							// CheckWalkAroundTarget reports that the walk is still valid.
							if (StoryBoard.ContainStoryBoard(this.Leader.RoleID) && !Global.Data.GameScene.CheckWalkAroundTarget())
							{
								StoryBoard.RemoveStoryBoard(this.Leader.RoleID);
								this.Leader.Action = GActions.Stand;
							}
							this.LeaderCenterPoint = new Point(-1.0, -1.0);
							this.Leader.Direction = direction;
                            if (animation == 0 || animation == 1)
                            {
                                AnimationMoveSprite(this.Leader, new Point(x, y), true, animation);
                            }
                            else if (animation == 2)
                            {
                                ProcessLeaderRunToTarget(new Point(x, y), 0, 0);
                            }
                            else if (animation == 3)
                            {
                                this.AnimationMoveSprite3(this.Leader, new Point(x, y), 450);
                            }
						}
						// The safe-region check runs for the own role even when there is no
						// Leader.
						this.JugeSafeRegion();
					}
					else
					{
						// For other roles any storyboard is always stopped. Animation 2 only makes
						// the sprite stand without moving it, unlike the Leader, who runs.
						GSprite s = ObjectsManager.FindSprite(roleID);
						if (s != null)
						{
							StoryBoard.RemoveStoryBoard(s.RoleID);
							s.Direction = direction;
                            if (animation == 0 || animation == 1)
                            {
                                s.Action = GActions.Stand;
                                this.AnimationMoveSprite(s, new Point(x, y), true, animation);
                            }
                            else if (animation == 2)
                            {
                                s.Action = GActions.Stand;
                            }
                            else if (animation == 3)
                            {
                                s.Action = GActions.Stand;
                                this.AnimationMoveSprite3(s, new Point(x, y), 450);
                            }
						}
					}
				}
			}
			catch (Exception ex)
			{
				MUDebug.LogException(ex);
			}
		}

		public void ServerUpdateRoleMagicData(int roleID, int maxMagicV, int currentMagicV)
		{
            // This method has no EnableChangMap check; the role is matched by its id, as there may
            // be no Leader yet while a map loads.
            if (roleID == Global.Data.RoleID)
            {
                // Both values are taken before the stored MagicV is overwritten, so the log gets
                // the old and new mana.
                int beforeMagicV = Global.Data.roleData.MagicV;
                int afterMagicV = currentMagicV;
                Global.Data.roleData.MaxMagicV = maxMagicV;
                Global.Data.roleData.MagicV = currentMagicV;
                GameSecRoundEndFlowLogHpMp.SafeLogRoleMP(beforeMagicV, afterMagicV);
            }
		}

		/// <summary>
		/// Only updates the cached life values; no sprite or life bar is refreshed, and there is no
		/// EnableChangMap check.
		/// </summary>
		public void ServerUpdateOtherRoleLifeData(int roleID, long maxLifeV, long currentLifeV)
		{
			if (Global.Data.OtherRoles.ContainsKey(roleID))
            {
				Global.Data.OtherRoles[roleID].NewMaxLifeV = maxLifeV;
				Global.Data.OtherRoles[roleID].NewLifeV = currentLifeV;
			}
		}

		/// <summary>
		/// Routes a life and mana update to the own role, then to OtherRoles, then to
		/// SystemMonsters; an id found in none of them is ignored. Double life values are truncated
		/// to long, so 1234.9 is stored as 1234.
		/// </summary>
		public void ServerUpdateRoleData(int roleID, double maxLifeV, int maxMagicV, double currentLifeV, int currentMagicV)
		{
			try
			{
				if (this.EnableChangMap)
				{
					if (roleID == Global.Data.RoleID)
					{
						// Before values are captured first so the HP and MP logs compare old
						// against new.
						long beforeHpV = Global.Data.roleData.NewLifeV;
						long afterHpV = (long)currentLifeV;
						int beforeMpV = Global.Data.roleData.MagicV;
						int afterMpV = currentMagicV;
						Global.Data.roleData.NewMaxLifeV = (long)maxLifeV;
						Global.Data.roleData.MaxMagicV = maxMagicV;
						Global.Data.roleData.NewLifeV = (long)currentLifeV;
						Global.Data.roleData.MagicV = currentMagicV;
						GameSecRoundEndFlowLogHpMp.SafeLogRoleHP(beforeHpV, afterHpV);
						GameSecRoundEndFlowLogHpMp.SafeLogRoleMP(beforeMpV, afterMpV);
						RoleInfoManager.Instance.UpdateRoleLife(this.Leader, true);
					}
					else
					{
                        RoleData outRoleData;
                        if (Global.Data.OtherRoles.TryGetValue(roleID,out outRoleData))
                        {
                            outRoleData.NewMaxLifeV = (long)maxLifeV;
                            outRoleData.MaxMagicV = maxMagicV;
                            outRoleData.NewLifeV = (long)currentLifeV;
                            outRoleData.MagicV = currentMagicV;
                            RoleInfoManager.Instance.UpdateRoleLife(ObjectsManager.FindSprite(roleID), false);
                        }
                        else
                        {
                            MonsterData md;
                            if (Global.Data.SystemMonsters.TryGetValue(roleID, out md))
                            {
                                // The damage log is given the monster's old LifeV before it is
                                // overwritten with currentLifeV.
                                GameSecRoundEndFlowLogHpMp.SafeLogEnemyDamage(md.LifeV, currentLifeV, md);
                                md.MaxLifeV = maxLifeV;
                                md.MaxMagicV = maxMagicV;
                                md.LifeV = currentLifeV;
                                md.MagicV = currentMagicV;
                                MonsterInfoManager.Instance.UpdateMonsterLife(ObjectsManager.FindSprite(roleID) as MonsterSprite, false);
                            }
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
		/// For the own role, PKMode is stored both in roleData and on the Leader's target
		/// character, and then OnChangePKMode runs. For others, the cache and the sprite are
		/// updated independently, so either can be missing.
		/// </summary>
		public void ServerChangePKMode(int roleID, int pkMode)
		{
			try
			{
				if (this.EnableChangMap)
				{
					if (roleID == Global.Data.RoleID)
					{
						Global.Data.roleData.PKMode = pkMode;
                        Global.Data.GameScene.mLeader.TargetCharacter.TempPKModeID = (PKModeID)pkMode;
						this.OnChangePKMode();
					}
					else
					{
						RoleData otherRoleData;
						if (Global.Data.OtherRoles.TryGetValue(roleID, out otherRoleData))
						{
							otherRoleData.PKMode = pkMode;
						}
						GSprite otherRole = ObjectsManager.FindSprite(roleID);
						if (otherRole != null)
						{
							otherRole.TargetCharacter.TempPKModeID = (PKModeID)pkMode;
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
		/// Stores the PK value and point. The name colour is refreshed for the Leader, or for
		/// another role only when both its sprite and its cached data exist.
		/// </summary>
		public void ServerChangePKValue(int roleID, int pkValue, int pkPoint)
		{
			try
			{
				if (this.EnableChangMap)
				{
					if (roleID == Global.Data.RoleID)
					{
						Global.Data.roleData.PKValue = pkValue;
						Global.Data.roleData.PKPoint = pkPoint;
						if (this.Leader != null)
						{
							this.UpdateNameColor(this.Leader, Global.Data.roleData);
						}
					}
					else
					{
						RoleData otherRoleData = null;
						if (Global.Data.OtherRoles.ContainsKey(roleID))
						{
							otherRoleData = Global.Data.OtherRoles[roleID];
							Global.Data.OtherRoles[roleID].PKValue = pkValue;
							Global.Data.OtherRoles[roleID].PKPoint = pkPoint;
						}
						GSprite otherRole = ObjectsManager.FindSprite(roleID);
						if (otherRole != null && otherRoleData != null)
						{
							this.UpdateNameColor(otherRole, otherRoleData);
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
		/// Only the cached stall name changes; no sprite label is refreshed here.
		/// </summary>
		public void ServerChangeStallName(int roleID, string stallName)
		{
			try
			{
				if (this.EnableChangMap)
				{
					if (roleID == Global.Data.RoleID)
					{
						Global.Data.roleData.StallName = stallName;
					}
					else
					{
						RoleData otherRoleData = null;
						if (Global.Data.OtherRoles.ContainsKey(roleID))
						{
							otherRoleData = Global.Data.OtherRoles[roleID];
							otherRoleData.StallName = stallName;
						}
					}
				}
			}
			catch (Exception ex)
			{
				MUDebug.LogException(ex);
			}
		}

		public void ServerChangeTeamID(int roleID, long teamID, int teamLeaderRoleID)
		{
			try
			{
				if (this.EnableChangMap)
				{
					if (roleID == Global.Data.RoleID)
					{
						// Pending team invites are cleared only when the team id really changes; the team
						// chat button is refreshed from the ids stored after that check.
						if (Global.Data.roleData.TeamID != teamID)
						{
							UIGlobal.ClearAllTeamAsk(true);
						}
						Global.Data.roleData.TeamID = teamID;
						Global.Data.roleData.TeamLeaderRoleID = teamLeaderRoleID;
						if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
						{
							GameUIFrameLogic.GetInstance().m_MainUILogic.SetDuiWuChatBtn();
						}
					}
					else
					{
						// For other roles only the cached team ids change; team labels are redrawn
						// by UpdateOthersTeamLabel.
						RoleData otherRoleData = null;
						if (Global.Data.OtherRoles.ContainsKey(roleID))
						{
							otherRoleData = Global.Data.OtherRoles[roleID];
							if (otherRoleData != null)
							{
								otherRoleData.TeamID = teamID;
								otherRoleData.TeamLeaderRoleID = teamLeaderRoleID;
							}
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
		/// Recomputes the team flag for the Leader and for every cached other role whose sprite is
		/// an OtherRoleSprite, and refreshes that sprite's name and life bar style. Roles without
		/// such a sprite are skipped.
		/// </summary>
		public void UpdateOthersTeamLabel()
		{
			if (this.Leader != null)
			{
				this.Leader.TeamIcon = RoleDataHelper.GetTeamFlag(Global.Data.roleData);
			}
			Dictionary<int, RoleData>.Enumerator enumerator = Global.Data.OtherRoles.GetEnumerator();
			while (enumerator.MoveNext())
			{
				RoleData role = enumerator.Current.Value;
				OtherRoleSprite otherRole = ObjectsManager.FindSprite(role.RoleID) as OtherRoleSprite;
				if (otherRole != null)
				{
					otherRole.TeamIcon = RoleDataHelper.GetTeamFlag(role);
					otherRole.SetOtherRoleName();
					otherRole.UpdateLifeBarStyle(true);
				}
			}
		}
	}
}
