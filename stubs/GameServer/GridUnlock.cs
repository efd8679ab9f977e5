// Stand-in for the game's servers: the time played toward the bag's and the warehouse's next grids, and the element
// guard stores' grids unlocked. Begin game gives the seconds the role banked in its earlier games (RoleData.OpenGridTime
// and OpenPortableGridTime); the bag's and the portable warehouse's asks (CMD_SPR_QUERYOPENGRIDTICK,
// CMD_SPR_QUERYOPENPORTABLEGRIDTICK `roleID`) are answered `roleID:seconds`, the seconds since this begin game, and
// bank them. An unlock (CMD_SPR_BAG_GRID_UNLOCK MsgBagUnlockGridReq: the store, the count) of the guards' store (1008)
// or a guard's stones (1009-1013) opens the next locked slots of its rows (ElementGuard.Slots) that the role's level
// reaches, paying each row's OpenExpend (`currency,amount`); it answers the store's BagGridData, its grids unchanged
// when a slot is beyond the rows or the level, or the role holds too little of the currency.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class GridUnlock : ICommandArea
    {
        /// <summary>
        /// When each role began its game in this run, and the seconds it had banked then, by the store and role id.
        /// </summary>
        private static readonly ConcurrentDictionary<Tuple<Store, int>, Tuple<DateTime, long>> s_Began = new ConcurrentDictionary<Tuple<Store, int>, Tuple<DateTime, long>>();

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_QUERYOPENGRIDTICK, Tick);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERYOPENPORTABLEGRIDTICK, Tick);
            table.Add(TCPGameServerCmds.CMD_SPR_BAG_GRID_UNLOCK, Unlock);
        }

        /// <summary>
        /// Begin game: the seconds banked, and the game's start.
        /// </summary>
        public static void Begin(Store store, Store.Role role, RoleData data)
        {
            data.OpenGridTime = role.Growb.OpenGridTime;
            data.OpenPortableGridTime = role.Growb.OpenGridTime;
            s_Began[Tuple.Create(store, role.RoleID)] = Tuple.Create(DateTime.Now, role.Growb.OpenGridTime);
        }

        private static void Tick(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            Tuple<DateTime, long> began;
            if (role == null || !s_Began.TryGetValue(Tuple.Create(connection.Server.Store, role.RoleID), out began))
            {
                return;
            }
            long seconds = (long)(DateTime.Now - began.Item1).TotalSeconds;
            connection.Server.Store.Change(role, r => r.Growb.OpenGridTime = began.Item2 + seconds);
            connection.Send((TCPGameServerCmds)request.CmdId, string.Format("{0}:{1}", role.RoleID, seconds));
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
