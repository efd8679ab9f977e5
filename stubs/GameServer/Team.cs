// Stand-in for the game's servers: teams, kept for the run (not stored). A team's change reaches each member as its
// CopyTeamData (CMD_SPR_NEW_TEAM_DATA; an empty one to a role that is in no team any more) and every role in the game
// as the member's team id (CMD_SPR_CHANGE_TEAMID roleID:teamID:leaderRoleID). The answers under the requests' own
// commands are those TeamUIManager reads: the team list (CopySearchTeamData), matching (teamID:state and
// roleID:state:target:count; no match is ever made here), the target (teamID:target:minLv:maxLv:copyMinLv:copyMaxLv,
// the copy's levels being the team's, as no copy table is read), applying (result[:mapCode], and the applicants'
// list to the leader), and invitations (the invited role's list of teams inviting it, and the answer
// roleID:result:teamID). The members' confirmation to enter a copy (CMD_SPR_NEW_TEAM_ENTER_CONFIRM_ACK) answers the
// server's call to enter one, which this stand-in never makes.
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Team : ICommandArea
    {
        private sealed class TeamState
        {
            public long TeamID;
            public int LeaderRoleID;
            public List<int> Members = new List<int>();
            public int Target;
            public int MinLevel;
            public int MaxLevel;
            public int MatchState;
            public List<int> Applicants = new List<int>();
            public List<int> Invited = new List<int>();
        }

        // CopyTeamData.MsgType: a team made, a team joined (the client opens the team window for these), a change.
        private const int MsgCreated = 1;
        private const int MsgJoined = 2;
        private const int MsgChanged = 0;

        // NewTeamApplyResult.
        private const int ApplyDone = 0;
        private const int ApplyTeamFull = -2;
        private const int ApplyNoTeam = -3;

        // The answer to an invitation: joined, refused, in another team already, no such team, the team full.
        private const int InviteJoined = 1;
        private const int InviteRefused = 0;
        private const int InviteInTeam = -1;
        private const int InviteNoTeam = -2;
        private const int InviteTeamFull = -3;

        // TeamUIManager.NewTeamAgreeOrRefuse.
        private const int Agree = 1;
        private const int ClearAll = 2;

        /// <summary>
        /// TeamUIManager.TEAM_MAX_PLAYER.
        /// </summary>
        private const int MaxMembers = 5;

        private readonly object m_Lock = new object();
        private readonly List<TeamState> m_Teams = new List<TeamState>();
        private long m_NextTeamID = 1;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_NEW_TEAM_CREATE, Create);
            table.Add(TCPGameServerCmds.CMD_SPR_NEW_TEAM_LEAVE, Leave);
            table.Add(TCPGameServerCmds.CMD_SPR_NEW_TEAM_KICK, Kick);
            table.Add(TCPGameServerCmds.CMD_SPR_NEW_TAEM_CHANGE_LEADER, ChangeLeader);
            table.Add(TCPGameServerCmds.CMD_SPR_NEW_TEAM_CHANGE_TARGET, ChangeTarget);
            table.Add(TCPGameServerCmds.CMD_SPR_NEW_TEAM_GET_TEAM_LIST, TeamList);
            table.Add(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AUTO_MATCH_TEAM, MatchTeam);
            table.Add(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AUTO_MATCH_ROLE, MatchRole);
            table.Add(TCPGameServerCmds.CMD_SPR_NEW_TEAM_APPLY, Apply);
            table.Add(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AGREE_REFUSE_APPLY, AnswerApply);
            table.Add(TCPGameServerCmds.CMD_SPR_NEW_TEAM_INVITE, Invite);
            table.Add(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AGREE_REFUSE_INVITE, AnswerInvite);
            table.Left.Add(LeaveGame);
        }

        /// <summary>
        /// The members of the role's team (none when it is in no team).
        /// </summary>
        public List<int> MembersOf(int roleID)
        {
            lock (m_Lock)
            {
                TeamState team = TeamOf(roleID);
                return team != null ? team.Members.ToList() : new List<int>();
            }
        }

        /// <summary>
        /// A role that leaves the game leaves its team, and the invitations to it go.
        /// </summary>
        private void LeaveGame(Connection connection)
        {
            lock (m_Lock)
            {
                foreach (TeamState invited in m_Teams)
                {
                    invited.Invited.Remove(connection.RoleID);
                    invited.Applicants.Remove(connection.RoleID);
                }
                TeamState team = TeamOf(connection.RoleID);
                if (team != null)
                {
                    RemoveMember(connection.Server, team, connection.RoleID);
                }
            }
        }

        private TeamState TeamOf(int roleID)
        {
            return m_Teams.FirstOrDefault(t => t.Members.Contains(roleID));
        }

        private TeamState TeamByID(long teamID)
        {
            return m_Teams.FirstOrDefault(t => t.TeamID == teamID);
        }

        private static CopyTeamMemberData Member(GameServers server, int roleID)
        {
            Store.Role role = server.Store.Find(roleID);
            CopyTeamMemberData member = new CopyTeamMemberData();
            member.RoleID = roleID;
            member.OnlineState = Leader.ConnectionOf(server, roleID) != null ? 1 : 0;
            member.ServerId = server.Settings.ServerId;
            member.headIconURL = string.Empty;
            member.openid = string.Empty;
            if (role != null)
            {
                member.RoleName = role.Name;
                member.Level = role.Level;
                member.Occupation = role.Occupation;
                member.MapCode = role.MapCode;
                member.PosX = role.PosX;
                member.PosY = role.PosY;
            }
            return member;
        }

        private static CopyTeamData TeamData(GameServers server, TeamState team, int msgType)
        {
            CopyTeamData data = new CopyTeamData();
            data.TeamID = team.TeamID;
            data.LeaderRoleID = team.LeaderRoleID;
            data.TeamRoles = team.Members.Select(id => Member(server, id)).ToList();
            data.MemberCount = team.Members.Count;
            data.TeamTargetType = team.Target;
            data.MinLevel = team.MinLevel;
            data.MaxLvl = team.MaxLevel;
            data.FuBenMinLvl = team.MinLevel;
            data.FuBenMaxLvl = team.MaxLevel;
            data.AutoMatchState = team.MatchState;
            data.MsgType = msgType;
            return data;
        }

        private static void SendTo(GameServers server, int roleID, Action<Connection> send)
        {
            Connection connection = Leader.ConnectionOf(server, roleID);
            if (connection != null)
            {
                send(connection);
            }
        }

        /// <summary>
        /// The team to each member (the roles named getting msgType, the others a change), and each member's team id
        /// to every role in the game. Called under the lock.
        /// </summary>
        private static void SendTeam(GameServers server, TeamState team, int msgType, params int[] to)
        {
            foreach (int roleID in team.Members)
            {
                CopyTeamData data = TeamData(server, team, to.Contains(roleID) ? msgType : MsgChanged);
                SendTo(server, roleID, c => c.SendProto(TCPGameServerCmds.CMD_SPR_NEW_TEAM_DATA, data));
                SendTeamID(server, roleID, team.TeamID, team.LeaderRoleID);
            }
        }

        /// <summary>
        /// The role is in no team: an empty body to it (no CopyTeamData, which the client's reader takes as no team),
        /// its team id 0 to every role in the game.
        /// </summary>
        private static void SendNoTeam(GameServers server, int roleID)
        {
            SendTo(server, roleID, c => c.Send(TCPGameServerCmds.CMD_SPR_NEW_TEAM_DATA, string.Empty));
            SendTeamID(server, roleID, 0, 0);
        }

        private static void SendTeamID(GameServers server, int roleID, long teamID, int leaderRoleID)
        {
            foreach (Connection connection in server.Connections.Where(c => c.RoleID >= 0))
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_CHANGE_TEAMID, string.Join(":", roleID, teamID, leaderRoleID));
            }
        }

        /// <summary>
        /// The role leaves its team (under the lock): the team goes when it is empty, the next member leads when
        /// the leader leaves; the others are told.
        /// </summary>
        private void RemoveMember(GameServers server, TeamState team, int roleID)
        {
            team.Members.Remove(roleID);
            SendNoTeam(server, roleID);
            if (team.Members.Count == 0)
            {
                m_Teams.Remove(team);
                return;
            }
            if (team.LeaderRoleID == roleID)
            {
                team.LeaderRoleID = team.Members[0];
            }
            SendTeam(server, team, MsgChanged);
        }

        private void Join(GameServers server, TeamState team, int roleID)
        {
            team.Members.Add(roleID);
            team.Applicants.Remove(roleID);
            team.Invited.Remove(roleID);
            SendTeam(server, team, MsgJoined, roleID);
        }

        /// <summary>
        /// roleID:minLv:maxLv:target:index. A role in no team makes one and leads it: its team (MsgType 1). A role
        /// in a team is not answered.
        /// </summary>
        private void Create(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            lock (m_Lock)
            {
                if (TeamOf(role.RoleID) != null)
                {
                    connection.Server.Log("{0} -> {1}: role {2} is in a team already, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID);
                    return;
                }
                TeamState team = new TeamState();
                team.TeamID = m_NextTeamID++;
                team.LeaderRoleID = role.RoleID;
                team.Members.Add(role.RoleID);
                team.MinLevel = request.IntField(1);
                team.MaxLevel = request.IntField(2);
                team.Target = request.IntField(3);
                m_Teams.Add(team);
                SendTeam(connection.Server, team, MsgCreated, role.RoleID);
            }
        }

        /// <summary>
        /// roleID. The role leaves its team.
        /// </summary>
        private void Leave(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            lock (m_Lock)
            {
                TeamState team = TeamOf(role.RoleID);
                if (team != null)
                {
                    RemoveMember(connection.Server, team, role.RoleID);
                }
            }
        }

        /// <summary>
        /// roleID:kickRoleID. The leader puts a member out.
        /// </summary>
        private void Kick(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int kicked = request.IntField(1);
            lock (m_Lock)
            {
                TeamState team = TeamOf(role.RoleID);
                if (team != null && team.LeaderRoleID == role.RoleID && kicked != role.RoleID && team.Members.Contains(kicked))
                {
                    RemoveMember(connection.Server, team, kicked);
                }
            }
        }

        /// <summary>
        /// roleID:newLeaderID. The leader hands the team to a member.
        /// </summary>
        private void ChangeLeader(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int newLeader = request.IntField(1);
            lock (m_Lock)
            {
                TeamState team = TeamOf(role.RoleID);
                if (team != null && team.LeaderRoleID == role.RoleID && team.Members.Contains(newLeader))
                {
                    team.LeaderRoleID = newLeader;
                    SendTeam(connection.Server, team, MsgChanged);
                }
            }
        }

        /// <summary>
        /// roleID:minLv:maxLv:target:index. The leader sets the team's target and levels: each member is answered.
        /// </summary>
        private void ChangeTarget(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            lock (m_Lock)
            {
                TeamState team = TeamOf(role.RoleID);
                if (team == null || team.LeaderRoleID != role.RoleID)
                {
                    connection.Server.Log("{0} -> {1}: role {2} leads no team, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID);
                    return;
                }
                team.MinLevel = request.IntField(1);
                team.MaxLevel = request.IntField(2);
                team.Target = request.IntField(3);
                string answer = string.Join(":", team.TeamID, team.Target, team.MinLevel, team.MaxLevel, team.MinLevel, team.MaxLevel);
                foreach (int member in team.Members)
                {
                    SendTo(connection.Server, member, c => c.Send(TCPGameServerCmds.CMD_SPR_NEW_TEAM_CHANGE_TARGET, answer));
                }
            }
        }

        /// <summary>
        /// roleID:target:index. Answers the teams with that target.
        /// </summary>
        private void TeamList(Connection connection, Request request)
        {
            if (Leader.Of(connection, request) == null)
            {
                return;
            }
            CopySearchTeamData data = new CopySearchTeamData();
            data.TargetType = request.IntField(1);
            lock (m_Lock)
            {
                data.TeamDataList = m_Teams.Where(t => t.Target == data.TargetType).Select(t => TeamData(connection.Server, t, MsgChanged)).ToList();
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_NEW_TEAM_GET_TEAM_LIST, data);
        }

        /// <summary>
        /// roleID:target:state:index. The leader's team starts or stops matching: each member is answered
        /// teamID:state.
        /// </summary>
        private void MatchTeam(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            lock (m_Lock)
            {
                TeamState team = TeamOf(role.RoleID);
                if (team == null || team.LeaderRoleID != role.RoleID)
                {
                    connection.Server.Log("{0} -> {1}: role {2} leads no team, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID);
                    return;
                }
                team.Target = request.IntField(1);
                team.MatchState = request.IntField(2);
                string answer = string.Join(":", team.TeamID, team.MatchState);
                foreach (int member in team.Members)
                {
                    SendTo(connection.Server, member, c => c.Send(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AUTO_MATCH_TEAM, answer));
                }
            }
        }

        /// <summary>
        /// roleID:target:state:index. The role starts or stops looking for a team: answers
        /// roleID:state:target:members, members being those of its team (0 in none).
        /// </summary>
        private void MatchRole(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int members;
            lock (m_Lock)
            {
                TeamState team = TeamOf(role.RoleID);
                members = team != null ? team.Members.Count : 0;
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AUTO_MATCH_ROLE, string.Join(":", role.RoleID, request.IntField(2), request.IntField(1), members));
        }

        private static NewTeamApplyRoleData Applicant(GameServers server, int roleID)
        {
            Store.Role role = server.Store.Find(roleID);
            NewTeamApplyRoleData data = new NewTeamApplyRoleData();
            data.RoleID = roleID;
            data.headIconURL = string.Empty;
            data.openid = string.Empty;
            if (role != null)
            {
                data.RoleName = role.Name;
                data.Lvl = role.Level;
                data.Occupation = role.Occupation;
            }
            return data;
        }

        private static void SendApplicants(GameServers server, TeamState team)
        {
            List<NewTeamApplyRoleData> list = team.Applicants.Select(id => Applicant(server, id)).ToList();
            SendTo(server, team.LeaderRoleID, c => c.SendProto(TCPGameServerCmds.CMD_SPR_NEW_TEAM_APPLY_LIST, list));
        }

        /// <summary>
        /// roleID:teamID. Answers 0:mapCode when the role asks to join (its leader gets the applicants), -3 for no
        /// such team, -2 for a full one; a role in a team already is not answered.
        /// </summary>
        private void Apply(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            long teamID;
            long.TryParse(request.Field(1), out teamID);
            lock (m_Lock)
            {
                if (TeamOf(role.RoleID) != null)
                {
                    connection.Server.Log("{0} -> {1}: role {2} is in a team already, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID);
                    return;
                }
                TeamState team = TeamByID(teamID);
                if (team == null)
                {
                    connection.Send(TCPGameServerCmds.CMD_SPR_NEW_TEAM_APPLY, ApplyNoTeam.ToString());
                    return;
                }
                if (team.Members.Count >= MaxMembers)
                {
                    connection.Send(TCPGameServerCmds.CMD_SPR_NEW_TEAM_APPLY, ApplyTeamFull.ToString());
                    return;
                }
                if (!team.Applicants.Contains(role.RoleID))
                {
                    team.Applicants.Add(role.RoleID);
                }
                connection.Send(TCPGameServerCmds.CMD_SPR_NEW_TEAM_APPLY, string.Join(":", ApplyDone, role.MapCode));
                SendApplicants(connection.Server, team);
            }
        }

        /// <summary>
        /// roleID:otherRoleID:agree (0 refuse, 1 agree, 2 clear the list). The leader takes an applicant in, or
        /// drops it; the leader gets the applicants left.
        /// </summary>
        private void AnswerApply(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int other = request.IntField(1);
            int answer = request.IntField(2);
            lock (m_Lock)
            {
                TeamState team = TeamOf(role.RoleID);
                if (team == null || team.LeaderRoleID != role.RoleID)
                {
                    return;
                }
                if (answer == ClearAll)
                {
                    team.Applicants.Clear();
                }
                else if (team.Applicants.Remove(other) && answer == Agree && TeamOf(other) == null && team.Members.Count < MaxMembers)
                {
                    Join(connection.Server, team, other);
                }
                SendApplicants(connection.Server, team);
            }
        }

        /// <summary>
        /// The teams inviting the role, as it gets them.
        /// </summary>
        private List<NewTeamBeInvitedData> Invitations(GameServers server, int roleID)
        {
            List<NewTeamBeInvitedData> list = new List<NewTeamBeInvitedData>();
            foreach (TeamState team in m_Teams.Where(t => t.Invited.Contains(roleID)))
            {
                Store.Role leader = server.Store.Find(team.LeaderRoleID);
                NewTeamBeInvitedData data = new NewTeamBeInvitedData();
                data.TeamID = team.TeamID;
                data.TargetType = team.Target;
                data.headIconURL = string.Empty;
                data.openid = string.Empty;
                if (leader != null)
                {
                    data.ByRoleName = leader.Name;
                    data.Lvl = leader.Level;
                    data.Occupation = leader.Occupation;
                    data.MapCode = leader.MapCode;
                }
                list.Add(data);
            }
            return list;
        }

        /// <summary>
        /// roleID:otherRoleID. A member invites a role in the game and in no team: the invited role gets the teams
        /// inviting it. Not answered otherwise.
        /// </summary>
        private void Invite(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int other = request.IntField(1);
            GameServers server = connection.Server;
            lock (m_Lock)
            {
                TeamState team = TeamOf(role.RoleID);
                Connection invited = Leader.ConnectionOf(server, other);
                if (team == null || invited == null || TeamOf(other) != null || team.Members.Count >= MaxMembers)
                {
                    server.Log("{0} -> {1}: role {2} cannot be invited to role {3}'s team, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), other, role.RoleID);
                    return;
                }
                if (!team.Invited.Contains(other))
                {
                    team.Invited.Add(other);
                }
                invited.SendProto(TCPGameServerCmds.CMD_SPR_NEW_TEAM_INVITE, Invitations(server, other));
            }
        }

        /// <summary>
        /// roleID:teamID:agree. The invited role joins the team or refuses: answers roleID:result:teamID. The list's
        /// clear (agree 2) drops every invitation to the role: answered as refused (0).
        /// </summary>
        private void AnswerInvite(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            long teamID;
            long.TryParse(request.Field(1), out teamID);
            bool agree = request.IntField(2) == Agree;
            lock (m_Lock)
            {
                if (request.IntField(2) == ClearAll)
                {
                    m_Teams.ForEach(t => t.Invited.Remove(role.RoleID));
                    connection.Send(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AGREE_REFUSE_INVITE, string.Join(":", role.RoleID, InviteRefused, teamID));
                    return;
                }
                TeamState team = TeamByID(teamID);
                int result;
                if (team == null || !team.Invited.Contains(role.RoleID))
                {
                    result = InviteNoTeam;
                }
                else if (!agree)
                {
                    team.Invited.Remove(role.RoleID);
                    result = InviteRefused;
                }
                else if (TeamOf(role.RoleID) != null)
                {
                    result = InviteInTeam;
                }
                else if (team.Members.Count >= MaxMembers)
                {
                    result = InviteTeamFull;
                }
                else
                {
                    result = InviteJoined;
                }
                connection.Send(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AGREE_REFUSE_INVITE, string.Join(":", role.RoleID, result, teamID));
                if (result == InviteJoined)
                {
                    Join(connection.Server, team, role.RoleID);
                }
            }
        }
    }
}
