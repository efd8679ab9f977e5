// Stand-in for the game's servers: asks to buy, kept in the store beside the market's sales (Social.cs: SocialWorld.Asks).
// An ask put up (CMD_SPR_REQUESTBUY_ADDGOOD: RequestBuyGood, its goods, count, price each and hours, one of the
// QiuGou parameter's "hours|fee" options) takes the price of all it asks for and the option's fee in diamonds, up to
// MyAskToBuyUILogic.MAX_ASK_GOODS asks a role, and answers the ask as RequestBuyGood (its id, the asker, its start in
// seconds (CopyBegin.Now) and its time in seconds), then the role's asks as asked below; refused (no such goods, option or
// price, too many asks, too few diamonds), it is not answered. An ask for gold (goods UIConst.GOLD_GOOD_ID 50200, the
// role's YinLiang) carries its whole price in the price each, as the client's dialog prices it, and is sold whole.
// The role's asks (CMD_SPR_REQUESTBUY_MYGOODLIST) answer a
// RequestBuyGood list; the other roles' (CMD_SPR_REQUESTBUY_GOODLIST) CMD_SPR_REQUESTBUY_GOODLIST_S2C, those of the
// goods ids or categories asked for ('|' or ',' separated; -1 or none for any), ten from the start asked, with how many
// there are. An ask removed
// (CMD_SPR_REQUESTBUY_REMOVE nDBID) gives back the price of what it still asks for and answers its id. Goods sold to an
// ask (CMD_SPR_REQUESTBUY_SALEGOOD: nDBID, nCount) leave the seller's bag (unbound ones) for the asker's (gold: the
// seller's YinLiang, the whole amount still asked, moves to the asker's), the seller
// gets their price less the JiaoYiShui parameter's rate (at least 1) in diamonds, the ask keeps the count bought and
// goes once all is bought; answered result:nDBID (0 sold, -1 no such ask or one's own, -2 too few goods or more than
// asked or, for gold, less than the whole amount, -3 the asker's bag full). An ask past its time goes, its price given
// back, as the asks are next read.
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    /// <summary>
    /// An ask to buy: who asks, for which goods, how many and how many bought, at what price each, from when and for how
    /// long (seconds).
    /// </summary>
    public sealed class Ask
    {
        public int ID { get; set; }

        public int RoleID { get; set; }

        public string RoleName { get; set; }

        public int GoodsID { get; set; }

        public int Count { get; set; }

        public int Bought { get; set; }

        public int Price { get; set; }

        public long Start { get; set; }

        public int Seconds { get; set; }
    }

    public sealed class AskToBuy : ICommandArea
    {
        private const int PageSize = 10;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD, Add);
            table.Add(TCPGameServerCmds.CMD_SPR_REQUESTBUY_MYGOODLIST, Own);
            table.Add(TCPGameServerCmds.CMD_SPR_REQUESTBUY_GOODLIST, Others);
            table.Add(TCPGameServerCmds.CMD_SPR_REQUESTBUY_REMOVE, Remove);
            table.Add(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD, Sell);
        }

        /// <summary>
        /// Seconds as the client's clock counts them (CopyBegin.Now).
        /// </summary>
        private static long Now()
        {
            return CopyBegin.Now() / 1000;
        }

        private static RequestBuyGood ToData(Ask ask)
        {
            return new RequestBuyGood { nDBID = ask.ID, nGoodID = ask.GoodsID, nNumBuy = ask.Count, nCurNumBuy = ask.Bought, nPricePerUnit = ask.Price, nStartTime = ask.Start, nTime = ask.Seconds, strRoleName = ask.RoleName };
        }

        /// <summary>
        /// The asks past their time go, what they still ask for given back to their askers; under the store's lock.
        /// </summary>
        private static void Expire(Store store, SocialWorld world)
        {
            foreach (Ask ask in world.Asks.Where(a => a.Start + a.Seconds <= Now()).ToList())
            {
                GiveBack(store, ask);
                world.Asks.Remove(ask);
            }
        }

        private static void GiveBack(Store store, Ask ask)
        {
            Store.Role asker = store.Find(ask.RoleID);
            if (asker != null)
            {
                asker.UserMoney += PriceOf(ask, ask.Count - ask.Bought);
            }
        }

        /// <summary>
        /// The price of a count of what the ask asks for: an ask for gold (goods UIConst.GOLD_GOOD_ID) is priced whole, as
        /// the client's dialog prices it, other goods by the piece.
        /// </summary>
        private static int PriceOf(Ask ask, int count)
        {
            return ask.GoodsID == UIConst.GOLD_GOOD_ID ? ask.Price : ask.Price * count;
        }

        private static void Add(Connection connection, Request request)
        {
            CMD_SPR_REQUESTBUY_ADDGOOD_C2S asked = DataHelperEx.BytesToObject<CMD_SPR_REQUESTBUY_ADDGOOD_C2S>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            RequestBuyGood good = asked != null ? asked.requestBuyGood : null;
            int minCost;
            int.TryParse(ConfigRows.SystemParam("MinCost"), out minCost);
            string option = (ConfigRows.SystemParam("QiuGou") ?? string.Empty).Split(',').FirstOrDefault(o => good != null && o.Split('|')[0] == good.nTime.ToString());
            if (role == null || good == null || option == null || Growb.GoodsRow(good.nGoodID) == null || good.nNumBuy <= 0 || good.nPricePerUnit <= 0 || good.nPricePerUnit < minCost)
            {
                connection.Server.Log("{0} -> {1}: no such goods, option or price, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            int fee;
            int.TryParse(option.Split('|')[1], out fee);
            Store store = connection.Server.Store;
            Ask ask = store.ChangeSocial(world =>
            {
                Expire(store, world);
                if (world.Asks.Count(a => a.RoleID == role.RoleID) >= MyAskToBuyUILogic.MAX_ASK_GOODS || !Award.Take(role, (int)MoneyTypes.YuanBao, (good.nGoodID == UIConst.GOLD_GOOD_ID ? good.nPricePerUnit : (long)good.nPricePerUnit * good.nNumBuy) + fee))
                {
                    return null;
                }
                Ask made = new Ask { ID = world.NextAskID++, RoleID = role.RoleID, RoleName = role.Name, GoodsID = good.nGoodID, Count = good.nNumBuy, Price = good.nPricePerUnit, Start = Now(), Seconds = good.nTime * 3600 };
                world.Asks.Add(made);
                return made;
            });
            if (ask == null)
            {
                connection.Server.Log("{0} -> {1}: too many asks or too few diamonds, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD, ToData(ask));
            Own(connection, role);
        }

        private static void Own(Connection connection, Request request)
        {
            CMD_SPR_REQUESTBUY_MYGOODLIST_C2S asked = DataHelperEx.BytesToObject<CMD_SPR_REQUESTBUY_MYGOODLIST_C2S>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = asked != null ? Leader.Of(connection, asked.nRoleID, request) : null;
            if (role != null)
            {
                Own(connection, role);
            }
        }

        private static void Own(Connection connection, Store.Role role)
        {
            Store store = connection.Server.Store;
            List<RequestBuyGood> list = store.ChangeSocial(world =>
            {
                Expire(store, world);
                return world.Asks.Where(a => a.RoleID == role.RoleID).Select(ToData).ToList();
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_REQUESTBUY_MYGOODLIST, list);
        }

        private static List<string> Items(string text)
        {
            return (text ?? string.Empty).Split(new[] { '|', ',' }, StringSplitOptions.RemoveEmptyEntries).Where(t => t != "-1").ToList();
        }

        private static void Others(Connection connection, Request request)
        {
            CMD_SPR_REQUESTBUY_GOODLIST_C2S asked = DataHelperEx.BytesToObject<CMD_SPR_REQUESTBUY_GOODLIST_C2S>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null || asked == null)
            {
                return;
            }
            List<string> goodsIDs = Items(asked.strGoodsIDs);
            List<string> types = Items(asked.strGoodTypes);
            Store store = connection.Server.Store;
            CMD_SPR_REQUESTBUY_GOODLIST_S2C data = store.ChangeSocial(world =>
            {
                Expire(store, world);
                List<Ask> found = world.Asks.Where(a => a.RoleID != role.RoleID
                    && (goodsIDs.Count == 0 || goodsIDs.Contains(a.GoodsID.ToString()))
                    && (types.Count == 0 || (Growb.GoodsRow(a.GoodsID) != null && types.Contains(Growb.GoodsRow(a.GoodsID).Categoriy.ToString())))).ToList();
                return new CMD_SPR_REQUESTBUY_GOODLIST_S2C { TotalCount = found.Count, nStartIndex = asked.nStartIndex, goodsDataList = found.Skip(Math.Max(0, asked.nStartIndex)).Take(PageSize).Select(ToData).ToList() };
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_REQUESTBUY_GOODLIST, data);
        }

        private static void Remove(Connection connection, Request request)
        {
            CMD_SPR_REQUESTBUY_REMOVE_C2S asked = DataHelperEx.BytesToObject<CMD_SPR_REQUESTBUY_REMOVE_C2S>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null || asked == null)
            {
                return;
            }
            Store store = connection.Server.Store;
            bool removed = store.ChangeSocial(world =>
            {
                Ask ask = world.Asks.FirstOrDefault(a => a.ID == asked.nDBID && a.RoleID == role.RoleID);
                if (ask == null)
                {
                    return false;
                }
                GiveBack(store, ask);
                world.Asks.Remove(ask);
                return true;
            });
            if (removed)
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_REQUESTBUY_REMOVE, asked.nDBID.ToString());
            }
        }

        private static void Sell(Connection connection, Request request)
        {
            CMD_SPR_REQUESTBUY_SALEGOOD_C2S asked = DataHelperEx.BytesToObject<CMD_SPR_REQUESTBUY_SALEGOOD_C2S>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null || asked == null)
            {
                return;
            }
            string[] tax = (ConfigRows.SystemParam("JiaoYiShui") ?? string.Empty).Split(',');
            double rate;
            double.TryParse(tax.Length > 1 ? tax[1] : "0", System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out rate);
            Store store = connection.Server.Store;
            List<SCModGoods> taken = null;
            Store.Goods given = null;
            int askerID = 0;
            int result = store.ChangeSocial(world =>
            {
                Expire(store, world);
                Ask ask = world.Asks.FirstOrDefault(a => a.ID == asked.nDBID && a.RoleID != role.RoleID);
                Store.Role asker = ask != null ? store.Find(ask.RoleID) : null;
                if (asker == null)
                {
                    return -1;
                }
                int count = asked.nCount;
                bool gold = ask.GoodsID == UIConst.GOLD_GOOD_ID;
                long held = gold ? role.YinLiang : role.Goods.Where(g => g.GoodsID == ask.GoodsID && g.Site == Leader.BagSite && g.Using == 0 && g.Binding == 0).Sum(g => g.GCount);
                if (count <= 0 || count > ask.Count - ask.Bought || (gold && count != ask.Count - ask.Bought) || held < count)
                {
                    return -2;
                }
                if (!gold && !Award.HasRoom(asker, 1))
                {
                    return -3;
                }
                if (gold)
                {
                    role.YinLiang -= count;
                    asker.YinLiang += count;
                }
                else
                {
                    taken = TakeUnbound(role, ask.GoodsID, count);
                    given = Leader.AddToBag(store, asker, ask.GoodsID, count, 0);
                }
                int price = PriceOf(ask, count);
                role.UserMoney += price - Math.Max(1, (int)(price * rate));
                ask.Bought += count;
                if (ask.Bought >= ask.Count)
                {
                    world.Asks.Remove(ask);
                }
                askerID = asker.RoleID;
                return 0;
            });
            Growth.Send(connection, taken);
            Connection askerConnection = askerID > 0 ? Leader.ConnectionOf(connection.Server, askerID) : null;
            if (askerConnection != null && given != null)
            {
                Award.Send(askerConnection, new[] { given });
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD, result + ":" + asked.nDBID);
        }

        /// <summary>
        /// Takes the count of the unbound goods of the id from the role's bag; the goods changes its client takes.
        /// </summary>
        private static List<SCModGoods> TakeUnbound(Store.Role role, int goodsID, int count)
        {
            List<SCModGoods> changes = new List<SCModGoods>();
            foreach (Store.Goods goods in role.Goods.Where(g => g.GoodsID == goodsID && g.Site == Leader.BagSite && g.Using == 0 && g.Binding == 0).ToList())
            {
                if (count <= 0)
                {
                    break;
                }
                int used = Math.Min(count, goods.GCount);
                goods.GCount -= used;
                count -= used;
                if (goods.GCount <= 0)
                {
                    role.Goods.Remove(goods);
                }
                changes.Add(Goods.Change(role.RoleID, (int)ModGoodsTypes.ModValue, goods, goods.GCount));
            }
            return changes;
        }
    }
}
