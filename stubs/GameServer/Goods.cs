// Stand-in for the game's servers: the leader's goods in the bag and the warehouse. Using goods answers under its
// request (CMD_SPR_USEGOODS: SC_SprUseGoods, the count left); moving (between the bag and the warehouse too),
// wearing, taking off, dropping, selling, sorting and splitting goods answer with what the client's world takes for
// a change of its goods: CMD_SPR_GOODSCHANGE (SCModGoods: the goods' new site, use, count and grid; a count of 0
// takes them out) for each goods changed, and CMD_SPR_ADD_GOODS (GoodsData) for goods that are new; the sort ends
// with CMD_SPR_RESETBAG, the warehouse's (CMD_SPR_RESETPORTABLEBAG) with its own command. The goods of a site
// (CMD_GETGOODSLISTBYSITE: the warehouse's; CMD_SPR_BAG_GET_GOODS MsgBagGoodsDataReq: its m_type, the class change's
// 1015) answer as a GoodsData list. Prices and effects are the goods' rows
// (GoodVO): a sale gives PriceOne of Money1 and PriceTwo of YinLiang a goods (MoneyTypes TongQian and YinLiang, as
// GoodVOLogic.GetGoodsPriceByMoneyType reads them); a use spends the goods, does what the row's ExecMagic names
// (ADD_LIFE(n): n life a goods, Fight.AddLife), counts a fruit eaten (Fruits.cs: past its cap refused, -3; the
// properties told again) and moves on the role's tasks that target them (Tasks.GoodsUsed).
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Goods : ICommandArea
    {
        // SC_SprUseGoods.Result: used, no such goods of the role, fewer than asked.
        private const int UseDone = 0;
        private const int UseNoGoods = -1;
        private const int UseTooFew = -2;
        private const int UseOverCap = -3;

        // The row's ExecMagic of a life drug: ADD_LIFE(life a goods).
        private const string AddLife = "ADD_LIFE";

        /// <summary>
        /// The warehouse's site (the client's Global.PortableBagSite); its open grids are those begin game gives.
        /// </summary>
        public const int WarehouseSite = Global.PortableBagSite;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_GETGOODSLISTBYSITE, ListBySite);
            table.Add(TCPGameServerCmds.CMD_SPR_BAG_GET_GOODS, ListByStore);
            table.Add(TCPGameServerCmds.CMD_SPR_USEGOODS, Use);
            table.Add(TCPGameServerCmds.CMD_SPR_MODIFYGOODS, Modify);
            table.Add(TCPGameServerCmds.CMD_SPR_MOD_GOODS, Modify);
            table.Add(TCPGameServerCmds.CMD_SPR_ONEKEYQUICKSALEOUT, Sell);
            table.Add(TCPGameServerCmds.CMD_SPR_RESETBAG, Sort);
            table.Add(TCPGameServerCmds.CMD_SPR_RESETPORTABLEBAG, Sort);
            table.Add(TCPGameServerCmds.CMD_SPR_SPLITGOODS, Split);
            table.Add(TCPGameServerCmds.CMD_SPR_SPLIT_GOODS, Split);
        }

        /// <summary>
        /// The goods change as the client's world reads it.
        /// </summary>
        public static SCModGoods Change(int roleID, int modType, Store.Goods goods, int gcount)
        {
            SCModGoods change = new SCModGoods();
            change.RoleID = roleID;
            change.ModType = modType;
            change.ID = goods.Id;
            change.GoodsID = goods.GoodsID;
            change.IsUsing = goods.Using;
            change.Site = goods.Site;
            change.GCount = gcount;
            change.BagIndex = goods.BagIndex;
            return change;
        }

        /// <summary>
        /// CS_SprUseGoods (roleID, dbID, goodsID, count). The count is spent (the goods go when none is left);
        /// answers SC_SprUseGoods with the count left, or a negative result for goods the role does not hold or
        /// holds fewer of.
        /// </summary>
        private static void Use(Connection connection, Request request)
        {
            CS_SprUseGoods use = DataHelperEx.BytesToObject<CS_SprUseGoods>(request.Bytes, 0, request.Bytes.Length);
            if (use == null)
            {
                return;
            }
            Store.Role role = Leader.Of(connection, use.RoleId, request);
            if (role == null)
            {
                return;
            }
            SC_SprUseGoods answer = new SC_SprUseGoods();
            answer.DbId = use.DbId;
            answer.GoodsId = use.GoodsId;
            int count = Math.Max(1, use.UseNum);
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == use.DbId && g.GoodsID == use.GoodsId);
                if (goods == null)
                {
                    answer.Result = UseNoGoods;
                    return;
                }
                if (goods.GCount < count)
                {
                    answer.Result = UseTooFew;
                    answer.GCount = goods.GCount;
                    return;
                }
                if (Fruits.IsFruit(goods.GoodsID))
                {
                    if (!Fruits.Fits(r, goods.GoodsID, count))
                    {
                        answer.Result = UseOverCap;
                        answer.GCount = goods.GCount;
                        return;
                    }
                    Fruits.Eat(r, goods.GoodsID, count);
                }
                goods.GCount -= count;
                if (goods.GCount <= 0)
                {
                    r.Goods.Remove(goods);
                }
                answer.Result = UseDone;
                answer.GCount = goods.GCount;
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_USEGOODS, answer);
            if (answer.Result == UseDone)
            {
                GoodVO row = Growb.GoodsRow(use.GoodsId);
                string magic = row != null ? row.ExecMagic ?? string.Empty : string.Empty;
                if (magic.StartsWith(AddLife + "("))
                {
                    int life;
                    int.TryParse(magic.Substring(AddLife.Length + 1).TrimEnd(')'), out life);
                    connection.Server.Area<Fight>().AddLife(connection, role, (long)life * count);
                }
                if (Fruits.IsFruit(use.GoodsId))
                {
                    Properties.SendProperties(connection, role);
                }
                Tasks.GoodsUsed(connection, use.GoodsId);
            }
        }

        /// <summary>
        /// The money a sale of the goods gives the role: the row's PriceOne of Money1 and PriceTwo of YinLiang a goods.
        /// </summary>
        private static void Pay(Store.Role role, Store.Goods goods)
        {
            GoodVO row = Growb.GoodsRow(goods.GoodsID);
            if (row != null)
            {
                role.Money1 += (long)Math.Max(0, row.PriceOne) * goods.GCount;
                role.YinLiang += (long)Math.Max(0, row.PriceTwo) * goods.GCount;
            }
        }

        /// <summary>
        /// roleID:site. The role's goods at that site, not worn, by their grids: a GoodsData list.
        /// </summary>
        private static void ListBySite(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_GETGOODSLISTBYSITE, AtSite(connection, role, request.IntField(1)));
        }

        /// <summary>
        /// MsgBagGoodsDataReq: the goods of the store its m_type names (a site), as ListBySite gives them.
        /// </summary>
        private static void ListByStore(Connection connection, Request request)
        {
            MsgBagGoodsDataReq asked = DataHelperEx.BytesToObject<MsgBagGoodsDataReq>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = asked != null ? Leader.Of(connection, connection.RoleID, request) : null;
            if (role == null)
            {
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_BAG_GET_GOODS, AtSite(connection, role, asked.m_type));
        }

        private static List<GoodsData> AtSite(Connection connection, Store.Role role, int site)
        {
            return connection.Server.Store.Read(role, r => r.Goods.Where(g => g.Site == site && g.Using == 0).OrderBy(g => g.BagIndex).Select(Leader.ToGoodsData).ToList());
        }

        /// <summary>
        /// The grid of the bag or the warehouse that the goods take there: the one asked when no other goods take it,
        /// else the first free one; -1 when all are taken. Other sites keep the grid asked.
        /// </summary>
        private static int FreeGrid(Store.Role role, Store.Goods goods, int site, int asked)
        {
            int grids = site == Leader.BagSite ? role.BagNum : site == WarehouseSite ? GridUnlock.PortableGrids(role) : -1;
            if (grids < 0)
            {
                return asked;
            }
            HashSet<int> taken = new HashSet<int>(role.Goods.Where(g => g != goods && g.Site == site && g.Using == 0).Select(g => g.BagIndex));
            if (asked >= 0 && asked < grids && !taken.Contains(asked))
            {
                return asked;
            }
            for (int i = 0; i < grids; i++)
            {
                if (!taken.Contains(i))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// roleID:modType:dbID:goodsID:using:site:count:bagIndex[:extra] (ModGoodsTypes). Dropping, destroying or
        /// selling to an NPC takes the goods; wearing, taking off and moving give them the use, site and count (no
        /// more than held) asked, and the grid asked, or the first free one of the bag or warehouse when other goods
        /// take it. Goods put into the warehouse join its stacks of the same goods first (Join): goods wholly joined
        /// go; with no free grid the rest stays. Answers CMD_SPR_GOODSCHANGE for the goods, then for each stack raised;
        /// goods the role does not hold, a full bag or warehouse, or a battle slot (site 5000) another pet takes, are
        /// not answered.
        /// </summary>
        private static void Modify(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int modType = request.IntField(1);
            long id;
            long.TryParse(request.Field(2), out id);
            List<SCModGoods> changes = new List<SCModGoods>();
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == id);
                if (goods == null)
                {
                    return;
                }
                if (modType == (int)ModGoodsTypes.Abandon || modType == (int)ModGoodsTypes.Destroy || modType == (int)ModGoodsTypes.SaleToNpc)
                {
                    if (modType == (int)ModGoodsTypes.SaleToNpc)
                    {
                        Pay(r, goods);
                    }
                    r.Goods.Remove(goods);
                    changes.Add(Change(r.RoleID, modType, goods, 0));
                    return;
                }
                int count = request.IntField(6);
                int isUsing = request.IntField(4);
                int site = request.IntField(5);
                int grid = isUsing > 0 ? request.IntField(7) : FreeGrid(r, goods, site, request.IntField(7));
                if (site == Pets.BattleSite && r.Goods.Any(g => g != goods && g.Site == site && g.BagIndex == grid))
                {
                    grid = -1;
                }
                if (site == WarehouseSite && goods.Site != site && Join(r, goods, r.Goods.Where(g => g.Site == site && g.Using == 0), changes) == 0)
                {
                    r.Goods.Remove(goods);
                    changes.Insert(0, Change(r.RoleID, modType, goods, 0));
                    return;
                }
                if (grid < 0)
                {
                    if (changes.Count > 0)
                    {
                        changes.Insert(0, Change(r.RoleID, modType, goods, goods.GCount));
                    }
                    return;
                }
                goods.Using = isUsing;
                goods.Site = site;
                goods.GCount = count > 0 ? Math.Min(count, goods.GCount) : goods.GCount;
                goods.BagIndex = grid;
                changes.Insert(0, Change(r.RoleID, modType, goods, goods.GCount));
            });
            if (changes.Count == 0)
            {
                connection.Server.Log("{0} -> {1}: role {2} holds no goods {3}, or no grid is free there, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, id);
                return;
            }
            foreach (SCModGoods change in changes)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_GOODSCHANGE, change);
            }
        }

        /// <summary>
        /// The goods raise the stacks given of the same goods and binding, up to the goods row's stack limit (GridNum),
        /// as Leader.PutInBag does: a change for each stack raised; the goods' count left.
        /// </summary>
        private static int Join(Store.Role role, Store.Goods goods, IEnumerable<Store.Goods> stacks, List<SCModGoods> changes)
        {
            GoodVO row = Growb.GoodsRow(goods.GoodsID);
            int limit = row != null ? Math.Max(1, row.GridNum) : 1;
            foreach (Store.Goods stack in stacks.Where(g => g != goods && g.GoodsID == goods.GoodsID && g.Binding == goods.Binding && g.GCount < limit).OrderBy(g => g.BagIndex).ToList())
            {
                int added = Math.Min(goods.GCount, limit - stack.GCount);
                stack.GCount += added;
                goods.GCount -= added;
                changes.Add(Change(role.RoleID, (int)ModGoodsTypes.ModValue, stack, stack.GCount));
                if (goods.GCount == 0)
                {
                    break;
                }
            }
            return goods.GCount;
        }

        /// <summary>
        /// roleID:saleType:dbIDs:count, the ids separated by ','. Each goods the role holds goes (sold or recycled) for
        /// its row's price: CMD_SPR_GOODSCHANGE with a count of 0 for each.
        /// </summary>
        private static void Sell(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            HashSet<long> ids = new HashSet<long>();
            foreach (string field in request.Field(2).Split(new[] { ',', '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                long id;
                if (long.TryParse(field, out id))
                {
                    ids.Add(id);
                }
            }
            List<SCModGoods> changes = new List<SCModGoods>();
            connection.Server.Store.Change(role, r =>
            {
                foreach (Store.Goods goods in r.Goods.Where(g => ids.Contains(g.Id) && g.Using == 0).ToList())
                {
                    Pay(r, goods);
                    r.Goods.Remove(goods);
                    changes.Add(Change(r.RoleID, (int)ModGoodsTypes.SaleToNpc, goods, 0));
                }
            });
            foreach (SCModGoods change in changes)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_GOODSCHANGE, change);
            }
        }

        /// <summary>
        /// roleID. The goods in the bag (CMD_SPR_RESETBAG) or the warehouse (CMD_SPR_RESETPORTABLEBAG) take its grids
        /// from the first, ordered by goods id (then as they were), the warehouse's joining the stacks before them of
        /// the same goods (Join; goods wholly joined go): CMD_SPR_GOODSCHANGE for each that changed, then the
        /// request's command (roleID), the sort's end.
        /// </summary>
        private static void Sort(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int site = request.CmdId == (int)TCPGameServerCmds.CMD_SPR_RESETPORTABLEBAG ? WarehouseSite : Leader.BagSite;
            List<SCModGoods> changes = new List<SCModGoods>();
            connection.Server.Store.Change(role, r =>
            {
                List<Store.Goods> placed = new List<Store.Goods>();
                foreach (Store.Goods goods in r.Goods.Where(g => g.Site == site && g.Using == 0).OrderBy(g => g.GoodsID).ThenBy(g => g.BagIndex).ToList())
                {
                    int count = goods.GCount;
                    if (site == WarehouseSite && Join(r, goods, placed, changes) == 0)
                    {
                        r.Goods.Remove(goods);
                        changes.Add(Change(r.RoleID, (int)ModGoodsTypes.ModValue, goods, 0));
                        continue;
                    }
                    if (goods.BagIndex != placed.Count || goods.GCount != count)
                    {
                        goods.BagIndex = placed.Count;
                        changes.Add(Change(r.RoleID, (int)ModGoodsTypes.ModValue, goods, goods.GCount));
                    }
                    placed.Add(goods);
                }
            });
            foreach (SCModGoods change in changes)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_GOODSCHANGE, change);
            }
            connection.Send((TCPGameServerCmds)request.CmdId, role.RoleID.ToString());
        }

        /// <summary>
        /// roleID:dbID:site:goodsID:newCount. newCount of the goods go to new goods in the bag's first free grid:
        /// CMD_SPR_GOODSCHANGE for the goods split, CMD_SPR_ADD_GOODS for the new. Not answered when the count is not
        /// fewer than held or the bag is full.
        /// </summary>
        private static void Split(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            long id;
            long.TryParse(request.Field(1), out id);
            int newCount = request.IntField(4);
            SCModGoods change = null;
            Store.Goods added = null;
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == id && g.GoodsID == request.IntField(3));
                if (goods == null || newCount <= 0 || newCount >= goods.GCount)
                {
                    return;
                }
                added = Leader.AddToBag(server.Store, r, goods.GoodsID, newCount, goods.Binding);
                if (added == null)
                {
                    return;
                }
                goods.GCount -= newCount;
                change = Change(r.RoleID, (int)ModGoodsTypes.ModValue, goods, goods.GCount);
            });
            if (change == null)
            {
                server.Log("{0} -> {1}: goods {2} cannot be split by {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), id, newCount);
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GOODSCHANGE, change);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_ADD_GOODS, Leader.ToGoodsData(added));
        }
    }
}
