// Stand-in for the game's servers: what a run gives each role as it first enters the game, from the JSON file that
// the command line names (--seed FILE; seed.example.json beside this file is one): a level, the bag's open grids,
// the life it begins with, money (by RoleData's names), VIP experience, the draws' currency and keys, the days it had been away, goods in the bag (or in another store, its Site), the tasks it is doing, friends, and mails
// with their attachments. Goods and tasks are ids of the client's config tables; a friend is the role of that name
// in the store, or a role of its own (a new role id) when no account made one. What the file leaves out the role
// keeps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace ServerStandIn
{
    public sealed class Seed
    {
        public sealed class SeedGoods
        {
            public int GoodsID { get; set; }

            public int GCount { get; set; } = 1;

            public int Binding { get; set; }

            /// <summary>
            /// A store other than the bag (0) the goods lie in (the class change's 1015), in its next grid.
            /// </summary>
            public int Site { get; set; }

            /// <summary>
            /// Its GoodsData.Jewellist: an ornament's random attributes ("id,quality,value" of ShiPin/SuiJiShuXing.xml's
            /// rows, '_' between them); none when left out.
            /// </summary>
            public string Jewellist { get; set; }
        }

        public sealed class SeedTask
        {
            public int TaskID { get; set; }

            public int Val1 { get; set; }

            public int Val2 { get; set; }
        }

        public sealed class SeedFriend
        {
            public string Name { get; set; }

            public int Level { get; set; } = 1;

            public int Occupation { get; set; }

            /// <summary>
            /// FriendType by name (Friends, Shield, Enemy); Friends when left out.
            /// </summary>
            public string FriendType { get; set; }
        }

        public sealed class SeedMail
        {
            public string Sender { get; set; }

            public string Subject { get; set; }

            public string Content { get; set; }

            public int Money1 { get; set; }

            public int Gold { get; set; }

            public int Exp { get; set; }

            /// <summary>
            /// The days from its sending to its end time (MailData.EndTime); 0 for none.
            /// </summary>
            public int Days { get; set; }

            public List<SeedGoods> Goods { get; set; } = new List<SeedGoods>();
        }

        public int Level { get; set; }

        public int BagNum { get; set; }

        /// <summary>
        /// The life the role begins the game with (below the settings' LifeV, so a life drug can be used); full when
        /// left out.
        /// </summary>
        public long LifeV { get; set; }

        public long Money1 { get; set; }

        public long YinLiang { get; set; }

        public int Gold { get; set; }

        public int UserMoney { get; set; }

        public int CompletedMainTaskID { get; set; }

        /// <summary>
        /// VIP experience, which recharges give (EventRecord.VipExp).
        /// </summary>
        public int VipExp { get; set; }

        /// <summary>
        /// The dragon treasure's currency and the gods' treasure's keys (EventRecord).
        /// </summary>
        public int DigMoney { get; set; }

        public int GodTreasureKey { get; set; }

        /// <summary>
        /// The days the role had been away from the game: its last day in it that many days before today (a returning
        /// role, Events.cs, once it begins the game again).
        /// </summary>
        public int AwayDays { get; set; }

        public List<SeedGoods> Goods { get; set; } = new List<SeedGoods>();

        public List<SeedTask> Tasks { get; set; } = new List<SeedTask>();

        public List<SeedFriend> Friends { get; set; } = new List<SeedFriend>();

        public List<SeedMail> Mails { get; set; } = new List<SeedMail>();

        /// <summary>
        /// The rows of ZhanMengAuction.xml a guild the role makes puts up for auction (GuildAuction.cs).
        /// </summary>
        public List<int> GuildAuction { get; set; } = new List<int>();

        /// <summary>
        /// The role's record in the growth systems (Growth.cs).
        /// </summary>
        public Growth.SeedPart Growth { get; set; }

        /// <summary>
        /// The role's record in the growth systems of pets, fashion, accessories, shield, god-head, constellation and
        /// element guard (Growb.cs).
        /// </summary>
        public Growb.SeedPart Growb { get; set; }

        /// <summary>
        /// The role's record in the achievements, copies, towers, bosses, arenas and battle activities (CopyRecord.cs).
        /// </summary>
        public CopyRecord.SeedPart Copies { get; set; }

        /// <summary>
        /// The role's guild and merit (GuildSkills.cs).
        /// </summary>
        public GuildSkills.SeedPart GuildSkills { get; set; }

        /// <summary>
        /// The abyss bounty's tasks the role is offered (AbyssBounty.cs).
        /// </summary>
        public int AbyssTasks { get; set; }

        /// <summary>
        /// Marries the role, as it is first given the seed, to the zone's single role of the other sex made last
        /// (MarriageRing.cs).
        /// </summary>
        public bool Married { get; set; }

        public static Seed Load(string path)
        {
            JsonSerializerOptions options = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            return JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), options);
        }

        /// <summary>
        /// Gives the role what the file names, under the store's lock (Store.Change): goods go to the bag's free
        /// grids (those past its open grids are left out) or to their store's next grid, tasks and mails are added,
        /// friends not yet on its list are added.
        /// </summary>
        public void Give(Store store, Store.Role role)
        {
            if (Level > 0)
            {
                role.Level = Level;
            }
            if (BagNum > 0)
            {
                role.BagNum = BagNum;
            }
            if (LifeV > 0)
            {
                role.LifeV = LifeV;
            }
            role.Money1 += Money1;
            role.YinLiang += YinLiang;
            role.Gold += Gold;
            role.UserMoney += UserMoney;
            role.CompletedMainTaskID = Math.Max(role.CompletedMainTaskID, CompletedMainTaskID);
            role.Events.VipExp += VipExp;
            role.Events.DigMoney += DigMoney;
            role.Events.GodTreasureKeys += GodTreasureKey;
            if (AwayDays > 0)
            {
                role.LastLoginDate = DateTime.Now.AddDays(-AwayDays).ToString("yyyy-MM-dd");
            }
            foreach (SeedGoods goods in Goods ?? new List<SeedGoods>())
            {
                if (goods.Site != Leader.BagSite)
                {
                    role.Goods.Add(new Store.Goods { Id = store.NewGoodsID(), GoodsID = goods.GoodsID, GCount = goods.GCount, Site = goods.Site, BagIndex = role.Goods.Count(g => g.Site == goods.Site), Binding = goods.Binding });
                }
                else
                {
                    Store.Goods added = Leader.AddToBag(store, role, goods.GoodsID, goods.GCount, goods.Binding);
                    if (added == null)
                    {
                        break;
                    }
                    added.Jewellist = goods.Jewellist;
                }
            }
            foreach (SeedTask task in Tasks ?? new List<SeedTask>())
            {
                if (!role.Tasks.Any(t => t.TaskID == task.TaskID))
                {
                    role.Tasks.Add(new Store.Task { DbID = store.NewTaskDbID(), TaskID = task.TaskID, Val1 = task.Val1, Val2 = task.Val2, AddTime = CopyBegin.Now() });
                }
            }
            if (AbyssTasks > 0)
            {
                AbyssBounty.Deal(store, role, AbyssTasks);
            }
            foreach (SeedFriend friend in Friends ?? new List<SeedFriend>())
            {
                if (string.IsNullOrEmpty(friend.Name) || role.Friends.Any(f => string.Equals(f.Name, friend.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }
                Store.Role other = store.FindByName(role.ZoneID, friend.Name);
                Server.Data.FriendType type = Server.Data.FriendType.Friends;
                if (!string.IsNullOrEmpty(friend.FriendType))
                {
                    type = Enum.Parse<Server.Data.FriendType>(friend.FriendType, true);
                }
                role.Friends.Add(new Store.Friend
                {
                    DbID = store.NewFriendDbID(),
                    RoleID = other != null ? other.RoleID : store.NewRoleID(),
                    Name = other != null ? other.Name : friend.Name,
                    Level = other != null ? other.Level : friend.Level,
                    Occupation = other != null ? other.Occupation : friend.Occupation,
                    FriendType = (int)type,
                });
            }
            foreach (SeedMail mail in Mails ?? new List<SeedMail>())
            {
                Store.Mail given = new Store.Mail
                {
                    MailID = store.NewMailID(),
                    Sender = mail.Sender ?? string.Empty,
                    Subject = mail.Subject ?? string.Empty,
                    Content = mail.Content ?? string.Empty,
                    SendTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                    EndTime = mail.Days > 0 ? DateTime.Now.AddDays(mail.Days).ToString("yyyy-MM-dd HH:mm:ss") : null,
                    Money1 = mail.Money1,
                    Gold = mail.Gold,
                    Exp = mail.Exp,
                };
                foreach (SeedGoods goods in mail.Goods ?? new List<SeedGoods>())
                {
                    given.Goods.Add(new Store.MailGoods { GoodsID = goods.GoodsID, GCount = goods.GCount, Binding = goods.Binding });
                }
                role.Mails.Add(given);
            }
            if (Growth != null)
            {
                Growth.Give(store, role);
            }
            if (Growb != null)
            {
                Growb.Give(store, role);
            }
            if (Copies != null)
            {
                Copies.Give(store, role);
            }
            if (GuildSkills != null)
            {
                GuildSkills.Give(store, role);
            }
            if (Married)
            {
                MarriageRing.Marry(store, role);
            }
            role.Seeded = true;
        }
    }
}
