// Stand-in for the game's servers: their database, a JSON file kept for the run (the path from the command line,
// by default under the working directory): the servers' key, the accounts that signed in, each with the uid the
// verify page gave it, the roles they made, and what each role holds in the world (its money, experience, bag, tasks,
// skills, friends and mails). Written again after each change, so a second run finds them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;

namespace ServerStandIn
{
    public sealed class Store
    {
        private readonly object m_Lock = new object();
        private Data m_Data;

        public sealed class Role
        {
            public int RoleID { get; set; }

            public string UserID { get; set; }

            public int ZoneID { get; set; }

            public string Name { get; set; }

            public int Sex { get; set; }

            public int Occupation { get; set; }

            public int Level { get; set; }

            public int MapCode { get; set; }

            public int PosX { get; set; }

            public int PosY { get; set; }

            public int Direction { get; set; }

            public long RegTime { get; set; }

            /// <summary>
            /// When a deletion asked for ends (unix seconds); 0 when none is pending.
            /// </summary>
            public long DeleteAt { get; set; }

            /// <summary>
            /// Whether the seed file of a run has been given to the role (once, as it first enters the game).
            /// </summary>
            public bool Seeded { get; set; }

            /// <summary>
            /// The open grids of the bag.
            /// </summary>
            public int BagNum { get; set; }

            /// <summary>
            /// The life the role begins the game with; 0 for full (the settings' LifeV).
            /// </summary>
            public long LifeV { get; set; }

            // The money, by the names RoleData gives them.
            public long Money1 { get; set; }

            public long YinLiang { get; set; }

            public int Gold { get; set; }

            public int UserMoney { get; set; }

            public int CompletedMainTaskID { get; set; }

            /// <summary>
            /// The days the role has begun the game on, and the last (yyyy-MM-dd, the server's date).
            /// </summary>
            public int LoginDays { get; set; }

            public string LastLoginDate { get; set; }

            /// <summary>
            /// The days of the month (yyyyMM) signed in on: bit d-1 for day d.
            /// </summary>
            public int SignMonth { get; set; }

            public int SignMask { get; set; }

            /// <summary>
            /// The month's sign-in milestones claimed: bit i for MULoginNumGift.xml's i-th row (WelfarePresses.cs).
            /// </summary>
            public int SignAwardMask { get; set; }

            /// <summary>
            /// The experience the role has gained.
            /// </summary>
            public long Experience { get; set; }

            public List<Goods> Goods { get; set; } = new List<Goods>();

            public List<Task> Tasks { get; set; } = new List<Task>();

            /// <summary>
            /// The skills the role has learned.
            /// </summary>
            public List<Skill> Skills { get; set; } = new List<Skill>();

            public List<Friend> Friends { get; set; } = new List<Friend>();

            public List<Mail> Mails { get; set; } = new List<Mail>();

            /// <summary>
            /// The role's record in the growth systems (Growth.cs).
            /// </summary>
            public Growth Growth { get; set; } = new Growth();

            /// <summary>
            /// The role's record in the growth systems of pets, fashion, accessories, shield, god-head, constellation
            /// and element guard (Growb.cs).
            /// </summary>
            public Growb Growb { get; set; } = new Growb();

            /// <summary>
            /// The mall, VIP, welfare, events and draws (EventRecord.cs).
            /// </summary>
            public EventRecord Events { get; set; } = new EventRecord();

            /// <summary>
            /// The achievements, copies, towers, bosses, arenas and battle activities (CopyRecord.cs).
            /// </summary>
            public CopyRecord Copies { get; set; } = new CopyRecord();

            /// <summary>
            /// The marriage, flowers, guild and the guild's wars (Social.cs).
            /// </summary>
            public SocialRecord Social { get; set; } = new SocialRecord();

            /// <summary>
            /// The daily activity of the day (DailyActive.cs).
            /// </summary>
            public DailyActive.Record Daily { get; set; } = new DailyActive.Record();

            /// <summary>
            /// The bounty tasks (BountyRecord.cs).
            /// </summary>
            public BountyRecord Bounty { get; set; } = new BountyRecord();

            /// <summary>
            /// The class change, the firecracker draws and the stores' buys (AnswerRecord.cs).
            /// </summary>
            public AnswerRecord Answers { get; set; } = new AnswerRecord();

            /// <summary>
            /// The soul vessel, the master talent and the skills' awakening (VesselRecord.cs).
            /// </summary>
            public VesselRecord Vessel { get; set; } = new VesselRecord();
        }

        /// <summary>
        /// Goods the role holds: in the bag (Site 0, not in use) or worn (Using 1), at a grid (BagIndex).
        /// </summary>
        public sealed class Goods
        {
            public long Id { get; set; }

            public int GoodsID { get; set; }

            public int GCount { get; set; }

            public int Site { get; set; }

            public int Using { get; set; }

            public int BagIndex { get; set; }

            public int Binding { get; set; }

            /// <summary>
            /// Equipment's strengthening level and its gem grooves (GoodsData.Jewellist: a groove's colour, or the id of
            /// the gem in it, separated by '|').
            /// </summary>
            public int ForgeLevel { get; set; }

            public string Jewellist { get; set; }

            /// <summary>
            /// Equipment's append level and the attributes it gives (GoodsData.ZhuiJiaDic), its refined attributes,
            /// saved and rolled but not yet saved, and its awakening level.
            /// </summary>
            public int AppendPropLev { get; set; }

            public Dictionary<int, double> ZhuiJiaDic { get; set; }

            public Dictionary<long, double> RefiningProps { get; set; } = new Dictionary<long, double>();

            public Dictionary<long, double> RefiningNoSave { get; set; } = new Dictionary<long, double>();

            public int EquipAwakeLevel { get; set; }

            /// <summary>
            /// A timed goods' start, when it was got, and end (GoodsData.Starttime, Endtime, yyyy-MM-dd HH:mm:ss); none
            /// for goods with no time limit.
            /// </summary>
            public string Starttime { get; set; }

            public string Endtime { get; set; }
        }

        /// <summary>
        /// A task the role is doing, with its two target counts.
        /// </summary>
        public sealed class Task
        {
            public int DbID { get; set; }

            public int TaskID { get; set; }

            public int Val1 { get; set; }

            public int Val2 { get; set; }

            public int StarLevel { get; set; }

            public long AddTime { get; set; }
        }

        /// <summary>
        /// A skill the role has learned, at its level.
        /// </summary>
        public sealed class Skill
        {
            public int DbID { get; set; }

            public int SkillID { get; set; }

            public int SkillLevel { get; set; }

            /// <summary>
            /// The child skill put on this main skill (0 for none).
            /// </summary>
            public int RelateSkillID { get; set; }
        }

        /// <summary>
        /// A role on the role's friends list (or enemies, or black list: FriendType).
        /// </summary>
        public sealed class Friend
        {
            public long DbID { get; set; }

            public int RoleID { get; set; }

            public string Name { get; set; }

            public int Level { get; set; }

            public int Occupation { get; set; }

            public int FriendType { get; set; }
        }

        /// <summary>
        /// A mail to the role, with the goods and money attached to it.
        /// </summary>
        public sealed class Mail
        {
            public long MailID { get; set; }

            public string Sender { get; set; }

            public string Subject { get; set; }

            public string Content { get; set; }

            public long SendTime { get; set; }

            /// <summary>
            /// When the mail ends (MailData.EndTime, yyyy-MM-dd HH:mm:ss); none for a mail kept for good.
            /// </summary>
            public string EndTime { get; set; }

            public bool IsRead { get; set; }

            public bool Fetched { get; set; }

            public int Money1 { get; set; }

            public int Gold { get; set; }

            public int Exp { get; set; }

            public List<MailGoods> Goods { get; set; } = new List<MailGoods>();
        }

        public sealed class MailGoods
        {
            public int GoodsID { get; set; }

            public int GCount { get; set; }

            public int Binding { get; set; }
        }

        public sealed class Data
        {
            public int NextUid { get; set; } = 10001;

            public int NextRoleID { get; set; } = 1;

            public long NextGoodsID { get; set; } = 1;

            public int NextTaskDbID { get; set; } = 1;

            public long NextFriendDbID { get; set; } = 1;

            public long NextMailID { get; set; } = 1;

            public int NextSkillDbID { get; set; } = 1;

            /// <summary>
            /// The key the servers make their tokens and sign-in checks with, kept with the accounts so that the
            /// servers started again take the sign-ins they gave before.
            /// </summary>
            public string Secret { get; set; }

            public Dictionary<string, string> Accounts { get; set; } = new Dictionary<string, string>();

            public List<Role> Roles { get; set; } = new List<Role>();

            /// <summary>
            /// What belongs to no one role: the guilds and the market's sales (Social.cs).
            /// </summary>
            public SocialWorld Social { get; set; } = new SocialWorld();
        }

        public Store(string path)
        {
            Path = System.IO.Path.GetFullPath(path);
            m_Data = File.Exists(Path) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(Path)) : new Data();
            if (string.IsNullOrEmpty(m_Data.Secret))
            {
                m_Data.Secret = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                Save();
            }
        }

        public string Path { get; private set; }

        public string Secret
        {
            get { return m_Data.Secret; }
        }

        /// <summary>
        /// The uid of the account, given at its first sign-in.
        /// </summary>
        public string UidOf(string account)
        {
            lock (m_Lock)
            {
                string uid;
                if (!m_Data.Accounts.TryGetValue(account, out uid))
                {
                    uid = (m_Data.NextUid++).ToString();
                    m_Data.Accounts[account] = uid;
                    Save();
                }
                return uid;
            }
        }

        /// <summary>
        /// The uid of an account that has signed in before; null for one that has not.
        /// </summary>
        public string UidOfKnown(string account)
        {
            lock (m_Lock)
            {
                string uid;
                return m_Data.Accounts.TryGetValue(account, out uid) ? uid : null;
            }
        }

        public bool IsUid(string uid)
        {
            lock (m_Lock)
            {
                return m_Data.Accounts.ContainsValue(uid);
            }
        }

        public List<Role> RolesOf(string uid, int zoneID)
        {
            lock (m_Lock)
            {
                return m_Data.Roles.Where(r => r.UserID == uid && r.ZoneID == zoneID).OrderBy(r => r.RoleID).ToList();
            }
        }

        /// <summary>
        /// The zones where the account has roles.
        /// </summary>
        public List<int> ZonesOf(string uid)
        {
            lock (m_Lock)
            {
                return m_Data.Roles.Where(r => r.UserID == uid).Select(r => r.ZoneID).Distinct().ToList();
            }
        }

        public Role Find(int roleID)
        {
            lock (m_Lock)
            {
                return m_Data.Roles.FirstOrDefault(r => r.RoleID == roleID);
            }
        }

        /// <summary>
        /// The roles of the zone, by id.
        /// </summary>
        public List<Role> RolesIn(int zoneID)
        {
            lock (m_Lock)
            {
                return m_Data.Roles.Where(r => r.ZoneID == zoneID).OrderBy(r => r.RoleID).ToList();
            }
        }

        public bool NameTaken(int zoneID, string name)
        {
            lock (m_Lock)
            {
                return m_Data.Roles.Any(r => r.ZoneID == zoneID && string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Adds the role under a new id, unless its name is taken in its zone by then (null).
        /// </summary>
        public Role Add(Role role)
        {
            lock (m_Lock)
            {
                if (NameTaken(role.ZoneID, role.Name))
                {
                    return null;
                }
                role.RoleID = m_Data.NextRoleID++;
                m_Data.Roles.Add(role);
                Save();
                return role;
            }
        }

        public void Change(Role role, Action<Role> change)
        {
            lock (m_Lock)
            {
                change(role);
                Save();
            }
        }

        /// <summary>
        /// Reads the role's holdings under the store's lock, changing nothing.
        /// </summary>
        public T Read<T>(Role role, Func<Role, T> read)
        {
            lock (m_Lock)
            {
                return read(role);
            }
        }

        /// <summary>
        /// Reads or changes the guilds and the market's sales under the store's lock (the roles' records may be
        /// changed in it too).
        /// </summary>
        public T ChangeSocial<T>(Func<SocialWorld, T> change)
        {
            lock (m_Lock)
            {
                T result = change(m_Data.Social);
                Save();
                return result;
            }
        }

        /// <summary>
        /// A new id for a role not made by an account (a friend the seed file names), so that no role takes it later.
        /// </summary>
        public int NewRoleID()
        {
            lock (m_Lock)
            {
                return m_Data.NextRoleID++;
            }
        }

        public long NewGoodsID()
        {
            lock (m_Lock)
            {
                return m_Data.NextGoodsID++;
            }
        }

        public int NewTaskDbID()
        {
            lock (m_Lock)
            {
                return m_Data.NextTaskDbID++;
            }
        }

        public long NewFriendDbID()
        {
            lock (m_Lock)
            {
                return m_Data.NextFriendDbID++;
            }
        }

        public long NewMailID()
        {
            lock (m_Lock)
            {
                return m_Data.NextMailID++;
            }
        }

        public int NewSkillDbID()
        {
            lock (m_Lock)
            {
                return m_Data.NextSkillDbID++;
            }
        }

        /// <summary>
        /// The role of that name in the zone; null for none.
        /// </summary>
        public Role FindByName(int zoneID, string name)
        {
            lock (m_Lock)
            {
                return m_Data.Roles.FirstOrDefault(r => r.ZoneID == zoneID && string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        public void Remove(Role role)
        {
            lock (m_Lock)
            {
                m_Data.Roles.Remove(role);
                Save();
            }
        }

        private void Save()
        {
            string dir = System.IO.Path.GetDirectoryName(Path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            string temp = Path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(m_Data, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temp, Path, true);
        }
    }
}
