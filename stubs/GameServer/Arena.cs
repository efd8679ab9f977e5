// Stand-in for the game's servers: the arena. Its ranks are the zone's roles in the store: a role takes part with the
// rank after the last when it first asks for its arena (CMD_SPR_JINGJI_DETAIL roleID:0), answered JingJiDetailData:
// state 1, its rank, FreeChallenges free challenges a day (none bought: VIP challenges 0) and those it has made, -1 for
// its ranks of yesterday and last week (none kept), and the roles it sees, from five ranks below it to four above, the
// lowest first (PlayerJingJiMiniData), as the arena window lays them out. A challenge (CMD_SPR_JINGJI_REQUEST_CHALLENGE
// roleID:targetID:targetRank:enterType) answers an int, as the cross-server arena's does: 1 taken (a free challenge
// counted), -1 no such role at that rank (the ranks moved), -3 no free challenge left, -4 a paid one (none to buy). A
// challenge taken carries the role to the arena's map (the HuoDongMap of ActivityAll's team 3200 row, a map of the
// JingJiChang scene class) first; once the role has entered it, the rival stands there as another role
// (CMD_SPR_OTHERROLE, its RoleData) and the challenge is answered 1, so the fight's window opens with both fighters;
// FightSeconds later the fight ends by a plain rule, the same every time: the challenger wins when its level is at
// least the rival's. A win over a rival ranked above it swaps their ranks. Each of the two keeps a report of it
// (JingJiChallengeInfoData: a challenge won or lost, a defence won or lost, the other's name, its rank before and
// after); the rival leaves the map (CMD_SPR_LEAVE); the role goes back where it came from by the fight window's leave
// button (181, Copies.cs) or StaySeconds later. The reports (CMD_SPR_JINGJI_CHALLENGEINFO roleID:page) answer the
// role's, the newest first. The code names no command for the fight's result window
// (CopyJieSuanUILogic.ShowJieSuanPanelType5 is reached by nothing), so none is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Arena : ICommandArea
    {
        private const int FreeChallenges = 5;

        private const int ArenaTeam = (int)ActivityTeamType.JingJiChang;

        /// <summary>
        /// How long a fight lasts: the fight window's five seconds of entry and as long again.
        /// </summary>
        private const int FightSeconds = 10;

        /// <summary>
        /// How long the role may stay on the arena's map after the fight before it is carried back, if it has not left
        /// by the fight window's leave button.
        /// </summary>
        private const int StaySeconds = 30;

        /// <summary>
        /// How far left of the map's landing point the challenger stands, and right of it the rival (cm).
        /// </summary>
        private const int Apart = 400;

        private readonly object m_Lock = new object();

        /// <summary>
        /// The fights about to start, for the run: the rival of each challenger on its way to the arena's map.
        /// </summary>
        private readonly Dictionary<int, int> m_Fights = new Dictionary<int, int>();

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_JINGJI_DETAIL, Detail);
            table.Add(TCPGameServerCmds.CMD_SPR_JINGJI_CHALLENGEINFO, Reports);
            table.Add(TCPGameServerCmds.CMD_SPR_JINGJI_REQUEST_CHALLENGE, Challenge);
            table.After(TCPGameServerCmds.CMD_SPR_NEWUSER, Entered);
        }

        private static int ArenaMap()
        {
            XElement row = ConfigRows.Rows("Config/ActivityAll.xml", "ActivityAll").FirstOrDefault(r => ConfigRows.Int(r, "ActivityTeam") == ArenaTeam);
            return ConfigRows.Int(row, "HuoDongMap");
        }

        /// <summary>
        /// The rank after the last of the zone's arena.
        /// </summary>
        public static int NextRank(Store store, int zoneID)
        {
            return store.RolesIn(zoneID).Select(r => r.Copies.ArenaRank).DefaultIfEmpty(0).Max() + 1;
        }

        private static int Used(Store.Role role)
        {
            return role.Copies.ArenaDay == Copies.Today() ? role.Copies.ArenaChallenges : 0;
        }

        private static JingJiDetailData DetailOf(Store store, Store.Role role)
        {
            List<Store.Role> ranked = store.RolesIn(role.ZoneID).Where(r => r.Copies.ArenaRank > 0).ToList();
            int rank = role.Copies.ArenaRank;
            return new JingJiDetailData
            {
                state = 1,
                ranking = rank,
                AwardRank = rank,
                lastRewardTime = role.Copies.ArenaAwardDay,
                freeChallengeNum = FreeChallenges,
                useFreeChallengeNum = Used(role),
                yesterdayrank = -1,
                lastweekrank = -1,
                beChallengerData = ranked.Where(r => r.Copies.ArenaRank <= rank + 5 && r.Copies.ArenaRank >= rank - 4).OrderByDescending(r => r.Copies.ArenaRank)
                    .Select(r => new PlayerJingJiMiniData { roleId = r.RoleID, roleName = r.Name, occupationId = r.Occupation, sex = r.Sex, ranking = r.Copies.ArenaRank, serverID = r.ZoneID }).ToList(),
            };
        }

        private static void Detail(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_JINGJI_DETAIL, Ranked(connection.Server.Store, role));
        }

        /// <summary>
        /// The role's arena detail, the role ranked after the last first if it has no rank yet (the cross-server
        /// arena's too, KuaFuPages.cs).
        /// </summary>
        public static JingJiDetailData Ranked(Store store, Store.Role role)
        {
            if (role.Copies.ArenaRank == 0)
            {
                store.Change(role, r => r.Copies.ArenaRank = NextRank(store, r.ZoneID));
            }
            return store.Read(role, r => DetailOf(store, r));
        }

        private static void Reports(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_JINGJI_CHALLENGEINFO, connection.Server.Store.Read(role, r => r.Copies.ArenaReports
                    .Select(a => new JingJiChallengeInfoData { oldvalue = a.OldRank, value = a.Rank, zhanbaoType = a.Type, challengeName = a.Name }).Reverse().ToList()));
            }
        }

        private void Challenge(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            Store store = connection.Server.Store;
            Store.Role target = store.Find(request.IntField(1));
            int result = 1;
            store.Change(role, r =>
            {
                if (target == null || target.ZoneID != r.ZoneID || target.Copies.ArenaRank != request.IntField(2) || target == r)
                {
                    result = -1;
                }
                else if (request.IntField(3) != 0)
                {
                    result = -4;
                }
                else if (Used(r) >= FreeChallenges)
                {
                    result = -3;
                }
                else
                {
                    r.Copies.ArenaChallenges = Used(r) + 1;
                    r.Copies.ArenaDay = Copies.Today();
                }
            });
            int mapCode = ArenaMap();
            int posX, posY;
            if (result != 1 || !MapSettings.Landing(mapCode, out posX, out posY))
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_JINGJI_REQUEST_CHALLENGE, result);
                return;
            }
            lock (m_Lock)
            {
                m_Fights[role.RoleID] = target.RoleID;
            }
            store.Change(role, r => Copies.Carry(r, mapCode));
            World.ChangeMap(connection, mapCode, posX - Apart, posY);
        }

        /// <summary>
        /// The challenger entered the arena's map: its rival stands there, the challenge is answered (1, the fight's
        /// window opens on the map) and the fight runs FightSeconds.
        /// </summary>
        private void Entered(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            Store.Role rival = null;
            int mapCode = ArenaMap();
            int posX, posY;
            lock (m_Lock)
            {
                int rivalID;
                rival = role != null && role.MapCode == mapCode && m_Fights.Remove(role.RoleID, out rivalID) ? connection.Server.Store.Find(rivalID) : null;
            }
            if (rival == null || !MapSettings.Landing(mapCode, out posX, out posY))
            {
                return;
            }
            RoleData data = Roles.RoleDataOf(connection.Server, rival);
            data.MapCode = mapCode;
            data.PosX = posX + Apart;
            data.PosY = posY;
            connection.SendProto(TCPGameServerCmds.CMD_SPR_OTHERROLE, data);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_JINGJI_REQUEST_CHALLENGE, 1);
            Task.Delay(TimeSpan.FromSeconds(FightSeconds)).ContinueWith(t => End(connection, role, rival, mapCode));
        }

        /// <summary>
        /// The fight's end: the challenger wins when its level is at least the rival's, taking the rival's rank when it
        /// is above its own; both keep a report; the rival leaves the map, and the challenger, if it has not left by
        /// then, is carried back StaySeconds later.
        /// </summary>
        private static void End(Connection connection, Store.Role role, Store.Role rival, int mapCode)
        {
            connection.Server.Store.Change(role, r =>
            {
                bool won = r.Level >= rival.Level;
                int rank = r.Copies.ArenaRank, rivalRank = rival.Copies.ArenaRank;
                if (won && rivalRank < rank)
                {
                    r.Copies.ArenaRank = rivalRank;
                    rival.Copies.ArenaRank = rank;
                }
                r.Copies.ArenaReports.Add(new CopyRecord.ArenaReport { Type = won ? (int)JingJiChallengeInfoData.Type.Win : (int)JingJiChallengeInfoData.Type.Fail, Name = rival.Name, OldRank = rank, Rank = r.Copies.ArenaRank });
                rival.Copies.ArenaReports.Add(new CopyRecord.ArenaReport { Type = won ? (int)JingJiChallengeInfoData.Type.BeChallengeSucceed : (int)JingJiChallengeInfoData.Type.BeChallenge, Name = r.Name, OldRank = rivalRank, Rank = rival.Copies.ArenaRank });
            });
            connection.Server.Log("role {0} fought role {1} in the arena: ranks {2} and {3}", role.RoleID, rival.RoleID, role.Copies.ArenaRank, rival.Copies.ArenaRank);
            if (role.MapCode == mapCode)
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_LEAVE, string.Join(":", rival.RoleID, (int)GSpriteTypes.Other));
            }
            Task.Delay(TimeSpan.FromSeconds(StaySeconds)).ContinueWith(t => Copies.Leave(connection, mapCode));
        }
    }
}
