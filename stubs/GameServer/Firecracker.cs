// Stand-in for the game's servers: the firecracker lottery (BaoZhuLotteryLogic). Its settings (bare 31250, named
// CMD_SPR_GET_FIRECRACKER_GET_CONFIG_INFOR, roleID) answer draws:active, the draws a day (the system parameter
// BaoZhuChouJiangCiShu) and 0: no firecracker activity runs here, so the draws are from the rows of
// Config/BaoZhuChouJiang.xml outside the activity's pool (activity 0). The day's draws (31251, roleID) answer their
// count. A draw (31248, the firecracker's goods id 6612) takes one firecracker, draws a row by its Probability, gives
// its goods (GoodsId goodsID,count,binding) and answers result:rowID (0 drawn, -1 no firecracker, -2 the day's draws
// made, -3 the bag full); the prize shown as the wheel stops (31249, roleID) answers rowID:draws of the last draw.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Firecracker : ICommandArea
    {
        private const int FirecrackerGoods = 6612;

        private static readonly Random s_Random = new Random();

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_GET_CONFIG_INFOR, Settings);
            table.Add(TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_GET_TODAY_LOTTERY_SIZE, Today);
            table.Add(TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_AWARD, Draw);
            table.Add(TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_GET_AWARD, Prize);
        }

        private static int PerDay()
        {
            int draws;
            int.TryParse(ConfigRows.SystemParam("BaoZhuChouJiangCiShu"), out draws);
            return draws;
        }

        private static int Draws(Store.Role role)
        {
            return role.Answers.FirecrackerDay == Copies.Today() ? role.Answers.FirecrackerDraws : 0;
        }

        private static void Settings(Connection connection, Request request)
        {
            if (Leader.Of(connection, request) != null)
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_GET_CONFIG_INFOR, PerDay() + ":0");
            }
        }

        private static void Today(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_GET_TODAY_LOTTERY_SIZE, connection.Server.Store.Read(role, Draws).ToString());
            }
        }

        /// <summary>
        /// A row of the pool by the rows' Probability.
        /// </summary>
        private static XElement Pick(List<XElement> pool)
        {
            double total = pool.Sum(r => Probability(r));
            double at;
            lock (s_Random)
            {
                at = s_Random.NextDouble() * total;
            }
            foreach (XElement row in pool)
            {
                at -= Probability(row);
                if (at < 0)
                {
                    return row;
                }
            }
            return pool.Last();
        }

        private static double Probability(XElement row)
        {
            double p;
            double.TryParse(ConfigRows.Str(row, "Probability"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out p);
            return p;
        }

        private static void Draw(Connection connection, Request request)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            List<XElement> pool = ConfigRows.Rows("Config/BaoZhuChouJiang.xml", "BaoZhuChouJiang").Where(r => ConfigRows.Int(r, "activity") <= 0).ToList();
            if (role == null || request.IntField(0) != FirecrackerGoods || pool.Count == 0)
            {
                return;
            }
            Store store = connection.Server.Store;
            List<SCModGoods> taken = null;
            List<Store.Goods> added = new List<Store.Goods>();
            int rowID = 0;
            int result = 0;
            store.Change(role, r =>
            {
                if (Growth.Held(r, FirecrackerGoods) <= 0)
                {
                    result = -1;
                    return;
                }
                if (Draws(r) >= PerDay())
                {
                    result = -2;
                    return;
                }
                if (!Award.HasRoom(r, 1))
                {
                    result = -3;
                    return;
                }
                XElement row = Pick(pool);
                rowID = ConfigRows.Int(row, "Id");
                taken = Growth.Take(r, new[] { new KeyValuePair<int, int>(FirecrackerGoods, 1) });
                added = Award.Give(store, r, ConfigRows.Goods(ConfigRows.Str(row, "GoodsId")));
                r.Answers.FirecrackerDraws = Draws(r) + 1;
                r.Answers.FirecrackerDay = Copies.Today();
                r.Answers.FirecrackerPrize = rowID;
            });
            Growth.Send(connection, taken);
            Award.Send(connection, added);
            connection.Send(TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_AWARD, result + ":" + rowID);
        }

        private static void Prize(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_GET_AWARD, connection.Server.Store.Read(role, r => r.Answers.FirecrackerPrize + ":" + Draws(r)));
            }
        }
    }
}
