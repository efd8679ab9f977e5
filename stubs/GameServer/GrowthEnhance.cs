// Stand-in for the game's servers: the enhancement windows' other actions on the role's equipment (each piece's append
// level and attributes, refined attributes and awakening kept in the store with it) and the client's config tables:
// the append (867: the next level of Config/EquipZhuiJia.xml for its material and money, answered with the piece;
// 888: that level's attributes, EquipZhuiJiaNextLvProps) and the refining (15125: the attributes of the piece's row of
// Config/JingLianShuXing.xml rolled for its material and money, answered RefiningResult; 15126: those saved, answered
// with the piece), the inheritance (1949: what one piece has risen to passed on to another for the diamonds the rows
// set, answered EquipInheritResult), the tempering (15166: goods of the bag turned into power by Config/EquipTiLian.xml,
// answered GoodsTiLianResultProto), the awakening (15168: the next level of Config/EquipJueXing.xml for its goods,
// money and power, answered EquipAwakeResultProto) and the inscriptions' recycling (15062: the inscriptions of
// Config/Epigraph.xml chosen for their RecoveryForMoney, answered with its result).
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
        // The tempering's and the awakening's results (EquipRefineData.DualErrorCodeByEquipAwaken): done, nothing chosen,
        // no such goods (or not one to temper), short of the strengthening level, the highest level, money or power
        // short, goods short.
        private const int AwakeDone = 0;
        private const int AwakeNoSelect = -5;
        private const int AwakeNoFind = -8;
        private const int AwakeForgeShort = -10;
        private const int AwakeLevelMax = -11;
        private const int AwakeNoMoney = -12;
        private const int AwakeNoGoods = -13;

        private static readonly System.Random s_Random = new System.Random();

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_EQUIPAPPEND, Append);
            table.Add(TCPGameServerCmds.CMD_SPR_EQUIPAPPEND_NEXTPROPS, AppendNextProps);
            table.Add(TCPGameServerCmds.CMD_SPR_EQUIPREFINING, Refine);
            table.Add(TCPGameServerCmds.CMD_SPR_EQUIPREFINING_SAVE, SaveRefining);
            table.Add(TCPGameServerCmds.CMD_SPR_EQUIPINHERIT, Inherit);
            table.Add(TCPGameServerCmds.CMD_EQUIPAWAKE_TILIAN, Temper);
            table.Add(TCPGameServerCmds.CMD_EQUIPAWAKE, Awaken);
            table.Add(TCPGameServerCmds.CMD_SPR_EPIGRAPH_RECYCLE, Recycle);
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
        /// money ("currency,amount") and gives the piece the level and its attributes. Sends the goods changes, then the piece as it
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
                if (row != null && (changes = Pay(r, ConfigRows.Str(row, "MaterialCost"), ConfigRows.Str(row, "CurrencyCost"))) != null)
                {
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

        /// <summary>
        /// roleID:costType:dbId:bound. The piece's refining row (Config/JingLianShuXing.xml, ID its goods' JingLianID)
        /// takes its NeedGoods and its NeedJinBi (Money1) for gold, 0, else its NeedZuanShi (UserMoney), and rolls each
        /// attribute of its JinBiShuXing or, for diamonds, ZuanShiShuXing ("attribute,min,max,cap,power") between min
        /// and max, the attribute staying within cap times the quality's JingLianXiShu. The rolls wait to be saved, or
        /// for the ten-diamond refining, 2, are added at once. Sends the goods changes, then RefiningResult: the rolls
        /// (none when refused) and the cost type.
        /// </summary>
        private static void Refine(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            long dbId;
            if (role == null || !long.TryParse(request.Field(2), out dbId))
            {
                return;
            }
            int costType = request.IntField(1);
            RefiningResult result = new RefiningResult { props = new Dictionary<long, double>(), refiningType = costType };
            List<SCModGoods> changes = null;
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == dbId);
                GoodVO vo = goods != null ? Growb.GoodsRow(goods.GoodsID) : null;
                XElement row = vo != null ? ConfigRows.Row("Config/JingLianShuXing.xml", "JingLianShuXing", vo.JingLianID) : null;
                int gold = costType == 0 ? ConfigRows.Int(row, "NeedJinBi") : 0;
                int diamonds = costType == 0 ? 0 : ConfigRows.Int(row, "NeedZuanShi");
                if (row == null || r.Money1 < gold || r.UserMoney < diamonds || (changes = Growth.Take(r, Growth.Costs(ConfigRows.Str(row, "NeedGoods")))) == null)
                {
                    return;
                }
                r.Money1 -= gold;
                Award.Take(r, (int)MoneyTypes.YuanBao, diamonds);
                string[] factors = ConfigRows.SystemParam("JingLianXiShu").Split(',');
                double factor = vo.GoodsQuality < factors.Length ? double.Parse(factors[vo.GoodsQuality]) : 1;
                foreach (string entry in ConfigRows.Str(row, costType == 0 ? "JinBiShuXing" : "ZuanShiShuXing").Split(';'))
                {
                    string[] f = entry.Split(',');
                    long attribute = long.Parse(f[0]);
                    double held;
                    goods.RefiningProps.TryGetValue(attribute, out held);
                    int roll = s_Random.Next(int.Parse(f[1]), int.Parse(f[2]) + 1);
                    result.props[attribute] = System.Math.Min(roll, (int)(double.Parse(f[3]) * factor) - held);
                }
                if (costType == (int)JingLianCostType.TenDiamond)
                {
                    foreach (KeyValuePair<long, double> roll in result.props)
                    {
                        double held;
                        goods.RefiningProps.TryGetValue(roll.Key, out held);
                        goods.RefiningProps[roll.Key] = held + roll.Value;
                    }
                }
                else
                {
                    goods.RefiningNoSave = new Dictionary<long, double>(result.props);
                }
            });
            Growth.Send(connection, changes);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_EQUIPREFINING, result);
        }

        /// <summary>
        /// roleID:dbId. The piece's rolled attributes are added to its refined ones. Sends the piece as it stands.
        /// </summary>
        private static void SaveRefining(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            long dbId;
            if (role == null || !long.TryParse(request.Field(1), out dbId))
            {
                return;
            }
            GoodsData piece = null;
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == dbId);
                if (goods == null)
                {
                    return;
                }
                foreach (KeyValuePair<long, double> roll in goods.RefiningNoSave)
                {
                    double held;
                    goods.RefiningProps.TryGetValue(roll.Key, out held);
                    goods.RefiningProps[roll.Key] = held + roll.Value;
                }
                goods.RefiningNoSave.Clear();
                piece = Leader.ToGoodsData(goods);
            });
            if (piece != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_EQUIPREFINING_SAVE, piece);
            }
        }

        /// <summary>
        /// Takes the goods ("goodsID,count|...") and the money ("currency,amount", a currency GrowthSynthesis.ChangeMoney
        /// names; none when empty) of a cost when the role holds both: the goods changes; null, taking nothing, when it
        /// does not.
        /// </summary>
        private static List<SCModGoods> Pay(Store.Role role, string goods, string money)
        {
            if (!string.IsNullOrEmpty(money) && !GrowthSynthesis.ChangeMoney(role, Nth(money, 0), -Nth(money, 1)))
            {
                return null;
            }
            List<SCModGoods> changes = Growth.Take(role, Growth.Costs(goods));
            if (changes == null && !string.IsNullOrEmpty(money))
            {
                GrowthSynthesis.ChangeMoney(role, Nth(money, 0), Nth(money, 1));
            }
            return changes;
        }

        /// <summary>
        /// The number at place i of a comma-separated value; 0 past its end.
        /// </summary>
        private static int Nth(string text, int i)
        {
            string[] fields = (text ?? string.Empty).Split(',');
            int value;
            return i >= 0 && i < fields.Length && int.TryParse(fields[i], out value) ? value : 0;
        }

        /// <summary>
        /// roleID:leftDbId:rightDbId:diamonds:type. The left piece passes on to the right one what the type names (as
        /// Inherit_Type: 0 the strengthening, 1 the append, 2 both, from 4 on the sum of strengthening 1, append 2,
        /// refining 4 and awakening 8) and keeps none of it, for the diamonds the rows set for the left piece
        /// (SystemParams ChuanChengXiaoHaoZhuanShi by its strengthening level, the second field of its append level's
        /// InheritanceCost, JingLianChuanChengZhuanShi by its SuitID from 1, the InheritCost of its awakening level's row
        /// of Config/EquipJueXing.xml), bound diamonds (Gold) first. Sends EquipInheritResult: 1 done, 0 refused (a piece
        /// missing, the diamonds short), and both pieces as they stand.
        /// </summary>
        private static void Inherit(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            long leftId, rightId;
            if (role == null || !long.TryParse(request.Field(1), out leftId) || !long.TryParse(request.Field(2), out rightId))
            {
                return;
            }
            int type = request.IntField(4);
            int bits = type < 3 ? type + 1 : type;
            EquipInheritResult result = null;
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods left = r.Goods.FirstOrDefault(g => g.Id == leftId);
                Store.Goods right = r.Goods.FirstOrDefault(g => g.Id == rightId);
                if (left == null || right == null || left == right)
                {
                    return;
                }
                result = new EquipInheritResult();
                string awaken = ConfigRows.Str(ConfigRows.Row("Config/EquipJueXing.xml", "EquipJueXing", left.EquipAwakeLevel, "JueXingLevel"), "InheritCost");
                int diamonds = ((bits & 1) != 0 ? Nth(ConfigRows.SystemParam("ChuanChengXiaoHaoZhuanShi"), left.ForgeLevel) : 0)
                    + ((bits & 2) != 0 ? Nth(ConfigRows.Str(ConfigRows.Row("Config/EquipZhuiJia.xml", "ZhuiJia", left.AppendPropLev), "InheritanceCost"), 1) : 0)
                    + ((bits & 4) != 0 ? Nth(ConfigRows.SystemParam("JingLianChuanChengZhuanShi"), Growb.GoodsRow(left.GoodsID).SuitID - 1) : 0)
                    + ((bits & 8) != 0 ? Nth(awaken, awaken.Contains(",") ? 1 : 0) : 0);
                if (r.Gold + r.UserMoney >= diamonds)
                {
                    int bound = System.Math.Min(r.Gold, diamonds);
                    r.Gold -= bound;
                    Award.Take(r, (int)MoneyTypes.YuanBao, diamonds - bound);
                    if ((bits & 1) != 0)
                    {
                        right.ForgeLevel = left.ForgeLevel;
                        left.ForgeLevel = 0;
                    }
                    if ((bits & 2) != 0)
                    {
                        right.AppendPropLev = left.AppendPropLev;
                        right.ZhuiJiaDic = left.ZhuiJiaDic;
                        left.AppendPropLev = 0;
                        left.ZhuiJiaDic = null;
                    }
                    if ((bits & 4) != 0)
                    {
                        right.RefiningProps = left.RefiningProps;
                        left.RefiningProps = new Dictionary<long, double>();
                    }
                    if ((bits & 8) != 0)
                    {
                        right.EquipAwakeLevel = left.EquipAwakeLevel;
                        left.EquipAwakeLevel = 0;
                    }
                    result.Result = 1;
                }
                result.LeftGoods = Leader.ToGoodsData(left);
                result.RightGoods = Leader.ToGoodsData(right);
            });
            if (result != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_EQUIPINHERIT, result);
            }
        }

        /// <summary>
        /// The power a goods gives when tempered from a tab (1 the role's equipment): the TiLianBasics of the row of
        /// Config/EquipTiLian.xml for its suit and that tab, times the TLParam at its quality (1 when none); null for goods
        /// none of whose rows fits, worn or awakened, or of a quality SystemParams EquipTL_QualityLimit does not list (4
        /// and 5 when it lists none).
        /// </summary>
        private static float? TemperPower(Store.Goods goods, int tab)
        {
            GoodVO vo = Growb.GoodsRow(goods.GoodsID);
            string qualities = ConfigRows.SystemParam("EquipTL_QualityLimit");
            List<string> listed = (qualities.Contains(",") ? qualities : "4,5").Split(',').ToList();
            XElement row = vo != null ? ConfigRows.Rows("Config/EquipTiLian.xml", "EquipTiLian").FirstOrDefault(x => ConfigRows.Int(x, "EquipSuitID") == vo.SuitID && ConfigRows.Int(x, "EquipType") == tab) : null;
            if (row == null || goods.Using != 0 || goods.Site != Leader.BagSite || goods.EquipAwakeLevel > 0 || !listed.Contains(vo.GoodsQuality.ToString()))
            {
                return null;
            }
            string[] factors = ConfigRows.Str(row, "TLParam").Split(',');
            float factor;
            return float.Parse(ConfigRows.Str(row, "TiLianBasics")) * (vo.GoodsQuality < factors.Length && float.TryParse(factors[vo.GoodsQuality], out factor) ? System.Math.Max(factor, 0) : 1);
        }

        /// <summary>
        /// GoodsTiLianProto (the tab, the goods chosen). Every goods chosen, when each is one to temper (TemperPower),
        /// leaves the bag and adds its power to the role's. Sends the goods changes, the role's power
        /// (CMD_EQUIPPOWER_CHANGE roleID:power:1), then GoodsTiLianResultProto: 0, the goods and the power added; or -5
        /// none chosen, -8 one not to temper.
        /// </summary>
        private static void Temper(Connection connection, Request request)
        {
            GoodsTiLianProto temper = DataHelperEx.BytesToObject<GoodsTiLianProto>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = temper != null ? Leader.Of(connection, temper.rid, request) : null;
            if (role == null)
            {
                return;
            }
            List<long> chosen = temper.dbids ?? new List<long>();
            GoodsTiLianResultProto result = new GoodsTiLianResultProto { errorCode = chosen.Count == 0 ? AwakeNoSelect : AwakeNoFind, dbids = chosen };
            List<SCModGoods> changes = new List<SCModGoods>();
            int power = 0;
            connection.Server.Store.Change(role, r =>
            {
                List<Store.Goods> goods = r.Goods.Where(g => chosen.Contains(g.Id)).ToList();
                List<float?> powers = goods.Select(g => TemperPower(g, temper.equipType)).ToList();
                if (chosen.Count == 0 || goods.Count != chosen.Distinct().Count() || powers.Any(p => p == null))
                {
                    return;
                }
                foreach (Store.Goods g in goods)
                {
                    r.Goods.Remove(g);
                    changes.Add(Goods.Change(r.RoleID, (int)ModGoodsTypes.ModValue, g, 0));
                }
                result.addEquipPower = (int)powers.Sum(p => p.Value);
                r.Growth.EquipPower += result.addEquipPower;
                power = r.Growth.EquipPower;
                result.errorCode = AwakeDone;
            });
            Growth.Send(connection, changes);
            if (result.errorCode == AwakeDone)
            {
                connection.Send(TCPGameServerCmds.CMD_EQUIPPOWER_CHANGE, string.Join(":", role.RoleID, power, 1));
            }
            connection.SendProto(TCPGameServerCmds.CMD_EQUIPAWAKE_TILIAN, result);
        }

        /// <summary>
        /// roleID:dbId. The piece, of the SuitID and strengthening level SystemParams EquipJueXingLimit ("suit,forge")
        /// asks at least, rises to the next awakening level of Config/EquipJueXing.xml (JueXingLevel its own + 1) when the
        /// role's god-head step reaches the row's ShenGeLimit: its Material goods, its CostMoney ("currency,amount") and
        /// its CostTiLianZhi of the role's power are taken, and the piece's strengthening goes back to 0. Sends the goods
        /// changes, the role's power, then EquipAwakeResultProto: 0, the piece and its level; or -8 no such piece, -10 its
        /// suit or strengthening short, -11 no next level (or the god-head short of it), -12 money or power short, -13
        /// goods short.
        /// </summary>
        private static void Awaken(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            long dbId;
            if (role == null || !long.TryParse(request.Field(1), out dbId))
            {
                return;
            }
            EquipAwakeResultProto result = new EquipAwakeResultProto { dbid = dbId, errorCode = AwakeNoFind };
            List<SCModGoods> changes = null;
            int power = 0;
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == dbId);
                GoodVO vo = goods != null ? Growb.GoodsRow(goods.GoodsID) : null;
                if (vo == null)
                {
                    return;
                }
                result.awakeLevel = goods.EquipAwakeLevel;
                string limit = ConfigRows.SystemParam("EquipJueXingLimit");
                XElement row = ConfigRows.Row("Config/EquipJueXing.xml", "EquipJueXing", goods.EquipAwakeLevel + 1, "JueXingLevel");
                int cost = ConfigRows.Int(row, "CostTiLianZhi");
                if (vo.SuitID < Nth(limit, 0) || goods.ForgeLevel < Nth(limit, 1))
                {
                    result.errorCode = AwakeForgeShort;
                }
                else if (row == null || r.Growb.GodHeadLevel < ConfigRows.Int(row, "ShenGeLimit"))
                {
                    result.errorCode = AwakeLevelMax;
                }
                else if (r.Growth.EquipPower < cost)
                {
                    result.errorCode = AwakeNoMoney;
                }
                else if ((changes = Pay(r, ConfigRows.Str(row, "Material"), ConfigRows.Str(row, "CostMoney"))) == null)
                {
                    result.errorCode = Growth.Costs(ConfigRows.Str(row, "Material")).Any(c => Growth.Held(r, c.Key) < c.Value) ? AwakeNoGoods : AwakeNoMoney;
                }
                else
                {
                    r.Growth.EquipPower -= cost;
                    power = r.Growth.EquipPower;
                    goods.EquipAwakeLevel++;
                    goods.ForgeLevel = 0;
                    result.awakeLevel = goods.EquipAwakeLevel;
                    result.errorCode = AwakeDone;
                }
            });
            Growth.Send(connection, changes);
            if (result.errorCode == AwakeDone)
            {
                connection.Send(TCPGameServerCmds.CMD_EQUIPPOWER_CHANGE, string.Join(":", role.RoleID, power, 0));
            }
            connection.SendProto(TCPGameServerCmds.CMD_EQUIPAWAKE, result);
        }

        /// <summary>
        /// roleID:dbId,dbId,... The inscriptions chosen (goods of the bag a row of Config/Epigraph.xml names by GoodsID),
        /// when each is one, leave the bag for their rows' RecoveryForMoney ("currency,amount"). Sends the goods changes,
        /// then 0 done, or -1 refused (none chosen, one not an inscription of the bag).
        /// </summary>
        private static void Recycle(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            List<long> chosen = request.Field(1).Split(',').Select(f => { long id; return long.TryParse(f, out id) ? id : 0; }).Distinct().ToList();
            List<SCModGoods> changes = new List<SCModGoods>();
            int result = -1;
            connection.Server.Store.Change(role, r =>
            {
                List<Store.Goods> goods = r.Goods.Where(g => chosen.Contains(g.Id) && g.Site == Leader.BagSite && g.Using == 0).ToList();
                List<XElement> rows = goods.Select(g => ConfigRows.Row("Config/Epigraph.xml", "Epigraph", g.GoodsID, "GoodsID")).ToList();
                if (goods.Count == 0 || goods.Count != chosen.Count || rows.Any(x => x == null))
                {
                    return;
                }
                foreach (Store.Goods g in goods)
                {
                    string money = ConfigRows.Str(rows[goods.IndexOf(g)], "RecoveryForMoney");
                    GrowthSynthesis.ChangeMoney(r, Nth(money, 0), Nth(money, 1));
                    r.Goods.Remove(g);
                    changes.Add(Goods.Change(r.RoleID, (int)ModGoodsTypes.ModValue, g, 0));
                }
                result = 0;
            });
            Growth.Send(connection, changes);
            connection.Send(TCPGameServerCmds.CMD_SPR_EPIGRAPH_RECYCLE, result.ToString());
        }
    }
}
