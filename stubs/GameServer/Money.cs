// Stand-in for the game's servers: the change of a playing role's money told to its client (CMD_SPR_MONEYCHANGE,
// roleID:moneyType:value with the type by MoneyTypes), for the four moneys RoleData carries and the reputation (its
// common value ShengWang): whatever area's command changed them (a cost, a gain, a sale, a buy from another role), the
// value after the command is told.
using System.Collections.Generic;
using AldaRix.GameEngine.Network;

namespace ServerStandIn
{
    public static class Money
    {
        /// <summary>
        /// The money types of MoneyTypes that RoleData carries: Money1, YinLiang, UserMoney, Gold; and ShengWang.
        /// </summary>
        private static readonly int[] s_Types = { 1, 8, 40, 50, 113 };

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
                    money[role.RoleID] = server.Store.Read(role, r => new long[] { r.Money1, r.YinLiang, r.UserMoney, r.Gold, r.Growb.ShengWang });
                }
            }
            return money;
        }

        /// <summary>
        /// Tells each playing role's client the money that differs from what it had before.
        /// </summary>
        public static void TellChanges(GameServers server, Dictionary<int, long[]> before)
        {
            Dictionary<int, long[]> now = Of(server);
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
