// Stand-in for the game's servers: the achievements (Config/ChengJiu.Xml). Each kind (ChengJiuType) has its progress
// from the role's state, the kinds counted here: 2, the role's level; its achievements, in the table's order, are
// finished when the progress reaches their Condition (finishState bit n for the kind's n-th row) and claimed as the
// role's record keeps them (rewardState). The list (CMD_SPR_QUERY_CHENGJIU_DATA roleID) answers ChengJiuData, one
// entry for each kind of the table; a claim (CMD_SPR_FETCH_CHENGJIU_AWARD roleID:chengJiuID) gives the row's BindGoods
// goods (bound) and answers the list again, then result:chengJiuID: 0 done, -1 no such row or not finished, -2 claimed
// already, -3 no room in the bag.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Achievements : ICommandArea
    {
        private const string Table = "Config/ChengJiu.Xml";

        private const int LevelKind = 2;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_QUERY_CHENGJIU_DATA, Query);
            table.Add(TCPGameServerCmds.CMD_SPR_FETCH_CHENGJIU_AWARD, Claim);
        }

        private static long Progress(Store.Role role, int kind)
        {
            return kind == LevelKind ? role.Level : 0;
        }

        /// <summary>
        /// The role's state in every kind of the table, under the store's lock.
        /// </summary>
        private static ChengJiuData DataOf(Store.Role role)
        {
            ChengJiuData data = new ChengJiuData { AchievementDic = new Dictionary<int, AchievementInfo>() };
            foreach (IGrouping<int, XElement> kind in ConfigRows.Rows(Table, "Tab").GroupBy(r => ConfigRows.Int(r, "ChengJiuType")))
            {
                AchievementInfo info = new AchievementInfo { progress = Progress(role, kind.Key) };
                int bit = 0;
                foreach (XElement row in kind)
                {
                    if (info.progress >= ConfigRows.Int(row, "Condition"))
                    {
                        info.finishState |= 1UL << bit;
                    }
                    if (role.Copies.ChengJiuClaimed.Contains(ConfigRows.Int(row, "ChengJiuID")))
                    {
                        info.rewardState |= 1UL << bit;
                    }
                    bit++;
                }
                data.AchievementDic[kind.Key] = info;
            }
            return data;
        }

        private static void Query(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_QUERY_CHENGJIU_DATA, connection.Server.Store.Read(role, DataOf));
            }
        }

        private static void Claim(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int id = request.IntField(1);
            XElement row = ConfigRows.Row(Table, "Tab", id, "ChengJiuID");
            List<Seed.SeedGoods> goods = ConfigRows.Goods(ConfigRows.Str(row, "BindGoods"));
            goods.ForEach(g => g.Binding = 1);
            GameServers server = connection.Server;
            int result = 0;
            List<Store.Goods> added = new List<Store.Goods>();
            ChengJiuData data = null;
            server.Store.Change(role, r =>
            {
                if (row == null || Progress(r, ConfigRows.Int(row, "ChengJiuType")) < ConfigRows.Int(row, "Condition"))
                {
                    result = -1;
                }
                else if (r.Copies.ChengJiuClaimed.Contains(id))
                {
                    result = -2;
                }
                else if (!Award.HasRoom(r, goods.Count))
                {
                    result = -3;
                }
                else
                {
                    added = Award.Give(server.Store, r, goods);
                    r.Copies.ChengJiuClaimed.Add(id);
                }
                data = DataOf(r);
            });
            Award.Send(connection, added);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_QUERY_CHENGJIU_DATA, data);
            connection.Send(TCPGameServerCmds.CMD_SPR_FETCH_CHENGJIU_AWARD, result + ":" + id);
        }
    }
}
