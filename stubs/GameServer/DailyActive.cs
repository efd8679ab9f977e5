// Stand-in for the game's servers: the daily activity (每日活跃; the rows of Config/DailyActiveInfor.Xml and the chests
// of Config/DailyActiveAward.Xml, tag "HuoYue"). A row counts what the role did today by the column it sets: RiChang
// the tasks handed in, KillRaid the copies passed (their counts of the day, Copies.cs); what it counts is its Param1,
// up to its Need. The day's activity (CMD_SPR_MRHY_SEND_CS roleID) answers DailyActiveData: each row's DailyActiveID
// with its count and 1 once its award is taken (Param2), and the chests taken (1 to 5). A row's award
// (CMD_SPR_ACTIVITY_MRHY_AWARD_REQUEST roleID:dailyActiveID) answers dailyActiveID:result, 1 taken (its AwardItem goods
// come to the bag), -1 no such row, -3 its count not reached, -4 taken already, -5 the bag too full. A chest
// (CMD_SPR_MRHY_GIFT_GOT roleID:awardID) answers awardID:error, 0 taken (its GoodsID goods come to the bag), 1 taken
// already, 2 no such chest, 3 the day's points below its NeedhuoYue, 4 the bag too full. The day's points are the
// client's sum: each row whose award is taken gives its Award times its count (rows 2010 and 2020 their Award once).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class DailyActive : ICommandArea
    {
        private const string RowsTable = "Config/DailyActiveInfor.Xml";
        private const string ChestsTable = "Config/DailyActiveAward.Xml";
        private const string Tag = "HuoYue";

        // CMD_SPR_ACTIVITY_MRHY_AWARD_REQUEST's results, as NewMeiRiHuoYueLogic.RightLingQuFunction_SeverReturn reads them.
        private const int RowTaken = 1;
        private const int RowNone = -1;
        private const int RowNotReached = -3;
        private const int RowTakenAlready = -4;
        private const int RowBagFull = -5;

        // CMD_SPR_MRHY_GIFT_GOT's errors, as NewMeiRiHuoYueLogic.FuWuQiMsg reads them.
        private const int ChestTaken = 0;
        private const int ChestTakenAlready = 1;
        private const int ChestNone = 2;
        private const int ChestTooFewPoints = 3;
        private const int ChestBagFull = 4;

        /// <summary>
        /// What the store keeps of the role's day (Store.Role.Daily): the tasks it handed in, the rows and chests whose
        /// award it took, on the day Day (Copies.Today()).
        /// </summary>
        public sealed class Record
        {
            public int Day { get; set; }

            public int TasksHandedIn { get; set; }

            public List<int> RowsTaken { get; set; } = new List<int>();

            public List<int> ChestsTaken { get; set; } = new List<int>();
        }

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmd.CMD_SPR_MRHY_SEND_CS, Info);
            table.Add(TCPGameServerCmd.CMD_SPR_ACTIVITY_MRHY_AWARD_REQUEST, TakeRow);
            table.Add(TCPGameServerCmd.CMD_SPR_MRHY_GIFT_GOT, TakeChest);
        }

        /// <summary>
        /// The role's record of today, begun anew on another day, under the store's lock.
        /// </summary>
        private static Record Today(Store.Role role)
        {
            if (role.Daily == null || role.Daily.Day != Copies.Today())
            {
                role.Daily = new Record { Day = Copies.Today() };
            }
            return role.Daily;
        }

        /// <summary>
        /// A task the role handed in counts for today, under the store's lock.
        /// </summary>
        public static void TaskHandedIn(Store.Role role)
        {
            Today(role).TasksHandedIn++;
        }

        /// <summary>
        /// What the row counts of the role's day, up to its Need, under the store's lock.
        /// </summary>
        private static int Count(Store.Role role, XElement row)
        {
            int done = 0;
            if (ConfigRows.Int(row, "RiChang") > 0)
            {
                done += Today(role).TasksHandedIn;
            }
            if (ConfigRows.Int(row, "KillRaid") > 0)
            {
                done += role.Copies.Counts.Where(c => c.DayID == Copies.Today()).Sum(c => c.FinishNum);
            }
            return Math.Min(done, ConfigRows.Int(row, "Need"));
        }

        private static int Points(Store.Role role)
        {
            int points = 0;
            foreach (XElement row in ConfigRows.Rows(RowsTable, Tag).Where(r => Today(role).RowsTaken.Contains(ConfigRows.Int(r, "DailyActiveID"))))
            {
                int id = ConfigRows.Int(row, "DailyActiveID");
                int count = Count(role, row);
                if (id == 2010 || id == 2020)
                {
                    points += count >= ConfigRows.Int(row, "Need") ? ConfigRows.Int(row, "Award") : 0;
                }
                else
                {
                    points += ConfigRows.Int(row, "Award") * count;
                }
            }
            return points;
        }

        private static void Info(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            DailyActiveData data = connection.Server.Store.Read(role, r => new DailyActiveData
            {
                HadGotAwardID = new List<int>(Today(r).ChestsTaken),
                ItemDatas = ConfigRows.Rows(RowsTable, Tag).Select(row => new DailyActiveItemData
                {
                    ItemID = ConfigRows.Int(row, "DailyActiveID"),
                    Param1 = Count(r, row),
                    Param2 = Today(r).RowsTaken.Contains(ConfigRows.Int(row, "DailyActiveID")) ? 1 : 0,
                }).ToList(),
            });
            connection.SendProto(TCPGameServerCmd.CMD_SPR_MRHY_SEND_CS, data);
        }

        private static void TakeRow(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int id = request.IntField(1);
            XElement row = ConfigRows.Row(RowsTable, Tag, id, "DailyActiveID");
            Give(connection, role, TCPGameServerCmd.CMD_SPR_ACTIVITY_MRHY_AWARD_REQUEST, id, ConfigRows.Str(row, "AwardItem"), RowTaken, RowBagFull,
                r => row == null ? RowNone : Today(r).RowsTaken.Contains(id) ? RowTakenAlready : Count(r, row) < ConfigRows.Int(row, "Need") ? RowNotReached : RowTaken,
                day => day.RowsTaken.Add(id));
        }

        private static void TakeChest(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int id = request.IntField(1);
            XElement chest = ConfigRows.Row(ChestsTable, Tag, id);
            Give(connection, role, TCPGameServerCmd.CMD_SPR_MRHY_GIFT_GOT, id, ConfigRows.Str(chest, "GoodsID"), ChestTaken, ChestBagFull,
                r => chest == null ? ChestNone : Today(r).ChestsTaken.Contains(id) ? ChestTakenAlready : Points(r) < ConfigRows.Int(chest, "NeedhuoYue") ? ChestTooFewPoints : ChestTaken,
                day => day.ChestsTaken.Add(id));
        }

        /// <summary>
        /// An award of the day: its goods come to the bag and it is marked taken, unless the check refuses it (gives a
        /// result other than taken) or the bag has too few free grids; answers id:result under the command.
        /// </summary>
        private static void Give(Connection connection, Store.Role role, TCPGameServerCmd cmd, int id, string award, int taken, int bagFull, Func<Store.Role, int> check, Action<Record> mark)
        {
            List<Seed.SeedGoods> goods = ConfigRows.Goods(award);
            GameServers server = connection.Server;
            int result = taken;
            List<Store.Goods> added = new List<Store.Goods>();
            server.Store.Change(role, r =>
            {
                result = check(r);
                if (result == taken && !Award.HasRoom(r, goods.Count))
                {
                    result = bagFull;
                }
                else if (result == taken)
                {
                    added = Award.Give(server.Store, r, goods);
                    mark(Today(r));
                }
            });
            Award.Send(connection, added);
            connection.Send(cmd, string.Join(":", id, result));
        }
    }
}
