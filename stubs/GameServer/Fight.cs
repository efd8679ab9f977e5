// Stand-in for the game's servers: the fight on a map. Each map's monsters stand where its map settings put them
// (Monsters.xml, MapSettings.cs), with the level and life of their shipped MonsterVO rows; a role entering the map is
// told of each one alive (CMD_SPR_NEWMONSTER). A cast (CMD_SPR_MAGIC_CODE) hits the monster at its target point by a
// plain rule, the same for every hit of a kind (the settings' AttackInjure for the occupation's normal attack,
// SkillInjure for another skill the role has learned), told to the map (CMD_SPR_INJURED); the monster strikes back at
// its attacker (MonsterInjure a level of the monster), so a role can die. The attack of the same cast
// (CMD_SPR_ATTACK) is answered with that hit's numbers (SpriteAttackResultData). A monster killed gives its killer
// experience (KillExperience a level of the monster, CMD_SPR_EXPCHANGE), counts for the killer's tasks that target
// it (Tasks.MonsterKilled) and drops goods (DropGoodsID, CMD_DB_GOODS_LIST) beside its body, which leaves after
// CorpseSeconds (CMD_SPR_LEAVE); a new monster stands at its spawn after RespawnSeconds. Goods dropped for a role are
// picked up when it asks for those round it (CMD_SPR_GETAROUNDDROPGOODS) or, while it fights on its own with pick-up
// on (the flags of request 183, or of the settings' save CMD_SPR_UPDATEGETTHINGFLAG), when it stops by those of the
// kinds the flags name (CMD_CS_MOVE_END): the pack goes (CMD_SPR_DELGOODSPACK) and
// the goods go into the bag, onto a stack of the same goods first (Leader.PutInBag). A role killed is told what its
// revive window shows (CMD_SPR_RELIFEINFO: the countdown, the revives in place its VIP level gives free that it has
// used, their cost); it revives (CMD_SPR_REALIVE, roleID:fuType) where it lies, for a free one or the diamonds, or, for
// fuType 0, at the settings' start point, with full life (CMD_SPR_REALIVE and CMD_SPR_RELIFE); a life drug raises the
// life (AddLife). Auto-fight's
// search for monsters (request 269, SCFindMonster) is answered with the place of the nearest live monster of the
// role's map within the grids asked. Monsters and goods on the ground are kept for the run; life (0, a death, begins
// the next game full, as a revive does), experience, goods and places in the store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml.Linq;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Fight : ICommandArea
    {
        // Auto-fight's request 183: roleID:fightType:flags, the type starting or ending it (AutoFightCmds).
        private const int AutoFightStart = (int)AutoFightCmds.Start;
        private const int AutoFightEnd = (int)AutoFightCmds.End;

        // How far round a cast's target point a monster is hit, and round a role the goods it asks for lie (cm).
        private const int HitReach = 200;
        private const int PickReach = 200;

        // How far past a killed monster its goods land (cm): a cell and a half, so never in the killer's cell.
        private const int DropAway = 150;

        // The revive stones a revive in place takes instead of diamonds: the stand-in knows no stone goods, so a role
        // never holds them and the diamonds are taken.
        private const int ReliveStones = 1;

        // The pick-up kinds of the goods' PickUpType and GoodsQuality, the flags' bits as GScene.AddPickableGoodsPack
        // reads them.
        private static readonly Dictionary<int, GetThingsIndexes> s_PickUpTypes = new Dictionary<int, GetThingsIndexes>
        {
            { 4, GetThingsIndexes.YaoPin }, { 5, GetThingsIndexes.CaiLiao }, { 6, GetThingsIndexes.QiTaDaoJu }, { 8, GetThingsIndexes.QiTaDaoJu },
        };
        private static readonly Dictionary<int, GetThingsIndexes> s_Qualities = new Dictionary<int, GetThingsIndexes>
        {
            { 0, GetThingsIndexes.Color_Bai }, { 1, GetThingsIndexes.Color_Cheng }, { 2, GetThingsIndexes.Color_Lan }, { 5, GetThingsIndexes.Color_Hong },
        };

        private sealed class Monster
        {
            public int RoleID;
            public int Code;
            public int MapCode;
            public int X;
            public int Y;
            public int Level;
            public int MaxLife;
            public int Life;
            public int MonsterType;
            public string Killer = string.Empty;
        }

        private sealed class Pack
        {
            public int AutoID;
            public int MapCode;
            public int OwnerRoleID;
            public int GoodsID;
            public int Count;
            public int FromX;
            public int FromY;
            public int X;
            public int Y;
        }

        private readonly object m_Lock = new object();
        private readonly Dictionary<int, List<Monster>> m_Monsters = new Dictionary<int, List<Monster>>();
        private readonly Dictionary<int, long> m_Life = new Dictionary<int, long>();
        private readonly Dictionary<int, int> m_AutoPick = new Dictionary<int, int>();
        private readonly Dictionary<int, int> m_VipRevives = new Dictionary<int, int>();
        private readonly Dictionary<int, Pack> m_Packs = new Dictionary<int, Pack>();
        private readonly Dictionary<int, MonsterVO> m_MonsterRows = ReadMonsterRows();
        private int m_NextMonster;
        private int m_NextPack;

        public void Register(CommandTable table)
        {
            table.After(TCPGameServerCmds.CMD_CS_BEGINGAME, BeginGame);
            table.After(TCPGameServerCmds.CMD_SPR_NEWUSER, NewUser);
            table.After(TCPGameServerCmds.CMD_CS_MOVE_END, MoveEnd);
            table.Add(TCPGameServerCmds.CMD_SPR_MAGIC_CODE, MagicCode);
            table.Add(TCPGameServerCmds.CMD_SPR_ATTACK, Attack);
            table.Add(TCPGameServerCmds.CMD_SPR_GETAROUNDDROPGOODS, PickUp);
            table.Add(TCPGameServerCmds.CMD_SPR_REALIVE, Realive);
            table.Add(TCPGameServerCmds.CMD_SPR_AUTOFIGHT, AutoFight);
            table.Add(TCPGameServerCmds.CMD_SPR_UPDATEGETTHINGFLAG, PickUpKinds);
            table.Add(TCPGameServerCmds.CMD_SPR_FINDMONSTER, FindMonster);
        }

        /// <summary>
        /// The path of a file under the repository's src/GameRes found above the program's folder; null when it is
        /// not there.
        /// </summary>
        private static string GameRes(params string[] parts)
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(new[] { dir.FullName, "src", "GameRes" }.Concat(parts).ToArray());
                if (File.Exists(path))
                {
                    return path;
                }
            }
            return null;
        }

        /// <summary>
        /// The monster rows of the shipped binary table, read from the parts its split index names.
        /// </summary>
        private static Dictionary<int, MonsterVO> ReadMonsterRows()
        {
            Dictionary<int, MonsterVO> rows = new Dictionary<int, MonsterVO>();
            string index = GameRes("GameSite", "local", "GameRes.unity3d", "VOBinKeyInfo.json");
            if (index == null)
            {
                return rows;
            }
            JsonElement parts;
            if (!JsonDocument.Parse(File.ReadAllText(index)).RootElement.GetProperty("AssetInfoDic").TryGetProperty("MonsterVO", out parts))
            {
                return rows;
            }
            Dictionary<int, string> fields = VOBinOperator.BuildPropertyIndexDict(typeof(MonsterVO));
            foreach (string name in parts.EnumerateArray().Select(p => p.GetProperty("VOBinName").GetString()).Distinct())
            {
                string file = GameRes("GameSite", "local", "GameRes_VO.unity3d", name + ".bytes");
                if (file == null)
                {
                    continue;
                }
                VOBinOperator reader = new VOBinOperator();
                reader.SetBuffer(File.ReadAllBytes(file));
                DictionaryView<int, MonsterVO> part = new DictionaryView<int, MonsterVO>();
                reader.ParseBinToVOByTrdPairs(new MonsterVO(), new MonsterVO(), part, fields);
                foreach (KeyValuePair<int, MonsterVO> row in part)
                {
                    rows[row.Key] = row.Value;
                }
            }
            return rows;
        }

        /// <summary>
        /// The skills a role of the occupation knows from its start: the occupation's normal attack (NormSkills of
        /// Config/Roles/Occupation.xml), then its main skills (the system parameter OccupationSkill, a '|' list by
        /// occupation of ',' lists).
        /// </summary>
        public static List<int> FirstSkills(int occupation)
        {
            List<int> skills = new List<int>();
            XElement row = ConfigRows.Row("Config/Roles/Occupation.xml", "Occupation", occupation);
            if (row != null)
            {
                skills.Add(ConfigRows.Int(row, "NormSkills"));
            }
            string[] byOccupation = ConfigRows.SystemParam("OccupationSkill").Split('|');
            if (occupation >= 0 && occupation < byOccupation.Length && byOccupation[occupation].Length > 0)
            {
                skills.AddRange(byOccupation[occupation].Split(',').Select(int.Parse));
            }
            return skills;
        }

        /// <summary>
        /// The shipped MonsterVO row of the code; null for none.
        /// </summary>
        public MonsterVO RowOf(int code)
        {
            MonsterVO row;
            return m_MonsterRows.TryGetValue(code, out row) ? row : null;
        }

        /// <summary>
        /// How many monsters of the code stand alive on the map, and the name of the role that killed one there last
        /// (empty for none).
        /// </summary>
        public int Alive(int mapCode, int code, out string killer)
        {
            lock (m_Lock)
            {
                List<Monster> monsters = MonstersOf(mapCode).Where(m => m.Code == code).ToList();
                killer = monsters.Select(m => m.Killer).LastOrDefault(k => k.Length > 0) ?? string.Empty;
                return monsters.Count(m => m.Life > 0);
            }
        }

        /// <summary>
        /// The monsters of the map, placed from its settings the first time it is asked for: a spawn's Num monsters
        /// round its point, spread evenly on its radius.
        /// </summary>
        private List<Monster> MonstersOf(int mapCode)
        {
            List<Monster> monsters;
            if (!m_Monsters.TryGetValue(mapCode, out monsters))
            {
                monsters = new List<Monster>();
                foreach (MapSettings.Spawn spawn in MapSettings.Monsters(mapCode))
                {
                    for (int i = 0; i < spawn.Num; i++)
                    {
                        double angle = 2 * Math.PI * i / spawn.Num;
                        int x = spawn.X + (spawn.Num > 1 ? (int)(spawn.Radius * Math.Cos(angle)) : 0);
                        int y = spawn.Y + (spawn.Num > 1 ? (int)(spawn.Radius * Math.Sin(angle)) : 0);
                        monsters.Add(NewMonster(spawn.Code, mapCode, x, y));
                    }
                }
                m_Monsters[mapCode] = monsters;
            }
            return monsters;
        }

        /// <summary>
        /// The monsters of that id on the map where they stand, alive (1) or a body waiting to leave (0), for what other
        /// areas tell of them.
        /// </summary>
        public List<KuaFuMonsterState> MonsterStates(int mapCode, int code)
        {
            lock (m_Lock)
            {
                return MonstersOf(mapCode).Where(m => m.Code == code).Select(m => new KuaFuMonsterState { MapCode = mapCode, MonsterID = code, MonsterState = m.Life > 0 ? 1 : 0, MonsterX = m.X, MonsterY = m.Y }).ToList();
            }
        }

        /// <summary>
        /// The life and its limit of the first monster of that id alive on the map; 0 and 0 when none lives.
        /// </summary>
        public int[] LifeOf(int mapCode, int code)
        {
            lock (m_Lock)
            {
                Monster monster = MonstersOf(mapCode).FirstOrDefault(m => m.Code == code && m.Life > 0);
                return monster != null ? new[] { monster.Life, monster.MaxLife } : new[] { 0, 0 };
            }
        }

        private Monster NewMonster(int code, int mapCode, int x, int y)
        {
            MonsterVO row;
            m_MonsterRows.TryGetValue(code, out row);
            int maxLife = row != null ? Math.Max(1, row.MaxLife) : 1;
            return new Monster
            {
                RoleID = SpriteBaseIds.MonsterBaseId + m_NextMonster++,
                Code = code,
                MapCode = mapCode,
                X = x,
                Y = y,
                Level = row != null ? Math.Max(1, row.MonsterLevel) : 1,
                MaxLife = maxLife,
                Life = maxLife,
                MonsterType = row != null ? row.MonsterType : 0,
            };
        }

        private static MonsterData ToMonsterData(Monster monster)
        {
            return new MonsterData
            {
                RoleID = monster.RoleID,
                ExtensionID = monster.Code,
                Level = monster.Level,
                LifeV = monster.Life,
                MaxLifeV = monster.MaxLife,
                PosX = monster.X,
                PosY = monster.Y,
                MonsterType = monster.MonsterType,
            };
        }

        /// <summary>
        /// The connections whose roles play on the map.
        /// </summary>
        private static List<Connection> OnMap(GameServers server, int mapCode)
        {
            List<Connection> connections = new List<Connection>();
            foreach (Connection c in server.Connections)
            {
                Store.Role role = c.RoleID >= 0 ? server.Store.Find(c.RoleID) : null;
                if (role != null && role.MapCode == mapCode)
                {
                    connections.Add(c);
                }
            }
            return connections;
        }

        private static void SendToMap<T>(GameServers server, int mapCode, TCPGameServerCmds cmd, T data)
        {
            foreach (Connection c in OnMap(server, mapCode))
            {
                c.SendProto(cmd, data);
            }
        }

        private static void SendToMap(GameServers server, int mapCode, TCPGameServerCmds cmd, string text)
        {
            foreach (Connection c in OnMap(server, mapCode))
            {
                c.Send(cmd, text);
            }
        }

        /// <summary>
        /// The role's life, as RoleData gives it as the game begins (the settings' LifeV, or the role's LifeV below it).
        /// </summary>
        private long LifeOf(GameServers server, int roleID)
        {
            long life;
            return m_Life.TryGetValue(roleID, out life) ? life : server.Settings.LifeV;
        }

        /// <summary>
        /// The role's life raised by that much, up to the settings' LifeV (a life drug used): told to it as its life
        /// and magic limits and values (CMD_SPR_UPDATE_ROLEDATA roleID:maxLife:maxMagic:life:magic).
        /// </summary>
        public void AddLife(Connection connection, Store.Role role, long add)
        {
            GameServers server = connection.Server;
            long life;
            lock (m_Lock)
            {
                life = Math.Min(server.Settings.LifeV, LifeOf(server, role.RoleID) + add);
                m_Life[role.RoleID] = life;
            }
            server.Store.Change(role, r => r.LifeV = life);
            connection.Send(TCPGameServerCmds.CMD_SPR_UPDATE_ROLEDATA, string.Join(":", role.RoleID, server.Settings.LifeV, server.Settings.MagicV, life, server.Settings.MagicV));
        }

        private void BeginGame(Connection connection, Request request)
        {
            if (connection.RoleID >= 0)
            {
                Store.Role role = connection.Server.Store.Find(connection.RoleID);
                lock (m_Lock)
                {
                    m_Life[connection.RoleID] = role != null && role.LifeV > 0 ? Math.Min(role.LifeV, connection.Server.Settings.LifeV) : connection.Server.Settings.LifeV;
                    m_AutoPick.Remove(connection.RoleID);
                }
            }
        }

        /// <summary>
        /// Once the role has entered its map (roleID:ticks): each monster alive there, and the goods lying there.
        /// </summary>
        private void NewUser(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            List<MonsterData> monsters;
            List<NewGoodsPackData> packs;
            lock (m_Lock)
            {
                monsters = MonstersOf(role.MapCode).Where(m => m.Life > 0).Select(ToMonsterData).ToList();
                packs = m_Packs.Values.Where(p => p.MapCode == role.MapCode).Select(ToPackData).ToList();
            }
            foreach (MonsterData monster in monsters)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_NEWMONSTER, monster);
            }
            foreach (NewGoodsPackData pack in packs)
            {
                connection.SendProto(TCPGameServerCmds.CMD_DB_GOODS_LIST, pack);
            }
        }

        /// <summary>
        /// The injure a hit of the role's skill takes: the normal attack's or another learned skill's; -1 for a skill
        /// the role has not learned.
        /// </summary>
        private static int InjureOf(GameServers server, Store.Role role, int magicCode)
        {
            bool learned = server.Store.Read(role, r => r.Skills.Any(s => s.SkillID == magicCode));
            if (!learned)
            {
                return -1;
            }
            List<int> first = FirstSkills(role.Occupation);
            return first.Count > 0 && first[0] == magicCode ? server.Settings.AttackInjure : server.Settings.SkillInjure;
        }

        /// <summary>
        /// SpriteMagicCodeData: the role casts a skill it has learned at a point of its map. The live monster nearest
        /// the point within reach takes the hit (CMD_SPR_INJURED to the map) and strikes back; a kill gives the
        /// experience and the drop. A dead role's cast, an unlearned skill or no monster there is not answered.
        /// </summary>
        private void MagicCode(Connection connection, Request request)
        {
            SpriteMagicCodeData cast = DataHelperEx.BytesToObject<SpriteMagicCodeData>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = cast != null ? Leader.Of(connection, cast.roleID, request) : null;
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            int injure = InjureOf(server, role, cast.magicCode);
            Monster hit = null;
            long roleLife = 0;
            int strike = 0;
            lock (m_Lock)
            {
                if (injure >= 0 && LifeOf(server, role.RoleID) > 0)
                {
                    hit = MonstersOf(role.MapCode).Where(m => m.Life > 0 && Distance(m.X, m.Y, cast.targetPosX, cast.targetPosY) <= HitReach)
                        .OrderBy(m => Distance(m.X, m.Y, cast.targetPosX, cast.targetPosY)).FirstOrDefault();
                }
                if (hit != null)
                {
                    hit.Life = Math.Max(0, hit.Life - injure);
                    roleLife = LifeOf(server, role.RoleID);
                    if (hit.Life > 0)
                    {
                        strike = server.Settings.MonsterInjure * hit.Level;
                        roleLife = Math.Max(0, roleLife - strike);
                        m_Life[role.RoleID] = roleLife;
                    }
                }
            }
            if (hit == null)
            {
                server.Log("{0} -> {1}: no monster for role {2}'s skill {3} at ({4}, {5}), not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, cast.magicCode, cast.targetPosX, cast.targetPosY);
                return;
            }
            server.Log("{0}: role {1}'s skill {2} hits monster {3} ({4}) for {5}, {6} of {7} life left", connection.Remote, role.RoleID, cast.magicCode, hit.Code, hit.RoleID, injure, hit.Life, hit.MaxLife);
            SendToMap(server, role.MapCode, TCPGameServerCmds.CMD_SPR_INJURED, new SpriteInjuredData
            {
                attackerRoleID = role.RoleID,
                injuredRoleID = hit.RoleID,
                injure = injure,
                injuredRoleLife = hit.Life,
                attackerLevel = role.Level,
            });
            if (hit.Life <= 0)
            {
                Killed(connection, role, hit);
                return;
            }
            server.Store.Change(role, r => r.LifeV = roleLife);
            server.Log("{0}: monster {1} ({2}) strikes back at role {3} for {4}, {5} life left", connection.Remote, hit.Code, hit.RoleID, role.RoleID, strike, roleLife);
            SendToMap(server, role.MapCode, TCPGameServerCmds.CMD_SPR_INJURED, new SpriteInjuredData
            {
                attackerRoleID = hit.RoleID,
                injuredRoleID = role.RoleID,
                injure = strike,
                injuredRoleLife = roleLife,
                attackerLevel = hit.Level,
            });
            if (roleLife <= 0)
            {
                Died(connection, role);
            }
        }

        /// <summary>
        /// The free revives in place of the role's VIP level (the system parameter VIPResurrectionAdd, by level).
        /// </summary>
        private static int FreeRevives(Store.Role role)
        {
            string[] byLevel = ConfigRows.SystemParam("VIPResurrectionAdd").Split(',');
            int level = Vip.Level(role.Events.VipExp);
            int free;
            return level < byLevel.Length && int.TryParse(byLevel[level], out free) ? free : 0;
        }

        /// <summary>
        /// The role is dead: its revive window's fields (type 0, a death; the countdown; the free revives in place
        /// used; the stones and the diamonds one takes; the guild's and the spouse's help used, none here; the time
        /// of the death on the client's clock).
        /// </summary>
        private void Died(Connection connection, Store.Role role)
        {
            GameServers server = connection.Server;
            int used;
            lock (m_Lock)
            {
                m_VipRevives.TryGetValue(role.RoleID, out used);
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_RELIFEINFO, string.Join(":", 0, server.Settings.ReliveSeconds, used, ReliveStones, server.Settings.ReliveDiamonds, 0, CopyBegin.Now(), 0));
        }

        private static double Distance(int x1, int y1, int x2, int y2)
        {
            return Math.Sqrt((double)(x1 - x2) * (x1 - x2) + (double)(y1 - y2) * (y1 - y2));
        }

        /// <summary>
        /// The monster is dead: its killer's experience, its drop at its place, its body's leaving and its return.
        /// </summary>
        private void Killed(Connection connection, Store.Role role, Monster monster)
        {
            GameServers server = connection.Server;
            long gain = (long)server.Settings.KillExperience * monster.Level;
            long experience = 0;
            server.Store.Change(role, r =>
            {
                experience = r.Experience += gain;
                r.Copies.Gained += r.Copies.InCopy != 0 ? gain : 0;
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_EXPCHANGE, string.Join(":", role.RoleID, experience, role.Level, gain, 0, 0, 1));
            monster.Killer = role.Name;
            Tasks.MonsterKilled(connection, monster.Code);
            Copies.MonsterKilled(connection, monster.MapCode);
            Bosses.MonsterKilled(connection, monster.Code);
            Pack pack = null;
            if (server.Settings.DropGoodsID > 0)
            {
                lock (m_Lock)
                {
                    // The goods land a cell and a half past the body, away from the killer (east of it when the
                    // killer stands on it), never in the killer's cell.
                    double dx = monster.X - role.PosX;
                    double dy = monster.Y - role.PosY;
                    double length = Math.Sqrt(dx * dx + dy * dy);
                    int x = length < 1 ? monster.X + DropAway : monster.X + (int)(dx / length * DropAway);
                    int y = length < 1 ? monster.Y : monster.Y + (int)(dy / length * DropAway);
                    pack = new Pack { AutoID = ++m_NextPack, MapCode = monster.MapCode, OwnerRoleID = role.RoleID, GoodsID = server.Settings.DropGoodsID, Count = 1, FromX = monster.X, FromY = monster.Y, X = x, Y = y };
                    m_Packs[pack.AutoID] = pack;
                }
                SendToMap(server, monster.MapCode, TCPGameServerCmds.CMD_DB_GOODS_LIST, ToPackData(pack));
            }
            Task.Delay(TimeSpan.FromSeconds(server.Settings.CorpseSeconds)).ContinueWith(t =>
                SendToMap(server, monster.MapCode, TCPGameServerCmds.CMD_SPR_LEAVE, string.Join(":", monster.RoleID, (int)GSpriteTypes.Monster)));
            Task.Delay(TimeSpan.FromSeconds(server.Settings.RespawnSeconds)).ContinueWith(t => Respawn(server, monster));
        }

        /// <summary>
        /// A new monster of the dead one's kind stands at its place; the map is told.
        /// </summary>
        private void Respawn(GameServers server, Monster dead)
        {
            Monster monster;
            lock (m_Lock)
            {
                List<Monster> monsters = MonstersOf(dead.MapCode);
                monster = NewMonster(dead.Code, dead.MapCode, dead.X, dead.Y);
                monsters[monsters.IndexOf(dead)] = monster;
            }
            SendToMap(server, monster.MapCode, TCPGameServerCmds.CMD_SPR_NEWMONSTER, ToMonsterData(monster));
        }

        private static NewGoodsPackData ToPackData(Pack pack)
        {
            return new NewGoodsPackData
            {
                autoID = pack.AutoID,
                goodsID = pack.GoodsID,
                goodsNum = pack.Count,
                ownerRoleID = pack.OwnerRoleID,
                DropFromX = pack.FromX,
                DropFromY = pack.FromY,
                toX = pack.X,
                toY = pack.Y,
                ExcellenceDic = new Dictionary<long, double>(),
            };
        }

        /// <summary>
        /// SpriteAttackData: the hit of the role's cast on the enemy named, as its numbers show it (the magic code of
        /// the same cast took the life): SpriteAttackResultData. Not answered for a dead role, an unlearned skill or
        /// no such monster alive.
        /// </summary>
        private void Attack(Connection connection, Request request)
        {
            SpriteAttackData attack = DataHelperEx.BytesToObject<SpriteAttackData>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = attack != null ? Leader.Of(connection, attack.roleID, request) : null;
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            int injure = InjureOf(server, role, attack.magicCode);
            bool target;
            lock (m_Lock)
            {
                target = injure >= 0 && LifeOf(server, role.RoleID) > 0 && MonstersOf(role.MapCode).Any(m => m.RoleID == attack.enemy);
            }
            if (!target)
            {
                server.Log("{0} -> {1}: role {2} cannot hit {3} with skill {4}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, attack.enemy, attack.magicCode);
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_ATTACK, new SpriteAttackResultData
            {
                ActorID = role.RoleID,
                RootRoleID = role.RoleID,
                TargetID = attack.enemy,
                Damage = true,
                EffectLifeV = injure,
            });
        }

        /// <summary>
        /// roleID: the goods dropped for the role lying round where it stands are picked up.
        /// </summary>
        private void PickUp(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                PickUpAt(connection, role, role.PosX, role.PosY, -1);
            }
        }

        /// <summary>
        /// Whether the flags (GetThingsIndexes bits) take the goods: those of category 501 always, others when the
        /// bits of their pick-up type and quality that name one are set.
        /// </summary>
        private static bool Picked(int flags, int goodsID)
        {
            GoodVO row = Growb.GoodsRow(goodsID);
            GetThingsIndexes kind;
            return row != null && (row.Categoriy == 501 || ((!s_PickUpTypes.TryGetValue(row.PickUpType, out kind) || (flags & (1 << (int)kind)) != 0)
                && (!s_Qualities.TryGetValue(row.GoodsQuality, out kind) || (flags & (1 << (int)kind)) != 0)));
        }

        /// <summary>
        /// The role's packs within reach of the place, of the kinds the flags take (-1, by hand: all), go into its bag
        /// while it has room: the map is told each pack gone (autoID:roleID), the role its new goods.
        /// </summary>
        private void PickUpAt(Connection connection, Store.Role role, int x, int y, int flags)
        {
            GameServers server = connection.Server;
            List<Pack> packs;
            lock (m_Lock)
            {
                packs = m_Packs.Values.Where(p => p.OwnerRoleID == role.RoleID && p.MapCode == role.MapCode && Distance(p.X, p.Y, x, y) <= PickReach && Picked(flags, p.GoodsID)).ToList();
            }
            foreach (Pack pack in packs)
            {
                Leader.Put goods = null;
                server.Store.Change(role, r => goods = Leader.PutInBag(server.Store, r, pack.GoodsID, pack.Count, 0));
                if (goods == null)
                {
                    server.Log("{0}: role {1}'s bag is full, goods pack {2} stays", connection.Remote, role.RoleID, pack.AutoID);
                    return;
                }
                lock (m_Lock)
                {
                    m_Packs.Remove(pack.AutoID);
                }
                SendToMap(server, role.MapCode, TCPGameServerCmds.CMD_SPR_DELGOODSPACK, string.Join(":", pack.AutoID, role.RoleID));
                goods.Picked = true;
                goods.Tell(connection);
            }
        }

        /// <summary>
        /// SCMoveEnd (after the world keeps the place): a role fighting on its own with pick-up on picks up the goods
        /// of its flags' kinds it stops on.
        /// </summary>
        private void MoveEnd(Connection connection, Request request)
        {
            SCMoveEnd end = DataHelperEx.BytesToObject<SCMoveEnd>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = end != null && end.RoleID == connection.RoleID ? connection.Server.Store.Find(end.RoleID) : null;
            int flags = 0;
            bool pickUp;
            lock (m_Lock)
            {
                pickUp = role != null && m_AutoPick.TryGetValue(role.RoleID, out flags) && (flags & (1 << (int)GetThingsIndexes.AutoPickUp)) != 0;
            }
            if (pickUp)
            {
                PickUpAt(connection, role, end.ToMapX, end.ToMapY, flags);
            }
        }

        /// <summary>
        /// roleID:fightType:flags. Auto-fight starts (1) with the pick-up flags (GetThingsIndexes) or ends (3); kept,
        /// nothing answered.
        /// </summary>
        private void AutoFight(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            lock (m_Lock)
            {
                if (request.IntField(1) == AutoFightStart)
                {
                    m_AutoPick[role.RoleID] = request.IntField(2);
                }
                else if (request.IntField(1) == AutoFightEnd)
                {
                    m_AutoPick.Remove(role.RoleID);
                }
            }
        }

        /// <summary>
        /// roleID:flags, the hang-up settings saved: a role fighting on its own picks up by the new flags (one not
        /// fighting sends them as it starts); nothing answered.
        /// </summary>
        private void PickUpKinds(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            lock (m_Lock)
            {
                if (role != null && m_AutoPick.ContainsKey(role.RoleID))
                {
                    m_AutoPick[role.RoleID] = request.IntField(1);
                }
            }
        }

        /// <summary>
        /// SCFindMonster (RoleID, X, Y, Num grids): answers roleID:toX:toY, the place of the live monster of the role's
        /// map nearest the point within the grids; nothing when there is none.
        /// </summary>
        private void FindMonster(Connection connection, Request request)
        {
            SCFindMonster find = DataHelperEx.BytesToObject<SCFindMonster>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = find != null ? Leader.Of(connection, find.RoleID, request) : null;
            if (role == null)
            {
                return;
            }
            Monster nearest;
            lock (m_Lock)
            {
                nearest = MonstersOf(role.MapCode).Where(m => m.Life > 0 && Distance(m.X, m.Y, find.X, find.Y) <= find.Num * 100)
                    .OrderBy(m => Distance(m.X, m.Y, find.X, find.Y)).FirstOrDefault();
            }
            if (nearest == null)
            {
                connection.Server.Log("{0} -> {1}: no monster within {2} grids of ({3}, {4}), not answered", connection.Remote, CommandTable.NameOf(request.CmdId), find.Num, find.X, find.Y);
                return;
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_FINDMONSTER, string.Join(":", role.RoleID, nearest.X, nearest.Y));
        }

        /// <summary>
        /// roleID:fuType. A dead role comes back with full life, where it lies (1: a free revive of its VIP level, else
        /// the settings' ReliveDiamonds taken) or at the settings' start point (0): CMD_SPR_REALIVE roleID:x:y:direction
        /// to the map, then CMD_SPR_RELIFE (its life and magic) to it. A role alive, or one short of the diamonds, is
        /// not answered.
        /// </summary>
        private void Realive(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            bool dead;
            lock (m_Lock)
            {
                dead = LifeOf(server, role.RoleID) <= 0;
            }
            if (!dead)
            {
                server.Log("{0} -> {1}: role {2} is alive, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID);
                return;
            }
            if (request.IntField(1) == 1 && !PayRevive(server, role))
            {
                server.Log("{0} -> {1}: role {2} has not the {3} diamonds, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, server.Settings.ReliveDiamonds);
                return;
            }
            lock (m_Lock)
            {
                m_Life[role.RoleID] = server.Settings.LifeV;
            }
            if (request.IntField(1) == 0)
            {
                server.Store.Change(role, r =>
                {
                    r.PosX = server.Settings.StartPosX;
                    r.PosY = server.Settings.StartPosY;
                });
            }
            SendToMap(server, role.MapCode, TCPGameServerCmds.CMD_SPR_REALIVE, string.Join(":", role.RoleID, role.PosX, role.PosY, role.Direction));
            connection.SendProto(TCPGameServerCmds.CMD_SPR_RELIFE, new SpriteRelifeData
            {
                roleID = role.RoleID,
                x = role.PosX,
                y = role.PosY,
                direction = role.Direction,
                lifeV = server.Settings.LifeV,
                magicV = server.Settings.MagicV,
            });
        }

        /// <summary>
        /// A revive in place: one of the role's free ones while it has them, else the diamonds; false when it has
        /// neither.
        /// </summary>
        private bool PayRevive(GameServers server, Store.Role role)
        {
            lock (m_Lock)
            {
                int used;
                m_VipRevives.TryGetValue(role.RoleID, out used);
                if (used < FreeRevives(role))
                {
                    m_VipRevives[role.RoleID] = used + 1;
                    return true;
                }
            }
            bool paid = false;
            server.Store.Change(role, r =>
            {
                if (r.UserMoney >= server.Settings.ReliveDiamonds)
                {
                    Award.Take(r, (int)MoneyTypes.YuanBao, server.Settings.ReliveDiamonds);
                    paid = true;
                }
            });
            return paid;
        }
    }
}
