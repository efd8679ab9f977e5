// Stand-in for the game's servers: the soul vessel (Config/HunQi.xml: a row a stage, JieShu and Level, with the
// experience it needs). The window's ask (CMD_SPR_GET_HUNQI_DATA roleID) is answered suit:star:exp from the role's
// record. A smelt (CMD_SPR_HUNQI_LVL_UP roleID:id,id,..., the window's or GoodsManager.AutoEat's for goods picked up)
// takes the goods of those ids the bag holds (unworn, of the bag's equipment tab, BeiBaoType 1), adds their goods rows'
// ChangeJinYuan a piece, and moves through the stages the experience fills (the next star, or the next suit's star 0
// after the last star); answered ret:suit:star:exp with the goods changes: 0 smelted, 1 no ids, 2 goods not held, 5 at
// the last stage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class SoulVessel : ICommandArea
    {
        private const int Smelted = 0;
        private const int NoIds = 1;
        private const int NotHeld = 2;
        private const int AtLast = 5;
        private const int EquipmentTab = 1;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_GET_HUNQI_DATA, Ask);
            table.Add(TCPGameServerCmds.CMD_SPR_HUNQI_LVL_UP, Smelt);
        }

        private static List<XElement> Rows()
        {
            return ConfigRows.Rows("Config/HunQi.xml", "HunQi");
        }

        private static XElement Row(int suit, int star)
        {
            return Rows().FirstOrDefault(r => ConfigRows.Int(r, "JieShu") == suit && ConfigRows.Int(r, "Level") == star);
        }

        private static string Stage(VesselRecord vessel)
        {
            return string.Join(":", vessel.HunQiSuit, vessel.HunQiStar, vessel.HunQiExp);
        }

        private static void Ask(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_GET_HUNQI_DATA, connection.Server.Store.Read(role, r => Stage(r.Vessel)));
            }
        }

        private static void Smelt(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            string[] ids = request.Field(1).Split(',', StringSplitOptions.RemoveEmptyEntries);
            List<SCModGoods> changes = new List<SCModGoods>();
            int result = Smelted;
            connection.Server.Store.Change(role, r =>
            {
                List<XElement> rows = Rows();
                int maxSuit = rows.Select(x => ConfigRows.Int(x, "JieShu")).DefaultIfEmpty(0).Max();
                int maxStar = rows.Select(x => ConfigRows.Int(x, "Level")).DefaultIfEmpty(0).Max();
                VesselRecord vessel = r.Vessel;
                List<Store.Goods> goods = ids.Select(id => r.Goods.FirstOrDefault(g => g.Id.ToString() == id && g.Site == Leader.BagSite && g.Using == 0)).ToList();
                if (ids.Length == 0)
                {
                    result = NoIds;
                }
                else if (goods.Any(g => g == null || Growb.GoodsRow(g.GoodsID) == null || Growb.GoodsRow(g.GoodsID).BeiBaoType != EquipmentTab))
                {
                    result = NotHeld;
                }
                else if (vessel.HunQiSuit == maxSuit && vessel.HunQiStar == maxStar)
                {
                    result = AtLast;
                }
                if (result != Smelted)
                {
                    return;
                }
                foreach (Store.Goods piece in goods)
                {
                    vessel.HunQiExp += Growb.GoodsRow(piece.GoodsID).ChangeJinYuan * piece.GCount;
                    r.Goods.Remove(piece);
                    changes.Add(Goods.Change(r.RoleID, (int)ModGoodsTypes.ModValue, piece, 0));
                }
                XElement row = Row(vessel.HunQiSuit, vessel.HunQiStar);
                while (row != null && vessel.HunQiExp >= ConfigRows.Int(row, "Exp") && !(vessel.HunQiSuit == maxSuit && vessel.HunQiStar == maxStar))
                {
                    vessel.HunQiExp -= ConfigRows.Int(row, "Exp");
                    if (vessel.HunQiStar < maxStar)
                    {
                        vessel.HunQiStar++;
                    }
                    else
                    {
                        vessel.HunQiSuit++;
                        vessel.HunQiStar = 0;
                    }
                    row = Row(vessel.HunQiSuit, vessel.HunQiStar);
                }
                if (vessel.HunQiSuit == maxSuit && vessel.HunQiStar == maxStar)
                {
                    vessel.HunQiExp = 0;
                }
            });
            Growth.Send(connection, changes);
            connection.Send(TCPGameServerCmds.CMD_SPR_HUNQI_LVL_UP, result + ":" + connection.Server.Store.Read(role, r => Stage(r.Vessel)));
        }
    }
}
