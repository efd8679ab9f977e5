// Stand-in for the game's servers: marriage's auto-refuse, the divorce and the wedding's booking, from the
// roles' records (Social.cs). The result codes are the client's (MarrySystemUIManager.MarryResult, WeddingPartyErrorCode).
// - The auto-refuse (CMD_SPR_MARRY_AUTO_REJECT roleID:0|1) is kept with the role, answered result:isAuto; a proposal to
//   a role that keeps it is refused (Marriage.cs: -17).
// - The divorce (CMD_SPR_MARRY_DIVORCE roleID:type, answered result:type:spouseID): forced (0) for the system
//   parameter DivorceZuanShiCost's diamonds (-13 short), both single at once; free (1) for DivorceJinBiCost's gold
//   (Money1, -11 short; not given back if refused), asked of the spouse, who must be playing (-7) and not asked already
//   (-36), by CMD_SPR_MARRY_NOTIFY 5; the spouse's accept (2) makes both single, its refusal (3) is told to the one
//   who asked (CMD_SPR_MARRY_NOTIFY 2) (-34 no divorce asked). Each single again is told its marriage
//   (CMD_SPR_MARRY_UPDATE, none). Not married: -16.
// - The wedding: the booking's state (CMD_SPR_MARRY_PARTY_CAN_CREATE_LUXURYPARTY tier, -1 the role's own) answered
//   1:manRoleID:womanRoleID, the couple who booked that tier today (0:0 for none); the booking
//   (CMD_SPR_MARRY_PARTY_CREATE tier) of Config/WeddingReception.xml's row, married, today between its
//   RegistrationStartTime and RegistrationEndTime, no booking of the couple's today nor of the tier by another couple,
//   for its CostNum of its CostType (MoneyTypes 1 Money1, 8 YinLiang, 40 UserMoney, 50 Gold); kept with both as the
//   client's HunYanStartDay (day * 10 + tier, days from 2011-11-11), both told their marriage (CMD_SPR_MARRY_UPDATE),
//   then answered 1:roleID; else 0 (outside the hours), 2 no such tier, 10 not married, 11 booked, 6/5/4 the money.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

namespace ServerStandIn
{
    public sealed class MarriageAnswers : ICommandArea
    {
        public const int AutoReject = -17;

        private const int Success = 1;
        private const int TargetOffline = -7;
        private const int MoneyNotEnough = -11;
        private const int DiamondNotEnough = -13;
        private const int NotMarried = -16;
        private const int ApplyDivorceNotExist = -34;
        private const int HaveRequestDivorce = -36;

        private const int DivorceForce = 0;
        private const int DivorceFree = 1;
        private const int DivorceFreeAccept = 2;
        private const int DivorceFreeReject = 3;

        private const int NotifyRejectDivorce = 2;
        private const int NotifyDivorce = 5;

        private const int PartyFailed = 0;
        private const int PartyNotFound = 2;
        private const int BindDiamondNotEnough = 4;
        private const int DiamondNotEnoughParty = 5;
        private const int JinBiNotEnough = 6;
        private const int PartyNotMarried = 10;
        private const int AlreadyRequest = 11;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_MARRY_AUTO_REJECT, SetAutoReject);
            table.Add(TCPGameServerCmds.CMD_SPR_MARRY_DIVORCE, Divorce);
            table.Add(TCPGameServerCmds.CMD_SPR_MARRY_PARTY_CAN_CREATE_LUXURYPARTY, Booked);
            table.Add(TCPGameServerCmds.CMD_SPR_MARRY_PARTY_CREATE, Book);
        }

        private static void SetAutoReject(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            bool on = request.IntField(1) == 1;
            connection.Server.Store.Change(role, r => r.Social.AutoReject = on);
            connection.Send(TCPGameServerCmds.CMD_SPR_MARRY_AUTO_REJECT, string.Join(":", Success, on ? 1 : 0));
        }

        /// <summary>
        /// Both single again.
        /// </summary>
        private static void Part(Store.Role a, Store.Role b)
        {
            foreach (Store.Role role in new[] { a, b })
            {
                role.Social.SpouseID = 0;
                role.Social.MarryType = 0;
                role.Social.RingID = 0;
                role.Social.MarriageTime = null;
                role.Social.DivorceAsker = 0;
                role.Social.HunYanStartDay = 0;
            }
        }

        private static void TellOwn(GameServers server, params Store.Role[] roles)
        {
            foreach (Store.Role role in roles)
            {
                Connection connection = Leader.ConnectionOf(server, role.RoleID);
                if (connection != null)
                {
                    connection.SendProto(TCPGameServerCmds.CMD_SPR_MARRY_UPDATE, server.Store.Read(role, Marriage.MarriageOf));
                }
            }
        }

        private static void Divorce(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            int type = request.IntField(1);
            Store.Role spouse = server.Store.Find(role.Social.SpouseID);
            Connection spouseConnection = spouse != null ? Leader.ConnectionOf(server, spouse.RoleID) : null;
            bool parted = false;
            int result = server.Store.ChangeSocial(world =>
            {
                if (spouse == null)
                {
                    return NotMarried;
                }
                switch (type)
                {
                    case DivorceForce:
                        if (!Award.Take(role, (int)MoneyTypes.ZuanShi, GuildArea.Param("DivorceZuanShiCost")))
                        {
                            return DiamondNotEnough;
                        }
                        parted = true;
                        return Success;
                    case DivorceFree:
                        if (spouseConnection == null)
                        {
                            return TargetOffline;
                        }
                        if (spouse.Social.DivorceAsker == role.RoleID)
                        {
                            return HaveRequestDivorce;
                        }
                        if (!Award.Take(role, (int)MoneyTypes.TongQian, GuildArea.Param("DivorceJinBiCost")))
                        {
                            return MoneyNotEnough;
                        }
                        spouse.Social.DivorceAsker = role.RoleID;
                        return Success;
                    case DivorceFreeAccept:
                    case DivorceFreeReject:
                        if (role.Social.DivorceAsker != spouse.RoleID)
                        {
                            return ApplyDivorceNotExist;
                        }
                        role.Social.DivorceAsker = 0;
                        parted = type == DivorceFreeAccept;
                        return Success;
                }
                return NotMarried;
            });
            if (parted)
            {
                server.Store.ChangeSocial(world =>
                {
                    Part(role, spouse);
                    return 0;
                });
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_MARRY_DIVORCE, string.Join(":", result, type, spouse != null ? spouse.RoleID : 0));
            if (result != Success)
            {
                return;
            }
            if (type == DivorceFree)
            {
                spouseConnection.Send(TCPGameServerCmds.CMD_SPR_MARRY_NOTIFY, string.Join(":", NotifyDivorce, role.RoleID, role.Name, string.Empty));
            }
            else if (type == DivorceFreeReject && spouseConnection != null)
            {
                spouseConnection.Send(TCPGameServerCmds.CMD_SPR_MARRY_NOTIFY, string.Join(":", NotifyRejectDivorce, role.RoleID, role.Name, string.Empty));
            }
            if (parted)
            {
                TellOwn(server, role, spouse);
            }
        }

        /// <summary>
        /// Days from 2011-11-11 (local time), as the client counts them (Global.GetOffsetDay).
        /// </summary>
        private static int Today()
        {
            return (int)(DateTime.Now - new DateTime(2011, 11, 11)).TotalDays;
        }

        /// <summary>
        /// The couple who booked the tier today: the proposer's side first; none, null.
        /// </summary>
        private static Store.Role[] CoupleOf(GameServers server, int zoneID, Func<Store.Role, bool> booked)
        {
            Store.Role first = server.Store.RolesIn(zoneID).FirstOrDefault(r => r.Social.SpouseID > 0 && booked(r));
            Store.Role second = first != null ? server.Store.Find(first.Social.SpouseID) : null;
            if (second == null)
            {
                return null;
            }
            return first.Social.MarryType <= second.Social.MarryType ? new[] { first, second } : new[] { second, first };
        }

        private static void Booked(Connection connection, Request request)
        {
            Store.Role role = GrowthEquip.Playing(connection, request);
            if (role == null)
            {
                return;
            }
            int tier = request.IntField(0);
            int today = Today();
            Store.Role[] couple = connection.Server.Store.ChangeSocial(world => CoupleOf(connection.Server, role.ZoneID,
                r => tier < 0 ? r.RoleID == role.RoleID && r.Social.HunYanStartDay / 10 == today : r.Social.HunYanStartDay == today * 10 + tier));
            connection.Send(TCPGameServerCmds.CMD_SPR_MARRY_PARTY_CAN_CREATE_LUXURYPARTY, string.Join(":", Success, couple != null ? couple[0].RoleID : 0, couple != null ? couple[1].RoleID : 0));
        }

        private static bool InHours(XElement row)
        {
            DateTime start, end;
            DateTime now = DateTime.Now;
            return DateTime.TryParse(now.ToString("yyyy-MM-dd ") + ConfigRows.Str(row, "RegistrationStartTime"), CultureInfo.InvariantCulture, DateTimeStyles.None, out start)
                && DateTime.TryParse(now.ToString("yyyy-MM-dd ") + ConfigRows.Str(row, "RegistrationEndTime"), CultureInfo.InvariantCulture, DateTimeStyles.None, out end)
                && now >= start && now < end;
        }

        private static void Book(Connection connection, Request request)
        {
            Store.Role role = GrowthEquip.Playing(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            int tier = request.IntField(0);
            int today = Today();
            XElement row = ConfigRows.Row("Config/WeddingReception.xml", "WeddingReception", tier, "Type");
            Store.Role spouse = server.Store.Find(role.Social.SpouseID);
            int result = server.Store.ChangeSocial(world =>
            {
                if (row == null)
                {
                    return PartyNotFound;
                }
                if (spouse == null)
                {
                    return PartyNotMarried;
                }
                if (!InHours(row))
                {
                    return PartyFailed;
                }
                if (role.Social.HunYanStartDay / 10 == today || CoupleOf(server, role.ZoneID, r => r.Social.HunYanStartDay == today * 10 + tier) != null)
                {
                    return AlreadyRequest;
                }
                int costType = ConfigRows.Int(row, "CostType");
                if (!Award.Take(role, costType, ConfigRows.Int(row, "CostNum")))
                {
                    return costType == (int)MoneyTypes.ZuanShi ? DiamondNotEnoughParty : costType == (int)MoneyTypes.BindYuanBao ? BindDiamondNotEnough : JinBiNotEnough;
                }
                role.Social.HunYanStartDay = spouse.Social.HunYanStartDay = today * 10 + tier;
                return Success;
            });
            if (result == Success)
            {
                TellOwn(server, role, spouse);
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_MARRY_PARTY_CREATE, result == Success ? string.Join(":", Success, role.RoleID) : string.Join(":", result, 0));
        }
    }
}
