// Stand-in for the game's servers: the market, its sales kept in the store (Social.cs). Goods put on sale
// (CMD_SPR_SELL roleID:dbID:-1:0:price:0:count: the count leaves the bag, told as a goods change, and is listed at
// the price in diamonds; site 0 takes a listing back to the bag), each told to the seller as the listing's GoodsData
// (site -1 on sale, a count of 0 or site 0 gone) under CMD_SPR_SELL; the seller's listings (CMD_SPR_SELLGOODSLIST2:
// a GoodsData list); the other roles' listings (CMD_SPR_MARKETGOODSLIST2: SaleGoodsSearchResultData, those of the
// tab's and type's categories, Config/JiaoYiType.xml, cheapest first, by page); a buy (CMD_SPR_MARKETBUYGOODS2: the
// buyer pays the listing's price for the count, in diamonds, the goods go to its bag and the diamonds to the seller,
// answered result:dbID, 0 done, -1 no such listing, -2 too few diamonds, -3 no room in the bag).
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Market : ICommandArea
    {
        // Where goods lie (tg_equip_site): on sale (nowhere), the bag.
        private const int OnSale = -1;

        private const int NoSuchSale = -1;
        private const int MoneyNotEnough = -2;
        private const int BagFull = -3;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_SELL, Sell);
            table.Add(TCPGameServerCmds.CMD_SPR_SELLGOODSLIST2, OwnSales);
            table.Add(TCPGameServerCmds.CMD_SPR_MARKETGOODSLIST2, Search);
            table.Add(TCPGameServerCmds.CMD_SPR_MARKETBUYGOODS2, Buy);
        }

        private static GoodsData ToGoodsData(Sale sale, int site, int count)
        {
            GoodsData data = Leader.ToGoodsData(new Store.Goods { Id = sale.GoodsDbID, GoodsID = sale.GoodsID, GCount = count, Site = site, Binding = sale.Binding });
            data.SaleYuanBao = sale.SaleYuanBao;
            return data;
        }

        /// <summary>
        /// roleID:dbID:site:saleMoney1:saleYuanBao:saleYinPiao:count. Site -1: count of the bag's goods go on sale at
        /// saleYuanBao diamonds (all of them keep their id; part of them take a new one), while the role has fewer
        /// listings than ShangJiaNumber. Site 0: the role's listing comes back to a free grid of the bag. Not answered
        /// for goods or a listing the role does not have, a price of none or a full bag.
        /// </summary>
        private static void Sell(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            long dbID;
            long.TryParse(request.Field(1), out dbID);
            int site = request.IntField(2);
            int price = request.IntField(4);
            int count = request.IntField(6);
            int limit;
            int.TryParse(ConfigRows.SystemParam("ShangJiaNumber"), out limit);
            SCModGoods change = null;
            Store.Goods back = null;
            GoodsData told = server.Store.ChangeSocial(world =>
            {
                if (site == OnSale)
                {
                    Store.Goods goods = role.Goods.FirstOrDefault(g => g.Id == dbID && g.Site == Leader.BagSite && g.Using == 0);
                    if (goods == null || count <= 0 || count > goods.GCount || price <= 0 || world.Sales.Count(s => s.SellerID == role.RoleID) >= limit)
                    {
                        return null;
                    }
                    Sale sale = new Sale { GoodsDbID = count == goods.GCount ? goods.Id : server.Store.NewGoodsID(), SellerID = role.RoleID, GoodsID = goods.GoodsID, GCount = count, Binding = goods.Binding, SaleYuanBao = price };
                    goods.GCount -= count;
                    if (goods.GCount <= 0)
                    {
                        role.Goods.Remove(goods);
                    }
                    change = Goods.Change(role.RoleID, (int)ModGoodsTypes.ModValue, goods, goods.GCount);
                    world.Sales.Add(sale);
                    return ToGoodsData(sale, OnSale, sale.GCount);
                }
                Sale listed = world.Sales.FirstOrDefault(s => s.GoodsDbID == dbID && s.SellerID == role.RoleID);
                if (listed == null || (back = Leader.AddToBag(server.Store, role, listed.GoodsID, listed.GCount, listed.Binding)) == null)
                {
                    return null;
                }
                world.Sales.Remove(listed);
                return ToGoodsData(listed, Leader.BagSite, listed.GCount);
            });
            if (told == null)
            {
                server.Log("{0} -> {1}: role {2} cannot sell or take back goods {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, dbID);
                return;
            }
            if (change != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_GOODSCHANGE, change);
            }
            if (back != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_ADD_GOODS, Leader.ToGoodsData(back));
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_SELL, told);
        }

        /// <summary>
        /// roleID. Answers the role's listings.
        /// </summary>
        private static void OwnSales(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            List<GoodsData> list = connection.Server.Store.ChangeSocial(world => world.Sales.Where(s => s.SellerID == role.RoleID).Select(s => ToGoodsData(s, OnSale, s.GCount)).ToList());
            connection.SendProto(TCPGameServerCmds.CMD_SPR_SELLGOODSLIST2, list);
        }

        /// <summary>
        /// Whether the goods are of the market's tab and type (a type of 0 or less: any type of the tab): the
        /// categories of Config/JiaoYiType.xml's rows.
        /// </summary>
        private static bool OfType(int goodsID, int tab, int type)
        {
            GoodVO goods = Growb.GoodsRow(goodsID);
            if (goods == null)
            {
                return false;
            }
            return ConfigRows.Rows("Config/JiaoYiType.xml", "JiaoYiType")
                .Where(r => ConfigRows.Int(r, "Type") == tab && (type <= 0 || ConfigRows.Int(r, "ID") == type))
                .Any(r => ConfigRows.Str(r, "Categoriy").Split('|').Contains(goods.Categoriy.ToString()));
        }

        /// <summary>
        /// roleID:searchType:start:count:tab$type$unit$quality$orderBy$orderType$text$jieshu. Answers the other roles'
        /// listings of the tab and type, cheapest first, count of them from start, with how many there are.
        /// </summary>
        private static void Search(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            Store store = connection.Server.Store;
            string[] filter = request.Field(4).Split('$');
            int tab, type;
            int.TryParse(filter[0], out tab);
            int.TryParse(filter.Length > 1 ? filter[1] : "0", out type);
            SaleGoodsSearchResultData data = store.ChangeSocial(world =>
            {
                List<Sale> found = world.Sales.Where(s => s.SellerID != role.RoleID && OfType(s.GoodsID, tab, type)).OrderBy(s => s.SaleYuanBao).ToList();
                return new SaleGoodsSearchResultData
                {
                    TotalCount = found.Count,
                    saleGoodsDataList = found.Skip(Math.Max(0, request.IntField(2))).Take(Math.Max(0, request.IntField(3))).Select(s => new SaleGoodsData
                    {
                        GoodsDbID = s.GoodsDbID,
                        RoleID = s.SellerID,
                        RoleLevel = store.Find(s.SellerID).Level,
                        SalingGoodsData = ToGoodsData(s, OnSale, s.GCount),
                    }).ToList(),
                };
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_MARKETGOODSLIST2, data);
        }

        /// <summary>
        /// roleID:dbID:goodsID:moneyType:price:count. The buyer pays the listing's price for the count (its share of
        /// the whole listing's price) in diamonds; the goods go to its bag, the diamonds to the seller, who is told
        /// what is left of the listing. Answers result:dbID.
        /// </summary>
        private static void Buy(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            Store store = connection.Server.Store;
            long dbID;
            long.TryParse(request.Field(1), out dbID);
            int count = request.IntField(5);
            Leader.Put added = null;
            GoodsData left = null;
            Sale bought = null;
            int code = store.ChangeSocial(world =>
            {
                bought = world.Sales.FirstOrDefault(s => s.GoodsDbID == dbID && s.GoodsID == request.IntField(2) && s.SellerID != role.RoleID);
                if (bought == null || count <= 0 || count > bought.GCount)
                {
                    return NoSuchSale;
                }
                int price = (int)((long)bought.SaleYuanBao * count / bought.GCount);
                if (role.UserMoney < price)
                {
                    return MoneyNotEnough;
                }
                if ((added = Leader.PutInBag(store, role, bought.GoodsID, count, bought.Binding)) == null)
                {
                    return BagFull;
                }
                Award.Take(role, (int)MoneyTypes.ZuanShi, price);
                store.Find(bought.SellerID).UserMoney += price;
                bought.GCount -= count;
                bought.SaleYuanBao -= price;
                if (bought.GCount <= 0)
                {
                    world.Sales.Remove(bought);
                }
                left = ToGoodsData(bought, OnSale, bought.GCount);
                return 0;
            });
            if (added != null)
            {
                added.Tell(connection);
                Connection seller = Leader.ConnectionOf(connection.Server, bought.SellerID);
                if (seller != null)
                {
                    seller.SendProto(TCPGameServerCmds.CMD_SPR_SELL, left);
                }
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_MARKETBUYGOODS2, string.Join(":", code, dbID));
        }
    }
}
