/*
 * Reads task configuration for the task UI and for automatic pathing. A task carries a single
 * target, index 1, whose type decides how its name, description and location are found: monsters
 * and NPCs come from their own tables by TargetNPC1, goods from PropsName1, and places from
 * TargetPos1. A target index other than 1, or a null task, gives type 0, which every helper treats
 * as no target. Further helpers look up source and destination NPCs, build coloured description
 * strings and split talk text into lines.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;

namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        /// <summary>
        /// Target types of the task table: 1 kill monsters (TargetNPC1 is the monster), 4 use the
        /// goods PropsName1, 20 walk to TargetPos1 "x,y"; the others talk to TargetNPC1.
        /// </summary>
        public const int TaskTargetKillMonster = 1;
        public const int TaskTargetUseGoods = 4;
        public const int TaskTargetWalkTo = 20;

        /// <summary>
        /// Result target types of GetTaskTargetID: 2 a monster, 3 an NPC, 4 goods to use at a place
        /// (TaskTargetUseGoods), -1 a place.
        /// </summary>
        public const int FindRoadMonster = 2;
        public const int FindRoadNPC = 3;

        /// <summary>
        /// The task table carries one target and no amount; a target counts as reached once its
        /// value is 1.
        /// </summary>
        public const int TaskTargetNeedNum = 1;

        public static TaskData GetTaskDataByTaskID(int taskID)
        {
            return TaskManager.GetTaskDataByID(taskID);
        }

        /// <summary>
        /// The task of that class the role holds; false when it holds none.
        /// </summary>
        public static bool FindHavingMainTask(int taskClass, out TaskData taskData)
        {
            taskData = TaskManager.GetTaskDataByTaskType(taskClass);
            return taskData != null;
        }

        /// <summary>
        /// The next task of the class after the last one completed, or the first one.
        /// </summary>
        public static TaskVO FindNextTask(TaskClasses taskClass)
        {
            // Only the Main class has a completed-task ID. For any other class completed stays 0,
            // and the lookup falls through to the first main task.
            int completed = taskClass == TaskClasses.Main ? Global.Data.roleData.CompletedMainTaskID : 0;
            if (completed > 0)
            {
                TaskVO done = ConfigVO<TaskVO>.Instance.GetData(completed);
                // Example: completed 1005 whose NextTask is 1006 returns task 1006. A NextTask of
                // 0, or a completed ID missing from the table, returns null.
                return done != null && done.NextTask > 0 ? ConfigVO<TaskVO>.Instance.GetData(done.NextTask) : null;
            }
            return ConfigVO<TaskVO>.Instance.GetData(TaskManager.GetFirstMainTaskID());
        }

        public static int GetTaskTargetType(TaskVO task, int targetIndex)
        {
            // Target index 1 is the only one. Any other index, or a null task, yields 0.
            return task != null && targetIndex == 1 ? task.TargetType1 : 0;
        }

        public static bool JugeTaskTargetComplete(TaskVO task, int targetIndex, int doingValue)
        {
            if (task == null)
            {
                return false;
            }
            // A target of type 0 counts as done. Otherwise a doingValue of 1 or more counts as
            // done, so 0 is not done and 3 is.
            return GetTaskTargetType(task, targetIndex) == 0 || doingValue >= TaskTargetNeedNum;
        }

        public static bool JugeTaskComplete(TaskVO task, int doingValue)
        {
            // The task is complete once its only target is.
            return JugeTaskTargetComplete(task, 1, doingValue);
        }

        public static string GetTaskTargetNum(TaskVO task, int doingValue, int targetIndex)
        {
            if (GetTaskTargetType(task, targetIndex) == 0)
            {
                return string.Empty;
            }
            // The count is clamped to the need: a doingValue of 3 shows "(1/1)" and 0 shows
            // "(0/1)".
            return string.Format("({0}/{1})", System.Math.Min(doingValue, TaskTargetNeedNum), TaskTargetNeedNum);
        }

        /// <summary>
        /// The task's title and, on the next line, its target.
        /// </summary>
        public static string GetTaskTargetDesc(TaskVO task, int targetIndex, bool withName)
        {
            if (task == null || GetTaskTargetType(task, targetIndex) == 0)
            {
                return string.Empty;
            }
            // A null MissionTarget counts as empty text.
            string target = task.MissionTarget ?? string.Empty;
            if (withName)
            {
                string name = GetTaskTargetName(task, targetIndex);
                // The name is joined on without a separator, and only when the target text does
                // not already contain it. So "Kill " and "Wolf" give "Kill Wolf" once.
                if (!string.IsNullOrEmpty(name) && !target.Contains(name))
                {
                    target = target + name;
                }
            }
            return task.Title + "\n" + target;
        }

        public static string GetTaskTargetName(TaskVO task, int targetIndex)
        {
            int type = GetTaskTargetType(task, targetIndex);
            // A walk-to target is a place and has no name.
            if (type == 0 || type == TaskTargetWalkTo)
            {
                return string.Empty;
            }
            if (type == TaskTargetUseGoods)
            {
                // PropsName1 holds the goods ID as text.
                GoodVO goods = ConfigVO<GoodVO>.Instance.GetData(Global.SafeConvertToInt32(task.PropsName1));
                return goods != null ? goods.Title : string.Empty;
            }
            if (type == TaskTargetKillMonster)
            {
                MonsterVO monster = ConfigVO<MonsterVO>.Instance.GetData(task.TargetNPC1);
                return monster != null ? monster.SName : string.Empty;
            }
            // Every other type is a talk target, named from the NPC table.
            return GetNPCName(task.TargetNPC1);
        }

        /// <summary>
        /// Where the target is: its map, what to walk to (FindRoadMonster, FindRoadNPC or -1 for a
        /// place) and the place in map units.
        /// </summary>
        public static void GetTaskTargetID(TaskVO task, int targetIndex, out int param, out int mapCode, out int targetType, out int targetID, out int tArg, bool useDestNPC, out int toPosX, out int toPosY)
        {
            // Defaults: -1 for map, kind, ID and position means none, and param and tArg start at
            // 0. A target of type 0 returns these unchanged.
            param = 0;
            tArg = 0;
            mapCode = -1;
            targetType = -1;
            targetID = -1;
            toPosX = -1;
            toPosY = -1;
            int type = GetTaskTargetType(task, targetIndex);
            if (type == 0)
            {
                return;
            }
            // param carries the raw target type, while targetType holds the kind of thing to walk
            // to.
            param = type;
            mapCode = task.TargetMapCode1;
            // Places take their map only from the task, with no fallback, and their position from
            // TargetPos1. For goods, targetType is TaskTargetUseGoods and tArg holds the goods ID;
            // otherwise targetType is -1 and tArg is 0.
            if (type == TaskTargetWalkTo || type == TaskTargetUseGoods)
            {
                ParseTaskPos(task.TargetPos1, out toPosX, out toPosY);
                tArg = type == TaskTargetUseGoods ? Global.SafeConvertToInt32(task.PropsName1) : 0;
                targetType = type == TaskTargetUseGoods ? TaskTargetUseGoods : -1;
                return;
            }
            targetID = task.TargetNPC1;
            if (type == TaskTargetKillMonster)
            {
                targetType = FindRoadMonster;
                MonsterVO monster = ConfigVO<MonsterVO>.Instance.GetData(targetID);
                // A task map code of 0 or less falls back to the monster's own map.
                if (monster != null && mapCode <= 0)
                {
                    mapCode = monster.MapCode;
                }
                return;
            }
            // Any other type means talking to TargetNPC1, and its map falls back to the NPC's map
            // in the same way.
            targetType = FindRoadNPC;
            NPCInfoVO npc = ConfigVO<NPCInfoVO>.Instance.GetData(targetID);
            if (npc != null && mapCode <= 0)
            {
                mapCode = npc.MapCode;
            }
        }

        private static void ParseTaskPos(string pos, out int x, out int y)
        {
            // Example: "120,45" gives 120 and 45. Null, empty, or text without a comma leaves both
            // at -1, and fields after the second are ignored.
            x = -1;
            y = -1;
            if (string.IsNullOrEmpty(pos))
            {
                return;
            }
            string[] fields = pos.Split(',');
            if (fields.Length >= 2)
            {
                x = Global.SafeConvertToInt32(fields[0]);
                y = Global.SafeConvertToInt32(fields[1]);
            }
        }

        public static void GetTaskDestNPCID(TaskVO task, ref int mapCode, ref int targetType, ref int npcID)
        {
            // The ref values are overwritten through out, so whatever the caller passes in is
            // ignored.
            GetNPCTarget(task != null ? task.DestNPC : -1, out mapCode, out targetType, out npcID);
        }

        public static void GetTaskSourceNPCID(TaskVO task, out int mapCode, out int targetType, out int npcID)
        {
            GetNPCTarget(task != null ? task.SourceNPC : -1, out mapCode, out targetType, out npcID);
        }

        private static void GetNPCTarget(int npcID, out int mapCode, out int targetType, out int targetID)
        {
            // An ID of 0 or less, or one missing from the NPC table, gives -1 for all three
            // outputs. Otherwise the kind is FindRoadNPC.
            NPCInfoVO npc = npcID > 0 ? ConfigVO<NPCInfoVO>.Instance.GetData(npcID) : null;
            mapCode = npc != null ? npc.MapCode : -1;
            targetType = npc != null ? FindRoadNPC : -1;
            targetID = npc != null ? npcID : -1;
        }

        public static string GetTaskDestNPCName(TaskVO task)
        {
            return task != null ? GetNPCName(task.DestNPC) : string.Empty;
        }

        public static string GetTaskSourceNPCName(TaskVO task)
        {
            return task != null ? GetNPCName(task.SourceNPC) : string.Empty;
        }

        private static string GetNPCName(int npcID)
        {
            NPCInfoVO npc = ConfigVO<NPCInfoVO>.Instance.GetData(npcID);
            // An unknown NPC ID gives an empty name.
            return npc != null ? npc.SName : string.Empty;
        }

        /// <summary>
        /// "Go to NPC on map": withMap false leaves the map out.
        /// </summary>
        public static string GetTaskDestNPCDesc(TaskVO task, bool withMap)
        {
            return task != null ? GetNPCDesc(task.DestNPC, withMap) : string.Empty;
        }

        public static string GetTaskSourceNPCDesc(TaskVO task)
        {
            return task != null ? GetNPCDesc(task.SourceNPC, true) : string.Empty;
        }

        private static string GetNPCDesc(int npcID, bool withMap)
        {
            NPCInfoVO npc = ConfigVO<NPCInfoVO>.Instance.GetData(npcID);
            if (npc == null)
            {
                return string.Empty;
            }
            string name = EncodingTaskDescSName(npc.SName);
            // Example: with the map included, the result is "[map name]" followed by the coloured
            // NPC name.
            return withMap ? EncodingTaskDescMapName(npc.MapCode) + name : name;
        }

        public static string EncodingTaskDescMapName(int mapCode)
        {
            return string.Format("[{0}]", SettingMapVOLogic.GetMapNameByCode(mapCode, false));
        }

        public static string EncodingTaskDescSName(string sName)
        {
            return Global.GetColorStringForNGUIText("00ff00", sName);
        }

        /// <summary>
        /// The "[class]" mark put in front of a task's title.
        /// </summary>
        public static string GetTypeStr(TaskVO task)
        {
            return task != null ? string.Format("[{0}]", GetTaskClassName(task.TaskClass)) : string.Empty;
        }

        public static string GetTaskClassName(int taskClass)
        {
            if (taskClass == (int)TaskClasses.Main)
            {
                return Localization.Get("STR_TASK_MAINTASK");
            }
            if (taskClass == (int)TaskClasses.DailyTask)
            {
                return Localization.Get("STR_TASK_DAILYTASK");
            }
            // Other classes fall back to the enum member's name, or to the number itself when no
            // member has that value.
            return ((TaskClasses)taskClass).ToString();
        }

        /// <summary>
        /// The talk lines of a task held in its talk field of that name (such as "DoingTalk").
        /// </summary>
        public static List<TalkTextNode> GetTaskTalkTextInfo(int taskID, string talkName)
        {
            TaskVO task = ConfigVO<TaskVO>.Instance.GetData(taskID);
            // GetField finds only a public field whose name matches exactly. An unknown name or a
            // missing task yields an empty list.
            System.Reflection.FieldInfo field = typeof(TaskVO).GetField(talkName);
            if (task == null || field == null)
            {
                return new List<TalkTextNode>();
            }
            // A field whose value is not a string reads as null and also yields an empty list.
            return ParseTalkTextInfo(field.GetValue(task) as string);
        }

        /// <summary>
        /// Talk lines "npcID,text" separated by '|'; an npcID of 0 is the role itself.
        /// </summary>
        public static List<TalkTextNode> ParseTalkTextInfo(string text)
        {
            List<TalkTextNode> list = new List<TalkTextNode>();
            if (string.IsNullOrEmpty(text))
            {
                return list;
            }
            string[] lines = text.Split('|');
            for (int i = 0; i < lines.Length; i++)
            {
                // Only the first comma splits, so the talk text may itself hold commas.
                int comma = lines[i].IndexOf(',');
                if (comma < 0)
                {
                    // A line without a comma is the role's own line with the whole text. An empty
                    // segment, as between "||", becomes an empty role line.
                    list.Add(new TalkTextNode() { NpcID = 0, TalkText = lines[i] });
                    continue;
                }
                // Example: "0,Hello|1002,Welcome" gives the role line Hello, then NPC 1002 saying
                // Welcome.
                list.Add(new TalkTextNode() { NpcID = Global.SafeConvertToInt32(lines[i].Substring(0, comma)), TalkText = lines[i].Substring(comma + 1) });
            }
            return list;
        }
    }
}
