/*
 * Handles the client side of server scene messages for the current map: a cell-keyed table of
 * ground drop packs for auto-pickup, NPC sprite creation, task markers and removal, and replaying
 * server move, stop, action, turn and attack messages on sprites. Drop packs pass the auto-pickup
 * filters in AddPickableGoodsPack and are stored under the key (cellX << 8) + cellY, where a cell
 * is 100 pixels. The nearest-pack search and the lookups build that same key. NPC sprites get IDs
 * offset by 0x7f000000 from their config ID, so AddNewNPCEx and DelNpc must agree on that offset.
 * The server handlers return early while EnableChangMap is false, and most also drop messages for
 * another map code.
 */
using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.GoodsPack;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using Server.Data;
using Server.Tools;
using Server.Tools.AStarEx;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        /// <summary>
        /// Keeps a drop pack only if it belongs to the player or to no one (owner -1), has a goods
        /// config entry and auto-pickup is on. For goods outside category 501, the else-if chain
        /// drops the pack as soon as one test hits: its pickup type 4, 5, 6 or 8, or its quality 0,
        /// 1, 2 or 5, has its matching auto-fight toggle switched off. A miss falls through to the
        /// next test, so a potion with YaoPin on is still dropped if its quality toggle is off.
        /// </summary>
        public void AddPickableGoodsPack(GGoodsPack goodsPack)
        {
            if (goodsPack.OwnerRoleID != Global.Data.roleData.RoleID && goodsPack.OwnerRoleID != -1)
            {
                return;
            }

            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsPack.GoodsID);
            if (goodVO == null)
            {
                return;
            }

            if (!Global.Data.AutoFightData.AutoPickUp)
            {
                return;
            }

            if (goodVO.Categoriy != 501)
            {
                if (goodVO.PickUpType == 4 && !Global.Data.AutoFightData.YaoPin)
                {
                    return;
                }
                else if (goodVO.PickUpType == 5 && !Global.Data.AutoFightData.CaiLiao)
                {
                    return;
                }
                else if (goodVO.PickUpType == 6 && !Global.Data.AutoFightData.QiTaDaoJu)
                {
                    return;
                }
                else if (goodVO.PickUpType == 8 && !Global.Data.AutoFightData.QiTaDaoJu)
                {
                    return;
                }
                else if (goodVO.GoodsQuality == 0 && !Global.Data.AutoFightData.Color_Bai)
                {
                    return;
                }
                else if (goodVO.GoodsQuality == 1 && !Global.Data.AutoFightData.Color_Cheng)
                {
                    return;
                }
                else if (goodVO.GoodsQuality == 2 && !Global.Data.AutoFightData.Color_Lan)
                {
                    return;
                }
                else if (goodVO.GoodsQuality == 5 && !Global.Data.AutoFightData.Color_Hong)
                {
                    return;
                }
            }

            // Pixel coordinates become 100-unit cells: for example (1250, 730) gives cell (12, 7)
            // and key 12 * 256 + 7 = 3079. A second pack in the same cell replaces the first, so
            // only the latest pack per cell stays pickable.
            int x, y;
            Point p = goodsPack.Coordinate;
            x = p.X / 100;
            y = goodsPack.Coordinate.Y / 100;

            //坐标重合拾取
            pickableGoodsPacks[(x << 8) + y] = goodsPack;
        }


        /// <summary>
        /// The pack's key isn't known here, so a linear scan finds it by reference. The scan stops
        /// at the first match and leaves the loop right after removing it, without stepping the
        /// enumerator again. If the pack isn't in the table, nothing changes.
        /// </summary>
        public void RemoveGoodsPack(GGoodsPack goodPack)
        {
            foreach (KeyValuePair<int, GGoodsPack> current in pickableGoodsPacks)
            {
                if (current.Value == goodPack)
                {
                    pickableGoodsPacks.Remove(current.Key);
                    break;
                }
            }
        }

        /// <summary>
        /// Builds the same 100-unit cell key as AddPickableGoodsPack from a pixel coordinate, so a
        /// pack added at a position can be removed by any position in the same cell.
        /// </summary>
        public void RemoveGoodsPackAtPos(Point coordinate)
        {
            int x, y;
            x = coordinate.X / 100;
            y = coordinate.Y / 100;
            
            pickableGoodsPacks.Remove((x << 8) + y);
        }

        public bool HasPickableGoodsPack
        {
            get { return pickableGoodsPacks.Count > 0; }
        }

        /// <summary>
        /// Takes a cell position already divided by 100, not pixels, and returns null when no pack
        /// sits in that cell.
        /// </summary>
        public GGoodsPack GetPickableGoodsPack(Point gridPos)
        {
            GGoodsPack goodsPack = null;
            pickableGoodsPacks.TryGetValue((gridPos.X << 8) + gridPos.Y, out goodsPack);
           
            return goodsPack;
        }

        /// <summary>
        /// 找最近的可捡掉落物
        /// </summary>
        public GGoodsPack GetNearestPickableGoodsPack(int gridX, int gridY, int gridRadius = 6)
        {
            // Returns null at once when the table is empty; otherwise the root cell itself is
            // probed before any ring.
            if (!HasPickableGoodsPack)
            {
                return null;
            }

            GGoodsPack goodsPack = null;
            Point root = new Point(gridX, gridY);
            Point pos = new Point();
            goodsPack = GetPickableGoodsPack(root);
            if (goodsPack != null)
            {
                return goodsPack;
            }
            // Walks square rings of growing size around the cell and returns the first hit. That
            // hit is the closest by ring, but within a ring the order is top row, right column,
            // bottom row, left column. The result is not always the closest by straight-line
            // distance. With the default radius of 6, up to 169 cells are probed, centre included.
            for (int dist = 1;  dist <= gridRadius; ++dist)
            {
                // Each ring starts at its top-left corner (root - dist, root - dist) and walks
                // four sides of radius = 2 * dist steps: right, down, left, up. Each side probes
                // the corner it starts on and stops before the next corner, so a ring covers 8 *
                // dist cells with no repeats. For dist 1 the order is (x-1,y-1), (x,y-1),
                // (x+1,y-1), (x+1,y), (x+1,y+1), (x,y+1), (x-1,y+1), (x-1,y).
                int radius = dist * 2;
                pos.X = root.X - dist;
                pos.Y = root.Y - dist;

                for (int i = 0, col = radius; i < col; ++i)
                {
                    goodsPack = GetPickableGoodsPack(pos);
                    if (goodsPack != null)
                    {
                        break;
                    }

                    pos.X += 1;
                }
                // An inner break leaves goodsPack set, and these checks carry that out of the ring
                // loop so no later side or ring overwrites the hit.
                if (goodsPack != null)
                {
                    break;
                }

                for (int i = 0, col = radius; i < col; ++i)
                {
                    
                    goodsPack = GetPickableGoodsPack(pos);
                    if (goodsPack != null)
                    {
                        break;
                    }
                    pos.Y += 1;
                }
                if (goodsPack != null)
                {
                    break;
                }
                for (int i = 0, col = radius; i < col; ++i)
                {
                    
                    goodsPack = GetPickableGoodsPack(pos);
                    if (goodsPack != null)
                    {
                        break;
                    }
                    pos.X -= 1;
                }
                if (goodsPack != null)
                {
                    break;
                }

                for (int i = 0, col = radius; i < col; ++i)
                {
                    goodsPack = GetPickableGoodsPack(pos);
                    if (goodsPack != null)
                    {
                        break;
                    }
                    pos.Y -= 1;
                }
                if (goodsPack != null)
                {
                    break;
                }
            }

            return goodsPack;
        }

        /// <summary>
        /// 取任意一个掉落物 
        /// </summary>
        public GGoodsPack GetAPickableGoodsPack()
        {
            // Returns whichever pack the table enumerates first, not one chosen by distance; null
            // when the table is empty.
            IEnumerator<KeyValuePair<int, GGoodsPack>> enumerator = pickableGoodsPacks.GetEnumerator();
            if (enumerator.MoveNext())
                return enumerator.Current.Value;
            return null;
        }


        public GGoodsPack GetAutoUseGoodsPack()
        {
            return null;
        }

        //添加新的NPC
        private void AddNewNPCEx(int npcID, double posX, double posY, int dir)
        {
            // Builds the client sprite for an NPC from its config. A missing config entry or an
            // existing sprite with the derived ID ends the call, so repeated adds for one NPC give
            // a single sprite.
            NPCInfoVO npcInfo = ConfigVO<NPCInfoVO>.Instance.GetData(npcID);
            if (npcInfo == null)
            {
                return;
            }

            // For npcID 1001 the sprite ID is 2130707433, which also becomes the sprite name
            // Npc_2130707433; DelNpc finds NPC sprites with the same offset.
            int id = 0x7f000000 + npcID;
            if (ObjectsManager.FindSprite(id) != null)
            {
                return;
            }
            NpcSprite npcSprite = new NpcSprite();
            // GatherCondition is read as two comma-separated integers: a main-task ID and a mode.
            // The mode is read only once the player has finished that main task, or is on a main
            // task whose first target type is 8 with progress of at least 1. Mode 0 then skips
            // creating the NPC, 2 shows it in gather state, and 1 or any other value creates it
            // normally. When the condition isn't met, the NPC is created normally. A field that
            // isn't an integer makes int.Parse throw.
            if (npcInfo.IsGatherNPC)
            {
                string[] strArray = npcInfo.GatherCondition.Split(',');
                int requireTaskID = int.Parse(strArray[0]);
                TaskData mainTask;
                Super.FindHavingMainTask((int)TaskClasses.Main, out mainTask);
                TaskVO mainTaskVO = TaskUILogic.GetMainTaskVO(TaskClasses.Main);
                if ((Global.Data.roleData.CompletedMainTaskID >= requireTaskID) || ((mainTaskVO != null &&
                    (mainTaskVO.TargetType1 == 8 && mainTask != null && mainTask.DoingTaskVal1 >= 1))))
                {
                    int i = int.Parse(strArray[1]);
                    if (i == 0)
                    {
                        npcSprite = null;
                        return;
                    }
                    switch (i)
                    {
                        case 1:
                            break;

                        case 2:
                            npcSprite.IsGatherStateModel = true;
                            break;
                    }
                }
            }

            // The display name is Function•SName when a function label exists, else SName alone.
            string Uname = npcInfo.SName;
            if (!string.IsNullOrEmpty(npcInfo.Function))
            {
                Uname = new StringBuilder(npcInfo.Function).Append("•").Append(npcInfo.SName).ToString();
            }

            // A non-empty voice name becomes a path under Audio/Npc/. Talk sounds are a
            // '|'-separated list copied into the sprite as they are; an empty list leaves
            // PlayNpcTalkSoundURLs untouched.
            string soundURL = NPCInfoVOLogic.GetNPCSoundByID(npcID);
            if (soundURL.Length > 0)
            {
                soundURL = StringUtil.substitute("Audio/Npc/{0}", soundURL);
            }
            string todoSound = NPCInfoVOLogic.GetNPCTalkSoundByID(npcID);
            if (todoSound.Length > 0)
            {
                string[] tmp = todoSound.Split('|');
                npcSprite.PlayNpcTalkSoundURLs = new string[tmp.Length];
                for (int i = 0; i < tmp.Length; i++)
                {
                    npcSprite.PlayNpcTalkSoundURLs[i] = tmp[i];
                }
            }
            npcSprite.PlaySoundURL = soundURL;
            npcSprite.Name = "Npc_" + id;
            npcSprite.VSName = Uname;
            npcSprite.RoleID = id;
            npcSprite.ExtensionID = npcID;
            npcSprite.Coordinate = new Point((int)posX, (int)posY);
            npcSprite.initalDir = (Byte)dir;
            npcSprite.Direction = dir;
            npcSprite.Action = GActions.Stand;
            ObjectsManager.Add(npcSprite);
            npcSprite.Start();

            // Task state comes from Global.GetNPCTaskState; with no entry, the sprite keeps the
            // Stand setup it was created with and no task marker update runs.
            NPCTaskState state = Global.GetNPCTaskState(npcID);
            if (state != null)
            {
                UpdateNPCTaskState(npcSprite, (NPCTaskStates)state.TaskState);
            }

            //导航标记
            UpdateNaviDeco(npcSprite);
            HandleSheLiZhiYuanNPCDeco(npcSprite);
        }

        /// <summary>
        /// Clears any child named TaskDeco, then maps the given state onto the sprite. Anything at
        /// or below NONE becomes NONE, NEWTASK and DOINGTASK are copied, and COMPLETETASK or above
        /// becomes OKTASK. A value matching none of these branches leaves NPCTaskState as it was.
        /// The NPC with ExtensionID 60900 is left untouched.
        /// </summary>
        public void UpdateNPCTaskState(GSprite sprite, NPCTaskStates state)
        {
            if (sprite.ExtensionID == 60900)
            {
                return;
            }

            GDecoration taskDeco = sprite.FindName("TaskDeco") as GDecoration;
            if (taskDeco != null)
            {
                sprite.Remove(taskDeco);
                taskDeco = null;
            }
            if (state <= NPCTaskStates.NONE)
            {
                taskDeco = null;
                sprite.NPCTaskState = NPCTaskStates.NONE;
            }
            else if (state == NPCTaskStates.NEWTASK)
            {
                sprite.NPCTaskState = NPCTaskStates.NEWTASK;
            }
            else if (state == NPCTaskStates.DOINGTASK)
            {
                sprite.NPCTaskState = NPCTaskStates.DOINGTASK;
            }
            else if (state >= NPCTaskStates.COMPLETETASK)
            {
                sprite.NPCTaskState = NPCTaskStates.OKTASK;
            }
            if (taskDeco != null)
            {
                taskDeco.Name = "TaskDeco";
                sprite.Add(taskDeco);
            }
        }


        //添加新的NPC
        private void AddNewNPC(int npcID, int posX, int posY, int mapCode = -1, int dir = 0)
        {
            // Works only for the map the role is on. Since mapCode defaults to -1, a call that
            // omits it is ignored unless the role's MapCode is also -1.
            if (Global.Data.roleData.MapCode != mapCode)
            {
                return;
            }

            // The pixel position is turned into a map grid cell for the safe and collide regions;
            // for example, with a grid size of 20, (410, 95) is cell (20, 4).
            int infoX = posX / CurrentMapData.GridSizeX;
            int infoY = posY / CurrentMapData.GridSizeY;
            NPCInfoVO npcInfo = ConfigVO<NPCInfoVO>.Instance.GetData(npcID);
            if (npcInfo == null)
            {
                MUDebug.LogError("NPC配置未找到，同步客户端与服务端表配置 ", npcID);
                return;
            }

            if (npcInfo != null)
            {
                // A positive IsSafe marks the NPC's cell as safe with that value, then
                // JugeSafeRegion runs right away.
                if (npcInfo.IsSafe > 0)
                {
                    Global.SetPartialSafeRegion(new Point(infoX, infoY), npcInfo.IsSafe);
                    JugeSafeRegion();
                }
            }

            // The cell is marked in the collide region under the NPC's ID before the sprite is
            // built. This also happens when AddNewNPCEx later finds the sprite already present.
            Global.SetPartialCollideRegion(new Point(infoX, infoY), npcID);

            AddNewNPCEx(npcID, posX, posY, dir);
        }

        //删除指定NPC
        private bool DelNpc(int roleID)
        {
            // Does nothing and returns false while IsFlashPlayer is 1 or more. Otherwise it
            // returns true whether or not a sprite was found and removed.
            if (Global.Data.roleData.IsFlashPlayer >= 1)
            {
                return false;
            }
            int roleid = 0x7f000000 + roleID;
            GSprite sprite = ObjectsManager.FindSprite(roleid);
            if (sprite != null)
            {
                SpriteBodyManager.RemoveObject(sprite, true);
            }
            return true;
        }




        /// <summary>
        /// Only sets the session's PlayGame flag; ServerStopGame clears it.
        /// </summary>
        public void ServerPlayGame(int roleID)
        {
            GameInstance.Game.CurrentSession.PlayGame = true;
        }


        /// <summary>
        /// Static, and checks both the game and its session for null before clearing the flag, so
        /// it can run when no session exists.
        /// </summary>
        public static void ServerStopGame()
        {
            if (null != GameInstance.Game && null != GameInstance.Game.CurrentSession)
            {
                GameInstance.Game.CurrentSession.PlayGame = false;
            }
        }

        /// <summary>
        /// Replays a server move for another sprite. For the player's own role, only the receive is
        /// recorded and the speed is copied to Leader. The path source is picked in this order: a
        /// two-cell path built from the from and to points when no path came and autoBuildFlag is 4
        /// or 6, then a trimmed server path on map 8000, then a two-cell path with a speed change
        /// for monsters, and otherwise the server path as sent.
        /// </summary>
        public void ServerLinearMove(int roleID, int mapCode, int action, int toX, int toY, double moveCost, int extAction,
            int fromX, int fromY, int autoBuildFlag, List<int> pathString, int currentPathIndex = 0)
        {
            try
            {
                if (!EnableChangMap)
                {
                    return;
                }
                if (Global.Data.roleData.MapCode != mapCode)
                {
                    return;
                }
                if (Global.Data.RoleID == roleID)
                {
                    //自已发出的移动消息, 已由burst发出, 此处不处理, 但收到反馈水晶球上报给界面.
                    TCPPing.RecordRecCmd(92);
                    if (null != Leader)
                    {
                        Leader.MoveSpeed = moveCost;
                    }
                    return;
                }
                GSprite sprite = ObjectsManager.FindSprite(roleID);
                if (sprite == null)
                {
                    return;
                }
                // A sprite with no life left is removed rather than moved.
                if (sprite.VLife <= 0)
                {
                    if (null != KillSpriteNotify)
                    {
                        // 如果消灭敌人通知, 在删除怪物之前发出.
                        KillSpriteNotify(this, new SpriteNotifyEventArgs()
                        {
                            RoleID = sprite.RoleID,
                            SpriteType = sprite.SpriteType,
                            ShowDlg = false,
                            ExtensionID = sprite.ExtensionID
                        });
                    }
                    SpriteBodyManager.RemoveObject(sprite, true);
                    return;
                }

                // The speed is stored before any branch below, so the monster branch starts its
                // adjustment from the server's moveCost. Map 8000 skips the turn toward the
                // target.
                sprite.MoveSpeed = moveCost;
                if (sprite.Coordinate != new Point(toX, toY) && mapCode != 8000)
                {
                    sprite.Rotation = MathUtils.GetRotationByTwoPoint(sprite.Coordinate,
                        new Point(toX, toY), sprite.The3DGameObject.transform.rotation);
                }

                // abPath is a shared list that is cleared and refilled on each use with fromCellX,
                // fromCellY, toCellX and toCellY. The same instance is passed each time, so its
                // contents change with every later message.
                if (null == pathString && ((autoBuildFlag == 4) || (autoBuildFlag == 6)))
                {
                    abPath.Clear();
                    abPath.Add(fromX / CurrentMapData.GridSizeX);
                    abPath.Add(fromY / CurrentMapData.GridSizeY);
                    abPath.Add(toX / CurrentMapData.GridSizeX);
                    abPath.Add(toY / CurrentMapData.GridSizeY);
                    FindPathAndMove(sprite, new Point(toX, toY), action, extAction, abPath, currentPathIndex);
                }
                else if (mapCode == 8000)
                {
                    // Converts the server path to nodes and drops the ones the sprite has already
                    // passed, judged from its current cell. The sprite then heads for the centre
                    // of the first remaining node; with a grid size of 20, node (5, 7) gives (110,
                    // 150). If no node is left, no move starts.
                    List<ANode> node = TransListToPathArr(pathString as List<Int32>);
                    node = RemovePassNode(new ANode(sprite.Coordinate.X / CurrentMapData.GridSizeX,
                        sprite.Coordinate.Y / CurrentMapData.GridSizeY), node);
                    if (node.Count > 0)
                    {
                        List<Int32> newPathString = new List<Int32>();
                        TransPathToList(node, newPathString);
                        Point p = new Point(node[0].x * CurrentMapData.GridSizeX + CurrentMapData.GridSizeX / 2,
                            node[0].y * CurrentMapData.GridSizeY + CurrentMapData.GridSizeY / 2);
                        FindPathAndMove(sprite, p, action, extAction, newPathString, currentPathIndex);
                    }
                }
                else if (sprite.SpriteType == GSpriteTypes.Monster)
                {
                    // A monster 200 or more units off the server's start point on either axis is
                    // snapped to it first. Smaller drift is kept and absorbed by the speed change
                    // below.
                    int cx = fromX - sprite.Coordinate.X;
                    int cy = fromY - sprite.Coordinate.Y;
                    if (cx >= 200 || cx <= -200 || cy >= 200 || cy <= -200)
                    {
                        sprite.Coordinate = new Point(fromX, fromY);
                    }
                    // The new speed makes the monster cover its real remaining distance in the
                    // server's travel time plus 0.2 s, with 200 as the same factor in both
                    // formulas. Example: from (0,0) to (600,800) at speed 1 takes 1000 / 200 = 5
                    // s. A monster at (100,0) has 943.4 left, so its speed becomes 943.4 / (200 *
                    // 5.2), about 0.91.
                    float serverDistance = Mathf.Sqrt((fromX - toX) * (fromX - toX) + (fromY - toY) * (fromY - toY));
                    float serverMoveTime = serverDistance / (200 * ((float)sprite.MoveSpeed));
                    sprite.MoveSpeed = Mathf.Sqrt((sprite.Coordinate.X - toX) * (sprite.Coordinate.X - toX) +
                        (sprite.Coordinate.Y - toY) * (sprite.Coordinate.Y - toY)) / (200 * (serverMoveTime + 0.2f));
                    abPath.Clear();
                    abPath.Add(fromX / CurrentMapData.GridSizeX);
                    abPath.Add(fromY / CurrentMapData.GridSizeY);
                    abPath.Add(toX / CurrentMapData.GridSizeX);
                    abPath.Add(toY / CurrentMapData.GridSizeY);
                    FindPathAndMove(sprite, new Point(toX, toY), action, extAction, abPath, currentPathIndex);
                }
                else
                {
                    FindPathAndMove(sprite, new Point(toX, toY), action, extAction, pathString, currentPathIndex);
                }
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Trims the head of a grid path so it starts from where the sprite stands. Because the
        /// loop header does i-- and then i++, i stays 0, and each pass looks at the first two nodes
        /// only. The list is changed in place and returned; with one node or none it comes back
        /// untouched.
        /// </summary>
        public List<ANode> RemovePassNode(ANode cur, List<ANode> node)
        {
            if (node.Count > 1)
            {
                var player = new Vector2(cur.x, cur.y);
                for (int i = 0; i + 1 < node.Count; i--, i++)
                {
                    var first = new Vector2(node[i].x, node[i].y);
                    var second = new Vector2(node[i + 1].x, node[i + 1].y);
                    // Standing on the first node drops it; standing on the second drops both.
                    // Either way the trim ends.
                    if (player.x == first.x && player.y == first.y)
                    {
                        node.Remove(node[i]);
                        return node;
                    }
                    if (player.x == second.x && player.y == second.y)
                    {
                        node.Remove(node[i]);
                        node.Remove(node[i]);
                        return node;
                    }
                    // With both nodes taken as vectors from the player, a dot product under 0.1
                    // means they lie on opposite sides or at a right angle, so only the first is
                    // dropped. Example: player (5,5) and nodes (3,5), (7,5) give vectors (-2,0)
                    // and (2,0) with dot -4, leaving (7,5) at the head.
                    first -= player;
                    second -= player;
                    if (Vector2.Dot(first, second) < 0.1f)
                    {
                        node.Remove(node[i]);
                        return node;
                    }
                    // If the first node is nearer than the second, the path is kept as is; for
                    // example, player (5,5) with nodes (6,5), (8,5) gives squared lengths 1 and 9.
                    // Otherwise both head nodes are dropped and the next pair is tested.
                    if (first.sqrMagnitude < second.sqrMagnitude)
                    {
                        return node;
                    }
                    node.Remove(node[i]);
                    node.Remove(node[i]);
                }
            }
            return node;
        }

        /// <summary>
        /// Finishes a move for a live sprite on the current map. Its storyboard is removed, and it
        /// slides to (toX, toY) when both values are positive and differ from its position. It then
        /// takes the given direction and action. A tryRun of 1 for the player's own role calls
        /// TryToRun. ShowPackUpHander runs whenever the guards pass, even if the sprite is missing
        /// or dead.
        /// </summary>
        public void ServerMoveEnd(int roleID, int mapCode, int action, int toX, int toY, int direction, int tryRun)
        {
            try
            {
                if (!EnableChangMap)
                {
                    return;
                }
                if (Global.Data.roleData.MapCode != mapCode)
                {
                    return;
                }
                GSprite sprite = ObjectsManager.FindSprite(roleID);
                if (sprite != null && sprite.VLife > 0)
                {
                    StoryBoard.RemoveStoryBoard(sprite.RoleID);
                    if (toX > 0 && toY > 0)
                    {
                        if (toX != sprite.Coordinate.X || toY != sprite.Coordinate.Y)
                        {
                            AnimationMoveSprite(sprite, new Point(toX, toY), false, 30);
                        }
                    }
                    ChangeDirection(sprite, direction, -1);
                    sprite.Action = (GActions)action;
                    if (Global.Data.RoleID == roleID && tryRun == 1)
                    {
                        TryToRun(-1, true, false);
                    }
                }
                ShowPackUpHander();
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }


        /// <summary>
        /// Stops the role's storyboard at stopIndex. There is no map code check here.
        /// </summary>
        public void ServerStopMove(int roleID, int stopIndex)
        {
            try
            {
                if (!EnableChangMap)
                {
                    return;
                }
                StoryBoard.StopStoryBoard(roleID, stopIndex);
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// For the player's own role, actions 6 and 3 only stamp BeforeSkillTime with the current
        /// ticks, and other actions are set on the leader's sprite. An action of 0 is ignored while
        /// Leader is collecting, the gather panel is open and the CaiJiBugCodeIsClose parameter is
        /// 0 or less; in that case no receive is recorded.
        /// </summary>
        public void ServerRunAction(int roleID, int mapCode, int direction, int action, int x, int y, int targetX, int targetY, int yAngle, int moveToX, int moveToY)
        {
            try
            {
                if (!EnableChangMap)
                {
                    return;
                }
                if (Global.Data.roleData.MapCode != mapCode)
                {
                    return;
                }
                GSprite sprite;
                if (Global.Data.RoleID == roleID)
                {
                    if ((action == 6) || (action == 3))
                    {
                        BeforeSkillTime = System.DateTime.Now.Ticks;
                    }
                    //2-休息 5-挖矿 6-施放魔法
                    //3-自动寻路进入地图
                    if ((action == 6) || (action == 3))
                    {
                    }
                    else
                    {
                        if (Leader.Action == GActions.Collect && action == 0 && ConfigSystemParam.GetSystemParamIntNumByName("CaiJiBugCodeIsClose") <= 0)
                        {
                            if(GameUIFrameLogic.GetInstance().m_CaiJiLogic != null && GameUIFrameLogic.GetInstance().m_CaiJiLogic.isOpen())
                            {
                                return;
                            }
                        }

                        sprite = ObjectsManager.FindSprite(roleID);
                        if (sprite != null)
                        {
                            sprite.Action = (GActions)action;
                        }
                    }
                    TCPPing.RecordRecCmd(120);      //自已播放动作时, 水晶球上报
                    return;
                }

                // For other roles the storyboard is removed before the lookup, so a pending move
                // stops even when the sprite turns out missing or dead. A positive (x, y) that
                // differs from the sprite's position is corrected by a short slide. The enemy
                // target and the facing are then set with yAngle, and actions 6 and 3 leave the
                // current action unchanged.
                StoryBoard.RemoveStoryBoard(roleID);
                sprite = ObjectsManager.FindSprite(roleID);
                if (sprite == null)
                {
                    return;
                }
                if (sprite.VLife <= 0)
                {
                    return;
                }
                if (x > 0 && y > 0)
                {
                    if (x != sprite.Coordinate.X || y != sprite.Coordinate.Y)
                    {
                        AnimationMoveSprite(sprite, new Point(x, y), false, 30);
                    }
                }
                sprite.EnemyTarget = new Point(targetX, targetY);
                ChangeDirection(sprite, direction, yAngle);
                if ((action != 6) && (action != 3))
                {
                    sprite.Action = (GActions)action;
                }
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Turns another role's living sprite to the given direction. The player's own role is
        /// skipped, there is no map code check, and the angle passed on is -1 rather than yAngle,
        /// as in ServerMoveEnd.
        /// </summary>
        public void ServerChangeAngle(int roleID, int direction, int yAngle)
        {
            try
            {
                if (!EnableChangMap)
                {
                    return;
                }
                if (Global.Data.RoleID == roleID)
                {
                    return;
                }
                GSprite sprite = ObjectsManager.FindSprite(roleID);
                if (sprite == null)
                {
                    return;
                }
                if (sprite.VLife <= 0)
                {
                    return;
                }
                ChangeDirection(sprite, direction, -1);
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Looks up the injured sprite by TargetID and hands it to OnSpriteInjured with Leader in
        /// the attacker slot. A missing target ends the call.
        /// </summary>
        public void ServerAttack(SpriteAttackResultData attackData)
        {
            try
            {
                if (!EnableChangMap)
                {
                    return;
                }
                GSprite sprite = ObjectsManager.FindSprite(attackData.TargetID);
                if (sprite == null)
                {
                    return;
                }
                OnSpriteInjured(Leader, sprite, attackData);
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

    }
}
