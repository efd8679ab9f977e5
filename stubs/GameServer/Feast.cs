// Stand-in for the game's servers: the castle's feast as its tip asks for it (bare 734, named CMD_SPR_CLICKYANHUINPC,
// the activity type). The stand-in holds the feast of its settings (AnswerRecord.cs: events.json's Feast, a
// Config/GleeFeastAward.xml type) from its start for its Minutes, at its row's NPC (MapCode, NPCID at X, Y, which the
// map's npcs.xml places); the answer is type:joinsLeft:msLeft, the row's SumNum joins (no join is counted here) and
// the milliseconds left, 0 for both once it is over.
using System;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;

namespace ServerStandIn
{
    public sealed class Feast : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_CLICKYANHUINPC, Tip);
        }

        private static void Tip(Connection connection, Request request)
        {
            AnswerSettings.FeastSetting feast = AnswerSettings.Setup.Feast;
            XElement row = feast != null ? ConfigRows.Row("Config/GleeFeastAward.xml", "YanHui", feast.Type) : null;
            if (connection.RoleID < 0 || row == null)
            {
                return;
            }
            long left = Math.Max(0, (long)(AnswerSettings.Started.AddMinutes(feast.Minutes) - DateTime.Now).TotalMilliseconds);
            connection.Send(TCPGameServerCmds.CMD_SPR_CLICKYANHUINPC, string.Join(":", feast.Type, left > 0 ? ConfigRows.Int(row, "SumNum") : 0, left));
        }
    }
}
