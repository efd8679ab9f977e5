// Stand-in for the game's servers: the world bosses and the boss altar. The world bosses are ActivityAll's team 1004
// rows: each names its boss (BossId, a MonsterVO row whose MapCode is the boss's map, where the map's settings place
// it) and the fight keeps it alive or dead (Fight.Alive). Their list (262, CMD_SPR_GETBOSSINFODICT roleID) answers a
// Dictionary<int, BossData> by the row's id: the boss, its map and level, and, while none of it stands alive, the name
// of the role that killed it last; the kills (CMD_SPR_QUERYWORLDBOSSINFO roleID) answer a Dictionary<int,
// WorldBossData> by the boss: the role's kills of it today. The altar is ActivityAll's team 1014 row, its HuoDongMap the
// altar's map: its count (879, CMD_SPR_CHECKBOSS roleID:mapCode) answers count:mapCode, the monsters alive on that map;
// its entry (181 roleID:mapCode:600, an NPC script: Copies.cs) takes the row's NeedGoods of the role's UserMoney and
// carries it to the map, where it came from kept as a copy's entry keeps it.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Bosses : ICommandArea
    {
        private const int WorldBossTeam = (int)ActivityTeamType.ShiJieBoss;

        private const int AltarTeam = (int)ActivityTeamType.BossJiTan;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_GETBOSSINFODICT, List);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERYWORLDBOSSINFO, Kills);
            table.Add(TCPGameServerCmds.CMD_SPR_CHECKBOSS, Count);
        }

        private static List<XElement> WorldBosses()
        {
            return ConfigRows.Rows("Config/ActivityAll.xml", "ActivityAll").Where(r => ConfigRows.Int(r, "ActivityTeam") == WorldBossTeam).ToList();
        }

        /// <summary>
        /// The role of the connection killed a monster of the code: a world boss counts as its kill of the day.
        /// </summary>
        public static void MonsterKilled(Connection connection, int code)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null || !WorldBosses().Any(r => ConfigRows.Int(r, "BossId") == code))
            {
                return;
            }
            connection.Server.Store.Change(role, r =>
            {
                if (r.Copies.BossKillDay != Copies.Today())
                {
                    r.Copies.BossKillDay = Copies.Today();
                    r.Copies.BossKills.Clear();
                }
                r.Copies.BossKills[code] = r.Copies.BossKills.GetValueOrDefault(code) + 1;
            });
        }

        private static void List(Connection connection, Request request)
        {
            if (Leader.Of(connection, request) == null)
            {
                return;
            }
            Fight fight = connection.Server.Area<Fight>();
            Dictionary<int, BossData> bosses = new Dictionary<int, BossData>();
            foreach (XElement row in WorldBosses())
            {
                MonsterVO monster = fight.RowOf(ConfigRows.Int(row, "BossId"));
                int mapCode = monster != null ? monster.MapCode : ConfigRows.Int(row, "HuoDongMap");
                string killer;
                int alive = fight.Alive(mapCode, ConfigRows.Int(row, "BossId"), out killer);
                bosses[ConfigRows.Int(row, "ActivityId")] = new BossData
                {
                    ExtensionID = ConfigRows.Int(row, "BossId"),
                    MapCode = mapCode,
                    Level = monster != null ? monster.MonsterLevel : 0,
                    KillMonsterName = alive > 0 ? string.Empty : killer,
                    NextTime = string.Empty,
                };
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GETBOSSINFODICT, bosses);
        }

        private static void Kills(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            Dictionary<int, WorldBossData> kills = connection.Server.Store.Read(role, r => WorldBosses().Select(row => ConfigRows.Int(row, "BossId")).Distinct()
                .ToDictionary(code => code, code => new WorldBossData { KillNum = r.Copies.BossKillDay == Copies.Today() ? r.Copies.BossKills.GetValueOrDefault(code) : 0 }));
            connection.SendProto(TCPGameServerCmds.CMD_SPR_QUERYWORLDBOSSINFO, kills);
        }

        private static void Count(Connection connection, Request request)
        {
            if (Leader.Of(connection, request) == null)
            {
                return;
            }
            int mapCode = request.IntField(1);
            Fight fight = connection.Server.Area<Fight>();
            int alive = MapSettings.Monsters(mapCode).Select(s => s.Code).Distinct().Sum(code => fight.Alive(mapCode, code, out string killer));
            connection.Send(TCPGameServerCmds.CMD_SPR_CHECKBOSS, alive + ":" + mapCode);
        }

        /// <summary>
        /// The altar's row whose map is the one asked for; null for none.
        /// </summary>
        public static XElement Altar(int mapCode)
        {
            return ConfigRows.Rows("Config/ActivityAll.xml", "ActivityAll").FirstOrDefault(r => ConfigRows.Int(r, "ActivityTeam") == AltarTeam && ConfigRows.Int(r, "HuoDongMap") == mapCode);
        }
    }
}
