using UnityEngine;
using AldaRix.Drawing;
using AldaRix.GameEngine.Logic;
using Server.Data;

namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        /// <summary>
        /// Walks the leader to what the task asks for now: its target while unfinished, else the
        /// NPC that takes it back.
        /// </summary>
        public static bool ProccessAutoTaskFindRoad(int taskID, bool changeMap = true, bool forceTarget = false)
        {
            TaskVO task = ConfigVO<TaskVO>.Instance.GetData(taskID);
            if (task == null || Global.Data == null || Global.Data.GameScene == null)
            {
                return false;
            }
            TaskData taskData = TaskManager.GetTaskDataByID(taskID);
            int param, mapCode, targetType, targetID, tArg, toPosX, toPosY;
            if (taskData == null)
            {
                GetTaskSourceNPCID(task, out mapCode, out targetType, out targetID);
                return AutoFindRoad(mapCode, targetType, targetID, (int)ExtActionTypes.EXTACTION_NPCDLG, changeMap);
            }
            if (!forceTarget && JugeTaskComplete(task, taskData.DoingTaskVal1))
            {
                mapCode = targetType = targetID = -1;
                GetTaskDestNPCID(task, ref mapCode, ref targetType, ref targetID);
                return AutoFindRoad(mapCode, targetType, targetID, (int)ExtActionTypes.EXTACTION_NPCDLG, changeMap);
            }
            GetTaskTargetID(task, 1, out param, out mapCode, out targetType, out targetID, out tArg, false, out toPosX, out toPosY);
            if (targetType == FindRoadMonster)
            {
                return AutoFindRoad(mapCode, targetType, targetID, (int)ExtActionTypes.EXTACTION_KILLMONSTER, changeMap);
            }
            if (targetType == FindRoadNPC)
            {
                return AutoFindRoad(mapCode, targetType, targetID, (int)ExtActionTypes.EXTACTION_NPCDLG, changeMap);
            }
            if (mapCode <= 0 || toPosX < 0)
            {
                return false;
            }
            return Global.Data.GameScene.AutoFindRoad(mapCode, new Point(toPosX, toPosY), 0, ExtActionTypes.EXTACTION_NONE, -1, changeMap);
        }

        /// <summary>
        /// Walks the leader to a monster (FindRoadMonster) or NPC (FindRoadNPC) of the map.
        /// </summary>
        public static bool AutoFindRoad(int mapCode, int targetType, int targetID, int extAction, bool changeMap = true)
        {
            if (mapCode <= 0 || Global.Data == null || Global.Data.GameScene == null)
            {
                return false;
            }
            Global.Data.TargetNpcID = targetID;
            Point pos = targetType == FindRoadMonster ? ConfigMap.GetMonsterPointByID(mapCode, targetID) : ConfigMap.GetNPCPointByID(mapCode, targetID);
            return Global.Data.GameScene.AutoFindRoad(mapCode, pos, 1, (ExtActionTypes)extAction, -1, changeMap);
        }

        /// <summary>
        /// Whether the role may be carried to the map now: alive, and (unless ignoreFuBen) not in a
        /// copy scene.
        /// </summary>
        public static bool CanTransport(int mapCode, bool hint = true, bool ignoreFuBen = false, bool needGoods = false)
        {
            if (Global.Data == null || Global.Data.roleData == null || mapCode <= 0 || Global.Data.roleData.NewLifeV <= 0)
            {
                return false;
            }
            return ignoreFuBen || ConfigMap.GetMapType(Global.Data.roleData.MapCode) == MapTypes.Normal;
        }

        /// <summary>
        /// Where the current task leads the role: the map and the place in world units.
        /// </summary>
        public static int LeadTargetMapCode = -1;

        public static Vector3 LeadTargetPos;

        public static void SetLeadTargetPos(int mapCode, Vector3 pos)
        {
            LeadTargetMapCode = mapCode;
            LeadTargetPos = pos;
        }
    }
}
