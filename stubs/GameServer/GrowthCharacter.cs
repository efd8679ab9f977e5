// Stand-in for the game's servers: the character's growth, from the role's record (Growth.cs) and the client's config
// tables: putting attribute points (CMD_SPR_PROPADDPOINT: the points, no more than the role has free, go into the
// attributes, and the properties are told again, CMD_SPR_EQUIPPROPS), the titles (CMD_SPR_GET_FASHION_SLIST: the
// role's titles as goods; CMD_SPR_MODIFY_FASHION: a title of Config/Fashion.xml the role holds worn or taken off,
// answered with a TCPResult code) and the class change (CMD_SPR_ZHUANZHI: the next rank of Config/NewZhuanZhi.xml for
// the role's occupation, when the role has its level, goods and money; its goods are taken, answered ret:rank).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class GrowthCharacter : ICommandArea
    {
        // TCPResult: done, no such title, the role does not hold it.
        private const int TitleDone = (int)TCPResult.Ok;
        private const int TitleUnknown = (int)TCPResult.USER_UNKNOWN;
        private const int TitleNotHeld = (int)TCPResult.KEY_INVALID;

        // The titles' tab of CMD_SPR_MODIFY_FASHION, and its wear and take-off operations.
        private const int TitleTab = 2;
        private const int Wear = 1;

        // The class change's answers: done, no next rank, the role's level too low, goods or money short.
        private const int ZhuanZhiDone = 0;
        private const int ZhuanZhiNoRank = -1;
        private const int ZhuanZhiLevel = -2;
        private const int ZhuanZhiCost = -3;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_PROPADDPOINT, AddPoints);
            table.Add(TCPGameServerCmds.CMD_SPR_GET_FASHION_SLIST, Titles);
            table.Add(TCPGameServerCmds.CMD_SPR_MODIFY_FASHION, ModifyTitle);
            table.Add(TCPGameServerCmds.CMD_SPR_ZHUANZHI, ZhuanZhi);
        }

        /// <summary>
        /// CSPropAddPoint: the points to add to each attribute. All go in when the role has that many free (none
        /// negative), else none; the properties are told again either way.
        /// </summary>
        private static void AddPoints(Connection connection, Request request)
        {
            CSPropAddPoint add = DataHelperEx.BytesToObject<CSPropAddPoint>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = add != null ? Leader.Of(connection, add.RoleID, request) : null;
            if (role == null)
            {
                return;
            }
            connection.Server.Store.Change(role, r =>
            {
                Growth g = r.Growth;
                int free = g.Points - g.Strength - g.Intelligence - g.Dexterity - g.Constitution;
                int asked = add.Strength + add.Intelligence + add.Dexterity + add.Constitution;
                if (add.Strength < 0 || add.Intelligence < 0 || add.Dexterity < 0 || add.Constitution < 0 || asked > free)
                {
                    return;
                }
                g.Strength += add.Strength;
                g.Intelligence += add.Intelligence;
                g.Dexterity += add.Dexterity;
                g.Constitution += add.Constitution;
            });
            Properties.SendProperties(connection, role);
        }

        /// <summary>
        /// roleID. Answers the role's titles (a GoodsData list).
        /// </summary>
        private static void Titles(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            List<GoodsData> titles = connection.Server.Store.Read(role, r => r.Growth.Titles.Select(Leader.ToGoodsData).ToList());
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GET_FASHION_SLIST, titles);
        }

        /// <summary>
        /// roleID:2:titleID:op, the title a row of Config/Fashion.xml (ID) and op 1 to wear it, 2 to take it off. A
        /// permanent title (Sort 1) is worn in the first place, another in the second. Answers a TCPResult code.
        /// </summary>
        private static void ModifyTitle(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null || request.IntField(1) != TitleTab)
            {
                return;
            }
            int titleID = request.IntField(2);
            bool wear = request.IntField(3) == Wear;
            XElement row = ConfigRows.Rows("Config/Fashion.xml", "Fashion").FirstOrDefault(x => ConfigRows.Int(x, "ID") == titleID);
            int result = TitleUnknown;
            if (row != null)
            {
                int goodsID = ConfigRows.Int(row, "Title");
                bool permanent = ConfigRows.Int(row, "Sort") == 1;
                connection.Server.Store.Change(role, r =>
                {
                    Growth g = r.Growth;
                    if (!g.Titles.Any(t => t.GoodsID == goodsID))
                    {
                        result = TitleNotHeld;
                        return;
                    }
                    if (permanent)
                    {
                        g.TitleID1 = wear ? titleID : (g.TitleID1 == titleID ? 0 : g.TitleID1);
                    }
                    else
                    {
                        g.TitleID2 = wear ? titleID : (g.TitleID2 == titleID ? 0 : g.TitleID2);
                    }
                    result = TitleDone;
                });
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_MODIFY_FASHION, result.ToString());
        }

        /// <summary>
        /// roleID. The role's next rank (Config/NewZhuanZhi.xml, its occupation and Rank one above its own): needs the
        /// row's NeedLevel, NeedGoods (taken from the bag) and NeedMoney (Money1, taken). Answers ret:rank (the rank
        /// the role now has), then the goods changes.
        /// </summary>
        private static void ZhuanZhi(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int ret = ZhuanZhiDone;
            List<SCModGoods> changes = null;
            connection.Server.Store.Change(role, r =>
            {
                int next = r.Growth.ZhuanZhiLv + 1;
                XElement row = ConfigRows.Rows("Config/NewZhuanZhi.xml", "ZhuanZhi").FirstOrDefault(x => ConfigRows.Int(x, "Occupation") == r.Occupation && ConfigRows.Int(x, "Rank") == next);
                if (row == null)
                {
                    ret = ZhuanZhiNoRank;
                    return;
                }
                if (r.Level < ConfigRows.Int(row, "NeedLevel"))
                {
                    ret = ZhuanZhiLevel;
                    return;
                }
                int money = ConfigRows.Int(row, "NeedMoney");
                if (r.Money1 < money || (changes = Growth.Take(r, Growth.Costs(ConfigRows.Str(row, "NeedGoods")))) == null)
                {
                    ret = ZhuanZhiCost;
                    return;
                }
                r.Money1 -= money;
                r.Growth.ZhuanZhiLv = next;
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_ZHUANZHI, ret + ":" + role.Growth.ZhuanZhiLv);
            Growth.Send(connection, changes);
        }
    }
}
