// Stand-in for the game's servers: what their database keeps of a role for the once-unjoined answers (a part of the
// role's record in the store, Store.Role.Answers): its last class change, its firecracker draws of the day, what it has
// bought in the direct-purchase and cross-server stores, its worships of the day; and the stand-in's settings for those
// (their keys of events.json beside the program: the direct-purchase offers, the cross-server store's shop, the old and
// new secret stores' offers, the castle feast, the worship).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace ServerStandIn
{
    public sealed class AnswerRecord
    {
        /// <summary>
        /// When the role last changed its class (DateTime ticks, RoleData.ZhuanOccpationLastTime; 0 for never).
        /// </summary>
        public long ClassChangedAt { get; set; }

        /// <summary>
        /// The sword-mage's way (RoleData.MjsOccupat: 0 strength, 1 magic), chosen as it became one.
        /// </summary>
        public int MjsOccupat { get; set; }

        /// <summary>
        /// The firecracker draws of the day (FirecrackerDay, days since 2000) and the prize of the last.
        /// </summary>
        public int FirecrackerDay { get; set; }

        public int FirecrackerDraws { get; set; }

        public int FirecrackerPrize { get; set; }

        /// <summary>
        /// How many of each direct-purchase offer (by its id) and of each cross-server store offer (by its SalesID)
        /// the role has bought.
        /// </summary>
        public Dictionary<int, int> ZhiGouBuys { get; set; } = new Dictionary<int, int>();

        public Dictionary<int, int> KuaFuBuys { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// The worships of the day (WorshipDay, days since 2000).
        /// </summary>
        public int WorshipDay { get; set; }

        public int Worships { get; set; }
    }

    /// <summary>
    /// The stand-in's own settings of these systems (the client holds no table of them), read once from events.json.
    /// </summary>
    public sealed class AnswerSettings
    {
        public sealed class ZhiGouOffer
        {
            public int Id { get; set; }

            public int Tab { get; set; }

            public int GoodsID { get; set; }

            public string Price { get; set; }

            public int Currency { get; set; }

            /// <summary>
            /// How many a role may buy; -1 for no limit.
            /// </summary>
            public int BuyLimit { get; set; } = -1;

            public string Discount { get; set; } = "-1";

            /// <summary>
            /// The level a role needs to buy it (0 for none), and the seconds it is offered for from the server's start
            /// (0 for no limit).
            /// </summary>
            public int MinLevel { get; set; }

            public int Seconds { get; set; }
        }

        public sealed class SecretStoreOffer
        {
            public int Stage { get; set; }

            public int Minutes { get; set; }

            public int MoneyValue { get; set; }

            public int RebateValue { get; set; }

            public string ProductID { get; set; } = string.Empty;

            public List<Seed.SeedGoods> Goods { get; set; } = new List<Seed.SeedGoods>();
        }

        public sealed class FeastSetting
        {
            /// <summary>
            /// The feast held (GleeFeastAward's Type) from the server's start for Minutes.
            /// </summary>
            public int Type { get; set; }

            public int Minutes { get; set; }
        }

        public sealed class WorshipAward
        {
            /// <summary>
            /// AdmireMoneyType: 0 gold (Money1), 1 diamonds (UserMoney); the cost, the experience and gold it gives.
            /// </summary>
            public int MoneyType { get; set; }

            public int Need { get; set; }

            public int Exp { get; set; }

            public int JinBi { get; set; }
        }

        public sealed class WorshipSetting
        {
            public int PerDay { get; set; }

            public List<WorshipAward> Awards { get; set; } = new List<WorshipAward>();
        }

        public List<ZhiGouOffer> ZhiGou { get; set; } = new List<ZhiGouOffer>();

        /// <summary>
        /// The shop of events.json whose offers the cross-server store sells.
        /// </summary>
        public int KuaFuShop { get; set; }

        /// <summary>
        /// How many of each of its offers the cross-server store sells to the server's roles.
        /// </summary>
        public int KuaFuServerLimit { get; set; }

        public SecretStoreOffer NewSecretStore { get; set; } = new SecretStoreOffer();

        public SecretStoreOffer SecretStore { get; set; } = new SecretStoreOffer();

        public FeastSetting Feast { get; set; } = new FeastSetting();

        public WorshipSetting Worship { get; set; } = new WorshipSetting();

        private static AnswerSettings s_Setup;

        public static AnswerSettings Setup
        {
            get
            {
                if (s_Setup == null)
                {
                    s_Setup = JsonSerializer.Deserialize<AnswerSettings>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "events.json")));
                }
                return s_Setup;
            }
        }

        /// <summary>
        /// When the servers started (GameServers.Start), from which the timed offers and the feast run.
        /// </summary>
        public static DateTime Started;
    }
}
