// Stand-in for the game's servers: the star marks' fortune (XingHenYunShi, from the star chart's YunShiBtn).
// CMD_GALAXY_REFRESH_YUNSHI roleID draws another row of Config/StarYunShi.xml than the role's fortune; the first refresh
// is free, a later one costs the diamonds (UserMoney) of Config/StarYunShiCost.xml's row of the refreshes made (past the
// last row, the highest). Answered GalaxyRefreshYunShiResultProto{yunshiID, refreshTime: the refreshes made}; too few
// diamonds, errorCode -3 (Galaxy_Error.Lack_Res). The fortune and its refreshes are kept in Growb and told as the role
// enters the map (CMD_GALAXY_INIT_YUNSHI GalaxyYunShiInitProto), once it has one.
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Fortune : ICommandArea
    {
        private const int LackRes = -3;

        public void Register(CommandTable table)
        {
            table.After(TCPGameServerCmds.CMD_SPR_NEWUSER, Tell);
            table.Add(TCPGameServerCmds.CMD_GALAXY_REFRESH_YUNSHI, Refresh);
        }

        private static void Tell(Connection connection, Request request)
        {
            Store.Role role = GrowthEquip.Playing(connection, request);
            if (role == null || role.Growb.YunShiID <= 0)
            {
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_GALAXY_INIT_YUNSHI, new GalaxyYunShiInitProto { yunshiID = role.Growb.YunShiID, refreshTime = role.Growb.YunShiRefreshes, extProps = new List<ExtPropData>(), yunShiProps = new List<ExtPropData>() });
        }

        private static void Refresh(Connection connection, Request request)
        {
            Store.Role role = GrowthEquip.Playing(connection, request);
            if (role == null)
            {
                return;
            }
            GalaxyRefreshYunShiResultProto answer = new GalaxyRefreshYunShiResultProto { extProps = new List<ExtPropData>(), yunShiProps = new List<ExtPropData>() };
            connection.Server.Store.Change(role, r =>
            {
                List<XElement> costs = ConfigRows.Rows("Config/StarYunShiCost.xml", "StarYunShiCost");
                XElement row = costs.FirstOrDefault(x => ConfigRows.Int(x, "ID") == r.Growb.YunShiRefreshes);
                int cost = r.Growb.YunShiRefreshes <= 0 ? 0 : row != null ? ConfigRows.Int(row, "Cost") : costs.Select(x => ConfigRows.Int(x, "Cost")).DefaultIfEmpty(0).Max();
                List<XElement> others = ConfigRows.Rows("Config/StarYunShi.xml", "StarYunShi").Where(x => ConfigRows.Int(x, "ID") != r.Growb.YunShiID).ToList();
                if (others.Count == 0 || !Award.Take(r, 40, cost))
                {
                    answer.errorCode = LackRes;
                    return;
                }
                r.Growb.YunShiID = ConfigRows.Int(others[RandomNumberGenerator.GetInt32(others.Count)], "ID");
                r.Growb.YunShiRefreshes++;
                answer.yunshiID = r.Growb.YunShiID;
                answer.refreshTime = r.Growb.YunShiRefreshes;
            });
            connection.SendProto(TCPGameServerCmds.CMD_GALAXY_REFRESH_YUNSHI, answer);
        }
    }
}
