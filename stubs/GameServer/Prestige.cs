// Stand-in for the game's servers: prestige, the medal (shield) that reputation raises (Config/DunPai.xml: a row a level,
// ID the level, each holding its stars, ID the star from 0, with the reputation the next step needs, NeedShengWang).
// The medal's data (CMD_SPR_SHIELD_DATA roleID) is answered ShieldData (open, its level and star; level 1 star 0 to
// begin with). A raise (CMD_SPR_SHIELD_UP roleID) takes the star's NeedShengWang from the role's reputation and moves
// to the next star, past the level's last to the next level's star 0; it answers ShieldData as the medal now stands
// (unchanged when the reputation is short or the medal stands at the last step). Begin game gives the medal
// (RoleData.MyShieldData) and the reputation (the common value RoleCommonUseIntParamsIndexs.ShengWang; Growb.Fill),
// and a change of the reputation is told as money of type 113 (MoneyTypes.ShengWang; Money.cs).
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;

namespace ServerStandIn
{
    public sealed class Prestige : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_SHIELD_DATA, Answer);
            table.Add(TCPGameServerCmds.CMD_SPR_SHIELD_UP, Answer);
        }

        /// <summary>
        /// The star's row of DunPai.xml; null for none.
        /// </summary>
        private static XElement Star(int level, int star)
        {
            XElement row = Growb.Rows("Config/DunPai.xml").FirstOrDefault(r => Growb.Int(r, "ID") == level);
            return row != null ? row.Elements().FirstOrDefault(s => Growb.Int(s, "ID") == star) : null;
        }

        /// <summary>
        /// The medal as the client reads it: level 1 star 0 before the first raise.
        /// </summary>
        public static ShieldData Medal(Store.Role role)
        {
            return new ShieldData { IsOpen = true, Level = System.Math.Max(1, role.Growb.ShieldLevel), Star = role.Growb.ShieldStar };
        }

        /// <summary>
        /// The medal's data, or a raise (CMD_SPR_SHIELD_UP) first: both answered with the medal as it stands.
        /// </summary>
        private static void Answer(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                if (request.CmdId == (int)TCPGameServerCmds.CMD_SPR_SHIELD_UP)
                {
                    connection.Server.Store.Change(role, Raise);
                }
                connection.SendProto((TCPGameServerCmds)request.CmdId, connection.Server.Store.Read(role, Medal));
            }
        }

        /// <summary>
        /// The next star, past the level's last the next level's star 0, for the star's reputation; none at the last.
        /// </summary>
        private static void Raise(Store.Role role)
        {
            ShieldData now = Medal(role);
            XElement row = Star(now.Level, now.Star);
            int level = Star(now.Level, now.Star + 1) != null ? now.Level : now.Level + 1;
            int star = level == now.Level ? now.Star + 1 : 0;
            if (row != null && Star(level, star) != null && role.Growb.ShengWang >= Growb.Int(row, "NeedShengWang"))
            {
                role.Growb.ShengWang -= Growb.Int(row, "NeedShengWang");
                role.Growb.ShieldLevel = level;
                role.Growb.ShieldStar = star;
            }
        }
    }
}
