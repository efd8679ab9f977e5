/*
 * Drives the scene's client-side movement and related world upkeep. ProcessLeaderRunToTarget picks
 * a reachable target and calls ClientMoveSprite. That calls FindPathAndMove, which uses FindPath,
 * CanWalk and GetFarestGridToTarget to build a grid path, then hands it to a per-role StoryBoard
 * with Move_Completed as its callback. Paths are stored as a flat x,y integer list in the
 * session's RolePathString, and FindPathAndMove can resume from such a list. Skill hit effects go
 * into the shared static HitUifxList and are played later by DoUifxHit, or are spawned at once
 * through AddHitFx. The rest covers map conversion, a queue of monsters waiting to be built, and a
 * cap on how many distant normal monsters stay visible.
 */
using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Teleport;
using AldaRix.GameEngine.Utilities;
using AldaRix.GameFramework.Logic;
using AldaRix.Tools.AStar;
using Server.Data;
using Server.Tools.AStarEx;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace AldaRix.GameEngine.Scene
{
	public partial class GScene
	{
		/// <summary>
		/// One queued hit effect: the loader settings, the Time.time at which it becomes due, the
		/// map it was queued on, and its world position in scene units.
		/// </summary>
		private class HitUifxDate
		{
			public FxResLoaderData fxData;
			public float delayTime;
			public int mapCode;
			public Vector3 target;
		}
		/// <summary>
		/// Coordinates are divided by 100 to get scene units. The sprite's coordinate and the
		/// radius use integer division, so a radius of 150 becomes 1, not 1.5. The distance test is
		/// strict, so a point exactly on the edge is outside.
		/// </summary>
		public bool IsInCircle(int Radius, GSprite point, Vector2 center)
		{
			Point coordinate = point.Coordinate;
			Vector2 a = new Vector2((float)(coordinate.X / 100), (float)(point.Coordinate.Y / 100));
			Vector2 b = new Vector2(center.x / 100f, center.y / 100f);
			if (Vector2.Distance(b, a) < (float)(Radius / 100))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Tests whether the sprite lies in a rectangle that starts at center and extends forward
		/// along the direction rotated by YAngle degrees. Its length runs from 0 to height, and it
		/// extends width/2 to each side; all values are divided by 100.
		/// </summary>
		public bool IsInRect(int height, int width, int YAngle, GSprite point, Vector2 center)
		{
			float sinYAngle = (float)Math.Sin((double)YAngle * 3.1415926535897931 / 180.0);
			float cosYAngle = (float)Math.Cos((double)YAngle * 3.1415926535897931 / 180.0);
			Point coordinate = point.Coordinate;
			Vector2 relativePos = new Vector2((float)coordinate.X * 0.01f, (float)point.Coordinate.Y * 0.01f);
			Vector2 centerPos = new Vector2(center.x * 0.01f, center.y * 0.01f);
			relativePos -= centerPos;
			// A standard rotation of the offset by YAngle, so the rectangle's forward axis becomes
			// local +y and its sideways axis becomes local x.
			Vector2 rotatedPos = new Vector2(relativePos.x * cosYAngle + relativePos.y * -sinYAngle, relativePos.x * sinYAngle + relativePos.y * cosYAngle);
			// width * 0.005 is half the width in scene units, so a width of 200 allows |x| < 1.0.
			// Both y bounds are strict, so points exactly at center or at the far end fail the
			// test.
			if (rotatedPos.y < (float)height * 0.01f && rotatedPos.y > 0f && Math.Abs(rotatedPos.x) < (float)width * 0.005f)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Queues a delayed hit effect at target for skills whose config has Uifx set to 1. The
		/// effect is not spawned here; DoUifxHit spawns it once its delay has passed.
		/// </summary>
		public void DoUifxDesc(GSprite sprite, int skillID, Point target)
		{
			MagicInfoVO data = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
			ListView<SkillActionsVO> skillAction = SkillActionsVO.GetSkillAction(skillID);
			if (data == null)
			{
				return;
			}
			if (skillAction == null)
			{
				return;
			}
			if (data.Uifx != 1)
			{
				return;
			}
			// During a map change the whole shared queue is dropped, not just this skill's entry.
			if (Global.Data.WaitingForMapChange)
			{
				GScene.HitUifxList.Clear();
				return;
			}
			DecorationVO decorationVO;
			if (ConfigVO<DecorationVO>.Instance.GetData().TryGetValue(Global.GetMagicCode(data.TargetDecoration, sprite), out decorationVO))
			{
				FxResLoaderData fxResLoaderData = new FxResLoaderData();
				fxResLoaderData.assetName = decorationVO.ResName;
				// Effects cast by the leader are never marked limited, even if the decoration has
				// Limit set.
				fxResLoaderData.isLimited = (decorationVO.Limit && sprite.SpriteType != GSpriteTypes.Leader);
				fxResLoaderData.magicID = data.ID;
				fxResLoaderData.soundName = decorationVO.Sound;
				fxResLoaderData.parent = null;
				Vector3 position;
				// target is in centimetres and is reduced with integer division, so X = 1250
				// becomes 12. The height is copied from the caster's 3D object.
				position.x = (float)(target.X / 100);
				position.y = sprite.The3DGameObject.transform.position.y;
				position.z = (float)(target.Y / 100);
				fxResLoaderData.localPosition = position;
				fxResLoaderData.localRotation = MathUtils.GetRotationByTwoPoint(sprite.Coordinate, target, sprite.Rotation);
				// delayTime is absolute: the first skill action's StartTime in milliseconds plus
				// the current Time.time. For example, StartTime 500 at Time.time 10 gives 10.5,
				// and an empty action list gives Time.time, so the effect is due at once.
				GScene.HitUifxDate item = new GScene.HitUifxDate
				{
					fxData = fxResLoaderData,
					delayTime = ((skillAction.Count <= 0) ? 0f : ((float)skillAction[0].StartTime / 1000f)) + Time.time,
					mapCode = Global.Data.roleData.MapCode,
					target = position
				};
				GScene.HitUifxList.Add(item);
			}
		}
		/// <summary>
		/// The skill's hit effect (its TargetDecoration) on the struck sprite, facing from the attacker.
		/// </summary>
		private void AddPoolingHitDecoration(int enemy, int magicCode, Quaternion rotation, int attacker)
		{
			GSprite sprite = ObjectsManager.FindSprite(enemy);
			if (sprite != null && sprite.The3DGameObject != null)
			{
				AddHitFx(magicCode, sprite.The3DGameObject.transform.position, rotation, ObjectsManager.FindSprite(attacker));
			}
		}

		/// <summary>
		/// The skill's hit effect on the ground at (x, y) in centimetres, at the leader's height.
		/// </summary>
		private void AddPoolingHitDecoration(int x, int y, int magicCode)
		{
			if (Leader != null && Leader.The3DGameObject != null)
			{
				AddHitFx(magicCode, new Vector3(x / 100f, Leader.The3DGameObject.transform.position.y, y / 100f), Quaternion.identity, null);
			}
		}

		/// <summary>
		/// Spawns the hit effect immediately rather than queuing it. It does nothing when the magic
		/// config or its decoration lookup fails.
		/// </summary>
		private void AddHitFx(int magicCode, Vector3 position, Quaternion rotation, GSprite attacker)
		{
			MagicInfoVO magicVO = ConfigVO<MagicInfoVO>.Instance.GetData(magicCode);
			DecorationVO decorationVO;
			if (magicVO == null || !ConfigVO<DecorationVO>.Instance.GetData().TryGetValue(Global.GetMagicCode(magicVO.TargetDecoration, attacker), out decorationVO))
			{
				return;
			}
			FxResLoaderData fxResLoaderData = new FxResLoaderData();
			fxResLoaderData.assetName = decorationVO.ResName;
			// A null attacker counts as not the leader, so the ground-position overload always
			// marks the effect limited when the decoration has Limit set.
			fxResLoaderData.isLimited = decorationVO.Limit && (attacker == null || attacker.SpriteType != GSpriteTypes.Leader);
			fxResLoaderData.magicID = magicCode;
			fxResLoaderData.soundName = decorationVO.Sound;
			fxResLoaderData.localPosition = position;
			fxResLoaderData.localRotation = rotation;
			new FxResLoader(fxResLoaderData, null);
		}

		/// <summary>
		/// Plays every queued effect whose delayTime has been reached. Due effects are removed from
		/// the list whether or not they were spawned.
		/// </summary>
		public void DoUifxHit()
		{
			if (Global.Data.WaitingForMapChange)
			{
				GScene.HitUifxList.Clear();
				return;
			}
			for (int i = 0; i < GScene.HitUifxList.Count; i++)
			{
				if (Time.time >= GScene.HitUifxList[i].delayTime)
				{
					// An effect queued on a different map, or queued while there is no leader, is
					// discarded without being shown.
					if (GScene.HitUifxList[i].mapCode == Global.Data.roleData.MapCode && this.Leader != null)
					{
						float distanceToLeader = Vector2.Distance(new Vector2(GScene.HitUifxList[i].target.x, GScene.HitUifxList[i].target.z), new Vector2((float)(this.Leader.Coordinate.X / 100), (float)(this.Leader.Coordinate.Y / 100)));
						// Only effects within 15 scene units of the leader are spawned. The
						// leader's coordinate uses the same integer /100 conversion as the queued
						// target.
						if (distanceToLeader <= 15f)
						{
							new FxResLoader(GScene.HitUifxList[i].fxData, null);
						}
					}
					GScene.HitUifxList.Remove(GScene.HitUifxList[i]);
				}
			}
		}
		/// <summary>
		/// Teleports are looked up by the object name "Teleport" plus the code. If there is no such
		/// object, nothing happens.
		/// </summary>
		public void ToMapConversionByTeleportCode(int teleportCode)
		{
			GTeleport gTeleport = ObjectsManager.FindObject("Teleport" + teleportCode) as GTeleport;
			if (gTeleport != null)
			{
				int targetMapCode = gTeleport.To;
				int mapX = gTeleport.ToX;
				int mapY = gTeleport.ToY;
				double targetDirection = (double)gTeleport.ToDirection;
				GameInstance.Game.SpriteMapConversion(teleportCode, targetMapCode, mapX, mapY, (int)targetDirection);
			}
		}
		public void ToMapConversionByMapCode(int mapCode, int mapX, int mapY, int direction, int relife)
		{
			// A positive relife first logs the current HP and MP, then fills both to their maximum
			// on the local role data before the conversion request.
			if (relife > 0)
			{
				long newLifeV = (long)Global.Data.roleData.NewLifeV;
				long newMaxLifeV = (long)Global.Data.roleData.NewMaxLifeV;
				GameSecRoundEndFlowLogHpMp.SafeLogRoleHP(newLifeV, newMaxLifeV);
				int magicV = Global.Data.roleData.MagicV;
				int maxMagicV = Global.Data.roleData.MaxMagicV;
				GameSecRoundEndFlowLogHpMp.SafeLogRoleMP(magicV, maxMagicV);
				Global.Data.roleData.NewLifeV = Global.Data.roleData.NewMaxLifeV;
				Global.Data.roleData.MagicV = Global.Data.roleData.MaxMagicV;
			}
			int toMapX = mapX;
			int toMapY = mapY;
			double toDirection = (double)direction;
			// -1 is passed in the teleport-code slot because this conversion is by map code, not
			// by teleport.
			GameInstance.Game.SpriteMapConversion(-1, mapCode, toMapX, toMapY, (int)toDirection);
		}
		/// <summary>
		/// Raises MapConversion with the teleport. Nothing happens when no handler is attached.
		/// </summary>
		private void MapConversionByTeleportCode(GTeleport teleport)
		{
			if (this.MapConversion != null)
			{
				this.MapConversion(this, new MapConversionByTeleportCodeEventArgs
				{
					Teleport = teleport
				});
			}
		}
		/// <summary>
		/// Returns false only when role data is missing or the level or VIP requirement of the
		/// destination map is not met; each failure shows a hint first. If no handler is attached
		/// or the teleport is not found, the checks are skipped and it returns true.
		/// </summary>
		private bool CanMapConversionByTeleportCode(int teleportCode)
		{
			if (Global.Data.roleData == null)
			{
				return false;
			}
			GTeleport gTeleport = ObjectsManager.FindObject("Teleport" + teleportCode) as GTeleport;
			if (this.MapConversion != null && gTeleport != null)
			{
				int minLevel;
				int minZhuanSheng;
				ConfigMap.GetMapMinLevelAndZhuanSheng(gTeleport.To, out minLevel, out minZhuanSheng);
				if (Global.Data.roleData.Level < minLevel)
				{
					Super.HintMainText(Global.GetLang(string.Format(Localization.Get("STR_DENGJIWEIDADAOJI2263"), Global.SetLevel(minLevel, false, false))));
					return false;
				}
				int minVipLevel;
				SettingMapVO.GetMapMinVIPLevel(gTeleport.To, out minVipLevel);
				if (Global.Data.roleData.VIPLevel < minVipLevel)
				{
					Super.HintMainText(Global.GetLang(string.Format(Localization.Get("STR_GUIZUDENGJIWEIDA2267"), minVipLevel)));
					return false;
				}
			}
			return true;
		}
		public double GetMapWidth()
		{
			return (double)this.CurrentMapData.MapWidth;
		}
		public double GetMapHeight()
		{
			return (double)this.CurrentMapData.MapHeight;
		}
		/// <summary>
		/// Always the origin; the map has no offset here.
		/// </summary>
		public Point GetMapPoint()
		{
			return new Point(0, 0);
		}
		
		/// <summary>
		/// Static, so the count is shared by every GScene instance.
		/// </summary>
		public static int VisibleMonsterCount
		{
			get
			{
				return GScene.mVisibleMonsterCount;
			}
			set
			{
				GScene.mVisibleMonsterCount = value;
			}
		}
		/// <summary>
		/// Ignored while EnableChangMap is false. Otherwise the monster is dropped from the
		/// navigation UI and the rival list, then its body is removed if a sprite exists.
		/// </summary>
		public void RemoveMonster(int monsterID)
		{
			if (!this.EnableChangMap)
			{
				return;
			}
			WorldNavigationUILogic.RemoveDynamicMonster(monsterID);
			this.RemoveLeaderRival(monsterID);
			GSprite gSprite = ObjectsManager.FindSprite(monsterID);
			if (gSprite != null)
			{
				SpriteBodyManager.RemoveObject(gSprite, true);
			}
		}
		/// <summary>
		/// Monsters with zero or less life are not queued. Only the id, position and direction are
		/// stored; the monster data is looked up again when the sprite is built.
		/// </summary>
		public void AddMonsterToLoadingList(MonsterData monsterData, int x, int y, int direction)
		{
			if (!this.EnableChangMap)
			{
				return;
			}
			if ((double)monsterData.LifeV <= 0.0)
			{
				return;
			}
			BurstMonsterItem item = new BurstMonsterItem
			{
				RoleID = monsterData.RoleID,
				X = x,
				Y = y,
				Direction = direction
			};
			this.mMonsterLoadingList.Add(item);
		}
		/// <summary>
		/// Removes every entry with this id, not only the first.
		/// </summary>
		public void RemoveMonsterInLoadingList(int roleID)
		{
			for (int i = 0; i < this.mMonsterLoadingList.Count; i++)
			{
				if (this.mMonsterLoadingList[i].RoleID == roleID)
				{
					this.mMonsterLoadingList.RemoveAt(i);
					// Steps back so the element shifted into slot i after RemoveAt is checked too.
					i--;
				}
			}
		}
		/// <summary>
		/// Builds at most one monster per call, taking the oldest entry first. An entry is dropped
		/// if its monster data is gone or has no life.
		/// </summary>
		private void CreateMonsterInLoadingList()
		{
			if (this.mMonsterLoadingList.Count <= 0)
			{
				return;
			}
			BurstMonsterItem burstMonsterItem = this.mMonsterLoadingList[0];
			this.mMonsterLoadingList.RemoveAt(0);
			MonsterData monsterData;
			if (!Global.Data.SystemMonsters.TryGetValue(burstMonsterItem.RoleID, out monsterData))
			{
				return;
			}
			if (0.0 >= monsterData.LifeV)
			{
				return;
			}
			GSprite gSprite = ObjectsManager.FindSprite(burstMonsterItem.RoleID);
			if (gSprite != null)
			{
				// An existing sprite that is dead while its data shows life is put back at the end
				// of the queue to be retried on a later call. Any other existing sprite means the
				// entry is simply consumed.
				if (gSprite.IsDeath && monsterData.LifeV > 0.0)
				{
					this.mMonsterLoadingList.Add(burstMonsterItem);
				}
			}
			else
			{
				MonsterSprite monsterSprite = new MonsterSprite(monsterData);
				monsterSprite.Name = "Role_" + monsterData.RoleID;
				monsterSprite.Coordinate = new Point(burstMonsterItem.X, burstMonsterItem.Y);
				monsterSprite.Direction = burstMonsterItem.Direction;
				monsterSprite.Action = GActions.Stand;
				MonsterVO data = ConfigVO<MonsterVO>.Instance.GetData(monsterSprite.ExtensionID);
				if (data != null)
				{
					monsterSprite.PlaySoundURL = data.PlaySound;
				}
				// A monster whose master is the leader is recorded as the leader's summoned
				// monster.
				if (this.Leader.RoleID == monsterData.MasterRoleID)
				{
					this.CallMonsterID = monsterData.RoleID;
				}
				monsterSprite.Start();
				ObjectsManager.Add(monsterSprite);
			}
		}
		/// <summary>
		/// Clears CallMonsterID when the given sprite's monster belongs to the leader. It does
		/// nothing if the sprite or its monster data is missing.
		/// </summary>
		public void ResetShenShouExists(GSprite sprite)
		{
			if (sprite == null)
			{
				return;
			}
			MonsterData monsterData = null;
			Global.Data.SystemMonsters.TryGetValue(sprite.RoleID, out monsterData);
			if (monsterData == null)
			{
				return;
			}
			if (this.Leader.RoleID == monsterData.MasterRoleID)
			{
				this.CallMonsterID = 0;
			}
		}
		/// <summary>
		/// Auto-fight is cancelled first in every case. When no come-animation decoration is
		/// created, it stays cancelled and no end message is sent.
		/// </summary>
		public void PlayBossAnimation(int monsterID, int toMapCode, int posX, int posY, int effectX, int effectY, long monsterTime, int checkSum)
		{
			MonsterVO data = ConfigVO<MonsterVO>.Instance.GetData(monsterID);
			this.CancelAutoFight(0, true);
			if (data != null && data.ComeAnimation > 0)
			{
				GDecoration decoration = Global.GetDecoration(data.ComeAnimation, new Point(effectX, effectY));
				if (decoration != null)
				{
					// Runs when the animation decoration is destroyed. It closes the skip window,
					// reports the end to the server with the same arguments received here, shows
					// the main UI again and restarts auto-fight.
					decoration.DecorationDestroyNotify = delegate(object s, EventArgs e)
					{
						PlayZone.GetInstance().ClosSkipWindow();
						GameInstance.Game.SendEndBossAnimation(monsterID, toMapCode, posX, posY, effectX, effectY, monsterTime, checkSum);
						if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
						{
							GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible = true;
						}
						this.StartAutoFight(-1);
					};
					PlayZone.GetInstance().ShowSkipWindow(decoration, null);
				}
			}
		}
		/// <summary>
		/// Works in two passes over all sprites and considers only normal monsters. The distance is
		/// Manhattan distance in centimetres from the leader.
		/// </summary>
		private void UpdateMonsterVisible()
		{
			if (!this.IsMonsterVisible || this.Leader == null)
			{
				return;
			}
			DictionaryView<int, GSprite>.Enumerator spriteEnumerator = ObjectsManager.GetSpriteEnumerator();
			while (spriteEnumerator.MoveNext())
			{
				MonsterSprite checkedMonster = spriteEnumerator.Current.Value as MonsterSprite;
				if (checkedMonster != null)
				{
					if (checkedMonster.MonsterType == MonsterTypes.Noraml)
					{
						int distanceX = checkedMonster.Coordinate.X - this.Leader.Coordinate.X;
						if (distanceX < 0)
						{
							distanceX = -distanceX;
						}
						int distanceY = checkedMonster.Coordinate.Y - this.Leader.Coordinate.Y;
						if (distanceY < 0)
						{
							distanceY = -distanceY;
						}
						// First pass: near monsters are always shown, regardless of the cap. For
						// example, leader at (1000,1000) and monster at (1250,1150) gives 250 +
						// 150 = 400, which counts as near.
						if (distanceX + distanceY <= 400 && !checkedMonster.Visible)
						{
							checkedMonster.ShowObject();
						}
					}
				}
			}
			// If the count already equals the cap, far monsters are left as they are.
			if (GScene.VisibleMonsterCount == LGQualityManager.MaxVisibleMonster)
			{
				return;
			}
			spriteEnumerator = ObjectsManager.GetSpriteEnumerator();
			while (spriteEnumerator.MoveNext())
			{
				MonsterSprite checkedMonster = spriteEnumerator.Current.Value as MonsterSprite;
				if (checkedMonster != null)
				{
					if (checkedMonster.MonsterType == MonsterTypes.Noraml)
					{
						int distanceX = checkedMonster.Coordinate.X - this.Leader.Coordinate.X;
						if (distanceX < 0)
						{
							distanceX = -distanceX;
						}
						int distanceY = checkedMonster.Coordinate.Y - this.Leader.Coordinate.Y;
						if (distanceY < 0)
						{
							distanceY = -distanceY;
						}
						// Second pass: far monsters are hidden while the count is above the cap
						// and shown while it is below.
						if (distanceX + distanceY > 400)
						{
							if (checkedMonster.Visible && GScene.VisibleMonsterCount > LGQualityManager.MaxVisibleMonster)
							{
								checkedMonster.HideObject();
							}
							else if (!checkedMonster.Visible && GScene.VisibleMonsterCount < LGQualityManager.MaxVisibleMonster)
							{
								checkedMonster.ShowObject();
							}
							// The count is re-read after each far monster, and the pass stops once
							// it matches the cap.
							if (GScene.VisibleMonsterCount == LGQualityManager.MaxVisibleMonster)
							{
								break;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Each request stops the leader's current movement and adds one pending transport.
		/// OnTransportRespond takes one away again and never lets the count drop below zero.
		/// </summary>
		public void OnRequestTransport()
		{
			StoryBoard.RemoveStoryBoard(Global.Data.RoleID);
			Global.Data.LeaderTransportCount++;
		}
		public void OnTransportRespond()
		{
			if (Global.Data.LeaderTransportCount > 0)
			{
				Global.Data.LeaderTransportCount--;
			}
		}
		/// <summary>
		/// With gridOffset &gt; 0, checks the eight cells gridOffset cells away from the target. It
		/// replaces the target with the centre of the unobstructed one closest to the leader.
		/// </summary>
		private bool ProcessLeaderRunToTarget(Point targetPos, int gridOffset, int extAction)
		{
			if (gridOffset > 0)
			{
				Point empty = Point.Empty;
				for (int i = 0; i < 8; i++)
				{
					Point directionOffsetGrid = this.CurrentMapData.GetDirectionOffsetGrid(targetPos, i, gridOffset);
					if (!this.CurrentMapData.OnObstructionByGrid(directionOffsetGrid))
					{
						// Cell centre in centimetres. For example, grid (3,4) with 50 cm cells
						// gives (175, 225).
						Point cellCentre = new Point(directionOffsetGrid.X * this.CurrentMapData.GridSizeX + this.CurrentMapData.GridSizeX / 2, directionOffsetGrid.Y * this.CurrentMapData.GridSizeY + this.CurrentMapData.GridSizeY / 2);
						// Point.Empty means no cell has been chosen yet. If all eight cells are
						// blocked, targetPos ends up as Point.Empty.
						if (empty == Point.Empty)
						{
							empty = cellCentre;
						}
						else if (Mathf.Abs((float)MovingUtils.GetTwoPointDistance(this.Leader.Coordinate, empty)) > Mathf.Abs((float)MovingUtils.GetTwoPointDistance(this.Leader.Coordinate, cellCentre)))
						{
							empty = cellCentre;
						}
					}
				}
				targetPos = empty;
			}
			Point targetPosGrid = this.CurrentMapData.CentiMeter2Grid(targetPos);
			Point walkableGrid;
			// An obstructed target is pulled back to the last walkable cell on the straight line
			// from the leader toward it.
			if (this.CurrentMapData.OnObstructionByGrid(targetPosGrid) && this.GetFarestGridToTarget(this.Leader, targetPosGrid, out walkableGrid))
			{
				targetPos = this.CurrentMapData.Grid2CentiMeter(walkableGrid);
			}
			return this.ClientMoveSprite(this.Leader, targetPos, 2, extAction);
		}
		/// <summary>
		/// Dead sprites never move. The server is told about the move only when the local path
		/// search and start succeeded.
		/// </summary>
		private bool ClientMoveSprite(GSprite sprite, Point targetCoord, int action = 2, int extAction = 0)
		{
			if (sprite.VLife <= 0.0)
			{
				return false;
			}
			if (Global.Data.LeaderCanMove && this.FindPathAndMove(sprite, targetCoord, action, extAction, null, 0))
			{
				// The originally requested coordinate is reported, not the grid destination
				// FindPathAndMove may have adjusted.
				GameInstance.Game.SpriteMoveTo(sprite.Coordinate, targetCoord, action, extAction);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Either resumes a stored path or searches for a new one, then starts the StoryBoard that
		/// walks it. pathString is a flat x,y list of grid cells, and currentPathIndex is how many
		/// of its nodes are already walked.
		/// </summary>
		private bool FindPathAndMove(GSprite sprite, Point targetCoord, int action, int extAction, List<int> pathString, int currentPathIndex)
		{
			List<ANode> pathNodes = null;
			Point fromGrid = this.CurrentMapData.CentiMeter2Grid(sprite.Coordinate);
			Point toGrid = this.CurrentMapData.CentiMeter2Grid(targetCoord);
			// When resuming, the nodes already walked are cut off, and the stored path's last node
			// becomes the destination instead of targetCoord's cell.
			if (pathString != null && pathString.Count > 0)
			{
				pathNodes = this.TransListToPathArr(pathString);
				if (pathNodes != null && pathNodes.Count > 0)
				{
					if (currentPathIndex > 0 && currentPathIndex < pathNodes.Count)
					{
						pathNodes.RemoveRange(0, currentPathIndex);
					}
					if (pathNodes.Count > 0)
					{
						toGrid.X = pathNodes[pathNodes.Count - 1].x;
						toGrid.Y = pathNodes[pathNodes.Count - 1].y;
					}
				}
			}
			// Already in the destination cell: no movement, and the result is false.
			if (fromGrid == toGrid)
			{
				return false;
			}
			if (pathNodes == null)
			{
				pathNodes = this.FindPath(sprite, fromGrid, toGrid);
			}
			if (!this.EnableChangMap)
			{
				return false;
			}
			// Fallbacks when no path was found. An auto-road-finding leader gets an error message
			// and auto-finding is cancelled. Everyone else first tries a walkable cell around the
			// target, then the farthest walkable cell on the line toward it.
			if (pathNodes == null || pathNodes.Count <= 0)
			{
				if (sprite.SpriteType == GSpriteTypes.Leader && sprite.IsAutoFindRoad)
				{
					GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, Localization.Get("STR_WUFAZIDONGXUNLU2268"), 0, -1, -1, 0, 10000);
					this.CancelAutoFindRoad(true);
				}
				else
				{
					// Cell names below are reassigned in order, so sprite.Destination reflects
					// whichever fallback target was finally used.
					toGrid = this.CurrentMapData.GetWalkableGridAround(toGrid);
					pathNodes = this.FindPath(sprite, fromGrid, toGrid);
					if (pathNodes == null || pathNodes.Count <= 0)
					{
						Point farthestGrid;
						if (this.GetFarestGridToTarget(sprite, toGrid, out farthestGrid))
						{
							toGrid = farthestGrid;
							pathNodes = this.FindPath(sprite, fromGrid, toGrid);
						}
					}
				}
			}
			// A total failure stops the sprite, standing and with any running StoryBoard removed.
			if (pathNodes == null || pathNodes.Count <= 0)
			{
				sprite.Action = GActions.Stand;
				StoryBoard.RemoveStoryBoard(sprite.RoleID);
				return false;
			}
			// A newly found path gets the start cell at its head, so pathNodes[0] is always the current
			// cell before it is removed.
			if (pathString == null || pathString.Count <= 0)
			{
				ANode item = new ANode(fromGrid.X, fromGrid.Y);
				pathNodes.Insert(0, item);
			}
			if (sprite.RoleID == this.Leader.RoleID)
			{
				// Only the leader's path is saved to RolePathString, where it can later be resumed
				// as pathString.
				this.TransPathToList(pathNodes, GameInstance.Game.CurrentSession.RolePathString);
			}
			sprite.Destination = this.CurrentMapData.Grid2CentiMeter(toGrid);
			sprite.ExtAction = (ExtActionTypes)extAction;
			Point firstStepPos = this.CurrentMapData.Grid2CentiMeter(new Point(pathNodes[0].x, pathNodes[0].y));
			// The sprite's facing is derived from the first node's position and its own
			// coordinate, and is left unchanged when it already stands on that position.
			if (sprite.Coordinate != firstStepPos)
			{
				sprite.Direction = MovingUtils.GetDirectionByAspect(firstStepPos.X, firstStepPos.Y, sprite.Coordinate.X, sprite.Coordinate.Y);
			}
			sprite.Action = (GActions)action;
			StoryBoard.RemoveStoryBoard(sprite.RoleID);
			// The head node is the current cell, so it is removed before walking. If nothing
			// remains, no StoryBoard is started, but the result is still true.
			pathNodes.RemoveAt(0);
			if (pathNodes.Count > 0)
			{
				StoryBoard instance = StoryBoard.GetInstance(sprite.RoleID);
				instance.Completed = new Action<StoryBoard>(this.Move_Completed);
				instance.Start(sprite, pathNodes, this.CurrentMapData.GridSizeX, this.CurrentMapData.GridSizeY, sprite.Destination.X, sprite.Destination.Y, 0, false);
			}
			return true;
		}
		/// <summary>
		/// Walks a straight line from the sprite's cell toward targetGrid and stops before the
		/// first obstructed cell. It returns false only when the sprite already stands on the
		/// target; otherwise it returns true, even if the very first step is blocked and
		/// walkableGrid stays at the sprite's cell.
		/// </summary>
		private bool GetFarestGridToTarget(GSprite sprite, Point targetGrid, out Point walkableGrid)
		{
			Point spriteGrid = this.CurrentMapData.CentiMeter2Grid(sprite.Coordinate);
			walkableGrid = spriteGrid;
			if (spriteGrid == targetGrid)
			{
				return false;
			}
			int deltaX = targetGrid.X - spriteGrid.X;
			int deltaY = targetGrid.Y - spriteGrid.Y;
			double stepX = 1.0;
			double stepY = 1.0;
			// The axis with the larger change takes whole steps, and the other axis takes a
			// fraction. For example, from (0,0) to (4,2): stepX = 1 and stepY = 0.5, visiting
			// (1,0), (2,1), (3,1), (4,2).
			int majorAxisDelta = deltaX;
			if (Math.Abs(deltaX) > Mathf.Abs(deltaY))
			{
				stepX = (double)deltaX / (double)Math.Abs(majorAxisDelta);
				stepY = (double)deltaY / (double)Math.Abs(majorAxisDelta);
			}
			else
			{
				majorAxisDelta = deltaY;
				stepX = (double)deltaX / (double)Math.Abs(majorAxisDelta);
				stepY = (double)deltaY / (double)Math.Abs(majorAxisDelta);
			}
			double currentX = (double)spriteGrid.X;
			double currentY = (double)spriteGrid.Y;
			// majorAxisDelta keeps the sign of the delta, so the step count is its absolute value and the
			// per-step offsets carry the direction.
			for (int i = 0; i < Math.Abs(majorAxisDelta); i++)
			{
				currentX += stepX;
				currentY += stepY;
				// Casting to int truncates the fractional coordinate, so 1.5 becomes 1.
				Point stepGrid = new Point((int)currentX, (int)currentY);
				if (this.CurrentMapData.OnObstructionByGrid(stepGrid))
				{
					break;
				}
				walkableGrid = stepGrid;
			}
			return true;
		}
		/// <summary>
		/// fixedObstruction value 1 is always walkable. Indexes at or beyond either dimension's
		/// upper bound are treated as blocked.
		/// </summary>
		public bool CanWalk(Point node, GSprite moveSprite)
		{
			if (node.X >= this.CurrentMapData.fixedObstruction.GetUpperBound(0) || node.Y >= this.CurrentMapData.fixedObstruction.GetUpperBound(1))
			{
				return false;
			}
			byte b = this.CurrentMapData.fixedObstruction[node.X, node.Y];
			if (b == 1)
			{
				return true;
			}
			if (MovingUtils.IsObstruct(b, 3))
			{
				return false;
			}
			// Outside the WangZheXiaGu scene class, every cell value other than 1 is blocked.
			if (Global.GetMapSceneUIClass(-1) != SceneUIClasses.WangZheXiaGu)
			{
				return false;
			}
			// In that scene the moving sprite must be the leader or a known other role; unknown
			// roles cannot pass.
			RoleData roleData = null;
			if (moveSprite.RoleID == Global.Data.RoleID)
			{
				roleData = Global.Data.roleData;
			}
			else
			{
				Global.Data.OtherRoles.TryGetValue(moveSprite.RoleID, out roleData);
				if (roleData == null)
				{
					return false;
				}
			}
			// Such a cell is passable unless both the 4 and 8 obstruction checks hold.
			return !MovingUtils.IsObstruct(b, 4) || !MovingUtils.IsObstruct(b, 8);
		}
		/// <summary>
		/// Returns grid nodes from start to end, or null when no search is possible or no path is
		/// found.
		/// </summary>
		private List<ANode> FindPath(GSprite sprite, Point startGrid, Point endGrid)
		{
			// An unwalkable start is moved to a walkable neighbour; if that neighbour is still
			// unwalkable, there is no path.
			if (!this.CanWalk(startGrid, sprite))
			{
				startGrid = this.CurrentMapData.GetWalkableGridAround(startGrid);
				if (!this.CanWalk(startGrid, sprite))
				{
					return null;
				}
			}
			// An unwalkable end is pulled back along the line toward it. If that fails, the search
			// still runs with the original end.
			if (!this.CanWalk(endGrid, sprite))
			{
				Point walkableGrid;
				if (this.GetFarestGridToTarget(sprite, endGrid, out walkableGrid))
				{
					endGrid = walkableGrid;
				}
			}
			// The path finder is built on first use and then reused; it keeps the obstruction
			// array of the map that was current when it was built.
			if (this.pathFinderFast == null)
			{
				this.pathFinderFast = new PathFinderFast(this.CurrentMapData.fixedObstruction)
				{
					Formula = HeuristicFormula.Manhattan
				};
				this.pathFinderFast.Diagonals = true;
				this.pathFinderFast.HeuristicEstimate = 2;
				this.pathFinderFast.ReopenCloseNodes = true;
				this.pathFinderFast.SearchLimit = int.MaxValue;
				this.pathFinderFast.Punish = null;
				this.pathFinderFast.MaxNum = MathUtils.GMax(this.CurrentMapData.GridSizeXNum, this.CurrentMapData.GridSizeYNum);
			}
			this.pathFinderFast.EnablePunish = false;
			List<PathFinderNode> foundNodes = this.pathFinderFast.FindPath(startGrid, endGrid);
			if (foundNodes == null || foundNodes.Count <= 0)
			{
				return null;
			}
			List<ANode> pathNodes = new List<ANode>();
			for (int i = 0; i < foundNodes.Count; i++)
			{
				pathNodes.Add(new ANode(foundNodes[i].X, foundNodes[i].Y));
			}
			return pathNodes;
		}
		/// <summary>
		/// Turns a flat list [x0, y0, x1, y1, ...] into nodes, so [3,4,5,4] gives (3,4) and (5,4).
		/// Null, empty or odd-length input yields an empty list.
		/// </summary>
		private List<ANode> TransListToPathArr(List<int> points)
		{
			List<ANode> list = new List<ANode>();
			if (points == null || points.Count <= 0 || points.Count % 2 != 0)
			{
				return list;
			}
			for (int i = 0; i < points.Count; i += 2)
			{
				ANode item = new ANode(points[i], points[i + 1]);
				list.Add(item);
			}
			return list;
		}
		/// <summary>
		/// The inverse of TransListToPathArr. The target list is cleared first and filled with x,y
		/// pairs in path order.
		/// </summary>
		private void TransPathToList(List<ANode> path, List<int> lst)
		{
			if (path == null || lst == null)
			{
				return;
			}
			lst.Clear();
			for (int i = 0; i < path.Count; i++)
			{
				ANode aNode = path[i];
				lst.Add(aNode.x);
				lst.Add(aNode.y);
			}
		}
		/// <summary>
		/// Starts walking a path the caller already built. The path is saved as the leader's
		/// RolePathString whatever sprite is passed in. path[0] must be the current cell and is
		/// removed, so an empty path throws.
		/// </summary>
		public void StartStoryboard(GSprite sprite, List<ANode> path, int nSrcGridX, int nSrcGridY, int direction, int action, int extAction, Point toPos)
		{
			this.TransPathToList(path, GameInstance.Game.CurrentSession.RolePathString);
			sprite.Destination = toPos;
			sprite.ExtAction = (ExtActionTypes)extAction;
			sprite.Direction = direction;
			sprite.Action = (GActions)action;
			StoryBoard.RemoveStoryBoard(sprite.RoleID);
			path.RemoveAt(0);
			if (path.Count > 0)
			{
				StoryBoard instance = StoryBoard.GetInstance(sprite.RoleID);
				instance.Completed = new Action<StoryBoard>(this.Move_Completed);
				instance.Start(sprite, path, this.CurrentMapData.GridSizeX, this.CurrentMapData.GridSizeY, toPos.X, toPos.Y, 0, false);
			}
		}
		/// <summary>
		/// Runs only while auto-road items exist. Arriving within 150 cm of the last item's ToPos
		/// finishes the move; otherwise follow-fighting or auto road finding carries on.
		/// </summary>
		public void CheckMoveComplete()
		{
			if (Global.Data.AutoRoadItemsList == null || Global.Data.AutoRoadItemsList.Count <= 0)
			{
				return;
			}
			if (MovingUtils.InCircle(this.Leader.Coordinate, Global.Data.AutoRoadItemsList[Global.Data.AutoRoadItemsList.Count - 1].ToPos, 150.0))
			{
				this.SpriteMoveComlpleted();
			}
			else if (Global.Data.AutoFightData.FollowFighting)
			{
				this.StartAutoFollowFight(Global.Data.AutoFightData.FollowRoleID);
			}
			else
			{
				this.ProcessAutoFindRoad();
			}
		}
		public void SpriteMoveComlpleted()
		{
			if (Global.Data.AutoRoadExtActionType != ExtActionTypes.EXTACTION_NONE)
			{
				// The pending extra action is read before CancelAutoFindRoad, so it is still run
				// after auto-finding is cancelled and the leader's own ExtAction is reset.
				ExtActionTypes autoRoadExtActionType = Global.Data.AutoRoadExtActionType;
				this.CancelAutoFindRoad(true);
				this.Leader.ExtAction = ExtActionTypes.EXTACTION_NONE;
				this.ProcessExtAction(autoRoadExtActionType);
			}
			else
			{
				this.CancelAutoFindRoad(true);
			}
			StoryBoard.RemoveStoryBoard(this.Leader.RoleID);
		}
	}
}
