// Stand-in for the game's servers: marriage and flowers, from the roles' records (Social.cs). The single roles a
// proposal may go to (CMD_SPR_MARRY_GETSPINSTERHOOD by tab: 0 those playing on the role's map, 1 its friends, 2 its
// guild's members); a proposal (CMD_SPR_MARRY_INIT), kept with the role it goes to and told to it
// (CMD_SPR_MARRY_NOTIFY 0); the proposals to a role (CMD_SPR_MARRY_GETMARRYAPPLY); the answer (CMD_SPR_MARRY_REPLY):
// accepted, the proposer's ring (JieHunCost) is taken and both are married, each told its spouse's marriage
// (CMD_SPR_MARRY_SPOUSE_DATA) and then its own (CMD_SPR_MARRY_UPDATE: MarriageData), as again each time a married role
// enters its map; refused, the proposer is told (CMD_SPR_MARRY_NOTIFY 1). The result codes are the client's
// (MarrySystemUIManager.MarryResult). Flowers: the target's look (10248: FlowerRoleMinitInfo) and a gift (10245): the
// flowers leave the bag (the missing ones bought with diamonds where the flower's XianHua row lets it) and give the
// target the row's Charm each, and both the same intimacy, answered charm:intimacy:targetID.
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Marriage : ICommandArea
    {
        private const int Success = 1;
        private const int SelfMarried = -1;
        private const int SelfLevelNotEnough = -2;
        private const int TargetMarried = -4;
        private const int TargetLevelNotEnough = -6;
        private const int TargetOffline = -7;
        private const int InvalidSex = -8;
        private const int ApplyCD = -9;
        private const int TargetNotExist = -21;
        private const int RingNoEnough = -29;
        private const int CostRingFailed = -30;
        private const int ApplyMarryNotExist = -33;

        // The notices (MarryNotifyType): a proposal made, a proposal refused.
        private const int NotifyInit = 0;
        private const int NotifyRejectInit = 1;

        // The sides of a marriage (MarriageData.byMarrytype): the proposer, the one who accepted.
        private const int ProposerSide = 1;
        private const int AccepterSide = 2;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_MARRY_GETSPINSTERHOOD, Singles);
            table.Add(TCPGameServerCmds.CMD_SPR_MARRY_INIT, Propose);
            table.Add(TCPGameServerCmds.CMD_SPR_MARRY_GETMARRYAPPLY, Proposals);
            table.Add(TCPGameServerCmds.CMD_SPR_MARRY_REPLY, Reply);
            table.After(TCPGameServerCmds.CMD_SPR_NEWUSER, TellMarriage);
            table.Add(TCPGameServerCmds.CMD_SPR_GETFLOWERTARGETROLEINFO, FlowerTarget);
            table.Add(TCPGameServerCmds.CMD_SPR_SENDFLOWER, SendFlower);
        }

        /// <summary>
        /// The level both sides need (the system parameter RequestMarryLimitLv, as the client reads it: 200 unless it
        /// is above 0).
        /// </summary>
        private static int LevelLimit()
        {
            int level;
            return int.TryParse(ConfigRows.SystemParam("RequestMarryLimitLv"), out level) && level > 0 ? level : 200;
        }

        /// <summary>
        /// The ring a proposal needs (JieHunCost goodsID,count).
        /// </summary>
        internal static KeyValuePair<int, int> Ring()
        {
            string[] cost = ConfigRows.SystemParam("JieHunCost").Split(',');
            int goodsID, count;
            int.TryParse(cost[0], out goodsID);
            int.TryParse(cost.Length > 1 ? cost[1] : "0", out count);
            return new KeyValuePair<int, int>(goodsID, count);
        }

        /// <summary>
        /// Occupations 0 and 1 are one sex, 2 and 3 the other (as the client's proposal check pairs them).
        /// </summary>
        internal static bool SameSex(Store.Role a, Store.Role b)
        {
            return (a.Occupation <= (int)Occupation.Magician && b.Occupation <= (int)Occupation.Magician) || ((a.Occupation == (int)Occupation.Archer || a.Occupation == (int)Occupation.Wizzard) && (b.Occupation == (int)Occupation.Archer || b.Occupation == (int)Occupation.Wizzard));
        }

        internal static MarriageData MarriageOf(Store.Role role)
        {
            return new MarriageData
            {
                byMarrytype = role.Social.SpouseID > 0 ? role.Social.MarryType : -1,
                nRingID = role.Social.RingID,
                nSpouseID = role.Social.SpouseID,
                sMarriageTime = role.Social.MarriageTime ?? string.Empty,
                HunYanStartDay = role.Social.HunYanStartDay,
            };
        }

        /// <summary>
        /// Tells the role, if it plays, its marriage and its spouse's.
        /// </summary>
        private static void Tell(GameServers server, Store.Role role)
        {
            Connection connection = Leader.ConnectionOf(server, role.RoleID);
            Store.Role spouse = server.Store.Find(role.Social.SpouseID);
            if (connection == null || spouse == null)
            {
                return;
            }
            // The spouse's first: the marriage page, open as the role's own arrives, shows both from them.
            connection.SendProto(TCPGameServerCmds.CMD_SPR_MARRY_SPOUSE_DATA, new MarriageData_EX { myMarriageData = server.Store.Read(spouse, MarriageOf) });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_MARRY_UPDATE, server.Store.Read(role, MarriageOf));
        }

        /// <summary>
        /// Once a married role has entered its map: its marriage and its spouse's.
        /// </summary>
        private static void TellMarriage(Connection connection, Request request)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role != null && role.Social.SpouseID > 0)
            {
                Tell(connection.Server, role);
            }
        }

        /// <summary>
        /// roleID:tab. Answers the single roles of the tab (0 playing on the role's map, 1 its friends, 2 its guild's
        /// members), the role itself left out.
        /// </summary>
        private static void Singles(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            IEnumerable<Store.Role> roles = Enumerable.Empty<Store.Role>();
            switch (request.IntField(1))
            {
                case (int)SearchSingleRoleListUILogic.UITeamInviteRoleType.NearRole:
                    roles = Players.OnMap(server, role.MapCode, connection).Select(c => server.Store.Find(c.RoleID));
                    break;
                case (int)SearchSingleRoleListUILogic.UITeamInviteRoleType.Friend:
                    roles = server.Store.Read(role, r => r.Friends.Select(f => f.RoleID).ToList()).Select(server.Store.Find);
                    break;
                case (int)SearchSingleRoleListUILogic.UITeamInviteRoleType.Family:
                    roles = server.Store.ChangeSocial(world => world.Guilds.Where(g => g.ID == role.Social.GuildID).SelectMany(g => g.Members).ToList()).Select(server.Store.Find);
                    break;
            }
            List<SpinsterhoodPlayerData> singles = roles
                .Where(r => r != null && r.RoleID != role.RoleID && r.Social.SpouseID == 0)
                .Select(r => new SpinsterhoodPlayerData { m_nRoleID = r.RoleID, m_nRoleName = r.Name, m_nLevel = r.Level, m_nOccupation = r.Occupation, headIconURL = string.Empty, openid = string.Empty })
                .ToList();
            connection.SendProto(TCPGameServerCmds.CMD_SPR_MARRY_GETSPINSTERHOOD, singles);
        }

        /// <summary>
        /// roleID:targetID. Answers result:0:targetID; a proposal made is kept with the target and told to it.
        /// </summary>
        private static void Propose(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            int targetID = request.IntField(1);
            Store.Role target = server.Store.Find(targetID);
            Connection targetConnection = Leader.ConnectionOf(server, targetID);
            KeyValuePair<int, int> ring = Ring();
            int result = Success;
            server.Store.ChangeSocial(world =>
            {
                if (role.Social.SpouseID > 0)
                {
                    result = SelfMarried;
                }
                else if (target == null || target.ZoneID != role.ZoneID || target.RoleID == role.RoleID)
                {
                    result = TargetNotExist;
                }
                else if (target.Social.SpouseID > 0)
                {
                    result = TargetMarried;
                }
                else if (role.Level < LevelLimit())
                {
                    result = SelfLevelNotEnough;
                }
                else if (target.Level < LevelLimit())
                {
                    result = TargetLevelNotEnough;
                }
                else if (targetConnection == null)
                {
                    result = TargetOffline;
                }
                else if (SameSex(role, target))
                {
                    result = InvalidSex;
                }
                else if (Growth.Held(role, ring.Key) < ring.Value)
                {
                    result = RingNoEnough;
                }
                else if (target.Social.Proposals.Contains(role.RoleID))
                {
                    result = ApplyCD;
                }
                else if (target.Social.AutoReject)
                {
                    result = MarriageAnswers.AutoReject;
                }
                else
                {
                    target.Social.Proposals.Add(role.RoleID);
                }
                return result;
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_MARRY_INIT, string.Join(":", result, 0, targetID));
            if (result == Success)
            {
                targetConnection.Send(TCPGameServerCmds.CMD_SPR_MARRY_NOTIFY, string.Join(":", NotifyInit, role.RoleID, role.Name, string.Empty));
            }
        }

        /// <summary>
        /// roleID. Answers the roles whose proposals wait for the role's answer.
        /// </summary>
        private static void Proposals(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            Store store = connection.Server.Store;
            List<MarryApplyPlayerData> list = store.Read(role, r => r.Social.Proposals.ToList())
                .Select(store.Find)
                .Where(r => r != null)
                .Select(r => new MarryApplyPlayerData { m_nRoleID = r.RoleID, m_nRoleName = r.Name, m_nLevel = r.Level, m_nOccupation = r.Occupation, headIconURL = string.Empty, openid = string.Empty })
                .ToList();
            connection.SendProto(TCPGameServerCmds.CMD_SPR_MARRY_GETMARRYAPPLY, list);
        }

        /// <summary>
        /// roleID:proposerID:accept (1 yes, 0 no). Answers result:accept:proposerID. Accepted, the proposer's ring is
        /// taken and both are married and told so; refused, the proposer is told.
        /// </summary>
        private static void Reply(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            int proposerID = request.IntField(1);
            bool accept = request.IntField(2) == 1;
            Store.Role proposer = server.Store.Find(proposerID);
            KeyValuePair<int, int> ring = Ring();
            List<SCModGoods> ringTaken = null;
            int result = Success;
            server.Store.ChangeSocial(world =>
            {
                if (proposer == null || !role.Social.Proposals.Contains(proposerID))
                {
                    result = ApplyMarryNotExist;
                    return result;
                }
                role.Social.Proposals.Remove(proposerID);
                if (!accept)
                {
                    return result;
                }
                if (role.Social.SpouseID > 0)
                {
                    result = SelfMarried;
                }
                else if (proposer.Social.SpouseID > 0)
                {
                    result = TargetMarried;
                }
                else if ((ringTaken = Growth.Take(proposer, new[] { ring })) == null)
                {
                    result = CostRingFailed;
                }
                else
                {
                    string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    proposer.Social.SpouseID = role.RoleID;
                    proposer.Social.MarryType = ProposerSide;
                    role.Social.SpouseID = proposer.RoleID;
                    role.Social.MarryType = AccepterSide;
                    proposer.Social.RingID = role.Social.RingID = ring.Key;
                    proposer.Social.MarriageTime = role.Social.MarriageTime = now;
                    proposer.Social.Proposals.Remove(role.RoleID);
                }
                return result;
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_MARRY_REPLY, string.Join(":", result, accept ? 1 : 0, proposerID));
            if (result != Success)
            {
                return;
            }
            Connection proposerConnection = Leader.ConnectionOf(server, proposerID);
            if (!accept)
            {
                if (proposerConnection != null)
                {
                    proposerConnection.Send(TCPGameServerCmds.CMD_SPR_MARRY_NOTIFY, string.Join(":", NotifyRejectInit, role.RoleID, role.Name, string.Empty));
                }
                return;
            }
            if (proposerConnection != null)
            {
                Growth.Send(proposerConnection, ringTaken);
            }
            Tell(server, proposer);
            Tell(server, role);
        }

        /// <summary>
        /// FlowerRoleReq. Answers the target's FlowerRoleMinitInfo: its name, occupation, charm and the intimacy between
        /// the two; not answered for a role the zone does not have.
        /// </summary>
        private static void FlowerTarget(Connection connection, Request request)
        {
            FlowerRoleReq req = DataHelperEx.BytesToObject<FlowerRoleReq>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = req != null ? Leader.Of(connection, req.roleId, request) : null;
            Store.Role target = req != null ? connection.Server.Store.Find(req.otherRoleId) : null;
            if (role == null || target == null || target.ZoneID != role.ZoneID)
            {
                connection.Server.Log("{0} -> {1}: no such role, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            FlowerRoleMinitInfo info = connection.Server.Store.Read(role, r => new FlowerRoleMinitInfo
            {
                roleName = target.Name,
                occupation = target.Occupation,
                meili = target.Social.Charm,
                qinmi = IntimacyOf(r, target.RoleID),
                toRoleId = target.RoleID,
                headUrl = string.Empty,
                openId = string.Empty,
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GETFLOWERTARGETROLEINFO, info);
        }

        private static int IntimacyOf(Store.Role role, int otherID)
        {
            int value;
            return role.Social.Intimacy.TryGetValue(otherID, out value) ? value : 0;
        }

        /// <summary>
        /// FlowerSendReq. The flowers (goods flowerId of a XianHua row) leave the giver's bag; the ones it lacks are
        /// bought at the row's ZuanShi diamonds each where its ZuanShiSwitch is 1. The target gains the row's Charm
        /// for each, both the same intimacy. Answers charm:intimacy:targetID; not answered for flowers the role
        /// cannot give.
        /// </summary>
        private static void SendFlower(Connection connection, Request request)
        {
            FlowerSendReq req = DataHelperEx.BytesToObject<FlowerSendReq>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = req != null ? Leader.Of(connection, req.roleId, request) : null;
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            Store.Role target = server.Store.Find(req.toRoleId);
            System.Xml.Linq.XElement row = ConfigRows.Rows("Config/XianHua.xml", "QinMiDu").FirstOrDefault(r => ConfigRows.Int(r, "Goods") == req.flowerId);
            List<SCModGoods> changes = null;
            int charm = 0;
            int intimacy = 0;
            server.Store.ChangeSocial(world =>
            {
                if (target == null || target.RoleID == role.RoleID || row == null || req.flowerNum <= 0)
                {
                    return false;
                }
                int held = Math.Min(Growth.Held(role, req.flowerId), req.flowerNum);
                int missing = req.flowerNum - held;
                if (missing > 0 && (ConfigRows.Int(row, "ZuanShiSwitch") != 1 || !Award.Take(role, (int)MoneyTypes.ZuanShi, (long)missing * ConfigRows.Int(row, "ZuanShi"))))
                {
                    return false;
                }
                changes = Growth.Take(role, new[] { new KeyValuePair<int, int>(req.flowerId, held) });
                int gain = ConfigRows.Int(row, "Charm") * req.flowerNum;
                target.Social.Charm += gain;
                role.Social.Intimacy[target.RoleID] = IntimacyOf(role, target.RoleID) + gain;
                target.Social.Intimacy[role.RoleID] = IntimacyOf(target, role.RoleID) + gain;
                charm = target.Social.Charm;
                intimacy = role.Social.Intimacy[target.RoleID];
                return true;
            });
            if (changes == null)
            {
                server.Log("{0} -> {1}: role {2} cannot give {3} of goods {4} to role {5}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, req.flowerNum, req.flowerId, req.toRoleId);
                return;
            }
            Growth.Send(connection, changes);
            connection.Send(TCPGameServerCmds.CMD_SPR_SENDFLOWER, string.Join(":", charm, intimacy, target.RoleID));
        }
    }
}
