// Stand-in for the game's servers: the constellation's star marks (the goods of Config/XingHenJiChu.xml's rows with a
// constellation, CaoWei; the summon's call money, GalaxyCallMoney, given at begin game). A summon (CMD_GALAXY_STONE_CALL
// GalaxyStoneCallProto type 1 one, 2 ten) costs the call money the system parameter XingHenZhaoHuanCost names for it
// and gives as many marks, drawn among the rows, into the marks' bag (site 1005): each told as new goods
// (CMD_SPR_ADD_GOODS), the call money left told (CMD_GALAXY_CALL_MONEY_CHANGE roleID:money:0), then
// GalaxyStoneCallResultProto{errorCode 0, callType, the marks' ids}, or errorCode -3 (Lack_Res) with none. The marks'
// bag and the chart (1004) are stores of CMD_SPR_BAG_MOVE_GOODS (ElementGuard.cs): on the chart a mark stands at its
// constellation's grid (CaoWei), open when Config/StarLightUp.xml lights that constellation at no star (the stand-in keeps
// no stars lit), and free; back in the marks' bag at its first free grid. Begin game gives the marks among the goods at
// their sites.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Constellation : ICommandArea
    {
        public const int Chart = 1004;
        public const int MarksBag = 1005;

        private const int Done = (int)Galaxy_Error.Success;
        private const int LackRes = (int)Galaxy_Error.Lack_Res;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_GALAXY_STONE_CALL, Summon);
        }

        /// <summary>
        /// The grid a star mark moves to in the store: the chart's grid of its constellation, when open; the marks' bag's
        /// first free. -1 for none.
        /// </summary>
        public static int Grid(Store.Role role, Store.Goods mark, int store)
        {
            if (store == MarksBag)
            {
                return Enumerable.Range(0, int.MaxValue).First(i => !role.Goods.Any(g => g.Site == MarksBag && g.BagIndex == i));
            }
            XElement row = Growb.Rows("Config/XingHenJiChu.xml").FirstOrDefault(x => Growb.Int(x, "GoodsID") == mark.GoodsID);
            int caoWei = row != null ? Growb.Int(row, "CaoWei") : 0;
            bool lit = Growb.Rows("Config/StarLightUp.xml").Any(x => Growb.Int(x, "ID") == caoWei && Growb.Int(x, "NeedStar") == 0);
            return caoWei > 0 && lit ? caoWei : -1;
        }

        private static void Summon(Connection connection, Request request)
        {
            GalaxyStoneCallProto call = DataHelperEx.BytesToObject<GalaxyStoneCallProto>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = call != null && connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null)
            {
                return;
            }
            int[] costs = Growb.Param("XingHenZhaoHuanCost").Split(',').Select(c => { int v; int.TryParse(c, out v); return v; }).ToArray();
            int cost = costs.Length >= call.type && call.type >= 1 ? costs[call.type - 1] : int.MaxValue;
            List<XElement> marks = Growb.Rows("Config/XingHenJiChu.xml").Where(r => Growb.Int(r, "CaoWei") > 0).ToList();
            GalaxyStoneCallResultProto answer = new GalaxyStoneCallResultProto { callType = call.type, dbids = new List<long>() };
            List<Store.Goods> given = new List<Store.Goods>();
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                if (marks.Count == 0 || r.Growb.GalaxyCallMoney < cost)
                {
                    answer.errorCode = LackRes;
                    return;
                }
                r.Growb.GalaxyCallMoney -= cost;
                for (int i = 0; i < (call.type == (int)XingHenZhaoHuanUILogic.DrawType.Ten ? 10 : 1); i++)
                {
                    XElement mark = marks[RandomNumberGenerator.GetInt32(marks.Count)];
                    Store.Goods goods = new Store.Goods { Id = server.Store.NewGoodsID(), GoodsID = Growb.Int(mark, "GoodsID"), GCount = 1, Site = MarksBag, BagIndex = Grid(r, null, MarksBag) };
                    r.Goods.Add(goods);
                    given.Add(goods);
                    answer.dbids.Add(goods.Id);
                }
                answer.errorCode = Done;
            });
            foreach (Store.Goods goods in given)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_ADD_GOODS, Growb.ToGoodsData(role, goods));
            }
            if (answer.errorCode == Done)
            {
                connection.Send(TCPGameServerCmds.CMD_GALAXY_CALL_MONEY_CHANGE, string.Join(":", role.RoleID, role.Growb.GalaxyCallMoney, 0));
            }
            connection.SendProto(TCPGameServerCmds.CMD_GALAXY_STONE_CALL, answer);
        }
    }
}
