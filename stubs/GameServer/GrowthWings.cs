// Stand-in for the game's servers: the role's wing (kept in the store: RoleData.MyWingData and WingZhuLingValue at begin
// game) and its feathers, from the client's config tables: the feathers (CMD_SPR_GET_WINGLINGYU_LIST: each feather of
// Config/Lingyu.xml the wing has unlocked, its Level no more than the wing's, at its level, 1 to start; the others at
// 0), a feather raised (CMD_SPR_WINGLINGYU_UPLEVEL: its next level of Config/Lingyulevel.xml takes its Item goods, or
// its Diamond for type 1, and its Gold; SCWingLingYuLevel, ErrorCode 1 done) and the infusion (CMD_SPR_WINGZHULING:
// the stage of Config/ZhuLing.xml the wing's infusion stands in, among those its wing has unlocked, takes its Goods, or
// its ZuanShi for type 1, and its JinBi, and adds one to the infusion; answered ret:value, 0 done).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class GrowthWings : ICommandArea
    {
        // The feathers' codes (WingLingYuErrorCode): failed, done.
        private const int LingYuFailed = 0;
        private const int LingYuDone = 1;

        // The infusion's codes (PlayZone.WingZhuLingErrorCode): done, failed, the infusion full.
        private const int ZhuLingDone = (int)PlayZone.WingZhuLingErrorCode.WZLEC_Success;
        private const int ZhuLingFailed = (int)PlayZone.WingZhuLingErrorCode.WZLEC_Failed;
        private const int ZhuLingFull = (int)PlayZone.WingZhuLingErrorCode.WZLEC_ZhuLingTotalMaxValue;

        // The request's payment: the goods, or diamonds.
        private const int ByDiamonds = 1;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_GET_WINGLINGYU_LIST, Feathers);
            table.Add(TCPGameServerCmds.CMD_SPR_WINGLINGYU_UPLEVEL, RaiseFeather);
            table.Add(TCPGameServerCmds.CMD_SPR_WINGZHULING, Infuse);
        }

        /// <summary>
        /// The role's wing as RoleData carries it, a record for every role (the client reads the wing's id without
        /// asking whether there is one): WingID 0, not worn, for none.
        /// </summary>
        public static WingData ToWingData(Growth growth)
        {
            return new WingData { DbID = 1, Using = growth.WingID > 0 ? 1 : 0, WingID = growth.WingID };
        }

        /// <summary>
        /// The feather's level: 0 while the wing has not unlocked it, else the store's, 1 to start.
        /// </summary>
        private static int FeatherLevel(Growth growth, XElement feather)
        {
            int id = ConfigRows.Int(feather, "ID");
            int level;
            if (growth.WingID <= 0 || ConfigRows.Int(feather, "Level") > growth.WingID)
            {
                return 0;
            }
            return growth.LingYu.TryGetValue(id, out level) ? level : 1;
        }

        /// <summary>
        /// roleID. Answers SCWingLingYuItemList: each feather of Config/Lingyu.xml at its level.
        /// </summary>
        private static void Feathers(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            SCWingLingYuItemList list = connection.Server.Store.Read(role, r => new SCWingLingYuItemList
            {
                lingyus = ConfigRows.Rows("Config/Lingyu.xml", "Lingyu").Select(x => new SCWingLingYuItem { ID = ConfigRows.Int(x, "ID"), Level = FeatherLevel(r.Growth, x) }).ToList(),
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GET_WINGLINGYU_LIST, list);
        }

        /// <summary>
        /// Takes the goods, or the diamonds, and the gold (Money1) of a row, when the role holds them all: the goods
        /// changes; null, taking nothing, when it does not.
        /// </summary>
        private static List<SCModGoods> TakeCost(Store.Role role, bool byDiamonds, string goods, int diamonds, int gold)
        {
            if (role.Money1 < gold || (byDiamonds && role.UserMoney < diamonds))
            {
                return null;
            }
            List<SCModGoods> changes = Growth.Take(role, byDiamonds ? new List<KeyValuePair<int, int>>() : Growth.Costs(goods));
            if (changes != null)
            {
                role.Money1 -= gold;
                Award.Take(role, (int)MoneyTypes.YuanBao, byDiamonds ? diamonds : 0);
            }
            return changes;
        }

        /// <summary>
        /// roleID:type:lingyuID. The unlocked feather's next level (Config/Lingyulevel.xml, Type the feather, Level
        /// its own + 1), for its Item goods (or its Diamond, type 1) and its Gold. Sends the goods changes, then
        /// SCWingLingYuLevel.
        /// </summary>
        private static void RaiseFeather(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int id = request.IntField(2);
            SCWingLingYuLevel answer = new SCWingLingYuLevel { ErrorCode = LingYuFailed, LingYuID = id };
            List<SCModGoods> changes = null;
            XElement feather = ConfigRows.Rows("Config/Lingyu.xml", "Lingyu").FirstOrDefault(x => ConfigRows.Int(x, "ID") == id);
            connection.Server.Store.Change(role, r =>
            {
                int level = feather != null ? FeatherLevel(r.Growth, feather) : 0;
                XElement next = ConfigRows.Rows("Config/Lingyulevel.xml", "Lingyulevel").FirstOrDefault(x => ConfigRows.Int(x, "Type") == id && ConfigRows.Int(x, "Level") == level + 1);
                if (level <= 0 || next == null)
                {
                    return;
                }
                changes = TakeCost(r, request.IntField(1) == ByDiamonds, ConfigRows.Str(next, "Item"), ConfigRows.Int(next, "Diamond"), ConfigRows.Int(next, "Gold"));
                if (changes == null)
                {
                    return;
                }
                r.Growth.LingYu[id] = level + 1;
                answer.ErrorCode = LingYuDone;
            });
            Growth.Send(connection, changes);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_WINGLINGYU_UPLEVEL, answer);
        }

        /// <summary>
        /// roleID:type. The stage of Config/ZhuLing.xml (by LeVel, those no higher than the wing) the infusion stands
        /// in, the first whose MaxValue, added to those before it, the infusion has not reached: its Goods (or its
        /// ZuanShi, type 1) and JinBi are taken and the infusion grows by one. Sends the goods changes, then
        /// ret:value.
        /// </summary>
        private static void Infuse(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int ret = ZhuLingFailed;
            int value = 0;
            List<SCModGoods> changes = null;
            connection.Server.Store.Change(role, r =>
            {
                Growth g = r.Growth;
                value = g.WingZhuLingValue;
                if (g.WingID <= 0)
                {
                    return;
                }
                int reached = 0;
                XElement stage = null;
                foreach (XElement row in ConfigRows.Rows("Config/ZhuLing.xml", "ZhuLing").Where(x => ConfigRows.Int(x, "LeVel") <= g.WingID).OrderBy(x => ConfigRows.Int(x, "LeVel")))
                {
                    reached += ConfigRows.Int(row, "MaxValue");
                    if (g.WingZhuLingValue < reached)
                    {
                        stage = row;
                        break;
                    }
                }
                if (stage == null)
                {
                    ret = ZhuLingFull;
                    return;
                }
                changes = TakeCost(r, request.IntField(1) == ByDiamonds, ConfigRows.Str(stage, "Goods"), ConfigRows.Int(stage, "ZuanShi"), ConfigRows.Int(stage, "JinBi"));
                if (changes == null)
                {
                    return;
                }
                value = ++g.WingZhuLingValue;
                ret = ZhuLingDone;
            });
            Growth.Send(connection, changes);
            connection.Send(TCPGameServerCmds.CMD_SPR_WINGZHULING, ret + ":" + value);
        }
    }
}
