// Stand-in for the game's servers: a fashion's stars (the wardrobe's strengthening tab, its star page). CMD_SURFACE_STARUP
// roleID:dbID raises a fashion the role holds to its next star: the row of Config/OutFitStar.xml whose StarID is the
// goods' id and StarLevel its star + 1, when the fashion's level reaches the row's OutFitLevelMax; it takes the row's
// StarCost goods and MoneyCost of Money1. The star is kept with the goods (Growb's Forge_Star, given at begin game as
// the goods' Forge_Star); answered SurfaceStarUp (the goods' id) after the goods changes. Refused, not answered.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class FashionStars : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SURFACE_STARUP, StarUp);
        }

        private static void StarUp(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            long id;
            if (role == null || !long.TryParse(request.Field(1), out id))
            {
                return;
            }
            List<SCModGoods> changes = null;
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == id);
                Growb.Levels levels = goods != null ? Growb.LevelsOf(r, goods.Id) : null;
                XElement row = levels != null ? ConfigRows.Rows("Config/OutFitStar.xml", "OutFitStar").FirstOrDefault(x => ConfigRows.Int(x, "StarID") == goods.GoodsID && ConfigRows.Int(x, "StarLevel") == levels.Forge_Star + 1) : null;
                int money = ConfigRows.Int(row, "MoneyCost");
                if (row == null || levels.Forge_level < ConfigRows.Int(row, "OutFitLevelMax") || r.Money1 < money)
                {
                    return;
                }
                changes = Growth.Take(r, Growth.Costs(ConfigRows.Str(row, "StarCost")));
                if (changes != null)
                {
                    r.Money1 -= money;
                    levels.Forge_Star++;
                }
            });
            if (changes == null)
            {
                connection.Server.Log("{0} -> {1}: role {2} cannot raise the stars of fashion {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, id);
                return;
            }
            Growth.Send(connection, changes);
            connection.SendProto(TCPGameServerCmds.CMD_SURFACE_STARUP, new SurfaceStarUp { dbid = (int)id });
        }
    }
}
