// Stand-in for the game's servers: the cross-server world. Its conditions (CMD_SPR_GET_KUAFU_CONDITION, asked with no
// fields by the role playing) answer KuaFuCondition: the roles of the server's zone in the store and whether they reach
// the player count of the client's system parameter KuaFuOpen (level,count), the side task finished (0: the stand-in
// keeps no side tasks), whether the operators have the world open and today's open and close times (events.json's
// KuaFu part: Open, Hours HH:mm-HH:mm), and the server's id as the one server taking part. The bosses of its
// activities (CMD_SPR_QUERY_KFSMONSTER_ITEM type, 1 the chaos demon's, team 1011 of ActivityAll, 2 the golden troop's,
// team 1010) answer KuaFuMonsterStateList: each row's boss (BossId) on its map (HuoDongMap) where the map's settings
// place it, alive (1) or not as the fight has it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class KuaFu : ICommandArea
    {
        private static readonly Dictionary<int, int> s_MonsterTeams = new Dictionary<int, int>
        {
            { 1, (int)ActivityTeamType.HunDunMoWang },
            { 2, (int)ActivityTeamType.HuangJinBuDui },
        };

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_GET_KUAFU_CONDITION, Condition);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERY_KFSMONSTER_ITEM, Monsters);
        }

        /// <summary>
        /// No fields: the conditions of the cross-server world for the role playing on the connection.
        /// </summary>
        private static void Condition(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, connection.RoleID, request);
            if (role == null)
            {
                return;
            }
            JsonElement setup = Unjoined.EventsPart("KuaFu");
            string[] open = ConfigRows.SystemParam("KuaFuOpen").Split(',');
            int needed = open.Length == 2 ? int.Parse(open[1]) : int.MaxValue;
            int count = connection.Server.Store.RolesIn(role.ZoneID).Count;
            string[] hours = setup.GetProperty("Hours").GetString().Split('-');
            KuaFuCondition condition = new KuaFuCondition();
            condition.ConditionRoleCount = count;
            condition.ConditionRoleCountEnough = count >= needed;
            condition.KuaFuOpenTime = DateTime.Today.Add(TimeSpan.Parse(hours[0])).Ticks;
            condition.KuaFuCloseTime = DateTime.Today.Add(hours[1] == "24:00" ? TimeSpan.FromDays(1) : TimeSpan.Parse(hours[1])).Ticks;
            condition.MyZhiXianTaskFinish = 0;
            condition.OperationsKuaFuIsOpen = setup.GetProperty("Open").GetBoolean();
            condition.OriginalServerID = new List<int> { connection.Server.Settings.ServerId };
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GET_KUAFU_CONDITION, condition);
        }

        /// <summary>
        /// type: the bosses of the activity's rows, as the fight has them now.
        /// </summary>
        private static void Monsters(Connection connection, Request request)
        {
            int team;
            if (Leader.Of(connection, connection.RoleID, request) == null || !s_MonsterTeams.TryGetValue(request.IntField(0), out team))
            {
                return;
            }
            KuaFuMonsterStateList list = new KuaFuMonsterStateList { data = new List<KuaFuMonsterState>() };
            foreach (XElement row in ConfigRows.Rows("Config/ActivityAll.xml", "ActivityAll").Where(r => ConfigRows.Int(r, "ActivityTeam") == team))
            {
                list.data.AddRange(connection.Server.Area<Fight>().MonsterStates(ConfigRows.Int(row, "HuoDongMap"), ConfigRows.Int(row, "BossId")));
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_QUERY_KFSMONSTER_ITEM, list);
        }
    }
}
