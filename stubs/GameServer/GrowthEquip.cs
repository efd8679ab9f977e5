// Stand-in for the game's servers: equipment enhancement, on the goods the role wears (each goods' strengthening level
// and gem grooves kept in the store with it) and the client's config tables: strengthening (866, CMD_SPR_FORGE: the
// next level of Config/QiangHua.xml for its goods and money, answered result:dbId:level:luck:binding) and setting a gem
// into a groove (1535, CMD_SPR_GEMINSERTTOEQUIP: a gem of Config/BaoShi.xml whose groove colour the groove has; the gem
// leaves the bag for the equipment's gems, answered result:equipDbId:groove:gemDbId:gemGoodsID).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class GrowthEquip : ICommandArea
    {
        // Strengthening's results: raised a level (the client's 1 and 2 are failures, which this stand-in never has),
        // refused (the goods not worn, no next level, its goods or money short).
        private const int ForgeDone = 0;
        private const int ForgeRefused = -1;

        // Strengthening's stone types: none, the protection stone, the guaranteed success.
        private const int ProtectStone = 1;
        private const int SureStone = 2;

        // A gem set: done, refused (no such equipment or gem, the groove taken or of another colour, money short).
        private const int GemDone = 0;
        private const int GemRefused = -1;

        // The grooves' colours: a groove's number up to this is its colour, above it the id of the gem in it.
        private const int MaxColour = 10;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_FORGE, Forge);
            table.Add(TCPGameServerCmds.CMD_SPR_GEMINSERTTOEQUIP, InsertGem);
        }

        /// <summary>
        /// The role that began the game on the connection (a request that names no role).
        /// </summary>
        public static Store.Role Playing(Connection connection, Request request)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null)
            {
                connection.Server.Log("{0} -> {1}: no role has begun the game on this connection, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
            }
            return role;
        }

        /// <summary>
        /// dbId:1:type. The worn goods' next level (Config/QiangHua.xml, Level its own + 1) takes the row's Prop_0
        /// goods, its Money (Money1 and YinLiang together) and, for type 1, its Protect_stone, for type 2 the first of
        /// its QiangHuaBiChengXiaoHao. Sends the goods changes, then result:dbId:level:0:binding.
        /// </summary>
        private static void Forge(Connection connection, Request request)
        {
            Store.Role role = Playing(connection, request);
            long dbId;
            if (role == null || !long.TryParse(request.Field(0), out dbId))
            {
                return;
            }
            int type = request.IntField(2);
            int result = ForgeRefused;
            int level = 0;
            int binding = 0;
            List<SCModGoods> changes = null;
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == dbId && g.Using == 1);
                if (goods == null)
                {
                    return;
                }
                level = goods.ForgeLevel;
                binding = goods.Binding;
                XElement row = ConfigRows.Rows("Config/QiangHua.xml", "QiangHua").FirstOrDefault(x => ConfigRows.Int(x, "Level") == level + 1);
                if (row == null)
                {
                    return;
                }
                List<KeyValuePair<int, int>> costs = Growth.Costs(ConfigRows.Str(row, "Prop_0"));
                if (type == ProtectStone)
                {
                    costs.AddRange(Growth.Costs(ConfigRows.Str(row, "Protect_stone")));
                }
                else if (type == SureStone)
                {
                    costs.AddRange(Growth.Costs(ConfigRows.Str(row, "QiangHuaBiChengXiaoHao")).Take(1));
                }
                long money = ConfigRows.Int(row, "Money");
                if (r.Money1 + r.YinLiang < money || (changes = Growth.Take(r, costs)) == null)
                {
                    return;
                }
                long fromYinLiang = System.Math.Min(money, r.YinLiang);
                r.YinLiang -= fromYinLiang;
                r.Money1 -= money - fromYinLiang;
                goods.ForgeLevel = ++level;
                result = ForgeDone;
            });
            Growth.Send(connection, changes);
            connection.Send(TCPGameServerCmds.CMD_SPR_FORGE, string.Join(":", result, dbId, level, 0, binding));
        }

        /// <summary>
        /// roleID:equipDbId:groove:gemDbId. The equipment worn, its groove (1 the first of its Jewellist) a colour no
        /// gem takes, the gem in the bag a row of Config/BaoShi.xml (Id its goods) of that colour (GemToGroove), its
        /// InsertGold held (Money1, taken): one gem leaves the bag's stack and stands, as new goods, in the groove and
        /// among the role's gems in use. Sends the goods change, then result:equipDbId:groove:gemDbId:gemGoodsID.
        /// </summary>
        private static void InsertGem(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            long equipDbId, gemDbId;
            if (role == null || !long.TryParse(request.Field(1), out equipDbId) || !long.TryParse(request.Field(3), out gemDbId))
            {
                return;
            }
            int groove = request.IntField(2);
            int result = GemRefused;
            Store.Goods gem = null;
            List<SCModGoods> changes = null;
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                Store.Goods equip = r.Goods.FirstOrDefault(g => g.Id == equipDbId && g.Using == 1);
                Store.Goods stack = r.Goods.FirstOrDefault(g => g.Id == gemDbId && g.Site == Leader.BagSite && g.Using == 0);
                string[] grooves = (equip != null ? equip.Jewellist ?? string.Empty : string.Empty).Split('|');
                int colour;
                if (stack == null || groove < 1 || groove > grooves.Length || !int.TryParse(grooves[groove - 1], out colour) || colour > MaxColour)
                {
                    return;
                }
                XElement row = ConfigRows.Rows("Config/BaoShi.xml", "BaoShi").FirstOrDefault(x => ConfigRows.Int(x, "Id") == stack.GoodsID);
                if (row == null || ConfigRows.Int(row, "GemToGroove") != colour || r.Money1 < ConfigRows.Int(row, "InsertGold"))
                {
                    return;
                }
                changes = Growth.Take(r, new[] { new KeyValuePair<int, int>(stack.GoodsID, 1) });
                r.Money1 -= ConfigRows.Int(row, "InsertGold");
                // The client reads a groove's number up to 10 as a colour, above it as the gem's id.
                long id = server.Store.NewGoodsID();
                while (id <= MaxColour)
                {
                    id = server.Store.NewGoodsID();
                }
                gem = new Store.Goods { Id = id, GoodsID = stack.GoodsID, GCount = 1, Site = Growth.GemSite, Using = 1 };
                r.Growth.Gems.Add(gem);
                grooves[groove - 1] = gem.Id.ToString();
                equip.Jewellist = string.Join("|", grooves);
                result = GemDone;
            });
            Growth.Send(connection, changes);
            connection.Send(TCPGameServerCmds.CMD_SPR_GEMINSERTTOEQUIP, string.Join(":", result, equipDbId, groove, gem != null ? gem.Id : 0, gem != null ? gem.GoodsID : 0));
        }
    }
}
