// Stand-in for the game's servers: the time played toward the bag's and the warehouse's next grids, those grids opened
// for diamonds, and the element guard stores' grids unlocked. Begin game gives the seconds the role banked toward each
// in its earlier games (RoleData.OpenGridTime and OpenPortableGridTime); the bag's and the portable warehouse's asks
// (CMD_SPR_QUERYOPENGRIDTICK, CMD_SPR_QUERYOPENPORTABLEGRIDTICK `roleID`) are answered `roleID:seconds`, the seconds
// since this begin game (or the last grids opened there), and bank them; the sign-out banks them too. Grids opened for
// diamonds (CMD_SPR_EXTBAGNUMBYYUANBAO, CMD_SPR_EXTGRIDBYYUANBAO `roleID:count:2:cost`) cost each grid's price (the
// client's: the system parameter OpenBagGridCost `first,last,diamonds|...`, else Global.OneBagGridYuanBao), less a
// diamond for each 300 seconds banked, which those diamonds use up; up to the 125 grids of the bag (the warehouse's
// Global.MaxPortableGridNum). Answered `result:roleID:grids:seconds`: 0, -1 (a count not above 0 or past the last grid)
// or -2 (too few diamonds), the grids open and the seconds banked after it. An unlock (CMD_SPR_BAG_GRID_UNLOCK
// MsgBagUnlockGridReq: the store, the count) of the guards' store (1008) or a guard's stones (1009-1013) opens the next
// locked slots of its rows (ElementGuard.Slots) that the role's level reaches, paying each row's OpenExpend
// (`currency,amount`); it answers the store's BagGridData, its grids unchanged when a slot is beyond the rows or the
// level, or the role holds too little of the currency.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class GridUnlock : ICommandArea
    {
        private const int MaxBagGrids = 125;
        private const int SecondsPerDiamond = Global.OpenGridSecondPerYuanBao;
        private const int BadCount = -1;
        private const int TooFewDiamonds = -2;

        /// <summary>
        /// When each role began counting toward its bag's (its warehouse's) next grid in this run, and the seconds it
        /// had banked then, by the store, role id and whether it is the warehouse.
        /// </summary>
        private static readonly ConcurrentDictionary<Tuple<Store, int, bool>, Tuple<DateTime, long>> s_Began = new ConcurrentDictionary<Tuple<Store, int, bool>, Tuple<DateTime, long>>();

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_QUERYOPENGRIDTICK, Tick);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERYOPENPORTABLEGRIDTICK, Tick);
            table.Add(TCPGameServerCmds.CMD_SPR_EXTBAGNUMBYYUANBAO, OpenForDiamonds);
            table.Add(TCPGameServerCmds.CMD_SPR_EXTGRIDBYYUANBAO, OpenForDiamonds);
            table.Add(TCPGameServerCmds.CMD_SPR_BAG_GRID_UNLOCK, Unlock);
            table.Left.Add(SignOut);
        }

        /// <summary>
        /// Begin game: the seconds banked, and the game's start.
        /// </summary>
        public static void Begin(Store store, Store.Role role, RoleData data)
        {
            data.OpenGridTime = role.Growb.OpenGridTime;
            data.OpenPortableGridTime = role.Growb.OpenPortableGridTime;
            s_Began[Tuple.Create(store, role.RoleID, false)] = Tuple.Create(DateTime.Now, role.Growb.OpenGridTime);
            s_Began[Tuple.Create(store, role.RoleID, true)] = Tuple.Create(DateTime.Now, role.Growb.OpenPortableGridTime);
        }

        /// <summary>
        /// The warehouse's open grids: the client's default and those opened for diamonds.
        /// </summary>
        public static int PortableGrids(Store.Role role)
        {
            return Global.DefaultPortableGridNum + role.Growb.PortableGridsOpened;
        }

        private static long Played(Tuple<DateTime, long> began)
        {
            return began.Item2 + (long)(DateTime.Now - began.Item1).TotalSeconds;
        }

        private static void Bank(Store.Role role, bool portable, long seconds)
        {
            if (portable)
            {
                role.Growb.OpenPortableGridTime = seconds;
            }
            else
            {
                role.Growb.OpenGridTime = seconds;
            }
        }

        private static void Tick(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            bool portable = request.CmdId == (int)TCPGameServerCmds.CMD_SPR_QUERYOPENPORTABLEGRIDTICK;
            Tuple<DateTime, long> began;
            if (role == null || !s_Began.TryGetValue(Tuple.Create(connection.Server.Store, role.RoleID, portable), out began))
            {
                return;
            }
            connection.Server.Store.Change(role, r => Bank(r, portable, Played(began)));
            connection.Send((TCPGameServerCmds)request.CmdId, string.Format("{0}:{1}", role.RoleID, (long)(DateTime.Now - began.Item1).TotalSeconds));
        }

        /// <summary>
        /// The time played since the last ask is banked as the role leaves the game.
        /// </summary>
        private static void SignOut(Connection connection)
        {
            Store.Role role = connection.Server.Store.Find(connection.RoleID);
            foreach (bool portable in new[] { false, true })
            {
                Tuple<DateTime, long> began;
                if (role != null && s_Began.TryGetValue(Tuple.Create(connection.Server.Store, role.RoleID, portable), out began))
                {
                    connection.Server.Store.Change(role, r => Bank(r, portable, Played(began)));
                }
            }
        }

        /// <summary>
        /// The diamonds the grid (counted from 1) costs: its span's of OpenBagGridCost, shared out, else the client's one.
        /// </summary>
        private static int GridPrice(int grid)
        {
            foreach (string span in (ConfigRows.SystemParam("OpenBagGridCost") ?? string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int[] fields = span.Split(',').Select(int.Parse).ToArray();
                if (fields.Length >= 3 && grid >= fields[0] && grid <= fields[1])
                {
                    return fields[2] / (fields[1] - fields[0] + 1);
                }
            }
            return Global.OneBagGridYuanBao;
        }

        /// <summary>
        /// roleID:count:2:cost. The next grids of the bag (the warehouse) opened for their diamonds less the time banked.
        /// </summary>
        private static void OpenForDiamonds(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            bool portable = request.CmdId == (int)TCPGameServerCmds.CMD_SPR_EXTGRIDBYYUANBAO;
            Tuple<Store, int, bool> key = role != null ? Tuple.Create(connection.Server.Store, role.RoleID, portable) : null;
            Tuple<DateTime, long> began;
            if (role == null || !s_Began.TryGetValue(key, out began))
            {
                return;
            }
            int count = request.IntField(1);
            int result = 0;
            int grids = 0;
            long seconds = 0;
            connection.Server.Store.Change(role, r =>
            {
                int open = portable ? PortableGrids(r) : r.BagNum;
                seconds = Played(began);
                long price = Enumerable.Range(open + 1, Math.Max(0, count)).Sum(GridPrice);
                long covered = Math.Min(price, seconds / SecondsPerDiamond);
                if (count <= 0 || open + count > (portable ? Global.MaxPortableGridNum : MaxBagGrids))
                {
                    result = BadCount;
                }
                else if (!Award.Take(r, (int)MoneyTypes.YuanBao, price - covered))
                {
                    result = TooFewDiamonds;
                }
                else
                {
                    if (portable)
                    {
                        r.Growb.PortableGridsOpened += count;
                    }
                    else
                    {
                        r.BagNum += count;
                    }
                    seconds -= covered * SecondsPerDiamond;
                    Bank(r, portable, seconds);
                    s_Began[key] = Tuple.Create(DateTime.Now, seconds);
                }
                grids = portable ? PortableGrids(r) : r.BagNum;
            });
            connection.Send((TCPGameServerCmds)request.CmdId, string.Join(":", result, role.RoleID, grids, seconds));
        }

        private static void Unlock(Connection connection, Request request)
        {
            MsgBagUnlockGridReq unlock = DataHelperEx.BytesToObject<MsgBagUnlockGridReq>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = unlock != null ? GrowthEquip.Playing(connection, request) : null;
            if (role == null || unlock.m_type < ElementGuard.Guards || unlock.m_type > ElementGuard.LastStones)
            {
                return;
            }
            BagGridData answer = new BagGridData { m_type = unlock.m_type };
            connection.Server.Store.Change(role, r =>
            {
                int open = ElementGuard.OpenGrids(r, unlock.m_type);
                List<XElement> slots = ElementGuard.Slots(unlock.m_type);
                Dictionary<int, long> cost = new Dictionary<int, long>();
                bool can = unlock.m_count > 0 && open + unlock.m_count <= slots.Count;
                for (int i = open; can && i < open + unlock.m_count; i++)
                {
                    string[] expend = Growb.Text(slots[i], "OpenExpend").Split(',');
                    can = expend.Length == 2 && Growb.Int(slots[i], "OpenLevel") <= r.Level;
                    if (can)
                    {
                        int type = int.Parse(expend[0]);
                        cost[type] = (cost.ContainsKey(type) ? cost[type] : 0) + long.Parse(expend[1]);
                    }
                }
                foreach (KeyValuePair<int, long> pay in cost)
                {
                    can = can && Award.Money(r, pay.Key) >= pay.Value;
                }
                if (can)
                {
                    foreach (KeyValuePair<int, long> pay in cost)
                    {
                        Award.Take(r, pay.Key, pay.Value);
                    }
                    int unlocked;
                    r.Growb.UnlockedGrids.TryGetValue(unlock.m_type, out unlocked);
                    r.Growb.UnlockedGrids[unlock.m_type] = unlocked + unlock.m_count;
                }
                answer.m_size = ElementGuard.OpenGrids(r, unlock.m_type);
                answer.m_useCount = r.Goods.FindAll(g => g.Site == unlock.m_type).Count;
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_BAG_GRID_UNLOCK, answer);
        }
    }
}
