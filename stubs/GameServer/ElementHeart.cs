// Stand-in for the game's servers: the element heart (the pets' tab 428). Its hearts are goods kept at the hearts' bag
// (site 3000, a grid each) and the slots (3001); begin game gives them as RoleData's ElementHeartList and
// UsingElementHeartList, out of the bag, with the summons' powder (ElementPowderMoney; the seed's). The slots
// (CMD_SPR_ELEMENT_HEART_QUERY_INFO roleID) answer ElementHeartQueryInfoRes, ten entries of ElementHeartPosCost.xml's
// rows 1 to 10, 1 open: reached by the role's level and free (no Cost) or opened. A slot's opening
// (CMD_SPR_ELEMENT_HEART_POS_OPEN roleID:pos) takes the row's Cost ("type,amount": 1 gold, 2 diamonds) and answers
// result:pos (0 opened; -1 no such slot, opened already or the level short; -2 too little money). A summon
// (CMD_SPR_ELEMENT_HEART_REFINE roleID:type) reads Config/Fairy/RefineType.xml: the single (0) takes the stage's
// RefineCost of powder and CostJinBi of gold and gives its DropID heart, then the stage moves up by its SuccessRate
// (else back to 1); the ten (1) does that ten times, as long as the powder lasts; the direct (2) takes row 6's
// ZuanShiCost of diamonds and gives its heart, the stage kept. Each heart goes to the first free grid of the hearts'
// bag (ElementBagNum); it answers ElementHeartRefine: each heart with the stage after it (CurrPos), ErrCode 0, or -1
// too little powder or diamonds, -2 the hearts' bag full (nothing given).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class ElementHeart : ICommandArea
    {
        public const int HeartsBag = 3000;
        public const int HeartSlots = 3001;

        private const int Slots = 10;
        private const int DirectRow = 6;
        private const int TenTimes = 10;

        // The summons' types and the answers' codes.
        private const int Ten = 1;
        private const int Direct = 2;
        private const int TooLittle = -1;
        private const int BagFull = -2;
        private const int NoSuchSlot = -1;
        private const int SlotTooLittle = -2;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_ELEMENT_HEART_QUERY_INFO, Query);
            table.Add(TCPGameServerCmds.CMD_SPR_ELEMENT_HEART_POS_OPEN, OpenSlot);
            table.Add(TCPGameServerCmds.CMD_SPR_ELEMENT_HEART_REFINE, Summon);
        }

        /// <summary>
        /// The hearts out of the bag's list, into the hearts' bag and the slots; the powder.
        /// </summary>
        public static void Fill(Store.Role role, RoleData data)
        {
            data.GoodsDataList.RemoveAll(g => g.Site == HeartsBag || g.Site == HeartSlots);
            data.ElementHeartList = role.Goods.Where(g => g.Site == HeartsBag).Select(g => Growb.ToGoodsData(role, g)).ToList();
            data.UsingElementHeartList = role.Goods.Where(g => g.Site == HeartSlots).Select(g => Growb.ToGoodsData(role, g)).ToList();
            data.ElementPowderMoney = role.Growb.ElementPowder;
        }

        private static List<int> SlotsOf(Store.Role role)
        {
            List<int> slots = new List<int>();
            for (int pos = 1; pos <= Slots; pos++)
            {
                XElement row = SlotRow(pos);
                bool open = row != null && role.Level >= Growb.Int(row, "NeesLevel") && (string.IsNullOrEmpty(Growb.Text(row, "Cost")) || role.Growb.HeartSlots.Contains(pos));
                slots.Add(open ? 1 : 0);
            }
            return slots;
        }

        private static XElement SlotRow(int pos)
        {
            return Growb.Rows("ElementHeartPosCost.xml").FirstOrDefault(x => Growb.Int(x, "ID") == pos);
        }

        /// <summary>
        /// roleID: the ten slots, open (1) or locked (0).
        /// </summary>
        private static void Query(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            List<int> slots = connection.Server.Store.Read(role, SlotsOf);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_ELEMENT_HEART_QUERY_INFO, new ElementHeartQueryInfoRes { ElementHeartPos = slots });
        }

        /// <summary>
        /// roleID:pos: a locked slot the role's level reaches, opened for its Cost.
        /// </summary>
        private static void OpenSlot(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int pos = request.IntField(1);
            int result = NoSuchSlot;
            connection.Server.Store.Change(role, r =>
            {
                XElement row = SlotRow(pos);
                string[] cost = row != null ? Growb.Text(row, "Cost").Split(',') : null;
                if (row == null || cost.Length != 2 || r.Level < Growb.Int(row, "NeesLevel") || SlotsOf(r)[pos - 1] == 1)
                {
                    return;
                }
                if (!Award.Take(r, cost[0] == "2" ? (int)MoneyTypes.YuanBao : (int)MoneyTypes.TongQian, int.Parse(cost[1])))
                {
                    result = SlotTooLittle;
                    return;
                }
                r.Growb.HeartSlots.Add(pos);
                result = 0;
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_ELEMENT_HEART_POS_OPEN, result + ":" + pos);
        }

        /// <summary>
        /// roleID:type: the hearts a single, ten or direct summon gives.
        /// </summary>
        private static void Summon(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int type = request.IntField(1);
            List<XElement> rows = Growb.Rows("Config/Fairy/RefineType.xml").ToList();
            int bagGrids;
            int.TryParse(Growb.Param("ElementBagNum"), out bagGrids);
            ElementHeartRefine answer = new ElementHeartRefine { EhGoods = new List<ElementHeartRefineGoods>() };
            connection.Server.Store.Change(role, r =>
            {
                int times = type == Ten ? TenTimes : 1;
                for (int i = 0; i < times; i++)
                {
                    int stage = Math.Max(1, r.Growb.HeartStage);
                    XElement row = rows.FirstOrDefault(x => Growb.Int(x, "ID") == (type == Direct ? DirectRow : stage));
                    if (row == null)
                    {
                        break;
                    }
                    bool lacking = type == Direct ? r.UserMoney < Growb.Int(row, "ZuanShiCost")
                        : r.Growb.ElementPowder < Growb.Int(row, "RefineCost") || r.Money1 < Growb.Int(row, "CostJinBi");
                    int grid = Leader.FreeGrid(r, HeartsBag, bagGrids);
                    if (lacking || grid < 0)
                    {
                        answer.ErrCode = answer.EhGoods.Count > 0 ? 0 : lacking ? TooLittle : BagFull;
                        break;
                    }
                    if (type == Direct)
                    {
                        Award.Take(r, (int)MoneyTypes.YuanBao, Growb.Int(row, "ZuanShiCost"));
                    }
                    else
                    {
                        r.Growb.ElementPowder -= Growb.Int(row, "RefineCost");
                        r.Money1 -= Growb.Int(row, "CostJinBi");
                        double rate;
                        double.TryParse(Growb.Text(row, "SuccessRate"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out rate);
                        bool up = RandomNumberGenerator.GetInt32(1000) < rate * 1000 && rows.Any(x => Growb.Int(x, "ID") == stage + 1 && stage + 1 < DirectRow);
                        r.Growb.HeartStage = up ? stage + 1 : 1;
                    }
                    Store.Goods heart = new Store.Goods { Id = connection.Server.Store.NewGoodsID(), GoodsID = Growb.Int(row, "DropID"), GCount = 1, Site = HeartsBag, BagIndex = grid };
                    r.Goods.Add(heart);
                    answer.EhGoods.Add(new ElementHeartRefineGoods { CurrPos = Math.Max(1, r.Growb.HeartStage), EHGoods = Growb.ToGoodsData(r, heart) });
                }
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_ELEMENT_HEART_REFINE, answer);
        }
    }
}
