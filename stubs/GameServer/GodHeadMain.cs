// Stand-in for the game's servers: the god-head's main personality. The main is the one the role set, or
// else the first personality refined and saved (0 before any), as the god-head's data, a refining and a save tell it.
// The set-main (CMD_SHENGE_SET_MAIN roleID:personalityID) takes a personality with saved points no fewer than the
// main's, as the window offers it: answered 0:personalityID, else 12 (GodError_NoKey):personalityID.
using System.Linq;
using AldaRix.GameEngine.Network;

namespace ServerStandIn
{
    public sealed class GodHeadMain : ICommandArea
    {
        private const int Done = 0;
        private const int NoKey = (int)GodHead_ErrorCode.GodError_NoKey;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SHENGE_SET_MAIN, SetMain);
        }

        /// <summary>
        /// The main personality: the one set while it has saved points, else the first with saved points.
        /// </summary>
        public static int Main(Store.Role role)
        {
            int points;
            if (role.Growb.GodHeadProps.TryGetValue(role.Growb.GodHeadMain, out points) && points > 0)
            {
                return role.Growb.GodHeadMain;
            }
            return role.Growb.GodHeadProps.Where(p => p.Value > 0).Select(p => p.Key).FirstOrDefault();
        }

        private static void SetMain(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int id = request.IntField(1);
            int result = NoKey;
            connection.Server.Store.Change(role, r =>
            {
                int points, mainPoints;
                r.Growb.GodHeadProps.TryGetValue(Main(r), out mainPoints);
                if (r.Growb.GodHeadProps.TryGetValue(id, out points) && points > 0 && points >= mainPoints)
                {
                    r.Growb.GodHeadMain = id;
                    result = Done;
                }
            });
            connection.Send(TCPGameServerCmds.CMD_SHENGE_SET_MAIN, result + ":" + id);
        }
    }
}
