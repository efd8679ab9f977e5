// Stand-in for the game's servers: what their database keeps of the roles' social systems. A role's own part
// (Store.Role.Social): its marriage and the proposals made to it, the charm flowers gave it and the intimacy with each
// role that sent or took them, its guild and post, its donations of the day and its league arena sign-up. What
// belongs to no one role (Store.Data.Social, changed through Store.ChangeSocial): the guilds and the market's sales.
// Begin game tells the role its guild, post, guild level and charm as RoleData carries them.
using System;
using System.Collections.Generic;
using System.Linq;
using Server.Data;

namespace ServerStandIn
{
    public sealed class SocialRecord
    {
        /// <summary>
        /// The spouse's role id (0 for none), the side of the marriage (1 the proposer, 2 the one who accepted), the
        /// ring and when it was made (yyyy-MM-dd HH:mm:ss).
        /// </summary>
        public int SpouseID { get; set; }

        public int MarryType { get; set; }

        public int RingID { get; set; }

        public string MarriageTime { get; set; }

        /// <summary>
        /// The roles whose proposals to this role wait for its answer.
        /// </summary>
        public List<int> Proposals { get; set; } = new List<int>();

        /// <summary>
        /// Whether proposals to the role are refused at once (the marriage page's auto-refuse tick), the spouse whose
        /// free divorce waits for this role's answer (0 for none) and the wedding booked (day * 10 + tier, the client's
        /// HunYanStartDay; 0 for none).
        /// </summary>
        public bool AutoReject { get; set; }

        public int DivorceAsker { get; set; }

        public int HunYanStartDay { get; set; }

        /// <summary>
        /// The marriage ring's grade (from 1), heart (0 to 10) and the exp gathered toward its next heart
        /// (MarriageRing.cs).
        /// </summary>
        public int RingGrade { get; set; } = 1;

        public int RingHeart { get; set; }

        public int RingExp { get; set; }

        /// <summary>
        /// The charm flowers gave the role, and the intimacy with each role flowers went to or came from.
        /// </summary>
        public int Charm { get; set; }

        public Dictionary<int, int> Intimacy { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// The guild (0 for none) and the post in it (1 the leader, 5 a member).
        /// </summary>
        public int GuildID { get; set; }

        public int ZhiWu { get; set; }

        /// <summary>
        /// The merit donations gave; the day (yyyy-MM-dd) of the donations counted, by tier.
        /// </summary>
        public int BangGong { get; set; }

        /// <summary>
        /// The guild's skills the role has raised, by skill id: their levels (GuildSkills.cs).
        /// </summary>
        public Dictionary<int, int> GuildSkills { get; set; } = new Dictionary<int, int>();

        public string DonateDate { get; set; }

        public Dictionary<int, int> Donations { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// The day's chests (ZhanMengZiJin.xml's ids) the role has opened, counted with the donations (GuildPresses.cs).
        /// </summary>
        public List<int> DonationAwards { get; set; } = new List<int>();

        /// <summary>
        /// Signed up for the league arena (matching).
        /// </summary>
        public bool ArenaMatching { get; set; }

        /// <summary>
        /// When the role last left the game, on the client's clock (its guild's members show it).
        /// </summary>
        public long LogOffTime { get; set; }
    }

    public sealed class SocialWorld
    {
        public int NextGuildID { get; set; } = 1;

        public List<Guild> Guilds { get; set; } = new List<Guild>();

        public List<Sale> Sales { get; set; } = new List<Sale>();

        /// <summary>
        /// The asks to buy put up beside the sales (AskToBuy.cs), and the id the next takes.
        /// </summary>
        public List<Ask> Asks { get; set; } = new List<Ask>();

        public int NextAskID { get; set; } = 1;

        /// <summary>
        /// The red packets sent (RedPackets.cs), and the id the next takes.
        /// </summary>
        public List<RedPacket> RedPackets { get; set; } = new List<RedPacket>();

        public int NextRedPacketID { get; set; } = 1;

        /// <summary>
        /// The wars declared and the alliances made between two guilds (GuildRelations.cs).
        /// </summary>
        public List<GuildRelation> Relations { get; set; } = new List<GuildRelation>();

        /// <summary>
        /// The cross-server siege's feast last held (KuaFuPages.cs).
        /// </summary>
        public SiegeFeast SiegeFeast { get; set; }
    }

    /// <summary>
    /// A guild: its name, bulletin, leader and members, level, fund, the fund donated today, whether an application
    /// waits for the leader's approval (IsVerify 1; 0 lets an applicant in at once) and the week its guild battle
    /// sign-up is for (the Monday, yyyy-MM-dd; empty for none).
    /// </summary>
    public sealed class Guild
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public string Bulletin { get; set; }

        public int LeaderID { get; set; }

        public int Level { get; set; } = 1;

        public int Money { get; set; }

        public string TodayDate { get; set; }

        public int TodayMoney { get; set; }

        public int IsVerify { get; set; }

        public List<int> Members { get; set; } = new List<int>();

        public string BattleWeek { get; set; }

        /// <summary>
        /// The dividend switch (FenHong_Status: 0 paid, 1 paused), turned by its leader or vice leader.
        /// </summary>
        public int ShareStatus { get; set; }

        /// <summary>
        /// The guild's items for auction (GuildAuction.cs).
        /// </summary>
        public List<AuctionLot> Auction { get; set; } = new List<AuctionLot>();
    }

    /// <summary>
    /// Goods on sale in the market: the goods as they left the seller's bag, and their price in diamonds.
    /// </summary>
    public sealed class Sale
    {
        public long GoodsDbID { get; set; }

        public int SellerID { get; set; }

        public int GoodsID { get; set; }

        public int GCount { get; set; }

        public int Binding { get; set; }

        public int SaleYuanBao { get; set; }
    }

    public static class Social
    {
        /// <summary>
        /// The server's date, the day donations and the guild's fund of the day are counted by.
        /// </summary>
        public static string Today()
        {
            return DateTime.Now.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// What RoleData carries of the role's guild and charm as the game begins.
        /// </summary>
        public static void Fill(Store store, Store.Role role, RoleData data)
        {
            store.ChangeSocial(world =>
            {
                Guild guild = world.Guilds.FirstOrDefault(g => g.ID == role.Social.GuildID);
                data.MeiLiValue = role.Social.Charm;
                data.BangGong = role.Social.BangGong;
                if (guild != null)
                {
                    data.Faction = guild.ID;
                    data.BHName = guild.Name;
                    data.BHZhiWu = role.Social.ZhiWu;
                    data.ZhanMengLevel = guild.Level;
                }
                return data;
            });
        }
    }
}
