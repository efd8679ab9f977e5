// Stand-in for the game's servers: the enhancement windows' other actions on the role's equipment (each piece's append
// level and attributes, refined attributes and awakening kept in the store with it) and the client's config tables:
// the append (867: the next level of Config/EquipZhuiJia.xml for its material and money, answered with the piece;
// 888: that level's attributes, EquipZhuiJiaNextLvProps).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class GrowthEnhance : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_EQUIPAPPEND, Append);
            table.Add(TCPGameServerCmds.CMD_SPR_EQUIPAPPEND_NEXTPROPS, AppendNextProps);
        }

        /// <summary>
        /// The piece's append level above its own, within the highest its quality takes (SystemParams
        /// ZhuiJiaQuality_LevelMax, by GoodsQuality): its row of Config/EquipZhuiJia.xml (ID the level); null for none.
        /// </summary>
        private static XElement NextAppendRow(Store.Goods goods)
        {
            GoodVO vo = Growb.GoodsRow(goods.GoodsID);
            string[] max = ConfigRows.SystemParam("ZhuiJiaQuality_LevelMax").Split(',');
            int highest;
            if (vo == null || vo.GoodsQuality < 0 || vo.GoodsQuality >= max.Length || !int.TryParse(max[vo.GoodsQuality], out highest) || goods.AppendPropLev >= highest)
            {
                return null;
            }
            return ConfigRows.Row("Config/EquipZhuiJia.xml", "ZhuiJia", goods.AppendPropLev + 1);
        }

        /// <summary>
        /// The attributes an append row gives the piece: its column named as EquipCategoriy names the piece's category
        /// (Helmet, Armor, ... Ring), "attribute,value,power".
        /// </summary>
        private static Dictionary<int, double> AppendProps(XElement row, Store.Goods goods)
        {
            GoodVO vo = Growb.GoodsRow(goods.GoodsID);
            string[] fields = ConfigRows.Str(row, ((EquipCategoriy)vo.Categoriy).ToString()).Split(',');
            int attribute;
            double value;
            Dictionary<int, double> props = new Dictionary<int, double>();
            if (fields.Length > 1 && int.TryParse(fields[0], out attribute) && double.TryParse(fields[1], out value))
            {
                props[attribute] = value;
            }
            return props;
        }

        /// <summary>
        /// category:dbId. The attributes of the piece's next append level (none past the highest).
        /// </summary>
        private static void AppendNextProps(Connection connection, Request request)
        {
            Store.Role role = GrowthEquip.Playing(connection, request);
            long dbId;
            if (role == null || !long.TryParse(request.Field(1), out dbId))
            {
                return;
            }
            EquipZhuiJiaNextLvProps props = connection.Server.Store.Read(role, r =>
            {
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == dbId);
                XElement row = goods != null ? NextAppendRow(goods) : null;
                return new EquipZhuiJiaNextLvProps { ZhuiJiaDic = row != null ? AppendProps(row, goods) : new Dictionary<int, double>() };
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_EQUIPAPPEND_NEXTPROPS, props);
        }

        /// <summary>
        /// category:dbId:bound. The piece's next append level takes the row's MaterialCost goods and its CurrencyCost
        /// money (Money1) and gives the piece the level and its attributes. Sends the goods changes, then the piece as it
        /// stands (GoodsData), raised or not.
        /// </summary>
        private static void Append(Connection connection, Request request)
        {
            Store.Role role = GrowthEquip.Playing(connection, request);
            long dbId;
            if (role == null || !long.TryParse(request.Field(1), out dbId))
            {
                return;
            }
            List<SCModGoods> changes = null;
            GoodsData piece = null;
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == dbId);
                if (goods == null)
                {
                    return;
                }
                XElement row = NextAppendRow(goods);
                string[] money = ConfigRows.Str(row, "CurrencyCost").Split(',');
                long cost = money.Length > 1 ? long.Parse(money[1]) : 0;
                if (row != null && r.Money1 >= cost && (changes = Growth.Take(r, Growth.Costs(ConfigRows.Str(row, "MaterialCost")))) != null)
                {
                    r.Money1 -= cost;
                    goods.AppendPropLev++;
                    goods.ZhuiJiaDic = AppendProps(row, goods);
                }
                piece = Leader.ToGoodsData(goods);
            });
            if (piece == null)
            {
                return;
            }
            Growth.Send(connection, changes);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_EQUIPAPPEND, piece);
        }
    }
}
