// Stand-in for the game's servers: the mall (GameStore). Its shops and their offers are the stand-in's own settings
// (events.json beside it, as the NPCs are the map settings': the client holds no table of the mall's goods). The list
// of shops answers AllShopInfoData (CMD_SPR_GETALLSHOPINFO), a shop's offers RespondFreshShopItemsData with what the
// role has bought of each (CMD_SPR_GETSHOPITEMS), and a buy the offer's ShopItemData with the role's count bought
// (CMD_SPR_BUYSHOPITEM): the price times the count is taken from the role's money of the offer's currency and the
// goods go to the bag, onto a stack of the same goods first (Leader.PutInBag). A buy past the offer's limit, of an
// offer of the guild shop asking a guild level above the role's guild's (none for a role in no guild), with too little
// money or no room in the bag changes nothing: the offer's count stays.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Mall : ICommandArea
    {
        public sealed class Offer
        {
            public int ShopDataID { get; set; }

            public int SalesID { get; set; }

            public int PlacesID { get; set; }

            public int FenYeID { get; set; }

            public int GoodsID { get; set; }

            public int Price { get; set; }

            public int MoneyType { get; set; }

            /// <summary>
            /// How many a role may buy; 0 for no limit.
            /// </summary>
            public int GouMaiNum { get; set; }

            public int BangDing { get; set; }

            public int Discount { get; set; }

            /// <summary>
            /// The guild level an offer of the guild shop asks; -1 for none.
            /// </summary>
            public int ZhanMengLv { get; set; } = -1;
        }

        public sealed class Shop
        {
            public int Id { get; set; }

            public string Name { get; set; }

            public int Cost { get; set; }

            public int OpenVal { get; set; }

            public int OpenBeginTime { get; set; }

            public int OpenEndTime { get; set; }

            public int Style { get; set; }

            /// <summary>
            /// When its offers' counts start again: the time of day, and the weekday (1 Monday) of a shop that
            /// refreshes once a week, whose offers the mall shows in the award box.
            /// </summary>
            public string RefreshTimePointStr { get; set; } = string.Empty;

            public string RefreshWeekPointStr { get; set; } = string.Empty;

            public List<Offer> Goods { get; set; } = new List<Offer>();
        }

        /// <summary>
        /// A gift code and the goods it gives (Welfare.RedeemCode).
        /// </summary>
        public sealed class GiftCode
        {
            public string Code { get; set; }

            public List<Seed.SeedGoods> Goods { get; set; } = new List<Seed.SeedGoods>();
        }

        /// <summary>
        /// An award of an operator's activity (Events.cs): its condition (Type 25 a VIP level, any other the
        /// activity's value) and goods.
        /// </summary>
        public sealed class Achievement
        {
            public int ID { get; set; }

            public string Name { get; set; }

            public string Description { get; set; } = string.Empty;

            public int Type { get; set; }

            public int Condition1 { get; set; }

            public List<Seed.SeedGoods> Goods { get; set; } = new List<Seed.SeedGoods>();
        }

        /// <summary>
        /// A daily top-up row (MsgDataDailyCharge): Type 22 a day's goal (Condition1 the day, Condition2 the amount),
        /// 23 a stage (Condition1 the amount).
        /// </summary>
        public sealed class DailyCharge
        {
            public int ID { get; set; }

            public int Type { get; set; }

            public string Name { get; set; } = string.Empty;

            public string Description { get; set; } = string.Empty;

            public int Condition1 { get; set; }

            public int Condition2 { get; set; }

            public List<Seed.SeedGoods> Goods { get; set; } = new List<Seed.SeedGoods>();
        }

        /// <summary>
        /// A rank's award (MsgRankItem): the least value the rank takes, and its goods.
        /// </summary>
        public sealed class RankAward
        {
            public int Rank { get; set; }

            public long MinValue { get; set; }

            public List<Seed.SeedGoods> Goods { get; set; } = new List<Seed.SeedGoods>();
        }

        /// <summary>
        /// An operator's activity: its tab in the activity tab list (the group of the windows that list it, the window
        /// it opens, its order and texts), open from yesterday for Days days; what the role's value counts (Value:
        /// LoginDays, Level, Charged, Spent or Charm); its awards, top-up rows, ranks and the goods it shows by key.
        /// </summary>
        public sealed class Activity
        {
            public int Id { get; set; }

            public int Group { get; set; }

            public int UIID { get; set; }

            public int Index { get; set; }

            public int Type { get; set; }

            public string Name { get; set; } = string.Empty;

            public string Param { get; set; } = string.Empty;

            public string StringParam { get; set; } = string.Empty;

            public string Background { get; set; } = string.Empty;

            public string Image { get; set; } = string.Empty;

            public string Question { get; set; } = string.Empty;

            public string Exclamation { get; set; } = string.Empty;

            public int RedPoint { get; set; }

            public int Days { get; set; } = 7;

            public string Value { get; set; } = "LoginDays";

            public List<Achievement> Achievements { get; set; } = new List<Achievement>();

            public List<DailyCharge> DailyCharges { get; set; } = new List<DailyCharge>();

            public List<RankAward> Ranks { get; set; } = new List<RankAward>();

            public Dictionary<string, List<Seed.SeedGoods>> AwardsGoods { get; set; } = new Dictionary<string, List<Seed.SeedGoods>>();
        }

        /// <summary>
        /// The returning players' guide: a role away for AwayDays days or more is a returning one for Days days from
        /// its return; its login awards by the day of its return, and its tasks (each of the goods it gives, its target
        /// of the role's level and the window its go button opens).
        /// </summary>
        public sealed class CallBackGuide
        {
            public int AwayDays { get; set; } = 7;

            public int Days { get; set; } = 7;

            public Dictionary<string, Seed.SeedGoods> LoginAwards { get; set; } = new Dictionary<string, Seed.SeedGoods>();

            public List<GuideTask> Tasks { get; set; } = new List<GuideTask>();
        }

        public sealed class GuideTask
        {
            public int ID { get; set; }

            public string Description { get; set; } = string.Empty;

            public int Level { get; set; }

            public int Link { get; set; }

            public List<Seed.SeedGoods> Goods { get; set; } = new List<Seed.SeedGoods>();
        }

        public sealed class EventSettings
        {
            public List<Shop> Shops { get; set; } = new List<Shop>();

            public List<GiftCode> GiftCodes { get; set; } = new List<GiftCode>();

            public List<Activity> Activities { get; set; } = new List<Activity>();

            public CallBackGuide CallBack { get; set; } = new CallBackGuide();

            /// <summary>
            /// The gods' treasure: its pool (each prize's goods and how many a role may draw of it) and the
            /// progress its bar runs to.
            /// </summary>
            public List<PoolPrize> GodTreasurePool { get; set; } = new List<PoolPrize>();

            public int GodTreasureProgress { get; set; }
        }

        public sealed class PoolPrize
        {
            public int ID { get; set; }

            public int GoodsID { get; set; }

            public int GoodsCount { get; set; }

            public int Count { get; set; }
        }

        private static EventSettings s_Setup;

        /// <summary>
        /// The shops, gift codes, operators' activities and the gods' treasure's pool of events.json beside the
        /// program.
        /// </summary>
        public static EventSettings Setup
        {
            get
            {
                if (s_Setup == null)
                {
                    s_Setup = JsonSerializer.Deserialize<EventSettings>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "events.json")));
                }
                return s_Setup;
            }
        }

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_GETALLSHOPINFO, ShopList);
            table.Add(TCPGameServerCmds.CMD_SPR_GETSHOPITEMS, ShopItems);
            table.Add(TCPGameServerCmds.CMD_SPR_BUYSHOPITEM, Buy);
        }

        private static string Key(Shop shop, Offer offer)
        {
            return shop.Id + ":" + offer.SalesID;
        }

        private static ShopItemData ToItem(Store.Role role, Shop shop, Offer offer)
        {
            int bought;
            role.Events.ShopBuys.TryGetValue(Key(shop, offer), out bought);
            string goods = offer.GoodsID.ToString();
            ShopItemData item = new ShopItemData
            {
                RoleID = role.RoleID,
                ShopDataID = offer.ShopDataID,
                SalesID = offer.SalesID,
                PlacesID = offer.PlacesID,
                FenYeID = offer.FenYeID,
                BuyTimes = bought,
                // The goods of the offer for each occupation's class.
                JSMall = goods,
                GSMall = goods,
                FSMall = goods,
                SDMall = goods,
                MJSMall = goods,
            };
            item.goodsInfo = new ShopGoodsInfo
            {
                GoodsID = offer.GoodsID,
                Price = offer.Price,
                MoneyType = offer.MoneyType,
                GouMaiNum = offer.GouMaiNum,
                BangDing = offer.BangDing,
                Discount = offer.Discount,
                ZhanMengLv = offer.ZhanMengLv,
            };
            return item;
        }

        /// <summary>
        /// roleID. Answers the shops.
        /// </summary>
        private static void ShopList(Connection connection, Request request)
        {
            if (Leader.Of(connection, request) == null)
            {
                return;
            }
            AllShopInfoData data = new AllShopInfoData { ShopInfoList = new List<ShopInfoData>() };
            foreach (Shop shop in Setup.Shops)
            {
                data.ShopInfoList.Add(new ShopInfoData
                {
                    Id = shop.Id,
                    Name = shop.Name,
                    Cost = shop.Cost,
                    OpenVal = shop.OpenVal,
                    OpenBeginTime = shop.OpenBeginTime,
                    OpenEndTime = shop.OpenEndTime,
                    Style = shop.Style,
                    Picture = string.Empty,
                    RefreshTimePointStr = shop.RefreshTimePointStr,
                    RefreshWeekPointStr = shop.RefreshWeekPointStr,
                });
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GETALLSHOPINFO, data);
        }

        /// <summary>
        /// roleID:shopID. Answers the shop's offers with the role's counts bought; a shop not kept, none.
        /// </summary>
        private static void ShopItems(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            Shop shop = Setup.Shops.FirstOrDefault(s => s.Id == request.IntField(1));
            RespondFreshShopItemsData data = new RespondFreshShopItemsData { nShopType = request.IntField(1), shopItemDatas = new List<ShopItemData>() };
            if (shop != null)
            {
                connection.Server.Store.Read(role, r =>
                {
                    data.shopItemDatas.AddRange(shop.Goods.Select(o => ToItem(r, shop, o)));
                    return data;
                });
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GETSHOPITEMS, data);
        }

        /// <summary>
        /// roleID:shopDataID:count:salesID:buyMode. Answers the offer's ShopItemData with the role's count bought,
        /// after the goods of a buy that could be made; an offer not kept is not answered.
        /// </summary>
        private static void Buy(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int shopDataID = request.IntField(1);
            int count = request.IntField(2);
            int salesID = request.IntField(3);
            Shop shop = Setup.Shops.FirstOrDefault(s => s.Goods.Any(o => o.ShopDataID == shopDataID && o.SalesID == salesID));
            if (shop == null || count <= 0)
            {
                connection.Server.Log("{0} -> {1}: no offer {2} of sale {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), shopDataID, salesID);
                return;
            }
            Offer offer = shop.Goods.First(o => o.ShopDataID == shopDataID && o.SalesID == salesID);
            GameServers server = connection.Server;
            int guildLevel = server.Store.ChangeSocial(world => world.Guilds.Where(g => g.ID == role.Social.GuildID).Select(g => g.Level).FirstOrDefault());
            Leader.Put added = null;
            ShopItemData item = null;
            server.Store.Change(role, r =>
            {
                int bought;
                r.Events.ShopBuys.TryGetValue(Key(shop, offer), out bought);
                bool canBuy = (offer.GouMaiNum <= 0 || bought + count <= offer.GouMaiNum)
                    && offer.ZhanMengLv <= guildLevel
                    && Award.Money(r, offer.MoneyType) >= (long)offer.Price * count
                    && (added = Leader.PutInBag(server.Store, r, offer.GoodsID, count, offer.BangDing)) != null;
                if (canBuy)
                {
                    Award.Take(r, offer.MoneyType, (long)offer.Price * count);
                    r.Events.ShopBuys[Key(shop, offer)] = bought + count;
                }
                item = ToItem(r, shop, offer);
            });
            if (added != null)
            {
                added.Tell(connection);
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_BUYSHOPITEM, item);
        }
    }
}
