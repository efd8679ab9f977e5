// Stand-in for the game's servers: the holy shield (HolyShield.xml: a row a level and star, the exp each needs, what a
// raise costs and gives). A raise (CMD_SPR_HOLYSHIELDUP roleID:type) takes the row's goods cost from the bag (or, with
// type 1 and the goods short, its diamonds from the role's), adds their exp and moves through the rows the exp fills;
// it answers result:shieldID:exp:expAdded (0 raised, -1 nothing to pay with or no row past the last), with the goods
// changes. Begin game gives the shield's row and exp (Growb.Fill).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class HolyShield : ICommandArea
    {
        private const int Raised = 0;
        private const int Refused = -1;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_HOLYSHIELDUP, Raise);
        }

        private static List<XElement> Rows()
        {
            return Growb.Rows("HolyShield.xml").OrderBy(r => Growb.Int(r, "Level")).ThenBy(r => Growb.Int(r, "Star")).ToList();
        }

        /// <summary>
        /// The role's shield row: the table's first until it has been raised.
        /// </summary>
        public static int Current(Store.Role role)
        {
            XElement first = Rows().FirstOrDefault();
            return role.Growb.HolyShieldID > 0 || first == null ? role.Growb.HolyShieldID : Growb.Int(first, "ID");
        }

        private static void Raise(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            bool diamonds = request.IntField(1) == 1;
            List<SCModGoods> changes = null;
            int result = Refused;
            int added = 0;
            connection.Server.Store.Change(role, r =>
            {
                List<XElement> rows = Rows();
                int index = rows.FindIndex(x => Growb.Int(x, "ID") == Current(r));
                if (index < 0 || index == rows.Count - 1)
                {
                    return;
                }
                XElement row = rows[index];
                changes = Growth.Take(r, Growth.Costs(Growb.Text(row, "GoodsCost")));
                if (changes != null)
                {
                    added = Growb.Int(row, "GoodsToExp");
                }
                else if (diamonds && r.UserMoney >= Growb.Int(row, "ZuanShiCost"))
                {
                    Award.Take(r, (int)MoneyTypes.ZuanShi, Growb.Int(row, "ZuanShiCost"));
                    added = Growb.Int(row, "ZuanShiToExp");
                }
                else
                {
                    return;
                }
                int exp = r.Growb.HolyShieldExp + added;
                while (index < rows.Count - 1 && exp >= Growb.Int(rows[index], "Exp"))
                {
                    exp -= Growb.Int(rows[index], "Exp");
                    index++;
                }
                r.Growb.HolyShieldID = Growb.Int(rows[index], "ID");
                r.Growb.HolyShieldExp = exp;
                result = Raised;
            });
            Growth.Send(connection, changes);
            connection.Send(TCPGameServerCmds.CMD_SPR_HOLYSHIELDUP, string.Join(":", result, Current(role), role.Growb.HolyShieldExp, added));
        }
    }
}
