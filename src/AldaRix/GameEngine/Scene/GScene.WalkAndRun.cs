/*
 * Moves the leader and other sprites across the scene's cell grid, and handles what follows when a
 * movement storyboard finishes. WalkTo and RunTo take one of eight directions and find the
 * neighbouring cell. They check it, move the sprite in the map grid and start a storyboard. They
 * report the move to the server at most once per 0.1 s of unscaled time. A throttled move is kept
 * in the mIntend fields until SendDelayedMoveMessage sends it. TryToWalk and TryToRun search other
 * directions when a step is blocked, and MoveByDirectionBy36Dir is the direction-driven entry that
 * walks, runs or only turns the leader.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Utilities;
using AldaRix.GameFramework.Logic;
using static AldaRix.GameFramework.Logic.Super;
using AldaRix.Drawing;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.GoodsPack;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Tools.AStarEx;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AldaRix.GameEngine.Scene
{
	public partial class GScene
	{
		/// <summary>
		/// 走动完成
		/// </summary>
		private void Move_Completed(StoryBoard sb)
		{
			// Runs as a storyboard's Completed callback, as wired in AnimationMoveSprite.
			// Exceptions are logged and not passed back to the storyboard.
			try
			{
				// The sprite may already be gone from the scene, in which case the callback does
				// nothing.
				GSprite sprite = ObjectsManager.FindSprite(sb.RoleID);

				if (sprite == null)
				{
					return;
				}
				// Other sprites just stand and drop their storyboard. The leader's storyboard is
				// not removed here.
				if (sprite.RoleID != Leader.RoleID)
				{
					sprite.Action = GActions.Stand;
					StoryBoard.RemoveStoryBoard(sprite.RoleID);
				}
				else
				{
					if (Global.Data.GameScene != null)
					{
						Global.Data.GameScene.UpdateOtherRoleVisible();
						// When CheckWalkAroundTarget returns true, the pickup, stand and
						// completion steps below are all skipped for this stop.
						if (!Global.Data.GameScene.CheckWalkAroundTarget())
						{
							// SpriteMoveEnd is sent only when the finished path had more than one
							// node.
							int count = sb.Path.Count;

							if (count > 1)
							{
								GameInstance.Game.SpriteMoveEnd(sprite.Coordinate, sprite.Direction);
							}

							if (sprite.ExtAction == ExtActionTypes.EXTACTION_PACKUPGOODS)
							{
								GameInstance.Game.SpriteGetAroundDropGoods();
							}
							if (sprite.ExtAction == ExtActionTypes.EXTACTION_AUTOFIGHTPACKUP)
							{
								RemoveGoodsPackAtPos(Leader.Coordinate);
								Global.Data.isPickingUp = false;
							}
							// Stored so that AnimationMoveSprite gives the next leader step the
							// same ext action.
							Global.Data.AutoRoadExtActionType = sprite.ExtAction;
							// A leader already in the Magic action keeps it, so a cast is not cut
							// short by the stop.
							if (sprite.Action != GActions.Magic)
							{
								sprite.Action = GActions.Stand;
							}
							SpriteMoveComlpleted();
						}
					}
				}
				// The queued-skill step is gated by SpriteType, while the branch above tested
				// RoleID.
				if (sprite.SpriteType != SpriteTypes.LEADER)
				{
					return;
				}
				// A skill queued while moving is fired only if its config entry exists. It is
				// cleared either way, so it cannot fire twice.
				if (SkillAttackWaitingID != 0)
				{
					MagicInfoVO mivo = ConfigVO<MagicInfoVO>.Instance.GetData(SkillAttackWaitingID);
					if (mivo != null)
					{
						ExternalSkillAttack(SkillAttackWaitingID);
					}
					SkillAttackWaitingID = 0;
				}
			}
			catch (Exception ex)
			{
				MUDebug.LogException(ex);
			}
		}

		/// <summary>
		/// Considers only one pack: the nearest pickable one found by GetNearestPickableGoodsPack,
		/// or any pickable one if none is found. It then picks up around the leader or walks there.
		/// The method returns true only in the branch for a pack owned by another role.
		/// </summary>
		public bool DoClickHandlerEquip()
		{
			GGoodsPack gGoodsPack = GetNearestPickableGoodsPack(Leader.Coordinate.X / 100, Leader.Coordinate.Y / 100, 6);
			if (gGoodsPack == null)
			{
				gGoodsPack = GetAPickableGoodsPack();
			}
			GoodVO goodVO = null;
			GGoodsPack minPack = null;
			float min = 0f;
			int countedPackCount = 0;

			if (gGoodsPack != null)
			{
				// A pack of the player's own, or an unowned one (OwnerRoleID -1), qualifies only
				// if its goods config has SaleConfirm 1 or it has more than two excellence
				// attributes. An unknown GoodsID gives a null goodVO, and such a pack is skipped.
				if (gGoodsPack.OwnerRoleID == Global.Data.roleData.RoleID
					|| gGoodsPack.OwnerRoleID == -1)
				{
					goodVO = ConfigVO<GoodVO>.Instance.GetData(gGoodsPack.GoodsID);
					int zhuoyueAttributeCount = EquipManager.GetZhuoyueAttributeCount(gGoodsPack.ExcellenceDic);
					if (goodVO != null && (goodVO.SaleConfirm == 1 || zhuoyueAttributeCount > 2))
					{
						// Straight-line distance in coordinate units, e.g. dx 300 and dy 400 give
						// 500.
						float packDistance = Mathf.Sqrt(Mathf.Pow((float)(Leader.Coordinate.X - gGoodsPack.Coordinate.X), 2f) + Mathf.Pow((float)(Leader.Coordinate.Y - gGoodsPack.Coordinate.Y), 2f));
						if (minPack == null)
						{
							minPack = gGoodsPack;
							min = packDistance;
						}
						else if (packDistance < min)
						{
							minPack = gGoodsPack;
							min = packDistance;
						}
						countedPackCount++;
					}
				}
				else
				{
					// A pack owned by another role qualifies without the quality filter.
					float packDistance = Mathf.Sqrt(Mathf.Pow((float)(Leader.Coordinate.X - gGoodsPack.Coordinate.X), 2f) + Mathf.Pow((float)(Leader.Coordinate.Y - gGoodsPack.Coordinate.Y), 2f));
					if (minPack == null)
					{
						minPack = gGoodsPack;
						min = packDistance;
					}
					else if (packDistance < min)
					{
						minPack = gGoodsPack;
						min = packDistance;
					}
					countedPackCount++;
				}
			}
			if (minPack != null)
			{
				if (minPack.OwnerRoleID == Global.Data.roleData.RoleID
					|| minPack.OwnerRoleID == -1)
				{
					// countedPackCount, which is at most 1, is lowered again for a pack that is the player's or
					// unowned, so then the method returns false even though pickup or walking has
					// begun.
					countedPackCount--;
					// Counts as in reach when within one grid cell on both axes. For example, with
					// MapGridWidth 100, X 1000 against 1080 is in reach. Otherwise the leader is
					// sent walking to the pack.
					if (Math.Abs(Leader.Coordinate.X - minPack.Coordinate.X) <= CurrentMapData._MapGrid.MapGridWidth && Math.Abs(Leader.Coordinate.Y - minPack.Coordinate.Y) <= CurrentMapData._MapGrid.MapGridHeight)
					{
						GameInstance.Game.SpriteGetAroundDropGoods();
					}
					else
					{
						ClientMoveSprite(Leader, minPack.Coordinate, 1, 6);
					}
				}
				else
				{
					if (Math.Abs(Leader.Coordinate.X - minPack.Coordinate.X) <= CurrentMapData._MapGrid.MapGridWidth && Math.Abs(Leader.Coordinate.Y - minPack.Coordinate.Y) <= CurrentMapData._MapGrid.MapGridHeight)
					{
						GameInstance.Game.SpriteGetAroundDropGoods();
					}
					else
					{
						ClientMoveSprite(Leader, minPack.Coordinate, 1, 6);
					}
				}
			}
			if (countedPackCount > 0)
			{
				return true;
			}
			return false;
		}

		private void StartSimpleStoryboard(GSprite sprite, List<ANode> path, int nSrcGridX, int nSrcGridY, int nDestGridX, int nDestGridY, Point toPos, int elapsedTicks, double simpleMoveSpeedRate, Action<StoryBoard> Completed = null)
		{
			// The path is written to the session's path string before its first node is removed.
			TransPathToList(path, GameInstance.Game.CurrentSession.RolePathString);
			sprite.Destination = toPos;
			// Any running storyboard for the role is dropped so that the new one starts fresh.
			StoryBoard.RemoveStoryBoard(sprite.RoleID);
			// The first node is the start cell, so the storyboard gets only the cells to move
			// into. If no cell is left, no storyboard starts, but Destination has already been
			// set.
			path.RemoveAt(0);
			if (path.Count > 0)
			{
				StoryBoard instance = StoryBoard.GetInstance(sprite.RoleID);
				if (Completed != null)
				{
					instance.Completed = Completed;
				}
				// HitFlySprite passes path.Count * 3.5, which is 7.0 for its two-node path.
				instance.SimpleMoveSpeedRate = simpleMoveSpeedRate;
				instance.Start(sprite, path, this.CurrentMapData.GridSizeX, this.CurrentMapData.GridSizeY, toPos.X, toPos.Y, elapsedTicks, true);
			}
		}

		private Quaternion CalcRotation(GSprite sprite, Point p)
		{
			// When p equals the sprite's own coordinate there is no direction to face, so the 3D
			// object's current rotation is kept.
			if (sprite.The3DGameObject)
			{
				if (p.X == sprite.Coordinate.X)
				{
					if (p.Y == sprite.Coordinate.Y)
					{
						return sprite.The3DGameObject.transform.rotation;
					}
				}
			}
			// Map X becomes world x and map Y becomes world z, so the facing lies on the ground
			// plane.
			return Quaternion.LookRotation(new Vector3(p.X - sprite.Coordinate.X, 0, p.Y - sprite.Coordinate.Y), Vector3.up);
		}


		private void ChangeDirection(GSprite sprite, int direction, int yAngle = -1)
		{
			if (sprite.Direction != direction)
			{
				sprite.Direction = direction;
			}
			// The default of -1, or any other negative value, leaves YAngle unchanged.
			if (yAngle >= 0)
			{
				sprite.YAngle = yAngle;
			}
		}

		private int ChangeDirection(GSprite sprite, Point p)
		{
			// The direction is taken from the sprite's current coordinate toward p and is returned
			// for the caller's own use.
			var direction = MovingUtils.GetDirectionByAspect(p.X, p.Y, sprite.Coordinate.X, sprite.Coordinate.Y);
			ChangeDirection(sprite, direction);
			return direction;
		}

		private void AnimationMoveSprite(GSprite sprite, Point p, bool byAnimation, int ticks = 30)
		{
			// A point that CanWalk rejects leaves the sprite completely unchanged.
			if (!CanWalk(CurrentMapData.CentiMeter2Grid(p), sprite))
			{
				return;
			}
			// Grid indices come from integer division, e.g. p.X 1250 with GridSizeX 100 gives 12.
			int newGridX = p.X / CurrentMapData.GridSizeX;
			int newGridY = p.Y / CurrentMapData.GridSizeY;

			// OldGridX and OldGridY record the cell the sprite is registered in, so they must
			// change together with MoveObjectEx.
			if (newGridX != sprite.OldGridX || newGridY != sprite.OldGridY)
			{
				CurrentMapData._MapGrid.MoveObjectEx(sprite.OldGridX, sprite.OldGridY, newGridX, newGridY, sprite);
				sprite.OldGridX = newGridX;
				sprite.OldGridY = newGridY;
			}
			// The coordinate jumps straight to p; the storyboard below only animates the leader.
			sprite.Coordinate = p;

			if (sprite.RoleID == Leader.RoleID)
			{
				// Leader.Coordinate has already been set to p at this point, so both points passed
				// here are the same.
				int leaderDirection = MovingUtils.GetDirectionByAspect(p.X, p.Y, Leader.Coordinate.X, Leader.Coordinate.Y);
				int nextGridX = 0;
				int nextGridY = 0;
				WalkNextPos(Leader, leaderDirection, out nextGridX, out nextGridY);

				Point point = Global.CurrentMapData.CentiMeter2Grid(Leader.Coordinate);
				int x = point.X;
				int y = point.Y;

				// A two-node path of the current cell and the next cell. Its first node is removed
				// before Start, so only the next cell is walked.
				List<ANode> results = new List<ANode>();
				results.Add(new ANode(x, y));
				results.Add(new ANode(nextGridX, nextGridY));

				StoryBoard.RemoveStoryBoard(sprite.RoleID);
				StoryBoard instance = StoryBoard.GetInstance(sprite.RoleID);
				// Move_Completed runs when this step ends, which reapplies the stored ext action
				// on the next step.
				instance.Completed = new Action<StoryBoard>(Move_Completed);

				sprite.ExtAction = Global.Data.AutoRoadExtActionType;
				sprite.Direction = leaderDirection;
				sprite.Action = GActions.Walk;
				results.RemoveAt(0);
				//总时间ticks传0
				instance.Start(sprite, results, CurrentMapData.GridSizeX, CurrentMapData.GridSizeY, p.X, p.Y, 0, false);
				// isTeleport is set after Start has been called on the instance.
				instance.isTeleport = true;
			}
		}

		private void AnimationMoveSprite3(GSprite sprite, Point p, int ticks = 30)
		{
			// Only the obstruction test on the raw point is used here, not CanWalk.
			if (CurrentMapData.OnObstruction(p))
			{
				return;
			}
			int newGridX = p.X / CurrentMapData.GridSizeX;
			int newGridY = p.Y / CurrentMapData.GridSizeY;
			if (newGridX != sprite.OldGridX || newGridY != sprite.OldGridY)
			{
				CurrentMapData._MapGrid.MoveObjectEx(sprite.OldGridX, sprite.OldGridY, newGridX, newGridY, sprite);
				sprite.OldGridX = newGridX;
				sprite.OldGridY = newGridY;
			}
			int direction = sprite.Direction;
			// The decoration id is 240 plus the direction, so directions 0 to 7 pick ids 240 to
			// 247.
			int decorationId = 240 + direction;
			GDecoration gDecoration = Global.GetDecoration(decorationId, new Point(0, 0));
			if (gDecoration != null)
			{
				gDecoration.Name = "YeManChongFeng";
			}
			sprite.Add(gDecoration);
		}

		private void TryToRun(int direction = -1, bool directTry7Dir = false, bool ignoreObs = false)
		{
			// A negative direction means the leader's current direction.
			int tryDirection = (direction >= 0) ? direction : Leader.Direction;
			if (!directTry7Dir)
			{
				// Tries the directions next to tryDirection, alternating sides: tryDirection+1, tryDirection-1, tryDirection+2, tryDirection-2,
				// tryDirection+3, tryDirection-3, wrapping within 0 to 7. E.g. tryDirection 0 tries 1, 7, 2, 6, 3, 5.
				for (int i = 1; i <= 3; i++)
				{
					int clockwiseDirection = (tryDirection + i) % 8;
					if (RunTo(Leader, clockwiseDirection, 0, false, true))
					{
						return;
					}
					int counterClockwiseDirection = tryDirection - i;
					if (counterClockwiseDirection < 0)
					{
						counterClockwiseDirection = 8 + counterClockwiseDirection;
					}
					if (RunTo(Leader, counterClockwiseDirection, 0, false, true))
					{
						return;
					}
				}
			}
			// The random drift starts from Leader.Direction, not from the direction argument.
			// Random.Range(0, 3) returns 0, 1 or 2, so each of up to eight tries turns clockwise
			// with chance 2/3 and counter-clockwise with chance 1/3. Both wrap between 7 and 0.
			tryDirection = Leader.Direction;
			bool moved = false;
			for (int i = 0; i < 8; i++)
			{
				if (UnityEngine.Random.Range(0, 3) > 0)
				{
					tryDirection++;
				}
				else if (tryDirection > 0)
				{
					tryDirection--;
				}
				else
				{
					tryDirection = 7;
				}
				if (tryDirection > 7)
				{
					tryDirection = 0;
				}
				// A run is tried only when MoveMode is non-zero. Otherwise, or when the run fails,
				// a walk in the same direction is tried.
				if (Global.Data.MoveMode != 0 && RunTo(Leader, tryDirection, 0, ignoreObs, true))
				{
					moved = true;
					break;
				}
				if (WalkTo(Leader, tryDirection, 0, true))
				{
					moved = true;
					break;
				}
			}
			// When nothing moved, a leader not already in action 0 is stood and the server is told
			// about action 0.
			if (!moved && Leader.Action != 0)
			{
				Leader.Action = GActions.Stand;
				GameInstance.Game.SpriteAction(Leader.Direction, 0, Leader.Coordinate, Leader.EnemyTarget, Leader.YAngle);
			}
		}

		private void TryToWalk(int direction = -1, bool directTry7Dir = false, bool ignoreObs = false)
		{
			// Uses the same neighbour order and random drift as TryToRun, but every attempt is a
			// walk.
			int tryDirection = (direction >= 0) ? direction : Leader.Direction;
			if (!directTry7Dir)
			{
				for (int i = 1; i <= 3; i++)
				{
					int clockwiseDirection = (tryDirection + i) % 8;
					if (WalkTo(Leader, clockwiseDirection, 0, true))
					{
						return;
					}
					int counterClockwiseDirection = tryDirection - i;
					if (counterClockwiseDirection < 0)
					{
						counterClockwiseDirection = 8 + counterClockwiseDirection;
					}
					if (WalkTo(Leader, counterClockwiseDirection, 0, true))
					{
						return;
					}
				}
			}
			tryDirection = Leader.Direction;
			bool moved = false;
			for (int i = 0; i < 8; i++)
			{
				if (UnityEngine.Random.Range(0, 3) > 0)
				{
					tryDirection++;
				}
				else if (tryDirection > 0)
				{
					tryDirection--;
				}
				else
				{
					tryDirection = 7;
				}
				if (tryDirection > 7)
				{
					tryDirection = 0;
				}
				if (WalkTo(Leader, tryDirection, 0, true))
				{
					moved = true;
					break;
				}
			}
			if (!moved && Leader.Action != 0)
			{
				Leader.Action = GActions.Stand;
				GameInstance.Game.SpriteAction(Leader.Direction, 0, Leader.Coordinate, Leader.EnemyTarget, Leader.YAngle);
			}
		}

		public void ClearTryMoveSizeByLifeEmpty()
		{
			// Resets the tap counter that MoveByDirectionBy36Dir uses while the leader's life is
			// at zero.
			tryMoveSizeByLifeEmpty = 0;
		}

		private void MoveByDirectionBy36Dir(int dir36, int dir, bool ignoreObs = false, int externalAction = -1)
		{
			// Does nothing until the leader, its 3D object and its RoleAction exist.
			if (Leader == null || null == Leader.The3DGameObject || Leader.RoleAction == null)
			{
				return;
			}
			// With no life left, no move is made. Ended touches instead count toward a reconnect.
			// With the defaults of 3 and 10 s, three taps made at least 10 s after the last
			// reconnect call EnterReconnection and restart the timer.
			if (AldaRix.GameEngine.Logic.Global.Data.roleData.NewLifeV <= 0)
			{
				bool touchEnded = false;
				touchEnded = (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended);
				if (touchEnded && !Super.GData.isShowDead)
				{
					// A config value of -1 means the parameter is absent. A value of 0 disables
					// the reconnect count.
					int maxTryMoveTaps = ConfigSystemParam.GetSystemParamIntNumByName("HeroTryMoveMaxSizeReconnect");
					if (maxTryMoveTaps == -1)
					{
						maxTryMoveTaps = 3;
					}
					int reconnectWaitSeconds = ConfigSystemParam.GetSystemParamIntNumByName("HeroTryMoveSizeReconnectTime");
					if (reconnectWaitSeconds == -1)
					{
						reconnectWaitSeconds = 10;
					}
					if (maxTryMoveTaps > 0)
					{
						// Taps made within reconnectWaitSeconds of the last reconnect are not
						// counted.
						if ((double)(Time.realtimeSinceStartup - tryMoveReconnectStartTime) >= (double)reconnectWaitSeconds)
						{
							tryMoveSizeByLifeEmpty++;
							if (tryMoveSizeByLifeEmpty >= maxTryMoveTaps)
							{
								tryMoveSizeByLifeEmpty = 0;
								tryMoveReconnectStartTime = Time.realtimeSinceStartup;
								PlayZone.GetInstance().EnterReconnection();
							}
							if (MUDebug.IsOpenDebug)
							{
								MUDebug.LogError("tryMoveSizeByLifeEmpty:" + tryMoveSizeByLifeEmpty);
							}
						}
					}
				}
			}
			else
			{
				if (Leader.Action == GActions.Attack)
				{
					return;
				}
				// During an attack state, input is ignored unless the current skill has a move
				// type.
				if (Leader.RoleAction.GetCurrentState() == ActionState.Attack && Leader.SkillMoveType == GSkillMoveType.Null)
				{
					return;
				}
				if (!NewBuffManager.CanMove())
				{
					return;
				}
				// Any accepted directional input cancels auto fight.
				CancelAutoFight();
				// A rotate-type skill only turns the leader toward a point at dir36 * 10 degrees
				// (e.g. dir36 9 gives 90) from its world position scaled by 100. Then it returns
				// without moving.
				if (Leader.SkillMoveType == GSkillMoveType.Rotate)
				{
					Transform transform = Leader.The3DGameObject.transform;
					Vector3 position = transform.position;
					double degree = (double)(dir36 * 10);
					Point extensionPoint = MovingUtils.GetExtensionPoint(new Point((int)(position.x * 100f), (int)(position.z * 100f)), degree);
					//优化，每2帧更新1次
					if (Time.frameCount % 2 == 0)
					{
						Leader.Direction = dir;
						if (Leader.Coordinate != extensionPoint)
						{
							Leader.Rotation = MathUtils.GetRotationByTwoPoint(Leader.Coordinate, extensionPoint, transform.rotation);
						}
					}
					//优化，每5帧发送1次
					if (Time.frameCount % 5 == 0)
					{
						GameInstance.Game.SpriteChangeAngleCmd(Leader.Direction, Leader.YAngle);
					}
					return;
				}
				bool moveResult = false;
				// An externalAction of 1 walks and 2 runs. Any other value moves nothing and tries
				// no fallback.
				int yidongfangshi = dir;
				int yidongfangshiwai = externalAction;
				if (yidongfangshiwai == 1)
				{
					// Walking while the plant-gathering panel is open sends a break command first.
					if (GameUIFrameLogic.GetInstance().m_CaiJiLogic != null
						&& GameUIFrameLogic.GetInstance().m_CaiJiLogic.isOpen()
						&& GameUIFrameLogic.GetInstance().m_CaiJiLogic.GetCurType() == CaijiTypes.Plant)
					{
						YuanFenSkillData.PlantBreakCmd(1);
					}

					moveResult = WalkTo(Leader, yidongfangshi, 0);
					if (!moveResult)
					{
						NewBuffManager.CanMove();
					}
				}
				else if (yidongfangshiwai == 2)
				{
					moveResult = RunTo(Leader, yidongfangshi, 0, ignoreObs);
				}
				// When the direct step fails, the neighbour search of TryToWalk or TryToRun is
				// used.
				if (!moveResult)
				{
					if (yidongfangshiwai == 1)
					{
						TryToWalk(yidongfangshi);
					}
					else if (yidongfangshiwai == 2)
					{
						TryToRun(yidongfangshi);
					}
				}
			}
		}

		private void SendDelayedMoveMessage()
		{
			if (!Global.Data.LeaderCanMove)
			{
				return;
			}
			// Sends only the most recent move that WalkTo or RunTo stored while throttled. It goes
			// once at least 0.1 s of unscaled time has passed since the last send, from the
			// current coordinate to the stored cell converted back to centimetres.
			if (mHaveUnsendMoveMsg && Time.unscaledTime - mLastSendedMoveTime > 0.1f)
			{
				mLastSendedMoveTime = Time.unscaledTime;
				mHaveUnsendMoveMsg = false;
				GameInstance.Game.SpriteMoveTo(Leader.Coordinate, Global.CurrentMapData.Grid2CentiMeter(mIntendMovePos), mIntendMoveAction, mIntendExtAction);
			}
		}

		private void WalkNextPos1(int nCurrX, int nCurrY, int nDir, out int nX, out int nY)
		{
			nX = 0;
			nY = 0;
			nX = nCurrX;
			nY = nCurrY;
			// Up is +Y and right is +X, e.g. cell (10, 10) with DR_DOWNLEFT gives (9, 9). A value
			// outside the eight directions leaves the cell unchanged.
			switch ((Dircetions)nDir)
			{
				case Dircetions.DR_UP:
					nX = nCurrX;
					nY = nCurrY + 1;
					break;
				case Dircetions.DR_UPRIGHT:
					nX = nCurrX + 1;
					nY = nCurrY + 1;
					break;
				case Dircetions.DR_RIGHT:
					nX = nCurrX + 1;
					nY = nCurrY;
					break;
				case Dircetions.DR_DOWNRIGHT:
					nX = nCurrX + 1;
					nY = nCurrY - 1;
					break;
				case Dircetions.DR_DOWN:
					nX = nCurrX;
					nY = nCurrY - 1;
					break;
				case Dircetions.DR_DOWNLEFT:
					nX = nCurrX - 1;
					nY = nCurrY - 1;
					break;
				case Dircetions.DR_LEFT:
					nX = nCurrX - 1;
					nY = nCurrY;
					break;
				case Dircetions.DR_UPLEFT:
					nX = nCurrX - 1;
					nY = nCurrY + 1;
					break;
			}
		}

		private void WalkNextPos(GSprite obj, int nDir, out int nX, out int nY)
		{
			Point point = Global.CurrentMapData.CentiMeter2Grid(obj.Coordinate);
			WalkNextPos1(point.X, point.Y, nDir, out nX, out nY);
		}

		private bool WalkXY(GSprite obj, int nX, int nY, int nDir)
		{
			// A blocked cell fails before the grid occupancy is touched.
			if (!CanMove(nX, nY, obj))
			{
				return false;
			}
			Point point = Global.CurrentMapData.CentiMeter2Grid(obj.Coordinate);
			int nSrcGridX = point.X;
			int nSrcGridY = point.Y;
			MapGrid mapGrid = Global.CurrentMapData._MapGrid;
			if (mapGrid.MoveObjectEx(nSrcGridX, nSrcGridY, nX, nY, obj))
			{
				return true;
			}
			return false;
		}

		private bool RunXY(GSprite obj, int nX, int nY, int nDir)
		{
			// RunXY makes no CanMove check of its own; RunTo checks first unless ignoreObs is set.
			Point point = Global.CurrentMapData.CentiMeter2Grid(obj.Coordinate);
			int nSrcGridX = point.X;
			int nSrcGridY = point.Y;
			MapGrid mapGrid = Global.CurrentMapData._MapGrid;
			if (mapGrid.MoveObjectEx(nSrcGridX, nSrcGridY, nX, nY, obj))
			{
				return true;
			}
			return false;
		}

		private bool WalkTo(GSprite obj, int nDir, int extAction, bool sendMsg = true)
		{
			if (!Global.Data.LeaderCanMove)
			{
				return false;
			}
			int nextGridX = 0;
			int nextGridY = 0;
			WalkNextPos(obj, nDir, out nextGridX, out nextGridY);
			Point targetGrid = new Point(nextGridX, nextGridY);
			Point startGrid = Global.CurrentMapData.CentiMeter2Grid(obj.Coordinate);
			int startGridX = startGrid.X;
			int startGridY = startGrid.Y;
			bool moved = WalkXY(obj, nextGridX, nextGridY, nDir);
			if (moved)
			{
				// The shared path field is cleared and refilled for each step before it is passed
				// to StartStoryboard.
				path.Clear();
				path.Add(new ANode(startGridX, startGridY));
				path.Add(new ANode(nextGridX, nextGridY));

				StartStoryboard(obj, path, startGridX, startGridY, nDir, 1, extAction, targetGrid);
				// Example: last send at 5.00 s and now 5.06 s, so the move is stored and
				// SendDelayedMoveMessage sends it after 5.10 s. A later step overwrites an unsent
				// one.
				if (Time.unscaledTime - mLastSendedMoveTime > 0.1f)
				{
					mLastSendedMoveTime = Time.unscaledTime;
					mHaveUnsendMoveMsg = false;
					GameInstance.Game.SpriteMoveTo(obj.Coordinate, Global.CurrentMapData.Grid2CentiMeter(targetGrid), 1, extAction);
				}
				else
				{
					mHaveUnsendMoveMsg = true;
					mIntendExtAction = extAction;
					mIntendMoveAction = 1;
					mIntendMovePos = targetGrid;
				}
			}
			return moved;
		}

		private bool RunTo(GSprite obj, int nDir, int extAction, bool ignoreObs = false, bool sendMsg = true)
		{
			if (!Global.Data.LeaderCanMove)
			{
				return false;
			}
			Point leaderGrid = Global.CurrentMapData.CentiMeter2Grid(obj.Coordinate);
			Point startGrid = leaderGrid;
			int targetGridX = leaderGrid.X;
			int targetGridY = leaderGrid.Y;
			int stepCount = 1;
			path.Clear();
			path.Add(new ANode(leaderGrid.X, leaderGrid.Y));
			for (int i = 0; i < stepCount; i++)
			{
				switch ((Dircetions)nDir)
				{
					case Dircetions.DR_UP:
						targetGridY++;
						break;
					case Dircetions.DR_UPRIGHT:
						targetGridX++;
						targetGridY++;
						break;
					case Dircetions.DR_RIGHT:
						targetGridX++;
						break;
					case Dircetions.DR_DOWNRIGHT:
						targetGridX++;
						targetGridY--;
						break;
					case Dircetions.DR_DOWN:
						targetGridY--;
						break;
					case Dircetions.DR_DOWNLEFT:
						targetGridX--;
						targetGridY--;
						break;
					case Dircetions.DR_LEFT:
						targetGridX--;
						break;
					case Dircetions.DR_UPLEFT:
						targetGridX--;
						targetGridY++;
						break;
				}
				// Unless ignoreObs is set, a blocked cell ends the run before the grid is touched.
				// stepCount is 1, so a run moves one cell like a walk but with action 2.
				if (!ignoreObs && !CanMove(targetGridX, targetGridY, obj))
				{
					return false;
				}
				path.Add(new ANode(targetGridX, targetGridY));
			}
			Point targetGrid = new Point(targetGridX, targetGridY);
			bool moved = RunXY(obj, targetGridX, targetGridY, nDir);
			if (moved)
			{
				StartStoryboard(obj, path, startGrid.X, startGrid.Y, nDir, 2, extAction, targetGrid);
				if (Time.unscaledTime - mLastSendedMoveTime > 0.1f)
				{
					mLastSendedMoveTime = Time.unscaledTime;
					mHaveUnsendMoveMsg = false;
					GameInstance.Game.SpriteMoveTo(obj.Coordinate, Global.CurrentMapData.Grid2CentiMeter(targetGrid), 2, extAction);
				}
				else
				{
					mHaveUnsendMoveMsg = true;
					mIntendExtAction = extAction;
					mIntendMoveAction = 2;
					mIntendMovePos = targetGrid;
				}
			}
			return moved;
		}

		private bool CanMove(int nX, int nY, GSprite sprite = null)
		{
			// The local player's role first has to pass the buff check. Then any given sprite has
			// to pass CanWalk. Without a sprite, only the map grid is checked.
			if (sprite != null && sprite.RoleID == AldaRix.GameEngine.Logic.Global.Data.RoleID && !NewBuffManager.CanMove(false))
			{
				return false;
			}
			if (sprite != null && !CanWalk(new Point(nX, nY), sprite))
			{
				return false;
			}
			return CurrentMapData._MapGrid.CanMove(0, nX, nY, 0, 0);
		}

		private void WalkNextPosReal(int nCurrX, int nCurrY, int nDir, out int nX, out int nY)
		{
			nX = 0;
			nY = 0;
			nX = nCurrX;
			nY = nCurrY;

			// Same mapping as WalkNextPos1, but the step is 100 coordinate units instead of one
			// cell.
			switch ((Dircetions)nDir)
			{
				case Dircetions.DR_UP:
					nX = nCurrX;
					nY = nCurrY + 100;
					break;
				case Dircetions.DR_UPRIGHT:
					nX = nCurrX + 100;
					nY = nCurrY + 100;
					break;
				case Dircetions.DR_RIGHT:
					nX = nCurrX + 100;
					nY = nCurrY;
					break;
				case Dircetions.DR_DOWNRIGHT:
					nX = nCurrX + 100;
					nY = nCurrY - 100;
					break;
				case Dircetions.DR_DOWN:
					nX = nCurrX;
					nY = nCurrY - 100;
					break;
				case Dircetions.DR_DOWNLEFT:
					nX = nCurrX - 100;
					nY = nCurrY - 100;
					break;
				case Dircetions.DR_LEFT:
					nX = nCurrX - 100;
					nY = nCurrY;
					break;
				case Dircetions.DR_UPLEFT:
					nX = nCurrX - 100;
					nY = nCurrY + 100;
					break;
			}
		}

		private List<ANode> GetHitFlyPath(Point start, Point end)
		{
			// A straight start-to-end path with no obstacle search between the two cells.
			List<ANode> results = new List<ANode>();
			results.Add(new ANode(start.X, start.Y));
			results.Add(new ANode(end.X, end.Y));
			return results;
		}

		private void HitFlyComplete(StoryBoard sb)
		{
			// Stands the leader whatever storyboard finished.
			Leader.Action = GActions.Stand;
		}

		private bool HitFlySprite(GSprite sprite, Point grid)
		{
			Point fromGrid;
			fromGrid = default(Point);
			Point toGrid;
			List<ANode> path;
			Point to;
			Point spriteGrid = fromGrid;
			Point coordinate = sprite.Coordinate;
			spriteGrid.X = coordinate.X / CurrentMapData.GridSizeX;
			spriteGrid.Y = sprite.Coordinate.Y / CurrentMapData.GridSizeY;
			fromGrid = spriteGrid;
			toGrid = grid;
			// A sprite already in the target cell is not moved, and the method returns false.
			if (fromGrid == toGrid)
			{
				return false;
			}
			path = GetHitFlyPath(fromGrid, toGrid);
			if (path == null || path.Count <= 0)
			{
				return false;
			}
			// The target is the centre of the last cell, e.g. cell (12, 7) with grid size 100
			// gives (1250, 750).
			to = new Point(CurrentMapData.GridSizeX * path[path.Count - 1].x + CurrentMapData.GridSizeX / 2, CurrentMapData.GridSizeY * path[path.Count - 1].y + CurrentMapData.GridSizeY / 2);
			// Only the leader gets HitFlyComplete, so only the leader is set back to Stand when
			// the knock-back ends.
			if (sprite.SpriteType == SpriteTypes.LEADER)
			{
				StartSimpleStoryboard(sprite, path, path[0].x, path[0].y, path[path.Count - 1].x, path[path.Count - 1].y, to, 0, (double)path.Count * 3.5, new Action<StoryBoard>(HitFlyComplete));
			}
			else
			{
				StartSimpleStoryboard(sprite, path, path[0].x, path[0].y, path[path.Count - 1].x, path[path.Count - 1].y, to, 0, (double)path.Count * 3.5, null);
			}
			return true;
		}
	}
}
