// Stand-in for the game's servers: the worship of a winner (MoBaiLogic's windows; bare 845 and 846, which the client
// names nowhere). Its settings are events.json's Worship: the worships a day and, by money type (AdmireMoneyType: 0
// gold, Money1; 1 diamonds, UserMoney), what a worship costs and gives (experience and gold).
// - The info (845 roleID:heroType) answers AdmireInfo: the role's worships of the day and the day's limit, each money
//   type's cost and award, and the hero: for the strongest (heroType 1) the zone's role of the highest combat power
//   (as begin game tells it), its name, look and guild; none for the others (no castle lord, no cross-server hero here).
// - A worship (846 roleID:heroType:moneyType) takes the money type's cost, gives its experience (CMD_SPR_EXPCHANGE) and
//   gold, and counts it for the day; answered result:worships of the day: 1 done, -3 the day's worships made, -1 no
//   such money type, -2 too little money.
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Worship : ICommandArea
    {
        private const TCPGameServerCmds Info = (TCPGameServerCmds)845;
        private const TCPGameServerCmds Admire = (TCPGameServerCmds)846;

        // The strongest's hero type (AdmireHeroType.HighFightPointRole).
        private const int Strongest = 1;

        public void Register(CommandTable table)
        {
            table.Add(Info, Answer);
            table.Add(Admire, Worshipped);
        }

        private static int Today(Store.Role role)
        {
            return role.Answers.WorshipDay == Copies.Today() ? role.Answers.Worships : 0;
        }

        private static void Answer(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            AnswerSettings.WorshipSetting setting = AnswerSettings.Setup.Worship;
            AdmireInfo info = new AdmireInfo
            {
                BHName = string.Empty,
                CurAdmireCount = server.Store.Read(role, Today),
                MaxAdmireCount = setting.PerDay,
                listAwardInfo = setting.Awards.Select(a => new AdmireAdwardInfo { NeedMoneyType = a.MoneyType, NeedMoneyNum = a.Need, AdwardExp = a.Exp, AwardJinBi = a.JinBi }).ToList(),
            };
            if (request.IntField(1) == Strongest)
            {
                RoleData hero = server.Store.RolesIn(role.ZoneID).Select(r => Roles.RoleDataOf(server, r)).OrderByDescending(d => d.CombatForce).First();
                info.BHName = hero.BHName ?? string.Empty;
                info.RoleData = new RoleData4Selector
                {
                    RoleID = hero.RoleID,
                    RoleName = hero.RoleName,
                    Occupation = hero.Occupation,
                    RoleSex = hero.RoleSex,
                    ZoneID = hero.ZoneID,
                    CombatForce = hero.CombatForce,
                    GoodsDataList = (hero.GoodsDataList ?? new List<GoodsData>()).Where(g => g.Using > 0).ToList(),
                    MyWingData = hero.MyWingData,
                };
            }
            connection.SendProto(Info, info);
        }

        private static void Worshipped(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            AnswerSettings.WorshipSetting setting = AnswerSettings.Setup.Worship;
            AnswerSettings.WorshipAward award = setting.Awards.FirstOrDefault(a => a.MoneyType == request.IntField(2));
            int result = 1;
            int count = 0;
            long experience = 0;
            server.Store.Change(role, r =>
            {
                count = Today(r);
                if (count >= setting.PerDay)
                {
                    result = -3;
                    return;
                }
                if (award == null)
                {
                    result = -1;
                    return;
                }
                if (!Award.Take(r, award.MoneyType == (int)AdmireMoneyType.BindMoney ? (int)MoneyTypes.TongQian : (int)MoneyTypes.ZuanShi, award.Need))
                {
                    result = -2;
                    return;
                }
                r.Money1 += award.JinBi;
                experience = r.Experience += award.Exp;
                r.Answers.WorshipDay = Copies.Today();
                r.Answers.Worships = ++count;
            });
            if (result == 1 && award.Exp > 0)
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_EXPCHANGE, string.Join(":", role.RoleID, experience, role.Level, award.Exp, 0, 0, 1));
            }
            connection.Send(Admire, result + ":" + count);
        }
    }
}
