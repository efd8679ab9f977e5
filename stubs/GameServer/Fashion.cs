// Stand-in for the game's servers: the fashions (the looks of OutFit.xml, each the goods its NeedGoods names). Putting
// one on (CMD_SURFACE_LOAD roleID:dbID) wears the goods (Using 1), taking off the one worn in its category, and
// answers roleID:dbID:category:show with the goods changes; taking it off (CMD_SURFACE_UNLOAD roleID:dbID) puts it
// back in a free grid of the bag and answers roleID:dbID:category. Begin game gives the fashions worn as the role's
// surface list (Growb.Fill). A level-up (CMD_SURFACE_LEVELUP roleID:dbID) of a fashion the role holds, below the role's
// level and WaiGuanGradeMaxLevel (400 when not given), takes Config/OutFitLevelCost.xml's row of the next level: its
// CostJinBi of Money1 and its CostJingDuan of the surface money, which the stand-in keeps none of; the level is kept with
// the goods (Growb's Forge_level, given at begin game) and the answer is SurfaceLevelUp (the goods' id). Refused, it is
// not answered. Showing or hiding a worn one (CMD_SURFACE_SETTING roleID:dbID:show, the wardrobe's Hide tick) is kept
// (Growb's HiddenSurfaces, the surface list's state at begin game) and answered roleID:dbID:category:show.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Fashion : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SURFACE_LOAD, Load);
            table.Add(TCPGameServerCmds.CMD_SURFACE_UNLOAD, Unload);
            table.Add(TCPGameServerCmds.CMD_SURFACE_LEVELUP, LevelUp);
            table.Add(TCPGameServerCmds.CMD_SURFACE_SETTING, Setting);
        }

        /// <summary>
        /// The goods' category when they are a fashion (OutFit.xml names them as its NeedGoods); -1 when not.
        /// </summary>
        internal static int Category(int goodsID)
        {
            GoodVO row = Growb.GoodsRow(goodsID);
            if (row == null || !Growb.Rows("OutFit.xml").Any(r => Growb.Int(r, "NeedGoods") == goodsID))
            {
                return -1;
            }
            return row.Categoriy;
        }

        /// <summary>
        /// The role's worn fashions as its surface list.
        /// </summary>
        public static List<SurfaceData> Worn(Store.Role role)
        {
            List<SurfaceData> worn = new List<SurfaceData>();
            foreach (Store.Goods goods in role.Goods.Where(g => g.Using > 0))
            {
                int category = Category(goods.GoodsID);
                if (category >= 0)
                {
                    worn.Add(new SurfaceData { rid = role.RoleID, goods_dbid = goods.Id, goodId = goods.GoodsID, categoriy = category, bagIndex = -1, state = role.Growb.HiddenSurfaces.Contains(goods.Id) ? 0 : 1 });
                }
            }
            return worn;
        }

        private static void Load(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            long id;
            long.TryParse(request.Field(1), out id);
            List<SCModGoods> changes = new List<SCModGoods>();
            int category = -1;
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == id && g.Using == 0);
                category = goods != null ? Category(goods.GoodsID) : -1;
                if (category < 0)
                {
                    return;
                }
                foreach (Store.Goods worn in r.Goods.Where(g => g.Using > 0 && g.Id != id && Category(g.GoodsID) == category).ToList())
                {
                    worn.Using = 0;
                    worn.BagIndex = goods.BagIndex;
                    changes.Add(Goods.Change(r.RoleID, (int)ModGoodsTypes.EquipUnload, worn, worn.GCount));
                }
                goods.Using = 1;
                changes.Add(Goods.Change(r.RoleID, (int)ModGoodsTypes.EquipLoad, goods, goods.GCount));
            });
            if (category < 0)
            {
                connection.Server.Log("{0} -> {1}: role {2} holds no fashion {3} off, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, id);
                return;
            }
            Growth.Send(connection, changes);
            connection.Send(TCPGameServerCmds.CMD_SURFACE_LOAD, string.Join(":", role.RoleID, id, category, role.Growb.HiddenSurfaces.Contains(id) ? 0 : 1));
        }

        private static void Unload(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            long id;
            long.TryParse(request.Field(1), out id);
            SCModGoods change = null;
            int category = -1;
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == id && g.Using > 0);
                int index = Leader.FreeBagIndex(r);
                category = goods != null && index >= 0 ? Category(goods.GoodsID) : -1;
                if (category < 0)
                {
                    return;
                }
                goods.Using = 0;
                goods.BagIndex = index;
                change = Goods.Change(r.RoleID, (int)ModGoodsTypes.EquipUnload, goods, goods.GCount);
            });
            if (change == null)
            {
                connection.Server.Log("{0} -> {1}: role {2} wears no fashion {3} or has no free grid, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, id);
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GOODSCHANGE, change);
            connection.Send(TCPGameServerCmds.CMD_SURFACE_UNLOAD, string.Join(":", role.RoleID, id, category));
        }

        private static void Setting(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            long id;
            long.TryParse(request.Field(1), out id);
            bool show = request.Field(2) != "0";
            int category = -1;
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == id && g.Using > 0);
                category = goods != null ? Category(goods.GoodsID) : -1;
                if (category >= 0)
                {
                    r.Growb.HiddenSurfaces.Remove(id);
                    if (!show)
                    {
                        r.Growb.HiddenSurfaces.Add(id);
                    }
                }
            });
            if (category < 0)
            {
                connection.Server.Log("{0} -> {1}: role {2} wears no fashion {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, id);
                return;
            }
            connection.Send(TCPGameServerCmds.CMD_SURFACE_SETTING, string.Join(":", role.RoleID, id, category, show ? 1 : 0));
        }

        private static void LevelUp(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            long id;
            long.TryParse(request.Field(1), out id);
            int maxLevel;
            int.TryParse(Growb.Param("WaiGuanGradeMaxLevel"), out maxLevel);
            bool raised = false;
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == id);
                Growb.Levels levels = goods != null && Category(goods.GoodsID) >= 0 ? Growb.LevelsOf(r, id) : null;
                XElement cost = levels != null ? ConfigRows.Row("Config/OutFitLevelCost.xml", "OutFitLevelCost", levels.Forge_level + 1, "Level") : null;
                if (cost == null || levels.Forge_level >= r.Level || levels.Forge_level >= (maxLevel > 0 ? maxLevel : 400)
                    || r.Money1 < ConfigRows.Int(cost, "CostJinBi") || ConfigRows.Int(cost, "CostJingDuan") > 0)
                {
                    return;
                }
                r.Money1 -= ConfigRows.Int(cost, "CostJinBi");
                levels.Forge_level++;
                raised = true;
            });
            if (!raised)
            {
                connection.Server.Log("{0} -> {1}: role {2} cannot raise fashion {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, id);
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SURFACE_LEVELUP, new SurfaceLevelUp { dbid = id });
        }
    }
}
