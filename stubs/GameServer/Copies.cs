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
// name -1 and time 0: the stand-in keeps no ranks; open 1 for a copy whose MinLevel the role has). The battle
// activities' info, the devil square's (CMD_SPR_QUERYDAIMONSQUAREINFO roleID) and the blood castle's
// (CMD_BLOODCASTLE_INFO roleID), answers selfScore:entered:topName:topScore, the entries today of the copy its
// ActivityAll team enters (HuoDongMap) and -1 for the scores and name the stand-in keeps none of. A sweep
// (CMD_SPR_SAODANGFUBEN roleID:mapCode:fuBenID:huiShou:times) of a copy the role has passed (its stars) counts as that
// many entries and passes and gives the row's RewardGoods as each pass does; each sweep takes the sweep tickets of the
// system parameter FubenSweppGoods ("goodsID,count") the bag holds and, for those it lacks, FubenSwepp's price each, from
// Gold and then UserMoney. It answers roleID:result: 0 swept, -1 the copy not passed, -2 too few entries left today, -3
// the tickets or their price not held, -5 no room in the bag; then the counts again (CMD_GETFUBENTIMES).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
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

        /// <summary>
        /// How long a passed floor with a floor after it (DownCopyID) keeps its role: past the 10 seconds the lost
        /// tower's result window counts before it asks for the next floor or leaves.
        /// </summary>
        private const int FloorSeconds = 15;

        /// <summary>
        /// The NPC whose script 10 leaves the copy or activity map the role is in.
        /// </summary>
        private const int LeaveNpc = 1000000;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_GETFUBENTIMES, Times);
            table.Add(TCPGameServerCmds.CMD_SPR_ENTERFUBEN, Enter);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERYFUBENINFO, Info);
            table.Add(TCPGameServerCmds.CMD_SPR_SAODANGFUBEN, Sweep);
            table.Add(TCPGameServerCmds.CMD_SPR_RUNNPCSCRIPT, RunNpcScript);
            table.Add(TCPGameServerCmds.CMD_SPR_LOST_TOWER_ENTER_NEXT_FLOOR, NextFloor);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERYDAIMONSQUAREINFO, ActivityInfo((int)ActivityTeamType.EMoGuangChang));
            table.Add(TCPGameServerCmds.CMD_BLOODCASTLE_INFO, ActivityInfo((int)ActivityTeamType.XueSeChengBao));
        }

        public static XElement Row(int fuBenID)
        {
            return ConfigRows.Row(Table, "Copy", fuBenID);
        }

        /// <summary>
        /// The goods a pass of the copy gives: its row's RewardGoods, goods ids separated by '|', one each.
        /// </summary>
        public static List<Seed.SeedGoods> Awards(XElement row)
        {
            return ConfigRows.Str(row, "RewardGoods").Split('|', StringSplitOptions.RemoveEmptyEntries)
                .Select(id => new Seed.SeedGoods { GoodsID = int.Parse(id), GCount = 1, Binding = 1 }).ToList();
        }

        public static int Today()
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
                Towers.Passed(role, fuBenID);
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

        private static CommandHandler ActivityInfo(int team)
        {
            return (connection, request) =>
            {
                Store.Role role = Leader.Of(connection, request);
                XElement activity = ConfigRows.Rows("Config/ActivityAll.xml", "ActivityAll").FirstOrDefault(r => ConfigRows.Int(r, "ActivityTeam") == team);
                XElement row = Row(ConfigRows.Int(activity, "HuoDongMap"));
                if (role == null)
                {
                    return;
                }
                int entered = connection.Server.Store.Read(role, r => row != null ? r.Copies.Counts.Where(c => c.TimesID == ConfigRows.Int(row, "TimesID") && c.DayID == Today()).Sum(c => c.EnterNum) : 0);
                connection.Send((TCPGameServerCmds)request.CmdId, string.Join(":", -1, entered, -1, -1));
            };
        }

        private static void Enter(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                Enter(connection, role, request.IntField(1));
            }
        }

        /// <summary>
        /// The role enters the copy: answered roleID:result; entered, the copy counts, the counts are told again and
        /// the role goes to the copy's map.
        /// </summary>
        private static void Enter(Connection connection, Store.Role role, int fuBenID)
        {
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
                    Carry(r, fuBenID);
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
        /// The role is in the copy (or activity map) now, under the store's lock: coming from outside one, where it
        /// stands is kept to go back to.
        /// </summary>
        public static void Carry(Store.Role role, int inCopy)
        {
            if (role.Copies.InCopy == 0)
            {
                role.Copies.FromMap = role.MapCode;
                role.Copies.FromX = role.PosX;
                role.Copies.FromY = role.PosY;
            }
            role.Copies.InCopy = inCopy;
            role.Copies.Kills = 0;
            role.Copies.Gained = 0;
        }

        /// <summary>
        /// roleID:npcID:scriptID. Script 10 of NPC 1000000 (a copy's or an activity's leave button) takes the role back
        /// from the copy or activity map it is in; script 600 of a map (the altar's entry) takes the altar row's
        /// NeedGoods of its UserMoney and carries it there. Others are not answered.
        /// </summary>
        private static void RunNpcScript(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int mapCode = request.IntField(1);
            XElement altar = request.IntField(2) == 600 ? Bosses.Altar(mapCode) : null;
            int posX = 0, posY = 0;
            bool entered = false;
            if (mapCode == LeaveNpc && request.IntField(2) == 10)
            {
                Leave(connection, role.Copies.InCopy);
                return;
            }
            if (altar != null && MapSettings.Landing(mapCode, out posX, out posY))
            {
                connection.Server.Store.Change(role, r =>
                {
                    entered = Award.Take(r, (int)MoneyTypes.YuanBao, ConfigRows.Int(altar, "NeedGoods"));
                    if (entered)
                    {
                        Carry(r, mapCode);
                    }
                });
            }
            if (!entered)
            {
                connection.Server.Log("{0} -> {1}: role {2} cannot run script {3} of {4}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, request.IntField(2), mapCode);
                return;
            }
            World.ChangeMap(connection, mapCode, posX, posY);
        }

        private static void Sweep(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            XElement row = Row(request.IntField(2));
            int times = Math.Max(1, request.IntField(4));
            List<Seed.SeedGoods> goods = Enumerable.Range(0, times).SelectMany(i => Awards(row)).ToList();
            KeyValuePair<int, int> ticket = Growth.Costs(ConfigRows.SystemParam("FubenSweppGoods")).FirstOrDefault();
            int price = ConfigRows.SystemParam("FubenSwepp").Split(',').Select(p => int.TryParse(p, out int v) ? v : 0).First();
            GameServers server = connection.Server;
            int result = 0;
            List<SCModGoods> used = null;
            List<Store.Goods> added = new List<Store.Goods>();
            List<FuBenData> counts = null;
            server.Store.Change(role, r =>
            {
                CopyRecord.Count count = row != null ? CountOf(r, row) : null;
                int tickets = Math.Min(Growth.Held(r, ticket.Key), times * ticket.Value);
                int owed = (times * ticket.Value - tickets) * price;
                if (count == null || count.StarCount <= 0)
                {
                    result = -1;
                }
                else if (ConfigRows.Int(row, "EnterNumber") > 0 && count.EnterNum + times > ConfigRows.Int(row, "EnterNumber"))
                {
                    result = -2;
                }
                else if (r.Gold + r.UserMoney < owed)
                {
                    result = -3;
                }
                else if (!Award.HasRoom(r, goods.Count))
                {
                    result = -5;
                }
                else
                {
                    used = Growth.Take(r, new[] { new KeyValuePair<int, int>(ticket.Key, tickets) });
                    int fromGold = Math.Min(r.Gold, owed);
                    Award.Take(r, (int)MoneyTypes.BindYuanBao, fromGold);
                    Award.Take(r, (int)MoneyTypes.YuanBao, owed - fromGold);
                    count.EnterNum += times;
                    count.FinishNum += times;
                    added = Award.Give(server.Store, r, goods);
                    counts = DataOf(r);
                }
            });
            Growth.Send(connection, used);
            Award.Send(connection, added);
            connection.Send(TCPGameServerCmds.CMD_SPR_SAODANGFUBEN, role.RoleID + ":" + result);
            if (counts != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_GETFUBENTIMES, counts);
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
            List<Seed.SeedGoods> goods = Awards(row);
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
            int fuBenID = role.Copies.InCopy;
            server.Log("role {0} passed copy {1}", role.RoleID, fuBenID);
            Award.Send(connection, added);
            connection.SendProto(TCPGameServerCmds.CMD_GETFUBENTIMES, counts);
            Task.Delay(TimeSpan.FromSeconds(ConfigRows.Int(row, "DownCopyID") > 0 ? FloorSeconds : PassSeconds)).ContinueWith(t => Leave(connection, fuBenID));
        }

        /// <summary>
        /// roleID:fuBenID, from the lost tower's result window: the role, in a floor it has passed whose row names a
        /// floor after it (DownCopyID), enters that floor as a copy; otherwise it is not answered.
        /// </summary>
        private static void NextFloor(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            XElement row = role != null ? Row(role.Copies.InCopy) : null;
            int next = ConfigRows.Int(row, "DownCopyID");
            if (row == null || next <= 0 || role.Copies.Kills < MapSettings.Monsters(ConfigRows.Int(row, "MapCode")).Sum(s => s.Num))
            {
                connection.Server.Log("{0} -> {1}: no passed floor with a floor after it, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            Enter(connection, role, next);
        }

        /// <summary>
        /// The role of the connection leaves the copy (or activity map) it is in, when that is still the one given, for
        /// the map and place it came from.
        /// </summary>
        public static void Leave(Connection connection, int inCopy)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null || inCopy == 0 || role.Copies.InCopy != inCopy)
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
                r.Copies.Gained = 0;
            });
            World.ChangeMap(connection, mapCode, posX, posY);
        }
    }
}
