// Stand-in for the game's servers: the synthesis window's two advances, each of three goods of the bag made into the
// goods their goods' row names, on the client's rows.
// - The archangel weapon (CMD_SPR_MUEQUIPUPGRADE roleID:id1:id2:id3:id1): three weapons of the bag whose goods' rows
//   name the same JinJie, the goods they become; Config/AnglesWeapon.xml's row of that goods (AnglesWeaponID) gives
//   the cost, Cost of MoneyType (1 bound gold, Money1; 8 gold, YinLiang), and the new weapon's grooves (BaoShiChange
//   "colour,count"). The three go, the new weapon comes in their first's grid with the highest strengthening level of
//   the three. Answers 1, else a code of the client's EquipAdvanceResult (-4 not in the bag, -23 no row, -24 money
//   short), which DaTianShiLogic.HandJinJie takes.
// - The equipment (CMD_SPR_EQUIP_ADVANCE roleID:id1:id2:id3): three of the same goods of the bag whose row names
//   NewJinJie, the goods they become; Config/EquipAdvance.xml's row of that goods' SuitID gives the cost, CostNum of
//   MoneyType, and the goods of the occupation the goods are for (JSneedgoods, FSneedgoods, GSneedgoods, MJneedgoods,
//   else SDneedgoods, "goodsID,count"), as the client's window reads them. Answers result:newDbId, 1 done, else -4,
//   -23, -24 or -26 (goods short), which HeChengEquipLogic.HandJinJie takes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Advance : ICommandArea
    {
        private const int Done = (int)PlayZone.EquipAdvanceResult.Success;
        private const int NotInBag = (int)PlayZone.EquipAdvanceResult.NotInBag;
        private const int NoRow = (int)PlayZone.EquipAdvanceResult.JinJieDataNotHave;
        private const int NeedMoney = (int)PlayZone.EquipAdvanceResult.NeedMoney;
        private const int NeedGoods = (int)PlayZone.EquipAdvanceResult.NeedGoods;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_MUEQUIPUPGRADE, WeaponAdvance);
            table.Add(TCPGameServerCmds.CMD_SPR_EQUIP_ADVANCE, EquipAdvance);
        }

        /// <summary>
        /// The three goods the request names (fields 1 to 3), each in the bag and not worn; null when one is not.
        /// </summary>
        private static List<Store.Goods> Three(Store.Role role, Request request)
        {
            List<Store.Goods> goods = new List<Store.Goods>();
            for (int i = 1; i <= 3; i++)
            {
                long id;
                Store.Goods one = long.TryParse(request.Field(i), out id) ? role.Goods.FirstOrDefault(g => g.Id == id && g.Site == Leader.BagSite && g.Using == 0) : null;
                if (one == null || goods.Contains(one))
                {
                    return null;
                }
                goods.Add(one);
            }
            return goods;
        }

        /// <summary>
        /// What an advance came to: its result, the goods changes and the goods made.
        /// </summary>
        private sealed class Outcome
        {
            public int Result = Done;

            public readonly List<SCModGoods> Changes = new List<SCModGoods>();

            public Store.Goods Made;
        }

        /// <summary>
        /// Pays an advance under the store's lock: its money (Award.Take's currency of the cost type)
        /// and its goods; false, taking nothing, with the outcome's result NeedMoney or NeedGoods when the role lacks them.
        /// </summary>
        private static bool Pay(Store.Role role, int moneyType, int cost, List<KeyValuePair<int, int>> needs, Outcome outcome)
        {
            if (Award.Money(role, moneyType) < cost)
            {
                outcome.Result = NeedMoney;
                return false;
            }
            List<SCModGoods> taken = Growth.Take(role, needs);
            if (taken == null)
            {
                outcome.Result = NeedGoods;
                return false;
            }
            outcome.Changes.AddRange(taken);
            Award.Take(role, moneyType, cost);
            return true;
        }

        /// <summary>
        /// The three goods taken out of the bag (their changes) and the goods they become put in the first's grid.
        /// </summary>
        private static void Make(Connection connection, Store.Role role, List<Store.Goods> three, int goodsID, string jewellist, Outcome outcome)
        {
            foreach (Store.Goods one in three)
            {
                role.Goods.Remove(one);
                outcome.Changes.Add(Goods.Change(role.RoleID, (int)ModGoodsTypes.ModValue, one, 0));
            }
            outcome.Made = new Store.Goods { Id = connection.Server.Store.NewGoodsID(), GoodsID = goodsID, GCount = 1, Site = Leader.BagSite, BagIndex = three[0].BagIndex, Binding = three.Max(g => g.Binding), ForgeLevel = three.Max(g => g.ForgeLevel), Jewellist = jewellist };
            role.Goods.Add(outcome.Made);
        }

        /// <summary>
        /// Serves an advance: the rule on the role and the three goods the request names (null when one is not in the
        /// bag) under the store's lock, then the goods changes, the goods made and the answer.
        /// </summary>
        private static void Serve(Connection connection, Request request, string what, Action<Store.Role, List<Store.Goods>, Outcome> rule, Func<Outcome, string> answer)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            Outcome outcome = new Outcome();
            connection.Server.Store.Change(role, r => rule(r, Three(r, request), outcome));
            connection.Server.Log("{0} -> {1}: role {2}'s {3} advance: {4}", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, what, outcome.Made != null ? "goods " + outcome.Made.GoodsID + " made" : "refused " + outcome.Result);
            Growth.Send(connection, outcome.Changes);
            if (outcome.Made != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_ADD_GOODS, Leader.ToGoodsData(outcome.Made));
            }
            connection.Send((TCPGameServerCmds)request.CmdId, answer(outcome));
        }

        /// <summary>
        /// A weapon's grooves: count grooves of the colour of "colour,count".
        /// </summary>
        private static string Grooves(string change)
        {
            string[] parts = (change ?? string.Empty).Split(',');
            int colour, count;
            if (parts.Length != 2 || !int.TryParse(parts[0], out colour) || !int.TryParse(parts[1], out count) || count <= 0)
            {
                return string.Empty;
            }
            return string.Join("|", Enumerable.Repeat(colour.ToString(), count));
        }

        private static void WeaponAdvance(Connection connection, Request request)
        {
            Serve(connection, request, "archangel weapon", (r, three, outcome) =>
            {
                GoodVO first = three != null ? Growb.GoodsRow(three[0].GoodsID) : null;
                if (first == null || first.JinJie <= 0 || three.Any(g => Growb.GoodsRow(g.GoodsID) == null || Growb.GoodsRow(g.GoodsID).JinJie != first.JinJie))
                {
                    outcome.Result = NotInBag;
                    return;
                }
                XElement row = Growb.Rows("Config/AnglesWeapon.xml").FirstOrDefault(x => Growb.Int(x, "AnglesWeaponID") == first.JinJie);
                if (row == null || Growb.GoodsRow(first.JinJie) == null)
                {
                    outcome.Result = NoRow;
                }
                else if (Pay(r, Growb.Int(row, "MoneyType"), Growb.Int(row, "Cost"), new List<KeyValuePair<int, int>>(), outcome))
                {
                    Make(connection, r, three, first.JinJie, Grooves(Growb.Text(row, "BaoShiChange")), outcome);
                }
            }, outcome => outcome.Result.ToString());
        }

        /// <summary>
        /// The column of Config/EquipAdvance.xml that names the goods an advance takes for goods of this occupation, as
        /// the client's EquipAdvanceVO.GetGoodDataByOcc reads it.
        /// </summary>
        private static string NeedColumn(int occupation)
        {
            // By OccupationType: ZhanShi, FaShi, GongJianShou, MengJiangShi; any other the last column.
            string[] columns = { "JSneedgoods", "FSneedgoods", "GSneedgoods", "MJneedgoods" };
            return occupation >= 0 && occupation < columns.Length ? columns[occupation] : "SDneedgoods";
        }

        /// <summary>
        /// The advanced equipment's grooves: the row's column of its category ("colour,count"), as the client's
        /// EquipAdvanceVO.GetEquipBaoShi reads it.
        /// </summary>
        private static string GroovesOf(XElement row, GoodVO target)
        {
            int c = target.Categoriy;
            string column = c == (int)EquipCategoriy.Helmet ? "Helmet"
                : c >= (int)EquipCategoriy.Gun && c < (int)EquipCategoriy.MaxCategoriy ? "FWeapon"
                : c >= (int)EquipCategoriy.Weapon && c < (int)EquipCategoriy.Gun ? "SorDWeapon"
                : Enum.GetName(typeof(EquipCategoriy), c);
            return column != null ? Grooves(Growb.Text(row, column)) : string.Empty;
        }

        private static void EquipAdvance(Connection connection, Request request)
        {
            Serve(connection, request, "equipment", (r, three, outcome) =>
            {
                GoodVO first = three != null ? Growb.GoodsRow(three[0].GoodsID) : null;
                if (first == null || first.NewJinJie <= 0 || three.Any(g => g.GoodsID != first.ID))
                {
                    outcome.Result = NotInBag;
                    return;
                }
                GoodVO target = Growb.GoodsRow(first.NewJinJie);
                XElement row = target != null ? Growb.Rows("Config/EquipAdvance.xml").FirstOrDefault(x => Growb.Int(x, "SuitID") == target.SuitID) : null;
                if (row == null)
                {
                    outcome.Result = NoRow;
                }
                else if (Pay(r, Growb.Int(row, "MoneyType"), Growb.Int(row, "CostNum"), Growth.Costs(Growb.Text(row, NeedColumn(first._ToOccupation))), outcome))
                {
                    Make(connection, r, three, target.ID, GroovesOf(row, target), outcome);
                }
            }, outcome => outcome.Result + ":" + (outcome.Made != null ? outcome.Made.Id : 0));
        }
    }
}
