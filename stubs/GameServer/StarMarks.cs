// Stand-in for the game's servers: the star marks' decompose and the gift of call money's window.
// - The decompose (CMD_GALAXY_STONE_RECYCLE GalaxyStoneRecycleProto): the marks of the marks' bag asked leave it and
//   give the role star sand (GalaxyMoney) by their Config/XingHenJiChu.xml row's QualityRecovery (the level part,
//   XingHenQHLevelUp.xml's, ships no rows: the marks here stay at level 0); the sand told as CMD_GALAXY_MONEY_CHANGE
//   roleID:money:1, given at begin game; answered GalaxyStoneRecycleResultProto (errorCode 0 and the marks' ids, else
//   Galaxy_Error's -1 no such mark in the bag).
// - The gift (CMD_GALAXY_BUY_GIFT roleID:count), as the system parameter XingZhuiZhiChenBuy
//   ("goods1,count|goods2,count|price") names it: count times its price a goods1 count, in bound diamonds (Gold) and
//   diamonds (UserMoney) for what they lack, as the window's check reads them; its goods (count times each) to the bag;
//   answered GalaxyBuyGiftProto (errorCode 0, else -3 short of diamonds, -12 the bag full, -1 a count under 1).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class StarMarks : ICommandArea
    {
        private const int Success = 0;
        private const int ParamsError = -1;
        private const int LackRes = -3;
        private const int BagNotEnough = -12;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_GALAXY_STONE_RECYCLE, Decompose);
            table.Add(TCPGameServerCmds.CMD_GALAXY_BUY_GIFT, BuyGift);
        }

        private static void Decompose(Connection connection, Request request)
        {
            GalaxyStoneRecycleProto ask = DataHelperEx.BytesToObject<GalaxyStoneRecycleProto>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = ask != null ? GrowthEquip.Playing(connection, request) : null;
            if (role == null)
            {
                return;
            }
            GalaxyStoneRecycleResultProto answer = new GalaxyStoneRecycleResultProto { dbids = new List<long>() };
            connection.Server.Store.Change(role, r =>
            {
                List<Store.Goods> marks = (ask.dbids ?? new List<long>()).Select(id => r.Goods.FirstOrDefault(g => g.Id == id && g.Site == Constellation.MarksBag)).ToList();
                if (marks.Count == 0 || marks.Any(g => g == null))
                {
                    answer.errorCode = ParamsError;
                    return;
                }
                foreach (Store.Goods mark in marks)
                {
                    XElement row = Growb.Rows("Config/XingHenJiChu.xml").FirstOrDefault(x => Growb.Int(x, "GoodsID") == mark.GoodsID);
                    r.Growb.GalaxyMoney += row != null ? Growb.Int(row, "QualityRecovery") : 0;
                    r.Goods.Remove(mark);
                    answer.dbids.Add(mark.Id);
                }
            });
            if (answer.errorCode == Success)
            {
                connection.Send(TCPGameServerCmds.CMD_GALAXY_MONEY_CHANGE, string.Join(":", role.RoleID, role.Growb.GalaxyMoney, 1));
            }
            connection.SendProto(TCPGameServerCmds.CMD_GALAXY_STONE_RECYCLE, answer);
        }

        private static int Number(string[] parts, int index, int field)
        {
            string[] items = index < parts.Length ? parts[index].Split(',') : new string[0];
            int value;
            return field < items.Length && int.TryParse(items[field], out value) ? value : -1;
        }

        private static void BuyGift(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int count = request.IntField(1);
            string[] gift = Growb.Param("XingZhuiZhiChenBuy").Split('|');
            int goods1 = Number(gift, 0, 0);
            int goods1Count = Number(gift, 0, 1);
            int goods2 = Number(gift, 1, 0);
            int goods2Count = Number(gift, 1, 1);
            long price = (long)Number(gift, 2, 0) * goods1Count * count;
            GalaxyBuyGiftProto answer = new GalaxyBuyGiftProto();
            List<Leader.Put> puts = new List<Leader.Put>();
            connection.Server.Store.Change(role, r =>
            {
                if (count < 1 || goods1 <= 0 || price < 0)
                {
                    answer.errorCode = ParamsError;
                    return;
                }
                if (r.Gold + (long)r.UserMoney < price)
                {
                    answer.errorCode = LackRes;
                    return;
                }
                if (!Award.HasRoom(r, goods2 > 0 ? 2 : 1))
                {
                    answer.errorCode = BagNotEnough;
                    return;
                }
                long bound = Math.Min(r.Gold, price);
                Award.Take(r, (int)MoneyTypes.BindYuanBao, bound);
                Award.Take(r, (int)MoneyTypes.ZuanShi, price - bound);
                puts.Add(Leader.PutInBag(connection.Server.Store, r, goods1, goods1Count * count, 1));
                if (goods2 > 0)
                {
                    puts.Add(Leader.PutInBag(connection.Server.Store, r, goods2, goods2Count * count, 1));
                }
            });
            foreach (Leader.Put put in puts.Where(p => p != null))
            {
                put.Tell(connection);
            }
            connection.SendProto(TCPGameServerCmds.CMD_GALAXY_BUY_GIFT, answer);
        }
    }
}
