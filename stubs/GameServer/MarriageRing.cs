// Stand-in for the game's servers: the marriage ring (the marriage window's ring tab, HunJieYangChengUILogic), from the
// roles' records (Social.cs: the ring's grade, heart and exp, kept beside the marriage) and Config/WeddingRingCulture.xml
// (a row a grade's heart). CMD_SPR_HUNJIE_INFO roleID answers myGrade:myHeart:spouseGrade:spouseHeart:exp (the spouse's
// 0:0 for a single role). CMD_SPR_HUNJIE_UPGRADE roleID:useZuanShi raises a married role's ring by the row of its grade
// and heart, while a next row stands (the next heart, after heart 10 the next grade's heart 0): the row's CostMoney of
// Money1 and its GoodsCost goods, or with useZuanShi 1 its ZuanShiCost diamonds instead of the goods; the exp gained
// (GoodsToExp, ZuanShiToExp) that fills the row's Exp moves the ring to the next row, the rest kept. Answered
// result:grade:heart:exp:baoJi, after the goods and money changes: result 0, else -1 refused (the ring unchanged);
// baoJi (the window's crit style) is 0, as no row names a crit. A seed's Married marries a new role to the zone's single
// role of the other sex made last (its ring at grade 1, heart 0).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class MarriageRing : ICommandArea
    {
        private const int Raised = 0;
        private const int Refused = -1;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_HUNJIE_INFO, Info);
            table.Add(TCPGameServerCmds.CMD_SPR_HUNJIE_UPGRADE, Upgrade);
        }

        private static XElement Row(int grade, int heart)
        {
            return ConfigRows.Rows("Config/WeddingRingCulture.xml", "WeddingRingCulture").FirstOrDefault(r => ConfigRows.Int(r, "Level") == grade && ConfigRows.Int(r, "Heart") == heart);
        }

        /// <summary>
        /// roleID. Answers the role's ring and its spouse's.
        /// </summary>
        private static void Info(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            Store.Role spouse = connection.Server.Store.Find(role.Social.SpouseID);
            string answer = connection.Server.Store.Read(role, r => string.Join(":", r.Social.RingGrade, r.Social.RingHeart, spouse != null ? spouse.Social.RingGrade : 0, spouse != null ? spouse.Social.RingHeart : 0, r.Social.RingExp));
            connection.Send(TCPGameServerCmds.CMD_SPR_HUNJIE_INFO, answer);
        }

        /// <summary>
        /// roleID:useZuanShi. Raises the ring by its row's cost and exp; answers result:grade:heart:exp:0.
        /// </summary>
        private static void Upgrade(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            bool diamonds = request.IntField(1) == 1;
            List<SCModGoods> changes = null;
            string why = null;
            connection.Server.Store.Change(role, r =>
            {
                SocialRecord ring = r.Social;
                XElement row = Row(ring.RingGrade, ring.RingHeart);
                int nextGrade = ring.RingHeart < 10 ? ring.RingGrade : ring.RingGrade + 1;
                int nextHeart = ring.RingHeart < 10 ? ring.RingHeart + 1 : 0;
                int money = ConfigRows.Int(row, "CostMoney");
                int zuanShi = ConfigRows.Int(row, "ZuanShiCost");
                if (ring.SpouseID <= 0)
                {
                    why = "not married";
                }
                else if (row == null || Row(nextGrade, nextHeart) == null)
                {
                    why = "the ring at its last row";
                }
                else if (r.Money1 < money)
                {
                    why = "too little gold";
                }
                else if (diamonds && r.UserMoney < zuanShi)
                {
                    why = "too few diamonds";
                }
                else if ((changes = diamonds ? new List<SCModGoods>() : Growth.Take(r, Growth.Costs(ConfigRows.Str(row, "GoodsCost")))) == null)
                {
                    why = "too few goods";
                }
                else
                {
                    Award.Take(r, (int)MoneyTypes.TongQian, money);
                    Award.Take(r, (int)MoneyTypes.ZuanShi, diamonds ? zuanShi : 0);
                    ring.RingExp += ConfigRows.Int(row, diamonds ? "ZuanShiToExp" : "GoodsToExp");
                    if (ring.RingExp >= ConfigRows.Int(row, "Exp"))
                    {
                        ring.RingExp -= ConfigRows.Int(row, "Exp");
                        ring.RingGrade = nextGrade;
                        ring.RingHeart = nextHeart;
                    }
                }
            });
            if (why != null)
            {
                connection.Server.Log("{0} -> {1}: role {2}'s ring not raised: {3}", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, why);
            }
            Growth.Send(connection, changes);
            string answer = connection.Server.Store.Read(role, r => string.Join(":", why == null ? Raised : Refused, r.Social.RingGrade, r.Social.RingHeart, r.Social.RingExp, 0));
            connection.Send(TCPGameServerCmds.CMD_SPR_HUNJIE_UPGRADE, answer);
        }

        /// <summary>
        /// A seed's marriage (Seed.Married), under the store's lock: the new role and the zone's single role of the other
        /// sex made last, that one the proposer's side, with the ring JieHunCost names; none, the role stays single.
        /// </summary>
        public static void Marry(Store store, Store.Role role)
        {
            Store.Role other = store.RolesIn(role.ZoneID).LastOrDefault(r => r.RoleID != role.RoleID && r.Social.SpouseID == 0 && !Marriage.SameSex(r, role));
            if (other == null || role.Social.SpouseID > 0)
            {
                return;
            }
            other.Social.SpouseID = role.RoleID;
            other.Social.MarryType = 1;
            role.Social.SpouseID = other.RoleID;
            role.Social.MarryType = 2;
            other.Social.RingID = role.Social.RingID = Marriage.Ring().Key;
            other.Social.MarriageTime = role.Social.MarriageTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
