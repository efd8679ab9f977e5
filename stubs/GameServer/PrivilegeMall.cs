// Stand-in for the game's servers: the privilege mall (the client's Config/Common/SirMall.xml). Its bought counts
// (CMD_SPR_SIR_GET_GOODS_INFO roleID) answer SirGiftShopLimitRes: each row and how many of it the role has bought (kept
// as the mall's, EventRecord.ShopBuys, by "796:row ID"). A buy (CMD_SPR_SIR_BUY_GOODS, SirGiftBuyReq: the row and the
// count) answers SirGiftBuyRes with the row and its count bought: 1 done (its jiangli goods to the bag, its
// useMoneyNum a piece taken in its useMoneyType), -2 no such row or a count below 1, -8 the role holds no privilege of the
// row's lvList (a privilege is a title of the system parameter PrivilegeLevelGoodsIDs, its level its place there, held
// with an end time to come, as the client's PrivilegeMallManager reads the titles), -6 more than its goumaicishu, -4 too
// little money, -3 a full bag. A privilege title is no buy of the stand-in's: the seed gives it (Growth.TimedTitles).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class PrivilegeMall : ICommandArea
    {
        private const int Bought = 1;
        private const int BadRequest = -2;
        private const int BagFull = -3;
        private const int TooLittleMoney = -4;
        private const int NoMoreBuys = -6;
        private const int NoPrivilege = -8;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_SIR_GET_GOODS_INFO, Counts);
            table.Add(TCPGameServerCmds.CMD_SPR_SIR_BUY_GOODS, Buy);
        }

        private static string Key(int id)
        {
            return "796:" + id;
        }

        private static int BoughtOf(Store.Role role, int id)
        {
            int count;
            role.Events.ShopBuys.TryGetValue(Key(id), out count);
            return count;
        }

        /// <summary>
        /// The privilege levels of the titles the role holds with an end to come.
        /// </summary>
        private static List<int> Privileges(Store.Role role)
        {
            List<int> titles = ConfigRows.SystemParam("PrivilegeLevelGoodsIDs").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            DateTime end;
            return role.Growth.Titles.Where(t => titles.Contains(t.GoodsID) && DateTime.TryParse(t.Endtime, out end) && end > DateTime.Now)
                .Select(t => titles.IndexOf(t.GoodsID) + 1).ToList();
        }

        private static void Counts(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            List<KeyValuePair<int, int>> counts = connection.Server.Store.Read(role, r => ConfigRows.Rows("Config/Common/SirMall.xml", "SirMall")
                .Select(x => new KeyValuePair<int, int>(ConfigRows.Int(x, "ID"), BoughtOf(r, ConfigRows.Int(x, "ID")))).ToList());
            connection.SendProto(TCPGameServerCmds.CMD_SPR_SIR_GET_GOODS_INFO, new SirGiftShopLimitRes { ShopCount = counts });
        }

        private static void Buy(Connection connection, Request request)
        {
            SirGiftBuyReq asked = DataHelperEx.BytesToObject<SirGiftBuyReq>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = asked != null ? Leader.Of(connection, connection.RoleID, request) : null;
            if (role == null)
            {
                return;
            }
            XElement row = ConfigRows.Row("Config/Common/SirMall.xml", "SirMall", asked.ID);
            List<Seed.SeedGoods> goods = row == null ? new List<Seed.SeedGoods>() : ConfigRows.Goods(ConfigRows.Str(row, "jiangli"));
            goods.ForEach(g => g.GCount *= Math.Max(asked.Number, 0));
            int result = BadRequest;
            int bought = 0;
            List<Store.Goods> added = new List<Store.Goods>();
            Store store = connection.Server.Store;
            store.Change(role, r =>
            {
                bought = BoughtOf(r, asked.ID);
                if (row == null || asked.Number < 1)
                {
                    return;
                }
                List<int> levels = ConfigRows.Str(row, "lvList").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
                long price = (long)ConfigRows.Int(row, "useMoneyNum") * asked.Number;
                result = !Privileges(r).Any(levels.Contains) ? NoPrivilege
                    : bought + asked.Number > ConfigRows.Int(row, "goumaicishu") ? NoMoreBuys
                    : Award.Money(r, ConfigRows.Int(row, "useMoneyType")) < price ? TooLittleMoney
                    : !Award.HasRoom(r, goods.Count) ? BagFull : Bought;
                if (result == Bought)
                {
                    Award.Take(r, ConfigRows.Int(row, "useMoneyType"), price);
                    added = Award.Give(store, r, goods);
                    bought += asked.Number;
                    r.Events.ShopBuys[Key(asked.ID)] = bought;
                }
            });
            Award.Send(connection, added);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_SIR_BUY_GOODS, new SirGiftBuyRes { ID = asked.ID, HasBuyTimes = bought, Result = result });
        }
    }
}
