// Stand-in for the game's servers: the trial (WanMo) tower. Its floors are the copies ActivityAll's team 600 enters
// (HuoDongMap, a FuBen.Xml row each; floor n is the copy whose id ends in n-1, as the client numbers them) and a floor
// is passed as a copy is (Copies.cs); the role's highest floor passed and its sweeps of the day are kept. Its info
// (CMD_SPR_QUERYWANMOTAINFO roleID) answers result:currentFloor:floors:sweeps:0:0:record (the floor to challenge, one
// above the highest passed). A sweep (CMD_SPR_PATA_SWEEP roleID) takes SaoDangCostJinBi (Money1), gives each passed
// floor's RewardGoods again (one each) and answers result:sweeps:firstCopy:lastCopy with the tower's codes
// (TowerErrorCodes): 0 done, -2 no floor passed, -3 too little money, -4 MaxSaoDangNum sweeps made today, -5 no room in
// the bag.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

namespace ServerStandIn
{
    public sealed class Towers : ICommandArea
    {
        private const int WanMoTeam = (int)ActivityTeamType.WanMoTa;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_QUERYWANMOTAINFO, WanMoInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_PATA_SWEEP, WanMoSweep);
        }

        /// <summary>
        /// The tower's floors' copies, the first floor first.
        /// </summary>
        private static List<int> Floors()
        {
            return ConfigRows.Rows("Config/ActivityAll.xml", "ActivityAll").Where(r => ConfigRows.Int(r, "ActivityTeam") == WanMoTeam)
                .Select(r => ConfigRows.Int(r, "HuoDongMap")).OrderBy(id => id).ToList();
        }

        private static int Floor(int fuBenID)
        {
            return fuBenID % 10000 + 1;
        }

        /// <summary>
        /// A copy passed: a floor of the tower raises the role's highest floor passed; under the store's lock.
        /// </summary>
        public static void Passed(Store.Role role, int fuBenID)
        {
            if (Floors().Contains(fuBenID))
            {
                role.Copies.WanMoFloor = Math.Max(role.Copies.WanMoFloor, Floor(fuBenID));
            }
        }

        private static int Sweeps(Store.Role role)
        {
            return role.Copies.WanMoSweepDay == Copies.Today() ? role.Copies.WanMoSweeps : 0;
        }

        private static void WanMoInfo(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int floors = Floors().Count;
            connection.Send(TCPGameServerCmds.CMD_SPR_QUERYWANMOTAINFO, connection.Server.Store.Read(role, r =>
                string.Join(":", 0, r.Copies.WanMoFloor + 1, floors, Sweeps(r), 0, 0, r.Copies.WanMoFloor)));
        }

        private static void WanMoSweep(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            List<int> floors = Floors();
            int result = 0, sweeps = 0;
            List<int> swept = new List<int>();
            List<Store.Goods> added = new List<Store.Goods>();
            server.Store.Change(role, r =>
            {
                swept = floors.Where(id => Floor(id) <= r.Copies.WanMoFloor).ToList();
                List<Seed.SeedGoods> goods = swept.SelectMany(id => Copies.Awards(Copies.Row(id))).ToList();
                sweeps = Sweeps(r);
                if (swept.Count == 0)
                {
                    result = -2;
                }
                else if (sweeps >= int.Parse(ConfigRows.SystemParam("MaxSaoDangNum")))
                {
                    result = -4;
                }
                else if (!Award.HasRoom(r, goods.Count))
                {
                    result = -5;
                }
                else if (!Award.Take(r, (int)MoneyTypes.TongQian, int.Parse(ConfigRows.SystemParam("SaoDangCostJinBi"))))
                {
                    result = -3;
                }
                else
                {
                    added = Award.Give(server.Store, r, goods);
                    r.Copies.WanMoSweepDay = Copies.Today();
                    r.Copies.WanMoSweeps = ++sweeps;
                }
            });
            Award.Send(connection, added);
            connection.Send(TCPGameServerCmds.CMD_SPR_PATA_SWEEP, string.Join(":", result, sweeps, swept.Count > 0 ? swept.First() : 0, swept.Count > 0 ? swept.Last() : 0));
        }
    }
}
