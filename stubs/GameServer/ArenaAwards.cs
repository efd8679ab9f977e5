// Stand-in for the game's servers: the arena's rank awards (Config/JingJi.xml: a tier of ranks MinRank-MaxRank a row,
// its GoodsID goods). The award rank is the role's arena rank (Arena.cs, in its detail's AwardRank, with the award day
// of its last claim as lastRewardTime). An award day turns at 22:00, as the award window counts it (the days since
// 2011-11-11, the day before until 22:00). A claim (CMD_SPR_JINGJI_RANKING_REWARD roleID) gives the tier's goods once an
// award day and answers 0, or -1 a rank in no tier, -2 claimed this award day, -3 no room in the bag.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

namespace ServerStandIn
{
    public sealed class ArenaAwards : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_JINGJI_RANKING_REWARD, Claim);
        }

        public static int ClaimDay(DateTime now)
        {
            return Global.GetOffsetDay(now) - (now.Hour < 22 ? 1 : 0);
        }

        private static void Claim(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int day = ClaimDay(DateTime.Now);
            int result = 0;
            List<Store.Goods> added = new List<Store.Goods>();
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                int rank = r.Copies.ArenaRank;
                XElement tier = ConfigRows.Rows("Config/JingJi.xml", "JingJi").FirstOrDefault(t => rank > 0 && rank >= ConfigRows.Int(t, "MinRank") && rank <= ConfigRows.Int(t, "MaxRank"));
                List<Seed.SeedGoods> goods = ConfigRows.Goods(ConfigRows.Str(tier, "GoodsID"));
                if (tier == null)
                {
                    result = -1;
                }
                else if (r.Copies.ArenaAwardDay >= day)
                {
                    result = -2;
                }
                else if (!Award.HasRoom(r, goods.Count))
                {
                    result = -3;
                }
                else
                {
                    r.Copies.ArenaAwardDay = day;
                    added = Award.Give(server.Store, r, goods);
                }
            });
            Award.Send(connection, added);
            connection.Send(TCPGameServerCmds.CMD_SPR_JINGJI_RANKING_REWARD, result.ToString());
        }
    }
}
