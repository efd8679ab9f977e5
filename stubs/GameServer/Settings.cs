// Stand-in for the game's servers: its settings, read from a small JSON file shipped beside it (settings.json):
// the one server it lists, where a new role starts and the open grids of its bag, the life and magic a role begins
// with, how long a role takes to delete, the parts of random names and the fight's plain rule.
using System.IO;
using System.Text.Json;

namespace ServerStandIn
{
    public sealed class Settings
    {
        public int ServerId { get; set; }

        public string ServerName { get; set; }

        /// <summary>
        /// From this many players online on, the server list shows the server busy.
        /// </summary>
        public int BusyOnline { get; set; }

        public int StartMapCode { get; set; }

        public int StartPosX { get; set; }

        public int StartPosY { get; set; }

        public int StartDirection { get; set; }

        public int StartLevel { get; set; }

        public int StartBagNum { get; set; }

        /// <summary>
        /// The life and magic a role has, full, when it begins the game.
        /// </summary>
        public long LifeV { get; set; }

        public int MagicV { get; set; }

        public int DeleteRoleSeconds { get; set; }

        /// <summary>
        /// The fight's plain rule (Fight.cs): the life a hit takes, of the occupation's normal attack and of another
        /// skill; a monster's strike back and the experience of a kill, each a level of the monster; the goods a
        /// monster drops; the seconds a body lies before it leaves and before a new monster stands at its spawn.
        /// </summary>
        public int AttackInjure { get; set; }

        public int SkillInjure { get; set; }

        public int MonsterInjure { get; set; }

        public int KillExperience { get; set; }

        public int DropGoodsID { get; set; }

        public int CorpseSeconds { get; set; }

        public int RespawnSeconds { get; set; }

        /// <summary>
        /// The revive window's countdown (its return to the start at the end), and the diamonds a revive where the
        /// role fell takes once its VIP level's free ones (the system parameter VIPResurrectionAdd) are used.
        /// </summary>
        public int ReliveSeconds { get; set; }

        public int ReliveDiamonds { get; set; }

        public string[] NameStarts { get; set; }

        public string[] NameEnds { get; set; }

        public static Settings Load(string path)
        {
            return JsonSerializer.Deserialize<Settings>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
        }
    }
}
