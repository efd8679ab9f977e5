// Stand-in for the game's servers: the trade between two roles playing on one map, kept for the run. The client
// sends every step as roleID:otherRoleID:exchangeType:value (GoodsExchangeCmds; the value the trade's id, or the goods'
// id or the diamonds for the steps that put them in). A role asked is told exchangeType:otherRoleID:exchangeID, the
// asking role told the answer so; once agreed, both sides are told the trade (CMD_SPR_EXCHANGEDATA: ExchangeData, the
// goods, diamonds and locks of each side) as either changes it. When both have locked and confirmed, the goods each
// put in go to the other's free bag grids (CMD_SPR_GOODSCHANGE to the giver, CMD_SPR_ADD_GOODS to the taker) and the
// diamonds to the other's store, and both are told the end (11); a role that leaves the game ends its trade (4).
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Trade : ICommandArea
    {
        private sealed class TradeState
        {
            public int ExchangeID;
            public int RequestRoleID;
            public int AgreeRoleID;
            public bool Agreed;
            public Dictionary<int, List<long>> Goods = new Dictionary<int, List<long>>();
            public Dictionary<int, int> YuanBao = new Dictionary<int, int>();
            public Dictionary<int, int> Locks = new Dictionary<int, int>();
            public HashSet<int> Done = new HashSet<int>();

            public int Other(int roleID)
            {
                return roleID == RequestRoleID ? AgreeRoleID : RequestRoleID;
            }
        }

        /// <summary>
        /// The goods a side puts in at most (the window's five grids).
        /// </summary>
        private const int MaxGoods = 5;

        private readonly object m_Lock = new object();
        private readonly List<TradeState> m_Trades = new List<TradeState>();
        private int m_NextID = 1;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_GOODSEXCHANGE, Exchange);
            table.Left.Add(LeaveGame);
        }

        private TradeState TradeOf(int roleID)
        {
            return m_Trades.FirstOrDefault(t => t.RequestRoleID == roleID || t.AgreeRoleID == roleID);
        }

        private static void Tell(GameServers server, int roleID, GoodsExchangeCmds step, int otherRoleID, int exchangeID)
        {
            Connection connection = Leader.ConnectionOf(server, roleID);
            if (connection != null)
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_GOODSEXCHANGE, string.Join(":", (int)step, otherRoleID, exchangeID));
            }
        }

        private static void TellData(GameServers server, TradeState trade)
        {
            ExchangeData data = new ExchangeData();
            data.RequestRoleID = trade.RequestRoleID;
            data.AgreeRoleID = trade.AgreeRoleID;
            data.GoodsDict = new Dictionary<int, List<GoodsData>>();
            foreach (int roleID in new[] { trade.RequestRoleID, trade.AgreeRoleID })
            {
                Store.Role role = server.Store.Find(roleID);
                List<long> ids = trade.Goods[roleID];
                data.GoodsDict[roleID] = server.Store.Read(role, r => ids.Select(id => r.Goods.First(g => g.Id == id)).Select(Leader.ToGoodsData).ToList());
            }
            data.YuanBaoDict = new Dictionary<int, int>(trade.YuanBao);
            data.LockDict = new Dictionary<int, int>(trade.Locks);
            data.MoneyDict = new Dictionary<int, int>();
            foreach (int roleID in new[] { trade.RequestRoleID, trade.AgreeRoleID })
            {
                Connection connection = Leader.ConnectionOf(server, roleID);
                if (connection != null)
                {
                    connection.SendProto(TCPGameServerCmds.CMD_SPR_EXCHANGEDATA, data);
                }
            }
        }

        private void Exchange(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            int otherID = request.IntField(1);
            GoodsExchangeCmds step = (GoodsExchangeCmds)request.IntField(2);
            long value;
            long.TryParse(request.Field(3), out value);
            lock (m_Lock)
            {
                TradeState trade = TradeOf(role.RoleID);
                if (step == GoodsExchangeCmds.Request)
                {
                    Request(connection, role, otherID);
                    return;
                }
                if (trade == null || (step <= GoodsExchangeCmds.Cancel && trade.ExchangeID != value))
                {
                    server.Log("{0} -> {1}: role {2} has no such trade, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID);
                    return;
                }
                int other = trade.Other(role.RoleID);
                switch (step)
                {
                    case GoodsExchangeCmds.Refuse:
                    case GoodsExchangeCmds.Cancel:
                        m_Trades.Remove(trade);
                        Tell(server, other, step, role.RoleID, trade.ExchangeID);
                        return;
                    case GoodsExchangeCmds.Agree:
                        if (trade.Agreed || role.RoleID != trade.AgreeRoleID)
                        {
                            return;
                        }
                        trade.Agreed = true;
                        Tell(server, other, step, role.RoleID, trade.ExchangeID);
                        Tell(server, role.RoleID, step, other, trade.ExchangeID);
                        TellData(server, trade);
                        return;
                }
                if (!trade.Agreed)
                {
                    return;
                }
                bool locked = trade.Locks[role.RoleID] > 0;
                switch (step)
                {
                    case GoodsExchangeCmds.AddGoods:
                        List<long> mine = trade.Goods[role.RoleID];
                        bool held = server.Store.Read(role, r => r.Goods.Any(g => g.Id == value && g.Site == Leader.BagSite && g.Using == 0 && g.Binding == 0));
                        if (locked || !held || mine.Contains(value) || mine.Count >= MaxGoods)
                        {
                            server.Log("{0} -> {1}: role {2} cannot put goods {3} in, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, value);
                            return;
                        }
                        mine.Add(value);
                        break;
                    case GoodsExchangeCmds.RemoveGoods:
                        if (locked || !trade.Goods[role.RoleID].Remove(value))
                        {
                            return;
                        }
                        break;
                    case GoodsExchangeCmds.UpdateYuanBao:
                        if (locked || value < 0 || value > role.UserMoney)
                        {
                            return;
                        }
                        trade.YuanBao[role.RoleID] = (int)value;
                        break;
                    case GoodsExchangeCmds.Lock:
                        trade.Locks[role.RoleID] = 1;
                        break;
                    case GoodsExchangeCmds.Unlock:
                        trade.Locks[role.RoleID] = 0;
                        trade.Done.Clear();
                        break;
                    case GoodsExchangeCmds.Done:
                        if (trade.Locks.Values.Any(v => v <= 0))
                        {
                            return;
                        }
                        trade.Done.Add(role.RoleID);
                        if (trade.Done.Count == 2)
                        {
                            m_Trades.Remove(trade);
                            Complete(server, trade);
                        }
                        return;
                    default:
                        return;
                }
                TellData(server, trade);
            }
        }

        /// <summary>
        /// The asked role is playing on the asking role's map and neither trades yet: the trade is kept and the asked
        /// role told.
        /// </summary>
        private void Request(Connection connection, Store.Role role, int otherID)
        {
            GameServers server = connection.Server;
            Store.Role other = server.Store.Find(otherID);
            if (other == null || otherID == role.RoleID || other.MapCode != role.MapCode || Leader.ConnectionOf(server, otherID) == null || TradeOf(role.RoleID) != null || TradeOf(otherID) != null)
            {
                server.Log("{0} -> {1}: role {2} cannot trade with role {3}, not answered", connection.Remote, CommandTable.NameOf((int)TCPGameServerCmds.CMD_SPR_GOODSEXCHANGE), role.RoleID, otherID);
                return;
            }
            TradeState trade = new TradeState { ExchangeID = m_NextID++, RequestRoleID = role.RoleID, AgreeRoleID = otherID };
            foreach (int roleID in new[] { role.RoleID, otherID })
            {
                trade.Goods[roleID] = new List<long>();
                trade.YuanBao[roleID] = 0;
                trade.Locks[roleID] = 0;
            }
            m_Trades.Add(trade);
            Tell(server, otherID, GoodsExchangeCmds.Request, role.RoleID, trade.ExchangeID);
        }

        /// <summary>
        /// Both confirmed: each side's goods go to the other's free grids, when they have enough, and its diamonds with
        /// them; both are told the end.
        /// </summary>
        private static void Complete(GameServers server, TradeState trade)
        {
            Store.Role first = server.Store.Find(trade.RequestRoleID);
            Store.Role second = server.Store.Find(trade.AgreeRoleID);
            Func<Store.Role, int> free = r => server.Store.Read(r, x => Enumerable.Range(0, x.BagNum).Count(i => !x.Goods.Any(g => g.Site == Leader.BagSite && g.Using == 0 && g.BagIndex == i)));
            if (free(first) < trade.Goods[second.RoleID].Count || free(second) < trade.Goods[first.RoleID].Count
                || first.UserMoney < trade.YuanBao[first.RoleID] || second.UserMoney < trade.YuanBao[second.RoleID])
            {
                Tell(server, first.RoleID, GoodsExchangeCmds.Cancel, second.RoleID, trade.ExchangeID);
                Tell(server, second.RoleID, GoodsExchangeCmds.Cancel, first.RoleID, trade.ExchangeID);
                return;
            }
            Give(server, first, second, trade);
            Give(server, second, first, trade);
            Tell(server, first.RoleID, GoodsExchangeCmds.Done, second.RoleID, trade.ExchangeID);
            Tell(server, second.RoleID, GoodsExchangeCmds.Done, first.RoleID, trade.ExchangeID);
        }

        private static void Give(GameServers server, Store.Role giver, Store.Role taker, TradeState trade)
        {
            List<SCModGoods> gone = new List<SCModGoods>();
            List<Store.Goods> given = new List<Store.Goods>();
            server.Store.Change(giver, r =>
            {
                foreach (long id in trade.Goods[giver.RoleID])
                {
                    Store.Goods goods = r.Goods.First(g => g.Id == id);
                    r.Goods.Remove(goods);
                    gone.Add(Goods.Change(r.RoleID, (int)ModGoodsTypes.Destroy, goods, 0));
                    given.Add(goods);
                }
                r.UserMoney -= trade.YuanBao[giver.RoleID];
            });
            List<Store.Goods> taken = new List<Store.Goods>();
            server.Store.Change(taker, r =>
            {
                foreach (Store.Goods goods in given)
                {
                    taken.Add(Leader.AddToBag(server.Store, r, goods.GoodsID, goods.GCount, goods.Binding));
                }
                r.UserMoney += trade.YuanBao[giver.RoleID];
            });
            Connection giverConnection = Leader.ConnectionOf(server, giver.RoleID);
            Connection takerConnection = Leader.ConnectionOf(server, taker.RoleID);
            foreach (SCModGoods change in gone)
            {
                giverConnection.SendProto(TCPGameServerCmds.CMD_SPR_GOODSCHANGE, change);
            }
            foreach (Store.Goods goods in taken)
            {
                takerConnection.SendProto(TCPGameServerCmds.CMD_SPR_ADD_GOODS, Leader.ToGoodsData(goods));
            }
        }

        /// <summary>
        /// A role that leaves the game ends its trade: the other side is told (4).
        /// </summary>
        private void LeaveGame(Connection connection)
        {
            lock (m_Lock)
            {
                TradeState trade = TradeOf(connection.RoleID);
                if (trade != null)
                {
                    m_Trades.Remove(trade);
                    Tell(connection.Server, trade.Other(connection.RoleID), GoodsExchangeCmds.Cancel, connection.RoleID, trade.ExchangeID);
                }
            }
        }
    }
}
