// Stand-in for the game's servers: the star marks' fortune (XingHenYunShi, from the star chart's YunShiBtn).
// CMD_GALAXY_REFRESH_YUNSHI roleID draws another row of Config/StarYunShi.xml than the role's fortune; the first refresh
// is free, a later one costs the diamonds (UserMoney) of Config/StarYunShiCost.xml's row of the refreshes made (past the
// last row, the highest). Answered GalaxyRefreshYunShiResultProto{yunshiID, refreshTime: the refreshes made}; too few
// diamonds, errorCode -3 (Galaxy_Error.Lack_Res). The fortune and its refreshes are kept in Growb and told as the role
// enters the map (CMD_GALAXY_INIT_YUNSHI GalaxyYunShiInitProto), once it has one. Both carry the fortune's two
// properties (yunShiProps: its BuffYuanSu raised by a tenth, its DeBuffYuanSu lowered by a tenth, by their element's
// Config/StarYunShiProperty.xml row; extProps: the role's own value of each, none held here).
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Fortune : ICommandArea
    {
        private const int LackRes = (int)Galaxy_Error.Lack_Res;

        // What a fortune raises or lowers its elements' properties by (no client row names it).
        private const double Change = 0.1;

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
            connection.SendProto(TCPGameServerCmds.CMD_GALAXY_INIT_YUNSHI, new GalaxyYunShiInitProto { yunshiID = role.Growb.YunShiID, refreshTime = role.Growb.YunShiRefreshes, extProps = Props(role.Growb.YunShiID, 0), yunShiProps = Props(role.Growb.YunShiID, Change) });
        }

        /// <summary>
        /// The fortune's raised and lowered properties (the StarYunShiProperty.xml rows of its elements), the raised one
        /// by the value given, the lowered one by as much below.
        /// </summary>
        private static List<ExtPropData> Props(int yunShiID, double value)
        {
            XElement row = ConfigRows.Row("Config/StarYunShi.xml", "StarYunShi", yunShiID);
            return row == null ? new List<ExtPropData>() : new List<ExtPropData>
            {
                new ExtPropData { PropID = ConfigRows.Int(row, "BuffYuanSu"), PropValue = value },
                new ExtPropData { PropID = ConfigRows.Int(row, "DeBuffYuanSu"), PropValue = -value },
            };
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
                if (others.Count == 0 || !Award.Take(r, (int)MoneyTypes.YuanBao, cost))
                {
                    answer.errorCode = LackRes;
                    return;
                }
                r.Growb.YunShiID = ConfigRows.Int(others[RandomNumberGenerator.GetInt32(others.Count)], "ID");
                r.Growb.YunShiRefreshes++;
                answer.yunshiID = r.Growb.YunShiID;
                answer.refreshTime = r.Growb.YunShiRefreshes;
                answer.extProps = Props(r.Growb.YunShiID, 0);
                answer.yunShiProps = Props(r.Growb.YunShiID, Change);
            });
            connection.SendProto(TCPGameServerCmds.CMD_GALAXY_REFRESH_YUNSHI, answer);
        }
    }
}
