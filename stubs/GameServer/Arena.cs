// Stand-in for the game's servers: the arena. Its ranks are the zone's roles in the store: a role takes part with the
// rank after the last when it first asks for its arena (CMD_SPR_JINGJI_DETAIL roleID:0), answered JingJiDetailData:
// state 1, its rank, FreeChallenges free challenges a day (none bought: VIP challenges 0) and those it has made, and
// the roles it sees, from five ranks below it to four above, the lowest first (PlayerJingJiMiniData), as the
// arena window lays them out. A challenge (CMD_SPR_JINGJI_REQUEST_CHALLENGE roleID:targetID:targetRank:enterType)
// answers an int, as the cross-server arena's does: 1 taken (a free challenge counted), -1 no such role at that rank
// (the ranks moved), -3 no free challenge left, -4 a paid one (none to buy). Its reports (CMD_SPR_JINGJI_CHALLENGEINFO)
// answer none: the fight on the arena's map, which would give a report and move the ranks, is not run.
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Arena : ICommandArea
    {
        private const int FreeChallenges = 5;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_JINGJI_DETAIL, Detail);
            table.Add(TCPGameServerCmds.CMD_SPR_JINGJI_CHALLENGEINFO, Reports);
            table.Add(TCPGameServerCmds.CMD_SPR_JINGJI_REQUEST_CHALLENGE, Challenge);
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
                freeChallengeNum = FreeChallenges,
                useFreeChallengeNum = Used(role),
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
            Store store = connection.Server.Store;
            if (role.Copies.ArenaRank == 0)
            {
                store.Change(role, r => r.Copies.ArenaRank = NextRank(store, r.ZoneID));
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_JINGJI_DETAIL, store.Read(role, r => DetailOf(store, r)));
        }

        private static void Reports(Connection connection, Request request)
        {
            if (Leader.Of(connection, request) != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_JINGJI_CHALLENGEINFO, new List<JingJiChallengeInfoData>());
            }
        }

        private static void Challenge(Connection connection, Request request)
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
            connection.SendProto(TCPGameServerCmds.CMD_SPR_JINGJI_REQUEST_CHALLENGE, result);
        }
    }
}
