// Stand-in for the game's servers: the role that plays on a connection as the in-world commands find it (the role
// that began the game there, named by the request), what the game server tells the client of it as the game begins
// (RoleData: its money, bag grids, goods and tasks), and its goods in the contract the client reads.
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using Server.Data;

namespace ServerStandIn
{
    public static class Leader
    {
        /// <summary>
        /// The bag's site; the goods in it are not in use.
        /// </summary>
        public const int BagSite = 0;

        /// <summary>
        /// A goods record with no time limit has these times.
        /// </summary>
        public const string NoTime = "1900-01-01 12:00:00";

        /// <summary>
        /// The role that began the game on the connection, when the request's field (most in-world requests start
        /// with the role id) names it; else null, logged as not answered.
        /// </summary>
        public static Store.Role Of(Connection connection, Request request, int field = 0)
        {
            return Of(connection, request.IntField(field), request);
        }

        /// <summary>
        /// The role that began the game on the connection, when roleID (from a protobuf request) is it.
        /// </summary>
        public static Store.Role Of(Connection connection, int roleID, Request request)
        {
            if (connection.RoleID < 0 || roleID != connection.RoleID)
            {
                connection.Server.Log("{0} -> {1}: role {2} has not begun the game on this connection, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), roleID);
                return null;
            }
            return connection.Server.Store.Find(roleID);
        }

        /// <summary>
        /// The open connection on which the role plays; null when it is not in the game.
        /// </summary>
        public static Connection ConnectionOf(GameServers server, int roleID)
        {
            return server.Connections.FirstOrDefault(c => c.RoleID == roleID);
        }

        /// <summary>
        /// What RoleData carries of the role's holdings as the game begins (the warehouse's goods only as asked).
        /// </summary>
        public static void Fill(Store store, Store.Role role, RoleData data)
        {
            store.Read(role, r =>
            {
                data.BagNum = r.BagNum;
                data.Money1 = r.Money1;
                data.YinLiang = r.YinLiang;
                data.Gold = r.Gold;
                data.UserMoney = r.UserMoney;
                data.CompletedMainTaskID = r.CompletedMainTaskID;
                data.Experience = r.Experience;
                data.VIPLevel = Vip.Level(r.Events.VipExp);
                data.DigMoney = r.Events.DigMoney;
                data.GoodsDataList = r.Goods.Where(g => g.Site != Goods.WarehouseSite).OrderBy(g => g.BagIndex).Select(ToGoodsData).ToList();
                data.TaskDataList = r.Tasks.Select(ToTaskData).ToList();
                return data;
            });
        }

        public static GoodsData ToGoodsData(Store.Goods goods)
        {
            GoodsData data = new GoodsData();
            data.Id = goods.Id;
            data.GoodsID = goods.GoodsID;
            data.GCount = goods.GCount;
            data.Site = goods.Site;
            data.Using = goods.Using;
            data.BagIndex = goods.BagIndex;
            data.Binding = goods.Binding;
            data.Starttime = goods.Starttime ?? NoTime;
            data.Endtime = goods.Endtime ?? NoTime;
            data.Props = string.Empty;
            data.Jewellist = goods.Jewellist ?? string.Empty;
            data.Forge_level = goods.ForgeLevel;
            data.AppendPropLev = goods.AppendPropLev;
            data.ZhuiJiaDic = goods.ZhuiJiaDic;
            data.Refining_Props = new Dictionary<long, double>(goods.RefiningProps);
            data.Refining_NoSave_Props = new Dictionary<long, double>(goods.RefiningNoSave);
            data.EquipAwakeLevel = goods.EquipAwakeLevel;
            data.ExcellenceDic = new Dictionary<long, double>();
            return data;
        }

        public static TaskData ToTaskData(Store.Task task)
        {
            TaskData data = new TaskData();
            data.DbID = task.DbID;
            data.DoingTaskID = task.TaskID;
            data.DoingTaskVal1 = task.Val1;
            data.DoingTaskVal2 = task.Val2;
            data.StarLevel = task.StarLevel;
            data.AddDateTime = task.AddTime;
            // The awards come from the task tables the stand-in does not read: none.
            data.TaskAwards = new TaskAwardsData { TaskawardList = string.Empty };
            return data;
        }

        /// <summary>
        /// The first grid of the bag that no goods take, or -1 when all its open grids are taken.
        /// </summary>
        public static int FreeBagIndex(Store.Role role)
        {
            return FreeGrid(role, BagSite, role.BagNum);
        }

        /// <summary>
        /// The first of a site's grids that no goods not in use take, or -1 when all are taken.
        /// </summary>
        public static int FreeGrid(Store.Role role, int site, int grids)
        {
            HashSet<int> taken = new HashSet<int>(role.Goods.Where(g => g.Site == site && g.Using == 0).Select(g => g.BagIndex));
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
        /// New goods in the bag's first free grid, under the store's lock; null when the bag is full.
        /// </summary>
        public static Store.Goods AddToBag(Store store, Store.Role role, int goodsID, int count, int binding)
        {
            int index = FreeBagIndex(role);
            if (index < 0 || count <= 0)
            {
                return null;
            }
            Store.Goods goods = new Store.Goods { Id = store.NewGoodsID(), GoodsID = goodsID, GCount = count, Site = BagSite, BagIndex = index, Binding = binding };
            role.Goods.Add(goods);
            return goods;
        }

        /// <summary>
        /// Goods put in the bag: the stacks of the bag raised and the goods new in it.
        /// </summary>
        public sealed class Put
        {
            public readonly List<Store.Goods> Raised = new List<Store.Goods>();

            public readonly List<Store.Goods> Added = new List<Store.Goods>();

            /// <summary>
            /// Goods picked up from the ground: the new goods are told so (GoodsData.nIsPick 1).
            /// </summary>
            public bool Picked;

            /// <summary>
            /// Tells the client: CMD_SPR_GOODSCHANGE for each stack raised, CMD_SPR_ADD_GOODS for each goods new.
            /// </summary>
            public void Tell(Connection connection)
            {
                foreach (Store.Goods goods in Raised)
                {
                    connection.SendProto(AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_GOODSCHANGE, Goods.Change(connection.RoleID, (int)ModGoodsTypes.ModValue, goods, goods.GCount));
                }
                foreach (Store.Goods goods in Added)
                {
                    GoodsData data = ToGoodsData(goods);
                    data.nIsPick = Picked ? 1 : 0;
                    connection.SendProto(AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_ADD_GOODS, data);
                }
            }
        }

        /// <summary>
        /// Goods put in the bag, under the store's lock, as the client's GoodsManager.CanAddGoods counts them: onto the
        /// stacks of the same goods and binding the bag holds, up to the goods row's stack limit (GridNum), the rest in
        /// free grids, a stack limit each; null, with nothing put, when the rest finds too few free grids.
        /// </summary>
        public static Put PutInBag(Store store, Store.Role role, int goodsID, int count, int binding)
        {
            GoodVO row = Growb.GoodsRow(goodsID);
            int limit = row != null ? Math.Max(1, row.GridNum) : 1;
            List<Store.Goods> stacks = role.Goods.Where(g => g.GoodsID == goodsID && g.Binding == binding && g.Site == BagSite && g.Using == 0 && g.GCount < limit).OrderBy(g => g.BagIndex).ToList();
            int rest = count - stacks.Sum(g => limit - g.GCount);
            int free = role.BagNum - role.Goods.Count(g => g.Site == BagSite && g.Using == 0);
            if (count <= 0 || (rest > 0 && (rest + limit - 1) / limit > free))
            {
                return null;
            }
            Put put = new Put();
            foreach (Store.Goods stack in stacks)
            {
                if (count <= 0)
                {
                    break;
                }
                int added = Math.Min(count, limit - stack.GCount);
                stack.GCount += added;
                count -= added;
                put.Raised.Add(stack);
            }
            while (count > 0)
            {
                put.Added.Add(AddToBag(store, role, goodsID, Math.Min(count, limit), binding));
                count -= Math.Min(count, limit);
            }
            return put;
        }
    }
}
