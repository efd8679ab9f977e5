/*
 * Collects per-round statistics in static fields and sends them as analytics events through
 * SafeTool.SetEvent, all under event type 2. ClearData resets most round counters and the drop
 * lists. ReportData_1 reads the current role's base attributes, extended properties, HP and MP at
 * call time. ReportData_2 sends round results that the caller passes in, and uses CreateString to
 * join its four string lists into comma-separated text. Each event key has the form "type|name",
 * where the type part (biguint, int or string) matches the value sent.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;

namespace AldaRix.GameEngine.Network
{
    /// <summary>
    /// Every member is static, so the whole client shares one set of round values, and ClearData
    /// must run between rounds.
    /// </summary>
    internal class DataStatistics
    {
        // 上报事件类型
        private const byte ReportEventType = 2;

        // 角色扩展属性索引
        private const int DefMinIndex = 3;
        private const int DefMaxIndex = 4;
        private const int MDefMinIndex = 5;
        private const int MDefMaxIndex = 6;
        private const int AtkMinIndex = 7;
        private const int AtkMaxIndex = 8;
        private const int MAtkMinIndex = 9;
        private const int MAtkMaxIndex = 10;
        /// <summary>
        /// Indices 18, 19, 24, 26 and 37 are never sent as separate events, only inside the
        /// combined Roleinf string.
        /// </summary>
        private const int HitIndex = 18;
        private const int MissIndex = 19;
        private const int CritIndex = 24;
        private const int TenacityRateFinalIndex = 26;
        private const int SkillIncreaseIndex = 37;

        /// <summary>
        /// These initial values match what ClearData restores, so a fresh start and a cleared round
        /// look the same. g_RoundEndType starts at 2, not 0.
        /// </summary>
        public static bool g_IsSowJiSua = false;
        public static bool g_IsWin = false;
        public static int g_RoundEndType = 2;
        public static float g_startTime = 0;
        public static int g_allTime = 0;
        public static int g_RoundRate = 0;
        public static int g_GetExp = 0;
        public static int g_GetExpDrop = 0;
        public static int g_GetMoney = 0;
        public static int g_GetMoney2 = 0;
        //获得的战功
        public static int g_GetZhanGong = 0;
        public static int g_GetShengWang = 0;
        public static int g_GetYongZheBi = 0;
        /// <summary>
        /// ClearData does not touch g_RoundRank, g_WanMoTa or g_ShengTianTa, so they keep their
        /// values across rounds until they are assigned again.
        /// </summary>
        public static int g_RoundRank = 0;
        public static int g_WanMoTa = 0;
        public static int g_ShengTianTa = 0;
        /// <summary>
        /// ClearData empties these lists. ReportData_2 takes its lists as arguments, so these are
        /// reported only if a caller passes them in.
        /// </summary>
        public static List<string> ListDropItemType1 = new List<string>();
        public static List<string> ListDropItemUuid1 = new List<string>();
        public static List<string> ListDropItemType2 = new List<string>();
        public static List<string> ListDropItemTypeCount = new List<string>();

        /// <summary>
        /// The lists are cleared in place rather than replaced, so any caller holding a reference
        /// to one also sees it emptied.
        /// </summary>
        public static void ClearData()
        {
            DataStatistics.g_IsSowJiSua = false;
            DataStatistics.g_IsWin = false;
            DataStatistics.g_RoundEndType = 2;
            DataStatistics.g_startTime = 0;
            g_allTime = 0;
            g_RoundRate = 0;
            g_GetExp = 0;
            g_GetExpDrop = 0;
            g_GetMoney = 0;
            g_GetMoney2 = 0;
            g_GetZhanGong = 0;
            g_GetShengWang = 0;
            g_GetYongZheBi = 0;
            DataStatistics.ListDropItemType1.Clear();
            DataStatistics.ListDropItemUuid1.Clear();
            DataStatistics.ListDropItemType2.Clear();
            DataStatistics.ListDropItemTypeCount.Clear();
        }

        /// <summary>
        /// Sends one event per stat in a fixed order. Attribute and extended-property values go
        /// through Convert.ToInt32, while HP and MP are sent straight from roleData.
        /// </summary>
        public static void ReportData_1()
        {
            SafeTool.SetEvent(ReportEventType, "biguint|RoleID", (long)Global.Data.roleData.RoleID);
            // RoleAttr slots are read as 0 for Str, 2 for Dex, 1 for Int and 3 for Con, so the
            // event order does not follow slot order.
            SafeTool.SetEvent(ReportEventType, "int|RoleStr", Convert.ToInt32(Global.GetCurrentRoleProp(RoleData.RoleDataKey.RoleAttr, 0)));
            SafeTool.SetEvent(ReportEventType, "int|RoleDex", Convert.ToInt32(Global.GetCurrentRoleProp(RoleData.RoleDataKey.RoleAttr, 2)));
            SafeTool.SetEvent(ReportEventType, "int|RoleInt", Convert.ToInt32(Global.GetCurrentRoleProp(RoleData.RoleDataKey.RoleAttr, 1)));
            SafeTool.SetEvent(ReportEventType, "int|RoleCon", Convert.ToInt32(Global.GetCurrentRoleProp(RoleData.RoleDataKey.RoleAttr, 3)));
            SafeTool.SetEvent(ReportEventType, "int|RoleAtkMin", Convert.ToInt32(Global.GetCurrentRoleProp(RoleData.RoleDataKey.ExtProp, AtkMinIndex)));
            SafeTool.SetEvent(ReportEventType, "int|RoleAtkMax", Convert.ToInt32(Global.GetCurrentRoleProp(RoleData.RoleDataKey.ExtProp, AtkMaxIndex)));
            SafeTool.SetEvent(ReportEventType, "int|RoleMAtkMin", Convert.ToInt32(Global.GetCurrentRoleProp(RoleData.RoleDataKey.ExtProp, MAtkMinIndex)));
            SafeTool.SetEvent(ReportEventType, "int|RoleMAtkMax", Convert.ToInt32(Global.GetCurrentRoleProp(RoleData.RoleDataKey.ExtProp, MAtkMaxIndex)));
            SafeTool.SetEvent(ReportEventType, "int|RoleHP", Global.Data.roleData.NewLifeV);
            SafeTool.SetEvent(ReportEventType, "int|RoleMP", Global.Data.roleData.MagicV);
            SafeTool.SetEvent(ReportEventType, "int|RoleDefMin", Convert.ToInt32(Global.GetCurrentRoleProp(RoleData.RoleDataKey.ExtProp, DefMinIndex)));
            SafeTool.SetEvent(ReportEventType, "int|RoleDefMax", Convert.ToInt32(Global.GetCurrentRoleProp(RoleData.RoleDataKey.ExtProp, DefMaxIndex)));
            SafeTool.SetEvent(ReportEventType, "int|RoleMDefMin", Convert.ToInt32(Global.GetCurrentRoleProp(RoleData.RoleDataKey.ExtProp, MDefMinIndex)));
            SafeTool.SetEvent(ReportEventType, "int|RoleMDefMax", Convert.ToInt32(Global.GetCurrentRoleProp(RoleData.RoleDataKey.ExtProp, MDefMaxIndex)));
            // Roleinf packs six values into one comma-separated string: the leader's MoveSpeed,
            // then extended properties 18, 19, 24, 26 and 37, for example "5,100,20,3,0,10".
            SafeTool.SetEvent(ReportEventType, "string|Roleinf", string.Format("{0},{1},{2},{3},{4},{5}", Global.Data.GameScene.Leader.MoveSpeed, Global.GetCurrentRoleProp(RoleData.RoleDataKey.ExtProp, HitIndex), Global.GetCurrentRoleProp(RoleData.RoleDataKey.ExtProp, MissIndex), Global.GetCurrentRoleProp(RoleData.RoleDataKey.ExtProp, CritIndex), Global.GetCurrentRoleProp(RoleData.RoleDataKey.ExtProp, TenacityRateFinalIndex), Global.GetCurrentRoleProp(RoleData.RoleDataKey.ExtProp, SkillIncreaseIndex)));
        }

        /// <summary>
        /// Integer arguments are reported under keys named like their parameters. Each list is
        /// flattened by CreateString into one string event.
        /// </summary>
        public static void ReportData_2(int RoundEndType, int RoundTimeUse, int RoundRate, int EndLessFloor, int RoundExp, int Roundmoney, int RoundZG, int RoundSW, int RoundYZB
           , int UserMoney1, int UserMoney2, int UserMoney3, int UserMoney4, int UserMoney5, int UserMoney6, int UserMoney7, int RoundRank
           , List<string> DropItemType1, List<string> DropItemUuid1, List<string> ListDropItemType2, List<string> DropItemTypeCount)
        {
            SafeTool.SetEvent(ReportEventType, "int|RoundEndType", RoundEndType);
            SafeTool.SetEvent(ReportEventType, "int|RoundRate", RoundRate);
            SafeTool.SetEvent(ReportEventType, "int|EndLessFloor", EndLessFloor);
            SafeTool.SetEvent(ReportEventType, "int|RoundExp", RoundExp);
            SafeTool.SetEvent(ReportEventType, "int|Roundmoney", Roundmoney);
            SafeTool.SetEvent(ReportEventType, "int|RoundZG", RoundZG);
            SafeTool.SetEvent(ReportEventType, "int|RoundSW", RoundSW);
            SafeTool.SetEvent(ReportEventType, "int|RoundYZB", RoundYZB);
            SafeTool.SetEvent(ReportEventType, "int|UserMoney1", UserMoney1);
            SafeTool.SetEvent(ReportEventType, "int|UserMoney2", UserMoney2);
            SafeTool.SetEvent(ReportEventType, "int|UserMoney3", UserMoney3);
            SafeTool.SetEvent(ReportEventType, "int|UserMoney4", UserMoney4);
            SafeTool.SetEvent(ReportEventType, "int|UserMoney5", UserMoney5);
            SafeTool.SetEvent(ReportEventType, "int|UserMoney6", UserMoney6);
            SafeTool.SetEvent(ReportEventType, "int|UserMoney7", UserMoney7);
            SafeTool.SetEvent(ReportEventType, "int|RoundRank", RoundRank);
            SafeTool.SetEvent(ReportEventType, "string|DropItemType1", DataStatistics.CreateString(DropItemType1));
            SafeTool.SetEvent(ReportEventType, "string|DropItemUuid1", DataStatistics.CreateString(DropItemUuid1));
            SafeTool.SetEvent(ReportEventType, "string|DropItemType2", DataStatistics.CreateString(ListDropItemType2));
            SafeTool.SetEvent(ReportEventType, "string|DropItemTypeCount", DataStatistics.CreateString(DropItemTypeCount));
        }
        /// <summary>
        /// 字符串转换
        /// </summary>
        private static string CreateString(List<string> items)
        {
            // Because s starts as null, an empty list returns null rather than an empty string. On
            // the first append, null concatenates as empty.
            string s = null;
            // A null list throws here when items.Count is read.
            for (int i = 0; i < items.Count; i++)
            {
                // Commas go only between items. For ["a","b","c"] the string grows "a," then
                // "a,b," then "a,b,c", and a single item yields just that item.
                if (i < items.Count - 1)
                {
                    s = s + items[i] + ",";
                }
                else
                {
                    s = s + items[i];
                }
            }
            return s;
        }
    }
}
