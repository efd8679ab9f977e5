// Stand-in for the game's servers: the duel between two players (QieCuo), kept for the run (not stored). An invitation
// (CMD_SPR_CHALLENGE_INVITE roleID:otherID:serverID:zoneID:isKuaFu) of a role playing, within the LevelGap of the
// Config/Challenge.xml row of the inviter's level, is kept and told to it as the inviter's ChallengeInviteData (its
// name, level, occupation, sex, power 0: the stand-in keeps none) under the same command. The answer
// (CMD_SPR_CHALLENGE_RESPONSE roleID:inviterID:accept:isKuaFu) to an invitation kept and not older than the row's
// InviteCD ends it: accepted, both roles go to the row's map (MapCode, a map of the Challenge scene class) at its
// BirthPoint ("x,y|x,y": the inviter's, then the other's), and MaxTime seconds later back to where each came from;
// refused, nothing is told: the client reads no answer on the inviter's side. The code names no command for the
// duel's end (its settlement, CopyJieSuanUILogic.ShowJieSuanPanelType14, is reached by nothing), so none is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Duel : ICommandArea
    {
        private const string Table = "Config/Challenge.xml";

        private sealed class Invitation
        {
            public int InviterID;
            public int TargetID;
            public DateTime Time;
        }

        private readonly object m_Lock = new object();
        private readonly List<Invitation> m_Invitations = new List<Invitation>();

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_CHALLENGE_INVITE, Invite);
            table.Add(TCPGameServerCmds.CMD_SPR_CHALLENGE_RESPONSE, Answer);
        }

        /// <summary>
        /// The row of Config/Challenge.xml whose levels hold the level; null for none.
        /// </summary>
        private static XElement RowOf(int level)
        {
            return ConfigRows.Rows(Table, "Item").FirstOrDefault(r => ConfigRows.Int(r, "MinLevel") <= level && ConfigRows.Int(r, "MaxLevel") >= level);
        }

        private void Invite(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            int targetID = request.IntField(1);
            Store.Role target = server.Store.Find(targetID);
            Connection other = Leader.ConnectionOf(server, targetID);
            XElement row = RowOf(role.Level);
            if (target == null || other == null || target == role || row == null || Math.Abs(target.Level - role.Level) > ConfigRows.Int(row, "LevelGap"))
            {
                server.Log("{0} -> {1}: role {2} cannot invite role {3} to a duel, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, targetID);
                return;
            }
            lock (m_Lock)
            {
                m_Invitations.RemoveAll(i => i.InviterID == role.RoleID && i.TargetID == targetID);
                m_Invitations.Add(new Invitation { InviterID = role.RoleID, TargetID = targetID, Time = DateTime.Now });
            }
            ChallengeInviteData data = server.Store.Read(role, r => new ChallengeInviteData { roleId = r.RoleID, roleName = r.Name, roleLevel = r.Level, Occupation = r.Occupation, roleSex = r.Sex });
            other.SendProto(TCPGameServerCmds.CMD_SPR_CHALLENGE_INVITE, data);
        }

        private void Answer(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            int inviterID = request.IntField(1);
            Store.Role inviter = server.Store.Find(inviterID);
            Connection other = Leader.ConnectionOf(server, inviterID);
            XElement row = inviter != null ? RowOf(inviter.Level) : null;
            Invitation invitation;
            lock (m_Lock)
            {
                invitation = m_Invitations.FirstOrDefault(i => i.InviterID == inviterID && i.TargetID == role.RoleID);
                m_Invitations.Remove(invitation);
            }
            if (invitation == null || row == null || (DateTime.Now - invitation.Time).TotalSeconds > ConfigRows.Int(row, "InviteCD"))
            {
                server.Log("{0} -> {1}: no invitation of role {2} to role {3} waits, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), inviterID, role.RoleID);
                return;
            }
            if (request.IntField(2) != 1 || other == null)
            {
                return;
            }
            int mapCode = ConfigRows.Int(row, "MapCode");
            string[] points = ConfigRows.Str(row, "BirthPoint").Split('|');
            server.Log("roles {0} and {1} duel on map {2}", inviterID, role.RoleID, mapCode);
            Fight(other, inviter, mapCode, points[0], ConfigRows.Int(row, "MaxTime"));
            Fight(connection, role, mapCode, points[points.Length - 1], ConfigRows.Int(row, "MaxTime"));
        }

        /// <summary>
        /// Carries the role to the duel's map at the point ("x,y"), and seconds later back to where it stood.
        /// </summary>
        private static void Fight(Connection connection, Store.Role role, int mapCode, string point, int seconds)
        {
            int fromMap = 0, fromX = 0, fromY = 0;
            connection.Server.Store.Read(role, r =>
            {
                fromMap = r.MapCode;
                fromX = r.PosX;
                fromY = r.PosY;
                return 0;
            });
            string[] xy = point.Split(',');
            World.ChangeMap(connection, mapCode, int.Parse(xy[0]), int.Parse(xy[1]));
            Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(t => World.ChangeMap(connection, fromMap, fromX, fromY));
        }
    }
}
