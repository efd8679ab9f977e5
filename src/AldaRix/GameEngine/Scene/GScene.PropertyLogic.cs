/*
 * Drives the leader's automatic and manual behaviour for the scene. Auto-fight around a followed
 * teammate checks range on a throttle, prefers pickup, then locks a target and either walks into
 * skill range or casts a skill. Following a teammate looks up a route, may pay for a cross-map
 * teleport, and stores its progress in the Global.Data.AutoRoad fields, which StopFollowTarget
 * resets. Joystick input is turned into movement directions adjusted by camera yaw, and touches
 * outside the UI become scene clicks. Leader.LockedSpriteID and Global.LockedSpriteID are kept in
 * step by the locking code and cleared together when a click cancels auto pathing.
 */
using UnityEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Data;
using static AldaRix.GameEngine.Network.GameInstance;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Utilities;
using AldaRix.GameFramework.Logic;
using Point = AldaRix.Drawing.Point;

namespace AldaRix.GameEngine.Scene
{			
	// 属性逻辑
	public partial class GScene
	{
		/// <summary>
		/// Each call ends after at most one leader action (start following, pick up, lock a target,
		/// approach or cast), because every branch that acts returns or falls through to the attack
		/// phase only.
		/// </summary>
		private void UpdateFightAroundTarget(Server.Data.CopyTeamMemberData target)
		{
			// The follow-range check runs at most once every 2 seconds of game time; between
			// checks a leader that drifted out of range keeps fighting.
			if(Time.time >= mNextCheckTargetPosTime)
			{
				mNextCheckTargetPosTime = Time.time + 2.0f;
				// 检查距离
				if(Leader != null)
				{
					// Leader coordinates are divided by 100 to get the same scale
					// IsInFollowFightRange applies to the teammate's PosX/PosY, e.g. (12345, 6789)
					// becomes (123, 67).
					if(IsInFollowFightRange(new Drawing.Point(Leader.Coordinate.X/100,Leader.Coordinate.Y/100)) == false)
					{
						// 移动
						StartFollowTarget();
						return;
					}
				}
			}
			// Picking up loot wins over fighting; when PickUp reports true this frame does nothing
			// else.
			if(settingVO != null && PickUp())
			{
				return;
			}
			// A cast that isn't the occupation's base skill and can't move and rotate, an attack,
			// or a jump in progress is left alone so it isn't interrupted.
			if (Leader.Action == GActions.Magic 
			    && Leader.SkillMoveType != Logic.GSkillMoveType.MoveAndRotate 
			    && Leader.MagicID != SkillManager.GetBaseSkillID(Global.Data.roleData.Occupation))
			{
				return;
			}
			if (Leader.Action == GActions.Attack)
			{
				return ;
			}
			if (Leader.Action == GActions.Jump)
			{
				return;
			}
			GSprite toUserObj = null;

			//计算自动寻怪和锁定怪物逻辑
			if(Leader.LockedSpriteID == 0)	// 没有锁定敌人
			{
				//寻找攻击我们的最近怪物
				toUserObj = SeekAttackingMeMonsterToLock(AutoFightTargetMonsterID);
				
				//如果不存在攻击我们的怪或者怪物不在范围内
				if(toUserObj == null || !IsInAutoFightArea(toUserObj))
					toUserObj = SeekMonsterToLock(true,AutoFightTargetMonsterID);	// 寻找在自动攻击有效区域内的怪
				// Before both lock ids are overwritten, the old global lock loses its decoration,
				// so only the new target stays marked.
				if (toUserObj != null )
				{
					if (Global.LockedSpriteID != 0)
					{
						SetLockDeco(ObjectsManager.FindSprite(Global.LockedSpriteID), false);
					}
					Leader.LockedSpriteID = toUserObj.RoleID;
					Global.LockedSpriteID = toUserObj.RoleID;
					bool isProcessClickNpc = true;
					// A gather monster within 100 coordinate units is clicked at once; a farther
					// one is reached by running there with the open-NPC-window action, and the
					// normal click below is skipped.
					if (toUserObj.SpriteType == GSpriteTypes.Monster
					    && toUserObj.MonsterType == MonsterTypes.CaiJi)
					{
						// 如果靠近采集怪，则直接采集，否则，先走过去
						if (MovingUtils.InCircle(Leader.Coordinate, toUserObj.Coordinate, 100d))
						{
							if (LeftButtonClickOnSprite != null)
							{
								LeftButtonClickOnSprite(this, 
								                        new SpriteNotifyEventArgs()
								                        {
															RoleID = toUserObj.RoleID,
															SpriteType = toUserObj.SpriteType,
															ShowDlg = false,
															ExtensionID = toUserObj.ExtensionID
														}
								                        );
							}
						}
						else
						{
							// The target NPC id is the RoleID minus a fixed offset, set before the
							// run starts.
							Global.Data.TargetNpcID = toUserObj.RoleID - 2130706432;
							ProcessLeaderRunToTarget(toUserObj.Coordinate,1,(int)ExtActionTypes.EXTACTION_OPENNPCWINDOW);
							isProcessClickNpc = false;
						}
					}
					// Non-gather targets raise the same click event a user tap would, with ShowDlg
					// false so no dialog opens.
					if (isProcessClickNpc)
					{
						if (LeftButtonClickOnSprite != null)
							LeftButtonClickOnSprite(this, 
							                        new SpriteNotifyEventArgs()
							                        {
							                        RoleID = toUserObj.RoleID,
							                        SpriteType = toUserObj.SpriteType,
							                        ShowDlg = false,
							                        ExtensionID = toUserObj.ExtensionID
							                        }
							);
					}
				}
			}
			else
			{
				toUserObj = ObjectsManager.FindSprite(Leader.LockedSpriteID);
				if (toUserObj != null)
				{			
					//判断锁定玩家是否在安全区，该点坐标是不是在自动攻击开启的范围内。如果在安全区或不在自动攻击开启的范围内，则重新寻找一个怪物开始战斗
					//修改为所有可攻击目标，如果在范围外，则直接弃置
					if ((InSafeRegion(toUserObj) || !IsInAutoFightArea(toUserObj) || !CanAttackTargetByOption(true, toUserObj))
					    && (settingVO != null && settingVO.GuaJiType == 1))
					{
						Leader.LockedSpriteID = 0;
						return;
					}
				}
			}
			
			// The attack phase needs a lock, auto-fighting on, and no pickup running.
			if (Leader.LockedSpriteID != 0 && Global.IsAutoFighting() && !Global.Data.isPickingUp)
			{
				//锁定敌人自动技能战斗
				GSprite targetGSprite = ObjectsManager.FindSprite(Leader.LockedSpriteID);
				// A vanished or dead target releases the lock below, so the next call searches
				// again.
				if (targetGSprite != null && targetGSprite.VLife > 0)
				{
					//找到要释放的技能
					int skillAllDistanceGridNum = GetSkillAttackGridNum();
					int autoUseSkillID = GetAutoUseSkillID(false);
					bool isDirectSkill = false;
					MagicInfoVO magicData = ConfigVO<MagicInfoVO>.Instance.GetData(autoUseSkillID);
					if(magicData != null)
					{
						// Skills with TargetType 1 or 2 count as direct and are cast even out of
						// range, skipping the approach move.
						isDirectSkill = magicData.TargetType == 1 
							|| magicData.TargetType == 2;
					}
					
					if (!CanAttack(Leader, targetGSprite, skillAllDistanceGridNum)
					    && !isDirectSkill)
					{
						// The approach move is only issued when the leader has no storyboard, so a
						// running approach isn't restarted every frame.
						if(StoryBoard.FindStoryBoard(Leader.RoleID) == null)
						{
							//如果无无剧情，则移动
							if(Leader.RoleAction.GetCurrentState() != ActionState.Attack 
								|| Leader.SkillMoveType == Logic.GSkillMoveType.MoveAndRotate)
							{
								Point dstCenti = Leader.Coordinate;
								{
									// The approach point is taken from the target's coordinate at
									// angle dir*45 degrees and distance half the skill grid count,
									// e.g. a 6-grid skill gives 3.0.
									int dir = MovingUtils.GetDirectionByAspect(dstCenti.X, Leader.Coordinate.Y, targetGSprite.Coordinate.X, targetGSprite.Coordinate.Y);
									Point dstCenti0 = MovingUtils.GetExtensionPoint(targetGSprite.Coordinate,dir*45.0d,skillAllDistanceGridNum*0.5d);
									// A point inside an obstruction is converted to a grid, moved
									// to a walkable grid around it, and converted back to
									// coordinates.
									if(CurrentMapData.OnObstruction(dstCenti0))
									{
										//如果没有可移动区域则移动到离岸边最近的位置
										Point dstGrid0 = CurrentMapData.CentiMeter2Grid(dstCenti0);
										dstGrid0 = CurrentMapData.GetWalkableGridAround(dstGrid0);
										dstCenti0 = CurrentMapData.Grid2CentiMeter(dstGrid0);
									}
									dstCenti = dstCenti0;
								}
								
								ClientMoveSprite(Leader, dstCenti);
							}
						}
					}
					else
					{
						// In range or direct: the enemy position is set and the selection cleared
						// before the cast so the skill aims at the locked target.
						Leader.EnemyTarget = targetGSprite.Coordinate;
						SelectedSprite = null;
						ExternalSkillAttack(autoUseSkillID);
					}
				}
				else
				{
					Leader.LockedSpriteID = 0;
				}
			}
		}
			
		/// <summary>
		/// Undoes what StartFollowTarget sets: the follow flag and every AutoRoad field are reset,
		/// then the leader's storyboard is stopped, its callback run, and only then removed.
		/// </summary>
		private void StopFollowTarget()
		{
			mIsFollowingTarget = false;
			Global.Data.AutoRoadItemsList = null;
			Global.Data.AutoRoadGridOffset = 0;
			Global.Data.AutoRoadExtActionType = ExtActionTypes.EXTACTION_NONE;
			Global.Data.AutoRoadCancelNum = 0;
			//停止主角
			if(StoryBoard.ContainStoryBoard(Leader.RoleID))
			{
				int motionID = StoryBoard.StopStoryBoard(Leader.RoleID, -1);
				// A negative motion id means there is no motion to report to the game layer.
				if(motionID >= 0)
				{
					Game.SpriteStopMove(motionID);
				}
				StoryBoard.CallBack(Leader.RoleID);
				StoryBoard.RemoveStoryBoard(Leader.RoleID);
			}
			// Called after the route fields are cleared, so it sees an empty route.
			UpdateAutoFindWayOnPartMap();
		}
		
		/// <summary>
		/// Each failed check hints where shown, calls StopAutoFollowFight and returns before any
		/// route state is written.
		/// </summary>
		private void StartFollowTarget()
		{
			
			if(mFollowTeamateData == null 
				|| mFollowTeamateData.OnlineState != (int)Server.Data.TeamMemberOnlineState.ONLINE)
			{
				StopAutoFollowFight();	// 终止自动组队战斗
				return;	
			}
			
			SettingMapVO settingMapData =  ConfigVO<SettingMapVO>.Instance.GetData(mFollowTeamateData.MapCode);
			if(Global.Data.roleData.Level < settingMapData.Level)
			{
				Super.HintMainText(Localization.Get("STR_DENGJIBUZUWUFA2247"));
				StopAutoFollowFight();	// 终止自动组队战斗
				return;	
			}
			//查路
			Global.Data.AutoRoadItemsList = Global.FindAutoRoadItems(mFollowTeamateData.MapCode,new Point(mFollowTeamateData.PosX,mFollowTeamateData.PosY));
			if( Global.Data.AutoRoadItemsList == null
                || Global.Data.AutoRoadItemsList.Count <= 0)
			{
				Super.HintMainText(Localization.Get("STR_MUBIAOWEIZHIBUKE2248"));
				StopAutoFollowFight();	// 终止自动组队战斗
				return;
			}
			int autoRoadItemIndex = -1;
			//确定第一步
			for(int i=0;i<Global.Data.AutoRoadItemsList.Count;i++)
			{
				if(Global.Data.AutoRoadItemsList[i].MapID == Global.Data.roleData.MapCode)
				{
					autoRoadItemIndex = i;
					break;
				}
			}
			if (autoRoadItemIndex < 0)
			{
				Super.HintMainText(Localization.Get("STR_XUNLUSHIBAI2255"));
				StopAutoFollowFight();	// 终止自动组队战斗
				return;
			}
			
			//当前等级段PK状态（红名状态）时不可传送至本城市
			bool isRedPKPoint = Global.GetNameColorIndexByPKPoints(Global.Data.roleData.PKPoint) >= 2;
			if(isRedPKPoint)
			{
				Super.HintMainText(Localization.Get("STR_HONGMINGZHUANGTAIWUFA2256"));
			}
			// Cross-map teleport price comes from the map's ShiJieChuanSong, defaulting to 2000; a
			// VIP level at or above the VIPChuanSong parameter skips the money check, e.g. price
			// 2000 with Money1 1500 and no VIP stops following.
			if(mFollowTeamateData.MapCode != Global.Data.roleData.MapCode && isRedPKPoint == false)
			{
				//可传送至本城市
				bool isCanTransport = Super.CanTransport(mFollowTeamateData.MapCode,true);//传送时不需要提示等级不足，因为之前已经判断过
				if(isCanTransport)
				{
					
					SettingMapVO mapData = ConfigVO<SettingMapVO>.Instance.GetData(mFollowTeamateData.MapCode);
					int price = 2000;
					if(mapData != null)
					{
						price = mapData.ShiJieChuanSong;
					}
					
					string vipValue = ConfigSystemParam.GetSystemParamByName("VIPChuanSong",true);
					bool isVipSave = System.Convert.ToInt32(vipValue) <= VipManager.GetVIPLeve();
					if (!isVipSave)
                    {
                        if (price > Global.Data.roleData.Money1)
                        {
                            Super.HintMainText(Localization.Get("STR_JINBIBUZUWUFA2257"));
                            isCanTransport = false;
                        }
                    }
					
				}
				
				if(isCanTransport)
				{
					Game.SpriteGotToMap(mFollowTeamateData.MapCode);
				}
				else
				{
					StopAutoFollowFight();	// 终止自动组队战斗
					return;
				}
			}
			
			// Route settings for following: grid offset 3, cancel count reset, and the auto-follow
			// action; the leader's lock is cleared so the fight logic doesn't chase a target
			// instead.
			Global.Data.AutoRoadCancelNum = 0;
			Global.Data.AutoRoadGridOffset =3;
			Global.Data.AutoRoadExtActionType = ExtActionTypes.EXTACTION_AUTOFOLLOW;
			if(Leader != null)
			{
				Leader.LockedSpriteID = 0;
				Leader.ExtAction = ExtActionTypes.EXTACTION_AUTOFOLLOW;
			}
			
			// A horse is only used automatically when the teammate is on another map.
			if (Global.CanAutoUseHorse() && mFollowTeamateData.MapCode != Global.Data.roleData.MapCode)
			{
				Global.QuickUseHorse();
			}
			
			mLastTargetMapCode = mFollowTeamateData.MapCode;
			// The remembered grid uses the same /100 scale as the range checks.
			mLastTargetGrid = new Point(mFollowTeamateData.PosX/100,mFollowTeamateData.PosY/100);
			
			if(Global.Data.AutoRoadItemsList != null)
			{
				// The leg's destination is divided by the grid size, moved to a walkable grid, and
				// multiplied back, e.g. (1000, 500) with grid size 50 gives grid (20, 10) and back
				// (1000, 500) if walkable.
				Point toPos = Global.Data.AutoRoadItemsList[autoRoadItemIndex].ToPos;
				toPos = CurrentMapData.GetWalkableGridAround(new Point(toPos.X/CurrentMapData.GridSizeX, toPos.Y/CurrentMapData.GridSizeY));
				toPos = new Point(toPos.X*CurrentMapData.GridSizeX, toPos.Y*CurrentMapData.GridSizeY);
				
				// The follow action is attached only when the target is on the current map;
				// otherwise the leg runs with no action.
				ExtActionTypes mapExtActionType = mLastTargetMapCode == Global.Data.roleData.MapCode ? 
						Global.Data.AutoRoadExtActionType : 
						ExtActionTypes.EXTACTION_NONE;
				// The flag is set before the run call; if the run fails, StopFollowTarget clears
				// it again.
				mIsFollowingTarget = true;
				if(ProcessLeaderRunToTarget(toPos, 1, (int)mapExtActionType)==false)
				{
					
					StopFollowTarget();
					return;
				}
			}
			
			// An attack state that can't move and rotate is forced to Move so the new route isn't
			// held back by it.
			if (Leader != null && Leader.RoleAction != null
			    && Leader.RoleAction.GetCurrentState() == ActionState.Attack 
			    && Leader.SkillMoveType != Logic.GSkillMoveType.MoveAndRotate)
			{
				Leader.RoleAction.ForceSetSpriteState(ActionState.Move);
			}
			UpdateAutoFindWayOnPartMap();
		}
		
		/// <summary>
		/// With no teammate, everything counts as in range. The squared range is cached, and 0
		/// means not computed yet. The test is strict, e.g. range 5 gives 25, and dx 3, dy 4 gives
		/// 25, which is out of range.
		/// </summary>
		private bool IsInFollowFightRange(Point gridPos)
		{
			if(mFollowTeamateData == null)
			{
				return true;
			}
			if(mSqrFollowFightRange == 0.0f)
			{
				mSqrFollowFightRange = Global.Data.AutoFightData.FollowFightGridRange*Global.Data.AutoFightData.FollowFightGridRange;
			}
			
			int dX = gridPos.X - mFollowTeamateData.PosX/100;
			int dY = gridPos.Y - mFollowTeamateData.PosY/100;
			
			return (dX*dX+dY*dY) <  mSqrFollowFightRange;
		}
		
		/// <summary>
		/// Same test as IsInFollowFightRange but with FollowGridRange and its own cache.
		/// </summary>
		private bool IsInFollowRange(Point gridPos)
		{
			if(mFollowTeamateData == null)
			{
				return true;
			}
			if(mSqrFollowRange == 0.0f)
			{
				mSqrFollowRange = Global.Data.AutoFightData.FollowGridRange*Global.Data.AutoFightData.FollowGridRange;
			}
			
			int dX = gridPos.X - mFollowTeamateData.PosX/100;
			int dY = gridPos.Y - mFollowTeamateData.PosY/100;
			
			return (dX*dX+dY*dY) <  mSqrFollowRange;
		}

		/// <summary>
		/// 是否在挂机范围内: the whole map at the widest band, else within FightRadius grids of the fight point.
		/// </summary>
		private bool IsInAutoFightArea(GSprite sprite)
		{
			// Null sprite gives false; missing data or a radius at the widest band gives true;
			// otherwise the distance must be at most FightRadius times GridSizeX, e.g. radius 10
			// and grid 50 allow 500.
			var data = Global.Data.AutoFightData;
			if (null == sprite || null == data || data.FightRadius >= SystemGuaJiUILogic.FightRadiu2)
				return null != sprite;
			return MovingUtils.GetTwoPointDistance(data.FightPoint, sprite.Coordinate) <= data.FightRadius * CurrentMapData.GridSizeX;
		}
		
		/// <summary>
		/// Outside auto-fight every item may be picked up. Unknown goods are refused, categories 0
		/// to 32 follow AutoGetEquips, and all others, negative included, follow AutoGetThings.
		/// </summary>
		private bool CanAutoFightGetThings(int goodsID)
		{
			if(Global.IsAutoFighting() == false)
			{
				return true;
			}
			
			if(Global.Data.AutoFightData.AutoGetEquips == false && Global.Data.AutoFightData.AutoGetThings == false)
            {
                return false;
            }
			GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
			if(goodVO == null)
			{
				return false;
			}
			int goodType = goodVO.Categoriy;
			if(goodType >= 0 && goodType < 33)
			{
				//装备
				if(Global.Data.AutoFightData.AutoGetEquips == false)
	            {
	                return false;
	            }
			}
			else if(!Global.Data.AutoFightData.AutoGetThings) // 物品
            {
                return false;
            }
			
			return true;
		}
		
		/// <summary>
		/// Scans every scene object and stops at the first goods pack.
		/// </summary>
		public bool HasGoodsPack()
		{
			var enumerator = ObjectsManager.GetEnumerator();
			while(enumerator.MoveNext())
			{ 
				if(enumerator.Current.Value is GoodsPack.GGoodsPack)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Returns false when there is no open joystick or leader, the leader is frozen, or the
		/// move guide rejects the direction; a released stick still returns true.
		/// </summary>
		private bool UpdateLeaderDirection(bool forceMove = false)
		{
			JoystickLogic jl = GameUIFrameLogic.GetInstance().m_JoystickLogic;
			if (jl == null || !jl.isOpen() || Leader == null)
			{
				return false;
			}
			if (Global.IsDongJieSprite(Leader))
			{
				return false;
			}
			
			Vector2 moveDeltaVec = Vector2.zero;
			// Both calls write moveDeltaVec, so the second value is kept; the 36-direction value
			// drives movement and change detection, the coarse index gets the camera adjustment.
			int inputDir = jl.GetInput36Direction(out moveDeltaVec);
			int directionIndex = jl.GetInputDirection(out moveDeltaVec);
			
			if (inputDir >= 0)
			{
				if (Leader != null && Leader.RoleAction != null)
				{
					Leader.RoleAction.ContinueMove = true;
				}
				
				//先获得主摄像机的朝向和角度
				if(MainGame._current != null && MainGame._current.MainCamera != null)
				{
					Vector3 eulerAngles = MainGame._current.MainCamera.transform.localRotation.eulerAngles;
					float modifyDir = 0f;
					// Unity reports eulerAngles in 0..360; yaw above 190 is shifted into the negative
					// range; any yaw outside the listed bands maps to modifyDir 0.
					if (eulerAngles.y > 190f)
						eulerAngles.y -= 360f;
					if (eulerAngles.y > 0)
					{
						if (eulerAngles.y <= 60f && eulerAngles.y >= 20)
							modifyDir = 45f;
						else if (eulerAngles.y <= 110f && eulerAngles.y > 60f)
							modifyDir = 90f;
						else if (eulerAngles.y <= 150f && eulerAngles.y > 110f)
							modifyDir = 135f;
						else if (eulerAngles.y <= 190f && eulerAngles.y > 150f)
							modifyDir = 180f;	
						else
							modifyDir = 0f;
					}
					else
					{
						if (eulerAngles.y <= -30f && eulerAngles.y >= -60f)
							modifyDir = -45f;
						else if (eulerAngles.y < -60f && eulerAngles.y >= -110f)
							modifyDir = -90f;
						else if (eulerAngles.y < -110f && eulerAngles.y >= -150f)
							modifyDir = -135f;
						else if (eulerAngles.y < -150f && eulerAngles.y >= -195f)
							modifyDir = -180f;
						else
							modifyDir = 0f;
					}
					
					// The index shift is one less than the yaw band in 45-degree steps, e.g. yaw
					// 90 gives 90/45 - 1 = 1, and yaw 0 gives -1.
					int dirModify = Mathf.RoundToInt(modifyDir / 45.0f) - 1;
					directionIndex += dirModify;
				}
				
				//判断新手引导输入
				if (SystemHelpPart.IsInMoveGuide)
				{
					// In the move guide the adjusted direction must match the required one (unless
					// it is -1), otherwise the input is ignored and the guide stays open.
					if (UserHelpManager.Instance.MoveDir != -1 && UserHelpManager.Instance.MoveDir != directionIndex)
					{
						return false;
					}
					UserHelpManager.Instance.OnMoveGuideEnd();
				}
				
				CancelAutoFindRoad(true);
				
				// Without force, a running move keeps going unless the 36-direction input changed,
				// in which case it is removed and reissued; with no storyboard a move is always
				// issued.
				if (!forceMove)
				{
					//只有上两个方向不同时才朝另外方向移动，否则一直处于移动中且方向不变
					if (StoryBoard.FindStoryBoard(Leader.RoleID) != null)
					{
						if (inputDir != _LastDir)
						{
							StoryBoard.RemoveStoryBoard(Leader.RoleID);
							forceMove = true;
						}
					}
					else
					{
						forceMove = true;
					}
				}
				
				if (forceMove)
				{
					GActions actionType = GActions.Walk;
					// The second and later forced moves outside a safe region run instead of walk;
					// releasing the stick resets the count.
					_PressJoystickCount += 1;
					if (_PressJoystickCount >= 2 && !IsInSafeRegion)
					{
						actionType = GActions.Run;
					}
					MoveByDirectionBy36Dir(inputDir, directionIndex, false, (int)actionType);
				}					
				LastJoyPosition = moveDeltaVec;
				Leader.LastJoyPosition = LastJoyPosition;
				Leader.WaitingDirection = directionIndex;
			}
			else
			{
				if (Leader != null && Leader.RoleAction != null)
				{
					Leader.RoleAction.ContinueMove = false;
				}
				_PressJoystickCount = 0;
				LastJoyPosition = Vector2.zero;
			}
			// Stored on every call, including the negative release value, so the next press always
			// differs from it.
			_LastDir = inputDir;
			
			return true;
		}
		
		/// <summary>
		/// 当UI和使用控制射线的点击
		/// </summary>
		/// <returns>The touch U iC ount.</returns>
		/// <param name="pos">屏幕坐标.</param>
		private int GetTouchUICount(Vector3 pos)
		{
			// Counts UI-layer hits, at most the 8 the buffer holds, plus one while the UI scene is
			// shown; with no UI camera it is 0.
			int uiCount = 0;
			if (Global.UICamera != null)
			{
				Ray ray = Global.UICamera.ScreenPointToRay(pos);
				uiCount = Physics.RaycastNonAlloc(ray, new RaycastHit[8], float.MaxValue, mUILayerMask);
				//请求UI层数
				if (UISceneManager.Instance != null)
				{
					if (UISceneManager.Instance.IsShow)
					{
						uiCount += 1;
					}
				}
			}
			return uiCount;
		}		
		
		private void UpdateSelectedObject()
		{
			// While the UI holds a touch, only second and third fingers can reach the scene, and
			// the third is tried only if the second wasn't handled.
			if (MainGame._current.HasUITouch && Input.touchCount <= 1)
			{
				return;
			}
			
			//判断 UI碎片和使用射线的按钮要分开判断
			//单击时候，使用射线控制UI碎片就不行，多点触测就可以
			Vector3 pos = Vector3.zero;
			if (MainGame._current.HasUITouch)
			{
				//UI CD
				if (Input.touchCount > 1)
				{
					bool handledTouch = false;
					int uiTouchCount = GetTouchUICount((Vector3)Input.touches[1].position);
					// Zero UI hits means the finger is over the scene; only a Began touch counts
					// as a click.
					if(uiTouchCount <= 0x0)
					{
						Touch touch = Input.GetTouch(1);
						if (touch.phase == TouchPhase.Began)
						{
							pos = Input.touches[1].position;
							
							HandleAS3MouseDownEvent(pos);
							handledTouch = true;
						}
					}
					//UI 按钮
					if (!handledTouch && Input.touchCount > 2)
					{
						int uiTouchCount_2 = GetTouchUICount((Vector3)Input.touches[2].position);
						if(uiTouchCount_2 <= 0x0)
						{
							Touch touch_1 = Input.GetTouch(2);
							if (touch_1.phase == TouchPhase.Began)
							{
								pos = Input.touches[2].position;
								
								HandleAS3MouseDownEvent(pos);
							}
						}
					}
				}
			}
			else
			{
				if (Input.touchCount > 0)
				{
					Touch touch = Input.GetTouch(0);
					if (touch.phase == TouchPhase.Began)
					{
						pos = (Vector3)Input.GetTouch(0).position;
						HandleAS3MouseDownEvent(pos);
					}
				}
			}
		}
		
		/// <summary>
		/// Checks run in order and any failure ignores the click: leader, map change allowed, not
		/// frozen, main camera active and no UI scene.
		/// </summary>
		private void HandleAS3MouseDownEvent(Vector3 position)
		{
			if (Leader == null)
			{
				return;
			}
			if (!EnableChangMap)
			{
				return;
			}
			if (Global.IsDongJieSprite(Leader))
			{
				return;
			}
			
			if (!Global.IsMainCamera || UISceneManager.Instance.IsUISceneShow())
			{
				return;
			}
			
			Vector3 wordPos = UIManage.GetInstance().MainCamera.ScreenToWorldPoint(position);
			// The world x and z are scaled by 100 into map coordinates, e.g. (12.5, 0, 3.2)
			// becomes (1250, 320).
			Point pos = new Point((int) (wordPos.x * 100f), (int) (wordPos.z * 100f));
			
			CurDestinationPos = pos;
						
			double tick = Global.GetCorrectLocalTime();
			LeftButtonClickTicks = tick;			
			ShiftAttackWaitingPos = new Point(-1,-1);
			ToOpenGoodsPack = null;
			
			if(LeftButtonClickOnSprite != null)
			{
				LeftButtonClickOnSprite(this,new SpriteNotifyEventArgs(){
					RoleID = -1,
					SpriteType = GSpriteTypes.Leader,
					ShowDlg = false,
					ExtensionID = -1});
			}

			//如果正在自动寻路则停止，本次点击不再触发其他逻辑
			if(CancelAutoFindRoad(false))
			{
				if(Global.LockedSpriteID != 0)
				{
					SetLockDeco(ObjectsManager.FindSprite(Global.LockedSpriteID), false);
					SetLockTargetDeco(ObjectsManager.FindSprite(Global.LockedSpriteID), false);
				}
				Global.LockedSpriteID = 0;
				ShiftAttackWaitingPos = pos;
				Leader.LockedSpriteID = 0; //取消锁定
				return;
			}
			
			// A leader with no life left, or Global.IsPKKingGuanZhan set, stops here after the
			// click state was reset.
			if (Global.Data.roleData.NewLifeV <= 0)
		    {
		        return;
		    }
			
			if(Global.IsPKKingGuanZhan)
			{
				return;
			}
			
			//点击响应
			HandleMouseDownPoint(position);
		}
		
		/// <summary>
		/// An id of 0 returns null. Sprites of type Other are locked only when shiftPressed is
		/// true. A different existing lock loses its decorations unless it is the leader. Without a
		/// lock the found sprite is still returned but not decorated, and the leader is never
		/// decorated.
		/// </summary>
		private GSprite ProcessLockSprite(int newWatchObj, bool shiftPressed = true)
		{
			GSprite newLockObj = null;
			bool lockResult = false;
			//计算自动寻怪和锁定怪物逻辑
			if(newWatchObj != 0)
			{
				newLockObj = ObjectsManager.FindSprite(newWatchObj);
				if(newLockObj != null)
				{
					if (shiftPressed || newLockObj.SpriteType != GSpriteTypes.Other)
					{
						if(Global.LockedSpriteID == 0)
						{
							Global.LockedSpriteID = newWatchObj;
							lockResult = true;
						}
						else if(newWatchObj != Global.LockedSpriteID)
						{
							if (Global.LockedSpriteID != 0 && Global.LockedSpriteID != Leader.RoleID)
							{
								GSprite oldLockObj = ObjectsManager.FindSprite(Global.LockedSpriteID);
								SetLockDeco(oldLockObj, false);
								SetLockTargetDeco(oldLockObj, false);
							}
							Global.LockedSpriteID = newWatchObj;
							lockResult = true;
						}
						else if(newWatchObj == Global.LockedSpriteID)
						{
							lockResult = true;
						}
					}
					if (lockResult)
					{
						newLockObj = ObjectsManager.FindSprite(Global.LockedSpriteID);
						if(newLockObj != null && newLockObj != Leader)
						{
							SetLockDeco(newLockObj, true);
						}
					}
				}
			}
			return newLockObj;
		}
	}	
}
