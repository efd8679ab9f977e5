// Stand-in for the game's servers: the direct-purchase store, the cross-server store and the new secret store, their
// offers the stand-in's own settings (AnswerRecord.cs: events.json). The direct-purchase offers
// (CMD_SPR_ZHIGOUHUODONGLIST roleID) answer ZhiGouHuoDongList: each offer still on sale (its Seconds from the
// server's start, with the seconds left), its tab, goods, price and currency, the role's buys against its limit, and
// state 1 with the level asked for a role below its MinLevel; a buy takes a payment, so the store only says whether the
// role may buy it (CMD_SPR_CANBUYZHIGOU roleID:id, answered id:result: 0 may, -1 no such offer, -2 its limit bought,
// -3 a level below its MinLevel), and the pay stand-in pays nothing. The cross-server store sells the offers of its
// shop of events.json's Shops (KuaFuShop; the mall does not list it, OpenVal 0): its offers (bare 1965, named
// CMD_SPR_GETKUAFUSHOPITEMS, roleID) answer RespondKFSecretStoreData with the role's and its zone's buys of each (each
// offer KuaFuServerLimit a zone); a buy (bare 1966, CMD_SPR_BUYKUAFUSHOPITEM newMallID:count:salesID) takes the
// price from the role's money of the offer's currency, gives the goods and answers the offer's KFSecretStoreData with
// the counts (unchanged for one past a limit, with too little money or a full bag). The new secret store's offer
// (CMD_SPR_NEW_SECRESTORE_INFO roleID) answers SecreStoreInfo: its stage, goods, price and rebate, the milliseconds left
// of its Minutes from the server's start, state 0 (to buy: a payment, which the pay stand-in never makes); its award
// (CMD_SPR_NEW_SECRESTORE_AWARD roleID:stage) comes only once bought, so it is answered with the offer as it stands.
// The old secret store (CMS_SPR_SECRESTORE_INFO roleID, and its award CMS_SPR_SECRESTORE_AWARD roleID:id) is answered
// alike with its own offer (SecretStore, its stage a row of the client's Config/ChongZhiFuLi/ZhiGou.xml), which is also
// told as the role enters its map (CMD_SPR_NEWUSER).
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Stores : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_ZHIGOUHUODONGLIST, ZhiGouList);
            table.Add(TCPGameServerCmds.CMD_SPR_CANBUYZHIGOU, ZhiGouCanBuy);
            table.Add(TCPGameServerCmds.CMD_SPR_GETKUAFUSHOPITEMS, KuaFuItems);
            table.Add(TCPGameServerCmds.CMD_SPR_BUYKUAFUSHOPITEM, KuaFuBuy);
            table.Add(TCPGameServerCmds.CMD_SPR_NEW_SECRESTORE_INFO, SecretStoreInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_NEW_SECRESTORE_AWARD, SecretStoreInfo);
            table.Add(TCPGameServerCmds.CMS_SPR_SECRESTORE_INFO, OldSecretStoreInfo);
            table.Add(TCPGameServerCmds.CMS_SPR_SECRESTORE_AWARD, OldSecretStoreInfo);
            table.After(TCPGameServerCmds.CMD_SPR_NEWUSER, OldSecretStoreInfo);
        }

        private static int SecondsLeft(int seconds)
        {
            return seconds <= 0 ? 0 : Math.Max(0, seconds - (int)(DateTime.Now - AnswerSettings.Started).TotalSeconds);
        }

        private static void ZhiGouList(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            ZhiGouHuoDongList list = connection.Server.Store.Read(role, r => new ZhiGouHuoDongList
            {
                zhiGouList = AnswerSettings.Setup.ZhiGou.Where(o => o.Seconds <= 0 || SecondsLeft(o.Seconds) > 0).Select(o => new ZhiGouHuoDongData
                {
                    id = o.Id,
                    yeqian = o.Tab,
                    wupinID = o.GoodsID,
                    jiage = o.Price,
                    huobi = o.Currency,
                    goumaicishu = o.BuyLimit,
                    buyTimes = r.Answers.ZhiGouBuys.TryGetValue(o.Id, out int bought) ? bought : 0,
                    zhekou = o.Discount,
                    miaoshu = string.Empty,
                    remainTime = SecondsLeft(o.Seconds),
                    state = r.Level < o.MinLevel ? (int)Server.EnumHuoDongState.IReachLimit : (int)Server.EnumHuoDongState.INotSellOut,
                    tiaojiancanshu = o.MinLevel,
                }).ToList(),
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_ZHIGOUHUODONGLIST, list);
        }

        private static void ZhiGouCanBuy(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int id = request.IntField(1);
            AnswerSettings.ZhiGouOffer offer = AnswerSettings.Setup.ZhiGou.FirstOrDefault(o => o.Id == id);
            int result = connection.Server.Store.Read(role, r =>
            {
                int bought;
                r.Answers.ZhiGouBuys.TryGetValue(id, out bought);
                return offer == null ? -1 : offer.BuyLimit >= 0 && bought >= offer.BuyLimit ? -2 : r.Level < offer.MinLevel ? -3 : 0;
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_CANBUYZHIGOU, id + ":" + result);
        }

        private static Mall.Shop KuaFuShop()
        {
            return Mall.Setup.Shops.FirstOrDefault(s => s.Id == AnswerSettings.Setup.KuaFuShop);
        }

        private static KFSecretStoreData ToData(Store store, Store.Role role, Mall.Offer offer)
        {
            string mallID = offer.ShopDataID.ToString();
            int bought;
            role.Answers.KuaFuBuys.TryGetValue(offer.SalesID, out bought);
            return new KFSecretStoreData
            {
                NewMallID = offer.ShopDataID,
                PlacesID = offer.PlacesID,
                SalesID = offer.SalesID,
                RoleBuyTimes = bought,
                TotalBuyTimes = KuaFuSold(store, role, offer.SalesID),
                JSMall = mallID,
                GSMall = mallID,
                FSMall = mallID,
                SDMall = mallID,
                MJSMall = mallID,
                goodsInfo = new ShopGoodsInfo
                {
                    GoodsID = offer.GoodsID,
                    Price = offer.Price,
                    MoneyType = offer.MoneyType,
                    GouMaiNum = offer.GouMaiNum > 0 ? offer.GouMaiNum : -1,
                    ServerBuyMaxNum = AnswerSettings.Setup.KuaFuServerLimit,
                    BangDing = offer.BangDing,
                    Discount = offer.Discount,
                    ZhanMengLv = offer.ZhanMengLv,
                },
            };
        }

        /// <summary>
        /// How many of the offer the roles of the role's zone have bought.
        /// </summary>
        private static int KuaFuSold(Store store, Store.Role role, int salesID)
        {
            return store.RolesIn(role.ZoneID).Sum(r => r.Answers.KuaFuBuys.TryGetValue(salesID, out int bought) ? bought : 0);
        }

        private static void KuaFuItems(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            Mall.Shop shop = KuaFuShop();
            if (role == null || shop == null)
            {
                return;
            }
            Store store = connection.Server.Store;
            RespondKFSecretStoreData data = store.Read(role, r => new RespondKFSecretStoreData { commoditys = shop.Goods.Select(o => ToData(store, r, o)).ToList() });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GETKUAFUSHOPITEMS, data);
        }

        private static void KuaFuBuy(Connection connection, Request request)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            Mall.Shop shop = KuaFuShop();
            int mallID = request.IntField(0);
            int count = request.IntField(1);
            int salesID = request.IntField(2);
            Mall.Offer offer = shop != null ? shop.Goods.FirstOrDefault(o => o.ShopDataID == mallID && o.SalesID == salesID) : null;
            if (role == null || offer == null || count <= 0)
            {
                connection.Server.Log("{0} -> {1}: no offer {2} of sale {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), mallID, salesID);
                return;
            }
            Store store = connection.Server.Store;
            List<Store.Goods> added = new List<Store.Goods>();
            KFSecretStoreData data = null;
            store.Change(role, r =>
            {
                int bought;
                r.Answers.KuaFuBuys.TryGetValue(salesID, out bought);
                if ((offer.GouMaiNum <= 0 || bought + count <= offer.GouMaiNum)
                    && KuaFuSold(store, r, salesID) + count <= AnswerSettings.Setup.KuaFuServerLimit
                    && Award.HasRoom(r, 1)
                    && Award.Take(r, offer.MoneyType, (long)offer.Price * count))
                {
                    added = Award.Give(store, r, new[] { new Seed.SeedGoods { GoodsID = offer.GoodsID, GCount = count, Binding = offer.BangDing } });
                    r.Answers.KuaFuBuys[salesID] = bought + count;
                }
                data = ToData(store, r, offer);
            });
            Award.Send(connection, added);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_BUYKUAFUSHOPITEM, data);
        }

        private static void SecretStoreInfo(Connection connection, Request request)
        {
            SendOffer(connection, request, AnswerSettings.Setup.NewSecretStore, (TCPGameServerCmds)request.CmdId);
        }

        /// <summary>
        /// The old secret store's offer, told also as the role enters its map: the main screen's button opens the store.
        /// </summary>
        private static void OldSecretStoreInfo(Connection connection, Request request)
        {
            SendOffer(connection, request, AnswerSettings.Setup.SecretStore, request.CmdId == (int)TCPGameServerCmds.CMD_SPR_NEWUSER ? TCPGameServerCmds.CMS_SPR_SECRESTORE_INFO : (TCPGameServerCmds)request.CmdId);
        }

        private static void SendOffer(Connection connection, Request request, AnswerSettings.SecretStoreOffer offer, TCPGameServerCmds cmd)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null || offer == null || offer.Stage <= 0)
            {
                return;
            }
            long left = Math.Max(0, (long)(AnswerSettings.Started.AddMinutes(offer.Minutes) - DateTime.Now).TotalMilliseconds);
            connection.SendProto(cmd, new SecreStoreInfo
            {
                currStage = offer.Stage,
                isOpen = left > 0 ? 1 : 0,
                milTime = (int)left,
                state = 0,
                goods = offer.Goods.Select(g => new DailyZhiGouGoodsInfo { goodsId = g.GoodsID, goodsNum = g.GCount }).ToList(),
                iosProductID = offer.ProductID,
                moneyValue = offer.MoneyValue,
                rebateValue = offer.RebateValue,
                zhiGouName = offer.Stage.ToString(),
                zhiGouDes = string.Empty,
            });
        }
    }
}
