// Stand-in for the game's servers: the role's VIP record. The VIP level is the highest row of Config/MuVip.xml whose
// NeedExp the role's VIP experience reaches (RoleData.VIPLevel as the game begins); the experience comes with
// recharges, which the pay stand-in never makes, so a run's seed file gives it (VipExp). The info answers
// roleID:exp:awardFlag:boughtFlag (CMD_SPR_GET_VIP_INFO, bit n for level n); claiming a level's gift
// (CMD_SPR_GETVIPLEVELAWARD) gives its row's LiBaoAward goods and buying its pack (CMD_SPR_BUYVIPLEVELAWARD) takes
// its XianJia in diamonds (UserMoney) and gives its FuFeiAward goods; both answer result:roleID:level:flag with the
// flag after it: 0 done, -1 a level the role has not reached or no such row, -2 done already, -3 too little money,
// -4 no room in the bag.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

namespace ServerStandIn
{
    public sealed class Vip : ICommandArea
    {
        private const string Table = "Config/MuVip.xml";

        private const int Done = 0;
        private const int NotReached = -1;
        private const int DoneAlready = -2;
        private const int TooLittleMoney = -3;
        private const int BagFull = -4;

        private const int Diamonds = (int)MoneyTypes.ZuanShi;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_GET_VIP_INFO, Info);
            table.Add(TCPGameServerCmds.CMD_SPR_GETVIPLEVELAWARD, ClaimGift);
            table.Add(TCPGameServerCmds.CMD_SPR_BUYVIPLEVELAWARD, BuyPack);
        }

        /// <summary>
        /// The VIP level of the experience: the highest MuVip row whose NeedExp it reaches; 0 for none.
        /// </summary>
        public static int Level(int exp)
        {
            return ConfigRows.Rows(Table, "Item").Where(r => ConfigRows.Int(r, "NeedExp") <= exp).Select(r => ConfigRows.Int(r, "VIPLevel")).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// roleID. Answers roleID:exp:awardFlag:boughtFlag.
        /// </summary>
        private static void Info(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                EventRecord vip = role.Events;
                connection.Send(TCPGameServerCmds.CMD_SPR_GET_VIP_INFO, connection.Server.Store.Read(role, r => string.Join(":", r.RoleID, vip.VipExp, vip.VipAwardFlag, vip.VipBoughtFlag)));
            }
        }

        private static void ClaimGift(Connection connection, Request request)
        {
            Claim(connection, request, "LiBaoAward", 0, r => r.VipAwardFlag, (r, flag) => r.VipAwardFlag = flag);
        }

        private static void BuyPack(Connection connection, Request request)
        {
            Claim(connection, request, "FuFeiAward", Diamonds, r => r.VipBoughtFlag, (r, flag) => r.VipBoughtFlag = flag);
        }

        /// <summary>
        /// roleID:level. The level's goods of the award column, once, for a level the role has reached, at the row's
        /// XianJia when a currency is given; answers result:roleID:level:flag.
        /// </summary>
        private static void Claim(Connection connection, Request request, string award, int moneyType, System.Func<EventRecord, int> flagOf, System.Action<EventRecord, int> setFlag)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int level = request.IntField(1);
            XElement row = ConfigRows.Row(Table, "Item", level, "VIPLevel");
            List<Seed.SeedGoods> goods = ConfigRows.Goods(ConfigRows.Str(row, award));
            GameServers server = connection.Server;
            int result = Done;
            int flag = 0;
            List<Store.Goods> added = new List<Store.Goods>();
            server.Store.Change(role, r =>
            {
                flag = flagOf(r.Events);
                if (row == null || level <= 0 || level > Level(r.Events.VipExp))
                {
                    result = NotReached;
                }
                else if ((flag & (1 << level)) != 0)
                {
                    result = DoneAlready;
                }
                else if (!Award.HasRoom(r, goods.Count))
                {
                    result = BagFull;
                }
                else if (moneyType > 0 && !Award.Take(r, moneyType, ConfigRows.Int(row, "XianJia")))
                {
                    result = TooLittleMoney;
                }
                else
                {
                    added = Award.Give(server.Store, r, goods);
                    flag |= 1 << level;
                    setFlag(r.Events, flag);
                }
            });
            Award.Send(connection, added);
            connection.Send(request.CmdId == (int)TCPGameServerCmds.CMD_SPR_GETVIPLEVELAWARD ? TCPGameServerCmds.CMD_SPR_GETVIPLEVELAWARD : TCPGameServerCmds.CMD_SPR_BUYVIPLEVELAWARD, string.Join(":", result, role.RoleID, level, flag));
        }
    }
}
