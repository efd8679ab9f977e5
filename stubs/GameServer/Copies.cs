// Stand-in for the game's servers: the copies (Config/FuBen.Xml rows, "Copy"). The role's counts of the day are kept by
// the copy row's TimesID (FuBenData: entered, passed, grade, stars), given at begin game (RoleData.FuBenDatas) and asked
// for with CMD_GETFUBENTIMES (roleID), answered List<FuBenData>. An entry (CMD_SPR_ENTERFUBEN roleID:fuBenID) answers
// roleID:result: 0 entered, -1 no such copy, -5 the role's level below the row's MinLevel, -6 the row's EnterNumber
// used today; an entered copy counts, its counts are told again and the role goes to the copy's map (World.ChangeMap),
// remembering where it came from. A copy is passed when the role has killed as many monsters there as the map's
// settings place (Monsters.xml; the fight tells each kill, MonsterKilled): the pass counts (grade and stars 1), the
// row's RewardGoods (goods ids separated by '|') come to the bag one each, and PassSeconds later the role goes back to
// where it came from. The code names no command for the copy-pass notice, so none is sent. A copy's info (523,
// CMD_SPR_QUERYFUBENINFO, CS_QueryFuBen) answers copyID:stars:entered:bestName:bestTime:passed:open (the best role's
// name -1 and time 0: the stand-in keeps no ranks; open 1 for a copy whose MinLevel the role has).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Copies : ICommandArea
    {
        private const string Table = "Config/FuBen.Xml";

        /// <summary>
        /// How long a passed copy keeps its role before carrying it back.
        /// </summary>
        private const int PassSeconds = 3;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_GETFUBENTIMES, Times);
            table.Add(TCPGameServerCmds.CMD_SPR_ENTERFUBEN, Enter);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERYFUBENINFO, Info);
        }

        public static XElement Row(int fuBenID)
        {
            return ConfigRows.Row(Table, "Copy", fuBenID);
        }

        private static int Today()
        {
            return (int)(DateTime.Now.Date - new DateTime(2000, 1, 1)).TotalDays;
        }

        /// <summary>
        /// The role's counts of the copy row's TimesID for today, made when it has none, under the store's lock.
        /// </summary>
        private static CopyRecord.Count CountOf(Store.Role role, XElement row)
        {
            int timesID = ConfigRows.Int(row, "TimesID");
            CopyRecord.Count count = role.Copies.Counts.FirstOrDefault(c => c.TimesID == timesID);
            if (count == null)
            {
                count = new CopyRecord.Count { TimesID = timesID, DayID = Today() };
                role.Copies.Counts.Add(count);
            }
            if (count.DayID != Today())
            {
                count.DayID = Today();
                count.EnterNum = 0;
                count.FinishNum = 0;
            }
            return count;
        }

        private static List<FuBenData> DataOf(Store.Role role)
        {
            return role.Copies.Counts.Select(c => new FuBenData
            {
                TimesID = c.TimesID,
                DayID = c.DayID,
                EnterNum = c.DayID == Today() ? c.EnterNum : 0,
                FinishNum = c.DayID == Today() ? c.FinishNum : 0,
                Level = c.Level,
                StarCount = c.StarCount,
            }).ToList();
        }

        /// <summary>
        /// What RoleData carries of the role's copies as the game begins.
        /// </summary>
        public static void Fill(Store store, Store.Role role, RoleData data)
        {
            data.FuBenDatas = store.Read(role, DataOf);
        }

        /// <summary>
        /// Counts a pass of the copy for the role, under the store's lock.
        /// </summary>
        public static void Pass(Store.Role role, int fuBenID)
        {
            XElement row = Row(fuBenID);
            if (row != null)
            {
                CopyRecord.Count count = CountOf(role, row);
                count.FinishNum++;
                count.Level = Math.Max(count.Level, 1);
                count.StarCount = Math.Max(count.StarCount, 1);
            }
        }

        private static void Times(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_GETFUBENTIMES, connection.Server.Store.Read(role, DataOf));
            }
        }

        private static void Info(Connection connection, Request request)
        {
            CS_QueryFuBen asked = DataHelperEx.BytesToObject<CS_QueryFuBen>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = asked != null ? Leader.Of(connection, asked.RoleId, request) : null;
            XElement row = asked != null ? Row(asked.FuBenId) : null;
            if (role == null || row == null)
            {
                return;
            }
            string info = connection.Server.Store.Read(role, r =>
            {
                CopyRecord.Count count = r.Copies.Counts.FirstOrDefault(c => c.TimesID == ConfigRows.Int(row, "TimesID") && c.DayID == Today());
                int stars = r.Copies.Counts.Where(c => c.TimesID == ConfigRows.Int(row, "TimesID")).Select(c => c.StarCount).DefaultIfEmpty(0).Max();
                return string.Join(":", asked.FuBenId, stars, count != null ? count.EnterNum : 0, -1, 0, count != null ? count.FinishNum : 0, r.Level >= ConfigRows.Int(row, "MinLevel") ? 1 : 0);
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_QUERYFUBENINFO, info);
        }

        private static void Enter(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int fuBenID = request.IntField(1);
            XElement row = Row(fuBenID);
            int mapCode = ConfigRows.Int(row, "MapCode");
            int posX, posY;
            int result = 0;
            List<FuBenData> counts = null;
            connection.Server.Store.Change(role, r =>
            {
                if (row == null || !MapSettings.Landing(mapCode, out posX, out posY))
                {
                    result = -1;
                    return;
                }
                CopyRecord.Count count = CountOf(r, row);
                if (r.Level < ConfigRows.Int(row, "MinLevel"))
                {
                    result = -5;
                }
                else if (ConfigRows.Int(row, "EnterNumber") > 0 && count.EnterNum >= ConfigRows.Int(row, "EnterNumber"))
                {
                    result = -6;
                }
                else
                {
                    count.EnterNum++;
                    if (r.Copies.InCopy == 0)
                    {
                        r.Copies.FromMap = r.MapCode;
                        r.Copies.FromX = r.PosX;
                        r.Copies.FromY = r.PosY;
                    }
                    r.Copies.InCopy = fuBenID;
                    r.Copies.Kills = 0;
                    counts = DataOf(r);
                }
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_ENTERFUBEN, role.RoleID + ":" + result);
            if (result == 0)
            {
                connection.SendProto(TCPGameServerCmds.CMD_GETFUBENTIMES, counts);
                MapSettings.Landing(mapCode, out posX, out posY);
                World.ChangeMap(connection, mapCode, posX, posY);
            }
        }

        /// <summary>
        /// The role of the connection killed a monster on the map: in the copy it entered there, once it has killed as
        /// many as the map's settings place, the copy is passed, its goods given and, PassSeconds later, the role
        /// carried back.
        /// </summary>
        public static void MonsterKilled(Connection connection, int mapCode)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            XElement row = role != null ? Row(role.Copies.InCopy) : null;
            if (row == null || ConfigRows.Int(row, "MapCode") != mapCode)
            {
                return;
            }
            int monsters = MapSettings.Monsters(mapCode).Sum(s => s.Num);
            List<Seed.SeedGoods> goods = ConfigRows.Str(row, "RewardGoods").Split('|', StringSplitOptions.RemoveEmptyEntries)
                .Select(id => new Seed.SeedGoods { GoodsID = int.Parse(id), GCount = 1, Binding = 1 }).ToList();
            GameServers server = connection.Server;
            bool passed = false;
            List<Store.Goods> added = new List<Store.Goods>();
            List<FuBenData> counts = null;
            server.Store.Change(role, r =>
            {
                if (++r.Copies.Kills == monsters)
                {
                    passed = true;
                    Pass(r, r.Copies.InCopy);
                    added = Award.Give(server.Store, r, goods);
                    counts = DataOf(r);
                }
            });
            if (!passed)
            {
                return;
            }
            server.Log("role {0} passed copy {1}", role.RoleID, role.Copies.InCopy);
            Award.Send(connection, added);
            connection.SendProto(TCPGameServerCmds.CMD_GETFUBENTIMES, counts);
            Task.Delay(TimeSpan.FromSeconds(PassSeconds)).ContinueWith(t => Leave(connection));
        }

        /// <summary>
        /// The role of the connection leaves the copy it is in for the map and place it came from.
        /// </summary>
        public static void Leave(Connection connection)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null || role.Copies.InCopy == 0)
            {
                return;
            }
            int mapCode = 0, posX = 0, posY = 0;
            connection.Server.Store.Change(role, r =>
            {
                mapCode = r.Copies.FromMap;
                posX = r.Copies.FromX;
                posY = r.Copies.FromY;
                r.Copies.InCopy = 0;
                r.Copies.Kills = 0;
            });
            World.ChangeMap(connection, mapCode, posX, posY);
        }
    }
}
