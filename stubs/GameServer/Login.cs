// Stand-in for the game's servers: the login server's sign-on (CMD_LOGIN_ON2, and CMD_KF_VERIFY_ACCOUNT, the role
// manager's sign-on when it signs in again to reconnect), the game server's logon of an account
// (CMD_CS_CLIENT_COMMAND), the time (CMD_CS_TIME) and the client's heartbeat (CMD_CLIENT_HEART).
using System.Security.Cryptography;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Login : ICommandArea
    {
        /// <summary>
        /// The protocol tag that the client's login lines carry.
        /// </summary>
        private const string ProtocolTag = "20140624";

        public void Register(CommandTable table)
        {
            table.Add(TCPLoginServerCmds.CMD_LOGIN_ON2, SignOn);
            table.Add(TCPGameServerCmds.CMD_KF_VERIFY_ACCOUNT, SignOn);
            table.Add(TCPGameServerCmds.CMD_CS_CLIENT_COMMAND, LogOn);
            table.Add(TCPGameServerCmds.CMD_CS_TIME, Time);
            table.Add(TCPGameServerCmds.CMD_CLIENT_HEART, Heart);
        }

        /// <summary>
        /// tag:uid:name:time:check:token:zone, as the verify page gave them, for the server chosen. Answers
        /// uid:name:token:adult with the token that the game server takes, or -2 (another protocol), -1 (no such
        /// account or a token that does not fit it), -11008 (a server not run here), under the request's command.
        /// </summary>
        private static void SignOn(Connection connection, Request request)
        {
            GameServers server = connection.Server;
            string uid = request.Field(1);
            string name = request.Field(2);
            string answer;
            if (request.Field(0) != ProtocolTag)
            {
                answer = "-2";
            }
            else if (string.IsNullOrEmpty(uid) || !server.Store.IsUid(uid) || request.Field(5) != server.SignInCheck(uid, name, request.Field(3)))
            {
                answer = "-1";
            }
            else if (request.IntField(6) != server.Settings.ServerId)
            {
                answer = "-11008";
            }
            else
            {
                answer = string.Join(":", uid, name, server.AccountToken(uid, name), 1);
            }
            connection.Send((TCPGameServerCmds)request.CmdId, answer);
        }

        /// <summary>
        /// uid:name:token:roleRandToken:tag:adult:... Answers a new random token (not negative) once the token fits
        /// the account, else -1.
        /// </summary>
        private static void LogOn(Connection connection, Request request)
        {
            GameServers server = connection.Server;
            string uid = request.Field(0);
            string name = request.Field(1);
            if (string.IsNullOrEmpty(uid) || !server.Store.IsUid(uid) || request.Field(2) != server.AccountToken(uid, name) || request.Field(4) != ProtocolTag)
            {
                connection.Send(TCPGameServerCmds.CMD_CS_CLIENT_COMMAND, "-1");
                return;
            }
            connection.UserID = uid;
            connection.UserName = name;
            connection.RoleID = -1;
            connection.Send(TCPGameServerCmds.CMD_CS_CLIENT_COMMAND, RandomNumberGenerator.GetInt32(1, int.MaxValue).ToString());
        }

        /// <summary>
        /// roleID:clientTicks. Answers roleID:clientTicks:serverTicks, the server's time in the client's ticks.
        /// </summary>
        private static void Time(Connection connection, Request request)
        {
            if (connection.UserID == null)
            {
                return;
            }
            connection.Send(TCPGameServerCmds.CMD_ASK_TIME, string.Join(":", request.Field(0), request.Field(1), AldaRix.GameEngine.Network.Tools.MyDateTime.Now().Ticks));
        }

        /// <summary>
        /// SCClientHeart, the heartbeat of the role playing on this connection. Answers roleID:serverTicks:allowTicks,
        /// the server's time on the client's clock and 0 (no clock check).
        /// </summary>
        private static void Heart(Connection connection, Request request)
        {
            SCClientHeart heart = DataHelperEx.BytesToObject<SCClientHeart>(request.Bytes, 0, request.Bytes.Length);
            if (heart == null || connection.RoleID < 0 || heart.RoleID != connection.RoleID)
            {
                return;
            }
            connection.Send(TCPGameServerCmds.CMD_CLIENT_HEART, string.Join(":", connection.RoleID, CopyBegin.Now(), 0));
        }
    }
}
