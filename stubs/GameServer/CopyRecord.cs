// Stand-in for the game's servers: what their database keeps of a role in the achievements, copies, towers, bosses,
// arenas and battle activities (a part of the role's record in the store, Store.Role.Copies), and what a run's seed
// file gives of it (--seed, its "Copies" part).
using System.Collections.Generic;

namespace ServerStandIn
{
    public sealed class CopyRecord
    {
        /// <summary>
        /// A copy's counts of the day (FuBenData): entered, passed, its best grade and stars, by the copy row's TimesID.
        /// </summary>
        public sealed class Count
        {
            public int TimesID { get; set; }

            public int DayID { get; set; }

            public int EnterNum { get; set; }

            public int FinishNum { get; set; }

            public int Level { get; set; }

            public int StarCount { get; set; }
        }

        /// <summary>
        /// The achievements whose award the role has claimed (ChengJiu.Xml ChengJiuID).
        /// </summary>
        public List<int> ChengJiuClaimed { get; set; } = new List<int>();

        public List<Count> Counts { get; set; } = new List<Count>();

        /// <summary>
        /// The copy the role is in (FuBen.Xml ID; 0 for none), the monsters it has killed there and the experience they
        /// gave it, and the map and place it came from, where it goes back.
        /// </summary>
        public int InCopy { get; set; }

        public int Kills { get; set; }

        public long Gained { get; set; }

        public int FromMap { get; set; }

        public int FromX { get; set; }

        public int FromY { get; set; }

        /// <summary>
        /// The trial (WanMo) tower: the highest floor passed, and the sweeps of the day (WanMoSweepDay the day).
        /// </summary>
        public int WanMoFloor { get; set; }

        public int WanMoSweepDay { get; set; }

        public int WanMoSweeps { get; set; }

        /// <summary>
        /// The arena: the role's rank (0 before it first takes part) and its free challenges made on ArenaDay.
        /// </summary>
        public int ArenaRank { get; set; }

        /// <summary>
        /// The award day (ArenaAwards.ClaimDay) of the arena's last rank award claimed; 0 for none.
        /// </summary>
        public int ArenaAwardDay { get; set; }

        public int ArenaDay { get; set; }

        public int ArenaChallenges { get; set; }

        /// <summary>
        /// A fight of the arena as the role keeps it (JingJiChallengeInfoData): its kind (a challenge won or lost, a
        /// defence won or lost), the other's name, the role's rank before and after.
        /// </summary>
        public sealed class ArenaReport
        {
            public int Type { get; set; }

            public string Name { get; set; }

            public int OldRank { get; set; }

            public int Rank { get; set; }
        }

        /// <summary>
        /// The role's arena reports, the oldest first.
        /// </summary>
        public List<ArenaReport> ArenaReports { get; set; } = new List<ArenaReport>();

        /// <summary>
        /// The world bosses the role has killed on BossKillDay, by the boss (MonsterVO id).
        /// </summary>
        public int BossKillDay { get; set; }

        public Dictionary<int, int> BossKills { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// A role of the arena that no account plays (a seed file's rival).
        /// </summary>
        public sealed class Rival
        {
            public string Name { get; set; }

            public int Level { get; set; } = 1;

            public int Occupation { get; set; }
        }

        public sealed class SeedPart
        {
            /// <summary>
            /// Roles of the role's zone that no account plays, made in the store (their names not taken), each ranked
            /// in the arena in this order before the role takes part.
            /// </summary>
            public List<Rival> Rivals { get; set; } = new List<Rival>();

            /// <summary>
            /// Copies the role has passed (FuBen.Xml IDs), each once, today.
            /// </summary>
            public List<int> Passed { get; set; } = new List<int>();

            /// <summary>
            /// Gives the role what the part names, under the store's lock.
            /// </summary>
            public void Give(Store store, Store.Role role)
            {
                foreach (Rival rival in Rivals ?? new List<Rival>())
                {
                    Store.Role made = store.Add(new Store.Role { Name = rival.Name, Level = rival.Level, Occupation = rival.Occupation, ZoneID = role.ZoneID, MapCode = role.MapCode, BagNum = role.BagNum, Seeded = true });
                    if (made != null)
                    {
                        made.Copies.ArenaRank = Arena.NextRank(store, role.ZoneID);
                    }
                }
                foreach (int id in Passed ?? new List<int>())
                {
                    Copies.Pass(role, id);
                }
            }
        }
    }
}
