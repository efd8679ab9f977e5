// Stand-in for the game's servers: a copy's begin info, what the copy and tower windows ask as they open in a copy
// (CMD_SPR_FUBENBEGININFO roleID). The server keeps each copy it runs while a role is in it (for the run): the copy
// (FuBen.Xml ID), when the role entered it and when its monsters were all killed. The answer is
// roleID:fuBenID:startTicks:endTicks:killedNormal:totalNormal:killedBoss:totalBoss:before, the times on the client's
// clock (Now; endTicks 0 while the fight goes on), the monsters those the copy's map places (Monsters.xml), the row's
// BossID its boss, before the score the role has got there so far: in an experience copy (its map's MapType in
// Settings.Xml SceneUIClasses.JingYanFuBen) the experience its kills there have given (Copies.Gained), elsewhere 0
// (the stand-in gives no gold, the gold copy's score); not answered for a role in no copy.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Network.Tools;
using AldaRix.GameFramework.Logic;

namespace ServerStandIn
{
    public sealed class CopyBegin : ICommandArea
    {
        /// <summary>
        /// A copy a role is in: which, and its start and end (0 while fought).
        /// </summary>
        private sealed class Running
        {
            public int FuBenID;
            public long Start;
            public long End;
        }

        private readonly ConcurrentDictionary<int, Running> m_Running = new ConcurrentDictionary<int, Running>();

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_FUBENBEGININFO, BeginInfo);
            table.After(TCPGameServerCmds.CMD_SPR_ENTERFUBEN, Entered);
            table.After(TCPGameServerCmds.CMD_SPR_ATTACK, Fought);
            table.After(TCPGameServerCmds.CMD_SPR_MAGIC_CODE, Fought);
        }

        /// <summary>
        /// A time (now, when none is given) as the client's clock counts it (TimeManager.GetCorrectLocalTime): DateTime
        /// ticks / 10000, milliseconds from year 1. The times the stand-in sends to be compared with that clock come
        /// from here.
        /// </summary>
        public static long Now(DateTime? at = null)
        {
            return (at ?? MyDateTime.Now()).Ticks / 10000;
        }

        private static CopyBegin Of(Connection connection)
        {
            return connection.Server.Area<CopyBegin>();
        }

        /// <summary>
        /// The map's monsters: (normal, boss) by the copy row's BossID.
        /// </summary>
        private static int[] Monsters(XElement row)
        {
            int boss = ConfigRows.Int(row, "BossID");
            MapSettings.Spawn[] spawns = MapSettings.Monsters(ConfigRows.Int(row, "MapCode")).ToArray();
            return new[] { spawns.Where(s => s.Code != boss).Sum(s => s.Num), spawns.Where(s => s.Code == boss).Sum(s => s.Num) };
        }

        private static void Entered(Connection connection, Request request)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            int fuBenID = request.IntField(1);
            if (role != null && role.Copies.InCopy == fuBenID && request.IntField(0) == role.RoleID)
            {
                Of(connection).m_Running[role.RoleID] = new Running { FuBenID = fuBenID, Start = Now() };
            }
        }

        /// <summary>
        /// After a hit: the copy whose monsters the role has now all killed ends.
        /// </summary>
        private static void Fought(Connection connection, Request request)
        {
            Running running;
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null || !Of(connection).m_Running.TryGetValue(role.RoleID, out running) || running.End > 0)
            {
                return;
            }
            XElement row = Copies.Row(running.FuBenID);
            if (row != null && role.Copies.InCopy == running.FuBenID && role.Copies.Kills >= Monsters(row).Sum())
            {
                running.End = Now();
            }
        }

        private static void BeginInfo(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            Running running;
            if (role == null || role.Copies.InCopy == 0 || !Of(connection).m_Running.TryGetValue(role.RoleID, out running) || running.FuBenID != role.Copies.InCopy)
            {
                return;
            }
            XElement row = Copies.Row(running.FuBenID);
            int[] total = Monsters(row);
            int kills = connection.Server.Store.Read(role, r => r.Copies.Kills);
            int normal = Math.Min(kills, total[0]);
            int mapType = ConfigRows.Int(ConfigRows.Row("Config/Settings.Xml", "Map", ConfigRows.Int(row, "MapCode")), "MapType");
            long before = mapType == (int)SceneUIClasses.JingYanFuBen ? connection.Server.Store.Read(role, r => r.Copies.Gained) : 0;
            connection.Send(TCPGameServerCmds.CMD_SPR_FUBENBEGININFO, string.Join(":", role.RoleID, running.FuBenID, running.Start, running.End, normal, total[0], Math.Min(kills - normal, total[1]), total[1], before));
        }
    }
}
