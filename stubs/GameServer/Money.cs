// Stand-in for the game's servers: the change of a playing role's money told to its client (CMD_SPR_MONEYCHANGE,
// roleID:moneyType:value with the type by MoneyTypes), for the four moneys RoleData carries, the reputation (its
// common value ShengWang), the guild merit (ZhanGong, RoleData.BangGong) and the element heart's powder
// (ElementPowderMoney; 127, the heart page's CostType.PetFenMo): whatever area's command changed them (a cost, a gain, a
// sale, a buy from another role), the value is told before the command's next answer goes out (a window redrawn on the
// answer compares the money after the change), and after the command.
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

namespace ServerStandIn
{
    public static class Money
    {
        /// <summary>
        /// The money types of MoneyTypes that RoleData carries: Money1, YinLiang, UserMoney, Gold; ShengWang, ZhanGong and the
        /// powder.
        /// </summary>
        private static readonly int[] s_Types = { (int)MoneyTypes.TongQian, (int)MoneyTypes.YinLiang, (int)MoneyTypes.ZuanShi, (int)MoneyTypes.BindYuanBao, (int)MoneyTypes.ShengWang, (int)MoneyTypes.ZhanGong, (int)MoneyTypes.SpriteMoney };

        /// <summary>
        /// The money last told, by role id, while this thread serves a command (Watch); null on other threads.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<int, long[]> s_Told;

        /// <summary>
        /// The money of each role a connection plays, by role id.
        /// </summary>
        public static Dictionary<int, long[]> Of(GameServers server)
        {
            Dictionary<int, long[]> money = new Dictionary<int, long[]>();
            foreach (Connection c in server.Connections)
            {
                Store.Role role = c.RoleID >= 0 ? server.Store.Find(c.RoleID) : null;
                if (null != role)
                {
                    money[role.RoleID] = server.Store.Read(role, r => new long[] { r.Money1, r.YinLiang, r.UserMoney, r.Gold, r.Growb.ShengWang, r.Social.BangGong, r.Growb.ElementPowder });
                }
            }
            return money;
        }

        /// <summary>
        /// The money now, from which the command this thread begins to serve changes it.
        /// </summary>
        public static void Watch(GameServers server)
        {
            s_Told = Of(server);
        }

        /// <summary>
        /// Tells each playing role's client the money that differs from what it had when last told, on a thread
        /// serving a command.
        /// </summary>
        public static void TellChanges(GameServers server)
        {
            Dictionary<int, long[]> before = s_Told;
            if (before == null)
            {
                return;
            }
            Dictionary<int, long[]> now = Of(server);
            s_Told = now;
            foreach (Connection c in server.Connections)
            {
                long[] had;
                long[] has;
                if (c.RoleID < 0 || !before.TryGetValue(c.RoleID, out had) || !now.TryGetValue(c.RoleID, out has))
                {
                    continue;
                }
                for (int i = 0; i < s_Types.Length; i++)
                {
                    if (had[i] != has[i])
                    {
                        c.Send(TCPGameServerCmds.CMD_SPR_MONEYCHANGE, string.Format("{0}:{1}:{2}", c.RoleID, s_Types[i], has[i]));
                    }
                }
            }
        }
    }
}
